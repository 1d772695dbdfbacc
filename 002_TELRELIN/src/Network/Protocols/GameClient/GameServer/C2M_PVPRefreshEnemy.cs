/*
 * Carries one signed integer, nType, and converts it to and from a binary buffer and a
 * comma-separated text form. The binary layout is an optional 32-bit ID, the base members and then
 * nType. The text layout is an optional brace group for the base text followed by nType in hex,
 * which DefaultParse reads back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PVPRefreshEnemy : ProtocolBase
    {
        /// <summary>
        /// Packed as a signed 32-bit value by Pack_int32 and read back by Get_int32.
        /// </summary>
        public int nType;

        public C2M_PVPRefreshEnemy()
        {
            ID = ProtocolID.C2M_PVPRefreshEnemy;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Present only when packID is true; the reader must pass the same flag as
                // unpackID.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nType);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the unpacker's Index after nType was read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nType = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // Hex formatting of a signed int uses two's complement, so 10 prints "a," while -1
            // prints "ffffffff,".
            text = text + nType.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // Empty input is accepted without changing nType.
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
            if (!ParseInt(ref p, ref nType)) { return false; }
            return true;
        }
    }
}
