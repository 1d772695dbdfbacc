/*
 * Describes one exploration entry: an id, a name, a count read from the time column, a reward type
 * and five parameters. The two getters expose parameter slots 1 and 2.
 */
namespace TELRELIN.GameData
{
    public class _EXPLOREDATA_ : _GAMEDATA_<_EXPLOREDATA_>
    {
        public enum Type
        {
            CRYSTAL = 1,
            /// <summary>
            /// Values after CRYSTAL count up implicitly: EGG is 2, SNAKE_BOSS 3 and ITEM 4,
            /// matching the byte cast into type.
            /// </summary>
            EGG,
            SNAKE_BOSS,
            ITEM,
        }

        // data members.

            public uint uID = GetUInt("id");														
            public string pName = GetString("name");									
            public uint uMinute = GetUInt("time");											
            public Type type = (Type)GetByte("type");
            public int[] nParam = GetintToArray("param", 5);                             			       
     

        //get data member functions.

            public int GetAddFeelingDown()
            { 
                return nParam[1]; 
            }
            public int GetAddFeelingUp()
            { 
                return nParam[2]; 
            }
    }
}
