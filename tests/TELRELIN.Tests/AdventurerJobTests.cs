using System;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using Server = GameServer.Server;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The adventurer tab's jobs (J8–J18), each from the main screen through the window's own
    /// handlers to the server stand-in and back. Adventurers, items and crystals a job needs are
    /// put in the server's store first and sent to the client, as the game's back end would.
    /// </summary>
    public class AdventurerJobTests : IClassFixture<GameHarness>
    {
        readonly GameHarness m_Game;

        public AdventurerJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void J08_OrganizeTeamAndClearIt()
        {
            OpenAdventurerTab(0, 1002);
            Goto<AdventurerOrganize>("GotoAdventurerOrganize");
            m_Game.Run("call AdventurerOrganize MateSelect");
            M2C_DB_ADVENTURER_DATA mate = ClickFirstAdventurer();
            m_Game.WaitFor(() => GData.PlayerParams.m_Team[1] == mate.lUniqueID);
            Assert.Contains("/m_TeamList[0]/m_TMateName label: " + Name(mate) + "\n", m_Game.Run("show"));
            Assert.True(IsTeam(1, mate.lUniqueID));

            m_Game.Run("call AdventurerOrganize ClearTeam");
            m_Game.WaitFor(() => GData.PlayerParams.m_Team[1] == 0);
            Assert.False(IsTeam(1, mate.lUniqueID));
            Assert.NotEqual(0, GData.PlayerParams.m_Team[0]);
            BackToMainScreen();
        }

        [Fact]
        public void J09_ListLockAndDetail()
        {
            OpenAdventurerTab(0, 1003);
            Goto<AdventurerList>("GotoAdventurerList");
            // Picking a sort re-sorts the open list at once; the date sort is picked back after.
            m_Game.Run("call AdventurerList OrderClick", "call Order RankClick");
            Assert.Contains("/m_OrderLabel label: " + Text(1025) + "\n", m_Game.Run("show"));
            Assert.Equal(GData.PlayerParams.GetAdventurerList()[0].lUniqueID, Component<AdventurerSet>().GetAdventurerData().lUniqueID);
            m_Game.Run("call AdventurerList OrderClick", "call Order GetClick");
            M2C_DB_ADVENTURER_DATA data = ClickFirstAdventurer();

            m_Game.Run("call AdventurerMessageSet LockAdventurer");
            m_Game.WaitFor(() => (GData.PlayerParams.m_AdventurerList[data.lUniqueID].uFlag & 1u) != 0);
            m_Game.Run("call AdventurerMessageSet UnlockAdventurer");
            m_Game.WaitFor(() => (GData.PlayerParams.m_AdventurerList[data.lUniqueID].uFlag & 1u) == 0);

            m_Game.Run("call AdventurerMessageSet DetailOpen");
            Assert.Contains("label: " + Name(data) + "\n", m_Game.Run("show"));
            m_Game.Run("call AdventurerList DetailClose");
            // Back from the equipment view, the list takes the scene changes again.
            ClickFirstAdventurer();
            m_Game.Run("call AdventurerMessageSet EquipOpen");
            m_Game.WaitFor(() => Active<ItemListControll>());
            m_Game.Run("call ItemListControll LeaveItemList");
            m_Game.WaitFor(() => Active<AdventurerList>());
            BackToMainScreen();
        }

        [Fact]
        public void J10_StrengthenTakesTheSacrificesExperience()
        {
            OpenAdventurerTab(0, 1004);
            Goto<AdventurerStrengthen>("GotoAdventurerStrengthen");
            M2C_DB_ADVENTURER_DATA eater = ClickFirstAdventurer();
            M2C_DB_ADVENTURER_DATA sacrifice = ClickFirstAdventurer();
            Assert.NotEqual(eater.lUniqueID, sacrifice.lUniqueID);

            // Too few crystals: the client asks to buy some and sends nothing.
            m_Game.Run("call AdventurerStrengthen onClickEnter");
            Assert.Contains(Text(447), m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd BlackMarkClick");
            Assert.True(GData.PlayerParams.m_AdventurerList.ContainsKey(sacrifice.lUniqueID));

            long cost = AdventurerStrengthen.STRENGTHEN_COST * eater.cLevel;
            m_Game.Server.ChangePlayer(GameHarness.Name, player => player.Crystal = cost + 50);
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == cost + 50);
            m_Game.Run("call AdventurerStrengthen onClickEnter");
            m_Game.WaitFor(() => !GData.PlayerParams.m_AdventurerList.ContainsKey(sacrifice.lUniqueID));
            Assert.Equal(50, GData.PlayerParams.GetCrystal());
            Assert.True(GData.PlayerParams.m_AdventurerList[eater.lUniqueID].lExp > eater.lExp);
            string screen = m_Game.Run("show");
            Assert.Contains("/m_SuccessLevel[1] label: " + GData.PlayerParams.m_AdventurerList[eater.lUniqueID].cLevel + "\n", screen);
            Assert.Contains("/m_MainCystal label: 50\n", screen);
            BackToMainScreen();
        }

        [Fact]
        public void J11_RankUpUsesTheMaterialsOfItsRow()
        {
            // A rank-3 Ayla, with a rank-1 Ayla as the material.
            long[] ids = OpenAdventurerTab(3000, 1001, 1001);
            int aylas = GData.PlayerParams.m_AdventurerList.Values.Count(a => a.uAdventurerID == 1001);
            m_Game.Server.ChangePlayer(GameHarness.Name, player => player.FindAdventurer(ids[1]).cRank = 3);
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[ids[1]].cRank == 3);
            Goto<AdventurerRankUp>("GotoAdventurerRankUp");
            m_Game.Run("call AdventurerRankUp onSetMainAdventurer");
            Tap(ids[1]);
            m_Game.Run("call AdventurerRankUp MsgSelect");
            // The _RANKUPDATA_ row of race 1, type 1, rank 3: one other Ayla for 3000 crystals.
            Assert.Contains("/m_NeedCrystal label: 3000\n", m_Game.Run("show"));

            m_Game.Run("call AdventurerRankUp onClickEnter");
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[ids[1]].cRank == 4);
            Assert.Equal(0, GData.PlayerParams.GetCrystal());
            Assert.Equal(aylas - 1, GData.PlayerParams.m_AdventurerList.Values.Count(a => a.uAdventurerID == 1001));
            string screen = m_Game.Run("show");
            Assert.Contains("/m_SuccessRank[1] label: 4\n", screen);
            Assert.Contains("/m_MainCystal label: 0\n", screen);
            // Ayla's book entry (J3) has the highest rank of the Aylas held, 4 or more now.
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerBookList.ContainsKey(1)
                && GData.PlayerParams.m_AdventurerBookList[1].cMaxRank >= GData.PlayerParams.m_AdventurerList.Values.Where(a => a.uAdventurerID == 1001).Max(a => a.cRank));
            BackToMainScreen();

            // Rank 10 has no row: after that rank-up the screen shows no cost and its buttons work on.
            OpenAdventurerTab(9000, 1001);
            m_Game.Server.ChangePlayer(GameHarness.Name, player => player.FindAdventurer(ids[1]).cRank = 9);
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[ids[1]].cRank == 9);
            Goto<AdventurerRankUp>("GotoAdventurerRankUp");
            m_Game.Run("call AdventurerRankUp onSetMainAdventurer");
            Tap(ids[1]);
            m_Game.Run("call AdventurerRankUp MsgSelect");
            Assert.Contains("/m_NeedCrystal label: 9000\n", m_Game.Run("show"));
            m_Game.Run("call AdventurerRankUp onClickEnter");
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[ids[1]].cRank == 10);
            m_Game.Run("wait 5");
            Assert.DoesNotContain("/m_NeedCrystal label: 9000\n", m_Game.Run("show"));
            BackToMainScreen();
        }

        [Fact]
        public void J12_SellAdventurersForCrystals()
        {
            long[] ids = OpenAdventurerTab(100, 1005);
            Goto<AdventurerDelet>("GotoAdventurerSell");
            // The prefab's money label starts at "0"; the placeholder's starts empty, so the
            // screen's clear button puts the 0 there first.
            m_Game.Run("call AdventurerDelet onSelectReset");
            Tap(ids[0]);
            m_Game.Run("call AdventurerDelet onSelectOK");
            // Level 1, rank 1, sell rate 50: 1 * 100 * 1 * 50 crystals.
            Assert.Contains("/m_AlertGetMoney label: 5000\n", m_Game.Run("show"));
            m_Game.Run("call AdventurerDelet onAlert2OK");
            m_Game.WaitFor(() => !GData.PlayerParams.m_AdventurerList.ContainsKey(ids[0]));
            Assert.Equal(5100, GData.PlayerParams.GetCrystal());
            Assert.Contains("/m_MainCystal label: 5100\n", m_Game.Run("show"));
            BackToMainScreen();
        }

        /// <summary>Ayla and a sacrifice of that adventurer chosen in the skill combine window.</summary>
        long[] ChooseForSkillCombine(uint sacrifice)
        {
            long[] ids = OpenAdventurerTab(SkillCombine.SKILLCOMBINE_COST, 1001, sacrifice);
            ChooseForSkillCombine(ids[0], ids[1]);
            return ids;
        }

        void ChooseForSkillCombine(long eater, long sacrifice)
        {
            Goto<SkillCombine>("GotoSkillCombine");
            m_Game.Run("call SkillCombine onSetMainAdventurer");
            Tap(eater);
            m_Game.Run("call SkillCombine MsgSelect", "call SkillCombine onSetSacAdventurer");
            Tap(sacrifice);
            m_Game.Run("call SkillCombine MsgSelect");
        }

        void EnterSkillCombine(long sacrifice)
        {
            m_Game.Run("call SkillCombine onClickEnter");
            // A VIP is asked whether to use the bonus; without it the plain cost is paid.
            if (GData.PlayerParams.GetSkillBonusUp() > 0)
                m_Game.Run("call CommonAskWnd BlackMarkClick");
            m_Game.WaitFor(() => !GData.PlayerParams.m_AdventurerList.ContainsKey(sacrifice));
        }

        [Fact]
        public void J13_SkillCombineRaisesTheSkillOfTheSacrificesGroup()
        {
            long[] ids = ChooseForSkillCombine(1004);
            // _PROBUPDATA_: 80% for a level-1 skill, no bonus for a rank-1 sacrifice.
            Assert.Contains("/m_Prepare[0] label: 80%\n", m_Game.Run("show"));
            EnterSkillCombine(ids[1]);
            // Both have Cleave (group 101, _MERGEDATA_ row 101): Ayla's Cleave goes to level 2.
            Assert.Equal(1101u, GData.PlayerParams.m_AdventurerList[ids[0]].uSkills[0]);
            Assert.Equal(0, GData.PlayerParams.GetCrystal());
            string screen = m_Game.Run("show");
            Assert.Contains("/m_SuccessSkillName label: Cleave\n", screen);
            Assert.Contains("/m_SuccessSkillLevel label: Lv.2\n", screen);
            BackToMainScreen();

            // Level 2 is Cleave's top row: another Cleave leaves the skills as they are, with
            // the free slots still free.
            long dena = OpenAdventurerTab(SkillCombine.SKILLCOMBINE_COST, 1004)[0];
            ChooseForSkillCombine(ids[0], dena);
            EnterSkillCombine(dena);
            Assert.Equal(new uint[] { 1101, 0, 0 }, GData.PlayerParams.m_AdventurerList[ids[0]].uSkills.Take(3).ToArray());
            Assert.Contains("/m_SuccessSkillName label: " + Text(466) + "\n", m_Game.Run("show"));
            BackToMainScreen();
        }

        [Fact]
        public void J13_SkillCombineOfAnotherGroupLearnsASkillOfTheMergeRow()
        {
            long[] ids = ChooseForSkillCombine(1002);
            // Brin's Flare (group 102): row 102 offers the skills Ayla lacks, first three shown.
            string screen = m_Game.Run("show");
            Assert.Contains("/m_SacSkillName[0] label: Mend\n", screen);
            Assert.Contains("/m_SacSkillName[1] label: Strike\n", screen);
            Assert.Contains("/m_Prepare[0] label: 50%\n", screen);
            EnterSkillCombine(ids[1]);
            Assert.Equal(new uint[] { 101, 103, 0 }, GData.PlayerParams.m_AdventurerList[ids[0]].uSkills.Take(3).ToArray());
            Assert.Contains("/m_SuccessSkillName label: Mend\n", m_Game.Run("show"));
            BackToMainScreen();
        }

        [Fact]
        public void J14_SkillDeleteEmptiesTheSlot()
        {
            long[] ids = OpenAdventurerTab(0, 1002);
            Goto<SkillDelet>("GotoSkillDelet");
            m_Game.Run("call SkillDelet onSetMainAdventurer");
            Tap(ids[0]);
            m_Game.Run("call SkillDelet MsgSelect", "call SkillDelet onClickSkill1");
            Assert.Contains(string.Format(Text(474), "Flare Lv.1"), m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList[ids[0]].uSkills[0] == 0);
            BackToMainScreen();
        }

        [Fact]
        public void J15_PeculiarityChangeTakesTheSacrificesTrait()
        {
            long[] ids = OpenAdventurerTab(Server.PeculiarityChangeCost, 1003, 1004);
            Goto<PeculiarityChange>("GotoPeculiarityChange");
            m_Game.Run("call PeculiarityChange onSetMainAdventurer");
            Tap(ids[0]);
            m_Game.Run("call PeculiarityChange MsgSelect", "call PeculiarityChange onSetSacAdventurer");
            Tap(ids[1]);
            m_Game.Run("call PeculiarityChange MsgSelect", "call PeculiarityChange onClickEnter");
            if (GData.PlayerParams.GetSkillBonusUp() > 0)
                m_Game.Run("call CommonAskWnd BlackMarkClick");
            m_Game.WaitFor(() => !GData.PlayerParams.m_AdventurerList.ContainsKey(ids[1]));
            // Cato had trait 1 (Vanguard); Dena's is 2 (Bulwark).
            Assert.Equal(2u, GData.PlayerParams.m_AdventurerList[ids[0]].uPecuiliarity);
            Assert.Equal(0, GData.PlayerParams.GetCrystal());
            Assert.Contains(Text((uint)PECULIARITYCHANGE_STRING.CHG_SUCCESS), m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMainScreen();
        }

        [Fact]
        public void J16_EquipAnItemFromTheItemList()
        {
            long[] ids = OpenAdventurerTab(0, 1002);
            long item = GiveItem(502, 1);
            Goto<ItemListControll>("GotoEquipList");
            TapItem(item);
            Assert.Contains("/m_NameLabel label: Charm\n", m_Game.Run("show"));
            m_Game.Run("call ItemDetailWnd OnSellItemClick");
            m_Game.WaitFor(() => Active<AdventurerSet>());
            // The adventurer choice has a sort menu of its own (the item menu stays closed); the date sort is picked back after.
            m_Game.Run("call ItemListControll OrderClick2", "call Order RankClick");
            Assert.Contains("/m_OrderLabel2 label: " + Text(1025) + "\n", m_Game.Run("show"));
            m_Game.Run("call ItemListControll OrderClick2", "call Order GetClick");
            Tap(ids[0]);
            m_Game.Run("call ItemListControll MsgSelect");
            m_Game.WaitFor(() => GData.PlayerParams.m_Items.Single(i => i.lUniqueID == item).lAdventurer == ids[0]);
            BackToMainScreen();
        }

        [Fact]
        public void J17_WorkshopMakesTheAdventurersWeapon()
        {
            long[] ids = OpenAdventurerTab(600, 1001, 1002);
            long ore = GiveItem(601, 1);
            // Only adventurers of rank 7 and level 65 or more can have their weapon made, and Brin has none.
            m_Game.Server.ChangePlayer(GameHarness.Name, player =>
            {
                foreach (long id in ids)
                {
                    player.FindAdventurer(id).cRank = 7;
                    player.FindAdventurer(id).cLevel = 65;
                }
            });
            m_Game.WaitFor(() => ids.All(id => GData.PlayerParams.m_AdventurerList[id].cLevel == 65));
            Goto<ItemWorkShopControll>("GotoItemWorkShop");
            m_Game.Run("call ItemWorkShopControll onSetMainAdventurer");
            // A drag on a card turns the list to its next page; a new sort relabels the list without Brin.
            m_Game.Run("call ListDragDetection OnDrag -100,0", "wait 1");
            Assert.Equal(-600f, Component<ItemWorkShopControll>().m_ListPanel.transform.localPosition.x);
            m_Game.Run("call ItemWorkShopControll OrderClick", "call Order RankClick");
            Assert.Contains("/m_OrderLabel label: " + Text(1025) + "\n", m_Game.Run("show"));
            m_Game.Run("call ItemWorkShopControll OrderClick", "call Order GetClick");
            Assert.Contains("/m_OrderLabel label: " + Text(1024) + "\n", m_Game.Run("show"));
            Tap(ids[0]);
            // Ayla's weapon is the short sword; its _WORKSHOPDATA_ row 1 takes one iron ore and 500 crystals.
            m_Game.Run("call ItemWorkShopControll onClickNormalMake");
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == 100);
            Assert.DoesNotContain(GData.PlayerParams.m_Items, i => i.lUniqueID == ore);
            Assert.Contains(GData.PlayerParams.m_Items, i => i.uProto == 501);
            Assert.Contains("/m_TipLabel label: Short sword\n", m_Game.Run("show"));
            BackToMainScreen();
        }

        [Fact]
        public void J18_SellItemsForCrystals()
        {
            OpenAdventurerTab(0);
            long ore = GiveItem(601, 3);
            Goto<ItemListControll>("GotoSellItemList");
            TapItem(ore);
            // The count starts at the whole stack; one less is sold.
            m_Game.Run("call SellItemCheckWnd OnLeftBtnClick", "call SellItemCheckWnd OnSellItemClick");
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == 40);
            Assert.Equal(1u, GData.PlayerParams.m_Items.Single(i => i.lUniqueID == ore).uCount);
            Assert.Contains(Text(433) + " 40", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            BackToMainScreen();
        }

        /// <summary>
        /// While the tutorial flag is clear, the sell, rank-up and skill-combine lists set their
        /// cards' button message by name at run time; the name must be a handler the card has (the
        /// Player's call goes to the handler directly, so a wrong name would not show elsewhere).
        /// </summary>
        [Fact]
        public void CardButtonsNameTheCardsHandlerDuringTheTutorial()
        {
            OpenAdventurerTab(0, 1006);
            uint flag = GData.PlayerParams.m_uFlag;
            GData.PlayerParams.m_uFlag &= ~2u;
            try
            {
                Goto<AdventurerDelet>("GotoAdventurerSell");
                AssertCardHandlers();
                BackToMainScreen();
                Goto<AdventurerRankUp>("GotoAdventurerRankUp");
                m_Game.Run("call AdventurerRankUp onSetMainAdventurer");
                AssertCardHandlers();
                BackToMainScreen();
                Goto<SkillCombine>("GotoSkillCombine");
                m_Game.Run("call SkillCombine onSetMainAdventurer");
                AssertCardHandlers();
            }
            finally
            {
                GData.PlayerParams.m_uFlag = flag;
            }
            BackToMainScreen();
        }

        void AssertCardHandlers()
        {
            UIButtonMessage[] buttons = m_Game.Host.Root.GetComponentsInChildren<AdventurerSet>().Select(c => c.GetComponent<UIButtonMessage>()).Where(b => b != null && !string.IsNullOrEmpty(b.functionName)).ToArray();
            Assert.NotEmpty(buttons);
            foreach (UIButtonMessage button in buttons)
                Assert.NotNull(typeof(AdventurerSet).GetMethod(button.functionName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic));
        }

        /// <summary>
        /// Gives the player items of that kind in the store and waits for the client to have them.
        /// Returns the unique id of the item (or stack).
        /// </summary>
        long GiveItem(uint uProto, uint uCount)
        {
            long id = 0;
            m_Game.Server.ChangePlayer(GameHarness.Name, player => id = player.AddItem(m_Game.Server.Store, uProto, uCount).lUniqueID);
            m_Game.WaitFor(() => GData.PlayerParams.m_Items.Any(i => i.lUniqueID == id));
            return id;
        }

        /// <summary>
        /// Taps the row of that item in the open item list, as its button message would.
        /// </summary>
        void TapItem(long lUniqueID)
        {
            m_Game.Host.Root.GetComponentsInChildren<ItemControll>().First(c => c.m_Data != null && c.m_Data.lUniqueID == lUniqueID).SendMessage("ClickOn");
            m_Game.Run("wait 0.5");
        }

        static string Text(uint id)
        {
            return TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(id).pString;
        }

        /// <summary>
        /// Taps the first adventurer card of the open list (the first in hierarchy order, as the
        /// Player's call picks it) and returns its adventurer.
        /// </summary>
        M2C_DB_ADVENTURER_DATA ClickFirstAdventurer()
        {
            M2C_DB_ADVENTURER_DATA data = Component<AdventurerSet>().GetAdventurerData();
            m_Game.Run("call AdventurerSet BtnClick");
            return data;
        }

        /// <summary>
        /// Taps the card of that adventurer in the open list, as its button message would.
        /// </summary>
        void Tap(long lUniqueID)
        {
            AdventurerSet card = m_Game.Host.Root.GetComponentsInChildren<AdventurerSet>().First(c => c.GetAdventurerData() != null && c.GetAdventurerData().lUniqueID == lUniqueID);
            card.SendMessage("BtnClick");
            m_Game.Run("wait 0.5");
        }

        static string Name(M2C_DB_ADVENTURER_DATA data)
        {
            return TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ADVENTURERDATA_>.GetData(data.uAdventurerID).pName;
        }

        static bool IsTeam(int slot, long id)
        {
            return TELRELIN.GameData._ADVENTURERDATA_.IsTeam(slot, GData.PlayerParams.m_AdventurerList[id].uFlag);
        }

        /// <summary>
        /// Gives the player new adventurers of these kinds and sets the crystals, then opens the
        /// adventurer tab from the main screen. Returns the new adventurers' unique ids.
        /// </summary>
        long[] OpenAdventurerTab(long crystal, params uint[] kinds)
        {
            long[] ids = new long[kinds.Length];
            m_Game.Server.ChangePlayer(GameHarness.Name, player =>
            {
                for (int i = 0; i < kinds.Length; i++)
                    ids[i] = m_Game.Server.Store.NewAdventurer(player, kinds[i]).lUniqueID;
                player.Crystal = crystal;
            });
            m_Game.WaitFor(() => ids.All(GData.PlayerParams.m_AdventurerList.ContainsKey) && GData.PlayerParams.GetCrystal() == crystal);
            // A window still sliding in ignores the tab button, so it is pressed again until the
            // adventurer tab is there.
            m_Game.WaitFor(() =>
            {
                if (Active<AdventurerWndControll>() && Component<AdventurerWndControll>().m_NowScene == AdventurerWndControll.Scene.MAINMENU)
                    return true;
                m_Game.Run("call MainScreenControll AdventurerOnClick", "wait 0.5");
                return false;
            });
            return ids;
        }

        /// <summary>
        /// Opens a sub-window from the adventurer tab's menu and waits until it is there.
        /// </summary>
        void Goto<T>(string handler) where T : Component
        {
            m_Game.Run("call AdventurerWndControll " + handler);
            m_Game.WaitFor(() => Active<T>());
        }

        /// <summary>
        /// Back to the main screen with the adventurer tab's first menu, as its tab button does.
        /// </summary>
        void BackToMainScreen()
        {
            m_Game.Run("call MainScreenControll AdventurerOnClick");
            m_Game.WaitFor(() => Active<AdventurerWndControll>() && Component<AdventurerWndControll>().m_NowScene == AdventurerWndControll.Scene.MAINMENU);
        }

        T Component<T>() where T : Component
        {
            return m_Game.Host.Root.GetComponentsInChildren<T>()[0];
        }

        /// <summary>Whether a component of that type is on an active object of the game.</summary>
        bool Active<T>() where T : Component
        {
            return m_Game.Host.Root.GetComponentsInChildren<T>().Length > 0;
        }
    }
}
