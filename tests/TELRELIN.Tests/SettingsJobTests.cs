/*
 * Drives the running game through the settings window by text commands sent to m_Game.Run: calling
 * a named handler, typing, pressing keys, waiting, or "show", which returns the current screen as
 * labelled lines that the asserts search. WaitFor polls a condition while the game runs. Asserts
 * check both the client's GData and PlayerPrefs state and the player record in
 * m_Game.Server.Store. The GameHarness fixture is shared by every test in the class, so each test
 * opens settings from the main screen with OpenSettings and ends with BackToMainScreen to leave
 * the shared game where the next test expects it. Find, Self, Music and LastCall are the lookups
 * the asserts use.
 */
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The settings tab's jobs (J38–J43), each from the main screen through the settings window's
    /// own handlers to the server stand-in and back, ending on the main screen again.
    /// </summary>
    public class SettingsJobTests : IClassFixture<GameHarness>
    {
        /// <summary>
        /// The one game instance that all tests in this class drive in turn.
        /// </summary>
        readonly GameHarness m_Game;

        public SettingsJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void J38_SystemOptionsAreKeptInPlayerPrefs()
        {
            OpenSettings();
            m_Game.Run("call SetWndControll SystemClick");
            // The scene switch is awaited before the toggles are called, since those handlers act
            // on the system menu.
            m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.SYSTEM);
            m_Game.Run("call SetWndControll BGMusicOff",
                "call SetWndControll EffectMusicOff",
                "call SetWndControll SkillDetailOff",
                "call SetWndControll NotifyDetailOff",
                "call SetWndControll SysLeave");
            m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.MAIN);
            // Background music off is checked on the audio volume itself. The other three options
            // are checked through their PlayerPrefs strings.
            Assert.Equal(0f, Music().volume);
            Assert.Equal("OFF", PlayerPrefs.GetString("EffectMusic"));
            Assert.Equal("OFF", PlayerPrefs.GetString("SkillDetail"));
            Assert.Equal("OFF", PlayerPrefs.GetString("Notify"));

            // Opened again, the system menu shows what was saved.
            m_Game.Run("call SetWndControll SystemClick");
            m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.SYSTEM);
            Assert.True(Find<SetWndControll>().m_BGMOff.isChecked);
            Assert.True(Find<SetWndControll>().m_NotifyOff.isChecked);

            m_Game.Run("call SetWndControll BGMusicOn",
                "call SetWndControll EffectMusicOn",
                "call SetWndControll SkillDetailOn",
                "call SetWndControll NotifyDetailOn");
            // Turning music on restores a volume of 0.7, not full volume.
            Assert.Equal(0.7f, Music().volume);
            Assert.Equal("ON", PlayerPrefs.GetString("BGMusic"));
            Assert.Equal("ON", PlayerPrefs.GetString("Notify"));
            BackToMainScreen();
        }

        [Fact]
        public void J39_AccountLinkRunsThroughTheSignInStepsAndTheCallback()
        {
            OpenSettings();
            // Twitter: the code's own OAuth steps against the sign-in stand-in (string rows 233 and
            // 235, redirected to its free port): the request token opens the sign-in page through
            // Native; the callback the Java side would send brings the verifier, the access token
            // brings the user id, which is linked.
            GameServer.TwitterSignIn twitter = new GameServer.TwitterSignIn();
            // The local sign-in server is started before the environment variable points requests
            // at its port.
            twitter.Start(0);
            // Device calls are cleared under the same lock that LastCall takes, so the OpenUrl
            // looked up below must come from this test.
            lock (AndroidJavaObject.Calls)
                AndroidJavaObject.Calls.Clear();
            // The try/finally clears the variable and stops the server even if a wait or assert
            // fails, so later tests do not send requests to a stopped port.
            System.Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + twitter.Port);
            try
            {
                m_Game.Run("call SetWndControll TwitterAccountLock");
                Assert.Contains("m_ContentLabel label: Link this game to a Twitter account?\n", m_Game.Run("show"));
                m_Game.Run("call CommonAskWnd EnterClick");
                // Polls until the request-token step has handed a URL to the device.
                m_Game.WaitFor(() => LastCall("OpenUrl(") != null);
                Assert.Equal("OpenUrl(http://127.0.0.1:7002/oauth/authenticate?oauth_token=rt1, SetWnd(Clone), True)", LastCall("OpenUrl("));
                m_Game.Run("call SetWndControll onAndroidReceivedTwitter oauth_token=rt1&oauth_verifier=v42");
                // An empty token means not linked, so a non-empty one marks the callback flow as
                // finished.
                m_Game.WaitFor(() => GData.g_pToken != string.Empty);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("WWW_HOST", null);
                twitter.Stop();
            }
            Assert.Contains("m_ContentLabel label: The Twitter account is linked.\n", m_Game.Run("show"));
            Assert.Equal("tw_5000001", GData.g_pToken);
            // The linked token must appear both on the client and on the server's account record.
            Assert.Equal("tw_5000001", Self().Token);
            m_Game.Run("call CommonAskWnd EnterClick");

            // A linked account is not linked again.
            m_Game.Run("call SetWndControll GoogleAccountLock");
            // The account is already linked through Twitter, so the Google link is refused before
            // any sign-in.
            Assert.Contains("m_ContentLabel label: This account is linked already.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");

            // Google: the callback the Java side would send after its sign-in page.
            m_Game.Run("call SetWndControll onAndroidReceivedGoogle 4242");
            m_Game.WaitFor(() => GData.g_pToken == "gl_4242");
            Assert.Contains("m_ContentLabel label: The Google account is linked.\n", m_Game.Run("show"));
            // The test expects PlayerParams to keep only "gl" while g_pToken holds the full
            // "gl_4242".
            Assert.Equal("gl", GData.PlayerParams.m_pToken);
            Assert.Equal("gl_4242", Self().Token);
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMainScreen();
        }

        [Fact]
        public void J40_HelpShowsTopicsSubtopicsAndText()
        {
            OpenSettings();
            m_Game.Run("call SetWndControll HelpClick");
            // Waits until the help window shows its main scene and at least one HelpSet row
            // exists, because BigTilteClick below is sent to the first row Find returns.
            m_Game.WaitFor(() => Find<HelpControl>() != null && Find<HelpControl>().m_NowScene == HelpControl.Scene.MAIN && Find<HelpSet>() != null);
            string screen = m_Game.Run("show");
            Assert.Contains("/m_MainTitleLabel label: Help\n", screen);
            Assert.Contains("/Help(Clone)/m_BtnTitle label: Basics\n", screen);
            Assert.Contains("/Help(Clone)/m_BtnTitle label: Friends\n", screen);

            // The first topic row, then the subtopic "Crystals" (what its row's SmallTitleClick sends).
            m_Game.Run("wait 0.5", "call HelpSet BigTilteClick");
            m_Game.WaitFor(() => Find<HelpControl>().m_NowScene == HelpControl.Scene.SUB);
            Assert.Contains("/SubHelp(Clone)/m_BtnTitle label: Crystals\n", m_Game.Run("show"));
            m_Game.Run("wait 0.5", "call HelpControl GotoContent Crystals");
            m_Game.WaitFor(() => Find<HelpControl>().m_NowScene == HelpControl.Scene.CONTENT);
            Assert.Contains("/m_Content label: Crystals buy items in the shop.\n", m_Game.Run("show"));

            // Back key, level by level, to the settings menu.
            m_Game.Run("wait 0.5", "key Escape");
            m_Game.WaitFor(() => Find<HelpControl>().m_NowScene == HelpControl.Scene.SUB);
            // Two Escapes leave the subtopic list and then the help window.
            m_Game.Run("wait 0.5", "key Escape", "wait 1", "key Escape");
            m_Game.WaitFor(() => Find<SetWndControll>().m_NowScene == SetWndControll.Scene.MAIN);
            BackToMainScreen();
        }

        [Fact]
        public void J41_GiftCodeGivesItsItemsOnceAndAnUnknownCodeIsRefused()
        {
            OpenSettings();
            // The starting crystal count is read here so the +50 checks hold whatever earlier
            // tests did.
            long crystal = GData.PlayerParams.GetCrystal();

            // A code with a character the filter rejects is not sent; the window stays.
            m_Game.Run("call SetWndControll InputVItemNo",
                "call CommonInputWnd OnSubmit A'B",
                "call CommonInputWnd EnterClick");
            // The count staying at 1 shows that the rejected submit neither closed the input
            // window nor opened a second one.
            Assert.Equal(1, CommonInputWnd.AskCount);
            m_Game.Run("call CommonInputWnd BlackMarkClick");

            m_Game.Run("call SetWndControll InputVItemNo",
                "call CommonInputWnd OnSubmit NOSUCHCODE",
                "call CommonInputWnd EnterClick");
            // An unknown code comes back as an error dialog, with no change to crystals.
            m_Game.WaitFor(() => CommonAskWnd.AskCount == 1);
            Assert.Contains("m_ContentLabel label: This code is not valid.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");

            m_Game.Run("call SetWndControll InputVItemNo",
                "call CommonInputWnd OnSubmit WELCOME",
                "call CommonInputWnd EnterClick");
            // Polls the client's crystal count, which changes only after the server's reply is
            // applied.
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal + 50);
            string screen = m_Game.Run("show");
            Assert.Contains("m_ContentLabel label: Received.\n", screen);
            // The main screen's crystal label must show the new total as well.
            Assert.Contains("/m_MainCystal label: " + (crystal + 50) + "\n", screen);
            Assert.Equal(crystal + 50, Self().Crystal);
            m_Game.Run("call CommonAskWnd EnterClick");

            m_Game.Run("call SetWndControll InputVItemNo",
                "call CommonInputWnd OnSubmit WELCOME",
                "call CommonInputWnd EnterClick");
            m_Game.WaitFor(() => CommonAskWnd.AskCount == 1);
            // The same code a second time is refused, and the total stays at the value after the
            // first use.
            Assert.Contains("m_ContentLabel label: This code has been used already.\n", m_Game.Run("show"));
            Assert.Equal(crystal + 50, GData.PlayerParams.GetCrystal());
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMainScreen();
        }

        [Fact]
        public void J42_InviteCodeIsSkippedRefusedAndAccepted()
        {
            // Created directly in the server store so that a second player with a known invite
            // code exists.
            GameServer.Player friend = m_Game.Server.Store.CreatePlayer(string.Empty, "Inviter", 1, 1001, string.Empty);
            OpenSettings();

            // Skipping closes the window and leaves the invite flag clear.
            m_Game.Run("call SetWndControll ClickShowFriendInvite");
            Assert.Contains("/m_Title label: Enter a friend's invite code. Your own invite code is " + GData.PlayerParams.m_pInviteId + ".\n", m_Game.Run("show"));
            m_Game.Run("call InviteCodeControl NoSend");
            m_Game.WaitFor(() => Find<InviteCodeControl>() == null);
            // Bit 1 of m_uFlag stays clear after a skip.
            Assert.Equal(0u, GData.PlayerParams.m_uFlag & 1u);

            // The player's own code is no friend's code.
            m_Game.Run("call SetWndControll ClickShowFriendInvite",
                "type InviteCodeControl m_InputCode " + GData.PlayerParams.m_pInviteId,
                "call InviteCodeControl SendToServer");
            // The input window stays open after this refusal, so the next step types into it
            // without reopening.
            m_Game.WaitFor(() => CommonAskWnd.AskCount == 1);
            string screen = m_Game.Run("show");
            Assert.Contains("m_TitleLabel label: Invite code not accepted\n", screen);
            Assert.Contains("m_ContentLabel label: No player has this invite code.\n", screen);
            m_Game.Run("call CommonAskWnd EnterClick");

            m_Game.Run("type InviteCodeControl m_InputCode " + friend.InviteId,
                "call InviteCodeControl SendToServer");
            // Both the result dialog and the invite bit are awaited, since either can arrive
            // first.
            m_Game.WaitFor(() => CommonAskWnd.AskCount == 1 && (GData.PlayerParams.m_uFlag & 1u) != 0);
            Assert.Contains("m_ContentLabel label: You were invited by Inviter.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => Find<InviteCodeControl>() == null);
            // The inviter's server record counts one accepted invite.
            Assert.Equal(1u, friend.InviteNumber);
            Assert.NotEqual(0u, Self().Flag & 1u);
            BackToMainScreen();
        }

        [Fact]
        public void J43_BackToTitleAndLogInAgain()
        {
            OpenSettings();
            GameServer.Player player = m_Game.Server.Store.FindName(GameHarness.Name);
            // Setting the last login three days back means the InRange check below can only pass
            // if the new login rewrote it.
            player.LoginTime = System.DateTime.Now.AddDays(-3);
            m_Game.Run("call SetWndControll BackTitle");
            m_Game.WaitFor(() => Find<MainScreenControll>() == null && Find<TitleControll>() != null);
            Assert.Contains("TitleWnd(Clone)/", m_Game.Run("show"));
            // Returning to the title clears the player's name on the client.
            Assert.Equal(string.Empty, GData.PlayerParams.m_pName);

            m_Game.Run("call TitleControll TitleClick");
            // Logging in again must restore the name and bring back the main screen's maid window.
            m_Game.WaitFor(() => GData.PlayerParams.m_pName == GameHarness.Name && Find<MaidWndControll>() != null);
            Assert.Contains("/m_MainName label: " + GameHarness.Name + "\n", m_Game.Run("show"));
            Assert.Null(Find<TitleControll>());
            // Friends see the new login as the player's last (J24).
            Assert.InRange((System.DateTime.Now - player.LoginTime).TotalMinutes, 0, 1);
            m_Game.Run("wait 1");
        }

        /// <summary>
        /// The OAuth signature base string keeps only the unreserved characters (letters, digits,
        /// - _ . ~) and writes every other byte of the UTF-8 text as %XX.
        /// </summary>
        [Fact]
        public void UrlEncodeKeepsOnlyUnreservedCharacters()
        {
            // Each byte of é's UTF-8 encoding is written separately, giving %C3%A9. Space, &, =
            // and / become %20, %26, %3D and %2F.
            Assert.Equal("a-Z_0.~%20%26%3D%2F%C3%A9", SetWndControll.UrlEncode("a-Z_0.~ &=/\u00e9"));
        }

        /// <summary>Opens the settings window from the main screen (skipping the tutorial if it is up).</summary>
        void OpenSettings()
        {
            // An empty result from the skip call is taken to mean the tutorial was up. Its
            // confirmation is then accepted, and the wait holds until bit 2 of m_uFlag is set.
            if (m_Game.Host.Execute("call TutorialWnd SkipTutorial") == string.Empty)
            {
                m_Game.Run("call CommonAskWnd EnterClick");
                m_Game.WaitFor(() => (GData.PlayerParams.m_uFlag & 2u) != 0);
            }
            // A click during a window's slide is ignored, as on the device: click again.
            for (int i = 0; i < 5 && Find<SetWndControll>() == null; i++)
                m_Game.Run("call MainScreenControll SetOnClick", "wait 0.5");
            // After five attempts this wait is the final check and fails the test if the window
            // never opened.
            m_Game.WaitFor(() => Find<SetWndControll>() != null);
            m_Game.Run("wait 0.5");
        }

        /// <summary>
        /// Returns through the maid button, retrying up to five times for the same slide reason as
        /// OpenSettings, until the settings window is gone and the maid window is shown.
        /// </summary>
        void BackToMainScreen()
        {
            for (int i = 0; i < 5 && Find<SetWndControll>() != null; i++)
                m_Game.Run("call MainScreenControll MaidOnClick", "wait 0.5");
            m_Game.WaitFor(() => Find<MaidWndControll>() != null && Find<SetWndControll>() == null);
            m_Game.Run("wait 0.5");
        }

        /// <summary>
        /// Returns the first matching component under the host's root, or null when there is none.
        /// The tests rely on null to detect closed windows.
        /// </summary>
        T Find<T>() where T : Component
        {
            return m_Game.Host.Root.GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>The music source: the second AudioSource of the main object.</summary>
        static AudioSource Music()
        {
            // Indexing [1] throws if the object has fewer than two AudioSources.
            return GData.gameMainObject.GetComponents<AudioSource>()[1];
        }

        /// <summary>
        /// The player's server-side account record, found by the harness's name. First throws if no
        /// account has that name.
        /// </summary>
        GameServer.Player Self()
        {
            return m_Game.Server.Store.Accounts.Values.First(p => p.Name == GameHarness.Name);
        }

        /// <summary>The last call to the device whose text starts so.</summary>
        static string LastCall(string start)
        {
            // Returns null when no recorded call starts with the text, which is what J39's WaitFor
            // polls on.
            lock (AndroidJavaObject.Calls)
                return AndroidJavaObject.Calls.LastOrDefault(call => call.StartsWith(start));
        }
    }
}
