// Stand-in for the game's account and map servers: the in-memory store of accounts and their players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	/// <summary>
	/// Everything the server knows, kept in memory while it runs: the accounts with their players, the
	/// login ids handed out by the account server, and the server-wide lists (news, activities).
	/// </summary>
	public partial class Store
	{
		/// <summary>
		/// The number of entries in a player's map string, one per vestiges degree (degree 40 is the
		/// activity map).
		/// </summary>
		public const int DegreeCount = 40;

		public const byte StartLevel = 1;
		public const int StartAdventurerLimit = 50;
		public const int StartItemLimit = 50;

		/// <summary>
		/// Account name → player.
		/// </summary>
		public readonly Dictionary<string, Player> Accounts = new Dictionary<string, Player>();

		/// <summary>
		/// Login id (A2C_EntryWorld / C2M_MapLogin) → player.
		/// </summary>
		public readonly Dictionary<long, Player> Logins = new Dictionary<long, Player>();

		/// <summary>
		/// The news list sent in M2C_Government.
		/// </summary>
		public readonly List<M2C_DB_GOVERNMENT_DATA> News = new List<M2C_DB_GOVERNMENT_DATA>();

		/// <summary>
		/// The running activities sent in M2C_GetActivity.
		/// </summary>
		public readonly List<DB_ACTIVITY_DATA> Activities = new List<DB_ACTIVITY_DATA>();

		/// <summary>
		/// End of the current two-week award period (M2C_GetSwitch.lAwardResetTime).
		/// </summary>
		public DateTime AwardResetTime = DateTime.Today.AddDays(14);

		private long m_lNextID = 1000;

		/// <summary>
		/// Reads the tables the store takes its starting values from (adventurers, levels) from the
		/// shipped settings with the game's own loader, unless this process has loaded them already.
		/// </summary>
		public static void LoadTables()
		{
			if (_GAMEDATA_<uint, _ADVENTURERDATA_>.m_datas != null && _EXPDATA_.g_EnergyLimit != null)
				return;
			_GAMEDATA_.LoadDataFromXML1(name =>
			{
				if (name != "adventurer" && name != "exp")
					return null;
				TextAsset asset = Resources.Load("setting/" + name) as TextAsset;
				return new XmlTextReader(new StringReader(asset.text));
			});
		}

		/// <summary>
		/// A new id, unique in this store: login ids, adventurer and item unique ids, account names.
		/// </summary>
		public long NewID()
		{
			return ++m_lNextID;
		}

		/// <summary>
		/// The player of an account name, or of a link token ("fb_…") saved at creation; null if none.
		/// </summary>
		public Player FindAccount(string pAccount)
		{
			Player player;
			if (Accounts.TryGetValue(pAccount, out player))
				return player;
			foreach (Player p in Accounts.Values)
			{
				if (p.Token != string.Empty && p.Token == pAccount)
					return p;
			}
			return null;
		}

		public bool IsNameTaken(string pName)
		{
			foreach (Player player in Accounts.Values)
			{
				if (player.Name == pName)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Creates the account with its player: the chosen servant and one adventurer, who is the
		/// leader and stands in team 0. An empty account name gets a new one.
		/// </summary>
		public Player CreatePlayer(string pAccount, string pName, byte cServant, uint uAdventurerID, string pToken)
		{
			Player player = new Player();
			player.Account = pAccount != string.Empty ? pAccount : "account" + NewID();
			player.Name = pName;
			player.Servant = cServant;
			player.Token = pToken ?? string.Empty;
			player.InviteId = NewID().ToString();
			player.EnergyReference = DateTime.UtcNow.AddSeconds(-(double)_EXPDATA_.g_EnergyLimit.GetExp(StartLevel) * 300);
			player.Member.pName = pName;
			player.Member.pInviteCode = player.InviteId;

			M2C_DB_ADVENTURER_DATA adventurer = NewAdventurer(player, uAdventurerID);
			_ADVENTURERDATA_.SetTeam(0, true, ref adventurer.uFlag);
			player.Leader = adventurer.lUniqueID;

			Accounts.Add(player.Account, player);
			return player;
		}

		/// <summary>
		/// Adds a level-1, rank-1 adventurer of the given kind to the player, with the skill and
		/// peculiarity its table row names (as PlayerParams.CreateAdventurer builds one).
		/// </summary>
		public M2C_DB_ADVENTURER_DATA NewAdventurer(Player player, uint uAdventurerID)
		{
			_ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(uAdventurerID);
			M2C_DB_ADVENTURER_DATA adventurer = new M2C_DB_ADVENTURER_DATA();
			adventurer.lUniqueID = NewID();
			adventurer.uAdventurerID = uAdventurerID;
			adventurer.cRank = 1;
			adventurer.cLevel = 1;
			adventurer.uSkills[0] = data.uSkill;
			adventurer.uPecuiliarity = data.uPeculiarity;
			player.Adventurers.Add(adventurer);
			return adventurer;
		}

		/// <summary>
		/// A new login id for the player, good for the next C2M_MapLogin.
		/// </summary>
		public long NewLogin(Player player)
		{
			long loginID = NewID();
			player.LoginID = loginID;
			Logins[loginID] = player;
			return loginID;
		}
	}

	/// <summary>
	/// One account's player, as the map server sends it in M2C_SelfData and the other replies.
	/// </summary>
	public partial class Player
	{
		public string Account = string.Empty;
		public string Token = string.Empty;
		public long LoginID;

		public string Name = string.Empty;
		public byte Servant;
		public ushort ServantFeeling;
		public byte Level = Store.StartLevel;
		public long Exp;
		public uint Flag;
		public string Message = string.Empty;
		public string InviteId = string.Empty;

		public long Points;
		public long FreePoints;
		public long Crystal;
		public long Reputation;

		/// <summary>
		/// Energy as the client counts it: one point per 300 seconds since this time. A new player
		/// starts full.
		/// </summary>
		public DateTime EnergyReference = DateTime.UtcNow;

		/// <summary>
		/// Furthest cleared point of each degree (index = degree - 1), 0 = none.
		/// </summary>
		public uint[] Map = new uint[Store.DegreeCount];

		public long Leader;
		public int AdventurerLimit = Store.StartAdventurerLimit;
		public int ItemLimit = Store.StartItemLimit;
		public List<M2C_DB_ADVENTURER_DATA> Adventurers = new List<M2C_DB_ADVENTURER_DATA>();
		public List<DB_ITEM_DATA> Items = new List<DB_ITEM_DATA>();

		public List<M2C_DB_FRIEND_DATA> Friends = new List<M2C_DB_FRIEND_DATA>();
		public List<M2C_DB_MAIL_DATA> Mails = new List<M2C_DB_MAIL_DATA>();
		public byte NewMail;

		/// <summary>
		/// The guild membership; lGuildID 0 = no guild.
		/// </summary>
		public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();

		public List<uint> Stories = new List<uint>();
		public List<M2C_DB_AWARD_DATA> Awards = new List<M2C_DB_AWARD_DATA>();
		public uint InviteNumber;

		/// <summary>
		/// The id of the last news item the player has read.
		/// </summary>
		public long Government;

		/// <summary>
		/// Energy in the unit of M2C_Resources.Energy: seconds of regeneration.
		/// </summary>
		public float EnergySeconds()
		{
			return (float)(DateTime.UtcNow - EnergyReference).TotalSeconds;
		}

		/// <summary>
		/// Adds energy points (a negative number spends them) as PlayerParams.AddEnergy does:
		/// energy above the level's limit is first cut to the limit, so a player who sat at full
		/// pays the whole cost.
		/// </summary>
		public void AddEnergy(long lAdd)
		{
			long lLimit = _EXPDATA_.g_EnergyLimit.GetExp(Level);
			if ((long)(EnergySeconds() / EnergySecondsPerPoint) > lLimit)
				EnergyReference = DateTime.UtcNow.AddSeconds(-lLimit * EnergySecondsPerPoint);
			EnergyReference = EnergyReference.AddSeconds(-lAdd * EnergySecondsPerPoint);
		}

		/// <summary>
		/// The map string of M2C_SelfData: each degree's point, joined by '/'.
		/// </summary>
		public string MapString()
		{
			return string.Join("/", Array.ConvertAll(Map, point => point.ToString()));
		}
	}
}
