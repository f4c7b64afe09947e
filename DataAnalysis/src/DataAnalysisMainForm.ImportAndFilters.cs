using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ChargerDataHandler;
using IDATUI;
using Microsoft.VisualBasic.FileIO;
using NVSParser;
using Profiler;

using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.SeriesXY;
using System.Globalization;
namespace DataAnalysis
{
    public partial class DataAnalysisMainForm : Form
    {
        #region Private Methods

        /// <summary>
        /// Refresh Charger's Aux DC DC Cycle DataGridview - DdlaunchPad16
        /// </summary>
        /// <param name="notLoadedChargers"></param>
        private void RefreshChargerAuxDcDcCycleList(List<String> notLoadedChargers)
        {
            // Profiling Count Start
            Profiler.Profiler.StartCount("RefreshChargerAuxDcDcCycleList");

            // Builds one row per mode run for each charger not loaded yet; with an empty list
            // nothing is queried and the table is left unchanged.
            if (notLoadedChargers.Count > 0)
            {
                // The grid's DataSource must be a DataTable. Rows go into the table rather than
                // the grid, so the SerialNum row filter set in ApplyFilterToMainForm also applies
                // to them.
                DataTable auxDCDCCycleDataTable = (DataTable)AuxDcDcModeDataGridView.DataSource;

                foreach (var serialNum in notLoadedChargers)
                {
                    List<Tuple<double, string, string, string, string, string>> timeAndStateBlock = new List<Tuple<double, string, string, string, string, string>>();
                    // Fills timeAndStateBlock with tuples that are read below as (time, mode,
                    // elapsed time, accumulated Wh, start reason, stop reason); the range 0 to
                    // double.MaxValue covers every time value.
                    ChargeCycleSummaryForm.PopulateAuxDcDcData(cnn, serialNum, 0, double.MaxValue, timeAndStateBlock);

                    // Each dictionary is one mode run with the keys Mode, Start, End, ElapsedTm,
                    // AccumWh, Start Reason and Stop Reason; End is the only key that can be
                    // missing, since the others are all set when a run is added.
                    List<Dictionary<string, string>> allStateInfo = new List<Dictionary<string, string>>();

                    for (int i = 0; i < timeAndStateBlock.Count; i++)
                    {
                        // Trace: (10,"ACI"), (20,""), (30,"DCI"), (40,"ACI") give ACI 10 to 20,
                        // then DCI 30 to 40, since the ACI run already has an End, then ACI from
                        // 40 with no End.
                        Tuple<double, string, string, string, string, string> timeAndState = timeAndStateBlock[i];

                        // If current mode is None - update current record "end" value
                        if (timeAndState.Item2.Equals(""))
                        {
                            if (allStateInfo.Count > 0)
                            {
                                // An empty mode closes the latest run at this time and overwrites
                                // any End it already had; an empty mode before any run is dropped.
                                allStateInfo[allStateInfo.Count - 1]["End"] = Convert.ToString(timeAndState.Item1);
                            }
                        }
                        else
                        {
                            // If current mode is different from last record mode- update "end" value of last record
                            if (allStateInfo.Count > 0 && allStateInfo[allStateInfo.Count - 1]["Mode"] != timeAndState.Item2 && !allStateInfo[allStateInfo.Count - 1].ContainsKey("End"))
                            {
                                // A new mode closes the previous run only when that run has a
                                // different mode and no End yet; a run followed directly by the
                                // same mode keeps no End, so its End cell is shown empty.
                                allStateInfo[allStateInfo.Count - 1]["End"] = Convert.ToString(timeAndState.Item1);
                            }

                            // Add new state entry in record
                            allStateInfo.Add(new Dictionary<string, string>());
                            // Every non-empty mode starts a new record, even when it repeats the
                            // previous mode; the numeric time becomes text in the current culture.
                            allStateInfo[allStateInfo.Count - 1]["Mode"] = timeAndState.Item2;
                            allStateInfo[allStateInfo.Count - 1]["Start"] = Convert.ToString(timeAndState.Item1);
                            allStateInfo[allStateInfo.Count - 1]["ElapsedTm"] = timeAndState.Item3;
                            allStateInfo[allStateInfo.Count - 1]["AccumWh"] = timeAndState.Item4;
                            allStateInfo[allStateInfo.Count - 1]["Start Reason"] = timeAndState.Item5;
                            allStateInfo[allStateInfo.Count - 1]["Stop Reason"] = timeAndState.Item6;
                        }
                    }

                    // Display data info in the DataGridView
                    foreach (Dictionary<string, string> state in allStateInfo)
                    {
                        // The array is sized to the grid's column count, but only the first eight
                        // cells are set. The grid therefore needs at least eight columns in this
                        // order, serial number first, and any further cells stay null.
                        string[] row = new string[AuxDcDcModeDataGridView.ColumnCount];
                        row[0] = serialNum;
                        row[1] = state["Start"];
                        row[2] = state.ContainsKey("End") ? state["End"] : "";
                        row[3] = state["Mode"];
                        row[4] = state.ContainsKey("ElapsedTm") ? state["ElapsedTm"] : "";
                        row[5] = state.ContainsKey("AccumWh") ? state["AccumWh"] : "";
                        row[6] = state.ContainsKey("Start Reason") ? state["Start Reason"] : "";
                        row[7] = state.ContainsKey("Stop Reason") ? state["Stop Reason"] : "";

                        auxDCDCCycleDataTable.Rows.Add(row);                        
                    }
                }
            }

            // Profiling Count End
            Profiler.Profiler.EndCount("RefreshChargerAuxDcDcCycleList");
        }

        /// <summary>
        /// Colors each aux converter row by its mode cell at index 3: ACI is black on green-yellow,
        /// DCI is white on blue, and any other mode, empty included, is black on white.
        /// </summary>
        private void ChangeAuxDcDcCycleRowColor()
        {
            AuxDcDcModeDataGridView.SuspendLayout();
            foreach (DataGridViewRow row in AuxDcDcModeDataGridView.Rows)
            {
                string mode = (string)row.Cells[3].Value;
                if (mode == "ACI")
                {
                    row.DefaultCellStyle.ForeColor = Color.Black;
                    row.DefaultCellStyle.BackColor = Color.GreenYellow;
                }
                else if (mode == "DCI")
                {
                    row.DefaultCellStyle.ForeColor = Color.White;
                    row.DefaultCellStyle.BackColor = Color.Blue;
                }
                else
                {
                    row.DefaultCellStyle.ForeColor = Color.Black;
                    row.DefaultCellStyle.BackColor = Color.White;
                }
                // Each cell's own Style is set as well, because a cell's Style takes precedence
                // over the row's DefaultCellStyle. Without this, a cell that was styled earlier
                // would keep its old colors.
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Style.ForeColor = row.DefaultCellStyle.ForeColor;
                    cell.Style.BackColor = row.DefaultCellStyle.BackColor;
                }
             }
            // Clearing the selection stops selected rows from showing selection colors in place of
            // the mode colors.
            AuxDcDcModeDataGridView.ClearSelection();
            AuxDcDcModeDataGridView.ResumeLayout();
        }

        /// <summary>
        /// Adds the cycle summaries of the given chargers to the cycle grid's DataTable, formats
        /// each value by its column name, and records per serial number which cycle ids have a
        /// temperature derate, alarms or faults.
        /// </summary>
        private void RefreshChargeCycleSummaryList(List<String> notLoadedChargers)
        {
            Profiler.Profiler.StartCount("RefreshChargeCycleSummaryList");

            if (notLoadedChargers.Count > 0) 
            {
                // Each Object[] is one query row. queryToDisplayColumnLookup maps a display column
                // index to the position of its value in that array, and column i of the DataTable
                // is filled from lookup entry i, so the two must be in the same order.
                List<Object[]> chargeCycleSummaryData = SQLiteDatabaseWrapper.GetChargerCycleSummaries(cnn,notLoadedChargers);

                int CIdColumn = mChargerCycleSummaryListDataGridView.Columns["CId"].Index;
                int SerialNumColumn = mChargerCycleSummaryListDataGridView.Columns["SerialNum"].Index;
                int ChargeCycleIdColumn = mChargerCycleSummaryListDataGridView.Columns["CycleId"].Index;
                int ChargeBeginTimeIndex = mChargerCycleSummaryListDataGridView.Columns["ChargeBeginTime"].Index;
                int cumFaultsIndex = mChargerCycleSummaryListDataGridView.Columns["Cumulative Faults"].Index;
                int cumAlarmsIndex = mChargerCycleSummaryListDataGridView.Columns["Cumulative Alarms"].Index;
                
                mChargerCycleSummaryListDataGridView.SuspendLayout();

                DataTable chargeCycleSummaryDTable = (DataTable)mChargerCycleSummaryListDataGridView.DataSource;

                for (int j = 0; j < chargeCycleSummaryData.Count; j++)
                {
                    Profiler.Profiler.StartCount("RefreshChargeCycleSummaryList.PerRow");

                    string[] row = new string[queryToDisplayColumnLookup.Count];
                    // The CId is filled in before the duplicate check so the Select below can test
                    // it. A row that is already in the table is skipped, which lets a charger be
                    // refreshed again without its cycles being added twice; its serial number is
                    // filled in too, so the charger is still marked as loaded below.
                    row[CIdColumn] = chargeCycleSummaryData[j][queryToDisplayColumnLookup[0]].ToString();
                    row[SerialNumColumn] = chargeCycleSummaryData[j][queryToDisplayColumnLookup[SerialNumColumn]].ToString();

                    // Convert.ToInt32 requires the CId text to be an integer. The id is then put
                    // into a Select expression such as "CId=42", which returns the rows already
                    // holding it.
                    int cId = Convert.ToInt32(row[CIdColumn]);

                        // Check that row has not been added before
                        if (chargeCycleSummaryDTable.Select("CId=" + cId).Length == 0)
                        {
                            // The begin time is written before the column loop because the fault
                            // and alarm cases read it from the row to compare event times against
                            // it.
                            row[ChargeBeginTimeIndex] = chargeCycleSummaryData[j][queryToDisplayColumnLookup[ChargeBeginTimeIndex]].ToString();

                            // NumberStyles.Float accepts a decimal point or exponent as long as
                            // the value is whole, so "1600000000.0" becomes "1600000000", the
                            // plain integer text that Convert.ToInt64 reads later. A non-zero
                            // fraction makes long.Parse throw.
                            row[ChargeBeginTimeIndex] = long.Parse(row[ChargeBeginTimeIndex], System.Globalization.NumberStyles.Float).ToString();
                            

                            // Every display column is filled in table order, CId, SerialNum and
                            // ChargeBeginTime included, which pass through the switch again. The
                            // Temp. Derate and cumulative cases parse the CycleId cell, so that
                            // column must come before them.
                            for (int i = 0; i < queryToDisplayColumnLookup.Count; i++)
                            {
                                string val = chargeCycleSummaryData[j][queryToDisplayColumnLookup[i]].ToString();
                                // Empty text becomes null, which makes every TryParse below fail
                                // and leaves a null cell. Only the serial number keeps its empty
                                // string, so the row always has a serial to filter by and mark as
                                // loaded.
                                if (val.Length == 0 && i != SerialNumColumn) { val = null; }
                                // Round off column value and add to DataTable
                                string columnName = chargeCycleSummaryDTable.Columns[i].ColumnName;
                                switch (columnName)
                                {
                                    // Keeps the last six digits of the count: 12345678 % 1000000
                                    // gives 345678. Text that is not a whole number is stored
                                    // unchanged.
                                    case "ChargeCycleCount":
                                        long intVal = 0;
                                        if (!long.TryParse(val, out intVal))
                                        {
                                            row[i] = val;
                                        }
                                        else
                                        {
                                            row[i] = (intVal % 1000000L).ToString();
                                        }
                                        break;
                                    // These temperature minimum and maximum values are stored
                                    // exactly as read, without rounding.
                                    case "McuTmpMin":
                                    case "McuTmpMax":
                                    case "IntTmp1Min":
                                    case "IntTmp1Max":
                                    case "IntTmp2Min":
                                    case "IntTmp2Max":
                                        {
                                            row[i] = val;
                                            break;
                                        }
                                    // Rounded to a whole number. Math.Round rounds halves to even,
                                    // so 12.6 gives "13" and 2.5 gives "2".
                                    case "IndicatingGreater80PctEndBattTemp":
                                    case "EnergyReturned":
                                    case "NumMaintenanceChargesInStorage":
                                    case "AveChargeTemperature":
                                        float wholeVal = 0f;
                                        if (float.TryParse(val, out wholeVal))
                                        {
                                            row[i] = string.Format("{0:0}", Math.Round(wholeVal, 0));
                                        }
                                        else
                                        {
                                            row[i] = val;
                                        }
                                        break;
                                    // Battery temperatures and AC voltages are also stored as
                                    // read, without rounding.
                                    case "BattTmpMin":
                                    case "BattTmpMax":
                                    case "MinAcVolt":
                                    case "MaxAcVolt":
                                        {
                                            row[i] = val;
                                            break;
                                        }
                                    // Rounded to one decimal: 47.36 gives "47.4".
                                    case "BatteryVoltageStart":
                                    case "BatteryVoltageMax":
                                    case "AmpHrs":
                                    case "IndicatingGreater80PctEndBattCurrent":
                                    case "EndOfChargeBattVoltage":
                                    case "EndOfChargeBattCurrent":
                                    case "ExternalAHReturnTarget":
                                        float tenthsVal = 0f;
                                        if (float.TryParse(val, out tenthsVal))
                                        {
                                            row[i] = string.Format("{0:0.0}", Math.Round(tenthsVal, 1));
                                        }
                                        else
                                        {
                                            row[i] = val;
                                        }
                                        break;
                                    // These durations are read as seconds and shown in hours with
                                    // two decimals: 5400 / 3600 gives "1.50".
                                    case "ChDur":
                                    case "IndicatingFinishElapsedTime":
                                    case "IndicatingGreater80PctElapsedTime":
                                    case "TimeBetweenCharges":
                                        float seconds = 0f;
                                        if (float.TryParse(val, out seconds))
                                        {
                                            row[i] = string.Format("{0:0.00}", Math.Round(seconds / 3600f, 2));
                                        }
                                        else
                                        {
                                            row[i] = val;
                                        }
                                        break;
                                    // Rounded to two decimals with no unit change, unlike the
                                    // seconds columns above: 3.14159 gives "3.14".
                                    case "ACDerateElapsedTime":
                                    case "TempDerateElapsedTime":
                                    case "fanHours":
                                    case "FanEqFullVoltHrs":                                  
                                        float hundredthsVal = 0f;
                                        if (float.TryParse(val, out hundredthsVal))
                                        {
                                            row[i] = string.Format("{0:0.00}", Math.Round(hundredthsVal, 2));
                                        }
                                        else
                                        {
                                            row[i] = val;
                                        }
                                        break;
                                    // Any value other than "None", including a null cell, records
                                    // this cycle id for the serial number. The id is parsed from
                                    // the CycleId cell, which must already be filled.
                                    case "Temp. Derate":
                                        if (val != "None")
                                        {
                                            if (!(sSerialNumToTempDerateCycleId.ContainsKey(row[SerialNumColumn])))
                                            {
                                                sSerialNumToTempDerateCycleId.Add(row[SerialNumColumn], new List<long>());
                                            }
                                            sSerialNumToTempDerateCycleId[row[SerialNumColumn]].Add(long.Parse((row[ChargeCycleIdColumn])));
                                        }
                                        row[i] = val;
                                        break;
                                    case "Cumulative Faults":
                                    case "Cumulative Alarms":
                                        {
                                            // The begin time cell holds whole-number text, from
                                            // the parse before the loop or from the default case's
                                            // rounding of it, so Convert.ToInt64 can read it.
                                            Int64 chargeBeginTime = Convert.ToInt64(row[ChargeBeginTimeIndex]);
                                            bool foundFaults = false;
                                            string faults = ""; // to save to row
                                            string newFaults = "";

                                            // A null value, meaning empty text in the query, skips
                                            // parsing, so the cell becomes "None" and no cycle id
                                            // is recorded.
                                            if (val != null)
                                            {
                                                // Potential alarms/faults are separated by |
                                                string[] potentialFaults = val.Split('|');
                                                // Each '|'-separated part is one alarm or fault.
                                                // Empty parts, such as the one after a trailing '|',
                                                // are skipped.
                                                for (int potFaultIndex = 0; potFaultIndex < potentialFaults.Length; potFaultIndex++)
                                                {
                                                    string potFault = potentialFaults[potFaultIndex];
                                                    bool foundStop = false;
                                                    if (potFault != "")
                                                    {
                                                        // The name is the text before the first ':'. A
                                                        // non-empty part without ':' makes IndexOf return
                                                        // -1, and Substring then throws.
                                                        string potFaultName = potFault.Substring(0, potFault.IndexOf(":"));

                                                        // In alarm/fault, each start/stop is enclosed with []. Start and Stop are indicated by ALMFLT_eStarted and ALMFLT_eStopped, respectively. 
                                                        // Example alarm/fault for PALIFE_CRITICAL_ALARM:PALIFE_CRITICAL_ALARM[<time>,ALMFLT_eStarted][<time>,ALMFLT_eStopped][<time>,ALMFLT_eStarted][<time>,ALMFLT_eStopped]
                                                        // Slicing "PALIFE_CRITICAL_ALARM:" out from potentialFault, splitting it be []
                                                        // Resulting in a splitValues with value: {"", <time>,ALMFLT_eStarted, <time>,ALMFLT_eStopped, <time>,ALMFLT_eStarted, <time>,ALMFLT_eStopped, ""}
                                                        // Splitting each "" by "," to get: { {"",""}, {<time>,ALMFLT_eStarted}, {<time>,ALMFLT_eStopped}, {<time>,ALMFLT_eStarted}, {<time>,ALMFLT_eStopped}, {"",""} }
                                                        string[] splitValues = potFault.Substring(potFault.IndexOf(":") + 1).Split(new char[] { '[', ']' });
                                                        // Empty segments are skipped. Every other segment
                                                        // must contain a comma, because index 1 of its split
                                                        // is read.
                                                        foreach (string split in splitValues)
                                                        {
                                                            string[] statusArray = split.Split(',');
                                                            // foundStop is set at the first started event, so
                                                            // each name is added at most once per part, however
                                                            // many times it started.
                                                            if (!foundStop && split != "" && statusArray[0] != "" && statusArray[1] == "ALMFLT_eStarted")
                                                            {
                                                                // The prefix removed from the name depends on the
                                                                // column: the fault id prefix in the faults column,
                                                                // the alarm id prefix otherwise.
                                                                string faultType = "ALMFLT_eAlarmId";
                                                                if (i == cumFaultsIndex)
                                                                {
                                                                    faultType = "ALMFLT_eFaultId";
                                                                }
                                                                    
                                                                // Example: with begin time 1000, the faults part
                                                                // "ALMFLT_eFaultIdX:[900,ALMFLT_eStarted][1200,ALMFLT_eStarted]"
                                                                // uses only the start at 900. faults gets "X|", and
                                                                // newFaults gets nothing, since 900 is not later
                                                                // than 1000.
                                                                if (Convert.ToInt64(statusArray[0]) > chargeBeginTime)
                                                                {
                                                                    newFaults += potFaultName.Replace(faultType, "") + "|";
                                                                }
                                                                faults += potFaultName.Replace(faultType, "") + "|";
                                                                foundFaults = true;
                                                                foundStop = true;
                                                            }
                                                        }
                                                    }
                                                }
                                                // alarm/fault "None" used as indicator to clear
                                                if (newFaults == "")
                                                {
                                                    newFaults = "None";
                                                }
                                            }
                                            // With no started event the cell is "None"; otherwise
                                            // it holds the names, each followed by '|', such as
                                            // "X|Y|". getAlarmFaultFilterStr relies on "None"
                                            // meaning no alarm or fault.
                                            if (!foundFaults)
                                            {
                                                row[i] = "None";
                                            }
                                            else
                                            {
                                                row[i] = faults;
                                            }

                                            // A cycle with at least one alarm or fault is added to
                                            // its serial number's list in the matching map, and
                                            // the list is created on first use.
                                            if (foundFaults && i == cumAlarmsIndex)
                                            {
                                                if (!(sSerialNumToAlarmsCycleId.ContainsKey(row[SerialNumColumn])))
                                                {
                                                    sSerialNumToAlarmsCycleId.Add(row[SerialNumColumn], new List<long>());
                                                }
                                                sSerialNumToAlarmsCycleId[row[SerialNumColumn]].Add(long.Parse((row[ChargeCycleIdColumn])));
                                            }
                                            else if (foundFaults && i == cumFaultsIndex)
                                            {
                                                if (!(sSerialNumToFaultsCycleId.ContainsKey(row[SerialNumColumn])))
                                                {
                                                    sSerialNumToFaultsCycleId.Add(row[SerialNumColumn], new List<long>());
                                                }
                                                sSerialNumToFaultsCycleId[row[SerialNumColumn]].Add(long.Parse((row[ChargeCycleIdColumn])));
                                            }
                                            break;
                                        }
                                    default:
                                        // Any other column is rounded to two decimals if it parses
                                        // as a number, formatted in the current culture: 3.14159
                                        // gives "3.14" and 1600000000 stays "1600000000". Text
                                        // that does not parse is kept.
                                        double doubleVal = 0.0;
                                        if (double.TryParse(val, out doubleVal))
                                        {
                                            row[i] = Math.Round(doubleVal, 2).ToString();
                                        }
                                        else
                                        {
                                            row[i] = val;
                                        }
                                        break;
                                }
                            }

                            // Only rows whose CId is not yet in the table reach this point, so a
                            // repeated refresh adds no row twice.
                            chargeCycleSummaryDTable.Rows.Add(row);
                        }

                    // The serial is marked loaded for every returned row, new or not. A charger
                    // that returns no rows is not marked and stays in the not-loaded list on the
                    // next selection change.
                    if (!(sLoadedChargers.Contains(row[SerialNumColumn])))
                    {
                        sLoadedChargers.Add(row[SerialNumColumn]);
                    }

                    Profiler.Profiler.EndCount("RefreshChargeCycleSummaryList.PerRow");
                }

                mChargerCycleSummaryListDataGridView.ResumeLayout();
            }

            Profiler.Profiler.EndCount("RefreshChargeCycleSummaryList");
        }

        /// <summary>
        /// Imports the files and folders through InteractionWrapper.ImportData with the given
        /// mode ("USB", "CAN" or "All"), then reloads the charger list.
        /// </summary>
        private BackgroundWorker GetImportAndRefreshBackgroundWorker(string importMode, string[] filePaths)
        {
            // The worker is returned unstarted, and the caller runs it. DoWork runs on a
            // thread-pool thread; SetChargerMenuTooltip and ShowImportCompleted, called from it,
            // marshal to the UI thread with Invoke.
            BackgroundWorker bg = new BackgroundWorker();

            bg.DoWork +=
                delegate(object d, DoWorkEventArgs e)
                {
                    // SetupForImport pushes the refreshStack marker that the completion handler
                    // pops, so it runs before the empty check to keep the push and pop paired.
                    SetupForImport();

                    // Nothing to import: the refresh below still runs and pops the marker that
                    // SetupForImport pushed.
                    if (filePaths.Length == 0)
                    {
                        return;
                    }

                    int numChargersImported = 0;
                    string importErrorMsgs = String.Empty;
                    MessageBoxIcon messageBoxIcon = System.Windows.Forms.MessageBoxIcon.None;

                    try
                    {
                        // ImportData reports progress through SetProgressPercentage and returns
                        // the new serial numbers grouped by key; its error text comes back through
                        // importErrorMsgs rather than as an exception.
                        Dictionary<string, List<string>> newChargerVec = 
                            ChargerDataHandler.InteractionWrapper.ImportData(cnn, SupportFolderPath, filePaths,
                            SetProgressPercentage, importMode, out importErrorMsgs);
    
                        UpdateNewChargerVec(newChargerVec);
    
                        // Counts serial numbers across all lists: lists of 2 and 1 serials give 3.
                        numChargersImported = newChargerVec.Aggregate(0, (count, nextPair) => count + nextPair.Value.Count);
                    }
                    catch (Exception exc)
                    {
                        // numChargersImported is still 0 here, since it is set only after both
                        // calls succeed. Marking the result Error makes the dialog report a fatal
                        // failure.
                        importErrorMsgs += Environment.NewLine + exc.Message;
                        messageBoxIcon = MessageBoxIcon.Error;
                    }

                    // There is one log file per day, named from today's date in ddMMyyyy form, so
                    // all errors of the same day are appended to one file.
                    string loggingFilePath = Path.Combine(loggingFolderPath, DateTime.Today.ToString("ddMMyyyy") + ".txt");
            
                    if (importErrorMsgs != String.Empty)
                    {
                        importErrorMsgs = DateTime.Now.ToString() + Environment.NewLine + importErrorMsgs + Environment.NewLine;

                        File.AppendAllText(loggingFilePath, importErrorMsgs);

                        // Error, Hand and Stop share one MessageBoxIcon value, and Warning equals
                        // Exclamation. ShowImportCompleted therefore sees Hand after an exception
                        // and Exclamation when ImportData only reported errors.
                        messageBoxIcon = (messageBoxIcon != MessageBoxIcon.Error ?  MessageBoxIcon.Warning : MessageBoxIcon.Stop);
                    }

                    // Without errors the icon stays None, and the log path is passed but not
                    // shown.
                    ShowImportCompleted(messageBoxIcon, numChargersImported, loggingFilePath);
                };

            bg.RunWorkerCompleted +=
                delegate(object d, RunWorkerCompletedEventArgs e)
                {
                    // RunWorkerCompleted runs on the thread that started the worker, so UI objects
                    // are used directly. All cycle, charger and aux data and the per-serial id
                    // maps are cleared, so every checked charger is read again after the import.
                    SetChargerMenuTooltip(true /*bVisible*/);
                    ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Clear();
                    ((DataTable)ChargerSummaryDataGridView.DataSource).Clear();
                    ((DataTable)AuxDcDcModeDataGridView.DataSource).Clear();
                    sSerialNumToFaultsCycleId.Clear();
                    sSerialNumToAlarmsCycleId.Clear();
                    sSerialNumToTempDerateCycleId.Clear();
                    sLoadedChargers.Clear();
                    // The charger list is rebuilt before checkAllBoldChargers checks the imported
                    // serials in it.
                    InitializeChargerListBox();
                    
                    //Only check previously bolded charger items
                    checkAllBoldChargers();

                    // Pops the marker pushed by SetupForImport. Only when no other refresh is left
                    // on the stack are the cursor and layout restored, matching the SuspendLayout
                    // done by the first push.
                    refreshStack.Pop();

                    if (refreshStack.Count == 0)
                    {
                        Cursor.Current = Cursors.Default;
                        this.ResumeLayout();
                    }

                    //Gotta close it explicitly
                    progressForm.Close();
                };

            return bg;
        }

        /// <summary>
        /// Off the UI thread it calls itself again through Invoke. An ObjectDisposedException from
        /// a disposed form is ignored, so the import thread ends without a dialog.
        /// </summary>
        private void ShowImportCompleted(MessageBoxIcon messageIcon, int numChargersImported, string errorFile)
        {
            if (this.InvokeRequired)
            {
                ShowImportCompletedCallback d = new ShowImportCompletedCallback(ShowImportCompleted);
                try
                {
                    this.Invoke(d, new object[] { messageIcon, numChargersImported, errorFile });
                }
                catch(System.ObjectDisposedException)
                {
                }
            }
            else
            {
                string message = "";
                string title = "";
                // Only Hand (the same value as Error and Stop), Exclamation (the same as Warning)
                // and None are handled; any other icon leaves the title and message empty.
                switch (messageIcon)
                {
                    case MessageBoxIcon.Hand:
                        {
                            title = "An Error Occurred";
                            message = "A fatal error has occurred. Import was not completed.";
                            break;
                        }
                    case MessageBoxIcon.Exclamation:
                        {
                            title = "Import Completed";
                            message = numChargersImported + (numChargersImported != 1 ? " chargers were" : " charger was") + " imported, but error(s) occurred. Invalid charger files were ignored.";
                            break;
                        }

                    case MessageBoxIcon.None:
                        {
                            title = "Import Completed";
                            message = numChargersImported + (numChargersImported != 1 ? " chargers were" : " charger was") + " imported with no errors. Invalid charger files were ignored.";
                            break;
                        }
                }

                // A temporary topmost form at the main form's position owns the dialog, so the
                // message box opens above other windows. The form is disposed after the box
                // closes.
                Form child = new Form();
                child.StartPosition = FormStartPosition.Manual;
                child.Location = Location;
                child.TopMost = true;

                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                // Any icon other than None adds the log path and asks Yes or No. Yes opens the log
                // through Process.Start with the file's associated program.
                if (messageIcon != MessageBoxIcon.None) 
                {
                    message += "\n\nErrors are logged in the file: " + errorFile + ".\n\nWould you like to view them?";
                    messageBoxButtons = MessageBoxButtons.YesNo;
                }
                                
                if (MessageBox.Show(child, message, title, messageBoxButtons, messageIcon) == DialogResult.Yes)
                {
                    Process.Start(errorFile);
                }
                child.Dispose();
                this.BringToFront();

            }

        }

        /// <summary>
        /// refreshStack counts nested refreshes. Only the first push suspends the form's layout,
        /// and the matching ResumeLayout happens in the import completion handler once the stack is
        /// empty again.
        /// </summary>
        private void SetupForImport()
        {
            //Make sure FilterData is not called in Refresh functions.
            if (refreshStack.Count == 0)
            {
                SuspendLayout();
            }
            refreshStack.Push("USBImport");

            // The wait cursor is reset to the default in the completion handler once refreshStack
            // is empty.
            Cursor.Current = Cursors.WaitCursor;

            //Make sure the charger menu is disabled during import
            SetChargerMenuTooltip(false);

        }

        /// <summary>
        /// Enables or disables the charger menu tool strip. From another thread it calls itself
        /// again on the UI thread, and an ObjectDisposedException from a disposed form is ignored.
        /// </summary>
        public void SetChargerMenuTooltip(bool bVisible)
        {
            if (this.InvokeRequired)
            {
                SetChargerMenuTooltipCallback d = new SetChargerMenuTooltipCallback(SetChargerMenuTooltip);
                try
                {
                    this.Invoke(d, new object[] { bVisible });
                }
                catch (System.ObjectDisposedException)
                {
                }
            }
            else
            { 
                chargerMenuToolStrip.Enabled = bVisible;
            }
        }

        /// <summary>
        /// Checks the box of each serial in newChargerUSBImportVec that appears in the charger
        /// list, then loads and filters them all with one ChargerSelectionChanged call. The marker
        /// stays on refreshStack until that call returns.
        /// </summary>
        private void checkAllBoldChargers()
        {
            refreshStack.Push("ChangeMultipleCheckBoxsState");
            ChargerListBox.SuspendLayout();
            foreach (List<String> serialNumList in newChargerUSBImportVec.Values)
            {
                foreach (string serialNum in serialNumList)
                {
                    if (ChargerListBox.Items.Contains(serialNum))
                    {
                        // The list's check boxes are its child controls in item order, so the item
                        // index selects the matching CheckBox in Controls; serials not in the list
                        // are skipped.
                        int index = ChargerListBox.Items.IndexOf(serialNum);
                        ((System.Windows.Forms.CheckBox)this.ChargerListBox.Controls[index]).Checked = true ;
                    }
                }
            }
            ChargerListBox.ResumeLayout();

            ChargerSelectionChanged();
            refreshStack.Pop();
        }

        /// <summary>
        /// Loads data only for checked chargers missing from sLoadedChargers, then rebuilds the
        /// filter menus, reapplies the row filters and redraws the graphs. Unchecked chargers stay
        /// in the tables and are hidden by the filters.
        /// </summary>
        private void ChargerSelectionChanged()
        {
            Profiler.Profiler.StartCount("Part1");
            List<string> notLoadedChargers = new List<string>();

            // Loops over Controls.Count while reading Items at the same index, so both must hold
            // one entry per charger in the same order.
            for (int i = 0; i < ChargerListBox.Controls.Count; i++)
            {
                string item = ChargerListBox.Items[i].ToString();
                if ((((System.Windows.Forms.CheckBox)this.ChargerListBox.Controls[i]).Checked) && !sLoadedChargers.Contains(item))
                {
                    notLoadedChargers.Add(item);
                }
            }
            Profiler.Profiler.EndCount("Part1");

            // notLoadedChargers is built before this call adds serials to sLoadedChargers, so the
            // charger summary and aux refreshes below still receive the same chargers.
            Profiler.Profiler.StartCount("Part2");

            //Refresh ChargeCycleSummaryList with checked chargers
            RefreshChargeCycleSummaryList(notLoadedChargers);
            Profiler.Profiler.EndCount("Part2");

            Profiler.Profiler.StartCount("Part3");

            //Refresh ChargerSummaryDataGridView with checked chargers
            RefreshChargerSummaryDataGridView(notLoadedChargers);
            Profiler.Profiler.EndCount("Part3");

            // The filter menus are built from the cycle table, so they must follow the cycle
            // refresh to offer the values of newly loaded chargers.
            Profiler.Profiler.StartCount("Part4");
            //Update Version + algo selection
            UpdateFilterList(algoIdDropDownButton, "AlgoID");
            UpdateFilterList(softwareVersionDropDownButton, "Software Version");
            UpdateFilterList(cycleProgressDropDownButton, "StatusCumulative");
            Profiler.Profiler.EndCount("Part4");

            // DDLaunchPad16
            Profiler.Profiler.StartCount("Part4.5");
            RefreshChargerAuxDcDcCycleList(notLoadedChargers);
            Profiler.Profiler.EndCount("Part4.5");

            // Filtering comes after all tables are filled, and the graphs are redrawn after it.
            Profiler.Profiler.StartCount("Part5");
            ApplyFilterToMainForm();
            Profiler.Profiler.EndCount("Part5");          

            Profiler.Profiler.StartCount("Part6");
            UpdateChargerSummaryGraphs();
            Profiler.Profiler.EndCount("Part6");          
        }

        /// <summary>
        /// A column of width 0 in either panel is treated as a free slot: the graph is added to row
        /// 0 of that column, and the column's width is set to 25.
        /// </summary>
        private void putGraphBack(Control graph)
        {
            for (int i = 0; i < tableLayoutPanel4.ColumnCount; i++)
            {
                if (tableLayoutPanel4.ColumnStyles[i].Width == 0)
                {
                    tableLayoutPanel4.Controls.Add(graph, i, 0);
                    tableLayoutPanel4.ColumnStyles[i].Width = 25;
                }
            }

            for (int i = 0; i < tableLayoutPanel5.ColumnCount; i++)
            {
                if (tableLayoutPanel5.ColumnStyles[i].Width == 0)
                {
                    tableLayoutPanel5.Controls.Add(graph, i, 0);
                    tableLayoutPanel5.ColumnStyles[i].Width = 25;
                }
            }
        }

        /// <summary>
        /// Keeps one summary form per CId; a CId already in CIDToSummaryForm only focuses its form.
        /// A new form takes the cycle's faults and alarms text from the cycle table row, which must
        /// exist, as First throws when nothing matches.
        /// </summary>
        public void DisplayChargeCycleSummaryForm(string chargeCycleSummaryCIdStr)
        {
            int chargeCycleSummaryCId = Convert.ToInt32(chargeCycleSummaryCIdStr);
            ChargeCycleSummaryForm chargeCycleSummaryForm;
            if (!CIDToSummaryForm.TryGetValue(chargeCycleSummaryCId, out chargeCycleSummaryForm))
            {
                DataRow row = ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Select("CId=" + chargeCycleSummaryCId).First();
                int index = ChargerListBox.Items.IndexOf(row["serialNum"].ToString());
                // The series color follows the charger's position in the list and wraps around the
                // palette: with 8 colors, the charger at index 10 gets color 2.
                Color color = DefaultColors.SeriesForBlackBackground[index % DefaultColors.SeriesForBlackBackground.Length];
                chargeCycleSummaryForm = new ChargeCycleSummaryForm(chargeCycleSummaryCId, cnn, this, color, row["Cumulative Faults"].ToString(), row["Cumulative Alarms"].ToString());
                chargeCycleSummaryForm.Text += " for " + row["serialNum"].ToString();

                CIDToSummaryForm.Add(chargeCycleSummaryCId, chargeCycleSummaryForm);
                chargeCycleSummaryForm.Show();
            }
            else
            {
                chargeCycleSummaryForm.Focus();
            }
        }

        /// <summary>
        /// Removing the cached form lets the next DisplayChargeCycleSummaryForm call for this id
        /// create a new one; an unknown id is ignored.
        /// </summary>
        public void CloseChargeCycleSummaryForm(int id)
        {
            if (CIDToSummaryForm.ContainsKey(id))
            {
                CIDToSummaryForm.Remove(id);
            }
        }

        private void displayChargerSummary(string serialNum)
        {
            DisplaySummary(serialNum);
        }

        /// <summary>
        /// The serial number must be a key of serialNumToNVSData, serialNumToIsCobs and
        /// serialNumToSyslog, because the dictionary indexers throw otherwise. The string of each
        /// NVS field is packed into one JSON object text for the summary window.
        /// </summary>
        private void  DisplaySummary(string serialNum)
        {
            byte[] currentNVSData = serialNumToNVSData[serialNum];
            
            // Retrieve Fields to Display for given NVS Data and Charger Type
            Dictionary<string, Tuple<CIDManageNVS.NewNVSParam_t, string, bool>> nvsFieldToDisplayValue = InputConditioner.GetNVSFieldValueToDisplay(
                currentNVSData, serialNumToIsCobs[serialNum], SupportFolderPath);

            string syslog = serialNumToSyslog[serialNum];

            // To get schema version for input NVS.bin file

            string schemaVersion = CNVSBinFileMgt.GetSchemaVersion(currentNVSData); 

            Dictionary<string, String> nvsFieldAndDefByte = new Dictionary<string, String>();
            foreach (var item in nvsFieldToDisplayValue)
            {
                // Only Item2, the string item of each field's tuple, goes into the JSON text.
                nvsFieldAndDefByte.Add(item.Key, item.Value.Item2);
            }

            IEnumerable<String> nvsFieldJsonCombine = nvsFieldAndDefByte.Select(d =>
            {      
     	        // Each pair becomes "key": "value". String.Join over a one-element array returns
     	        // that value, so fields A=1 and B=x give {"A": "1","B": "x"}.
     	        return string.Format("\"{0}\": \"{1}\"", d.Key, String.Join(",", new string[] { d.Value }));
            });
            
            String jsonData = "{" + String.Join(",", nvsFieldJsonCombine) + "}";

            string title = "";
            // The schema version appears in the title only for the "dev" access level.
            if (accessLevel == "dev")
            {
                title = "Summary for " + serialNum + ", Schema: " + schemaVersion;
            }
            else
            {
                title = "Summary for " + serialNum;
            }

            // The Summary object is created but not kept by this method.
            new Summary(title , SupportFolderPath, jsonData, syslog, accessLevel);
        }

        /// <summary>
        /// Keeps one timeline form per serial number: an existing form is focused; otherwise a new
        /// one is created, stored and shown.
        /// </summary>
        private void ShowTimelineForm(string serialNum)
        {
            TimelineForm tForm;
            if (SerialNumToTimeLineForm.TryGetValue(serialNum, out tForm))
            {
                tForm.Focus();
                return;
            }

            tForm = new TimelineForm(this, serialNum);
            SerialNumToTimeLineForm[serialNum] = tForm;

            tForm.Show();
        }

        /// <summary>
        /// Dropping the entry lets ShowTimelineForm create a fresh form for this serial next time;
        /// an unknown serial is ignored.
        /// </summary>
        public void closeTimelineForm(string serialNum)
        {
            if (SerialNumToTimeLineForm.ContainsKey(serialNum))
            {
                SerialNumToTimeLineForm.Remove(serialNum);
            }
        }

        private void UpdateFilterList(ToolStripDropDownButton dropDownButton, string column)
        {
            // A new DataView has no row filter, so ToTable(true, column) gives the distinct values
            // over all loaded rows, hidden ones included.
            DataView view = new DataView((DataTable)mChargerCycleSummaryListDataGridView.DataSource);
            foreach (DataRow row in view.ToTable(true, column).Rows)
            {
                String item = row[column].ToString();
                // Items are keyed by Name, so ContainsKey skips values already listed and keeps
                // their check state. Null cells give "" and get no item; the is null clause of
                // getFilterStr lets them through.
                if (item != "" && !dropDownButton.DropDownItems.ContainsKey(item))
                {
                    var cycleFilter = new ToolStripMenuItem(item);
                    cycleFilter.Font = new Font("Segoe UI", 10);
                    // New items start checked, so rows with a newly seen value are not hidden by
                    // the next filter; items are never removed here.
                    cycleFilter.Checked = true;
                    cycleFilter.CheckOnClick = true;
                    cycleFilter.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    cycleFilter.Name = item;
                    cycleFilter.CheckedChanged += new EventHandler(cycleFilterMenuItem_CheckedChanged);
                    dropDownButton.DropDownItems.Add(cycleFilter);
                }
            }
        }

        /// <summary>
        /// Builds one DataView RowFilter expression from the checked chargers and every filter
        /// menu, and applies it to the cycle table.
        /// </summary>
        private void ApplyFilterToMainForm()
        {
            Profiler.Profiler.StartCount("ApplyFilterToMainForm");
            StringBuilder snFilterBuilder = new StringBuilder();
            for (int i = 0; i < ChargerListBox.Items.Count; i++)
            {
                string item = ChargerListBox.Items[i].ToString();
                if ((((System.Windows.Forms.CheckBox)this.ChargerListBox.Controls[i]).Checked))
                {
                    // Checked chargers A and B give "SerialNum ='A' OR SerialNum ='B' OR ", and
                    // the last four characters, " OR ", are cut off below.
                    snFilterBuilder.Append("SerialNum ='").Append(item).Append("'").Append(" OR ");
                }
            }
            if (snFilterBuilder.Length == 0)
            {
                // With no charger checked, the filter compares against a literal serial, so only a
                // charger with that exact serial number would show.
                snFilterBuilder.Append("SerialNum = 'Nothing'");
            }
            else
            {
                snFilterBuilder.Length -= 4;
            }

            string snFilterStr = snFilterBuilder.ToString();
            
            String ctFilterStr = getFilterStr(cycleTypeDropDownButton, "TermStatus", "string");
            String trFilterStr = getFilterStr(terminationReasonDropDownButton, "Termination Reason", "string");
            String algoDropFilterStr = getFilterStr(algoIdDropDownButton, "AlgoID", "int");
            String versionFilterStr = getFilterStr(softwareVersionDropDownButton, "Software Version", "string exact");
            String progressFilterStr = getFilterStr(cycleProgressDropDownButton, "StatusCumulative", "string exact");
            String afFilterStr = getAlarmFaultFilterStr(AlarmFaultDropDownButton);

            // Each part is wrapped in parentheses so its OR terms stay inside it, and a row must
            // pass every part.
            string mainFormFilterStr = "(" + snFilterStr + ") AND ("
                + ctFilterStr + ") AND ("
                + trFilterStr + ") AND ("
                + algoDropFilterStr + ") AND ("
                + versionFilterStr + ") AND ("
                + progressFilterStr + ") AND ("
                + afFilterStr + ") ";

            // When HideExistCheckBox is checked, only rows whose LastAdded column holds the text
            // True are kept.
            if(HideExistCheckBox.Checked)
            {
                mainFormFilterStr += "AND (LastAdded = 'True') ";
            }

            // The cycle grid takes every filter; the charger summary and aux converter grids only
            // the serial numbers.
            ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).DefaultView.RowFilter = mainFormFilterStr;            
            ((DataTable)ChargerSummaryDataGridView.DataSource).DefaultView.RowFilter = snFilterStr;
            ((DataTable)AuxDcDcModeDataGridView.DataSource).DefaultView.RowFilter = snFilterStr;   

            // Only the grid of the selected tab, index 0 or 1, is recolored after the filter
            // changes.
            if (MainDisplayTabControl.SelectedIndex == 0)
            {
                ChangeChargerSummaryRowColor();
            }
            else if (MainDisplayTabControl.SelectedIndex == 1)
            {
                ChangeChargeCycleSummaryRowColor();
            }

            mChargerCycleSummaryListDataGridView.ClearSelection();
            ChargerSummaryDataGridView.ClearSelection();
            UpdateSummaryTab();
            RefreshChargeCycleGraph();
            Profiler.Profiler.EndCount("ApplyFilterToMainForm");
        }

#region Update Tabs

        private void UpdateChargerSummaryGraphs()
        {
            // allowRangeChange is false while the graphs are rebuilt and becomes true again after
            // every EndUpdate. Each BeginUpdate is paired with an EndUpdate, so each chart's
            // changes are batched.
            allowRangeChange = false;
            AHrReturnVsCycleGraph.BeginUpdate();
            AHrReturnTallyGraph.BeginUpdate();
            CycleDurationVsCycleGraph.BeginUpdate();
            CycleDurationTallyGraph.BeginUpdate();
            BattTempMaxVsCycleGraph.BeginUpdate();
            BattTempMaxTallyGraph.BeginUpdate();
            PackVoltVsCycleGraph.BeginUpdate();
            ChargerUseCaseGraph.BeginUpdate();
            RedrawSummaryGraph(AHrReturnVsCycleGraph, AHrReturnTallyGraph, "AmpHrs", 10);
            RedrawSummaryGraph(CycleDurationVsCycleGraph, CycleDurationTallyGraph, "ChDur", 1);
            RedrawSummaryGraph(BattTempMaxVsCycleGraph, BattTempMaxTallyGraph, "BattTmpMax", 5);
            // The pack voltage graph has no tally chart, so null is passed in its place.
            RedrawSummaryGraph(PackVoltVsCycleGraph, null, "EndOfChargeBattVoltage", 10);
            UpdateUseCaseGraph(ChargerUseCaseGraph, "TimeBetweenCharges", 1, "AmpHrs", 10);
            AHrReturnVsCycleGraph.EndUpdate();
            AHrReturnTallyGraph.EndUpdate();
            CycleDurationVsCycleGraph.EndUpdate();
            CycleDurationTallyGraph.EndUpdate();
            BattTempMaxVsCycleGraph.EndUpdate();
            BattTempMaxTallyGraph.EndUpdate();
            PackVoltVsCycleGraph.EndUpdate();
            ChargerUseCaseGraph.EndUpdate();
            allowRangeChange = true;
        }

        #endregion

        /// <summary>
        /// Builds an OR expression over a menu's checked items: "string exact" and "int" compare
        /// with =, and any other type matches the name anywhere in the text with LIKE. For AlgoID
        /// with 1 and 3 checked, the result is "[AlgoID]  = '1' OR [AlgoID]  = '3' OR [AlgoID] is
        /// null".
        /// </summary>
        private string getFilterStr(ToolStripDropDownButton dropDownButton, string column, string type)
        {
            StringBuilder strBuilder = new StringBuilder();

            foreach (ToolStripMenuItem menuItem in dropDownButton.DropDownItems)
            {
                if (menuItem.Checked)
                {
                    string menuItemName = menuItem.Name;
                    if (menuItemName != "")
                    {
                        if (type == "string exact" || type == "int")
                        {
                            strBuilder.Append("[" + column +  "]  = '").Append(menuItemName).Append("' OR ");
                        }
                        else
                        {
                            strBuilder.Append("[" + column + "] LIKE '%").Append(menuItemName).Append("%' OR ");
                        }
                    }
                }
            }

            // The closing is null term always lets rows without a value pass. With nothing checked
            // it is the whole expression, so only rows without a value remain.
            strBuilder.Append("[" + column +"] is null");

            return strBuilder.ToString();
        }
       
        /// <summary>
        /// Builds the opposite AND expression from the unchecked items: a named item excludes its
        /// value with &lt;&gt; or not LIKE, and an item with an empty name excludes null rows. With
        /// every item checked, the result is empty.
        /// </summary>
        private string getNegativeFilterStr(ToolStripDropDownButton dropDownButton, string column, string type)
        {
            StringBuilder strBuilder = new StringBuilder();

            foreach (ToolStripMenuItem menuItem in dropDownButton.DropDownItems)
            {
                if (!menuItem.Checked)
                {
                    string menuItemName = menuItem.Name;
                    if (menuItemName != "")
                    {
                        if (type == "string exact" || type == "int")
                        {
                            strBuilder.Append("[" + column + "]  <> '").Append(menuItemName).Append("' AND ");
                        }
                        else
                        {
                            strBuilder.Append("[" + column + "] not LIKE '%").Append(menuItemName).Append("%' AND ");
                        }
                    }
                    else
                    {
                        strBuilder.Append("[" + column + "] is not null").Append(" AND ");
                    }
                }
            }
            if (strBuilder.Length > 0)
            {
                // Cuts "AND " from the trailing " AND ", leaving one space at the end.
                strBuilder.Length -= 4;
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds an OR of the checked alarm and fault options: "Alarms" keeps cycles with any
        /// alarm, "Faults" keeps cycles with any fault, and any other item keeps cycles with
        /// neither.
        /// </summary>
        private string getAlarmFaultFilterStr(ToolStripDropDownButton dropDownButton)
        {
            StringBuilder strBuilder = new StringBuilder();
 
            foreach (ToolStripMenuItem menuItem in dropDownButton.DropDownItems)
            {
                if (menuItem.Checked)
                {
                    string menuItemName = menuItem.Name;
                    if (menuItemName == "Alarms")
                    {
                        strBuilder.Append("[Cumulative Alarms]  <> 'None' OR ");
                        
                    }
                    else if (menuItemName == "Faults")
                    {
                        strBuilder.Append("[Cumulative Faults]  <> 'None' OR ");
                    }
                    else
                    {
                        strBuilder.Append("([Cumulative Faults] = 'None' AND [Cumulative Alarms]  = 'None') OR ");
                    }
                }
            }

            if (strBuilder.Length == 0)
            {
                // With nothing checked, both columns must equal 'Nothing'.
                // RefreshChargeCycleSummaryList stores either "None" or names ending in '|' in
                // these columns, so no loaded cycle passes.
                strBuilder.Append("[Cumulative Faults] = 'Nothing' AND [Cumulative Alarms]  = 'Nothing'");
            }
            else
            {
                // Removes the trailing " OR ".
                strBuilder.Length -= 4;
            }

            return strBuilder.ToString();
            
        }

        /// <summary>
        /// A constant line is shown at Item2 of its axis entry when its axis index lies inside
        /// YMins and that entry's Item1 is false; otherwise it is hidden. With YMins [(false, 2.5),
        /// (true, 0)], a line on axis 0 shows at 2.5, and one on axis 1 is hidden.
        /// </summary>
        private void assignConstantLineValue(List<Tuple<bool, double>> YMins, List<ConstantLine> constantLines)
        {
            foreach (ConstantLine constantLine in constantLines)
            {
                if (constantLine.AssignYAxisIndex >= 0 && constantLine.AssignYAxisIndex < YMins.Count && (!YMins[constantLine.AssignYAxisIndex].Item1))
                {
                    constantLine.Visible = true;
                    constantLine.Value = YMins[constantLine.AssignYAxisIndex].Item2;
                }
                else
                {
                    constantLine.Visible = false;
                }
            }

        }
        #endregion
    }
}
