using System;

namespace CRC
{
    /// <summary>
    /// CRC-16/CCITT (polynomial 0x1021, initial value 0xFFFF, no reflection, no final XOR),
    /// computed a byte at a time through a 256-entry table. Shared by the NVS image reader and
    /// the event-log parser, which call it with their own length types.
    /// </summary>
    public static class CalcCRC
    {
        private const UInt16 POLYNOMIAL = 0x1021;
        private const UInt16 INITIAL_VALUE = 0xFFFF;
        private static readonly UInt16[] crcTable = BuildTable();

        private static UInt16[] BuildTable()
        {
            UInt16[] table = new UInt16[256];
            for (int i = 0; i < 256; i++)
            {
                UInt16 crc = (UInt16)(i << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (UInt16)(((crc & 0x8000) != 0) ? ((crc << 1) ^ POLYNOMIAL) : (crc << 1));
                }
                table[i] = crc;
            }
            return table;
        }

        /// <summary>
        /// CRC of the first length bytes of buffer.
        /// </summary>
        public static UInt16 crc16_ccitt_table(byte[] buffer, ulong length)
        {
            UInt16 crc = INITIAL_VALUE;
            for (ulong i = 0; i < length; i++)
            {
                crc = (UInt16)((crc << 8) ^ crcTable[((crc >> 8) ^ buffer[i]) & 0xFF]);
            }
            return crc;
        }

        public static UInt16 crc16_ccitt_table(byte[] buffer, int length)
        {
            return crc16_ccitt_table(buffer, (ulong)length);
        }
    }
}
