// Stand-in for the game's map server: the requests of the adventurer tab (teams, lock, strengthen, rank up, sell, skills, traits, items, workshop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// Crystals of a trait change; the client shows the same amount (PeculiarityChange).
		/// </summary>
		public const long PeculiarityChangeCost = 5000;

		partial void RegisterAdventurerHandlers()
		{
			On<C2M_Organize>(C2M_Organize);
			On<C2M_ClearTeam>(C2M_ClearTeam);
			On<C2M_LockAdventurer>(C2M_LockAdventurer);
			On<C2M_StrengthenAdventurer>(C2M_StrengthenAdventurer);
			On<C2M_RankUpAdventurer>(C2M_RankUpAdventurer);
			On<C2M_SellAdventurers>(C2M_SellAdventurers);
			On<C2M_SkillCombine>(C2M_SkillCombine);
			On<C2M_SkillDelet>(C2M_SkillDelet);
			On<C2M_PeculiarityChange>(C2M_PeculiarityChange);
			On<C2M_ItemEquip>(C2M_ItemEquip);
			On<C2M_MakeWeapon>(C2M_MakeWeapon);
			On<C2M_SellItem>(C2M_SellItem);
		}

		/// <summary>
		/// Changes the player of that name in the store from outside a request (as the game's
		/// back end would), then sends the player's whole data again (M2C_SelfData and the
		/// adventurer list) on each of its map connections.
		/// </summary>
		public void ChangePlayer(string pName, Action<Player> change)
		{
			lock (m_Lock)
			{
				Player player = null;
				foreach (Player p in Store.Accounts.Values)
				{
					if (p.Name == pName)
						player = p;
				}
				change(player);
				foreach (Session session in m_Sessions)
				{
					if (!session.IsMap || session.Player != player)
						continue;
					session.Send(SelfData(player));
					M2C_UpdateAdventurerList adventurers = new M2C_UpdateAdventurerList();
					adventurers.adventurerData = player.Adventurers.ToArray();
					session.Send(adventurers);
				}
			}
		}

		/// <summary>
		/// Puts the adventurer in the team slot (team * 2, +1 for the mate); whoever stood there
		/// leaves it. Slot 0 is the leader.
		/// </summary>
		private void C2M_Organize(Session session, C2M_Organize request)
		{
			Player player = session.Player;
			M2C_DB_ADVENTURER_DATA adventurer = player.FindAdventurer(request.lAdventurerID);
			if (adventurer == null)
				return;
			foreach (M2C_DB_ADVENTURER_DATA other in player.Adventurers)
			{
				if (_ADVENTURERDATA_.IsTeam(request.nTeamPos, other.uFlag))
					_ADVENTURERDATA_.SetTeam(request.nTeamPos, false, ref other.uFlag);
			}
			_ADVENTURERDATA_.SetTeam(request.nTeamPos, true, ref adventurer.uFlag);
			if (request.nTeamPos == 0)
				player.Leader = adventurer.lUniqueID;

			M2C_Organize reply = new M2C_Organize();
			reply.lAdventurerID = request.lAdventurerID;
			reply.nTeamPos = request.nTeamPos;
			session.Send(reply);
		}

		/// <summary>
		/// Empties both slots of the team, except the leader of team 0.
		/// </summary>
		private void C2M_ClearTeam(Session session, C2M_ClearTeam request)
		{
			foreach (M2C_DB_ADVENTURER_DATA adventurer in session.Player.Adventurers)
			{
				if (request.nTeam != 0 && _ADVENTURERDATA_.IsTeam(request.nTeam * 2, adventurer.uFlag))
					_ADVENTURERDATA_.SetTeam(request.nTeam * 2, false, ref adventurer.uFlag);
				if (_ADVENTURERDATA_.IsTeam(request.nTeam * 2 + 1, adventurer.uFlag))
					_ADVENTURERDATA_.SetTeam(request.nTeam * 2 + 1, false, ref adventurer.uFlag);
			}
			M2C_ClearTeam reply = new M2C_ClearTeam();
			reply.nTeam = request.nTeam;
			session.Send(reply);
		}

		/// <summary>
		/// Flag bit 1 is the lock (PlayerParams.LockAdventurer).
		/// </summary>
		private void C2M_LockAdventurer(Session session, C2M_LockAdventurer request)
		{
			M2C_DB_ADVENTURER_DATA adventurer = session.Player.FindAdventurer(request.lUniqueID);
			if (adventurer == null)
				return;
			if (request.bIsLock)
				adventurer.uFlag |= 1u;
			else
				adventurer.uFlag &= ~1u;
			M2C_LockAdventurer reply = new M2C_LockAdventurer();
			reply.lUniqueID = request.lUniqueID;
			reply.bIsLock = request.bIsLock;
			session.Send(reply);
		}

		/// <summary>
		/// The eater takes the experience of the sacrifices, no more than its rank allows, and pays
		/// AdventurerStrengthen.STRENGTHEN_COST per sacrifice and level; the sacrifices are used up.
		/// </summary>
		private void C2M_StrengthenAdventurer(Session session, C2M_StrengthenAdventurer request)
		{
			Player player = session.Player;
			M2C_DB_ADVENTURER_DATA eater = player.FindAdventurer(request.lEaterID);
			if (eater == null)
				return;
			List<M2C_DB_ADVENTURER_DATA> sacrifices = player.TakeAdventurers(request.lSacrificeID, eater);

			long lExp = 0;
			foreach (M2C_DB_ADVENTURER_DATA sacrifice in sacrifices)
			{
				_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(sacrifice.uAdventurerID);
				lExp += (long)(sacrifice.cLevel * 100 * (1 + (sacrifice.cRank - 1.0f) / 5) * (data != null ? data.nCombine : 1));
			}
			player.PayCrystal((long)AdventurerStrengthen.STRENGTHEN_COST * eater.cLevel * sacrifices.Count);

			_EXPDATA_ expData = _EXPDATA_.g_AdventurerExp;
			eater.lExp = Math.Min(eater.lExp + lExp, expData.GetMaxExpForRank(eater.cRank));
			eater.cLevel = Math.Min(expData.FindLevel(eater.lExp), expData.GetMaxLevelForRank(eater.cRank));

			M2C_StrengthenAdventurer reply = new M2C_StrengthenAdventurer();
			reply.lEaterData = eater;
			reply.lSacrificeID = sacrifices.ConvertAll(x => x.lUniqueID).ToArray();
			reply.lCrystal = player.Crystal;
			session.Send(reply);
			SendBook(session);
		}

		/// <summary>
		/// One rank up for the crystals of the _RANKUPDATA_ row of the eater's race, type and
		/// rank; the materials are used up. Without a row nothing changes.
		/// </summary>
		private void C2M_RankUpAdventurer(Session session, C2M_RankUpAdventurer request)
		{
			NeedTable("rankup", _GAMEDATA_<uint, _RANKUPDATA_>.m_datas);
			Player player = session.Player;
			M2C_DB_ADVENTURER_DATA eater = player.FindAdventurer(request.lEaterID);
			if (eater == null)
				return;
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(eater.uAdventurerID);
			_RANKUPDATA_ rankup = _GAMEDATA_<uint, _RANKUPDATA_>.GetData((uint)data.cRace * 65536 + (uint)data.cType * 256 + eater.cRank);
			List<M2C_DB_ADVENTURER_DATA> sacrifices = new List<M2C_DB_ADVENTURER_DATA>();
			if (rankup != null)
			{
				sacrifices = player.TakeAdventurers(request.lSacrificeID, eater);
				player.PayCrystal(rankup.lCrystal);
				eater.cRank++;
			}

			M2C_RankUpAdventurer reply = new M2C_RankUpAdventurer();
			reply.lEaterData = eater;
			reply.lSacrificeID = sacrifices.ConvertAll(x => x.lUniqueID).ToArray();
			reply.lCrystal = player.Crystal;
			session.Send(reply);
			SendBook(session);
		}

		/// <summary>
		/// Each adventurer sold gives level * 100 * (1 + (rank - 1) / 5) * its sell rate, the price
		/// the sell screen shows.
		/// </summary>
		private void C2M_SellAdventurers(Session session, C2M_SellAdventurers request)
		{
			Player player = session.Player;
			List<M2C_DB_ADVENTURER_DATA> sold = player.TakeAdventurers(request.lUniqID, null);
			foreach (M2C_DB_ADVENTURER_DATA adventurer in sold)
			{
				_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurer.uAdventurerID);
				player.Crystal += (long)(adventurer.cLevel * 100 * (1 + (adventurer.cRank - 1.0f) / 5) * (data != null ? data.nSell : 1));
			}
			M2C_SellAdventurers reply = new M2C_SellAdventurers();
			reply.lUniqID = sold.ConvertAll(x => x.lUniqueID).ToArray();
			reply.lCrystal = player.Crystal;
			session.Send(reply);
		}

		/// <summary>
		/// The merge group is that of the sacrifice's first skill. An eater's skill of that group
		/// goes up one level, or stays as it is at the group's top level; else the eater learns the first skill of the group's list it lacks,
		/// in its first free slot. The stand-in does not roll the chance: a combine that can
		/// happen succeeds. The cost is SkillCombine.SKILLCOMBINE_COST, or that times (bonus - 1)
		/// with a VIP bonus, as the client checks it.
		/// </summary>
		private void C2M_SkillCombine(Session session, C2M_SkillCombine request)
		{
			NeedTable("magic", _GAMEDATA_<uint, _MAGICDATA_>.m_datas);
			NeedTable("merge", _GAMEDATA_<uint, _MERGEDATA_>.m_datas);
			Player player = session.Player;
			M2C_DB_ADVENTURER_DATA eater = player.FindAdventurer(request.lEaterID);
			M2C_DB_ADVENTURER_DATA sacrifice = player.FindAdventurer(request.lSacrificeID);
			if (eater == null || sacrifice == null || eater == sacrifice)
				return;

			uint uSkillID = 0;
			_MAGICDATA_ sacrificeSkill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(sacrifice.uSkills[0]);
			_MERGEDATA_ merge = sacrificeSkill != null ? _GAMEDATA_<uint, _MERGEDATA_>.GetData(sacrificeSkill.uGroup) : null;
			if (merge != null)
			{
				int free = -1;
				for (int i = 0; i < 3 && uSkillID == 0; i++)
				{
					_MAGICDATA_ skill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(eater.uSkills[i]);
					if (skill == null)
					{
						if (free == -1)
							free = i;
						continue;
					}
					if (skill.uGroup == merge.id)
					{
						_MAGICDATA_ next = FindSkill(skill.uGroup, (byte)(skill.cLevel + 1));
						if (next != null)
							eater.uSkills[i] = uSkillID = next.id;
						else
							free = -2;
					}
				}
				if (uSkillID == 0 && free >= 0)
				{
					foreach (uint group in merge.uMergeSkill)
					{
						if (group != 0 && !HasSkillGroup(eater, group))
						{
							eater.uSkills[free] = uSkillID = group;
							break;
						}
					}
				}
			}

			M2C_SkillCombine reply = new M2C_SkillCombine();
			reply.bSuccess = uSkillID != 0;
			reply.uSkillID = uSkillID;
			reply.cVIPType = request.cVIPType;
			reply.lSacrificeID = sacrifice.lUniqueID;
			if (reply.bSuccess || request.cVIPType == 0)
				player.Adventurers.Remove(sacrifice);
			player.PayCrystal(request.cVIPType > 0 ? SkillCombine.SKILLCOMBINE_COST * (request.cVIPType - 1) : SkillCombine.SKILLCOMBINE_COST);
			reply.lEaterData = eater;
			reply.lCrystal = player.Crystal;
			session.Send(reply);
		}

		/// <summary>
		/// The skill leaves its slot; the skills after it move up.
		/// </summary>
		private void C2M_SkillDelet(Session session, C2M_SkillDelet request)
		{
			M2C_DB_ADVENTURER_DATA eater = session.Player.FindAdventurer(request.lEaterID);
			if (eater == null)
				return;
			int index = Array.IndexOf(eater.uSkills, request.uSkillID);
			if (index >= 0)
			{
				for (int i = index; i + 1 < eater.uSkills.Length; i++)
					eater.uSkills[i] = eater.uSkills[i + 1];
				eater.uSkills[eater.uSkills.Length - 1] = 0;
			}
			M2C_SkillDelet reply = new M2C_SkillDelet();
			reply.lEaterData = eater;
			session.Send(reply);
		}

		/// <summary>
		/// The eater takes the sacrifice's peculiarity and the sacrifice is used up. As with the
		/// skill combine the chance is not rolled, and the cost is checked as the client does.
		/// </summary>
		private void C2M_PeculiarityChange(Session session, C2M_PeculiarityChange request)
		{
			Player player = session.Player;
			M2C_DB_ADVENTURER_DATA eater = player.FindAdventurer(request.lEaterID);
			M2C_DB_ADVENTURER_DATA sacrifice = player.FindAdventurer(request.lSacrificeID);
			if (eater == null || sacrifice == null || eater == sacrifice)
				return;
			eater.uPecuiliarity = sacrifice.uPecuiliarity;
			player.Adventurers.Remove(sacrifice);
			player.PayCrystal(request.cVIPType > 0 ? PeculiarityChangeCost * (request.cVIPType - 1) : PeculiarityChangeCost);

			M2C_PeculiarityChange reply = new M2C_PeculiarityChange();
			reply.lEaterData = eater;
			reply.lSacrificeID = sacrifice.lUniqueID;
			reply.bSuccess = true;
			reply.lCrystal = player.Crystal;
			reply.cVIPType = request.cVIPType;
			session.Send(reply);
			SendBook(session);
		}

		/// <summary>
		/// The item goes to the adventurer (0 takes it off); an item of the same type that the
		/// adventurer held comes off. The changed items go out in M2C_Items before the empty
		/// M2C_ItemEquip, which only tells the lists to redraw.
		/// </summary>
		private void C2M_ItemEquip(Session session, C2M_ItemEquip request)
		{
			NeedTable("item", _GAMEDATA_<uint, _ITEMDATA_>.m_datas);
			Player player = session.Player;
			DB_ITEM_DATA item = player.Items.Find(x => x.lUniqueID == request.lItemUniqueID);
			if (item == null)
				return;
			List<DB_ITEM_DATA> changed = new List<DB_ITEM_DATA>();
			if (request.lAdventurerUniqueID != 0)
			{
				_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uProto);
				foreach (DB_ITEM_DATA other in player.Items)
				{
					_ITEMDATA_ otherData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(other.uProto);
					if (other != item && other.lAdventurer == request.lAdventurerUniqueID && data != null && otherData != null && otherData.type == data.type)
					{
						other.lAdventurer = 0;
						changed.Add(other);
					}
				}
			}
			item.lAdventurer = request.lAdventurerUniqueID;
			changed.Add(item);

			M2C_Items items = new M2C_Items();
			items.dbItemDatas = changed.ToArray();
			session.Send(items);
			session.Send(new M2C_ItemEquip());
		}

		/// <summary>
		/// Type 1 makes the weapon of the adventurer's table row (its workshop row by the weapon's
		/// make group); type 2 reinforces the item once (its workshop row by the item's
		/// reinforce material). The row's materials (item kinds, one each) are used up, and the
		/// row's crystals (pay type 1) or the points of mall cost 10 (pay type 2, as the client
		/// asks) are paid. Without
		/// a row, materials or the price, the reply carries no item: the client's failure notice.
		/// </summary>
		private void C2M_MakeWeapon(Session session, C2M_MakeWeapon request)
		{
			NeedTable("item", _GAMEDATA_<uint, _ITEMDATA_>.m_datas);
			NeedTable("workshop", _GAMEDATA_<uint, _WORKSHOPDATA_>.m_datas);
			Player player = session.Player;
			_WORKSHOPDATA_ workShop = null;
			_ITEMDATA_ made = null;
			DB_ITEM_DATA reinforced = null;
			if (request.cType == 1)
			{
				M2C_DB_ADVENTURER_DATA adventurer = player.FindAdventurer(request.lAdventurerID);
				_ADVENTURERDATA_ data = adventurer != null ? _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(adventurer.uAdventurerID) : null;
				made = data != null ? _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)data.uWeapon) : null;
				workShop = made != null ? _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData((uint)made.GetWeaponMakeGroup()) : null;
			}
			else
			{
				reinforced = player.Items.Find(x => x.lUniqueID == request.lItemID);
				_ITEMDATA_ data = reinforced != null ? _GAMEDATA_<uint, _ITEMDATA_>.GetData(reinforced.uProto) : null;
				workShop = data != null && reinforced.cReinforce < _ITEMDATA_.MAX_REIN_TIMES ? _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData((uint)data.GetReinMaterial()) : null;
			}

			List<DB_ITEM_DATA> materials = new List<DB_ITEM_DATA>();
			bool bOK = workShop != null;
			if (bOK)
			{
				foreach (int proto in workShop.nMaterial)
				{
					if (proto == 0)
						continue;
					DB_ITEM_DATA material = player.Items.Find(x => x.uProto == (uint)proto && x.lAdventurer == 0 && x != reinforced && !materials.Contains(x));
					if (material == null)
						bOK = false;
					else
						materials.Add(material);
				}
				if (request.cPayType == 2 ? player.Points + player.FreePoints < _EXPDATA_.g_MallCost.GetMallCost(10) : player.Crystal < workShop.lCrystal)
					bOK = false;
			}

			M2C_MakeWeapon reply = new M2C_MakeWeapon();
			reply.pAdd = string.Empty;
			reply.dbItemData = new DB_ITEM_DATA[0];
			if (bOK)
			{
				foreach (DB_ITEM_DATA material in materials)
					player.RemoveItem(material, 1);
				if (request.cPayType == 2)
					player.PayPoints(_EXPDATA_.g_MallCost.GetMallCost(10));
				else
					player.PayCrystal(workShop.lCrystal);
				if (reinforced != null)
				{
					reinforced.cReinforce++;
					reinforced.nAtk += workShop.nResult;
					reply.pAdd = "0-" + workShop.nResult + "-0-0-0-0-0-0";
					reply.dbItemData = new DB_ITEM_DATA[] { reinforced };
				}
				else
				{
					reply.dbItemData = new DB_ITEM_DATA[] { player.AddItem(Store, made.uID, 1) };
				}
			}
			reply.playerData = SelfData(player);
			session.Send(reply);
		}

		/// <summary>
		/// Sells up to the held count of the item for its table sell price each.
		/// </summary>
		private void C2M_SellItem(Session session, C2M_SellItem request)
		{
			NeedTable("item", _GAMEDATA_<uint, _ITEMDATA_>.m_datas);
			Player player = session.Player;
			DB_ITEM_DATA item = player.Items.Find(x => x.lUniqueID == request.dbItemData.lUniqueID);
			long lAddCrystal = 0;
			if (item != null && request.nCount > 0)
			{
				int nCount = (int)Math.Min((uint)request.nCount, item.uCount);
				_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uProto);
				lAddCrystal = (long)(data != null ? data.nSell : 0) * nCount;
				player.RemoveItem(item, (uint)nCount);
				player.Crystal += lAddCrystal;
			}
			M2C_SellItem reply = new M2C_SellItem();
			reply.playerData = SelfData(player);
			reply.lAddCrystal = lAddCrystal;
			session.Send(reply);
		}

		private static _MAGICDATA_ FindSkill(uint uGroup, byte cLevel)
		{
			foreach (_MAGICDATA_ skill in _GAMEDATA_<uint, _MAGICDATA_>.m_datas.Values)
			{
				if (skill.uGroup == uGroup && skill.cLevel == cLevel)
					return skill;
			}
			return null;
		}

		private static bool HasSkillGroup(M2C_DB_ADVENTURER_DATA adventurer, uint uGroup)
		{
			foreach (uint id in adventurer.uSkills)
			{
				_MAGICDATA_ skill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(id);
				if (skill != null && skill.uGroup == uGroup)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Loads one shipped table with the game's own loader when this process has not loaded it
		/// (the server alone loads only the tables of the start; beside the game all are loaded).
		/// </summary>
		internal static void NeedTable(string name, object loaded)
		{
			if (loaded != null)
				return;
			_GAMEDATA_.XmlReaderFunc func = file =>
			{
				if (file != name)
					return null;
				TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
				return asset != null ? new XmlTextReader(new StringReader(asset.text)) : null;
			};
			_GAMEDATA_.LoadDataFromXML1(func);
			_GAMEDATA_.LoadDataFromXML2(func);
		}
	}

	public partial class Player
	{
		public M2C_DB_ADVENTURER_DATA FindAdventurer(long lUniqueID)
		{
			return Adventurers.Find(x => x.lUniqueID == lUniqueID);
		}

		/// <summary>
		/// Removes the listed adventurers that the player holds, other than keep, and returns them.
		/// </summary>
		public List<M2C_DB_ADVENTURER_DATA> TakeAdventurers(long[] lUniqueIDs, M2C_DB_ADVENTURER_DATA keep)
		{
			List<M2C_DB_ADVENTURER_DATA> taken = new List<M2C_DB_ADVENTURER_DATA>();
			foreach (long id in lUniqueIDs)
			{
				M2C_DB_ADVENTURER_DATA adventurer = FindAdventurer(id);
				if (adventurer != null && adventurer != keep)
				{
					Adventurers.Remove(adventurer);
					taken.Add(adventurer);
				}
			}
			return taken;
		}

		/// <summary>
		/// Crystals never go below 0: the client checks the price before it asks.
		/// </summary>
		public void PayCrystal(long lCrystal)
		{
			Crystal = Math.Max(0, Crystal - lCrystal);
		}

		/// <summary>
		/// Free points are spent first, then bought points.
		/// </summary>
		public void PayPoints(long lPoints)
		{
			long lFree = Math.Min(FreePoints, lPoints);
			FreePoints -= lFree;
			Points = Math.Max(0, Points - (lPoints - lFree));
		}

		/// <summary>
		/// A new item of that kind with its table row's attributes (the battle and the item windows
		/// read them from the item), or more of a stack the player holds.
		/// </summary>
		public DB_ITEM_DATA AddItem(Store store, uint uProto, uint uCount)
		{
			Server.NeedTable("item", _GAMEDATA_<uint, _ITEMDATA_>.m_datas);
			_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(uProto);
			DB_ITEM_DATA item = data != null && data.CanStack() ? Items.Find(x => x.uProto == uProto) : null;
			if (item == null)
			{
				item = new DB_ITEM_DATA();
				item.lUniqueID = store.NewID();
				item.uProto = uProto;
				item.cType = data != null ? (byte)data.type : (byte)0;
				if (data != null)
				{
					item.nHP = data.Attr.nMaxHP;
					item.nAtk = data.Attr.nATK;
					item.nResume = data.Attr.nResume;
					item.nDef = data.Attr.nDEF;
					item.nHit = data.Attr.nHit;
					item.nDodge = data.Attr.nDodge;
					item.nCritical = data.Attr.nCritical;
					item.nResistance = data.Attr.nResistance;
				}
				Items.Add(item);
			}
			item.uCount += uCount;
			return item;
		}

		public void RemoveItem(DB_ITEM_DATA item, uint uCount)
		{
			item.uCount -= Math.Min(uCount, item.uCount);
			if (item.uCount == 0)
				Items.Remove(item);
		}
	}
}
