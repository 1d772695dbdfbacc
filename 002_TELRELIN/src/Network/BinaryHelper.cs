/*
 * Packs primitive values and strings into a byte buffer at a running offset, and reads them back
 * while advancing that offset. Numbers go through BitConverter, so byte order is the host's. An
 * 8-bit value is widened to short on write, and its unpack method skips the same two bytes.
 * Strings are UTF-8 followed by one zero byte. Callers must size dst themselves; Buffer.BlockCopy
 * throws ArgumentException when the data does not fit.
 */
using System;
using System.Text;

namespace TELRELIN.Network
{

    public class BinaryHelper
    {

        public BinaryHelper()
        {
        }

        /// <summary>
        /// Widened to short, so -1 is written as two 0xFF bytes and the method returns 2.
        /// </summary>
        static public int Pack(sbyte int8data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes((short)int8data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        /// <summary>
        /// Also two bytes: 200 is written as 200 then 0 on a little-endian host.
        /// </summary>
        static public int Pack(byte uint8data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes((short)uint8data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(short int16data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(int16data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(ushort uint16data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(uint16data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(int int32data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(int32data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(uint uint32data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(uint32data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(ulong uint64data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(uint64data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(long sint64data, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(sint64data);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(float floatdata, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(floatdata);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        static public int Pack(double doubledata, byte[] dst, ref int index)
        {
            byte[] data = BitConverter.GetBytes(doubledata);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length;

            return data.Length;
        }

        /// <summary>
        /// Returns the UTF-8 length plus one for the zero byte, and leaves the offset just past
        /// that terminator. A null string throws from GetBytes, and text containing a zero char is
        /// cut there on unpack.
        /// </summary>
        static public int Pack(string stringdata, byte[] dst, ref int index)
        {
            byte[] data = Encoding.UTF8.GetBytes(stringdata);

            Buffer.BlockCopy(data, 0, dst, index, data.Length);

            index += data.Length + 1;

            dst[index - 1] = 0;

            return data.Length + 1;
        }

        /// <summary>
        /// Reads only the first byte of the two-byte slot that Pack(sbyte) writes, which holds the
        /// value on a little-endian host.
        /// </summary>
        static public sbyte UnpackSint8(byte[] dst, ref int index)
        {
            sbyte data = (sbyte)((dst[index]));

            index += 2;

            return data;
        }

        static public byte UnpackUint8(byte[] dst, ref int index)
        {
            byte data = ((dst[index]));

            index += 2;

            return data;
        }

        static public short UnpackSint16(byte[] dst, ref int index)
        {
            short data = BitConverter.ToInt16(dst, index);

            index += 2;

            return data;
        }

        static public ushort UnpackUint16(byte[] dst, ref int index)
        {
            ushort data = BitConverter.ToUInt16(dst, index);

            index += 2;

            return data;
        }

        static public int UnpackSint32(byte[] dst, ref int index)
        {
            int data = BitConverter.ToInt32(dst, index);

            index += 4;

            return data;
        }

        static public uint UnpackUint32(byte[] dst, ref int index)
        {
            uint data = BitConverter.ToUInt32(dst, index);

            index += 4;

            return data;
        }

        static public long UnpackSint64(byte[] dst, ref int index)
        {
            long data = BitConverter.ToInt64(dst, index);

            index += 8;

            return data;
        }

        static public ulong UnpackUint64(byte[] dst, ref int index)
        {
            ulong data = BitConverter.ToUInt64(dst, index);

            index += 8;

            return data;
        }

        static public float UnpackFloat(byte[] dst, ref int index)
        {
            float data = BitConverter.ToSingle(dst, index);

            index += 4;

            return data;
        }

        static public double UnpackDouble(byte[] dst, ref int index)
        {
            double data = BitConverter.ToDouble(dst, index);

            index += 8;

            return data;
        }


        /// <summary>
        /// Decodes everything from index to the end of the buffer, keeps the text before the first
        /// zero char, and advances by its UTF-8 byte count plus one. Example: bytes 'h', 'i', 0
        /// return "hi" and move index by 3. At the exact end it returns an empty string and still
        /// advances by one; past the end it returns empty without moving.
        /// </summary>
        static public String UnpackString(byte[] dst, ref int index)
        {
            int length = dst.Length - index;
            if (0 > length)
            {
                return String.Empty;
            }
            byte[] temp = new byte[length];
            Buffer.BlockCopy(dst, index, temp, 0, length);

            string s = Encoding.UTF8.GetString(temp);

            string[] split = s.Split('\0');

            index += Encoding.UTF8.GetByteCount(split[0]) + 1;

            return split[0];
        }

    }

}
