/*
 * Shows, in a grid frame, the proxy assignments of the logged-in user: either the proxies the user
 * has named for each document category, or the people who named the user as their proxy. Init
 * builds four bound columns from strs and picks the fourth from Session["Event"]. Load then fills
 * the grid by that same flag and clears it. Selecting a row sends the category number and employee
 * number, joined by ①, to the top frame's form so its delete button can act on them. Both stages
 * need Session["uid"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.OleDb;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_Transaction_surrogate_main 的摘要说明。
	/// </summary>
	public class beonthemove_Transaction_surrogate_main : System.Web.UI.Page
	{
		#region 方法一

		/// <summary>
		/// Column names set in Init. Each entry is both header text and data field, so it must
		/// match a column alias returned by ShowAll or ShowQueryResult.
		/// </summary>
		private string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// The grid raises this when the selection changes. With no selection it posts the marker
		/// {*null*}, which makes the top frame clear its stored selection and disable delete.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] arrSeletedValue=new string[2];
			int i=DataGridPro1.GetFirstSelectedItemIndex(); 
			//如果没有选中项目,则返回-1

			if (i==(-1))
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top.action=\"beonthemove_Transaction_surrogate_top.aspx?"+
					"SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top.submit()");
				return;
			}

			// Cells 0 and 2 are the hidden 类别序号 and 员工编号 columns added in Init, so that column
			// order must be kept.
			arrSeletedValue[0]=((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[0].Text;//取字段类别序号的值
			arrSeletedValue[1]=((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[2].Text;//取字段员工编号的值

			// UrlEncode keeps the ① separator intact in the query string, and the top frame splits
			// on it to get the two key values back.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top.action=\"beonthemove_Transaction_surrogate_top.aspx?"+
							"SelectionNumber="+Server.UrlEncode(arrSeletedValue[0]+"①"+arrSeletedValue[1])+"\";\n parent.frames[\"frame_top\"].beonthemove_Transaction_surrogate_top.submit()");
		}


		private void ShowAll()
		{
			string strValues;
			DBZenberia z=new DBZenberia();

			// Looks up the employee number of the logged-in account; Rows[0] below throws if the
			// account has no employee record.
			strValues="select 员工编号 from 基础信息_员工编号 where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "'";
			z.ExecuteSelectCommand(strValues,"基础信息_员工编号");   

			strValues="select * from (select 类别名称 as 公文类别,类别序号 from 协同办公_公文类别) a ";
			// Filtering on 员工编号 lists the proxies this user appointed, and the join on 代理人编号 below
			// turns each proxy number into a name under 我委托的代理人.
			strValues+=" inner join(select 公文类别 ,员工编号,代理人编号 from 协同办公_办理代理 where 员工编号='"+z.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工编号"]+ "') b on (a.类别序号=b.公文类别)";
			strValues+=" inner join(select 员工姓名 as 我委托的代理人,员工编号 from 基础信息_员工编号) c on b.代理人编号=c.员工编号";
			z.ExecuteSelectCommand(strValues,"协同办公_公文时限");   

			ShowDataGrid(z.theDataSet.Tables["协同办公_公文时限"]);   

		}


		private void ShowQueryResult()
		{
			string strValues;
			DBZenberia z=new DBZenberia();

			strValues="select 员工编号 from 基础信息_员工编号 where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "'";
			z.ExecuteSelectCommand(strValues,"基础信息_员工编号");   

			strValues="select * from (select 类别名称 as 公文类别,类别序号 from 协同办公_公文类别) a ";
			// Here the filter is on 代理人编号 and the name is joined on the delegating 员工编号, so the
			// grid lists who chose the current user as proxy.
			strValues+=" inner join(select 公文类别,员工编号,代理人编号 from 协同办公_办理代理 where 代理人编号='"+z.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工编号"]+ "') b on (a.类别序号=b.公文类别)";
			strValues+=" inner join(select 员工姓名 as 下列人员指定我为代理人,员工编号 from 基础信息_员工编号) c on b.员工编号=c.员工编号";
			z.ExecuteSelectCommand(strValues,"协同办公_公文时限");   

			ShowDataGrid(z.theDataSet.Tables["协同办公_公文时限"]);   
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// A first visit shows the user's own assignments. A pending Session["Event"] set by
			// the top frame can then rebuild the grid, and it is cleared so it acts only once.
			if (!IsPostBack)
			{
				ShowAll();	
			}

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;

					case "Query":
						ShowQueryResult();
						Session["Event"]=null;
						break;
				}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.beonthemove_Transaction_surrogate_main_Init);
		}
		#endregion

		private void beonthemove_Transaction_surrogate_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			DataGridPro1.szColumnsWidth="160,200";
			strs=new string[4];
			strs[0]="类别序号";
			strs[1]="公文类别";
			strs[2]="员工编号";
			// Init runs before Load clears the flag, so these columns match the query Load will
			// run. With "Query" the grid is read-only; otherwise only single selection is allowed.
			if (Session["Event"]!=null && Session["Event"].ToString()=="Query")
			{
				DataGridPro1.bAllowSelection=false;
				strs[3]="下列人员指定我为代理人";
			}
			else
			{
				DataGridPro1.bAllowMultiSelection=false;
				strs[3]="我委托的代理人";
			}

						//动态创建页面列
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn thisBoundColumn=new BoundColumn();
				thisBoundColumn.HeaderText=strs[i];
				thisBoundColumn.DataField=strs[i];
				if (i==0||i==2)
				{
					// Hidden key columns still hold their bound text, which the selection handler
					// reads.
					thisBoundColumn.Visible=false;
				}
				DataGridPro1.theDataGrid.Columns.Add(thisBoundColumn);	
			}
		}
		#endregion
	}
}
