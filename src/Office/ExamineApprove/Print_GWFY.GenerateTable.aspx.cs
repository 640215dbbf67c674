/*
 * Builds the print page's table for the office-supplies issue register as one HTML string and
 * places it in backDiv. On the first load it shows only the title, the column headers and one
 * blank row. On a postback it adds a date line under the title, then reads the records from
 * GetDatabaseInfo and turns each one into a row through AutoGenarateRowbyDatabase. Before each row
 * is written, the subtotal is worked out from the quantity and price columns. The string lives in
 * the page field sMyTable, which is shared with AutoGenarateRowbyDatabase.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using System.Data;
	using System.Web;

	public partial class Print_GWFY : System.Web.UI.Page
	{
		/// <summary>
		/// 生成打印表格（写入 backDiv），与 Print_JDZS、Print_ZLWX 的同名函数相同：首次打开只显示表头和一个空行，
		/// 打印回发时按条件读出记录，每条记录一行。
		/// </summary>
		private void GenerateTabletoClientside()
		{
			// Plain assignment, not +=, so the HTML left from an earlier call in the same request
			// is thrown away and the table is rebuilt from scratch.
			sMyTable="<table width=\"100%\" border=\"0\">\n";
			sMyTable +="  <tr>\n";
			sMyTable +="     <td colspan=\"2\" align=\"center\">\n";
			sMyTable +="        <font size=\"4\"><b>办公用品领用登记表</b></font>\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			// The date line appears only on a postback, which is when the page has a filter value
			// to show.
			if(IsPostBack)
			{
				sMyTable +="  <tr style=\"font-size:9pt\">\n";
				sMyTable +="     <td align=\"left\" colspan=\"2\" >\n";
				// f_date is HTML-encoded, so markup characters in the filter value appear as text
				// and cannot change the table.
				sMyTable +="         日期："+HttpUtility.HtmlEncode(f_date) +"\n";
				sMyTable +="     </td>\n";
				sMyTable +="  </tr>\n";
			}
			sMyTable +="  <tr>\n";
			sMyTable +="     <td colspan=\"2\">\n";
			sMyTable +="         <table class=\"TableHeader\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">\n";
			sMyTable +="             <tr>\n";
			sMyTable +="                  <td align=\"center\" width=\"140\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        日期\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"160\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        事由\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"120\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        用品名称\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"60\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        领用数量\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"60\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        单价\n";
			sMyTable +="                  </td>\n";
			sMyTable +="                  <td align=\"center\" width=\"60\" nowrap class=\"TableLine1\">\n";
			sMyTable +="                        小计\n";
			sMyTable +="                  </td>\n";
			// The last column uses TableLine4 here and TableLine3 in the blank row, while the
			// other cells use TableLine1 and TableLine2.
			sMyTable +="                  <td align=\"center\" width=\"80\" nowrap class=\"TableLine4\">\n";
			sMyTable +="                        部门\n";
			sMyTable +="                  </td>\n";
			sMyTable +="             </tr>\n";
			if(IsPostBack)
			{
				// AutoGenarateRowbyDatabase is called after the header row and before the closing
				// tags, so any rows it adds to sMyTable fall inside the inner table.
				DataTable dataTable1=GetDatabaseInfo();
				// One eight-slot buffer is reused for every record. Each record overwrites slots 0
				// to Columns.Count-1, so slots past the column count keep whatever they held
				// before.
				string[] sInfo=new string[8];
				for(int i=0;i<dataTable1.Rows.Count;i++)
				{
					for(int j=0;j<dataTable1.Columns.Count;j++)
					{
						// A database NULL becomes an empty string, so empty cells never print the
						// text of DBNull.
						sInfo[j]=(dataTable1.Rows[i][j]==System.DBNull.Value)?"":dataTable1.Rows[i][j].ToString();
					}
					// 小计 = 领用数量 × 平均进价（查询中的小计列为空）
					decimal dNumber,dPrice;
					// Worked example: quantity "3" and price "2.5" give subtotal "7.50". If either
					// value is empty or not numeric, TryParse fails and slot 5 keeps the value the
					// query returned.
					if(decimal.TryParse(sInfo[3],out dNumber) && decimal.TryParse(sInfo[4],out dPrice))
						sInfo[5]=(dNumber*dPrice).ToString("0.00");
					AutoGenarateRowbyDatabase(sInfo);
				}
			}
			else
			{
				// Placeholder row with seven non-breaking spaces, so a blank form still shows one
				// ruled line under the headers.
				sMyTable +="             <tr>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine2\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="                  <td align=\"center\"  nowrap class=\"TableLine3\">\n";
				sMyTable +="                        &nbsp;\n";
				sMyTable +="                  </td>\n";
				sMyTable +="             </tr>\n";
			}
			sMyTable +="         </table>\n";
			sMyTable +="     </td>\n";
			sMyTable +="  </tr>\n";
			sMyTable +="</table>\n";
			// The finished string replaces the whole content of backDiv in a single assignment.
			backDiv.InnerHtml=sMyTable;
		}
	}
}
