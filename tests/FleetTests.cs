using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataAnalysis;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>
    /// The left pane of the main window: fleets, the charger list and its menus, on the imported
    /// sample (SN10001 and SN10002, 4 cycles each, both in Unsorted).
    /// </summary>
    public class FleetTests
    {
        [Fact]
        public void FleetsAreAddedRenamedAndDeletedAndTheirChargersGoBackToUnsorted()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                form.AddFleet("Depot");
                DropOnFleet(form, "SN10001", "Depot");
                // A dropped file names no charger, and no charger moves.
                DropOnFleet(form, new DataObject(DataFormats.FileDrop, new[] { TestFiles.CanFile }), "Unsorted");
                Assert.Equal("Depot", FleetOf("SN10001"));
                // SN10002 is in two fleets: a charger's fleet text may list several.
                using (SQLiteCommand command = new SQLiteCommand("UPDATE Charger SET FleetName = @fleets WHERE SerialNum = 'SN10002'", DataAnalysisMainForm.cnn))
                {
                    command.Parameters.AddWithValue("@fleets", "Unsorted,Depot");
                    command.ExecuteNonQuery();
                }
                form.RenameFleet("Depot", "Yard");
                Assert.Equal(new[] { "Unsorted", "Archived", "Yard" }, Fleets(form));
                Assert.Equal("Yard", FleetOf("SN10001"));
                Assert.Equal("Unsorted,Yard", FleetOf("SN10002"));

                // The default fleets are refused, and the list is left as it was.
                Fleet(form).SelectedIndex = 0;
                List<string> messages = MainWindow.Answering(() => MainWindow.Call(form, "OnRenameSelectedFleetClick", null, EventArgs.Empty));
                messages.AddRange(MainWindow.Answering(() => MainWindow.Call(form, "OnDeleteSelectedFleetClick", null, EventArgs.Empty)));
                Assert.Equal(2, messages.Count);
                Assert.All(messages, m => Assert.Contains("cannot be renamed", m));

                Fleet(form).SelectedIndex = 2;
                messages = MainWindow.Answering(() => MainWindow.Call(form, "OnDeleteSelectedFleetClick", null, EventArgs.Empty));
                Assert.Contains("Fleet Yard is about to be deleted", messages.Single());
                Assert.Equal(new[] { "Unsorted", "Archived" }, Fleets(form));
                Assert.Equal("Unsorted", FleetOf("SN10001"));
                Assert.Equal("Unsorted", FleetOf("SN10002"));
                Assert.Equal(0L, TestFiles.Scalar(DataAnalysisMainForm.cnn, "SELECT COUNT(*) FROM Fleet WHERE Name = 'Yard'"));
            }
        }

        [Fact]
        public void FleetDialogsRefuseAnEmptyOrExistingName()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                AddFleetForm add = MainWindow.Get<AddFleetForm>(form, "addFleetForm");
                List<string> messages = new List<string>();
                foreach (string name in new[] { " ", "Archived" })
                {
                    MainWindow.Get<TextBox>(add, "nameTextBox").Text = name;
                    messages.AddRange(MainWindow.Answering(() => MainWindow.Call(add, "okButton_Click", null, EventArgs.Empty)));
                }
                RenameFleetForm rename = MainWindow.Get<RenameFleetForm>(form, "renameFleetForm");
                rename.oldFleetName = "Archived";
                MainWindow.Get<TextBox>(rename, "nameTextBox").Text = "";
                messages.AddRange(MainWindow.Answering(() => MainWindow.Call(rename, "okButton_Click", null, EventArgs.Empty)));

                Assert.Equal(3, messages.Count);
                Assert.Contains("Enter a fleet name", messages[0]);
                Assert.Contains("Fleet Archived already exists", messages[1]);
                Assert.Contains("Enter a fleet name", messages[2]);
                Assert.Equal(new[] { "Unsorted", "Archived" }, Fleets(form));
                Assert.Equal(2L, TestFiles.Scalar(DataAnalysisMainForm.cnn, "SELECT COUNT(*) FROM Fleet"));
            }
        }

        [Fact]
        public void ChargersMovedByDragAndByAssignStayInTheirFleetAfterARestart()
        {
            DataAnalysisMainForm form = MainWindow.Open();
            MainWindow.Import(form, "USB", TestFiles.SampleFolder);
            form.AddFleet("Depot");
            DropOnFleet(form, "SN10001", "Depot");
            Assert.Equal("Depot", FleetOf("SN10001"));

            // Both chargers are bold and checked after the import. Checked ones go to Archived,
            // then the bolded ones to a new fleet typed into the dialog.
            MainWindow.Answering(() => MainWindow.Call(form, "OnAssignCheckedChargersToFleetClick", null, EventArgs.Empty), dialog => Assign(dialog, "Archived"));
            Assert.Equal("Archived", FleetOf("SN10001"));
            Assert.Equal("Archived", FleetOf("SN10002"));
            MainWindow.Answering(() => MainWindow.Call(form, "OnAssignBoldedChargersToFleetClick", null, EventArgs.Empty), dialog => Assign(dialog, "Yard"));
            form.Close();

            using (DataAnalysisMainForm second = new DataAnalysisMainForm(false, "dev"))
            {
                second.Show();
                Application.DoEvents();
                Assert.Equal(new[] { "Unsorted", "Archived", "Depot", "Yard" }, Fleets(second));
                Dictionary<string, List<string>> fleetToSerialNums = MainWindow.Get<Dictionary<string, List<string>>>(second, "FleetToSerialNumList");
                Assert.Equal(new[] { "SN10001", "SN10002" }, fleetToSerialNums["Yard"].OrderBy(s => s).ToArray());
                Assert.Equal(new[] { "Yard" }, fleetToSerialNums.Keys.ToArray());
            }
        }

        [Fact]
        public void FleetChecksAndChargerMenusChooseWhichChargersTheTablesShow()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Call(form, "OnHideAllChargerClick", null, EventArgs.Empty);
                Assert.Empty(CheckedChargers(form));
                Assert.Equal(0, ShownCycles(form));

                // A click on a charger's row checks it, and the tables follow.
                ClickRow(form, Charger(form), "ChargerListBox_MouseUp", "SN10002");
                Assert.Equal(new[] { "SN10002" }, CheckedChargers(form));
                Assert.Equal(4, ShownCycles(form));

                MainWindow.Call(form, "OnCheckOnlyThisChargerClick", new MenuItem("Check Only SN10001"), EventArgs.Empty);
                Assert.Equal(new[] { "SN10001" }, CheckedChargers(form));
                Assert.Equal(4, ShownCycles(form));

                MainWindow.Get<TextBox>(form, "FilterTextbox").Text = "^sn1000[2-9]$";
                Assert.Equal(new[] { "SN10002" }, Charger(form).SelectedItems.Cast<string>().ToArray());
                // A box left empty shows its placeholder, which filters nothing.
                MainWindow.Get<TextBox>(form, "FilterTextbox").Text = "";
                MainWindow.Call(form, "FilterTextbox_LostFocus", null, EventArgs.Empty);
                Assert.Equal(new[] { "SN10002" }, Charger(form).SelectedItems.Cast<string>().ToArray());
                MainWindow.Call(form, "OnCheckAllHighlightedChargerClick", null, EventArgs.Empty);
                Assert.Equal(8, ShownCycles(form));

                MainWindow.Call(form, "OnHideAllChargerClick", null, EventArgs.Empty);
                MainWindow.Call(form, "OnCheckAllBoldChargerClick", null, EventArgs.Empty);
                Assert.Equal(8, ShownCycles(form));

                // A fleet's name may hold spaces.
                form.AddFleet("North Yard");
                DropOnFleet(form, "SN10001", "North Yard");
                MainWindow.Call(form, "OnHideAllChargerClick", null, EventArgs.Empty);
                MainWindow.Call(form, "OnCheckAllChargersInThisFleetClick", new MenuItem("Check All Chargers in North Yard"), EventArgs.Empty);
                Assert.Equal(new[] { "SN10001" }, CheckedChargers(form));

                // A click on a fleet's row hides its chargers and stores the choice.
                ClickRow(form, Fleet(form), "FleetListBox_MouseUp", "North Yard");
                Assert.Equal(new[] { "SN10002" }, Charger(form).Items.Cast<string>().ToArray());
                Assert.Equal(0, ShownCycles(form));
                Assert.Equal("False", TestFiles.Scalar(DataAnalysisMainForm.cnn, "SELECT Checked FROM Fleet WHERE Name = 'North Yard'"));
            }
        }

        [Fact]
        public void HideExistingListsOnlyTheChargersOfTheLastImport()
        {
            DataAnalysisMainForm form = MainWindow.Open();
            MainWindow.Import(form, "USB", TestFiles.SampleFolder);
            MainWindow.Import(form, "CAN", TestFiles.CanFile);
            form.Close();

            using (DataAnalysisMainForm second = new DataAnalysisMainForm(false, "dev"))
            {
                second.Show();
                Application.DoEvents();
                Assert.Equal(3, Charger(second).Items.Count);
                // As a click sets it: through CheckState, whose change the window listens to.
                MainWindow.Get<CheckBox>(second, "HideExistCheckBox").CheckState = CheckState.Checked;
                Assert.Equal(new[] { "SN10003" }, Charger(second).Items.Cast<string>().ToArray());
            }
        }

        [Fact]
        public void DeletedChargerLeavesTheDbAndTheLists()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                MainWindow.Import(form, "USB", TestFiles.SampleFolder);
                MainWindow.Call(form, "OnHideAllChargerClick", null, EventArgs.Empty);
                List<string> messages = MainWindow.Answering(() => MainWindow.Call(form, "OnDeleteSelectedChargerClick", null, EventArgs.Empty));
                Assert.Contains("Check at least one charger to delete", messages.Single());
                Assert.Equal(2L, TestFiles.Scalar(DataAnalysisMainForm.cnn, "SELECT COUNT(*) FROM Charger"));

                MainWindow.Call(form, "OnCheckOnlyThisChargerClick", new MenuItem("Check Only SN10001"), EventArgs.Empty);
                messages = MainWindow.Answering(() => MainWindow.Call(form, "OnDeleteSelectedChargerClick", null, EventArgs.Empty));
                Assert.Contains("SN10001", messages.Single());
                Assert.Equal("SN10002", TestFiles.Scalar(DataAnalysisMainForm.cnn, "SELECT group_concat(SerialNum) FROM Charger"));
                Assert.Equal(4L, TestFiles.Scalar(DataAnalysisMainForm.cnn, "SELECT COUNT(*) FROM ChargeCycleSummary"));
                Assert.Equal(new[] { "SN10002" }, Charger(form).Items.Cast<string>().ToArray());

                MainWindow.Call(form, "OnDisplayAllChargerClick", null, EventArgs.Empty);
                foreach (string grid in new[] { "mChargerCycleSummaryListDataGridView", "ChargerSummaryDataGridView", "AuxDcDcModeDataGridView" })
                {
                    DataView shown = ((DataTable)MainWindow.Get<DataGridView>(form, grid).DataSource).DefaultView;
                    Assert.True(shown.Count > 0, grid);
                    Assert.All(shown.Cast<DataRowView>(), row => Assert.Equal("SN10002", row["SerialNum"]));
                }
            }
        }

        [Fact]
        public void FilterPaneCollapsesAndComesBack()
        {
            using (DataAnalysisMainForm form = MainWindow.Open())
            {
                SplitContainer split = MainWindow.Get<SplitContainer>(form, "mainSplitContainer");
                MainWindow.Call(form, "HideFilterBtn_Click", null, EventArgs.Empty);
                Assert.True(split.Panel1Collapsed);
                MainWindow.Call(form, "HideFilterBtn_Click", null, EventArgs.Empty);
                Assert.False(split.Panel1Collapsed);
            }
        }

        static ListBox Fleet(DataAnalysisMainForm form)
        {
            return MainWindow.Get<ListBox>(form, "FleetListBox");
        }

        static ListBox Charger(DataAnalysisMainForm form)
        {
            return MainWindow.Get<ListBox>(form, "ChargerListBox");
        }

        static string[] Fleets(DataAnalysisMainForm form)
        {
            return Fleet(form).Items.Cast<string>().ToArray();
        }

        static object FleetOf(string serialNum)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT FleetName FROM Charger WHERE SerialNum = @serialNum", DataAnalysisMainForm.cnn))
            {
                command.Parameters.AddWithValue("@serialNum", serialNum);
                return command.ExecuteScalar();
            }
        }

        static string[] CheckedChargers(DataAnalysisMainForm form)
        {
            ListBox list = Charger(form);
            return list.Items.Cast<string>().Where((item, i) => ((CheckBox)list.Controls[i]).Checked).OrderBy(s => s).ToArray();
        }

        static int ShownCycles(DataAnalysisMainForm form)
        {
            return ((DataTable)MainWindow.Get<DataGridView>(form, "mChargerCycleSummaryListDataGridView").DataSource).DefaultView.Count;
        }

        /// <summary>A left click on the text of a list row, as the list's MouseUp handler gets it.</summary>
        static void ClickRow(DataAnalysisMainForm form, ListBox list, string handler, string item)
        {
            Rectangle row = list.GetItemRectangle(list.Items.IndexOf(item));
            MainWindow.Call(form, handler, list, new MouseEventArgs(MouseButtons.Left, 1, row.X + 40, row.Y + row.Height / 2, 0));
        }

        /// <summary>The drop at the end of a drag from the charger list onto a fleet's row.</summary>
        static void DropOnFleet(DataAnalysisMainForm form, string serialNum, string fleet)
        {
            DropOnFleet(form, new DataObject(DataFormats.Text, serialNum), fleet);
        }

        static void DropOnFleet(DataAnalysisMainForm form, DataObject data, string fleet)
        {
            ListBox list = Fleet(form);
            Rectangle row = list.GetItemRectangle(list.Items.IndexOf(fleet));
            Point screen = list.PointToScreen(new Point(row.X + 40, row.Y + row.Height / 2));
            MainWindow.Call(form, "FleetListBox_DragDrop", list,
                new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        static void Assign(Form dialog, string fleet)
        {
            MainWindow.Get<ComboBox>(dialog, "fleetComboBox").Text = fleet;
            MainWindow.Call(dialog, "okButton_Click", null, EventArgs.Empty);
        }
    }
}
