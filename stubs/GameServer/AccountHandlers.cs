// Stand-in for the game's account server: the requests TitleTask sends (login, name check, character creation).
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Server
	{
		private void RegisterAccountHandlers()
		{
			On<C2A_Login>(C2A_Login);
			On<C2A_NameRepeat>(C2A_NameRepeat);
			On<C2A_CreateCharacter>(C2A_CreateCharacter);
			On<CMD_Disconnect>(CMD_Disconnect);
		}

		/// <summary>
		/// Unknown account: A2C_Login, and the client opens character creation. Known account:
		/// A2C_EntryWorld with the map server's address and a new login id.
		/// </summary>
		private void C2A_Login(Session session, C2A_Login request)
		{
			Player player = Store.FindAccount(request.pAccount);
			if (player == null)
			{
				A2C_Login reply = new A2C_Login();
				reply.uEntryServers = new uint[0];
				session.Send(reply);
				return;
			}

			A2C_EntryWorld entry = new A2C_EntryWorld();
			entry.login_id = Store.NewLogin(player);
			entry.pIP = Address;
			entry.wPort = (ushort)MapPort;
			session.Send(entry);
		}

		private void C2A_NameRepeat(Session session, C2A_NameRepeat request)
		{
			A2C_NameRepeat reply = new A2C_NameRepeat();
			reply.bIsRepeat = Store.IsNameTaken(request.pName);
			session.Send(reply);
		}

		/// <summary>
		/// Creates the account; the reply carries its name, which the client saves and logs in
		/// with. An empty name in the reply means failure (name taken, or account exists).
		/// </summary>
		private void C2A_CreateCharacter(Session session, C2A_CreateCharacter request)
		{
			A2C_CreateCharacter reply = new A2C_CreateCharacter();
			reply.pAccount = string.Empty;
			if (!Store.IsNameTaken(request.pName) && (request.pAccount == string.Empty || !Store.Accounts.ContainsKey(request.pAccount)))
				reply.pAccount = Store.CreatePlayer(request.pAccount, request.pName, request.cServant, request.uAdventurerID, request.pToken).Account;
			session.Send(reply);
		}

		/// <summary>
		/// The client leaves the account server before it connects to the map server.
		/// </summary>
		private void CMD_Disconnect(Session session, CMD_Disconnect request)
		{
			session.Close();
		}
	}
}
