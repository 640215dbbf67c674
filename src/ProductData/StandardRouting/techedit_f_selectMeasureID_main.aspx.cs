/*
 * Lists gauges from 工艺路线_量具编号 in a grid whose first column is a postback checkbox. When a box is
 * ticked, the first checked row's values go into Session and the window closes with a return
 * value. The init handler builds the data columns from Session["ShowFields_Measure"] and seeds
 * four fields and a sort field on the first request. Page_Load shows rows matching the MeasureID
 * query-string prefix on the first request. It then runs the show-all, search or filter that
 * Session["xEvent"] asks for, clears that value, and finally wires the checkbox handlers for this
 * request.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	/// <summary>
	///		techedit_f_selectMeasureID_main 的摘要说明。
	/// </summary>
	public class techedit_f_selectMeasureID_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// Binds a live reader, so the caller must keep the connection open until this returns and
		/// close the reader afterwards.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowPart()
		{
			System.Data.SqlClient.SqlCommand searchCommand = new System.Data.SqlClient.SqlCommand();
			searchCommand.Connection = sqlConnection1;
			searchCommand.CommandText = "select * from 工艺路线_量具编号 ";
			// Only called when MeasureID is present. An empty value keeps every row with a
			// non-null number; otherwise it is a prefix match, so A1 becomes the parameter A1%.
			if(Request.QueryString["MeasureID"].ToString().Length == 0 )
				searchCommand.CommandText +="  where 量具编号 LIKE  '%' ";
			else
			{
				searchCommand.CommandText +=" where 量具编号 LIKE @MeasureID";
				searchCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MeasureID", Request.QueryString["MeasureID"].ToString()+"%"));
			}
			
			sqlConnection1.Open();
			
			System.Data.SqlClient.SqlDataReader dr ;

			try
			{
				dr = searchCommand.ExecuteReader();
			}
			catch 
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			// The catch returns before this, so the grid keeps its previous contents when the
			// query fails.
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void Check_Clicked(object sender, System.EventArgs e)
		{
			CheckBox ckSet;
	
			// Rows are scanned in grid order and the first checked one wins. Cell 0 holds the
			// checkbox, so cells 1 to 3 are the first three entries of ShowFields_Measure.
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				ckSet = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(ckSet.Checked)
				{
					Session.Add("SelectMeasure",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());
					Session.Add("MeasureName",DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString());
					Session.Add("MeasureStandard",DataGridPro1.theDataGrid.Items[i].Cells[3].Text.ToString());
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
					return;
				}
			}
		}


		private void AttatchCheckBoxEvent()
		{
			CheckBox ckSet;
			//新加控件新加事件
			for(int j=0; j<DataGridPro1.theDataGrid.Items.Count; j++)
			{
				// Runs at the end of Page_Load, after any rebinding, so the rows now in the grid
				// get the handler; event delegates are not kept between requests.
				ckSet = (CheckBox)DataGridPro1.theDataGrid.Items[j].Cells[0].Controls[0];
				ckSet.CheckedChanged += new EventHandler(Check_Clicked);
			}
	
		}

		
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand searchCommand = new System.Data.SqlClient.SqlCommand();
			searchCommand.Connection = sqlConnection1;
			// Without the field list no select list can be built, so the user is alerted and the
			// grid is left as it was.
			if(Session["ShowFields_Measure"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			System.Data.SqlClient.SqlDataReader dr;
			string[] arrFields = (string[])Session["ShowFields_Measure"];
			// The first field starts the select list without a comma and the rest follow with one;
			// with the default four fields the result is "select 量具编号,量具名称,量具规格,量具分类".
			searchCommand.CommandText = "select "+arrFields[0];
			for(int i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				searchCommand.CommandText = searchCommand.CommandText+","+arrFields[i];
			}
			searchCommand.CommandText += " from 工艺路线_量具编号 ";
			// Every shown field is ORed into one LIKE test on the same parameter, so a search for
			// 12 keeps rows where any shown field contains 12.
			searchCommand.CommandText = searchCommand.CommandText+"where "+arrFields[0] +" like @SearchArg ";
			for(int i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				searchCommand.CommandText = searchCommand.CommandText+"or "+arrFields[i]+" like @SearchArg ";
			}
			searchCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SearchArg", "%"+Session["xEventArg"].ToString()+"%"));
			if(Session["OrderField"] != null)
			{
				// OrderField is appended as SQL text; Init sets it to the first field on the first
				// request.
				searchCommand.CommandText = searchCommand.CommandText + " order by "+Session["OrderField"].ToString();	
			}
			
			sqlConnection1.Open();
			dr = searchCommand.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void ShowAll()
		{
			string[] arrFields;
			int i;
			System.Data.SqlClient.SqlDataReader dr;	

			System.Data.SqlClient.SqlCommand orderCommand = new System.Data.SqlClient.SqlCommand();
			if(Session["ShowFields_Measure"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			arrFields = (string[])Session["ShowFields_Measure"];
			// Same select list as the search, with no where clause, so every row of the table is
			// shown.
			orderCommand.CommandText = "select "+arrFields[0];
			for(i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				orderCommand.CommandText = orderCommand.CommandText+","+arrFields[i];
			}
			orderCommand.CommandText += " from 工艺路线_量具编号 ";
			if(Session["OrderField"] != null)
			{
				orderCommand.CommandText = orderCommand.CommandText + " order by "+Session["OrderField"].ToString();	
			}
			sqlConnection1.Open();
			orderCommand.Connection = sqlConnection1;
			dr= orderCommand.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			System.Data.SqlClient.SqlCommand orderCommand = new System.Data.SqlClient.SqlCommand();
			orderCommand.Connection = sqlConnection1;
			if(Session["ShowFields_Measure"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			System.Data.SqlClient.SqlDataReader dr ;
			string[] arrFields;
			arrFields = (string[])Session["ShowFields_Measure"];
			orderCommand.CommandText = "select "+arrFields[0];
			for(int i=1;i<=arrFields.GetUpperBound(0);i++)
			{
				orderCommand.CommandText = orderCommand.CommandText+","+arrFields[i];
			}
			orderCommand.CommandText += " from 工艺路线_量具编号 ";
			// The filter clause built by the filter frame comes from xEventArg;
			// DBUtil.ParameterizeFilter receives the command and its result follows "where".
			orderCommand.CommandText = orderCommand.CommandText+"where " + DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(),orderCommand);
			if(Session["OrderField"] != null)
			{
				orderCommand.CommandText = orderCommand.CommandText + " order by "+Session["OrderField"].ToString();	
			}
			sqlConnection1.Open();
			
			try
			{
				dr = orderCommand.ExecuteReader();
			}
			catch 
			{
				// A clause that fails to run only raises an alert, and the grid keeps its earlier
				// rows.
				JSUtil.Alert(this, "筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End(); 
				return;
			}
			
			if( !IsPostBack)
			{
				// The MeasureID prefix only applies on the first request; later postbacks keep the
				// grid through its own state unless an xEvent rebinds it.
				if(Request.QueryString["MeasureID"] != null)
				{
					ShowPart();
				}
			}

			// Each handled event is cleared so a later postback does not repeat it; an unknown
			// event name is left in Session.
			if(Session["xEvent"] != null)
			{
				switch(Session["xEvent"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["xEvent"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["xEvent"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["xEvent"] = null;
						break;
				}
			}
			AttatchCheckBoxEvent();
				
		}

		/// <summary>
		/// Creates one checkbox per grid row. AutoPostBack makes a tick post back at once, which
		/// raises CheckedChanged and so Check_Clicked.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public TemplateCheckBox( )
			{
			
			}
			public void InstantiateIn( Control container ) 
			{
				ckSet = new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack = true;
				container.Controls.Add( ckSet );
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
			this.Init += new System.EventHandler(this.techedit_f_selectMeasureID_main_Init);
		}
		#endregion

		private void techedit_f_selectMeasureID_main_Init(object sender, System.EventArgs e)
		{
			TemplateColumn newTemplate = new TemplateColumn();  //新建一个Template列
			newTemplate.HeaderText = "选择";
			newTemplate.ItemTemplate = new TemplateCheckBox();
			// Inserted at position 0 before the data columns, so the data columns start at cell 1.
			DataGridPro1.theDataGrid.Columns.AddAt(0,newTemplate);  

			//目前 选择按钮列在第0个,以后字段列从第1个开始

			if(!IsPostBack)
			{
				// The first request discards any earlier field list and sort field and stores the
				// four default fields, sorting by 量具编号.
				Session.Remove("ShowFields_Measure");
				Session.Remove("OrderField");
				string[] arr = new string[4];
				arr[0]="量具编号";
				arr[1]="量具名称";
				arr[2]="量具规格";
				arr[3]="量具分类";
				Session.Add("ShowFields_Measure",arr);
				Session.Add("OrderField",arr[0]);
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// Columns added in code are not kept between requests, so they are rebuilt here on
			// every request from the Session list stored on the first one.
			string[] arrFields2 = (string[])Session["ShowFields_Measure"];
			for(int i=0;i<=arrFields2.GetUpperBound(0);i++)
			{
				BoundColumn NewCol = new BoundColumn();
				NewCol.HeaderText = arrFields2[i];
				NewCol.DataField = arrFields2[i];
				DataGridPro1.theDataGrid.Columns.Add(NewCol);
			}
		}

	}
}
