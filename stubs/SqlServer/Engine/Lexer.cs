// Stands in for SQL Server: the tokenizer of the T-SQL text the program and db/ send.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
	public enum Tk { Ident, QuotedIdent, Var, SysVar, Number, String, Binary, Op, Eof }

	public sealed class Token
	{
		public Tk Kind;
		public string Text;      // identifier/keyword text, string value, operator
		public bool Unicode;     // N'..'
		public int Pos, End, Line;

		public bool Is(string word) => (Kind == Tk.Ident) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		public bool IsOp(string op) => Kind == Tk.Op && Text == op;
		public override string ToString() => Kind == Tk.Eof ? "end of batch" : Text;
	}

	public static class Lexer
	{
		public static List<Token> Tokenize(string sql)
		{
			var list = new List<Token>();
			int i = 0, line = 1, n = sql.Length;
			while (true)
			{
				// whitespace and comments
				while (i < n)
				{
					char c = sql[i];
					if (c == '\n') { line++; i++; }
					else if (char.IsWhiteSpace(c) || c == '\u3000' || c == '\uFEFF') i++;
					else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
					{
						while (i < n && sql[i] != '\n') i++;
					}
					else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
					{
						int depth = 1; i += 2;
						while (i < n && depth > 0)
						{
							if (sql[i] == '\n') line++;
							if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
							else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; }
							else i++;
						}
					}
					else break;
				}
				if (i >= n) { list.Add(new Token { Kind = Tk.Eof, Text = "", Pos = n, Line = line }); return list; }
				int start = i;
				char ch = sql[i];
				var t = new Token { Pos = start, Line = line };
				if ((ch == 'N' || ch == 'n') && i + 1 < n && sql[i + 1] == '\'')
				{
					i++;
					t.Kind = Tk.String; t.Unicode = true; t.Text = ReadQuoted(sql, ref i, '\'', '\'', ref line);
				}
				else if (ch == '\'')
				{
					t.Kind = Tk.String; t.Text = ReadQuoted(sql, ref i, '\'', '\'', ref line);
				}
				else if (ch == '[')
				{
					t.Kind = Tk.QuotedIdent; t.Text = ReadQuoted(sql, ref i, '[', ']', ref line);
				}
				else if (ch == '"')
				{
					t.Kind = Tk.QuotedIdent; t.Text = ReadQuoted(sql, ref i, '"', '"', ref line);
				}
				else if (ch == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
				{
					i += 2;
					while (i < n && Uri.IsHexDigit(sql[i])) i++;
					t.Kind = Tk.Binary; t.Text = sql.Substring(start + 2, i - start - 2);
				}
				else if (char.IsDigit(ch) || (ch == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
				{
					while (i < n && char.IsDigit(sql[i])) i++;
					if (i < n && sql[i] == '.') { i++; while (i < n && char.IsDigit(sql[i])) i++; }
					if (i < n && (sql[i] == 'e' || sql[i] == 'E'))
					{
						int j = i + 1;
						if (j < n && (sql[j] == '+' || sql[j] == '-')) j++;
						if (j < n && char.IsDigit(sql[j])) { i = j; while (i < n && char.IsDigit(sql[i])) i++; }
					}
					t.Kind = Tk.Number; t.Text = sql.Substring(start, i - start);
				}
				else if (ch == '@')
				{
					bool sys = i + 1 < n && sql[i + 1] == '@';
					i += sys ? 2 : 1;
					while (i < n && IsIdentChar(sql[i])) i++;
					t.Kind = sys ? Tk.SysVar : Tk.Var; t.Text = sql.Substring(start, i - start);
				}
				else if (IsIdentStart(ch))
				{
					while (i < n && IsIdentChar(sql[i])) i++;
					t.Kind = Tk.Ident; t.Text = sql.Substring(start, i - start);
				}
				else
				{
					string two = i + 1 < n ? sql.Substring(i, 2) : "";
					if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "!<" || two == "!>" || two == "*=" || two == "=*"
						|| two == "+=" || two == "-=" || two == "/=" || two == "%=" || two == "&=" || two == "|=" || two == "^=" || two == "::")
					{
						// "=*" only as the old outer join: not "= *" in "count(*)=..." (that would be "*)=")
						i += 2; t.Text = two;
					}
					else { i++; t.Text = ch.ToString(); }
					t.Kind = Tk.Op;
				}
				t.End = i;
				list.Add(t);
			}
		}

		static string ReadQuoted(string sql, ref int i, char open, char close, ref int line)
		{
			var sb = new StringBuilder();
			i++; // opening
			while (true)
			{
				if (i >= sql.Length) throw new EngineError("Unclosed quotation mark after the character string '" + sb + "'.", 105, 15);
				char c = sql[i];
				if (c == close)
				{
					if (i + 1 < sql.Length && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
					i++; return sb.ToString();
				}
				if (c == '\n') line++;
				sb.Append(c); i++;
			}
		}

		public static bool IsIdentStart(char c) => char.IsLetter(c) || c == '_' || c == '#' || c > 0x7f && !char.IsWhiteSpace(c) && !IsCjkPunct(c);
		public static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c == '@' || c > 0x7f && !char.IsWhiteSpace(c) && !IsCjkPunct(c);
		static bool IsCjkPunct(char c) => c == '\uFF08' || c == '\uFF09' || c == '\uFF0C' || c == '\u3000' || c == '\uFF1B' || c == '\uFEFF';

		/// <summary>Splits a script into batches on lines that hold only GO.</summary>
		public static List<(string Text, int Line)> SplitBatches(string script)
		{
			var res = new List<(string, int)>();
			var sb = new StringBuilder();
			int lineNo = 0, startLine = 1;
			bool inComment = false;
			foreach (var raw in script.Replace("\r\n", "\n").Split('\n'))
			{
				lineNo++;
				string t = raw.Trim();
				int dash = t.IndexOf("--", StringComparison.Ordinal);
				if (dash >= 0 && !inComment) t = t.Substring(0, dash).Trim();
				// GO followed by a count only ends the batch here: the count is dropped and the
				// batch is added once, whereas sqlcmd and SSMS run it that many times.
				if (!inComment && (string.Equals(t, "GO", StringComparison.OrdinalIgnoreCase) || t.StartsWith("GO ", StringComparison.OrdinalIgnoreCase) && t.Substring(3).Trim().Length > 0 && char.IsDigit(t.Substring(3).Trim()[0])))
				{
					if (sb.ToString().Trim().Length > 0) res.Add((sb.ToString(), startLine));
					sb.Clear(); startLine = lineNo + 1;
					continue;
				}
				// track /* */ so that a GO inside a block comment does not split
				for (int k = 0; k < raw.Length - 1; k++)
				{
					if (!inComment && raw[k] == '-' && raw[k + 1] == '-') break;
					if (!inComment && raw[k] == '/' && raw[k + 1] == '*') { inComment = true; k++; }
					else if (inComment && raw[k] == '*' && raw[k + 1] == '/') { inComment = false; k++; }
				}
				sb.Append(raw).Append('\n');
			}
			if (sb.ToString().Trim().Length > 0) res.Add((sb.ToString(), startLine));
			return res;
		}
	}
}
