/*
 * Produces the next unused document number for a group from the counter table 系统数据_单据编号, using
 * only rows with 级数 '2', 禁用 'N' and a counter below its end value. A number is the prefix plus the
 * counter, zero-padded to nine characters by SetNewNumber. While that number already appears in
 * the table and column given to the constructor, the counter is incremented in the database and
 * re-read through GetCurrencyNumber. When the first candidate is free, the counter is not advanced
 * at all.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace brametra
{
	public class BodNumber
	{
		private string _strGroup = "";
		private string _strTableName = "";
		private string _strBodName = "";
		/// <summary>
		/// When null, IsExistNumber drops the 交易格式 condition. Otherwise existing numbers are
		/// matched only within this value, "2" by default.
		/// </summary>
		private string _strFormat = "2";

		public BodNumber(string strGroup, string strTableName, string strBodName)
		{
			_strGroup = strGroup;
			_strTableName = strTableName;
			_strBodName = strBodName;
		}

		public BodNumber(string strGroup, string strTableName, string strBodName, string strFormat)
		{
			_strGroup = strGroup;
			_strTableName = strTableName;
			_strBodName = strBodName;
			_strFormat = strFormat;
		}

		/// <summary>
		/// Doubles single quotes so values fit inside the quoted SQL literals. It is applied to
		/// values only; table and column names are inserted as given.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 获得默认编号，返回编号与前缀，前缀;编号，没有获得默认头返回";",刚生成的编号在返回之前，会直接保存编号前缀到数据库
		/// </summary>
		public string DefaultNumber(string strUserID)
		{
			// An empty group returns "", which differs from the ";" returned when the user has no
			// usable prefix.
			if (_strGroup == "")
			{
				return "";
			}
			string strSql, strNewNumber;
			DBZenberia Dbhelper;
			DataTable dt;
			string strPrefix;

			strSql = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='"
				+ SqlText(_strGroup)+"' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀 and 系统数据_单据编号.级数=系统数据_单据用户.级数" +
				" and 系统数据_单据编号.组别=系统数据_单据用户.组别 and 系统数据_单据用户.用户帐号='"+SqlText(strUserID)+"'";

			Dbhelper = new DBZenberia();
			Dbhelper.ExecuteSelectCommand(strSql, "系统数据_单据编号");
			dt = Dbhelper.theDataSet.Tables["系统数据_单据编号"];
			if (dt.Rows.Count <= 0)
			{
				return ";";
			}

			// Columns 2 and 3 of the first matching row are the prefix and current counter. With
			// several prefixes assigned to the user, row order decides which one is used.
			strPrefix = dt.Rows[0][2].ToString().Trim();
			 
			strNewNumber = SetNewNumber(strPrefix,dt.Rows[0][3].ToString());
			while (this.IsExistNumber(strNewNumber))
			{
				strSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='{0}' and  级数='2' and 前缀='{1}'",SqlText(_strGroup),SqlText(strPrefix));
				try
				{
					Dbhelper.ExecuteModifyCommand(strSql);
				}
				catch
				{
						
				}
				// Re-reads the counter after the update; this query also requires 禁用='N', so a
				// disabled prefix yields an empty number here.
				strNewNumber = SetNewNumber(strPrefix,GetCurrencyNumber(strPrefix));
			}
			return strPrefix + ";" + strNewNumber;
		}

		private string SetNewNumber(string strPrefix, string strNumber)
		{
			Int64 iNumber = 0;
			string Tail = "";

			try
			{
				// An empty or non-numeric counter returns "", which is how a missing counter row
				// shows up in the result.
				iNumber = Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}

			// Pads with zeros to nine characters in total. For example, prefix "XS" and counter 15
			// give 9-2-2=5 zeros, "XS0000015". Once prefix and digits reach nine, no zeros are
			// added.
			for (int i = 0; i < 9 - strPrefix.Length - iNumber.ToString().Length; i++)
			{
				Tail = Tail + "0";
			}
			return strPrefix + Tail + iNumber.ToString();
		}

		private string GetCurrencyNumber(string strPrefix)
		{
			string strSql;
			DBZenberia Dbhelper;
			DataTable dt;
			strSql = "select 当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='"+SqlText(_strGroup)+"' and  系统数据_单据编号.级数='2' and 前缀='"+SqlText(strPrefix)+"' and  禁用='N'";
			Dbhelper = new DBZenberia();
			Dbhelper.ExecuteSelectCommand(strSql, "系统数据_单据编号");
			dt = Dbhelper.theDataSet.Tables["系统数据_单据编号"];
			if (dt.Rows.Count <= 0)
			{
				// Returns "" when the prefix has no enabled row below its end value.
				return "";
			}
			return dt.Rows[0][0].ToString().Trim();
		}

		public bool IsExistNumber(string strBodNumber)
		{
			string strSql;
			DBZenberia Dbhelper;
			if (_strFormat == null)
			{
				strSql = string.Format("select  *  from {0}  where   {1}='{2}'",_strTableName,_strBodName,SqlText(strBodNumber));
			}
			else
			{
				strSql = string.Format("select  *  from {0}  where   {1}='{2}' and 交易格式='{3}'",_strTableName,_strBodName,SqlText(strBodNumber),SqlText(_strFormat));
			}

			Dbhelper = new DBZenberia();
			// A positive result from ExecuteSelectCommand is taken to mean the number is already
			// used.
			return Dbhelper.ExecuteSelectCommand(strSql, _strTableName)>0;
		}
		/// <summary>
		/// 获得单据编号，返回新编号
		/// </summary>
		public string GetBodNumber(string strPrefix)
		{
			string strSql, strNewNumber, strNumber;
			DBZenberia Dbhelper;
			DataTable dt;
			
			strSql = "select 当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='"+SqlText(_strGroup)+"' and  系统数据_单据编号.级数='2' and 前缀='"+SqlText(strPrefix)+"' and  禁用='N'";
			Dbhelper = new DBZenberia();
			Dbhelper.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			dt = Dbhelper.theDataSet.Tables["系统数据_单据编号"];
			if (dt.Rows.Count <= 0)
			{
				// With no usable row the counter is empty, so SetNewNumber yields "" as the
				// candidate.
				strNumber = "";
			}
			else
			{
				strNumber = dt.Rows[0][0].ToString();
			}
			strNewNumber = SetNewNumber(strPrefix, strNumber);

			while (IsExistNumber(strNewNumber))
			{
				strSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='{0}' and  级数='2' and 前缀='{1}'",SqlText(_strGroup), SqlText(strPrefix));
				try
				{
					Dbhelper.ExecuteModifyCommand(strSql);
				}
				catch
				{
					
				}
				strNewNumber = SetNewNumber(strPrefix, GetCurrencyNumber(strPrefix));
			}
			return strNewNumber;
		}
		/// <summary>
		/// 检查前缀是否错误
		/// </summary>
		public bool PrefixCheck(string strPrefix)
		{
			string strSql;
			DBZenberia Dbhelper;
			DataTable dt;

			strSql = "select  前缀 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='"+SqlText(_strGroup)+"' and  系统数据_单据编号.级数='2' and 前缀='"+SqlText(strPrefix)+"' and  禁用='N'";
			Dbhelper = new DBZenberia();
			Dbhelper.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			dt = Dbhelper.theDataSet.Tables["系统数据_单据编号"];
			// True means the prefix was not found among this group's enabled, unexhausted rows,
			// that is, the prefix is wrong.
			if (dt.Rows.Count <= 0)
			{
				return true;
			}
			return false;
		}
	}
}
