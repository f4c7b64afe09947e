using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using Arction.LightningChartUltimate;
using COBSRecordParser;

namespace DataAnalysis
{
	public partial class DataAnalysisMainForm : Form
	{
        /// <summary>
        /// These delegates let the worker thread marshal calls back onto the UI thread through
        /// Invoke.
        /// </summary>
        private delegate void SetChargerMenuTooltipCallback(bool bVisible);
        private delegate void SetProgressPercentageCallback(int percentage);
        private delegate void ShowImportCompletedCallback(MessageBoxIcon messageIcon, int numChargersImported, string errorFile);
    
        public static string SupportFolderPath = Path.Combine(Application.StartupPath, "Support");

        public static int sGraphFormID = 0;

        public static Dictionary<string, CycleSpecificGraphForm> sGraphFormIdToGraphFormLookup = new Dictionary<string,CycleSpecificGraphForm>();

        private struct ColumnAttribute
        {
            public string name;
            public string headerText;
            public Type type;
            public DataGridViewAutoSizeColumnMode autoSizeMode;
            public bool visibility;
            
            public ColumnAttribute(string name, string headerText, Type type, DataGridViewAutoSizeColumnMode autoSizeMode, bool visibility)
            {
                this.name = name;
                this.headerText = headerText;
                this.type = type;
                this.autoSizeMode = autoSizeMode;
                this.visibility = visibility;
            }
        }

        public static DataRecordMetaData sDataRecordMetaData =
            new DataRecordMetaData(
                Path.Combine(SupportFolderPath, @"DataFormats.xml"),
                Path.Combine(SupportFolderPath, @"DataFields.xml"),
                Path.Combine(SupportFolderPath, @"DataRecords.xml"),
                Path.Combine(SupportFolderPath, @"FieldValueMap.xml"));
            
        private void ImportLogData_Click(object sender, EventArgs eventArgs)
        {
            OpenFileDialog logDataBrowserDialog = new OpenFileDialog();
            
            logDataBrowserDialog.InitialDirectory = currLogFolderLocation;
            logDataBrowserDialog.Multiselect = true;
            logDataBrowserDialog.RestoreDirectory = true;
            logDataBrowserDialog.Title = "Open Log File";
            logDataBrowserDialog.DefaultExt = "IMD";
            logDataBrowserDialog.Filter = "IMDD files (*.IMD)|*.IMD|NVSD files (*.NVS)|*.NVS|Memory Files (*.*)|*.M??";
            // FilterIndex is 1-based, so 3 selects the "Memory Files" entry.
            logDataBrowserDialog.FilterIndex = 3;

            // The loop always ends after one pass; both branches break.
            while (true)
            {
                if (logDataBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    string[] filePaths = logDataBrowserDialog.FileNames;
                    if (filePaths.Length > 0)
                    {
                        // FileName is the first selected file; every selection comes from one
                        // folder, so its directory becomes the next starting folder.
                        currLogFolderLocation = System.IO.Path.GetDirectoryName(logDataBrowserDialog.FileName);
                        SaveUserSetting(sLOG_FOLDER_LOCATION, currLogFolderLocation);
                        string importMode = ChargerDataHandler.InteractionWrapper.ImportMemoryAndNVSDataAnalysisConfigurationOptions.eCanOverwrite;

                        string confirmationString = "Are you sure you would like to import " + filePaths.Length +
                            " db file(s) into the data analysis tool?";

                        DialogResult result = MessageBox.Show(confirmationString, "Import Current Logs Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (result == DialogResult.OK)
                        {
                            BackgroundWorker bg = new BackgroundWorker();

                            bg.DoWork +=
                                delegate(object d, DoWorkEventArgs e)
                                {
                                    SetupForImport();

                                    int numChargersImported = 0;
                                    string importErrorMsgs = String.Empty;
                                    MessageBoxIcon messageBoxIcon = System.Windows.Forms.MessageBoxIcon.None;

                                    try
                                    {
                                        Dictionary<string, List<string>> newChargerVec = 
                                            ChargerDataHandler.InteractionWrapper.ImportData(cnn, SupportFolderPath, filePaths,
                                            SetProgressPercentage, importMode, ref importErrorMsgs);
                    
                                        UpdateNewChargerVec(newChargerVec);
                    
                                        // The result is the total of all list lengths, not the
                                        // number of keys. For example, { "A": [x, y], "B": [z] }
                                        // gives 3.
                                        numChargersImported = newChargerVec.Aggregate(0, (count, nextPair) => count + nextPair.Value.Count);
                                    }
                                    catch (Exception exc)
                                    {
                                        // This adds to any messages the import collected before it
                                        // threw. numChargersImported stays 0 and
                                        // UpdateNewChargerVec is skipped.
                                        importErrorMsgs += Environment.NewLine + exc.Message;
                                        messageBoxIcon = MessageBoxIcon.Error;
                                    }

                                    // The file is named with eight digits (day, month, year), so
                                    // every import on the same day appends to one file.
                                    string loggingFilePath = Path.Combine(loggingFolderPath, DateTime.Today.ToString("ddMMyyyy") + ".txt");
                            
                                    // An empty message string means the import reported nothing,
                                    // and the icon stays None.
                                    if (importErrorMsgs != String.Empty)
                                    {
                                        // A timestamp header separates this run from earlier
                                        // entries in the same day's file.
                                        importErrorMsgs = DateTime.Now.ToString() + Environment.NewLine + importErrorMsgs + Environment.NewLine;

                                        File.AppendAllText(loggingFilePath, importErrorMsgs);

                                        // In WinForms, Stop and Error share one enum value. An
                                        // exception therefore keeps the error icon, and warnings
                                        // alone give Warning.
                                        messageBoxIcon = (messageBoxIcon != MessageBoxIcon.Error ?  MessageBoxIcon.Warning : MessageBoxIcon.Stop);
                                    }

                                    // This runs on the worker thread and marshals through Invoke.
                                    // Invoke blocks until the user closes the message box, so the
                                    // completion handler runs only after that.
                                    ShowImportCompleted(messageBoxIcon, numChargersImported, loggingFilePath);
                                };

                            bg.RunWorkerCompleted +=
                                delegate(object d, RunWorkerCompletedEventArgs e)
                                {
                                    // RunWorkerCompleted is raised on the UI thread because the
                                    // worker was started from it, so the controls below can be
                                    // touched directly.
                                    SetChargerMenuTooltip(true /*bVisible*/);
                                    ((DataTable)mChargerCycleSummaryListDataGridView.DataSource).Clear();
                                    ((DataTable)ChargerSummaryDataGridView.DataSource).Clear();
                                    sSerialNumToFaultsCycleId.Clear();
                                    sSerialNumToAlarmsCycleId.Clear();
                                    sLoadedChargers.Clear();
                                    InitializeChargerListBox();
                                    
                                    //Only check previously bolded charger items
                                    checkAllBoldChargers();

                                    // Pop throws on an empty stack, so an entry must have been
                                    // pushed before the worker ran. Layout resumes only when the
                                    // last entry is popped.
                                    refreshStack.Pop();

                                    if (refreshStack.Count == 0)
                                    {
                                        // Cursor and layout are restored only when no other
                                        // refresh is still pending.
                                        Cursor.Current = Cursors.Default;
                                        this.ResumeLayout();
                                    }

                                    //Gotta close it explicitly
                                    progressForm.Close();
                                }; 

                            bg.RunWorkerAsync();                        
                        }

                        foreach (string currFilePath in filePaths)
                        {
                            string msg = String.Format("Imported file {0}", currFilePath);
                            LogMessage(msg);
                        }
                    }
                    break;
                }
                else
                {
                    break;
                }
            }
        }
    }
}
