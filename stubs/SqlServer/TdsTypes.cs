// Stand-in for Microsoft SQL Server: encodes result columns and values as TDS 7.4 TYPE_INFO and row data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>How one column (or output parameter) goes on the wire.</summary>
	public sealed class WireCol
	{
		/// <summary>
		/// Plan picks a column's wire type from its SQL type name and its values, WriteTypeInfo
		/// writes the matching TYPE_INFO, and WriteValue writes each value in that type, converting
		/// whatever the engine returned. A NOT NULL integer, bit, float, money or datetime column
		/// uses the fixed-length token. Char data is encoded in code page 936 and nchar data in
		/// UTF-16.
		/// </summary>
		public ColumnInfo C;
		public byte Type;      // TDS type token
		public int Len;        // fixed length / max length in bytes
		public bool Plp;       // (max) types sent as partially length-prefixed
		public byte Prec, Scale;
		/// <summary>Fixed-length token used instead of the nullable one for a NOT NULL column (0 = none):
		/// SqlClient reads INTN/BITN/FLTN/MONEYN/DATETIMN of a NOT NULL column as if it were fixed-length.</summary>
		public byte Fixed;
		public bool NotNull;
	}

	public static class TdsTypes
	{
		/// <summary>Chinese_PRC_CI_AS: LCID 0x0804, flags 0x0D, sort id 0 (code page 936).</summary>
		public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
		public static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
		public static readonly Encoding Gbk;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static TdsTypes()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			Gbk = Encoding.GetEncoding(936);
		}

		/// <summary>Chooses the wire type for a column; string and binary lengths and decimal digits are
		/// widened to what the values need.</summary>
		public static WireCol Plan(ColumnInfo c, List<object[]> rows, int index)
		{
			var w = new WireCol { C = c, NotNull = !c.Nullable && !rows.Exists(r => r[index] == null || r[index] is DBNull) };
			string t = (c.SqlType ?? "nvarchar").ToLowerInvariant();
			int size = c.Size;
			switch (t)
			{
				case "tinyint": return Fixed(w, 0x26, 1, 0x30);
				case "smallint": return Fixed(w, 0x26, 2, 0x34);
				case "int": return Fixed(w, 0x26, 4, 0x38);
				case "bigint": return Fixed(w, 0x26, 8, 0x7F);
				case "bit": return Fixed(w, 0x68, 1, 0x32);
				case "float": return Fixed(w, 0x6D, 8, 0x3E);
				case "real": return Fixed(w, 0x6D, 4, 0x3B);
				case "money": return Fixed(w, 0x6E, 8, 0x3C);
				case "smallmoney": return Fixed(w, 0x6E, 4, 0x7A);
				case "smalldatetime": return Fixed(w, 0x6F, 4, 0x3A);
				// date and datetime2 columns are sent as datetime, in 1/300-second steps. SQL
				// Server sends them as their own types, with their full range and precision.
				case "datetime": case "date": case "datetime2": return Fixed(w, 0x6F, 8, 0x3D);
				case "uniqueidentifier": w.Type = 0x24; w.Len = 16; return w;
				case "decimal": case "numeric":
					{
						w.Type = (byte)(t == "decimal" ? 0x6A : 0x6C); w.Len = 17;
						w.Scale = Math.Min(c.Scale, (byte)38);
						int prec = Math.Max((int)c.Precision, (int)w.Scale);
						foreach (object[] r in rows)
						{
							if (r[index] == null || r[index] is DBNull) continue;
							int digits = Scaled(ToDecimal(r[index]), w.Scale).ToString().TrimStart('-').Length;
							prec = Math.Max(prec, digits);
						}
						w.Prec = (byte)Math.Max(1, Math.Min(prec, 38));
						return w;
					}
				case "text": w.Type = 0x23; w.Len = int.MaxValue; return w;
				case "ntext": w.Type = 0x63; w.Len = int.MaxValue - 1; return w;
				case "image": w.Type = 0x22; w.Len = int.MaxValue; return w;
				case "char": case "varchar": w.Type = (byte)(t == "char" ? 0xAF : 0xA7); break;
				case "binary": case "varbinary": case "timestamp": w.Type = (byte)(t == "varbinary" ? 0xA5 : 0xAD); break;
				case "nchar": w.Type = 0xEF; break;
				default: w.Type = 0xE7; break;
			}
			// variable-length types: bytes per declared unit, then widen to the longest value
			int unit = w.Type == 0xE7 || w.Type == 0xEF ? 2 : 1;
			long need = size > 0 ? (long)size * unit : size == -1 ? -1 : 0;
			if (need >= 0)
				foreach (object[] r in rows)
				{
					object v = r[index];
					if (v == null || v is DBNull) continue;
					need = Math.Max(need, ByteLength(w.Type, v));
				}
			if (need == -1 || need > 8000)
			{
				w.Plp = true; w.Len = 0xFFFF;
				if (w.Type == 0xAF) w.Type = 0xA7; else if (w.Type == 0xEF) w.Type = 0xE7; else if (w.Type == 0xAD) w.Type = 0xA5;
			}
			else w.Len = (int)Math.Max(need, unit);
			return w;
		}

		static WireCol Fixed(WireCol w, byte type, int len, byte fixedType)
		{
			w.Type = type; w.Len = len;
			if (w.NotNull) w.Fixed = fixedType;
			return w;
		}

		static long ByteLength(byte type, object v)
		{
			switch (type)
			{
				case 0xE7: case 0xEF: return (long)ToText(v).Length * 2;
				case 0xA7: case 0xAF: return Gbk.GetByteCount(ToText(v));
				default: return ToBytes(v).Length;
			}
		}

		static bool IsChar(byte t) { return t == 0xA7 || t == 0xAF || t == 0xE7 || t == 0xEF || t == 0x23 || t == 0x63; }

		/// <summary>TYPE_INFO; in COLMETADATA the long types (text, ntext, image) carry their table name.</summary>
		public static void WriteTypeInfo(TdsWriter w, WireCol c, bool inColMetaData)
		{
			if (c.Fixed != 0) { w.Byte(c.Fixed); return; }
			w.Byte(c.Type);
			switch (c.Type)
			{
				case 0x6A: case 0x6C: w.Byte(c.Len); w.Byte(c.Prec); w.Byte(c.Scale); break;
				case 0x22: case 0x23: case 0x63:
					w.I32(c.Len);
					if (c.Type != 0x22) w.Bytes(Collation);
					if (inColMetaData)
					{
						string table = c.C.BaseTable;
						if (string.IsNullOrEmpty(table)) w.Byte(0);
						else { string[] parts = table.Split('.'); w.Byte(parts.Length); foreach (string s in parts) w.UsVarChar(s); }
					}
					break;
				case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
					w.U16(c.Len);
					if (IsChar(c.Type)) w.Bytes(Collation);
					break;
				default: w.Byte(c.Len); break;
			}
		}

		/// <summary>One value in row (or RETURNVALUE) format.</summary>
		public static void WriteValue(TdsWriter w, WireCol c, object v)
		{
			bool isNull = v == null || v is DBNull;
			if (c.Fixed != 0 && isNull) throw new InvalidOperationException("NULL in NOT NULL column " + c.C.Name);
			switch (c.Type)
			{
				case 0x26:
					if (isNull) { w.Byte(0); return; }
					long l = Convert.ToInt64(v is string ? decimal.Parse((string)v, Inv) : v, Inv);
					if (c.Fixed == 0) w.Byte(c.Len);
					if (c.Len == 1) w.Byte(checked((byte)l)); else if (c.Len == 2) w.U16(checked((short)l)); else if (c.Len == 4) w.I32(checked((int)l)); else w.I64(l);
					return;
				case 0x68:
					if (isNull) { w.Byte(0); return; }
					if (c.Fixed == 0) w.Byte(1);
					w.Byte(ToBool(v) ? 1 : 0); return;
				case 0x6D:
					if (isNull) { w.Byte(0); return; }
					double d = Convert.ToDouble(v, Inv);
					if (c.Fixed == 0) w.Byte(c.Len);
					if (c.Len == 4) w.I32(BitConverter.SingleToInt32Bits((float)d)); else w.I64(BitConverter.DoubleToInt64Bits(d));
					return;
				case 0x6E:
					if (isNull) { w.Byte(0); return; }
					long m = (long)Math.Round(ToDecimal(v) * 10000m, MidpointRounding.AwayFromZero);
					if (c.Fixed == 0) w.Byte(c.Len);
					if (c.Len == 4) w.I32(checked((int)m)); else { w.I32((int)(m >> 32)); w.I32((int)m); }
					return;
				case 0x6F:
					if (isNull) { w.Byte(0); return; }
					WriteDateTime(w, ToDateTime(v), c.Len, c.Fixed == 0); return;
				case 0x24:
					if (isNull) { w.Byte(0); return; }
					w.Byte(16); w.Bytes(ToGuid(v).ToByteArray()); return;
				case 0x6A: case 0x6C:
					{
						if (isNull) { w.Byte(0); return; }
						decimal dv = ToDecimal(v);
						BigInteger mag = BigInteger.Abs(Scaled(dv, c.Scale));
						byte[] b = new byte[16];
						mag.TryWriteBytes(b, out _, isUnsigned: true);
						w.Byte(17); w.Byte(dv < 0 && !mag.IsZero ? 0 : 1); w.Bytes(b);
						return;
					}
				case 0x22: case 0x23: case 0x63:
					{
						if (isNull) { w.Byte(0); return; }
						byte[] b = Encode(c.Type, v);
						// The text pointer and timestamp are all zeros, unlike SQL Server, which
						// sends a real text pointer for the value.
						w.Byte(16); w.Bytes(new byte[16]); w.Bytes(new byte[8]); w.I32(b.Length); w.Bytes(b);
						return;
					}
				default:
					{
						byte[] b = isNull ? null : Encode(c.Type, v);
						if (c.Plp)
						{
							if (b == null) { w.I64(-1); return; }
							w.I64(b.Length);
							if (b.Length > 0) { w.I32(b.Length); w.Bytes(b); }
							w.I32(0);
						}
						else if (b == null) w.U16(0xFFFF);
						else { w.U16(b.Length); w.Bytes(b); }
						return;
					}
			}
		}

		static byte[] Encode(byte type, object v)
		{
			switch (type)
			{
				case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetBytes(ToText(v));
				case 0xA7: case 0xAF: case 0x23: return Gbk.GetBytes(ToText(v));
				default: return ToBytes(v);
			}
		}

		static void WriteDateTime(TdsWriter w, DateTime dt, int len, bool prefix)
		{
			int days = (int)Math.Floor((dt.Date - Base1900).TotalDays);
			if (len == 4)
			{
				int mins = (int)Math.Round(dt.TimeOfDay.TotalMinutes, MidpointRounding.AwayFromZero);
				if (mins >= 1440) { days++; mins -= 1440; }
				if (prefix) w.Byte(4);
				w.U16(days); w.U16(mins);
				return;
			}
			long t = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond, MidpointRounding.AwayFromZero);
			if (t >= 300L * 86400) { days++; t -= 300L * 86400; }
			if (prefix) w.Byte(8);
			w.I32(days); w.I32((int)t);
		}

		/// <summary>The decimal as an integer of 10^-scale units (rounded half away from zero).</summary>
		static BigInteger Scaled(decimal v, int scale)
		{
			int[] bits = decimal.GetBits(v);
			var mant = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
			int s = (bits[3] >> 16) & 0xFF;
			if (s < scale) mant *= BigInteger.Pow(10, scale - s);
			else if (s > scale)
			{
				BigInteger div = BigInteger.Pow(10, s - scale), rem;
				mant = BigInteger.DivRem(mant, div, out rem);
				if (rem * 2 >= div) mant += 1;
			}
			return v < 0 ? -mant : mant;
		}

		public static decimal ToDecimal(object v)
		{
			if (v is string) return decimal.Parse(((string)v).Trim(), NumberStyles.Float, Inv);
			if (v is bool) return (bool)v ? 1 : 0;
			return Convert.ToDecimal(v, Inv);
		}

		static bool ToBool(object v)
		{
			if (v is bool) return (bool)v;
			if (v is string)
			{
				string s = ((string)v).Trim();
				if (bool.TryParse(s, out bool b)) return b;
				return decimal.Parse(s, Inv) != 0;
			}
			return Convert.ToDecimal(v, Inv) != 0;
		}

		static DateTime ToDateTime(object v)
		{
			if (v is DateTime) return (DateTime)v;
			if (v is string) return DateTime.Parse((string)v, Inv);
			if (v is double || v is float || v is decimal) return Base1900.AddDays(Convert.ToDouble(v, Inv));
			return Convert.ToDateTime(v, Inv);
		}

		static Guid ToGuid(object v)
		{
			if (v is Guid) return (Guid)v;
			if (v is byte[]) return new Guid((byte[])v);
			return Guid.Parse(ToText(v));
		}

		public static string ToText(object v)
		{
			if (v is string) return (string)v;
			if (v is bool) return (bool)v ? "1" : "0";
			if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
			if (v is byte[]) return Gbk.GetString((byte[])v);
			return Convert.ToString(v, Inv);
		}

		static byte[] ToBytes(object v)
		{
			if (v is byte[]) return (byte[])v;
			if (v is Guid) return ((Guid)v).ToByteArray();
			if (v is string) return Gbk.GetBytes((string)v);
			if (v is int) return BitConverter.GetBytes((int)v);
			if (v is long) return BitConverter.GetBytes((long)v);
			return Gbk.GetBytes(ToText(v));
		}
	}
}
