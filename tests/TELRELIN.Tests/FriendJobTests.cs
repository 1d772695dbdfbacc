/*
 * Runs the friend tab's jobs for friends, search, requests, guilds, the guild board and rankings
 * against the harness's server. Each test first shapes the server's store inside InStore, where
 * another player's actions are applied directly. It then opens the friend window from the main
 * screen and calls its handlers by name. It waits for the screen text or GData.PlayerParams to
 * show the server's answer, and often checks the store again afterwards. Guild tests bracket their
 * work with Remember and Restore, so the shared player leaves them at its old level and crystals
 * and without a guild. One test checks PlayerParams alone, with no window.
 */
using System;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using GameServer;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The friend tab's jobs (J24–J30), each from the main screen through the friend window's own
    /// handlers to the server stand-in and back to the screen and GData.PlayerParams. What another
    /// player would have done is done on the server's store, as that player's requests would.
    /// </summary>
    public class FriendJobTests : IClassFixture<GameHarness>
    {
        /// <summary>
        /// The class's shared harness. State left by one test is seen by the next, which is why
        /// tests end with BackToMain and, for guild tests, Restore.
        /// </summary>
        readonly GameHarness m_Game;

        public FriendJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void FriendListShowsAFriendWhoseEnergyIsTakenAndGivenBeforeTheFriendIsRemoved()
        {
            string id = null;
            // The server makes the helper a friend on both sides, with its energy sent now. The
            // helper's invite id is the key the client files the friend under.
            InStore(store =>
            {
                GameServer.Player me = Me(store), helper = Other(store, "Helper");
                ClearFriends(store, me);
                m_Game.Server.MakeFriends(me, helper).lFriendSendTime = DateTime.Now.Ticks;
                id = helper.InviteId;
            });
            OpenFriendMenu(false, false);
            // Energy before the gift is taken, to check the 2 added, capped at the limit.
            long energy = GData.PlayerParams.GetEnergy();

            m_Game.Run("call FriendWndControll GoToFriendList");
            // The helper's row is awaited by name. ClickOn reaches the first row, which is the
            // helper's since ClearFriends left it the only friend.
            m_Game.WaitFor(() => Screen().Contains("/Friend(Clone)/m_FriendName label: Helper\n"));
            m_Game.Run("wait 0.5", "call FriendControll ClickOn");
            Assert.Contains("/FriendSendMsg label: Helper sent you 2 energy", Screen());

            m_Game.Run("call FriendMessageControll ReciveEnergy");
            // A receive time set on the client marks the gift as taken.
            m_Game.WaitFor(() => GData.PlayerParams.m_FriendList[id].lUserRecieveTime != 0);
            // The 2 energy is capped by the limit: with energy 10 and a limit of 50 the result is
            // 12, while 49 stops at 50.
            Assert.Equal(Math.Min(energy + 2, GData.PlayerParams.GetEnergyLimit()), GData.PlayerParams.GetEnergy());
            m_Game.Run("call FriendMessageControll SendEnergy");
            // Sending energy back shows only in the message text.
            m_Game.WaitFor(() => Screen().Contains("/FriendReciveMsg label: You sent energy to Helper today.\n"));

            m_Game.Run("call FriendMessageControll FriendInfo");
            m_Game.WaitFor(() => Screen().Contains("/m_FriendInformation/m_UserName label: Helper\n"));
            // The info page is closed, the row opened again, and the friend removed through the
            // delete prompt.
            m_Game.Run("call FriendWndControll FriendInformationEnd", "call FriendControll ClickOn",
                "call FriendMessageControll DelFriend", "call FriendMessageControll EnterDelFriend");
            m_Game.WaitFor(() => !GData.PlayerParams.m_FriendList.ContainsKey(id));
            // The server's side must be empty as well.
            InStore(store => Assert.Empty(Me(store).Friends));
            BackToMain();
        }

        [Fact]
        public void SearchFindsTheRivalByIdAndSendsAFriendRequest()
        {
            OpenFriendMenu(false, false);
            // The rival's invite id is typed into the search field. The row found shows its name
            // and level.
            m_Game.Run("call FriendWndControll GoToIDSearch", "wait 1",
                "type FriendWndControll m_SearchID " + Store.RivalInviteId,
                "call FriendWndControll FriendSearch");
            m_Game.WaitFor(() => Screen().Contains("/AddFriend(Clone)/m_NameLabel label: Rival\n"));
            Assert.Contains("/AddFriend(Clone)/m_Level label: LV.12\n", Screen());

            m_Game.Run("call AddFriendControll AddFriendApply");
            // Either tip passes: a request the rival already holds from this player gives the
            // waiting message instead of a new one.
            m_Game.WaitFor(() => Screen().Contains("/m_TipContent label: Your friend request was sent to Rival.\n")
                || Screen().Contains("/m_TipContent label: Your request is waiting for an answer.\n"));
            // The server's rival holds a pending request carrying this player's invite id.
            InStore(store => Assert.Contains(store.InvitePlayer(Store.RivalInviteId).CheckFriends, x => x.pInviteID == GData.PlayerParams.m_pInviteId));

            // The player's own id is refused before anything is sent.
            m_Game.Run("call FriendWndControll TipClose", "type FriendWndControll m_SearchID " + GData.PlayerParams.m_pInviteId,
                "call FriendWndControll FriendSearch");
            Assert.Contains("/m_TipContent label: This is your own ID.\n", Screen());
            m_Game.Run("call FriendWndControll TipClose", "call FriendWndControll LeaveIDSearch", "wait 1");
            BackToMain();
        }

        [Fact]
        public void AFriendRequestIsAgreedToAndTheCallerBecomesAFriend()
        {
            // The player is cleared of friends and pending requests, then the caller's request is
            // made on the server, so exactly one request reaches the client.
            InStore(store =>
            {
                GameServer.Player me = Me(store), caller = Other(store, "Caller");
                ClearFriends(store, me);
                me.CheckFriends.Clear();
                me.VisitorGreeted = true;
                m_Game.Server.FriendRequest(caller, me);
            });
            OpenFriendMenu(false, false);
            Assert.Single(GData.PlayerParams.m_CheckFriendList);

            m_Game.Run("call FriendWndControll GoToInviteCheck");
            m_Game.WaitFor(() => Screen().Contains("/InviteFriend(Clone)/m_CKName label: Caller\n"));
            // AgreeInvite on the only request empties the client's pending list and adds the
            // caller to its friends.
            m_Game.Run("wait 1", "call InviteCheckControll AgreeInvite");
            m_Game.WaitFor(() => GData.PlayerParams.m_CheckFriendList.Count == 0);
            Assert.Contains(GData.PlayerParams.m_FriendList.Values, x => x.pFriendName == "Caller");
            Assert.Contains("/m_FriendNumber2 label: Friends 1/", Screen());
            // The friendship is booked on the caller's side too.
            InStore(store => Assert.Contains(Other(store, "Caller").Friends, x => x.pFriendName == GameHarness.Name));
            m_Game.Run("call FriendWndControll LeaveInviteCheck", "wait 1");
            BackToMain();
        }

        [Fact]
        public void TheGuildListOpensASeekersPageWhereAnApplicationIsMadeAndWithdrawn()
        {
            // The player starts with no guild, and OpenFriendMenu(true, ...) turns on the guild
            // entry.
            InStore(store => store.ClearMember(Me(store)));
            OpenFriendMenu(true, false);

            m_Game.Run("call FriendWndControll GoToGuild");
            // The guild list shows Seekers, a guild the store already holds with Rival as master.
            m_Game.WaitFor(() => Screen().Contains("/Guild(Clone)/m_GuildName label: Seekers\n"));
            Assert.Contains("/Guild(Clone)/m_GuildMaster label: Master: Rival\n", Screen());
            m_Game.Run("wait 0.5", "call GuildBtnSet GuildTouch", "wait 1");
            Assert.Contains("/m_MyGuildName label: Seekers\n", Screen());

            // ApplyGuild toggles. The first press applies (guild id set, member type 0), and the
            // second withdraws (guild id back to 0).
            m_Game.Run("call MyGuildControl ApplyGuild");
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.lGuildID != 0);
            Assert.Equal(0, GData.PlayerParams.m_Member.cType);
            Assert.Contains("/m_MyGuildAddWord label: Cancel application\n", Screen());
            m_Game.Run("call MyGuildControl ApplyGuild");
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.lGuildID == 0);
            Assert.Contains("/m_MyGuildAddWord label: Apply to join\n", Screen());
            BackToMain();
        }

        [Fact]
        public void AGuildIsRefusedBelowLevelTenAndFoundedAtTen()
        {
            // Level and crystals are noted so that Restore can put them back at the end.
            Remember();
            InStore(store => store.ClearMember(Me(store)));
            OpenFriendMenu(true, false);
            m_Game.Run("call FriendWndControll GoToGuild");
            m_Game.WaitFor(() => Find<GuildWndControl>() != null && Find<GuildWndControl>().m_NowScene == GuildWndControl.Scene.MAIN);
            // The create form is filled in and sent while the player is below level 10; the
            // refusal comes before anything changes.
            m_Game.Run("wait 0.5", "call GuildWndControl MyGuildTouch",
                "type CreateGuildControl m_GuildName Testers", "call CreateGuildControl OnEnter");
            Assert.Contains("/m_ContentLabel label: You need level 10 to found a guild.\n", Screen());
            m_Game.Run("call CommonAskWnd EnterClick");

            // The player reaches level 10 with 20000 crystals; the server sends the new self data.
            InStore(store =>
            {
                // The new level and crystals are pushed to the client as self data.
                GameServer.Player me = Me(store);
                me.Level = 10;
                me.Crystal = 20000;
                m_Game.Server.PushToPlayer(me, Server.SelfData(me));
            });
            // The client must see level 10 before the form is sent again.
            m_Game.WaitFor(() => GData.PlayerParams.m_cLevel == 10);
            m_Game.Run("call CreateGuildControl OnEnter");
            // Member type 4 marks the founder. The balance drops from 20000 to 10000, so founding
            // took 10000 crystals.
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.cType == 4);
            Assert.Equal("Testers", GData.PlayerParams.m_Guild.pName);
            Assert.Equal(10000, GData.PlayerParams.GetCrystal());
            Assert.Contains("/m_ContentLabel label: The guild Testers was founded.\n", Screen());
            m_Game.Run("call CommonAskWnd EnterClick", "wait 1");
            Assert.Contains("/m_MyGuildMasterName label: " + GameHarness.Name + "\n", Screen());
            BackToMain();
            Restore();
        }

        [Fact]
        public void TheMasterTakesInAnApplicantGivesTitleAndRankRemovesHimDonatesAndDissolves()
        {
            Remember();
            long crystal = 0;
            InStore(store =>
            {
                // A fresh guild, Keepers, with 0 contribution. Helper joins with type 0 and shows
                // on the guild page as its one applicant.
                GameServer.Player me = NewGuild(store, "Keepers", 0);
                store.JoinGuild(Other(store, "Helper"), me.Member.lGuildID, 0);
                // The crystals are set and pushed to the client; the crystal donation is checked
                // against them.
                me.Crystal = crystal = 20000;
                m_Game.Server.PushToPlayer(me, Server.SelfData(me));
            });
            OpenMyGuild("Keepers");

            m_Game.Run("call MyGuildControl GetMember");
            // The member page counts as open when a member row is up and the control is in its
            // MEMBER scene.
            m_Game.WaitFor(() => Screen().Contains("/Member(Clone)/") && Find<MyGuildControl>().m_NowScene == MyGuildControl.Scene.MEMBER);
            Assert.Contains("/m_ApplyNumber label: 1\n", Screen());
            m_Game.Run("wait 1", "call MyGuildControl GetApply");
            m_Game.WaitFor(() => GData.PlayerParams.m_ApplyList.Count == 1 && Screen().Contains("/Apply(Clone)/"));
            // Agree on the only application makes Helper a member.
            m_Game.Run("call ApplyBtnSet Agree");
            m_Game.WaitFor(() => GData.PlayerParams.m_MemberList.Exists(x => x.pName == "Helper"));

            m_Game.Run("call MyGuildControl GetApply");
            m_Game.WaitFor(() => Rows<MemberBtnSet>().Length == 2);
            // Press reaches Helper's own row; a handler called by name would reach only the first
            // row.
            Press(Rows<MemberBtnSet>().First(x => x.m_MemberName.text == "Helper"), "MemberClick");
            // The manage panel sets the title Scout, then ForManager makes Helper member type 2.
            m_Game.Run("call MemberMessage ManageOpen", "type MemberMessage m_ManagTitle Scout", "call MemberMessage EditTitle");
            m_Game.WaitFor(() => GData.PlayerParams.m_MemberList.Exists(x => x.pName == "Helper" && x.pTitle == "Scout"));
            m_Game.Run("call MemberMessage ForManager");
            m_Game.WaitFor(() => GData.PlayerParams.m_MemberList.Exists(x => x.pName == "Helper" && x.cType == 2));
            // Removal goes through the prompt, after which the server's Helper has no guild.
            m_Game.Run("call MemberMessage DelMember", "call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => !GData.PlayerParams.m_MemberList.Exists(x => x.pName == "Helper"));
            InStore(store => Assert.Equal(0, Other(store, "Helper").Member.lGuildID));

            // A crystal donation of 2000 crystals gives 5 contribution.
            m_Game.Run("call MyGuildControl MemberLeave", "wait 1", "call MyGuildControl ContributionOpen",
                "call ContributionControl SetCrystalContribution", "call MyGuildControl SendContribution");
            m_Game.WaitFor(() => GData.PlayerParams.m_Guild.uContribution == 5);
            Assert.Equal(crystal - 2000, GData.PlayerParams.GetCrystal());
            // A point donation is paid in points alone, with no crystals left.
            InStore(store =>
            {
                // Crystals 0 and points 10000 are pushed, so the point donation has no crystals to
                // draw on.
                GameServer.Player me = Me(store);
                me.Crystal = 0;
                me.Points = me.TotalPoints = 10000;
                m_Game.Server.PushToPlayer(me, Server.SelfData(me));
            });
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == 0 && GData.PlayerParams.GetPoint() == 10000);
            m_Game.Run("call ContributionControl SetPointContribution", "call MyGuildControl SendContribution");
            // The point donation adds 20, taking contribution from 5 to 25.
            m_Game.WaitFor(() => GData.PlayerParams.m_Guild.uContribution == 25);
            m_Game.Run("call MyGuildControl ContributionClose", "call MyGuildControl GuildLevelUp");
            // At 25 contribution the level-up is refused with the message that more is needed.
            Assert.Contains("/m_ContentLabel label: The guild needs more contribution to level up.\n", Screen());

            // The master leaving dissolves the guild, so the store no longer has Keepers.
            m_Game.Run("call CommonAskWnd EnterClick", "call MyGuildControl LeaveGuild", "call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.lGuildID == 0);
            InStore(store => Assert.DoesNotContain(store.Guilds, x => x.pName == "Keepers"));
            BackToMain();
            Restore();
        }

        [Fact]
        public void TheMasterLevelsTheGuildUpHandsItOverAndLeaves()
        {
            Remember();
            InStore(store =>
            {
                // Rangers starts with 2100 contribution, which the level-up to 2 below accepts.
                GameServer.Player me = NewGuild(store, "Rangers", 2100);
                store.JoinGuild(Other(store, "Helper"), me.Member.lGuildID, 1);
                // Helper joins as member type 1, last seen five minutes ago, as its info page
                // shows later.
                Other(store, "Helper").LoginTime = DateTime.Now.AddMinutes(-5);
            });
            OpenMyGuild("Rangers");

            m_Game.Run("call MyGuildControl GuildLevelUp");
            m_Game.WaitFor(() => GData.PlayerParams.m_Guild.cLevel == 2);
            Assert.Contains("/m_MyGuildLevel label: Lv.2\n", Screen());

            m_Game.Run("call MyGuildControl GetMember");
            m_Game.WaitFor(() => Rows<MemberBtnSet>().Length == 2);
            m_Game.Run("wait 1");
            Press(Rows<MemberBtnSet>().First(x => x.m_MemberName.text == "Helper"), "MemberClick");
            // MasterChange hands the guild to Helper, and the player drops to member type 3.
            m_Game.Run("call MemberMessage ManageOpen", "call MemberMessage MasterChange", "call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.cType == 3);
            Assert.Equal("Helper", GData.PlayerParams.m_Guild.pMasterName);
            Assert.Contains("/m_MemberMsgLoginTime label: Last seen 5 minutes ago\n", Screen());

            // The player, no longer master, leaves. The guild stays with Helper as its single
            // member.
            m_Game.Run("call MemberMessage ManageClose", "call MyGuildControl CloseMemberMsg", "call MyGuildControl MemberLeave", "wait 1",
                "call MyGuildControl LeaveGuild", "call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.lGuildID == 0);
            InStore(store => Assert.Equal(1u, store.Guilds.Find(x => x.pName == "Rangers").uMemberNumber));
            BackToMain();
            Restore();
        }

        [Fact]
        public void TheGuildBoardShowsAPostThatIsReadAnsweredAndDeletedAndTakesANewOne()
        {
            Remember();
            InStore(store =>
            {
                // Helper posts Welcome on the new guild's board before the player opens it.
                GameServer.Player me = NewGuild(store, "Scribes", 0), helper = Other(store, "Helper");
                store.JoinGuild(helper, me.Member.lGuildID, 1);
                store.Post(helper, me.Member.lGuildID, 0, "Welcome", "Hello all");
            });
            OpenMyGuild("Scribes");

            m_Game.Run("call MyGuildControl GetChat");
            m_Game.WaitFor(() => Screen().Contains("/m_ChatSetTitle label: Welcome\n"));
            // Opening the board sets the member's read mark (lRead) on the client.
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.lRead != 0);
            m_Game.Run("wait 1", "call ChatSet BtnClick");
            m_Game.WaitFor(() => Screen().Contains("/ChatReply(Clone)/m_Content label: Hello all\n"));
            // The key of the first post, used to follow its replies.
            long post = GData.PlayerParams.m_GuildMsgList.Keys[0];

            m_Game.Run("type GuildChat m_ReplyLabel Thanks", "call GuildChat ReplyPost");
            // The reply makes two messages under the post.
            m_Game.WaitFor(() => GData.PlayerParams.m_GuildMsgList[post].Count == 2);
            Assert.Contains("/ChatReply(Clone)/m_Content label: Thanks\n", Screen());
            m_Game.Run("call GuildChat DelPost", "call CommonAskWnd EnterClick");
            // Deleting the post empties the client's board.
            m_Game.WaitFor(() => GData.PlayerParams.m_GuildMsgList.Count == 0);

            // A new post is typed and sent. Afterwards the store's board for this guild holds just
            // that one post.
            m_Game.Run("wait 1", "call GuildChat NewChat", "type GuildChat m_NewChatTitle Plans",
                "type GuildChat m_NewChatContent Ruins at dawn", "call GuildChat SendNewChat");
            m_Game.WaitFor(() => Screen().Contains("/m_ChatSetTitle label: Plans\n"));
            InStore(store => Assert.Single(store.GuildBoards[GData.PlayerParams.m_Guild.lUniqueID]));
            m_Game.Run("call GuildChat Back", "wait 1");
            BackToMain();
            Restore();
        }

        [Fact]
        public void RankingsListPlayersByLevelAndGuilds()
        {
            // The rank entry is turned on and the guild entry off.
            OpenFriendMenu(false, true);
            m_Game.Run("call FriendWndControll GoToRank");
            m_Game.WaitFor(() => Screen().Contains("/m_RankTitleName label: Player ranking\n"));
            string screen = Screen();
            Assert.Contains("/m_RankSetName label: Rival\n", screen);
            // Rival is listed above Visitor in the player ranking.
            Assert.True(screen.IndexOf("m_RankSetName label: Rival\n") < screen.IndexOf("m_RankSetName label: Visitor\n"));
            Assert.Contains(GData.PlayerParams.m_RankPersons, x => x.pName == GameHarness.Name);
            // The first row's detail and its friend info open Rival's profile. Two TouchBacks
            // return to the ranking.
            m_Game.Run("wait 0.5", "call RankSet DetailTouch", "call PersonDetail FriendInfo");
            m_Game.WaitFor(() => Screen().Contains("/m_PersonInformation/m_UserName label: Rival\n"));
            m_Game.Run("call RankWndControl TouchBack", "wait 0.5", "call RankWndControl TouchBack", "wait 0.5");

            m_Game.Run("call RankWndControl GuildLevel");
            m_Game.WaitFor(() => Screen().Contains("/m_RankTitleName label: Guild ranking\n"));
            Assert.Contains("/m_RankSetName label: Seekers\n", Screen());

            // The arena's records and the forts' scores, as the arena and territory battles keep them.
            InStore(store =>
            {
                // Visitor gets score 900 and 3 wins, the player 800 and 7, and Seekers 3000
                // territory points. So score order puts Visitor first, win order puts the player
                // first, and territory order puts Seekers first.
                GameServer.Player visitor = Other(store, "Visitor");
                visitor.PVP.uScore = 900;
                visitor.PVP.uWin = 3;
                Me(store).PVP.uScore = 800;
                Me(store).PVP.uWin = 7;
                store.TerritoryOf(1).Scores[store.Guilds.First(g => g.pName == Store.SeekersName).lUniqueID] = 3000;
            });
            m_Game.Run("wait 0.5", "call RankWndControl PVPScore");
            m_Game.WaitFor(() => Screen().Contains("/m_RankSetInfo label: 900\n"));
            // By score, Visitor (900) comes before the player (800), and the first row's wins cell
            // shows Visitor's 3.
            Assert.Equal(new[] { "Visitor", GameHarness.Name }, GData.PlayerParams.m_RankPVPs.Take(2).Select(x => x.pName));
            Assert.Contains("/m_RankSetLevel label: 3\n", Screen());
            // Each header names the figure of its cell: wins over m_RankSetLevel, the score over m_RankSetInfo.
            Assert.Contains("/m_RankLevel label: Wins\n", Screen());
            Assert.Contains("/m_RankInfo label: Score\n", Screen());
            // A record's detail opens on a tap and closes with Back.
            m_Game.Run("wait 0.5", "call RankSet DetailTouch");
            Assert.Equal(RankWndControl.Scene.PVPDETAIL, Find<RankWndControl>().m_NowScene);
            m_Game.Run("call RankWndControl TouchBack", "wait 0.5");
            Assert.Equal(RankWndControl.Scene.MAIN, Find<RankWndControl>().m_NowScene);
            // Back also removes the person detail.
            Assert.Null(Find<PersonDetail>());
            m_Game.Run("wait 0.5", "call RankWndControl PVPWins");
            // By wins, the player (7) comes first.
            m_Game.WaitFor(() => GData.PlayerParams.m_RankPVPs[0].pName == GameHarness.Name && GData.PlayerParams.m_RankPVPs[0].uWin == 7);
            m_Game.Run("wait 0.5", "call RankWndControl GuildTerritory");
            m_Game.WaitFor(() => Screen().Contains("/m_RankSetInfo label: 3000\n"));
            Assert.Contains("/m_RankInfo label: Territory\n", Screen());
            Assert.Equal(Store.SeekersName, GData.PlayerParams.m_RankGuilds[0].pName);
            m_Game.Run("call RankWndControl TouchBack", "wait 1");
            BackToMain();
        }

        /// <summary>
        /// The rule the friend card rests on: the server sends each energy time as its age in ticks
        /// and PlayerParams keeps it as a date; 0 stays "never".
        /// </summary>
        [Fact]
        public void FriendTimesArriveAsAgesAndAreKeptAsDates()
        {
            // A bare PlayerParams is fed one friend whose send time is an age of five minutes.
            TELRELIN.Data.PlayerParams player = new TELRELIN.Data.PlayerParams();
            M2C_DB_FRIEND_DATA friend = new M2C_DB_FRIEND_DATA();
            friend.pFriendID = "42";
            friend.Leader = new M2C_DB_ADVENTURER_DATA();
            friend.lFriendSendTime = TimeSpan.FromMinutes(5).Ticks;

            player.GetFriend(new[] { friend });

            // The age is stored as a date five minutes ago; the range allows a tenth of a minute
            // either way for run time.
            TimeSpan age = DateTime.Now - new DateTime(player.m_FriendList["42"].lFriendSendTime);
            Assert.InRange(age.TotalMinutes, 4.9, 5.1);
            // lUserSendTime was 0 in the data and must stay 0.
            Assert.Equal(0, player.m_FriendList["42"].lUserSendTime);
        }

        // ---------------------------------------------------------------------------------------

        void InStore(Action<Store> action)
        {
            // Runs the action on the server's store through the server's own InStore call.
            m_Game.Server.InStore(() => action(m_Game.Server.Store));
        }

        static GameServer.Player Me(Store store)
        {
            // First throws if no account has the harness's name.
            return store.Accounts.Values.First(p => p.Name == GameHarness.Name);
        }

        /// <summary>
        /// A player of that name, created as C2A_CreateCharacter creates one if there is none.
        /// </summary>
        static GameServer.Player Other(Store store, string name)
        {
            // Looked up by name, so repeated calls return the same player once it exists.
            return store.Accounts.Values.FirstOrDefault(p => p.Name == name)
                ?? store.CreatePlayer(string.Empty, name, 2, 1001, string.Empty);
        }

        /// <summary>
        /// Ends every friendship of the player on both sides, as C2M_DelFriend does.
        /// </summary>
        static void ClearFriends(Store store, GameServer.Player player)
        {
            // Removes the player from each account's friend list by invite id, then empties the
            // player's own list.
            foreach (GameServer.Player other in store.Accounts.Values)
                other.Friends.RemoveAll(x => x.pFriendID == player.InviteId);
            player.Friends.Clear();
        }

        /// <summary>
        /// Saved by Remember and put back by Restore.
        /// </summary>
        byte m_Level;
        long m_Crystal;

        /// <summary>
        /// Notes the player's level and crystals, which the guild jobs change.
        /// </summary>
        void Remember()
        {
            InStore(store => { m_Level = Me(store).Level; m_Crystal = Me(store).Crystal; });
        }

        /// <summary>
        /// Leaves the other jobs a player without a guild, at the noted level and crystals: the
        /// server dissolves or leaves the guild and sends the new self data and membership.
        /// </summary>
        void Restore()
        {
            // A guild the player founded (type 4) is dissolved; any other membership is only
            // cleared.
            InStore(store =>
            {
                GameServer.Player me = Me(store);
                M2C_DB_GUILD_DATA guild = store.FindGuild(me.Member.lGuildID);
                if (guild != null && me.Member.cType == 4)
                    store.DissolveGuild(guild);
                store.ClearMember(me);
                me.Level = m_Level;
                me.Crystal = m_Crystal;
                // Both the self data and the membership are pushed, so the client sees the old
                // level and no guild; the wait below holds until it does.
                m_Game.Server.PushToPlayer(me, Server.SelfData(me));
                m_Game.Server.PushToPlayer(me, new M2C_SelfMember() { Member = me.Member });
            });
            m_Game.WaitFor(() => GData.PlayerParams.m_cLevel == m_Level && GData.PlayerParams.m_Member.lGuildID == 0);
        }

        /// <summary>
        /// The player, level 10, founds a new guild of that name with that contribution, as
        /// C2M_CreateGuild does, after leaving or dissolving any guild of his.
        /// </summary>
        static GameServer.Player NewGuild(Store store, string name, uint contribution)
        {
            // An old guild founded by the player is dissolved first, as Restore does.
            GameServer.Player me = Me(store);
            M2C_DB_GUILD_DATA old = store.FindGuild(me.Member.lGuildID);
            if (old != null && me.Member.cType == 4)
                store.DissolveGuild(old);
            store.ClearMember(me);
            // Helper is made if missing, then freed from any guild, so each guild test can add it
            // afresh.
            Other(store, "Helper");
            store.ClearMember(Other(store, "Helper"));
            // Level 10 is set before the guild is made with the given contribution.
            me.Level = 10;
            store.CreateGuild(me, name, "A test guild.", 2).uContribution = contribution;
            return me;
        }

        /// <summary>
        /// The guild menu entry opens the player's own guild page.
        /// </summary>
        void OpenMyGuild(string name)
        {
            // The guild entry is turned on, and the player's own page is awaited by its guild
            // name.
            OpenFriendMenu(true, false);
            m_Game.Run("call FriendWndControll GoToGuild");
            m_Game.WaitFor(() => Find<MyGuildControl>() != null && Screen().Contains("/m_MyGuildName label: " + name + "\n"));
            m_Game.Run("wait 1");
        }

        T[] Rows<T>() where T : MonoBehaviour
        {
            // Unlike Find, this keeps only components active in the hierarchy, so hidden rows are
            // left out.
            return PlayerLoop.RootObjects().SelectMany(r => r.GetComponentsInChildren<T>()).Where(x => x.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// What the button of one row does (the Player's call reaches only the first row).
        /// </summary>
        void Press(MonoBehaviour row, string method)
        {
            // Calls the handler by reflection, private ones included. A missing name makes
            // GetMethod return null and Invoke throw. Half a second is then left for the result.
            row.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(row, null);
            m_Game.Run("wait 0.5");
        }

        /// <summary>
        /// The friend window on its menu, opened from the maid window with the guild and rank
        /// entries as the command line would set them.
        /// </summary>
        FriendWndControll OpenFriendMenu(bool guild, bool rank)
        {
            // These flags decide which entries the menu shows.
            m_Game.Host.Main.m_bOpenGuild = guild;
            m_Game.Host.Main.m_bOpenRank = rank;
            // The maid window opens the news by itself while a notice is unread; it is closed first.
            if (GData.PlayerParams.m_lgovernment < GData.PlayerParams.GetGovernmentMaxID() || Find<NewsControl>() != null)
            {
                // Waits for the news window's message scene, then backs out of it twice.
                m_Game.WaitFor(() => Find<NewsControl>() != null && Find<NewsControl>().m_NowScene == NewsControl.Scene.NEWSMESSAGE);
                m_Game.Run("wait 0.3", "call NewsControl TouchBack", "call NewsControl TouchBack", "wait 1");
            }
            m_Game.Run("call MainScreenControll FriendOnClick");
            m_Game.WaitFor(() => Find<FriendWndControll>() != null && Find<FriendWndControll>().m_NowScene == FriendWndControll.Scene.MAINMENU);
            m_Game.Run("wait 1");
            return Find<FriendWndControll>();
        }

        /// <summary>
        /// Back to the main screen's maid window, as the maid tab does.
        /// </summary>
        void BackToMain()
        {
            m_Game.Run("call MainScreenControll MaidOnClick");
            m_Game.WaitFor(() => Find<FriendWndControll>() == null && Find<MaidWndControll>() != null);
            // The entry flags are reset, so each test sets its own.
            m_Game.Host.Main.m_bOpenGuild = false;
            m_Game.Host.Main.m_bOpenRank = false;
            m_Game.Run("wait 1");
        }

        string Screen()
        {
            return m_Game.Host.Screen();
        }

        static T Find<T>() where T : MonoBehaviour
        {
            // Goes through the Player host's FindActive, unlike ExploreJobTests' own search over
            // root objects.
            return global::Player.Host.FindActive<T>();
        }
    }
}
