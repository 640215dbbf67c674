// Stands in for SQL Server: CREATE/ALTER/DROP of tables, views, indexes and procedures. Each change
// updates the SQLite schema and the catalog of declared T-SQL types together.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public sealed partial class Session
	{
		ColInfo ToColInfo(ColumnDef cd)
		{
			// A computed column is rejected here with error 50000, whereas SQL Server accepts
			// computed columns in CREATE TABLE and ALTER TABLE ADD.
			if (cd.Computed != null) throw new EngineError("Computed column '" + cd.Name + "' is not supported by this server.", 50000);
			var c = new ColInfo
			{
				Name = cd.Name, Type = TType.FromRef(cd.Type), Identity = cd.Identity, Seed = cd.Seed, Increment = cd.Increment,
				Nullable = cd.Nullable ?? !(cd.PrimaryKey || cd.Identity), DefaultText = cd.DefaultText
			};
			if (cd.Identity && c.Type.Class != TClass.Int && !(c.Type.Class == TClass.Decimal && c.Type.Scale == 0))
				throw new EngineError("Identity column '" + cd.Name + "' must be of data type int, bigint, smallint, tinyint, or decimal or numeric with a scale of 0, and constrained to be nonnullable.", 2749);
			if (cd.Identity) c.Nullable = false;
			if (c.DefaultText != null)
			{
				var tr = new Translator(this);
				tr.CompileDefault(c.DefaultExpr, c.Type); // checks the expression
			}
			return c;
		}

		void CreateTable(CreateTableStmt s)
		{
			string name = s.Name.Name;
			if (FindTable(name) != null || !name.StartsWith("#", StringComparison.Ordinal) && ProcExists(name))
				throw new EngineError("There is already an object named '" + name + "' in the database.", 2714);
			var ti = new TableInfo { Name = name, Temp = name.StartsWith("#", StringComparison.Ordinal) };
			foreach (var cd in s.Columns)
			{
				if (ti.Find(cd.Name) != null) throw new EngineError("Column names in each table must be unique. Column name '" + cd.Name + "' in table '" + name + "' is specified more than once.", 2705);
				ti.Columns.Add(ToColInfo(cd));
				if (cd.PrimaryKey) ti.PrimaryKey.Add(cd.Name);
			}
			if (ti.Columns.Count(c => c.Identity) > 1) throw new EngineError("Multiple identity columns specified for table '" + name + "'. Only one identity column per table is allowed.", 2744);
			var uniques = new List<List<string>>();
			foreach (var cd in s.Columns) if (cd.Unique) uniques.Add(new List<string> { cd.Name });
			foreach (var tc in s.Constraints)
			{
				foreach (var cn in tc.Columns) if (ti.Find(cn) == null) throw new EngineError("Column name '" + cn + "' does not exist in the target table or view.", 1911);
				if (tc.Kind == "PRIMARY KEY")
				{
					if (ti.PrimaryKey.Count > 0) throw new EngineError("Cannot add multiple PRIMARY KEY constraints to table '" + name + "'.", 8110);
					ti.PrimaryKey.AddRange(tc.Columns.Select(cn => ti.Find(cn).Name));
				}
				else if (tc.Kind == "UNIQUE") uniques.Add(tc.Columns);
			}
			foreach (var k in ti.PrimaryKey) { var c = ti.Find(k); c.IsKey = true; c.Nullable = false; }
			CreateTableInfo(ti, uniques);
		}

		/// <summary>Creates the SQLite table for a catalog entry and records it (temp tables per session).</summary>
		void CreateTableInfo(TableInfo ti, List<List<string>> uniques)
		{
			if (tranCount > 0) ddlInTran = true;
			lock (eng.DdlLock)
			{
				bool own = tranCount == 0;
				if (own) Raw("SAVEPOINT ddl");
				try
				{
					Raw(Catalog.SqliteCreate(ti));
					var ident = ti.IdentityColumn;
					if (ident != null && ident.Seed != 1)
						Raw("INSERT INTO " + (ti.Temp ? "temp." : "") + "sqlite_sequence (name, seq) VALUES (" + Sql.Str(ti.Name) + ", " + (ident.Seed - 1) + ")");
					if (uniques != null)
						foreach (var u in uniques)
							Raw("CREATE UNIQUE INDEX " + (ti.Temp ? "temp." : "") + Sql.Quote(ti.Name + ".UQ_" + string.Join("_", u)) + " ON " + Sql.Quote(ti.Name) + " (" + string.Join(", ", u.Select(Sql.Quote)) + ")");
					if (!ti.Temp) Catalog.Save(Conn, ti);
					if (own) Raw("RELEASE ddl");
				}
				catch
				{
					if (own) { try { Raw("ROLLBACK TO ddl"); Raw("RELEASE ddl"); } catch (SqliteException) { } }
					throw;
				}
				if (ti.Temp)
				{
					temps[ti.Name] = ti;
					if (nestLevel > 0) frame.Temps.Add(ti.Name);
				}
				else { eng.Catalog.Tables[ti.Name] = ti; eng.Catalog.Version++; }
			}
		}

		void AlterTable(AlterTableStmt s)
		{
			var old = FindTable(s.Name.Name) ?? throw new EngineError("Cannot find the object \"" + s.Name.Name + "\" because it does not exist or you do not have permissions.", 4902);
			if (old.Kind != "TABLE") throw new EngineError("'" + old.Name + "' is not a table.", 4902);
			var ti = new TableInfo { Name = old.Name, Temp = old.Temp, Kind = old.Kind, PrimaryKey = new List<string>(old.PrimaryKey) };
			foreach (var c in old.Columns)
				ti.Columns.Add(new ColInfo { Name = c.Name, Type = c.Type, Nullable = c.Nullable, Identity = c.Identity, Seed = c.Seed, Increment = c.Increment, IsKey = c.IsKey, DefaultText = c.DefaultText });
			var fill = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			bool rebuild = false;
			var uniques = new List<List<string>>();
			foreach (var cd in s.AddColumns)
			{
				if (ti.Find(cd.Name) != null) throw new EngineError("Column names in each table must be unique. Column name '" + cd.Name + "' in table '" + ti.Name + "' is specified more than once.", 2705);
				var c = ToColInfo(cd);
				ti.Columns.Add(c);
				if (cd.PrimaryKey) { ti.PrimaryKey.Add(c.Name); }
				if (cd.Unique) uniques.Add(new List<string> { c.Name });
				rebuild = true;
			}
			foreach (var (col, expr, text) in s.AddDefaults)
			{
				var c = ti.Find(col) ?? throw new EngineError("Invalid column name '" + col + "'.", 207);
				c.DefaultText = text;
				new Translator(this).CompileDefault(c.DefaultExpr, c.Type);
			}
			foreach (var tc in s.AddConstraints)
			{
				foreach (var cn in tc.Columns) if (ti.Find(cn) == null) throw new EngineError("Column name '" + cn + "' does not exist in the target table or view.", 1911);
				if (tc.Kind == "PRIMARY KEY")
				{
					if (ti.PrimaryKey.Count > 0) throw new EngineError("Table '" + ti.Name + "' already has a primary key defined on it.", 1779);
					ti.PrimaryKey.AddRange(tc.Columns.Select(cn => ti.Find(cn).Name));
					rebuild = true;
				}
				else uniques.Add(tc.Columns);
			}
			foreach (var dc in s.DropColumns)
			{
				var c = ti.Find(dc) ?? throw new EngineError("ALTER TABLE DROP COLUMN failed because column '" + dc + "' does not exist in table '" + ti.Name + "'.", 4924);
				ti.Columns.Remove(c);
				ti.PrimaryKey.RemoveAll(k => string.Equals(k, dc, StringComparison.OrdinalIgnoreCase));
				rebuild = true;
			}
			if (s.AlterColumn != null)
			{
				var c = ti.Find(s.AlterColumn.Name) ?? throw new EngineError("Invalid column name '" + s.AlterColumn.Name + "'.", 207);
				c.Type = TType.FromRef(s.AlterColumn.Type);
				if (s.AlterColumn.Nullable.HasValue) c.Nullable = s.AlterColumn.Nullable.Value;
				fill[c.Name] = "tsql_store(" + Sql.Quote(c.Name) + ", '" + c.Type.Spec + "', '" + old.Find(c.Name).Type.Spec + "')";
				rebuild = true;
			}
			foreach (var k in ti.PrimaryKey) { var c = ti.Find(k); c.IsKey = true; c.Nullable = false; }
			if (tranCount > 0) ddlInTran = true;
			lock (eng.DdlLock)
			{
				bool own = tranCount == 0;
				if (own) Raw("SAVEPOINT ddl");
				try
				{
					if (rebuild) Rebuild(old, ti, fill);
					foreach (var u in uniques)
						Raw("CREATE UNIQUE INDEX " + (ti.Temp ? "temp." : "") + Sql.Quote(ti.Name + ".UQ_" + string.Join("_", u)) + " ON " + Sql.Quote(ti.Name) + " (" + string.Join(", ", u.Select(Sql.Quote)) + ")");
					if (!ti.Temp) Catalog.Save(Conn, ti);
					if (own) Raw("RELEASE ddl");
				}
				catch
				{
					if (own) { try { Raw("ROLLBACK TO ddl"); Raw("RELEASE ddl"); } catch (SqliteException) { } }
					throw;
				}
				if (ti.Temp) temps[ti.Name] = ti;
				else { eng.Catalog.Tables[ti.Name] = ti; eng.Catalog.Version++; }
			}
		}

		/// <summary>Rebuilds a SQLite table to a new catalog shape, keeping its rows and indexes.</summary>
		void Rebuild(TableInfo old, TableInfo ti, Dictionary<string, string> fill)
		{
			string schema = ti.Temp ? "temp." : "";
			var indexSql = new List<string>();
			using (var cmd = Conn.CreateCommand())
			{
				cmd.CommandText = "SELECT sql FROM " + schema + "sqlite_master WHERE type = 'index' AND tbl_name = $t AND sql IS NOT NULL";
				cmd.Parameters.AddWithValue("$t", old.Name);
				using var r = cmd.ExecuteReader();
				while (r.Read()) indexSql.Add(r.GetString(0));
			}
			long count;
			using (var cmd = Conn.CreateCommand()) { cmd.CommandText = "SELECT COUNT(*) FROM " + old.SqliteName; count = (long)cmd.ExecuteScalar(); }
			object seq = null;
			if (old.IdentityColumn != null)
				using (var cmd = Conn.CreateCommand())
				{
					cmd.CommandText = "SELECT seq FROM " + schema + "sqlite_sequence WHERE name = $t";
					cmd.Parameters.AddWithValue("$t", old.Name);
					seq = cmd.ExecuteScalar();
				}
			var tmp = new TableInfo { Name = old.Name + "#rebuild", Temp = ti.Temp, Columns = ti.Columns, PrimaryKey = ti.PrimaryKey };
			Raw(Catalog.SqliteCreate(tmp));
			var targetCols = new List<string>();
			var sources = new List<string>();
			var tr = new Translator(this);
			foreach (var c in ti.Columns)
			{
				string src;
				if (old.Find(c.Name) != null) src = fill.TryGetValue(c.Name, out var f) ? f : Sql.Quote(c.Name);
				else if (c.DefaultText != null) src = tr.CompileDefault(c.DefaultExpr, c.Type);
				else if (!c.Nullable && !c.Identity && count > 0)
					throw new EngineError("ALTER TABLE only allows columns to be added that can contain nulls, or have a DEFAULT definition specified, or the column being added is an identity or timestamp column, or alternatively if none of the previous conditions are satisfied the table must be empty to allow addition of this last column. Column '" + c.Name + "' cannot be added to non-empty table '" + old.Name + "' because it does not satisfy these conditions.", 4901);
				else continue;
				targetCols.Add(Sql.Quote(c.Name));
				sources.Add(src);
			}
			Raw("INSERT INTO " + tmp.SqliteName + " (" + string.Join(", ", targetCols) + ") SELECT " + string.Join(", ", sources) + " FROM " + old.SqliteName);
			Raw("PRAGMA legacy_alter_table=ON");
			try
			{
				Raw("DROP TABLE " + old.SqliteName);
				Raw("ALTER TABLE " + tmp.SqliteName + " RENAME TO " + Sql.Quote(old.Name));
			}
			finally { Raw("PRAGMA legacy_alter_table=OFF"); }
			if (seq is long sq && ti.IdentityColumn != null)
				Raw("UPDATE " + schema + "sqlite_sequence SET seq = max(seq, " + sq + ") WHERE name = " + Sql.Str(ti.Name));
			foreach (var sql in indexSql)
			{
				try { Raw(sql); } catch (SqliteException) { }
			}
		}

		void CreateIndex(CreateIndexStmt s)
		{
			var ti = FindTable(s.Table.Name) ?? throw new EngineError("Cannot find the object \"" + s.Table.Name + "\" because it does not exist or you do not have permissions.", 1088);
			foreach (var c in s.Columns) if (ti.Find(c) == null) throw new EngineError("Column name '" + c + "' does not exist in the target table or view.", 1911);
			Raw("CREATE " + (s.Unique ? "UNIQUE " : "") + "INDEX " + (ti.Temp ? "temp." : "") + Sql.Quote(ti.Name + "." + s.Name) + " ON " + Sql.Quote(ti.Name) + " (" + string.Join(", ", s.Columns.Select(Sql.Quote)) + ")");
		}

		void CreateView(CreateViewStmt s)
		{
			string name = s.Name.Name;
			var existing = FindTable(name);
			if (existing != null && !(s.Alter || loader) || existing != null && existing.Kind != "VIEW")
				throw new EngineError("There is already an object named '" + name + "' in the database.", 2714);
			if (existing == null && s.Alter) throw new EngineError("Invalid object name '" + name + "'.", 208);
			var (sql, cols) = new Translator(this).CompileView(s.Q);
			var ti = new TableInfo { Name = name, Kind = "VIEW" };
			for (int i = 0; i < cols.Count; i++)
			{
				string cn = s.ColumnNames != null && i < s.ColumnNames.Count ? s.ColumnNames[i] : cols[i].Name;
				if (string.IsNullOrEmpty(cn)) throw new EngineError("Create View or Function failed because no column name was specified for column " + (i + 1) + ".", 4511);
				var t = cols[i].Type.Class == TClass.Unknown || cols[i].Type.Class == TClass.Null ? TType.NVarChar(4000) : cols[i].Type;
				ti.Columns.Add(new ColInfo { Name = cn, Type = t, Nullable = cols[i].Nullable });
			}
			if (tranCount > 0) ddlInTran = true;
			lock (eng.DdlLock)
			{
				bool own = tranCount == 0;
				if (own) Raw("SAVEPOINT ddl");
				try
				{
					if (existing != null) Raw("DROP VIEW IF EXISTS " + Sql.Quote(name));
					Raw("CREATE VIEW " + Sql.Quote(name) + " (" + string.Join(", ", ti.Columns.Select(c => Sql.Quote(c.Name))) + ") AS " + sql);
					Catalog.Save(Conn, ti);
					if (own) Raw("RELEASE ddl");
				}
				catch
				{
					if (own) { try { Raw("ROLLBACK TO ddl"); Raw("RELEASE ddl"); } catch (SqliteException) { } }
					throw;
				}
				eng.Catalog.Tables[name] = ti;
				eng.Catalog.Version++;
			}
		}

		void CreateProc(CreateProcStmt s)
		{
			if (FindTable(s.Name) != null) throw new EngineError("There is already an object named '" + s.Name + "' in the database.", 2714);
			bool exists = eng.Catalog.Procs.ContainsKey(s.Name);
			if (exists && !s.Alter && !loader) throw new EngineError("There is already an object named '" + s.Name + "' in the database.", 2714);
			if (!exists && s.Alter) throw new EngineError("Cannot alter '" + s.Name + "' because it is not a stored procedure.", 208);
			string text = s.Text;
			if (s.Alter)
			{
				// keep it as CREATE so that it loads again later
				int k = text.IndexOf("ALTER", StringComparison.OrdinalIgnoreCase);
				if (k >= 0) text = text.Substring(0, k) + "CREATE" + text.Substring(k + 5);
			}
			if (tranCount > 0) ddlInTran = true;
			lock (eng.DdlLock)
			{
				Catalog.SaveProc(Conn, s.Name, text);
				eng.Catalog.Procs[s.Name] = new ProcInfo { Name = s.Name, Text = text, Def = s };
				eng.Catalog.Version++;
			}
		}

		void Drop(DropStmt s)
		{
			foreach (var n in s.Names)
			{
				string name = n.Name;
				switch (s.Kind)
				{
					case "TABLE":
					case "VIEW":
						{
							var ti = FindTable(name);
							if (ti == null || (s.Kind == "TABLE") != (ti.Kind == "TABLE"))
							{
								if (s.IfExists) continue;
								throw new EngineError("Cannot drop the " + s.Kind.ToLowerInvariant() + " '" + name + "', because it does not exist or you do not have permission.", s.Kind == "TABLE" ? 3701 : 3701);
							}
							if (ti.Temp)
							{
								Raw("DROP TABLE " + ti.SqliteName);
								temps.Remove(ti.Name);
								continue;
							}
							if (tranCount > 0) ddlInTran = true;
							lock (eng.DdlLock)
							{
								Raw((s.Kind == "TABLE" ? "DROP TABLE " : "DROP VIEW ") + Sql.Quote(ti.Name));
								Catalog.Remove(Conn, ti.Name);
								eng.Catalog.Tables.TryRemove(ti.Name, out _);
								eng.Catalog.Version++;
							}
							break;
						}
					case "PROCEDURE":
						if (!eng.Catalog.Procs.ContainsKey(name))
						{
							if (s.IfExists) continue;
							throw new EngineError("Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.", 3701);
						}
						lock (eng.DdlLock)
						{
							Catalog.Remove(Conn, name);
							eng.Catalog.Procs.TryRemove(name, out _);
							eng.Catalog.Version++;
						}
						break;
					case "INDEX":
						{
							string full = n.Parts.Count >= 2 ? n.Parts[n.Parts.Count - 2] + "." + n.Parts[n.Parts.Count - 1] : name;
							var ti = n.Parts.Count >= 2 ? FindTable(n.Parts[n.Parts.Count - 2]) : null;
							Raw("DROP INDEX " + (s.IfExists ? "IF EXISTS " : "") + (ti != null && ti.Temp ? "temp." : "") + Sql.Quote(full));
							break;
						}
					default:
						if (s.IfExists) continue;
						throw new EngineError("Cannot drop the object '" + name + "'.", 3701);
				}
			}
		}

		void Truncate(TruncateStmt s)
		{
			var ti = FindTable(s.Table.Name) ?? throw new EngineError("Cannot find the object \"" + s.Table.Name + "\" because it does not exist or you do not have permissions.", 4701);
			Raw("DELETE FROM " + ti.SqliteName);
			if (ti.IdentityColumn != null)
			{
				long seq = ti.IdentityColumn.Seed - 1;
				Raw("UPDATE " + (ti.Temp ? "temp." : "") + "sqlite_sequence SET seq = " + seq + " WHERE name = " + Sql.Str(ti.Name));
			}
		}
	}
}
