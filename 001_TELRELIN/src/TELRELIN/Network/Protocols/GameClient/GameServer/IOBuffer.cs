using System;

namespace FY.IO
{
    /// <summary>
    /// Where the older message classes read their members from, in the order _Write wrote them.
    /// A byte takes one byte here.
    /// </summary>
    public interface IReadBuffer
    {
        Byte ReadByte();
        Int16 ReadInt16();
        UInt32 ReadUInt32();
        Int64 ReadInt64();
        String ReadString();
    }

    /// <summary>
    /// Where the older message classes write their members to.
    /// </summary>
    public interface IWriteBuffer
    {
        void Write(Byte v);
        void Write(Int16 v);
        void Write(UInt32 v);
        void Write(Int64 v);
        void Write(String v);
    }
}
