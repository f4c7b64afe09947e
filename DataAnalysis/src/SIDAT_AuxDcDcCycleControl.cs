/*
 * Shows the aux DC-DC mode segments of one serial number in a read-only grid, colours each row by
 * mode and can export the visible columns to CSV. refreshCycleData fetches tuples through
 * ChargeCycleSummaryForm.PopulateAuxDcDcData, RefreshAuxDcDcCycleList folds them into rows of the
 * DataTable that initializeGridViewTables bound to the grid, and ChangeAuxDcDcCycleRowColor paints
 * the rows, again after every sort. The serialNum, newCharger and limit fields remember the last
 * request, so a repeated identical refresh does nothing. The control must sit two levels inside a
 * SplitContainer, whose second panel it collapses when there is no data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Linq;

using System.Data.SQLite;
using System.Data;

namespace DataAnalysis
{
    /// <summary>
    /// The SQLiteConnection is handed in by the caller and is only passed on to
    /// PopulateAuxDcDcData; this control neither opens nor closes it.
    /// </summary>
    public class SIDAT_AuxDcDcCycleControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Describes one grid column; initializeGridViewTables turns each entry into a DataColumn
        /// of the given name and type.
        /// </summary>
        private struct ColumnAttribute {
            public String name;
            public String headerText;
            public Type type;
            public DataGridViewAutoSizeColumnMode autoSizeMode;
            public Boolean visibility;

            public ColumnAttribute(String name, String headerText, Type type, DataGridViewAutoSizeColumnMode autoSizeMode, Boolean visibility) {
                this.name = name;
                this.headerText = headerText;
                this.type = type;
                this.autoSizeMode = autoSizeMode;
                this.visibility = visibility;
            }
        }
        private COBSRecordParser.DataRecordMetaData sDataRecordMetaData;
        private SQLiteConnection cnn;
        private Boolean dev;
        private DataColumnCollection Columns;
        private int CIdColIdx, CycleBeginTimeColIdx;
        private List<int> queryToDisplayColumnLookup;
        /// <summary>
        /// Stays null until a serial number is passed in; while null, the overload without a serial
        /// number does nothing.
        /// </summary>
        public string serialNum;
        private bool newCharger;
        private int limit;

        /// <summary>
        /// InitializeComponent must run first because the grid it creates is used by the next
        /// lines, and the columns must exist before any refresh casts DataSource to DataTable.
        /// </summary>
        public SIDAT_AuxDcDcCycleControl(SQLiteConnection connection, Boolean isDevMode)
        {
            InitializeComponent();
            GridColumnBinding.Attach(mAuxDcDcCycleSummaryListDataGridView);
            sDataRecordMetaData = SIDAT_MainForm.sDataRecordMetaData;
            cnn = connection;
            dev = isDevMode;
            serialNum = null;
            initializeGridViewTables();
        }

        /// <summary>
        /// This passes the stored serial number back in, so it only re-fetches when newCharger or
        /// limit differ from the stored values.
        /// </summary>
        public void refreshCycleData(bool newCharger , int limit)
        {
            //fetches the aux dc-dc cycle records for the current serial number
            if (serialNum != null)
            {
                refreshCycleData(serialNum, newCharger, limit);
            }
        }

        public void refreshCycleData(string serialNum , bool newCharger , int limit)
        {
            // The fields act as a cache key. On the first call serialNum is null, so any non-null
            // serial triggers a fetch. Of the three values only serialNum reaches the query; a
            // change in newCharger or limit still forces a re-fetch.
            if (this.serialNum != serialNum || this.newCharger != newCharger || this.limit != limit)
            {

                this.serialNum = serialNum;
                this.newCharger = newCharger;
                this.limit = limit;

                List<Tuple<double, string, string, string, string, string>> auxDcDcModeGraph = new List<Tuple<double, string, string, string, string, string>>();

                // The list is filled in place, and the range 0 to double.MaxValue asks for all
                // records of the serial number.
                ChargeCycleSummaryForm.PopulateAuxDcDcData(cnn , serialNum , 0 , double.MaxValue , auxDcDcModeGraph);

                // The casts require the grandparent to be a SplitContainer; an empty result hides
                // its second panel instead of showing an empty grid.
                if (auxDcDcModeGraph.Count == 0)
                {
                    ((SplitContainer)this.Parent.Parent).Panel2Collapsed = true;
                }
                else
                {
                    // The rows must exist before they can be coloured, so the list is rebuilt
                    // first.
                    RefreshAuxDcDcCycleList(auxDcDcModeGraph);
                    ChangeAuxDcDcCycleRowColor();
                    ((SplitContainer)this.Parent.Parent).Panel2Collapsed = false;
                }
                // Clears the selection the grid makes after the reload, so no row appears picked.
                mAuxDcDcCycleSummaryListDataGridView.ClearSelection();


            }
        }


        private void initializeGridViewTables()
        {
            //create the columns
            List<ColumnAttribute> columns = new List<ColumnAttribute>
            {
                new ColumnAttribute("Start", "Start", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true),
                new ColumnAttribute("End", "End", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true),
                new ColumnAttribute("Mode", "Mode", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true),
                new ColumnAttribute("ElapsedTm", "ElapsedTm", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true),
                new ColumnAttribute("AccumWh", "AccumWh", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true),
                new ColumnAttribute("Start Reason", "Start Reason", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true),
                new ColumnAttribute("Stop Reason", "Stop Reason", typeof(String), DataGridViewAutoSizeColumnMode.DisplayedCells, true)
            };
            //set up the data table
            DataTable dataTable = new System.Data.DataTable();
            // Binding the empty table first lets the grid generate a column as each DataColumn is
            // added. The list order fixes the indices used elsewhere: 0 Start, 1 End, 2 Mode.
            mAuxDcDcCycleSummaryListDataGridView.DataSource = dataTable;

            foreach(ColumnAttribute column in columns)
            {
                DataColumn tempColumn = new DataColumn(column.name, column.type);
                tempColumn.AllowDBNull = true;
                dataTable.Columns.Add(tempColumn);
            }
        }
        /// <summary>
        /// Returns the pixel width, in the default font, of the longest space-separated word plus
        /// two spaces. For "Start Reason" the words are Start (5) and Reason (6), so "Reason  " is
        /// measured; with equal lengths the first word is kept because the test is strict.
        /// </summary>
        private int getColWidth(string colName)
        {
            string[] headerWords = colName.Split(' ');
            string widestWord = "";
            if (headerWords.Length != 0)
                widestWord = headerWords.First();

            foreach (string word in headerWords)
            {
                if (word.Length > widestWord.Length)
                    widestWord = word;
            }

            //making sure that no scrollbar is created
            return TextRenderer.MeasureText(widestWord + "  ", Control.DefaultFont).Width;
        }

        /// <summary>
        /// Item1 is a time, Item2 a mode and Items 3 to 6 fill ElapsedTm, AccumWh, Start Reason and
        /// Stop Reason. A tuple with an empty mode is an end marker. For (10,"ACI"), (20,"DCI"),
        /// (35,"") the rows become ACI 10 to 20 and DCI 20 to 35; a repeated mode adds a new row
        /// and leaves the previous End blank.
        /// </summary>
        private void RefreshAuxDcDcCycleList(List<Tuple<double, string, string, string, string, string>> auxDcDcModeGraph)
        {
            //clear all rows is the same as clear all entries
            ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Clear();

            foreach(Tuple<double, string, string, string, string, string> modeGraph in auxDcDcModeGraph)
            {
                // The array is filled by position, so its order must match the column order set in
                // initializeGridViewTables.
                string[] row = new string[mAuxDcDcCycleSummaryListDataGridView.ColumnCount];

                // An end marker writes its time into End of the last row, replacing any value
                // there; with no rows yet it is dropped.
                if(modeGraph.Item2 == "")
                {
                    if(((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Count > 0)
                    {
                        ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows[((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Count - 1][1] = Convert.ToString(modeGraph.Item1);
                    }
                }
                else
                {
                    // A new mode closes the last row with this tuple's time, but only if that row
                    // still has a blank End, so an End set by a marker is kept.
                    if(((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Count > 0 && ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows[((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Count - 1][2].ToString() != modeGraph.Item2 && ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows[((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Count - 1][1].ToString() == "")
                    {
                        ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows[((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Count - 1][1] = Convert.ToString(modeGraph.Item1);
                    }
                    row[0] = modeGraph.Item1.ToString();
                    // End stays blank until a later tuple or marker closes this row.
                    row[1] = "";
                    row[2] = modeGraph.Item2;
                    row[3] = modeGraph.Item3;
                    row[4] = modeGraph.Item4;
                    row[5] = modeGraph.Item5;
                    row[6] = modeGraph.Item6;
                    ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Rows.Add(row);
                }
            }

            // Columns are sized to their headers, not to the cell contents.
            mAuxDcDcCycleSummaryListDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
        }


        private void mAuxDcDcCycleSummaryListDataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
        }

        /// <summary>
        /// Each row is first reset to black on white, so a row whose mode changed loses its old
        /// colours. ACI gives black on green-yellow and DCI white on blue. The Mode value is read
        /// from the formatted cell text.
        /// </summary>
        private void ChangeAuxDcDcCycleRowColor()
        {
            foreach (DataGridViewRow row in mAuxDcDcCycleSummaryListDataGridView.Rows)
            {
                string modeType = row.Cells[2].FormattedValue.ToString();
                row.DefaultCellStyle.ForeColor = Color.Black;
                row.DefaultCellStyle.BackColor = Color.White;
                if (modeType == "ACI")
                {
                    row.DefaultCellStyle.ForeColor = Color.Black;
                    row.DefaultCellStyle.BackColor = Color.GreenYellow;
                }
                else if (modeType == "DCI")
                {
                    row.DefaultCellStyle.ForeColor = Color.White;
                    row.DefaultCellStyle.BackColor = Color.Blue;
                }
            }
            mAuxDcDcCycleSummaryListDataGridView.ClearSelection();
            mAuxDcDcCycleSummaryListDataGridView.ResumeLayout();
        }

        /// <summary>
        /// Nothing happens unless a table is bound. Columns follow DataTable order, not the order
        /// the user may have dragged them into, and only visible ones are written.
        /// </summary>
        public void ExportCycleTable()
        {
            List<String> columnOrder = new List<string>();
            if (mAuxDcDcCycleSummaryListDataGridView.DataSource != null)
            {
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Title = "Export Aux DcDc Cycle Table";
                saveFile.FileName = "AuxDcDcCycles.csv";
                saveFile.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
                if (saveFile.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter outFile = new StreamWriter(saveFile.FileName))
                        {
                            string header = "";
                            for (int i = 0; i < ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Columns.Count; i++)
                            {
                                string columnName = ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).Columns[i].ColumnName;
                                if (mAuxDcDcCycleSummaryListDataGridView.Columns[columnName].Visible)
                                {
                                    columnOrder.Add(columnName);
                                    header += columnName + ",";
                                }
                            }
                            // Drops the trailing comma. With no visible column LastIndexOf gives
                            // -1, Substring throws, and the catch below reports it.
                            header = header.Substring(0, header.LastIndexOf(","));
                            outFile.WriteLine(header);

                            // DefaultView carries the sort set by clicking a grid header, so rows
                            // are written in the order shown on screen.
                            foreach (DataRow row in ((DataTable)mAuxDcDcCycleSummaryListDataGridView.DataSource).DefaultView.ToTable().Rows)
                            {
                                string wRow = "";
                                foreach (string cName in columnOrder)
                                {
                                    string cValue = row[cName].ToString();
                                    wRow += cValue;
                                    wRow += ",";
                                }
                                wRow = wRow.Substring(0, wRow.LastIndexOf(","));
                                outFile.WriteLine(wRow);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        // Any failure to open or write the file ends in this message box instead
                        // of an exception.
                        MessageBox.Show("Error: Could not write file from disk. Original error: " + er.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Row styles belong to grid rows, so they are applied again once the grid has reordered
        /// its rows.
        /// </summary>
        private void mAuxDcDcCycleSummaryListDataGridView_Sorted(object sender, EventArgs e)
        {
            ChangeAuxDcDcCycleRowColor();
        }

        /// <summary>
        /// A click on empty grid space, outside any cell or header, clears the selection.
        /// </summary>
        private void mAuxDcDcCycleSummaryListDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            DataGridView.HitTestInfo hitTest = grid.HitTest(e.X, e.Y);
            if (hitTest.Type == DataGridViewHitTestType.None)
            {
                grid.ClearSelection();
            }
        }

        private void AuxDcDcCycleControl_Load(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Double-clicking a header fits that column to its contents.
        /// </summary>
        private void mAuxDcDcCycleSummaryListDataGridView_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            grid.AutoResizeColumn(e.ColumnIndex);
        }

        /// <summary>
        /// When the form is maximized, every non-frozen column fills the width. Otherwise, the
        /// first resize after that switches every non-frozen column from Fill to fixed widths
        /// fitted to the headers. A later resize finds a column already set to None, stops and
        /// keeps the current widths.
        /// </summary>
        private void mAuxDcDcCycleSummaryListDataGridView_SizeChanged(object sender, EventArgs e)
        {
            if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
            {
                foreach (DataGridViewColumn c in mAuxDcDcCycleSummaryListDataGridView.Columns)
                {
                    if (!c.Frozen)
                    {
                        c.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    }
                }
            }
            else
            {
                bool changeToAuto = true;
                foreach (DataGridViewColumn c in mAuxDcDcCycleSummaryListDataGridView.Columns)
                {
                    if (!c.Frozen)
                    {
                        if (c.AutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                        {
                            changeToAuto = false;
                            break;
                        }
                        else
                        {
                            c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        }
                    }
                }
                if (changeToAuto)
                {
                    mAuxDcDcCycleSummaryListDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets the base class release the
        /// grid and panel.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mAuxDcDcCycleSummaryListDataGridView = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.mAuxDcDcCycleSummaryListDataGridView)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mAuxDcDcCycleSummaryListDataGridView
            // 
            this.mAuxDcDcCycleSummaryListDataGridView.AllowUserToAddRows = false;
            this.mAuxDcDcCycleSummaryListDataGridView.AllowUserToDeleteRows = false;
            this.mAuxDcDcCycleSummaryListDataGridView.AllowUserToOrderColumns = true;
            this.mAuxDcDcCycleSummaryListDataGridView.AllowUserToResizeRows = false;
            this.mAuxDcDcCycleSummaryListDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mAuxDcDcCycleSummaryListDataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.mAuxDcDcCycleSummaryListDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.mAuxDcDcCycleSummaryListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.mAuxDcDcCycleSummaryListDataGridView.DefaultCellStyle = dataGridViewCellStyle8;
            this.mAuxDcDcCycleSummaryListDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mAuxDcDcCycleSummaryListDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.mAuxDcDcCycleSummaryListDataGridView.Location = new System.Drawing.Point(0, 0);
            this.mAuxDcDcCycleSummaryListDataGridView.Margin = new System.Windows.Forms.Padding(0);
            this.mAuxDcDcCycleSummaryListDataGridView.MultiSelect = false;
            this.mAuxDcDcCycleSummaryListDataGridView.Name = "mAuxDcDcCycleSummaryListDataGridView";
            this.mAuxDcDcCycleSummaryListDataGridView.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.mAuxDcDcCycleSummaryListDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.mAuxDcDcCycleSummaryListDataGridView.RowHeadersVisible = false;
            this.mAuxDcDcCycleSummaryListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mAuxDcDcCycleSummaryListDataGridView.Size = new System.Drawing.Size(800, 614);
            this.mAuxDcDcCycleSummaryListDataGridView.TabIndex = 0;
            this.mAuxDcDcCycleSummaryListDataGridView.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.mAuxDcDcCycleSummaryListDataGridView_CellToolTipTextNeeded);
            this.mAuxDcDcCycleSummaryListDataGridView.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.mAuxDcDcCycleSummaryListDataGridView_ColumnHeaderMouseDoubleClick);
            this.mAuxDcDcCycleSummaryListDataGridView.Sorted += new System.EventHandler(this.mAuxDcDcCycleSummaryListDataGridView_Sorted);
            this.mAuxDcDcCycleSummaryListDataGridView.SizeChanged += new System.EventHandler(this.mAuxDcDcCycleSummaryListDataGridView_SizeChanged);
            this.mAuxDcDcCycleSummaryListDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mAuxDcDcCycleSummaryListDataGridView_MouseDown);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.mAuxDcDcCycleSummaryListDataGridView, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 614);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // SIDAT_AuxDcDcCycleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SIDAT_AuxDcDcCycleControl";
            this.Size = new System.Drawing.Size(800, 614);
            this.Load += new System.EventHandler(this.AuxDcDcCycleControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mAuxDcDcCycleSummaryListDataGridView)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private System.Windows.Forms.DataGridView mAuxDcDcCycleSummaryListDataGridView;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
