/*
 * Builds the analysis views of the main form from the charge-cycle data. It fits chart axes to the
 * plotted series, counts value pairs into a 3D use-case histogram, and colours the two summary
 * grids. It also produces tables that flag chargers whose averages, interrupted-charge rates or
 * trends stand apart from the rest. The analysis methods read the rows currently visible in the
 * cycle summary grid through its DataTable's DefaultView, so the grid's filter and sort decide
 * what is analysed; generateChargerHTMLSummary strings those tables into one HTML report through
 * DataTableToHTML. Fleet edits go to the SQLite database first, then to the in-memory import
 * lists, and the charger list box is rebuilt last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using NVSParser;
using COBSRecordParser;

namespace DataAnalysis
{
    public partial class DataAnalysisMainForm : Form
    {
        /// <summary>
        /// Widens running axis extents with one series. In each Tuple&lt;bool, double&gt;, Item1 =
        /// true means no value yet, so the first series with data sets the bound outright and later
        /// ones only push it outward. X extents come back in the returned pair, while Y extents are
        /// written in place into YMins and YMaxs at the series' Y-axis index, so those lists need
        /// an entry for every index a series uses. A series whose GetXMinMax returns false changes
        /// nothing.
        /// </summary>
        private Tuple<Tuple<bool, double>, Tuple<bool, double>> GetAxesMinMax(Arction.LightningChartUltimate.SeriesXY.PointLineSeries pls, Tuple<bool, double> XMin, Tuple<bool, double> XMax, List<Tuple<bool, double>> YMins, List<Tuple<bool, double>> YMaxs)
        {
            double upper, lower;
            if (pls.GetXMinMax(out upper, out lower))
            {
                // GetXMinMax fills them the other way round, so this swap leaves the smaller X in
                // lower and the larger in upper. The X checks below and the range passed to
                // GetMinMaxFromXRange rely on that order.
                if (lower > upper)
                {
                    double temp = upper;
                    upper = lower;
                    lower = temp;
                }

                // Item1 true means no series has set this bound yet, so the new value is taken
                // whatever the comparison would say.
                if (XMin.Item1 || lower < XMin.Item2)
                {
                    XMin = new Tuple<bool, double>(false, lower);
                }
                if (XMax.Item1 || upper > XMax.Item2)
                {
                    XMax = new Tuple<bool, double>(false, upper);
                }

                // Index into YMins and YMaxs, so series that share a Y axis pool their extents
                // into one entry.
                int yAxisIdx = pls.AssignYAxisIndex;
                // Asks for the Y extent within this series' own X span. The smaller Y lands in
                // lower and the larger in upper, which is how the comparisons below use them.
                if (pls.GetMinMaxFromXRange(out lower, out upper, lower, upper, false))
                {
                    if (YMins[yAxisIdx].Item1 || lower < YMins[yAxisIdx].Item2)
                    {
                        YMins[yAxisIdx] = new Tuple<bool, double>(false, lower);
                    }
                    if (YMaxs[yAxisIdx].Item1 || upper > YMaxs[yAxisIdx].Item2)
                    {
                        YMaxs[yAxisIdx] = new Tuple<bool, double>(false, upper);
                    }
                }
            }
            // Only X travels back through the return value; the Y lists were already changed in
            // place, and the caller sees that through its own references.
            return new Tuple<Tuple<bool, double>, Tuple<bool, double>>(XMin, XMax);
        }

        /// <summary>
        /// Pairs each checkbox in the list box's Controls with the item at the same position, so
        /// the order of Controls must match the order of Items. The result holds the item text of
        /// each checked entry in control order, and is empty when nothing is checked.
        /// </summary>
        private List<string> GetChargerListBoxCheckedSerialNums()
        {
            List<string> list = new List<string>();
            foreach (CheckBox chbx in ChargerListBox.Controls)
            {
                if (chbx.Checked)
                {
                    int indx = ChargerListBox.Controls.IndexOf(chbx);
                    list.Add(ChargerListBox.Items[indx].ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// Fills the graph's first 3D surface mesh with a two-dimensional histogram. Each cell
        /// counts the pairs whose first value lies in one column1 bin and whose second lies in one
        /// column2 bin, with bins starting at zero. Pairs come from the database for the checked
        /// serial numbers only. The palette and axes are then scaled to the largest count, and an
        /// empty data set leaves a single zero cell.
        /// </summary>
        private void UpdateUseCaseGraph(Arction.LightningChartUltimate.LightningChartUltimate graph, string column1, int binSize1, string column2, int binSize2)
        {
            List<float> values1 = new List<float>();
            List<float> values2 = new List<float>();
            List<string> checkedSerialNumbers = GetChargerListBoxCheckedSerialNums();
            List<Tuple<float,float>> timeValues = ChargerDataHandler.SQLiteDatabaseWrapper.GetColumnTimeValues(cnn, checkedSerialNumbers, column1, column2);
            if (timeValues != null)
            {
                foreach (Tuple<float, float> timeValue in timeValues)
                {
                    values1.Add(timeValue.Item1);
                    values2.Add(timeValue.Item2);
                }
            }
            double values1Max = 0;
            double values2Max = 0;
            // With no rows there are no bins. That leaves the mesh empty and sends it to the 1x1
            // fallback below.
            if (values1.Count > 0 && values2.Count > 0)
            {
                // The maxima are taken over the same pairs copied above, and they set how many
                // bins the loops below cover.
                values1Max = timeValues.Max(x => x.Item1);
                values2Max = timeValues.Max(x => x.Item2);
            }
            int maxNumOfBinValue = 0;

            // Number of bins is the maximum over the bin width, rounded down, plus one, so that the
            // maximum itself falls in the last half-open bin. For example, a maximum of 30 or 35
            // with a bin size of 10 gives 4 bins: 0-10, 10-20, 20-30 and 30-40.
            int numOfBinsForV1 = values1.Count > 0 ? (int)Math.Floor(values1Max / binSize1) + 1 : 0;
            int numOfBinsForV2 = values2.Count > 0 ? (int)Math.Floor(values2Max / binSize2) + 1 : 0;

            Arction.LightningChartUltimate.Series3D.SurfaceMeshSeries3D surfaceMeshSeries3DAcrossCycles = graph.View3D.SurfaceMeshSeries3D[0];
            // SetSize takes the column count first, matching Data[colIdx, rowIdx] below, so V1
            // bins run along the first index and V2 bins along the second.
            surfaceMeshSeries3DAcrossCycles.SetSize(numOfBinsForV1, numOfBinsForV2);
            surfaceMeshSeries3DAcrossCycles.Data.Initialize();

            for (int rowIdx = 0; rowIdx < numOfBinsForV2; ++rowIdx)
            {
                int v2lb = rowIdx * binSize2;
                int v2ub = (rowIdx + 1) * binSize2;
                // Finding the pairs of this V2 row once keeps the inner loop to those pairs only.
                // With bin sizes of 10 and 10, a pair (12, 27) is picked up in row 2 (20 to 30)
                // and counted in column 1 (10 to 20).
                List<int> indicesWithinRange = GetIndicesWithinRange(values2, v2lb, v2ub);
                for (int colIdx = 0; colIdx < numOfBinsForV1; ++colIdx)
                {
                    int cnt = 0;
                    int v1lb = colIdx * binSize1;
                    int v1ub = (colIdx + 1) * binSize1;
                    foreach (int i in indicesWithinRange)
                    {
                        // Bins are half-open, with the lower bound inclusive and the upper bound
                        // exclusive, matching GetIndicesWithinRange.
                        if (values1[i] >= v1lb && values1[i] < v1ub)
                        {
                            ++cnt;
                        }
                    }
                    // With a bin size of 10, the count for values 0 to 10 is plotted at X = 10.
                    surfaceMeshSeries3DAcrossCycles.Data[colIdx, rowIdx].X = v1ub; // value1Bound; but left bound needs to be smaller than this value, so put the ub
                    surfaceMeshSeries3DAcrossCycles.Data[colIdx, rowIdx].Y = cnt;
                    surfaceMeshSeries3DAcrossCycles.Data[colIdx, rowIdx].Z = v2ub; // value2Bound; but low bound needs to be smaller than this value, so put the ub
                    // Running largest count, used below for the palette steps and the Y axis
                    // maximum.
                    maxNumOfBinValue = cnt > maxNumOfBinValue ? cnt : maxNumOfBinValue;
                }
            }

            int numOfPaletteColor = surfaceMeshSeries3DAcrossCycles.ContourPalette.Steps.Count;
            // Every step after the first gets an evenly spaced upper limit running from zero to
            // the largest count, and step 0 is left as it is. With five steps and a largest count
            // of 20, steps 1 to 4 end at 5, 10, 15 and 20. When every bin is empty, all these
            // limits become 0.
            for (int i = 1; i < numOfPaletteColor; ++i)
            {
                surfaceMeshSeries3DAcrossCycles.ContourPalette.Steps[i].MaxValue = maxNumOfBinValue * ((double)i / ((double)numOfPaletteColor - 1));
            }

            // Data is non-empty only when both bin counts are above zero, which needs at least one
            // pair to have been read.
            if (surfaceMeshSeries3DAcrossCycles.Data.Length > 0)
            {
                graph.View3D.XAxisPrimary3D.Maximum = values1Max;
                graph.View3D.YAxisPrimary3D.Maximum = maxNumOfBinValue;
                // Z starts at binSize2 because the first row is plotted at its upper edge rather
                // than at zero; the maximum is the upper edge of the last row.
                graph.View3D.ZAxisPrimary3D.Minimum = binSize2;
                graph.View3D.ZAxisPrimary3D.Maximum = numOfBinsForV2 * binSize2;
            }
            else
            {
                // Gives the mesh one zero cell at the origin instead of the empty size set above.
                surfaceMeshSeries3DAcrossCycles.SetSize(1, 1);
                surfaceMeshSeries3DAcrossCycles.Data[0, 0].X = 0;
                surfaceMeshSeries3DAcrossCycles.Data[0, 0].Y = 0;
                surfaceMeshSeries3DAcrossCycles.Data[0, 0].Z = 0;
            }

            surfaceMeshSeries3DAcrossCycles.InvalidateData();
        }

        /// <summary>
        /// Returns the ascending positions of values in [min, max), with the lower bound included
        /// and the upper excluded, or an empty list when none match. UpdateUseCaseGraph applies the
        /// same half-open rule to the V1 check, so a value on a boundary lands in exactly one bin.
        /// </summary>
        private List<int> GetIndicesWithinRange(List<float> values, float min, float max)
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < values.Count; ++i)
            {
                if (values[i] >= min && values[i] < max)
                {
                    indices.Add(i);
                }
            }
            return indices;
        }

        /// <summary>
        /// Colours every cycle row by its termination status and marks derate, fault and alarm
        /// cells in orange. Layout is suspended around the whole pass, and the selection is cleared
        /// at the end.
        /// </summary>
        private void ChangeChargeCycleSummaryRowColor()
        {
            mChargerCycleSummaryListDataGridView.SuspendLayout();
            foreach (DataGridViewRow row in mChargerCycleSummaryListDataGridView.Rows)
            {
                string termStatus = row.Cells["TermStatus"].FormattedValue.ToString();
                // White text goes with the dark green and dark red rows; only In Progress rows
                // switch to black on their light background.
                row.DefaultCellStyle.ForeColor = Color.White;
                if (termStatus == "Complete")
                {
                    row.DefaultCellStyle.BackColor = Color.Green;
                }
                else if (termStatus == "In Progress")
                {
                    row.DefaultCellStyle.ForeColor = Color.Black;
                    row.DefaultCellStyle.BackColor = Color.GreenYellow;
                }
                else
                {
                    // Any status other than Complete or In Progress, including Interrupted, gets
                    // dark red.
                    row.DefaultCellStyle.BackColor = Color.DarkRed;
                }

                if (row.Cells["Temp. Derate"].FormattedValue.ToString() == "Temp. Derate")
                {
                    row.Cells["Temp. Derate"].Style.ForeColor = Color.Black;
                    row.Cells["Temp. Derate"].Style.BackColor = Color.Orange;
                }

                if (row.Cells["AC Derate"].FormattedValue.ToString() == "AC Derate")
                {
                    row.Cells["AC Derate"].Style.ForeColor = Color.Black;
                    row.Cells["AC Derate"].Style.BackColor = Color.Orange;
                }

                string cumFault = row.Cells["Cumulative Faults"].FormattedValue.ToString();
                // Empty text, "None" and "n/a" all mean no faults; any other text marks the cell.
                if (cumFault != "None" && cumFault != "n/a" && cumFault != "")
                {
                    row.Cells["Cumulative Faults"].Style.ForeColor = Color.Black;
                    row.Cells["Cumulative Faults"].Style.BackColor = Color.Orange;
                }

                string cumAlarm = row.Cells["Cumulative Alarms"].FormattedValue.ToString();
                if (cumAlarm != "None" && cumAlarm != "n/a" && cumAlarm != "")
                {
                    row.Cells["Cumulative Alarms"].Style.ForeColor = Color.Black;
                    row.Cells["Cumulative Alarms"].Style.BackColor = Color.Orange;
                }

                // When the average temperature is blank and there are no alarms, the summary cells
                // are overwritten: finished cycles show "n/a" and In Progress cycles show nothing.
                // This runs after the orange marking above, so those backgrounds are replaced. An
                // empty alarm text does not qualify, since only "None" and "n/a" are checked.
                if (row.Cells["AveChargeTemperature"].FormattedValue.ToString() == "")
                {
                    if (cumAlarm == "None" || cumAlarm == "n/a")
                    {
                        // Complete rows get light slate grey, In Progress rows keep the row's
                        // yellow-green, and every other status gets slate grey.
                        Color backColor = termStatus == "In Progress" ? Color.GreenYellow : termStatus == "Complete" ? Color.LightSlateGray : Color.SlateGray;
                        string na = termStatus == "In Progress" ? "" : "n/a";
                        row.Cells["AveChargeTemperature"].Style.BackColor = backColor;
                        row.Cells["Cumulative Faults"].Value = na;
                        row.Cells["Cumulative Faults"].Style.BackColor = backColor;
                        row.Cells["AC Derate"].Value = na;
                        row.Cells["AC Derate"].Style.BackColor = backColor;
                        row.Cells["Temp. Derate"].Value = na;
                        row.Cells["Temp. Derate"].Style.BackColor = backColor;
                        row.Cells["Cumulative Alarms"].Value = na;
                        row.Cells["Cumulative Alarms"].Style.BackColor = backColor;
                    }
                }
            }
            mChargerCycleSummaryListDataGridView.ClearSelection();
            mChargerCycleSummaryListDataGridView.ResumeLayout();
        }

        /// <summary>
        /// Colours the charger summary grid. It alternates light-blue rows, marks faults, alarms
        /// and temperature derates, puts red text on cells listed in RowCellIdxCRCFailed, and
        /// shades the sorted column from white to green. A grid with no rows is left untouched.
        /// </summary>
        private void ChangeChargerSummaryRowColor()
        {
            if (ChargerSummaryDataGridView.RowCount > 0)
            {
                ChargerSummaryDataGridView.SuspendLayout();

                string dataGridSort = ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.Sort;
                // The sort text holds the column name in brackets. For "[AmpHrs] DESC", startIdx
                // is 1 and the closing bracket is at 7, giving a length of 6 and the name
                // "AmpHrs"; endIdx is a length for Substring, not an index.
                int startIdx = dataGridSort.IndexOf('[') + 1;
                int endIdx = dataGridSort.IndexOf(']') - startIdx;
                string sortFieldDisplayName = dataGridSort.Substring(startIdx, endIdx);
                // Only double, int, uint and ulong columns are shaded, so any other sort column
                // falls back to the column named "Sort".
                if (!ChargerSummaryDataGridView.Columns.Contains(sortFieldDisplayName) || !(ChargerSummaryDataGridView.Columns[sortFieldDisplayName].ValueType == typeof(double) || ChargerSummaryDataGridView.Columns[sortFieldDisplayName].ValueType == typeof(int) || ChargerSummaryDataGridView.Columns[sortFieldDisplayName].ValueType == typeof(uint) || ChargerSummaryDataGridView.Columns[sortFieldDisplayName].ValueType == typeof(ulong)))
                {
                    sortFieldDisplayName = "Sort";
                }


                // The minimum and maximum come from a copy of the view, so only visible rows set
                // the scale; a result that doesn't parse leaves 0.
                DataTable dataSource = ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.ToTable();
                double dataMin = 0;
                double.TryParse(dataSource.Compute("min(" + sortFieldDisplayName + ")", "").ToString(), out dataMin);
                double dataMax = 0;
                double.TryParse(dataSource.Compute("max(" + sortFieldDisplayName + ")", "").ToString(), out dataMax);
                double dataRange = dataMax - dataMin;
                // Replacing a zero range with 1 avoids dividing by zero, and when all values are
                // equal every shade comes out 0, which is white.
                dataRange = dataRange == 0 ? 1 : dataRange;

                for (int i = 0; i < ChargerSummaryDataGridView.Rows.Count; ++i)
                {
                    var row = ChargerSummaryDataGridView.Rows[i];

                    // Only even-indexed rows get the light blue, and odd rows keep the grid
                    // default. The paired colours below follow the same alternation, with the
                    // stronger colour on even rows.
                    if (i % 2 == 0)
                    {
                        row.DefaultCellStyle.BackColor = Color.FromArgb(209, 235, 245);
                    }

                    if (row.Cells["Faults"].FormattedValue.ToString() != "None")
                    {
                        row.Cells["Faults"].Style.ForeColor = Color.White;
                        row.Cells["Faults"].Style.BackColor = i % 2 == 0 ? Color.Red : Color.LightCoral;
                    }
                    if (row.Cells["Alarms"].FormattedValue.ToString() != "None")
                    {
                        row.Cells["Alarms"].Style.BackColor = i % 2 == 0 ? Color.Orange : Color.Moccasin;
                    }
                    if (row.Cells["TempDerate"].FormattedValue.ToString() != "None")
                    {
                        row.Cells["TempDerate"].Style.BackColor = i % 2 == 0 ? Color.Gold : Color.FromArgb(255,240,176);
                    }

                    //Red out values of charger who's crc(s) failed.
                    string serialNum = row.Cells["SerialNum"].FormattedValue.ToString();
                    // RowCellIdxCRCFailed maps a serial number to column indices; those cells get
                    // red text on top of any background set above.
                    if (RowCellIdxCRCFailed.ContainsKey(serialNum))
                    {
                        foreach (int j in RowCellIdxCRCFailed[serialNum])
                        {
                            row.Cells[j].Style.ForeColor = Color.Red;
                        }
                    }


                    double theValue;
                    // AlgoID is numeric but is never shaded, and cells whose text doesn't parse
                    // stay unshaded.
                    if(ChargerSummaryDataGridView.Columns[sortFieldDisplayName].Name != "AlgoID" && double.TryParse(row.Cells[sortFieldDisplayName].FormattedValue.ToString(), out theValue))
                    {
                        // Scales the value into 0 to 255 across the range. With a minimum of 0, a
                        // maximum of 200 and a value of 100, shade is Math.Round(127.5) = 128,
                        // giving the colour (127, 255, 127). The minimum stays white and the
                        // maximum is pure green.
                        int shade = (int)Math.Round((theValue - dataMin) / dataRange * 255);
                        row.Cells[sortFieldDisplayName].Style.BackColor = Color.FromArgb(255 - shade, 255, 255 - shade);
                    }
                }

                ChargerSummaryDataGridView.ResumeLayout();
                ChargerSummaryDataGridView.ClearSelection();
            }
        }

        /// <summary>
        /// Rebuilds both charge-cycle charts and fits their axes. Extents come only from the
        /// short-term chart's series, through GetAxesMinMax, and are applied to both charts so the
        /// two share X and Y ranges. The long-term chart's band is stretched over the whole padded
        /// X range. All changes sit between BeginUpdate and EndUpdate on both charts.
        /// </summary>
        private void RedrawChargeCycleChart()
        {
            // A checked first item in the long-term option menu selects RefreshCharts mode 0;
            // otherwise mode 1 is used.
            if (cycleLongTermChartOptionMenu.MenuItems[0].Checked)
            {
                RefreshCharts(mChargeCycleShortTermChart, mChargeCycleLongTermChart, 0);
            }
            else
            {
                RefreshCharts(mChargeCycleShortTermChart, mChargeCycleLongTermChart, 1);
            }

            // Item1 = true marks each bound as unset. There is one Y entry per axis of the
            // short-term chart, and GetAxesMinMax indexes these entries by each series' Y-axis
            // index.
            Tuple<bool, double> XMin = new Tuple<bool, double>(true, 0.0);
            Tuple<bool, double> XMax = new Tuple<bool, double>(true, 0.0);
            List<Tuple<bool, double>> YMins = new List<Tuple<bool, double>>();
            List<Tuple<bool, double>> YMaxs = new List<Tuple<bool, double>>();
            int yAxisCount = mChargeCycleShortTermChart.ViewXY.YAxes.Count;
            YMins.Clear();
            YMaxs.Clear();
            for (int i = 0; i < yAxisCount; ++i)
            {
                YMins.Add(new Tuple<bool, double>(true, 0.0));
                YMaxs.Add(new Tuple<bool, double>(true, 0.0));
            }

            mChargeCycleLongTermChart.BeginUpdate();
            mChargeCycleShortTermChart.BeginUpdate();
            foreach (Arction.LightningChartUltimate.SeriesXY.PointLineSeries pls in mChargeCycleLongTermChart.ViewXY.PointLineSeries)
            {
                pls.Visible = true;
            }
            foreach (Arction.LightningChartUltimate.SeriesXY.PointLineSeries pls in mChargeCycleShortTermChart.ViewXY.PointLineSeries)
            {
                pls.Visible = true;
                var xMinMax = GetAxesMinMax(pls, XMin, XMax, YMins, YMaxs);
                XMin = xMinMax.Item1;
                XMax = xMinMax.Item2;
            }

            // The axes change only when some series reported an X extent; otherwise the previous
            // ranges stay.
            if (!XMin.Item1 && !XMax.Item1)
            {
                //long term chart

                // Give X-Axis gaps of 10% on either side.
                double w = (XMax.Item2 - XMin.Item2) / 10;
                // With X running from 0 to 100, w is 10, and both charts show -10 to 110.
                double left = XMin.Item2 - w;
                double right = XMax.Item2 + w;

                // The long-term band is stretched across the whole padded range and begins at its
                // left edge.
                this.mChargeCycleLongTermChart.ViewXY.Bands[0].MaxLimit = right;
                this.mChargeCycleLongTermChart.ViewXY.Bands[0].MinLimit = left;
                this.mChargeCycleShortTermChart.ViewXY.XAxes[0].SetRange(left, right);
                this.mChargeCycleLongTermChart.ViewXY.XAxes[0].SetRange(left, right);
                this.mChargeCycleLongTermChart.ViewXY.Bands[0].ValueBegin = left;
            }

            for (int i = 0; i < yAxisCount; ++i)
            {
                if (!YMins[i].Item1 && !YMaxs[i].Item1)
                {
                    //long term chart
                    double lower = YMins[i].Item2;
                    double higher = YMaxs[i].Item2;
                    // A flat series would give a zero-height range, so the range is widened by one
                    // on each side: 5 to 5 becomes 4 to 6.
                    if (higher == lower)
                    {
                        --lower;
                        ++higher;
                    }
                    this.mChargeCycleLongTermChart.ViewXY.YAxes[i].SetRange(lower, higher);
                    this.mChargeCycleShortTermChart.ViewXY.YAxes[i].SetRange(lower, higher);
                }
            }

            // Hands the per-axis Y minima, together with the short-term chart's constant lines, to
            // assignConstantLineValue.
            assignConstantLineValue(YMins, this.mChargeCycleShortTermChart.ViewXY.ConstantLines);

            mChargeCycleShortTermChart.EndUpdate();

            //long term chart
            mChargeCycleLongTermChart.EndUpdate();
        }

        /// <summary>
        /// The timer is stopped before the USB check starts, so each start gives one tick. That
        /// keeps a later tick from calling RunWorkerAsync while the worker may still be busy, which
        /// BackgroundWorker rejects with an exception. Nothing runs when the worker hasn't been
        /// created.
        /// </summary>
        private void timDriveUpdater_Tick(object sender, EventArgs e)
        {
            timDriveUpdater.Stop();
            if (CheckForUSB != null)
            {
                CheckForUSB.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Renames the fleet in the database, then moves its pending USB imports to the new name.
        /// If the new name already has pending imports, the old list is appended to them; otherwise
        /// the old list object itself is moved under the new key. In both cases the old key is
        /// removed before the list box is rebuilt.
        /// </summary>
        public void RenameFleet(string oldFleetName, string newFleetName)
        {
            // Update database
            ChargerDataHandler.SQLiteDatabaseWrapper.UpdateFleet(cnn, oldFleetName, newFleetName);

            // Update FleetImportVec
            if (newChargerUSBImportVec.ContainsKey(oldFleetName))
            {
                if (newChargerUSBImportVec.ContainsKey(newFleetName))
                {
                    newChargerUSBImportVec[newFleetName].AddRange(newChargerUSBImportVec[oldFleetName]);
                }
                else
                {
                    newChargerUSBImportVec[newFleetName] = newChargerUSBImportVec[oldFleetName];
                }
                newChargerUSBImportVec.Remove(oldFleetName);
            }

            // Redraw ListBox
            InitializeChargerListBox();
        }

        /// <summary>
        /// Inserts the fleet into the database, then rebuilds the charger list box so the new fleet
        /// appears.
        /// </summary>
        public void AddFleet(string fleetName)
        {
            ChargerDataHandler.SQLiteDatabaseWrapper.InsertFleet(cnn, fleetName);

            InitializeChargerListBox();
        }

        #region Data Analysis Methods
        /// <summary>
        /// Computes one average of the field per serial number, or per serial number and algorithm
        /// ID when includeAlgoId is set. Each average is compared with the mean and standard
        /// deviation of all averages sharing its Algo ID, and any more than stdAway deviations away
        /// is labelled High or Low Average in Problems. Without includeAlgoId every row gets Algo
        /// ID -1, so all chargers form one group.
        /// </summary>
        private DataTable AnalyzeOddChargeCycleData(string dataFieldBriefName, int stdAway, bool includeAlgoId)
        {
            // get full name
            string dataFieldFullName = dataFieldBriefName;
            // A brief name with no field definition is also used as the display name.
            if (sDataRecordMetaData.GetFieldDefWithBriefName(dataFieldBriefName) != null)
            {
                dataFieldFullName = sDataRecordMetaData.GetFieldDefWithBriefName(dataFieldBriefName).fullName;
            }


            DataTable data = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).DefaultView.ToTable();
            // get distinct serial numbers and algo id
            DataTable distinctTable = null;
            if (includeAlgoId)
            {
                distinctTable = data.DefaultView.ToTable(true, new string[] { "SerialNum", "AlgoID" });
            }
            else
            {
                distinctTable = data.DefaultView.ToTable(true, new string[] { "SerialNum" });
            }

            DataTable aveTable = new DataTable();
            aveTable.Columns.Add("Serial Number", typeof(string));
            aveTable.Columns.Add("Algo ID", typeof(int));
            aveTable.Columns.Add("Problems", typeof(string));
            aveTable.Columns.Add("Criteria Average", typeof(double));
            aveTable.Columns["Criteria Average"].AllowDBNull = true;
            foreach (DataRow whichSNRow in distinctTable.Rows)
            {
                string serialNum = whichSNRow["SerialNum"].ToString();
                // Rows with an empty serial number, or an empty algorithm ID when grouping by it,
                // are skipped.
                if ((includeAlgoId && serialNum.Length > 0 && whichSNRow["AlgoID"].ToString().Length > 0) ||
                    (!includeAlgoId && serialNum.Length > 0))
                {
                    int algoId;
                    // -1 stands in both when AlgoID isn't a grouping column and when its text
                    // doesn't parse.
                    if (!whichSNRow.Table.Columns.Contains("AlgoID") || !int.TryParse(whichSNRow["AlgoID"].ToString(), out algoId))
                    {
                        algoId = -1;
                    }

                    object colAverageObjOp = null;

                    //Special Case
                    if (dataFieldBriefName.StartsWith("CUM", true, null))
                    {
                        // The parameter stays upper-cased for the chargers that follow, and it
                        // still starts with "CUM", so they take this branch too.
                        dataFieldBriefName = dataFieldBriefName.ToUpper();
                        if (serialNumToNVSData.ContainsKey(serialNum))
                        {
                            Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>> displayFields = ChargerDataHandler.InputConditioner.GetNVSFieldValueToDisplay(serialNumToNVSData[serialNum], serialNumToIsCobs[serialNum], SupportFolderPath);
                            // The value is taken from the charger's NVS display fields only when
                            // Item3 of the entry is true. Chargers without NVS data keep a null
                            // average, which is never flagged.
                            if (displayFields.ContainsKey(dataFieldBriefName) && displayFields[dataFieldBriefName].Item3)
                            {
                                colAverageObjOp = displayFields[dataFieldBriefName].Item2;
                            }
                        }
                    }
                    else if (dataFieldBriefName.Contains("Derate"))
                    {
                        // Derate fields use the fraction of the charger's cycles whose derate text
                        // isn't "None": 3 derated cycles out of 12 give 0.25. This filter uses the
                        // serial number only, even when grouping by algorithm ID.
                        int total = data.Select("SerialNum = '" + serialNum + "'").Length;
                        if (total > 0)
                        {
                            int derateCount = data.Select("SerialNum = '" + serialNum + "' AND [" + dataFieldBriefName + "] <> 'None'").Length;
                            colAverageObjOp = ((double)derateCount) / total;
                        }
                    }
                    else//normal case
                    {
                        string filterString = "";
                        foreach (DataColumn col in distinctTable.Columns)
                        {
                            // Builds one equality test per grouping column, such as " [SerialNum]
                            // = 'X' AND [AlgoID] = '5' AND".
                            filterString += " [" + col.ColumnName + "] = '" + whichSNRow[col.ColumnName] + "' AND";
                        }

                        if (dataFieldFullName.ToLower().Contains("temp"))
                        {
                            // For fields whose full name contains "temp", rows holding -40 are
                            // left out of the average.
                            filterString += " [" + dataFieldBriefName + "] <> '-40' AND";
                        }

                        // Drops the trailing "AND", leaving a trailing space that the filter
                        // tolerates.
                        filterString = filterString.Remove(filterString.Length - 3, 3);
                        // Avg gives DBNull when no row matches or every value is null, and the row
                        // then keeps an empty average.
                        colAverageObjOp = data.Compute("Avg([" + dataFieldBriefName + "])", filterString);
                    }

                    aveTable.Rows.Add(new object[] { serialNum, algoId, "", colAverageObjOp });
                }
            }

            Dictionary<int, Tuple<double, double>> algoIdToAveStd = new Dictionary<int, Tuple<double, double>>();
            // The groups are the distinct Algo IDs among the computed averages.
            distinctTable = aveTable.DefaultView.ToTable(true, new string[] { "Algo ID" });
            foreach (DataRow row in distinctTable.Rows)
            {
                string filterString = ("[Algo ID] = " + row["Algo ID"]) ?? "";
                double averageNum = 0;
                double standardDeviation = 0;

                // Both Avg and StDev must parse before a group is stored. A group with only one
                // charger gets no StDev number, so it is left out of algoIdToAveStd and its
                // charger is not flagged.
                if (double.TryParse(aveTable.Compute("Avg([Criteria Average])", filterString).ToString(), out averageNum) &&
                    double.TryParse(aveTable.Compute("StDev([Criteria Average])", filterString).ToString(), out standardDeviation))
                {
                    algoIdToAveStd.Add(Convert.ToInt32(row["Algo ID"]), new Tuple<double, double>(averageNum, standardDeviation));
                }
            }

            foreach (DataRow whichSNRow in aveTable.Rows)
            {
                int algoId = Convert.ToInt32(whichSNRow["Algo ID"]);
                // DBNull averages read as "" and are skipped, as are rows whose group has no
                // statistics.
                if (whichSNRow["Criteria Average"].ToString() != "" && algoIdToAveStd.ContainsKey(algoId))
                {
                    double averageNum = algoIdToAveStd[algoId].Item1;
                    double standardDeviation = algoIdToAveStd[algoId].Item2;
                    double criteria = Convert.ToDouble(whichSNRow["Criteria Average"]);
                    whichSNRow["Criteria Average"] = criteria.ToString("0.##");
                    // With a group average of 50, a deviation of 5 and stdAway = 2, averages above
                    // 60 are High and averages below 40 are Low.
                    if (criteria > averageNum + stdAway * standardDeviation)
                    {
                        whichSNRow["Problems"] = "High Average " + dataFieldFullName;
                    }
                    else if (criteria < averageNum - stdAway * standardDeviation)
                    {
                        whichSNRow["Problems"] = "Low Average " + dataFieldFullName;
                    }
                }
            }

            return aveTable;
        }

        /// <summary>
        /// Finds each charger's share of finished cycles (those not In Progress) that ended
        /// Interrupted. For chargers whose share is more than stdAway deviations from the mean over
        /// all chargers, it splits their interrupted cycles by the stage they stopped in. Each
        /// stage column holds the percent of that charger's finished cycles interrupted in that
        /// stage, as text with up to two decimals.
        /// </summary>
        private DataTable AnalyzeInterruptedCount(string[] stages, int stdAway)
        {
            DataTable distinctInterruptedPercentageTable = new DataTable();
            distinctInterruptedPercentageTable.Columns.Add("Serial Number", typeof(string));
            distinctInterruptedPercentageTable.Columns.Add("Percentage", typeof(double));
            distinctInterruptedPercentageTable.Columns.Add("Interrupted", typeof(int));
            distinctInterruptedPercentageTable.Columns.Add("Total", typeof(int));

            DataTable data = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).DefaultView.ToTable();
            foreach (DataRow whichSNRow in data.DefaultView.ToTable(true, new string[] { "SerialNum" }).Rows)
            {
                // Chargers with no finished cycles are left out entirely, which also avoids a
                // division by zero.
                int totalCount = data.Select("SerialNum='" + whichSNRow["SerialNum"] + "' AND TermStatus <> 'In Progress'").Length;
                if (totalCount > 0)
                {
                    // interruptedCount is a double, so the division below is not integer division:
                    // 3 interrupted out of 12 gives 25.
                    double interruptedCount = Convert.ToInt32(data.Compute("count(CycleId)", "SerialNum='" + whichSNRow["SerialNum"] + "' AND TermStatus = 'Interrupted'"));
                    distinctInterruptedPercentageTable.Rows.Add(new object[] { whichSNRow["SerialNum"], interruptedCount / totalCount * 100, interruptedCount, totalCount });
                }
            }

            // Compute gives no number for fewer than two chargers (StDev) or none (Avg); as in
            // AnalyzeOddChargeCycleData, TryParse then leaves 0 and no charger is flagged.
            double standardDeviation, averageNum;
            double.TryParse(distinctInterruptedPercentageTable.Compute("StDev(Percentage)", "").ToString(), out standardDeviation);
            double.TryParse(distinctInterruptedPercentageTable.Compute("Avg(Percentage)", "").ToString(), out averageNum);

            DataTable problemTable = new DataTable();
            problemTable.Columns.Add("Serial Number", typeof(string));
            problemTable.Columns.Add("Interrupted Charges / Total Charges", typeof(string));
            foreach (string stage in stages)
            {
                problemTable.Columns.Add(stage, typeof(double));
            }

            foreach (DataRow whichSNRow in distinctInterruptedPercentageTable.Rows)
            {
                double percentage = Convert.ToDouble(whichSNRow["Percentage"]);
                // A share on either side of the band is flagged.
                if (percentage > averageNum + stdAway * standardDeviation || percentage < averageNum - stdAway * standardDeviation)
                {
                    int interrupted = Convert.ToInt32(whichSNRow["Interrupted"]);
                    int total = Convert.ToInt32(whichSNRow["Total"]);
                    DataRow[] interruptedRows = data.Select("SerialNum='" + whichSNRow["Serial Number"] + "' AND TermStatus = 'Interrupted'");
                    // The row starts with the serial number, text such as "3/12", and zeros for
                    // the stage counts.
                    problemTable.Rows.Add(new object[] { whichSNRow["Serial Number"], interrupted + "/" + total, 0, 0, 0, 0, 0, 0, 0 });
                    foreach (DataRow interruptedRow in interruptedRows)
                    {
                        string statusCumulative = interruptedRow["StatusCumulative"].ToString();
                        string interruptedStage;
                        // Without a '|', the first stage is used; otherwise the second-to-last
                        // token is taken, so "A|B|" splits into "A", "B" and "" and gives "B". The
                        // token must match one of the stage columns.
                        if (!statusCumulative.Contains('|'))
                        {
                            interruptedStage = stages[0];
                        }
                        else
                        {
                            string[] tokens = statusCumulative.Split('|');
                            interruptedStage = tokens[tokens.Length - 2];
                        }
                        problemTable.Rows[problemTable.Rows.Count - 1][interruptedStage] = Convert.ToDouble(problemTable.Rows[problemTable.Rows.Count - 1][interruptedStage]) + 1;
                    }

                    foreach (string stage in stages)
                    {
                        // Counts are divided by the charger's finished cycles, not by its
                        // interrupted ones, so 2 out of 12 gives "16.67".
                        problemTable.Rows[problemTable.Rows.Count - 1][stage] = (Convert.ToDouble(problemTable.Rows[problemTable.Rows.Count - 1][stage]) / total * 100).ToString("0.##");
                    }
                }
            }
            return problemTable;
        }

        /// <summary>
        /// For each distinct combination of the display columns, fits a least-squares line to
        /// colName against cycle order and reports the slope as an angle in degrees. The x values
        /// are 0, 1, 2 and so on over the rows with a parseable value, in the row order of the
        /// grid's view. Combinations with fewer than two counted values get no row, and a negative
        /// angle means the value falls over the cycles.
        /// </summary>
        private DataTable AnalyzeChargerTrend(string colName, params string[] displayColNames)
        {
            DataTable data = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).DefaultView.ToTable();
            DataTable problemTable = new DataTable();
            foreach (string displayCol in displayColNames)
            {
                problemTable.Columns.Add(displayCol, data.Columns[displayCol].DataType);
            }
            problemTable.Columns.Add("Degree (º)", typeof(double));

            DataTable distinctTable = data.DefaultView.ToTable(true, displayColNames);
            foreach (DataRow whichSNRow in distinctTable.Rows)
            {
                List<string> newRow = new List<string>();
                string exprField = "";
                foreach (string whichCol in displayColNames)
                {
                    string colValue = whichSNRow[whichCol].ToString();
                    if (colValue.Length == 0)
                    {
                        // An empty value in any display column replaces the whole filter with one
                        // comparing the first column to 'nothing', so the combination is matched
                        // only by rows holding that text and is otherwise skipped.
                        exprField = " [" + displayColNames[0] + "] = 'nothing' AND";
                        break;
                    }
                    exprField += " [" + whichCol + "] = '" + colValue + "' AND";
                    newRow.Add(colValue);
                }
                exprField = exprField.Remove(exprField.Length - 3, 3);
                DataRow[] rows = data.Select(exprField);
                if (rows.Length != 0)
                {
                    DataTable selectedData = rows.CopyToDataTable();
                    double count;
                    double average;
                    if (double.TryParse(selectedData.Compute("Count([" + colName + "])", "").ToString(), out count) &&
                        double.TryParse(selectedData.Compute("Avg([" + colName + "])", "").ToString(), out average) && count >= 2)
                    {
                        // (count − 1)·count/2 is the sum 0 + 1 + … + (count − 1), so dividing by
                        // count gives the mean x; 4 values give 1.5. This matches the x values
                        // below only when every counted value parses, since x advances on parsed
                        // rows only.
                        double xAverage = (count - 1) * count / 2 / count;
                        double topSummation = 0;
                        double bottomSummation = 0;
                        double x = 0;
                        foreach (DataRow cycleRow in selectedData.Rows)
                        {
                            double y;
                            if (double.TryParse(cycleRow[colName].ToString(), out y))
                            {
                                topSummation += (x - xAverage) * (y - average);
                                bottomSummation += Math.Pow(x - xAverage, 2);
                                ++x;
                            }
                        }
                        // For values 10, 20 and 30, the average is 20 and xAverage is 1, giving a
                        // top sum of 20 and a bottom sum of 2. The slope is 10, and atan(10) is
                        // about 84.29°.
                        double degree = Math.Atan(topSummation / bottomSummation) * 180 / Math.PI;
                        newRow.Add(degree.ToString("0.##"));

                        problemTable.Rows.Add(newRow.ToArray());
                    }
                }
            }

            return problemTable;
        }

        /// <summary>
        /// Counts how many distinct rows of the visible cycle data share each software combination.
        /// The columns other than SerialNum are joined with " &amp; ", and blank values are
        /// dropped. Listing SerialNum in colNames makes each charger count once per distinct
        /// combination. The result is sorted by count ascending, then by version text descending.
        /// </summary>
        private DataTable SoftwareCount(string displayName, params string[] colNames)
        {
            List<string> newColNames = new List<string>(colNames);
            newColNames.Remove("SerialNum");

            DataView data = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).DefaultView;

            Dictionary<string, int> swVerDic = new Dictionary<string, int>();
            foreach (DataRow whichSNRow in data.ToTable(true, colNames).Rows)
            {
                string swVersion = "";
                foreach (string whichCol in newColNames)
                {
                    string whichSW = whichSNRow[whichCol].ToString();
                    if (whichSW.Trim() != "")
                    {
                        swVersion += whichSW + " & ";
                    }
                }

                // A row whose columns are all blank is counted under the empty string.
                if (swVersion.EndsWith(" & "))
                {
                    swVersion = swVersion.Remove(swVersion.Length - 3, 3);
                }

                if (!swVerDic.ContainsKey(swVersion))
                {
                    swVerDic.Add(swVersion, 0);
                }
                ++swVerDic[swVersion];
            }

            string colName = "";
            foreach (string name in newColNames)
            {
                colName += name + " & ";
            }
            // Needs at least one column besides SerialNum; with ("SerialNum", "Software Version"),
            // the header is "Software Version".
            colName = colName.Remove(colName.Length - 3, 3);

            DataTable problemTable = new DataTable();
            problemTable.Columns.Add(colName, typeof(string));
            problemTable.Columns.Add(displayName, typeof(int));
            problemTable.DefaultView.Sort = "[" + displayName + "], [" + colName + "] DESC";

            foreach (string key in swVerDic.Keys)
            {
                problemTable.Rows.Add(new object[] { key, swVerDic[key] });
            }

            // ToTable copies the rows in the view's sorted order, so the sort takes effect in the
            // returned table.
            return problemTable.DefaultView.ToTable();
        }

        /// <summary>
        /// Writes an HTML report on the charge cycles of the checked chargers to the report
        /// folder: chargers whose averages stand out (with histograms), chargers with unusually
        /// many interrupted charges by stage, trends, and the software versions in use.
        /// </summary>
        private void generateChargerHTMLSummary()
        {
            // The as-cast gives null when the grid's source isn't a DataTable, and that case is
            // handled like an empty view.
            DataTable cycleTable = mChargerCycleSummaryListDataGridView.DataSource as DataTable;
            if (cycleTable == null || cycleTable.DefaultView.Count == 0)
            {
                MessageBox.Show("There are no charge cycles to analyze. Check the chargers to include first.", "Analyze Chargers");
                return;
            }
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(reportFolderPath);
            // The name carries the time of the run down to the second, so each run writes its own
            // files.
            string reportName = "ChargerAnalysis_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            StringBuilder html = new StringBuilder("<html><head><title>Charger Analysis</title></head><body><h1>Charger Analysis</h1>");

            // The tally graphs' fields, each with the width of its histogram bins.
            foreach (Tuple<string, int> field in new[] { Tuple.Create("AmpHrs", 10), Tuple.Create("ChDur", 1), Tuple.Create("BattTmpMax", 5) })
            {
                // Chargers are flagged at 2 deviations, grouped by algorithm ID, and the second
                // tuple item is passed as the histogram's bin width.
                DataTable oddTable = AnalyzeOddChargeCycleData(field.Item1, 2, true);
                string imageName = reportName + "_" + field.Item1 + ".png";
                html.Append("<h2>Average " + field.Item1 + "</h2>");
                if (createHistogramImage(oddTable, field.Item1, field.Item2, Path.Combine(reportFolderPath, imageName)))
                {
                    // The image is linked only when createHistogramImage returns true. The src is
                    // the bare file name, so it resolves next to the HTML file.
                    html.Append("<img src=\"" + imageName + "\"/>");
                }
                html.Append(DataTableToHTML(oddTable));
            }

            // The stages are the bits of the cycle progress, named as the charge cycle table shows them.
            string[] stages = sDataRecordMetaData.GetFieldDefWithBriefName("StatusCumulative").mBitFieldToBitFieldBriefName.Values
                .Select(bit => bit.Replace("LT80", "Bulk").Replace("GT80", "Abs").Replace("FIN", "Fin").Replace("COMPL", "Compl")).ToArray();
            html.Append("<h2>Interrupted Charges by Stage (%)</h2>").Append(DataTableToHTML(AnalyzeInterruptedCount(stages, 2)));
            html.Append("<h2>Amp-Hours Returned Trend</h2>").Append(DataTableToHTML(AnalyzeChargerTrend("AmpHrs", "SerialNum", "AlgoID")));
            html.Append("<h2>Software Versions</h2>").Append(DataTableToHTML(SoftwareCount("Chargers", "SerialNum", "Software Version")));
            html.Append("</body></html>");

            string reportPath = Path.Combine(reportFolderPath, reportName + ".html");
            File.WriteAllText(reportPath, html.ToString());
            MessageBox.Show("The report was written to " + reportPath, "Analyze Chargers");
        }

        /// <summary>
        /// Renders one HTML table with a header row of column names, HTML-encoding every header and
        /// cell; DBNull cells come out empty.
        /// </summary>
        private static string DataTableToHTML(DataTable table)
        {
            StringBuilder html = new StringBuilder("<table border=\"1\"><tr>");
            foreach (DataColumn column in table.Columns)
            {
                html.Append("<th>" + System.Web.HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
            }
            html.Append("</tr>");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (object cell in row.ItemArray)
                {
                    html.Append("<td>" + System.Web.HttpUtility.HtmlEncode(cell.ToString()) + "</td>");
                }
                html.Append("</tr>");
            }
            return html.Append("</table>").ToString();
        }
        #endregion
    }
}
