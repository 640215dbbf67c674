/*
 * Renders the approval steps of one flow entry as nested HTML tables and deletes the steps ticked
 * on that diagram. Page_Load takes the entry number from RowNum, keeps it in ViewState for later
 * postbacks and calls TableInit. TableInit queries the top-level steps and all steps of the entry,
 * then has CellInit recurse from each top-level step through the steps that follow it on approval.
 * The markup collects in the table field and is registered as startup script. Its checkboxes,
 * named by step number, are read back by DeleteItems when the Delete button posts.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// Main_Setting_main 的摘要说明。
	/// </summary>
	public class Main_Setting_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Holds the table loaded last: the top-level steps after TableInit, or all steps after
		/// DeleteItems.
		/// </summary>
		protected System.Data.DataTable DTable;
		private DBZenberia DBSelect = new DBZenberia();
		/// <summary>
		/// Accumulated diagram markup; it is cleared at the start of every TableInit call.
		/// </summary>
		public string table =""; 
		private void Page_Load(object sender, System.EventArgs e)
		{


			// Without RowNum, as on toolbar postbacks, the diagram is only rebuilt by the Delete
			// handler. The reset form action drops the query string, so later posts rely on
			// ViewState["RowNum"].
			if (Request.QueryString["RowNum"]!=null)
			{
				this.ViewState["RowNum"]=	Request.QueryString["RowNum"];
				TableInit((this.ViewState["RowNum"]).ToString());
				JSUtil.ExecuteBlock(this,"parent.frames['main'].Main_Setting_main.action=\"Main_Setting_main.aspx?\"");
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 自定义函数
		private void TableInit(string str)
		{
			table="";
			long entryNumber;
			// Only a value that parses as a long reaches the SQL text, which embeds it directly.
			// Any other value leaves table empty and emits nothing.
			if (!long.TryParse(str, out entryNumber))
			{
				return;
			}

			// The first query selects steps whose 事件流程编号 is 0; these are the roots of the diagram,
			// and each gets one column.
			string strSQL="select 流程序号 ,事件不同意流程编号,事件流程编号 ,流程入口标志 ,入口条件 ,入口说明 ,  ";
			strSQL +="审批点名称 , 审批职位 ,部门审批标志 ,审批权限 ,审批权限说明  ,同级流转标志  ";
			strSQL +="from 协同办公_审批流程  where 入口序号= "+str+"  and  事件流程编号=0  ";
		
			DBSelect.ExecuteSelectCommand(strSQL,"审批流程");
		
			DataTable iData = DTable = DBSelect.theDataSet.Tables["审批流程"];
			// With no root steps there is no diagram: the method returns before the second query
			// and before registering any script.
			if (iData == null || iData.Rows.Count == 0) 
			{				
				return;
			}
			
			this.ViewState["DTable"]=iData;


			// The second query selects every step of the entry, roots included. CellInit searches
			// it for children and DeleteItems walks it for ticked boxes, which is why it is kept
			// in ViewState.
			strSQL="select 流程序号 ,事件不同意流程编号,事件流程编号 ,流程入口标志 ,入口条件 ,入口说明 ,  ";
			strSQL +="审批点名称 , 审批职位 ,部门审批标志 ,审批权限 ,审批权限说明  ,同级流转标志  ";
			strSQL +="from 协同办公_审批流程  where 入口序号= "+str+"   ";		
			DBSelect.ExecuteSelectCommand(strSQL,"审批流程1");
			DataTable iData2=DBSelect.theDataSet.Tables["审批流程1"];
			this.ViewState["DTableTotal"]=iData2;

			// Equal column width in percent: 4 root steps give 1/4*100 = 25, which is written into
			// each cell as " 25% ".
			float ss=1/(float)iData.Rows.Count*(float)100;

            table +="  <table width=\"100%\" cellpadding=\"20\" cellspacing=\"0\" style=\"FONT-SIZE: 9pt\"> ";
			table +="  <tr>  ";
			for (int i=0;i<iData.Rows.Count;i++)
			{
				table +="<td  align=\"center\" valign=\"top\" width=\" "+ss+@"% "">[审批流程"+i+"]<br><br> ";
				
				
				table +="  <table width=\"50%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" style=\"border-collapse: collapse;FONT-SIZE: 9pt\" bordercolor=\"#111111\"> ";
				table +="   <tr><td  align=\"center\" valign=\"top\"  colspan=\"3\">   ";
				table +="    <table width=\"100%\" border=\"1\" cellpadding=\"0\" cellspacing=\"0\" style=\"border-collapse: collapse;FONT-SIZE: 9pt\" bordercolor=\"#111111\"> ";
				table +="     <tr>";
				table +="      <td width=\"80\" class=\"row\" nowrap align=\"center\" >";
				table +="       <table width=\"100%\" border=\"1\" cellpadding=\"0\" cellspacing=\"0\" style=\"border-collapse: collapse;FONT-SIZE: 9pt;BACKGROUND-COLOR: menu\" bordercolor=\"#111111\">  ";
				table +="        <tr><td nowrap  align=\"center\">     ";
				// A non-zero 事件不同意流程编号 is shown as the step taken on rejection; 0 means there is
				// none.
				if (iData.Rows[i]["事件不同意流程编号"].ToString()!="0")
					table +="     <b>["+iData.Rows[i]["事件不同意流程编号"].ToString()+"]</b><font color=red>不同意</font>→  ";
				else
					table+="   \t&nbsp;\t";
				table +="         </td></tr> ";
				table +="         <tr><td nowrap  align=\"center\">  ";
				// A 流程入口标志 of "0" marks a plain step. Any other value shows an entry link whose
				// tooltip is the HTML-encoded 入口说明.
				if (iData.Rows[i]["流程入口标志"].ToString()=="0")
					table +="非入口  ";
				else
					table +="      <a href=\"#\" title=\"入口说明："+HttpUtility.HtmlEncode(iData.Rows[i]["入口说明"].ToString())+"\" color=\"red\"><font color=green>入口</font></a>      \t\t\t\t";
				table +="          </td></tr>  ";
				table +="         </table>\t";
				table +="         </td>";
				table +="         <td align=\"center\"  nowrap width=\"100%\" rowspan=\"2\" style=\"FONT-SIZE: 9pt; BACKGROUND-COLOR: menu\" >  ";
               
               
				// The checkbox name is the step number, so DeleteItems can find it in
				// Request.Form. The link name packs the step number and the entry number,
				// separated by a comma.
				table += "          <input type=\"checkbox\"  name=\"" + iData.Rows[i]["流程序号"].ToString() + "\">  ";
				table +="       <a href=\"#\" onclick=\"Click()\" name=\""+iData.Rows[i]["流程序号"].ToString()+','+str+"\" title=\"点击 编辑/查看 详细信息\">   ";
				table +="       ["+HttpUtility.HtmlEncode(iData.Rows[i]["流程序号"].ToString())+"]&nbsp;"+HttpUtility.HtmlEncode(iData.Rows[i]["审批点名称"].ToString())+"   ";
				table +="       </a>&nbsp;\t\t\t\t";
				table +="      </td>   ";
				table +="  </tr>   ";


				table +="  </table>   ";

				// Children of this root are appended inside its outer table before that table is
				// closed.
				CellInit(str,iData.Rows[i]["流程序号"].ToString(),ref table,iData2);

				table +="   </table>";
				table +="  </td>  ";
			}
		
			table +="  </tr> ";
			table +="  </table> ";
			JSUtil.RegisterStartupScript(this, table);
		}
		/// <summary>
		/// Appends the steps whose 事件流程编号 equals str2, the steps reached when step str2 approves,
		/// each in its own column with its own subtree. A first pass counts them to size the
		/// columns, and a second pass renders them and recurses. Recursion stops at steps with no
		/// such children, which get an end marker.
		/// </summary>
		private void CellInit(string str1,string str2,ref string table,DataTable DTable2)
		{
			int iLink=0;
			for (int i=0;i<DTable2.Rows.Count;i++)
			{
				if (DTable2.Rows[i]["事件流程编号"].ToString()==str2)
				{
					iLink=iLink+1;
				}
			}


			// No following step: draw the arrow to 结束 and stop this branch.
			if (iLink==0)
			{
				table +=" <tr> ";
				table +="    <td   align=\"center\" valign=\"top\" colspan=\"2\"> ";
				table +="\t↓<BR>结束  ";
				table +=" </td></tr>";
				return;
			}

			table +="   <tr>\t\t\t<td class=\"row\"  align=\"center\" valign=\"top\" colspan=\"4\">   ";
			table +="   <font color=green>同意</font><Br>↓\t</td>  ";
			table +="   </tr>";


			table +="   <tr>";
			// Example: rows 2 and 3 both have 事件流程编号 1, so CellInit for "1" counts iLink = 2 and
			// gives each column 50%.
			float ss=1/(float)(iLink)*(float)100;

			for (int i=0;i<DTable2.Rows.Count;i++)
			{
				if (DTable2.Rows[i]["事件流程编号"].ToString()==str2)
				{
					table +="<td  align=\"center\" valign=\"top\" width=\""+ss+@"%"" >  ";
					table +=" <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" style=\"border-collapse: collapse;FONT-SIZE: 9pt\" bordercolor=\"#111111\">   ";
					table +="  <tr>";
					table +="   <td  align=\"center\" valign=\"top\"  colspan=\"3\">";
					table +="    <table width=\"100%\" border=\"1\" cellpadding=\"0\" cellspacing=\"0\" style=\"border-collapse: collapse;FONT-SIZE: 9pt;BACKGROUND-COLOR: menu\" bordercolor=\"#111111\">";

					table +="      <tr>    ";
					table +="        <td nowrap width=\"80\" align=\"center\"> ";
					if (DTable2.Rows[i]["事件不同意流程编号"].ToString()!="0")
						table +="     <b>["+DTable2.Rows[i]["事件不同意流程编号"].ToString()+"]</b><font color=red>不同意</font>→  ";
					else
						table+="   \t&nbsp;\t";
					table +="        </td> ";

					table +="        <td align=\"center\"  nowrap width=\"100%\" rowspan=\"2\">  ";
					table +="       <input type=\"checkbox\"  name=\""+DTable2.Rows[i]["流程序号"].ToString()+"\">  ";
					table +="        <a href=\"#\"  title=\"点击 编辑/查看 详细信息\" onclick=\"Click()\" name=\""+DTable2.Rows[i]["流程序号"].ToString()+','+str1+"\"  >   ";
					table +="        ["+HttpUtility.HtmlEncode(DTable2.Rows[i]["流程序号"].ToString())+"]&nbsp;"+HttpUtility.HtmlEncode(DTable2.Rows[i]["审批点名称"].ToString())+"   ";
					table +="        </a>&nbsp;\t\t\t\t";
					table +="        </td>   ";
					table +="      </tr>";
					table +="      <tr>  ";
					table +="        <td nowrap align=\"center\"> ";
					if (DTable2.Rows[i]["流程入口标志"].ToString()=="0")
						table +="      非入口  ";
					else
					      table +="     <a href=\"#\" title=\"入口说明："+HttpUtility.HtmlEncode(DTable2.Rows[i]["入口说明"].ToString())+"\" color=\"red\"><font color=green>入口</font></a>      \t\t\t\t";
					table +="        </td> ";
					table +="      </tr>";
					table +="     </table>\t";


					// Recurses with the same full table, so nesting depth equals the longest
					// approval chain below this step.
					CellInit(str1,DTable2.Rows[i]["流程序号"].ToString(),ref table,DTable2);

					table +="     </td></tr>  ";
					table +="    </table>\t";

					table +="   </td> ";
				}
			}
			table +="           \t</tr>  ";
		}

		/// <summary>
		/// Deletes every step of the entry whose checkbox came back as "on", the value browsers
		/// post for a ticked checkbox without a value attribute; unticked boxes are absent from the
		/// form. Each delete is a separate parameterised command. On the first error an alert is
		/// shown, the connection is closed and the remaining rows are left untouched, while earlier
		/// deletes stay done.
		/// </summary>
		private void DeleteItems(string str)
		{
			DataTable iData = DTable = (DataTable)this.ViewState["DTableTotal"];
			if (iData == null)
			{
				return;
			}
			SqlCommand sqlCmd=new SqlCommand();
			sqlCmd.Connection = sqlConnection1;
			sqlConnection1.Open();
		
			for (int i =0;i <iData.Rows.Count;i++)
			{
				if ( Request.Form[iData.Rows[i]["流程序号"].ToString()] != null && Request.Form[iData.Rows[i]["流程序号"].ToString()].ToString() == "on")
				{
					sqlCmd.CommandText="  delete from 协同办公_审批流程    ";
					sqlCmd.CommandText +=" where 入口序号=@entryNumber and 流程序号=@flowNumber    ";
					// The command object is reused, so its parameters are cleared before each
					// row's values are bound.
					sqlCmd.Parameters.Clear();
					sqlCmd.Parameters.AddWithValue("@entryNumber", str);
					sqlCmd.Parameters.AddWithValue("@flowNumber", iData.Rows[i]["流程序号"].ToString());
					try
					{
						sqlCmd.ExecuteNonQuery();
					}
					catch(Exception ObjException)
					{
						JSUtil.Alert(this,ObjException.Message.ToString());
						sqlConnection1.Close();
						return;
					}
				}
			}
			sqlConnection1.Close();
		}
		#endregion

		/// <summary>
		/// Connection for DeleteItems, created per page instance from the
		/// BrametraSqlConnectionString setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
		

			
			// Add opens the add page in the main frame for the entry number kept in ViewState.
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				if (this.ViewState["RowNum"]!=null)
				{
					string str=(this.ViewState["RowNum"]).ToString();
					JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].location=\"Main_Setting_main_add.aspx?strNumber="+ Server.UrlEncode(str) +"\"");
				}
				
			}			
			
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				if (this.ViewState["RowNum"]!=null)
				{
						// Deletion runs before the redraw, so TableInit rereads the database and
						// the removed steps are gone from the new diagram.
						DeleteItems((this.ViewState["RowNum"]).ToString());
						TableInit((this.ViewState["RowNum"]).ToString());
						
				}

				
			}

			if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				JSUtil.CloseParent(this);
			}

			

		}
	}
}
