namespace TELRELIN.GameData
{
    /// <summary>
    /// A leader peculiarity: a stat bonus for the team members whose attack type matches cRange.
    /// </summary>
    public class _PECULIARITYDATA_ : _GAMEDATA_<_PECULIARITYDATA_>
    {
        static _ATTRIBDATA_.LoadFunc s_AddLoader = delegate ( string p ) { return GetInt( p + "_add" ); };
        static _ATTRIBDATA_.LoadFunc s_RateLoader = delegate ( string p ) { return GetInt( p + "_rate" ); };

        public string pName     = GetString( "name" );
        public string pDetail   = GetString( "detail" );

        /// <summary>
        /// The attack type (_GAMEDATA_.AtkType) that gets the bonus; NONE (4) means every type.
        /// </summary>
        public byte cRange      = GetByte( "range" );

        /// <summary>
        /// Day of the week (7 = Sunday) on which the bonus is raised; 0 means none.
        /// </summary>
        public byte cWeek       = GetByte( "week" );

        /// <summary>
        /// Flat bonus, scaled by rate/100 in battle; read from the columns max_hp_add, atk_add ...
        /// </summary>
        public _ATTRIBDATA_ AttrAdd = _ATTRIBDATA_.TryLoadAttribData( s_AddLoader );

        /// <summary>
        /// Bonus in proportion to the base stats, scaled by rate/10000 in battle; read from the
        /// columns max_hp_rate, atk_rate ...
        /// </summary>
        public _ATTRIBDATA_ AttrRate = _ATTRIBDATA_.TryLoadAttribData( s_RateLoader );
    }
}
