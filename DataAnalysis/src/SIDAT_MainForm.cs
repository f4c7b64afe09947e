/*
 * Shows a Windows Forms window that lists the chargers stored in a SQLite database, one grid row
 * each, and imports more charger data on background workers. On load it opens one shared
 * connection, reads every charger into dictionaries keyed by serial number, and builds each row
 * from decoded NVS fields plus alarm and fault flags queried up to the cycle limit. Every import,
 * from a drive, folder, dropped files or CAN files, ends by rereading the chargers and the newly
 * added set and rebuilding the table, which reapplies the filter and row colouring. A timer keeps
 * the drive menu current, and double-clicking a row opens the cycle views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Text;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;
using ChargerDataHandler;
using COBSRecordParser;
using NVSParser;
using IDATUI;
using NewNVSParam_t = NVSParser.CIDManageNVS.NewNVSParam_t;
namespace DataAnalysis
{
    public class SIDAT_MainForm : Form
    {
        /// <summary>
        /// Describes one summary-grid column: the DataTable column name and value type, plus the
        /// grid header text, autosize mode and visibility. It is used only by
        /// initializeGridViewTables, which applies these settings to the grid column that binding
        /// creates for each DataColumn.
        /// </summary>
        private struct ColumnAttribute
        {
            public string name;
            public string headerText;
            public Type type;
            public DataGridViewAutoSizeColumnMode autoSizeMode;
            public bool visibility;

            public ColumnAttribute(string name, string headerText, Type type, DataGridViewAutoSizeColumnMode autoSizeMode, bool visibility)
            {
                this.name = name;
                this.headerText = headerText;
                this.type = type;
                this.autoSizeMode = autoSizeMode;
                this.visibility = visibility;
            }
        }

        //CONTROLS//
        private SIDAT_ChargerCycleControl chargerCycleControls;
        private SIDAT_AuxDcDcCycleControl auxDcDcCycleControls;

        /// <summary>
        /// Built from the executable's folder. MainForm_Load builds its database path from the
        /// current directory ("."), so both point to the same Support folder only when the process
        /// starts in the executable's folder.
        /// </summary>
        public static string SupportFolderPath = Path.Combine(Application.StartupPath, "Support");

        //DIRECTORY PATHS//
        public string loggingFolderPath;
        public string reportFolderPath;

        // Path for SQLite Database
        public string DBFilePath;

        /// <summary>
        /// The number of cycles passed to each per-charger alarm and fault query and to the cycle
        /// controls. It starts at 50, matching the text box default, and -1 stands for "all". Only
        /// cycleLimitTextBox_KeyDown changes it.
        /// </summary>
        public static int limit = 50;
        /// <summary>
        /// Holds the serial numbers returned by the last-added query. QueryLastAddedChargers clears
        /// and refills it, and ApplyFilterToChargerSummary turns it into the row filter when the
        /// NEW DATA ONLY box is checked.
        /// </summary>
        public static HashSet<string> newlyAddedChargers = new HashSet<string>();

        /// <summary>
        /// Raw NVS bytes per serial number, as read by GetAllChargers. A charger appears in the
        /// grid only if it has an entry here.
        /// </summary>
        public Dictionary<string, byte[]> serialNumToNVSData;
        /// <summary>
        /// Database charger id per serial number. It is used for the alarm and fault queries and
        /// for deletes, and OnDeleteSelectedChargerClick removes entries from it.
        /// </summary>
        public Dictionary<string, int> serialNumToCId;
        /// <summary>
        /// A flag per serial number that is passed, with the raw NVS bytes, to
        /// GetNVSFieldValueToDisplay. Every key in serialNumToNVSData must also be present here, or
        /// the indexer throws.
        /// </summary>
        public Dictionary<string, bool> serialNumToIsCobs;
        public Dictionary<string, string> serialNumToSyslog;
        /// <summary>
        /// Decoded fields per serial number: field name to (parameter, display string, flag).
        /// RefreshChargerTable uses Item2 only when Item3 is true. When Item3 is false, the cell
        /// index is recorded in RowCellIdxCRCFailed and its text is drawn red.
        /// </summary>
        public Dictionary<string, Dictionary<string, Tuple<NewNVSParam_t, string, bool>>> serialNumTofieldValueToDisplay;

        /// <summary>
        /// Opened once in MainForm_Load and passed to both cycle controls. Imports also use it from
        /// a worker thread, which is why SetChargerMenuToolStrip disables the controls that would
        /// query it during an import.
        /// </summary>
        public static SQLiteConnection Connection = null;

        /// <summary>
        /// NVS field names listed for the dev access level. The user list below differs: it omits
        /// several counters and adds CUMCHARGECYCLECOUNT.
        /// </summary>
        internal static string[] DevChargerSummaryVariables =
            new string[] {"SMPMODEL"
                        , "DQTMODELNUMBER"
                        , "CABLERESISTANCE"
                        , "CUMNUMCOMPLETEDCHARGES"
                        , "CUMNUMMAINTENANCECHARGES"
                        , "CUMNUMEQUALISATIONCHARGES"
                        , "CUMNUMOPPORTUNITYCHARGES"
                        , "CUMNUMCHARGERSSTARTEDWOAHTARGET"
                        , "CUMNUMACRELAYOPEN"
                        , "CUMNUMDCRELAYOPEN"
                        , "CUMNUMACINTERRUPTEDCHARGES"
                        , "CUMNUMDCINTERRUPTEDCHARGES"
                        , "CUMNUMEQUIVALENTFULLCHARGES"
                        , "CUMCHARGEELAPSEDTIME"
                        , "CUMTIMEINSTORAGEMODE"
                        , "CUMCHARGERAHRETURNED"
                        , "CUMCHARGERENERGYRETURNED"
                        , "CUMEQUIVALENTFULLPOWERHR"
            , "LASTAPPINFO"
            , "DEFAULTALGOVER"
            , "STOREDALGOVERINFO"
            , "STOREDSWVERINFO"};
        internal static string[] UserChargerSummaryVariables =
            new string[] {"DQTMODELNUMBER"
                        , "CUMCHARGECYCLECOUNT"
                        , "CUMNUMCOMPLETEDCHARGES"
                        , "CUMNUMMAINTENANCECHARGES"
                        , "CUMNUMEQUALISATIONCHARGES"
                        , "CUMNUMACINTERRUPTEDCHARGES"
                        , "CUMNUMDCINTERRUPTEDCHARGES"
                        , "CUMCHARGEELAPSEDTIME"
                        , "CUMCHARGERAHRETURNED"
                        , "LASTAPPINFO"
                        , "DEFAULTALGOVER"
                        , "STOREDALGOVERINFO"};

        /// <summary>
        /// Created once in the constructor and reused. The toolbar handlers either focus a form or
        /// show it owned by this window.
        /// </summary>
        BinParseFileSelectionForm binParseFileSelectionForm;
        NvsParseFileSelectionForm nvsParseFileSelectionForm;
        /// <summary>
        /// SetProgressPercentage replaces this with a fresh form whenever the current one is
        /// hidden, so the instance from the constructor is never the one shown.
        /// </summary>
        ProgressForm progressForm;

        // For Imports
        private BackgroundWorker CheckForUSB;

        /// <summary>
        /// Static, so it is built from the four XML files in the Support folder before the first
        /// instance is constructed. Both parse forms receive this one object.
        /// </summary>
        public static DataRecordMetaData sDataRecordMetaData
            = new DataRecordMetaData(Path.Combine(SupportFolderPath, "DataFormats.xml"),
                                     Path.Combine(SupportFolderPath, "DataFields.xml"),
                                     Path.Combine(SupportFolderPath, "DataRecords.xml"),
                                     Path.Combine(SupportFolderPath, "FieldValueMap.xml"));
        
        /// <summary>
        /// Any value other than "dev" hides the CAN separator and the bin and NVS parsing buttons,
        /// and drops the schema version from summary titles. The constructor overwrites this static
        /// value.
        /// </summary>
        public static string accessLevel = "dev";

        public SIDAT_MainForm(string accessLevel)
        {
            // InitializeComponent must run first, because every later line uses controls it
            // creates.
            InitializeComponent();
            GridColumnBinding.Attach(ChargerSummaryDataGridView);
            
            progressForm = new ProgressForm();
            binParseFileSelectionForm = new BinParseFileSelectionForm(sDataRecordMetaData, SupportFolderPath, true);
            nvsParseFileSelectionForm = new NvsParseFileSelectionForm(sDataRecordMetaData, SupportFolderPath);
            CheckForUSB = new BackgroundWorker();
            CheckForUSB.DoWork += checkingForUSB;

            string gitHashDisplay = "";
            // The file is looked up relative to the current directory. Substring(0, 6) throws if
            // the file holds fewer than six characters.
            if (File.Exists("./GitHash.txt"))
            {
                string gitHash = File.ReadAllText("./GitHash.txt");
                gitHashDisplay = ", " + gitHash.Substring(0, 6);
            }
            // Appends to the designer title "Simple IDAT", giving "Simple IDAT: v2.0.0" followed
            // by ", " and the first six characters of the hash when the file exists.
            this.Text += ": v2.0.0" + gitHashDisplay;

            // Initial Setups
            this.BackButton.Visible = false;
            // The form starts on the summary grid (Panel1). The cycle views in Panel2 stay
            // collapsed until displayChargeCycles swaps the two panels.
            this.ChargeCycleSuperSplitContainer.Panel1Collapsed = false;
            this.ChargeCycleSuperSplitContainer.Panel2Collapsed = true;

            // The per-selection buttons stay hidden until
            // ChargerSummaryDataGridView_SelectionChanged shows them for a selection.
            this.chargerSummaryButton.Visible = false;
            this.chargerSummarySeparator.Visible = false;
            this.ChargeCyclesButton.Visible = false;
            this.ChargeCyclesSeparator.Visible = false;
            this.DeleteChargerButton.Visible = false;
            this.DeleteChargerSeparator.Visible = false;

            this.ImportCANButton.Visible = true;

            SIDAT_MainForm.accessLevel = accessLevel;

            if (accessLevel != "dev")
            {
                this.importCANSeparator.Visible = false;
                this.binFileParsingButton.Visible = false;
                this.binSeparator.Visible = false;
                this.nvsFileParsingButton.Visible = false;
                this.nvsSeparator.Visible = false;
            }

            // The columns must exist before MainForm_Load adds rows, because RefreshChargerTable
            // reads the column names to fill each row.
            initializeGridViewTables();
        }

        private void SIDAT_MainForm_Shown(object sender, EventArgs e)
        {
            // Each completed drive scan restarts the timer, so the next scan starts one 1500 ms
            // interval after the previous one ends. This handler is attached only once the form is
            // first shown.
            CheckForUSB.RunWorkerCompleted += (d, s) => { timDriveUpdater.Start(); };
            // Reapplies the filter and colouring once the grid is visible. The static
            // newlyAddedChargers was filled only after Load's own table refresh had already run.
            ApplyFilterToChargerSummary();
        }

        ///***********************************///
        /// FORM INITIALIZATION                ///
        ///***********************************///

        private void MainForm_Load(object sender, EventArgs e)
        {
            //********Initialize paths*****/
            loggingFolderPath = "./";
            // reportFolderPath is set here, but nothing in this class reads it.
            reportFolderPath = Path.Combine(".\\", "Report");

            //********Initialize database*****/
            this.DBFilePath = Path.Combine(".\\", "Support", "SMP_ChargeCycleDB.sqlite");
            // The Support folder must exist before the empty database template can be copied into
            // it.
            if (!Directory.Exists(Path.Combine(".\\", "Support")))
            {
                Directory.CreateDirectory(Path.Combine(".\\", "Support"));
            }
            
            if (!Directory.Exists(this.loggingFolderPath))
            {
                Directory.CreateDirectory(this.loggingFolderPath);
            }

            if (!File.Exists(this.DBFilePath))
            {
                // On first run, a copy of the empty template database becomes the working
                // database. Existing databases are never overwritten, because the copy happens
                // only when the file is missing.
                File.Copy(Path.Combine(SIDAT_MainForm.SupportFolderPath, "Empty_SMP_ChargeCycleDB.sqlite"), this.DBFilePath, true);
                // Resets the file attributes on the copy, clearing any read-only flag carried over
                // from the template, so that SQLite can write to it.
                File.SetAttributes(this.DBFilePath, FileAttributes.Normal);
            }

            Connection = new SQLiteConnection(@"Data Source=" + this.DBFilePath);
            Connection.Open();

            // Both cycle controls share the one connection and receive whether the access level is
            // "dev". They fill the upper and lower panes of the sub splitter.
            this.chargerCycleControls = new SIDAT_ChargerCycleControl(Connection, accessLevel == "dev");
            this.chargerCycleControls.Dock = DockStyle.Fill;
            this.ChargeCycleSubSplitContainer.Panel1.Controls.Add(this.chargerCycleControls);

            this.auxDcDcCycleControls = new SIDAT_AuxDcDcCycleControl(Connection, accessLevel == "dev");
            this.auxDcDcCycleControls.Dock = DockStyle.Fill;
            this.ChargeCycleSubSplitContainer.Panel2.Controls.Add(this.auxDcDcCycleControls);

            // The order matters. GetAllChargers fills the dictionaries that RefreshChargerTable
            // reads, and QueryLastAddedChargers runs last, so the Shown handler's
            // ApplyFilterToChargerSummary sees the new set.
            GetAllChargers();
            RefreshChargerTable();
            QueryLastAddedChargers();
        }

        /// <summary>
        /// Runs on the CheckForUSB worker thread. The scan result maps each drive key to its volume
        /// name and charger count, and only the menu update is marshalled to the UI thread.
        /// </summary>
        private void checkingForUSB(object sender, DoWorkEventArgs e)
        {
            Dictionary<string, Tuple<string, int>> driveNameToNumChargers = InputConditioner.GetRemovableDrivesAndNumChargers();
            MethodInvoker action = delegate
            {
                foreach (string driveLetter in driveNameToNumChargers.Keys)
                {
                    // A drive is added once, keyed by its drive key, and only if it holds at least
                    // one charger. A listed drive whose count drops to zero stays in the menu,
                    // because the loop below removes only missing keys.
                    if (!importChargerDropDownButton.DropDownItems.ContainsKey(driveLetter) && driveNameToNumChargers[driveLetter].Item2 != 0)
                    {
                        // For a drive named "DATA" holding 3 chargers, the text reads "DATA (" +
                        // key + ") - 3 Chargers". A count of 1 drops the "s".
                        string itemName = driveNameToNumChargers[driveLetter].Item1 + " (" + driveLetter + ") - " + driveNameToNumChargers[driveLetter].Item2
                                                + " Charger" + (driveNameToNumChargers[driveLetter].Item2 > 1 ? "s" : "");
                        importChargerDropDownButton.DropDownItems.Add(itemName);
                        int index = importChargerDropDownButton.DropDownItems.Count - 1;
                        // The item Name holds the drive key. ContainsKey and RemoveByKey find the
                        // item by it, and ImportRemovableDrive_Click passes it as the import path.
                        importChargerDropDownButton.DropDownItems[index].Name = driveLetter;
                        importChargerDropDownButton.DropDownItems[index].Click += new EventHandler(ImportRemovableDrive_Click);
                    }
                }

                // The loop runs backwards, so a removal skips no item, and stops at 1 so that item
                // 0, "Browse Folder", is never removed. An item stays listed as long as its drive
                // letter is still reported.
                for (int i = importChargerDropDownButton.DropDownItems.Count - 1; i >= 1; i--)
                {
                    string driveName = importChargerDropDownButton.DropDownItems[i].Name;

                    if (!driveNameToNumChargers.Keys.Contains(driveName))
                        importChargerDropDownButton.DropDownItems.RemoveByKey(driveName);
                }
            };

            // The worker thread always needs to marshal. BeginInvoke returns without waiting, so
            // the scan can complete, and the timer restart, before the menu update runs.
            if (importChargerDropDownButton.GetCurrentParent().InvokeRequired)
            {
                this.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Binding the empty DataTable first lets each DataColumn added in the loop generate a grid
        /// column of the same name, which the loop then styles by name. The dictionary keys 0 to 7
        /// fix the column order, and column 0 (SerialNum) is what row[0] refers to elsewhere.
        /// </summary>
        private void initializeGridViewTables()
        {
            DataTable chargerSummaryDataTable = new DataTable();

            ChargerSummaryDataGridView.DataSource = chargerSummaryDataTable;
            
            Dictionary<int, ColumnAttribute> columns = new Dictionary<int, ColumnAttribute>();
            int j = 0;
            // Add Charger Columns
            columns.Add(j++,
                        new ColumnAttribute("SerialNum", "Serial Number", typeof(string), DataGridViewAutoSizeColumnMode.AllCellsExceptHeader, true));
            columns.Add(j++,
                        new ColumnAttribute("LASTAPPINFO", "SW Version", typeof(string), DataGridViewAutoSizeColumnMode.Fill, true));
            columns.Add(j++,
                        new ColumnAttribute("AlgoID", "Active Algorithm", typeof(int), DataGridViewAutoSizeColumnMode.Fill, true));
            columns.Add(j++,
                        new ColumnAttribute("FaultIdCurve", "Faults", typeof(string), DataGridViewAutoSizeColumnMode.Fill, true));
            columns.Add(j++,
                        new ColumnAttribute("AlarmIdCurve", "Alarms/Errors", typeof(string), DataGridViewAutoSizeColumnMode.Fill, true));
            columns.Add(j++,
                        new ColumnAttribute("CUMCHARGERAHRETURNED", "Lifetime Amp-Hr Returned", typeof(double), DataGridViewAutoSizeColumnMode.Fill, true));
            columns.Add(j++,
                                new ColumnAttribute("CUMCHARGECYCLECOUNT", "Lifetime Cycles", typeof(double), DataGridViewAutoSizeColumnMode.Fill, true));
            // The hidden Sort column holds the fault and alarm weight computed in
            // RefreshChargerTable. It drives the default "[Sort] DESC" order, so rows with faults
            // come first, then rows with alarms.
            columns.Add(j++,
                        new ColumnAttribute("Sort", "Sorting", typeof(double), DataGridViewAutoSizeColumnMode.Fill, false));
            for (int i = 0; i < columns.Keys.Count; i++)
            {
                var colAttribute = columns[i];
                var col = new DataColumn(colAttribute.name, colAttribute.type);
                // Allowing DBNull lets cells be empty when a field failed its check or did not
                // parse, because RefreshChargerTable leaves those row entries null.
                col.AllowDBNull = true;
                chargerSummaryDataTable.Columns.Add(col);
                ChargerSummaryDataGridView.Columns[colAttribute.name].HeaderText = colAttribute.headerText;
                ChargerSummaryDataGridView.Columns[colAttribute.name].AutoSizeMode = colAttribute.autoSizeMode;
                ChargerSummaryDataGridView.Columns[colAttribute.name].Visible = colAttribute.visibility;
            }
            chargerSummaryDataTable.DefaultView.Sort = "[Sort] DESC";

            //give the cells different formatting
            ChargerSummaryDataGridView.Columns["AlgoID"].DefaultCellStyle.Font = new Font(Control.DefaultFont, FontStyle.Italic);

            // Freezing column 0 keeps the serial number visible while the other columns scroll
            // horizontally.
            ChargerSummaryDataGridView.Columns[0].Frozen = true;
        }
        /// <summary>
        /// Rebuilds every row from the cached dictionaries and runs alarm and fault queries against
        /// the database for each charger. It must follow GetAllChargers, and it ends by reapplying
        /// the filter and colouring and by refreshing the charger cycle control with the current
        /// limit.
        /// </summary>
        private void RefreshChargerTable()
        {
            ((DataTable)ChargerSummaryDataGridView.DataSource).Clear();
            this.RowCellIdxCRCFailed.Clear();
            foreach (var serialNum in serialNumToCId.Keys)
            {
                // Chargers with a database id but no NVS data get no row.
                // serialNumTofieldValueToDisplay has entries for exactly the NVS keys, so the
                // indexer below finds one.
                if (serialNumToNVSData.ContainsKey(serialNum))
                {
                    Dictionary<string, Tuple<NewNVSParam_t, string, bool>> fieldValueToDisplay = serialNumTofieldValueToDisplay[serialNum];

                    var columns = ChargerSummaryDataGridView.Columns;
                    var row = new string[columns.Count];
                    // Builds the row as strings in grid column order. Adding the row converts each
                    // string to the column type, and null entries become DBNull.
                    for (int i = 0; i < columns.Count; i++)
                    {
                        string v = null;
                        string columnName = columns[i].Name;
                        switch (columnName)
                        {

                            case "SerialNum":
                                row[i] = serialNum;
                                break;
                            case "LASTAPPINFO":
                                // The indexer throws KeyNotFoundException if the decoded fields
                                // lack this name, as it does for the other named fields below.
                                var lastAppInfoTuple = fieldValueToDisplay["LASTAPPINFO"];
                                if (lastAppInfoTuple != null && lastAppInfoTuple.Item3)
                                {
                                    string[] swVers = lastAppInfoTuple.Item2.Split('|')[0].Split(',');
                                    v = swVers[0] + "." + swVers[1] + "." + swVers[3] + "." + swVers[2];
                                }
                                row[i] = v;
                                break;
                            case "AlgoID":
                                var defaultAlgoVerTuple = fieldValueToDisplay["DEFAULTALGOVER"];
                                if (defaultAlgoVerTuple != null && defaultAlgoVerTuple.Item3)
                                {
                                    // The active algorithm is the first comma-separated part of
                                    // DEFAULTALGOVER. For example, "7,3" gives "7", which the int
                                    // column then stores.
                                    v = defaultAlgoVerTuple.Item2.Split(',')[0];
                                }
                                row[i] = v;
                                break;
                            case "AlarmIdCurve":
                            case "FaultIdCurve":
                                bool yesNo = false;
                                // Only the out flag is used, and the returned column data is
                                // ignored. The query receives the charger id and the current
                                // limit, so the Yes/No answer can change when the limit changes.
                                SQLiteDatabaseWrapper.GetColumnByChargerId(Connection, columns[i].Name, serialNumToCId[serialNum], limit, out yesNo);
                                row[i] = yesNo ? "Yes" : "No";
                                break;
                            case "CUMCHARGERAHRETURNED":
                                var csumTuple = fieldValueToDisplay["CUMCHARGERAHRETURNED"];
                                if (csumTuple != null && csumTuple.Item3)
                                {
                                    float f_v = 0;

                                    if (float.TryParse(fieldValueToDisplay["CUMCHARGERAHRETURNED"].Item2, out f_v))
                                    {
                                        // Format "0.#" keeps at most one decimal, so 1234.56 shows
                                        // as "1234.6" and 1234.0 as "1234". If parsing fails, v
                                        // stays null and the cell stays empty.
                                        v = f_v.ToString("0.#");
                                    }
                                }
                                row[i] = v;
                                break;
                            case "CUMCHARGECYCLECOUNT":
                                var cycleCountTuple = fieldValueToDisplay["CUMCHARGECYCLECOUNT"];
                                if (cycleCountTuple != null && cycleCountTuple.Item3)
                                {
                                    float f_v = 0;

                                    if (float.TryParse(fieldValueToDisplay["CUMCHARGECYCLECOUNT"].Item2, out f_v))
                                    {
                                        // Format "0" rounds to a whole number, so 12.7 shows as
                                        // "13".
                                        v = f_v.ToString("0");
                                    }
                                }
                                row[i] = v;
                                break;
                            // This case reads the FaultIdCurve and AlarmIdCurve entries already
                            // written to the row, so Sort must stay after both in column order. A
                            // fault weighs 10 and an alarm 1, so both give 11, a fault alone 10,
                            // an alarm alone 1 and neither 0.
                            case "Sort":
                                int sort = 0;
                                if (row[columns["FaultIdCurve"].Index] == "Yes")
                                {
                                    sort += 10;
                                }
                                if (row[columns["AlarmIdCurve"].Index] == "Yes")
                                {
                                    sort += 1;
                                }
                                row[i] = sort.ToString();
                                break;
                            default:
                                // Any column not named above gets "-1".
                                row[i] = "-1";
                                break;
                        }
                    }

                    var rows = ((DataTable)ChargerSummaryDataGridView.DataSource).Rows;
                    rows.Add(row);

                    for (int i = 0; i < columns.Count; i++)
                    {
                        // Only columns whose Name is also a decoded field key can be marked, such
                        // as the NVS-named columns. A null tuple or a true Item3 leaves the cell
                        // unmarked.
                        if (fieldValueToDisplay.ContainsKey(columns[i].Name) && fieldValueToDisplay[columns[i].Name] != null && !fieldValueToDisplay[columns[i].Name].Item3)
                        {
                            // row[0] is the serial number, because SerialNum is column 0. The list
                            // stores column indices, which ChangeChargerSummaryRowColor paints
                            // red.
                            if (!this.RowCellIdxCRCFailed.ContainsKey(row[0]))
                            {
                                this.RowCellIdxCRCFailed.Add(row[0], new List<int>());
                            }

                            this.RowCellIdxCRCFailed[row[0]].Add(i);
                        }
                    }
                }
            }

            
            ApplyFilterToChargerSummary();
            chargerCycleControls.refreshCycleData(NewCheckBox.Checked, limit);
        }
        /// <summary>
        /// Maps a serial number to the column indices of cells whose decoded field had Item3 false.
        /// RefreshChargerTable clears and rebuilds it, and ChangeChargerSummaryRowColor reads it.
        /// </summary>
        private Dictionary<string, List<int>> RowCellIdxCRCFailed = new Dictionary<string, List<int>>(); 

        private void ImportRemovableDrive_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            // The menu item's Name is the drive key set in checkingForUSB, and it becomes the
            // single import path in "USB" mode.
            GetImportAndRefreshBackgroundWorker("USB", new string[] { item.Name }).RunWorkerAsync();
        }

        private void browseFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog(this) == DialogResult.OK && this.folderBrowserDialog1.SelectedPath != "")
            {
                // A browsed folder is imported in the same "USB" mode as a detected drive. An
                // empty path is ignored.
                GetImportAndRefreshBackgroundWorker("USB", new string[] { folderBrowserDialog1.SelectedPath }).RunWorkerAsync();
            }
        }

        ///***********************************///
        /// FORM CONTROL PANELS               ///
        ///***********************************///

        private void chargerSummaryButton_Click(object sender, EventArgs e)
        {
            if (ChargerSummaryDataGridView.SelectedRows.Count > 0)
            {
                // The first selected row supplies the serial number. The lower-case "serialNum"
                // still finds the column, because column lookup by name ignores case.
                displayChargerSummary(ChargerSummaryDataGridView.SelectedRows[0].Cells["serialNum"].FormattedValue.ToString());
            }
        }

        public void displayChargerSummary(string serialNum)
        {
            DisplaySummary(serialNum);
        }

        private void DisplaySummary(string serialNum)
        {
            // The fields are decoded again from the raw bytes here rather than read from
            // serialNumTofieldValueToDisplay.
            var rawNVSValues = this.serialNumToNVSData[serialNum];
            var fieldValueToDisplay = ChargerDataHandler.InputConditioner.GetNVSFieldValueToDisplay(rawNVSValues, this.serialNumToIsCobs[serialNum], SupportFolderPath);
            var syslog = this.serialNumToSyslog[serialNum];

            var schemaVersion = CNVSBinFileMgt.GetSchemaVersion(rawNVSValues);

            Dictionary<string, string> fieldNameToStrValues = new Dictionary<string, string>();
            foreach (var kvp in fieldValueToDisplay)
            {
                fieldNameToStrValues.Add(kvp.Key, kvp.Value.Item2);
                Console.WriteLine(kvp.Key + kvp.Value.Item2);
            }
            // Each pair becomes "KEY": "value" inside braces, for example {"SMPMODEL":
            // "x","LASTAPPINFO": "y"}. Joining a one-element array returns the value unchanged,
            // and values are inserted without escaping.
            var orderedPairs = fieldNameToStrValues.Select(d => string.Format("\"{0}\": \"{1}\"", d.Key, string.Join(",", new string[] { d.Value })));
            string NVSContentsInfo = "{" + string.Join(",", orderedPairs) + "}";


            var title = "";
            // Only the dev access level sees the schema version read from the raw NVS bytes in the
            // title.
            if (SIDAT_MainForm.accessLevel == "dev")
            {
                title = "Summary for " + serialNum + ", Schema: " + schemaVersion;
            }
            else
            {
                title = "Summary for " + serialNum;
            }

            // The Summary form receives the title, support folder, field text, syslog and access
            // level. The reference is not kept after construction.
            Summary NVSContentsInfoForm = new Summary(title, SupportFolderPath, NVSContentsInfo, syslog, accessLevel);
        }

        /// <summary>
        /// Repaints the visible rows: alternating row colour, fault and alarm cells, red text for
        /// cells in RowCellIdxCRCFailed, and a white-to-green heat map on the sort column. It must
        /// run after each filter or sort change, because the colours depend on row position.
        /// </summary>
        private void ChangeChargerSummaryRowColor()
        {
            if (ChargerSummaryDataGridView.RowCount > 0)
            {
                string sortString = ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.Sort;
                // Takes the name between the first '[' and ']'. For "[Sort] DESC", start is 1 and
                // IndexOf(']') is 5, so the length is 4 and the column is "Sort".
                int start = sortString.IndexOf('[') + 1;
                int end = sortString.IndexOf(']') - start;
                string column = sortString.Substring(start, end);
                // A sort column that does not exist or is not numeric falls back to "Sort", so the
                // heat map always uses a numeric column.
                if (!ChargerSummaryDataGridView.Columns.Contains(column)
                    || (ChargerSummaryDataGridView.Columns[column].ValueType != typeof(double)
                        && ChargerSummaryDataGridView.Columns[column].ValueType != typeof(int)
                        && ChargerSummaryDataGridView.Columns[column].ValueType != typeof(uint)
                        && ChargerSummaryDataGridView.Columns[column].ValueType != typeof(UInt64)))
                {
                    column = "Sort";
                }

                // ToTable copies the view, so min and max cover only the rows that pass the
                // current filter, the same rows the grid shows.
                DataTable d = ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.ToTable();

                Double min = 0;
                Double.TryParse(d.Compute("min(" + column + ")", "").ToString(), out min);
                Double max = 0;
                Double.TryParse(d.Compute("max(" + column + ")", "").ToString(), out max);
                Double diff = max - min;
                // When all values are equal, diff becomes 1 instead of 0, so the scaling below
                // never divides by zero and every cell gets delta 0, which is white.
                diff = (diff == 0) ? 1 : diff;


                for (int i = 0; i < ChargerSummaryDataGridView.Rows.Count; i++)
                {
                    DataGridViewRow r = ChargerSummaryDataGridView.Rows[i];


                    //give the row alternating colors
                    if (i % 2 == 0)
                    {
                        r.DefaultCellStyle.BackColor = Color.FromArgb(209, 235, 245);
                    }

                    // A fault cell is coloured whenever its text is anything but "No". Even rows
                    // get strong red and odd rows a lighter tone, matching the alternating
                    // background.
                    if (r.Cells["FaultIdCurve"].FormattedValue.ToString() != "No")
                    {
                        r.Cells["FaultIdCurve"].Style.ForeColor = Color.White;
                        r.Cells["FaultIdCurve"].Style.BackColor = i % 2 == 0 ? Color.Red : Color.LightCoral;
                    }
                    if (r.Cells["AlarmIdCurve"].FormattedValue.ToString() != "No")
                    {
                        r.Cells["AlarmIdCurve"].Style.BackColor = i % 2 == 0 ? Color.Orange : Color.Moccasin;
                    }

                    string serialNum = r.Cells["SerialNum"].FormattedValue.ToString();
                    if (RowCellIdxCRCFailed.ContainsKey(serialNum))
                    {
                        foreach (var cellIdx in RowCellIdxCRCFailed[serialNum])
                        {
                            // Cells whose decoded field had Item3 false get red text, whatever
                            // their column.
                            r.Cells[cellIdx].Style.ForeColor = Color.Red;
                        }
                    }

                    //gives a heat map effect
                    Double curr = 0;
                    // The AlgoID column is an int and can be the sort column, but it never gets
                    // heat-map colouring.
                    if (ChargerSummaryDataGridView.Columns[column].Name != "AlgoID")
                    {
                        if (Double.TryParse(r.Cells[column].FormattedValue.ToString(), out curr))
                        {
                            // Scales the value to 0 to 255 and fades the red and blue channels.
                            // For example, with min 0, max 200 and value 100, 127.5 rounds to 128,
                            // giving colour (127, 255, 127). The minimum stays white and the
                            // maximum is pure green.
                            int delta = (int)Math.Round((curr - min) / diff * 255);
                            r.Cells[column].Style.BackColor = Color.FromArgb(255 - delta, 255, 255 - delta);
                        }
                    }
                }
                // Clears the selection that repainting may leave behind, which also hides the
                // selection-only buttons.
                ChargerSummaryDataGridView.ClearSelection();
            }
        }

        private void unsort_Click(object sender, EventArgs e)
        {
            ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.Sort = "[Sort] DESC";
            ChangeChargerSummaryRowColor();
        }

        private void ChargerSummaryDataGridView_Sorted(object sender, EventArgs e)
        {
            ChangeChargerSummaryRowColor();
        }

        private void ChargerSummaryDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Row index -1 is the header row, which is ignored. While an import runs the menu is
            // disabled, and so are the cycles, which query the connection the import is using.
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && this.chargerMenuToolStrip.Enabled)
            {
                string serialNum = (sender as DataGridView).Rows[e.RowIndex].Cells["SerialNum"].FormattedValue.ToString();
                //This is where the Double click functionality is implemented
                displayChargeCycles(serialNum);
            }
        }

        private void displayChargeCycles(string serialNum)
        {
            // Swaps the panes: the grid collapses and the two cycle views show, with Back visible
            // to return.
            this.BackButton.Visible = true;
            this.ChargeCycleSuperSplitContainer.Panel1Collapsed = true;
            this.ChargeCycleSuperSplitContainer.Panel2Collapsed = false;

            ChargerSummaryDataGridView.ClearSelection();

            // Each control reloads only when it holds a different charger, so reopening the same
            // charger keeps its loaded data and view.
            if (this.chargerCycleControls.serialNum != serialNum)
            {
                this.chargerCycleControls.refreshCycleData(serialNum, NewCheckBox.Checked, limit);
            }

            if (this.auxDcDcCycleControls.serialNum != serialNum)
            {
                this.auxDcDcCycleControls.refreshCycleData(serialNum, NewCheckBox.Checked, limit);
            }
        }

        /****************************************************************************************************/
        /// Parse Bin Files
        private void binFileParsingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An open form is brought to focus instead of being shown a second time.
            if (binParseFileSelectionForm.Visible)
            {
                binParseFileSelectionForm.Focus();
            }
            else
            {
                binParseFileSelectionForm.Show(this);
            }
        }
        /*****************************************************************************************************/
        /// Delete Selected Charger in data grid view table

        private void OnDeleteSelectedChargerClick(object sender, EventArgs e)
        {
            if (ChargerSummaryDataGridView.SelectedRows.Count > 0)
            {
                string message = "";
                List<string> serialNumbers = new List<string>();
                // The rows are copied out first, so deleting them below does not change the
                // SelectedRows collection while it is being read.
                List<DataGridViewRow> rows = new List<DataGridViewRow>();
                foreach (DataGridViewRow row in ChargerSummaryDataGridView.SelectedRows)
                {
                    rows.Add(row);
                    var serialNum = row.Cells["serialNum"].FormattedValue.ToString();
                    message += serialNum + "\n";
                    serialNumbers.Add(serialNum);
                }

                // For two selections, the text reads "The following chargers are about to be
                // deleted." followed by each serial on its own line.
                message = "The following charger" + (serialNumbers.Count > 1 ? "s are" : " is") + " about to be deleted.\n" + message;

                if (MessageBox.Show(message + "\nPress the 'OK' button to confirm.", "Delete Charger", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                    == DialogResult.OK)
                {
                    foreach (string serialNum in serialNumbers)
                    {
                        if (serialNumToCId.ContainsKey(serialNum))
                        {
                            var cId = serialNumToCId[serialNum];
                            // The cycle summaries are deleted before the charger record itself.
                            // Serial numbers without a database id are skipped, and the other
                            // dictionaries keep their entries until GetAllChargers next runs.
                            SQLiteDatabaseWrapper.DeleteChargeCycleSummary(Connection, cId);
                            SQLiteDatabaseWrapper.DeleteCharger(Connection, cId);

                            serialNumToCId.Remove(serialNum);
                        }
                    }

                    foreach (var row in rows)
                    {
                        ((DataRowView)row.DataBoundItem).Delete();
                    }

                    // Clearing the charger cycle control's serial number makes the next
                    // displayChargeCycles call reload it rather than keep the deleted charger's
                    // data. The aux control's serial number is left as it is.
                    if (serialNumbers.Contains(this.chargerCycleControls.serialNum))
                    {
                        this.chargerCycleControls.serialNum = null;
                    }
                }

            }
        }


        /*************************************************************************************/
        /// Export Charger Summary
        private void OnExportAllChargerSummaryMenuItemClick(object sender, EventArgs e)
        {
            // Exports whichever view is showing. In the cycles view, each sub-pane that is not
            // collapsed exports in turn, so both may prompt for a file.
            if (!this.ChargeCycleSuperSplitContainer.Panel1Collapsed)
            {
                ExportChargerTable();
            }
            else if (!this.ChargeCycleSuperSplitContainer.Panel2Collapsed)
            {
                if (!this.ChargeCycleSubSplitContainer.Panel1Collapsed)
                {
                    this.chargerCycleControls.ExportCycleTable();
                }

                if (!this.ChargeCycleSubSplitContainer.Panel2Collapsed)
                {
                    this.auxDcDcCycleControls.ExportCycleTable();
                }
            }
        }

        /// <summary>
        /// NVS Parsing 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nvsFileParsingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (nvsParseFileSelectionForm.Visible)
            {
                nvsParseFileSelectionForm.Focus();
            }
            else
            {
                nvsParseFileSelectionForm.Show(this);
            }
        }

        private void ChargerSummaryDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView view = sender as DataGridView;

            // Summary and cycle buttons need exactly one row, while Delete works on any non-empty
            // selection.
            bool bSingleSelect = view.SelectedRows.Count == 1;
            bool bAtLeastOneSelected = view.SelectedRows.Count >= 1;
            chargerSummaryButton.Visible = bSingleSelect;
            chargerSummarySeparator.Visible = bSingleSelect;
            ChargeCyclesButton.Visible = bSingleSelect;
            ChargeCyclesSeparator.Visible = bSingleSelect;
            DeleteChargerButton.Visible = bAtLeastOneSelected;
            DeleteChargerSeparator.Visible = bAtLeastOneSelected;
        }

        private void SIDAT_MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void SIDAT_MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // RunWorkerAsync returns at once, so drops are turned off only for the moment it
                // takes to start the import. Dropped files use the "All" import mode.
                AllowDrop = false;

                string[] filePaths = (string[])(e.Data.GetData(DataFormats.FileDrop));

                GetImportAndRefreshBackgroundWorker("All", filePaths).RunWorkerAsync();
                
                AllowDrop = true;
            }
        }

        private void ImportCANButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The selected files are imported in "CAN" mode. Cancelling the dialog imports
                // nothing.
                GetImportAndRefreshBackgroundWorker("CAN", dlg.FileNames).RunWorkerAsync();
            }
        }

        private void importChargerDropDownButton_MouseDown(object sender, MouseEventArgs e)
        {
            // When only "Browse Folder" is listed, because no drive with chargers was found,
            // pressing the button goes straight to the folder dialog instead of opening a one-item
            // menu.
            if (importChargerDropDownButton.DropDownItems.Count <= 1)
            {
                importChargerDropDownButton.HideDropDown();
                browseFolderMenuItem.PerformClick();
            }
        }

        private void ChargerSummaryDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // A click on empty grid space clears the selection, which hides the selection-only
            // buttons.
            if (dgv.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
            {
                dgv.ClearSelection();
            }
        }

        private void ChargeCyclesButton_Click(object sender, EventArgs e)
        {
            if (ChargerSummaryDataGridView.SelectedRows.Count > 0)
            {
                var SerialNum = ChargerSummaryDataGridView.SelectedRows[0].Cells["SerialNum"].FormattedValue.ToString();
                this.displayChargeCycles(SerialNum);
            }
        }
        private void NewChargerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the box refilters the grid and reloads the charger cycle control with the
            // new flag and the current limit.
            this.ApplyFilterToChargerSummary();
            this.chargerCycleControls.refreshCycleData(NewCheckBox.Checked, limit);
        }

        private void cycleLimitTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The limit is committed only when Enter is pressed.
            if (e.KeyCode == Keys.Return)
            {
                int prev = limit;
                // "all" in any case, with spaces trimmed, sets the limit to -1.
                if (this.cycleLimitTextBox.Text.Trim().ToLower() == "all")
                {
                    limit = -1;
                }
                else if (!int.TryParse(this.cycleLimitTextBox.Text.Trim(), out limit) || limit < 0)
                {
                    // A failed TryParse writes 0 into limit, so the previous value is restored.
                    // Negative numbers are rejected the same way.
                    limit = prev;
                    MessageBox.Show("Cycle limit must be a valid number.", "Invalid Cycle Limites", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // Only a changed limit triggers a rebuild. The rebuild reruns the alarm and fault
                // queries for each charger and reloads the cycle control, so entering "25" twice
                // queries once.
                if (limit != prev)
                {
                    this.RefreshChargerTable();
                    this.chargerCycleControls.refreshCycleData(NewCheckBox.Checked, limit);
                }
            }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            this.BackButton.Visible = false;
            this.ChargeCycleSuperSplitContainer.Panel1Collapsed = false;
            this.ChargeCycleSuperSplitContainer.Panel2Collapsed = true;
        }
        private void GetAllChargers()
        {
            // Replaces every per-charger dictionary with a fresh load from the database.
            // RefreshChargerTable must run afterwards for the grid to match.
            Dictionary<string, Dictionary<string, string>> serialNumToInfoOnFile;

            SQLiteDatabaseWrapper.GetAllChargerInfo(
                Connection,
                SupportFolderPath,
                out serialNumToNVSData,
                out serialNumToIsCobs,
                out serialNumToSyslog,
                out serialNumToInfoOnFile);

            this.serialNumToCId = new Dictionary<string, int>();
            foreach (var kvp in serialNumToInfoOnFile)
            {
                // "CId" is read as text from each charger's file info and converted to an int. A
                // missing key or a non-numeric value throws.
                this.serialNumToCId[kvp.Key] = Convert.ToInt32(kvp.Value["CId"]);
            }

            this.serialNumTofieldValueToDisplay = new Dictionary<string, Dictionary<string, Tuple<NewNVSParam_t, string, bool>>>();
            // Fields are decoded only for chargers that have NVS data, which is exactly the set
            // RefreshChargerTable turns into rows.
            foreach (var kvp in this.serialNumToNVSData)
            {
                this.serialNumTofieldValueToDisplay[kvp.Key] = InputConditioner.GetNVSFieldValueToDisplay(kvp.Value, this.serialNumToIsCobs[kvp.Key], SupportFolderPath);
            }
        }
        private int getColWidth(string colName)
        {
            // Measures the longest space-separated word of a header, so a header can wrap to one
            // word per line. On equal lengths the first word wins, so "Lifetime Amp-Hr Returned"
            // measures "Lifetime".
            var words = colName.Split(' ');
            var longestWord = "";
            if (words.Length > 0) { longestWord = words.First(); }
            foreach (var word in words)
            {
                if (word.Length > longestWord.Length) { longestWord = word; }
            }

            // Calculates the width of the longest word in pixels,
            // padded with two spaces to give some space between columns
            return TextRenderer.MeasureText(longestWord + "  ", Control.DefaultFont).Width;
        }

        /// <summary>
        /// Orders cell values with their own CompareTo. Both values must be of mutually comparable
        /// types, or CompareTo throws. When both values are empty, the result is still 1.
        /// </summary>
        private void DataGridView_SortCompare(object sender,
                    DataGridViewSortCompareEventArgs e)
        {

            // Empty or DBNull values sort after all other values.
            if (DBNull.Value.Equals(e.CellValue1) || e.CellValue1.ToString() == "")
            {
                e.SortResult = 1;
            }
            else if (DBNull.Value.Equals(e.CellValue2) || e.CellValue2.ToString() == "")
            {
                e.SortResult = -1;
            }
            else
            {
                e.SortResult = ((IComparable)e.CellValue1).CompareTo((IComparable)e.CellValue2);
            }

            e.Handled = true;
        }

        private void QueryLastAddedChargers()
        {
            // Cleared first, so the set holds only the serial numbers from the latest query.
            newlyAddedChargers.Clear();
            var serialNumsWithFleet = SQLiteDatabaseWrapper.GetLastAddedChargersWithFleet(Connection);
            foreach (var sf in serialNumsWithFleet)
            {
                // Item1, the serial number, is the value compared against SerialNum in the row filter.
                newlyAddedChargers.Add(sf.Item1);
            }
        }

        private delegate void SetChargerMenuToolStripCallback(bool bVal);
        private void SetChargerMenuToolStrip(bool bVal)
        {
            // Invoke waits for the UI thread, and the exception only arises while the form is
            // closing.
            if (this.chargerMenuToolStrip.InvokeRequired)
            {
                SetChargerMenuToolStripCallback d = new SetChargerMenuToolStripCallback(SetChargerMenuToolStrip);
                try
                {
                    this.Invoke(d, new object[] { bVal });
                }
                catch (ObjectDisposedException ODE)
                {

                    // Do nothing; just suppress the exception
                    // because it is most likely due to the process
                    // closing while invoking.
                }
            }
            else
            {
                // A disabled strip blocks new imports, deletes and exports, and
                // CellMouseDoubleClick checks the same Enabled flag before opening cycles.
                this.chargerMenuToolStrip.Enabled = bVal;
                // The filter and the cycle limit query the connection that the import is using.
                this.NewCheckBox.Enabled = bVal;
                this.cycleLimitTextBox.Enabled = bVal;
            }
        }

        private delegate void SetProgressPercentageCallback(int percentage);
        /// <summary>
        /// Passed to ImportData as its progress callback, so it is called from the import worker
        /// thread. Invoke waits for the UI thread before the import continues.
        /// </summary>
        public void SetProgressPercentage(int percentage)
        {
            if (this.InvokeRequired)
            {
                SetProgressPercentageCallback d = new SetProgressPercentageCallback(SetProgressPercentage);
                try
                {
                    this.Invoke(d, new object[] { percentage });
                }
                catch (ObjectDisposedException ODE)
                {

                    // Do nothing; just suppress the exception
                    // because it is most likely due to the process
                    // closing while invoking.
                }
            }
            else
            {
                // A hidden form, either never shown or hidden when the last import completed, is
                // replaced by a new one centred on this window. Later calls reuse the visible one.
                if (!this.progressForm.Visible)
                {
                    this.progressForm = new ProgressForm();
                    this.progressForm.StartPosition = FormStartPosition.CenterParent;
                    this.progressForm.Show(this);
                }

                this.progressForm.SetPercentage(percentage);
            }
        }

        private void SetupForImport()
        {
            // DoWork calls this on a pool thread, while refreshStack and the layout belong to the
            // UI thread, which pops the stack.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(SetupForImport));
                return;
            }

            // The stack counts running imports. Layout is suspended only for the first one, and
            // RunWorkerCompleted resumes it when the count returns to zero.
            if (refreshStack.Count == 0)
            {
                this.SuspendLayout();
            }

            refreshStack.Push("USBImport");

            Cursor.Current = Cursors.WaitCursor;

            SetChargerMenuToolStrip(false);
        }

        /// <summary>
        /// Used only as a counter of running imports. The pushed text is never read.
        /// </summary>
        Stack refreshStack = new Stack();

        /// <summary>
        /// Builds a new worker for each import, which the caller starts. DoWork imports, logs
        /// errors and shows the result, and RunWorkerCompleted restores the UI and reloads
        /// everything from the database.
        /// </summary>
        private BackgroundWorker GetImportAndRefreshBackgroundWorker(string importMode, string[] filePaths)
        {
            BackgroundWorker result = new BackgroundWorker();
            result.DoWork += (d, s) =>
            {
                this.SetupForImport();
                int numImported = 0;
                string sbErrorLog = "";
                MessageBoxIcon icon = MessageBoxIcon.None;
                try
                {
                    var serialNumsToStackCorruption = InteractionWrapper.ImportData(Connection, SupportFolderPath, filePaths, SetProgressPercentage, importMode, out sbErrorLog);
                    // Counts all entries across the returned dictionary's values. For example, two
                    // serial numbers with 2 and 1 entries give 3.
                    numImported = serialNumsToStackCorruption.Aggregate(0,
                                    (count, nextPair) =>
                                    {
                                        return count + nextPair.Value.Count;
                                    });
                }
                catch (Exception E)
                {
                    // An exception keeps the log collected so far, appends its message and marks
                    // the result as an error.
                    sbErrorLog = sbErrorLog + Environment.NewLine + E.Message;
                    icon = MessageBoxIcon.Error;
                }

                // The log file name comes from today's date in ddMMyyyy order plus ".txt", in the
                // logging folder, so each day's imports append to one file.
                var errorFile = Path.Combine(this.loggingFolderPath, DateTime.Today.ToString("ddMMyyyy") + ".txt");

                if (sbErrorLog != "")
                {
                    sbErrorLog = DateTime.Now.ToString() + Environment.NewLine + sbErrorLog + Environment.NewLine;
                    System.IO.File.AppendAllText(errorFile, sbErrorLog);
                    // Any logged text raises the icon to at least Exclamation, and an Error icon
                    // from an exception is kept.
                    icon = (icon == MessageBoxIcon.Error) ? MessageBoxIcon.Error : MessageBoxIcon.Exclamation;
                }

                // Runs through Invoke, so the worker waits until the user closes the message box,
                // and only then does RunWorkerCompleted run.
                ShowImportCompleted(icon, numImported, errorFile);

                return;
            };

            result.RunWorkerCompleted += (d, e) =>
            {
                // This handler runs on the UI thread when the worker was started from it. The
                // order matters: the data must be reloaded before RefreshChargerTable rebuilds the
                // rows.
                this.SetChargerMenuToolStrip(true);
                this.progressForm.Visible = false;
                GetAllChargers();
                this.QueryLastAddedChargers();
                this.RefreshChargerTable();

                // Once the last running import finishes, the cursor and layout return to normal.
                refreshStack.Pop();
                if (refreshStack.Count == 0)
                {
                    Cursor.Current = Cursors.Default;
                    this.ResumeLayout();
                }

                // Closes the form hidden above, so the next import's first progress call creates a
                // new one.
                this.progressForm.Close();
            };

            return result;
        }

        private delegate void ShowImportCompletedCallback(MessageBoxIcon messageIcon, int numChargersImported, string errorFile);
        private void ShowImportCompleted(MessageBoxIcon messageIcon, int numChargersImported, string errorFile)
        {
            if (this.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                ShowImportCompletedCallback d = new ShowImportCompletedCallback(ShowImportCompleted);
                try
                {
                    this.Invoke(d, new object[] { messageIcon, numChargersImported, errorFile });
                }
                catch (ObjectDisposedException ODE)
                {
                    // Do nothing; just suppress the exception
                    // because it is most likely due to the process
                    // closing while invoking.
                }
            }
            else
            {
                string msg = "";
                string title = "";

                switch (messageIcon)
                {
                    // For an error, the imported count is not mentioned, because the import may
                    // have stopped partway.
                    case MessageBoxIcon.Error:
                        {
                            title = "An Error Occurred";
                            msg = "A fatal error has occurred. Import was not completed.";
                            break;
                        }
                    case MessageBoxIcon.Exclamation:
                        {
                            title = "Import Completed";
                            // For example, 1 gives "1 charger was imported" and 0 gives "0
                            // chargers were imported".
                            msg = numChargersImported + (numChargersImported != 1 ? " chargers were" : " charger was")
                              + " imported, but error(s) occurred. Invalid charger files were ignored.";
                            break;
                        }
                    case MessageBoxIcon.None:
                        {
                            title = "Import Completed";
                            msg = numChargersImported + (numChargersImported != 1 ? " chargers were" : " charger was")
                              + " imported with no errors. Invalid charger files were ignored.";
                            break;
                        }
                }

                // Holds the buttons for the box despite its name: OK alone, or Yes/No when there
                // are errors to offer.
                var icon = MessageBoxButtons.OK;
                if (messageIcon != MessageBoxIcon.None)
                {
                    msg += "\n\nErrors are logged in the file: " + errorFile + ".\n\nWould you like to view them?";
                    icon = MessageBoxButtons.YesNo;
                }

                // A temporary topmost owner at this window's location keeps the message box in
                // front of other windows. The using block disposes it after the box closes.
                using (var messageBoxOwner = new Form() { StartPosition = FormStartPosition.Manual, Location = this.Location, TopMost = true })
                {
                    if (MessageBox.Show(messageBoxOwner, msg, title, icon, messageIcon) == DialogResult.Yes)
                    {
                        // Yes asks the shell to open the log file with its associated program.
                        System.Diagnostics.Process.Start(errorFile);
                    }
                }

                this.BringToFront();
            }
        }

        private void ExportChargerTable()
        {
            // The check counts every row, including rows hidden by the filter. The export itself
            // uses the filtered, sorted view, so it can still write no rows.
            if (((DataTable)ChargerSummaryDataGridView.DataSource).Rows.Count == 0)
            {
                return;
            }

            SaveFileDialog chargerFileDialog = new SaveFileDialog();
            chargerFileDialog.Title = "Export Charger Table";
            chargerFileDialog.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
            if (chargerFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // The grid columns are passed along with the view's copy, so the CSV can
                    // follow the grid's columns and the rows as displayed.
                    InputConditioner.ExportChargerTable(chargerFileDialog.FileName, ChargerSummaryDataGridView.Columns, ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.ToTable());
                }
                catch (Exception E)
                {
                    MessageBox.Show("Error: Could not write file from disk. Original error: " + E.Message);
                }
            }
        }

        private void timDriveUpdater_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the scan starts, and it is restarted only from
            // RunWorkerCompleted (wired in SIDAT_MainForm_Shown). So scans never overlap,
            // and RunWorkerAsync is never called while the worker is busy, which would throw.
            this.timDriveUpdater.Stop();
            CheckForUSB.RunWorkerAsync();
        }

        private void ApplyFilterToChargerSummary()
        {
            StringBuilder sb = new StringBuilder();

            if (NewCheckBox.Checked)
            {
                foreach (var sn in newlyAddedChargers)
                {
                    // Quotes in a serial number are doubled, as the filter syntax requires. For
                    // example, {"A1", "B'2"} gives "SerialNum ='A1' OR SerialNum ='B''2' OR ", and
                    // the trailing " OR " is cut below.
                    sb.Append("SerialNum ='").Append(sn == null ? sn : sn.Replace("'", "''")).Append("'").Append(" OR ");
                }

                if (sb.Length == 0)
                {
                    // With the box checked but no new chargers, this filter matches only a serial
                    // number literally equal to "Nothing", so the grid is normally empty.
                    sb.Append("SerialNum = 'Nothing'");
                }
                else
                {
                    // Removes the final " OR " (4 characters) left by the loop.
                    sb.Length -= 4;
                }
            }

            ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.RowFilter = sb.ToString();
            // An unchecked box leaves the filter empty, which shows every row. The view then
            // changes, so the rows are recoloured.
            this.ChangeChargerSummaryRowColor();
        }

        private void updateAlarmFaultColumn()
        {

            for (int i = 0; i < ChargerSummaryDataGridView.Rows.Count; i++)
            {
                var row = ChargerSummaryDataGridView.Rows[i];

                bool isAlarm;
                bool isFault;

                // Each grid row's serial number must still have a database id, or the indexer
                // throws.
                var cId = serialNumToCId[row.Cells["serialNum"].FormattedValue.ToString()];

                // Queries the alarm and fault flags for the current limit and writes them straight
                // into the bound cells, with the same weights as RefreshChargerTable: fault 10,
                // alarm 1.
                SQLiteDatabaseWrapper.GetAlarmFaultColumn(Connection, cId, limit, out isAlarm, out isFault);

                row.Cells["AlarmIdCurve"].Value = (isAlarm ? "Yes" : "No");
                row.Cells["FaultIdCurve"].Value = (isFault ? "Yes" : "No");

                int sort = 0;
                if (isAlarm)
                {
                    sort += 1;
                }
                if (isFault)
                {
                    sort += 10;
                }

                row.Cells["Sort"].Value = sort.ToString();
            }
            // Re-sorts by the weight so that faults come first, then alarms.
            ChargerSummaryDataGridView.Sort(ChargerSummaryDataGridView.Columns["Sort"], ListSortDirection.Descending);
        }

        ///***********************************///
        /// FORM LAYOUT                       ///
        ///***********************************///

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created enabled with a 1500 ms interval in InitializeComponent. Each tick stops it, and
        /// it restarts only when a drive scan completes.
        /// </summary>
        private System.Windows.Forms.Timer timDriveUpdater;
        private System.Windows.Forms.DataGridView ChargerSummaryDataGridView;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStrip chargerMenuToolStrip;
        private System.Windows.Forms.ToolStripButton chargerSummaryButton;
        private System.Windows.Forms.ToolStripSeparator importSeparator;
        private System.Windows.Forms.ToolStripSeparator chargerSummarySeparator;
        private System.Windows.Forms.ToolStripSeparator exportSeparator;
        private System.Windows.Forms.ToolStripSeparator nvsSeparator;
        private System.Windows.Forms.ToolStripSeparator firstSeparator;
        private System.Windows.Forms.ToolStripButton binFileParsingButton;
        private System.Windows.Forms.ToolStripSeparator binSeparator;
        private System.Windows.Forms.ToolStripButton nvsFileParsingButton;
        private System.Windows.Forms.ToolStripDropDownButton importChargerDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem browseFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton cycleTypeDropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton terminationReasonDropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripDropDownButton algoIdDropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripDropDownButton softwareVersionDropDownButton;
        private System.Windows.Forms.ToolStripDropDownButton cycleProgressDropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripDropDownButton AlarmFaultDropDownButton;
        private System.Windows.Forms.ToolStripButton ImportCANButton;
        private System.Windows.Forms.ToolStripSeparator importCANSeparator;
        private System.Windows.Forms.ToolStripButton ChargeCyclesButton;
        private System.Windows.Forms.ToolStripSeparator ChargeCyclesSeparator;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Its designer text "50" matches the initial value of limit. Changes take effect only on
        /// Enter.
        /// </summary>
        private System.Windows.Forms.TextBox cycleLimitTextBox;
        private System.Windows.Forms.ToolStripButton ExportTableButton;
        internal System.Windows.Forms.ToolStripButton BackButton;
        internal System.Windows.Forms.SplitContainer ChargeCycleSuperSplitContainer;
        internal System.Windows.Forms.CheckBox NewCheckBox;
        private System.Windows.Forms.ToolStripButton DeleteChargerButton;
        private System.Windows.Forms.ToolStripSeparator DeleteChargerSeparator;
        private System.Windows.Forms.SplitContainer ChargeCycleSubSplitContainer;

        /// <summary>
        /// Disposing the designer container also disposes the components it owns, the drive timer
        /// and the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the designer controls. The grid is read-only with full-row
        /// selection. The import drop-down starts with only "Browse Folder" at index 0, which the
        /// drive scan never removes. The form accepts dropped files and wires Load, Shown and the
        /// drag events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SIDAT_MainForm));
            this.ChargerSummaryDataGridView = new System.Windows.Forms.DataGridView();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.softwareVersionDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.algoIdDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.terminationReasonDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cycleProgressDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.AlarmFaultDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.cycleTypeDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.timDriveUpdater = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.NewCheckBox = new System.Windows.Forms.CheckBox();
            this.cycleLimitTextBox = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.chargerMenuToolStrip = new System.Windows.Forms.ToolStrip();
            this.BackButton = new System.Windows.Forms.ToolStripButton();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.importChargerDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.browseFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ImportCANButton = new System.Windows.Forms.ToolStripButton();
            this.importCANSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.binFileParsingButton = new System.Windows.Forms.ToolStripButton();
            this.binSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.nvsFileParsingButton = new System.Windows.Forms.ToolStripButton();
            this.nvsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ExportTableButton = new System.Windows.Forms.ToolStripButton();
            this.exportSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.chargerSummaryButton = new System.Windows.Forms.ToolStripButton();
            this.chargerSummarySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ChargeCyclesButton = new System.Windows.Forms.ToolStripButton();
            this.ChargeCyclesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.DeleteChargerButton = new System.Windows.Forms.ToolStripButton();
            this.DeleteChargerSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.ChargeCycleSuperSplitContainer = new System.Windows.Forms.SplitContainer();
            this.ChargeCycleSubSplitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.ChargerSummaryDataGridView)).BeginInit();
            this.chargerMenuToolStrip.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ChargeCycleSuperSplitContainer)).BeginInit();
            this.ChargeCycleSuperSplitContainer.Panel1.SuspendLayout();
            this.ChargeCycleSuperSplitContainer.Panel2.SuspendLayout();
            this.ChargeCycleSuperSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ChargeCycleSubSplitContainer)).BeginInit();
            this.ChargeCycleSubSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ChargerSummaryDataGridView
            // 
            this.ChargerSummaryDataGridView.AllowUserToAddRows = false;
            this.ChargerSummaryDataGridView.AllowUserToDeleteRows = false;
            this.ChargerSummaryDataGridView.AllowUserToOrderColumns = true;
            this.ChargerSummaryDataGridView.AllowUserToResizeRows = false;
            this.ChargerSummaryDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ChargerSummaryDataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ChargerSummaryDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.ChargerSummaryDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ChargerSummaryDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.ChargerSummaryDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChargerSummaryDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.ChargerSummaryDataGridView.Location = new System.Drawing.Point(0, 0);
            this.ChargerSummaryDataGridView.Margin = new System.Windows.Forms.Padding(0);
            this.ChargerSummaryDataGridView.Name = "ChargerSummaryDataGridView";
            this.ChargerSummaryDataGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ChargerSummaryDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.ChargerSummaryDataGridView.RowHeadersVisible = false;
            this.ChargerSummaryDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ChargerSummaryDataGridView.Size = new System.Drawing.Size(581, 684);
            this.ChargerSummaryDataGridView.TabIndex = 1;
            this.ChargerSummaryDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ChargerSummaryDataGridView_CellMouseDoubleClick);
            this.ChargerSummaryDataGridView.SelectionChanged += new System.EventHandler(this.ChargerSummaryDataGridView_SelectionChanged);
            this.ChargerSummaryDataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.DataGridView_SortCompare);
            this.ChargerSummaryDataGridView.Sorted += new System.EventHandler(this.ChargerSummaryDataGridView_Sorted);
            this.ChargerSummaryDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChargerSummaryDataGridView_MouseDown);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
            // 
            // softwareVersionDropDownButton
            // 
            this.softwareVersionDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.softwareVersionDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.softwareVersionDropDownButton.Name = "softwareVersionDropDownButton";
            this.softwareVersionDropDownButton.Size = new System.Drawing.Size(147, 23);
            this.softwareVersionDropDownButton.Text = "Software Version: All";
            this.softwareVersionDropDownButton.ToolTipText = "Filter by Software Version";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 26);
            // 
            // algoIdDropDownButton
            // 
            this.algoIdDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.algoIdDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.algoIdDropDownButton.Name = "algoIdDropDownButton";
            this.algoIdDropDownButton.Size = new System.Drawing.Size(90, 23);
            this.algoIdDropDownButton.Text = "Active Algorithm: All";
            this.algoIdDropDownButton.ToolTipText = "Filter by Active Algorithm";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 26);
            // 
            // terminationReasonDropDownButton
            // 
            this.terminationReasonDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.terminationReasonDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.terminationReasonDropDownButton.Name = "terminationReasonDropDownButton";
            this.terminationReasonDropDownButton.Size = new System.Drawing.Size(165, 23);
            this.terminationReasonDropDownButton.Text = "Termination Reason: All";
            this.terminationReasonDropDownButton.ToolTipText = "Filter by Termination Reason";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 26);
            // 
            // cycleProgressDropDownButton
            // 
            this.cycleProgressDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cycleProgressDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.cycleProgressDropDownButton.Name = "cycleProgressDropDownButton";
            this.cycleProgressDropDownButton.Size = new System.Drawing.Size(133, 23);
            this.cycleProgressDropDownButton.Text = "Cycle Progress: All";
            this.cycleProgressDropDownButton.ToolTipText = "Filter by Cycle Progress";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 26);
            // 
            // AlarmFaultDropDownButton
            // 
            this.AlarmFaultDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.AlarmFaultDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.AlarmFaultDropDownButton.Name = "AlarmFaultDropDownButton";
            this.AlarmFaultDropDownButton.Size = new System.Drawing.Size(156, 23);
            this.AlarmFaultDropDownButton.Text = "Alarm Fault Status: All";
            this.AlarmFaultDropDownButton.ToolTipText = "Filter for Alarm Fault Status";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 26);
            // 
            // cycleTypeDropDownButton
            // 
            this.cycleTypeDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cycleTypeDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.cycleTypeDropDownButton.Name = "cycleTypeDropDownButton";
            this.cycleTypeDropDownButton.Size = new System.Drawing.Size(109, 23);
            this.cycleTypeDropDownButton.Text = "Cycle Type: All";
            this.cycleTypeDropDownButton.ToolTipText = "Filter by Cycle Type";
            // 
            // timDriveUpdater
            // 
            this.timDriveUpdater.Enabled = true;
            this.timDriveUpdater.Interval = 1500;
            this.timDriveUpdater.Tick += new System.EventHandler(this.timDriveUpdater_Tick);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            // 
            // NewCheckBox
            // 
            this.NewCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.NewCheckBox.AutoSize = true;
            this.NewCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.NewCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NewCheckBox.Location = new System.Drawing.Point(671, 6);
            this.NewCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.NewCheckBox.Name = "NewCheckBox";
            this.NewCheckBox.Size = new System.Drawing.Size(129, 17);
            this.NewCheckBox.TabIndex = 0;
            this.NewCheckBox.Text = "NEW DATA ONLY";
            this.toolTip.SetToolTip(this.NewCheckBox, "Display only newly added chargers and cycles");
            this.NewCheckBox.UseVisualStyleBackColor = true;
            this.NewCheckBox.CheckedChanged += new System.EventHandler(this.NewChargerCheckBox_CheckedChanged);
            // 
            // cycleLimitTextBox
            // 
            this.cycleLimitTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cycleLimitTextBox.Location = new System.Drawing.Point(49, 0);
            this.cycleLimitTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.cycleLimitTextBox.Name = "cycleLimitTextBox";
            this.cycleLimitTextBox.Size = new System.Drawing.Size(41, 20);
            this.cycleLimitTextBox.TabIndex = 1;
            this.cycleLimitTextBox.Text = "50";
            this.toolTip.SetToolTip(this.cycleLimitTextBox, "Type \"all\" to display everything");
            this.cycleLimitTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cycleLimitTextBox_KeyDown);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Please select a charger directory:";
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // chargerMenuToolStrip
            // 
            this.chargerMenuToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.chargerMenuToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.chargerMenuToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BackButton,
            this.firstSeparator,
            this.importChargerDropDownButton,
            this.importSeparator,
            this.ImportCANButton,
            this.importCANSeparator,
            this.binFileParsingButton,
            this.binSeparator,
            this.nvsFileParsingButton,
            this.nvsSeparator,
            this.ExportTableButton,
            this.exportSeparator,
            this.chargerSummaryButton,
            this.chargerSummarySeparator,
            this.ChargeCyclesButton,
            this.ChargeCyclesSeparator,
            this.DeleteChargerButton,
            this.DeleteChargerSeparator});
            this.chargerMenuToolStrip.Location = new System.Drawing.Point(0, 0);
            this.chargerMenuToolStrip.Name = "chargerMenuToolStrip";
            this.chargerMenuToolStrip.Size = new System.Drawing.Size(666, 26);
            this.chargerMenuToolStrip.TabIndex = 5;
            this.chargerMenuToolStrip.Text = "toolStrip1";
            // 
            // BackButton
            // 
            this.BackButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(23, 23);
            this.BackButton.Text = "toolStripButton1";
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = "firstSeparator";
            this.firstSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // importChargerDropDownButton
            // 
            this.importChargerDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.importChargerDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.browseFolderMenuItem});
            this.importChargerDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.importChargerDropDownButton.Name = "importChargerDropDownButton";
            this.importChargerDropDownButton.Size = new System.Drawing.Size(126, 23);
            this.importChargerDropDownButton.Text = "Import USB Data";
            this.importChargerDropDownButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.importChargerDropDownButton_MouseDown);
            // 
            // browseFolderMenuItem
            // 
            this.browseFolderMenuItem.Name = "browseFolderMenuItem";
            this.browseFolderMenuItem.Size = new System.Drawing.Size(164, 24);
            this.browseFolderMenuItem.Text = "Browse Folder";
            this.browseFolderMenuItem.Click += new System.EventHandler(this.browseFolderToolStripMenuItem_Click);
            // 
            // importSeparator
            // 
            this.importSeparator.Name = "importSeparator";
            this.importSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // ImportCANButton
            // 
            this.ImportCANButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ImportCANButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.ImportCANButton.Name = "ImportCANButton";
            this.ImportCANButton.Size = new System.Drawing.Size(120, 23);
            this.ImportCANButton.Text = "Import CAN Data";
            this.ImportCANButton.ToolTipText = "Import Data from CAN files";
            this.ImportCANButton.Click += new System.EventHandler(this.ImportCANButton_Click);
            // 
            // importCANSeparator
            // 
            this.importCANSeparator.Name = "importCANSeparator";
            this.importCANSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // binFileParsingButton
            // 
            this.binFileParsingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.binFileParsingButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.binFileParsingButton.Name = "binFileParsingButton";
            this.binFileParsingButton.Size = new System.Drawing.Size(105, 23);
            this.binFileParsingButton.Text = "Bin File Parsing";
            this.binFileParsingButton.ToolTipText = "Parse Datlog Bin File";
            this.binFileParsingButton.Click += new System.EventHandler(this.binFileParsingToolStripMenuItem_Click);
            // 
            // binSeparator
            // 
            this.binSeparator.Name = "binSeparator";
            this.binSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // nvsFileParsingButton
            // 
            this.nvsFileParsingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.nvsFileParsingButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.nvsFileParsingButton.Name = "nvsFileParsingButton";
            this.nvsFileParsingButton.Size = new System.Drawing.Size(112, 23);
            this.nvsFileParsingButton.Text = "NVS File Parsing";
            this.nvsFileParsingButton.ToolTipText = "Parse NVS File";
            this.nvsFileParsingButton.Click += new System.EventHandler(this.nvsFileParsingToolStripMenuItem_Click);
            // 
            // nvsSeparator
            // 
            this.nvsSeparator.Name = "nvsSeparator";
            this.nvsSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // ExportTableButton
            // 
            this.ExportTableButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ExportTableButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.ExportTableButton.Name = "ExportTableButton";
            this.ExportTableButton.Size = new System.Drawing.Size(88, 23);
            this.ExportTableButton.Text = "Export Table";
            this.ExportTableButton.Click += new System.EventHandler(this.OnExportAllChargerSummaryMenuItemClick);
            // 
            // exportSeparator
            // 
            this.exportSeparator.Name = "exportSeparator";
            this.exportSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // chargerSummaryButton
            // 
            this.chargerSummaryButton.BackColor = System.Drawing.Color.Wheat;
            this.chargerSummaryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.chargerSummaryButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chargerSummaryButton.Name = "chargerSummaryButton";
            this.chargerSummaryButton.Size = new System.Drawing.Size(124, 23);
            this.chargerSummaryButton.Text = "Charger Summary";
            this.chargerSummaryButton.Click += new System.EventHandler(this.chargerSummaryButton_Click);
            // 
            // chargerSummarySeparator
            // 
            this.chargerSummarySeparator.Name = "chargerSummarySeparator";
            this.chargerSummarySeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // ChargeCyclesButton
            // 
            this.ChargeCyclesButton.BackColor = System.Drawing.Color.Wheat;
            this.ChargeCyclesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ChargeCyclesButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.ChargeCyclesButton.Name = "ChargeCyclesButton";
            this.ChargeCyclesButton.Size = new System.Drawing.Size(99, 23);
            this.ChargeCyclesButton.Text = "Charge Cycles";
            this.ChargeCyclesButton.Click += new System.EventHandler(this.ChargeCyclesButton_Click);
            // 
            // ChargeCyclesSeparator
            // 
            this.ChargeCyclesSeparator.Name = "ChargeCyclesSeparator";
            this.ChargeCyclesSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // DeleteChargerButton
            // 
            this.DeleteChargerButton.BackColor = System.Drawing.Color.Wheat;
            this.DeleteChargerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.DeleteChargerButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.DeleteChargerButton.Name = "DeleteChargerButton";
            this.DeleteChargerButton.Size = new System.Drawing.Size(52, 23);
            this.DeleteChargerButton.Text = "Delete";
            this.DeleteChargerButton.Click += new System.EventHandler(this.OnDeleteSelectedChargerClick);
            // 
            // DeleteChargerSeparator
            // 
            this.DeleteChargerSeparator.Name = "DeleteChargerSeparator";
            this.DeleteChargerSeparator.Size = new System.Drawing.Size(6, 6);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel2.Controls.Add(this.NewCheckBox, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.chargerMenuToolStrip, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 3, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(906, 24);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cycleLimitTextBox, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(816, 4);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(90, 26);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Cycles:";
            // 
            // ChargeCycleSuperSplitContainer
            // 
            this.ChargeCycleSuperSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChargeCycleSuperSplitContainer.Location = new System.Drawing.Point(0, 24);
            this.ChargeCycleSuperSplitContainer.Name = "ChargeCycleSuperSplitContainer";
            this.ChargeCycleSuperSplitContainer.Panel1.Controls.Add(this.ChargerSummaryDataGridView);
            this.ChargeCycleSuperSplitContainer.Panel2.Controls.Add(this.ChargeCycleSubSplitContainer);
            this.ChargeCycleSuperSplitContainer.Size = new System.Drawing.Size(906, 684);
            this.ChargeCycleSuperSplitContainer.SplitterDistance = 581;
            this.ChargeCycleSuperSplitContainer.TabIndex = 9;
            // 
            // ChargeCycleSubSplitContainer
            // 
            this.ChargeCycleSubSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChargeCycleSubSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.ChargeCycleSubSplitContainer.Name = "ChargeCycleSubSplitContainer";
            this.ChargeCycleSubSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.ChargeCycleSubSplitContainer.Size = new System.Drawing.Size(321, 684);
            this.ChargeCycleSubSplitContainer.SplitterDistance = 319;
            this.ChargeCycleSubSplitContainer.TabIndex = 0;
            // 
            // SIDAT_MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(906, 708);
            this.Controls.Add(this.ChargeCycleSuperSplitContainer);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "SIDAT_MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Simple IDAT";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.SIDAT_MainForm_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SIDAT_MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.SIDAT_MainForm_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.ChargerSummaryDataGridView)).EndInit();
            this.chargerMenuToolStrip.ResumeLayout(false);
            this.chargerMenuToolStrip.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ChargeCycleSuperSplitContainer.Panel1.ResumeLayout(false);
            this.ChargeCycleSuperSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ChargeCycleSuperSplitContainer)).EndInit();
            this.ChargeCycleSuperSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ChargeCycleSubSplitContainer)).EndInit();
            this.ChargeCycleSubSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
