// Stands in for SQL Server: turns parsed T-SQL statements into SQLite SQL. Column references are
// resolved against the catalog, every expression gets the SQL Server type of its value, and the
// implicit conversions SQL Server would make (strings to numbers or dates, + on strings, collation)
// are written out explicitly. Variables become SQLite parameters (?N), never spliced text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	public sealed class ParamRef { public string Var; public string SysVar; public object Const; }

	public sealed class OutCol
	{
		public string Name;
		public TType Type;
		public string BaseTable, BaseColumn;
		public bool IsKey, IsHidden, Identity, Nullable = true;
		public string AssignVar, AssignOp;
		public string Sql;
	}

	public interface ITranslateHost
	{
		TableInfo FindTable(string name);
		TType VarType(string name);          // null when not declared
		bool BrowseMode { get; }
		bool IdentityInsert(string table);
	}

	public sealed class Compiled
	{
		public string Kind;                  // SELECT, INSERT, UPDATE, DELETE, SELECTINTO
		public string Sql;
		public List<ParamRef> Params = new List<ParamRef>();
		public List<OutCol> Columns;
		public TableInfo Table;              // INSERT target / SELECT INTO new table
	}

	public sealed class Translator
	{
		sealed class Translated
		{
			public string Sql;
			public TType T;
			public Lit Lit;          // a literal (for compile-time conversion)
			public SourceInfo Src; public ColInfo Col; public OutCol Derived; // a plain column reference
			public bool IsAggregate;
			public bool Collated;    // has an explicit COLLATE
		}

		sealed class SourceInfo
		{
			public string Alias;          // the name T-SQL code qualifies columns with
			public string TableName;      // base table (null for a derived table)
			public string EmitAlias;
			public TableInfo Table;
			public List<OutCol> DerivedCols;
			public bool HasExplicitAlias;
			public int Item;              // index of the FROM item it belongs to
			public bool Optional;         // on the NULL side of an outer join

			public IEnumerable<(string Name, TType Type, ColInfo Col, OutCol Derived)> Columns
			{
				get
				{
					if (Table != null) foreach (var c in Table.Columns) yield return (c.Name, c.Type, c, null);
					else foreach (var d in DerivedCols) if (!d.IsHidden) yield return (d.Name, d.Type, null, d);
				}
			}
		}

		sealed class Scope
		{
			public Scope Parent;
			public List<SourceInfo> Sources = new List<SourceInfo>();
			public List<OutCol> SelectAliases;   // for ORDER BY
		}

		readonly ITranslateHost host;
		readonly List<ParamRef> prms = new List<ParamRef>();
		readonly Dictionary<string, int> varIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		int aliasCounter;

		public Translator(ITranslateHost host) { this.host = host; }

		static EngineError Err(int n, string msg) => new EngineError(msg, n);

		// ================= statements =================

		public Compiled CompileSelect(Query q, bool topLevel)
		{
			var cols = new List<OutCol>();
			string sql = TrQuery(q, null, false, topLevel && host.BrowseMode, cols);
			return new Compiled { Kind = "SELECT", Sql = sql, Params = prms, Columns = cols };
		}

		/// <summary>Scalar expression evaluated alone: SELECT expr (no FROM).</summary>
		public Compiled CompileScalar(Expr e, TType target)
		{
			var x = Tr(e, new Scope());
			string sql = x.Sql;
			return new Compiled { Kind = "SELECT", Sql = "SELECT " + sql, Params = prms, Columns = new List<OutCol> { new OutCol { Name = "", Type = x.T } } };
		}

		public Compiled CompileCondition(Expr e)
		{
			var x = Tr(e, new Scope());
			return new Compiled { Kind = "SELECT", Sql = "SELECT CASE WHEN " + x.Sql + " THEN 1 ELSE 0 END", Params = prms, Columns = new List<OutCol> { new OutCol { Name = "", Type = TType.Int } } };
		}

		public Compiled CompileSelectInto(SelectStmt st, string into, TableInfo newTable)
		{
			var cols = new List<OutCol>();
			var q = st.Q;
			string sql = TrQuery(q, null, true, false, cols);
			var ti = newTable;
			foreach (var oc in cols)
			{
				if (string.IsNullOrEmpty(oc.Name)) throw Err(1038, "An object or column name is missing or empty. For SELECT INTO statements, verify each column has a name.");
				var t = oc.Type.Class == TClass.Unknown || oc.Type.Class == TClass.Null ? (oc.Type.Class == TClass.Null ? TType.Int : TType.NVarChar(4000)) : oc.Type;
				// Every column of the new table is made nullable and none keeps the identity
				// property. SQL Server's SELECT INTO instead copies each source column's
				// nullability and keeps the identity property of a plainly selected identity
				// column.
				ti.Columns.Add(new ColInfo { Name = oc.Name, Type = t, Nullable = true, Identity = oc.Identity && false });
			}
			string colList = string.Join(", ", ti.Columns.Select(c => Sql.Quote(c.Name)));
			string sel = string.Join(", ", Enumerable.Range(0, cols.Count).Select(i => "\"_c" + (i + 1) + "\""));
			return new Compiled
			{
				Kind = "SELECTINTO", Table = ti, Params = prms, Columns = cols,
				Sql = "INSERT INTO " + ti.SqliteName + " (" + colList + ") SELECT " + sel + " FROM (" + sql + ")"
			};
		}

		public Compiled CompileInsert(InsertStmt st, List<OutCol> execColumns = null)
		{
			var ti = host.FindTable(st.Table.Name) ?? throw Err(208, "Invalid object name '" + st.Table.Name + "'.");
			// Any view given as the INSERT target fails here with error 4405. SQL Server inserts
			// into a view when the change touches only one base table.
			if (ti.Kind == "VIEW") throw Err(4405, "View or function '" + ti.Name + "' is not updatable because the modification affects multiple base tables.");
			List<ColInfo> cols;
			if (st.Columns != null)
			{
				cols = new List<ColInfo>();
				foreach (var n in st.Columns)
				{
					var c = ti.Find(n) ?? throw Err(207, "Invalid column name '" + n + "'.");
					cols.Add(c);
				}
			}
			else cols = ti.Columns.Where(c => !c.Identity).ToList();
			if (cols.Any(c => c.Identity) && !host.IdentityInsert(ti.Name))
				throw Err(544, "Cannot insert explicit value for identity column in table '" + ti.Name + "' when IDENTITY_INSERT is set to OFF.");
			var missing = ti.Columns.Where(c => !cols.Contains(c) && !c.Identity && c.DefaultText != null).ToList();
			var all = cols.Concat(missing).ToList();
			var sb = new StringBuilder("INSERT INTO ").Append(ti.SqliteName).Append(" (").Append(string.Join(", ", all.Select(c => Sql.Quote(c.Name)))).Append(") ");
			var empty = new Scope();
			if (st.DefaultValues || st.Values == null && st.Source == null && execColumns == null)
			{
				if (all.Count == 0) return new Compiled { Kind = "INSERT", Sql = "INSERT INTO " + ti.SqliteName + " DEFAULT VALUES", Params = prms, Table = ti };
				sb.Append("VALUES (").Append(string.Join(", ", all.Select(c => DefaultOf(c)))).Append(")");
			}
			else if (st.Values != null)
			{
				sb.Append("VALUES ");
				for (int r = 0; r < st.Values.Count; r++)
				{
					var row = st.Values[r];
					if (row.Count != cols.Count && st.Columns == null)
						throw Err(213, "Column name or number of supplied values does not match table definition.");
					if (row.Count != cols.Count)
						throw row.Count > cols.Count
							? Err(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.")
							: Err(109, "There are more columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
					if (r > 0) sb.Append(", ");
					sb.Append("(");
					for (int i = 0; i < row.Count; i++)
					{
						if (i > 0) sb.Append(", ");
						if (row[i] is Lit l && l.Kind == LitKind.Default) sb.Append(DefaultOf(cols[i]));
						else sb.Append(Store(Tr(row[i], empty), cols[i].Type));
					}
					foreach (var m in missing) sb.Append(", ").Append(DefaultOf(m));
					sb.Append(")");
				}
			}
			else
			{
				var outCols = new List<OutCol>();
				string sub;
				if (execColumns != null) { outCols = execColumns; sub = null; }
				else sub = TrQuery(st.Source, null, true, false, outCols);
				if (outCols.Count != cols.Count)
					throw Err(120, "The select list for the INSERT statement contains " + (outCols.Count < cols.Count ? "fewer" : "more") + " items than the insert list. The number of SELECT values must match the number of INSERT columns.");
				var parts = new List<string>();
				for (int i = 0; i < cols.Count; i++)
				{
					var x = new Translated { Sql = "\"_c" + (i + 1) + "\"", T = outCols[i].Type };
					parts.Add(Store(x, cols[i].Type));
				}
				foreach (var m in missing) parts.Add(DefaultOf(m));
				sb.Append("SELECT ").Append(string.Join(", ", parts)).Append(" FROM (").Append(sub ?? "$ROWS").Append(")");
			}
			return new Compiled { Kind = "INSERT", Sql = sb.ToString(), Params = prms, Table = ti };
		}

		string DefaultOf(ColInfo c)
		{
			if (c.DefaultExpr == null) return "NULL";
			return Store(Tr(c.DefaultExpr, new Scope()), c.Type);
		}

		public Compiled CompileUpdate(UpdateStmt st)
		{
			var scope = new Scope();
			string from = null;
			SourceInfo target = null;
			List<Expr> whereParts = Conjuncts(st.Where);
			if (st.From.Count > 0)
			{
				from = BuildFrom(st.From, scope, whereParts);
				target = FindTarget(scope, st.Target);
			}
			TableInfo ti;
			string head;
			if (target != null)
			{
				ti = target.Table ?? throw Err(4421, "Derived table '" + target.Alias + "' is not updatable.");
				// A view as UPDATE target always fails here with 4405. SQL Server updates a view
				// when the change touches only one base table.
				if (ti.Kind == "VIEW") throw Err(4405, "View '" + ti.Name + "' is not updatable here.");
				head = "UPDATE " + ti.SqliteName + " AS \"__u\" SET ";
			}
			else
			{
				ti = host.FindTable(st.Target.Name) ?? throw Err(208, "Invalid object name '" + st.Target.Name + "'.");
				if (ti.Kind == "VIEW") throw Err(4405, "View '" + ti.Name + "' is not updatable here.");
				var s = new SourceInfo { Alias = st.Target.Name, TableName = ti.Name, EmitAlias = ti.Name, Table = ti, Item = -1 };
				scope.Sources.Insert(0, s);
				head = "UPDATE " + ti.SqliteName + " SET ";
			}
			var sets = new List<string>();
			var returning = new List<string>();
			var assign = new List<OutCol>();
			foreach (var sc in st.Sets)
			{
				if (sc.Var != null)
				{
					// SET @v = expr, or SET @v = column = expr: the variable takes the value of the last row updated
					var vt = host.VarType(sc.Var) ?? throw Err(137, "Must declare the scalar variable \"" + sc.Var + "\".");
					Translated rx;
					if (sc.Column != null)
					{
						var c2 = ti.Find(sc.Column.Column) ?? throw Err(207, "Invalid column name '" + sc.Column.Column + "'.");
						rx = new Translated { Sql = Sql.Quote(c2.Name), T = c2.Type };
					}
					else rx = Tr(sc.E, scope);
					returning.Add(rx.Sql);
					assign.Add(new OutCol { Name = "", Type = rx.T, AssignVar = sc.Var, AssignOp = "=" });
					if (sc.Column == null) continue;
				}
				var col = ti.Find(sc.Column.Column) ?? throw Err(207, "Invalid column name '" + sc.Column.Column + "'.");
				if (col.Identity) throw Err(8102, "Cannot update identity column '" + col.Name + "'.");
				Expr e = sc.E;
				if (sc.Op != "=") e = new Binary { Op = sc.Op.Substring(0, 1), L = sc.Column, R = sc.E };
				Translated x = e is Lit dl && dl.Kind == LitKind.Default ? new Translated { Sql = DefaultOf(col), T = col.Type } : Tr(e, scope);
				sets.Add(Sql.Quote(col.Name) + " = " + (e is Lit dl2 && dl2.Kind == LitKind.Default ? x.Sql : Store(x, col.Type)));
			}
			var sb = new StringBuilder(head).Append(string.Join(", ", sets));
			if (from != null) sb.Append(" FROM ").Append(from);
			var conds = new List<string>();
			if (target != null) conds.Add("\"__u\".rowid = " + Sql.Quote(target.EmitAlias) + ".rowid");
			foreach (var w in whereParts) conds.Add(Tr(w, scope).Sql);
			if (st.Top != null)
			{
				// UPDATE TOP combined with a FROM clause raises an error here. SQL Server runs
				// such a statement.
				if (target != null) throw Err(50000, "UPDATE TOP with FROM is not supported by this server.");
				conds.Add("rowid IN (SELECT rowid FROM " + ti.SqliteName + " AS " + Sql.Quote(ti.Name) + (conds.Count > 0 ? " WHERE " + string.Join(" AND ", conds) : "") + " LIMIT " + Tr(st.Top, new Scope()).Sql + ")");
			}
			if (conds.Count > 0) sb.Append(" WHERE ").Append(string.Join(" AND ", conds));
			if (returning.Count > 0) sb.Append(" RETURNING ").Append(string.Join(", ", returning));
			return new Compiled { Kind = "UPDATE", Sql = sb.ToString(), Params = prms, Table = ti, Columns = returning.Count > 0 ? assign : null };
		}

		public Compiled CompileDelete(DeleteStmt st)
		{
			var scope = new Scope();
			var whereParts = Conjuncts(st.Where);
			if (st.From.Count == 0)
			{
				var ti = host.FindTable(st.Target.Name) ?? throw Err(208, "Invalid object name '" + st.Target.Name + "'.");
				// Any view as DELETE target fails here with 4405. SQL Server deletes through a
				// view that rests on a single base table.
				if (ti.Kind == "VIEW") throw Err(4405, "View '" + ti.Name + "' is not updatable here.");
				scope.Sources.Add(new SourceInfo { Alias = st.Target.Name, TableName = ti.Name, EmitAlias = ti.Name, Table = ti });
				var sb = new StringBuilder("DELETE FROM ").Append(ti.SqliteName);
				string where = whereParts.Count > 0 ? " WHERE " + string.Join(" AND ", whereParts.Select(w => Tr(w, scope).Sql)) : "";
				if (st.Top != null) sb.Append(" WHERE rowid IN (SELECT rowid FROM ").Append(ti.SqliteName).Append(" AS ").Append(Sql.Quote(ti.Name)).Append(where).Append(" LIMIT ").Append(Tr(st.Top, new Scope()).Sql).Append(")");
				else sb.Append(where);
				return new Compiled { Kind = "DELETE", Sql = sb.ToString(), Params = prms, Table = ti };
			}
			var list = new List<TableSource>(st.From);
			string from = BuildFrom(list, scope, whereParts);
			var target = FindTarget(scope, st.Target);
			if (target == null)
			{
				// the target is not in the FROM list: join it in
				list.Insert(0, new TableName { Parts = { st.Target.Name } });
				scope = new Scope();
				whereParts = Conjuncts(st.Where);
				from = BuildFrom(list, scope, whereParts);
				target = FindTarget(scope, st.Target);
			}
			var t2 = target.Table ?? throw Err(4421, "Derived table '" + target.Alias + "' is not updatable.");
			var sb2 = new StringBuilder("DELETE FROM ").Append(t2.SqliteName).Append(" WHERE rowid IN (SELECT ").Append(Sql.Quote(target.EmitAlias)).Append(".rowid FROM ").Append(from);
			if (whereParts.Count > 0) sb2.Append(" WHERE ").Append(string.Join(" AND ", whereParts.Select(w => Tr(w, scope).Sql)));
			if (st.Top != null) sb2.Append(" LIMIT ").Append(Tr(st.Top, new Scope()).Sql);
			sb2.Append(")");
			return new Compiled { Kind = "DELETE", Sql = sb2.ToString(), Params = prms, Table = t2 };
		}

		static SourceInfo FindTarget(Scope scope, TableName target)
		{
			string n = target.Name;
			var byAlias = scope.Sources.FirstOrDefault(s => s.HasExplicitAlias && string.Equals(s.Alias, n, StringComparison.OrdinalIgnoreCase));
			if (byAlias != null) return byAlias;
			var byName = scope.Sources.Where(s => s.TableName != null && string.Equals(s.TableName, n, StringComparison.OrdinalIgnoreCase)).ToList();
			if (byName.Count == 1) return byName[0];
			return byName.FirstOrDefault(s => !s.HasExplicitAlias);
		}

		/// <summary>A view body: its SQLite SELECT and its columns.</summary>
		public (string Sql, List<OutCol> Cols) CompileView(Query q)
		{
			var cols = new List<OutCol>();
			string sql = TrQuery(q, null, false, false, cols, true);
			return (sql, cols);
		}

		/// <summary>A DEFAULT expression checked and translated (for the SQLite DDL of simple literals).</summary>
		public string CompileDefault(Expr e, TType t) => Store(Tr(e, new Scope()), t);

		// ================= queries =================

		string TrQuery(Query q, Scope outer, bool forceAliases, bool browse, List<OutCol> cols, bool named = false)
		{
			if (q.Parts.Count == 1 && q.Parts[0].Nested == null)
				return TrCore(q.Parts[0], outer, forceAliases, browse, cols, q.OrderBy, named);
			var sb = new StringBuilder();
			for (int i = 0; i < q.Parts.Count; i++)
			{
				if (i > 0) sb.Append(' ').Append(q.Ops[i - 1]).Append(' ');
				var partCols = new List<OutCol>();
				string partSql;
				var part = q.Parts[i];
				if (part.Nested != null) partSql = "SELECT * FROM (" + TrQuery(part.Nested, outer, forceAliases && i == 0, false, partCols, named) + ")";
				else partSql = TrCore(part, outer, forceAliases && i == 0, false, partCols, null, named || i == 0);
				if (part.Top != null && part.Nested == null) partSql = "SELECT * FROM (" + partSql + ")";
				sb.Append(partSql);
				if (i == 0) cols.AddRange(partCols);
				else
				{
					if (partCols.Count != cols.Count) throw Err(205, "All queries combined using a UNION, INTERSECT or EXCEPT operator must have an equal number of expressions in their target lists.");
					for (int k = 0; k < cols.Count; k++)
					{
						var a = cols[k].Type; var b = partCols[k].Type;
						if (a.Class == TClass.Null || a.Class == TClass.Unknown) cols[k].Type = b;
						else if (b.Class != TClass.Null && b.Class != TClass.Unknown && b.Precedence > a.Precedence && b.Class != a.Class) cols[k].Type = b;
						else if (a.Class == TClass.String && b.Class == TClass.String && (b.Size < 0 || a.Size >= 0 && b.Size > a.Size)) cols[k].Type = TType.Make(a.IsUnicode || b.IsUnicode ? "nvarchar" : "varchar", b.Size < 0 ? -1 : Math.Max(a.Size, b.Size));
						cols[k].BaseTable = null; cols[k].BaseColumn = null; cols[k].IsKey = false;
					}
				}
			}
			if (q.OrderBy.Count > 0)
			{
				sb.Append(" ORDER BY ");
				var items = new List<string>();
				foreach (var oi in q.OrderBy)
				{
					int pos = -1;
					if (oi.E is Lit l && l.Kind == LitKind.Int) pos = int.Parse(l.Text);
					else if (oi.E is ColRef cr)
					{
						for (int k = 0; k < cols.Count; k++)
							if (string.Equals(cols[k].Name, cr.Column, StringComparison.OrdinalIgnoreCase)) { pos = k + 1; break; }
						if (pos < 0 && cr.Parts.Count > 1)
							for (int k = 0; k < cols.Count; k++)
								if (string.Equals(cols[k].BaseColumn, cr.Column, StringComparison.OrdinalIgnoreCase)) { pos = k + 1; break; }
					}
					if (pos < 1 || pos > cols.Count) throw Err(104, "ORDER BY items must appear in the select list if the statement contains a UNION, INTERSECT or EXCEPT operator.");
					items.Add(pos + (cols[pos - 1].Type.IsString ? " COLLATE TSQL" : "") + (oi.Desc ? " DESC" : ""));
				}
				sb.Append(string.Join(", ", items));
			}
			return sb.ToString();
		}

		string TrCore(SelectCore c, Scope outer, bool forceAliases, bool browse, List<OutCol> cols, List<OrderItem> orderBy, bool named)
		{
			var scope = new Scope { Parent = outer };
			var whereParts = Conjuncts(c.Where);
			string from = c.From.Count > 0 ? BuildFrom(c.From, scope, whereParts) : null;
			var items = new List<string>();
			bool hasAgg = c.GroupBy.Count > 0;
			foreach (var it in c.Items)
			{
				if (it.E is StarRef star)
				{
					var srcs = star.Qualifier == null ? scope.Sources : scope.Sources.Where(s => string.Equals(s.Alias, star.Qualifier, StringComparison.OrdinalIgnoreCase) || string.Equals(s.TableName, star.Qualifier, StringComparison.OrdinalIgnoreCase)).Take(1).ToList();
					if (srcs.Count == 0)
						throw star.Qualifier == null ? Err(263, "Must specify table to select from.") : Err(4104, "The multi-part identifier \"" + star.Qualifier + "\" could not be bound.");
					foreach (var s in srcs)
						foreach (var col in s.Columns)
						{
							var oc = new OutCol { Name = col.Name, Type = col.Type, Sql = Sql.Quote(s.EmitAlias) + "." + Sql.Quote(col.Name) };
							FillBase(oc, s, col.Col, col.Derived);
							cols.Add(oc);
						}
					continue;
				}
				var x = Tr(it.E, scope);
				if (x.IsAggregate) hasAgg = true;
				var o = new OutCol { Type = x.T, Sql = x.Sql, AssignVar = it.AssignVar, AssignOp = it.AssignOp };
				if (it.Alias != null) o.Name = it.Alias;
				else if (it.E is ColRef cr) o.Name = cr.Column;
				else o.Name = "";
				if (x.Src != null) FillBase(o, x.Src, x.Col, x.Derived);
				cols.Add(o);
			}
			if (browse && !hasAgg && !c.Distinct) AddHiddenKeys(scope, cols);
			for (int i = 0; i < cols.Count; i++)
			{
				var oc = cols[i];
				string alias = forceAliases ? "\"_c" + (i + 1) + "\"" : named && !string.IsNullOrEmpty(oc.Name) ? Sql.Quote(oc.Name) : null;
				items.Add(alias != null ? oc.Sql + " AS " + alias : oc.Sql);
			}
			var sb = new StringBuilder("SELECT ");
			if (c.Distinct) sb.Append("DISTINCT ");
			sb.Append(string.Join(", ", items));
			if (from != null) sb.Append(" FROM ").Append(from);
			if (whereParts.Count > 0) sb.Append(" WHERE ").Append(string.Join(" AND ", whereParts.Select(w => Tr(w, scope).Sql)));
			if (c.GroupBy.Count > 0)
				sb.Append(" GROUP BY ").Append(string.Join(", ", c.GroupBy.Select(g => { var gx = Tr(g, scope); return gx.Sql + (gx.T.IsString && gx.Col == null ? " COLLATE TSQL" : ""); })));
			if (c.Having != null) sb.Append(" HAVING ").Append(Tr(c.Having, scope).Sql);
			if (orderBy != null && orderBy.Count > 0)
			{
				scope.SelectAliases = cols;
				sb.Append(" ORDER BY ").Append(string.Join(", ", orderBy.Select(oi => TrOrderItem(oi, scope, cols))));
			}
			if (c.Top != null)
			{
				var tx = Tr(c.Top, new Scope());
				if (c.TopPercent)
				{
					string inner = "SELECT 1" + (from != null ? " FROM " + from : "") + (whereParts.Count > 0 ? " WHERE " + string.Join(" AND ", whereParts.Select(w => Tr(w, scope).Sql)) : "");
					sb.Append(" LIMIT (CAST(((SELECT COUNT(*) FROM (" + inner + ")) * (" + tx.Sql + ") + 99.999999) / 100 AS INTEGER))");
				}
				else sb.Append(" LIMIT ").Append(tx.Sql);
			}
			return sb.ToString();
		}

		string TrOrderItem(OrderItem oi, Scope scope, List<OutCol> cols)
		{
			string dir = oi.Desc ? " DESC" : "";
			if (oi.E is Lit l && l.Kind == LitKind.Int) return l.Text + dir;
			if (oi.E is ColRef cr && cr.Parts.Count == 1)
			{
				for (int k = 0; k < cols.Count; k++)
					if (!cols[k].IsHidden && string.Equals(cols[k].Name, cr.Column, StringComparison.OrdinalIgnoreCase) && (cols[k].BaseColumn == null || !string.Equals(cols[k].BaseColumn, cr.Column, StringComparison.OrdinalIgnoreCase) || true))
					{
						// an output alias wins over a table column; the output column also stands for a name that two tables hold
						if (cols[k].BaseColumn != null && string.Equals(cols[k].BaseColumn, cr.Column, StringComparison.OrdinalIgnoreCase)
							&& scope.Sources.Count(s => s.Columns.Any(c => string.Equals(c.Name, cr.Column, StringComparison.OrdinalIgnoreCase))) < 2) break;
						return (k + 1) + (cols[k].Type.IsString ? " COLLATE TSQL" : "") + dir;
					}
			}
			var x = Tr(oi.E, scope);
			return x.Sql + (x.T.IsString && x.Col == null ? " COLLATE TSQL" : "") + dir;
		}

		static void FillBase(OutCol o, SourceInfo s, ColInfo col, OutCol derived)
		{
			FillBaseInner(o, s, col, derived);
			if (s.Optional) o.Nullable = true;
		}

		static void FillBaseInner(OutCol o, SourceInfo s, ColInfo col, OutCol derived)
		{
			if (col != null && s.Table != null && s.Table.Kind == "TABLE")
			{
				o.BaseTable = s.Table.Name; o.BaseColumn = col.Name; o.IsKey = col.IsKey; o.Identity = col.Identity; o.Nullable = col.Nullable;
			}
			else if (derived != null)
			{
				o.BaseTable = derived.BaseTable; o.BaseColumn = derived.BaseColumn; o.IsKey = derived.IsKey; o.Identity = derived.Identity; o.Nullable = derived.Nullable;
			}
			else if (col != null) { o.Nullable = col.Nullable; o.Identity = col.Identity; }
		}

		void AddHiddenKeys(Scope scope, List<OutCol> cols)
		{
			foreach (var s in scope.Sources)
			{
				if (s.Table == null || s.Table.Kind != "TABLE" || s.Table.PrimaryKey.Count == 0) continue;
				if (!cols.Any(c => string.Equals(c.BaseTable, s.Table.Name, StringComparison.OrdinalIgnoreCase))) continue;
				foreach (var k in s.Table.PrimaryKey)
				{
					if (cols.Any(c => string.Equals(c.BaseTable, s.Table.Name, StringComparison.OrdinalIgnoreCase) && string.Equals(c.BaseColumn, k, StringComparison.OrdinalIgnoreCase))) continue;
					var ci = s.Table.Find(k);
					cols.Add(new OutCol { Name = ci.Name, Type = ci.Type, Sql = Sql.Quote(s.EmitAlias) + "." + Sql.Quote(ci.Name), BaseTable = s.Table.Name, BaseColumn = ci.Name, IsKey = true, IsHidden = true, Nullable = false, Identity = ci.Identity });
				}
			}
		}

		static List<Expr> Conjuncts(Expr e)
		{
			var list = new List<Expr>();
			void Walk(Expr x)
			{
				if (x is Binary b && b.Op == "AND") { Walk(b.L); Walk(b.R); }
				else if (x != null) list.Add(x);
			}
			Walk(e);
			return list;
		}

		// ---------- FROM ----------

		/// <summary>Translates the FROM list; old-style outer joins (*=, =*) in whereParts become LEFT JOINs
		/// and are removed from whereParts together with the inner table's own restrictions.</summary>
		string BuildFrom(List<TableSource> list, Scope scope, List<Expr> whereParts)
		{
			var itemSql = new List<string>();
			for (int i = 0; i < list.Count; i++) itemSql.Add(TrSource(list[i], scope, i));
			var outer = whereParts.Where(w => w is Binary b && (b.Op == "*=" || b.Op == "=*")).ToList();
			if (outer.Count == 0) return string.Join(", ", itemSql);

			var onConds = new Dictionary<int, List<Expr>>();
			var deps = new Dictionary<int, HashSet<int>>();
			foreach (Binary b in outer)
			{
				var ls = SourcesOf(b.L, scope); var rs = SourcesOf(b.R, scope);
				var inner = b.Op == "*=" ? rs : ls;
				var pres = b.Op == "*=" ? ls : rs;
				if (inner.Count != 1) throw Err(303, "The table is an inner member of an outer-join clause that cannot be resolved.");
				int ii = inner.First();
				if (list[ii] is JoinSource) throw Err(303, "The table is an inner member of an outer-join clause. This is not allowed if the table also participates in a regular join clause.");
				if (!onConds.ContainsKey(ii)) { onConds[ii] = new List<Expr>(); deps[ii] = new HashSet<int>(); }
				onConds[ii].Add(new Binary { Op = "=", L = b.L, R = b.R });
				foreach (var pIdx in pres) deps[ii].Add(pIdx);
				whereParts.Remove(b);
			}
			// restrictions on an inner table alone belong to its join
			foreach (var w in whereParts.ToList())
			{
				if (w is IsNullExpr) continue;
				if (ContainsSubquery(w)) continue;
				var ss = SourcesOf(w, scope);
				if (ss.Count == 1 && onConds.ContainsKey(ss.First())) { onConds[ss.First()].Add(w); whereParts.Remove(w); }
			}
			var sb = new StringBuilder();
			var emitted = new HashSet<int>();
			for (int i = 0; i < list.Count; i++)
			{
				if (onConds.ContainsKey(i)) continue;
				if (sb.Length > 0) sb.Append(", ");
				sb.Append(itemSql[i]);
				emitted.Add(i);
			}
			var pending = onConds.Keys.OrderBy(k => k).ToList();
			while (pending.Count > 0)
			{
				int pick = pending.FirstOrDefault(k => deps[k].All(d => emitted.Contains(d) || d == k), -1);
				if (pick < 0) pick = pending[0];
				foreach (var src in scope.Sources) if (src.Item == pick) src.Optional = true;
				sb.Append(" LEFT JOIN ").Append(itemSql[pick]).Append(" ON ").Append(string.Join(" AND ", onConds[pick].Select(e => Tr(e, scope).Sql)));
				emitted.Add(pick);
				pending.Remove(pick);
			}
			return sb.ToString();
		}

		static bool ContainsSubquery(Expr e)
		{
			switch (e)
			{
				case SubqueryExpr _: case ExistsExpr _: return true;
				case InExpr ie: return ie.Sub != null || ContainsSubquery(ie.E) || ie.List.Any(ContainsSubquery);
				case Binary b: return ContainsSubquery(b.L) || ContainsSubquery(b.R);
				case Unary u: return ContainsSubquery(u.E);
				case FuncCall f: return f.Args.Any(ContainsSubquery);
				case LikeExpr l: return ContainsSubquery(l.E) || ContainsSubquery(l.Pattern);
				case BetweenExpr bt: return ContainsSubquery(bt.E) || ContainsSubquery(bt.Lo) || ContainsSubquery(bt.Hi);
				case CaseExpr c: return true;
				case CastExpr ce: return ContainsSubquery(ce.E);
				case CollateExpr co: return ContainsSubquery(co.E);
				case IsNullExpr n: return ContainsSubquery(n.E);
			}
			return false;
		}

		/// <summary>FROM items (indexes) whose columns an expression uses, resolved in this scope only.</summary>
		HashSet<int> SourcesOf(Expr e, Scope scope)
		{
			var set = new HashSet<int>();
			void Walk(Expr x)
			{
				switch (x)
				{
					case ColRef cr:
						var s = ResolveSource(cr, scope, out _, false);
						if (s != null && s.Item >= 0) set.Add(s.Item);
						break;
					case Binary b: Walk(b.L); Walk(b.R); break;
					case Unary u: Walk(u.E); break;
					case FuncCall f: foreach (var a in f.Args) if (!(a is ColRef c2 && c2.Parts.Count == 1 && Functions.NormPart(c2.Column) != null && IsDateFunc(f.Name))) Walk(a); break;
					case LikeExpr l: Walk(l.E); Walk(l.Pattern); break;
					case BetweenExpr bt: Walk(bt.E); Walk(bt.Lo); Walk(bt.Hi); break;
					case InExpr ie: Walk(ie.E); if (ie.List != null) foreach (var a in ie.List) Walk(a); break;
					case CastExpr ce: Walk(ce.E); break;
					case CollateExpr co: Walk(co.E); break;
					case IsNullExpr n: Walk(n.E); break;
					case CaseExpr c:
						if (c.Operand != null) Walk(c.Operand);
						foreach (var (w, t) in c.Whens) { Walk(w); Walk(t); }
						if (c.Else != null) Walk(c.Else);
						break;
				}
			}
			Walk(e);
			return set;
		}

		static bool IsDateFunc(string n) => n == "DATEPART" || n == "DATENAME" || n == "DATEADD" || n == "DATEDIFF";

		string TrSource(TableSource ts, Scope scope, int item)
		{
			switch (ts)
			{
				case TableName tn:
					{
						var ti = host.FindTable(tn.Name) ?? throw Err(208, "Invalid object name '" + string.Join(".", tn.Parts) + "'.");
						var s = new SourceInfo { Alias = tn.Alias ?? tn.Name, HasExplicitAlias = tn.Alias != null, TableName = ti.Name, Table = ti, Item = item };
						s.EmitAlias = UniqueAlias(scope, s.Alias);
						scope.Sources.Add(s);
						return ti.SqliteName + " AS " + Sql.Quote(s.EmitAlias);
					}
				case DerivedTable dt:
					{
						var cols = new List<OutCol>();
						string sub = TrQuery(dt.Sub, scope.Parent, false, false, cols, true);
						foreach (var oc in cols)
							if (string.IsNullOrEmpty(oc.Name)) throw Err(8155, "No column name was specified for column of '" + dt.Alias + "'.");
						var s = new SourceInfo { Alias = dt.Alias, HasExplicitAlias = true, DerivedCols = cols, Item = item };
						s.EmitAlias = UniqueAlias(scope, dt.Alias);
						scope.Sources.Add(s);
						return "(" + sub + ") AS " + Sql.Quote(s.EmitAlias);
					}
				case JoinSource j:
					{
						int n0 = scope.Sources.Count;
						string l = TrSource(j.Left, scope, item);
						int n1 = scope.Sources.Count;
						string r = TrSource(j.Right, scope, item);
						int n2 = scope.Sources.Count;
						if (j.Type == "RIGHT" || j.Type == "FULL") for (int k = n0; k < n1; k++) scope.Sources[k].Optional = true;
						if (j.Type == "LEFT" || j.Type == "FULL") for (int k = n1; k < n2; k++) scope.Sources[k].Optional = true;
						if (j.Type == "CROSS") return l + " CROSS JOIN " + r;
						return "(" + l + " " + (j.Type == "INNER" ? "JOIN" : j.Type + " JOIN") + " " + r + " ON " + Tr(j.On, scope).Sql + ")";
					}
			}
			throw Err(102, "Incorrect syntax near FROM.");
		}

		string UniqueAlias(Scope scope, string alias)
		{
			// a name used again in an inner scope must not capture an outer reference, so keep it as is
			// unless it repeats inside the same scope
			if (scope.Sources.Any(s => string.Equals(s.EmitAlias, alias, StringComparison.OrdinalIgnoreCase)))
				return alias + "#" + (++aliasCounter);
			return alias;
		}

		// ---------- name resolution ----------

		SourceInfo ResolveSource(ColRef cr, Scope scope, out (string Name, TType Type, ColInfo Col, OutCol Derived) col, bool walkUp)
		{
			col = default;
			string name = cr.Column;
			string qual = cr.Parts.Count >= 2 ? cr.Parts[cr.Parts.Count - 2] : null;
			// As in T-SQL, a table given an alias is not found under its own name while an enclosing
			// query holds that table unaliased (a correlated subquery "FROM t AS b WHERE b.x = t.x").
			bool outerByName = false;
			for (var sc = scope.Parent; qual != null && walkUp && sc != null; sc = sc.Parent)
				outerByName |= sc.Sources.Any(x => x.TableName != null && !x.HasExplicitAlias && string.Equals(x.TableName, qual, StringComparison.OrdinalIgnoreCase));
			for (var sc = scope; sc != null; sc = walkUp ? sc.Parent : null)
			{
				if (qual == null)
				{
					SourceInfo found = null;
					foreach (var s in sc.Sources)
						foreach (var c in s.Columns)
							if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
							{
								if (found != null && found != s) throw Err(209, "Ambiguous column name '" + name + "'.");
								if (found == null) { found = s; col = c; }
							}
					if (found != null) return found;
				}
				else
				{
					var s = sc.Sources.FirstOrDefault(x => string.Equals(x.Alias, qual, StringComparison.OrdinalIgnoreCase))
						?? sc.Sources.FirstOrDefault(x => x.TableName != null && !(outerByName && x.HasExplicitAlias) && string.Equals(x.TableName, qual, StringComparison.OrdinalIgnoreCase));
					if (s != null)
					{
						foreach (var c in s.Columns)
							if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) { col = c; return s; }
						if (walkUp) throw Err(207, "Invalid column name '" + name + "'.");
						return null;
					}
				}
				if (!walkUp) break;
			}
			return null;
		}

		// ================= expressions =================

		Translated Tr(Expr e, Scope s)
		{
			switch (e)
			{
				case Lit l: return TrLit(l);
				case VarRef v:
					{
						var t = host.VarType(v.Name) ?? throw Err(137, "Must declare the scalar variable \"" + v.Name + "\".");
						return new Translated { Sql = VarParam(v.Name), T = t };
					}
				case SysVarRef sv: return TrSysVar(sv.Name);
				case ColRef cr:
					{
						var src = ResolveSource(cr, s, out var col, true);
						if (src == null)
						{
							if (cr.Parts.Count >= 2) throw Err(4104, "The multi-part identifier \"" + string.Join(".", cr.Parts) + "\" could not be bound.");
							throw Err(207, "Invalid column name '" + cr.Column + "'.");
						}
						return new Translated { Sql = Sql.Quote(src.EmitAlias) + "." + Sql.Quote(col.Name), T = col.Type, Src = src, Col = col.Col, Derived = col.Derived };
					}
				case StarRef _: throw Err(102, "Incorrect syntax near '*'.");
				case Unary u:
					{
						var x = Tr(u.E, s);
						if (u.Op == "NOT") return new Translated { Sql = "(NOT " + x.Sql + ")", T = TType.Bit };
						if (x.T.IsString) x = Coerce(x, TType.Float);
						return new Translated { Sql = "(" + u.Op + x.Sql + ")", T = x.T, IsAggregate = x.IsAggregate };
					}
				case Binary b: return TrBinary(b, s);
				case LikeExpr le:
					{
						var x = Tr(le.E, s); var p = Tr(le.Pattern, s);
						if (!x.T.IsString && x.T.Class != TClass.Unknown) x = Coerce(x, TType.VarChar(30), x.T.Class == TClass.DateTime ? 0 : 0);
						string sql = "(" + x.Sql + (le.Not ? " NOT LIKE " : " LIKE ") + p.Sql + (le.Escape != null ? " ESCAPE " + Tr(le.Escape, s).Sql : "") + ")";
						return new Translated { Sql = sql, T = TType.Bit, IsAggregate = x.IsAggregate || p.IsAggregate };
					}
				case BetweenExpr be:
					{
						var x = Tr(be.E, s); var lo = Tr(be.Lo, s); var hi = Tr(be.Hi, s);
						Unify(ref x, ref lo); Unify(ref x, ref hi);
						string coll = IsText(x, lo) || IsText(x, hi) ? " COLLATE TSQL" : "";
						return new Translated { Sql = "(" + x.Sql + coll + (be.Not ? " NOT BETWEEN " : " BETWEEN ") + lo.Sql + " AND " + hi.Sql + ")", T = TType.Bit, IsAggregate = x.IsAggregate };
					}
				case InExpr ie:
					{
						var x = Tr(ie.E, s);
						if (ie.Sub != null)
						{
							var cols = new List<OutCol>();
							string sub = TrQuery(ie.Sub, s, false, false, cols);
							if (cols.Count != 1) throw Err(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.");
							string lhs = x.Sql;
							var st = cols[0].Type;
							if (x.T.IsString && !st.IsString && st.IsNumeric) lhs = Coerce(x, st).Sql;
							else if (x.T.IsString && (st.IsString || st.Class == TClass.Unknown) && x.Col == null) lhs = x.Sql + " COLLATE TSQL";
							return new Translated { Sql = "(" + lhs + (ie.Not ? " NOT IN (" : " IN (") + sub + "))", T = TType.Bit };
						}
						var items = new List<string>();
						bool text = false;
						foreach (var a in ie.List)
						{
							var xa = Tr(a, s);
							var xx = x;
							Unify(ref xx, ref xa);
							if (IsText(xx, xa)) text = true;
							if (xx.Sql != x.Sql) x = xx;
							items.Add(xa.Sql);
						}
						return new Translated { Sql = "(" + x.Sql + (text && x.Col == null ? " COLLATE TSQL" : "") + (ie.Not ? " NOT IN (" : " IN (") + string.Join(", ", items) + "))", T = TType.Bit };
					}
				case ExistsExpr ee:
					{
						var cols = new List<OutCol>();
						string sub = TrQuery(ee.Sub, s, false, false, cols);
						return new Translated { Sql = "(EXISTS (" + sub + "))", T = TType.Bit };
					}
				case IsNullExpr ne:
					{
						var x = Tr(ne.E, s);
						return new Translated { Sql = "(" + x.Sql + (ne.Not ? " IS NOT NULL)" : " IS NULL)"), T = TType.Bit, IsAggregate = x.IsAggregate };
					}
				case CollateExpr ce:
					{
						var x = Tr(ce.E, s);
						bool cs = ce.Collation.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0 || ce.Collation.EndsWith("_BIN", StringComparison.OrdinalIgnoreCase) || ce.Collation.EndsWith("_BIN2", StringComparison.OrdinalIgnoreCase);
						return new Translated { Sql = "(" + x.Sql + " COLLATE " + (cs ? "TSQL_CS" : "TSQL") + ")", T = x.T, IsAggregate = x.IsAggregate, Collated = true };
					}
				case FuncCall f: return TrFunc(f, s);
				case CastExpr ce: return TrCast(ce, s);
				case CaseExpr c: return TrCase(c, s);
				case SubqueryExpr sq:
					{
						var cols = new List<OutCol>();
						string sub = TrQuery(sq.Sub, s, false, false, cols);
						if (cols.Count != 1) throw Err(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.");
						return new Translated { Sql = "(" + sub + ")", T = cols[0].Type };
					}
			}
			throw Err(102, "Incorrect syntax.");
		}

		string VarParam(string name)
		{
			if (!varIndex.TryGetValue(name, out int i))
			{
				prms.Add(new ParamRef { Var = name });
				i = prms.Count;
				varIndex[name] = i;
			}
			return "?" + i;
		}

		string ConstParam(object v)
		{
			prms.Add(new ParamRef { Const = v });
			return "?" + prms.Count;
		}

		Translated TrSysVar(string name)
		{
			TType t;
			switch (name)
			{
				case "IDENTITY": t = TType.Decimal(38, 0); break;
				case "ROWCOUNT": case "ERROR": case "TRANCOUNT": case "FETCH_STATUS": case "NESTLEVEL": case "PROCID": case "OPTIONS": case "TEXTSIZE": case "MAX_CONNECTIONS": t = TType.Int; break;
				case "SPID": case "LANGID": t = TType.SmallInt; break;
				case "DATEFIRST": case "MAX_PRECISION": t = TType.Make("tinyint"); break;
				case "VERSION": case "SERVERNAME": case "SERVICENAME": case "LANGUAGE": t = TType.NVarChar(256); break;
				default: throw Err(137, "Must declare the scalar variable \"@@" + name + "\".");
			}
			if (!varIndex.TryGetValue("@@" + name, out int i))
			{
				prms.Add(new ParamRef { SysVar = name });
				i = prms.Count;
				varIndex["@@" + name] = i;
			}
			return new Translated { Sql = "?" + i, T = t };
		}

		Translated TrLit(Lit l)
		{
			switch (l.Kind)
			{
				case LitKind.Null: return new Translated { Sql = "NULL", T = TType.Null, Lit = l };
				case LitKind.Int:
					{
						if (long.TryParse(l.Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long v))
						{
							var t = v >= int.MinValue && v <= int.MaxValue ? TType.Int : Conv.DecimalLiteralType(l.Text);
							return new Translated { Sql = v.ToString(CultureInfo.InvariantCulture), T = t, Lit = l };
						}
						return new Translated { Sql = l.Text + ".0", T = Conv.DecimalLiteralType(l.Text), Lit = l };
					}
				case LitKind.Dec:
					{
						string txt = l.Text.StartsWith(".", StringComparison.Ordinal) ? "0" + l.Text : l.Text.StartsWith("-.", StringComparison.Ordinal) ? "-0" + l.Text.Substring(1) : l.Text;
						if (txt.EndsWith(".", StringComparison.Ordinal)) txt += "0";
						if (!txt.Contains('.')) txt += ".0";
						return new Translated { Sql = txt, T = Conv.DecimalLiteralType(l.Text), Lit = l };
					}
				case LitKind.Float: return new Translated { Sql = l.Text.Contains('.') || l.Text.Contains('e') || l.Text.Contains('E') ? l.Text : l.Text + ".0", T = TType.Float, Lit = l };
				case LitKind.Str: return new Translated { Sql = Sql.Str(l.Text), T = TType.Make(l.Unicode ? "nvarchar" : "varchar", Math.Max(1, l.Text.Length)), Lit = l };
				case LitKind.Bin:
					{
						string h = l.Text.Length % 2 == 1 ? "0" + l.Text : l.Text;
						return new Translated { Sql = "X'" + h + "'", T = TType.Make("varbinary", Math.Max(1, h.Length / 2)), Lit = l };
					}
				case LitKind.Default: throw Err(102, "Incorrect syntax near the keyword 'DEFAULT'.");
			}
			throw Err(102, "Incorrect syntax.");
		}

		static bool IsText(Translated a, Translated b) => (a.T.IsString || a.T.Class == TClass.Guid) && (b.T.IsString || b.T.Class == TClass.Guid || b.T.Class == TClass.Null || b.T.Class == TClass.Unknown)
			|| (b.T.IsString || b.T.Class == TClass.Guid) && (a.T.Class == TClass.Unknown);

		static bool Numeric(TType t) => t.Class == TClass.Int || t.Class == TClass.Bit || t.Class == TClass.Decimal || t.Class == TClass.Float;

		/// <summary>Implicit conversion of both sides of a comparison to the type of higher precedence.</summary>
		void Unify(ref Translated a, ref Translated b)
		{
			var ta = a.T; var tb = b.T;
			if (ta.Class == TClass.Unknown || tb.Class == TClass.Unknown || ta.Class == TClass.Null || tb.Class == TClass.Null) return;
			if (ta.Class == tb.Class) return;
			if (Numeric(ta) && Numeric(tb)) return;
			if (ta.Class == TClass.Guid && tb.IsString) { b = Coerce(b, ta); return; }
			if (tb.Class == TClass.Guid && ta.IsString) { a = Coerce(a, tb); return; }
			if (ta.Precedence >= tb.Precedence) b = Coerce(b, ta);
			else a = Coerce(a, tb);
		}

		/// <summary>Implicit conversion of a value to a type (compile time for literals).</summary>
		Translated Coerce(Translated x, TType to, int style = 0)
		{
			if (x.T.Class == TClass.Null) return x;
			if (x.T.Class == to.Class && !(to.IsString && to.IsFixed)) return x;
			if (x.Lit != null && (x.Lit.Kind == LitKind.Str || x.Lit.Kind == LitKind.Int || x.Lit.Kind == LitKind.Dec || x.Lit.Kind == LitKind.Float))
			{
				object v = x.Lit.Kind == LitKind.Str ? (object)x.Lit.Text
					: x.Lit.Kind == LitKind.Int && long.TryParse(x.Lit.Text, out long lv) ? lv
					: double.Parse(x.Lit.Text, CultureInfo.InvariantCulture);
				object r;
				try { r = Conv.Convert(v, to, style, x.T); }
				catch (EngineError ee) { return new Translated { Sql = "tsql_raise(" + ee.Number + ", " + Sql.Str(ee.Message) + ")", T = to }; }
				return new Translated { Sql = LiteralSql(r), T = to };
			}
			var target = to;
			if (to.IsString && to.Size > 0 && !to.IsFixed) target = TType.Make(to.Name, -1);
			if (to.IsString && !to.IsFixed) target = TType.Make(to.IsUnicode ? "nvarchar" : "varchar", -1);
			return new Translated { Sql = "tsql_convert(" + x.Sql + ", '" + target.Spec + "', " + style + ", '" + x.T.Spec + "')", T = to, IsAggregate = x.IsAggregate };
		}

		static string LiteralSql(object v)
		{
			switch (v)
			{
				case null: return "NULL";
				case long l: return l.ToString(CultureInfo.InvariantCulture);
				case double d: return d.ToString("R", CultureInfo.InvariantCulture) + (d == Math.Floor(d) && !double.IsInfinity(d) && !d.ToString("R", CultureInfo.InvariantCulture).Contains('E') ? ".0" : "");
				case string s: return Sql.Str(s);
				case byte[] b: return "X'" + string.Concat(b.Select(x => x.ToString("X2"))) + "'";
			}
			return "NULL";
		}

		/// <summary>A value written into a column (or variable) of type 'to': SQL Server's assignment conversion.</summary>
		string Store(Translated x, TType to)
		{
			var f = x.T;
			if (f.Class == TClass.Null) return "NULL";
			if (x.Lit != null && x.Lit.Kind != LitKind.Bin)
			{
				object v = x.Lit.Kind == LitKind.Str ? (object)x.Lit.Text
					: x.Lit.Kind == LitKind.Int && long.TryParse(x.Lit.Text, out long lv) ? lv
					: double.Parse(x.Lit.Text, CultureInfo.InvariantCulture);
				try { return LiteralSql(Conv.Convert(v, to, 0, f, true)); }
				catch (EngineError ee) { return "tsql_raise(" + ee.Number + ", " + Sql.Str(ee.Message) + ")"; }
			}
			bool noop = false;
			switch (to.Class)
			{
				case TClass.Int: noop = f.Class == TClass.Int && f.Prec <= to.Prec || f.Class == TClass.Bit; break;
				case TClass.Bit: noop = f.Class == TClass.Bit; break;
				case TClass.Decimal: noop = f.Class == TClass.Int || f.Class == TClass.Bit || f.Class == TClass.Decimal && f.Scale <= to.Scale; break;
				case TClass.Float: noop = Numeric(f); break;
				case TClass.DateTime: noop = f.Class == TClass.DateTime; break;
				case TClass.String: noop = f.Class == TClass.String && !to.IsFixed && (to.Size < 0 || f.Size > 0 && f.Size <= to.Size); break;
				case TClass.Guid: noop = f.Class == TClass.Guid; break;
				case TClass.Binary: noop = f.Class == TClass.Binary && !to.IsFixed && (to.Size < 0 || f.Size > 0 && f.Size <= to.Size); break;
			}
			if (noop) return x.Sql;
			return "tsql_store(" + x.Sql + ", '" + to.Spec + "', " + (f.Class == TClass.Unknown ? "NULL" : "'" + f.Spec + "'") + ")";
		}

		Translated TrBinary(Binary b, Scope s)
		{
			string op = b.Op;
			if (op == "AND" || op == "OR")
			{
				var l = Tr(b.L, s); var r = Tr(b.R, s);
				return new Translated { Sql = "(" + l.Sql + " " + op + " " + r.Sql + ")", T = TType.Bit, IsAggregate = l.IsAggregate || r.IsAggregate };
			}
			var a = Tr(b.L, s); var c = Tr(b.R, s);
			bool agg = a.IsAggregate || c.IsAggregate;
			switch (op)
			{
				case "=": case "<>": case "!=": case "<": case ">": case "<=": case ">=": case "!<": case "!>": case "*=": case "=*":
					{
						Unify(ref a, ref c);
						string sop = op == "!=" ? "<>" : op == "!<" ? ">=" : op == "!>" ? "<=" : op == "*=" || op == "=*" ? "=" : op;
						string coll = IsText(a, c) && !(a.Col != null && c.Col != null) && !a.Collated && !c.Collated ? " COLLATE TSQL" : "";
						return new Translated { Sql = "(" + a.Sql + " " + sop + " " + c.Sql + coll + ")", T = TType.Bit, IsAggregate = agg };
					}
			}
			// arithmetic
			var ta = a.T; var tc = c.T;
			if (op == "+" && (ta.IsString || tc.IsString))
			{
				bool aStr = ta.IsString || ta.Class == TClass.Null || ta.Class == TClass.Unknown;
				bool cStr = tc.IsString || tc.Class == TClass.Null || tc.Class == TClass.Unknown;
				if (aStr && cStr)
				{
					bool uni = ta.IsUnicode || tc.IsUnicode;
					int size = ta.Size < 0 || tc.Size < 0 || ta.Class != TClass.String || tc.Class != TClass.String ? -1 : ta.Size + tc.Size;
					if (size > (uni ? 4000 : 8000)) size = uni ? 4000 : 8000;
					var rt = ta.IsLob || tc.IsLob ? TType.Make(uni ? "ntext" : "text") : TType.Make(uni ? "nvarchar" : "varchar", size < 0 ? (uni ? 4000 : 8000) : size);
					return new Translated { Sql = "(" + a.Sql + " || " + c.Sql + ")", T = rt, IsAggregate = agg };
				}
			}
			if (ta.Class == TClass.Unknown || tc.Class == TClass.Unknown)
			{
				if (op == "+") return new Translated { Sql = "tsql_add(" + a.Sql + ", " + c.Sql + ")", T = ta.Class == TClass.Unknown ? tc : ta, IsAggregate = agg };
			}
			if (ta.Class == TClass.DateTime || tc.Class == TClass.DateTime)
			{
				if (op == "+" || op == "-")
				{
					Translated d = ta.Class == TClass.DateTime ? a : c, n = ta.Class == TClass.DateTime ? c : a;
					if (n.T.Class == TClass.DateTime)
					{
						// Adding two datetime values raises 8117 here. SQL Server allows datetime
						// + datetime and treats each operand as a count of days since 1900-01-01.
						if (op == "+") throw Err(8117, "Operand data type datetime is invalid for add operator.");
						return new Translated { Sql = "tsql_dateadd('days', julianday(" + a.Sql + ") - julianday(" + c.Sql + "), '1900-01-01 00:00:00.000')", T = TType.DateTime, IsAggregate = agg };
					}
					if (n.T.IsString) n = Coerce(n, TType.Float);
					string num = op == "-" ? "(-" + n.Sql + ")" : n.Sql;
					return new Translated { Sql = "tsql_dateadd('days', " + num + ", " + d.Sql + ")", T = TType.DateTime, IsAggregate = agg };
				}
			}
			// numeric operation: strings convert to the other side's type
			if (ta.IsString && !tc.IsString) a = Coerce(a, Numeric(tc) ? tc : TType.Float);
			else if (tc.IsString && !ta.IsString) c = Coerce(c, Numeric(ta) ? ta : TType.Float);
			else if (ta.IsString && tc.IsString) { a = Coerce(a, TType.Float); c = Coerce(c, TType.Float); }
			var rtype = ArithType(a.T, c.T, op);
			switch (op)
			{
				case "+": case "-": case "*":
					return new Translated { Sql = "(" + a.Sql + " " + op + " " + c.Sql + ")", T = rtype, IsAggregate = agg };
				case "/":
				case "%":
					{
						string l = a.Sql;
						if (rtype.Class != TClass.Int && a.T.Class == TClass.Int && c.T.Class == TClass.Int) l = "CAST(" + l + " AS REAL)";
						if (op == "/" && rtype.Class != TClass.Int && a.T.Class != TClass.Float && c.T.Class != TClass.Float) l = "CAST(" + l + " AS REAL)";
						return new Translated { Sql = "(" + l + " " + op + " tsql_nz(" + c.Sql + "))", T = rtype, IsAggregate = agg };
					}
				case "&": case "|":
					return new Translated { Sql = "(" + a.Sql + " " + op + " " + c.Sql + ")", T = rtype, IsAggregate = agg };
				case "^":
					return new Translated { Sql = "((" + a.Sql + " | " + c.Sql + ") - (" + a.Sql + " & " + c.Sql + "))", T = rtype, IsAggregate = agg };
			}
			throw Err(102, "Incorrect syntax near '" + op + "'.");
		}

		static TType ArithType(TType a, TType b, string op)
		{
			if (a.Class == TClass.Null) return b.Class == TClass.Null ? TType.Int : b;
			if (b.Class == TClass.Null) return a;
			if (a.Class == TClass.Float || b.Class == TClass.Float) return TType.Float;
			if (a.Class == TClass.Decimal || b.Class == TClass.Decimal)
			{
				if ((a.Name == "money" || b.Name == "money") && (a.Class != TClass.Decimal || b.Class != TClass.Decimal || a.Name == b.Name)) return TType.Money;
				int p1 = DecP(a), s1 = DecS(a), p2 = DecP(b), s2 = DecS(b);
				int p, sc;
				switch (op)
				{
					case "*": p = p1 + p2 + 1; sc = s1 + s2; break;
					case "/": sc = Math.Max(6, s1 + p2 + 1); p = p1 - s1 + s2 + sc; break;
					case "%": sc = Math.Max(s1, s2); p = Math.Min(p1 - s1, p2 - s2) + sc; break;
					default: sc = Math.Max(s1, s2); p = Math.Max(p1 - s1, p2 - s2) + sc + 1; break;
				}
				if (p > 38) { sc = Math.Max(Math.Min(sc, 6), sc - (p - 38)); p = 38; }
				return TType.Decimal(p, Math.Max(0, sc));
			}
			if (a.Name == "bigint" || b.Name == "bigint") return TType.BigInt;
			if (a.Class == TClass.Int || b.Class == TClass.Int) return a.Class == TClass.Int && b.Class == TClass.Int ? (a.Precedence >= b.Precedence ? a : b) : TType.Int;
			return TType.Int;
		}

		static int DecP(TType t) => t.Class == TClass.Decimal ? t.Prec : t.Name == "bigint" ? 19 : t.Name == "smallint" ? 5 : t.Name == "tinyint" ? 3 : t.Class == TClass.Bit ? 1 : 10;
		static int DecS(TType t) => t.Class == TClass.Decimal ? t.Scale : 0;

		Translated TrCast(CastExpr ce, Scope s)
		{
			var to = TType.FromRef(ce.Type, true);
			var x = Tr(ce.E, s);
			int style = 0;
			if (ce.Style != null)
			{
				if (ce.Style is Lit sl && sl.Kind == LitKind.Int) style = int.Parse(sl.Text);
				else throw Err(50000, "CONVERT style must be a constant.");
			}
			if (x.T.Class == TClass.Null) return new Translated { Sql = "NULL", T = to };
			if (x.Lit != null && x.Lit.Kind != LitKind.Bin)
			{
				object v = x.Lit.Kind == LitKind.Str ? (object)x.Lit.Text
					: x.Lit.Kind == LitKind.Int && long.TryParse(x.Lit.Text, out long lv) ? lv
					: double.Parse(x.Lit.Text, CultureInfo.InvariantCulture);
				try { return new Translated { Sql = LiteralSql(Conv.Convert(v, to, style, x.T)), T = to, Lit = null }; }
				catch (EngineError ee) { return new Translated { Sql = "tsql_raise(" + ee.Number + ", " + Sql.Str(ee.Message) + ")", T = to }; }
			}
			// same class and nothing to fit: no conversion needed
			bool noop = x.T.Class == to.Class && to.Class != TClass.String && to.Class != TClass.Decimal && to.Class != TClass.Binary
				|| to.Class == TClass.String && x.T.Class == TClass.String && !to.IsFixed && (to.Size < 0 || x.T.Size > 0 && x.T.Size <= to.Size);
			if (to.Class == TClass.Int && x.T.Class == TClass.Int && to.Prec < x.T.Prec) noop = false;
			if (noop) return new Translated { Sql = x.Sql, T = to, IsAggregate = x.IsAggregate };
			return new Translated { Sql = "tsql_convert(" + x.Sql + ", '" + to.Spec + "', " + style + ", " + (x.T.Class == TClass.Unknown ? "NULL" : "'" + x.T.Spec + "'") + ")", T = to, IsAggregate = x.IsAggregate };
		}

		Translated TrCase(CaseExpr c, Scope s)
		{
			var results = new List<Translated>();
			var sb = new StringBuilder("CASE");
			Translated op = null;
			if (c.Operand != null) op = Tr(c.Operand, s);
			var whens = new List<Translated>();
			foreach (var (w, _) in c.Whens)
			{
				if (op != null)
				{
					var o2 = op; var wx = Tr(w, s);
					Unify(ref o2, ref wx);
					whens.Add(wx);
					if (o2.Sql != op.Sql) op = o2;
				}
				else whens.Add(Tr(w, s));
			}
			foreach (var (_, t) in c.Whens) results.Add(Tr(t, s));
			Translated els = c.Else != null ? Tr(c.Else, s) : null;
			if (els != null) results.Add(els);
			// result type: highest precedence
			TType rt = TType.Null;
			foreach (var r in results)
			{
				if (r.T.Class == TClass.Null || r.T.Class == TClass.Unknown) continue;
				if (rt.Class == TClass.Null || r.T.Precedence > rt.Precedence) rt = r.T;
				else if (r.T.IsString && rt.IsString && (r.T.Size < 0 || rt.Size >= 0 && r.T.Size > rt.Size)) rt = TType.Make(rt.IsUnicode || r.T.IsUnicode ? "nvarchar" : "varchar", r.T.Size);
			}
			if (rt.Class == TClass.Null && results.Any(r => r.T.Class == TClass.Unknown)) rt = TType.Unknown;
			if (rt.IsString && rt.IsFixed) rt = TType.Make(rt.IsUnicode ? "nvarchar" : "varchar", rt.Size);
			if (op != null) sb.Append(' ').Append(op.Sql).Append(op.T.IsString && op.Col == null ? " COLLATE TSQL" : "");
			bool agg = op != null && op.IsAggregate;
			for (int i = 0; i < c.Whens.Count; i++)
			{
				var r = results[i];
				if (r.T.Class != rt.Class && r.T.Class != TClass.Null && rt.Class != TClass.Unknown && r.T.Class != TClass.Unknown && !(Numeric(r.T) && Numeric(rt))) r = Coerce(r, rt);
				sb.Append(" WHEN ").Append(whens[i].Sql).Append(" THEN ").Append(r.Sql);
				agg |= whens[i].IsAggregate || r.IsAggregate;
			}
			if (els != null)
			{
				var r = els;
				if (r.T.Class != rt.Class && r.T.Class != TClass.Null && rt.Class != TClass.Unknown && r.T.Class != TClass.Unknown && !(Numeric(r.T) && Numeric(rt))) r = Coerce(r, rt);
				sb.Append(" ELSE ").Append(r.Sql);
				agg |= r.IsAggregate;
			}
			sb.Append(" END");
			return new Translated { Sql = "(" + sb + ")", T = rt.Class == TClass.Null ? TType.Int : rt, IsAggregate = agg };
		}

		string DatePartName(Expr e)
		{
			string name = e is ColRef cr && cr.Parts.Count == 1 ? cr.Column : e is Lit l && l.Kind == LitKind.Str ? l.Text : null;
			var n = name == null ? null : Functions.NormPart(name);
			if (n == null) throw Err(155, "'" + name + "' is not a recognized datepart option.");
			return n;
		}

		Translated AsDate(Translated x) => x.T.Class == TClass.DateTime || x.T.Class == TClass.Null || x.T.Class == TClass.Unknown ? x : Coerce(x, TType.DateTime);
		Translated AsText(Translated x) => x.T.IsString || x.T.Class == TClass.Null || x.T.Class == TClass.Unknown ? x : Coerce(x, TType.NVarChar(-1));
		Translated AsNum(Translated x, TType t = null) => x.T.IsString ? Coerce(x, t ?? TType.Float) : x;

		Translated TrFunc(FuncCall f, Scope s)
		{
			string n = f.Name;
			void Arity(int min, int max)
			{
				if (f.Args.Count < min || f.Args.Count > max)
					throw Err(174, "The " + n.ToLowerInvariant() + " function requires " + min + (max > min ? " to " + max : "") + " argument(s).");
			}
			Translated A(int i) => Tr(f.Args[i], s);
			switch (n)
			{
				case "COUNT":
				case "COUNT_BIG":
					{
						var t = n == "COUNT" ? TType.Int : TType.BigInt;
						if (f.Star) return new Translated { Sql = "count(*)", T = t, IsAggregate = true };
						Arity(1, 1);
						var x = A(0);
						return new Translated { Sql = "count(" + (f.Distinct ? "DISTINCT " : "") + x.Sql + (f.Distinct && x.T.IsString ? " COLLATE TSQL" : "") + ")", T = t, IsAggregate = true };
					}
				case "SUM":
				case "AVG":
					{
						Arity(1, 1);
						var x = A(0);
						if (x.T.IsString) x = Coerce(x, TType.Float);
						string d = f.Distinct ? "DISTINCT " : "";
						TType t = x.T;
						if (t.Class == TClass.Bit) throw Err(8117, "Operand data type bit is invalid for " + n.ToLowerInvariant() + " operator.");
						if (t.Class == TClass.Int) t = t.Name == "bigint" ? TType.BigInt : TType.Int;
						else if (t.Class == TClass.Decimal && t.Name != "money" && t.Name != "smallmoney") t = TType.Decimal(38, n == "AVG" ? Math.Max(6, (int)t.Scale) : t.Scale);
						else if (t.Name == "smallmoney") t = TType.Money;
						if (n == "SUM") return new Translated { Sql = "sum(" + d + x.Sql + ")", T = t, IsAggregate = true };
						if (x.T.Class == TClass.Int) return new Translated { Sql = "CAST(avg(" + d + x.Sql + ") AS INTEGER)", T = t, IsAggregate = true };
						return new Translated { Sql = "avg(" + d + x.Sql + ")", T = t, IsAggregate = true };
					}
				case "MIN":
				case "MAX":
					{
						Arity(1, 1);
						var x = A(0);
						return new Translated { Sql = n.ToLowerInvariant() + "(" + x.Sql + (x.T.IsString && x.Col == null ? " COLLATE TSQL" : "") + ")", T = x.T, IsAggregate = true };
					}
				// STDEV, STDEVP, VAR and VARP are rejected here as unknown functions (error 195).
				// SQL Server provides all four as aggregate functions.
				case "STDEV": case "STDEVP": case "VAR": case "VARP":
					throw Err(195, "'" + n + "' is not a recognized built-in function name.");
				case "ISNULL":
					{
						Arity(2, 2);
						var a = A(0); var b = A(1);
						var t = a.T.Class == TClass.Null ? b.T : a.T;
						if (b.T.Class != t.Class && b.T.Class != TClass.Null && t.Class != TClass.Unknown && b.T.Class != TClass.Unknown && !(Numeric(b.T) && Numeric(t))) b = Coerce(b, t);
						else if (t.IsString && t.IsFixed && b.Lit != null) b = Coerce(b, t);
						return new Translated { Sql = "ifnull(" + a.Sql + ", " + b.Sql + ")", T = t, IsAggregate = a.IsAggregate || b.IsAggregate };
					}
				case "COALESCE":
					{
						if (f.Args.Count < 2) throw Err(174, "The coalesce function requires at least two arguments.");
						var xs = f.Args.Select(a => Tr(a, s)).ToList();
						TType rt = TType.Null;
						foreach (var x in xs)
						{
							if (x.T.Class == TClass.Null || x.T.Class == TClass.Unknown) continue;
							if (rt.Class == TClass.Null || x.T.Precedence > rt.Precedence) rt = x.T;
						}
						if (rt.Class == TClass.Null && xs.Any(x => x.T.Class == TClass.Unknown)) rt = TType.Unknown;
						if (rt.IsString && rt.IsFixed) { int mx = xs.Where(x => x.T.IsString).Max(x => x.T.Size); rt = TType.Make(rt.IsUnicode ? "nvarchar" : "varchar", mx); }
						for (int i = 0; i < xs.Count; i++)
							if (xs[i].T.Class != rt.Class && xs[i].T.Class != TClass.Null && rt.Class != TClass.Unknown && xs[i].T.Class != TClass.Unknown && !(Numeric(xs[i].T) && Numeric(rt))) xs[i] = Coerce(xs[i], rt);
						return new Translated { Sql = "coalesce(" + string.Join(", ", xs.Select(x => x.Sql)) + ")", T = rt, IsAggregate = xs.Any(x => x.IsAggregate) };
					}
				case "NULLIF":
					{
						Arity(2, 2);
						var a = A(0); var b = A(1);
						Unify(ref a, ref b);
						return new Translated { Sql = "nullif(" + a.Sql + ", " + b.Sql + (IsText(a, b) ? " COLLATE TSQL" : "") + ")", T = a.T, IsAggregate = a.IsAggregate || b.IsAggregate };
					}
				case "LEN":
					{
						Arity(1, 1);
						var x = AsText(A(0));
						return new Translated { Sql = "length(rtrim(" + x.Sql + ", ' '))", T = TType.Int, IsAggregate = x.IsAggregate };
					}
				case "DATALENGTH":
					{
						Arity(1, 1);
						var x = A(0);
						return new Translated { Sql = "tsql_datalength(" + x.Sql + ", '" + x.T.Spec + "')", T = TType.Int };
					}
				case "SUBSTRING":
					{
						Arity(3, 3);
						var x = AsText(A(0)); var st = AsNum(A(1), TType.Int); var ln = AsNum(A(2), TType.Int);
						int size = ln.Lit != null && int.TryParse(ln.Lit.Text, out int li) ? li : x.T.Size;
						if (x.T.Size > 0 && (size < 0 || size > x.T.Size)) size = x.T.Size;
						// A negative length goes straight to SQLite's substr, which then takes
						// characters before the start position. SQL Server's SUBSTRING raises an
						// error for a negative length instead.
						return new Translated { Sql = "substr(" + x.Sql + ", " + st.Sql + ", " + ln.Sql + ")", T = StrResult(x.T, size), IsAggregate = x.IsAggregate };
					}
				case "LEFT":
				case "RIGHT":
					{
						Arity(2, 2);
						var x = AsText(A(0)); var ln = AsNum(A(1), TType.Int);
						int size = ln.Lit != null && int.TryParse(ln.Lit.Text, out int li) ? li : x.T.Size;
						if (x.T.Size > 0 && (size < 0 || size > x.T.Size)) size = x.T.Size;
						// LEFT with a negative length yields an empty string through max(0, ...).
						// SQL Server raises an invalid length error instead.
						string sql = n == "LEFT" ? "substr(" + x.Sql + ", 1, max(0, " + ln.Sql + "))" : "tsql_right(" + x.Sql + ", " + ln.Sql + ")";
						return new Translated { Sql = sql, T = StrResult(x.T, size), IsAggregate = x.IsAggregate };
					}
				case "LTRIM":
				case "RTRIM":
					{
						Arity(1, 1);
						var x = AsText(A(0));
						return new Translated { Sql = n.ToLowerInvariant() + "(" + x.Sql + ", ' ')", T = StrResult(x.T, x.T.Size), IsAggregate = x.IsAggregate };
					}
				case "UPPER":
				case "LOWER":
					{
						Arity(1, 1);
						var x = AsText(A(0));
						return new Translated { Sql = "tsql_" + n.ToLowerInvariant() + "(" + x.Sql + ")", T = x.T.Class == TClass.String ? x.T : TType.NVarChar(4000), IsAggregate = x.IsAggregate };
					}
				case "REPLACE":
					{
						Arity(3, 3);
						var x = AsText(A(0)); var a = AsText(A(1)); var b = AsText(A(2));
						return new Translated { Sql = "tsql_replace(" + x.Sql + ", " + a.Sql + ", " + b.Sql + ")", T = TType.Make(x.T.IsUnicode || b.T.IsUnicode ? "nvarchar" : "varchar", x.T.IsUnicode || b.T.IsUnicode ? 4000 : 8000), IsAggregate = x.IsAggregate };
					}
				case "CHARINDEX":
					{
						Arity(2, 3);
						var a = AsText(A(0)); var x = AsText(A(1));
						string sql = f.Args.Count == 3 ? "tsql_charindex(" + a.Sql + ", " + x.Sql + ", " + A(2).Sql + ")" : "tsql_charindex(" + a.Sql + ", " + x.Sql + ")";
						return new Translated { Sql = sql, T = TType.Int, IsAggregate = x.IsAggregate };
					}
				case "PATINDEX":
					{
						Arity(2, 2);
						var p = AsText(A(0)); var x = AsText(A(1));
						return new Translated { Sql = "tsql_patindex(" + p.Sql + ", " + x.Sql + ")", T = TType.Int, IsAggregate = x.IsAggregate };
					}
				case "SPACE": Arity(1, 1); return new Translated { Sql = "tsql_space(" + A(0).Sql + ")", T = TType.VarChar(8000) };
				case "REPLICATE": { Arity(2, 2); var x = AsText(A(0)); return new Translated { Sql = "tsql_replicate(" + x.Sql + ", " + A(1).Sql + ")", T = TType.Make(x.T.IsUnicode ? "nvarchar" : "varchar", x.T.IsUnicode ? 4000 : 8000) }; }
				case "REVERSE": { Arity(1, 1); var x = AsText(A(0)); return new Translated { Sql = "tsql_reverse(" + x.Sql + ")", T = StrResult(x.T, x.T.Size) }; }
				case "STUFF": { Arity(4, 4); var x = AsText(A(0)); return new Translated { Sql = "tsql_stuff(" + x.Sql + ", " + A(1).Sql + ", " + A(2).Sql + ", " + AsText(A(3)).Sql + ")", T = TType.Make(x.T.IsUnicode ? "nvarchar" : "varchar", x.T.IsUnicode ? 4000 : 8000) }; }
				case "STR":
					{
						Arity(1, 3);
						var x = AsNum(A(0));
						string len = f.Args.Count > 1 ? A(1).Sql : "10", dec = f.Args.Count > 2 ? A(2).Sql : "0";
						return new Translated { Sql = "tsql_str(" + x.Sql + ", " + len + ", " + dec + ")", T = TType.VarChar(f.Args.Count > 1 && f.Args[1] is Lit ll && int.TryParse(ll.Text, out int lv) ? lv : 10) };
					}
				case "ASCII": case "UNICODE": Arity(1, 1); return new Translated { Sql = "unicode(" + AsText(A(0)).Sql + ")", T = TType.Int };
				// SQLite's char() builds a character for any code point, so CHAR(300) yields a
				// character here. SQL Server's CHAR returns NULL for values outside 0 to 255.
				case "CHAR": case "NCHAR": Arity(1, 1); return new Translated { Sql = "char(" + A(0).Sql + ")", T = TType.Make(n == "CHAR" ? "char" : "nchar", 1) };
				case "ISNUMERIC": Arity(1, 1); return new Translated { Sql = "tsql_isnumeric(" + A(0).Sql + ")", T = TType.Int };
				case "ISDATE": Arity(1, 1); return new Translated { Sql = "tsql_isdate(" + A(0).Sql + ")", T = TType.Int };
				// SYSDATETIME is typed datetime here, like GETDATE. SQL Server returns
				// datetime2(7) for SYSDATETIME.
				case "GETDATE": case "CURRENT_TIMESTAMP": case "SYSDATETIME": Arity(0, 0); return new Translated { Sql = "tsql_getdate()", T = TType.DateTime };
				// SYSUTCDATETIME is typed datetime here. SQL Server returns datetime2(7) for it.
				case "GETUTCDATE": case "SYSUTCDATETIME": Arity(0, 0); return new Translated { Sql = "tsql_getutcdate()", T = TType.DateTime };
				case "NEWID": Arity(0, 0); return new Translated { Sql = "tsql_newid()", T = TType.Guid };
				// RAND accepts any arguments here and ignores them, so a seed has no effect. SQL
				// Server reseeds its generator with the given seed.
				case "RAND": return new Translated { Sql = "tsql_rand()", T = TType.Float };
				// PI accepts arguments here without complaint and drops them. SQL Server's PI
				// takes no arguments and rejects any.
				case "PI": return new Translated { Sql = "3.14159265358979", T = TType.Float };
				case "DATEADD":
					{
						Arity(3, 3);
						string part = DatePartName(f.Args[0]);
						var num = AsNum(A(1), TType.Int); var d = AsDate(A(2));
						return new Translated { Sql = "tsql_dateadd('" + part + "', " + num.Sql + ", " + d.Sql + ")", T = TType.DateTime, IsAggregate = d.IsAggregate };
					}
				case "DATEDIFF":
					{
						Arity(3, 3);
						string part = DatePartName(f.Args[0]);
						var a = AsDate(A(1)); var b = AsDate(A(2));
						return new Translated { Sql = "tsql_datediff('" + part + "', " + a.Sql + ", " + b.Sql + ")", T = TType.Int, IsAggregate = a.IsAggregate || b.IsAggregate };
					}
				case "DATEPART":
				case "DATENAME":
					{
						Arity(2, 2);
						string part = DatePartName(f.Args[0]);
						var d = AsDate(A(1));
						return new Translated { Sql = "tsql_" + n.ToLowerInvariant() + "('" + part + "', " + d.Sql + ")", T = n == "DATEPART" ? TType.Int : TType.NVarChar(30), IsAggregate = d.IsAggregate };
					}
				case "YEAR": case "MONTH": case "DAY":
					{
						Arity(1, 1);
						var d = AsDate(A(0));
						return new Translated { Sql = "tsql_datepart('" + n.ToLowerInvariant() + "', " + d.Sql + ")", T = TType.Int, IsAggregate = d.IsAggregate };
					}
				case "ABS":
					{
						Arity(1, 1); var x = AsNum(A(0));
						return new Translated { Sql = "abs(" + x.Sql + ")", T = x.T, IsAggregate = x.IsAggregate };
					}
				case "ROUND":
					{
						Arity(2, 3); var x = AsNum(A(0));
						return new Translated { Sql = "tsql_round(" + x.Sql + ", " + A(1).Sql + ", " + (f.Args.Count > 2 ? A(2).Sql : "0") + ")", T = x.T, IsAggregate = x.IsAggregate };
					}
				case "FLOOR":
				case "CEILING":
					{
						Arity(1, 1); var x = AsNum(A(0));
						var t = x.T.Class == TClass.Decimal && x.T.Name != "money" ? TType.Decimal(x.T.Prec, 0) : x.T;
						return new Translated { Sql = "tsql_" + n.ToLowerInvariant() + "(" + x.Sql + ")", T = t, IsAggregate = x.IsAggregate };
					}
				case "SIGN": { Arity(1, 1); var x = AsNum(A(0)); return new Translated { Sql = "tsql_sign(" + x.Sql + ")", T = x.T }; }
				// POWER with a decimal or money first argument is typed float here. SQL Server
				// keeps the decimal class of the first argument.
				case "POWER": { Arity(2, 2); var x = AsNum(A(0)); return new Translated { Sql = "tsql_power(" + x.Sql + ", " + A(1).Sql + ")", T = x.T.Class == TClass.Int ? TType.Int : TType.Float }; }
				case "SQRT": case "EXP": case "LOG": case "LOG10":
					Arity(1, 1); return new Translated { Sql = "tsql_" + n.ToLowerInvariant() + "(" + AsNum(A(0)).Sql + ")", T = TType.Float };
				case "SQUARE": { Arity(1, 1); var x = AsNum(A(0)); return new Translated { Sql = "(" + x.Sql + " * " + x.Sql + ")", T = TType.Float }; }
				// SCOPE_IDENTITY reads the same parameter as @@IDENTITY here. In SQL Server it is
				// limited to the current scope, so it leaves out identity values made by triggers.
				case "SCOPE_IDENTITY": Arity(0, 0); return TrSysVar("IDENTITY");
				case "IDENT_CURRENT":
					{
						Arity(1, 1);
						// IDENT_CURRENT accepts only a string literal here and raises error 50000
						// for anything else. SQL Server accepts any string expression.
						if (!(f.Args[0] is Lit tl && tl.Kind == LitKind.Str)) throw Err(50000, "IDENT_CURRENT needs a table name literal here.");
						var ti = host.FindTable(tl.Text);
						if (ti == null) return new Translated { Sql = "NULL", T = TType.Decimal(38, 0) };
						return new Translated { Sql = "(SELECT seq FROM " + (ti.Temp ? "temp." : "") + "sqlite_sequence WHERE name = " + Sql.Str(ti.Name) + ")", T = TType.Decimal(38, 0) };
					}
				case "OBJECT_ID":
					{
						Arity(1, 2);
						// OBJECT_ID accepts only a string literal here. SQL Server takes any
						// character expression, such as a variable.
						if (!(f.Args[0] is Lit ol && ol.Kind == LitKind.Str)) throw Err(50000, "OBJECT_ID needs a name literal here.");
						string name = ol.Text;
						int dot = name.LastIndexOf('.'); if (dot >= 0) name = name.Substring(dot + 1);
						name = name.Trim('[', ']');
						if (name.StartsWith("tempdb..", StringComparison.OrdinalIgnoreCase)) name = name.Substring(8);
						// The optional second argument, the object type, passes the arity check
						// but is never used. Only the last dotted part of the name is looked up.
						// SQL Server resolves schema-qualified names and filters by the given
						// type.
						bool exists = host.FindTable(name) != null || host is Session se && se.ProcExists(name);
						// The returned id is derived from the string hash of the upper-cased name,
						// not a stored object id. .NET randomizes string hashes per process, so
						// the same object gets another id after a restart. SQL Server keeps a
						// fixed object_id per object.
						return new Translated { Sql = exists ? (Math.Abs(name.ToUpperInvariant().GetHashCode()) % 1000000000 + 1).ToString() : "NULL", T = TType.Int };
					}
				case "COL_LENGTH":
					{
						Arity(2, 2);
						// COL_LENGTH accepts only literals for both arguments here. SQL Server
						// accepts any expressions for the table and column names.
						if (!(f.Args[0] is Lit a0 && f.Args[1] is Lit a1)) throw Err(50000, "COL_LENGTH needs literals here.");
						var ti = host.FindTable(a0.Text); var c = ti?.Find(a1.Text);
						if (c == null) return new Translated { Sql = "NULL", T = TType.SmallInt };
						// Any string column with a negative size yields 16. SQL Server gives 16
						// for text and ntext but -1 for varchar(max) and nvarchar(max).
						int len = c.Type.IsString ? (c.Type.Size < 0 ? 16 : c.Type.Size * (c.Type.IsUnicode ? 2 : 1)) : c.Type.ToColumnInfo("").Size;
						return new Translated { Sql = len.ToString(), T = TType.SmallInt };
					}
				// DB_NAME always gives one fixed name and ignores any database id argument, with
				// no arity check. SQL Server returns the name of the current database or of the
				// database with the given id.
				case "DB_NAME": return new Translated { Sql = "'brametra'", T = TType.NVarChar(128) };
				// These all give the fixed name dbo whoever is connected, and any argument is
				// ignored. SQL Server returns the session's real database user, and USER_NAME maps
				// a passed user id to its name.
				case "USER_NAME": case "CURRENT_USER": case "USER": case "SESSION_USER": return new Translated { Sql = "'dbo'", T = TType.NVarChar(128) };
				// These give the fixed login sa for every session. SQL Server returns the login
				// name of the current session.
				case "SUSER_SNAME": case "SUSER_NAME": case "SYSTEM_USER": return new Translated { Sql = "'sa'", T = TType.NVarChar(128) };
				// HOST_NAME and APP_NAME both give the same fixed text. SQL Server reports the
				// client's workstation name and the application name the client sent at login.
				case "HOST_NAME": case "APP_NAME": return new Translated { Sql = "'localhost'", T = TType.NVarChar(128) };
				case "ERROR_MESSAGE": return new Translated { Sql = VarParamSys("ERROR_MESSAGE"), T = TType.NVarChar(4000) };
				case "ERROR_NUMBER": case "ERROR_SEVERITY": case "ERROR_STATE": case "ERROR_LINE":
					return new Translated { Sql = VarParamSys(n), T = TType.Int };
				case "ERROR_PROCEDURE": return new Translated { Sql = VarParamSys(n), T = TType.NVarChar(128) };
			}
			if (n.StartsWith("$QUANT_", StringComparison.Ordinal))
			{
				var x = Tr(f.Args[0], s);
				var sq = (SubqueryExpr)f.Args[1];
				var cols = new List<OutCol>();
				string sub = TrQuery(sq.Sub, s, true, false, cols);
				string rest = n.Substring(7);
				bool all = rest.StartsWith("ALL", StringComparison.Ordinal);
				string op = rest.Substring(all ? 3 : rest.StartsWith("SOME", StringComparison.Ordinal) ? 4 : 3);
				if (op == "!=") op = "<>";
				string coll = x.T.IsString ? " COLLATE TSQL" : "";
				string sql = all
					? "(NOT EXISTS (SELECT 1 FROM (" + sub + ") AS \"_q\" WHERE NOT (" + x.Sql + " " + op + " \"_q\".\"_c1\"" + coll + ")))"
					: "(EXISTS (SELECT 1 FROM (" + sub + ") AS \"_q\" WHERE " + x.Sql + " " + op + " \"_q\".\"_c1\"" + coll + "))";
				return new Translated { Sql = sql, T = TType.Bit };
			}
			throw Err(195, "'" + f.Name + "' is not a recognized built-in function name.");
		}

		string VarParamSys(string name)
		{
			if (!varIndex.TryGetValue("@@" + name, out int i))
			{
				prms.Add(new ParamRef { SysVar = name });
				i = prms.Count;
				varIndex["@@" + name] = i;
			}
			return "?" + i;
		}

		static TType StrResult(TType src, int size)
		{
			if (src.Class != TClass.String) return TType.NVarChar(size > 0 ? size : 4000);
			if (src.IsLob) return TType.Make(src.IsUnicode ? "nvarchar" : "varchar", src.IsUnicode ? 4000 : 8000);
			return TType.Make(src.IsUnicode ? "nvarchar" : "varchar", size == 0 ? 1 : size);
		}
	}
}
