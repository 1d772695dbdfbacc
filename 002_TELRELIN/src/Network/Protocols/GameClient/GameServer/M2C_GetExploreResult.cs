/*
 * Returns the outcome of an exploration: the player's crystal total, the adventurers involved and
 * a list of item records. The body is the base fields, lCrystal as int64, then an
 * M2C_DB_ADVENTURER_DATA array and a DB_ITEM_DATA array.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetExploreResult.
    /// </summary>
    public class M2C_GetExploreResult : ProtocolBase
    {
        /// <summary>
        /// The player's crystal total after the result.
        /// </summary>
        public long lCrystal;
        /// <summary>
        /// Both arrays start empty, so a result with no adventurers or no items still packs two
        /// lists.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA[] adventurerData = new M2C_DB_ADVENTURER_DATA[0];
        public DB_ITEM_DATA[] dbItemData = new DB_ITEM_DATA[0];

        public M2C_GetExploreResult()
        {
            ID = ProtocolID.M2C_GetExploreResult;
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
            // lCrystal is a scalar placed before the arrays, so it is the first value after the
            // base fields, and UnpackMembers reads it first for the same reason.
            packer.Pack_int64(lCrystal);
            packer.PackArray(adventurerData);
            packer.PackArray(dbItemData);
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
            lCrystal = Unpacker.Get_int64();
            adventurerData = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
            dbItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }
    }
}
