/*
 * Declares the item messages. DB_ITEM_DATA is a plain record without a protocol id whose fields
 * move in one fixed order through _Write and _Read; the workshop reads its id, proto, holder,
 * reinforce level and eight stats. The other classes are id-tagged client requests and server
 * answers for item messages, compounding, trading and addition, each writing and reading its
 * fields in the same order.
 */
using System;


using FY.IO;
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // 物品数据
    public class DB_ITEM_DATA
    {
        /// <summary>
        /// The id the workshop sends as lItemID for a mode 2 make and records for each material
        /// slot.
        /// </summary>
        public Int64 lUniqueID;

        public UInt32 uSlot;

        /// <summary>
        /// Item table key. The workshop matches recipe materials against it and looks up sprite and
        /// name by it.
        /// </summary>
        public UInt32 uProto;

        /// <summary>
        /// 0 when no adventurer holds the item; only such items count as workshop material.
        /// </summary>
        public Int64 lAdventurer;

        /// <summary>
        /// The workshop refuses a make at 3 or more, indexes its percentage tables with 0 to 2, and
        /// shows the level only for amulets and weapons.
        /// </summary>
        public byte cReinforce;//强化值

        /// <summary>
        /// The eight signed 16-bit stats from here on are listed by the workshop in this order,
        /// each only when non-zero.
        /// </summary>
        public Int16 nHP;

        public Int16 nAtk;

        public Int16 nResume;

        public Int16 nDef;

        public Int16 nHit;

        public Int16 nDodge;

        public Int16 nCritical;

        public Int16 nResistance;

        /// <summary>
        /// _Write and _Read move the fields in the same fixed order, and _Read returns nothing,
        /// unlike the ProtocolBase messages.
        /// </summary>
        public void _Write(IWriteBuffer wb)
        {
            wb.Write(lUniqueID);
            wb.Write(uSlot);
            wb.Write(uProto);
            wb.Write(lAdventurer);
            wb.Write(cReinforce);
            wb.Write(nHP);
            wb.Write(nAtk);
            wb.Write(nResume);
            wb.Write(nDef);
            wb.Write(nHit);
            wb.Write(nDodge);
            wb.Write(nCritical);
            wb.Write(nResistance);
        }

        public void _Read( IReadBuffer rb)
        {
            lUniqueID = rb.ReadInt64();
            uSlot = rb.ReadUInt32();
            uProto = rb.ReadUInt32();
            lAdventurer = rb.ReadInt64();
            cReinforce = rb.ReadByte();
            nHP = rb.ReadInt16();
            nAtk = rb.ReadInt16();
            nResume = rb.ReadInt16();
            nDef = rb.ReadInt16();
            nHit = rb.ReadInt16();
            nDodge = rb.ReadInt16();
            nCritical = rb.ReadInt16();
            nResistance = rb.ReadInt16();
        }
    }


    // 物品消息
    public class M2C_ITEM_MESSAGE : ProtocolBase
    {
        public Int64 lUniqueID;

        public UInt32 uProto;

        public UInt32 uNum;

        public UInt16 uEndure;

        public UInt16 uFlag;

        public Int64 lParam;


        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ITEM_MESSAGE;
            }
        }

        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(lUniqueID);
            wb.Write(uProto);
            wb.Write(uNum);
            wb.Write(uEndure);
            wb.Write(uFlag);
            wb.Write(lParam);
        }

        public override bool _Read(IReadBuffer rb)
        {
            lUniqueID = rb.ReadInt64();
            uProto = rb.ReadUInt32();
            uNum = rb.ReadUInt32();
            uEndure = rb.ReadUInt16();
            uFlag = rb.ReadUInt16();
            lParam = rb.ReadInt64();
            return true;
        }
    }


    // 客户端物品合成
    public class C2M_ITEM_COMPOUND : ProtocolBase
    {
        public byte CompoundType;

        public Int64 lAdventurerUniqueID;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_ITEM_COMPOUND;
            }
        }

        /// <summary>
        /// Compound type byte, then adventurer id, read back in the same order.
        /// </summary>
        public override void _Write(IWriteBuffer wb)
        {
            wb.Write(CompoundType);
            wb.Write(lAdventurerUniqueID);
        }

        public override bool _Read(IReadBuffer rb)
        {
            CompoundType = rb.ReadByte();
            lAdventurerUniqueID = rb.ReadInt64();
            return true;
        }
    }


    // 服务器回应客户端物品合成
    public class M2C_ITEM_COMPOUND_RESULT : ProtocolBase
    {
        public Byte cResult;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ITEM_COMPOUND_RESULT;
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

    /// <summary>
    /// 客户端物品交易
    /// </summary>
    public class C2M_ITEM_TRADE : ProtocolBase
    {
        public byte cResult;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_ITEM_TRADE;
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

    /// <summary>
    /// S2C
    /// </summary>
    public class M2C_ITEM_TRADE_RESULT : ProtocolBase
    {
        public byte cResult;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ITEM_TRADE_RESULT;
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

    // 客户端附魔
    public class C2M_ITEM_ADDITION : ProtocolBase
    {
        public Int64 lAdventurerUniqueID;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.C2M_ITEM_ADDITION;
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


    // 服务器回应客户端附魔
    public class M2C_ITEM_ADDITION_RESULT : ProtocolBase
    {
        public Byte cResult;

        public override Byte ProtocolType
        {
            get
            {
                return Protocols.GameClient.GameServer.PROTOCOLID.M2C_ITEM_ADDITION_RESULT;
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
}
