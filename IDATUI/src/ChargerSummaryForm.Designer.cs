namespace IDATUI
{
    partial class ChargerSummaryForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChargerSummaryForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.CABLERESISTANCEVal = new System.Windows.Forms.Label();
            this.DQTMODELNUMBERVal = new System.Windows.Forms.Label();
            this.SMPMODELLabel = new System.Windows.Forms.Label();
            this.DQTMODELNUMBERLabel = new System.Windows.Forms.Label();
            this.CABLERESISTANCELabel = new System.Windows.Forms.Label();
            this.SMPMODELVal = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.pcntTotChg = new System.Windows.Forms.Label();
            this.CUMNUMMAINTENANCECHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMCOMPLETEDCHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMCOMPLETEDCHARGESVal = new System.Windows.Forms.Label();
            this.CUMNUMOPPORTUNITYCHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMOPPORTUNITYCHARGESVal = new System.Windows.Forms.Label();
            this.CUMCHARGEELAPSEDTIMEVal = new System.Windows.Forms.Label();
            this.CUMCHARGEELAPSEDTIMELabel = new System.Windows.Forms.Label();
            this.CUMCHARGERENERGYRETURNEDLabel = new System.Windows.Forms.Label();
            this.CUMTIMEINSTORAGEMODELabel = new System.Windows.Forms.Label();
            this.CUMTIMEINSTORAGEMODEVal = new System.Windows.Forms.Label();
            this.CUMNUMACINTERRUPTEDCHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMACRELAYOPENLabel = new System.Windows.Forms.Label();
            this.CUMNUMACINTERRUPTEDCHARGESVal = new System.Windows.Forms.Label();
            this.CUMNUMACRELAYOPENVal = new System.Windows.Forms.Label();
            this.CUMNUMDCINTERRUPTEDCHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMDCRELAYOPENLabel = new System.Windows.Forms.Label();
            this.CUMNUMDCINTERRUPTEDCHARGESVal = new System.Windows.Forms.Label();
            this.CUMNUMDCRELAYOPENVal = new System.Windows.Forms.Label();
            this.CUMNUMEQUALISATIONCHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMEQUALISATIONCHARGESVal = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.CUMNUMMAINTENANCECHARGESVal = new System.Windows.Forms.Label();
            this.CUMCHARGERENERGYRETURNEDVal = new System.Windows.Forms.Label();
            this.CUMNUMEQUIVALENTFULLCHARGESLabel = new System.Windows.Forms.Label();
            this.CUMNUMEQUIVALENTFULLCHARGESVal = new System.Windows.Forms.Label();
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel = new System.Windows.Forms.Label();
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal = new System.Windows.Forms.Label();
            this.CUMCHARGERAHRETURNEDVal = new System.Windows.Forms.Label();
            this.CUMCHARGERAHRETURNEDLabel = new System.Windows.Forms.Label();
            this.CUMEQUIVALENTFULLPOWERHRLabel = new System.Windows.Forms.Label();
            this.CUMEQUIVALENTFULLPOWERHRVal = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.LASTAPPINFOLabel = new System.Windows.Forms.Label();
            this.LASTAPPINFOVal = new System.Windows.Forms.Label();
            this.DEFAULTALGOVERLabel = new System.Windows.Forms.Label();
            this.DEFAULTALGOVERVal = new System.Windows.Forms.Label();
            this.STOREDALGOVERINFOLabel = new System.Windows.Forms.Label();
            this.STOREDSWVERINFOLabel = new System.Windows.Forms.Label();
            this.STOREDALGOVERINFOVal1 = new System.Windows.Forms.Label();
            this.STOREDALGOVERINFOVal2 = new System.Windows.Forms.Label();
            this.STOREDALGOVERINFOVal3 = new System.Windows.Forms.Label();
            this.STOREDSWVERINFOVal = new System.Windows.Forms.Label();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.chargerHistoryListView = new System.Windows.Forms.ListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(810, 546);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.CABLERESISTANCEVal, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.DQTMODELNUMBERVal, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.SMPMODELLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.DQTMODELNUMBERLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.CABLERESISTANCELabel, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.SMPMODELVal, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(804, 103);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // CABLERESISTANCEVal
            // 
            this.CABLERESISTANCEVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CABLERESISTANCEVal.AutoSize = true;
            this.CABLERESISTANCEVal.Location = new System.Drawing.Point(405, 79);
            this.CABLERESISTANCEVal.Name = "CABLERESISTANCEVal";
            this.CABLERESISTANCEVal.Size = new System.Drawing.Size(109, 13);
            this.CABLERESISTANCEVal.TabIndex = 5;
            this.CABLERESISTANCEVal.Text = "CABLERESISTANCE";
            // 
            // DQTMODELNUMBERVal
            // 
            this.DQTMODELNUMBERVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DQTMODELNUMBERVal.AutoSize = true;
            this.DQTMODELNUMBERVal.Location = new System.Drawing.Point(405, 44);
            this.DQTMODELNUMBERVal.Name = "DQTMODELNUMBERVal";
            this.DQTMODELNUMBERVal.Size = new System.Drawing.Size(115, 13);
            this.DQTMODELNUMBERVal.TabIndex = 4;
            this.DQTMODELNUMBERVal.Text = "DQTMODELNUMBER";
            // 
            // SMPMODELLabel
            // 
            this.SMPMODELLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.SMPMODELLabel.AutoSize = true;
            this.SMPMODELLabel.Location = new System.Drawing.Point(321, 10);
            this.SMPMODELLabel.Name = "SMPMODELLabel";
            this.SMPMODELLabel.Size = new System.Drawing.Size(78, 13);
            this.SMPMODELLabel.TabIndex = 0;
            this.SMPMODELLabel.Text = "TorvaNo Model:";
            // 
            // DQTMODELNUMBERLabel
            // 
            this.DQTMODELNUMBERLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.DQTMODELNUMBERLabel.AutoSize = true;
            this.DQTMODELNUMBERLabel.Location = new System.Drawing.Point(299, 44);
            this.DQTMODELNUMBERLabel.Name = "DQTMODELNUMBERLabel";
            this.DQTMODELNUMBERLabel.Size = new System.Drawing.Size(100, 13);
            this.DQTMODELNUMBERLabel.TabIndex = 1;
            this.DQTMODELNUMBERLabel.Text = "Hardware Revision:";
            // 
            // CABLERESISTANCELabel
            // 
            this.CABLERESISTANCELabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.CABLERESISTANCELabel.AutoSize = true;
            this.CABLERESISTANCELabel.Location = new System.Drawing.Point(306, 79);
            this.CABLERESISTANCELabel.Name = "CABLERESISTANCELabel";
            this.CABLERESISTANCELabel.Size = new System.Drawing.Size(93, 13);
            this.CABLERESISTANCELabel.TabIndex = 2;
            this.CABLERESISTANCELabel.Text = "Cable Resistance:";
            // 
            // SMPMODELVal
            // 
            this.SMPMODELVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.SMPMODELVal.AutoSize = true;
            this.SMPMODELVal.Location = new System.Drawing.Point(405, 10);
            this.SMPMODELVal.Name = "SMPMODELVal";
            this.SMPMODELVal.Size = new System.Drawing.Size(68, 13);
            this.SMPMODELVal.TabIndex = 3;
            this.SMPMODELVal.Text = "SMPMODEL";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel3.Controls.Add(this.pcntTotChg, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMMAINTENANCECHARGESLabel, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMCOMPLETEDCHARGESLabel, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMCOMPLETEDCHARGESVal, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMOPPORTUNITYCHARGESLabel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMOPPORTUNITYCHARGESVal, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.CUMCHARGEELAPSEDTIMEVal, 1, 7);
            this.tableLayoutPanel3.Controls.Add(this.CUMCHARGEELAPSEDTIMELabel, 0, 7);
            this.tableLayoutPanel3.Controls.Add(this.CUMCHARGERENERGYRETURNEDLabel, 2, 8);
            this.tableLayoutPanel3.Controls.Add(this.CUMTIMEINSTORAGEMODELabel, 2, 7);
            this.tableLayoutPanel3.Controls.Add(this.CUMTIMEINSTORAGEMODEVal, 3, 7);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMACINTERRUPTEDCHARGESLabel, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMACRELAYOPENLabel, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMACINTERRUPTEDCHARGESVal, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMACRELAYOPENVal, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMDCINTERRUPTEDCHARGESLabel, 2, 5);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMDCRELAYOPENLabel, 2, 4);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMDCINTERRUPTEDCHARGESVal, 3, 5);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMDCRELAYOPENVal, 3, 4);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMEQUALISATIONCHARGESLabel, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMEQUALISATIONCHARGESVal, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.label20, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.label18, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMMAINTENANCECHARGESVal, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.CUMCHARGERENERGYRETURNEDVal, 3, 8);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMEQUIVALENTFULLCHARGESLabel, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMEQUIVALENTFULLCHARGESVal, 3, 2);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel, 0, 9);
            this.tableLayoutPanel3.Controls.Add(this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal, 1, 9);
            this.tableLayoutPanel3.Controls.Add(this.CUMCHARGERAHRETURNEDVal, 3, 9);
            this.tableLayoutPanel3.Controls.Add(this.CUMCHARGERAHRETURNEDLabel, 2, 9);
            this.tableLayoutPanel3.Controls.Add(this.CUMEQUIVALENTFULLPOWERHRLabel, 0, 8);
            this.tableLayoutPanel3.Controls.Add(this.CUMEQUIVALENTFULLPOWERHRVal, 1, 8);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 112);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 10;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(804, 212);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // pcntTotChg
            // 
            this.pcntTotChg.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pcntTotChg.AutoSize = true;
            this.pcntTotChg.Location = new System.Drawing.Point(645, 25);
            this.pcntTotChg.Name = "pcntTotChg";
            this.pcntTotChg.Size = new System.Drawing.Size(63, 13);
            this.pcntTotChg.TabIndex = 37;
            this.pcntTotChg.Text = "pcntTotChg";
            // 
            // CUMNUMMAINTENANCECHARGESLabel
            // 
            this.CUMNUMMAINTENANCECHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMMAINTENANCECHARGESLabel.AutoSize = true;
            this.CUMNUMMAINTENANCECHARGESLabel.Location = new System.Drawing.Point(404, 4);
            this.CUMNUMMAINTENANCECHARGESLabel.Name = "CUMNUMMAINTENANCECHARGESLabel";
            this.CUMNUMMAINTENANCECHARGESLabel.Size = new System.Drawing.Size(141, 13);
            this.CUMNUMMAINTENANCECHARGESLabel.TabIndex = 35;
            this.CUMNUMMAINTENANCECHARGESLabel.Text = "Total Maintenance Charges:";
            // 
            // CUMNUMCOMPLETEDCHARGESLabel
            // 
            this.CUMNUMCOMPLETEDCHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMCOMPLETEDCHARGESLabel.AutoSize = true;
            this.CUMNUMCOMPLETEDCHARGESLabel.Location = new System.Drawing.Point(3, 4);
            this.CUMNUMCOMPLETEDCHARGESLabel.Name = "CUMNUMCOMPLETEDCHARGESLabel";
            this.CUMNUMCOMPLETEDCHARGESLabel.Size = new System.Drawing.Size(129, 13);
            this.CUMNUMCOMPLETEDCHARGESLabel.TabIndex = 9;
            this.CUMNUMCOMPLETEDCHARGESLabel.Text = "Total Completed Charges:";
            // 
            // CUMNUMCOMPLETEDCHARGESVal
            // 
            this.CUMNUMCOMPLETEDCHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMCOMPLETEDCHARGESVal.AutoSize = true;
            this.CUMNUMCOMPLETEDCHARGESVal.Location = new System.Drawing.Point(244, 0);
            this.CUMNUMCOMPLETEDCHARGESVal.Name = "CUMNUMCOMPLETEDCHARGESVal";
            this.CUMNUMCOMPLETEDCHARGESVal.Size = new System.Drawing.Size(152, 21);
            this.CUMNUMCOMPLETEDCHARGESVal.TabIndex = 21;
            this.CUMNUMCOMPLETEDCHARGESVal.Text = "CUMNUMCOMPLETEDCHARGE";
            // 
            // CUMNUMOPPORTUNITYCHARGESLabel
            // 
            this.CUMNUMOPPORTUNITYCHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMOPPORTUNITYCHARGESLabel.AutoSize = true;
            this.CUMNUMOPPORTUNITYCHARGESLabel.Location = new System.Drawing.Point(3, 25);
            this.CUMNUMOPPORTUNITYCHARGESLabel.Name = "CUMNUMOPPORTUNITYCHARGESLabel";
            this.CUMNUMOPPORTUNITYCHARGESLabel.Size = new System.Drawing.Size(141, 13);
            this.CUMNUMOPPORTUNITYCHARGESLabel.TabIndex = 20;
            this.CUMNUMOPPORTUNITYCHARGESLabel.Text = "Total Opportunistic Charges:";
            // 
            // CUMNUMOPPORTUNITYCHARGESVal
            // 
            this.CUMNUMOPPORTUNITYCHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMOPPORTUNITYCHARGESVal.AutoSize = true;
            this.CUMNUMOPPORTUNITYCHARGESVal.Location = new System.Drawing.Point(244, 21);
            this.CUMNUMOPPORTUNITYCHARGESVal.Name = "CUMNUMOPPORTUNITYCHARGESVal";
            this.CUMNUMOPPORTUNITYCHARGESVal.Size = new System.Drawing.Size(149, 21);
            this.CUMNUMOPPORTUNITYCHARGESVal.TabIndex = 23;
            this.CUMNUMOPPORTUNITYCHARGESVal.Text = "CUMNUMOPPORTUNITYCHARGES";
            // 
            // CUMCHARGEELAPSEDTIMEVal
            // 
            this.CUMCHARGEELAPSEDTIMEVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMCHARGEELAPSEDTIMEVal.AutoSize = true;
            this.CUMCHARGEELAPSEDTIMEVal.Location = new System.Drawing.Point(244, 151);
            this.CUMCHARGEELAPSEDTIMEVal.Name = "CUMCHARGEELAPSEDTIMEVal";
            this.CUMCHARGEELAPSEDTIMEVal.Size = new System.Drawing.Size(151, 13);
            this.CUMCHARGEELAPSEDTIMEVal.TabIndex = 25;
            this.CUMCHARGEELAPSEDTIMEVal.Text = "CUMCHARGEELAPSEDTIME";
            // 
            // CUMCHARGEELAPSEDTIMELabel
            // 
            this.CUMCHARGEELAPSEDTIMELabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMCHARGEELAPSEDTIMELabel.AutoSize = true;
            this.CUMCHARGEELAPSEDTIMELabel.Location = new System.Drawing.Point(3, 151);
            this.CUMCHARGEELAPSEDTIMELabel.Name = "CUMCHARGEELAPSEDTIMELabel";
            this.CUMCHARGEELAPSEDTIMELabel.Size = new System.Drawing.Size(102, 13);
            this.CUMCHARGEELAPSEDTIMELabel.TabIndex = 7;
            this.CUMCHARGEELAPSEDTIMELabel.Text = "Total Charge Hours:";
            // 
            // CUMCHARGERENERGYRETURNEDLabel
            // 
            this.CUMCHARGERENERGYRETURNEDLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMCHARGERENERGYRETURNEDLabel.AutoSize = true;
            this.CUMCHARGERENERGYRETURNEDLabel.Location = new System.Drawing.Point(404, 172);
            this.CUMCHARGERENERGYRETURNEDLabel.Name = "CUMCHARGERENERGYRETURNEDLabel";
            this.CUMCHARGERENERGYRETURNEDLabel.Size = new System.Drawing.Size(117, 13);
            this.CUMCHARGERENERGYRETURNEDLabel.TabIndex = 6;
            this.CUMCHARGERENERGYRETURNEDLabel.Text = "Total Energy Returned:";
            // 
            // CUMTIMEINSTORAGEMODELabel
            // 
            this.CUMTIMEINSTORAGEMODELabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMTIMEINSTORAGEMODELabel.AutoSize = true;
            this.CUMTIMEINSTORAGEMODELabel.Location = new System.Drawing.Point(404, 151);
            this.CUMTIMEINSTORAGEMODELabel.Name = "CUMTIMEINSTORAGEMODELabel";
            this.CUMTIMEINSTORAGEMODELabel.Size = new System.Drawing.Size(111, 13);
            this.CUMTIMEINSTORAGEMODELabel.TabIndex = 14;
            this.CUMTIMEINSTORAGEMODELabel.Text = "Total Time in Storage:";
            // 
            // CUMTIMEINSTORAGEMODEVal
            // 
            this.CUMTIMEINSTORAGEMODEVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMTIMEINSTORAGEMODEVal.AutoSize = true;
            this.CUMTIMEINSTORAGEMODEVal.Location = new System.Drawing.Point(645, 151);
            this.CUMTIMEINSTORAGEMODEVal.Name = "CUMTIMEINSTORAGEMODEVal";
            this.CUMTIMEINSTORAGEMODEVal.Size = new System.Drawing.Size(152, 13);
            this.CUMTIMEINSTORAGEMODEVal.TabIndex = 32;
            this.CUMTIMEINSTORAGEMODEVal.Text = "CUMTIMEINSTORAGEMODE";
            // 
            // CUMNUMACINTERRUPTEDCHARGESLabel
            // 
            this.CUMNUMACINTERRUPTEDCHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMACINTERRUPTEDCHARGESLabel.AutoSize = true;
            this.CUMNUMACINTERRUPTEDCHARGESLabel.Location = new System.Drawing.Point(3, 109);
            this.CUMNUMACINTERRUPTEDCHARGESLabel.Name = "CUMNUMACINTERRUPTEDCHARGESLabel";
            this.CUMNUMACINTERRUPTEDCHARGESLabel.Size = new System.Drawing.Size(147, 13);
            this.CUMNUMACINTERRUPTEDCHARGESLabel.TabIndex = 12;
            this.CUMNUMACINTERRUPTEDCHARGESLabel.Text = "Total AC Interrupted Charges:";
            // 
            // CUMNUMACRELAYOPENLabel
            // 
            this.CUMNUMACRELAYOPENLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMACRELAYOPENLabel.AutoSize = true;
            this.CUMNUMACRELAYOPENLabel.Location = new System.Drawing.Point(3, 88);
            this.CUMNUMACRELAYOPENLabel.Name = "CUMNUMACRELAYOPENLabel";
            this.CUMNUMACRELAYOPENLabel.Size = new System.Drawing.Size(195, 13);
            this.CUMNUMACRELAYOPENLabel.TabIndex = 3;
            this.CUMNUMACRELAYOPENLabel.Text = "Cumulative Number of AC Relay Opens:";
            // 
            // CUMNUMACINTERRUPTEDCHARGESVal
            // 
            this.CUMNUMACINTERRUPTEDCHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMACINTERRUPTEDCHARGESVal.AutoSize = true;
            this.CUMNUMACINTERRUPTEDCHARGESVal.Location = new System.Drawing.Point(244, 105);
            this.CUMNUMACINTERRUPTEDCHARGESVal.Name = "CUMNUMACINTERRUPTEDCHARGESVal";
            this.CUMNUMACINTERRUPTEDCHARGESVal.Size = new System.Drawing.Size(148, 21);
            this.CUMNUMACINTERRUPTEDCHARGESVal.TabIndex = 30;
            this.CUMNUMACINTERRUPTEDCHARGESVal.Text = "CUMNUMACINTERRUPTEDCHARGES";
            // 
            // CUMNUMACRELAYOPENVal
            // 
            this.CUMNUMACRELAYOPENVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMACRELAYOPENVal.AutoSize = true;
            this.CUMNUMACRELAYOPENVal.Location = new System.Drawing.Point(244, 88);
            this.CUMNUMACRELAYOPENVal.Name = "CUMNUMACRELAYOPENVal";
            this.CUMNUMACRELAYOPENVal.Size = new System.Drawing.Size(135, 13);
            this.CUMNUMACRELAYOPENVal.TabIndex = 24;
            this.CUMNUMACRELAYOPENVal.Text = "CUMNUMACRELAYOPEN";
            this.CUMNUMACRELAYOPENVal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // CUMNUMDCINTERRUPTEDCHARGESLabel
            // 
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.AutoSize = true;
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.Location = new System.Drawing.Point(404, 109);
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.Name = "CUMNUMDCINTERRUPTEDCHARGESLabel";
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.Size = new System.Drawing.Size(148, 13);
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.TabIndex = 11;
            this.CUMNUMDCINTERRUPTEDCHARGESLabel.Text = "Total DC Interrupted Charges:";
            // 
            // CUMNUMDCRELAYOPENLabel
            // 
            this.CUMNUMDCRELAYOPENLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMDCRELAYOPENLabel.AutoSize = true;
            this.CUMNUMDCRELAYOPENLabel.Location = new System.Drawing.Point(404, 88);
            this.CUMNUMDCRELAYOPENLabel.Name = "CUMNUMDCRELAYOPENLabel";
            this.CUMNUMDCRELAYOPENLabel.Size = new System.Drawing.Size(191, 13);
            this.CUMNUMDCRELAYOPENLabel.TabIndex = 4;
            this.CUMNUMDCRELAYOPENLabel.Text = "Cumulative Number of DC Relay Open:";
            // 
            // CUMNUMDCINTERRUPTEDCHARGESVal
            // 
            this.CUMNUMDCINTERRUPTEDCHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMDCINTERRUPTEDCHARGESVal.AutoSize = true;
            this.CUMNUMDCINTERRUPTEDCHARGESVal.Location = new System.Drawing.Point(645, 105);
            this.CUMNUMDCINTERRUPTEDCHARGESVal.Name = "CUMNUMDCINTERRUPTEDCHARGESVal";
            this.CUMNUMDCINTERRUPTEDCHARGESVal.Size = new System.Drawing.Size(156, 21);
            this.CUMNUMDCINTERRUPTEDCHARGESVal.TabIndex = 28;
            this.CUMNUMDCINTERRUPTEDCHARGESVal.Text = "CUMNUMDCINTERRUPTEDCHARGES";
            // 
            // CUMNUMDCRELAYOPENVal
            // 
            this.CUMNUMDCRELAYOPENVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMDCRELAYOPENVal.AutoSize = true;
            this.CUMNUMDCRELAYOPENVal.Location = new System.Drawing.Point(645, 88);
            this.CUMNUMDCRELAYOPENVal.Name = "CUMNUMDCRELAYOPENVal";
            this.CUMNUMDCRELAYOPENVal.Size = new System.Drawing.Size(136, 13);
            this.CUMNUMDCRELAYOPENVal.TabIndex = 31;
            this.CUMNUMDCRELAYOPENVal.Text = "CUMNUMDCRELAYOPEN";
            // 
            // CUMNUMEQUALISATIONCHARGESLabel
            // 
            this.CUMNUMEQUALISATIONCHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMEQUALISATIONCHARGESLabel.AutoSize = true;
            this.CUMNUMEQUALISATIONCHARGESLabel.Location = new System.Drawing.Point(3, 46);
            this.CUMNUMEQUALISATIONCHARGESLabel.Name = "CUMNUMEQUALISATIONCHARGESLabel";
            this.CUMNUMEQUALISATIONCHARGESLabel.Size = new System.Drawing.Size(136, 13);
            this.CUMNUMEQUALISATIONCHARGESLabel.TabIndex = 10;
            this.CUMNUMEQUALISATIONCHARGESLabel.Text = "Total Equalization Charges:";
            // 
            // CUMNUMEQUALISATIONCHARGESVal
            // 
            this.CUMNUMEQUALISATIONCHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMEQUALISATIONCHARGESVal.AutoSize = true;
            this.CUMNUMEQUALISATIONCHARGESVal.Location = new System.Drawing.Point(244, 42);
            this.CUMNUMEQUALISATIONCHARGESVal.Name = "CUMNUMEQUALISATIONCHARGESVal";
            this.CUMNUMEQUALISATIONCHARGESVal.Size = new System.Drawing.Size(150, 21);
            this.CUMNUMEQUALISATIONCHARGESVal.TabIndex = 22;
            this.CUMNUMEQUALISATIONCHARGESVal.Text = "CUMNUMEQUALISATIONCHARGES";
            // 
            // label20
            // 
            this.label20.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(404, 25);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(171, 13);
            this.label20.TabIndex = 36;
            this.label20.Text = "Complete charges / Total charges:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 63);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(0, 13);
            this.label18.TabIndex = 34;
            // 
            // CUMNUMMAINTENANCECHARGESVal
            // 
            this.CUMNUMMAINTENANCECHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMMAINTENANCECHARGESVal.AutoSize = true;
            this.CUMNUMMAINTENANCECHARGESVal.Location = new System.Drawing.Point(645, 0);
            this.CUMNUMMAINTENANCECHARGESVal.Name = "CUMNUMMAINTENANCECHARGESVal";
            this.CUMNUMMAINTENANCECHARGESVal.Size = new System.Drawing.Size(156, 21);
            this.CUMNUMMAINTENANCECHARGESVal.TabIndex = 38;
            this.CUMNUMMAINTENANCECHARGESVal.Text = "CUMNUMMAINTENANCECHARGES";
            // 
            // CUMCHARGERENERGYRETURNEDVal
            // 
            this.CUMCHARGERENERGYRETURNEDVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMCHARGERENERGYRETURNEDVal.AutoSize = true;
            this.CUMCHARGERENERGYRETURNEDVal.Location = new System.Drawing.Point(645, 168);
            this.CUMCHARGERENERGYRETURNEDVal.Name = "CUMCHARGERENERGYRETURNEDVal";
            this.CUMCHARGERENERGYRETURNEDVal.Size = new System.Drawing.Size(151, 21);
            this.CUMCHARGERENERGYRETURNEDVal.TabIndex = 33;
            this.CUMCHARGERENERGYRETURNEDVal.Text = "CUMCHARGERENERGYRETURNED";
            // 
            // CUMNUMEQUIVALENTFULLCHARGESLabel
            // 
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.AutoSize = true;
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.Location = new System.Drawing.Point(404, 46);
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.Name = "CUMNUMEQUIVALENTFULLCHARGESLabel";
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.Size = new System.Drawing.Size(148, 13);
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.TabIndex = 39;
            this.CUMNUMEQUIVALENTFULLCHARGESLabel.Text = "Total Equivalent Full Charges:";
            // 
            // CUMNUMEQUIVALENTFULLCHARGESVal
            // 
            this.CUMNUMEQUIVALENTFULLCHARGESVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMEQUIVALENTFULLCHARGESVal.AutoSize = true;
            this.CUMNUMEQUIVALENTFULLCHARGESVal.Location = new System.Drawing.Point(645, 42);
            this.CUMNUMEQUIVALENTFULLCHARGESVal.Name = "CUMNUMEQUIVALENTFULLCHARGESVal";
            this.CUMNUMEQUIVALENTFULLCHARGESVal.Size = new System.Drawing.Size(150, 21);
            this.CUMNUMEQUIVALENTFULLCHARGESVal.TabIndex = 40;
            this.CUMNUMEQUIVALENTFULLCHARGESVal.Text = "CUMNUMEQUIVALENTFULLCHARGES";
            // 
            // CUMNUMCHARGERSSTARTEDWOAHTARGETLabel
            // 
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.AutoSize = true;
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.Location = new System.Drawing.Point(3, 194);
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.Name = "CUMNUMCHARGERSSTARTEDWOAHTARGETLabel";
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.Size = new System.Drawing.Size(98, 13);
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.TabIndex = 13;
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETLabel.Text = "Amp-Hr Reference:";
            // 
            // CUMNUMCHARGERSSTARTEDWOAHTARGETVal
            // 
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.AutoSize = true;
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.Location = new System.Drawing.Point(244, 189);
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.Name = "CUMNUMCHARGERSSTARTEDWOAHTARGETVal";
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.Size = new System.Drawing.Size(152, 23);
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.TabIndex = 29;
            this.CUMNUMCHARGERSSTARTEDWOAHTARGETVal.Text = "CUMNUMCHARGERSSTARTEDWOAHTARGET";
            // 
            // CUMCHARGERAHRETURNEDVal
            // 
            this.CUMCHARGERAHRETURNEDVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMCHARGERAHRETURNEDVal.AutoSize = true;
            this.CUMCHARGERAHRETURNEDVal.Location = new System.Drawing.Point(645, 189);
            this.CUMCHARGERAHRETURNEDVal.Name = "CUMCHARGERAHRETURNEDVal";
            this.CUMCHARGERAHRETURNEDVal.Size = new System.Drawing.Size(152, 23);
            this.CUMCHARGERAHRETURNEDVal.TabIndex = 26;
            this.CUMCHARGERAHRETURNEDVal.Text = "CUMCHARGERAHRETURNED";
            // 
            // CUMCHARGERAHRETURNEDLabel
            // 
            this.CUMCHARGERAHRETURNEDLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMCHARGERAHRETURNEDLabel.AutoSize = true;
            this.CUMCHARGERAHRETURNEDLabel.Location = new System.Drawing.Point(404, 194);
            this.CUMCHARGERAHRETURNEDLabel.Name = "CUMCHARGERAHRETURNEDLabel";
            this.CUMCHARGERAHRETURNEDLabel.Size = new System.Drawing.Size(119, 13);
            this.CUMCHARGERAHRETURNEDLabel.TabIndex = 5;
            this.CUMCHARGERAHRETURNEDLabel.Text = "Total Amp-Hr Returned:";
            // 
            // CUMEQUIVALENTFULLPOWERHRLabel
            // 
            this.CUMEQUIVALENTFULLPOWERHRLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMEQUIVALENTFULLPOWERHRLabel.AutoSize = true;
            this.CUMEQUIVALENTFULLPOWERHRLabel.Location = new System.Drawing.Point(3, 172);
            this.CUMEQUIVALENTFULLPOWERHRLabel.Name = "CUMEQUIVALENTFULLPOWERHRLabel";
            this.CUMEQUIVALENTFULLPOWERHRLabel.Size = new System.Drawing.Size(170, 13);
            this.CUMEQUIVALENTFULLPOWERHRLabel.TabIndex = 8;
            this.CUMEQUIVALENTFULLPOWERHRLabel.Text = "Total Equivalent Full Power Hours:";
            // 
            // CUMEQUIVALENTFULLPOWERHRVal
            // 
            this.CUMEQUIVALENTFULLPOWERHRVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CUMEQUIVALENTFULLPOWERHRVal.AutoSize = true;
            this.CUMEQUIVALENTFULLPOWERHRVal.Location = new System.Drawing.Point(244, 168);
            this.CUMEQUIVALENTFULLPOWERHRVal.Name = "CUMEQUIVALENTFULLPOWERHRVal";
            this.CUMEQUIVALENTFULLPOWERHRVal.Size = new System.Drawing.Size(151, 21);
            this.CUMEQUIVALENTFULLPOWERHRVal.TabIndex = 27;
            this.CUMEQUIVALENTFULLPOWERHRVal.Text = "CUMEQUIVALENTFULLPOWERHR";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51F));
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel5, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.chargerHistoryListView, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 330);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(804, 213);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // LASTAPPINFOLabel
            // 
            this.LASTAPPINFOLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.LASTAPPINFOLabel.AutoSize = true;
            this.LASTAPPINFOLabel.Location = new System.Drawing.Point(64, 10);
            this.LASTAPPINFOLabel.Name = "LASTAPPINFOLabel";
            this.LASTAPPINFOLabel.Size = new System.Drawing.Size(85, 13);
            this.LASTAPPINFOLabel.TabIndex = 33;
            this.LASTAPPINFOLabel.Text = "Active Software:";
            this.LASTAPPINFOLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LASTAPPINFOVal
            // 
            this.LASTAPPINFOVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LASTAPPINFOVal.AutoSize = true;
            this.LASTAPPINFOVal.Location = new System.Drawing.Point(155, 10);
            this.LASTAPPINFOVal.Name = "LASTAPPINFOVal";
            this.LASTAPPINFOVal.Size = new System.Drawing.Size(80, 13);
            this.LASTAPPINFOVal.TabIndex = 34;
            this.LASTAPPINFOVal.Text = "LASTAPPINFO";
            // 
            // DEFAULTALGOVERLabel
            // 
            this.DEFAULTALGOVERLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.DEFAULTALGOVERLabel.AutoSize = true;
            this.DEFAULTALGOVERLabel.Location = new System.Drawing.Point(32, 42);
            this.DEFAULTALGOVERLabel.Name = "DEFAULTALGOVERLabel";
            this.DEFAULTALGOVERLabel.Size = new System.Drawing.Size(117, 13);
            this.DEFAULTALGOVERLabel.TabIndex = 35;
            this.DEFAULTALGOVERLabel.Text = "Active Charging Profile:";
            // 
            // DEFAULTALGOVERVal
            // 
            this.DEFAULTALGOVERVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DEFAULTALGOVERVal.AutoSize = true;
            this.DEFAULTALGOVERVal.Location = new System.Drawing.Point(155, 42);
            this.DEFAULTALGOVERVal.Name = "DEFAULTALGOVERVal";
            this.DEFAULTALGOVERVal.Size = new System.Drawing.Size(107, 13);
            this.DEFAULTALGOVERVal.TabIndex = 36;
            this.DEFAULTALGOVERVal.Text = "DEFAULTALGOVER";
            // 
            // STOREDALGOVERINFOLabel
            // 
            this.STOREDALGOVERINFOLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.STOREDALGOVERINFOLabel.AutoSize = true;
            this.STOREDALGOVERINFOLabel.Location = new System.Drawing.Point(8, 149);
            this.STOREDALGOVERINFOLabel.Name = "STOREDALGOVERINFOLabel";
            this.STOREDALGOVERINFOLabel.Size = new System.Drawing.Size(141, 13);
            this.STOREDALGOVERINFOLabel.TabIndex = 9;
            this.STOREDALGOVERINFOLabel.Text = "Available Charging Profile(s):";
            // 
            // STOREDSWVERINFOLabel
            // 
            this.STOREDSWVERINFOLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.STOREDSWVERINFOLabel.AutoSize = true;
            this.STOREDSWVERINFOLabel.Location = new System.Drawing.Point(6, 78);
            this.STOREDSWVERINFOLabel.Name = "STOREDSWVERINFOLabel";
            this.STOREDSWVERINFOLabel.Size = new System.Drawing.Size(143, 13);
            this.STOREDSWVERINFOLabel.TabIndex = 29;
            this.STOREDSWVERINFOLabel.Text = "Software in Charger Memory:";
            // 
            // STOREDALGOVERINFOVal1
            // 
            this.STOREDALGOVERINFOVal1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.STOREDALGOVERINFOVal1.AutoSize = true;
            this.STOREDALGOVERINFOVal1.Location = new System.Drawing.Point(155, 143);
            this.STOREDALGOVERINFOVal1.Name = "STOREDALGOVERINFOVal1";
            this.STOREDALGOVERINFOVal1.Size = new System.Drawing.Size(114, 26);
            this.STOREDALGOVERINFOVal1.TabIndex = 28;
            this.STOREDALGOVERINFOVal1.Text = "STOREDALGOVERINFOVal1";
            this.STOREDALGOVERINFOVal1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // STOREDALGOVERINFOVal2
            // 
            this.STOREDALGOVERINFOVal2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.STOREDALGOVERINFOVal2.AutoSize = true;
            this.STOREDALGOVERINFOVal2.Location = new System.Drawing.Point(276, 130);
            this.STOREDALGOVERINFOVal2.Name = "STOREDALGOVERINFOVal2";
            this.STOREDALGOVERINFOVal2.Size = new System.Drawing.Size(51, 52);
            this.STOREDALGOVERINFOVal2.TabIndex = 31;
            this.STOREDALGOVERINFOVal2.Text = "STOREDALGOVERINFOVal2";
            this.STOREDALGOVERINFOVal2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // STOREDALGOVERINFOVal3
            // 
            this.STOREDALGOVERINFOVal3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.STOREDALGOVERINFOVal3.AutoSize = true;
            this.STOREDALGOVERINFOVal3.Location = new System.Drawing.Point(333, 130);
            this.STOREDALGOVERINFOVal3.Name = "STOREDALGOVERINFOVal3";
            this.STOREDALGOVERINFOVal3.Size = new System.Drawing.Size(51, 52);
            this.STOREDALGOVERINFOVal3.TabIndex = 32;
            this.STOREDALGOVERINFOVal3.Text = "STOREDALGOVERINFOVal3";
            this.STOREDALGOVERINFOVal3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // STOREDSWVERINFOVal
            // 
            this.STOREDSWVERINFOVal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.STOREDSWVERINFOVal.AutoSize = true;
            this.STOREDSWVERINFOVal.Location = new System.Drawing.Point(155, 71);
            this.STOREDSWVERINFOVal.Name = "STOREDSWVERINFOVal";
            this.STOREDSWVERINFOVal.Size = new System.Drawing.Size(109, 26);
            this.STOREDSWVERINFOVal.TabIndex = 30;
            this.STOREDSWVERINFOVal.Text = "STOREDSWVERINFO";
            this.STOREDSWVERINFOVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 4;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.14141F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.26615F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.72868F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.47028F));
            this.tableLayoutPanel5.Controls.Add(this.STOREDALGOVERINFOVal3, 3, 3);
            this.tableLayoutPanel5.Controls.Add(this.STOREDALGOVERINFOVal2, 2, 3);
            this.tableLayoutPanel5.Controls.Add(this.STOREDALGOVERINFOVal1, 1, 3);
            this.tableLayoutPanel5.Controls.Add(this.DEFAULTALGOVERVal, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.STOREDSWVERINFOLabel, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.DEFAULTALGOVERLabel, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.LASTAPPINFOLabel, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.STOREDSWVERINFOVal, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.LASTAPPINFOVal, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.STOREDALGOVERINFOLabel, 0, 3);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.90821F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.97585F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20.28986F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 48.79227F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(387, 207);
            this.tableLayoutPanel5.TabIndex = 37;
            // 
            // chargerHistoryListView
            // 
            this.chargerHistoryListView.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chargerHistoryListView.Location = new System.Drawing.Point(404, 3);
            this.chargerHistoryListView.Name = "chargerHistoryListView";
            this.chargerHistoryListView.Size = new System.Drawing.Size(388, 184);
            this.chargerHistoryListView.TabIndex = 38;
            this.chargerHistoryListView.UseCompatibleStateImageBehavior = false;
            this.chargerHistoryListView.Visible = false;
            // 
            // ChargerSummaryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 546);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChargerSummaryForm";
            this.Text = "Charger Summary Form";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label CABLERESISTANCEVal;
        private System.Windows.Forms.Label DQTMODELNUMBERVal;
        private System.Windows.Forms.Label SMPMODELLabel;
        private System.Windows.Forms.Label DQTMODELNUMBERLabel;
        private System.Windows.Forms.Label CABLERESISTANCELabel;
        private System.Windows.Forms.Label SMPMODELVal;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label CUMNUMDCINTERRUPTEDCHARGESLabel;
        private System.Windows.Forms.Label CUMNUMACINTERRUPTEDCHARGESLabel;
        private System.Windows.Forms.Label CUMNUMCOMPLETEDCHARGESLabel;
        private System.Windows.Forms.Label CUMNUMEQUALISATIONCHARGESLabel;
        private System.Windows.Forms.Label CUMNUMOPPORTUNITYCHARGESLabel;
        private System.Windows.Forms.Label CUMEQUIVALENTFULLPOWERHRLabel;
        private System.Windows.Forms.Label CUMCHARGERAHRETURNEDLabel;
        private System.Windows.Forms.Label CUMCHARGEELAPSEDTIMELabel;
        private System.Windows.Forms.Label CUMNUMACRELAYOPENLabel;
        private System.Windows.Forms.Label CUMCHARGERENERGYRETURNEDLabel;
        private System.Windows.Forms.Label CUMTIMEINSTORAGEMODELabel;
        private System.Windows.Forms.Label CUMNUMDCRELAYOPENLabel;
        private System.Windows.Forms.Label CUMNUMCHARGERSSTARTEDWOAHTARGETLabel;
        private System.Windows.Forms.Label CUMNUMCOMPLETEDCHARGESVal;
        private System.Windows.Forms.Label CUMNUMEQUALISATIONCHARGESVal;
        private System.Windows.Forms.Label CUMNUMOPPORTUNITYCHARGESVal;
        private System.Windows.Forms.Label CUMNUMACRELAYOPENVal;
        private System.Windows.Forms.Label CUMCHARGEELAPSEDTIMEVal;
        private System.Windows.Forms.Label CUMCHARGERAHRETURNEDVal;
        private System.Windows.Forms.Label CUMEQUIVALENTFULLPOWERHRVal;
        private System.Windows.Forms.Label CUMNUMDCINTERRUPTEDCHARGESVal;
        private System.Windows.Forms.Label CUMNUMCHARGERSSTARTEDWOAHTARGETVal;
        private System.Windows.Forms.Label CUMNUMACINTERRUPTEDCHARGESVal;
        private System.Windows.Forms.Label CUMNUMDCRELAYOPENVal;
        private System.Windows.Forms.Label CUMTIMEINSTORAGEMODEVal;
        private System.Windows.Forms.Label CUMCHARGERENERGYRETURNEDVal;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label STOREDALGOVERINFOLabel;
        private System.Windows.Forms.Label STOREDALGOVERINFOVal1;
        private System.Windows.Forms.Label STOREDSWVERINFOLabel;
        private System.Windows.Forms.Label STOREDSWVERINFOVal;
        private System.Windows.Forms.Label STOREDALGOVERINFOVal2;
        private System.Windows.Forms.Label STOREDALGOVERINFOVal3;
        private System.Windows.Forms.Label LASTAPPINFOLabel;
        private System.Windows.Forms.Label LASTAPPINFOVal;
        private System.Windows.Forms.Label DEFAULTALGOVERLabel;
        private System.Windows.Forms.Label DEFAULTALGOVERVal;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label pcntTotChg;
        private System.Windows.Forms.Label CUMNUMMAINTENANCECHARGESLabel;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label CUMNUMMAINTENANCECHARGESVal;
        private System.Windows.Forms.Label CUMNUMEQUIVALENTFULLCHARGESVal;
        private System.Windows.Forms.Label CUMNUMEQUIVALENTFULLCHARGESLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.ListView chargerHistoryListView;
    }
}
