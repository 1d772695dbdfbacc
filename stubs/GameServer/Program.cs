// Stand-in for the game's account and map servers and the Twitter sign-in service: the console entry that starts them on 127.0.0.1.
using System;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Starts the server on the account port (7000, the port of the shipped _CONNECTION_ row) and the
	/// map port (7001), and the Twitter sign-in stand-in on 7002 (the port of string rows 233–235),
	/// then waits until the process is stopped. `--port N` / `--map-port N` or the
	/// environment variables GAMESERVER_PORT / GAMESERVER_MAP_PORT choose other ports.
	/// </summary>
	public static class Program
	{
		public const int DefaultAccountPort = 7000;
		public const int DefaultMapPort     = 7001;

		public static int Main(string[] args)
		{
			int accountPort = GetPort(args, "--port", "GAMESERVER_PORT", DefaultAccountPort);
			int mapPort     = GetPort(args, "--map-port", "GAMESERVER_MAP_PORT", DefaultMapPort);

			Server server = new Server();
			server.Start(accountPort, mapPort);
			TwitterSignIn twitter = new TwitterSignIn();
			twitter.Start(TwitterSignIn.DefaultPort);
			Console.WriteLine("GameServer: account port " + server.AccountPort + ", map port " + server.MapPort + ", Twitter sign-in port " + twitter.Port);

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.WaitOne();

			server.Stop();
			twitter.Stop();
			return 0;
		}

		/// <summary>
		/// The command-line option wins over the environment variable, which wins over the default.
		/// </summary>
		static int GetPort(string[] args, string option, string variable, int defaultPort)
		{
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == option)
					return int.Parse(args[i + 1]);
			}
			string value = Environment.GetEnvironmentVariable(variable);
			if (!string.IsNullOrEmpty(value))
				return int.Parse(value);
			return defaultPort;
		}
	}
}
