/*
 * Returns the award list, the activity award list and an invite count in one reply. After the
 * optional id and base fields come the M2C_DB_AWARD_DATA array, the DB_ACTIVITYAWARD_DATA array,
 * then uInviteNumber as uint32, all read back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetAward.
    /// </summary>
    public class M2C_GetAward : ProtocolBase
    {
        public M2C_DB_AWARD_DATA[] Award = new M2C_DB_AWARD_DATA[0];
        /// <summary>
        /// Uses DB_ACTIVITYAWARD_DATA rather than an M2C_ type; both arrays are read with the same
        /// generic array reader.
        /// </summary>
        public DB_ACTIVITYAWARD_DATA[] ActivityAward = new DB_ACTIVITYAWARD_DATA[0];
        public uint uInviteNumber;

        public M2C_GetAward()
        {
            ID = ProtocolID.M2C_GetAward;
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
            packer.PackArray(Award);
            packer.PackArray(ActivityAward);
            // The count comes after both arrays, so the reader reaches it only after consuming
            // every element of each.
            packer.Pack_uint32(uInviteNumber);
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
            Award = Unpacker.GetArray_ProtocolBase<M2C_DB_AWARD_DATA>();
            ActivityAward = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYAWARD_DATA>();
            uInviteNumber = Unpacker.Get_uint32();
        }
    }
}
