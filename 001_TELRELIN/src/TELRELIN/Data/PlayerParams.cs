/*
 * Keeps the client-side copy of one player's state and derives gameplay values from it. Server
 * messages come in through LoadSelfData and the Get/Load methods. Most of these clear a collection
 * and refill it from an array, and several turn server tick stamps into elapsed ticks on the way.
 * Energy is not stored as a count: m_fEnergy holds a reference time, and GetEnergy, GetResumeTime
 * and AddEnergy derive one unit per 300 seconds since it. VIP level is recomputed from total
 * points or player level on every call, and the VIP-based limits and bonuses look up their table
 * row with it. The list getters read a sort choice from PlayerPrefs; most build a new ordered
 * list, while GetMemberMateList sorts m_MemberMates in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Data
{
	/// <summary>
	/// FindAdventurer, GetAdventurerList and GetItemList read their caps from the instance at
	/// GData.PlayerParams, not from this object, so the caps match this object's fields only when
	/// it is that instance.
	/// </summary>
	public class PlayerParams
	{		
		public byte m_cMonth = 1;
		public byte m_cDay = 1;
		public uint m_uFlag;
		public string m_pMessage = string.Empty;
		public byte m_cAlign;
		public ushort m_wServantFeeling;
		public long m_lSummonTime;
		public long m_lStatusTime;
		public long m_lGuildID;
		/// <summary>
		/// Filled from the cNewMail field of the self-data message in LoadSelfData.
		/// </summary>
		public int m_nUnreadMails;
		public long m_lLoginID;
		public long m_lLeader;
		public long m_lExp;
		/// <summary>
		/// Both boundaries are written by SetLevel from the player experience table at the current
		/// level and the next one. AddExp refreshes them only on its level-up paths.
		/// </summary>
		public long m_lExpLowerBoundary;
		public long m_lExpHigherBoundary;
		public long m_lgovernment;
		/// <summary>
		/// Baseline friend ID. GetNewFriendNumber counts friends whose lUniqueID is above it, and
		/// GetFriendMaxID starts its maximum from it.
		/// </summary>
		public long m_lFriendNumber;
		public byte m_cServant;
		/// <summary>
		/// Caps how many adventurers FindAdventurer and the ranked branches of GetAdventurerList
		/// take from m_AdventurerList.
		/// </summary>
		public int m_nAdventurerLimit;
		/// <summary>
		/// Caps how many entries of m_Items GetItemList groups and returns.
		/// </summary>
		public int m_nItemLimit;
		public uint m_uEnergyGet;
		public long m_lEnergyGetDate;
		public uint m_uRank;
		public int m_nApplys;
		public uint m_uLogin;
		public long m_lLoginDate;
		public uint m_uPointOneDraw;
		public long m_lPointOneDrawDate;
		public uint m_uPointTenDraw;
		public long m_lPointTenDrawDate;
		public uint m_uReputationOneDraw;
		public long m_lReputationOneDrawDate;
		public uint m_uReputationTenDraw;
		public long m_lReputationTenDrawDate;
		public uint m_uVestigesWin;
		public long m_lVestigesWinDate;
		public uint m_uFriendHelp;
		public long m_lFriendHelpDate;
		public uint m_uStrangerHelp;
		public long m_lStrangerHelpDate;
		public uint m_uBattle;
		public uint m_uInviteNumber;
		public uint m_uInviteNumber2;
		/// <summary>
		/// Each daily counter below is paired with a date stored as DateTime ticks. The Add...Times
		/// methods compare only the calendar day of that date with today.
		/// </summary>
		public uint m_uBuyEnergyTimes;
		public long m_lBuyEnergyDate;
		public byte m_cGoExploreTimes;
		public long m_lGoExploreDate;
		public uint m_uBuyExploreTimes;
		public long m_lBuyExploreDate;
		public M2C_DB_PVPINFO_DATA m_PVPInfoData;
		public string m_pFormation = string.Empty;
		public SortedList<long, M2C_DB_MAIL_DATA> m_Mails = new SortedList<long, M2C_DB_MAIL_DATA>();
		public SortedList<long, M2C_DB_MAIL_DATA> m_FriendMails = new SortedList<long, M2C_DB_MAIL_DATA>();
		public string m_pName = string.Empty;
		public byte m_cLevel = 1;
		private long m_lPoints;
		private long m_lFreePoints;
		private long m_lTotalPoints;
		private long m_lTotalFreePoints;
		private long m_lCrystal;
		private long m_lReputation;
		public DB_ACHEIVEMENT_DATA m_AcheivementData = new DB_ACHEIVEMENT_DATA();
		public string m_pInviteId = string.Empty;
		public string m_pToken = string.Empty;
		public List<M2C_DB_RANKPERSON_DATA> m_RankPersons = new List<M2C_DB_RANKPERSON_DATA>();
		public List<M2C_DB_GUILD_DATA> m_RankGuilds = new List<M2C_DB_GUILD_DATA>();
		public List<M2C_DB_RANKPVP_DATA> m_RankPVPs = new List<M2C_DB_RANKPVP_DATA> ();
		public M2C_DB_GUILD_DATA m_Guild = new M2C_DB_GUILD_DATA();
		public M2C_DB_GUILDMEMBER_DATA m_Member = new M2C_DB_GUILDMEMBER_DATA();
		public List<M2C_DB_GUILD_DATA> m_GuildList = new List<M2C_DB_GUILD_DATA>();
		public List<M2C_DB_GUILDMEMBER_DATA> m_MemberList = new List<M2C_DB_GUILDMEMBER_DATA>();
		public List<M2C_DB_GUILDMEMBER_DATA> m_ApplyList = new List<M2C_DB_GUILDMEMBER_DATA>();
		/// <summary>
		/// Guild messages grouped by lPostID. Within one post, the list keeps the order of the
		/// array given to GetGuildMsg.
		/// </summary>
		public SortedList<long, List<M2C_DB_GUILDMSG_DATA>> m_GuildMsgList = new SortedList<long, List<M2C_DB_GUILDMSG_DATA>>();
		public List<MemberMate> m_MemberMates = new List<MemberMate>();
		public List<M2C_DB_TEAMBOSS> m_TeamBoss = new List<M2C_DB_TEAMBOSS>();
		public SortedList<uint, uint> m_uMap = new SortedList<uint, uint>();	// Key : vestigestype, Value : pointid. 占位置
		public SortedList<long, M2C_DB_GOVERNMENT_DATA> m_GovernmentList = new SortedList<long, M2C_DB_GOVERNMENT_DATA>();
		/// <summary>
		/// Keyed by pFriendID. GetFriend, UpdateFriend and DelFriend keep it in step with
		/// m_FriendAdventurerList, which holds each friend's Leader keyed by the leader's
		/// lUniqueID. AddFriend writes only this dictionary.
		/// </summary>
		public Dictionary<string, M2C_DB_FRIEND_DATA> m_FriendList = new Dictionary<string, M2C_DB_FRIEND_DATA>();
		public Dictionary<string, M2C_DB_CHECKFRIEND_DATA> m_CheckFriendList = new Dictionary<string, M2C_DB_CHECKFRIEND_DATA>();
		public Dictionary<string, M2C_DB_FRIEND_DATA> m_Stranger = new Dictionary<string, M2C_DB_FRIEND_DATA>();
		/// <summary>
		/// The player's own adventurers keyed by lUniqueID, rebuilt by LoadAdventurer. The ranked
		/// list getters and FindAdventurer take the first m_nAdventurerLimit entries in the
		/// dictionary's enumeration order.
		/// </summary>
		public Dictionary<long, M2C_DB_ADVENTURER_DATA> m_AdventurerList = new Dictionary<long, M2C_DB_ADVENTURER_DATA>();
		public Dictionary<long, M2C_DB_ADVENTURER_DATA> m_FriendAdventurerList = new Dictionary<long, M2C_DB_ADVENTURER_DATA>();
		public Dictionary<long, M2C_DB_ADVENTURER_DATA> m_StrangerAdventurerList = new Dictionary<long, M2C_DB_ADVENTURER_DATA>();
		public Dictionary<long, M2C_DB_ADVENTURER_DATA> m_MemberAdventurerList = new Dictionary<long, M2C_DB_ADVENTURER_DATA>();
		public Dictionary<string, long> m_StrangerLoginTime = new Dictionary<string, long>();
		public SortedList<_GAMEDATA_.StoryType, List<uint>> m_StoryList = new SortedList<_GAMEDATA_.StoryType, List<uint>>();
		public SortedList<uint, M2C_DB_AWARD_DATA> m_AwardList = new SortedList<uint, M2C_DB_AWARD_DATA>();
		public List<string> m_BattleFriendCold = new List<string>();
		/// <summary>
		/// Twenty team slots. Each holds the lUniqueID of the adventurer whose uFlag marks that
		/// slot, as set in LoadAdventurer.
		/// </summary>
		public long[] m_Team = new long[20];
		/// <summary>
		/// Keyed by nActivityID * 65535 + nBattleID, as computed in LoadActivityLogData.
		/// </summary>
		public SortedDictionary<uint,M2C_ACTIVITYLOG_DATA> m_ActivityLogList = new SortedDictionary<uint,M2C_ACTIVITYLOG_DATA>();
		public List<DB_ACTIVITYAWARD_DATA> m_ActivityAwardList =new List<DB_ACTIVITYAWARD_DATA>();	
		public SortedList<uint, M2C_DB_ADVENTURERBOOK_DATA> m_AdventurerBookList = new SortedList<uint, M2C_DB_ADVENTURERBOOK_DATA>();					
		/// <summary>
		/// Keyed by the position of each entry in the last array given to GetPVPBattleLogData, so
		/// it keeps the server's order.
		/// </summary>
		public SortedList<uint, M2C_DB_PVPBATTLELOG_DATA> m_PVPBattleLog = new SortedList<uint, M2C_DB_PVPBATTLELOG_DATA>();		
		public List<DB_ITEM_DATA> m_Items = new List<DB_ITEM_DATA>();
		public SortedDictionary<uint, M2C_DB_EVALUATION_DATA> m_Evaluations = new SortedDictionary<uint, M2C_DB_EVALUATION_DATA>();
		public List<DB_ACTIVITY_DATA> m_AllActivityData = new List<DB_ACTIVITY_DATA>();
		/// <summary>
		/// Returns the seconds left until the next energy unit, or 0 once the elapsed-time count
		/// has reached the limit. Example: 650 seconds since m_fEnergy gives 650 / 300 = 2 units,
		/// and the wait is 300 - 650 % 300 = 250 seconds.
		/// </summary>
		public long GetResumeTime()
		{
			long lGetEnergy = (long)((Time.realtimeSinceStartup - m_fEnergy) * this.GetEnergyFactory() / 300f);
			long lTime = (long)(300f - (Time.realtimeSinceStartup - m_fEnergy) % 300f); 
			// This test uses the raw count before any clamping, so a count above the limit also
			// gives 0.
			if (lGetEnergy >= GetEnergyLimit())
			{
				lTime = 0;
			}
			return lTime;
		}

		/// <summary>
		/// Reference time in realtimeSinceStartup seconds. Energy is the time elapsed since it,
		/// times GetEnergyFactory, divided by 300. Moving it earlier adds energy. At construction
		/// it is "now", so energy reads 0 until LoadEnergy sets it.
		/// </summary>
		private float m_fEnergy = Time.realtimeSinceStartup;

		/// <summary>
		/// Truncates the elapsed-time count to whole units and clamps it to 0..GetEnergyLimit().
		/// Time keeps passing after the cap, which is why AddEnergy first pulls the reference back
		/// to the cap.
		/// </summary>
		public long GetEnergy()
		{
			long lEnergy = (long)((Time.realtimeSinceStartup - m_fEnergy) * this.GetEnergyFactory() / 300f);
			if (lEnergy > GetEnergyLimit())
			{
				lEnergy = GetEnergyLimit();
			}
			// A negative count happens when m_fEnergy lies in the future, for example after
			// AddEnergy with a negative amount spends more than has built up.
			if (lEnergy < 0)
			{
				lEnergy = 0;
			}
			return lEnergy;
		}

		/// <summary>
		/// Multiplier on elapsed time in every energy formula. At 1, one unit builds up per 300
		/// seconds.
		/// </summary>
		public int GetEnergyFactory()
		{
			return 1;
		}

		/// <summary>
		/// Energy cap for the current m_cLevel, read from the energy-limit experience table. After
		/// a level change it gives the new level's cap.
		/// </summary>
		public int GetEnergyLimit()
		{
			return (int)_EXPDATA_.g_EnergyLimit.GetExp(m_cLevel);
		}

		/// <summary>
		/// Adds lAdd units (a negative value spends) by moving the reference time 300 / factor
		/// seconds per unit. Example: limit 50 with a raw count of 60: the reference is reset to
		/// now - 15000 so the count is exactly 50; then lAdd = -10 adds 3000 seconds, leaving 40.
		/// Afterwards it schedules or cancels a native energy alarm.
		/// </summary>
		public void AddEnergy(long lAdd)
		{
			long lCur = (long)((Time.realtimeSinceStartup - m_fEnergy) * this.GetEnergyFactory() / 300f);
			// Without this reset, units built up past the cap would count toward the result,
			// because GetEnergy clamps only when read.
			if (lCur > GetEnergyLimit())
			{
				m_fEnergy = Time.realtimeSinceStartup + GetEnergyLimit() * -300 / this.GetEnergyFactory(); 
			}

			m_fEnergy = m_fEnergy - lAdd * 300 / this.GetEnergyFactory(); 
			int time = 0;
			// The realtimeSinceStartup value at which the count reaches the limit again: the
			// reference time plus limit * 300 seconds.
			time = (int)(this.GetEnergyLimit() * 300 + m_fEnergy);
			// The alarm is set only when that point is at least 1800 and the "Notify" preference,
			// which defaults to "ON", is "ON". It is given that time plus 10 and string table
			// entries 217 and 218.
			if (time >= 1800 && PlayerPrefs.GetString("Notify", "ON") == "ON")
			{
				Native.setTestAlermManger(3, time + 10, _GAMEDATA_<uint, _STRINGDATA_>.GetData(217).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(218).pString);
			}
			else if (time < 1800 && lAdd > 0)
			{
				Native.CancelEnergyNotify(_GAMEDATA_<uint, _STRINGDATA_>.GetData(217).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(218).pString);
			}
			   
		}

		/// <summary>
		/// Replaces the paid point balance without touching m_lTotalPoints, unlike AddPoints.
		/// </summary>
		public void SetPoints(long lPoints)
		{
			this.m_lPoints = lPoints;
		}

		public long GetPoint()
		{
			return this.m_lPoints;
		}

		/// <summary>
		/// Zero or negative amounts are ignored. A positive amount also raises the running total,
		/// which GetVIPLevel uses to pick the VIP level.
		/// </summary>
		public void AddPoints(long lPoints)
		{
			if (lPoints > 0)
			{
				m_lPoints += lPoints;
				m_lTotalPoints += lPoints;
			}
		}
		
		public void SetTotalPoints(long lTotalPoints)
		{
			m_lTotalPoints = lTotalPoints;
		}
		
		public long GetTotalPoints()
		{
			return this.m_lTotalPoints;
		}

		/// <summary>
		/// Replaces the free point balance without touching m_lTotalFreePoints.
		/// </summary>
		public void SetFreePoints(long lPoints)
		{
			this.m_lFreePoints = lPoints;
		}

		public long GetFreePoint()
		{
			return this.m_lFreePoints;
		}

		/// <summary>
		/// Like AddPoints, but for free points and their running total; non-positive amounts do
		/// nothing.
		/// </summary>
		public void AddFreePoints(long lPoints)
		{
			if (lPoints > 0)
			{
				m_lFreePoints += lPoints;
				m_lTotalFreePoints += lPoints;
			}
		}
		
		public long GetTotalFreePoints()
		{
			return this.m_lTotalFreePoints;
		}

		public void SetTotalFreePoints(long lTotalFreePoints)
		{
			m_lTotalFreePoints = lTotalFreePoints;
		}

		/// <summary>
		/// Spends paid points first and takes any shortfall from free points. Example: paid 30,
		/// free 50, spend 40: paid becomes -10, so free drops to 40 and paid is set to 0. An amount
		/// that is zero, negative, or larger than both balances together leaves both balances
		/// unchanged and reports nothing.
		/// </summary>
		public void DecPoints(long lPoints)
		{
			if (lPoints > 0 && lPoints <= m_lPoints + m_lFreePoints)
			{
				m_lPoints -= lPoints;
				if (m_lPoints < 0)
				{
					m_lFreePoints += m_lPoints;
					m_lPoints = 0;
				}
			}
		}

		public void SetCrystal(long lCrystal)
		{
			this.m_lCrystal = lCrystal;
		}

		/// <summary>
		/// No sign or range check, so a negative value lowers the balance and can take it below
		/// zero.
		/// </summary>
		public void AddCrystal(long lCrystal)
		{
			this.m_lCrystal += lCrystal;
		}

		public long GetCrystal()
		{
			return this.m_lCrystal;
		}

		public void SetReputation(long lReputation)
		{
			this.m_lReputation = lReputation;
		}

		/// <summary>
		/// No sign or range check, so a negative value lowers the balance and can take it below
		/// zero.
		/// </summary>
		public void AddReputation(long lReputation)
		{
			this.m_lReputation += lReputation;
		}

		public long GetReputation()
		{
			return this.m_lReputation;
		}
		/// <summary>
		/// The experience table value at a level is that level's lower bound, and the value at the
		/// next level is its upper bound. Both are cached for callers. cLevel + 1 wraps to 0 for
		/// byte 255 after the cast.
		/// </summary>
		public void SetLevel(byte cLevel)
		{
			m_cLevel = cLevel;
			this.m_lExpLowerBoundary = _EXPDATA_.g_PlayerExp.GetExp(cLevel);
			this.m_lExpHigherBoundary = _EXPDATA_.g_PlayerExp.GetExp((byte)(cLevel + 1));
		}
		
		/// <summary>
		/// Applies an experience change and picks the level from the new total. Branches, in order:
		/// a total below zero resets to 0 and level 1; a total at or above the table maximum caps
		/// at it and at the maximum level; a negative change looks up the level again; a gain of
		/// two or more levels looks up the level; a gain of one level increments it. Only the two
		/// gain branches refill energy and refresh the boundaries through SetLevel.
		/// </summary>
		public void AddExp(long lExp)
		{
			this.m_lExp += lExp;
			if (this.m_lExp < 0)
			{
				this.m_lExp = 0;
				m_cLevel = 1;
			}
			else if (this.m_lExp >= _EXPDATA_.g_PlayerExp.GetMaxExp())
			{
				this.m_lExp = _EXPDATA_.g_PlayerExp.GetMaxExp();
				m_cLevel = _EXPDATA_.g_PlayerExp.GetMaxLevel();
			}
			else if (lExp < 0)
			{
				// A loss recomputes m_cLevel, but SetLevel is not called here, so the cached
				// boundaries keep the old level's values.
				m_cLevel = _EXPDATA_.g_PlayerExp.FindLevel(m_lExp);				
			}
			else if (this.m_lExp >= _EXPDATA_.g_PlayerExp.GetExp((byte)(m_cLevel + 2)))
			{
				m_cLevel = _EXPDATA_.g_PlayerExp.FindLevel(m_lExp);
				// m_cLevel is already the new level here, so GetEnergyLimit and the refill use the
				// new level's cap.
				this.AddEnergy(this.GetEnergyLimit());
				SetLevel(m_cLevel);
			}
			else if (this.m_lExp >= _EXPDATA_.g_PlayerExp.GetExp((byte)(m_cLevel + 1)))
			{
				m_cLevel ++;
				this.AddEnergy(this.GetEnergyLimit());
				SetLevel(m_cLevel);
			}
						
		}

		/// <summary>
		/// Stores the total as given, with no level lookup and no clamping. Call SetLevel
		/// separately to keep level and boundaries consistent.
		/// </summary>
		public void SetExp(long lExp)
		{
			this.m_lExp = lExp;
		}

		/// <summary>
		/// Largest government id in m_GovernmentList, or 0 when the list is empty or all ids are at
		/// most 0.
		/// </summary>
		public long GetGovernmentMaxID()
		{
			long lNum = 0;
			foreach (M2C_DB_GOVERNMENT_DATA g in m_GovernmentList.Values)
			{
				if (g.id > lNum)
				{
					lNum = g.id;
				}
			}

			return lNum;
		}

		/// <summary>
		/// Counts a daily energy purchase. On the same calendar day as the stored date it
		/// increments; on any other day it restarts at 1 and stamps today. At or above the VIP
		/// limit the call changes nothing, whatever the stored date.
		/// </summary>
		public void AddEnergyResumeTimes()
		{
			if (m_uBuyEnergyTimes < this.GetEnergyResumeTimesLimit())
			{
				// DateTime.Now is local time, so the day boundary is the device's local midnight.
				if (new DateTime(m_lBuyEnergyDate).Date == DateTime.Now.Date)
				{
					m_uBuyEnergyTimes ++;
				}
				else
				{
					m_uBuyEnergyTimes = 1;
					m_lBuyEnergyDate = DateTime.Now.Ticks;
				}
			}
		}	

		/// <summary>
		/// Same same-day-increment, else reset-to-1 rule as AddEnergyResumeTimes, against a fixed
		/// limit of 999999.
		/// </summary>
		public void AddGoExploreTimes()
		{
				if (m_cGoExploreTimes < this.GetGoExploreTimesLimit())
				{
					if (new DateTime(m_lGoExploreDate).Date == DateTime.Now.Date)
					{
						m_cGoExploreTimes++;
					}
					else
					{
						m_cGoExploreTimes = 1;
						m_lGoExploreDate = DateTime.Now.Ticks;
					}
				}
		}
		/// <summary>
		/// Same same-day-increment, else reset-to-1 rule as AddEnergyResumeTimes, against a fixed
		/// limit of 5.
		/// </summary>
		public void AddExploreResumeTimes()
		{
			if (m_uBuyExploreTimes < this.GetExploreResumeTimesLimit())
			{
				if (new DateTime(m_lBuyExploreDate).Date == DateTime.Now.Date)
				{
					m_uBuyExploreTimes++;
				}
				else
				{
					m_uBuyExploreTimes = 1;
					m_lBuyExploreDate = DateTime.Now.Ticks;
				}
			}
		}
		public int GetGoExploreTimesLimit()
		{
			int  nLimit=999999;
			return nLimit;
		}	
		public int GetExploreResumeTimesLimit()
		{
			int nLimit = 5;
			return nLimit;
		}
		/// <summary>
		/// The daily energy purchase limit comes from the VIP row for the current VIP level. When
		/// no row exists it falls back to 2.
		/// </summary>
		public int GetEnergyResumeTimesLimit()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 2;
			}
			return vip.GetEnergyResumeLimit();
	}
		/// <summary>
		/// Highest battle speed setting allowed by the VIP row, or 0 (normal speed only) when no
		/// row exists.
		/// </summary>
		public int GetBattleSpeedLimit()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 0;
			}
			return vip.GetBattleSpeedLimit();
		}
	
		/// <summary>
		/// Reads the saved "BattleSpeed" setting, lowers it to the VIP limit, and maps it to a time
		/// multiplier: 0 is 1x, 1 is 1.5x, 2 and 3 are 2x. Negative or unknown values fall back to
		/// 1x.
		/// </summary>
		public float GetBattleSpeed()
		{
			int nSpeed = PlayerPrefs.GetInt("BattleSpeed", 0);
			if (nSpeed > this.GetBattleSpeedLimit())
			{
				nSpeed = this.GetBattleSpeedLimit();
			}

			switch (nSpeed)
			{
				case 0: return 1f;
				case 1: return 1.5f;
				case 2:
				case 3: return 2f;
				default: return 1f;
			}
		}

		/// <summary>
		/// Same clamp as GetBattleSpeed, but returns a label string instead of the multiplier.
		/// </summary>
		public string GetBattleSpeedWord()
		{
			int nSpeed = PlayerPrefs.GetInt("BattleSpeed", 0);
			if (nSpeed > this.GetBattleSpeedLimit())
			{
				nSpeed = this.GetBattleSpeedLimit();
			}

			switch (nSpeed)
			{
				case 0: return "X1";
				case 1: return "X2";
				case 2: return "X3";
				case 3:
					// Setting 3 returns the "_CN" label when the server type is CN or CN_TEST, or
					// when it is LOCAL with the LOCAL_CN setting.
					if (GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
					{
                        return "XAUTO_CN";
					}
					return "XAUTO";
				default: return "X1";
			}
		}

        /// <summary>
        /// Adventurer purchase limit from the VIP row, defaulting to 250 when there is no row for
        /// the current level.
        /// </summary>
        public int GetAdventurerLimit()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 250;
			}
			return vip.GetAdventurerBuyLimit();
		}
		
		/// <summary>
		/// Walks the VIP table in index order and returns one past the index of the last row whose
		/// threshold is met, or 0 if none is. With no total points, rows are compared on player
		/// level; otherwise on total points. Rows with a threshold of 0 are skipped. Example:
		/// nPoint values 0, 100, 500 and total 300: only index 1 qualifies, so the result is 2.
		/// </summary>
		public uint GetVIPLevel()
		{
			_VIPDATA_ vip = null;
			int count = _GAMEDATA_<uint, _VIPDATA_>.GetMaxCount();
			int result = 0;
			if (m_lTotalPoints == 0)
			{
				for (int i = 0; i < count; i++)
				{
					vip = _GAMEDATA_<uint, _VIPDATA_>.GetByIndex(i);
					if (vip.cLevel != 0 && m_cLevel >= vip.cLevel)
					{
						result = (i + 1);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					vip = _GAMEDATA_<uint, _VIPDATA_>.GetByIndex(i);
					if (vip.nPoint != 0 && m_lTotalPoints >= vip.nPoint)
					{
						result = (i + 1);
					}
				}
			}
			return (uint)result;
		}

		/// <summary>
		/// VIP bonuses are stored in thousandths: a row value of 1200 returns 1.2f. Without a row
		/// the multiplier is 1.0f. The next two methods follow the same rule.
		/// </summary>
		public float GetVestigesBonusUp()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 1.0f;
			}
			return vip.GetVestigesBonusUp()/1000.0f;
		}
		
		public float GetStrengthenBonusUp()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 1.0f;
			}
			return vip.GetStrengthenBonusUp()/1000.0f;
		}
		
		public float GetExploreBonusUp()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 1.0f;
			}
			return vip.GetExploreBonusUp()/1000.0f;
		}
		
		/// <summary>
		/// Unlike the multipliers above, this returns the row's raw integer, with 0 when no row
		/// exists.
		/// </summary>
		public int GetSkillBonusUp()
		{
			_VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(this.GetVIPLevel());
			if (vip == null)
			{
				return 0;
			}
			return vip.GetSkillBonusUp();
		}
		
		/// <summary>
		/// Rebuilds m_CheckFriendList keyed by pInviteID. A non-zero invite login stamp is
		/// rewritten in the passed array as ticks elapsed until now; 0 is kept as "no time". A
		/// repeated pInviteID makes Dictionary.Add throw partway through, leaving the list partly
		/// filled.
		/// </summary>
		public void GetCheckFriend(M2C_DB_CHECKFRIEND_DATA[] data)
		{

			m_CheckFriendList.Clear();

			for (int i = 0; i < data.Length; i++)
			{
				if (data[i].lInviteLoginTime != 0)
				{
					data[i].lInviteLoginTime = DateTime.Now.Ticks - data[i].lInviteLoginTime;
				}
				m_CheckFriendList.Add(data[i].pInviteID, data[i]);
			}
		}

		/// <summary>
		/// Friend cap for the current player level, read from the friend-limit experience table.
		/// GetFriendList trims to it.
		/// </summary>
		public long GetFriendLimit()
		{
			return _EXPDATA_.g_FriendLimit.GetExp(m_cLevel);
		}

        /// <summary>
        /// 增加幸运试炼数据
        /// </summary>
        public void SetAddVestData()
        {
            // Updates the activity of type 4 to today's level and to a window covering today. The
            // level index is the number of days since a fixed base date, modulo the number of
            // entries in degress data list 1. Example: 12000 days and 7 entries gives 12000 % 7 =
            // 2, so nParam[0] is 2 and nParam[1] is 2 * 100 + 11 = 211.
            bool isAdd = false;
            foreach (DB_ACTIVITY_DATA act in m_AllActivityData)
            {
                if (act.cType == 4)
                {
                    isAdd = true;
                    SortedList<uint, _VESTIGESDATA_> level = _VESTIGESDATA_.GetDegressDataList(1);
                    DateTime dt = new DateTime(1990, 1, 1);
                    TimeSpan span = DateTime.Now.Date - dt;
                    int nDay = span.Days;
                    if (nDay < 0)
                        nDay = 0;
                    int nLevel = nDay % level.Count;
                    act.nParam[0] = nLevel;
                    act.nParam[1] = nLevel * 100 + 11;
                    act.lStartTime = DateTime.Now.Date.Ticks;
                    // The window runs from local midnight today to one second before the next
                    // midnight.
                    act.lEndTime = DateTime.Now.Date.AddHours(24.000000).AddSeconds(-1).Ticks;
                }
            }
        }

		/// <summary>
		/// Rebuilds the friend dictionary and the leader dictionary together from the server array.
		/// Each non-zero timestamp is rewritten in place as ticks elapsed until now; zero stays
		/// zero. A repeated pFriendID or leader lUniqueID makes Dictionary.Add throw with the lists
		/// half rebuilt.
		/// </summary>
		public void GetFriend(M2C_DB_FRIEND_DATA[] data)
		{
			m_FriendList.Clear();
			m_FriendAdventurerList.Clear();
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i].lLoginTime != 0)
				{
					data[i].lLoginTime = DateTime.Now.Ticks - data[i].lLoginTime;
				}
				if (data[i].lUserSendTime != 0)
				{
					data[i].lUserSendTime = DateTime.Now.Ticks - data[i].lUserSendTime;
				}
				if (data[i].lFriendRecieveTime != 0)
				{
					data[i].lFriendRecieveTime = DateTime.Now.Ticks - data[i].lFriendRecieveTime;
				}
				if (data[i].lFriendSendTime != 0)
				{
					data[i].lFriendSendTime = DateTime.Now.Ticks - data[i].lFriendSendTime;
				}
				if (data[i].lUserRecieveTime != 0)
				{
					data[i].lUserRecieveTime = DateTime.Now.Ticks - data[i].lUserRecieveTime;
				}
				m_FriendList.Add(data[i].pFriendID, data[i]);
				m_FriendAdventurerList.Add(data[i].Leader.lUniqueID, data[i].Leader);
			}
		}
		
		/// <summary>
		/// Copies the self-data message into the fields, then hands its nested parts to the
		/// matching loaders. This is the main entry for the player's own state.
		/// </summary>
		public void LoadSelfData(M2C_SelfData data)
		{
			m_lLoginID = data.login_id;
			m_pName = data.pName;
			m_lPoints = data.lPoints;
			m_lFreePoints = data.lFreePoints;
			m_lTotalPoints = data.lTotalPoints;
			m_lTotalFreePoints = data.lTotalFreePoints;
			m_lCrystal = data.lCrystal;
			m_lReputation = data.lReputation;

			//遊戲側有謄寫需求的資料
			this.SetLevel(data.cLevel);
			this.m_lExp = data.lExp;
			this.m_cAlign = data.cAlign;

			m_uFlag = data.uFlag;
			m_cMonth = data.cMonth;
			m_cDay = data.cDay;
			m_cServant = data.cServant;
			m_wServantFeeling = data.wServantFeeling;
			m_nAdventurerLimit = data.nAdventurerLimit;
			m_nItemLimit = data.nItemLimit;
			m_pMessage = data.pMessage;
			m_lSummonTime = data.lSummonTime;
			m_lStatusTime = data.lStatusTime;

			/* 以下邀請碼好友交換資訊 */
			m_lgovernment = data.lgovernment;
			m_pInviteId = data.pInviteId;
			m_lFriendNumber = data.lFriendNumber;

			
			m_nUnreadMails = data.cNewMail;
			
			m_lLeader = data.lLeader;
			m_uLogin = data.uLogin;
			m_lLoginDate = data.lLoginDate;
			m_uPointOneDraw = data.uPointOneDraw;
			m_lPointOneDrawDate = data.lPointOneDrawDate;
			m_uPointTenDraw = data.uPointTenDraw;
			m_lPointTenDrawDate = data.lPointTenDrawDate;
			m_uReputationOneDraw = data.uReputationOneDraw;
			m_lReputationOneDrawDate = data.lReputationOneDrawDate;
			m_uReputationTenDraw = data.uReputationTenDraw;
			m_lReputationTenDrawDate = data.lReputationTenDrawDate;
			m_uVestigesWin = data.uVestigesWin;
			m_lVestigesWinDate = data.lVestigesWinDate;
			m_uFriendHelp = data.uFriendHelp;
			m_lFriendHelpDate = data.lFriendHelpDate;
			m_uStrangerHelp = data.uStrangerHelp;
			m_lStrangerHelpDate = data.lStrangerHelpDate;
			m_uBattle = data.uBattle;
			m_uInviteNumber = data.uInviteNumber;
			m_uInviteNumber2 = data.uInviteNumber2;
			m_uBuyEnergyTimes = data.uBuyEnergyTimes;
			m_lBuyEnergyDate = data.lBuyEnergyTimesDate;
			m_cGoExploreTimes = data.cGoExploreTimes;
			m_lGoExploreDate = data.lGoExploreTimesDate;
			m_uBuyExploreTimes = data.uBuyExploreTimes;
			m_lBuyExploreDate = data.lBuyExploreTimesDate;
			m_uEnergyGet = data.uEnergyGet;
			m_lEnergyGetDate = data.lEnergyGetDate;
			m_pToken = data.pToken;
			m_uRank = data.uRank;
			m_PVPInfoData = data.PVPInfoData;
			/* 以上邀請碼好友交換資訊 */

			LoadEnergy(data.ResourcesData);
			LoadMapData(data.pMap);
			
			GetFriend(data.FriendList);
			LoadActivityLogData (data.ActivityLogData);
			
			GetAdventurerBook (data.AdventurerBook);

			GetPVPBattleLogData (data.PVPBattleLogData);
			GetItemData(data.ItemData);
			GetEvaluationData(data.EvaluationData);
		}

		/// <summary>
		/// Sets the reference time so that the elapsed time equals resources.Energy seconds. With a
		/// factor of 1, an Energy of 1500 reads back as 1500 / 300 = 5 units.
		/// </summary>
		public void LoadEnergy(M2C_Resources resources)
		{
			m_fEnergy = Time.realtimeSinceStartup - resources.Energy;
		}

		/// <summary>
		/// Parses a '/'-separated list of point ids into m_uMap. A non-"0" entry is looked up as a
		/// point, then its group as vestiges data, and stored under that type. A "0" entry is
		/// stored under its 1-based position with value 0. Example: "0/…" puts key 1 → 0 first. A
		/// repeated key makes Add throw, and Convert.ToUInt32 throws on a non-numeric entry,
		/// including the single empty entry that an empty string splits into.
		/// </summary>
		public void LoadMapData(string pMap)
		{
			m_uMap.Clear();
			string[] param = pMap.Split(new char[] { '/' });
			for (int i = 0; i < param.Length; i++)
			{
				if (param[i] != "0")
				{
					/* Key : vestigestype, Value : pointid	*/
					m_uMap.Add(_GAMEDATA_<uint, _VESTIGESDATA_>.GetData(_GAMEDATA_<uint, _POINTDATA_>.GetData(Convert.ToUInt32(param[i])).ugroup).uType, Convert.ToUInt32(param[i]));

				}
				else
				{
					m_uMap.Add((uint)(i + 1), 0);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds m_GovernmentList keyed by government id; a repeated id makes Add throw.
		/// </summary>
		public void LoadGovernment(M2C_DB_GOVERNMENT_DATA[] GovernmentData)
		{
			m_GovernmentList.Clear();
			for (int i = 0; i < GovernmentData.Length; i ++)
			{
				m_GovernmentList.Add(GovernmentData[i].id, GovernmentData[i]);
			}
		}
		
		/// <summary>
		/// Adds the friend without converting its timestamps or registering its leader in
		/// m_FriendAdventurerList, unlike GetFriend. An existing pFriendID makes Add throw.
		/// </summary>
		public void AddFriend(M2C_DB_FRIEND_DATA FriendData)
		{
			m_FriendList.Add(FriendData.pFriendID, FriendData);
		}

		/// <summary>
		/// Rebuilds the adventurer dictionary, computing each return-from-exploration time first.
		/// It also records team membership from the flags. m_Team is not cleared, so a slot that no
		/// loaded adventurer claims keeps its earlier id, and when two adventurers claim a slot the
		/// later one wins.
		/// </summary>
		public void LoadAdventurer(M2C_DB_ADVENTURER_DATA[] data)
		{
			m_AdventurerList.Clear();
			for (int i = 0; i < data.Length; i++)
			{
				data[i].lExploreBackTime = data[i].GetExploreBackTime();                

				m_AdventurerList.Add(data[i].lUniqueID, data[i]);
				for (int j = 0; j < 20; j++)
				{
					if (_ADVENTURERDATA_.IsTeam(j, data[i].uFlag))
					{
                        m_Team[j] = data[i].lUniqueID;
					}
				}
			}
		}
		
		/// <summary>
		/// Creates an empty list for each story type from MAIN_STORY up to, but not including,
		/// SIDESTORY, then files each story id under its type. Ids with no table row, or whose type
		/// has no list (such as SIDESTORY and later), are dropped.
		/// </summary>
		public void LoadStory(M2C_GetStory protocol)
		{
			m_StoryList.Clear();
			
			for (byte i = (byte)_GAMEDATA_.StoryType.MAIN_STORY; i < (byte)_GAMEDATA_.StoryType.SIDESTORY; i ++)
			{
				m_StoryList.Add((_GAMEDATA_.StoryType)i, new List<uint>());
			}
			
			for (int i = 0; i < protocol.Story.Length; i ++)
			{
				_STORYDATA_ data = _GAMEDATA_<uint, _STORYDATA_>.GetData(protocol.Story[i]);
				if (data == null)
				{
					continue;
				}
				if (m_StoryList.ContainsKey(data.cType))
				{
					m_StoryList[data.cType].Add(protocol.Story[i]); 
				}
			}
		}
		
		/// <summary>
		/// Builds a new unsaved level-1 adventurer record with no experience and flags cleared. The
		/// first skill comes from the template; the other two skill slots are set to 0. Returns
		/// null when the template id is unknown. The record is not added to m_AdventurerList.
		/// </summary>
		public M2C_DB_ADVENTURER_DATA CreateAdventurer(long lUniqID, uint adventurer, byte rank, uint uPeculiarity)
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurer);
			if (data == null)
			{
				return null;
			}
			
						
			M2C_DB_ADVENTURER_DATA adv_data = new M2C_DB_ADVENTURER_DATA();
			
			adv_data.lLoginID = 0;
			adv_data.lUniqueID = lUniqID;
			adv_data.uAdventurerID = adventurer;
			adv_data.cRank = rank;
			adv_data.cLevel= 1;
			adv_data.uFeeling = 0;
			adv_data.uFlag = 0;
			adv_data.lExp = 0;
			adv_data.uSkills[0] = data.uSkill;
			adv_data.uSkills[1] = 0;
			adv_data.uSkills[2] = 0;
			adv_data.uPecuiliarity = uPeculiarity;
			return adv_data;			
		}

		/// <summary>
		/// Lists adventurers that could serve as material for advdata: same template id, rank at
		/// least cRank, and none of the low 28 flag bits set (0x0FFFFFFF), so locked or team-marked
		/// ones are excluded. advdata itself is also excluded. The result is ordered by ascending
		/// rank, then ascending lUniqueID.
		/// </summary>
		public List<M2C_DB_ADVENTURER_DATA> FindAdventurer(uint uAdventurerID, byte cRank, M2C_DB_ADVENTURER_DATA advdata)		
		{
			List<M2C_DB_ADVENTURER_DATA> aData = new List<M2C_DB_ADVENTURER_DATA>();

			int count = m_AdventurerList.Values.Count;
			// The cap is checked against the shared GData.PlayerParams instance, and entries past
			// it in enumeration order are never considered.
			if (m_AdventurerList.Values.Count > GData.PlayerParams.m_nAdventurerLimit)
			{
				count = GData.PlayerParams.m_nAdventurerLimit;
			}
				
			SortedList<byte, SortedList<long, M2C_DB_ADVENTURER_DATA>> tmp = new SortedList<byte, SortedList<long, M2C_DB_ADVENTURER_DATA>>();

			
			for (int i = 0; i < count; i ++)
			{
				M2C_DB_ADVENTURER_DATA th = m_AdventurerList.Values.ElementAt(i);
				if (tmp.ContainsKey(th.cRank))
				{
					tmp[th.cRank].Add(th.lUniqueID, th);
				}
				else
				{
					SortedList<long, M2C_DB_ADVENTURER_DATA> list = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
					list.Add(th.lUniqueID, th);
					tmp.Add(th.cRank, list);
				}					
			}

			for (int i = 0; i < tmp.Keys.Count; i ++)
			{
				for (int j = 0; j < tmp.Values.ElementAt(i).Values.Count; j ++)
				{
					if 
					(
						tmp.Values.ElementAt(i).Values.ElementAt(j).uAdventurerID == uAdventurerID &&
						tmp.Values.ElementAt(i).Values.ElementAt(j).cRank >= cRank &&
						(tmp.Values.ElementAt(i).Values.ElementAt(j).uFlag & 0x0FFFFFFFu) == 0 &&
						tmp.Values.ElementAt(i).Values.ElementAt(j).lUniqueID != advdata.lUniqueID
					)
					{
						aData.Add(tmp.Values.ElementAt(i).Values.ElementAt(j));
					}
				}
			}

			return aData;
		}

		/// <summary>
		/// Rebuilds m_AwardList keyed by uAwardID; a repeated id makes Add throw.
		/// </summary>
		public void GetAward(M2C_DB_AWARD_DATA[] data)
		{
			m_AwardList.Clear();
			for (int i = 0; i < data.Length; i++)
			{
				m_AwardList.Add(data[i].uAwardID, data[i]);
			}
		}
		
		
		/// <summary>
		/// Bit 0 of uFlag is the lock bit: set locks, clear unlocks. Unknown ids are ignored. The
		/// GetAdventurerList LOCK order and the FindAdventurer flag mask both read this bit.
		/// </summary>
		public void LockAdventurer(long lUniqueID, bool bIsLock)
		{
			if (m_AdventurerList.ContainsKey(lUniqueID))
			{
				if (bIsLock)
				{
					m_AdventurerList[lUniqueID].uFlag |= 1u;
				}
				else
				{
					m_AdventurerList[lUniqueID].uFlag &= ~1u;
				}
			}
		}

		/// <summary>
		/// Replaces the list with the given strings, keeping their order.
		/// </summary>
		public void LoadBattleFriendCold(string[] Data)
		{
			m_BattleFriendCold.Clear ();
			for (int i = 0; i < Data.Length; i ++)
			{
				m_BattleFriendCold.Add(Data[i]);
			}
		}

		public void LoadActivityLogData(M2C_ACTIVITYLOG_DATA[] dbData)
		{
			M2C_ACTIVITYLOG_DATA checkActivity = null;
			int nActivityID = 0;

			foreach (M2C_ACTIVITYLOG_DATA act in dbData)
			{
                nActivityID = (int)(act.nActivityID * 65535 + act.nBattleID);
				if (!m_ActivityLogList.TryGetValue((uint)nActivityID, out checkActivity))
				{
					m_ActivityLogList.Add((uint)nActivityID, act);
				}
                else if (act.cScore > checkActivity.cScore)
                {
                    checkActivity.cScore = act.cScore;                    
                }
			}
		}
		
		/// <summary>
		/// Replaces m_ActivityAwardList with the given entries in order.
		/// </summary>
		public void GetActivityAward(DB_ACTIVITYAWARD_DATA[] data)
		{
			m_ActivityAwardList.Clear();
			for(int i=0; i<data.Length; i++)
			{
				m_ActivityAwardList.Add(data[i]);
			}
		}
		/// <summary>
		/// Replaces only friends already present; unknown IDs are ignored rather than added. The
		/// old leader is removed from m_FriendAdventurerList before the new one is added, so a
		/// leader that changed id does not linger. A new leader id already owned by another friend
		/// makes Add throw.
		/// </summary>
		public void UpdateFriend(M2C_DB_FRIEND_DATA[] Friends)
		{
			foreach (M2C_DB_FRIEND_DATA mdata in Friends)
			{
				if (m_FriendList.ContainsKey(mdata.pFriendID))
				{
					if (m_FriendAdventurerList.ContainsKey(m_FriendList[mdata.pFriendID].Leader.lUniqueID))
					{
						m_FriendAdventurerList.Remove(m_FriendList[mdata.pFriendID].Leader.lUniqueID);
					}
					m_FriendList[mdata.pFriendID] = mdata;
					m_FriendAdventurerList.Add(mdata.Leader.lUniqueID, mdata.Leader);
				}
			}
		}
		
		/// <summary>
		/// Removes each known friend and that friend's leader entry; unknown IDs are skipped. The
		/// leader is looked up before the friend is removed because the key comes from the friend
		/// record.
		/// </summary>
		public void DelFriend(string[] Friends)
		{
			foreach (string mdata in Friends)
			{
				if (m_FriendList.ContainsKey(mdata))
				{
					if (m_FriendAdventurerList.ContainsKey(m_FriendList[mdata].Leader.lUniqueID))
					{
						m_FriendAdventurerList.Remove(m_FriendList[mdata].Leader.lUniqueID);
					}
					m_FriendList.Remove(mdata);
				}
			}
		}
		/// <summary>
		/// Rebuilds m_AdventurerBookList keyed by uBookID; a repeated id makes Add throw.
		/// </summary>
		public void GetAdventurerBook(M2C_DB_ADVENTURERBOOK_DATA[] data)
		{                
			m_AdventurerBookList.Clear();
			for(int i=0; i<data.Length; i++)
			{
                m_AdventurerBookList.Add(data[i].uBookID, data[i]);                
			}
		}
        /// <summary>
        /// Keys are array positions 0..n-1, so the sorted list keeps the server's order and
        /// duplicates cannot collide.
        /// </summary>
        public void GetPVPBattleLogData(M2C_DB_PVPBATTLELOG_DATA[] data)
        {
            m_PVPBattleLog.Clear();
            for (int i = 0; i < data.Length; i++)
            {
                m_PVPBattleLog.Add((uint)i, data[i]);
            }
        }
		public void GetItemData(DB_ITEM_DATA[] data)
		{                
			m_Items.Clear();
			for(int i=0; i<data.Length; i++)
			{
				m_Items.Add(data[i]);                
			}
		}


		/// <summary>
		/// Rebuilds m_Evaluations keyed by battle id; a repeated nBattleID makes Add throw.
		/// </summary>
		public void GetEvaluationData(M2C_DB_EVALUATION_DATA[] data)
		{
			m_Evaluations.Clear();
			for (int i=0; i<data.Length; i++)
			{
				m_Evaluations.Add ((uint)data [i].nBattleID, data [i]);
			}
		}

		/// <summary>
		/// Sort choices saved as integers in PlayerPrefs under "FriendOrder", "AdventurerOrder" and
		/// "ItemOrder". GET is 1 and the rest follow in order up to LOCK at 9. Item ordering reuses
		/// the numbers with its own meaning.
		/// </summary>
		enum OrderType		
		{
			GET = 1,
			RANK,
			LV,
			ATK,
			HP,
			RESUME,
			RACE,
			ATKTYPE,
			LOCK,
		}
		/// <summary>
		/// Takes the first friends in dictionary order, up to the friend cap for the player's
		/// level, and orders them by the saved "FriendOrder". Stat orders group friends by a key in
		/// a SortedList and read the keys from highest to lowest, with ascending lUniqueID inside a
		/// key. Attribute-based orders skip friends whose leader template is missing. A repeated
		/// lUniqueID under one key makes Add throw.
		/// </summary>
		public List<M2C_DB_FRIEND_DATA> GetFriendList()
		{
			List<M2C_DB_FRIEND_DATA> FriendList = new List<M2C_DB_FRIEND_DATA>();
			int nOrderType = PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET);
			int count = m_FriendList.Values.Count;
			if (m_FriendList.Values.Count > this.GetFriendLimit())
			{
				count = (int)this.GetFriendLimit();
			}
			switch ((OrderType)nOrderType)
			{
			case OrderType.RANK:
				//                        rank     lUniqueID    IData
				SortedList<byte, SortedList<long, M2C_DB_FRIEND_DATA>> Rank = new SortedList<byte, SortedList<long, M2C_DB_FRIEND_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_FRIEND_DATA tmpData = m_FriendList.Values.ElementAt(k0);
					M2C_DB_ADVENTURER_DATA adv = tmpData.Leader;
					if (Rank.ContainsKey(adv.cRank))
					{
						Rank[adv.cRank].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_FRIEND_DATA> tmpList = new SortedList<long, M2C_DB_FRIEND_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						Rank.Add(adv.cRank, tmpList);
					}
				}
				// The outer loop runs from the last key down, so the highest rank comes first.
				for (int k1 = Rank.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < Rank.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						FriendList.Add(Rank.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return FriendList;
			case OrderType.LV:
				SortedList<byte, SortedList<long, M2C_DB_FRIEND_DATA>> lv = new SortedList<byte, SortedList<long, M2C_DB_FRIEND_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_FRIEND_DATA tmpData = m_FriendList.Values.ElementAt(k0);
					byte cLv = tmpData.cLevel;
					if (lv.ContainsKey(cLv))
					{
						lv[cLv].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_FRIEND_DATA> tmpList = new SortedList<long, M2C_DB_FRIEND_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						lv.Add(cLv, tmpList);
					}
				}
				for (int k1 = lv.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < lv.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						FriendList.Add(lv.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return FriendList;
			case OrderType.ATK:
				SortedList<int, SortedList<long, M2C_DB_FRIEND_DATA>> atk = new SortedList<int, SortedList<long, M2C_DB_FRIEND_DATA>>();
				for (int k0 = 0; k0 < count; k0++)
				{
					// Leader attack is computed from the template at the leader's level and rank,
					// not read from the friend record.
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_FriendList.Values.ElementAt(k0).Leader.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					_ATTRIBDATA_ atta = (advData.GetAttr(m_FriendList.Values.ElementAt(k0).Leader.cLevel, m_FriendList.Values.ElementAt(k0).Leader.cRank));
					if (atk.ContainsKey(atta.nATK))
					{
						atk[atta.nATK].Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
					}
					else
					{
						SortedList<long, M2C_DB_FRIEND_DATA> tmpList = new SortedList<long, M2C_DB_FRIEND_DATA>();
						tmpList.Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
						atk.Add(atta.nATK, tmpList);
					}
				}
				for (int k1 = atk.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < atk.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						FriendList.Add(atk.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return FriendList;
			case OrderType.HP:
				SortedList<int, SortedList<long, M2C_DB_FRIEND_DATA>> hp = new SortedList<int, SortedList<long, M2C_DB_FRIEND_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_FriendList.Values.ElementAt(k0).Leader.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					_ATTRIBDATA_ attb = (advData.GetAttr(m_FriendList.Values.ElementAt(k0).Leader.cLevel, m_FriendList.Values.ElementAt(k0).Leader.cRank));
					if (hp.ContainsKey(attb.nMaxHP))
					{
						hp[attb.nMaxHP].Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
					}
					else
					{
						SortedList<long, M2C_DB_FRIEND_DATA> tmpList = new SortedList<long, M2C_DB_FRIEND_DATA>();
						tmpList.Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
						hp.Add(attb.nMaxHP, tmpList);
					}
				}
				for (int k1 = hp.Keys.Count - 1; k1 >= 0; k1 --)
				{
						for (int k2 = 0; k2 < hp.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						FriendList.Add(hp.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return FriendList;
			case OrderType.RESUME:
				SortedList<int, SortedList<long, M2C_DB_FRIEND_DATA>> resume = new SortedList<int, SortedList<long, M2C_DB_FRIEND_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_FriendList.Values.ElementAt(k0).Leader.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					_ATTRIBDATA_ attr = (advData.GetAttr(m_FriendList.Values.ElementAt(k0).Leader.cLevel, m_FriendList.Values.ElementAt(k0).Leader.cRank));
					if (resume.ContainsKey(attr.nResume))
					{
						resume[attr.nResume].Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
					}
					else
					{
						SortedList<long, M2C_DB_FRIEND_DATA> tmpList = new SortedList<long, M2C_DB_FRIEND_DATA>();
						tmpList.Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
						resume.Add(attr.nResume, tmpList);
					}
				}
				for (int k1 = resume.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < resume.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						FriendList.Add(resume.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return FriendList;
				// Race order is fixed as PHYSIQUE, SPECIAL, MAGIC, IRON, whatever the enum values
				// are. A race outside these four makes the dictionary lookup throw.
				case OrderType.RACE:
                Dictionary<_GAMEDATA_.Race, SortedList<long, M2C_DB_FRIEND_DATA>> race = new Dictionary<_GAMEDATA_.Race, SortedList<long, M2C_DB_FRIEND_DATA>>();
				SortedList<long, M2C_DB_FRIEND_DATA> physique = new SortedList<long, M2C_DB_FRIEND_DATA>();
				SortedList<long, M2C_DB_FRIEND_DATA> magic = new SortedList<long, M2C_DB_FRIEND_DATA>();
				SortedList<long, M2C_DB_FRIEND_DATA> iron = new SortedList<long, M2C_DB_FRIEND_DATA>();
				SortedList<long, M2C_DB_FRIEND_DATA> special = new SortedList<long, M2C_DB_FRIEND_DATA>();
				race.Add(_GAMEDATA_.Race.PHYSIQUE, physique);
				race.Add(_GAMEDATA_.Race.SPECIAL, special);
				race.Add(_GAMEDATA_.Race.MAGIC, magic);
				race.Add(_GAMEDATA_.Race.IRON, iron);
				for (int k0 = 0; k0 < count; k0 ++)
				{
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_FriendList.Values.ElementAt(k0).Leader.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					race[advData.cRace].Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
				}
                for (int k1 = 0; k1 < race[_GAMEDATA_.Race.PHYSIQUE].Values.Count; k1++)
				{
                    FriendList.Add(race[_GAMEDATA_.Race.PHYSIQUE].Values.ElementAt(k1));
				}
                for (int k2 = 0; k2 < race[_GAMEDATA_.Race.SPECIAL].Values.Count; k2++)
				{
                    FriendList.Add(race[_GAMEDATA_.Race.SPECIAL].Values.ElementAt(k2));
				}
                for (int k3 = 0; k3 < race[_GAMEDATA_.Race.MAGIC].Values.Count; k3++)
				{
                    FriendList.Add(race[_GAMEDATA_.Race.MAGIC].Values.ElementAt(k3));
				}
                for (int k4 = 0; k4 < race[_GAMEDATA_.Race.IRON].Values.Count; k4++)
				{
                    FriendList.Add(race[_GAMEDATA_.Race.IRON].Values.ElementAt(k4));
				}
				return FriendList;
				case OrderType.ATKTYPE:
                Dictionary<_GAMEDATA_.AtkType, SortedList<long, M2C_DB_FRIEND_DATA>> atkType = new Dictionary<_GAMEDATA_.AtkType, SortedList<long, M2C_DB_FRIEND_DATA>>();
				SortedList<long, M2C_DB_FRIEND_DATA> melee = new SortedList<long, M2C_DB_FRIEND_DATA>();
				SortedList<long, M2C_DB_FRIEND_DATA> magical = new SortedList<long, M2C_DB_FRIEND_DATA>();
				SortedList<long, M2C_DB_FRIEND_DATA> range = new SortedList<long, M2C_DB_FRIEND_DATA>();
				atkType.Add(_GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE, melee);
				atkType.Add(_GAMEDATA_.AtkType.ADVENTURE_TYPE_MAGIC, magical);
				atkType.Add(_GAMEDATA_.AtkType.ADVENTURE_TYPE_RANGER, range);
				for (int k0 = 0; k0 < count; k0 ++)
				{
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_FriendList.Values.ElementAt(k0).Leader.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					atkType[advData.cType].Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
				}
				// The loop walks every byte value from MELEE through RANGER inclusive, so each
				// value in that range must be one of the three dictionary keys.
				for (byte k1 = (byte)_GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE; k1 < (byte)_GAMEDATA_.AtkType.ADVENTURE_TYPE_RANGER + 1; k1 ++)
				{
					for (int k2 = 0; k2 < atkType[(_GAMEDATA_.AtkType)k1].Values.Count; k2 ++)
					{
						FriendList.Add(atkType[(_GAMEDATA_.AtkType)k1].Values.ElementAt(k2));
					}
				}
				return FriendList;
			case OrderType.GET:
			case OrderType.LOCK:
			// GET, LOCK and any unknown value sort by DateTime.Now.Ticks minus lLoginTime in
			// ascending order. A zero lLoginTime maps to long.MaxValue so those friends go last;
			// ties are ordered by lUniqueID.
			default:
				SortedList<long, SortedList<long, M2C_DB_FRIEND_DATA>> time = new SortedList<long, SortedList<long, M2C_DB_FRIEND_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					long lTime = long.MaxValue;
					if (m_FriendList.Values.ElementAt(k0).lLoginTime != 0)
					{
						lTime = DateTime.Now.Ticks - m_FriendList.Values.ElementAt(k0).lLoginTime;
					}

					if (time.ContainsKey(lTime))
					{
						time[lTime].Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
					}
					else
					{
						SortedList<long, M2C_DB_FRIEND_DATA> tmpList = new SortedList<long, M2C_DB_FRIEND_DATA>();
						tmpList.Add(m_FriendList.Values.ElementAt(k0).lUniqueID, m_FriendList.Values.ElementAt(k0));
						time.Add(lTime, tmpList);
					}
				}
				foreach (SortedList<long, M2C_DB_FRIEND_DATA> sortedList in time.Values)
				{
					foreach (M2C_DB_FRIEND_DATA data in sortedList.Values)
					{
						FriendList.Add(data);
					}
				}
				return FriendList;
			}
		}

		/// <summary>
		/// Sorts m_MemberMates in place by the saved "FriendOrder" and returns the same list
		/// object, so callers share and see the reordering. Stat orders are descending, race and
		/// attack type are ascending, and ties always fall back to ascending pInviteID.
		/// </summary>
		public List<MemberMate> GetMemberMateList()
		{
			int nOrderType = PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET);
			switch ((OrderType)nOrderType)
			{
			case OrderType.RANK:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					if (y.adventurers.cRank.CompareTo(x.adventurers.cRank) != 0)
					{
						return y.adventurers.cRank.CompareTo(x.adventurers.cRank);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.LV:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					if (y.cLevel.CompareTo(x.cLevel) != 0)
					{
						return y.cLevel.CompareTo(x.cLevel);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.ATK:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					// Each comparison looks up both templates and computes their attributes, so a
					// sort of n entries repeats this about n log n times.
					_ADVENTURERDATA_ xdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(x.adventurers.uAdventurerID);
					_ATTRIBDATA_ xattr = xdata.GetAttr(x.adventurers.cLevel, x.adventurers.cRank);
					_ADVENTURERDATA_ ydata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(y.adventurers.uAdventurerID);
					_ATTRIBDATA_ yattr = ydata.GetAttr(y.adventurers.cLevel, y.adventurers.cRank);
					if (yattr.nATK.CompareTo(xattr.nATK) != 0)
					{
						return yattr.nATK.CompareTo(xattr.nATK);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.HP:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					_ADVENTURERDATA_ xdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(x.adventurers.uAdventurerID);
					_ATTRIBDATA_ xattr = xdata.GetAttr(x.adventurers.cLevel, x.adventurers.cRank);
					_ADVENTURERDATA_ ydata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(y.adventurers.uAdventurerID);
					_ATTRIBDATA_ yattr = ydata.GetAttr(y.adventurers.cLevel, y.adventurers.cRank);
					if (yattr.nMaxHP.CompareTo(xattr.nMaxHP) != 0)
					{
						return yattr.nMaxHP.CompareTo(xattr.nMaxHP);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.RESUME:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					_ADVENTURERDATA_ xdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(x.adventurers.uAdventurerID);
					_ATTRIBDATA_ xattr = xdata.GetAttr(x.adventurers.cLevel, x.adventurers.cRank);
					_ADVENTURERDATA_ ydata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(y.adventurers.uAdventurerID);
					_ATTRIBDATA_ yattr = ydata.GetAttr(y.adventurers.cLevel, y.adventurers.cRank);
					if (yattr.nResume.CompareTo(xattr.nResume) != 0)
					{
						return yattr.nResume.CompareTo(xattr.nResume);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.RACE:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					_ADVENTURERDATA_ xdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(x.adventurers.uAdventurerID);
					_ADVENTURERDATA_ ydata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(y.adventurers.uAdventurerID);
					if (xdata.cRace.CompareTo(ydata.cRace) != 0)
					{
						return xdata.cRace.CompareTo(ydata.cRace);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.ATKTYPE:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					_ADVENTURERDATA_ xdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(x.adventurers.uAdventurerID);
					_ADVENTURERDATA_ ydata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(y.adventurers.uAdventurerID);
					if (xdata.cType.CompareTo(ydata.cType) != 0)
					{
						return xdata.cType.CompareTo(ydata.cType);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			case OrderType.GET:
			case OrderType.LOCK:
			// lLoginTime here already holds elapsed ticks set by GetMemberMate, so the largest
			// value, the longest-absent member, comes first.
			default:
				m_MemberMates.Sort(delegate(MemberMate x, MemberMate y) {
					if (y.lLoginTime.CompareTo(x.lLoginTime) != 0)
					{
						return y.lLoginTime.CompareTo(x.lLoginTime);
					}
					return x.pInviteID.CompareTo(y.pInviteID);
				});
				return m_MemberMates;
			}
		}

		/// <summary>
		/// Same grouping scheme as GetFriendList, applied to the player's adventurers and the saved
		/// "AdventurerOrder". The ranked branches take the first m_nAdventurerLimit entries from
		/// GData.PlayerParams. The GET/default branch ignores that cap and returns every
		/// adventurer.
		/// </summary>
		public List<M2C_DB_ADVENTURER_DATA> GetAdventurerList()
		{
			List<M2C_DB_ADVENTURER_DATA> AdventurerList = new List<M2C_DB_ADVENTURER_DATA>();
			int nOrderType = PlayerPrefs.GetInt("AdventurerOrder", (int)OrderType.GET);

			int count = m_AdventurerList.Values.Count;

			if (m_AdventurerList.Values.Count > GData.PlayerParams.m_nAdventurerLimit)
			{
				count = GData.PlayerParams.m_nAdventurerLimit;
			}


			switch ((OrderType)nOrderType)
			{
			case OrderType.RANK:
				//                        rank     lUniqueID    Adventurer
				SortedList<byte, SortedList<long, M2C_DB_ADVENTURER_DATA>> Rank = new SortedList<byte, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					if (Rank.ContainsKey(tmpData.cRank))
					{
						Rank[tmpData.cRank].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_ADVENTURER_DATA> tmpList = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						Rank.Add(tmpData.cRank, tmpList);
					}
				}
				for (int k1 = Rank.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < Rank.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						AdventurerList.Add(Rank.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return AdventurerList;
			case OrderType.LV:
				SortedList<byte, SortedList<long, M2C_DB_ADVENTURER_DATA>> lv = new SortedList<byte, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					if (lv.ContainsKey(tmpData.cLevel))
					{
						lv[tmpData.cLevel].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_ADVENTURER_DATA> tmpList = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						lv.Add(tmpData.cLevel, tmpList);
					}
				}
				for (int k1 = lv.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < lv.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						AdventurerList.Add(lv.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return AdventurerList;
			case OrderType.ATK:
				SortedList<int, SortedList<long, M2C_DB_ADVENTURER_DATA>> atk = new SortedList<int, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(tmpData.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					_ATTRIBDATA_ atta = (advData.GetAttr(tmpData.cLevel, tmpData.cRank));
					if (atk.ContainsKey(atta.nATK))
					{
						atk[atta.nATK].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_ADVENTURER_DATA> tmpList = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						atk.Add(atta.nATK, tmpList);
					}
				}

				for (int k1 = atk.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < atk.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						AdventurerList.Add(atk.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return AdventurerList;
			case OrderType.HP:
				SortedList<int, SortedList<long, M2C_DB_ADVENTURER_DATA>> hp = new SortedList<int, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(tmpData.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					_ATTRIBDATA_ attb = (advData.GetAttr(tmpData.cLevel, tmpData.cRank));
					if (hp.ContainsKey(attb.nMaxHP))
					{
						hp[attb.nMaxHP].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_ADVENTURER_DATA> tmpList = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						hp.Add(attb.nMaxHP, tmpList);
					}
				}
				for (int k1 = hp.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < hp.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						AdventurerList.Add(hp.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return AdventurerList;
			case OrderType.RESUME:
				SortedList<int, SortedList<long, M2C_DB_ADVENTURER_DATA>> resume = new SortedList<int, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(tmpData.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					_ATTRIBDATA_ attr = (advData.GetAttr(tmpData.cLevel, tmpData.cRank));
					if (resume.ContainsKey(attr.nResume))
					{
						resume[attr.nResume].Add(tmpData.lUniqueID, tmpData);
					}
					else
					{
						SortedList<long, M2C_DB_ADVENTURER_DATA> tmpList = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
						tmpList.Add(tmpData.lUniqueID, tmpData);
						resume.Add(attr.nResume, tmpList);
					}
				}
				for (int k1 = resume.Keys.Count - 1; k1 >= 0; k1 --)
				{
					for (int k2 = 0; k2 < resume.Values.ElementAt(k1).Values.Count; k2 ++)
					{
						AdventurerList.Add(resume.Values.ElementAt(k1).Values.ElementAt(k2));
					}
				}
				return AdventurerList;
			case OrderType.RACE:
				Dictionary<_GAMEDATA_.Race, SortedList<long, M2C_DB_ADVENTURER_DATA>> race = new Dictionary<_GAMEDATA_.Race, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> physique = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> magic = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> iron = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> special = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				race.Add(_GAMEDATA_.Race.PHYSIQUE, physique);
				race.Add(_GAMEDATA_.Race.SPECIAL, special);
				race.Add(_GAMEDATA_.Race.MAGIC, magic);
				race.Add(_GAMEDATA_.Race.IRON, iron);
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(tmpData.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					race[advData.cRace].Add(tmpData.lUniqueID, tmpData);
				}
                for (int k1 = 0; k1 < race[_GAMEDATA_.Race.PHYSIQUE].Values.Count; k1++)
				{
                    AdventurerList.Add(race[_GAMEDATA_.Race.PHYSIQUE].Values.ElementAt(k1));
				}
                for (int k2 = 0; k2 < race[_GAMEDATA_.Race.SPECIAL].Values.Count; k2++)
				{
                    AdventurerList.Add(race[_GAMEDATA_.Race.SPECIAL].Values.ElementAt(k2));
				}
                for (int k3 = 0; k3 < race[_GAMEDATA_.Race.MAGIC].Values.Count; k3++)
				{
                    AdventurerList.Add(race[_GAMEDATA_.Race.MAGIC].Values.ElementAt(k3));
				}
                for (int k4 = 0; k4 < race[_GAMEDATA_.Race.IRON].Values.Count; k4++)
				{
                    AdventurerList.Add(race[_GAMEDATA_.Race.IRON].Values.ElementAt(k4));
				}
				return AdventurerList;
			case OrderType.ATKTYPE:
                Dictionary<_GAMEDATA_.AtkType, SortedList<long, M2C_DB_ADVENTURER_DATA>> atkType = new Dictionary<_GAMEDATA_.AtkType, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> melee = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> magical = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> range = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				atkType.Add(_GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE, melee);
				atkType.Add(_GAMEDATA_.AtkType.ADVENTURE_TYPE_MAGIC, magical);
				atkType.Add(_GAMEDATA_.AtkType.ADVENTURE_TYPE_RANGER, range);
				for (int k0 = 0; k0 < count; k0 ++)
				{
					M2C_DB_ADVENTURER_DATA tmpData = m_AdventurerList.Values.ElementAt(k0);
					_ADVENTURERDATA_ advData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(tmpData.uAdventurerID);
					if (advData == null)
					{
						continue;
					}
					atkType[advData.cType].Add(tmpData.lUniqueID, tmpData);
				}
                for (byte k1 = (byte)_GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE; k1 < (byte)_GAMEDATA_.AtkType.ADVENTURE_TYPE_RANGER + 1; k1++)
				{
					for (int k2 = 0; k2 < atkType[(_GAMEDATA_.AtkType)k1].Values.Count; k2 ++)
					{
						AdventurerList.Add(atkType[(_GAMEDATA_.AtkType)k1].Values.ElementAt(k2));
					}
				}
				return AdventurerList;
			// Adventurers with lock bit 0 set go into advLock[0] and the rest into advLock[1];
			// advLock[0] is emitted first, so locked adventurers lead. Each group is in ascending
			// lUniqueID order.
			case OrderType.LOCK:
                Dictionary<int, SortedList<long, M2C_DB_ADVENTURER_DATA>> advLock = new Dictionary<int, SortedList<long, M2C_DB_ADVENTURER_DATA>>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> unLock = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				SortedList<long, M2C_DB_ADVENTURER_DATA> isLocked = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				advLock.Add(0, unLock);
				advLock.Add(1, isLocked);
				for (int k0 = 0; k0 < count; k0 ++)
				{
					if ((m_AdventurerList.ElementAt(k0).Value.uFlag & 1u) == 0)
					{
						advLock[1].Add(m_AdventurerList.ElementAt(k0).Key, m_AdventurerList.ElementAt(k0).Value);
					}
					else
					{
						advLock[0].Add(m_AdventurerList.ElementAt(k0).Key, m_AdventurerList.ElementAt(k0).Value);
					}
				}
				for (int k1 = 0; k1 < advLock[0].Count; k1 ++)
				{
					AdventurerList.Add(advLock[0].ElementAt(k1).Value);
				}
				for (int k2 = 0; k2 < advLock[1].Count; k2 ++)
				{
					AdventurerList.Add(advLock[1].ElementAt(k2).Value);
				}
				return AdventurerList;
			case OrderType.GET:
			default:
				// Orders all adventurers by ascending lUniqueID, the dictionary key.
				SortedList<long, M2C_DB_ADVENTURER_DATA> time = new SortedList<long, M2C_DB_ADVENTURER_DATA>();
				for (int k0 = 0; k0 < m_AdventurerList.Count; k0 ++)
				{
					time.Add(m_AdventurerList.Keys.ElementAt(k0), m_AdventurerList.Values.ElementAt(k0));
				}
				AdventurerList = time.Values.ToList<M2C_DB_ADVENTURER_DATA>();
				return AdventurerList;
			}
		}

		/// <summary>
		/// Groups the first m_nItemLimit items by cType (ascending), then by lUniqueID, and orders
		/// them by the saved "ItemOrder". Value 5 lists unequipped items (lAdventurer 0) before
		/// equipped ones. Any other value n moves the type group at position n - 1 to the front.
		/// Example: types 0, 3, 5 and value 2 give type 3, then 0, then 5. A value with no matching
		/// position leaves ascending type order.
		/// </summary>
		public List<DB_ITEM_DATA> GetItemList()
		{
			List<DB_ITEM_DATA> ItemList = new List<DB_ITEM_DATA>();
			int nOrderType = PlayerPrefs.GetInt("ItemOrder", (int)OrderType.GET);
			
			int count = m_Items.Count;
			
			if (m_Items.Count > GData.PlayerParams.m_nItemLimit)
			{
				count = GData.PlayerParams.m_nItemLimit;
			}
			
			SortedList<byte, SortedList<long, DB_ITEM_DATA>> alist = new SortedList<byte, SortedList<long, DB_ITEM_DATA>>();
			for (int i = 0; i < count; i++)
			{
				DB_ITEM_DATA tmpData = m_Items[i];
				if (alist.ContainsKey(tmpData.cType))
				{
					alist[tmpData.cType].Add(tmpData.lUniqueID, tmpData);
				}
				else
				{
					SortedList<long, DB_ITEM_DATA> tmplist = new SortedList<long, DB_ITEM_DATA>();
					tmplist.Add(tmpData.lUniqueID, tmpData);
					alist.Add(tmpData.cType, tmplist);
				}
			}
			
			switch (nOrderType)
			{
			case (int)OrderType.HP:
				for (int k0 = 0; k0 < alist.Keys.Count; k0 ++)
				{
					for (int k1 = 0; k1 < alist.Values.ElementAt(k0).Values.Count; k1 ++)
					{
						if (alist.Values.ElementAt(k0).Values.ElementAt(k1).lAdventurer == 0)
						{
							ItemList.Add(alist.Values.ElementAt(k0).Values.ElementAt(k1));
						}
					}
				}
				
				for (int k0 = 0; k0 < alist.Keys.Count; k0 ++)
				{
					for (int k1 = 0; k1 < alist.Values.ElementAt(k0).Values.Count; k1 ++)
					{
						if (alist.Values.ElementAt(k0).Values.ElementAt(k1).lAdventurer != 0)
						{
							ItemList.Add(alist.Values.ElementAt(k0).Values.ElementAt(k1));
						}
					}
				}
				break;
			case (int)OrderType.GET:
			case (int)OrderType.RANK:
			case (int)OrderType.LV:
			case (int)OrderType.ATK:
			default:
				for (int k0 = 0; k0 < alist.Keys.Count; k0 ++)
				{
					// The position counts groups that are present, not type values, so the group
					// moved depends on which types the player owns.
					if (k0 == (nOrderType - 1))
					{
						for (int k1 = 0; k1 < alist.Values.ElementAt(k0).Values.Count; k1 ++)
						{
							ItemList.Add(alist.Values.ElementAt(k0).Values.ElementAt(k1));
						}
					}
				}
				
				for (int k0 = 0; k0 < alist.Keys.Count; k0 ++)
				{
					if (k0 != (nOrderType - 1))
					{
						for (int k1 = 0; k1 < alist.Values.ElementAt(k0).Values.Count; k1 ++)
						{
							ItemList.Add(alist.Values.ElementAt(k0).Values.ElementAt(k1));
						}
					}
				}
				break;
			}
			return ItemList;
		}
		
		/// <summary>
		/// Largest of m_lFriendNumber and every friend's lUniqueID; with no friends it returns
		/// m_lFriendNumber.
		/// </summary>
		public long GetFriendMaxID()
		{
			long lNum = m_lFriendNumber;
			foreach (M2C_DB_FRIEND_DATA f in m_FriendList.Values)
			{
				if (f.lUniqueID > lNum)
				{
					lNum = f.lUniqueID;
				}
			}
			
			return lNum;
		}
		
		/// <summary>
		/// Counts friends whose lUniqueID is above the m_lFriendNumber baseline loaded from self
		/// data.
		/// </summary>
		public int GetNewFriendNumber()
		{
			int lNum = 0;
			foreach (M2C_DB_FRIEND_DATA f in m_FriendList.Values)
			{
				if (f.lUniqueID > m_lFriendNumber)
				{
					lNum++;
				}
			}
			return lNum;
		}
		
		/// <summary>
		/// Maps the saved order under the given key to its string table entry (1024 to 1032). GET
		/// uses entry 1034 for "FriendOrder". Unknown values return an empty string.
		/// </summary>
		public string OrderString(string Order)
		{
			int nOrderType = PlayerPrefs.GetInt(Order, (int)OrderType.GET);
			switch ((OrderType)(nOrderType))
			{
			case OrderType.GET:
				if (Order == "FriendOrder")
				{
					return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1034).pString;
				}
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
			case OrderType.RANK:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
			case OrderType.LV:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
			case OrderType.ATK:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
			case OrderType.HP:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
			case OrderType.RESUME:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
			case OrderType.RACE:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
			case OrderType.ATKTYPE:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1031).pString;
			case OrderType.LOCK:
				return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Indexes five fixed colours by the given byte. Values 5 and up return white. The Color32
		/// entries convert implicitly to Unity's Color.
		/// </summary>
		public Color GetSkillIconColor(byte color)
		{
			Color32[] ls = new Color32[5]
			{
				new Color32(251, 158, 17, 255),//黄
				new Color32(255, 61, 53, 255),//红
				new Color32(61, 133, 255, 255),//蓝
				new Color32(179, 107, 255, 255),//紫
				new Color32(97, 255, 29, 255),//绿
			};

			if (color >= ls.Length) 
			{
				return Color.white;
			}
			else
			{
				return ls[color];
			}
		}

        /// <summary>
        /// Converts the member's login stamp to elapsed ticks on the protocol object itself before
        /// keeping it, so the passed message is changed too.
        /// </summary>
        public void SetSelfMember(M2C_SelfMember protocol)
		{
            if (protocol.Member.lLoginTime != 0)
            {
                protocol.Member.lLoginTime = DateTime.Now.Ticks - protocol.Member.lLoginTime;
            }
			m_Member = protocol.Member;
		}

		/// <summary>
		/// Clears the old list object before replacing it, so any caller still holding the old
		/// reference sees it empty. Unless the request type was JOIN, the type is saved as the
		/// "GuildOrder" preference.
		/// </summary>
		public void GetGuildList(M2C_GoToGuild protocol)
		{
			m_GuildList.Clear();
			m_GuildList = protocol.Guilds.ToList<M2C_DB_GUILD_DATA>();
			if (protocol.cGuildGetType != (byte)GuildGetType.JOIN)
			{
				PlayerPrefs.SetInt("GuildOrder", protocol.cGuildGetType);
			}
		}

		/// <summary>
		/// Rebuilds m_MemberList, rewriting each non-zero login stamp in the passed array as
		/// elapsed ticks.
		/// </summary>
		public void GetMember(M2C_DB_GUILDMEMBER_DATA[] Members)
		{
			m_MemberList.Clear();
			for (int i = 0; i < Members.Length; i ++)
			{
				if (Members[i].lLoginTime != 0)
				{
					Members[i].lLoginTime = DateTime.Now.Ticks - Members[i].lLoginTime;
				}
				m_MemberList.Add(Members[i]);
			}
		}
		
		/// <summary>
		/// Same conversion and rebuild as GetMember, for the pending guild applications.
		/// </summary>
		public void GetApply(M2C_DB_GUILDMEMBER_DATA[] Applys)
		{
			m_ApplyList.Clear();
			for (int i = 0; i < Applys.Length; i ++)
			{
				if (Applys[i].lLoginTime != 0)
				{
					Applys[i].lLoginTime = DateTime.Now.Ticks - Applys[i].lLoginTime;
				}
				m_ApplyList.Add(Applys[i]);
			}
		}
		
		/// <summary>
		/// Groups messages by lPostID, creating a list the first time a post appears. Post keys end
		/// up ascending.
		/// </summary>
		public void GetGuildMsg(M2C_DB_GUILDMSG_DATA[] data)
		{
			m_GuildMsgList.Clear();
			for (int i = 0; i < data.Length; i ++)
			{
				if (m_GuildMsgList.ContainsKey(data[i].lPostID))
				{
					m_GuildMsgList[data[i].lPostID].Add(data[i]);
				}
				else
				{
					List<M2C_DB_GUILDMSG_DATA> tmp = new List<M2C_DB_GUILDMSG_DATA>();
					tmp.Add(data[i]);
					m_GuildMsgList.Add(data[i].lPostID, tmp);
				}
			}
		}
		
		public void GetRankPerson(M2C_DB_RANKPERSON_DATA[] data)
		{
			m_RankPersons.Clear();
			for (int i = 0; i < data.Length; i ++)
			{
				m_RankPersons.Add(data[i]);
			}
		}

		public void GetRankGuild(M2C_DB_GUILD_DATA[] data)
		{
			m_RankGuilds.Clear();
			for (int i = 0; i < data.Length; i++)
			{
				m_RankGuilds.Add(data[i]);
			}
		}

		public void GetRankPVP(M2C_DB_RANKPVP_DATA[] data)
		{
			m_RankPVPs.Clear();
			for (int i = 0; i < data.Length; i ++)
			{
				m_RankPVPs.Add(data[i]);
			}
		}
		
		/// <summary>
		/// Builds one MemberMate per index from parallel arrays, sized by pName. The other arrays
		/// must be at least as long, or indexing throws. Unlike the other loaders, lLoginTime is
		/// converted even when it is 0, so a zero stamp becomes the full current tick count.
		/// </summary>
		public void GetMemberMate(M2C_RequestMember protocol)
		{
			m_MemberMates.Clear();
			for (int i = 0; i < protocol.pName.Length; i ++)
			{
				MemberMate mm = new MemberMate();
				mm.pName = protocol.pName[i];
				mm.pInviteID = protocol.pInviteID[i];
				mm.cLevel = protocol.cLevel[i];
				mm.lLoginTime = DateTime.Now.Ticks - protocol.lLoginTime[i];
				mm.cType = protocol.cType[i];
				mm.adventurers = protocol.adventurers[i];
				m_MemberMates.Add(mm);
			}
		}

		public void GetTeamBoss(M2C_DB_TEAMBOSS[] Bosses)
		{
			m_TeamBoss.Clear();
			foreach(M2C_DB_TEAMBOSS data in Bosses)
			{
				m_TeamBoss.Add(data);
			}
		}

		/// <summary>
		/// ToArray copies the array, so later changes to the passed array do not reach m_Member.
		/// </summary>
		public void GetTeamBossAward(M2C_DB_MYTEAMBOSS[] Bosses)
		{
			m_Member.MyTeamBosses = Bosses.ToArray<M2C_DB_MYTEAMBOSS>();
		}
	}
}
