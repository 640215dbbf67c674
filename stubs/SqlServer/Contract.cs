// Stand-in for Microsoft SQL Server: the boundary between the TDS front end (Tds*.cs, Program.cs)
// and the engine that runs T-SQL on SQLite (Engine/*.cs).
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
	/// <summary>One column of a result set, typed as SQL Server would type it.</summary>
	public sealed class ColumnInfo
	{
		public string Name = "";
		/// <summary>SQL Server type name in lower case: int, smallint, tinyint, bigint, bit, decimal, numeric,
		/// money, float, real, datetime, smalldatetime, char, varchar, nchar, nvarchar, text, ntext, image,
		/// varbinary, uniqueidentifier.</summary>
		public string SqlType = "nvarchar";
		/// <summary>Length in characters for char types (-1 = max), bytes for binary.</summary>
		public int Size = 4000;
		public byte Precision = 18, Scale = 0;
		public bool Nullable = true;
		public bool IsIdentity;
		/// <summary>Base table and column (for FMTONLY/browse metadata: TABNAME and COLINFO); null for expressions.</summary>
		public string BaseTable, BaseColumn;
		/// <summary>Part of the base table's primary key.</summary>
		public bool IsKey;
		/// <summary>Added only because browse mode needs the key (hidden column in COLINFO).</summary>
		public bool IsHidden;
	}

	public sealed class ResultSet
	{
		public List<ColumnInfo> Columns = new List<ColumnInfo>();
		/// <summary>Values as .NET objects (int, long, short, byte, bool, decimal, double, float, DateTime,
		/// string, byte[], Guid) or DBNull.Value.</summary>
		public List<object[]> Rows = new List<object[]>();
	}

	public sealed class SqlParam
	{
		public string Name = "";          // with the leading @
		public string SqlType = "nvarchar"; // as ColumnInfo.SqlType
		public int Size; public byte Precision, Scale;
		public object Value = DBNull.Value;
		public bool IsOutput;
	}

	/// <summary>What one statement of a batch produced, in order.</summary>
	public sealed class StatementResult
	{
		public ResultSet Rows;      // a result set, or null
		public long? RowCount;      // rows affected / selected (DONE_COUNT), or null
	}

	public sealed class EngineError : Exception
	{
		public int Number; public byte Class; public byte State = 1; public int Line = 1; public string Procedure = "";
		public EngineError(string message, int number = 50000, byte cls = 16) : base(message) { Number = number; Class = cls; }
	}

	public sealed class BatchResult
	{
		public List<StatementResult> Results = new List<StatementResult>();
		/// <summary>Set when a procedure was run (RETURNSTATUS).</summary>
		public int? ReturnStatus;
		/// <summary>OUTPUT parameters with their final values, in the order they were passed.</summary>
		public List<SqlParam> OutputParams = new List<SqlParam>();
		/// <summary>Errors raised (RAISERROR or a failing statement); results before it stay.</summary>
		public List<EngineError> Errors = new List<EngineError>();
		/// <summary>Informational messages (PRINT, RAISERROR with severity &lt;= 10).</summary>
		public List<string> Messages = new List<string>();
	}

	/// <summary>One client connection. Not thread-safe; the front end uses one per connection.</summary>
	public interface IEngineSession : IDisposable
	{
		/// <summary>A SQLBatch: T-SQL text, possibly several statements, SET FMTONLY ON/OFF and
		/// SET NO_BROWSETABLE ON/OFF included (with FMTONLY ON a SELECT returns its columns, no rows, and
		/// the metadata BaseTable/BaseColumn/IsKey/IsHidden filled).</summary>
		BatchResult ExecuteBatch(string sql);
		/// <summary>An RPC to a named procedure (also sp_executesql: parameters[0] = @stmt, [1] = the
		/// declaration list, the rest the user parameters).</summary>
		BatchResult ExecuteRpc(string procName, List<SqlParam> parameters);
		void BeginTransaction();
		void CommitTransaction();
		void RollbackTransaction();
		bool InTransaction { get; }
	}

	public interface IEngine
	{
		/// <summary>Opens (or creates) the database file and loads the given .sql scripts (files, or
		/// folders whose *.sql files are loaded in ordinal path order), split on GO lines.</summary>
		void Open(string databaseFile, IEnumerable<string> scripts);
		IEngineSession CreateSession();
	}
}
