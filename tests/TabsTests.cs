using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.Series3D;
using Arction.LightningChartUltimate.SeriesXY;
using DataAnalysis;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>The charger summary and charge cycle tabs on the imported sample.</summary>
    public class TabsTests
    {
        static string Text(DataAnalysisMainForm form, string label)
        {
            return MainWindow.Get<Label>(form, label).Text;
        }

        static string[] Bins(LightningChartUltimate chart)
        {
            return chart.ViewXY.BarSeries[0].Values.Select(v => v.Location + ":" + v.Value).ToArray();
        }

        [Fact]
        public void SummaryRowsTotalsAndAverageColumnFollowTheCheckedChargers()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Import(form, "CAN", TestFiles.CanFile);
                DataTable summary = (DataTable)MainWindow.Get<DataGridView>(form, "ChargerSummaryDataGridView").DataSource;
                DataRow row = summary.Select("SerialNum = 'SN10001'").Single();
                Assert.Equal(new object[] { "SN10001", "2.1.15.0", 7, "1.2", "3", "2", "3", 3542.0, 2, 1u, 90ul, 0.08 },
                    row.ItemArray.Take(12).ToArray());
                // The second import reloads the tables without repeating what the first one loaded.
                Assert.Equal(new[] { "SN10001 DCI 600 12.5", "SN10002 ACI 900 30.25" },
                    ((DataTable)MainWindow.Get<DataGridView>(form, "AuxDcDcModeDataGridView").DataSource).Rows.Cast<DataRow>()
                        .Select(r => r["SerialNum"] + " " + r["Mode"] + " " + r["ElapsedTm"] + " " + r["AccumWh"]).OrderBy(s => s).ToArray());

                MenuItem ampHrs = new MenuItem("Amp-Hours Returned") { Name = "AmpHrs" };
                MainWindow.Call(form, "columnMenuItem_Click", ampHrs, EventArgs.Empty);
                Assert.Equal(77.13, row["AveAmpHrs"]);

                ListBox chargers = MainWindow.Get<ListBox>(form, "ChargerListBox");
                ((CheckBox)chargers.Controls[chargers.Items.IndexOf("SN10002")]).Checked = false;
                Assert.Equal(new[] { "SN10001", "SN10003" }, summary.DefaultView.Cast<DataRowView>().Select(v => (string)v["SerialNum"]).OrderBy(s => s).ToArray());
                Assert.Equal(new[] { "2", "8", "464.7" }, new[] { Text(form, "DisplayedNumOfChargerLabel"), Text(form, "DisplayedNumOfCycleLabel"), Text(form, "DisplayTotalAhrLabel") });
            }
        }

        [Fact]
        public void CycleTypeFilterLeavesTheCompleteCycles()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                ToolStripDropDownButton cycleType = MainWindow.Get<ToolStripDropDownButton>(form, "cycleTypeDropDownButton");
                ((ToolStripMenuItem)cycleType.DropDownItems["Interrupted"]).Checked = false;
                cycleType.HideDropDown();

                DataTable cycles = (DataTable)MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView").DataSource;
                Assert.Equal(new[] { "SN10001 1", "SN10001 4", "SN10002 1", "SN10002 2", "SN10002 4" },
                    cycles.DefaultView.Cast<DataRowView>().Select(v => v["SerialNum"] + " " + v["CycleId"]).OrderBy(s => s).ToArray());
                Assert.Equal("Cycle Type: In Progress, C ...", cycleType.Text);
                Assert.Equal("5", Text(form, "DisplayedNumOfCycleLabel"));
            }
        }

        [Fact]
        public void AmpHourTallyRegroupsOnZoomAndTheRestoreButtonPutsTheBinsBack()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                LightningChartUltimate tally = MainWindow.Get<LightningChartUltimate>(form, "AHrReturnTallyGraph");
                string[] tens = { "30:1", "60:1", "70:1", "80:1", "90:1", "110:2", "120:1" };
                Assert.Equal(tens, Bins(tally));

                MainWindow.Call(form, "OnChargerSummaryGraph_DoubleClick", tally, EventArgs.Empty);
                Assert.Same(MainWindow.Get<SplitContainer>(form, "splitContainer3").Panel1, tally.Parent);
                tally.ViewXY.XAxes[0].SetRange(30, 80);
                Assert.Equal(new[] { "35:1", "60:1", "70:1", "85:1", "90:1", "115:2", "120:1" }, Bins(tally));

                MainWindow.Call(form, "TallyGraphRestoreBtn_MouseClick", null, null);
                Assert.Equal(tens, Bins(tally));
                MainWindow.Call(form, "OnChargerSummaryGraph_DoubleClick", tally, EventArgs.Empty);
                Assert.Same(MainWindow.Get<Control>(form, "tableLayoutPanel5"), tally.Parent);

                // The use case graph counts all 8 cycles, also with the greatest amp-hours on a bin
                // edge and with every time between charges 0.
                SurfaceMeshSeries3D useCase = MainWindow.Get<LightningChartUltimate>(form, "ChargerUseCaseGraph").View3D.SurfaceMeshSeries3D[0];
                foreach (string change in new[] { "AmpHrs = 120 WHERE AmpHrs = 120.25", "TimeBetweenCharges = 0" })
                {
                    TestFiles.Scalar(DataAnalysisMainForm.cnn, "UPDATE ChargeCycleSummary SET " + change);
                    MainWindow.Call(form, "UpdateChargerSummaryGraphs");
                    Assert.Equal(8, useCase.Data.Cast<SurfacePoint>().Sum(p => p.Y));
                }
            }
        }

        [Fact]
        public void CycleRowsAreColouredAndFaultCellsExplainTheirCodes()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Get<TabControl>(form, "MainDisplayTabControl").SelectedIndex = 1;
                DataGridView grid = MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>()
                    .Single(r => (string)r.Cells["SerialNum"].Value == "SN10001" && (long)r.Cells["CycleId"].Value == 3);
                Assert.Equal(Color.DarkRed, row.DefaultCellStyle.BackColor);
                Assert.Equal(Color.Orange, row.Cells["Cumulative Faults"].Style.BackColor);

                MainWindow.Call(grid, "OnCellMouseEnter", new DataGridViewCellEventArgs(row.Cells["Cumulative Faults"].ColumnIndex, row.Index));
                Assert.Equal("PfcBoostFailed, Fault: PFC Boost Failed\n", MainWindow.Get<ToolTip>(form, "toolTip").GetToolTip(grid));
            }
        }

        [Fact]
        public void TrendChartsPlotAFieldAlignLeftAndRightAndFollowTheBand()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                ContextMenu fields = MainWindow.Get<ContextMenu>(form, "chargeCycleGraphMenu");
                MainWindow.Call(form, "OnChargeCycleGraphMenuItemClick", fields.MenuItems.Cast<MenuItem>().Single(m => m.Name == "AmpHrs"), EventArgs.Empty);
                LightningChartUltimate shortTerm = MainWindow.Get<LightningChartUltimate>(form, "mChargeCycleShortTermChart");
                LightningChartUltimate longTerm = MainWindow.Get<LightningChartUltimate>(form, "mChargeCycleLongTermChart");
                Band band = longTerm.ViewXY.Bands[0];
                Assert.Equal(new[] { "Amp-Hours Returned for SN10001", "Amp-Hours Returned for SN10002" },
                    shortTerm.ViewXY.PointLineSeries.Select(s => s.Title.Text).OrderBy(s => s).ToArray());

                // Both charts show the series starting together at 0.
                MainWindow.Call(form, "OnAlignGraphLeftClick", null, EventArgs.Empty);
                double width = shortTerm.ViewXY.PointLineSeries.Max(s => s.GetXValues().Last());
                foreach (LightningChartUltimate chart in new[] { shortTerm, longTerm })
                {
                    Assert.All(chart.ViewXY.PointLineSeries, s => Assert.Equal(0, s.GetXValues().First()));
                    Assert.Equal(new[] { 0, width }, new[] { chart.ViewXY.XAxes[0].Minimum, chart.ViewXY.XAxes[0].Maximum });
                }
                MainWindow.Call(form, "OnRestoreChargeCycleGraphClick", null, EventArgs.Empty);

                // Series are aligned on the latest end of all, SN10002's.
                double end = shortTerm.ViewXY.PointLineSeries.Max(s => s.GetXValues().Last());
                MainWindow.Call(form, "OnAlignGraphRightClick", null, EventArgs.Empty);
                Assert.All(shortTerm.ViewXY.PointLineSeries, s => Assert.Equal(end, s.GetXValues().Last()));
                shortTerm.ViewXY.XAxes[0].SetRange(end - 100000, end);
                Assert.Equal(new[] { end - 100000, end }, new[] { band.ValueBegin, band.ValueEnd });
                band.ValueBegin = end - 50000;
                Assert.Equal(end - 50000, shortTerm.ViewXY.XAxes[0].Minimum);

                ContextMenu options = MainWindow.Get<ContextMenu>(form, "cycleLongTermChartOptionMenu");
                MainWindow.Call(form, "LineGraphMenuItem_Click", options.MenuItems[0], EventArgs.Empty);
                PointLineSeries sn10001 = shortTerm.ViewXY.PointLineSeries.Single(s => s.Title.Text.EndsWith("SN10001"));
                Assert.Equal(new[] { "1,85.5", "2,70.2", "3,60.8", "4,92" }, sn10001.Points.Select(p => p.X + "," + p.Y).ToArray());
                Assert.Equal("Cycle ID", shortTerm.ViewXY.XAxes[0].Title.Text);
            }
        }
    }
}
