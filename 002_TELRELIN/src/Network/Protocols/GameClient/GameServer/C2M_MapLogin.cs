/*
 * Packs a single signed 64-bit login_id into bytes and reads it back. DefaultPack puts the
 * optional 32-bit protocol ID before the base members and login_id, and stores the bytes in Data.
 * DefaultUnpack reverses this and records how far it read.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// First message on the map server connection.
    /// </summary>
    public class C2M_MapLogin : ProtocolBase
    {
        /// <summary>
        /// Any long value is packed as given; nothing here checks it.
        /// </summary>
        public long login_id;

        public C2M_MapLogin()
        {
            ID = ProtocolID.C2M_MapLogin;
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
            packer.Pack_int64(login_id);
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
            // Matches the Pack_int64 call in PackMembers in both type and position.
            login_id = Unpacker.Get_int64();
        }
    }
}
