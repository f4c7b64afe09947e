using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Arction.LightningChartUltimate;
using Arction.LightningChartUltimate.SeriesXY;
using DataAnalysis;
using IDATUI;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>
    /// The windows that open on one charger or one cycle of the imported sample: charger summary,
    /// charge cycle summary with its graphs, and the timeline.
    /// </summary>
    public class ChargerWindowsTests
    {
        [Fact]
        public void ChargerSummaryShowsTheDecodedNvsValuesAndSyslogHistory()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Call(form, "DisplaySummary", "SN10001");
                using (ChargerSummaryForm summary = Application.OpenForms.OfType<ChargerSummaryForm>().Single())
                {
                    Assert.Equal("Summary for SN10001, Schema: 1_2_3_4", summary.Text);
                    Assert.Equal("2448", Value(summary, "SMPMODELVal"));
                    Assert.Equal("DQ2448-120", Value(summary, "DQTMODELNUMBERVal").TrimEnd('\0'));
                    Assert.Equal("41", Value(summary, "CUMNUMCOMPLETEDCHARGESVal"));
                    Assert.Equal("66", Value(summary, "CUMCHARGEELAPSEDTIMEVal"));
                    Assert.Equal("3542", Value(summary, "CUMCHARGERAHRETURNEDVal"));
                    Assert.Equal("2.1.15.0", Value(summary, "LASTAPPINFOVal").Trim());
                    Assert.Equal("45.56%", Value(summary, "pcntTotChg"));
                    ListView history = MainWindow.Get<ListView>(summary, "chargerHistoryListView");
                    Assert.Equal(new[] { "Software upgraded successfully to 2.1.15.0", "Algo updated to #7 V1.2" },
                                 history.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());
                }
            }
        }

        [Fact]
        public void UserLevelSummaryHasNoSchemaInItsTitleAndHidesDeveloperRows()
        {
            using (DataAnalysisMainForm form = MainWindow.Open("user"))
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Call(form, "DisplaySummary", "SN10002");
                using (ChargerSummaryForm summary = Application.OpenForms.OfType<ChargerSummaryForm>().Single())
                {
                    Assert.Equal("Summary for SN10002", summary.Text);
                    Assert.False(MainWindow.Get<Label>(summary, "SMPMODELLabel").Visible);
                    Assert.Equal("", Value(summary, "CABLERESISTANCEVal"));
                    Assert.Equal("17", Value(summary, "CUMNUMCOMPLETEDCHARGESVal"));
                }
            }
        }

        [Fact]
        public void CycleSummaryListsTheCycleFieldsAndGreysEmptyCurvesAndIsForgottenOnClose()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                string cid = CycleCId(form, "SN10001", 3);
                // The cycle logged no current, and has no battery temperature and no charging status curve.
                TestFiles.SetColumn(cid, "CurrentCurve", new byte[0]);
                TestFiles.SetColumn(cid, "BatTempCurve", DBNull.Value);
                TestFiles.SetColumn(cid, "IndicationStateCurve", DBNull.Value);
                form.DisplayChargeCycleSummaryForm(cid);
                Dictionary<int, ChargeCycleSummaryForm> open = MainWindow.Get<Dictionary<int, ChargeCycleSummaryForm>>(form, "CIDToSummaryForm");
                ChargeCycleSummaryForm cycle = open[int.Parse(cid)];
                Application.DoEvents();
                Assert.Equal("Charge Cycle Data for SN10001", cycle.Text);

                DataTable fields = (DataTable)MainWindow.Get<DataGridView>(cycle, "ChargeCycleSummaryGridView").DataSource;
                Dictionary<string, string> values = fields.Rows.Cast<DataRow>().ToDictionary(r => r[0].ToString(), r => r[1].ToString());
                Assert.Equal("3", values["Cycle"]);
                Assert.Equal("Interrupted", values["CycleType"]);
                Assert.Equal("PfcBoostFailed|", values["Termination Reason"]);
                Assert.Equal(1700060000.ToString("#,##0"), values["StartTimeStamp"]);
                Assert.Equal("1.17", values["Charge Duration"]);
                Assert.Equal("60.75", values["Amp-Hours Returned"]);
                Assert.Equal("1500", values["TempDerateElapsedTime"]);
                Assert.Equal("0.17", values["Time Between Cycles"]);

                DataGridView curves = MainWindow.Get<DataGridView>(cycle, "TimeCurveGraphDataGrid");
                Dictionary<string, System.Drawing.Color> colours = curves.Rows.Cast<DataGridViewRow>()
                    .ToDictionary(r => r.Cells["Graphs"].Value.ToString(), r => r.DefaultCellStyle.ForeColor);
                Assert.Equal(System.Drawing.Color.Black, colours["Power Derate Status"]);
                Assert.Equal(System.Drawing.Color.Gray, colours["Aux DCDC Mode"]);
                Assert.Equal(System.Drawing.Color.Gray, colours["DC Current"]);
                Assert.Equal(System.Drawing.Color.Gray, colours["Battery Temperature"]);
                Assert.Equal(System.Drawing.Color.Gray, colours["Charging Status"]);
                Assert.Equal(System.Drawing.Color.Gray, colours["Output Power"]);

                // Without current there is no output power, though there is voltage.
                List<string> before = DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.Keys.ToList();
                ChooseMenuItem(cycle, "Plot [Output Power] in new Graph");
                CycleSpecificGraphForm graph = DataAnalysisMainForm.sGraphFormIdToGraphFormLookup[DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.Keys.Except(before).Single()];
                Assert.Empty(MainWindow.Get<LightningChartUltimate>(graph, "chart").ViewXY.PointLineSeries.Single().Points);
                // Nor any battery temperature.
                ChooseMenuItem(cycle, "Add [Battery Temperature] to " + graph.Text);
                Assert.Empty(MainWindow.Get<LightningChartUltimate>(graph, "chart").ViewXY.PointLineSeries.Last().Points);
                graph.Close();

                cycle.Close();
                Assert.False(open.ContainsKey(int.Parse(cid)));
            }
        }

        [Fact]
        public void CurvesArePlottedIntoANewGraphAndAddedToAnOpenOne()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                string cid = CycleCId(form, "SN10001", 3);
                // The cycle logged no voltage.
                TestFiles.SetColumn(cid, "VcorrCurve", new byte[0]);
                form.DisplayChargeCycleSummaryForm(cid);
                using (ChargeCycleSummaryForm cycle = MainWindow.Get<Dictionary<int, ChargeCycleSummaryForm>>(form, "CIDToSummaryForm")[int.Parse(cid)])
                {
                    List<string> before = DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.Keys.ToList();
                    ChooseMenuItem(cycle, "Plot [DC Current] in new Graph");
                    string graphId = DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.Keys.Except(before).Single();
                    ChooseMenuItem(cycle, "Add [Power Derate Status] to " + graphId);
                    ChooseMenuItem(cycle, "Add [Output Power] to " + graphId);

                    CycleSpecificGraphForm graph = DataAnalysisMainForm.sGraphFormIdToGraphFormLookup[graphId];
                    List<Arction.LightningChartUltimate.SeriesXY.PointLineSeries> series =
                        MainWindow.Get<LightningChartUltimate>(graph, "chart").ViewXY.PointLineSeries;
                    Assert.Equal(3, series.Count);
                    // The cycle's stored current, idle part included (the box is checked).
                    Assert.Equal(new[] { 0, 50, 25, 5, 0.5 }, series[0].Points.Select(p => p.Y).ToArray());
                    // The temperature derate of 1500 s: one step up and one back down.
                    Assert.Equal(1500, series[1].Points.Last(p => p.Y == 1).X - series[1].Points.First(p => p.Y == 1).X);
                    // Current times no voltage is no power.
                    Assert.Empty(series[2].Points);
                    graph.Close();
                    Assert.False(DataAnalysisMainForm.sGraphFormIdToGraphFormLookup.ContainsKey(graphId));
                }
            }
        }

        [Fact]
        public void AuxDcDcModeShowsEachSpanOfAModeThatStartsAgain()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                string cid = CycleCId(form, "SN10001", 4);
                // The DC-DC converter runs as imported, stops, and later runs again in the same mode.
                TestFiles.SetColumn(cid, "RecordIDCurve", TestFiles.Curve(1700093810, 109, 1700094410, 110, 1700094600, 109, 1700094900, 110));
                form.DisplayChargeCycleSummaryForm(cid);
                using (ChargeCycleSummaryForm cycle = MainWindow.Get<Dictionary<int, ChargeCycleSummaryForm>>(form, "CIDToSummaryForm")[int.Parse(cid)])
                {
                    List<Tuple<double, string, string, string, string, string>> modes =
                        MainWindow.Get<List<Tuple<double, string, string, string, string, string>>>(cycle, "chargerAuxDcDcData");
                    Assert.Equal(new[] { "1700093810 DCI", "1700094410 ", "1700094600 DCI", "1700094900 " },
                                 modes.Select(m => m.Item1 + " " + m.Item2).ToArray());
                }
            }
        }

        [Fact]
        public void TimelineBuildsOneSeriesPerCycleAndShowsTheFirstTenthInDetail()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Call(form, "ShowTimelineForm", "SN10001");
                Dictionary<string, TimelineForm> open = MainWindow.Get<Dictionary<string, TimelineForm>>(form, "SerialNumToTimeLineForm");
                TimelineForm timeline = open["SN10001"];
                Assert.Equal("Timeline for SN10001", timeline.Text);

                MenuItem current = MainWindow.Get<ContextMenu>(timeline, "continuousDataGraphMenu").MenuItems.Cast<MenuItem>().Single(m => m.Name == "Idc");
                MainWindow.Call(timeline, "OnContinuousDataGraphMenuItemClick", current, EventArgs.Empty);

                // Cycles newest first, in seconds from the first cycle's start, from each charge's begin.
                List<List<PointDoubleXY>> graphs = MainWindow.Get<List<List<List<PointDoubleXY>>>>(timeline, "mReturnedGraphGroups").Single();
                Assert.Equal(4, graphs.Count);
                Assert.Equal(new[] { 120.0, 1920, 3720, 5520 }, graphs[3].Select(p => p.X).ToArray());
                Assert.Equal(new[] { 60.0, 30, 5, 0.5 }, graphs[3].Select(p => p.Y).ToArray());
                Assert.Equal(95180, graphs[0].Last().X);

                LightningChartUltimate detail = MainWindow.Get<LightningChartUltimate>(timeline, "ShortTermChart");
                Assert.Equal(120, detail.ViewXY.XAxes[0].Minimum);
                Assert.Equal(120 + (95180 - 120) / 10.0, detail.ViewXY.XAxes[0].Maximum, 6);
                // The Y axis labels are amperes, not times.
                Assert.Equal("60", MainWindow.Call(detail.ViewXY.YAxes[0], "FormatLabel", 60.0));

                // A zoom on the overview moves its band, and the detail chart follows.
                LightningChartUltimate overview = MainWindow.Get<LightningChartUltimate>(timeline, "LongTermChart");
                overview.ViewXY.XAxes[0].SetRange(30000, 35000);
                Assert.Equal(new[] { 120.0, 95180 }, new[] { overview.ViewXY.XAxes[0].Minimum, overview.ViewXY.XAxes[0].Maximum });
                Assert.Equal(new[] { 30000.0, 35000 }, new[] { detail.ViewXY.XAxes[0].Minimum, detail.ViewXY.XAxes[0].Maximum });

                // With idle data the current before each charge begin is drawn as 0.
                MainWindow.Get<CheckBox>(timeline, "QueryIdleDataChkBox").Checked = true;
                graphs = MainWindow.Get<List<List<List<PointDoubleXY>>>>(timeline, "mReturnedGraphGroups").Single();
                Assert.Equal(new[] { 0.0, 120 }, graphs[3].Take(2).Select(p => p.X).ToArray());
                Assert.Equal(0, graphs[3][0].Y);

                // Readings on the current of cycle 2, which has alarms, and of cycle 1, which has none.
                MenuItem alarms = MainWindow.Get<ContextMenu>(timeline, "continuousDataGraphMenu").MenuItems.Cast<MenuItem>().Single(m => m.Name == "AlarmId");
                MainWindow.Call(timeline, "OnContinuousDataGraphMenuItemClick", alarms, EventArgs.Empty);
                PointLineSeries[] currents = detail.ViewXY.PointLineSeries.Where(s => s.AssignYAxisIndex == 0).ToArray();
                MainWindow.Call(timeline, "OnContinuousDataGraphPointSeriesSingleClick", currents[2], new MouseEventArgs(MouseButtons.Left, 1, 300, 100, 0));
                MainWindow.Call(timeline, "OnContinuousDataGraphPointSeriesSingleClick", currents[3], new MouseEventArgs(MouseButtons.Left, 1, 400, 100, 0));
                MainWindow.Get<CheckedListBox>(timeline, "ReadingListBox1").SetItemChecked(0, true);
                MainWindow.Get<CheckedListBox>(timeline, "ReadingListBox2").SetItemChecked(1, true);
                RichTextBox comparison = MainWindow.Get<RichTextBox>(timeline, "ComparatorTextBox");
                Assert.StartsWith("TimeStamp Diff = ", comparison.Text);
                Assert.DoesNotContain("Alarm Id", comparison.Text);

                // Clear all leaves the cursors, with no graphs to read.
                MainWindow.Call(timeline, "OnClearAllContinuousGraphMenuItemClick", null, EventArgs.Empty);
                Assert.Equal(new[] { "TimeStamp Diff = " }, comparison.Lines.Where(l => l != "").Select(l => l.Substring(0, 17)).ToArray());
                LineSeriesCursor cursor = detail.ViewXY.LineSeriesCursors[0];
                cursor.ValueAtXAxis += 60;
                Assert.DoesNotContain("DC Current", MainWindow.Get<Dictionary<LineSeriesCursor, string>>(timeline, "sCursorToText")[cursor]);

                timeline.Close();
                Assert.False(open.ContainsKey("SN10001"));
            }
        }

        private static string Value(Form owner, string labelName)
        {
            return MainWindow.Get<Label>(owner, labelName).Text;
        }

        private static string CycleCId(DataAnalysisMainForm form, string serialNum, int cycleId)
        {
            DataTable cycles = (DataTable)MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView").DataSource;
            return cycles.Select("SerialNum = '" + serialNum + "' AND CycleId = " + cycleId).Single()["CId"].ToString();
        }

        /// <summary>
        /// Chooses an item of the curve list's menu, as OnGraphMenuItemClick receives it, and
        /// answers the colour dialog it opens with OK.
        /// </summary>
        private static void ChooseMenuItem(ChargeCycleSummaryForm cycle, string text)
        {
            MainWindow.Answering(() => MainWindow.Call(cycle, "OnGraphMenuItemClick", new MenuItem(text), EventArgs.Empty));
        }
    }
}
