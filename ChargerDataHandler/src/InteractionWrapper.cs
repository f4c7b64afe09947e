using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Data.SQLite;

using COBSRecordParser;

namespace ChargerDataHandler
{
    public class InteractionWrapper
    {

        /// <summary>
        /// Imports all the valid COBS files in the given paths along with logs for each charger
        /// </summary>
        /// <param name="cnn">The db connection object</param>
        /// <param name="supportFolderPath">The path to the folder with the necessary supporting files (DataFields.xml, DataRecords.xml, etc)</param>
        /// <param name="filePaths">The paths to the files and folders with logs and cobs files</param>
        /// <param name="importMode">USB, CAN or All</param>
        /// <param name="strError">A string that is set in upon running, containing all errors that occurred</param>
        public static Dictionary<string, List<string>> ImportData(SQLiteConnection cnn, string supportFolderPath, string[] filePaths, string importMode, out string strError)
        {
            // This overload reports no progress and passes a handler that does nothing.
            return ImportData(cnn, supportFolderPath, filePaths, x => { }, importMode, out strError);
        }

        public static Dictionary<string, List<string>> ImportData(SQLiteConnection cnn, string supportFolderPath, string[] filePaths, Action<int> progressBarFunction, string importMode, out string strError)
        {
            // Progress is reported as fixed milestones of 0, 30, 50, 75 and 100 between the main
            // steps, not measured work.
            progressBarFunction(0);
            strError = "";

            DataRecordMetaData sDataRecordMetaData = GetDataRecordMetaData(supportFolderPath);

            // Query database
            Dictionary<string, Dictionary<string, string>> serialNumToChargerCId_Fleet; // the CId and fleet name that we stored the charger in for serial num
            Dictionary<string, byte[]> serialNumToNVSData;
            Dictionary<string, bool> serialNumToIsCobs;
            Dictionary<string, string> serialNumToSyslog;
            // These dictionaries start with what is already stored. The conditioners below receive
            // them by ref and add the data found in the imported files.
            SQLiteDatabaseWrapper.GetAllChargerInfo(cnn, supportFolderPath, out serialNumToNVSData, out serialNumToIsCobs, out serialNumToSyslog, out serialNumToChargerCId_Fleet);

            progressBarFunction(30);

            // Copy the folders needed to extract data from
            Dictionary<string, Dictionary<string, List<byte>>> serialNumToInputFiles;
            // Any mode other than "USB" or "CAN", including null, takes the mixed path, which
            // handles both folders and CAN files.
            switch (importMode)
            {
                case "USB":
                    serialNumToInputFiles = InputConditioner.CopyAllValidBinFilesFromFolder(filePaths, ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, ref strError);
                    break;
                case "CAN":
                    List<string> binFiles;
                    InputConditioner.GetBINFiles(filePaths, out binFiles);
                    serialNumToInputFiles = InputConditioner.CopyValidBinFilesFromCANFiles(binFiles.ToArray(), supportFolderPath, sDataRecordMetaData, ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, ref strError);
                    break;
                default:
                    serialNumToInputFiles = CopyAllValidBinFiles(supportFolderPath, sDataRecordMetaData, ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, ref strError, filePaths);
                    break;
            }

            progressBarFunction(50);

            // Insert chargers into db
            Dictionary<string, List<string>> fleetToSerialNumbers = InsertChargersIntoDatabase(cnn, serialNumToInputFiles.Keys.ToList(), serialNumToChargerCId_Fleet, serialNumToNVSData, serialNumToIsCobs, serialNumToSyslog);

            progressBarFunction(75);

            // Parse all files and insert charge cycles into database
            Dictionary<string, SortedDictionary<long, Hashtable>> serialNumToChargeCycleSummary = ParseCOBSFiles(cnn, sDataRecordMetaData, serialNumToInputFiles, ref strError);

            // The fleet dictionary passed here was filled with the CIds of new chargers by
            // InsertChargersIntoDatabase.
            InsertCyclesIntoDatabase(cnn, serialNumToChargeCycleSummary, serialNumToChargerCId_Fleet);

            progressBarFunction(100);

            return fleetToSerialNumbers;
        }

        private static void CheckSerialNumsForValidity(ref Dictionary<string, Dictionary<string, List<byte>>> serialNumToInputFiles, ref Dictionary<string, byte[]> serialNumToNVSData, ref Dictionary<string, bool> serialNumToIsCobs, ref Dictionary<string, string> serialNumToSyslog)
        {
            // The keys are copied with ToList so that entries can be removed while iterating.
            foreach (string serialNum in serialNumToInputFiles.Keys.ToList())
                if (!IsSerialNumValid(serialNum))
                {
                    serialNumToInputFiles.Remove(serialNum);
                    serialNumToNVSData.Remove(serialNum);
                    serialNumToIsCobs.Remove(serialNum);
                    serialNumToSyslog.Remove(serialNum);
                }

        }

        private static bool IsSerialNumValid(string serialNum)
        {
            // A serial number is rejected if it is empty or contains a NUL character. The order of
            // the checks does not matter.
            return !serialNum.Contains('\0') && serialNum.Length > 0;
        }

        /// <summary>
        /// Copies all valid BIN cobs files and logs from fileNames with their folder structure to the return Dictionary
        ///     USB and GUI both may have folders that have no logs or COBS files; they'll be skipped
        /// </summary>
        /// <param name="supportFolderPath">The path to the support folder where the DataFields and other required files are</param>
        /// <param name="strError">String containing errors</param>
        /// <param name="fileNames">Folder paths to the folders that contain all the CAN files to sort and or folders with COBS and Logs already</param>
        /// <returns>SerialNums to byte[] mapping to all valid COBS files found in the corresponding folders given</returns>
        private static Dictionary<string, Dictionary<string, List<byte>>> CopyAllValidBinFiles(string supportFolderPath, DataRecordMetaData sDataRecordMetaData, ref Dictionary<string, byte[]> serialNumToNVSData, ref Dictionary<string, bool> serialNumToIsCobs, ref Dictionary<string, string> serialNumToSyslog, ref string strError, params string[] fileNames)
        {
            List<string> folders, canFiles;
            InputConditioner.GetChargerFoldersAndCANFiles(fileNames, out canFiles, out folders);

            Dictionary<string, Dictionary<string, List<byte>>> serialNumsToInputFiles = InputConditioner.CopyAllValidBinFilesFromFolder(folders.ToArray(), ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, ref strError);
            Dictionary<string, Dictionary<string, List<byte>>> canSerialNumsToInputFiles = InputConditioner.CopyValidBinFilesFromCANFiles(canFiles.ToArray(), supportFolderPath, sDataRecordMetaData, ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, ref strError);

            // If the same serial number appears in both sources, the CAN-derived files replace the
            // folder-derived ones.
            foreach (string serialNum in canSerialNumsToInputFiles.Keys)
                serialNumsToInputFiles[serialNum] = canSerialNumsToInputFiles[serialNum];

            return serialNumsToInputFiles;
        }

        /// <summary>
        /// Parses all cobs files in serialNumToInputFiles with the format COBS:BINBYTES just like the files
        /// are copied in from CopyAllValidBinFilesFromFolder
        /// </summary>
        private static Dictionary<string, SortedDictionary<long, Hashtable>> ParseCOBSFiles(SQLiteConnection cnn, DataRecordMetaData sDataRecordMetaData, Dictionary<string, Dictionary<string, List<byte>>> serialNumToInputFiles, ref string strError)
        {
            string chargerError;
            EventLogInterface eventLogInterface;
            Dictionary<string, List<byte>> fileNameToInputFiles;
            // Go through charger supplied as list and extract out all logs/bypass files into EventLogInterface object
            Dictionary<string, SortedDictionary<long, Hashtable>> serialNumToChargeCycleSummary = new Dictionary<string, SortedDictionary<long, Hashtable>>();
            foreach (var sn in serialNumToInputFiles.Keys)
            {
                chargerError = "";
                eventLogInterface = new EventLogInterface(sn, sDataRecordMetaData, cnn);
                fileNameToInputFiles = serialNumToInputFiles[sn];
                serialNumToChargeCycleSummary.Add(sn, new SortedDictionary<long, Hashtable>());
                List<byte> lifeBASE = null;
                List<byte> datlogBASE = null;
                foreach (string fileName in fileNameToInputFiles.Keys)
                {
                    if (fileName.ToLower().IndexOf("lifelog") >= 0)
                        lifeBASE = fileNameToInputFiles[fileName];

                    if (fileName.ToLower().IndexOf("datlog") >= 0)
                        datlogBASE = fileNameToInputFiles[fileName];
                }

                // A charger without a datlog or a lifelog gives an empty text for it.
                string datlogFile = datlogBASE == null ? "" : String.Join(",", datlogBASE);
                string lifelogFile = lifeBASE == null ? "" : String.Join(",", lifeBASE);

                int i = 0;
                var temp = "";
                var base_output_file = "";
                while (i >= 0)
                {
                    // The byte lists are compared as comma-joined decimal text, so ",0," marks a
                    // zero byte between two values. Each pass takes the lifelog text from i up to
                    // the next zero byte. Searching from i + 3 skips the ",0," that starts every
                    // segment after the first.
                    int index = lifelogFile.IndexOf(",0,", Math.Min(i + 3, lifelogFile.Length));
                    // When no further zero byte is found, index becomes -1. The rest of the
                    // lifelog is taken, and setting i to -1 below ends the loop.
                    var output_file = index >= 0 ? lifelogFile.Substring(i, index - i) : lifelogFile.Substring(i);
                    // This is a text search, so a segment counts as found if it occurs anywhere
                    // inside the datlog text, including partway through a value. Lifelog segments
                    // gathered before the first match are prepended to the datlog content.
                    if (datlogFile.IndexOf(output_file) >= 0)
                    {
                        break;
                    }
                    else
                    {
                        // Segments after the first keep their leading ",0", so joining them with
                        // no separator still rebuilds the original byte sequence.
                        temp = temp == "" ? output_file : temp + output_file;
                    }

                    i = index;
                }

                // The comma is inserted only when lifelog segments were gathered. Trim removes
                // stray leading or trailing commas so that Split does not return an empty item at
                // either end; a charger with no log at all gives no item.
                base_output_file = (temp + (temp == "" ? "" : ",") + datlogFile).Trim(',');
                var base_output_int = new List<byte>();
                foreach (var item in base_output_file.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Every item must be a decimal value from 0 to 255. This conversion runs
                    // before the try block, so a FormatException or OverflowException here leaves
                    // ImportData entirely and is not collected in strError.
                    base_output_int.Add(System.Convert.ToByte(item));
                }

                SortedDictionary<long, Hashtable> cycleIDToCycleData;

                var err = "";
                try
                {
                    Tuple<string, SortedDictionary<long, Hashtable>> cycleError = eventLogInterface.ParseBinBufferToCycleSummary(base_output_int.ToArray(), null);
                    err = cycleError.Item1;
                    cycleIDToCycleData = cycleError.Item2;
                    foreach (long cycleId in cycleIDToCycleData.Keys)
                    {
                        // If a cycle id occurs more than once, the first summary added is kept and
                        // later ones are ignored.
                        if (!serialNumToChargeCycleSummary[sn].ContainsKey(cycleId))
                        {
                            serialNumToChargeCycleSummary[sn].Add(cycleId, cycleIDToCycleData[cycleId]);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Parse failures are recorded per charger and the loop moves on to the next
                    // serial number. Any error text returned before the exception is kept in front
                    // of the message.
                    err = err + e.Message + Environment.NewLine;
                }

                if (err != "")
                {
                    chargerError = chargerError + "This Input File: " + Environment.NewLine +
                            err + Environment.NewLine;
                }
                // chargerError is non-empty only when the parse reported an error.
                if (chargerError != "")
                {
                    chargerError = "Charger Serial Number: " + sn + Environment.NewLine + chargerError;
                    strError += chargerError;
                }
            }
            return serialNumToChargeCycleSummary;
        }

        /// <summary>
        /// Inserts all serial numbers in the given serial number list into the database, checking to ensure they're not already there / updating charger info
        /// </summary>
        /// <param name="cnn"></param>
        /// <param name="serialNums"></param>
        /// <param name="serialNumToChargerCId_Fleet"></param>
        /// <param name="serialNumToNVSData"></param>
        /// <returns>Mapping of fleet names to list of serial numbers</returns>
        private static Dictionary<string, List<string>> InsertChargersIntoDatabase(SQLiteConnection cnn, List<string> serialNums, Dictionary<string, Dictionary<string, string>> serialNumToChargerCId_Fleet, Dictionary<string, byte[]> serialNumToNVSData, Dictionary<string, bool> serialNumToIsCobs, Dictionary<string, string> serialNumToSyslog)
        {
            Dictionary<string, List<string>> fleetToSerialNums = new Dictionary<string, List<string>>();

            // Set all the chargers lastAdded column to false and DB save spot to be able to filter cycles by this import
            if (serialNums.Count > 0)
                SQLiteDatabaseWrapper.SetAllChargerCyclesLastAddedFalse(cnn);

            foreach (string serialNum in serialNums)
            {
                // Add the new charger to the database and continue the import
                string fleetName = "Unsorted";
                if (serialNumToChargerCId_Fleet.ContainsKey(serialNum))
                {
                    // An existing charger keeps its stored fleet. Only new chargers are placed in
                    // "Unsorted".
                    fleetName = serialNumToChargerCId_Fleet[serialNum]["FleetName"];
                }
                else
                {
                    SQLiteDatabaseWrapper.InsertCharger(cnn, serialNum, fleetName);
                    // Adding the entry here lets InsertCyclesIntoDatabase look up the CId of a
                    // charger registered in this run. Both methods share the same dictionary
                    // instance.
                    serialNumToChargerCId_Fleet[serialNum] = new Dictionary<string, string>();

                    //add properties to dictionary to return in information
                    serialNumToChargerCId_Fleet[serialNum]["FleetName"] = "Unsorted";
                    // The id is read back after the insert because InsertCharger does not return
                    // it. It is stored as a string and converted back to an int when the cycles
                    // are inserted.
                    serialNumToChargerCId_Fleet[serialNum]["CId"] = SQLiteDatabaseWrapper.GetChargerId(cnn, serialNum).ToString();
                }

                // Update the chargers NVS data
                if (serialNumToNVSData.ContainsKey(serialNum))
                {
                    string syslog;
                    serialNumToSyslog.TryGetValue(serialNum, out syslog);
                    // serialNumToIsCobs is indexed directly, so it must hold every serial number
                    // that has NVS data. A missing syslog is stored as an empty string.
                    SQLiteDatabaseWrapper.UpdateCharger(cnn, serialNum, serialNumToNVSData[serialNum], serialNumToIsCobs[serialNum], syslog ?? "");
                }

                // Add the return dictionary properties for return info
                if (!fleetToSerialNums.ContainsKey(fleetName))
                    fleetToSerialNums.Add(fleetName, new List<string>());

                fleetToSerialNums[fleetName].Add(serialNum);
            }

            return fleetToSerialNums;
        }

        /// <summary>
        /// Inserts each charge cycle for each serial number into the database
        /// </summary>
        /// <param name="cnn"></param>
        /// <param name="serialNumToChargeCycleSummary"></param>
        /// <param name="serialNumToChargerCId_Fleet"></param>
        private static void InsertCyclesIntoDatabase(SQLiteConnection cnn, Dictionary<string, SortedDictionary<long, Hashtable>> serialNumToChargeCycleSummary, Dictionary<string, Dictionary<string, string>> serialNumToChargerCId_Fleet)
        {
            // Insert the resulting charge cycle summaries
            foreach (string serialNum in serialNumToChargeCycleSummary.Keys)
            {
                // Every serial number being parsed passed through InsertChargersIntoDatabase
                // first, so its CId entry exists by this point.
                int chargerCId = Convert.ToInt32(serialNumToChargerCId_Fleet[serialNum]["CId"]);
                SQLiteDatabaseWrapper.InsertCycleSummaryIntoDB(cnn, chargerCId, serialNumToChargeCycleSummary[serialNum]);
            }
        }

        /// <summary>
        /// Creates the data record meta data from the supporting files
        /// </summary>
        /// <param name="supportFolderPath"></param>
        /// <returns></returns>
        private static DataRecordMetaData GetDataRecordMetaData(string supportFolderPath)
        {
            // All four XML files must be present in the support folder.
            return new DataRecordMetaData(Path.Combine(supportFolderPath, "DataFormats.xml"),
                                Path.Combine(supportFolderPath, "DataFields.xml"),
                                Path.Combine(supportFolderPath, "DataRecords.xml"),
                                Path.Combine(supportFolderPath, "FieldValueMap.xml"));
        }
    }
}
