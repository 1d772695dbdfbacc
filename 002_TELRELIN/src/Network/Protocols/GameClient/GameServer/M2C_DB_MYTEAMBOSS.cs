/*
 * Serializes the player's record of one guild boss fight: boss instance, point, damage by the
 * player and by the guild, fight length, egg count and a taken flag. PackMembers writes these
 * after the ProtocolBase part, and UnpackMembers reads them in the same order. Records of this
 * type travel as the two lists at the end of the guild member record.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// The player's own share of a guild boss fight, kept until its award is taken.
    /// </summary>
    public class M2C_DB_MYTEAMBOSS : ProtocolBase
    {
        /// <summary>
        /// Instance id of the boss, as M2C_DB_TEAMBOSS.lCreateTime.
        /// </summary>
        public long lCreateTime;
        public uint uPoint;
        /// <summary>
        /// Player and guild damage are both signed 64-bit values written next to each other, player
        /// first.
        /// </summary>
        public long lYourHurt;
        public long lGuildHurt;
        /// <summary>
        /// Seconds the fight lasted.
        /// </summary>
        public long lTotalTime;
        public uint uEgg;
        /// <summary>
        /// 0 while the award has not been taken.
        /// </summary>
        public byte cGet;

        public M2C_DB_MYTEAMBOSS()
        {
            ID = ProtocolID.M2C_DB_MYTEAMBOSS;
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
            packer.Pack_int64(lCreateTime);
            packer.Pack_uint32(uPoint);
            packer.Pack_int64(lYourHurt);
            packer.Pack_int64(lGuildHurt);
            packer.Pack_int64(lTotalTime);
            packer.Pack_uint32(uEgg);
            // The taken flag is the last field, so within a list it is the final value read for
            // each record.
            packer.Pack_byte(cGet);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex records where this record's bytes end in UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lCreateTime = Unpacker.Get_int64();
            uPoint = Unpacker.Get_uint32();
            lYourHurt = Unpacker.Get_int64();
            lGuildHurt = Unpacker.Get_int64();
            lTotalTime = Unpacker.Get_int64();
            uEgg = Unpacker.Get_uint32();
            cGet = Unpacker.Get_byte();
        }
    }
}
