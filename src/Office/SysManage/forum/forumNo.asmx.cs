/*
 * Adds, renames and deletes rows of 协同办公_论坛编号 as web methods that report problems through returned
 * strings. Every node number is first rewritten by TryFormatNo. Names are URL-decoded and have
 * single quotes doubled before they are placed into SQL, which runs through a fresh DBZenberia per
 * call.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;

namespace brametra.office.SysManage.forum
{
	/// <summary>
	/// Zenberia 节点管理器 WEB 服务类
	/// </summary>
	public class forumNo : System.Web.Services.WebService
	{
		#region 组件设计器生成的代码
	
		public forumNo()
		{
			//CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
			InitializeComponent();
		}
		
		//Required by the Web Services Designer 
		private System.ComponentModel.IContainer components = null;
				
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		#endregion
		
		//论坛节点管理器 WEB 服务方法
		/// <summary>
		/// AddNode，增加节点
		/// </summary>
		/// <param name="strNewName"> 要添加的节点名称</param>
		/// <param name="strParentNo"> 要添加的节点的父节点编号</param>
		/// <returns>成功则返回节点编号，否则返回空字符串</returns>
		[WebMethod]
		public string AddNode(string strNewName, string strParentNo)
		{
			DBZenberia m_database = new DBZenberia();

			string strParent;
			// A parent of "null" in any case, with surrounding spaces, makes a root node with a
			// SQL NULL parent. Otherwise the parent must be an int: "42" passes, while "4x" or
			// null returns "".
			if (strParentNo != null && strParentNo.Trim().ToLower() == "null")
				strParent = "null";
			else if (!TryFormatNo(strParentNo, out strParent))
				return "";

			//添加节点
			string strResult = m_database.ExecuteModifyCommand(
				string.Format(
				"insert into 协同办公_论坛编号(名称,父项编号)" + 
				"values('{0}',{1})", Server.UrlDecode(strNewName).Replace("'", "''"), strParent));
			// A non-empty result from ExecuteModifyCommand means the insert failed, and the caller
			// gets "" just as for bad input.
			if (strResult != "")
				return "";

			//取得主建值
			string strSQL = "SELECT TOP 1 编号 FROM 协同办公_论坛编号 ORDER BY 编号 DESC";
			if (m_database.ExecuteSelectCommand(strSQL, "db") > 0)
				return m_database.theDataSet.Tables["db"].Rows[0][0].ToString();
			return "";
		}

		/// <summary>
		/// DeleteNode，删除节点
		/// </summary>
		/// <param name="strNodeNo">节点编号</param>
		/// <returns>成功则返回空字符串，否则返回错误信息</returns>
		[WebMethod]
		public string DeleteNode(string strNodeNo)
		{
			string strNo;
			if (!TryFormatNo(strNodeNo, out strNo))
				return "节点编号无效";
			DBZenberia m_database = new DBZenberia();
			// One batch removes the node row and the 协同办公_用户权限 rows whose 版面编号 is the same number.
			// The helper's string is returned unchanged.
			return m_database.ExecuteModifyCommand(
				"delete " +
				" from 协同办公_论坛编号" +
				" where  编号 = " + strNo + "  " +
				"delete " +
				" from  协同办公_用户权限" +
				" where" +
				"  版面编号 = " + strNo);
		}

		private static bool TryFormatNo(string strNo, out string strResult)
		{
			int nNo;
			// int.TryParse accepts surrounding spaces and a sign, and the reformatted value is the
			// canonical text, so " 007" yields "7". Null or unparsable input gives false with a
			// null result.
			if (strNo != null && int.TryParse(strNo, out nNo))
			{
				strResult = nNo.ToString();
				return true;
			}
			strResult = null;
			return false;
		}

		/// <summary>
		/// EditNode，修改节点名称
		/// </summary>
		/// <param name="strNodeNo">节点编号</param>
		/// <param name="strNodeName">修改后的节点名称</param>
		/// <returns>成功则返回空字符串，否则返回错误信息</returns>
		[WebMethod]
		public string EditNode(string strNodeNo, string strNodeName)
		{
			string strNo;
			if (!TryFormatNo(strNodeNo, out strNo))
				return "节点编号无效";
			DBZenberia m_database = new DBZenberia();
			return m_database.ExecuteModifyCommand(
				string.Format(
				"update " +
				"  协同办公_论坛编号" +
				" set " +
				" 名称 = '{0}'" +
				"  where " +
				" 编号 = {1} ",
				Server.UrlDecode(strNodeName).Replace("'", "''"), strNo));
		}
	}
}
