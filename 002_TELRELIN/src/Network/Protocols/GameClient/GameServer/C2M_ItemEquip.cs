/*
 * Carries two 64-bit IDs, an item and an adventurer, and converts them to and from a binary buffer
 * and a comma-separated text form. Every method in the class handles the item ID first and the
 * adventurer ID second, after the base members. DefaultPack and DefaultUnpack must agree on
 * whether a leading 32-bit ID is present.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ItemEquip : ProtocolBase
    {
        public long lItemUniqueID;
        public long lAdventurerUniqueID;

        public C2M_ItemEquip()
        {
            ID = ProtocolID.C2M_ItemEquip;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Only written when packID is true; the matching DefaultUnpack call needs unpackID
                // true, or both IDs would be read from the wrong offsets.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Swapping these two lines without swapping the reads in UnpackMembers would pair the
            // wrong values on the receiving side.
            packer.Pack_int64(lItemUniqueID);
            packer.Pack_int64(lAdventurerUniqueID);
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
            lAdventurerUniqueID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // Both IDs are written as lowercase hex with no prefix. For example, 4096 becomes
            // "1000,", and a negative value prints its 16-digit two's-complement form.
            text = text + lItemUniqueID.ToString("x") + ",";
            text = text + lAdventurerUniqueID.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            // A leading brace means base text was written first; it is stripped, given to
            // base.DefaultParse, and p is then moved past the next "},".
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
            // The first failing field stops parsing with false; fields not yet reached keep their
            // previous values.
            if (!ParseLong(ref p, ref lItemUniqueID)) { return false; }
            if (!ParseLong(ref p, ref lAdventurerUniqueID)) { return false; }
            return true;
        }
    }
}
