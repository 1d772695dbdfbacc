/*
 * Holds eight integer stats as one value object and does arithmetic on them. Each operator builds
 * a new instance field by field and leaves both operands unchanged. TryLoadAttribData fills an
 * instance through a caller-supplied lookup, which is how the magic and monster records read their
 * stat keys.
 */
namespace TELRELIN.GameData
{
    public class _ATTRIBDATA_ : _GAMEDATA_<uint, _ATTRIBDATA_>
    {
        public int nMaxHP;
        public int nATK;
        public int nResume;
        public int nDEF;
        public int nHit;
        public int nDodge;
        public int nCritical;
        public int nResistance;

        public _ATTRIBDATA_()
        {
            nMaxHP = 0;
            nATK = 0;
            nResume = 0;
            nDEF = 0;
            nHit = 0;
            nDodge = 0;
            nCritical = 0;
            nResistance = 0;
        }

        /// <summary>
        /// Copies all eight fields, so later changes to either object do not affect the other; a
        /// null argument throws NullReferenceException.
        /// </summary>
        public _ATTRIBDATA_(_ATTRIBDATA_ attr)
        {
            nMaxHP = attr.nMaxHP;
            nATK = attr.nATK;
            nResume = attr.nResume;
            nDEF = attr.nDEF;
            nHit = attr.nHit;
            nDodge = attr.nDodge;
            nCritical = attr.nCritical;
            nResistance = attr.nResistance;
        }

        //! 读取属性脚本
        public delegate int LoadFunc(string p);
        /// <summary>
        /// Calls func once per stat, in field order, and stores each result unchanged; any
        /// exception from func propagates to the caller.
        /// </summary>
        public static _ATTRIBDATA_ TryLoadAttribData( LoadFunc func )
        {
            return new _ATTRIBDATA_
            {
                nMaxHP = func( "max_hp" ),
                nATK = func( "atk" ),
                nResume = func( "resume" ),
                nDEF = func( "def" ),
                nHit = func( "hit" ),
                nDodge = func( "dodge" ),
                nCritical = func( "critical" ),
                nResistance = func( "resistance" )
            };
        }

        public override string ToString()
        {
            // Joins the fields in declaration order with '-'; for example MaxHP 100, ATK -5 and
            // the rest 0 give 100--5-0-0-0-0-0-0.
            return nMaxHP + "-" 
            + nATK + "-" 
            + nResume + "-" 
            + nDEF + "-" 
            + nHit + "-" 
            +nDodge + "-" 
            +nCritical + "-" 
            +nResistance;
        }

        /// <summary>
        /// Adds field by field; sums past the int range wrap silently unless compiled in a checked
        /// context, and a null operand throws NullReferenceException.
        /// </summary>
        public static _ATTRIBDATA_ operator + ( _ATTRIBDATA_ attr1, _ATTRIBDATA_ attr2 )
        {
            return new _ATTRIBDATA_
            {
                nMaxHP = attr1.nMaxHP + attr2.nMaxHP,
                nATK = attr1.nATK + attr2.nATK,
                nResume = attr1.nResume + attr2.nResume,
                nDEF = attr1.nDEF + attr2.nDEF,
                nHit = attr1.nHit + attr2.nHit,
                nDodge = attr1.nDodge + attr2.nDodge,
                nCritical = attr1.nCritical + attr2.nCritical,
                nResistance = attr1.nResistance + attr2.nResistance
            };
        }

        /// <summary>
        /// Multiplies matching fields, so ATK 20 times ATK 3 gives 60; the result is a full
        /// eight-field record, not a single dot product.
        /// </summary>
        public static _ATTRIBDATA_ operator * ( _ATTRIBDATA_ attr1, _ATTRIBDATA_ attr2 )
        {
            return new _ATTRIBDATA_
            {
                nMaxHP = attr1.nMaxHP * attr2.nMaxHP,
                nATK = attr1.nATK * attr2.nATK,
                nResume = attr1.nResume * attr2.nResume,
                nDEF = attr1.nDEF * attr2.nDEF,
                nHit = attr1.nHit * attr2.nHit,
                nDodge = attr1.nDodge * attr2.nDodge,
                nCritical = attr1.nCritical * attr2.nCritical,
                nResistance = attr1.nResistance * attr2.nResistance
            };
        }

        /// <summary>
        /// Scales every field by n; a negative n flips the sign of each stat.
        /// </summary>
        public static _ATTRIBDATA_ operator * ( _ATTRIBDATA_ attr1, int n )
        {
            return new _ATTRIBDATA_
            {
                nMaxHP = attr1.nMaxHP * n,
                nATK = attr1.nATK * n,
                nResume = attr1.nResume * n,
                nDEF = attr1.nDEF * n,
                nHit = attr1.nHit * n,
                nDodge = attr1.nDodge * n,
                nCritical = attr1.nCritical * n,
                nResistance = attr1.nResistance * n
            };
        }

        /// <summary>
        /// Integer division truncates toward zero in each field, so ATK 7 / 2 gives 3 and -7 / 2
        /// gives -3; an n of 0 throws DivideByZeroException.
        /// </summary>
        public static _ATTRIBDATA_ operator / ( _ATTRIBDATA_ attr1, int n )
        {
            return new _ATTRIBDATA_
            {
                nMaxHP = attr1.nMaxHP / n,
                nATK = attr1.nATK / n,
                nResume = attr1.nResume / n,
                nDEF = attr1.nDEF / n,
                nHit = attr1.nHit / n,
                nDodge = attr1.nDodge / n,
                nCritical = attr1.nCritical / n,
                nResistance = attr1.nResistance / n
            };
        }
    }
}
