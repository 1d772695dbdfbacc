/*
 * Carries a single unsigned event value and converts it to and from a binary buffer and a
 * comma-separated text form. The binary layout is an optional 32-bit ID, the base members and then
 * uEvent. The text layout is the base group in braces, when present, followed by uEvent in hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_Talk : ProtocolBase
    {
        /// <summary>
        /// Packed with Pack_uint32 and read with Get_uint32, so the full unsigned 32-bit range
        /// survives a round trip.
        /// </summary>
        public uint uEvent;

        public M2C_Talk()
        {
            ID = ProtocolID.M2C_Talk;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Only written when packID is true; DefaultUnpack needs the same flag, or uEvent
                // would be read from the ID bytes.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uEvent);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the unpacker's Index after uEvent was read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uEvent = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();
            if (text != String.Empty)
            {
                text = "{" + text + "},";
            }
            // For example, an event value of 4096 prints as "1000,".
            text = text + uEvent.ToString("x") + ",";
            return text;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                // Empty input returns true without changing uEvent.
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
            if (!ParseUInt(ref p, ref uEvent)) { return false; }
            return true;
        }
    }
}
