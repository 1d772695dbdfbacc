using System;
using System.Collections.Generic;
using System.Reflection;
using TELRELIN.GameData;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The vestiges tab's jobs, driven from the main screen through the windows' own handlers:
    /// a map, its point, the mates and the sortie (J31), a seeded battle played to its result
    /// and rewards (J32), the event maps of degree 40 and their chaos battle (J33).
    /// </summary>
    public class VestigesJobTests : IClassFixture<GameHarness>
    {
        readonly GameHarness m_Game;

        public VestigesJobTests(GameHarness game)
        {
            m_Game = game;
        }

        /// <summary>The active components of that type, in hierarchy order.</summary>
        static T[] FindAll<T>() where T : MonoBehaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject root in PlayerLoop.RootObjects())
                found.AddRange(root.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        static T Find<T>() where T : MonoBehaviour
        {
            T[] found = FindAll<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>The components of that type, inactive ones too (a row whose part the code hides).</summary>
        static T[] FindAny<T>() where T : MonoBehaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject root in PlayerLoop.RootObjects())
                found.AddRange(root.GetComponentsInChildren<T>(true));
            return found.ToArray();
        }

        static BattleWnd Battle()
        {
            BattleWnd battle = Find<BattleWnd>();
            return battle != null && battle.m_BattleAI != null ? battle : null;
        }

        /// <summary>The battle window's open prompt (quit, won, lost), or null.</summary>
        static CommonAskWnd BattleAsk()
        {
            BattleWnd battle = Battle();
            return battle == null ? null : (CommonAskWnd)typeof(BattleWnd).GetField("m_AskWnd", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(battle);
        }

        /// <summary>From the main screen (once its window has finished opening) to the vestiges window's degree menu.</summary>
        void OpenVestiges()
        {
            m_Game.Run("wait 2", "call MainScreenControll VestigesOnClick");
            m_Game.WaitFor(() => Find<VestigesWndControll>() != null && Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.MAINMENU);
            m_Game.Run("wait 1");
        }

        /// <summary>The first map of degree 1 and its points.</summary>
        string OpenFirstMap()
        {
            m_Game.Run("call VestigesMenuControll GoToMap", "wait 1", "call VestigesMapControll GotoPoint");
            m_Game.WaitFor(() => Find<VestigesPointControll>() != null);
            return m_Game.Run("wait 1", "show");
        }

        /// <summary>The point's sortie: the first mate if one is offered, the first team, the battle.</summary>
        void Sortie()
        {
            m_Game.Run("call VestigesPointControll OnClickPoint");
            m_Game.WaitFor(() => Find<SallyControll>() != null && Find<SallyControll>().m_NowScene != SallyControll.Scene.TIP);
            if (Find<MateSelect>() != null)
                m_Game.Run("call MateSelect ClickOn", "wait 1");
            m_Game.Run("call SallyControll Sally");
            m_Game.WaitFor(() => Battle() != null);
        }

        static bool Talking()
        {
            return (bool)typeof(BattleWnd).GetField("m_TalkMode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Battle());
        }

        /// <summary>
        /// Presses start until the battle's end prompt is up (a press runs four actions); a story
        /// told before a wave is skipped and its reward tip closed. The stories told.
        /// </summary>
        List<uint> PlayToTheEnd()
        {
            List<uint> stories = new List<uint>();
            for (int press = 0; press < 20 && BattleAsk() == null; press++)
            {
                if (Talking())
                {
                    uint story = (uint)typeof(BattleWnd).GetField("m_uStoryID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Battle());
                    m_Game.Run("call BattleWnd DialogSkip");
                    m_Game.WaitFor(() => GData.PlayerParams.m_StoryList[_GAMEDATA_.StoryType.CONNECT_STORY].Contains(story));
                    stories.Add(story);
                    Battle().m_AwardTipSet.SendMessage("Click");
                }
                m_Game.Run("call BattleWnd OnStart");
                for (int i = 0; i < 120 && !Battle().m_Start.activeSelf && BattleAsk() == null; i++)
                    PlayerLoop.Run(0.5f);
            }
            Assert.NotNull(BattleAsk());
            return stories;
        }

        /// <summary>
        /// The end prompt's button sends the orders; the reward screen is skipped to its end and
        /// closed, back to the point menu.
        /// </summary>
        string TakeTheResult()
        {
            BattleAsk().SendMessage("EnterClick");
            m_Game.WaitFor(() => Battle() == null && Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.AWARD);
            // The reward panel's own buttons (the window's m_AwardDrawControll).
            AwardDrawControll award = Find<VestigesWndControll>().m_AwardDrawControll;
            m_Game.Run("wait 1");
            award.SendMessage("skip");
            string screen = m_Game.Run("wait 1", "show");
            award.SendMessage("IsFriend");
            m_Game.Run("wait 1");
            if (Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.AWARD)
                award.SendMessage("NoInvite");
            m_Game.WaitFor(() => Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.POINTMENU);
            return screen;
        }

        GameServer.Player Self()
        {
            return m_Game.Server.Store.Accounts[PlayerPrefs.GetString("Account")];
        }

        /// <summary>
        /// Back to the maid window on the main screen, with the energy the test spent given back
        /// on both sides (the other tabs' tests count on it).
        /// </summary>
        void Leave(DateTime energyReference)
        {
            Self().EnergyReference = energyReference;
            GData.PlayerParams.LoadEnergy(new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Resources { Energy = Self().EnergySeconds() });
            m_Game.Run("call MainScreenControll MaidOnClick");
            m_Game.WaitFor(() => Find<MaidWndControll>() != null);
        }

        [Fact]
        public void J31_PointMateAndSortieStartASeededBattle()
        {
            // Another player on the server is offered as a mate.
            GameServer.Player other = m_Game.Server.Store.CreatePlayer(string.Empty, "Mate" + Guid.NewGuid().ToString("N").Substring(0, 4), 2, 1002, string.Empty);
            DateTime reference = Self().EnergyReference;
            OpenVestiges();
            float energy = GData.PlayerParams.GetEnergy();

            string points = OpenFirstMap();
            m_Game.Run("call VestigesPointControll OnClickPoint");
            m_Game.WaitFor(() => Find<MateSelect>() != null);
            string mates = m_Game.Run("wait 1", "show");
            m_Game.Run("call MateSelect ClickOn", "wait 1", "call SallyControll Sally");
            m_Game.WaitFor(() => Battle() != null);
            string battle = m_Game.Run("wait 1", "show");
            GameServer.Player self = Self();

            Assert.Contains("m_MapName label: Old Well\n", points);
            Assert.Contains("m_PointName label: Well 1N1\n", points);
            Assert.Contains("m_Energy label: 3\n", points);
            Assert.Contains(" label: " + other.Name + "\n", mates);
            Assert.Contains("BattleWnd(Clone)/m_Round label: 1/2\n", battle);
            Assert.Contains("BattleWnd(Clone)/m_MenuPoint label: Well 1N1\n", battle);
            string invite = (string)typeof(SallyControll).GetField("m_pMateInviteID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<VestigesWndControll>().m_SallyControll);
            Assert.Equal(2, self.Battle.adventurers.Length);
            Assert.Equal(m_Game.Server.Store.FindInvite(invite).Leader, self.Battle.adventurers[1].lUniqueID);
            // The mate's last login (the invite panel's "Last seen") is kept as its date.
            long login = m_Game.Server.Store.FindInvite(invite).LoginTime.Ticks;
            Assert.InRange(GData.PlayerParams.m_StrangerLoginTime[invite], login - TimeSpan.TicksPerSecond, login + TimeSpan.TicksPerSecond);
            Assert.True(GData.PlayerParams.GetEnergy() <= energy - 3);

            // Quitting counts as a loss: the orders go back and nothing is won.
            m_Game.Run("call BattleWnd LeaveBattle");
            BattleAsk().SendMessage("EnterClick");
            m_Game.Run("wait 1");
            string award = TakeTheResult();
            Assert.Contains("m_AwardDrawControll/m_Exp label: 0\n", award);
            Assert.Null(self.Battle);
            Leave(reference);
        }

        [Fact]
        public void J32_ABattlePlayedToTheEndBooksItsRewards()
        {
            DateTime reference = Self().EnergyReference;
            // The player sat at full energy for ten more points' time: the point's 3 are spent from
            // the limit, here and when the client takes the server's figure with the result.
            long limit = GData.PlayerParams.GetEnergyLimit();
            Self().EnergyReference = DateTime.UtcNow.AddSeconds(-(limit + 10) * 300);
            OpenVestiges();
            GameServer.Player self = Self();
            long exp = GData.PlayerParams.m_lExp;
            OpenFirstMap();

            // The boss Golem drops its adventurer and its item for sure in this battle.
            _MONSTERDATA_ golem = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(3);
            golem.nDropProb = golem.nDropItemProb = 100;
            Sortie();
            BattleWnd battle = Battle();
            List<uint> stories = PlayToTheEnd();
            bool won = battle.m_nBattleEnd == 1;
            string award = TakeTheResult();
            string points = m_Game.Run("show");
            golem.nDropProb = 10;
            golem.nDropItemProb = 50;

            // The server replayed the seed with the reported orders and came to the client's outcome.
            Assert.True(won, "the battle was lost:\n" + award);
            Assert.Contains("m_AwardDrawControll/m_Exp label: 30\n", award);
            Assert.Contains("m_AwardDrawControll/m_Crystal label: 1\n", award);
            Assert.Equal(exp + 30, GData.PlayerParams.m_lExp);
            Assert.Equal(limit - 3, (long)(self.EnergySeconds() / 300));
            Assert.Equal(limit - 3, GData.PlayerParams.GetEnergy());
            Assert.Equal(1u, self.Map[0]);
            // The story told before the boss wave was saved from inside the battle (witch: 4000 + 3).
            Assert.Equal(new List<uint> { 4003 }, stories);
            Assert.Contains(4003u, self.Stories);
            Assert.Contains(4003u, GData.PlayerParams.m_StoryList[_GAMEDATA_.StoryType.CONNECT_STORY]);
            // The cleared point opens the next.
            Assert.Contains("m_PointName label: Well 2N2\n", points);
            // The won adventurer and item are the player's, on the server and in the client's lists.
            Assert.Contains(self.Adventurers, a => a.uAdventurerID == 1004);
            Assert.All(self.Adventurers, a => Assert.True(GData.PlayerParams.m_AdventurerList.ContainsKey(a.lUniqueID)));
            Assert.Contains(GData.PlayerParams.m_Items, i => i.uProto == 502);
            Leave(reference);
        }

        [Fact]
        public void J33_EventMapsAndTheirChaosBattle()
        {
            DateTime reference = Self().EnergyReference;
            OpenVestiges();

            Array.Find(FindAll<VestigesMenuControll>(), m => m.m_Degree == 40).GoToMap();
            m_Game.WaitFor(() => Find<VestigesMapControll>() != null && Find<VestigesMapControll>().m_Degree == 40);
            string maps = m_Game.Run("wait 1", "show");
            Array.Find(FindAll<VestigesMapControll>(), m => m.m_ActivityID == 1).SendMessage("GotoPoint");
            m_Game.WaitFor(() => Find<VestigesWndControll>().m_NowScene == VestigesWndControll.Scene.POINTMENU && FindAny<VestigesPointControll>().Length > 0);
            m_Game.Run("wait 1");
            // The row hides the parent of its tries label, which in a placeholder prefab is the row itself.
            VestigesPointControll point = FindAny<VestigesPointControll>()[0];
            point.SendMessage("OnClickPoint");
            m_Game.WaitFor(() => Find<SallyControll>() != null && Find<SallyControll>().m_NowScene != SallyControll.Scene.TIP);
            if (Find<MateSelect>() != null)
                m_Game.Run("call MateSelect ClickOn", "wait 1");
            m_Game.Run("call SallyControll Sally");
            m_Game.WaitFor(() => Battle() != null);

            Assert.Equal(5, GData.PlayerParams.m_AllActivityData.Count);
            Assert.Contains("m_MapName label: Bat rift \n", maps);
            Assert.Contains("m_MapName label: Trial Hall\n", maps);
            Assert.Contains("m_MapName label: Ogre Den\n", maps);
            Assert.Contains("m_MapName label: Maid Hall\n", maps);
            Assert.Contains("m_MapName label: Fort War\n", maps);
            // The time left as it is when the server answers, below the week the events run.
            Assert.Contains("m_EfectTimeNumber label: 6d23h", maps);
            Assert.Equal("Bat rift I", point.m_PointName.text);
            Assert.IsType<ChaosBattle>(Battle().m_BattleAI);

            m_Game.Run("call BattleWnd LeaveBattle");
            BattleAsk().SendMessage("EnterClick");
            m_Game.Run("wait 1");
            TakeTheResult();
            Leave(reference);
        }

        [Fact]
        public void J33_ATrialHallPointAllowsTwoTries()
        {
            DateTime reference = Self().EnergyReference;
            OpenVestiges();
            Array.Find(FindAll<VestigesMenuControll>(), m => m.m_Degree == 40).GoToMap();
            m_Game.WaitFor(() => Find<VestigesMapControll>() != null && Find<VestigesMapControll>().m_Degree == 40);
            m_Game.Run("wait 1");
            Array.Find(FindAll<VestigesMapControll>(), m => m.m_ActivityID == 2).SendMessage("GotoPoint");
            m_Game.WaitFor(() => Find<VestigesPointControll>() != null);
            m_Game.Run("wait 1");
            string first = m_Game.Run("show");

            for (int tries = 0; tries < 2; tries++)
            {
                Sortie();
                m_Game.Run("call BattleWnd LeaveBattle");
                BattleAsk().SendMessage("EnterClick");
                m_Game.Run("wait 1");
                TakeTheResult();
                m_Game.Run("wait 1");
            }
            string spent = m_Game.Run("show");
            m_Game.Run("call VestigesPointControll OnClickPoint");
            string refused = m_Game.Run("show");
            m_Game.Run("call CommonAskWnd EnterClick");

            Assert.Contains("m_PointName label: Trial 1\n", first);
            Assert.Contains("m_Times label: 2\n", first);
            Assert.Contains("m_Times label: 0\n", spent);
            Assert.Contains("m_ContentLabel label: You have no tries left at this point.\n", refused);
            Assert.Null(Battle());
            Leave(reference);
        }
    }
}
