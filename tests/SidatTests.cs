using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataAnalysis;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    public class SidatTests
    {
        /// <summary>
        /// The Simple IDAT window as Program starts it, on a fresh data folder that is also the
        /// current directory, with the static cycle limit of a fresh start.
        /// </summary>
        static SIDAT_MainForm Open()
        {
            Program.dataFolder = TestFiles.NewFolder();
            Environment.CurrentDirectory = Program.dataFolder;
            SIDAT_MainForm.limit = 50;
            SIDAT_MainForm form = new SIDAT_MainForm("dev");
            form.Show();
            Application.DoEvents();
            return form;
        }

        static string[] Shown(DataGridView grid, string column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].FormattedValue.ToString()).ToArray();
        }

        [Fact]
        public void FolderAndCanImportsFillTheChargerTable()
        {
            using (SIDAT_MainForm form = Open())
            {
                Assert.True(File.Exists(Path.Combine(Program.dataFolder, "Support", "SMP_ChargeCycleDB.sqlite")));
                List<string> messages = MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                messages.AddRange(MainWindow.Import(form, "CAN", TestFiles.CanFile));
                Assert.Equal(2, messages.Count);
                Assert.Contains("2 chargers were imported with no errors", messages[0]);
                Assert.Contains("1 charger was imported with no errors", messages[1]);

                DataGridView chargers = MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView");
                Assert.Equal(new[] { "SN10001", "SN10002", "SN10003" }, Shown(chargers, "SerialNum").OrderBy(s => s).ToArray());
                DataRow first = ((DataTable)chargers.DataSource).Rows.Cast<DataRow>().Single(r => (string)r["SerialNum"] == "SN10001");
                Assert.Equal("2.1.15.0", first["LASTAPPINFO"]);
                Assert.Equal("Yes", first["FaultIdCurve"]);
            }
        }

        [Fact]
        public void NvsFieldThatFailsItsCheckIsMarkedRed()
        {
            // A copy of SN10002 whose LASTAPPINFO (NVS id 21) reads all 0xFF, which the reader reports as invalid.
            string folder = Path.Combine(TestFiles.NewFolder(), "Import");
            string charger = Path.Combine(folder, "SN10009");
            foreach (string file in Directory.GetFiles(Path.Combine(TestFiles.SampleFolder, "SN10002"), "*", SearchOption.AllDirectories))
            {
                string copy = charger + file.Substring(Path.Combine(TestFiles.SampleFolder, "SN10002").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            string nvs = Path.Combine(charger, "nvs", "NvsCobs.bin");
            string image = BitConverter.ToString(File.ReadAllBytes(nvs));
            string lastAppInfo = BitConverter.ToString(TestFiles.CobsEncode(new byte[] { 21, 0, 2, 0, 1, 0, 0, 0, 16, 0 }).ToArray());
            string blank = BitConverter.ToString(TestFiles.CobsEncode(new byte[] { 21, 0, 255, 255, 255, 255, 255, 255, 255, 255 }).ToArray());
            Assert.Contains("00-" + lastAppInfo + "-00", image);
            File.WriteAllBytes(nvs, image.Replace("00-" + lastAppInfo + "-00", "00-" + blank + "-00").Split('-').Select(h => Convert.ToByte(h, 16)).ToArray());

            using (SIDAT_MainForm form = Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Import(form, "All", folder);
                DataGridView chargers = MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView");
                DataGridViewRow failed = chargers.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["SerialNum"].FormattedValue.ToString() == "SN10009");
                DataGridViewRow good = chargers.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["SerialNum"].FormattedValue.ToString() == "SN10002");
                Assert.Equal(Color.Red, failed.Cells["LASTAPPINFO"].Style.ForeColor);
                Assert.Equal("", failed.Cells["LASTAPPINFO"].FormattedValue);
                Assert.NotEqual(Color.Red, good.Cells["LASTAPPINFO"].Style.ForeColor);
                Assert.NotEqual(Color.Red, failed.Cells["AlgoID"].Style.ForeColor);
            }
        }

        [Fact]
        public void NewDataOnlyShowsTheChargersOfTheLastImportAndDeletedOnesLeaveTheTable()
        {
            using (SIDAT_MainForm form = Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                DataGridView chargers = MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView");

                // The filter, the cycle limit and the cycles query the connection the import
                // uses, so they cannot be used while it runs.
                CheckBox newDataOnly = MainWindow.Get<CheckBox>(form, "NewCheckBox");
                TextBox limitBox = MainWindow.Get<TextBox>(form, "cycleLimitTextBox");
                BackgroundWorker worker = (BackgroundWorker)MainWindow.Call(form, "GetImportAndRefreshBackgroundWorker", "CAN", new[] { TestFiles.CanFile });
                List<bool> enabled = new List<bool>();
                worker.RunWorkerAsync();
                MainWindow.AnswerMessagesUntil(() =>
                {
                    if (MainWindow.Get<Form>(form, "progressForm").Visible)
                    {
                        enabled.Add(newDataOnly.Enabled || limitBox.Enabled);
                        MainWindow.Call(form, "ChargerSummaryDataGridView_CellMouseDoubleClick", chargers, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
                    }
                    return !worker.IsBusy;
                });
                Assert.NotEmpty(enabled);
                Assert.DoesNotContain(true, enabled);
                Assert.True(newDataOnly.Enabled && limitBox.Enabled);
                Assert.Null(MainWindow.Get<SIDAT_ChargerCycleControl>(form, "chargerCycleControls").serialNum);

                newDataOnly.Checked = true;
                Assert.Equal(new[] { "SN10003" }, Shown(chargers, "SerialNum"));
                newDataOnly.Checked = false;
                Assert.Equal(3, chargers.Rows.Count);

                chargers.ClearSelection();
                chargers.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["SerialNum"].FormattedValue.ToString() == "SN10002").Selected = true;
                Assert.Contains("SN10002", MainWindow.Answering(() => MainWindow.Call(form, "OnDeleteSelectedChargerClick", form, EventArgs.Empty)).Single());
                newDataOnly.Checked = true;
                newDataOnly.Checked = false;
                Assert.Equal(new[] { "SN10001", "SN10003" }, Shown(chargers, "SerialNum").OrderBy(s => s).ToArray());
                Assert.All(chargers.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(((DataRowView)r.DataBoundItem)["SerialNum"], r.Cells["SerialNum"].Value));
                string csv = Path.Combine(TestFiles.NewFolder(), "chargers.csv");
                ExportTests.Run(() => MainWindow.Call(form, "OnExportAllChargerSummaryMenuItemClick", form, EventArgs.Empty), csv);
                Assert.Equal(new[] { "SN10001", "SN10003" }, File.ReadAllLines(csv).Skip(1).Select(line => line.Split(',')[0]).OrderBy(s => s).ToArray());
            }
        }

        [Fact]
        public void ChargeCyclesShowTheChargersCyclesAndAuxSessionsUpToTheLimit()
        {
            using (SIDAT_MainForm form = Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                Application.DoEvents();
                // A cycle without a begin time is listed with the others.
                TestFiles.Scalar(SIDAT_MainForm.Connection, "UPDATE ChargeCycleSummary SET ChargeBeginTime = NULL WHERE CycleId = 2 AND ChargerId = (SELECT CId FROM Charger WHERE SerialNum = 'SN10001')");
                DataGridView chargers = MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView");
                chargers.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["SerialNum"].FormattedValue.ToString() == "SN10001").Selected = true;
                MainWindow.Call(form, "ChargeCyclesButton_Click", form, EventArgs.Empty);

                SplitContainer panels = MainWindow.Get<SplitContainer>(form, "ChargeCycleSuperSplitContainer");
                Assert.True(panels.Panel1Collapsed);
                DataGridView cycles = MainWindow.Get<DataGridView>(MainWindow.Get<SIDAT_ChargerCycleControl>(form, "chargerCycleControls"), "mChargerCycleSummaryListDataGridView");
                Assert.Equal(new[] { "4", "3", "2", "1" }, Shown(cycles, "CycleId"));
                Assert.Equal(new[] { "Complete", "Interrupted", "Interrupted", "Complete" }, Shown(cycles, "TermStatus"));
                DataGridView aux = MainWindow.Get<DataGridView>(MainWindow.Get<SIDAT_AuxDcDcCycleControl>(form, "auxDcDcCycleControls"), "mAuxDcDcCycleSummaryListDataGridView");
                Assert.Equal(new[] { "DCI" }, Shown(aux, "Mode"));
                // Mono's grid raises no CellToolTipTextNeeded, so the handler is called as the grid would.
                DataGridViewCellToolTipTextNeededEventArgs tip = (DataGridViewCellToolTipTextNeededEventArgs)Activator.CreateInstance(typeof(DataGridViewCellToolTipTextNeededEventArgs),
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "", 1, cycles.Columns["Faults"].Index }, null);
                MainWindow.Call(MainWindow.Get<SIDAT_ChargerCycleControl>(form, "chargerCycleControls"), "mChargerCycleSummaryListDataGridView_CellToolTipTextNeeded", cycles, tip);
                Assert.Equal("PfcBoostFailed, Fault: PFC Boost Failed\n", tip.ToolTipText);

                TextBox limitBox = MainWindow.Get<TextBox>(form, "cycleLimitTextBox");
                limitBox.Text = "2";
                MainWindow.Call(form, "cycleLimitTextBox_KeyDown", limitBox, new KeyEventArgs(Keys.Return));
                Assert.Equal(new[] { "4", "3" }, Shown(cycles, "CycleId"));
                // No statement of the cycle query stays open on the shared connection after a load.
                Assert.Equal(0L, TestFiles.Scalar(SIDAT_MainForm.Connection, "SELECT COUNT(*) FROM sqlite_stmt WHERE sql LIKE 'SELECT chargecyclesummary.cid,%'"));

                MainWindow.Call(form, "BackButton_Click", form, EventArgs.Empty);
                Assert.False(panels.Panel1Collapsed);
            }
        }
    }
}
