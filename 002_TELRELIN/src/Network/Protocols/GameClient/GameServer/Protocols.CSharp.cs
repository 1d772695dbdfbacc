/*
 * Defines message classes that carry small sets of fields, such as player names and login ids,
 * item, mall and evaluation records, endpoint ids, note parameters, point counts and
 * purchase-receipt strings, in two forms: a binary buffer and a comma-separated text form. Each
 * class follows the same cycle. The constructor fixes ID. DefaultPack writes the ID as a 32-bit
 * value when asked, then calls PackMembers, which writes base-class members before its own, and
 * DefaultUnpack reads them back in the same order. DefaultToString and DefaultParse are the text
 * counterparts, wrapping base-class text in braces. Two classes extend the receipt and
 * point-purchase requests by appending an account id and a server byte after the inherited fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// ：是检查推荐人是否在线
    /// </summary>
    public class A2M_CheckReceiverEx : ProtocolToClient
    {
        /// <summary>
        /// Only field this message adds; it is packed as one boolean after whatever
        /// ProtocolToClient packs, and its text form is '1' or '0'.
        /// </summary>
        public Boolean bOnline;
        /// <summary>
        /// Fixes the message ID that DefaultPack prefixes; DefaultUnpack with unpackID true
        /// overwrites it with whatever ID the buffer holds.
        /// </summary>
        public A2M_CheckReceiverEx()
        {
            this.ID = ProtocolID.A2M_CheckReceiverEx;
        }
    
        /// <summary>
        /// Builds Data from a fresh packer on every call, so repeated calls rebuild Data from
        /// current field values instead of appending. With packID true the 32-bit ID leads the
        /// buffer, and the reader must then unpack with unpackID true; with false the buffer starts
        /// directly at the members.
        /// </summary>
        public override void DefaultPack(Boolean packID)
        {
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            // PackMembers is virtual, so a subclass override runs here and its extra fields land
            // after these.
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members go first; UnpackMembers also reads base first, and the two orders must
            // stay identical or every later field is misread.
            base.PackMembers(ref packer);
            packer.Pack_boolean(this.bOnline);
        }
    
        /// <summary>
        /// Mirror of DefaultPack: unpackID has to match the packID used when the bytes were built,
        /// otherwise the first four bytes are read as the ID when they are data, or the reverse.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            // Keeps the unpacker's final Index, the position reached after all members, so a
            // caller can see where reading stopped.
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.bOnline = Unpacker.Get_boolean();
        }
        /// <summary>
        /// Text form: base text, if any, becomes '{base},' and each own field follows with a
        /// trailing comma. Example: with an empty base text and bOnline true the result is just
        /// '1,'.
        /// </summary>
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            ret += this.bOnline ? "1," : "0," ;
            return ret;
        }
        /// <summary>
        /// Reads the text built by DefaultToString, consuming p as it goes. An empty p returns true
        /// and leaves bOnline unchanged. A leading '{' marks base text: it is stripped, the base
        /// parser runs, then everything up to and including the first '},' is dropped so p starts
        /// at this class's own fields.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Returns false if the flag cannot be read from what remains of p.
            if(!ProtocolBase.ParseBool(ref p,ref this.bOnline)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：更新用户在DB上的有关信息 
    /// </summary>
    public class A2M_UpdateDBPlayers : ProtocolBase
    {
        /// <summary>
        /// Name and login id travel in this order, string then signed 64-bit id, in PackMembers,
        /// UnpackMembers, DefaultToString and DefaultParse alike.
        /// </summary>
        public String pName;
        public Int64 lLoginID;
        public A2M_UpdateDBPlayers()
        {
            this.ID = ProtocolID.A2M_UpdateDBPlayers;
        }
    
        /// <summary>
        /// Same packing cycle as the other messages; the ID prefix is written only when packID is
        /// true.
        /// </summary>
        public override void DefaultPack(Boolean packID)
        {
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The string goes first, so the 8-byte id starts after however many bytes Pack_string
            // used for the name.
            packer.Pack_string(this.pName);
            packer.Pack_int64(this.lLoginID);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            // Reads base members, then pName and lLoginID, in the order PackMembers wrote them.
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.pName = Unpacker.Get_string();
            this.lLoginID = Unpacker.Get_int64();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // A null pName adds nothing before the comma, because string concatenation treats null
            // as empty.
            ret = ret + this.pName + "," ;
            // Ids appear in lowercase hexadecimal with no prefix: 4660 becomes '1234,', and -1
            // becomes 'ffffffffffffffff,' because a negative Int64 prints its two's-complement
            // digits.
            ret = ret + this.lLoginID.ToString("x") + "," ;
            return ret;
        }
        /// <summary>
        /// After the shared brace handling, pName and lLoginID are read in the order
        /// DefaultToString wrote them. Parsing returns false at the first field that fails, and any
        /// field read before that point keeps its new value.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pName)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseLong(ref p,ref this.lLoginID)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：保存道具数据
    /// </summary>
    public class M2A_SaveItem : ProtocolBase
    {
        /// <summary>
        /// Nested record packed through the ProtocolBase helpers as one unit, so its internal
        /// layout is defined by DB_ITEM_DATA, not by this class.
        /// </summary>
        public DB_ITEM_DATA dbItemData;
        public M2A_SaveItem()
        {
            this.ID = ProtocolID.M2A_SaveItem;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same cycle as the other messages: optional ID, then members, then Data replaced with
            // the new buffer.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The false flag matches the false passed to GetProtocolBase in UnpackMembers; both
            // sides must use the same setting for the nested record.
            packer.PackProtocolBase(this.dbItemData, false);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Assigns the record read from the stream, replacing whatever dbItemData held before.
            this.dbItemData = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // The nested record's text gets its own braces, so a non-empty base part gives
            // '{base},{item},'. dbItemData must be non-null here, since ToString is called on it
            // directly.
            ret = ret + "{" + this.dbItemData.ToString() + "}," ;
            return ret;
        }
        /// <summary>
        /// Skips past base text as the other messages do, then hands the rest of p to the generic
        /// protocol parser for the nested record.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseProtocol sets dbItemData through an out argument, so the field is overwritten
            // by this call even when it returns false.
            if(!ProtocolBase.ParseProtocol<DB_ITEM_DATA>(ref p, out this.dbItemData)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：保存道具数组数据
    /// </summary>
    public class M2A_SaveItems : ProtocolBase
    {
        /// <summary>
        /// Array of item records packed as one sequence; PackArray and GetArray_ProtocolBase handle
        /// the whole array, elements included.
        /// </summary>
        public DB_ITEM_DATA[] dbItemDatas;
        public M2A_SaveItems()
        {
            this.ID = ProtocolID.M2A_SaveItems;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same cycle as the single-item message, but the member is a whole array.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Packs the array after the base members; UnpackMembers reads it back in the same
            // position.
            packer.PackArray(this.dbItemDatas);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces dbItemDatas with the array read from the stream.
            this.dbItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // ArrayToString renders the whole array as one text field, followed by a single comma.
            ret = ret + ProtocolBase.ArrayToString(this.dbItemDatas) + "," ;
            return ret;
        }
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseArray fills dbItemDatas through out as the text counterpart of ArrayToString,
            // replacing the previous array whether or not it succeeds.
            if(!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.dbItemDatas)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：保存商城数据
    /// </summary>
    public class M2A_SaveMall : ProtocolBase
    {
        /// <summary>
        /// Nested mall record handled like the item record in M2A_SaveItem: packed as one unit,
        /// with its layout defined by M2C_DB_MALL_DATA.
        /// </summary>
        public M2C_DB_MALL_DATA dbMallData;
        public M2A_SaveMall()
        {
            this.ID = ProtocolID.M2A_SaveMall;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle as the other single-record messages.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The false flag here and in GetProtocolBase below must agree for the nested record to
            // read back correctly.
            packer.PackProtocolBase(this.dbMallData, false);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Assigns the nested record read from the stream, replacing any earlier value.
            this.dbMallData = Unpacker.GetProtocolBase<M2C_DB_MALL_DATA>(false);
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // dbMallData must be non-null here because its ToString is called directly; its text
            // is wrapped in braces as '{...},'.
            ret = ret + "{" + this.dbMallData.ToString() + "}," ;
            return ret;
        }
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Writes dbMallData through out, so the old value is replaced even on failure.
            if(!ProtocolBase.ParseProtocol<M2C_DB_MALL_DATA>(ref p, out this.dbMallData)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：AS通知Master断开同EndPoint的连接
    /// </summary>
    public class A2M_DisconnectClient : ProtocolToClient
    {
        /// <summary>
        /// Unsigned 64-bit endpoint id. Because the type is unsigned, values above Int64.MaxValue
        /// stay positive, and 2^63 prints as '8000000000000000'.
        /// </summary>
        public UInt64 EndPointID;
        public A2M_DisconnectClient()
        {
            this.ID = ProtocolID.A2M_DisconnectClient;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same cycle as the other messages: optional ID prefix, then members.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Eight bytes after the ProtocolToClient members; UnpackMembers reads it with
            // Get_uint64 at the same position.
            packer.Pack_uint64(this.EndPointID);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the endpoint id as unsigned, matching Pack_uint64 above.
            this.EndPointID = Unpacker.Get_uint64();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // Hex text of the id followed by a comma; an id of 255 gives 'ff,'.
            ret = ret + this.EndPointID.ToString("x") + "," ;
            return ret;
        }
        /// <summary>
        /// Shared brace handling, then the single unsigned id.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Returns false when no unsigned 64-bit value can be read from what remains of p.
            if(!ProtocolBase.ParseULong(ref p,ref this.EndPointID)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：AS通知Master传达一个Note来广播
    /// </summary>
    public class A2M_Note : ProtocolToClient
    {
        /// <summary>
        /// uNoteID comes before Params on the wire and in text; reversing the order on one side
        /// alone would shift every read.
        /// </summary>
        public uint uNoteID;
        public String[] Params;
        public A2M_Note()
        {
            this.ID = ProtocolID.A2M_Note;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle as the other messages.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Four bytes for the note id, then the whole Params array through the array helper.
            packer.Pack_uint32(this.uNoteID);
            packer.PackArray(this.Params);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uNoteID = Unpacker.Get_uint32();
            // GetArray_string reads back the sequence that PackArray wrote for Params.
            this.Params = Unpacker.GetArray_string();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // Example: uNoteID 26 adds '1a,' before the array text.
            ret = ret + this.uNoteID.ToString("x") + "," ;
            // The whole Params array becomes one text field followed by one comma.
            ret = ret + ProtocolBase.ArrayToString(this.Params) + "," ;
            return ret;
        }
        /// <summary>
        /// Reads the note id and then the parameter array, in the order DefaultToString wrote them.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if(!ProtocolBase.ParseUInt(ref p,ref this.uNoteID)) 
            {
                return false;
            }
            // The element type String is inferred from the out argument Params; the array is
            // replaced through out.
            if(!ProtocolBase.ParseArray(ref p, out this.Params)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：更新角色点数信息
    /// </summary>
    public class A2M_UpdatePoints : ProtocolBase
    {
        /// <summary>
        /// login_id (signed 64-bit) then points (signed 32-bit), in this order everywhere the
        /// message is packed, read or printed.
        /// </summary>
        public Int64 login_id;
        public Int32 points;
        public A2M_UpdatePoints()
        {
            this.ID = ProtocolID.A2M_UpdatePoints;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same cycle as the other messages.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            // points takes four bytes right after the 8-byte login_id.
            packer.Pack_int32(this.points);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            // Reads back in the same order as PackMembers: 64-bit id, then 32-bit points.
            this.points = Unpacker.Get_int32();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            ret = ret + this.login_id.ToString("x") + "," ;
            // Signed 32-bit hex: 300 prints as '12c', and -5 as 'fffffffb'.
            ret = ret + this.points.ToString("x") + "," ;
            return ret;
        }
        /// <summary>
        /// Shared brace handling, then login_id and points in the order they were printed.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if(!ProtocolBase.ParseLong(ref p,ref this.login_id)) 
            {
                return false;
            }
            // A failure here returns false after login_id has already been assigned.
            if(!ProtocolBase.ParseInt(ref p,ref this.points)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：添加角色成就数据
    /// </summary>
    public class M2A_AddPlayerAcheivement : ProtocolBase
    {
        /// <summary>
        /// Four values in fixed order: 64-bit login_id, 16-bit actType, 32-bit nPoint, 64-bit
        /// lSpTime, for 22 bytes after the base members.
        /// </summary>
        public Int64 login_id;
        public Int16 actType;
        public Int32 nPoint;
        public Int64 lSpTime;
        public M2A_AddPlayerAcheivement()
        {
            this.ID = ProtocolID.M2A_AddPlayerAcheivement;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle as the other messages.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            // actType takes only two bytes, so values outside -32768..32767 cannot be stored in
            // it.
            packer.Pack_int16(this.actType);
            packer.Pack_int32(this.nPoint);
            packer.Pack_int64(this.lSpTime);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            // The widths read here must match the writes above, or the following fields are read
            // from the wrong bytes.
            this.actType = Unpacker.Get_int16();
            this.nPoint = Unpacker.Get_int32();
            this.lSpTime = Unpacker.Get_int64();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            ret = ret + this.login_id.ToString("x") + "," ;
            // Int16 hex uses at most four digits: -1 prints as 'ffff', not eight digits.
            ret = ret + this.actType.ToString("x") + "," ;
            ret = ret + this.nPoint.ToString("x") + "," ;
            // lSpTime prints in hex like the other numbers, for example 4096 as '1000,'.
            ret = ret + this.lSpTime.ToString("x") + "," ;
            return ret;
        }
        /// <summary>
        /// Reads the four values in printed order and stops at the first failure.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Parsing order follows DefaultToString: login_id, actType, nPoint, lSpTime.
            if(!ProtocolBase.ParseLong(ref p,ref this.login_id)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseShort(ref p,ref this.actType)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseInt(ref p,ref this.nPoint)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseLong(ref p,ref this.lSpTime)) 
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// ：保存评测数据
    /// </summary>
    public class M2A_SaveEvaluation : ProtocolBase
    {
        /// <summary>
        /// Nested evaluation record, packed and printed as one unit like the item and mall records
        /// above.
        /// </summary>
        public M2C_DB_EVALUATION_DATA dbEvaluationData;
        public M2A_SaveEvaluation()
        {
            this.ID = ProtocolID.M2A_SaveEvaluation;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle as the other single-record messages.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The false flag matches the GetProtocolBase call in UnpackMembers.
            packer.PackProtocolBase(this.dbEvaluationData, false);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces dbEvaluationData with the record read from the stream.
            this.dbEvaluationData = Unpacker.GetProtocolBase<M2C_DB_EVALUATION_DATA>(false);
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // dbEvaluationData must be non-null because ToString is called on it directly; its
            // text is wrapped in braces.
            ret = ret + "{" + this.dbEvaluationData.ToString() + "}," ;
            return ret;
        }
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Overwrites dbEvaluationData through out, even when parsing fails.
            if(!ProtocolBase.ParseProtocol<M2C_DB_EVALUATION_DATA>(ref p, out this.dbEvaluationData)) 
            {
                return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// : 购买积分
    /// </summary>
    public class ENCMD_RequestEncodeReceiptConfirm : ProtocolBase
    {
        /// <summary>
        /// login_id followed by nine strings. PackMembers, UnpackMembers, DefaultToString and
        /// DefaultParse list them in the same order, and that order is the whole layout.
        /// </summary>
        public Int64 login_id;
        public String pResult;
        public String pIdentifier;
        public String pPurchaseDate;
        public String pOriginalTransactionID;
        public String pOriginalTransactionDate;
        public String pBundleID;
        public String pClientVrs;
        public String pTransactionID;
        public String pVersionExternalIdentifier;
        public ENCMD_RequestEncodeReceiptConfirm()
        {
            this.ID = ProtocolID.ENCMD_RequestEncodeReceiptConfirm;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle; a subclass override of PackMembers also runs through this
            // pattern.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Here base is ProtocolBase. EN2ACCMD_RequestEncodeReceiptConfirm calls this method as
            // its own base, so any field added here also moves where that subclass's account id
            // and server byte land.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_string(this.pResult);
            packer.Pack_string(this.pIdentifier);
            packer.Pack_string(this.pPurchaseDate);
            packer.Pack_string(this.pOriginalTransactionID);
            packer.Pack_string(this.pOriginalTransactionDate);
            packer.Pack_string(this.pBundleID);
            packer.Pack_string(this.pClientVrs);
            packer.Pack_string(this.pTransactionID);
            packer.Pack_string(this.pVersionExternalIdentifier);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the id and the nine strings in write order; a mismatch would shift every later
            // string.
            this.login_id = Unpacker.Get_int64();
            this.pResult = Unpacker.Get_string();
            this.pIdentifier = Unpacker.Get_string();
            this.pPurchaseDate = Unpacker.Get_string();
            this.pOriginalTransactionID = Unpacker.Get_string();
            this.pOriginalTransactionDate = Unpacker.Get_string();
            this.pBundleID = Unpacker.Get_string();
            this.pClientVrs = Unpacker.Get_string();
            this.pTransactionID = Unpacker.Get_string();
            this.pVersionExternalIdentifier = Unpacker.Get_string();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // login_id is printed in hex, and the strings follow as raw text, with null ones
            // printing as empty.
            ret = ret + this.login_id.ToString("x") + "," ;
            ret = ret + this.pResult + "," ;
            ret = ret + this.pIdentifier + "," ;
            ret = ret + this.pPurchaseDate + "," ;
            ret = ret + this.pOriginalTransactionID + "," ;
            ret = ret + this.pOriginalTransactionDate + "," ;
            ret = ret + this.pBundleID + "," ;
            ret = ret + this.pClientVrs + "," ;
            ret = ret + this.pTransactionID + "," ;
            ret = ret + this.pVersionExternalIdentifier + "," ;
            return ret;
        }
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Each field is parsed in printed order; the first failure returns false, and fields
            // read before it keep their new values.
            if(!ProtocolBase.ParseLong(ref p,ref this.login_id)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pResult)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pIdentifier)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pPurchaseDate)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pOriginalTransactionID)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pOriginalTransactionDate)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pBundleID)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pClientVrs)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pTransactionID)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pVersionExternalIdentifier)) 
            {
                return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// : 购买积分
    /// </summary>
    public class EN2ACCMD_RequestEncodeReceiptConfirm : ENCMD_RequestEncodeReceiptConfirm
    {
        /// <summary>
        /// Appended after every inherited receipt field: uAccountID as unsigned 32-bit, then cSvrID
        /// as one byte.
        /// </summary>
        public uint uAccountID;
        public byte cSvrID;
        /// <summary>
        /// The base constructor runs first and sets ID to the ENCMD value; this constructor then
        /// overwrites it, so a packed instance carries the EN2ACCMD id.
        /// </summary>
        public EN2ACCMD_RequestEncodeReceiptConfirm()
        {
            this.ID = ProtocolID.EN2ACCMD_RequestEncodeReceiptConfirm;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle; the virtual PackMembers call below reaches this class's
            // override.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // base.PackMembers writes ProtocolBase members, then login_id and the nine receipt
            // strings. So the buffer holds base members, receipt fields, uAccountID, and cSvrID
            // last.
            base.PackMembers(ref packer);
            packer.Pack_uint32(this.uAccountID);
            packer.Pack_byte(this.cSvrID);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // The inherited receipt fields are read first, then the two appended values, matching
            // PackMembers.
            base.UnpackMembers(ref Unpacker);
            this.uAccountID = Unpacker.Get_uint32();
            this.cSvrID = Unpacker.Get_byte();
        }
        public override String DefaultToString()
        {
            // base.DefaultToString is the receipt class's version, which already wraps
            // ProtocolBase text in braces when it is non-empty. Wrapping it again nests braces:
            // '{{b},ff,...,},' followed by this class's fields.
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            ret = ret + this.uAccountID.ToString("x") + "," ;
            // Example: uAccountID 10 and cSvrID 12 add 'a,c,'.
            ret = ret + this.cSvrID.ToString("x") + "," ;
            return ret;
        }
        /// <summary>
        /// When p starts with '{', the receipt parser runs on the stripped text, reading its own
        /// inner '{...},' first. Then everything up to the first '},' still left in p is skipped
        /// before the account id and server byte are read.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if(!ProtocolBase.ParseUInt(ref p,ref this.uAccountID)) 
            {
                return false;
            }
            // cSvrID is a single byte, so only values 0..255 fit.
            if(!ProtocolBase.ParseByte(ref p,ref this.cSvrID)) 
            {
                return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// : 请求购买积分道具
    /// </summary>
    public class ENCMD_RequestBuyPointItem : ProtocolBase
    {
        /// <summary>
        /// Eight fields packed in declaration order: byte, 64-bit id, string, unsigned 32-bit,
        /// string, 64-bit time, 16-bit count, string.
        /// </summary>
        public byte cBuyClientType;		// 0 app store   1 mdm0
        public Int64 login_id;		//求购点数的角色ID
        public String pAskerName;	//名字
        public uint uMallStoreId;		//商城物品ID
        public String pIdentiCode;	//交易识别码
        public Int64 lBuyTime;		//购买时间
        /// <summary>
        /// Signed 16-bit on the wire (Pack_int16, Get_int16), so counts above 32767 cannot be held.
        /// </summary>
        public Int16 uPointCount;		//点数数量
        public String pCastMoney; //money count
        public ENCMD_RequestBuyPointItem()
        {
            this.ID = ProtocolID.ENCMD_RequestBuyPointItem;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle as the other messages.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The client type byte leads the members; UnpackMembers reads it back first.
            packer.Pack_byte(this.cBuyClientType);
            packer.Pack_int64(this.login_id);
            packer.Pack_string(this.pAskerName);
            packer.Pack_uint32(this.uMallStoreId);
            packer.Pack_string(this.pIdentiCode);
            packer.Pack_int64(this.lBuyTime);
            packer.Pack_int16(this.uPointCount);
            packer.Pack_string(this.pCastMoney);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Read order mirrors PackMembers exactly; changing one width or position shifts every
            // later field.
            this.cBuyClientType = Unpacker.Get_byte();
            this.login_id = Unpacker.Get_int64();
            this.pAskerName = Unpacker.Get_string();
            this.uMallStoreId = Unpacker.Get_uint32();
            this.pIdentiCode = Unpacker.Get_string();
            this.lBuyTime = Unpacker.Get_int64();
            this.uPointCount = Unpacker.Get_int16();
            this.pCastMoney = Unpacker.Get_string();
        }
        public override String DefaultToString()
        {
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            // Numbers print in hex and strings as raw text: a cBuyClientType of 1 gives '1,', and
            // a uMallStoreId of 200 gives 'c8,'.
            ret = ret + this.cBuyClientType.ToString("x") + "," ;
            ret = ret + this.login_id.ToString("x") + "," ;
            ret = ret + this.pAskerName + "," ;
            ret = ret + this.uMallStoreId.ToString("x") + "," ;
            ret = ret + this.pIdentiCode + "," ;
            ret = ret + this.lBuyTime.ToString("x") + "," ;
            // A uPointCount of -1 prints as 'ffff' because the field is a signed 16-bit value.
            ret = ret + this.uPointCount.ToString("x") + "," ;
            ret = ret + this.pCastMoney + "," ;
            return ret;
        }
        /// <summary>
        /// Parses the eight fields in printed order after the shared brace handling, returning
        /// false at the first failure.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // The first own field is the client type byte; a failure here leaves the other fields
            // untouched.
            if(!ProtocolBase.ParseByte(ref p,ref this.cBuyClientType)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseLong(ref p,ref this.login_id)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pAskerName)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseUInt(ref p,ref this.uMallStoreId)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pIdentiCode)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseLong(ref p,ref this.lBuyTime)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseShort(ref p,ref this.uPointCount)) 
            {
                return false;
            }
            if(!ProtocolBase.ParseString(ref p,ref this.pCastMoney)) 
            {
                return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// : 请求购买积分道具
    /// </summary>
    public class EN2ACCMD_RequestBuyPointItem : ENCMD_RequestBuyPointItem
    {
        /// <summary>
        /// Appended after every inherited purchase field, in the same way as the receipt subclass:
        /// unsigned 32-bit account id, then one server byte.
        /// </summary>
        public uint uAccountID;
        public byte cSvrID;
        /// <summary>
        /// The base constructor sets the ENCMD id first; this one replaces it with the EN2ACCMD id.
        /// </summary>
        public EN2ACCMD_RequestBuyPointItem()
        {
            this.ID = ProtocolID.EN2ACCMD_RequestBuyPointItem;
        }
    
        public override void DefaultPack(Boolean packID)
        {
            // Same packing cycle; PackMembers below resolves to this class's override.
            BinaryPacker _p = new BinaryPacker();
            if (packID)
            {
                _p.PackU32((UInt32)ID);
            }
            this.PackMembers(ref _p);
            this.Data = _p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // base.PackMembers writes the eight purchase fields after ProtocolBase's members;
            // these two values end the buffer.
            base.PackMembers(ref packer);
            packer.Pack_uint32(this.uAccountID);
            packer.Pack_byte(this.cSvrID);
        }
    
        public override void DefaultUnpack(byte[] UnpackData, Boolean unpackID)
        {
            BinaryUnpacker _u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)_u.GetU32();
            }
            this.UnpackMembers(ref _u);
            this.UnpackedIndex = _u.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // The inherited purchase fields are read first, then uAccountID and cSvrID, matching
            // the pack order.
            base.UnpackMembers(ref Unpacker);
            this.uAccountID = Unpacker.Get_uint32();
            this.cSvrID = Unpacker.Get_byte();
        }
        public override String DefaultToString()
        {
            // The purchase text, itself possibly starting with '{base},', is wrapped again in
            // braces before the account id and server byte are added in hex.
            String ret = base.DefaultToString();
            if ( ret != String.Empty )
            {
                ret = "{" + ret + "}," ;
            }
            ret = ret + this.uAccountID.ToString("x") + "," ;
            ret = ret + this.cSvrID.ToString("x") + "," ;
            return ret;
        }
        /// <summary>
        /// A leading '{' routes the inner text through the purchase parser. The first '},'
        /// remaining after it is skipped, and then the two appended fields are read.
        /// </summary>
        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if(!ProtocolBase.ParseUInt(ref p,ref this.uAccountID)) 
            {
                return false;
            }
            // Returns false if the server byte cannot be read; uAccountID has already been
            // assigned by then.
            if(!ProtocolBase.ParseByte(ref p,ref this.cSvrID)) 
            {
                return false;
            }
            return true;
        }
    }
}
