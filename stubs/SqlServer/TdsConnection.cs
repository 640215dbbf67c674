// Stand-in for Microsoft SQL Server: one client connection speaking TDS 7.4 (PRELOGIN, LOGIN7, SQLBatch,
// RPC, transaction manager requests, attention), handing the SQL to the engine session of this connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	/// <summary>
	/// Reads each client message by joining packets up to the one marked end-of-message, dispatches
	/// on the packet type, and gathers the whole reply in one writer that is sent as a single
	/// response. The engine session is created at login and replaced whenever a message carries a
	/// reset-connection flag. Transaction descriptors come from a counter that all connections
	/// share.
	/// </summary>
	public sealed class TdsConnection
	{
		public const string ServerName = "localhost";
		static readonly string[] ProcNames = { "", "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute",
			"sp_cursorprepexec", "sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose",
			"sp_executesql", "sp_prepare", "sp_execute", "sp_prepexec", "sp_prepexecrpc", "sp_unprepare" };
		static long lastDescriptor;

		readonly TcpClient client;
		readonly IEngine engine;
		Stream stream;
		IEngineSession session;
		int packetSize = 4096;
		byte packetId = 1;
		long descriptor;   // transaction descriptor given to the client in ENVCHANGE 8 (0 = none)

		public TdsConnection(TcpClient client, IEngine engine) { this.client = client; this.engine = engine; }

		public void Run()
		{
			try
			{
				client.NoDelay = true;
				stream = client.GetStream();
				byte type, status; byte[] payload;
				while (ReadMessage(out type, out status, out payload))
				{
					if ((status & 0x18) != 0 && session != null)
					{
						// RESETCONNECTION: a pooled connection starts over (temp tables, open transaction)
						session.Dispose(); session = engine.CreateSession(); descriptor = 0;
					}
					var w = new TdsWriter();
					switch (type)
					{
						case 0x12: PreLogin(w); break;
						case 0x10: Login(w, payload); break;
						case 0x01: Batch(w, payload); break;
						case 0x03: Rpc(w, payload); break;
						case 0x0E: TransactionManager(w, payload); break;
						// An attention only gets a DONE with the attention-acknowledged bit. Each
						// request is answered in full before the next is read, so nothing is
						// cancelled, unlike SQL Server, which stops the running batch.
						case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
						default: Console.Error.WriteLine("tds: unknown packet type 0x" + type.ToString("X2")); return;
					}
					w.Send(stream, type == 0x10 ? 4096 : packetSize, ref packetId);
				}
			}
			catch (IOException) { }
			catch (SocketException) { }
			catch (Exception e) { Console.Error.WriteLine("tds: " + e); }
			finally
			{
				try { if (session != null) session.Dispose(); } catch (Exception e) { Console.Error.WriteLine("tds: " + e.Message); }
				client.Close();
			}
		}

		/// <summary>Reassembles one message from its packets (up to the one with EOM).</summary>
		bool ReadMessage(out byte type, out byte status, out byte[] payload)
		{
			var body = new MemoryStream();
			byte[] h = new byte[8];
			type = 0; status = 0; payload = null;
			bool first = true;
			while (true)
			{
				if (!ReadFull(h, 8)) return false;
				int len = h[2] << 8 | h[3];
				if (len < 8) return false;
				byte[] p = new byte[len - 8];
				if (!ReadFull(p, p.Length)) return false;
				if (first) { type = h[0]; status = h[1]; first = false; }
				body.Write(p, 0, p.Length);
				if ((h[1] & 0x01) != 0) break;
			}
			payload = body.ToArray();
			return true;
		}

		bool ReadFull(byte[] b, int n)
		{
			int got = 0;
			while (got < n)
			{
				int k = stream.Read(b, got, n - got);
				if (k <= 0) return false;
				got += k;
			}
			return true;
		}

		void PreLogin(TdsWriter w)
		{
			// VERSION 15.0.2000.0, ENCRYPTION = NOT_SUP (no TLS), INSTOPT 0, MARS 0
			w.Bytes(new byte[] { 0x00, 0x00, 0x1A, 0x00, 0x06, 0x01, 0x00, 0x20, 0x00, 0x01, 0x02, 0x00, 0x21, 0x00, 0x01,
				0x03, 0x00, 0x22, 0x00, 0x00, 0x04, 0x00, 0x22, 0x00, 0x01, 0xFF,
				0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02, 0x00, 0x00 });
		}

		/// <summary>
		/// Any user name and password are accepted without a check, and the requested database name
		/// is echoed back as is, unlike SQL Server, which rejects a wrong login or an unknown
		/// database.
		/// </summary>
		void Login(TdsWriter w, byte[] payload)
		{
			var r = new TdsReader(payload);
			int requested = BitConverter.ToInt32(payload, 8);
			string database = r.At(68);
			if (database.Length == 0) database = "master";
			if (session == null) session = engine.CreateSession();
			int size = requested < 512 ? 4096 : Math.Min(requested, 32767);
			EnvChangeString(w, 1, database, "master");
			w.LengthToken(0xE3, x => { x.Byte(7); x.Byte(5); x.Bytes(TdsTypes.Collation); x.Byte(0); });
			w.LengthToken(0xAD, x =>
			{
				x.Byte(1); x.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
				x.BVarChar("Microsoft SQL Server"); x.Bytes(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
			});
			EnvChangeString(w, 4, size.ToString(), "4096");
			w.Done(0xFD, 0, 0, 0);
			packetSize = size;
		}

		static void EnvChangeString(TdsWriter w, int type, string now, string old)
		{
			w.LengthToken(0xE3, x => { x.Byte(type); x.BVarChar(now); x.BVarChar(old); });
		}

		void Batch(TdsWriter w, byte[] payload)
		{
			var r = new TdsReader(payload);
			r.SkipAllHeaders();
			string sql = r.Ucs2(r.Remaining / 2);
			bool wasInTx = session.InTransaction;
			BatchResult br;
			try { br = session.ExecuteBatch(sql); }
			catch (Exception e) { br = Failed(e); }
			TdsResults.Write(w, br, null);
			TransactionChange(w, wasInTx, br);
			w.Done(0xFD, br.Errors.Exists(IsError) ? 0x02 : 0x00, 0, 0);
		}

		void Rpc(TdsWriter w, byte[] payload)
		{
			var r = new TdsReader(payload);
			r.SkipAllHeaders();
			while (r.Remaining > 0)
			{
				string name;
				var ps = new List<RpcParam>();
				BatchResult br;
				bool wasInTx = session.InTransaction;
				try
				{
					int nameLen = r.U16();
					if (nameLen == 0xFFFF) { int id = r.U16(); name = id < ProcNames.Length ? ProcNames[id] : "sp_" + id; }
					else name = r.Ucs2(nameLen);
					r.U16(); // option flags (fWithRecomp, fNoMetaData): results are sent in full either way
					while (r.Remaining > 0)
					{
						byte b = r.Peek();
						if (b == 0x80 || b == 0xFE || b == 0xFF) { r.Byte(); break; }
						ps.Add(r.Param());
					}
					var list = new List<SqlParam>();
					foreach (RpcParam p in ps) list.Add(p.P);
					br = session.ExecuteRpc(name, list);
				}
				catch (Exception e) { br = Failed(e); r.Pos = payload.Length; }
				TdsResults.Write(w, br, ps);
				TransactionChange(w, wasInTx, br);
				bool more = r.Remaining > 0;
				w.Done(0xFE, (br.Errors.Exists(IsError) ? 0x02 : 0x00) | (more ? 0x01 : 0x00), 0xE0, 0);
			}
		}

		void TransactionManager(TdsWriter w, byte[] payload)
		{
			var r = new TdsReader(payload);
			r.SkipAllHeaders();
			int request = r.U16();
			try
			{
				switch (request)
				{
					case 5: // TM_BEGIN_XACT: isolation level, name
						session.BeginTransaction();
						BeginDescriptor(w);
						break;
					case 7: // TM_COMMIT_XACT: name, flags (0x01 = begin a new one)
					case 8: // TM_ROLLBACK_XACT
						{
							string name = r.Remaining > 0 ? r.BVarChar() : "";
							int flags = r.Remaining > 0 ? r.Byte() : 0;
							if (name.Length > 0 && request == 8)
								throw new EngineError("Rolling back to a savepoint is not supported by the stand-in.", 6401, 16);
							if (request == 7) session.CommitTransaction(); else session.RollbackTransaction();
							EndDescriptor(w, request == 7 ? 9 : 10);
							if ((flags & 1) != 0) { session.BeginTransaction(); BeginDescriptor(w); }
							break;
						}
					default:
						throw new EngineError("Transaction manager request " + request + " is not supported by the stand-in.", 8525, 16);
				}
				w.Done(0xFD, 0, 0, 0);
			}
			catch (Exception e)
			{
				TdsResults.Write(w, Failed(e), null);
				w.Done(0xFD, 0x02, 0, 0);
			}
		}

		/// <summary>A transaction begun or ended by the SQL itself (BEGIN TRAN / COMMIT / ROLLBACK) is told to the client.</summary>
		void TransactionChange(TdsWriter w, bool wasInTx, BatchResult br)
		{
			bool now;
			try { now = session.InTransaction; } catch (Exception) { return; }
			if (!wasInTx && now) BeginDescriptor(w);
			else if (wasInTx && !now) EndDescriptor(w, br.Errors.Exists(IsError) ? 10 : 9);
		}

		void BeginDescriptor(TdsWriter w)
		{
			descriptor = Interlocked.Increment(ref lastDescriptor);
			byte[] d = BitConverter.GetBytes(descriptor);
			w.LengthToken(0xE3, x => { x.Byte(8); x.Byte(8); x.Bytes(d); x.Byte(0); });
		}

		void EndDescriptor(TdsWriter w, int type)
		{
			byte[] d = BitConverter.GetBytes(descriptor);
			descriptor = 0;
			w.LengthToken(0xE3, x => { x.Byte(type); x.Byte(0); x.Byte(8); x.Bytes(d); });
		}

		static bool IsError(EngineError e) { return e.Class > 10; }

		static BatchResult Failed(Exception e)
		{
			var br = new BatchResult();
			br.Errors.Add(e as EngineError ?? new EngineError(e.Message));
			if (!(e is EngineError)) Console.Error.WriteLine("tds: " + e);
			return br;
		}
	}
}
