/*
 * Serialises two nested records, an adventurer book entry and then an award record, behind the
 * base class's members. Each nested record is handed whole to the packer or unpacker, with the
 * same false flag passed on both sides.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetAdventurerBookBonus: the updated entry and the award it gave.
    /// </summary>
    public class M2C_GettAdventurerBookBonus : ProtocolBase
    {
        /// <summary>
        /// Pre-built so a new message can be packed at once. UnpackMembers replaces this reference
        /// with the instance GetProtocolBase returns, so code holding the old reference keeps the
        /// old data.
        /// </summary>
        public M2C_DB_ADVENTURERBOOK_DATA dbBookData = new M2C_DB_ADVENTURERBOOK_DATA();
        /// <summary>
        /// Only uPoint, the bonus points, is read.
        /// </summary>
        public DB_ACTIVITYAWARD_DATA bonusData = new DB_ACTIVITYAWARD_DATA();

        public M2C_GettAdventurerBookBonus()
        {
            ID = ProtocolID.M2C_GettAdventurerBookBonus;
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
            packer.PackProtocolBase(dbBookData, false);
            packer.PackProtocolBase(bonusData, false);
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
            // The order matches PackMembers: the book entry comes first and the award second.
            dbBookData = Unpacker.GetProtocolBase<M2C_DB_ADVENTURERBOOK_DATA>(false);
            bonusData = Unpacker.GetProtocolBase<DB_ACTIVITYAWARD_DATA>(false);
        }
    }
}
