// Stands in for SQL Server: its collation (Chinese_PRC_CI_AS: case-insensitive, trailing spaces
// ignored, Chinese in GBK/pinyin order), LIKE, and the built-in functions SQLite lacks, registered
// on every SQLite connection of the engine.
using System;
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	public static class Functions
	{
		/// <summary>GETDATE() is read once per statement, as SQL Server does (set by Session.RunGuarded).</summary>
		[ThreadStatic] public static DateTime? StatementNow;

		static readonly int[] Key = BuildKeys();
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static int[] BuildKeys()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			var gbk = Encoding.GetEncoding(936, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
			var keys = new int[65536];
			var buf = new byte[4];
			var chars = new char[1];
			for (int c = 0; c < 65536; c++)
			{
				char ch = char.ToUpperInvariant((char)c);
				if (ch < 0x80) { keys[c] = ch; continue; }
				if (ch >= 0xD800 && ch <= 0xDFFF) { keys[c] = 0x30000 + ch; continue; }
				int n;
				try { chars[0] = ch; n = gbk.GetBytes(chars, 0, 1, buf, 0); }
				catch (EncoderFallbackException) { n = 0; }
				// Full-width letters get their GBK code here, so 'Ａ' compares apart from 'A'. On
				// SQL Server, Chinese_PRC_CI_AS has no _WS, so it is width-insensitive and treats
				// the two as equal.
				keys[c] = n == 2 ? 0x10000 + (buf[0] << 8 | buf[1]) : 0x20000 + ch;
			}
			return keys;
		}

		/// <summary>The server collation: case-insensitive, trailing spaces ignored.</summary>
		public static int Compare(string a, string b)
		{
			int la = a.Length, lb = b.Length;
			while (la > 0 && a[la - 1] == ' ') la--;
			while (lb > 0 && b[lb - 1] == ' ') lb--;
			int n = Math.Min(la, lb);
			for (int i = 0; i < n; i++)
			{
				int ka = Key[a[i]], kb = Key[b[i]];
				if (ka != kb) return ka < kb ? -1 : 1;
			}
			return la.CompareTo(lb);
		}

		/// <summary>The case-sensitive variant (Chinese_PRC_CS_AS): trailing spaces still ignored.</summary>
		public static int CompareCs(string a, string b)
		{
			int c = Compare(a, b);
			if (c != 0) return c;
			int la = a.TrimEnd(' ').Length, lb = b.TrimEnd(' ').Length;
			return string.CompareOrdinal(a, 0, b, 0, Math.Max(la, lb));
		}

		public static bool CharEq(char a, char b) => Key[a] == Key[b];

		public static EngineError Err(int number, string msg) => new EngineError("\u0002" + number + "\u0002" + msg, number);

		public static void Register(SqliteConnection c)
		{
			c.CreateCollation("TSQL", (a, b) => Compare(a, b));
			c.CreateCollation("TSQL_CS", (a, b) => CompareCs(a, b));
			c.CreateFunction("like", (object p, object v) => Like(v, p, null), true);
			c.CreateFunction("like", (object p, object v, object e) => Like(v, p, e), true);
			c.CreateFunction("tsql_convert", (object v, string spec, long style, string from) => Wrap(() => Conv.Convert(v, TType.FromSpec(spec), (int)style, from == null ? null : TType.FromSpec(from))), true);
			c.CreateFunction("tsql_store", (object v, string spec, string from) => Wrap(() => Conv.Convert(v, TType.FromSpec(spec), 0, from == null ? null : TType.FromSpec(from), true)), true);
			c.CreateFunction("tsql_add", (object a, object b) => Wrap(() => Add(a, b)), true);
			c.CreateFunction("tsql_nz", (object a) => Wrap(() => NotZero(a)), true);
			c.CreateFunction("tsql_right", (object s, object n) => Right(s, n), true);
			c.CreateFunction("tsql_replace", (object s, object a, object b) => Replace(s, a, b), true);
			c.CreateFunction("tsql_charindex", (object a, object s) => CharIndex(a, s, 1L), true);
			c.CreateFunction("tsql_charindex", (object a, object s, object st) => CharIndex(a, s, st), true);
			c.CreateFunction("tsql_patindex", (object p, object s) => PatIndex(p, s), true);
			// A negative count gives an empty string here, whereas SQL Server's SPACE returns NULL
			// for a negative argument.
			c.CreateFunction("tsql_space", (object n) => n == null ? null : new string(' ', (int)Math.Max(0, ToLong(n))), true);
			c.CreateFunction("tsql_replicate", (object s, object n) => Replicate(s, n), true);
			c.CreateFunction("tsql_reverse", (object s) => s == null ? null : Reverse(Text(s)), true);
			c.CreateFunction("tsql_stuff", (object s, object st, object len, object ins) => Stuff(s, st, len, ins), true);
			c.CreateFunction("tsql_str", (object f, object len, object dec) => Str(f, len, dec), true);
			c.CreateFunction("tsql_isnumeric", (object s) => IsNumeric(s), true);
			c.CreateFunction("tsql_isdate", (object s) => s is string str && Conv.TryParseDate(str, out _) && str.Trim().Length > 0 ? 1L : 0L, true);
			c.CreateFunction("tsql_getdate", () => Conv.FormatDate(StatementNow ?? DateTime.Now), false);
			c.CreateFunction("tsql_getutcdate", () => Conv.FormatDate(DateTime.UtcNow), false);
			c.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
			// Gives a fresh value on every call, so each row differs. SQL Server evaluates RAND()
			// without a seed once per query, so every row gets the same value there.
			c.CreateFunction("tsql_rand", () => Random.Shared.NextDouble(), false);
			c.CreateFunction("tsql_dateadd", (string part, object n, object d) => Wrap(() => DateAdd(part, n, d)), true);
			c.CreateFunction("tsql_datediff", (string part, object a, object b) => Wrap(() => DateDiff(part, a, b)), true);
			c.CreateFunction("tsql_datepart", (string part, object d) => Wrap(() => DatePart(part, d)), true);
			c.CreateFunction("tsql_datename", (string part, object d) => Wrap(() => DateName(part, d)), true);
			c.CreateFunction("tsql_round", (object x, object n, object f) => Wrap(() => Round(x, n, f)), true);
			c.CreateFunction("tsql_floor", (object x) => x is double d ? Math.Floor(d) : x, true);
			c.CreateFunction("tsql_ceiling", (object x) => x is double d ? Math.Ceiling(d) : x, true);
			c.CreateFunction("tsql_sign", (object x) => x == null ? null : x is double d ? (object)(double)Math.Sign(d) : (long)Math.Sign(ToLong(x)), true);
			// Always returns float, unlike SQL Server, where POWER takes the type of its first
			// argument. So POWER(2, 0.5) gives 1 there but about 1.414 here.
			c.CreateFunction("tsql_power", (object x, object y) => x == null || y == null ? null : (object)Math.Pow(ToDouble(x), ToDouble(y)), true);
			// A negative argument yields NaN here, while SQL Server raises an invalid floating
			// point operation error.
			c.CreateFunction("tsql_sqrt", (object x) => x == null ? null : (object)Math.Sqrt(ToDouble(x)), true);
			c.CreateFunction("tsql_exp", (object x) => x == null ? null : (object)Math.Exp(ToDouble(x)), true);
			// LOG and LOG10 of zero or a negative number give -Infinity or NaN here instead of SQL
			// Server's invalid floating point operation error.
			c.CreateFunction("tsql_log", (object x) => x == null ? null : (object)Math.Log(ToDouble(x)), true);
			c.CreateFunction("tsql_log10", (object x) => x == null ? null : (object)Math.Log10(ToDouble(x)), true);
			c.CreateFunction("tsql_upper", (object s) => s == null ? null : Text(s).ToUpperInvariant(), true);
			c.CreateFunction("tsql_lower", (object s) => s == null ? null : Text(s).ToLowerInvariant(), true);
			c.CreateFunction("tsql_datalength", (object v, string spec) => DataLength(v, spec), true);
			c.CreateFunction("tsql_raise", (long n, string msg) => Wrap<object>(() => throw Err((int)n, msg)), false);
		}

		static object Wrap<T>(Func<T> f)
		{
			try { return f(); }
			catch (EngineError e) { if (e.Message.StartsWith("\u0002", StringComparison.Ordinal)) throw; throw Err(e.Number, e.Message); }
		}

		static string Text(object v) => v is string s ? s : Conv.ToText(v, null, 0);
		static long ToLong(object v) => v is long l ? l : v is double d ? (long)d : (long)Conv.Convert(v, TType.BigInt);
		static double ToDouble(object v) => v is double d ? d : v is long l ? l : (double)Conv.Convert(v, TType.Float);

		static object Add(object a, object b)
		{
			if (a == null || b == null) return null;
			if (a is string sa && b is string sb) return sa + sb;
			if (a is byte[] ba && b is byte[] bb) { var r = new byte[ba.Length + bb.Length]; ba.CopyTo(r, 0); bb.CopyTo(r, ba.Length); return r; }
			if (a is long la && b is long lb) return la + lb;
			if (a is string) a = Conv.Convert(a, b is long ? TType.BigInt : TType.Float);
			if (b is string) b = Conv.Convert(b, a is long ? TType.BigInt : TType.Float);
			if (a is long x && b is long y) return x + y;
			return ToDouble(a) + ToDouble(b);
		}

		static object NotZero(object a)
		{
			if (a is long l && l == 0 || a is double d && d == 0) throw Err(8134, "Divide by zero error encountered.");
			return a;
		}

		static object Right(object s, object n)
		{
			if (s == null || n == null) return null;
			string str = Text(s); long k = ToLong(n);
			if (k < 0) throw Err(536, "Invalid length parameter passed to the right function.");
			return k >= str.Length ? str : str.Substring(str.Length - (int)k);
		}

		static object Replace(object s, object a, object b)
		{
			if (s == null || a == null || b == null) return null;
			string str = Text(s), find = Text(a), rep = Text(b);
			if (find.Length == 0) return str;
			var sb = new StringBuilder();
			int i = 0;
			while (i < str.Length)
			{
				if (i + find.Length <= str.Length && MatchAt(str, i, find)) { sb.Append(rep); i += find.Length; }
				else sb.Append(str[i++]);
			}
			return sb.ToString();
		}

		static bool MatchAt(string s, int i, string f)
		{
			for (int k = 0; k < f.Length; k++) if (!CharEq(s[i + k], f[k])) return false;
			return true;
		}

		static object CharIndex(object a, object s, object st)
		{
			if (a == null || s == null) return null;
			string find = Text(a), str = Text(s);
			long start = st == null ? 1 : Math.Max(1, ToLong(st));
			if (find.Length == 0) return 0L;
			for (int i = (int)start - 1; i + find.Length <= str.Length; i++)
				if (MatchAt(str, i, find)) return (long)(i + 1);
			return 0L;
		}

		static object PatIndex(object p, object s)
		{
			if (p == null || s == null) return null;
			string pat = Text(p), str = Text(s);
			bool anyStart = pat.StartsWith("%", StringComparison.Ordinal);
			string rest = anyStart ? pat.Substring(1) : pat;
			for (int i = 0; i <= str.Length; i++)
			{
				if (LikeMatch(str, i, rest, 0, '\0')) return (long)(i + 1);
				if (!anyStart) break;
			}
			return 0L;
		}

		static object Replicate(object s, object n)
		{
			if (s == null || n == null) return null;
			long k = ToLong(n); if (k < 0) return null;
			var sb = new StringBuilder(); string str = Text(s);
			for (long i = 0; i < k; i++) sb.Append(str);
			return sb.ToString();
		}

		static string Reverse(string s) { var a = s.ToCharArray(); Array.Reverse(a); return new string(a); }

		static object Stuff(object s, object st, object len, object ins)
		{
			if (s == null || st == null || len == null) return null;
			string str = Text(s); long start = ToLong(st), l = ToLong(len);
			if (start < 1 || start > str.Length || l < 0) return null;
			int from = (int)start - 1, cnt = (int)Math.Min(l, str.Length - from);
			return str.Substring(0, from) + (ins == null ? "" : Text(ins)) + str.Substring(from + cnt);
		}

		static object Str(object f, object len, object dec)
		{
			if (f == null) return null;
			int l = len == null ? 10 : (int)ToLong(len), d = dec == null ? 0 : (int)Math.Min(16, ToLong(dec));
			string r = Math.Round(ToDouble(f), d, MidpointRounding.AwayFromZero).ToString("F" + d, Inv);
			if (r.Length > l)
			{
				// drop decimals first, then overflow to stars
				string r0 = Math.Round(ToDouble(f), 0, MidpointRounding.AwayFromZero).ToString("F0", Inv);
				if (r0.Length > l) return new string('*', l);
				int room = l - r0.Length - 1;
				r = room > 0 ? Math.Round(ToDouble(f), room, MidpointRounding.AwayFromZero).ToString("F" + room, Inv) : r0;
			}
			return r.PadLeft(l);
		}

		static object IsNumeric(object s)
		{
			if (s == null) return 0L;
			if (s is long || s is double) return 1L;
			string t = Text(s).Trim();
			if (t.Length == 0) return 0L;
			return double.TryParse(t.TrimStart('$'), NumberStyles.Any, Inv, out _) ? 1L : 0L;
		}

		static object DataLength(object v, string spec)
		{
			if (v == null) return null;
			var t = spec == null ? null : TType.FromSpec(spec);
			switch (v)
			{
				case string s:
					if (t != null && t.Class == TClass.DateTime) return 8L;
					if (t != null && t.Class == TClass.Guid) return 16L;
					if (t != null && !t.IsUnicode && t.Class == TClass.String) return (long)Encoding.GetEncoding(936).GetByteCount(s);
					return (long)s.Length * 2;
				case byte[] b: return (long)b.Length;
				case long _: return t == null ? 4L : t.Name == "bigint" ? 8L : t.Name == "smallint" ? 2L : t.Name == "tinyint" || t.Name == "bit" ? 1L : 4L;
				case double _: return t != null && t.Class == TClass.Decimal ? 9L : 8L;
			}
			return null;
		}

		// ---------------- LIKE ----------------
		static object Like(object v, object p, object e)
		{
			if (v == null || p == null) return null;
			string s = Text(v), pat = Text(p);
			// An empty escape string means no escape, and a longer one uses only its first
			// character. SQL Server rejects an escape that is not exactly one character with an
			// error.
			char esc = e == null ? '\0' : Text(e).Length > 0 ? Text(e)[0] : '\0';
			if (LikeMatch(s, 0, pat, 0, esc)) return 1L;
			// char(n) values carry trailing blanks that LIKE does not see
			if (s.Length > 0 && s[s.Length - 1] == ' ')
			{
				string t = s.TrimEnd(' ');
				if (LikeMatch(t, 0, pat, 0, esc)) return 1L;
			}
			return 0L;
		}

		/// <summary>T-SQL LIKE: % _ [abc] [a-z] [^abc], case-insensitive; s from si must match p from pi.</summary>
		public static bool LikeMatch(string s, int si, string p, int pi, char esc)
		{
			while (pi < p.Length)
			{
				char pc = p[pi];
				if (esc != '\0' && pc == esc && pi + 1 < p.Length)
				{
					if (si >= s.Length || !CharEq(s[si], p[pi + 1])) return false;
					si++; pi += 2; continue;
				}
				if (pc == '%')
				{
					while (pi < p.Length && p[pi] == '%') pi++;
					if (pi == p.Length) return true;
					for (int k = si; k <= s.Length; k++)
						if (LikeMatch(s, k, p, pi, esc)) return true;
					return false;
				}
				if (si >= s.Length) return false;
				if (pc == '_') { si++; pi++; continue; }
				if (pc == '[')
				{
					int close = p.IndexOf(']', pi + 1);
					if (close > pi + 1 || close == pi + 1 && p.IndexOf(']', pi + 2) > 0)
					{
						if (close == pi + 1) close = p.IndexOf(']', pi + 2);
						string set = p.Substring(pi + 1, close - pi - 1);
						bool neg = set.Length > 1 && set[0] == '^';
						if (neg) set = set.Substring(1);
						bool hit = false;
						char c = s[si];
						for (int k = 0; k < set.Length; k++)
						{
							if (k + 2 < set.Length && set[k + 1] == '-')
							{
								int kc = Key[c];
								if (kc >= Key[set[k]] && kc <= Key[set[k + 2]]) hit = true;
								k += 2;
							}
							else if (CharEq(c, set[k])) hit = true;
						}
						if (hit == neg) return false;
						si++; pi = close + 1; continue;
					}
				}
				if (!CharEq(s[si], pc)) return false;
				si++; pi++;
			}
			return si == s.Length;
		}

		// ---------------- dates ----------------
		public static string NormPart(string part)
		{
			switch (part.ToLowerInvariant())
			{
				case "year": case "yy": case "yyyy": return "year";
				case "quarter": case "qq": case "q": return "quarter";
				case "month": case "mm": case "m": return "month";
				case "dayofyear": case "dy": case "y": return "dayofyear";
				case "day": case "dd": case "d": return "day";
				case "week": case "wk": case "ww": return "week";
				case "weekday": case "dw": case "w": return "weekday";
				case "hour": case "hh": return "hour";
				case "minute": case "mi": case "n": return "minute";
				case "second": case "ss": case "s": return "second";
				case "millisecond": case "ms": return "millisecond";
			}
			return null;
		}

		static object DateAdd(string part, object n, object d)
		{
			if (n == null || d == null) return null;
			var dt = Conv.ToDateTime(d);
			double num = ToDouble(n);
			int k = (int)Math.Truncate(num);
			switch (part)
			{
				case "year": dt = dt.AddYears(k); break;
				case "quarter": dt = dt.AddMonths(3 * k); break;
				case "month": dt = dt.AddMonths(k); break;
				case "dayofyear": case "day": case "weekday": dt = dt.AddDays(k); break;
				case "week": dt = dt.AddDays(7 * k); break;
				case "hour": dt = dt.AddHours(k); break;
				case "minute": dt = dt.AddMinutes(k); break;
				case "second": dt = dt.AddSeconds(k); break;
				case "millisecond": dt = dt.AddMilliseconds(k); break;
				case "days": dt = dt.AddDays(num); break; // datetime + number
			}
			return Conv.FormatDate(dt);
		}

		static object DateDiff(string part, object a, object b)
		{
			if (a == null || b == null) return null;
			var x = Conv.ToDateTime(a); var y = Conv.ToDateTime(b);
			switch (part)
			{
				case "year": return (long)(y.Year - x.Year);
				case "quarter": return (long)((y.Year * 4 + (y.Month - 1) / 3) - (x.Year * 4 + (x.Month - 1) / 3));
				case "month": return (long)((y.Year * 12 + y.Month) - (x.Year * 12 + x.Month));
				case "dayofyear": case "day": return (long)(y.Date - x.Date).TotalDays;
				case "week": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7);
				case "weekday": return (long)(y.Date - x.Date).TotalDays;
				case "hour": return (long)(Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
				case "minute": return (long)(Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
				case "second": return (long)(Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
				case "millisecond": return (long)(y - x).TotalMilliseconds;
			}
			return null;
		}

		static long Trunc(DateTime d, long unit) => d.Ticks / unit * unit;

		static object DatePart(string part, object d)
		{
			if (d == null) return null;
			var dt = Conv.ToDateTime(d);
			switch (part)
			{
				case "year": return (long)dt.Year;
				case "quarter": return (long)((dt.Month - 1) / 3 + 1);
				case "month": return (long)dt.Month;
				case "dayofyear": return (long)dt.DayOfYear;
				case "day": return (long)dt.Day;
				case "week":
					{
						var jan1 = new DateTime(dt.Year, 1, 1);
						return (long)((dt.DayOfYear - 1 + (int)jan1.DayOfWeek) / 7 + 1);
					}
				case "weekday": return (long)((int)dt.DayOfWeek + 1);
				case "hour": return (long)dt.Hour;
				case "minute": return (long)dt.Minute;
				case "second": return (long)dt.Second;
				case "millisecond": return (long)dt.Millisecond;
			}
			return null;
		}

		static object DateName(string part, object d)
		{
			if (d == null) return null;
			var dt = Conv.ToDateTime(d);
			// names as a 简体中文 server gives them: months '01'..'12', weekdays 星期日..星期六
			if (part == "month") return dt.Month.ToString("00", Inv);
			if (part == "weekday") return "星期" + "日一二三四五六"[(int)dt.DayOfWeek];
			var v = DatePart(part, d);
			return v == null ? null : Convert.ToString(v, Inv);
		}

		static object Round(object x, object n, object f)
		{
			if (x == null || n == null) return null;
			int digits = (int)ToLong(n);
			bool trunc = f != null && ToLong(f) != 0;
			if (x is long l)
			{
				if (digits >= 0) return l;
				long pow = (long)Math.Pow(10, -digits);
				long q = l / pow * pow;
				if (!trunc && Math.Abs(l - q) * 2 >= pow) q += Math.Sign(l) * pow;
				return q;
			}
			double d = ToDouble(x);
			if (digits >= 0)
			{
				if (trunc) { double m = Math.Pow(10, digits); return Math.Truncate(d * m) / m; }
				return (double)Math.Round((decimal)d, Math.Min(digits, 28), MidpointRounding.AwayFromZero);
			}
			double p = Math.Pow(10, -digits);
			return trunc ? Math.Truncate(d / p) * p : Math.Round(d / p, MidpointRounding.AwayFromZero) * p;
		}
	}
}
