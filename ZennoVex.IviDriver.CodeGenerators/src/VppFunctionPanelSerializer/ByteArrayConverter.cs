/*
 * Converts numbers to and from byte arrays in a chosen byte order. Reading uses an explicit-layout
 * overlay: ParseByteArray stores the incoming bytes into eight byte fields that share memory with
 * every numeric field, and each typed getter returns the overlapping field without any arithmetic.
 * Writing uses BitConverter and reverses the array for big-endian. Because the struct is mutable,
 * reads change the instance they are called on, and a copy of the struct does not see those
 * changes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    [StructLayout(LayoutKind.Explicit)]
    public struct ByteArrayConverter
    {
        /// <summary>
        /// All numeric fields start at offset 0 and overlap each other and the byte fields below,
        /// so bytes written once are visible through every typed view.
        /// </summary>
        [FieldOffset(0)]
        private Int16 m_Int16Value;
        [FieldOffset(0)]
        private UInt16 m_UInt16Value;
        [FieldOffset(0)]
        private Int32 m_Int32Value;
        [FieldOffset(0)]
        private UInt32 m_UInt32Value;
        [FieldOffset(0)]
        private Int64 m_Int64Value;
        [FieldOffset(0)]
        private UInt64 m_UInt64Value;
        [FieldOffset(0)]
        private Single m_SingleValue;
        [FieldOffset(0)]
        private Double m_DoubleValue;
        /// <summary>
        /// m_byte0 is the lowest address; on a little-endian host it is the least significant byte
        /// of each numeric view.
        /// </summary>
        [FieldOffset(0)]
        private Byte m_byte0;
        [FieldOffset(1)]
        private Byte m_byte1;
        [FieldOffset(2)]
        private Byte m_byte2;
        [FieldOffset(3)]
        private Byte m_byte3;
        [FieldOffset(4)]
        private Byte m_byte4;
        [FieldOffset(5)]
        private Byte m_byte5;
        [FieldOffset(6)]
        private Byte m_byte6;
        [FieldOffset(7)]
        private Byte m_byte7;
        /// <summary>
        /// Placed at offset 8, past the eight overlapped bytes, so parsing never overwrites the
        /// stored byte order.
        /// </summary>
        [FieldOffset(8)]
        private EndianFormat m_enumEndianFormat;

        /// <summary>
        /// Every field is assigned because a struct constructor must assign all fields; the
        /// overlapping zero writes all clear the same eight bytes.
        /// </summary>
        public ByteArrayConverter(EndianFormat endianFormat)
        {
            m_Int16Value = 0;
            m_UInt16Value = 0;
            m_Int32Value = 0;
            m_UInt32Value = 0;
            m_Int64Value = 0;
            m_UInt64Value = 0;
            m_SingleValue = 0;
            m_DoubleValue = 0;
            m_byte0 = 0;
            m_byte1 = 0;
            m_byte2 = 0;
            m_byte3 = 0;
            m_byte4 = 0;
            m_byte5 = 0;
            m_byte6 = 0;
            m_byte7 = 0;
            m_enumEndianFormat = endianFormat;
        }

        public EndianFormat EndianFormat
        {
            get
            {
                return m_enumEndianFormat;
            }
        }

        /// <summary>
        /// Each FromByteArray method reads its type's size from the stream, parses it in this
        /// instance's byte order and returns the matching overlapped field. For example, big-endian
        /// bytes 00 00 00 05 read by Int32FromByteArray become 05 00 00 00 after reversal, so
        /// m_byte0 is 5 and the result is 5.
        /// </summary>
        public Int16 Int16FromByteArray(Stream stm)
        {
            byte[] int16ByteArray = new byte[2];
            stm.Read(int16ByteArray, 0, 2);
            this.ParseByteArray(int16ByteArray, this.EndianFormat);
            return m_Int16Value;
        }

        public UInt16 UInt16FromByteArray(Stream stm)
        {
            byte[] int16ByteArray = new byte[2];
            stm.Read(int16ByteArray, 0, 2);
            this.ParseByteArray(int16ByteArray, this.EndianFormat);
            return m_UInt16Value;
        }

        public int Int32FromByteArray(Stream stm)
        {
            byte[] int32ByteArray = new byte[4];
            stm.Read(int32ByteArray, 0, 4);
            this.ParseByteArray(int32ByteArray, this.EndianFormat);
            return m_Int32Value;
        }

        public UInt32 UInt32FromByteArray(Stream stm)
        {
            byte[] uint32ByteArray = new byte[4];
            stm.Read(uint32ByteArray, 0, 4);
            this.ParseByteArray(uint32ByteArray, this.EndianFormat);
            return m_UInt32Value;
        }

        public Int64 Int64FromByteArray(Stream stm)
        {
            byte[] int64ByteArray = new byte[8];
            stm.Read(int64ByteArray, 0, 8);
            this.ParseByteArray(int64ByteArray, this.EndianFormat);
            return m_Int64Value;
        }

        public UInt64 UInt64FromByteArray(Stream stm)
        {
            byte[] uint64ByteArray = new byte[8];
            stm.Read(uint64ByteArray, 0, 8);
            this.ParseByteArray(uint64ByteArray, this.EndianFormat);
            return m_UInt64Value;
        }

        public Single SingleFromByteArray(Stream stm)
        {
            byte[] singleByteArray = new byte[4];
            stm.Read(singleByteArray, 0, 4);
            this.ParseByteArray(singleByteArray, this.EndianFormat);
            return m_SingleValue;
        }

        public Double DoubleFromByteArray(Stream stm)
        {
            byte[] doubleByteArray = new byte[8];
            stm.Read(doubleByteArray, 0, 8);
            this.ParseByteArray(doubleByteArray, this.EndianFormat);
            return m_DoubleValue;
        }

        /// <summary>
        /// Each ToByteArray method takes BitConverter's host-order bytes and reverses them for
        /// BigEndian. On a little-endian host the Int32 value 5 therefore gives 00 00 00 05.
        /// </summary>
        public byte[] Int16ToByteArray(short val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] UInt16ToByteArray(ushort val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] Int32ToByteArray(int val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] UInt32ToByteArray(uint val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] Int64ToByteArray(long val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] UInt64ToByteArray(ulong val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] SingleToByteArray(Single val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        public byte[] DoubleToByteArray(Double val)
        {
            byte[] byteArray = BitConverter.GetBytes(val);
            if (this.EndianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(byteArray);
            }
            return byteArray;
        }

        /// <summary>
        /// Works on a clone so the caller's array is not reversed in place. Only as many byte
        /// fields as the array holds are written. After a 2-byte read, bytes 2 to 7 keep their
        /// earlier values, which the 16-bit views do not cover.
        /// </summary>
        private void ParseByteArray(byte[] byteArray, EndianFormat endianFormat)
        {
            byte[] tempPArray = (byte[])byteArray.Clone();
            if (endianFormat == EndianFormat.BigEndian)
            {
                Array.Reverse(tempPArray);
            }
            if (tempPArray.Length >= 1)
                m_byte0 = tempPArray[0];
            if (tempPArray.Length >= 2)
                m_byte1 = tempPArray[1];
            if (tempPArray.Length >= 3)
                m_byte2 = tempPArray[2];
            if (tempPArray.Length >= 4)
                m_byte3 = tempPArray[3];
            if (tempPArray.Length >= 5)
                m_byte4 = tempPArray[4];
            if (tempPArray.Length >= 6)
                m_byte5 = tempPArray[5];
            if (tempPArray.Length >= 7)
                m_byte6 = tempPArray[6];
            if (tempPArray.Length >= 8)
                m_byte7 = tempPArray[7];
        }
    }
}
