using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Views.ViewXY;
using COBSRecordParser;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// Display continuous data for a given charger serial number. The TimelineForm queries data from the
    /// ChargeCycleSummary table, not the DataPoints table.
    /// This form stores most of the data associated with the Continuous data graphs AND the shortterm data
    /// </summary>
    public partial class TimelineForm : Form
    {
        // Interfaces with database, stores queries results
        LightningChartUltimate LongTermChart;
        LightningChartUltimate ShortTermChart;

        /// <summary>
        /// These five lists are parallel: index i is one graph, and also that graph's Y axis index
        /// and color index on both charts. They are always added to and removed from together.
        /// Inside a graph, element j of mReturnedSeriesCids, mReturnedGraphGroups and sPLSTitles is
        /// one series with its cycle CId and title.
        /// </summary>
        private List<List<int>> mReturnedSeriesCids;    // Holds cids of each data point
        private List<List<List<PointDoubleXY>>> mReturnedGraphGroups;
        private List<List<string>> sPLSTitles;          // used to show extra data points with each data point if clicked
        private List<Tuple<string, string>> sYLabels;
        private List<string> sDatabaseColumnName;

        private PointLineSeries mActivePointLineSeries; // used to store the current data series selected for cycle summary details

        // Name of each graph option that appears in context menu
        string[] continuousDataMenuItems = { "FaultId", "AlarmId", "Idc", "Vfilt", "IntCurr", "IntVolt", "AcVolt", "PfcVolt", "Vcorr", "InStageTempSensor1",
            "OutStageTempSensor2", "OutStageTempSensor3", "OutStageTempSensor4", "FanCurr", "FanTach", "FanOutV", "PwrCmd", "DCDCCCMode", "BatTemp", "dV/dt", "dI/dt",
            "DeratingCurrent", "AhCumul", "CHGKWhCumul", "InternalTemperatureForDerate", "MaintenanceTimeToRecharge", "HVcc" };

        string[] continuousDataUserModeList = { "Idc", "Vfilt", "AcVolt", "BatTemp", "AhCumul", "CHGKWhCumul", "MaintenanceTimeToRecharge" };
        // File serial number
        private string serialNum = "";

        // limit the graph data points by ranges set in database
        private bool graphLimitFilter = true;

        private ContextMenu continuousDataGraphMenu;    // menu for each continuous data graph
        private DataAnalysisMainForm mainForm;          // main form
        /// <summary>
        /// Only ever incremented, so a "Cursor N" name is never reused after its cursor is removed.
        /// </summary>
        private int sCursorID;                          // id for the next cursor
        private Dictionary<LineSeriesCursor, string> sCursorToText = new Dictionary<LineSeriesCursor, string>();                                        // cursor Text value
        /// <summary>
        /// Cursors store a cycle CId rather than a series, so they still resolve after a redraw
        /// replaces every series.
        /// </summary>
        private Dictionary<LineSeriesCursor, int> sCursorToCId = new Dictionary<LineSeriesCursor, int>();                                               // Cursor Cycle Id
        private Dictionary<string, LineSeriesCursor> sCursorIDToCursorLookup = new Dictionary<string, LineSeriesCursor>();                              // Cursor ID
        /// <summary>
        /// Holds every plotted series of both charts; rebuilt on each redraw.
        /// </summary>
        private Dictionary<PointLineSeries, int> sPointListSeriesToCycleCIDLookup = new Dictionary<PointLineSeries, int>();                             // Each data point has unique cid
        /// <summary>
        /// Keyed by cycle CId, then by graph title (sYLabels Item1). When several series share a
        /// cycle and a title, as alarm and fault codes do, only the last one written is kept.
        /// </summary>
        private Dictionary<int, Dictionary<string, PointLineSeries>> sCycleCIDToGraphNamePointSeriesLookup = new Dictionary<int, Dictionary<string, PointLineSeries>>();
        /// <summary>
        /// All series of one cycle across every graph and both charts; "Hide Graph" hides the whole
        /// list and AdjustAxesRange scans it.
        /// </summary>
        private Dictionary<int, List<PointLineSeries>> sCycleCIDToPointSeriesListLookup = new Dictionary<int, List<PointLineSeries>>();

        /// <summary>
        /// Initialize all the data members of this class
        /// </summary>
        /// <param name="main">Main form</param>
        /// <param name="serial">Serial number of charger whose data we are looking at</param>
        public TimelineForm(DataAnalysisMainForm main, string serial)
        {
            InitializeComponent();
            Text = "Timeline for " + serial;
            mainForm = main;
            serialNum = serial;

            // Any access level other than "dev" gets the shorter menu and no range filtering.
            if (main.accessLevel != "dev")
            {
                continuousDataMenuItems = continuousDataUserModeList;
                graphLimitFilter = false;
            }
            // Initialize all the various lists
            mReturnedSeriesCids = new List<List<int>>();
            mReturnedGraphGroups = new List<List<List<PointDoubleXY>>>();
            sPLSTitles = new List<List<string>>();
            sYLabels = new List<Tuple<string, string>>();
            sDatabaseColumnName = new List<string>();

            // initialize context menu for graphs
            continuousDataGraphMenu = new ContextMenu();
            // Only names with a field definition become menu items. Name keeps the brief name,
            // from which the column is derived. Text is the full name, used for the unit, the Y
            // axis title and the graph-title lookups.
            foreach (string x in continuousDataMenuItems)
            {
                DataField df = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithBriefName(x);
                if (df != null)
                {
                    MenuItem mi = new MenuItem(df.fullName);
                    mi.Name = x;
                    mi.Click += new EventHandler(OnContinuousDataGraphMenuItemClick);
                    continuousDataGraphMenu.MenuItems.Add(mi);
                }
            }

            MenuItem continuousMenuClearAll = new MenuItem("Clear all");
            continuousMenuClearAll.Click += new System.EventHandler(OnClearAllContinuousGraphMenuItemClick);
            continuousDataGraphMenu.MenuItems.Add(continuousMenuClearAll);

            // SETUP CONTINUOUS DATA LONGTERM CHART
            LongTermChart = new LightningChartUltimate(DataAnalysisMainForm.LIGHTNING_CHART_ULTIMATE_LICENSE_STR);
            DataAnalysisMainForm.InitializeLongTermChart(LongTermChart, "TimeStamp");
            this.LongTermChart.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnContinuousDataLongTermChart_MouseClick);

            // SETUP CONTINUOUS DATA SHORTTERM CHART
            this.ShortTermChart = new LightningChartUltimate(DataAnalysisMainForm.LIGHTNING_CHART_ULTIMATE_LICENSE_STR);
            DataAnalysisMainForm.InitializeShortTermChart(ShortTermChart, "Charging Data", "TimeStamp");
            ShortTermChart.MouseDoubleClick += new MouseEventHandler(this.mContinuousDataShortTermChart_DoubleClick);
            this.ShortTermChart.ViewXY.XAxes[0].FormatValueLabel += ShortTermChart_FormatValueLabel;

            // SETUP OTHER FIELDS
            this.LongTermChart.ViewXY.Bands[0].ValuesChanged += new Arction.LightningChartUltimate.SeriesXY.Band.ValuesChangedHandler(this.ContinuousDataBand_ValuesChanged);
            this.LongTermChart.ViewXY.XAxes[0].RangeChanged += new Arction.LightningChartUltimate.Axes.AxisBase.RangeChangedHandler(mContinuousDataLongTermChart_RangeChanged);
            this.ShortTermChart.ViewXY.XAxes[0].RangeChanged += new Arction.LightningChartUltimate.Axes.AxisBase.RangeChangedHandler(this.ContinuousDataGraphXAxis_RangeChanged);

            // ADD CHARTS TO SPLIT CONTAINER
            this.continuousGraphSplitContainer.Panel2.Controls.Add(LongTermChart);
            this.continuousGraphSplitContainer.Panel1.Controls.Add(ShortTermChart);

            toolTip.SetToolTip(LongTermChart, "Use Mouse Button to Zoom In\nRight Click to Restore Graph");
        }

        /// <summary>
        /// Format value added because if time value > 1 day we want don't know how many hours there
        /// might be in each day. We go day:hr:min:sec
        /// </summary>
        /// <param name="axis"> original axis</param>
        /// <param name="value"> value to format</param>
        /// <returns></returns>
        private string ShortTermChart_FormatValueLabel(Arction.LightningChartUltimate.Axes.AxisBase axis, double value)
        {
            AxisX ax = axis as AxisX;
            double currentMax = axis.Maximum;
            double currentMin = axis.Minimum;
            double currentRange = currentMax - currentMin;

            // Labels start with days, and finer fields are added as the visible range shrinks:
            // under 5 days adds hours, under 5 hours adds minutes, under 300 s adds seconds.
            // Fields are not zero-padded. Example: 93784 s at a 2-hour range gives "1:2:3" with
            // units "(days:hh:mm)".
            TimeSpan ts = TimeSpan.FromSeconds(value);

            string unit = "days";
            string newValue = ts.Days.ToString("0");
            if (currentRange < (24 * 3600 * 5))
            {
                unit += ":hh";
                newValue += ":" + ts.Hours;
            }
            if (currentRange < (60 * 60 * 5))
            {
                unit += ":mm";
                newValue += ":" + ts.Minutes;
            }
            if (currentRange < 300)
            {
                unit += ":ss";
                newValue += ":" + ts.Seconds;
            }

            // The axis units text is rewritten on every label format, so it always names the
            // fields currently shown.
            ax.Units.Text = "(" + unit + ")";

            return newValue;
        }

        /// <summary>
        /// Restore graph to default state when right clicked
        /// </summary>
        private void OnContinuousDataLongTermChart_MouseClick(object sender, MouseEventArgs e)
        {
            // right click action
            if (e.Button == MouseButtons.Right && ShortTermChart.ViewXY.PointLineSeries.Count > 0)
            {
                // Only offered once the short chart has series.
                ContextMenu menu = new ContextMenu() { MenuItems = { new MenuItem("Restore Graph") } };
                menu.MenuItems[0].Click += new EventHandler(OnRestoreContinuousDataGraphClick);

                Point clickPos = LongTermChart.PointToClient(Cursor.Position);
                menu.Show(LongTermChart, clickPos);
            }
        }

        /// <summary>
        /// Restore graph to original values
        /// </summary>
        private void OnRestoreContinuousDataGraphClick(object sender, EventArgs e)
        {
            RedrawContinuousDataChart();
        }

        /// <summary>
        /// clear all the charts off the graph and delete it stored data
        /// </summary>
        private void OnClearAllContinuousGraphMenuItemClick(object sender, EventArgs e)
        {
            // uncheck each menu graph option
            foreach (var x in continuousDataGraphMenu.MenuItems)
            {
                ((MenuItem)x).Checked = false;
            }

            // remove all current graphs
            mReturnedSeriesCids.Clear();
            mReturnedGraphGroups.Clear();
            sPLSTitles.Clear();
            sYLabels.Clear();
            sDatabaseColumnName.Clear();

            RedrawContinuousDataChart();
        }

        /// <summary>
        /// Query database and manage chart once context menu item is clicked
        /// </summary>
        private void OnContinuousDataGraphMenuItemClick(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            // modify name to fit it as column name
            string databaseColumnName = mi.Name;
            string yLabel = "";
            // The first match wins, in the order "Temp", "Vol", "Curr"; the switch below overrides
            // some fields.
            if (mi.Text.Contains("Temp"))
            {
                yLabel = "(℃)";
            }
            else if (mi.Text.Contains("Vol"))
            {
                yLabel = "(V)";
            }
            else if (mi.Text.Contains("Curr"))
            {
                yLabel = "(A)";
            }

            // map the menu name to its database column and unit label
            switch (databaseColumnName)
            {
                case "AcVolt":
                    databaseColumnName = "ACVCurve";
                    yLabel = "(V)";
                    break;
                case "DeratingCurrent":
                    databaseColumnName = "DerateCurrentCurve";
                    break;
                case "dV/dt":
                    databaseColumnName = "dVdtCurve";
                    yLabel = "(V/s)";
                    break;
                case "dI/dt":
                    databaseColumnName = "dIdtCurve";
                    yLabel = "(A/s)";
                    break;
                case "Idc":
                    databaseColumnName = "CurrentCurve";
                    break;
                case "AlarmId":
                case "FaultId":
                    databaseColumnName += "Curve";
                    yLabel = "(Enum)";
                    break;
                default:
                    databaseColumnName += "Curve";
                    break;
            }

            // query database for graph data and save it if not checked/not saved
            if (!mi.Checked)
            {
                // An unchecked item is not in the lists yet, so its graph is queried and appended
                // last, taking the next color and axis.
                QueryDBForGraphs(databaseColumnName, new Tuple<string, string>(mi.Text, yLabel));
            }
            // otherwise delete it
            else if (sDatabaseColumnName.Count > 0)
            {
                // The lists are parallel, so one index removes the graph from all five.
                int index = sDatabaseColumnName.IndexOf(databaseColumnName);
                sDatabaseColumnName.RemoveAt(index);
                mReturnedGraphGroups.RemoveAt(index);
                sPLSTitles.RemoveAt(index);
                sYLabels.RemoveAt(index);
                mReturnedSeriesCids.RemoveAt(index);
            }

            RedrawContinuousDataChart();

            // Checked mirrors whether the graph is in the lists, so it is flipped only after the
            // lists change.
            mi.Checked = !mi.Checked;
        }

        /// <summary>
        /// query the database for data and store data in formated list
        /// </summary>
        /// <param name="databaseColName">Column needed to be queried</param>
        private void QueryDBForGraphs(string databaseColName, Tuple<string, string> yLabel)
        {
            // local variable to store data retrieved from database
            var returnedGraphs = new List<List<PointDoubleXY>>();
            var plsTitles = new List<string>();
            var returnedSeriesCids = new List<int>();

            // Local lists are filled first and then appended together, so all five class lists
            // grow by exactly one.
            getContinuousDataFromDB(databaseColName, yLabel.Item1, returnedGraphs, plsTitles, returnedSeriesCids);

            // store local data in class lists
            mReturnedSeriesCids.Add(returnedSeriesCids);
            mReturnedGraphGroups.Add(returnedGraphs);
            sPLSTitles.Add(plsTitles);
            sYLabels.Add(yLabel);
            sDatabaseColumnName.Add(databaseColName);
        }

        /// <summary>
        /// Replot all continuous data graphs
        /// </summary>
        private void RedrawContinuousDataChart()
        {
            // The lookups are rebuilt from scratch because every series is recreated.
            // plotBlobChart clears only series and Y axes, so cursors stay on the chart and find
            // their cycle again by CId. Replacing the series is also what brings back cycles
            // hidden with "Hide Graph".
            this.sPointListSeriesToCycleCIDLookup.Clear();
            this.sCycleCIDToGraphNamePointSeriesLookup.Clear();
            sCycleCIDToPointSeriesListLookup.Clear();

            // Recreate charts
            RefreshCharts(ShortTermChart, LongTermChart);

            // Update axis scales
            AdjustAxesRange();
            // -1, -1 makes the comparison re-read the currently checked readings against the new
            // series.
            UpdateComparatorField(-1, -1);
        }

        /// <summary>
        /// update and refresh the charts
        /// </summary>
        /// <param name="shortChart"></param>
        /// <param name="longChart"></param>
        private void RefreshCharts(LightningChartUltimate shortChart, LightningChartUltimate longChart)
        {
            Profiler.Profiler.StartCount("RefreshCharts");

            longChart.BeginUpdate();
            shortChart.BeginUpdate();

            // The long chart is plotted before the short one on purpose. Both calls write
            // sCycleCIDToGraphNamePointSeriesLookup by graph title, so the short chart's series
            // overwrite the long chart's, and cursor readings and comparisons resolve against the
            // short chart. sPointListSeriesToCycleCIDLookup and sCycleCIDToPointSeriesListLookup
            // keep the series of both charts.
            plotBlobChart(longChart);
            plotBlobChart(shortChart);

            longChart.ViewXY.AxisLayout.YAxesLayout = YAxesLayout.Layered;
            shortChart.ViewXY.AxisLayout.YAxesLayout = YAxesLayout.LayeredNoOverlappingInOrder;

            longChart.EndUpdate();
            shortChart.EndUpdate();

            Profiler.Profiler.EndCount("RefreshCharts");
        }

        /// <summary>
        /// plot all the data and add formatting
        /// </summary>
        /// <param name="lightningChart">chart to update</param>
        private void plotBlobChart(LightningChartUltimate lightningChart)
        {
            lightningChart.ViewXY.PointLineSeries.Clear();
            lightningChart.ViewXY.YAxes.Clear();

            // if there are no graphs, create a default axis so charts properly display
            if (sDatabaseColumnName.Count == 0)
            {
                Arction.LightningChartUltimate.Axes.AxisY defaultAxis = new Arction.LightningChartUltimate.Axes.AxisY(lightningChart.ViewXY);
                lightningChart.ViewXY.YAxes.Add(defaultAxis);
            }

            for (int i = 0; i < mReturnedGraphGroups.Count; i++)
            {
                // The color follows the graph index, so a graph has the same color on both charts
                // and matches its Y axis title.
                Color seriesColor = DefaultColors.SeriesForBlackBackground[i];

                // create new y axis for each new series and add it to chart
                Arction.LightningChartUltimate.Axes.AxisY yAxis = new Arction.LightningChartUltimate.Axes.AxisY(lightningChart.ViewXY);
                // The chart's title visibility decides whether axes show titles and units and
                // whether series react to the mouse.
                yAxis.Visible = lightningChart.Title.Visible;
                yAxis.Title.Text = sYLabels[i].Item1;
                yAxis.Title.Color = seriesColor;
                yAxis.Units.Text = sYLabels[i].Item2;
                yAxis.Units.DistanceToAxis = 25;
                yAxis.Units.Visible = lightningChart.Title.Visible;
                yAxis.ScaleNibs.Color = lightningChart.Title.Visible ? Color.Red : Color.DarkOrange;
                yAxis.Alignment = AlignmentHorizontal.Left;
                yAxis.ValueType = AxisValueType.Number;    // show values as numbers
                lightningChart.ViewXY.YAxes.Add(yAxis);

                List<List<PointDoubleXY>> pts = mReturnedGraphGroups[i];
                List<string> pointTitles = sPLSTitles[i];

                for (int j = 0; j < pts.Count; j++)
                {
                    // convert query data into Seriespoints for the chart
                    List<SeriesPoint> convertedPointSeries = new List<SeriesPoint>();
                    foreach (PointDoubleXY pt in pts[j])
                    {
                        convertedPointSeries.Add(new Arction.LightningChartUltimate.SeriesPoint(pt.X, pt.Y));
                    }

                    // create new point line series and add it to chart
                    PointLineSeries pls = new PointLineSeries(lightningChart.ViewXY, lightningChart.ViewXY.XAxes[0], lightningChart.ViewXY.YAxes[i]);
                    pls.Points = convertedPointSeries.ToArray();

                    // add formatting to new pointlineseries
                    pls.Title.Visible = false;
                    pls.Title.Text = pointTitles[j];
                    pls.LineStyle.Color = seriesColor;
                    pls.LineStyle.AntiAliasing = LineAntialias.Normal;
                    pls.MouseInteraction = lightningChart.Title.Visible;
                    pls.MouseOverOn += OnGraphSeriesMouseOverOn;
                    pls.MouseClick += OnContinuousDataGraphPointSeriesSingleClick;

                    // Save the PointListSeries
                    lightningChart.ViewXY.PointLineSeries.Add(pls);

                    int cycleCID = mReturnedSeriesCids[i][j];

                    // Save the PointSeries to a pointlineseries lookup
                    sPointListSeriesToCycleCIDLookup.Add(pls, cycleCID);

                    // Initialize nested sCycleCIDToGraphNamePointSeriesLookup lookup
                    if (!(sCycleCIDToGraphNamePointSeriesLookup.ContainsKey(cycleCID)))
                    {
                        sCycleCIDToGraphNamePointSeriesLookup[cycleCID] = new Dictionary<string, PointLineSeries>();
                    }

                    sCycleCIDToGraphNamePointSeriesLookup[cycleCID][sYLabels[i].Item1] = pls;

                    if (!(sCycleCIDToPointSeriesListLookup.ContainsKey(cycleCID)))
                    {
                        sCycleCIDToPointSeriesListLookup[cycleCID] = new List<PointLineSeries>();
                    }

                    sCycleCIDToPointSeriesListLookup[cycleCID].Add(pls);

                    // alarm and fault codes and single points are drawn as points instead of lines
                    if (sDatabaseColumnName[i] == "AlarmIdCurve" || sDatabaseColumnName[i] == "FaultIdCurve" || pts[j].Count <= 1)
                    {
                        // style
                        pls.PointStyle.Color1 = seriesColor;
                        pls.PointStyle.Color2 = ChartTools.CalcGradient(seriesColor, Color.White, 10);
                        pls.PointsVisible = true;
                        pls.LineVisible = false;
                        if (sDatabaseColumnName[i] == "AlarmIdCurve")
                        {
                            pls.PointStyle.Shape = Shape.RotatedCross;
                        }
                        else if (sDatabaseColumnName[i] == "FaultIdCurve")
                        {
                            pls.PointStyle.Shape = Shape.Cross;
                            pls.PointStyle.Color2 = ChartTools.CalcGradient(seriesColor, Color.White, 80);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mouseover series do display graphname
        /// </summary>
        private void OnGraphSeriesMouseOverOn(object pls, EventArgs e)
        {
            PointLineSeries pls1 = (PointLineSeries)pls;

            Point p = PointToClient(Cursor.Position);
            p.X += 15;
            p.Y += 35;
            toolTip.Show(pls1.Title.Text, this, p, 3800);
        }

        /// <summary>
        /// Fit range for each y axis
        /// </summary>
        private void AdjustAxesRange()
        {
            LongTermChart.BeginUpdate();
            ShortTermChart.BeginUpdate();

            // Item1 true means "no value yet", so the first series always sets each bound.
            Tuple<bool, double> xmin = new Tuple<bool, double>(true, 0);
            Tuple<bool, double> xmax = new Tuple<bool, double>(true, 0);

            // One entry per Y axis. Series index into it by AssignYAxisIndex, which is the graph
            // index on both charts.
            int num_yAxes = ShortTermChart.ViewXY.YAxes.Count;
            List<Tuple<bool, double>> ymin = new List<Tuple<bool, double>>();
            List<Tuple<bool, double>> ymax = new List<Tuple<bool, double>>();
            for (int i = 0; i < num_yAxes; i++)
            {
                ymin.Add(new Tuple<bool, double>(true, 0));
                ymax.Add(new Tuple<bool, double>(true, 0));
            }

            // Series of both charts are scanned; they hold the same data, so the bounds come out
            // the same.
            foreach (List<PointLineSeries> plsList in sCycleCIDToPointSeriesListLookup.Values)
            {
                foreach (PointLineSeries pls in plsList)
                {
                    double ptls_xMin = 0;
                    double ptls_xMax = 0;
                    pls.GetXMinMax(out ptls_xMin, out ptls_xMax);

                    if (xmin.Item1 || ptls_xMin < xmin.Item2)
                    {
                        xmin = new Tuple<bool, double>(false, ptls_xMin);
                    }

                    if (xmax.Item1 || ptls_xMax > xmax.Item2)
                    {
                        xmax = new Tuple<bool, double>(false, ptls_xMax);
                    }

                    double ptls_yMin;
                    double ptls_yMax;
                    int ptls_assignYAxisIndex = pls.AssignYAxisIndex;

                    if (pls.GetMinMaxFromXRange(out ptls_yMin, out ptls_yMax, ptls_xMin, ptls_xMax, false))
                    {
                        if (ymin[ptls_assignYAxisIndex].Item1 || ptls_yMin < ymin[ptls_assignYAxisIndex].Item2)
                        {
                            ymin[ptls_assignYAxisIndex] = new Tuple<bool, double>(false, ptls_yMin);
                        }

                        if (ymax[ptls_assignYAxisIndex].Item1 || ptls_yMax > ymax[ptls_assignYAxisIndex].Item2)
                        {
                            ymax[ptls_assignYAxisIndex] = new Tuple<bool, double>(false, ptls_yMax);
                        }
                    }
                }
            }

            // set x axis ranges
            if (!xmin.Item1 && !xmax.Item1)
            {
                // The band limits are the full data range and bound the overview zoom in
                // mContinuousDataLongTermChart_RangeChanged.
                LongTermChart.ViewXY.Bands[0].MaxLimit = xmax.Item2;
                LongTermChart.ViewXY.Bands[0].MinLimit = xmin.Item2;

                LongTermChart.ViewXY.XAxes[0].SetRange(xmin.Item2, xmax.Item2);

                if (LongTermChart.ViewXY.Bands[0].ValueEnd == 1)
                {
                    ShortTermChart.ViewXY.XAxes[0].SetRange(xmin.Item2, xmin.Item2 + (xmax.Item2 - xmin.Item2) / 10);
                }
            }

            // set y axis ranges
            for (int i = 0; i < num_yAxes; i++)
            {
                if (!ymin[i].Item1 && !ymax[i].Item1)
                {
                    double yminVal = ymin[i].Item2;
                    double ymaxVal = ymax[i].Item2;

                    // A flat series gets a 2-unit span so the axis range is not empty, e.g. a
                    // constant 12 gives 11 to 13.
                    if (ymaxVal == yminVal)
                    {
                        yminVal--;
                        ymaxVal++;
                    }
                    // Both charts share the same Y range for each graph.
                    LongTermChart.ViewXY.YAxes[i].SetRange(yminVal, ymaxVal);
                    ShortTermChart.ViewXY.YAxes[i].SetRange(yminVal, ymaxVal);
                }
            }

            ShortTermChart.EndUpdate();
            LongTermChart.EndUpdate();
        }

        /// <summary>
        /// get data from database with a select statement and save it in a tuple
        /// </summary>
        /// <param name="columnName">The column name in database</param>
        /// <param name="graphName">The title of the graph</param>
        /// <param name="returnedGraphs">Returning list of graphs with serirers of points in </param>
        /// <param name="plsTitleText">list of text</param>
        /// <param name="returnedCycleCIds">the corresponding list of unique cycle id's</param>
        private void getContinuousDataFromDB(string columnName, string graphName, List<List<PointDoubleXY>> returnedGraphs,
            List<string> plsTitleText, List<int> returnedCycleCIds)
        {
            SQLiteCommand sqlCommand = new SQLiteCommand(DataAnalysisMainForm.cnn);
            // Stripping "Curve" gives back the menu's brief name only for columns built by the
            // default case. CurrentCurve, for example, gives "Current" rather than "Idc". When no
            // definition matches, df is null and range filtering is off.
            string fieldname = columnName.Replace("Curve", "");
            DataField df = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithBriefName(fieldname);
            bool graphFilter = graphLimitFilter && df != null && df.dataFieldRangeCheckList.Count != 0;

            sqlCommand.Parameters.AddWithValue("@serialNum", this.serialNum);

            // Query how the first cycle start time
            sqlCommand.CommandText = "SELECT MIN(ChargeCycleSummary.StartTimeStamp) FROM ChargeCycleSummary" +
            " INNER JOIN Charger ON Charger.CId = ChargeCycleSummary.ChargerId Where Charger.SerialNum = @serialNum";

            int firstCycleTimeInSecond = 0;
            SQLiteDataReader reader = sqlCommand.ExecuteReader();
            if (reader.Read() && !reader.IsDBNull(0))
                firstCycleTimeInSecond = reader.GetInt32(0);

            reader.Close();

            // Query data from all charging cycles for a specified charger and column
            sqlCommand.CommandText = "SELECT ChargeCycleSummary." + columnName + ", " +
                                "ChargeCycleSummary.ChargeBeginTime, " +
                                "ChargeCycleSummary.CycleId, " +
                                "ChargeCycleSummary.CId " +
                                "FROM ChargeCycleSummary " +
                                "   INNER JOIN Charger ON ChargeCycleSummary.ChargerId = Charger.CId " +
                                "WHERE " + columnName + " IS NOT NULL AND Charger.SerialNum = @serialNum " +
                                "ORDER BY ChargeCycleSummary.CycleId DESC ";

            reader = sqlCommand.ExecuteReader();
            while (reader.Read())
            {
                double chargeBeginTime = 0;
                double dataBeginTime = 0;

                // store information that is not null so operations can be performed
                // on retrieved data inscase it is null and not usable
                if (!reader.IsDBNull(1))
                    dataBeginTime = Convert.ToDouble(reader.GetString(1));

                // Query charging data with or without idle data
                if (!QueryIdleDataChkBox.Checked)
                    chargeBeginTime = dataBeginTime;

                long cycleId = reader.GetInt64(2);
                int cycleCID = reader.GetInt32(3);

                // Query code is set up to convert each fault or alarm into its own data series
                // so several different values and strings were created and filled from 
                // database outputs
                if (fieldname == "AlarmId" || fieldname == "FaultId")
                {
                    // This splits recorded datapoints which have multiple data points for a period
                    // of time (ie how long those data points are active)
                    foreach (string smallFormat in reader.GetString(0).Split('|'))
                    {
                        if (smallFormat != "")
                        {
                            List<PointDoubleXY> ptList = new List<PointDoubleXY>();

                            // split each recorded datapoints inro time and time =  LED code
                            string code = smallFormat.Substring(0, smallFormat.IndexOf(':'));

                            // split each recorded datapoint into a single point of time = LED code
                            foreach (string chrono in smallFormat.Substring(smallFormat.IndexOf(':') + 1).Split('[', ']'))
                            {
                                if (chrono != "")
                                {
                                    double time;
                                    string state = chrono.Split(',')[1];
                                    if (double.TryParse(chrono.Split(',')[0], out time) &&
                                        state == "ALMFLT_eStarted" && chargeBeginTime <= time && df.mEnumItemToEnum.TryGetValue(code, out int codeBitValue))
                                    {
                                        ptList.Add(new PointDoubleXY(time - firstCycleTimeInSecond, codeBitValue));
                                    }
                                }
                            }
                            // Create description text
                            string pointLineSeriesDescription = "Cycle ID: " + cycleId + "\n" + fieldname + ": " + code.Replace("ALMFLT_e" + fieldname, "");
                            if (df.mEnumItemToDescription.TryGetValue(code, out string desc) && desc != "")
                            {
                                pointLineSeriesDescription += "\nDescription: " + desc;
                            }
                            returnedGraphs.Add(ptList);
                            plsTitleText.Add(pointLineSeriesDescription);

                            returnedCycleCIds.Add(cycleCID);
                        }
                    }
                }
                else
                {
                    List<PointDoubleXY> ptList = new List<PointDoubleXY>();
                    // The BLOB is copied in 327680-byte chunks (20480 points each) into one
                    // stream; GetBytes returns 0 once past the end.
                    const int bufferSize = 327680;  // number of bytes to be read at a time
                    byte[] buffer = new byte[bufferSize];   // the buffer to be used to store bytes retrieved


                    long bytesRead;
                    long fieldOffset = 0;

                    // Read the chunk of bytes into the stream
                    using (MemoryStream stream = new MemoryStream())
                    {
                        while ((bytesRead = reader.GetBytes(0, fieldOffset, buffer, 0, buffer.Length)) > 0)
                        {
                            stream.Write(buffer, 0, (int)bytesRead);
                            fieldOffset += bytesRead;
                        }

                        byte[] bytestream = stream.ToArray();
                        // Each point is 16 bytes: an X double followed by a Y double, decoded in
                        // the machine's byte order.
                        for (int i = 0; i < bytestream.Length; i += 16)
                        {
                            double posX = BitConverter.ToDouble(bytestream, i);
                            double value = BitConverter.ToDouble(bytestream, i + 8);

                            // if "idle data" querying for idle data then 
                            // save idle data as 0 to graph
                            if ("CurrentCurve" == columnName && posX < dataBeginTime)
                            {
                                value = 0;
                            }

                            // skip data that is outside the range limits
                            if (!graphFilter || DataAnalysisMainForm.valueWithinLimitRange(df, value))
                            {
                                // Ignore duplicate point
                                if (ptList.Count == 0 || ptList[ptList.Count - 1].X <= posX - firstCycleTimeInSecond)
                                {
                                    // Hide data points in the "Idle Period"
                                    if (chargeBeginTime <= posX)
                                    {
                                        PointDoubleXY ptXY = new PointDoubleXY(posX - firstCycleTimeInSecond, value);
                                        ptList.Add(ptXY);
                                    }
                                }
                            }
                        }

                        // save data to list that be returned and saved
                        if (columnName == "ACVCurve")
                        {
                            returnedGraphs.Add(DataAnalysisMainForm.TurnIntoStepGraph(ptList));
                        }
                        else
                        {
                            returnedGraphs.Add(ptList);
                        }
                        // One CId here and one title below per row, matching the single series
                        // added, so index j stays aligned across the three lists.
                        returnedCycleCIds.Add(cycleCID);
                    }

                    plsTitleText.Add("Graph Name: " + graphName + "\nCycle ID: " + cycleId);
                }
            }
            reader.Close();
            sqlCommand.Dispose();
        }

        /// <summary>
        /// Show menu with options when clicked on graph
        /// </summary>
        private void mContinuousDataShortTermChart_DoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LightningChartUltimate mChart = sender as LightningChartUltimate;
                Point clickPos = mChart.PointToClient(Cursor.Position);
                continuousDataGraphMenu.Show(mChart, clickPos);
            }
        }

        /// <summary>
        /// Clicking one checked box in each checklist box will remove the checkmark from the previously 
        /// checked item so two cursors are not shown at once
        /// </summary>
        private void ReadingListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox senderListBox = sender as CheckedListBox;

            if (e.NewValue == CheckState.Checked)
            {
                // ItemCheck fires before the new state is applied, so CheckedItems still holds
                // only the previous selection. Unchecking it keeps at most one reading checked per
                // box. The SetItemChecked call re-enters this handler with Unchecked, which does
                // nothing here.
                if (senderListBox.CheckedItems.Count >= 1)
                {
                    senderListBox.SetItemChecked(senderListBox.Items.IndexOf(senderListBox.CheckedItems[0]), false);
                }

                if (senderListBox == ReadingListBox1)
                {
                    // The index is passed because CheckedItems does not yet contain the item being
                    // checked. -1 for the other box means "use its current checked item".
                    UpdateComparatorField(e.Index, -1);
                }
                else if (senderListBox == ReadingListBox2)
                {
                    UpdateComparatorField(-1, e.Index);
                }
            }
        }

        /// <summary>
        /// Show cursor text on left click, remove the cursor otherwise
        /// </summary>
        private void OnCursorSingleClick(object sender, EventArgs e)
        {
            MouseEventArgs mevt = (MouseEventArgs)e;
            LineSeriesCursor cursor = sender as LineSeriesCursor;

            if (mevt.Button == MouseButtons.Left)
            {
                toolTip.Show(sCursorToText[(LineSeriesCursor)sender], ShortTermChart, 3800);
            }
            else
            {
                // Any button other than left removes the cursor from the chart, from both lists
                // and from all three lookups, then refreshes the comparison.
                sCursorToText.Remove(cursor);

                ShortTermChart.ViewXY.LineSeriesCursors.Remove(cursor);

                // Only name-to-cursor is stored, so the name is found by searching values.
                string key = sCursorIDToCursorLookup.FirstOrDefault(x => x.Value == cursor).Key;
                ReadingListBox1.Items.Remove(key);
                ReadingListBox2.Items.Remove(key);
                sCursorIDToCursorLookup.Remove(key);

                sCursorToText.Remove(cursor);
                sCursorToCId.Remove(cursor);

                UpdateComparatorField(-1, -1);
            }
        }

        /// <summary>
        /// Update position of cursor in both
        /// </summary>
        /// <param name="sender">cursor that clicked on</param>
        /// <param name="newValue">new position</param>
        /// <param name="cancelRendering">keep false/already rendering</param>
        private void OnCursorPositionChanged(LineSeriesCursor sender, double newValue, ref bool cancelRendering)
        {
            // The position is stored first because UpdateCursorResult reads ValueAtXAxis.
            sender.ValueAtXAxis = newValue;
            UpdateCursorResult(sender);

            // The comparison only needs refreshing when the moved cursor is one of the two checked
            // readings.
            if ((ReadingListBox1.CheckedItems.Count > 0 && sCursorIDToCursorLookup[ReadingListBox1.CheckedItems[0].ToString()] == sender) ||
                (ReadingListBox2.CheckedItems.Count > 0 && sCursorIDToCursorLookup[ReadingListBox2.CheckedItems[0].ToString()] == sender))
            {
                UpdateComparatorField(-1, -1);
            }
        }

        /// <summary>
        /// Update text to compare graph 1 and graph 2 readings 
        /// </summary>
        /// <param name="idx1">index from list1 </param>
        /// <param name="idx2">index from list 2 </param>
        private void UpdateComparatorField(int idx1, int idx2)
        {
            // -1 means take the box's current checked item. Both readings are required, otherwise
            // the text is cleared.
            string cursorText1 = "";
            string cursorText2 = "";

            if (idx1 > -1)
            {
                cursorText1 = ReadingListBox1.Items[idx1].ToString();
            }
            else if (ReadingListBox1.CheckedItems.Count > 0)
            {
                cursorText1 = ReadingListBox1.CheckedItems[0].ToString();
            }

            if (idx2 > -1)
            {
                cursorText2 = ReadingListBox2.Items[idx2].ToString();
            }
            else if (ReadingListBox2.CheckedItems.Count > 0)
            {
                cursorText2 = ReadingListBox2.CheckedItems[0].ToString();
            }

            // Data not set, don't convert
            if (cursorText1 == "" || cursorText2 == "")
            {
                ComparatorTextBox.Text = "";
                return;
            }

            LineSeriesCursor c1 = null, c2 = null;
            if (sCursorIDToCursorLookup.TryGetValue(cursorText1, out c1) &&
                sCursorIDToCursorLookup.TryGetValue(cursorText2, out c2))
            {
                // Reading 1 minus reading 2, in seconds.
                double timeDiff = c1.ValueAtXAxis - c2.ValueAtXAxis;

                ComparatorTextBox.Text = "TimeStamp Diff = " + timeDiff.ToString("0.##") + "\n";

                // A cycle with no series left, after Clear all or a graph's removal, has no graphs
                // to compare.
                int c1_CycleId = this.sCursorToCId[c1];
                var c1_namePointSeries_lookup = this.sCycleCIDToGraphNamePointSeriesLookup.ContainsKey(c1_CycleId) ? this.sCycleCIDToGraphNamePointSeriesLookup[c1_CycleId] : new Dictionary<string, PointLineSeries>();

                int c2_CycleId = this.sCursorToCId[c2];
                var c2_namePointSeries_lookup = this.sCycleCIDToGraphNamePointSeriesLookup.ContainsKey(c2_CycleId) ? this.sCycleCIDToGraphNamePointSeriesLookup[c2_CycleId] : new Dictionary<string, PointLineSeries>();

                // Iterate over every graph name in one of the lookup dictionaries.
                foreach (string graphName in c1_namePointSeries_lookup.Keys)
                {
                    PointLineSeries c1_PLS = c1_namePointSeries_lookup[graphName];
                    PointLineSeries c2_PLS;

                    // A graph with no series for the second cycle, e.g. alarms, is skipped. Keep the
                    // Contains check so we don't show non-visible series in the comparison.
                    if (c2_namePointSeries_lookup.TryGetValue(graphName, out c2_PLS) &&
                        ShortTermChart.ViewXY.PointLineSeries.Contains(c1_PLS) && ShortTermChart.ViewXY.PointLineSeries.Contains(c2_PLS))
                    {
                        // As in UpdateCursorResult, values are solved at the cursor's pixel, so
                        // each difference is only as precise as one pixel.
                        float c1TimeCoord = ShortTermChart.ViewXY.XAxes[0].ValueToCoord(c1.ValueAtXAxis);
                        float c2TimeCoord = ShortTermChart.ViewXY.XAxes[0].ValueToCoord(c2.ValueAtXAxis);

                        // Rounding assumes no weird X axis transformations.
                        LineSeriesCoordinateSolveResult pls_c1 = c1_PLS.SolveYCoordAtXCoord((int)Math.Round(c1TimeCoord));
                        LineSeriesCoordinateSolveResult pls_c2 = c2_PLS.SolveYCoordAtXCoord((int)Math.Round(c2TimeCoord));

                        double c1Yvalue = 0, c2Yvalue = 0;

                        AxisY c1_Yaxis = ShortTermChart.ViewXY.YAxes[c1_PLS.AssignYAxisIndex];
                        AxisY c2_Yaxis = ShortTermChart.ViewXY.YAxes[c2_PLS.AssignYAxisIndex];

                        if (pls_c1.SolveStatus == LineSeriesSolveStatus.Success &&
                            c1_Yaxis.CoordToValue((pls_c1.CoordBottom + pls_c1.CoordTop) / 2.0f, out c1Yvalue) &&
                            pls_c2.SolveStatus == LineSeriesSolveStatus.Success &&
                            c2_Yaxis.CoordToValue((pls_c2.CoordBottom + pls_c2.CoordTop) / 2.0f, out c2Yvalue))
                        {
                            double diffY = c1Yvalue - c2Yvalue;
                            ComparatorTextBox.Text += graphName + " Diff = " + diffY.ToString("0.###") + "\n";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Click event for point series on graph
        /// Open up context item for a cursor or a pointseries
        /// </summary>
        private void OnContinuousDataGraphPointSeriesSingleClick(object sender, EventArgs e)
        {
            MouseEventArgs evt = (MouseEventArgs)e;
            PointLineSeries pls = (PointLineSeries)sender;

            if (evt.Button == MouseButtons.Left)
            {
                LineSeriesCursor cursor = new LineSeriesCursor(pls.OwnerView, pls.OwnerView.XAxes[0]);

                cursor.PositionChanged += new LineSeriesCursor.PositionChangedHandler(OnCursorPositionChanged);
                cursor.MouseClick += new MouseEventHandler(OnCursorSingleClick);
                cursor.MouseOverOn += new MouseEventHandler(cursor_MouseOverOn);

                // The name and CId are registered before UpdateCursorResult, which reads both
                // lookups to build the cursor text.
                sCursorID++;

                string cursorText = "Cursor " + sCursorID;
                sCursorIDToCursorLookup[cursorText] = cursor;
                sCursorToCId[cursor] = this.sPointListSeriesToCycleCIDLookup[pls];

                // Alpha 127 draws the cursor as a half-transparent copy of the series color.
                cursor.LineStyle.Color = Color.FromArgb(127, pls.LineStyle.Color);

                double timeValue = 0;
                bool per100 = false;
                // The clicked pixel X becomes the cursor's time value.
                pls.OwnerView.XAxes[0].CoordToValue(evt.X, out timeValue, per100);

                // Every cursor is offered in both reading lists, so any two can be compared.
                ReadingListBox1.Items.Add(cursorText);
                ReadingListBox2.Items.Add(cursorText);

                cursor.ValueAtXAxis = timeValue;
                UpdateCursorResult(cursor);
                pls.OwnerView.LineSeriesCursors.Add(cursor);
            }
            else if (evt.Button == MouseButtons.Right)
            {
                ContextMenu menu = new ContextMenu();

                MenuItem miCycleSummary = new MenuItem("Show Detailed Cycle Summary");
                miCycleSummary.Click += new EventHandler(OnPointSeriesShowCycleSummary);
                menu.MenuItems.Add(miCycleSummary);

                menu.MenuItems.Add(new MenuItem("Hide Graph"));
                menu.MenuItems[1].Click += new EventHandler(OnPointSeriesHide);

                // The menu handlers act on this series; the next right-click replaces it. It is set
                // before Show, which under Mono runs the chosen item's handler before it returns.
                mActivePointLineSeries = pls;

                Point p = this.PointToClient(Cursor.Position);
                p.X += 15;
                p.Y += 35;
                menu.Show(this, p);
            }
        }

        /// <summary>
        /// Show cursor text without removing it from the timeline
        /// </summary>
        private void cursor_MouseOverOn(object sender, MouseEventArgs e)
        {
            toolTip.Show(sCursorToText[(LineSeriesCursor)sender], this, 3800);
        }

        /// <summary>
        /// Show cycle summary of the current pointlineseries
        /// </summary>
        private void OnPointSeriesShowCycleSummary(object cursor, EventArgs e)
        {
            // A series replaced by a redraw is no longer in the lookup, so nothing opens for it.
            if (sPointListSeriesToCycleCIDLookup.ContainsKey(mActivePointLineSeries))
            {
                int cid = sPointListSeriesToCycleCIDLookup[mActivePointLineSeries];
                mainForm.DisplayChargeCycleSummaryForm(cid.ToString());
            }
        }

        /// <summary>
        /// Hide currently selected pointlineseries
        /// </summary>
        private void OnPointSeriesHide(object cursor, EventArgs e)
        {
            int cid = sPointListSeriesToCycleCIDLookup[mActivePointLineSeries];

            // Hides every series of the clicked cycle in all graphs on both charts, not only the
            // clicked one; the next redraw shows them again.
            foreach (PointLineSeries pls in sCycleCIDToPointSeriesListLookup[cid])
            {
                pls.Visible = false;
            }
        }

        /// <summary>
        /// shows the readings of every graph in each cursor cycle id
        /// </summary>
        /// <param name="cursor"></param>
        private void UpdateCursorResult(LineSeriesCursor cursor)
        {
            // get series from lookup dictionary using cursor datapoints cycleid
            int cycleId = sCursorToCId[cursor];
            // Requires sCursorToCId and sCursorIDToCursorLookup to already hold this cursor. A
            // cycle with no series left, after Clear all or a graph's removal, lists no readings.
            var pls_dict = this.sCycleCIDToGraphNamePointSeriesLookup.ContainsKey(cycleId) ? this.sCycleCIDToGraphNamePointSeriesLookup[cycleId] : new Dictionary<string, PointLineSeries>();

            // Time:
            string newText = "";
            TimeSpan ts = TimeSpan.FromSeconds(cursor.ValueAtXAxis);
            newText += ts.Days.ToString("0") + ":" + ts.Hours.ToString("0") + ":";
            newText += ts.Minutes.ToString("0") + ":" + ts.Seconds.ToString("0");
            sCursorToText[cursor] = "ID = " + sCursorIDToCursorLookup.FirstOrDefault(x => x.Value == cursor).Key +
                                       "\n\nTimeStamp = " + newText + " (d:h:m:s)" + "\n\n";

            // Put every display data into cursor string
            float xCoord = ShortTermChart.ViewXY.XAxes[0].ValueToCoord(cursor.ValueAtXAxis);

            foreach (string graphName in pls_dict.Keys)
            {
                PointLineSeries pls = pls_dict[graphName];

                // The value is solved at the cursor's pixel column on the short chart. The
                // midpoint of the series' vertical extent there is converted back through its own
                // Y axis, so precision is limited to one pixel.
                LineSeriesCoordinateSolveResult pls_res = pls.SolveYCoordAtXCoord((int)Math.Round(xCoord));

                double y_value;

                if (pls_res.SolveStatus == LineSeriesSolveStatus.Success)
                {
                    ShortTermChart.ViewXY.YAxes[pls.AssignYAxisIndex].CoordToValue((pls_res.CoordBottom + pls_res.CoordTop) / 2f, out y_value);
                    string value = y_value.ToString();
                    // Truncates rather than rounds to three decimals: "12.34567" becomes "12.345",
                    // and "12.345" is left as is. Only a '.' separator is recognized, so text
                    // using another decimal separator is not shortened.
                    if (value.IndexOf(".") >= 0 && value.IndexOf(".") + 3 < value.Length - 1)
                    {
                        value = value.Substring(0, value.IndexOf(".") + 3 + 1);
                    }
                    sCursorToText[cursor] += graphName + " = " + value + "\n";
                }
                else
                {
                    sCursorToText[cursor] += graphName + " = " + "No Data" + "\n";
                }
            }
        }

        /// <summary>
        /// Update the short term chart with data from long term chart
        /// used when graph is restored to default or when bands are first loaded
        /// </summary>
        private void mContinuousDataLongTermChart_RangeChanged(double newMin, double newMax, Arction.LightningChartUltimate.Axes.AxisBase axis, ref bool cancelRendering)
        {
            // Rendering of this range is skipped because it is either restored or replaced below.
            cancelRendering = true;

            // get limits of chart
            double minLimit = LongTermChart.ViewXY.Bands[0].MinLimit;
            double maxLimit = LongTermChart.ViewXY.Bands[0].MaxLimit;

            // A zoom inside the full range on the overview becomes a band move: the axis snaps
            // back to the whole range and the band takes the zoomed span, which
            // ContinuousDataBand_ValuesChanged applies to the short chart.
            if (newMax < maxLimit && newMin > minLimit)
            {
                // keep the long term axis at full range and move the band to the zoomed range
                axis.SetRange(minLimit, maxLimit);

                LongTermChart.ViewXY.Bands[0].ValueEnd = newMax;
                LongTermChart.ViewXY.Bands[0].ValueBegin = newMin;
                LongTermChart.ViewXY.Bands[0].ValueEnd = newMax;

            }
            // if bands or min/max dif from limits then reset
            else if (newMax > maxLimit || newMin < minLimit)
            {
                // Zooming out past the data resets to the full range; a range exactly at the
                // limits is left alone.
                axis.SetRange(minLimit, maxLimit);
            }
        }

        /// <summary>
        /// update band when X axis is changed, band has to be in bounds set in other event
        /// </summary>
        private void ContinuousDataGraphXAxis_RangeChanged(double newBeginValue, double newEndValue, Arction.LightningChartUltimate.Axes.AxisBase axis, ref bool cancelRendering)
        {
            // update band unless the range is too small, then restore the band range
            if (newEndValue - newBeginValue > 5)
            {
                // Spans of 5 seconds or less are refused and the axis snaps back to the band.
                // Wider spans move the band, so the overview always marks what the short chart
                // shows.
                LongTermChart.ViewXY.Bands[0].ValueBegin = newBeginValue;
                LongTermChart.ViewXY.Bands[0].ValueEnd = newEndValue;
            }
            else
            {
                ShortTermChart.ViewXY.XAxes[0].SetRange(LongTermChart.ViewXY.Bands[0].ValueBegin, LongTermChart.ViewXY.Bands[0].ValueEnd);    // zoom
            }
            cancelRendering = false;
        }

        /// <summary>
        /// sets the Short term chart range to value that the band has been zoomed/changed to
        /// </summary>
        private void ContinuousDataBand_ValuesChanged(Arction.LightningChartUltimate.SeriesXY.Band sender, double newBeginValue, double newEndValue, ref bool cancelRendering)
        {
            // The band and the short chart's X axis mirror each other in both directions.
            ShortTermChart.ViewXY.XAxes[0].SetRange(newBeginValue, newEndValue);
        }

        /// <summary>
        /// Reload ghraphs incase data should be shown between cycles/when ac power is turned on and off
        /// </summary>
        private void QueryIdleDataChkBox_CheckChanged(object sender, EventArgs e)
        {
            // Names and labels are copied before clearing because QueryDBForGraphs appends to
            // these same lists. Re-querying in the old order keeps each graph's color and axis,
            // and the menu check marks stay correct.
            List<Tuple<string, string>> yLabels = new List<Tuple<string, string>>();
            List<string> databaseColumnNames = new List<string>();

            foreach (string x in sDatabaseColumnName)
            {
                databaseColumnNames.Add(x);
            }
            foreach (Tuple<string, string> x in sYLabels)
            {
                yLabels.Add(x);
            }

            mReturnedGraphGroups.Clear();
            sPLSTitles.Clear();
            sYLabels.Clear();
            sDatabaseColumnName.Clear();
            mReturnedSeriesCids.Clear();

            for (int i = 0; i < databaseColumnNames.Count; i++)
            {
                QueryDBForGraphs(databaseColumnNames[i], yLabels[i]);
            }

            RedrawContinuousDataChart();
        }

        /// <summary>
        /// opens up menu to add new graphs
        /// </summary>
        private void addGraphBtn_Click(object sender, EventArgs e)
        {

            Point p = addGraphBtn.Location;
            p.X += addGraphBtn.Right;

            continuousDataGraphMenu.Show(this.ShortTermChart, p);
        }

        /// <summary>
        /// Alert main form that timeline form has been closed so form can be reloaded
        /// </summary>
        private void TimelineForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The main form is told which serial's timeline closed.
            mainForm.closeTimelineForm(this.serialNum);
        }
    }
}
