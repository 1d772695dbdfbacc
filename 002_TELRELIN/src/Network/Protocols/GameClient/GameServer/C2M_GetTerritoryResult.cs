/*
 * Packs one signed 64-bit guild ID for this request and reads it back. DefaultPack writes the
 * 32-bit protocol ID first only when packID is true, then the base members, then lGuildID.
 * DefaultUnpack must be given the matching unpackID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Asks for the result of the guild territory fight.
    /// </summary>
    public class C2M_GetTerritoryResult : ProtocolBase
    {
        public long lGuildID;

        public C2M_GetTerritoryResult()
        {
            ID = ProtocolID.C2M_GetTerritoryResult;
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
            packer.Pack_int64(lGuildID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // The cast back to ProtocolID takes whatever number is read; it is not compared
                // with the value the constructor set.
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lGuildID = Unpacker.Get_int64();
        }
    }
}
