// Stands in for SQL Server: the syntax tree of the T-SQL the stand-in understands.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
	// ---------- types ----------
	public sealed class TypeRef
	{
		public string Name;          // lower case: int, nvarchar, decimal ...
		public int Size = -2;        // -2 = not given, -1 = max
		public int Prec = -1, Scale = -1;
		public override string ToString() => Name + (Size >= 0 ? "(" + Size + ")" : Size == -1 ? "(max)" : Prec >= 0 ? "(" + Prec + "," + Math.Max(Scale, 0) + ")" : "");
	}

	// ---------- expressions ----------
	public abstract class Expr { public int Line; }
	public enum LitKind { Int, Dec, Float, Str, Null, Bin, Default }
	public sealed class Lit : Expr { public LitKind Kind; public string Text; public bool Unicode; }
	public sealed class VarRef : Expr { public string Name; }          // @x
	public sealed class SysVarRef : Expr { public string Name; }       // @@x (upper case, without @@)
	public sealed class ColRef : Expr { public List<string> Parts = new List<string>(); public string Column => Parts[Parts.Count - 1]; }
	public sealed class StarRef : Expr { public string Qualifier; }    // * or t.*
	public sealed class Unary : Expr { public string Op; public Expr E; }   // - + ~ NOT
	/// <summary>
	/// *= and =* are the old outer-join comparisons. SQL Server drops them from compatibility level
	/// 90 on, while this tree still holds them.
	/// </summary>
	public sealed class Binary : Expr { public string Op; public Expr L, R; } // arithmetic, comparison, AND, OR, *=, =*
	public sealed class LikeExpr : Expr { public Expr E, Pattern, Escape; public bool Not; }
	public sealed class BetweenExpr : Expr { public Expr E, Lo, Hi; public bool Not; }
	public sealed class InExpr : Expr { public Expr E; public List<Expr> List; public Query Sub; public bool Not; }
	public sealed class ExistsExpr : Expr { public Query Sub; }
	public sealed class IsNullExpr : Expr { public Expr E; public bool Not; }
	/// <summary>
	/// There is no slot for an OVER clause, so windowed aggregates and ranking functions that SQL
	/// Server accepts, such as ROW_NUMBER() OVER (ORDER BY x), have no form in this tree.
	/// </summary>
	public sealed class FuncCall : Expr { public string Name; public List<Expr> Args = new List<Expr>(); public bool Distinct, Star; }
	public sealed class CastExpr : Expr { public Expr E; public TypeRef Type; public Expr Style; public bool IsConvert; }
	public sealed class CaseExpr : Expr { public Expr Operand; public List<(Expr When, Expr Then)> Whens = new List<(Expr, Expr)>(); public Expr Else; }
	public sealed class SubqueryExpr : Expr { public Query Sub; }
	public sealed class CollateExpr : Expr { public Expr E; public string Collation; }

	// ---------- queries ----------
	public sealed class SelectItem { public Expr E; public string Alias; public string AssignVar; public string AssignOp; }
	public sealed class OrderItem { public Expr E; public bool Desc; }

	public abstract class TableSource { }
	public sealed class TableName : TableSource { public List<string> Parts = new List<string>(); public string Alias; public string Name => Parts[Parts.Count - 1]; }
	public sealed class DerivedTable : TableSource { public Query Sub; public string Alias; }
	/// <summary>
	/// There is no CROSS APPLY or OUTER APPLY, which SQL Server also accepts as joins.
	/// </summary>
	public sealed class JoinSource : TableSource { public TableSource Left, Right; public string Type; public Expr On; } // INNER LEFT RIGHT FULL CROSS

	public sealed class SelectCore
	{
		public bool Distinct;
		public Expr Top; public bool TopPercent;
		public List<SelectItem> Items = new List<SelectItem>();
		public string Into;
		public List<TableSource> From = new List<TableSource>();
		public Expr Where;
		public List<Expr> GroupBy = new List<Expr>();
		public Expr Having;
		public Query Nested;   // a parenthesised query used as one arm of a UNION
	}

	/// <summary>
	/// There is no place for a WITH list of common table expressions or for OFFSET and FETCH, both
	/// of which SQL Server allows around a query.
	/// </summary>
	public sealed class Query
	{
		public List<SelectCore> Parts = new List<SelectCore>();
		public List<string> Ops = new List<string>(); // between parts: UNION, UNION ALL, EXCEPT, INTERSECT
		public List<OrderItem> OrderBy = new List<OrderItem>();
	}

	// ---------- statements ----------
	public abstract class Stmt { public int Line; }
	public sealed class SelectStmt : Stmt { public Query Q; }
	public sealed class InsertStmt : Stmt
	{
		public TableName Table; public List<string> Columns;
		public List<List<Expr>> Values; public Query Source; public ExecStmt Exec; public bool DefaultValues;
	}
	public sealed class SetClause { public ColRef Column; public string Var; public Expr E; public string Op = "="; }
	public sealed class UpdateStmt : Stmt { public Expr Top; public TableName Target; public List<SetClause> Sets = new List<SetClause>(); public List<TableSource> From = new List<TableSource>(); public Expr Where; }
	public sealed class DeleteStmt : Stmt { public Expr Top; public TableName Target; public List<TableSource> From = new List<TableSource>(); public Expr Where; }

	public sealed class ColumnDef
	{
		public string Name; public TypeRef Type;
		public bool Identity; public long Seed = 1, Increment = 1;
		public bool? Nullable; public Expr Default; public string DefaultText;
		public bool PrimaryKey, Unique; public Expr Computed;
	}
	public sealed class TableConstraint { public string Name; public string Kind; public List<string> Columns = new List<string>(); public Expr DefaultExpr; public string DefaultText; } // PRIMARY KEY, UNIQUE
	public sealed class CreateTableStmt : Stmt { public TableName Name; public List<ColumnDef> Columns = new List<ColumnDef>(); public List<TableConstraint> Constraints = new List<TableConstraint>(); }
	public sealed class AlterTableStmt : Stmt
	{
		public TableName Name; public List<ColumnDef> AddColumns = new List<ColumnDef>(); public List<TableConstraint> AddConstraints = new List<TableConstraint>();
		public List<string> DropColumns = new List<string>(); public ColumnDef AlterColumn; public List<(string Column, Expr Default, string Text)> AddDefaults = new List<(string, Expr, string)>();
	}
	public sealed class CreateIndexStmt : Stmt { public string Name; public TableName Table; public List<string> Columns = new List<string>(); public bool Unique; }
	public sealed class CreateViewStmt : Stmt { public TableName Name; public List<string> ColumnNames; public Query Q; public string Text; public bool Alter; }
	public sealed class ProcParam { public string Name; public TypeRef Type; public Expr Default; public bool Output; }
	public sealed class CreateProcStmt : Stmt { public string Name; public List<ProcParam> Params = new List<ProcParam>(); public List<Stmt> Body = new List<Stmt>(); public string Text; public bool Alter; }
	public sealed class DropStmt : Stmt { public string Kind; public List<TableName> Names = new List<TableName>(); public bool IfExists; }
	public sealed class TruncateStmt : Stmt { public TableName Table; }

	public sealed class VarDecl { public string Name; public TypeRef Type; public Expr Init; public List<ColumnDef> TableColumns; }
	public sealed class DeclareStmt : Stmt { public List<VarDecl> Vars = new List<VarDecl>(); }
	public sealed class DeclareCursorStmt : Stmt { public string Name; public Query Q; }
	public sealed class CursorStmt : Stmt { public string Kind; public string Name; public List<string> Into = new List<string>(); public string Direction = "NEXT"; } // OPEN FETCH CLOSE DEALLOCATE
	public sealed class SetVarStmt : Stmt { public string Var; public string Op = "="; public Expr E; public string CursorQueryName; }
	public sealed class SetOptionStmt : Stmt { public List<string> Options = new List<string>(); public string Value; public TableName Table; }
	public sealed class IfStmt : Stmt { public Expr Cond; public Stmt Then, Else; }
	public sealed class WhileStmt : Stmt { public Expr Cond; public Stmt Body; }
	public sealed class BlockStmt : Stmt { public List<Stmt> Body = new List<Stmt>(); }
	public sealed class TryCatchStmt : Stmt { public BlockStmt Try, Catch; }
	public sealed class ReturnStmt : Stmt { public Expr E; }
	public sealed class BreakStmt : Stmt { }
	public sealed class ContinueStmt : Stmt { }
	public sealed class RaiserrorStmt : Stmt { public List<Expr> Args = new List<Expr>(); }
	public sealed class PrintStmt : Stmt { public Expr E; }
	public sealed class ExecArg { public string Name; public Expr E; public bool Output; }
	public sealed class ExecStmt : Stmt { public string Proc; public string ProcVar; public string ReturnVar; public List<ExecArg> Args = new List<ExecArg>(); public List<Expr> Dynamic; }
	public sealed class TranStmt : Stmt { public string Kind; public string Name; } // BEGIN COMMIT ROLLBACK SAVE
	public sealed class NoopStmt : Stmt { public string What; }
}
