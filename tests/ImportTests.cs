using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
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
            }
        }
    }
}
