/*
 * Collects charger log data from two kinds of input and reduces both to per-serial-number maps of
 * log bytes, NVS bytes, a COBS flag and syslog text. One route walks charger folders on disk:
 * subDirectoryParse finds .bin files, and a folder with both datlog and nvs subfolders counts as a
 * charger. The other route scans single dump files for the byte markers in FileNameToCANTokens,
 * keeps only markers that validateToken can parse, and cuts the buffer into sections. Both routes
 * end in SortAllFilesIntoCategories, which keeps datlog.bin and lifelog.bin and joins numbered
 * chunk files into datlog.bin. The ref dictionaries from the caller are filled in place, so a
 * later input with the same serial number can replace an earlier entry. NVS images are decoded
 * through GetNVSFieldValueToDisplay, and the results can be written out as CSV files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

using NVSParser;

using COBSRecordParser;

namespace ChargerDataHandler
{
    /// <summary>
    /// Static helpers only; the one shared state is the public FileNameToCANTokens table, which is
    /// read by the marker scan and by the marker checks.
    /// </summary>
    public class InputConditioner
    {
        /// <summary>
        /// Returns, per serial number (the charger folder's name), the categorised log buffers; NVS
        /// bytes, COBS flags and syslog text go into the ref dictionaries. The folder scan's
        /// messages replace strError rather than being appended to it.
        /// </summary>
        public static Dictionary<string, Dictionary<string, List<Byte>>> CopyAllValidBinFilesFromFolder(string[] folders, ref Dictionary<string, Byte[]> serialNumToNVSData, ref Dictionary<string, bool> serialNumToIsCobs, ref Dictionary<string, string> serialNumToSyslog, ref string strError)
        {
            Dictionary<string, SortedDictionary<string, Byte[]>> FolderToSortedBinBuffers = new Dictionary<string, SortedDictionary<string, byte[]>>();
            if (folders.Length > 0)
            {
                // The whole array is passed as the params list, so all folders are scanned in one
                // call, and a serial number found in an earlier folder is not read again from a
                // later one.
                Dictionary<string, SortedDictionary<string, Byte[]>> thisSerialNumToSortedBinBuffers = CopyValidBinFilesFromFolder(ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, out strError, folders);
                foreach (string serialNum in thisSerialNumToSortedBinBuffers.Keys)
                {
                    // A charger folder whose tree held neither NvsCobs.bin nor NvsRead.bin has no
                    // NVS entry and is dropped here, even though its syslog text may already be
                    // stored.
                    if (serialNumToNVSData.ContainsKey(serialNum))
                    {
                        FolderToSortedBinBuffers[serialNum] = thisSerialNumToSortedBinBuffers[serialNum];
                    }
                }
            }
            return SortAllFilesIntoCategories(FolderToSortedBinBuffers);
        }
        
        /// <summary>
        /// Splits each dump file into its marked sections and groups them under the serial number
        /// read from the file's own NVS section. A file that cannot be split, has no NvsCobs.bin
        /// section, or has no SMPSERIALNUM field is skipped without a message, and strError is not
        /// changed.
        /// </summary>
        public static Dictionary<string, Dictionary<string, List<Byte>>> CopyValidBinFilesFromCANFiles(string[] fileNames, string SupportFolderPath, DataRecordMetaData sDataRecordMetaData, ref Dictionary<string, Byte[]> serialNumToNVSData, ref Dictionary<string, bool> serialNumToIsCobs, ref Dictionary<string, string> serialNumToSyslog, ref string strError)
        {
            Dictionary<string, SortedDictionary<string, Byte[]>> FolderToSortedBinBuffers = new Dictionary<string, SortedDictionary<string, Byte[]>>();
            foreach (string fileName in fileNames)
            {
                BinaryReader br = new BinaryReader(File.Open(fileName, FileMode.Open));
                int numBytes = (int) br.BaseStream.Length;
                Byte[] dataBuffer = new Byte[numBytes];
                br.Read(dataBuffer, 0, numBytes);
                br.Close();
                Dictionary<string, Byte[]> dataBufferInputName = new Dictionary<string, Byte[]>();
                // Built up from the NVS field below; it stays empty if no part of the field
                // parses.
                string SerialNumberString = "";
                try
                {
                    dataBufferInputName = GetFileContentFromBinFile(dataBuffer, SupportFolderPath, sDataRecordMetaData);
                    // The NVS section is decoded as COBS data. A missing key here or below throws,
                    // and the catch handles it.
                    Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> NVSFields = GetNVSFieldValueToDisplay(dataBufferInputName["NvsCobs.bin"], true, SupportFolderPath);                    
                    string SerialNumOrg = NVSFields["SMPSERIALNUM"].Item2;
                    // The value is split on '|', and each part that parses as a 16-bit integer
                    // adds one character, while other parts are dropped. For example, "65|66|0|0"
                    // builds "AB\0\0", which the NUL cut below turns into "AB".
                    string[] SerialNumNums = SerialNumOrg.Split('|');
                    foreach(string num in SerialNumNums)
                    {
                        short charCode;
                        if (Int16.TryParse(num, out charCode))
                        {
                            SerialNumberString = SerialNumberString + (char)(charCode);
                        }
                    }
                    if (SerialNumberString.Contains('\0'))
                    {
                        SerialNumberString = SerialNumberString.Substring(0, SerialNumberString.IndexOf('\0'));
                    }
                }
                catch(Exception err)
                {
                    // Any failure skips this file and leaves no trace; the other files are still
                    // processed.
                    continue;
                }
                SortedDictionary<string, byte[]> binDataBuffer = new SortedDictionary<string, byte[]>();
                foreach(string fileNameInFile in dataBufferInputName.Keys)
                {
                    // A repeated section comes back with a "1" suffix, such as datlog.bin1. Its
                    // extension is then no longer ".bin", so it matches none of these branches.
                    if (fileNameInFile == "NvsCobs.bin")
                    {
                        // A later file with the same serial number replaces this NVS entry, and
                        // the same goes for the syslog text and the bin buffers below.
                        serialNumToNVSData[SerialNumberString] = dataBufferInputName[fileNameInFile];
                        serialNumToIsCobs[SerialNumberString] = true;
                    }
                    else if (Path.GetExtension(fileNameInFile) == ".bin" )
                    {
                        binDataBuffer[fileNameInFile] = dataBufferInputName[fileNameInFile];
                    }
                    else if(fileNameInFile == "syslog.txt")
                    {
                        serialNumToSyslog[SerialNumberString] = System.Text.Encoding.ASCII.GetString(dataBufferInputName[fileNameInFile]);
                    }
                }
                // The serial number can be empty here if no part of the field parsed; all such
                // files then share the "" key, and the last one wins.
                FolderToSortedBinBuffers[SerialNumberString] = binDataBuffer;
            }
            return SortAllFilesIntoCategories(FolderToSortedBinBuffers);
        }

        /// <summary>
        /// Folders are the selected entries that are directories. CAN files are the .bin files
        /// found anywhere under the selection.
        /// </summary>
        public static void GetChargerFoldersAndCANFiles(string[] filePaths, out List<string> CANFiles, out List<string> folders)
        {
            GetFolders(filePaths, out folders);
            GetBINFiles(filePaths, out CANFiles);
        }

        /// <summary>
        /// The list grows while it is being walked: a directory's files and subdirectories are
        /// appended, and later iterations pick them up because Count is read again each time. This
        /// gives a breadth-first walk of the whole tree without recursion.
        /// </summary>
        public static void GetBINFiles(string[] filePaths, out List<string> CANFiles)
        {
            CANFiles = new List<string>();
            List<string> selectedFilesAndFolders = filePaths.ToList();
            for (int i = 0; i < selectedFilesAndFolders.Count; i++)
            {
                FileInfo fi = new FileInfo(selectedFilesAndFolders[i]);
                if (fi.Attributes.HasFlag(FileAttributes.Directory))
                {
                    selectedFilesAndFolders.AddRange(Directory.GetFiles(fi.FullName));
                    selectedFilesAndFolders.AddRange(Directory.GetDirectories(fi.FullName));
                }
                else
                {
                    // A .bin file is skipped when its own directory is named datlog, lifelog or
                    // nvs in any case. The extension test, unlike the folder-name test, is
                    // case-sensitive, so "LOG.BIN" is not picked up.
                    if (fi.Extension == ".bin" && fi.Directory.Name.ToLower() != "datlog" && fi.Directory.Name.ToLower() != "lifelog" && fi.Directory.Name.ToLower() != "nvs")
                    {
                        CANFiles.Add(fi.FullName);
                    }
                }
            }
        }
        /// <summary>
        /// Collects, depth first, the files under directory whose extension equals endWithStr,
        /// ignoring case. If listing a directory throws, that directory goes into errorDirectory
        /// and the rest of its files and subtree are skipped. Files already added from it stay in
        /// filePathRes, and the caller's loop still visits sibling directories.
        /// </summary>
        static void subDirectoryParse(DirectoryInfo directory, string endWithStr, ref List<FileInfo> filePathRes, ref List<DirectoryInfo> errorDirectory)
        {
            try
            {
                // The wildcard search can also return names whose extension only begins with
                // endWithStr, so the exact extension is checked again.
                foreach (FileInfo fileInfo in directory.GetFiles("*" + endWithStr))
                {
                    if (String.Compare(fileInfo.Extension, endWithStr, true) == 0)
                    {
                        filePathRes.Add(fileInfo);
                    }
                }

                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    subDirectoryParse(subDirectory, endWithStr, ref filePathRes, ref errorDirectory);
                }
            }
            catch(Exception e)
            {
                errorDirectory.Add(directory);
            }
        }
        /// <summary>
        /// Runs the dump-file route over CANFiles and copies each resulting serial entry into
        /// serialNumToSortedBinBuffers, replacing any entry with the same key. strError comes back
        /// empty, because the dump-file route never sets it.
        /// </summary>
        private static void CopyAllValidCANFiles(ref Dictionary<string, Dictionary<string, List<Byte>>> serialNumToSortedBinBuffers, List<string> CANFiles, Dictionary<string, Byte[]> FileNameToCANTokens, ref Dictionary<string, Byte[]> serialNumToNVSData, ref Dictionary<string, bool> serialNumToIsCobs, ref Dictionary<string, string> serialNumToSyslog, string SupportFolderPath, DataRecordMetaData sDataRecordMetaData, out string strError)
        {
            strError = "";
            if (CANFiles.Count > 0)
            {
                Dictionary<string, Dictionary<string, List<byte>>> rawSerialNumToSortedBinBuffers = CopyValidBinFilesFromCANFiles(CANFiles.ToArray(), SupportFolderPath, sDataRecordMetaData, ref serialNumToNVSData, ref serialNumToIsCobs, ref serialNumToSyslog, ref strError);
                foreach (string serialNum in rawSerialNumToSortedBinBuffers.Keys)
                {
                    serialNumToSortedBinBuffers[serialNum] = rawSerialNumToSortedBinBuffers[serialNum];
                }
            }
        }


        /// <summary>
        /// Applies SortFilesIntoCategories to each serial number's named buffers. A serial number
        /// with no matching file names ends up with an empty map.
        /// </summary>
        private static Dictionary<string, Dictionary<string, List<Byte>>> SortAllFilesIntoCategories(Dictionary<string, SortedDictionary<string, Byte[]>> serialNumToSortedBinBuffers)
        {
            Dictionary<string, Dictionary<string, List<Byte>>> FinalserialNumToSortedBinBuffers = new Dictionary<string, Dictionary<string, List<Byte>>>();
            foreach (string serialNum in serialNumToSortedBinBuffers.Keys)
            {
                Dictionary<string, List<Byte>> FinalinputFileToBuffer;
                SortFilesIntoCategories(serialNumToSortedBinBuffers[serialNum], out FinalinputFileToBuffer);
                FinalserialNumToSortedBinBuffers[serialNum] = FinalinputFileToBuffer;
            }
            return FinalserialNumToSortedBinBuffers;
        }
        /// <summary>
        /// lifelog.bin and datlog.bin are copied as they are, and each name the chunk pattern
        /// accepts is appended to datlog.bin. The appends follow the sorted key order, which is
        /// string order, so "10.bin" comes before "2.bin". All other names are dropped.
        /// </summary>
        private static void SortFilesIntoCategories(SortedDictionary<string, Byte[]> sortedFileBuffer, out Dictionary<string, List<Byte>> inputFileToBuffer)
        {
            inputFileToBuffer = new Dictionary<string, List<byte>>();
            foreach (string fileName in sortedFileBuffer.Keys)
            {
                if (fileName == "lifelog.bin"  || fileName == "datlog.bin")
                {
                    inputFileToBuffer[fileName] = sortedFileBuffer[fileName].ToList<Byte>();
                }
                else if (System.Text.RegularExpressions.Regex.Match(fileName, @"\d+.bin").Success)
                {
                    if (!inputFileToBuffer.ContainsKey("datlog.bin"))
                    {
                        inputFileToBuffer["datlog.bin"] = new List<byte>();
                    }
                    inputFileToBuffer["datlog.bin"].AddRange(sortedFileBuffer[fileName]);
                }
            }
        }
        /// <summary>
        /// Counts the folders at any depth below dir, but not dir itself, that are named exactly
        /// "datlog" (case-sensitive) and directly hold at least one .bin file. A listing error
        /// propagates to the caller.
        /// </summary>
        private static int findNumCharger(DirectoryInfo dir)
        {
            int count = 0;
            foreach(DirectoryInfo dirInDir in dir.GetDirectories())
            {
                count = count + findNumCharger(dirInDir);
                if(dirInDir.Name == "datlog" && dirInDir.GetFiles("*.bin").Length > 0)
                    count++;
            }
            return count;
        }
        /// <summary>
        /// Maps each ready removable drive's root name to its volume label and its datlog-folder
        /// count. If listing the drives fails, the outer catch returns whatever was gathered, which
        /// may be an empty map.
        /// </summary>
        public static Dictionary<string, Tuple<string, int>> GetRemovableDrivesAndNumChargers()
        {
            Dictionary<string, Tuple<string, int>> currentRemovableDrives = new Dictionary<string, Tuple<string, int>>();
            try
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // A drive that cannot be read is left out; the other drives are still listed.
                    try
                    {
                        if (drive.IsReady && (drive.DriveType == DriveType.Removable))
                        {
                            DirectoryInfo dir = new DirectoryInfo(drive.Name);
                            currentRemovableDrives[drive.Name] = new Tuple<string, int>(drive.VolumeLabel, findNumCharger(dir));
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
            
            return currentRemovableDrives;
        }

        /// <summary>
        /// Tests every marker in patterns at offset idx; a marker that would run past the end of
        /// the buffer counts as a mismatch. The result holds zero or more names, and every one of
        /// them maps to idx.
        /// </summary>
        private static Dictionary<string, int> matchToken(Byte[] fileBuffer, Dictionary<string, Byte[]> patterns, string SupportFolderPath, DataRecordMetaData sDataRecordMetaData, int idx)
        {
            Dictionary<string, int> matchedLabelToBegIdxBuf = new Dictionary<string, int>();
            foreach(string name in patterns.Keys)
            {
                bool match = true;
                for(int i=0; i<patterns[name].Length; ++i)
                {
                    if(idx + i >= fileBuffer.Length || fileBuffer[idx + i] != patterns[name][i])
                    {
                        match = false;
                        break;
                    }
                }
                // The && short-circuits, so validateToken parses data only after a full byte
                // match.
                if(match && validateToken(name, fileBuffer, SupportFolderPath, sDataRecordMetaData, idx))
                {
                    matchedLabelToBegIdxBuf[name] = idx;
                }
            }
            return matchedLabelToBegIdxBuf;
        }
        /// <summary>
        /// Returns the parent folder's name when subDirStr is a folder named datlog, lifelog or
        /// NVS, with exact case. For any other folder it returns "", which then shows up as an
        /// empty entry in the error message.
        /// </summary>
        private static string FindSerialNumFromDirectory(string subDirStr)
        {
            string res = "";
            DirectoryInfo subDir = new DirectoryInfo(subDirStr);
            if (subDir.Name == "datlog" || subDir.Name == "lifelog" || subDir.Name == "NVS" )
            {
                res = subDir.Parent.Name;
            }
            return res;
        }

        /// <summary>
        /// File.GetAttributes throws for a path that does not exist, and that exception reaches the
        /// caller.
        /// </summary>
        private static void GetFolders(string[] filePaths, out List<string> folders)
        {
            folders = new List<string>();
            foreach (string filePath in filePaths)
            {
                if (System.IO.File.GetAttributes(filePath).HasFlag(FileAttributes.Directory))
                {
                    folders.Add(filePath);
                }
            }
        }
        /// <summary>
        /// Decodes an NVS image into a map from parameter id to the parameter's definition, its
        /// value text and its validity flag, with one entry for each parameter in the chosen XML
        /// map. For an uncoded image, nvsmap_&lt;schema&gt;.xml is used if it exists. Otherwise,
        /// and always for COBS data, the dscfg*.xml file with the highest swVer_ version is used,
        /// with dscfg_default.xml as the fallback.
        /// </summary>
        public static Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> GetNVSFieldValueToDisplay(Byte[] dataBuffer, bool cobsEncoded, string SupportFolderPath)
        {
            string xmlAbsDir = SupportFolderPath;
            // The schema read from the buffer only picks the nvsmap file.
            string schemaVersion = CNVSBinFileMgt.GetSchemaVersion(dataBuffer);
            if (!cobsEncoded && File.Exists(SupportFolderPath + "\\nvsmap_" + schemaVersion + ".xml"))
            {
                xmlAbsDir = SupportFolderPath + "\\nvsmap_" + schemaVersion + ".xml";
            }
            else
            {
                long currSWVersion = -1;
                xmlAbsDir = SupportFolderPath + "\\dscfg_default.xml";
                string[] dscfgXmlFilePaths = Directory.GetFiles(SupportFolderPath, "dscfg*.xml");
                foreach(string thisDscfgFilePath in dscfgXmlFilePaths)
                {
                    if (thisDscfgFilePath.IndexOf("swVer_") > 0)
                    {
                        string thisSWVerString = thisDscfgFilePath.Substring(thisDscfgFilePath.IndexOf("swVer_")).Replace("swVer_", "");
                        // Splitting "2.10.3.xml" on '.' gives 2, 10 and 3, which score 2*1000000 +
                        // 10*1000 + 3 = 2010003. This order holds while minor and patch stay below
                        // 1000, and a version with a non-numeric part or fewer than three parts
                        // throws.
                        long thisSWVersion = Convert.ToInt32(thisSWVerString.Split('.')[0]) * 1000000 + Convert.ToInt32(thisSWVerString.Split('.')[1]) * 1000 + Convert.ToInt32(thisSWVerString.Split('.')[2]);
                        // The comparison is strictly greater, so among files with equal versions
                        // the first one listed wins.
                        if (currSWVersion < thisSWVersion)
                        {
                            currSWVersion = thisSWVersion;
                            xmlAbsDir = thisDscfgFilePath;
                        }
                    }
                }
            }
            // The chosen map decides which parameters exist. ReadContent loads this buffer before
            // the per-parameter reads below.
            CIDManageNVS nvs = new CIDManageNVS(xmlAbsDir, SupportFolderPath);
            CNVSBinFileMgt nvsBinFile = new CNVSBinFileMgt(nvs);
            nvsBinFile.ReadContent(dataBuffer, cobsEncoded);
            Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> paramIdToFieldValues = new Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>>();
            foreach (string paramId in nvs.paramIdToNVSParamDict.Keys)
            {
                string fieldValueStr = "";
                bool paramValid = false;
                // Each read starts from "" and false, and the value text and validity flag come
                // back through the ref arguments.
                nvsBinFile.getFieldById(paramId, ref fieldValueStr, ref paramValid);
                Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool> newFields = new Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>(nvs.paramIdToNVSParamDict[paramId], fieldValueStr, paramValid);
                paramIdToFieldValues.Add(paramId, newFields);
            }
            return paramIdToFieldValues;
        }
        /// <summary>
        /// Files whose name contains "NvsRead.bin" are decoded as uncoded images, and all others as
        /// COBS. If the file splits into all four marked sections, only its NvsCobs.bin section is
        /// decoded; otherwise the whole file is.
        /// </summary>
        private static Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> GetNVSFieldValueToDisplay(string SupportFolderPath, string chargerNVSPath, DataRecordMetaData sDataRecordMetaData)
        {
            string nvsFileName = Path.GetFileName(chargerNVSPath);
            Byte[] dataBuffer = File.ReadAllBytes(chargerNVSPath);
            bool cobsEncoded = !nvsFileName.Contains("NvsRead.bin");
            Dictionary<string, Byte[]> fileContent = GetFileContentFromBinFile(dataBuffer, SupportFolderPath, sDataRecordMetaData);
            if (fileContent.ContainsKey("NvsCobs.bin") && fileContent.ContainsKey("datlog.bin") && fileContent.ContainsKey("lifelog.bin") && fileContent.ContainsKey("syslog.txt"))
                return GetNVSFieldValueToDisplay(fileContent["NvsCobs.bin"], cobsEncoded, SupportFolderPath);
            else
                return GetNVSFieldValueToDisplay(dataBuffer, cobsEncoded, SupportFolderPath);
        }

        /// <summary>
        /// For each folder, this finds the .bin files below it, reports unreadable directories by
        /// serial number, recognises charger folders, and then reads their files. A charger folder
        /// is the parent of a .bin file's directory that has both datlog and nvs subfolders in any
        /// case, and its name becomes the key. strError gathers the messages from all the folders.
        /// </summary>
        private static Dictionary<string, SortedDictionary<string, Byte[]>> CopyValidBinFilesFromFolder(ref Dictionary<string, Byte[]> serialNumToNVSData, ref Dictionary<string, bool> serialNumToIsCobs, ref Dictionary<string, string> serialNumToSyslog, out string strError, params string[] folderPaths)
        {
            Dictionary<string, SortedDictionary<string, Byte[]>> serialNumToSortedBinBuffers = new Dictionary<string, SortedDictionary<string, Byte[]>>();
            strError = "";
            foreach (string folderPath in folderPaths)
            {
                DirectoryInfo d = new DirectoryInfo(folderPath);
                if (d.Exists)
                {
                    Dictionary<string, DirectoryInfo> serialNumToChargerDir = new Dictionary<string, DirectoryInfo>();
                    List<FileInfo> filePathRes = new List<FileInfo>();
                    List<DirectoryInfo> errorDirectory = new List<DirectoryInfo>();
                    subDirectoryParse(d, ".bin", ref filePathRes, ref errorDirectory);
                    List<string> errorSerialNumber = new List<string>();
                    foreach (DirectoryInfo dirInfo in errorDirectory)
                    {
                        string serialNumOrg = FindSerialNumFromDirectory(dirInfo.FullName);
                        if (!errorSerialNumber.Contains(serialNumOrg))
                            errorSerialNumber.Add(serialNumOrg);
                    }
                    if(errorSerialNumber.Count > 0)
                    {
                        strError = strError + "The following directories contain corrupted data likely due to erroneous USB writes. Please return to the chargers with serial numbers indicated in the () to collect data again.\n(";
                        foreach (string subDir in errorSerialNumber)
                            strError = strError + subDir + ",";
                        // Each affected serial number is listed once, and the last comma is
                        // replaced by ")". For example, "A1" and "B2" give "(A1,B2)".
                        strError = strError.Substring(0, strError.Length - 1) + ")\n\n";
                    }

                    List<Tuple<string, string>> folderNoSubDatlogSyslogParent = new List<Tuple<string, string>>();
                    foreach (FileInfo file in filePathRes)
                    {
                        // A .bin file lying directly in a drive root has no parent folder that
                        // could be a charger folder.
                        if(file.Directory.Parent != null) 
                        { 
                            string FolderOrSerialNum = file.Directory.Parent.Name;
                            if (!serialNumToChargerDir.ContainsKey(FolderOrSerialNum))
                            {
                                List<string> subDirs = new List<string>();
                                foreach (DirectoryInfo subDir in file.Directory.Parent.GetDirectories())
                                {
                                    subDirs.Add(subDir.Name.ToLower());
                                }
                                // A folder with neither subfolder is ignored silently; a folder
                                // with only one of them is reported as missing the other.
                                if(subDirs.Contains("datlog") || subDirs.Contains("nvs"))
                                {
                                    if ( subDirs.Contains("datlog") && subDirs.Contains("nvs"))
                                    {
                                        // The key is the folder name, so a second folder with the
                                        // same name elsewhere is skipped by the check above, and
                                        // the first one found is used.
                                        serialNumToChargerDir[FolderOrSerialNum] = file.Directory.Parent;
                                    }
                                    else
                                    {
                                        Tuple<string, string> tmp = new Tuple<string, string>(file.Directory.Parent.FullName, subDirs.Contains("datlog") ? "nvs" : "datlog");
                                        // Tuple compares by value, so a folder is reported only
                                        // once, even though each .bin file under it reaches this
                                        // point.
                                        if (!folderNoSubDatlogSyslogParent.Contains(tmp))
                                        {
                                            folderNoSubDatlogSyslogParent.Add(tmp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (Tuple<string, string> thisbadFolder in folderNoSubDatlogSyslogParent)
                    {
                        strError = strError + "The directory " + thisbadFolder.Item1 + " does not contain a sub-directory for " + thisbadFolder.Item2 + " and is therefore an invalid charger directory.\n\n";
                    }
                    foreach (DirectoryInfo dirInfo in serialNumToChargerDir.Values)
                    {
                        string FolderOrSerialNum = dirInfo.Name;
                        // Across folderPaths, the first folder that supplies a serial number is
                        // kept.
                        if (dirInfo.Name != "" && !serialNumToSortedBinBuffers.ContainsKey(FolderOrSerialNum))
                        {
                            // All .bin files at any depth are read. If the same file name appears
                            // in different subfolders, the file read last replaces the earlier
                            // one.
                            FileInfo[] sub_fileInfos = dirInfo.GetFiles("*.bin", SearchOption.AllDirectories);
                            SortedDictionary<string, Byte[]> thisSortedBinBuffers = new SortedDictionary<string, Byte[]>();
                            foreach (FileInfo sub_fileInfo in sub_fileInfos)
                            {
                                string fileName = sub_fileInfo.Name;
                                // Uses the same chunk pattern as SortFilesIntoCategories, so each
                                // name kept here is one that method will sort.
                                if (System.Text.RegularExpressions.Regex.Match(fileName, @"\d+.bin").Success || fileName == "datlog.bin" || fileName == "lifelog.bin")
                                    thisSortedBinBuffers[fileName] = File.ReadAllBytes(sub_fileInfo.FullName);
                                else if(fileName == "NvsCobs.bin")
                                {
                                    // NvsCobs.bin always overwrites and NvsRead.bin only fills an
                                    // empty slot, so NvsCobs.bin wins whichever of the two is
                                    // found first.
                                    serialNumToNVSData[FolderOrSerialNum] = File.ReadAllBytes(sub_fileInfo.FullName);
                                    serialNumToIsCobs[FolderOrSerialNum] = true;
                                }
                                else if(fileName == "NvsRead.bin" && !serialNumToNVSData.ContainsKey(FolderOrSerialNum))
                                {
                                    serialNumToNVSData[FolderOrSerialNum] = File.ReadAllBytes(sub_fileInfo.FullName);
                                    serialNumToIsCobs[FolderOrSerialNum] = false;
                                }
                            }
                            // Each matching text file replaces the previous one, so a serial
                            // number keeps the content of only one text file.
                            FileInfo[] datInfos = dirInfo.GetFiles("*.txt", SearchOption.AllDirectories);
                            foreach(FileInfo datFileInfo in datInfos)
                            {
                                string fileName = datFileInfo.Name;
                                if(System.Text.RegularExpressions.Regex.Match(fileName, @"\d+.txt").Success || fileName == "syslog.txt")
                                    serialNumToSyslog[FolderOrSerialNum] = File.ReadAllText(datFileInfo.FullName);
                            }
                            // An entry is stored even when no log file matched, as an empty sorted
                            // map.
                            serialNumToSortedBinBuffers[FolderOrSerialNum] = thisSortedBinBuffers;
                        }
                    }
                }
            }
            return serialNumToSortedBinBuffers;
        }

        /// <summary>
        /// Every offset is tested against each marker, so the work grows with buffer length times
        /// marker count, plus one parse per byte match. A section's data runs from just past its
        /// marker to the start of the next recorded marker, or to the end of the buffer.
        /// </summary>
        private static Dictionary<string, byte[]> GetFileContentFromBinFile(Byte[] fileBuffer, string SupportFolderPath, DataRecordMetaData sDataRecordMetaData)
        {
            int NvsCobsTokenBegIdx = -1, NvsCobsTokenEndIdx = -1;
            SortedDictionary<int, string> idxToName = new SortedDictionary<int, string>();
            for (int idx =0; idx < fileBuffer.Length; ++idx)
            {
                Dictionary<string, int> currMatchedTokenLabelToBegIdxBufs = matchToken(fileBuffer, FileNameToCANTokens, SupportFolderPath, sDataRecordMetaData, idx);
                foreach (string name in currMatchedTokenLabelToBegIdxBufs.Keys)
                {
                    // A match that starts between an accepted NvsCobs.bin marker and 32 bytes past
                    // it is not recorded, so marker-like bytes at the start of the NVS data do not
                    // split it. The window is updated after this check, so a later NvsCobs.bin
                    // match inside the window moves the window without being recorded.
                    if (idx < NvsCobsTokenBegIdx || NvsCobsTokenEndIdx < idx)
                    {
                        int beginIdxOfBeginToken = currMatchedTokenLabelToBegIdxBufs[name];
                        // Only one name per offset survives; if two markers validate at the same
                        // offset, the one enumerated later wins.
                        idxToName[beginIdxOfBeginToken] = name;
                    }
                    if (name == "NvsCobs.bin")
                    {
                        NvsCobsTokenBegIdx = idx;
                        NvsCobsTokenEndIdx = idx + 32;
                    }
                }
            }
            Dictionary<string, Byte[]> res = new Dictionary<string, byte[]>();
            List<int> indices = idxToName.Keys.ToList<int>();
            for(int i=0; i<indices.Count; ++i)
            {
                int begIdx = indices[i];
                string currName = idxToName[begIdx];
                int currNameTokenSize = FileNameToCANTokens[currName].Length;
                Byte[] data;
                int size;
                if (i + 1 < indices.Count)
                {
                    // For example, markers at 10 and 60 with a 9-byte marker give 60 - 10 - 9 = 41
                    // bytes, copied starting at offset 19.
                    size = indices[i + 1] - indices[i] - currNameTokenSize;
                }
                else
                {
                    size = fileBuffer.Length - indices[i] - currNameTokenSize;
                }
                // A marker followed directly by another marker, or one at the end of the buffer,
                // gives a size of zero or less and produces no section.
                if (size > 0)
                {
                    data = new Byte[size];
                    Array.Copy(fileBuffer, begIdx + currNameTokenSize, data, 0, size);
                    // A repeated name gets "1" appended until it is unique: the second datlog.bin
                    // is stored as datlog.bin1 and the third as datlog.bin11.
                    while (res.ContainsKey(currName))
                        currName = currName + "1";
                    res[currName] = data;
                }

                    
            }

            return res;
        }
        /// <summary>
        /// Accepts a marker only when the bytes after it can be parsed as the named section.
        /// </summary>
        private static bool validateToken(string name, Byte[] fileBuffer, string SupportFolderPath, DataRecordMetaData sDataRecordMetaData, int idx)
        {
            // Scans from thisTestBufEndIdx for a zero byte at least one byte past the start; if
            // none appears before the end of the buffer, the candidate fails. Otherwise the bytes
            // before that zero are parsed with a fresh EventLoggerParser. The candidate passes
            // only when the parse returns no error text and throws nothing.
            bool testDatLogBuf(int thisTestBufBegIdx, int thisTestBufEndIdx)
            {
                while (thisTestBufEndIdx < fileBuffer.Length && (thisTestBufEndIdx - thisTestBufBegIdx < 1 || fileBuffer[thisTestBufEndIdx] != 0))
                {
                    ++thisTestBufEndIdx;
                }
                if (thisTestBufEndIdx >= fileBuffer.Length)
                {
                    return false;
                }
                Byte[] testBuf = new Byte[thisTestBufEndIdx - thisTestBufBegIdx];
                Array.Copy(fileBuffer, thisTestBufBegIdx, testBuf, 0, testBuf.Length);
                EventLoggerParser parser = new EventLoggerParser(sDataRecordMetaData);
                string parseError = "";
                try
                {
                    parseError = parser.ConvertSMPBinaryToTimeValueGraphVector(testBuf, true);
                    if (parseError == "")
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    parseError += ex.Message;
                }
                return false;
            }
            bool validated = false;
            switch (name)
            {
                case "NvsCobs.bin":
                    // Scans for the first zero byte at least 32 bytes past the end of the marker.
                    // The NVS candidate includes that zero, which is why its length has the +1.
                    int nvsBeg =  idx + FileNameToCANTokens[name].Length;
                    int nvsEnd = nvsBeg;
                    for(; nvsEnd < fileBuffer.Length && (nvsEnd - nvsBeg < 32 || fileBuffer[nvsEnd] != 0); ++nvsEnd);
                    if(nvsEnd >= fileBuffer.Length)
                    {
                        validated = false;
                        break;
                    }
                    Byte[] nvsBytes = new Byte[nvsEnd - nvsBeg + 1];
                    Array.Copy(fileBuffer, nvsBeg, nvsBytes, 0, nvsBytes.Length);
                    Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> idValueValidDict = GetNVSFieldValueToDisplay(nvsBytes, true, SupportFolderPath);
                    int nvsValidParamCount = 0;
                    foreach (Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool> appParamAttr in idValueValidDict.Values)
                    {
                        if (appParamAttr.Item3)
                        {
                            ++nvsValidParamCount;
                        }
                    }
                    // The candidate is accepted only when exactly one parameter reads as valid.
                    int threshold = 1;
                    if (nvsValidParamCount == threshold)
                    {
                        validated = true;
                    }
                    break;
                case "syslog.txt":
                    // A syslog section is accepted on the byte match alone.
                    validated = true;
                    break;
                case "datlog.bin":
                case "lifelog.bin":
                    // Two starts are tried: one byte after the marker, then directly after it.
                    // Both searches for the closing zero begin one byte after the marker.
                    int eventBeg = idx+FileNameToCANTokens[name].Length+1;
                    if(testDatLogBuf(idx + FileNameToCANTokens[name].Length+1, eventBeg) || testDatLogBuf(idx+FileNameToCANTokens[name].Length, eventBeg))
                        validated = true;
                    else
                        validated = false;
                    break;
                    
                // A name without a case here never validates, so a new entry in
                // FileNameToCANTokens also needs a case.
                default:
                    validated = false;
                    break;
            }
            return validated;
        }



        /// <summary>
        /// The given names serve both as the header and as the row keys. It returns "" on success;
        /// otherwise any exception, including an unknown column name, is caught and returned as
        /// text, and the file may be left partly written.
        /// </summary>
        public static string ExportChargerTable(string csvFileNameStr, List<string> columnHeaders, System.Data.DataTable filteredTable)
        {
            string strError = "";
            //Write filtered table to CSV
            try
            {
                using (System.IO.StreamWriter CSVFileWriter = new System.IO.StreamWriter(csvFileNameStr))
                {
                    //Write the column names as first line
                    string columnheaderline = columnHeaders.Aggregate((string curr, string next) => curr + "," + next);
                    CSVFileWriter.WriteLine(columnheaderline);
                    //Write the rows
                    foreach (System.Data.DataRow rowobj in filteredTable.Rows)
                    {
                        string row = "";
                        foreach (string columnHeader in columnHeaders)
                        {
                            string cell = rowobj[columnHeader].ToString();
                            // A cell holding a comma is quoted, so it stays one field.
                            if (cell.Contains(","))
                                cell = "\"" + cell.Replace("\"", "\"\"") + "\"";
                            row += cell;
                            row += ",";
                        }
                        // Each cell is followed by a comma, so the last comma is always the
                        // trailing one.
                        row = row.Substring(0, row.LastIndexOf(","));

                        CSVFileWriter.WriteLine(row);

                    }
                }
            }
            catch (Exception ex)
            {
                strError = "Error: Could not write file from disk. Original error: " + ex.Message;
            }
            return strError;
        }
        /// <summary>
        /// Writes only the visible grid columns: the headers come from HeaderText, while cells are
        /// looked up by the column's Name, which must exist in the table. Cells are not quoted, and
        /// exceptions reach the caller. At least one column must be visible, or the header trim
        /// would make Length negative.
        /// </summary>
        public static void ExportChargerTable(string csvFileNameStr, System.Windows.Forms.DataGridViewColumnCollection columns, System.Data.DataTable filteredTable)
        {
            List<string> columnHeaders = new List<string>();
            System.Text.StringBuilder header = new System.Text.StringBuilder();
            foreach (System.Windows.Forms.DataGridViewColumn column in columns)
            {
                if (column.Visible)
                {
                    columnHeaders.Add(column.Name);
                    header.Append(column.HeaderText).Append(",");

                }
            }
            header.Length -= 1; // removes last comma
            header.AppendLine();

            var rowData = new System.Text.StringBuilder();
            foreach (System.Data.DataRow row in filteredTable.Rows)
            {
                foreach (string columnHeader in columnHeaders)
                {
                    rowData.Append(row[columnHeader].ToString() + ",");
                }
                rowData.Length -= 1; // removes last comma
                rowData.AppendLine();
            }
            // Both parts are built in memory first and then written to the file in one go.
            System.IO.StreamWriter CSVFileWriter = new System.IO.StreamWriter(csvFileNameStr);
            CSVFileWriter.Write(header.ToString());
            CSVFileWriter.Write(rowData.ToString());
            CSVFileWriter.Close();
        }

        /// <summary>
        /// Writes a schema version line, then one line per NVS parameter with its value and a CRC
        /// label of Passed, Failed or Empty. Values are not quoted.
        /// </summary>
        public static void ParseAndOutputNVSBinFile(string SupportFolderPath, string nvsInputBinFile, string nvsCSVOutputFile, DataRecordMetaData sDataRecordMetaData)
        {
            string schemaVersion = CNVSBinFileMgt.GetSchemaVersion(nvsInputBinFile);
            Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> paramIdToFieldValues = GetNVSFieldValueToDisplay(SupportFolderPath, nvsInputBinFile, sDataRecordMetaData);

            System.IO.StreamWriter sw = new System.IO.StreamWriter(nvsCSVOutputFile);
            sw.WriteLine("Schema Version " + schemaVersion);
            foreach (string paramId in paramIdToFieldValues.Keys)
            {
                Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool> paramData = paramIdToFieldValues[paramId];
                string line = "";
                // An invalid parameter whose value text is "empty" is reported with a blank value.
                if (!paramData.Item3 && (paramData.Item2 == "empty"))
                {
                    line = paramId + ", , CRC Empty";
                }
                else
                {
                    line = paramId + "," + paramData.Item2 + ", CRC " + (paramData.Item3 ? "Passed" : "Failed");
                }
                sw.WriteLine(line);
            }
            sw.Close();
        }
        /// <summary>
        /// Converts one dump or log file into CSV files beside it and returns their paths, with the
        /// CSV files first and the error files after. The names come from string.Replace on the
        /// full path, so every ".bin" in the path is replaced; "run.bin" gives run_datlog.csv,
        /// run_lifelog.csv, run_NvsCobs.csv, runError.txt and run_lifelogError.txt.
        /// </summary>
        public static List<string> ParseBinFile(string fileName, DataRecordMetaData sDataRecordMetaData, string SupportFolderPath)
        {
            Byte[] dataBuffer = File.ReadAllBytes(fileName);
            Dictionary<string, Byte[]> dataBufferInputName = GetFileContentFromBinFile(dataBuffer, SupportFolderPath, sDataRecordMetaData);
            string error = "";
            List<string> files = new List<string>();
            List<string> errors = new List<string>();
            // A file with no recognised markers is treated as a single plain log in the else
            // branch.
            if (dataBufferInputName.Keys.Count > 0)
            {
                if (dataBufferInputName.ContainsKey("datlog.bin"))
                {
                    string csvInputFile = fileName.Replace(".bin", "_datlog.csv");
                    string csvErrorFile = fileName.Replace(".bin", "Error.txt");
                    EventLoggerParser parser = new EventLoggerParser(sDataRecordMetaData);
                    try
                    {
                        error = parser.ConvertSMPBinaryToTimeValueGraphVector(dataBufferInputName["datlog.bin"], true);
                    }
                    catch (Exception ex)
                    {
                        error += ex.Message;
                    }
                    if (error != "")
                    {
                        File.WriteAllText(csvErrorFile, error);
                        errors.Add(csvErrorFile);
                    }
                    // The CSV is written even when parsing reported an error, and it holds
                    // whatever the parser produced.
                    parser.MakeCSVFile(csvInputFile);
                    files.Add(csvInputFile);
                }
                if (dataBufferInputName.ContainsKey("lifelog.bin"))
                {
                    string csvInputFile = fileName.Replace(".bin", "_lifelog.csv");
                    string csvErrorFile = fileName.Replace(".bin", "_lifelogError.txt");
                    EventLoggerParser parser = new EventLoggerParser(sDataRecordMetaData);
                    try
                    {
                        error = parser.ConvertSMPBinaryToTimeValueGraphVector(dataBufferInputName["lifelog.bin"], true);
                    }
                    catch (Exception ex)
                    {
                        error += ex.Message;
                    }
                    if (error != "")
                    {
                        File.WriteAllText(csvErrorFile, error);
                        errors.Add(csvErrorFile);
                    }
                    parser.MakeCSVFile(csvInputFile);
                    files.Add(csvInputFile);
                }
                if (dataBufferInputName.ContainsKey("NvsCobs.bin"))
                {
                    string csvInputFile = fileName.Replace(".bin", "_NvsCobs.csv");
                    Dictionary<string, Tuple<NVSParser.CIDManageNVS.NewNVSParam_t, string, bool>> partIdToFieldValues = GetNVSFieldValueToDisplay(dataBufferInputName["NvsCobs.bin"], true, SupportFolderPath);
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    // The NVS CSV has two rows, the parameter ids and then their quoted values,
                    // and both rows keep a trailing comma.
                    foreach (string partId in partIdToFieldValues.Keys)
                    {
                        builder.Append(partId + ",");
                    }
                    builder.AppendLine();
                    foreach (string partId in partIdToFieldValues.Keys)
                    {
                        string fieldAsStr = partIdToFieldValues[partId].Item2;
                        builder.Append("\"" + fieldAsStr + "\",");
                    }
                    File.WriteAllText(csvInputFile, builder.ToString());
                    files.Add(csvInputFile);
                }
            }
            else
            {
                // Uses the same error file name as the datlog case above.
                string csvErrorFile = fileName.Replace(".bin", "Error.txt");
                string csvInputFile = fileName.Replace(".bin", ".csv");
                EventLoggerParser parser = new EventLoggerParser(sDataRecordMetaData);
                try
                {
                    error = parser.ConvertSMPBinaryToTimeValueGraphVector(dataBuffer, true);
                }
                catch (Exception ex)
                {
                    error += ex.Message;
                    // The exception text is written here, and then written again below as the
                    // value of error.
                    File.WriteAllText(csvErrorFile, ex.Message);
                }
                parser.MakeCSVFile(csvInputFile);
                files.Add(csvInputFile);

                if (error.Length > 0)
                {
                    File.WriteAllText(csvErrorFile, error);
                    errors.Add(csvErrorFile);
                }
            }
            files.AddRange(errors);
            return files;
        }


        /// <summary>
        /// Marker bytes keyed by section name. matchToken compares them at every offset,
        /// GetFileContentFromBinFile uses each marker's length to find where a section's data
        /// starts, and validateToken uses the same length to locate the bytes it parses. The field
        /// is public and mutable, and a name added here is accepted only if validateToken has a
        /// case for it.
        /// </summary>
        public static Dictionary<string, Byte[]> FileNameToCANTokens = new Dictionary<string, Byte[]>()
        {
            { "datlog.bin", new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00 } },
            { "lifelog.bin", new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00 } },
            { "syslog.txt", new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x03, 0x00, 0x00, 0x00, 0x00 } },
            { "NvsCobs.bin", new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x04, 0x00, 0x00, 0x00, 0x00 } }
        };

    }
}
