/*
 * Holds one first-name string and one last-name string read from the table.
 */
namespace TELRELIN.GameData
{
    public class _RANDOMNAMEDATA_ : _GAMEDATA_<_RANDOMNAMEDATA_>
    {
        public string pFirst = GetString("first");
        public string pLast = GetString("last");
    }
}
