using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataAnalysis;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowCreatesTheDatabaseAndShowsTheBuiltInFleets()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                Assert.True(File.Exists(Path.Combine(Program.dataFolder, "Support", "SMP_ChargeCycleDB.sqlite")));
                ListBox fleets = MainWindow.Get<ListBox>(form, "FleetListBox");
                Assert.Equal(new[] { "Unsorted", "Archived" }, fleets.Items.Cast<string>().ToArray());
            }
        }

        [Fact]
        public void ChargerSummaryColumnsAreSavedOnCloseAndReadAtTheNextStart()
        {
            DataAnalysisMainForm form = MainWindow.Open();
            DataGridView grid = MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView");
            grid.Columns["AlgoID"].Visible = false;
            form.Close();
            Assert.True(File.Exists(Path.Combine(Program.dataFolder, "Support", "View.xml")));

            using (DataAnalysisMainForm second = new DataAnalysisMainForm(false, "dev"))
            {
                second.Show();
                Application.DoEvents();
                DataGridView secondGrid = MainWindow.Get<DataGridView>(second, "ChargerSummaryDataGridView");
                Assert.False(secondGrid.Columns["AlgoID"].Visible);
                Assert.Equal("Serial Number", secondGrid.Columns["SerialNum"].HeaderText);
            }
        }
    }
}
