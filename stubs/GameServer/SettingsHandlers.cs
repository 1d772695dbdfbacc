// Stand-in for the game's map server: the settings tab's requests (account link, gift code, invite code, player flags).
using System;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// Note (string id) for an account that some other player has linked already.
		/// </summary>
		public const uint NoteAlreadyLinked = 713;

		/// <summary>
		/// Note (string id) for a gift code the server does not know.
		/// </summary>
		public const uint NoteUnknownCardNo = 724;

		/// <summary>
		/// Note (string id) for a gift code this player has used already.
		/// </summary>
		public const uint NoteUsedCardNo = 725;

		partial void RegisterSettingsHandlers()
		{
			On<C2M_AccountLock>(C2M_AccountLock);
			On<C2M_GetVItemForCardNo>(C2M_GetVItemForCardNo);
			On<C2M_SendInviteCode>(C2M_SendInviteCode);
			On<C2M_ModifyFlag>(C2M_ModifyFlag);
		}

		/// <summary>
		/// Links the account to the id the sign-in service gave (lock type 1 Facebook, 2 Google,
		/// 3 Twitter): the link token "fb_…", "gl_…" or "tw_…" logs in to this player from then
		/// on. An id that another player has linked is refused with a note.
		/// </summary>
		private void C2M_AccountLock(Session session, C2M_AccountLock request)
		{
			Player player = session.Player;
			string token = LinkPrefix(request.cLockType) + "_" + request.pLockID;
			Player holder = Store.FindAccount(token);
			if (holder != null && holder != player)
			{
				SendNote(session, NoteAlreadyLinked);
				return;
			}
			player.Token = token;

			M2C_AccountLock reply = new M2C_AccountLock();
			reply.cLockType = request.cLockType;
			reply.pResult = token;
			session.Send(reply);
		}

		/// <summary>
		/// The link token prefix of a lock type, as the title's character creation writes it.
		/// </summary>
		public static string LinkPrefix(byte cLockType)
		{
			switch (cLockType)
			{
				case 1:
					return "fb";
				case 2:
					return "gl";
				default:
					return "tw";
			}
		}

		/// <summary>
		/// A known gift code gives its items once to each player; an unknown or used code is
		/// refused with a note.
		/// </summary>
		private void C2M_GetVItemForCardNo(Session session, C2M_GetVItemForCardNo request)
		{
			Player player = session.Player;
			M2C_GetVItemForCardNo gift;
			if (request.pCardno == null || !Store.GiftCodes.TryGetValue(request.pCardno, out gift))
			{
				SendNote(session, NoteUnknownCardNo);
				return;
			}
			if (!player.UsedCardNos.Add(request.pCardno))
			{
				SendNote(session, NoteUsedCardNo);
				return;
			}
			player.Crystal += gift.uCrystal;
			player.Reputation += gift.uReputation;
			player.FreePoints += gift.uPoint;

			M2C_GetVItemForCardNo reply = new M2C_GetVItemForCardNo();
			reply.uCrystal = gift.uCrystal;
			reply.uReputation = gift.uReputation;
			reply.uPoint = gift.uPoint;
			reply.Card = new M2C_DB_ADVENTURER_DATA();
			session.Send(reply);
		}

		/// <summary>
		/// Another player's invite id is accepted once: the player gets the INVITE flag and the
		/// inviter counts one more invite. The reply carries the text the client shows.
		/// </summary>
		private void C2M_SendInviteCode(Session session, C2M_SendInviteCode request)
		{
			Player player = session.Player;
			M2C_SendInviteCode reply = new M2C_SendInviteCode();
			Player inviter = null;
			foreach (Player p in Store.Accounts.Values)
			{
				if (p != player && p.InviteId == request.pInvite)
					inviter = p;
			}
			if ((player.Flag & Store.FlagInvite) != 0)
				reply.pMsg = "You have entered an invite code already.";
			else if (inviter == null)
				reply.pMsg = "No player has this invite code.";
			else
			{
				player.Flag |= Store.FlagInvite;
				inviter.InviteNumber++;
				reply.IsSuccess = true;
				reply.pMsg = "You were invited by " + inviter.Name + ".";
			}
			session.Send(reply);
		}

		/// <summary>
		/// Sets the bits of add and clears those of del in the player's flag, and sends the
		/// whole flag back.
		/// </summary>
		private void C2M_ModifyFlag(Session session, C2M_ModifyFlag request)
		{
			Player player = session.Player;
			player.Flag = (player.Flag | request.add) & ~request.del;

			M2C_ModifyFlag reply = new M2C_ModifyFlag();
			reply.flag = player.Flag;
			session.Send(reply);
		}

		private static void SendNote(Session session, uint uNoteID)
		{
			M2C_Note note = new M2C_Note();
			note.uNoteID = uNoteID;
			session.Send(note);
		}
	}

	public partial class Store
	{
		/// <summary>
		/// The player flag bit of an entered invite code (C2M_ModifyFlag.FLAG_INVITE).
		/// </summary>
		public const uint FlagInvite = C2M_ModifyFlag.FLAG_INVITE;

		/// <summary>
		/// The gift codes the server knows, with what each gives.
		/// </summary>
		public readonly Dictionary<string, M2C_GetVItemForCardNo> GiftCodes = new Dictionary<string, M2C_GetVItemForCardNo>
		{
			{ "WELCOME", new M2C_GetVItemForCardNo { uCrystal = 50 } },
		};
	}

	public partial class Player
	{
		/// <summary>
		/// The gift codes this player has used.
		/// </summary>
		public HashSet<string> UsedCardNos = new HashSet<string>();
	}
}
