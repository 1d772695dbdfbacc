// Stand-in for the game's map server: the shop tab's requests (points, store receipts, crystal exchange, draws, energy refill, adventurer room).
using System;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using DrawKind = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// Adventurer room one C2M_FenceExpand adds.
		/// </summary>
		public const int FenceExpandSlots = 5;

		/// <summary>
		/// Reputation one reputation draw costs (DrawControll asks 200 for one, 2000 for ten).
		/// </summary>
		public const long ReputationDrawCost = 200;

		/// <summary>
		/// Note "not enough points": the client offers the buy-point page.
		/// </summary>
		public const uint NotePointNotEnough = 339;

		/// <summary>
		/// Note "the request failed".
		/// </summary>
		public const uint NoteFailed = 38;

		/// <summary>
		/// The gift code that gives the free points and reputation the shop's jobs spend.
		/// </summary>
		public const string ShopGiftCode = "SHOP";

		private readonly System.Random m_DrawRandom = new System.Random();

		partial void RegisterShopHandlers()
		{
			On<C2M_RequestPoint>(C2M_RequestPoint);
			On<C2M_InAppBilling>(C2M_InAppBilling);
			On<C2M_CrystalChange>(C2M_CrystalChange);
			On<C2M_DrawCard>(C2M_DrawCard);
			On<C2M_EnergyResume>(C2M_EnergyResume);
			On<C2M_FenceExpand>(C2M_FenceExpand);

			// A gift code (settings tab) with free points and reputation for the shop's jobs; the
			// points are free ones, nothing here is ever paid.
			Store.GiftCodes[ShopGiftCode] = new M2C_GetVItemForCardNo { uPoint = 1000, uReputation = 2200 };
		}

		/// <summary>
		/// The player's points as the store has them.
		/// </summary>
		private void C2M_RequestPoint(Session session, C2M_RequestPoint request)
		{
			Player player = session.Player;
			M2C_UpdatePoint reply = new M2C_UpdatePoint();
			reply.lPoint = player.Points;
			reply.lTotalPoint = player.TotalPoints;
			reply.lFreePoint = player.FreePoints;
			reply.lTotalFreePoint = player.TotalFreePoints;
			session.Send(reply);
		}

		/// <summary>
		/// Store receipts are never accepted: no purchase is paid, so no token comes back, the
		/// client keeps its receipts pending and the points stay as they are.
		/// </summary>
		private void C2M_InAppBilling(Session session, C2M_InAppBilling request)
		{
			M2C_InAppBilling reply = new M2C_InAppBilling();
			reply.pToken = new string[0];
			session.Send(reply);
		}

		/// <summary>
		/// The _EXCHANGEDATA_ row nIndex: nParam[0] points for nParam[1] crystals. The reply
		/// carries the whole player.
		/// </summary>
		private void C2M_CrystalChange(Session session, C2M_CrystalChange request)
		{
			Player player = session.Player;
			Store.LoadShopTables();
			_EXCHANGEDATA_ data = _GAMEDATA_<uint, _EXCHANGEDATA_>.GetData((uint)request.nIndex);
			if (data == null)
			{
				SendShopNote(session, NoteFailed);
				return;
			}
			if (!player.SpendPoints(data.nParam[0]))
			{
				SendShopNote(session, NotePointNotEnough);
				return;
			}
			player.Crystal += data.nParam[1];

			M2C_CrystalChange reply = new M2C_CrystalChange();
			reply.PlayerData = SelfData(player);
			session.Send(reply);
		}

		/// <summary>
		/// One or ten adventurers drawn from the _DRAWCARDDATA_ machine of the draw type, paid in
		/// points (g_MallCost 1, 2, 8, 9) or reputation. They join the player's list.
		/// </summary>
		private void C2M_DrawCard(Session session, C2M_DrawCard request)
		{
			Player player = session.Player;
			Store.LoadShopTables();
			DrawKind type = (DrawKind)request.DrawType;
			_DRAWCARDDATA_ machine;
			int count;
			int cost;
			bool reputation = false;
			switch (type)
			{
				case DrawKind.DrawComponent:
					machine = _DRAWCARDDATA_.g_PointOneDraw;
					count = 1;
					cost = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_DRAWCARDONE);
					break;
				case DrawKind.DrawTenComponent:
					machine = _DRAWCARDDATA_.g_PointTenDraw;
					count = 10;
					cost = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_DRAWCARDTEN);
					break;
				case DrawKind.HighPointDrawComponent:
					machine = _DRAWCARDDATA_.g_HighPointOneDraw;
					count = 1;
					cost = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_HIGHDRAWCARDONE);
					break;
				case DrawKind.HighPointDrawTenComponent:
					machine = _DRAWCARDDATA_.g_HighPointTenDraw;
					count = 10;
					cost = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_HIGHDRAWCARDTEN);
					break;
				case DrawKind.ReputationType:
					machine = _DRAWCARDDATA_.g_FreeOneDraw;
					count = 1;
					cost = (int)ReputationDrawCost;
					reputation = true;
					break;
				case DrawKind.ReputationTenType:
					machine = _DRAWCARDDATA_.g_FreeTenDraw;
					count = 10;
					cost = (int)ReputationDrawCost * 10;
					reputation = true;
					break;
				default:
					SendShopNote(session, NoteFailed);
					return;
			}

			if (reputation ? player.Reputation < cost : !player.SpendPoints(cost))
			{
				SendShopNote(session, reputation ? NoteFailed : NotePointNotEnough);
				return;
			}
			if (reputation)
				player.Reputation -= cost;
			player.CountDraw(type);

			M2C_DrawCard reply = new M2C_DrawCard();
			reply.DrawType = request.DrawType;
			reply.AdventurerList = new M2C_DB_ADVENTURER_DATA[count];
			for (int i = 0; i < count; i++)
			{
				int row = DrawRow(machine);
				M2C_DB_ADVENTURER_DATA adventurer = Store.NewAdventurer(player, (uint)_DRAWCARDDATA_.g_Adventurer.nProbs[row]);
				adventurer.cRank = (byte)_DRAWCARDDATA_.g_Rank.nProbs[row];
				reply.AdventurerList[i] = adventurer;
			}
			session.Send(reply);
			SendBook(session);
		}

		/// <summary>
		/// A row of the draw table, chosen with the machine's weights.
		/// </summary>
		private int DrawRow(_DRAWCARDDATA_ machine)
		{
			int total = 0;
			foreach (int weight in machine.nProbs)
				total += weight;
			int pick = m_DrawRandom.Next(total);
			for (int row = 0; row < machine.nProbs.Length; row++)
			{
				pick -= machine.nProbs[row];
				if (pick < 0)
					return row;
			}
			return machine.nProbs.Length - 1;
		}

		/// <summary>
		/// Full energy. The price rises with the refills bought today, as the shop shows it:
		/// ((times + 1) / 2 + 1) × g_MallCost 3.
		/// </summary>
		private void C2M_EnergyResume(Session session, C2M_EnergyResume request)
		{
			Player player = session.Player;
			uint times = new DateTime(player.BuyEnergyDate).Date == DateTime.Now.Date ? player.BuyEnergyTimes : 0;
			int cost = (int)((times + 1) / 2 + 1) * _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_ENERGYRESUME);
			if (!player.SpendPoints(cost))
			{
				SendShopNote(session, NotePointNotEnough);
				return;
			}
			player.BuyEnergyTimes = times + 1;
			player.BuyEnergyDate = DateTime.Now.Ticks;
			player.EnergyReference = DateTime.UtcNow.AddSeconds(-(double)_EXPDATA_.g_EnergyLimit.GetExp(player.Level) * 300);

			M2C_EnergyResume reply = new M2C_EnergyResume();
			reply.SelfData = SelfData(player);
			session.Send(reply);
		}

		/// <summary>
		/// FenceExpandSlots more adventurer room for g_MallCost 4 points; the reply names both.
		/// </summary>
		private void C2M_FenceExpand(Session session, C2M_FenceExpand request)
		{
			Player player = session.Player;
			int cost = _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_FENCEEXPEND);
			if (!player.SpendPoints(cost))
			{
				SendShopNote(session, NotePointNotEnough);
				return;
			}
			player.AdventurerLimit += FenceExpandSlots;

			M2C_FenceExpand reply = new M2C_FenceExpand();
			reply.nLimitAdd = FenceExpandSlots;
			reply.lPoint = cost;
			session.Send(reply);
		}

		private static void SendShopNote(Session session, uint uNoteID)
		{
			M2C_Note note = new M2C_Note();
			note.uNoteID = uNoteID;
			session.Send(note);
		}

	}

	public partial class Store
	{
		/// <summary>
		/// Reads the exchange and draw tables from the shipped settings with the game's own loader,
		/// unless this process has loaded them already.
		/// </summary>
		public static void LoadShopTables()
		{
			if (_GAMEDATA_<uint, _EXCHANGEDATA_>.m_datas != null && _DRAWCARDDATA_.g_Adventurer != null)
				return;
			_GAMEDATA_.LoadDataFromXML2(name =>
			{
				if (name != "exchange" && name != "drawcard")
					return null;
				TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
				return new XmlTextReader(new StringReader(asset.text));
			});
		}
	}

	public partial class Player
	{
		/// <summary>
		/// Lifetime points, paid and free. Nothing is ever paid here, so TotalPoints stays as set.
		/// </summary>
		public long TotalPoints;
		public long TotalFreePoints;

		/// <summary>
		/// Energy refills bought on the day of BuyEnergyDate (DateTime ticks, local time, as the
		/// client compares them).
		/// </summary>
		public uint BuyEnergyTimes;
		public long BuyEnergyDate;

		/// <summary>
		/// Draws made on the day of each date; high point draws count with the point draws.
		/// </summary>
		public uint PointOneDraw;
		public long PointOneDrawDate;
		public uint PointTenDraw;
		public long PointTenDrawDate;
		public uint ReputationOneDraw;
		public long ReputationOneDrawDate;
		public uint ReputationTenDraw;
		public long ReputationTenDrawDate;

		/// <summary>
		/// Takes the points, paid ones first, then free ones; false (and nothing taken) when both
		/// together are too few.
		/// </summary>
		public bool SpendPoints(long lPoints)
		{
			if (lPoints > Points + FreePoints)
				return false;
			Points -= lPoints;
			if (Points < 0)
			{
				FreePoints += Points;
				Points = 0;
			}
			return true;
		}

		/// <summary>
		/// Counts a draw in today's counter of its kind, starting again at 1 on a new day.
		/// </summary>
		public void CountDraw(DrawKind type)
		{
			switch (type)
			{
				case DrawKind.DrawComponent:
				case DrawKind.HighPointDrawComponent:
					CountToday(ref PointOneDraw, ref PointOneDrawDate);
					break;
				case DrawKind.DrawTenComponent:
				case DrawKind.HighPointDrawTenComponent:
					CountToday(ref PointTenDraw, ref PointTenDrawDate);
					break;
				case DrawKind.ReputationType:
					CountToday(ref ReputationOneDraw, ref ReputationOneDrawDate);
					break;
				case DrawKind.ReputationTenType:
					CountToday(ref ReputationTenDraw, ref ReputationTenDrawDate);
					break;
			}
		}

		private static void CountToday(ref uint uCount, ref long lDate)
		{
			if (new DateTime(lDate).Date != DateTime.Now.Date)
			{
				uCount = 0;
				lDate = DateTime.Now.Ticks;
			}
			uCount++;
		}
	}
}
