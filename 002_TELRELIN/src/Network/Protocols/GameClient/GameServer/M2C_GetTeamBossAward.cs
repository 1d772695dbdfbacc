/*
 * Carries a list of team-boss records between the binary wire form and a typed array. DefaultPack
 * optionally writes the protocol ID and then calls PackMembers, while DefaultUnpack mirrors that
 * order and records how far it read.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetTeamBossAward.
    /// </summary>
    public class M2C_GetTeamBossAward : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array so the message can be packed before any boss is added.
        /// Unpacking replaces it with the array the unpacker returns rather than filling this one.
        /// </summary>
        public M2C_DB_MYTEAMBOSS[] MyBosses = new M2C_DB_MYTEAMBOSS[0];

        public M2C_GetTeamBossAward()
        {
            ID = ProtocolID.M2C_GetTeamBossAward;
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
            packer.PackArray(MyBosses);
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
            MyBosses = Unpacker.GetArray_ProtocolBase<M2C_DB_MYTEAMBOSS>();
        }
    }
}
