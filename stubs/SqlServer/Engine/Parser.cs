// Stands in for SQL Server: a recursive-descent parser for the T-SQL the program and db/ send.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SqlServerStandIn
{
	public sealed class Parser
	{
		/// <summary>
		/// SQL Server reserves more words than this set, among them KEY, VIEW, INDEX, TRIGGER,
		/// FUNCTION and IDENTITY, so those pass here as plain identifiers; GO is not a reserved
		/// word in SQL Server, where it is only a client batch separator, but here it is rejected
		/// as an identifier.
		/// </summary>
		static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"ADD","ALL","ALTER","AND","ANY","AS","ASC","BEGIN","BETWEEN","BREAK","BY","CASE","CHECK","CLOSE","CLUSTERED","COLLATE",
			"COMMIT","COMPUTE","CONSTRAINT","CONTINUE","CONVERT","CREATE","CROSS","CURSOR","DEALLOCATE","DECLARE","DEFAULT",
			"DELETE","DESC","DISTINCT","DROP","ELSE","END","ESCAPE","EXCEPT","EXEC","EXECUTE","EXISTS","FETCH","FOR","FOREIGN","FROM",
			"FULL","GOTO","GROUP","HAVING","IF","IN","INNER","INSERT","INTERSECT","INTO","IS","JOIN","LEFT","LIKE","NOT",
			"NULL","ON","OPEN","OPTION","OR","ORDER","OUTER","PRIMARY","PRINT","PROC","PROCEDURE","RAISERROR","REFERENCES","RETURN",
			"RIGHT","ROLLBACK","SAVE","SELECT","SET","TABLE","THEN","TOP","TRAN","TRANSACTION","TRUNCATE","UNION","UNIQUE","UPDATE",
			"USE","VALUES","WHEN","WHERE","WHILE","WITH","GO"
		};

		readonly List<Token> t;
		readonly string src;
		int p;

		Parser(string sql) { src = sql; t = Lexer.Tokenize(sql); }

		public static List<Stmt> ParseBatch(string sql)
		{
			var ps = new Parser(sql);
			var list = new List<Stmt>();
			bool first = true;
			while (ps.Cur.Kind != Tk.Eof)
			{
				if (ps.Cur.IsOp(";")) { ps.p++; continue; }
				// a batch may start with a bare procedure name: "proc @a=1"
				if (first && ps.Cur.Kind is Tk.Ident or Tk.QuotedIdent && !ps.IsReserved(ps.Cur) && !ps.Peek(1).IsOp("=") && !ps.Peek(1).IsOp(":"))
					list.Add(ps.ParseExecBody(new ExecStmt { Line = ps.Cur.Line }));
				else
					list.Add(ps.ParseStatement());
				first = false;
			}
			return list;
		}

		public static Expr ParseExpression(string sql)
		{
			var ps = new Parser(sql);
			var e = ps.ParseExpr();
			if (ps.Cur.Kind != Tk.Eof) throw ps.Syntax();
			return e;
		}

		public static TypeRef ParseTypeText(string sql) { var ps = new Parser(sql); return ps.ParseType(); }

		/// <summary>Parameter declaration list of sp_executesql: "@a int, @b nvarchar(10) OUTPUT".</summary>
		public static List<ProcParam> ParseParamList(string sql)
		{
			var ps = new Parser(sql);
			var list = new List<ProcParam>();
			while (ps.Cur.Kind == Tk.Var)
			{
				list.Add(ps.ParseProcParam());
				if (!ps.AcceptOp(",")) break;
			}
			if (ps.Cur.Kind != Tk.Eof) throw ps.Syntax();
			return list;
		}

		// ---------------- helpers ----------------
		Token Cur => t[p];
		Token Peek(int k) => t[Math.Min(p + k, t.Count - 1)];
		bool IsKw(string w) => Cur.Is(w);
		bool Accept(string w) { if (Cur.Is(w)) { p++; return true; } return false; }
		void Expect(string w) { if (!Accept(w)) throw Syntax(); }
		bool AcceptOp(string op) { if (Cur.IsOp(op)) { p++; return true; } return false; }
		void ExpectOp(string op) { if (!AcceptOp(op)) throw Syntax(); }
		bool IsReserved(Token tk) => tk.Kind == Tk.Ident && Reserved.Contains(tk.Text);
		public EngineError Syntax()
		{
			var tk = Cur;
			var e = tk.Kind == Tk.Eof
				? new EngineError("Incorrect syntax near '" + (p > 0 ? t[p - 1].Text : "") + "'.", 102, 15)
				: new EngineError("Incorrect syntax near '" + tk.Text + "'.", 102, 15);
			e.Line = tk.Line;
			return e;
		}

		string ParseIdent()
		{
			if (Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.Ident && !IsReserved(Cur)) return t[p++].Text;
			throw Syntax();
		}
		// identifiers where keywords are fine (after a dot, type names, option names)
		string ParseAnyIdent()
		{
			if (Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.Ident) return t[p++].Text;
			throw Syntax();
		}

		TableName ParseTableName()
		{
			var tn = new TableName();
			if (Cur.Kind == Tk.Var) { tn.Parts.Add(t[p++].Text); return tn; } // table variable
			tn.Parts.Add(ParseIdent());
			while (Cur.IsOp("."))
			{
				p++;
				if (Cur.IsOp(".")) { tn.Parts.Add(""); continue; } // db..table
				tn.Parts.Add(ParseAnyIdent());
			}
			tn.Parts.RemoveAll(s => s.Length == 0);
			return tn;
		}

		string ParseObjectName() => ParseTableName().Name;

		// ---------------- statements ----------------
		Stmt ParseStatement()
		{
			var tk = Cur;
			int line = tk.Line;
			Stmt s = ParseStatementInner();
			s.Line = line;
			while (Cur.IsOp(";")) p++;
			return s;
		}

		Stmt ParseStatementInner()
		{
			var tk = Cur;
			if (tk.IsOp("(") || tk.Is("SELECT")) return new SelectStmt { Q = ParseQuery() };
			if (tk.Kind != Tk.Ident) throw Syntax();
			switch (tk.Text.ToUpperInvariant())
			{
				case "INSERT": return ParseInsert();
				case "UPDATE": return ParseUpdate();
				case "DELETE": return ParseDelete();
				case "CREATE": p++; return ParseCreate(false);
				case "ALTER": p++; return ParseAlter();
				case "DROP": return ParseDrop();
				case "TRUNCATE": p++; Expect("TABLE"); return new TruncateStmt { Table = ParseTableName() };
				case "DECLARE": return ParseDeclare();
				case "SET": return ParseSet();
				case "IF":
				{
					p++;
					var st = new IfStmt { Cond = ParseExpr() };
					st.Then = ParseStatement();
					if (Accept("ELSE")) st.Else = ParseStatement();
					return st;
				}
				case "WHILE":
				{
					p++;
					var st = new WhileStmt { Cond = ParseExpr() };
					st.Body = ParseStatement();
					return st;
				}
				case "BEGIN": return ParseBegin();
				case "RETURN":
				{
					p++;
					var st = new ReturnStmt();
					if (Cur.Kind != Tk.Eof && !Cur.IsOp(";") && !IsReserved(Cur) || Cur.Is("NULL") || Cur.Is("CASE") || Cur.Is("CONVERT") || Cur.Is("LEFT") && Peek(1).IsOp("(") || Cur.Is("RIGHT") && Peek(1).IsOp("("))
						st.E = ParseExpr();
					return st;
				}
				case "BREAK": p++; return new BreakStmt();
				case "CONTINUE": p++; return new ContinueStmt();
				case "RAISERROR": return ParseRaiserror();
				case "PRINT": p++; return new PrintStmt { E = ParseExpr() };
				case "EXEC":
				case "EXECUTE": p++; return ParseExecBody(new ExecStmt());
				case "COMMIT":
				case "ROLLBACK":
				{
					p++;
					string kind = tk.Text.ToUpperInvariant();
					string name = null;
					if (Accept("TRAN") || Accept("TRANSACTION") || Accept("WORK"))
					{
						if (Cur.Kind == Tk.Var || Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.Ident && !IsReserved(Cur)) name = t[p++].Text;
					}
					return new TranStmt { Kind = kind, Name = name };
				}
				case "SAVE":
					p++; if (!Accept("TRAN")) Expect("TRANSACTION");
					return new TranStmt { Kind = "SAVE", Name = t[p++].Text };
				case "OPEN":
				case "CLOSE":
				case "DEALLOCATE":
				{
					p++;
					Accept("GLOBAL");
					return new CursorStmt { Kind = tk.Text.ToUpperInvariant(), Name = Cur.Kind == Tk.Var ? t[p++].Text : ParseIdent() };
				}
				case "FETCH":
				{
					p++;
					var st = new CursorStmt { Kind = "FETCH" };
					if (Cur.Is("NEXT") || Cur.Is("PRIOR") || Cur.Is("FIRST") || Cur.Is("LAST")) st.Direction = t[p++].Text.ToUpperInvariant();
					Accept("FROM");
					Accept("GLOBAL");
					st.Name = ParseIdent();
					if (Accept("INTO"))
					{
						do { if (Cur.Kind != Tk.Var) throw Syntax(); st.Into.Add(t[p++].Text); } while (AcceptOp(","));
					}
					return st;
				}
				// The database name is read and dropped, so the statement names no target, whereas
				// SQL Server switches the session to that database.
				case "USE": p++; ParseAnyIdent(); return new NoopStmt { What = "USE" };
				case "GRANT":
				case "DENY":
				case "REVOKE":
					// permissions have no meaning here: skip to the end of the statement
					while (Cur.Kind != Tk.Eof && !Cur.IsOp(";") && !(Cur.Is("GO"))) { p++; if (Cur.Is("TO")) { p++; ParseAnyIdent(); while (AcceptOp(",")) ParseAnyIdent(); break; } }
					return new NoopStmt { What = "GRANT" };
				case "CHECKPOINT": p++; return new NoopStmt { What = "CHECKPOINT" };
			}
			throw Syntax();
		}

		Stmt ParseBegin()
		{
			p++; // BEGIN
			if (Accept("TRAN") || Accept("TRANSACTION"))
			{
				// The transaction name is consumed but not kept in the statement, unlike the
				// COMMIT and ROLLBACK names above; SQL Server keeps it and rejects a later
				// ROLLBACK TRAN whose name matches neither it nor a savepoint.
				if (Cur.Kind == Tk.Var || Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.Ident && !IsReserved(Cur)) p++;
				return new TranStmt { Kind = "BEGIN" };
			}
			// DISTRIBUTED gives an ordinary BEGIN here, whereas SQL Server starts a distributed
			// transaction coordinated across servers.
			if (Accept("DISTRIBUTED")) { if (!Accept("TRAN")) Expect("TRANSACTION"); return new TranStmt { Kind = "BEGIN" }; }
			if (Accept("TRY"))
			{
				var tc = new TryCatchStmt { Try = new BlockStmt(), Catch = new BlockStmt() };
				while (!(IsKw("END") && Peek(1).Is("TRY"))) { if (Cur.Kind == Tk.Eof) throw Syntax(); tc.Try.Body.Add(ParseStatement()); }
				p += 2;
				while (AcceptOp(";")) { }
				Expect("BEGIN"); Expect("CATCH");
				while (!(IsKw("END") && Peek(1).Is("CATCH"))) { if (Cur.Kind == Tk.Eof) throw Syntax(); tc.Catch.Body.Add(ParseStatement()); }
				p += 2;
				return tc;
			}
			var b = new BlockStmt();
			while (!IsKw("END"))
			{
				if (Cur.Kind == Tk.Eof) throw Syntax();
				b.Body.Add(ParseStatement());
			}
			p++;
			return b;
		}

		Stmt ParseRaiserror()
		{
			p++;
			var st = new RaiserrorStmt();
			if (AcceptOp("("))
			{
				st.Args.Add(ParseExpr());
				while (AcceptOp(",")) st.Args.Add(ParseExpr());
				ExpectOp(")");
			}
			else
			{
				// old form: RAISERROR number 'text'
				var num = ParseExpr();
				var msg = ParseExpr();
				// The error number of the old form is parsed and discarded, so the arguments are
				// just text, severity 16 and state 1; SQL Server raised this form with the given
				// number as the message number.
				st.Args.Add(msg); st.Args.Add(new Lit { Kind = LitKind.Int, Text = "16" }); st.Args.Add(new Lit { Kind = LitKind.Int, Text = "1" });
			}
			// Options such as LOG, NOWAIT and SETERROR are read and dropped, so none of their
			// effects reach the statement, unlike SQL Server.
			if (Accept("WITH")) { do ParseAnyIdent(); while (AcceptOp(",")); }
			return st;
		}

		ExecStmt ParseExecBody(ExecStmt st)
		{
			if (Cur.IsOp("("))
			{
				p++;
				st.Dynamic = new List<Expr> { ParseExpr() };
				while (AcceptOp(",")) st.Dynamic.Add(ParseExpr());
				ExpectOp(")");
				return st;
			}
			if (Cur.Kind == Tk.Var && Peek(1).IsOp("="))
			{
				st.ReturnVar = t[p].Text; p += 2;
			}
			if (Cur.Kind == Tk.Var) st.ProcVar = t[p++].Text;
			else
			{
				var tn = ParseTableName();
				st.Proc = tn.Name;
				if (Cur.IsOp(";") && Peek(1).Kind == Tk.Number) p += 2; // proc;1
			}
			if (!StartsArg()) return st;
			do
			{
				var a = new ExecArg();
				if (Cur.Kind == Tk.Var && Peek(1).IsOp("=")) { a.Name = t[p].Text; p += 2; }
				if (Cur.Is("DEFAULT")) { p++; a.E = new Lit { Kind = LitKind.Default }; }
				else if (Cur.Kind == Tk.Ident && !IsReserved(Cur) && !Peek(1).IsOp("(") && !Peek(1).IsOp(".")) { a.E = new Lit { Kind = LitKind.Str, Text = t[p++].Text }; }
				else a.E = ParseExpr();
				if (Accept("OUTPUT") || Accept("OUT")) a.Output = true;
				st.Args.Add(a);
			} while (AcceptOp(","));
			if (Accept("WITH")) Accept("RECOMPILE");
			return st;
		}

		bool StartsArg()
		{
			var c = Cur;
			if (c.Kind == Tk.Var || c.Kind == Tk.SysVar || c.Kind == Tk.Number || c.Kind == Tk.String || c.Kind == Tk.Binary) return true;
			if (c.IsOp("-") || c.IsOp("+")) return true;
			if (c.Is("NULL") || c.Is("DEFAULT")) return true;
			return false;
		}

		Stmt ParseCreate(bool alter)
		{
			if (Accept("TABLE")) return ParseCreateTable();
			if (Accept("VIEW"))
			{
				var v = new CreateViewStmt { Name = ParseTableName(), Alter = alter };
				if (AcceptOp("(")) { v.ColumnNames = new List<string>(); do v.ColumnNames.Add(ParseIdent()); while (AcceptOp(",")); ExpectOp(")"); }
				// View options such as SCHEMABINDING are dropped, whereas SQL Server enforces
				// them, for example by blocking changes to bound tables.
				if (Accept("WITH")) { do ParseAnyIdent(); while (AcceptOp(",")); }
				Expect("AS");
				int start = Cur.Pos;
				v.Q = ParseQuery();
				v.Text = src.Substring(start, t[p - 1].End - start);
				// CHECK OPTION is accepted but not recorded on the statement; SQL Server rejects
				// writes through such a view when the changed rows would fall outside its WHERE.
				if (Accept("WITH")) { Expect("CHECK"); Expect("OPTION"); }
				return v;
			}
			if (Accept("PROC") || Accept("PROCEDURE"))
			{
				var pr = new CreateProcStmt { Name = ParseObjectName(), Text = src, Alter = alter };
				if (Cur.IsOp(";") && Peek(1).Kind == Tk.Number) p += 2;
				bool paren = AcceptOp("(");
				while (Cur.Kind == Tk.Var)
				{
					pr.Params.Add(ParseProcParam());
					if (!AcceptOp(",")) break;
				}
				if (paren) ExpectOp(")");
				if (Accept("WITH")) { do ParseAnyIdent(); while (AcceptOp(",")); }
				Accept("FOR"); // FOR REPLICATION
				if (Cur.Is("REPLICATION")) p++;
				Expect("AS");
				while (Cur.Kind != Tk.Eof)
				{
					if (Cur.IsOp(";")) { p++; continue; }
					pr.Body.Add(ParseStatement());
				}
				return pr;
			}
			bool unique = Accept("UNIQUE");
			Accept("CLUSTERED"); Accept("NONCLUSTERED");
			if (Accept("INDEX"))
			{
				var ci = new CreateIndexStmt { Unique = unique, Name = ParseIdent() };
				Expect("ON");
				ci.Table = ParseTableName();
				ExpectOp("(");
				do { ci.Columns.Add(ParseIdent()); if (!Accept("ASC")) Accept("DESC"); } while (AcceptOp(","));
				ExpectOp(")");
				SkipStorageOptions();
				return ci;
			}
			throw Syntax();
		}

		void SkipStorageOptions()
		{
			while (true)
			{
				if (Accept("WITH"))
				{
					if (AcceptOp("(")) { int d = 1; while (d > 0 && Cur.Kind != Tk.Eof) { if (Cur.IsOp("(")) d++; else if (Cur.IsOp(")")) d--; p++; } }
					else { ParseAnyIdent(); while (AcceptOp(",")) ParseAnyIdent(); }
					continue;
				}
				if (Cur.Is("ON") && (Peek(1).Kind == Tk.QuotedIdent || Peek(1).Is("PRIMARY"))) { p += 2; continue; }
				if (Cur.Is("TEXTIMAGE_ON")) { p += 2; continue; }
				break;
			}
		}

		ProcParam ParseProcParam()
		{
			var pp = new ProcParam { Name = t[p++].Text };
			Accept("AS");
			pp.Type = ParseType();
			Accept("VARYING");
			if (AcceptOp("=")) pp.Default = ParseExpr();
			if (Accept("OUTPUT") || Accept("OUT")) pp.Output = true;
			if (Accept("READONLY")) { }
			return pp;
		}

		public TypeRef ParseType()
		{
			var parts = ParseTableName();
			var tr = new TypeRef { Name = parts.Name.ToLowerInvariant() };
			if (tr.Name == "double" && Cur.Is("PRECISION")) { p++; tr.Name = "float"; }
			if ((tr.Name == "char" || tr.Name == "character" || tr.Name == "nchar" || tr.Name == "national") && Cur.Is("VARYING")) { p++; tr.Name = tr.Name == "nchar" ? "nvarchar" : "varchar"; }
			if (AcceptOp("("))
			{
				if (Accept("MAX")) tr.Size = -1;
				else
				{
					int a = int.Parse(t[p++].Text, CultureInfo.InvariantCulture);
					if (AcceptOp(",")) { tr.Prec = a; tr.Scale = int.Parse(t[p++].Text, CultureInfo.InvariantCulture); }
					else if (tr.Name == "decimal" || tr.Name == "numeric" || tr.Name == "dec") { tr.Prec = a; tr.Scale = 0; }
					else if (tr.Name == "float") tr.Prec = a;
					else tr.Size = a;
				}
				ExpectOp(")");
			}
			if (tr.Name == "dec") tr.Name = "decimal";
			if (tr.Name == "integer") tr.Name = "int";
			if (tr.Name == "character") tr.Name = "char";
			return tr;
		}

		Stmt ParseCreateTable()
		{
			var ct = new CreateTableStmt { Name = ParseTableName() };
			ExpectOp("(");
			while (true)
			{
				if (Cur.Is("CONSTRAINT") || Cur.Is("PRIMARY") || Cur.Is("UNIQUE") || Cur.Is("FOREIGN") || Cur.Is("CHECK"))
				{
					var c = ParseTableConstraint();
					if (c != null) ct.Constraints.Add(c);
				}
				else ct.Columns.Add(ParseColumnDef());
				if (AcceptOp(",")) { if (Cur.IsOp(")")) break; continue; }
				break;
			}
			ExpectOp(")");
			SkipStorageOptions();
			return ct;
		}

		TableConstraint ParseTableConstraint()
		{
			string name = null;
			if (Accept("CONSTRAINT")) name = ParseIdent();
			if (Accept("PRIMARY"))
			{
				Expect("KEY");
				Accept("CLUSTERED"); Accept("NONCLUSTERED");
				var c = new TableConstraint { Name = name, Kind = "PRIMARY KEY" };
				ExpectOp("(");
				do { c.Columns.Add(ParseIdent()); if (!Accept("ASC")) Accept("DESC"); } while (AcceptOp(","));
				ExpectOp(")");
				SkipStorageOptions();
				return c;
			}
			if (Accept("UNIQUE"))
			{
				Accept("CLUSTERED"); Accept("NONCLUSTERED");
				var c = new TableConstraint { Name = name, Kind = "UNIQUE" };
				ExpectOp("(");
				do { c.Columns.Add(ParseIdent()); if (!Accept("ASC")) Accept("DESC"); } while (AcceptOp(","));
				ExpectOp(")");
				SkipStorageOptions();
				return c;
			}
			if (Accept("FOREIGN"))
			{
				// Foreign keys are parsed only to be skipped and yield no constraint, whereas SQL
				// Server checks them on insert, update and delete.
				Expect("KEY"); SkipParens(); Expect("REFERENCES"); ParseTableName(); if (Cur.IsOp("(")) SkipParens();
				SkipReferentialActions();
				return null;
			}
			// Table CHECK constraints are skipped and yield nothing, whereas SQL Server rejects
			// rows for which the condition is false.
			if (Accept("CHECK")) { SkipParens(); return null; }
			if (Accept("DEFAULT"))
			{
				// only in ALTER TABLE ADD: DEFAULT expr FOR column
				int s = Cur.Pos; var e = ParseExpr(); string text = src.Substring(s, t[p - 1].End - s);
				Expect("FOR");
				return new TableConstraint { Name = name, Kind = "DEFAULT", Columns = { ParseIdent() }, DefaultExpr = e, DefaultText = text };
			}
			throw Syntax();
		}

		void SkipReferentialActions()
		{
			while (Cur.Is("ON") && (Peek(1).Is("DELETE") || Peek(1).Is("UPDATE")))
			{
				p += 2;
				if (Accept("NO")) Expect("ACTION"); else if (Accept("SET")) { if (!Accept("NULL")) Expect("DEFAULT"); } else ParseAnyIdent();
			}
			if (Accept("NOT")) { Expect("FOR"); ParseAnyIdent(); }
		}

		void SkipParens()
		{
			ExpectOp("(");
			int d = 1;
			while (d > 0)
			{
				if (Cur.Kind == Tk.Eof) throw Syntax();
				if (Cur.IsOp("(")) d++; else if (Cur.IsOp(")")) d--;
				p++;
			}
		}

		ColumnDef ParseColumnDef()
		{
			var cd = new ColumnDef { Name = ParseIdent() };
			// A computed column is typed sql_variant here, whereas SQL Server derives its type
			// from the expression.
			if (Accept("AS")) { cd.Computed = ParseExpr(); cd.Type = new TypeRef { Name = "sql_variant" }; return cd; }
			cd.Type = ParseType();
			while (true)
			{
				// The collation name is dropped, so the column keeps no collation, unlike SQL
				// Server, where it governs comparison and sorting.
				if (Accept("COLLATE")) { ParseAnyIdent(); continue; }
				if (Accept("IDENTITY"))
				{
					cd.Identity = true;
					if (AcceptOp("("))
					{
						cd.Seed = long.Parse(ParseSignedNumber(), CultureInfo.InvariantCulture);
						ExpectOp(",");
						cd.Increment = long.Parse(ParseSignedNumber(), CultureInfo.InvariantCulture);
						ExpectOp(")");
					}
					continue;
				}
				if (Cur.Is("NOT") && Peek(1).Is("NULL")) { p += 2; cd.Nullable = false; continue; }
				if (Cur.Is("NOT") && Peek(1).Is("FOR")) { p += 3; continue; }
				if (Accept("NULL")) { cd.Nullable = true; continue; }
				if (Accept("CONSTRAINT")) { ParseIdent(); continue; }
				if (Accept("DEFAULT"))
				{
					int s = Cur.Pos;
					cd.Default = ParseAdditive(); // a constant expression; stops before the next column keyword
					cd.DefaultText = src.Substring(s, t[p - 1].End - s);
					continue;
				}
				if (Accept("PRIMARY")) { Expect("KEY"); Accept("CLUSTERED"); Accept("NONCLUSTERED"); cd.PrimaryKey = true; continue; }
				if (Accept("UNIQUE")) { Accept("CLUSTERED"); Accept("NONCLUSTERED"); cd.Unique = true; continue; }
				if (Accept("ROWGUIDCOL")) continue;
				// Column REFERENCES, FOREIGN KEY and CHECK clauses are parsed and thrown away, so
				// none of them is enforced, unlike SQL Server.
				if (Accept("REFERENCES")) { ParseTableName(); if (Cur.IsOp("(")) SkipParens(); SkipReferentialActions(); continue; }
				if (Accept("FOREIGN")) { Expect("KEY"); Expect("REFERENCES"); ParseTableName(); if (Cur.IsOp("(")) SkipParens(); SkipReferentialActions(); continue; }
				if (Accept("CHECK")) { SkipParens(); continue; }
				break;
			}
			return cd;
		}

		string ParseSignedNumber()
		{
			string sign = AcceptOp("-") ? "-" : "";
			if (Cur.Kind != Tk.Number) throw Syntax();
			return sign + t[p++].Text;
		}

		Stmt ParseAlter()
		{
			if (Cur.Is("PROC") || Cur.Is("PROCEDURE") || Cur.Is("VIEW")) return ParseCreate(true);
			Expect("TABLE");
			var at = new AlterTableStmt { Name = ParseTableName() };
			if (Accept("WITH")) { if (!Accept("NOCHECK")) Accept("CHECK"); }
			if (Accept("ADD"))
			{
				do
				{
					if (Cur.Is("CONSTRAINT") || Cur.Is("PRIMARY") || Cur.Is("UNIQUE") || Cur.Is("FOREIGN") || Cur.Is("CHECK") || Cur.Is("DEFAULT"))
					{
						var c = ParseTableConstraint();
						if (c != null && c.Kind == "DEFAULT") at.AddDefaults.Add((c.Columns[0], c.DefaultExpr, c.DefaultText));
						else if (c != null) at.AddConstraints.Add(c);
					}
					else at.AddColumns.Add(ParseColumnDef());
				} while (AcceptOp(","));
				return at;
			}
			// The statement comes back with nothing changed, whereas SQL Server turns off or turns
			// back on checking of the named constraints.
			if (Accept("NOCHECK") || Accept("CHECK")) { Expect("CONSTRAINT"); if (!Accept("ALL")) ParseAnyIdent(); return at; }
			if (Accept("DROP"))
			{
				// The constraint name is read, but the statement records no drop, whereas SQL
				// Server removes the named constraint.
				if (Accept("CONSTRAINT")) { ParseIdent(); return at; }
				Accept("COLUMN");
				do at.DropColumns.Add(ParseIdent()); while (AcceptOp(","));
				return at;
			}
			if (Accept("ALTER"))
			{
				Expect("COLUMN");
				at.AlterColumn = new ColumnDef { Name = ParseIdent(), Type = ParseType() };
				if (Accept("COLLATE")) ParseAnyIdent();
				if (Cur.Is("NOT") && Peek(1).Is("NULL")) { p += 2; at.AlterColumn.Nullable = false; }
				else if (Accept("NULL")) at.AlterColumn.Nullable = true;
				return at;
			}
			throw Syntax();
		}

		Stmt ParseDrop()
		{
			p++;
			var d = new DropStmt();
			if (Accept("TABLE")) d.Kind = "TABLE";
			else if (Accept("VIEW")) d.Kind = "VIEW";
			else if (Accept("PROC") || Accept("PROCEDURE")) d.Kind = "PROCEDURE";
			else if (Accept("INDEX")) d.Kind = "INDEX";
			else if (Accept("TRIGGER")) d.Kind = "TRIGGER";
			else if (Accept("FUNCTION")) d.Kind = "FUNCTION";
			else throw Syntax();
			if (Cur.Is("IF") && Peek(1).Is("EXISTS")) { p += 2; d.IfExists = true; }
			do
			{
				var tn = ParseTableName();
				if (d.Kind == "INDEX" && Accept("ON")) { var tb = ParseTableName(); tn = new TableName { Parts = { tb.Name, tn.Name } }; }
				d.Names.Add(tn);
			} while (AcceptOp(","));
			return d;
		}

		Stmt ParseDeclare()
		{
			p++;
			// DECLARE cursor_name CURSOR ... FOR select
			if (Cur.Kind != Tk.Var)
			{
				var name = ParseIdent();
				Accept("INSENSITIVE"); Accept("SCROLL");
				Expect("CURSOR");
				while (!IsKw("FOR") && Cur.Kind == Tk.Ident) p++;
				Expect("FOR");
				var dc = new DeclareCursorStmt { Name = name, Q = ParseQuery() };
				if (Accept("FOR")) { if (Accept("READ")) Expect("ONLY"); else { Expect("UPDATE"); if (Accept("OF")) { do ParseIdent(); while (AcceptOp(",")); } } }
				return dc;
			}
			var st = new DeclareStmt();
			do
			{
				if (Cur.Kind != Tk.Var) throw Syntax();
				var v = new VarDecl { Name = t[p++].Text };
				Accept("AS");
				if (Accept("TABLE"))
				{
					v.TableColumns = new List<ColumnDef>();
					ExpectOp("(");
					while (true)
					{
						// PRIMARY KEY, UNIQUE and CHECK on a table variable are parsed and their
						// result is discarded; SQL Server enforces them on the variable's rows.
						if (Cur.Is("PRIMARY") || Cur.Is("UNIQUE") || Cur.Is("CONSTRAINT") || Cur.Is("CHECK")) ParseTableConstraint();
						else v.TableColumns.Add(ParseColumnDef());
						if (!AcceptOp(",")) break;
					}
					ExpectOp(")");
					v.Type = new TypeRef { Name = "table" };
				}
				else if (Accept("CURSOR")) v.Type = new TypeRef { Name = "cursor" };
				else
				{
					v.Type = ParseType();
					if (AcceptOp("=")) v.Init = ParseExpr();
				}
				st.Vars.Add(v);
			} while (AcceptOp(","));
			return st;
		}

		static readonly string[] CompoundOps = { "=", "+=", "-=", "*=", "/=", "%=", "&=", "|=", "^=" };

		Stmt ParseSet()
		{
			p++;
			if (Cur.Kind == Tk.Var)
			{
				var st = new SetVarStmt { Var = t[p++].Text };
				if (Cur.Kind != Tk.Op || Array.IndexOf(CompoundOps, Cur.Text) < 0) throw Syntax();
				st.Op = t[p++].Text;
				if (st.Op == "=" && Cur.Is("CURSOR")) throw Syntax();
				st.E = ParseExpr();
				return st;
			}
			var so = new SetOptionStmt();
			if (Accept("TRANSACTION"))
			{
				Expect("ISOLATION"); Expect("LEVEL");
				while (Cur.Kind == Tk.Ident && !Cur.Is("SET") && !Cur.Is("SELECT") && !Cur.Is("BEGIN") && !Cur.Is("INSERT") && !Cur.Is("UPDATE") && !Cur.Is("DELETE") && !Cur.Is("EXEC")) p++;
				so.Options.Add("TRANSACTION ISOLATION LEVEL");
				return so;
			}
			if (Accept("IDENTITY_INSERT"))
			{
				so.Options.Add("IDENTITY_INSERT");
				so.Table = ParseTableName();
				so.Value = ParseAnyIdent().ToUpperInvariant();
				return so;
			}
			do so.Options.Add(ParseAnyIdent().ToUpperInvariant()); while (AcceptOp(","));
			if (Cur.Kind == Tk.Ident && (Cur.Is("ON") || Cur.Is("OFF"))) so.Value = t[p++].Text.ToUpperInvariant();
			else if (Cur.Kind == Tk.Number || Cur.Kind == Tk.String || Cur.Kind == Tk.Var || Cur.Kind == Tk.Ident) so.Value = t[p++].Text;
			else throw Syntax();
			return so;
		}

		// ---------------- DML ----------------
		Stmt ParseInsert()
		{
			p++;
			var st = new InsertStmt();
			Accept("INTO");
			st.Table = ParseTableName();
			if (Accept("WITH")) SkipParens();
			if (Cur.IsOp("(") && !Peek(1).Is("SELECT"))
			{
				p++;
				st.Columns = new List<string>();
				do
				{
					var cn = ParseTableName(); // allow t.col
					st.Columns.Add(cn.Name);
				} while (AcceptOp(","));
				ExpectOp(")");
			}
			if (Accept("VALUES"))
			{
				st.Values = new List<List<Expr>>();
				do
				{
					ExpectOp("(");
					var row = new List<Expr>();
					do row.Add(ParseExpr()); while (AcceptOp(","));
					ExpectOp(")");
					st.Values.Add(row);
				} while (AcceptOp(","));
			}
			else if (Cur.Is("SELECT") || Cur.IsOp("(")) st.Source = ParseQuery();
			else if (Cur.Is("EXEC") || Cur.Is("EXECUTE")) { p++; st.Exec = ParseExecBody(new ExecStmt()); }
			else if (Accept("DEFAULT")) { Expect("VALUES"); st.DefaultValues = true; }
			else throw Syntax();
			return st;
		}

		Stmt ParseUpdate()
		{
			p++;
			var st = new UpdateStmt();
			if (Accept("TOP")) { ExpectOp("("); st.Top = ParseExpr(); ExpectOp(")"); }
			st.Target = ParseTableName();
			if (Accept("WITH")) SkipParens();
			Expect("SET");
			do
			{
				var sc = new SetClause();
				if (Cur.Kind == Tk.Var)
				{
					sc.Var = t[p++].Text;
					ExpectOp("=");
					// SET @v = col = expr
					if ((Cur.Kind == Tk.Ident || Cur.Kind == Tk.QuotedIdent) && Peek(1).IsOp("="))
					{
						sc.Column = new ColRef { Parts = { t[p].Text } }; p += 2;
					}
					sc.E = ParseExpr();
				}
				else
				{
					var tn = ParseTableName();
					sc.Column = new ColRef(); sc.Column.Parts.AddRange(tn.Parts);
					if (Cur.Kind != Tk.Op || Array.IndexOf(CompoundOps, Cur.Text) < 0) throw Syntax();
					sc.Op = t[p++].Text;
					sc.E = ParseExpr();
				}
				st.Sets.Add(sc);
			} while (AcceptOp(","));
			if (Accept("FROM")) st.From = ParseFromList();
			if (Accept("WHERE")) st.Where = ParseExpr();
			if (Accept("OPTION")) SkipParens();
			return st;
		}

		Stmt ParseDelete()
		{
			p++;
			var st = new DeleteStmt();
			if (Accept("TOP")) { ExpectOp("("); st.Top = ParseExpr(); ExpectOp(")"); }
			Accept("FROM");
			st.Target = ParseTableName();
			if (Accept("WITH")) SkipParens();
			// DELETE FROM t alias (not T-SQL, but harmless) is not accepted; FROM list follows
			if (Accept("FROM")) st.From = ParseFromList();
			if (Accept("WHERE")) st.Where = ParseExpr();
			if (Accept("OPTION")) SkipParens();
			return st;
		}

		// ---------------- queries ----------------
		public Query ParseQuery()
		{
			var q = new Query();
			q.Parts.Add(ParseQueryPart());
			while (true)
			{
				if (Accept("UNION")) q.Ops.Add(Accept("ALL") ? "UNION ALL" : "UNION");
				else if (Accept("EXCEPT")) q.Ops.Add("EXCEPT");
				else if (Accept("INTERSECT")) q.Ops.Add("INTERSECT");
				else break;
				q.Parts.Add(ParseQueryPart());
			}
			if (Cur.Is("ORDER") && Peek(1).Is("BY"))
			{
				p += 2;
				do
				{
					var oi = new OrderItem { E = ParseExpr() };
					if (Accept("DESC")) oi.Desc = true; else Accept("ASC");
					q.OrderBy.Add(oi);
				} while (AcceptOp(","));
			}
			if (Accept("OPTION")) SkipParens();
			return q;
		}

		SelectCore ParseQueryPart()
		{
			if (AcceptOp("("))
			{
				var inner = ParseQuery();
				ExpectOp(")");
				return new SelectCore { Nested = inner };
			}
			Expect("SELECT");
			var c = new SelectCore();
			if (Accept("DISTINCT")) c.Distinct = true; else Accept("ALL");
			if (Accept("TOP"))
			{
				if (AcceptOp("(")) { c.Top = ParseExpr(); ExpectOp(")"); }
				else if (Cur.Kind == Tk.Number || Cur.Kind == Tk.Var) c.Top = ParsePrimary();
				else throw Syntax();
				if (Accept("PERCENT")) c.TopPercent = true;
				// WITH TIES is dropped, whereas SQL Server also returns the rows that tie with the
				// last row on the ORDER BY values.
				if (Cur.Is("WITH") && Peek(1).Is("TIES")) p += 2;
			}
			do c.Items.Add(ParseSelectItem()); while (AcceptOp(","));
			if (Accept("INTO")) c.Into = ParseTableName().Name;
			if (Accept("FROM")) c.From = ParseFromList();
			if (Accept("WHERE")) c.Where = ParseExpr();
			if (Cur.Is("GROUP") && Peek(1).Is("BY"))
			{
				p += 2;
				// ALL is dropped, whereas SQL Server then also returns the groups whose rows all
				// fail the WHERE clause.
				Accept("ALL");
				do c.GroupBy.Add(ParseExpr()); while (AcceptOp(","));
			}
			if (Accept("HAVING")) c.Having = ParseExpr();
			return c;
		}

		SelectItem ParseSelectItem()
		{
			if (Cur.IsOp("*")) { p++; return new SelectItem { E = new StarRef() }; }
			if (Cur.Kind == Tk.Var && Cur.Kind != Tk.SysVar && Peek(1).Kind == Tk.Op && Array.IndexOf(CompoundOps, Peek(1).Text) >= 0)
			{
				var name = t[p].Text; var op = t[p + 1].Text; p += 2;
				return new SelectItem { AssignVar = name, AssignOp = op, E = ParseExpr() };
			}
			if ((Cur.Kind == Tk.Ident && !IsReserved(Cur) || Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.String) && Peek(1).IsOp("="))
			{
				var alias = t[p].Text; p += 2;
				return new SelectItem { Alias = alias, E = ParseExpr() };
			}
			var it = new SelectItem { E = ParseExpr() };
			if (Accept("AS")) it.Alias = Cur.Kind == Tk.String ? t[p++].Text : ParseIdent();
			else if (Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.String || Cur.Kind == Tk.Ident && !IsReserved(Cur)) it.Alias = t[p++].Text;
			return it;
		}

		List<TableSource> ParseFromList()
		{
			var list = new List<TableSource>();
			do list.Add(ParseJoinedSource()); while (AcceptOp(","));
			return list;
		}

		TableSource ParseJoinedSource()
		{
			var left = ParseSourcePrimary();
			string type;
			while ((type = ParseJoinKeyword()) != null)
			{
				var right = type == "CROSS" ? ParseSourcePrimary() : ParseJoinRight();
				var j = new JoinSource { Left = left, Right = right, Type = type };
				if (type != "CROSS") { Expect("ON"); j.On = ParseExpr(); }
				left = j;
			}
			return left;
		}

		/// <summary>The right side of a join: a source, or a nested chain "B JOIN C ON x" written before the outer ON.</summary>
		TableSource ParseJoinRight()
		{
			var r = ParseSourcePrimary();
			while (true)
			{
				int save = p;
				string type = ParseJoinKeyword();
				if (type == null) return r;
				if (type == "CROSS") { r = new JoinSource { Left = r, Right = ParseSourcePrimary(), Type = type }; continue; }
				var inner = ParseJoinRight();
				if (!Cur.Is("ON")) { p = save; return r; }
				p++;
				r = new JoinSource { Left = r, Right = inner, Type = type, On = ParseExpr() };
			}
		}

		string ParseJoinKeyword()
		{
			if (Accept("JOIN")) return "INNER";
			if (Cur.Is("INNER") && Peek(1).Is("JOIN")) { p += 2; return "INNER"; }
			if (Cur.Is("CROSS") && Peek(1).Is("JOIN")) { p += 2; return "CROSS"; }
			if (Cur.Is("LEFT") || Cur.Is("RIGHT") || Cur.Is("FULL"))
			{
				string ty = Cur.Text.ToUpperInvariant();
				if (Peek(1).Is("JOIN")) { p += 2; return ty; }
				if (Peek(1).Is("OUTER") && Peek(2).Is("JOIN")) { p += 3; return ty; }
			}
			return null;
		}

		TableSource ParseSourcePrimary()
		{
			if (AcceptOp("("))
			{
				if (Cur.Is("SELECT") || Cur.IsOp("(") && LooksLikeQuery())
				{
					var q = ParseQuery();
					ExpectOp(")");
					var dt = new DerivedTable { Sub = q };
					Accept("AS");
					dt.Alias = ParseIdent();
					return dt;
				}
				var inner = ParseJoinedSource();
				ExpectOp(")");
				return inner;
			}
			var tn = ParseTableName();
			if (Accept("AS")) tn.Alias = ParseIdent();
			else if (Cur.Kind == Tk.QuotedIdent || Cur.Kind == Tk.Ident && !IsReserved(Cur) && !Cur.Is("NOLOCK")) tn.Alias = t[p++].Text;
			// Table hints are skipped and not recorded, whereas SQL Server applies them to locking
			// and index choice.
			if (Cur.Is("WITH") && Peek(1).IsOp("(")) { p++; SkipParens(); }
			else if (Cur.IsOp("(") && Peek(1).Kind == Tk.Ident && (Peek(1).Is("NOLOCK") || Peek(1).Is("READPAST") || Peek(1).Is("UPDLOCK") || Peek(1).Is("HOLDLOCK") || Peek(1).Is("ROWLOCK") || Peek(1).Is("TABLOCK") || Peek(1).Is("INDEX"))) SkipParens();
			return tn;
		}

		bool LooksLikeQuery()
		{
			int k = p;
			while (k < t.Count && t[k].IsOp("(")) k++;
			return k < t.Count && t[k].Is("SELECT");
		}

		// ---------------- expressions ----------------
		public Expr ParseExpr() => ParseOr();

		Expr ParseOr()
		{
			var l = ParseAnd();
			while (Cur.Is("OR")) { int line = Cur.Line; p++; l = new Binary { Op = "OR", L = l, R = ParseAnd(), Line = line }; }
			return l;
		}

		Expr ParseAnd()
		{
			var l = ParseNot();
			while (Cur.Is("AND")) { p++; l = new Binary { Op = "AND", L = l, R = ParseNot() }; }
			return l;
		}

		Expr ParseNot()
		{
			if (Accept("NOT")) return new Unary { Op = "NOT", E = ParseNot() };
			return ParsePredicate();
		}

		static readonly HashSet<string> CmpOps = new HashSet<string> { "=", "<>", "!=", "<", ">", "<=", ">=", "!<", "!>", "*=", "=*" };

		Expr ParsePredicate()
		{
			if (Accept("EXISTS"))
			{
				ExpectOp("(");
				var q = ParseQuery();
				ExpectOp(")");
				return new ExistsExpr { Sub = q };
			}
			var l = ParseAdditive();
			while (true)
			{
				// "> =", "< =", "! =", "< >" written with a space are accepted as one operator
				if (Cur.Kind == Tk.Op && (Cur.Text == ">" || Cur.Text == "<" || Cur.Text == "!") && Peek(1).IsOp("=") || Cur.IsOp("<") && Peek(1).IsOp(">"))
				{
					string op2 = Cur.Text + Peek(1).Text;
					p += 2;
					l = new Binary { Op = op2, L = l, R = ParseAdditive() };
					continue;
				}
				if (Cur.Kind == Tk.Op && CmpOps.Contains(Cur.Text))
				{
					string op = t[p++].Text;
					if (Cur.Is("ALL") || Cur.Is("ANY") || Cur.Is("SOME"))
					{
						string quant = t[p++].Text.ToUpperInvariant();
						ExpectOp("(");
						var q = ParseQuery();
						ExpectOp(")");
						l = new FuncCall { Name = "$QUANT_" + quant + op, Args = { l, new SubqueryExpr { Sub = q } } };
						continue;
					}
					l = new Binary { Op = op, L = l, R = ParseAdditive() };
					continue;
				}
				bool not = false;
				int save = p;
				if (Cur.Is("NOT") && (Peek(1).Is("LIKE") || Peek(1).Is("BETWEEN") || Peek(1).Is("IN"))) { not = true; p++; }
				if (Accept("LIKE"))
				{
					var le = new LikeExpr { E = l, Pattern = ParseAdditive(), Not = not };
					if (Accept("ESCAPE")) le.Escape = ParseAdditive();
					l = le; continue;
				}
				if (Accept("BETWEEN"))
				{
					var lo = ParseAdditive();
					Expect("AND");
					l = new BetweenExpr { E = l, Lo = lo, Hi = ParseAdditive(), Not = not }; continue;
				}
				if (Accept("IN"))
				{
					ExpectOp("(");
					var ie = new InExpr { E = l, Not = not };
					if (Cur.Is("SELECT") || Cur.IsOp("(") && LooksLikeQuery()) ie.Sub = ParseQuery();
					else { ie.List = new List<Expr>(); do ie.List.Add(ParseExpr()); while (AcceptOp(",")); }
					ExpectOp(")");
					l = ie; continue;
				}
				p = save;
				if (Cur.Is("IS"))
				{
					p++;
					bool n = Accept("NOT");
					Expect("NULL");
					l = new IsNullExpr { E = l, Not = n }; continue;
				}
				break;
			}
			return l;
		}

		Expr ParseAdditive()
		{
			var l = ParseMul();
			while (Cur.Kind == Tk.Op && (Cur.Text == "+" || Cur.Text == "-" || Cur.Text == "&" || Cur.Text == "|" || Cur.Text == "^"))
			{
				string op = t[p++].Text;
				l = new Binary { Op = op, L = l, R = ParseMul() };
			}
			return l;
		}

		Expr ParseMul()
		{
			var l = ParseUnary();
			while (Cur.Kind == Tk.Op && (Cur.Text == "*" || Cur.Text == "/" || Cur.Text == "%"))
			{
				string op = t[p++].Text;
				l = new Binary { Op = op, L = l, R = ParseUnary() };
			}
			return l;
		}

		Expr ParseUnary()
		{
			if (Cur.IsOp("-") || Cur.IsOp("+") || Cur.IsOp("~"))
			{
				string op = t[p++].Text;
				var e = ParseUnary();
				if (op == "-" && e is Lit lit && (lit.Kind == LitKind.Int || lit.Kind == LitKind.Dec || lit.Kind == LitKind.Float) && !lit.Text.StartsWith("-", StringComparison.Ordinal))
					return new Lit { Kind = lit.Kind, Text = "-" + lit.Text };
				if (op == "+") return e;
				return new Unary { Op = op, E = e };
			}
			var pe = ParsePrimary();
			if (Cur.Is("COLLATE")) { p++; pe = new CollateExpr { E = pe, Collation = ParseAnyIdent() }; }
			return pe;
		}

		Expr ParsePrimary()
		{
			var tk = Cur;
			int line = tk.Line;
			switch (tk.Kind)
			{
				case Tk.Number:
					p++;
					return new Lit { Kind = tk.Text.IndexOfAny(new[] { 'e', 'E' }) >= 0 ? LitKind.Float : tk.Text.Contains('.') ? LitKind.Dec : LitKind.Int, Text = tk.Text, Line = line };
				case Tk.String: p++; return new Lit { Kind = LitKind.Str, Text = tk.Text, Unicode = tk.Unicode, Line = line };
				case Tk.Binary: p++; return new Lit { Kind = LitKind.Bin, Text = tk.Text, Line = line };
				case Tk.Var: p++; return new VarRef { Name = tk.Text, Line = line };
				case Tk.SysVar: p++; return new SysVarRef { Name = tk.Text.Substring(2).ToUpperInvariant(), Line = line };
				case Tk.Op:
					if (tk.Text == "(")
					{
						p++;
						if (Cur.Is("SELECT") || Cur.IsOp("(") && LooksLikeQuery())
						{
							var q = ParseQuery();
							ExpectOp(")");
							return new SubqueryExpr { Sub = q, Line = line };
						}
						var e = ParseExpr();
						ExpectOp(")");
						return e;
					}
					throw Syntax();
				case Tk.QuotedIdent:
				case Tk.Ident:
					break;
				default:
					throw Syntax();
			}
			if (tk.Kind == Tk.Ident)
			{
				string up = tk.Text.ToUpperInvariant();
				if (up == "NULL") { p++; return new Lit { Kind = LitKind.Null, Line = line }; }
				if (up == "DEFAULT") { p++; return new Lit { Kind = LitKind.Default, Line = line }; }
				if (up == "CASE") return ParseCase();
				if (up == "CAST" && Peek(1).IsOp("("))
				{
					p += 2;
					var e = ParseExpr();
					Expect("AS");
					var ty = ParseType();
					ExpectOp(")");
					return new CastExpr { E = e, Type = ty, Line = line };
				}
				if (up == "CONVERT" && Peek(1).IsOp("("))
				{
					p += 2;
					var ty = ParseType();
					ExpectOp(",");
					var ce = new CastExpr { Type = ty, E = ParseExpr(), IsConvert = true, Line = line };
					if (AcceptOp(",")) ce.Style = ParseExpr();
					ExpectOp(")");
					return ce;
				}
				if (Peek(1).IsOp("(") && (!IsReserved(tk) || up == "LEFT" || up == "RIGHT"))
					return ParseFunction();
				if (IsReserved(tk)) throw Syntax();
			}
			// column reference, possibly multi-part, possibly ending in *
			var cr = new ColRef { Line = line };
			cr.Parts.Add(t[p++].Text);
			while (Cur.IsOp("."))
			{
				p++;
				if (Cur.IsOp("*")) { p++; return new StarRef { Qualifier = cr.Parts[cr.Parts.Count - 1], Line = line }; }
				if (Cur.IsOp(".")) continue; // db..table
				cr.Parts.Add(ParseAnyIdent());
			}
			if (tk.Kind == Tk.QuotedIdent && Cur.IsOp("(") && cr.Parts.Count == 1) { p--; return ParseFunction(); }
			return cr;
		}

		Expr ParseFunction()
		{
			var f = new FuncCall { Name = t[p].Text.ToUpperInvariant(), Line = t[p].Line };
			p += 2; // name (
			// dbo.fn(...) is not supported: only built-ins
			if (AcceptOp(")")) return f;
			if (Cur.IsOp("*")) { p++; f.Star = true; ExpectOp(")"); return f; }
			if (Accept("DISTINCT")) f.Distinct = true; else if (Cur.Is("ALL") && !Peek(1).IsOp(",") && !Peek(1).IsOp(")")) p++;
			do f.Args.Add(ParseExpr()); while (AcceptOp(","));
			ExpectOp(")");
			return f;
		}

		Expr ParseCase()
		{
			int line = Cur.Line;
			p++;
			var c = new CaseExpr { Line = line };
			if (!IsKw("WHEN")) c.Operand = ParseExpr();
			while (Accept("WHEN"))
			{
				var w = ParseExpr();
				Expect("THEN");
				c.Whens.Add((w, ParseExpr()));
			}
			if (Accept("ELSE")) c.Else = ParseExpr();
			Expect("END");
			return c;
		}
	}
}
