using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Data;
using System.Data.SqlTypes;
using System.ComponentModel;
using System.Drawing;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Titles;
using System.Collections;
using static ChargerDataHandler.InputConditioner;
using NVSParser;
using COBSRecordParser;
using IDATUI;

namespace DataAnalysis {
    public partial class DataAnalysisMainForm : Form {
        ContextMenu chargeCycleGraphMenu = new ContextMenu();
        ContextMenu cycleLongTermChartOptionMenu = new ContextMenu();
        string[] chargeCycleMenuItems = { "BattVoStart", "BattVoMax", "BattTmpMin", "BattTmpMax",
                "McuTmpMin", "McuTmpMax", "IntTmp1Min", "IntTmp1Max", "IntTmp2Min", "IntTmp2Max",
                "ChDur", "AmpHrs", "MinAcVolt", "MaxAcVolt", "AveChargeTemperature", "fanHours", "FanEqFullVoltHrs",
                "IntTmp3Min", "IntTmp3Max", "IntTmp4Min", "IntTmp4Max",
                "EndOfChargeBatteryTemp", "EndOfChargeBattCurrent", "EndOfChargeBattVoltage", "EndOfChargeACVoltage",
                "AveEnergyReturned", "EnergyReturned", "EnergyReturnedInIndicatedFinish",
                "EnergyReturnedWhenIndicatingGreater80Pct",
                "IndicatingFinishElapsedTime", "IndicatingGreater80PctElapsedTime", "IndicatingGreater80PctEndBattTemp",
                "IndicatingGreater80PctEndBattCurrent", "NumMaintenanceChargesInStorage", "ExternalAHReturnTarget"
        };
        string[] chargeCycleUserModeList =
        {
                "BattVoStart", "BattVoMax", "BattTmpMin", "BattTmpMax",
                "ChDur", "AmpHrs", "MinAcVolt", "MaxAcVolt", "AveChargeTemperature",
                "EndOfChargeBatteryTemp", "EndOfChargeBattCurrent", "EndOfChargeBattVoltage", "EndOfChargeACVoltage",
                "AveEnergyReturned", "EnergyReturned", "NumMaintenanceChargesInStorage"
        };

        List<string> sLoadedChargers = new List<string>();
        Dictionary<string, List<string>> FleetToSerialNumList = new Dictionary<string, List<string>>();
        Dictionary<string, Dictionary<string, string>> serialNumToChargerCId_Fleet = new Dictionary<string, Dictionary<string, string>>();
        Dictionary<string, byte[]> serialNumToNVSData = new Dictionary<string, byte[]>();
        Dictionary<string, string> serialNumToSyslog = new Dictionary<string, string>();
        Dictionary<string, bool> serialNumToIsCobs = new Dictionary<string, bool>();
        Dictionary<string, List<string>> newChargerUSBImportVec = new Dictionary<string, List<string>>();

        Dictionary<string, List<long>> sSerialNumToAlarmsCycleId = new Dictionary<string, List<long>>();
        Dictionary<string, List<long>> sSerialNumToFaultsCycleId = new Dictionary<string, List<long>>();
        Dictionary<string, List<long>> sSerialNumToTempDerateCycleId = new Dictionary<string, List<long>>();

        Dictionary<int, ColumnAttribute> ChargerSummaryColumns = new Dictionary<int, ColumnAttribute>();

        Dictionary<string, List<int>> RowCellIdxCRCFailed = new Dictionary<string, List<int>>();

        Dictionary<int, ChargeCycleSummaryForm> CIDToSummaryForm = new Dictionary<int, ChargeCycleSummaryForm>();
        Dictionary<string, TimelineForm> SerialNumToTimeLineForm = new Dictionary<string, TimelineForm>();

        Dictionary<PointLineSeries, string> sPointLineSeriesToSerialNumLookup = new Dictionary<PointLineSeries, string>();
        Stack refreshStack = new Stack();
        private bool graphLimitFilter = true;
        public string accessLevel = "dev";
        public DataAnalysisMainForm(bool disableGraphLimitFilter, string accessLevel) {
            InitializeComponent();
            foreach (DataGridView grid in new[] { ChargerSummaryDataGridView, mChargerCycleSummaryListDataGridView, AuxDcDcModeDataGridView })
            {
                GridColumnBinding.Attach(grid);
                GridCellToolTips.Attach(grid, toolTip);
            }
            string gitHash = "";
            if (File.Exists("./GitHash.txt"))
            {
                string fileContent = File.ReadAllText("./GitHash.txt");
                // GitHash.txt must hold at least six characters, because Substring(0, 6) throws on
                // anything shorter. Only the first six characters are shown in the title bar.
                gitHash = ", " + fileContent.Substring(0, 6);
            }
            this.Text = this.Text + ": v2.0.0" + gitHash;
            this.accessLevel = accessLevel;

            // Any access level other than exactly "dev" gets the reduced field list for the
            // average-column menu and loses the bin and NVS parsing buttons. The comparison is
            // case-sensitive.
            if(accessLevel != "dev")
            {
                // This swaps the array reference, so the header context menu built later only ever
                // offers the user-mode field names.
                chargeCycleMenuItems = chargeCycleUserModeList;
                binFileParsingButton.Visible = false;
                binSeparator.Visible = false;

                nvsFileParsingButton.Visible = false;
                nvsSeparator.Visible = false;
            }

            if (disableGraphLimitFilter)
            {
                graphLimitFilter = false;
            }
            // We need to do this because Support folder should be in the DataFolder
            loggingFolderPath = Path.Combine(Program.dataFolder, "Logging");
            reportFolderPath = Path.Combine(Program.dataFolder, "Report");
            // set the path of db file
            DBFilePath = Path.Combine(Program.dataFolder, "Support", "SMP_ChargeCycleDB.sqlite");
            ViewFilePath = Path.Combine(Program.dataFolder, "Support", "View.xml");

            // Check if Supporting Folder and Default DB is built
            if (!Directory.Exists(Path.Combine(Program.dataFolder, "Support")))
            {
                Directory.CreateDirectory(Path.Combine(Program.dataFolder, "Support"));
            }
            if (!Directory.Exists(loggingFolderPath))
            {
                Directory.CreateDirectory(loggingFolderPath);
            }

            // A missing database is replaced by a copy of the empty template from the support
            // folder. The attributes are reset so a read-only template does not make the working
            // database read-only.
            if (!File.Exists(DBFilePath))
            {
                File.Copy(Path.Combine(SupportFolderPath, "Empty_SMP_ChargeCycleDB.sqlite"), DBFilePath, true);
                File.SetAttributes(DBFilePath, System.IO.FileAttributes.Normal);
            }
            // Make db file connection
            cnn = new SQLiteConnection("Data Source=" + DBFilePath);
            // The connection stays open for the life of the form and is shared by every later
            // query.
            cnn.Open();

            // setting up File name to bytes unique token in CAN file
            FileNameToCANTokens = new Dictionary<string, byte[]>();
            // Each log file name maps to its own nine-byte token. The tokens differ only in one
            // byte, so the keys and tokens must stay one-to-one.
            FileNameToCANTokens["datlog.bin"] = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00 };
            FileNameToCANTokens["lifelog.bin"] = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00 };
            FileNameToCANTokens["syslog.txt"] = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x03, 0x00, 0x00, 0x00, 0x00 };

            // setting up File name to bytes unique token in NVS and COBS file
            FileNameToCANTokens["NvsCobs.bin"] = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x04, 0x00, 0x00, 0x00, 0x00 };

            // Loading charge cycle parsing fields
            InitializeTerminationStatusFilterList();
            InitializeAlarmFaultFilterList();
            InitializeTerminationReasonFilterList();

            // Loading Info Used By Charge Cycle GUI
            QueryLastAddedChargers();
            InitializeChargerListBox();
            initializeGridViewTables();

            // Setting up tally graph infrastructure
            InitializeChargerSummaryTallyGraphs();
            InitializeChargerSummaryCycleGraphs();

            // setting up the cycle graph
            InitializeCycleGraph();

            // menu items
            chargerSummaryButton.Visible = false;
            chargerSummarySeparator.Visible = false;
            timelineButton.Visible = false;
            timelineSeparator.Visible = false;
            cycleSummaryButton.Visible = false;
            cycleSummarySeparator.Visible = false;
            exportCurveButton.Visible = false;
            exportCurveSeparator.Visible = false;
        }
        void DataAnalysisMainForm_Shown(object sender, EventArgs e) {
            // Double Click to Enlarge Chart tooltip
            toolTip.SetToolTip(AHrReturnTallyGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(CycleDurationTallyGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(BattTempMaxTallyGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(ChargerUseCaseGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(AHrReturnVsCycleGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(CycleDurationVsCycleGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(BattTempMaxVsCycleGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(PackVoltVsCycleGraph, "Double Click to Enlarge");
            toolTip.SetToolTip(mChargeCycleShortTermChart, "Use Left Button to Pan\nUse right Button to Zoom In\nDouble Right Click to Add a Graph");
            toolTip.SetToolTip(mChargeCycleLongTermChart, "Use Mouse Button to Zoom In\nRight Click to Align Graphs");

            // These dialogs are created once and reused, so their state carries over between
            // openings.
            progressForm = new ProgressForm();
            binParseFileSelectionForm = new BinParseFileSelectionForm(sDataRecordMetaData, SupportFolderPath,false);
            nvsParseFileSelectionForm = new NvsParseFileSelectionForm(sDataRecordMetaData, SupportFolderPath);
            curveExportSelectionForm = new CurveExportSelectionForm(this);
            addFleetForm = new AddFleetForm(this);
            renameFleetForm = new RenameFleetForm(this);

            CheckForUSB = new BackgroundWorker();

            // Let the worker defined to do cpu intensive work, and leaves the
            // method immediately.
            this.CheckForUSB.DoWork +=
                new DoWorkEventHandler(delegate (object o, DoWorkEventArgs args) {

                    // This runs on the worker thread. It only reads drives and builds the result;
                    // every control change is moved into the action below.
                    Dictionary<string, Tuple<string, int>> driveNameToNumChargers = ChargerDataHandler.InputConditioner.GetRemovableDrivesAndNumChargers();

                    MethodInvoker action = new MethodInvoker(delegate () {

                        foreach (string driveName in driveNameToNumChargers.Keys)
                        {
                            // A drive is skipped if an item named after it already exists or if it
                            // reports zero chargers. The item Name, not its text, is the key, so
                            // re-running the check never duplicates an entry.
                            if (!importChargerDropDownButton.DropDownItems.ContainsKey(driveName) && driveNameToNumChargers[driveName].Item2 != 0)
                            {
                                // For example, a volume label "LOGS" on drive "E:" with 2 chargers
                                // gives "LOGS (E:) - 2 Chargers". With exactly 1 charger the
                                // trailing "s" is dropped.
                                string text = driveNameToNumChargers[driveName].Item1 + " (" + driveName + ") - " + driveNameToNumChargers[driveName].Item2 + " Charger" + (driveNameToNumChargers[driveName].Item2 > 1 ? "s" : "");
                                importChargerDropDownButton.DropDownItems.Add(text);
                                int newItemIndex = importChargerDropDownButton.DropDownItems.Count - 1;
                                // The drive name is stored in Name because
                                // ImportRemovableDrive_Click reads it back from there to choose
                                // what to import.
                                importChargerDropDownButton.DropDownItems[newItemIndex].Name = driveName;
                                importChargerDropDownButton.DropDownItems[newItemIndex].Click += ImportRemovableDrive_Click;
                            }
                        }
                    });

                    // The menu may only be changed on the UI thread. BeginInvoke queues the action
                    // without blocking the worker.
                    if (this.importChargerDropDownButton.GetCurrentParent().InvokeRequired)
                        this.BeginInvoke(action);
                    else
                        action();
                });

            // When the work is completed, the drive update timer is started
            // so that there is another check for removable drives.
            CheckForUSB.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(delegate (object o, RunWorkerCompletedEventArgs args) {

                    // The check is started again by the timer rather than looping, so only one
                    // drive scan runs at a time.
                    timDriveUpdater.Start();
                });

            // Make the main form active so that the application doesn't
            // start up with any open forms (like the splash screen) 
            // stealing focus
            Activate();
        }

        private void mChargeCycleShortTermChart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                LightningChartUltimate chart = sender as LightningChartUltimate;
                Point pt = chart.PointToClient(Cursor.Position);
                chargeCycleGraphMenu.Show(chart, pt);
            }
        }
        private void TallyGraph_RangeChanged(double newMin, double newMax, AxisBase axis, ref bool cancelRendering)
        {
            // This is needed to prevent the loop of decrementing and constant show an error
            cancelRendering = true;

            if (allowRangeChange)
            {
                string title = (axis as AxisX).Title.Text;
                LightningChartUltimate tallyGraph = XAxisTitleToGraph[title];
                double range = newMax - newMin;

                // to prevent user from zooming in too closely to the graph
                if (range < 1)
                {
                    // When the zoom would be narrower than one unit, the last accepted range for
                    // this graph is restored instead.
                    newMin = XAxisTitleToGraphPreMinMax[tallyGraph.ViewXY.XAxes[0].Title.Text].Item1;
                    newMax = XAxisTitleToGraphPreMinMax[tallyGraph.ViewXY.XAxes[0].Title.Text].Item2;
                    axis.SetRange(newMin, newMax);
                    return;
                }

                // The minimum x-value (left most point) of the bar is the actual cycle count (XValue).
                // This method is to limit the range to prevent negative bars
                double deltaTallyBar = (tallyGraph.ViewXY.BarSeries[0].BarThickness) / ((tallyGraph.Size.Width) / range);
                // The left edge is not allowed past the first bar's location minus one bar width.
                // This keeps the first bar fully visible while the width of the range is kept.
                double leftEdgeLimit = tallyGraph.ViewXY.BarSeries[0].Values[0].Location - deltaTallyBar;
                if (newMin < leftEdgeLimit)
                {
                    newMin = leftEdgeLimit;
                    newMax = range + newMin;
                    axis.SetRange(newMin, newMax);
                    return;
                }

                // The bin size follows the visible range, so that zooming in or out
                // regroups the bars.
                int thresholdDenominator = 10;
                // The bin is one tenth of the visible range, rounded. A range of 47 gives 5. Any
                // range below 5 gives 0, which the check below ignores. Math.Round rounds halves
                // to even, so 25 gives 2.
                double binSize = Math.Round(range / thresholdDenominator);

                // The graph is only regrouped when the bin size actually changes, to avoid
                // rebuilding bars on every small pan.
                if (binSize != getBinSize(tallyGraph) && binSize > 0) {
                    UpdateTallyGraph(binSize, tallyGraph);
                }
                
                ChangeTallyBarWidth(tallyGraph);
                // This stored range is the fallback used when a later zoom is rejected for being
                // narrower than one unit.
                XAxisTitleToGraphPreMinMax[tallyGraph.ViewXY.XAxes[0].Title.Text] = new Tuple<double, double>(newMin, newMax);

            }
        }
        /// <summary>
        /// Supplies tooltips for the charge cycle table, describing the fault and alarm codes in the cumulative columns.
        /// </summary>
        private void mChargerCycleSummaryListDataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e) {

            int faultColNum = mChargerCycleSummaryListDataGridView.Columns["Cumulative Faults"].Index;
            int alarmColNum = mChargerCycleSummaryListDataGridView.Columns["Cumulative Alarms"].Index;
            string toolTipText = "Right Click to see more options";

            if (e.RowIndex == -1) {
                toolTipText = "Click to Sort a Column";
            }
            else if (e.ColumnIndex == faultColNum || e.ColumnIndex == alarmColNum) {
                // The cell holds codes separated by '|'. Blank pieces are skipped, and "n/a" gets
                // no line when no description matches it.
                string formattedValue = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
                if (formattedValue != "None") {
                    toolTipText = "";
                    DataField def;
                    if (e.ColumnIndex == faultColNum) {
                        def = sDataRecordMetaData.GetFieldDefWithBriefName("FaultId");
                    }
                    else {
                        def = sDataRecordMetaData.GetFieldDefWithBriefName("AlarmId");
                    }

                    // For example, for the brief name "FaultId" and code "12", the first lookup
                    // key is "ALMFLT_eFaultId12".
                    string tempToken = "ALMFLT_e" + def.briefName;
                    foreach (string num in formattedValue.Split('|')) {
                        if (num.Trim() != "") {
                            string token = tempToken + num;
                            // The description is looked up by its enumeration token first, then by the plain value
                            if (def.mEnumItemToDescription.ContainsKey(token) && def.mEnumItemToDescription[token] != "") {
                                toolTipText = toolTipText + num + ", " + def.mEnumItemToDescription[token].Trim() + "\n";
                            }
                            else if (def.mEnumItemToDescription.ContainsKey(num) && def.mEnumItemToDescription[num] != "") {
                                toolTipText = toolTipText + num + ", " + def.mEnumItemToDescription[num].Trim() + "\n";
                            }
                            else if (num != "n/a") {
                                // Codes with no description still get a line, so every listed code
                                // shows up in the tooltip.
                                toolTipText = toolTipText + num + ", A newer version of the DataField.xml may be available.  Please contact Northwind Power for an update.\n";
                            }
                        }
                    }
                }
            }
            
            e.ToolTipText = toolTipText;
        }
        private void cycleFilterMenuItem_CheckedChanged(object sender, EventArgs e) {
            ToolStripDropDownButton dropDownButton = (sender as ToolStripMenuItem).OwnerItem as ToolStripDropDownButton;
            // The button text keeps everything up to and including the first ':' as its fixed
            // prefix. With no ':' present, IndexOf returns -1 and the prefix becomes empty.
            string baseButtonName = dropDownButton.Text.Substring(0, dropDownButton.Text.IndexOf(':') + 1);
            string selectedList = " ";
            bool isSelectAll=true;
            foreach (ToolStripMenuItem menuItem in dropDownButton.DropDownItems) {
                if (!menuItem.Checked) {
                    isSelectAll=false;
                }
                else {
                    // Each checked item is added with a trailing ", ", so the text starts with a
                    // space and, when short, ends with a separator.
                    selectedList+= menuItem.Text+", ";
                }
            }
            if (isSelectAll) { selectedList = " All"; }
            else if (selectedList.Length > 19) {
                selectedList = selectedList.Substring(0, 15) + " ...";
            }
            else if (selectedList == " ") {
                selectedList = " Empty";
            }
            dropDownButton.Text = baseButtonName + selectedList;

            // If another filter is narrowed down, the first cycle type option is unchecked
            if (!isSelectAll && dropDownButton != cycleTypeDropDownButton) {
                if( ((ToolStripMenuItem)cycleTypeDropDownButton.DropDownItems[0]).Checked) {
                    ((ToolStripMenuItem)cycleTypeDropDownButton.DropDownItems[0]).Checked = false;
                }
            }
            // Keeping the dropdown open between selections
            dropDownButton.ShowDropDown();
            ApplyFilterToMainForm();
        }
        private void ChargeCycleBand_ValuesChanged(Band sender, double newBeginValue, double newEndValue, ref bool cancelRendering)
        {
            mChargeCycleShortTermChart.ViewXY.XAxes[0].SetRange(newBeginValue, newEndValue);
        }
        /// <summary>
        /// Sets the range of the long term graph's band.
        /// Sets the range of the short term graph's x-axis
        /// </summary>
        /// <param name="axis"></param>
        private void ChargeCycleGraphXAxis_RangeChanged(double newBeginValue, double newEndValue, AxisBase axis, ref bool cancelRendering)
        {
            // Ranges of 5 units or less are refused. The short-term axis is snapped back to the
            // band, so the band is the only record of the accepted range.
            if (newEndValue - newBeginValue > 5)
            {
                mChargeCycleLongTermChart.ViewXY.Bands[0].ValueBegin = newBeginValue;
                mChargeCycleLongTermChart.ViewXY.Bands[0].ValueEnd = newEndValue;
            }
            else
            {
                mChargeCycleShortTermChart.ViewXY.XAxes[0].SetRange(mChargeCycleLongTermChart.ViewXY.Bands[0].ValueBegin, mChargeCycleLongTermChart.ViewXY.Bands[0].ValueEnd);
            }
            cancelRendering = false;
        }
  
        /// <summary>
        /// This event handler is necessary to make suer that the band always resides in between 
        /// the max and minimum limits of the Band. If the final max is bigger than the global maximum,
        /// then reset the range of x axis. (The order of assignment is important, as setting the valueBegin and valueEnd to be out of bounds would return a runtime error)
        /// </summary>
        /// <param name="newMin"></param>
        /// <param name="newMax"></param>
        /// <param name="axis"></param>
        private void mChargeCycleDataLongTermChart_RangeChanged(double newMin, double newMax, AxisBase axis, ref bool cancelRendering)
        {
            cancelRendering = true;
            double minLimit = mChargeCycleLongTermChart.ViewXY.Bands[0].MinLimit;
            double maxLimit = mChargeCycleLongTermChart.ViewXY.Bands[0].MaxLimit;
            // This branch runs only when the new range lies strictly inside the band limits. The
            // axis is kept at the full limits while the band carries the selection.
            if (newMax < maxLimit && newMin > minLimit)
            {
                axis.SetRange(minLimit, maxLimit);
                // ValueEnd is set before ValueBegin and again after it, so that at no point does
                // begin pass end or either value go out of bounds, whichever way the range moved.
                mChargeCycleLongTermChart.ViewXY.Bands[0].ValueEnd = newMax;
                mChargeCycleLongTermChart.ViewXY.Bands[0].ValueBegin = newMin;
                mChargeCycleLongTermChart.ViewXY.Bands[0].ValueEnd = newMax;
            }
            else if (newMax > maxLimit || newMin < minLimit)
            {
                axis.SetRange(minLimit, maxLimit);
            }
        }

        private void OnChargeCycleGraphPointSeriesSingleClick(object sender, EventArgs e)
        {
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            if (mouseArgs.Button == MouseButtons.Right)
            {
                PointLineSeries pLS = sender as PointLineSeries;
                // The series must have been registered in the lookup when it was created,
                // otherwise this indexer throws.
                string chosenSerialNum = sPointLineSeriesToSerialNumLookup[pLS];
                ContextMenu chargerClickMenu = new ContextMenu()
                {
                    MenuItems = { new MenuItem("Display Charger Summary for " + chosenSerialNum) }
                };
                chargerClickMenu.MenuItems[0].Click += OnDisplayChargerSummaryMenuItemClick;
                // The serial number travels in the menu item Name and is read back by
                // OnDisplayChargerSummaryMenuItemClick.
                chargerClickMenu.MenuItems[0].Name = chosenSerialNum;
                Point pt = this.PointToClient(Cursor.Position);
                chargerClickMenu.Show(this, pt);
            }
        }
        private void ImportRemovableDrive_Click(object sender, EventArgs e) {
            ToolStripItem menuItem = sender as ToolStripItem;
            // Starts the manual async 
            GetImportAndRefreshBackgroundWorker("USB", new string[] { menuItem.Name }).RunWorkerAsync();
        }
        private void UpdateNewChargerVec(Dictionary<string, List<string>> newChargers) {

            foreach (KeyValuePair<string, List<string>> entry in newChargers) {
                string fleetName = entry.Key;
                foreach (string serialNum in entry.Value) {
                    if (!newChargerUSBImportVec.ContainsKey(fleetName)) {
                        newChargerUSBImportVec.Add(fleetName, new List<string>());
                    }

                    // Serial numbers are deduplicated per fleet, so importing the same drive twice
                    // does not list the same charger twice.
                    if (!newChargerUSBImportVec[fleetName].Contains(serialNum)) {
                        newChargerUSBImportVec[fleetName].Add(serialNum);
                    }
                }
            }
        }

        private void browseFolderToolStripMenuItem_Click(object sender, EventArgs e) {
            // An empty selection is treated as cancelled. Folders go through the same "USB" import
            // path as removable drives.
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK && folderBrowserDialog1.SelectedPath != "") {
                // Starts manual async
                GetImportAndRefreshBackgroundWorker("USB", new string[] { folderBrowserDialog1.SelectedPath }).RunWorkerAsync();
            }
        }
        /// <summary>
        /// Putting a tally graph graph into full render mode. Or sending it from full render mode to the 4-panel split panel
        /// </summary>
        private void OnChargerSummaryGraph_DoubleClick(object sender, EventArgs e) {
            Control graph = sender as Control;
            TableLayoutPanel originalTable = graph.Parent as TableLayoutPanel;
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer3.Panel1.SuspendLayout();
            
            // 1. graph not in full render mode. Hence, switch it into full render mode
            if (ChargerSummaryDataGridView.Parent != splitContainer3.Panel1 && graph.Parent != splitContainer3.Panel1) {
                // This assumes the big panel holds its current occupant at Controls[1], and that
                // occupant is returned to its table first.
                toolTip.SetToolTip(splitContainer3.Panel1.Controls[1], "Double Click to Enlarge");
                toolTip.SetToolTip(graph, "Double Click to Shrink");
                putGraphBack(splitContainer3.Panel1.Controls[1]);
                // shrinking the width of panel in the 4 panel view.
                // Note that this does not change the destination of the graph
                // This is just a precursor, in that moving any graphs in the full render mode will cause the
                // graph in the 4 panel mode will expand back to default width.
                originalTable.ColumnStyles[originalTable.GetColumn(graph)].Width = 0f;
                // Move the full render graph to the big panel
                graph.Parent = splitContainer3.Panel1;
            }
            // 2. Graph that want to be expanded is not in the full render mode, 
            //    but there are graph in the full render mode. Hence, putting the graph in the full render mode on hold, and expand the graph
            else if (graph.Parent != splitContainer3.Panel1) {
                toolTip.SetToolTip(graph, "Double Click to Shrink");
                // shrinking the width of panel in the 4 panel view.
                // Note that this does not change the destination of the graph
                // This is just a precursor, in that moving any graphs in the full render mode will cause the
                // graph in the 4 panel mode will expand back to default width.
                originalTable.ColumnStyles[originalTable.GetColumn(graph)].Width = 0f;
                // The table is moved into the side panel so that the enlarged graph can take the
                // big panel while the table stays visible.
                ChargerSummaryDataGridView.Parent = splitContainer1.Panel1;
                graph.Parent = splitContainer3.Panel1;
                splitContainer1.Panel1Collapsed = false;
                TallyGraphRestoreBtn.Visible = true;
            }
            // 3. "Closing" the graph in the full render mode
            else {
                toolTip.SetToolTip(graph, "Double Click to Enlarge");
                putGraphBack(graph);
                ChargerSummaryDataGridView.Parent = splitContainer3.Panel1;
                splitContainer1.Panel1Collapsed = true;
                TallyGraphRestoreBtn.Visible = false;
            }

            // In either case, we move the legend boxes in front of the graphs in the full render mode, and back as needed
            ChargerUseCaseGraph.View3D.LegendBox.Visible = (ChargerUseCaseGraph.Parent == splitContainer3.Panel1);
            CycleDurationVsCycleGraph.ViewXY.LegendBox.Visible = (CycleDurationVsCycleGraph.Parent == splitContainer3.Panel1);
            BattTempMaxVsCycleGraph.ViewXY.LegendBox.Visible = (BattTempMaxVsCycleGraph.Parent == splitContainer3.Panel1);
            AHrReturnVsCycleGraph.ViewXY.LegendBox.Visible = (AHrReturnVsCycleGraph.Parent == splitContainer3.Panel1);
            PackVoltVsCycleGraph.ViewXY.LegendBox.Visible = (PackVoltVsCycleGraph.Parent == splitContainer3.Panel1);

            ChangeChargerSummaryRowColor();
            splitContainer3.Panel1.ResumeLayout();
            splitContainer3.Panel1.Refresh();
            splitContainer1.Panel1.ResumeLayout();
            splitContainer1.Panel1.Refresh();
            tableLayoutPanel4.ResumeLayout();
            tableLayoutPanel4.Refresh();
            tableLayoutPanel5.ResumeLayout();
            tableLayoutPanel5.Refresh();
            // The focus goes to whichever control now sits at Controls[1] of the big panel.
            splitContainer3.Panel1.Controls[1].Focus();
       }

        private void OnDisplayChargeCycleSummaryMenuItemClick(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            DisplayChargeCycleSummaryForm(menuItem.Name);
        }

        private void cycleSummaryButton_Click(object sender, EventArgs e)
        {
            if (mChargerCycleSummaryListDataGridView.SelectedRows.Count > 0)
            {
                // The first selected row decides which cycle opens, so with several rows selected
                // the rest are ignored.
                DisplayChargeCycleSummaryForm(mChargerCycleSummaryListDataGridView.SelectedRows[0].Cells["CId"].FormattedValue.ToString());
            }
        }

        private void OnDisplayChargerSummaryMenuItemClick(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            displayChargerSummary(menuItem.Name);
        }

        /// <summary>
        /// Displays the charger summary of the selected row, either in the ChargerSummaryDataGridView or in the Charge Cycles tab.  
        /// </summary>
        private void chargerSummaryButton_Click(object sender, EventArgs e)
        {
            if (MainDisplayTabControl.SelectedIndex == 0)
            {
                if (ChargerSummaryDataGridView.SelectedRows.Count > 0)
                {
                    displayChargerSummary(ChargerSummaryDataGridView.SelectedRows[0].Cells["serialNum"].FormattedValue.ToString());
                }
            }
            else if (MainDisplayTabControl.SelectedIndex == 1)
            {
                if (mChargerCycleSummaryListDataGridView.SelectedRows.Count > 0)
                {
                    displayChargerSummary(mChargerCycleSummaryListDataGridView.SelectedRows[0].Cells["serialNum"].FormattedValue.ToString());
                }
            }
        }
        private void timelineButton_Click(object sender, EventArgs e)
        {
            if (MainDisplayTabControl.SelectedIndex == 0)
            {
                if (ChargerSummaryDataGridView.SelectedRows.Count > 0)
                {
                    string serialNum = ChargerSummaryDataGridView.SelectedRows[0].Cells["serialNum"].FormattedValue.ToString();
                    ShowTimelineForm(serialNum);
                }
            }
        }
        private void timelineItem_Click(object sender, EventArgs e) {
            MenuItem menuItem = sender as MenuItem;
            ShowTimelineForm(menuItem.Name);
        }


        private void OnExportCurveDataToCSV(object sender, EventArgs e)
        {
            // The dialog is never opened twice. The cycle id is passed through the export button's
            // Name.
            if (!curveExportSelectionForm.Visible && mChargerCycleSummaryListDataGridView.SelectedRows.Count > 0)
            {
                curveExportSelectionForm.ExportButton.Name = mChargerCycleSummaryListDataGridView.SelectedRows[0].Cells["CId"].FormattedValue.ToString();
                curveExportSelectionForm.Show(this);
            }
        }
        private void OnExportAllChargeCycleSummaryMenuItemClick(object sender, EventArgs e)
        {
            List<string> fieldsToInclude = new List<string>();
            if (mChargerCycleSummaryListDataGridView.DataSource != null)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    string currentColumnsVisible = "";
                    // Columns are taken in the DataTable's order, but only if the grid column of
                    // the same name is visible. The grid must therefore have a column for every
                    // table column.
                    for (int j = 0; j < ((DataTable)(mChargerCycleSummaryListDataGridView.DataSource)).Columns.Count; j++)
                    {
                        string colName = ((DataTable)(mChargerCycleSummaryListDataGridView.DataSource)).Columns[j].ColumnName;
                        if (mChargerCycleSummaryListDataGridView.Columns[colName].Visible == true)
                        {
                            fieldsToInclude.Add(colName);
                            currentColumnsVisible = currentColumnsVisible + colName + ",";
                        }
                    }
                    // DefaultView.ToTable keeps the current row filter and sort, so the export
                    // matches what the user sees.
                    DataTable dataToExport = ((DataTable)(mChargerCycleSummaryListDataGridView.DataSource)).DefaultView.ToTable();
                    string ret = ChargerDataHandler.InputConditioner.ExportChargerTable(saveFileDialog1.FileName, fieldsToInclude, dataToExport);
                    // An empty return means success; any other text is shown as an error message.
                    if (ret != "")
                    {
                        MessageBox.Show(ret);
                    }
                }
            }
        }
        private void ChargerListBox_CheckStateChanged(object sender, EventArgs e) {

            // The stack makes this reentrant. Layout is suspended and resumed only by the
            // outermost caller, and single-item refreshes are skipped while a bulk
            // "ChangeMultipleCheckBoxsState" operation is on top.
            if (refreshStack.Count == 0 || refreshStack.Peek().ToString() != "ChangeMultipleCheckBoxsState") {
                if (refreshStack.Count == 0) {
                    this.SuspendLayout();
                }
                refreshStack.Push("ChargerListItemCheck");
                Cursor.Current = Cursors.WaitCursor;
                // Change the status of charger cycles displayed in graphs and the datagrid table
                ChargerSelectionChanged();
                refreshStack.Pop();
                if (refreshStack.Count == 0) {
                    Cursor.Current = Cursors.Default;
                    this.ResumeLayout();
                }
            }
        }
        /// <summary>
        /// Right click options after selecting one column header to add average cycle columns or reset the sorting
        /// </summary>
        private void OnChargerSummaryDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                ContextMenu columnAdditionMenu = new ContextMenu();
                MenuItem addAveMenuItem = new MenuItem("Add an Average Cycle Column to Table");
                MenuItem resetSortOrder = new MenuItem("Reset Table Sorting");
                resetSortOrder.Click += unsort_Click;
                columnAdditionMenu.MenuItems.Add(addAveMenuItem);
                columnAdditionMenu.MenuItems.Add(resetSortOrder);
                //adding a bunch of available fields to the context menu

                foreach (string briefName in chargeCycleMenuItems) {
                    MenuItem childMenu = new MenuItem(sDataRecordMetaData.GetFieldDefWithBriefName(briefName).fullName);
                    childMenu.Name = briefName;
                    // Checking a column exist if "Ave"+briefName exist
                    childMenu.Checked = ChargerSummaryDataGridView.Columns["Ave" + briefName] != null ? true : false;
                    childMenu.Click += columnMenuItem_Click;
                    addAveMenuItem.MenuItems.Add(childMenu);
                }
                Point pt = ChargerSummaryDataGridView.PointToClient(Cursor.Position);
                columnAdditionMenu.Show(ChargerSummaryDataGridView, pt);
            }
        }



        
    }
}
