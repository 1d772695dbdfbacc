/*
 * Describes one relationship set: a name plus five parallel ten-element string arrays read from
 * columns.
 */
namespace TELRELIN.GameData
{
    public class _RELATIONSHIPDATA_ : _GAMEDATA_<_RELATIONSHIPDATA_>
    {
        /// <summary>
        /// Ten single-bit flags with values 1 through 512 (RELATIONSHIP_10 is 1 &lt;&lt; 9). Any
        /// combination fits in one uint mask and can be tested with a bitwise AND.
        /// </summary>
        public const uint RELATIONSHIP_1 = 0x1;
        public const uint RELATIONSHIP_2 = 0x1 << 1;
        public const uint RELATIONSHIP_3 = 0x1 << 2;
        public const uint RELATIONSHIP_4 = 0x1 << 3;
        public const uint RELATIONSHIP_5 = 0x1 << 4;
        public const uint RELATIONSHIP_6 = 0x1 << 5;
        public const uint RELATIONSHIP_7 = 0x1 << 6;
        public const uint RELATIONSHIP_8 = 0x1 << 7;
        public const uint RELATIONSHIP_9 = 0x1 << 8;
        public const uint RELATIONSHIP_10 = 0x1 << 9;
 
        public string pName = GetString("name");
        public string[] pRID = GetStringToArray("rid", 10);
        public string[] pRName = GetStringToArray("rname", 10);
        public string[] pRDescript = GetStringToArray("rdescript", 10);
        public string[] pRQuest = GetStringToArray("rquest", 10);
        public string[] pRFeeling = GetStringToArray("rfeeling", 10);
    }
}
