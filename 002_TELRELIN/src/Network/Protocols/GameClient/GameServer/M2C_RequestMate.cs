/*
 * Serialises friend updates and helper details as eight arrays, written one after another after
 * the base members. The order is invite ids, updated friend records, deleted friend ids, names,
 * invite ids, levels, login times and adventurer records, and UnpackMembers reads them back in the
 * same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_RequestMate: friend changes, then the helpers as parallel arrays.
    /// </summary>
    public class M2C_RequestMate : ProtocolBase
    {
        /// <summary>
        /// Friends that helped recently.
        /// </summary>
        public string[] pFriendInviteID = new string[0];
        public M2C_DB_FRIEND_DATA[] UpdateFriends = new M2C_DB_FRIEND_DATA[0];
        public string[] DelFriends = new string[0];
        /// <summary>
        /// The arrays from pName down to AdventurerData are each packed and read on their own, so
        /// the code does not keep their lengths equal. Anything that reads them by a shared index
        /// should check the lengths first.
        /// </summary>
        public string[] pName = new string[0];
        public string[] pInviteID = new string[0];
        /// <summary>
        /// Holds one byte per entry, so a level above 255 cannot be carried.
        /// </summary>
        public byte[] cLevel = new byte[0];
        public long[] lLoginTime = new long[0];
        /// <summary>
        /// Each helper's leader.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA[] AdventurerData = new M2C_DB_ADVENTURER_DATA[0];

        public M2C_RequestMate()
        {
            ID = ProtocolID.M2C_RequestMate;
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
            packer.PackArray(pFriendInviteID);
            packer.PackArray(UpdateFriends);
            packer.PackArray(DelFriends);
            packer.PackArray(pName);
            packer.PackArray(pInviteID);
            // The packer picks an overload by element type here: string, record, byte or int64.
            // The matching GetArray call in UnpackMembers must read the same element type at the
            // same position.
            packer.PackArray(cLevel);
            packer.PackArray(lLoginTime);
            packer.PackArray(AdventurerData);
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
            pFriendInviteID = Unpacker.GetArray_string();
            UpdateFriends = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
            DelFriends = Unpacker.GetArray_string();
            pName = Unpacker.GetArray_string();
            pInviteID = Unpacker.GetArray_string();
            cLevel = Unpacker.GetArray_byte();
            lLoginTime = Unpacker.GetArray_int64();
            AdventurerData = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
        }
    }
}
