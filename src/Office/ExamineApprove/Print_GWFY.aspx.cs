/*
 * Builds a table of supply usage for one period by joining 协同办公_事务登记, 协同办公_用品登记 and 协同办公_用品库存 and
 * filtering on the leading characters of 登记时间. Page_Load takes the period from f_date, which
 * defaults to the current year followed by '*' and is replaced by the date value on a Print
 * postback. It then calls GenerateTabletoClientside. AutoGenarateRowbyDatabase appends row HTML to
 * the shared sMyTable string.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using System.Data;
	using System.Web;

	public partial class Print_GWFY : System.Web.UI.Page
	{

		protected string sMyTable;
		/// <summary>
		/// The default period is the year plus '*', five characters, so GetDatabaseInfo compares it
		/// with the first six characters of 登记时间.
		/// </summary>
		protected string f_date = DateTime.Now.Year.ToString()+"*";
		protected DBZenberia f_database = new DBZenberia();
		protected System.Web.UI.HtmlControls.HtmlGenericControl backDiv;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (IsPostBack)
			{
				// Only a postback whose action is Print takes the period from the date value; any
				// other postback does not rebuild the table.
				if(Request["action"]=="Print")
				{
					f_date		= Request["date"];
					GenerateTabletoClientside();
				}
			}
			else
			{
				this.GenerateTabletoClientside();
			}
		}

		private DataTable GetDatabaseInfo()
		{
			// 小计='' adds an empty column under that name; the query returns eight columns in this
			// order.
			string sqlStatus = "SELECT 协同办公_事务登记.登记时间, 协同办公_事务登记.事由, 协同办公_用品库存.用品名称, 协同办公_用品登记.领用数量, 协同办公_用品库存.平均进价, 小计='', 协同办公_事务登记.部门,  协同办公_事务登记.经办人 FROM 协同办公_事务登记 INNER JOIN"
			+"	协同办公_用品登记 ON "
			+"	协同办公_事务登记.登记序号 = 协同办公_用品登记.登记序号 INNER JOIN"
			+"	协同办公_用品库存 ON 协同办公_用品登记.用品编号 = 协同办公_用品库存.用品编号  ";

			//上边是固定的sql语句，下边按不同的按条件进行变化
			if (f_date.Length == 7)
			{
				// A seven-character value is compared with LEFT(登记时间,7), and any other length uses
				// six; quotes are doubled to keep the value inside the literal.
				sqlStatus = sqlStatus+"WHERE LEFT(协同办公_事务登记.登记时间,7)='"+ f_date.Replace("'", "''") +"'";
			}
			else
			{
				sqlStatus = sqlStatus+"WHERE LEFT(协同办公_事务登记.登记时间,6)='"+ f_date.Replace("'", "''") +"'";
			}
			
			// The result is stored as "ilovef" in f_database.theDataSet and read back under that
			// name.
			f_database.ExecuteSelectCommand( sqlStatus, "ilovef" );
			return f_database.theDataSet.Tables["ilovef"];
		}

		/// <summary>
		/// 这个函数给表格字符串sMyTable添加上一行
		/// </summary>
		/// <param name="sInfo">这是一个string数组，存放是插入的一行内容</param>
		private void AutoGenarateRowbyDatabase(string[] sInfo)
		{
			// Appends one <tr> with seven HTML-encoded cells taken from sInfo[0] to sInfo[6], so
			// sInfo needs at least seven entries; the last cell uses class TableLine3 instead of
			// TableLine2.
			sMyTable=sMyTable+"             <tr>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine2\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[0])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine2\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[1])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine2\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[2])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine2\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[3])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine2\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[4])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine2\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[5])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"                  <td align=\"center\"  nowrap class=\"TableLine3\">"+"\n";
			sMyTable=sMyTable+"                        "+HttpUtility.HtmlEncode(sInfo[6])+"\n";
			sMyTable=sMyTable+"                  </td>"+"\n";
			sMyTable=sMyTable+"             </tr>"+"\n";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		
		#endregion
	}
}
