// Stand-in for the game's map server: the vestiges window's explore, PvP arena, guild territory and team boss requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// Runs a player can start in a day before buying more (the client shows 5 minus the count).
		/// </summary>
		public const int ExploreRunsPerDay = 5;

		partial void RegisterExploreHandlers()
		{
			On<C2M_AdventurerGoExplore>(C2M_AdventurerGoExplore);
			On<C2M_GetExploreResult>(C2M_GetExploreResult);
			On<C2M_ExploreResume>(C2M_ExploreResume);

			On<C2M_GetPVPRank>(C2M_GetPVPRank);
			On<C2M_UpdatePVPMember>(C2M_UpdatePVPMember);
			On<C2M_GetPVPEnemyData>(C2M_GetPVPEnemyData);
			On<C2M_PVPRefreshEnemy>(C2M_PVPRefreshEnemy);
			On<C2M_PVPResume>(C2M_PVPResume);

			// The vestiges file answers battles (C2M_CreateBattle, C2M_BattleResult); the arena's
			// point and its results are taken here first, every other battle goes on to it.
			Action<Session, byte[]> createBattle = m_Handlers[ProtocolID.C2M_CreateBattle];
			Action<Session, byte[]> battleResult = m_Handlers[ProtocolID.C2M_BattleResult];
			On<C2M_CreateBattle>((session, request) =>
			{
				if (!CreateSwitchedBattle(session, request))
					createBattle(session, Repack(request));
			});
			On<C2M_BattleResult>((session, request) =>
			{
				if (!SwitchedBattleResult(session, request))
					battleResult(session, Repack(request));
			});
		}

		/// <summary>
		/// The request packed again with its ID, as it came in, for the handler it is passed on to.
		/// </summary>
		private static byte[] Repack(ProtocolBase request)
		{
			request.Pack();
			return request.Data;
		}

		/// <summary>
		/// A battle of the arena (point PVPPoint); false for any other point.
		/// </summary>
		private bool CreateSwitchedBattle(Session session, C2M_CreateBattle request)
		{
			if (request.uPoint == PVPPoint)
			{
				CreatePVPBattle(session, request);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The result of an arena battle; false for any other battle.
		/// </summary>
		private bool SwitchedBattleResult(Session session, C2M_BattleResult request)
		{
			M2C_CreateBattle battle = session.Player.Battle;
			if (battle != null && battle.bPVPMode)
			{
				PVPBattleResult(session, request);
				return true;
			}
			return false;
		}

		#region Explore
		/// <summary>
		/// Sends a free adventurer out: it carries the exploration, the time it left and the seed
		/// its report draws from; today's run count goes up.
		/// </summary>
		private void C2M_AdventurerGoExplore(Session session, C2M_AdventurerGoExplore request)
		{
			Player player = session.Player;
			LoadExploreTable();
			M2C_DB_ADVENTURER_DATA adventurer = player.Adventurers.Find(a => a.lUniqueID == request.lAdventurerID);
			if (adventurer == null || adventurer.uExplore != 0 || _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(request.uExploreID) == null)
				return;
			player.CountExploreRun();
			adventurer.uExplore = request.uExploreID;
			adventurer.lExploreTime = DateTime.Now.Ticks;
			adventurer.lExploreBackTime = 0;
			adventurer.nSeed = m_SeedRandom.Next();
			adventurer.uFlag |= 1u << (int)ADVENTURER_FLAG.ADVENTURER_FLAG_EXPLORE;

			M2C_AdventurerGoExplore reply = new M2C_AdventurerGoExplore();
			reply.adventurerData = adventurer;
			reply.PlayerData = player.FullSelfData();
			session.Send(reply);
		}

		/// <summary>
		/// A returned adventurer's award, drawn from its seed as the client's report draws it
		/// (ExploreExpend.setReportData): crystals, or eggs (new adventurers) or items, and the
		/// feeling it gained. The adventurer is free again.
		/// </summary>
		private void C2M_GetExploreResult(Session session, C2M_GetExploreResult request)
		{
			Player player = session.Player;
			LoadExploreTable();
			M2C_DB_ADVENTURER_DATA adventurer = player.Adventurers.Find(a => a.lUniqueID == request.lAdventurerID);
			if (adventurer == null || adventurer.uExplore == 0)
				return;
			_EXPLOREDATA_ explore = _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(adventurer.uExplore);
			if (explore == null || DateTime.Now.Ticks < adventurer.GetExploreBackTime())
				return;

			int crystal, eggs, feeling;
			ExploreAward(explore, adventurer, out crystal, out eggs, out feeling);
			List<M2C_DB_ADVENTURER_DATA> adventurers = new List<M2C_DB_ADVENTURER_DATA>();
			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			for (int i = 0; i < eggs; i++)
			{
				if (explore.type == _EXPLOREDATA_.Type.ITEM)
					items.Add(player.AddItem(Store, (uint)explore.nParam[3], 1));
				else
					adventurers.Add(Store.NewAdventurer(player, (uint)explore.nParam[3]));
			}
			player.Crystal += crystal;
			adventurer.uFeeling += (uint)feeling;
			adventurer.uExplore = 0;
			adventurer.lExploreTime = 0;
			adventurer.lExploreBackTime = 0;
			adventurer.uFlag &= ~(1u << (int)ADVENTURER_FLAG.ADVENTURER_FLAG_EXPLORE);
			adventurers.Insert(0, adventurer);

			M2C_GetExploreResult reply = new M2C_GetExploreResult();
			reply.lCrystal = player.Crystal;
			reply.adventurerData = adventurers.ToArray();
			reply.dbItemData = items.ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// The award of one exploration as the report shows it: the seed draws the eggs first, then
		/// the feeling. Crystals grow 2% a level, eggs 10 thousandths a level.
		/// </summary>
		public static void ExploreAward(_EXPLOREDATA_ explore, M2C_DB_ADVENTURER_DATA adventurer, out int crystal, out int eggs, out int feeling)
		{
			TELRELIN.Random random = new TELRELIN.Random(adventurer.nSeed);
			crystal = 0;
			eggs = 0;
			if (explore.type == _EXPLOREDATA_.Type.CRYSTAL)
			{
				crystal = Math.Max(0, explore.nParam[0] * (100 + adventurer.cLevel * 2) / 100);
			}
			else
			{
				for (int egg = explore.nParam[0] + adventurer.cLevel * 10; egg > 0; egg -= 1000)
				{
					if (egg >= 1000 || TELRELIN.Utility.Prob1000(random, egg))
						eggs++;
				}
			}
			feeling = TELRELIN.Utility.GetRandomInt(random, explore.GetAddFeelingDown(), explore.GetAddFeelingUp() + 1);
		}

		/// <summary>
		/// One more run today for points: the price doubles every second purchase of the day.
		/// </summary>
		private void C2M_ExploreResume(Session session, C2M_ExploreResume request)
		{
			Player player = session.Player;
			if (player.ExploreRunDate.Date != DateTime.Now.Date || player.ExploreRuns == 0)
				return;
			if (player.ExploreBuyDate.Date != DateTime.Now.Date)
				player.ExploreBuys = 0;
			long cost = (player.ExploreBuys / 2 + 1) * _EXPDATA_.g_MallCost.GetMallCost((int)MallCostType.MallCostType_ExploreBuy);
			if (!player.SpendPoints(cost))
				return;
			player.ExploreBuys++;
			player.ExploreBuyDate = DateTime.Now;
			player.ExploreRuns--;

			M2C_ExploreResume reply = new M2C_ExploreResume();
			reply.SelfData = player.FullSelfData();
			session.Send(reply);
		}

		/// <summary>
		/// The explore table, read from the shipped settings with the game's own loader unless
		/// this process has it already.
		/// </summary>
		public static void LoadExploreTable()
		{
			if (_GAMEDATA_<uint, _EXPLOREDATA_>.m_datas != null)
				return;
			_GAMEDATA_.LoadDataFromXML2(name =>
			{
				if (name != "explore")
					return null;
				TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
				return new XmlTextReader(new StringReader(asset.text));
			});
		}
		#endregion

		#region PVP
		/// <summary>
		/// The arena's battle point (PVPControll.PVPFight) and its map.
		/// </summary>
		public const uint PVPPoint = 40001;
		public const uint PVPMap = 1501;

		/// <summary>
		/// Fights a day, and the score a won and a lost fight give (PVPReport shows 10 as a loss).
		/// </summary>
		public const int PVPTimesPerDay = 5;
		public const byte PVPWinScore = 30;
		public const byte PVPLoseScore = 10;

		/// <summary>
		/// The team flags of the arena's leader and its two mates, by slot.
		/// </summary>
		public static readonly uint[] PVPFlags = { (uint)EAdventurerFlag.PVPFA, (uint)EAdventurerFlag.PVPMA, (uint)EAdventurerFlag.PVPMA2 };

		private void C2M_GetPVPRank(Session session, C2M_GetPVPRank request)
		{
			M2C_GetPVPRank reply = new M2C_GetPVPRank();
			reply.nPlayerRank = PVPRank(session.Player);
			session.Send(reply);
		}

		/// <summary>
		/// Each slot's flag leaves the member that was in it and goes to the new one; the
		/// adventurers whose flags changed come back.
		/// </summary>
		private void C2M_UpdatePVPMember(Session session, C2M_UpdatePVPMember request)
		{
			Player player = session.Player;
			List<M2C_DB_ADVENTURER_DATA> changed = new List<M2C_DB_ADVENTURER_DATA>();
			for (int i = 0; i < PVPFlags.Length && i < request.lInPVPMember.Length; i++)
			{
				foreach (M2C_DB_ADVENTURER_DATA adventurer in player.Adventurers)
				{
					bool member = adventurer.lUniqueID == request.lInPVPMember[i];
					if (member == ((adventurer.uFlag & PVPFlags[i]) != 0))
						continue;
					adventurer.uFlag = member ? adventurer.uFlag | PVPFlags[i] : adventurer.uFlag & ~PVPFlags[i];
					if (!changed.Contains(adventurer))
						changed.Add(adventurer);
				}
			}
			M2C_UpdatePVPMember reply = new M2C_UpdatePVPMember();
			reply.updateData = changed.ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// An opponent: cType 1 the strongest other player, 0 the one nearest in score. nResult -1
		/// when nobody else has an arena team.
		/// </summary>
		private void C2M_GetPVPEnemyData(Session session, C2M_GetPVPEnemyData request)
		{
			session.Send(FindEnemy(session.Player, request.cType));
		}

		/// <summary>
		/// Another opponent, free for the first three of the day and then for the mall price.
		/// </summary>
		private void C2M_PVPRefreshEnemy(Session session, C2M_PVPRefreshEnemy request)
		{
			Player player = session.Player;
			M2C_DB_PVPINFO_DATA info = player.PVP;
			if (new DateTime(info.lPVPRefreshTime).Date != DateTime.Now.Date)
				info.cPVPRefresh = 0;
			if (!player.SpendPoints(RefreshCost(info.cPVPRefresh)))
				return;
			info.cPVPRefresh++;
			info.lPVPRefreshTime = DateTime.Now.Ticks;

			M2C_PVPRefreshEnemy reply = new M2C_PVPRefreshEnemy();
			reply.PVPEnemyData = FindEnemy(player, (byte)request.nType);
			reply.PlayerData = player.FullSelfData();
			session.Send(reply);
		}

		/// <summary>
		/// Today's fights again, once all five are used: each buy costs the mall price once more.
		/// </summary>
		private void C2M_PVPResume(Session session, C2M_PVPResume request)
		{
			Player player = session.Player;
			M2C_DB_PVPINFO_DATA info = player.PVP;
			if (new DateTime(info.lPVPTimesTime).Date != DateTime.Now.Date || info.cPVPTimes < PVPTimesPerDay)
				return;
			if (new DateTime(info.lPVPResumeTime).Date != DateTime.Now.Date)
				info.cPVPResume = 0;
			if (!player.SpendPoints((info.cPVPResume + 1) * _EXPDATA_.g_MallCost.GetMallCost(12)))
				return;
			info.cPVPResume++;
			info.lPVPResumeTime = DateTime.Now.Ticks;
			info.cPVPTimes = 0;

			M2C_PVPResume reply = new M2C_PVPResume();
			reply.playerData = player.FullSelfData();
			reply.pvpData = info;
			session.Send(reply);
		}

		/// <summary>
		/// The arena battle against the opponent found last: the player's arena team against the
		/// opponent's, three slots a side; one of today's fights is used.
		/// </summary>
		private void CreatePVPBattle(Session session, C2M_CreateBattle request)
		{
			Player player = session.Player;
			Player enemy = Store.FindPVP(player.PVP.lEnemyID);
			if (enemy == null || PVPTeam(player)[0] == null)
				return;
			M2C_DB_PVPINFO_DATA info = player.PVP;
			if (new DateTime(info.lPVPTimesTime).Date != DateTime.Now.Date)
				info.cPVPTimes = 0;
			if (info.cPVPTimes >= PVPTimesPerDay)
				return;
			info.cPVPTimes++;
			info.lPVPTimesTime = DateTime.Now.Ticks;

			M2C_CreateBattle reply = new M2C_CreateBattle();
			reply.point = PVPPoint;
			reply.seed = m_SeedRandom.Next();
			reply.bPVPMode = true;
			reply.adventurers = Array.FindAll(PVPTeam(player), a => a != null);
			reply.enemys = Array.ConvertAll(PVPTeam(enemy), a => a ?? new M2C_DB_ADVENTURER_DATA());
			reply.ActivityData = new DB_ACTIVITY_DATA();
			player.Battle = reply;
			player.BattleMate = null;
			session.Send(reply);
		}

		/// <summary>
		/// Replays the arena battle with the orders played; the score it gives is shown where a
		/// battle's crystals are, then the new battle log and arena record follow.
		/// </summary>
		private void PVPBattleResult(Session session, C2M_BattleResult request)
		{
			Player player = session.Player;
			M2C_CreateBattle battle = player.Battle;
			player.Battle = null;
			LoadBattleTables();
			Player enemy = Store.FindPVP(player.PVP.lEnemyID);
			List<BattleAI.DropResult> drops;
			bool win = Replay(_GAMEDATA_<uint, _POINTDATA_>.GetData(PVPPoint), battle, player, request.cOrders, out drops);

			M2C_DB_PVPINFO_DATA info = player.PVP;
			byte bonus = win ? PVPWinScore : PVPLoseScore;
			info.uAllBattle++;
			if (win)
				info.uWin++;
			else
				info.uLose++;
			info.uScore += bonus;
			info.uBestScore = Math.Max(info.uBestScore, info.uScore);
			info.uNowRank = (uint)PVPRank(player);
			info.uBestRank = info.uBestRank == 0 ? info.uNowRank : Math.Min(info.uBestRank, info.uNowRank);
			info.lEnemyID = 0;

			M2C_DB_PVPBATTLELOG_DATA log = new M2C_DB_PVPBATTLELOG_DATA();
			log.uID = (uint)Store.NewID();
			log.lPlayerID = info.lPlayerID;
			log.pEnemyName = enemy != null ? enemy.Name : string.Empty;
			log.pEnemyMember = string.Join(",", Array.ConvertAll(Array.FindAll(battle.enemys, a => a.uAdventurerID != 0), a => a.uAdventurerID + "-" + a.cLevel));
			log.cBonus = bonus;
			log.lUpdateTime = DateTime.Now.Ticks;
			player.PVPLog.Insert(0, log);

			M2C_BattleResult reply = new M2C_BattleResult();
			reply.degree = 36;
			reply.ugroup = PVPMap;
			reply.crystal = bonus;
			reply.PlayerData = player.FullSelfData();
			session.Send(reply);

			M2C_SavePVPBattleLog logs = new M2C_SavePVPBattleLog();
			logs.pvpbattlelog = player.PVPLog.ToArray();
			session.Send(logs);
			M2C_SavePVPInfo saved = new M2C_SavePVPInfo();
			saved.pvpInfoData = info;
			session.Send(saved);
		}

		/// <summary>
		/// 1 + the number of players with a higher arena score.
		/// </summary>
		private int PVPRank(Player player)
		{
			int rank = 1;
			foreach (Player other in Store.Accounts.Values)
			{
				if (other != player && other.PVP.uScore > player.PVP.uScore)
					rank++;
			}
			return rank;
		}

		/// <summary>
		/// The arena team by slot (leader, mate, mate 2); a player who has not set one fights with
		/// the leader alone.
		/// </summary>
		public static M2C_DB_ADVENTURER_DATA[] PVPTeam(Player player)
		{
			M2C_DB_ADVENTURER_DATA[] team = new M2C_DB_ADVENTURER_DATA[PVPFlags.Length];
			for (int i = 0; i < team.Length; i++)
				team[i] = player.Adventurers.Find(a => (a.uFlag & PVPFlags[i]) != 0);
			if (team[0] == null && team[1] == null && team[2] == null)
				team[0] = Leader(player);
			return team;
		}

		/// <summary>
		/// The opponent is kept in the player's record (lEnemyID) until the fight.
		/// </summary>
		private M2C_GetPVPEnemyData FindEnemy(Player player, byte cType)
		{
			Player found = null;
			foreach (Player other in Store.Accounts.Values)
			{
				if (other == player || other.Name == string.Empty || PVPTeam(other)[0] == null)
					continue;
				if (found == null
					|| (cType == 1 && other.PVP.uScore > found.PVP.uScore)
					|| (cType != 1 && Math.Abs((long)other.PVP.uScore - player.PVP.uScore) < Math.Abs((long)found.PVP.uScore - player.PVP.uScore))
					|| (other.PVP.lPlayerID != player.PVP.lEnemyID && found.PVP.lPlayerID == player.PVP.lEnemyID))
					found = other;
			}

			M2C_GetPVPEnemyData reply = new M2C_GetPVPEnemyData();
			reply.pMsg = string.Empty;
			reply.nPlayerRank = PVPRank(player);
			if (found == null)
			{
				reply.nResult = -1;
				reply.playerPVPData = player.PVP;
				return reply;
			}
			M2C_DB_ADVENTURER_DATA[] team = PVPTeam(found);
			player.PVP.lEnemyID = found.PVP.lPlayerID;
			reply.nResult = 1;
			reply.nEnemyRank = PVPRank(found);
			reply.uEnemyPecu = team[0].uPecuiliarity;
			reply.pEnemyName = found.Name;
			reply.uEnemyAdventurerID = Array.ConvertAll(team, a => a != null ? a.uAdventurerID : 0u);
			reply.playerPVPData = player.PVP;
			reply.enemyPVPData = found.PVP;
			return reply;
		}

		/// <summary>
		/// As PVPControll.CulcalateRefreshCost: three free a day, then the mall price once, twice
		/// and three times.
		/// </summary>
		private static int RefreshCost(byte cRefreshTimes)
		{
			int cost = _EXPDATA_.g_MallCost.GetMallCost(13);
			return cRefreshTimes <= 2 ? 0 : cRefreshTimes <= 5 ? cost : cRefreshTimes <= 8 ? cost * 2 : cost * 3;
		}
		#endregion
	}

	public partial class Store
	{
		/// <summary>
		/// The player whose arena id (M2C_DB_PVPINFO_DATA.lPlayerID) this is, or null.
		/// </summary>
		public Player FindPVP(long lPlayerID)
		{
			foreach (Player player in Accounts.Values)
			{
				if (lPlayerID != 0 && player.PVP.lPlayerID == lPlayerID)
					return player;
			}
			return null;
		}
	}

	public partial class Player
	{
		/// <summary>
		/// Explore runs started on ExploreRunDate's day, and runs bought on ExploreBuyDate's day.
		/// </summary>
		public byte ExploreRuns;
		public DateTime ExploreRunDate;
		public uint ExploreBuys;
		public DateTime ExploreBuyDate;

		public void CountExploreRun()
		{
			if (ExploreRunDate.Date != DateTime.Now.Date)
				ExploreRuns = 0;
			ExploreRuns++;
			ExploreRunDate = DateTime.Now;
		}

		private static long s_lNextPVPID;
		private M2C_DB_PVPINFO_DATA m_PVP;

		/// <summary>
		/// The arena record, made with its id on first use.
		/// </summary>
		public M2C_DB_PVPINFO_DATA PVP
		{
			get
			{
				if (m_PVP == null)
				{
					m_PVP = new M2C_DB_PVPINFO_DATA();
					m_PVP.lPlayerID = System.Threading.Interlocked.Increment(ref s_lNextPVPID);
					m_PVP.uID = (uint)m_PVP.lPlayerID;
				}
				m_PVP.pName = Name;
				return m_PVP;
			}
		}

		/// <summary>
		/// The arena battle log, newest first.
		/// </summary>
		public List<M2C_DB_PVPBATTLELOG_DATA> PVPLog = new List<M2C_DB_PVPBATTLELOG_DATA>();

		/// <summary>
		/// M2C_SelfData with what this file keeps filled in: the explore counters, the arena
		/// record and its log.
		/// </summary>
		public M2C_SelfData FullSelfData()
		{
			M2C_SelfData data = Server.SelfData(this);
			data.cGoExploreTimes = ExploreRuns;
			data.lGoExploreTimesDate = ExploreRunDate.Ticks;
			data.uBuyExploreTimes = ExploreBuys;
			data.lBuyExploreTimesDate = ExploreBuyDate.Ticks;
			data.PVPInfoData = PVP;
			data.PVPBattleLogData = PVPLog.ToArray();
			return data;
		}
	}
}
