/*
 * Describes one exchange rule: an id, a type whose only defined value is POINT2CRYSTAL, and two
 * parameters.
 */
namespace TELRELIN.GameData
{
    public class _EXCHANGEDATA_ : _GAMEDATA_<_EXCHANGEDATA_>
    {
        public enum Type
        {
            POINT2CRYSTAL = 1,
        }
        public uint uID = GetUInt("id");														
        public Type type = (Type)GetByte("type");
        public int[] nParam = GetintToArray("param", 2);
        
    }
}
