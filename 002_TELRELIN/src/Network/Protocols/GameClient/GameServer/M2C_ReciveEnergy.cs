/*
 * Carries one string, a sender id, across the wire after the base members, optionally preceded by
 * the protocol ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_ReciveEnergy.
    /// </summary>
    public class M2C_ReciveEnergy : ProtocolBase
    {
        /// <summary>
        /// Empty rather than null by default, so a reply with no sender set still has a string to
        /// pack. After unpacking, it holds whatever Get_string returned.
        /// </summary>
        public string pSenderID = string.Empty;

        public M2C_ReciveEnergy()
        {
            ID = ProtocolID.M2C_ReciveEnergy;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // The built buffer is stored in Data, which is how the packed bytes leave this object.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pSenderID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pSenderID = Unpacker.Get_string();
        }
    }
}
