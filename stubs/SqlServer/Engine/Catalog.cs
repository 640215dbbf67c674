// Stands in for SQL Server: the catalog of tables, views and procedures with their declared T-SQL types.
// It lives in the SQLite file itself (tables __tsql_objects and __tsql_columns) so that a restart
// finds the declared types again.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public sealed class ColInfo
	{
		public string Name;
		public TType Type;
		public bool Nullable = true;
		public bool Identity;
		public long Seed = 1, Increment = 1;
		public bool IsKey;
		public string DefaultText;     // T-SQL text of the DEFAULT expression
		Expr defaultExpr;
		public Expr DefaultExpr => DefaultText == null ? null : defaultExpr ??= Parser.ParseExpression(DefaultText);
	}

	public sealed class TableInfo
	{
		public string Name;
		public string Kind = "TABLE";   // TABLE, VIEW
		public bool Temp;
		public List<ColInfo> Columns = new List<ColInfo>();
		public List<string> PrimaryKey = new List<string>();
		public string SqliteName => Temp ? "temp." + Sql.Quote(Name) : Sql.Quote(Name);

		public ColInfo Find(string col)
		{
			foreach (var c in Columns) if (string.Equals(c.Name, col, StringComparison.OrdinalIgnoreCase)) return c;
			return null;
		}
		public ColInfo IdentityColumn => Columns.FirstOrDefault(c => c.Identity);
	}

	public sealed class ProcInfo
	{
		public string Name;
		public string Text;
		public CreateProcStmt Def;
	}

	public static class Sql
	{
		public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
		public static string Str(string s) => "'" + s.Replace("'", "''") + "'";
	}

	public sealed class Catalog
	{
		public readonly ConcurrentDictionary<string, TableInfo> Tables = new ConcurrentDictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
		public readonly ConcurrentDictionary<string, ProcInfo> Procs = new ConcurrentDictionary<string, ProcInfo>(StringComparer.OrdinalIgnoreCase);
		public int Version;

		public const string Setup = @"
CREATE TABLE IF NOT EXISTS __tsql_objects (name TEXT NOT NULL PRIMARY KEY COLLATE NOCASE, kind TEXT NOT NULL, pk TEXT, definition TEXT);
CREATE TABLE IF NOT EXISTS __tsql_columns (tbl TEXT NOT NULL COLLATE NOCASE, ord INTEGER NOT NULL, name TEXT NOT NULL, type TEXT NOT NULL,
  nullable INTEGER NOT NULL, ident INTEGER NOT NULL, seed INTEGER, incr INTEGER, defexpr TEXT, PRIMARY KEY (tbl, ord));
CREATE TABLE IF NOT EXISTS __tsql_scripts (path TEXT NOT NULL PRIMARY KEY, hash TEXT NOT NULL, loaded TEXT);";

		public void Load(SqliteConnection conn)
		{
			Tables.Clear(); Procs.Clear();
			var tabs = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
			using (var cmd = conn.CreateCommand())
			{
				cmd.CommandText = "SELECT name, kind, pk, definition FROM __tsql_objects";
				using var r = cmd.ExecuteReader();
				while (r.Read())
				{
					string name = r.GetString(0), kind = r.GetString(1);
					if (kind == "PROC")
					{
						var pi = new ProcInfo { Name = name, Text = r.IsDBNull(3) ? "" : r.GetString(3) };
						Procs[name] = pi;
					}
					else
					{
						var ti = new TableInfo { Name = name, Kind = kind };
						if (!r.IsDBNull(2) && r.GetString(2).Length > 0) ti.PrimaryKey = r.GetString(2).Split('\u0001').ToList();
						tabs[name] = ti;
					}
				}
			}
			using (var cmd = conn.CreateCommand())
			{
				cmd.CommandText = "SELECT tbl, name, type, nullable, ident, seed, incr, defexpr FROM __tsql_columns ORDER BY tbl, ord";
				using var r = cmd.ExecuteReader();
				while (r.Read())
				{
					if (!tabs.TryGetValue(r.GetString(0), out var ti)) continue;
					var c = new ColInfo
					{
						Name = r.GetString(1), Type = TType.FromSpec(r.GetString(2)), Nullable = r.GetInt64(3) != 0, Identity = r.GetInt64(4) != 0,
						Seed = r.IsDBNull(5) ? 1 : r.GetInt64(5), Increment = r.IsDBNull(6) ? 1 : r.GetInt64(6), DefaultText = r.IsDBNull(7) ? null : r.GetString(7)
					};
					ti.Columns.Add(c);
				}
			}
			foreach (var ti in tabs.Values)
			{
				foreach (var k in ti.PrimaryKey) { var c = ti.Find(k); if (c != null) c.IsKey = true; }
				Tables[ti.Name] = ti;
			}
			Version++;
		}

		/// <summary>Writes a table's (or view's) entry; the caller runs it inside the DDL's own transaction.</summary>
		public static void Save(SqliteConnection conn, TableInfo ti)
		{
			Exec(conn, "DELETE FROM __tsql_objects WHERE name = $n", ("$n", ti.Name));
			Exec(conn, "DELETE FROM __tsql_columns WHERE tbl = $n", ("$n", ti.Name));
			Exec(conn, "INSERT INTO __tsql_objects (name, kind, pk) VALUES ($n, $k, $pk)", ("$n", ti.Name), ("$k", ti.Kind), ("$pk", string.Join("\u0001", ti.PrimaryKey)));
			int ord = 0;
			foreach (var c in ti.Columns)
			{
				Exec(conn, "INSERT INTO __tsql_columns (tbl, ord, name, type, nullable, ident, seed, incr, defexpr) VALUES ($t, $o, $n, $ty, $nu, $id, $s, $i, $d)",
					("$t", ti.Name), ("$o", ord++), ("$n", c.Name), ("$ty", c.Type.Spec), ("$nu", c.Nullable ? 1 : 0), ("$id", c.Identity ? 1 : 0),
					("$s", c.Seed), ("$i", c.Increment), ("$d", (object)c.DefaultText ?? DBNull.Value));
			}
		}

		public static void SaveProc(SqliteConnection conn, string name, string text)
		{
			Exec(conn, "DELETE FROM __tsql_objects WHERE name = $n", ("$n", name));
			Exec(conn, "INSERT INTO __tsql_objects (name, kind, definition) VALUES ($n, 'PROC', $d)", ("$n", name), ("$d", text));
		}

		public static void Remove(SqliteConnection conn, string name)
		{
			Exec(conn, "DELETE FROM __tsql_objects WHERE name = $n", ("$n", name));
			Exec(conn, "DELETE FROM __tsql_columns WHERE tbl = $n", ("$n", name));
		}

		public static int Exec(SqliteConnection conn, string sql, params (string, object)[] ps)
		{
			using var cmd = conn.CreateCommand();
			cmd.CommandText = sql;
			foreach (var (n, v) in ps) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
			return cmd.ExecuteNonQuery();
		}

		/// <summary>The CREATE TABLE text for SQLite from a table's catalog entry.</summary>
		public static string SqliteCreate(TableInfo ti)
		{
			var sb = new StringBuilder();
			sb.Append("CREATE ").Append(ti.Temp ? "TEMP " : "").Append("TABLE ").Append(Sql.Quote(ti.Name)).Append(" (");
			var ident = ti.IdentityColumn;
			bool first = true;
			foreach (var c in ti.Columns)
			{
				if (!first) sb.Append(", ");
				first = false;
				sb.Append(Sql.Quote(c.Name)).Append(' ');
				// The identity column becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT whatever
				// its declared type, and neither Seed nor Increment goes into this text. SQL
				// Server's IDENTITY(seed, increment) starts at the seed and steps by the
				// increment.
				if (c.Identity) { sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
				// No DEFAULT clause is written into the SQLite table; the default's text stays
				// only in the catalog's defexpr column.
				sb.Append(c.Type.SqliteDecl);
				if (!c.Nullable) sb.Append(" NOT NULL");
			}
			// SQLite takes one PRIMARY KEY and the identity column already holds it, so a key on
			// other columns is written as UNIQUE, where SQL Server keeps it a primary key. For
			// example, identity Id with key (A, B) gives UNIQUE ("A", "B"), and a key of Id alone
			// adds nothing.
			if (ti.PrimaryKey.Count > 0 && !(ident != null && ti.PrimaryKey.Count == 1 && string.Equals(ti.PrimaryKey[0], ident.Name, StringComparison.OrdinalIgnoreCase)))
			{
				sb.Append(", ").Append(ident != null ? "UNIQUE (" : "PRIMARY KEY (").Append(string.Join(", ", ti.PrimaryKey.Select(Sql.Quote))).Append(")");
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
