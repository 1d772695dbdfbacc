/*
 * Returns the adventurers produced by a card draw, together with the draw type the client asked
 * for. The body is the base fields, then DrawType as int32, then AdventurerList as an array of
 * M2C_DB_ADVENTURER_DATA that is read back through the generic array reader.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_DrawCard: the drawn adventurers.
    /// </summary>
    public class M2C_DrawCard : ProtocolBase
    {
        /// <summary>
        /// The C2M_DrawCard.Colume of the request.
        /// </summary>
        public int DrawType;
        /// <summary>
        /// Starts as an empty array, so a draw with no results packs an empty list instead of a
        /// null one.
        /// </summary>
        public M2C_DB_ADVENTURER_DATA[] AdventurerList = new M2C_DB_ADVENTURER_DATA[0];

        public M2C_DrawCard()
        {
            ID = ProtocolID.M2C_DrawCard;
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
            packer.Pack_int32(DrawType);
            packer.PackArray(AdventurerList);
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
            DrawType = Unpacker.Get_int32();
            // Replaces the whole array with the one built from the stream; entries held earlier
            // are not merged in.
            AdventurerList = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
        }
    }
}
