using System;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The jobs that cross the windows (J44–J46 and the back button): the first-run tutorial of a
    /// new player, the reminder times handed to the device, Escape, and the reconnect after a
    /// dropped map link. Each ends on the main screen, logged in as the harness's player.
    /// </summary>
    public class CrossJobTests : IClassFixture<GameHarness>
    {
        readonly GameHarness m_Game;

        public CrossJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void J44_NewPlayerRunsTheTutorialToItsEndOrSkipsIt()
        {
            string account = PlayerPrefs.GetString("Account");
            BackToTitle();
            PlayerPrefs.SetString("Account", string.Empty);
            try
            {
                m_Game.Run("call TitleControll TitleClick",
                    "type CreateCharacterControll m_CreateName Novice",
                    "call CreateCharacterControll CheckNameRepeat");
                m_Game.WaitFor(() => m_Game.Host.Execute("call SelectServantControll SelectMaid") == string.Empty);
                m_Game.Run("call SelectServantControll TipOpen",
                    "call SelectServantControll TipEnter");
                m_Game.WaitFor(() => m_Game.Host.Execute("call SelectAdventurerControll SelectAdventurer 1001 m_AdventurerList") == string.Empty);
                m_Game.Run("call SelectAdventurerControll SelectAdventurerEnter",
                    "call SelectAdventurerControll TipEnter");
                m_Game.WaitFor(() => GData.PlayerParams.m_pName == "Novice" && Find<TutorialWnd>() != null);
                TutorialWnd tutorial = Find<TutorialWnd>();
                Assert.Equal(0u, GData.PlayerParams.m_uFlag & 2u);

                // Summary: two sentences, each shown by a tap; the tap after the last goes on.
                Assert.Contains("label: Welcome to your new house.\n", Show());
                m_Game.Run("wait 0.5", "call TutorialWnd OnClick");
                string screen = Show();
                Assert.Contains("TutorialWnd(Clone)/m_CachedSummaryText(Clone) label: Welcome to your new house.\n", screen);
                Assert.Contains("TutorialWnd(Clone)/m_CachedSummaryText(Clone) label: Tap to go on.\n", screen);
                m_Game.Run("call TutorialWnd OnClick");
                Assert.Contains("label: Your first ruins are waiting.\n", Show());
                m_Game.Run("call TutorialWnd OnClick");

                // The maid's dialog: a tap shows the next line, the tap after the last goes on.
                screen = Show();
                Assert.Contains("/m_Content label: Welcome, master. I keep this house for you.\n", screen);
                m_Game.Run("call TutorialWnd OnClick");
                Assert.Contains("/m_Content label: The ruins nearby hide treasure. Shall we look?\n", Show());
                m_Game.Run("call TutorialWnd OnClick");

                // A delay of 0.5 s goes on by itself to a tap anywhere, which saves checkpoint 1.
                m_Game.WaitFor(() => Show().Contains("label: Tap anywhere to go on.\n"));
                m_Game.Run("call TutorialWnd OnClick");
                m_Game.WaitFor(() => (GData.PlayerParams.m_uFlag & 0x40u) != 0);
                Assert.Equal(0x40u, Novice().Flag & 0x40u);

                // The drag's card is a button only the prefab holds: the drag step is passed over.
                // The click step finds the main screen's ruins tab.
                m_Game.Run("wait 1");
                Assert.Equal(6, Index(tutorial));
                Assert.Contains("TutorialWnd(Clone)/m_CachedAssignText(Clone) label: Open the ruins.\n", Show());

                // Back during the tutorial asks to quit; the question is turned down.
                m_Game.Run("key Escape");
                Assert.Contains("m_ContentLabel label: Quit the game?\n", Show());
                m_Game.Run("call CommonAskWnd BlackMarkClick");
                Assert.Equal(0, CommonAskWnd.AskCount);

                // The tap on the ruins tab opens the ruins; the closing summary's last tap opens
                // the invite-code window.
                m_Game.Run("call TutorialWnd OnClick");
                m_Game.WaitFor(() => Find<VestigesWndControll>() != null && Show().Contains("label: That is all for now.\n"));
                m_Game.Run("call TutorialWnd OnClick", "wait 0.5", "call TutorialWnd OnClick");
                m_Game.WaitFor(() => Find<TutorialWnd>() == null && Find<InviteCodeControl>() != null);
                Assert.Contains("InviteCodeInput(Clone)/m_Title label: Enter a friend's invite code.", Show());

                // Checkpoint 1 is kept: logged in again, the tutorial resumes after it.
                LeaveToTitle();
                m_Game.Run("call TitleControll TitleClick");
                m_Game.WaitFor(() => GData.PlayerParams.m_pName == "Novice" && Find<TutorialWnd>() != null);
                tutorial = Find<TutorialWnd>();
                m_Game.Run("wait 1");
                Assert.Equal(6, Index(tutorial));
                Assert.DoesNotContain("Welcome to your new house.", Show());

                // Skip: asked first, then flag bit 2 is saved and the ruins open.
                m_Game.Run("call TutorialWnd SkipTutorial");
                Assert.Contains("m_ContentLabel label: Skip the tutorial?\n", Show());
                m_Game.Run("call CommonAskWnd EnterClick");
                m_Game.WaitFor(() => (GData.PlayerParams.m_uFlag & 2u) != 0 && Find<TutorialWnd>() == null && Find<VestigesWndControll>() != null);
                Assert.Equal(0x42u, Novice().Flag);

                // A feature tip: the treasure-hunt list's first opening (flag bit 4 clear) pages
                // through its pictures and, closed, saves bit 4.
                m_Game.Run("wait 1");
                Array.Find(m_Game.Host.Root.GetComponentsInChildren<VestigesMenuControll>(), m => m.m_Degree == 38).SendMessage("GoToMap");
                m_Game.WaitFor(() => Find<TutoriaPic>() != null);
                TutoriaPic tip = Find<TutoriaPic>();
                Assert.Equal("01", tip.m_Pic1.spriteName);
                m_Game.Run("call TutoriaPic onClick", "wait 1");
                Assert.Equal("02", tip.m_Pic1.spriteName);
                m_Game.Run("call TutoriaPic onClick", "wait 1");
                Assert.Equal("03", tip.m_Pic1.spriteName);
                Assert.Equal(0u, GData.PlayerParams.m_uFlag & 4u);
                m_Game.Run("call TutoriaPic onClick");
                m_Game.WaitFor(() => Find<TutoriaPic>() == null && (GData.PlayerParams.m_uFlag & 4u) != 0);
                Assert.Equal(0x46u, Novice().Flag);
            }
            finally
            {
                PlayerPrefs.SetString("Account", account);
            }
            BackToTitle();
            LogIn();
        }

        /// <summary>
        /// The reminder times: slots 1 and 2 get the minutes the server's M2C_GetNotifyData
        /// names (sent when the main screen starts), slot 3 the moment energy is full again (on
        /// the real-time clock, 10 s late) whenever energy changes; with reminders turned off in
        /// the settings, the energy reminder is cancelled and no longer set.
        /// </summary>
        [Fact]
        public void J45_ReminderTimesComeFromTheServerAndFromTheEnergy()
        {
            BackToTitle();
            GameServer.Player self = Self();
            self.EnergyReference = DateTime.UtcNow.AddSeconds(-10 * 300 - 150);
            m_Game.Server.Store.NotifyTimes.Add(DateTime.UtcNow.AddMinutes(90));
            m_Game.Server.Store.NotifyTimes.Add(DateTime.UtcNow.AddMinutes(30));
            m_Game.Server.Store.GiftCodes["REMIND1"] = new M2C_GetVItemForCardNo { uCrystal = 1 };
            m_Game.Server.Store.GiftCodes["REMIND2"] = new M2C_GetVItemForCardNo { uCrystal = 1 };
            lock (AndroidJavaObject.Calls)
                AndroidJavaObject.Calls.Clear();
            try
            {
                LogIn();
                Assert.Equal(10, GData.PlayerParams.GetEnergy());
                Assert.Equal("setTestAlermManger(1, 90, " + Text(213) + ", " + Text(214) + ")", LastCall("setTestAlermManger(1,"));
                Assert.Equal("setTestAlermManger(2, 30, " + Text(215) + ", " + Text(216) + ")", LastCall("setTestAlermManger(2,"));

                // A gift code changes the energy by its amount (none here): the energy reminder is
                // set for when energy is full.
                OpenSettings();
                long crystal = GData.PlayerParams.GetCrystal();
                m_Game.Run("call SetWndControll InputVItemNo", "call CommonInputWnd OnSubmit REMIND1", "call CommonInputWnd EnterClick");
                m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal + 1);
                long secondsToFull = (GData.PlayerParams.GetEnergyLimit() - GData.PlayerParams.GetEnergy() - 1) * 300 + GData.PlayerParams.GetResumeTime();
                float full = Time.realtimeSinceStartup + secondsToFull;
                string alarm = LastCall("setTestAlermManger(3,");
                Assert.EndsWith(", " + Text(217) + ", " + Text(218) + ")", alarm);
                Assert.InRange(int.Parse(alarm.Split(',')[1]), full + 10 - 2, full + 10 + 2);
                m_Game.Run("call CommonAskWnd EnterClick");

                // Reminders off: the energy reminder is cancelled, and the next change sets none.
                m_Game.Run("call SetWndControll SystemClick");
                m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.SYSTEM);
                m_Game.Run("call SetWndControll NotifyDetailOff");
                Assert.Equal("CancelEnergyNotify(" + Text(217) + ", " + Text(218) + ")", LastCall("CancelEnergyNotify("));
                int calls = AndroidJavaObject.Calls.Count;
                m_Game.Run("call SetWndControll SysLeave");
                m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.MAIN);
                m_Game.Run("call SetWndControll InputVItemNo", "call CommonInputWnd OnSubmit REMIND2", "call CommonInputWnd EnterClick");
                m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal + 2);
                Assert.DoesNotContain(AndroidJavaObject.Calls.Skip(calls), call => call.StartsWith("setTestAlermManger("));
                m_Game.Run("call CommonAskWnd EnterClick");
            }
            finally
            {
                PlayerPrefs.SetString("Notify", "ON");
                m_Game.Server.Store.NotifyTimes.Clear();
                self.EnergyReference = DateTime.UtcNow.AddSeconds(-GData.PlayerParams.GetEnergyLimit() * 300);
            }
            // Logged in again with the energy full.
            BackToTitle();
            LogIn();
        }

        /// <summary>
        /// Escape: inside a window it goes back one level (the window's TouchBack); on a
        /// window's first level it asks whether to quit, once however often it is pressed, and
        /// turning the question down keeps the game running.
        /// </summary>
        [Fact]
        public void BackKeyGoesBackInTheWindowThenAsksBeforeQuitting()
        {
            OpenSettings();
            m_Game.Run("call SetWndControll SystemClick");
            m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.SYSTEM);
            m_Game.Run("wait 0.5", "key Escape");
            m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.MAIN);
            Assert.Equal(0, CommonAskWnd.AskCount);

            m_Game.Run("wait 0.5", "key Escape");
            string screen = Show();
            Assert.Contains("CommonYesNoWnd(Clone)/m_TitleLabel label: Notice\n", screen);
            Assert.Contains("CommonYesNoWnd(Clone)/m_ContentLabel label: Quit the game?\n", screen);
            m_Game.Run("key Escape");
            Assert.Equal(1, CommonAskWnd.AskCount);
            m_Game.Run("call CommonAskWnd BlackMarkClick");
            Assert.Equal(0, CommonAskWnd.AskCount);
            Assert.NotNull(Find<SetWndControll>());

            // Asked again after the no.
            m_Game.Run("key Escape");
            Assert.Equal(1, CommonAskWnd.AskCount);
            m_Game.Run("call CommonAskWnd BlackMarkClick");
            BackToMaid();
        }

        /// <summary>
        /// A request made while the map link is down is queued; the client connects again and
        /// sends C2M_Reconnect with its login id, the loading overlay up meanwhile; once the
        /// server takes it back, the queue goes out and its answer arrives.
        /// </summary>
        [Fact]
        public void J46_DroppedLinkQueuesTheRequestAndResendsItAfterReconnect()
        {
            OpenSettings();
            NetworkTask network = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
            m_Game.Server.Store.GiftCodes["RELINK1"] = new M2C_GetVItemForCardNo { uCrystal = 1 };
            int reconnects = Self().Reconnects;
            long crystal = GData.PlayerParams.GetCrystal();

            m_Game.Server.Store.HoldReconnects = true;
            m_Game.Server.DropMapConnections();
            m_Game.WaitFor(() => network.ConnectStatus == ConnectStatus.DisConnected);
            m_Game.Run("call SetWndControll InputVItemNo", "call CommonInputWnd OnSubmit RELINK1", "call CommonInputWnd EnterClick");
            Assert.Equal(ConnectStatus.Connecting, network.ConnectStatus);
            Assert.NotNull(network.m_NowLoading);
            Assert.Contains("/NowLoading(Clone)/", Show());
            Assert.Equal(crystal, Self().Crystal);

            m_Game.Server.ReleaseReconnects();
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal + 1);
            Assert.Equal(ConnectStatus.Connected, network.ConnectStatus);
            Assert.Equal(reconnects + 1, Self().Reconnects);
            Assert.Equal(crystal + 1, Self().Crystal);
            Assert.Null(network.m_NowLoading);
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMaid();
        }

        /// <summary>
        /// A reconnect the server refuses (it has forgotten the login id) starts the title's login
        /// again with the saved account, without showing the title: a new login id, the same main
        /// screen with the player's data, and the queued request goes out after the map login.
        /// </summary>
        [Fact]
        public void J46_RefusedReconnectLogsInAgainFromTheTitle()
        {
            OpenSettings();
            NetworkTask network = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
            m_Game.Server.Store.GiftCodes["RELINK2"] = new M2C_GetVItemForCardNo { uCrystal = 1 };
            GameServer.Player self = Self();
            long loginID = self.LoginID;
            int reconnects = self.Reconnects;
            long crystal = GData.PlayerParams.GetCrystal();

            m_Game.Server.Store.Logins.Remove(loginID);
            m_Game.Server.DropMapConnections();
            m_Game.WaitFor(() => network.ConnectStatus == ConnectStatus.DisConnected);
            m_Game.Run("call SetWndControll InputVItemNo", "call CommonInputWnd OnSubmit RELINK2", "call CommonInputWnd EnterClick");
            m_Game.WaitFor(() => self.LoginID != loginID && GData.PlayerParams.m_lLoginID == self.LoginID && GData.PlayerParams.GetCrystal() == crystal + 1);
            Assert.Equal(reconnects, self.Reconnects);
            Assert.Equal(crystal + 1, self.Crystal);
            Assert.Equal(ConnectStatus.Connected, network.ConnectStatus);
            string screen = Show();
            Assert.Contains("/m_MainName label: " + GameHarness.Name + "\n", screen);
            Assert.Contains("m_ContentLabel label: Received.\n", screen);
            Assert.Null(Find<TitleControll>());
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMaid();
        }

        /// <summary>
        /// When the server does not take the player back within the overlay's time (the connect
        /// timeout + 0.5 s), the overlay says so (string 201) and the queue is thrown away; the
        /// next request reconnects and goes through.
        /// </summary>
        [Fact]
        public void J46_UnansweredReconnectTimesOutAndDropsTheQueue()
        {
            OpenSettings();
            NetworkTask network = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
            m_Game.Server.Store.GiftCodes["RELINK4"] = new M2C_GetVItemForCardNo { uCrystal = 1 };
            m_Game.Server.Store.GiftCodes["RELINK5"] = new M2C_GetVItemForCardNo { uCrystal = 1 };
            long crystal = GData.PlayerParams.GetCrystal();

            m_Game.Server.Store.HoldReconnects = true;
            m_Game.Server.DropMapConnections();
            m_Game.WaitFor(() => network.ConnectStatus == ConnectStatus.DisConnected);
            m_Game.Run("call SetWndControll InputVItemNo", "call CommonInputWnd OnSubmit RELINK4", "call CommonInputWnd EnterClick");
            Assert.NotNull(network.m_NowLoading);
            m_Game.WaitFor(() => network.m_NowLoading == null);
            Assert.Contains("m_ContentLabel label: The server did not answer. Please try again.\n", Show());
            m_Game.Run("call CommonAskWnd EnterClick");

            // The late answer takes the player back, but the queue is gone.
            m_Game.Server.ReleaseReconnects();
            m_Game.WaitFor(() => network.ConnectStatus == ConnectStatus.Connected);
            m_Game.Run("wait 1");
            Assert.Equal(crystal, Self().Crystal);

            m_Game.Run("call SetWndControll InputVItemNo", "call CommonInputWnd OnSubmit RELINK5", "call CommonInputWnd EnterClick");
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal + 1);
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMaid();
        }

        /// <summary>Opens the settings window from the main screen.</summary>
        void OpenSettings()
        {
            for (int i = 0; i < 5 && Find<SetWndControll>() == null; i++)
                m_Game.Run("call MainScreenControll SetOnClick", "wait 0.5");
            m_Game.WaitFor(() => Find<SetWndControll>() != null);
            m_Game.Run("wait 0.5");
        }

        /// <summary>Back to the maid window on the main screen.</summary>
        void BackToMaid()
        {
            for (int i = 0; i < 5 && (Find<MaidWndControll>() == null || Find<SetWndControll>() != null); i++)
                m_Game.Run("call MainScreenControll MaidOnClick", "wait 0.5");
            m_Game.WaitFor(() => Find<MaidWndControll>() != null && Find<SetWndControll>() == null);
            m_Game.Run("wait 0.5");
        }

        /// <summary>The last call to the device whose text starts so.</summary>
        static string LastCall(string start)
        {
            lock (AndroidJavaObject.Calls)
                return AndroidJavaObject.Calls.LastOrDefault(call => call.StartsWith(start));
        }

        static string Text(uint id)
        {
            return _GAMEDATA_<uint, _STRINGDATA_>.GetData(id).pString;
        }

        /// <summary>Back to the title through the settings window's button.</summary>
        void BackToTitle()
        {
            if (m_Game.Host.Execute("call TutorialWnd SkipTutorial") == string.Empty)
            {
                m_Game.Run("call CommonAskWnd EnterClick");
                m_Game.WaitFor(() => (GData.PlayerParams.m_uFlag & 2u) != 0);
            }
            CloseDialogs();
            LeaveToTitle();
        }

        /// <summary>The settings window's back-to-title button, the tutorial left as it is.</summary>
        void LeaveToTitle()
        {
            OpenSettings();
            m_Game.Run("call SetWndControll BackTitle");
            m_Game.WaitFor(() => Find<MainScreenControll>() == null && Find<TitleControll>() != null);
        }

        /// <summary>From the title, logs in with the saved account and waits for the maid window.</summary>
        void LogIn()
        {
            m_Game.Run("call TitleControll TitleClick");
            m_Game.WaitFor(() => GData.PlayerParams.m_pName == GameHarness.Name && Find<MaidWndControll>() != null);
            m_Game.Run("wait 1");
            CloseDialogs();
        }

        /// <summary>Answers the notices that opened by themselves (no event open, news).</summary>
        void CloseDialogs()
        {
            for (int i = 0; i < 5 && CommonAskWnd.AskCount > 0; i++)
                m_Game.Run("call CommonAskWnd EnterClick");
        }

        string Show()
        {
            return m_Game.Run("show");
        }

        static int Index(TutorialWnd tutorial)
        {
            return (int)typeof(TutorialWnd).GetField("m_Index", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tutorial);
        }

        GameServer.Player Novice()
        {
            return m_Game.Server.Store.Accounts.Values.First(p => p.Name == "Novice");
        }

        GameServer.Player Self()
        {
            return m_Game.Server.Store.Accounts.Values.First(p => p.Name == GameHarness.Name);
        }

        /// <summary>The first enabled component of that type on an active object, or null.</summary>
        static T Find<T>() where T : MonoBehaviour
        {
            return global::Player.Host.FindActive<T>();
        }
    }
}
