/*
 * Carries two 64-bit IDs, an item and a target hero, and converts them to and from a binary buffer
 * and a comma-separated text form. Every method in the class takes the base members first, then
 * lItemUniqueID, then lTargetHeroID. The text produced by DefaultToString is what DefaultParse
 * reads back, in the same order. DefaultPack and DefaultUnpack must agree on whether a leading ID
 * is present.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ItemUse : ProtocolBase
    {
        public long lItemUniqueID;
        public long lTargetHeroID;

        public C2M_ItemUse()
        {
            ID = ProtocolID.C2M_ItemUse;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Only emitted when packID is true; the ID is a 32-bit value placed before all
                // members.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order of these two writes must match the reads in UnpackMembers, or the item and
            // target IDs would swap on the other side.
            packer.Pack_int64(lItemUniqueID);
            packer.Pack_int64(lTargetHeroID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's Index after both IDs were read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lItemUniqueID = Unpacker.Get_int64();
            lTargetHeroID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // Each ID is written as lowercase hex; for example, item 10 and target 255 print as
            // "a,ff,".
            text = text + lItemUniqueID.ToString("x") + ",";
            text = text + lTargetHeroID.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // An empty string returns true with both IDs left as they were.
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
            // If the item ID fails to parse, the target ID is not attempted and keeps its old
            // value.
            if (!ParseLong(ref p, ref lItemUniqueID)) { return false; }
            if (!ParseLong(ref p, ref lTargetHeroID)) { return false; }
            return true;
        }
    }
}
