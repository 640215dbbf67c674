/*
 * Lists work-center rows in DataGridPro1 with a leading checkbox column; checking a row stores its
 * first data cell in Session["SelectDep"] and closes the dialog returning "SubmitForm". The Init
 * handler builds the columns from Session["ShowFields_Dep"], which is reset to six default fields
 * on the first request. Page_Load then fills the grid: on the first request by the DepID query
 * string, and afterwards by whichever action Session["xEvent"] names (ShowAll, Search or Filter).
 * The filter frame is one page that sets xEvent. After handling, Page_Load clears xEvent, and on
 * every request it re-attaches the checkbox handlers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_d_selectWPName_main 的摘要说明。
	/// </summary>
	public class techedit_d_selectWPName_main : System.Web.UI.Page
	{

		/// <summary>
		/// Shared by every query method, each of which opens the connection and closes it again
		/// before returning.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		
		/// <summary>
		/// Binds straight from the reader, so it must be called while the reader and its connection
		/// are still open.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowPart() //根据请求的部门编码Query模糊查询
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
            myCommand.CommandText = "select * from 基础信息_工作中心 ";

			// The caller has already checked that DepID is present. An empty DepID uses LIKE '%',
			// which matches all rows with a non-NULL 所属部门. Otherwise it is a prefix match, e.g.
			// "D01" becomes "D01%".
			if(Request.QueryString["DepID"].ToString().Length==0)
				myCommand.CommandText+="  where 所属部门 LIKE  '%' ";
			else
			{
                myCommand.CommandText += " where 所属部门 LIKE @DepID";
                myCommand.Parameters.Add("@DepID", SqlDbType.NVarChar).Value = Request.QueryString["DepID"].ToString() + "%";
			}
					
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader=myCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Scans rows in grid order and takes the first checked one. Cells[0] is the template
		/// checkbox, so Cells[1] is the first bound column, 工作中心编号 under the defaults.
		/// </summary>
		private void Check_Clicked(object sender,System.EventArgs e)
		{
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                CheckBox ckTemp = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
                if (ckTemp.Checked)
                {
                    Session.Add("SelectDep", DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
                    return;
                }
            }
		}

		/// <summary>
		/// Handlers are not kept between requests, so this runs on every load. It runs at the end
		/// of Page_Load, before ASP.NET raises CheckedChanged for the checkbox that posted back.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                CheckBox ckTemp = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
                ckTemp.CheckedChanged += new System.EventHandler(Check_Clicked);
            }
		}

		private void ShowAll()//显示全部
		{
			if(Session["ShowFields_Dep"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
            string[] arrShowfield = (string[])Session["ShowFields_Dep"];
			SqlCommand myCommand=new SqlCommand();
			// Joins the configured fields with commas, e.g. {"A","B"} gives "select A,B".
			myCommand.CommandText="select "+arrShowfield[0];
			for(int i=1;i<=arrShowfield.GetUpperBound(0);i++)
                myCommand.CommandText += "," + arrShowfield[i]; //逗号分隔
			myCommand.CommandText += " from 基础信息_工作中心 ";
			
			// OrderField defaults to the first display field, set in the Init handler.
			if(Session["OrderField"]!=null)
				myCommand.CommandText+=" order by " + Session["OrderField"].ToString();

			sqlConnection1.Open();
			myCommand.Connection=sqlConnection1;
			SqlDataReader dreader=myCommand.ExecuteReader();
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()//显示搜索结果
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
            if (Session["ShowFields_Dep"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader dreader;
            string[] arrShowfield = (string[])Session["ShowFields_Dep"];
            myCommand.CommandText = "select " + arrShowfield[0];
            for (int i = 1; i <= arrShowfield.GetUpperBound(0); i++)
                myCommand.CommandText += "," + arrShowfield[i]; //逗号分隔
            myCommand.CommandText += " from 基础信息_工作中心 ";
            //第一个搜索条件
            myCommand.CommandText += "where " + arrShowfield[0] + " like @SearchArg "; 
            //剩余的搜索条件
            for (int i = 1; i <= arrShowfield.GetUpperBound(0); i++)
            {
                // Under the default field order, indices 3 and 4 are the two rate columns; they
                // are converted to char(20) so that LIKE can compare them as text.
                if (i == 3 || i == 4) //特例制造费用费率与人工费用费率的类型为特殊数字型
                    myCommand.CommandText += "or CONVERT(char(20), " + arrShowfield[i] + ") like  @SearchArg  ";
                else
                    myCommand.CommandText += "or " + arrShowfield[i] + " like @SearchArg ";
            }
            // Session["xEventArg"] is expected to have been set together with the Search event.
            myCommand.Parameters.Add("@SearchArg", SqlDbType.NVarChar).Value = "%" + Session["xEventArg"].ToString() + "%";
			if(Session["OrderField"]!=null)
				myCommand.CommandText+=" order by " + Session["OrderField"].ToString();
			sqlConnection1.Open();
			
			dreader=myCommand.ExecuteReader();
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}
		
		private void ShowFilterResult()//显示筛选结果
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			if(Session["ShowFields_Dep"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader dreader;
            string[] arrShowfield = (string[])Session["ShowFields_Dep"];
            myCommand.CommandText = "select " + arrShowfield[0];
            for (int i = 1; i <= arrShowfield.GetUpperBound(0); i++)
                myCommand.CommandText += "," + arrShowfield[i]; //逗号分隔
            myCommand.CommandText += " from 基础信息_工作中心 ";
            // Session["xEventArg"] holds the clause built by the filter frame; ParameterizeFilter
            // adds its parameters to this command.
            myCommand.CommandText += "where " + DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(), myCommand); //筛选条件

			if(Session["OrderField"]!=null)
				myCommand.CommandText+=" order by " + Session["OrderField"].ToString();
			sqlConnection1.Open();
		
			try
			{
				dreader=myCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
            if(Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// The department lookup runs only on the first request that carries DepID.
			if(!IsPostBack && Request.QueryString["DepID"]!=null)
				ShowPart();
			// Each action runs once and is then cleared, so later postbacks such as checkbox
			// clicks do not repeat it.
			if(Session["xEvent"]!=null){
			switch(Session["xEvent"].ToString())
			{
				case "ShowAll":
					ShowAll();
					Session["xEvent"]=null;
					break;
				case "Search":
					ShowSearchResult();
					Session["xEvent"]=null;
					break;
				case "Filter":
					ShowFilterResult();
					Session["xEvent"]=null;
					break;
				default:
					break;
			}

			}

			AttatchCheckBoxEvent();
		}
		/// <summary>
		/// Gives each row an AutoPostBack checkbox with ID ckSet, so a click posts back at once and
		/// CheckedChanged fires.
		/// </summary>
		private class TemplateCheckBox :ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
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
			this.Init += new System.EventHandler(this.techedit_d_selectWPName_main_Init);

		}

		/// <summary>
		/// Runs on every request, because dynamically added columns must exist again before the
		/// grid's items are rebuilt. The checkbox column goes to index 0, ahead of the bound
		/// columns.
		/// </summary>
		private void techedit_d_selectWPName_main_Init(object sender, System.EventArgs e)
		{
			TemplateCheckBox templateCheckBox=new TemplateCheckBox();
			TemplateColumn tc=new TemplateColumn();
			tc.HeaderText="选择";
			tc.ItemTemplate=templateCheckBox;
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);

            // Defaults are reset only on the first request; OrderField becomes 工作中心编号.
            if (!IsPostBack) //默认设置:要显示的字段,显示方式,排序方式
			{
                Session.Remove("ShowFields_Dep");
                Session["OrderField"]=null;
                string[] strShowfield = new string[6] { "工作中心编号", "工作中心名称", "所属部门", "人工费用费率", "制造费用费率", "备注" };
                Session.Add("ShowFields_Dep", strShowfield);
                Session.Add("OrderField", strShowfield[0]);
                DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
            // The bound columns follow ShowFields_Dep in order, which fixes the cell positions
            // that Check_Clicked and the search's rate-column indices rely on.
            string[] arrShowfield = (string[])Session["ShowFields_Dep"];
            for (int i = 0; i <= arrShowfield.GetUpperBound(0); i++)
            {
                BoundColumn boundColumn = new BoundColumn();
                boundColumn.HeaderText = arrShowfield[i];
                boundColumn.DataField = arrShowfield[i];
                DataGridPro1.theDataGrid.Columns.Add(boundColumn);
            }
		}
		#endregion
	}
}
