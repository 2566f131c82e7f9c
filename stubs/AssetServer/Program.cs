// A stand-in for the asset server and bug-report endpoint that the project talks to and that is not in the tree.
// dotnet run --project stubs/AssetServer -- --root FOLDER --port N [--user U --password P] [--reports FOLDER]
using System;
using System.Collections.Generic;
using System.Threading;

namespace AssetServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Dictionary<string, string> opt = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i].TrimStart('-')] = args[i + 1];
			string root, port, user, password, reports;
			opt.TryGetValue("user", out user);
			opt.TryGetValue("password", out password);
			opt.TryGetValue("reports", out reports);
			if (!opt.TryGetValue("root", out root) || !opt.TryGetValue("port", out port)) {
				Console.Error.WriteLine("usage: AssetServer --root FOLDER --port N [--user U --password P] [--reports FOLDER]");
				return 2;
			}
			Server server = new Server();
			server.Start(root, int.Parse(port), user, password, reports);
			Console.WriteLine("Serving " + root + " on " + server.Url + "/" + (user != null ? " (Basic auth)" : "") + (reports != null ? ", reports to " + reports : ""));
			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
