// Stand-in for Microsoft SQL Server: reads a client's TDS message (LOGIN7, SQLBatch, RPC, TM) and its parameters.
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>Cursor over one reassembled client message (little-endian).</summary>
	public sealed class TdsReader
	{
		/// <summary>
		/// Reads one reassembled client message through a single advancing position, little-endian.
		/// The connection uses the LOGIN7 offset table, skips ALL_HEADERS, then reads SQL text or
		/// RPC parameters. Param turns each parameter's TYPE_INFO and value into an engine
		/// parameter with a SQL type name.
		/// </summary>
		readonly byte[] data;
		public int Pos;

		public TdsReader(byte[] data) { this.data = data; }
		public int Remaining { get { return data.Length - Pos; } }
		public byte Peek() { return data[Pos]; }
		public byte Byte() { return data[Pos++]; }
		public int U16() { int v = data[Pos] | data[Pos + 1] << 8; Pos += 2; return v; }
		public int I32() { int v = BitConverter.ToInt32(data, Pos); Pos += 4; return v; }
		public long I64() { long v = BitConverter.ToInt64(data, Pos); Pos += 8; return v; }
		public byte[] Bytes(int n)
		{
			if (n < 0 || n > Remaining) throw new EngineError("Malformed TDS message.", 4014, 20);
			byte[] b = new byte[n]; Buffer.BlockCopy(data, Pos, b, 0, n); Pos += n; return b;
		}
		public string Ucs2(int chars) { return Encoding.Unicode.GetString(Bytes(chars * 2)); }
		public string BVarChar() { return Ucs2(Byte()); }
		/// <summary>A string at (offset, length in chars) from the LOGIN7 offset table.</summary>
		public string At(int offsetPos)
		{
			int off = data[offsetPos] | data[offsetPos + 1] << 8, len = data[offsetPos + 2] | data[offsetPos + 3] << 8;
			return off + len * 2 <= data.Length ? Encoding.Unicode.GetString(data, off, len * 2) : "";
		}

		/// <summary>Skips the ALL_HEADERS block that starts every SQLBatch, RPC and TM request (TDS 7.2+).</summary>
		public void SkipAllHeaders()
		{
			if (Remaining < 4) return;
			int total = BitConverter.ToInt32(data, Pos);
			if (total >= 4 && total <= Remaining) Pos += total;
		}

		/// <summary>PLP value: u64 total (all ones = NULL), chunks of u32 length, ended by a 0 chunk.</summary>
		public byte[] Plp()
		{
			if (I64() == -1) return null;
			var all = new List<byte>();
			for (int n = I32(); n != 0; n = I32()) all.AddRange(Bytes(n));
			return all.ToArray();
		}

		/// <summary>One RPC parameter: B_VARCHAR name, status byte, TYPE_INFO, value (MS-TDS 2.2.6.6).</summary>
		public RpcParam Param()
		{
			var rp = new RpcParam();
			SqlParam p = rp.P;
			rp.WireName = BVarChar();
			p.Name = rp.WireName.Length > 0 && rp.WireName[0] != '@' ? "@" + rp.WireName : rp.WireName;
			p.IsOutput = (Byte() & 1) != 0;
			byte t = Byte();
			object v = DBNull.Value;
			int len, n;
			switch (t)
			{
				case 0x1F: p.SqlType = "int"; break;
				case 0x30: p.SqlType = "tinyint"; v = Byte(); break;
				case 0x32: p.SqlType = "bit"; v = Byte() != 0; break;
				case 0x34: p.SqlType = "smallint"; v = (short)U16(); break;
				case 0x38: p.SqlType = "int"; v = I32(); break;
				case 0x7F: p.SqlType = "bigint"; v = I64(); break;
				case 0x3B: p.SqlType = "real"; v = BitConverter.Int32BitsToSingle(I32()); break;
				case 0x3E: p.SqlType = "float"; v = BitConverter.Int64BitsToDouble(I64()); break;
				case 0x3C: p.SqlType = "money"; v = Money(8); break;
				case 0x7A: p.SqlType = "smallmoney"; v = Money(4); break;
				case 0x3D: p.SqlType = "datetime"; v = DateTimeValue(8); break;
				case 0x3A: p.SqlType = "smalldatetime"; v = DateTimeValue(4); break;
				case 0x26:
					len = Byte();
					p.SqlType = len == 1 ? "tinyint" : len == 2 ? "smallint" : len == 8 ? "bigint" : "int";
					n = Byte();
					if (n == 1) v = Byte(); else if (n == 2) v = (short)U16(); else if (n == 4) v = I32(); else if (n == 8) v = I64();
					break;
				case 0x68: Byte(); p.SqlType = "bit"; if (Byte() > 0) v = Byte() != 0; break;
				case 0x6D:
					p.SqlType = Byte() == 4 ? "real" : "float";
					n = Byte();
					if (n == 4) v = BitConverter.Int32BitsToSingle(I32()); else if (n == 8) v = BitConverter.Int64BitsToDouble(I64());
					break;
				case 0x6E: p.SqlType = Byte() == 4 ? "smallmoney" : "money"; n = Byte(); if (n > 0) v = Money(n); break;
				case 0x6F: p.SqlType = Byte() == 4 ? "smalldatetime" : "datetime"; n = Byte(); if (n > 0) v = DateTimeValue(n); break;
				case 0x24: Byte(); p.SqlType = "uniqueidentifier"; n = Byte(); if (n == 16) v = new Guid(Bytes(16)); break;
				case 0x37: case 0x3F: case 0x6A: case 0x6C:
					Byte(); p.Precision = Byte(); p.Scale = Byte();
					p.SqlType = t == 0x6C || t == 0x3F ? "numeric" : "decimal";
					n = Byte();
					if (n > 0) v = DecimalValue(n, p.Scale);
					break;
				case 0x28: p.SqlType = "datetime"; if (Byte() == 3) v = new DateTime(1, 1, 1).AddDays(U24()); break;
				case 0x29: case 0x2A: case 0x2B:
					{
						// date, time, datetime2 and datetimeoffset parameters all become datetime
						// here, unlike SQL Server, which keeps each type and its fractional
						// precision.
						int scale = Byte(); p.SqlType = "datetime"; n = Byte();
						if (n == 0) break;
						int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
						byte[] tb = Bytes(tl);
						long time = 0;
						for (int i = tl - 1; i >= 0; i--) time = time << 8 | tb[i];
						for (int i = scale; i < 7; i++) time *= 10;
						DateTime d = t == 0x29 ? new DateTime(1900, 1, 1) : new DateTime(1, 1, 1).AddDays(U24());
						v = d.AddTicks(time);
						// The datetimeoffset offset is read past and dropped, so the parameter
						// carries only the UTC date and time, unlike SQL Server, which keeps the
						// offset.
						if (t == 0x2B) U16();
						break;
					}
				case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
					{
						len = U16();
						bool chars = t != 0xA5 && t != 0xAD, wide = t == 0xE7 || t == 0xEF;
						if (chars) Bytes(5);
						p.SqlType = t == 0xA7 ? "varchar" : t == 0xAF ? "char" : t == 0xE7 ? "nvarchar" : t == 0xEF ? "nchar" : t == 0xA5 ? "varbinary" : "binary";
						p.Size = len == 0xFFFF ? -1 : wide ? len / 2 : len;
						byte[] b;
						if (len == 0xFFFF) b = Plp();
						else { n = U16(); b = n == 0xFFFF ? null : Bytes(n); }
						if (b != null) v = !chars ? b : wide ? Encoding.Unicode.GetString(b) : (object)TdsTypes.Gbk.GetString(b);
						break;
					}
				case 0x22: case 0x23: case 0x63:
					{
						len = I32();
						if (t != 0x22) Bytes(5);
						p.SqlType = t == 0x22 ? "image" : t == 0x23 ? "text" : "ntext";
						p.Size = -1;
						n = I32();
						if (n == -1) break;
						byte[] b = Bytes(n);
						v = t == 0x22 ? b : t == 0x63 ? Encoding.Unicode.GetString(b) : (object)TdsTypes.Gbk.GetString(b);
						break;
					}
				default:
					throw new EngineError("The stand-in does not take parameters of TDS type 0x" + t.ToString("X2") + " (" + rp.WireName + ").", 8016, 16);
			}
			if (p.Size == 0 && (v is string || v is byte[])) p.Size = v is string ? ((string)v).Length : ((byte[])v).Length;
			p.Value = v;
			return rp;
		}

		int U24() { int v = data[Pos] | data[Pos + 1] << 8 | data[Pos + 2] << 16; Pos += 3; return v; }

		decimal Money(int n)
		{
			long m = n == 4 ? I32() : ((long)I32() << 32) | (uint)I32();
			return m / 10000m;
		}

		object DateTimeValue(int n)
		{
			if (n == 4) { int days = U16(), mins = U16(); return TdsTypes.Base1900.AddDays(days).AddMinutes(mins); }
			int d = I32(); uint t = (uint)I32();
			return TdsTypes.Base1900.AddDays(d).AddMilliseconds(Math.Round(t * 10.0 / 3.0));
		}

		decimal DecimalValue(int n, byte scale)
		{
			bool positive = Byte() == 1;
			var mag = new BigInteger(Bytes(n - 1), isUnsigned: true, isBigEndian: false);
			decimal d;
			if (scale <= 28 && mag < (BigInteger.One << 96))
			{
				byte[] b = new byte[12]; mag.TryWriteBytes(b, out _, isUnsigned: true);
				d = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), false, scale);
			}
			else d = (decimal)((double)mag / Math.Pow(10, scale));
			return positive ? d : -d;
		}
	}

	/// <summary>A parameter as it came in: the engine's view plus the name as sent (for RETURNVALUE).</summary>
	public sealed class RpcParam
	{
		public SqlParam P = new SqlParam();
		public string WireName = "";
	}
}
