/*
 * Builds and wires up the form's charge-cycle and charger-summary charts using LightningChart
 * Ultimate. InitializeChargerSummaryTallyGraphs creates three histogram bar charts and a 3D
 * use-case surface, and InitializeChargerSummaryCycleGraphs creates four scatter charts of values
 * per cycle; both place their charts into table layout panels. InitializeCycleGraph then creates
 * the paired long-term and short-term cycle charts, hooks their band, axis and mouse events,
 * builds the context menus, and relies on the tally graphs already existing. UpdateTallyGraph
 * fills a tally graph's bars from the shared SQLite connection, and getBinSize reads the bin width
 * back out of the bar labels that UpdateTallyGraph writes.
 */
namespace DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Arction.LightningChartUltimate;
    using Arction.LightningChartUltimate.Axes;
    using Arction.LightningChartUltimate.SeriesXY;
    using Arction.LightningChartUltimate.Series3D;
    using Arction.LightningChartUltimate.Views.View3D;
    using COBSRecordParser;
    using ChargerDataHandler;

    public partial class DataAnalysisMainForm : Form
    {
        #region Cycle graph

        /// <summary>
        /// Maps each tally graph's X-axis title ("Ahr", "Duration (Hrs)", "Battery Temp") to its
        /// chart so that a handler shared by all three graphs can find one by axis title; the
        /// titles must stay distinct or Dictionary.Add throws.
        /// </summary>
        private Dictionary<string, LightningChartUltimate> XAxisTitleToGraph;
        /// <summary>
        /// Created empty in InitializeCycleGraph, keyed the same way as XAxisTitleToGraph and
        /// holding a (min, max) pair per graph.
        /// </summary>
        private Dictionary<string, Tuple<double, double>> XAxisTitleToGraphPreMinMax;

        private LightningChartUltimate AHrReturnVsCycleGraph;
        private LightningChartUltimate CycleDurationVsCycleGraph;
        private LightningChartUltimate BattTempMaxVsCycleGraph;
        private LightningChartUltimate PackVoltVsCycleGraph;

        private LightningChartUltimate AHrReturnTallyGraph;
        private LightningChartUltimate CycleDurationTallyGraph;
        private LightningChartUltimate BattTempMaxTallyGraph;
        private LightningChartUltimate ChargerUseCaseGraph;

        /// <summary>
        /// Initializes the cycle graph.
        /// </summary>
        private void InitializeCycleGraph()
        {
            // InitializeChargerSummaryTallyGraphs must run before this method, because the
            // XAxisTitleToGraph entries and RangeChanged hooks below dereference the tally graph
            // fields and would throw NullReferenceException if they were still null.
            mChargeCycleLongTermChart = new LightningChartUltimate(LIGHTNING_CHART_ULTIMATE_LICENSE_STR);

            InitializeLongTermChart(mChargeCycleLongTermChart, "End TimeStamp");

            mChargeCycleLongTermChart.MouseDoubleClick += OnChargeCycleLongTermChart_MouseClick;

            mChargeCycleShortTermChart = new LightningChartUltimate(LIGHTNING_CHART_ULTIMATE_LICENSE_STR);

            InitializeShortTermChart(mChargeCycleShortTermChart, "End of Cycle Data", "End TimeStamp");

            mChargeCycleShortTermChart.MouseDoubleClick += mChargeCycleShortTermChart_MouseDoubleClick;

            mChargeCycleShortTermChart.ViewXY.XAxes[0].FormatValueLabel += ShortTermChart_FormatValueLabel;

            // Bands[0] is expected to have been created by InitializeLongTermChart; subscribing
            // here lets changes to that band on the long-term chart reach the short-term chart's
            // handlers.
            mChargeCycleLongTermChart.ViewXY.Bands[0].ValuesChanged += ChargeCycleBand_ValuesChanged;

            mChargeCycleLongTermChart.ViewXY.XAxes[0].RangeChanged += mChargeCycleDataLongTermChart_RangeChanged;

            mChargeCycleShortTermChart.ViewXY.XAxes[0].RangeChanged += ChargeCycleGraphXAxis_RangeChanged;

            // The long-term overview chart goes in the lower or right pane (Panel2), and the
            // detailed short-term chart goes in Panel1.
            CyclePlotSplitContainer.Panel2.Controls.Add(mChargeCycleLongTermChart);
            CyclePlotSplitContainer.Panel1.Controls.Add(mChargeCycleShortTermChart);

            XAxisTitleToGraphPreMinMax = new Dictionary<string, Tuple<double, double>>();
            XAxisTitleToGraph = new Dictionary<string, LightningChartUltimate>();

            XAxisTitleToGraph.Add(AHrReturnTallyGraph.ViewXY.XAxes[0].Title.Text, AHrReturnTallyGraph);
            XAxisTitleToGraph.Add(CycleDurationTallyGraph.ViewXY.XAxes[0].Title.Text, CycleDurationTallyGraph);
            XAxisTitleToGraph.Add(BattTempMaxTallyGraph.ViewXY.XAxes[0].Title.Text, BattTempMaxTallyGraph);

            AHrReturnTallyGraph.ViewXY.XAxes[0].RangeChanged += TallyGraph_RangeChanged;
            CycleDurationTallyGraph.ViewXY.XAxes[0].RangeChanged += TallyGraph_RangeChanged;
            BattTempMaxTallyGraph.ViewXY.XAxes[0].RangeChanged += TallyGraph_RangeChanged;

            // Only brief names that resolve to a field definition get a menu item. The item's text
            // is the field's full name, and its Name keeps the brief name so the click handler can
            // identify the field.
            foreach (string name in chargeCycleMenuItems)
            {
                DataField mDataField = sDataRecordMetaData.GetFieldDefWithBriefName(name);
                if (mDataField != null)
                {
                    MenuItem newMenuItem = new MenuItem(mDataField.fullName);
                    newMenuItem.Name = name;
                    chargeCycleGraphMenu.MenuItems.Add(newMenuItem);
                }
            }

            // The click handler is attached before "Clear all" is appended, so "Clear all" gets
            // only its own handler and not OnChargeCycleGraphMenuItemClick.
            foreach (MenuItem item in chargeCycleGraphMenu.MenuItems)
                item.Click += OnChargeCycleGraphMenuItemClick;

            MenuItem clearAllMenuItem = new MenuItem("Clear all");
            clearAllMenuItem.Click += OnClearAllCycleGraphMenuItemClick;
            chargeCycleGraphMenu.MenuItems.Add(clearAllMenuItem);

            cycleLongTermChartOptionMenu.MenuItems.Add(new MenuItem("Line Graph"));
            cycleLongTermChartOptionMenu.MenuItems.Add(new MenuItem("Align series to the right"));
            cycleLongTermChartOptionMenu.MenuItems.Add(new MenuItem("Restore Graph"));
            // These indexes match the three items just added only if cycleLongTermChartOptionMenu
            // starts empty.
            cycleLongTermChartOptionMenu.MenuItems[0].Click += LineGraphMenuItem_Click;
            cycleLongTermChartOptionMenu.MenuItems[1].Click += OnAlignGraphRightClick;
            cycleLongTermChartOptionMenu.MenuItems[2].Click += OnRestoreChargeCycleGraphClick;

            // Each of the five parallel outer lists below gets exactly this many inner entries,
            // created in the same order, so one index selects matching entries across all of them.
            int count = 2;

            mReturnedGraphGroups = new List<List<List<List<PointDoubleXY>>>>();
            sPLSTitles = new List<List<List<string>>>();
            sYLabels = new List<List<Tuple<string, string>>>();
            mReturnedGroupSerialNums = new List<List<List<string>>>();
            sDatabaseColumnName = new List<List<string>>();

            for (int idx = 0; idx < count; ++idx)
            {
                mReturnedGraphGroups.Add(new List<List<List<PointDoubleXY>>>());
                sPLSTitles.Add(new List<List<string>>());
                sYLabels.Add(new List<Tuple<string, string>>());
                mReturnedGroupSerialNums.Add(new List<List<string>>());
                sDatabaseColumnName.Add(new List<string>());
            }
        }

        /// <summary>
        /// Creates a docked scatter chart with two point-only series on the default axes: series 0
        /// "Completed" as green diamonds and series 1 (titled "Interruputed") as red small crosses.
        /// Left-drag zooms and right-drag pans.
        /// </summary>
        private LightningChartUltimate InitializeChargerSummaryCycleGraph(string title, string XLabel, string YLabel)
        {
            LightningChartUltimate graph = new LightningChartUltimate(LIGHTNING_CHART_ULTIMATE_LICENSE_STR);

            graph.DoubleClick += OnChargerSummaryGraph_DoubleClick;

            graph.ViewXY.ZoomPanOptions.LeftMouseButtonAction = MouseButtonAction.Zoom;
            graph.ViewXY.ZoomPanOptions.RightMouseButtonAction = MouseButtonAction.Pan;

            FreeformPointLineSeries completedDataPointSeries = new FreeformPointLineSeries(
                graph.ViewXY,
                graph.ViewXY.XAxes[0],
                graph.ViewXY.YAxes[0]);
            completedDataPointSeries.Title.Text = "Completed";
            completedDataPointSeries.LineVisible = false;
            completedDataPointSeries.PointsVisible = true;
            completedDataPointSeries.PointStyle.Shape = Shape.Diamond;
            completedDataPointSeries.PointStyle.Color1 = Color.Green;

            FreeformPointLineSeries interruptedDataPointSeries = new FreeformPointLineSeries(
                graph.ViewXY,
                graph.ViewXY.XAxes[0],
                graph.ViewXY.YAxes[0]);
            interruptedDataPointSeries.Title.Text = "Interruputed";
            interruptedDataPointSeries.LineVisible = false;
            interruptedDataPointSeries.PointsVisible = true;
            interruptedDataPointSeries.PointStyle.Shape = Shape.CrossSmall;
            interruptedDataPointSeries.PointStyle.Color1 = Color.Red;

            // The BeginUpdate/EndUpdate pair batches the layout and series changes into a single
            // redraw; the series objects are built before it and attached inside it.
            graph.BeginUpdate();
            graph.Dock = DockStyle.Fill;
            graph.Title.Text = title;
            graph.Title.Font = new Font("Arial", 10);
            graph.ViewXY.LegendBox.Visible = false;
            graph.ViewXY.XAxes[0].ValueType = AxisValueType.Number;
            graph.ViewXY.XAxes[0].Title.Text = XLabel;
            graph.ViewXY.XAxes[0].Title.Font = new Font("Arial", 9);
            graph.ViewXY.YAxes[0].Title.Text = YLabel;
            graph.ViewXY.YAxes[0].Title.Font = new Font("Arial", 9);
            graph.ViewXY.FreeformPointLineSeries.Add(completedDataPointSeries);
            graph.ViewXY.FreeformPointLineSeries.Add(interruptedDataPointSeries);
            graph.EndUpdate();

            return graph;
        }

        /// <summary>
        /// Creates a docked histogram chart with one bar series. The seriesTitle is later read by
        /// UpdateTallyGraph as the database column name, so it must match a column. Zoom, pan and
        /// wheel zoom act only horizontally, and AutoYFit keeps the Y axis fitted to the visible
        /// bars with a 1% margin.
        /// </summary>
        private LightningChartUltimate InitializeChargerSummaryTallyGraph(string graphTitle, string seriesTitle, string XLabel, string YLabel)
        {
            LightningChartUltimate graph = new LightningChartUltimate(LIGHTNING_CHART_ULTIMATE_LICENSE_STR);
            graph.DoubleClick += OnChargerSummaryGraph_DoubleClick;
            graph.SizeChanged += TallyGraph_SizeChanged;

            graph.ViewXY.ZoomPanOptions.AutoYFit.Enabled = true;
            graph.ViewXY.ZoomPanOptions.AutoYFit.MarginPercents = 1;
            graph.ViewXY.ZoomPanOptions.LeftMouseButtonAction = MouseButtonAction.Zoom;
            graph.ViewXY.ZoomPanOptions.RightMouseButtonAction = MouseButtonAction.Pan;
            // Dragging a zoom rectangle from right to left zooms out rather than in.
            graph.ViewXY.ZoomPanOptions.RightToLeftZoomAction = RightToLeftZoomAction.Zout;
            graph.ViewXY.ZoomPanOptions.RectangleZoomDirection = RectangleZoomDirection.Horizontal;
            graph.ViewXY.ZoomPanOptions.MouseWheelZooming = MouseWheelZooming.Horizontal;
            graph.ViewXY.ZoomPanOptions.PanDirection = PanDirection.Horizontal;

            BarSeries barSeries = new BarSeries(graph.ViewXY, graph.ViewXY.XAxes[0], graph.ViewXY.YAxes[0]);
            barSeries.Title.Text = seriesTitle;
            barSeries.LabelStyle.VerticalAlign = BarsTitleVerticalAlign.Above;
            barSeries.MouseInteraction = false;

            graph.BeginUpdate();
            graph.Dock = DockStyle.Fill;
            graph.Title.Text = graphTitle;
            graph.Title.Font = new Font("Arial", 10);
            graph.ViewXY.LegendBox.Visible = false;
            graph.ViewXY.XAxes[0].ValueType = AxisValueType.Number;
            graph.ViewXY.XAxes[0].Title.Text = XLabel;
            graph.ViewXY.XAxes[0].Title.Font = new Font("Arial", 9);
            graph.ViewXY.YAxes[0].Title.Text = YLabel;
            graph.ViewXY.YAxes[0].Title.Font = new Font("Arial", 9);
            graph.ViewXY.XAxes[0].MajorDiv = 10;
            graph.ViewXY.BarSeries.Add(barSeries);
            graph.ViewXY.BarViewOptions.Grouping = BarsGrouping.Cluster;
            graph.EndUpdate();

            return graph;
        }

        private void InitializeChargerSummaryTallyGraphs()
        {
            // The second argument becomes the bar series title and therefore the column queried in
            // UpdateTallyGraph: "AmpHrs", "ChDur" and "battTmpMax".
            AHrReturnTallyGraph = InitializeChargerSummaryTallyGraph("Amp-Hours", "AmpHrs", "Ahr", "Cycle Counts");
            CycleDurationTallyGraph = InitializeChargerSummaryTallyGraph("Duration", "ChDur", "Duration (Hrs)", "Cycle Counts");
            BattTempMaxTallyGraph = InitializeChargerSummaryTallyGraph("Battery Temp Max", "battTmpMax", "Battery Temp", "Cycle Counts");

            // The use-case chart uses the 3D view, plotting time between charges (X), amp-hours
            // (Z) and occurrence count as height (Y).
            ChargerUseCaseGraph = new LightningChartUltimate(LIGHTNING_CHART_ULTIMATE_LICENSE_STR);
            ChargerUseCaseGraph.DoubleClick += OnChargerSummaryGraph_DoubleClick;

            ChargerUseCaseGraph.Dock = DockStyle.Fill;
            ChargerUseCaseGraph.BeginUpdate();
            ChargerUseCaseGraph.ActiveView = ActiveView.View3D;
            ChargerUseCaseGraph.Title.Text = "Use Case";
            ChargerUseCaseGraph.Title.Font = new Font("Arial", 10);
            ChargerUseCaseGraph.View3D.LegendBox.Visible = false;
            ChargerUseCaseGraph.View3D.Camera.RotationX = 25;
            ChargerUseCaseGraph.View3D.Camera.RotationY = -30;
            ChargerUseCaseGraph.View3D.Camera.ViewDistance = 180;
            ChargerUseCaseGraph.View3D.Camera.Target.X = -15;
            ChargerUseCaseGraph.View3D.Camera.Target.Y = -20;
            ChargerUseCaseGraph.View3D.LegendBox.BorderWidth = 0;
            ChargerUseCaseGraph.View3D.LegendBox.Fill.Style = RectFillStyle.None;
            ChargerUseCaseGraph.View3D.LegendBox.ShowCheckboxes = false;
            ChargerUseCaseGraph.View3D.LegendBox.Shadow.Visible = false;
            ChargerUseCaseGraph.View3D.LegendBox.SurfaceScales.ScaleSizeDim2 = 15;
            ChargerUseCaseGraph.View3D.LegendBox.SurfaceScales.ScaleBorderColor = Color.Transparent;

            var X3DAxis = ChargerUseCaseGraph.View3D.XAxisPrimary3D;
            var Y3DAxis = ChargerUseCaseGraph.View3D.YAxisPrimary3D;
            var Z3DAxis = ChargerUseCaseGraph.View3D.ZAxisPrimary3D;

            X3DAxis.Title.Text = "Time Between Charges (hrs)";
            X3DAxis.Title.Font = new Font("Arial", 8);
            X3DAxis.Title.DistanceToAxis = 15;
            X3DAxis.AutoDivSpacing = true;
            X3DAxis.AutoDivSeparationPercent = 1;
            // On a base-10 log scale the X axis starts at 1 (10^0), so any times below 1 hour are
            // outside the axis.
            X3DAxis.Minimum = 1;
            X3DAxis.ValueType = AxisValueType.Number;
            X3DAxis.ScaleType = ScaleType.Logarithmic;
            X3DAxis.LogBase = 10;

            Y3DAxis.Title.Text = "Occurrence Count";
            Y3DAxis.Title.Font = new Font("Arial", 8);
            Y3DAxis.Title.DistanceToAxis = 15;
            Y3DAxis.Units.Text = "";
            Y3DAxis.AutoDivSpacing = true;
            Y3DAxis.AutoDivSeparationPercent = 1;
            // Log scales cannot show zero, so LogZeroClamp draws zero or lower counts at 0.6, just
            // under a count of 1, instead of leaving them undefined.
            Y3DAxis.Minimum = 0.6;
            Y3DAxis.ValueType = AxisValueType.Number;
            Y3DAxis.ScaleType = ScaleType.Logarithmic;
            Y3DAxis.LogBase = 10;
            Y3DAxis.LogZeroClamp = Y3DAxis.Minimum;

            Z3DAxis.Title.Text = "Ah";
            Z3DAxis.Title.Font = new Font("Arial", 8);
            Z3DAxis.Title.DistanceToAxis = 15;
            Z3DAxis.MinorDivTickStyle.Color = Color.DarkGray;

            SurfaceMeshSeries3D surfaceSeries = new SurfaceMeshSeries3D(ChargerUseCaseGraph.View3D,
                Axis3DBinding.Primary, Axis3DBinding.Primary, Axis3DBinding.Primary);
            ChargerUseCaseGraph.View3D.SurfaceMeshSeries3D.Add(surfaceSeries);
            // The gradient palette colours the surface by Y (occurrence count): 1 is white, 25
            // lime, 50 blue, 75 purple and 100 or above red, blending between steps, so a count of
            // about 37 falls between lime and blue.
            ValueRangePalette surfacePalette = new ValueRangePalette(surfaceSeries);
            surfacePalette.Steps.Clear();
            surfacePalette.MinValue = 1;
            surfacePalette.Steps.Add(new PaletteStep(surfacePalette, Color.White, 1));
            surfacePalette.Steps.Add(new PaletteStep(surfacePalette, Color.Lime, 25));
            surfacePalette.Steps.Add(new PaletteStep(surfacePalette, Color.Blue, 50));
            surfacePalette.Steps.Add(new PaletteStep(surfacePalette, Color.Purple, 75));
            surfacePalette.Steps.Add(new PaletteStep(surfacePalette, Color.Red, 100));
            surfacePalette.Type = PaletteType.Gradient;
            surfaceSeries.ContourPalette = surfacePalette;
            surfaceSeries.ContourLineType = ContourLineType.None;
            surfaceSeries.Fill = SurfaceFillStyle.PalettedByY;
            surfaceSeries.WireframeType = SurfaceWireframeType.Rectangular;
            surfaceSeries.Title.Text = "";
            ChargerUseCaseGraph.EndUpdate();

            // The three histograms fill columns 0–2 of row 0 and the 3D use-case chart fills
            // column 3.
            tableLayoutPanel5.Controls.Add(AHrReturnTallyGraph, 0, 0);
            tableLayoutPanel5.Controls.Add(CycleDurationTallyGraph, 1, 0);
            tableLayoutPanel5.Controls.Add(BattTempMaxTallyGraph, 2, 0);
            tableLayoutPanel5.Controls.Add(ChargerUseCaseGraph, 3, 0);
        }

        /// <summary>
        /// Creates the four per-cycle scatter charts, all with "Cycle" on the X axis, and places
        /// them in columns 0–3 of the first row of tableLayoutPanel4.
        /// </summary>
        private void InitializeChargerSummaryCycleGraphs()
        {
            AHrReturnVsCycleGraph = InitializeChargerSummaryCycleGraph("Amp-Hours", "Cycle", "Ahr");
            CycleDurationVsCycleGraph = InitializeChargerSummaryCycleGraph("Duration (Hrs)", "Cycle", "Duration");
            BattTempMaxVsCycleGraph = InitializeChargerSummaryCycleGraph("Battery Temp Max", "Cycle", "Temperature");
            PackVoltVsCycleGraph = InitializeChargerSummaryCycleGraph("End of Charge Pack Voltage", "Cycle", "Voltage");
            tableLayoutPanel4.Controls.Add(AHrReturnVsCycleGraph, 0, 0);
            tableLayoutPanel4.Controls.Add(CycleDurationVsCycleGraph, 1, 0);
            tableLayoutPanel4.Controls.Add(BattTempMaxVsCycleGraph, 2, 0);
            tableLayoutPanel4.Controls.Add(PackVoltVsCycleGraph, 3, 0);
        }

        /// <summary>
        /// Returns the bin width of a tally graph by parsing the first bar's label, which
        /// UpdateTallyGraph writes as "left ~ right". For example, "10 ~ 15" splits into "10 " and
        /// " 15"; TryParse accepts the surrounding spaces by default and the result is 5. Returns
        /// -1 when the graph has no bars or either side fails to parse.
        /// </summary>
        private double getBinSize(LightningChartUltimate graph)
        {
            double result = -1;

            if (graph.ViewXY.BarSeries[0].ValuesCount > 0)
            {
                string[] valueRange = (graph.ViewXY.BarSeries[0].Values as BarSeriesValue[]).First().Text.Split('~');
                double leftValue;
                double rightValue;
                if (double.TryParse(valueRange[0], out leftValue) && double.TryParse(valueRange[1], out rightValue))
                {
                    result = rightValue - leftValue;
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds a tally graph's bars for the chargers currently checked in the list box. The
        /// bar series title is used as the column to tally, and histogramDivision is the bin width
        /// passed to the query.
        /// </summary>
        private void UpdateTallyGraph(double histogramDivision, LightningChartUltimate graph)
        {
            var serials = GetChargerListBoxCheckedSerialNums();
            var column = graph.ViewXY.BarSeries[0].Title.Text;

            // Keys are the left edges of the bins and values are the cycle counts in each bin;
            // because the dictionary is sorted, bars are added in ascending X order.
            SortedDictionary<float, int> rangeToCountDict = SQLiteDatabaseWrapper.GetNumTallyGraph(cnn, column, serials, histogramDivision);

            List<BarSeriesValue> barSeriesValues = new List<BarSeriesValue>();
            foreach (float leftValue in rangeToCountDict.Keys)
            {
                // For example, a left edge of 2.5 with a division of 0.5 gives X = 2.5 and the
                // label "2.5 ~ 3", and that label format is what getBinSize parses back.
                string range = leftValue.ToString() + " ~ " + (leftValue + histogramDivision).ToString();
                barSeriesValues.Add(new BarSeriesValue(leftValue, rangeToCountDict[leftValue], range));
            }

            // Assigning a new array replaces all earlier bars, so a rebuild with an empty result
            // clears the graph.
            graph.ViewXY.BarSeries[0].Values = barSeriesValues.ToArray();
        }

        #endregion

        /// <summary>
        /// Parallel nested lists, each created with two outer entries in InitializeCycleGraph and
        /// meant to be indexed in step: point groups, their series titles, Y-axis label pairs,
        /// serial numbers and database column names.
        /// </summary>
        private List<List<List<List<PointDoubleXY>>>> mReturnedGraphGroups;
        private List<List<List<string>>> sPLSTitles;
        private List<List<Tuple<string, string>>> sYLabels;
        private List<List<List<string>>> mReturnedGroupSerialNums;
        private List<List<string>> sDatabaseColumnName;

        /// <summary>
        /// The long-term overview and short-term detail charge-cycle charts, created in
        /// InitializeCycleGraph.
        /// </summary>
        private LightningChartUltimate mChargeCycleLongTermChart;
        private LightningChartUltimate mChargeCycleShortTermChart;

        private TableLayoutPanel tableLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel4;

        private SplitContainer CyclePlotSplitContainer;

        /// <summary>
        /// License key passed to every LightningChart Ultimate chart.
        /// </summary>
        public static string LIGHTNING_CHART_ULTIMATE_LICENSE_STR = "";

        /// <summary>
        /// Shared SQLite connection that UpdateTallyGraph passes to the database wrapper; it must
        /// be open before any tally graph is updated.
        /// </summary>
        public static SQLiteConnection cnn;
    }
}
