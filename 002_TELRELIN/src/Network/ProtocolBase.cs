using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TELRELIN.Network
{
    /// <summary>
    /// Base of every protocol message. On the wire a message is its 4-byte ID (when packed with its
    /// ID) followed by its members in the order PackMembers writes them; the text form is each
    /// member followed by a comma, numbers in lowercase hex, booleans as "1"/"0", strings as they
    /// are, nested records as "{...}," and arrays as "[...]" (the caller adds the comma).
    /// The base class has no members of its own: its PackMembers and UnpackMembers write and read
    /// nothing, DefaultToString returns an empty string and DefaultParse accepts anything.
    /// </summary>
    public class ProtocolBase
    {
        public ProtocolID ID;

        /// <summary>
        /// The packed bytes. Pack fills it; a received packet keeps the whole packet here, ID
        /// included, so Unpack reads the ID first.
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// The number of bytes the last DefaultUnpack consumed, so a caller can tell where the next
        /// thing in a larger buffer starts.
        /// </summary>
        public int UnpackedIndex;

        public ProtocolBase()
        {
        }

        /// <summary>
        /// Packs the message with its ID into Data.
        /// </summary>
        public void Pack()
        {
            DefaultPack(true);
        }

        /// <summary>
        /// Reads the ID and the members from a whole packet, such as the Data of a received packet.
        /// </summary>
        public void Unpack(byte[] d)
        {
            DefaultUnpack(d, true);
        }

        public virtual void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public virtual void PackMembers(ref BinaryPacker packer)
        {
        }

        public virtual void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public virtual void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
        }

        public virtual string DefaultToString()
        {
            return string.Empty;
        }

        public virtual bool DefaultParse(ref string p)
        {
            return true;
        }

        public override string ToString()
        {
            return DefaultToString();
        }

        /// <summary>
        /// The ID of a packet: its first 4 bytes, little-endian.
        /// </summary>
        public static ProtocolID UnpackProtocolID(byte[] d)
        {
            int index = 0;
            return (ProtocolID)BinaryHelper.UnpackUint32(d, ref index);
        }

        /// <summary>
        /// Type of the older message form that writes itself through FY.IO buffers; 0 here.
        /// </summary>
        public virtual byte ProtocolType
        {
            get { return 0; }
        }

        /// <summary>
        /// Writes the members in the older FY.IO form; the base writes nothing.
        /// </summary>
        public virtual void _Write(FY.IO.IWriteBuffer wb)
        {
        }

        /// <summary>
        /// Reads the members in the older FY.IO form; the base reads nothing and succeeds.
        /// </summary>
        public virtual bool _Read(FY.IO.IReadBuffer rb)
        {
            return true;
        }

        // Text form helpers. Each takes one "value," from the front of p and moves p past it; on
        // failure it returns false and leaves v as it was.

        public static bool ParseLong(ref string p, ref long v)
        {
            string t;
            long r;
            if (!NextToken(ref p, out t) || !long.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        public static bool ParseULong(ref string p, ref ulong v)
        {
            string t;
            ulong r;
            if (!NextToken(ref p, out t) || !ulong.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        public static bool ParseInt(ref string p, ref int v)
        {
            string t;
            int r;
            if (!NextToken(ref p, out t) || !int.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        public static bool ParseUInt(ref string p, ref uint v)
        {
            string t;
            uint r;
            if (!NextToken(ref p, out t) || !uint.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        public static bool ParseShort(ref string p, ref short v)
        {
            string t;
            short r;
            if (!NextToken(ref p, out t) || !short.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        public static bool ParseUShort(ref string p, ref ushort v)
        {
            string t;
            ushort r;
            if (!NextToken(ref p, out t) || !ushort.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        public static bool ParseByte(ref string p, ref byte v)
        {
            string t;
            byte r;
            if (!NextToken(ref p, out t) || !byte.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r)) return false;
            v = r;
            return true;
        }

        /// <summary>
        /// Reads "1" or "0".
        /// </summary>
        public static bool ParseBool(ref string p, ref bool v)
        {
            string t;
            if (!NextToken(ref p, out t) || (t != "1" && t != "0")) return false;
            v = (t == "1");
            return true;
        }

        /// <summary>
        /// Floats are written with their plain ToString, so they are read back in the same
        /// culture.
        /// </summary>
        public static bool ParseFloat(ref string p, ref float v)
        {
            string t;
            float r;
            if (!NextToken(ref p, out t) || !float.TryParse(t, NumberStyles.Float, CultureInfo.CurrentCulture, out r)) return false;
            v = r;
            return true;
        }

        /// <summary>
        /// Takes the text up to the next comma as it is.
        /// </summary>
        public static bool ParseString(ref string p, ref string v)
        {
            string t;
            if (!NextToken(ref p, out t)) return false;
            v = t;
            return true;
        }

        /// <summary>
        /// Reads a nested record written as "{...},". v is always a new instance, even when the
        /// parse fails.
        /// </summary>
        public static bool ParseProtocol<T>(ref string p, out T v) where T : ProtocolBase, new()
        {
            v = new T();
            return ParseRecord(ref p, v);
        }

        /// <summary>
        /// Reads an array written by ArrayToString and its trailing comma. v is always assigned:
        /// an empty array when the parse fails.
        /// </summary>
        public static bool ParseArray<T>(ref string p, out T[] v)
        {
            v = new T[0];
            if (p.Length == 0 || p[0] != '[') return false;
            p = p.Substring(1);
            List<T> list = new List<T>();
            while (true)
            {
                if (p.Length == 0) return false;
                if (p[0] == ']')
                {
                    p = p.Substring(1);
                    break;
                }
                object e;
                if (!ParseElement(ref p, typeof(T), out e)) return false;
                list.Add((T)e);
            }
            if (p.Length == 0 || p[0] != ',') return false;
            p = p.Substring(1);
            v = list.ToArray();
            return true;
        }

        /// <summary>
        /// "[" then each element in its own text form with its comma, then "]"; records are put in
        /// braces. A null array is written like an empty one. The caller adds the comma after it.
        /// </summary>
        public static string ArrayToString<T>(T[] a)
        {
            StringBuilder sb = new StringBuilder("[");
            if (a != null)
            {
                foreach (T e in a)
                {
                    sb.Append(ElementToString(e, typeof(T)));
                }
            }
            sb.Append("]");
            return sb.ToString();
        }

        static bool NextToken(ref string p, out string token)
        {
            token = null;
            if (p == null) return false;
            int i = p.IndexOf(',');
            if (i < 0) return false;
            token = p.Substring(0, i);
            p = p.Substring(i + 1);
            return true;
        }

        static bool ParseRecord(ref string p, ProtocolBase v)
        {
            if (p.Length == 0 || p[0] != '{') return false;
            int depth = 0;
            int end = -1;
            for (int i = 0; i < p.Length; i++)
            {
                if (p[i] == '{') depth++;
                else if (p[i] == '}' && --depth == 0)
                {
                    end = i;
                    break;
                }
            }
            if (end < 0 || end + 1 >= p.Length || p[end + 1] != ',') return false;
            string inner = p.Substring(1, end - 1);
            p = p.Substring(end + 2);
            return v.DefaultParse(ref inner);
        }

        static bool ParseElement(ref string p, Type t, out object e)
        {
            e = null;
            bool ok;
            if (typeof(ProtocolBase).IsAssignableFrom(t))
            {
                ProtocolBase r = (ProtocolBase)Activator.CreateInstance(t);
                ok = ParseRecord(ref p, r); e = r;
            }
            else if (t == typeof(string)) { string x = string.Empty; ok = ParseString(ref p, ref x); e = x; }
            else if (t == typeof(long)) { long x = 0; ok = ParseLong(ref p, ref x); e = x; }
            else if (t == typeof(ulong)) { ulong x = 0; ok = ParseULong(ref p, ref x); e = x; }
            else if (t == typeof(int)) { int x = 0; ok = ParseInt(ref p, ref x); e = x; }
            else if (t == typeof(uint)) { uint x = 0; ok = ParseUInt(ref p, ref x); e = x; }
            else if (t == typeof(short)) { short x = 0; ok = ParseShort(ref p, ref x); e = x; }
            else if (t == typeof(ushort)) { ushort x = 0; ok = ParseUShort(ref p, ref x); e = x; }
            else if (t == typeof(byte)) { byte x = 0; ok = ParseByte(ref p, ref x); e = x; }
            else if (t == typeof(bool)) { bool x = false; ok = ParseBool(ref p, ref x); e = x; }
            else if (t == typeof(float)) { float x = 0; ok = ParseFloat(ref p, ref x); e = x; }
            else ok = false;
            return ok;
        }

        static string ElementToString(object e, Type t)
        {
            if (e == null) return typeof(ProtocolBase).IsAssignableFrom(t) ? "{}," : ",";
            ProtocolBase r = e as ProtocolBase;
            if (r != null) return "{" + r.ToString() + "},";
            if (e is bool) return ((bool)e) ? "1," : "0,";
            if (e is string || e is float || e is double) return e.ToString() + ",";
            return ((IFormattable)e).ToString("x", CultureInfo.InvariantCulture) + ",";
        }
    }
}
