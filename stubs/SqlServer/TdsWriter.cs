// Stand-in for Microsoft SQL Server: builds a TDS reply (token stream) and sends it in packets.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>Little-endian token stream writer; Send() cuts it into packets of the negotiated size.</summary>
	public sealed class TdsWriter
	{
		readonly MemoryStream buf = new MemoryStream();

		public long Length { get { return buf.Length; } }
		/// <summary>Drops what was written after the given length (a result that could not be encoded).</summary>
		public void Truncate(long length) { buf.SetLength(length); buf.Position = length; }
		public void Byte(int b) { buf.WriteByte((byte)b); }
		public void Bytes(byte[] b) { buf.Write(b, 0, b.Length); }
		public void U16(int v) { Byte(v); Byte(v >> 8); }
		public void I32(int v) { U16(v); U16(v >> 16); }
		public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
		public void Ucs2(string s) { Bytes(Encoding.Unicode.GetBytes(s)); }
		/// <summary>B_VARCHAR: char count in one byte, then UCS-2.</summary>
		public void BVarChar(string s) { s = s ?? ""; if (s.Length > 255) s = s.Substring(0, 255); Byte(s.Length); Ucs2(s); }
		/// <summary>US_VARCHAR: char count in two bytes, then UCS-2.</summary>
		public void UsVarChar(string s) { s = s ?? ""; if (s.Length > 65535) s = s.Substring(0, 65535); U16(s.Length); Ucs2(s); }

		/// <summary>A token whose body starts with a u16 length: write the body with the callback, then patch the length.</summary>
		public void LengthToken(int token, Action<TdsWriter> body)
		{
			Byte(token);
			long at = buf.Position;
			U16(0);
			body(this);
			long end = buf.Position;
			buf.Position = at;
			U16((int)(end - at - 2));
			buf.Position = end;
		}

		public void Done(int token, int status, int curCmd, long rowCount)
		{
			Byte(token); U16(status); U16(curCmd); I64(rowCount);
		}

		public void Message(bool error, int number, byte state, byte cls, string text, string proc, int line)
		{
			LengthToken(error ? 0xAA : 0xAB, w =>
			{
				w.I32(number); w.Byte(state); w.Byte(cls);
				w.UsVarChar(text); w.BVarChar(TdsConnection.ServerName); w.BVarChar(proc); w.I32(line);
			});
		}

		/// <summary>Sends the buffer as packets of type 0x04 (tabular result), the last one with EOM.</summary>
		public void Send(Stream s, int packetSize, ref byte packetId)
		{
			byte[] data = buf.ToArray();
			int max = packetSize - 8, pos = 0;
			do
			{
				int n = Math.Min(max, data.Length - pos);
				bool last = pos + n >= data.Length;
				byte[] p = new byte[n + 8];
				p[0] = 0x04; p[1] = (byte)(last ? 1 : 0);
				p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
				p[4] = 0; p[5] = 0x35; p[6] = packetId++; p[7] = 0;
				Buffer.BlockCopy(data, pos, p, 8, n);
				s.Write(p, 0, p.Length);
				pos += n;
			} while (pos < data.Length);
			s.Flush();
			buf.SetLength(0);
		}
	}
}
