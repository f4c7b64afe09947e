using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Arction.LightningChartUltimate;

namespace DataAnalysis
{
    /// <summary>
    /// Modeless window of the "Export Curve" button: lists the curves stored for a charge cycle,
    /// lets the user tick some and writes them to one CSV file, each curve as a pair of columns
    /// (time stamp, value). The main form keeps one instance, puts the cycle CId into
    /// ExportButton.Name and then calls Show, so closing the window only hides it.
    /// </summary>
    public class CurveExportSelectionForm : Form
    {
        /// <summary>
        /// Exports the ticked curves. Its Name is set by the main form to the CId of the cycle to
        /// export.
        /// </summary>
        public Button ExportButton;

        private DataAnalysisMainForm mainForm;

        /// <summary>
        /// How a curve is read: "Numerical" (packed doubles, DataAnalysisMainForm
        /// getNumericalChargerCurvesFromDB), "NonNumerical" ("[time,state]" text) or "StartStop"
        /// (a "signal:[time,Start/Stop]..." column read one signal at a time through
        /// getNonNumericalStartStopChargerCurvesFromDB).
        /// </summary>
        private class CurveEntry
        {
            public string displayName;
            public string columnName;
            public string kind;
            public override string ToString() { return displayName; }
        }

        private CheckedListBox curveListBox;
        private CheckBox idleCheckBox;
        private Button cancelButton;

        public CurveExportSelectionForm(DataAnalysisMainForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;

            // Same curves and names as the graph list of ChargeCycleSummaryForm; most of them are
            // offered at the "dev" access level only.
            bool dev = mainForm.accessLevel == "dev";
            if (dev) AddCurve("DC Filtered Voltage", "VfiltCurve", "Numerical");
            AddCurve("DC Current", "CurrentCurve", "Numerical");
            AddCurve(dev ? "DC Corrected Voltage" : "DC Voltage", "VcorrCurve", "Numerical");
            if (dev) AddCurve("Algo State", "AlgStateCurve", "NonNumerical");
            AddCurve("Battery Temperature", "BatTempCurve", "Numerical");
            if (dev) AddCurve("dV/dt", "dVdtCurve", "Numerical");
            if (dev) AddCurve("dI/dt", "dIdtCurve", "Numerical");
            AddCurve("Amp-Hours Returned", "AhCumulCurve", "Numerical");
            AddCurve("Watt-Hrs Returned", "CHGKWhCumulCurve", "Numerical");
            if (dev) AddCurve("System State", "SystemStateCurve", "NonNumerical");
            if (dev) AddCurve("Power Electronics State", "PowerElectronicsStateCurve", "NonNumerical");
            AddCurve("Power Derate Status", "PowerDerateStatusCurve", "NonNumerical");
            if (dev) AddCurve("Internal Temperature For Derate", "InternalTemperatureForDerateCurve", "Numerical");
            if (dev) AddCurve("Internal Temperature Source", "InternalTemperatureSourceCurve", "NonNumerical");
            AddCurve("AC Voltage", "ACVCurve", "Numerical");
            if (dev) AddCurve("Maintenance Time to Recharge", "MaintenanceTimeToRechargeCurve", "Numerical");
            AddCurve("Charging Status", "IndicationStateCurve", "NonNumerical");
            if (dev) AddCurve("Half Vcc", "HVccCurve", "Numerical");
            if (dev) AddCurve("PFC Voltage", "PfcVoltCurve", "Numerical");
            if (dev) AddCurve("Input Stage Temperature Sensor", "InStageTempSensor1Curve", "Numerical");
            if (dev) AddCurve("Output Stage Temperature Sensor 2", "OutStageTempSensor2Curve", "Numerical");
            if (dev) AddCurve("Output Stage Temperature Sensor 3", "OutStageTempSensor3Curve", "Numerical");
            if (dev) AddCurve("Output Stage Temperature Sensor 4", "OutStageTempSensor4Curve", "Numerical");
            if (dev) AddCurve("Fan rotor current", "FanCurrCurve", "Numerical");
            if (dev) AddCurve("Fan Tach measurement", "FanTachCurve", "Numerical");
            if (dev) AddCurve("Output fan voltage", "FanOutVCurve", "Numerical");
            if (dev) AddCurve("Power Commanded", "PwrCmdCurve", "Numerical");
            AddCurve("Aux DC-DC V", "AuxDCDCVCurve", "Numerical");
            AddCurve("Aux DC-DC I", "AuxDCDCICurve", "Numerical");
            if (dev) AddCurve("Internal DC Current", "IntCurrCurve", "Numerical");
            if (dev) AddCurve("Internal DC Filtered Voltage", "IntVoltCurve", "Numerical");
            if (dev) AddCurve("Derating Current", "DerateCurrentCurve", "Numerical");
            if (dev) AddCurve("Dio Control Mask", "DioControlMask", "StartStop");
            if (dev) AddCurve("Alarms", "AlarmId", "StartStop");
            if (dev) AddCurve("Faults", "FaultId", "StartStop");
        }

        private void AddCurve(string displayName, string columnName, string kind)
        {
            curveListBox.Items.Add(new CurveEntry { displayName = displayName, columnName = columnName, kind = kind });
        }

        private void CurveExportSelectionForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                Text = "Export Curves of Cycle " + ExportButton.Name;
            }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            string cycleCId = ExportButton.Name;
            if (curveListBox.CheckedItems.Count == 0)
            {
                MessageBox.Show(this, "Tick at least one curve.", "Export Curves", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
            dlg.FileName = "Cycle_" + cycleCId + "_Curves.csv";
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            bool getIdle = idleCheckBox.Checked;
            List<string> headers = new List<string>();
            List<List<Tuple<double, string>>> columns = new List<List<Tuple<double, string>>>();
            StringBuilder errors = new StringBuilder();

            Cursor = Cursors.WaitCursor;
            foreach (CurveEntry curve in curveListBox.CheckedItems)
            {
                try
                {
                    if (curve.kind == "Numerical")
                    {
                        List<PointDoubleXY> points = new List<PointDoubleXY>();
                        mainForm.getNumericalChargerCurvesFromDB(getIdle, curve.columnName, cycleCId, points);
                        List<Tuple<double, string>> values = new List<Tuple<double, string>>();
                        foreach (PointDoubleXY p in points)
                        {
                            values.Add(new Tuple<double, string>(p.X, p.Y.ToString(CultureInfo.InvariantCulture)));
                        }
                        headers.Add(curve.displayName);
                        columns.Add(values);
                    }
                    else if (curve.kind == "NonNumerical")
                    {
                        List<Tuple<double, string>> values = new List<Tuple<double, string>>();
                        ChargerDataHandler.SQLiteDatabaseWrapper.getNonNumericalChargerCurvesFromDB(DataAnalysisMainForm.cnn, getIdle, curve.columnName, cycleCId, values);
                        headers.Add(curve.displayName);
                        columns.Add(values);
                    }
                    else
                    {
                        // One column pair per signal found in the cycle, e.g. each alarm that
                        // occurred. The getter labels a start with the signal name and a stop
                        // with "".
                        Dictionary<string, string> signalToCurve;
                        ChargerDataHandler.SQLiteDatabaseWrapper.GetColumnSignalToCurve(DataAnalysisMainForm.cnn, getIdle, curve.columnName + "Curve", "", cycleCId, out signalToCurve);
                        foreach (string signal in signalToCurve.Keys)
                        {
                            List<Tuple<double, string>> startStop = new List<Tuple<double, string>>();
                            mainForm.getNonNumericalStartStopChargerCurvesFromDB(getIdle, curve.columnName + "," + signal, cycleCId, startStop);
                            List<Tuple<double, string>> values = new List<Tuple<double, string>>();
                            foreach (Tuple<double, string> t in startStop)
                            {
                                values.Add(new Tuple<double, string>(t.Item1, t.Item2 == "" ? "Stop" : "Start"));
                            }
                            headers.Add(curve.displayName + ": " + signal);
                            columns.Add(values);
                        }
                    }
                }
                catch (Exception ex)
                {
                    errors.AppendLine(curve.displayName + ": " + ex.Message);
                }
            }

            try
            {
                WriteCsv(dlg.FileName, headers, columns);
            }
            catch (Exception ex)
            {
                errors.AppendLine("Could not write " + dlg.FileName + ": " + ex.Message);
            }
            Cursor = Cursors.Default;

            if (errors.Length > 0)
            {
                MessageBox.Show(this, "Some curves could not be exported:\n" + errors.ToString(), "Export Curves", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Writes the curves side by side: "name Time,name" column pairs, one row per sample; a
        /// shorter curve leaves its pair empty in the rows below its last sample.
        /// </summary>
        private static void WriteCsv(string fileName, List<string> headers, List<List<Tuple<double, string>>> columns)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                List<string> cells = new List<string>();
                foreach (string header in headers)
                {
                    cells.Add(CsvCell(header + " Time"));
                    cells.Add(CsvCell(header));
                }
                writer.WriteLine(string.Join(",", cells));

                int numRows = 0;
                foreach (var column in columns)
                {
                    numRows = Math.Max(numRows, column.Count);
                }
                for (int row = 0; row < numRows; row++)
                {
                    cells.Clear();
                    foreach (var column in columns)
                    {
                        if (row < column.Count)
                        {
                            cells.Add(column[row].Item1.ToString(CultureInfo.InvariantCulture));
                            cells.Add(CsvCell(column[row].Item2));
                        }
                        else
                        {
                            cells.Add("");
                            cells.Add("");
                        }
                    }
                    writer.WriteLine(string.Join(",", cells));
                }
            }
        }

        private static string CsvCell(string text)
        {
            if (text.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) >= 0)
            {
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }

        private void CurveExportSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The owner keeps this instance and calls Show on it again, so a close by the user
            // hides it instead of disposing it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void InitializeComponent()
        {
            this.curveListBox = new System.Windows.Forms.CheckedListBox();
            this.idleCheckBox = new System.Windows.Forms.CheckBox();
            this.ExportButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // curveListBox
            // 
            this.curveListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.curveListBox.CheckOnClick = true;
            this.curveListBox.IntegralHeight = false;
            this.curveListBox.Location = new System.Drawing.Point(12, 12);
            this.curveListBox.Name = "curveListBox";
            this.curveListBox.Size = new System.Drawing.Size(298, 330);
            this.curveListBox.TabIndex = 0;
            // 
            // idleCheckBox
            // 
            this.idleCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.idleCheckBox.AutoSize = true;
            this.idleCheckBox.Checked = true;
            this.idleCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.idleCheckBox.Location = new System.Drawing.Point(12, 352);
            this.idleCheckBox.Name = "idleCheckBox";
            this.idleCheckBox.TabIndex = 1;
            this.idleCheckBox.Text = "Include idle data";
            this.idleCheckBox.UseVisualStyleBackColor = true;
            // 
            // ExportButton
            // 
            this.ExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ExportButton.Location = new System.Drawing.Point(154, 378);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(75, 25);
            this.ExportButton.TabIndex = 2;
            this.ExportButton.Text = "Export...";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(235, 378);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // CurveExportSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(322, 415);
            this.Controls.Add(this.curveListBox);
            this.Controls.Add(this.idleCheckBox);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 250);
            this.Name = "CurveExportSelectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Curves";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CurveExportSelectionForm_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.CurveExportSelectionForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
