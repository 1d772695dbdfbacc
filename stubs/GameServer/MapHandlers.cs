// Stand-in for the game's map server: map login, the player's own data and the requests the main screen sends on start.
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Server
	{
		private void RegisterMapHandlers()
		{
			On<C2M_MapLogin>(C2M_MapLogin);
			On<C2M_RequestSelfData>(C2M_RequestSelfData);
			On<C2M_GetActivity>(C2M_GetActivity);
			On<C2M_GetSwitch>(C2M_GetSwitch);
			On<C2M_GetStory>(C2M_GetStory);
			On<C2M_GetAward>(C2M_GetAward);
			On<C2M_GetGovernment>((session, request) => SendGovernment(session));
			On<C2M_Government>(C2M_Government);
			On<C2M_SelfMember>(C2M_SelfMember);
		}

		/// <summary>
		/// A login id from A2C_EntryWorld binds this connection to its player, who is seen now.
		/// </summary>
		private void C2M_MapLogin(Session session, C2M_MapLogin request)
		{
			Player player;
			M2C_MapLogin reply = new M2C_MapLogin();
			reply.is_succeeded = Store.Logins.TryGetValue(request.login_id, out player);
			if (reply.is_succeeded)
			{
				session.Player = player;
				player.LoginTime = DateTime.Now;
			}
			session.Send(reply);
		}

		/// <summary>
		/// M2C_SelfData, then the player's adventurers in M2C_UpdateAdventurerList, since
		/// PlayerParams.LoadSelfData does not read them from M2C_SelfData.
		/// </summary>
		private void C2M_RequestSelfData(Session session, C2M_RequestSelfData request)
		{
			Player player = session.Player;
			if (player == null)
				return;
			session.Send(SelfData(player));

			M2C_UpdateAdventurerList adventurers = new M2C_UpdateAdventurerList();
			adventurers.adventurerData = player.Adventurers.ToArray();
			session.Send(adventurers);
		}

		/// <summary>
		/// The whole player as M2C_SelfData. Lists the store does not keep go out empty.
		/// </summary>
		public static M2C_SelfData SelfData(Player player)
		{
			M2C_SelfData data = new M2C_SelfData();
			data.login_id = player.LoginID;
			data.pName = player.Name;
			data.cLevel = player.Level;
			data.lExp = player.Exp;
			data.uFlag = player.Flag;
			data.cServant = player.Servant;
			data.wServantFeeling = player.ServantFeeling;
			data.lPoints = player.Points;
			data.lFreePoints = player.FreePoints;
			data.lCrystal = player.Crystal;
			data.lReputation = player.Reputation;
			data.pMap = player.MapString();
			data.ResourcesData = new M2C_Resources();
			data.ResourcesData.Energy = player.EnergySeconds();
			data.QuestData = new DB_QUEST_DATA[0];
			data.ItemData = player.Items.ToArray();
			data.MallData = new M2C_DB_MALL_DATA[0];
			data.pMessage = player.Message;
			data.AcheivementData = new DB_ACHEIVEMENT_DATA();
			data.pFormation = string.Empty;
			data.EvaluationData = new M2C_DB_EVALUATION_DATA[0];
			data.lgovernment = player.Government;
			data.pInviteId = player.InviteId;
			data.lFriendNumber = player.Friends.Count;
			data.nAdventurerLimit = player.AdventurerLimit;
			data.nItemLimit = player.ItemLimit;
			data.lLeader = player.Leader;
			data.cNewMail = player.NewMail;
			data.uInviteNumber = player.InviteNumber;
			data.pToken = player.Token;
			data.FriendList = player.Friends.ToArray();
			data.CheckCFriendList = new M2C_DB_CHECKFRIEND_DATA[0];
			data.AdventurerList = player.Adventurers.ToArray();
			data.ActivityLogData = player.ActivityLog.ToArray();
			data.AdventurerBook = BookUpdate(player).dbBookData;
			data.PVPInfoData = player.PVP;
			data.PVPBattleLogData = player.PVPLog.ToArray();
			data.cGoExploreTimes = player.ExploreRuns;
			data.lGoExploreTimesDate = player.ExploreRunDate.Ticks;
			data.uBuyExploreTimes = player.ExploreBuys;
			data.lBuyExploreTimesDate = player.ExploreBuyDate.Ticks;
			data.lTotalPoints = player.TotalPoints;
			data.lTotalFreePoints = player.TotalFreePoints;
			data.uBuyEnergyTimes = player.BuyEnergyTimes;
			data.lBuyEnergyTimesDate = player.BuyEnergyDate;
			data.uPointOneDraw = player.PointOneDraw;
			data.lPointOneDrawDate = player.PointOneDrawDate;
			data.uPointTenDraw = player.PointTenDraw;
			data.lPointTenDrawDate = player.PointTenDrawDate;
			data.uReputationOneDraw = player.ReputationOneDraw;
			data.lReputationOneDrawDate = player.ReputationOneDrawDate;
			data.uReputationTenDraw = player.ReputationTenDraw;
			data.lReputationTenDrawDate = player.ReputationTenDrawDate;
			return data;
		}

		/// <summary>
		/// The running events, each with its time left (lOpendiff, in ticks) as it is now.
		/// </summary>
		private void C2M_GetActivity(Session session, C2M_GetActivity request)
		{
			M2C_GetActivity reply = new M2C_GetActivity();
			reply.uDegree = request.uDegree;
			long now = DateTime.Now.Ticks;
			foreach (DB_ACTIVITY_DATA data in Store.Activities)
				data.lOpendiff = data.lEndTime - now;
			reply.activityData = Store.Activities.ToArray();
			reply.uTimeDiffMinute = Store.NotifyMinutes();
			session.Send(reply);
		}

		/// <summary>
		/// Every feature switch is on.
		/// </summary>
		private void C2M_GetSwitch(Session session, C2M_GetSwitch request)
		{
			M2C_GetSwitch reply = new M2C_GetSwitch();
			reply.cIOSVitemSwitch = 1;
			reply.cTeamBossSwitch = 1;
			reply.cExploreSwitch = 1;
			reply.cPVPSwitch = 1;
			reply.cItemSwitch = 1;
			reply.lAwardResetTime = Store.AwardResetTime.Ticks;
			session.Send(reply);
		}

		private void C2M_GetStory(Session session, C2M_GetStory request)
		{
			M2C_GetStory reply = new M2C_GetStory();
			reply.Story = session.Player.Stories.ToArray();
			session.Send(reply);
		}

		private void C2M_GetAward(Session session, C2M_GetAward request)
		{
			M2C_GetAward reply = new M2C_GetAward();
			reply.Award = session.Player.Awards.ToArray();
			reply.ActivityAward = Store.ActivityAwards(session.Player).ToArray();
			reply.uInviteNumber = session.Player.InviteNumber;
			session.Send(reply);
		}

		/// <summary>
		/// The news list, for C2M_GetGovernment (main screen) and C2M_Government (maid window).
		/// </summary>
		private void SendGovernment(Session session)
		{
			M2C_Government reply = new M2C_Government();
			reply.governmentlist = Store.News.ToArray();
			session.Send(reply);
		}

		/// <summary>
		/// The maid window asks for the news when it is made; the unread mail count goes with them
		/// (M2C_ReadMail), so the window's badge shows mail that came while it did not exist.
		/// </summary>
		private void C2M_Government(Session session, C2M_Government request)
		{
			SendGovernment(session);
			M2C_ReadMail count = new M2C_ReadMail();
			count.nCount = (short)session.Player.UnreadMails();
			session.Send(count);
		}

		private void C2M_SelfMember(Session session, C2M_SelfMember request)
		{
			M2C_SelfMember reply = new M2C_SelfMember();
			reply.Member = session.Player.Member;
			session.Send(reply);
		}
	}
}
