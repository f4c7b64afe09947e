/*
 * Builds and maintains the grids, list boxes and filter menus of the main analysis form.
 * initializeGridViewTables creates the bound DataTables for the cycle summary grid, the charger
 * summary grid and the aux DC-DC mode grid. The charger summary layout comes either from the saved
 * view XML, read by LoadChargerSummaryXML, or from built-in defaults. generateViewXML writes that
 * layout back in display order with ids 0, 1, 2 and so on, which the loading loop depends on.
 * InitializeChargerListBox fills the fleet list from the database and then calls
 * RefreshChargerListBox, which rebuilds the charger list from the checked fleets and keeps list
 * items and their overlaid check boxes at matching indices. The remaining handlers serve tooltips,
 * sorting, progress display, regex selection and the summary labels, and they read the
 * dictionaries and tables filled here.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Axes;
using Arction.LightningChartUltimate.SeriesXY;
using Arction.LightningChartUltimate.Views.ViewXY;
using ChargerDataHandler;
using IDATUI;

#endregion

namespace DataAnalysis
{
	public partial class DataAnalysisMainForm : Form
	{
		/// <summary>
		///     Intializes the Grid View Tables. Should only be called when the DataGridViewTabs are selected or being selected.
		/// </summary>
		private void initializeGridViewTables()
		{
			// Display order of the cycle summary columns. Each entry is the brief name used both
			// as the DataColumn name and for the metadata lookup. The '(Min|Max)' entries are
			// combined text columns, while their separate Min and Max entries stay in the table
			// but are hidden further down.
			string[] columns =
			{
				"CId",
                "SerialNum",
				"CycleId",
                // xmltag: "LASTAPPINFO"
                "Software Version",
				// xmltag: "AlgoID"
				"AlgoID",
				// xmltag: "Current_Algo_Version"
				"Algo Version",
				"ChargeCycleCount",
				// xmltag: "TermStatus"
				"TermStatus",
				// xmltag: "TermReason"
				"Termination Reason",
				"StatusCumulative",
				// xmltag: "TempDerate"
				"Temp. Derate",
				// xmltag: "ACDerate"
				"AC Derate",
				// xmltag: "FaultsCumulative"
				"Cumulative Faults",
               
				// xmltag: "AlarmsCumulative"
				"Cumulative Alarms",
				// xmltag: "BattVoStart"
				"BattVoStart",
				// xmltag: "BattVoMax"
				"BattVoMax",
				// xmltag: "ChDur"
				"ChDur",
				// xmltag: "AmpHrs"
				"AmpHrs",
				// xmltag: "fanHours"
				"fanHours",
				// xmltag: "FanEqFullVoltHrs"
				"FanEqFullVoltHrs",
				// xmltag: "ProcTmpMin"
				"McuTmpMin",
				// xmltag: "ProcTmpMax"
				"McuTmpMax",

				// Internal Temp 1
				"Processor Temp (Min|Max)",
				// xmltag : "IntTmp1Min"
				"IntTmp1Min",
				// xmltag : "IntTmp1Max"
				"IntTmp1Max",

				// Internal Temp 2
				"DCDC Temp (Min|Max)",
				// xmltag : "IntTmp2Min"
				"IntTmp2Min",
				// xmltag : "IntTmp2Max"
				"IntTmp2Max",

				// Internal Temp 3
				"PFC Temp (Min|Max)",
				// xmltag : "IntTmp3Min"
				"IntTmp3Min",
				// xmltag : "IntTmp3Max"
				"IntTmp3Max",

				// Internal Temp 4
				"T3 (Min|Max)",
				// xmltag : "IntTmp4Min"
				"IntTmp4Min",
				// xmltag : "IntTmp4Max"
				"IntTmp4Max",

                // Internal Temp 5
                "T4 (Min|Max)",

				// Battery Temp
				// xmltag : "BattTmpMin"
				"BattTmpMin",
				// xmltag : "BattTmpMax"
				"BattTmpMax",
				"Battery Temp (Min|Max)",

				// Ac Voltage
				"MinAcVolt",
				"MaxAcVolt",
				"AC Voltage (Min|Max)",
				"ChargeCycleType",
				"IndicatingGreater80PctEndBattCurrent",
				"IndicatingGreater80PctEndBattTemp",
				"IndicatingGreater80PctElapsedTime",
				"EnergyReturnedWhenIndicatingGreater80Pct",
				"IndicatingFinishElapsedTime",
				"EnergyReturnedInIndicatedFinish",
				// xmltag "EndBattV"
				"EndOfChargeACVoltage",
				// xmltag: "EndOfChargeBattVoltage"
				"EndOfChargeBattVoltage",
				// xmltag: "EndOfChargeBattCurrent"
				"EndOfChargeBattCurrent",
				// xmltag: "EndOfChargeBatteryTemp"
				"EndOfChargeBatteryTemp",
				// xmltag: "EnergyReturned"
				"EnergyReturned",
				// xmltag: "ExternalAHReturnTarget"
				"ExternalAHReturnTarget",
				// xmltag: "NumMaintenanceChargesInStorage"
				"NumMaintenanceChargesInStorage",
				// xmltag: "AveEnergyReturned"
				"AveEnergyReturned",
				// xmltag: "AveChargeTemperature"
				"AveChargeTemperature",
				// "TimeBetweenCharges" = CurrentChargeCycle["ChargerStartTime"] - PreviousChargeCycle["ChargerEndTime"]
				"TimeBetweenCharges",
				"ImportDate",
				"Actual Time Reference  (Begin|Charging|End)",
				"ChargeBeginTime",
				"EndTimeStamp",
				"LastAdded"
			};

			// Profiler counters bracket the cycle summary table creation, and the EndCount below
			// uses the same key, so both strings must change together.
			Profiler.Profiler.StartCount("RefreshChargeCycleSummaryList.createTable");

			// attach new DataTable with ChargerCycleSummaryListDataTable schema to DataGridView
			mChargerCycleSummaryListDataGridView.DataSource = new DataTable();
			DataColumn newColumn = null;
			// A fresh list is built on each call. Entry n holds the index in columns of the n-th
			// column actually added, so a skipped column shifts later mappings: if the entry at
			// index 3 is skipped, the fourth added column records 4.
			queryToDisplayColumnLookup = new List<int>();
			// build up a columns in the order displayed 
			for (int dataGridViewColumnIndex = 0; dataGridViewColumnIndex < columns.Length; dataGridViewColumnIndex++)
			{
				// rows may only need to be unhidden in certain version so check if it still exists 
				string columnBriefName = columns[dataGridViewColumnIndex];
				// A column is added when the metadata has no field with this brief name, as with
				// the combined Min|Max columns, or when its field is marked showInTool. A known
				// field with showInTool false is left out of the table.
				if (sDataRecordMetaData.GetFieldDefWithBriefName(columnBriefName) == null ||
					sDataRecordMetaData.GetFieldDefWithBriefName(columnBriefName).showInTool == true)
				{
					// create data column
					newColumn = new DataColumn(columnBriefName);

					// set default data type for column 
					if (columnBriefName == "CycleId")
					{
						// Types decide how the grid sorts and what values the cells accept:
						// CycleId is 64-bit, a few ids and counts are 32-bit, the listed columns
						// are strings, and every other column is Single.
						newColumn.DataType = typeof(Int64);
					}
					else if (columnBriefName == "CId" || columnBriefName == "NumMaintenanceChargesInStorage" ||
						columnBriefName == "AlgoID")
						newColumn.DataType = typeof(Int32);
					else if (columnBriefName == "SerialNum" || columnBriefName == "Software Version" ||
						columnBriefName == "TermStatus" || columnBriefName == "Termination Reason" ||
						columnBriefName == "StatusCumulative" || columnBriefName == "Temp. Derate" ||
						columnBriefName == "AC Derate" || columnBriefName == "Cumulative Faults" ||
						columnBriefName == "Cumulative Alarms" || columnBriefName == "Processor Temp (Min|Max)" ||
						columnBriefName == "DCDC Temp (Min|Max)" || columnBriefName == "PFC Temp (Min|Max)" ||
						columnBriefName == "T3 (Min|Max)" || columnBriefName == "T4 (Min|Max)" ||
						columnBriefName == "Battery Temp (Min|Max)" || columnBriefName == "AC Voltage (Min|Max)" ||
						columnBriefName == "ChargeCycleType" ||
						columnBriefName == "ImportDate" || columnBriefName == "Actual Time Reference  (Begin|Charging|End)" ||
						columnBriefName == "LastAdded" || columnBriefName == "ChargeCycleCount")
						newColumn.DataType = typeof(String);
					else
						newColumn.DataType = typeof(Single);

					// Nulls are allowed so a cycle can lack any value; DataGridView_SortCompare
					// sorts such empty cells after filled ones in ascending order.
					newColumn.AllowDBNull = true;
					((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Columns.Add(newColumn);

					// ensure that hidden row still exists in historical and file loader xmls
					if (sDataRecordMetaData.GetFieldDefWithBriefName(columnBriefName) != null)
					{
						// The grid builds a column for each DataColumn added to its bound table,
						// so the new column can be found by the same name at once and given the
						// metadata's full name as its header.
						var columnFullName = sDataRecordMetaData.GetFieldDefWithBriefName(columnBriefName).fullName;
						mChargerCycleSummaryListDataGridView.Columns[columnBriefName].HeaderText = columnFullName;
					}
					// store the column of the query to display to ensure proper match between two structures
					queryToDisplayColumnLookup.Add(dataGridViewColumnIndex);
				}
			}

			// set unique key combination (used for update and delete methods) to CId
			((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Columns["CId"].Unique = true;
			((DataTable)mChargerCycleSummaryListDataGridView.DataSource).PrimaryKey = new[]
			{((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Columns["CId"]};

			// For the 'user' access level these columns are hidden as well. Each column named here
			// is expected to have been added to the grid above.
			if (accessLevel == "user")
			{
				mChargerCycleSummaryListDataGridView.Columns["AC Derate"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["IndicatingGreater80PctEndBattCurrent"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["IndicatingGreater80PctEndBattTemp"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["IndicatingGreater80PctElapsedTime"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["EnergyReturnedWhenIndicatingGreater80Pct"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["IndicatingFinishElapsedTime"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["EnergyReturnedInIndicatedFinish"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["ExternalAHReturnTarget"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["ChargeBeginTime"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["ChargeCycleCount"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["fanHours"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["FanEqFullVoltHrs"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["T3 (Min|Max)"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["T4 (Min|Max)"].Visible = false;
				mChargerCycleSummaryListDataGridView.Columns["Processor Temp (Min|Max)"].Visible = false;
			}

			// These columns are hidden for every access level but remain in the DataTable, so code
			// reading the table still sees their values.
			mChargerCycleSummaryListDataGridView.Columns["ChargeCycleType"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["EndOfChargeBatteryTemp"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["EndOfChargeACVoltage"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["NumMaintenanceChargesInStorage"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["AveEnergyReturned"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["ChargeBeginTime"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["LastAdded"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["McuTmpMin"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["McuTmpMax"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp1Min"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp1Max"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp2Min"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp2Max"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp3Min"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp3Max"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp4Min"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["IntTmp4Max"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["BattTmpMin"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["BattTmpMax"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["MinAcVolt"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["MaxAcVolt"].Visible = false;
			mChargerCycleSummaryListDataGridView.Columns["EndTimeStamp"].Visible = false;

			// These headers replace the metadata full names set above. The autosize loop below
			// matches on texts such as 'Serial Number' and 'Cycle', so a renamed header must be
			// changed there too.
			mChargerCycleSummaryListDataGridView.Columns["SerialNum"].HeaderText = "Serial Number";
			mChargerCycleSummaryListDataGridView.Columns["CycleId"].HeaderText = "Cycle";
			mChargerCycleSummaryListDataGridView.Columns["AlgoID"].HeaderText = "Algo ID";
			mChargerCycleSummaryListDataGridView.Columns["TermStatus"].HeaderText = "Cycle Type";
			mChargerCycleSummaryListDataGridView.Columns["StatusCumulative"].HeaderText = "Cycle Progress";
			mChargerCycleSummaryListDataGridView.Columns["ChDur"].HeaderText = "Duration (hrs)";
			mChargerCycleSummaryListDataGridView.Columns["AmpHrs"].HeaderText = "Amp-Hours Returned";
			mChargerCycleSummaryListDataGridView.Columns["EnergyReturned"].HeaderText = "Watt-Hrs Returned";
			mChargerCycleSummaryListDataGridView.Columns["ExternalAHReturnTarget"].HeaderText = "Energy Returned using Amp-Hr Reference";
			mChargerCycleSummaryListDataGridView.Columns["TimeBetweenCharges"].HeaderText = "Time Between Cycles (hrs)";

			// autosize header text for specific columns 
			// 1:Columns with AutoSizeMode with AllCells
			foreach (DataGridViewColumn dataGridViewColumn in mChargerCycleSummaryListDataGridView.Columns)
			{
				// Matching is by header text, not column name. ImportDate and the time reference
				// column only match while their header equals the brief name, that is, when the
				// metadata gave them no other full name.
				if (dataGridViewColumn.HeaderText == "Serial Number" ||
					dataGridViewColumn.HeaderText == "Cycle" ||
					dataGridViewColumn.HeaderText == "Cycle Type" ||
					dataGridViewColumn.HeaderText == "Cycle Progress" ||
					dataGridViewColumn.HeaderText == "ImportDate" ||
					dataGridViewColumn.HeaderText == "Actual Time Reference  (Begin|Charging|End)")
				{
					// These columns fit their widest cell. Other visible columns get a fixed width
					// from getColWidth, and hidden ones keep their default width.
					dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				}
				else if (dataGridViewColumn.Visible)
				{
					dataGridViewColumn.Width = getColWidth(dataGridViewColumn.HeaderText);
				}
			}

			Profiler.Profiler.EndCount("RefreshChargeCycleSummaryList.createTable");

			// Charger summary table. Its columns come from ChargerSummaryColumns, which holds
			// either the saved view or the defaults below.
			DataTable chargerSummaryDataTable = new DataTable();
			
			ChargerSummaryDataGridView.DataSource = chargerSummaryDataTable;

			// A saved view file replaces the defaults entirely, including order, headers, types,
			// autosize mode and visibility.
			if (File.Exists(ViewFilePath))
			{
				LoadChargerSummaryXML(ViewFilePath);
			}
			else
			{
				// Keys run from 0 to 12 in display order. The loop below reads keys 0 to Count-1,
				// so an added default column needs the next key.
				int key = 0;
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("SerialNum", "Serial Number", typeof(string), DataGridViewAutoSizeColumnMode.DisplayedCells, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("LASTAPPINFO", "SW Version", typeof(string), DataGridViewAutoSizeColumnMode.DisplayedCells, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("AlgoID", "Algo ID", typeof(int), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("DEFAULTALGOVER", "Algo Version", typeof(string), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("Faults", "Faults in Cycle ID", typeof(string), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("Alarms", "Alarms in Cycle ID", typeof(string), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("TempDerate", "Temp. Derate in Cycle", typeof(string), DataGridViewAutoSizeColumnMode.NotSet, true));

				ChargerSummaryColumns.Add(key++,  new ColumnAttribute("CUMCHARGERAHRETURNED", "Cummulative Amp-Hr Returned",typeof(double), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("TotalInterruptedCharges", "Cummulative Interrupted Charges", typeof(int), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("CUMNUMEQUALISATIONCHARGES", "Cummulative Equalization Charges", typeof(uint), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("TotalNumCharges", "Cummulative Total Number of Charges", typeof(ulong), DataGridViewAutoSizeColumnMode.NotSet, true));
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("AveTimeBetweenCharges", "Average Time Between Charges", typeof(double), DataGridViewAutoSizeColumnMode.NotSet, true));
				// Sort is hidden and only drives the DefaultView ordering set after the loop,
				// largest value first.
				ChargerSummaryColumns.Add(key++, new ColumnAttribute("Sort", "Sorting", typeof(double), DataGridViewAutoSizeColumnMode.NotSet, false));
			}

			// Columns are read by key rather than by iterating the dictionary, so they are created
			// in id order. A gap in the ids, such as 0, 1 and 3, makes the lookup for key 2 throw
			// KeyNotFoundException.
			for (int i = 0; i < ChargerSummaryColumns.Keys.Count; ++i)
			{
				ColumnAttribute currentColumn = ChargerSummaryColumns[i];

				DataColumn newChargerSummaryColumn = new DataColumn(currentColumn.name, currentColumn.type);
				newChargerSummaryColumn.AllowDBNull = true;
				chargerSummaryDataTable.Columns.Add(newChargerSummaryColumn);

				ChargerSummaryDataGridView.Columns[currentColumn.name].HeaderText = currentColumn.headerText;

				ChargerSummaryDataGridView.Columns[currentColumn.name].AutoSizeMode = currentColumn.autoSizeMode;
				// Only NotSet columns get a computed width; DisplayedCells columns size themselves
				// to the visible cells.
				if (currentColumn.autoSizeMode == DataGridViewAutoSizeColumnMode.NotSet)
				{
					ChargerSummaryDataGridView.Columns[currentColumn.name].Width = getColWidth(currentColumn.headerText);
				}
				ChargerSummaryDataGridView.Columns[currentColumn.name].Visible = currentColumn.visibility;
			}
			// The sort expression sits on the view, so rows appear ordered by the hidden Sort
			// column, descending, regardless of insertion order.
			chargerSummaryDataTable.DefaultView.Sort = "[Sort] DESC";
			ChargerSummaryDataGridView.Columns["AlgoID"].DefaultCellStyle.Font = new Font(DefaultFont,
				FontStyle.Italic);

			// The column at index 0 stays in view during horizontal scrolling. With the defaults
			// that is Serial Number; with a saved view it is the column saved with id 0.
			ChargerSummaryDataGridView.Columns[0].Frozen = true;
			// The aux DC-DC mode columns are all strings and are always built from this fixed
			// list. Only DataTable columns are created for them, so the grid shows each column
			// name as its header, and the headerText, autosize and visibility values here are not
			// applied.
			List<ColumnAttribute> AuxDCDCModeColumns = new List<ColumnAttribute>();
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("SerialNum", "Serial Number", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("Start", "Start", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("End", "End", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("Mode", "Mode", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("ElapsedTm", "ElapsedTm", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("AccumWh", "AccumWh", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("Start Reason", "Start Reason", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
			AuxDCDCModeColumns.Add(
					   new ColumnAttribute("Stop Reason", "Stop Reason", typeof(string),
										   DataGridViewAutoSizeColumnMode.DisplayedCells, true));
		
			DataTable AuxDCDCDataTable = new DataTable();
			AuxDcDcModeDataGridView.DataSource = AuxDCDCDataTable;
			foreach (ColumnAttribute auxColumn in AuxDCDCModeColumns)
			{
					DataColumn newAuxDCDCColumn = new DataColumn(auxColumn.name, auxColumn.type);
					newAuxDCDCColumn.AllowDBNull = true;
					AuxDCDCDataTable.Columns.Add(newAuxDCDCColumn);
			}

		}

		/// <summary>
		/// Returns the pixel width, in the form's default font, of the longest space-separated word
		/// plus two spaces, so a wrapped header breaks only between words. For 'Amp-Hours Returned'
		/// the words are 'Amp-Hours' (9 chars) and 'Returned' (8), so 'Amp-Hours  ' is measured. On
		/// a tie the earlier word is kept.
		/// </summary>
		private int getColWidth(string colName)
		{
			String[] words = colName.Split(' ');
			string longest = "";
			if (words.Length != 0)
				longest = words.First(); // first colName as default
			foreach (string word in words)
				if (word.Length > longest.Length)
					longest = word;
			return TextRenderer.MeasureText(longest + "  ", DefaultFont).Width;
		}

		/// <summary>
		///     Sets the message to display when a chargeCycleSummaryListDataGridView header is hovered over
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ChargerSummaryDataGridView_CellToolTipTextNeeded(object sender,
			DataGridViewCellToolTipTextNeededEventArgs e)
		{
			// Column indexes are looked up by name on each call, so the grid bound here must
			// contain Faults, Alarms and TempDerate columns.
			var chargerSummaryDataGridView = sender as DataGridView;
			int numOfFaultsColumnIndex = chargerSummaryDataGridView.Columns["Faults"].Index;
			int numOfAlarmsColumnIndex = chargerSummaryDataGridView.Columns["Alarms"].Index;
			int tempDerateColIndex = chargerSummaryDataGridView.Columns["TempDerate"].Index;
			string toolTipMsg = "Right Click to View Detailed Charger Summary or Save to CSV.";

			// RowIndex -1 is the header row, which gets usage hints instead of the right-click
			// hint shown for ordinary cells.
			if (e.RowIndex == -1)
				toolTipMsg = "Click to Sort This Column.\nRight Click to Add an " +
							 "Average Cycle Summary Column.\nDrag a Column Header to Re-order Table.\n";
			else if ((e.ColumnIndex == numOfFaultsColumnIndex || e.ColumnIndex == numOfAlarmsColumnIndex)
					 &&
					 chargerSummaryDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString() !=
					 "None")
			{
				// For a Faults or Alarms cell that is not 'None', the tip has one line per cycle
				// id recorded for that serial number in the matching dictionary. Each line carries
				// that cycle's messages from the cycle summary table.
				toolTipMsg = "";
				string selectedChargerSerialnum =
					chargerSummaryDataGridView.Rows[e.RowIndex].Cells["SerialNum"].FormattedValue.ToString();
				Dictionary<string, List<long>> serialNumToCyclesWithAlarms = sSerialNumToAlarmsCycleId;
				// Alarms are the default; the Faults column switches both the dictionary and the
				// source column.
				string columnName = "Cumulative Alarms";
				if (e.ColumnIndex == numOfFaultsColumnIndex)
				{
					serialNumToCyclesWithAlarms = sSerialNumToFaultsCycleId;
					columnName = "Cumulative Faults";
				}
				foreach (long cycleId in serialNumToCyclesWithAlarms[selectedChargerSerialnum])
				{
					toolTipMsg += "Cycle " + cycleId + ": ";
					// This is a DataTable Select expression. Doubling apostrophes keeps a serial
					// number that contains one inside the quoted literal.
					DataRow[] matchingRows = ((DataTable) mChargerCycleSummaryListDataGridView.DataSource).Select("SerialNum = '" +
						selectedChargerSerialnum.Replace("'", "''") +
						"' AND CycleId = '" + cycleId + "'");
					if (matchingRows.Length != 0)
					{
						// The cumulative column holds '|'-separated messages. Blank ones are
						// dropped, the rest are joined with ', ', and the last two characters are
						// then removed. For example, 'OverTemp| |LowAC' for cycle 12 gives 'Cycle
						// 12: OverTemp, LowAC'. A cycle with no matching row keeps only 'Cycle 12:
						// '.
						foreach (var faultMessage in matchingRows[0][columnName].ToString().Split('|'))
							if (faultMessage.Trim().Length > 0)
								toolTipMsg += faultMessage + ", ";
						toolTipMsg = toolTipMsg.Remove(toolTipMsg.Length - 2, 2);
					}
					toolTipMsg += "\n";
				}
			}
			else if (e.ColumnIndex == tempDerateColIndex &&
					 chargerSummaryDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString() !=
					 "None")
			{
				toolTipMsg = "";
				string selectedChargerSerialnum =
					chargerSummaryDataGridView.Rows[e.RowIndex].Cells["SerialNum"].FormattedValue.ToString();
				// Temp derate tips list only the cycle ids, each followed by ', ', for example '4,
				// 9, '.
				foreach (long cycleId in sSerialNumToTempDerateCycleId[selectedChargerSerialnum])
					toolTipMsg += cycleId + ", ";
			}
			e.ToolTipText = toolTipMsg;
		}

		/// <summary>
		///     Compares the values of the target columns and sort them according to their type
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
		{
			// Empty or DBNull values compare as greater, so in ascending order they fall to the
			// bottom; if both are empty, the first still counts as greater. Other values use their
			// own IComparable, so the DataType set when the table was built decides numeric versus
			// text order.
			if (DBNull.Value.Equals(e.CellValue1) || e.CellValue1.ToString() == "")
				e.SortResult = 1;
			else if (DBNull.Value.Equals(e.CellValue2) || e.CellValue2.ToString() == "")
				e.SortResult = -1;
			else
				e.SortResult = (e.CellValue1 as IComparable).CompareTo(e.CellValue2 as IComparable);
			// Handled stops the grid's default comparison from replacing SortResult.
			e.Handled = true;
		}

		/// <summary>
		///     Sets the progress percentage for the completion of the search thread.
		/// </summary>
		/// <param name="percentage"></param>
		public void SetProgressPercentage(int percentage)
		{
			// Calls from another thread are sent to the UI thread with Invoke, which waits until
			// the UI call finishes. An ObjectDisposedException from that call is ignored, so the
			// calling thread goes on.
			if (InvokeRequired)
			{
				var d = new SetProgressPercentageCallback(SetProgressPercentage);
				try
				{
					Invoke(d, new object[] {percentage});
				}
				catch (ObjectDisposedException)
				{
				}
			}
			else
			{
				// A hidden progress form is replaced by a new one centred on this form.
				// progressForm must already hold an instance here, since its Visible property is
				// read first.
				if (!progressForm.Visible)
				{
					progressForm = new ProgressForm();
					progressForm.StartPosition = FormStartPosition.CenterParent;
					progressForm.Show(this);
				}
				progressForm.SetPercentage(percentage);
			}
		}

		/// <summary>
		///     Selects the chargers that matches the regular expression
		/// </summary>
		/// <param name="regExpStr"></param>
		public void ApplyChargerRegularExpression(string regExpStr)
		{
			// Matching ignores case. An invalid pattern makes the Regex constructor throw
			// ArgumentException before the current selection is cleared.
			var regExp = new Regex(regExpStr, RegexOptions.IgnoreCase);
			ChargerListBox.SuspendLayout();
			ChargerListBox.ClearSelected();
			for (int i = 0; i < ChargerListBox.Items.Count; ++i)
			{
				// Items and their overlaid check boxes share indices, because
				// RefreshChargerListBox adds them in pairs. Chargers whose box is disabled are
				// never selected.
				if (regExp.IsMatch(ChargerListBox.Items[i].ToString()) && ChargerListBox.Controls[i].Enabled)
				{
					ChargerListBox.SelectedIndices.Add(i);
				}
			}
			ChargerListBox.ResumeLayout();
		}

		/// <summary>
		///     Updates the summary tab according to the data source
		/// </summary>
		private void UpdateSummaryTab()
		{
			if (mChargerCycleSummaryListDataGridView.DataSource != null)
			{
				var totalAmpHr = "0";
				var numOfCharger = "0";
				var numOfCycle = "0";

				// ToTable copies only the rows passing the cycle grid's current view filter.
				// ToTable(true, "SerialNum") then keeps the distinct serial numbers, which gives
				// the charger count.
				var shownCycles = ((DataTable) mChargerCycleSummaryListDataGridView.DataSource).DefaultView.ToTable();
				numOfCharger =
					shownCycles.DefaultView.ToTable(true, "SerialNum")
						.Rows.Count.ToString();
				numOfCycle = shownCycles.Rows.Count.ToString();
				// A sum over no rows, or over only null AmpHrs, yields DBNull, whose text is
				// empty, so the label keeps '0'. Otherwise '0.#' keeps at most one decimal; for
				// example, 12.34 + 5 gives '17.3'.
				var ampHrSum = shownCycles.Compute("sum(AmpHrs)", "").ToString();
				if (ampHrSum.Length > 0)
					totalAmpHr = Convert.ToDouble(ampHrSum).ToString("0.#");

				DisplayedNumOfChargerLabel.Text = numOfCharger;
				DisplayedNumOfCycleLabel.Text = numOfCycle;
				DisplayTotalAhrLabel.Text = totalAmpHr;
			}
		}

		/// <summary>
		///     Queries the database for chargers that were added since the last session and updates the newChargerUSBImportVec
		/// </summary>
		private void QueryLastAddedChargers()
		{
			// calls method in ChargerDataHandler and foreach updates dictionary newChargerUSBImportVec
			foreach (var serialNumFleet in SQLiteDatabaseWrapper.GetLastAddedChargersWithFleet(cnn))
			{
				// Each tuple is a serial number and a fleet name. Serials are appended to the
				// fleet's list, which is created on first use and not cleared here.
				var serialNum = serialNumFleet.Item1;
				var fleetName = serialNumFleet.Item2;
				if (!newChargerUSBImportVec.ContainsKey(fleetName))
					newChargerUSBImportVec.Add(fleetName, new List<string>());
				newChargerUSBImportVec[fleetName].Add(serialNum);
			}
		}

		/// <summary>
		///     Retrieves the fleet and charger information and update the fleetListBox and chargerListBox
		/// </summary>
		private void InitializeChargerListBox()
		{
			// Fills four dictionaries through out parameters. The FleetName entry of
			// serialNumToChargerCId_Fleet drives the fleet grouping below.
			SQLiteDatabaseWrapper.GetAllChargerInfo(cnn, SupportFolderPath, out serialNumToNVSData,
				out serialNumToIsCobs, out serialNumToSyslog,
				out serialNumToChargerCId_Fleet);
			// Old fleet check boxes are disposed before the collection is cleared, because Clear
			// alone only detaches them.
			FleetToSerialNumList.Clear();
			FleetListBox.Items.Clear();
			foreach (Control oldCheckBox in FleetListBox.Controls.Cast<Control>().ToArray())
				oldCheckBox.Dispose();
			FleetListBox.Controls.Clear();
			foreach (var serialNum in serialNumToChargerCId_Fleet.Keys)
			{
				// FleetName may list several fleets separated by commas. Empty parts are skipped,
				// so a charger with no fleet lands in no group.
				foreach (var fleetName in serialNumToChargerCId_Fleet[serialNum]["FleetName"].Split(','))
					if (fleetName != "")
					{
						if (!FleetToSerialNumList.ContainsKey(fleetName))
							FleetToSerialNumList.Add(fleetName, new List<string>());
						FleetToSerialNumList[fleetName].Add(serialNum);
					}
			}

			foreach (var fleetNameIsDefault in SQLiteDatabaseWrapper.GetFleets(cnn))
			{
				var fleetName = fleetNameIsDefault.Item1;
				var tempCheckBox = new CheckBox();
				tempCheckBox.Text = fleetName;
				// The initial check comes from the fleet's default flag returned by GetFleets.
				tempCheckBox.Checked = fleetNameIsDefault.Item2;
				tempCheckBox.Height = FleetListBox.ItemHeight;
				tempCheckBox.Width = 15;
				tempCheckBox.CheckAlign = ContentAlignment.MiddleRight;
				// Items.Count is read before Items.Add, so check box i sits on the row of item i.
				tempCheckBox.Location = new Point(0, FleetListBox.ItemHeight*FleetListBox.Items.Count);
				tempCheckBox.CheckedChanged += FleetListBox_ItemCheck;
				FleetListBox.Controls.Add(tempCheckBox);
				FleetListBox.Items.Add(fleetName);
			}
			// The charger list depends on FleetToSerialNumList and on the fleet check boxes, so it
			// is rebuilt only after both are filled.
			RefreshChargerListBox();
		}

		/// <summary>
		///     Refresh the chargerListBox according to the checkStatus of the fleetListBox
		/// </summary>
		private void RefreshChargerListBox()
		{
			// Checked serials are captured before the boxes are disposed, so a charger still
			// listed after the rebuild keeps its check.
			var chargerListBoxCheckedItems = new List<string>();
			foreach (CheckBox item in ChargerListBox.Controls)
			{
				if (item.Checked)
					chargerListBoxCheckedItems.Add(item.Text);
			}

			ChargerListBox.SuspendLayout();
			ChargerListBox.Items.Clear();
			foreach (Control oldCheckBox in ChargerListBox.Controls.Cast<Control>().ToArray())
				oldCheckBox.Dispose();
			ChargerListBox.Controls.Clear();

			var reference = FleetToSerialNumList; // all the charger in the selected fleets
			// With HideExistCheckBox checked, only chargers gathered by QueryLastAddedChargers are
			// listed, still grouped by fleet.
			if (HideExistCheckBox.Checked)
				reference = newChargerUSBImportVec;

			// Fleet check box i pairs with fleet item i, because InitializeChargerListBox adds
			// them together.
			for (int i = 0; i < FleetListBox.Controls.Count; ++i)
			{
				if (((CheckBox) FleetListBox.Controls[i]).CheckState == CheckState.Checked &&
					reference.ContainsKey(FleetListBox.Items[i].ToString()))
				{
					foreach (var serialNum in reference[FleetListBox.Items[i].ToString()])
					{
						var numOfItems = ChargerListBox.Controls.Count;
						// A charger in several checked fleets is added once, under the first such
						// fleet in list order.
						if (!ChargerListBox.Items.Contains(serialNum))
						{
							var c = new CheckBox();
							c.Text = serialNum;
							c.Checked = chargerListBoxCheckedItems.Contains(serialNum);
							c.Height = ChargerListBox.ItemHeight;
							c.Width = 15;
							c.CheckAlign = ContentAlignment.MiddleRight;
							// numOfItems is the count taken before this box is added, so the box
							// sits on the row of the item added right after it.
							c.Location = new Point(0, ChargerListBox.ItemHeight*numOfItems);
							// CheckedChanged, as Mono raises CheckStateChanged only when the box itself
							// is clicked, not when the list sets Checked.
							c.CheckedChanged += ChargerListBox_CheckStateChanged;
							ChargerListBox.Controls.Add(c);
							ChargerListBox.Items.Add(serialNum);
						}
					}
				}
			}
			ChargerListBox.ResumeLayout();
		}

		/// <summary>
		///     Initialized the cycleTypeDropDownButton
		/// </summary>
		private void InitializeTerminationStatusFilterList()
		{
			List<string> cycleTypeList = new List<string>();
			cycleTypeList.Add("In Progress");
			cycleTypeList.Add("Complete");
			cycleTypeList.Add("Interrupted");
			// Each text becomes both the label and the Name of a menu item that starts checked.
			createDropDownList(cycleTypeDropDownButton, cycleTypeList);
		}

		private void InitializeAlarmFaultFilterList()
		{
			List<string> cycleTypeList = new List<string>();
			cycleTypeList.Add("None");
			cycleTypeList.Add("Alarms");
			cycleTypeList.Add("Faults");
			createDropDownList(AlarmFaultDropDownButton, cycleTypeList);
		}

		/// <summary>
		/// Adds one checked, click-toggled menu item per status. Each item's Name equals its shown
		/// text, and all items share cycleFilterMenuItem_CheckedChanged.
		/// </summary>
		private void createDropDownList(ToolStripDropDownButton dropDownButton, List<string> statusList)
		{
			foreach (string status in statusList)
			{
				var menuItem = new ToolStripMenuItem(status);
				menuItem.Font = new Font("Segoe UI", 10F);
				menuItem.Checked = true;
				menuItem.CheckOnClick = true;
				menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
				menuItem.Name = status;
				menuItem.CheckedChanged += cycleFilterMenuItem_CheckedChanged;
				dropDownButton.DropDownItems.Add(menuItem);
			}
		}

		/// <summary>
		///     Initialized the terminationReasonDropDownButton
		/// </summary>
		private void InitializeTerminationReasonFilterList()
		{
			// Takes the TermReason enum item names in the dictionary's key order, drops the first
			// two, and puts 'Algo Finish' at the front.
			List<String> termReasonOptions = sDataRecordMetaData.GetFieldDefWithBriefName("TermReason").mEnumItemToEnum.Keys.ToList();
			termReasonOptions.RemoveAt(0);
			termReasonOptions.RemoveAt(0);
			List<string> terminationReasonStatusList = new List<string>() {"Algo Finish"};
			terminationReasonStatusList.AddRange(termReasonOptions);

			foreach (string status in terminationReasonStatusList)
			{
				var menuItem = new ToolStripMenuItem(status);
				menuItem.Font = new Font("Segoe UI", 10F);
				menuItem.Checked = true;
				menuItem.CheckOnClick = true;
				menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
				menuItem.Name = status;
				menuItem.CheckedChanged += cycleFilterMenuItem_CheckedChanged;
				terminationReasonDropDownButton.DropDownItems.Add(menuItem);
			}

			// Fault bits follow the termination reasons in the same menu, except bits whose full
			// name starts with 'Free Fault Bit'. Each item shows the full name but is named with
			// the brief name, so a handler reading Name sees the brief form.
			Dictionary<string, string> faultBitFullNameToBriefName = sDataRecordMetaData.GetFieldDefWithBriefName("FaultsCumulative").mBitFieldFullNameToBitFieldBriefName;
			foreach (string faultBitName in faultBitFullNameToBriefName.Keys)
			{
				if (!Regex.IsMatch(faultBitName, "^Free Fault Bit"))
				{
					var menuItem = new ToolStripMenuItem(faultBitName);
					menuItem.Checked = true;
					menuItem.CheckOnClick = true;
					menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
					menuItem.Name = faultBitFullNameToBriefName[faultBitName];
					menuItem.CheckedChanged += cycleFilterMenuItem_CheckedChanged;
					terminationReasonDropDownButton.DropDownItems.Add(menuItem);
				}
			}
		}



		/// <summary>
		///     Loads the view xml of the chajerSummaryDataGridView.
		/// </summary>
		/// <param name="filePath"></param>
		private void LoadChargerSummaryXML(string filePath)
		{
			// Reads each ChargerSummaryColumn element under the root View element, in file order.
			var columns =
				from elements in XDocument.Load(filePath).Elements("View").Elements("ChargerSummaryColumn")
				select elements;
			foreach (var column in columns)
			{
				ColumnAttribute cs = new ColumnAttribute();

				cs.name = column.Element("Name").Value;
				cs.headerText = column.Element("HeaderText").Value;
				// Type.GetType receives the full type name written by generateViewXML, such as
				// System.String.
				cs.type = Type.GetType(column.Element("Type").Value);
				// Only DisplayedCells is restored as saved. Any other saved mode, for example
				// AllCells, loads as NotSet and gets a computed width.
				cs.autoSizeMode = column.Element("AutoSizeMode").Value == "DisplayedCells"
									  ? DataGridViewAutoSizeColumnMode.DisplayedCells
									  : DataGridViewAutoSizeColumnMode.NotSet;
				cs.visibility = column.Element("Visibility").Value == "True";

				// The id attribute becomes the dictionary key. Dictionary.Add throws on a repeated
				// id, and initializeGridViewTables reads ids 0 to Count-1.
				int index = int.Parse(column.Attribute("id").Value);
				ChargerSummaryColumns.Add(index, cs);
			}
		}

		/// <summary>
		///     Saves the columns of the chargerSummaryDataGridView, in display order, to the view xml that
		///     LoadChargerSummaryXML reads at the next start.
		/// </summary>
		private void generateViewXML()
		{
			// Nothing is written unless the grid is bound to a DataTable.
			DataTable chargerSummaryTable = ChargerSummaryDataGridView.DataSource as DataTable;
			if (chargerSummaryTable == null)
			{
				return;
			}
			XElement view = new XElement("View");
			int id = 0;
			// Columns are walked by DisplayIndex, so a drag-reordered layout is saved as the new
			// id order. Grid columns with no matching table column are skipped and take no id.
			foreach (DataGridViewColumn column in ChargerSummaryDataGridView.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex))
			{
				if (!chargerSummaryTable.Columns.Contains(column.Name))
				{
					continue;
				}
				view.Add(new XElement("ChargerSummaryColumn", new XAttribute("id", id++),
					new XElement("Name", column.Name),
					new XElement("HeaderText", column.HeaderText),
					new XElement("Type", chargerSummaryTable.Columns[column.Name].DataType.FullName),
					new XElement("AutoSizeMode", column.AutoSizeMode.ToString()),
					new XElement("Visibility", column.Visible.ToString())));
			}
			// Overwrites ViewFilePath. Once this file exists, initializeGridViewTables loads this
			// layout instead of the defaults.
			new XDocument(view).Save(ViewFilePath);
		}
	}
}
