// Stand-in for the LightningChartUltimate chart library: only the members this program calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using Arction.LightningChartUltimate.Annotations;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.Titles;

namespace Arction.LightningChartUltimate.SeriesXY
{
    public class PointStyle
    {
        public Shape Shape { get; set; }
        public Color Color1 { get; set; } = Color.White;
        public Color Color2 { get; set; } = Color.White;
    }

    public struct LineSeriesCoordinateSolveResult
    {
        public LineSeriesSolveStatus SolveStatus;
        public float CoordBottom;
        public float CoordTop;
    }

    public struct BarSeriesValue
    {
        public BarSeriesValue(double location, double value, string text)
        {
            Location = location;
            Value = value;
            Text = text;
        }

        public double Location { get; set; }
        public double Value { get; set; }
        public string Text { get; set; }
    }

    /// <summary>What every 2D chart item shares: its view, axes, title, visibility and mouse events.</summary>
    public abstract class SeriesBaseXY
    {
        private bool visible = true;

        internal SeriesBaseXY(ViewXY view, AxisX xAxis, AxisY yAxis)
        {
            OwnerView = view;
            XAxis = xAxis;
            YAxis = yAxis;
        }

        public ViewXY OwnerView { get; }
        internal AxisX XAxis { get; }
        internal AxisY YAxis { get; }

        public SeriesTitle Title { get; } = new SeriesTitle();
        public bool MouseInteraction { get; set; } = true;

        public bool Visible
        {
            get => visible;
            set { visible = value; OwnerView.Chart.Changed(); }
        }

        /// <summary>Position of this item's Y axis in the view's YAxes, or -1.</summary>
        public int AssignYAxisIndex => YAxis == null ? -1 : OwnerView.YAxes.IndexOf(YAxis);

        /// <summary>Raised when the item is clicked on the chart.</summary>
        public event MouseEventHandler MouseClick;
        /// <summary>Raised when the mouse moves onto the item.</summary>
        public event MouseEventHandler MouseOverOn;

        internal void RaiseMouseClick(MouseEventArgs e) => MouseClick?.Invoke(this, e);
        internal void RaiseMouseOverOn(MouseEventArgs e) => MouseOverOn?.Invoke(this, e);

        /// <summary>Keeps painted coordinates within what GDI+ accepts.</summary>
        internal static float Clamp(float coord) =>
            float.IsNaN(coord) ? -100000f : Math.Max(-100000f, Math.Min(100000f, coord));
    }

    public abstract class PointLineSeriesBase : SeriesBaseXY
    {
        private SeriesPoint[] points = new SeriesPoint[0];

        internal PointLineSeriesBase(ViewXY view, AxisX xAxis, AxisY yAxis) : base(view, xAxis, yAxis)
        {
        }

        public SeriesPoint[] Points
        {
            get => points;
            set { points = value ?? new SeriesPoint[0]; OwnerView.Chart.Changed(); }
        }

        public LineStyle LineStyle { get; } = new LineStyle();
        public PointStyle PointStyle { get; } = new PointStyle();
        public bool LineVisible { get; set; } = true;
        public bool PointsVisible { get; set; }

        private PointF[] ToPixels()
        {
            PointF[] pixels = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
                pixels[i] = new PointF(Clamp(XAxis.ToCoord(points[i].X)), Clamp(YAxis.ToCoord(points[i].Y)));
            return pixels;
        }

        internal void Paint(Graphics g)
        {
            if (points.Length == 0 || XAxis == null || YAxis == null)
                return;
            PointF[] pixels = ToPixels();
            if (LineVisible && pixels.Length > 1)
                using (Pen pen = new Pen(LineStyle.Color))
                    g.DrawLines(pen, pixels);
            if (PointsVisible || pixels.Length == 1)
                using (Pen pen = new Pen(PointStyle.Color1))
                    foreach (PointF p in pixels)
                    {
                        switch (PointStyle.Shape)
                        {
                            case Shape.Diamond:
                                g.DrawPolygon(pen, new[] { new PointF(p.X, p.Y - 3), new PointF(p.X + 3, p.Y), new PointF(p.X, p.Y + 3), new PointF(p.X - 3, p.Y) });
                                break;
                            case Shape.Cross:
                            case Shape.CrossSmall:
                                g.DrawLine(pen, p.X - 3, p.Y - 3, p.X + 3, p.Y + 3);
                                g.DrawLine(pen, p.X - 3, p.Y + 3, p.X + 3, p.Y - 3);
                                break;
                            default:
                                g.DrawLine(pen, p.X - 3, p.Y, p.X + 3, p.Y);
                                g.DrawLine(pen, p.X, p.Y - 3, p.X, p.Y + 3);
                                break;
                        }
                    }
        }

        /// <summary>True when a pixel lies within the tolerance of the drawn line or points.</summary>
        internal bool IsNear(Point p, float tolerance)
        {
            if (points.Length == 0 || XAxis == null || YAxis == null)
                return false;
            PointF[] pixels = ToPixels();
            for (int i = 0; i < pixels.Length; i++)
            {
                if ((PointsVisible || pixels.Length == 1) && Distance(p, pixels[i], pixels[i]) <= tolerance)
                    return true;
                if (LineVisible && i > 0 && Distance(p, pixels[i - 1], pixels[i]) <= tolerance)
                    return true;
            }
            return false;
        }

        private static double Distance(Point p, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, lengthSquared = dx * dx + dy * dy;
            double t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared));
            double ex = a.X + t * dx - p.X, ey = a.Y + t * dy - p.Y;
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }

    public class PointLineSeries : PointLineSeriesBase
    {
        public PointLineSeries(ViewXY view, AxisX xAxis, AxisY yAxis) : base(view, xAxis, yAxis)
        {
        }

        public double[] GetXValues()
        {
            double[] xs = new double[Points.Length];
            for (int i = 0; i < xs.Length; i++)
                xs[i] = Points[i].X;
            return xs;
        }

        public void SetXValue(int index, double x)
        {
            Points[index].X = x;
            OwnerView.Chart.Changed();
        }

        /// <summary>Smallest and largest X of the points; false when there are none.</summary>
        public bool GetXMinMax(out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            foreach (SeriesPoint p in Points)
            {
                min = Math.Min(min, p.X);
                max = Math.Max(max, p.X);
            }
            return Points.Length > 0;
        }

        /// <summary>
        /// Smallest and largest Y of the points whose X lies in [xMin, xMax]; false when there
        /// are none. The flag is not used by this stand-in.
        /// </summary>
        public bool GetMinMaxFromXRange(out double yMin, out double yMax, double xMin, double xMax, bool flag)
        {
            yMin = double.MaxValue;
            yMax = double.MinValue;
            bool found = false;
            foreach (SeriesPoint p in Points)
                if (p.X >= xMin && p.X <= xMax)
                {
                    yMin = Math.Min(yMin, p.Y);
                    yMax = Math.Max(yMax, p.Y);
                    found = true;
                }
            return found;
        }

        /// <summary>
        /// The pixel rows the series covers in one pixel column: the points inside the column
        /// and the line's value at its centre. Fails when the column holds no value.
        /// </summary>
        public LineSeriesCoordinateSolveResult SolveYCoordAtXCoord(int xCoord)
        {
            LineSeriesCoordinateSolveResult result = new LineSeriesCoordinateSolveResult();
            SeriesPoint[] pts = Points;
            if (pts.Length == 0 || YAxis == null ||
                !XAxis.ToValue(xCoord, out double x) ||
                !XAxis.ToValue(xCoord - 0.5f, out double xLow) ||
                !XAxis.ToValue(xCoord + 0.5f, out double xHigh))
                return result;

            double yMin = double.MaxValue, yMax = double.MinValue;
            for (int i = 0; i < pts.Length; i++)
            {
                if (pts[i].X >= xLow && pts[i].X <= xHigh)
                {
                    yMin = Math.Min(yMin, pts[i].Y);
                    yMax = Math.Max(yMax, pts[i].Y);
                }
                if (i > 0 && pts[i - 1].X != pts[i].X &&
                    x >= Math.Min(pts[i - 1].X, pts[i].X) && x <= Math.Max(pts[i - 1].X, pts[i].X))
                {
                    double y = pts[i - 1].Y + (pts[i].Y - pts[i - 1].Y) * (x - pts[i - 1].X) / (pts[i].X - pts[i - 1].X);
                    yMin = Math.Min(yMin, y);
                    yMax = Math.Max(yMax, y);
                }
            }
            if (yMin > yMax || !YAxis.TryGetMap(out _, out _))
                return result;

            result.CoordTop = YAxis.ToCoord(yMax);
            result.CoordBottom = YAxis.ToCoord(yMin);
            result.SolveStatus = LineSeriesSolveStatus.Success;
            return result;
        }
    }

    public class FreeformPointLineSeries : PointLineSeriesBase
    {
        public FreeformPointLineSeries(ViewXY view, AxisX xAxis, AxisY yAxis) : base(view, xAxis, yAxis)
        {
        }
    }

    public class BarSeries : SeriesBaseXY
    {
        private BarSeriesValue[] values = new BarSeriesValue[0];
        private int barThickness = 10;

        public BarSeries(ViewXY view, AxisX xAxis, AxisY yAxis) : base(view, xAxis, yAxis)
        {
        }

        public Fill Fill { get; } = new Fill { Color = Color.SteelBlue, GradientColor = Color.SteelBlue };
        public BarLabelStyle LabelStyle { get; } = new BarLabelStyle();

        public BarSeriesValue[] Values
        {
            get => values;
            set { values = value ?? new BarSeriesValue[0]; OwnerView.Chart.Changed(); }
        }

        public int ValuesCount => values.Length;

        /// <summary>Bar width in pixels.</summary>
        public int BarThickness
        {
            get => barThickness;
            set { barThickness = value; OwnerView.Chart.Changed(); }
        }

        /// <summary>Appends one bar. The flag is not used by this stand-in.</summary>
        public void AddValue(double location, double value, string text, bool flag)
        {
            BarSeriesValue[] grown = new BarSeriesValue[values.Length + 1];
            values.CopyTo(grown, 0);
            grown[values.Length] = new BarSeriesValue(location, value, text);
            Values = grown;
        }

        /// <summary>Half the smallest gap between bar locations (0.5 for a single bar).</summary>
        internal double HalfSlot()
        {
            double[] locations = Array.ConvertAll(values, v => v.Location);
            Array.Sort(locations);
            double gap = double.MaxValue;
            for (int i = 1; i < locations.Length; i++)
                if (locations[i] > locations[i - 1])
                    gap = Math.Min(gap, locations[i] - locations[i - 1]);
            return gap == double.MaxValue ? 0.5 : gap / 2;
        }

        /// <summary>Each bar is drawn centred on its location, from zero to its value.</summary>
        internal void Paint(Graphics g, Rectangle plot, Font font)
        {
            if (values.Length == 0 || XAxis == null || YAxis == null)
                return;
            float width = Math.Max(1, barThickness);
            float zero = Math.Max(plot.Top, Math.Min(plot.Bottom, YAxis.ToCoord(0)));
            Font labelFont = LabelStyle.Font ?? font;
            using (Brush fill = new SolidBrush(Fill.Color))
            using (Brush label = new SolidBrush(LabelStyle.Color))
                foreach (BarSeriesValue v in values)
                {
                    float x = Clamp(XAxis.ToCoord(v.Location)), y = Clamp(YAxis.ToCoord(v.Value));
                    g.FillRectangle(fill, x - width / 2, Math.Min(y, zero), width, Math.Abs(zero - y));
                    if (!string.IsNullOrEmpty(v.Text) && width >= 24)
                    {
                        SizeF size = g.MeasureString(v.Text, labelFont);
                        g.DrawString(v.Text, labelFont, label, x - size.Width / 2, Math.Min(y, zero) - size.Height);
                    }
                }
        }
    }

    /// <summary>A span of X values, shown as a translucent vertical strip.</summary>
    public class Band : SeriesBaseXY
    {
        public delegate void ValuesChangedHandler(Band sender, double newBeginValue, double newEndValue, ref bool cancelRendering);

        /// <summary>Raised after ValueBegin or ValueEnd was set to a different value.</summary>
        public event ValuesChangedHandler ValuesChanged;

        private double valueBegin = 0;
        private double valueEnd = 1;

        public Band(ViewXY view, AxisX xAxis, AxisY yAxis) : base(view, xAxis, yAxis)
        {
            if (xAxis != null)
            {
                MinLimit = xAxis.Minimum;
                MaxLimit = xAxis.Maximum;
            }
        }

        public AxisBinding Binding { get; set; }
        public Fill Fill { get; } = new Fill { Color = Color.FromArgb(50, Color.Yellow), GradientColor = Color.FromArgb(50, Color.Yellow) };
        public double MinLimit { get; set; }
        public double MaxLimit { get; set; }

        public double ValueBegin
        {
            get => valueBegin;
            set => SetValues(value, valueEnd);
        }

        public double ValueEnd
        {
            get => valueEnd;
            set => SetValues(valueBegin, value);
        }

        private void SetValues(double begin, double end)
        {
            if (begin == valueBegin && end == valueEnd)
                return;
            valueBegin = begin;
            valueEnd = end;
            bool cancelRendering = false;
            ValuesChanged?.Invoke(this, begin, end, ref cancelRendering);
            OwnerView.Chart.Changed();
        }

        internal void Paint(Graphics g, Rectangle plot)
        {
            if (XAxis == null)
                return;
            float a = Clamp(XAxis.ToCoord(valueBegin)), b = Clamp(XAxis.ToCoord(valueEnd));
            using (Brush fill = new SolidBrush(Fill.Color))
                g.FillRectangle(fill, Math.Min(a, b), plot.Top, Math.Abs(b - a), plot.Height);
        }
    }

    /// <summary>A horizontal line at one value of its Y axis.</summary>
    public class ConstantLine : SeriesBaseXY
    {
        private double value;

        public ConstantLine(ViewXY view, AxisX xAxis, AxisY yAxis) : base(view, xAxis, yAxis)
        {
        }

        public LineStyle LineStyle { get; } = new LineStyle();

        public double Value
        {
            get => value;
            set { this.value = value; OwnerView.Chart.Changed(); }
        }

        internal void Paint(Graphics g, Rectangle plot)
        {
            if (YAxis == null)
                return;
            float y = Clamp(YAxis.ToCoord(value));
            using (Pen pen = new Pen(LineStyle.Color))
                g.DrawLine(pen, plot.Left, y, plot.Right, y);
        }
    }

    /// <summary>A vertical line at one X value, which the mouse can drag.</summary>
    public class LineSeriesCursor : SeriesBaseXY
    {
        public delegate void PositionChangedHandler(LineSeriesCursor sender, double newValue, ref bool cancelRendering);

        /// <summary>Raised after ValueAtXAxis was set to a different value, by code or by a drag.</summary>
        public event PositionChangedHandler PositionChanged;

        private double valueAtXAxis;

        public LineSeriesCursor(ViewXY view, AxisX xAxis) : base(view, xAxis, null)
        {
        }

        public LineStyle LineStyle { get; } = new LineStyle();

        public double ValueAtXAxis
        {
            get => valueAtXAxis;
            set
            {
                if (value == valueAtXAxis)
                    return;
                valueAtXAxis = value;
                bool cancelRendering = false;
                PositionChanged?.Invoke(this, value, ref cancelRendering);
                OwnerView.Chart.Changed();
            }
        }

        internal void Paint(Graphics g, Rectangle plot)
        {
            if (XAxis == null)
                return;
            float x = Clamp(XAxis.ToCoord(valueAtXAxis));
            using (Pen pen = new Pen(LineStyle.Color, 2))
                g.DrawLine(pen, x, plot.Top, x, plot.Bottom);
        }
    }
}
