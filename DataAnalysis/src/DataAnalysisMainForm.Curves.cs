/*
 * Turns charger records into chart data and fills the charger views of the main form. Curve
 * readers pull either a start/stop signal list or a packed blob of time/value pairs from the
 * SQLite wrapper, and they append points to a list the caller supplies. The cycle summary reader
 * builds series for every checked charger from the grid's table. QueryDataTableForGraphs caches
 * those series per graph type, and RefreshCharts reads that cache to redraw two LightningChart
 * views through plotBlobChart. RedrawSummaryGraph plots per-cycle values with a histogram, and
 * RefreshChargerSummaryDataGridView adds one summary row per charger from NVS data and cycle
 * statistics.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;
using System.Data.OleDb;
using System.Drawing;

using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.SeriesXY;

using COBSRecordParser;
using NVSParser;
using System.Web;

namespace DataAnalysis
{
    public partial class DataAnalysisMainForm : Form
    {
        /// <summary>
        /// Reads a start/stop signal column for one cycle and appends markers to returnedGraph
        /// without clearing it. A start adds (time, brief name) and a stop adds (time, empty
        /// string). The start number comes from the wrapper and is returned even when nothing is
        /// added. It is also the lower bound on the times kept.
        /// </summary>
        public double getNonNumericalStartStopChargerCurvesFromDB(bool getIdle, string columnNameStartStop, string cycleSummaryCid, List<Tuple<double, string>> returnedGraph)
        {
            // columnNameStartStop must contain a comma. The text before the first comma names the
            // boolean column, and the curve column is that text plus "Curve"; the text after the
            // comma is the brief name. So "A,B" gives curve column "ACurve" and key "B". With no
            // comma, IndexOf returns -1 and Substring throws.
            string BoolColumn = columnNameStartStop.Substring(0, columnNameStartStop.IndexOf(","));
            string curveName = BoolColumn + "Curve";
            string correspondingBriefName = columnNameStartStop.Substring(columnNameStartStop.IndexOf(",") + 1);
            Dictionary<string, string> signalToCurve;
            double startNum = ChargerDataHandler.SQLiteDatabaseWrapper.GetColumnSignalToCurve(cnn, getIdle, curveName, correspondingBriefName, cycleSummaryCid, out signalToCurve);
            List<Tuple<double, string>> curveValue = new List<Tuple<double,string>>();

            // If the map has no entry for the brief name, no markers are added.
            if (!signalToCurve.ContainsKey(correspondingBriefName))
            {
                return startNum;
            }

            // The stored text is a run of bracketed "time,signal" pairs. Splitting on both
            // brackets leaves empty pieces between and around them: "[5,Start][9,Stop]" gives "",
            // "5,Start", "", "9,Stop", "". The empty pieces are skipped below.
            foreach (string curveSignalStr in signalToCurve[correspondingBriefName].Split(new char[] { '[', ']' }))
            {
                if (curveSignalStr != "")
                {
                    string time = curveSignalStr.Split(new char[] { ',' })[0];
                    string signal = curveSignalStr.Split(new char[] { ',' })[1];
                    if (startNum <= Convert.ToDouble(time))
                    {
                        Tuple<double,string> t = new Tuple<double, string>(Convert.ToDouble(time), signal);
                        curveValue.Add(t);
                    }
                }
            }
            // Only four signal texts matter. Either start text adds a point labelled with the
            // brief name, and either stop text adds a point with an empty label, both in stored
            // order. Any other text adds nothing.
            foreach (Tuple<double, string> t in curveValue)
            {
                double timeStamp = t.Item1;
                string curveTxt = t.Item2;

                if (curveTxt == "ALMFLT_eStarted" || curveTxt == "Start")
                {
                    Tuple<double, string> start = new Tuple<double, string>(timeStamp, correspondingBriefName);
                    returnedGraph.Add(start);
                }

                if (curveTxt == "ALMFLT_eStopped" || curveTxt == "Stop")
                {
                    Tuple<double, string> stop = new Tuple<double, string>(timeStamp, "");
                    returnedGraph.Add(stop);
                }
            }

            return startNum;
        }

        /// <summary>
        /// Returns true when value lies inside any range of the list, with both ends inclusive; an
        /// empty list gives false. With ranges [0,10] and [20,30], 20 passes and 15 fails.
        /// </summary>
        public static bool valueWithinLimitRange(DataField curveFieldMeta, double value)
        { 
            for (int i = 0; i < curveFieldMeta.dataFieldRangeCheckList.Count; i++)
            {
                DataFieldRangeCheck drc = curveFieldMeta.dataFieldRangeCheckList[i];
                if (drc.getLowerRange() <= value && drc.getUpperRange() >= value)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decodes one cycle's numeric curve blob into points appended to returnedGraph and returns
        /// the wrapper's timestamp pair. The pair's first item is the earliest time kept. Range
        /// filtering applies only when graphLimitFilter is on and the field definition has at least
        /// one range, and that same flag is passed to the wrapper.
        /// </summary>
        public Tuple<double, double> getNumericalChargerCurvesFromDB(bool getIdle, string columnName, string cycleSummaryCid, List<PointDoubleXY> returnedGraph)
        {
            // The field definition is looked up by the column name with every "Curve" removed, so
            // "CurrentCurve" maps to brief name "Current". A null result turns range checking off.
            DataField correspondingFieldDef = sDataRecordMetaData.GetFieldDefWithBriefName(columnName.Replace("Curve", ""));
            bool checkRange = graphLimitFilter && correspondingFieldDef != null && correspondingFieldDef.dataFieldRangeCheckList.Count != 0;
            byte[] readBlob;
            Tuple<double, double> startTimeStampPrevTimeStamp = ChargerDataHandler.SQLiteDatabaseWrapper.getColumnChargeCurvesFromDB(cnn, getIdle, checkRange, columnName, cycleSummaryCid, out readBlob);
            // The blob is a sequence of 16-byte records: an 8-byte time followed by an 8-byte
            // value, read in BitConverter's machine byte order. A 32-byte blob yields two points.
            // A trailing record shorter than 16 bytes makes BitConverter throw.
            for (int i = 0; i < readBlob.Length; i = i + 8 + 8)
            {
                double TimeStamp = BitConverter.ToDouble(readBlob, i);
                double y = BitConverter.ToDouble(readBlob, i + 8);

                if ("CurrentCurve" == columnName && TimeStamp < startTimeStampPrevTimeStamp.Item1)
                {
                    y = 0;
                }

                // Out-of-range points are skipped with no placeholder, so the line joins the
                // neighbours on either side.
                if (!checkRange || valueWithinLimitRange(correspondingFieldDef, y))
                {
                    // Keeps X non-decreasing relative to the last point already in the list,
                    // including points the caller put there. Times 1, 3, 2, 4 keep 1, 3 and 4.
                    if (returnedGraph.Count == 0 || returnedGraph[returnedGraph.Count - 1].X <= TimeStamp)
                    {
                        // Points before the first returned timestamp are left out, so the curve
                        // starts at that time.
                        if (startTimeStampPrevTimeStamp.Item1 <= TimeStamp)
                        {
                            PointDoubleXY p = new PointDoubleXY(TimeStamp, y);
                            returnedGraph.Add(p);
                        }
                    }
                }
            }

            // The ACVCurve column is redrawn as steps. TurnIntoStepGraph returns a new list, so
            // clearing returnedGraph first does not empty stepGraph. The caller's list object is
            // updated in place.
            if (columnName == "ACVCurve")
            {
                List<PointDoubleXY> stepGraph = TurnIntoStepGraph(returnedGraph);
                returnedGraph.Clear();
                returnedGraph.AddRange(stepGraph);
            }

            return startTimeStampPrevTimeStamp;
        }

        /// <summary>
        /// Builds chart series from the cycle summary grid's table. For each Y column j there is
        /// one series per ChargerListBox item i, so multipleYAxesGraphs[j][i], graphTitles[j][i]
        /// and serialNumList[j][i] stay aligned. Unchecked chargers get an empty series but still a
        /// title and a serial. All three output lists are appended to, not cleared.
        /// </summary>
        public void getChargeCycleDataFromChargeCycleSummaryTable(
            List<string> YColumnNames, 
            string XColName, 
            List<List<List<PointDoubleXY>>> multipleYAxesGraphs, 
            List<List<string>> graphTitles,
            List<List<string>> serialNumList)
        {
            // DefaultView.ToTable copies the rows as the grid's view currently filters and sorts
            // them, so the series reflect what the grid shows.
            DataTable sortedDataTable = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).DefaultView.ToTable();
            
            //gathering graph with different YColumnName, therefor used different y axes.
            for (int j = 0; j < YColumnNames.Count; j++)
            {
                string YColumn = YColumnNames[j];
                // Index j here becomes the Y axis index that plotBlobChart gives this group.
                multipleYAxesGraphs.Add(new List<List<PointDoubleXY>>());
                graphTitles.Add(new List<string>());
                serialNumList.Add(new List<string>());

                // Load chargers' data in ChargerListBox order.
                for (int i = 0; i < ChargerListBox.Items.Count; i++)
                {
                    multipleYAxesGraphs[j].Add(new List<PointDoubleXY>());
                    string item = ChargerListBox.Items[i].ToString();
                    // Assumes the list box holds one CheckBox control per item, at the same index
                    // as the item.
                    if (((CheckBox)ChargerListBox.Controls[i]).Checked)
                    {
                        //select rows of this serial number sorted by the X column
                        string rowFilter = "SerialNum = '" + item.Replace("'", "''") + "'";
                        // Single quotes are doubled so that a serial containing one stays a valid
                        // DataTable filter literal.
                        DataRow[] sortedSpecificSerialNumRow = sortedDataTable.Select(rowFilter, XColName + " DESC");

                        //loops through the selected data rows and appends data into new dataTable.
                        SortedDictionary<double, double> sortedDataBasedOnX = new SortedDictionary<double, double>();
                        foreach (DataRow d in sortedSpecificSerialNumRow)
                        {
                            double x;
                            double y;

                            // Rows whose X or Y cell does not parse as a double, including empty
                            // cells, are skipped. For duplicate X values, the Y of the last such
                            // row in the selected order wins. SortedDictionary orders its keys
                            // ascending, so points come out by rising X whatever order Select
                            // returned.
                            if (double.TryParse(d[XColName].ToString(), out x) && double.TryParse(d[YColumn].ToString(), out y))
                            {
                                sortedDataBasedOnX[x] = y;
                            }
                        }

                    
                        foreach (double x in sortedDataBasedOnX.Keys)
                        {
                            PointDoubleXY raw = new PointDoubleXY(x, sortedDataBasedOnX[x]);
                            multipleYAxesGraphs[j][i].Add(raw);
                        }
                    }

                    // populate names for series
                    string fullName = sDataRecordMetaData.GetFieldDefWithBriefName(YColumnNames[j]).fullName;
                    // The title uses the field definition's full name for the Y column.
                    // GetFieldDefWithBriefName must return a definition here, because fullName is
                    // read without a null check.
                    graphTitles[j].Add(fullName + " for " + item);
                    serialNumList[j].Add(item);
                }
            }
        }

        /// <summary>
        /// Makes a staircase from a polyline, so each value holds until the next X.
        /// </summary>
        public static List<PointDoubleXY> TurnIntoStepGraph(List<PointDoubleXY> orgGraph)
        {
            List<PointDoubleXY> returnStepGraph = new List<PointDoubleXY>();

            // A single point is returned alone in a new list and an empty list yields an empty
            // result. Otherwise each segment emits prev, then (cur.X, prev.Y), then cur, so
            // shared points appear twice: 3 points give 6.
            if (orgGraph.Count == 1)
            {
                // A copy is returned rather than orgGraph itself. This lets callers clear the
                // source list and then add the result back.
                return new List<PointDoubleXY>(orgGraph);
            }
           
            for (int i = 1; i < orgGraph.Count; i++)
            {
                PointDoubleXY prev = orgGraph[i - 1];
                PointDoubleXY cur  = orgGraph[i];

                // The corner point keeps the previous Y at the current X. So (0,1) then (2,3)
                // become (0,1), (2,1), (2,3): a flat run, then a vertical jump.
                PointDoubleXY step = new PointDoubleXY(cur.X, prev.Y);

                returnStepGraph.Add(prev);
                returnStepGraph.Add(step);
                returnStepGraph.Add(cur);
            }

            return returnStepGraph;
        }


        /// <summary>
        /// Rebuilds one chart from grouped series. Group k becomes Y axis k, and each series in
        /// group k uses PLSTitleGroups[k][i] and returnedGroupSerialNums[k][i], so the three lists
        /// must share the same shape. The chart's Title.Visible switches on the richer style:
        /// visible axes and units, red nibs, a constant line, and mouse interaction on series.
        /// </summary>
        void plotBlobChart(
            List<List<List<PointDoubleXY>>> returnedGraphGroups,
            List<List<string>> PLSTitleGroups,
            List<List<string>> returnedGroupSerialNums, 
            List<Tuple<string, string>> graphGroupTypes,
            List<string> graphGroupDataColumn,
            bool perCycle,
            LightningChartUltimate lightningChart,
            int graphTypeIdx)
        {
            //clear old series
            lightningChart.ViewXY.PointLineSeries.Clear();
            // Constant lines and Y axes are cleared along with the series, so axis indices restart
            // at zero and YAxes[yAxisIndex] below is the axis added in the same pass.
            lightningChart.ViewXY.ConstantLines.Clear();
            lightningChart.ViewXY.YAxes.Clear();

            //if no data plot to one YAxes
            if (returnedGraphGroups.Count == 0)
            {
                // An empty group list still leaves one Y axis on the view.
                AxisY DefaultYAxis = new AxisY(lightningChart.ViewXY);
                lightningChart.ViewXY.YAxes.Add(DefaultYAxis);
            }

            for (int yAxisIndex = 0; yAxisIndex < returnedGraphGroups.Count; yAxisIndex++)
            {
                // add yAxis
                AxisY UserYAxis = new AxisY(lightningChart.ViewXY);
                UserYAxis.Visible = lightningChart.Title.Visible;
                UserYAxis.Title.Text = graphGroupTypes[yAxisIndex].Item1;
                UserYAxis.Units.Text = graphGroupTypes[yAxisIndex].Item2;
                UserYAxis.Units.DistanceToAxis = 25;
                UserYAxis.Units.Visible = lightningChart.Title.Visible;
                UserYAxis.ScaleNibs.Color = lightningChart.Title.Visible ? Color.Red : Color.DarkOrange;
                UserYAxis.Alignment = AlignmentHorizontal.Left;
                UserYAxis.ValueType = AxisValueType.Number;
                lightningChart.ViewXY.YAxes.Add(UserYAxis);

                //zero axis line
                if (lightningChart.Title.Visible)
                {
                    // Only charts with a visible title get this line, drawn in white against the
                    // new axis.
                    ConstantLine cl = new ConstantLine(lightningChart.ViewXY, lightningChart.ViewXY.XAxes[0], UserYAxis);
                    cl.LineStyle.Color = Color.White;
                    cl.MouseInteraction = false;
                    lightningChart.ViewXY.ConstantLines.Add(cl);
                }

                var returnedGraphGroup = returnedGraphGroups[yAxisIndex];
                var PLSTitleGroup = PLSTitleGroups[yAxisIndex];

                //add series
                for (int i = 0; i < returnedGraphGroup.Count; i++)
                {
                    var graph = returnedGraphGroup[i];
                    SeriesPoint[] plsSpData = new SeriesPoint[graph.Count];  
          
                    for (int j = 0; j < graph.Count; j++)
                    {
                        plsSpData[j] = new SeriesPoint(graph[j].X, graph[j].Y);

                        // Start all graphs at X = 0 at the beginning
                        if (perCycle)
                        {
                            // The shift uses graph[0], the unshifted source, so every point moves
                            // by the same amount. A series starting at 1000 with a point at 1030
                            // plots that point at 30. RefreshCharts passes false, so the shift is
                            // off there.
                            plsSpData[j].X = plsSpData[j].X - graph[0].X;
                        }
                    }

                    string chargerSerialNum = returnedGroupSerialNums[yAxisIndex][i];

                    // pick an appropriate color based on CID
                    int colorIdx;
                    try
                    {
                        // The colour comes from the charger's CId modulo the palette length, so a
                        // given CId keeps the same colour in every chart; with a palette of 10,
                        // CId 13 picks index 3. A missing serial or key, or a CId that does not
                        // convert, throws into the catch.
                        colorIdx = Convert.ToInt32(serialNumToChargerCId_Fleet[chargerSerialNum]["CId"]) % DefaultColors.SeriesForBlackBackground.Length;
                    }
                    catch (Exception)
                    {
                        // The fallback picks a random palette index, so such a charger's colour
                        // can change between redraws.
                        colorIdx = (new Random(DateTime.Now.Millisecond)).Next(DefaultColors.SeriesForBlackBackground.Length);
                    }
                    Color c1 = DefaultColors.SeriesForBlackBackground[colorIdx];

                    PointLineSeries pls = new PointLineSeries(lightningChart.ViewXY, lightningChart.ViewXY.XAxes[0], lightningChart.ViewXY.YAxes[yAxisIndex]);
                    pls.Points = plsSpData;
                    // Series are added with the series and its title hidden, and nothing in this
                    // method makes them visible.
                    pls.Visible = false;
                    pls.Title.Visible = false;
                    pls.Title.Text = PLSTitleGroup[i];
                    pls.LineStyle.Color = c1;
                    pls.LineStyle.AntiAliasing = LineAntialias.Normal;
                    pls.MouseInteraction = lightningChart.Title.Visible;
                    pls.MouseOverOn += OnGraphSeriesMouseOverOn;
                    lightningChart.ViewXY.PointLineSeries.Add(pls);
                    pls.MouseClick += OnChargeCycleGraphPointSeriesSingleClick;

                    // Graph type 1, and any series with zero or one point, draws markers only,
                    // since a single point forms no line segment.
                    if (graphTypeIdx == 1 || plsSpData.Length <= 1)
                    {
                        pls.PointStyle.Color1 = c1;
                        pls.PointStyle.Color2 = ChartTools.CalcGradient(c1, Color.White, 10);
                        pls.PointsVisible = true;
                        pls.LineVisible = false;
                    }

                    // Maps each series object to its charger serial, overwriting any earlier entry
                    // for the same object.
                    sPointLineSeriesToSerialNumLookup[pls] = chargerSerialNum;
                }
            }
        }

        /// <summary>
        /// Loads series for the given Y columns and stores them, together with titles, serials,
        /// labels and column names, in slot graphTypeIdx of the per-type caches that RefreshCharts
        /// reads. Type 0 plots by CycleId; every other index plots by EndTimeStamp.
        /// </summary>
        void QueryDataTableForGraphs(List<string> databaseColNames, List<Tuple<string, string>> yLabel, int graphTypeIdx)
        {
            List<List<List<PointDoubleXY>>> multipleYAxesGraphs = new List<List<List<PointDoubleXY>>>();
            List<List<string>> graphTitle = new List<List<string>>();
            List<List<string>> graphSerialNums = new List<List<string>>();
            string XColName;
            if (graphTypeIdx == 0)
            {
                XColName = "CycleId";
            }
            else
            {
                XColName = "EndTimeStamp";
            }

            getChargeCycleDataFromChargeCycleSummaryTable(databaseColNames, XColName, multipleYAxesGraphs, graphTitle, graphSerialNums);
            // Each cached list is cleared before its slot is replaced, which empties the old list
            // object for anyone still holding it. So yLabel and databaseColNames must be different
            // lists from the ones already cached in this slot, or the slot ends up empty.
            mReturnedGraphGroups[graphTypeIdx].Clear();
            mReturnedGraphGroups[graphTypeIdx] = multipleYAxesGraphs;
            sPLSTitles[graphTypeIdx].Clear();
            sPLSTitles[graphTypeIdx] = graphTitle;
            sYLabels[graphTypeIdx].Clear();
            sYLabels[graphTypeIdx] = yLabel;
            mReturnedGroupSerialNums[graphTypeIdx].Clear();
            mReturnedGroupSerialNums[graphTypeIdx] = graphSerialNums;
            sDatabaseColumnName[graphTypeIdx].Clear();
            sDatabaseColumnName[graphTypeIdx] = databaseColNames;
        }

        /// <summary>
        /// Redraws both charts from cache slot graphTypeIdx, which QueryDataTableForGraphs fills,
        /// with no per-cycle shift. BeginUpdate and EndUpdate wrap all changes so each chart
        /// renders once. The long chart overlays its Y axes, and the short chart gives each axis
        /// its own band.
        /// </summary>
        void RefreshCharts(LightningChartUltimate shortChart, LightningChartUltimate longChart, int graphTypeIdx)
        {
            Profiler.Profiler.StartCount("RefreshCharts");
            longChart.BeginUpdate();
            shortChart.BeginUpdate();
            plotBlobChart(mReturnedGraphGroups[graphTypeIdx], sPLSTitles[graphTypeIdx], mReturnedGroupSerialNums[graphTypeIdx], sYLabels[graphTypeIdx], sDatabaseColumnName[graphTypeIdx], false, longChart, graphTypeIdx);
            plotBlobChart(mReturnedGraphGroups[graphTypeIdx], sPLSTitles[graphTypeIdx], mReturnedGroupSerialNums[graphTypeIdx], sYLabels[graphTypeIdx], sDatabaseColumnName[graphTypeIdx], false, shortChart, graphTypeIdx);

            longChart.ViewXY.AxisLayout.YAxesLayout = YAxesLayout.Layered;
            shortChart.ViewXY.AxisLayout.YAxesLayout = YAxesLayout.Stacked;
            longChart.EndUpdate();
            shortChart.EndUpdate();
            Profiler.Profiler.EndCount("RefreshCharts");

        }

        /// <summary>
        /// Plots one value per cycle for the checked chargers. When tally is given, it also draws a
        /// histogram of those values with bins histogramDivision wide. graph must already hold two
        /// freeform series: index 0 takes normal cycles and index 1 takes the rest.
        /// </summary>
        void RedrawSummaryGraph(LightningChartUltimate graph, LightningChartUltimate tally, string columnName, float histogramDivision)
        {
            SortedDictionary<float, int> tallyCounts = new SortedDictionary<float, int>();

            //loop through data
            List<SeriesPoint> normalSeries = new List<SeriesPoint>();
            List<SeriesPoint> abnormalSeries = new List<SeriesPoint>();

            List<string> normalSerialNums = GetChargerListBoxCheckedSerialNums();
            // Each tuple carries a cycle CId used as X, a value used as Y, and a type text.
            foreach (Tuple<int, float, string> cycleValue in ChargerDataHandler.SQLiteDatabaseWrapper.GetTallyCountValues(cnn, columnName, normalSerialNums))
            {
                int cycleCId = cycleValue.Item1;
                float colValue = cycleValue.Item2;
                string valueType = cycleValue.Item3;

                SeriesPoint sp = new SeriesPoint();
                sp.X = cycleCId;
                sp.Y = colValue;

                // Only "Normal Finish" and "In Progress" count as normal; any other type,
                // including null, goes to the second series.
                if (valueType == "Normal Finish" || valueType == "In Progress")
                {
                    normalSeries.Add(sp);
                }
                else
                {
                    abnormalSeries.Add(sp);
                }

                // Each value falls into the bin that starts at the nearest lower multiple of
                // histogramDivision. With width 0.5, 2.7 gives floor(5.4) = 5, so bin 2.5, later
                // labelled "2.5 ~ 3". Negative values also round down, so -0.2 lands in bin -0.5.
                float division = Convert.ToSingle(Math.Floor(sp.Y / histogramDivision) * histogramDivision);
                if (tallyCounts.ContainsKey(division))
                {
                    tallyCounts[division] = tallyCounts[division] + 1;
                }
                else
                {
                    tallyCounts[division] = 1;
                }
            }

            //plot data
            graph.ViewXY.FreeformPointLineSeries[0].Points = normalSeries.ToArray();
            graph.ViewXY.FreeformPointLineSeries[1].Points = abnormalSeries.ToArray();
            graph.ViewXY.FitView();
            // A null tally skips the histogram; the scatter plot is already set.
            if (tally != null)
            {
                List<BarSeriesValue> barSeries = new List<BarSeriesValue>();
                // SortedDictionary keys give the bars in rising bin order.
                foreach (float key in tallyCounts.Keys)
                {
                    string textValue = key + " ~ " + (key + histogramDivision);
                    barSeries.Add(new BarSeriesValue(key, tallyCounts[key], textValue));
                }

                tally.ViewXY.BarSeries[0].Values = barSeries.ToArray();
                tally.ViewXY.FitView();

                // The tally X axis range after FitView is saved under the axis title, replacing
                // any earlier range for that title, before ChangeTallyBarWidth runs.
                XAxisTitleToGraphPreMinMax[tally.ViewXY.XAxes[0].Title.Text] = new Tuple<double, double>(tally.ViewXY.XAxes[0].Minimum, tally.ViewXY.XAxes[0].Maximum);
                ChangeTallyBarWidth(tally);
            }
        }


        /// <summary>
        /// Adds one summary row for each serial in notLoadChargers that has NVS data. It runs only
        /// when the charger list is non-empty, and adds a row only if the grid table has none for
        /// that serial yet. Cells come from NVS fields, cycle-id lists and averages over the cycle
        /// summary table. NVS fields whose third tuple item is false are recorded per serial in
        /// RowCellIdxCRCFailed.
        /// </summary>
        void RefreshChargerSummaryDataGridView(List<string> notLoadChargers)
        {
            Profiler.Profiler.StartCount("RefreshChargerSummaryDataGridView");
            if (ChargerListBox.Items.Count > 0)
            {
                ChargerSummaryDataGridView.SuspendLayout();

                foreach (string sn in notLoadChargers)
                {
                    if (serialNumToNVSData.ContainsKey(sn))
                    {
                        /********** Get NVS Data **********/
                        Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>> nvsFieldValueToDisplay = ChargerDataHandler.InputConditioner.GetNVSFieldValueToDisplay(serialNumToNVSData[sn], serialNumToIsCobs[sn], SupportFolderPath);

                        /********** Data gridview **********/
                        DataGridViewColumnCollection chargerSummaryDataGridViewColumns = ChargerSummaryDataGridView.Columns;

                        // Load from DataTable to compute Min, Max, Avg stats
                        DataRow[] statsRows = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Select(" SerialNum = '" + sn.Replace("'", "''") + "'");
                        // CopyToDataTable throws on an empty row set, so a charger with no cycles
                        // keeps a null table and its average columns show "0".
                        DataTable chargerSubsetData = null;
                        if (statsRows.Length != 0)
                        {
                            chargerSubsetData = statsRows.CopyToDataTable();
                        }

                        // Fill in values specific for this serial number
                        string[] columnValues = new string[chargerSummaryDataGridViewColumns.Count];
                        // columnValues follows the grid's column order, and the Sort case reads
                        // cells that were filled earlier in this loop.
                        for (int i = 0; i < chargerSummaryDataGridViewColumns.Count; i++)
                        {
                            string columnValue = null;
                            string columnName = chargerSummaryDataGridViewColumns[i].Name;

                            switch (columnName)
                            {
                                case "SerialNum":
                                    columnValues[i] = sn;
                                    break;
                                case "LASTAPPINFO":
                                    // The dictionary indexer throws if a key is missing, so the
                                    // NVS map must contain every key read in this switch. A null
                                    // tuple or a false third item leaves the cell null.
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> lastAppInfo = nvsFieldValueToDisplay["LASTAPPINFO"];
                                    if (lastAppInfo != null && lastAppInfo.Item3)
                                    {
                                        // Takes the text before the first '|' and shows its comma
                                        // fields in the order 0, 1, 3, 2, so "a,b,c,d|x" becomes
                                        // "a.b.d.c". Fewer than four fields throws, and nothing
                                        // here catches it.
                                        string[] myVersion = lastAppInfo.Item2.Split('|')[0].Split(',');
                                        columnValue = myVersion[0] + "." + myVersion[1] + "." + myVersion[3] + "." + myVersion[2];
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "AlgoID":
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> algoIdAndAlgoVersion = nvsFieldValueToDisplay["DEFAULTALGOVER"];
                                    if (algoIdAndAlgoVersion != null && algoIdAndAlgoVersion.Item3)
                                    {
                                        // The ID is the first comma field of the same NVS entry
                                        // that the next column reads.
                                        string[] algoIdAndAlgoVersionIndividual = algoIdAndAlgoVersion.Item2.Split(',');
                                        columnValue = algoIdAndAlgoVersionIndividual[0];
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "DEFAULTALGOVER":
                                    algoIdAndAlgoVersion = nvsFieldValueToDisplay["DEFAULTALGOVER"];
                                    if (algoIdAndAlgoVersion != null && algoIdAndAlgoVersion.Item3)
                                    {
                                        try
                                        {
                                            // Fields 1 and 2 are joined with a dot, so "a,b,c"
                                            // gives "b.c". Fewer fields throws into the empty
                                            // catch, and the cell stays null.
                                            string[] algoIdAndAlgoVersionIndividual = nvsFieldValueToDisplay["DEFAULTALGOVER"].Item2.Split(',');
                                            columnValue = algoIdAndAlgoVersionIndividual[1] + "." + algoIdAndAlgoVersionIndividual[2];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "Faults":
                                case "Alarms":
                                case "TempDerate":
                                    columnValues[i] = "";
                                    Dictionary<String, List<Int64>> dictionaryToUse = null;
                                    if (chargerSummaryDataGridViewColumns[i].Name == "Faults")
                                    {
                                        dictionaryToUse = sSerialNumToFaultsCycleId;
                                    }
                                    else if (chargerSummaryDataGridViewColumns[i].Name == "Alarms")
                                    {
                                        dictionaryToUse = sSerialNumToAlarmsCycleId;
                                    }
                                    else
                                    {
                                        dictionaryToUse = sSerialNumToTempDerateCycleId;
                                    }

                                    // With more than 100 ids, the text ends in ", ..." after the
                                    // hundredth id. Otherwise the final ", " is cut, so ids 4 and
                                    // 9 give "4, 9".
                                    if (dictionaryToUse.ContainsKey(sn) && dictionaryToUse[sn].Count > 0)
                                    {
                                        // Add the chargeCycleId into the column
                                        // The code below only display the first 100 chargeCycleId, just to save space.
                                        int maxToDisplay = 100;
                                        for (int j = 0; (j < maxToDisplay) && (j < dictionaryToUse[sn].Count); j++)
                                        {
                                            columnValues[i] += dictionaryToUse[sn][j] + ", ";
                                        }

                                        if (dictionaryToUse[sn].Count > maxToDisplay)
                                        {
                                            columnValues[i] += "...";
                                        }
                                        else
                                        {
                                            columnValues[i] = columnValues[i].Remove(columnValues[i].Length - 2, 2);
                                        }
                                    }

                                    // A serial that is absent from the map, or has an empty list,
                                    // shows "None", which the Sort case counts as zero.
                                    if (columnValues[i].Length <= 0)
                                    {
                                        columnValues[i] = "None";
                                    }

                                    break;
                                case "TotalInterruptedCharges":
                                    // Both counters must be present with a true third item, or the
                                    // cell stays null. A value that does not parse counts as 0, so
                                    // "3" and "x" give "3".
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> cumNumACInterruptedCharges = nvsFieldValueToDisplay["CUMNUMACINTERRUPTEDCHARGES"];
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> cumNumDCInterruptedCharges = nvsFieldValueToDisplay["CUMNUMDCINTERRUPTEDCHARGES"];
                                    if (cumNumDCInterruptedCharges != null && cumNumDCInterruptedCharges.Item3 &&
                                        cumNumACInterruptedCharges != null && cumNumACInterruptedCharges.Item3)
                                    {
                                        int cumNumACInterruptedChargesVal = 0;
                                        int cumNumDCInterruptedChargesVal = 0;
                                        int.TryParse(nvsFieldValueToDisplay["CUMNUMACINTERRUPTEDCHARGES"].Item2, out cumNumACInterruptedChargesVal);
                                        int.TryParse(nvsFieldValueToDisplay["CUMNUMDCINTERRUPTEDCHARGES"].Item2, out cumNumDCInterruptedChargesVal);
                                        int cumNumInterruptedCharges = cumNumACInterruptedChargesVal + cumNumDCInterruptedChargesVal;
                                        columnValue = cumNumInterruptedCharges.ToString();
                                    }
                                    columnValues[i] = columnValue;

                                    break;
                                case "CUMCHARGEELAPSEDTIME":
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> CUMCHARGEELAPSEDTIME = nvsFieldValueToDisplay["CUMCHARGEELAPSEDTIME"];
                                    if (CUMCHARGEELAPSEDTIME != null && CUMCHARGEELAPSEDTIME.Item3)
                                    {
                                        float celapsedtime = 0.0f;
                                        if (float.TryParse(nvsFieldValueToDisplay["CUMCHARGEELAPSEDTIME"].Item2, out celapsedtime))
                                        {
                                            // The stored value is divided by 3600 and shown with
                                            // at most one decimal: 5400 gives "1.5" and 7200 gives
                                            // "2".
                                            celapsedtime /= 3600.0f;
                                            columnValue = celapsedtime.ToString("0.#");
                                        }
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "CUMCHARGERAHRETURNED":
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> CUMCHARGERAHRETURNED = nvsFieldValueToDisplay["CUMCHARGERAHRETURNED"];
                                    if (CUMCHARGERAHRETURNED != null && CUMCHARGERAHRETURNED.Item3)
                                    {
                                        float ccharreturned = 0.0f;
                                        if (float.TryParse(nvsFieldValueToDisplay["CUMCHARGERAHRETURNED"].Item2, out ccharreturned))
                                        {
                                            // The "0.#" format rounds to one decimal and drops a
                                            // trailing zero, so 12.46 shows "12.5".
                                            columnValue = ccharreturned.ToString("0.#");
                                        }
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "CUMCHARGERENERGYRETURNED":
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> CUMCHARGERENERGYRETURNED = nvsFieldValueToDisplay["CUMCHARGERENERGYRETURNED"];
                                    if (CUMCHARGERENERGYRETURNED != null && CUMCHARGERENERGYRETURNED.Item3)
                                    {
                                        float cenergyreturned = 0.0f;
                                        if (float.TryParse(nvsFieldValueToDisplay["CUMCHARGERENERGYRETURNED"].Item2, out cenergyreturned))
                                        {
                                            columnValue = cenergyreturned.ToString("0.#");
                                        }
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "CUMNUMEQUALISATIONCHARGES":
                                    Tuple<CIDManageNVS.NewNVSParam_t, string, bool> CUMNUMEQUALISATIONCHARGES = nvsFieldValueToDisplay["CUMNUMEQUALISATIONCHARGES"];
                                    if (CUMNUMEQUALISATIONCHARGES != null && CUMNUMEQUALISATIONCHARGES.Item3)
                                    {
                                        // The raw NVS text is shown unchanged.
                                        columnValue = nvsFieldValueToDisplay["CUMNUMEQUALISATIONCHARGES"].Item2;
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                case "TotalNumCharges":
                                    // Seven counters, each parsed as UInt32, are summed into a
                                    // UInt64. Entries that are null, have a false third item or do
                                    // not parse are skipped, so all-bad input shows "0". Each name
                                    // must still be a key in the NVS map.
                                    UInt64 totalNumCharges = 0;
                                    UInt32 totalNumChargesCurVal = 0;
                                    string[] totalNumChargeNVSName = {
                            "CUMNUMCOMPLETEDCHARGES",
                            "CUMNUMMAINTENANCECHARGES",                           
                            "CUMNUMEQUALISATIONCHARGES", 
                            "CUMNUMOPPORTUNITYCHARGES",
                            "CUMNUMACINTERRUPTEDCHARGES",
                            "CUMNUMDCINTERRUPTEDCHARGES",
                            "CUMNUMEQUIVALENTFULLCHARGES"
                        };
                                    for (int j = 0; j < totalNumChargeNVSName.Length; j++)
                                    {
                                        Tuple<CIDManageNVS.NewNVSParam_t, string, bool> numCharges = nvsFieldValueToDisplay[totalNumChargeNVSName[j]];
                                        if (numCharges != null && numCharges.Item3 && UInt32.TryParse(numCharges.Item2, out totalNumChargesCurVal))
                                        {
                                            totalNumCharges += totalNumChargesCurVal;
                                        }
                                    }
                                    columnValues[i] = totalNumCharges.ToString();
                                    break;
                                case "Sort":
                                    // This is not displayed anywhere but used to sort the table so that charger with most issues are at the top
                                    try
                                    {
                                        int faultCounts = 0;
                                        if (!columnValues[chargerSummaryDataGridViewColumns["Faults"].Index].Equals("None"))
                                        {
                                            // Splitting on commas counts the pieces: "4, 9" gives
                                            // 2, and a list cut off at 100 with "..." gives 101.
                                            faultCounts = columnValues[chargerSummaryDataGridViewColumns["Faults"].Index].Split(',').Length;
                                        }

                                        int alarmCounts = 0;
                                        if (!columnValues[chargerSummaryDataGridViewColumns["Alarms"].Index].Equals("None"))
                                        {
                                            alarmCounts = columnValues[chargerSummaryDataGridViewColumns["Alarms"].Index].Split(',').Length;
                                        }

                                        // Unlike Faults and Alarms, a null total is not caught but
                                        // padded to ten zeros.
                                        string totalInterruptedCharges = columnValues[chargerSummaryDataGridViewColumns["TotalInterruptedCharges"].Index];

                                        // Sort key built as text: fault count, a dot, then the
                                        // alarm count in three digits (at most 101 pieces) and the
                                        // interrupted-charge total in ten, e.g. 3 faults, 12
                                        // alarms, 7 interrupted gives "3.0120000000007".
                                        // Faults and Alarms must be filled before this column; a
                                        // missing column or a null cell ends in the catch and
                                        // leaves the key null.
                                        columnValue = faultCounts + "." + alarmCounts.ToString("000") + (totalInterruptedCharges ?? "").PadLeft(10, '0');
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                                default:
                                    try
                                    {
                                        // The cell defaults to "0". That value stays if there are
                                        // no rows, if the average is empty, or if Compute or Parse
                                        // throws.
                                        columnValue = "0";
                                        if (chargerSubsetData != null)
                                        {
                                            // The grid column name minus its first three
                                            // characters names the summary table column to
                                            // average, so a grid column "abcV" averages column
                                            // "V".
                                            string chargerMeanValue = chargerSubsetData.Compute("avg(" + chargerSummaryDataGridViewColumns[i].Name.Remove(0, 3) + ")", "").ToString();
                                            if (chargerMeanValue.Length > 0)
                                            {
                                                // Shown with one or two decimals: 3.14159 gives
                                                // "3.14" and 2 gives "2.0".
                                                columnValue = float.Parse(chargerMeanValue).ToString("0.0#");
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    columnValues[i] = columnValue;
                                    break;
                            }
                        }

                        // Copy to data grid view if unique sn
                        if (((DataTable)ChargerSummaryDataGridView.DataSource).Select("SerialNum = '" + columnValues[0].Replace("'", "''") + "'").Length == 0)
                        {
                            ((DataTable)ChargerSummaryDataGridView.DataSource).Rows.Add(columnValues);

                            // The duplicate check reads columnValues[0], so the grid's first
                            // column must be SerialNum. Failing NVS cells are recorded only when a
                            // row is added. A grid column named like an NVS key whose third item
                            // is false has its index appended to the list for that serial, and
                            // earlier entries are kept.
                            for (int i = 0; i < chargerSummaryDataGridViewColumns.Count; i++)
                            {
                                // If fail the verification, store the failing column index
                                if (nvsFieldValueToDisplay.ContainsKey(chargerSummaryDataGridViewColumns[i].Name) && !nvsFieldValueToDisplay[chargerSummaryDataGridViewColumns[i].Name].Item3)
                                {
                                    if (!RowCellIdxCRCFailed.ContainsKey(columnValues[0]))
                                    {
                                        RowCellIdxCRCFailed.Add(columnValues[0], new List<int>());
                                    }
                                    RowCellIdxCRCFailed[columnValues[0]].Add(i);
                                }
                            }
                        }
                    }                    
                }

                // ResumeLayout pairs with the earlier SuspendLayout and runs only inside the
                // non-empty branch.
                ChargerSummaryDataGridView.ResumeLayout();
            }
            Profiler.Profiler.EndCount("RefreshChargerSummaryDataGridView");
        }

    }

}
