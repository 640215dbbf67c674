/*
 * Reads meeting, meeting-room and notice data with parameterized queries on the
 * BrametraSqlConnectionString connection. Every public method goes through Query, which binds at
 * most one int parameter and fills a fresh table. QueryRow turns an empty result into null, so
 * callers of the single-meeting lookups must test for null, and Count reads the single COUNT(*)
 * value.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Text;

	/// <summary>
	/// 会议管理的数据查询（协同办公_会议信息、协同办公_会议室表、协同办公_会议通知、协同办公_会议通知回复）
	/// </summary>
	public class MeetingData
	{
		private MeetingData()
		{
		}

		#region 私有函数
		/// <summary>
		/// 执行带 @会议序号 / @通知序号 参数的查询，返回结果表
		/// </summary>
		private static DataTable Query(string strSql, string strParaName, int nValue)
		{
			// SqlDataAdapter.Fill opens the closed connection and closes it again, so no explicit
			// Open is needed.
			SqlConnection theConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand theCommand = new SqlCommand(strSql, theConnection);
			// A null name means a query with no parameter, and nValue is then ignored.
			if (strParaName != null)
			{
				theCommand.Parameters.Add(strParaName, SqlDbType.Int).Value = nValue;
			}
			SqlDataAdapter theAdapter = new SqlDataAdapter(theCommand);
			DataTable theTable = new DataTable("MeetingData");
			theAdapter.Fill(theTable);
			return theTable;
		}

		/// <summary>
		/// 查询结果有行时返回结果表，否则返回 null
		/// </summary>
		private static DataTable QueryRow(string strSql, string strParaName, int nValue)
		{
			DataTable theTable = Query(strSql, strParaName, nValue);
			if (theTable.Rows.Count == 0)
				return null;
			return theTable;
		}

		private static int Count(string strSql, int nMeetingNO)
		{
			DataTable theTable = Query(strSql, "@会议序号", nMeetingNO);
			// COUNT(*) always returns one row, so Rows[0][0] exists even when nothing matches; the
			// value is then 0.
			return Convert.ToInt32(theTable.Rows[0][0]);
		}
		#endregion

		#region 会议信息
		/// <summary>
		/// 会议登记的原始信息，列的顺序与登记页面文本框的顺序一致
		/// </summary>
		public static DataTable GetMeetingOriginalInfo(int nMeetingNO)
		{
			return QueryRow("SELECT 会议名称,会议主题,开始时间,结束时间,主持人,书记员,登记人,登记时间,出席人员,会议地点,会议说明 FROM 协同办公_会议信息 WHERE 会议序号=@会议序号", "@会议序号", nMeetingNO);
		}

		/// <summary>
		/// 会议的全部信息（含纪要）
		/// </summary>
		public static DataTable GetAllMeetingOriginalInfo(int nMeetingNO)
		{
			return QueryRow("SELECT * FROM 协同办公_会议信息 WHERE 会议序号=@会议序号", "@会议序号", nMeetingNO);
		}

		/// <summary>
		/// 会议名称、会议主题
		/// </summary>
		public static DataTable GetFewMeetingOriginalInfo(int nMeetingNO)
		{
			return QueryRow("SELECT 会议名称,会议主题 FROM 协同办公_会议信息 WHERE 会议序号=@会议序号", "@会议序号", nMeetingNO);
		}

		/// <summary>
		/// 会议名称、会议主题及会议纪要
		/// </summary>
		public static DataTable GetSummaryOriginalInfo(int nMeetingNO)
		{
			return QueryRow("SELECT 会议名称,会议主题,纪要主题,纪要内容,纪要时间,纪要附件1,纪要附件2,纪要附件3 FROM 协同办公_会议信息 WHERE 会议序号=@会议序号", "@会议序号", nMeetingNO);
		}

		/// <summary>
		/// 会议纪要的附件个数（纪要附件1～3 中不为空的个数）
		/// </summary>
		public static int GetMeetingAttachFileCount(int nMeetingNO)
		{
			DataTable theTable = Query("SELECT 纪要附件1,纪要附件2,纪要附件3 FROM 协同办公_会议信息 WHERE 会议序号=@会议序号", "@会议序号", nMeetingNO);
			int nCount = 0;
			// An unknown meeting counts as 0 attachments.
			if (theTable.Rows.Count == 0)
				return nCount;
			for (int i = 0; i < 3; i++)
			{
				// DBNull and empty strings both count as absent: attachments a.doc, DBNull and ""
				// give 1.
				if (theTable.Rows[0][i] != System.DBNull.Value && theTable.Rows[0][i].ToString() != "")
					nCount++;
			}
			return nCount;
		}

		/// <summary>
		/// 出席人员（以逗号分隔的用户帐号）转换为 SQL 的 IN 列表：'user1','user2'
		/// </summary>
		public static string CharHandle(int nMeetingNO)
		{
			DataTable theTable = Query("SELECT 出席人员 FROM 协同办公_会议信息 WHERE 会议序号=@会议序号", "@会议序号", nMeetingNO);
			StringBuilder sb = new StringBuilder();
			if (theTable.Rows.Count > 0)
			{
				// Full-width commas are turned into ASCII ones first, so mixed separators split
				// alike.
				string[] arrUser = theTable.Rows[0][0].ToString().Replace("，", ",").Split(',');
				foreach (string strUser in arrUser)
				{
					if (strUser.Trim() == "")
						continue;
					if (sb.Length > 0)
						sb.Append(",");
					// Blank entries are skipped and single quotes doubled: "a，b, ,c'd" becomes
					// 'a','b','c''d'.
					sb.Append("'" + strUser.Trim().Replace("'", "''") + "'");
				}
			}
			// An empty list, including a meeting with no attendees or no row, yields '' so IN ('')
			// stays well-formed.
			if (sb.Length == 0)
				return "''";
			return sb.ToString();
		}
		#endregion

		#region 会议室
		/// <summary>
		/// 全部会议室，第一列为会议室名称
		/// </summary>
		public static DataTable GetAllBoardroom()
		{
			// Passing null skips the parameter; rows are ordered by room number.
			return Query("SELECT 名称,会议室编号,地点,可容纳人数 FROM 协同办公_会议室表 ORDER BY 会议室编号", null, 0);
		}
		#endregion

		#region 会议通知
		/// <summary>
		/// 会议通知的原始信息
		/// </summary>
		public static DataTable GetNotifyOriginalInfo(int nNotifyNO)
		{
			return QueryRow("SELECT * FROM 协同办公_会议通知 WHERE 通知序号=@通知序号", "@通知序号", nNotifyNO);
		}

		/// <summary>
		/// 会议已发通知的次数
		/// </summary>
		public static int GetMeetingNotifyCount(int nMeetingNO)
		{
			return Count("SELECT COUNT(*) FROM 协同办公_会议通知 WHERE 会议序号=@会议序号", nMeetingNO);
		}

		/// <summary>
		/// 会议通知的回复次数
		/// </summary>
		public static int GetMeetingReNotifyCount(int nMeetingNO)
		{
			return Count("SELECT COUNT(*) FROM 协同办公_会议通知回复 WHERE 会议序号=@会议序号", nMeetingNO);
		}
		#endregion
	}
}
