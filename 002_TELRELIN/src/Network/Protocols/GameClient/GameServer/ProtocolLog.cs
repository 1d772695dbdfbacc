/*
 * Serializes server-login, chat, item, action and system-message log records, plus player auth and
 * mail messages, as ProtocolBase subclasses. Each constructor sets the class's ProtocolID.
 * DefaultPack creates a BinaryPacker, can write that ID first as a uint32, and calls PackMembers,
 * which writes the base-class fields and then the class's own fields, storing the bytes in Data.
 * DefaultUnpack reverses this: it can read the ID, calls UnpackMembers to read the fields in the
 * same order, and saves the reader's final Index. DefaultToString and DefaultParse do the same
 * round trip as comma-terminated text, with numbers in lowercase hex and base-class text wrapped
 * in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region Log

    #region GameSevrerLog

    /// <summary>
    /// Carries a server ID byte, a type byte, the pIP string and a uint16 port. After the optional
    /// ID, the binary layout is byte, byte, string, uint16, following the base-class fields.
    /// </summary>
    public class LOGCMD_SVRLOGIN : ProtocolBase
    {
        //Publicdata:
        //----------------------------------------------------------------
        public byte cSvrID;
        public byte cSvrType;
        public string pIP;
        public UInt16 wPort;

        //ProtocolBaseAbstract Method:
        //----------------------------------------------------------------
        public LOGCMD_SVRLOGIN()
        {
            // DefaultPack writes this ID when packID is true, so a new instance is tagged without
            // the caller setting ID.
            ID = ProtocolID.LOGCMD_SVRLOGIN;
        }

        /// <summary>
        /// A new packer is made on each call, so Data is replaced rather than appended to.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // With packID false only the members are written. DefaultUnpack must then also be
            // called with unpackID false; otherwise the first 4 bytes of member data would be read
            // as the ID and every later field would shift.
            if (packID)
                Packer.PackU32((uint)ID);
            // All field writes go through PackMembers, so packing alone and packing from another
            // packer produce the same member layout.
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        /// <summary>
        /// This order defines the wire format: base fields, cSvrID, cSvrType, pIP, wPort. Any
        /// change must be made identically in UnpackMembers, DefaultToString and DefaultParse.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base fields go first so base.UnpackMembers reads them before this class's fields,
            // matching the unpack order.
            base.PackMembers(ref packer);

            packer.Pack_byte(cSvrID);
            packer.Pack_byte(cSvrType);
            packer.Pack_string(pIP);
            packer.Pack_uint16(wPort);
        }

        /// <summary>
        /// Creates a new reader over UnpackData and overwrites this instance's fields from it.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            // This overwrites the constructor's ID with whatever the buffer holds. No comparison
            // with ProtocolID.LOGCMD_SVRLOGIN is made here.
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // Stores the reader's Index after the last field is read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Must run before this class's own reads, mirroring base.PackMembers coming first in
            // PackMembers.
            base.UnpackMembers(ref Unpacker);
            cSvrID = Unpacker.Get_byte();
            cSvrType = Unpacker.Get_byte();
            pIP = Unpacker.Get_string();
            wPort = Unpacker.Get_uint16();
        }

        /// <summary>
        /// Example: with empty base text, cSvrID 3, cSvrType 10, pIP "srv" and wPort 8080, the
        /// result is "3,a,srv,1f90,". Every field, including the last, ends with a comma.
        /// </summary>
        public override string DefaultToString()
        {
            string data = base.DefaultToString();
            // Non-empty base text is wrapped as "{...}," so DefaultParse can recognize it by a
            // leading brace.
            if (data != string.Empty)
                data = "{" + data + "},";
            data += cSvrID.ToString("x") + ",";
            data += cSvrType.ToString("x") + ",";
            // pIP is appended as-is, without quoting.
            data += pIP + ",";
            data += wPort.ToString("x") + ",";
            return data;
        }

        /// <summary>
        /// Reads fields from p, which is passed by ref, so the caller gets back whatever text the
        /// helpers leave. It returns false at the first failing field; fields parsed before that
        /// point keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;
            // A leading brace marks base-class text written by DefaultToString. The brace is
            // removed before base.DefaultParse runs.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                // Skips past the first "}," after the base parse. If none is found, p stays where
                // the base parser left it.
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            // Fields are parsed in the order DefaultToString writes them, and each helper receives
            // p by ref.
            if (!ProtocolBase.ParseByte(ref p, ref cSvrID))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cSvrType))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pIP))
                return false;
            if (!ProtocolBase.ParseUShort(ref p, ref wPort))
                return false;
            return true;
        }
    }
    #endregion

    /// <summary>
    /// Carries one boolean, bAck, after the base fields. Its text form is "1," or "0,".
    /// </summary>
    public class LOGPRT_SVRLOGIN : ProtocolBase
    {
        //Publicdata:
        //----------------------------------------------------------------

        public bool bAck;

        //ProtocolBaseAbstract Method:
        //----------------------------------------------------------------
        public LOGPRT_SVRLOGIN()
        {
            ID = ProtocolID.LOGPRT_SVRLOGIN;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
            {
                Packer.PackU32((uint)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // This is the only member field. UnpackMembers reads it back with Get_boolean at the
            // same position.
            packer.Pack_boolean(bAck);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);


            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            bAck = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            string data = base.DefaultToString();
            if (data != string.Empty)
                data = "{" + data + "},";

            // Booleans are written as 1 or 0 rather than in the hex used for numeric fields.
            data += bAck ? "1," : "0,";


            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            // Apart from the base parse, this single field is the only step that can make the
            // method return false.
            if (!ProtocolBase.ParseBool(ref p, ref bAck))
                return false;


            return true;
        }
    }

    //聊天日志
    public class LOGCMD_CHAT : ProtocolBase
    {
        //Publicdata:
        //----------------------------------------------------------------
        public long lTalkerID;
        /// <summary>
        /// The two IDs and lLogTime are 64-bit values, packed with Pack_int64 and written in hex as
        /// text; a log time of 255 prints as "ff".
        /// </summary>
        public long lLogTime;
        public byte cChatType;
        public string pTalkerName;
        public long lTalkTargetID;
        public string pTalkTargetName;
        public string pContent;
        public byte cServer;

        /// <summary>
        /// The values 0 through 7 fit in a byte such as cChatType, but nothing in this class
        /// converts between the enum and that field, so cChatType holds the raw number.
        /// </summary>
        public enum CHATTYPE
        {
            NONE = 0,
            CHAT = 1,
            GUILDCHAT = 2,
            GROUPCHAT = 3,
            PRIVATECHAT = 4,
            BORADCAST = 5,
            SYSTEM = 6,
            MESSAGEBOX = 7,
        }

        //ProtocolBaseAbstract Method:
        //----------------------------------------------------------------
        public LOGCMD_CHAT()
        {
            ID = ProtocolID.LOGCMD_CHAT;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID)
            {
                Packer.PackU32((uint)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }
        /// <summary>
        /// Strings and int64 values are interleaved here: lTalkerID, lLogTime, cChatType,
        /// pTalkerName, lTalkTargetID, pTalkTargetName, pContent, cServer. UnpackMembers must read
        /// them in exactly this sequence.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lTalkerID);
            packer.Pack_int64(lLogTime);
            packer.Pack_byte(cChatType);
            packer.Pack_string(pTalkerName);
            packer.Pack_int64(lTalkTargetID);
            packer.Pack_string(pTalkTargetName);
            packer.Pack_string(pContent);
            packer.Pack_byte(cServer);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);


            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lTalkerID = Unpacker.Get_int64();
            lLogTime = Unpacker.Get_int64();
            cChatType = Unpacker.Get_byte();
            pTalkerName = Unpacker.Get_string();
            lTalkTargetID = Unpacker.Get_int64();
            pTalkTargetName = Unpacker.Get_string();
            pContent = Unpacker.Get_string();
            cServer = Unpacker.Get_byte();
        }

        /// <summary>
        /// Example: with empty base text, lTalkerID 26, lLogTime 255, cChatType 4, names "a" and
        /// "b", lTalkTargetID 16, pContent "hi" and cServer 1, the result is
        /// "1a,ff,4,a,10,b,hi,1,".
        /// </summary>
        public override string DefaultToString()
        {
            string data = base.DefaultToString();
            if (data != string.Empty)
                data = "{" + data + "},";

            data += lTalkerID.ToString("x") + ",";
            data += lLogTime.ToString("x") + ",";
            data += cChatType.ToString("x") + ",";
            data += pTalkerName + ",";
            data += lTalkTargetID.ToString("x") + ",";
            data += pTalkTargetName + ",";
            data += pContent + ",";
            data += cServer.ToString("x") + ",";

            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            // If a step fails, fields parsed before it keep their new values and the later fields
            // keep their old ones.
            if (!ProtocolBase.ParseLong(ref p, ref lTalkerID))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lLogTime))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cChatType))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pTalkerName))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lTalkTargetID))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pTalkTargetName))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pContent))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cServer))
                return false;


            return true;
        }
    }

    //道具日志
    public class LOGCMD_ITEM : ProtocolBase
    {
        //Publicdata:
        //----------------------------------------------------------------
        public long lFromID;
        /// <summary>
        /// The declared field order matches the order used in PackMembers, UnpackMembers,
        /// DefaultToString and DefaultParse. PackMembers is what fixes the wire order, so keep all
        /// four in step when a field is added.
        /// </summary>
        public long lLogTime;
        public byte cActionType;
        public byte cFromStorage;
        public string pFromOwnerName;
        public long lToID;
        public byte cToStorage;
        public string pToOwnerName;
        public long lItemUniqulID;
        public long lCreateTime;
        public byte cItemType;
        /// <summary>
        /// uItemID and uItemCount are unsigned 32-bit values and nVariableValue is signed. Each
        /// side uses the matching signed or unsigned packer, reader and parser.
        /// </summary>
        public uint uItemID;
        public uint uItemCount;
        public int nVariableValue;
        public byte cServer;

        //ProtocolBaseAbstract Method:
        //----------------------------------------------------------------
        public LOGCMD_ITEM()
        {
            ID = ProtocolID.LOGCMD_ITEM;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID)
            {
                Packer.PackU32((uint)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The from side (lFromID, cFromStorage, pFromOwnerName) and the to side (lToID,
            // cToStorage, pToOwnerName) have the same shape. Swapping the two groups would not
            // change the byte count, so a misordered unpack would still read the expected number
            // of bytes.
            packer.Pack_int64(lFromID);
            packer.Pack_int64(lLogTime);
            packer.Pack_byte(cActionType);
            packer.Pack_byte(cFromStorage);
            packer.Pack_string(pFromOwnerName);
            packer.Pack_int64(lToID);
            packer.Pack_byte(cToStorage);
            packer.Pack_string(pToOwnerName);
            packer.Pack_int64(lItemUniqulID);
            packer.Pack_int64(lCreateTime);
            packer.Pack_byte(cItemType);
            packer.Pack_uint32(uItemID);
            packer.Pack_uint32(uItemCount);
            packer.Pack_int32(nVariableValue);
            packer.Pack_byte(cServer);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);


            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lFromID = Unpacker.Get_int64();
            lLogTime = Unpacker.Get_int64();
            cActionType = Unpacker.Get_byte();
            cFromStorage = Unpacker.Get_byte();
            pFromOwnerName = Unpacker.Get_string();
            lToID = Unpacker.Get_int64();
            cToStorage = Unpacker.Get_byte();
            pToOwnerName = Unpacker.Get_string();
            lItemUniqulID = Unpacker.Get_int64();
            lCreateTime = Unpacker.Get_int64();
            cItemType = Unpacker.Get_byte();
            uItemID = Unpacker.Get_uint32();
            uItemCount = Unpacker.Get_uint32();
            nVariableValue = Unpacker.Get_int32();
            cServer = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string data = base.DefaultToString();
            if (data != string.Empty)
                data = "{" + data + "},";

            data += lFromID.ToString("x") + ",";
            data += lLogTime.ToString("x") + ",";
            data += cActionType.ToString("x") + ",";
            data += cFromStorage.ToString("x") + ",";
            data += pFromOwnerName + ",";
            data += lToID.ToString("x") + ",";
            data += cToStorage.ToString("x") + ",";
            data += pToOwnerName + ",";
            data += lItemUniqulID.ToString("x") + ",";
            data += lCreateTime.ToString("x") + ",";
            data += cItemType.ToString("x") + ",";
            data += uItemID.ToString("x") + ",";
            data += uItemCount.ToString("x") + ",";
            // For a negative int, ToString("x") gives two's-complement hex, so an nVariableValue
            // of -1 prints as "ffffffff".
            data += nVariableValue.ToString("x") + ",";
            data += cServer.ToString("x") + ",";

            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            // Fifteen sequential parses follow; any failure stops the method with the earlier
            // fields already assigned.
            if (!ProtocolBase.ParseLong(ref p, ref lFromID))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lLogTime))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cActionType))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cFromStorage))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pFromOwnerName))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lToID))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cToStorage))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pToOwnerName))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lItemUniqulID))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lCreateTime))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cItemType))
                return false;
            // ParseUInt and ParseInt follow the same unsigned and signed split as the binary
            // layout.
            if (!ProtocolBase.ParseUInt(ref p, ref uItemID))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uItemCount))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref nVariableValue))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cServer))
                return false;

            return true;
        }
    }
    #region Action

    /// <summary>
    /// Holds a login_id, a log time, a 16-bit action code, a player name, an int64 parameter array,
    /// the string pArg and a server byte.
    /// </summary>
    public class LOGCMD_ACTION : ProtocolBase
    {
        /// <summary>
        /// MAX_DB_SIZE only sizes the initial lParam array. Neither packing nor unpacking checks
        /// the array length against it.
        /// </summary>
        public const byte MAX_DB_SIZE = 3;
        //Publicdata:
        //----------------------------------------------------------------
        public long login_id;
        public long lLogTime;
        /// <summary>
        /// This cActionType is an Int16, unlike the byte of the same name in LOGCMD_ITEM. It is
        /// packed with Pack_int16 and parsed with ParseShort, so values from -32768 to 32767
        /// round-trip.
        /// </summary>
        public Int16 cActionType;
        public string pPlayerName;
        /// <summary>
        /// A new instance starts with three zeros. GetArray_int64 and ParseArray assign whatever
        /// array they return, so this class does not tie the length after unpacking or parsing to
        /// MAX_DB_SIZE.
        /// </summary>
        public long[] lParam = new long[MAX_DB_SIZE];
        public string pArg;
        public byte cServer;



        //ProtocolBaseAbstract Method:
        //----------------------------------------------------------------
        public LOGCMD_ACTION()
        {
            ID = ProtocolID.LOGCMD_ACTION;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID)
            {
                Packer.PackU32((uint)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(login_id);
            packer.Pack_int64(lLogTime);
            packer.Pack_int16(cActionType);
            packer.Pack_string(pPlayerName);
            // The whole array is one entry between pPlayerName and pArg. UnpackMembers must read
            // it with GetArray_int64 at the same point.
            packer.PackArray(lParam);
            packer.Pack_string(pArg);
            packer.Pack_byte(cServer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);


            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            lLogTime = Unpacker.Get_int64();
            cActionType = Unpacker.Get_int16();
            pPlayerName = Unpacker.Get_string();
            lParam = Unpacker.GetArray_int64();
            pArg = Unpacker.Get_string();
            cServer = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string data = base.DefaultToString();
            if (data != string.Empty)
                data = "{" + data + "},";

            data += login_id.ToString("x") + ",";
            data += lLogTime.ToString("x") + ",";
            data += cActionType.ToString("x") + ",";
            data += pPlayerName + ",";
            // ArrayToString's output takes one comma-terminated slot between pPlayerName and pArg.
            data += ArrayToString(lParam) + ",";
            data += pArg + ",";
            data += cServer.ToString("x") + ",";

            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lLogTime))
                return false;
            if (!ProtocolBase.ParseShort(ref p, ref cActionType))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pPlayerName))
                return false;
            // Because lParam is an out argument, ParseArray must assign it even when it returns
            // false, so the initial three-element array is replaced either way.
            if (!ProtocolBase.ParseArray(ref p, out lParam))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pArg))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cServer))
                return false;

            return true;
        }
    }

    #endregion

    //系统消息日志
    public class LOGCMD_SYSMSG : ProtocolBase
    {
        //Publicdata:
        //----------------------------------------------------------------
        public long lLogTime;
        /// <summary>
        /// cServerSender comes right after lLogTime and cServer comes last, and both are bytes.
        /// Swapping them in only one method would go unnoticed in length, because the byte count is
        /// the same.
        /// </summary>
        public byte cServerSender;
        public byte cSystemMsgType;
        public string pContent;
        public byte cServer;

        /// <summary>
        /// The values 0 through 5 fit in the byte cSystemMsgType, which this class stores as a
        /// number without converting to or from the enum.
        /// </summary>
        public enum SYSTEMMSGTYPE
        {
            SYS_ALL = 0,
            SYS_BORADCAST = 1,
            SYS_AREA = 2,
            SYS_ITEM = 3,
            SYS_EXP = 4,
			SYS_JOBEXP = 5,	// 职业经验
        }

        //ProtocolBaseAbstract Method:
        //----------------------------------------------------------------
        public LOGCMD_SYSMSG()
        {
            ID = ProtocolID.LOGCMD_SYSMSG;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID)
            {
                Packer.PackU32((uint)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Layout after the base fields: int64 time, sender byte, type byte, content string,
            // server byte.
            packer.Pack_int64(lLogTime);
            packer.Pack_byte(cServerSender);
            packer.Pack_byte(cSystemMsgType);
            packer.Pack_string(pContent);
            packer.Pack_byte(cServer);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);


            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lLogTime = Unpacker.Get_int64();
            cServerSender = Unpacker.Get_byte();
            cSystemMsgType = Unpacker.Get_byte();
            pContent = Unpacker.Get_string();
            cServer = Unpacker.Get_byte();
        }

        /// <summary>
        /// Example: with empty base text, lLogTime 16, cServerSender 2, cSystemMsgType 5, pContent
        /// "x" and cServer 1, the result is "10,2,5,x,1,".
        /// </summary>
        public override string DefaultToString()
        {
            string data = base.DefaultToString();
            if (data != string.Empty)
                data = "{" + data + "},";

            data += lLogTime.ToString("x") + ",";
            data += cServerSender.ToString("x") + ",";
            data += cSystemMsgType.ToString("x") + ",";
            data += pContent + ",";
            data += cServer.ToString("x") + ",";

            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref lLogTime))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cServerSender))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cSystemMsgType))
                return false;
            if (!ProtocolBase.ParseString(ref p, ref pContent))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cServer))
                return false;

            return true;
        }
    }
    #endregion

    /// <summary>
    /// Carries a signed 64-bit login_id followed by an unsigned 64-bit EndPointID.
    /// </summary>
    public class M2A_PlayerAuth : ProtocolBase
    {
        public M2A_PlayerAuth()
        {
            ID = ProtocolID.M2A_PlayerAuth;
        }

        public long login_id;
        /// <summary>
        /// EndPointID is a ulong, so its hex text never has a sign; 4096 prints as "1000".
        /// </summary>
        public ulong EndPointID;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
        }

        /// <summary>
        /// Example: with empty base text, login_id 10 and EndPointID 4096, the result is "a,1000,".
        /// </summary>
        public override string DefaultToString()
        {
            string data = base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "},";

            data += login_id.ToString("x") + ",";
            data += EndPointID.ToString("x") + ",";

            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            // ParseULong mirrors the unsigned Pack_uint64 used for this field.
            if (!ProtocolBase.ParseULong(ref p, ref EndPointID))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Carries is_succeeded, login_id, EndPointID, nCurrentVirtualPoint and a nested PlayerDBData
    /// record, in that wire order.
    /// </summary>
    public class A2M_PlayerAuth : ProtocolBase
    {
        public A2M_PlayerAuth()
        {
            ID = ProtocolID.A2M_PlayerAuth;
        }

        public bool is_succeeded;
        public long login_id;
        public ulong EndPointID;
        public int nCurrentVirtualPoint;
        /// <summary>
        /// The nested record is packed with PackProtocolBase(…, false) and read with
        /// GetProtocolBase&lt;PlayerDBData&gt;(false). The flag is the same on both sides and must
        /// stay that way.
        /// </summary>
        public PlayerDBData playerDBData;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The boolean comes first, so unpacking reads it before login_id.
            packer.Pack_boolean(is_succeeded);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_int32(nCurrentVirtualPoint);
            // The nested record is written into this same packer, so its bytes directly follow
            // nCurrentVirtualPoint.
            packer.PackProtocolBase(playerDBData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            is_succeeded = Unpacker.Get_boolean();
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            nCurrentVirtualPoint = Unpacker.Get_int32();
			// Reads the nested record from the same reader, continuing after nCurrentVirtualPoint.
			// Keeping it last preserves the order PackMembers writes.
			playerDBData = Unpacker.GetProtocolBase<PlayerDBData>(false);
        }

        public override string DefaultToString()
        {
            string data = base.DefaultToString();

            if (data != string.Empty)
                data = "{" + data + "},";

            data += is_succeeded ? "1," : "0,";
            data += login_id.ToString("x") + ",";
            data += EndPointID.ToString("x") + ",";
            data += nCurrentVirtualPoint.ToString("x") + ",";
            // Wraps the nested record's own ToString in braces. ToString is called directly, so
            // playerDBData must be non-null when this runs.
            data += "{" + playerDBData.ToString() + "},";

            return data;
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

                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);
            }

            // The text starts with the "1," or "0," written for is_succeeded.
            if (!ProtocolBase.ParseBool(ref p, ref is_succeeded))
                return false;

            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;

            if (!ProtocolBase.ParseULong(ref p, ref EndPointID))
                return false;

            if (!ProtocolBase.ParseInt(ref p, ref nCurrentVirtualPoint))
                return false;


			// Because playerDBData is an out argument, ParseProtocol must assign it whether or not
			// it succeeds.
			if (!ProtocolBase.ParseProtocol<PlayerDBData>(ref p, out playerDBData))
                return false;

            return true;
        }
    }

	/// <summary>
	/// Carries a name and a pair of int64 values, mailBegin and mailEnd. The layout is string,
	/// int64, int64.
	/// </summary>
	public class C2M_PlayerMail : ProtocolBase
	{
		public C2M_PlayerMail()
		{
			ID = ProtocolID.C2M_PlayerMail;
		}
	
		public string name;
		public long mailBegin;
		public long mailEnd;
	
		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if (packID)
				Packer.PackU32((uint)ID);
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}
	
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(name);
			packer.Pack_int64(mailBegin);
			packer.Pack_int64(mailEnd);
		}
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
	
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			name = Unpacker.Get_string ();
			mailBegin = Unpacker.Get_int64 ();
			mailEnd = Unpacker.Get_int64 ();
		}
	
		/// <summary>
		/// Example: with empty base text, name "n", mailBegin 1 and mailEnd 20, the result is
		/// "n,1,14,".
		/// </summary>
		public override string DefaultToString()
		{
			string data = base.DefaultToString();
	
			if( data != string.Empty )
				data = "{" + data + "},";
			data += name + ",";
			data += mailBegin.ToString ("x") + ",";
			data += mailEnd.ToString ("x") + ",";
			return data;
		}
	
		/// <summary>
		/// Skips an optional braced base block, then parses name, mailBegin and mailEnd in the
		/// order DefaultToString writes them.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse(ref p) )
					return false;
		
				int i = p.IndexOf("},");
				if( i >= 0 )
					p = p.Substring(i+2);
			}
			if(!ProtocolBase.ParseString(ref p, ref name))
				return false;
			if(!ProtocolBase.ParseLong(ref p, ref mailBegin))
				return false;
			if(!ProtocolBase.ParseLong(ref p, ref mailEnd))
				return false;
	
			return true;
		}
	}

	/// <summary>
	/// Has the same fields as C2M_PlayerMail, with EndPointID inserted between name and mailBegin.
	/// The two byte layouts therefore diverge after name, and neither buffer can be unpacked as the
	/// other type.
	/// </summary>
	public class M2A_PlayerMail : ProtocolBase
	{
		public M2A_PlayerMail()
		{
			ID = ProtocolID.M2A_PlayerMail;
		}
	
		public string name;
		public ulong EndPointID;
		public long mailBegin;
		public long mailEnd;

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if (packID)
				Packer.PackU32((uint)ID);
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}
	
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(name);
			// EndPointID sits second here, so UnpackMembers reads it right after name.
			packer.Pack_uint64(EndPointID);
			packer.Pack_int64(mailBegin);
			packer.Pack_int64(mailEnd);
		}
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
	
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			name = Unpacker.Get_string();
			EndPointID = Unpacker.Get_uint64 ();
			mailBegin = Unpacker.Get_int64 ();
			mailEnd = Unpacker.Get_int64 ();
		}
	
		public override string DefaultToString()
		{
			string data = base.DefaultToString();
	
			if( data != string.Empty )
				data = "{" + data + "},";
			data += name + ",";
			data += EndPointID.ToString("x") + ",";
			data += mailBegin.ToString ("x") + ",";
			data += mailEnd.ToString ("x") + ",";
			return data;
		}
	
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse(ref p) )
					return false;
		
				int i = p.IndexOf("},");
				if( i >= 0 )
					p = p.Substring(i+2);
			}
			if(!ProtocolBase.ParseString(ref p, ref name))
				return false;
			if(!ProtocolBase.ParseULong(ref p, ref EndPointID))
				return false;
			if(!ProtocolBase.ParseLong(ref p, ref mailBegin))
				return false;
			if(!ProtocolBase.ParseLong(ref p, ref mailEnd))
				return false;
	
			return true;
		}
	}

	/// <summary>
	/// Carries an EndPointID and an array of M2C_DB_MAIL_DATA records.
	/// </summary>
	public class A2M_PlayerMail : ProtocolBase
	{
		public A2M_PlayerMail()
		{
			ID = ProtocolID.A2M_PlayerMail;
		}
	
	
		public ulong EndPointID;
		public M2C_DB_MAIL_DATA[] playerMailDBData;

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if (packID)
				Packer.PackU32((uint)ID);
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}
	
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint64(EndPointID);
			// The array of ProtocolBase records is read back with
			// GetArray_ProtocolBase<M2C_DB_MAIL_DATA>, so the element type must match on both
			// sides.
			packer.PackArray(playerMailDBData);
		}
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
	
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			EndPointID = Unpacker.Get_uint64 ();
			playerMailDBData = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
		}
	
		public override string DefaultToString()
		{
			string data = base.DefaultToString();
	
			if (data != string.Empty)
				data = "{" + data + "},";
			data += EndPointID.ToString("x") + ",";
			// ArrayToString's output fills one comma-terminated slot after EndPointID.
			data += ArrayToString(playerMailDBData) + ",";
			return data;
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
		
				int i = p.IndexOf("},");
				if (i >= 0)
					p = p.Substring(i + 2);
			}
			if(!ProtocolBase.ParseULong(ref p, ref EndPointID))
				return false;
			// Because playerMailDBData is an out argument, ParseArray must assign it whether
			// parsing succeeds or not.
			if(!ProtocolBase.ParseArray<M2C_DB_MAIL_DATA>(ref p, out playerMailDBData))
				return false;
	
			return true;
		}
	}
}
