/*
 * Has no fields of its own. PackMembers and UnpackMembers only call the base, so the packed
 * message is the optional ID plus whatever the base writes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to a hero summon. No member of it is read on the client.
    /// </summary>
    public class M2C_SummonHero : ProtocolBase
    {
        public M2C_SummonHero()
        {
            ID = ProtocolID.M2C_SummonHero;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // Whether the ID is written depends only on packID, so the receiver has to know which
            // form the message was sent in.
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
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // With unpackID true, this ends just after the 32-bit ID plus whatever the base
            // members took.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
    }
}
