/*
 * Serialises an agree flag followed by one guild member record, after the base class's members.
 * DefaultPack and DefaultUnpack wrap these with an optional leading protocol ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GuildApplyCheck: the applicant as a member now, if accepted.
    /// </summary>
    public class M2C_GuildApplyCheck : ProtocolBase
    {
        public bool bIsAgree;
        /// <summary>
        /// Packed whatever bIsAgree holds: the code sends the record unconditionally, not only on
        /// agreement.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();

        public M2C_GuildApplyCheck()
        {
            ID = ProtocolID.M2C_GuildApplyCheck;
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
            // The flag comes first and the record second. UnpackMembers reads them in this order,
            // so the two methods must change together.
            packer.Pack_boolean(bIsAgree);
            packer.PackProtocolBase(Member, false);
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
            bIsAgree = Unpacker.Get_boolean();
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
    }
}
