/*
 * Holds a byte array and a boolean flag and converts them to and from a binary buffer and a
 * comma-separated text form. Packing and unpacking both visit the base members, then cOrders, then
 * bCosmosMode, so the writer and the reader must keep that order and agree on whether the ID is
 * present. The text methods follow the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BattleResult : ProtocolBase
    {
        /// <summary>
        /// Empty by default, so packing or printing a new instance has an array to work on before
        /// one is assigned.
        /// </summary>
        public byte[] cOrders = new byte[0];
        public bool bCosmosMode;

        public C2M_BattleResult()
        {
            ID = ProtocolID.C2M_BattleResult;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // When packID is true the ID goes first as a 32-bit value, so the reader must call
            // DefaultUnpack with unpackID true to stay aligned with the fields that follow.
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(cOrders);
            packer.Pack_boolean(bCosmosMode);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the unpacker's Index once both members have been read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cOrders = Unpacker.GetArray_byte();
            bCosmosMode = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            text = text + ProtocolBase.ArrayToString((byte[])cOrders) + ",";
            // The flag is written as a single digit: true gives "1," and false gives "0,".
            text += bCosmosMode ? "1," : "0,";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // Empty input succeeds without touching either field.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                Int32 closeBr = p.IndexOf("},");
                if (closeBr >= 0)
                {
                    p = p.Substring(closeBr + 2);
                }
            }
            // The array is parsed before the flag, matching the text order; a failure in either
            // step returns false and leaves the later field as it was.
            if (!ParseArray(ref p, out cOrders)) { return false; }
            if (!ParseBool(ref p, ref bCosmosMode)) { return false; }
            return true;
        }
    }
}
