/*
 * Requests a draw of adventurer eggs, sending the chosen kind of draw as one signed 32-bit number.
 * The nested Colume enum lists the kinds. DrawType holds the numeric value rather than the enum
 * itself, so any int can be packed, including ones outside the enum.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Draws adventurer eggs. DrawType is a Colume value.
    /// </summary>
    public class C2M_DrawCard : ProtocolBase
    {
        /// <summary>
        /// The kinds of draw. M2C_DrawCard.DrawType carries the one that was asked for.
        /// </summary>
        public enum Colume
        {
            /// <summary>
            /// Members take the default values 0 to 5 in listed order, so HighPointDrawComponent is
            /// 4. Inserting or reordering a member changes numbers already in use.
            /// </summary>
            DrawComponent,
            DrawTenComponent,
            ReputationType,
            ReputationTenType,
            HighPointDrawComponent,
            HighPointDrawTenComponent,
        }

        /// <summary>
        /// For example, set it to (int)Colume.ReputationTenType to send 3.
        /// </summary>
        public int DrawType;

        public C2M_DrawCard()
        {
            ID = ProtocolID.C2M_DrawCard;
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
        }
    }
}
