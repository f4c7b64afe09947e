using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DataAnalysis;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>
    /// Paths of the Support folder and the sample input beside the tests, a fresh database made
    /// from the template, curve columns of a cycle set by hand, and COBS framing with its CRC for
    /// hand-made records.
    /// </summary>
    static class TestFiles
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Support = Path.Combine(Folder, "Support");
        public static readonly string SampleFolder = Path.Combine(Folder, "data", "SampleImport");
        public static readonly string CanFile = Path.Combine(Folder, "data", "CAN", "ChargerC.bin");

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "chargertests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static SQLiteConnection NewDatabase()
        {
            string dbFile = Path.Combine(NewFolder(), "db.sqlite");
            File.Copy(Path.Combine(Support, "Empty_SMP_ChargeCycleDB.sqlite"), dbFile);
            SQLiteConnection cnn = new SQLiteConnection("Data Source=" + dbFile);
            cnn.Open();
            return cnn;
        }

        public static object Scalar(SQLiteConnection cnn, string sql)
        {
            using (SQLiteCommand command = new SQLiteCommand(sql, cnn))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>Stores a value in one column of a cycle's row, as an import that found it so would.</summary>
        public static void SetColumn(string cid, string column, object value)
        {
            using (SQLiteCommand command = new SQLiteCommand("UPDATE ChargeCycleSummary SET " + column + " = @value WHERE CId = @cid", DataAnalysisMainForm.cnn))
            {
                command.Parameters.AddWithValue("@value", value);
                command.Parameters.AddWithValue("@cid", int.Parse(cid));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A curve as the import stores it: (time, value) pairs of doubles.</summary>
        public static byte[] Curve(params double[] timesAndValues)
        {
            return timesAndValues.SelectMany(BitConverter.GetBytes).ToArray();
        }

        /// <summary>CRC-16/CCITT, bit by bit, initial value 0xFFFF.</summary>
        public static ushort Crc(IList<byte> data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                {
                    crc = (ushort)((crc & 0x8000) != 0 ? (crc << 1) ^ 0x1021 : crc << 1);
                }
            }
            return crc;
        }

        public static List<byte> CobsEncode(IList<byte> data)
        {
            List<byte> output = new List<byte> { 0 };
            int codeIndex = 0;
            foreach (byte b in data)
            {
                if (b == 0)
                {
                    output[codeIndex] = (byte)(output.Count - codeIndex);
                    codeIndex = output.Count;
                    output.Add(0);
                }
                else
                {
                    output.Add(b);
                    if (output.Count - codeIndex == 0xFF)
                    {
                        output[codeIndex] = 0xFF;
                        codeIndex = output.Count;
                        output.Add(0);
                    }
                }
            }
            output[codeIndex] = (byte)(output.Count - codeIndex);
            return output;
        }

        /// <summary>An event record as the charger writes it: COBS of [payload][CRC LE], then 0x00.</summary>
        public static List<byte> EventRecord(params byte[] payload)
        {
            List<byte> record = new List<byte>(payload);
            ushort crc = Crc(record);
            record.Add((byte)crc);
            record.Add((byte)(crc >> 8));
            List<byte> framed = CobsEncode(record);
            framed.Add(0);
            return framed;
        }
    }
}
