/*
 * Static helpers run short SQL Server commands against the connection string in the
 * BrametraSqlConnectionString app setting: they write user log rows, walk the menu table through
 * its 组别 and 菜单编号 columns, check help files and parameters, and turn filter text into a
 * parameterized condition. The methods that query directly each build their own SqlConnection and
 * SqlCommand, open the connection just before executing and close it afterwards, so no connection
 * is shared between calls. The instance methods run no SQL themselves; each creates a fresh
 * DBZenberia, forwards the call and returns what it gives back.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;

namespace brametra
{
    public class DBUtil
    {
        // 将引号替换掉.
        internal static string EscapeQuotes(string value)
        {
            // A null value passes through as null; when the result is later handed to
            // string.Format, null is written as an empty string, so a null name ends up as ''.
            if (value == null)
                return null;
            // Doubling each quote lets the value sit inside a '...' SQL literal: a'b becomes a''b.
            return value.Replace("'", "''");
        }

        // 筛选对话框拼出的条件 (字段 运算符 值, 以 and/or 相连, 可加括号; 字段也可是 convert(char(n),表.列,样式)) 中的值改为 command 的参数,
        // 返回带参数名的条件; 其他写法抛出 FormatException.
        public static string ParameterizeFilter(string clause, SqlCommand command)
        {
            // A null clause is treated as empty, and an empty clause leaves expectCondition set,
            // so it is rejected as incomplete at the end rather than returning an empty condition.
            if (clause == null)
                clause = "";
            string result = "";
            // i is the read position in clause and depth counts '(' not yet closed.
            // expectCondition is true while a condition or '(' must come next, and false while a
            // connector or ')' must come next.
            int i = 0, depth = 0;
            bool expectCondition = true;
            // Example: name like 'a%' and (age >= 3 or x = 'b''c') becomes name like @Filter0 and
            // (age>=@Filter1 or x=@Filter2), with parameter values a%, 3 as a decimal, and b'c,
            // when the command starts with no parameters.
            while (true)
            {
                while (i < clause.Length && char.IsWhiteSpace(clause[i]))
                    i++;
                if (i == clause.Length)
                    break;
                if (!expectCondition)
                {
                    // A ')' is accepted only after a complete condition and only while a '(' is
                    // open. At depth 0 it falls through to ReadFilterWord, which reads nothing
                    // there, so the error names an empty connector.
                    if (clause[i] == ')' && depth > 0)
                    {
                        depth--;
                        result += ")";
                        i++;
                        continue;
                    }
                    // Connectors are matched in any case and written back in lower case between
                    // single spaces.
                    string logic = ReadFilterWord(clause, ref i).ToLower();
                    if (logic != "and" && logic != "or")
                        throw new FormatException("无法识别的连接词: " + logic);
                    result += " " + logic + " ";
                    expectCondition = true;
                    continue;
                }
                if (clause[i] == '(')
                {
                    depth++;
                    result += "(";
                    i++;
                    continue;
                }
                // The field is a run of letters, digits, '_' and '.', so dotted names such as 表.列
                // and CJK column names are accepted. A quote, operator or other symbol here yields
                // an empty word and is rejected, as is a word that starts with a digit.
                string field = ReadFilterWord(clause, ref i);
                if (field == "" || char.IsDigit(field[0]))
                    throw new FormatException("无法识别的字段: " + clause.Substring(i));
                // The convert pattern is tried against the text after the word but used only when
                // the word is convert. The matched argument list is then appended verbatim, so
                // convert(char(10),t.d,120) stays one field.
                Match convert = Regex.Match(clause.Substring(i), @"^\(\s*char\s*\(\s*\d+\s*\)\s*,\s*[\w.]+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase);
                if (field.ToLower() == "convert" && convert.Success)
                {
                    field += convert.Value;
                    i += convert.Length;
                }
                while (i < clause.Length && char.IsWhiteSpace(clause[i]))
                    i++;
                string op = null;
                // Two-character operators are listed before their one-character prefixes so that
                // <= and <> are not read as < followed by a stray character.
                foreach (string candidate in new string[] { "<=", ">=", "!=", "<>", "=", "<", ">" })
                {
                    if (string.CompareOrdinal(clause, i, candidate, 0, candidate.Length) == 0)
                    {
                        op = candidate;
                        i += candidate.Length;
                        break;
                    }
                }
                // Without a symbolic operator, the next word must be like, in any case. It is
                // padded with spaces because it would otherwise run into the field and parameter
                // names.
                if (op == null)
                {
                    op = " " + ReadFilterWord(clause, ref i).ToLower() + " ";
                    if (op != " like ")
                        throw new FormatException("无法识别的运算符: " + op.Trim());
                }
                while (i < clause.Length && char.IsWhiteSpace(clause[i]))
                    i++;
                object value;
                // A quoted value is unescaped. A doubled quote inside adds one quote to text, the
                // first single quote ends the value, and reaching the end of clause first throws.
                if (i < clause.Length && clause[i] == '\'')
                {
                    string text = "";
                    for (i++; ; i++)
                    {
                        if (i == clause.Length)
                            throw new FormatException("引号不成对");
                        if (clause[i] == '\'')
                        {
                            // A doubled quote skips its first half here, so the second half is
                            // appended as the literal character.
                            if (i + 1 < clause.Length && clause[i + 1] == '\'')
                                i++;
                            else
                                break;
                        }
                        text += clause[i];
                    }
                    // Steps over the closing quote that the loop stopped on.
                    i++;
                    value = text;
                }
                else
                {
                    // An unquoted value is scanned as an optional sign, then digits and dots, then
                    // an exponent. After e or E, the next character (sign or first digit) is
                    // skipped unchecked and the remaining digits are taken, so 1.5e-3 is read
                    // whole.
                    int start = i;
                    if (i < clause.Length && (clause[i] == '-' || clause[i] == '+'))
                        i++;
                    while (i < clause.Length && (char.IsDigit(clause[i]) || clause[i] == '.'))
                        i++;
                    if (i + 1 < clause.Length && (clause[i] == 'e' || clause[i] == 'E'))
                    {
                        for (i += 2; i < clause.Length && char.IsDigit(clause[i]); )
                            i++;
                    }
                    // Parsing uses the invariant culture, so the decimal separator is always a
                    // dot. An empty or malformed scan, such as - alone or 1.2.3, becomes a
                    // FormatException naming the rest of the clause; other parse errors such as
                    // OverflowException are not rewrapped.
                    try
                    {
                        value = decimal.Parse(clause.Substring(start, i - start), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        throw new FormatException("无法识别的值: " + clause.Substring(start));
                    }
                }
                // Parameter names continue from the command's current parameter count, so a
                // command that already holds two parameters starts at @Filter2.
                string name = "@Filter" + command.Parameters.Count;
                command.Parameters.Add(new SqlParameter(name, value));
                result += field + op + name;
                expectCondition = false;
            }
            // A clause that is empty, ends after a connector, or leaves a '(' open is rejected
            // here.
            if (expectCondition || depth != 0)
                throw new FormatException("筛选条件不完整");
            return result;
        }

        /// <summary>
        /// Reads a word starting at i and leaves i just after it. The word may be empty, in which
        /// case i does not move.
        /// </summary>
        private static string ReadFilterWord(string clause, ref int i)
        {
            int start = i;
            while (i < clause.Length && (char.IsLetterOrDigit(clause[i]) || clause[i] == '_' || clause[i] == '.'))
                i++;
            return clause.Substring(start, i - start);
        }

        /// <summary>
        /// Writes one log row stamped with the local time. EventDescription must not be null,
        /// because Replace is called on it before any check. The user name, address and data number
        /// go through EscapeQuotes, so a null in them is written as ''.
        /// </summary>
        public static void WriteLog(string UserName, string RemoteIP, string MenuID, string DataID, string EventDescription)
        {
            EventDescription = EventDescription.Replace("'", "''");	// 将引号替换掉.

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            // A null data number, or the text null in any case, is written as an unquoted SQL
            // NULL; any other value is quoted.
            if (DataID==null || DataID.ToLower()=="null")
                theSqlCommand.CommandText = string.Format(
                        "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) Values ('{0}', '{1}', '{2}', @MenuID, {3}, '{4}')",
                        DateTime.Now, EscapeQuotes(UserName), EscapeQuotes(RemoteIP), "null", EventDescription);
            else
                theSqlCommand.CommandText = string.Format(
                        "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) Values ('{0}', '{1}', '{2}', @MenuID, '{3}', '{4}')",
                        DateTime.Now, EscapeQuotes(UserName), EscapeQuotes(RemoteIP), EscapeQuotes(DataID), EventDescription);

            // The menu number is bound as a parameter rather than formatted in, with the same null
            // rule as the data number, mapped to DBNull.
            theSqlCommand.Parameters.Add(new SqlParameter("@MenuID",
                (MenuID == null || MenuID.ToLower() == "null") ? (object)DBNull.Value : MenuID));

            theSqlConnection.Open();
            theSqlCommand.ExecuteNonQuery();
            theSqlConnection.Close();
        }

        /// <summary>
        /// Same as the string overload, except that the menu number is formatted straight into the
        /// SQL as an unquoted integer and so can never be NULL.
        /// </summary>
        public static void WriteLog(string UserName, string RemoteIP, int MenuID, string DataID, string EventDescription)
        {
            EventDescription = EventDescription.Replace("'", "''");	// 将引号替换掉.

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            if (DataID==null || DataID.ToLower()=="null")
                theSqlCommand.CommandText = string.Format(
                    "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) Values ('{0}', '{1}', '{2}', {3}, {4}, '{5}')",
                    DateTime.Now, EscapeQuotes(UserName), EscapeQuotes(RemoteIP), MenuID, "null", EventDescription);
            else
                theSqlCommand.CommandText = string.Format(
                    "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) Values ('{0}', '{1}', '{2}', {3}, '{4}', '{5}')",
                    DateTime.Now, EscapeQuotes(UserName), EscapeQuotes(RemoteIP), MenuID, EscapeQuotes(DataID), EventDescription);

            theSqlConnection.Open();
            theSqlCommand.ExecuteNonQuery();
            theSqlConnection.Close();

        }

        /// <summary>
        /// Returns the 组别 of the first row found for this 菜单编号, or -1 when there is no such row;
        /// for example, a menu whose 组别 is 3 yields 3.
        /// </summary>
        public static int GetParentMenu(int MenuID)
        {
            int retMenuID;

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            theSqlCommand.CommandText = "select 组别 from 基础信息_软件菜单 where 菜单编号=" + MenuID;

            theSqlConnection.Open();
            SqlDataReader theSqlDataReader = theSqlCommand.ExecuteReader();
            if (theSqlDataReader.Read())
            {
                retMenuID = (int)theSqlDataReader[0];
                theSqlDataReader.Close();
                theSqlConnection.Close();
                return (int) retMenuID;
            }

            theSqlDataReader.Close();
            theSqlConnection.Close();
            return -1;
        }

        /// <summary>
        /// Returns the 菜单编号 of each row whose 组别 equals MenuID, in 顺序 order. When there are none,
        /// it returns null rather than an empty array.
        /// </summary>
        public static int[] GetSubMenu(int MenuID)
        {
            int[] tmpMenuID;
            int[] retMenuID;
            int Num;		// 列表中找到的菜单数字.

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            theSqlCommand.CommandText = "select 菜单编号 from 基础信息_软件菜单 where 组别=" + MenuID + "order by 顺序";
            theSqlConnection.Open();
            SqlDataReader theSqlDataReader = theSqlCommand.ExecuteReader();

            if (!theSqlDataReader.Read())
            {
                theSqlDataReader.Close();
                theSqlConnection.Close();
                return null;
            }

            // The first row was already consumed by the check above, so it is stored at index 0
            // and the loop continues from 1. When the loop ends, Num equals the number of rows
            // read.
            tmpMenuID = new int[200];
            tmpMenuID[0] = (int)theSqlDataReader[0];

            for (Num=1; theSqlDataReader.Read(); Num++)
                tmpMenuID[Num] = (int)theSqlDataReader[0];

            theSqlDataReader.Close();
            theSqlConnection.Close();

            // Copies the rows into an array sized exactly to the count, walking Num down from the
            // last index to 0. For example, three rows give Num 3, an array of length 3, and
            // copies at indexes 2, 1 and 0.
            retMenuID = new int[Num];
            Num--;
            for (; Num >= 0; Num--)
                retMenuID[Num] = tmpMenuID[Num];

            return (int[]) retMenuID;
        }

        /// <summary>
        /// True when at least one menu row has 组别 equal to MenuID; only the presence of a first row
        /// is checked. MenuID must not be null, since ToString is called on it.
        /// </summary>
        public static bool HasSubMenu(string MenuID)
        {
			bool result = false;

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            theSqlCommand.CommandText = "select 菜单编号 from 基础信息_软件菜单 where 组别=@MenuID";
            theSqlCommand.Parameters.Add(new SqlParameter("@MenuID", MenuID.ToString()));
            theSqlConnection.Open();
            SqlDataReader theSqlDataReader = theSqlCommand.ExecuteReader();

            if (theSqlDataReader.Read())
				result = true;
            theSqlDataReader.Close();
            theSqlConnection.Close();
			return result;
        }

        /// <summary>
        /// True when a row with exactly this 文件名称 exists. Quotes in FileName are doubled before the
        /// name is placed in the literal.
        /// </summary>
        public static bool IsHelpExists(string FileName)
        {
            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            theSqlCommand.CommandText = "select 文件名称 from 系统数据_帮助文件 where 文件名称='" + FileName.Replace("'", "''") + "'";
            theSqlConnection.Open();
            SqlDataReader theSqlDataReader = theSqlCommand.ExecuteReader();
            if (theSqlDataReader.Read())
            {
                theSqlDataReader.Close();
                theSqlConnection.Close();
                return true;
            }

            theSqlDataReader.Close();
            theSqlConnection.Close();
            return false;
        }

        /// <summary>
        /// Returns the 窗口大小 text of the menu row, or null when there is no such row. A row whose
        /// value is NULL gives an empty string instead, because DBNull converts to "".
        /// </summary>
        public static string GetMenuDialogSize(string MenuID)
        {
            string size;

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            theSqlCommand.CommandText = "select 窗口大小 from 基础信息_软件菜单 where 菜单编号=@MenuID";
            theSqlCommand.Parameters.Add(new SqlParameter("@MenuID", MenuID));

            theSqlConnection.Open();
            SqlDataReader theSqlDataReader = theSqlCommand.ExecuteReader();
            if (theSqlDataReader.Read())
            {
                size = theSqlDataReader[0].ToString();
                theSqlDataReader.Close();
                theSqlConnection.Close();
                return size;
            }
            
            theSqlDataReader.Close();
            theSqlConnection.Close();
            return null;
        }

        /// <summary>
        /// Runs the query through a new DatabaseCenter_Brametra and returns, from its DataSet, the
        /// table named after the source table. The two lookups below follow the same pattern.
        /// </summary>
        public static DataTable GetMenuInformationByMenuID(int nMenuID)
        {
            DatabaseCenter_Brametra theDatabaseCenter = new DatabaseCenter_Brametra();
            string str = string.Format(
                "SELECT * FROM 基础信息_软件菜单 WHERE 菜单编号={0}", nMenuID);
            theDatabaseCenter.ExecuteSelectCommand(str, "基础信息_软件菜单");

            // The table remains owned by the temporary DatabaseCenter_Brametra's DataSet.
            return theDatabaseCenter.theDataSet.Tables["基础信息_软件菜单"];

        }

        /// <summary>
        /// Returns the 实施向导_向导链接 rows for the menu, fetched the same way as the menu lookup above
        /// and returned without copying the table.
        /// </summary>
        public static DataTable GetGuidanceInformationByMenuID(int nMenuID)
        {
            DatabaseCenter_Brametra theDatabaseCenter = new DatabaseCenter_Brametra();
            string str = string.Format(
                "SELECT * FROM 实施向导_向导链接 WHERE 菜单编号={0}", nMenuID);
            theDatabaseCenter.ExecuteSelectCommand(str, "实施向导_向导链接");

            return theDatabaseCenter.theDataSet.Tables["实施向导_向导链接"];

        }

        /// <summary>
        /// Returns all columns of the 系统数据_参数规则 row with this 参数编号;
        /// DBZenberia.GetSystemParameterValue reads only the 设置值 column of the same row.
        /// </summary>
        public static DataTable GetSystemParameter(int nParameterID)
        {
            DatabaseCenter_Brametra theDatabaseCenter = new DatabaseCenter_Brametra();
            string str = string.Format(
                "SELECT * FROM 系统数据_参数规则 WHERE (参数编号 = {0})", nParameterID);
            theDatabaseCenter.ExecuteSelectCommand(str, "系统数据_参数规则");

            return theDatabaseCenter.theDataSet.Tables["系统数据_参数规则"];

        }

        /// <summary>
        /// Writes a log row with only the time, user, address and description; 菜单编号 and 数据编号 are
        /// left out of the insert. EventDescription must not be null.
        /// </summary>
        public static void WriteLog(string UserName, string RemoteIP, string EventDescription)
        {
            EventDescription = EventDescription.Replace("'", "''");	// 将引号替换掉.

            SqlCommand theSqlCommand = new SqlCommand();
            SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
            theSqlCommand.Connection = theSqlConnection;

            theSqlCommand.CommandText = string.Format(
                "Insert Into 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 事件描述) Values ('{0}', '{1}', '{2}', '{3}')",
                DateTime.Now, EscapeQuotes(UserName), EscapeQuotes(RemoteIP), EventDescription);

            theSqlConnection.Open();
            theSqlCommand.ExecuteNonQuery();
            theSqlConnection.Close();

        }

        public Type GetTableFieldType(string strTableName, string strFieldName)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            // The DBZenberia method takes the field name first, so the arguments are swapped here on
            // purpose.
            return theDBZenberia.GetTableFieldType(strFieldName, strTableName);
        }

        /// <summary>
        /// Passes the table and field names on in the order they arrive, unlike GetTableFieldType
        /// above.
        /// </summary>
        public string GetTableFieldSqlType(string strTableName, string strFieldName)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            return theDBZenberia.GetFieldTypeOfDatabase(strTableName, strFieldName);
        }

        public string[] GetAllFieldsNamesFromTable(string strTableName)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            return theDBZenberia.GetAllFieldsNamesFromTableEX(strTableName);
        }

        public string[] GetAllFieldsNamesFromTable(string strTableName, int iStart)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            return theDBZenberia.GetAllFieldsNamesFromTableEX(strTableName, iStart);
        }

        /// <summary>
        /// Returns the table named strTableName straight from the temporary DBZenberia's DataSet
        /// without copying it, unlike ExecuteSelectCommand below.
        /// </summary>
        public DataTable GetAllFieldsDescriptionFromTable(string strTableName)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            theDBZenberia.GetAllFieldsDescriptionFromTable(strTableName);
            return theDBZenberia.theDataSet.Tables[strTableName];
        }

        public string ExecuteModifyCommand(string strCommandText)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            return theDBZenberia.ExecuteModifyCommand(strCommandText);
        }

        public string[][] GetAllFieldsNamesTypesFromTable(string strTableName)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            return theDBZenberia.GetAllFieldsNamesTypesFromTable(strTableName);
        }

        /// <summary>
        /// The count-like return value of DBZenberia.ExecuteSelectCommand is passed back unchanged,
        /// and the rows come back through dtResult.
        /// </summary>
        public int ExecuteSelectCommand(string strSqlSelectCommand, string strTableName, out DataTable dtResult)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            int iRet = theDBZenberia.ExecuteSelectCommand(strSqlSelectCommand, strTableName);
            // The table is copied so the result does not depend on the temporary DBZenberia's
            // DataSet.
            dtResult = theDBZenberia.theDataSet.Tables[strTableName].Copy();
            return iRet;
        }

        /// <summary>
        /// The parameter named strSqlSelectCommand carries the insert statement, which is passed on
        /// as is.
        /// </summary>
        public int ExecuteInsertCommand(string strSqlSelectCommand)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            return theDBZenberia.ExecuteInsertCommand(strSqlSelectCommand);
        }

        /// <summary>
        /// Appends (column LIKE '%key%') to condition, joined by opr only when condition already
        /// holds text; an empty key leaves condition untouched. Example: starting from an empty
        /// condition with column 名称 and key ab gives (名称 LIKE '%ab%'). A second call with key c and
        /// opr or then gives (名称 LIKE '%ab%') or (名称 LIKE '%c%'). Quotes in key are doubled, while
        /// column and opr are inserted as given.
        /// </summary>
        public static void AppendBlurCondition(ref string condition, string column, string key, string opr)
        {
            if (key.Length > 0)
            {
                if (condition.Length > 0)
                    condition += " " + opr + " ";
                condition += "(" + column + string.Format(" LIKE '%{0}%')", key.Replace("'", "''"));
            }
        }
    }
}
