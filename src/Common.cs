using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace Common
{
    public static class Language
    {
        /// <summary>
        /// The text in the language that resource/Configuration.ini names, from resource/Language.ini;
        /// the text itself where that language has no entry for it.
        /// </summary>
        public static string Language_return(string text)
        {
            string language = Inifile.readString("Software", "language", Inifile.config);
            return Inifile.readString(language, text, System.Environment.CurrentDirectory + "/resource/Language.ini") ?? text;
        }
    }

    public static class Inifile
    {
        public static string config => System.Environment.CurrentDirectory + "/resource/Configuration.ini";

        /// <summary>
        /// The unit saved at the last run. The start reads it before the page's first choice writes
        /// over it.
        /// </summary>
        public static string unit;

        /// <summary>The value of key in section, or null.</summary>
        public static string readString(string section, string key, string path)
        {
            string current = null;
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8) : new string[0])
            {
                string text = line.Trim();
                if (text.StartsWith("[") && text.EndsWith("]"))
                    current = text.Substring(1, text.Length - 2);
                else if (current == section && IsKey(text, key))
                    return text.Substring(text.IndexOf('=') + 1).Trim();
            }
            return null;
        }

        static bool IsKey(string line, string key)
        {
            return line.IndexOf('=') > 0 && line.Substring(0, line.IndexOf('=')).Trim() == key;
        }

        /// <summary>Sets key in section to value, adding the key or the section where they are missing.</summary>
        public static void writeString(string section, string key, string value, string path)
        {
            try
            {
                List<string> lines = File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8).ToList() : new List<string>();
                int start = lines.FindIndex(l => l.Trim() == "[" + section + "]");
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    start = lines.Count - 1;
                }
                int end = lines.FindIndex(start + 1, l => l.Trim().StartsWith("["));
                if (end < 0) end = lines.Count;
                int at = lines.FindIndex(start + 1, end - start - 1, l => IsKey(l, key));
                if (at < 0)
                    lines.Insert(end, key + "=" + value);
                else
                    lines[at] = key + "=" + value;
                File.WriteAllLines(path, lines, new UTF8Encoding(false));
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }
        }
    }

    public static class LOG
    {
        /// <summary>Appends a timestamped line to log.txt in the working folder.</summary>
        public static void log(string text)
        {
            lock (typeof(LOG))
                File.AppendAllText(System.Environment.CurrentDirectory + "/log.txt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
        }
    }

    public static class ModBus
    {
        public static SerialPort port = new SerialPort();
        public static string name;
        // The gauge's line: 19200 baud, 8N1.
        public static int baud = 19200;
        public static Parity parity = Parity.None;
        public static int bits = 8;
        public static StopBits stop = StopBits.One;

        /// <summary>Applies the settings and opens the port; a failure is logged.</summary>
        public static void initport()
        {
            try
            {
                port.PortName = name;
                port.BaudRate = baud;
                port.Parity = parity;
                port.DataBits = bits;
                port.StopBits = stop;
                port.Open();
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }
        }

        /// <summary>Modbus CRC-16 (polynomial 0xA001, start 0xFFFF) of the first length bytes.</summary>
        public static ushort CRC16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// Sends the frame with its CRC (low byte first) and returns the reply of exactly length
        /// bytes with a valid CRC; null when the port is closed, nothing or too little comes back
        /// within timeout milliseconds, or the CRC is wrong. The caller's array is left as it was.
        /// </summary>
        public static byte[] Data_send(byte[] data, int length, int timeout)
        {
            try
            {
                if (!port.IsOpen)
                    return null;
                ushort crc = CRC16(data, data.Length);
                byte[] frame = data.Concat(new byte[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
                port.DiscardInBuffer();
                port.Write(frame, 0, frame.Length);
                port.ReadTimeout = timeout;
                byte[] reply = new byte[length];
                for (int got = 0; got < length;)
                    got += port.Read(reply, got, length - got);
                crc = CRC16(reply, length - 2);
                if (reply[length - 2] == (byte)crc && reply[length - 1] == (byte)(crc >> 8))
                    return reply;
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }
            return null;
        }
    }
}
