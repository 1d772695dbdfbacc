using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// One adventurer book entry: the best level, rank and feeling ever reached with that
    /// adventurer, and which of its bonuses are done.
    /// </summary>
    public class M2C_DB_ADVENTURERBOOK_DATA : ProtocolBase
    {
        /// <summary>
        /// Key of the entry in PlayerParams.m_AdventurerBookList and the _BOOKDATA_ row.
        /// </summary>
        public uint uBookID;
        public byte cMaxLevel;
        public byte cMaxRank;
        public int nMaxFeeling;
        /// <summary>
        /// One bit per unlocked relationship; 0 means none.
        /// </summary>
        public uint uRelationship;
        /// <summary>
        /// 1 once the book bonus has been taken.
        /// </summary>
        public byte cComplete;
        /// <summary>
        /// 1 once the peculiarity has been obtained.
        /// </summary>
        public byte cGetPecu;

        public M2C_DB_ADVENTURERBOOK_DATA()
        {
            ID = ProtocolID.M2C_DB_ADVENTURERBOOK_DATA;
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
            packer.Pack_uint32(uBookID);
            packer.Pack_byte(cMaxLevel);
            packer.Pack_byte(cMaxRank);
            packer.Pack_int32(nMaxFeeling);
            packer.Pack_uint32(uRelationship);
            packer.Pack_byte(cComplete);
            packer.Pack_byte(cGetPecu);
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
            uBookID = Unpacker.Get_uint32();
            cMaxLevel = Unpacker.Get_byte();
            cMaxRank = Unpacker.Get_byte();
            nMaxFeeling = Unpacker.Get_int32();
            uRelationship = Unpacker.Get_uint32();
            cComplete = Unpacker.Get_byte();
            cGetPecu = Unpacker.Get_byte();
        }
    }
}
