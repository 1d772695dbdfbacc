/*
 * Asks the account server to create a character, sending account, name, cServant, adventurer id
 * and token in a fixed order. PackMembers and UnpackMembers list the five fields identically, and
 * inserting, removing or reordering one on only one side shifts every later read. On the wire the
 * optional protocol ID comes first, then whatever ProtocolBase packs, then these fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Creates the account's character, or links an existing account when pToken is set.
    /// </summary>
    public class C2A_CreateCharacter : ProtocolBase
    {
        /// <summary>
        /// All three strings start empty, so an unset one packs as an empty string.
        /// </summary>
        public string pAccount = string.Empty;
        public string pName = string.Empty;
        public byte cServant;
        /// <summary>
        /// The adventurer chosen at creation.
        /// </summary>
        public uint uAdventurerID;
        /// <summary>
        /// Linked login, prefixed by its kind ("fb_", "tw_", "pp_", "gl_").
        /// </summary>
        public string pToken = string.Empty;

        public C2A_CreateCharacter()
        {
            ID = ProtocolID.C2A_CreateCharacter;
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
            packer.Pack_string(pAccount);
            packer.Pack_string(pName);
            // cServant travels as a single byte, so only values 0 to 255 fit.
            packer.Pack_byte(cServant);
            packer.Pack_uint32(uAdventurerID);
            // Packed last. An empty token is still written, so the layout is the same for plain
            // and linked creation.
            packer.Pack_string(pToken);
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
            pAccount = Unpacker.Get_string();
            pName = Unpacker.Get_string();
            cServant = Unpacker.Get_byte();
            uAdventurerID = Unpacker.Get_uint32();
            pToken = Unpacker.Get_string();
        }
    }
}
