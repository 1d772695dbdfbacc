// The start: feeds standard input to the host one command a line, running frames while no line is waiting.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host host = new Host();
			host.Boot(args);
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			PlayerLoop.Run(1f);
			while (!host.Quit)
			{
				string line;
				if (lines.TryTake(out line))
				{
					Console.Out.Write(host.Execute(line));
					Console.Out.Flush();
				}
				else if (lines.IsCompleted) break;
				else PlayerLoop.Run(1f / PlayerLoop.FrameRate);
			}
			return 0;
		}
	}
}
