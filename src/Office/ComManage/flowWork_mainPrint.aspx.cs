/*
 * Builds a printable HTML form for one workflow record from the Session["Print"] array. Item 3 is
 * printed after 文号, item 6 selects the saved content and item 8 selects the card's print items.
 * Layout rows come from 协同办公_打印选项 joined with 协同办公_工作流卡, and saved values come from 协同办公_打印汇总,
 * matched to layout rows by 打印项编号 in PrintContent. With no saved values EmptyTable1 draws the
 * layout with blank cells; otherwise TableInit fills them in. The finished markup is handed to
 * JSUtil.RegisterStartupScript.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage
{
	public class flowWork_mainPrint : System.Web.UI.Page
	{
		protected DataTable DTable;
		private void Page_Load(object sender, System.EventArgs e)
		{
            
			// The array is removed after reading, so only the first load after it is set renders a
			// form.
			if (Session["Print"]!=null)
			{
			
				string[] Str=(string[])Session["Print"];
				Session.Remove("Print");			
				string strSql=" select  打印项编号 , 打印内容  from 协同办公_打印汇总 where    文件记录编号="+Str[6]+" order by 打印项编号 ";
				DBZenberia theDb=new DBZenberia();
				theDb.ExecuteSelectCommand(strSql,"流程步骤");
				DataTable TableSource=theDb.theDataSet.Tables["流程步骤"]; 			
				// A record with no saved content gets a blank form rather than an error.
				if (TableSource.Rows.Count<1)
				{	
					EmptyTable1(Str);
					return ;
				}
				TableInit(Str,TableSource);
			}
		}
		/// <summary>
		/// Renders the layout with empty value cells. Single-line items (单行输入框) sit side by side as
		/// label/value pairs until an item is marked to break after it. Each multi-line item
		/// (多行输入框) takes a full row whose value cell spans the widest line.
		/// </summary>
		private void EmptyTable1(string[] str)
		{

			string strSql=" select   a.流程卡名   , b.打印项编号,b.打印项名称,b.打印类别,b.宽度,b.高度,b.此字段之后换行"
				+" from  协同办公_打印选项 as b, 协同办公_工作流卡 as a "
				+" where b.流程卡号="+str[8]+"  and a.流程卡号=b.流程卡号 "
				+" order by b.打印项编号 asc ";
			DBZenberia  theDb=new DBZenberia();
			theDb.ExecuteSelectCommand(strSql,"工作流卡1") ;	
			DTable=theDb.theDataSet.Tables["工作流卡1"]; 
			if(DTable.Rows.Count<=0)
			{
				return;
			}			

			int MaxNumber=1;        
			int number=0;
			// MaxNumber ends as the width of the widest line, counted in single-line items. number
			// counts those items; at a line end (a break mark, or the next item is multi-line) it
			// replaces MaxNumber and is reset only if it is larger. Trace: S, S(break), S, S,
			// S(break) gives 2 at the first end (MaxNumber 2, number 0) and 3 at the second
			// (MaxNumber 3). S(break), S(break) gives 1, which is not larger, so number keeps
			// counting and reaches 2.
			for(int i=0;i<DTable.Rows.Count;i++)
			{	
				if(DTable.Rows[i]["打印类别"].ToString()=="单行输入框" )
				{
					number++;
					// Both the bare 是 and the space-padded form are accepted as the break mark.
					if(DTable.Rows[i]["此字段之后换行"].ToString()=="是        "|| DTable.Rows[i]["此字段之后换行"].ToString()=="是"|| (i+1<DTable.Rows.Count && DTable.Rows[i+1]["打印类别"]!=null && DTable.Rows[i+1]["打印类别"].ToString()=="多行输入框"))
					{
						if(MaxNumber<number)
						{
							MaxNumber=number;
							number=0 ;
						}										
					}
				}
			}
			// The join gives every row the same card, so the first row's 流程卡名 serves as the title;
			// the line below it prints item 3 and today's date.
			string strValue="  <div align=\"center\" class=\"title\"> "+DTable.Rows[0]["流程卡名"]+"</div>  ";
			strValue+="  <br><table width=\"500\" border=\"0\" align=\"center\" >  <tr align=\"right\"> " ;
			strValue=strValue+"  <td>文号："+str[3] +"<br>   "+DateTime.Now.Year.ToString()+"年"+DateTime.Now.Month.ToString()+"月"+DateTime.Now.Day.ToString()+"日</td></tr></table>" ;
			strValue=strValue+"<table border=\"1\" cellspacing=\"0\" bgcolor=\"#FFFFFF\" cellpadding=\"3\" align=\"center\"  width=\"500\" bordercolor=\"#000000\" >" ;
			strValue=strValue+"<tr >" ;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["打印类别"].ToString()=="单行输入框" )
				{
					// Each single-line item adds a fixed 120-wide label cell and a blank cell
					// sized by its 宽度.
					strValue=strValue+" <td nowrap width=\"120\">"+DTable.Rows[i]["打印项名称"].ToString()+"</td>    <td width=\""+DTable.Rows[i]["宽度"]+"\">&nbsp</td>";
					if(DTable.Rows[i]["此字段之后换行"].ToString()=="是        "|| DTable.Rows[i]["此字段之后换行"].ToString()=="是")
					{
						strValue+=" </tr> <tr>";				
					}
				}
				else if(DTable.Rows[i]["打印类别"].ToString()=="多行输入框")
				{
					int MaxColSpan=1;
					if(MaxNumber>=1)
					{
						// A multi-line row has one label cell plus a value cell spanning the rest:
						// MaxNumber 3 gives colspan 5, so the row covers 6 columns, the same as
						// three label/value pairs.
						MaxColSpan=(MaxNumber-1)*2+1;					
					}
					// The open row is closed first and a new one opened afterwards, so the
					// single-line items that follow start on a fresh line.
					strValue=strValue+"  </tr>  <tr >"; 
					strValue=strValue+" <td width=\""+DTable.Rows[i]["宽度"]+"\"> "+DTable.Rows[i]["打印项名称"].ToString()+"</td> ";
					strValue=strValue+" <td nowrap colspan=\""+MaxColSpan+"\" height=\"150\">  ";
					strValue=strValue+" <table width=\"100%\" border=\"0\" height=\"100%\" >" ;
					strValue=strValue+" <tr valign=\"top\"><td colspan=\""+MaxColSpan+"\">&nbsp</td></tr>  " ;
					strValue=strValue+"  </table> </td> " ;						
					strValue=strValue+" </tr> <tr >";				
				}

			}	
			strValue=strValue+" </tr> ";
			strValue+="</TBODY>" ;							
			strValue=strValue+"</table> " ; 	
			JSUtil.RegisterStartupScript(this, @strValue);  
		}
		private void EmptyTable(string[] str)
		{
			string strSql=" select   a.流程卡名   , b.打印项编号,b.打印项名称,b.打印类别,b.宽度,b.高度,b.此字段之后换行"
				+" from  协同办公_打印选项 as b, 协同办公_工作流卡 as a "
				+" where b.流程卡号="+str[8]+"  and a.流程卡号=b.流程卡号 "
				+" order by b.打印项编号 asc ";
			DBZenberia  theDb=new DBZenberia();
			theDb.ExecuteSelectCommand(strSql,"工作流卡1") ;	
			DTable=theDb.theDataSet.Tables["工作流卡1"]; 
			if(DTable.Rows.Count<=0)
			{
				return;
			}			
			string strValue="  <div align=\"center\" class=\"title\"> "+DTable.Rows[0]["流程卡名"]+"</div>  ";
			strValue+="  <br><table width=\"500\" border=\"0\" align=\"center\" >  <tr align=\"right\"> " ;
			strValue=strValue+"  <td>文号："+str[3] +"<br>   "+DateTime.Now.Year.ToString()+"年"+DateTime.Now.Month.ToString()+"月"+DateTime.Now.Day.ToString()+"日</td></tr></table>" ;
			strValue=strValue+"<table border=\"1\" cellspacing=\"0\" bgcolor=\"#FFFFFF\" cellpadding=\"3\" align=\"center\"  width=\"500\" bordercolor=\"#000000\" >" ;
			strValue=strValue+"<tr >" ;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["打印类别"].ToString()=="单行输入框" )
				{
					strValue=strValue+" <td nowrap width=\"120\">"+DTable.Rows[i]["打印项名称"].ToString()+"</td>    <td width=\"130\">&nbsp</td>";
					if(DTable.Rows[i]["此字段之后换行"].ToString()=="是        "|| DTable.Rows[i]["此字段之后换行"].ToString()=="是")
					{
						strValue+=" </tr> <tr>";				
					}
				}
				else if(DTable.Rows[i]["打印类别"].ToString()=="多行输入框")
				{
					strValue=strValue+"  </tr>  <tr >"; 
					strValue=strValue+" <td width=\"120\"> "+DTable.Rows[i]["打印项名称"].ToString()+"</td> ";
					strValue=strValue+" <td nowrap colspan=\"3\" height=\"150\">  ";
					strValue=strValue+" <table width=\"100%\" border=\"0\" height=\"100%\" class=\"Big\">" ;
					strValue=strValue+" <tr valign=\"top\"><td colspan=\"2\">&nbsp</td></tr>  " ;
					strValue=strValue+"  </table> </td> " ;						
					strValue=strValue+" </tr> <tr >";				
				}
				
			}	
			strValue=strValue+" </tr> ";
			strValue+="</TBODY>" ;							
			strValue=strValue+"</table> " ; 	
			JSUtil.RegisterStartupScript(this, @strValue);  
		}
		/// <summary>
		/// Uses the same layout and MaxNumber count as EmptyTable1, but each value cell holds the
		/// saved text from PrintContent. The text sits inside a paragraph with hidden overflow, so
		/// long text is clipped to the cell instead of widening it. Single-line value cells are
		/// fixed at 130 here rather than taken from 宽度.
		/// </summary>
		private void TableInit(string[] str,DataTable TableSource)
		{
			string strSql="";
			strSql=" select   a.流程卡名   , b.打印项编号,b.打印项名称,b.打印类别,b.宽度,b.高度,b.此字段之后换行"
				+" from  协同办公_打印选项 as b, 协同办公_工作流卡 as a "
				+" where b.流程卡号="+str[8]+"  and a.流程卡号=b.流程卡号 "
				+" order by b.打印项编号 asc ";			
			DBZenberia  theDb=new DBZenberia();
			theDb.ExecuteSelectCommand(strSql,"工作流卡1") ;	
			DTable=theDb.theDataSet.Tables["工作流卡1"]; 
			if(DTable.Rows.Count<=0)
			{
				return;
			}			

			int MaxNumber=1;        
			int number=0;
			for(int i=0;i<DTable.Rows.Count;i++)
			{	
				if(DTable.Rows[i]["打印类别"].ToString()=="单行输入框" )
				{
					number++;
					if(DTable.Rows[i]["此字段之后换行"].ToString()=="是        "|| DTable.Rows[i]["此字段之后换行"].ToString()=="是" || (i+1<DTable.Rows.Count && DTable.Rows[i+1]["打印类别"]!=null && DTable.Rows[i+1]["打印类别"].ToString()=="多行输入框"))
					{
						if(MaxNumber<number)
						{
							MaxNumber=number;
							number=0 ;
						}										
					}
				}
			}
			string strValue="  <div align=\"center\" class=\"title\"> "+DTable.Rows[0]["流程卡名"]+"</div>  ";
			strValue+="  <br><table width=\"500\" border=\"0\" align=\"center\" >  <tr align=\"right\"> " ;
			strValue=strValue+"  <td>文号："+str[3] +"<br>   "+DateTime.Now.Year.ToString()+"年"+DateTime.Now.Month.ToString()+"月"+DateTime.Now.Day.ToString()+"日    </td>  </tr>  </table>" ;
			strValue=strValue+"<table border=\"1\" cellspacing=\"0\" bgcolor=\"#FFFFFF\" cellpadding=\"3\" align=\"center\"  width=\"500\" bordercolor=\"#000000\" class=\"Big\">" ;
			strValue=strValue+"<tr class=\"TableData\">" ;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				
				if(DTable.Rows[i]["打印类别"].ToString()=="单行输入框" )
				{
					strValue=strValue+" <td nowrap width=\"120\">"+DTable.Rows[i]["打印项名称"].ToString()+"</td> <td width=\"130\"> ";
					strValue+=" <P style=\"DISPLAY: block; VISIBILITY: visible; OVERFLOW: hidden; \"> ";
					strValue=strValue+"  &nbsp"+PrintContent(TableSource,DTable.Rows[i]) +"</td>";
					if(DTable.Rows[i]["此字段之后换行"].ToString()=="是        "|| DTable.Rows[i]["此字段之后换行"].ToString()=="是")
					{
						strValue+=" </tr> <tr class=\"TableData\">";				
					}
				}
				else if(DTable.Rows[i]["打印类别"].ToString()=="多行输入框")
				{
					int MaxColSpan=1;
					if(MaxNumber>=1)
					{
						MaxColSpan=(MaxNumber-1)*2+1;					
					}
					strValue=strValue+"  </tr>  <tr class=\"TableData\">"; 
					strValue=strValue+" <td width=\"120\"> "+DTable.Rows[i]["打印项名称"].ToString()+"</td> ";
					strValue=strValue+" <td  colspan=\""+MaxColSpan+"\" height=\"150\">  ";
					strValue=strValue+" <table width=\"100%\" border=\"0\" height=\"100%\" class=\"Big\">" ;
					strValue=strValue+" <tr valign=\"top\">  ";
					// The inner cell spans one column less than its outer cell: colspan 5 outside
					// gives 4 here.
					strValue=strValue+" <td colspan=\""+(MaxColSpan-1)+"\">   " ;
					strValue+=" <P style=\"DISPLAY: block; VISIBILITY: visible; OVERFLOW: hidden; \">  ";
					strValue=strValue+"  &nbsp"+PrintContent(TableSource,DTable.Rows[i])+"</P></td></tr>  " ;
					strValue=strValue+"  </table> </td> " ;						
					strValue=strValue+" </tr> <tr class=\"TableData\">";				
				}
				
			}	
			strValue=strValue+" </tr> ";
			strValue=strValue+"</table>  " ; 	
			JSUtil.RegisterStartupScript(this, @strValue);  
		}
		/// <summary>
		/// Finds the saved content for one layout row by comparing 打印项编号 as strings and returns the
		/// first match. The result is HTML-encoded so stored text shows as text rather than markup,
		/// and a row with no match gets an empty string. Each call scans every saved row.
		/// </summary>
		private string PrintContent(DataTable TableSource,DataRow option)
		{
			foreach(DataRow row in TableSource.Rows)
			{
				if(row["打印项编号"].ToString()==option["打印项编号"].ToString())
				{
					return HttpUtility.HtmlEncode(row["打印内容"].ToString());
				}
			}
			return "";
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
