// Stand-in for the game's map server: the requests that cross the windows (reconnect after a dropped map link, reminder times).
using System;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Server
	{
		partial void RegisterCrossHandlers()
		{
			On<C2M_Reconnect>(C2M_Reconnect);
			// Registered after MapHandlers.cs, so this answer (the planned reminder times) is the one filed.
			On<C2M_GetNotifyData>(C2M_GetNotifyDataPlanned);
		}

		/// <summary>
		/// A new map connection takes up the player of a login id handed out before; an unknown
		/// login id (forgotten by the server) is refused.
		/// </summary>
		private void C2M_Reconnect(Session session, C2M_Reconnect request)
		{
			if (Store.HoldReconnects)
			{
				m_HeldReconnects.Add(Tuple.Create(session, request));
				return;
			}
			Player player;
			M2C_Reconnect reply = new M2C_Reconnect();
			reply.success = Store.Logins.TryGetValue(request.login_id, out player);
			if (reply.success)
			{
				session.Player = player;
				player.Reconnects++;
				reply.new_mail = player.NewMail;
			}
			session.Send(reply);
		}

		/// <summary>
		/// The minutes to the planned reminders (Store.NotifyMinutes).
		/// </summary>
		private void C2M_GetNotifyDataPlanned(Session session, C2M_GetNotifyData request)
		{
			M2C_GetNotifyData reply = new M2C_GetNotifyData();
			reply.uTimeDiffMinute = Store.NotifyMinutes();
			session.Send(reply);
		}

		private readonly List<Tuple<Session, C2M_Reconnect>> m_HeldReconnects = new List<Tuple<Session, C2M_Reconnect>>();

		/// <summary>
		/// Answers the reconnects held while Store.HoldReconnects was set, and stops holding.
		/// </summary>
		public void ReleaseReconnects()
		{
			lock (m_Lock)
			{
				Store.HoldReconnects = false;
				foreach (Tuple<Session, C2M_Reconnect> held in m_HeldReconnects)
					C2M_Reconnect(held.Item1, held.Item2);
				m_HeldReconnects.Clear();
			}
		}

		/// <summary>
		/// Closes every client connection on the map port, as when the link drops; the players
		/// and their login ids stay in the store.
		/// </summary>
		public void DropMapConnections()
		{
			lock (m_Lock)
			{
				foreach (Session session in m_Sessions.ToArray())
				{
					if (session.IsMap)
						session.Close();
				}
			}
		}
	}

	public partial class Store
	{
		/// <summary>
		/// When the server's two timed reminders are due (UTC); none planned by default.
		/// </summary>
		public readonly List<DateTime> NotifyTimes = new List<DateTime>();

		/// <summary>
		/// The minutes from now to each planned reminder, in their order (M2C_GetNotifyData and
		/// M2C_GetActivity.uTimeDiffMinute); a time already past counts as 0.
		/// </summary>
		public uint[] NotifyMinutes()
		{
			return NotifyTimes.ConvertAll(time => (uint)Math.Max(0, Math.Ceiling((time - DateTime.UtcNow).TotalMinutes))).ToArray();
		}

		/// <summary>
		/// While set, C2M_Reconnect goes unanswered (a server too busy to take the player back)
		/// until Server.ReleaseReconnects.
		/// </summary>
		public bool HoldReconnects;
	}

	public partial class Player
	{
		/// <summary>
		/// How many times a dropped map link of this player was taken up again by C2M_Reconnect.
		/// </summary>
		public int Reconnects;
	}
}
