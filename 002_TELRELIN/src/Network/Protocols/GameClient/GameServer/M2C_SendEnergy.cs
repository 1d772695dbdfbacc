/*
 * Carries one receiver id string, which is written after the base members and read back from the
 * same position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Energy was sent to a friend.
    /// </summary>
    public class M2C_SendEnergy : ProtocolBase
    {
        /// <summary>
        /// Initialised, so Pack_string is not handed null when the field is never set.
        /// </summary>
        public string pReciverID = string.Empty;

        public M2C_SendEnergy()
        {
            ID = ProtocolID.M2C_SendEnergy;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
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
            packer.Pack_string(pReciverID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Once reading ends, Index points just past the receiver id.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Overwrites whatever receiver id the object held, so an instance that is reused for
            // unpacking keeps no old value.
            pReciverID = Unpacker.Get_string();
        }
    }
}
