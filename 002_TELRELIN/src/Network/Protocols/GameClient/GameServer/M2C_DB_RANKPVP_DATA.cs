/*
 * Serializes one player's entry on the PVP ranking: name, invite code, level, picture, wins, old
 * score, friend count and introduction. These are written after the ProtocolBase part in that
 * order and read back the same way.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A player on the PVP ranking.
    /// </summary>
    public class M2C_DB_RANKPVP_DATA : ProtocolBase
    {
        public string pName = string.Empty;
        public string pInviteCode = string.Empty;
        public byte cLevel;
        public uint uPic;
        /// <summary>
        /// Wins, old score and friend count are three unsigned 32-bit values in a row. Swapping any
        /// two on only one side would go unnoticed while mixing up their values.
        /// </summary>
        public uint uWin;
        public uint uOldScore;
        public uint uFriendNumber;
        /// <summary>
        /// Unlike the overall ranking entry, this record carries no guild name, and its
        /// introduction comes straight after the friend count.
        /// </summary>
        public string pIntroduction = string.Empty;

        public M2C_DB_RANKPVP_DATA()
        {
            ID = ProtocolID.M2C_DB_RANKPVP_DATA;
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
            packer.Pack_string(pName);
            packer.Pack_string(pInviteCode);
            packer.Pack_byte(cLevel);
            packer.Pack_uint32(uPic);
            packer.Pack_uint32(uWin);
            packer.Pack_uint32(uOldScore);
            packer.Pack_uint32(uFriendNumber);
            packer.Pack_string(pIntroduction);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            // The id is read only when unpackID is set, so that flag must agree with whether the
            // sender called DefaultPack with packID.
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pName = Unpacker.Get_string();
            pInviteCode = Unpacker.Get_string();
            cLevel = Unpacker.Get_byte();
            uPic = Unpacker.Get_uint32();
            uWin = Unpacker.Get_uint32();
            uOldScore = Unpacker.Get_uint32();
            uFriendNumber = Unpacker.Get_uint32();
            pIntroduction = Unpacker.Get_string();
        }
    }
}
