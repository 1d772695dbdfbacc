// Stand-in for the game's map server: the vestiges tab's requests (mates, battles and their results, the events).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// The battle window's slots for the team (the prefab has three); the client fills the team
		/// up to this many with empty slots, so the replay does too.
		/// </summary>
		public const int TeamSlots = 3;

		/// <summary>
		/// At most this many players who are not friends are offered as mates.
		/// </summary>
		public const int MateCount = 5;

		private readonly System.Random m_SeedRandom = new System.Random();

		partial void RegisterVestigesHandlers()
		{
			On<C2M_RequestMate>(C2M_RequestMate);
			On<C2M_CreateBattle>(C2M_CreateBattle);
			On<C2M_BattleResult>(C2M_BattleResult);
			if (Store.Activities.Count == 0)
				Store.AddEvents();
		}

		/// <summary>
		/// Players who are neither the asker nor a friend, each with their leader, as strangers;
		/// the friends are sent again so the client shows their current leaders.
		/// </summary>
		private void C2M_RequestMate(Session session, C2M_RequestMate request)
		{
			Player player = session.Player;
			List<Player> mates = new List<Player>();
			foreach (Player other in Store.Accounts.Values)
			{
				if (mates.Count >= MateCount)
					break;
				if (other == player || other.Name == string.Empty || player.Friends.Exists(f => f.pFriendID == other.InviteId) || Leader(other) == null)
					continue;
				mates.Add(other);
			}

			M2C_RequestMate reply = new M2C_RequestMate();
			reply.UpdateFriends = player.Friends.ToArray();
			reply.pName = mates.ConvertAll(p => p.Name).ToArray();
			reply.pInviteID = mates.ConvertAll(p => p.InviteId).ToArray();
			reply.cLevel = mates.ConvertAll(p => p.Level).ToArray();
			reply.lLoginTime = mates.ConvertAll(p => TicksAgo(p.LoginTime.Ticks)).ToArray();
			reply.AdventurerData = mates.ConvertAll(p => Leader(p)).ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// The team's two members and the mate's leader, a new seed, the event if the point is
		/// one; the point's energy is spent. The battle is kept until its result comes back.
		/// </summary>
		private void C2M_CreateBattle(Session session, C2M_CreateBattle request)
		{
			Player player = session.Player;
			LoadBattleTables();
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(request.uPoint);
			if (point == null)
				return;

			List<M2C_DB_ADVENTURER_DATA> team = new List<M2C_DB_ADVENTURER_DATA>();
			M2C_DB_ADVENTURER_DATA member = TeamMember(player, request.nTeam * 2);
			if (member != null)
				team.Add(member);
			member = TeamMember(player, request.nTeam * 2 + 1);
			if (member != null)
				team.Add(member);
			Player mate = string.IsNullOrEmpty(request.pInvite) ? null : Store.FindInvite(request.pInvite);
			if (mate != null && Leader(mate) != null)
				team.Insert(Math.Min(1, team.Count), Leader(mate));

			M2C_CreateBattle reply = new M2C_CreateBattle();
			reply.point = request.uPoint;
			reply.seed = m_SeedRandom.Next();
			reply.adventurers = team.ToArray();
			reply.ActivityData = Store.Activities.Find(a => a.uID == request.uActivityID && request.uActivityID != 0) ?? new DB_ACTIVITY_DATA();
			player.Battle = reply;
			player.BattleMate = mate;
			player.AddEnergy(-point.uEnergy);
			session.Send(reply);
		}

		/// <summary>
		/// Replays the battle from its seed with the orders the client played (the game's own
		/// battle code, as the client ran it) and books what it gave: on a win, ten experience per
		/// energy the point costs, the point's crystals, the adventurers and items the monsters
		/// dropped, the point cleared; the event's log either way.
		/// </summary>
		private void C2M_BattleResult(Session session, C2M_BattleResult request)
		{
			Player player = session.Player;
			M2C_CreateBattle battle = player.Battle;
			if (battle == null)
				return;
			player.Battle = null;
			_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(battle.point);
			_VESTIGESDATA_ map = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(point.ugroup);

			List<BattleAI.DropResult> drops;
			bool win = Replay(point, battle, player, request.cOrders, out drops);

			M2C_BattleResult reply = new M2C_BattleResult();
			reply.degree = map != null ? map.uType : 0;
			reply.ugroup = point.ugroup;
			List<uint> dropAdventurers = new List<uint>();
			List<byte> dropRanks = new List<byte>();
			List<uint> pecs = new List<uint>();
			List<uint> dropItems = new List<uint>();
			List<long> uniqueIds = new List<long>();
			if (win)
			{
				byte level = player.Level;
				reply.exp = point.uEnergy * 10;
				reply.crystal = point.uOwnCrystal;
				player.Exp += reply.exp;
				player.Level = Math.Max(player.Level, _EXPDATA_.g_PlayerExp.FindLevel(player.Exp));
				reply.cLevelUp = (byte)(player.Level > level ? 1 : 0);
				player.Crystal += reply.crystal;
				foreach (BattleAI.DropResult drop in drops)
				{
					if (drop.item != 0)
					{
						player.AddItem(Store, drop.item, 1);
						dropAdventurers.Add(0);
						dropRanks.Add(0);
						dropItems.Add(drop.item);
						continue;
					}
					M2C_DB_ADVENTURER_DATA adventurer = Store.NewAdventurer(player, drop.adventurer);
					adventurer.cRank = Math.Max(drop.rank, (byte)1);
					dropAdventurers.Add(drop.adventurer);
					dropRanks.Add(adventurer.cRank);
					pecs.Add(adventurer.uPecuiliarity);
					uniqueIds.Add(adventurer.lUniqueID);
					dropItems.Add(0);
				}
				if (reply.degree >= 1 && reply.degree <= Store.DegreeCount && reply.degree != 40)
					player.Map[reply.degree - 1] = Math.Max(player.Map[reply.degree - 1], point.id);
			}
			if (battle.ActivityData.uID != 0)
				player.LogEvent(battle.ActivityData, point.id, win);
			reply.uDropAdventurers = dropAdventurers.ToArray();
			reply.cDropRanks = dropRanks.ToArray();
			reply.uPec = pecs.ToArray();
			reply.uDropItems = dropItems.ToArray();
			reply.PlayerData = SelfData(player);
			reply.PlayerData.ActivityLogData = player.ActivityLog.ToArray();
			session.Send(reply);
			// The result only shows the won adventurers; this message puts them in the client's list.
			if (uniqueIds.Count > 0)
			{
				M2C_BattleGetAdventurer won = new M2C_BattleGetAdventurer();
				won.lUniqID = uniqueIds.ToArray();
				won.uAdventurerID = reply.uDropAdventurers;
				won.cRank = reply.cDropRanks;
				won.uPeculiarity = reply.uPec;
				session.Send(won);
			}
			SendBook(session);
		}

		/// <summary>
		/// Plays the battle as BattleWnd does: each press of start sends one block of orders (a
		/// skill-order byte per slot, then the slot-order byte) and runs four actions; a won wave
		/// before the last brings the next wave, built on the battle before it. True when the last
		/// wave is won. The mate's leader is the friend slot when the mate is a friend or, in a
		/// territory battle, a guild member (BattleWnd's leader index).
		/// </summary>
		public static bool Replay(_POINTDATA_ point, M2C_CreateBattle battle, Player player, byte[] orders, out List<BattleAI.DropResult> drops)
		{
			M2C_DB_ADVENTURER_DATA[] team = battle.adventurers;
			Array.Resize(ref team, TeamSlots);
			int mateIndex = TeamSlots;
			for (int i = 0; i < team.Length; i++)
			{
				if (team[i] != null && player.BattleMate != null && team[i].lUniqueID == player.BattleMate.Leader && (player.Friends.Exists(f => f.pFriendID == player.BattleMate.InviteId) || MapType(battle.point) == 39))
					mateIndex = i;
			}
			DB_ITEM_DATA[] items = player.Items.FindAll(item => item.lAdventurer != 0).ToArray();

			int round = 1;
			BattleAI ai = null;
			_MONSTERDATA_[] monsters;
			_MAGICDATA_[][] magics;
			ai = BattleAI.CreateBattle(point, round >= point.uRound, false, true, team, items, mateIndex, out monsters, out magics, ai, battle);
			drops = ai.m_Drops;
			int block = TeamSlots + 1;
			for (int offset = 0; offset + block <= orders.Length; offset += block)
			{
				byte[] order = new byte[block];
				Array.Copy(orders, offset, order, 0, block);
				ai.StartMain(order);
				while (ai.ExecuteMain())
				{
				}
				int winner = ai.GetWinnder();
				if (winner == 1)
					return false;
				if (winner == 2)
				{
					if (round >= point.uRound)
						return true;
					round++;
					ai = BattleAI.CreateBattle(point, round >= point.uRound, false, false, team, items, mateIndex, out monsters, out magics, ai, battle);
				}
			}
			return false;
		}

		/// <summary>
		/// The tables a battle is built from, read from the shipped settings with the game's own
		/// loader unless this process has them already (the game in the same process loads them).
		/// </summary>
		public static void LoadBattleTables()
		{
			if (_GAMEDATA_<uint, _POINTDATA_>.m_datas != null)
				return;
			string[] names = { "magic", "monster", "combo", "point", "vestiges", "peculiarity" };
			_GAMEDATA_.LoadDataFromXML2(name =>
			{
				if (Array.IndexOf(names, name) < 0)
					return null;
				TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
				return asset == null ? null : new XmlTextReader(new StringReader(asset.text));
			});
		}

		private static M2C_DB_ADVENTURER_DATA Leader(Player player)
		{
			return player.Adventurers.Find(a => a.lUniqueID == player.Leader);
		}

		/// <summary>
		/// The adventurer in one team slot (team n has slots 2n and 2n+1), or null.
		/// </summary>
		private static M2C_DB_ADVENTURER_DATA TeamMember(Player player, int slot)
		{
			return player.Adventurers.Find(a => _ADVENTURERDATA_.IsTeam(slot, a.uFlag));
		}
	}

	public partial class Store
	{
		/// <summary>
		/// The events the server runs: the chaos rift (activity type 1, monsters of one type), the
		/// trial hall (type 3, two tries a point), the ogre den (type 2, a boss point), the maid
		/// hall (type 5) and the fort war (type 6, a territory score bonus), open for a week from
		/// the server's start. nParam is the map, its first point, then the monster whose type the
		/// rift draws; the maid hall's monster is nParam[4]. The fort war's nParam[0] is 200, whose
		/// maps 2000-2009 are the forts (its row in the event list is map 200), and nParam[2] the
		/// bonus in percent on top of 100.
		/// </summary>
		public void AddEvents()
		{
			DateTime now = DateTime.Now;
			Activities.Add(NewEvent(1, "Chaos rift", (byte)ACTIVITY.ACTIVITY_MONSTER, now, new int[] { 401, 4001, 2 }));
			Activities.Add(NewEvent(2, "Trial hall", (byte)ACTIVITY.ACTIVITY_COUNT, now, new int[] { 402, 4011, 0 }));
			Activities.Add(NewEvent(3, "Ogre den", (byte)ACTIVITY.ACTIVITY_BOSS, now, new int[] { 403, 4021, 0 }));
			Activities.Add(NewEvent(4, "Maid hall", (byte)ACTIVITY.ACTIVITY_MAIDHALL, now, new int[] { 404, 4031, 0, 0, 6 }));
			Activities.Add(NewEvent(5, "Fort war", (byte)ACTIVITY.ACTIVITY_TERRITORY, now, new int[] { 200, 0, 20 }));
		}

		private static DB_ACTIVITY_DATA NewEvent(uint uID, string pName, byte cType, DateTime now, int[] nParam)
		{
			DB_ACTIVITY_DATA data = new DB_ACTIVITY_DATA();
			data.uID = uID;
			data.pActivityName = pName;
			data.cType = cType;
			data.lStartTime = now.Ticks;
			data.lEndTime = now.AddDays(7).Ticks;
			data.nParam = nParam;
			data.bOpen = true;
			return data;
		}

		/// <summary>
		/// The player whose invite code this is, or null.
		/// </summary>
		public Player FindInvite(string pInviteID)
		{
			foreach (Player player in Accounts.Values)
			{
				if (player.InviteId == pInviteID)
					return player;
			}
			return null;
		}
	}

	public partial class Player
	{
		/// <summary>
		/// Seconds of regeneration per point of energy (the client's rate).
		/// </summary>
		public const int EnergySecondsPerPoint = 300;

		/// <summary>
		/// The battle handed out and not yet reported, with the mate it was fought with.
		/// </summary>
		public M2C_CreateBattle Battle;
		public Player BattleMate;

		/// <summary>
		/// One entry per event point fought: cScore counts the fights (a trial hall point allows two).
		/// </summary>
		public List<M2C_ACTIVITYLOG_DATA> ActivityLog = new List<M2C_ACTIVITYLOG_DATA>();

		public void LogEvent(DB_ACTIVITY_DATA activity, uint uPoint, bool bWin)
		{
			M2C_ACTIVITYLOG_DATA log = ActivityLog.Find(l => l.nActivityID == (int)activity.uID && l.nBattleID == (int)uPoint);
			if (log == null)
			{
				if (!bWin && activity.cType != (byte)ACTIVITY.ACTIVITY_COUNT)
					return;
				log = new M2C_ACTIVITYLOG_DATA();
				log.nActivityID = (int)activity.uID;
				log.nBattleID = (int)uPoint;
				log.cType = activity.cType;
				ActivityLog.Add(log);
			}
			log.cScore++;
			log.lUpdateTime = DateTime.Now.Ticks;
		}
	}
}
