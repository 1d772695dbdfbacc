// Stand-in for the game's map server: the friend tab's requests (friends, friend requests, guilds, guild board, rankings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace GameServer
{
	/// <summary>
	/// The guilds and their boards, and the two players the store starts with so that the friend
	/// tab has someone to find, befriend and rank against.
	/// </summary>
	public partial class Store
	{
		/// <summary>
		/// Account and invite id of the seeded players: Rival, master of the guild Seekers, and
		/// Visitor, who asks every newcomer to be friends and applies to every new guild.
		/// </summary>
		public const string RivalAccount = "rival";
		public const string RivalInviteId = "900001";
		public const string VisitorAccount = "visitor";
		public const string VisitorInviteId = "900002";
		public const string SeekersName = "Seekers";

		/// <summary>
		/// The cost of a new guild in crystals (CreateGuildControl checks it, GuildWndControl.CreateGuild takes it off).
		/// </summary>
		public const long GuildCost = 10000;

		public readonly List<M2C_DB_GUILD_DATA> Guilds = new List<M2C_DB_GUILD_DATA>();

		/// <summary>
		/// Guild id → its board: posts and replies in the order they were written.
		/// </summary>
		public readonly Dictionary<long, List<M2C_DB_GUILDMSG_DATA>> GuildBoards = new Dictionary<long, List<M2C_DB_GUILDMSG_DATA>>();

		public Player InvitePlayer(string pInviteId)
		{
			foreach (Player player in Accounts.Values)
			{
				if (player.InviteId == pInviteId)
					return player;
			}
			return null;
		}

		public M2C_DB_GUILD_DATA FindGuild(long lGuildID)
		{
			return Guilds.Find(x => x.lUniqueID == lGuildID);
		}

		/// <summary>
		/// The guild's members (cType 1–4) or its applicants (cType 0).
		/// </summary>
		public List<Player> GuildPlayers(long lGuildID, bool bMembers)
		{
			return Accounts.Values.Where(p => p.Member.lGuildID == lGuildID && (p.Member.cType != 0) == bMembers).ToList();
		}

		/// <summary>
		/// Rival and Visitor, created as C2A_CreateCharacter creates a player; Rival then founds
		/// Seekers as C2M_CreateGuild does. Runs once, after the tables are loaded.
		/// </summary>
		public void SeedFriendTab()
		{
			if (Accounts.ContainsKey(RivalAccount))
				return;
			Player rival = CreatePlayer(RivalAccount, "Rival", 1, 1001, string.Empty);
			rival.InviteId = rival.Member.pInviteCode = RivalInviteId;
			// Both have played through the tutorial (flag bit 2).
			rival.Flag |= 2;
			rival.Level = 12;
			rival.Crystal = 30000;
			rival.Message = "Looking for strong friends.";
			Player visitor = CreatePlayer(VisitorAccount, "Visitor", 2, 1001, string.Empty);
			visitor.InviteId = visitor.Member.pInviteCode = VisitorInviteId;
			visitor.Flag |= 2;
			visitor.Level = 8;
			M2C_DB_GUILD_DATA seekers = CreateGuild(rival, SeekersName, "We look for lost ruins.", 3);
			seekers.uContribution = 2100;
		}

		/// <summary>
		/// The guild table (member caps, level costs), read from the shipped settings with the
		/// game's own loader unless this process has it already.
		/// </summary>
		public static _GUILDDATA_ GuildTable(bool bLevels)
		{
			if (_GUILDDATA_.g_MemberNumber == null)
			{
				_GAMEDATA_.LoadDataFromXML1(name => name != "guild" ? null
					: new XmlTextReader(new StringReader((Resources.Load("setting/guild") as TextAsset).text)));
			}
			return bLevels ? _GUILDDATA_.g_LevelExp : _GUILDDATA_.g_MemberNumber;
		}

		/// <summary>
		/// A new guild with the player as its master (cType 4).
		/// </summary>
		public M2C_DB_GUILD_DATA CreateGuild(Player master, string pName, string pIntroduction, uint uPic)
		{
			M2C_DB_GUILD_DATA guild = new M2C_DB_GUILD_DATA();
			guild.lUniqueID = NewID();
			guild.pName = pName;
			guild.pIntroduction = pIntroduction;
			guild.uPic = uPic;
			guild.cLevel = 1;
			guild.uMemberNumber = 1;
			guild.pMasterName = master.Name;
			Guilds.Add(guild);
			GuildBoards[guild.lUniqueID] = new List<M2C_DB_GUILDMSG_DATA>();
			JoinGuild(master, guild.lUniqueID, 4);
			return guild;
		}

		/// <summary>
		/// Sets the player's membership: cType 0 applicant, 1 member, 2 manager, 3 vice master, 4 master.
		/// </summary>
		public void JoinGuild(Player player, long lGuildID, byte cType)
		{
			M2C_DB_GUILDMEMBER_DATA member = player.Member;
			member.lGuildID = lGuildID;
			member.cType = cType;
			member.pTitle = string.Empty;
			member.lJoinTime = DateTime.Now.Ticks;
			member.lAddContribution = 0;
			CountMembers(lGuildID);
		}

		/// <summary>
		/// The player belongs to no guild any more.
		/// </summary>
		public void ClearMember(Player player)
		{
			long lGuildID = player.Member.lGuildID;
			player.Member = new M2C_DB_GUILDMEMBER_DATA();
			player.Member.pName = player.Name;
			player.Member.pInviteCode = player.InviteId;
			CountMembers(lGuildID);
		}

		/// <summary>
		/// The guild and its board go; every member and applicant is freed.
		/// </summary>
		public void DissolveGuild(M2C_DB_GUILD_DATA guild)
		{
			Guilds.Remove(guild);
			GuildBoards.Remove(guild.lUniqueID);
			foreach (Player other in Accounts.Values.Where(p => p.Member.lGuildID == guild.lUniqueID).ToList())
				ClearMember(other);
		}

		/// <summary>
		/// Writes on the guild's board: a new thread (lPostID 0, the post id becomes its own id)
		/// or a reply to thread lPostID.
		/// </summary>
		public M2C_DB_GUILDMSG_DATA Post(Player player, long lGuildID, long lPostID, string pTitle, string pContent)
		{
			M2C_DB_GUILDMSG_DATA msg = new M2C_DB_GUILDMSG_DATA();
			msg.lUniqueID = NewID();
			msg.lPostID = lPostID == 0 ? msg.lUniqueID : lPostID;
			msg.pPostName = player.Name;
			msg.uPic = player.LeaderAdventurer().uAdventurerID;
			msg.pPostTitle = pTitle;
			msg.pPostContent = pContent;
			msg.lPostTime = DateTime.Now.Ticks;
			GuildBoards[lGuildID].Add(msg);
			if (lPostID == 0)
				player.Member.uPost++;
			else
				player.Member.uReply++;
			return msg;
		}

		public void CountMembers(long lGuildID)
		{
			M2C_DB_GUILD_DATA guild = FindGuild(lGuildID);
			if (guild != null)
				guild.uMemberNumber = (uint)GuildPlayers(lGuildID, true).Count;
		}
	}

	/// <summary>
	/// A player's pending friend requests and the highest friend id the player has seen.
	/// </summary>
	public partial class Player
	{
		public List<M2C_DB_CHECKFRIEND_DATA> CheckFriends = new List<M2C_DB_CHECKFRIEND_DATA>();
		public long FriendNumberSeen;
		public DateTime LoginTime = DateTime.Now;

		/// <summary>
		/// Visitor's friend request comes once, the first time the player's requests are listed.
		/// </summary>
		public bool VisitorGreeted;

		public M2C_DB_ADVENTURER_DATA LeaderAdventurer()
		{
			return Adventurers.Find(x => x.lUniqueID == Leader) ?? new M2C_DB_ADVENTURER_DATA();
		}

		public M2C_DB_FRIEND_DATA FriendOf(string pFriendID)
		{
			return Friends.Find(x => x.pFriendID == pFriendID);
		}
	}

	public partial class Server
	{
		partial void RegisterFriendHandlers()
		{
			Store.LoadTables();
			Store.SeedFriendTab();

			On<C2M_GetFriend>(C2M_GetFriend);
			On<C2M_UpdateFriendNumber>(C2M_UpdateFriendNumber);
			On<C2M_SendEnergy>(C2M_SendEnergy);
			On<C2M_ReciveEnergy>(C2M_ReciveEnergy);
			On<C2M_DelFriend>(C2M_DelFriend);
			On<C2M_RequestFriendInfo>(C2M_RequestFriendInfo);
			On<C2M_FriendIDSearch>(C2M_FriendIDSearch);
			On<C2M_AddFriendApply>(C2M_AddFriendApply);
			On<C2M_GetCheckFriend>(C2M_GetCheckFriend);
			On<C2M_CheckAdd>(C2M_CheckAdd);

			On<C2M_GoToGuild>(C2M_GoToGuild);
			On<C2M_GetGuild>(C2M_GetGuild);
			On<C2M_CreateGuild>(C2M_CreateGuild);
			On<C2M_GuildApply>(C2M_GuildApply);
			On<C2M_CancelApply>(C2M_CancelApply);
			On<C2M_GetMember>(C2M_GetMember);
			On<C2M_GetApply>(C2M_GetApply);
			On<C2M_GuildApplyCheck>(C2M_GuildApplyCheck);
			On<C2M_MemberEditTitle>(C2M_MemberEditTitle);
			On<C2M_MemberTypeSet>(C2M_MemberTypeSet);
			On<C2M_DelMember>(C2M_DelMember);
			On<C2M_MasterChange>(C2M_MasterChange);
			On<C2M_GuildContribution>(C2M_GuildContribution);
			On<C2M_GuildLevelUp>(C2M_GuildLevelUp);
			On<C2M_GuildLeavel>(C2M_GuildLeavel);
			On<C2M_GuildDelete>(C2M_GuildDelete);

			On<C2M_GetGuildMsg>(C2M_GetGuildMsg);
			On<C2M_ReadPost>(C2M_ReadPost);
			On<C2M_PostGuildMsg>(C2M_PostGuildMsg);
			On<C2M_DelMsg>(C2M_DelMsg);

			On<C2M_GetRank>(C2M_GetRank);
		}

		/// <summary>
		/// Runs an action under the lock the request handlers run under: for a test that changes
		/// the store, as a second client's requests would, while clients are connected.
		/// </summary>
		public void InStore(Action action)
		{
			lock (m_Lock)
				action();
		}

		/// <summary>
		/// Sends a message to the player's map connection, if the player is logged in: what the
		/// server sends on its own when another player's request changes this player.
		/// </summary>
		public void PushToPlayer(Player player, ProtocolBase message)
		{
			Session session;
			lock (m_Lock)
				session = m_Sessions.Find(s => s.IsMap && s.Player == player);
			if (session != null)
				session.Send(message);
		}

		/// <summary>
		/// Most times go to the client as their age in ticks (PlayerParams turns them back into
		/// dates); 0 means never, so an age is at least one tick.
		/// </summary>
		private static long TicksAgo(long lTicks)
		{
			return lTicks == 0 ? 0 : Math.Max(1, DateTime.Now.Ticks - lTicks);
		}

		/// <summary>
		/// A record whose unused strings, arrays and records go out empty (the packer needs every field).
		/// </summary>
		private static T FillNulls<T>(T record) where T : ProtocolBase
		{
			foreach (System.Reflection.FieldInfo field in record.GetType().GetFields())
			{
				if (field.IsStatic || field.IsInitOnly || field.DeclaringType == typeof(ProtocolBase) || field.GetValue(record) != null)
					continue;
				if (field.FieldType == typeof(string))
					field.SetValue(record, string.Empty);
				else if (field.FieldType.IsArray)
					field.SetValue(record, Array.CreateInstance(field.FieldType.GetElementType(), 0));
				else if (typeof(ProtocolBase).IsAssignableFrom(field.FieldType))
					field.SetValue(record, FillNulls((ProtocolBase)Activator.CreateInstance(field.FieldType)));
			}
			return record;
		}

		private static void FriendNote(Session session, string pText)
		{
			M2C_Note note = new M2C_Note();
			note.Params = new string[] { pText };
			session.Send(note);
		}

		#region Friends (J24–J26)

		/// <summary>
		/// The owner's record of one friend, with the friend's current name, level and leader.
		/// The four energy times stay absolute ticks here; FriendList turns them into ages.
		/// </summary>
		private static M2C_DB_FRIEND_DATA FriendRecord(Player owner, Player friend, long lUniqueID)
		{
			M2C_DB_FRIEND_DATA data = new M2C_DB_FRIEND_DATA();
			data.lUniqueID = lUniqueID;
			data.pUserName = owner.Name;
			data.pUserID = owner.InviteId;
			Refresh(data, friend);
			return data;
		}

		private static void Refresh(M2C_DB_FRIEND_DATA data, Player friend)
		{
			data.pFriendName = friend.Name;
			data.pFriendID = friend.InviteId;
			data.cLevel = friend.Level;
			data.Leader = friend.LeaderAdventurer();
			data.lLoginTime = friend.LoginTime.Ticks;
		}

		/// <summary>
		/// Both players get a record of the other, under one new id.
		/// </summary>
		public M2C_DB_FRIEND_DATA MakeFriends(Player player, Player friend)
		{
			long lUniqueID = Store.NewID();
			friend.Friends.Add(FriendRecord(friend, player, lUniqueID));
			M2C_DB_FRIEND_DATA data = FriendRecord(player, friend, lUniqueID);
			player.Friends.Add(data);
			// Visitor sends energy to each new friend at once.
			if (friend.InviteId == Store.VisitorInviteId)
				data.lFriendSendTime = DateTime.Now.Ticks;
			return data;
		}

		/// <summary>
		/// Files a friend request from one player with another, as C2M_AddFriendApply does.
		/// </summary>
		public void FriendRequest(Player player, Player other)
		{
			M2C_DB_CHECKFRIEND_DATA check = new M2C_DB_CHECKFRIEND_DATA();
			check.pInviteID = player.InviteId;
			check.pInviteeID = other.InviteId;
			check.pInviteName = player.Name;
			check.cInviteLevel = player.Level;
			check.lInviteLoginTime = player.LoginTime.Ticks;
			check.InviteLeader = player.LeaderAdventurer();
			other.CheckFriends.Add(check);
		}

		private M2C_DB_FRIEND_DATA[] FriendList(Player player)
		{
			List<M2C_DB_FRIEND_DATA> list = new List<M2C_DB_FRIEND_DATA>();
			foreach (M2C_DB_FRIEND_DATA record in player.Friends)
			{
				Player friend = Store.InvitePlayer(record.pFriendID);
				if (friend != null)
					Refresh(record, friend);
				M2C_DB_FRIEND_DATA data = FriendRecord(player, friend ?? new Player(), record.lUniqueID);
				if (friend == null)
				{
					data.pFriendName = record.pFriendName;
					data.pFriendID = record.pFriendID;
				}
				data.lLoginTime = TicksAgo(record.lLoginTime);
				data.lUserSendTime = TicksAgo(record.lUserSendTime);
				data.lUserRecieveTime = TicksAgo(record.lUserRecieveTime);
				data.lFriendSendTime = TicksAgo(record.lFriendSendTime);
				data.lFriendRecieveTime = TicksAgo(record.lFriendRecieveTime);
				list.Add(data);
			}
			return list.ToArray();
		}

		private void C2M_GetFriend(Session session, C2M_GetFriend request)
		{
			M2C_GetFriend reply = new M2C_GetFriend();
			reply.lSystemTime = DateTime.Now.Ticks;
			reply.FriendList = FriendList(session.Player);
			session.Send(reply);
		}

		/// <summary>
		/// The client tells the highest friend id it has shown; the reply confirms it, and friends
		/// above it count as new.
		/// </summary>
		private void C2M_UpdateFriendNumber(Session session, C2M_UpdateFriendNumber request)
		{
			session.Player.FriendNumberSeen = Math.Max(session.Player.FriendNumberSeen, request.lFriendNumber);
			M2C_UPdateFriendNumber reply = new M2C_UPdateFriendNumber();
			reply.lFriendNumber = session.Player.FriendNumberSeen;
			session.Send(reply);
		}

		/// <summary>
		/// One gift of energy a day to each friend.
		/// </summary>
		private void C2M_SendEnergy(Session session, C2M_SendEnergy request)
		{
			Player player = session.Player;
			M2C_DB_FRIEND_DATA mine = player.FriendOf(request.pReciverID);
			Player friend = Store.InvitePlayer(request.pReciverID);
			if (mine == null || friend == null || new DateTime(mine.lUserSendTime).Date == DateTime.Today)
			{
				FriendNote(session, "You have already sent energy today.");
				return;
			}
			mine.lUserSendTime = DateTime.Now.Ticks;
			M2C_DB_FRIEND_DATA theirs = friend.FriendOf(player.InviteId);
			if (theirs != null)
				theirs.lFriendSendTime = mine.lUserSendTime;
			M2C_SendEnergy reply = new M2C_SendEnergy();
			reply.pReciverID = request.pReciverID;
			session.Send(reply);
		}

		/// <summary>
		/// Takes the energy a friend sent today: two points (600 seconds of regeneration).
		/// </summary>
		private void C2M_ReciveEnergy(Session session, C2M_ReciveEnergy request)
		{
			Player player = session.Player;
			M2C_DB_FRIEND_DATA mine = player.FriendOf(request.pSenderID);
			if (mine == null || new DateTime(mine.lFriendSendTime).Date != DateTime.Today
				|| new DateTime(mine.lUserRecieveTime).Date == DateTime.Today)
			{
				FriendNote(session, "There is no energy to receive.");
				return;
			}
			mine.lUserRecieveTime = DateTime.Now.Ticks;
			Player friend = Store.InvitePlayer(request.pSenderID);
			M2C_DB_FRIEND_DATA theirs = friend == null ? null : friend.FriendOf(player.InviteId);
			if (theirs != null)
				theirs.lFriendRecieveTime = mine.lUserRecieveTime;
			player.AddEnergy(2);
			M2C_ReciveEnergy reply = new M2C_ReciveEnergy();
			reply.pSenderID = request.pSenderID;
			session.Send(reply);
		}

		/// <summary>
		/// The friendship ends on both sides.
		/// </summary>
		private void C2M_DelFriend(Session session, C2M_DelFriend request)
		{
			Player player = session.Player;
			player.Friends.RemoveAll(x => x.pFriendID == request.pFriendID);
			Player friend = Store.InvitePlayer(request.pFriendID);
			if (friend != null)
				friend.Friends.RemoveAll(x => x.pFriendID == player.InviteId);
			M2C_DelFriend reply = new M2C_DelFriend();
			reply.pFriendID = request.pFriendID;
			session.Send(reply);
		}

		private void C2M_RequestFriendInfo(Session session, C2M_RequestFriendInfo request)
		{
			Player other = Store.InvitePlayer(request.pInviteId);
			if (other == null)
			{
				FriendNote(session, "No player has this ID.");
				return;
			}
			M2C_RequestFriendInfo reply = new M2C_RequestFriendInfo();
			reply.pPlayerName = other.Name;
			reply.cPlayerLevel = other.Level;
			reply.pPlayerMessage = other.Message;
			reply.adventurerData = other.LeaderAdventurer();
			session.Send(reply);
		}

		private void C2M_FriendIDSearch(Session session, C2M_FriendIDSearch request)
		{
			Player other = Store.InvitePlayer(request.pInviteId);
			M2C_FriendIDSearch reply = new M2C_FriendIDSearch();
			reply.IsFind = other != null && other != session.Player;
			reply.foundData = FillNulls(new PlayerDBData());
			if (reply.IsFind)
			{
				reply.foundData.pName = other.Name;
				reply.foundData.cLevel = other.Level;
				reply.foundData.pInviteId = other.InviteId;
				reply.foundData.lLoginTime = TicksAgo(other.LoginTime.Ticks);
				reply.foundData.lLeader = other.Leader;
				reply.foundData.AdventurerList = new M2C_DB_ADVENTURER_DATA[] { other.LeaderAdventurer() };
			}
			session.Send(reply);
		}

		/// <summary>
		/// Files the request with the invitee, who answers it in C2M_CheckAdd.
		/// </summary>
		private void C2M_AddFriendApply(Session session, C2M_AddFriendApply request)
		{
			Player player = session.Player;
			Player other = Store.InvitePlayer(request.invitee_id);
			M2C_AddFriendApply reply = new M2C_AddFriendApply();
			if (other == null || other == player)
				reply.pMsg = "No player has this ID.";
			else if (player.FriendOf(other.InviteId) != null)
				reply.pMsg = "You are friends already.";
			else if (other.CheckFriends.Exists(x => x.pInviteID == player.InviteId))
				reply.pMsg = "Your request is waiting for an answer.";
			else
			{
				FriendRequest(player, other);
				reply.IsSucced = true;
				reply.pMsg = "Your friend request was sent to " + other.Name + ".";
			}
			session.Send(reply);
		}

		private void C2M_GetCheckFriend(Session session, C2M_GetCheckFriend request)
		{
			Player player = session.Player;
			Player visitor = Store.InvitePlayer(Store.VisitorInviteId);
			if (!player.VisitorGreeted && visitor != null && visitor != player)
			{
				player.VisitorGreeted = true;
				if (player.FriendOf(visitor.InviteId) == null)
					FriendRequest(visitor, player);
			}
			M2C_GetCheckFriend reply = new M2C_GetCheckFriend();
			reply.CheckFriedList = player.CheckFriends.Select(x =>
			{
				M2C_DB_CHECKFRIEND_DATA data = new M2C_DB_CHECKFRIEND_DATA();
				data.pInviteID = x.pInviteID;
				data.pInviteeID = x.pInviteeID;
				data.pInviteName = x.pInviteName;
				data.cInviteLevel = x.cInviteLevel;
				data.lInviteLoginTime = TicksAgo(x.lInviteLoginTime);
				data.InviteLeader = x.InviteLeader;
				return data;
			}).ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// Answers a pending request. Agreed: both become friends unless a list is full; the
		/// friend record goes to the client with absolute times (MainTask.M2C_CheckAdd keeps it as is).
		/// </summary>
		private void C2M_CheckAdd(Session session, C2M_CheckAdd request)
		{
			Player player = session.Player;
			M2C_DB_CHECKFRIEND_DATA check = player.CheckFriends.Find(x => x.pInviteID == request.pFriendID);
			Player friend = Store.InvitePlayer(request.pFriendID);
			player.CheckFriends.Remove(check);
			M2C_CheckAdd reply = new M2C_CheckAdd();
			reply.bIsAgree = request.IsAgree;
			reply.FriendData = new M2C_DB_FRIEND_DATA();
			reply.FriendData.pFriendID = request.pFriendID;
			reply.FriendData.Leader = new M2C_DB_ADVENTURER_DATA();
			if (request.IsAgree && check != null && friend != null && player.FriendOf(friend.InviteId) == null
				&& player.Friends.Count < _EXPDATA_.g_FriendLimit.GetExp(player.Level)
				&& friend.Friends.Count < _EXPDATA_.g_FriendLimit.GetExp(friend.Level))
			{
				reply.FriendData = MakeFriends(player, friend);
				reply.bIsAdd = true;
			}
			session.Send(reply);
		}

		#endregion

		#region Guilds (J27, J28)

		/// <summary>
		/// The guild list in the asked order: 1 by name, 2 any order, 3 by members, 4 by level,
		/// 5 newest first; at most 10.
		/// </summary>
		private void C2M_GoToGuild(Session session, C2M_GoToGuild request)
		{
			IEnumerable<M2C_DB_GUILD_DATA> guilds = Store.Guilds;
			switch (request.cGuildGetType)
			{
				case 1: guilds = guilds.Where(x => x.pName.Contains(request.GuildName)); break;
				case 3: guilds = guilds.OrderByDescending(x => x.uMemberNumber); break;
				case 4: guilds = guilds.OrderByDescending(x => x.cLevel); break;
				case 5: guilds = guilds.Reverse(); break;
			}
			M2C_GoToGuild reply = new M2C_GoToGuild();
			reply.cGuildGetType = request.cGuildGetType;
			reply.Guilds = guilds.Take(10).ToArray();
			session.Send(reply);
		}

		private void C2M_GetGuild(Session session, C2M_GetGuild request)
		{
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			if (guild == null)
			{
				FriendNote(session, "The guild no longer exists.");
				return;
			}
			M2C_GetGuild reply = new M2C_GetGuild();
			reply.Guild = guild;
			session.Send(reply);
		}

		/// <summary>
		/// bIsCreate: a new guild (level 10, 10000 crystals, a free name); else the master or
		/// vice master edits the introduction and emblem.
		/// </summary>
		private void C2M_CreateGuild(Session session, C2M_CreateGuild request)
		{
			Player player = session.Player;
			M2C_CreateGuild reply = new M2C_CreateGuild();
			reply.bIsCreate = request.bIsCreate;
			if (request.bIsCreate)
			{
				if (player.Member.lGuildID != 0)
					reply.pMsg = "You are in a guild already.";
				else if (player.Level < 10 || player.Crystal < Store.GuildCost)
					reply.pMsg = "A guild needs level 10 and 10000 crystals.";
				else if (request.pGuildName.Length < 1 || Store.Guilds.Exists(x => x.pName == request.pGuildName))
					reply.pMsg = "This guild name is taken.";
				else
				{
					player.Crystal -= Store.GuildCost;
					reply.Guild = Store.CreateGuild(player, request.pGuildName, request.pGuildIntroduction, request.uGuildPic);
					reply.Member = player.Member;
					reply.bIsSuccess = true;
					reply.pMsg = "The guild " + request.pGuildName + " was founded.";
					// Visitor applies to every new guild while it has none.
					Player visitor = Store.InvitePlayer(Store.VisitorInviteId);
					if (visitor != null && visitor != player && visitor.Member.lGuildID == 0)
						Store.JoinGuild(visitor, reply.Guild.lUniqueID, 0);
				}
			}
			else
			{
				M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
				if (guild == null || player.Member.lGuildID != guild.lUniqueID || player.Member.cType < 3)
					reply.pMsg = "Only the master can edit the guild.";
				else
				{
					guild.pIntroduction = request.pGuildIntroduction;
					guild.uPic = request.uGuildPic;
					reply.Guild = guild;
					reply.Member = player.Member;
					reply.bIsSuccess = true;
					reply.pMsg = "The guild was changed.";
				}
			}
			session.Send(reply);
		}

		private void C2M_GuildApply(Session session, C2M_GuildApply request)
		{
			Player player = session.Player;
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			M2C_GuildApply reply = new M2C_GuildApply();
			if (guild == null)
				reply.pMsg = "The guild no longer exists.";
			else if (player.Member.lGuildID != 0)
				reply.pMsg = "You are in a guild already.";
			else if (guild.uMemberNumber >= Store.GuildTable(false).GetExp(guild.cLevel))
				reply.pMsg = "The guild is full.";
			else
			{
				Store.JoinGuild(player, guild.lUniqueID, 0);
				reply.bIsSuccess = true;
				reply.Guild = guild;
				reply.Member = player.Member;
			}
			session.Send(reply);
		}

		private void C2M_CancelApply(Session session, C2M_CancelApply request)
		{
			Player player = session.Player;
			M2C_CancelApply reply = new M2C_CancelApply();
			if (player.Member.lGuildID != request.lGuildID || player.Member.cType != 0)
				reply.pMsg = "You have not applied to this guild.";
			else
			{
				Store.ClearMember(player);
				reply.bIsSuccess = true;
				reply.Member = player.Member;
			}
			session.Send(reply);
		}

		private M2C_DB_GUILDMEMBER_DATA MemberRecord(Player player)
		{
			M2C_DB_GUILDMEMBER_DATA member = player.Member;
			M2C_DB_GUILDMEMBER_DATA data = new M2C_DB_GUILDMEMBER_DATA();
			data.lGuildID = member.lGuildID;
			data.pInviteCode = player.InviteId;
			data.pName = player.Name;
			data.cLevel = player.Level;
			data.uPic = player.LeaderAdventurer().uAdventurerID;
			data.cType = member.cType;
			data.pTitle = member.pTitle;
			data.lJoinTime = member.lJoinTime;
			data.lLoginTime = TicksAgo(player.LoginTime.Ticks);
			data.lAddContribution = member.lAddContribution;
			data.lTotalAddContribution = member.lTotalAddContribution;
			return data;
		}

		private void C2M_GetMember(Session session, C2M_GetMember request)
		{
			M2C_GetMember reply = new M2C_GetMember();
			reply.Members = Store.GuildPlayers(request.lGuildID, true).Select(MemberRecord).ToArray();
			reply.nApplys = Store.GuildPlayers(request.lGuildID, false).Count;
			session.Send(reply);
		}

		private void C2M_GetApply(Session session, C2M_GetApply request)
		{
			M2C_GetApply reply = new M2C_GetApply();
			reply.Applys = Store.GuildPlayers(request.lGuildID, false).Select(MemberRecord).ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// A member of rank 2 or more of the guild (the client shows the application list only to them).
		/// </summary>
		private bool IsManager(Player player, long lGuildID, byte cType)
		{
			return player.Member.lGuildID == lGuildID && player.Member.cType >= cType;
		}

		private Player GuildPlayer(long lGuildID, string pInviteCode)
		{
			Player other = Store.InvitePlayer(pInviteCode);
			return other != null && other.Member.lGuildID == lGuildID ? other : null;
		}

		private void C2M_GuildApplyCheck(Session session, C2M_GuildApplyCheck request)
		{
			Player applicant = GuildPlayer(request.lGuildID, request.pApplyInviteCode);
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			if (!IsManager(session.Player, request.lGuildID, 2) || applicant == null || applicant.Member.cType != 0 || guild == null)
			{
				FriendNote(session, "This application is no longer open.");
				return;
			}
			M2C_GuildApplyCheck reply = new M2C_GuildApplyCheck();
			reply.bIsAgree = request.bIsAgree && guild.uMemberNumber < Store.GuildTable(false).GetExp(guild.cLevel);
			if (reply.bIsAgree)
				Store.JoinGuild(applicant, request.lGuildID, 1);
			reply.Member = MemberRecord(applicant);
			// The client adds the record to its member list as it comes: the login time as a date.
			reply.Member.lLoginTime = applicant.LoginTime.Ticks;
			if (!reply.bIsAgree)
				Store.ClearMember(applicant);
			session.Send(reply);
		}

		private void C2M_MemberEditTitle(Session session, C2M_MemberEditTitle request)
		{
			Player other = GuildPlayer(request.lGuildID, request.pInviteCode);
			if (!IsManager(session.Player, request.lGuildID, 3) || other == null)
			{
				FriendNote(session, "Only the master can give titles.");
				return;
			}
			other.Member.pTitle = request.pTitle;
			M2C_MemberEditTitle reply = new M2C_MemberEditTitle();
			reply.Member = MemberRecord(other);
			session.Send(reply);
		}

		/// <summary>
		/// The master sets a member's rank (1 member, 2 manager, 3 vice master).
		/// </summary>
		private void C2M_MemberTypeSet(Session session, C2M_MemberTypeSet request)
		{
			Player other = GuildPlayer(request.lGuildID, request.pInviteCode);
			if (!IsManager(session.Player, request.lGuildID, 4) || other == null || other == session.Player || request.cType < 1 || request.cType > 3)
			{
				FriendNote(session, "Only the master can set ranks.");
				return;
			}
			other.Member.cType = request.cType;
			M2C_MemberTypeSet reply = new M2C_MemberTypeSet();
			reply.Member = MemberRecord(other);
			session.Send(reply);
		}

		private void C2M_DelMember(Session session, C2M_DelMember request)
		{
			Player player = session.Player;
			Player other = GuildPlayer(request.lGuildID, request.pInviteCode);
			if (other == null || other == player || !IsManager(player, request.lGuildID, 3) || other.Member.cType >= player.Member.cType)
			{
				FriendNote(session, "You cannot remove this member.");
				return;
			}
			Store.ClearMember(other);
			M2C_DelMember reply = new M2C_DelMember();
			reply.pInviteCode = request.pInviteCode;
			session.Send(reply);
		}

		/// <summary>
		/// The master hands the guild to another member and becomes vice master.
		/// </summary>
		private void C2M_MasterChange(Session session, C2M_MasterChange request)
		{
			Player player = session.Player;
			Player other = GuildPlayer(request.lGuildID, request.pNewMaster);
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			if (!IsManager(player, request.lGuildID, 4) || other == null || other == player || other.Member.cType == 0 || guild == null)
			{
				FriendNote(session, "Only the master can hand over the guild.");
				return;
			}
			other.Member.cType = 4;
			player.Member.cType = 3;
			guild.pMasterName = other.Name;
			M2C_MasterChange reply = new M2C_MasterChange();
			reply.Guild = guild;
			reply.Member = MemberRecord(player);
			reply.NewMaster = MemberRecord(other);
			// MyGuildControl.MasterChange keeps both records as they come: login times as dates.
			reply.Member.lLoginTime = player.LoginTime.Ticks;
			reply.NewMaster.lLoginTime = other.LoginTime.Ticks;
			session.Send(reply);
		}

		/// <summary>
		/// cType 1: crystals, 5 a day at rising cost; cType 2: points (needs 7200), 5 a day. The
		/// guild gains the contribution that _GUILDDATA_ gives for the donation's number.
		/// </summary>
		private void C2M_GuildContribution(Session session, C2M_GuildContribution request)
		{
			Player player = session.Player;
			M2C_DB_GUILDMEMBER_DATA member = player.Member;
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuild);
			M2C_GuildContribution reply = new M2C_GuildContribution();
			bool bToday = request.cType == 1
				? new DateTime(member.lContributionUpdateTime).Date == DateTime.Today
				: new DateTime(member.lPointContributionUpdateTime).Date == DateTime.Today;
			byte cTimes = (byte)((bToday ? (request.cType == 1 ? member.cContributionTimes : member.cPointContributionTimes) : 0) + 1);
			long lCost = _GUILDDATA_.GetDecCrystal((byte)(request.cType == 1 ? cTimes : cTimes + 5));
			if (guild == null || member.lGuildID != guild.lUniqueID || member.cType == 0)
				reply.pMsg = "You are not a member of this guild.";
			else if (cTimes > 5)
				reply.pMsg = "You have given all you can today. Come back tomorrow.";
			else if (request.cType == 1 && player.Crystal < lCost)
				reply.pMsg = "You do not have enough crystals.";
			else if (request.cType == 2 && player.Points + player.FreePoints < Math.Max(lCost, 7200))
				reply.pMsg = "You do not have enough points.";
			else
			{
				long lAdd = _GUILDDATA_.GetAddContirbution((byte)(request.cType == 1 ? cTimes : cTimes + 5));
				if (request.cType == 1)
				{
					player.Crystal -= lCost;
					reply.lDecCrystal = lCost;
					member.cContributionTimes = cTimes;
					member.lContributionUpdateTime = DateTime.Now.Ticks;
				}
				else
				{
					long lFree = Math.Min(player.FreePoints, lCost);
					player.FreePoints -= lFree;
					player.Points -= lCost - lFree;
					reply.lDecPoint = lCost;
					member.cPointContributionTimes = cTimes;
					member.lPointContributionUpdateTime = DateTime.Now.Ticks;
				}
				member.lAddContribution += lAdd;
				member.lTotalAddContribution += lAdd;
				guild.uContribution += (uint)lAdd;
				reply.bIsSuccess = true;
				reply.Guild = guild;
				reply.Member = member;
			}
			session.Send(reply);
		}

		/// <summary>
		/// The master or vice master spends the next level's contribution.
		/// </summary>
		private void C2M_GuildLevelUp(Session session, C2M_GuildLevelUp request)
		{
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			_GUILDDATA_ levels = Store.GuildTable(true);
			if (guild == null || !IsManager(session.Player, request.lGuildID, 3) || guild.cLevel >= levels.GetMaxLevel()
				|| guild.uContribution < levels.GetExp((byte)(guild.cLevel + 1)))
			{
				FriendNote(session, "The guild cannot level up yet.");
				return;
			}
			guild.uContribution -= (uint)levels.GetExp((byte)(guild.cLevel + 1));
			guild.cLevel++;
			M2C_GuildLevelUp reply = new M2C_GuildLevelUp();
			reply.Guild = guild;
			session.Send(reply);
		}

		private void C2M_GuildLeavel(Session session, C2M_GuildLeavel request)
		{
			Player player = session.Player;
			M2C_GuildLeavel reply = new M2C_GuildLeavel();
			if (player.Member.lGuildID != request.lGuildID || player.Member.cType == 0)
				reply.pMsg = "You are not a member of this guild.";
			else if (player.Member.cType == 4)
				reply.pMsg = "The master cannot leave the guild.";
			else
			{
				Store.ClearMember(player);
				reply.bIsSuccess = true;
				reply.pMsg = "You left the guild.";
			}
			reply.Member = player.Member;
			session.Send(reply);
		}

		/// <summary>
		/// The master dissolves the guild: every member and applicant is freed, the board goes.
		/// </summary>
		private void C2M_GuildDelete(Session session, C2M_GuildDelete request)
		{
			Player player = session.Player;
			M2C_DB_GUILD_DATA guild = Store.FindGuild(request.lGuildID);
			M2C_GuildDelete reply = new M2C_GuildDelete();
			if (guild != null && IsManager(player, request.lGuildID, 4))
			{
				Store.DissolveGuild(guild);
				reply.bIsSuccess = true;
				reply.Guild = guild;
			}
			reply.Member = player.Member;
			session.Send(reply);
		}

		#endregion

		#region Guild board (J29)

		private void C2M_GetGuildMsg(Session session, C2M_GetGuildMsg request)
		{
			List<M2C_DB_GUILDMSG_DATA> board;
			M2C_GetGuildMsg reply = new M2C_GetGuildMsg();
			if (session.Player.Member.lGuildID == request.lGuildID && session.Player.Member.cType != 0
				&& Store.GuildBoards.TryGetValue(request.lGuildID, out board))
				reply.GuildMsgs = board.ToArray();
			session.Send(reply);
		}

		private void C2M_ReadPost(Session session, C2M_ReadPost request)
		{
			session.Player.Member.lRead = Math.Max(session.Player.Member.lRead, request.lReadPostID);
			M2C_ReadPost reply = new M2C_ReadPost();
			reply.lReadPostID = session.Player.Member.lRead;
			session.Send(reply);
		}

		/// <summary>
		/// bIsPost: a new thread, whose post id is its own id; else a reply to thread lPostID.
		/// </summary>
		private void C2M_PostGuildMsg(Session session, C2M_PostGuildMsg request)
		{
			Player player = session.Player;
			List<M2C_DB_GUILDMSG_DATA> board;
			if (player.Member.lGuildID != request.lGuildID || player.Member.cType == 0
				|| !Store.GuildBoards.TryGetValue(request.lGuildID, out board)
				|| (!request.bIsPost && !board.Exists(x => x.lUniqueID == request.lPostID)))
			{
				FriendNote(session, "This post no longer exists.");
				return;
			}
			M2C_PostGuildMsg reply = new M2C_PostGuildMsg();
			reply.GuildMsg = Store.Post(player, request.lGuildID, request.bIsPost ? 0 : request.lPostID, request.pTitle, request.pContent);
			session.Send(reply);
		}

		/// <summary>
		/// The writer or a manager deletes a reply, or a whole thread (lUniqueID == lPostID).
		/// </summary>
		private void C2M_DelMsg(Session session, C2M_DelMsg request)
		{
			Player player = session.Player;
			List<M2C_DB_GUILDMSG_DATA> board;
			M2C_DB_GUILDMSG_DATA msg = null;
			if (Store.GuildBoards.TryGetValue(request.lGuildID, out board))
				msg = board.Find(x => x.lUniqueID == request.lUniqueID && x.lPostID == request.lPostID);
			if (msg == null || player.Member.lGuildID != request.lGuildID || (msg.pPostName != player.Name && player.Member.cType < 2))
			{
				FriendNote(session, "You cannot delete this post.");
				return;
			}
			if (msg.lUniqueID == msg.lPostID)
				board.RemoveAll(x => x.lPostID == msg.lPostID);
			else
				board.Remove(msg);
			M2C_DelMsg reply = new M2C_DelMsg();
			reply.lPostID = request.lPostID;
			reply.lUniqueID = request.lUniqueID;
			session.Send(reply);
		}

		#endregion

		#region Rankings (J30)

		/// <summary>
		/// cType 1 players by level, 2 guilds by level, 3 guilds by their territory score over all
		/// forts, 4 players by arena score, 5 by arena wins (the records the arena keeps); the first 50.
		/// </summary>
		private void C2M_GetRank(Session session, C2M_GetRank request)
		{
			M2C_GetRank reply = new M2C_GetRank();
			reply.cType = request.cType;
			IEnumerable<Player> players = Store.Accounts.Values;
			players = request.cType == 4 ? players.OrderByDescending(p => p.PVP.uScore).ThenByDescending(p => p.PVP.uWin)
				: request.cType == 5 ? players.OrderByDescending(p => p.PVP.uWin).ThenByDescending(p => p.PVP.uScore)
				: players.OrderByDescending(p => p.Level).ThenByDescending(p => p.Exp);
			players = players.Take(50).ToList();
			foreach (M2C_DB_GUILD_DATA guild in Store.Guilds)
				guild.nTotalTerritory = Store.Territories.Values.Sum(t => t.Score(guild.lUniqueID));
			switch (request.cType)
			{
				case 1:
					reply.RankPersons = players.Select(p =>
					{
						M2C_DB_RANKPERSON_DATA data = new M2C_DB_RANKPERSON_DATA();
						data.pName = p.Name;
						data.pInviteCode = p.InviteId;
						data.cLevel = p.Level;
						data.uPic = p.LeaderAdventurer().uAdventurerID;
						data.uFriendNumber = (uint)p.Friends.Count;
						M2C_DB_GUILD_DATA guild = p.Member.cType != 0 ? Store.FindGuild(p.Member.lGuildID) : null;
						data.pGuildName = guild != null ? guild.pName : string.Empty;
						data.pIntroduction = p.Message;
						return data;
					}).ToArray();
					break;
				case 2:
				case 3:
					reply.Guilds = (request.cType == 2
						? Store.Guilds.OrderByDescending(g => g.cLevel).ThenByDescending(g => g.uContribution)
						: Store.Guilds.OrderByDescending(g => g.nTotalTerritory)).Take(50).ToArray();
					break;
				case 4:
				case 5:
					reply.PVPs = players.Select(p =>
					{
						M2C_DB_RANKPVP_DATA data = new M2C_DB_RANKPVP_DATA();
						data.pName = p.Name;
						data.pInviteCode = p.InviteId;
						data.cLevel = p.Level;
						data.uPic = p.LeaderAdventurer().uAdventurerID;
						data.uFriendNumber = (uint)p.Friends.Count;
						data.pIntroduction = p.Message;
						data.uWin = p.PVP.uWin;
						// The list is the one of today (the window shows today's date): the score now.
						data.uOldScore = p.PVP.uScore;
						return data;
					}).ToArray();
					break;
			}
			session.Send(reply);
		}

		#endregion
	}
}
