/*
 * Carries a single 64-bit item ID and converts it to and from a binary buffer and a
 * comma-separated text form. DefaultPack optionally writes the 32-bit ID first and then the
 * members; DefaultUnpack must use the same flag to read them back. DefaultToString and
 * DefaultParse form the matching text pair.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ItemRecycle : ProtocolBase
    {
        /// <summary>
        /// Zero until a caller sets it or it is unpacked or parsed.
        /// </summary>
        public System.Int64 lItemUniqueID;

        public C2M_ItemRecycle()
        {
            ID = ProtocolID.C2M_ItemRecycle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Present only when packID is true; a reader that expects no ID would take these
                // four bytes as the start of the item ID.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lItemUniqueID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's Index after the item ID was read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lItemUniqueID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // Written in lowercase hex; for example, 4096 becomes "1000,".
            text = text + lItemUniqueID.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // An empty string is accepted and leaves lItemUniqueID unchanged.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                // The search runs on what remains after the base parse, so it finds the "}," that
                // closes the base group rather than an earlier one.
                Int32 closeBr = p.IndexOf("},");
                if (closeBr >= 0)
                {
                    p = p.Substring(closeBr + 2);
                }
            }
            if (!ParseLong(ref p, ref lItemUniqueID)) { return false; }
            return true;
        }
    }
}
