using System;
using System.Text;

namespace TELRELIN.Network
{
    /// <summary>
    /// Writes a message body into a growing buffer. Each value is written by BinaryHelper, so the
    /// wire rules are BinaryHelper's: little-endian, 8-bit values and booleans in 2 bytes, strings
    /// as UTF-8 with a terminating 0. An array is a 4-byte element count followed by the
    /// elements; a null array is written as count 0. A nested record is written in place, with
    /// or without its 4-byte ID.
    /// </summary>
    public class BinaryPacker
    {
        private byte[] m_Buffer = new byte[64];
        private int m_Index = 0;

        public BinaryPacker()
        {
        }

        /// <summary>
        /// The bytes written so far.
        /// </summary>
        public byte[] GetBuffer()
        {
            byte[] ret = new byte[m_Index];
            Buffer.BlockCopy(m_Buffer, 0, ret, 0, m_Index);
            return ret;
        }

        public void PackU32(uint v)
        {
            Pack_uint32(v);
        }

        public void Pack_int64(long v)
        {
            Reserve(8);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void Pack_uint64(ulong v)
        {
            Reserve(8);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void Pack_int32(int v)
        {
            Reserve(4);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void Pack_uint32(uint v)
        {
            Reserve(4);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void Pack_int16(short v)
        {
            Reserve(2);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void Pack_uint16(ushort v)
        {
            Reserve(2);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void Pack_byte(byte v)
        {
            Reserve(2);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        /// <summary>
        /// A boolean goes out as the byte 1 or 0, so it takes 2 bytes like any 8-bit value.
        /// </summary>
        public void Pack_boolean(bool v)
        {
            Pack_byte(v ? (byte)1 : (byte)0);
        }

        public void Pack_single(float v)
        {
            Reserve(4);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        /// <summary>
        /// A null string is written as an empty one, as the text form writes it.
        /// </summary>
        public void Pack_string(string v)
        {
            if (v == null)
            {
                v = string.Empty;
            }
            Reserve(Encoding.UTF8.GetByteCount(v) + 1);
            BinaryHelper.Pack(v, m_Buffer, ref m_Index);
        }

        public void PackArray(long[] a)
        {
            PackCount(a);
            if (a != null) foreach (long v in a) Pack_int64(v);
        }

        public void PackArray(int[] a)
        {
            PackCount(a);
            if (a != null) foreach (int v in a) Pack_int32(v);
        }

        public void PackArray(uint[] a)
        {
            PackCount(a);
            if (a != null) foreach (uint v in a) Pack_uint32(v);
        }

        public void PackArray(ushort[] a)
        {
            PackCount(a);
            if (a != null) foreach (ushort v in a) Pack_uint16(v);
        }

        public void PackArray(byte[] a)
        {
            PackCount(a);
            if (a != null) foreach (byte v in a) Pack_byte(v);
        }

        public void PackArray(string[] a)
        {
            PackCount(a);
            if (a != null) foreach (string v in a) Pack_string(v);
        }

        /// <summary>
        /// Each record is written without its ID, as PackProtocolBase(p) writes it.
        /// </summary>
        public void PackArray(ProtocolBase[] a)
        {
            PackCount(a);
            if (a != null) foreach (ProtocolBase v in a) PackProtocolBase(v);
        }

        /// <summary>
        /// Writes a nested record in place; with packID its 4-byte ID goes first. The record's
        /// Data is replaced by its own packed bytes.
        /// </summary>
        public void PackProtocolBase(ProtocolBase p, bool packID)
        {
            p.DefaultPack(packID);
            Reserve(p.Data.Length);
            Buffer.BlockCopy(p.Data, 0, m_Buffer, m_Index, p.Data.Length);
            m_Index += p.Data.Length;
        }

        /// <summary>
        /// Writes a nested record without its ID; BinaryUnpacker.GetProtocolBase&lt;T&gt;() reads it.
        /// </summary>
        public void PackProtocolBase(ProtocolBase p)
        {
            PackProtocolBase(p, false);
        }

        void PackCount(Array a)
        {
            Pack_uint32(a == null ? 0u : (uint)a.Length);
        }

        void Reserve(int n)
        {
            if (m_Index + n <= m_Buffer.Length)
            {
                return;
            }
            int size = m_Buffer.Length * 2;
            while (size < m_Index + n)
            {
                size *= 2;
            }
            Array.Resize(ref m_Buffer, size);
        }
    }
}
