using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The start path (title, server choice, character creation, account and map login) ends on the
    /// main screen with the new player's data.
    /// </summary>
    public class StartPathTests : IClassFixture<GameHarness>
    {
        readonly GameHarness m_Game;

        public StartPathTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void NewCharacterReachesTheMainScreen()
        {
            string screen = m_Game.StartScreen;

            Assert.Contains("/m_MainName label: " + GameHarness.Name + "\n", screen);
            Assert.Contains("/m_MainLevel label: 1\n", screen);
            Assert.Contains("/m_MainCystal label: 0\n", screen);
            Assert.Contains("/MaidWnd(Clone)/m_ServantTitle label: Witch\n", screen);
            Assert.Equal(GameHarness.Name, GData.PlayerParams.m_pName);
            Assert.Equal(1, GData.PlayerParams.m_cServant);
            Assert.NotEqual(0u, GData.PlayerParams.m_uFlag & 2);
            Assert.Contains(GData.PlayerParams.m_lLeader, GData.PlayerParams.m_AdventurerList.Keys);
            Assert.NotEqual(string.Empty, PlayerPrefs.GetString("Account"));
        }
    }
}
