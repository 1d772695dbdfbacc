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

			On<C2M_RequestTerritory>(C2M_RequestTerritory);
			On<C2M_RequestMember>(C2M_RequestMember);
			On<C2M_GetTerritoryResult>(C2M_GetTerritoryResult);

			// C2M_GetGuild, which the boss call starts with, is answered by the friend tab's file.
			On<C2M_CallBoss>(C2M_CallBoss);
			On<C2M_GetBoss>(C2M_GetBoss);
			On<C2M_CheckBoss>(C2M_CheckBoss);
			On<C2M_AddTeamBossPoint>(C2M_AddTeamBossPoint);
			On<C2M_GetTeamBossAward>(C2M_GetTeamBossAward);
			On<C2M_SaveTeamBossAward>(C2M_SaveTeamBossAward);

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
		/// A battle of the arena (point PVPPoint), the territory or the team boss; false for any other point.
		/// </summary>
		private bool CreateSwitchedBattle(Session session, C2M_CreateBattle request)
		{
			if (request.uPoint == PVPPoint)
			{
				CreatePVPBattle(session, request);
				return true;
			}
			if (MapType(request.uPoint) == 39)
			{
				CreateTerritoryBattle(session, request);
				return true;
			}
			if (MapType(request.uPoint) == TeamBossType)
			{
				CreateTeamBossBattle(session, request);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The result of an arena, territory or team boss battle; false for any other battle.
		/// </summary>
		private bool SwitchedBattleResult(Session session, C2M_BattleResult request)
		{
			M2C_CreateBattle battle = session.Player.Battle;
			if (battle != null && battle.bPVPMode)
			{
				PVPBattleResult(session, request);
				return true;
			}
			if (battle != null && MapType(battle.point) == 39)
			{
				TerritoryBattleResult(session, request);
				return true;
			}
			if (battle != null && MapType(battle.point) == TeamBossType)
			{
				TeamBossBattleResult(session, request);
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
			reply.PlayerData = Server.SelfData(player);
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
			TELRELIN.Data.PlayerParams vip = new TELRELIN.Data.PlayerParams();
			vip.m_cLevel = player.Level;
			vip.SetTotalPoints(player.TotalPoints);
			ExploreAward(explore, adventurer, vip.GetExploreBonusUp(), out crystal, out eggs, out feeling);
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
			// The client's result handler only shows the items, so they go to its bag first.
			M2C_Items bag = new M2C_Items();
			bag.dbItemDatas = items.ToArray();
			session.Send(bag);

			M2C_GetExploreResult reply = new M2C_GetExploreResult();
			reply.lCrystal = player.Crystal;
			reply.adventurerData = adventurers.ToArray();
			reply.dbItemData = items.ToArray();
			session.Send(reply);
			SendBook(session);
		}

		/// <summary>
		/// The award of one exploration as the report shows it: the seed draws the eggs first, then
		/// the feeling. Crystals grow 2% a level, eggs 10 thousandths a level; both are then
		/// multiplied by the player's VIP explore bonus (fBonus, PlayerParams.GetExploreBonusUp).
		/// </summary>
		public static void ExploreAward(_EXPLOREDATA_ explore, M2C_DB_ADVENTURER_DATA adventurer, float fBonus, out int crystal, out int eggs, out int feeling)
		{
			TELRELIN.Random random = new TELRELIN.Random(adventurer.nSeed);
			crystal = 0;
			eggs = 0;
			if (explore.type == _EXPLOREDATA_.Type.CRYSTAL)
			{
				crystal = (int)(Math.Max(0, explore.nParam[0] * (100 + adventurer.cLevel * 2) / 100) * fBonus);
			}
			else
			{
				for (int egg = (int)((explore.nParam[0] + adventurer.cLevel * 10) * fBonus); egg > 0; egg -= 1000)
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
			reply.SelfData = Server.SelfData(player);
			session.Send(reply);
		}

		/// <summary>
		/// The explore table and the VIP table (its explore bonus), read from the shipped settings
		/// with the game's own loader unless this process has them already.
		/// </summary>
		public static void LoadExploreTable()
		{
			if (_GAMEDATA_<uint, _EXPLOREDATA_>.m_datas != null && _GAMEDATA_<uint, _VIPDATA_>.m_datas != null)
				return;
			_GAMEDATA_.XmlReaderFunc read = name =>
			{
				if (name != "explore" && name != "vip")
					return null;
				TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
				return new XmlTextReader(new StringReader(asset.text));
			};
			_GAMEDATA_.LoadDataFromXML1(read);
			_GAMEDATA_.LoadDataFromXML2(read);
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
			reply.PlayerData = Server.SelfData(player);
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
			reply.playerData = Server.SelfData(player);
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
			if (enemy == null || PVPTeam(player)[0] == null || PVPEnemyTeam(enemy) == null)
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
			reply.enemys = PVPEnemyTeam(enemy);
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
			log.pEnemyMember = string.Join(",", Array.ConvertAll(battle.enemys, a => a.uAdventurerID + "-" + a.cLevel));
			log.cBonus = bonus;
			log.lUpdateTime = DateTime.Now.Ticks;
			player.PVPLog.Insert(0, log);

			M2C_BattleResult reply = new M2C_BattleResult();
			reply.degree = 36;
			reply.ugroup = PVPMap;
			reply.crystal = bonus;
			reply.PlayerData = Server.SelfData(player);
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
		/// The opponent's side of a battle: the client shows three enemies, so empty slots of the
		/// arena team are filled with the opponent's other adventurers, the leader first. Null
		/// when the opponent has fewer than three.
		/// </summary>
		public static M2C_DB_ADVENTURER_DATA[] PVPEnemyTeam(Player player)
		{
			M2C_DB_ADVENTURER_DATA[] team = PVPTeam(player);
			List<M2C_DB_ADVENTURER_DATA> others = player.Adventurers.FindAll(a => Array.IndexOf(team, a) < 0);
			others.Sort((x, y) => (y.lUniqueID == player.Leader).CompareTo(x.lUniqueID == player.Leader));
			for (int i = 0; i < team.Length; i++)
			{
				if (team[i] != null)
					continue;
				if (others.Count == 0)
					return null;
				team[i] = others[0];
				others.RemoveAt(0);
			}
			return team;
		}

		/// <summary>
		/// The opponent is kept in the player's record (lEnemyID) until the fight.
		/// </summary>
		private M2C_GetPVPEnemyData FindEnemy(Player player, byte cType)
		{
			Store.SeedArena();
			Player found = null;
			foreach (Player other in Store.Accounts.Values)
			{
				if (other == player || other.Name == string.Empty || PVPEnemyTeam(other) == null)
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
			M2C_DB_ADVENTURER_DATA[] team = PVPEnemyTeam(found);
			player.PVP.lEnemyID = found.PVP.lPlayerID;
			reply.nResult = 1;
			reply.nEnemyRank = PVPRank(found);
			reply.uEnemyPecu = team[0].uPecuiliarity;
			reply.pEnemyName = found.Name;
			reply.uEnemyAdventurerID = Array.ConvertAll(team, a => a.uAdventurerID);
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

		#region Territory
		/// <summary>
		/// The first territory map (degree 39); M2C_RequestTerritory lists the maps from it in id order.
		/// </summary>
		public const uint FirstTerritory = 2001;

		/// <summary>
		/// Each territory map from 2001 on: who holds it, the player's guild's score there and the
		/// leading score.
		/// </summary>
		private void C2M_RequestTerritory(Session session, C2M_RequestTerritory request)
		{
			Player player = session.Player;
			LoadBattleTables();
			SortedList<uint, _VESTIGESDATA_> maps = _VESTIGESDATA_.GetDegressDataList(39);
			List<M2C_TerritoryData> datas = new List<M2C_TerritoryData>();
			for (uint id = FirstTerritory; maps != null && maps.Count > 0 && id <= maps.Keys[maps.Count - 1]; id++)
			{
				M2C_TerritoryData data = new M2C_TerritoryData();
				Store.Territory territory = Store.TerritoryOf(id);
				M2C_DB_GUILD_DATA owner = Store.FindGuild(territory.Owner());
				if (owner != null)
				{
					data.pOwnGuildName = owner.pName;
					data.uOwnGuildPic = owner.uPic;
				}
				data.nSelfScore = territory.Score(player.Member.lGuildID);
				data.nLeadScore = territory.Score(territory.Owner());
				datas.Add(data);
			}
			M2C_RequestTerritory reply = new M2C_RequestTerritory();
			reply.territoryDatas = datas.ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// The other members of the player's guild with their leaders, to fight beside.
		/// </summary>
		private void C2M_RequestMember(Session session, C2M_RequestMember request)
		{
			Player player = session.Player;
			List<Player> members = new List<Player>();
			foreach (Player other in Store.Accounts.Values)
			{
				if (other != player && player.Member.lGuildID != 0 && other.Member.lGuildID == player.Member.lGuildID && other.Member.cType != 0 && Leader(other) != null)
					members.Add(other);
			}
			M2C_RequestMember reply = new M2C_RequestMember();
			reply.pName = members.ConvertAll(p => p.Name).ToArray();
			reply.pInviteID = members.ConvertAll(p => p.InviteId).ToArray();
			reply.cLevel = members.ConvertAll(p => p.Level).ToArray();
			reply.lLoginTime = members.ConvertAll(p => TicksAgo(p.LoginTime.Ticks)).ToArray();
			reply.cType = members.ConvertAll(p => p.Member.cType).ToArray();
			reply.adventurers = members.ConvertAll(p => Leader(p)).ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// The degree (vestiges type) of the point's map, 0 for an unknown point.
		/// </summary>
		private static uint MapType(uint uPoint)
		{
			LoadBattleTables();
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(uPoint);
			_VESTIGESDATA_ map = point == null ? null : _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(point.ugroup);
			return map == null ? 0 : map.uType;
		}

		/// <summary>
		/// A territory point's battle, as a vestiges point's (the team, a guild member's leader
		/// beside it, a new seed, the energy spent); own is -1 when the player's guild holds the
		/// map, which makes it a TerritoryBattle.
		/// </summary>
		private void CreateTerritoryBattle(Session session, C2M_CreateBattle request)
		{
			Player player = session.Player;
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(request.uPoint);
			List<M2C_DB_ADVENTURER_DATA> team = new List<M2C_DB_ADVENTURER_DATA>();
			M2C_DB_ADVENTURER_DATA member = TeamMember(player, request.nTeam * 2);
			if (member != null)
				team.Add(member);
			member = TeamMember(player, request.nTeam * 2 + 1);
			if (member != null)
				team.Add(member);
			Player mate = string.IsNullOrEmpty(request.pInvite) ? null : Store.FindInvite(request.pInvite);
			if (mate != null && (mate.Member.lGuildID != player.Member.lGuildID || Leader(mate) == null))
				mate = null;
			if (mate != null)
				team.Insert(Math.Min(1, team.Count), Leader(mate));

			M2C_CreateBattle reply = new M2C_CreateBattle();
			reply.point = request.uPoint;
			reply.seed = m_SeedRandom.Next();
			reply.adventurers = team.ToArray();
			reply.ActivityData = new DB_ACTIVITY_DATA();
			reply.own = player.Member.lGuildID != 0 && Store.TerritoryOf(point.ugroup).Owner() == player.Member.lGuildID ? -1 : 0;
			player.Battle = reply;
			player.BattleMate = mate;
			player.AddEnergy(-point.uEnergy);
			session.Send(reply);
		}

		/// <summary>
		/// Replays the territory battle; a win adds the point's territory score to the guild's
		/// score on the map and to the member's own, and sends the member record before the result.
		/// A fort war event (ACTIVITY_TERRITORY) whose maps nParam[0]*10 to nParam[0]*10+9 hold the
		/// point raises the score by nParam[2] percent, the rate the map list shows (the last such
		/// event counts, as there).
		/// </summary>
		private void TerritoryBattleResult(Session session, C2M_BattleResult request)
		{
			Player player = session.Player;
			M2C_CreateBattle battle = player.Battle;
			player.Battle = null;
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(battle.point);
			List<BattleAI.DropResult> drops;
			bool win = Replay(point, battle, player, request.cOrders, out drops);

			M2C_BattleResult reply = new M2C_BattleResult();
			reply.degree = 39;
			reply.ugroup = point.ugroup;
			if (win && player.Member.lGuildID != 0)
			{
				Store.Territory territory = Store.TerritoryOf(point.ugroup);
				DB_ACTIVITY_DATA bonus = Store.Activities.FindLast(a => a.cType == (byte)ACTIVITY.ACTIVITY_TERRITORY && a.nParam[0] * 10 <= point.ugroup && point.ugroup <= a.nParam[0] * 10 + 9);
				int score = bonus == null ? point.nTerritoryScore : point.nTerritoryScore * (100 + bonus.nParam[2]) / 100;
				territory.Scores[player.Member.lGuildID] = territory.Score(player.Member.lGuildID) + score;
				player.Member.nTerritoryScore += score;
				reply.nTerritoryScore = score;
				session.Send(new M2C_SelfMember() { Member = player.Member });
			}
			reply.PlayerData = Server.SelfData(player);
			session.Send(reply);
		}

		/// <summary>
		/// The guild's territory: the first map it holds (0 for none), since when, and its total
		/// score over all maps. The member's own score, which the result window reads from the
		/// member record (nLastTerritoryScore), goes first in M2C_SelfMember.
		/// </summary>
		private void C2M_GetTerritoryResult(Session session, C2M_GetTerritoryResult request)
		{
			session.Player.Member.nLastTerritoryScore = session.Player.Member.nTerritoryScore;
			session.Send(new M2C_SelfMember() { Member = session.Player.Member });
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			M2C_GetTerritoryResult reply = new M2C_GetTerritoryResult();
			reply.pGuildName = guild != null ? guild.pName : string.Empty;
			reply.lOccupyTime = DateTime.Now.Ticks;
			foreach (KeyValuePair<uint, Store.Territory> item in Store.Territories)
			{
				reply.nGuildScore += item.Value.Score(request.lGuildID);
				if (reply.uTerritory == 0 && request.lGuildID != 0 && item.Value.Owner() == request.lGuildID)
				{
					reply.uTerritory = item.Key;
					reply.lOccupyTime = item.Value.OccupyTime.Ticks;
				}
			}
			session.Send(reply);
		}
		#endregion

		#region Team boss
		/// <summary>
		/// Boss fights a member has each day, and the most that can be bought on top.
		/// </summary>
		public const byte TeamBossPointsPerDay = 3;
		public const byte TeamBossPointBuys = 5;

		/// <summary>
		/// The degree (vestiges type) of the team boss's maps.
		/// </summary>
		public const uint TeamBossType = 41;

		/// <summary>
		/// The guild pays the point's contribution and the boss appears; a guild that cannot pay
		/// gets a boss without a point, which the client reports as a failed call.
		/// </summary>
		private void C2M_CallBoss(Session session, C2M_CallBoss request)
		{
			Player player = session.Player;
			LoadBattleTables();
			M2C_DB_GUILD_DATA guild = Store.FindGuild(player.Member.lGuildID);
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(request.uPoint);
			M2C_CallBoss reply = new M2C_CallBoss();
			if (guild != null && guild.lUniqueID == request.lGuildID && player.Member.cType > 3 && point != null && guild.uContribution >= point.uContribution)
			{
				guild.uContribution -= point.uContribution;
				reply.Boss.lCreateTime = Math.Max(DateTime.Now.Ticks, Store.TeamBosses.Count > 0 ? Store.TeamBosses[Store.TeamBosses.Count - 1].Boss.lCreateTime + 1 : 0);
				reply.Boss.uPoint = point.id;
				Store.TeamBosses.Add(new Store.TeamBoss { GuildID = guild.lUniqueID, Boss = reply.Boss });
			}
			session.Send(reply);
		}

		/// <summary>
		/// The guild's bosses that are still alive.
		/// </summary>
		private void C2M_GetBoss(Session session, C2M_GetBoss request)
		{
			M2C_GetBoss reply = new M2C_GetBoss();
			reply.TeamBosses = Store.TeamBosses.FindAll(b => b.GuildID == session.Player.Member.lGuildID && b.GuildID != 0 && b.IsAlive()).ConvertAll(b => b.Boss).ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// The boss as it stands now, before a member fights it (only with a fight left today); the
		/// member's next boss battle is against it.
		/// </summary>
		private void C2M_CheckBoss(Session session, C2M_CheckBoss request)
		{
			Player player = session.Player;
			Store.TeamBoss boss = Store.TeamBosses.Find(b => b.GuildID == player.Member.lGuildID && b.Boss.lCreateTime == request.lBossID);
			if (boss == null || player.TeamBossPoints() == 0)
				return;
			player.TeamBossFight = boss;
			M2C_CheckBoss reply = new M2C_CheckBoss();
			reply.Boss = boss.Boss;
			session.Send(reply);
		}

		/// <summary>
		/// The fight against the boss the member checked last: the adventurers chosen (up to three),
		/// the boss's life as the guild left it (own: the damage it has taken, which TeamBossBattle
		/// takes off at setup); one of today's fights is used.
		/// </summary>
		private void CreateTeamBossBattle(Session session, C2M_CreateBattle request)
		{
			Player player = session.Player;
			Store.TeamBoss boss = player.TeamBossFight;
			if (boss == null || boss.GuildID != player.Member.lGuildID || boss.Boss.uPoint != request.uPoint || !boss.IsAlive() || player.TeamBossPoints() == 0)
				return;
			List<M2C_DB_ADVENTURER_DATA> team = new List<M2C_DB_ADVENTURER_DATA>();
			foreach (long id in request.Adventurers)
			{
				M2C_DB_ADVENTURER_DATA adventurer = player.Adventurers.Find(a => a.lUniqueID == id);
				if (id != 0 && adventurer != null && !team.Contains(adventurer) && team.Count < TeamSlots)
					team.Add(adventurer);
			}
			if (team.Count == 0)
				return;
			player.Member.cTeamBossPoint--;

			M2C_CreateBattle reply = new M2C_CreateBattle();
			reply.point = request.uPoint;
			reply.seed = m_SeedRandom.Next();
			reply.adventurers = team.ToArray();
			reply.ActivityData = new DB_ACTIVITY_DATA();
			reply.own = (int)boss.Boss.lTotalHurt;
			player.Battle = reply;
			player.BattleMate = null;
			session.Send(reply);
		}

		/// <summary>
		/// Replays the boss fight with the orders played (the client sends them before it plays
		/// the fight, and plays it when this reply comes): what the boss lost is added to the
		/// guild's damage and to the member's share of the boss. A boss whose life is all taken is
		/// finished: each member who fought it gets the fight to claim (MyTeamBosses), the one who
		/// took the last of its life with the point's egg.
		/// </summary>
		private void TeamBossBattleResult(Session session, C2M_BattleResult request)
		{
			Player player = session.Player;
			M2C_CreateBattle battle = player.Battle;
			player.Battle = null;
			Store.TeamBoss boss = player.TeamBossFight;
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(battle.point);
			_MONSTERDATA_ monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(point.uBoss);
			long hurt = monster.Attr.nMaxHP - battle.own - ReplayBossHP(point, battle, player, request.cOrders);
			// Another member may have hurt the boss since this fight began.
			hurt = Math.Max(0, Math.Min(hurt, monster.Attr.nMaxHP - boss.Boss.lTotalHurt));
			boss.Boss.lTotalHurt += hurt;
			M2C_DB_MYTEAMBOSS mine = player.TeamBossShare(boss);
			mine.lYourHurt += hurt;
			mine.lGuildHurt = boss.Boss.lTotalHurt;
			player.Member.uTeamBossTimes++;
			if (hurt > 0 && !boss.IsAlive())
				FinishTeamBoss(boss, player);

			M2C_TeamBossBattleResult reply = new M2C_TeamBossBattleResult();
			reply.lBossID = boss.Boss.lCreateTime;
			reply.Boss = boss.Boss;
			reply.MyBoss = mine;
			reply.Member = player.Member;
			session.Send(reply);
		}

		/// <summary>
		/// The boss's life at the end of the fight, played as BattleWnd plays it: each block of
		/// orders (a skill-order byte per slot, then the slot-order byte) runs until the fight ends.
		/// </summary>
		private static int ReplayBossHP(_POINTDATA_ point, M2C_CreateBattle battle, Player player, byte[] orders)
		{
			M2C_DB_ADVENTURER_DATA[] team = battle.adventurers;
			Array.Resize(ref team, TeamSlots);
			DB_ITEM_DATA[] items = player.Items.FindAll(item => item.lAdventurer != 0).ToArray();
			_MONSTERDATA_[] monsters;
			_MAGICDATA_[][] magics;
			BattleAI ai = BattleAI.CreateBattle(point, true, false, true, team, items, TeamSlots, out monsters, out magics, null, battle);
			int block = TeamSlots + 1;
			for (int offset = 0; offset + block <= orders.Length && ai.GetWinnder() == 0; offset += block)
			{
				byte[] order = new byte[block];
				Array.Copy(orders, offset, order, 0, block);
				ai.StartMain(order);
				while (ai.ExecuteMain())
				{
				}
			}
			return ai.GetBossHP();
		}

		/// <summary>
		/// The boss's life is all taken: the share of each member of the guild who fought it moves
		/// from NowMyTeamBoss to MyTeamBosses with the guild's damage and the time from the call.
		/// </summary>
		private void FinishTeamBoss(Store.TeamBoss boss, Player killer)
		{
			foreach (Player member in Store.Accounts.Values)
			{
				M2C_DB_MYTEAMBOSS share = Array.Find(member.Member.NowMyTeamBoss, b => b.lCreateTime == boss.Boss.lCreateTime);
				if (member.Member.lGuildID != boss.GuildID || share == null)
					continue;
				share.lGuildHurt = boss.Boss.lTotalHurt;
				share.lTotalTime = (DateTime.Now.Ticks - boss.Boss.lCreateTime) / TimeSpan.TicksPerSecond;
				share.uEgg = (uint)(member == killer ? 1 : 0);
				member.Member.NowMyTeamBoss = Array.FindAll(member.Member.NowMyTeamBoss, b => b != share);
				List<M2C_DB_MYTEAMBOSS> finished = new List<M2C_DB_MYTEAMBOSS>(member.Member.MyTeamBosses);
				finished.Add(share);
				member.Member.MyTeamBosses = finished.ToArray();
			}
		}

		/// <summary>
		/// One more fight today for points: 50 for the first buy of the day, 50 more for each next.
		/// </summary>
		private void C2M_AddTeamBossPoint(Session session, C2M_AddTeamBossPoint request)
		{
			Player player = session.Player;
			M2C_DB_GUILDMEMBER_DATA member = player.Member;
			player.TeamBossPoints();
			if (new DateTime(member.lTeamBossAddUpdateTime).Date != DateTime.Now.Date)
				member.cTeamBossPoinAddTimes = 0;
			long cost = (member.cTeamBossPoinAddTimes + 1) * 50;
			if (member.cTeamBossPoinAddTimes >= TeamBossPointBuys || !player.SpendPoints(cost))
				return;
			member.cTeamBossPoinAddTimes++;
			member.lTeamBossAddUpdateTime = DateTime.Now.Ticks;
			member.cTeamBossPoint++;

			M2C_AddTeamBossPoint reply = new M2C_AddTeamBossPoint();
			reply.Member = member;
			reply.lNeedPoint = cost;
			session.Send(reply);
		}

		/// <summary>
		/// The member's finished boss fights, with what each gave.
		/// </summary>
		private void C2M_GetTeamBossAward(Session session, C2M_GetTeamBossAward request)
		{
			M2C_GetTeamBossAward reply = new M2C_GetTeamBossAward();
			reply.MyBosses = session.Player.Member.MyTeamBosses;
			session.Send(reply);
		}

		/// <summary>
		/// Claims a finished fight once: the point's crystals and reputation, raised by the share
		/// of the boss's life the member took as TeamBossAward shows it (over 5% x1.5, over 10%
		/// x2, over 20% x2.5), and one new adventurer of the point's drop per egg.
		/// </summary>
		private void C2M_SaveTeamBossAward(Session session, C2M_SaveTeamBossAward request)
		{
			Player player = session.Player;
			LoadBattleTables();
			M2C_DB_MYTEAMBOSS fight = Array.Find(player.Member.MyTeamBosses, b => b.lCreateTime == request.lBossID);
			_POINTDATA_ point = fight == null ? null : _GAMEDATA_<uint, _POINTDATA_>.GetData(fight.uPoint);
			_MONSTERDATA_ boss = point == null ? null : _GAMEDATA_<uint, _MONSTERDATA_>.GetData(point.uBoss);
			if (boss == null || fight.cGet != 0)
				return;
			float rate = (float)fight.lYourHurt / (float)boss.Attr.nMaxHP * 100;
			float factor = rate > 20 ? 2.5f : rate > 10 ? 2f : rate > 5 ? 1.5f : 1f;
			M2C_SaveTeamBossAward reply = new M2C_SaveTeamBossAward();
			reply.uCrystal = (uint)(point.uOwnCrystal * factor);
			reply.uReputation = (uint)(point.uOwnReputation * factor);
			List<M2C_DB_ADVENTURER_DATA> eggs = new List<M2C_DB_ADVENTURER_DATA>();
			for (int i = 0; i < fight.uEgg && point.nOwnDrop > 0; i++)
				eggs.Add(Store.NewAdventurer(player, (uint)point.nOwnDrop));
			reply.Adventurers = eggs.ToArray();
			fight.cGet = 1;
			player.Crystal += reply.uCrystal;
			player.Reputation += reply.uReputation;
			session.Send(reply);
			SendBook(session);
		}
		#endregion
	}

	public partial class Store
	{
		/// <summary>
		/// A boss a guild has called, until its life is taken.
		/// </summary>
		public class TeamBoss
		{
			public long GuildID;
			public M2C_DB_TEAMBOSS Boss;

			public bool IsAlive()
			{
				_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(Boss.uPoint);
				_MONSTERDATA_ monster = point == null ? null : _GAMEDATA_<uint, _MONSTERDATA_>.GetData(point.uBoss);
				return monster != null && Boss.lTotalHurt < monster.Attr.nMaxHP;
			}
		}

		public readonly List<TeamBoss> TeamBosses = new List<TeamBoss>();

		/// <summary>
		/// One territory map: each guild's score there; the highest holds it.
		/// </summary>
		public class Territory
		{
			public readonly Dictionary<long, int> Scores = new Dictionary<long, int>();
			public DateTime OccupyTime = DateTime.Now;

			public int Score(long lGuildID)
			{
				int score;
				return Scores.TryGetValue(lGuildID, out score) ? score : 0;
			}

			/// <summary>
			/// The guild with the highest score, 0 when nobody has scored.
			/// </summary>
			public long Owner()
			{
				long owner = 0;
				foreach (KeyValuePair<long, int> item in Scores)
				{
					if (item.Value > Score(owner))
						owner = item.Key;
				}
				return owner;
			}
		}

		public readonly SortedList<uint, Territory> Territories = new SortedList<uint, Territory>();

		public Territory TerritoryOf(uint uMapID)
		{
			Territory territory;
			if (!Territories.TryGetValue(uMapID, out territory))
			{
				territory = new Territory();
				Territories.Add(uMapID, territory);
			}
			return territory;
		}

		public const string DuelistAccount = "duelist";

		/// <summary>
		/// Duelist, an arena regular with a team of three, so that a new player finds an
		/// opponent. Created as C2A_CreateCharacter creates a player, on the first search.
		/// </summary>
		public void SeedArena()
		{
			if (Accounts.ContainsKey(DuelistAccount))
				return;
			Player duelist = CreatePlayer(DuelistAccount, "Duelist", 2, 1002, string.Empty);
			duelist.Flag |= 2;
			duelist.Level = 5;
			M2C_DB_ADVENTURER_DATA[] team = { duelist.Adventurers[0], NewAdventurer(duelist, 1003), NewAdventurer(duelist, 1005) };
			for (int i = 0; i < team.Length; i++)
				team[i].uFlag |= Server.PVPFlags[i];
		}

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

		/// <summary>
		/// Today's boss fights left: a new day starts again at TeamBossPointsPerDay.
		/// </summary>
		public byte TeamBossPoints()
		{
			if (new DateTime(Member.lTeamBossUpdateTime).Date != DateTime.Now.Date)
			{
				Member.cTeamBossPoint = Server.TeamBossPointsPerDay;
				Member.lTeamBossUpdateTime = DateTime.Now.Ticks;
			}
			return Member.cTeamBossPoint;
		}

		/// <summary>
		/// The boss the member checked last, which its next boss battle is against.
		/// </summary>
		public Store.TeamBoss TeamBossFight;

		/// <summary>
		/// The member's share of a living boss (NowMyTeamBoss), added on its first fight.
		/// </summary>
		public M2C_DB_MYTEAMBOSS TeamBossShare(Store.TeamBoss boss)
		{
			M2C_DB_MYTEAMBOSS share = Array.Find(Member.NowMyTeamBoss, b => b.lCreateTime == boss.Boss.lCreateTime);
			if (share == null)
			{
				share = new M2C_DB_MYTEAMBOSS();
				share.lCreateTime = boss.Boss.lCreateTime;
				share.uPoint = boss.Boss.uPoint;
				List<M2C_DB_MYTEAMBOSS> shares = new List<M2C_DB_MYTEAMBOSS>(Member.NowMyTeamBoss);
				shares.Add(share);
				Member.NowMyTeamBoss = shares.ToArray();
			}
			return share;
		}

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

	}
}
