// Stands in for SQL Server: one client session. It runs batches, RPCs and procedure bodies
// statement by statement (the T-SQL control flow is interpreted here; queries and data changes are
// translated to SQLite), keeps the session state (@@IDENTITY, @@ROWCOUNT, @@ERROR, @@TRANCOUNT,
// SET options, #temp tables, cursors) and maps SQLite errors to SQL Server ones.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public sealed partial class Session : IEngineSession, ITranslateHost
	{
		sealed class Var { public TType Type; public object Value; public TableInfo Table; }

		sealed class Frame
		{
			public Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
			public List<string> Temps = new List<string>();     // #tables and table variables made in this frame
			public int Return;
			public string ProcName = "";
		}

		sealed class Cursor { public Query Q; public Frame Frame; public List<object[]> Rows; public List<OutCol> Cols; public int Pos; }

		enum Flow { Normal, Break, Continue, Return }

		sealed class BatchAbort : Exception { public EngineError Error; public BatchAbort(EngineError e) : base(e.Message) { Error = e; } }

		readonly Engine eng;
		readonly SqliteConnection own;
		// SQLite has one writer for the whole file, SQL Server locks rows: while another session holds an open
		// transaction (and so the write lock) and waits for its client, a batch of a session outside any
		// transaction would wait for it - and the program often writes on a second connection inside its
		// transaction (DBUtil.WriteLog in sys_menu_add_frame.AddMenu ...), which would never end. Such a batch
		// runs on the holder's connection instead (lent): its changes join the holder's transaction. Only while
		// the holder waits for its client (no batch of its own running) and was busy a moment ago (last batch ended
		// less than 5 s ago): a transaction left open by a client that went away is not joined (it is rolled back
		// when that connection closes); while the holder runs a batch, others run on their own connections.
		SqliteConnection lent;
		long lastActive;
		readonly object gate = new object();   // one batch at a time on this session's connection
		internal SqliteConnection Conn => lent ?? own;
		readonly bool loader;
		readonly int spid;
		int tranCount, nestLevel, tryDepth;
		bool nocount, fmtOnly, noBrowse, ddlInTran;
		object identity;
		long rowCount;
		int lastError, fetchStatus = -1;
		EngineError caught;
		readonly Dictionary<string, TableInfo> temps = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
		readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		readonly HashSet<string> identityInsert = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>(StringComparer.OrdinalIgnoreCase);
		Frame frame = new Frame();
		BatchResult result;
		int tableVarCounter;

		internal Session(Engine eng, bool loader)
		{
			this.eng = eng;
			this.loader = loader;
			spid = eng.NextSpid();
			own = eng.OpenConnection();
		}

		public void Dispose()
		{
			lock (gate)
			{
				try { if (tranCount > 0) Raw("ROLLBACK"); } catch { }
				if (eng.TranHolder == this) eng.TranHolder = null;
				eng.ReleaseConnection(own);
			}
		}

		/// <summary>Runs f with this session's gate held; on the holder's connection when another session holds
		/// an open transaction and this one has neither a transaction nor #temp tables (see lent).</summary>
		T Gated<T>(Func<T> f)
		{
			lock (gate)
			{
				try
				{
					var h = eng.TranHolder;
					if (h == null || h == this || tranCount > 0 || temps.Count > 0 || loader || !System.Threading.Monitor.TryEnter(h.gate)) return f();
					if (h.tranCount == 0 || eng.TranHolder != h || Environment.TickCount64 - h.lastActive > 5000)
					{
						System.Threading.Monitor.Exit(h.gate);
						return f();
					}
					try
					{
						lent = h.own;
						return f();
					}
					finally { lent = null; System.Threading.Monitor.Exit(h.gate); }
				}
				finally { lastActive = Environment.TickCount64; }
			}
		}

		// ================= IEngineSession =================

		public bool InTransaction => tranCount > 0;

		public void BeginTransaction() { lock (gate) { Begin(); lastActive = Environment.TickCount64; } }
		public void CommitTransaction() { lock (gate) Commit(); }
		public void RollbackTransaction() { lock (gate) Rollback(); }

		public BatchResult ExecuteBatch(string sql) => Gated(() => RunBatch(sql));

		BatchResult RunBatch(string sql)
		{
			var res = new BatchResult();
			var saved = result;
			result = res;
			frame = new Frame();
			try
			{
				List<Stmt> stmts;
				try { stmts = Parser.ParseBatch(sql); }
				catch (EngineError e) { res.Errors.Add(e); return res; }
				RunTop(stmts);
			}
			finally { result = saved ?? res; DropFrameTemps(frame); }
			return res;
		}

		public BatchResult ExecuteRpc(string procName, List<SqlParam> parameters) => Gated(() => RunRpc(procName, parameters));

		BatchResult RunRpc(string procName, List<SqlParam> parameters)
		{
			var res = new BatchResult();
			result = res;
			frame = new Frame();
			string name = procName ?? "";
			int dot = name.LastIndexOf('.');
			if (dot >= 0) name = name.Substring(dot + 1);
			name = name.Trim('[', ']');
			try
			{
				if (string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
				{
					res.ReturnStatus = 0;
					if (parameters.Count == 0) return res;
					string stmt = parameters[0].Value as string ?? Conv.ToText(Conv.FromNet(parameters[0].Value), null, 0);
					var decls = parameters.Count > 1 && parameters[1].Value is string d && d.Trim().Length > 0 ? Parser.ParseParamList(d) : new List<ProcParam>();
					foreach (var pd in decls)
					{
						var t = TType.FromRef(pd.Type);
						var sp = parameters.Skip(2).FirstOrDefault(x => string.Equals((x.Name ?? "").TrimStart('@'), pd.Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
						object v = sp == null ? null : Conv.Convert(Conv.FromNet(sp.Value), t, 0, ClientType(sp));
						if (sp == null && !pd.Output) throw new EngineError("The parameterized query '(" + parameters[1].Value + ")' expects the parameter '" + pd.Name + "', which was not supplied.", 8178);
						frame.Vars[pd.Name] = new Var { Type = t, Value = v };
					}
					List<Stmt> stmts = Parser.ParseBatch(stmt);
					RunTop(stmts);
					foreach (var sp in parameters.Skip(2))
						if (sp.IsOutput && frame.Vars.TryGetValue("@" + (sp.Name ?? "").TrimStart('@'), out var v)) res.OutputParams.Add(OutParam(sp, v.Value, v.Type));
					return res;
				}
				var proc = FindProc(name) ?? throw new EngineError("Could not find stored procedure '" + procName + "'.", 2812);
				var args = new List<(string Name, object Value, TType Type, bool Output)>();
				foreach (var sp in parameters) args.Add((string.IsNullOrEmpty(sp.Name) || sp.Name.StartsWith("@", StringComparison.Ordinal) ? sp.Name : "@" + sp.Name, Conv.FromNet(sp.Value), ClientType(sp), sp.IsOutput));
				var outs = new Dictionary<string, (object, TType)>(StringComparer.OrdinalIgnoreCase);
				int status = 0;
				try { status = RunProc(proc, args, outs); }
				catch (BatchAbort ba) { res.Errors.Add(ba.Error); }
				res.ReturnStatus = status;
				for (int i = 0; i < parameters.Count; i++)
				{
					var sp = parameters[i];
					string key = string.IsNullOrEmpty(sp.Name) ? "#" + i : sp.Name.StartsWith("@", StringComparison.Ordinal) ? sp.Name : "@" + sp.Name;
					if (sp.IsOutput && outs.TryGetValue(key, out var ov)) res.OutputParams.Add(OutParam(sp, ov.Item1, ov.Item2));
				}
			}
			catch (EngineError e) { res.Errors.Add(e); }
			catch (BatchAbort ba) { res.Errors.Add(ba.Error); }
			finally { DropFrameTemps(frame); }
			return res;
		}

		static TType ClientType(SqlParam p)
		{
			try
			{
				string t = (p.SqlType ?? "nvarchar").ToLowerInvariant();
				switch (t)
				{
					case "decimal": case "numeric": return TType.Make(t, -2, p.Precision == 0 ? 18 : p.Precision, p.Scale);
					case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary":
						return TType.Make(t, p.Size <= 0 ? (p.Value is string s ? Math.Max(1, s.Length) : p.Size < 0 ? -1 : 4000) : p.Size);
					default: return TType.Make(t);
				}
			}
			catch (EngineError) { return TType.NVarChar(4000); }
		}

		SqlParam OutParam(SqlParam sp, object v, TType from)
		{
			var ct = ClientType(sp);
			object net;
			try { net = Conv.ToNet(v == null ? null : Conv.Convert(v, ct, 0, from), ct); }
			catch (EngineError) { net = Conv.ToNet(v, from); }
			return new SqlParam { Name = sp.Name, SqlType = sp.SqlType, Size = sp.Size, Precision = sp.Precision, Scale = sp.Scale, IsOutput = true, Value = net };
		}

		// ================= ITranslateHost =================

		public TableInfo FindTable(string name)
		{
			if (name.StartsWith("#", StringComparison.Ordinal)) return temps.TryGetValue(name, out var t) ? t : null;
			if (name.StartsWith("@", StringComparison.Ordinal)) return frame.Vars.TryGetValue(name, out var v) && v.Table != null ? v.Table : null;
			return eng.Catalog.Tables.TryGetValue(name, out var ti) ? ti : null;
		}

		public TType VarType(string name) => frame.Vars.TryGetValue(name, out var v) && v.Table == null ? v.Type : null;
		public bool BrowseMode => fmtOnly || noBrowse;
		public bool IdentityInsert(string table) => identityInsert.Contains(table);
		internal bool ProcExists(string name) => FindProc(name) != null;

		ProcInfo FindProc(string name)
		{
			if (!eng.Catalog.Procs.TryGetValue(name, out var p)) return null;
			if (p.Def == null)
			{
				lock (p)
				{
					if (p.Def == null)
					{
						var stmts = Parser.ParseBatch(p.Text);
						p.Def = stmts.OfType<CreateProcStmt>().FirstOrDefault() ?? throw new EngineError("Procedure '" + name + "' has no valid definition.", 50000);
					}
				}
			}
			return p;
		}

		// ================= running statements =================

		void RunTop(List<Stmt> stmts)
		{
			try { RunList(stmts); }
			catch (BatchAbort ba) { result.Errors.Add(ba.Error); }
			catch (EngineError e) { result.Errors.Add(e); }
		}

		static bool StatementLevel(int n) => n == 2627 || n == 2601 || n == 515 || n == 547 || n == 8152 || n == 544 || n == 8134 || n == 8115 || n == 2714 || n == 3701 || n == 4901 || n == 8102;

		Flow RunList(List<Stmt> stmts)
		{
			foreach (var st in stmts)
			{
				var f = RunGuarded(st);
				if (f != Flow.Normal) return f;
			}
			return Flow.Normal;
		}

		Flow RunGuarded(Stmt st)
		{
			var outerNow = Functions.StatementNow;
			try
			{
				Functions.StatementNow = DateTime.Now;
				var f = Run(st);
				if (!(st is IfStmt || st is WhileStmt || st is BlockStmt || st is TryCatchStmt || st is RaiserrorStmt || st is ExecStmt || st is DeclareStmt || st is ReturnStmt)) lastError = 0;
				return f;
			}
			catch (EngineError e)
			{
				e = MapMessage(e);
				if (e.Procedure == "" && frame.ProcName != "") e.Procedure = frame.ProcName;
				if (e.Line <= 1 && st.Line > 1) e.Line = st.Line;
				if (tryDepth > 0) throw new BatchAbort(e);
				lastError = e.Number;
				if (StatementLevel(e.Number)) { result.Errors.Add(e); return Flow.Normal; }
				throw new BatchAbort(e);
			}
			catch (SqliteException se)
			{
				var e = Map(se);
				if (frame.ProcName != "") e.Procedure = frame.ProcName;
				e.Line = st.Line;
				if (tryDepth > 0) throw new BatchAbort(e);
				lastError = e.Number;
				if (StatementLevel(e.Number)) { result.Errors.Add(e); return Flow.Normal; }
				throw new BatchAbort(e);
			}
			finally { Functions.StatementNow = outerNow; }
		}

		static EngineError MapMessage(EngineError e)
		{
			if (e.Message.StartsWith("\u0002", StringComparison.Ordinal))
			{
				var parts = e.Message.Split('\u0002');
				return new EngineError(parts[2], int.Parse(parts[1]), e.Class) { Line = e.Line, Procedure = e.Procedure };
			}
			return e;
		}

		EngineError Map(SqliteException se)
		{
			string m = se.Message;
			int k = m.IndexOf('\u0002');
			if (k >= 0)
			{
				var parts = m.Substring(k).Split('\u0002');
				return new EngineError(parts[2].TrimEnd('.', '\'') + (parts[2].EndsWith(".", StringComparison.Ordinal) ? "." : ""), int.Parse(parts[1]));
			}
			string msg = m.StartsWith("SQLite Error ", StringComparison.Ordinal) && m.IndexOf(": ", StringComparison.Ordinal) > 0 ? m.Substring(m.IndexOf(": ", StringComparison.Ordinal) + 2) : m;
			msg = msg.Trim().TrimStart('\'').TrimEnd('\'', '.').Trim();
			if (msg.StartsWith("UNIQUE constraint failed: ", StringComparison.Ordinal) || msg.StartsWith("PRIMARY KEY constraint failed", StringComparison.Ordinal))
			{
				string cols = msg.Substring(msg.IndexOf(':') + 1).Trim();
				string table = cols.Split(',')[0].Split('.')[0].Trim();
				// Every UNIQUE or PRIMARY KEY failure from SQLite becomes error 2627 with a
				// constraint name made as PK_ plus the table. SQL Server gives 2601 for a
				// duplicate in a unique index, and it reports the real constraint name.
				return new EngineError("Violation of PRIMARY KEY constraint 'PK_" + table + "'. Cannot insert duplicate key in object 'dbo." + table + "'.", 2627, 14);
			}
			if (msg.StartsWith("NOT NULL constraint failed: ", StringComparison.Ordinal))
			{
				string col = msg.Substring(28).Trim();
				var parts = col.Split('.');
				// The message carries a fixed database name and takes the table and column from
				// SQLite's "table.column" text. SQL Server names the current database there.
				return new EngineError("Cannot insert the value NULL into column '" + parts[parts.Length - 1] + "', table 'brametra.dbo." + parts[0] + "'; column does not allow nulls. INSERT fails.", 515);
			}
			if (msg.StartsWith("no such table: ", StringComparison.Ordinal)) return new EngineError("Invalid object name '" + msg.Substring(15) + "'.", 208);
			if (msg.StartsWith("no such column: ", StringComparison.Ordinal)) return new EngineError("Invalid column name '" + msg.Substring(16) + "'.", 207);
			// SQLite busy and locked errors come back after the 25 s command timeout and become
			// 1222. SQL Server by default waits for a lock without limit (LOCK_TIMEOUT -1) and
			// only raises 1222 when SET LOCK_TIMEOUT is used.
			if (se.SqliteErrorCode == 5 || se.SqliteErrorCode == 6) return new EngineError("Lock request time out period exceeded.", 1222);
			return new EngineError(msg, 50000);
		}

		Flow Run(Stmt st)
		{
			if (fmtOnly && !(st is SetOptionStmt || st is SelectStmt || st is BlockStmt)) return Flow.Normal;
			switch (st)
			{
				case SelectStmt s: RunSelect(s); return Flow.Normal;
				case InsertStmt s: RunInsert(s); return Flow.Normal;
				case UpdateStmt s: RunDml(new Translator(this).CompileUpdate(s)); return Flow.Normal;
				case DeleteStmt s: RunDml(new Translator(this).CompileDelete(s)); return Flow.Normal;
				case BlockStmt b: return RunList(b.Body);
				case IfStmt s:
					if (EvalCond(s.Cond)) return RunGuarded(s.Then);
					if (s.Else != null) return RunGuarded(s.Else);
					return Flow.Normal;
				case WhileStmt s:
					{
						int guard = 0;
						while (EvalCond(s.Cond))
						{
							// This stub stops a WHILE loop with error 50000 after ten million
							// passes. SQL Server has no such limit and lets the loop run until its
							// condition fails.
							if (++guard > 10_000_000) throw new EngineError("WHILE loop ran too long.", 50000);
							var f = RunGuarded(s.Body);
							if (f == Flow.Break) break;
							if (f == Flow.Return) return f;
						}
						return Flow.Normal;
					}
				case BreakStmt _: return Flow.Break;
				case ContinueStmt _: return Flow.Continue;
				case ReturnStmt s:
					if (s.E != null)
					{
						var v = Eval(s.E, out var t);
						frame.Return = v == null ? 0 : (int)(long)Conv.Convert(v, TType.Int, 0, t);
					}
					return Flow.Return;
				case DeclareStmt s: RunDeclare(s); return Flow.Normal;
				case SetVarStmt s: RunSetVar(s); return Flow.Normal;
				case SetOptionStmt s: RunSetOption(s); return Flow.Normal;
				case PrintStmt s:
					{
						var v = Eval(s.E, out var t);
						result.Messages.Add(v == null ? "" : Conv.ToText(v, t, 0));
						return Flow.Normal;
					}
				case RaiserrorStmt s: RunRaiserror(s); return Flow.Normal;
				case ExecStmt s: RunExec(s); return Flow.Normal;
				case TranStmt s:
					switch (s.Kind)
					{
						case "BEGIN": Begin(); break;
						case "COMMIT": Commit(); break;
						case "ROLLBACK":
							if (s.Name != null && savepoints.Contains(s.Name))
							{
								// ROLLBACK TRAN savepoint: back to the SAVE TRAN, the transaction stays open
								Raw("ROLLBACK TO " + Sql.Quote(s.Name));
								break;
							}
							Rollback();
							break;
						case "SAVE":
							if (tranCount == 0) throw new EngineError("The SAVE TRANSACTION request has no corresponding BEGIN TRANSACTION.", 628);
							Raw("SAVEPOINT " + Sql.Quote(s.Name));
							savepoints.Add(s.Name);
							break;
					}
					return Flow.Normal;
				case TryCatchStmt s:
					{
						tryDepth++;
						Flow f;
						try { f = RunList(s.Try.Body); tryDepth--; }
						catch (BatchAbort ba)
						{
							tryDepth--;
							var saved = caught;
							caught = ba.Error;
							try { f = RunList(s.Catch.Body); }
							finally { caught = saved; }
						}
						return f;
					}
				case DeclareCursorStmt s: cursors[s.Name] = new Cursor { Q = s.Q, Frame = frame }; return Flow.Normal;
				case CursorStmt s: RunCursor(s); return Flow.Normal;
				case NoopStmt _: return Flow.Normal;
				case CreateTableStmt s: CreateTable(s); return Flow.Normal;
				case AlterTableStmt s: AlterTable(s); return Flow.Normal;
				case CreateIndexStmt s: CreateIndex(s); return Flow.Normal;
				case CreateViewStmt s: CreateView(s); return Flow.Normal;
				case CreateProcStmt s: CreateProc(s); return Flow.Normal;
				case DropStmt s: Drop(s); return Flow.Normal;
				case TruncateStmt s: Truncate(s); return Flow.Normal;
			}
			throw new EngineError("Statement not supported by this server.", 50000);
		}

		// ================= values and expressions =================

		object[] Bind(Compiled c)
		{
			var vals = new object[c.Params.Count];
			for (int i = 0; i < vals.Length; i++)
			{
				var p = c.Params[i];
				if (p.Var != null) vals[i] = frame.Vars.TryGetValue(p.Var, out var v) ? v.Value : null;
				else if (p.SysVar != null) vals[i] = SysValue(p.SysVar);
				else vals[i] = p.Const;
			}
			return vals;
		}

		object SysValue(string name)
		{
			switch (name)
			{
				case "IDENTITY": return identity;
				case "ROWCOUNT": return rowCount;
				case "ERROR": return (long)lastError;
				case "TRANCOUNT": return (long)tranCount;
				case "FETCH_STATUS": return (long)fetchStatus;
				case "NESTLEVEL": return (long)nestLevel;
				case "SPID": return (long)spid;
				// @@VERSION is a fixed text here, not SQL Server's version string, so code that
				// parses the version will not find a product version in it.
				case "VERSION": return "Microsoft SQL Server stand-in on SQLite";
				case "SERVERNAME": case "SERVICENAME": return "localhost";
				case "LANGUAGE": return "us_english";
				// @@DATEFIRST is always 7 because this stub never handles SET DATEFIRST. In SQL
				// Server it follows that SET option.
				case "DATEFIRST": return 7L;
				case "LANGID": return 0L;
				case "MAX_PRECISION": return 38L;
				case "TEXTSIZE": return 2147483647L;
				case "ERROR_MESSAGE": return caught?.Message;
				case "ERROR_NUMBER": return caught == null ? null : (object)(long)caught.Number;
				case "ERROR_SEVERITY": return caught == null ? null : (object)(long)caught.Class;
				case "ERROR_STATE": return caught == null ? null : (object)(long)caught.State;
				case "ERROR_LINE": return caught == null ? null : (object)(long)caught.Line;
				case "ERROR_PROCEDURE": return caught?.Procedure;
			}
			// Any system name not listed gives 0 here. SQL Server rejects an unknown @@ name
			// instead of returning a value.
			return 0L;
		}

		// the commands of each connection by SQL text, kept with their prepared statements (preparing GetSubSystemMenu's
		// join costs a third of what running it costs); a connection runs one batch at a time, and each command is read
		// to its end (its statements reset) before the next one runs
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SqliteConnection, Dictionary<string, SqliteCommand>> prepared =
			new System.Runtime.CompilerServices.ConditionalWeakTable<SqliteConnection, Dictionary<string, SqliteCommand>>();

		/// <summary>The connection's command for c's SQL with c's values bound; the caller does not dispose it.</summary>
		SqliteCommand Command(Compiled c)
		{
			var cache = prepared.GetValue(Conn, _ => new Dictionary<string, SqliteCommand>(StringComparer.Ordinal));
			if (!cache.TryGetValue(c.Sql, out var cmd))
			{
				if (cache.Count >= 256) { foreach (var old in cache.Values) old.Dispose(); cache.Clear(); }
				cmd = Conn.CreateCommand();
				cmd.CommandText = c.Sql;
				cmd.CommandTimeout = 25;
				cache[c.Sql] = cmd;
			}
			cmd.Parameters.Clear();
			var vals = Bind(c);
			for (int i = 0; i < vals.Length; i++) cmd.Parameters.AddWithValue("?" + (i + 1), vals[i] ?? DBNull.Value);
			return cmd;
		}

		List<object[]> Query(Compiled c)
		{
			var rows = new List<object[]>();
			using var r = Command(c).ExecuteReader();
			int n = r.FieldCount;
			while (r.Read())
			{
				var row = new object[n];
				for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
				rows.Add(row);
			}
			return rows;
		}

		object Eval(Expr e, out TType type)
		{
			switch (e)
			{
				case Lit l when l.Kind == LitKind.Null: type = TType.Null; return null;
				case Lit l when l.Kind == LitKind.Str: type = TType.Make(l.Unicode ? "nvarchar" : "varchar", Math.Max(1, l.Text.Length)); return l.Text;
				case Lit l when l.Kind == LitKind.Int && long.TryParse(l.Text, out var lv): type = lv >= int.MinValue && lv <= int.MaxValue ? TType.Int : TType.BigInt; return lv;
				case VarRef v when frame.Vars.TryGetValue(v.Name, out var var) && var.Table == null: type = var.Type; return var.Value;
			}
			var c = new Translator(this).CompileScalar(e, null);
			type = c.Columns[0].Type;
			var rows = Query(c);
			return rows.Count == 0 ? null : rows[0][0];
		}

		bool EvalCond(Expr e)
		{
			var c = new Translator(this).CompileCondition(e);
			var rows = Query(c);
			return rows.Count > 0 && rows[0][0] is long l && l != 0;
		}

		void Assign(string name, object v, TType from, string op = "=")
		{
			if (!frame.Vars.TryGetValue(name, out var var) || var.Table != null) throw new EngineError("Must declare the scalar variable \"" + name + "\".", 137);
			if (op != "=")
			{
				var bin = new Binary { Op = op.Substring(0, 1), L = new VarRef { Name = name }, R = new Lit { Kind = LitKind.Null } };
				// compound assignment: evaluate "@v op value" through SQLite with the value as a constant
				var tmp = "@__rhs";
				frame.Vars[tmp] = new Var { Type = from.Class == TClass.Null ? var.Type : from, Value = v };
				try { bin.R = new VarRef { Name = tmp }; v = Eval(bin, out from); }
				finally { frame.Vars.Remove(tmp); }
			}
			var.Value = v == null ? null : Conv.Convert(v, var.Type, 0, from);
		}

		// ================= DECLARE / SET =================

		void RunDeclare(DeclareStmt s)
		{
			foreach (var d in s.Vars)
			{
				if (d.TableColumns != null)
				{
					var ti = new TableInfo { Name = d.Name + "#" + spid + "_" + (++tableVarCounter), Temp = true };
					foreach (var cd in d.TableColumns) ti.Columns.Add(ToColInfo(cd));
					Raw(Catalog.SqliteCreate(ti));
					frame.Vars[d.Name] = new Var { Table = ti, Type = TType.Unknown };
					frame.Temps.Add("@" + ti.Name);
					continue;
				}
				if (d.Type.Name == "cursor") { frame.Vars[d.Name] = new Var { Type = TType.NVarChar(128) }; continue; }
				var v = new Var { Type = TType.FromRef(d.Type) };
				if (frame.Vars.ContainsKey(d.Name)) throw new EngineError("The variable name '" + d.Name + "' has already been declared. Variable names must be unique within a query batch or stored procedure.", 134);
				frame.Vars[d.Name] = v;
				if (d.Init != null) { var x = Eval(d.Init, out var t); Assign(d.Name, x, t); }
			}
		}

		void RunSetVar(SetVarStmt s)
		{
			var v = Eval(s.E, out var t);
			Assign(s.Var, v, t, s.Op);
			rowCount = 1;
		}

		void RunSetOption(SetOptionStmt s)
		{
			bool on = s.Value == "ON";
			if (s.Options[0] == "IDENTITY_INSERT")
			{
				var ti = FindTable(s.Table.Name) ?? throw new EngineError("Invalid object name '" + s.Table.Name + "'.", 208);
				if (on) identityInsert.Add(ti.Name); else identityInsert.Remove(ti.Name);
				return;
			}
			// Options other than NOCOUNT, FMTONLY and NO_BROWSETABLE are accepted and ignored. For
			// example, SET XACT_ABORT ON does not make an error roll back and end the transaction
			// as it does in SQL Server.
			foreach (var o in s.Options)
			{
				switch (o)
				{
					case "NOCOUNT": nocount = on; break;
					case "FMTONLY": fmtOnly = on; break;
					case "NO_BROWSETABLE": noBrowse = on; break;
				}
			}
		}

		// ================= SELECT / DML =================

		void RunSelect(SelectStmt s)
		{
			var into = s.Q.Parts[0].Into;
			if (into != null)
			{
				if (FindTable(into) != null) throw new EngineError("There is already an object named '" + into + "' in the database.", 2714);
				var ti = new TableInfo { Name = into, Temp = into.StartsWith("#", StringComparison.Ordinal) };
				var c = new Translator(this).CompileSelectInto(s, into, ti);
				if (fmtOnly) return;
				CreateTableInfo(ti, null);
				long n;
				n = Command(c).ExecuteNonQuery();
				rowCount = n;
				if (!nocount) result.Results.Add(new StatementResult { RowCount = n });
				return;
			}
			var comp = new Translator(this).CompileSelect(s.Q, true);
			bool assign = comp.Columns.Count > 0 && comp.Columns[0].AssignVar != null;
			if (fmtOnly)
			{
				if (!assign) result.Results.Add(new StatementResult { Rows = MakeResultSet(comp.Columns, new List<object[]>()) });
				return;
			}
			var rows = Query(comp);
			rowCount = rows.Count;
			if (assign)
			{
				foreach (var row in rows)
					for (int i = 0; i < comp.Columns.Count; i++)
						if (comp.Columns[i].AssignVar != null) Assign(comp.Columns[i].AssignVar, row[i], comp.Columns[i].Type, comp.Columns[i].AssignOp ?? "=");
				return;
			}
			result.Results.Add(new StatementResult { Rows = MakeResultSet(comp.Columns, rows), RowCount = nocount ? (long?)null : rows.Count });
		}

		internal static ResultSet MakeResultSet(List<OutCol> cols, List<object[]> rows)
		{
			var rs = new ResultSet();
			var types = new TType[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				var t = cols[i].Type;
				if (t.Class == TClass.Unknown || t.Class == TClass.Null) t = InferType(rows, i, t);
				types[i] = t;
				var ci = t.ToColumnInfo(cols[i].Name);
				ci.BaseTable = cols[i].BaseTable; ci.BaseColumn = cols[i].BaseColumn; ci.IsKey = cols[i].IsKey; ci.IsHidden = cols[i].IsHidden;
				ci.IsIdentity = cols[i].Identity; ci.Nullable = cols[i].Nullable;
				rs.Columns.Add(ci);
			}
			for (int i = 0; i < cols.Count; i++)
				if (!rs.Columns[i].Nullable && rows.Any(r => r[i] == null)) rs.Columns[i].Nullable = true;
			foreach (var row in rows)
			{
				var outRow = new object[cols.Count];
				for (int i = 0; i < cols.Count; i++) outRow[i] = Conv.ToNet(row[i], types[i]);
				rs.Rows.Add(outRow);
			}
			return rs;
		}

		static TType InferType(List<object[]> rows, int i, TType t)
		{
			bool anyLong = false, anyDouble = false, anyString = false, anyBlob = false, big = false;
			int maxLen = 1;
			foreach (var r in rows)
			{
				switch (r[i])
				{
					case long l: anyLong = true; if (l < int.MinValue || l > int.MaxValue) big = true; break;
					case double _: anyDouble = true; break;
					case string s: anyString = true; maxLen = Math.Max(maxLen, s.Length); break;
					case byte[] _: anyBlob = true; break;
				}
			}
			if (anyString) return TType.NVarChar(Math.Max(maxLen, 1) > 4000 ? -1 : 4000);
			if (anyBlob) return TType.Make("varbinary", -1);
			if (anyDouble) return TType.Float;
			if (anyLong) return big ? TType.BigInt : TType.Int;
			return t.Class == TClass.Null ? TType.Int : TType.NVarChar(4000);
		}

		void RunInsert(InsertStmt s)
		{
			Compiled c;
			if (s.Exec != null)
			{
				// INSERT ... EXEC: run the procedure, then insert its first result set row by row
				var inner = new BatchResult();
				var saved = result;
				result = inner;
				try { RunExec(s.Exec); }
				finally { result = saved; }
				result.Errors.AddRange(inner.Errors);
				result.Messages.AddRange(inner.Messages);
				var rs = inner.Results.FirstOrDefault(r => r.Rows != null)?.Rows;
				if (rs == null) return;
				var cols = rs.Columns.Select(ci => new OutCol { Name = ci.Name, Type = TType.FromColumnInfo(ci) }).ToList();
				var tmpName = "#__insexec" + (++tableVarCounter);
				var ti = new TableInfo { Name = tmpName, Temp = true };
				for (int i = 0; i < cols.Count; i++) ti.Columns.Add(new ColInfo { Name = "_c" + (i + 1), Type = cols[i].Type });
				Raw(Catalog.SqliteCreate(ti));
				try
				{
					foreach (var row in rs.Rows)
					{
						using var cmd = Conn.CreateCommand();
						cmd.CommandText = "INSERT INTO " + ti.SqliteName + " VALUES (" + string.Join(", ", Enumerable.Range(1, cols.Count).Select(k => "?" + k)) + ")";
						for (int k = 0; k < cols.Count; k++) cmd.Parameters.AddWithValue("?" + (k + 1), Conv.FromNet(row[k]) ?? DBNull.Value);
						cmd.ExecuteNonQuery();
					}
					c = new Translator(this).CompileInsert(s, cols);
					c.Sql = c.Sql.Replace("$ROWS", "SELECT * FROM " + ti.SqliteName);
					RunDml(c);
				}
				finally { Raw("DROP TABLE " + ti.SqliteName); }
				return;
			}
			c = new Translator(this).CompileInsert(s);
			RunDml(c);
		}

		void RunDml(Compiled c)
		{
			if (fmtOnly) return;
			long n;
			if (c.Kind == "UPDATE" && c.Columns != null)
			{
				// UPDATE ... SET @v = ...: RETURNING gives the values of the rows updated
				var rows = Query(c);
				n = rows.Count;
				if (rows.Count > 0)
					for (int i = 0; i < c.Columns.Count; i++) Assign(c.Columns[i].AssignVar, rows[rows.Count - 1][i], c.Columns[i].Type);
			}
			else n = Command(c).ExecuteNonQuery();
			rowCount = n;
			if (c.Kind == "INSERT" && n > 0)
			{
				if (c.Table.IdentityColumn != null)
				{
					using var cmd = Conn.CreateCommand();
					cmd.CommandText = "SELECT last_insert_rowid()";
					// @@IDENTITY is SQLite's last_insert_rowid stored as a double. SQL Server
					// returns numeric(38,0). Rows inserted by triggers are not taken into account
					// either.
					identity = (double)(long)cmd.ExecuteScalar();
				}
				else identity = null;
			}
			if (!nocount) result.Results.Add(new StatementResult { RowCount = n });
		}

		// ================= RAISERROR / EXEC / cursors =================

		void RunRaiserror(RaiserrorStmt s)
		{
			if (s.Args.Count < 3) throw new EngineError("Incorrect syntax near 'RAISERROR'.", 102);
			var msgVal = Eval(s.Args[0], out var mt);
			var sev = Eval(s.Args[1], out var st);
			var state = Eval(s.Args[2], out var stt);
			var args = new List<object>();
			for (int i = 3; i < s.Args.Count; i++) args.Add(Eval(s.Args[i], out _));
			string msg;
			int number = 50000;
			// A numeric message id is never looked up, so it always gets the "no message with that
			// error number" text. SQL Server would use a message added with sp_addmessage for that
			// number.
			if (msgVal is long id) { number = (int)id; msg = "Error " + id + ", severity " + sev + ", state " + state + " was raised, but no message with that error number was found in sys.messages."; }
			else msg = Format(msgVal as string ?? Conv.ToText(msgVal, mt, 0), args);
			int severity = sev == null ? 16 : (int)(long)Conv.Convert(sev, TType.Int, 0, st);
			var e = new EngineError(msg, number, (byte)Math.Max(0, Math.Min(25, severity))) { State = (byte)(state == null ? 1 : Math.Max(0, Math.Min(255, (long)Conv.Convert(state, TType.Int, 0, stt)))), Procedure = frame.ProcName, Line = s.Line };
			if (severity <= 10) { result.Messages.Add(msg); return; }
			lastError = number;
			if (tryDepth > 0) throw new BatchAbort(e);
			result.Errors.Add(e);
		}

		static string Format(string fmt, List<object> args)
		{
			var sb = new StringBuilder();
			int ai = 0;
			for (int i = 0; i < fmt.Length; i++)
			{
				char c = fmt[i];
				if (c != '%' || i + 1 >= fmt.Length) { sb.Append(c); continue; }
				if (fmt[i + 1] == '%') { sb.Append('%'); i++; continue; }
				int j = i + 1;
				bool left = false;
				while (j < fmt.Length && "-+ 0#".IndexOf(fmt[j]) >= 0) { if (fmt[j] == '-') left = true; j++; }
				int width = 0;
				while (j < fmt.Length && char.IsDigit(fmt[j])) width = width * 10 + (fmt[j++] - '0');
				int prec = -1;
				if (j < fmt.Length && fmt[j] == '.') { j++; prec = 0; while (j < fmt.Length && char.IsDigit(fmt[j])) prec = prec * 10 + (fmt[j++] - '0'); }
				if (j + 2 < fmt.Length && fmt.Substring(j, 3) == "I64") j += 3;
				else if (j < fmt.Length && (fmt[j] == 'l' || fmt[j] == 'h')) j++;
				if (j >= fmt.Length) { sb.Append(fmt.Substring(i)); break; }
				char conv = fmt[j];
				object a = ai < args.Count ? args[ai++] : null;
				string text;
				switch (conv)
				{
					case 'd': case 'i': case 'u': text = a == null ? "(null)" : Convert.ToInt64(a is string s ? (object)long.Parse(s.Trim()) : a).ToString(CultureInfo.InvariantCulture); break;
					case 'x': text = a == null ? "(null)" : Convert.ToInt64(a).ToString("x"); break;
					case 'X': text = a == null ? "(null)" : Convert.ToInt64(a).ToString("X"); break;
					case 'o': text = a == null ? "(null)" : Convert.ToString(Convert.ToInt64(a), 8); break;
					case 's': text = a == null ? "(null)" : Conv.ToText(a, null, 0); if (prec >= 0 && text.Length > prec) text = text.Substring(0, prec); break;
					default: text = fmt.Substring(i, j - i + 1); break;
				}
				sb.Append(left ? text.PadRight(width) : text.PadLeft(width));
				i = j;
			}
			return sb.ToString();
		}

		void RunExec(ExecStmt s)
		{
			if (s.Dynamic != null)
			{
				var sb = new StringBuilder();
				foreach (var e in s.Dynamic) { var v = Eval(e, out var t); if (v != null) sb.Append(Conv.ToText(v, t, 0)); }
				var saved = frame;
				frame = new Frame { ProcName = saved.ProcName };
				nestLevel++;
				try { RunList(Parser.ParseBatch(sb.ToString())); }
				finally { nestLevel--; DropFrameTemps(frame); frame = saved; }
				return;
			}
			string name = s.Proc;
			if (s.ProcVar != null) name = Eval(new VarRef { Name = s.ProcVar }, out _) as string ?? "";
			name = name.Trim();
			int dot = name.LastIndexOf('.'); if (dot >= 0) name = name.Substring(dot + 1);
			if (string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
			{
				RunExecuteSql(s);
				return;
			}
			var proc = FindProc(name) ?? throw new EngineError("Could not find stored procedure '" + name + "'.", 2812);
			var args = new List<(string Name, object Value, TType Type, bool Output)>();
			for (int i = 0; i < s.Args.Count; i++)
			{
				var a = s.Args[i];
				if (a.E is Lit dl && dl.Kind == LitKind.Default) { args.Add((a.Name, DefaultMarker, TType.Null, false)); continue; }
				var v = Eval(a.E, out var t);
				args.Add((a.Name, v, t, a.Output));
			}
			var outs = new Dictionary<string, (object, TType)>(StringComparer.OrdinalIgnoreCase);
			int status = RunProc(proc, args, outs);
			for (int i = 0; i < s.Args.Count; i++)
			{
				var a = s.Args[i];
				if (!a.Output || !(a.E is VarRef vr)) continue;
				string key = a.Name ?? "#" + i;
				if (outs.TryGetValue(key, out var ov)) Assign(vr.Name, ov.Item1, ov.Item2);
			}
			if (s.ReturnVar != null) Assign(s.ReturnVar, (long)status, TType.Int);
		}

		static readonly object DefaultMarker = new object();

		void RunExecuteSql(ExecStmt s)
		{
			if (s.Args.Count == 0) return;
			var stmt = Eval(s.Args[0].E, out var st0);
			string declText = s.Args.Count > 1 ? Eval(s.Args[1].E, out _) as string : null;
			var decls = declText != null && declText.Trim().Length > 0 ? Parser.ParseParamList(declText) : new List<ProcParam>();
			var inner = new Frame { ProcName = frame.ProcName };
			var outMap = new List<(string Inner, string Outer)>();
			for (int i = 0; i < decls.Count; i++)
			{
				var pd = decls[i];
				var t = TType.FromRef(pd.Type);
				ExecArg a = i + 2 < s.Args.Count ? s.Args.Skip(2).FirstOrDefault(x => string.Equals(x.Name, pd.Name, StringComparison.OrdinalIgnoreCase)) ?? (s.Args[i + 2].Name == null ? s.Args[i + 2] : null) : null;
				object v = null;
				if (a != null) { var raw = Eval(a.E, out var at); v = Conv.Convert(raw, t, 0, at); if (a.Output && a.E is VarRef vr) outMap.Add((pd.Name, vr.Name)); }
				inner.Vars[pd.Name] = new Var { Type = t, Value = v };
			}
			var saved = frame;
			frame = inner;
			nestLevel++;
			try { RunList(Parser.ParseBatch(stmt as string ?? "")); }
			finally { nestLevel--; DropFrameTemps(inner); frame = saved; }
			foreach (var (i, o) in outMap) Assign(o, inner.Vars[i].Value, inner.Vars[i].Type);
		}

		int RunProc(ProcInfo proc, List<(string Name, object Value, TType Type, bool Output)> args, Dictionary<string, (object, TType)> outs)
		{
			if (nestLevel >= 32) throw new EngineError("Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).", 217);
			var def = proc.Def;
			var f = new Frame { ProcName = proc.Name };
			var bound = new bool[def.Params.Count];
			var caller = frame;
			for (int i = 0; i < args.Count; i++)
			{
				var a = args[i];
				int idx = a.Name == null || a.Name == "" ? i : def.Params.FindIndex(pp => string.Equals(pp.Name, a.Name, StringComparison.OrdinalIgnoreCase));
				if (idx < 0 || idx >= def.Params.Count)
					throw new EngineError(a.Name != null ? a.Name + " is not a parameter for procedure " + proc.Name + "." : "Procedure or function " + proc.Name + " has too many arguments specified.", a.Name != null ? 8145 : 8144);
				var pd = def.Params[idx];
				var t = TType.FromRef(pd.Type);
				if (ReferenceEquals(a.Value, DefaultMarker)) continue;
				f.Vars[pd.Name] = new Var { Type = t, Value = a.Value == null ? null : Conv.Convert(a.Value, t, 0, a.Type) };
				bound[idx] = true;
			}
			frame = f;
			nestLevel++;
			bool savedNocount = nocount;
			try
			{
				for (int i = 0; i < def.Params.Count; i++)
				{
					if (bound[i]) continue;
					var pd = def.Params[i];
					var t = TType.FromRef(pd.Type);
					if (pd.Default == null) throw new EngineError("Procedure or function '" + proc.Name + "' expects parameter '" + pd.Name + "', which was not supplied.", 201) { Procedure = proc.Name };
					f.Vars[pd.Name] = new Var { Type = t };
					var v = Eval(pd.Default, out var dt);
					f.Vars[pd.Name].Value = v == null ? null : Conv.Convert(v, t, 0, dt);
				}
				RunList(def.Body);
			}
			finally
			{
				nestLevel--;
				nocount = savedNocount;
				DropFrameTemps(f);
				frame = caller;
			}
			for (int i = 0; i < args.Count; i++)
			{
				var a = args[i];
				if (!a.Output) continue;
				int idx = a.Name == null || a.Name == "" ? i : def.Params.FindIndex(pp => string.Equals(pp.Name, a.Name, StringComparison.OrdinalIgnoreCase));
				if (idx < 0) continue;
				var pd = def.Params[idx];
				if (f.Vars.TryGetValue(pd.Name, out var v)) outs[string.IsNullOrEmpty(a.Name) ? "#" + i : a.Name] = (v.Value, v.Type);
			}
			return f.Return;
		}

		void RunCursor(CursorStmt s)
		{
			if (!cursors.TryGetValue(s.Name, out var c)) throw new EngineError("A cursor with the name '" + s.Name + "' does not exist.", 16916);
			switch (s.Kind)
			{
				case "OPEN":
					{
						var comp = new Translator(this).CompileSelect(c.Q, false);
						// OPEN reads every row at once, so later changes to the tables never show
						// in FETCH. In SQL Server that holds only for a STATIC or INSENSITIVE
						// cursor, not for the default cursor.
						c.Rows = Query(comp); c.Cols = comp.Columns; c.Pos = -1;
						rowCount = c.Rows.Count;
						break;
					}
				case "FETCH":
					{
						if (c.Rows == null) throw new EngineError("The cursor is not open.", 16917);
						// FETCH ABSOLUTE and RELATIVE leave the position unchanged here and then
						// return the current row again. SQL Server moves to the requested row.
						switch (s.Direction)
						{
							case "NEXT": c.Pos++; break;
							case "PRIOR": c.Pos--; break;
							case "FIRST": c.Pos = 0; break;
							case "LAST": c.Pos = c.Rows.Count - 1; break;
						}
						if (c.Pos < 0 || c.Pos >= c.Rows.Count) { fetchStatus = -1; c.Pos = Math.Max(-1, Math.Min(c.Pos, c.Rows.Count)); break; }
						fetchStatus = 0;
						var row = c.Rows[c.Pos];
						if (s.Into.Count > 0 && s.Into.Count != row.Length) throw new EngineError("Cursorfetch: The number of variables declared in the INTO list must match that of selected columns.", 16924);
						for (int i = 0; i < s.Into.Count; i++) Assign(s.Into[i], row[i], c.Cols[i].Type);
						break;
					}
				case "CLOSE": c.Rows = null; break;
				case "DEALLOCATE": cursors.Remove(s.Name); break;
			}
		}

		// ================= transactions =================

		void Raw(string sql)
		{
			using var cmd = Conn.CreateCommand();
			cmd.CommandText = sql;
			cmd.CommandTimeout = 25;
			cmd.ExecuteNonQuery();
		}

		void Begin()
		{
			if (tranCount == 0)
			{
				// a batch on a lent connection cannot open a transaction of its own there
				if (lent != null) throw new EngineError("Lock request time out period exceeded.", 1222);
				Raw("BEGIN IMMEDIATE"); ddlInTran = false; savepoints.Clear();
				eng.TranHolder = this;
			}
			tranCount++;
		}

		void Commit()
		{
			if (tranCount == 0) throw new EngineError("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902);
			tranCount--;
			if (tranCount == 0) { Raw("COMMIT"); eng.TranHolder = null; }
		}

		void Rollback()
		{
			if (tranCount == 0) throw new EngineError("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3903);
			tranCount = 0;
			eng.TranHolder = null;
			try { Raw("ROLLBACK"); } catch (SqliteException) { }
			if (ddlInTran)
			{
				lock (eng.DdlLock) eng.Catalog.Load(Conn);
				ddlInTran = false;
			}
			// temp tables made inside the transaction are gone with it
			var existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			using (var cmd = Conn.CreateCommand())
			{
				cmd.CommandText = "SELECT name FROM temp.sqlite_master WHERE type = 'table'";
				using var r = cmd.ExecuteReader();
				while (r.Read()) existing.Add(r.GetString(0));
			}
			foreach (var k in temps.Keys.ToList()) if (!existing.Contains(k)) temps.Remove(k);
		}

		void DropFrameTemps(Frame f)
		{
			foreach (var name in f.Temps)
			{
				try
				{
					if (name.StartsWith("@", StringComparison.Ordinal)) Raw("DROP TABLE IF EXISTS temp." + Sql.Quote(name.Substring(1)));
					else if (temps.Remove(name)) Raw("DROP TABLE IF EXISTS temp." + Sql.Quote(name));
				}
				catch (SqliteException) { }
			}
			f.Temps.Clear();
		}
	}
}
