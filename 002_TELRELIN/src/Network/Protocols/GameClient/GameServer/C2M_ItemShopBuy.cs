/*
 * Carries a single unsigned shop ID and converts it to and from a binary buffer and a
 * comma-separated text form. The binary side writes an optional 32-bit ID, the base members and
 * then uShopID. The text side prints the base group in braces followed by uShopID in hex, and
 * DefaultParse reads the text back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ItemShopBuy : ProtocolBase
    {
        /// <summary>
        /// Packed as an unsigned 32-bit value by Pack_uint32 and read back by Get_uint32.
        /// </summary>
        public uint uShopID;

        public C2M_ItemShopBuy()
        {
            ID = ProtocolID.C2M_ItemShopBuy;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Written only when packID is true, so DefaultUnpack must be called with unpackID
                // set the same way.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uShopID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the unpacker's Index after uShopID was read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uShopID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // Lowercase hex without a prefix; 255 gives "ff," and the largest value, 4294967295,
            // gives "ffffffff,".
            text = text + uShopID.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // Empty input succeeds and keeps the current uShopID.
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
            // A parse failure here returns false.
            if (!ParseUInt(ref p, ref uShopID)) { return false; }
            return true;
        }
    }
}
