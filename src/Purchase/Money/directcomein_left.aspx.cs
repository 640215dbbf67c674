/*
 * Left-hand list frame. On first load it fills DataGridPro1 from the stored procedure
 * CG_directcomein_left_showall. Whenever Session holds both myQueryCondition1 and
 * myQueryCondition2, it rebinds the grid from CG_directcomein_left_query over that range and takes
 * the pair out of Session. Selecting a row reposts directcomein_main1 and directcomein_main2 with
 * the row's first cell as leftkey. Grid columns are created during Init, so the cell positions
 * read on selection follow the header list there.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Purchase.Money
{
	/// <summary>
	/// directcomein_left1 的摘要说明。
	/// </summary>
	public class directcomein_left : System.Web.UI.Page
	{
		/// <summary>
		/// Receives the trimmed text of the selected row's third column.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox myState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance, opened and closed around each query.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// The grid is bound straight to an open data reader, so the connection must stay open
		/// until DataBind finishes. The reader and connection are closed only after that.
		/// </summary>
		private void ShowAll()
		{
			SqlCommand sqlCommand1=new SqlCommand("CG_directcomein_left_showall",sqlConnection1);
			sqlCommand1.CommandType = CommandType.StoredProcedure;
			
			sqlCommand1.Connection.Open();
			SqlDataReader drShow;
			drShow=sqlCommand1.ExecuteReader();
			DataGridPro1.DataSource=drShow;
			DataGridPro1.DataBind();
			drShow.Close();
			sqlCommand1.Connection.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{

		}

		/// <summary>
		/// Called through DataGridPro1's selection delegate, which is attached in
		/// directcomein_left_Init.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			
			// Cleared on every selection change, including one that ends with no row selected.
			Session["Event"]=null;

			if(DataGridPro1.SelectedItemCount == 0)
				return;
			string columnvalue;
			int iRow=DataGridPro1.GetFirstSelectedItemIndex();
			// Cells[0] is the first column added in Init and Cells[2] the third, so reordering
			// HeadText changes what is read here.
			columnvalue=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iRow].Cells[0]);
			myState.Text=DataGridPro1.theDataGrid.Items[iRow].Cells[2].Text.ToString().Trim();

			// Each main frame gets its action set with leftkey in the query string and is then
			// submitted. For example, a selected key 123 posts
			// directcomein_main1.aspx?leftkey=123, and main2 is driven the same way.
			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main1\"].directcomein_main1.action=\"directcomein_main1.aspx?leftkey={0}\";", columnvalue));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].directcomein_main1");

			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main2\"].directcomein_main2.action=\"directcomein_main2.aspx?leftkey={0}\";", columnvalue));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].directcomein_main2");
		}

		#region ShowQueryResult()--根据建立的数据查询语句进行查询结果,包括可空判断赋值
		private void ShowQueryResult(string strs1,string strs2)
		{
			SqlCommand sqlCommand1=new SqlCommand("CG_directcomein_left_query",sqlConnection1);
			sqlCommand1.CommandType = CommandType.StoredProcedure;
			sqlCommand1.CommandTimeout = 360; //6 分钟
			// Both bounds are NChar of length 9, and an empty bound is sent as "0". For example,
			// start "" and end "123" give @startnum "0" and @endnum "123".
			sqlCommand1.Parameters.Add("@startnum", System.Data.SqlDbType.NChar, 9);
			if(strs1.Equals(""))
				sqlCommand1.Parameters["@startnum"].Value="0";
			else
				sqlCommand1.Parameters["@startnum"].Value=strs1;
			
			sqlCommand1.Parameters.Add("@endnum", System.Data.SqlDbType.NChar, 9);
			if(strs2.Equals(""))
				sqlCommand1.Parameters["@endnum"].Value="0";
			else
				sqlCommand1.Parameters["@endnum"].Value=strs2;

			sqlCommand1.Connection.Open();
			SqlDataReader drShow;
			drShow=sqlCommand1.ExecuteReader();
			DataGridPro1.DataSource=drShow;
			DataGridPro1.DataBind();
			drShow.Close();
			sqlCommand1.Connection.Close();
		}
		#endregion

	   private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				// Response.End stops the request here, so nothing below runs when Session has no
				// uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// The full list is bound only on the first request. On postbacks the grid is not
			// rebound here unless a query range is pending.
			if (!IsPostBack)
			{
				ShowAll();
			}

			// The range is a one-shot handoff: it is copied into ViewState, removed from Session
			// and then used, so later postbacks do not re-run the query.
			// comeinuntread_query_frame's Button1_Click stores values under these same keys.
			if(Session["myQueryCondition1"] != null && Session["myQueryCondition2"] != null )
			{
				this.ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				
				Session["myQueryCondition1"]=null;
				Session["myQueryCondition2"]=null;
				
				ShowQueryResult(this.ViewState["myQueryCondition1"].ToString(),
					this.ViewState["myQueryCondition2"].ToString());

			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because it attaches
		/// directcomein_left_Init, which would otherwise miss the Init event.
		/// </summary>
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
			this.Init += new System.EventHandler(this.directcomein_left_Init);

		}
		#endregion

		/// <summary>
		/// Adds the grid's event handlers and its bound columns during Init, on every request, so
		/// the columns exist before rows are rebuilt on postback.
		/// </summary>
		private void directcomein_left_Init(object sender, System.EventArgs e)
		{
			//添加事件
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);;
			
			//左边数据表格中字段绑定
			BoundColumn bc;
			// Each header string also serves as the DataField, so the stored procedures must
			// return columns named exactly like these headers.
			string[] HeadText={"验收单号","单据日期","应付标记"};
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// GetUpperBound(0) is 2 here, so the loop adds three columns, indices 0 to 2.
			for(int i=0;i<=HeadText.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText=HeadText[i];
				bc.DataField=HeadText[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);	
			}
		}
	}
}
