using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// Modal dialog that moves the given chargers to one fleet. The user picks a fleet from the
    /// list, or types a new name, which is created through the main form's AddFleet. On OK every
    /// charger is stored in the database under that fleet and newFleet holds its name; the caller
    /// then moves its record of newly imported chargers and reloads the lists. On cancel newFleet
    /// stays "".
    /// </summary>
    public class FleetAssignForm : Form
    {
        /// <summary>
        /// The fleet the chargers were assigned to, or "" when the dialog was cancelled.
        /// </summary>
        public string newFleet = "";

        private List<string> fleets;
        private List<string> serialNums;
        private DataAnalysisMainForm mainForm;

        private Label chargerLabel;
        private ListBox chargerListBox;
        private Label fleetLabel;
        private ComboBox fleetComboBox;
        private Button okButton;
        private Button cancelButton;

        public FleetAssignForm(List<string> fleets, List<string> serialNums, DataAnalysisMainForm mainForm)
        {
            InitializeComponent();
            this.fleets = fleets;
            this.serialNums = serialNums;
            this.mainForm = mainForm;

            chargerLabel.Text = "Chargers to assign (" + serialNums.Count + "):";
            chargerListBox.Items.AddRange(serialNums.ToArray());
            fleetComboBox.Items.AddRange(fleets.ToArray());
            okButton.Enabled = serialNums.Count > 0;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string fleetName = fleetComboBox.Text.Trim();

            if (fleetName == "")
            {
                MessageBox.Show(this, "Select or enter a fleet.", "Assign to Fleet", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                fleetComboBox.Focus();
                return;
            }

            // A typed name that is not a fleet yet is created first.
            if (!fleets.Contains(fleetName))
            {
                mainForm.AddFleet(fleetName);
            }

            foreach (string serialNum in serialNums)
            {
                ChargerDataHandler.SQLiteDatabaseWrapper.UpdateCharger(DataAnalysisMainForm.cnn, serialNum, fleetName);
            }

            newFleet = fleetName;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.chargerLabel = new System.Windows.Forms.Label();
            this.chargerListBox = new System.Windows.Forms.ListBox();
            this.fleetLabel = new System.Windows.Forms.Label();
            this.fleetComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chargerLabel
            // 
            this.chargerLabel.AutoSize = true;
            this.chargerLabel.Location = new System.Drawing.Point(12, 9);
            this.chargerLabel.Name = "chargerLabel";
            this.chargerLabel.TabIndex = 0;
            this.chargerLabel.Text = "Chargers to assign:";
            // 
            // chargerListBox
            // 
            this.chargerListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.chargerListBox.IntegralHeight = false;
            this.chargerListBox.Location = new System.Drawing.Point(12, 27);
            this.chargerListBox.Name = "chargerListBox";
            this.chargerListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.chargerListBox.Size = new System.Drawing.Size(298, 150);
            this.chargerListBox.TabIndex = 1;
            // 
            // fleetLabel
            // 
            this.fleetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fleetLabel.AutoSize = true;
            this.fleetLabel.Location = new System.Drawing.Point(12, 190);
            this.fleetLabel.Name = "fleetLabel";
            this.fleetLabel.TabIndex = 2;
            this.fleetLabel.Text = "Fleet:";
            // 
            // fleetComboBox
            // 
            this.fleetComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fleetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.fleetComboBox.Location = new System.Drawing.Point(60, 187);
            this.fleetComboBox.Name = "fleetComboBox";
            this.fleetComboBox.Size = new System.Drawing.Size(250, 21);
            this.fleetComboBox.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(154, 220);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 25);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "Assign";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(235, 220);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // FleetAssignForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(322, 257);
            this.Controls.Add(this.chargerLabel);
            this.Controls.Add(this.chargerListBox);
            this.Controls.Add(this.fleetLabel);
            this.Controls.Add(this.fleetComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 220);
            this.Name = "FleetAssignForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assign to Fleet";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
