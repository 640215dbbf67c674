/*
 * Lists customer records in a grid with a checkbox column and hands the checked row back to the
 * window that opened this dialog. client_choose_main_Init builds the checkbox column and one bound
 * column per entry in strs, and Page_Load then queries rows using those names. On the first
 * request all rows are shown; on a postback the checkbox that posted back is read. A pending
 * Session["Event"] left by another page (ShowAll, or Search with the term in Session["EventArg"])
 * reloads the grid and is then cleared so it fires only once.
 */
namespace brametra.inventory.income
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class client_choose_main1 : System.Web.UI.Page
	{
		/// <summary>
		/// Created per page instance from the app setting; ShowAll and ShowSearchResult each open
		/// it and close it around their own query.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names filled during Init; they are both the SELECT list and the grids DataField
		/// bindings, so the two always match.
		/// </summary>
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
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
				// The checkboxes use AutoPostBack, so every postback is treated as a possible
				// selection, and the check runs before any Session event rebinds the grid.
				CheckBoxEventClick();
			}

			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
				}
			}
		}
		
		private void CheckBoxEventClick()
		{
			int i;
			CheckBox theCheckBox;
			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{	
				// Cell 0 holds the template checkbox inserted at index 0 during Init, so the bound
				// columns start at cell 1.
				theCheckBox=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(theCheckBox.Checked==true)
				{
					// Stores the first two bound cells as "number.name", for example A1 and B give
					// "A1.B". If several boxes are checked, each Session.Add replaces the key, so
					// the last checked row wins.
					Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString()+"."+DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString());
					// The return value tells the opener to resubmit after the window closes.
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);				
				}
			}
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlCommand=new SqlCommand();
			sqlCommand.Connection=this.sqlConnection1;
			
			sqlCommand.CommandText+="select "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText+="," + strs[i];
			}
			sqlCommand.CommandText+=" FROM  基础信息_客户档案  ";
			// The same term is matched against every column and the conditions are ORed; the %
			// wrapping is done in SQL, so the term matches anywhere in a value.
			sqlCommand.CommandText+="  where " +strs[0]+" like '%'+@EventArg+'%'";
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText+="  or " +strs[i]+" like '%'+@EventArg+'%'";
			}
			// Session["EventArg"] must be set whenever the event is Search, because ToString is
			// called on it.
			sqlCommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			
			sqlConnection1.Open();

			SqlDataReader dataReader;
			dataReader=sqlCommand.ExecuteReader();
			// DataBind reads from the open reader, so the reader and connection can only be closed
			// after binding.
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			SqlCommand sqlCommand=new SqlCommand();
			sqlCommand.Connection=this.sqlConnection1;


			sqlCommand.CommandText+="select "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText+="," + strs[i];
			}
			sqlCommand.CommandText+=" FROM 基础信息_客户档案  ";
			
			sqlConnection1.Open();

			SqlDataReader dataReader;
			dataReader=sqlCommand.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 对于 ASP.NET Web 窗体设计器是必需的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法这一 - 不要使用
		/// 代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.client_choose_main_Init);
		}
		#endregion

		#region TemplateCheckBox
		/// <summary>
		/// Item template that creates one auto-postback checkbox per row; that postback is what
		/// drives CheckBoxEventClick.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet=new CheckBox();
				
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);

			}
		}
		# endregion
		
		private void client_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			TemplateColumn checkbox=new TemplateColumn();
			checkbox.HeaderText="选择";
			checkbox.ItemTemplate=new TemplateCheckBox();
			// AddAt(0) puts the checkbox column first. This handler runs on every request,
			// postbacks included, so the columns are rebuilt each time.
			DataGridPro1.theDataGrid.Columns.AddAt(0,checkbox);
			
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// Set here in Init because the queries in Page_Load read strs.
			strs = new string[4];
			strs[0]="客户编号";
            strs[1]="客户名称";
			strs[2]="分管部门";
			strs[3]="状态";
			
			int i;
			BoundColumn Column;
			for(i=0;i<=strs.GetUpperBound(0);i++)
			{
				Column=new BoundColumn();
				Column.HeaderText=strs[i];
				Column.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(Column);
			}
		}
	}
}
