using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataAnalysis;
using Microsoft.VisualBasic.FileIO;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>
    /// The main window's jobs that write files: table and curve exports, bin and NVS parsing,
    /// the analysis report and the saved charger summary view.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// Runs a job of the window, answering the file dialogs it opens with the file name (or
        /// Cancel when it is null) as a user types it, and closing its message boxes. Returns the
        /// dialog titles and message texts seen.
        /// </summary>
        internal static List<string> Run(Action job, string fileName = null)
        {
            // Mono's file dialog opens on the desktop folder and stops on a message box of its own where there is none.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            List<string> dialogs = new List<string>();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            List<string> messages = MainWindow.Answering(job, box =>
            {
                dialogs.Add("Dialog: " + box.Text);
                object dialog = box.GetType().GetField("owner", flags).GetValue(box);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = fileName;
                ((Button)typeof(FileDialog).GetField(fileName == null ? "cancelButton" : "openSaveButton", flags).GetValue(dialog)).PerformClick();
            });
            return dialogs.Concat(messages).ToList();
        }

        static DataAnalysisMainForm OpenWithSample()
        {
            DataAnalysisMainForm form = MainWindow.Open();
            MainWindow.Import(form, "USB", TestFiles.SampleFolder);
            return form;
        }

        /// <summary>The cells of a CSV file, one list a line.</summary>
        static List<string[]> ReadCsv(string file)
        {
            List<string[]> lines = new List<string[]>();
            using (TextFieldParser parser = new TextFieldParser(file) { Delimiters = new[] { "," }, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false })
            {
                while (!parser.EndOfData)
                {
                    lines.Add(parser.ReadFields());
                }
            }
            return lines;
        }

        [Fact]
        public void ChargerSummaryExportWritesTheVisibleColumnsAsSorted()
        {
            using (DataAnalysisMainForm form = OpenWithSample())
            {
                DataGridView grid = MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView");
                grid.Columns["AlgoID"].Visible = false;
                grid.Sort(grid.Columns["CUMCHARGERAHRETURNED"], ListSortDirection.Ascending);
                string csv = Path.Combine(TestFiles.NewFolder(), "chargers.csv");

                Run(() => MainWindow.Call(form, "OnExportAllChargeSummaryMenuItemClick", null, EventArgs.Empty), csv);

                Assert.Equal(new[]
                {
                    "Serial Number,SW Version,Algo Version,Faults in Cycle ID,Alarms in Cycle ID,Temp. Derate in Cycle,Cummulative Amp-Hr Returned,Cummulative Interrupted Charges,Cummulative Equalization Charges,Cummulative Total Number of Charges,Average Time Between Charges",
                    "SN10002,2.1.16.0,2.0,None,3,3,1610,2,1,42,0.07",
                    "SN10001,2.1.15.0,1.2,3,2,3,3542,2,1,90,0.08",
                }, File.ReadAllLines(csv));
            }
        }

        [Fact]
        public void ChargeCycleExportWritesTheVisibleColumnsOfTheFilteredRows()
        {
            using (DataAnalysisMainForm form = OpenWithSample())
            {
                MainWindow.Get<TabControl>(form, "MainDisplayTabControl").SelectedIndex = 1;
                ToolStripDropDownButton cycleType = MainWindow.Get<ToolStripDropDownButton>(form, "cycleTypeDropDownButton");
                cycleType.ShowDropDown();
                cycleType.DropDownItems["Complete"].PerformClick();
                cycleType.HideDropDown();
                Application.DoEvents();
                string csv = Path.Combine(TestFiles.NewFolder(), "cycles.csv");

                Run(() => MainWindow.Call(form, "OnExportAllChargeCycleSummaryMenuItemClick", null, EventArgs.Empty), csv);

                List<string[]> lines = ReadCsv(csv);
                List<string> header = lines[0].ToList();
                Assert.Equal(new[] { "SerialNum", "CycleId" }, header.Take(2));
                Assert.DoesNotContain("CId", header);
                Assert.All(lines, cells => Assert.Equal(header.Count, cells.Length));
                Assert.Equal("1700060000, 1700060600, 1700064860", lines[1][header.IndexOf("Actual Time Reference  (Begin|Charging|End)")]);
                Assert.Equal(new[] { "SN10001 43 Interrupted PfcBoostFailed| 1.17 60.8", "SN10001 42 Interrupted AcNotPresent 1.25 70.2", "SN10002 19 Interrupted ExtDisableChg 0.58 38.5" },
                    lines.Skip(1).Select(cells => string.Join(" ", new[] { "SerialNum", "ChargeCycleCount", "TermStatus", "Termination Reason", "ChDur", "AmpHrs" }.Select(name => cells[header.IndexOf(name)]))));
            }
        }

        [Fact]
        public void CurveExportWritesTheTickedCurvesOfTheSelectedCycle()
        {
            using (DataAnalysisMainForm form = OpenWithSample())
            {
                DataGridView cycles = MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView");
                cycles.ClearSelection();
                cycles.Rows.Cast<DataGridViewRow>().Single(row => row.Cells["ChargeCycleCount"].FormattedValue.ToString() == "42").Selected = true;
                MainWindow.Call(form, "OnExportCurveDataToCSV", null, EventArgs.Empty);
                CurveExportSelectionForm curves = MainWindow.Get<CurveExportSelectionForm>(form, "curveExportSelectionForm");
                Assert.True(curves.Visible);
                Assert.Contains("Export Curves: Tick at least one curve.", Run(() => curves.ExportButton.PerformClick()));

                // The cycle's AC voltage curve holds a single sample.
                TestFiles.SetColumn(curves.ExportButton.Name, "ACVCurve", TestFiles.Curve(1700034800, 231));
                CheckedListBox curveList = MainWindow.Get<CheckedListBox>(curves, "curveListBox");
                foreach (string curve in new[] { "Amp-Hours Returned", "AC Voltage", "Alarms" })
                {
                    curveList.SetItemChecked(curveList.Items.Cast<object>().Select(item => item.ToString()).ToList().IndexOf(curve), true);
                }
                string csv = Path.Combine(TestFiles.NewFolder(), "curves.csv");
                Run(() => curves.ExportButton.PerformClick(), csv);

                Assert.Equal(new[]
                {
                    "Amp-Hours Returned Time,Amp-Hours Returned,AC Voltage Time,AC Voltage,Alarms: ALMFLT_eAlarmIdChgTooHot Time,Alarms: ALMFLT_eAlarmIdChgTooHot",
                    "1700030000,0,1700034800,231,1700030360,Start",
                    "1700030300,0,,,1700032640,Stop",
                    "1700032700,38.6375,,,,",
                    "1700033900,63.225,,,,",
                    "1700034800,70.25,,,,",
                }, File.ReadAllLines(csv));
                Assert.False(curves.Visible);
            }
        }

        [Fact]
        public void BinParsingWritesACsvForEachLogOfACanFile()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                string can = Path.Combine(TestFiles.NewFolder(), "ChargerC.bin");
                File.Copy(TestFiles.CanFile, can);
                MainWindow.Call(form, "binFileParsingToolStripMenuItem_Click", null, EventArgs.Empty);
                BinParseFileSelectionForm parsing = MainWindow.Get<BinParseFileSelectionForm>(form, "binParseFileSelectionForm");
                Button browse = MainWindow.Get<Button>(parsing, "browseButton");
                Run(() => browse.PerformClick(), can);
                MainWindow.Get<Button>(parsing, "parseButton").PerformClick();
                MainWindow.AnswerMessagesUntil(() => browse.Enabled);

                string written = MainWindow.Get<TextBox>(parsing, "resultTextBox").Text;
                foreach (string part in new[] { "_datlog.csv", "_lifelog.csv", "_NvsCobs.csv" })
                {
                    Assert.Contains(can.Replace(".bin", part), written);
                }
                List<string[]> datlog = ReadCsv(can.Replace(".bin", "_datlog.csv"));
                List<string> header = datlog[0].ToList();
                string[] cycle7 = datlog.Single(cells => cells[header.IndexOf("ChargeCycleCount")] == "7" && cells[header.IndexOf("RecordID")] == "6");
                Assert.Equal("AcNotPresent LT80|GT80| 2200 20.5 1020 17.25 22",
                    string.Join(" ", new[] { "TermReason", "StatusCumulative", "ChDur", "AmpHrs", "EnergyReturned", "BattTmpMin", "BattTmpMax" }.Select(name => cycle7[header.IndexOf(name)])));
                Assert.Contains("1700504320", File.ReadAllText(can.Replace(".bin", "_lifelog.csv")));
                List<string[]> nvs = ReadCsv(can.Replace(".bin", "_NvsCobs.csv"));
                Assert.Equal("2430", nvs[1][nvs[0].ToList().IndexOf("SMPMODEL")]);
                Assert.Equal("644", nvs[1][nvs[0].ToList().IndexOf("CUMCHARGERAHRETURNED")]);
            }
        }

        [Fact]
        public void NvsParsingWritesEveryParameterWithItsCrcResult()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                string nvsFile = Path.Combine(TestFiles.NewFolder(), "NvsCobs.bin");
                File.Copy(Path.Combine(TestFiles.SampleFolder, "SN10002", "nvs", "NvsCobs.bin"), nvsFile);
                MainWindow.Call(form, "nvsFileParsingToolStripMenuItem_Click", null, EventArgs.Empty);
                NvsParseFileSelectionForm parsing = MainWindow.Get<NvsParseFileSelectionForm>(form, "nvsParseFileSelectionForm");
                Run(() => MainWindow.Get<Button>(parsing, "inputBrowseButton").PerformClick(), nvsFile);
                MainWindow.Get<Button>(parsing, "parseButton").PerformClick();

                string[] lines = File.ReadAllLines(Path.ChangeExtension(nvsFile, ".csv"));
                Assert.Equal("Schema Version 1_2_3_4", lines[0]);
                Assert.Subset(new HashSet<string>(lines), new HashSet<string>
                {
                    "SMPMODEL,3660, CRC Passed", "CUMCHARGECYCLECOUNT,20, CRC Passed", "CUMCHARGEELAPSEDTIME,108000, CRC Passed",
                    "CUMCHARGERAHRETURNED,1610, CRC Passed", "CUMNUMACINTERRUPTEDCHARGES,1, CRC Passed",
                });
            }
        }

        [Fact]
        public void AnalysisReportHoldsTheSampleAveragesStagesTrendsAndSoftware()
        {
            using (DataAnalysisMainForm form = OpenWithSample())
            {
                MainWindow.Import(form, "CAN", TestFiles.CanFile);

                List<string> messages = Run(() => MainWindow.Call(form, "OnAnalyzeChargersClick", null, EventArgs.Empty));

                string report = messages.Single().Substring("Analyze Chargers: The report was written to ".Length);
                string html = File.ReadAllText(report);
                Assert.Equal(3, Directory.GetFiles(Path.GetDirectoryName(report), "*.png").Length);
                foreach (string row in new[]
                {
                    "<tr><td>SN10001</td><td>7</td><td></td><td>77.13</td></tr>", "<tr><td>SN10002</td><td>12</td><td></td><td>98.25</td></tr>", "<tr><td>SN10003</td><td>7</td><td></td><td>39.05</td></tr>",
                    "<h2>Interrupted Charges by Stage (%)</h2><table border=\"1\"><tr><th>Serial Number</th><th>Interrupted Charges / Total Charges</th><th>Bulk</th><th>Abs</th><th>Fin</th><th>Compl</th><th>BIT4</th><th>BIT5</th><th>BIT6</th></tr></table>",
                    "<tr><td>SN10001</td><td>7</td><td>-45.29</td></tr>",
                    "<tr><th>Software Version</th><th>Chargers</th></tr><tr><td>2.2.3.1</td><td>1</td></tr><tr><td>2.1.16.0</td><td>1</td></tr><tr><td>2.1.15.0</td><td>1</td></tr>",
                })
                {
                    Assert.Contains(row, html);
                }

                // No charger lies 2 standard deviations out on the sample; with none, each
                // charger away from the mean is listed by the stage its interrupted cycles reached.
                string[] stages = { "Bulk", "Abs", "Fin", "Compl", "BIT4", "BIT5", "BIT6" };
                DataTable interrupted = (DataTable)MainWindow.Call(form, "AnalyzeInterruptedCount", stages, 0);
                Assert.Equal(new[] { "SN10001 2/4 0 25 25 0 0 0 0", "SN10002 1/4 25 0 0 0 0 0 0", "SN10003 1/4 0 25 0 0 0 0 0" },
                    interrupted.Rows.Cast<DataRow>().Select(row => string.Join(" ", row.ItemArray)).OrderBy(row => row));

                // One checked charger has no standard deviation; the report is written all the same.
                foreach (CheckBox charger in MainWindow.Get<ListBox>(form, "ChargerListBox").Controls)
                {
                    charger.CheckState = charger.Text == "SN10001" ? CheckState.Checked : CheckState.Unchecked;
                }
                report = Run(() => MainWindow.Call(form, "OnAnalyzeChargersClick", null, EventArgs.Empty)).Single().Substring("Analyze Chargers: The report was written to ".Length);
                Assert.Contains("<tr><td>SN10001</td><td>7</td><td></td><td>77.125</td></tr></table>", File.ReadAllText(report));
            }
        }

        [Fact]
        public void AnAddedAverageColumnIsSavedAndFilledAgainAtTheNextStart()
        {
            DataAnalysisMainForm form = OpenWithSample();
            MainWindow.Call(form, "columnMenuItem_Click", new MenuItem("Charge Duration") { Name = "ChDur" }, EventArgs.Empty);
            form.Close();

            using (DataAnalysisMainForm second = new DataAnalysisMainForm(false, "dev"))
            {
                second.Show();
                Application.DoEvents();
                MainWindow.Call(second, "OnCheckAllBoldChargerClick", null, EventArgs.Empty);
                DataGridView grid = MainWindow.Get<DataGridView>(second, "ChargerSummaryDataGridView");
                Assert.Equal("Average Charge Duration", grid.Columns["AveChDur"].HeaderText);
                Assert.True(grid.Columns["AveChDur"].Visible);
                DataTable summary = (DataTable)grid.DataSource;
                Assert.Equal(new[] { "SN10001 1.33", "SN10002 1.37" },
                    summary.Rows.Cast<DataRow>().Select(row => row["SerialNum"] + " " + row["AveChDur"]).OrderBy(row => row));
            }
        }

        [Fact]
        public void WithNoDataTheJobsDoAsTheirOwnChecksSay()
        {
            using (DataAnalysisMainForm form = MainWindow.Open("user"))
            {
                Assert.False(MainWindow.Get<ToolStripButton>(form, "binFileParsingButton").Visible);
                Assert.False(MainWindow.Get<ToolStripButton>(form, "nvsFileParsingButton").Visible);

                // An empty charger table asks for no file.
                Assert.Empty(Run(() => MainWindow.Call(form, "ExportAllChargeSummary")));
                // The empty cycle table writes its header alone; a cancelled dialog writes nothing.
                string csv = Path.Combine(TestFiles.NewFolder(), "cycles.csv");
                Run(() => MainWindow.Call(form, "OnExportAllChargeCycleSummaryMenuItemClick", null, EventArgs.Empty), csv);
                Assert.Single(File.ReadAllLines(csv));
                File.Delete(csv);
                Assert.Contains("Dialog: ", Run(() => MainWindow.Call(form, "OnExportAllChargeCycleSummaryMenuItemClick", null, EventArgs.Empty)).First());
                Assert.False(File.Exists(csv));
                // With no cycle selected the curve dialog stays closed.
                MainWindow.Call(form, "OnExportCurveDataToCSV", null, EventArgs.Empty);
                Assert.False(MainWindow.Get<CurveExportSelectionForm>(form, "curveExportSelectionForm").Visible);

                Assert.Equal(new[] { "Analyze Chargers: There are no charge cycles to analyze. Check the chargers to include first." },
                    Run(() => MainWindow.Call(form, "OnAnalyzeChargersClick", null, EventArgs.Empty)));
                Assert.False(Directory.Exists(Path.Combine(Program.dataFolder, "Report")));
            }
        }
    }
}
