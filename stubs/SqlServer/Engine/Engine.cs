// Stands in for SQL Server: the engine behind the TDS front end. It keeps the database in one SQLite
// file (WAL mode, one connection per client session, kept open for the next session when it ends), loads
// the T-SQL scripts of db/ at start and hands out sessions that run T-SQL batches and procedures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public sealed class Engine : IEngine
	{
		internal string ConnectionString;
		internal readonly Catalog Catalog = new Catalog();
		internal readonly object DdlLock = new object();
		/// <summary>The session that holds an open transaction (SQLite's one write lock), or null.</summary>
		internal volatile Session TranHolder;
		int nextSpid = 51;
		// connections of ended sessions, kept open for the next sessions: a new SQLite connection reads the whole
		// schema again at its first statement, and closing the last one checkpoints the WAL
		readonly Stack<SqliteConnection> idle = new Stack<SqliteConnection>();

		/// <summary>Errors met while loading the scripts (file, line, message); also written to stderr.</summary>
		public List<string> LoadErrors = new List<string>();

		public void Open(string databaseFile, IEnumerable<string> scripts)
		{
			var dir = Path.GetDirectoryName(Path.GetFullPath(databaseFile));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			// a wait for the write lock ends (error 1222) after 25 s, before SqlClient's default command timeout of
			// 30 s: a statement never runs on after its client has given up on it
			ConnectionString = new SqliteConnectionStringBuilder { DataSource = databaseFile, Pooling = false, DefaultTimeout = 25, Mode = SqliteOpenMode.ReadWriteCreate }.ToString();
			using (var conn = OpenConnection())
			{
				using (var cmd = conn.CreateCommand()) { cmd.CommandText = "PRAGMA journal_mode=WAL;"; cmd.ExecuteNonQuery(); }
				using (var cmd = conn.CreateCommand()) { cmd.CommandText = Catalog.Setup; cmd.ExecuteNonQuery(); }
				Catalog.Load(conn);
			}
			if (scripts == null) return;
			var files = new List<string>();
			foreach (var s in scripts)
			{
				if (Directory.Exists(s)) files.AddRange(Directory.GetFiles(s, "*.sql").OrderBy(f => f, StringComparer.Ordinal));
				else if (File.Exists(s)) files.Add(s);
				else Report(s, 0, "script not found");
			}
			using var session = new Session(this, true);
			foreach (var f in files) LoadScript(session, f);
		}

		internal SqliteConnection OpenConnection()
		{
			lock (idle) if (idle.Count > 0) return idle.Pop();
			var conn = new SqliteConnection(ConnectionString);
			conn.Open();
			using (var cmd = conn.CreateCommand()) { cmd.CommandText = "PRAGMA busy_timeout=25000; PRAGMA foreign_keys=OFF; PRAGMA case_sensitive_like=OFF;"; cmd.ExecuteNonQuery(); }
			Functions.Register(conn);
			return conn;
		}

		/// <summary>Takes back the connection of an ended session: kept for the next session when nothing of this one is
		/// left on it (no open transaction, no temp table), closed otherwise.</summary>
		internal void ReleaseConnection(SqliteConnection conn)
		{
			try
			{
				if (SQLitePCL.raw.sqlite3_get_autocommit(conn.Handle) != 0)
				{
					using var cmd = conn.CreateCommand();
					cmd.CommandText = "SELECT count(*) FROM temp.sqlite_master";
					if ((long)cmd.ExecuteScalar() == 0)
						lock (idle) if (idle.Count < 64) { idle.Push(conn); return; }
				}
			}
			catch (SqliteException) { }
			conn.Dispose();
		}

		void LoadScript(Session session, string file)
		{
			string text = File.ReadAllText(file, Encoding.UTF8);
			string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
			string key = Path.GetFileName(file);
			using (var cmd = session.Conn.CreateCommand())
			{
				cmd.CommandText = "SELECT hash FROM __tsql_scripts WHERE path = $p";
				cmd.Parameters.AddWithValue("$p", key);
				if (cmd.ExecuteScalar() is string h && h == hash) return;
			}
			foreach (var (batch, line) in Lexer.SplitBatches(text))
			{
				var res = session.ExecuteBatch(batch);
				foreach (var e in res.Errors) Report(file, line + e.Line - 1, e.Message);
				if (session.InTransaction) { Report(file, line, "batch left a transaction open; rolled back"); session.RollbackTransaction(); }
			}
			Catalog.Exec(session.Conn, "INSERT OR REPLACE INTO __tsql_scripts (path, hash, loaded) VALUES ($p, $h, datetime('now'))", ("$p", key), ("$h", hash));
		}

		void Report(string file, int line, string msg)
		{
			string s = file + ":" + line + ": " + msg;
			LoadErrors.Add(s);
			Console.Error.WriteLine("[engine] " + s);
		}

		public IEngineSession CreateSession() => new Session(this, false);

		internal int NextSpid() => System.Threading.Interlocked.Increment(ref nextSpid);
	}
}
