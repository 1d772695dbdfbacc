/*
 * Defines game-data row types whose fields are read by column name through the _GAMEDATA_ base
 * getters as each instance is constructed. _ADVENTURERDATA_ adds attribute scaling by level and
 * rank, sprite choices by rank, and a bit layout for team and state flags. _STRINGDATA_ lets the
 * row with id 3001 supply the shared character blacklist. _EXPDATA_ and _GUILDDATA_ build
 * per-column level tables in their own static Load, which must run before their g_ statics are
 * read. _RANKUPDATA_ and _TUTORIALDATA_ pass custom key functions to the base keyed Load, and
 * tutorial steps are later fetched by id range.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
	public class _ADVENTURERDATA_ : _GAMEDATA_<_ADVENTURERDATA_>
	{
		public const string pHeadPhotoRoute = "Data/headphoto/headphoto";

		public const string pTypeRoute = "THSGUIEx/Texture/01_TextureAltas/BattleScreen/BattleScreenUI";
		public const string pTypeName = "OutsideFrame_";
		/// <summary>
		/// Base attributes are read as plain integer columns, keyed by the name the attribute
		/// loader passes in.
		/// </summary>
		private static _ATTRIBDATA_.LoadFunc s_BaseAttribLoader = delegate(string p) {
			return GetInt(p);
		};
		/// <summary>
		/// Growth values come from the matching "&lt;name&gt;_add" column as a float scaled by 100
		/// and truncated, so 1.5 becomes 150 and 0.015 becomes 1.
		/// </summary>
		private static _ATTRIBDATA_.LoadFunc s_AddAttribLoader = delegate(string p) {
			return (int)(GetFloat(p + "_add") * 100f);
		};
		public string pName = GetString("name");
		public string pAtlas = GetString("atlas");
		public string pSprite = GetString("sprite");
		public float fScale = GetFloat("scale", 1f);
		public _GAMEDATA_.AtkType cType = (_GAMEDATA_.AtkType)GetByte("atk_type");
		public _GAMEDATA_.Race cRace = (_GAMEDATA_.Race)GetByte("race");
		public uint uNormalAttack = GetUInt("normal_attack");
		public uint uPeculiarity = GetUInt("peculiarity");
		public _ATTRIBDATA_ Attr = _ATTRIBDATA_.TryLoadAttribData(s_BaseAttribLoader);
		public _ATTRIBDATA_ Add = _ATTRIBDATA_.TryLoadAttribData(s_AddAttribLoader);
		public uint uSkill = GetUInt("skill");
		public int nCombine = GetInt("combine");
		public int nSell = GetInt("sell");
		public uint uBook = GetUInt("book");
		public uint uWeapon = GetUInt("weapon");
		public string pNarrate = GetString("narrate");
		public string pExplore = GetString("explore");
		public string pBackground = GetString("background");

		// attr: level and rank
		public _ATTRIBDATA_ GetAttr(int level, byte rank)
		{
			// The base part is scaled by (90 + 10*rank) percent and the growth part by (level - 1)
			// steps at (95 + 5*rank) percent. Growth is divided by 100 once more because it was
			// stored times 100. Read as plain integers, base 200 and growth 150 at level 11, rank
			// 2: 200*110 = 22000, 150*10*105/100 = 1575, and (22000 + 1575)/100 = 235. At level 1
			// only the base part remains.
			return (Attr * (90 + 10*rank) + Add * (level - 1) * (95 + 5*rank) / 100) / 100;
		}

		// 是否為隊長
		public static bool IsLeader(int nNumber) { return (nNumber % 2) == 0; }
		public static int GetTeamNumber(int nNumber) { return (nNumber / 2); }

		/// <summary>
		/// Team n is tested against bit 0x10 shifted by n for n up to 9, and by n + 1 from 10 on,
		/// because FLAG_EXPLORE takes 0x4000. A team number outside 0..19 returns false.
		/// </summary>
		public static bool IsTeam(int nTeamNumber, uint uflag)
		{
			bool bIsTeam = false;
			switch (nTeamNumber)
			{
				case 0: bIsTeam = !((uflag & FLAG_TEAM_0) == 0); break;
				case 1: bIsTeam = !((uflag & FLAG_TEAM_1) == 0); break;
				case 2: bIsTeam = !((uflag & FLAG_TEAM_2) == 0); break;
				case 3: bIsTeam = !((uflag & FLAG_TEAM_3) == 0); break;
				case 4: bIsTeam = !((uflag & FLAG_TEAM_4) == 0); break;
				case 5: bIsTeam = !((uflag & FLAG_TEAM_5) == 0); break;
				case 6: bIsTeam = !((uflag & FLAG_TEAM_6) == 0); break;
				case 7: bIsTeam = !((uflag & FLAG_TEAM_7) == 0); break;
				case 8: bIsTeam = !((uflag & FLAG_TEAM_8) == 0); break;
				case 9: bIsTeam = !((uflag & FLAG_TEAM_9) == 0); break;
				case 10: bIsTeam = !((uflag & FLAG_TEAM_10) == 0); break;
				case 11: bIsTeam = !((uflag & FLAG_TEAM_11) == 0); break;
				case 12: bIsTeam = !((uflag & FLAG_TEAM_12) == 0); break;
				case 13: bIsTeam = !((uflag & FLAG_TEAM_13) == 0); break;
				case 14: bIsTeam = !((uflag & FLAG_TEAM_14) == 0); break;
				case 15: bIsTeam = !((uflag & FLAG_TEAM_15) == 0); break;
				case 16: bIsTeam = !((uflag & FLAG_TEAM_16) == 0); break;
				case 17: bIsTeam = !((uflag & FLAG_TEAM_17) == 0); break;
				case 18: bIsTeam = !((uflag & FLAG_TEAM_18) == 0); break;
				case 19: bIsTeam = !((uflag & FLAG_TEAM_19) == 0); break;
				default: break;
			}
			return bIsTeam;
		}

		/// <summary>
		/// Sets or clears the one team bit for nTeamNumber and leaves every other bit of uflag as
		/// it was. A team number outside 0..19 leaves uflag unchanged.
		/// </summary>
		public static void SetTeam(int nTeamNumber, bool bIsTeam, ref uint uflag)
		{
			switch (nTeamNumber)
			{
				case 0:
					if (bIsTeam) uflag |= FLAG_TEAM_0;
					else uflag &= ~FLAG_TEAM_0;
					break;
				case 1:
					if (bIsTeam) uflag |= FLAG_TEAM_1;
					else uflag &= ~FLAG_TEAM_1;
					break;
				case 2:
					if (bIsTeam) uflag |= FLAG_TEAM_2;
					else uflag &= ~FLAG_TEAM_2;
					break;
				case 3:
					if (bIsTeam) uflag |= FLAG_TEAM_3;
					else uflag &= ~FLAG_TEAM_3;
					break;
				case 4:
					if (bIsTeam) uflag |= FLAG_TEAM_4;
					else uflag &= ~FLAG_TEAM_4;
					break;
				case 5:
					if (bIsTeam) uflag |= FLAG_TEAM_5;
					else uflag &= ~FLAG_TEAM_5;
					break;
				case 6:
					if (bIsTeam) uflag |= FLAG_TEAM_6;
					else uflag &= ~FLAG_TEAM_6;
					break;
				case 7:
					if (bIsTeam) uflag |= FLAG_TEAM_7;
					else uflag &= ~FLAG_TEAM_7;
					break;
				case 8:
					if (bIsTeam) uflag |= FLAG_TEAM_8;
					else uflag &= ~FLAG_TEAM_8;
					break;
				case 9:
					if (bIsTeam) uflag |= FLAG_TEAM_9;
					else uflag &= ~FLAG_TEAM_9;
					break;
				case 10:
					if (bIsTeam) uflag |= FLAG_TEAM_10;
					else uflag &= ~FLAG_TEAM_10;
					break;
				case 11:
					if (bIsTeam) uflag |= FLAG_TEAM_11;
					else uflag &= ~FLAG_TEAM_11;
					break;
				case 12:
					if (bIsTeam) uflag |= FLAG_TEAM_12;
					else uflag &= ~FLAG_TEAM_12;
					break;
				case 13:
					if (bIsTeam) uflag |= FLAG_TEAM_13;
					else uflag &= ~FLAG_TEAM_13;
					break;
				case 14:
					if (bIsTeam) uflag |= FLAG_TEAM_14;
					else uflag &= ~FLAG_TEAM_14;
					break;
				case 15:
					if (bIsTeam) uflag |= FLAG_TEAM_15;
					else uflag &= ~FLAG_TEAM_15;
					break;
				case 16:
					if (bIsTeam) uflag |= FLAG_TEAM_16;
					else uflag &= ~FLAG_TEAM_16;
					break;
				case 17:
					if (bIsTeam) uflag |= FLAG_TEAM_17;
					else uflag &= ~FLAG_TEAM_17;
					break;
				case 18:
					if (bIsTeam) uflag |= FLAG_TEAM_18;
					else uflag &= ~FLAG_TEAM_18;
					break;
				case 19:
					if (bIsTeam) uflag |= FLAG_TEAM_19;
					else uflag &= ~FLAG_TEAM_19;
					break;
				default: break;
			}
		}

		/// <summary>
		/// Ranks are grouped in pairs, and rank 0 or anything above 10 falls through to the 9_10
		/// sprite.
		/// </summary>
		public string GetStarSpritName(byte cRank)
		{
			string pSpriteName = "9_10Star";
			switch (cRank)
			{
				case 1:
				case 2: pSpriteName = "1_2Star"; break;
				case 3:
				case 4: pSpriteName = "3_4Star"; break;
				case 5:
				case 6: pSpriteName = "5_6Star"; break;
				case 7:
				case 8: pSpriteName = "7_8Star"; break;
				case 9:
				case 10: pSpriteName = "9_10Star"; break;
			}
			return pSpriteName;
		}

		/// <summary>
		/// Uses the same pairing as GetStarSpritName, so rank 0 or anything above 10 also yields
		/// the 9_10 frame.
		/// </summary>
		public string GetFrameSpriteName(byte cRank)
		{
			string pSpriteName = "Frame_9_10";
			switch (cRank)
			{
				case 1:
				case 2: pSpriteName = "Frame_1_2"; break;
				case 3:
				case 4: pSpriteName = "Frame_3_4"; break;
				case 5:
				case 6: pSpriteName = "Frame_5_6"; break;
				case 7:
				case 8: pSpriteName = "Frame_7_8"; break;
				case 9:
				case 10: pSpriteName = "Frame_9_10"; break;
			}
			return pSpriteName;
		}

		/// <summary>
		/// Bits 0x02 to 0x08 are not assigned, and the team bits skip 0x4000, which FLAG_EXPLORE
		/// holds.
		/// </summary>
		public const uint FLAG_LOCK = 0x01;
		public const uint FLAG_TEAM_0 = 0x10;
		public const uint FLAG_TEAM_1 = 0x20;
		public const uint FLAG_TEAM_2 = 0x40;
		public const uint FLAG_TEAM_3 = 0x80;
		public const uint FLAG_TEAM_4 = 0x100;
		public const uint FLAG_TEAM_5 = 0x200;
		public const uint FLAG_TEAM_6 = 0x400;
		public const uint FLAG_TEAM_7 = 0x800;
		public const uint FLAG_TEAM_8 = 0x1000;
		public const uint FLAG_TEAM_9 = 0x2000;
		public const uint FLAG_EXPLORE = 0x4000;
		public const uint FLAG_TEAM_10 = 0x8000;
		public const uint FLAG_TEAM_11 = 0x10000;
		public const uint FLAG_TEAM_12 = 0x20000;
		public const uint FLAG_TEAM_13 = 0x40000;
		public const uint FLAG_TEAM_14 = 0x80000;
		public const uint FLAG_TEAM_15 = 0x100000;
		public const uint FLAG_TEAM_16 = 0x200000;
		public const uint FLAG_TEAM_17 = 0x400000;
		public const uint FLAG_TEAM_18 = 0x800000;
		public const uint FLAG_TEAM_19 = 0x1000000;
		public const uint FLAG_PVP_0 = 0x2000000;
		public const uint FLAG_PVP_1 = 0x4000000;
		public const uint FLAG_PVP_2 = 0x8000000;
		/// <summary>
		/// Combines the three PVP bits into 0x0E000000, so one mask test reports whether any of
		/// them is set.
		/// </summary>
		public const uint FLAG_INPVP = FLAG_PVP_0 | FLAG_PVP_1 | FLAG_PVP_2;
		/// <summary>
		/// Covers the low 28 bits, which hold the lock, team, explore and PVP flags but not
		/// FLAG_TUTORIAL at 0x80000000.
		/// </summary>
		public const uint FLAG_FILTER = 0x0FFFFFFF;
		public const uint FLAG_TUTORIAL = 0x80000000;
	}

	/// <summary>
	/// 過濾用的文字
	/// </summary>
	public class _STRINGDATA_ : _GAMEDATA_<_STRINGDATA_>
	{
		/// <summary>
		/// Field initializers, including pString, run before this body. When the row with id 3001
		/// is constructed, its text becomes the shared filter.
		/// </summary>
		public _STRINGDATA_()
		{
			if (id == 3001u)
			{
				FilterWord = pString;
			}
		}

		/// <summary>
		/// Stays empty until the row with id 3001 is loaded, and while it is empty IsFilterWord
		/// returns false for every input.
		/// </summary>
		protected static String FilterWord = string.Empty;

		// 過慮文字是否有非法字串，改名稱與角色性格呼叫
		public static bool IsFilterWord(String pInput)
		{
			// The test works per character, not per substring: input "ab" matches a filter text
			// "xb" because 'b' appears in both. Empty input returns false, and a null input throws
			// on pInput.Length.
			char[] pSrcCmp = new char[pInput.Length];
			char[] pFltCmp = new char[FilterWord.Length];
			pSrcCmp = pInput.ToCharArray();
			pFltCmp = FilterWord.ToCharArray();
			
			foreach (char p in pSrcCmp)
			{
				foreach (char c in pFltCmp)
				{
					if (p == c)
					{
						return true;
					}
				}
			}
			return false;
		}

		// 過慮文字是否有非法字串，到聊天呼叫
		public static bool IsSQLFilterWord(String pInput)
		{
			// Uses the same per-character test as IsFilterWord, but against the characters of this
			// literal rather than the loaded filter text.
			String strFilterWord = "';'`'";
			char[] pSrcCmp = new char[pInput.Length];
			char[] pFltCmp = new char[strFilterWord.Length];
			pSrcCmp = pInput.ToCharArray();
			pFltCmp = strFilterWord.ToCharArray();

			foreach (char p in pSrcCmp)
			{
				foreach (char c in pFltCmp)
				{
					if (p == c)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 字串
		/// </summary>
		public String pString = _GAMEDATA_<_STRINGDATA_>.GetString("text");
	}

	public class _IOSDATA_ : _GAMEDATA_<_IOSDATA_>
	{
		/// <summary>
		/// 字串
		/// </summary>
		public String pString = _GAMEDATA_<_IOSDATA_>.GetString("text");
		protected static String FilterWord = string.Empty;
	}

	/// <summary>
	/// 儲存資料連線用
	/// </summary>
	public class _CONNECTION_ : _GAMEDATA_<_CONNECTION_>
	{
		/// <summary>
		/// Each row pairs a named address and port with per-region byte columns read from the same
		/// row.
		/// </summary>
		public string pName = _GAMEDATA_<_CONNECTION_>.GetString("connection_name");
		public string pIP = _GAMEDATA_<_CONNECTION_>.GetString("connection_ip");
		public ushort wPort = _GAMEDATA_<_CONNECTION_>.GetUShort("connection_port");
		public byte cLocal = _GAMEDATA_<_CONNECTION_>.GetByte("local");
		public byte cFY = _GAMEDATA_<_CONNECTION_>.GetByte("fy");
		public byte cTW_TEST = _GAMEDATA_<_CONNECTION_>.GetByte("tw_test");
		public byte cTW = _GAMEDATA_<_CONNECTION_>.GetByte("tw");
		public byte cJP_TEST = _GAMEDATA_<_CONNECTION_>.GetByte("jp_test");
		public byte cJP = _GAMEDATA_<_CONNECTION_>.GetByte("jp");
		public byte cCN_TEST = _GAMEDATA_<_CONNECTION_>.GetByte("cn_test");
		public byte cCN = _GAMEDATA_<_CONNECTION_>.GetByte("cn");
	}

	/// <summary>
	/// 讀取設定檔
	/// </summary>
	public class _SETDATA_ : _GAMEDATA_<_SETDATA_>
	{
		/// <summary>
		/// Each setting is read by column name from the settings row, and the port getter is passed
		/// 3306 as its second argument.
		/// </summary>
		public byte cServerType = _GAMEDATA_<_SETDATA_>.GetByte("type");
		public string pIP = _GAMEDATA_<_SETDATA_>.GetString("ip");
		public string pDbHost = _GAMEDATA_<_SETDATA_>.GetString("DbHost");
		public string pDbUser = _GAMEDATA_<_SETDATA_>.GetString("DbUser");
		public string pDbPasswd = _GAMEDATA_<_SETDATA_>.GetString("DbPasswd");
		public string pDbName = _GAMEDATA_<_SETDATA_>.GetString("DbName");
		public uint uDbPort = _GAMEDATA_<_SETDATA_>.GetUInt("DbPort", 3306);
		public ushort wC2MPort = _GAMEDATA_<_SETDATA_>.GetUShort("c2mPort");
		public ushort wC2EPort = _GAMEDATA_<_SETDATA_>.GetUShort("c2ePort");
		public ushort wC2APort = _GAMEDATA_<_SETDATA_>.GetUShort("c2aPort");
		public ushort wM2EPort = _GAMEDATA_<_SETDATA_>.GetUShort("m2ePort");
		public ushort wM2APort = _GAMEDATA_<_SETDATA_>.GetUShort("m2aPort");
		public ushort wE2APort = _GAMEDATA_<_SETDATA_>.GetUShort("e2aPort");
		public ushort wLPort = _GAMEDATA_<_SETDATA_>.GetUShort("lPort");
		public byte cLogID = _GAMEDATA_<_SETDATA_>.GetByte("logID");
		public byte cEntryID = _GAMEDATA_<_SETDATA_>.GetByte("entryID");
		public byte cAccountID = _GAMEDATA_<_SETDATA_>.GetByte("accountID");
		public byte cSet = _GAMEDATA_<_SETDATA_>.GetByte("set");
		public byte cSubset = _GAMEDATA_<_SETDATA_>.GetByte("subset");
		public byte cMapset = _GAMEDATA_<_SETDATA_>.GetByte("mapset");
		public string pMapFolder = _GAMEDATA_<_SETDATA_>.GetString("mapfolder");
		public string pBackendUrl = _GAMEDATA_<_SETDATA_>.GetString("backendurl");
		public string pAccountUrl = _GAMEDATA_<_SETDATA_>.GetString("accounturl");
		public string pBackDbHost = _GAMEDATA_<_SETDATA_>.GetString("BackDbHost");
		public string pBackDbUser = _GAMEDATA_<_SETDATA_>.GetString("BackDbUser");
		public string pBackDbPasswd = _GAMEDATA_<_SETDATA_>.GetString("BackDbPasswd");
		public string pBackDbName = _GAMEDATA_<_SETDATA_>.GetString("BackDbName");
		public byte cDrawCardBonus = _GAMEDATA_<_SETDATA_>.GetByte("drawCardBonus");
	}

	public class _EXPDATA_ : _GAMEDATA_<uint, _EXPDATA_>
	{
		/// <summary>
		/// Indexed by level. After Load its length is the highest loaded level plus 2, and the last
		/// slot repeats the value before it.
		/// </summary>
		private long[] qExp;
		/// <summary>
		/// The MALL_ constants are index values of the kind GetMallCost reads from a row's level
		/// slots.
		/// </summary>
		public const int MALL_DRAWCARDONE = 1;
		public const int MALL_DRAWCARDTEN = 2;
		public const int MALL_ENERGYRESUME = 3;
		public const int MALL_FENCEEXPEND = 4;
		public const int MALL_EXPLORERESUME = 5;
		public const int MALL_EXPLOREACCE = 6;
		public const int MALL_HIGHDRAWCARDONE = 8;
		public const int MALL_HIGHDRAWCARDTEN = 9;

		/// <summary>
		/// Filled by Load from column ids 0 through 4, and null until Load has run.
		/// </summary>
		public static _EXPDATA_ g_PlayerExp = null;
		public static _EXPDATA_ g_AdventurerExp;
		public static _EXPDATA_ g_FriendLimit;
		public static _EXPDATA_ g_EnergyLimit;
		public static _EXPDATA_ g_MallCost;
		
		public static void Load(List<Hashtable> Data_list)
		{
			if (Data_list == null)
			{
				return;
			}
			if (_GAMEDATA_<uint, _EXPDATA_>.m_datas != null)
			{
				_GAMEDATA_<uint, _EXPDATA_>.m_datas.Clear();
			}
			// The first row's column count minus one is taken as the number of exp columns, since
			// one column is "level". A table of level, exp0, exp1 and exp2 gives ids 0 to 2. An
			// empty list throws here.
			_GAMEDATA_<uint, _EXPDATA_>.m_datas = new SortedList<uint, _EXPDATA_>(Data_list[0].Count - 1);
			int[] maxlevel = new int[Data_list[0].Count - 1];
			for (uint i = 0; i < maxlevel.Length; ++i)
			{
				_EXPDATA_ t = new _EXPDATA_();
				// Allocates 300 slots before the real maximum is known, so any level of 300 or
				// more throws during the fill.
				t.qExp = new long[300];
				_GAMEDATA_<uint, _EXPDATA_>.m_datas.Add(i, t);
				maxlevel[i] = 0;
			}

			foreach (Hashtable d in Data_list)
			{
				if (!d.Contains("level"))
					continue;
				int level = Convert.ToInt32(d["level"]);
				foreach (string k in d.Keys)
				{
					if (!k.StartsWith("exp"))
						continue;
					// The id is the number after "exp", so "exp1" goes to id 1. An id at or above
					// the column count computed from the first row throws KeyNotFoundException.
					uint id = Convert.ToUInt32(k.Substring(3));
					_GAMEDATA_<uint, _EXPDATA_>.m_datas[id].qExp[level] = Convert.ToInt64(d[k]);
					if (maxlevel[id] < level) maxlevel[id] = level;
				}
			}
			foreach (KeyValuePair<uint, _EXPDATA_> ld in _GAMEDATA_<uint, _EXPDATA_>.m_datas)
			{
				// With levels 1 to 99 loaded, maxlevel is 99, so the array is resized to 101 and
				// slot 100 copies slot 99. GetMaxLevel then reports 99.
				Array.Resize(ref ld.Value.qExp, maxlevel[ld.Key] + 2);//max level is 0
				ld.Value.qExp[ld.Value.qExp.Length - 1] = ld.Value.qExp[ld.Value.qExp.Length - 2];//until exp+1 = exp
			}
			// At least five exp columns (ids 0 to 4) are needed, or these lookups throw.
			g_PlayerExp = _GAMEDATA_<uint, _EXPDATA_>.m_datas[0];
			g_AdventurerExp = _GAMEDATA_<uint, _EXPDATA_>.m_datas[1];
			g_FriendLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[2];
			g_EnergyLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[3];
			g_MallCost = _GAMEDATA_<uint, _EXPDATA_>.m_datas[4];
		}

		/// <summary>
		/// Reads the level slot at nIndex without any bounds check, so an index past the resized
		/// array throws.
		/// </summary>
		public int GetMallCost(int nIndex)
		{
			return (int)qExp[nIndex];
		}

		/// <summary>
		/// Assumes qExp ascends. For [0, 0, 100, 300, 600, 600], exp 150 is not found and ~index is
		/// 3, so level 2 is returned. Exp 300 is found at 3. Exp 700 gives ~index 6, which is at
		/// least 5, so the result is the max level, 4. An exp at slot 0 returns 1.
		/// </summary>
		public byte FindLevel(long exp)
		{
			int index = Array.BinarySearch(qExp, exp);
			if (~index >= qExp.Length - 1) return (byte)(qExp.Length - 2);
			if (index > 0) return (byte)index;
			if (index == 0) return 1;
			return (byte)(~index - 1);
		}

		/// <summary>
		/// Levels above the table maximum are clamped, so asking for 255 returns the max-level
		/// value.
		/// </summary>
		public long GetExp(byte level)
		{
			if (level > GetMaxLevel())
				level = GetMaxLevel();
			return qExp[level];
		}
		public byte GetMaxLevel()
		{
			return (byte)(qExp.Length - 2);
		}
		/// <summary>
		/// Ranks 1 to 10 map to fixed caps, not limited by the table, and any other rank falls back
		/// to the table's maximum level.
		/// </summary>
		public byte GetMaxLevelForRank(byte cRank)
		{
			byte cLvl = 0;
			switch (cRank)
			{
				case 1: cLvl = 30; break;
				case 2: cLvl = 35; break;
				case 3: cLvl = 40; break;
				case 4: cLvl = 45; break;
				case 5: cLvl = 50; break;
				case 6: cLvl = 55; break;
				case 7: cLvl = 65; break;
				case 8: cLvl = 75; break;
				case 9: cLvl = 85; break;
				case 10: cLvl = 99; break;
				default: cLvl = (byte)(qExp.Length - 2); break;
			}
			return cLvl;
		}
		public long GetMaxExp()
		{
			return GetExp(GetMaxLevel());
		}
		/// <summary>
		/// Uses the same rank caps as GetMaxLevelForRank, but GetExp clamps them, so a cap of 99 on
		/// a shorter table returns the last level's value.
		/// </summary>
		public long GetMaxExpForRank(byte cRank)
		{
			byte cLvl = 0;
			switch (cRank)
			{
				case 1: cLvl = 30; break;
				case 2: cLvl = 35; break;
				case 3: cLvl = 40; break;
				case 4: cLvl = 45; break;
				case 5: cLvl = 50; break;
				case 6: cLvl = 55; break;
				case 7: cLvl = 65; break;
				case 8: cLvl = 75; break;
				case 9: cLvl = 85; break;
				case 10: cLvl = 99; break;
				default: cLvl = GetMaxLevel(); break;
			}
			return GetExp(cLvl);
		}
	}

	public class _GUILDDATA_ : _GAMEDATA_<uint, _GUILDDATA_>
	{
		private long[] qExp;

		public static _GUILDDATA_ g_MemberNumber = null;
		public static _GUILDDATA_ g_LevelExp;
		public static _GUILDDATA_ g_GuildBattle;
		
		/// <summary>
		/// Follows the same layout and sizing as _EXPDATA_.Load. Only ids 0 and 1 are assigned to
		/// statics, so the table needs at least two exp columns.
		/// </summary>
		public static void Load(List<Hashtable> Data_list)
		{
			if (Data_list == null)
			{
				return;
			}
			if (_GAMEDATA_<uint, _GUILDDATA_>.m_datas != null)
			{
				_GAMEDATA_<uint, _GUILDDATA_>.m_datas.Clear();
			}
			_GAMEDATA_<uint, _GUILDDATA_>.m_datas = new SortedList<uint, _GUILDDATA_>(Data_list[0].Count - 1);
			int[] maxlevel = new int[Data_list[0].Count - 1];
			for (uint i = 0; i < maxlevel.Length; ++i)
			{
				_GUILDDATA_ t = new _GUILDDATA_();
				t.qExp = new long[300];
				_GAMEDATA_<uint, _GUILDDATA_>.m_datas.Add(i, t);
				maxlevel[i] = 0;
			}

			foreach (Hashtable d in Data_list)
			{
				if (!d.Contains("level"))
					continue;
				int level = Convert.ToInt32(d["level"]);
				foreach (string k in d.Keys)
				{
					if (!k.StartsWith("exp"))
						continue;
					uint id = Convert.ToUInt32(k.Substring(3));
					_GAMEDATA_<uint, _GUILDDATA_>.m_datas[id].qExp[level] = Convert.ToInt64(d[k]);
					if (maxlevel[id] < level) maxlevel[id] = level;
				}
			}
			foreach (KeyValuePair<uint, _GUILDDATA_> ld in _GAMEDATA_<uint, _GUILDDATA_>.m_datas)
			{
				Array.Resize(ref ld.Value.qExp, maxlevel[ld.Key] + 2);//max level is 0
				ld.Value.qExp[ld.Value.qExp.Length - 1] = ld.Value.qExp[ld.Value.qExp.Length - 2];//until exp+1 = exp
			}
			g_MemberNumber = _GAMEDATA_<uint, _GUILDDATA_>.m_datas[0];
			g_LevelExp = _GAMEDATA_<uint, _GUILDDATA_>.m_datas[1];
		}

		/// <summary>
		/// Has the same search and edge cases as _EXPDATA_.FindLevel: below-first values give 1 and
		/// values past the end give the max level.
		/// </summary>
		public byte FindLevel(long exp)
		{
			int index = Array.BinarySearch(qExp, exp);
			if (~index >= qExp.Length - 1) return (byte)(qExp.Length - 2);
			if (index > 0) return (byte)index;
			if (index == 0) return 1;
			return (byte)(~index - 1);
		}

		public long GetExp(byte level)
		{
			if (level > GetMaxLevel())
				level = GetMaxLevel();
			return qExp[level];
		}
		public byte GetMaxLevel()
		{
			return (byte)(qExp.Length - 2);
		}
		public long GetMaxExp()
		{
			return GetExp(GetMaxLevel());
		}
		/// <summary>
		/// A times value of 0 or above 10 yields 0.
		/// </summary>
		public static long GetAddContirbution(byte times)
		{
			switch (times)
			{
				case 1: return 5;
				case 2: return 10;
				case 3: return 15;
				case 4: return 20;
				case 5: return 25;
				case 6: return 20;
				case 7: return 60;
				case 8: return 100;
				case 9: return 200;
				case 10: return 300;
				default: return 0;
			}
		}
		/// <summary>
		/// A times value of 0 or above 10 yields 0.
		/// </summary>
		public static long GetDecCrystal(byte times)
		{
			switch (times)
			{
				case 1: return 2000;
				case 2: return 4000;
				case 3: return 6000;
				case 4: return 8000;
				case 5: return 10000;
				case 6: return 50;
				case 7: return 150;
				case 8: return 250;
				case 9: return 500;
				case 10: return 750;
				default: return 0;
			}
		}
		/// <summary>
		/// Each case is the running total of GetAddContirbution. Crystal 5, 15, 30, 50 and 75 add
		/// up times 1 to 5, and point 20, 80, 180, 380 and 680 add up times 6 to 10 (20, 60, 100,
		/// 200, 300). Crystal 2 plus point 3 gives 15 + 180 = 195. Either count above 5 adds
		/// nothing.
		/// </summary>
		public static long TotalContribution(byte cCrystalTimes, byte cPointTimes)
		{
			long qRetContribution = 0;

			switch (cCrystalTimes)
			{
				case 1: qRetContribution += 5; break;
				case 2: qRetContribution += 15; break;
				case 3: qRetContribution += 30; break;
				case 4: qRetContribution += 50; break;
				case 5: qRetContribution += 75; break;
				default: qRetContribution += 0; break;
			}

			switch (cPointTimes)
			{
				case 1: qRetContribution += 20; break;
				case 2: qRetContribution += 80; break;
				case 3: qRetContribution += 180; break;
				case 4: qRetContribution += 380; break;
				case 5: qRetContribution += 680; break;
				default: qRetContribution += 0; break;
			}

			return qRetContribution;
		}
	}

	public class _RANKUPDATA_ : _GAMEDATA_<uint, _RANKUPDATA_>
	{
		public _GAMEDATA_.Race cRace = (_GAMEDATA_.Race)GetByte("race");
		public _GAMEDATA_.AtkType cType = (_GAMEDATA_.AtkType)GetByte("atk_type");
		public byte cNow_Rank = GetByte("now_rank");
		public long lCrystal = GetLong("crystal");
		public int[] nMaterial = GetintToArray("material", 5);
		public byte[] cMRank = GetByteToArray("rank", 5);

		/// <summary>
		/// Packs race, attack type and current rank into one key, so race 2, type 3, rank 4 give
		/// 131072 + 768 + 4 = 131844. Keys stay distinct only while type and rank are below 256,
		/// and the function reports false when all three are zero.
		/// </summary>
		private static KeyFunc s_RankKeyFunc = delegate(out uint key) {
			return (key = GetUInt("race") * 65536 + GetUInt("atk_type") * 256 + GetUInt("now_rank")) != 0;
		};

		public static void Load(List<Hashtable> Data_list)
		{
			List<Hashtable> sList = Data_list;
			_GAMEDATA_<uint, _RANKUPDATA_>.Load(sList, s_RankKeyFunc);
		}
	}

	public class _MERGEDATA_ : _GAMEDATA_<_MERGEDATA_>
	{
		public const int MERGE_PROB1 = 500;
		public const int MERGE_PROB2 = 300;
		public const int MERGE_PROB3 = 200;

		public int nLevelUpProb = GetInt("prob");
		public uint[] uMergeSkill = GetUIntToArray("skill", 5);
	}

	public class _TUTORIALDATA_ : _GAMEDATA_<_TUTORIALDATA_>
	{
		public enum Type
		{
			SUMMARY = 1,
			MDIALOG,
			DELAY,
			RANDOM_CLICK,
			ASSIGN_CLICK,
			ASSIGN_DRAG,
		}

		public string pPostMsg = GetString("post_msg");
		public Type cType = (Type)GetByte("type");
		public string[] pParams = GetStringToArray("param", 3);

		/// <summary>
		/// Holds the last key issued across calls of m_KeyFunc. Its upper half identifies the id
		/// whose block is being filled.
		/// </summary>
		private static uint m_qLastKey = 0;

		/// <summary>
		/// Each id takes a block of 65536 keys. The first row with an id gets id*65536, and
		/// following rows with the same id get +1, +2 and so on, so id 7 rows become 458752, 458753
		/// and 458754 in file order. This needs rows with the same id to be adjacent, and an id of
		/// 0 reports false.
		/// </summary>
		protected static KeyFunc m_KeyFunc = delegate(out uint key) {
			key = GetUInt("id") * 65536u;
			if (key == 0) return false;
			if (m_qLastKey / 65536u == key / 65536u)
				key = ++m_qLastKey;
			else
				m_qLastKey = key;
			return true;
		};

		public static void Load(List<Hashtable> Data_list)
		{
			_GAMEDATA_<uint, _TUTORIALDATA_>.Load(Data_list, m_KeyFunc);
		}

		/// <summary>
		/// Returns every step stored in the block for id, that is keys id*65536 through id*65536 +
		/// 65535, in the order the key function gave them.
		/// </summary>
		public static List<_TUTORIALDATA_> Range(uint id)
		{
			return RangeData(id * 65536u, id * 65536u + 65536u - 1);
		}
	}
}
