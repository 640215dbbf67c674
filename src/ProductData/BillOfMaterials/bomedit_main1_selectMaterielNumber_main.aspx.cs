/*
 * Shows rows of the 物料档案_基本档案 table in a popup grid with a checkbox column, and hands the checked
 * row's first bound column value back through session. On Init, a checkbox template column is
 * added, then one bound column per name in Session["ShowFields_txtDbl"]; the first request seeds
 * four default fields and the order field. On Load, a request without a uid is redirected to
 * login, and the first request with xID fills the grid by category. Any pending Session["xEvent"]
 * (ShowAll, Search or Filter) is then run and cleared. Checkbox handlers are wired on every load,
 * and checking a box stores the value in Session["main1SelectMateriel"] and closes the window.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_main1_selectMaterielNumber_main.
	/// </summary>
	public class bomedit_main1_selectMaterielNumber_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		/// <summary>
		/// Shared by every query method, each of which opens it before executing and closes it
		/// after the reader is consumed.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		// 定义CheckBoxTemplate
		private class TemplateCheckBox:ITemplate
		{
			/// <summary>
			/// Overwritten for each row the template is instantiated in, so it only ever refers to
			/// the last row's checkbox.
			/// </summary>
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID="ckSet";
				// Makes a click post back at once, so the CheckedChanged handler wired in
				// Page_Load runs on that request.
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);	
			}
		}

    
		///========================================================================
		// 绑定数据
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The reader is bound directly, so it must still be open here; callers close it and
			// the connection only afterwards.
			this.DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();
		}

		// 显示部件
		// 根据规则获得FatherID查找
		private void ShowPart()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "select * from 物料档案_基本档案 ";
			// An empty xID leaves the query without a where clause, so every row is listed.
			if (Request.QueryString["xID"].ToString().Length == 0)
			{
				sqlCommand1.CommandText += "";
			}
			else
			{
				sqlCommand1.CommandText += " where 物料分类 LIKE @xID";
				// The appended % makes this a prefix match, e.g. xID "01" matches category "0102".
				sqlCommand1.Parameters.Add(new SqlParameter("@xID",Request.QueryString["xID"].ToString()+"%"));
			}
      
			this.sqlConnection1.Open();

			SqlDataReader myReader = null;
      
			try
			{
				myReader = sqlCommand1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			this.ShowDataGrid(myReader);
			myReader.Close();
			this.sqlConnection1.Close();
		}		
		// 绑定选择点击事件
		private void Check_Clicked(object sender,System.EventArgs e)
		{
			CheckBox ck = null;
			for (int i =0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Cells[0] is the template column inserted at index 0 during Init, and the
				// checkbox is its first control.
				ck = (CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
				// Only the first checked row in grid order is used, because the loop breaks after
				// it.
				if (ck.Checked)
				{
					// Cells[1] is the first bound column, i.e. ShowFields[0], which is 物料编号 with
					// the defaults.
					Session.Add("main1SelectMateriel",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.ToString());
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
					break;
				}
			}
		}
    
		// 绑定CheckBox点击事件============================================================
		private void AttatchCheckBoxEvent()
		{
			CheckBox ck = null;
			for (int i =0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				ck = (CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
				// Handlers are not kept between requests, so they are attached on each load, after
				// any rebinding in Page_Load.
				ck.CheckedChanged+=new System.EventHandler(Check_Clicked);
			}
      
		}

		// 处理搜索事件中的显示符合条件
		
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			if (Session["ShowFields_txtDbl"] == null)		// 如果显示字段没有设定
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			else
			{
				string[] ShowFields = (string[])Session["ShowFields_txtDbl"];
				sqlCommand1.CommandText = "select " + ShowFields[0];
				// GetUpperBound(0) is the last index, so {"a","b"} yields "select a,b".
				for (int i=1 ;i <= ShowFields.GetUpperBound(0);i++)
				{
					sqlCommand1.CommandText += ","+ShowFields[i];
				}
				sqlCommand1.CommandText += " from 物料档案_基本档案 ";
		
				string bf_where = "";
				// 获得分类编码
				if (Request.QueryString["xID"]!=null)
				{
					if (Request.QueryString["xID"].ToString().Length == 0)
					{
						// With an empty xID, this matches any category, including rows whose
						// category is NULL.
						bf_where = " and  (物料分类 LIKE  '%' or 物料分类 IS NULL) ";
					}
					else
					{
						bf_where = " and (物料分类 LIKE @xID)";
						sqlCommand1.Parameters.Add(new SqlParameter("@xID",Request.QueryString["xID"].ToString()+"%"));
					}
				}  

				// The search text is wrapped in % for a contains match, and one parameter is
				// reused for every field.
				sqlCommand1.Parameters.Add(new SqlParameter("@xEventArg","%" + Session["xEventArg"].ToString() + "%"));
				// With fields {物料编号,物料名称}, this builds "where (物料编号 like @xEventArg or 物料名称 like
				// @xEventArg )".
				sqlCommand1.CommandText += "where ("+ShowFields[0] + " like @xEventArg ";
				for (int i =1 ;i<=ShowFields.GetUpperBound(0);i++)
				{
					sqlCommand1.CommandText += "or " + ShowFields[i] + " like @xEventArg ";
				}
				sqlCommand1.CommandText +=")";
				// The category clause is appended after the closing parenthesis, so its "and"
				// applies to the whole OR group.
				sqlCommand1.CommandText+=bf_where;
				
				if (Session["OrderField"]!=null)
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString() ;
				}
				this.sqlConnection1.Open();
				SqlDataReader myReader = sqlCommand1.ExecuteReader();
				this.ShowDataGrid(myReader);
				myReader.Close();
				this.sqlConnection1.Close();	
			}
		}

		// 显示所有信息
		private void ShowAll()
		{
			SqlCommand sqlCommand1 = new SqlCommand();

			// 如果显示字段没有设定
			if (Session["ShowFields_txtDbl"]==null)		
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields = (string[])Session["ShowFields_txtDbl"];
			sqlCommand1.CommandText = "select " + ShowFields[0];
			for (int i = 1; i <= ShowFields.GetUpperBound(0); i++)
			{
				sqlCommand1.CommandText += "," + ShowFields[i];
			}
			sqlCommand1.CommandText += " from 物料档案_基本档案 ";

			if (Session["OrderField"] != null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText  + " order by " + Session["OrderField"].ToString() ;
			}
			this.sqlConnection1.Open();
			sqlCommand1.Connection = this.sqlConnection1;
			SqlDataReader myReader = sqlCommand1.ExecuteReader();

			this.ShowDataGrid(myReader);
			myReader.Close();
			this.sqlConnection1.Close();
		}		
	
		// 处理筛选事件中显示符合条件的
		private void ShowFilterResult()
		{
			
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;

			// 如果显示字段没有设定
			if (Session["ShowFields_txtDbl"]==null)		
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields = (string[])Session["ShowFields_txtDbl"];
			sqlCommand1.CommandText = "select " + ShowFields[0];
			for (int i=1 ;i <= ShowFields.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText += ","+ShowFields[i];
			}
			sqlCommand1.CommandText += " from 物料档案_基本档案 ";
			// The where clause text comes from DBUtil.ParameterizeFilter, which is given the
			// session filter string and this command.
			sqlCommand1.CommandText += "where " + DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(), sqlCommand1);

			if (Session["OrderField"]!=null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " order by " + Session["OrderField"].ToString() ;
			}

			this.sqlConnection1.Open();

			SqlDataReader myReader = null;
			try
			{
				// A filter that the database rejects surfaces here; the user gets an alert, and
				// the connection is closed before returning.
				myReader = sqlCommand1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				this.sqlConnection1.Close();
				return;
			}
			this.ShowDataGrid(myReader);
			myReader.Close();
			this.sqlConnection1.Close();
		}
		// 页面装载时调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				// Ends the response after the redirect, so nothing below runs for a user who is
				// not logged in.
				Response.End();
				return;
			}
			// On postbacks, the grid is not re-queried here unless an xEvent is pending.
			if (!Page.IsPostBack && Request.QueryString["xID"]!=null)
			{
				ShowPart();
			}
			if (Session["xEvent"]!=null)
			{
				switch (Session["xEvent"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Clearing the event means later loads do not repeat this query.
						Session["xEvent"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["xEvent"] =null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["xEvent"]=null;
						break;
				}
			}
			
			this.AttatchCheckBoxEvent();
		}
		
		//
		// 增加一个CheckBox列
		private void bomedit_main1_selectMaterielNumber_main_Init(object sender, System.EventArgs e)
		{
			// Add TemplateCheckBox
			TemplateColumn xBoundColumn = new TemplateColumn();
			xBoundColumn.HeaderText = "选择";
			xBoundColumn.ItemTemplate = new TemplateCheckBox();
			// Inserted at position 0 so the checkbox is always cell 0, ahead of the bound columns
			// added below.
			DataGridPro1.theDataGrid.Columns.AddAt(0,xBoundColumn);

			if (!Page.IsPostBack)
			{
				// On the first request, earlier field and order choices are dropped and replaced
				// with the defaults.
				Session.Remove("ShowFields_txtDbl");
				Session.Remove("OrderField");

				string[] ShowFields_Default = {"物料编号","物料名称","物料规格","物料序号"};
				// 显示这4个字段
				Session.Add("ShowFields_txtDbl", ShowFields_Default);
				// Ordering defaults to the first default field, 物料编号.
				Session.Add("OrderField", ShowFields_Default[0]);
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// Bound columns are rebuilt on every request, postbacks included, from the same
			// session list the queries select.
			string[] ShowFields = (string[])Session["ShowFields_txtDbl"];
			if (ShowFields != null)
			for (int i=0 ;i<=ShowFields.GetUpperBound(0);i++)
			{
				BoundColumn BoundColumn_Sub = new BoundColumn();
				BoundColumn_Sub.HeaderText=ShowFields[i];
				// DataField must equal a selected column name, so the select lists above use the
				// same ShowFields array.
				BoundColumn_Sub.DataField = ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(BoundColumn_Sub);
			}			
			DataGridPro1.bAllowSelection = false;
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent wires the Init and Load handlers before base.OnInit raises the Init
		/// event.
		/// </summary>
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
			this.Init += new System.EventHandler(this.bomedit_main1_selectMaterielNumber_main_Init);
		}
		#endregion
	}
}
