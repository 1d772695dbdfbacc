/*
 * Describes a monster record whose field initializers read its name, sprite, attack type, drop
 * settings, normal attack id, stat modifier block, four skill ids and shield text through the
 * inherited getters. Unlike the magic record, it keeps no index of its own.
 */
namespace TELRELIN.GameData
{
    public class _MONSTERDATA_ : _GAMEDATA_<_MONSTERDATA_>
    {
        /// <summary>
        /// Same adapter as in the magic record: it routes the stat keys read by TryLoadAttribData
        /// to the inherited GetInt, and because it is static it is ready before Attr is
        /// initialized.
        /// </summary>
        static _ATTRIBDATA_.LoadFunc nLoad = delegate ( string p ) { return GetInt( p ); };

        //! 奇兽名称
        public string pName = GetString( "name" );

        //! 奇兽资源包
        public string pAtlas = GetString( "atlas" );

        //! 奇兽资源图片
        public string pSprite = GetString( "sprite" );

        //! 攻击方式
        public _GAMEDATA_.AtkType cType = (_GAMEDATA_.AtkType)GetByte( "atk_type" );

        //! 掉落冒险者
        public uint uDropAdventurer = GetUInt( "drop_adventurer" );

        //! 掉落冒险者等级
        public byte cDropRank = GetByte( "drop_rank" );

        //! 掉落等级几率
        public int nDropProb = GetInt( "drop_prob" );

        //! 掉落道具
        public uint uDropItem = GetUInt( "drop_item" );

        //! 掉落道具几率
        public int nDropItemProb = GetInt( "drop_itemprob" );

        //! 普通攻击
        public uint uNormalAttack = GetUInt( "normal_attack" );

        //! 属性增幅参数
        //! 为负 表示降低效果
        public _ATTRIBDATA_ Attr = _ATTRIBDATA_.TryLoadAttribData( nLoad );

        //! 技能
        public uint[] uSkills = GetUIntToArray( "skill_", 4 );
        public string pShields = GetString( "shield" );
    }
}
