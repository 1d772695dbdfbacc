using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A guild boss that is alive. Its creation time doubles as its instance id (lBossID).
    /// </summary>
    public class M2C_DB_TEAMBOSS : ProtocolBase
    {
        public long lCreateTime;
        /// <summary>
        /// The _POINTDATA_ row the boss fights in.
        /// </summary>
        public uint uPoint;
        /// <summary>
        /// Damage dealt to the boss so far by the whole guild.
        /// </summary>
        public long lTotalHurt;

        public M2C_DB_TEAMBOSS()
        {
            ID = ProtocolID.M2C_DB_TEAMBOSS;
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
            packer.Pack_int64(lTotalHurt);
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
            lCreateTime = Unpacker.Get_int64();
            uPoint = Unpacker.Get_uint32();
            lTotalHurt = Unpacker.Get_int64();
        }
    }
}
