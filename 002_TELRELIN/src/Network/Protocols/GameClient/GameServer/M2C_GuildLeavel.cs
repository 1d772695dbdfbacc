/*
 * Encodes the reply to leaving a guild as a success flag, a message and a member record. They are
 * packed after the base fields and read back in the same three steps.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Reply to C2M_GuildLeavel.
    /// </summary>
    public class M2C_GuildLeavel : ProtocolBase
    {
        public bool bIsSuccess;
        public string pMsg = string.Empty;
        /// <summary>
        /// Only the member record is carried; no guild record is packed here.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();

        public M2C_GuildLeavel()
        {
            ID = ProtocolID.M2C_GuildLeavel;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            // packID decides whether the protocol ID precedes the members. The sender's packID and
            // DefaultUnpack's unpackID must agree, or the ID is read as member data.
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_boolean(bIsSuccess);
            packer.Pack_string(pMsg);
            packer.PackProtocolBase(Member, false);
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
            bIsSuccess = Unpacker.Get_boolean();
            pMsg = Unpacker.Get_string();
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
    }
}
