/*
 * Defines message classes that turn a fixed list of public fields into a binary buffer and back,
 * and into a comma-separated hex text form and back. Each class sets its ID in the constructor.
 * DefaultPack makes a new BinaryPacker, writes the ID as a U32 only when asked, then calls
 * PackMembers, which writes the base fields and then the class's own fields in order.
 * DefaultUnpack, UnpackMembers and DefaultParse read in that same order. M2A_SaveActivityLog
 * embeds a whole M2C_ACTIVITYLOG_DATA as its only own field.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries five one-byte switch values and one Int64 value. PackMembers and DefaultToString fix
    /// the binary order and the text order of these fields. UnpackMembers and DefaultParse must
    /// walk the same order, or every later value lands in the wrong field.
    /// </summary>
    public class M2C_GetSwitch : ProtocolBase
    {
        public byte cIOSVitemSwitch;
        public byte cTeamBossSwitch;
        public byte cExploreSwitch;
        public byte cPVPSwitch;
        public byte cItemSwitch;
        /// <summary>
        /// Signed 64-bit, so DefaultToString writes a negative value as two's-complement hex. For
        /// example, -1 becomes ffffffffffffffff, not -1.
        /// </summary>
        public Int64 lAwardResetTime;

        public M2C_GetSwitch()
        {
            // This is the ID that DefaultPack writes first when packID is true. DefaultUnpack with
            // unpackID true overwrites it with whatever U32 the buffer starts with, and it does
            // not check that this matches.
            ID = ProtocolID.M2C_GetSwitch;
        }
        public override void DefaultPack(bool packID)
        {
            // A new packer is made on every call, so Data holds only this pack and no bytes from
            // an earlier one.
            BinaryPacker packer = new BinaryPacker();
            // When packID is false the ID is left out and the buffer holds the body only. The
            // reader must then call DefaultUnpack with unpackID false, or the first field bytes
            // would be read as the ID.
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // Data is assigned only after every field has been written, so it is replaced all at
            // once.
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The base fields are written first, and UnpackMembers reads them first as well.
            // Reordering either side shifts every field after them.
            base.PackMembers(ref packer);
            // The switches go out one byte each, in declaration order. A new field has to be added
            // at the same position here, in UnpackMembers, in DefaultToString and in DefaultParse.
            packer.Pack_byte(cIOSVitemSwitch);
            packer.Pack_byte(cTeamBossSwitch);
            packer.Pack_byte(cExploreSwitch);
            packer.Pack_byte(cPVPSwitch);
            packer.Pack_byte(cItemSwitch);
            packer.Pack_int64(lAwardResetTime);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // Reading starts at the beginning of UnpackData. The buffer must therefore begin at
            // this message, or at its ID when unpackID is true.
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Saves the read position after the last field. This tells the caller how much of
            // UnpackData this message used; any bytes after it are left unread.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads in the same order and with the same widths as PackMembers: five bytes, then
            // the Int64.
            cIOSVitemSwitch = Unpacker.Get_byte();
            cTeamBossSwitch = Unpacker.Get_byte();
            cExploreSwitch = Unpacker.Get_byte();
            cPVPSwitch = Unpacker.Get_byte();
            cItemSwitch = Unpacker.Get_byte();
            lAwardResetTime = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string strRet;
            // A non-empty base text is wrapped as {base}, so DefaultParse can spot it by the
            // leading brace. An empty base text adds nothing, not even braces.
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Each value is written in lowercase hex with no 0x prefix and ends with a comma, so
            // the whole string also ends with a comma. For example, cPVPSwitch 26 gives 1a.
            strRet += cIOSVitemSwitch.ToString("x") + ",";
            strRet += cTeamBossSwitch.ToString("x") + ",";
            strRet += cExploreSwitch.ToString("x") + ",";
            strRet += cPVPSwitch.ToString("x") + ",";
            strRet += cItemSwitch.ToString("x") + ",";
            strRet += lAwardResetTime.ToString("x") + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input counts as success and leaves every field as it was.
            if (p == string.Empty)
            {
                return true;
            }
            // Only a leading brace means a base part is present. Without one, parsing begins
            // directly at the first own field.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                // Moves p to just past the first }, in the text that base.DefaultParse left
                // behind. If there is none, p stays where the base parse stopped.
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // Fields are taken from p in the order DefaultToString wrote them. The first Parse
                // call that fails returns false, so later fields are not tried, and earlier fields
                // keep whatever their calls stored.
                if (!ProtocolBase.ParseByte(ref p, ref cIOSVitemSwitch)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cTeamBossSwitch)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cExploreSwitch)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cPVPSwitch)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cItemSwitch)) return false;
            }
            {
                // ParseLong is paired with the Int64 field. Because ref arguments must match their
                // type exactly, passing this field to the Int32 or byte helper would not compile.
                if (!ProtocolBase.ParseLong(ref p, ref lAwardResetTime)) return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Six fields of mixed width. M2A_SaveActivityLog embeds this class whole, so a layout change
    /// here also changes that message's layout.
    /// </summary>
    public class M2C_ACTIVITYLOG_DATA : ProtocolBase
    {
        public Int64 lPlayerID;
        public Int32 nActivityID;
        public byte cType;
        public Int32 nBattleID;
        public byte cScore;
        public Int64 lUpdateTime;

        public M2C_ACTIVITYLOG_DATA()
        {
            ID = ProtocolID.M2C_ACTIVITYLOG_DATA;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The widths run 64, 32, 8, 32, 8 and 64 bits. UnpackMembers must read the same widths
            // in the same order, or every later value shifts.
            packer.Pack_int64(lPlayerID);
            packer.Pack_int32(nActivityID);
            packer.Pack_byte(cType);
            packer.Pack_int32(nBattleID);
            packer.Pack_byte(cScore);
            packer.Pack_int64(lUpdateTime);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Mirrors PackMembers field for field. The two one-byte fields sit between the wider
            // ones, so a single byte read in the wrong place misaligns everything after it.
            lPlayerID = Unpacker.Get_int64();
            nActivityID = Unpacker.Get_int32();
            cType = Unpacker.Get_byte();
            nBattleID = Unpacker.Get_int32();
            cScore = Unpacker.Get_byte();
            lUpdateTime = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Example: lPlayerID 255, nActivityID 3, cType 1, nBattleID 0, cScore 100 and
            // lUpdateTime 16 give ff,3,1,0,64,10, after any braced base part.
            strRet += lPlayerID.ToString("x") + ",";
            strRet += nActivityID.ToString("x") + ",";
            strRet += cType.ToString("x") + ",";
            strRet += nBattleID.ToString("x") + ",";
            strRet += cScore.ToString("x") + ",";
            strRet += lUpdateTime.ToString("x") + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // Each Parse helper matches its field's type: ParseLong for Int64, ParseInt for
                // Int32 and ParseByte for byte. The ref parameters make a type mismatch a compile
                // error.
                if (!ProtocolBase.ParseLong(ref p, ref lPlayerID)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nActivityID)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cType)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nBattleID)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cScore)) return false;
            }
            {
                if (!ProtocolBase.ParseLong(ref p, ref lUpdateTime)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Holds one M2C_ACTIVITYLOG_DATA as its only own field and reuses that class's binary and text
    /// code for it.
    /// </summary>
    public class M2A_SaveActivityLog:ProtocolBase
    {
        /// <summary>
        /// Must be assigned before DefaultToString runs. That method calls actiLogData.ToString()
        /// directly, which throws NullReferenceException when the field is null.
        /// </summary>
        public M2C_ACTIVITYLOG_DATA actiLogData;

        public M2A_SaveActivityLog()
        {
            ID = ProtocolID.M2A_SaveActivityLog;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The embedded record is packed with the flag false, and UnpackMembers reads it back
            // with false too. The two flags must agree, or the reader would step through the
            // stream differently from the writer.
            packer.PackProtocolBase(actiLogData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces actiLogData with the instance that GetProtocolBase returns for
            // M2C_ACTIVITYLOG_DATA, rather than filling the existing object.
            actiLogData=Unpacker.GetProtocolBase< M2C_ACTIVITYLOG_DATA>(false);
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // The embedded text is wrapped in its own braces and followed by a comma, so it forms
            // one brace-delimited item after any base part.
            strRet += "{" + actiLogData.ToString() + "},";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }
            {
                // ParseProtocol fills actiLogData through an out parameter, so the field is always
                // reassigned, even when the call returns false.
                if (!ParseProtocol<M2C_ACTIVITYLOG_DATA>(ref p, out actiLogData)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fourteen own fields: an unsigned id, a name string, a type byte, three Int64 times, six
    /// UInt32 amounts, a rank byte and a description string.
    /// </summary>
    public class DB_ACTIVITYAWARD_DATA : ProtocolBase
    {
        public UInt32 uID;
        /// <summary>
        /// Starts as String.Empty, while pDescription starts as null. In DefaultToString, string
        /// concatenation treats a null string as empty, so both give nothing before their comma.
        /// </summary>
        public string pActivityAwardName = String.Empty;
        public byte cType;
        public Int64 lRegTime;
        public Int64 lStartTime;
        public Int64 lExpireTime;
        public UInt32 uReputation;
        public UInt32 uCrystal;
        public UInt32 uEnergy;
        public UInt32 uExp;
        public UInt32 uPoint;
        public UInt32 uCard;
        public byte cRank;
        public string pDescription;

        public DB_ACTIVITYAWARD_DATA()
        {
            ID = ProtocolID.DB_ACTIVITYAWARD_DATA;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // All fourteen values follow the base fields in this exact order. UnpackMembers,
            // DefaultToString and DefaultParse all walk the same sequence.
            packer.Pack_uint32(uID);
            packer.Pack_string(pActivityAwardName);
            packer.Pack_byte(cType);
            packer.Pack_int64(lRegTime);
            packer.Pack_int64(lStartTime);
            packer.Pack_int64(lExpireTime);
            packer.Pack_uint32(uReputation);
            packer.Pack_uint32(uCrystal);
            packer.Pack_uint32(uEnergy);
            packer.Pack_uint32(uExp);
            packer.Pack_uint32(uPoint);
            packer.Pack_uint32(uCard);
            packer.Pack_byte(cRank);
            // The description is the last field, so nothing after it in this message depends on
            // its encoded size.
            packer.Pack_string(pDescription);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Both strings are read with Get_string at the same positions where Pack_string wrote
            // them: second and last.
            uID = Unpacker.Get_uint32();
            pActivityAwardName = Unpacker.Get_string();
            cType = Unpacker.Get_byte();
            lRegTime = Unpacker.Get_int64();
            lStartTime = Unpacker.Get_int64();
            lExpireTime = Unpacker.Get_int64();
            uReputation = Unpacker.Get_uint32();
            uCrystal = Unpacker.Get_uint32();
            uEnergy = Unpacker.Get_uint32();
            uExp = Unpacker.Get_uint32();
            uPoint = Unpacker.Get_uint32();
            uCard = Unpacker.Get_uint32();
            cRank = Unpacker.Get_byte();
            pDescription = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Numbers are written as hex, but both strings are appended unchanged. For example,
            // uID 10 and name Gift start the text with a,Gift,.
            strRet += uID.ToString("x") + ",";
            strRet += pActivityAwardName + ",";
            strRet += cType.ToString("x") + ",";
            strRet += lRegTime.ToString("x") + ",";
            strRet += lStartTime.ToString("x") + ",";
            strRet += lExpireTime.ToString("x") + ",";
            strRet += uReputation.ToString("x") + ",";
            strRet += uCrystal.ToString("x") + ",";
            strRet += uEnergy.ToString("x") + ",";
            strRet += uExp.ToString("x") + ",";
            strRet += uPoint.ToString("x") + ",";
            strRet += uCard.ToString("x") + ",";
            strRet += cRank.ToString("x") + ",";
            strRet += pDescription + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // Six ParseUInt calls match the UInt32 fields, and ParseString handles the two
                // text fields at positions two and fourteen.
                if (!ProtocolBase.ParseUInt(ref p, ref uID)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pActivityAwardName)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cType)) return false;
            }
            {
                // The three Int64 times go through ParseLong. DefaultToString writes a negative
                // time as sixteen hex digits.
                if (!ProtocolBase.ParseLong(ref p, ref lRegTime)) return false;
            }
            {
                if (!ProtocolBase.ParseLong(ref p, ref lStartTime)) return false;
            }
            {
                if (!ProtocolBase.ParseLong(ref p, ref lExpireTime)) return false;
            }
            {
                if (!ProtocolBase.ParseUInt(ref p, ref uReputation)) return false;
            }
            {
                if (!ProtocolBase.ParseUInt(ref p, ref uCrystal)) return false;
            }
            {
                if (!ProtocolBase.ParseUInt(ref p, ref uEnergy)) return false;
            }
            {
                if (!ProtocolBase.ParseUInt(ref p, ref uExp)) return false;
            }
            {
                if (!ProtocolBase.ParseUInt(ref p, ref uPoint)) return false;
            }
            {
                if (!ProtocolBase.ParseUInt(ref p, ref uCard)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref cRank)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pDescription)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The only own field is lLoginID, so the body is the base fields followed by one Int64.
    /// </summary>
    public class M2A_GetActivityAward:ProtocolBase
    {
        public Int64 lLoginID;

        public M2A_GetActivityAward()
        {
            ID = ProtocolID.M2A_GetActivityAward;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lLoginID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lLoginID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Example: lLoginID 4096 gives 1000, which is 4096 in hex, after any braced base part.
            strRet += lLoginID.ToString("x") + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // This is the only own field, so a failure here is the only failure this class
                // adds beyond the base parse.
                if (!ProtocolBase.ParseLong(ref p, ref lLoginID)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The only own field is one string, pInvite.
    /// </summary>
    public class C2M_SendInviteCode : ProtocolBase
    {
        /// <summary>
        /// Has no initializer, so it is null until it is assigned, unpacked or parsed.
        /// </summary>
        public string pInvite;

        public C2M_SendInviteCode()
        {
            ID = ProtocolID.C2M_SendInviteCode;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pInvite);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pInvite = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // A null or empty pInvite gives just a comma, so the text form cannot tell the two
            // apart.
            strRet += pInvite + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // ParseString reads back the single text field that DefaultToString wrote.
                if (!ProtocolBase.ParseString(ref p, ref pInvite)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Pairs a success flag with a message string.
    /// </summary>
    public class M2C_SendInviteCode : ProtocolBase
    {
        public bool IsSuccess;
        public string pMsg;

        public M2C_SendInviteCode()
        {
            ID = ProtocolID.M2C_SendInviteCode;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The bool is written with Pack_boolean and read with Get_boolean, a separate pair of
            // calls from the byte ones.
            packer.Pack_boolean(IsSuccess);
            packer.Pack_string(pMsg);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            IsSuccess = Unpacker.Get_boolean();
            pMsg = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // The text form uses 1 for true and 0 for false instead of hex digits. ParseBool reads
            // the field back at this position.
            strRet += IsSuccess == true ? "1," : "0,";
            strRet += pMsg + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // The bool comes first and the string second, matching the order in
                // DefaultToString.
                if (!ProtocolBase.ParseBool(ref p, ref IsSuccess)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pMsg)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// One Int64 followed by two strings, pInvite and pInvitee.
    /// </summary>
    public class M2A_SendInviteCode : ProtocolBase
    {
        public Int64 lLoingID;
        public string pInvite;
        public string pInvitee;

        public M2A_SendInviteCode()
        {
            ID = ProtocolID.M2A_SendInviteCode;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The two strings sit next to each other and share a type. Swapping them on only one
            // side would silently swap their values, with no error from the compiler or at run
            // time.
            packer.Pack_int64(lLoingID);
            packer.Pack_string(pInvite);
            packer.Pack_string(pInvitee);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the Int64 first, then pInvite, then pInvitee, the order PackMembers wrote
            // them.
            lLoingID = Unpacker.Get_int64();
            pInvite = Unpacker.Get_string();
            pInvitee = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Example: lLoingID 1, pInvite AB and pInvitee CD give 1,AB,CD,.
            strRet += lLoingID.ToString("x") + ",";
            strRet += pInvite + ",";
            strRet += pInvitee + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // ParseLong for the id, then ParseString twice, in the order the strings were
                // written.
                if (!ProtocolBase.ParseLong(ref p, ref lLoingID)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pInvite)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pInvitee)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Starts with an Int64 like M2A_SendInviteCode, but a bool comes next, so the two bodies have
    /// different layouts and cannot be read as each other.
    /// </summary>
    public class A2M_SendInviteCode : ProtocolBase
    {
        public Int64 lLoginID;
        public bool IsSuccess;
        public string pInvite;
        public string pMsg;

        public A2M_SendInviteCode()
        {
            ID = ProtocolID.A2M_SendInviteCode;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order is the Int64, the bool, then two strings. UnpackMembers and DefaultParse
            // both follow it.
            packer.Pack_int64(lLoginID);
            packer.Pack_boolean(IsSuccess);
            packer.Pack_string(pInvite);
            packer.Pack_string(pMsg);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lLoginID = Unpacker.Get_int64();
            IsSuccess = Unpacker.Get_boolean();
            pInvite = Unpacker.Get_string();
            pMsg = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            strRet += lLoginID.ToString("x") + ",";
            // Example: lLoginID 26, IsSuccess true, pInvite AB and pMsg ok give 1a,1,AB,ok,.
            strRet += IsSuccess == true ? "1," : "0,";
            strRet += pInvite + ",";
            strRet += pMsg + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                if (!ProtocolBase.ParseLong(ref p, ref lLoginID)) return false;
            }
            {
                // ParseBool reads the 1 or 0 that DefaultToString wrote for IsSuccess.
                if (!ProtocolBase.ParseBool(ref p, ref IsSuccess)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pInvite)) return false;
            }
            {
                if (!ProtocolBase.ParseString(ref p, ref pMsg)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// One Int64, one UInt32 and five Int32 values.
    /// </summary>
    public class M2A_DecPointsLog : ProtocolBase
    {
        public Int64 lLoginID;
        public UInt32 uMallID;
        /// <summary>
        /// The five point values are signed Int32, so they can be negative. For example, -5 is
        /// written as the eight hex digits fffffffb.
        /// </summary>
        public Int32 nCostPoint;
        public Int32 nPayPoint;
        public Int32 nPayFreePoint;
        public Int32 nRemainPoint;
        public Int32 nRemainFreePoint;

        public M2A_DecPointsLog()
        {
            ID = ProtocolID.M2A_DecPointsLog;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lLoginID);
            // uMallID is packed unsigned and the five point values signed. UnpackMembers reads
            // each one back with the matching signedness and width.
            packer.Pack_uint32(uMallID);
            packer.Pack_int32(nCostPoint);
            packer.Pack_int32(nPayPoint);
            packer.Pack_int32(nPayFreePoint);
            packer.Pack_int32(nRemainPoint);
            packer.Pack_int32(nRemainFreePoint);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lLoginID = Unpacker.Get_int64();
            uMallID = Unpacker.Get_uint32();
            nCostPoint = Unpacker.Get_int32();
            nPayPoint = Unpacker.Get_int32();
            nPayFreePoint = Unpacker.Get_int32();
            nRemainPoint = Unpacker.Get_int32();
            nRemainFreePoint = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            strRet += lLoginID.ToString("x") + ",";
            strRet += uMallID.ToString("x") + ",";
            // Example: nCostPoint 100 and nPayPoint 60 give 64,3c, in this part of the text.
            strRet += nCostPoint.ToString("x") + ",";
            strRet += nPayPoint.ToString("x") + ",";
            strRet += nPayFreePoint.ToString("x") + ",";
            strRet += nRemainPoint.ToString("x") + ",";
            strRet += nRemainFreePoint.ToString("x") + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                if (!ProtocolBase.ParseLong(ref p, ref lLoginID)) return false;
            }
            {
                // ParseUInt is used for the unsigned uMallID and ParseInt for the five signed
                // values, matching the ref field types.
                if (!ProtocolBase.ParseUInt(ref p, ref uMallID)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nCostPoint)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nPayPoint)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nPayFreePoint)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nRemainPoint)) return false;
            }
            {
                if (!ProtocolBase.ParseInt(ref p, ref nRemainFreePoint)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Two bytes followed by one int.
    /// </summary>
    public class M2A_OnlineCount : ProtocolBase
    {
        public byte cSetID;
        public byte csubSetID;
        /// <summary>
        /// Declared as int, which is the same type as Int32, so Pack_int32, Get_int32 and ParseInt
        /// all fit it.
        /// </summary>
        public int nCount;

        public M2A_OnlineCount()
        {
            ID = ProtocolID.M2A_OnlineCount;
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
            // The two bytes go first, then the Int32. UnpackMembers reads the same three values in
            // the same order.
            packer.Pack_byte(cSetID);
            packer.Pack_byte(csubSetID);
            packer.Pack_int32(nCount);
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
            cSetID = Unpacker.Get_byte();
            csubSetID = Unpacker.Get_byte();
            nCount = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Example: cSetID 2, csubSetID 0 and nCount 300 give 2,0,12c,.
            strRet += cSetID.ToString("x") + ",";
            strRet += csubSetID.ToString("x") + ",";
            strRet += nCount.ToString("x") + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                if (!ProtocolBase.ParseByte(ref p, ref cSetID)) return false;
            }
            {
                if (!ProtocolBase.ParseByte(ref p, ref csubSetID)) return false;
            }
            {
                // ParseInt matches the int field nCount and is the last step before success.
                if (!ProtocolBase.ParseInt(ref p, ref nCount)) return false;
            }

            return true;
        }
    }

    /// <summary>
    /// One byte followed by one Int64. Nothing in this class checks cType or links the meaning of
    /// lParam to it.
    /// </summary>
    public class M2A_TempUpdateData : ProtocolBase
    {
        public byte cType;
        public Int64 lParam;

        public M2A_TempUpdateData()
        {
            ID = ProtocolID.M2A_TempUpdateData;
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
            // The byte goes out before the Int64, and UnpackMembers reads them back in that order.
            packer.Pack_byte(cType);
            packer.Pack_int64(lParam);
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
            cType = Unpacker.Get_byte();
            lParam = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string strRet;
            if ((strRet = base.DefaultToString()) != string.Empty)
            {
                strRet = "{" + strRet + "}" + ",";
            }
            // Example: cType 1 and lParam -1 give 1,ffffffffffffffff,.
            strRet += cType.ToString("x") + ",";
            strRet += lParam.ToString("x") + ",";
            return strRet;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int Index;
                Index = p.IndexOf("},");
                if (Index >= 0)
                    p = p.Substring(Index + 2);
            }

            {
                // ParseByte and then ParseLong, matching the order and types written by
                // DefaultToString.
                if (!ProtocolBase.ParseByte(ref p, ref cType)) return false;
            }
            {
                if (!ProtocolBase.ParseLong(ref p, ref lParam)) return false;
            }

            return true;
        }
    }
}
