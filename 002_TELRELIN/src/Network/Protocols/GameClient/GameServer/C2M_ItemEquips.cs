/*
 * Carries one hero ID and an array of item IDs and converts them to and from a binary buffer and a
 * comma-separated text form. Packing, unpacking, printing and parsing all place the hero ID before
 * the array, after the base members. DefaultPack and DefaultUnpack must be called with the same ID
 * flag so the reads line up.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ItemEquips : ProtocolBase
    {
        public System.Int64 lHeroUniqueID;
        /// <summary>
        /// Unlike the array fields in the other messages, this one has no initializer, so it is
        /// null until a caller assigns it or UnpackMembers or DefaultParse sets it.
        /// </summary>
        public System.Int64[] lItemUniqueID;

        public C2M_ItemEquips()
        {
            ID = ProtocolID.C2M_ItemEquips;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Written only when packID is true, as a 32-bit value ahead of every member.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The single hero ID goes before the array, and UnpackMembers reads them in that same
            // order.
            packer.Pack_int64(lHeroUniqueID);
            packer.PackArray(lItemUniqueID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the unpacker's Index after the array has been read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lHeroUniqueID = Unpacker.Get_int64();
            lItemUniqueID = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // The hero ID is lowercase hex; for example, 255 writes "ff," ahead of the array text
            // and its own trailing comma.
            text = text + lHeroUniqueID.ToString("x") + ",";
            text = text + ProtocolBase.ArrayToString((System.Int64[])lItemUniqueID) + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // Empty input returns true and leaves both fields as they were.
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
            if (!ParseLong(ref p, ref lHeroUniqueID)) { return false; }
            // Parsed last, matching its position in the DefaultToString output.
            if (!ParseArray(ref p, out lItemUniqueID)) { return false; }
            return true;
        }
    }
}
