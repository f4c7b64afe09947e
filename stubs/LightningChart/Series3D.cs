// Stand-in for the LightningChartUltimate chart library: only the members this program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using Arction.LightningChartUltimate.Titles;

namespace Arction.LightningChartUltimate.Series3D
{
    public struct SurfacePoint
    {
        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>A grid of points; the stand-in paints it flat, each cell coloured by its Y.</summary>
    public class SurfaceMeshSeries3D
    {
        private readonly LightningChartUltimate chart;

        public SurfaceMeshSeries3D(View3D view, Axis3DBinding xAxisBinding, Axis3DBinding yAxisBinding, Axis3DBinding zAxisBinding)
        {
            chart = view.Chart;
        }

        public SeriesTitle Title { get; } = new SeriesTitle();
        public ValueRangePalette ContourPalette { get; set; }
        public ContourLineType ContourLineType { get; set; }
        public SurfaceFillStyle Fill { get; set; }
        public SurfaceWireframeType WireframeType { get; set; }

        /// <summary>Indexed [column, row].</summary>
        public SurfacePoint[,] Data { get; private set; } = new SurfacePoint[0, 0];

        public void SetSize(int columns, int rows)
        {
            Data = new SurfacePoint[Math.Max(0, columns), Math.Max(0, rows)];
            chart.Changed();
        }

        /// <summary>Tells the chart the Data values changed, so it repaints.</summary>
        public void InvalidateData() => chart.Changed();
    }

    public class ValueRangePalette
    {
        public ValueRangePalette(SurfaceMeshSeries3D owner)
        {
        }

        public List<PaletteStep> Steps { get; } = new List<PaletteStep>();
        public double MinValue { get; set; }
        public PaletteType Type { get; set; }

        /// <summary>The colour for a value, blended between the steps around it.</summary>
        internal Color ColorAt(double value)
        {
            if (Steps.Count == 0)
                return Color.Gray;
            PaletteStep previous = null;
            foreach (PaletteStep step in Steps)
            {
                if (value <= step.MaxValue)
                {
                    if (previous == null || step.MaxValue <= previous.MaxValue)
                        return step.Color;
                    double percent = (value - previous.MaxValue) / (step.MaxValue - previous.MaxValue) * 100;
                    return ChartTools.CalcGradient(previous.Color, step.Color, percent);
                }
                previous = step;
            }
            return previous.Color;
        }
    }

    public class PaletteStep
    {
        public PaletteStep(ValueRangePalette owner, Color color, double maxValue)
        {
            Color = color;
            MaxValue = maxValue;
        }

        public Color Color { get; set; }
        public double MaxValue { get; set; }
    }
}
