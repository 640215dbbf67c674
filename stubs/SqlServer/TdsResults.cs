// Stand-in for Microsoft SQL Server: writes what the engine produced as TDS tokens (COLMETADATA, TABNAME,
// COLINFO, ROW, DONE/DONEINPROC, INFO, ERROR, RETURNSTATUS, RETURNVALUE).
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
	/// <summary>
	/// Writes one batch or RPC reply except its last DONE. PRINT messages come first, then each
	/// statement's result set and DONE (DONEINPROC for an RPC), then errors. For an RPC, the return
	/// status and the output values follow, matched to the sent parameters by name. A value that
	/// cannot be encoded is cut back to a saved mark and reported as error 245.
	/// </summary>
	public static class TdsResults
	{
		/// <summary>Everything of one batch or procedure call but its closing DONE/DONEPROC.
		/// rpc is null for a SQLBatch; for an RPC it holds the parameters as sent.</summary>
		public static void Write(TdsWriter w, BatchResult br, List<RpcParam> rpc)
		{
			int doneToken = rpc == null ? 0xFD : 0xFF;
			foreach (string m in br.Messages) w.Message(false, 0, 1, 0, m, "", 1);
			foreach (StatementResult sr in br.Results)
			{
				ResultSet rs = sr.Rows;
				if (rs != null && rs.Columns.Count > 0)
				{
					long mark = w.Length;
					try { WriteResultSet(w, rs); }
					catch (Exception e)
					{
						w.Truncate(mark);
						br.Errors.Insert(0, new EngineError("Could not send a value of the result: " + e.Message, 245, 16));
						break;
					}
				}
				int status = 0x01 | (sr.RowCount.HasValue ? 0x10 : 0);
				w.Done(doneToken, status, rs != null ? 0xC1 : 0xC3, sr.RowCount ?? 0);
			}
			foreach (EngineError e in br.Errors)
				w.Message(e.Class > 10, e.Number, e.State, e.Class, e.Message, e.Procedure ?? "", e.Line);
			if (rpc == null) return;
			w.Byte(0x79); w.I32(br.ReturnStatus ?? 0);
			foreach (SqlParam op in br.OutputParams)
			{
				int ordinal = rpc.FindIndex(p => p.P.IsOutput && string.Equals(p.P.Name, op.Name, StringComparison.OrdinalIgnoreCase));
				if (ordinal < 0) continue;
				long mark = w.Length;
				try { WriteReturnValue(w, ordinal, rpc[ordinal], op.Value); }
				catch (Exception e)
				{
					w.Truncate(mark);
					w.Message(true, 245, 1, 16, "Could not send output parameter " + op.Name + ": " + e.Message, "", 1);
				}
			}
		}

		static void WriteResultSet(TdsWriter w, ResultSet rs)
		{
			int n = rs.Columns.Count;
			var cols = new WireCol[n];
			for (int i = 0; i < n; i++) cols[i] = TdsTypes.Plan(rs.Columns[i], rs.Rows, i);
			bool browse = rs.Columns.Exists(c => !string.IsNullOrEmpty(c.BaseTable));
			w.Byte(0x81); w.U16(n);
			foreach (WireCol c in cols)
			{
				int flags = (c.NotNull ? 0 : 0x01) | (c.C.IsIdentity ? 0x10 : 0);
				if (!browse || !string.IsNullOrEmpty(c.C.BaseTable)) flags |= 0x08; // updatable: unknown; expressions read-only
				w.I32(0); w.U16(flags);
				TdsTypes.WriteTypeInfo(w, c, true);
				w.BVarChar(c.C.Name);
			}
			if (browse) WriteBrowseInfo(w, rs.Columns);
			foreach (object[] row in rs.Rows)
			{
				w.Byte(0xD1);
				for (int i = 0; i < n; i++) TdsTypes.WriteValue(w, cols[i], i < row.Length ? row[i] : null);
			}
		}

		/// <summary>TABNAME (0xA4) and COLINFO (0xA5): base table and column of each column, for SqlCommandBuilder.</summary>
		static void WriteBrowseInfo(TdsWriter w, List<ColumnInfo> columns)
		{
			var tables = new List<string>();
			foreach (ColumnInfo c in columns)
				if (!string.IsNullOrEmpty(c.BaseTable) && !tables.Contains(c.BaseTable)) tables.Add(c.BaseTable);
			w.LengthToken(0xA4, x =>
			{
				foreach (string t in tables)
				{
					string[] parts = t.Split('.');
					x.Byte(parts.Length);
					foreach (string p in parts) x.UsVarChar(p);
				}
			});
			w.LengthToken(0xA5, x =>
			{
				for (int i = 0; i < columns.Count; i++)
				{
					ColumnInfo c = columns[i];
					int table = string.IsNullOrEmpty(c.BaseTable) ? 0 : tables.IndexOf(c.BaseTable) + 1;
					bool renamed = table != 0 && !string.IsNullOrEmpty(c.BaseColumn) && c.BaseColumn != c.Name;
					int status = (table == 0 ? 0x04 : 0) | (c.IsKey ? 0x08 : 0) | (c.IsHidden ? 0x10 : 0) | (renamed ? 0x20 : 0);
					x.Byte(i + 1); x.Byte(table); x.Byte(status);
					if (renamed) x.BVarChar(c.BaseColumn);
				}
			});
		}

		/// <summary>RETURNVALUE (0xAC): the output value in the type the client declared for the parameter.</summary>
		static void WriteReturnValue(TdsWriter w, int ordinal, RpcParam sent, object value)
		{
			SqlParam p = sent.P;
			string type = p.SqlType == "text" ? "varchar" : p.SqlType == "ntext" ? "nvarchar" : p.SqlType == "image" ? "varbinary" : p.SqlType;
			var info = new ColumnInfo { Name = sent.WireName, SqlType = type, Size = p.Size, Precision = p.Precision, Scale = p.Scale };
			if (info.Precision == 0) info.Precision = 38;
			if (value is string && p.Size > 0 && ((string)value).Length > p.Size) value = ((string)value).Substring(0, p.Size);
			if (value is byte[] && p.Size > 0 && ((byte[])value).Length > p.Size) value = ((byte[])value).AsSpan(0, p.Size).ToArray();
			var rows = new List<object[]> { new object[] { value } };
			WireCol c = TdsTypes.Plan(info, rows, 0);
			w.Byte(0xAC); w.U16(ordinal); w.BVarChar(sent.WireName); w.Byte(0x01);
			w.I32(0); w.U16(0x09);
			TdsTypes.WriteTypeInfo(w, c, false);
			TdsTypes.WriteValue(w, c, value);
		}
	}
}
