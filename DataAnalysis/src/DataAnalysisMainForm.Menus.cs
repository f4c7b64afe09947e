/*
 * Menu, mouse and close handlers for the charger analysis window. Clicks on the charger and fleet
 * check-box lists change what is checked, either in the database or in the in-memory
 * newChargerUSBImportVec map of fleet name to serial numbers. The lists are then rebuilt through
 * InitializeChargerListBox or RefreshChargerListBox and followed by ChargerSelectionChanged. The
 * refreshStack field nests batch updates: only the outermost handler suspends form layout and
 * later resumes it and restores the cursor. Graph handlers gather the checked items of
 * chargeCycleGraphMenu and redraw the short-term and long-term cycle charts, or shift their series
 * in x so they share a start or an end.
 */
using ChargerDataHandler;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Annotations;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.SeriesXY;
using IDATUI;
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using Timer = System.Timers.Timer;

namespace DataAnalysis
{
    public partial class DataAnalysisMainForm : Form
    {
        #region Event Handlers

        #region Menu Item Click Handlers

        #region File Menu Click Handlers

        /// <summary>
        /// Adds or removes an "Ave" + item.Name column in the charger summary grid, depending on
        /// whether the clicked item is currently unchecked. The column name doubles as the column
        /// name of the cycle summary table, so it must exist there for the avg() expression to
        /// compute.
        /// </summary>
        private void columnMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;

            string name = item.Name;
            string averageColumnName = "Ave" + name;

            ChargerSummaryDataGridView.SuspendLayout();
            if (!item.Checked)
            {
                // Each charger row gets the mean of that column over its own cycle rows in the
                // cycle summary table.
                System.Data.DataColumn column = new System.Data.DataColumn(averageColumnName, typeof(double));
                ((DataTable)ChargerSummaryDataGridView.DataSource).Columns.Add(column);
                ChargerSummaryDataGridView.Columns[averageColumnName].HeaderText = "Average " + item.Text;

                foreach (DataRow row in ((DataTable)ChargerSummaryDataGridView.DataSource).Rows)
                {
                    // Apostrophes in the serial are doubled so the filter literal stays valid,
                    // e.g. O'B becomes SerialNum = 'O''B'. When no cycle row matches, Compute
                    // returns DBNull, whose string is empty, which the next branch turns into 0.
                    string averageVal = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Compute("avg(" + name + ")", "SerialNum = '" + row["SerialNum"].ToString().Replace("'", "''") + "'").ToString();

                    // The mean is rounded to one or two decimals as text, e.g. 3.14159 gives
                    // "3.14" and 2.0 gives "2.0", and the double column converts the text back on
                    // assignment.
                    if (averageVal.Length > 0)
                        row[averageColumnName] = double.Parse(averageVal).ToString("0.0#"); // set row value in the average column to the chargers average value
                    else
                        row[averageColumnName] = "0";
                }
            }
            else
            {
                ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.Sort = "[Sort] DESC";
                // Before this, the view is reordered by the Sort column so it no longer orders by
                // the column that is about to go. The grid column is dropped before the table
                // column it is bound to.
                ChargerSummaryDataGridView.Columns.Remove(averageColumnName);
                ((DataTable)ChargerSummaryDataGridView.DataSource).Columns.Remove(averageColumnName);
            }
            ChargerSummaryDataGridView.ResumeLayout();

            // Row colours are reapplied after any column change, since adding or removing a column
            // can change the row order.
            ChangeChargerSummaryRowColor();
        }
        /// <summary>
        /// Puts the charger summary back in its default order, descending by the Sort column, and
        /// recolours the rows for that order.
        /// </summary>
        private void unsort_Click(object sender, EventArgs e)
        {
            ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.Sort = "[Sort] DESC";
            ChangeChargerSummaryRowColor();
        }

        private void ChargerSummaryDataGridView_Sorted(object sender, EventArgs e)
        {
            ChangeChargerSummaryRowColor();
        }

        /// <summary>
        /// A sorted column that has no auto-size mode switches to fitting all cells, so the sorted
        /// values show in full; colours are then reapplied for the new order.
        /// </summary>
        private void mChargerCycleSummaryListDataGridView_Sorted(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;

            if (dgv.SortedColumn.AutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                dgv.SortedColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            ChangeChargeCycleSummaryRowColor();
        }

        /// <summary>
        /// A right click on a data row selects that row and opens a menu for it. The header row has
        /// index -1 and is skipped, as is any row with an empty CId.
        /// </summary>
        private void mChargerCycleSummaryListDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                DataGridView dgv = sender as DataGridView;
                string recordID = dgv.Rows[e.RowIndex].Cells["CId"].FormattedValue.ToString();
                if (recordID == "")
                    return;

                dgv.Rows[e.RowIndex].Selected = true;
                string serialNum = dgv.Rows[e.RowIndex].Cells["SerialNum"].FormattedValue.ToString();
                string cycleId = dgv.Rows[e.RowIndex].Cells["CycleId"].FormattedValue.ToString();
                ContextMenu chargerSummaryCellContextMenu = new ContextMenu();

                MenuItem singleChargerSummaryDisplay = new MenuItem("Display Charge Cycle Summary for " + serialNum + ", CycleID: " + cycleId);
                // The menu item's Name carries the row's CId so its click handler can tell which
                // cycle record was chosen.
                singleChargerSummaryDisplay.Name = recordID;
                singleChargerSummaryDisplay.Click += new EventHandler(OnDisplayChargeCycleSummaryMenuItemClick);
                chargerSummaryCellContextMenu.MenuItems.Add(singleChargerSummaryDisplay);

                // A charger summary entry is offered only when NVS data is held for this serial;
                // otherwise a plain item with no click handler is shown in its place.
                if (serialNumToNVSData.ContainsKey(serialNum))
                {
                    MenuItem chargerSummaryMenu = new MenuItem("Display Charger Summary for " + serialNum);
                    // The serial number rides in the item's Name for
                    // OnDisplayChargerSummaryMenuItemClick.
                    chargerSummaryMenu.Name = serialNum;
                    chargerSummaryMenu.Click += new EventHandler(OnDisplayChargerSummaryMenuItemClick);
                    chargerSummaryCellContextMenu.MenuItems.Add(chargerSummaryMenu);
                }
                else
                    chargerSummaryCellContextMenu.MenuItems.Add(new MenuItem("No Charger Summary for " + serialNum));


                MenuItem exportChargerCycleSummaryToCSV = new MenuItem("Export Charge Cycle Summary to CSV");
                exportChargerCycleSummaryToCSV.Click += new EventHandler(OnExportAllChargeCycleSummaryMenuItemClick);
                chargerSummaryCellContextMenu.MenuItems.Add(exportChargerCycleSummaryToCSV);

                MenuItem exportDataToCSVMenu = new MenuItem("Export Curves from this Charge Cycle Summary to CSV");
                exportDataToCSVMenu.Click += new EventHandler(OnExportCurveDataToCSV);
                chargerSummaryCellContextMenu.MenuItems.Add(exportDataToCSVMenu);

                // The cursor's screen position is turned into grid coordinates so the menu opens
                // at the pointer.
                Point pointerLocation = mChargerCycleSummaryListDataGridView.PointToClient(Cursor.Position);
                chargerSummaryCellContextMenu.Show(mChargerCycleSummaryListDataGridView, pointerLocation);
            }
        }

        private void OnAnalyzeChargersClick(object sender, EventArgs e)
        {
            generateChargerHTMLSummary();
        }

        /// <summary>
        /// Unchecks every graph menu item and empties the groups behind the cycle charts before
        /// redrawing. The five collections are indexed in parallel, so each must hold at least
        /// mReturnedGraphGroups.Count entries.
        /// </summary>
        private void OnClearAllCycleGraphMenuItemClick(object sender, EventArgs e)
        {
            foreach (MenuItem mi in chargeCycleGraphMenu.MenuItems)
                mi.Checked = false;

            for (int x = 0; x < mReturnedGraphGroups.Count; x++)
            {
                mReturnedGraphGroups[x].Clear();
                sPLSTitles[x].Clear();
                sYLabels[x].Clear();
                mReturnedGroupSerialNums[x].Clear();
                sDatabaseColumnName[x].Clear();
            }

            // The series-to-serial lookup is cleared too, so it cannot point at series that the
            // redraw drops.
            sPointLineSeriesToSerialNumLookup.Clear();
            RedrawChargeCycleChart();
        }
        /// <summary>
        /// Flips the clicked graph item's check mark and rebuilds both cycle charts from the items
        /// that are checked now.
        /// </summary>
        private void OnChargeCycleGraphMenuItemClick(object sender, EventArgs e)
        {
            (sender as MenuItem).Checked = !(sender as MenuItem).Checked;
            RefreshChargeCycleGraph();
        }

        /// <summary>
        /// Builds the list of checked graph items and their axis labels, then queries the data for
        /// them and redraws. The integer passed to the query is 0 when the first option of the
        /// long-term chart menu is checked and 1 otherwise.
        /// </summary>
        private void RefreshChargeCycleGraph()
        {
            List<string> serialNums = new List<string>();
            List<Tuple<string, string>> yAxesLabel = new List<Tuple<string, string>>();
            foreach (MenuItem mi in chargeCycleGraphMenu.MenuItems)
            {
                if (mi.Checked)
                {
                    // The item's Name is what goes into the serialNums list passed to the query.
                    string mId = mi.Name;
                    // Units come from the first matching word in the item text, tested in a fixed
                    // order: "Energy", "Vol", "Curr", "Time", "Duration", "Temp". Text with none
                    // of them gets an empty unit, and "Voltage Time" gets (V) because "Vol" is
                    // tested before "Time".
                    string units = "";
                    if (mi.Text.Contains("Energy"))
                        units = "(Wh)";
                    else if (mi.Text.Contains("Vol"))
                        units = "(V)";
                    else if (mi.Text.Contains("Curr"))
                        units = "(A)";
                    else if (mi.Text.Contains("Time"))
                        units = "(s)";
                    else if (mi.Text.Contains("Duration"))
                        units = "(hrs)";
                    else if (mi.Text.Contains("Temp"))
                        units = "(℃)";
                    serialNums.Add(mId);
                    yAxesLabel.Add(new Tuple<string, string>(mi.Text, units));
                }
            }

            if (this.cycleLongTermChartOptionMenu.MenuItems[0].Checked)
                QueryDataTableForGraphs(serialNums, yAxesLabel, 0);
            else
                QueryDataTableForGraphs(serialNums, yAxesLabel, 1);
            RedrawChargeCycleChart();
        }

        /// <summary>
        /// The option menu opens on a right click over the long-term chart, and only while the
        /// short-term chart holds at least one series.
        /// </summary>
        private void OnChargeCycleLongTermChart_MouseClick(object sender, MouseEventArgs e)
        {
            // only Right Button is generating the context menu
            if (e.Button == MouseButtons.Right && mChargeCycleShortTermChart.ViewXY.PointLineSeries.Count > 0)
            {
                Point pointerLocation = mChargeCycleLongTermChart.PointToClient(Cursor.Position);
                this.cycleLongTermChartOptionMenu.Show(mChargeCycleLongTermChart, pointerLocation);
            }
        }

        /// <summary>
        /// Redrawing rebuilds both charts from the stored groups, which undoes any left or right
        /// alignment.
        /// </summary>
        private void OnRestoreChargeCycleGraphClick(object sender, EventArgs e)
        {
            this.RedrawChargeCycleChart();
        }

        /// <summary>
        /// Aligns the series of each chart to a common start at x = 0. Both charts are handled
        /// independently, and each sets its x axis to 0 through the largest shifted value among its
        /// visible series.
        /// </summary>
        private void OnAlignGraphLeftClick(object sender, EventArgs e)
        {
            List<LightningChartUltimate> charts = new List<LightningChartUltimate>();
            charts.Add(mChargeCycleShortTermChart);
            charts.Add(mChargeCycleLongTermChart);
            foreach (LightningChartUltimate chart in charts)
            {
                chart.BeginUpdate();
                // Reset for each chart; if no series in it is visible, the axis range becomes 0 to
                // 0.
                double maxXVal = 0;
                foreach (PointLineSeries pls in chart.ViewXY.PointLineSeries)
                {
                    double[] xValues = pls.GetXValues();
                    if (pls.Visible && xValues.Length > 0)
                    {
                        double firstVal = xValues.First();
                        for (int i = 0; i < xValues.Length; i++)
                        {
                            // Each visible series is shifted so its first point sits at x = 0, e.g.
                            // points 100, 250, 400 become 0, 150, 300, and maxXVal ends at the
                            // largest shifted value of all.
                            double xVal = xValues[i] - firstVal;
                            if (xVal > maxXVal)
                                maxXVal = xVal;
                            pls.SetXValue(i, xVal);
                        }
                    }
                }

                // As a redraw does, the long-term band's limits and values span the new range,
                // so that its range handler keeps it.
                if (chart == mChargeCycleLongTermChart)
                {
                    chart.ViewXY.Bands[0].MinLimit = 0;
                    chart.ViewXY.Bands[0].MaxLimit = maxXVal;
                    chart.ViewXY.Bands[0].ValueBegin = 0;
                    chart.ViewXY.Bands[0].ValueEnd = maxXVal;
                }
                // The axis is updated between BeginUpdate and EndUpdate so the chart redraws once
                // after all points are moved.
                chart.ViewXY.XAxes[0].SetRange(0, maxXVal);
                chart.EndUpdate();
                chart.Refresh();
            }
        }

        /// <summary>
        /// Aligns the visible series to a common end. Each series is shifted right so that its
        /// largest x value equals the largest x value found among the visible series.
        /// </summary>
        private void OnAlignGraphRightClick(object sender, EventArgs e)
        {
            List<LightningChartUltimate> charts = new List<LightningChartUltimate>();
            charts.Add(mChargeCycleShortTermChart);
            charts.Add(mChargeCycleLongTermChart);
            double minXVal = 0, maxXVal = 0;
            bool isFirst = true, isFirstPoint = true;
            foreach (LightningChartUltimate chart in charts)
            {
                // find maximum exisiting xvalue for use for realigning others
                foreach (PointLineSeries pls in chart.ViewXY.PointLineSeries)
                {
                    SeriesPoint[] points = pls.Points;
                    // For example, series A spans 0 to 500 and B spans 100 to 300, so maxXVal is
                    // 500. A moves by 0 and B moves by 200 to span 300 to 500, and the axis
                    // becomes 0 to 500.
                    double currMin = 0, currMax = 0;
                    if (pls.Visible)
                    {
                        // The first visible series takes its max unconditionally; later ones only
                        // replace maxXVal when their max is larger. Either way GetXMinMax must
                        // succeed. maxXVal carries across both charts, so the second chart is
                        // aligned to the larger of the two ends.
                        if (pls.GetXMinMax(out currMin, out currMax) && (isFirst || currMax > maxXVal))
                        {
                            isFirst = false;
                            maxXVal = currMax;
                        }
                    }
                }

                chart.BeginUpdate();
                // set realignment value
                minXVal = maxXVal;

                foreach (PointLineSeries pls in chart.ViewXY.PointLineSeries)
                {
                    double[] xValues = pls.GetXValues();
                    if (pls.Visible && xValues.Length > 0)
                    {
                        // The shift for this series is the gap between the common end and this
                        // series' own end. It is zero for the series that set maxXVal.
                        double alignmentShift = maxXVal - xValues.Max();
                        for (int i = 0; i < xValues.Length; i++)
                        {
                            double xVal = xValues[i] + alignmentShift;
                            // The first visible point of all series sets minXVal, after which it
                            // only falls, so the axis starts at the earliest shifted point;
                            // isFirstPoint is never reset, so the second chart's minimum can carry
                            // over from the first.
                            if (isFirstPoint || xVal < minXVal)
                            {
                                isFirstPoint = false;
                                minXVal = xVal;
                            }
                            pls.SetXValue(i, xVal);
                        }
                    }
                }

                // If the chart has no visible series with points, this range comes from the values
                // left by the previous chart, or 0 to 0 on the first one.
                chart.ViewXY.XAxes[0].SetRange(minXVal, maxXVal);
                chart.EndUpdate();
            }

            // The band on the long-term chart is set once, after both charts, to the last minimum
            // and maximum computed, so that it covers the aligned span.
            mChargeCycleLongTermChart.ViewXY.Bands[0].ValueBegin = minXVal;
            mChargeCycleLongTermChart.ViewXY.Bands[0].ValueEnd = maxXVal;
        }
        #endregion

        /// <summary>
        /// The view is saved as XML each time the window closes, before the close goes ahead.
        /// </summary>
        private void DataAnalysisMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            generateViewXML();
        }

        /// <summary>
        /// One bin-parsing form instance is reused: if it is already open it is brought to the
        /// front, otherwise it is shown as a modeless child owned by this window.
        /// </summary>
        private void binFileParsingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (binParseFileSelectionForm.Visible)
                binParseFileSelectionForm.Focus();
            else
                binParseFileSelectionForm.Show(this);
        }
        #endregion

        #region Charger Form click handler
        /// <summary>
        /// Modal, so the fleet list can only change after the add-fleet dialog has closed.
        /// </summary>
        private void AddFleetButton_Click(object sender, EventArgs e)
        {
            addFleetForm.ShowDialog(this);
        }

        /// <summary>
        /// Saves a fleet check box's new state to the database, then rebuilds the charger list and
        /// the selection to match.
        /// </summary>
        private void FleetListBox_ItemCheck(object sender, EventArgs e)
        {
            // The check boxes in FleetListBox.Controls are parallel to FleetListBox.Items, so the
            // sender's index among the controls also picks out its fleet name.
            int idx = FleetListBox.Controls.IndexOf(sender as System.Windows.Forms.Control);

            bool suspendLayout = false;
            // Only the outermost handler on refreshStack suspends form layout; nested calls from
            // the refresh just push and pop. Layout resumes and the cursor resets once the stack
            // is empty again.
            if (this.refreshStack.Count == 0)
            {
                suspendLayout = true;
                this.SuspendLayout();
            }
            refreshStack.Push("FleetListItemCheck");
            Cursor.Current = Cursors.WaitCursor;

            // update character check state to database
            string targetFleet = FleetListBox.Items[idx].ToString();
            // The database is updated before the list refresh so RefreshChargerListBox reads the
            // new fleet state.
            ChargerDataHandler.SQLiteDatabaseWrapper.UpdateFleet(cnn, targetFleet, (FleetListBox.Controls[idx] as CheckBox).Checked);
            this.RefreshChargerListBox();
            ChargerSelectionChanged();

            refreshStack.Pop();
            if (this.refreshStack.Count == 0)
            {
                Cursor.Current = Cursors.Default;
                if (suspendLayout)
                    this.ResumeLayout();
            }
        }

        /// <summary>
        /// A right click offers to delete or rename the highlighted fleet. A third item, checking
        /// every charger of the fleet under the pointer, is added only when that fleet's box is
        /// checked.
        /// </summary>
        private void FleetListBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenu m = new ContextMenu();
                m.MenuItems.Add(new MenuItem("Delete selected fleet"));
                m.MenuItems.Add(new MenuItem("Rename selected fleet"));
                m.MenuItems[0].Click += OnDeleteSelectedFleetClick;
                m.MenuItems[1].Click += OnRenameSelectedFleetClick;

                int idx = FleetListBox.IndexFromPoint(e.X, e.Y);
                if (idx >= 0 && idx < FleetListBox.Items.Count)
                    if ((FleetListBox.Controls[idx] as CheckBox).Checked)
                    {
                        // This text is parsed back by OnCheckAllChargersInThisFleetClick, which
                        // strips exactly the "Check All Chargers in " prefix to recover the fleet
                        // name.
                        m.MenuItems.Add(new MenuItem("Check All Chargers in " + FleetListBox.Items[idx]));
                        m.MenuItems[2].Click += OnCheckAllChargersInThisFleetClick;
                    }

                // Set the location of the context menu.
                Point pointerLocation = ChargerListBox.PointToClient(Cursor.Position);
                m.Show(ChargerListBox, pointerLocation);
            }
        }

        /// <summary>
        /// On a left press over an enabled charger box, the index is stored and the click timer
        /// started, then the highlight is cleared. ChargerListBox_MouseUp stops the timer and
        /// toggles the box. Any other button opens the charger context menu.
        /// </summary>
        private void ChargerListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // context menu for Charger Fleet List generation
            ContextMenu m = new ContextMenu();
            Point pointerLocation = ChargerListBox.PointToClient(Cursor.Position);
            // i tracks how many items are in the menu so each handler is attached to the right
            // one. For example, over a highlighted enabled charger two items come first, so the
            // six fixed items sit at indices 2 to 7. Over empty space they sit at 0 to 5.
            int i = 0;
            int idx = ChargerListBox.IndexFromPoint(e.X, e.Y);

            if(e.Button == MouseButtons.Left)
            {
                // only check if the check box is enabled
                if (idx >= 0 && idx < ChargerListBox.Items.Count && (ChargerListBox.Controls[idx] as CheckBox).Enabled)
                {
                    chargerListBoxSelectedIdx = idx;
                    chargerListBoxClickTimer.Enabled = true;
                }
                ChargerListBox.ClearSelected();
            }
            else
            {

                if (idx >= 0 && idx < ChargerListBox.Items.Count && (ChargerListBox.Controls[idx] as CheckBox).Enabled)
                {
                    // when user click on the highlighted items and try to generate the menu, change all the highlighted items status
                    if (this.ChargerListBox.SelectedIndices.Contains(idx))
                    {
                        m.MenuItems.Add(new MenuItem("Check All Highlighted Chargers "));
                        m.MenuItems[i++].Click += OnCheckAllHighlightedChargerClick;
                    }
                    // The serial number is the last word of this text, and
                    // OnCheckOnlyThisChargerClick reads it back from there.
                    m.MenuItems.Add(new MenuItem("Check Only " + ChargerListBox.Items[idx].ToString()));
                    m.MenuItems[i++].Click += OnCheckOnlyThisChargerClick;
                }

                m.MenuItems.Add(new MenuItem("Display all chargers"));
                m.MenuItems.Add(new MenuItem("Hide all chargers"));
                m.MenuItems.Add(new MenuItem("Check all bolded chargers"));
                m.MenuItems.Add(new MenuItem("Assign all checked charger to fleet"));
                m.MenuItems.Add(new MenuItem("Assign all bolded charger to fleet"));
                m.MenuItems.Add(new MenuItem("Delete selected charger"));
                m.MenuItems[i++].Click += OnDisplayAllChargerClick;
                m.MenuItems[i++].Click += OnHideAllChargerClick;
                m.MenuItems[i++].Click += OnCheckAllBoldChargerClick;
                m.MenuItems[i++].Click += OnAssignCheckedChargersToFleetClick;
                m.MenuItems[i++].Click += OnAssignBoldedChargersToFleetClick;
                m.MenuItems[i++].Click += OnDeleteSelectedChargerClick;

                // Set the location of the context menu.
                m.Show(ChargerListBox, pointerLocation);
            }
        }

        /// <summary>
        /// Checks every highlighted charger box, clears the highlight, then updates the selection
        /// once for the whole batch, within the same refreshStack nesting as the other bulk
        /// handlers.
        /// </summary>
        private void OnCheckAllHighlightedChargerClick(object sender, EventArgs e)
        {
            bool suspendLayout = false;
            if (this.refreshStack.Count == 0)
            {
                suspendLayout = true;
                this.SuspendLayout();
            }
            refreshStack.Push("ChangeMultipleCheckBoxsState");
            Cursor.Current = Cursors.WaitCursor;

            ChargerListBox.SuspendLayout();
            // Highlighted boxes are checked even when disabled, unlike the other bulk handlers,
            // which skip disabled boxes.
            foreach (int idx in this.ChargerListBox.SelectedIndices)
                (this.ChargerListBox.Controls[idx] as CheckBox).Checked = true;
            ChargerListBox.ClearSelected();
            ChargerListBox.ResumeLayout();

            ChargerSelectionChanged();

            refreshStack.Pop();
            if (this.refreshStack.Count == 0)
            {
                Cursor.Current = Cursors.Default;
                if (suspendLayout)
                    this.ResumeLayout();
            }
        }
        /// <summary>
        /// Unchecks every enabled charger box and then checks only the named one. Disabled boxes
        /// keep their state.
        /// </summary>
        private void OnCheckOnlyThisChargerClick(object sender, EventArgs e)
        {
            // The serial is the last space-separated word of "Check Only <serial>", so this lookup
            // needs a serial number with no spaces in it.
            var name = (sender as System.Windows.Forms.MenuItem).Text.Split(' ').Last();
            bool suspendLayout = false;
            if (this.refreshStack.Count == 0)
            {
                suspendLayout = true;
                this.SuspendLayout();
            }
            refreshStack.Push("ChangeMultipleCheckBoxsState");
            Cursor.Current = Cursors.WaitCursor;

            ChargerListBox.SuspendLayout();
            foreach (System.Windows.Forms.CheckBox checkBox in ChargerListBox.Controls)
                if(checkBox.Enabled)
                    checkBox.Checked = false;
            (this.ChargerListBox.Controls[this.ChargerListBox.Items.IndexOf(name)] as CheckBox).Checked = true;
            ChargerListBox.ResumeLayout();

            ChargerSelectionChanged();

            refreshStack.Pop();
            if (this.refreshStack.Count == 0)
            {
                Cursor.Current = Cursors.Default;
                if (suspendLayout)
                    this.ResumeLayout();
            }
        }

        private void OnCheckAllBoldChargerClick(object sender, EventArgs e)
        {
            checkAllBoldChargers();
        }

        /// <summary>
        /// Deletes every checked charger after the user confirms a list of their serial numbers.
        /// Each charger's cycle summaries are removed from the database before the charger itself.
        /// </summary>
        private void OnDeleteSelectedChargerClick(object sender, EventArgs e)
        {
            string deleteConfirmationMessage = "The following chargers are about to be deleted.\n";
            List<string> serialnumList = new List<string>();
            foreach (var item in ChargerListBox.Items)
            {
                var idx = ChargerListBox.Items.IndexOf(item);
                if ((ChargerListBox.Controls[idx] as CheckBox).Checked)
                {
                    serialnumList.Add(item.ToString());
                    deleteConfirmationMessage += item.ToString() + Environment.NewLine;
                }
            }

            // Nothing is deleted when no charger is checked or the user cancels; the warning below
            // is shown only for the empty case.
            if (serialnumList.Count > 0 && MessageBox.Show(deleteConfirmationMessage
                    + "\nPress the 'OK' button to confirm.",
                    "Delete Charger",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.OK)
            {
                 
                // Aux DC/DC grid rows are gathered here and removed after the loop, because rows
                // cannot be removed while the grid's Rows are being enumerated.
                List<DataGridViewRow> auxrows = new List<DataGridViewRow>();
                foreach (var serialNum in serialnumList)
                {
                    // A checked charger with no CId entry is skipped without any message.
                    if (serialNumToChargerCId_Fleet.ContainsKey(serialNum) && serialNumToChargerCId_Fleet[serialNum].ContainsKey("CId"))
                    {
                        string uniqueId = serialNumToChargerCId_Fleet[serialNum]["CId"];
                        ChargerDataHandler.SQLiteDatabaseWrapper.DeleteChargeCycleSummary(cnn, uniqueId);
                        ChargerDataHandler.SQLiteDatabaseWrapper.DeleteCharger(cnn, uniqueId);

                        // Fleets that this serial would leave empty are noted and removed after
                        // the key loop, since removing keys while enumerating the dictionary
                        // throws. Changing the value lists inside that loop is allowed.
                        List<string> fleetToRemove = new List<string>();
                        foreach (string fleetName in newChargerUSBImportVec.Keys)
                        {
                            if (newChargerUSBImportVec[fleetName].Contains(serialNum))
                            {
                                // A count of 1 means this serial is the fleet's last member, e.g.
                                // a fleet holding only S1 loses S1 and its key is then dropped.
                                if (newChargerUSBImportVec[fleetName].Count() == 1)
                                {
                                    // let's remove the fleet in newChargerUSBImportVec too
                                    fleetToRemove.Add(fleetName);
                                }
                                newChargerUSBImportVec[fleetName].Remove(serialNum);
                            }
                        }

                        foreach (string fleetName in fleetToRemove)
                        {
                            newChargerUSBImportVec.Remove(fleetName);
                        }

                        // The list is rebuilt after each deleted charger, not once at the end.
                        InitializeChargerListBox();

                        foreach (DataGridViewRow row in AuxDcDcModeDataGridView.Rows)
                        {
                            // The first cell of each aux row holds the serial number it belongs
                            // to.
                            if (object.Equals(row.Cells[0].Value, serialNum))
                            {
                                auxrows.Add(row);
                            }
                        }
                    }
                }

                foreach (DataGridViewRow row in auxrows)
                {
                    AuxDcDcModeDataGridView.Rows.Remove(row);
                }

                ChargerSelectionChanged();
                return;
            }

            if (serialnumList.Count == 0)
                MessageBox.Show("Check at least one charger to delete.",
                    "Delete Charger",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Checks the enabled boxes of every charger listed for the fleet named in the menu text.
        /// refreshStack is pushed so nested refreshes see a batch in progress, but form layout is
        /// not suspended here.
        /// </summary>
        private void OnCheckAllChargersInThisFleetClick(object sender, EventArgs e)
        {
            var name = (sender as System.Windows.Forms.MenuItem).Text.Substring("Check All Chargers in ".Length);

            if (FleetToSerialNumList.ContainsKey(name))
            {
                refreshStack.Push("ChangeMultipleCheckBoxsState");
                ChargerListBox.SuspendLayout();
                foreach (var serialNum in FleetToSerialNumList[name])
                {
                    // Every serial listed for the fleet must be present in the charger list for
                    // this index to be valid.
                    var idx = ChargerListBox.Items.IndexOf(serialNum);
                    if ((ChargerListBox.Controls[idx] as CheckBox).Enabled)
                        (ChargerListBox.Controls[idx] as CheckBox).Checked = true;
                }
                ChargerListBox.ResumeLayout();
                ChargerSelectionChanged();
                refreshStack.Pop();
            }
        }
        /// <summary>
        /// Opens the rename dialog for one highlighted fleet. The two default fleets, Unsorted and
        /// Archived, are refused, as is any selection other than exactly one fleet.
        /// </summary>
        private void OnRenameSelectedFleetClick(object sender, EventArgs e)
        {
            var highlightedItems = FleetListBox.SelectedIndices;
            if (highlightedItems.Count == 1)
            {
                var fleetName = FleetListBox.Items[highlightedItems[0]].ToString();
                if (fleetName == "Unsorted" || fleetName == "Archived")
                {
                    MessageBox.Show("The Unsorted and Archived fleet cannot be renamed because they are default to this tool. ",
                     "Renaming Fleet",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
                    return;
                }
                // The old name must be set before ShowDialog, since the modal dialog runs with
                // whatever value is present when it opens.
                renameFleetForm.oldFleetName = fleetName;
                renameFleetForm.ShowDialog(this);
            }
            else
            {
                MessageBox.Show("Select and highlight one fleet to rename. ",
                     "Rename Fleet",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Deletes one highlighted fleet after confirmation, with the same guards as rename:
        /// exactly one selection, and neither default fleet.
        /// </summary>
        private void OnDeleteSelectedFleetClick(object sender, EventArgs e)
        {
            var highlightedItems = FleetListBox.SelectedIndices;
            if (highlightedItems.Count == 1)
            {
                var fleetName = FleetListBox.Items[highlightedItems[0]].ToString();
                if (fleetName == "Unsorted" || fleetName == "Archived")
                {
                    MessageBox.Show("The Unsorted and Archived fleet cannot be renamed because they are default to this tool. ",
                     "Delete Fleet",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
                    return;
                }
                string deleteConfirmationMessage = "Fleet " + fleetName + " is about to be deleted.  All chargers assigned to the fleet will be assigned back to the Unsorted fleet.  Press the 'OK' button to confirm.";

                if (MessageBox.Show(deleteConfirmationMessage,
                    "Delete Fleet",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    ChargerDataHandler.SQLiteDatabaseWrapper.DeleteFleet(cnn, fleetName);
                    // In memory, the deleted fleet's new chargers move to Unsorted, e.g. A = [S1,
                    // S2] and Unsorted = [S3] give Unsorted = [S3, S1, S2]. When there is no
                    // Unsorted entry, A's list itself becomes Unsorted's list.
                    if (newChargerUSBImportVec.ContainsKey(fleetName))
                    {
                        if (newChargerUSBImportVec.ContainsKey("Unsorted"))
                            newChargerUSBImportVec["Unsorted"].AddRange(newChargerUSBImportVec[fleetName]);
                        else
                            newChargerUSBImportVec["Unsorted"] = newChargerUSBImportVec[fleetName];
                        newChargerUSBImportVec.Remove(fleetName);
                    }
                    InitializeChargerListBox();
                    return;
                }
            }
            else
            {
                MessageBox.Show("Select and highlight one fleet to delete",
                     "Delete Fleet",
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Moves every bolded charger of the listed fleets into a fleet the user picks. Bolded
        /// chargers are the serials held in newChargerUSBImportVec under any fleet shown in
        /// FleetListBox.
        /// </summary>
        private void OnAssignBoldedChargersToFleetClick(object sender, EventArgs e)
        {
            List<string> boldedChargers = new List<string>();
            List<string> fleetListContent = new List<string>();
            foreach (var fleetName in FleetListBox.Items)
            {
                fleetListContent.Add(fleetName.ToString());
                if (newChargerUSBImportVec.ContainsKey(fleetName.ToString()))
                    boldedChargers.AddRange(newChargerUSBImportVec[fleetName.ToString()]);
            }

            FleetAssignForm fleetAssignForm = new FleetAssignForm(fleetListContent, boldedChargers, this);
            fleetAssignForm.ShowDialog(this);
            // An empty newFleet means no fleet was chosen, so the map is left as it was.
            if (fleetAssignForm.newFleet != "")
            {
                List<string> removableKeyList = new List<string>();
                // remove selected chargers from the fleet in newChargerUSBImportVec
                foreach (string fleetName in newChargerUSBImportVec.Keys)
                {
                    foreach (string serialNum in boldedChargers)
                    {
                        if (newChargerUSBImportVec[fleetName].Contains(serialNum))
                            newChargerUSBImportVec[fleetName].Remove(serialNum);
                    }
                    if (newChargerUSBImportVec[fleetName].Count == 0)
                        removableKeyList.Add(fleetName);
                }

                foreach (string fleetName in removableKeyList)
                {
                    newChargerUSBImportVec.Remove(fleetName);
                }

                // add charger to selected fleet
                if (!newChargerUSBImportVec.ContainsKey(fleetAssignForm.newFleet))
                    newChargerUSBImportVec.Add(fleetAssignForm.newFleet, new List<string>());
                // The chosen fleet is created if needed and gets all bolded serials, in the order
                // they were gathered.
                foreach (string serialNum in boldedChargers)
                {
                    newChargerUSBImportVec[fleetAssignForm.newFleet].Add(serialNum);
                }
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            // The list rebuild runs whether or not a fleet was chosen.
            fleetAssignForm.Dispose();
            InitializeChargerListBox();
        }
        /// <summary>
        /// Offers the checked chargers for reassignment, but only those already held under some
        /// fleet in newChargerUSBImportVec are moved.
        /// </summary>
        private void OnAssignCheckedChargersToFleetClick(object sender, EventArgs e)
        {
            List<string> fleetListContent = new List<string>();
            foreach (var fleetName in FleetListBox.Items)
            {
                fleetListContent.Add(fleetName.ToString());
            }

            List<string> checkedChargers = new List<string>();
            foreach (var cB in ChargerListBox.Controls)
            {
                if ((cB as CheckBox).Checked)
                    checkedChargers.Add((cB as CheckBox).Text);
            }

            FleetAssignForm fleetAssignForm = new FleetAssignForm(fleetListContent, checkedChargers, this);
            fleetAssignForm.ShowDialog(this);

            if (fleetAssignForm.newFleet != "")
            {
                List<string> removableKeyList = new List<string>();
                // Serials are collected here as they are removed, so only chargers found in the
                // map reach the new fleet. A checked serial held under two fleets would be added
                // twice.
                List<string> retrievedSerialNums = new List<string>();
                // remove selected chargers from the fleet in newChargerUSBImportVec
                foreach (string fleetName in newChargerUSBImportVec.Keys)
                {
                    foreach (string serialNum in checkedChargers)
                    {
                        if (newChargerUSBImportVec[fleetName].Contains(serialNum))
                        {
                            newChargerUSBImportVec[fleetName].Remove(serialNum);
                            retrievedSerialNums.Add(serialNum);
                        }
                    }

                    if (newChargerUSBImportVec[fleetName].Count == 0)
                        removableKeyList.Add(fleetName);
                }

                foreach (string fleetName in removableKeyList)
                {
                    newChargerUSBImportVec.Remove(fleetName);
                }

                // add the removed chargers to selected fleet
                if (retrievedSerialNums.Count > 0)
                {
                    if (!newChargerUSBImportVec.ContainsKey(fleetAssignForm.newFleet))
                        newChargerUSBImportVec.Add(fleetAssignForm.newFleet, new List<string>());
                    foreach (string serialNum in retrievedSerialNums)
                    {
                        newChargerUSBImportVec[fleetAssignForm.newFleet].Add(serialNum);
                    }
                }
            }
            fleetAssignForm.Dispose();
            InitializeChargerListBox();
        }
        private void OnDisplayAllChargerClick(object sender, EventArgs e)
        {
            changeAllChargerCheckBox(true);
        }
        private void OnHideAllChargerClick(object sender, EventArgs e)
        {
            changeAllChargerCheckBox(false);
        }

        /// <summary>
        /// Sets every enabled charger box to the given state, then updates the selection once for
        /// the whole batch. Form layout is suspended only when this is the outermost entry on
        /// refreshStack.
        /// </summary>
        private void changeAllChargerCheckBox(bool check)
        {
            bool suspendLayout = false;
            if (this.refreshStack.Count == 0)
            {
                suspendLayout = true;
                this.SuspendLayout();
            }
            refreshStack.Push("ChangeMultipleCheckBoxsState");

            Cursor.Current = Cursors.WaitCursor;
            ChargerListBox.SuspendLayout();
            foreach (System.Windows.Forms.CheckBox checkBox in ChargerListBox.Controls)
            {
                if (checkBox.Enabled)
                    checkBox.Checked = check;
            }
            ChargerListBox.ResumeLayout();
            ChargerSelectionChanged();

            refreshStack.Pop();
            if (this.refreshStack.Count == 0)
            {
                Cursor.Current = Cursors.Default;
                if (suspendLayout)
                    this.ResumeLayout();
            }
        }


        /// <summary>
        /// Completes a left click that began in ChargerListBox_MouseDown: stopping the click timer
        /// first, then flipping the enabled box under the pointer.
        /// </summary>
        private void ChargerListBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var idx = ChargerListBox.IndexFromPoint(e.X, e.Y);
                if (idx >= 0 && idx < ChargerListBox.Items.Count && (ChargerListBox.Controls[idx] as CheckBox).Enabled)
                {
                    chargerListBoxClickTimer.Enabled = false;
                    (ChargerListBox.Controls[idx] as CheckBox).Checked = !(ChargerListBox.Controls[idx] as CheckBox).Checked;
                }
            }
        }
        #endregion

        #endregion
    }
}
