/*
 * Defines message classes on ProtocolBase that turn their public fields into a binary buffer and
 * back, and into a comma-separated text form and back. Packing runs DefaultPack then PackMembers:
 * an optional 32-bit protocol ID, then the base members, then the class's own fields. Unpacking
 * mirrors this through DefaultUnpack and UnpackMembers and stores the final read position in
 * UnpackedIndex. DefaultToString writes any base text in braces followed by each field, and
 * DefaultParse takes that text from the front of a ref string. Field order must agree across the
 * four member methods of each class, or every later field is misread.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries one nested record, pvpbattlelog, after the base members. The field starts as a fresh
    /// instance, so DefaultToString can run on a message nobody filled in.
    /// </summary>
    public class M2A_SavePVPBattleLog : ProtocolBase
    {
        public M2C_DB_PVPBATTLELOG_DATA pvpbattlelog = new M2C_DB_PVPBATTLELOG_DATA();

        public M2A_SavePVPBattleLog()
        {
            // Setting ID here is what lets DefaultPack put this class's ProtocolID at the front of
            // the buffer when packID is true.
            ID = ProtocolID.M2A_SavePVPBattleLog;
        }
        public override void DefaultPack(bool packID)
        {
            // A new packer on each call means Data is replaced rather than appended to. The ID is
            // written before the members so that a reader with unpackID true takes it off first.
            // Sender and receiver must agree on packID and unpackID, or every field is read
            // shifted by the 32-bit ID.
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members are written before pvpbattlelog, and UnpackMembers reads them in the
            // same order, so moving either call breaks decoding.
            base.PackMembers(ref packer);
            packer.PackProtocolBase(pvpbattlelog);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // The reader starts at the beginning of UnpackData, so the ID, when present, must be
            // the first thing in the buffer.
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            // UnpackedIndex keeps where the reader stopped, so a caller can locate any bytes in
            // UnpackData that follow this message.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The returned object replaces the reference set by the field initializer.
            pvpbattlelog = Unpacker.GetProtocolBase<M2C_DB_PVPBATTLELOG_DATA>();
        }
        public override string DefaultToString()
        {
            // Base text, when not empty, is wrapped as {base}, so DefaultParse can spot it by its
            // leading brace. The nested record then follows as {record}, and for an empty base and
            // a record printing as x the result is {x},.
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            result += "{" + pvpbattlelog.ToString() + "}" + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                // The leading brace is dropped, the base parses its own part, and then everything
                // through the first "}," is skipped, with j + 2 covering both characters. When no
                // "}," follows, p stays where the base parse left it.
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // The argument is out, so pvpbattlelog is overwritten on any normal return of this
            // call, whether it reports success or not.
            if (!ParseProtocol(ref p, out pvpbattlelog))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries a single byte result after the base members.
    /// </summary>
    public class M2C_PVPBattleFinish : ProtocolBase
    {
        public byte cResult;
        public M2C_PVPBattleFinish()
        {
            ID = ProtocolID.M2C_PVPBattleFinish;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // One byte follows the base members; UnpackMembers reads it back with Get_byte at the
            // same position.
            packer.Pack_byte(cResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // The byte is printed in lowercase hex without a prefix: 10 becomes "a," and 255
            // becomes "ff,".
            result += cResult.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // A false here makes DefaultParse return false. If base text was present, the base
            // fields have already been changed by then.
            if (!ParseByte(ref p, ref cResult))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own. Packed, it is the optional ID plus whatever the base members
    /// write, and its text is only the wrapped base text, or nothing.
    /// </summary>
    public class C2M_PVPResume : ProtocolBase
    {
        public C2M_PVPResume()
        {
            ID = ProtocolID.C2M_PVPResume;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Nothing is added after the base members, so with packID true and an empty base the
            // buffer holds only the ID.
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // With an empty base this returns the empty string, which DefaultParse accepts at once
            // as success.
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            return true;
        }
    }

    /// <summary>
    /// Holds two nested records that have no initializers. Both must be assigned before
    /// DefaultToString runs, because calling ToString on a null field throws
    /// NullReferenceException.
    /// </summary>
    public class M2C_PVPResume : ProtocolBase
    {
        public M2C_SelfData playerData;
        public M2C_DB_PVPINFO_DATA pvpData;

        public M2C_PVPResume()
        {
            ID = ProtocolID.M2C_PVPResume;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // playerData is written before pvpData, and UnpackMembers reads them in that order.
            // Swapping either side alone would misread both records.
            packer.PackProtocolBase(playerData);
            packer.PackProtocolBase(pvpData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each GetProtocolBase call reads from where the previous one stopped, so pvpData
            // starts right after playerData's bytes.
            playerData = Unpacker.GetProtocolBase<M2C_SelfData>();
            pvpData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            result += "{" + playerData.ToString() + "}" + ",";
            result += "{" + pvpData.ToString() + "}" + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // Fields are parsed in pack order. If playerData parses and pvpData then fails,
            // playerData keeps its newly parsed value while the method returns false.
            if (!ParseProtocol(ref p, out playerData))
                return false;
            if (!ParseProtocol(ref p, out pvpData))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries one 32-bit index after the base members.
    /// </summary>
    public class C2M_CrystalChange : ProtocolBase
    {
        public int nIndex;
        public C2M_CrystalChange()
        {
            ID = ProtocolID.C2M_CrystalChange;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Pack_int32 pairs with Get_int32 in UnpackMembers. Changing the width on one side
            // only shifts every byte after it.
            packer.Pack_int32(nIndex);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nIndex = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // Hex of an int uses two's complement: nIndex = 255 gives "ff," and nIndex = -1 gives
            // "ffffffff,".
            result += nIndex.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // ParseInt writes into nIndex through ref. On failure nIndex may or may not have
            // changed, depending on ParseInt, and the method returns false.
            if (!ParseInt(ref p, ref nIndex))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries one nested record named PlayerData. It has no initializer, so it must be set before
    /// DefaultToString, which calls ToString on it.
    /// </summary>
    public class M2C_CrystalChange : ProtocolBase
    {
        public M2C_SelfData PlayerData;
        public M2C_CrystalChange()
        {
            ID = ProtocolID.M2C_CrystalChange;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The record is packed right after the base members; UnpackMembers reads it back as
            // M2C_SelfData at that position.
            packer.PackProtocolBase(PlayerData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            PlayerData = Unpacker.GetProtocolBase<M2C_SelfData>();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // The nested text is wrapped in braces with a trailing comma, in the same form that
            // ParseProtocol is handed in DefaultParse.
            result += "{" + PlayerData.ToString() + "}" + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            if (!ParseProtocol(ref p, out PlayerData))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Client request to make a weapon. The wire order is two 8-byte ids, then two byte fields of 2 bytes each,
    /// for a body of 20 bytes after the base members.
    /// </summary>
    public class C2M_MakeWeapon : ProtocolBase
    {
        /// <summary>
        /// The two 64-bit ids are packed first, lAdventurerID before lItemID.
        /// </summary>
        public long lAdventurerID;
        public long lItemID;
        /// <summary>
        /// The two byte fields follow the ids, cType before cPayType.
        /// </summary>
        public byte cType;
        public byte cPayType;
        public C2M_MakeWeapon()
        {
            ID = ProtocolID.C2M_MakeWeapon;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Write order is lAdventurerID, lItemID, cType, cPayType. UnpackMembers and
            // DefaultParse follow the same sequence, so a new field must go at the same position
            // in all of them.
            packer.Pack_int64(lAdventurerID);
            packer.Pack_int64(lItemID);
            packer.Pack_byte(cType);
            packer.Pack_byte(cPayType);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads mirror PackMembers type for type: two Get_int64 calls, then two Get_byte
            // calls.
            lAdventurerID = Unpacker.Get_int64();
            lItemID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            cPayType = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // For example, lAdventurerID = 4096, lItemID = 255, cType = 1 and cPayType = 0 with an
            // empty base give "1000,ff,1,0,".
            result += lAdventurerID.ToString("x") + ",";
            result += lItemID.ToString("x") + ",";
            result += cType.ToString("x") + ",";
            result += cPayType.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }

            // The four Parse calls run in pack order on the same ref string. The first one that
            // returns false ends the method, and the fields before it keep their new values.
            if (!ParseLong(ref p, ref lAdventurerID))
                return false;
            if (!ParseLong(ref p, ref lItemID))
                return false;
            if (!ParseByte(ref p, ref cType))
                return false;
            if (!ParseByte(ref p, ref cPayType))
                return false;
            return true;
        }
    }

    /// <summary>
    /// playerData has no initializer and must be set before DefaultToString. dbItemData and pAdd
    /// start as an empty array and an empty string, so an unfilled message still has values to pack
    /// and print.
    /// </summary>
    public class M2C_MakeWeapon : ProtocolBase
    {
        public M2C_SelfData playerData;
        public DB_ITEM_DATA[] dbItemData = new DB_ITEM_DATA[0];
        public string pAdd = string.Empty;
        public M2C_MakeWeapon()
        {
            ID = ProtocolID.M2C_MakeWeapon;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(playerData);
            // The array is packed after playerData and before the string, and read back in that
            // order by GetArray_ProtocolBase and Get_string.
            packer.PackArray(dbItemData);
            packer.Pack_string(pAdd);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            playerData = Unpacker.GetProtocolBase<M2C_SelfData>();
            // The returned array replaces the empty one from the field initializer.
            dbItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            pAdd = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            result += "{" + playerData.ToString() + "}" + ",";
            // ArrayToString supplies the array's own text, and this line adds only the trailing
            // comma. pAdd is then appended as it is, followed by a comma.
            result += ArrayToString(dbItemData) + ",";
            result += pAdd + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }

            if (!ParseProtocol(ref p, out playerData))
                return false;
            // ParseArray assigns dbItemData through out, so the initializer's empty array is
            // replaced on any normal return.
            if (!ParseArray(ref p, out dbItemData))
                return false;
            if (!ParseString(ref p, ref pAdd))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries one nested achievement record with no initializer. It must be assigned before
    /// DefaultToString calls ToString on it.
    /// </summary>
    public class M2C_UpdatePlayerAcheivement : ProtocolBase
    {
        public DB_ACHEIVEMENT_DATA acheivementData;
        public M2C_UpdatePlayerAcheivement()
        {
            ID = ProtocolID.M2C_UpdatePlayerAcheivement;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Only the base members and this record go into the buffer.
            packer.PackProtocolBase(acheivementData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            acheivementData = Unpacker.GetProtocolBase<DB_ACHEIVEMENT_DATA>();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // Wrapped in braces like every nested record in this file, so the text matches what
            // ParseProtocol is handed below.
            result += "{" + acheivementData.ToString() + "}" + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            if (!ParseProtocol(ref p, out acheivementData))
                return false;
            return true;
        }
    }

	/// <summary>
	/// Carries an unsigned 32-bit type followed by a 64-bit hero id.
	/// </summary>
	public class C2M_QuickMallUse : ProtocolBase
    {
        public uint uMallType;
        public long lTargetHeroID;

        public C2M_QuickMallUse()
        {
            ID = ProtocolID.C2M_QuickMallUse;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The uint is written before the long; UnpackMembers reads Get_uint32 then Get_int64
            // to match.
            packer.Pack_uint32(uMallType);
            packer.Pack_int64(lTargetHeroID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uMallType =  Unpacker.Get_uint32();
            lTargetHeroID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // uMallType = 2 and lTargetHeroID = 10 print as "2,a,".
            result += uMallType.ToString("x") + ",";
            result += lTargetHeroID.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // ParseUInt pairs with the uint field. If it fails, lTargetHeroID is not parsed and
            // the method returns false.
            if (!ParseUInt(ref p, ref uMallType))
                return false;
            if (!ParseLong(ref p, ref lTargetHeroID))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries only uMallType, in the same position as the first field of C2M_QuickMallUse but
    /// without the hero id.
    /// </summary>
    public class M2C_QuickMallUse : ProtocolBase
    {
        public uint uMallType;

        public M2C_QuickMallUse()
        {
            ID = ProtocolID.M2C_QuickMallUse;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // A single uint after the base members; UnpackMembers reads one Get_uint32 back.
            packer.Pack_uint32(uMallType);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uMallType =  Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // uMallType prints in lowercase hex, so 16 becomes "10,".
            result += uMallType.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            if (!ParseUInt(ref p, ref uMallType))
                return false;
            return true;
        }
    }

    public class C2M_ItemReinforce : ProtocolBase
    {
        /// <summary>
        /// Values 0 to 2 fit in the byte cPayType. The field is a plain byte, so moving between it
        /// and PayType needs an explicit cast either way, and this class does not reject values
        /// above 2.
        /// </summary>
        public enum PayType
        {
            FantasyMoney=0,
            Credit=1,
            Item=2,
        };
        public byte cPayType;
        /// <summary>
        /// Pack order is cPayType first, then lItemUniqID.
        /// </summary>
        public long lItemUniqID;
        public C2M_ItemReinforce()
        {
            ID = ProtocolID.C2M_ItemReinforce;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The byte is written before the 64-bit id, the reverse of the order of
            // C2M_MakeWeapon, which puts its ids first.
            packer.Pack_byte(cPayType);
            packer.Pack_int64(lItemUniqID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
           
            // The read order must match PackMembers: a byte (2 bytes on the wire), then eight bytes.
            cPayType =  Unpacker.Get_byte();
            lItemUniqID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // cPayType = 2 and lItemUniqID = 255 print as "2,ff,".
            result += cPayType.ToString("x") + ",";
            result += lItemUniqID.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }

            // Parsing follows the pack order, byte first. A failure on the byte leaves lItemUniqID
            // untouched.
            if (!ParseByte(ref p, ref cPayType))
                return false;
            if (!ParseLong(ref p, ref lItemUniqID))
                return false;
            return true;
        }
    }

    /// <summary>
    /// dbItemData has no initializer and must be set before DefaultToString. It is followed by a
    /// cost id, a success flag and two remaining totals.
    /// </summary>
    public class M2C_ItemReinforce : ProtocolBase
    {
        public DB_ITEM_DATA dbItemData;
        public long lCostItemUniqueID;
        public bool bSuccess;
        public long lRemainedMoney;
        public long lRemainedPoint;
        public M2C_ItemReinforce()
        {
            ID = ProtocolID.M2C_ItemReinforce;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(dbItemData);
            packer.Pack_int64(lCostItemUniqueID);
            // The boolean sits between two int64 fields, and UnpackMembers reads Get_boolean at
            // the same position. Changing its encoding on one side shifts lRemainedMoney and
            // lRemainedPoint.
            packer.Pack_boolean(bSuccess);
            packer.Pack_int64(lRemainedMoney);
            packer.Pack_int64(lRemainedPoint);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // The nested item is read first, so the scalar fields start right after its bytes.
            dbItemData =  Unpacker.GetProtocolBase<DB_ITEM_DATA>();
            lCostItemUniqueID = Unpacker.Get_int64();
            bSuccess = Unpacker.Get_boolean();
            lRemainedMoney = Unpacker.Get_int64();
            lRemainedPoint = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            result += "{" + dbItemData.ToString() + "}" + ",";
            result += lCostItemUniqueID.ToString("x") + ",";
            // bSuccess prints as "1" or "0" rather than bool.ToString()'s "True" or "False". For
            // example, a success with lRemainedMoney = 1000 contributes "1,3e8," here and on the
            // next line.
            result += (bSuccess ? "1" : "0") + ",";
            result += lRemainedMoney.ToString("x") + ",";
            result += lRemainedPoint.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // The five fields are parsed in pack order. The first false ends the method, and the
            // fields before it keep their new values.
            if (!ParseProtocol(ref p, out dbItemData))
                return false;
            if (!ParseLong(ref p, ref lCostItemUniqueID))
                return false;
            if (!ParseBool(ref p, ref bSuccess))
                return false;
            if (!ParseLong(ref p, ref lRemainedMoney))
                return false;
            if (!ParseLong(ref p, ref lRemainedPoint))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own; packed, it is the optional ID plus the base members.
    /// </summary>
    public class C2M_GetLoginReward : ProtocolBase
    {
        public C2M_GetLoginReward()
        {
            ID = ProtocolID.C2M_GetLoginReward;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // Returns only the wrapped base text, or the empty string when the base writes
            // nothing.
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // Only base text can be consumed here; anything after the first "}," stays in p for
            // the caller.
            return true;
        }
    }

    /// <summary>
    /// Carries a 32-bit id followed by a string, and sCardno starts empty so an unfilled message
    /// still packs and prints.
    /// </summary>
    public class C2M_GetEventVItem : ProtocolBase
    {
        public int nEvendID;
        public string sCardno = string.Empty;
        public C2M_GetEventVItem()
        {
            ID = ProtocolID.C2M_GetEventVItem;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The int is written before the string; UnpackMembers reads Get_int32 then Get_string
            // in the same order.
            packer.Pack_int32(nEvendID);
            packer.Pack_string(sCardno);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            this.UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nEvendID = Unpacker.Get_int32();
            sCardno = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "}" + ",";
            // nEvendID = 26 and sCardno = "abc" give "1a,abc,". The string is appended as it is,
            // followed by a comma.
            result += nEvendID.ToString("x") + ",";
            result += sCardno + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int j = p.IndexOf("}" + ",");
                if (j >= 0)
                    p = p.Substring(j + 2);
            }
            // The int is parsed before the string. If ParseInt fails, sCardno keeps its earlier
            // value and the method returns false.
            if (!ParseInt(ref p, ref nEvendID))
                return false;
            if (!ParseString(ref p, ref sCardno))
                return false;
            return true;
        }
    }
}
