/*
 * Builds a printable yearly table of reception meal costs from 协同办公_事务登记 joined with 协同办公_就餐登记 on
 * 登记序号, keeping records whose 登记时间 starts with the chosen year. Page_Load takes the year from the
 * request on a Print postback, or keeps the current year on the first request, and then calls
 * GenerateTabletoClientside. GetDatabaseInfo returns the joined records from the shared DBZenberia
 * data set. AutoGenarateRowbyDatabase appends one HTML row to the shared sMyTable string, so rows
 * appear in the order they are appended.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.Office.ExamineApprove;

namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Print_JDYC 的摘要说明。
	/// </summary>
	public partial class Print_JDYC : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the current year as text until a Print postback replaces it with the request's
		/// year value.
		/// </summary>
		protected string f_year=System.DateTime.Now.Year.ToString();
		protected DBZenberia f_database=new DBZenberia();
		/// <summary>
		/// Markup buffer that AutoGenarateRowbyDatabase only ever appends to.
		/// </summary>
		protected string sMyTable;
	
		protected System.Web.UI.HtmlControls.HtmlGenericControl backDiv;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// A postback without action=Print builds no table here.
			if(IsPostBack)
			{
				if(Request["action"]=="Print")
				{
					// A missing year parameter gives null, which SqlEscape turns into an empty
					// string in the query.
					f_year=Request["year"];
					GenerateTabletoClientside();
				}

			}
			else
			{
				GenerateTabletoClientside();
			}
		}


		/// <summary>
		/// Doubles every single quote so the value stays inside its quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null gives an empty string.
		/// </summary>
		private static string SqlEscape(string sValue)
		{
			return sValue==null?"":sValue.Replace("'","''");
		}


		private DataTable GetDatabaseInfo()
		{
			string   sSql="SELECT 协同办公_事务登记.登记时间,协同办公_就餐登记.来客单位,协同办公_事务登记.事由,协同办公_就餐登记.总人数,协同办公_就餐登记.就餐时间,协同办公_就餐登记.餐费,协同办公_就餐登记.烟酒费,协同办公_就餐登记.其他费用,协同办公_就餐登记.总计,协同办公_事务登记.部门,协同办公_事务登记.经办人 ";
			// LEFT(...,4) compares only the first four characters of 登记时间 as text, so a record
			// matches when that text begins with the four-character year.
			sSql=sSql + "FROM 协同办公_事务登记,协同办公_就餐登记 WHERE " + " LEFT(协同办公_事务登记.登记时间,4)='" + SqlEscape(f_year) +"' " ;		
			// Join condition; without it every 事务登记 row would pair with every 就餐登记 row.
			sSql=sSql + "AND 协同办公_就餐登记.登记序号=协同办公_事务登记.登记序号";
			// The return value is ignored; the rows are read back from theDataSet under the same
			// 'ilovef' name.
			f_database.ExecuteSelectCommand(sSql,"ilovef");	
			return f_database.theDataSet.Tables["ilovef"];	
		}


		/// <summary>
		/// Appends one row of ten HTML-encoded cells taken from sInfo[0] to sInfo[9] in order, so
		/// the array must hold at least ten entries; only the last cell uses class TableLine3.
		/// </summary>
		private void AutoGenarateRowbyDatabase(string[]  sInfo)
		{
			sMyTable +="             <tr>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[0])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[1])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[2])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[3])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[4])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[5])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[6])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[7])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[8])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine3\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[9])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="             </tr>\n";

		}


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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
