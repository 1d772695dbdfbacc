/*
 * Carries the reward of a team boss fight: a crystal amount and a reputation amount, followed by
 * an array of adventurer records. PackMembers writes the two uint32 values before the array and
 * UnpackMembers reads them in that order, so the two methods must be changed together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_SaveTeamBossAward.
    /// </summary>
    public class M2C_SaveTeamBossAward : ProtocolBase
    {
        public uint uCrystal;
        public uint uReputation;
        /// <summary>
        /// Starts empty, so a message with no adventurers still packs as an empty array rather than
        /// null.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA[] Adventurers = new M2C_DB_ADVENTURER_DATA[0];

        public M2C_SaveTeamBossAward()
        {
            ID = ProtocolID.M2C_SaveTeamBossAward;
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
            packer.Pack_uint32(uCrystal);
            packer.Pack_uint32(uReputation);
            packer.PackArray(Adventurers);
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
            uCrystal = Unpacker.Get_uint32();
            uReputation = Unpacker.Get_uint32();
            // Each element is unpacked as its own ProtocolBase, so the field order inside it is
            // set by M2C_DB_ADVENTURER_DATA, not here.
            Adventurers = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
        }
    }
}
