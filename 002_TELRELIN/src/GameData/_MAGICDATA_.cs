/*
 * Describes a magic record whose field initializers read its name, sprite, target range, three
 * effect rules with their parameter, round and probability arrays, and a stat modifier block. Each
 * record with a positive group and level is also indexed in a static sorted list, which
 * GetMagicGroupLevel searches and Load empties before the inherited loader runs. The static
 * helpers turn a range, a rule with its numbers, or a stat block into display text, using string
 * entries fetched by numeric id from _STRINGDATA_. They also map a rule to an icon sprite name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _MAGICDATA_ : _GAMEDATA_<_MAGICDATA_>
    {
        /// <summary>
        /// Lets TryLoadAttribData read each stat key through the inherited GetInt. Because it is a
        /// static field, it is assigned before any instance initializer that uses it runs.
        /// </summary>
        static _ATTRIBDATA_.LoadFunc nLoad = delegate ( string p ) { return GetInt( p ); };

        //! 技能名称
        public string pName = GetString( "name" );

        //! 技能资源包
        public string pAtlas = GetString( "atlas" );

        //! 技能资源名称
        public string pSprite = GetString( "sprite" );

        //! 技能属性
        public byte cColor = GetByte( "color" );

        //! 技能组
        public uint uGroup = GetUInt( "group" );

        //! 技能等级
        public byte cLevel = GetByte( "level" );

        //! 动画段数
        public int nHitTime = GetInt( "hit_time" );

        //! 1-策略类型:我方单体
        //! 2-策略类型:敌方单体
        //! 3-策略类型:我方随机
        //! 4-策略类型:敌方随机
        //! 5-策略类型:我方邻近 对于法术目标上下单位也会受到影响
        //! 6-策略类型:敌方邻近 对于法术目标上下单位也会受到影响
        //! 7-策略类型:我方全体
        //! 8-策略类型:敌方全体
        //! 9-策略类型:我方个体 只适用于自我增幅
        public Type cRange = (Type)GetByte( "range" );

        //! 法术效果规则
        public Rule[] cRule = new Rule[] { (Rule)GetByte( "rule1" ), (Rule)GetByte( "rule2" ), (Rule)GetByte( "rule3" ) };

        //! 规则参数 负数表示降低
        public int[] nParam = GetintToArray( "param", 3 );

        //! 次数
        public int[] nRound = GetintToArray( "round", 3, 1 );

        //! 几率
        public int[] nProb = GetintToArray( "prob", 3 );

        //! 备注
        public string pComment = GetString( "comment" );

        //! 属性增幅参数
        //! 为负 表示降低效果
        public _ATTRIBDATA_ Attr = _ATTRIBDATA_.TryLoadAttribData( nLoad );

        /// <summary>
        /// The key is uGroup * 256 + cLevel, so group 3 level 2 is stored at 770. Because cLevel is
        /// a byte, every level in a group gets its own key.
        /// </summary>
        static SortedList<uint, _MAGICDATA_> g_MagicGroups = new SortedList<uint, _MAGICDATA_>();
        /// <summary>
        /// Field initializers run before this body, so uGroup and cLevel already hold their loaded
        /// values here. A record with either value at 0 is not indexed, and a second record with
        /// the same group and level makes SortedList.Add throw ArgumentException.
        /// </summary>
        public _MAGICDATA_()
        {
            if ( uGroup > 0 && cLevel > 0 )
                g_MagicGroups.Add( uGroup * 256 + cLevel, this );
        }

        public bool IsNormal()
        {
            // Only the inherited id decides this; ids up to and including 100 return true, and the
            // range and rules are not consulted.
            return id <= 100;
        }

        //! 断定该法术是否是攻击类法术
        public bool IsAttack()
        {
            // Only the four enemy-targeting ranges count. IsAssist checks the four our-side ones,
            // so OurBody, None and any unnamed cast value make both methods false.
            return cRange == Type.EnemySingle
                || cRange == Type.EnemyRandom
                || cRange == Type.EnemyNext
                || cRange == Type.EnemyAll;
        }

        //! 判定是否是辅助类技能
        public bool IsAssist()
        {
            return cRange == Type.OurSingle
                || cRange == Type.OurRandom
                || cRange == Type.OurNext
                || cRange == Type.OurAll;
        }

        //! 通过组Id, 等级获取
        public static _MAGICDATA_ GetMagicGroupLevel( uint group, byte level )
        {
            _MAGICDATA_ value = null;
            // The key must be built exactly as in the constructor. A miss returns null, and so
            // does any request with group 0 or level 0, because such records are never indexed.
            if ( !g_MagicGroups.TryGetValue( group * 256 + level, out value ) )
                return null;

            return value;
        }

        //! 每次加载时先清空成员
        public static new void Load( List<Hashtable> Data_list )
        {
            // Static hiding means this clear happens only when the method is called as
            // _MAGICDATA_.Load; calling the base Load directly skips it. Emptying the index first
            // keeps keys from an earlier load from colliding with records constructed afterwards,
            // which would make the constructor's Add throw.
            g_MagicGroups.Clear();
            _GAMEDATA_<_MAGICDATA_>.Load( Data_list );
        }

        #region 重构后

        /// <summary>
        /// Values run from None = 0 to OurBody = 9, matching the 1-9 numbering in the cRange
        /// comment. cRange is cast straight from a byte and C# does not check that cast, so Num and
        /// any larger value fall to the default branch of every switch here.
        /// </summary>
        public enum Type
        {
            None,
            OurSingle,  // 我方单体
            EnemySingle,    // 敌方单体
            OurRandom,  // 我方随机
            EnemyRandom,    // 敌方随机
            OurNext,    // 我方邻近
            EnemyNext,  // 敌方邻近
            OurAll, // 我方全体
            EnemyAll,   // 敌方全体
            OurBody,    // 我方个体
            Num
        }

        /// <summary>
        /// Rules are numbered from None = 0 to CosmosShield = 11, which are the byte values read
        /// from rule1 to rule3. None and CosmosShield have no case in GetDetailString or
        /// GetSmallIcon, and Buff has none in GetSmallIcon, so these give empty strings there.
        /// </summary>
        public enum Rule
        {
            None,
            Damage,// 伤害
            Recover,// 回复
            Reborn,// 复活
            Buff, // 增益
            Poison, // 减益
            Seal, // 封印
            Shield, // 防御
            Remove, // 净化
            Rebound, // 反射
            Absorb, // 吸收
            CosmosShield // 防壁
        }

        #endregion


        //! 获取当前的MAGIC 范围 名称
        public static string GetRangeString( Type RangeData )
        {
            // Our-side ranges map to ids 2002-2005 and enemy ones to 2006-2009, which is not enum
            // order; for example EnemySingle, value 2, gives entry 2006. None, Num and unnamed
            // values return an empty string.
            switch ( RangeData )
            {
                case Type.OurSingle:
                    return _STRINGDATA_.GetData( 2002 ).pString;
                case Type.OurRandom:
                    return _STRINGDATA_.GetData( 2003 ).pString;
                case Type.OurNext:
                    return _STRINGDATA_.GetData( 2004 ).pString;
                case Type.OurAll:
                    return _STRINGDATA_.GetData( 2005 ).pString;
                case Type.EnemySingle:
                    return _STRINGDATA_.GetData( 2006 ).pString;
                case Type.EnemyRandom:
                    return _STRINGDATA_.GetData( 2007 ).pString;
                case Type.EnemyNext:
                    return _STRINGDATA_.GetData( 2008 ).pString;
                case Type.EnemyAll:
                    return _STRINGDATA_.GetData( 2009 ).pString;
                case Type.OurBody:
                    return _STRINGDATA_.GetData( 2010 ).pString;
                default:
                    return string.Empty;
            }
        }
        //! 获取MAGIC的效果的描述
        public static string GetDetailString( Rule RuleData, int nParamData, int nRoundData, int nProData, _ATTRIBDATA_ AttribData )
        {
            // Each case formats one string entry with arguments built from the numbers. A
            // probability of exactly 100 is shown as empty text and any other value as 'n%', so 30
            // gives '30%'; unhandled rules and unmatched sub-parameters return an empty string.
            string sDetail = string.Empty;
            switch ( RuleData )
            {
                case Rule.Damage:// 伤害(HP-参数值%-回合)                    
                    // Multi-round damage appends the round count, so param 120 over 3 rounds
                    // formats '120% X 3'; one round or fewer gives just '120%'.
                    if ( nRoundData > 1 )
                        sDetail = string.Format( _STRINGDATA_.GetData( 2012 ).pString, nParamData.ToString() + "% X " + nRoundData.ToString() );
                    else
                        sDetail = string.Format( _STRINGDATA_.GetData( 2012 ).pString, nParamData.ToString() + "%" );
                    return sDetail;
                case Rule.Recover:// 回复(回复参数值%)
                    // Unlike damage, recovery text has no percent sign: 50 over 2 rounds gives '50
                    // X 2', and a single round passes the bare int.
                    if ( nRoundData > 1 )
                        sDetail = string.Format( _STRINGDATA_.GetData( 2013 ).pString, nParamData.ToString() + " X " + nRoundData.ToString() );
                    else
                        sDetail = string.Format( _STRINGDATA_.GetData( 2013 ).pString, nParamData );
                    return sDetail;
                case Rule.Reborn:// 复活(复活参数值%)
                    sDetail = string.Format( _STRINGDATA_.GetData( 2014 ).pString, ( nParamData ).ToString() + "%" );
                    return sDetail;
                case Rule.Buff:// 增益(增幅效果)
                    // The entry gets three arguments: the probability text, the round count, and
                    // the newline-joined stat lines that GetBuffString builds from AttribData.
                    sDetail = string.Format( _STRINGDATA_.GetData( 2015 ).pString
                        , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                        , nRoundData
                        , GetBuffString( AttribData ) );
                    return sDetail;
                case Rule.Poison:// 减益(减益效果)
                    // The sign of the parameter picks the entry: a positive value uses 2030, zero
                    // or a negative value uses 2031, and only the magnitude is shown, so -15
                    // formats '15%'.
                    sDetail = string.Format( _STRINGDATA_.GetData( nParamData > 0 ? 2030u : 2031u ).pString
                        , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                        , Math.Abs( nParamData ).ToString() + "%"
                        , nRoundData );
                    return sDetail;
                case Rule.Seal:// 封印(参数-回合数)                   
                    // Parameters 1 to 4 select entries 2032 to 2035, all taking probability and
                    // rounds; any other value returns the still-empty sDetail.
                    switch ( nParamData )
                    {
                        case 1:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2032 ).pString
                                , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                                , nRoundData );
                            return sDetail;
                        case 2:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2033 ).pString
                                , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                                , nRoundData );
                            return sDetail;
                        case 3:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2034 ).pString
                                , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                                , nRoundData );
                            return sDetail;
                        case 4:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2035 ).pString
                                , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                                , nRoundData );
                            return sDetail;
                        default:
                            return sDetail;
                    }
                case Rule.Shield:// 防御(防御回合)
                    // The shield parameter is passed as a bare number between the probability and
                    // the rounds, without a percent sign.
                    sDetail = string.Format( _STRINGDATA_.GetData( 2036 ).pString
                        , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                        , nParamData
                        , nRoundData );
                    return sDetail;
                case Rule.Remove:// 净化(参数-回合数)                    
                    // Parameters 1 to 3 select entries 2037 to 2039, which receive only the
                    // probability text; the rounds are not passed.
                    switch ( nParamData )
                    {
                        case 1:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2037 ).pString
                                , ( nProData == 100 ? string.Empty : nProData.ToString() + "%" ) );
                            return sDetail;
                        case 2:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2038 ).pString
                                , ( nProData == 100 ? string.Empty : nProData.ToString() + "%" ) );
                            return sDetail;
                        case 3:
                            sDetail = string.Format( _STRINGDATA_.GetData( 2039 ).pString
                                , ( nProData == 100 ? string.Empty : nProData.ToString() + "%" ) );
                            return sDetail;
                        default:
                            return sDetail;
                    }
                // Rebound and Absorb format the same way and differ only in entry id: probability,
                // then the parameter as a percentage, then rounds.
                case Rule.Rebound:// 反射(反射几率-回合数)
                    sDetail = string.Format( _STRINGDATA_.GetData( 2040 ).pString
                        , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                        , ( nParamData ).ToString() + "%"
                        , nRoundData );
                    return sDetail;
                case Rule.Absorb:// 吸收(吸收几率-吸收百分比-回合数)
                    sDetail = string.Format( _STRINGDATA_.GetData( 2041 ).pString
                        , nProData == 100 ? string.Empty : nProData.ToString() + "%"
                        , ( nParamData ).ToString() + "%"
                        , nRoundData );
                    return sDetail;
                default:
                    return string.Empty;
            }
        }
        //! 获取MAGIC的效果的描述
        public static string GetBuffString( _ATTRIBDATA_ AttribData )
        {
            // Builds one line per nonzero stat in the order MaxHP, ATK, Resume, DEF, Hit, Dodge,
            // Critical, each from a raise entry or a lower entry. A newline is added only once
            // text exists, so the first line has no leading break. nResistance is not read, so a
            // block whose only nonzero stat is resistance returns an empty string.
            string sDetail = string.Empty;
            // 属性信素
            if ( AttribData.nMaxHP > 0 )
                sDetail = string.Format( _STRINGDATA_.GetData( 2016 ).pString, AttribData.nMaxHP );
            else if ( AttribData.nMaxHP < 0 )
                sDetail = string.Format( _STRINGDATA_.GetData( 2017 ).pString, Math.Abs( AttribData.nMaxHP ) );

            // Example: nMaxHP 0, nATK 10 and nDEF -5 give entry 2018 filled with 10, then a
            // newline and entry 2023 filled with '5%'.
            if ( AttribData.nATK > 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2018 ).pString, AttribData.nATK );
            else if ( AttribData.nATK < 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2019 ).pString, Math.Abs( AttribData.nATK ) );

            if ( AttribData.nResume > 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2020 ).pString, AttribData.nResume );
            else if ( AttribData.nResume < 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2021 ).pString, Math.Abs( AttribData.nResume ) );

            // From DEF onward, the lowering entries receive the magnitude as 'n%' text. Lowering
            // MaxHP, ATK and Resume, and every raise, pass the bare number instead.
            if ( AttribData.nDEF > 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2022 ).pString, AttribData.nDEF );
            else if ( AttribData.nDEF < 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2023 ).pString, Math.Abs( AttribData.nDEF ).ToString() + "%" );

            if ( AttribData.nHit > 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2024 ).pString, AttribData.nHit );
            else if ( AttribData.nHit < 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2025 ).pString, Math.Abs( AttribData.nHit ).ToString() + "%" );

            if ( AttribData.nDodge > 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2026 ).pString, AttribData.nDodge );
            else if ( AttribData.nDodge < 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2027 ).pString, Math.Abs( AttribData.nDodge ).ToString() + "%" );

            if ( AttribData.nCritical > 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2028 ).pString, AttribData.nCritical );
            else if ( AttribData.nCritical < 0 )
                sDetail += ( sDetail == string.Empty ? string.Empty : "\n" ) + string.Format( _STRINGDATA_.GetData( 2029 ).pString, Math.Abs( AttribData.nCritical ).ToString() + "%" );

            return sDetail;
        }
        //! 获取MAGIC的效果小图片
        public static string GetSmallIcon( Rule RuleData, int nParamData )
        {
            // Poison picks the _Pos name only for a positive parameter, so 0 gets Poison_Neg. Seal
            // and Remove use the same 1-4 and 1-3 parameter numbering as GetDetailString, and
            // unmatched values give an empty name.
            switch ( RuleData )
            {
                case Rule.Damage:// 伤害
                    return "Damage";
                case Rule.Recover:// 回复
                    return "Recover";
                case Rule.Reborn:// 复活
                    return "Reborn";
                case Rule.Poison:// 减益
                    if ( nParamData > 0 )
                        return "Poison_Pos";
                    else
                        return "Poison_Neg";
                case Rule.Seal:// 封印                 
                    switch ( nParamData )
                    {
                        case 1:
                            return "Seal_Atk";
                        case 2:
                            return "Seal_Enemy";
                        case 3:
                            return "Seal_Our";
                        case 4:
                            return "Seal_Stupor";
                        default:
                            return string.Empty;
                    }
                case Rule.Shield:// 防御
                    return "Shield";
                case Rule.Remove:// 净化                   
                    switch ( nParamData )
                    {
                        case 1:
                            return "Remove_Pos";
                        case 2:
                            return "Remove_Neg";
                        case 3:
                            return "Remove_All";
                        default:
                            return string.Empty;
                    }
                case Rule.Rebound:// 反射
                    return "Rebound";
                case Rule.Absorb:// 吸收
                    return "Absorb";
                default:
                    return string.Empty;
            }
        }

    }
}
