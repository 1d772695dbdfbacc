/*
 * Declares one row of adventurer profile data: a name, a sprite location, descriptive text fields
 * and several numeric values. Each field is filled from the column it names, through the base
 * class's static getters, as the row is built.
 */
namespace TELRELIN.GameData
{
    public class _BOOKDATA_ : _GAMEDATA_<_BOOKDATA_>
    {
		public uint uAdventurerID = GetUInt("adventurerid");														
		public string pName = GetString("name");														
		public string pAtlas = GetString("atlas");														
		public string pSprite = GetString("sprite");														
		public string pOccupation = GetString("occupation");														
		/// <summary>
		/// Height, weight, age and the birthday month and day are kept as strings, exactly as read.
		/// </summary>
		public string pHeight = GetString("height");														
		public string pWeight = GetString("weight");														
		public string pAge = GetString("age");														
		public string pMonth = GetString("month");														
		public string pDay = GetString("day");														
		public string pLove = GetString("love");														
		public string pHate = GetString("hate");		
		public uint uFDialog = GetUInt("fdialog");																										
		public uint uRelationship = GetUInt("relationship");																					
		public uint uBonusPoint = GetUInt("bonuspoint"); 
    }
}
