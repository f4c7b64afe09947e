/*
 * Decodes a binary log of COBS-framed records into per-field time/value series and can write them
 * out as a CSV table. The constructor builds one series per distinct field name found in the
 * record definitions, plus a "RecordID" series. ConvertSMPBinaryToTimeValueGraphVector splits the
 * buffer on zero bytes and unstuffs each frame with UnStuffData. It then checks the trailing CRC
 * and the length, and hands each good record to AddCOBSRecordValueToGraph, which appends one value
 * per field at a shared row index. MakeCSVFile reads those series back row by row, so it must run
 * after the conversion has filled them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace COBSRecordParser
{
    public class EventLoggerParser
    {
        /// <summary>
        /// Record definitions used both to size and decode records and to translate values when
        /// writing the CSV.
        /// </summary>
        private DataRecordMetaData mDataRecordMetaData;

        /// <summary>
        /// Keyed by field brief name. All series share the row index given by recordIdx during
        /// conversion, and "RecordID" receives a row for every record that is counted, so its
        /// length sets the CSV row count.
        /// </summary>
        public Dictionary<String, TimeValueGraph> mTimeValueGraphVector { get; set; }

        /// <summary>
        /// A field with this name gets no series of its own: the constructor skips it.
        /// </summary>
        string timeOffsetStr = "TimeOffset";
        /// <summary>
        /// A field with this name carries the record's timestamp. It is stored in the "RecordID"
        /// series instead of under its own key.
        /// </summary>
        string recordTimeStampStr = "Tmsp";
        public EventLoggerParser(DataRecordMetaData dataRecordMetaData)
        {
            mDataRecordMetaData = dataRecordMetaData;
            mTimeValueGraphVector = new Dictionary<String, TimeValueGraph>();
            // A name that appears in several record definitions gets one series. Its numeric flag
            // comes from the first definition that names it.
            foreach (DataRecordDef drDef in mDataRecordMetaData.GetDataRecordDefMap().Values)
            {
                foreach (DataField dataField in drDef.mDataFieldMap)
                {
                    if (!mTimeValueGraphVector.ContainsKey(dataField.briefName) && (dataField.briefName != timeOffsetStr))
                    {
                        mTimeValueGraphVector.Add(dataField.briefName, new TimeValueGraph(dataField.IsNumerical()));
                    }
                }
            }
            // Added after the field loop, so no field may itself be named "RecordID":
            // Dictionary.Add throws on a duplicate key.
            mTimeValueGraphVector.Add("RecordID", new TimeValueGraph(true));
        }



        /// <summary>
        /// Returns a text report made of up to three sections: corrupt frames, CRC or size
        /// failures, and unknown record IDs. The result is empty when every frame decoded. When
        /// padWithErrorRecord is set, each failed frame still takes one row, holding time -1 and
        /// value "-1" in "RecordID". Frames with an unknown record ID are never padded.
        /// </summary>
        public string ConvertSMPBinaryToTimeValueGraphVector(byte[] fileBuffer, bool padWithErrorRecord)
        {
            string corruptRecord = "";
            string crcFailed = "";
            HashSet<int> recordIDNotFoundInDataRecord = new HashSet<int>();

            // Both scratch buffers are as long as the whole input, so no single frame or its
            // decoded form can outgrow them.
            byte[] dataPacket = new byte[fileBuffer.Length];
            byte[] outBufferBytes = new byte[fileBuffer.Length];
            int recordSize = 0;
            int cobsDecodedIdx = 0;
            int recordIdx = 0;
            // Zero bytes act as frame delimiters. Runs of zeros are skipped, and a frame is every
            // non-zero byte up to the next zero or to the end of the buffer.
            while (cobsDecodedIdx < fileBuffer.Length)
            {
                while ((cobsDecodedIdx < fileBuffer.Length) && fileBuffer[cobsDecodedIdx] == 0x00)
                {
                    cobsDecodedIdx++;
                }
                if (cobsDecodedIdx < fileBuffer.Length)
                {
                    //found the begin
                    recordSize = 0;
                    while (((cobsDecodedIdx + recordSize) < fileBuffer.Length) && fileBuffer[cobsDecodedIdx + recordSize] != 0x00)
                    {
                        dataPacket[recordSize] = fileBuffer[cobsDecodedIdx + recordSize];
                        recordSize++;
                    }
                    if ((cobsDecodedIdx + recordSize) <= fileBuffer.Length)
                    {
                        try
                        {
                            // A result of -1 (malformed stuffing) or any length of 3 or less falls
                            // into the "Corrupt Record" branch below. Writes past outBufferBytes
                            // land in the catch block.
                            long outBufferSize = UnStuffData(dataPacket, recordSize, outBufferBytes);
                            //check CRC
                            if (outBufferSize > 3)
                            {
                                // The CRC covers every decoded byte except the last two. For a
                                // 10-byte decoded record, bytes 0–7 are checked against the value
                                // read from bytes 8–9 in the machine's byte order.
                                ushort computedCRC = CRC.CalcCRC.crc16_ccitt_table(outBufferBytes, (ulong)(outBufferSize - 2));
                                ushort inRecordCRC = BitConverter.ToUInt16(outBufferBytes, (int)(outBufferSize - 2));
                                if ((inRecordCRC == computedCRC) && (outBufferSize > 2))
                                {
                                    // Parse the record
                                    byte recordID = outBufferBytes[0];
                                    int expectedRecordSize = GetValidRecordSize(recordID);

                                    // A record with a valid CRC is decoded only when its length
                                    // matches exactly the size that its definition predicts. A
                                    // record with no definition goes on to be reported by its ID.
                                    if (expectedRecordSize == outBufferSize || expectedRecordSize == -1)
                                    {
                                        // A false result means the ID has no definition. The ID is
                                        // kept for the report, and recordIdx does not advance, so
                                        // the next record reuses this row.
                                        if (AddCOBSRecordValueToGraph(recordIdx, recordID, outBufferBytes) == true)
                                        {
                                            recordIdx++;
                                        }
                                        else
                                        {
                                            recordIDNotFoundInDataRecord.Add(recordID);
                                        }
                                    }
                                    else
                                    {
                                        // The report shows the still-stuffed frame bytes, not the
                                        // decoded ones, as space-separated hex.
                                        byte[] stuffedRecord = new byte[recordSize];
                                        Array.Copy(dataPacket, stuffedRecord, recordSize);
                                        string dataBufferStr = BitConverter.ToString(stuffedRecord).Replace("-", " ");

                                        crcFailed += "Undecoded Record: " + dataBufferStr + " " + Environment.NewLine +
                                                "\tExpected Size: " + expectedRecordSize + " " + Environment.NewLine +
                                                "\tActual Size: " + outBufferSize + " " + Environment.NewLine;

                                        if (padWithErrorRecord)
                                        {
                                            // Padding row: time -1 and value "-1" in "RecordID"
                                            // only. The other series simply have no entry at this
                                            // index.
                                            mTimeValueGraphVector["RecordID"].AddTimeValue(recordIdx, -1, true, "-1", false);
                                            recordIdx++;
                                        }
                                    }
                                }
                                else
                                {
                                    byte[] stuffedRecord = new byte[recordSize];
                                    Array.Copy(dataPacket, stuffedRecord, recordSize);
                                    string dataBufferStr = BitConverter.ToString(stuffedRecord).Replace("-", " ");

                                    crcFailed += "Undecoded Record: " + dataBufferStr + " " + Environment.NewLine +
                                            "\tExpected CRC: " + computedCRC + " " + Environment.NewLine +
                                            "\tIn Record CRC: " + inRecordCRC + " " + Environment.NewLine;

                                    if (padWithErrorRecord)
                                    {
                                        mTimeValueGraphVector["RecordID"].AddTimeValue(recordIdx, -1, true, "-1", false);
                                        recordIdx++;
                                    }
                                }
                            }
                            else
                            {
                                byte[] stuffedRecord = new byte[recordSize];
                                Array.Copy(dataPacket, stuffedRecord, recordSize);
                                string dataBufferStr = BitConverter.ToString(stuffedRecord).Replace("-", " ");
                                corruptRecord += "Corrupt Record" + "\tUndecoded Record: " + dataBufferStr + Environment.NewLine;

                                if (padWithErrorRecord)
                                {
                                    mTimeValueGraphVector["RecordID"].AddTimeValue(recordIdx, -1, true, "-1", false);
                                    recordIdx++;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception while decoding one frame is reported with the frame's
                            // start offset and stack trace. Scanning then moves on to the next
                            // frame.
                            corruptRecord += "Corrupt File Buffer" + "\tAddress: " + cobsDecodedIdx + Environment.NewLine + ex.StackTrace + Environment.NewLine;
                        
                            if (padWithErrorRecord)
                            {
                                mTimeValueGraphVector["RecordID"].AddTimeValue(recordIdx, -1, true, "-1", false);
                                recordIdx++;
                            }
                        }
                    }
                    // This lands on the zero that ended the frame, or on the buffer end. The skip
                    // loop at the top of the outer loop steps over that zero.
                    cobsDecodedIdx = cobsDecodedIdx + recordSize;
                }
            }

            string buffToReturn = "";
            if (corruptRecord.Length > 0)
            {
                buffToReturn += "Corrupted data: " + Environment.NewLine + corruptRecord + Environment.NewLine;
            }

            if (crcFailed.Length > 0)
            {
                buffToReturn += "CRC Failed data: " + Environment.NewLine + crcFailed + Environment.NewLine;
            }

            if (recordIDNotFoundInDataRecord.Count > 0)
            {
                // Each unknown ID appears once, because they are collected in a HashSet. The list
                // keeps a trailing ", ".
                buffToReturn += "DataRecord.xml does not contain information with record ID: ";
                foreach (int val in recordIDNotFoundInDataRecord)
                {
                    buffToReturn += val + ", ";
                }
                buffToReturn += Environment.NewLine;
            }

            return buffToReturn;
        }

        /// <summary>
        /// Expected decoded length: 3 header bytes plus the sum of the record's field sizes, or -1
        /// for a record ID with no definition.
        /// </summary>
        private int GetValidRecordSize(int recordID)
        {
            DataRecordDef dataRecordDef = mDataRecordMetaData.GetDataRecordDef(recordID);
            if (dataRecordDef == null)
            {
                return -1;
            }

            int recordSize = 3; /// record ID, tmspHigh, tmspLow
            foreach (DataField dataField in dataRecordDef.mDataFieldMap)
            {
                recordSize += dataField.GetFieldSize();
            }
            return recordSize;
        }

        /// <summary>
        /// Scans forward one byte at a time from fileIdx for the first offset where two bytes, read
        /// as a UInt16, equal 47787. It returns that offset, or -1 once fewer than two bytes remain
        /// before fileEndIdx.
        /// </summary>
        private int SearchForNextGoodValidMarker(byte[] fileBuffer, int fileIdx, int fileEndIdx)
        {
            int returnInt = fileIdx;
            if (returnInt + 1 >= fileEndIdx)
            {
                return -1;
            }
            UInt16 retVal = BitConverter.ToUInt16(fileBuffer, returnInt);
            while (retVal != 47787)
            {
                returnInt = returnInt + 1;
                if (returnInt + 1 >= fileEndIdx)
                {
                    return -1;
                }
                retVal = BitConverter.ToUInt16(fileBuffer, returnInt);
            }

            return returnInt;
        }

        /// <summary>
        /// The header holds "Time", "SrcFileName", then every series key in dictionary enumeration
        /// order. Each data row follows the same order and ends with a trailing comma.
        /// </summary>
        public void MakeCSVFile(string outputCSVFileName)
        {
            TextWriter tw = new StreamWriter(outputCSVFileName);

            // The row count comes from the "RecordID" series alone. Other series are consulted
            // only at the indexes that series has.
            int numRecords = mTimeValueGraphVector["RecordID"].GetNumTimeValue();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Time,");
            stringBuilder.Append("SrcFileName,");
            foreach (String valName in mTimeValueGraphVector.Keys)
            {
                stringBuilder.Append(valName);
                stringBuilder.Append(",");
            }
            stringBuilder.AppendLine();
            StringBuilder lineStringBuilder = new StringBuilder();
            for (int valIdx = 0; valIdx < numRecords; valIdx++)
            {
                // Every row's time is taken from the "RecordID" series at that index, so all
                // columns in a row share one time.
                double time = mTimeValueGraphVector["RecordID"].GetTimeAtIdx(valIdx).Item1;
                // The SrcFileName column is filled with the output CSV path passed in.
                lineStringBuilder.Clear().Append(time.ToString()).Append(',').Append(outputCSVFileName).Append(',');
                foreach (String valName in mTimeValueGraphVector.Keys)
                {
                    // A series with no entry at this row leaves an empty cell. This happens when
                    // its field is not part of this record type.
                    if (mTimeValueGraphVector[valName].HasTimeValueAtIdx(valIdx))
                    {
                        if (mTimeValueGraphVector[valName].IsInvalidValueAtIdx(valIdx))
                        {
                            lineStringBuilder.Append("NaN");
                        }
                        else
                        {
                            string value = mTimeValueGraphVector[valName].GetValueAtIdx(valIdx);
                            string translatedValue = "";
                            // When the metadata translates a value, the cell shows both forms. For
                            // example, a raw 2 might be written as "Running(2)".
                            if(mDataRecordMetaData.GetTranslateValue(valName, value, ref translatedValue))
                            {
                                lineStringBuilder.Append(translatedValue).Append('(').Append(value).Append(')');
                            }
                            else
                            {
                                lineStringBuilder.Append(value);
                            }
                        }
                    }
                    lineStringBuilder.Append(',');
                }
                stringBuilder.AppendLine(lineStringBuilder.ToString());
            }
            tw.Write(stringBuilder);
            tw.Close();
        }

        /// <summary>
        /// Copies length bytes starting at index. Array.Copy throws if the range runs past the end
        /// of data.
        /// </summary>
        public byte[] SubArray(byte[] data, int index, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Walks the record's fields in definition order and slices each one from recordBuffer,
        /// starting just after the ID byte. Each value is appended at recordIdx, stamped with the
        /// time known so far. The caller has already matched the decoded length to the definition,
        /// so the slices stay inside the record. Returns false only when the ID has no definition.
        /// </summary>
        private bool AddCOBSRecordValueToGraph(int recordIdx, int recordId, byte[] recordBuffer)
        {
            // first byte is recordID, the fields follow it
            int recordBufferIdx = 0;

            DataRecordDef dataRecordDef = mDataRecordMetaData.GetDataRecordDef(recordId);

            // record with id does not exist in DataRecord.xml
            if (dataRecordDef == null)
            {
                return false;
            }
            // True when the definition has a timestamp field. Every AddTimeValue call in this
            // method passes its negation.
            bool timeForwardSecondsAfterEpochExists = false;

            foreach (DataField dataField in dataRecordDef.mDataFieldMap)
            {
                if (dataField.briefName == recordTimeStampStr)
                {
                    timeForwardSecondsAfterEpochExists = true;
                }
            }

            // The time stays 0.0 until the timestamp field is reached. Fields listed before it in
            // the definition are therefore stamped with 0.
            double currentSecondsSinceEpoch = 0.0;
            bool timeFound = false;
            foreach (DataField dataField in dataRecordDef.mDataFieldMap)
            {
                // always add the time if it exists
                byte[] tmpDataBuffer = SubArray(recordBuffer, 1 + recordBufferIdx, dataField.GetFieldSize());

                if (dataField.briefName == recordTimeStampStr)
                {
                    // The timestamp is read from the first four bytes of its slice as an unsigned
                    // 32-bit value.
                    currentSecondsSinceEpoch = BitConverter.ToUInt32(tmpDataBuffer, 0);
                    // The "RecordID" series stores the record ID as its value at the record's
                    // time. This is what makes a row exist for the CSV.
                    mTimeValueGraphVector["RecordID"].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, recordId.ToString(), false);
                    timeFound = true;
                }
                else if (mTimeValueGraphVector.ContainsKey(dataField.briefName))
                {
                    // A non-empty string from IsValueInvalid is stored as the value in place of
                    // any decoding.
                    string invalidStr = dataField.IsValueInvalid(tmpDataBuffer);
                    if (invalidStr != "")
                    {
                        mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, invalidStr, false);
                    }
                    else
                    {
                        if (dataField.isBitField)
                        {
                            string bitFieldValue = "";
                            // Every mapped bit that is set adds its name followed by "|". For a
                            // 1-byte field with bits 0→"A" and 3→"B", the byte 0x09 gives "A|B|".
                            // If no mapped bit is set, the value is a single space. Sizes other
                            // than 1, 2 or 4 never match.
                            for (int j = 0; j < dataField.mBitFieldToBitFieldBriefName.Keys.Count; j++)
                            {
                                int bitIdx = dataField.mBitFieldToBitFieldBriefName.Keys.ElementAt(j);
                                int fieldSize = dataField.GetFieldSize();
                                switch (fieldSize)
                                {
                                    case 1:
                                        byte byteMask = (byte)(1 << bitIdx);
                                        if ((tmpDataBuffer[0] & byteMask) > 0)
                                        {
                                            bitFieldValue += dataField.mBitFieldToBitFieldBriefName[bitIdx] + "|";
                                        }
                                        break;
                                    case 2:
                                        short shortMask = (short)(1 << bitIdx);
                                        if ((BitConverter.ToInt16(tmpDataBuffer, 0) & shortMask) != 0)
                                        {
                                            bitFieldValue += dataField.mBitFieldToBitFieldBriefName[bitIdx] + "|";
                                        }
                                        break;
                                    case 4:
                                        int intMask = (1 << bitIdx);
                                        if ((BitConverter.ToInt32(tmpDataBuffer, 0) & intMask) != 0)
                                        {
                                            bitFieldValue += dataField.mBitFieldToBitFieldBriefName[bitIdx] + "|";
                                        }
                                        break;
                                }
                            }
                            if (bitFieldValue == "")
                            {
                                bitFieldValue = " ";
                            }
                            mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, bitFieldValue, false);
                        }
                        else if (dataField.isEnum)
                        {
                            string enumValue = "";
                            // The value is compared with every enum key, and the last matching
                            // key's name wins. When nothing matches, the empty string is stored.
                            for (int j = 0; j < dataField.mEnumToEnumItem.Keys.Count; j++)
                            {
                                int enumIdx = dataField.mEnumToEnumItem.Keys.ElementAt(j);

                                UInt32 uintValue = 0;
                                int fieldSize = dataField.GetFieldSize();
                                switch (fieldSize)
                                {
                                    case 1:
                                        // get buffer and put into 4bytes, via int
                                        uintValue = tmpDataBuffer[0];
                                        break;
                                    case 2:
                                        // get buffer and put into 4bytes, via int
                                        uintValue = BitConverter.ToUInt16(tmpDataBuffer, 0);
                                        break;
                                    case 4:
                                        // get buffer and put into 4bytes, via int
                                        uintValue = BitConverter.ToUInt32(tmpDataBuffer, 0);
                                        break;
                                }

                                if (uintValue == (UInt32)enumIdx)
                                {
                                    enumValue = dataField.mEnumToEnumItem[enumIdx];
                                }
                            }

                            mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, enumValue, false);
                        }
                        else if (dataField.IsNumerical())
                        {
                            // Each type string selects its decoder. A numerical field whose type
                            // matches none of the four types adds no value for this row.
                            if (dataField.GetTypeStr() == "Q")
                            {
                                double convertedVal = FromQValueToDouble(tmpDataBuffer, dataField.GetFieldSize(), dataField.min, dataField.max, dataField.GetQValue(), dataField.IsSigned());
                                mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, convertedVal.ToString(), false);
                            }
                            else if (dataField.GetTypeStr() == "float")
                            {
                                float tmpVal = BitConverter.ToSingle(tmpDataBuffer, 0);
                                mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, tmpVal.ToString(), false);
                            }
                            else if (dataField.GetTypeStr() == "integer" && dataField.IsSigned())
                            {
                                int intValue = 0;
                                int fieldSize = dataField.GetFieldSize();
                                // check the fieldsize and assign it properly.
                                switch (fieldSize)
                                {
                                    case 1:
                                        // get buffer and put into 4bytes, via int
                                        intValue = (sbyte)tmpDataBuffer[0];
                                        break;
                                    case 2:
                                        // get buffer and put into 4bytes, via int
                                        intValue = BitConverter.ToInt16(tmpDataBuffer, 0);
                                        break;
                                    case 4:
                                        // get buffer and put into 4bytes, via int
                                        intValue = BitConverter.ToInt32(tmpDataBuffer, 0);
                                        break;
                                }
                                mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, intValue.ToString(), false);
                            }
                            else if (dataField.GetTypeStr() == "integer" && !dataField.IsSigned())
                            {
                                UInt32 uintValue = 0;
                                int fieldSize = dataField.GetFieldSize();
                                // check the fieldsize and assign it properly.
                                switch (fieldSize)
                                {
                                    case 1:
                                        // get buffer and put into 4bytes, via int
                                        uintValue = tmpDataBuffer[0];
                                        break;
                                    case 2:
                                        // get buffer and put into 4bytes, via int
                                        uintValue = BitConverter.ToUInt16(tmpDataBuffer, 0);
                                        break;
                                    case 4:
                                        // get buffer and put into 4bytes, via int
                                        uintValue = BitConverter.ToUInt32(tmpDataBuffer, 0);
                                        break;
                                }
                                mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, uintValue.ToString(), false);
                            }
                        }
                        else
                        {
                            // Any field that is not a bit field, enum or numerical is stored as
                            // dash-separated hex of its raw bytes.
                            string bitFieldValue = BitConverter.ToString(tmpDataBuffer);
                            mTimeValueGraphVector[dataField.briefName].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, bitFieldValue, false);
                        }
                    }
                }
                // increment regardless.
                recordBufferIdx += dataField.GetFieldSize();
            }


            // make sure we always have a time value 
            if (timeFound == false)
            {
                // A record with no timestamp field reuses the value returned by GetLastTimeValue
                // on the "RecordID" series. This keeps a "RecordID" row for this index.
                currentSecondsSinceEpoch = mTimeValueGraphVector["RecordID"].GetLastTimeValue();
                mTimeValueGraphVector["RecordID"].AddTimeValue(recordIdx, currentSecondsSinceEpoch, !timeForwardSecondsAfterEpochExists, recordId.ToString(), false);
            }

            return true;
        }


        /// <summary>
        /// Reverses COBS stuffing: each code byte k is followed by k-1 data bytes. When k is below
        /// 0xFF and input remains, a zero is added after them. Stuffed bytes 03 11 22 02 33 decode
        /// to 11 22 00 33, and the method returns 4. It returns -1 when a code byte claims more
        /// bytes than srcSize holds.
        /// </summary>
        public static long UnStuffData(byte[] srcBuffer, long srcSize, byte[] outBuffer)
        {
            int srcIndex = 0;
            byte k;
            int destIndex = 0;

            while (srcIndex < srcSize)
            {
                k = srcBuffer[srcIndex];
                srcIndex++;
                for (int i = 0; i < k - 1; i++)
                {
                    if (srcIndex + i >= srcSize)
                    {
                        return -1; /* decoding failed */
                    }
                    outBuffer[destIndex + i] = srcBuffer[srcIndex + i];
                }
                destIndex += k - 1;
                srcIndex += k - 1;
                // A 0xFF code marks a full block with no implied zero. No zero is added after the
                // last block either, because no input follows it.
                if ((k < 0xFF) && (srcIndex < srcSize))
                {
                    /* handle 'trailing 0' at the end */
                    outBuffer[destIndex] = 0;
                    destIndex++;
                }
            }
            return destIndex;
        }
        /// <summary>
        /// Converts a fixed-point field by dividing the raw integer by 2^q. A signed 2-byte field
        /// with bytes 80 FF and q = 8 gives -128 / 256 = -0.5. A field size other than 1, 2 or 4
        /// gives 0.
        /// </summary>
        private double FromQValueToDouble(byte[] inputBuf, int fieldSize, double min, double max, int q, bool isSigned)
        {
            if (isSigned)
            {
                int retVal = 0;
                switch (fieldSize)
                {
                    case 1:
                        retVal = (sbyte)inputBuf[0];
                        break;
                    case 2:
                        retVal = BitConverter.ToInt16(inputBuf, 0);
                        break;
                    case 4:
                        retVal = BitConverter.ToInt32(inputBuf, 0);
                        break;
                }
                // The shift is done in int arithmetic, so it only yields 2^q for q from 0 to 30.
                return ((double)retVal / (double)(1 << q));
            }
            else
            {
                UInt32 retVal = 0;
                switch (fieldSize)
                {
                    case 1:
                        retVal = inputBuf[0];
                        break;
                    case 2:
                        retVal = BitConverter.ToUInt16(inputBuf, 0);
                        break;
                    case 4:
                        retVal = BitConverter.ToUInt32(inputBuf, 0);
                        break;
                }
                return ((double)retVal / (double)(1 << q));
            }
        }
    }
}
