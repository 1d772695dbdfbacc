/*
 * Carries the state of each territory in one reply. Each M2C_TerritoryData is itself a
 * ProtocolBase, so PackMembers hands the whole array to PackArray, and UnpackMembers rebuilds it
 * with GetArray_ProtocolBase at the same spot after the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_RequestTerritory: one entry per territory, in _VESTIGESDATA_ order from 2001.
    /// </summary>
    public class M2C_RequestTerritory : ProtocolBase
    {
        /// <summary>
        /// The entries carry no territory id of their own, so their position in this array is what
        /// identifies them.
        /// </summary>
        public M2C_TerritoryData[] territoryDatas = new M2C_TerritoryData[0];

        public M2C_RequestTerritory()
        {
            ID = ProtocolID.M2C_RequestTerritory;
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
            packer.PackArray(territoryDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Set after UnpackMembers, so it counts the optional ID and the whole array.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            territoryDatas = Unpacker.GetArray_ProtocolBase<M2C_TerritoryData>();
        }
    }
}
