/*
 * Describes one dialog entry: an id, a name, an unsigned array from the gp column, description and
 * explore texts, and twenty dialog lines.
 */
namespace TELRELIN.GameData
{
    public class _FDIALOGDATA_ : _GAMEDATA_<_FDIALOGDATA_>
    {
		public uint uID = GetUInt("id");														
		public string pName = GetString("name");													
		public uint[] uGP = GetUIntArray("gp");														
		public string pDescription = GetString("description");														
		public string pExplore = GetString("explore");														
		public string[] pDialog = GetStringToArray("text", 20);         
    }
}
