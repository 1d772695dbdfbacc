// Stand-in for the Twitter sign-in service's two OAuth token addresses (string rows 233 and 235): a small HTTP listener on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Answers GET /oauth/request_token and GET /oauth/access_token as URL-encoded text, from what the
	/// request carries. A request without oauth_consumer_key and oauth_signature is refused (401). The
	/// request token request gets a new request token and its secret. The access token request must
	/// carry a request token given out here (good once) and an oauth_verifier; it gets an access token
	/// and the user id tied to that verifier (the same id each time the verifier comes again, a new id
	/// for a new verifier). The signature is not checked: the service's consumer secret is not known here.
	/// </summary>
	public class TwitterSignIn
	{
		/// <summary>The port that string rows 233, 234 and 235 name.</summary>
		public const int DefaultPort = 7002;

		public int Port { get; private set; }

		private TcpListener m_Listener;
		private readonly Dictionary<string, string> m_RequestTokens = new Dictionary<string, string>();
		private readonly Dictionary<string, string> m_UserIds = new Dictionary<string, string>();
		private int m_NextToken;

		/// <summary>
		/// Port 0 takes a free port; Port gives the port actually used.
		/// </summary>
		public void Start(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Name = "GameServer Twitter sign-in";
			thread.Start();
		}

		public void Stop()
		{
			m_Listener?.Stop();
		}

		private void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_Listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					// The listener was stopped.
					return;
				}
				using (client)
				{
					try
					{
						Serve(client.GetStream());
					}
					catch (IOException)
					{
						// The client went away.
					}
				}
			}
		}

		/// <summary>
		/// One request: the request line and headers, then the answer and the connection closes.
		/// </summary>
		private void Serve(NetworkStream stream)
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			string body = requestLine.Length > 1 && requestLine[0] == "GET" ? Answer(requestLine[1]) : null;
			Console.WriteLine("GameServer: Twitter sign-in " + (requestLine.Length > 1 ? requestLine[1].Split('?')[0] : string.Empty) + (body == null ? " refused" : string.Empty));
			byte[] content = Encoding.ASCII.GetBytes(body ?? "Unauthorized");
			string head = "HTTP/1.1 " + (body != null ? "200 OK" : "401 Unauthorized") + "\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
			byte[] header = Encoding.ASCII.GetBytes(head);
			stream.Write(header, 0, header.Length);
			stream.Write(content, 0, content.Length);
		}

		/// <summary>
		/// The answer to "path?query", or null when it is refused.
		/// </summary>
		public string Answer(string target)
		{
			int mark = target.IndexOf('?');
			string path = mark < 0 ? target : target.Substring(0, mark);
			Dictionary<string, string> query = new Dictionary<string, string>();
			if (mark >= 0)
				foreach (string pair in target.Substring(mark + 1).Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0)
						query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
				}
			if (!query.ContainsKey("oauth_consumer_key") || !query.ContainsKey("oauth_signature"))
				return null;

			lock (m_RequestTokens)
			{
				if (path == "/oauth/request_token")
				{
					string token = "rt" + (++m_NextToken);
					string secret = Guid.NewGuid().ToString("N");
					m_RequestTokens[token] = secret;
					return "oauth_token=" + token + "&oauth_token_secret=" + secret + "&oauth_callback_confirmed=true";
				}
				string requestToken, verifier;
				if (path == "/oauth/access_token" && query.TryGetValue("oauth_token", out requestToken) && query.TryGetValue("oauth_verifier", out verifier)
					&& verifier != string.Empty && m_RequestTokens.Remove(requestToken))
				{
					string userId;
					if (!m_UserIds.TryGetValue(verifier, out userId))
					{
						userId = (5000001 + m_UserIds.Count).ToString();
						m_UserIds[verifier] = userId;
					}
					return "oauth_token=" + userId + "-" + Guid.NewGuid().ToString("N") + "&oauth_token_secret=" + Guid.NewGuid().ToString("N") + "&user_id=" + userId + "&screen_name=user" + userId;
				}
			}
			return null;
		}
	}
}
