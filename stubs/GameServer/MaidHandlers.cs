// Stand-in for the game's map server: the maid window's requests (mail, adventurer book, stories, news, self-introduction, awards).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace GameServer
{
	public partial class Server
	{
		partial void RegisterMaidHandlers()
		{
			Store.AddStartNews();
			On<C2M_PlayerMail>(C2M_PlayerMail);
			On<C2M_SendMail>(C2M_SendMail);
			On<C2M_ReadMail>(C2M_ReadMail);
			On<C2M_RequestInitAdventurerBook>(C2M_RequestInitAdventurerBook);
			On<C2M_GetAdventurerBookBonus>(C2M_GetAdventurerBookBonus);
			On<C2M_SaveStory>(SaveReadStory);
			On<C2M_FastSaveStory>(C2M_FastSaveStory);
			On<C2M_UpdateGovernment>(C2M_UpdateGovernment);
			On<C2M_UpdateMessage>(C2M_UpdateMessage);
			On<C2M_SaveAward>(C2M_SaveAward);
			On<C2M_FastSaveAward>(C2M_FastSaveAward);
		}

		/// <summary>
		/// The mails on the board of the named player (the mails whose receiver is that player)
		/// with ids from mailBegin to mailEnd. An unknown name has an empty board.
		/// </summary>
		private void C2M_PlayerMail(Session session, C2M_PlayerMail request)
		{
			List<M2C_DB_MAIL_DATA> mails = new List<M2C_DB_MAIL_DATA>();
			Player owner = Store.FindName(request.name);
			if (owner != null)
			{
				foreach (M2C_DB_MAIL_DATA mail in owner.Mails)
				{
					if (mail.lUniqID >= request.mailBegin && mail.lUniqID <= request.mailEnd)
						mails.Add(mail);
				}
			}
			M2C_PlayerMail reply = new M2C_PlayerMail();
			reply.playerMailDBData = mails.ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// Writes the mail on the receiver's board and sends it back to the writer in
		/// M2C_PlayerMail. An unknown receiver gets nothing.
		/// </summary>
		private void C2M_SendMail(Session session, C2M_SendMail request)
		{
			M2C_DB_MAIL_DATA mail = SendMail(session.Player, request.pReceiver, request.pContent);
			if (mail == null)
				return;
			M2C_PlayerMail reply = new M2C_PlayerMail();
			reply.playerMailDBData = new M2C_DB_MAIL_DATA[] { mail };
			session.Send(reply);
		}

		/// <summary>
		/// Puts a mail from the sender on the receiver's board. A receiver who is logged in and is
		/// not the sender gets the new unread count in M2C_ReadMail (the mail badge); the mail
		/// itself comes when the board is opened. Returns the mail, or null when no player has
		/// that name.
		/// </summary>
		public M2C_DB_MAIL_DATA SendMail(Player sender, string pReceiver, string pContent)
		{
			Player receiver = Store.FindName(pReceiver);
			if (receiver == null)
				return null;
			M2C_DB_MAIL_DATA mail = new M2C_DB_MAIL_DATA();
			mail.lUniqID = Store.NewMailID();
			mail.uHead = sender.LeaderAdventurerID();
			mail.pSender = sender.Name;
			mail.pReceiver = receiver.Name;
			mail.pContent = pContent;
			receiver.Mails.Add(mail);
			receiver.NewMail = (byte)Math.Min(receiver.UnreadMails(), byte.MaxValue);

			Session other = receiver != sender ? MapSession(receiver) : null;
			if (other != null)
			{
				M2C_ReadMail count = new M2C_ReadMail();
				count.nCount = (short)receiver.UnreadMails();
				other.Send(count);
			}
			return mail;
		}

		/// <summary>
		/// The mails on the player's own board up to lUniqID are read; the reply gives how many
		/// stay unread.
		/// </summary>
		private void C2M_ReadMail(Session session, C2M_ReadMail request)
		{
			Player player = session.Player;
			if (request.lUniqID > player.MailReadID)
				player.MailReadID = request.lUniqID;
			player.NewMail = (byte)Math.Min(player.UnreadMails(), byte.MaxValue);

			M2C_ReadMail reply = new M2C_ReadMail();
			reply.nCount = (short)player.UnreadMails();
			session.Send(reply);
		}

		/// <summary>
		/// The whole adventurer book: one entry per book row whose adventurer the player holds or
		/// has held, with the highest level, rank and affection reached.
		/// </summary>
		private void C2M_RequestInitAdventurerBook(Session session, C2M_RequestInitAdventurerBook request)
		{
			session.Send(BookUpdate(session.Player));
		}

		/// <summary>
		/// Sends the book brought up to date (M2C_UpdateAdventurerBook, whose entries the client
		/// puts over its own) after the store gained or grew an adventurer of the session's player:
		/// a draw, a battle's drop, an award's card, an exploration, strengthen, rank up, a trait.
		/// </summary>
		public void SendBook(Session session)
		{
			session.Send(BookUpdate(session.Player));
		}

		/// <summary>
		/// Brings the player's book up to date with the adventurers held and packs it in
		/// M2C_UpdateAdventurerBook, for C2M_RequestInitAdventurerBook, SendBook and M2C_SelfData.
		/// </summary>
		public static M2C_UpdateAdventurerBook BookUpdate(Player player)
		{
			Store.LoadMaidTables();
			foreach (M2C_DB_ADVENTURER_DATA adventurer in player.Adventurers)
			{
				_BOOKDATA_ book = BookOf(adventurer.uAdventurerID);
				if (book == null)
					continue;
				M2C_DB_ADVENTURERBOOK_DATA entry;
				if (!player.Book.TryGetValue(book.id, out entry))
				{
					entry = new M2C_DB_ADVENTURERBOOK_DATA();
					entry.uBookID = book.id;
					player.Book.Add(book.id, entry);
				}
				entry.cMaxLevel = Math.Max(entry.cMaxLevel, adventurer.cLevel);
				entry.cMaxRank = Math.Max(entry.cMaxRank, adventurer.cRank);
				entry.nMaxFeeling = Math.Max(entry.nMaxFeeling, (int)Math.Min(adventurer.uFeeling, int.MaxValue));
				_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurer.uAdventurerID);
				if (data != null && data.uPeculiarity != 0 && adventurer.uPecuiliarity == data.uPeculiarity)
					entry.cGetPecu = 1;
			}
			M2C_UpdateAdventurerBook reply = new M2C_UpdateAdventurerBook();
			reply.dbBookData = player.BookData();
			return reply;
		}

		/// <summary>
		/// The book row of an adventurer kind, or null.
		/// </summary>
		private static _BOOKDATA_ BookOf(uint uAdventurerID)
		{
			for (int i = 0; ; i++)
			{
				_BOOKDATA_ book = _GAMEDATA_<uint, _BOOKDATA_>.GetByIndex(i);
				if (book == null || book.uAdventurerID == uAdventurerID)
					return book;
			}
		}

		/// <summary>
		/// Pays a complete book entry's bonus points once. An entry that is missing, not complete
		/// (level 99, affection 500 and the trait, as AdventurerBookDetail counts it) or paid
		/// already gets no reply.
		/// </summary>
		private void C2M_GetAdventurerBookBonus(Session session, C2M_GetAdventurerBookBonus request)
		{
			Store.LoadMaidTables();
			Player player = session.Player;
			M2C_DB_ADVENTURERBOOK_DATA entry;
			_BOOKDATA_ book = _GAMEDATA_<uint, _BOOKDATA_>.GetData(request.uBookID);
			if (book == null || !player.Book.TryGetValue(request.uBookID, out entry) || entry.cComplete != 0)
				return;
			if (Math.Min((int)entry.cMaxLevel, 99) / 11 * 5 + Math.Min(entry.nMaxFeeling, 500) / 10 + entry.cGetPecu * 5 < 100)
				return;
			entry.cComplete = 1;
			player.FreePoints += book.uBonusPoint;

			M2C_GettAdventurerBookBonus reply = new M2C_GettAdventurerBookBonus();
			reply.dbBookData = entry;
			reply.bonusData.uPoint = book.uBonusPoint;
			session.Send(reply);
		}

		/// <summary>
		/// C2M_SaveStory: records a story the player has read and pays its crystals, reputation
		/// and points the first time (in battle or in the story window alike). A story read before
		/// is answered without paying again; an unknown one gets no reply.
		/// </summary>
		private void SaveReadStory(Session session, C2M_SaveStory request)
		{
			Store.LoadMaidTables();
			Player player = session.Player;
			if (_GAMEDATA_<uint, _STORYDATA_>.GetData(request.uStoryID) == null)
				return;
			SaveStory(player, request.uStoryID);
			M2C_SaveStory reply = new M2C_SaveStory();
			reply.uStoryID = request.uStoryID;
			session.Send(reply);
		}

		/// <summary>
		/// Records every listed story not read yet and answers with those stories and the sum of
		/// their rewards.
		/// </summary>
		private void C2M_FastSaveStory(Session session, C2M_FastSaveStory request)
		{
			Store.LoadMaidTables();
			Player player = session.Player;
			List<uint> saved = new List<uint>();
			M2C_FastSaveStory reply = new M2C_FastSaveStory();
			foreach (uint uStoryID in request.Storys)
			{
				_STORYDATA_ story = _GAMEDATA_<uint, _STORYDATA_>.GetData(uStoryID);
				if (story == null || !SaveStory(player, uStoryID))
					continue;
				saved.Add(uStoryID);
				reply.lAddCrystals += story.uCrystal;
				reply.lReputations += story.uReputation;
				reply.lFreePoints += story.uPoint;
			}
			reply.Storys = saved.ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// Adds the story to the player's list and pays its rewards; false if it was there.
		/// </summary>
		private static bool SaveStory(Player player, uint uStoryID)
		{
			if (player.Stories.Contains(uStoryID))
				return false;
			_STORYDATA_ story = _GAMEDATA_<uint, _STORYDATA_>.GetData(uStoryID);
			player.Stories.Add(uStoryID);
			player.Crystal += story.uCrystal;
			player.Reputation += story.uReputation;
			player.FreePoints += story.uPoint;
			return true;
		}

		/// <summary>
		/// The id of the newest notice the player has read. The client sends no reply handler for
		/// it, so none is sent.
		/// </summary>
		private void C2M_UpdateGovernment(Session session, C2M_UpdateGovernment request)
		{
			session.Player.Government = request.lgovernment;
		}

		/// <summary>
		/// The player's self-introduction, sent back as stored.
		/// </summary>
		private void C2M_UpdateMessage(Session session, C2M_UpdateMessage request)
		{
			session.Player.Message = request.pMessage ?? string.Empty;
			M2C_UpdateMessage reply = new M2C_UpdateMessage();
			reply.pMessage = session.Player.Message;
			session.Send(reply);
		}

		/// <summary>
		/// Pays one award: cType 0 a row of the award table, recorded with when it was taken;
		/// another cType an activity award the player may take (Store.ActivityAwards), once. An
		/// unknown award, or one that may not be taken now, gets no reply. The client adds no reward
		/// of an activity award itself, so the player's data follows its reply.
		/// </summary>
		private void C2M_SaveAward(Session session, C2M_SaveAward request)
		{
			Store.LoadMaidTables();
			Player player = session.Player;
			DB_ACTIVITYAWARD_DATA activity = Store.ActivityAwards(player).Find(a => a.uID == request.uAwardID);
			if (request.cType != 0 ? activity == null : !CanSaveAward(player, request.uAwardID))
				return;
			M2C_SaveAward reply = new M2C_SaveAward();
			reply.uAwardID = request.uAwardID;
			reply.cType = request.cType;
			reply.Card = request.cType != 0 ? SaveActivityAward(player, activity) : SaveAward(player, request.uAwardID);
			session.Send(reply);
			if (request.cType != 0)
				session.Send(SelfData(player));
			else if (reply.Card.lUniqueID != 0)
				SendBook(session);
		}

		/// <summary>
		/// Pays every listed award and activity award that may be taken and answers with those
		/// awards, then with the player's data.
		/// </summary>
		private void C2M_FastSaveAward(Session session, C2M_FastSaveAward request)
		{
			Store.LoadMaidTables();
			Player player = session.Player;
			List<uint> saved = new List<uint>();
			bool card = false;
			foreach (uint uAwardID in request.uNormalAward)
			{
				if (saved.Contains(uAwardID) || !CanSaveAward(player, uAwardID))
					continue;
				card |= SaveAward(player, uAwardID).lUniqueID != 0;
				saved.Add(uAwardID);
			}
			List<uint> activities = new List<uint>();
			foreach (uint uID in request.uActivityAward)
			{
				DB_ACTIVITYAWARD_DATA activity = Store.ActivityAwards(player).Find(a => a.uID == uID);
				if (activity == null)
					continue;
				SaveActivityAward(player, activity);
				activities.Add(uID);
			}
			// M2C_FastSaveAward does not carry cards: the whole list goes out when one was added.
			if (card)
			{
				M2C_UpdateAdventurerList adventurers = new M2C_UpdateAdventurerList();
				adventurers.adventurerData = player.Adventurers.ToArray();
				session.Send(adventurers);
				SendBook(session);
			}
			M2C_FastSaveAward reply = new M2C_FastSaveAward();
			reply.uNormalAward = saved.ToArray();
			reply.uActivityAward = activities.ToArray();
			session.Send(reply);
			// M2C_FastSaveAward names the awards only: the player's new crystals, reputation,
			// points, experience and energy go out in the player's whole data.
			if (saved.Count + activities.Count > 0)
				session.Send(SelfData(player));
		}

		/// <summary>
		/// An award row exists and is not a one-time award taken already, nor a daily award taken
		/// today.
		/// </summary>
		public static bool CanSaveAward(Player player, uint uAwardID)
		{
			_AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetData(uAwardID);
			if (award == null)
				return false;
			M2C_DB_AWARD_DATA taken = player.Awards.Find(a => a.uAwardID == uAwardID);
			if (taken == null)
				return true;
			if (award.cType == _AWARDDATA_.AwardType.ONCE)
				return false;
			if (award.cType == _AWARDDATA_.AwardType.EVERYDAY && new DateTime(taken.lFinishTime).Date == DateTime.Now.Date)
				return false;
			return true;
		}

		/// <summary>
		/// Records the award as taken now and pays its crystals, reputation, points, experience,
		/// energy and card. Returns the new card, or a blank one (lUniqueID 0) when there is none.
		/// </summary>
		private M2C_DB_ADVENTURER_DATA SaveAward(Player player, uint uAwardID)
		{
			_AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetData(uAwardID);
			M2C_DB_AWARD_DATA taken = player.Awards.Find(a => a.uAwardID == uAwardID);
			if (taken == null)
			{
				taken = new M2C_DB_AWARD_DATA();
				taken.uAwardID = uAwardID;
				player.Awards.Add(taken);
			}
			taken.lFinishTime = DateTime.Now.Ticks;
			Pay(player, award.uCrystal, award.uReputation, award.uPoint, award.uExp, award.uEnergy);
			if (award.uCard != 0 && _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(award.uCard) != null)
				return Store.NewAdventurer(player, award.uCard);
			return new M2C_DB_ADVENTURER_DATA();
		}

		/// <summary>
		/// Records the activity award as taken and pays its crystals, reputation, points,
		/// experience and energy. Returns a blank card (lUniqueID 0): the awards offered carry none.
		/// </summary>
		private static M2C_DB_ADVENTURER_DATA SaveActivityAward(Player player, DB_ACTIVITYAWARD_DATA award)
		{
			player.ActivityAwards.Add(award.uID);
			Pay(player, award.uCrystal, award.uReputation, award.uPoint, award.uExp, award.uEnergy);
			return new M2C_DB_ADVENTURER_DATA();
		}

		/// <summary>
		/// Pays an award's crystals, reputation, points, experience and energy.
		/// </summary>
		private static void Pay(Player player, uint uCrystal, uint uReputation, uint uPoint, uint uExp, uint uEnergy)
		{
			player.Crystal += uCrystal;
			player.Reputation += uReputation;
			player.FreePoints += uPoint;
			player.Exp += uExp;
			player.AddEnergy(uEnergy);
		}

		/// <summary>
		/// The map connection of a logged-in player, or null.
		/// </summary>
		public Session MapSession(Player player)
		{
			foreach (Session session in m_Sessions)
			{
				if (session.IsMap && session.Player == player)
					return session;
			}
			return null;
		}

		/// <summary>
		/// Runs an action on the server's thread lock, as a request handler runs: for a test or a
		/// console that changes the store while clients are connected.
		/// </summary>
		public void Locked(Action action)
		{
			lock (m_Lock)
				action();
		}
	}

	public partial class Store
	{
		/// <summary>
		/// The id of the newest notice on the board when the server starts. A new player has read
		/// the board up to it, so the maid window opens the news by itself only for notices posted
		/// later.
		/// </summary>
		public const long StartNewsID = 2;

		/// <summary>
		/// The notices on the news board when the server starts, ids 1 to StartNewsID.
		/// </summary>
		public void AddStartNews()
		{
			if (News.Count > 0)
				return;
			News.Add(NewNotice(1, "Welcome", "The town gate is open. Speak to your servant to begin.", 1));
			News.Add(NewNotice(StartNewsID, "Maintenance", "The server rests for one hour every Monday morning.", 2));
		}

		/// <summary>
		/// A notice on the news board, dated now.
		/// </summary>
		public static M2C_DB_GOVERNMENT_DATA NewNotice(long id, string title, string content, uint uPic)
		{
			M2C_DB_GOVERNMENT_DATA notice = new M2C_DB_GOVERNMENT_DATA();
			notice.id = id;
			notice.date = DateTime.Now.Ticks;
			notice.title = title;
			notice.content = content;
			notice.uPic = uPic;
			return notice;
		}

		/// <summary>
		/// Crystals of the award that each running event offers each player once.
		/// </summary>
		public const uint EventAwardCrystal = 20;

		/// <summary>
		/// The activity awards the player may take (M2C_GetAward.ActivityAward): one for each
		/// running event (Activities) while it runs, until the player has taken it.
		/// </summary>
		public List<DB_ACTIVITYAWARD_DATA> ActivityAwards(Player player)
		{
			List<DB_ACTIVITYAWARD_DATA> awards = new List<DB_ACTIVITYAWARD_DATA>();
			long now = DateTime.Now.Ticks;
			foreach (DB_ACTIVITY_DATA activity in Activities)
			{
				if (!activity.bOpen || now < activity.lStartTime || now >= activity.lEndTime || player.ActivityAwards.Contains(activity.uID))
					continue;
				DB_ACTIVITYAWARD_DATA award = new DB_ACTIVITYAWARD_DATA();
				award.uID = activity.uID;
				award.pActivityAwardName = activity.pActivityName;
				award.pDescription = "A gift while the event runs.";
				award.cType = 1;
				award.lRegTime = activity.lStartTime;
				award.lStartTime = activity.lStartTime;
				award.lExpireTime = activity.lEndTime;
				award.uCrystal = EventAwardCrystal;
				awards.Add(award);
			}
			return awards;
		}

		private uint m_uMailCount;

		/// <summary>
		/// A mail id: the seconds since 1970 in the upper 32 bits (the client reads the date from
		/// them) and a counter below, so that ids grow in the order mails are written.
		/// </summary>
		public long NewMailID()
		{
			return Utility.BigTime(DateTime.UtcNow) + (++m_uMailCount);
		}

		/// <summary>
		/// The player of that character name, or null.
		/// </summary>
		public Player FindName(string pName)
		{
			foreach (Player player in Accounts.Values)
			{
				if (player.Name == pName)
					return player;
			}
			return null;
		}

		/// <summary>
		/// Reads the story, award and book tables from the shipped settings with the game's own
		/// loader, unless this process has loaded them already (the game in the same process does).
		/// </summary>
		public static void LoadMaidTables()
		{
			// A story row registers itself in lists that a second load would fill twice: the
			// battle tables, which hold the story table too, are loaded first by their own loader.
			Server.LoadBattleTables();
			if (_GAMEDATA_<uint, _STORYDATA_>.m_datas == null || _GAMEDATA_<uint, _AWARDDATA_>.m_datas == null)
			{
				bool story = _GAMEDATA_<uint, _STORYDATA_>.m_datas == null;
				bool award = _GAMEDATA_<uint, _AWARDDATA_>.m_datas == null;
				_GAMEDATA_.LoadDataFromXML2(name => (name == "story" && story) || (name == "award" && award) ? Setting(name) : null);
			}
			if (_GAMEDATA_<uint, _BOOKDATA_>.m_datas == null)
				_GAMEDATA_.LoadDataFromXML1(name => name == "book" ? Setting(name) : null);
		}

		private static XmlTextReader Setting(string name)
		{
			TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
			return asset == null ? null : new XmlTextReader(new StringReader(asset.text));
		}
	}

	public partial class Player
	{
		/// <summary>
		/// A new player has read the notices that were on the board when the server started.
		/// </summary>
		public Player()
		{
			Government = Store.StartNewsID;
		}

		/// <summary>
		/// The id of the newest mail on the player's own board that the player has read.
		/// </summary>
		public long MailReadID;

		/// <summary>
		/// The ids of the activity awards the player has taken.
		/// </summary>
		public List<uint> ActivityAwards = new List<uint>();

		/// <summary>
		/// The adventurer book by book id.
		/// </summary>
		public SortedDictionary<uint, M2C_DB_ADVENTURERBOOK_DATA> Book = new SortedDictionary<uint, M2C_DB_ADVENTURERBOOK_DATA>();

		/// <summary>
		/// The adventurer book as M2C_SelfData carries it.
		/// </summary>
		public M2C_DB_ADVENTURERBOOK_DATA[] BookData()
		{
			return new List<M2C_DB_ADVENTURERBOOK_DATA>(Book.Values).ToArray();
		}

		/// <summary>
		/// Mails from other players on the player's own board, newer than the last one read.
		/// </summary>
		public int UnreadMails()
		{
			int count = 0;
			foreach (M2C_DB_MAIL_DATA mail in Mails)
			{
				if (mail.pSender != Name && mail.lUniqID > MailReadID)
					count++;
			}
			return count;
		}

		/// <summary>
		/// The kind of the leader adventurer (the head shown beside the player's mails), 0 if none.
		/// </summary>
		public uint LeaderAdventurerID()
		{
			M2C_DB_ADVENTURER_DATA leader = Adventurers.Find(a => a.lUniqueID == Leader);
			return leader == null ? 0 : leader.uAdventurerID;
		}
	}
}
