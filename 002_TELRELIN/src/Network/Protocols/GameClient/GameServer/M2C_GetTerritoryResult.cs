/*
 * Converts a territory, a guild name, an occupy time and a guild score to and from the binary
 * stream. The four fields are written and read in the same fixed order, after the base class's
 * members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GetTerritoryResult.
    /// </summary>
    public class M2C_GetTerritoryResult : ProtocolBase
    {
        /// <summary>
        /// The territory won; 0 for none.
        /// </summary>
        public uint uTerritory;
        /// <summary>
        /// Empty rather than null, so a default reply still has a string to pack.
        /// </summary>
        public string pGuildName = string.Empty;
        public long lOccupyTime;
        public int nGuildScore;

        public M2C_GetTerritoryResult()
        {
            ID = ProtocolID.M2C_GetTerritoryResult;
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
            // The order here is the wire layout. UnpackMembers reads uint32, string, int64 and
            // int32 in exactly this sequence, so reordering or retyping one side alone shifts
            // every later field.
            packer.Pack_uint32(uTerritory);
            packer.Pack_string(pGuildName);
            packer.Pack_int64(lOccupyTime);
            packer.Pack_int32(nGuildScore);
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
            uTerritory = Unpacker.Get_uint32();
            pGuildName = Unpacker.Get_string();
            lOccupyTime = Unpacker.Get_int64();
            nGuildScore = Unpacker.Get_int32();
        }
    }
}
