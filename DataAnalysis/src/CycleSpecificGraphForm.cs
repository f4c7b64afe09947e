using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Views.ViewXY;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// A graph window for curves of charge cycles, opened from the curve list of
    /// ChargeCycleSummaryForm ("Plot [curve] in new Graph") and added to later ("Add [curve] to
    /// id"). Each window registers itself in DataAnalysisMainForm.sGraphFormIdToGraphFormLookup
    /// under its id, which is also its title, and removes itself when it is closed. Every graph
    /// type gets its own Y axis; series of the same graph type, e.g. the current of two cycles,
    /// share that axis.
    /// </summary>
    public class CycleSpecificGraphForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private LightningChartUltimate chart;
        private ToolTip toolTip;

        /// <summary>
        /// Key of this form in sGraphFormIdToGraphFormLookup, e.g. "Graph 3".
        /// </summary>
        private string graphFormId;

        private Dictionary<string, AxisY> graphTypeToYAxis = new Dictionary<string, AxisY>();

        /// <summary>
        /// For non-numerical graph types: the states in order of first appearance. A state is
        /// drawn at the Y value of its index; index 0 is "" (no state, e.g. an alarm that stopped).
        /// </summary>
        private Dictionary<string, List<string>> graphTypeToStates = new Dictionary<string, List<string>>();

        public CycleSpecificGraphForm()
        {
            InitializeComponent();

            DataAnalysisMainForm.sGraphFormID++;
            graphFormId = "Graph " + DataAnalysisMainForm.sGraphFormID;
            Text = graphFormId;
            DataAnalysisMainForm.sGraphFormIdToGraphFormLookup[graphFormId] = this;

            chart = new LightningChartUltimate(DataAnalysisMainForm.LIGHTNING_CHART_ULTIMATE_LICENSE_STR);
            DataAnalysisMainForm.InitializeShortTermChart(chart, graphFormId, "Time");
            chart.BeginUpdate();
            chart.ViewXY.LegendBox.Visible = true;
            chart.ViewXY.AxisLayout.YAxesLayout = YAxesLayout.Stacked;
            chart.EndUpdate();
            Controls.Add(chart);
        }

        /// <summary>
        /// Adds a numerical curve of cycle cycleCId on the Y axis of its graph type.
        /// </summary>
        public void AddPointLineSeriesToGraph(List<PointDoubleXY> graph, string graphType, string displayName, Color color, int cycleCId)
        {
            chart.BeginUpdate();
            AxisY yAxis = GetYAxis(graphType, displayName, AxisValueType.Number);
            AddSeries(graph, yAxis, displayName + " (Cycle " + cycleCId + ")", color);
            chart.ViewXY.FitView();
            chart.EndUpdate();
        }

        /// <summary>
        /// Adds a curve of states (time, text) as a step line: each state is drawn at its index in
        /// the graph type's state list, and the Y axis labels show the state names.
        /// </summary>
        public void AddNonNumericalSeriesToGraph(List<Tuple<double, string>> graph, string graphType, string displayName, Color color)
        {
            chart.BeginUpdate();
            bool newAxis = !graphTypeToYAxis.ContainsKey(graphType);
            AxisY yAxis = GetYAxis(graphType, displayName, AxisValueType.Number);
            if (newAxis)
            {
                List<string> newStates = new List<string>() { "" };
                graphTypeToStates[graphType] = newStates;
                yAxis.FormatValueLabel += new AxisBase.FormatValueLabelHandler(delegate (AxisBase axis, double value)
                {
                    // Only whole values carry a state name.
                    int index = (int)Math.Round(value);
                    return (Math.Abs(value - index) < 1e-6 && index >= 0 && index < newStates.Count) ? newStates[index] : "";
                });
            }

            List<string> states = graphTypeToStates[graphType];
            List<PointDoubleXY> points = new List<PointDoubleXY>();
            foreach (Tuple<double, string> sample in graph)
            {
                string state = sample.Item2.Trim();
                int index = states.IndexOf(state);
                if (index < 0)
                {
                    states.Add(state);
                    index = states.Count - 1;
                }
                points.Add(new PointDoubleXY(sample.Item1, index));
            }

            // A state holds until the next one, so the line is drawn in steps.
            AddSeries(DataAnalysisMainForm.TurnIntoStepGraph(points), yAxis, displayName, color);
            chart.ViewXY.FitView();
            chart.EndUpdate();
        }

        /// <summary>
        /// Returns the Y axis of the graph type, creating it on first use. The chart's default
        /// axis is dropped when the first graph type arrives.
        /// </summary>
        private AxisY GetYAxis(string graphType, string title, AxisValueType valueType)
        {
            AxisY yAxis;
            if (!graphTypeToYAxis.TryGetValue(graphType, out yAxis))
            {
                if (graphTypeToYAxis.Count == 0)
                {
                    chart.ViewXY.YAxes.Clear();
                }
                yAxis = new AxisY(chart.ViewXY);
                yAxis.Title.Text = title;
                yAxis.Alignment = AlignmentHorizontal.Left;
                yAxis.ValueType = valueType;
                yAxis.ScaleNibs.Color = Color.Red;
                chart.ViewXY.YAxes.Add(yAxis);
                graphTypeToYAxis[graphType] = yAxis;
            }
            return yAxis;
        }

        private void AddSeries(List<PointDoubleXY> graph, AxisY yAxis, string title, Color color)
        {
            SeriesPoint[] points = new SeriesPoint[graph.Count];
            for (int i = 0; i < graph.Count; i++)
            {
                points[i] = new SeriesPoint(graph[i].X, graph[i].Y);
            }

            PointLineSeries pls = new PointLineSeries(chart.ViewXY, chart.ViewXY.XAxes[0], yAxis);
            pls.Points = points;
            pls.Title.Visible = false;
            pls.Title.Text = title;
            pls.LineStyle.Color = color;
            pls.LineStyle.AntiAliasing = LineAntialias.Normal;
            pls.MouseOverOn += OnGraphSeriesMouseOverOn;
            // A single point draws no line, so it is shown as a point.
            if (points.Length <= 1)
            {
                pls.PointStyle.Color1 = color;
                pls.PointStyle.Color2 = ChartTools.CalcGradient(color, Color.White, 10);
                pls.PointsVisible = true;
                pls.LineVisible = false;
            }
            chart.ViewXY.PointLineSeries.Add(pls);
        }

        private void OnGraphSeriesMouseOverOn(object pls, EventArgs e)
        {
            Point p = PointToClient(Cursor.Position);
            p.X += 15;
            p.Y += 35;
            toolTip.Show(((PointLineSeries)pls).Title.Text, this, p, 3800);
        }

        private void CycleSpecificGraphForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closed graphs are no longer offered in the "Add [curve] to" menu.
            DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.Remove(graphFormId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // CycleSpecificGraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 560);
            this.Name = "CycleSpecificGraphForm";
            this.Text = "Graph";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CycleSpecificGraphForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
