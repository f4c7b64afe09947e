using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using COBSRecordParser;

namespace DataAnalysis
{
    /// <summary>
    /// Modeless window of the "Bin File Parsing" button: the user picks event-log bin files (a
    /// datlog/lifelog bin or a CAN file holding several logs) and each one is parsed to CSV beside
    /// it through InputConditioner.ParseBinFile. The main forms create one instance and Show it
    /// again and again, so closing the window only hides it.
    /// </summary>
    public class BinParseFileSelectionForm : Form
    {
        private DataRecordMetaData dataRecordMetaData;
        private string supportFolderPath;
        /// <summary>
        /// True lets the file dialog pick several bin files and parse them in one go (SIDAT);
        /// false keeps to a single file (DataAnalysis).
        /// </summary>
        private bool multiSelect;

        private BackgroundWorker parseWorker;

        private Label fileLabel;
        private ListBox fileListBox;
        private Button browseButton;
        private Button parseButton;
        private Label resultLabel;
        private TextBox resultTextBox;

        public BinParseFileSelectionForm(DataRecordMetaData dataRecordMetaData, string supportFolderPath, bool multiSelect)
        {
            InitializeComponent();
            this.dataRecordMetaData = dataRecordMetaData;
            this.supportFolderPath = supportFolderPath;
            this.multiSelect = multiSelect;
            this.fileLabel.Text = multiSelect ? "Bin files:" : "Bin file:";

            parseWorker = new BackgroundWorker();
            parseWorker.DoWork += parseWorker_DoWork;
            parseWorker.RunWorkerCompleted += parseWorker_RunWorkerCompleted;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Bin files (*.bin)|*.bin|All files (*.*)|*.*";
            dlg.Multiselect = multiSelect;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                fileListBox.Items.Clear();
                fileListBox.Items.AddRange(dlg.FileNames);
                resultTextBox.Clear();
                parseButton.Enabled = true;
            }
        }

        private void parseButton_Click(object sender, EventArgs e)
        {
            List<string> files = new List<string>();
            foreach (object item in fileListBox.Items)
            {
                string file = item.ToString();
                // ParseBinFile names its outputs by replacing ".bin" in the path. A name without a
                // lower-case ".bin" ending would give the input's own name as the CSV name and the
                // input would be overwritten.
                if (!file.EndsWith(".bin", StringComparison.Ordinal))
                {
                    MessageBox.Show(this, "The file name must end in \".bin\" (lower case):\n" + file,
                        "Bin File Parsing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                files.Add(file);
            }
            if (files.Count == 0 || parseWorker.IsBusy)
            {
                return;
            }

            parseButton.Enabled = false;
            browseButton.Enabled = false;
            resultTextBox.Text = "Parsing..." + Environment.NewLine;
            Cursor = Cursors.WaitCursor;
            parseWorker.RunWorkerAsync(files);
        }

        /// <summary>
        /// Runs on the worker thread and only builds the report text; a file that fails does not
        /// stop the others.
        /// </summary>
        private void parseWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Text.StringBuilder report = new System.Text.StringBuilder();
            foreach (string file in (List<string>)e.Argument)
            {
                report.AppendLine(Path.GetFileName(file) + ":");
                try
                {
                    foreach (string outputFile in ChargerDataHandler.InputConditioner.ParseBinFile(file, dataRecordMetaData, supportFolderPath))
                    {
                        report.AppendLine("    " + outputFile);
                    }
                }
                catch (Exception ex)
                {
                    report.AppendLine("    Error: " + ex.Message);
                }
            }
            e.Result = report.ToString();
        }

        private void parseWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The owner may have closed, and so disposed, this window while the files were parsed.
            if (IsDisposed)
            {
                return;
            }
            Cursor = Cursors.Default;
            resultTextBox.Text = (e.Error != null) ? "Error: " + e.Error.Message : (string)e.Result;
            parseButton.Enabled = fileListBox.Items.Count > 0;
            browseButton.Enabled = true;
        }

        private void BinParseFileSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The owner keeps this instance and calls Show on it again, so a close by the user
            // hides it instead of disposing it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void InitializeComponent()
        {
            this.fileLabel = new System.Windows.Forms.Label();
            this.fileListBox = new System.Windows.Forms.ListBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.parseButton = new System.Windows.Forms.Button();
            this.resultLabel = new System.Windows.Forms.Label();
            this.resultTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // fileLabel
            // 
            this.fileLabel.AutoSize = true;
            this.fileLabel.Location = new System.Drawing.Point(12, 12);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.TabIndex = 0;
            this.fileLabel.Text = "Bin file:";
            // 
            // fileListBox
            // 
            this.fileListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fileListBox.HorizontalScrollbar = true;
            this.fileListBox.IntegralHeight = false;
            this.fileListBox.Location = new System.Drawing.Point(12, 30);
            this.fileListBox.Name = "fileListBox";
            this.fileListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.fileListBox.Size = new System.Drawing.Size(430, 70);
            this.fileListBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Location = new System.Drawing.Point(450, 30);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(90, 25);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // parseButton
            // 
            this.parseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.parseButton.Enabled = false;
            this.parseButton.Location = new System.Drawing.Point(450, 62);
            this.parseButton.Name = "parseButton";
            this.parseButton.Size = new System.Drawing.Size(90, 25);
            this.parseButton.TabIndex = 3;
            this.parseButton.Text = "Parse to CSV";
            this.parseButton.UseVisualStyleBackColor = true;
            this.parseButton.Click += new System.EventHandler(this.parseButton_Click);
            // 
            // resultLabel
            // 
            this.resultLabel.AutoSize = true;
            this.resultLabel.Location = new System.Drawing.Point(12, 108);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.TabIndex = 4;
            this.resultLabel.Text = "Files written:";
            // 
            // resultTextBox
            // 
            this.resultTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.resultTextBox.Location = new System.Drawing.Point(12, 126);
            this.resultTextBox.Multiline = true;
            this.resultTextBox.Name = "resultTextBox";
            this.resultTextBox.ReadOnly = true;
            this.resultTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.resultTextBox.Size = new System.Drawing.Size(528, 130);
            this.resultTextBox.TabIndex = 5;
            this.resultTextBox.WordWrap = false;
            // 
            // BinParseFileSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 268);
            this.Controls.Add(this.fileLabel);
            this.Controls.Add(this.fileListBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.parseButton);
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.resultTextBox);
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "BinParseFileSelectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bin File Parsing";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BinParseFileSelectionForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
