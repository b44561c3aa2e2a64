using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Common;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DataSave.Tests
{
    /// <summary>
    /// Runs the tests on one UI thread (WinForms marshals to the thread that first asked), answers
    /// the program's dialogs as a user would, and reaches the page's parts by their names.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> tests = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() => { foreach (Action test in tests.GetConsumingEnumerable()) test(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>The texts of the dialogs shown, in order.</summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>Answers to the next questions; Yes once it is empty.</summary>
        public static readonly Queue<bool> Answers = new Queue<bool>();

        public static void Run(Action test)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            tests.Add(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                Messages.Clear();
                Answers.Clear();
                Search.search = false;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        Messages.Add(box.Controls.OfType<Label>().First().Text);
                        box.DialogResult = Answers.Count == 0 || Answers.Dequeue() ? DialogResult.Yes : DialogResult.No;
                    }
                };
                timer.Start();
                try { test(); }
                catch (Exception e) { error = e; }
                timer.Dispose();
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Dispose();
                done.Set();
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > 30)
                    throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Opens the main window as the program does and returns its page.</summary>
        public static Download Start()
        {
            MainForm main = new MainForm();
            main.Show();
            Download page = Get<Download>(main, "page");
            WaitFor(() => page.Visible);
            return page;
        }

        /// <summary>Presses Download in the unit given and waits for the download to end.</summary>
        public static void Download(Download page, string unit)
        {
            Get<ComboBox>(page, "CMB_unit").Text = unit;
            Get<Button>(page, "BT_download").PerformClick();
            WaitFor(() => !Get<BackgroundWorker>(page, "backgroundWorker1").IsBusy);
            Application.DoEvents();
        }

        /// <summary>Opens the main window and downloads, in pascals, from the gauge of Line.Gauge20.</summary>
        public static Download Downloaded()
        {
            Download page = Start();
            using (Line gauge = Line.Gauge20())
            {
                Search.Find(gauge.Port);
                Download(page, "Pa");
            }
            return page;
        }

        public static string Panel(Download page, string name)
        {
            return Get<Panel>(page, "panel1").Controls[name].Text;
        }
    }

    /// <summary>A serial line of the test's own: socat joins a pty to a command, the gauge by default.</summary>
    sealed class Line : IDisposable
    {
        public readonly string Port = Path.Combine(Path.GetTempPath(), "ttyTest" + Guid.NewGuid().ToString("N"));
        readonly Process socat;

        public Line(string command)
        {
            socat = Process.Start(new ProcessStartInfo("socat", "-d -d -lf /tmp/socat.log pty,raw,echo=0,link=" + Port + " SYSTEM:\"" + command + "\"") { UseShellExecute = false });
            Ui.WaitFor(() => File.Exists(Port));
        }

        /// <summary>The gauge stand-in holding these records (year month day hour minute second pascals).</summary>
        public static Line Gauge(params string[] records)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, records);
            return new Line("mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gauge.exe") + " " + file);
        }

        /// <summary>A gauge of 20 records a minute apart, 100000 Pa rising by 1000 Pa, the sixth with month 13.</summary>
        public static Line Gauge20()
        {
            return Gauge(Enumerable.Range(0, 20).Select(i => "2024 " + (i == 5 ? 13 : 5) + " 1 12 " + i + " 0 " + (100000 + i * 1000)).ToArray());
        }

        public void Dispose()
        {
            ModBus.port.Close();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
