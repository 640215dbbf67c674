/*
 * Shows a checkbox grid of rows from a join of two material tables, filtered by values that other
 * frames leave in Session. On every request, public_main_Init builds the grid columns from
 * Session["ShowFields"]. Page_Load then wires the checkboxes and picks ShowAll, ShowSearchResult
 * or ShowFilterResult, either from the query string on the first request or from Session["Event"]
 * on a postback. Each query method opens and closes the shared sqlConnection1 around one reader.
 * Checking a row stores its second cell as Session["BomID"] and resubmits the form; the next load
 * then emits script that sets window.returnValue and closes the parent window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	/// <summary>
	///  显示可选物料列表
	/// </summary>
	public class public_main : System.Web.UI.Page
	{
		#region   DataMember 
		/// <summary>
		/// Grid whose inner theDataGrid gets its columns in public_main_Init and its rows in
		/// ShowDataGrid.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion

		#region  	void ShowDataGrid(SqlDataReader   dreader)
		/// <summary>
		/// Binds straight to an open reader, so the caller must keep the connection open until
		/// DataBind returns; each query method closes the reader and connection afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader   dreader)
		{
			DataGridPro1.DataSource        = dreader;
			DataGridPro1.DataBind();
		}
		#endregion

		#region  	void ShowAll()
		void ShowAll()
		{
			string[] aShowFields;
			int    i;

			SqlDataReader   dreader;
			SqlCommand  cmd = new SqlCommand();
			
			// With no field list there is nothing to select, so the user is alerted and no query
			// runs.
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return ;
			}
			aShowFields = ((string[])Session["ShowFields"]);
			// Field 0 starts the select list and the loop adds the rest with a leading comma; with
			// the default four fields this gives four columns, each qualified by table name.
			cmd.CommandText = "select " + "物料档案_基本档案." + aShowFields[0] ;
			for ( i = 1 ; i<=aShowFields.GetUpperBound(0) ; i++)
			{
				cmd.CommandText = cmd.CommandText + ",物料档案_基本档案." + aShowFields[i];
			}
			cmd.CommandText   += " from  物料档案_基本档案,物料档案_控制档案  where 物料档案_基本档案.物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  物料档案_基本档案.库存='S' and  物料档案_基本档案.购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";
			// Session["PublicID"] must be set, which Page_Load does from the publicID query-string
			// value.
			cmd.Parameters.Add(new SqlParameter("@PublicID", Session["PublicID"].ToString()));
			
			if (Session["OrderField"] != null)
			{
				// Appended after the whole where clause, so the sort applies to the filtered rows.
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			cmd.Connection = sqlConnection1;

			dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();

		}
		#endregion

		#region  	void ShowSearchResult()
		void ShowSearchResult()
		{
			string[] aShowFields;
			int    i;
			

			SqlDataReader   dreader;

			SqlCommand  cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return ;
			}
			aShowFields = ((string[])Session["ShowFields"]);
			cmd.CommandText = "select " + "物料档案_基本档案." + aShowFields[0] ;
			for ( i = 1 ; i<=aShowFields.GetUpperBound(0) ; i++)
			{
				cmd.CommandText = cmd.CommandText + ",物料档案_基本档案." + aShowFields[i];
			}
			cmd.CommandText   += " from 物料档案_基本档案,物料档案_控制档案  where 物料档案_基本档案.物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  物料档案_基本档案.库存='S' and 物料档案_基本档案.购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";
			cmd.Parameters.Add(new SqlParameter("@PublicID", Session["PublicID"].ToString()));
			// Adds a group that a row matches if any shown field contains the search text; for
			// example, EventArg "12" tests each field with like '%12%'.
			cmd.CommandText = cmd.CommandText + "and ( " + "物料档案_基本档案." + aShowFields[0] + " like " + "'%' + @EventArg + '%' ";
			for ( i = 1 ; i<=aShowFields.GetUpperBound(0) ; i++)
			{
				cmd.CommandText = cmd.CommandText + "or " + "物料档案_基本档案." + aShowFields[i] + " like " + "'%' + @EventArg + '%' ";
			}
			cmd.CommandText = cmd.CommandText + ")";
			// Session["EventArg"] must be non-null, because ToString is called on it.
			cmd.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));

		

			if (Session["OrderField"] != null)
			{
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			

			dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region  	void ShowFilterResult()
		void ShowFilterResult()
		{
			string[] aShowFields;
			int    i;
			

			SqlDataReader   dreader;

			SqlCommand  cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return ;
			}
			aShowFields = ((string[])Session["ShowFields"]);
			cmd.CommandText = "select " + "物料档案_基本档案." + aShowFields[0] ;
			for ( i = 1 ; i<=aShowFields.GetUpperBound(0) ; i++)
			{
				cmd.CommandText = cmd.CommandText + ",物料档案_基本档案." + aShowFields[i];
			}
			cmd.CommandText   += " from 物料档案_基本档案,物料档案_控制档案 where 物料档案_基本档案.物料分类=@PublicID and (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and  物料档案_基本档案.库存='S' and  物料档案_基本档案.购制 in ('M','P','W','C') and 物料档案_控制档案.使用状态<>4";
			cmd.Parameters.Add(new SqlParameter("@PublicID", Session["PublicID"].ToString()));
			// The filter text goes through DBUtil.ParameterizeFilter with this command, and 物料编号
			// is qualified because the column exists in both joined tables.
			cmd.CommandText = cmd.CommandText + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), cmd).Replace("物料编号", "物料档案_基本档案.物料编号") + ")";
		

			if (Session["OrderField"] != null)
			{
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			
			// Only query execution is guarded: a bad filter closes the connection, alerts the user
			// and leaves the grid unbound.
			try
			{
				dreader = cmd.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this, "筛选字符串格式错误！");
				return ;
			}

			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region  	void AttatchCheckBoxEvent()
		private void AttatchCheckBoxEvent()
		{
			int i;

			// Relies on the checkbox template being column 0, so each row's first cell holds the
			// checkbox as its first control.
			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				TableRow tr;
				Control ic;

				tr             = DataGridPro1.theDataGrid.Items[i];
				ic             = tr.Cells[0].Controls[0];
				CheckBox ccb   = (CheckBox)ic;

				// Handlers are not kept between requests, so they must be attached on each load
				// for CheckedChanged to fire on a postback.
				ccb.CheckedChanged += new EventHandler(Check_Clicked);
			}


		}
		#endregion

		#region  	void Check_Clicked(object sender, EventArgs e)
		private void Check_Clicked(object sender, EventArgs e)
		{
			CheckBox  ck;
			DataGridItem dgi;
			

			ck   = (CheckBox)sender;
			// The checkbox's parent is its cell, and the cell's parent is the row; Cells[1] is the
			// first bound field, 物料编号 under the default field list.
			dgi  = (DataGridItem)ck.Parent.Parent;
			Session.Add("BomID",dgi.Cells[1].Text);

			// The resulting postback reaches Page_Load with BomID set, which triggers the closing
			// script.
			JSUtil.SubmitForm(this, "public_main");
		}
		#endregion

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
			this.Init += new System.EventHandler(this.public_main_Init);
		}
		#endregion
		#region  	void Page_Load(object sender, System.EventArgs e)
		#region  	void Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{			
			#region   权限部分
			if(Session["uid"] == null  || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion

			AttatchCheckBoxEvent();
			// Once a row has been picked, every later load only emits the closing script and loads
			// no data.
			if (Session["BomID"] != null)
			{
				string strClose;
		
                strClose  = "";
                strClose += "window.returnValue='SubmitForm';\n";
                strClose += "window.parent.close()";
                JSUtil.ExecuteStartup(this, strClose);
				
				return ;
			}

			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,356);

				// Sets TreeClick, submits the top frame's form, stores PublicID and then lists
				// every row of that category.
				if (Request.QueryString["publicID"] != null)
				{
					Session.Add("TreeClick","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].public_top");

					Session.Add("PublicID",Request.QueryString["publicID"].ToString());
					ShowAll();
				}

				return ;
			}

		
			// Session["Event"] is cleared after it is handled, so a later postback without a new
			// event does not rerun the query; an unknown value is left as it is.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case  "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case  "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case  "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
					default:
						break;
				}
				return ;			
			}

		}
		#endregion
		#endregion

		#region  	void public_main_Init(object sender, System.EventArgs e)
		/// <summary>
		/// Runs before Page_Load. On the first request it resets the session keys to defaults;
		/// ShowFields refers to the same array as AllFields, and KeyField is the first field. The
		/// columns are rebuilt on every request because dynamically added columns are not kept.
		/// </summary>
		private void public_main_Init(object sender, System.EventArgs e)
		{
			#region 初始化
			if (! IsPostBack)
			{
				Session.Remove("DataGridSelection");

                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                Session.Remove("PublicID");

				string[] aAllFields  = new string[]{  "物料编号" , "物料名称" , "物料规格" , "物料序号"};
				string[] aShowFields = aAllFields;
                Session.Add("AllFields", aAllFields);
                Session.Add("ShowFields", aShowFields);
                Session.Add("KeyField", aShowFields[0]);
				Session.Add("NoOrderFields", "");
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			#endregion
			#region  定义数据源的列
			string[] aColumnNames;
			int      i;

			BoundColumn                     boundColumn;

			aColumnNames = (string[])Session["ShowFields"];
			for (i = 0 ; i <= aColumnNames.GetUpperBound(0) ; i++)
			{
				boundColumn   = new BoundColumn();
				boundColumn.HeaderText = aColumnNames[i];
				boundColumn.DataField  = aColumnNames[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}

			TemplateColumn tc = new TemplateColumn();
			tc.HeaderText = "是否选择";
			tc.ItemTemplate = new TemplateCheckBox();
			// Inserted at index 0 after the bound columns, which shifts them right; the handlers
			// above rely on this order.
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);
			#endregion
		}
		#endregion

	#region variables
	/// <summary>
	/// Opened and closed by each query method in turn, so only one reader uses it at a time.
	/// </summary>
	protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	#endregion

	/// <summary>
	/// Gives each row an AutoPostBack checkbox, so checking it posts back at once; ckSet holds only
	/// the checkbox created most recently.
	/// </summary>
	private class TemplateCheckBox :ITemplate
	{
		public CheckBox ckSet;
		public void InstantiateIn(System.Web.UI.Control container)
		{ 
			ckSet     = new CheckBox();
			ckSet.ID  = "ckSet";
			ckSet.AutoPostBack = true;

			container.Controls.Add(ckSet);

		} 
	}  
}
}
