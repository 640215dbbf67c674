/*
 * Lists suppliers whose 状态 is 1 to 4 in a DataGridPro with the three columns named in strs. Init
 * builds the columns; Page_Load binds the full list on first load and then rebinds once for
 * whatever Session["Event"] another frame left (ShowAll, Search or Filter), clearing it so it acts
 * once. Selecting a row sends its code to the top frame as SelectionNumber, and double-clicking
 * stores it in Session["manufacturer"] and closes the window with returnValue "SubmitForm".
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	//	使用CustomControl
	using brametra.CustomControl;



	/// <summary>
	///		厂商窗口－主窗口
	/// </summary>
	public class manufacturer_QueryWindow_sub_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection (System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);		
		/// <summary>
		/// Column names in display order; the rest of the page relies on code in cell 0, status in
		/// cell 2 and at least three entries.
		/// </summary>
		protected string [] strs;

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind(); 
		}

		#region DataGrid 右键菜单响应事件
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			int selectedindex = DataGridPro1.GetFirstSelectedItemIndex();
			if (selectedindex == -1)
			{
				// No selection sends {*null*}, the same sentinel basic_choose_top reads as no
				// selection.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].manufacturer_QueryWindow_sub_choose_top.action=\"manufacturer_QueryWindow_sub_choose_top.aspx?SelectionNumber={*null*}\";\n "
					+ "parent.frames[\"frame_top\"].manufacturer_QueryWindow_sub_choose_top.submit()");
				return;
			}
			string strSelectionNumber = DataGridPro1.theDataGrid.Items[selectedindex].Cells[0].Text;
			// The code is URL-encoded because it travels in the form's query string.
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].manufacturer_QueryWindow_sub_choose_top.action=\"manufacturer_QueryWindow_sub_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(strSelectionNumber) + "\";\n "
				+ "parent.frames[\"frame_top\"].manufacturer_QueryWindow_sub_choose_top.submit()");

		}
		#endregion 

		#region DataGrid 双击响应事件
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int selectedindex=DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 holds 外协厂编号, the first entry of strs.
			string strSelectionNumber = DataGridPro1.theDataGrid.Items[selectedindex].Cells[0].Text;
			Session.Add("manufacturer" , strSelectionNumber);

			JSUtil.ExecuteBlock (this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		#endregion

		#region 窗口初始化
		//绑定全部厂商数据
		private void ShowAll()
		{

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// Builds SELECT 外协厂编号,外协厂名称,状态 from strs, keeping only 状态 1–4, ordered by code.
			cmd.CommandText = "SELECT " + strs[0];
			if (strs.GetUpperBound(0)>=1)
			{
				for (int i=1;i<=strs.GetUpperBound(0);i++)
				{
					cmd.CommandText +="," + strs[i];
				}
			}
			cmd.CommandText +="  from 基础信息_外协厂档案 ";
			cmd.CommandText +=" where (状态='1'  or 状态='2' or 状态='3' or  状态='4')";
			cmd.CommandText +="   ORDER BY 基础信息_外协厂档案.外协厂编号 ASC";
			
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			ShowDataGrid (dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		//检索并绑定厂商检索结果数据
		private void ShowSearchResult()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "SELECT " + strs[0];
			int i;
			for (i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText +="," + strs[i];
			}
			// The search text matches code or name as a substring, or 状态 exactly after the four
			// labels are turned back into digits, so 试用 searches 状态 like '3'.
			cmd.CommandText +="  from 基础信息_外协厂档案  where (状态='1'  or 状态='2' or 状态='3' or  状态='4') and   (" + strs[0] + " like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			cmd.CommandText +="  or " + strs[1]  + " like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			cmd.CommandText +="  or " + strs[2]  + " like '" + Session["EventArg"].ToString().Replace("正常","1").Replace("保留","2").Replace("试用","3").Replace("停用","4").Replace("'","''") + "')";
			
			cmd.CommandText +="  ORDER BY 基础信息_外协厂档案.外协厂编号  ASC";

			sqlConnection1.Open();
			SqlDataReader  dreader = cmd.ExecuteReader();
			ShowDataGrid (dreader);
			dreader.Close();
			
			sqlConnection1.Close();

		}

		//检索并绑定厂商检索筛选数据
		private void ShowFilterResult()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "SELECT " + strs[0];
			if (strs.GetUpperBound(0)>0)
			{
				for (int i=1;i<=strs.GetUpperBound(0);i++)
				{
					cmd.CommandText +="," + strs[i];
				}
			}

			// Session["EventArg"] is the clause built in the filter frame, appended after the
			// status condition as it stands.
			cmd.CommandText +="  from 基础信息_外协厂档案  where  (状态='1'  or 状态='2' or 状态='3' or  状态='4') and  " + Session["EventArg"].ToString();

			cmd.CommandText += " order by 基础信息_外协厂档案.外协厂编号  ASC";

			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			ShowDataGrid (dreader);
			dreader.Close();

			sqlConnection1.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{

			// Turns 状态 digits 1–4 in cell 2 into their labels, the reverse of the mapping in
			// ShowSearchResult; other text is left as is.
			TableCell  tc = e.Item.Cells[2];
			if ((tc.Text).Trim() == "1") 
			{
				tc.Text = "正常";
			};
			if((tc.Text).Trim() == "2") 
			{
				tc.Text = "保留";
			};
			if((tc.Text).Trim() == "3") 
			{
				tc.Text = "试用";
			};
			if((tc.Text).Trim() == "4") 
			{
				tc.Text = "停用";
			};

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//1.检查用户是否登录
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// DataGridPro handlers are attached on every request, since event wiring is not kept
			// between requests.
			DataGridPro1.theDataGrid.ItemDataBound +=new System.Web.UI.WebControls.DataGridItemEventHandler (DataGridPro1_ItemDataBound);

			//2.注册DataGrid 右键菜单响应事件	
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

				//3.绑定表头和表的数据
			if (IsPostBack == false)
			{
				// First load shows all rows; a pending Event can rebind the grid afterwards in the
				// same request.
				ShowAll();
			}

			//4.根据不同的用户操作显示不同的厂商数据
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString()) 
				{
					case "ShowAll":
						ShowAll();
						// Event is cleared after use so a later postback doesn't repeat the same
						// search or filter.
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.manufacturer_QueryWindow_sub_choose_main_Init);

		}

		#endregion

		#region 窗口初始化
		//DataGrid 的初始化
		private void manufacturer_QueryWindow_sub_choose_main_Init(object sender, System.EventArgs e)
		{

			// With single selection, the first selected row is the only selected row.
			DataGridPro1.bAllowMultiSelection = false;
			// Three widths, one per column added below.
			DataGridPro1.szColumnsWidth = "70,240,35";
			if (!this.Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			// Columns are added in Init on every request, before Page_Load binds data into them.
			strs = new string[3];
			strs[0]= "外协厂编号";
			strs[1]= "外协厂名称";
			strs[2]= "状态";

			for (int i=0;i<=strs.GetUpperBound(0);i++) 
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strs[i];
				bc.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
		#endregion


	}
}
