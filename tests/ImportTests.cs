using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChargerDataHandler;
using DataAnalysis;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    public class WindowImportTests
    {
        [Fact]
        public void FolderAndCanImportsFillTheChargerListAndTables()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                List<string> messages = MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                messages.AddRange(MainWindow.Import(form, "CAN", TestFiles.CanFile));
                Assert.Equal(2, messages.Count);
                Assert.Contains("2 chargers were imported with no errors", messages[0]);
                Assert.Contains("1 charger was imported with no errors", messages[1]);

                ListBox chargers = MainWindow.Get<ListBox>(form, "ChargerListBox");
                Assert.Equal(new[] { "SN10001", "SN10002", "SN10003" }, chargers.Items.Cast<string>().OrderBy(s => s).ToArray());
                DataTable cycles = (DataTable)MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView").DataSource;
                Assert.Equal(12, cycles.Rows.Count);
                DataTable summary = (DataTable)MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView").DataSource;
                Assert.Equal(3, summary.Rows.Count);
                Assert.Equal("3", MainWindow.Get<Label>(form, "DisplayedNumOfChargerLabel").Text);
                // The second import reloads the chargers of the first without repeating their rows.
                Assert.Equal("3", summary.Select("SerialNum = 'SN10001'")[0]["TempDerate"]);
                Assert.Equal(2, ((DataTable)MainWindow.Get<DataGridView>(form, "AuxDcDcModeDataGridView").DataSource).Rows.Count);
            }
        }

        [Fact]
        public void DroppedFolderAndCanFileAreImported()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { TestFiles.SampleFolder, TestFiles.CanFile });
                DragEventArgs drag = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                MainWindow.Call(form, "DataAnalysisMainForm_DragEnter", form, drag);
                Assert.Equal(DragDropEffects.Copy, drag.Effect);
                MainWindow.Call(form, "DataAnalysisMainForm_DragDrop", form, drag);
                ListBox chargers = MainWindow.Get<ListBox>(form, "ChargerListBox");
                List<string> messages = MainWindow.AnswerMessagesUntil(() => chargers.Items.Count == 3);
                Assert.Contains("3 chargers were imported with no errors", Assert.Single(messages));
                Assert.Equal(12, ((DataTable)MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView").DataSource).Rows.Count);
            }
        }

        [Fact]
        public void ChargerWithoutNvsIsReportedAndOnesWithoutLogsStillImport()
        {
            string folder = TestFiles.NewFolder();
            foreach (string file in Directory.GetFiles(TestFiles.SampleFolder, "*", SearchOption.AllDirectories))
            {
                string copy = folder + file.Substring(TestFiles.SampleFolder.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Directory.Delete(Path.Combine(folder, "SN10001", "nvs"), true);
            Directory.Delete(Path.Combine(folder, "SN10002", "lifelog"), true);
            // SN10009 has logged no cycle yet: its datlog folder is empty.
            Directory.CreateDirectory(Path.Combine(folder, "SN10009", "datlog"));
            Directory.CreateDirectory(Path.Combine(folder, "SN10009", "nvs"));
            File.Copy(Path.Combine(folder, "SN10002", "nvs", "NvsCobs.bin"), Path.Combine(folder, "SN10009", "nvs", "NvsCobs.bin"));

            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                // Yes asks to view the log, which Mono cannot open; the window is refreshed all the same.
                string message = Assert.Single(MainWindow.Import(form, "USB", folder, DialogResult.Yes));
                Assert.Contains("2 chargers were imported, but error(s) occurred", message);
                Assert.True(MainWindow.Get<ToolStrip>(form, "chargerMenuToolStrip").Enabled);
                Assert.False(MainWindow.Get<ProgressForm>(form, "progressForm").Visible);
                string log = Assert.Single(Directory.GetFiles(Path.Combine(Program.dataFolder, "Logging")));
                Assert.Contains(log, message);
                Assert.Contains("The directory " + Path.Combine(folder, "SN10001") + " does not contain a sub-directory for nvs", File.ReadAllText(log));
                Assert.Equal(new[] { "SN10002", "SN10009" }, MainWindow.Get<ListBox>(form, "ChargerListBox").Items.Cast<string>().OrderBy(s => s).ToArray());
                // The lifelog held the first cycle; the datlog holds the other three.
                Assert.Equal(3, ((DataTable)MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView").DataSource).Rows.Count);
            }
        }
    }

    public class ImportDataTests
    {
        [Fact]
        public void FolderAndCanFileGoIntoTheDatabaseWithTheirValues()
        {
            using (SQLiteConnection cnn = TestFiles.NewDatabase())
            {
                string errors;
                Dictionary<string, List<string>> folder = InteractionWrapper.ImportData(cnn, TestFiles.Support, new[] { TestFiles.SampleFolder }, "USB", out errors);
                Assert.Equal("", errors);
                // The CAN file is given by its folder, which is read-only.
                string canFolder = TestFiles.NewFolder();
                File.Copy(TestFiles.CanFile, Path.Combine(canFolder, "ChargerC.bin"));
                new DirectoryInfo(canFolder).Attributes |= FileAttributes.ReadOnly;
                Dictionary<string, List<string>> can = InteractionWrapper.ImportData(cnn, TestFiles.Support, new[] { canFolder }, "CAN", out errors);
                Assert.Equal("", errors);
                Assert.Equal(new[] { "SN10001", "SN10002" }, folder["Unsorted"].OrderBy(s => s).ToArray());
                Assert.Equal(new[] { "SN10003" }, can["Unsorted"].ToArray());

                Assert.Equal("SN10001,SN10002,SN10003", TestFiles.Scalar(cnn, "SELECT group_concat(SerialNum) FROM (SELECT SerialNum FROM Charger WHERE FleetName = 'Unsorted' AND IsCobs = 1 ORDER BY SerialNum)"));
                Assert.Equal(File.ReadAllBytes(Path.Combine(TestFiles.SampleFolder, "SN10001", "nvs", "NvsCobs.bin")), TestFiles.Scalar(cnn, "SELECT NVSData FROM Charger WHERE SerialNum = 'SN10001'"));
                var nvs = InputConditioner.GetNVSFieldValueToDisplay((byte[])TestFiles.Scalar(cnn, "SELECT NVSData FROM Charger WHERE SerialNum = 'SN10003'"), true, TestFiles.Support);
                Assert.Equal("2430", nvs["SMPMODEL"].Item2);
                Assert.Equal("8", nvs["CUMCHARGECYCLECOUNT"].Item2);
                Assert.Contains("Valid algo 7 1.2.0", (string)TestFiles.Scalar(cnn, "SELECT Syslog FROM Charger WHERE SerialNum = 'SN10001'"));
                Assert.Contains("Valid algo 7 1.3.0", (string)TestFiles.Scalar(cnn, "SELECT Syslog FROM Charger WHERE SerialNum = 'SN10003'"));

                Assert.Equal(12L, TestFiles.Scalar(cnn, "SELECT count(*) FROM ChargeCycleSummary"));
                const string cycle = "SELECT CycleId || ' ' || ChargeCycleCount || ' ' || SftMajor || '.' || SftMinor || '.' || SftBuild || '.' || SftVariant || ' ' || AlgId || ' ' || ChDur || ' ' || AmpHrs || ' ' || EnergyReturned || ' ' || BattTmpMax || ' ' || TermStatus || ' ' || TermReason || ' ' || ChargeCycleType || ' ' || TimeBetweenCharges || ' ' || TempDerateElapsedTime FROM ChargeCycleSummary s JOIN Charger c ON s.ChargerId = c.CId WHERE c.SerialNum = ";
                Assert.Equal("3 1700064860000043 2.1.15.0 7 4200 60.75 3050 35.25 Interrupted PfcBoostFailed| Opportunity 600.0 1500", TestFiles.Scalar(cnn, cycle + "'SN10001' AND CycleId = 3"));
                Assert.Equal("1 1700206300000017 2.1.16.0 12 6000 120.25 4500 27.5 Normal Finish Algo Finish Normal 240.0 0", TestFiles.Scalar(cnn, cycle + "'SN10002' AND CycleId = 1"));
                Assert.Equal("3 1700562460000007 2.2.3.1 7 2200 20.5 1020 22.0 Interrupted AcNotPresent Normal 200.0 0", TestFiles.Scalar(cnn, cycle + "'SN10003' AND CycleId = 3"));
            }
        }
    }
}
