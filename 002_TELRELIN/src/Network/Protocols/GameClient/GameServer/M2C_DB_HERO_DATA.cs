/*
 * Holds the stored state of one hero: identity, flags, rank, level, experience, stamina and its
 * timers, soldiers, the stat bonuses from birth, reinforcement and rank-up, and magic IDs.
 * PackMembers and UnpackMembers write and read these fields in one fixed order. DefaultToString
 * and DefaultParse mirror that order in text, with each value in hex, so all four lists must stay
 * in step. M2C_HERO_DATA extends this class and appends its own fields after these, so this layout
 * is also the prefix of that message. The helper methods derive a rebuild seed from the stored
 * random bonuses, compute stamina from lTpSetTime and the local clock, and fill the fields from an
 * M2C_HERO_DATA instance.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_HERO_DATA : ProtocolBase
    {
        /// <summary>
        /// Rank values count up from 0 for RankD to 4 for RankS and share the byte type of cRank.
        /// </summary>
        public const byte RankD = 0;
        public const byte RankC = 1;
        public const byte RankB = 2;
        public const byte RankA = 3;
        public const byte RankS = 4;

        /// <summary>
        /// The flags are separate bits, so several can be set in cFlag at once. Test one with
        /// (cFlag &amp; FLAG_ADV) != 0 and set one with cFlag |= FLAG_ADV.
        /// </summary>
        public const byte FLAG_READY = 0x1;     // 已经可以使用
        public const byte FLAG_ADV = 0x2;       // 位于冒险中
        public const byte FLAG_TUTORIAL = 0x4;  // 指有玩家在引导中使用（此英雄区域死亡后复活的时候用
        public const short BATTLE_TP_COST = 4;  // 一次战斗消耗4点体力
        public const short MAX_TP = 100;        // 英雄体力最多100点

        public long login_id = 0;       // 唯一英雄玩家的ID
        public uint uID = 0;            // 是英雄卡的配置ID或者怪物ID
        public long lUniqID = 0;        // 在Login上每次产生的唯一键值
        public byte cFlag = 0;          // 每一个BIT点表示1个标志
        public byte cRank = 0;          // 英雄等阶0~7分别表示一星~八星
        public byte cLevel = 0;         // 英雄等级，从1开始
        public long lExp = 0;           // 英雄经验
        public ushort wFeeling = 0;     // 英雄好感度，存0表示满值
        public ushort wTP = 0;          // 英雄体力
        public long lUpdateTime = 0;    // 体力恢复时间相对时间戳
        public uint uAdvMap = 0;        // 当前位于的冒险地图ID
        public long lAdvTime = 0;       // 上次冒险返回的时间
        /// <summary>
        /// This field has no initializer, so it stays null until UnpackMembers, DefaultParse or
        /// CopyHeroData assigns it.
        /// </summary>
        public ushort[] uSoldiersID;    // 携带的4个小兵ID
        public short nBaseRandomMaxHP = 0;  // 出生时随机的额外血量
        public short nBaseRandomAtk = 0;    // 出生时随机的额外攻击
        public short nBaseRandomDef = 0;    // 出生时随机的额外防御
        public short nBaseRandomNear = 0;   // 出生时随机的近战
        public short nBaseRandomFar = 0;    // 出生时随机的远程
        public short nBaseRandomFly = 0;    // 出生时随机的飞行
        public short nReinforceMaxHP = 0;   // 强化增加血量
        public short nReinforceAtk = 0;     // 强化增加攻击
        public short nReinforceDef = 0;     // 强化增加防御
        public short nReinforceNear = 0;    // 强化增加近战
        public short nReinforceFar = 0;     // 强化增加远程
        public short nReinforceFly = 0;    // 强化增加飞行
        public byte cReinforceTimes = 0;    // 已经强化次数，不能超过上限
        public short nRankupMaxHP = 0;   // 升阶增加血量
        public short nRankupAtk = 0;     // 升阶增加攻击
        public short nRankupDef = 0;     // 升阶增加防御
        public short nRankupNear = 0;    // 升阶增加近战
        public short nRankupFar = 0;     // 升阶增加远程
        public short nRankupFly = 0;    // 升阶增加飞行
        /// <summary>
        /// Starts as four zeros. UnpackMembers, DefaultParse and CopyHeroData replace the whole
        /// array, so after any of them its length follows the source.
        /// </summary>
        public uint[] uMagicID = new uint[4];   // 带上的魔法ID，可能是第1个有可能是第2个传入

        public long lDeleteTime = 0;    // 脱离Login管理的时间
        public long lTpSetTime = 0;     // 上次购买体力时间

        public M2C_DB_HERO_DATA()
        {
            // A subclass constructor runs after this one and can overwrite this ID, as
            // M2C_HERO_DATA does.
            ID = ProtocolID.M2C_DB_HERO_DATA;
        }

        public override void DefaultPack( Boolean packID )
        {
            BinaryPacker packer = new BinaryPacker();
            if ( packID )
                packer.PackU32( (UInt32)ID );
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            // Fields are written in declaration order with their declared widths. A field added,
            // removed or resized here must change the same way in UnpackMembers, DefaultToString
            // and DefaultParse, and in every peer that reads this message.
            packer.Pack_int64( login_id );
            packer.Pack_uint32( uID );
            packer.Pack_int64( lUniqID );
            packer.Pack_byte( cFlag );
            packer.Pack_byte( cRank );
            packer.Pack_byte( cLevel );
            packer.Pack_int64( lExp );
            packer.Pack_uint16( wFeeling );
            packer.Pack_uint16( wTP );
            packer.Pack_int64( lUpdateTime );
            packer.Pack_uint32( uAdvMap );
            packer.Pack_int64( lAdvTime );
            // Arrays go through PackArray, and UnpackMembers reads each one back with the GetArray
            // call of the matching element type.
            packer.PackArray( uSoldiersID );
            packer.Pack_int16( nBaseRandomMaxHP );
            packer.Pack_int16( nBaseRandomAtk );
            packer.Pack_int16( nBaseRandomDef );
            packer.Pack_int16( nBaseRandomNear );
            packer.Pack_int16( nBaseRandomFar );
            packer.Pack_int16( nBaseRandomFly );
            packer.Pack_int16( nReinforceMaxHP );
            packer.Pack_int16( nReinforceAtk );
            packer.Pack_int16( nReinforceDef );
            packer.Pack_int16( nReinforceNear );
            packer.Pack_int16( nReinforceFar );
            packer.Pack_int16( nReinforceFly );
            packer.Pack_byte( cReinforceTimes );
            packer.Pack_int16( nRankupMaxHP );
            packer.Pack_int16( nRankupAtk );
            packer.Pack_int16( nRankupDef );
            packer.Pack_int16( nRankupNear );
            packer.Pack_int16( nRankupFar );
            packer.Pack_int16( nRankupFly );
            packer.PackArray( uMagicID );
            packer.Pack_int64( lDeleteTime );
            // M2C_HERO_DATA.PackMembers appends its own fields directly after this value.
            packer.Pack_int64( lTpSetTime );
        }

        public override void DefaultUnpack( Byte[] UnpackData, Boolean unpackID )
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker( UnpackData );
            if ( unpackID )
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers( ref Unpacker );
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            // Reads back in exactly the order and types PackMembers wrote. A single mismatch
            // shifts every field after it.
            login_id = Unpacker.Get_int64();
            uID = Unpacker.Get_uint32();
            lUniqID = Unpacker.Get_int64();
            cFlag = Unpacker.Get_byte();
            cRank = Unpacker.Get_byte();
            cLevel = Unpacker.Get_byte();
            lExp = Unpacker.Get_int64();
            wFeeling = Unpacker.Get_uint16();
            wTP = Unpacker.Get_uint16();
            lUpdateTime = Unpacker.Get_int64();
            uAdvMap = Unpacker.Get_uint32();
            lAdvTime = Unpacker.Get_int64();
            // Each unpacked array replaces the current one, including the default four-element
            // uMagicID.
            uSoldiersID = Unpacker.GetArray_uint16();
            nBaseRandomMaxHP = Unpacker.Get_int16();
            nBaseRandomAtk = Unpacker.Get_int16();
            nBaseRandomDef = Unpacker.Get_int16();
            nBaseRandomNear = Unpacker.Get_int16();
            nBaseRandomFar = Unpacker.Get_int16();
            nBaseRandomFly = Unpacker.Get_int16();
            nReinforceMaxHP = Unpacker.Get_int16();
            nReinforceAtk = Unpacker.Get_int16();
            nReinforceDef = Unpacker.Get_int16();
            nReinforceNear = Unpacker.Get_int16();
            nReinforceFar = Unpacker.Get_int16();
            nReinforceFly = Unpacker.Get_int16();
            cReinforceTimes = Unpacker.Get_byte();
            nRankupMaxHP = Unpacker.Get_int16();
            nRankupAtk = Unpacker.Get_int16();
            nRankupDef = Unpacker.Get_int16();
            nRankupNear = Unpacker.Get_int16();
            nRankupFar = Unpacker.Get_int16();
            nRankupFly = Unpacker.Get_int16();
            uMagicID = Unpacker.GetArray_uint32();
            lDeleteTime = Unpacker.Get_int64();
            lTpSetTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string szBase = base.DefaultToString();
            if ( szBase != String.Empty )
                szBase = "{" + szBase + "},";
            // Each number appears as lowercase hex without a prefix, followed by a comma. For
            // example, cLevel 12 gives "c,", and a short of -1 gives "ffff" because negative
            // values print as their two's complement.
            szBase += login_id.ToString("x") + ",";
            szBase += uID.ToString("x") + ",";
            szBase += lUniqID.ToString("x") + ",";
            szBase += cFlag.ToString("x") + ",";
            szBase += cRank.ToString("x") + ",";
            szBase += cLevel.ToString("x") + ",";
            szBase += lExp.ToString("x") + ",";
            szBase += wFeeling.ToString("x") + ",";
            szBase += wTP.ToString("x") + ",";
            szBase += lUpdateTime.ToString("x") + ",";
            szBase += uAdvMap.ToString("x") + ",";
            szBase += lAdvTime.ToString("x") + ",";
            // Arrays are written with the base ArrayToString helper, and DefaultParse reads them
            // with ParseArray at the same position.
            szBase += ArrayToString( uSoldiersID ) + ",";
            szBase += nBaseRandomMaxHP.ToString("x") + ",";
            szBase += nBaseRandomAtk.ToString("x") + ",";
            szBase += nBaseRandomDef.ToString("x") + ",";
            szBase += nBaseRandomNear.ToString("x") + ",";
            szBase += nBaseRandomFar.ToString("x") + ",";
            szBase += nBaseRandomFly.ToString("x") + ",";
            szBase += nReinforceMaxHP.ToString("x") + ",";
            szBase += nReinforceAtk.ToString("x") + ",";
            szBase += nReinforceDef.ToString("x") + ",";
            szBase += nReinforceNear.ToString("x") + ",";
            szBase += nReinforceFar.ToString("x") + ",";
            szBase += nReinforceFly.ToString("x") + ",";
            szBase += cReinforceTimes.ToString("x") + ",";
            szBase += nRankupMaxHP.ToString("x") + ",";
            szBase += nRankupAtk.ToString("x") + ",";
            szBase += nRankupDef.ToString("x") + ",";
            szBase += nRankupNear.ToString("x") + ",";
            szBase += nRankupFar.ToString("x") + ",";
            szBase += nRankupFly.ToString("x") + ",";
            szBase += ArrayToString( uMagicID ) + ",";
            szBase += lDeleteTime.ToString("x") + ",";
            szBase += lTpSetTime.ToString("x") + ",";
            return szBase;
        }

        public override Boolean DefaultParse( ref String p )
        {
            // Empty input is accepted and leaves every field unchanged.
            if ( p == String.Empty )
                return true;
            if ( p[0] == '{' )
            {
                p = p.Substring( 1 );
                if ( !base.DefaultParse( ref p ) )
                    return false;
                // Skips to just past the first "}," left after the base parse, which closes the
                // wrapped base text.
                int i = p.IndexOf( "}," );
                if ( i >= 0 )
                    p = p.Substring( i + 2 );
            }
            // Fields are read in the order DefaultToString wrote them. The first failure returns
            // false and does not undo the fields parsed before it.
            if ( !ParseLong( ref p, ref login_id ) )
                return false;
            if ( !ParseUInt( ref p, ref uID ) )
                return false;
            if ( !ParseLong( ref p, ref lUniqID ) )
                return false;
            if ( !ParseByte( ref p, ref cFlag ) )
                return false;
            if ( !ParseByte( ref p, ref cRank ) )
                return false;
            if ( !ParseByte( ref p, ref cLevel ) )
                return false;
            if ( !ParseLong( ref p, ref lExp ) )
                return false;
            if ( !ParseUShort( ref p, ref wFeeling ) )
                return false;
            if ( !ParseUShort( ref p, ref wTP ) )
                return false;
            if ( !ParseLong( ref p, ref lUpdateTime ) )
                return false;
            if ( !ParseUInt( ref p, ref uAdvMap ) )
                return false;
            if ( !ParseLong( ref p, ref lAdvTime ) )
                return false;
            // Because the parameter is out, ParseArray must assign uSoldiersID before returning,
            // so the old array is replaced even when the parse then reports false.
            if ( !ParseArray( ref p, out uSoldiersID ) )
                return false;
            if ( !ParseShort( ref p, ref nBaseRandomMaxHP ) )
                return false;
            if ( !ParseShort( ref p, ref nBaseRandomAtk ) )
                return false;
            if ( !ParseShort( ref p, ref nBaseRandomDef ) )
                return false;
            if ( !ParseShort( ref p, ref nBaseRandomNear ) )
                return false;
            if ( !ParseShort( ref p, ref nBaseRandomFar ) )
                return false;
            if ( !ParseShort( ref p, ref nBaseRandomFly ) )
                return false;
            if ( !ParseShort( ref p, ref nReinforceMaxHP ) )
                return false;
            if ( !ParseShort( ref p, ref nReinforceAtk ) )
                return false;
            if ( !ParseShort( ref p, ref nReinforceDef ) )
                return false;
            if ( !ParseShort( ref p, ref nReinforceNear ) )
                return false;
            if ( !ParseShort( ref p, ref nReinforceFar ) )
                return false;
            if ( !ParseShort( ref p, ref nReinforceFly ) )
                return false;
            if ( !ParseByte( ref p, ref cReinforceTimes ) )
                return false;
            if ( !ParseShort( ref p, ref nRankupMaxHP ) )
                return false;
            if ( !ParseShort( ref p, ref nRankupAtk ) )
                return false;
            if ( !ParseShort( ref p, ref nRankupDef ) )
                return false;
            if ( !ParseShort( ref p, ref nRankupNear ) )
                return false;
            if ( !ParseShort( ref p, ref nRankupFar ) )
                return false;
            if ( !ParseShort( ref p, ref nRankupFly ) )
                return false;
            if ( !ParseArray( ref p, out uMagicID ) )
                return false;
            if ( !ParseLong( ref p, ref lDeleteTime ) )
                return false;
            if ( !ParseLong( ref p, ref lTpSetTime ) )
                return false;
            return true;
        }
        #region // 角斧特有
        /// <summary>
        /// 在全局服务器重建英雄时使用的Seed值
        /// 这个值一定要和BuildHero8(DbHero hero, Int32 nSeed)对应
        /// </summary>
        public Int32 GetStatusRebuildSeed()
        {
            // Places nBaseRandomNear in bits 0-7, nBaseRandomFar in bits 8-15, nBaseRandomFly in
            // bits 16-23, and bits 24-31 of the low 32 bits of lUniqID in bits 24-31. The cast
            // binds before the division, which is why only the low 32 bits count. Example: Near 5,
            // Far 3, Fly 1 and lUniqID 0x02000000 give 5 + 768 + 65536 + 33554432 = 33620741. In
            // C#, % keeps the sign of the dividend, and the terms are added, so a negative value
            // adds a negative term rather than a byte.
            Int32 nSeed = ( nBaseRandomNear % 256 ) +
                ( ( nBaseRandomFar % 256 ) << 8 ) +
                ( ( nBaseRandomFly % 256 ) << 16 ) +
                ( ( (Int32)lUniqID / 16777216 % 256 ) << 24 );
            return nSeed;
        }
        /// <summary>
        /// 获取经恢复后的体力值
        /// </summary>
        public UInt16 GetTrueTP()
        {
            UInt16 wTrueTP = 0;

            // The result depends only on lTpSetTime and the local clock, and wTP is not read.
            // Because lTpSetTime is compared with DateTime.Now.Ticks, it is an absolute local time
            // in 100-nanosecond ticks.
            if ( lTpSetTime == 0 )
                wTrueTP = 0;        //完全恢复
            else if ( DateTime.Now.Ticks > lTpSetTime )
                wTrueTP = 0;        //超过时间，完全恢复
            else
            {
                //计算体力恢复
                Int64 lLeftTime = (Int64)( lTpSetTime - DateTime.Now.Ticks ) / 10000000L;
                // Dividing the remaining ticks by 10,000,000 gives whole seconds, and this line
                // turns that into whole 15-minute blocks plus one. Example: 30 minutes left is
                // 1800 s, 1800 / 60 = 30, 30 / 15 = 2, plus 1 gives 3. With 10 minutes left the
                // result is 0 + 1 = 1. A count above 65535 wraps in the UInt16 cast.
                int nAddTP = (int)( lLeftTime / 60L / 15L + 1L );   //加回体力
                wTrueTP = (UInt16)nAddTP;
            }
            return wTrueTP;
        }
        /// <summary>
        /// 从M2C_HERO_DATA拷贝数据，用于精简同步数据量，但在接收服务器不需要M2C_HERO_DATA全量数据的情况
        /// </summary>
        public void CopyHeroData( M2C_HERO_DATA heroDbData )
        {
            // A null source returns early and leaves every field unchanged.
            if ( heroDbData == null )
                return;
            // Copies only the fields declared in this class. ID, Data and the fields M2C_HERO_DATA
            // adds keep their current values.
            login_id = heroDbData.login_id;
            uID = heroDbData.uID;
            lUniqID = heroDbData.lUniqID;
            cFlag = heroDbData.cFlag;
            cRank = heroDbData.cRank;
            cLevel = heroDbData.cLevel;
            lExp = heroDbData.lExp;
            wFeeling = heroDbData.wFeeling;
            wTP = heroDbData.wTP;
            lUpdateTime = heroDbData.lUpdateTime;
            uAdvMap = heroDbData.uAdvMap;
            lAdvTime = heroDbData.lAdvTime;
            // Arrays are copied by reference, so both objects then share the same soldier array,
            // and later the same magic array. A change to an element shows in both objects.
            uSoldiersID = heroDbData.uSoldiersID;
            nBaseRandomMaxHP = heroDbData.nBaseRandomMaxHP;
            nBaseRandomAtk = heroDbData.nBaseRandomAtk;
            nBaseRandomDef = heroDbData.nBaseRandomDef;
            nBaseRandomNear = heroDbData.nBaseRandomNear;
            nBaseRandomFar = heroDbData.nBaseRandomFar;
            nBaseRandomFly = heroDbData.nBaseRandomFly;
            nReinforceMaxHP = heroDbData.nReinforceMaxHP;
            nReinforceAtk = heroDbData.nReinforceAtk;
            nReinforceDef = heroDbData.nReinforceDef;
            nReinforceNear = heroDbData.nReinforceNear;
            nReinforceFar = heroDbData.nReinforceFar;
            nReinforceFly = heroDbData.nReinforceFly;
            cReinforceTimes = heroDbData.cReinforceTimes;
            nRankupMaxHP = heroDbData.nRankupMaxHP;
            nRankupAtk = heroDbData.nRankupAtk;
            nRankupDef = heroDbData.nRankupDef;
            nRankupNear = heroDbData.nRankupNear;
            nRankupFar = heroDbData.nRankupFar;
            nRankupFly = heroDbData.nRankupFly;
            uMagicID = heroDbData.uMagicID;
            lDeleteTime = heroDbData.lDeleteTime;
            lTpSetTime = heroDbData.lTpSetTime;
        }
        #endregion
    }
}
