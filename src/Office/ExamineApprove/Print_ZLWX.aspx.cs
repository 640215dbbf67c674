/*
 * Builds a printable repair ledger for one vehicle from 协同办公_车辆维修登记, limited to records whose 维修日期
 * falls in a date range and whose 车号 matches. Page_Load reads startDate, endDate and carNO on a
 * Print postback and then calls GenerateTabletoClientside. That method writes the title, the car
 * number, the header and the rows into backDiv through the sMyTable buffer. On the first request
 * no query runs and a single blank row is shown instead. AutoGenarateRowbyDatabase appends one
 * four-cell row for each record.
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

namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Print_ZLWX 的摘要说明。
	/// </summary>
	public class Print_ZLWX : System.Web.UI.Page
	{
		/// <summary>
		/// All three filters stay null until a Print postback supplies them.
		/// </summary>
		protected string f_startDate;
		protected string f_endDate;
		protected string f_carNO;
		protected DBZenberia f_database=new DBZenberia();
		protected string sMyTable;
		protected System.Web.UI.HtmlControls.HtmlGenericControl backDiv;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(IsPostBack)
			{
				// Other postbacks build nothing here.
				if(Request["action"]=="Print")
				{
					f_startDate=Request["startDate"];
					f_endDate=Request["endDate"];
					f_carNO=Request["carNO"];
					GenerateTabletoClientside();
				}
			}
			else
			{
				GenerateTabletoClientside();
			}
		}

		/// <summary>
		/// Doubles every single quote so the value stays inside its quoted SQL literal; null gives
		/// an empty string.
		/// </summary>
		private static string SqlEscape(string sValue)
		{
			return sValue==null?"":sValue.Replace("'","''");
		}

		private DataTable GetDatabaseInfo()
		{
			// Four columns in display order (date, item, cost, remark), which
			// GenerateTabletoClientside reads by position 0 to 3.
			string   sSql="SELECT 维修日期,修理项目,修理费用,备注 ";
			sSql=sSql + "FROM 协同办公_车辆维修登记 ";
			// Both bounds are inclusive, so repairs dated exactly on the start or end date are
			// listed.
			sSql=sSql + "WHERE 维修日期>='" + SqlEscape(f_startDate) +"' " ;		
			sSql=sSql + "AND 维修日期<='" + SqlEscape(f_endDate) +"' " ;		
			// Requires an exact match on 车号.
			sSql=sSql + "AND 车号='" + SqlEscape(f_carNO) +"'" ;
			f_database.ExecuteSelectCommand(sSql,"ilovef");	
			return f_database.theDataSet.Tables["ilovef"];	
		}


		private void GenerateTabletoClientside()
		{
			sMyTable="<table width=\"100%\" border=\"0\">\n";
			sMyTable +="  <tr>\n";
			sMyTable +="     <td colspan=\"2\" align=\"center\">\n";
			sMyTable +="        <font size=\"4\"><b>车辆维修登记台帐</b></font>\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			sMyTable +="  <tr style=\"font-size:9pt\">\n";
			sMyTable +="     <td align=\"left\" colspan=\"2\" >\n";
			// The car number is shown above the header and HTML-encoded because it comes straight
			// from the request.
			sMyTable +="         车号："+HttpUtility.HtmlEncode(f_carNO) +"\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			sMyTable +="  <tr>\n";
			sMyTable +="     <td colspan=\"2\">\n";
			sMyTable +="         <table class=\"TableHeader\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">\n";
			sMyTable +="             <tr>\n";
			sMyTable +="                  <td align=\"center\" width=\"80\"  class=\"TableLine1\">\n";
			sMyTable +="                        日期\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"320\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        维修项目\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"80\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        金额\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"320\"  class=\"TableLine4\">\n";
			sMyTable +="                        备注\n";
			sMyTable +="                  </td>\n";
			sMyTable +="             </tr>\n";
			// Queries only on postback, which matches the Print path in Page_Load.
			if(IsPostBack)
			{
				DataTable dataTable1=GetDatabaseInfo();
				for(int i=0;i<dataTable1.Rows.Count;i++)
				{
					// There is no DBNull test here; DBNull.Value.ToString() returns an empty
					// string, so null fields print as blank cells.
					string sDate=dataTable1.Rows[i][0].ToString();
					string sWXXM=dataTable1.Rows[i][1].ToString();
					string sMoney=dataTable1.Rows[i][2].ToString();
					string sRemark=dataTable1.Rows[i][3].ToString();
					AutoGenarateRowbyDatabase(sDate,sWXXM,sMoney,sRemark);
				}
			}
			else
			{
				// Placeholder row that keeps the four-column layout visible on the empty form.
				sMyTable +="             <tr>\n";
				sMyTable +="                  <td align=\"center\" width=\"80\" nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"left\" width=\"200\"  class=\"TableLine2\">\n";
				sMyTable +="                       &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"right\" width=\"70\" nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\" width=\"200\"  class=\"TableLine3\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="             </tr>\n";
			}
			sMyTable +="         </table>\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			backDiv.InnerHtml=sMyTable;

		}


		/// <summary>
		/// Appends one row with every value HTML-encoded. The date and cost cells are nowrap, the
		/// item and remark cells may wrap, and the cost is right-aligned.
		/// </summary>
		private void AutoGenarateRowbyDatabase(string  sDate,string sWXXM,string sMoney,string sRemark)
		{
			sMyTable +="             <tr>\n";
			sMyTable +="                  <td align=\"center\" width=\"80\" nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sDate)+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"left\" width=\"200\"   class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sWXXM)+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"right\" width=\"70\" nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sMoney)+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"200\"  class=\"TableLine3\">\n";
			sMyTable +="                        " +HttpUtility.HtmlEncode(sRemark) + "\n";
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
