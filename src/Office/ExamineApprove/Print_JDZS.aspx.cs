/*
 * Builds a printable table of reception lodging costs and writes it as HTML into backDiv. The
 * table has a two-row header followed by one blank placeholder row on the first request, or by one
 * row per record on postback. Page_Load takes startTime and endTime from the request on a Print
 * postback, then calls GenerateTabletoClientside. GetDatabaseInfo joins 协同办公_事务登记 and 协同办公_住宿登记 on
 * 登记序号 and filters by the time range. AutoGenarateRowbyDatabase appends each record to the
 * sMyTable buffer, which GenerateTabletoClientside resets at its start, so rows belong only to the
 * current build.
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
	/// Print_JDZS 的摘要说明。
	/// </summary>
	public class Print_JDZS : System.Web.UI.Page
	{
		/// <summary>
		/// Both bounds stay null until a Print postback supplies them, and they are read only on
		/// postback.
		/// </summary>
		protected string f_startTime;
		protected string f_endTime;
		protected DBZenberia f_database=new DBZenberia();
		/// <summary>
		/// Markup buffer shared by GenerateTabletoClientside and AutoGenarateRowbyDatabase.
		/// </summary>
		protected string sMyTable;
		protected System.Web.UI.HtmlControls.HtmlGenericControl backDiv;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// On a postback the table is built only for action=Print; other postbacks do not set
			// backDiv here.
			if(IsPostBack)
			{
				if(Request["action"]=="Print")
				{
					// Missing parameters leave the fields null, and SqlEscape later turns them
					// into empty strings.
					f_startTime=Request["startTime"];
					f_endTime=Request["endTime"];
					GenerateTabletoClientside();
				}
			}
			else
			{
				// The first request renders the empty layout with its placeholder row and runs no
				// query.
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
			// Selects exactly twelve columns in the order the table shows them: date, department,
			// handler, reason, room, lodging fee, the four general costs (phone, cigarettes,
			// fruit, other), total and remark.
			string   sSql="SELECT 协同办公_事务登记.登记时间,协同办公_事务登记.部门,协同办公_事务登记.经办人,协同办公_事务登记.事由 ";
			sSql=sSql + ",协同办公_住宿登记.房号,协同办公_住宿登记.住宿费,协同办公_住宿登记.电话费,协同办公_住宿登记.香烟费,协同办公_住宿登记.水果费用,协同办公_住宿登记.其他费用,协同办公_住宿登记.总计,协同办公_住宿登记.备注 ";
			// A record is kept only when its whole stay lies inside the range: 开始时间 at or after
			// the start bound and 结束时间 at or before the end bound. A stay that begins before the
			// range or ends after it is left out.
			sSql=sSql + "FROM 协同办公_事务登记,协同办公_住宿登记 WHERE 开始时间>='" + SqlEscape(f_startTime) +"' " ;		
			sSql=sSql + "AND 结束时间<='" + SqlEscape(f_endTime) +"' " ;		
			// Join condition; without it every 事务登记 row would pair with every 住宿登记 row.
			sSql=sSql + "AND 协同办公_住宿登记.登记序号=协同办公_事务登记.登记序号";
			// The return value is ignored; the rows are read back from theDataSet under the same
			// 'ilovef' name.
			f_database.ExecuteSelectCommand(sSql,"ilovef");	
			return f_database.theDataSet.Tables["ilovef"];	
		}


		/// <summary>
		/// Writes the title, the header, the body rows and the closing tags, then replaces
		/// backDiv's content with the result. The database is queried only on postback; otherwise
		/// one row of blank cells keeps the empty layout visible.
		/// </summary>
		private void GenerateTabletoClientside()
		{
			// Assigning instead of appending starts a fresh buffer, so a second call does not
			// repeat earlier rows.
			sMyTable="<table width=\"100%\" border=\"0\">\n";
			sMyTable +="  <tr>\n";
			sMyTable +="     <td colspan=\"2\" align=\"center\">\n";
			sMyTable +="        <font size=\"4\"><b>接待住宿费用登记表</b></font>\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			sMyTable +="  <tr>\n";
			sMyTable +="     <td colspan=\"2\">\n";
			sMyTable +="         <table class=\"TableHeader\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">\n";
			sMyTable +="             <tr>\n";
			// The six leading cells span both header rows. The colspan=4 cell 一般费用 sits over four
			// sub-headings, and 总计 and 备注 again span both rows. That gives 6+4+2 = 12 columns, the
			// width every body row must match.
			sMyTable +="                  <td align=\"center\" width=\"140\" rowspan=2 nowrap class=\"TableLine1\">\n";
			sMyTable +="                        日期\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"80\" rowspan=2 nowrap class=\"TableLine1\">\n";
			sMyTable +="                         接待部门\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"80\" rowspan=2 nowrap class=\"TableLine1\">\n";
			sMyTable +="                        经办人\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"120\" rowspan=2 nowrap class=\"TableLine1\">\n";
			sMyTable +="                        事由\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"80\" rowspan=2 nowrap class=\"TableLine1\">\n";
			sMyTable +="                        房号\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"60\" rowspan=2 nowrap class=\"TableLine1\">\n";
			sMyTable +="                         住宿费\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"200\" nowrap colspan=4 class=\"TableLine1\">\n";
			sMyTable +="                         一般费用\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"60\" nowrap  rowspan=2 class=\"TableLine1\">\n";
			sMyTable +="                        总计\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"120\" nowrap  rowspan=2 class=\"TableLine4\">\n";
			sMyTable +="                        备注\n";
			sMyTable +="                  </td>\n";
			sMyTable +="             </tr>\n";
			// The second header row holds only the four sub-columns under 一般费用, because rowspan=2
			// already covers the other cells.
			sMyTable +="             <tr>\n";
			sMyTable +="                  <td align=\"center\" width=\"50\" nowrap  class=\"TableLine2\">\n";
			sMyTable +="                        电话费\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"50\" nowrap class=\"TableLine2\">\n";
			sMyTable +="                          香烟\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"50\" nowrap class=\"TableLine2\">\n";
			sMyTable +="                        水果\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"50\" nowrap  class=\"TableLine2\">\n";
			sMyTable +="                        其他\n";
			sMyTable +="                  </td>\n";
			sMyTable +="             </tr>\n";
			// Same IsPostBack test as Page_Load, so the query runs only on the Print postback
			// path.
			if(IsPostBack)
			{
				DataTable dataTable1=GetDatabaseInfo();
				// One twelve-slot array is reused for every record, and each slot is overwritten
				// because the query returns twelve columns; a result with more columns would run
				// past the array.
				string[] sInfo=new string[12];
				for(int i=0;i<dataTable1.Rows.Count;i++)
				{
					for(int j=0;j<dataTable1.Columns.Count;j++)
					{
						// DBNull becomes an empty string so an empty field prints as a blank cell;
						// other values print as their ToString text.
						sInfo[j]=(dataTable1.Rows[i][j]==System.DBNull.Value)?"":dataTable1.Rows[i][j].ToString();
					}
					AutoGenarateRowbyDatabase(sInfo);
				}
			}
			else
			{
				// Placeholder row of twelve blank cells matching the header, with the last cell in
				// class TableLine3 like the data rows.
				sMyTable +="             <tr>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"   class=\"TableLine2\">\n";
				sMyTable +="                       &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"   class=\"TableLine2\">\n";
				sMyTable +="                       &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"   class=\"TableLine2\">\n";
				sMyTable +="                       &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"   class=\"TableLine2\">\n";
				sMyTable +="                       &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"   class=\"TableLine3\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="             </tr>\n";
			}
			// Closes the inner table and the outer cell and row opened after the title.
			sMyTable +="         </table>\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			backDiv.InnerHtml=sMyTable;

		}


		/// <summary>
		/// Appends one row of twelve HTML-encoded cells from sInfo[0] to sInfo[11], so the array
		/// needs at least twelve entries. Only the last cell, the remark, lacks nowrap and uses
		/// class TableLine3.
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
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[9])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[10])+ "\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\"  class=\"TableLine3\">\n";
			sMyTable +="                        " + HttpUtility.HtmlEncode(sInfo[11])+ "\n";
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
