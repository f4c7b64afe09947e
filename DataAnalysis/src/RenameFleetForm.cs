using System;
using System.Linq;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// Modal dialog of "Rename fleet": the caller sets oldFleetName, then ShowDialog asks for the
    /// new name and renames through the main form's RenameFleet. The main form keeps one instance,
    /// so the name box is refilled with oldFleetName whenever the dialog is shown.
    /// </summary>
    public class RenameFleetForm : Form
    {
        /// <summary>
        /// The fleet to rename; set by the caller before ShowDialog.
        /// </summary>
        public string oldFleetName = "";

        private DataAnalysisMainForm mainForm;

        private Label nameLabel;
        private TextBox nameTextBox;
        private Button okButton;
        private Button cancelButton;

        public RenameFleetForm(DataAnalysisMainForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
        }

        private void RenameFleetForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                nameLabel.Text = "New name for fleet " + oldFleetName + ":";
                nameTextBox.Text = oldFleetName;
                nameTextBox.SelectAll();
                nameTextBox.Focus();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string newFleetName = nameTextBox.Text.Trim();

            if (newFleetName == "")
            {
                MessageBox.Show(this, "Enter a fleet name.", "Rename Fleet", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                nameTextBox.Focus();
                return;
            }

            if (newFleetName == oldFleetName)
            {
                // Nothing to rename.
                DialogResult = DialogResult.Cancel;
                return;
            }

            // Renaming to a fleet that exists merges the two (SQLiteDatabaseWrapper.UpdateFleet
            // moves the chargers and drops the old fleet), so the user confirms that first.
            if (ChargerDataHandler.SQLiteDatabaseWrapper.GetFleets(DataAnalysisMainForm.cnn).Any(f => f.Item1 == newFleetName))
            {
                string message = "Fleet " + newFleetName + " already exists. The chargers of fleet " + oldFleetName
                    + " will be moved into it and fleet " + oldFleetName + " will be removed. Press the 'OK' button to confirm.";
                if (MessageBox.Show(this, message, "Rename Fleet", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    nameTextBox.Focus();
                    return;
                }
            }

            mainForm.RenameFleet(oldFleetName, newFleetName);
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoEllipsis = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 9);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(298, 18);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "New name:";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(12, 30);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(298, 20);
            this.nameTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(154, 60);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 25);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Rename";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(235, 60);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // RenameFleetForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(322, 97);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameFleetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rename Fleet";
            this.VisibleChanged += new System.EventHandler(this.RenameFleetForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
