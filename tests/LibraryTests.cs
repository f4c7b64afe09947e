using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using COBSRecordParser;
using NVSParser;
using Xunit;

namespace ChargerDataAnalysis.Tests
{
    public class NvsImageTests
    {
        static string Field(CNVSBinFileMgt image, string id, out bool goodCrc)
        {
            string value = "";
            goodCrc = false;
            image.getFieldById(id, ref value, ref goodCrc);
            return value;
        }

        [Fact]
        public void CobsImageIsDecodedWithTheDscfgSchema()
        {
            CNVSBinFileMgt image = new CNVSBinFileMgt(new CIDManageNVS(Path.Combine(TestFiles.Support, "dscfg_default.xml"), TestFiles.Support));
            image.ReadFile(Path.Combine(TestFiles.SampleFolder, "SN10001", "nvs", "NvsCobs.bin"));
            bool goodCrc;
            string serial = new string(Field(image, "SMPSERIALNUM", out goodCrc).Split('|').Select(short.Parse).Where(c => c != 0).Select(c => (char)c).ToArray());
            Assert.Equal("SN10001", serial);
            Assert.Equal("2448", Field(image, "SMPMODEL", out goodCrc));
            Assert.True(goodCrc);
            Assert.Equal("237600", Field(image, "CUMCHARGEELAPSEDTIME", out goodCrc));
            Assert.Equal("1_2_3_4", CNVSBinFileMgt.GetSchemaVersion(File.ReadAllBytes(Path.Combine(TestFiles.SampleFolder, "SN10001", "nvs", "NvsCobs.bin"))));

            // A shared record whose own element names another one still loads, and its fields are kept.
            string schema = Path.Combine(TestFiles.NewFolder(), "dscfg_default.xml");
            File.WriteAllText(schema, File.ReadAllText(Path.Combine(TestFiles.Support, "dscfg_default.xml")).Replace("<Record id=\"AlgoVer\">", "<Record id=\"AlgoVer\" refID=\"SwVer\">"));
            Task<CIDManageNVS> load = Task.Run(() => new CIDManageNVS(schema, TestFiles.Support));
            Assert.True(load.Wait(10000));
            image = new CNVSBinFileMgt(load.Result);
            image.ReadFile(Path.Combine(TestFiles.SampleFolder, "SN10001", "nvs", "NvsCobs.bin"));
            Assert.Equal("2448", Field(image, "SMPMODEL", out goodCrc));
        }

        [Fact]
        public void PlainImageChecksEachParameterCrc()
        {
            string schema = Path.Combine(TestFiles.NewFolder(), "nvsmap_1_0_0_0.xml");
            File.WriteAllText(schema, "<Model>\n <Data id=\"NVSCFG\">\n" +
                "  <Param id=\"SMPMODEL\">\n   <Format id=\"u16\">\n    <Size>2</Size>\n    <Type>integer</Type>\n    <Signed>false</Signed>\n   </Format>\n   <Address>8</Address>\n  </Param>\n" +
                "  <Param id=\"CUMNUMCOMPLETEDCHARGES\">\n   <Format id=\"u32\">\n    <Size>4</Size>\n    <Type>integer</Type>\n    <Signed>false</Signed>\n   </Format>\n   <Address>12</Address>\n  </Param>\n" +
                "  <Param id=\"CUMCHARGECYCLECOUNT\">\n   <Format id=\"u16\">\n    <Size>2</Size>\n    <Type>integer</Type>\n    <Signed>false</Signed>\n   </Format>\n   <Address>18</Address>\n  </Param>\n" +
                " </Data>\n</Model>\n");
            byte[] data = new byte[20];
            data[4] = 1;
            byte[] model = BitConverter.GetBytes((ushort)2448);
            byte[] completed = BitConverter.GetBytes(41u);
            Array.Copy(model, 0, data, 8, 2);
            Array.Copy(completed, 0, data, 12, 4);
            ushort modelCrc = TestFiles.Crc(model);
            data[10] = (byte)modelCrc;
            data[11] = (byte)(modelCrc >> 8);
            // CUMNUMCOMPLETEDCHARGES keeps a wrong CRC.
            data[16] = 0x12;
            data[17] = 0x34;
            // CUMCHARGECYCLECOUNT ends the image, with no room for its CRC.
            data[18] = 8;

            CNVSBinFileMgt image = new CNVSBinFileMgt(new CIDManageNVS(schema, TestFiles.Support));
            image.ReadContent(data, false);
            bool goodCrc;
            Assert.Equal("2448", Field(image, "SMPMODEL", out goodCrc));
            Assert.True(goodCrc);
            Assert.Equal("41", Field(image, "CUMNUMCOMPLETEDCHARGES", out goodCrc));
            Assert.False(goodCrc);
            Assert.Equal("", Field(image, "CUMCHARGECYCLECOUNT", out goodCrc));
            Assert.False(goodCrc);
        }
    }

    public class EventLogTests
    {
        /// <summary>
        /// Definitions of two records. 1: a time stamp and a 2-byte bit field with bits 0 and 15,
        /// whose values FFFF and FFFE are invalid. 2: a charge cycle record with a time stamp alone.
        /// </summary>
        static DataRecordMetaData FlagsRecordDefinitions()
        {
            string folder = TestFiles.NewFolder();
            File.WriteAllText(Path.Combine(folder, "DataFormats.xml"), "<DataFormats>\n" +
                " <DataFormat id=\"U16\">\n  <NumBytes>2</NumBytes>\n  <Type>integer</Type>\n  <Signed>false</Signed>\n </DataFormat>\n" +
                " <DataFormat id=\"U32\">\n  <NumBytes>4</NumBytes>\n  <Type>integer</Type>\n  <Signed>false</Signed>\n </DataFormat>\n</DataFormats>\n");
            File.WriteAllText(Path.Combine(folder, "DataFields.xml"), "<DataFields>\n" +
                " <DataField id=\"Tmsp\">\n  <BriefName>Tmsp</BriefName>\n  <FullName>Time Stamp</FullName>\n  <Format refID=\"U32\" />\n </DataField>\n" +
                " <DataField id=\"Flags\">\n  <BriefName>Flags</BriefName>\n  <FullName>Flags</FullName>\n  <Format refID=\"U16\" />\n" +
                "  <BitField>\n   <Bit>0</Bit>\n   <BriefName>Low</BriefName>\n   <FullName>Low</FullName>\n  </BitField>\n" +
                "  <BitField>\n   <Bit>15</Bit>\n   <BriefName>High</BriefName>\n   <FullName>High</FullName>\n  </BitField>\n" +
                "  <Invalid>\n   <Value>0xFFFF</Value>\n   <Value>0xFEFF</Value>\n  </Invalid>\n </DataField>\n</DataFields>\n");
            File.WriteAllText(Path.Combine(folder, "DataRecords.xml"), "<DataRecords>\n" +
                " <DataRecord id=\"Status\">\n  <TypeID>1</TypeID>\n  <Values>\n   <Field refID=\"Tmsp\" />\n   <Field refID=\"Flags\" />\n  </Values>\n </DataRecord>\n" +
                " <DataRecord id=\"Cycle\" chargeCycleRecord=\"True\">\n  <TypeID>2</TypeID>\n  <Values>\n   <Field refID=\"Tmsp\" />\n  </Values>\n </DataRecord>\n</DataRecords>\n");
            File.WriteAllText(Path.Combine(folder, "FieldValueMap.xml"), "<FieldValueMap>\n</FieldValueMap>\n");
            return new DataRecordMetaData(Path.Combine(folder, "DataFormats.xml"), Path.Combine(folder, "DataFields.xml"),
                Path.Combine(folder, "DataRecords.xml"), Path.Combine(folder, "FieldValueMap.xml"));
        }

        static List<byte> StatusRecord(uint time, ushort flags)
        {
            return TestFiles.EventRecord(new byte[] { 1 }.Concat(BitConverter.GetBytes(time)).Concat(BitConverter.GetBytes(flags)).ToArray());
        }

        static List<byte> CycleRecord(uint time)
        {
            return TestFiles.EventRecord(new byte[] { 2 }.Concat(BitConverter.GetBytes(time)).ToArray());
        }

        [Fact]
        public void RecordsAreDecodedAndABadCrcIsReported()
        {
            List<byte> log = StatusRecord(1700000000, 0x0001);
            List<byte> corrupt = StatusRecord(1700000060, 0x0001);
            corrupt[3] ^= 0x40;
            log.AddRange(corrupt);
            log.AddRange(StatusRecord(1700000120, 0x0001));

            EventLoggerParser parser = new EventLoggerParser(FlagsRecordDefinitions());
            string errors = parser.ConvertSMPBinaryToTimeValueGraphVector(log.ToArray(), false);

            Assert.Contains("CRC", errors, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(2, parser.mTimeValueGraphVector["RecordID"].GetNumTimeValue());
            Assert.Equal(1700000120, parser.mTimeValueGraphVector["Flags"].GetTimeAtIdx(1).Item1);
        }

        [Fact]
        public void TopBitOfATwoByteBitFieldIsReported()
        {
            EventLoggerParser parser = new EventLoggerParser(FlagsRecordDefinitions());
            Assert.Equal("", parser.ConvertSMPBinaryToTimeValueGraphVector(StatusRecord(1700000000, 0x8001).ToArray(), false));
            Assert.Equal("Low|High|", parser.mTimeValueGraphVector["Flags"].GetValueAtIdx(0));
        }

        [Fact]
        public void EachInvalidValueIsMarkedAndARecordWithoutADefinitionIsReportedByItsId()
        {
            List<byte> log = StatusRecord(1700000000, 0xFFFE);
            log.AddRange(TestFiles.EventRecord(9, 0, 0, 0, 0));
            log.AddRange(StatusRecord(1700000120, 0x0001));

            EventLoggerParser parser = new EventLoggerParser(FlagsRecordDefinitions());
            string errors = parser.ConvertSMPBinaryToTimeValueGraphVector(log.ToArray(), false);

            Assert.Equal("DataRecord.xml does not contain information with record ID: 9, " + Environment.NewLine, errors);
            Assert.Equal("InvalidVal", parser.mTimeValueGraphVector["Flags"].GetValueAtIdx(0));
            Assert.Equal("Low|", parser.mTimeValueGraphVector["Flags"].GetValueAtIdx(1));
        }

        [Fact]
        public void CyclesWithoutACountAreKeyedByTheirTimeAndTheLastIsInProgress()
        {
            List<byte> log = CycleRecord(1700000000);
            log.AddRange(StatusRecord(1700000100, 0x0001));
            log.AddRange(CycleRecord(1700000200));
            log.AddRange(StatusRecord(1700000300, 0x0001));
            using (SQLiteConnection cnn = TestFiles.NewDatabase())
            {
                TestFiles.Scalar(cnn, "INSERT INTO Charger(SerialNum, FleetName) VALUES ('SN10001', 'Unsorted')");
                var summaries = new EventLogInterface("SN10001", FlagsRecordDefinitions(), cnn).ParseBinBufferToCycleSummary(log.ToArray(), null);
                Assert.Equal(new[] { 1700000000000000L, 1700000200000000L, long.MaxValue }, summaries.Item2.Keys.ToArray());
            }
        }
    }

    public class CycleSummaryTests
    {
        [Fact]
        public void TheSummariesOfALogAreStoredWithTheirReasonCurves()
        {
            string sn10001 = Path.Combine(TestFiles.SampleFolder, "SN10001");
            using (SQLiteConnection cnn = TestFiles.NewDatabase())
            {
                TestFiles.Scalar(cnn, "INSERT INTO Charger(SerialNum, FleetName) VALUES ('SN10001', 'Unsorted')");
                EventLogInterface log = new EventLogInterface("SN10001", new DataRecordMetaData(Path.Combine(TestFiles.Support, "DataFormats.xml"),
                    Path.Combine(TestFiles.Support, "DataFields.xml"), Path.Combine(TestFiles.Support, "DataRecords.xml"), Path.Combine(TestFiles.Support, "FieldValueMap.xml")), cnn);
                var summaries = log.ParseBinBufferToCycleSummary(File.ReadAllBytes(Path.Combine(sn10001, "datlog", "datlog.bin")), null);
                Assert.Equal("", summaries.Item1);
                log.InsertCycleSummaryIntoDB(summaries.Item2);

                Assert.Equal("1,2,3", TestFiles.Scalar(cnn, "SELECT group_concat(CycleId) FROM ChargeCycleSummary"));
                string startReasons = (string)summaries.Item2.Values.Last()["AuxDcDcStReasonCurve"];
                Assert.Equal(startReasons.Select(c => (byte)c).ToArray(), TestFiles.Scalar(cnn, "SELECT AuxDcDcStReasonCurve FROM ChargeCycleSummary WHERE CycleId = 3"));
            }
        }
    }
}
