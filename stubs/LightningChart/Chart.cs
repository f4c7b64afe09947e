// Stand-in for the LightningChartUltimate chart library: only the members this program calls.
// It keeps what the program puts in and gives it back, raises the events the program listens
// to, and paints plainly (background, title, axes, series as lines, points or bars). It has no
// styling and no 3D rendering. The licence string is accepted and not checked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.Series3D;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Titles;
using Arction.LightningChartUltimate.Views.View3D;
using Arction.LightningChartUltimate.Views.ViewXY;

namespace Arction.LightningChartUltimate
{
    public enum ActiveView { ViewXY, View3D }
    public enum MouseButtonAction { Zoom, Pan }
    public enum RightToLeftZoomAction { Zout, FitAfterCursor }
    public enum RectangleZoomDirection { Horizontal }
    public enum MouseWheelZooming { None, Horizontal, Both }
    public enum PanDirection { Horizontal }
    public enum AxisValueType { Number, Time }
    public enum AxisBinding { XAxis }
    public enum AlignmentHorizontal { Left }
    public enum YAxesLayout { Layered, Stacked, LayeredNoOverlappingInOrder }
    public enum LineAntialias { Normal }
    public enum Shape { Diamond, CrossSmall, Cross, RotatedCross }
    public enum BarsGrouping { Cluster, ByLocation }
    public enum BarsTitleVerticalAlign { Above }
    public enum BarsTitleHorizontalAlign { Center }
    public enum LegendBoxLayout { Grid }
    public enum LegendBoxPosition { RightTop }
    public enum RectFillStyle { None }
    /// <summary>The unnamed default (0) is a linear scale.</summary>
    public enum ScaleType { Logarithmic = 1 }
    public enum Axis3DBinding { Primary }
    public enum PaletteType { Gradient }
    public enum ContourLineType { None }
    public enum SurfaceFillStyle { PalettedByY }
    public enum SurfaceWireframeType { Rectangular }
    /// <summary>The unnamed default (0) means no value was found.</summary>
    public enum LineSeriesSolveStatus { Success = 1 }

    public struct SeriesPoint
    {
        public double X;
        public double Y;

        public SeriesPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public struct PointDoubleXY
    {
        public double X;
        public double Y;

        public PointDoubleXY(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public static class DefaultColors
    {
        /// <summary>32 light colours, spread around the colour wheel.</summary>
        public static readonly Color[] SeriesForBlackBackground = MakeColors(32);

        private static Color[] MakeColors(int count)
        {
            Color[] colors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                double h = (i * 137.508 % 360.0) / 60.0;
                double f = h - Math.Floor(h);
                int up = Light(f), down = Light(1 - f), full = Light(1), none = Light(0);
                switch ((int)Math.Floor(h) % 6)
                {
                    case 0: colors[i] = Color.FromArgb(full, up, none); break;
                    case 1: colors[i] = Color.FromArgb(down, full, none); break;
                    case 2: colors[i] = Color.FromArgb(none, full, up); break;
                    case 3: colors[i] = Color.FromArgb(none, down, full); break;
                    case 4: colors[i] = Color.FromArgb(up, none, full); break;
                    default: colors[i] = Color.FromArgb(full, none, down); break;
                }
            }
            return colors;
        }

        private static int Light(double fraction) => (int)Math.Round(70 + 185 * fraction);
    }

    public static class ChartTools
    {
        /// <summary>Blends from one colour towards another by the given percent.</summary>
        public static Color CalcGradient(Color from, Color to, double percent)
        {
            double f = Math.Max(0, Math.Min(100, percent)) / 100.0;
            int Mix(int a, int b) => (int)Math.Round(a + (b - a) * f);
            return Color.FromArgb(Mix(from.A, to.A), Mix(from.R, to.R), Mix(from.G, to.G), Mix(from.B, to.B));
        }
    }

    public class Fill
    {
        public Color Color { get; set; } = Color.FromArgb(70, 70, 70);
        public Color GradientColor { get; set; } = Color.FromArgb(40, 40, 40);
        public RectFillStyle Style { get; set; }
    }

    public class LineStyle
    {
        public Color Color { get; set; } = Color.White;
        public LineAntialias AntiAliasing { get; set; }
    }

    /// <summary>The 2D view: axes, series, bands, constant lines and cursors.</summary>
    public class ViewXY
    {
        internal ViewXY(LightningChartUltimate chart)
        {
            Chart = chart;
            XAxes = new List<AxisX> { new AxisX(this) };
            YAxes = new List<AxisY> { new AxisY(this) };
        }

        internal LightningChartUltimate Chart { get; }

        public List<AxisX> XAxes { get; }
        public List<AxisY> YAxes { get; }
        public List<PointLineSeries> PointLineSeries { get; } = new List<PointLineSeries>();
        public List<FreeformPointLineSeries> FreeformPointLineSeries { get; } = new List<FreeformPointLineSeries>();
        public List<BarSeries> BarSeries { get; } = new List<BarSeries>();
        public List<Band> Bands { get; } = new List<Band>();
        public List<ConstantLine> ConstantLines { get; } = new List<ConstantLine>();
        public List<LineSeriesCursor> LineSeriesCursors { get; } = new List<LineSeriesCursor>();
        public LegendBoxXY LegendBox { get; } = new LegendBoxXY();
        public ZoomPanOptions ZoomPanOptions { get; } = new ZoomPanOptions();
        public AxisLayout AxisLayout { get; } = new AxisLayout();
        public BarViewOptions BarViewOptions { get; } = new BarViewOptions();

        private IEnumerable<PointLineSeriesBase> LineSeries =>
            PointLineSeries.Cast<PointLineSeriesBase>().Concat(FreeformPointLineSeries);

        /// <summary>
        /// Sets every axis to the extent of the visible data bound to it. Bars get half a bar
        /// slot of room on each side, and their Y range includes zero.
        /// </summary>
        public void FitView()
        {
            foreach (AxisX axis in XAxes.ToArray())
            {
                double min = double.MaxValue, max = double.MinValue, pad = 0;
                foreach (PointLineSeriesBase s in LineSeries.Where(s => s.Visible && s.XAxis == axis))
                    foreach (SeriesPoint p in s.Points)
                        Include(p.X, ref min, ref max);
                foreach (BarSeries s in BarSeries.Where(s => s.Visible && s.XAxis == axis && s.Values.Length > 0))
                {
                    foreach (BarSeriesValue v in s.Values)
                        Include(v.Location, ref min, ref max);
                    pad = Math.Max(pad, s.HalfSlot());
                }
                SetFitted(axis, min - pad, max + pad);
            }

            foreach (AxisY axis in YAxes.ToArray())
            {
                double min = double.MaxValue, max = double.MinValue;
                bool bars = false;
                foreach (PointLineSeriesBase s in LineSeries.Where(s => s.Visible && s.YAxis == axis))
                    foreach (SeriesPoint p in s.Points)
                        Include(p.Y, ref min, ref max);
                foreach (BarSeries s in BarSeries.Where(s => s.Visible && s.YAxis == axis && s.Values.Length > 0))
                {
                    bars = true;
                    Include(0, ref min, ref max);
                    foreach (BarSeriesValue v in s.Values)
                        Include(v.Value, ref min, ref max);
                }
                if (bars && max > min)
                    max += (max - min) * 0.05;
                SetFitted(axis, min, max);
            }
        }

        private static void Include(double v, ref double min, ref double max)
        {
            if (double.IsNaN(v) || double.IsInfinity(v))
                return;
            if (v < min) min = v;
            if (v > max) max = v;
        }

        private static void SetFitted(AxisBase axis, double min, double max)
        {
            if (min > max)
                return;   // nothing to fit to
            if (min == max)
            {
                min -= 1;
                max += 1;
            }
            axis.SetRange(min, max);
        }

        /// <summary>The cursor or mouse-enabled series under a point, or null.</summary>
        internal SeriesBaseXY HitTest(Point p)
        {
            if (!Chart.PlotArea.Contains(p))
                return null;
            foreach (LineSeriesCursor c in Enumerable.Reverse(LineSeriesCursors))
                if (c.Visible && Math.Abs(c.XAxis.ToCoord(c.ValueAtXAxis) - p.X) <= 3)
                    return c;
            foreach (PointLineSeriesBase s in LineSeries.Reverse())
                if (s.Visible && s.MouseInteraction && s.IsNear(p, 4))
                    return s;
            return null;
        }

        internal void Paint(Graphics g, Rectangle plot, Font font, Color textColor)
        {
            using (Brush plotBack = new SolidBrush(Color.FromArgb(16, 16, 24)))
                g.FillRectangle(plotBack, plot);
            PaintAxes(g, plot, font, textColor);

            GraphicsState state = g.Save();
            g.SetClip(plot);
            foreach (Band b in Bands) if (b.Visible) b.Paint(g, plot);
            foreach (BarSeries s in BarSeries) if (s.Visible) s.Paint(g, plot, font);
            foreach (ConstantLine c in ConstantLines) if (c.Visible) c.Paint(g, plot);
            foreach (PointLineSeriesBase s in LineSeries) if (s.Visible) s.Paint(g);
            foreach (LineSeriesCursor c in LineSeriesCursors) if (c.Visible) c.Paint(g, plot);
            g.Restore(state);

            using (Pen frame = new Pen(Color.Gray))
                g.DrawRectangle(frame, plot);
            if (LegendBox.Visible)
                PaintLegend(g, plot, font);
        }

        private void PaintAxes(Graphics g, Rectangle plot, Font font, Color textColor)
        {
            using (Brush text = new SolidBrush(textColor))
            using (Pen tick = new Pen(Color.Gray))
            {
                AxisX x = XAxes.FirstOrDefault();
                if (x != null)
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        double v = x.Minimum + (x.Maximum - x.Minimum) * i / 4;
                        float px = plot.Left + plot.Width * i / 4f;
                        string label = x.FormatLabel(v);
                        SizeF size = g.MeasureString(label, font);
                        g.DrawLine(tick, px, plot.Bottom, px, plot.Bottom + 4);
                        g.DrawString(label, font, text, Math.Min(px - size.Width / 2, plot.Right - size.Width), plot.Bottom + 5);
                    }
                    string title = x.Title.Text + (x.Units.Visible && !string.IsNullOrEmpty(x.Units.Text) ? " " + x.Units.Text : "");
                    Font titleFont = x.Title.Font ?? font;
                    SizeF titleSize = g.MeasureString(title, titleFont);
                    g.DrawString(title, titleFont, text, plot.Left + (plot.Width - titleSize.Width) / 2, plot.Bottom + 5 + font.Height);
                }

                bool stacked = AxisLayout.YAxesLayout == YAxesLayout.Stacked;
                bool labelled = false;
                float titleY = plot.Top;
                foreach (AxisY y in YAxes.Where(a => a.Visible))
                {
                    y.GetSpan(out float top, out float height);
                    using (Brush titleBrush = new SolidBrush(y.Title.Color))
                    {
                        Font titleFont = y.Title.Font ?? font;
                        float ty = stacked ? top : titleY;
                        g.DrawString(y.Title.Text, titleFont, titleBrush, plot.Left + 2, ty);
                        titleY += titleFont.Height;
                    }
                    if (labelled && !stacked)
                        continue;   // layered axes share one set of labels
                    labelled = true;
                    for (int i = 0; i <= 2; i++)
                    {
                        double v = y.Minimum + (y.Maximum - y.Minimum) * i / 2;
                        float py = top + height - height * i / 2f;
                        string label = y.FormatLabel(v);
                        SizeF size = g.MeasureString(label, font);
                        g.DrawLine(tick, plot.Left - 4, py, plot.Left, py);
                        g.DrawString(label, font, text, Math.Max(0, plot.Left - 5 - size.Width), py - size.Height / 2);
                    }
                }
            }
        }

        private void PaintLegend(Graphics g, Rectangle plot, Font font)
        {
            var entries = new List<Tuple<string, Color, Color>>();
            foreach (PointLineSeriesBase s in LineSeries.Where(s => s.Visible && s.Title.Visible && !string.IsNullOrEmpty(s.Title.Text)))
            {
                Color c = s.LineVisible ? s.LineStyle.Color : s.PointStyle.Color1;
                entries.Add(Tuple.Create(s.Title.Text, c, LegendBox.UseSeriesTitlesColors ? s.Title.Color : Color.White));
            }
            foreach (BarSeries s in BarSeries.Where(s => s.Visible && s.Title.Visible && !string.IsNullOrEmpty(s.Title.Text)))
                entries.Add(Tuple.Create(s.Title.Text, s.Fill.Color, LegendBox.UseSeriesTitlesColors ? s.Title.Color : Color.White));
            if (entries.Count == 0)
                return;

            Font legendFont = LegendBox.SeriesTitleFont ?? font;
            float lineHeight = legendFont.Height + 2;
            float width = entries.Max(e => g.MeasureString(e.Item1 ?? "", legendFont).Width) + 20;
            RectangleF box = new RectangleF(plot.Right - width - 6, plot.Top + 6, width, lineHeight * entries.Count + 4);
            using (Brush back = new SolidBrush(LegendBox.Fill.Color))
                g.FillRectangle(back, box);
            for (int i = 0; i < entries.Count; i++)
            {
                float y = box.Top + 2 + i * lineHeight;
                using (Brush swatch = new SolidBrush(entries[i].Item2))
                    g.FillRectangle(swatch, box.Left + 4, y + lineHeight / 2 - 4, 8, 8);
                using (Brush text = new SolidBrush(entries[i].Item3))
                    g.DrawString(entries[i].Item1, legendFont, text, box.Left + 16, y);
            }
        }
    }

    /// <summary>The 3D view. It keeps its settings and data; it is painted flat, from above.</summary>
    public class View3D
    {
        internal View3D(LightningChartUltimate chart)
        {
            Chart = chart;
            XAxisPrimary3D = new Axis3D(chart);
            YAxisPrimary3D = new Axis3D(chart);
            ZAxisPrimary3D = new Axis3D(chart);
        }

        internal LightningChartUltimate Chart { get; }

        public LegendBox3D LegendBox { get; } = new LegendBox3D();
        public Camera Camera { get; } = new Camera();
        public Axis3D XAxisPrimary3D { get; }
        public Axis3D YAxisPrimary3D { get; }
        public Axis3D ZAxisPrimary3D { get; }
        public List<SurfaceMeshSeries3D> SurfaceMeshSeries3D { get; } = new List<SurfaceMeshSeries3D>();

        /// <summary>Each surface cell is drawn as a square coloured by its Y value.</summary>
        internal void Paint(Graphics g, Rectangle plot, Font font, Color textColor)
        {
            using (Brush plotBack = new SolidBrush(Color.FromArgb(16, 16, 24)))
                g.FillRectangle(plotBack, plot);
            foreach (SurfaceMeshSeries3D s in SurfaceMeshSeries3D)
            {
                SurfacePoint[,] data = s.Data;
                int columns = data.GetLength(0), rows = data.GetLength(1);
                if (columns == 0 || rows == 0)
                    continue;
                float w = plot.Width / (float)columns, h = plot.Height / (float)rows;
                for (int c = 0; c < columns; c++)
                    for (int r = 0; r < rows; r++)
                    {
                        Color color = s.ContourPalette != null ? s.ContourPalette.ColorAt(data[c, r].Y) : Color.Gray;
                        using (Brush b = new SolidBrush(color))
                            g.FillRectangle(b, plot.Left + c * w, plot.Bottom - (r + 1) * h, w, h);
                    }
            }
            using (Pen frame = new Pen(Color.Gray))
                g.DrawRectangle(frame, plot);
            // X runs across, Z up, and Y is the cell colour.
            using (Brush text = new SolidBrush(textColor))
            {
                g.DrawString(XAxisPrimary3D.Title.Text, XAxisPrimary3D.Title.Font ?? font, text, plot.Left, plot.Bottom + 4);
                g.DrawString(ZAxisPrimary3D.Title.Text, ZAxisPrimary3D.Title.Font ?? font, text, 2, plot.Top);
                if (!string.IsNullOrEmpty(YAxisPrimary3D.Title.Text))
                    g.DrawString("Colour: " + YAxisPrimary3D.Title.Text, YAxisPrimary3D.Title.Font ?? font, text, plot.Left, plot.Bottom + 4 + font.Height);
            }
        }
    }

    /// <summary>The chart control.</summary>
    public class LightningChartUltimate : Control
    {
        private enum DragMode { None, Zoom, Pan, Cursor }

        private int updateDepth;
        private ActiveView activeView = ActiveView.ViewXY;
        private DragMode drag;
        private Point dragStart, dragLast;
        private bool dragged;
        private LineSeriesCursor dragCursor;
        private SeriesBaseXY hovered;

        /// <param name="licenseKey">Accepted as given; this stand-in does not check it.</param>
        public LightningChartUltimate(string licenseKey)
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
            ViewXY = new ViewXY(this);
            View3D = new View3D(this);
        }

        public ChartTitle Title { get; } = new ChartTitle();
        public ViewXY ViewXY { get; }
        public View3D View3D { get; }

        public ActiveView ActiveView
        {
            get => activeView;
            set { activeView = value; Changed(); }
        }

        public void BeginUpdate() => updateDepth++;

        public void EndUpdate()
        {
            if (updateDepth > 0)
                updateDepth--;
            if (updateDepth == 0)
                Invalidate();
        }

        /// <summary>Writes what the chart shows to an image file; the extension picks the format.</summary>
        public bool SaveToFile(string filePath)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height)))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        Render(g);
                    bitmap.Save(filePath, FormatFor(filePath));
                }
                return true;
            }
            catch (Exception e) when (e is ExternalException || e is IOException || e is ArgumentException ||
                                      e is UnauthorizedAccessException || e is NotSupportedException)
            {
                return false;
            }
        }

        private static ImageFormat FormatFor(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".bmp": return ImageFormat.Bmp;
                case ".gif": return ImageFormat.Gif;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }

        /// <summary>Repaints unless an update is in progress.</summary>
        internal void Changed()
        {
            if (updateDepth == 0)
                Invalidate();
        }

        /// <summary>The data area, inside margins for the title and the axis labels.</summary>
        internal Rectangle PlotArea
        {
            get
            {
                Size size = ClientSize;
                int top = Title.Visible && !string.IsNullOrEmpty(Title.Text) ? (Title.Font ?? Font).Height + 10 : 10;
                const int left = 64, right = 16, bottom = 44;
                return new Rectangle(left, top, Math.Max(1, size.Width - left - right), Math.Max(1, size.Height - top - bottom));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics);
            if (drag == DragMode.Zoom && dragged)
            {
                Rectangle plot = PlotArea;
                using (Pen pen = new Pen(Color.White) { DashStyle = DashStyle.Dash })
                    e.Graphics.DrawRectangle(pen, Math.Min(dragStart.X, dragLast.X), plot.Top,
                                             Math.Abs(dragLast.X - dragStart.X), plot.Height);
            }
            base.OnPaint(e);
        }

        private void Render(Graphics g)
        {
            g.Clear(BackColor);
            using (Brush text = new SolidBrush(ForeColor))
            {
                if (Title.Visible && !string.IsNullOrEmpty(Title.Text))
                {
                    Font font = Title.Font ?? Font;
                    SizeF size = g.MeasureString(Title.Text, font);
                    g.DrawString(Title.Text, font, text, (ClientSize.Width - size.Width) / 2, 4);
                }
            }
            if (ActiveView == ActiveView.View3D)
                View3D.Paint(g, PlotArea, Font, ForeColor);
            else
                ViewXY.Paint(g, PlotArea, Font, ForeColor);
        }

        // Mouse: a drag zooms or pans the X axes as ZoomPanOptions say (zoom to the dragged span
        // when dragged left to right, otherwise zoom out or fit); the wheel zooms the X axes; a
        // cursor can be dragged; a click on a cursor or series raises its MouseClick, and moving
        // onto one raises its MouseOverOn. Ranges change through SetRange, so RangeChanged fires.

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            drag = DragMode.None;
            dragged = false;
            dragStart = dragLast = e.Location;
            if (ActiveView != ActiveView.ViewXY)
                return;

            if (e.Button == MouseButtons.Left && ViewXY.HitTest(e.Location) is LineSeriesCursor cursor)
            {
                dragCursor = cursor;
                drag = DragMode.Cursor;
                return;
            }

            ZoomPanOptions options = ViewXY.ZoomPanOptions;
            MouseButtonAction? action =
                e.Button == MouseButtons.Left ? options.LeftMouseButtonAction :
                e.Button == MouseButtons.Right ? options.RightMouseButtonAction : (MouseButtonAction?)null;
            if (action == MouseButtonAction.Zoom)
                drag = DragMode.Zoom;
            else if (action == MouseButtonAction.Pan)
                drag = DragMode.Pan;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ActiveView != ActiveView.ViewXY)
                return;

            if (drag == DragMode.None)
            {
                SeriesBaseXY over = ViewXY.HitTest(e.Location);
                if (over != hovered)
                {
                    hovered = over;
                    over?.RaiseMouseOverOn(e);
                }
                return;
            }

            if (!dragged && Math.Abs(e.X - dragStart.X) <= 3 && Math.Abs(e.Y - dragStart.Y) <= 3)
                return;
            dragged = true;
            switch (drag)
            {
                case DragMode.Cursor:
                    if (dragCursor.XAxis.ToValue(e.X, out double value))
                        dragCursor.ValueAtXAxis = value;
                    break;
                case DragMode.Pan:
                    foreach (AxisX axis in ViewXY.XAxes.ToArray())
                        if (axis.ToValue(dragLast.X, out double from) && axis.ToValue(e.X, out double to))
                            axis.SetRange(axis.Minimum + from - to, axis.Maximum + from - to);
                    break;
                case DragMode.Zoom:
                    Invalidate();
                    break;
            }
            dragLast = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            DragMode ended = drag;
            drag = DragMode.None;
            dragCursor = null;
            if (ended == DragMode.Zoom && dragged)
            {
                Invalidate();
                if (e.X > dragStart.X)
                {
                    foreach (AxisX axis in ViewXY.XAxes.ToArray())
                        if (axis.ToValue(dragStart.X, out double from) && axis.ToValue(e.X, out double to))
                            axis.SetRange(from, to);
                }
                else if (ViewXY.ZoomPanOptions.RightToLeftZoomAction == RightToLeftZoomAction.Zout)
                {
                    foreach (AxisX axis in ViewXY.XAxes.ToArray())
                    {
                        double half = axis.Maximum - axis.Minimum, centre = (axis.Maximum + axis.Minimum) / 2;
                        axis.SetRange(centre - half, centre + half);
                    }
                }
                else
                {
                    ViewXY.FitView();
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!dragged && ActiveView == ActiveView.ViewXY)
                ViewXY.HitTest(e.Location)?.RaiseMouseClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (ActiveView != ActiveView.ViewXY || ViewXY.ZoomPanOptions.MouseWheelZooming == MouseWheelZooming.None)
                return;
            double factor = e.Delta > 0 ? 0.8 : 1.25;
            foreach (AxisX axis in ViewXY.XAxes.ToArray())
                if (axis.ToValue(e.X, out double centre))
                    axis.SetRange(centre - (centre - axis.Minimum) * factor, centre + (axis.Maximum - centre) * factor);
        }
    }
}
