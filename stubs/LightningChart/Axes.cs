// Stand-in for the LightningChartUltimate chart library: only the members this program calls.
using System;
using System.Drawing;
using Arction.LightningChartUltimate.Titles;

namespace Arction.LightningChartUltimate.Axes
{
    public class TickStyle
    {
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.Gray;
    }

    public class ScaleNibs
    {
        public Color Color { get; set; } = Color.Gray;
    }

    public abstract class AxisBase
    {
        public delegate void RangeChangedHandler(double newMin, double newMax, AxisBase axis, ref bool cancelRendering);
        public delegate string FormatValueLabelHandler(AxisBase axis, double value);

        /// <summary>Raised after the range changed, by SetRange, Minimum, Maximum, a zoom or a pan.</summary>
        public event RangeChangedHandler RangeChanged;
        /// <summary>When set, gives the text of each value label the axis paints.</summary>
        public event FormatValueLabelHandler FormatValueLabel;

        private readonly LightningChartUltimate chart;
        private double minimum = 0;
        private double maximum = 10;

        internal AxisBase(LightningChartUltimate chart)
        {
            this.chart = chart;
        }

        public AxisTitle Title { get; } = new AxisTitle();
        public AxisTitle Units { get; } = new AxisTitle();
        public AxisValueType ValueType { get; set; }
        public bool AutoDivSpacing { get; set; } = true;
        public TickStyle MinorDivTickStyle { get; } = new TickStyle();

        public double Minimum
        {
            get => minimum;
            set => SetRange(value, maximum);
        }

        public double Maximum
        {
            get => maximum;
            set => SetRange(minimum, value);
        }

        /// <summary>
        /// Stores the range and, when it differs from the one held, raises RangeChanged. The
        /// chart repaints whatever the handler says about rendering.
        /// </summary>
        public void SetRange(double minimum, double maximum)
        {
            if (minimum == this.minimum && maximum == this.maximum)
                return;
            this.minimum = minimum;
            this.maximum = maximum;
            bool cancelRendering = false;
            RangeChanged?.Invoke(minimum, maximum, this, ref cancelRendering);
            chart?.Changed();
        }

        internal string FormatLabel(double value)
        {
            FormatValueLabelHandler handler = FormatValueLabel;
            if (handler != null)
                return handler(this, value);
            if (ValueType == AxisValueType.Time && Math.Abs(value) < 1e12)
            {
                TimeSpan t = TimeSpan.FromSeconds(value);
                return (int)t.TotalHours + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
            }
            return value.ToString("G5");
        }

        /// <summary>
        /// Where the axis lies on the control: coord = origin + (value - Minimum) * scale.
        /// False when the axis has no 2D position or its range is empty.
        /// </summary>
        internal abstract bool TryGetMap(out double origin, out double scale);

        internal float ToCoord(double value)
        {
            if (!TryGetMap(out double origin, out double scale))
                return 0;
            return (float)(origin + (value - minimum) * scale);
        }

        internal bool ToValue(float coord, out double value)
        {
            if (!TryGetMap(out double origin, out double scale))
            {
                value = 0;
                return false;
            }
            value = minimum + (coord - origin) / scale;
            return true;
        }

        /// <summary>Builds the map for a pixel span, failing on an empty or non-finite range.</summary>
        protected bool MapSpan(double start, double length, out double origin, out double scale)
        {
            double span = maximum - minimum;
            origin = start;
            scale = length / span;
            return span != 0 && length > 0 && !double.IsNaN(scale) && !double.IsInfinity(scale) && scale != 0;
        }
    }

    public class AxisX : AxisBase
    {
        private readonly ViewXY view;

        internal AxisX(ViewXY view) : base(view.Chart)
        {
            this.view = view;
        }

        public ScaleNibs ScaleNibs { get; } = new ScaleNibs();
        public double MajorDiv { get; set; }
        public bool MouseScaling { get; set; } = true;
        public bool MouseScrolling { get; set; } = true;

        /// <summary>The control's X pixel of a value, from the control's size and the axis range.</summary>
        public float ValueToCoord(double value) => ToCoord(value);

        /// <summary>The value at an X pixel of the control. The flag is not used by this stand-in.</summary>
        public bool CoordToValue(float coord, out double value, bool flag = false) => ToValue(coord, out value);

        internal override bool TryGetMap(out double origin, out double scale)
        {
            Rectangle plot = view.Chart.PlotArea;
            return MapSpan(plot.Left, plot.Width, out origin, out scale);
        }
    }

    public class AxisY : AxisBase
    {
        private readonly ViewXY view;

        public AxisY(ViewXY view) : base(view.Chart)
        {
            this.view = view;
        }

        public bool Visible { get; set; } = true;
        public AlignmentHorizontal Alignment { get; set; }
        public ScaleNibs ScaleNibs { get; } = new ScaleNibs();

        /// <summary>The value at a Y pixel of the control.</summary>
        public bool CoordToValue(float coord, out double value) => ToValue(coord, out value);

        /// <summary>
        /// The axis's pixel rows: the whole data area, or its own equal share of it, top to
        /// bottom in the order of YAxes, when the layout is stacked.
        /// </summary>
        internal void GetSpan(out float top, out float height)
        {
            Rectangle plot = view.Chart.PlotArea;
            int count = view.YAxes.Count, index = view.YAxes.IndexOf(this);
            top = plot.Top;
            height = plot.Height;
            if (view.AxisLayout.YAxesLayout == YAxesLayout.Stacked && count > 1 && index >= 0)
            {
                height = plot.Height / (float)count;
                top = plot.Top + index * height;
            }
        }

        internal override bool TryGetMap(out double origin, out double scale)
        {
            GetSpan(out float top, out float height);
            bool ok = MapSpan(top + height, height, out origin, out scale);
            scale = -scale;   // values grow upwards
            return ok;
        }
    }

    public class Axis3D : AxisBase
    {
        internal Axis3D(LightningChartUltimate chart) : base(chart)
        {
        }

        public double AutoDivSeparationPercent { get; set; }
        public ScaleType ScaleType { get; set; }
        public double LogBase { get; set; } = 10;
        public double LogZeroClamp { get; set; }

        internal override bool TryGetMap(out double origin, out double scale)
        {
            origin = scale = 0;
            return false;
        }
    }
}
