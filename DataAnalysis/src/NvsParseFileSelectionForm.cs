using System;
using System.IO;
using System.Windows.Forms;
using COBSRecordParser;

namespace DataAnalysis
{
    /// <summary>
    /// Modeless window of the "NVS File Parsing" button: the user picks an NVS bin file
    /// (NvsRead.bin, NvsCobs.bin or a CAN file holding one) and a CSV file, and
    /// InputConditioner.ParseAndOutputNVSBinFile writes the schema version and every parameter with
    /// its value and CRC result into the CSV. The main forms create one instance and Show it again
    /// and again, so closing the window only hides it.
    /// </summary>
    public class NvsParseFileSelectionForm : Form
    {
        private DataRecordMetaData dataRecordMetaData;
        private string supportFolderPath;

        private Label inputLabel;
        private TextBox inputTextBox;
        private Button inputBrowseButton;
        private Label outputLabel;
        private TextBox outputTextBox;
        private Button outputBrowseButton;
        private Button parseButton;
        private Label statusLabel;

        public NvsParseFileSelectionForm(DataRecordMetaData dataRecordMetaData, string supportFolderPath)
        {
            InitializeComponent();
            this.dataRecordMetaData = dataRecordMetaData;
            this.supportFolderPath = supportFolderPath;
        }

        private void inputBrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Bin files (*.bin)|*.bin|All files (*.*)|*.*";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                inputTextBox.Text = dlg.FileName;
                // The CSV goes beside the input by default.
                outputTextBox.Text = Path.ChangeExtension(dlg.FileName, ".csv");
                statusLabel.Text = "";
            }
        }

        private void outputBrowseButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
            if (outputTextBox.Text != "")
            {
                dlg.FileName = outputTextBox.Text;
            }
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                outputTextBox.Text = dlg.FileName;
            }
        }

        private void parseButton_Click(object sender, EventArgs e)
        {
            string inputFile = inputTextBox.Text.Trim();
            string outputFile = outputTextBox.Text.Trim();
            if (!File.Exists(inputFile))
            {
                MessageBox.Show(this, "Select an existing NVS bin file.", "NVS File Parsing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (outputFile == "" || string.Equals(Path.GetFullPath(outputFile), Path.GetFullPath(inputFile), StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(this, "Select a CSV file other than the input file.", "NVS File Parsing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                ChargerDataHandler.InputConditioner.ParseAndOutputNVSBinFile(supportFolderPath, inputFile, outputFile, dataRecordMetaData);
                statusLabel.Text = "Written: " + outputFile;
            }
            catch (Exception ex)
            {
                statusLabel.Text = "";
                MessageBox.Show(this, "Could not parse " + inputFile + ":\n" + ex.Message, "NVS File Parsing", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void NvsParseFileSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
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
            this.inputLabel = new System.Windows.Forms.Label();
            this.inputTextBox = new System.Windows.Forms.TextBox();
            this.inputBrowseButton = new System.Windows.Forms.Button();
            this.outputLabel = new System.Windows.Forms.Label();
            this.outputTextBox = new System.Windows.Forms.TextBox();
            this.outputBrowseButton = new System.Windows.Forms.Button();
            this.parseButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // inputLabel
            // 
            this.inputLabel.AutoSize = true;
            this.inputLabel.Location = new System.Drawing.Point(12, 15);
            this.inputLabel.Name = "inputLabel";
            this.inputLabel.TabIndex = 0;
            this.inputLabel.Text = "NVS file:";
            // 
            // inputTextBox
            // 
            this.inputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.inputTextBox.Location = new System.Drawing.Point(80, 12);
            this.inputTextBox.Name = "inputTextBox";
            this.inputTextBox.Size = new System.Drawing.Size(360, 20);
            this.inputTextBox.TabIndex = 1;
            // 
            // inputBrowseButton
            // 
            this.inputBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.inputBrowseButton.Location = new System.Drawing.Point(448, 10);
            this.inputBrowseButton.Name = "inputBrowseButton";
            this.inputBrowseButton.Size = new System.Drawing.Size(90, 25);
            this.inputBrowseButton.TabIndex = 2;
            this.inputBrowseButton.Text = "Browse...";
            this.inputBrowseButton.UseVisualStyleBackColor = true;
            this.inputBrowseButton.Click += new System.EventHandler(this.inputBrowseButton_Click);
            // 
            // outputLabel
            // 
            this.outputLabel.AutoSize = true;
            this.outputLabel.Location = new System.Drawing.Point(12, 47);
            this.outputLabel.Name = "outputLabel";
            this.outputLabel.TabIndex = 3;
            this.outputLabel.Text = "CSV file:";
            // 
            // outputTextBox
            // 
            this.outputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.outputTextBox.Location = new System.Drawing.Point(80, 44);
            this.outputTextBox.Name = "outputTextBox";
            this.outputTextBox.Size = new System.Drawing.Size(360, 20);
            this.outputTextBox.TabIndex = 4;
            // 
            // outputBrowseButton
            // 
            this.outputBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.outputBrowseButton.Location = new System.Drawing.Point(448, 42);
            this.outputBrowseButton.Name = "outputBrowseButton";
            this.outputBrowseButton.Size = new System.Drawing.Size(90, 25);
            this.outputBrowseButton.TabIndex = 5;
            this.outputBrowseButton.Text = "Save As...";
            this.outputBrowseButton.UseVisualStyleBackColor = true;
            this.outputBrowseButton.Click += new System.EventHandler(this.outputBrowseButton_Click);
            // 
            // parseButton
            // 
            this.parseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.parseButton.Location = new System.Drawing.Point(448, 76);
            this.parseButton.Name = "parseButton";
            this.parseButton.Size = new System.Drawing.Size(90, 25);
            this.parseButton.TabIndex = 6;
            this.parseButton.Text = "Parse to CSV";
            this.parseButton.UseVisualStyleBackColor = true;
            this.parseButton.Click += new System.EventHandler(this.parseButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 81);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(428, 18);
            this.statusLabel.TabIndex = 7;
            // 
            // NvsParseFileSelectionForm
            // 
            this.AcceptButton = this.parseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 112);
            this.Controls.Add(this.inputLabel);
            this.Controls.Add(this.inputTextBox);
            this.Controls.Add(this.inputBrowseButton);
            this.Controls.Add(this.outputLabel);
            this.Controls.Add(this.outputTextBox);
            this.Controls.Add(this.outputBrowseButton);
            this.Controls.Add(this.parseButton);
            this.Controls.Add(this.statusLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximumSize = new System.Drawing.Size(2000, 150);
            this.MinimumSize = new System.Drawing.Size(400, 150);
            this.Name = "NvsParseFileSelectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NVS File Parsing";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NvsParseFileSelectionForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
