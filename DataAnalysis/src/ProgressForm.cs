using System;
using System.Windows.Forms;

namespace DataAnalysis
{
    /// <summary>
    /// Small modeless window that shows how far an import has got. The main forms create it,
    /// Show it when the first percentage arrives, feed it through SetPercentage and Close it when
    /// the import is done. A closed form is disposed, so the callers make a new one for the next
    /// import.
    /// </summary>
    public class ProgressForm : Form
    {
        private ProgressBar progressBar;

        public ProgressForm()
        {
            InitializeComponent();
            SetPercentage(0);
        }

        /// <summary>
        /// Shows the given percentage, 0 to 100. Must be called on the UI thread; the callers
        /// re-post their worker-thread calls through Invoke.
        /// </summary>
        public void SetPercentage(int percentage)
        {
            progressBar.Value = percentage;
        }

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 0;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 47);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.Text = "Importing";
            this.ResumeLayout(false);
        }
    }
}
