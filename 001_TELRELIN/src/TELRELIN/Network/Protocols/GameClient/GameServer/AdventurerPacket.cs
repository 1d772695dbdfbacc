/*
 * Declares the adventurer-related network messages. M2C_DB_ADVENTURER_DATA is the full adventurer
 * record, and it has two serialisations. PackMembers and UnpackMembers, through BinaryPacker,
 * cover every field in declaration order, while _Write and _Read, through the buffer interfaces,
 * cover only the first fourteen fields; it also offers helpers for sleep state and return time.
 * Every other class is a small client request (C2M_) or server message (M2C_) that reports its id
 * through ProtocolType and moves its fields in one fixed order in _Write and _Read. The two orders
 * in each class must mirror each other and the other side.
 */
using System;

using FY.IO;
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // 冒险者数据
    public class M2C_DB_ADVENTURER_DATA : ProtocolBase
    {
        /// <summary>
        /// Records arrive as fields inside other messages, packed without their protocol id, and
        /// _Read returns nothing; the caller must read the fields in exactly this order.
        /// </summary>
        public Int64 lUniqueID;

        public UInt32 uSlot;

        /// <summary>
        /// Key of the _ADVENTURERDATA_ row; the workshop reads sprite, type, weapon and attributes
        /// from that row.
        /// </summary>
        public UInt32 uAdventurerID;

        /// <summary>
        /// The workshop grid admits only ranks of 7 and above.
        /// </summary>
        public Byte cRank;

        /// <summary>
        /// The workshop grid admits only level 65 and above, and the shown stats come from
        /// GetAttr(level, rank).
        /// </summary>
        public Byte cLevel;

        /// <summary>
        /// Despite the prefix, this is a signed 16-bit value and is packed as one. Below zero,
        /// IsSleep reports the adventurer asleep.
        /// </summary>
        public Int16 cHP;

        public UInt32 uExp;

        public Int64 lQuestID;

        public Byte cCompound;

        /// <summary>
        /// Bit flags; the workshop grid skips any adventurer with bit 0x4000 set.
        /// </summary>
        public UInt32 uFlag;

        public UInt32 uWeapon;
      
        public UInt32 uDefine;

        /// <summary>
        /// Key of a _PECULIARITYDATA_ row. The workshop's setMainData shows nothing for an
        /// adventurer whose row is missing.
        /// </summary>
        public UInt32 uPecuiliarity;

        public UInt32 uTradeFreeTime;

        /// <summary>
        /// Skill ids in slot order, 0 for an empty slot. A new record has three slots.
        /// </summary>
        public UInt32[] uSkills = new UInt32[3];

        public UInt32 uFeeling;

        public Int64 lExp;

        /// <summary>
        /// The _EXPLOREDATA_ row of the exploration the adventurer is on; 0 when it is not out.
        /// </summary>
        public UInt32 uExplore;

        /// <summary>
        /// Ticks when the adventurer set out; GetExploreBackTime adds the exploration's minutes.
        /// </summary>
        public Int64 lExploreTime;

        /// <summary>
        /// Ticks when the adventurer comes back. The client fills it from GetExploreBackTime.
        /// </summary>
        public Int64 lExploreBackTime;

        /// <summary>
        /// Seed the explore report draws its eggs and feeling from, so it shows what the server
        /// gave.
        /// </summary>
        public Int32 nSeed;

        public Int64 lLoginID;

        /// <summary>
        /// A new blank record each time, so a caller may fill in the one it gets.
        /// </summary>
        public static M2C_DB_ADVENTURER_DATA Empty
        {
            get
            {
                return new M2C_DB_ADVENTURER_DATA();
            }
        }

        public M2C_DB_ADVENTURER_DATA()
        {
            // The id is set here because DefaultPack writes ID when asked to, and DefaultUnpack
            // overwrites it only when told to.
            ID = ProtocolID.M2C_DB_ADVENTURER_DATA;
        }

        /// <summary>
        /// A sleeping adventurer cannot be taken into a guild boss fight or the ruins that need
        /// awake members. Its HP is then below zero; 0 is an untouched record.
        /// </summary>
        public bool IsSleep()
        {
            return cHP < 0;
        }

        /// <summary>
        /// The time, in ticks, when the adventurer comes back from the exploration it is on. An
        /// exploration missing from the table gives the start time.
        /// </summary>
        public Int64 GetExploreBackTime()
        {
            // Worked case: an exploration of 30 minutes adds 30 * 600,000,000 = 18,000,000,000
            // ticks, putting the return 30 minutes after lExploreTime.
            _EXPLOREDATA_ exploreData = _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(uExplore);
            if (exploreData == null)
            {
                return lExploreTime;
            }
            return lExploreTime + exploreData.uMinute * TimeSpan.TicksPerMinute;
        }

        /// <summary>
        /// Packs the optional 32-bit id and then every member into Data. packID must match the
        /// unpackID the reader passes to DefaultUnpack, or the fields are read misaligned.
        /// </summary>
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
            // The base members go first, then every field in declaration order; UnpackMembers
            // reads them back in the same order.
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqueID);
            packer.Pack_uint32(uSlot);
            packer.Pack_uint32(uAdventurerID);
            packer.Pack_byte(cRank);
            packer.Pack_byte(cLevel);
            packer.Pack_int16(cHP);
            packer.Pack_uint32(uExp);
            packer.Pack_int64(lQuestID);
            packer.Pack_byte(cCompound);
            packer.Pack_uint32(uFlag);
            packer.Pack_uint32(uWeapon);
            packer.Pack_uint32(uDefine);
            packer.Pack_uint32(uPecuiliarity);
            packer.Pack_uint32(uTradeFreeTime);
            // The skills array goes through PackArray and comes back from GetArray_uint32. How its
            // length travels is therefore up to the packer, and the fields after it start wherever
            // it ends.
            packer.PackArray(uSkills);
            packer.Pack_uint32(uFeeling);
            packer.Pack_int64(lExp);
            packer.Pack_uint32(uExplore);
            packer.Pack_int64(lExploreTime);
            packer.Pack_int64(lExploreBackTime);
            packer.Pack_int32(nSeed);
            packer.Pack_int64(lLoginID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // The unpacker starts at the front of UnpackData; with unpackID, the first 32-bit
            // value is taken as the id.
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records how far the unpacker read through UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Must mirror PackMembers field for field, so a new field has to be added to both at
            // the same position.
            base.UnpackMembers(ref Unpacker);
            lUniqueID = Unpacker.Get_int64();
            uSlot = Unpacker.Get_uint32();
            uAdventurerID = Unpacker.Get_uint32();
            cRank = Unpacker.Get_byte();
            cLevel = Unpacker.Get_byte();
            cHP = Unpacker.Get_int16();
            uExp = Unpacker.Get_uint32();
            lQuestID = Unpacker.Get_int64();
            cCompound = Unpacker.Get_byte();
            uFlag = Unpacker.Get_uint32();
            uWeapon = Unpacker.Get_uint32();
            uDefine = Unpacker.Get_uint32();
            uPecuiliarity = Unpacker.Get_uint32();
            uTradeFreeTime = Unpacker.Get_uint32();
            uSkills = Unpacker.GetArray_uint32();
            uFeeling = Unpacker.Get_uint32();
            lExp = Unpacker.Get_int64();
            uExplore = Unpacker.Get_uint32();
            lExploreTime = Unpacker.Get_int64();
            lExploreBackTime = Unpacker.Get_int64();
            nSeed = Unpacker.Get_int32();
            lLoginID = Unpacker.Get_int64();
        }

        /// <summary>
        /// Writes only the first fourteen fields, lUniqueID through uTradeFreeTime; uSkills and
        /// every field after it are not sent this way.
        /// </summary>
        public void _Write(IWriteBuffer wb)
        {
            wb.Write(lUniqueID);
            wb.Write(uSlot);
            wb.Write(uAdventurerID);
            wb.Write(cRank);
            wb.Write(cLevel);
            wb.Write(cHP);
            wb.Write(uExp);
            wb.Write(lQuestID);
            wb.Write(cCompound);
            wb.Write(uFlag);
            wb.Write(uWeapon);
            wb.Write(uDefine);
            wb.Write(uPecuiliarity);
            wb.Write(uTradeFreeTime);
        }


        /// <summary>
        /// Reads the same fourteen fields in the same order as _Write. The fields after
        /// uTradeFreeTime keep whatever values they already held.
        /// </summary>
        public void _Read(IReadBuffer rb)
        {
            lUniqueID = rb.ReadInt64();
            uSlot = rb.ReadUInt32();
            uAdventurerID = rb.ReadUInt32();
            cRank = rb.ReadByte();
            cLevel = rb.ReadByte();
            cHP = rb.ReadInt16();
            uExp = rb.ReadUInt32();
            lQuestID = rb.ReadInt64();
            cCompound = rb.ReadByte();
            uFlag = rb.ReadUInt32();
            uWeapon = rb.ReadUInt32();
            uDefine = rb.ReadUInt32();
            uPecuiliarity = rb.ReadUInt32();
            uTradeFreeTime = rb.ReadUInt32();
        }
    }




    // 客户端呼叫伙伴
    public class C2M_CALL_ADVENTURER : ProtocolBase
    {
        public Int64 lAdventurerUniqueID; //伙伴唯一ID

        /// <summary>
        /// Each message reports its id from PROTOCOLID as a byte through this property, whereas
        /// M2C_DB_ADVENTURER_DATA sets ID from ProtocolID in its constructor.
        /// </summary>
        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_CALL_ADVENTURER;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(lAdventurerUniqueID);
        }

        /// <summary>
        /// _Read takes exactly what _Write wrote, in the same order, and reports success without
        /// checking anything; every ProtocolType message in this file follows that pattern.
        /// </summary>
        public override bool _Read(IReadBuffer rb)
        {
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }



    // 服务器回应客户端呼叫伙伴
    public class M2C_CALL_ADVENTURER_RESULT : ProtocolBase
    {
        public Byte cResult;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_CALL_ADVENTURER_RESULT;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cResult);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cResult = rb.ReadByte();
            return true;
        }
    }


    // 客户端更换队长
    public class C2M_CHANGE_LEADER : ProtocolBase
    {
        /// <summary>
        /// Group the leader change applies to, sent before the adventurer id.
        /// </summary>
        public byte cGroup;

        public Int64 lAdventurerUniqueID;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_CHANGE_LEADER;
            }
        }

        /// <summary>
        /// Group byte, then adventurer id; _Read takes them back in that order.
        /// </summary>
        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(lAdventurerUniqueID);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }


    // 服务器回应客户端更换队长
    public class M2C_CHANGE_LEADER_RESULT : ProtocolBase
    {
        public Byte cResult;

        public Byte cGroup;

        public Int64 lAdventurerUniqueID;


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_CHANGE_LEADER_RESULT;
            }
        }

        /// <summary>
        /// Result byte first, then the same group and adventurer id fields that C2M_CHANGE_LEADER
        /// carries.
        /// </summary>
        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cResult);
            wb.Write(cGroup);
            wb.Write(lAdventurerUniqueID);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cResult = rb.ReadByte();
            cGroup = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }



    // 客户端更换队伍名称
    public class C2M_CHANGE_GROUP_NAME : ProtocolBase
    {
        public Byte cGroup;

        public String pszGroupName;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_CHANGE_GROUP_NAME;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(pszGroupName);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            // The name is trimmed on read but sent untouched by _Write, so " A " written comes
            // back as "A".
            pszGroupName = rb.ReadString().Trim();
            return true;
        }
    }


    // 服务器回应客户端队伍名称
    public class M2C_CHANGE_GROUP_NAME_RESULT : ProtocolBase
    {
        public Byte cResult;

        public Byte cGroup;

        public String pszGroupName;


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_CHANGE_GROUP_NAME_RESULT;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cResult);
            wb.Write(cGroup);
            wb.Write(pszGroupName);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cResult = rb.ReadByte();
            cGroup = rb.ReadByte();
            // Trimmed on read, as in C2M_CHANGE_GROUP_NAME.
            pszGroupName = rb.ReadString().Trim();
            return true;
        }
    }




    // 客户端干预答题
    public class C2M_ADVENTURER_QUEST_TIP : ProtocolBase
    {
        public Byte cGroup;

        public Int64 lAdventurerUniqueID;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_ADVENTURER_QUEST_TIP;
            }
        }

        /// <summary>
        /// Group byte, then adventurer id, the same layout as C2M_CHANGE_LEADER.
        /// </summary>
        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(lAdventurerUniqueID);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }


    // 服务器回应客户端干预答题
    public class M2C_ADVENTURER_QUEST_TIP_RESULT : ProtocolBase
    {
        public Byte cResult;

        public Byte cGroup;

        public Int64 lAdventurerUniqueID;


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ADVENTURER_QUEST_TIP_RESULT;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cResult);
            wb.Write(cGroup);
            wb.Write(lAdventurerUniqueID);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cResult = rb.ReadByte();
            cGroup = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }




    // 客户端冒险者转职
    public class C2M_ADVENTURER_TRANSFERREDTRACE : ProtocolBase
    {
        public Int64 lAdventurerUniqueID; //伙伴唯一ID

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_ADVENTURER_TRANSFERREDTRACE;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(lAdventurerUniqueID);
        }

        public override bool _Read(IReadBuffer rb)
        {
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }


    // 服务器回应客户端冒险者转职
    public class M2C_ADVENTURER_TRANSFERREDTRACE_RESULT : ProtocolBase
    {
        public Byte cResult;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ADVENTURER_TRANSFERREDTRACE_RESULT;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cResult);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cResult = rb.ReadByte();
            return true;
        }
    }


    // 客户端冒险者整理
    public class C2M_ADVENTURER_ORDERDATA : ProtocolBase
    {
        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_ADVENTURER_ORDERDATA;
            }
        }

        /// <summary>
        /// Writes and reads nothing; the message carries no fields.
        /// </summary>
        public override void _Write(IWriteBuffer wb)
        {
        }

        public override bool _Read(IReadBuffer rb)
        {
            return true;
        }
    }


    // 服务器回应客户端冒险者整理
    public class M2C_ADVENTURER_ORDERDATA_RESULT : ProtocolBase
    {
        public Byte cResult;
        public Byte cIndex;


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ADVENTURER_ORDERDATA_RESULT;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cResult);
            wb.Write(cIndex);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cResult = rb.ReadByte();
            cIndex = rb.ReadByte();
            return true;
        }
    }




    // 服务器告知队伍成员改变
    public class M2C_GROUP_MEMBER_CHANGE : ProtocolBase
    {
        public Byte cGroup; // 队伍ID
        public Int64 lAdventurerUniqueID; // 成员唯一ID
        public Byte cPos; // 成员在队伍中的位置
        public Byte cAdd; // 是否新增成员true false


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_GROUP_MEMBER_CHANGE;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(lAdventurerUniqueID);
            wb.Write(cPos);
            wb.Write(cAdd);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            cPos = rb.ReadByte();
            cAdd = rb.ReadByte();
            return true;
        }
    }


    // 服务器告知冒险者转职情况
    public class M2C_ADVENTURER_TRANSFERREDTRACE : ProtocolBase
    {
        public Byte cGroup; // 队伍ID
        public Byte cPos;   // 成员在队伍中的位置
        public Byte cState; // 状态
        public UInt32 uTime;// 结束转职时间

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ADVENTURER_TRANSFERREDTRACE;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(cPos);
            wb.Write(cState);
            wb.Write(uTime);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            cPos = rb.ReadByte();
            cState = rb.ReadByte();
            uTime = rb.ReadUInt32();
            return true;
        }
    }


    // 服务器告知攻坚情况
    public class M2C_ADVENTURER_ATTACKQUEST : ProtocolBase
    {
        public Byte cGroup; // 队伍ID
        public Byte cPos;   // 成员在队伍中的位置
        public Byte cState; // 状态
        public UInt32 uTime;// 开始时间(攻坚)  // 剩余时间(干预答题)
        public UInt32 uTrun;// 总回合 // 已答次数

        // 干预答题专用
        public UInt32 uPid;// 题源ID
        public UInt32 uQidL;// 干预前题目ID
        public UInt32 uQid;// 干预后题目ID
        public Byte cIndex;// 干预后题目索引
        public Byte cAnswerL;// 上一次回答

        // 攻坚专用
        public Byte cLevel;    // 等级
        public UInt32 uType;   // 属性


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ADVENTURER_ATTACKQUEST;
            }
        }

        /// <summary>
        /// All twelve fields are written every time, whichever of the quest-tip and attack groups
        /// applies, so the layout never changes; _Read takes them in the same order.
        /// </summary>
        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(cPos);
            wb.Write(cState);
            wb.Write(uTime);
            wb.Write(uTrun);
            wb.Write(uPid);
            wb.Write(uQidL);
            wb.Write(uQid);
            wb.Write(cIndex);
            wb.Write(cAnswerL);
            wb.Write(cLevel);
            wb.Write(uType);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            cPos = rb.ReadByte();
            cState = rb.ReadByte();
            uTime = rb.ReadUInt32();
            uTrun = rb.ReadUInt32();
            uPid = rb.ReadUInt32();
            uQidL = rb.ReadUInt32();
            uQid = rb.ReadUInt32();
            cIndex = rb.ReadByte();
            cAnswerL = rb.ReadByte();
            cLevel = rb.ReadByte();
            uType = rb.ReadUInt32();
            return true;
        }
    }


    // 服务器告知队伍停止攻坚避让冒险者是队长
    public class M2C_ADVENTURER_LEADER : ProtocolBase
    {
        public Byte cGroup;// 队伍ID
        public Int64 lAdventurerUniqueID; // 成员唯一ID
        public Byte cPos;// 成员在队伍中的位置

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ADVENTURER_LEADER;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(cGroup);
            wb.Write(lAdventurerUniqueID);
            wb.Write(cPos);
        }

        public override bool _Read(IReadBuffer rb)
        {
            cGroup = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            cPos = rb.ReadByte();
            return true;
        }
    }

}
