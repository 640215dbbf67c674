/*
 * Static data helpers for the 协同办公_内部邮件 table, keyed by 邮件编号. Most build SQL text, run it through
 * DBZenberia and return the table filled under the name they pass. IsUserEmail instead runs a
 * parameterised SqlCommand on its own connection.
 */
namespace brametra.Office.Communion.Email
{
	#region
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	#endregion
	
	/// <summary>
	/// EmailData 的摘要说明。
	/// </summary>
	public class EmailData
	{
		public EmailData()
		{
		}


	// 提取邮件所有信息
	/// <summary>
	/// 依据iEmailID提取邮件所有信息
	/// </summary>
	/// <param name="iEmailID">int</param>
	/// <returns>DataTable</returns>
	public static DataTable GetEmailInfo(int iEmailID)
	{
		DBZenberia DB=new DBZenberia();
		String strSQLCommand= String.Format("SELECT * FROM 协同办公_内部邮件 WHERE 邮件编号={0}",iEmailID);
		
		DB.ExecuteSelectCommand(strSQLCommand,"EmailInfo");
		return DB.theDataSet.Tables["EmailInfo"];
	}
	/// <summary>
	/// 依据userid提取个人的所有相关邮件
	/// </summary>
	/// <param name="userID">string sender or receiver</param>
	/// <returns>DataTable</returns>
	public static DataTable GetAllEmailInfo(string userID)
	{
		DBZenberia DB=new DBZenberia();
		// Doubling single quotes keeps the id inside the quoted literal; a null id formats as an
		// empty string, matching rows whose 发信人 or 收信人 is empty.
		string sUserID = userID==null ? null : userID.Replace("'","''");
		String strSQLCommand= String.Format("SELECT * FROM 协同办公_内部邮件 WHERE (发信人='{0}' OR 收信人='{1}')",sUserID,sUserID);
		
		DB.ExecuteSelectCommand(strSQLCommand,"EmailInfo");
		return DB.theDataSet.Tables["EmailInfo"];
	}
	/// <summary>
	/// 依据邮件ID和userid判断邮件是否为个人的相关邮件（发信人或收信人）
	/// </summary>
	/// <param name="iEmailID">int</param>
	/// <param name="userID">string sender or receiver</param>
	/// <returns>bool</returns>
	public static bool IsUserEmail(int iEmailID,string userID)
	{
		// @UserID fills both the 发信人 and 收信人 tests, so the count is above zero when the user is
		// either party to that mail.
		SqlCommand cmd=new SqlCommand("SELECT COUNT(*) FROM 协同办公_内部邮件 WHERE 邮件编号=@EmailID AND (发信人=@UserID OR 收信人=@UserID)",
			new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
		cmd.Parameters.Add(new SqlParameter("@EmailID",iEmailID));
		cmd.Parameters.Add(new SqlParameter("@UserID",userID));
		// Open runs before the try, so the finally closes the connection only once it has opened.
		cmd.Connection.Open();
		try
		{
			return Convert.ToInt32(cmd.ExecuteScalar())>0;
		}
		finally
		{
			cmd.Connection.Close();
		}
	}
	/// <summary>
	/// 依据邮件ID提取邮件状态
	/// </summary>
	/// <param name="iEmailID">int</param>
	/// <returns>int</returns>
	public static int GetEmailState(int iEmailID)
	{
		DBZenberia DB=new DBZenberia();
		String strSQLCommand=String.Format("SELECT 阅读标记 FROM 协同办公_内部邮件 WHERE 邮件编号={0}",iEmailID);
		
		DB.ExecuteSelectCommand(strSQLCommand,"EmailState");
		// Rows[0] throws when no mail has this id, and a null flag renders as an empty string, on
		// which int.Parse throws.
		return int.Parse(DB.theDataSet.Tables["EmailState"].Rows[0][0].ToString());
	}
	/// <summary>
	/// 依据邮件ID更新邮件状态
	/// </summary>
	/// <param name="iEmailID">int</param>
	public static void UpdateEmailState(int iEmailID)
	{
		DBZenberia DB=new DBZenberia();
		String ModifyCommand=String.Format("UPDATE 协同办公_内部邮件 SET 阅读标记=1 WHERE 邮件编号={0}",iEmailID);
		DB.ExecuteModifyCommand(ModifyCommand);
	}
	
	}
}
