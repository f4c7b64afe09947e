/*
 * Shows the charge cycles of one charger, picked by serial number, in a read-only grid backed by a
 * DataTable that is filled from a SQLite query. The constructor builds the table schema once, from
 * a fixed list of column names filtered and relabelled by the shared record metadata.
 * refreshCycleData stores the serial number, the "last added only" flag and the row limit, and
 * when any of them changes it reloads the rows, reformats raw values into display strings and then
 * colours the rows. The grid's event handlers recolour after a sort, switch column sizing when the
 * window is maximized, and build tooltips that describe fault and alarm codes from the metadata.
 * ExportCycleTable writes the visible columns of the current view to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using COBSRecordParser;

namespace DataAnalysis
{
    public partial class SIDAT_ChargerCycleControl : UserControl
    {
        /// <summary>
        /// Shared field definitions taken from the main form; they are used for column filtering,
        /// header names, the names of cycle stages and tooltip descriptions.
        /// </summary>
        private DataRecordMetaData sDataRecordMetaData;
        /// <summary>
        /// Connection used for every reload query; it is set once in the constructor.
        /// </summary>
        private SQLiteConnection cnn;
        /// <summary>
        /// In dev mode the "AC Derate" column stays visible.
        /// </summary>
        private bool dev;
        /// <summary>
        /// The DataTable's column collection; RefreshChargeCycleSummaryList reads a column's name
        /// by its position here to choose how to format that slot.
        /// </summary>
        private DataColumnCollection Columns;
        /// <summary>
        /// Grid column index of CId. It is used as an index into the row array, so it relies on the
        /// grid's columns being in the same order as the DataTable's columns.
        /// </summary>
        private int CIdColIdx;
        /// <summary>
        /// Grid column index of the hidden ChargeBeginTime column; like CIdColIdx, it is also used
        /// as a DataTable position.
        /// </summary>
        private int CycleBeginTimeColIdx;
        /// <summary>
        /// For each DataTable column position, holds the matching ordinal in the SELECT list. The
        /// SELECT list follows displayColumns, so if a column is skipped by showInTool, the later
        /// positions keep their original ordinals.
        /// </summary>
        private List<int> queryToDisplayColumnLookup;
        /// <summary>
        /// Stays null until a refresh is called with a serial number; while it is null, the
        /// parameterless-serial overload of refreshCycleData does nothing.
        /// </summary>
        public string serialNum;
        /// <summary>
        /// When true, only rows whose LastAdded is 'True' are queried.
        /// </summary>
        private bool newCharger;
        /// <summary>
        /// Maximum number of rows to query; -1 means no LIMIT clause. It starts at 0 until the
        /// first refresh sets it.
        /// </summary>
        private int limit;

        /// <summary>
        /// initializeGridViewTables reads sDataRecordMetaData, so the metadata must be assigned
        /// before that call, as it is here.
        /// </summary>
        public SIDAT_ChargerCycleControl(SQLiteConnection connection, bool isDevMode)
        {
            // Init graphical layout 
            InitializeComponent();
            // Both helpers are attached to the grid before it gets its DataTable source.
            GridColumnBinding.Attach(this.mChargerCycleSummaryListDataGridView);
            GridCellToolTips.Attach(this.mChargerCycleSummaryListDataGridView, new ToolTip());
            
            // This is a static field of the main form, so it must be loaded before this control is
            // created.
            this.sDataRecordMetaData = SIDAT_MainForm.sDataRecordMetaData;
            this.cnn = connection;
            this.dev = isDevMode;
            this.serialNum = null;
            this.initializeGridViewTables();
        }


        /// <summary>
        /// Reuses the stored serial number and so only works after a serial number has been given;
        /// before that the call is ignored.
        /// </summary>
        public void refreshCycleData(bool newCharger, int limit)
        {
            if (serialNum != null) {
                this.refreshCycleData(serialNum, newCharger, limit);
            }
        }

        /// <summary>
        /// Reloads only when at least one of the three arguments differs from the stored values. A
        /// repeat call with the same values leaves the grid as it is, even if the database has
        /// changed in the meantime.
        /// </summary>
        public void refreshCycleData(String serialNum, bool newCharger, int limit)
        {
            if (this.serialNum != serialNum || this.newCharger != newCharger || this.limit != limit)
            {
                this.serialNum = serialNum;
                this.SerialNumLabel.Text = serialNum;
                this.newCharger = newCharger;
                this.limit = limit;
                // The rows must be loaded before colouring, because the colouring step reads each
                // row's formatted cell values.
                this.RefreshChargeCycleSummaryList();
                this.ChangeChargeCycleSummaryRowColor();
                this.mChargerCycleSummaryListDataGridView.ClearSelection();
            }
        }
        

        /// <summary>
        /// Builds the DataTable schema once: it sets each column's type, the CId primary key,
        /// header texts, visibility and freezing. The later lookups by name, such as
        /// Columns["CId"], need those columns to have passed the showInTool filter.
        /// </summary>
        private void initializeGridViewTables()
        {
            // Create Data Table datasource for Charge Cycle Summary.
            String[] displayColumns = {
                                        "CId",
                                        "CycleId",
                                        "AlgoID",
                                        "TermStatus",
                                        "Termination Reason",
                                        "StatusCumulative",
                                        "AC Derate",
                                        "Faults",
                                        "Alarms",
                                        "Temp. Derate",
                                        "ChDur",
                                        "AmpHrs",
                                        "BattVoStart",
                                        "EndOfChargeBattVoltage",
                                        "AveChargeTemperature",
                                        "TimeBetweenCharges",
                                        "ChargeBeginTime",
                                        "LastAdded"};


            // Grid columns are generated from this table, so grid column order follows the
            // DataTable's column order.
            this.mChargerCycleSummaryListDataGridView.DataSource = new DataTable();
            DataColumn newColumn = null;
            this.queryToDisplayColumnLookup = new List<int>();
            for (int colq = 0; colq < displayColumns.Length; colq++)
            {
                string briefname = displayColumns[colq];

                // A column is kept if the metadata does not know its name or marks it to be shown;
                // a known field with showInTool false is dropped from the table.
                if (this.sDataRecordMetaData.GetFieldDefWithBriefName(briefname) == null || this.sDataRecordMetaData.GetFieldDefWithBriefName(briefname).showInTool==true)
                {
                    newColumn = new DataColumn(briefname);

                    // Several names tested in these type branches are not in displayColumns; for
                    // the displayed set, only CId, CycleId and AlgoID become Int32.
                    if (briefname == "CycleId" ||
                        briefname=="CId" ||
                        briefname == "ChargeCycleCount" ||
                        briefname == "NumMaintenanceChargesInStorage" ||
                        briefname == "AlgoID")
                    {
                        newColumn.DataType = typeof(Int32);
                    }
                    else if (briefname == "SerialNum" ||
                        briefname == "Software Version" ||
                        briefname == "TermStatus" ||
                        briefname == "Termination Reason" ||
                        briefname == "StatusCumulative" ||
                        briefname == "Temp. Derate" ||
                        briefname == "AC Derate" ||
                        briefname == "Faults" ||
                        briefname == "Alarms" ||
                        briefname == "Processor Temp (Min|Max)" ||
                        briefname == "DCDC Temp (Min|Max)" ||
                        briefname == "PFC Temp (Min|Max)" ||
                        briefname == "T3 (Min|Max)" ||
                        briefname == "T4 (Min|Max)" ||
                        briefname == "Battery Temp (Min|Max)" ||
                        briefname == "AC Voltage (Min|Max)" ||
                        briefname == "ChargeCycleType" ||
                        briefname == "ImportDate" ||
                        briefname == "Actual Time Reference  (Begin|Charging|End)" ||
                        briefname == "LastAdded")
                    {
                        newColumn.DataType = typeof(String);
                    }
                    else {
                        // Any name not listed above, such as ChDur, AmpHrs or TimeBetweenCharges,
                        // gets a Single column, and the formatted strings added later are
                        // converted to that type.
                        newColumn.DataType = typeof(Single);
                    }
                    newColumn.AllowDBNull = true;
                    (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Columns.Add(newColumn);
                    if (this.sDataRecordMetaData.GetFieldDefWithBriefName(briefname)!=null)
                    {
                        // Uses the metadata's full name as the header; the fixed headers set
                        // further down override this for the columns they name.
                        string briefDisplayName = this.sDataRecordMetaData.GetFieldDefWithBriefName(briefname).fullName;
                        this.mChargerCycleSummaryListDataGridView.Columns[briefname].HeaderText = briefDisplayName;
                    }
                    // Records the original list position, which is the query ordinal, not the
                    // DataTable position.
                    this.queryToDisplayColumnLookup.Add(colq);
                }
            }

            (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Columns["CId"].Unique = true;
            (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).PrimaryKey = new DataColumn[] { (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Columns["CId"] };
            // Hidden columns are also left out of the CSV export, because ExportCycleTable only
            // writes visible columns.
            if (!this.dev)
            {
                this.mChargerCycleSummaryListDataGridView.Columns["AC Derate"].Visible = false;
                this.mChargerCycleSummaryListDataGridView.Columns["ChargeBeginTime"].Visible = false;
            }

            // These three are hidden in every mode; ChargeBeginTime and AveChargeTemperature are
            // still read by the refresh and colouring code.
            this.mChargerCycleSummaryListDataGridView.Columns["ChargeBeginTime"].Visible = false;
            this.mChargerCycleSummaryListDataGridView.Columns["AveChargeTemperature"].Visible = false;
            this.mChargerCycleSummaryListDataGridView.Columns["LastAdded"].Visible = false;


            this.mChargerCycleSummaryListDataGridView.Columns["CycleId"].HeaderText = "Cycle";
            this.mChargerCycleSummaryListDataGridView.Columns["AlgoID"].HeaderText = "Active Algorithm";
            this.mChargerCycleSummaryListDataGridView.Columns["TermStatus"].HeaderText = "Cycle Type";
            this.mChargerCycleSummaryListDataGridView.Columns["StatusCumulative"].HeaderText = "Cycle Progress";
            this.mChargerCycleSummaryListDataGridView.Columns["Alarms"].HeaderText = "Alarms/Errors";
            this.mChargerCycleSummaryListDataGridView.Columns["ChDur"].HeaderText = "Duration (hrs)";
            this.mChargerCycleSummaryListDataGridView.Columns["AmpHrs"].HeaderText = "Amp-Hours Returned";
            this.mChargerCycleSummaryListDataGridView.Columns["BattVoStart"].HeaderText = "Start Voltage";
            this.mChargerCycleSummaryListDataGridView.Columns["TimeBetweenCharges"].HeaderText = "Time Till Next Start (hrs)";

            // The grid's Fill setting would otherwise apply to every column; SizeChanged later
            // switches the non-frozen columns between None and Fill.
            foreach (DataGridViewColumn col in this.mChargerCycleSummaryListDataGridView.Columns)
            {
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; 
            }

            this.Columns = (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Columns;

            // Freezing CycleId also freezes CId, which sits to its left, and SizeChanged never
            // changes the width mode of frozen columns.
            this.mChargerCycleSummaryListDataGridView.Columns["CycleId"].Frozen = true;
            // Resizable is set to False so that the frozen CycleId column keeps a fixed width.
            this.mChargerCycleSummaryListDataGridView.Columns["CycleId"].Resizable = DataGridViewTriState.False;

            // These indices are taken after all columns exist, so they are final positions.
            this.CIdColIdx = this.mChargerCycleSummaryListDataGridView.Columns["CId"].Index;
            this.CycleBeginTimeColIdx = this.mChargerCycleSummaryListDataGridView.Columns["ChargeBeginTime"].Index;
        }

        /// <summary>
        /// Measures the longest space-separated word; the first one wins a tie. "Start Voltage" is
        /// measured as "Voltage  " in the default font.
        /// </summary>
        private int getColWidth(String colName) {
            // Split always returns at least one element, so an empty name is measured as two
            // spaces.
            string[] splitColName = colName.Split(new char[] { ' ' });
            string longestSplit = "";
            if(splitColName.Length>0)
            {
                longestSplit = splitColName.First();
            }
            foreach(String colpart in splitColName){
                // Only a strictly longer part replaces the current one, so when lengths are equal
                // the earlier part is kept.
                if (colpart.Length > longestSplit.Length) {
                    longestSplit = colpart;
                }
            }
            // Two trailing spaces are added as padding before measuring in the default control
            // font.
            Size TextSize = TextRenderer.MeasureText(longestSplit + "  ", Control.DefaultFont);
            return TextSize.Width;
        }
        
        /// <summary>
        /// Clears the table and refills it for the stored serial number. Each reader row is
        /// converted to an array of strings, one per DataTable column and in table order, and then
        /// added as a new row.
        /// </summary>
        private void RefreshChargeCycleSummaryList()
        {
            // Query Database for charge cycle information and load it into the summary table
            (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Clear();

            StringBuilder sbFormat = new StringBuilder();
            // The SELECT list must stay in the same order as displayColumns, because
            // queryToDisplayColumnLookup stores positions from that list as reader ordinals.
            sbFormat.Append("SELECT ");
            sbFormat.Append("chargecyclesummary.cid, ");
            sbFormat.Append("ChargeCycleSummary.CycleId,");
            sbFormat.Append("ChargeCycleSummary.AlgId,");
            // Renaming 'Normal Finish' to 'Complete' matters for the row colouring, which tests
            // for "Complete".
            sbFormat.Append("REPLACE(ChargeCycleSummary.TermStatus, 'Normal Finish', 'Complete'),");
            sbFormat.Append("ChargeCycleSummary.TermReason, ");
            sbFormat.Append("ChargeCycleSummary.StatusCumulative, ");
            // Yields 'AC Derate' or 'None'; the formatting switch then turns this into "Yes" or
            // "No".
            sbFormat.Append("CASE ");
            sbFormat.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%AcActive%' THEN 'AC Derate' ");
            sbFormat.Append("    ELSE 'None'");
            sbFormat.Append("  END, ");

            sbFormat.Append("CASE ");
            // An empty curve becomes 'None'; a NULL curve fails the '=' test and falls through to
            // the ELSE branch, so it stays NULL.
            sbFormat.Append("  WHEN ChargeCycleSummary.FaultIdCurve = '' THEN 'None' ");
            sbFormat.Append("    ELSE ChargeCycleSummary.FaultIdCurve");
            sbFormat.Append("  END, ");

            sbFormat.Append("CASE ");
            sbFormat.Append("  WHEN ChargeCycleSummary.AlarmIdCurve = '' THEN 'None' ");
            sbFormat.Append("    ELSE ChargeCycleSummary.AlarmIdCurve");
            sbFormat.Append("  END, ");

            // Any one of the five high-temperature flags in the derate curve makes this 'Temp.
            // Derate'.
            sbFormat.Append("CASE ");
            sbFormat.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%McuHighActive%' THEN 'Temp. Derate' ");
            sbFormat.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T1HighActive%' THEN 'Temp. Derate' ");
            sbFormat.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T2HighActive%' THEN 'Temp. Derate' ");
            sbFormat.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T3HighActive%' THEN 'Temp. Derate' ");
            sbFormat.Append("  WHEN ChargeCycleSummary.PowerDerateStatusCurve LIKE '%T4HighActive%' THEN 'Temp. Derate' ");
            sbFormat.Append("    ELSE 'None'");
            sbFormat.Append("  END, ");
    
            sbFormat.Append("ChargeCycleSummary.ChDur,");
            sbFormat.Append("ChargeCycleSummary.AmpHrs,");
            sbFormat.Append("ChargeCycleSummary.BattVoStart,");
            sbFormat.Append("ChargeCycleSummary.EndOfChargeBattVoltage,");
            sbFormat.Append("ChargeCycleSummary.AveChargeTemperature,");
            sbFormat.Append("ChargeCycleSummary.TimeBetweenCharges, ");
            sbFormat.Append("ChargeCycleSummary.chargeBeginTime, ");
            sbFormat.Append("ChargeCycleSummary.LastAdded ");
            sbFormat.Append("   FROM   ChargeCycleSummary ");
            sbFormat.Append("      INNER JOIN Charger ON Charger.CId = ChargerId ");
            sbFormat.Append("   WHERE Charger.SerialNum = ");
            // The serial number is bound as a parameter; the limit is appended as an integer
            // literal.
            sbFormat.Append("@serialNum");
            if (this.newCharger) {
                sbFormat.Append(" AND LastAdded = 'True' ");
            }
            // Sorting by CycleId descending before LIMIT keeps the newest cycles; for example, a
            // limit of 10 returns the 10 highest CycleIds.
            sbFormat.Append(" ORDER BY CycleId DESC");
            if (this.limit != -1)
            {
                sbFormat.Append(" LIMIT ").Append(this.limit);
            }

            SQLiteCommand command = new SQLiteCommand(this.cnn);
            command.CommandText = sbFormat.ToString();
            // A null serial number is sent as an empty string.
            command.Parameters.AddWithValue("@serialNum", this.serialNum ?? "");

            SQLiteDataReader reader;
            reader = command.ExecuteReader();


            while (reader.Read())
            {
                // One slot per DataTable column; slot i is filled from reader ordinal
                // queryToDisplayColumnLookup[i].
                String[] elems = new String[ this.queryToDisplayColumnLookup.Count];

                elems[this.CIdColIdx] = reader.GetValue(this.queryToDisplayColumnLookup[0]).ToString();
                // CycleBeginTimeColIdx is a grid position, used here as a position into the lookup
                // list.
                elems[this.CycleBeginTimeColIdx] = reader.GetValue(this.queryToDisplayColumnLookup[this.CycleBeginTimeColIdx]).ToString();
                // A begin time that is NULL, empty or has a non-zero fraction ("1.0" passes) is
                // kept as read. The loop below rewrites every slot, these two included.
                long beginTime;
                // With NumberStyles.Float, a value such as "1700000000" or "1.0e3" is normalised
                // to a plain integer string.
                if (long.TryParse(elems[this.CycleBeginTimeColIdx], System.Globalization.NumberStyles.Float, null, out beginTime))
                {
                    elems[this.CycleBeginTimeColIdx] = beginTime.ToString();
                }
                for (int qColIdx = 0; qColIdx < this.queryToDisplayColumnLookup.Count; qColIdx++)
                {
                    String val = reader.GetValue(this.queryToDisplayColumnLookup[qColIdx]).ToString();
                    // DBNull.ToString() is empty, so a NULL database value and an empty string
                    // both become null here.
                    if (val.Length == 0)
                    {
                        val = null;
                    }
                    DataColumn col = this.Columns[qColIdx];
                    // The case is chosen by the table column's name. Several labels name fields
                    // that are not in displayColumns; among the displayed columns they match only
                    // the ones listed in each group.
                    switch (col.ColumnName)
                    {
                        case "IndicatingGreater80PctEndBattTemp":
                        case "EnergyReturned":
                        case "NumMaintenanceChargesInStorage":
                        case "AveChargeTemperature":
                            float flt;
                            // Rounds to a whole number, for example 23.6 becomes "24". A value
                            // that fails to parse, null included, is kept as read.
                            if (float.TryParse(val, out flt))
                            {
                                elems[qColIdx] = string.Format("{0:0}", Math.Round(flt, 0));
                            }
                            else
                            {
                                elems[qColIdx] = val;
                            }
                            break;

                        case "McuTmpMin":
                        case "McuTmpMax":
                        case "IntTmp1Min":
                        case "IntTmp1Max":
                        case "IntTmp2Min":
                        case "IntTmp2Max":
                        case "BattTmpMin":
                        case "BattTmpMax":
                        case "MinAcVolt":
                        case "MaxAcVolt":
                            elems[qColIdx] = val;
                            break;
                        
                        case "BatteryVoltageStart":
                        case "BatteryVoltageMax":
                        case "AmpHrs":
                        case "IndicatingGreater80PctEndBattCurrent":
                        case "BattVoStart":
                        case "EndOfChargeBattVoltage":
                        case "EndOfChargeBattCurrent":
                        case "ExternalAHReturnTarget":
                            float tmpflt;
                            if (float.TryParse(val, out tmpflt))
                            {
                                // Keeps one decimal place, for example 12.345 becomes "12.3".
                                elems[qColIdx] = String.Format("{0:0.0}", Math.Round(tmpflt, 1));
                            }
                            else {
                                elems[qColIdx] = val;
                            }
                            break;

                        case "ChDur":
                        case "IndicatingFinishElapsedTime":
                        case "IndicatingGreater80PctElapsedTime":
                        case "TimeBetweenCharges":
                            tmpflt = 0;
                            if (float.TryParse(val, out tmpflt))
                            {
                                // These fields are stored in seconds and shown in hours with two
                                // decimals, for example 5400 becomes "1.50".
                                elems[qColIdx] = String.Format("{0:0.00}", Math.Round(tmpflt / 3600, 2));
                            }
                            else
                            {
                                elems[qColIdx] = val;
                            }
                            break;

                        case "fanHours":
                        case "FanEqFullVoltHrs":
                            float TmpFlt;
                            if (float.TryParse(val, out TmpFlt))
                            {
                                elems[qColIdx] =  String.Format("{0:0.00}", Math.Round(TmpFlt, 2));
                            }
                            else
                            {
                                elems[qColIdx] = val;
                            }
                            break;

                        case "Temp. Derate":
                            // The SQL CASE has already reduced these to a flag string or 'None';
                            // anything other than the flag, null included, shows as "No".
                            elems[qColIdx] = val == "Temp. Derate" ? "Yes" : "No";
                            break;
                        case "AC Derate":
                            elems[qColIdx] = val == "AC Derate" ? "Yes" : "No";
                            break;
                        case "Faults":
                            // Reduces the raw curve to a '|'-terminated list of codes that
                            // started, or "None".
                            elems[qColIdx] = getAllFaultAlarms(true, val);
                            break;
                        case "Alarms":
                            elems[qColIdx] = getAllFaultAlarms(false, val);
                            break;
                        case "StatusCumulative":
                                // Takes the last non-blank '|'-separated segment. For example,
                                // "Bulk|Absorption|" gives "Absorption". If every segment is
                                // blank, the result is the first segment.
                                string lastStage = "";
                                if (!String.IsNullOrWhiteSpace(val))
                                {
                                    string[] stages=val.Split('|');
                                    for(int stgsIdx=stages.Length-1; stgsIdx>=0; stgsIdx--) {
                                        lastStage = stages[stgsIdx];
                                        if (!String.IsNullOrWhiteSpace(lastStage))
                                        {
                                            break;
                                        }
                                    }
                                }
                                // LT80 and GT80 are shown as the stage names Bulk and Absorption.
                                if (lastStage == "LT80") {
                                    lastStage = "Bulk";
                                }
                                if (lastStage == "GT80") {
                                    lastStage = "Absorption";
                                }

                            // Requires a StatusCumulative field definition. If the stage equals
                            // one of its brief names, it is replaced by the first key that has
                            // that value, which is the full name.
                            Dictionary<string, string> tmap = this.sDataRecordMetaData.GetFieldDefWithBriefName("StatusCumulative").mBitFieldFullNameToBitFieldBriefName;
                            if (tmap.ContainsValue(lastStage))
                            {
                                var item = tmap.FirstOrDefault(x => x.Value == lastStage);
                                lastStage = item.Key;
                            }
                            elems[qColIdx] = lastStage;
                            break;

                        default:
                                // Covers CId, CycleId, AlgoID, TermStatus, Termination Reason,
                                // ChargeBeginTime and LastAdded. Numbers are rounded to two places
                                // and text stays as read, so "Complete" passes through unchanged.
                                double numval = 0;
                                if (double.TryParse(val, out numval))
                                {
                                    elems[qColIdx] = Math.Round(numval, 2).ToString();
                                }
                                else {
                                    elems[qColIdx] = val;
                                }
                            
                            break;
                    }
                }
                (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Rows.Add(elems);
            }
            reader.Close();
            command.Dispose();
            // The columns have AutoSizeMode None, so this one-time resize fits each column to its
            // header text.
            this.mChargerCycleSummaryListDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
        }



        /// <summary>
        /// Parses a curve of '|'-separated entries of the form "name:[time,state][time,state]...".
        /// Every non-empty entry must contain ':', and every non-empty bracket record must contain
        /// a comma.
        /// </summary>
        private static String getAllFaultAlarms(bool isFault, String queryValue)
        {
            String returnValue = "";
            if(!String.IsNullOrWhiteSpace(queryValue))
            {
                String[] queryValueArr = queryValue.Split('|');

                foreach (String singEntry in queryValueArr)
                {
                    bool foundStart = false;
                    if (singEntry != "")
                    {
                        // The part before the colon is the code name, which keeps its ALMFLT_e
                        // prefix until the replacement below.
                        String numString = singEntry.Substring(0, singEntry.IndexOf(":"));
                        String recordString = singEntry.Substring(singEntry.IndexOf(":") + 1);
                        // Splitting on both bracket characters leaves empty strings between
                        // records; the record != "" test skips them.
                        String[] recordSplit = recordString.Split(new char[] { '[', ']' });
                        foreach (String record in recordSplit)
                        {
                            String[] splitted = record.Split(',');
                            // Only the first started record of each entry counts, so a code
                            // appears once per entry. For example,
                            // "ALMFLT_eFaultId12:[100,ALMFLT_eStarted][200,ALMFLT_eStarted]" gives
                            // "12|".
                            if (!foundStart && record != "" && splitted[0] != "" && splitted[1] == "ALMFLT_eStarted")
                            {
                                var rep = "ALMFLT_eAlarmId";
                                if (isFault)
                                {
                                    rep = "ALMFLT_eFaultId";
                                }
                                // Each code is added with a trailing '|', so two started codes
                                // give a string like "12|7|".
                                returnValue = returnValue + numString.Replace(rep, "") + "|";
                                foundStart = true;
                            }
                        }
                    }
                }
            }
            // If no entry had a started record, the result is "None", which the colouring and
            // tooltip code treat as nothing to show.
            if (returnValue == "")
            {
                returnValue = "None";
            }
            return returnValue;
        }

        /// <summary>
        /// Works like getAllFaultAlarms, but keeps a code only if the time of its first started
        /// record is later than cycleBeginTime. The time must be an integer that Convert.ToInt64
        /// accepts.
        /// </summary>
        private static String getChargingFaultAlarms(long cycleBeginTime, bool isFault, String queryValue)
        {
            String returnValue = "";
            if (!String.IsNullOrWhiteSpace(queryValue))
            {
                String[] queryValueArr = queryValue.Split('|');

                foreach (String singEntry in queryValueArr)
                {
                    bool foundStart = false;
                    if (singEntry != "")
                    {
                        String numString = singEntry.Substring(0, singEntry.IndexOf(":"));
                        String recordString = singEntry.Substring(singEntry.IndexOf(":") + 1);
                        String[] recordSplit = recordString.Split(new char[] { '[', ']' });
                        foreach (String record in recordSplit)
                        {
                            String[] splitted = record.Split(',');
                            if (!foundStart && record != "" && splitted[0] != "" && splitted[1] == "ALMFLT_eStarted")
                            {
                                String rep = "ALMFLT_eAlarmId";
                                if (isFault)
                                {
                                    rep = "ALMFLT_eFaultId";
                                }
                                if (Convert.ToInt64(splitted[0]) > cycleBeginTime)
                                {
                                    returnValue = returnValue + numString.Replace(rep, "") + "|";
                                }
                                // foundStart is set even when the time check fails, so a later
                                // started record in the same entry is never looked at.
                                foundStart = true;
                            }
                        }
                    }
                }
            }
            if (returnValue == "")
            {
                returnValue = "None";
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a tooltip only for column headers and the Faults and Alarms cells; every other
        /// cell gets an empty tooltip text.
        /// </summary>
        private void mChargerCycleSummaryListDataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // The column indices are looked up on each call, so they stay correct after the user
            // reorders the columns.
            int FaultId_ColIdx = this.mChargerCycleSummaryListDataGridView.Columns["Faults"].Index;
            int AlarmId_ColIdx = this.mChargerCycleSummaryListDataGridView.Columns["Alarms"].Index;

            string toolTipValue = "";
            if (e.RowIndex == -1)
            {
                toolTipValue = "Click to Sort a Column";
            }
            else if (e.ColumnIndex == FaultId_ColIdx ||
                     e.ColumnIndex == AlarmId_ColIdx)
            {
                string fieldValues = ((sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString());
                // Cells holding "n/a" or "" also get here; their segments are skipped below, so
                // the tooltip stays empty.
                if (fieldValues != "None")
                {
                    DataField df;
                    if (e.ColumnIndex == FaultId_ColIdx) {
                        // Requires FaultId and AlarmId definitions in the metadata; df is used
                        // without a null check.
                        df = this.sDataRecordMetaData.GetFieldDefWithBriefName("FaultId");
                    }
                    else {
                        df = this.sDataRecordMetaData.GetFieldDefWithBriefName("AlarmId");
                    }
                    // Rebuilds the enum key from the bare code. For example, briefName "FaultId"
                    // and code "12" give "ALMFLT_eFaultId12".
                    string PreFix = "ALMFLT_e" + df.briefName;
                    foreach (string faultNum in fieldValues.Split('|'))
                    {
                        // The trailing '|' of a code list produces an empty last segment, which is
                        // skipped here.
                        if (faultNum.Trim() != "")
                        {
                            string fIdEnum = PreFix + faultNum;
                            if (df.mEnumItemToDescription.ContainsKey(fIdEnum) == true &&
                                df.mEnumItemToDescription[fIdEnum] != "")
                            {
                                // Each matched code adds one "code, description" line.
                                toolTipValue = toolTipValue + faultNum + ", " + df.mEnumItemToDescription[fIdEnum] + "" + "\n";
                            }
                            else if (df.mEnumItemToDescription.ContainsKey(faultNum) == true &&
                                    df.mEnumItemToDescription[faultNum] != "")
                            {
                                toolTipValue = toolTipValue + faultNum + ", " + df.mEnumItemToDescription[faultNum] + "" + "\n";
                            }
                            else
                            {
                                // Codes with no description get a fallback line, except "n/a".
                                if (faultNum != "n/a") {
                                    toolTipValue = toolTipValue + faultNum + ", " + "A newer version of the DataField.xml may be available.  Please contact TorvaNo for an update." + "\n";
                                }
                            }
                        }
                    }
                }
            }
            e.ToolTipText = toolTipValue;
        }

        /// <summary>
        /// Styles every row from its formatted values: the TermStatus background, orange derate,
        /// fault and alarm cells, and placeholders for rows without an average temperature. It must
        /// run after the rows are loaded and after each sort.
        /// </summary>
        private void ChangeChargeCycleSummaryRowColor()
        {
            foreach (DataGridViewRow row in this.mChargerCycleSummaryListDataGridView.Rows)
            {
                string term_status = row.Cells["TermStatus"].FormattedValue.ToString();
                // White text is the default; only "In Progress" rows switch the row to black text.
                row.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
                if (term_status == "Complete")
                {
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.Green;
                }
                else if (term_status == "In Progress")
                {
                    row.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;

                    row.DefaultCellStyle.BackColor = System.Drawing.Color.GreenYellow;
                }
                else
                {
                    // Any status other than "Complete" or "In Progress", blank included, gets the
                    // dark red background.
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.DarkRed;
                }

                if (row.Cells["AC Derate"].FormattedValue.ToString() == "Yes") {
                    row.Cells["AC Derate"].Style.ForeColor = System.Drawing.Color.Black; 
                    row.Cells["AC Derate"].Style.BackColor = System.Drawing.Color.Orange; ;
                }

                if (row.Cells["Temp. Derate"].FormattedValue.ToString() == "Yes") {
                    row.Cells["Temp. Derate"].Style.ForeColor = System.Drawing.Color.Black; 
                    row.Cells["Temp. Derate"].Style.BackColor = System.Drawing.Color.Orange;
                }

                string faultVal = row.Cells["Faults"].FormattedValue.ToString();
                // A code list such as "12|" is highlighted; the placeholders "n/a" and "" are not,
                // because this method can see its own earlier substitutions when it runs again
                // after a sort.
                if (faultVal != "None" && faultVal != "n/a" && faultVal != "") {
                    row.Cells["Faults"].Style.ForeColor = System.Drawing.Color.Black;
                    row.Cells["Faults"].Style.BackColor = System.Drawing.Color.Orange;
                }

                string alarmVal = row.Cells["Alarms"].FormattedValue.ToString();
                if (alarmVal != "None" && alarmVal != "n/a" && alarmVal != "") {
                    row.Cells["Alarms"].Style.ForeColor = System.Drawing.Color.Black;
                    row.Cells["Alarms"].Style.BackColor = System.Drawing.Color.Orange;
                }

                // A blank average temperature with no alarms causes the four status cells to be
                // overwritten. The derate and fault checks above have already run on the original
                // values.
                if (row.Cells["AveChargeTemperature"].FormattedValue.ToString() == "") {
                    if (alarmVal == "None" || alarmVal == "n/a") {
                        Color alarmColor;
                        switch(term_status){
                            case "In Progress":
                                alarmColor = System.Drawing.Color.GreenYellow;
                                break;
                            case "Complete":
                                alarmColor = System.Drawing.Color.LightSlateGray;
                                break;
                            default:
                                alarmColor = System.Drawing.Color.SlateGray;
                                break;
                        }
                        // In-progress rows get blank placeholders and other rows get "n/a". A
                        // later run then sees alarmVal "n/a" and applies the same substitution
                        // again.
                        string alarmTxt = (term_status == "In Progress") ? "" : "n/a";

                        row.Cells["AveChargeTemperature"].Style.BackColor = alarmColor;
                        // Setting Value writes into the bound DataTable, so the CSV export
                        // contains these placeholders instead of the queried values.
                        row.Cells["Faults"].Value = alarmTxt;
                        row.Cells["Faults"].Style.BackColor = alarmColor;
                        row.Cells["AC Derate"].Value = alarmTxt;
                        row.Cells["AC Derate"].Style.BackColor = alarmColor;
                        row.Cells["Temp. Derate"].Value = alarmTxt;
                        row.Cells["Temp. Derate"].Style.BackColor = alarmColor;
                        row.Cells["Alarms"].Value = alarmTxt;
                        row.Cells["Alarms"].Style.BackColor = alarmColor;
                    }
                }
            }
            this.mChargerCycleSummaryListDataGridView.ClearSelection();
            this.mChargerCycleSummaryListDataGridView.ResumeLayout();
        }



        /// <summary>
        /// Writes one CSV line of column names and one line per row, using only the DataTable
        /// columns whose grid columns are visible. Values are joined with commas as they stand.
        /// </summary>
        public void ExportCycleTable() {
            
            List<string> exportedColumns = new List<string>();
            if (this.mChargerCycleSummaryListDataGridView.DataSource != null )
            {
                // The DataSource is set in the constructor, so in practice the dialog is always
                // offered.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "Export Charge Cycle Table";
                saveFileDialog.FileName = "ChargeCycles.csv";
                saveFileDialog.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
                
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // StreamWriter replaces an existing file of the same name instead of
                        // appending to it.
                        using (StreamWriter file = new StreamWriter(saveFileDialog.FileName))
                        {
                            string headerLine = "";
                            for (int i = 0; i < (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Columns.Count; i++) {
                                // The header uses DataTable column names, not the grid's header
                                // texts, so for example "ChDur" is written instead of "Duration
                                // (hrs)".
                                string name = (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).Columns[i].ColumnName;
                                if (this.mChargerCycleSummaryListDataGridView.Columns[name].Visible) { 
                                    exportedColumns.Add(name);
                                    headerLine = headerLine + name + ",";
                                }
                            }
                            // Removes the trailing comma. With no visible columns, LastIndexOf
                            // returns -1, Substring throws, and the catch below reports the error.
                            headerLine = headerLine.Substring(0, headerLine.LastIndexOf(","));
                            file.WriteLine(headerLine);
                            // DefaultView.ToTable() copies the rows in the view's current sort
                            // order, so the file follows the order shown in the grid after a
                            // column sort.
                            foreach (DataRow row in (this.mChargerCycleSummaryListDataGridView.DataSource as DataTable).DefaultView.ToTable().Rows)
                            {
                                string outputLine = "";
                                foreach (string name in exportedColumns)
                                {
                                    string fieldVal = (row[name].ToString());
                                    outputLine = outputLine + fieldVal;
                                    outputLine = outputLine + ",";
                                }
                                outputLine = outputLine.Substring(0, outputLine.LastIndexOf(","));
                                file.WriteLine(outputLine);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any write or dialog-path failure is reported in a message box; nothing
                        // is thrown to the caller.
                        MessageBox.Show("Error: Could not write file from disk. Original error: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Sorting reorders the rows, so the colouring is applied again to the new order.
        /// </summary>
        private void mChargerCycleSummaryListDataGridView_Sorted(object sender, EventArgs e)
        {
            this.ChangeChargeCycleSummaryRowColor();
        }

        private void mChargerCycleSummaryListDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView hitTestGrid = sender as DataGridView;
            // A click on empty grid space, outside all cells and headers, clears the selection.
            if (hitTestGrid.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None) {
                hitTestGrid.ClearSelection();
            }
        }

        private void ChargerCycleControl_Load(object sender, EventArgs e)
        {
            // CId stays in the table as the primary key and the export source, but is hidden in
            // the grid.
            this.mChargerCycleSummaryListDataGridView.Columns["CId"].Visible = false;
            this.mChargerCycleSummaryListDataGridView.Columns["CycleId"].Frozen = true;
        }

        private void mChargerCycleSummaryListDataGridView_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView sentGrid = (sender as DataGridView);
            // The single-column AutoResizeColumn overload fits the column to its header and all of
            // its cells.
            sentGrid.AutoResizeColumn(e.ColumnIndex);
        }

        /// <summary>
        /// When the parent form is maximized, the non-frozen columns stretch to fill the grid.
        /// Otherwise they return to fixed widths sized to their headers, so a narrow window shows a
        /// horizontal scroll bar instead of squeezing the columns.
        /// </summary>
        private void mChargerCycleSummaryListDataGridView_SizeChanged(object sender, EventArgs e)
        {
            // With no parent form yet, the else branch runs; since the columns start with mode
            // None, it then changes nothing.
            if (this.ParentForm != null && this.ParentForm.WindowState == FormWindowState.Maximized)
            {
                foreach (DataGridViewColumn column in mChargerCycleSummaryListDataGridView.Columns)
                {
                    if (!column.Frozen)
                    {
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    }
                }
            }
            else
            {
                // Ensure that the horizontal scroll bar appears when the window is smaller than the width of all
                // displayed columns.
                Boolean alreadyUpdated = true;
                foreach (DataGridViewColumn column in mChargerCycleSummaryListDataGridView.Columns)
                {
                    if (!column.Frozen)
                    {
                        // Finding a non-frozen column already in None is taken to mean the switch
                        // back has been done, so the loop stops without resizing. Columns set
                        // earlier in this pass stay at None.
                        if (column.AutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                        {
                            alreadyUpdated = false;
                            break;
                        }
                        else
                        {
                            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        }
                    }
                }
                // Reached only when every non-frozen column was in Fill mode. They are now all
                // None, and each is resized to its header width.
                if (alreadyUpdated) {
                    this.mChargerCycleSummaryListDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
                }
            }
        }
    }
}
