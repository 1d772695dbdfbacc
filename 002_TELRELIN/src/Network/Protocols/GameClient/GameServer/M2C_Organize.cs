/*
 * Carries an adventurer id and a team position, as a signed 64-bit value and a signed 32-bit
 * value. They come after the base members and are optionally preceded by the protocol ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_Organize.
    /// </summary>
    public class M2C_Organize : ProtocolBase
    {
        public long lAdventurerID;
        /// <summary>
        /// Signed and not range-checked here, so a negative or out-of-range position is packed and
        /// unpacked unchanged.
        /// </summary>
        public int nTeamPos;

        public M2C_Organize()
        {
            ID = ProtocolID.M2C_Organize;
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
            packer.Pack_int64(lAdventurerID);
            packer.Pack_int32(nTeamPos);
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
            lAdventurerID = Unpacker.Get_int64();
            // The read order matches PackMembers, id first and position second. Changing the type
            // of either field on one side alone misaligns the other.
            nTeamPos = Unpacker.Get_int32();
        }
    }
}
