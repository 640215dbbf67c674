/*
 * Turns one keyword into a condition that matches it anywhere in any column of the requested
 * table, and returns that condition to the window that opened the dialog. OK reads every column's
 * name and type, joins one Like test per column with Or, and returns the result in parentheses
 * through Session and window.returnValue. Cancel returns an empty string the same way.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.CommonUtility.FlsUtility
{
	/// <summary>
	///		Common_Search 的摘要说明。
	/// </summary>
	public class Common_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label_Title;
		protected System.Web.UI.WebControls.TextBox TextBox_Key;
		protected System.Web.UI.WebControls.Label Label_TableName;
		protected System.Web.UI.WebControls.Button Button_OK;
		protected System.Web.UI.WebControls.Button Button_Cancel;

		protected DatabaseCenter_Brametra								theDBCenter = new DatabaseCenter_Brametra();

		protected string												szTableName;
		protected string												szAnswer = "";

	#region Web 窗体设计器生成的代码
	override protected void OnInit(EventArgs e)
	{
		//
		// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
		//
		InitializeComponent();
		base.OnInit(e);
	}
	
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
			this.Button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Request["szTableName"] != null)
			{
				szTableName = Request["szTableName"];
			}

			// Runs on every request, so szTableName and the label are set again on postbacks too.
			Label_TableName.Text = "表名：" + Server.HtmlEncode(szTableName);
		}

		private void Button_OK_Click(object sender, System.EventArgs e)
		{
			string[][] arr;
			string szQuotedTableName = QuotedTableName();
			arr = theDBCenter.GetAllFieldsNamesTypesFromTable(szQuotedTableName);
			// For a table with no columns, the method returns early and leaves the dialog open
			// with nothing returned.
			if (arr.GetLength(0) == 0)
				return;
			// Quotes in the key are doubled so it stays inside the '...' literal. Money columns go
			// through convert(varchar, ...) so Like can match their text.
			string szKey = TextBox_Key.Text.Replace("'", "''");
			for (int i = 0; i < arr.GetLength(0); i++)
			{
				if(arr[i][1] == "money")
					szAnswer += " Or convert(varchar," + szQuotedTableName + "." + arr[i][0] + ") Like '%" + szKey + "%'";
				else
					szAnswer += " Or " + szQuotedTableName + "." + arr[i][0] + " Like '%" + szKey + "%'";
			}
			// Every clause starts with " Or ", so removing the first four characters drops the
			// leading one. For example, column A (nvarchar) and column B (money) with key x give
			// ([T].A Like '%x%' Or convert(varchar,[T].B) Like '%x%').
			szAnswer = szAnswer.Remove(0, 4);
			szAnswer = "(" + szAnswer + ")";
			Session["Common_Search_Answer"] = szAnswer;
			Response.Write("<Script Language=Javascript>\n");
			Response.Write("\twindow.returnValue = \"" + JsStringEncode(szAnswer) + "\";\n");
			Response.Write("\twindow.close();\n");
			Response.Write("</Script>\n");
		}

		private string QuotedTableName()
		{
			if (szTableName == null)
				return null;
			// Doubles ']' and wraps the name in brackets so it is read as one identifier; a null
			// name stays null.
			return "[" + szTableName.Replace("]", "]]") + "]";
		}

		private static string JsStringEncode(string s)
		{
			if (s == null)
				return "";
			return s.Replace("\\", "\\\\").Replace("\"", "\\\"")
				.Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/");
		}

		private void Button_Cancel_Click(object sender, System.EventArgs e)
		{
			Session["Common_Search_Answer"] = "";
			Response.Write("<Script Language=Javascript>\n");
			Response.Write("\twindow.returnValue = \"\";\n");
			Response.Write("\twindow.close();\n");
			Response.Write("</Script>\n");
		}
	}
}
