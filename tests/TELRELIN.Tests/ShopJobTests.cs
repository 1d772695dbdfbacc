/*
 * Drives each shop job through the shop window's own handlers using the harness's command strings.
 * Each job is then checked three ways: the screen text from "show", the client's
 * GData.PlayerParams, and the account on the harness's server. Every test starts with Seed, so
 * points and reputation match on both sides before the shop opens. Every test ends with LeaveShop
 * back at the maid window, because the class fixture shares one running game across all tests and
 * each test opens the shop from the main screen. Points() and ServerPoints() both sum paid and
 * free points, so a job's cost is checked as a drop in that sum.
 */
using System.Linq;
using Oblefen.Tasks;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The shop tab (J19–J23) from the main screen: each job through the shop's own handlers, the
    /// request, the server stand-in's reply and the screen. Points and reputation are seeded on
    /// both sides first, as another job's reward would have left them; billing never pays.
    /// </summary>
    public class ShopJobTests : IClassFixture<GameHarness>
    {
        /// <summary>
        /// The one game, server and account shared by every test in this class through
        /// IClassFixture; whatever state one test leaves is what the next one sees.
        /// </summary>
        readonly GameHarness m_Game;

        public ShopJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void BuyPointsReachesTheStoreButNothingIsPaid()
        {
            Seed(0, 0);
            OpenShop();
            m_Game.Run("call ShopWndControll OpenBuyPoint");
            // Both the scene value and the page title are waited for, so the labels below are read
            // only once the buy-point page is actually shown.
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.BUYPOINT && Shop().m_BuyPointControll.m_Title.activeSelf);
            string screen = m_Game.Run("show");
            Assert.Contains("/m_Points label: 100 points\n", screen);
            Assert.Contains("/m_Cashs label: Price 30\n", screen);

            // The store's answer to a purchase goes to the server, which pays nothing: the receipt
            // stays pending and the points stay as they were.
            long points = Points();
            // OnBuyPoint presses the cloned product button; the second command hands
            // onQueryInventoryFinished the store's purchase data as JSON, then ';' and a
            // signature.
            m_Game.Run("call BuyPointControll OnBuyPoint m_CachedBuyPointBtn(Clone)",
                "call BuyPointControll onQueryInventoryFinished {\"productId\":\"points_1\",\"purchaseToken\":\"token-1\"};signature-1");
            // The label switching to the waiting text marks that the purchase was handed on;
            // points are then compared with the value read before it, on both sides.
            m_Game.WaitFor(() => m_Game.Run("show").Contains("/m_Cashs label: Waiting for the store\n"));
            Assert.Equal(points, Points());
            Assert.Equal(points, ServerPoints());

            // C2M_RequestPoint refreshes the points from the server.
            ServerPlayer().FreePoints += 40;
            // Only the server side was raised by 40, so the client reaching points + 40 shows the
            // value came from the server's answer; the main screen label is checked after that.
            m_Game.Run("call BuyPointControll OnRequestPoint x");
            m_Game.WaitFor(() => Points() == points + 40);
            Assert.Contains("/m_MainPoint label: " + (points + 40) + "\n", m_Game.Run("show"));

            // TouchBack returns to the shop's main menu first, so LeaveShop starts from the same
            // menu in every test.
            m_Game.Run("call BuyPointControll TouchBack");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.MAINMENU);
            LeaveShop();
        }

        [Fact]
        public void CrystalExchangeTurnsPointsIntoCrystals()
        {
            // Seed 60: the exchange offered costs 10 points for 100 crystals, so afterwards 60 −
            // 10 = 50 is left on both sides and crystals rise by exactly 100 from the value read
            // here.
            Seed(60, 0);
            long crystal = GData.PlayerParams.GetCrystal();
            OpenShop();
            m_Game.Run("call ShopWndControll OpenCrystalChange");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.CRYSTALCHANGE && Shop().m_CrystalChangeControll.m_Title.activeSelf);

            m_Game.Run("call CrystalChangeControll OnCrystalChange m_CachedBuyPointBtn(Clone)");
            Assert.Contains("/m_ContentLabel label: Exchange 10 points for 100 crystals?\n", m_Game.Run("show"));
            // EnterClick confirms the common ask window; the wait is on the crystal count, and the
            // points on both sides are checked after it.
            m_Game.Run("call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => GData.PlayerParams.GetCrystal() == crystal + 100);
            Assert.Equal(50, Points());
            Assert.Equal(50, ServerPoints());
            string screen = m_Game.Run("show");
            Assert.Contains("/m_MainCystal label: " + (crystal + 100) + "\n", screen);
            Assert.Contains("/m_MainPoint label: 50\n", screen);

            m_Game.Run("call CrystalChangeControll TouchBack");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.MAINMENU);
            LeaveShop();
        }

        [Fact]
        public void TooFewPointsForAnExchangeOffersTheBuyPointPage()
        {
            // Seed 5 is below the 10-point price of the same exchange, so confirming it leads to
            // the not-enough prompt instead of an exchange.
            Seed(5, 0);
            OpenShop();
            m_Game.Run("call ShopWndControll OpenCrystalChange");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.CRYSTALCHANGE && Shop().m_CrystalChangeControll.m_Title.activeSelf);

            // The first EnterClick confirms the exchange itself; the same ask window then shows
            // the not-enough text, and the server's 5 points are left untouched.
            m_Game.Run("call CrystalChangeControll OnCrystalChange m_CachedBuyPointBtn(Clone)", "call CommonAskWnd EnterClick");
            m_Game.WaitFor(() => m_Game.Run("show").Contains("/m_ContentLabel label: Not enough points. Buy points?\n"));
            Assert.Equal(5, ServerPoints());

            // Yes leaves for a new shop that opens on the buy-point page.
            m_Game.Run("call CommonAskWnd EnterClick");
            // Shop() is checked for null first because the old shop window is replaced while the
            // new one opens on the buy-point page.
            m_Game.WaitFor(() => Shop() != null && Shop().m_NowSence == ShopWndControll.Scene.BUYPOINT && Shop().m_BuyPointControll.m_Title.activeSelf);
            m_Game.Run("call BuyPointControll TouchBack");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.MAINMENU);
            LeaveShop();
        }

        [Fact]
        public void PointDrawsAddTheNewAdventurersToTheList()
        {
            // Costs are read from the mall cost table, so seeding one + ten buys exactly one
            // single draw and one ten-draw and leaves 0 points at the end.
            int one = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_DRAWCARDONE);
            int ten = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_DRAWCARDTEN);
            Seed(one + ten, 0);
            int count = GData.PlayerParams.m_AdventurerList.Count;
            OpenShop();
            m_Game.Run("call ShopWndControll OpenPointEgg");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.POINTEGG && Shop().m_PointDrawControll.m_Title.activeSelf);
            // The draw count is the integer division of the seeded points by the single-draw cost;
            // if ten were nine times one, the label would read 10.
            Assert.Contains("/m_PointDraw label: Draws: " + (one + ten) / one + "\n", m_Game.Run("show"));

            // One draw: the egg is pressed and pulled open, then the adventurer's details show.
            m_Game.Run("call DrawControll PointOneDraw");
            // The client's adventurer count growing marks the draw's answer; after it, exactly ten
            // points are left on both sides and the server holds one more adventurer.
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList.Count == count + 1);
            Assert.Equal(ten, Points());
            Assert.Equal(ten, ServerPoints());
            Assert.Equal(count + 1, ServerPlayer().Adventurers.Count);
            // A press followed by a drag of 0,200 pulls the egg open; the model background
            // becoming active marks the reveal.
            m_Game.Run("call EggEffect Press", "call EggEffect Drag 0,200");
            m_Game.WaitFor(() => Shop().m_PointDrawControll.m_ModelBG.activeSelf);
            m_Game.Run("call DrawControll OpenOneDrawDetail");
            // The expected name is looked up by the ID of the server's last added adventurer, so
            // the check holds whichever adventurer was drawn.
            string name = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(ServerPlayer().Adventurers.Last().uAdventurerID).pName;
            Assert.Contains("/m_OneDrawDetail/m_DetailName label: " + name + "\n", m_Game.Run("show"));
            m_Game.Run("call OneDrawDetail OneDrawDetailClose");
            m_Game.WaitFor(() => Shop().m_PointDrawControll.m_Title.activeSelf);

            // Ten draws.
            m_Game.Run("call DrawControll PointTenDraw");
            // The ten-draw adds ten more, count + 11 in all, and takes the remaining ten points
            // down to 0.
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList.Count == count + 11);
            Assert.Equal(0, Points());
            Assert.Equal(0, ServerPoints());
            Assert.Equal(count + 11, ServerPlayer().Adventurers.Count);
            // Skip(count) leaves only the adventurers added by the draws on the server; each must
            // be in the client's list under the same unique ID.
            Assert.All(ServerPlayer().Adventurers.Skip(count), a => Assert.True(GData.PlayerParams.m_AdventurerList.ContainsKey(a.lUniqueID)));
            // The adventurer book (J3) has the entry of every kind drawn that it lists.
            for (int i = 0; _GAMEDATA_<uint, _BOOKDATA_>.GetByIndex(i) != null; i++)
            {
                _BOOKDATA_ book = _GAMEDATA_<uint, _BOOKDATA_>.GetByIndex(i);
                if (ServerPlayer().Adventurers.Exists(a => a.uAdventurerID == book.uAdventurerID))
                    m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerBookList.ContainsKey(book.id));
            }
            m_Game.Run("call EggEffect Press", "call EggEffect Drag 0,200");
            m_Game.WaitFor(() => Shop().m_PointDrawControll.m_ModelBG.activeSelf);
            // After a ten-draw, the detail that opens is the ten-draw panel, so it is closed with
            // TenDrawDetail DetailClose rather than OneDrawDetail.
            m_Game.Run("call DrawControll OpenOneDrawDetail", "call TenDrawDetail DetailClose");
            m_Game.WaitFor(() => Shop().m_PointDrawControll.m_Title.activeSelf);

            // The odds list: a card tells its adventurer's attack type and ranks.
            m_Game.Run("call DrawControll PointDrawDetail", "wait 1", "call AdventurerSet BtnClick");
            Assert.Contains("/m_AdventurerMessage label: Ayla (Melee) comes at rank 1 to 1.\n", m_Game.Run("show"));
            m_Game.Run("call DrawControll TouchBack");
            m_Game.WaitFor(() => Shop().m_PointDrawControll.m_Title.activeSelf);

            // No points left: the tip shows and nothing is sent.
            m_Game.Run("call DrawControll PointOneDraw");
            // Asserted right after the call with no wait: with 0 points the tip is shown within
            // the call, and the server still holds count + 11 adventurers, so no draw was made.
            Assert.True(Shop().m_PointNotEnough.activeSelf);
            Assert.Equal(count + 11, ServerPlayer().Adventurers.Count);
            m_Game.Run("call ShopWndControll ClosePointNotEnoughTip", "call DrawControll TouchBack");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.MAINMENU);
            LeaveShop();
        }

        [Fact]
        public void ReputationDrawIsPaidInReputation()
        {
            // Seed 200 reputation and no points: the label shows one draw, and afterwards
            // reputation is 0 on both sides, so that draw cost all 200 while points stayed 0.
            Seed(0, 200);
            int count = GData.PlayerParams.m_AdventurerList.Count;
            OpenShop();
            m_Game.Run("call ShopWndControll OpenReputationEgg");
            m_Game.WaitFor(() => Shop().m_NowSence == ShopWndControll.Scene.REPUTATIONEGG && Shop().m_ReputationDrawControll.m_Title.activeSelf);
            Assert.Contains("/m_ReputationDraw label: Draws: 1\n", m_Game.Run("show"));

            m_Game.Run("call DrawControll ReputationOneDraw");
            m_Game.WaitFor(() => GData.PlayerParams.m_AdventurerList.Count == count + 1);
            Assert.Equal(0, GData.PlayerParams.GetReputation());
            Assert.Equal(0, ServerPlayer().Reputation);
            Assert.Equal(0, ServerPoints());
            m_Game.Run("call EggEffect Press", "call EggEffect Drag 0,200");
            m_Game.WaitFor(() => Shop().m_ReputationDrawControll.m_ModelBG.activeSelf);
            string name = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(ServerPlayer().Adventurers.Last().uAdventurerID).pName;
            Assert.Contains("/m_OneDrawDetail/m_DetailName label: " + name + "\n", m_Game.Run("show"));
            // LeaveShop is called with the reveal still on screen; the maid button leaves the shop
            // from there.
            LeaveShop();
        }

        [Fact]
        public void EnergyRefillFillsTheEnergyUpToTheDailyLimit()
        {
            // The price grows with each refill of the day, unit and then 2 × unit as the label
            // checks below show, so a seed of 3 × unit pays for exactly two refills.
            int unit = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_ENERGYRESUME);
            Seed(unit + 2 * unit, 0);
            OpenShop();

            // Full energy: the tip shows and nothing is sent.
            m_Game.Run("call ShopWndControll OpenEnergyResume", "call ShopWndControll EneryResumeEnter");
            Assert.True(Shop().m_EnergyResumeTip.activeSelf);
            m_Game.Run("call ShopWndControll CloseEneryResumeTip");

            for (int times = 0; times < 2; times++)
            {
                // Spending 10 first makes a refill possible; the limit is read next, and after the
                // refill energy must equal it.
                UseEnergy(10);
                long limit = GData.PlayerParams.GetEnergyLimit();
                m_Game.Run("call ShopWndControll OpenEnergyResume");
                // For times 0 and 1 the label reads unit, then 2 × unit points, with 2, then 1
                // refills left.
                Assert.Contains("/m_EnergyResumeMsg label: Refill energy for " + (times + 1) * unit + " points? Refills left today: " + (2 - times) + "\n", m_Game.Run("show"));
                m_Game.Run("call ShopWndControll EneryResumeEnter");
                m_Game.WaitFor(() => Shop().m_EnergyResumeSuccess.activeSelf);
                Assert.Equal(limit, GData.PlayerParams.GetEnergy());
                Assert.Contains("/m_MainEnergy label: " + limit + "/" + limit + "\n", m_Game.Run("show"));
                // The server counts refills in BuyEnergyTimes, which is 1 after the first pass and
                // 2 after the second.
                Assert.Equal(times + 1, (int)ServerPlayer().BuyEnergyTimes);
                m_Game.Run("call ShopWndControll CloseEnergyResumeSuccess");
            }
            Assert.Equal(0, Points());
            Assert.Equal(0, ServerPoints());

            // The daily limit of VIP level 0 is reached: the ask window says so and nothing is sent.
            UseEnergy(10);
            // Energy was lowered again so the refill is not refused for being full; the refusal
            // then comes from the daily count, and BuyEnergyTimes stays at 2.
            m_Game.Run("call ShopWndControll OpenEnergyResume", "call ShopWndControll EneryResumeEnter");
            Assert.Contains("/m_ContentLabel label: No refills left today.\n", m_Game.Run("show"));
            m_Game.Run("call CommonAskWnd EnterClick");
            Assert.Equal(2, (int)ServerPlayer().BuyEnergyTimes);
            LeaveShop();
        }

        [Fact]
        public void AdventurerRoomGrowsForPoints()
        {
            // The seed covers exactly one expansion, so the second press below finds 0 points.
            int cost = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_FENCEEXPEND);
            Seed(cost, 0);
            int limit = GData.PlayerParams.m_nAdventurerLimit;
            OpenShop();
            m_Game.Run("call ShopWndControll OpenFenceExpand");
            Assert.Contains("/m_FenceNumber label: Adventurer room: " + limit + "\n", m_Game.Run("show"));

            m_Game.Run("call ShopWndControll FenceExpandEnter");
            m_Game.WaitFor(() => Shop().m_FenceExpandSuccess.activeSelf);
            // The room grows by GameServer.Server.FenceExpandSlots on both sides, counted from the
            // limit read before the shop opened.
            Assert.Equal(limit + GameServer.Server.FenceExpandSlots, GData.PlayerParams.m_nAdventurerLimit);
            Assert.Equal(limit + GameServer.Server.FenceExpandSlots, ServerPlayer().AdventurerLimit);
            Assert.Equal(0, Points());
            Assert.Equal(0, ServerPoints());
            string screen = m_Game.Run("show");
            Assert.Contains("/m_FenceExpandMsg label: Adventurer room +" + GameServer.Server.FenceExpandSlots + ", now " + (limit + GameServer.Server.FenceExpandSlots) + ".\n", screen);
            Assert.Contains("/m_MainPoint label: 0\n", screen);
            m_Game.Run("call ShopWndControll CloseFenceExpandSuccess");

            // No points left: the tip shows and nothing is sent.
            m_Game.Run("call ShopWndControll FenceExpandEnter");
            Assert.True(Shop().m_PointNotEnough.activeSelf);
            Assert.Equal(limit + GameServer.Server.FenceExpandSlots, ServerPlayer().AdventurerLimit);
            m_Game.Run("call ShopWndControll ClosePointNotEnoughTip");
            // The fence expansion runs from the main menu itself, and after the tip closes the
            // scene is still MAINMENU.
            Assert.Equal(ShopWndControll.Scene.MAINMENU, Shop().m_NowSence);
            LeaveShop();
        }

        /// <summary>
        /// Energy spent on both sides, as a battle would.
        /// </summary>
        void UseEnergy(int energy)
        {
            // The server derives energy from EnergyReference at 300 seconds per unit, so moving
            // the reference later by energy × 300 seconds takes that much away; the client is
            // lowered by the same amount so both agree.
            ServerPlayer().EnergyReference = ServerPlayer().EnergyReference.AddSeconds(energy * 300);
            GData.PlayerParams.AddEnergy(-energy);
        }

        ShopWndControll Shop()
        {
            return MainScreen().m_ShopWndControll;
        }

        static MainScreenControll MainScreen()
        {
            // The main task is looked up by type and cast; its shop window field is null while the
            // shop tab is closed, which OpenShop and LeaveShop wait on.
            return ((MainTask)GData.GetTask(TaskType.MainTask)).m_MainScreenControll;
        }

        GameServer.Player ServerPlayer()
        {
            // The test account is found by name among all accounts; First throws if no account has
            // that name.
            return m_Game.Server.Store.Accounts.Values.First(p => p.Name == GameHarness.Name);
        }

        static long Points()
        {
            // Paid and free points are added together because Seed puts everything into free
            // points, while jobs may spend from either.
            return GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint();
        }

        long ServerPoints()
        {
            return ServerPlayer().Points + ServerPlayer().FreePoints;
        }

        /// <summary>
        /// Free points and reputation on the server and in the client, as a reward would leave them.
        /// </summary>
        void Seed(long points, long reputation)
        {
            // Paid points are set to 0 and the whole amount goes to free points, on the server and
            // in the client, so both start out equal.
            ServerPlayer().Points = 0;
            ServerPlayer().FreePoints = points;
            ServerPlayer().Reputation = reputation;
            GData.PlayerParams.SetPoints(0);
            GData.PlayerParams.SetFreePoints(points);
            GData.PlayerParams.SetReputation(reputation);
        }

        /// <summary>
        /// The shop tab, with its menu in place.
        /// </summary>
        void OpenShop()
        {
            // The maid window may be busy (its news opens by itself); the tab is pressed again then.
            for (int i = 0; i < 10 && Shop() == null; i++)
                m_Game.Run("call MainScreenControll ShopOnClick", "wait 0.5");
            // Once the tab exists, the wait also needs the main menu scene and an inactive
            // TransparentMark, then 0.3 s more passes before the test presses anything.
            m_Game.WaitFor(() => Shop() != null && Shop().m_NowSence == ShopWndControll.Scene.MAINMENU && !MainScreen().TransparentMark.activeSelf);
            m_Game.Run("wait 0.3");
        }

        /// <summary>
        /// Back to the maid window of the main screen.
        /// </summary>
        void LeaveShop()
        {
            // The maid button closes the shop; the wait needs Shop() to be null, the maid window
            // present and TransparentMark inactive, then half a second more, so the next OpenShop
            // starts from a settled screen.
            m_Game.Run("call MainScreenControll MaidOnClick");
            m_Game.WaitFor(() => Shop() == null && MainScreen().m_MaidWndControll != null && !MainScreen().TransparentMark.activeSelf);
            m_Game.Run("wait 0.5");
        }
    }
}
