/*
 * Lets a logged-in user pick one depot record from a grid and hands the chosen row back to the
 * window that opened this page. The Init handler builds the grid columns: a checkbox column first,
 * then one bound column per name in strs. Page_Load then binds data with one of three queries. On
 * a first request it lists the user's depots. On a postback it reads the ticked checkbox, stores
 * that row in the session and closes the window. A pending Session["Event"] can then rebind the
 * grid with a full, search or filter query.
 */
namespace brametra.inventory.income 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CustomControl;

	public class depot_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance. Each query method opens it and closes it again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);//连接数据库用的
		/// <summary>
		/// Set in depot_choose_main_Init, which runs before Page_Load, so every query method can
		/// rely on it. It supplies both the SELECT list and the grid's bound columns.
		/// </summary>
		protected string[] strs;//列名
		/// <summary>
		/// AutoPostBack makes ticking a box post back at once, so the click is handled in Page_Load
		/// through CheckBoxEventClick.
		/// </summary>
		class TemplateCheckBox : System.Web.UI.ITemplate
		{
			public CheckBox ckSet;
   
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);
			} 
		} 

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			else
			{
				CheckBoxEventClick();
			}
			// Runs after the normal binding, so a pending event replaces the grid contents. The
			// key is cleared so the event is handled only once.
			if(Session["Event"]==null)
				return;
			switch(Session["Event"].ToString())
			{
				case "ShowAll":
					ShowAll();
					Session["Event"]=null;
					break;
				case "Search":
					ShowSearchResult();
					Session["Event"]=null;
					break;

				case "Filter":
					ShowFilterResult();
					Session["Event"]=null;
					break;
				default:
					break;	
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.depot_choose_main_Init);
		}
		#endregion
		
		private void CheckBoxEventClick()
		{
			CheckBox ckbox;	
			// The local array hides the field of the same name and is sized to match it. The same
			// instance is filled again for every ticked row, so after the loop the session holds
			// the last ticked row.
			string[] strs = new string[this.strs.GetUpperBound(0)+1];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				ckbox = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(ckbox.Checked)
				{
			    	for(int j=0;j<=this.strs.GetUpperBound(0);j++)
					{
						// Cell 0 holds the checkbox column added first in Init, so data column j
						// is cell j+1.
						strs[j] = DataGridPro1.theDataGrid.Items[i].Cells[j+1].Text.ToString();
					}
					Session.Add("thingNumber",strs);
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
			}
		}

		private void ShowFilterResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			// The column list is built from strs, giving for example "select 仓库编号,仓库名称,所属部门,库位管理".
			sqlCommand1.CommandText = "select " + strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strs[i];
			}
			// The text returned by DBUtil.ParameterizeFilter from Session["EventArg"] is placed
			// inside the parentheses and ANDed with the owner condition.
			sqlCommand1.CommandText = sqlCommand1.CommandText + " FROM 仓储库存_仓库编号  where 负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid) and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlCommand1) + ")";
			sqlCommand1.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));

			sqlConnection1.Open();
			SqlDataReader dataReader = sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "select " + strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strs[i];
			}
			sqlCommand1.CommandText = sqlCommand1.CommandText + " FROM   仓储库存_仓库编号  ";
	
			// Each column gets a contains match, ORed together. For example, an @arg of "A1"
			// matches any row where some listed column contains "A1".
			sqlCommand1.CommandText = sqlCommand1.CommandText + "  where (" + strs[0] + " like '%'+@arg+'%'";
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "  or " + strs[i] + " like '%'+@arg+'%'";
			}
			sqlCommand1.CommandText = sqlCommand1.CommandText + ") and   负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid)";
			sqlCommand1.Parameters.Add(new SqlParameter("@arg", Session["EventArg"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
			sqlConnection1.Open();
			SqlDataReader dataReader = sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowDataGrid(SqlDataReader dataReader)
		{
			// The grid binds straight from the open reader, so the caller must keep the connection
			// open until this returns.
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "select " + strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strs[i];
			}
			// 负责人 may hold a comma-separated list. Wrapping it in commas means "E01,E02" becomes
			// ",E01,E02,". That matches "%,E02,%" but not "%,E0,%", so one employee number cannot
			// match part of another.
			sqlCommand1.CommandText = sqlCommand1.CommandText + " FROM 仓储库存_仓库编号  where (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid)+',%')";
			sqlCommand1.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
			sqlConnection1.Open();
			SqlDataReader dataReader = sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void depot_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			TemplateColumn tc = new TemplateColumn();
			tc.HeaderText="选择";
			tc.ItemTemplate = new TemplateCheckBox();
			// AddAt(0) puts the checkbox column ahead of the bound columns added below.
			// CheckBoxEventClick depends on that order.
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);		
	  
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			strs = new string[]{"仓库编号","仓库名称","所属部门","库位管理"};//编写要从数据库提取的字段
			for(int i=0;i<=this.strs.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[i];	//设置要显示的字段
				boundColumn.DataField = strs[i];	//绑定相应的数据库字段列
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}

		}
	}
}
