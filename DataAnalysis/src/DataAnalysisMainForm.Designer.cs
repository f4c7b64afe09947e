namespace DataAnalysis
{
    public partial class DataAnalysisMainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Dispose(bool) is in DataAnalysisMainForm.Histogram.cs.

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timDriveUpdater = new System.Windows.Forms.Timer(this.components);
            this.chargerListBoxClickTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.chargerMenuToolStrip = new System.Windows.Forms.ToolStrip();
            this.importChargerDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.browseFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ImportCANButton = new System.Windows.Forms.ToolStripButton();
            this.importCANSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ImportLogDataButton = new System.Windows.Forms.ToolStripButton();
            this.importLogDataSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.binFileParsingButton = new System.Windows.Forms.ToolStripButton();
            this.binSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.nvsFileParsingButton = new System.Windows.Forms.ToolStripButton();
            this.nvsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.analyzeChargersButton = new System.Windows.Forms.ToolStripButton();
            this.analyzeSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.chargerSummaryButton = new System.Windows.Forms.ToolStripButton();
            this.chargerSummarySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.timelineButton = new System.Windows.Forms.ToolStripButton();
            this.timelineSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cycleSummaryButton = new System.Windows.Forms.ToolStripButton();
            this.cycleSummarySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exportCurveButton = new System.Windows.Forms.ToolStripButton();
            this.exportCurveSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.filterToolStrip = new System.Windows.Forms.ToolStrip();
            this.cycleTypeDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.filterSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.terminationReasonDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.filterSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.algoIdDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.filterSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.softwareVersionDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.filterSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cycleProgressDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.filterSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.AlarmFaultDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.fleetLabel = new System.Windows.Forms.Label();
            this.AddFleetButton = new System.Windows.Forms.Button();
            this.FleetListBox = new System.Windows.Forms.ListBox();
            this.chargerLabel = new System.Windows.Forms.Label();
            this.FilterTextbox = new System.Windows.Forms.TextBox();
            this.HideExistCheckBox = new System.Windows.Forms.CheckBox();
            this.ChargerListBox = new System.Windows.Forms.ListBox();
            this.MainDisplayTabControl = new System.Windows.Forms.TabControl();
            this.chargerSummaryTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.TallyGraphRestoreBtn = new System.Windows.Forms.Button();
            this.ChargerSummaryDataGridView = new System.Windows.Forms.DataGridView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.numOfChargerCaptionLabel = new System.Windows.Forms.Label();
            this.DisplayedNumOfChargerLabel = new System.Windows.Forms.Label();
            this.numOfCycleCaptionLabel = new System.Windows.Forms.Label();
            this.DisplayedNumOfCycleLabel = new System.Windows.Forms.Label();
            this.totalAhrCaptionLabel = new System.Windows.Forms.Label();
            this.DisplayTotalAhrLabel = new System.Windows.Forms.Label();
            this.chargeCyclesTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.mChargerCycleSummaryListDataGridView = new System.Windows.Forms.DataGridView();
            this.AuxDcDcModeDataGridView = new System.Windows.Forms.DataGridView();
            this.CyclePlotSplitContainer = new System.Windows.Forms.SplitContainer();
            this.addGraphBtn = new System.Windows.Forms.Button();
            this.CycleOptionBtn = new System.Windows.Forms.Button();
            this.AlignLeftBtn = new System.Windows.Forms.Button();
            this.HideFilterBtn = new System.Windows.Forms.Button();
            this.chargerMenuToolStrip.SuspendLayout();
            this.filterToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.MainDisplayTabControl.SuspendLayout();
            this.chargerSummaryTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ChargerSummaryDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.chargeCyclesTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mChargerCycleSummaryListDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AuxDcDcModeDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CyclePlotSplitContainer)).BeginInit();
            this.CyclePlotSplitContainer.Panel1.SuspendLayout();
            this.CyclePlotSplitContainer.Panel2.SuspendLayout();
            this.CyclePlotSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // timDriveUpdater
            // 
            this.timDriveUpdater.Enabled = true;
            this.timDriveUpdater.Interval = 1500;
            this.timDriveUpdater.Tick += new System.EventHandler(this.timDriveUpdater_Tick);
            // 
            // chargerListBoxClickTimer
            // 
            this.chargerListBoxClickTimer.Interval = 500;
            this.chargerListBoxClickTimer.Tick += new System.EventHandler(this.chargerListBoxClickTimer_Tick);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Please select a charger directory:";
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // chargerMenuToolStrip
            // 
            this.chargerMenuToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.chargerMenuToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importChargerDropDownButton,
            this.importSeparator,
            this.ImportCANButton,
            this.importCANSeparator,
            this.ImportLogDataButton,
            this.importLogDataSeparator,
            this.binFileParsingButton,
            this.binSeparator,
            this.nvsFileParsingButton,
            this.nvsSeparator,
            this.analyzeChargersButton,
            this.analyzeSeparator,
            this.chargerSummaryButton,
            this.chargerSummarySeparator,
            this.timelineButton,
            this.timelineSeparator,
            this.cycleSummaryButton,
            this.cycleSummarySeparator,
            this.exportCurveButton,
            this.exportCurveSeparator});
            this.chargerMenuToolStrip.Location = new System.Drawing.Point(0, 0);
            this.chargerMenuToolStrip.Name = "chargerMenuToolStrip";
            this.chargerMenuToolStrip.Size = new System.Drawing.Size(1280, 26);
            this.chargerMenuToolStrip.TabIndex = 0;
            this.chargerMenuToolStrip.Text = "chargerMenuToolStrip";
            // 
            // importChargerDropDownButton
            // 
            // browseFolderMenuItem must stay its only item: importChargerDropDownButton_MouseDown
            // goes straight to the folder browser while the drop-down holds one item or none, and
            // the removable drives found by CheckForUSB are added after it.
            this.importChargerDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.importChargerDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.browseFolderMenuItem});
            this.importChargerDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.importChargerDropDownButton.Name = "importChargerDropDownButton";
            this.importChargerDropDownButton.Size = new System.Drawing.Size(126, 23);
            this.importChargerDropDownButton.Text = "Import USB Data";
            this.importChargerDropDownButton.ToolTipText = "Import chargers from a removable drive or a folder";
            this.importChargerDropDownButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.importChargerDropDownButton_MouseDown);
            // 
            // browseFolderMenuItem
            // 
            this.browseFolderMenuItem.Name = "browseFolderMenuItem";
            this.browseFolderMenuItem.Size = new System.Drawing.Size(164, 24);
            this.browseFolderMenuItem.Text = "Browse Folder";
            this.browseFolderMenuItem.Click += new System.EventHandler(this.browseFolderToolStripMenuItem_Click);
            // 
            // importSeparator
            // 
            this.importSeparator.Name = "importSeparator";
            this.importSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // ImportCANButton
            // 
            this.ImportCANButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ImportCANButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.ImportCANButton.Name = "ImportCANButton";
            this.ImportCANButton.Size = new System.Drawing.Size(120, 23);
            this.ImportCANButton.Text = "Import CAN Data";
            this.ImportCANButton.ToolTipText = "Import Data from CAN files";
            this.ImportCANButton.Click += new System.EventHandler(this.ImportCANButton_Click);
            // 
            // importCANSeparator
            // 
            this.importCANSeparator.Name = "importCANSeparator";
            this.importCANSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // ImportLogDataButton
            // 
            this.ImportLogDataButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ImportLogDataButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.ImportLogDataButton.Name = "ImportLogDataButton";
            this.ImportLogDataButton.Size = new System.Drawing.Size(115, 23);
            this.ImportLogDataButton.Text = "Import Log Data";
            this.ImportLogDataButton.ToolTipText = "Import memory and NVS log files";
            this.ImportLogDataButton.Click += new System.EventHandler(this.ImportLogData_Click);
            // 
            // importLogDataSeparator
            // 
            this.importLogDataSeparator.Name = "importLogDataSeparator";
            this.importLogDataSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // binFileParsingButton
            // 
            this.binFileParsingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.binFileParsingButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.binFileParsingButton.Name = "binFileParsingButton";
            this.binFileParsingButton.Size = new System.Drawing.Size(105, 23);
            this.binFileParsingButton.Text = "Bin File Parsing";
            this.binFileParsingButton.ToolTipText = "Parse Datlog Bin File";
            this.binFileParsingButton.Click += new System.EventHandler(this.binFileParsingToolStripMenuItem_Click);
            // 
            // binSeparator
            // 
            this.binSeparator.Name = "binSeparator";
            this.binSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // nvsFileParsingButton
            // 
            this.nvsFileParsingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.nvsFileParsingButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.nvsFileParsingButton.Name = "nvsFileParsingButton";
            this.nvsFileParsingButton.Size = new System.Drawing.Size(112, 23);
            this.nvsFileParsingButton.Text = "NVS File Parsing";
            this.nvsFileParsingButton.ToolTipText = "Parse NVS File";
            this.nvsFileParsingButton.Click += new System.EventHandler(this.nvsFileParsingToolStripMenuItem_Click);
            // 
            // nvsSeparator
            // 
            this.nvsSeparator.Name = "nvsSeparator";
            this.nvsSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // analyzeChargersButton
            // 
            this.analyzeChargersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.analyzeChargersButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.analyzeChargersButton.Name = "analyzeChargersButton";
            this.analyzeChargersButton.Size = new System.Drawing.Size(121, 23);
            this.analyzeChargersButton.Text = "Analyze Chargers";
            this.analyzeChargersButton.ToolTipText = "Write an HTML summary report of the chargers";
            this.analyzeChargersButton.Click += new System.EventHandler(this.OnAnalyzeChargersClick);
            // 
            // analyzeSeparator
            // 
            this.analyzeSeparator.Name = "analyzeSeparator";
            this.analyzeSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // chargerSummaryButton
            // 
            this.chargerSummaryButton.BackColor = System.Drawing.Color.Wheat;
            this.chargerSummaryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.chargerSummaryButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chargerSummaryButton.Name = "chargerSummaryButton";
            this.chargerSummaryButton.Size = new System.Drawing.Size(124, 23);
            this.chargerSummaryButton.Text = "Charger Summary";
            this.chargerSummaryButton.Click += new System.EventHandler(this.chargerSummaryButton_Click);
            // 
            // chargerSummarySeparator
            // 
            this.chargerSummarySeparator.Name = "chargerSummarySeparator";
            this.chargerSummarySeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // timelineButton
            // 
            this.timelineButton.BackColor = System.Drawing.Color.Wheat;
            this.timelineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.timelineButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.timelineButton.Name = "timelineButton";
            this.timelineButton.Size = new System.Drawing.Size(65, 23);
            this.timelineButton.Text = "Timeline";
            this.timelineButton.Click += new System.EventHandler(this.timelineButton_Click);
            // 
            // timelineSeparator
            // 
            this.timelineSeparator.Name = "timelineSeparator";
            this.timelineSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // cycleSummaryButton
            // 
            this.cycleSummaryButton.BackColor = System.Drawing.Color.Wheat;
            this.cycleSummaryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cycleSummaryButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.cycleSummaryButton.Name = "cycleSummaryButton";
            this.cycleSummaryButton.Size = new System.Drawing.Size(160, 23);
            this.cycleSummaryButton.Text = "Charge Cycle Summary";
            this.cycleSummaryButton.Click += new System.EventHandler(this.cycleSummaryButton_Click);
            // 
            // cycleSummarySeparator
            // 
            this.cycleSummarySeparator.Name = "cycleSummarySeparator";
            this.cycleSummarySeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // exportCurveButton
            // 
            this.exportCurveButton.BackColor = System.Drawing.Color.Wheat;
            this.exportCurveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.exportCurveButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.exportCurveButton.Name = "exportCurveButton";
            this.exportCurveButton.Size = new System.Drawing.Size(100, 23);
            this.exportCurveButton.Text = "Export Curves";
            this.exportCurveButton.ToolTipText = "Export the curves of the selected charge cycle to CSV";
            this.exportCurveButton.Click += new System.EventHandler(this.OnExportCurveDataToCSV);
            // 
            // exportCurveSeparator
            // 
            this.exportCurveSeparator.Name = "exportCurveSeparator";
            this.exportCurveSeparator.Size = new System.Drawing.Size(6, 26);
            // 
            // filterToolStrip
            // 
            // The filter drop-downs hold only ToolStripMenuItems, added in code; their text is
            // "Label: selection", and everything up to the ':' is kept as the label.
            this.filterToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.filterToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cycleTypeDropDownButton,
            this.filterSeparator1,
            this.terminationReasonDropDownButton,
            this.filterSeparator2,
            this.algoIdDropDownButton,
            this.filterSeparator3,
            this.softwareVersionDropDownButton,
            this.filterSeparator4,
            this.cycleProgressDropDownButton,
            this.filterSeparator5,
            this.AlarmFaultDropDownButton});
            this.filterToolStrip.Location = new System.Drawing.Point(0, 26);
            this.filterToolStrip.Name = "filterToolStrip";
            this.filterToolStrip.Size = new System.Drawing.Size(1280, 26);
            this.filterToolStrip.TabIndex = 1;
            this.filterToolStrip.Text = "filterToolStrip";
            // 
            // cycleTypeDropDownButton
            // 
            this.cycleTypeDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cycleTypeDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.cycleTypeDropDownButton.Name = "cycleTypeDropDownButton";
            this.cycleTypeDropDownButton.Size = new System.Drawing.Size(109, 23);
            this.cycleTypeDropDownButton.Text = "Cycle Type: All";
            this.cycleTypeDropDownButton.ToolTipText = "Filter by Cycle Type";
            // 
            // filterSeparator1
            // 
            this.filterSeparator1.Name = "filterSeparator1";
            this.filterSeparator1.Size = new System.Drawing.Size(6, 26);
            // 
            // terminationReasonDropDownButton
            // 
            this.terminationReasonDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.terminationReasonDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.terminationReasonDropDownButton.Name = "terminationReasonDropDownButton";
            this.terminationReasonDropDownButton.Size = new System.Drawing.Size(165, 23);
            this.terminationReasonDropDownButton.Text = "Termination Reason: All";
            this.terminationReasonDropDownButton.ToolTipText = "Filter by Termination Reason";
            // 
            // filterSeparator2
            // 
            this.filterSeparator2.Name = "filterSeparator2";
            this.filterSeparator2.Size = new System.Drawing.Size(6, 26);
            // 
            // algoIdDropDownButton
            // 
            this.algoIdDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.algoIdDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.algoIdDropDownButton.Name = "algoIdDropDownButton";
            this.algoIdDropDownButton.Size = new System.Drawing.Size(150, 23);
            this.algoIdDropDownButton.Text = "Active Algorithm: All";
            this.algoIdDropDownButton.ToolTipText = "Filter by Active Algorithm";
            // 
            // filterSeparator3
            // 
            this.filterSeparator3.Name = "filterSeparator3";
            this.filterSeparator3.Size = new System.Drawing.Size(6, 26);
            // 
            // softwareVersionDropDownButton
            // 
            this.softwareVersionDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.softwareVersionDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.softwareVersionDropDownButton.Name = "softwareVersionDropDownButton";
            this.softwareVersionDropDownButton.Size = new System.Drawing.Size(147, 23);
            this.softwareVersionDropDownButton.Text = "Software Version: All";
            this.softwareVersionDropDownButton.ToolTipText = "Filter by Software Version";
            // 
            // filterSeparator4
            // 
            this.filterSeparator4.Name = "filterSeparator4";
            this.filterSeparator4.Size = new System.Drawing.Size(6, 26);
            // 
            // cycleProgressDropDownButton
            // 
            this.cycleProgressDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cycleProgressDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.cycleProgressDropDownButton.Name = "cycleProgressDropDownButton";
            this.cycleProgressDropDownButton.Size = new System.Drawing.Size(133, 23);
            this.cycleProgressDropDownButton.Text = "Cycle Progress: All";
            this.cycleProgressDropDownButton.ToolTipText = "Filter by Cycle Progress";
            // 
            // filterSeparator5
            // 
            this.filterSeparator5.Name = "filterSeparator5";
            this.filterSeparator5.Size = new System.Drawing.Size(6, 26);
            // 
            // AlarmFaultDropDownButton
            // 
            this.AlarmFaultDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.AlarmFaultDropDownButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.AlarmFaultDropDownButton.Name = "AlarmFaultDropDownButton";
            this.AlarmFaultDropDownButton.Size = new System.Drawing.Size(156, 23);
            this.AlarmFaultDropDownButton.Text = "Alarm Fault Status: All";
            this.AlarmFaultDropDownButton.ToolTipText = "Filter for Alarm Fault Status";
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 52);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.MainDisplayTabControl);
            this.mainSplitContainer.Panel2.Controls.Add(this.HideFilterBtn);
            this.mainSplitContainer.Size = new System.Drawing.Size(1280, 748);
            this.mainSplitContainer.SplitterDistance = 200;
            this.mainSplitContainer.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.Controls.Add(this.fleetLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.AddFleetButton, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.FleetListBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.chargerLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.FilterTextbox, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.HideExistCheckBox, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.ChargerListBox, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel1.SetColumnSpan(this.FleetListBox, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.chargerLabel, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.FilterTextbox, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.HideExistCheckBox, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.ChargerListBox, 2);
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 748);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // fleetLabel
            // 
            this.fleetLabel.AutoSize = true;
            this.fleetLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fleetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fleetLabel.Location = new System.Drawing.Point(3, 0);
            this.fleetLabel.Name = "fleetLabel";
            this.fleetLabel.Size = new System.Drawing.Size(119, 29);
            this.fleetLabel.TabIndex = 0;
            this.fleetLabel.Text = "Fleets";
            this.fleetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AddFleetButton
            // 
            this.AddFleetButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AddFleetButton.Location = new System.Drawing.Point(128, 3);
            this.AddFleetButton.Name = "AddFleetButton";
            this.AddFleetButton.Size = new System.Drawing.Size(69, 23);
            this.AddFleetButton.TabIndex = 1;
            this.AddFleetButton.Text = "Add Fleet";
            this.toolTip.SetToolTip(this.AddFleetButton, "Add a new fleet");
            this.AddFleetButton.UseVisualStyleBackColor = true;
            this.AddFleetButton.Click += new System.EventHandler(this.AddFleetButton_Click);
            // 
            // FleetListBox
            // 
            // Owner-drawn: each item is a fleet name (string) with a CheckBox child control laid
            // over its first 16 pixels; FleetListBox.Controls[i] belongs to Items[i].
            this.FleetListBox.AllowDrop = true;
            this.FleetListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FleetListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.FleetListBox.IntegralHeight = false;
            this.FleetListBox.Location = new System.Drawing.Point(3, 32);
            this.FleetListBox.Name = "FleetListBox";
            this.FleetListBox.Size = new System.Drawing.Size(194, 183);
            this.FleetListBox.TabIndex = 2;
            this.toolTip.SetToolTip(this.FleetListBox, "Right Click to Delete or Rename a Fleet.\nDrag a Charger onto a Fleet to Assign it.");
            this.FleetListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.FleetListBox_DrawItem);
            this.FleetListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.FleetListBox_DragDrop);
            this.FleetListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.FleetListBox_DragEnter);
            this.FleetListBox.DragOver += new System.Windows.Forms.DragEventHandler(this.FleetListBox_DragOver);
            this.FleetListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FleetListBox_MouseDown);
            this.FleetListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FleetListBox_MouseUp);
            // 
            // chargerLabel
            // 
            this.chargerLabel.AutoSize = true;
            this.chargerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chargerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chargerLabel.Location = new System.Drawing.Point(3, 218);
            this.chargerLabel.Name = "chargerLabel";
            this.chargerLabel.Size = new System.Drawing.Size(194, 24);
            this.chargerLabel.TabIndex = 3;
            this.chargerLabel.Text = "Chargers";
            this.chargerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FilterTextbox
            // 
            this.FilterTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FilterTextbox.ForeColor = System.Drawing.Color.Gray;
            this.FilterTextbox.Location = new System.Drawing.Point(3, 245);
            this.FilterTextbox.Name = "FilterTextbox";
            this.FilterTextbox.Size = new System.Drawing.Size(194, 20);
            this.FilterTextbox.TabIndex = 4;
            this.FilterTextbox.Text = "Search";
            this.toolTip.SetToolTip(this.FilterTextbox, "Highlight the chargers matching a regular expression.\nPress Enter to check them.");
            this.FilterTextbox.GotFocus += new System.EventHandler(this.FilterTextbox_GotFocus);
            this.FilterTextbox.LostFocus += new System.EventHandler(this.FilterTextbox_LostFocus);
            this.FilterTextbox.TextChanged += new System.EventHandler(this.FilterTextbox_TextChanged);
            this.FilterTextbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FilterTextbox_KeyDown);
            this.FilterTextbox.MouseEnter += new System.EventHandler(this.FilterTextbox_MouseEnter);
            // 
            // HideExistCheckBox
            // 
            this.HideExistCheckBox.AutoSize = true;
            this.HideExistCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HideExistCheckBox.Location = new System.Drawing.Point(3, 274);
            this.HideExistCheckBox.Name = "HideExistCheckBox";
            this.HideExistCheckBox.Size = new System.Drawing.Size(194, 18);
            this.HideExistCheckBox.TabIndex = 5;
            this.HideExistCheckBox.Text = "Hide Existing Chargers";
            this.toolTip.SetToolTip(this.HideExistCheckBox, "Display only newly added chargers and cycles");
            this.HideExistCheckBox.UseVisualStyleBackColor = true;
            this.HideExistCheckBox.CheckStateChanged += new System.EventHandler(this.HideExistingCheckBox_CheckStateChanged);
            // 
            // ChargerListBox
            // 
            // Owner-drawn like FleetListBox (serial numbers with a CheckBox child per item);
            // several items can be highlighted for the right-click actions.
            this.ChargerListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChargerListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ChargerListBox.IntegralHeight = false;
            this.ChargerListBox.Location = new System.Drawing.Point(3, 298);
            this.ChargerListBox.Name = "ChargerListBox";
            this.ChargerListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.ChargerListBox.Size = new System.Drawing.Size(194, 447);
            this.ChargerListBox.TabIndex = 6;
            this.toolTip.SetToolTip(this.ChargerListBox, "Click to Check a Charger.\nHold and Drag a Charger onto a Fleet to Assign it.\nRight Click to see more options.");
            this.ChargerListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ChargerListBox_DrawItem);
            this.ChargerListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChargerListBox_MouseDown);
            this.ChargerListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChargerListBox_MouseUp);
            // 
            // MainDisplayTabControl
            // 
            this.MainDisplayTabControl.Controls.Add(this.chargerSummaryTabPage);
            this.MainDisplayTabControl.Controls.Add(this.chargeCyclesTabPage);
            this.MainDisplayTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainDisplayTabControl.Location = new System.Drawing.Point(16, 0);
            this.MainDisplayTabControl.Name = "MainDisplayTabControl";
            this.MainDisplayTabControl.SelectedIndex = 0;
            this.MainDisplayTabControl.Size = new System.Drawing.Size(1060, 748);
            this.MainDisplayTabControl.TabIndex = 1;
            this.MainDisplayTabControl.SelectedIndexChanged += new System.EventHandler(this.MainDisplayTabControl_SelectedIndexChanged);
            // 
            // chargerSummaryTabPage
            // 
            this.chargerSummaryTabPage.Controls.Add(this.splitContainer1);
            this.chargerSummaryTabPage.Controls.Add(this.tableLayoutPanel2);
            this.chargerSummaryTabPage.Location = new System.Drawing.Point(4, 22);
            this.chargerSummaryTabPage.Name = "chargerSummaryTabPage";
            this.chargerSummaryTabPage.Size = new System.Drawing.Size(1052, 722);
            this.chargerSummaryTabPage.TabIndex = 0;
            this.chargerSummaryTabPage.Text = "Charger Summary";
            this.chargerSummaryTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            // Panel1 stays collapsed and empty until a summary graph is enlarged: the graph then
            // takes splitContainer3.Panel1 and ChargerSummaryDataGridView moves into Panel1.
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1Collapsed = true;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Size = new System.Drawing.Size(1052, 698);
            this.splitContainer1.SplitterDistance = 350;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            // Controls[0] must be TallyGraphRestoreBtn and Controls[1] the occupant of the panel
            // (ChargerSummaryDataGridView, or the enlarged graph).
            this.splitContainer3.Panel1.Controls.Add(this.TallyGraphRestoreBtn);
            this.splitContainer3.Panel1.Controls.Add(this.ChargerSummaryDataGridView);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer3.Size = new System.Drawing.Size(1052, 698);
            this.splitContainer3.SplitterDistance = 260;
            this.splitContainer3.TabIndex = 0;
            // 
            // TallyGraphRestoreBtn
            // 
            this.TallyGraphRestoreBtn.Location = new System.Drawing.Point(0, 0);
            this.TallyGraphRestoreBtn.Name = "TallyGraphRestoreBtn";
            this.TallyGraphRestoreBtn.Size = new System.Drawing.Size(75, 23);
            this.TallyGraphRestoreBtn.TabIndex = 0;
            this.TallyGraphRestoreBtn.Text = "Restore";
            this.toolTip.SetToolTip(this.TallyGraphRestoreBtn, "Restore the graph to its default view");
            this.TallyGraphRestoreBtn.UseVisualStyleBackColor = true;
            this.TallyGraphRestoreBtn.Visible = false;
            this.TallyGraphRestoreBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TallyGraphRestoreBtn_MouseClick);
            // 
            // ChargerSummaryDataGridView
            // 
            this.ChargerSummaryDataGridView.AllowUserToAddRows = false;
            this.ChargerSummaryDataGridView.AllowUserToDeleteRows = false;
            this.ChargerSummaryDataGridView.AllowUserToOrderColumns = true;
            this.ChargerSummaryDataGridView.AllowUserToResizeRows = false;
            this.ChargerSummaryDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ChargerSummaryDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChargerSummaryDataGridView.Location = new System.Drawing.Point(0, 0);
            this.ChargerSummaryDataGridView.Name = "ChargerSummaryDataGridView";
            this.ChargerSummaryDataGridView.ReadOnly = true;
            this.ChargerSummaryDataGridView.RowHeadersVisible = false;
            this.ChargerSummaryDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ChargerSummaryDataGridView.Size = new System.Drawing.Size(1052, 260);
            this.ChargerSummaryDataGridView.TabIndex = 1;
            this.ChargerSummaryDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ChargerSummaryDataGridView_CellMouseDown);
            this.ChargerSummaryDataGridView.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.ChargerSummaryDataGridView_CellToolTipTextNeeded);
            this.ChargerSummaryDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnChargerSummaryDataGridView_ColumnHeaderMouseClick);
            this.ChargerSummaryDataGridView.SelectionChanged += new System.EventHandler(this.ChargerSummaryDataGridView_SelectionChanged);
            this.ChargerSummaryDataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.DataGridView_SortCompare);
            this.ChargerSummaryDataGridView.Sorted += new System.EventHandler(this.ChargerSummaryDataGridView_Sorted);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanel4);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tableLayoutPanel5);
            this.splitContainer2.Size = new System.Drawing.Size(1052, 434);
            this.splitContainer2.SplitterDistance = 215;
            this.splitContainer2.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            // Per-cycle graphs, added in code to columns 0-3 of row 0. A column whose width is
            // set to 0 marks the slot of the graph shown enlarged; 25 restores it.
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(1052, 215);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // tableLayoutPanel5
            // 
            // Tally graphs and the use-case graph, added in code to columns 0-3 of row 0; same
            // column convention as tableLayoutPanel4.
            this.tableLayoutPanel5.ColumnCount = 4;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(1052, 215);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 7;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.numOfChargerCaptionLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.DisplayedNumOfChargerLabel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.numOfCycleCaptionLabel, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.DisplayedNumOfCycleLabel, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.totalAhrCaptionLabel, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.DisplayTotalAhrLabel, 5, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1052, 24);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // numOfChargerCaptionLabel
            // 
            this.numOfChargerCaptionLabel.AutoSize = true;
            this.numOfChargerCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numOfChargerCaptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numOfChargerCaptionLabel.Location = new System.Drawing.Point(3, 0);
            this.numOfChargerCaptionLabel.Name = "numOfChargerCaptionLabel";
            this.numOfChargerCaptionLabel.Size = new System.Drawing.Size(123, 24);
            this.numOfChargerCaptionLabel.TabIndex = 0;
            this.numOfChargerCaptionLabel.Text = "Displayed Chargers:";
            this.numOfChargerCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayedNumOfChargerLabel
            // 
            this.DisplayedNumOfChargerLabel.AutoSize = true;
            this.DisplayedNumOfChargerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DisplayedNumOfChargerLabel.Location = new System.Drawing.Point(132, 0);
            this.DisplayedNumOfChargerLabel.Name = "DisplayedNumOfChargerLabel";
            this.DisplayedNumOfChargerLabel.Size = new System.Drawing.Size(74, 24);
            this.DisplayedNumOfChargerLabel.TabIndex = 1;
            this.DisplayedNumOfChargerLabel.Text = "0";
            this.DisplayedNumOfChargerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numOfCycleCaptionLabel
            // 
            this.numOfCycleCaptionLabel.AutoSize = true;
            this.numOfCycleCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numOfCycleCaptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numOfCycleCaptionLabel.Location = new System.Drawing.Point(212, 0);
            this.numOfCycleCaptionLabel.Name = "numOfCycleCaptionLabel";
            this.numOfCycleCaptionLabel.Size = new System.Drawing.Size(110, 24);
            this.numOfCycleCaptionLabel.TabIndex = 2;
            this.numOfCycleCaptionLabel.Text = "Displayed Cycles:";
            this.numOfCycleCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayedNumOfCycleLabel
            // 
            this.DisplayedNumOfCycleLabel.AutoSize = true;
            this.DisplayedNumOfCycleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DisplayedNumOfCycleLabel.Location = new System.Drawing.Point(328, 0);
            this.DisplayedNumOfCycleLabel.Name = "DisplayedNumOfCycleLabel";
            this.DisplayedNumOfCycleLabel.Size = new System.Drawing.Size(74, 24);
            this.DisplayedNumOfCycleLabel.TabIndex = 3;
            this.DisplayedNumOfCycleLabel.Text = "0";
            this.DisplayedNumOfCycleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // totalAhrCaptionLabel
            // 
            this.totalAhrCaptionLabel.AutoSize = true;
            this.totalAhrCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.totalAhrCaptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.totalAhrCaptionLabel.Location = new System.Drawing.Point(408, 0);
            this.totalAhrCaptionLabel.Name = "totalAhrCaptionLabel";
            this.totalAhrCaptionLabel.Size = new System.Drawing.Size(136, 24);
            this.totalAhrCaptionLabel.TabIndex = 4;
            this.totalAhrCaptionLabel.Text = "Total Amp-Hours Returned:";
            this.totalAhrCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisplayTotalAhrLabel
            // 
            this.DisplayTotalAhrLabel.AutoSize = true;
            this.DisplayTotalAhrLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DisplayTotalAhrLabel.Location = new System.Drawing.Point(550, 0);
            this.DisplayTotalAhrLabel.Name = "DisplayTotalAhrLabel";
            this.DisplayTotalAhrLabel.Size = new System.Drawing.Size(94, 24);
            this.DisplayTotalAhrLabel.TabIndex = 5;
            this.DisplayTotalAhrLabel.Text = "0";
            this.DisplayTotalAhrLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chargeCyclesTabPage
            // 
            this.chargeCyclesTabPage.Controls.Add(this.splitContainer4);
            this.chargeCyclesTabPage.Location = new System.Drawing.Point(4, 22);
            this.chargeCyclesTabPage.Name = "chargeCyclesTabPage";
            this.chargeCyclesTabPage.Size = new System.Drawing.Size(1052, 722);
            this.chargeCyclesTabPage.TabIndex = 1;
            this.chargeCyclesTabPage.Text = "Charge Cycles";
            this.chargeCyclesTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.CyclePlotSplitContainer);
            this.splitContainer4.Size = new System.Drawing.Size(1052, 722);
            this.splitContainer4.SplitterDistance = 300;
            this.splitContainer4.TabIndex = 0;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.mChargerCycleSummaryListDataGridView);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.AuxDcDcModeDataGridView);
            this.splitContainer5.Size = new System.Drawing.Size(1052, 300);
            this.splitContainer5.SplitterDistance = 760;
            this.splitContainer5.TabIndex = 0;
            // 
            // mChargerCycleSummaryListDataGridView
            // 
            this.mChargerCycleSummaryListDataGridView.AllowUserToAddRows = false;
            this.mChargerCycleSummaryListDataGridView.AllowUserToDeleteRows = false;
            this.mChargerCycleSummaryListDataGridView.AllowUserToResizeRows = false;
            this.mChargerCycleSummaryListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mChargerCycleSummaryListDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mChargerCycleSummaryListDataGridView.Location = new System.Drawing.Point(0, 0);
            this.mChargerCycleSummaryListDataGridView.Name = "mChargerCycleSummaryListDataGridView";
            this.mChargerCycleSummaryListDataGridView.ReadOnly = true;
            this.mChargerCycleSummaryListDataGridView.RowHeadersVisible = false;
            this.mChargerCycleSummaryListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mChargerCycleSummaryListDataGridView.Size = new System.Drawing.Size(760, 300);
            this.mChargerCycleSummaryListDataGridView.TabIndex = 0;
            this.mChargerCycleSummaryListDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.mChargerCycleSummaryListDataGridView_CellMouseDown);
            this.mChargerCycleSummaryListDataGridView.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.mChargerCycleSummaryListDataGridView_CellToolTipTextNeeded);
            this.mChargerCycleSummaryListDataGridView.SelectionChanged += new System.EventHandler(this.mChargerCycleSummaryListDataGridView_SelectionChanged);
            this.mChargerCycleSummaryListDataGridView.Sorted += new System.EventHandler(this.mChargerCycleSummaryListDataGridView_Sorted);
            // 
            // AuxDcDcModeDataGridView
            // 
            this.AuxDcDcModeDataGridView.AllowUserToAddRows = false;
            this.AuxDcDcModeDataGridView.AllowUserToDeleteRows = false;
            this.AuxDcDcModeDataGridView.AllowUserToResizeRows = false;
            this.AuxDcDcModeDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.AuxDcDcModeDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AuxDcDcModeDataGridView.Location = new System.Drawing.Point(0, 0);
            this.AuxDcDcModeDataGridView.Name = "AuxDcDcModeDataGridView";
            this.AuxDcDcModeDataGridView.ReadOnly = true;
            this.AuxDcDcModeDataGridView.RowHeadersVisible = false;
            this.AuxDcDcModeDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.AuxDcDcModeDataGridView.Size = new System.Drawing.Size(288, 300);
            this.AuxDcDcModeDataGridView.TabIndex = 0;
            this.AuxDcDcModeDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.AuxDcDcModeDataGridView_CellFormatting);
            // 
            // CyclePlotSplitContainer
            // 
            // The short-term chart is added to Panel1 and the long-term chart to Panel2 in code
            // (InitializeCycleGraph), behind the buttons placed here.
            this.CyclePlotSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CyclePlotSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.CyclePlotSplitContainer.Name = "CyclePlotSplitContainer";
            this.CyclePlotSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // CyclePlotSplitContainer.Panel1
            // 
            this.CyclePlotSplitContainer.Panel1.Controls.Add(this.addGraphBtn);
            // 
            // CyclePlotSplitContainer.Panel2
            // 
            this.CyclePlotSplitContainer.Panel2.Controls.Add(this.CycleOptionBtn);
            this.CyclePlotSplitContainer.Panel2.Controls.Add(this.AlignLeftBtn);
            this.CyclePlotSplitContainer.Size = new System.Drawing.Size(1052, 418);
            this.CyclePlotSplitContainer.SplitterDistance = 270;
            this.CyclePlotSplitContainer.TabIndex = 0;
            // 
            // addGraphBtn
            // 
            this.addGraphBtn.BackColor = System.Drawing.Color.Black;
            this.addGraphBtn.FlatAppearance.BorderColor = System.Drawing.Color.Orange;
            this.addGraphBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.addGraphBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.addGraphBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addGraphBtn.ForeColor = System.Drawing.Color.Orange;
            this.addGraphBtn.Location = new System.Drawing.Point(0, 0);
            this.addGraphBtn.Margin = new System.Windows.Forms.Padding(0);
            this.addGraphBtn.Name = "addGraphBtn";
            this.addGraphBtn.Size = new System.Drawing.Size(83, 25);
            this.addGraphBtn.TabIndex = 0;
            this.addGraphBtn.Text = "Add/Remove";
            this.toolTip.SetToolTip(this.addGraphBtn, "Add or Remove a Graph");
            this.addGraphBtn.UseVisualStyleBackColor = false;
            this.addGraphBtn.Click += new System.EventHandler(this.addGraphBtn_Click);
            // 
            // CycleOptionBtn
            // 
            this.CycleOptionBtn.BackColor = System.Drawing.Color.Black;
            this.CycleOptionBtn.FlatAppearance.BorderColor = System.Drawing.Color.Orange;
            this.CycleOptionBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.CycleOptionBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.CycleOptionBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CycleOptionBtn.ForeColor = System.Drawing.Color.Orange;
            this.CycleOptionBtn.Location = new System.Drawing.Point(0, 0);
            this.CycleOptionBtn.Margin = new System.Windows.Forms.Padding(0);
            this.CycleOptionBtn.Name = "CycleOptionBtn";
            this.CycleOptionBtn.Size = new System.Drawing.Size(83, 25);
            this.CycleOptionBtn.TabIndex = 0;
            this.CycleOptionBtn.Text = "Options";
            this.toolTip.SetToolTip(this.CycleOptionBtn, "Line Graph, Align Right or Restore Graph");
            this.CycleOptionBtn.UseVisualStyleBackColor = false;
            this.CycleOptionBtn.Click += new System.EventHandler(this.CycleOptionBtn_Click);
            // 
            // AlignLeftBtn
            // 
            this.AlignLeftBtn.BackColor = System.Drawing.Color.Black;
            this.AlignLeftBtn.FlatAppearance.BorderColor = System.Drawing.Color.Orange;
            this.AlignLeftBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.AlignLeftBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.AlignLeftBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AlignLeftBtn.ForeColor = System.Drawing.Color.Orange;
            this.AlignLeftBtn.Location = new System.Drawing.Point(83, 0);
            this.AlignLeftBtn.Margin = new System.Windows.Forms.Padding(0);
            this.AlignLeftBtn.Name = "AlignLeftBtn";
            this.AlignLeftBtn.Size = new System.Drawing.Size(83, 25);
            this.AlignLeftBtn.TabIndex = 1;
            this.AlignLeftBtn.Text = "Align Left";
            this.toolTip.SetToolTip(this.AlignLeftBtn, "Align the series so that each ends at 0");
            this.AlignLeftBtn.UseVisualStyleBackColor = false;
            this.AlignLeftBtn.Click += new System.EventHandler(this.OnAlignGraphLeftClick);
            // 
            // HideFilterBtn
            // 
            // Lies outside mainSplitContainer.Panel1, which it collapses and restores.
            this.HideFilterBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.HideFilterBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.HideFilterBtn.Location = new System.Drawing.Point(0, 0);
            this.HideFilterBtn.Margin = new System.Windows.Forms.Padding(0);
            this.HideFilterBtn.Name = "HideFilterBtn";
            this.HideFilterBtn.Size = new System.Drawing.Size(16, 748);
            this.HideFilterBtn.TabIndex = 0;
            this.HideFilterBtn.Text = "<";
            this.toolTip.SetToolTip(this.HideFilterBtn, "Hide or Show the Fleet and Charger Lists");
            this.HideFilterBtn.UseVisualStyleBackColor = true;
            this.HideFilterBtn.Click += new System.EventHandler(this.HideFilterBtn_Click);
            // 
            // DataAnalysisMainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.filterToolStrip);
            this.Controls.Add(this.chargerMenuToolStrip);
            this.Name = "DataAnalysisMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IDAT";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataAnalysisMainForm_FormClosing);
            this.Shown += new System.EventHandler(this.DataAnalysisMainForm_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.DataAnalysisMainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.DataAnalysisMainForm_DragEnter);
            this.chargerMenuToolStrip.ResumeLayout(false);
            this.chargerMenuToolStrip.PerformLayout();
            this.filterToolStrip.ResumeLayout(false);
            this.filterToolStrip.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.MainDisplayTabControl.ResumeLayout(false);
            this.chargerSummaryTabPage.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ChargerSummaryDataGridView)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.chargeCyclesTabPage.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mChargerCycleSummaryListDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AuxDcDcModeDataGridView)).EndInit();
            this.CyclePlotSplitContainer.Panel1.ResumeLayout(false);
            this.CyclePlotSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CyclePlotSplitContainer)).EndInit();
            this.CyclePlotSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timDriveUpdater;
        private System.Windows.Forms.Timer chargerListBoxClickTimer;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStrip chargerMenuToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton importChargerDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem browseFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator importSeparator;
        private System.Windows.Forms.ToolStripButton ImportCANButton;
        private System.Windows.Forms.ToolStripSeparator importCANSeparator;
        private System.Windows.Forms.ToolStripButton ImportLogDataButton;
        private System.Windows.Forms.ToolStripSeparator importLogDataSeparator;
        private System.Windows.Forms.ToolStripButton binFileParsingButton;
        private System.Windows.Forms.ToolStripSeparator binSeparator;
        private System.Windows.Forms.ToolStripButton nvsFileParsingButton;
        private System.Windows.Forms.ToolStripSeparator nvsSeparator;
        private System.Windows.Forms.ToolStripButton analyzeChargersButton;
        private System.Windows.Forms.ToolStripSeparator analyzeSeparator;
        private System.Windows.Forms.ToolStripButton chargerSummaryButton;
        private System.Windows.Forms.ToolStripSeparator chargerSummarySeparator;
        private System.Windows.Forms.ToolStripButton timelineButton;
        private System.Windows.Forms.ToolStripSeparator timelineSeparator;
        private System.Windows.Forms.ToolStripButton cycleSummaryButton;
        private System.Windows.Forms.ToolStripSeparator cycleSummarySeparator;
        private System.Windows.Forms.ToolStripButton exportCurveButton;
        private System.Windows.Forms.ToolStripSeparator exportCurveSeparator;
        private System.Windows.Forms.ToolStrip filterToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton cycleTypeDropDownButton;
        private System.Windows.Forms.ToolStripSeparator filterSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton terminationReasonDropDownButton;
        private System.Windows.Forms.ToolStripSeparator filterSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton algoIdDropDownButton;
        private System.Windows.Forms.ToolStripSeparator filterSeparator3;
        private System.Windows.Forms.ToolStripDropDownButton softwareVersionDropDownButton;
        private System.Windows.Forms.ToolStripSeparator filterSeparator4;
        private System.Windows.Forms.ToolStripDropDownButton cycleProgressDropDownButton;
        private System.Windows.Forms.ToolStripSeparator filterSeparator5;
        private System.Windows.Forms.ToolStripDropDownButton AlarmFaultDropDownButton;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label fleetLabel;
        private System.Windows.Forms.Button AddFleetButton;
        private System.Windows.Forms.ListBox FleetListBox;
        private System.Windows.Forms.Label chargerLabel;
        private System.Windows.Forms.TextBox FilterTextbox;
        private System.Windows.Forms.CheckBox HideExistCheckBox;
        private System.Windows.Forms.ListBox ChargerListBox;
        private System.Windows.Forms.Button HideFilterBtn;
        private System.Windows.Forms.TabControl MainDisplayTabControl;
        private System.Windows.Forms.TabPage chargerSummaryTabPage;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button TallyGraphRestoreBtn;
        private System.Windows.Forms.DataGridView ChargerSummaryDataGridView;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label numOfChargerCaptionLabel;
        private System.Windows.Forms.Label DisplayedNumOfChargerLabel;
        private System.Windows.Forms.Label numOfCycleCaptionLabel;
        private System.Windows.Forms.Label DisplayedNumOfCycleLabel;
        private System.Windows.Forms.Label totalAhrCaptionLabel;
        private System.Windows.Forms.Label DisplayTotalAhrLabel;
        private System.Windows.Forms.TabPage chargeCyclesTabPage;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.DataGridView mChargerCycleSummaryListDataGridView;
        private System.Windows.Forms.DataGridView AuxDcDcModeDataGridView;
        private System.Windows.Forms.Button addGraphBtn;
        private System.Windows.Forms.Button CycleOptionBtn;
        private System.Windows.Forms.Button AlignLeftBtn;
        // tableLayoutPanel4, tableLayoutPanel5 and CyclePlotSplitContainer are declared in
        // DataAnalysisMainForm.GraphSetup.cs.
    }
}
