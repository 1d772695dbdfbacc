/*
 * Declares twelve serializable messages, each with a ProtocolID set in its constructor.
 * DefaultPack and DefaultUnpack move fields to and from bytes, and DefaultToString and
 * DefaultParse move them to and from comma-separated text. Every one of these walks the base
 * members first and then the class's own fields in a single fixed sequence. The byte and text
 * forms stay consistent only while all four methods of a class list their fields identically. The
 * A2M and M2A classes add a login_id that the C2M and M2C classes lack, and the replies carry
 * M2C_DB_TEAMBOSS data either as a single record or as an array.
 */
using System;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    ///<summary>
    ///查询GuildBoss详细信息
    ///</summary>
    public class C2M_GetBoss : ProtocolBase
    {
        /// <summary>
        /// This is the only payload field, so after the base members the body is a single int64.
        /// </summary>
        public long lGuildID;

        /// <summary>
        /// The constructor fixes ID, which DefaultPack writes first when packID is true;
        /// DefaultUnpack overwrites it from the stream when unpackID is true.
        /// </summary>
        public C2M_GetBoss()
        {
            ID = ProtocolID.C2M_GetBoss;
        }
        /// <summary>
        /// Each call builds a new packer and assigns the finished buffer to Data, so repeated calls
        /// replace Data rather than appending to it.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);packer.Pack_int64(lGuildID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            // Stores the unpacker's position after the last field, telling the caller how far into
            // UnpackData this message reached.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            // A negative id is printed in two's-complement hex, so -1 becomes "ffffffffffffffff,",
            // while 255 becomes "ff,".
            ret += lGuildID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            // A leading brace marks the base section that DefaultToString emits only when the base
            // text is non-empty; without it, parsing starts directly at lGuildID.
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref lGuildID)) return false;
            return true;
        }
    }

    /// <summary>
    /// This class has the same shape as C2M_GetBoss with a login_id added in front; packing,
    /// unpacking, text output and parsing all put login_id first.
    /// </summary>
    public class M2A_GetBoss : ProtocolBase
    {
        public long login_id;
        public long lGuildID;

        public M2A_GetBoss()
        {
            ID = ProtocolID.M2A_GetBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // This order defines the wire layout. Both ids are int64, so swapping these two calls
            // without swapping the unpack side would silently exchange the values on receipt
            // instead of raising an error.
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.Pack_int64(lGuildID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            // For example, login_id 16 and lGuildID 255 give "10,ff," after any base section.
            ret += login_id.ToString("x") + ",";
            ret += lGuildID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            // Each failed ParseLong returns at once, so login_id may already hold a parsed value
            // while lGuildID keeps whatever it held before.
            if(!ParseLong(ref p, ref login_id)) return false;
            if(!ParseLong(ref p, ref lGuildID)) return false;
            return true;
        }
    }

    public class A2M_GetBoss : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Starts as an empty array, so a new message holds no records; UnpackMembers and
        /// DefaultParse assign a new array here rather than filling this one.
        /// </summary>
        public M2C_DB_TEAMBOSS[] TeamBosses = new M2C_DB_TEAMBOSS[0];

        public A2M_GetBoss()
        {
            ID = ProtocolID.A2M_GetBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The array follows login_id in whatever layout PackArray produces, which
            // GetArray_ProtocolBase on the reading side must consume in the same position.
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.PackArray(TeamBosses);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // login_id has to be read before the array because that is the order PackMembers wrote
            // them.
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();TeamBosses = Unpacker.GetArray_ProtocolBase<M2C_DB_TEAMBOSS>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += login_id.ToString("x") + ",";
            // ArrayToString supplies the array's whole text form, and a single comma then ends the
            // field, just as for a scalar.
            ret += ArrayToString(TeamBosses) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref login_id)) return false;
            // Because the argument is out, TeamBosses is always reassigned when ParseArray
            // returns, even when it returns false.
            if(!ParseArray<M2C_DB_TEAMBOSS>(ref p, out TeamBosses)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries the same record array as A2M_GetBoss without login_id, so the body is just the base
    /// members followed by the array.
    /// </summary>
    public class M2C_GetBoss : ProtocolBase
    {
        public M2C_DB_TEAMBOSS[] TeamBosses = new M2C_DB_TEAMBOSS[0];

        public M2C_GetBoss()
        {
            ID = ProtocolID.M2C_GetBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);packer.PackArray(TeamBosses);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);TeamBosses = Unpacker.GetArray_ProtocolBase<M2C_DB_TEAMBOSS>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            // With an empty array, this line adds only whatever ArrayToString returns for no
            // elements, followed by the closing comma.
            ret += ArrayToString(TeamBosses) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseArray<M2C_DB_TEAMBOSS>(ref p, out TeamBosses)) return false;
            return true;
        }
    }

    ///<summary>
    ///战斗前Roll点
    ///</summary>
    public class C2M_CheckBoss : ProtocolBase
    {
        /// <summary>
        /// lGuildID is written first, ahead of lBossID, in both the byte and the text form.
        /// </summary>
        public long lGuildID;
        ///<summary>
        ///公会BossInstanceID
        ///</summary>
        public long lBossID;

        public C2M_CheckBoss()
        {
            ID = ProtocolID.C2M_CheckBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Both ids are int64 and carry no tags, so a reader that took them in the opposite
            // order would swap them without any error.
            base.PackMembers(ref packer);packer.Pack_int64(lGuildID);packer.Pack_int64(lBossID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);lGuildID = Unpacker.Get_int64();lBossID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += lGuildID.ToString("x") + ",";
            ret += lBossID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            // Returns true only if both ids parse; if lGuildID fails, lBossID is never touched and
            // keeps its previous value.
            if(!ParseLong(ref p, ref lGuildID)) return false;
            if(!ParseLong(ref p, ref lBossID)) return false;
            return true;
        }
    }

    /// <summary>
    /// Adds login_id in front of the two ids and appends pInviteCode last, giving four fields in a
    /// fixed order.
    /// </summary>
    public class M2A_CheckBoss : ProtocolBase
    {
        public long login_id;
        public long lGuildID;
        ///<summary>
        ///公会BossInstanceID
        ///</summary>
        public long lBossID;
        ///<summary>
        ///战斗进入房间码
        ///</summary>
        public string pInviteCode = string.Empty;

        public M2A_CheckBoss()
        {
            ID = ProtocolID.M2A_CheckBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Three int64 values come first and the string comes last, matching the read order in
            // UnpackMembers below.
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.Pack_int64(lGuildID);packer.Pack_int64(lBossID);packer.Pack_string(pInviteCode);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();lGuildID = Unpacker.Get_int64();lBossID = Unpacker.Get_int64();pInviteCode = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += login_id.ToString("x") + ",";
            ret += lGuildID.ToString("x") + ",";
            ret += lBossID.ToString("x") + ",";
            // Unlike the ids, the string is appended as-is rather than in hex, so "abc" is written
            // as "abc,".
            ret += pInviteCode + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref login_id)) return false;
            if(!ParseLong(ref p, ref lGuildID)) return false;
            if(!ParseLong(ref p, ref lBossID)) return false;
            // If any earlier ParseLong fails, this line is never reached and pInviteCode keeps its
            // previous value, which is string.Empty on a new message.
            if(!ParseString(ref p, ref pInviteCode)) return false;
            return true;
        }
    }

    public class A2M_CheckBoss : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Holds a single record rather than the array that A2M_GetBoss returns, so it is packed
        /// with PackProtocolBase instead of PackArray.
        /// </summary>
        public M2C_DB_TEAMBOSS Boss = new M2C_DB_TEAMBOSS();

        public A2M_CheckBoss()
        {
            ID = ProtocolID.A2M_CheckBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The false flag passed here matches the one GetProtocolBase receives in
            // UnpackMembers; the two sides have to agree for the nested record to be read back.
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.PackProtocolBase(Boss, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();Boss = Unpacker.GetProtocolBase<M2C_DB_TEAMBOSS>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += login_id.ToString("x") + ",";
            // The braces keep the nested record's internal commas inside one field of this
            // message's text.
            ret += "{" + Boss.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref login_id)) return false;
            // Boss is reassigned through out whether or not ParseProtocol succeeds.
            if(!ParseProtocol<M2C_DB_TEAMBOSS>(ref p, out Boss)) return false;
            return true;
        }
    }

    /// <summary>
    /// Same body as M2C_CallBoss: the base members followed by one M2C_DB_TEAMBOSS record.
    /// </summary>
    public class M2C_CheckBoss : ProtocolBase
    {
        public M2C_DB_TEAMBOSS Boss = new M2C_DB_TEAMBOSS();

        public M2C_CheckBoss()
        {
            ID = ProtocolID.M2C_CheckBoss;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);packer.PackProtocolBase(Boss, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);Boss = Unpacker.GetProtocolBase<M2C_DB_TEAMBOSS>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += "{" + Boss.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseProtocol<M2C_DB_TEAMBOSS>(ref p, out Boss)) return false;
            return true;
        }
    }

    /// <summary>
    /// The fields are serialized in a different order from the one they are declared in, so read
    /// the methods, not the declarations, to learn the layout.
    /// </summary>
    public class M2A_TeamBossBattleResult : ProtocolBase
    {
        public long login_id;
        public long lGuildID;
        ///<summary>
        ///公会BossInstanceID
        ///</summary>
        public long lBossID;
        ///<summary>
        ///猎手造成总伤害
        ///</summary>
        public long lTotalHurt;
        ///<summary>
        ///战斗进入房间码
        ///</summary>
        public string pInviteCode = string.Empty;

        public M2A_TeamBossBattleResult()
        {
            ID = ProtocolID.M2A_TeamBossBattleResult;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The wire order is login_id, pInviteCode, lGuildID, lBossID, lTotalHurt.
            // UnpackMembers, DefaultToString and DefaultParse follow the same sequence, so moving
            // the declarations changes nothing, but reordering any one of these four methods
            // breaks the match.
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.Pack_string(pInviteCode);packer.Pack_int64(lGuildID);packer.Pack_int64(lBossID);packer.Pack_int64(lTotalHurt);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();pInviteCode = Unpacker.Get_string();lGuildID = Unpacker.Get_int64();lBossID = Unpacker.Get_int64();lTotalHurt = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += login_id.ToString("x") + ",";
            // For example, login_id 1, code "r1", guild 2, boss 3 and total 4096 give
            // "1,r1,2,3,1000,", since 4096 is 1000 in hex.
            ret += pInviteCode + ",";
            ret += lGuildID.ToString("x") + ",";
            ret += lBossID.ToString("x") + ",";
            ret += lTotalHurt.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref login_id)) return false;
            if(!ParseString(ref p, ref pInviteCode)) return false;
            if(!ParseLong(ref p, ref lGuildID)) return false;
            if(!ParseLong(ref p, ref lBossID)) return false;
            // lTotalHurt is parsed last, so it changes only when every earlier field has parsed.
            if(!ParseLong(ref p, ref lTotalHurt)) return false;
            return true;
        }
    }

    public class A2M_TeamBossBattleResult : ProtocolBase
    {
        public long login_id;
        ///<summary>
        ///公会BossInstanceID
        ///</summary>
        public long lBossID;
        /// <summary>
        /// The three nested records follow the two ids in the order Boss, MyBoss, Member on every
        /// path.
        /// </summary>
        public M2C_DB_TEAMBOSS Boss = new M2C_DB_TEAMBOSS();
        public M2C_DB_MYTEAMBOSS MyBoss = new M2C_DB_MYTEAMBOSS();
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();

        public A2M_TeamBossBattleResult()
        {
            ID = ProtocolID.A2M_TeamBossBattleResult;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Each record is packed with the same false flag that its GetProtocolBase call reads
            // with. UnpackMembers takes the records back by position, so this order must match.
            base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.Pack_int64(lBossID);packer.PackProtocolBase(Boss, false);packer.PackProtocolBase(MyBoss, false);packer.PackProtocolBase(Member, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();lBossID = Unpacker.Get_int64();Boss = Unpacker.GetProtocolBase<M2C_DB_TEAMBOSS>(false);MyBoss = Unpacker.GetProtocolBase<M2C_DB_MYTEAMBOSS>(false);Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += login_id.ToString("x") + ",";
            ret += lBossID.ToString("x") + ",";
            ret += "{" + Boss.ToString() + "},";
            ret += "{" + MyBoss.ToString() + "},";
            // For a new message, this yields three brace groups after the hex ids, each containing
            // that record's own ToString output.
            ret += "{" + Member.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            if(!ParseLong(ref p, ref login_id)) return false;
            if(!ParseLong(ref p, ref lBossID)) return false;
            if(!ParseProtocol<M2C_DB_TEAMBOSS>(ref p, out Boss)) return false;
            if(!ParseProtocol<M2C_DB_MYTEAMBOSS>(ref p, out MyBoss)) return false;
            // A failure on Boss stops before MyBoss and Member are touched, although Boss itself
            // has already been reassigned through out.
            if(!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out Member)) return false;
            return true;
        }
    }

    /// <summary>
    /// Same as A2M_TeamBossBattleResult without login_id: the body is lBossID followed by the three
    /// records.
    /// </summary>
    public class M2C_TeamBossBattleResult : ProtocolBase
    {
        ///<summary>
        ///公会BossInstanceID
        ///</summary>
        public long lBossID;
        public M2C_DB_TEAMBOSS Boss = new M2C_DB_TEAMBOSS();
        public M2C_DB_MYTEAMBOSS MyBoss = new M2C_DB_MYTEAMBOSS();
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();

        public M2C_TeamBossBattleResult()
        {
            ID = ProtocolID.M2C_TeamBossBattleResult;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // lBossID is the only scalar and is written before the records; UnpackMembers reads it
            // first for the same reason.
            base.PackMembers(ref packer);packer.Pack_int64(lBossID);packer.PackProtocolBase(Boss, false);packer.PackProtocolBase(MyBoss, false);packer.PackProtocolBase(Member, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);lBossID = Unpacker.Get_int64();Boss = Unpacker.GetProtocolBase<M2C_DB_TEAMBOSS>(false);MyBoss = Unpacker.GetProtocolBase<M2C_DB_MYTEAMBOSS>(false);Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            ret += lBossID.ToString("x") + ",";
            ret += "{" + Boss.ToString() + "},";
            ret += "{" + MyBoss.ToString() + "},";
            ret += "{" + Member.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            // Parsing starts at lBossID because this class has no login_id.
            if(!ParseLong(ref p, ref lBossID)) return false;
            if(!ParseProtocol<M2C_DB_TEAMBOSS>(ref p, out Boss)) return false;
            if(!ParseProtocol<M2C_DB_MYTEAMBOSS>(ref p, out MyBoss)) return false;
            if(!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out Member)) return false;
            return true;
        }
    }

    /// <summary>
    /// Its own fields match C2M_GetBoss, a single int64 lGuildID after the base members; the
    /// ProtocolID set in the constructor is what differs.
    /// </summary>
    public class C2M_GetTeamBossAward : ProtocolBase
    {
        public long lGuildID;

        public C2M_GetTeamBossAward()
        {
            ID = ProtocolID.C2M_GetTeamBossAward;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(ID));
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);packer.Pack_int64(lGuildID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)(unpacker.GetU32());
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            // For example, lGuildID 4096 is written as "1000,".
            ret += lGuildID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p)) return false;
                int index = p.IndexOf("},");
                if(index >= 0)
                    p = p.Substring(index + 2);
            }
            // The single ParseLong decides the result; an empty p has already returned true above,
            // leaving lGuildID unchanged.
            if(!ParseLong(ref p, ref lGuildID)) return false;
            return true;
        }
    }
}
