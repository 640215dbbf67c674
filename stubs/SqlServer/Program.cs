// Stand-in for Microsoft SQL Server: a TDS listener on 127.0.0.1 whose engine runs T-SQL on a SQLite file.
// SqlServer --port 1433 --db var/brametra.db [--reset] --load db [--load more.sql ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
	/// <summary>
	/// Parses the options, optionally deletes the database and its journal files, opens the engine
	/// with the scripts, then serves each loopback connection on its own background thread.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 1433;
			string db = "brametra.db";
			bool reset = false;
			var scripts = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				if (a == "--reset") reset = true;
				else if (i + 1 < args.Length && a == "--port") port = int.Parse(args[++i]);
				else if (i + 1 < args.Length && a == "--db") db = args[++i];
				else if (i + 1 < args.Length && a == "--load") scripts.Add(args[++i]);
				else
				{
					Console.Error.WriteLine("usage: SqlServer [--port 1433] [--db file] [--reset] [--load file-or-folder ...]");
					return 2;
				}
			}
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			db = Path.GetFullPath(db);
			if (reset)
				foreach (string f in new[] { db, db + "-journal", db + "-wal", db + "-shm" })
					if (File.Exists(f)) File.Delete(f);
			Directory.CreateDirectory(Path.GetDirectoryName(db));

			IEngine engine = new Engine();
			var listener = new TcpListener(IPAddress.Loopback, port);
			try
			{
				engine.Open(db, scripts);
				listener.Start();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("SqlServer: " + e.Message);
				return 1;
			}
			Console.WriteLine("listening on 127.0.0.1:" + port);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				var t = new Thread(new TdsConnection(client, engine).Run) { IsBackground = true, Name = "tds" };
				t.Start();
			}
		}
	}
}
