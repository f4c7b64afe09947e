using System;
using System.Windows.Forms;

namespace DataAnalysis
{
    public partial class TimelineForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            this.QueryIdleDataChkBox = new System.Windows.Forms.CheckBox();
            this.ComparatorTextBox = new System.Windows.Forms.RichTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ReadingListBox2 = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ReadingListBox1 = new System.Windows.Forms.CheckedListBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.continuousGraphSplitContainer = new System.Windows.Forms.SplitContainer();
            this.addGraphBtn = new System.Windows.Forms.Button();
            this.timelineSplitContainer = new System.Windows.Forms.SplitContainer();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.continuousGraphSplitContainer)).BeginInit();
            this.continuousGraphSplitContainer.Panel1.SuspendLayout();
            this.continuousGraphSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timelineSplitContainer)).BeginInit();
            this.timelineSplitContainer.Panel1.SuspendLayout();
            this.timelineSplitContainer.Panel2.SuspendLayout();
            this.timelineSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // QueryIdleDataChkBox
            // 
            this.QueryIdleDataChkBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.QueryIdleDataChkBox.AutoSize = true;
            this.QueryIdleDataChkBox.BackColor = System.Drawing.Color.Transparent;
            this.QueryIdleDataChkBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.QueryIdleDataChkBox.ForeColor = System.Drawing.Color.Black;
            this.QueryIdleDataChkBox.Location = new System.Drawing.Point(52, 606);
            this.QueryIdleDataChkBox.Margin = new System.Windows.Forms.Padding(0);
            this.QueryIdleDataChkBox.Name = "QueryIdleDataChkBox";
            this.QueryIdleDataChkBox.Size = new System.Drawing.Size(99, 17);
            this.QueryIdleDataChkBox.TabIndex = 11;
            this.QueryIdleDataChkBox.Text = "Show Idle Data";
            this.QueryIdleDataChkBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.QueryIdleDataChkBox.UseVisualStyleBackColor = false;
            this.QueryIdleDataChkBox.CheckedChanged += new System.EventHandler(this.QueryIdleDataChkBox_CheckChanged);
            // 
            // ComparatorTextBox
            // 
            this.ComparatorTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ComparatorTextBox.Location = new System.Drawing.Point(3, 16);
            this.ComparatorTextBox.Margin = new System.Windows.Forms.Padding(10);
            this.ComparatorTextBox.Name = "ComparatorTextBox";
            this.ComparatorTextBox.Size = new System.Drawing.Size(191, 278);
            this.ComparatorTextBox.TabIndex = 0;
            this.ComparatorTextBox.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ComparatorTextBox);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 305);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(197, 297);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Comparison";
            // 
            // ReadingListBox2
            // 
            this.ReadingListBox2.CheckOnClick = true;
            this.ReadingListBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ReadingListBox2.FormattingEnabled = true;
            this.ReadingListBox2.IntegralHeight = false;
            this.ReadingListBox2.Location = new System.Drawing.Point(3, 16);
            this.ReadingListBox2.Name = "ReadingListBox2";
            this.ReadingListBox2.Size = new System.Drawing.Size(191, 126);
            this.ReadingListBox2.TabIndex = 1;
            this.ReadingListBox2.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ReadingListBox_ItemCheck);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ReadingListBox2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 154);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(197, 145);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Reading #2";
            // 
            // ReadingListBox1
            // 
            this.ReadingListBox1.CheckOnClick = true;
            this.ReadingListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ReadingListBox1.FormattingEnabled = true;
            this.ReadingListBox1.IntegralHeight = false;
            this.ReadingListBox1.Location = new System.Drawing.Point(3, 16);
            this.ReadingListBox1.Name = "ReadingListBox1";
            this.ReadingListBox1.Size = new System.Drawing.Size(191, 126);
            this.ReadingListBox1.TabIndex = 0;
            this.ReadingListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ReadingListBox_ItemCheck);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ReadingListBox1);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(197, 145);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Reading #1";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.QueryIdleDataChkBox, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(203, 624);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // continuousGraphSplitContainer
            // 
            this.continuousGraphSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.continuousGraphSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.continuousGraphSplitContainer.Name = "continuousGraphSplitContainer";
            this.continuousGraphSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // continuousGraphSplitContainer.Panel1
            // 
            this.continuousGraphSplitContainer.Panel1.Controls.Add(this.addGraphBtn);
            this.continuousGraphSplitContainer.Size = new System.Drawing.Size(746, 624);
            this.continuousGraphSplitContainer.SplitterDistance = 496;
            this.continuousGraphSplitContainer.TabIndex = 2;
            // 
            // addGraphBtn
            // 
            this.addGraphBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addGraphBtn.BackColor = System.Drawing.Color.Black;
            this.addGraphBtn.FlatAppearance.BorderColor = System.Drawing.Color.Orange;
            this.addGraphBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.addGraphBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.addGraphBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addGraphBtn.ForeColor = System.Drawing.Color.Orange;
            this.addGraphBtn.Location = new System.Drawing.Point(0, 471);
            this.addGraphBtn.Margin = new System.Windows.Forms.Padding(0);
            this.addGraphBtn.Name = "addGraphBtn";
            this.addGraphBtn.Size = new System.Drawing.Size(83, 25);
            this.addGraphBtn.TabIndex = 2;
            this.addGraphBtn.Text = "Add/Remove";
            this.addGraphBtn.UseVisualStyleBackColor = false;
            this.addGraphBtn.Click += new System.EventHandler(this.addGraphBtn_Click);
            // 
            // timelineSplitContainer
            // 
            this.timelineSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timelineSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.timelineSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.timelineSplitContainer.Name = "timelineSplitContainer";
            // 
            // timelineSplitContainer.Panel1
            // 
            this.timelineSplitContainer.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // timelineSplitContainer.Panel2
            // 
            this.timelineSplitContainer.Panel2.Controls.Add(this.continuousGraphSplitContainer);
            this.timelineSplitContainer.Size = new System.Drawing.Size(953, 624);
            this.timelineSplitContainer.SplitterDistance = 203;
            this.timelineSplitContainer.TabIndex = 3;
            // 
            // TimelineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(953, 624);
            this.Controls.Add(this.timelineSplitContainer);
            this.Name = "TimelineForm";
            this.Text = "TimelineForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimelineForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.continuousGraphSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.continuousGraphSplitContainer)).EndInit();
            this.continuousGraphSplitContainer.ResumeLayout(false);
            this.timelineSplitContainer.Panel1.ResumeLayout(false);
            this.timelineSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timelineSplitContainer)).EndInit();
            this.timelineSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox QueryIdleDataChkBox;
        private System.Windows.Forms.RichTextBox ComparatorTextBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckedListBox ReadingListBox2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckedListBox ReadingListBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.SplitContainer continuousGraphSplitContainer;
        private System.Windows.Forms.SplitContainer timelineSplitContainer;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button addGraphBtn;
    }
}
