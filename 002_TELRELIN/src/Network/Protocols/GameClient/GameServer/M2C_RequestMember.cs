/*
 * Carries the guild member list from server to client. DefaultPack writes an optional uint32 ID
 * and then PackMembers' fields into Data, and DefaultUnpack reads them back through UnpackMembers.
 * The unpack side reads the fields in the order the pack side writes them, so the two lists must
 * stay in step.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_RequestMember: the guild mates as parallel arrays.
    /// </summary>
    public class M2C_RequestMember : ProtocolBase
    {
        /// <summary>
        /// All arrays start empty rather than null, so a message that was never filled still packs
        /// as six empty arrays.
        /// </summary>
        public string[] pName = new string[0];
        public string[] pInviteID = new string[0];
        public byte[] cLevel = new byte[0];
        public long[] lLoginTime = new long[0];
        public byte[] cType = new byte[0];
        /// <summary>
        /// Each mate's leader.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA[] adventurers = new M2C_DB_ADVENTURER_DATA[0];

        public M2C_RequestMember()
        {
            ID = ProtocolID.M2C_RequestMember;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // When packID is false the ID is left out, so the reader must call DefaultUnpack with
            // unpackID false as well, or it would read the start of the member data as the ID.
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
            packer.PackArray(pName);
            packer.PackArray(pInviteID);
            packer.PackArray(cLevel);
            packer.PackArray(lLoginTime);
            packer.PackArray(cType);
            packer.PackArray(adventurers);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Index is where reading stopped, which tells a caller how many bytes this message
            // used.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pName = Unpacker.GetArray_string();
            pInviteID = Unpacker.GetArray_string();
            cLevel = Unpacker.GetArray_byte();
            lLoginTime = Unpacker.GetArray_int64();
            cType = Unpacker.GetArray_byte();
            adventurers = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
        }
    }
}
