/*
 * Turns circular-buffer log files into an ordered run of numbered datlog record files, and loads
 * the XML definitions used to interpret records. OrderCircularBufferFiles runs first: it rotates
 * the inputs around the smallest non-empty file and copies them to binLog_N.bin in the working
 * directory. ConstructAllRecords then matches the last copy against existing datlog files by their
 * first 2048 bytes and overwrites or appends from there. DataRecordMetaData reads formats, then
 * fields, then records, then translation maps, since fields resolve formats and records resolve
 * fields by refID. Each element parser consumes the shared XmlTextReader up to its own end
 * element.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Data.SQLite;
using System.Collections;
using CRC;

namespace COBSRecordParser
{
    /// <summary>
    /// Every member is static; nothing is kept between calls except the binLog_N.bin and datlog
    /// files left on disk.
    /// </summary>
    public class CircularBufferFiles
    {
        // Assuming the files are all circular buffers, put 
        // the files in their proper order according to their file sizes
        public static string[] OrderCircularBufferFiles(string[] files)
        {
            // Rotates the list so the smallest file comes first, copies each entry to
            // ./binLog_i.bin in that order, and returns the copies that are not empty. files must
            // hold at least one entry, since files[0] seeds the minimum and an empty array throws
            // IndexOutOfRangeException.
            string[] orderedFileNames = new string[files.Length];
            ArrayList orderedNotEmptyFileNames = new ArrayList();

            // The first file seeds the search even when it is empty; later empty files are skipped
            // so they cannot become the minimum.
            FileInfo fileInfoStart = new FileInfo(files[0]);
            Int64 minFileSize = fileInfoStart.Length;
            int minIndex = 0;
            // Find the file with the min file size
            for (int i = 1; i < files.Length; ++i)
            {
                FileInfo fileInfo = new FileInfo(files[i]);
                if (fileInfo.Length == 0)
                {
                    continue;
                }
                // Strict less-than keeps the earliest index when sizes tie.
                if (fileInfo.Length < minFileSize)
                {
                    minIndex = i;
                    minFileSize = fileInfo.Length;
                }
            }

            // Order all of the files with the one that has the min file size as first
            for (int i = 0; i < files.Length; ++i)
            {
                // Walks backwards from minIndex, wrapping around. Example with 4 files and
                // minIndex 2: i=0 gives (4+2-0)%4=2, i=1 gives 1, i=2 gives 0, i=3 gives
                // (4+2-3)%4=3, so the order is files[2], files[1], files[0], files[3]. Adding
                // files.Length keeps the left operand non-negative, since C# % keeps the sign of a
                // negative dividend.
                orderedFileNames[i] = files[(files.Length + minIndex - i) % files.Length];
            }

            for (int i = 0; i < orderedFileNames.Length; ++i)
            {
                // Removes any copy left by an earlier run, because File.Copy without the overwrite
                // flag throws when the destination exists; File.Delete does nothing when the file
                // is missing.
                File.Delete("./binLog_" + i.ToString() + ".bin");
                File.Copy(orderedFileNames[i], "./binLog_" + i.ToString() + ".bin");

                // Size is checked on the copy, so empty inputs are still copied but left out of
                // the result. The returned names can therefore skip numbers, e.g. binLog_0 and
                // binLog_2 when binLog_1 is empty.
                FileInfo fileInfo = new FileInfo("./binLog_" + i.ToString() + ".bin");
                if (fileInfo.Length != 0)
                {
                    orderedNotEmptyFileNames.Add("./binLog_" + i.ToString() + ".bin");
                }
            }

            return (string[])orderedNotEmptyFileNames.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns the index of the first entry in orderedFileInfoList whose first 2048 bytes match
        /// oldestNewFile, or -1 when none does. Entries are tried in list order, so the
        /// lowest-numbered matching datlog file wins.
        /// </summary>
        private static int FindCircularBufferFileOverlap(string oldestNewFile, List<string> orderedFileInfoList)
        {
            for (int i = 0; i < orderedFileInfoList.Count; ++i)
            {
                if (FileEquals(orderedFileInfoList[i], oldestNewFile))
                {
                    return i;
                }
            }

            // There is no exisiting file that exactly matches
            return -1;
        }

        /// <summary>
        /// Copies the ordered buffer files into the numbered datlog-NN.txt files under oldFilePath,
        /// overwriting from the matching file onward and appending new numbers past the end.
        /// Returns a two-item ArrayList: item 0 is the boxed int index of the first slot written,
        /// item 1 is the List&lt;string&gt; of all datlog paths after the copy.
        /// orderedBufferFileNames must be non-empty, as its last entry is read unconditionally.
        /// </summary>
        public static ArrayList ConstructAllRecords(string[] orderedBufferFileNames, string oldFilePath)
        {
            ArrayList resultArray = new ArrayList();

            DirectoryInfo directoryInfo = new DirectoryInfo(oldFilePath);
            // Only names matching datlog-*.txt in the top directory are considered.
            FileInfo[] fileInfoArray = directoryInfo.GetFiles("datlog-*.txt");
            List<string> orderedFileInfoList = new List<string>();

            // Pre-sizes the list with empty strings so each file can be placed by its number,
            // whatever order GetFiles returns them in.
            for (int i = 0; i < fileInfoArray.Length; ++i)
            {
                orderedFileInfoList.Add("");
            }

            foreach (FileInfo info in fileInfoArray)
            {
                int beginNumOfFile = info.Name.IndexOf(@"datlog-");
                int endNumOfFile = info.Name.IndexOf(".", beginNumOfFile);
                // Takes the digits between "datlog-" (7 characters) and the next dot. Example:
                // datlog-03.txt gives "03", so orderNum is 3 and the path lands in slot 2.
                int orderNum = Convert.ToInt32(info.Name.Substring(beginNumOfFile + 7, endNumOfFile - beginNumOfFile - 7));

                // File numbers must run from 1 up to the number of matching files; a 0 or a number
                // above the count makes the index throw ArgumentOutOfRangeException.
                orderedFileInfoList[orderNum - 1] = info.FullName;
            }        
            
            // The last buffer copy is the anchor: the datlog file that shares its first 2048 bytes
            // is where writing restarts.
            int fileOverlap = FindCircularBufferFileOverlap(orderedBufferFileNames[orderedBufferFileNames.Length - 1], orderedFileInfoList);
            
            // Create a new file first in case there are no exisiting record files in the folder that used to be the folder
            // for the circular buffer files in the cobs
            if (fileOverlap == -1)
            {
                // No match: writing starts one past the last existing slot, so every buffer file
                // becomes a new datlog file.
                fileOverlap = orderedFileInfoList.Count;
            }
            // Recorded before the loop advances fileOverlap, so callers get the first slot
            // written.
            resultArray.Add(fileOverlap);

            // Buffer copies are written from the last one to the first, each into the next slot.
            // Example: with datlog-01..03 and a match at slot 1, buffer files [A,B,C] go C to slot
            // 1 (datlog-02), B to slot 2 (datlog-03), and A to a new datlog-04.
            for (int i = orderedBufferFileNames.Length - 1; i >= 0; --i)
            {
                string sourceFileName = orderedBufferFileNames[i];
                string destFileName;
                // Once fileOverlap reaches Count it stays equal for the rest of the loop, because
                // each Add below grows Count by one and the increment at the end of the iteration
                // moves fileOverlap by one.
                if (fileOverlap == orderedFileInfoList.Count)
                {
                    // The destFileName is one with a higher number than the highest index in orderedFileInfoList if we have to create a new file 

                    string highestNumFile = "";
                    if (orderedFileInfoList.Count != 0)
                    {
                        // The last list entry carries the highest number, since entries were
                        // placed by number and new ones are appended in rising order.
                        highestNumFile = orderedFileInfoList[orderedFileInfoList.Count - 1];
                    }
                    else
                    {
                        // With no existing datlog files a seed name numbered 00 is used, so the
                        // first new file is numbered 01; the backslash joins it to oldFilePath.
                        highestNumFile = oldFilePath + @"\datlog-00.txt";
                    }

                    int beginNumOfHighestNumFile = highestNumFile.IndexOf(@"datlog-");
                    int endNumOfHighestNumFile = highestNumFile.IndexOf(".", beginNumOfHighestNumFile);
                    // Next number is the highest plus one. Example: datlog-09.txt gives 10, the 00
                    // seed gives 1.
                    int highestRecordFileNum = Convert.ToInt32(highestNumFile.Substring(beginNumOfHighestNumFile + 7, endNumOfHighestNumFile - beginNumOfHighestNumFile - 7)) + 1;
                    string highestRecordFileNumStr = highestRecordFileNum.ToString();
                    // Pads single-digit numbers to two digits, e.g. 4 becomes "04"; numbers of 10
                    // and above are used as they are, so 100 gives "100".
                    if (highestRecordFileNum < 10)
                    {
                        highestRecordFileNumStr = "0" + highestRecordFileNumStr;
                    }                    
                    // Keeps the path through "datlog-" and the extension from the dot onward,
                    // replacing only the number: ...\datlog-03.txt becomes ...\datlog-04.txt.
                    string newFileName = highestNumFile.Substring(0, beginNumOfHighestNumFile + 7) + highestRecordFileNumStr + highestNumFile.Substring(endNumOfHighestNumFile);

                    orderedFileInfoList.Add(newFileName);
                }

                destFileName = orderedFileInfoList[fileOverlap];
                // File.Copy below does not overwrite, so the existing datlog file is deleted
                // first; for a freshly named slot there is nothing to delete and the call does
                // nothing.
                File.Delete(destFileName);
                File.Copy(sourceFileName, destFileName);
                // Moves to the next slot for the preceding buffer copy.
                ++fileOverlap;
            }

            resultArray.Add(orderedFileInfoList);

            return resultArray;
        }

        /// <summary>
        /// Compares two files by their first 2048 bytes only, through PartialStreamEquals, so a
        /// datlog file can match a buffer copy that continues with different data. Both files are
        /// opened with FileMode.Open and disposed by the using blocks; a missing file throws
        /// FileNotFoundException.
        /// </summary>
        private static bool FileEquals(string fileName1, string fileName2)
        {
            // Open file stream for each file
            // Can call FileEquals even if only the first part of the circular buffer file is written
            using (FileStream file1 = new FileStream(fileName1, FileMode.Open))
            using (FileStream file2 = new FileStream(fileName2, FileMode.Open))
            {
                return PartialStreamEquals(file1, file2);
            }
        }

        /// <summary>
        /// Full comparison in 2048-byte chunks: returns true only when both streams reach end of
        /// data on the same iteration with every chunk equal, and false as soon as a read size or
        /// chunk content differs.
        /// </summary>
        private static bool StreamEquals(Stream stream1, Stream stream2)
        {
            const int bufferSize = 2048;
            //buffers
            byte[] buffer1 = new byte[bufferSize];
            byte[] buffer2 = new byte[bufferSize];
            //pulled read size, when we pull the same amount we can use SequenceEqual
            //for the validation, else, we can work out what we actually read
            int pulledSize1;
            int pulledSize2;
            do
            {
                pulledSize1 = stream1.Read(buffer1, 0, bufferSize);
                pulledSize2 = stream2.Read(buffer2, 0, bufferSize);
                //if we get different sizes we already know we have a difference
                if (pulledSize1 != pulledSize2)
                {
                    return false;
                }
            } //if nothing left, we can break so it is not infinit
            while (pulledSize1 != 0 && buffer1.Take(pulledSize1).SequenceEqual(buffer2.Take(pulledSize2)));

            //no difference found
            return pulledSize1 == 0;

        }
        
        // Only compares the first buffer of 2048 elements of each stream to see if equal
        private static bool PartialStreamEquals(Stream stream1, Stream stream2)
        {
            // Two empty streams count as equal; one empty and one not differ by read size.
            // Example: two 5000-byte files that share their first 2048 bytes return true.
            const int bufferSize = 2048;
            //buffers
            byte[] buffer1 = new byte[bufferSize];
            byte[] buffer2 = new byte[bufferSize];

            //pulled read size, when we pull the same amount we can use SequenceEqual
            //for the validation, else, we can work out what we actually read
            int pulledSize1;
            int pulledSize2;
            pulledSize1 = stream1.Read(buffer1, 0, bufferSize);
            pulledSize2 = stream2.Read(buffer2, 0, bufferSize);

            //if we get different sizes we already know we have a difference
            if (pulledSize1 != pulledSize2)
            {
                return false;
            }

            //if nothing was read, both are empty
            if (pulledSize1 == 0)
            {
                return true;
            }

            // Take limits the comparison to the bytes actually read, e.g. 300 each for two
            // 300-byte files.
            if (!buffer1.Take(pulledSize1).SequenceEqual(buffer2.Take(pulledSize2)))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Holds one RangeCheck entry of a DataField: a display string and the lower and upper float
    /// bounds parsed from its attributes. Values are fixed at construction and only read through
    /// the getters.
    /// </summary>
    public class DataFieldRangeCheck
    {
        public string getDisplayStr() { return displayStr; }
        public float getLowerRange() { return lowerRange; }
        public float getUpperRange() { return upperRange; }

        private string displayStr = "";
        private float lowerRange;
        private float upperRange;

        public DataFieldRangeCheck(string displayStr, float lowerRange, float upperRange)
        {
            this.displayStr = displayStr;
            this.lowerRange = lowerRange;
            this.upperRange = upperRange;
        }
    }

    /// <summary>
    /// Definition of one data field, built from a DataField XML element. It records names, numeric
    /// range, display flag, invalid byte patterns, range checks, and optional bit-field and enum
    /// lookup tables, and answers size and type questions through the DataFormat it references.
    /// </summary>
    public class DataField
    {
        public string id { get; private set; }
        public string briefName { get; private set; }
        public string fullName { get; private set; }
        public string description { get; private set; }
        /// <summary>
        /// min and max stay -1 unless LowerRange or UpperRange elements set them.
        /// </summary>
        public double min { get; private set; }
        public double max { get; private set; }
        /// <summary>
        /// Set from the Format element's refID; stays null when no format matches, and
        /// GetFieldSize, GetQValue, GetTypeStr, IsNumerical and IsSigned all dereference it.
        /// </summary>
        private DataFormat pDataFormat;
        /// <summary>
        /// Raw text of each Value inside Invalid; parsed into bytes only when IsValueInvalid runs.
        /// </summary>
        private List<string> mInvalidHexValueVec = new List<string>();
        public List<DataFieldRangeCheck> dataFieldRangeCheckList { get; private set; }
        public bool showInTool { get; private set; }
        public bool isBitField { get; private set; }
        /// <summary>
        /// Bit number to bit brief name, filled from each BitField element; the next map keys the
        /// same brief names by bit full name.
        /// </summary>
        public Dictionary<int, string> mBitFieldToBitFieldBriefName { get; private set; }
        public Dictionary<string, string> mBitFieldFullNameToBitFieldBriefName { get; private set; }
        public bool isEnum { get; private set; }
        /// <summary>
        /// mEnumToEnumItem and mEnumItemToEnum are inverse maps between numeric enum values and
        /// item names; mEnumItemToDescription keys descriptions by item name.
        /// </summary>
        public Dictionary<int, string> mEnumToEnumItem { get; private set; }
        public Dictionary<string, int> mEnumItemToEnum { get; private set; }
        public Dictionary<string, string> mEnumItemToDescription { get; private set; }

        /// <summary>
        /// Expects the reader on a DataField start element and reads forward until the matching
        /// &lt;/DataField&gt;, so the caller's loop resumes just after this field. pDataFormatVec
        /// must already be loaded, because the Format refID is resolved here.
        /// </summary>
        public DataField(XmlTextReader pDataFieldNode, List<DataFormat> pDataFormatVec)
        {
            // Defaults used when the XML omits the matching elements.
            min = -1;
            max = -1;
            showInTool = true;
            isBitField = false;
            isEnum = false;
            dataFieldRangeCheckList = new List<DataFieldRangeCheck>();
            mBitFieldToBitFieldBriefName = new Dictionary<int, string>();
            mBitFieldFullNameToBitFieldBriefName = new Dictionary<string, string>();
            mEnumToEnumItem = new Dictionary<int, string>();
            mEnumItemToEnum = new Dictionary<string, int>();
            mEnumItemToDescription = new Dictionary<string, string>();

            // The id is taken from the start element's attribute before the first Read moves past
            // it.
            pDataFieldNode.MoveToAttribute("id");
            id = pDataFieldNode.Value;

            bool doneReadingDataField = false;
            while (!doneReadingDataField)
            {
                pDataFieldNode.Read();
                // Each simple text element below is handled the same way: one Read to its text
                // node, take Value, one Read onto its end element, which the next loop pass then
                // skips.
                if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Format")
                {
                    pDataFieldNode.MoveToAttribute("refID");
                    string refID = pDataFieldNode.Value;
                    pDataFieldNode.Read();
                    // Scans all formats without stopping, so with repeated formatIDs the last one
                    // wins; no match leaves pDataFormat unchanged.
                    for (int i = 0; i < pDataFormatVec.Count; ++i)
                    {
                        if (pDataFormatVec[i].formatID == refID)
                        {
                            pDataFormat = pDataFormatVec[i];
                        }
                    }
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.EndElement && pDataFieldNode.Name == "DataField")
                {
                    // Loop ends with the reader on </DataField>, which the caller's next Read
                    // steps past.
                    doneReadingDataField = true;
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "UpperRange")
                {
                    pDataFieldNode.Read();
                    max = Convert.ToDouble(pDataFieldNode.Value);
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "LowerRange")
                {
                    pDataFieldNode.Read();
                    min = Convert.ToDouble(pDataFieldNode.Value);
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "BriefName")
                {
                    pDataFieldNode.Read();
                    briefName = pDataFieldNode.Value;
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "FullName")
                {
                    pDataFieldNode.Read();
                    fullName = pDataFieldNode.Value;
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Description")
                {
                    pDataFieldNode.Read();
                    description = pDataFieldNode.Value;
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "ShowInTool")
                {
                    pDataFieldNode.Read();
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                    // FormatException on other text.
                    showInTool = Convert.ToBoolean(pDataFieldNode.Value);
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "RangeCheck")
                {
                    // Bounds come from attributes, not child elements; the entry is kept only when
                    // both parse as floats, otherwise the range check is dropped without error.
                    pDataFieldNode.MoveToAttribute("toolDisplayValue");
                    string toolDisplayValue = pDataFieldNode.Value;
                    pDataFieldNode.MoveToAttribute("lowerRange");
                    string lowerRangeStr = pDataFieldNode.Value;
                    pDataFieldNode.MoveToAttribute("upperRange");
                    string upperRangeStr = pDataFieldNode.Value;

                    float lowerRange = 0;
                    float upperRange = 0;
                    bool lowerRangeSuccess = false;
                    bool upperRangeSuccess = false;
                    lowerRangeSuccess = float.TryParse(lowerRangeStr, out lowerRange);
                    upperRangeSuccess = float.TryParse(upperRangeStr, out upperRange);
                    if (lowerRangeSuccess && upperRangeSuccess)
                    {
                        DataFieldRangeCheck newDataFieldRangeCheck = new DataFieldRangeCheck(toolDisplayValue, lowerRange, upperRange);
                        dataFieldRangeCheckList.Add(newDataFieldRangeCheck);
                    }
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Invalid")
                {
                    bool doneReadingValueFields = false;
                    while (!doneReadingValueFields)
                    {
                        pDataFieldNode.Read();
                        if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Value")
                        {
                            pDataFieldNode.Read();
                            mInvalidHexValueVec.Add(pDataFieldNode.Value);
                            pDataFieldNode.Read();
                        }
                        // Every Value inside Invalid is collected; the loop stops at </Invalid>.
                        if (pDataFieldNode.NodeType == XmlNodeType.EndElement && pDataFieldNode.Name == "Invalid")
                        {
                            doneReadingValueFields = true;
                        }
                    }
                    // Steps past </Invalid> before the outer loop reads again.
                    pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "BitField")
                {
                    // One BitField element describes one bit; several BitField elements in a
                    // DataField add several entries.
                    isBitField = true; 

	                // Defaults stand when Bit, BriefName or FullName is missing, so such a bit is
	                // keyed -1 or "".
	                int newBit = -1;
	                string newAbbrv = "";
                    string newFullName = "";
	                bool doneReadingBitField = false;
                    while (!doneReadingBitField)
	                {
		                pDataFieldNode.Read();
		                if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Bit")
		                {
			                pDataFieldNode.Read();
			                // Convert.ToInt16 limits bit numbers to the short range before
			                // widening to int.
			                newBit = Convert.ToInt16(pDataFieldNode.Value);
			                pDataFieldNode.Read();
		                }
		                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "BriefName")
		                {
			                pDataFieldNode.Read();
			                newAbbrv = pDataFieldNode.Value;
			                pDataFieldNode.Read();
		                }
                        else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "FullName")
		                {
			                pDataFieldNode.Read();
			                newFullName = pDataFieldNode.Value;
			                pDataFieldNode.Read();
		                }
		                else if (pDataFieldNode.NodeType == XmlNodeType.EndElement && pDataFieldNode.Name == "BitField")
		                {
			                doneReadingBitField = true;
		                }
	                }
	                // A repeated bit number or full name overwrites the earlier brief name.
	                mBitFieldToBitFieldBriefName[newBit] = newAbbrv;
                    mBitFieldFullNameToBitFieldBriefName[newFullName] = newAbbrv;
	                // Steps past </BitField> before the outer loop reads again.
	                pDataFieldNode.Read();
                }
                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Enum")
                {
                    // Items are read until </Enum>; each Item gives a name, an optional
                    // description and a value.
                    isEnum = true;

                    bool doneReadingEnum = false;
                    while (!doneReadingEnum)
                    {
                        pDataFieldNode.Read();
                        if (pDataFieldNode.NodeType == XmlNodeType.EndElement && pDataFieldNode.Name == "Enum")
                        {
                            doneReadingEnum = true;
                        }
                        else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Item")
                        {

                            bool doneReadingItem = false;
                            string itemName = "";
                            // Placeholder description kept when the Item has no Description
                            // element.
                            string itemDescription = "There is no description in the XML file For this data. Please update you DataFields.XML file.";
                            string itemValue = "";
                            while (!doneReadingItem)
                            {
                                pDataFieldNode.Read();
                                if (pDataFieldNode.NodeType == XmlNodeType.EndElement && pDataFieldNode.Name == "Item")
                                {
                                    doneReadingItem = true;
                                }
                                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Name")
                                {
                                    pDataFieldNode.Read();
                                    itemName = pDataFieldNode.Value;
                                    pDataFieldNode.Read();
                                }
                                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Description")
                                {
                                    pDataFieldNode.Read();
                                    itemDescription = pDataFieldNode.Value;
                                    pDataFieldNode.Read();
                                }
                                else if (pDataFieldNode.NodeType == XmlNodeType.Element && pDataFieldNode.Name == "Value")
                                {
                                    pDataFieldNode.Read();
                                    itemValue = pDataFieldNode.Value;

                                    // remove trailing unsigned qualifier from value
                                    if (itemValue.EndsWith("u"))
                                    {
                                        // Example: "12u" becomes "12", which Convert.ToInt32 can
                                        // read.
                                        itemValue = itemValue.Substring(0, itemValue.Length - 1);
                                    }

                                    pDataFieldNode.Read();
                                }
                            }
                            // Description is stored before the value is converted, so it is kept
                            // even when the value falls back below. A repeated item name
                            // overwrites its earlier entries.
                            mEnumItemToDescription[itemName] = itemDescription;
                            // A value Convert.ToInt32 cannot read, such as text, an empty string
                            // or a number beyond int range like 4294967295, throws and is caught
                            // below.
                            try
                            {
                                mEnumToEnumItem[Convert.ToInt32(itemValue)] = itemName;
                                mEnumItemToEnum[itemName] = Convert.ToInt32(itemValue);
                            }
                            catch (Exception)
                            {
                                // Fallback: the item gets one more than the largest value assigned
                                // so far, or 0 if none. Example: with keys 0, 1 and 5 present, an
                                // unreadable value becomes 6.
                                int[] enumKeys = mEnumToEnumItem.Keys.ToArray();
                                int newItemValue = 0;
                                if (enumKeys.Count() == 0)
                                {
                                    newItemValue = 0;
                                }
                                else
                                {
                                    Array.Sort(enumKeys);
                                    newItemValue = enumKeys.Max() + 1;
                                }
                                mEnumToEnumItem[newItemValue] = itemName;
                                mEnumItemToEnum[itemName] = newItemValue;
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Byte width of the field, from its DataFormat's NumBytes.
        /// </summary>
        public int GetFieldSize()
        {
            return pDataFormat.numOfBytes;
        }

        // returns -1 if not Q
        public int GetQValue()
        {
            // Comparison is case-sensitive, so a type written "q" also reports -1.
            if (pDataFormat.typeStr == "Q")
            {
                return pDataFormat.qPrecision;
            }
            return -1;
        }

        public string GetTypeStr()
        {
            return pDataFormat.typeStr;
        }

        public bool IsNumerical()
        {
            // Exactly these six type strings count as numerical; the comparison is case-sensitive
            // and a null typeStr yields false.
            return (pDataFormat.typeStr == "Q" || pDataFormat.typeStr == "float" || pDataFormat.typeStr == "double" || pDataFormat.typeStr == "byte" || pDataFormat.typeStr == "integer" || pDataFormat.typeStr == "long");
        }

        /// <summary>
        /// Returns "InvalidVal" when inputVal equals, byte for byte and in the same order, any
        /// pattern listed under Invalid, otherwise "". Patterns are reparsed on every call.
        /// </summary>
        public string IsValueInvalid(byte[] inputVal)
        {
            for (int i = 0; i < mInvalidHexValueVec.Count; ++i)
            {
                string invalidTestStr = mInvalidHexValueVec[i];
                // The first two characters are skipped and each following pair of hex digits
                // becomes one byte, so the pattern must have even length. Example: "0x00FF" has
                // length 6, giving (6-2)/2 = 2 bytes, 0x00 and 0xFF. Strings shorter than 2 give
                // an empty array, which only an empty input matches.
                byte[] reConstructedByteArray = new byte[Math.Max(0, (invalidTestStr.Length - 2) / 2)];
                for (int j = 2; j < invalidTestStr.Length; j += 2)
                {
                    // High digit shifted left four bits ORed with the low digit: 'F','F' gives
                    // 0xF0 | 0x0F = 0xFF. Each digit is at most 15, so the shifted value fits in a
                    // byte.
                    byte result = Convert.ToByte((Convert.ToByte(TranslateInvalidByte(invalidTestStr[j]) << 4)) | (Convert.ToByte(TranslateInvalidByte(invalidTestStr[j + 1]) >> 0)));
                    reConstructedByteArray[(j - 2) / 2] = result;
                }
                // Patterns of a different length never match, so a 2-byte pattern cannot flag a
                // 4-byte value.
                if (reConstructedByteArray.Length == inputVal.Length)
                {
                    bool areAllSame = true;
                    for (int k = 0; k < reConstructedByteArray.Length && areAllSame; ++k)
                    {
                        if (inputVal[k] != reConstructedByteArray[k])
                        {
                            areAllSame = false;
                        }
                    }
                    if (areAllSame)
                    {
                        return "InvalidVal";
                    }
                }
            }
            return "";
        }

        public bool IsSigned()
        {
            return pDataFormat.isSigned;
        }

        // Only call this if hexDigit is a valid character for a HEX number
        // string, so it probably does not require a return value, but we put the case
        // statements in order anyways for completion
        private byte TranslateInvalidByte(char hexDigit)
        {
            // Maps one hex digit to 0 to 15, in upper or lower case; every other character, the
            // listed punctuation cases included, leaves the result at 0. Example: 'c' gives 12.
            byte byteRepresentation = 0;

            switch (hexDigit)
            {
                case '0':
                    byteRepresentation = 0;
                    break;
                case '1':
                    byteRepresentation = 1;
                    break;
                case '2':
                    byteRepresentation = 2;
                    break;
                case '3':
                    byteRepresentation = 3;
                    break;
                case '4':
                    byteRepresentation = 4;
                    break;
                case '5':
                    byteRepresentation = 5;
                    break;
                case '6':
                    byteRepresentation = 6;
                    break;
                case '7':
                    byteRepresentation = 7;
                    break;
                case '8':
                    byteRepresentation = 8;
                    break;
                case '9':
                    byteRepresentation = 9;
                    break;
                case 'A':
                    byteRepresentation = 0xA;
                    break;
                case 'a':
                    byteRepresentation = 0xa;
                    break;
                case 'B':
                    byteRepresentation = 0xB;
                    break;
                case 'b':
                    byteRepresentation = 0xb;
                    break;
                case 'C':
                    byteRepresentation = 0xC;
                    break;
                case 'c':
                    byteRepresentation = 0xc;
                    break;
                case 'D':
                    byteRepresentation = 0xD;
                    break;
                case 'd':
                    byteRepresentation = 0xd;
                    break;
                case 'E':
                    byteRepresentation = 0xE;
                    break;
                case 'e':
                    byteRepresentation = 0xe;
                    break;
                case 'F':
                    byteRepresentation = 0xF;
                    break;
                case 'f':
                    byteRepresentation = 0xf;
                    break;
                case ':':
                    // ERROR
                    break;
                case ';':
                    // ERROR
                    break;
                case '<':
                    // ERROR
                    break;
                case '=':
                    // ERROR
                    break;
                case '>':
                    // ERROR
                    break;
                case '?':
                    // ERROR
                    break;
                case '@':
                    // ERROR
                    break;
                default:
                    break;
            }
            return byteRepresentation;
        }
    }

    /// <summary>
    /// Definition of one data format read from a DataFormat XML element: its id, byte width, type
    /// string, Q precision and signedness. Values not present in the XML keep their defaults of 0,
    /// null or false.
    /// </summary>
    public class DataFormat
    {
        public string formatID;
        public int numOfBytes;
        public string typeStr;
        public int qPrecision;
        public bool isSigned;
        /// <summary>
        /// Expects the reader on a DataFormat start element and reads until &lt;/DataFormat&gt;.
        /// The checks are independent ifs rather than else-ifs; after a child is consumed the
        /// reader sits on that child's end element, which none of the later checks match.
        /// </summary>
        public DataFormat(XmlTextReader pDataFormatNode)
        {
            pDataFormatNode.MoveToAttribute("id");
            formatID = pDataFormatNode.Value;

            bool doneReadingDataFormat = false;
            while (!doneReadingDataFormat)
            {
                pDataFormatNode.Read();
                if (pDataFormatNode.NodeType == XmlNodeType.Element && pDataFormatNode.Name == "NumBytes")
                {
                    pDataFormatNode.Read();
                    // Convert.ToInt16 bounds NumBytes and Precision to the short range.
                    numOfBytes = Convert.ToInt16(pDataFormatNode.Value);
                    pDataFormatNode.Read();
                }
                if (pDataFormatNode.NodeType == XmlNodeType.Element && pDataFormatNode.Name == "Type")
                {
                    pDataFormatNode.Read();
                    typeStr = pDataFormatNode.Value;
                    pDataFormatNode.Read();
                }
                if (pDataFormatNode.NodeType == XmlNodeType.Element && pDataFormatNode.Name == "Precision")
                {
                    pDataFormatNode.Read();
                    qPrecision = Convert.ToInt16(pDataFormatNode.Value);
                    pDataFormatNode.Read();
                }
                if (pDataFormatNode.NodeType == XmlNodeType.Element && pDataFormatNode.Name == "Signed")
                {
                    pDataFormatNode.Read();
                    isSigned = Convert.ToBoolean(pDataFormatNode.Value);
                    pDataFormatNode.Read();
                }
                if (pDataFormatNode.NodeType == XmlNodeType.EndElement && pDataFormatNode.Name == "DataFormat")
                {
                    doneReadingDataFormat = true;
                }
            }
        }
    }

    /// <summary>
    /// Definition of one record type: its TypeID, the id attribute kept as a name, a charge-cycle
    /// flag and the ordered list of field definitions it contains.
    /// </summary>
    public class DataRecordDef
    {
        private int mId;
        private string mName;
        public bool isChargeCycleRecord;
        public List<DataField> mDataFieldMap;
        /// <summary>
        /// Reads from a DataRecord start element until &lt;/DataRecord&gt;. Field refIDs are looked
        /// up in the map built from DataField elements; unknown refIDs are skipped without error,
        /// and the list keeps the XML order, repeats included.
        /// </summary>
        public DataRecordDef(XmlTextReader pDataRecordNode, Dictionary<string, DataField> refIDToFieldDefVec)
        {
            mDataFieldMap = new List<DataField>();

            pDataRecordNode.MoveToAttribute("id");
            // The id attribute is kept as the name; the numeric id comes from the TypeID element
            // instead.
            mName = pDataRecordNode.Value;
            // Exact, case-sensitive match on "True"; a missing attribute returns null and gives
            // false.
            isChargeCycleRecord = pDataRecordNode.GetAttribute("chargeCycleRecord") == "True";

            bool doneReadingDataRecord = false;
            while (!doneReadingDataRecord)
            {
                pDataRecordNode.Read();
                if (pDataRecordNode.NodeType == XmlNodeType.EndElement && pDataRecordNode.Name == "DataRecord")
                {
                    doneReadingDataRecord = true;
                }
                else if (pDataRecordNode.NodeType == XmlNodeType.Element && pDataRecordNode.Name == "TypeID")
                {
                    pDataRecordNode.Read();
                    // Stays 0 when TypeID is absent, and that value becomes the key in
                    // DataRecordMetaData's record map.
                    mId = Convert.ToInt32(pDataRecordNode.Value);
                    pDataRecordNode.Read();
                }
                else if (pDataRecordNode.NodeType == XmlNodeType.Element && pDataRecordNode.Name == "Values")
                {
                    bool foundFieldEndNode = false;
                    while(!foundFieldEndNode)
                    {
                        pDataRecordNode.Read();
                        if (pDataRecordNode.NodeType == XmlNodeType.EndElement && pDataRecordNode.Name == "Values")
                        {
                            foundFieldEndNode = true;
                        }
                        else if (pDataRecordNode.NodeType == XmlNodeType.Element && pDataRecordNode.Name == "Field")
                        {
                            pDataRecordNode.MoveToAttribute("refID");
                            string refID = pDataRecordNode.Value;
                            DataField pDataField;
                            if (refIDToFieldDefVec.TryGetValue(refID, out pDataField))
                            {
                                mDataFieldMap.Add(pDataField);
                            }
                        }
                    }
                }
            }
        }

        // The key to mDataRecordDefMap is just named 'id', but it is currently set to the TypeID in the associated DataRecord def
        public int GetID()
        {
            return mId;
        }
    }
    /// <summary>
    /// Loads and holds all definitions from four XML files and answers lookups by record TypeID,
    /// field brief name, field full name, and column translation.
    /// </summary>
    public class DataRecordMetaData
    {
        private List<DataFormat> mDataFormatDefVec;
        private Dictionary<string, DataField> mBriefNameToFieldDefVec;
        private Dictionary<string, DataField> mRefIDToFieldDefVec;
        private Dictionary<int, DataRecordDef> mDataRecordDefMap;
        /// <summary>
        /// Column name to a table of old value to new value, from the translate map file.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> mTranslateMap;

        /// <summary>
        /// Reads each file in full and closes its reader before opening the next. Order matters:
        /// DataField construction needs the formats, and DataRecordDef construction needs the refID
        /// map.
        /// </summary>
        public DataRecordMetaData(string dataFormatXMLFileName, string dataFieldXMLFileName, string dataRecordXMLFileName, string translateMapFileName)
        {
            // read DataFormat elements
            mDataFormatDefVec = new List<DataFormat>();
            XmlTextReader pDataFormatXMLReader = new XmlTextReader(dataFormatXMLFileName);
            // A null XmlResolver keeps the reader from resolving external resources such as DTDs
            // referenced by the file.
            pDataFormatXMLReader.XmlResolver = null;
            while (pDataFormatXMLReader.Read())
            {
                if (pDataFormatXMLReader.NodeType == XmlNodeType.Element && pDataFormatXMLReader.Name == "DataFormat")
                {
                    DataFormat newDataFormatDef = new DataFormat(pDataFormatXMLReader);
                    mDataFormatDefVec.Add(newDataFormatDef);
                }
            }
            pDataFormatXMLReader.Close();

            // read DataField elements
            mBriefNameToFieldDefVec = new Dictionary<string, DataField>();
            mRefIDToFieldDefVec = new Dictionary<string, DataField>();
            XmlTextReader pDataFieldXMLReader = new XmlTextReader(dataFieldXMLFileName);
            pDataFieldXMLReader.XmlResolver = null;
            while (pDataFieldXMLReader.Read())
            {
                if (pDataFieldXMLReader.NodeType == XmlNodeType.Element && pDataFieldXMLReader.Name == "DataField")
                {
                    DataField newDataFieldDef = new DataField(pDataFieldXMLReader, mDataFormatDefVec);
                    // Brief names overwrite on repeat, so a later field with the same brief name
                    // hides the earlier one here; a field with no BriefName has a null key and the
                    // indexer throws ArgumentNullException.
                    mBriefNameToFieldDefVec[newDataFieldDef.briefName] = newDataFieldDef;
                    // Add throws ArgumentException on a repeated id, unlike the brief-name map.
                    mRefIDToFieldDefVec.Add(newDataFieldDef.id, newDataFieldDef);
                }
            }
            pDataFieldXMLReader.Close();

            // read DataRecord elements
            mDataRecordDefMap = new Dictionary<int, DataRecordDef>();
            XmlTextReader pDataRecordXMLReader = new XmlTextReader(dataRecordXMLFileName);
            pDataRecordXMLReader.XmlResolver = null;
            while (pDataRecordXMLReader.Read())
            {
                if (pDataRecordXMLReader.NodeType == XmlNodeType.Element && pDataRecordXMLReader.Name == "DataRecord")
                {
                    DataRecordDef newDataRecordDef = new DataRecordDef(pDataRecordXMLReader, mRefIDToFieldDefVec);
                    // Keyed by TypeID; Add throws ArgumentException on a repeated TypeID.
                    mDataRecordDefMap.Add(newDataRecordDef.GetID(), newDataRecordDef);
                }
            }
            pDataRecordXMLReader.Close();

            mTranslateMap = new Dictionary<string, Dictionary<string, string>>();
            XmlTextReader pTranslateMapReader = new XmlTextReader(translateMapFileName);
            pTranslateMapReader.XmlResolver = null;
            // Translate elements attach to the most recent Map; a Translate before any Map looks
            // up "" and throws KeyNotFoundException.
            string curColumnName = "";
            while (pTranslateMapReader.Read())
            {
                if (pTranslateMapReader.NodeType == XmlNodeType.Element && pTranslateMapReader.Name == "Map")
                {
                    pTranslateMapReader.MoveToAttribute("colName");
                    string colName = pTranslateMapReader.Value;
                    // A repeated colName, or a repeated OldValue within one Map, makes Add throw
                    // ArgumentException.
                    mTranslateMap.Add(colName, new Dictionary<string, string>());
                    curColumnName = colName;
                }
                else if (pTranslateMapReader.NodeType == XmlNodeType.Element && pTranslateMapReader.Name == "Translate")
                {
                    pTranslateMapReader.MoveToAttribute("OldValue");
                    string oldValue = pTranslateMapReader.Value;
                    pTranslateMapReader.MoveToAttribute("NewValue");
                    string newValue = pTranslateMapReader.Value;
                    mTranslateMap[curColumnName].Add(oldValue, newValue);
                }
            }
            pTranslateMapReader.Close();
        }

        /// <summary>
        /// Returns true and sets newValue when both the column and the old value are found. If the
        /// column exists but the old value does not, TryGetValue still writes null into newValue;
        /// if the column is missing, newValue is left as passed.
        /// </summary>
        public bool GetTranslateValue(string colName, string oldValue, ref string newValue)
        {
            Dictionary<string, string> pTable = null;
            if (mTranslateMap.TryGetValue(colName, out pTable))
            {
                if (pTable.TryGetValue(oldValue, out newValue))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Returns null when no record has this TypeID.
        /// </summary>
        public DataRecordDef GetDataRecordDef(int id)
        {
            DataRecordDef pDataRecordDef = null;
            mDataRecordDefMap.TryGetValue(id, out pDataRecordDef);
            return pDataRecordDef;
        }

        /// <summary>
        /// Returns null when the brief name is unknown.
        /// </summary>
        public DataField GetFieldDefWithBriefName(string fieldName)
        {
            DataField pDataFieldDef = null;
            mBriefNameToFieldDefVec.TryGetValue(fieldName, out pDataFieldDef);
            return pDataFieldDef;
        }

        /// <summary>
        /// Linear scan by full name, returning the first match in dictionary order or null. Only
        /// fields still present in the brief-name map are searched, so one hidden by a repeated
        /// brief name is never found.
        /// </summary>
        public DataField GetFieldDefWithFullName(string fieldName)
        {
            foreach (DataField field in mBriefNameToFieldDefVec.Values)
            {
                if (field.fullName == fieldName)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the internal dictionary itself, so changes made by callers affect later lookups.
        /// </summary>
        public Dictionary<int, DataRecordDef> GetDataRecordDefMap()
        {
            return mDataRecordDefMap;
        }
    }
}	
