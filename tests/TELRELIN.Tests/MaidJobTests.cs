/*
 * Drives the maid window through the shared GameHarness. Each test sends text commands with Run
 * ("call Type Method", "type …", "wait …", "show"), waits with WaitFor on GData.PlayerParams or
 * the harness's server Store, and checks the screen dump that "show" returns as "/path label:
 * text" lines. The fixture is shared by every test in the class, so client and server state carry
 * over from one test to the next. Tests therefore take baselines such as unread mails, free points
 * and crystals before acting, and compare against those rather than fixed totals. OpenMaid brings
 * the window to its menu from whatever state is left, and each test ends back on a ready menu.
 */
using System.Reflection;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The maid window's jobs (J1–J7), each from the main screen through the window's own handlers
    /// to the server stand-in and back to the screen and GData.PlayerParams.
    /// </summary>
    public class MaidJobTests : IClassFixture<GameHarness>
    {
        /// <summary>
        /// Given once per class through IClassFixture, so one harness, one logged-in player and one
        /// server store serve all the tests below.
        /// </summary>
        readonly GameHarness m_Game;

        public MaidJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void ServantTalkPlaysTheServantsDialogAndReturnsToTheMenu()
        {
            MaidWndControll maid = OpenMaid();

            // TalkStart shows the servant's first line; each DialogInner then advances the dialog
            // by one line.
            m_Game.Run("call MaidWndControll TalkStart");
            Assert.Equal(MaidWndControll.Scene.MAID_TALK, maid.m_NowScene);
            Assert.Contains("/m_Content label: You are late again.\n", m_Game.Run("show"));
            // The second line is the player's own, so m_Caller shows GameHarness.Name.
            m_Game.Run("call MaidWndControll DialogInner");
            string screen = m_Game.Run("show");
            Assert.Contains("/m_Caller label: " + GameHarness.Name + "\n", screen);
            Assert.Contains("/m_Content label: The road was long.\n", screen);

            // A DialogInner past the last line ends the talk: the scene returns to MAINMENU, the
            // talk window hides and the menu shows again.
            m_Game.Run("call MaidWndControll DialogInner");
            Assert.Equal(MaidWndControll.Scene.MAINMENU, maid.m_NowScene);
            Assert.False(maid.m_TalkWnd.activeSelf);
            Assert.True(maid.m_Menu.activeSelf);
        }

        [Fact]
        public void MailFromAnotherPlayerShowsTheBadgeUntilTheBoardIsRead()
        {
            MaidWndControll maid = OpenMaid();
            // Baseline taken before the mail is sent, because earlier tests may have left unread
            // mails.
            int unread = GData.PlayerParams.m_nUnreadMails;
            // Server changes run inside Locked; "Mailer" is looked up first and created only when
            // missing, so a second run in the same store reuses it.
            m_Game.Server.Locked(() =>
            {
                GameServer.Player other = m_Game.Server.Store.FindName("Mailer")
                    ?? m_Game.Server.Store.CreatePlayer(string.Empty, "Mailer", 0, 1002, string.Empty);
                m_Game.Server.SendMail(other, GameHarness.Name, "Hello from Mailer");
            });
            // The mail reaches the client asynchronously, so the test waits for exactly one more
            // than the baseline (2 before gives 3), which the badge label must then show.
            m_Game.WaitFor(() => GData.PlayerParams.m_nUnreadMails == unread + 1);
            Assert.Contains("/m_NewMailCount label: " + (unread + 1) + "\n", m_Game.Run("show"));

            // Opening the board marks every mail read: the count drops to 0 and the badge object
            // is hidden.
            m_Game.Run("call MaidWndControll MailClick");
            m_Game.WaitFor(() => GData.PlayerParams.m_nUnreadMails == 0);
            Assert.Contains("/m_Content label: Hello from Mailer\n", m_Game.Run("show"));
            Assert.False(maid.m_NewMailCount.gameObject.activeSelf);

            // A text with a character the server must not get is refused before sending.
            int mails = GData.PlayerParams.m_Mails.Count;
            // The apostrophe in "it's" is the refused character; after the dialog is closed, the
            // mail list still has its baseline count.
            m_Game.Run("type ChatWndControll m_pContent it's me", "call ChatWndControll InputTalk");
            Assert.Contains("label: The text holds a character that cannot be used.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            Assert.Equal(mails, GData.PlayerParams.m_Mails.Count);

            // The player's own mail on the own board is shown and does not count as unread.
            m_Game.Run("type ChatWndControll m_pContent Thanks", "call ChatWndControll InputTalk");
            // Waiting for the list to grow by one covers the trip to the server and back; the
            // unread count stays 0 because the sender is the player.
            m_Game.WaitFor(() => GData.PlayerParams.m_Mails.Count == mails + 1);
            Assert.Contains("/m_Content label: Thanks\n", m_Game.Run("show"));
            Assert.Equal(0, GData.PlayerParams.m_nUnreadMails);

            m_Game.Run("call ChatWndControll Back");
            Assert.Equal(MaidWndControll.Scene.MAINMENU, maid.m_NowScene);
        }

        [Fact]
        public void AdventurerBookPaysTheBonusOfACompleteEntryOnce()
        {
            OpenMaid();
            m_Game.Run("call MaidWndControll BookClick");
            // The book window loads asynchronously, and entry 1 must be in m_AdventurerBookList
            // before it can be selected.
            m_Game.WaitFor(() => Find<AdventurerBook>() != null && GData.PlayerParams.m_AdventurerBookList.ContainsKey(1));
            // Free points before any bonus; every later check adds 50 to this value.
            long points = GData.PlayerParams.GetFreePoint();

            // Level 1 with the trait is 5 of 100: the button sends nothing.
            m_Game.Run("call AdventurerBook SelectClick 1");
            string screen = m_Game.Run("show");
            Assert.Contains("/m_BookName label: Ayla\n", screen);
            Assert.Contains("/m_BookCompleteNumber label: 5%\n", screen);
            // The half-second wait gives a request time to land if one had been sent; cComplete
            // stays 0 and the points are unchanged.
            m_Game.Run("call AdventurerBookDetail ClickCompleteBtn", "wait 0.5");
            Assert.Equal(0, GData.PlayerParams.m_AdventurerBookList[1].cComplete);
            Assert.Equal(points, GData.PlayerParams.GetFreePoint());

            // The server has seen the adventurer at level 99 with affection 500 and sends the book.
            m_Game.Server.Locked(() =>
            {
                // The server's own record of the player is raised and then pushed to the client
                // with BookUpdate over the player's map session.
                GameServer.Player player = m_Game.Server.Store.FindName(GameHarness.Name);
                player.Book[1].cMaxLevel = 99;
                player.Book[1].nMaxFeeling = 500;
                m_Game.Server.MapSession(player).Send(GameServer.Server.BookUpdate(player));
            });
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerBookList[1].cMaxLevel == 99);
            // Selecting again after the update rereads the entry. This time the complete button
            // flips cComplete to 1 and adds exactly 50 points, and the reward dialog shows the
            // same amount.
            m_Game.Run("call AdventurerBook SelectClick 1", "call AdventurerBookDetail ClickCompleteBtn");
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerBookList[1].cComplete == 1);
            Assert.Equal(points + 50, GData.PlayerParams.GetFreePoint());
            Assert.Contains("label: Reward received.\\n\\nPoints: 50\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");

            // Paid once: the entry is complete, so the button asks nothing more.
            m_Game.Run("call AdventurerBook SelectClick 1", "call AdventurerBookDetail ClickCompleteBtn", "wait 0.5");
            Assert.Equal(points + 50, GData.PlayerParams.GetFreePoint());
            // The server store agrees with the client, so the bonus was paid once on both sides.
            Assert.Equal(points + 50, m_Game.Server.Store.FindName(GameHarness.Name).FreePoints);

            // Two back presses leave the book; MenuReady then waits for the menu buttons to finish
            // moving.
            m_Game.Run("call AdventurerBook TouchBack", "call AdventurerBook TouchBack");
            m_Game.WaitFor(() => MenuReady(Find<MaidWndControll>()));
        }

        [Fact]
        public void ReadingAStoryRecordsItAndPaysItsRewardOnce()
        {
            MaidWndControll maid = OpenMaid();
            // Crystal baseline. The first main story pays 10, and the adventurer story later adds
            // its table value.
            long crystal = GData.PlayerParams.GetCrystal();
            m_Game.Run("call MaidWndControll StoryClick");
            StoryWndControll story = maid.m_StoryWndControll;
            // m_MainTitle turning active marks the story window as loaded.
            m_Game.WaitFor(() => story.m_MainTitle.activeSelf);
            Assert.Contains("/m_MainStoryNumberLabel label: 1\n", m_Game.Run("show"));

            // MainStory enters the chapter list (STORY), MainStorySet opens the chapter's stories
            // (SUB_STORY), and StoryBtnControll plays the first one through the maid window's
            // dialog.
            m_Game.Run("call StoryWndControll MainStory");
            m_Game.WaitFor(() => story.m_NowScene == StoryWndControll.Scene.STORY);
            Assert.Contains("/m_Title label: Chapter 1\n", m_Game.Run("show"));
            m_Game.Run("call MainStorySet Click");
            m_Game.WaitFor(() => story.m_NowScene == StoryWndControll.Scene.SUB_STORY);
            m_Game.Run("call StoryBtnControll BtnClick");
            string screen = m_Game.Run("show");
            Assert.Contains("/m_Caller label: " + GameHarness.Name + "\n", screen);
            Assert.Contains("/m_Content label: So this is the new house.\n", screen);
            m_Game.Run("call MaidWndControll DialogInner");
            Assert.Contains("/m_Content label: It needs some work, but it is ours.\n", m_Game.Run("show"));
            // The story has two lines. The DialogInner after the last line records it, so the wait
            // is for story 1 in the MAIN_STORY list.
            m_Game.Run("call MaidWndControll DialogInner");
            m_Game.WaitFor(() => GData.PlayerParams.m_StoryList[_GAMEDATA_.StoryType.MAIN_STORY].Contains(1u));
            // Recorded once: 10 crystals on the client, the award tip shown, and story 1 in the
            // server's list.
            Assert.Equal(crystal + 10, GData.PlayerParams.GetCrystal());
            Assert.True(maid.m_AwardTipSet.gameObject.activeSelf);
            Assert.Contains(1u, m_Game.Server.Store.FindName(GameHarness.Name).Stories);
            // Dismissing the tip returns to SUB_STORY, which the next block waits for.
            m_Game.Run("call AwardTipSet Click");

            // Read again: nothing is saved or paid.
            m_Game.WaitFor(() => story.m_NowScene == StoryWndControll.Scene.SUB_STORY);
            // The same three steps as the first reading, yet the crystal count must still be the
            // baseline plus 10.
            m_Game.Run("call StoryBtnControll BtnClick", "call MaidWndControll DialogInner", "call MaidWndControll DialogInner");
            Assert.Equal(crystal + 10, GData.PlayerParams.GetCrystal());

            // The adventurer story that is open to read is unlocked with the one-touch button.
            m_Game.Run("call StoryWndControll TouchBack");
            m_Game.WaitFor(() => story.m_NowScene == StoryWndControll.Scene.STORY);
            m_Game.Run("call StoryWndControll TouchBack");
            m_Game.WaitFor(() => story.m_NowScene == StoryWndControll.Scene.MAIN_MENU && story.m_MainTitle.activeSelf);
            GameServer.Player player = m_Game.Server.Store.FindName(GameHarness.Name);
            // A copy of the server's read list taken before the one-touch save, so the stories it
            // adds can be told apart from the ones already read.
            System.Collections.Generic.List<uint> read = new System.Collections.Generic.List<uint>(player.Stories);
            m_Game.Run("call StoryWndControll FastSaveStory");
            m_Game.WaitFor(() => GData.PlayerParams.m_StoryList[_GAMEDATA_.StoryType.ADVENTURER_STORY].Contains(101u));
            // The expected reward is the table crystal of each story the save added. For example,
            // with read = {1} and Stories = {1, 101} afterwards, reward is story 101's uCrystal.
            long reward = 0;
            foreach (uint id in player.Stories)
                reward += read.Contains(id) ? 0 : _GAMEDATA_<uint, _STORYDATA_>.GetData(id).uCrystal;
            Assert.Equal(crystal + 10 + reward, GData.PlayerParams.GetCrystal());
            Assert.Contains("label: Received.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            // After the save, the fast-get button and the adventurer story counter are not both
            // shown.
            Assert.False(story.m_FastGet.activeSelf && story.m_AdvStoryNumber.activeSelf);

            m_Game.Run("call StoryWndControll TouchBack");
            m_Game.WaitFor(() => MenuReady(maid));
        }

        [Fact]
        public void NewsShowsTheNewestNoticeAndOpensByItselfForAnUnreadOne()
        {
            MaidWndControll maid = OpenMaid();
            m_Game.Run("call MaidWndControll NewsClick");
            m_Game.WaitFor(() => maid.m_NewsControl != null && maid.m_NewsControl.m_NowScene == NewsControl.Scene.NEWSMESSAGE);
            // The newest notice has the largest ID. Opening the news shows its content and records
            // that ID as read, on the client and then on the server.
            long newest = GData.PlayerParams.GetGovernmentMaxID();
            string content = "/m_Content label: " + GData.PlayerParams.m_GovernmentList[newest].content + "\n";
            Assert.Contains(content, m_Game.Run("show"));
            Assert.Equal(newest, GData.PlayerParams.m_lgovernment);
            // The server side is updated asynchronously, hence a wait rather than an assert.
            m_Game.WaitFor(() => m_Game.Server.Store.FindName(GameHarness.Name).Government == newest);

            // Back to the list of every notice, and the newest one again by its button.
            m_Game.Run("wait 0.3", "call NewsControl TouchBack");
            // Each list button adds one "/NewsBtn(Clone)/m_Picture sprite:" entry to the dump, so
            // the split count minus one is the button count, which must equal the notice count.
            Assert.Equal(GData.PlayerParams.m_GovernmentList.Count, m_Game.Run("show").Split("/NewsBtn(Clone)/m_Picture sprite:").Length - 1);
            // The content check that follows shows the button pressed opens the newest notice.
            m_Game.Run("call NewsBtnSet ShowMessage");
            Assert.Equal(NewsControl.Scene.NEWSMESSAGE, maid.m_NewsControl.m_NowScene);
            Assert.Contains(content, m_Game.Run("show"));
            m_Game.Run("call NewsControl TouchBack", "call NewsControl TouchBack");
            m_Game.WaitFor(() => MenuReady(maid));

            // A new notice on the server: the next maid window opens the news by itself.
            m_Game.Server.Locked(() => m_Game.Server.Store.News.Add(GameServer.Store.NewNotice(newest + 1, "Festival", "The spring festival starts on Friday.", 1)));
            // Switching to the Vestiges window removes the maid window, so the next maid tab press
            // builds it anew.
            m_Game.Run("call MainScreenControll VestigesOnClick");
            m_Game.WaitFor(() => Find<VestigesWndControll>() != null && Find<MaidWndControll>() == null);
            // A window still opening can leave a tab press unanswered, so the tab is pressed
            // again until the maid window is there.
            m_Game.WaitFor(() =>
            {
                if (Find<MaidWndControll>() != null)
                    return true;
                m_Game.Run("call MainScreenControll MaidOnClick", "wait 0.5");
                return false;
            });
            m_Game.WaitFor(() => Find<NewsControl>() != null);
            // The news opening by itself records the new ID on both sides without any click.
            Assert.Equal(newest + 1, GData.PlayerParams.m_lgovernment);
            m_Game.WaitFor(() => m_Game.Server.Store.FindName(GameHarness.Name).Government == newest + 1);
            CloseNews(Find<MaidWndControll>());
        }

        [Fact]
        public void SelfIntroductionIsSavedAndShownButAFilteredWordIsNot()
        {
            MaidWndControll maid = OpenMaid();
            m_Game.Run("call MaidWndControll MyInfoClick");
            // MyInfoClick shows the personal information panel with the player's name.
            m_Game.WaitFor(() => maid.m_PersonInformation.activeSelf);
            Assert.Contains("/m_UserName label: " + GameHarness.Name + "\n", m_Game.Run("show"));

            // The text is passed as the handler's argument. The saved message then appears on the
            // client, in the description label and in the server store.
            m_Game.Run("call PersonInformation onDescriptionSubmit Hello");
            m_Game.WaitFor(() => GData.PlayerParams.m_pMessage == "Hello");
            Assert.Contains("/m_UserDescription label: Hello\n", m_Game.Run("show"));
            Assert.Equal("Hello", m_Game.Server.Store.FindName(GameHarness.Name).Message);

            // After the refusal dialog is closed, both the client and server copies of the message
            // must still be "Hello".
            m_Game.Run("call PersonInformation onDescriptionSubmit admin", "wait 0.5");
            Assert.Contains("label: The text holds a word that cannot be used.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            Assert.Equal("Hello", GData.PlayerParams.m_pMessage);
            Assert.Equal("Hello", m_Game.Server.Store.FindName(GameHarness.Name).Message);

            m_Game.Run("call MaidWndControll TouchBack");
            m_Game.WaitFor(() => MenuReady(maid));
        }

        [Fact]
        public void AwardsArePaidOnceAndLeaveTheList()
        {
            MaidWndControll maid = OpenMaid();
            // Awards 1 and 4 must be listed; count is the list length before anything is taken.
            m_Game.Run("call MaidWndControll AwardClick");
            AwardControl award = maid.m_AwardControl;
            m_Game.WaitFor(() => award.m_Title.activeSelf);
            Assert.Contains(1u, award.m_AwardList);
            Assert.Contains(4u, award.m_AwardList);
            int count = award.m_AwardList.Count;
            long crystal = GData.PlayerParams.GetCrystal();
            GameServer.Player player = m_Game.Server.Store.FindName(GameHarness.Name);
            // The server's crystal total, tracked apart from the client's to show that both sides
            // receive the same amount.
            long stored = player.Crystal;

            // The running events' awards come first, each taken once by its button; the client adds
            // nothing itself, the crystals come with the player's data.
            int events = m_Game.Server.Store.Activities.Count;
            // There is one event award per running event, and the first event's name appears in an
            // award row.
            Assert.Equal(events, GData.PlayerParams.m_ActivityAwardList.Count);
            Assert.Contains("/Award(Clone)/m_AwardName label: " + m_Game.Server.Store.Activities[0].pActivityName + "\n", m_Game.Run("show"));
            // Each pass takes one event award, shrinking the list by one and showing the tip,
            // which is dismissed before the next pass. With no events, the loop is skipped and the
            // totals stay.
            while (GData.PlayerParams.m_ActivityAwardList.Count > 0)
            {
                int left = GData.PlayerParams.m_ActivityAwardList.Count;
                m_Game.Run("call AwardBtnControl Click");
                m_Game.WaitFor(() => GData.PlayerParams.m_ActivityAwardList.Count == left - 1 && award.m_AwardTipSet.gameObject.activeSelf);
                m_Game.Run("call AwardTipSet Click");
            }
            // Each event pays EventAwardCrystal; for example, 2 events at 30 each raise both the
            // client and server totals by 60.
            crystal += events * GameServer.Store.EventAwardCrystal;
            stored += events * GameServer.Store.EventAwardCrystal;
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal);
            Assert.Equal(stored, player.Crystal);
            Assert.Empty(m_Game.Server.Store.ActivityAwards(player));
            // Number of server awards after the event awards; every entry appended from here on is
            // one this test takes below.
            int taken = player.Awards.Count;

            // The first row by its button: its crystals, and it leaves the list.
            uint first = (uint)Private(Find<AwardBtnControl>(), "m_uAwardID");
            m_Game.Run("call AwardBtnControl Click");
            m_Game.WaitFor(() => GData.PlayerParams.m_AwardList.ContainsKey(first));
            // The amount paid is the award table's uCrystal for that ID, and the row leaves
            // m_AwardList, which ends one shorter than count.
            long paid = _GAMEDATA_<uint, _AWARDDATA_>.GetData(first).uCrystal;
            Assert.Equal(crystal + paid, GData.PlayerParams.GetCrystal());
            Assert.Equal(stored + paid, player.Crystal);
            Assert.DoesNotContain(first, award.m_AwardList);
            Assert.Equal(count - 1, award.m_AwardList.Count);
            m_Game.Run("call AwardTipSet Click");

            // The rest with the one-touch button; the new crystals come with the player's data.
            m_Game.Run("call AwardControl FastSaveAward");
            m_Game.WaitFor(() => GData.PlayerParams.m_AwardList.ContainsKey(1) && GData.PlayerParams.m_AwardList.ContainsKey(4));
            Assert.Empty(award.m_AwardList);
            Assert.Contains("label: Received.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            // The expected server total sums the table crystal of every award appended from index
            // taken on, which includes the row taken singly. For example, 5 for the first row and
            // 10 for each of two more give all = 25 above stored.
            long all = 0;
            for (int i = taken; i < player.Awards.Count; i++)
                all += _GAMEDATA_<uint, _AWARDDATA_>.GetData(player.Awards[i].uAwardID).uCrystal;
            Assert.Equal(stored + all, player.Crystal);
            // The client's total must end equal to the server's.
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == player.Crystal);

            // Taken awards are not paid again by the server either: once, and daily until tomorrow.
            Assert.False(GameServer.Server.CanSaveAward(player, 4));
            Assert.False(GameServer.Server.CanSaveAward(player, 1));

            m_Game.Run("call AwardControl TouchBack");
            m_Game.WaitFor(() => MenuReady(maid));
        }

        /// <summary>
        /// The maid window on its menu: the tutorial is skipped if it is still on, the maid tab
        /// is opened, and the news that opens by itself while a notice is unread is closed.
        /// </summary>
        MaidWndControll OpenMaid()
        {
            // When the skip call returns an empty string, its confirmation dialog is accepted and
            // the code waits for bit 2 of m_uFlag to be set.
            if (m_Game.Host.Execute("call TutorialWnd SkipTutorial") == string.Empty)
            {
                m_Game.Run("call CommonAskWnd EnterClick");
                m_Game.WaitFor(() => (GData.PlayerParams.m_uFlag & 2u) != 0);
            }
            MaidWndControll maid = Find<MaidWndControll>();
            // The maid tab is pressed only when the window is missing or off its menu; a window
            // already on its menu is returned as it is.
            if (maid == null || maid.m_NowScene != MaidWndControll.Scene.MAINMENU || !maid.m_Menu.activeSelf)
                m_Game.Run("call MainScreenControll MaidOnClick");
            // The wait ends on either a ready menu or the news window opening by itself; in the
            // second case CloseNews brings back the menu.
            m_Game.WaitFor(() => (maid = Find<MaidWndControll>()) != null && (MenuReady(maid) || Find<NewsControl>() != null));
            if (Find<NewsControl>() != null)
                CloseNews(maid);
            return maid;
        }

        /// <summary>
        /// Waits for the news window, which opens from the maid window on its newest notice, and
        /// goes back from the notice to the list and from the list to the maid menu.
        /// </summary>
        void CloseNews(MaidWndControll maid)
        {
            m_Game.WaitFor(() => Find<NewsControl>() != null && Find<NewsControl>().m_NowScene == NewsControl.Scene.NEWSMESSAGE);
            // Two TouchBack presses: the first goes from the notice to the list, the second from
            // the list to the maid menu.
            m_Game.Run("wait 0.3", "call NewsControl TouchBack", "call NewsControl TouchBack");
            m_Game.WaitFor(() => MenuReady(maid));
        }

        /// <summary>
        /// The menu is on the screen with every button landed, and no move is running.
        /// </summary>
        static bool MenuReady(MaidWndControll maid)
        {
            // Ready means the MAINMENU scene, an active menu, m_MenuLock false and every button at
            // its recorded start position; a null window is never ready.
            if (maid == null || maid.m_NowScene != MaidWndControll.Scene.MAINMENU || !maid.m_Menu.activeSelf)
                return false;
            if ((bool)Private(maid, "m_MenuLock"))
                return false;
            // m_BtnStartPos and m_BtnList are walked in step, so index i of one pairs with index i
            // of the other.
            Vector3[] start = (Vector3[])Private(maid, "m_BtnStartPos");
            for (int i = 0; i < start.Length; i++)
            {
                if (maid.m_BtnList[i].transform.localPosition != start[i])
                    return false;
            }
            return true;
        }

        static object Private(object target, string field)
        {
            // Reads a non-public instance field by name. A misspelt name makes GetField return
            // null, and the call then throws NullReferenceException.
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>The first enabled component of that type on an active object, or null.</summary>
        static T Find<T>() where T : MonoBehaviour
        {
            return global::Player.Host.FindActive<T>();
        }
    }
}
