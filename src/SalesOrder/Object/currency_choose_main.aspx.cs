/*
 * Runs the currency-picking grid in the main frame of a two-frame chooser. The Init handler builds
 * the grid columns from the two field names in strs, and the same array drives both SELECT lists,
 * so grid cells follow strs order. Page_Load lists every currency on the first request. When
 * Session["Event"] holds "Search" or "ShowAll", it reruns the matching query and clears the flag.
 * Selecting a row writes its first cell to Session["Selection"] and resubmits the top frame, while
 * double-clicking writes it to Session["Currency"] and closes the window.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	public class currency_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// One connection shared by both query methods, each of which opens it before reading and
		/// closes it after binding the grid.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Column names filled in the Init handler; their order sets the grid columns and the
		/// SELECT list, so Cells[0] is always the first name in it.
		/// </summary>
		protected string [] strs;

		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			command.CommandText = "SELECT "+strs[0];
			for(int cnt=1;cnt<=strs.GetUpperBound(0);cnt++)
			{
				command.CommandText+= ","+strs[cnt];
			}
			command.CommandText+="  from 基础信息_货币种类 where " + strs[0] + " like @EventArg";
			for(int cnt=1;cnt<=strs.GetUpperBound(0);cnt++)
			{
				command.CommandText+= "  or " + strs[cnt] + " like @EventArg";
			}
			// The session term is wrapped in wildcards, so "US" becomes "%US%" and matches any row
			// whose name or symbol contains it.
			command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dataReader = command.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			command.CommandText = "SELECT "+strs[0];
			for(int cnt=1;cnt<=strs.GetUpperBound(0);cnt++)
			{
				command.CommandText+= ","+strs[cnt];
			}
			command.CommandText+="  from 基础信息_货币种类 ";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dataReader = command.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strTmp;
			int iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// No row selected: clearing Selection and resubmitting the top frame makes its
			// Page_Load disable the confirm button.
			if(iFirstSelectedItemIndex == -1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].currency_choose_top");
				return;
			}
			// Cells[0] holds the currency name, the first column added from strs.
			strTmp = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text;
			// Empty cells render as &nbsp;, which is stripped so an empty value is stored as an
			// empty string.
			strTmp = strTmp.Replace("&nbsp;","");
			Session.Add("Selection",strTmp);

			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].currency_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string strTmp;
			int iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			strTmp = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text;
			strTmp = strTmp.Replace("&nbsp;","");
			Session.Add("Currency",strTmp);
			// Same outcome as the top frame's confirm button, reached in one step.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"] == null) || (Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Handlers are attached on every request, since each request builds a new page
			// instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			if(Session["Event"] != null)
			{
				if(Session["Event"].ToString() == "Search")
				{
					ShowSearchResult();
					// Clearing the flag keeps later postbacks, such as a row selection, from
					// rerunning the query.
					Session["Event"] = null;
				}
				else if(Session["Event"].ToString() == "ShowAll")
				{
					ShowAll();
					Session["Event"] = null;
				}
			}
		}




		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.currency_choose_main_Init);
		}
		#endregion


		private void currency_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth = "60,180";

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
		
			strs = new string[2];

			strs[0] = "货币名称";
			strs[1] = "货币符号";

			for (int i = 0; i <= strs.GetUpperBound(0); i++)
			{
				BoundColumn CurrColumn = new BoundColumn();
				CurrColumn.HeaderText = strs[i];
				CurrColumn.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(CurrColumn);
			}
		}


	}
}
