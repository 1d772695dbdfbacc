/*
 * Returns ranking data for one cType, with three typed lists: person ranks, guilds and PVP ranks.
 * PackMembers writes cType as a byte and then all three arrays in a fixed order, so every reply
 * carries three arrays whatever cType is, and UnpackMembers reads them back the same way.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetRank. Only the list of the asked cType is filled.
    /// </summary>
    public class M2C_GetRank : ProtocolBase
    {
        /// <summary>
        /// A single byte, so only values from 0 to 255 fit.
        /// </summary>
        public byte cType;
        /// <summary>
        /// All three arrays start empty, so the lists not asked for pack as empty arrays rather
        /// than null.
        /// </summary>
        public M2C_DB_RANKPERSON_DATA[] RankPersons = new M2C_DB_RANKPERSON_DATA[0];
        public M2C_DB_GUILD_DATA[] Guilds = new M2C_DB_GUILD_DATA[0];
        public M2C_DB_RANKPVP_DATA[] PVPs = new M2C_DB_RANKPVP_DATA[0];

        public M2C_GetRank()
        {
            ID = ProtocolID.M2C_GetRank;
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
            packer.Pack_byte(cType);
            packer.PackArray(RankPersons);
            packer.PackArray(Guilds);
            packer.PackArray(PVPs);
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
            cType = Unpacker.Get_byte();
            RankPersons = Unpacker.GetArray_ProtocolBase<M2C_DB_RANKPERSON_DATA>();
            Guilds = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILD_DATA>();
            // PVPs is read last, so UnpackedIndex ends after it.
            PVPs = Unpacker.GetArray_ProtocolBase<M2C_DB_RANKPVP_DATA>();
        }
    }
}
