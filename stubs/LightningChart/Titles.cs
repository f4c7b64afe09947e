// Stand-in for the LightningChartUltimate chart library: only the members this program calls.
using System.Drawing;

namespace Arction.LightningChartUltimate.Titles
{
    public class ChartTitle
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; }
        public bool Visible { get; set; } = true;
    }

    /// <summary>An axis title, also used for an axis's units text.</summary>
    public class AxisTitle
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; }
        public Color Color { get; set; } = Color.White;
        public bool Visible { get; set; } = true;
        public int DistanceToAxis { get; set; }
    }

    public class SeriesTitle
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.White;
    }
}

namespace Arction.LightningChartUltimate.Annotations
{
    /// <summary>How a bar series labels its bars.</summary>
    public class BarLabelStyle
    {
        public BarsTitleVerticalAlign VerticalAlign { get; set; }
        public BarsTitleHorizontalAlign HorizAlign { get; set; }
        public Color Color { get; set; } = Color.White;
        public Font Font { get; set; }
    }
}
