/*
 * Renders one printable approval form for each requested application number. Page_Load splits the
 * comma-separated SQXH value and skips entries that are not all digits. For each remaining entry
 * it loads the application row into sq_table and its approval rows into sp_table.
 * GenerateTabletoClientside then writes the form markup into sMyTable, calling
 * AutoGenarateRowbyDatabase once per approval row, and appends the result to backDiv. The two
 * tables are shared fields, so they must be loaded before each generation call.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		报表格式打印窗口
	/// </summary>
	public class Query_print : System.Web.UI.Page
	{
		/// <summary>
		/// Markup for the form being built. It is reset at the start of each
		/// GenerateTabletoClientside call and then appended to backDiv.
		/// </summary>
		protected string sMyTable;
		/// <summary>
		/// Entries of the SQXH request value after splitting on commas; "12,15" gives "12" and
		/// "15".
		/// </summary>
		protected string[] SQXH;
		protected System.Web.UI.HtmlControls.HtmlGenericControl backDiv;
		/// <summary>
		/// Application fields (department, time, handler, reason) for the number being rendered.
		/// GenerateTabletoClientside reads only its first row.
		/// </summary>
		protected System.Data.DataTable sq_table;
		/// <summary>
		/// Approval rows for the number being rendered, in approval-time order, each printed as one
		/// row of the opinions table.
		/// </summary>
		protected System.Data.DataTable sp_table;
		protected DBZenberia f_database = new DBZenberia();
		

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Forms are built only on the first request, not on postbacks.
			if(!IsPostBack)
			{
				// The SQXH value must be present; if it is missing, Split is called on null and
				// throws. Empty entries, such as the middle one in "12,,15", are dropped by the
				// digit check below.
				SQXH = Request["SQXH"].Split(',');

				#region 从数据库中获取数据
				for(int i=0;i<SQXH.Length;i++)
				{
					// 申请序号只允许为数字
					if(!IsSequenceNumber(SQXH[i]))
					{
						// A rejected entry produces no form at all, so "12,x,15" prints forms for
						// 12 and 15 only.
						continue;
					}

					// 2.1 从数据库中获取数据
					if(sq_table!=null)
					{
						// Clears the previous entry's rows before the tables are loaded again for
						// this entry.
						sq_table.Clear();
					}
					if(sp_table!=null)
					{
						sp_table.Clear();
					}

					// Both tables must be loaded before GenerateTabletoClientside runs, because it
					// reads them through these fields rather than through parameters.
					sq_table = GetDatabaseSQInfo(SQXH[i]);
					sp_table = GetDatabaseSPInfo(SQXH[i]);
					// 2.2 根据取得的数据库数据自动生成表格
					GenerateTabletoClientside(SQXH[i]);
				}

				#endregion
			}
		}

		/// <summary>
		/// Returns true only for a non-empty run of ASCII digits after trimming: " 12 " passes,
		/// while "", "1.5" and "-3" fail. Only entries that pass reach the two lookup methods,
		/// which place the number into the SQL text unquoted. The untrimmed entry is passed on, and
		/// its surrounding spaces read as whitespace around the number.
		/// </summary>
		private bool IsSequenceNumber(string f_sqxh)
		{
			string sTrimmed = f_sqxh.Trim();
			if(sTrimmed.Length==0)
			{
				return false;
			}
			foreach(char c in sTrimmed)
			{
				if(c<'0' || c>'9')
				{
					return false;
				}
			}
			return true;
		}

		#region 获取数据库数据
		/// <summary>
		/// Fetches approver, proxy approver, time, opinion and status for one application. They are
		/// ordered by approval time, so the printed list follows the approval sequence.
		/// </summary>
		private DataTable GetDatabaseSPInfo(string f_sqxh)
		{
			string sSql;
			sSql=string.Format(
				"SELECT 审批人,审批代理人,审批时间,审批意见,审批标志 "
				+"FROM 协同办公_审批建立 WHERE 申请序号 ={0} ORDER BY 审批时间",f_sqxh);
			// Each lookup fills its own named result and returns the table stored under that name.
			// The corporation-name lookup made during rendering therefore reads a different entry
			// from the two tables in use.
			f_database.ExecuteSelectCommand(sSql,"ilovef1");
			return f_database.theDataSet.Tables["ilovef1"];
		}

		private DataTable GetDatabaseSQInfo(string f_sqxh)
		{
			string sSql;
			// The IN list holds only the single number passed in, so the rows returned belong to
			// that one application.
			sSql=string.Format("SELECT 申请部门,申请时间,填报人,申请事由 FROM 协同办公_事务申请 WHERE 申请序号 in ({0})",f_sqxh);
			f_database.ExecuteSelectCommand(sSql,"ilovef2");
			return f_database.theDataSet.Tables["ilovef2"];
		}

		/// <summary>
		/// Returns the first column of the first row of the enterprise table, or an empty string
		/// when it has no rows. It is queried again for every form printed.
		/// </summary>
		private string GetCorporationName()
		{
			String sSql = "SELECT 企业名称 FROM 基础信息_企业信息";
			int iRow=0;

			iRow = f_database.ExecuteSelectCommand(sSql,"ilovef");
			if(iRow==0)
			{
				return "";
			}

			return f_database.theDataSet.Tables["ilovef"].Rows[0][0].ToString();
		}

		#endregion


		// 2.2 根据取得的数据自动生成表格
		private void GenerateTabletoClientside(string XH)
		{
			// Builds the form for application number XH from the first sq_table row and all
			// sp_table rows. Both tables must already hold that number's data.
			string bm;
			string jbr;
			string sj;
			string hdsy;
			// Expects at least one application row; a number with no matching application makes
			// Rows[0] throw. Null columns become empty strings.
			bm = sq_table.Rows[0][0]==System.DBNull.Value?"":sq_table.Rows[0][0].ToString();
			sj = sq_table.Rows[0][1]==System.DBNull.Value?"":sq_table.Rows[0][1].ToString();
			jbr = sq_table.Rows[0][2]==System.DBNull.Value?"":sq_table.Rows[0][2].ToString();
			hdsy = sq_table.Rows[0][3]==System.DBNull.Value?"":sq_table.Rows[0][3].ToString();

			// Assigning rather than appending discards the previous form's markup. The heading
			// holds the corporation name above a fixed title.
			sMyTable = "<div style=\"HEIGHT:1.8cm\" align=\"center\" valign=\"bottom\">\n";
			sMyTable += "  <p><br>\n";
			sMyTable += "     <b>" + GetCorporationName() +"<br>\n";
			sMyTable += "     请示、报告呈报、阅办表</b><br>\n";
			sMyTable += "     <p></p>\n";
			sMyTable += "</div>\n";

			sMyTable += "<table border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\" style=\"PADDING-RIGHT:0px; PADDING-LEFT:0px; PADDING-BOTTOM:0px; WIDTH:19.61cm; PADDING-TOP:0px; HEIGHT:27px\">\n";
			sMyTable += "  <tr>\n";
			// Narrow left column of dots with 装, 订 and 线 spaced down it, printed as a margin strip
			// beside the form.
			sMyTable += "      <td style=\"BORDER-TOP-WIDTH:0px;PADDING-RIGHT:15px;PADDING-LEFT:15px;BORDER-LEFT-WIDTH:0px;BORDER-BOTTOM-WIDTH:0px;PADDING-BOTTOM:0px;WIDTH:1.8cm;PADDING-TOP:0px;BORDER-RIGHT-WIDTH:0px\" align=\"center\">\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        装<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        订<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        线<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "        .<br>\n";
			sMyTable += "      </td>\n";
			sMyTable += "      <td style=\"BORDER-TOP-WIDTH:0px;BORDER-LEFT-WIDTH:0px;BORDER-BOTTOM-WIDTH:0px;WIDTH:14.61cm;BORDER-RIGHT-WIDTH:0px\">\n";
			sMyTable += "        <table border=\"0\" align=\"center\" class=\"TablePrint\">\n";
			sMyTable += "            <tr style=\"HEIGHT:1cm\">\n";
			sMyTable += "              <th nowrap align=\"center\" style=\"WIDTH:1.8cm\">" ;
			sMyTable += "                序 号\n";
			sMyTable += "              </th>\n";
			sMyTable += "              <td align=\"left\" valign=\"middle\" style=\"WIDTH:6cm\">\n";
			sMyTable += "               " + XH +"\n";
			sMyTable += "              </td>";
			sMyTable += "              <th nowrap align=\"center\" style=\"WIDTH:2.0cm\">" ;
			sMyTable += "                呈报部门\n";
			sMyTable += "              </th>\n";
			sMyTable += "              <td align=\"left\" valign=\"middle\" style=\"WIDTH:6cm\">\n";
			// The department code from the first column is passed to GNUtil.GetDepartmentName, and
			// the text it returns is printed.
			sMyTable += "               " + GNUtil.GetDepartmentName(bm) +"\n";
			sMyTable += "              </td>";
			sMyTable += "            </tr>";

			sMyTable += "            <tr style=\"HEIGHT:1cm\">\n";
			sMyTable += "              <th nowrap align=\"center\" style=\"WIDTH:2.0cm\">" ;
			sMyTable += "                校办编号\n";
			sMyTable += "              </th>\n";
			sMyTable += "              <td align=\"left\" valign=\"middle\" >\n";
			// This cell is always printed blank.
			sMyTable += "                  \n";
			sMyTable += "              </td>";
			sMyTable += "              <th nowrap align=\"center\" style=\"WIDTH:2.0cm\">" ;
			sMyTable += "                呈报时间\n";
			sMyTable += "              </th>\n";
			sMyTable += "              <td align=\"left\" valign=\"middle\" style=\"padding-left: 4 \">\n";
			sMyTable += "               " + sj+"\n";
			sMyTable += "              </td>";
			sMyTable += "            </tr>";
 
			sMyTable += "            <tr style=\"HEIGHT:1cm\">\n";
			sMyTable += "              <th nowrap align=\"center\" style=\"WIDTH:1.8cm\">" ;
			sMyTable += "                经办人\n";
			sMyTable += "              </th>\n";
			sMyTable += "              <td align=\"left\" valign=\"middle\" colspan=\"4\">\n";
			// Handler and reason are free text and are HTML-encoded before insertion.
			sMyTable += "               " + HttpUtility.HtmlEncode(jbr)+"\n";
			sMyTable += "              </td>";
			sMyTable += "            </tr>";


			sMyTable += "            <tr style=\"HEIGHT:2.0cm\">\n";
			sMyTable += "              <th nowrap align=\"center\"  colspan=\"4\">\n";
			sMyTable += "                请示、报告事由\n";
			sMyTable += "              </th>\n";
			sMyTable += "            </tr>\n";
			sMyTable += "            <tr style=\"HEIGHT:3.0cm\">\n";
			sMyTable += "              <td align=\"left\" valign=\"middle\" colspan=\"4\">\n";
			sMyTable += "               " + HttpUtility.HtmlEncode(hdsy)+"\n";
			sMyTable += "              </td>";
			sMyTable += "            </tr>";

			sMyTable += "            <tr style=\"HEIGHT:2.0cm\">\n";
			sMyTable += "              <th nowrap align=\"center\"  colspan=\"4\">\n";
			sMyTable += "                审批意见\n";
			sMyTable += "              </th>\n";
			sMyTable += "            </tr>";

			// The approvals form a nested full-width table: one header row, then one row per
			// approval.
			sMyTable += "            <tr valign=top cellspacing=\"0\" cellpadding=\"0\">\n";
			sMyTable += "               <td colspan=4 cellspacing=\"0\" cellpadding=\"0\">\n";
			sMyTable += "                  <table border=\"0\" topmargin=\"0\" leftmargin=\"0\" width=\"100%\" cellspacing=\"0\" cellpadding=\"0\">\n";

			sMyTable += "                     <tr style=\"height:2cm;\">\n";
			sMyTable += "                        <td align=\"center\" width=\"60\" nowrap class=\"sp\">\n";
			sMyTable += "                             审批人\n";
			sMyTable += "                         </td>\n";
			sMyTable += "                        <td align=\"center\" width=\"90\" nowrap class=\"sp\">\n";
			sMyTable += "                             代理审批人\n";
			sMyTable += "                         </td>\n";
			sMyTable += "                        <td align=\"center\" width=\"90\" nowrap class=\"sp\">\n";
			sMyTable += "                             审批时间\n";
			sMyTable += "                         </td>\n";
			sMyTable += "                        <td align=\"center\" wrap class=\"sp\">\n";
			sMyTable += "                             审批意见\n";
			sMyTable += "                         </td>\n";
			sMyTable += "                        <td align=\"center\" width=\"60\" nowrap class=\"sp\" style=\"border-style:solid;border-right-width:0px;border-top-width:0px;border-left-width:0px;\">\n";
			sMyTable += "                             审批标志\n";
			sMyTable += "                        </td>\n";
			sMyTable += "                     </tr>\n";

			// With zero approval rows, only the header row is printed.
			for(int i=0;i<sp_table.Rows.Count;i++)
			{
				AutoGenarateRowbyDatabase(i);
			}
			sMyTable += "                  </table>\n";
			sMyTable += "                </td>\n";
			sMyTable += "               </tr>\n";
 
			sMyTable += "              </table>\n";
			sMyTable += "            </td>\n";
			sMyTable += "          </tr>\n";
			sMyTable += "       </table>\n";

			// Appends rather than replaces, so several numbers yield consecutive forms on one
			// page.
			backDiv.InnerHtml += sMyTable;
		
		}

		// 2.3 根据数据库中每一行数据自动产生一行
		private void AutoGenarateRowbyDatabase(int iRow)
		{
			// Appends one approval row for sp_table row iRow to sMyTable; iRow must be below
			// sp_table.Rows.Count.
			string psr;
			string dlpsr;
			string spsj;
			string spyj;
			psr = sp_table.Rows[iRow][0]==System.DBNull.Value?"":sp_table.Rows[iRow][0].ToString();
			// A null proxy approver or opinion prints 无, while a null approver or time prints as
			// empty.
			dlpsr = sp_table.Rows[iRow][1]==System.DBNull.Value?"无":sp_table.Rows[iRow][1].ToString();
			spsj = sp_table.Rows[iRow][2]==System.DBNull.Value?"":sp_table.Rows[iRow][2].ToString();
			spyj = sp_table.Rows[iRow][3]==System.DBNull.Value?"无":sp_table.Rows[iRow][3].ToString();

			sMyTable += "                     <tr style=\"height:1.8cm;\">";
			sMyTable += "                       <td align=\"center\" width=\"80\" style=\"border-style:solid;border-left-width:0px;border-top-width:0px;\">\n";
			sMyTable += "                           " + HttpUtility.HtmlEncode(psr) +"\n";
			sMyTable += "                       </td>";
			sMyTable += "                       <td align=\"center\" width=\"80\" style=\"border-style:solid;border-left-width:0px;border-top-width:0px;\">\n";
			sMyTable += "                           " + HttpUtility.HtmlEncode(dlpsr)+"\n";
			sMyTable += "                       </td>";
			sMyTable += "                       <td align=\"center\" width=\"120\" nowrap  style=\"border-style:solid;border-left-width:0px;border-top-width:0px;\">\n";
			sMyTable += "                           " +spsj+"\n";
			sMyTable += "                       </td>";
			sMyTable += "                       <td align=\"center\" class=\"sp\">\n";
			sMyTable += "                           " +HttpUtility.HtmlEncode(spyj)+"\n";
			sMyTable += "                       </td>";
			sMyTable += "                       <td align=\"center\" width=\"60\" style=\"border-style:solid;border-right-width:0px;border-top-width:0px;border-left-width:0px;\">\n";
			// Status mapping: null or "0" prints 未审批, "Y" prints 同意, and "N" prints 不同意. Any other
			// value, such as "1", leaves the cell empty.
			if(sp_table.Rows[iRow][4]==System.DBNull.Value)
			{
				sMyTable += "                           未审批\n";
			}
			else if(sp_table.Rows[iRow][4].ToString()=="0")
			{
				sMyTable += "                           未审批\n";
			}
			else if(sp_table.Rows[iRow][4].ToString()=="Y")
			{
				sMyTable += "                           同意\n";
			}
			else if(sp_table.Rows[iRow][4].ToString()=="N")
			{
				sMyTable += "                           不同意\n";
			}
			
			sMyTable += "                       </td>\n";
			sMyTable += "                     </tr>\n";
		}
	}
}
