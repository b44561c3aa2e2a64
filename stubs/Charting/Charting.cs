// Stand-in for System.Windows.Forms.DataVisualization.Charting, whose Mono assembly throws at
// ChartAreas.Add. Only the types and members that DataSave uses; drawing, drag zoom, hit-testing
// and the image are handed on to ZedGraph. Looks that ZedGraph does not share are only kept.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum MarkerStyle { None, Circle }
    public enum GradientStyle { None, TopBottom }
    public enum ChartDashStyle { NotSet, Solid }
    public enum BorderSkinStyle { None, Emboss }
    [Flags] public enum LabelAutoFitStyles { None = 0, IncreaseFont = 1, DecreaseFont = 2, WordWrap = 64 }
    public enum SeriesChartType { Line, FastLine }
    public enum ChartElementType
    {
        Nothing, Title, PlottingArea, Axis, TickMarks, Gridlines, StripLines, ScrollBarThumbTracker, ScrollBarSmallDecrement,
        ScrollBarSmallIncrement, ScrollBarLargeDecrement, ScrollBarLargeIncrement, ScrollBarZoomReset, DataPoint, LegendArea, LegendItem
    }

    public class ChartNamedElement
    {
        public string Name { get; set; }
    }

    /// <summary>Elements found by index or by name; the owner hears of each one added.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        readonly Action<T> added;
        internal ChartNamedElementCollection(Action<T> added) { this.added = added; }

        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                    if (item.Name == name) return item;
                throw new ArgumentException("No element named " + name);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added(item);
        }
    }

    public class Chart : ZedGraph.ZedGraphControl, ISupportInitialize
    {
        // X pixels of a left-button drag; dragStart is -1 when there is none.
        int dragStart = -1, dragEnd;
        // Mono shows a tooltip of a window that is not active only with ShowAlways.
        readonly ToolTip tip = new ToolTip { ShowAlways = true };

        public Chart()
        {
            // ZedGraph's own drag zoom draws through gdi32, which Mono lacks: the drag is followed
            // here and the zoom handed on to ZedGraph's zoom stack. The right button is left to
            // the page (zoom reset).
            IsEnableHZoom = IsEnableVZoom = false;
            IsShowContextMenu = false;
            // Each ChartArea that is added replaces the control's GraphPane, so only the last one
            // is drawn; the real Chart lays out every area.
            ChartAreas = new ChartNamedElementCollection<ChartArea>(area => { area.Owner = this; GraphPane = area.Pane; });
            // A series joins the current pane's curves whatever its ChartArea name says, and
            // ChartType is never read, so every series is drawn as a line; the real Chart places
            // series by area name.
            Series = new ChartNamedElementCollection<Series>(series => { series.Owner = this; GraphPane.CurveList.Add(series.Curve); });
            // Only the Enabled value at the moment the legend is added reaches the pane's legend;
            // later changes to it and the legend's other properties have no effect here, unlike
            // the real Chart.
            Legends = new ChartNamedElementCollection<Legend>(legend => GraphPane.Legend.IsVisible = legend.Enabled);
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }
        public ChartNamedElementCollection<Series> Series { get; }
        public ChartNamedElementCollection<Legend> Legends { get; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderlineColor { get; set; }
        public ChartDashStyle BorderlineDashStyle { get; set; }
        public int BorderlineWidth { get; set; }
        public BorderSkin BorderSkin { get; } = new BorderSkin();
        public event EventHandler<ToolTipEventArgs> GetToolTipText;
        /// <summary>Raised after a drag's zoom. ZedGraph hides Control.MouseUp behind an event that it never raises.</summary>
        public new event MouseEventHandler MouseUp;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                dragStart = dragEnd = e.X;
            base.OnMouseDown(e);
        }

        /// <summary>Follows a drag, or shows the tooltip of the data point under the mouse.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            ZedGraph.CurveItem curve;
            int index;
            if (dragStart >= 0)
            {
                dragEnd = e.X;
                Invalidate();
            }
            else
            {
                ToolTipEventArgs args = new ToolTipEventArgs();
                if (GraphPane.FindNearestPoint(e.Location, out curve, out index))
                {
                    // Only data points give a hit result here, and Axis is left null; the real
                    // Chart also reports axes, titles and other elements under the mouse.
                    args.HitTestResult = new HitTestResult { ChartElementType = ChartElementType.DataPoint, PointIndex = index };
                    GetToolTipText?.Invoke(this, args);
                }
                if (tip.GetToolTip(this) != args.Text)
                    tip.SetToolTip(this, args.Text);
            }
            base.OnMouseMove(e);
        }

        /// <summary>A drag zooms X to the dragged range before the MouseUp handlers run.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any left drag wider than two pixels zooms X here, whatever CursorX's IsUserEnabled
            // and IsUserSelectionEnabled say; the real Chart zooms by selection only where those
            // are set.
            if (dragStart >= 0 && Math.Abs(e.X - dragStart) > 2)
            {
                ZedGraph.Scale scale = GraphPane.XAxis.Scale;
                double from = scale.ReverseTransform(dragStart), to = scale.ReverseTransform(e.X);
                GraphPane.ZoomStack.Push(GraphPane, ZedGraph.ZoomState.StateType.Zoom);
                scale.Min = Math.Min(from, to);
                scale.Max = Math.Max(from, to);
                GraphPane.AxisChange();
            }
            dragStart = -1;
            Invalidate();
            base.OnMouseUp(e);
            MouseUp?.Invoke(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (dragStart >= 0)
            {
                RectangleF area = GraphPane.Chart.Rect;
                e.Graphics.DrawRectangle(Pens.Gray, Math.Min(dragStart, dragEnd), area.Top, Math.Abs(dragEnd - dragStart), area.Height);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Writes the chart's image through a managed stream, so that MONO_IOMAP maps the path.</summary>
        public void SaveImage(string path, ImageFormat format)
        {
            using (Image image = GetImage())
            using (FileStream stream = File.Create(path))
                image.Save(stream, format);
        }
    }

    public class ChartArea : ChartNamedElement
    {
        internal readonly ZedGraph.GraphPane Pane = new ZedGraph.GraphPane();
        internal Chart Owner;

        public ChartArea()
        {
            AxisX = new Axis(this, Pane.XAxis);
            AxisY = new Axis(this, Pane.YAxis);
        }

        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Area3DStyle Area3DStyle { get; } = new Area3DStyle();
        public Cursor CursorX { get; } = new Cursor();
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public Color ShadowColor { get; set; }
    }

    public class Axis
    {
        internal readonly ChartArea Area;
        internal readonly ZedGraph.Axis Scale;

        internal Axis(ChartArea area, ZedGraph.Axis scale)
        {
            Area = area;
            Scale = scale;
            Scale.Scale.MinGrace = Scale.Scale.MaxGrace = 0;
            ScaleView = new AxisScaleView(this);
        }

        public string Name { get; set; }
        public string Title { get => Scale.Title.Text; set => Scale.Title.Text = value; }
        public double Minimum { get => Scale.Scale.Min; set => Scale.Scale.Min = value; }
        public double Maximum { get => Scale.Scale.Max; set => Scale.Scale.Max = value; }
        public AxisScaleView ScaleView { get; }
        public Font TitleFont { get; set; }
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Color LineColor { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
    }

    /// <summary>The range in view, which a drag zooms.</summary>
    public class AxisScaleView
    {
        readonly Axis axis;
        internal AxisScaleView(Axis axis) { this.axis = axis; }

        public double ViewMinimum => axis.Scale.Scale.Min;
        public double ViewMaximum => axis.Scale.Scale.Max;

        /// <summary>Undoes the last zoom.</summary>
        public void ZoomReset() { ZoomReset(1); }

        /// <summary>Undoes the last numberOfViews zooms; 0 undoes them all.</summary>
        public void ZoomReset(int numberOfViews)
        {
            ZedGraph.GraphPane pane = axis.Area.Pane;
            if (numberOfViews == 0)
                pane.ZoomStack.PopAll(pane);
            for (int i = 0; i < numberOfViews; i++)
                pane.ZoomStack.Pop(pane);
            axis.Area.Owner?.Invalidate();
        }
    }

    public class Series : ChartNamedElement
    {
        internal readonly ZedGraph.LineItem Curve;
        internal Chart Owner;

        public Series()
        {
            Points = new DataPointCollection(this);
            Curve = new ZedGraph.LineItem("", Points.List, Color.FromArgb(65, 140, 240), ZedGraph.SymbolType.None);
        }

        public DataPointCollection Points { get; }
        public MarkerStyle MarkerStyle
        {
            get => Curve.Symbol.Type == ZedGraph.SymbolType.Circle ? MarkerStyle.Circle : MarkerStyle.None;
            set => Curve.Symbol.Type = value == MarkerStyle.Circle ? ZedGraph.SymbolType.Circle : ZedGraph.SymbolType.None;
        }
        public int MarkerSize { get => (int)Curve.Symbol.Size; set => Curve.Symbol.Size = value; }
        public Color MarkerColor
        {
            get => Curve.Symbol.Fill.Color;
            set { Curve.Symbol.Fill = new ZedGraph.Fill(value); Curve.Symbol.Border.Color = value; }
        }
        public int BorderWidth { get => (int)Curve.Line.Width; set => Curve.Line.Width = value; }
        public Color BorderColor { get => Curve.Line.Color; set => Curve.Line.Color = value; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color ShadowColor { get; set; }

        internal void Changed()
        {
            if (Owner == null) return;
            Owner.GraphPane.AxisChange();
            Owner.Invalidate();
        }
    }

    /// <summary>Points added with AddY sit at X 1..n.</summary>
    public class DataPointCollection
    {
        internal readonly ZedGraph.PointPairList List = new ZedGraph.PointPairList();
        readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }

        public int Count => List.Count;
        /// <summary>
        /// Each read builds a new DataPoint holding only the Y value, so changing its YValues
        /// leaves the series unchanged; the real collection hands out the stored point itself.
        /// </summary>
        public DataPoint this[int index] => new DataPoint { YValues = new[] { List[index].Y } };

        public void AddY(double y)
        {
            List.Add(List.Count + 1, y);
            series.Changed();
        }

        public void Clear()
        {
            List.Clear();
            series.Changed();
        }
    }

    public class DataPoint
    {
        public double[] YValues { get; set; }
    }

    public class ToolTipEventArgs : EventArgs
    {
        public HitTestResult HitTestResult { get; set; }
        public string Text { get; set; } = "";
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; set; }
        public int PointIndex { get; set; }
        public Axis Axis { get; set; }
    }

    public class Legend : ChartNamedElement
    {
        public Color BackColor { get; set; }
        public bool Enabled { get; set; } = true;
        public Font Font { get; set; }
        public bool IsTextAutoFit { get; set; }
    }

    public class BorderSkin { public BorderSkinStyle SkinStyle { get; set; } }
    public class LabelStyle { public Font Font { get; set; } }
    public class Grid { public Color LineColor { get; set; } }
    public class AxisScrollBar { public Color LineColor { get; set; } public double Size { get; set; } }
    public class Cursor { public bool IsUserEnabled { get; set; } public bool IsUserSelectionEnabled { get; set; } }

    public class Area3DStyle
    {
        public int Inclination { get; set; }
        public bool IsClustered { get; set; }
        public bool IsRightAngleAxes { get; set; }
        public int Perspective { get; set; }
        public int Rotation { get; set; }
        public int WallWidth { get; set; }
    }
}
