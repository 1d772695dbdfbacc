using System;
using System.IO;
using TELRELIN.GameData;
using UnityEngine;
using Xunit;

// The game runs on static state (GData, the tables, the frame loop): no test may run beside it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRELIN.Tests
{
    /// <summary>
    /// The game as the Player runs it, booted afresh for each test class (a class fixture): the
    /// server stand-in on free loopback ports, a fresh PlayerPrefs file, the start path (title,
    /// server choice, character creation, login, tutorial skipped) up to the main screen with the
    /// maid window. Job tests drive Player commands from there. The tables cannot be loaded twice in
    /// one process, so a later boot keeps the ones loaded first: it starts with the Patch setting
    /// type, for which GameMainObject loads no local XML.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        public const string Name = "Tester";

        public GameServer.Server Server { get; } = new GameServer.Server();
        public global::Player.Host Host { get; } = new global::Player.Host();
        public string PrefsFile { get; } = Path.Combine(Path.GetTempPath(), "telrelin-prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        public GameHarness()
        {
            // The game of the test class before ends here: its scene goes, so only this game runs.
            foreach (GameObject root in PlayerLoop.RootObjects())
                UnityEngine.Object.Destroy(root);
            PlayerLoop.RunFrame();
            // A linked account's token lives in a static for the process; a new start has none.
            GData.g_pToken = string.Empty;
            GData.g_pLinkAccount = string.Empty;
            Server.Start(0, 0);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
            Host.Boot(s_Booted ? new[] { "g_SettingType=Patch" } : new string[0]);
            s_Booted = true;
            _GAMEDATA_<uint, _CONNECTION_>.GetByIndex(0).wPort = (ushort)Server.AccountPort;
            Run("wait 0.5",
                "call TitleControll OpenServerMenu",
                "call ServerSet ServerSelect",
                "call TitleControll TitleClick",
                "type CreateCharacterControll m_CreateName " + Name,
                "call CreateCharacterControll CheckNameRepeat");
            WaitFor(() => Host.Execute("call SelectServantControll SelectWitch") == string.Empty);
            Run("call SelectServantControll TipOpen",
                "call SelectServantControll TipEnter");
            WaitFor(() => Host.Execute("call SelectAdventurerControll SelectAdventurer 1001 m_AdventurerList") == string.Empty);
            Run("call SelectAdventurerControll SelectAdventurerEnter",
                "call SelectAdventurerControll TipEnter");
            WaitFor(() => GData.PlayerParams.m_pName == Name && Host.Screen().Contains("/TutorialWnd"));
            // A new player starts in the tutorial; its skip button sets flag bit 2 and opens the ruins.
            Run("call TutorialWnd SkipTutorial",
                "call CommonAskWnd EnterClick");
            WaitFor(() => (GData.PlayerParams.m_uFlag & 2) != 0 && Host.Screen().Contains("/VestigesWnd"));
            Run("call MainScreenControll MaidOnClick");
            WaitFor(() => Host.Screen().Contains("/MaidWnd(Clone)/"));
            StartScreen = Host.Screen();
        }

        /// <summary>The screen at the end of the start path, before any job test ran.</summary>
        public string StartScreen { get; private set; }

        /// <summary>
        /// Back on the main screen with the maid window, where every job test starts, whatever the
        /// test before it left open.
        /// </summary>
        public void Home()
        {
            if (Host.Screen().Contains("/MaidWnd(Clone)/"))
                return;
            Run("call MainScreenControll MaidOnClick");
            WaitFor(() => Host.Screen().Contains("/MaidWnd(Clone)/"));
        }

        /// <summary>Runs Player commands; a command that answers with an error fails the test.</summary>
        public string Run(params string[] lines)
        {
            string output = string.Empty;
            foreach (string line in lines)
            {
                string answer = Host.Execute(line);
                Assert.False(answer.StartsWith("error"), answer);
                output += answer;
            }
            return output;
        }

        /// <summary>Runs frames until the condition holds (at most 10 seconds).</summary>
        public void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
                PlayerLoop.Run(0.2f);
            Assert.True(condition(), "timed out; screen:\n" + Host.Screen());
        }

        static bool s_Booted;

        /// <summary>Stops this game's server; its scene goes when the next game boots.</summary>
        public void Dispose()
        {
            Server.Stop();
            File.Delete(PrefsFile);
        }
    }
}
