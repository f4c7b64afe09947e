// Stand-in for the LightningChartUltimate chart library: only the members this program calls.
// The settings below are kept and given back; the stand-in's mouse handling reads ZoomPanOptions
// and its painting reads LegendBox and AxisLayout, the rest only stays stored.
using System.Drawing;

namespace Arction.LightningChartUltimate.Views
{
    public class Shadow
    {
        public bool Visible { get; set; } = true;
    }

    public abstract class LegendBoxBase
    {
        public bool Visible { get; set; } = true;
        public bool ShowCheckboxes { get; set; } = true;
        public Shadow Shadow { get; } = new Shadow();
        public Fill Fill { get; } = new Fill();
    }
}

namespace Arction.LightningChartUltimate.Views.ViewXY
{
    public class LegendBoxXY : LegendBoxBase
    {
        public Font SeriesTitleFont { get; set; }
        public bool UseSeriesTitlesColors { get; set; }
        public LegendBoxLayout Layout { get; set; }
        public LegendBoxPosition Position { get; set; }
    }

    public class AutoYFit
    {
        public bool Enabled { get; set; }
        public double MarginPercents { get; set; }
    }

    public class ZoomPanOptions
    {
        public MouseButtonAction LeftMouseButtonAction { get; set; } = MouseButtonAction.Zoom;
        public MouseButtonAction RightMouseButtonAction { get; set; } = MouseButtonAction.Pan;
        public RightToLeftZoomAction RightToLeftZoomAction { get; set; } = RightToLeftZoomAction.Zout;
        public RectangleZoomDirection RectangleZoomDirection { get; set; }
        public MouseWheelZooming MouseWheelZooming { get; set; } = MouseWheelZooming.Both;
        public PanDirection PanDirection { get; set; }
        public AutoYFit AutoYFit { get; } = new AutoYFit();
    }

    public class AxisLayout
    {
        public YAxesLayout YAxesLayout { get; set; }
    }

    public class BarViewOptions
    {
        public BarsGrouping Grouping { get; set; }
    }
}

namespace Arction.LightningChartUltimate.Views.View3D
{
    public class SurfaceScales
    {
        public int ScaleSizeDim2 { get; set; }
        public Color ScaleBorderColor { get; set; }
    }

    public class LegendBox3D : LegendBoxBase
    {
        public int BorderWidth { get; set; } = 1;
        public SurfaceScales SurfaceScales { get; } = new SurfaceScales();
    }

    public class CameraTarget
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class Camera
    {
        public double RotationX { get; set; }
        public double RotationY { get; set; }
        public double RotationZ { get; set; }
        public double ViewDistance { get; set; }
        public CameraTarget Target { get; } = new CameraTarget();
    }
}
