/*
 * Reads a message body field by field. Each getter reads at one shared cursor through BinaryHelper
 * and moves it past the value, so fields must be read in the same order and types BinaryPacker
 * wrote them. Arrays are a 4-byte count followed by that many elements. A null array that was
 * packed as count 0 comes back as an empty array, not null. Nested records get the unread
 * remainder and report back how far they read.
 */
using System;

namespace TELRELIN.Network
{
    /// <summary>
    /// Reads back what BinaryPacker wrote, with BinaryHelper's rules, from the start of the
    /// buffer. Index is the number of bytes read so far.
    /// </summary>
    public class BinaryUnpacker
    {
        private byte[] m_Data;
        /// <summary>
        /// Every getter reads at this cursor, and each BinaryHelper call moves it past the value it
        /// read.
        /// </summary>
        private int m_Index = 0;

        public BinaryUnpacker(byte[] data)
        {
            // The caller's array is kept by reference, not copied, so any later change to it shows
            // in reads that follow.
            m_Data = data;
        }

        public int Index
        {
            get { return m_Index; }
        }

        public uint GetU32()
        {
            return Get_uint32();
        }

        public long Get_int64()
        {
            return BinaryHelper.UnpackSint64(m_Data, ref m_Index);
        }

        public ulong Get_uint64()
        {
            return BinaryHelper.UnpackUint64(m_Data, ref m_Index);
        }

        public int Get_int32()
        {
            return BinaryHelper.UnpackSint32(m_Data, ref m_Index);
        }

        public uint Get_uint32()
        {
            return BinaryHelper.UnpackUint32(m_Data, ref m_Index);
        }

        public short Get_int16()
        {
            return BinaryHelper.UnpackSint16(m_Data, ref m_Index);
        }

        public ushort Get_uint16()
        {
            return BinaryHelper.UnpackUint16(m_Data, ref m_Index);
        }

        public byte Get_byte()
        {
            // Pairs with BinaryPacker.Pack_byte, which reserves 2 bytes for each 8-bit value,
            // including each element of a byte array.
            return BinaryHelper.UnpackUint8(m_Data, ref m_Index);
        }

        public bool Get_boolean()
        {
            // Any nonzero byte reads as true, not only the 1 that Pack_boolean writes.
            return Get_byte() != 0;
        }

        public float Get_single()
        {
            return BinaryHelper.UnpackFloat(m_Data, ref m_Index);
        }

        public string Get_string()
        {
            return BinaryHelper.UnpackString(m_Data, ref m_Index);
        }

        public long[] GetArray_int64()
        {
            // The count is read first. For example, count bytes 02 00 00 00 followed by two 8-byte
            // values give a 2-element array.
            long[] a = new long[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = Get_int64();
            return a;
        }

        public int[] GetArray_int32()
        {
            int[] a = new int[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = Get_int32();
            return a;
        }

        public uint[] GetArray_uint32()
        {
            uint[] a = new uint[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = Get_uint32();
            return a;
        }

        public ushort[] GetArray_uint16()
        {
            ushort[] a = new ushort[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = Get_uint16();
            return a;
        }

        public byte[] GetArray_byte()
        {
            byte[] a = new byte[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = Get_byte();
            return a;
        }

        public string[] GetArray_string()
        {
            string[] a = new string[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = Get_string();
            return a;
        }

        /// <summary>
        /// Reads a nested record in place: the record unpacks itself from the rest of the buffer,
        /// and its UnpackedIndex moves Index past it.
        /// </summary>
        public T GetProtocolBase<T>(bool unpackID) where T : ProtocolBase, new()
        {
            T v = new T();
            // The record builds its own unpacker that starts at index 0, so it is given a copy of
            // the unread bytes rather than an offset into this buffer.
            byte[] rest = new byte[m_Data.Length - m_Index];
            Buffer.BlockCopy(m_Data, m_Index, rest, 0, rest.Length);
            v.DefaultUnpack(rest, unpackID);
            // UnpackedIndex counts from the start of rest, so adding it moves this cursor to the
            // first byte after the record.
            m_Index += v.UnpackedIndex;
            return v;
        }

        /// <summary>
        /// Reads a nested record written without its ID by BinaryPacker.PackProtocolBase(p).
        /// </summary>
        public T GetProtocolBase<T>() where T : ProtocolBase, new()
        {
            return GetProtocolBase<T>(false);
        }

        public T[] GetArray_ProtocolBase<T>() where T : ProtocolBase, new()
        {
            // Elements are read without an ID, matching BinaryPacker.PackArray(ProtocolBase[]).
            T[] a = new T[Get_uint32()];
            for (int i = 0; i < a.Length; i++) a[i] = GetProtocolBase<T>();
            return a;
        }
    }
}
