/*
 * Imports charger log files and keeps the main form's shared settings and lookup data. User
 * settings live as "name=value" lines in a text file under the data folder, and the import dialog
 * opens in the log folder saved there. Once files are chosen, the folder is saved and the user
 * confirms. A background worker is then started in "CAN" mode with the paths, and each path is
 * written to the day's log file. Static fields hold the Support folder path, the record metadata
 * loaded from four XML files in that folder, and the graph form ID counter and lookup, all shared
 * by every form instance.
 */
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
        private delegate void SetChargerMenuTooltipCallback(bool bVisible);
        private delegate void SetProgressPercentageCallback(int percentage);
        private delegate void ShowImportCompletedCallback(MessageBoxIcon messageIcon, int numChargersImported, string errorFile);
    
        /// <summary>
        /// Found beside the executable, whereas UserSettingsFilePath is found under
        /// Program.dataFolder; the two Support folders can differ.
        /// </summary>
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

        /// <summary>
        /// Uses SupportFolderPath, which is declared earlier in this file, so its initializer runs
        /// first; moving this field above it would build the paths while SupportFolderPath is still
        /// null.
        /// </summary>
        public static DataRecordMetaData sDataRecordMetaData =
            new DataRecordMetaData(
                Path.Combine(SupportFolderPath, @"DataFormats.xml"),
                Path.Combine(SupportFolderPath, @"DataFields.xml"),
                Path.Combine(SupportFolderPath, @"DataRecords.xml"),
                Path.Combine(SupportFolderPath, @"FieldValueMap.xml"));
            
        private string loggingFolderPath;
        private string reportFolderPath;
        private string DBFilePath;
        private string ViewFilePath;

        /// <summary>
        /// Column k of the charge cycle table shows column queryToDisplayColumnLookup[k] of the
        /// summary query.
        /// </summary>
        private List<int> queryToDisplayColumnLookup = new List<int>();
        private bool allowRangeChange = true;
        private int chargerListBoxSelectedIdx;
        private BackgroundWorker CheckForUSB;
        private ProgressForm progressForm;
        private BinParseFileSelectionForm binParseFileSelectionForm;
        private NvsParseFileSelectionForm nvsParseFileSelectionForm;
        private CurveExportSelectionForm curveExportSelectionForm;
        private AddFleetForm addFleetForm;
        private RenameFleetForm renameFleetForm;

        /// <summary>
        /// User settings are kept as "name=value" lines in the Support folder of the data folder.
        /// </summary>
        private const string sLOG_FOLDER_LOCATION = "LogFolderLocation";
        private static string UserSettingsFilePath { get { return Path.Combine(Program.dataFolder, "Support", "UserSettings.txt"); } }
        /// <summary>
        /// Read once as each form is built; gives "" when the settings file or the line is absent,
        /// which leaves the dialog's starting folder unset.
        /// </summary>
        private string currLogFolderLocation = ReadUserSetting(sLOG_FOLDER_LOCATION);

        private static string ReadUserSetting(string name)
        {
            if (!File.Exists(UserSettingsFilePath))
            {
                return "";
            }
            // If a name has several lines, the last one wins; for "LogFolderLocation=C:\Logs" the
            // name is 17 characters, so Substring(18) returns "C:\Logs".
            string line = File.ReadAllLines(UserSettingsFilePath).LastOrDefault(l => l.StartsWith(name + "="));
            return line == null ? "" : line.Substring(name.Length + 1);
        }

        private static void SaveUserSetting(string name, string value)
        {
            // Drops every existing line for this name and appends one new line, so each name ends
            // with a single entry while other settings keep their order; writing requires the
            // Support folder to already exist.
            List<string> lines = File.Exists(UserSettingsFilePath) ? File.ReadAllLines(UserSettingsFilePath).Where(l => !l.StartsWith(name + "=")).ToList() : new List<string>();
            lines.Add(name + "=" + value);
            File.WriteAllLines(UserSettingsFilePath, lines);
        }

        /// <summary>
        /// Appends a timestamped line to the day's file in the logging folder, the file that the
        /// import writes its errors to.
        /// </summary>
        private void LogMessage(string msg)
        {
            // The file name is the current day as eight digits in day, month, year order;
            // AppendAllText creates the file on the first message of a day, and loggingFolderPath
            // must already be set.
            File.AppendAllText(Path.Combine(loggingFolderPath, DateTime.Today.ToString("ddMMyyyy") + ".txt"), DateTime.Now.ToString() + " " + msg + Environment.NewLine);
        }

        private void ImportLogData_Click(object sender, EventArgs eventArgs)
        {
            OpenFileDialog logDataBrowserDialog = new OpenFileDialog();
            
            logDataBrowserDialog.InitialDirectory = currLogFolderLocation;
            logDataBrowserDialog.Multiselect = true;
            logDataBrowserDialog.RestoreDirectory = true;
            logDataBrowserDialog.Title = "Open Log File";
            logDataBrowserDialog.DefaultExt = "IMD";
            logDataBrowserDialog.Filter = "IMDD files (*.IMD)|*.IMD|NVSD files (*.NVS)|*.NVS|Memory Files (*.*)|*.M??";
            // FilterIndex is 1-based, so 3 makes the *.M?? memory-file filter the default.
            logDataBrowserDialog.FilterIndex = 3;

            // Both branches end in break, so the dialog is shown once per click.
            while (true)
            {
                if (logDataBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    string[] filePaths = logDataBrowserDialog.FileNames;
                    if (filePaths.Length > 0)
                    {
                        // FileName is the first selected file; a multi-select dialog returns files
                        // from one folder, so its folder stands for all of them.
                        currLogFolderLocation = System.IO.Path.GetDirectoryName(logDataBrowserDialog.FileName);
                        SaveUserSetting(sLOG_FOLDER_LOCATION, currLogFolderLocation);
                        string importMode = "CAN";

                        string confirmationString = "Are you sure you would like to import " + filePaths.Length +
                            " db file(s) into the data analysis tool?";

                        DialogResult result = MessageBox.Show(confirmationString, "Import Current Logs Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (result == DialogResult.OK)
                        {
                            // RunWorkerAsync returns at once, so the messages below record that
                            // each file was queued, not that it was imported.
                            GetImportAndRefreshBackgroundWorker(importMode, filePaths).RunWorkerAsync();                        

                            foreach (string currFilePath in filePaths)
                            {
                                string msg = String.Format("Imported file {0}", currFilePath);
                                LogMessage(msg);
                            }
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
