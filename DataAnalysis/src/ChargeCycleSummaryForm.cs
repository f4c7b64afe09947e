/*
 * Shows one charge cycle from an SQLite database as a read-only grid of summary fields beside a
 * list of time curves that can be plotted. The constructor stores the cycle id and connection and
 * fills the summary grid. It then scans the cycle's row to learn which curves hold data and builds
 * the curve list, graying out empty curves. Right-clicking a curve opens a menu whose item text
 * carries the curve's display name and, for an existing graph, its id. The click handler parses
 * that text back, fetches the curve, shifts most curves so the cycle start is time zero, and adds
 * the series to a graph form after a color choice. Aux DC-DC mode spans are built once by
 * PopulateAuxDcDcData from the charger's record id curves and kept in a list that the click
 * handler reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Arction.LightningChartUltimate;
using System.Linq;
using System.Xml.Linq;

namespace DataAnalysis
{
	/// <summary>
	/// Form for one charge cycle. The state set up at construction (cycle id, connection, access
	/// level and the dictionaries) is read later by the menu and binding handlers, so those
	/// handlers assume both load methods have already run.
	/// </summary>
	public class ChargeCycleSummaryForm : Form
	{
		/// <summary>
		/// mainForm must be non-null: its accessLevel is copied here, and it is used later for
		/// curve queries and for the close notification. color is the starting choice in each color
		/// dialog this form opens.
		/// </summary>
		public ChargeCycleSummaryForm(int chargeCycleCId, System.Data.SQLite.SQLiteConnection cnn, DataAnalysisMainForm mainForm, Color color, string cumulativeFaults, string cumulativeAlarms)
		{
			InitializeComponent();

			this.chargeCycleCId = chargeCycleCId;
			this.cnn = cnn;

			this.mDataAnalysisMainForm = mainForm;
			this.accessLevel = mainForm.accessLevel;
			this.graphColor = color;

			// cumulativeFaults and cumulativeAlarms are not queried; they are shown exactly as
			// given, in the 'Cumulative Faults' and 'Cumulative Alarms' rows.
			LoadChargeCycleSummaryDataTable(cumulativeFaults, cumulativeAlarms);
			LoadCurveToListDataGrid();
		}

		// private members

		private int chargeCycleCId = -1;
		/// <summary>
		/// Initial color offered by each color dialog; what reaches the graph is the user's pick,
		/// not this value.
		/// </summary>
		private Color graphColor;

		private DataAnalysisMainForm mDataAnalysisMainForm;

		/// <summary>
		/// Copied from the main form. The value "dev" adds extra summary columns and extra curves;
		/// any other value gives the reduced set.
		/// </summary>
		private string accessLevel;

		/// <summary>
		/// Connection used for the summary, the curve scan and the Aux DC-DC lookup. The
		/// non-numerical curve fetch uses DataAnalysisMainForm.cnn instead.
		/// </summary>
		private System.Data.SQLite.SQLiteConnection cnn;

		private Dictionary<string, string> mGraphTypeToDataType = new Dictionary<string, string>();
        /// <summary>
        /// Maps each display name shown in the curve grid to its graph type. It is filled with Add,
        /// so each display name must be unique or construction throws ArgumentException.
        /// </summary>
        private Dictionary<string, string> mDisplayNameToGraphType = new Dictionary<string, string>();

		/// <summary>
		/// True when a graph type has no data for this cycle. Keys are the scanned curve columns,
		/// the derived keys built from them, and the plain item names found in mask, alarm and
		/// fault token strings. The curve grid grays any row whose entry is true.
		/// </summary>
		private Dictionary<string, bool> columnNull = new Dictionary<string, bool>();

		/// <summary>
		/// Aux DC-DC mode entries filled once by PopulateAuxDcDcData. Item1 is the time and Item2
		/// the mode label, where "" marks the end of a span. Item3 and Item4 are the
		/// AuxDcDcElapsedTmCurve and AuxDcDcAccumWhCurve values at the span end. Item5 and Item6
		/// are the start and stop reasons.
		/// </summary>
		private List<Tuple<double, string, string, string, string, string>> chargerAuxDcDcData = new List<Tuple<double, string, string, string, string, string>>();

		private System.ComponentModel.IContainer components = null;
		private TableLayoutPanel ChargeCycleDataSelectionPanel;
		private TableLayoutPanel tableLayoutPanel1;
		private DataGridView ChargeCycleSummaryGridView;
		private DataGridView TimeCurveGraphDataGrid;
		private TableLayoutPanel tableLayoutPanel2;
		/// <summary>
		/// Hidden, disabled and checked in InitializeComponent, and never changed in this class, so
		/// every curve fetch here passes true as its first flag.
		/// </summary>
		private CheckBox DisplayIdleCheckBox;

		/// <summary>
		/// Decides for each curve whether the cycle has data, then registers the curves this access
		/// level may see and lists their display names in TimeCurveGraphDataGrid. Only columns that
		/// are both in the row and in curveColumns get a columnNull entry from the scan. Later
		/// steps read columnNull["CurrentCurve"] and columnNull["VcorrCurve"] directly, so both
		/// columns must exist in ChargeCycleSummary.
		/// </summary>
		private void LoadCurveToListDataGrid()
		{
			// Names of the ChargeCycleSummary columns checked for data; a column not listed here
			// gets no columnNull entry from the scan below.
			string[] curveColumns = new string[]{
                "VfiltCurve",
                "CurrentCurve",
                "VcorrCurve",
                "VcorrCurve",
                "AlgStateCurve",
                "BatTempCurve",
                "dVdtCurve",
                "dIdtCurve",
                "AhCumulCurve",
                "CHGKWhCumulCurve",
                "SystemStateCurve",
                "PowerElectronicsStateCurve",
                "PowerDerateStatusCurve",
                "InternalTemperatureForDerateCurve",
                "InternalTemperatureSourceCurve",
                "ACVCurve",
                "MaintenanceTimeToRechargeCurve",
                "IndicationStateCurve",
                "HVccCurve",
                "PfcVoltCurve",
                "InStageTempSensor1Curve",
                "OutStageTempSensor2Curve",
                "OutStageTempSensor3Curve",
                "OutStageTempSensor4Curve",
                "FanCurrCurve",
                "FanTachCurve",
                "FanOutVCurve",
                "PwrCmdCurve",
                "RecordIDCurve",
                "AuxDCDCVCurve",
                "AuxDCDCICurve",
                "IntCurrCurve",
                "IntVoltCurve",
                "DerateCurrentCurve",
                "DioControlMaskCurve",
                "AlarmIdCurve",
                "FaultIdCurve"};

			// The row for chargeCycleCId must exist, because the column reads below assume Read
			// found it.
			System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(cnn);
			cmd.CommandText = @"Select * from ChargeCycleSummary Where CId = " + chargeCycleCId;
			System.Data.SQLite.SQLiteDataReader rdr = cmd.ExecuteReader();
			rdr.Read();
			// Walks the row's columns by index so that each curve column is tested under the rule
			// for its storage format.
			for (int i = 0; i < rdr.FieldCount; i++)
			{
				string columnName = rdr.GetName(i);

				if (curveColumns.Contains(columnName))
				{
					// RecordIDCurve is not tested directly. Its data status comes from the Aux
					// DC-DC spans, which need the charger's serial number and this cycle's actual
					// start and end times.
					if (columnName == "RecordIDCurve")
					{
						string serialNum = "";
						// -1 stays when a value is NULL; PopulateAuxDcDcData treats an end time of
						// -1 as having no upper bound.
						double chargerCycleStartTime = -1;
						double chargerCycleEndTime = -1;

						System.Data.SQLite.SQLiteCommand cmd2 = new System.Data.SQLite.SQLiteCommand(cnn);
						cmd2.CommandText = @"";
						// The join to Charger supplies the serial number. A cycle with no matching
						// charger row returns no row, which leaves the defaults "" and -1.
						cmd2.CommandText = @"SELECT ChargeCycleSummary.ChargerId,
										   ChargeCycleSummary.ActualStartTimeStamp,
										   ChargeCycleSummary.ActualEndTimeStamp,
										   Charger.SerialNum
									  FROM ChargeCycleSummary
										   INNER JOIN Charger ON Charger.Cid = ChargeCycleSummary.ChargerId
									 WHERE ChargeCycleSummary.Cid = " + chargeCycleCId.ToString()+ @"
									 ";
						System.Data.SQLite.SQLiteDataReader rdr2 = cmd2.ExecuteReader();
						while (rdr2.Read())
						{
							if (!rdr2.IsDBNull(0))
							{
								int chargerId = rdr2.GetInt32(0);
							}
							if (!rdr2.IsDBNull(1))
							{
								chargerCycleStartTime = rdr2.GetDouble(1);
							}
							if (!rdr2.IsDBNull(2))
							{
								chargerCycleEndTime = rdr2.GetDouble(2);
							}
							if (!rdr2.IsDBNull(3))
							{
								serialNum = rdr2.GetString(3);
							}
						}
						rdr2.Close();
						cmd2.Dispose();

						// Fills the shared chargerAuxDcDcData list, which OnGraphMenuItemClick
						// later plots for "Aux DCDC Mode".
						PopulateAuxDcDcData(cnn, serialNum, chargerCycleStartTime, chargerCycleEndTime, chargerAuxDcDcData);

						// Aux DC-DC mode counts as having data only if some entry carries a mode
						// label; entries with an empty label only mark where a span ends.
						this.columnNull["AuxDCDCModeFromRecordID"] = true;
						foreach (var i_chargerAuxDcDcData in chargerAuxDcDcData)
						{
							if (i_chargerAuxDcDcData.Item2 != "")
							{
								this.columnNull["AuxDCDCModeFromRecordID"] = false;
							}
						}
					}

					else if (columnName == "DioControlMaskCurve" || columnName == "AlarmIdCurve" || columnName == "FaultIdCurve")
					{
						// These columns hold '|'-separated tokens of the form name:rest. Besides
						// the column's own entry, each token's name gets a false entry, so an item
						// that appeared anywhere in the cycle is marked as having data. The
						// dev-only mask, alarm and fault curves below read these entries.
						this.columnNull[columnName] = (rdr[columnName] == DBNull.Value) ? true : false;

						if (rdr[columnName] != DBNull.Value)
						{
							string valueStr = (string)rdr[columnName];
							// Example: "A:x|B:y|" splits into "A:x", "B:y" and an empty token,
							// which is skipped. columnNull["A"] and columnNull["B"] become false.
							string[] valueStrTokens = valueStr.Split(new char[]{'|'});

							foreach (var i_valueStrToken in valueStrTokens)
							{
								if (i_valueStrToken != "")
								{
									string valueNameStr = i_valueStrToken.Split(new char[]{':'})[0];

									this.columnNull[valueNameStr] = false;
								}
							}
						}

					}
                    else if (columnName == "AlgStateCurve" || columnName == "SystemStateCurve" || 
                             columnName == "PowerElectronicsStateCurve" || columnName == "PowerDerateStatusCurve" ||
                             columnName == "InternalTemperatureSourceCurve" || columnName == "IndicationStateCurve")
                    {
                        // A NULL column has no data.
                        this.columnNull[columnName] = true;
                        // State curves are text made of [time,state] groups. The column has data
                        // only if some group has a non-blank state.
                        if (rdr[columnName] != DBNull.Value)
                        {
                            bool allNull = true;

                            // Splitting "[10,Idle][20,]" on both brackets gives "", "10,Idle", "",
                            // "20," and "". The empty pieces are skipped, and "10,Idle" has the
                            // state "Idle", so allNull becomes false. Each non-empty piece must
                            // contain a comma, or indexing [1] throws.
                            string[] stateDescriptions = ((string)rdr[columnName]).Split(new char[] { '[', ']' });

                            foreach (string aStateDescription in stateDescriptions)
                            {
                                if (aStateDescription != "")
                                {
                                    if (aStateDescription.Split(new char[] { ',' })[1].Trim() != "")
                                    {
                                        allNull = false;
                                        break;
                                    }
                                }
                            }

                            this.columnNull[columnName] = allNull;
                        }
                    }
					else
					{
						// Curve columns are normally BLOBs. A column stored as text fails the
						// byte[] cast and is measured as a string instead, and a NULL column, a
						// curve the cycle lacks, as an empty one. Zero length means no data.
						try
						{
							byte[] blob = (byte[])rdr[columnName];
							this.columnNull[columnName] = (blob.Length == 0);
						}
						catch (Exception)
						{
							string blob = (rdr[columnName] == DBNull.Value) ? "" : (string)rdr[columnName];
							this.columnNull[columnName] = (blob.Length == 0);
						}
					}
				}
			}
			rdr.Close();
			cmd.Dispose();

			// From here on, each visible curve is registered in both maps: its data kind keyed by
			// graph type, and its display name keyed to the graph type. Curves inside an
			// accessLevel == "dev" block are absent for every other level.
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["VfiltCurve"] = "Numerical";   // DC Filtered Voltage
                mDisplayNameToGraphType.Add("DC Filtered Voltage", "VfiltCurve");
			}
			mGraphTypeToDataType["CurrentCurve"] = "Numerical"; // DC Current
            mDisplayNameToGraphType.Add("DC Current", "CurrentCurve");

            // VcorrCurve is labeled "DC Corrected Voltage" for dev and "DC Voltage" otherwise. The
            // graph type is the same, so only the text in the grid and menus differs.
            string voltageStr = accessLevel == "dev" ? "DC Corrected Voltage" : "DC Voltage";
			mGraphTypeToDataType["VcorrCurve"] = "Numerical";   // DC Voltage
            mDisplayNameToGraphType.Add(voltageStr, "VcorrCurve");

			// Def[a,b] names a derived curve; OnGraphMenuItemClick multiplies the listed curves
			// point by point, here current times voltage. It has no column of its own, so it
			// counts as empty when either input is empty.
			this.columnNull["Def[CurrentCurve,VcorrCurve]"] = this.columnNull["CurrentCurve"] || this.columnNull["VcorrCurve"];
			mGraphTypeToDataType["Def[CurrentCurve,VcorrCurve]"] = "Numerical";   // Output power as current * voltage
            mDisplayNameToGraphType.Add("Output Power", "Def[CurrentCurve,VcorrCurve]");

			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["AlgStateCurve"] = "NonNumerical"; // Algorithm State 
                mDisplayNameToGraphType.Add("Algo State", "AlgStateCurve");
			}
            mGraphTypeToDataType["BatTempCurve"] = "Numerical"; // Sensed Battery Temperature
            mDisplayNameToGraphType.Add("Battery Temperature", "BatTempCurve");

			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["dVdtCurve"] = "Numerical";    // DVDtCurve
                mDisplayNameToGraphType.Add("dV/dt", "dVdtCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["dIdtCurve"] = "Numerical";    // DIDtCurve
                mDisplayNameToGraphType.Add("dI/dt", "dIdtCurve");
			}
			mGraphTypeToDataType["AhCumulCurve"] = "Numerical"; // Ah Cumulative Curve
            mDisplayNameToGraphType.Add("Amp-Hours Returned", "AhCumulCurve");

			mGraphTypeToDataType["CHGKWhCumulCurve"] = "Numerical"; // Cumulative energy
            mDisplayNameToGraphType.Add("Watt-Hrs Returned", "CHGKWhCumulCurve");
			
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["SystemStateCurve"] = "NonNumerical";  // System State
                mDisplayNameToGraphType.Add("System State", "SystemStateCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["PowerElectronicsStateCurve"] = "NonNumerical";    // Power Electronics State
				mDisplayNameToGraphType.Add("Power Electronics State", "PowerElectronicsStateCurve");
			}
			mGraphTypeToDataType["PowerDerateStatusCurve"] = "NonNumerical";    // Power Derate Status
            mDisplayNameToGraphType.Add("Power Derate Status", "PowerDerateStatusCurve");

			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["InternalTemperatureForDerateCurve"] = "Numerical";    // Internal Temperature For Derate
				mDisplayNameToGraphType.Add("Internal Temperature For Derate", "InternalTemperatureForDerateCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["InternalTemperatureSourceCurve"] = "NonNumerical";    // Internal Temperature Source
				mDisplayNameToGraphType.Add("Internal Temperature Source", "InternalTemperatureSourceCurve");
			}
            mGraphTypeToDataType["ACVCurve"] = "Numerical"; // AC Voltage
            mDisplayNameToGraphType.Add("AC Voltage", "ACVCurve");

			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["MaintenanceTimeToRechargeCurve"] = "Numerical";   // Maintenance Time to Recharge
				mDisplayNameToGraphType.Add("Maintenance Time to Recharge", "MaintenanceTimeToRechargeCurve");
			}
            mGraphTypeToDataType["IndicationStateCurve"] = "NonNumerical";  // Indication State
            mDisplayNameToGraphType.Add("Charging Status", "IndicationStateCurve");

			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["HVccCurve"] = "Numerical";    // Half Vcc
				mDisplayNameToGraphType.Add("Half Vcc", "HVccCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["PfcVoltCurve"] = "Numerical"; // PFC Voltage
				mDisplayNameToGraphType.Add("PFC Voltage", "PfcVoltCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["InStageTempSensor1Curve"] = "Numerical";  // Input Stage Temperature Sensor
				mDisplayNameToGraphType.Add("Input Stage Temperature Sensor", "InStageTempSensor1Curve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["OutStageTempSensor2Curve"] = "Numerical"; // Output Stage Temperature Sensor 2
				mDisplayNameToGraphType.Add("Output Stage Temperature Sensor 2", "OutStageTempSensor2Curve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["OutStageTempSensor3Curve"] = "Numerical"; // Output Stage Temperature Sensor 3
				mDisplayNameToGraphType.Add("Output Stage Temperature Sensor 3", "OutStageTempSensor3Curve");
			}

			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["OutStageTempSensor4Curve"] = "Numerical";
				mDisplayNameToGraphType.Add("Output Stage Temperature Sensor 4", "OutStageTempSensor4Curve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["FanCurrCurve"] = "Numerical"; // Fan rotor current
				mDisplayNameToGraphType.Add("Fan rotor current", "FanCurrCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["FanTachCurve"] = "Numerical";
				mDisplayNameToGraphType.Add("Fan Tach measurement", "FanTachCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["FanOutVCurve"] = "Numerical"; // Output fan voltage
				mDisplayNameToGraphType.Add("Output fan voltage", "FanOutVCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["PwrCmdCurve"] = "Numerical";  // Power Commanded
				mDisplayNameToGraphType.Add("Power Commanded", "PwrCmdCurve");
			}
			// RecordIDCurve's data kind is registered, but its display name maps to the key
			// "AuxDCDCModeFromRecordID", which matches the columnNull entry set from the Aux DC-DC
			// spans. The click handler recognizes this curve by its display name "Aux DCDC Mode"
			// before looking up any data kind.
			mGraphTypeToDataType["RecordIDCurve"] = "AuxDCDCModeFromRecordID";  // Aux DC-DC Mode
			mDisplayNameToGraphType.Add("Aux DCDC Mode", "AuxDCDCModeFromRecordID");
			mGraphTypeToDataType["AuxDCDCVCurve"] = "Numerical";    // Aux DC-DC V
			mDisplayNameToGraphType.Add("Aux DC-DC V", "AuxDCDCVCurve");
			mGraphTypeToDataType["AuxDCDCICurve"] = "Numerical";    // Aux DC-DC I
			mDisplayNameToGraphType.Add("Aux DC-DC I", "AuxDCDCICurve");
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["IntCurrCurve"] = "Numerical"; // Internal DC Current
				mDisplayNameToGraphType.Add("Internal DC Current", "IntCurrCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["IntVoltCurve"] = "Numerical"; // Internal DC Filtered Voltage
				mDisplayNameToGraphType.Add("Internal DC Filtered Voltage", "IntVoltCurve");
			}
			if (accessLevel == "dev")
			{
				mGraphTypeToDataType["DerateCurrentCurve"] = "Numerical";   // Derating Current
				mDisplayNameToGraphType.Add("Derating Current", "DerateCurrentCurve");
			}
			if (accessLevel == "dev")
			{
				// Readable labels for known mask bits; a bit missing from this map is shown under
				// its own name.
				Dictionary<string, string> columnNonNamingToNamingMap = new Dictionary<string, string>();
				columnNonNamingToNamingMap.Add("AcRelayOn", "Dio Control Mask: AC Relay On");
				columnNonNamingToNamingMap.Add("DcRelayOn", "Dio Control Mask: DC Relay On");
				columnNonNamingToNamingMap.Add("LlcShutdownIn", "Dio Control Mask: LLC Shutdown In");
				columnNonNamingToNamingMap.Add("LlcThermalSdDi", "Dio Control Mask: Llc Thermal Shutdown DI");
				columnNonNamingToNamingMap.Add("PfcEnableDi", "Dio Control Mask: PFC Enable DI");

				COBSRecordParser.DataField aDataField = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithBriefName("DioControlMask");
				foreach (var value in aDataField.mBitFieldToBitFieldBriefName.Values)
				{
					if (value.ToLower().IndexOf("spare") == -1)
					{
						string columnName = aDataField.briefName + "," + value + "Curve";
						this.mGraphTypeToDataType[columnName] = "NonNumerical,StartStop";
						string displayName;
						if (!columnNonNamingToNamingMap.TryGetValue(value, out displayName))
						{
							displayName = value;
						}
						this.mDisplayNameToGraphType.Add(displayName, columnName);
						// A bit has data only if a DioControlMaskCurve token named it; a name with
						// no entry counts as empty.
						this.columnNull[columnName] = (!this.columnNull.ContainsKey(value) || this.columnNull[value]);
					}
				}
			}
			if (accessLevel == "dev")
			{
				Dictionary<string, string> columnNonNamingToNamingMap = new Dictionary<string, string>();
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattVTooHigh", "Alarm: Battery Voltage Too High");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattVTooLow", "Alarm: Battery Voltage Too Low");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdChgTimeout", "Alarm: Charge Timeout");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattNotQualified", "Alarm: Battery Not Qualified");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdChgTooHot", "Alarm: Charger Too Hot");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdAcNotPresent", "Alarm: AC Not Present");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdAhLimitExceeded", "Alarm: Ahr Limit Exceeded");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattTempOutOfRange", "Alarm: Battery Temperature Out of Range");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattTempInvalid", "Alarm: Battery Temperature Invalid");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdDcShortCircuit", "Alarm: DC Short Circuit");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdExtDisableChg", "Alarm: External Disable");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattReversePolarity", "Alarm: Batt. Reverse Polarity");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattNoTakeCurrent", "Alarm: Batt. No Current");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdUpgradeFailed", "Alarm: Upgrade Failed");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdUsbError", "Alarm: USB Error");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdSlotCrcError", "Alarm: Slot CRC");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBlNotSupportImgVer", "Alarm: BL not support Img. Ver.");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdActiveAlgNotSet", "Alarm: Active Alg. Not Set");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattVChargeHigh", "Alarm: Batt. Volt. Charge High");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattVChargeLow", "Alarm: Batt. Volt. Charge Low");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdAcVoltageHigh", "Alarm: AC Volt High");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdChargeInitFail", "Alarm: Charge Init Failure");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdAcVoltageLow", "Alarm: AC Volt Low");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdScriptFailure", "Alarm: Script Failure");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdUSBOverCurrent", "Alarm: USB Over Current");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdIncompatibleAlgo", "Alarm: Incompatible Algo");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdCanBusError", "Alarm: CAN Bus Error");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdCommBatteryModuleError", "Alarm: COMM Batt. Module Error");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdHalfVccOor", "Alarm: Half Vcc Out of Range");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdCommHeartbeatLost", "Alarm: Comm Port Heart Beat Lost");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdTargetVoltHigh", "Alarm: Target Voltage Too High");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBattCapNotSet", "Alarm: Battery Capacity Not Set");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdTargetVoltLow", "Alarm: Target Voltage Too Low");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdNoTbattSensor", "Alarm: No Battery Sensor");
				columnNonNamingToNamingMap.Add("ALMFLT_eCANDownloadFailed", "Alarm: Can Download Failed");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdBtnStuckDown", "Alarm: Button Stucked");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdNumCells", "Alarm: Suspicious Number of Cells");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdAlgoEocNotSet", "Alarm: Algo EOC Not Set");
				columnNonNamingToNamingMap.Add("ALMFLT_eAlarmIdFanError", "Alarm: Fan Error");

				// Same scheme as the mask bits, applied to the AlarmId enum items.
				COBSRecordParser.DataField aDataField = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithBriefName("AlarmId");
				List<string> aDataFieldEnumItemList = aDataField.mEnumToEnumItem.Values.ToList<string>();
				// With n items this visits indexes 1 to n-2, so an enum with fewer than three
				// items yields no alarm curves.
				for (int i = 1; i < aDataFieldEnumItemList.Count - 1; i++)		// skip the first and the last item
				{
					string value = aDataFieldEnumItemList[i];
					if (value.ToLower().IndexOf("spare") == -1)
					{
						string columnName = aDataField.briefName + "," + value + "Curve";
						this.mGraphTypeToDataType[columnName] = "NonNumerical,StartStop";
						string displayName;
						if (!columnNonNamingToNamingMap.TryGetValue(value, out displayName))
						{
							displayName = value;
						}
						this.mDisplayNameToGraphType.Add(displayName, columnName);
						this.columnNull[columnName] = (!this.columnNull.ContainsKey(value) || this.columnNull[value]);
					}
				}
			}
			if (accessLevel == "dev")
			{
				Dictionary<string, string> columnNonNamingToNamingMap = new Dictionary<string, string>();
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdLlcExcessiveLeakage", "Fault: LLC Excessive Leakage");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdPfcExcessiveLeakage", "Fault: PFC Excessive Leakage");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdPfcBoostFailed", "Fault: PFC Boost Failed");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdOffsetCalFailed", "Fault: Offset Calibration Failed");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultDcRelayFault", "Fault: Dc Relay Fault");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdInternalElectrical", "Fault: Internal Electrical");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdInternalMcu", "Fault: Internal MCU");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdChargerNotCharging", "Fault: Charger Not Charging");
				columnNonNamingToNamingMap.Add("ALMFLT_eFaultIdHalfVccOor", "Fault: Half Vcc");

				// Fault ids follow the alarm scheme: the enum items minus the first and last, with
				// spare ones skipped. Each becomes a start/stop curve whose data status comes from
				// FaultIdCurve tokens.
				COBSRecordParser.DataField aDataField = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithBriefName("FaultId");
				List<string> aDataFieldEnumItemList = aDataField.mEnumToEnumItem.Values.ToList<string>();
				for (int i = 1; i < aDataFieldEnumItemList.Count - 1; i++)		// skip the first and the last item
				{
					string value = aDataFieldEnumItemList[i];
					if (value.ToLower().IndexOf("spare") == -1)
					{
						string columnName = aDataField.briefName + "," + value + "Curve";
						this.mGraphTypeToDataType[columnName] = "NonNumerical,StartStop";
						string displayName;
						if (!columnNonNamingToNamingMap.TryGetValue(value, out displayName))
						{
							displayName = value;
						}
						this.mDisplayNameToGraphType.Add(displayName, columnName);
						this.columnNull[columnName] = (!this.columnNull.ContainsKey(value) || this.columnNull[value]);
					}
				}
			}

			// The curve grid is bound to a one-column table of display names. Graph types stay in
			// mDisplayNameToGraphType and are looked up from the name when a row is clicked or
			// colored.
			DataTable curves = new DataTable();
			curves.Columns.Add("Graphs");

			string[] displayNames = this.mDisplayNameToGraphType.Keys.ToArray();
			foreach (var displayName in displayNames)
			{
				curves.Rows.Add(new object[] { displayName });
			}

			// TimeCurveGraphDataGrid_DataBindingComplete colors the rows from columnNull and
			// mDisplayNameToGraphType, so both maps are complete before the grid is bound here.
			this.TimeCurveGraphDataGrid.DataSource = curves;
		}

		#region Charge Cycle Data

		/// <summary>
		/// Builds the Field Name / Value table for the cycle from one joined query, turning each
		/// result column into one row. The name is the metadata full name when the column's name is
		/// a known brief name; otherwise it is the SQL alias or column name. The value is formatted
		/// by a rule chosen per column.
		/// </summary>
		private void LoadChargeCycleSummaryDataTable(string cumulativeFaults, string cumulativeAlarms)
		{
			DataTable dtRslt = new DataTable();
			dtRslt.Columns.Add("Field Name");
			dtRslt.Columns.Add("Value");

			System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(cnn);
			cmd.CommandText = @"";
			// Dev-only columns are spliced in by string concatenation, so the number and order of
			// rows depend on accessLevel. REPLACE rewrites stored codes for display; for example,
			// LT80 inside StatusCumulative shows as Bulk. The empty 'Cumulative Faults' and
			// 'Cumulative Alarms' columns only reserve rows, whose values come from the
			// constructor arguments.
			cmd.CommandText = @"SELECT Charger.SerialNum AS 'Serial Number',
                                   ChargeCycleSummary.CycleId AS 'Cycle',
                                   REPLACE(ChargeCycleSummary.TermStatus,'Normal Finish','Complete') AS 'CycleType',
                                   ChargeCycleSummary.TermReason, " +
                                   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.StartTimeStamp," : "") +
                                   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.EndTimeStamp," : "") +
                                   @"REPLACE(REPLACE(REPLACE(REPLACE(ChargeCycleSummary.StatusCumulative,'LT80','Bulk'),'GT80','Abs'),'FIN','Fin'),'COMPL','Compl') AS 'Cycle Progress',
                                   '' AS 'Cumulative Faults',
                                   '' AS 'Cumulative Alarms',
                                   ChargeCycleSummary.SftMajor || '.' || ChargeCycleSummary.SftMinor || '.' || ChargeCycleSummary.SftBuild || '.' || ChargeCycleSummary.SftVariant AS 'Software Version',
                                   ChargeCycleSummary.AlgId || '.' || ChargeCycleSummary.AlgVerMaj || '.' || ChargeCycleSummary.AlgVerMin AS 'Algorithm Version',
                                   ChargeCycleSummary.ChDur,
                                   ChargeCycleSummary.AmpHrs AS 'Amp-Hours Returned',
                                   ChargeCycleSummary.BattVoStart,
                                   ChargeCycleSummary.BattVoMax,
                                   ChargeCycleSummary.EndOfChargeBattVoltage,
                                   ChargeCycleSummary.EndOfChargeBattCurrent,
                                   '(' || CAST(ROUND(ChargeCycleSummary.McuTmpMin,0) AS INT) || '|' || CAST(ROUND(ChargeCycleSummary.McuTmpMax,0) AS INT) || ')' AS 'Processor Temp (Min|Max)',
                                   '(' || CAST(ROUND(ChargeCycleSummary.IntTmp1Min,0) AS INT) || '|' || CAST(ROUND(ChargeCycleSummary.IntTmp1Max,0) AS INT) || ')' AS 'DCDC Temp (Min|Max)',
                                   '(' || CAST(ROUND(ChargeCycleSummary.IntTmp2Min,0) AS INT) || '|' || CAST(ROUND(ChargeCycleSummary.IntTmp2Max,0) AS INT) || ')' AS 'PFC Temp (Min|Max)',
                                   '(' || ChargeCycleSummary.MinAcVolt || '|' || ChargeCycleSummary.MaxAcVolt || ')' AS 'AC Voltage (Min|Max)',
                                   " +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.ACDerateElapsedTime," : "") +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.TempDerateElapsedTime," : "") +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.IndicatingGreater80PctEndBattCurrent," : "") +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.IndicatingGreater80PctEndBattTemp," : "") +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.IndicatingGreater80PctElapsedTime," : "") +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.EnergyReturnedWhenIndicatingGreater80Pct," : "") +
								   @"ChargeCycleSummary.IndicatingFinishElapsedTime," +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.EnergyReturnedInIndicatedFinish," : "") +
								   "'(' || ChargeCycleSummary.BattTmpMin || '|' || ChargeCycleSummary.BattTmpMax || ')' AS 'Battery Temp (Min|Max)'," + @"
                                   ChargeCycleSummary.EnergyReturned AS 'Watt-Hrs Returned'," +
								   (this.mDataAnalysisMainForm.accessLevel == "dev" ? "ChargeCycleSummary.ExternalAHReturnTarget," : "") +
								   @"ChargeCycleSummary.AveChargeTemperature,
                                   ChargeCycleSummary.TimeBetweenCharges AS 'Time Between Cycles',
                                   ChargeCycleSummary.CANErrActCnt AS 'Can Error Active Count',
                                   ChargeCycleSummary.CANErrPsvCnt AS 'Can Error Passive Count', 
                                   ChargeCycleSummary.CANErrBusOffCnt AS 'Can Error Bus Off Count',
                                   ChargeCycleSummary.CANErrOvrFlwCnt AS 'Can Error Overflow Count',
                                   ChargeCycleSummary.CANErrRxOvrFlwCnt AS 'Can Error RX Overflow Count',
                                   ChargeCycleSummary.CANErrTxOvrFlwCnt AS 'Can Error TX Overflow Count'
                              FROM ChargeCycleSummary
                                   INNER JOIN Charger ON Charger.CId = ChargerId
                             WHERE ChargeCycleSummary.CId = " + chargeCycleCId + @" ";
			System.Data.SQLite.SQLiteDataReader rdr = cmd.ExecuteReader();
			rdr.Read();
			// FieldCount comes from the query itself, so this loop fits the column set of either
			// access level.
			for (int i = 0; i < rdr.FieldCount; i++)
			{
				object[] row = new object[2];

				string columnName = rdr.GetName(i);
				// A NULL value becomes "" here. That fails every TryParse below, so it is shown
				// empty, except in the CAN count rows.
				string stringValue = rdr.GetValue(i).ToString();
				// The lookup by column name only finds a field when no alias renamed the column.
				// The field also supplies the range checks used by the default branch.
				COBSRecordParser.DataField aDataField = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithBriefName(columnName);

				if (aDataField == null)
				{
					row[0] = columnName;
				}
				else
				{
					row[0] = aDataField.fullName;
				}

				// These two rows are tested first, so they always show the caller's strings.
				if (columnName == "Cumulative Faults")
				{
					row[1] = cumulativeFaults;
				}
				else if (columnName == "Cumulative Alarms")
				{
					row[1] = cumulativeAlarms;
				}
				else if (columnName == "ACDerateElapsedTime")
				{
					// ACDerateElapsedTime and TempDerateElapsedTime are shown raw, skipping the
					// range checks and rounding of the default branch.
					row[1] = stringValue;
				}
				else if (columnName == "TempDerateElapsedTime")
				{
					row[1] = stringValue;
				}

				else if (columnName == "Can Error Active Count" || columnName == "Can Error Passive Count" ||
				columnName == "Can Error Bus Off Count" || columnName == "Can Error Overflow Count" ||
				columnName == "Can Error RX Overflow Count" || columnName == "Can Error TX Overflow Count")
				{
					// CAN counts show as whole numbers; NULL or unparsable text shows as 0.
					int intValue = 0;

					int.TryParse(stringValue, out intValue);
					row[1] = intValue.ToString();
				}
				else if (columnName == "ExternalAHReturnTarget")
				{
					// The row label is replaced here even when the metadata gave a full name.
					row[0] = "Energy Returned Using Amp-Hr Reference";
					row[1] = stringValue;
				}
				else if (columnName == "StartTimeStamp" || columnName == "EndTimeStamp")
				{
					// Timestamps are grouped by thousands, e.g. 1234567 shows as 1,234,567. A
					// value with a fraction or outside int range fails int.TryParse and is shown
					// unformatted.
					int intValue = 0;

					if (int.TryParse(stringValue, out intValue))
					{
						row[1] = intValue.ToString("#,##0");
					}
					else
					{
						row[1] = stringValue;
					}
				}
				else if (columnName == "IndicatingGreater80PctEndBattTemp")
				{
					// Rounded to a whole number: 24.6 shows as "25", and 24.5 shows as "24"
					// because Math.Round rounds halves to even.
					float floatValue = 0;
					if (float.TryParse(stringValue, out floatValue))
					{
						row[1] = String.Format("{0:0}", Math.Round(floatValue, 0));
					}
					else
					{
						row[1] = stringValue;
					}
				}
				else if (columnName == "EndOfChargeBattVoltage" || columnName == "EndOfChargeBattCurrent" || columnName == "IndicatingGreater80PctEndBattCurrent")
				{
					// Shown with one decimal: 53.27 becomes "53.3".
					float floatValue = 0;
					if (float.TryParse(stringValue, out floatValue))
					{
						row[1] = String.Format("{0:0.0}", Math.Round(floatValue, 1));
					}
					else
					{
						row[1] = stringValue;
					}
				}
				else if (columnName == "ChDur" || columnName == "IndicatingGreater80PctElapsedTime" || columnName == "Time Between Cycles")
				{
					// Stored seconds are shown as hours with two decimals: 5400 becomes 1.5 and is
					// shown as "1.50".
					float valueInSeconds = 0;

					if (float.TryParse(stringValue, out valueInSeconds))
					{
						row[1] = String.Format("{0:0.00}", Math.Round(valueInSeconds / 3600, 2));
					}
					else
					{
						row[1] = stringValue;
					}
				}
				else
				{
					// Default rule for numbers. Each range check of the field is tried in turn,
					// and a value outside a range is replaced by that check's display string; when
					// several checks fail, the last one wins. A value inside every range, or one
					// with no metadata, is rounded to two places, e.g. 3.14159 shows as 3.14. Text
					// that is not a number is shown unchanged.
					float fValue = 0;
					bool range_invalid = false;
					if (float.TryParse(stringValue, out fValue))
					{
						if (aDataField != null)
						{
							foreach (var range_check in aDataField.dataFieldRangeCheckList)
							{
								if ((fValue < range_check.getLowerRange()) ||
									(fValue > range_check.getUpperRange()))
								{
									stringValue = range_check.getDisplayStr();
									range_invalid = true;
								}
							}
						}
						if (range_invalid == false)
						{
							stringValue = Math.Round(fValue, 2).ToString();
						}
					}
					row[1] = stringValue;
				}

				dtRslt.Rows.Add(row);
			}

			ChargeCycleSummaryGridView.DataSource = dtRslt;
		}

		/// <summary>
		/// Tells the main form that this cycle's window is closing, keyed by the cycle id.
		/// </summary>
		private void ChargeCycleSummaryForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			mDataAnalysisMainForm.CloseChargeCycleSummaryForm(chargeCycleCId);
		}

		#endregion

		#region TimeCurveGraphDataGrid

		/// <summary>
		/// Returns a Y value near x from a list sorted by ascending X, using a binary search over
		/// [minIdx, maxIdx]. It does not weight by distance: once the range narrows to two
		/// neighbors it returns their mean. Example with X = 0,10,20,30 and x = 12: it tests index
		/// 1 (X 10), then index 2 (X 20), then stops on indexes 1 and 2 and returns (Y1 + Y2) / 2.
		/// An x outside the range ends on the first two or last two points. The list must be
		/// non-empty.
		/// </summary>
		private double InterpolateValueAtTime(List<PointDoubleXY> graph, double x, int minIdx, int maxIdx)
		{
			int midIdx = (maxIdx - minIdx) / 2 + minIdx;
			double midX = graph[midIdx].X;

			if (minIdx + 1 == maxIdx)
			{
				return (graph[minIdx].Y + graph[maxIdx].Y) / 2;
			}
			else if ((minIdx == maxIdx) || (midIdx == 0) || (x == midX))
			{
				// Reached for a one-point list (minIdx == maxIdx == 0) or an exact hit on the
				// middle X; midIdx == 0 also returns the first point.
				return graph[midIdx].Y;
			}
			else
			{
				if (x > midX)
				{
					return InterpolateValueAtTime(graph, x, midIdx, maxIdx);
				}
				else
				{
					return InterpolateValueAtTime(graph, x, minIdx, midIdx);
				}
			}
		}
		
		/// <summary>
		/// Handles menu items built by TimeCurveGraphDataGrid_CellMouseDown, so the text formats
		/// must match. "Plot [name] in new Graph" opens a new CycleSpecificGraphForm, and "Add
		/// [name] to id" reuses the registered form with that id. The text between the first '['
		/// and the next ']' selects the graph type, so a display name containing ']' would be cut
		/// there.
		/// </summary>
		private void OnGraphMenuItemClick(object sender, EventArgs e)
		{
			MenuItem menuItem = (MenuItem)sender;
			string menuItemText = menuItem.Text;

			#region Parse Menu Text

			string graphColumnName = "";
			string displayName = "";

			// Parse data field
			CycleSpecificGraphForm aGraphForm = null;
			string graphFormId = "";
			if (menuItemText.StartsWith("Plot"))
			{
				// Plot [xxxxx] in new Graph
				int beginIdx = menuItemText.IndexOf('[');
				int endIdx = menuItemText.IndexOf(']', beginIdx + 1);

				displayName = menuItemText.Substring(beginIdx + 1, endIdx - beginIdx - 1);
				graphColumnName = this.mDisplayNameToGraphType[displayName];

				aGraphForm = new CycleSpecificGraphForm();
			}
			else
			{
				// Add [xxxxx] to graph id
				int beginIdx = menuItemText.IndexOf('[');
				int endIdx = menuItemText.IndexOf(']', beginIdx + 1);
				// The id is everything after the first "to " that follows the ']', so ids that
				// contain spaces or "to " survive.
				int idIdx = menuItemText.IndexOf("to ", endIdx + 1);

				graphFormId = menuItem.Text.Substring(idIdx + 3);

				displayName = menuItemText.Substring(beginIdx + 1, endIdx - beginIdx - 1);
				graphColumnName = this.mDisplayNameToGraphType[displayName];

				// The form must still be registered under the id shown in the menu.
				aGraphForm = DataAnalysisMainForm.sGraphFormIdToGraphFormLookup[graphFormId];
			}

			#endregion Parse Menu Text

			// Aux DC-DC mode is plotted from the list built at construction rather than queried
			// again. Its times are the ones PopulateAuxDcDcData produced, with no shift to the
			// cycle start.
			if (displayName == "Aux DCDC Mode")
			{
				List<Tuple<double, string>> graphVals = new List<Tuple<double, string>>();
				foreach (Tuple<double, string, string, string, string, string> i_chargerAuxDcDcData in this.chargerAuxDcDcData)
				{
					graphVals.Add(new Tuple<double, string>(i_chargerAuxDcDcData.Item1, i_chargerAuxDcDcData.Item2));
				}

				ColorDialog colorDialog = new ColorDialog();
				colorDialog.AllowFullOpen = false;
				colorDialog.ShowHelp = false;
				colorDialog.Color = this.graphColor;

				if (colorDialog.ShowDialog() == DialogResult.OK)
				{
					aGraphForm.AddNonNumericalSeriesToGraph(graphVals, graphColumnName, displayName, colorDialog.Color);
				}
			}

			#region Plot Curve

			else
			{
				// The data kind chooses the fetch, and only one of the three tests below can match
				// a given kind.
				if (this.mGraphTypeToDataType[graphColumnName] == "Numerical")
				{
					// Derived curve: the inputs named in the brackets are fetched and multiplied.
					// For Def[CurrentCurve,VcorrCurve], the current seeds the result; at each
					// current time the voltage is found with InterpolateValueAtTime and the
					// product kept. The result therefore has the current curve's times.
					if (graphColumnName.StartsWith("Def"))
					{
						// evaluate the def eqn and plot
						int beginIdx = graphColumnName.IndexOf("[");
						int endIdx = graphColumnName.IndexOf("]");
						string[] variables = graphColumnName.Substring(beginIdx+1, endIdx-beginIdx-1).Split(new char[] { ',' });

						// merge the graphs
                        List<PointDoubleXY> defCurve = new List<PointDoubleXY>();
                        for (int i_var_i = 0; i_var_i < variables.Length; i_var_i++)
                        {
                            List<PointDoubleXY> curveI = new List<PointDoubleXY>();
                            // getNumericalChargerCurvesFromDB fills curveI and returns a pair
                            // whose Item1 is used as the cycle start. Subtracting it makes times
                            // relative, e.g. 1000.5 with a start of 1000 becomes 0.5.
                            Tuple<double, double> chargerCycleStartEndTime = mDataAnalysisMainForm.getNumericalChargerCurvesFromDB(this.DisplayIdleCheckBox.Checked, variables[i_var_i], chargeCycleCId.ToString(), curveI);

                            List<PointDoubleXY> curveIOffset = new List<PointDoubleXY>();
                            foreach (var i_curveI in curveI)
                            {
                                PointDoubleXY aPoint = new PointDoubleXY(i_curveI.X - chargerCycleStartEndTime.Item1, i_curveI.Y);
                                curveIOffset.Add(aPoint);
                            }

                            // The first variable seeds the result as it is. An empty curve, first
                            // or later, leaves the product empty.
                            if (i_var_i == 0)
                            {
                                defCurve.AddRange(curveIOffset);
                            }
                            else
                            {
                                List<PointDoubleXY> defCurve2 = new List<PointDoubleXY>();
                                for (int idx = 0; idx < defCurve.Count && curveIOffset.Count > 0; idx++)
                                {
                                    // Each product point keeps the seed's X, so later inputs only
                                    // contribute values. The curveIOffset.Count > 0 test keeps
                                    // InterpolateValueAtTime from being called on an empty list.
                                    double interpolatedValue = InterpolateValueAtTime(curveIOffset, defCurve[idx].X, 0, curveIOffset.Count - 1);
                                    double newValue = defCurve[idx].Y * interpolatedValue;
                                    PointDoubleXY aPoint = new PointDoubleXY(defCurve[idx].X, newValue);
                                    defCurve2.Add(aPoint);
                                }
                                defCurve.Clear();
                                defCurve.AddRange(defCurve2);
                            }
                        }

						ColorDialog colorDialog = new ColorDialog();
						colorDialog.AllowFullOpen = false;
						colorDialog.ShowHelp = false;
						colorDialog.Color = this.graphColor;

						if (colorDialog.ShowDialog() == DialogResult.OK)
						{
							aGraphForm.AddPointLineSeriesToGraph(defCurve, graphColumnName, displayName, colorDialog.Color, chargeCycleCId);
						}
					}
					else
					{
						List<PointDoubleXY> graphVals = new List<PointDoubleXY>();
                        // Same fetch and start-relative shift as for one Def input, but the points
                        // are plotted directly.
                        Tuple<double, double> chargerCycleStartEndTime = mDataAnalysisMainForm.getNumericalChargerCurvesFromDB(this.DisplayIdleCheckBox.Checked, graphColumnName, chargeCycleCId.ToString(), graphVals);

                        List<PointDoubleXY> graphValsOffset = new List<PointDoubleXY>();
                        foreach (var i_graphVals in graphVals)
                        {
                            PointDoubleXY aPoint = new PointDoubleXY(i_graphVals.X - chargerCycleStartEndTime.Item1, i_graphVals.Y);
                            graphValsOffset.Add(aPoint);
                        }

                        {
                            ColorDialog colorDialog = new ColorDialog();
                            colorDialog.AllowFullOpen = false;
                            colorDialog.ShowHelp = false;
                            colorDialog.Color = this.graphColor;

                            if (colorDialog.ShowDialog() == DialogResult.OK)
                            {
                                aGraphForm.AddPointLineSeriesToGraph(graphValsOffset, graphColumnName, displayName, colorDialog.Color, chargeCycleCId);
                            }
                        }
					}
				}

				if (this.mGraphTypeToDataType[graphColumnName] == "NonNumerical")
				{
					List<Tuple<double, string>> graphVals = new List<Tuple<double, string>>();
                    // Non-numerical curves come through the static SQLiteDatabaseWrapper using
                    // DataAnalysisMainForm.cnn, not this form's cnn. The call returns the cycle
                    // start that is used for the shift.
                    double chargerCycleStartTime = ChargerDataHandler.SQLiteDatabaseWrapper.getNonNumericalChargerCurvesFromDB(DataAnalysisMainForm.cnn, this.DisplayIdleCheckBox.Checked, graphColumnName, chargeCycleCId.ToString(), graphVals);

                    List<Tuple<double, string>> graphValsOffset = new List<Tuple<double, string>>();
                    foreach (var i_graphVals in graphVals)
                    {
                        Tuple<double, string> aPoint = new Tuple<double, string>(i_graphVals.Item1 - chargerCycleStartTime, i_graphVals.Item2);
                        graphValsOffset.Add(aPoint);
                    }

					ColorDialog colorDialog = new ColorDialog();
					colorDialog.AllowFullOpen = false;
					colorDialog.ShowHelp = false;
					colorDialog.Color = this.graphColor;

					if (colorDialog.ShowDialog() == DialogResult.OK)
					{
						aGraphForm.AddNonNumericalSeriesToGraph(graphValsOffset, graphColumnName, displayName, colorDialog.Color);
					}
				}

				if (this.mGraphTypeToDataType[graphColumnName] == "NonNumerical,StartStop")
				{
					List<Tuple<double, string>> graphVals = new List<Tuple<double, string>>();
                    double chargerCycleStartTime = this.mDataAnalysisMainForm.getNonNumericalStartStopChargerCurvesFromDB(this.DisplayIdleCheckBox.Checked, graphColumnName.Substring(0, graphColumnName.Length - 5), chargeCycleCId.ToString(), graphVals);

                    List<Tuple<double, string>> graphValsOffset = new List<Tuple<double, string>>();
                    foreach (var i_graphVals in graphVals)
                    {
                        Tuple<double, string> aPoint = new Tuple<double, string>(i_graphVals.Item1 - chargerCycleStartTime, i_graphVals.Item2);
                        graphValsOffset.Add(aPoint);
                    }

					ColorDialog colorDialog = new ColorDialog();
					colorDialog.AllowFullOpen = false;
					colorDialog.ShowHelp = false;
					colorDialog.Color = this.graphColor;

                    if (colorDialog.ShowDialog() == DialogResult.OK)
					{
						aGraphForm.AddNonNumericalSeriesToGraph(graphValsOffset, graphColumnName, displayName, colorDialog.Color);
					}

				}
			}

			#endregion

			// display the graph

			if (!aGraphForm.Visible)
			{
				// A new form from "Plot" is shown here even when the color dialog was cancelled
				// and nothing was added. An existing form is shown only if it is hidden.
				aGraphForm.Show();
			}
		}

		#endregion

		/// <summary>
		/// Tooltips are switched on only after binding. Each summary row whose first cell equals a
		/// metadata full name gets that field's description on all its cells; a row labeled by an
		/// SQL alias or column name gets a tooltip only if that text is also a full name.
		/// </summary>
		private void myDataGridViewBindingComplete(Object sender, DataGridViewBindingCompleteEventArgs e)
		{
			ChargeCycleSummaryGridView.ShowCellToolTips = true;

			foreach (DataGridViewRow row in ((DataGridView)sender).Rows)
			{
				string key = row.Cells[0].Value.ToString();
				COBSRecordParser.DataField aDataField = DataAnalysisMainForm.sDataRecordMetaData.GetFieldDefWithFullName(key);

				if (aDataField != null)
				{
					foreach (DataGridViewCell aCell in row.Cells)
					{
						// Set the ToolTipText property of the cell.
						aCell.ToolTipText = aDataField.description;
					}
				}
			}
		}

		/// <summary>
		/// A right-click on a curve cell builds a fresh menu: one Plot item, plus one Add item for
		/// each graph form registered in the main form at that moment. The item texts follow the
		/// format OnGraphMenuItemClick parses.
		/// </summary>
		private void TimeCurveGraphDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0) && (e.Button == MouseButtons.Right))
			{
				// build context menu
				string cellValue = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
				ContextMenu cm = new ContextMenu();
				cm.MenuItems.Add(new MenuItem("Plot [" + cellValue + "] in new Graph"));
				foreach (var graphFormId in DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.Keys.ToArray())
				{
					cm.MenuItems.Add(new MenuItem("Add [" + cellValue + "] to " + graphFormId));
				}
				foreach (var i_menuItem in cm.MenuItems)
				{
					((MenuItem)i_menuItem).Click += new EventHandler(OnGraphMenuItemClick);
				}
				// The menu is placed at the cursor, converted to grid coordinates.
				Point p = TimeCurveGraphDataGrid.PointToClient(Control.MousePosition);
				cm.Show(TimeCurveGraphDataGrid, p);

			}
		}

		/// <summary>
		/// Any selection is cleared at once, so the summary grid never shows highlighted cells;
		/// copying goes through the right-click menu instead.
		/// </summary>
		private void ChargeCycleSummaryGridView_SelectionChanged(object sender, EventArgs e)
		{
			if (ChargeCycleSummaryGridView.SelectedCells.Count > 0)
			{
				ChargeCycleSummaryGridView.ClearSelection();
			}
		}

		/// <summary>
		/// Same as the summary grid: selections are cleared, and curves are chosen through the
		/// right-click menu.
		/// </summary>
		private void TimeCurveGraphDataGrid_SelectionChanged(object sender, EventArgs e)
		{
			if (TimeCurveGraphDataGrid.SelectedCells.Count > 0)
			{
				TimeCurveGraphDataGrid.ClearSelection();
			}
		}

		/// <summary>
		/// Offers to copy a non-empty summary cell. The value is placed between quotes in the item
		/// text, and OnCopyToClipBoardMenuItemClick reads it back from there.
		/// </summary>
		private void ChargeCycleSummaryGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0) && (e.Button == MouseButtons.Right))
			{
				// build context menu
				string cellValue = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

				if (cellValue.Length > 0)
				{
					ContextMenu cm = new ContextMenu();
					cm.MenuItems.Add(new MenuItem("Copy \"" + cellValue + "\" to clip board"));
					foreach (var i_menuItem in cm.MenuItems)
					{
						((MenuItem)i_menuItem).Click += new EventHandler(OnCopyToClipBoardMenuItemClick);
					}
					Point p = ChargeCycleSummaryGridView.PointToClient(Control.MousePosition);
					cm.Show(ChargeCycleSummaryGridView, p);
				}
			}
		}

		/// <summary>
		/// Copies the text between the first quote and the next one. Clipboard.SetText rejects an
		/// empty string, hence the length test.
		/// </summary>
		void OnCopyToClipBoardMenuItemClick(object sender, EventArgs e)
		{
			MenuItem menuItem = (MenuItem)sender;
			string menuItemText = menuItem.Text;

			int beginIdx = menuItemText.IndexOf('"');
			int endIdx = menuItemText.IndexOf('"', beginIdx + 1);

			if (endIdx - beginIdx - 1 > 0)
			{
				Clipboard.SetText(menuItemText.Substring(beginIdx + 1, endIdx - beginIdx - 1));
			}
		}

        /// <summary>
        /// Grays curve rows without data and shows the rest in black. Each row's display name must
        /// be in mDisplayNameToGraphType and its graph type in columnNull, or the indexers throw
        /// KeyNotFoundException.
        /// </summary>
        private void TimeCurveGraphDataGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
			foreach (DataGridViewRow row in TimeCurveGraphDataGrid.Rows)
			{
				string graphColumnName = row.Cells["Graphs"].FormattedValue.ToString();
				row.DefaultCellStyle.ForeColor = this.columnNull[mDisplayNameToGraphType[graphColumnName]] ? Color.Gray : Color.Black;
			}
        }

		/// <summary>
		/// Builds Aux DC-DC mode spans for one charger and appends them to auxDcDcModeGraph. It
		/// gathers the charger's cycles (only those starting by the end time, when one is given)
		/// and decodes five curves of each into dictionaries keyed by time. It then pairs start and
		/// stop records into spans and keeps the spans that overlap [chargerCycleStartTime,
		/// chargerCycleEndTime]. An end of -1 means no upper bound.
		/// </summary>
		public static void PopulateAuxDcDcData(System.Data.SQLite.SQLiteConnection cnn, string serialNum, double chargerCycleStartTime, double chargerCycleEndTime, List<Tuple<double, string, string, string, string, string>> auxDcDcModeGraph)
		{
			// find the list of cycles

			List<int> chargerCycleCIdList = new List<int>();
			System.Data.SQLite.SQLiteCommand cmd0 = new System.Data.SQLite.SQLiteCommand(cnn);
			cmd0.CommandText = "";
            // The serial number is bound as "" when null. @endTime is bound in both cases, but
            // only the second query text uses it.
            cmd0.CommandText = chargerCycleEndTime == -1 ? @"SELECT ChargeCycleSummary.Cid FROM ChargeCycleSummary INNER JOIN Charger ON Charger.CId = ChargeCycleSummary.ChargerId Where Charger.SerialNum = @serialNum" : @"SELECT ChargeCycleSummary.Cid FROM ChargeCycleSummary INNER JOIN Charger ON Charger.CId = ChargeCycleSummary.ChargerId Where Charger.SerialNum = @serialNum AND    ChargeCycleSummary.ActualStartTimeStamp <= @endTime";
			cmd0.Parameters.AddWithValue("@serialNum", serialNum ?? "");
			cmd0.Parameters.AddWithValue("@endTime", chargerCycleEndTime);
			System.Data.SQLite.SQLiteDataReader rdr0 = cmd0.ExecuteReader();
			while (rdr0.Read())
			{
				if (!rdr0.IsDBNull(0))
				{
					chargerCycleCIdList.Add(rdr0.GetInt32(0));
				}
			}
			rdr0.Close();

			// Numeric curves are keyed by time × 100 so that equal times stay distinct: a clash
			// adds 1 to the key, which is 0.01 in time. For example, two records at 5.00 get keys
			// 500 and 501, read back later as 5.00 and 5.01. Reason curves are keyed by the plain
			// time, and all cycles share these dictionaries.
			Dictionary<double, double> recordIdCurveNoRepeat = new Dictionary<double, double>();
			Dictionary<double, double> auxDcDcElapsedTmCurveNoRepeat = new Dictionary<double, double>();
			Dictionary<double, double> auxDcDcAccumWhCurveNoRepeat = new Dictionary<double, double>();
			Dictionary<double, string> auxDcDcStReasonCurveNoRepeat = new Dictionary<double, string>();
			Dictionary<double, string> auxDcDcSpReasonCurveNoRepeat = new Dictionary<double, string>();

			// One query per cycle id, each reading the five curve columns of that row.
			foreach (int i_chargerCycleCId in chargerCycleCIdList)
			{
				System.Data.SQLite.SQLiteCommand cmd2 = new System.Data.SQLite.SQLiteCommand(cnn);
				cmd2.CommandText = "";
				cmd2.CommandText = @"SELECT RecordIDCurve,
								   AuxDcDcElapsedTmCurve,
								   AuxDcDcAccumWhCurve,
								   AuxDcDcStReasonCurve,
								   AuxDcDcSpReasonCurve
							  FROM ChargeCycleSummary
							 WHERE ChargeCycleSummary.Cid = " + i_chargerCycleCId.ToString() + @"
							 ";
				System.Data.SQLite.SQLiteDataReader rdr2 = cmd2.ExecuteReader();
				while (rdr2.Read())
				{
					if (!rdr2.IsDBNull(0))
					{
						byte[] buffer = null;
						long bytesRead = 0; long chunkSize;
						using (MemoryStream outStream = new MemoryStream())
						{
							// The column is copied in 327,680-byte chunks until GetBytes returns
							// 0, so a blob of any size is read whole.
							byte[] chunk = new byte[327680];
							while ((chunkSize = rdr2.GetBytes(0, bytesRead, chunk, 0, chunk.Length)) > 0)
							{
								outStream.Write(chunk, 0, (int)chunkSize);
								bytesRead += chunkSize;
							}
							// GetBuffer returns the stream's whole internal array, which can be
							// longer than the bytes written. The extra bytes are zero and decode
							// as (0, 0) pairs, which the filters below drop.
							buffer = outStream.GetBuffer();
						}
						if (bytesRead > 0)
						{
							// Each record is two doubles, time then value, so the loop steps 16
							// bytes at a time.
							for (int i = 0; i < buffer.Length; i += (sizeof(double) + sizeof(double)))
							{
								double timeVal = System.BitConverter.ToDouble(buffer, i);
								double dataFieldVal = System.BitConverter.ToDouble(buffer, i + sizeof(double));

								// Only record ids 109 to 112 are kept: 109 and 111 open a span,
								// and 110 and 112 close one.
								if ((dataFieldVal == 109) || (dataFieldVal == 110) || (dataFieldVal == 111) || (dataFieldVal == 112))
								{
									double trimmedTimeVal = timeVal * 100;

									while (recordIdCurveNoRepeat.ContainsKey(trimmedTimeVal))
									{
										trimmedTimeVal += 1;
									}
									recordIdCurveNoRepeat.Add(trimmedTimeVal, dataFieldVal);
								}
							}
						}
					}
					if (!rdr2.IsDBNull(1))
					{
						byte[] buffer = null;
						long bytesRead = 0; long chunkSize;
						using (MemoryStream outStream = new MemoryStream())
						{
							byte[] chunk = new byte[327680];
							while ((chunkSize = rdr2.GetBytes(1, bytesRead, chunk, 0, chunk.Length)) > 0)
							{
								outStream.Write(chunk, 0, (int)chunkSize);
								bytesRead += chunkSize;
							}
							buffer = outStream.GetBuffer();
						}
						if (bytesRead > 0)
						{
							for (int i = 0; i < buffer.Length; i += (sizeof(double) + sizeof(double)))
							{
								double timeVal = System.BitConverter.ToDouble(buffer, i);
								double dataFieldVal = System.BitConverter.ToDouble(buffer, i + sizeof(double));

								// Only positive times are kept, which also drops the zero padding.
								if (timeVal > 0)
								{
									double trimmedTimeVal = timeVal * 100;

									while (auxDcDcElapsedTmCurveNoRepeat.ContainsKey(trimmedTimeVal))
									{
										trimmedTimeVal += 1;
									}
									auxDcDcElapsedTmCurveNoRepeat.Add(trimmedTimeVal, dataFieldVal);
								}
							}
						}
					}
					if (!rdr2.IsDBNull(2))
					{
						byte[] buffer = null;
						long bytesRead = 0; long chunkSize;
						using (MemoryStream outStream = new MemoryStream())
						{
							byte[] chunk = new byte[327680];
							while ((chunkSize = rdr2.GetBytes(2, bytesRead, chunk, 0, chunk.Length)) > 0)
							{
								outStream.Write(chunk, 0, (int)chunkSize);
								bytesRead += chunkSize;
							}
							buffer = outStream.GetBuffer();
						}
						if (bytesRead > 0)
						{
							for (int i = 0; i < buffer.Length; i += (sizeof(double) + sizeof(double)))
							{
								double timeVal = System.BitConverter.ToDouble(buffer, i);
								double dataFieldVal = System.BitConverter.ToDouble(buffer, i + sizeof(double));

								if (timeVal > 0)
								{
									double trimmedTimeVal = timeVal * 100;

									while (auxDcDcAccumWhCurveNoRepeat.ContainsKey(trimmedTimeVal))
									{
										trimmedTimeVal += 1;
									}
									auxDcDcAccumWhCurveNoRepeat.Add(trimmedTimeVal, dataFieldVal);
								}
							}
						}
					}
					if (!rdr2.IsDBNull(3))
					{
						byte[] buffer = null;
						long bytesRead = 0; long chunkSize;
						using (MemoryStream outStream = new MemoryStream())
						{
							byte[] chunk = new byte[327680];
							while ((chunkSize = rdr2.GetBytes(3, bytesRead, chunk, 0, chunk.Length)) > 0)
							{
								outStream.Write(chunk, 0, (int)chunkSize);
								bytesRead += chunkSize;
							}
							buffer = outStream.GetBuffer();
						}
						if (bytesRead > 0)
						{
							// Reason curves are text: the non-zero bytes are read one per
							// character and then parsed as [time,reason] groups.
							string str = "";
							for (int i = 0; i < buffer.Length; i++)
							{
								if (buffer[i] != 0)
								{
									str += Convert.ToChar(buffer[i]);
								}
							}

							int offset = 0;
							// Scans each [ ... ] group and skips empty reasons. A repeated time
							// makes Add throw, since these keys get no clash handling.
							while (str.IndexOf('[', offset) >= 0)
							{
								int bracketBeginIndex = str.IndexOf('[', offset);
								int bracketEndIndex = str.IndexOf(']', bracketBeginIndex);
								
								string subStr = str.Substring(bracketBeginIndex + 1, bracketEndIndex - bracketBeginIndex - 1);
								if (subStr.Split(new char[] { ',' })[1] != "")
								{
									// A reason with '_' after its first character keeps only the
									// second '_'-separated part: "Pre_Reason" becomes "Reason",
									// and "A_B_C" becomes "B".
									string st = (subStr.Split(new char[] { ',' })[1].IndexOf('_') > 0) ? subStr.Split(new char[] { ',' })[1].Split(new char[] { '_' })[1] : subStr.Split(new char[] { ',' })[1];
									auxDcDcStReasonCurveNoRepeat.Add(Convert.ToDouble(subStr.Split(new char[] { ',' })[0]), st);
								}

								offset = bracketEndIndex;
							}
						}
					}
					if (!rdr2.IsDBNull(4))
					{
						byte[] buffer = null;
						long bytesRead = 0; long chunkSize;
						using (MemoryStream outStream = new MemoryStream())
						{
							byte[] chunk = new byte[327680];
							while ((chunkSize = rdr2.GetBytes(4, bytesRead, chunk, 0, chunk.Length)) > 0)
							{
								outStream.Write(chunk, 0, (int)chunkSize);
								bytesRead += chunkSize;
							}
							buffer = outStream.GetBuffer();
						}
						if (bytesRead > 0)
						{
							string str = "";
							for (int i = 0; i < buffer.Length; i++)
							{
								if (buffer[i] != 0)
								{
									str += Convert.ToChar(buffer[i]);
								}
							}

							int offset = 0;
							while (str.IndexOf('[', offset) >= 0)
							{
								int bracketBeginIndex = str.IndexOf('[', offset);
								int bracketEndIndex = str.IndexOf(']', bracketBeginIndex);

								string subStr = str.Substring(bracketBeginIndex + 1, bracketEndIndex - bracketBeginIndex - 1);
								if (subStr.Split(new char[] { ',' })[1] != "")
								{
									string sp = (subStr.Split(new char[] { ',' })[1].IndexOf('_') > 0) ? subStr.Split(new char[] { ',' })[1].Split(new char[] { '_' })[1] : subStr.Split(new char[] { ',' })[1];
									auxDcDcSpReasonCurveNoRepeat.Add(Convert.ToDouble(subStr.Split(new char[] { ',' })[0]), sp);
								}

								offset = bracketEndIndex;
							}
						}
					}
				}
				rdr2.Close();
			}

			// for AuxDcDcMode, we will find the start and stop time when recordId actually changes and not just repeat

			List<Tuple<double, double, double>> recordIdTimeSpan = new List<Tuple<double, double, double>>();

			// Record times are sorted ascending, so spans are built in time order.
			double[] recordIdCurveTimeVals = recordIdCurveNoRepeat.Keys.ToArray();
			Array.Sort(recordIdCurveTimeVals);

			for (int i = 0; i < recordIdCurveTimeVals.Length; i++)
			{
                // Dividing undoes the × 100 key scaling: key 501 gives 5.01.
                double startTime = (recordIdCurveTimeVals[i] / 100);

				double currentRecordId = recordIdCurveNoRepeat[recordIdCurveTimeVals[i]];
				// A start record that repeats the mode of the last span while that span is still
				// open is skipped. Any other start opens a span with an end of -1.
				if ((currentRecordId == 109) || (currentRecordId == 111))
				{
					if (recordIdTimeSpan.Count != 0)
					{
						// a start that repeats the previous mode does not open a new span until it stopped
						if (recordIdTimeSpan[recordIdTimeSpan.Count - 1].Item2 == currentRecordId && recordIdTimeSpan[recordIdTimeSpan.Count - 1].Item3 == -1)
						{
							continue;
						}
					}

					// A span tuple holds the start time, the mode id and the end time, which is -1
					// while the span is open. A start with the other mode while a span is open
					// opens a new span and leaves the old one open.
					recordIdTimeSpan.Add(new Tuple<double, double, double>(startTime, currentRecordId, -1));
				}
				else if ((currentRecordId == 110) || (currentRecordId == 112))
				{
					// A stop closes the latest span whatever its mode, overwriting any end it
					// already had; a stop before any start is ignored. Example: records 1.00:109,
					// 2.00:109, 3.00:110 and 4.00:111 give (1, 109, 3) and (4, 111, -1).
					if (recordIdTimeSpan.Count > 0)
					{
						Tuple<double, double, double> prevRecordIdTimeSpanTriple = new Tuple<double, double, double>(recordIdTimeSpan[recordIdTimeSpan.Count - 1].Item1, recordIdTimeSpan[recordIdTimeSpan.Count - 1].Item2, startTime);
						recordIdTimeSpan.RemoveAt(recordIdTimeSpan.Count - 1);
						recordIdTimeSpan.Add(prevRecordIdTimeSpanTriple);
					}
				}
			}

			for (int i = 0; i < recordIdTimeSpan.Count; i++)
			{
                double beginTime = recordIdTimeSpan[i].Item1;
                // An open span ends where the next span starts, or at double.MaxValue if it is the
                // last one. In the example above, (4, 111, -1) is last, so its end is
                // double.MaxValue.
                double endTime = (recordIdTimeSpan[i].Item3 != -1) ? recordIdTimeSpan[i].Item3 : ((i == recordIdTimeSpan.Count - 1) ? double.MaxValue : recordIdTimeSpan[i + 1].Item1);

                // A span is kept when it overlaps the cycle window, meaning it begins before the
                // cycle end and ends after the cycle start. With a window of 2 to 3.5, the span
                // (1, 109, 3) is kept and (4, 111, -1) is not.
                if (((beginTime < ((chargerCycleEndTime == -1) ? double.MaxValue : chargerCycleEndTime)) && (endTime > chargerCycleStartTime)) || ((chargerCycleStartTime < beginTime) && (endTime < ((chargerCycleEndTime == -1) ? double.MaxValue : chargerCycleEndTime))))
				{
					// The entry takes the elapsed time and energy values recorded exactly at the
					// span end (key end × 100), the start reason at the begin time and the stop
					// reason at the end time; any missing value is "". The label is "DCI" for 109
					// and "ACI" for 111.
					auxDcDcModeGraph.Add(new Tuple<double, string, string, string, string, string>(recordIdTimeSpan[i].Item1, recordIdTimeSpan[i].Item2 == 109 ? "DCI" : recordIdTimeSpan[i].Item2 == 111 ? "ACI" : "Unknown", auxDcDcElapsedTmCurveNoRepeat.ContainsKey(endTime*100) ? auxDcDcElapsedTmCurveNoRepeat[endTime*100].ToString() : "", auxDcDcAccumWhCurveNoRepeat.ContainsKey(endTime*100) ? auxDcDcAccumWhCurveNoRepeat[endTime*100].ToString() : "", auxDcDcStReasonCurveNoRepeat.ContainsKey(beginTime) ? auxDcDcStReasonCurveNoRepeat[beginTime].ToString() : "", auxDcDcSpReasonCurveNoRepeat.ContainsKey(endTime) ? auxDcDcSpReasonCurveNoRepeat[endTime].ToString() : ""));

					if (recordIdTimeSpan[i].Item3 != -1)
					{
						// A closed span also gets a blank entry at its end time, marking where the
						// mode stops before the next span.
						auxDcDcModeGraph.Add(new Tuple<double, string, string, string, string, string>(endTime, "", "", "", "", ""));
					}
				}
			}

			// If the last entry still has a label (an open span), a blank entry 10 time units
			// later gives that span a finite end. For example, a last entry (4, "ACI", ...) gains
			// (14, "", ...).
			if (auxDcDcModeGraph.Count() > 0)
			{
				if (auxDcDcModeGraph[auxDcDcModeGraph.Count() - 1].Item2 != "")
				{
					auxDcDcModeGraph.Add(new Tuple<double, string, string, string, string, string>(auxDcDcModeGraph[auxDcDcModeGraph.Count() - 1].Item1 + 10, "", "", "", "", ""));
				}
			}
		}

		/// <summary>
		/// Disposes the designer components, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout: the summary grid takes about 62% of the width, and the curve grid takes
		/// the rest, above the hidden idle check box. Both grids are read-only and get their
		/// selection, binding and mouse handlers wired here, and FormClosing is routed to
		/// ChargeCycleSummaryForm_FormClosing.
		/// </summary>
		private void InitializeComponent()
		{
			this.ChargeCycleDataSelectionPanel = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.ChargeCycleSummaryGridView = new System.Windows.Forms.DataGridView();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.DisplayIdleCheckBox = new System.Windows.Forms.CheckBox();
			this.TimeCurveGraphDataGrid = new System.Windows.Forms.DataGridView();
			this.ChargeCycleDataSelectionPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ChargeCycleSummaryGridView)).BeginInit();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TimeCurveGraphDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// ChargeCycleDataSelectionPanel
			// 
			this.ChargeCycleDataSelectionPanel.ColumnCount = 1;
			this.ChargeCycleDataSelectionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.ChargeCycleDataSelectionPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.ChargeCycleDataSelectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ChargeCycleDataSelectionPanel.Location = new System.Drawing.Point(0, 0);
			this.ChargeCycleDataSelectionPanel.Name = "ChargeCycleDataSelectionPanel";
			this.ChargeCycleDataSelectionPanel.RowCount = 1;
			this.ChargeCycleDataSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.ChargeCycleDataSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.ChargeCycleDataSelectionPanel.Size = new System.Drawing.Size(880, 533);
			this.ChargeCycleDataSelectionPanel.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.7849F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.2151F));
			this.tableLayoutPanel1.Controls.Add(this.ChargeCycleSummaryGridView, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(874, 527);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// ChargeCycleSummaryGridView
			// 
			this.ChargeCycleSummaryGridView.AllowUserToAddRows = false;
			this.ChargeCycleSummaryGridView.AllowUserToDeleteRows = false;
			this.ChargeCycleSummaryGridView.AllowUserToResizeRows = false;
			this.ChargeCycleSummaryGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.ChargeCycleSummaryGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			this.ChargeCycleSummaryGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ChargeCycleSummaryGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ChargeCycleSummaryGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
			this.ChargeCycleSummaryGridView.Location = new System.Drawing.Point(3, 3);
			this.ChargeCycleSummaryGridView.MultiSelect = false;
			this.ChargeCycleSummaryGridView.Name = "ChargeCycleSummaryGridView";
			this.ChargeCycleSummaryGridView.ReadOnly = true;
			this.ChargeCycleSummaryGridView.RowHeadersVisible = false;
			this.ChargeCycleSummaryGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.ChargeCycleSummaryGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.ChargeCycleSummaryGridView.ShowCellToolTips = false;
			this.ChargeCycleSummaryGridView.Size = new System.Drawing.Size(534, 521);
			this.ChargeCycleSummaryGridView.TabIndex = 3;
			this.ChargeCycleSummaryGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ChargeCycleSummaryGridView_CellMouseClick);
			this.ChargeCycleSummaryGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.myDataGridViewBindingComplete);
			this.ChargeCycleSummaryGridView.SelectionChanged += new System.EventHandler(this.ChargeCycleSummaryGridView_SelectionChanged);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.DisplayIdleCheckBox, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.TimeCurveGraphDataGrid, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(540, 0);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(334, 527);
			this.tableLayoutPanel2.TabIndex = 6;
			// 
			// DisplayIdleCheckBox
			// 
			this.DisplayIdleCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.DisplayIdleCheckBox.AutoSize = true;
			this.DisplayIdleCheckBox.Checked = true;
			this.DisplayIdleCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.DisplayIdleCheckBox.Enabled = false;
			this.DisplayIdleCheckBox.Location = new System.Drawing.Point(117, 530);
			this.DisplayIdleCheckBox.Name = "DisplayIdleCheckBox";
			this.DisplayIdleCheckBox.Size = new System.Drawing.Size(99, 1);
			this.DisplayIdleCheckBox.TabIndex = 5;
			this.DisplayIdleCheckBox.Text = "Show Idle Data";
			this.DisplayIdleCheckBox.UseVisualStyleBackColor = true;
			this.DisplayIdleCheckBox.Visible = false;
			// 
			// TimeCurveGraphDataGrid
			// 
			this.TimeCurveGraphDataGrid.AllowUserToAddRows = false;
			this.TimeCurveGraphDataGrid.AllowUserToDeleteRows = false;
			this.TimeCurveGraphDataGrid.AllowUserToResizeRows = false;
			this.TimeCurveGraphDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.TimeCurveGraphDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.TimeCurveGraphDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TimeCurveGraphDataGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.TimeCurveGraphDataGrid.Location = new System.Drawing.Point(3, 3);
			this.TimeCurveGraphDataGrid.Name = "TimeCurveGraphDataGrid";
			this.TimeCurveGraphDataGrid.ReadOnly = true;
			this.TimeCurveGraphDataGrid.RowHeadersVisible = false;
			this.TimeCurveGraphDataGrid.Size = new System.Drawing.Size(328, 521);
			this.TimeCurveGraphDataGrid.TabIndex = 4;
			this.TimeCurveGraphDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.TimeCurveGraphDataGrid_CellMouseDown);
			this.TimeCurveGraphDataGrid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.TimeCurveGraphDataGrid_DataBindingComplete);
			this.TimeCurveGraphDataGrid.SelectionChanged += new System.EventHandler(this.TimeCurveGraphDataGrid_SelectionChanged);
			// 
			// ChargeCycleSummaryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(880, 533);
			this.Controls.Add(this.ChargeCycleDataSelectionPanel);
			this.Name = "ChargeCycleSummaryForm";
			this.Text = "Charge Cycle Data";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChargeCycleSummaryForm_FormClosing);
			this.ChargeCycleDataSelectionPanel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ChargeCycleSummaryGridView)).EndInit();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TimeCurveGraphDataGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
