/*
 * Drives the vestiges window's explore, arena, territory and team boss jobs from start to end.
 * Each test first seeds the server's store with what the job needs, such as an adventurer, a
 * rival, a guild or a boss budget. It then steers the client through its windows by posting
 * handler calls and waits to the harness. Finally it checks screen text captured by "show" and
 * GData.PlayerParams against the server's own records. Shared helpers find live components by
 * type, read private fields by reflection, walk to a degree of the vestiges menu and back, and
 * answer prompts, battle ends and award screens. One harness serves the whole class, so every test
 * ends back on the maid window, and several remove what they seeded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The vestiges window's switched jobs, driven from the main screen through the windows' own
    /// handlers: explore (J34), the PvP arena (J35), the guild territory battle (J36) and the team
    /// boss (J37). What a job needs (a free adventurer, a guild) is put in the server's store first.
    /// </summary>
    public class ExploreJobTests : IClassFixture<GameHarness>
    {
        /// <summary>
        /// One harness per class, handed to every test by xUnit's class fixture. The client, the
        /// server store and the open windows carry over from one test to the next, so each test
        /// here ends with Leave to hand the next one the maid window.
        /// </summary>
        readonly GameHarness m_Game;

        /// <summary>
        /// xUnit builds the class anew for each test and passes the same fixture instance every
        /// time.
        /// </summary>
        public ExploreJobTests(GameHarness game)
        {
            m_Game = game;
        }

        /// <summary>
        /// Collects every T under each root object that PlayerLoop reports, root by root, in the
        /// order GetComponentsInChildren returns them within each root. An empty array means no
        /// such component is up.
        /// </summary>
        static T[] FindAll<T>() where T : MonoBehaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject root in PlayerLoop.RootObjects())
                found.AddRange(root.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Returns the first match of FindAll, or null. The tests poll on null and non-null to tell
        /// whether a window has opened or closed.
        /// </summary>
        static T Find<T>() where T : MonoBehaviour
        {
            T[] found = FindAll<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Reads an instance field by name, private ones included, through reflection. If the type
        /// does not declare that name, GetField returns null and the GetValue call throws, so the
        /// test fails at once. It is used to reach BattleWnd's prompt and the rows' adventurer
        /// data.
        /// </summary>
        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Returns the server's record of the logged-in player, looked up by the account name the
        /// client keeps in PlayerPrefs. Tests compare it with the client's GData copy to see that
        /// both sides booked the same change.
        /// </summary>
        GameServer.Player Self()
        {
            return m_Game.Server.Store.Accounts[PlayerPrefs.GetString("Account")];
        }

        /// <summary>From the main screen to the vestiges window's degree menu, then the row of that degree.</summary>
        void OpenDegree(uint uDegree)
        {
            // Any tutorial is skipped first so it cannot hold the screen. When the skip call
            // answers with no text, the common prompt's yes is pressed too.
            if (m_Game.Host.Execute("call TutorialWnd SkipTutorial") == string.Empty)
                m_Game.Run("call CommonAskWnd EnterClick");
            // The tab button is pressed again while the window before it is still sliding in.
            for (int i = 0; i < 5 && Find<VestigesWndControll>() == null; i++)
                m_Game.Run("wait 1", "call MainScreenControll VestigesOnClick", "wait 1");
            // Both the window and its MAINMENU scene are awaited, because the degree rows searched
            // below belong to that menu. A further second then passes before they are searched.
            m_Game.WaitFor(() => Find<VestigesWndControll>() != null && Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.MAINMENU);
            m_Game.Run("wait 1");
            // The row is chosen by its m_Degree (38 opens explore and 36 the arena in the tests
            // below), and GoToMap is sent to it by name. With no row of that degree, Array.Find
            // returns null and the SendMessage call throws.
            Array.Find(FindAll<VestigesMenuControll>(), m => m.m_Degree == uDegree).SendMessage("GoToMap");
        }

        /// <summary>Back to the maid window on the main screen.</summary>
        void Leave()
        {
            // Pressing the maid tab leaves whatever window is open. The wait on MaidWndControll is
            // what lets the next OpenDegree start from the main screen.
            m_Game.Run("call MainScreenControll MaidOnClick");
            m_Game.WaitFor(() => Find<MaidWndControll>() != null);
        }

        /// <summary>The open prompt's yes button, once a prompt is up.</summary>
        void Yes()
        {
            // Waits for the prompt first, so the yes is not sent before a CommonAskWnd exists.
            m_Game.WaitFor(() => Find<CommonAskWnd>() != null);
            m_Game.Run("call CommonAskWnd EnterClick");
        }

        /// <summary>The battle's quit prompt, then the award screen skipped to its end.</summary>
        void QuitBattle()
        {
            // The battle logic (m_BattleAI) must be set before LeaveBattle is called, so the quit
            // starts from a running fight.
            m_Game.WaitFor(() => Find<BattleWnd>() != null && Find<BattleWnd>().m_BattleAI != null);
            m_Game.Run("wait 1", "call BattleWnd LeaveBattle");
            ((CommonAskWnd)Field(Find<BattleWnd>(), "m_AskWnd")).SendMessage("EnterClick");
            // The prompt field is read again for the second press. That press therefore reaches
            // whichever prompt BattleWnd holds after the first press and the one-second wait.
            m_Game.Run("wait 1");
            ((CommonAskWnd)Field(Find<BattleWnd>(), "m_AskWnd")).SendMessage("EnterClick");
            // Returns only once the battle window is gone and the award screen is up; TakeAward
            // goes on from that point.
            m_Game.WaitFor(() => Find<BattleWnd>() == null && Find<AwardDrawControll>() != null);
        }

        /// <summary>The award screen skipped to its end and closed.</summary>
        string TakeAward()
        {
            // The award's text is captured after skip and returned for the caller's checks; the
            // steps below only close the screen.
            string award = m_Game.Run("wait 1", "call AwardDrawControll skip", "wait 1", "show");
            m_Game.Run("call AwardDrawControll IsFriend", "wait 1");
            // If the award screen is still up after IsFriend and the vestiges window is still in
            // its AWARD scene, NoInvite is pressed as well.
            if (Find<AwardDrawControll>() != null && Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.AWARD)
                m_Game.Run("call AwardDrawControll NoInvite", "wait 1");
            // Returns only once the vestiges window has left its AWARD scene, whichever of the two
            // presses ended it.
            m_Game.WaitFor(() => Find<VestigesWndControll>().m_NowScene != VestigesWndControll.Scene.AWARD);
            return award;
        }

        [Fact]
        public void J34_ExploreSendsAnAdventurerAndCollectsItsAward()
        {
            // Filled inside the ChangePlayer callback, so the new adventurer's id is known to
            // every check that follows.
            M2C_DB_ADVENTURER_DATA scout = null;
            // 100 points bought in all make the player VIP 1: explore awards x1.05.
            m_Game.Server.ChangePlayer(GameHarness.Name, p => { scout = m_Game.Server.Store.NewAdventurer(p, 1003); p.Points += 10; p.TotalPoints = 100; });
            // The server's change reaches the client later, so the test polls until the adventurer
            // is in the client's list.
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList.ContainsKey(scout.lUniqueID));

            OpenDegree(38);
            m_Game.WaitFor(() => Find<AdventurerExplore>() != null);
            // A tutorial picture, when shown, is closed so it does not sit over the explore rows.
            if (Find<TutoriaPic>() != null)
                m_Game.Run("call TutoriaPic onClose");
            // ExploreClick goes to the first explore row. It opens the choice window
            // (ExploreExpend) with its adventurer cards, which the next line waits for.
            m_Game.Run("call AdventurerExplore ExploreClick");
            m_Game.WaitFor(() => Find<ExploreExpend>() != null && Find<AdventurerSet>() != null);
            // What the Player's `call AdventurerSet BtnClick` reaches: a card of the list, not the award window's blank one.
            Assert.NotNull(global::Player.Host.FindActive<AdventurerSet>().m_ExploreExpend);
            // The scout's own card is pressed directly. It is matched by the id in its private
            // m_AdventurerData, among the cards that belong to the choice (m_ExploreExpend set),
            // since other adventurers may have cards too.
            Array.Find(FindAll<AdventurerSet>(), a => a.m_ExploreExpend != null && Field(a, "m_AdventurerData") is M2C_DB_ADVENTURER_DATA data && data.lUniqueID == scout.lUniqueID).SendMessage("BtnClick");
            // The choice's text is captured half a second after the card is pressed. MsgSelect and
            // the prompt's yes then send the run.
            string choice = m_Game.Run("wait 0.5", "show");
            m_Game.Run("call ExploreExpend MsgSelect", "call CommonAskWnd EnterClick");
            // uExplore of 1 on the client, together with a closed choice window, marks the run as
            // sent. Collecting a finished run later brings uExplore back to 0.
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[scout.lUniqueID].uExplore == 1 && Find<ExploreExpend>() == null);
            string rows = m_Game.Run("wait 1", "show");

            Assert.Contains("/m_Target label: Green Woods\n", choice);
            Assert.Contains("/m_Time label: 1h\n", choice);
            Assert.Contains("/m_ExploreName label: Green Woods\n", rows);
            Assert.Contains("/m_Time label: 1h0m\n", rows);
            // One run is counted for today; the buy-back below returns the count to 0.
            Assert.Equal(1, GData.PlayerParams.m_cGoExploreTimes);

            // The run used today is bought back for points (10 for the first buy of the day).
            long points = GData.PlayerParams.GetPoint();
            // The balance is read just before the buy, so the 10-point cost shows as exactly
            // points - 10 on the wait below.
            m_Game.Run("call VestigesWndControll clickExploreResume");
            Yes();
            // Waits for both the day's run count back at 0 and the balance down by exactly 10.
            m_Game.WaitFor(() => GData.PlayerParams.m_cGoExploreTimes == 0 && GData.PlayerParams.GetPoint() == points - 10);
            // The server keeps its own count of the day's buys, which must be one here.
            Assert.Equal(1u, Self().ExploreBuys);

            // Two hours later the scout is back: its row opens the report, whose award is collected.
            m_Game.Server.ChangePlayer(GameHarness.Name, p => p.Adventurers.Find(a => a.lUniqueID == scout.lUniqueID).lExploreTime -= TimeSpan.TicksPerHour * 2);
            Leave();
            OpenDegree(38);
            m_Game.WaitFor(() => Find<AdventurerExplore>() != null);
            // Crystals are read before the collection, so the award can be checked as a plain
            // difference.
            long crystal = GData.PlayerParams.GetCrystal();
            m_Game.Run("call AdventurerExplore ExploreClick");
            // The report's text is read straight after ExploreClick, before the award is
            // collected.
            string report = m_Game.Run("show");
            m_Game.Run("call ExploreExpend onGetBonus");
            // uExplore back at 0 and the report window closed mark the award as collected.
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[scout.lUniqueID].uExplore == 0 && Find<ExploreExpend>() == null);

            Assert.Contains("/m_ReportTitle label: Report from Green Woods\n", report);
            // The report's 21 crystals, the client's balance up by the same 21, and the server's
            // balance equal to the client's must all agree.
            Assert.Contains("/m_GetCrystal label: 21\n", report);
            Assert.Equal(crystal + 21, GData.PlayerParams.GetCrystal());
            Assert.Equal(Self().Crystal, GData.PlayerParams.GetCrystal());
            // TotalPoints goes back to 0 so the VIP level seeded above does not carry into the
            // other tests sharing the harness.
            m_Game.Server.ChangePlayer(GameHarness.Name, p => p.TotalPoints = 0);
            Leave();
        }

        [Fact]
        public void J34_AnItemExplorationPutsItsItemsInTheBag()
        {
            // A scout back from four hours in the Old Mine (explore id 15: 1000 thousandths, one iron ore at least).
            M2C_DB_ADVENTURER_DATA scout = null;
            // The scout is seeded as already away: on run 15, started five hours ago so that its
            // four hours are over, with uFlag's ADVENTURER_FLAG_EXPLORE bit set along with it.
            m_Game.Server.ChangePlayer(GameHarness.Name, p =>
            {
                scout = m_Game.Server.Store.NewAdventurer(p, 1003);
                scout.uExplore = 15;
                scout.lExploreTime = DateTime.Now.Ticks - TimeSpan.TicksPerHour * 5;
                // The bit is 1 shifted by the enum's value, and the |= keeps uFlag's other bits as
                // they were.
                scout.uFlag |= 1u << (int)ADVENTURER_FLAG.ADVENTURER_FLAG_EXPLORE;
            });
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList.ContainsKey(scout.lUniqueID));
            OpenDegree(38);
            m_Game.WaitFor(() => Find<AdventurerExplore>() != null);
            if (Find<TutoriaPic>() != null)
                m_Game.Run("call TutoriaPic onClose");
            // ExploreClick is sent to this scout's own row, found by its private adventurer data,
            // since other rows may belong to other adventurers.
            Array.Find(FindAll<AdventurerExplore>(), a => Field(a, "m_AdventurerData") is M2C_DB_ADVENTURER_DATA data && data.lUniqueID == scout.lUniqueID).SendMessage("ExploreClick");
            m_Game.WaitFor(() => Find<ExploreExpend>() != null);
            // The report is captured before onGetBonus collects it.
            string report = m_Game.Run("wait 0.5", "show");
            m_Game.Run("call ExploreExpend onGetBonus");
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[scout.lUniqueID].uExplore == 0);

            Assert.Contains("/m_ReportTitle label: Report from Old Mine\n", report);
            // The collected items land in the client's item list: proto 601 with a count of at
            // least 1.
            Assert.Contains(GData.PlayerParams.m_Items, i => i.uProto == 601 && i.uCount >= 1);
            // The award window, titled for items since no adventurer came back.
            Assert.Contains("/m_ExploreAward/m_Title label: Items found\n", m_Game.Run("wait 0.5", "show"));
            Leave();
        }

        [Fact]
        public void J35_ArenaTeamOpponentFightAndLog()
        {
            // The rival is made straight in the store. It gets a four-character random suffix
            // taken from a GUID, so each run's rival has its own name.
            GameServer.Player rival = m_Game.Server.Store.CreatePlayer(string.Empty, "Duel" + Guid.NewGuid().ToString("N").Substring(0, 4), 2, 1002, string.Empty);
            m_Game.Server.Store.NewAdventurer(rival, 1003);
            m_Game.Server.Store.NewAdventurer(rival, 1004);
            // A score of 1000 ranks the rival first, which the ready screen and the rank check
            // below expect.
            rival.PVP.uScore = 1000;
            OpenDegree(36);
            // The arena checks start on the MAIN scene. The controller is kept because later waits
            // read its scene directly.
            m_Game.WaitFor(() => Find<PVPControll>() != null && Find<PVPControll>().m_NowScene == PVPControll.Scene.MAIN);
            PVPControll arena = Find<PVPControll>();
            string main = m_Game.Run("wait 1", "show");

            // The team: the leader slot, the first adventurer of the list, sent with TeamOK.
            m_Game.Run("call PVPControll ClickPVPTeamEdit", "wait 1", "call PVPControll LeaderSelect");
            // Waits for the selection scene and for cards bound to the arena (m_PVPControll set);
            // cards of other windows don't count.
            m_Game.WaitFor(() => arena.m_NowScene == PVPControll.Scene.ADVENTURERSELECT && Array.Exists(FindAll<AdventurerSet>(), a => a.m_PVPControll != null));
            m_Game.Run("wait 1");
            // The first arena card is pressed, and this adventurer becomes the leader.
            Array.Find(FindAll<AdventurerSet>(), a => a.m_PVPControll != null).SendMessage("BtnClick");
            m_Game.Run("wait 1", "call PVPControll MsgSelect", "wait 1", "call PVPControll TeamOK");
            // The team counts as saved only when the server's record has an adventurer carrying
            // the PVPFA flag, not merely when the scene returns to MAIN.
            m_Game.WaitFor(() => arena.m_NowScene == PVPControll.Scene.MAIN && Self().Adventurers.Exists(a => (a.uFlag & (uint)EAdventurerFlag.PVPFA) != 0));

            // The strongest opponent, then another one for free.
            m_Game.Run("wait 1", "call PVPControll ClickMapPoint");
            Yes();
            m_Game.WaitFor(() => arena.m_NowScene == PVPControll.Scene.READYTOBATTLE);
            string ready = m_Game.Run("wait 1", "show");
            // The first opponent is read from the server before the refresh. It is compared with
            // the rival and then with the next opponent.
            long first = Self().PVP.lEnemyID;
            // A refresh takes three prompts, answered one by one with a second between the last
            // two. The client's refresh counter reaching 1 shows it went through.
            m_Game.Run("call PVPControll ClickRefreshBtn");
            Yes();
            m_Game.Run("wait 1");
            Yes();
            m_Game.WaitFor(() => GData.PlayerParams.m_PVPInfoData.cPVPRefresh == 1);
            m_Game.Run("wait 1", "call PVPControll ClickPlayerInfoBtn");
            // The rank label shows -- until the player's info arrives, so the test waits for it to
            // change.
            m_Game.WaitFor(() => arena.m_PlayerInfoNowRank.text != "--");
            // The player is second, because the rival's 1000 score ranks it first.
            Assert.Equal("2", arena.m_PlayerInfoNowRank.text);
            m_Game.Run("call PVPControll PlayerInfoCancel");

            // The main screen was captured on entry, when five fights are left before any is
            // fought.
            Assert.Contains("/m_PVPTimes label: Fights left today: 5\n", main);
            Assert.Contains("/m_EnemyName label: " + rival.Name + "\n", ready);
            Assert.Contains("/m_EnemyNowRank label: 1\n", ready);
            Assert.Equal(rival.PVP.lPlayerID, first);
            // The refresh must have given a different opponent.
            Assert.NotEqual(first, Self().PVP.lEnemyID);

            // The fight, quit at once: a loss, booked with its log.
            m_Game.Run("wait 1", "call PVPControll PVPFight");
            QuitBattle();
            string award = TakeAward();
            // The battle log arrives apart from the award, so its single entry is awaited.
            m_Game.WaitFor(() => GData.PlayerParams.m_PVPBattleLog.Count == 1);
            Assert.Contains("/m_AwardDrawControll/m_PointName label: Arena fight\n", award);
            // A quit fight is booked as one loss, a score of 10 and one fight used (cPVPTimes 1).
            Assert.Equal(1u, GData.PlayerParams.m_PVPInfoData.uLose);
            Assert.Equal(10u, GData.PlayerParams.m_PVPInfoData.uScore);
            Assert.Equal(1, GData.PlayerParams.m_PVPInfoData.cPVPTimes);
            Leave();

            // The arena is reopened from the main screen so that the log can be read on its review
            // page.
            OpenDegree(36);
            m_Game.WaitFor(() => Find<PVPControll>() != null && Find<PVPControll>().m_NowScene == PVPControll.Scene.MAIN);
            m_Game.Run("wait 1", "call PVPControll ClickPVPReview");
            string log = m_Game.Run("show");
            // The review row's enemy name is checked against the server's own log entry.
            Assert.Contains("PVPReport(Clone)/m_EnemyName label: " + Self().PVPLog[0].pEnemyName + "\n", log);
            Assert.Contains("PVPReport(Clone)/m_Bonus label: Score +10\n", log);
            Leave();
        }

        /// <summary>
        /// The player's guild: the one it is in, or a new one that is dissolved again at the end.
        /// </summary>
        TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GUILD_DATA OwnGuild(out bool bNew)
        {
            // A player already in a guild keeps it. Only when lGuildID is 0 is a guild named
            // Delvers made, and bNew tells the caller to drop it later.
            GameServer.Store store = m_Game.Server.Store;
            bNew = Self().Member.lGuildID == 0;
            if (bNew)
                store.CreateGuild(Self(), "Delvers", "We dig.", 1);
            // The guild is read back through the member's guild id, whichever way that id was set.
            return store.FindGuild(Self().Member.lGuildID);
        }

        /// <summary>
        /// Undoes only what OwnGuild made; a guild the player was already in stays as it was.
        /// </summary>
        void DropGuild(bool bNew, TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GUILD_DATA guild)
        {
            if (!bNew)
                return;
            // The player's membership is cleared before the guild leaves the store's list.
            m_Game.Server.Store.ClearMember(Self());
            m_Game.Server.Store.Guilds.Remove(guild);
        }

        /// <summary>From the friend tab: the guild list, my guild, its battle button.</summary>
        void OpenGuildBattle()
        {
            // Also waits until the client's guild id matches the server's, so the guild buttons
            // below lead to the right guild.
            m_Game.Run("wait 1", "call MainScreenControll FriendOnClick");
            m_Game.WaitFor(() => Find<FriendWndControll>() != null && GData.PlayerParams.m_Member.lGuildID == Self().Member.lGuildID);
            m_Game.Run("wait 1", "call FriendWndControll GoToGuild");
            m_Game.WaitFor(() => Find<GuildWndControl>() != null);
            m_Game.Run("wait 1", "call GuildWndControl MyGuildTouch");
            m_Game.WaitFor(() => Find<MyGuildControl>() != null);
            m_Game.Run("wait 1", "call MyGuildControl GoToGuildBattle");
            // The guild battle page counts as open when its control is up and the vestiges window
            // is in GUILD_BATTLE.
            m_Game.WaitFor(() => Find<GuildVestigesControl>() != null && Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE);
            m_Game.Run("wait 1");
        }

        [Fact]
        public void J36_GuildTerritoryMapsAndResult()
        {
            bool bNew;
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GUILD_DATA guild = OwnGuild(out bNew);
            // Territory 2001 holds 30 for this guild on the server, and the player's own score is
            // set to 30 too. A win later lifts both to 42.
            m_Game.Server.Store.TerritoryOf(2001).Scores[guild.lUniqueID] = 30;
            Self().Member.nTerritoryScore = 30;
            // A second guild member, last seen five minutes ago, so the sortie screen's mate list
            // has a row to check.
            GameServer.Player mate = m_Game.Server.Store.CreatePlayer(string.Empty, "Mate" + Guid.NewGuid().ToString("N").Substring(0, 4), 1, 1002, string.Empty);
            m_Game.Server.Store.JoinGuild(mate, guild.lUniqueID, 1);
            mate.LoginTime = DateTime.Now.AddMinutes(-5);
            OpenGuildBattle();
            string battle = m_Game.Run("show");

            // The territory row opens the map list of degree 39, whose two forts and score effect
            // are captured.
            m_Game.Run("call VestigesMenuControll GoToMap");
            m_Game.WaitFor(() => Find<VestigesMapControll>() != null && Find<VestigesMapControll>().m_Degree == 39);
            string maps = m_Game.Run("wait 1", "show");
            m_Game.Run("call VestigesWndControll TouchBack");
            m_Game.WaitFor(() => Find<GuildVestigesControl>() != null && Find<GuildVestigesControl>().m_NowScene == GuildVestigesControl.Scene.MAIN);
            // Back on the guild page, the territory result is opened and captured, then closed.
            m_Game.Run("wait 1", "call GuildVestigesControl GetTerritoryResult");
            m_Game.WaitFor(() => Find<TerritoryResultSet>() != null);
            string result = m_Game.Run("show");
            m_Game.Run("call GuildVestigesControl ResultClose");

            // North Fort's gate: guild members as mates, then a TerritoryBattle (the guild holds
            // the fort), played to its end; a win adds the gate's score, 20% more in the fort war event.
            m_Game.Run("wait 1", "call VestigesMenuControll GoToMap");
            m_Game.WaitFor(() => Find<VestigesMapControll>() != null && Find<VestigesMapControll>().m_Degree == 39);
            // GotoPoint, OnClickPoint and Sally lead from the map to the gate's sortie screen and
            // into the fight. The sortie text is captured on the way.
            m_Game.Run("wait 1", "call VestigesMapControll GotoPoint");
            m_Game.WaitFor(() => Find<VestigesPointControll>() != null);
            m_Game.Run("wait 1", "call VestigesPointControll OnClickPoint");
            m_Game.WaitFor(() => Find<SallyControll>() != null && Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.SALLY);
            string sortie = m_Game.Run("wait 1", "show");
            m_Game.Run("call SallyControll Sally");
            m_Game.WaitFor(() => Find<BattleWnd>() != null && Find<BattleWnd>().m_BattleAI != null);
            BattleWnd fight = Find<BattleWnd>();
            // The fight must be run by TerritoryBattle, the logic for a fort the guild holds.
            Assert.IsType<TerritoryBattle>(fight.m_BattleAI);
            // Start is pressed again each time its button comes back, up to 20 presses. Each press
            // is followed by up to 60 half-second waits (30 s). The loop stops as soon as
            // BattleWnd has its end prompt.
            for (int press = 0; press < 20 && Field(fight, "m_AskWnd") == null; press++)
            {
                m_Game.Run("call BattleWnd OnStart");
                for (int k = 0; k < 60 && !fight.m_Start.activeSelf && Field(fight, "m_AskWnd") == null; k++)
                    m_Game.Run("wait 0.5");
            }
            // The test does not set the fight's outcome, so it reads it here. An m_nBattleEnd of 1
            // is taken as a win for the checks below.
            bool won = fight.m_nBattleEnd == 1;
            ((CommonAskWnd)Field(fight, "m_AskWnd")).SendMessage("EnterClick");
            m_Game.WaitFor(() => Find<BattleWnd>() == null && Find<AwardDrawControll>() != null);
            TakeAward();
            string after = m_Game.Run("show");
            // A win adds 12 to the seeded 30 on both the territory and the member's score (30 + 12
            // = 42); a loss leaves 30.
            Assert.Equal(won ? 42 : 30, m_Game.Server.Store.TerritoryOf(2001).Score(guild.lUniqueID));
            Assert.Equal(won ? 42 : 30, Self().Member.nTerritoryScore);
            // The mate, its account and a guild made for this test are removed before the asserts,
            // so a failing assert does not leave them in the shared store.
            m_Game.Server.Store.ClearMember(mate);
            m_Game.Server.Store.Accounts.Remove(mate.Account);
            DropGuild(bNew, guild);

            Assert.Contains("/m_MateName label: " + mate.Name + "\n", sortie);
            Assert.Contains("/m_MateLoginTime label: Member, last seen 5 minutes ago\n", sortie);
            Assert.Contains("/m_TerritoryScoreLabel label: Territory score: " + (won ? 42 : 30) + "\n", after);

            Assert.Contains("/m_VestigesMenuControll/m_DegreeName label: Territory\n", battle);
            Assert.Contains("/m_MapName label: North Fort\n", maps);
            Assert.Contains("/m_MapName label: South Fort\n", maps);
            Assert.Contains("/m_EfectTimeNumber label: Score 30/30\n", maps);
            Assert.Contains("/m_Effect label: Territory score x\n", maps);
            Assert.Contains("/m_EffectNumber label: 1.2\n", maps);
            Assert.Contains("/m_ResultLabel label: " + guild.pName + " holds North Fort.\n", result);
            Assert.Contains("/m_GuildRank label: Guild score: 30\n", result);
            Assert.Contains("/m_PersonScore label: Your score: 30\n", result);
            Leave();
        }

        /// <summary>
        /// A boss fight from the boss screen: the first adventurer of the choice, the fight sent to
        /// the server with the start button and played when its result comes, the end prompt. The
        /// boss's life as the client's fight left it comes out.
        /// </summary>
        string FightBoss(out int nBossHP)
        {
            // CheckBoss opens the adventurer choice. The card pressed is the first one bound to
            // the boss (m_TeamBossAdventurer set).
            m_Game.Run("wait 1", "call TeamBossControl CheckBoss");
            m_Game.WaitFor(() => Find<TeamBossControl>().m_NowScene == TeamBossControl.Scene.ADVENTURER && Array.Exists(FindAll<AdventurerSet>(), a => a.m_TeamBossAdventurer != null));
            m_Game.Run("wait 1");
            Array.Find(FindAll<AdventurerSet>(), a => a.m_TeamBossAdventurer != null).SendMessage("BtnClick");
            // MsgEnter, then Enter half a second later, confirm the choice and start the boss
            // battle.
            m_Game.Run("call TeamBossAdventurer MsgEnter", "wait 0.5", "call TeamBossAdventurer Enter");
            m_Game.WaitFor(() => Find<BattleWnd>() != null && Find<BattleWnd>().m_BattleAI != null);
            BattleWnd fight = Find<BattleWnd>();
            Assert.IsType<TeamBossBattle>(fight.m_BattleAI);
            // TeamBossSendBattle sends the fight. The test then polls up to 120 times at
            // half-second steps (60 s) for the end prompt.
            m_Game.Run("wait 1", "call BattleWnd TeamBossSendBattle");
            for (int k = 0; k < 120 && Field(fight, "m_AskWnd") == null; k++)
                m_Game.Run("wait 0.5");
            // The boss's life is read from the battle logic before the prompt is answered and the
            // window goes away.
            nBossHP = fight.m_BattleAI.GetBossHP();
            ((CommonAskWnd)Field(fight, "m_AskWnd")).SendMessage("EnterClick");
            // Returns once the battle window is gone and the boss door (m_TBDoor) is hidden. The
            // boss screen's text is returned for checks.
            m_Game.WaitFor(() => Find<BattleWnd>() == null && !Find<TeamBossControl>().m_TBDoor.activeSelf);
            return m_Game.Run("show");
        }

        [Fact]
        public void J37_TeamBossCallFightAndAward()
        {
            bool bNew;
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GUILD_DATA guild = OwnGuild(out bNew);
            // The guild starts at 500 contribution. The call costs 100, leaving 400.
            uint contribution = guild.uContribution = 500;
            // One fight left today, and the points to buy one more.
            m_Game.Server.ChangePlayer(GameHarness.Name, p => { p.Member.cTeamBossPoint = 1; p.Member.lTeamBossUpdateTime = DateTime.Now.Ticks; p.Points += 50; });
            OpenGuildBattle();

            // The call: the boss row, its yes, the notice that it came.
            m_Game.Run("call GuildVestigesControl BossCall");
            m_Game.WaitFor(() => Find<TeamBossCall>() != null);
            string call = m_Game.Run("wait 1", "show");
            m_Game.Run("call TeamBossCall Click");
            Yes();
            // The call counts as done when the client's contribution is down by the 100 it costs;
            // a second prompt follows.
            m_Game.WaitFor(() => GData.PlayerParams.m_Guild.uContribution == contribution - 100);
            Yes();
            m_Game.Run("wait 1", "call TeamBossCallControl TouchBack");
            // TouchBack closes the call screen. The wait holds until that screen is gone and the
            // guild page is back on MAIN.
            m_Game.WaitFor(() => Find<GuildVestigesControl>().m_NowScene == GuildVestigesControl.Scene.MAIN && !Find<TeamBossCallControl>());
            // The server's record of the guild's boss, used below both to read and to set its
            // total damage.
            GameServer.Store.TeamBoss called = m_Game.Server.Store.TeamBosses.Find(b => b.GuildID == guild.lUniqueID);

            // The guild's boss, fought: its life drops by what the replayed fight took.
            m_Game.Run("wait 1", "call GuildVestigesControl GetBoss");
            m_Game.WaitFor(() => Find<TeamBossControl>() != null);
            string boss = m_Game.Run("wait 1", "show");
            int bossHP;
            string fought = FightBoss(out bossHP);
            // The damage the server booked must lie between 1 and 9999, so the boss is hurt but
            // alive. The client's boss life must be 10000 minus it; for example, 2500 damage
            // leaves 7500/10000.
            long hurt = called.Boss.lTotalHurt;
            Assert.InRange(hurt, 1, 9999);
            Assert.Equal(10000 - hurt, bossHP);
            Assert.Contains("/m_BossHP label: " + (10000 - hurt) + "/10000\n", fought);
            Assert.Contains("/m_PersonAddHurt label: Your damage: " + hurt + "\n", fought);
            // The single fight seeded above is used up on the client.
            Assert.Equal(0, GData.PlayerParams.m_Member.cTeamBossPoint);
            // The member's current boss entry keeps the same damage as the boss record.
            Assert.Equal(hurt, Self().Member.NowMyTeamBoss[0].lYourHurt);

            // No fight left: one more is bought for 50 points.
            long points = GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint();
            // With no fight left, CheckBoss asks to buy one, and the yes buys it.
            m_Game.Run("call TeamBossControl CheckBoss");
            Yes();
            m_Game.WaitFor(() => GData.PlayerParams.m_Member.cTeamBossPoint == 1);
            Assert.Equal(points - 50, GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint());
            // The server counts this as one buy.
            Assert.Equal(1, Self().Member.cTeamBossPoinAddTimes);

            // The guild's other members left the boss one point of life: this fight finishes it,
            // and the fight is the member's to claim, with the point's egg.
            called.Boss.lTotalHurt = 9999;
            // This second fight can take only that last point.
            FightBoss(out bossHP);
            Assert.True(bossHP <= 0);
            // The total damage reaches exactly 10000 and the boss is no longer alive. The member's
            // current boss list is empty once the boss dies.
            Assert.Equal(10000, called.Boss.lTotalHurt);
            Assert.False(called.IsAlive());
            Assert.Empty(Self().Member.NowMyTeamBoss);
            // Two TouchBacks, half a second apart, leave the boss screen for the guild page.
            m_Game.Run("call TeamBossControl TouchBack", "wait 0.5", "call TeamBossControl TouchBack");
            m_Game.WaitFor(() => Find<GuildVestigesControl>().m_NowScene == GuildVestigesControl.Scene.MAIN);

            // Crystals and the adventurer count are taken before the claim. The claim should raise
            // the crystals, and the egg should raise the adventurer count by one.
            long crystal = GData.PlayerParams.GetCrystal();
            int adventurers = GData.PlayerParams.m_AdventurerList.Count;
            m_Game.Run("wait 1", "call GuildVestigesControl GetTeamBossResult");
            m_Game.WaitFor(() => Find<TeamBossAward>() != null);
            string awards = m_Game.Run("wait 1", "show");
            m_Game.Run("call TeamBossAward GetAward");
            // Crystals above the starting figure mark the claim as paid. The difference is what
            // the award screen must show.
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() > crystal);
            string claimed = m_Game.Run("wait 1", "show");
            long paid = GData.PlayerParams.GetCrystal() - crystal;
            // TipEnter closes the claim's notice, then Back leaves the award page.
            m_Game.Run("call TeamBossAward TipEnter", "call TeamBossAward Back");
            m_Game.WaitFor(() => Find<GuildVestigesControl>().m_NowScene == GuildVestigesControl.Scene.MAIN);

            // Claimed once: the fight shows without its claim button, and nothing more is paid.
            m_Game.Run("wait 1", "call GuildVestigesControl GetTeamBossResult");
            m_Game.WaitFor(() => Find<GuildVestigesControl>().m_NowScene == GuildVestigesControl.Scene.TEAMBOSSAWARD);
            // Records whether the claim button still shows on the second visit; it must not.
            bool button = Find<TeamBossAward>().m_GetAward.activeSelf;
            m_Game.Run("wait 1", "call TeamBossAward Back");
            m_Game.WaitFor(() => Find<GuildVestigesControl>().m_NowScene == GuildVestigesControl.Scene.MAIN);
            // The player's fight record is read from the server before the cleanup below.
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_MYTEAMBOSS fight = Self().Member.MyTeamBosses[0];
            DropGuild(bNew, guild);
            // The boss is taken out of the store so later tests start without it.
            m_Game.Server.Store.TeamBosses.Remove(called);

            Assert.Contains("/m_BossName label: Golem Lord\n", call);
            Assert.Contains("/m_BossDegree label: Normal\n", call);
            Assert.Contains("/m_BossNeedContribution label: Costs 100 contribution\n", call);
            Assert.Equal(contribution - 100, guild.uContribution);
            Assert.Contains("/m_BossName label: Golem Lord\n", boss);
            Assert.Contains("/m_BossHP label: 10000/10000\n", boss);
            // Your damage is the first fight's damage plus the 1 point of the second; for example,
            // 2500 shows as 2501.
            Assert.Contains("/m_YourHurt label: Your damage: " + (hurt + 1) + "\n", awards);
            Assert.Contains("/m_GuildHurt label: Guild damage: 10000\n", awards);
            Assert.Contains("/m_EggLabel label: X 1\n", awards);
            Assert.Contains("/m_Crystal label: " + paid + " crystals\n", awards);
            Assert.Contains("/m_CrystalLabel label: " + paid + "\n", claimed);
            Assert.Equal(Self().Crystal, GData.PlayerParams.GetCrystal());
            // The egg adds one adventurer to the client's list.
            Assert.Equal(adventurers + 1, GData.PlayerParams.m_AdventurerList.Count);
            // A cGet of 1 books the fight as claimed.
            Assert.Equal(1, fight.cGet);
            Assert.False(button);
            Leave();
        }
    }
}
