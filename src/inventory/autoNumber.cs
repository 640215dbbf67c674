/*
 * Finds the next free document number for a numbering group and user. FirstNumber reads an enabled
 * level-2 row of 系统数据_单据编号 whose prefix is assigned to UserNumber and whose current number is
 * below its end number. It builds a nine-character number with addOneNumber and checks it with
 * ExistNumber. When the number is taken, PrefixCheck advances 当前编号 and retries. Group and
 * UserNumber must be set before calling; the result is also left in OddNumber and Prefix.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace brametra.inventory
{
	/// <summary>
	/// 取单据编号
	/// </summary>
	public class autoNumber
	{
		protected string _strGroup="";//组别
		protected string _strUserNumber="";//用户编号(单据编号_user里的单据编号)
		/// <summary>
		/// Last number built, set by FirstNumber and PrefixCheck.
		/// </summary>
		protected string _strOddNumber="";
		protected string _strPrefix="";
		/// <summary>
		/// When true, ExistNumber also searches 仓储库存_调整主表.
		/// </summary>
		protected bool _bwhether=false;

		public autoNumber(string strGroup)
		{
			_strGroup=strGroup;
		}

		public autoNumber()
		{
		}
		
		public bool whether
		{
			get{return _bwhether;}
			set{_bwhether=value;}
		}
		
		public string OddNumber
		{
			get{return _strOddNumber;}
			// Because of value.ToString(), assigning null to this or the other string properties
			// throws NullReferenceException.
			set{_strOddNumber=value.ToString();}
		}
		
		public string UserNumber
		{
			get{return _strUserNumber;}
			set{_strUserNumber=value.ToString();}
		}

		public string Prefix
		{
			get{return _strPrefix;}
			set{_strPrefix=value.ToString();}
		}
		
		public string Group
		{
			get{return _strGroup;}
			set{_strGroup=value.ToString();}
		}

		/// <summary>
		/// 返回最小的编号
		/// </summary>
		/// <returns></returns>
		public string FirstNumber()
		{
			//如果组参数不存在
			if(this._strGroup == "")return "";
			// The join on 前缀 admits only prefixes listed for UserNumber in 系统数据_单据用户; when several
			// rows match, only the first returned is used.
			string strSql = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='"+SqlEscape(this._strGroup)+"' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+SqlEscape(this._strUserNumber)+"'";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			DataTable dt= db.theDataSet.Tables["系统数据_单据编号"];
			// No qualifying row yields the empty string, the same result as a blank Group.
			if(dt.Rows.Count <=0 ) return "";

			// Stored first because PrefixCheck and its update filter by _strPrefix.
			_strPrefix = dt.Rows[0][2].ToString(); 
			//取单据编号
			_strOddNumber = addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());

			//判断取的单据编号是否在单据表中存在
			if(ExistNumber())
			{
				//判断前缀是否禁用
				if(this.PrefixCheck())
					return _strOddNumber;
				//重新更新当前单据编号
				this.FirstNumber();
			}
			// Reached when the number is free, or after PrefixCheck returned false and FirstNumber
			// ran again; in that case the field holds the number from the later run.
			return _strOddNumber;
		}
  

		/// <summary>
		/// 由前缀和当前编号补零构造单据编号
		/// </summary>
		/// <param name="strPrefix"></param>
		/// <param name="strNumber"></param>
		/// <returns></returns>
		private string addOneNumber(string strPrefix,string strNumber)
		{
			
			// A 当前编号 that is not a whole number makes the result the empty string.
			long o_number=0;
			try
			{
				o_number = System.Convert.ToInt64(strNumber);
			}
			catch{return "";}
			
			
			
			//根据编号长度构筑编号

			string str = strPrefix;
			
			// Pads with zeros until prefix plus digits reach nine characters, e.g. prefix TF with
			// 当前编号 37 gives 9-2-2 = 5 zeros: TF0000037. If prefix and digits already reach nine,
			// nothing is added. The current number is used as it stands, not incremented.
			for(int i = 0; i< 9-strPrefix.Length-o_number.ToString().Length; i++)
			{
				str += "0";
			}
			
			return str+o_number.ToString();
		
		}

		/// <summary>
		/// 判断单据编号是否已经存在
		/// </summary>
		/// <returns></returns>
		public bool ExistNumber()
		{
			//暂时处理CHK的情况,客户地址编号不判断
			if(this._strGroup == "CHK") return false;

			string strTemp = this._strGroup;
			// TFOA and TFOB are looked up as TFO in 仓储库存_业务主表, while the 调整主表 query keeps the full
			// group.
			if(strTemp =="TFOA" || strTemp =="TFOB")strTemp=strTemp.Substring(0,3);
			string strSql = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='" + SqlEscape(strTemp) + "' and 单据编号='"+ SqlEscape(this._strOddNumber)+"'";
			DBZenberia db = new DBZenberia();
			// The return value is treated as a row count: any match means the number is taken.
			int i = db.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			if(i>0)return true;
			//如果需要判断调整单据
			if(this._bwhether)
			{
				strSql = "Select  单据编号 from 仓储库存_调整主表 where  业务编号='" + SqlEscape(this._strGroup) + "' and 单据编号='"+ SqlEscape(this._strOddNumber)+"'";
				if(db.ExecuteSelectCommand(strSql,"仓储库存_调整主表") >0 )return true;
			}
			
			return false;
		}

		/// <summary>
		/// 判断前缀是否禁用
		/// </summary>
		/// <returns></returns>
		public bool PrefixCheck()
		{
			// Same row filter as FirstNumber, but selected by Prefix instead of the user join. No
			// row, meaning the prefix is disabled or at its end number, returns true.
			string strSql = "select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='"+ SqlEscape(this._strGroup) +"' and  系统数据_单据编号.级数='2' and 前缀='"+SqlEscape(this._strPrefix)+"' and  禁用='N'";
			
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			DataTable dt= db.theDataSet.Tables["系统数据_单据编号"];
			if(dt.Rows.Count <=0 ) return true;
			//取单据编号
			_strOddNumber = addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
			
			//判断取的单据编号是否在单据表中存在
			if(ExistNumber())
			{
				// Advances 当前编号 by one and recurses. It keeps stepping until the built number is
				// unused (false) or the row stops qualifying (true); a failed update returns true.
				strSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='{0}' and  级数='2' and 前缀='{1}'",SqlEscape(this._strGroup),SqlEscape(this._strPrefix));
				try
				{
					db.ExecuteModifyCommand(strSql);

				}catch{return true;}
				//执行是否禁用,直到找不到,或单据不存在为止
				return this.PrefixCheck();
			}

			return false;

		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		private static string SqlEscape(string str)
		{
			// null passes through unchanged; otherwise each single quote is doubled, e.g. O'K
			// becomes O''K.
			if(str == null) return str;
			return str.Replace("'","''");
		}
		

	}
}
