using System;
using System.Linq;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// Modal dialog of the add-fleet button: asks for a fleet name and creates the fleet through
    /// the main form's AddFleet. The main form keeps one instance and calls ShowDialog on it each
    /// time, so the name box is cleared whenever the dialog is shown.
    /// </summary>
    public class AddFleetForm : Form
    {
        private DataAnalysisMainForm mainForm;

        private Label nameLabel;
        private TextBox nameTextBox;
        private Button okButton;
        private Button cancelButton;

        public AddFleetForm(DataAnalysisMainForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
        }

        private void AddFleetForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                nameTextBox.Clear();
                nameTextBox.Focus();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string fleetName = nameTextBox.Text.Trim();

            string error = "";
            if (fleetName == "")
            {
                error = "Enter a fleet name.";
            }
            else if (ChargerDataHandler.SQLiteDatabaseWrapper.GetFleets(DataAnalysisMainForm.cnn).Any(f => f.Item1 == fleetName))
            {
                // InsertFleet would silently do nothing, so the user is told instead.
                error = "Fleet " + fleetName + " already exists.";
            }

            if (error != "")
            {
                MessageBox.Show(this, error, "Add Fleet", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                nameTextBox.Focus();
                return;
            }

            mainForm.AddFleet(fleetName);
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
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 15);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Fleet name:";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(90, 12);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(220, 20);
            this.nameTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(154, 44);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 25);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Add";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(235, 44);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // AddFleetForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(322, 81);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddFleetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Fleet";
            this.VisibleChanged += new System.EventHandler(this.AddFleetForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
