/*
 * Decodes a binary non-volatile storage image into one display string and one CRC flag per
 * parameter, using the schema dictionaries held by the CIDManageNVS passed to the constructor.
 * ReadFile or ReadContent copies the image into dataBuffer and then takes one of two paths. In a
 * plain image, GetField reads each parameter at its schema address and checks the 2-byte CRC after
 * it. In a COBS image, COBSDecoding unstuffs each zero-delimited block, whose first two bytes give
 * the parameter number. Both paths write into the same two dictionaries, and getFieldById reads
 * them, so it returns data only after a read; entries from earlier reads stay unless overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using CRC;


namespace NVSParser
{
    public class CNVSBinFileMgt
    {
        /// <summary>
        /// Schema source: paramIdToNVSParamDict drives the plain path and paramNumToNVSParamDict
        /// maps numbers to parameters in the COBS path.
        /// </summary>
        private CIDManageNVS parseMgt;
        /// <summary>
        /// Decoded text per parameter id, or "empty" when every data byte is 255.
        /// </summary>
        private Dictionary<string, string> idToValue;
        /// <summary>
        /// CRC result per parameter id; false for empty values and for values never checked.
        /// </summary>
        private Dictionary<string, bool> idTobGoodCRC;
        /// <summary>
        /// Private copy of the last image read; GetField and COBSDecoding index into it, so it must
        /// be filled before either runs.
        /// </summary>
        private byte[] dataBuffer = new byte[0];

        public CNVSBinFileMgt(CIDManageNVS inMgt)
        {
            parseMgt = inMgt;
            idToValue = new Dictionary<string, string>();
            idTobGoodCRC = new Dictionary<string, bool>();
        }

        public void ReadFile(string strFilePath)
        {
            dataBuffer = File.ReadAllBytes(strFilePath);
            // The COBS path is taken only when the file name is exactly "NvsCobs.bin"; any other
            // name is parsed as a plain image.
            ReadContent(dataBuffer, Path.GetFileName(strFilePath) == "NvsCobs.bin");
        }

        public void ReadContent(byte[] data, bool cobsEncoded)
        {
            // Copying the input means later changes to the caller's array do not affect decoding.
            dataBuffer = new byte[data.Length];
            Array.Copy(data, dataBuffer, data.Length);

            if (cobsEncoded)
            {
                COBSDecoding();
                return;
            }

            string strErrors = "";
            
            // Each parameter gets an entry even when GetField skips it, in which case the value is
            // "" and the flag false.
            foreach ( string id in parseMgt.paramIdToNVSParamDict.Keys )
            {
                string strValue = "";
                UInt16 usOutCRC = 0;
                bool bGoodCRC = false;

                // A newline is appended for every parameter, so strErrors is non-blank only if at
                // least one GetField call returned error text.
                strErrors += GetField(parseMgt.paramIdToNVSParamDict[id], ref strValue, ref usOutCRC, ref bGoodCRC) + System.Environment.NewLine;
                idToValue[id] = strValue;
                idTobGoodCRC[id] = bGoodCRC;
            }
            if (!string.IsNullOrWhiteSpace(strErrors))
            {
                byte[] dataVersionBytes = new byte[4];
                Array.Copy(data, 4, dataVersionBytes, 0, 4);

                // The caption shows image bytes 4 to 7 in hex; for bytes 1,2,0,5 it reads "...
                // schema 01-02-00-05".
                MessageBox.Show(strErrors, "Error parsing NVS schema " + BitConverter.ToString(dataVersionBytes), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns "" when the file cannot be read: the read error is traced, tmpBuf stays null,
        /// and the null access in the byte overload is caught there.
        /// </summary>
        public static string GetSchemaVersion(string strFilePath)
        {
            byte[] tmpBuf = null;
            try
            {
                tmpBuf = File.ReadAllBytes(strFilePath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return GetSchemaVersion(tmpBuf);
        }

        public static string GetSchemaVersion(byte[] data)
        {
            try
            {
                if (data.Length != 0)
                {
                    byte[] dataVersionBytes = new byte[4];
                    Array.Copy(data, 4, dataVersionBytes, 0, 4);

                    // Bytes 4 to 7 are printed as decimals joined by underscores; bytes 1,2,0,5
                    // give "1_2_0_5".
                    return dataVersionBytes[0] + "_" + dataVersionBytes[1] + "_" + dataVersionBytes[2] + "_" + dataVersionBytes[3];
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return "";
        }

        /// <summary>
        /// An id never decoded gives "" and false rather than an exception.
        /// </summary>
        public void getFieldById(string id, ref string strValue, ref bool bGoodCRC)
        {
            if (!idToValue.TryGetValue(id, out strValue))
                strValue = "";
            if (!idTobGoodCRC.TryGetValue(id, out bGoodCRC))
                bGoodCRC = false;
        }

        /// <summary>
        /// Decodes one parameter from the plain image. The parameter's bytes start at its schema
        /// address and are followed by a 2-byte CRC. It returns an error text, or "" when the
        /// parameter was decoded or skipped. A parameter whose data or CRC runs past the end of
        /// the buffer is skipped silently and keeps the values set on entry: usCRC 0xFFFF and a
        /// bad CRC.
        /// </summary>
        public string GetField(CIDManageNVS.NewNVSParam_t paramInfo, ref string strValue, ref UInt16 usCRC, ref bool bGoodCRC)
        {
            bGoodCRC = false;
            usCRC = 0xFFFF;
            int nAddress = paramInfo.address;
            int nDataSize = -1;       // total data size (nNumOfElements * size of type)
            int nNumOfElements = paramInfo.numOfElements;

            // A record size takes precedence over a format size. For example, a 4-byte format with
            // 3 elements gives 12 data bytes, so the bounds check below needs address + 14 bytes.
            if (paramInfo.record.id != null)
                nDataSize = paramInfo.record.size * nNumOfElements;
            else if (paramInfo.format.id != null)
                nDataSize = paramInfo.format.size * nNumOfElements;

            // Address 0 is treated as missing, as is any negative address.
            if (nAddress <= 0)
                return paramInfo.id + " does not have an address!!!";
            if (nDataSize <= 0)
                return paramInfo.id + " has no Data Size!!!";

            // The data bytes and the two CRC bytes after them must lie inside the buffer.
            if (nAddress + nDataSize + 2 <= dataBuffer.GetLength(0))
            {
                byte[] tmpBuf = new byte[nDataSize];
                Array.Clear(tmpBuf, 0, nDataSize);
                Array.Copy(dataBuffer, nAddress, tmpBuf, 0, nDataSize);

                // An all-255 block is reported as "empty" without a CRC check.
                if (emptyValue(tmpBuf, nDataSize))
                {
                    strValue = "empty";
                    bGoodCRC = false;
                }
                else
                {
                    // ExtractData as written always returns true, so the CRC is checked for every
                    // non-empty value.
                    if (ExtractData(paramInfo, tmpBuf, ref strValue))
                    {
                        bool bSingleByteFlag = tmpBuf.GetLength(0) == 1;
                        int nCRCSize = 2;
                        byte[] crcDataBuf = new byte[nCRCSize];
                        Array.Clear(crcDataBuf, 0, nCRCSize);
                        // The CRC bytes sit directly after the data, at address + data size.
                        Array.Copy(dataBuffer, nAddress + nDataSize, crcDataBuf, 0, nCRCSize);
                        bGoodCRC = GetCRC(tmpBuf, crcDataBuf, bSingleByteFlag, ref usCRC);
                    }
                }
            }
            return "";
        }


        private void COBSDecoding()
        {
            // Each block and its unstuffed form are held in fixed 32769-byte scratch buffers
            // reused across blocks.
            byte[] TmpBuf = new byte[32769];
            byte[] Output = new byte[32769];

            int nBufferSize = 0;
            // Decoding starts at offset 32, so the first 32 bytes of the image are never read as
            // blocks.
            for (int index = 32; index < dataBuffer.Length; index += nBufferSize)
            {
                // skip all the 0's
                while (index < dataBuffer.Length)
                {
                    if (dataBuffer[index] != 0)
                        break;
                    index++;
                }
                if (index < dataBuffer.Length)
                {
                    // copy out the block
                    nBufferSize = 0;
                    while ((index + nBufferSize < dataBuffer.Length) && dataBuffer[index + nBufferSize] != 0)
                    {
                        TmpBuf[nBufferSize] = dataBuffer[index + nBufferSize];
                        nBufferSize++;
                    }
                    // parse the buffer
                    if (index + nBufferSize < dataBuffer.Length)
                    {
                        UnStuffData(TmpBuf, nBufferSize, Output);
                        byte[] NVSIdBytes = new byte[2];
                        Array.Copy(Output, 0, NVSIdBytes, 0, 2);

                        // This Assumes that the Decoded buffer starts with the NVS Id !!!!                       
                        int nNVSId = BitConverter.ToUInt16(NVSIdBytes,0);
                        CIDManageNVS.NewNVSParam_t paramInfo;
                        // Blocks whose number is not in the schema are skipped without an error.
                        if (parseMgt.paramNumToNVSParamDict.TryGetValue(nNVSId, out paramInfo))
                        {
                            string strValue = "";
                            int nDataSize = -1;       // total data size (nNumOfElements * size of type)

                            if (paramInfo.record.id != null)
                                nDataSize = paramInfo.record.size * paramInfo.numOfElements;
                            else if (paramInfo.format.id != null)
                                nDataSize = paramInfo.format.size * paramInfo.numOfElements;

                            byte[] OutputData = new byte[nDataSize];
                            // The parameter data starts right after the 2-byte number and is sized
                            // from the schema, not from the unstuffed length.
                            Array.Copy(Output, 2, OutputData, 0, nDataSize);
                            if (emptyValue(OutputData, nDataSize))
                            {
                                idToValue[paramInfo.id] = "empty";
                                idTobGoodCRC[paramInfo.id] = false;
                            }
                            else
                            {
                                // This path performs no CRC check; any non-empty value that
                                // ExtractData decodes is marked good.
                                if (ExtractData(paramInfo, OutputData, ref strValue))
                                {
                                    idToValue[paramInfo.id] = strValue;
                                    idTobGoodCRC[paramInfo.id] = true;
                                }
                            }
                        } 
                    }                  
                }
            }            

        }

        /// <summary>
        /// Reverses COBS byte stuffing and returns the decoded length. Each code byte n is followed
        /// by n-1 data bytes, and a zero is appended after them unless n is 0xFF or the input is
        /// exhausted. For example, 03 11 22 02 33 becomes 11 22 00 33, with a length of 4.
        /// </summary>
        private long UnStuffData(byte[] srcBuffer, long srcSize, byte[] outBuffer)
        {
            int oldIndex = 0;
            int newIndex = 0;
            byte code;
            int i;

            while (oldIndex < srcSize)
            {
                code = srcBuffer[oldIndex];
                oldIndex++;

                for (i = 0; i < (code - 1); ++i)
                {
                    outBuffer[newIndex + i] = srcBuffer[oldIndex + i];
                }
                newIndex += (code - 1);
                oldIndex += (code - 1);

                if ((code < 0xFF) && (oldIndex < srcSize))
                {
                    outBuffer[newIndex] = 0;
                    newIndex += 1;
                }
            }
            return newIndex;
        }
        /// <summary>
        /// Only tmpBuf feeds the CRC-16-CCITT table routine; the stored CRC bytes are compared by
        /// the caller.
        /// </summary>
        private UInt16 CalcCRC( byte[] tmpBuf, byte[] tmpCRCBuf)
        {
            return CRC.CalcCRC.crc16_ccitt_table( tmpBuf, tmpBuf.GetLength(0) );
        }

        private bool GetCRC(byte[] tmpBuf, byte[] tmpCRCBuf, bool bIsSingleByte, ref UInt16 usCalcCRC)
        {
            bool bGoodCRC = false;
            if (tmpCRCBuf.GetLength(0) == 2)
            {
                // The stored CRC is little-endian: bytes 0x34, 0x12 give 0x1234.
                UInt16 usCRC = (UInt16)(tmpCRCBuf[1] * 256 + tmpCRCBuf[0]);

                // A 1-byte value is hashed as two bytes with a leading zero, so 0x7A is checked as
                // 0x00 0x7A.
                if (bIsSingleByte == true)
                {
                    byte[] tmpBufint16 = new byte[2];
                    tmpBufint16[0] = 0;
                    tmpBufint16[1] = tmpBuf[0];
                    usCalcCRC = CalcCRC(tmpBufint16, tmpCRCBuf);
                }
                else
                {
                    usCalcCRC = CalcCRC(tmpBuf, tmpCRCBuf);
                }

                if (usCalcCRC == usCRC)
                {
                    bGoodCRC = true;
                }
            }
            return bGoodCRC;
        }
                
        /// <summary>
        /// Builds the text for all elements, with elements joined by "|". Each record field is
        /// followed by ",", and a nested record's subfields each get "," plus one more after the
        /// group. Two records with fields 1,2 and 3,4 give "1,2,|3,4,".
        /// </summary>
        private bool ExtractData(CIDManageNVS.NewNVSParam_t info, byte[] tmpBuf, ref string strRetValue)
        {            
            bool bRetValue = true;
            strRetValue = "";

            for (int nElementIndex = 0; nElementIndex < info.numOfElements; nElementIndex++)
            {
                if (nElementIndex > 0)
                    strRetValue += "|";

                if (info.record.id != null)
                {
                    // Record
                    byte[] recordBytes = new byte[info.record.size];
                    // Element i of a record starts at i * record size within the parameter's data.
                    Array.Copy(tmpBuf, info.record.size * nElementIndex, recordBytes, 0, info.record.size);

                    for (int field1Index = 0; field1Index < info.record.fieldList.Count; field1Index++)
                    {
                        string strElementResult = "";

                        CIDManageNVS.NewNVSField_t field1 = info.record.fieldList[field1Index];
                        if (field1.format.type != null)
                        {
                            // format
                            byte[] field1Bytes = new byte[field1.format.size];
                            Array.Copy(recordBytes, field1.offset, field1Bytes, 0, field1Bytes.Count());
                            
                            ExtractDataFromFormat(field1.format, field1Bytes, ref strElementResult);
                        }
                        else
                        {
                            // No Format, i.e. this field is another record
                            for (int field2Index = 0; field2Index < field1.record.fieldList.Count; field2Index++)
                            {
                                CIDManageNVS.NewNVSField_t field2 = field1.record.fieldList[field2Index];

                                byte[] field2Bytes = new byte[field2.format.size];
                                // Nested field offsets are relative to the enclosing field, so the
                                // two offsets are added.
                                Array.Copy(recordBytes, field1.offset + field2.offset, field2Bytes, 0, field2Bytes.Count());

                                string strTmpValue = "";
                                ExtractDataFromFormat(field2.format, field2Bytes, ref strTmpValue);
                                strElementResult += strTmpValue + ",";
                            }
                        }
                        strRetValue += strElementResult + ",";
                    }

                }
                else
                {
                    // parse a format
                    byte[] elementBytes = new byte[info.format.size];
                    Array.Copy(tmpBuf, info.format.size * nElementIndex, elementBytes, 0, info.format.size);

                    string strElementResult = "";
                    ExtractDataFromFormat(info.format, elementBytes, ref strElementResult);
                    // An integer with an enum list uses its value as an index: value 2 with three
                    // entries shows entry 2's stringRep, or its name if stringRep is null.
                    // Negative or out-of-range values stay numeric.
                    if ( info.format.type == "integer" && info.enumList != null && info.enumList.Count > 0)
                    {
                        int nElementEnumResult = Convert.ToInt32(strElementResult);
                        if (nElementEnumResult >= 0 && info.enumList.Count > nElementEnumResult)
                        {
                            if (info.enumList[nElementEnumResult].stringRep != null)
                            {
                                strRetValue += info.enumList[nElementEnumResult].stringRep;
                            }
                            else
                            {
                                strRetValue += info.enumList[nElementEnumResult].name;
                            }
                        }
                        else
                        {
                            strRetValue += strElementResult;
                        }
                    }
                    else
                    {
                        strRetValue += strElementResult;
                    }

                    bRetValue = true;
                }
            }
            return bRetValue;
        }

        private bool ExtractDataFromFormat(CIDManageNVS.NewNVSFormat_t formatInfo, byte[] tmpBuf, ref string strRetValue)
        {
            bool bRetValue = true;
            // An unknown type leaves strRetValue unchanged and still returns true.
            switch (formatInfo.type)
            {
                case "char":
                    {
                        // Bytes are decoded as ASCII, so any trailing zero bytes stay in the
                        // string.
                        strRetValue = Encoding.ASCII.GetString(tmpBuf);
                        bRetValue = true;
                        break;
                    }
                case "integer":
                    {
                        long lRetValue = 0;
                        // Sizes other than 1, 2 or 4 fail the conversion and leave strRetValue
                        // unchanged.
                        if (ConvertToInt(tmpBuf, tmpBuf.Count(), formatInfo.signed, ref lRetValue) == true)
                        {
                            strRetValue = lRetValue.ToString();
                            bRetValue = true;
                        }
                        break;
                    }
                case "float":
                    {
                        // Reads the first 4 bytes as a single-precision float in machine byte
                        // order.
                        float fRetValue = BitConverter.ToSingle(tmpBuf, 0);
                        strRetValue = fRetValue.ToString();
                        bRetValue = true;
                        break;
                    }
                case "Q":
                    {
                        double dRetValue = 0.0;

                        if (ConvertToDouble(tmpBuf, tmpBuf.Count(), formatInfo.precision, formatInfo.signed, ref dRetValue) == true)
                        {
                            strRetValue = dRetValue.ToString();
                            bRetValue = true;
                        }
                        break;
                    }
            }
            return bRetValue;
        }

        /// <summary>
        /// Converts a Q fixed-point value by dividing the raw integer by 2 to the power nQSize. A
        /// signed 2-byte raw value of -128 with precision 7 gives -1.0, and an unsigned 4-byte
        /// 65536 with precision 16 gives 1.0. Sizes other than 1, 2 or 4 return false with 0.0.
        /// </summary>
        private bool ConvertToDouble(byte[] tmpBuf, int nDataSize, int nQSize, bool bIsSigned, ref double dRetValue)
        {
            dRetValue = 0.0;
            long lRetValue = 0L;
            bool retCode = false;
            double qScale = Math.Pow(2, nQSize);
            if (nDataSize == 1)
            {
                if (bIsSigned == true)
                {
                    // The sbyte cast makes 0xFF read as -1 rather than 255.
                    lRetValue = ((sbyte)tmpBuf[0]);
                    dRetValue = lRetValue / qScale;
                    retCode = true;
                }
                else
                {
                    lRetValue = tmpBuf[0];
                    dRetValue = lRetValue / qScale;
                    retCode = true;
                }
            }
            else if (nDataSize == 2)
            {
                if (bIsSigned == true)
                {
                    lRetValue = BitConverter.ToInt16(tmpBuf, 0);
                    dRetValue = lRetValue / qScale;
                    retCode = true;
                }
                else
                {
                    lRetValue = BitConverter.ToUInt16(tmpBuf, 0);
                    dRetValue = lRetValue / qScale;
                    retCode = true;
                }
            }
            else if (nDataSize == 4)
            {
                if (bIsSigned == true)
                {
                    lRetValue = BitConverter.ToInt32(tmpBuf, 0);
                    dRetValue = lRetValue / qScale;
                    retCode = true;
                }
                else
                {
                    lRetValue = BitConverter.ToUInt32(tmpBuf, 0);
                    dRetValue = lRetValue / qScale;
                    retCode = true;
                }
            }
            return retCode;
        }

        /// <summary>
        /// Reads a 1-, 2- or 4-byte integer, signed or unsigned, into a long so that unsigned
        /// 32-bit values fit. Other sizes return false with 0.
        /// </summary>
        private bool ConvertToInt(byte[] tmpBuf, int nDataSize, bool bIsSigned, ref long lRetValue)
        {
            lRetValue = 0L;
            bool retCode = false;
            if (nDataSize == 1)
            {
                if (bIsSigned == true)
                {
                    lRetValue = (sbyte)tmpBuf[0];
                    retCode = true;
                }
                else
                {
                    lRetValue = tmpBuf[0];
                    retCode = true;
                }
            }
            else if (nDataSize == 2)
            {
                if (bIsSigned == true)
                {
                    lRetValue = BitConverter.ToInt16(tmpBuf, 0);
                    retCode = true;
                }
                else
                {
                    lRetValue = BitConverter.ToUInt16(tmpBuf, 0);
                    retCode = true;
                }
            }
            else if (nDataSize == 4)
            {
                if (bIsSigned == true)
                {
                    lRetValue = BitConverter.ToInt32(tmpBuf, 0);
                    retCode = true;
                }
                else
                {
                    lRetValue = BitConverter.ToUInt32(tmpBuf, 0);
                    retCode = true;
                }
            }

            return retCode;
        }
        /// <summary>
        /// True when the first size bytes are all 255; a size of 0 also yields true.
        /// </summary>
        private bool emptyValue(byte[] tmpBuf, int size)
        {
            for (int i = 0; i < size; ++i)
            {
                if (tmpBuf[i] != 255)
                    return false;
            }
            return true;
        }

    }
}
