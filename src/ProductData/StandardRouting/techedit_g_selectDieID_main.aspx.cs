/*
 * Shows rows of 工艺路线_模具编号 in DataGridPro1 with a checkbox column, and passes the picked row back
 * through session. The Init handler rebuilds the columns on every request: a template checkbox
 * column at index 0, then one bound column per name in Session["ShowFields_Die"]. On a first
 * request it resets that list to four default fields and sets the order field to the first of
 * them. Page_Load fills the grid from the DieID query string on the first load, then from
 * whichever event Session["xEvent"] names (ShowAll, Search or Filter), clearing the event
 * afterwards. Every checkbox posts back, and Check_Clicked copies cells 1 to 3 of the first
 * checked row into session.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Configuration;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	/// 模具编号选择窗口
	/// </summary>
	public class techedit_g_selectDieID_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Binds straight from an open reader, so each caller must bind before it closes the reader
		/// and the connection.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowPart()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select * from 工艺路线_模具编号 ";

			// An empty DieID matches every row through LIKE '%'; otherwise rows whose id starts
			// with the value match, e.g. DieID=A1 gives the parameter A1%.
			if(Request.QueryString["DieID"].ToString().Length == 0)
			{
				sqlCommand1.CommandText += "  where 模具编号 LIKE  '%' ";
			}
			else
			{
				sqlCommand1.CommandText += " where 模具编号 LIKE @DieID";
				sqlCommand1.Parameters.Add(new SqlParameter("@DieID", Request.QueryString["DieID"].ToString()+"%"));
			}

			sqlConnection1.Open();

			SqlDataReader dataReader1;
			
			try
			{
				dataReader1=sqlCommand1.ExecuteReader();
			}
			catch 
			{
				// A failed query is reported with an alert, and the connection is closed before
				// returning without binding.
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dataReader1);
			dataReader1.Close();
			sqlConnection1.Close();
		}


		private void Check_Clicked(object sender,EventArgs e)
		{
			// Rows are scanned in order and only the first checked box is used; cell 0 holds the
			// checkbox and cells 1 to 3 the first three bound columns, which with the default
			// fields are 模具编号, 模具名称 and 模具规格.
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				
				CheckBox cbk = (System.Web.UI.WebControls.CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if(cbk.Checked)
				{
					Session.Add("SelectDie",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString());
					Session.Add("DieName",DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString());
					Session.Add("DieStandard",DataGridPro1.theDataGrid.Items[i].Cells[3].Text.ToString());

					// The script sets window.returnValue to SubmitForm before the window is
					// closed; break stops at that row.
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"" );
		 			JSUtil.CloseWindow(this);

					break;
				}
			}
		}

		private void AttatchCheckBoxEvent()
		{
			// Handlers on dynamically created checkboxes are not kept between requests, so they
			// are attached on every request; Page_Load calls this last so rows bound in the same
			// request get them too.
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				
				CheckBox cbk = (System.Web.UI.WebControls.CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				cbk.CheckedChanged += new EventHandler(Check_Clicked);
			}
		}
		private void ShowSearchResult()
		{
			SqlCommand dbComm1 = new SqlCommand();
			dbComm1.Connection = sqlConnection1;

			// Without the field list it alerts and returns without running any query.
			if (Session["ShowFields_Die"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			string[] arrFields = (string[])Session["ShowFields_Die"];

			dbComm1.CommandText = "select " + arrFields[0];
			for (int i = 1;  i <= arrFields.GetUpperBound(0); i++)
			{
				dbComm1.CommandText = dbComm1.CommandText + "," + arrFields[i];
			}

			dbComm1.CommandText += " from 工艺路线_模具编号 ";

			// One parameter is shared by every like condition, so the search text is matched
			// against each shown field.
			dbComm1.Parameters.Add(new SqlParameter("@SearchArg", "%" + Session["xEventArg"].ToString() + "%"));
			dbComm1.CommandText = dbComm1.CommandText + "where " + arrFields[0] + " like @SearchArg ";
			for (int i = 1;  i <= arrFields.GetUpperBound(0); i++)
			{
				dbComm1.CommandText = dbComm1.CommandText + "or " + arrFields[i] + " like @SearchArg ";		
			}

			// The order field is appended as stored; on a first request it is set to the first
			// default field.
			if (Session["OrderField"] != null)
			{
				dbComm1.CommandText = dbComm1.CommandText + " order by " + Session["OrderField"].ToString();

			}

			sqlConnection1.Open();

			SqlDataReader theOleDbDataReader = dbComm1.ExecuteReader();
		
			ShowDataGrid(theOleDbDataReader);
			theOleDbDataReader.Close();
			sqlConnection1.Close();
        
		}
        /// <summary>
        /// Same select list as the search, with no where clause, so every row is shown; the
        /// connection is set just before executing.
        /// </summary>
        private void ShowAll()
        {
            SqlCommand SqlCommand1 = new SqlCommand();

            if (Session["ShowFields_Die"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
                return;
            }

            string[] arrFields = (string[])Session["ShowFields_Die"];

            SqlCommand1.CommandText = "select " + arrFields[0];
            for (int i = 1; i <= arrFields.GetUpperBound(0); i++)
            {
                SqlCommand1.CommandText = SqlCommand1.CommandText + "," + arrFields[i];

            }

            SqlCommand1.CommandText += " from 工艺路线_模具编号 ";

            if (Session["OrderField"] != null)
            {
                SqlCommand1.CommandText = SqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();

            }
            sqlConnection1.Open();
            SqlCommand1.Connection = sqlConnection1;

            SqlDataReader theSqlDataReader = SqlCommand1.ExecuteReader();

            ShowDataGrid(theSqlDataReader);
            theSqlDataReader.Close();
            sqlConnection1.Close();
        }

		/// <summary>
		/// The where part is whatever DBUtil.ParameterizeFilter makes from the clause the filter
		/// page stored in xEventArg; only ExecuteReader is inside the try, so an exception from
		/// ParameterizeFilter is not caught here.
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand SqlCommand1 = new SqlCommand();
			SqlCommand1.Connection = sqlConnection1;

			if (Session["ShowFields_Die"] == null)
			{
                JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			string[] arrFields = (string[])Session["ShowFields_Die"];

			SqlCommand1.CommandText = "select " + arrFields[0];
			for(int i = 1; i <= arrFields.GetUpperBound(0);i++)
			{
				SqlCommand1.CommandText = SqlCommand1.CommandText + "," + arrFields[i];
			}
			SqlCommand1.CommandText += " from 工艺路线_模具编号 ";

			SqlCommand1.CommandText = SqlCommand1.CommandText + "where " + DBUtil.ParameterizeFilter(Session["xEventArg"].ToString(), SqlCommand1);

			if(Session["OrderField"] != null)
			{
				SqlCommand1.CommandText = SqlCommand1.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();

			SqlDataReader theSqlDataReader;
			try
			{
                theSqlDataReader = SqlCommand1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			
			ShowDataGrid(theSqlDataReader);
			theSqlDataReader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// The DieID prefix list is loaded only on the first request, so postbacks do not
			// re-run it.
			if(!IsPostBack && Request.QueryString["DieID"] != null)
			{
				ShowPart();
			}

			// The event is cleared after handling so a later postback does not repeat the query;
			// an unrecognised value is left in session.
			if(Session["xEvent"]!=null)
			{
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
				}


			}
			// Attached after any rebinding above, so the rows now in the grid are the ones wired
			// to Check_Clicked.
			AttatchCheckBoxEvent();
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
            this.Init += new EventHandler(techedit_g_selectDieID_main_Init);
		}
        /// <summary>
        /// Columns added in code are not kept between requests, so they are rebuilt every time; the
        /// checkbox column must stay at index 0 because Check_Clicked and AttatchCheckBoxEvent read
        /// Cells[0].
        /// </summary>
        private void techedit_g_selectDieID_main_Init(object sender, System.EventArgs e)
        {
		    System.Web.UI.WebControls.TemplateColumn tc = new TemplateColumn();
            tc.HeaderText = "选择";
            tc.ItemTemplate=new TemplateCheckBox();
            DataGridPro1.theDataGrid.Columns.AddAt(0, tc);
            // A first request resets the field list and order field, so values left from an
            // earlier visit do not carry over.
            if (!IsPostBack)
            {
                Session.Remove("ShowFields_Die");
                Session.Remove("OrderField");

                string[] arrFields = { "模具编号", "模具名称", "模具规格", "模具分类" };
                Session.Add("ShowFields_Die", arrFields);
                Session.Add("OrderField", arrFields[0]);
                DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            }
            // On a postback this relies on ShowFields_Die still being in session, and casts it
            // directly.
            string[] arrShowFields = (string[])Session["ShowFields_Die"];
            for (int i = 0; i <= arrShowFields.GetUpperBound(0); i++)
            {
                System.Web.UI.WebControls.BoundColumn bc = new System.Web.UI.WebControls.BoundColumn();
                bc.HeaderText = arrShowFields[i];
                bc.DataField = arrShowFields[i];
                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
        
        }
	
		#endregion
        
		/// <summary>
		/// Gives each row a checkbox with ID ckSet and AutoPostBack set, so ticking it posts back
		/// and raises CheckedChanged for Check_Clicked; ckSet holds only the most recently created
		/// box.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public System.Web.UI.WebControls.CheckBox ckSet=null;
			public void InstantiateIn(System.Web.UI.Control container) 
			{
				ckSet=new CheckBox();
                ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);	
               
			}

		}

	}
}
