/*
 * Reads the inventory system's accounting period for a year and month from 系统数据_系统期间. When the row
 * is missing or either date is null, it falls back to the first and last day of that calendar
 * month.
 */
namespace brametra.Inventory.Print
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;

	public partial class wastebook01 : System.Web.UI.Page
	{
		/// <summary>
		/// 取得库存系统（系统编号 INV）某年某月的期间：[0] 开始日期，[1] 结束日期。
		/// 系统数据_系统期间 中没有该期间时，取该自然月的第一天和最后一天。
		/// </summary>
		private DateTime[] GetDatePeriod(int iYear, int iMonth)
		{
			DateTime[] arrPeriod = new DateTime[2];
			SqlConnection theConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand theCommand = new SqlCommand("select 开始日期,结束日期 from 系统数据_系统期间 where 系统编号='INV' and 年度=@年度 and 月份=@月份", theConnection);
			// Year and month are sent as plain strings without padding, so month 3 is matched as
			// "3" and not "03".
			theCommand.Parameters.Add("@年度", SqlDbType.NVarChar, 4).Value = iYear.ToString();
			theCommand.Parameters.Add("@月份", SqlDbType.NVarChar, 2).Value = iMonth.ToString();
			theConnection.Open();
			try
			{
				SqlDataReader theReader = theCommand.ExecuteReader();
				// The period is used only when both dates are present; otherwise the reader is
				// closed and the code falls through to the calendar month.
				if (theReader.Read() && theReader[0] != DBNull.Value && theReader[1] != DBNull.Value)
				{
					arrPeriod[0] = Convert.ToDateTime(theReader[0]);
					arrPeriod[1] = Convert.ToDateTime(theReader[1]);
					theReader.Close();
					return arrPeriod;
				}
				theReader.Close();
			}
			finally
			{
				// This runs on the early return as well, so the connection is closed on every
				// path.
				theConnection.Close();
			}
			arrPeriod[0] = new DateTime(iYear, iMonth, 1);
			// The first day of the next month minus one day gives the month's real length,
			// including leap years. A month outside 1..12 throws at the line above.
			arrPeriod[1] = arrPeriod[0].AddMonths(1).AddDays(-1);
			return arrPeriod;
		}
	}
}
