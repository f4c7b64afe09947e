/*
 * Handles the main form's control events. A charger can be dragged from the charger list onto a
 * fleet to reassign it. Both lists are owner-drawn, with bold marking chargers and fleets from a
 * new USB import. The handlers also cover grid context menus, toolbar visibility, the search box,
 * chart options and starting background file imports. The shared map newChargerUSBImportVec (fleet
 * name to serial numbers) is changed by the fleet drop handler and read by both DrawItem handlers
 * to choose the font. The static chart initializers attach axis label formatters that
 * LineGraphMenuItem_Click later swaps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;
using ChargerDataHandler;
using IDATUI;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.Titles;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Views;
using System.Data.SQLite;

namespace DataAnalysis
{
    public partial class DataAnalysisMainForm : Form
    {
        /// <summary>
        /// Reassigns the dragged charger to the fleet under the cursor. It updates the database
        /// first, then moves the serial inside newChargerUSBImportVec so the bold marking follows
        /// it, then rebuilds the charger list. Example: serial S1 held under new-import fleet A and
        /// dropped on B is removed from A, A is dropped if now empty, B is created if missing, and
        /// B gets S1.
        /// </summary>
        private void FleetListBox_DragDrop(object sender, DragEventArgs e)
        {
            // e.X and e.Y are screen coordinates, so they are converted to the list box's client
            // space before IndexFromPoint.
            Point pt = FleetListBox.PointToClient(new Point(e.X, e.Y));
            // IndexFromPoint returns ListBox.NoMatches (-1) when the drop lands below the last
            // item; the range check makes such a drop do nothing, so the charger keeps its fleet.
            // A drop that carries no text, such as a file, names no charger and does nothing too.
            int index = FleetListBox.IndexFromPoint(pt);
            if (index >= 0 && index < FleetListBox.Items.Count && e.Data.GetDataPresent(DataFormats.Text))
            {
                String dstFleet = FleetListBox.Items[index].ToString();
                // The serial number is the text of the dragged item that
                // chargerListBoxClickTimer_Tick passed to DoDragDrop.
                String serialNum = e.Data.GetData(DataFormats.Text).ToString();

                // The database write happens for every valid drop, including chargers absent from
                // the import map and drops onto the fleet they are already in.
                SQLiteDatabaseWrapper.UpdateCharger(cnn, serialNum, dstFleet);

                // An empty string means the serial is in no new-import fleet, and in that case the
                // three blocks below leave the map untouched.
                String srcFleet = "";
                // Only the list values change inside this loop, never the keys, so iterating Keys
                // stays valid. A serial found under several fleets is removed from each, and
                // srcFleet ends as the last matching key visited.
                foreach (String fleet in newChargerUSBImportVec.Keys)
                {
                    if (newChargerUSBImportVec[fleet].Contains(serialNum))
                    {

                        newChargerUSBImportVec[fleet].Remove(serialNum);
                        srcFleet = fleet;
                    }
                }

                if (srcFleet != "" && newChargerUSBImportVec[srcFleet].Count == 0) //Charger get dragged out of the new import fleet;
                {
                    // The key is removed only after the loop, because removing a dictionary key
                    // while a foreach runs over Keys would throw.
                    newChargerUSBImportVec.Remove(srcFleet);
                }

                // This check runs after the possible removal above. Example: A held only S1 and S1
                // is dropped back on A; A is removed, then re-added here and given S1 again.
                if (srcFleet != "" && !newChargerUSBImportVec.ContainsKey(dstFleet)) //Charger get dragged out of the new import fleet;
                {
                    newChargerUSBImportVec.Add(dstFleet, new List<String>());
                }

                if (srcFleet != "") //Charger get dragged out of the new import fleet;
                {
                    // The key dstFleet is guaranteed to exist at this point because of the block
                    // above.
                    newChargerUSBImportVec[dstFleet].Add(serialNum);
                }

                InitializeChargerListBox();
            }

        }

        /// <summary>
        /// Picks the drop effect from what the source permits. The charger drag started in
        /// chargerListBoxClickTimer_Tick allows only Copy and so gets Copy; any other allowed
        /// effect is shown as Move.
        /// </summary>
        private void FleetListBox_DragEnter(object sender, DragEventArgs e)
        {
            if (e.AllowedEffect == DragDropEffects.Copy)
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Selecting the item under the pointer while dragging highlights the target fleet.
        /// Positions outside every item leave the selection unchanged.
        /// </summary>
        private void FleetListBox_DragOver(object sender, DragEventArgs e)
        {
            Point pt = FleetListBox.PointToClient(new Point(e.X, e.Y));
            int index = FleetListBox.IndexFromPoint(pt);
            if (index >= 0 && index < FleetListBox.Items.Count)
                FleetListBox.SelectedIndex = index;
        }

        /// <summary>
        /// Shows the hovered series' title as a tooltip for 3800 ms. The cast means any sender that
        /// is not a PointLineSeries throws InvalidCastException.
        /// </summary>
        void OnGraphSeriesMouseOverOn(object pls, EventArgs e)
        {
            PointLineSeries pointLineSeries = (PointLineSeries)pls;
            // Cursor.Position is in screen space; it is converted to form coordinates because
            // toolTip.Show takes a point relative to the window. The 15 and 35 pixel offsets keep
            // the tip clear of the pointer.
            Point mousePos = this.PointToClient(Cursor.Position);
            mousePos.X += 15;
            mousePos.Y += 35;
            toolTip.Show(pointLineSeries.Title.Text, this, mousePos, 3800);
        }

        /// <summary>
        /// Acts as a one-shot timer. It is disabled before DoDragDrop, which blocks until the drag
        /// ends, so it cannot fire again mid-drag. The drag carries only Copy as its allowed
        /// effect.
        /// </summary>
        private void chargerListBoxClickTimer_Tick(object sender, EventArgs e)
        {
            chargerListBoxClickTimer.Enabled = false;

            ChargerListBox.DoDragDrop(ChargerListBox.Items[chargerListBoxSelectedIdx], DragDropEffects.Copy);
        }

        /// <summary>
        /// A click with any button selects the clicked row. A right click on a data row also opens
        /// a menu for that row's charger. Header clicks have RowIndex -1 and are ignored.
        /// </summary>
        private void ChargerSummaryDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;

            if (e.RowIndex > -1)
                dgv.Rows[e.RowIndex].Selected = true;

            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                DataGridView dataGridView = sender as DataGridView;

                // Select current row
                dataGridView.Rows[e.RowIndex].Selected = true;
                // The serial as displayed is stored in each charger item's Name, so a click
                // handler that receives the item as sender can read which charger was chosen.
                String chargerSN = dataGridView.Rows[e.RowIndex].Cells["SerialNum"].FormattedValue.ToString();

                ContextMenu chargerGraphMenu = new ContextMenu();
                MenuItem summaryItem = new MenuItem("Display Charger Summary for " + chargerSN);
                summaryItem.Name = chargerSN;
                summaryItem.Click += new EventHandler(OnDisplayChargerSummaryMenuItemClick);
                chargerGraphMenu.MenuItems.Add(summaryItem);

                MenuItem timelineItem = new MenuItem("Display Charger Timeline for " + chargerSN);
                timelineItem.Click += new EventHandler(timelineItem_Click);
                timelineItem.Name = chargerSN;
                chargerGraphMenu.MenuItems.Add(timelineItem);

                // This item has no Name set; it exports the whole table rather than the clicked
                // charger.
                MenuItem exportChargeSummaryItem = new MenuItem("Export Charge Summary to CSV");
                exportChargeSummaryItem.Click += new EventHandler(OnExportAllChargeSummaryMenuItemClick);
                chargerGraphMenu.MenuItems.Add(exportChargeSummaryItem);

                //Display full context menu.
                Point pt = ChargerSummaryDataGridView.PointToClient(Cursor.Position);
                chargerGraphMenu.Show(ChargerSummaryDataGridView, pt);
            }
        }


        /// <summary>
        /// Owner-draws a fleet row, in bold when the fleet name is a key of newChargerUSBImportVec.
        /// The text starts at x = 16, leaving room on the left for the row's control placed at x =
        /// 0.
        /// </summary>
        private void FleetListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (e.Index >= 0)
            {
                Rectangle itemRect = e.Bounds;
                itemRect.X = 16;

                FontStyle fs = FontStyle.Regular;

                if (newChargerUSBImportVec.ContainsKey(FleetListBox.Items[e.Index].ToString()))
                    fs = FontStyle.Bold;

                using (Font itemFont = new Font(e.Font, fs))
                using (SolidBrush itemBrush = new SolidBrush(Color.Black))
                    e.Graphics.DrawString(FleetListBox.Items[e.Index].ToString(), itemFont, itemBrush, itemRect);
                // Expects FleetListBox.Controls to hold one control per item in the same order.
                // Moving each to its row's Y on every draw keeps it aligned as the list scrolls.
                FleetListBox.Controls[e.Index].Location = new Point(0, itemRect.Y);
            }
        }

        /// <summary>
        /// Draws the same way as FleetListBox_DrawItem, but a charger is bold when its serial
        /// appears in any fleet's new-import list.
        /// </summary>
        private void ChargerListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The flattened list is rebuilt for every single item drawn, so its cost scales with
            // the number of imported serials times the rows painted.
            List<String> newChargerUSBImportList = new List<String>();
            foreach (List<String> newChargerUSBImports in newChargerUSBImportVec.Values)
            {
                newChargerUSBImportList.AddRange(newChargerUSBImports);
            }

            e.DrawBackground();

            if (e.Index >= 0)
            {
                Rectangle itemRect = e.Bounds;
                itemRect.X = 16;

                FontStyle fs = FontStyle.Regular;

                if (newChargerUSBImportList.Contains(ChargerListBox.Items[e.Index].ToString()))
                    fs = FontStyle.Bold;

                using (Font itemFont = new Font(e.Font, fs))
                using (SolidBrush itemBrush = new SolidBrush(Color.Black))
                    e.Graphics.DrawString(ChargerListBox.Items[e.Index].ToString(), itemFont, itemBrush, itemRect);
                ChargerListBox.Controls[e.Index].Location = new Point(0, itemRect.Y);
            }
        }

        private void OnExportAllChargeSummaryMenuItemClick(object sender, EventArgs e)
        {
            ExportAllChargeSummary();
        }

        /// <summary>
        /// Writes the charger summary table, as filtered and sorted, with its visible columns to a
        /// CSV file that the user chooses. An empty table writes nothing.
        /// </summary>
        private void ExportAllChargeSummary()
        {
            DataTable chargerSummaryTable = ChargerSummaryDataGridView.DataSource as DataTable;
            if (chargerSummaryTable == null || chargerSummaryTable.Rows.Count == 0)
            {
                return;
            }
            SaveFileDialog chargerFileDialog = new SaveFileDialog();
            chargerFileDialog.Title = "Export Charger Summary";
            chargerFileDialog.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
            // Nothing is written unless the user confirms with OK; cancelling returns quietly.
            if (chargerFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    InputConditioner.ExportChargerTable(chargerFileDialog.FileName, ChargerSummaryDataGridView.Columns, chargerSummaryTable.DefaultView.ToTable());
                }
                catch (Exception E)
                {
                    MessageBox.Show("Error: Could not write file from disk. Original error: " + E.Message);
                }
            }
        }

        /// <summary>
        /// A left click anywhere on a fleet row toggles that row's check box, not only a click on
        /// the box itself. The range check ignores clicks below the last item. The cast requires
        /// the control at that index to be a CheckBox.
        /// </summary>
        private void FleetListBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int clickedIdx = FleetListBox.IndexFromPoint(e.X, e.Y);
                if (clickedIdx >= 0 && clickedIdx < FleetListBox.Items.Count)
                {
                    CheckBox checkBox = (CheckBox)FleetListBox.Controls[clickedIdx];
                    checkBox.Checked = !(checkBox.Checked);
                }
            }
        }

        /// <summary>
        /// Keeps a single nvsParseFileSelectionForm. If it is already visible it is focused;
        /// otherwise it is shown as owned by this form.
        /// </summary>
        private void nvsFileParsingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (nvsParseFileSelectionForm.Visible == true)
                nvsParseFileSelectionForm.Focus();
            else
                nvsParseFileSelectionForm.Show(this);
            
        }
                
        /// <summary>
        /// Clearing both selections first fires their SelectionChanged handlers when rows were
        /// selected, which hides the row-dependent toolbar items. The grid on the newly chosen tab
        /// then gets its row colours reapplied. On tab 1, CId is also hidden and CycleId frozen so
        /// it stays visible while scrolling horizontally.
        /// </summary>
        private void MainDisplayTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            mChargerCycleSummaryListDataGridView.ClearSelection();
            ChargerSummaryDataGridView.ClearSelection();

            if (MainDisplayTabControl.SelectedIndex == 0)
            {
                ChangeChargerSummaryRowColor();
            }
            else if (MainDisplayTabControl.SelectedIndex == 1)
            {
                mChargerCycleSummaryListDataGridView.Columns["CId"].Visible = false;
                mChargerCycleSummaryListDataGridView.Columns["CycleId"].Frozen = true;
                ChangeChargeCycleSummaryRowColor();
            }
        }

        /// <summary>
        /// The charger list is refreshed before ChargerSelectionChanged runs, so the selection step
        /// works on the updated list.
        /// </summary>
        private void HideExistingCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            RefreshChargerListBox();
            ChargerSelectionChanged();
        }

        /// <summary>
        /// The branch follows Checked as it is before the toggle at the end. The item therefore
        /// ends unchecked after switching to time stamps and checked after switching back to cycle
        /// IDs.
        /// </summary>
        private void LineGraphMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem curMenuItem = sender as MenuItem;

            if ((sender as MenuItem).Checked)  // Switch to time unit
            {
                // Update short term chart
                mChargeCycleShortTermChart.ViewXY.XAxes[0].Title.Text = "End TimeStamp";
                mChargeCycleShortTermChart.ViewXY.XAxes[0].Units.Visible = true;
                // Removing then adding leaves exactly one formatter attached. Removing a handler
                // that is not attached does nothing, and a new delegate for the same method
                // compares equal, so the removal matches.
                mChargeCycleShortTermChart.ViewXY.XAxes[0].FormatValueLabel -= new AxisBase.FormatValueLabelHandler(this.GraphCycleID_FormatValueLabel);
                mChargeCycleShortTermChart.ViewXY.XAxes[0].FormatValueLabel += new AxisBase.FormatValueLabelHandler(ShortTermChart_FormatValueLabel);

                // Update Long term chart
                mChargeCycleLongTermChart.ViewXY.XAxes[0].Title.Text = "End TimeStamp";
                mChargeCycleLongTermChart.ViewXY.XAxes[0].Units.Visible = true;
                mChargeCycleLongTermChart.ViewXY.XAxes[0].FormatValueLabel -= new AxisBase.FormatValueLabelHandler(this.GraphCycleID_FormatValueLabel);
                mChargeCycleLongTermChart.ViewXY.XAxes[0].FormatValueLabel += new AxisBase.FormatValueLabelHandler(LongTermChart_FormatValueLabel);

            }
            else  // Not checked, switch to default (cycle id)
            {
                // Update short term chart
                mChargeCycleShortTermChart.ViewXY.XAxes[0].Title.Text = "Cycle ID";
                mChargeCycleShortTermChart.ViewXY.XAxes[0].Units.Visible = false;
                mChargeCycleShortTermChart.ViewXY.XAxes[0].FormatValueLabel -= new AxisBase.FormatValueLabelHandler(ShortTermChart_FormatValueLabel);
                mChargeCycleShortTermChart.ViewXY.XAxes[0].FormatValueLabel += new AxisBase.FormatValueLabelHandler(this.GraphCycleID_FormatValueLabel);

                // Update Long term chart
                mChargeCycleLongTermChart.ViewXY.XAxes[0].Title.Text = "Cycle ID";
                mChargeCycleLongTermChart.ViewXY.XAxes[0].Units.Visible = false;
                mChargeCycleLongTermChart.ViewXY.XAxes[0].FormatValueLabel -= new AxisBase.FormatValueLabelHandler(LongTermChart_FormatValueLabel);
                mChargeCycleLongTermChart.ViewXY.XAxes[0].FormatValueLabel += new AxisBase.FormatValueLabelHandler(this.GraphCycleID_FormatValueLabel);
            }

            curMenuItem.Checked = !(curMenuItem.Checked);

            // Redraws the charge cycle graphs with the new X-axis labelling.
            RefreshChargeCycleGraph();
        }

        /// <summary>
        /// Implements the grey "Search" placeholder. On focus the placeholder is cleared, the text
        /// turns black, and any real filter text is selected so typing replaces it.
        /// </summary>
        private void FilterTextbox_GotFocus(object sender, EventArgs e)
        {
            if (FilterTextbox.Text == "Search")
                FilterTextbox.Text = "";

            FilterTextbox.ForeColor = Color.Black;
            FilterTextbox.Select(0, FilterTextbox.Text.Length);
        }

        /// <summary>
        /// On leaving, the text turns grey and an empty box shows "Search" again. A user who types
        /// "Search" is then treated the same as the placeholder.
        /// </summary>
        private void FilterTextbox_LostFocus(object sender, EventArgs e)
        {
            FilterTextbox.ForeColor = Color.Gray;

            if (FilterTextbox.Text == "")
                FilterTextbox.Text = "Search";
        }

        private void FilterTextbox_TextChanged(object sender, EventArgs e)
        {
            // Clearing the box does not reapply the filter, nor does the placeholder put back when
            // it loses focus; the last highlighted set stays as it was.
            if (FilterTextbox.Text != "" && FilterTextbox.Text != "Search")
                ApplyChargerRegularExpression(FilterTextbox.Text);
        }

        /// <summary>
        /// Hovering gives the box focus, which fires GotFocus and clears the placeholder without a
        /// click.
        /// </summary>
        private void FilterTextbox_MouseEnter(object sender, EventArgs e)
        {
            FilterTextbox.Focus();
        }

        /// <summary>
        /// Return reapplies the filter and runs the check-all-highlighted handler. It then moves
        /// focus to the current tab page, which fires LostFocus and restores the grey look.
        /// </summary>
        private void FilterTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                FilterTextbox_TextChanged(null, null);
                OnCheckAllHighlightedChargerClick(null, null);
                MainDisplayTabControl.SelectedTab.Focus();
            }
        }

        /// <summary>
        /// Restores the chart in Panel1's second control to a default view, based on its content.
        /// Bar series are reloaded with a bin size and refit, freeform series are refit, and
        /// otherwise a 3D view gets a fixed camera. If that control is not a
        /// LightningChartUltimate, the `as` cast yields null and the next line throws.
        /// </summary>
        private void TallyGraphRestoreBtn_MouseClick(object sender, MouseEventArgs e)
        {
            LightningChartUltimate tallyGraph = splitContainer3.Panel1.Controls[1] as LightningChartUltimate;

            if (tallyGraph.ViewXY.BarSeries.Count > 0)
            {
                int binSize;
                // The chart title picks the bin size to reload with: Amp-Hours uses 10, Duration
                // uses 1, and anything else uses 5.
                if (tallyGraph.Title.Text == "Amp-Hours")
                    binSize = 10;
                else if (tallyGraph.Title.Text == "Duration")
                    binSize = 1;
                else
                    binSize = 5;

                // allowRangeChange stays false through the reload and refit and is set back only
                // after the new range is stored.
                allowRangeChange = false;
                UpdateTallyGraph(binSize, tallyGraph);
                tallyGraph.ViewXY.FitView();
                ChangeTallyBarWidth(tallyGraph);
                // Records the fitted X range under the axis title, so a later lookup by that title
                // finds this restored view's limits.
                XAxisTitleToGraphPreMinMax[tallyGraph.ViewXY.XAxes[0].Title.Text] = new Tuple<double, double>(tallyGraph.ViewXY.XAxes[0].Minimum, tallyGraph.ViewXY.XAxes[0].Maximum);
                allowRangeChange = true;
            }
            else if (tallyGraph.ViewXY.FreeformPointLineSeries.Count > 0)
            {
                tallyGraph.ViewXY.FitView();
            }
            else if (tallyGraph.View3D != null)
            {
                // Resets the 3D camera to one fixed distance, rotation and target every time.
                tallyGraph.View3D.Camera.ViewDistance = 180;
                tallyGraph.View3D.Camera.RotationX = 25;
                tallyGraph.View3D.Camera.RotationY = -30;
                tallyGraph.View3D.Camera.RotationZ = 0;
                tallyGraph.View3D.Camera.Target.X = -15;
                tallyGraph.View3D.Camera.Target.Y = -20;
                tallyGraph.View3D.Camera.Target.Z = 0;
            }

            // Returns keyboard focus to the chart after the button click.
            tallyGraph.Focus();
        }

        private void TallyGraph_SizeChanged(object sender, EventArgs e)
        {
            ChangeTallyBarWidth(sender as LightningChartUltimate);
        }

        /// <summary>
        /// Shows the row-dependent buttons only while this grid has a selected row.
        /// chargerSummaryButton is shared with the cycle grid's handler, so the grid that fired
        /// last decides its visibility.
        /// </summary>
        private void ChargerSummaryDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            bool containSelectedRow = (sender as DataGridView).SelectedRows.Count > 0;
            chargerSummaryButton.Visible = containSelectedRow;
            chargerSummarySeparator.Visible = containSelectedRow;
            timelineButton.Visible = containSelectedRow; 
            timelineSeparator.Visible = containSelectedRow;
        }

        private void mChargerCycleSummaryListDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            bool containSelectedRow = (sender as DataGridView).SelectedRows.Count > 0;
            chargerSummaryButton.Visible = containSelectedRow;
            chargerSummarySeparator.Visible = containSelectedRow;
            cycleSummaryButton.Visible = containSelectedRow;
            cycleSummarySeparator.Visible = containSelectedRow;
            exportCurveButton.Visible = containSelectedRow;
            exportCurveSeparator.Visible = containSelectedRow;
        }
        
        /// <summary>
        /// The button text doubles as the state: "&lt;" means the filter panel is shown and "&gt;"
        /// means it is collapsed. A click flips both.
        /// </summary>
        private void HideFilterBtn_Click(object sender, EventArgs e)
        {
            if (HideFilterBtn.Text == "<")
            {
                HideFilterBtn.Text = ">";
                mainSplitContainer.Panel1Collapsed = true;
            }
            else
            {
                HideFilterBtn.Text = "<";
                mainSplitContainer.Panel1Collapsed = false;
            }
        }

        /// <summary>
        /// Opens the add-series menu at the button's right edge and top, shown over the short-term
        /// chart.
        /// </summary>
        private void addGraphBtn_Click(object sender, EventArgs e)
        {
            Point addSeriesMenuPosition = addGraphBtn.Location;
            addSeriesMenuPosition.X = (addGraphBtn.Right);
            chargeCycleGraphMenu.Show(mChargeCycleShortTermChart, addSeriesMenuPosition);
        }

        private void CycleOptionBtn_Click(object sender, EventArgs e)
        {
            Point longTermMenuPosition = CycleOptionBtn.Location;
            longTermMenuPosition.X = (CycleOptionBtn.Right);
            cycleLongTermChartOptionMenu.Show(mChargeCycleLongTermChart, longTermMenuPosition);
        }

        /// <summary>
        /// Accepts only file drops, shown as Copy. Anything else gets None, so the form refuses the
        /// drop.
        /// </summary>
        private void DataAnalysisMainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// RunWorkerAsync returns at once, so AllowDrop is switched back on while the import still
        /// runs. Dropped files are imported with the "All" argument.
        /// </summary>
        private void DataAnalysisMainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                this.AllowDrop = false;
                String[] chargerFiles = (String[])e.Data.GetData(DataFormats.FileDrop);

                BackgroundWorker importAndRefreshBackgroundWorker = GetImportAndRefreshBackgroundWorker("All", chargerFiles);
                importAndRefreshBackgroundWorker.RunWorkerAsync();
                this.AllowDrop = true;
            }
        }

        /// <summary>
        /// Several files may be picked; they go to the same background import, with "CAN" as the
        /// argument.
        /// </summary>
        private void ImportCANButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                BackgroundWorker importAndRefreshBackgroundWorker = GetImportAndRefreshBackgroundWorker("CAN", openFileDialog.FileNames);
                importAndRefreshBackgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// With at most one drop-down entry there is no choice to offer, so the press closes the
        /// menu and runs browseFolderMenuItem directly.
        /// </summary>
        private void importChargerDropDownButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (importChargerDropDownButton.DropDownItems.Count <= 1)
            {
                importChargerDropDownButton.HideDropDown();
                browseFolderMenuItem.PerformClick();
            }
        }

        /// <summary>
        /// Sets up a long-term chart. It has horizontal rectangle zoom, right-drag pan, no wheel
        /// zoom, auto Y fit, and a time X axis labelled as day:hour by
        /// LongTermChart_FormatValueLabel. It also gets a semi-transparent yellow-to-orange band
        /// bound to the X axis. The formatter is added without a prior removal, so calling this
        /// twice on one chart attaches it twice.
        /// </summary>
        public static void InitializeLongTermChart(LightningChartUltimate lChart, string XAxisTitle)
        {
            // Configure Chart
            Band band = new Band(lChart.ViewXY, lChart.ViewXY.XAxes[0], null);
            {
                band.Binding = AxisBinding.XAxis;
                band.Fill.Color = Color.FromArgb(50, Color.Yellow);
                band.Fill.GradientColor = Color.FromArgb(50, Color.Orange);
                band.Title.Visible = false;
            }

            lChart.ViewXY.ZoomPanOptions.RightToLeftZoomAction = RightToLeftZoomAction.FitAfterCursor;
            lChart.ViewXY.ZoomPanOptions.RightMouseButtonAction = MouseButtonAction.Pan;
            lChart.ViewXY.ZoomPanOptions.MouseWheelZooming = MouseWheelZooming.None;
            lChart.ViewXY.ZoomPanOptions.RectangleZoomDirection = RectangleZoomDirection.Horizontal;
            lChart.ViewXY.ZoomPanOptions.AutoYFit.Enabled = true;

            lChart.ViewXY.XAxes[0].FormatValueLabel += new AxisBase.FormatValueLabelHandler(LongTermChart_FormatValueLabel);

            // BeginUpdate and EndUpdate batch these property changes into a single redraw.
            lChart.BeginUpdate();
            {
                lChart.Dock = DockStyle.Fill;
                lChart.Title.Visible = false;
                lChart.ViewXY.LegendBox.Visible = false;
                lChart.ViewXY.XAxes[0].MouseScaling = false;
                lChart.ViewXY.XAxes[0].MouseScrolling = false;
                lChart.ViewXY.XAxes[0].Title.Text = XAxisTitle;
                lChart.ViewXY.XAxes[0].ValueType = AxisValueType.Time;
                lChart.ViewXY.XAxes[0].Units.Text = "(Day:Hr)";
                lChart.ViewXY.XAxes[0].Units.Visible = true;

                lChart.ViewXY.Bands.Add(band);
            }
            lChart.EndUpdate();
        }

        /// <summary>
        /// Sets up a short-term chart: left-drag zooms, right-drag pans, and the wheel zooms both
        /// axes. The X axis shows time in H:M:S units with red scale nibs. No label formatter is
        /// attached here.
        /// </summary>
        public static void InitializeShortTermChart(LightningChartUltimate sChart, string title, string XAxisTitle)
        {
            sChart.ViewXY.ZoomPanOptions.LeftMouseButtonAction = MouseButtonAction.Zoom;
            sChart.ViewXY.ZoomPanOptions.RightMouseButtonAction = MouseButtonAction.Pan;
            sChart.ViewXY.ZoomPanOptions.MouseWheelZooming = MouseWheelZooming.Both;
            sChart.ViewXY.ZoomPanOptions.RectangleZoomDirection = RectangleZoomDirection.Horizontal;

            sChart.BeginUpdate();
            {
                sChart.Dock = DockStyle.Fill;
                sChart.Title.Text = title;
                sChart.ViewXY.LegendBox.Visible = false;
                sChart.ViewXY.XAxes[0].Title.Text = XAxisTitle;
                sChart.ViewXY.XAxes[0].ValueType = AxisValueType.Time;
                sChart.ViewXY.XAxes[0].Units.Text = "(H:M:S)";
                sChart.ViewXY.XAxes[0].Units.Visible = true;
                sChart.ViewXY.XAxes[0].ScaleNibs.Color = Color.Red;
            }
            sChart.EndUpdate();
             
        }

        /// <summary>
        /// The cast truncates toward zero, so 12.9 shows as "12" and -0.5 as "0".
        /// </summary>
        private String GraphCycleID_FormatValueLabel(AxisBase axis, double value)
        {
            return ((int)value).ToString();
        }

        /// <summary>
        /// Treats the value as seconds. Hours are total hours, so they keep counting past a day:
        /// 90061 s gives "25:1:1". Minutes and seconds are not zero-padded.
        /// </summary>
        private static String ShortTermChart_FormatValueLabel(AxisBase axis, double value)
        {
            TimeSpan curTimeSpan = TimeSpan.FromSeconds(value);
            return ((int)curTimeSpan.TotalHours).ToString() + ":" + curTimeSpan.Minutes + ":" + curTimeSpan.Seconds;
        }

        /// <summary>
        /// Treats the value as seconds and shows whole days and the remaining hours. Example: 90061
        /// s has TotalDays of about 1.04, giving "1:1"; minutes and seconds are dropped.
        /// </summary>
        private static String LongTermChart_FormatValueLabel(AxisBase axis, double value)
        {
            TimeSpan curTimeSpan = TimeSpan.FromSeconds(value);
            return ((int)curTimeSpan.TotalDays).ToString() + ":" + curTimeSpan.Hours;
        }
    }
}
