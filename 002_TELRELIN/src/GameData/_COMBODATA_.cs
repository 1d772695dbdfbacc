/*
 * Holds a combination rule that matches magic entries by color or by group against three parameter
 * values, plus four magic and effect pairs. The one-argument IsSatisfy checks a single entry
 * against any parameter. The three-argument form needs all three entries to match the parameters
 * in some order, and returns the pairs reordered to follow the entries.
 */
namespace TELRELIN.GameData
{
    public class _COMBODATA_ : _GAMEDATA_<_COMBODATA_>
    {
        public enum Condition
        {
            ColorCombination = 1,
            GroupCombination = 2,
        }
		
		public Condition cCondition = (Condition)GetByte("condition");  
        public int[] nParam = GetintToArray("param", 3);	
        public int[] nMagic = GetintToArray("magic", 4);
        public int[] nEffect = GetintToArray("effect", 4);
        
        /// <summary>
        /// Returns true when the entry's attribute, chosen by cCondition, equals any of the three
        /// params. A null entry or an unrecognised condition gives false.
        /// </summary>
        public bool IsSatisfy(_MAGICDATA_ magicdata)
        {
            if (magicdata == null) return false;
            switch (cCondition)
            {
                case Condition.ColorCombination:
                    for (int i = 0;i<3;i++)
                    {
                        if (magicdata.cColor == (byte)nParam[i])
                            return true;
                    }
                    break;
                case Condition.GroupCombination:
                     for (int i = 0; i < 3; i++)
                     {
                         if ((int)magicdata.uGroup == nParam[i])
                             return true;
                     }
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Tries all six orderings of the params against the three entries' attributes. It returns
        /// eight ints as magic/effect pairs, with the pair whose param matched the first entry
        /// placed first; pair 3 always stays last.
        /// </summary>
        public int[] IsSatisfy(_MAGICDATA_ magicdata1, _MAGICDATA_ magicdata2, _MAGICDATA_ magicdata3 )
        {
            int[] cType = null;
            if( magicdata1 == null || magicdata2 == null || magicdata3 == null ) return null;
            switch (cCondition)
            {
                case Condition.ColorCombination:
                    {
                        cType = new int[] { magicdata1.cColor, magicdata2.cColor, magicdata3.cColor };
                    }break;
                case Condition.GroupCombination:
                    {
                        cType = new int[] { (int)magicdata1.uGroup, (int)magicdata2.uGroup, (int)magicdata3.uGroup };
                    }break;
                default:
                    return null;
            }

            // Example: params {1,2,3} and entry values {2,1,3} fail the first two tests and match
            // the third, giving pairs 1, 0, 2, 3. With repeated params the earliest matching test
            // wins. No match returns null.
            if (cType[0] == nParam[0] && cType[1] == nParam[1] && cType[2] == nParam[2])
                return new int[] { nMagic[0], nEffect[0], nMagic[1], nEffect[1], nMagic[2], nEffect[2], nMagic[3], nEffect[3] };
            else if (cType[0] == nParam[0] && cType[1] == nParam[2] && cType[2] == nParam[1])
                return new int[] { nMagic[0], nEffect[0], nMagic[2], nEffect[2], nMagic[1], nEffect[1], nMagic[3], nEffect[3] };
            else if (cType[0] == nParam[1] && cType[1] == nParam[0] && cType[2] == nParam[2])
                return new int[] { nMagic[1], nEffect[1], nMagic[0], nEffect[0], nMagic[2], nEffect[2], nMagic[3], nEffect[3] };
            else if (cType[0] == nParam[1] && cType[1] == nParam[2] && cType[2] == nParam[0])
                return new int[] { nMagic[1], nEffect[1], nMagic[2], nEffect[2], nMagic[0], nEffect[0], nMagic[3], nEffect[3] };
            else if (cType[0] == nParam[2] && cType[1] == nParam[0] && cType[2] == nParam[1])
                return new int[] { nMagic[2], nEffect[2], nMagic[0], nEffect[0], nMagic[1], nEffect[1], nMagic[3], nEffect[3] };
            else if (cType[0] == nParam[2] && cType[1] == nParam[1] && cType[2] == nParam[0])
                return new int[] { nMagic[2], nEffect[2], nMagic[1], nEffect[1], nMagic[0], nEffect[0], nMagic[3], nEffect[3] };
            else
                return null;
        }       
    }
}
