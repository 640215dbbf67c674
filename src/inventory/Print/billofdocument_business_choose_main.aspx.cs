/*
 * Lists records from 仓储库存_业务主表 in a single-select grid, limited to rows whose 有无订单 is R or S and
 * whose 状态 is OP or CL, and passes the chosen record number on. Init builds the grid columns and
 * the aliased select list in strs before Page_Load runs. Page_Load attaches the grid events, loads
 * rows on first request, then acts on an Event value found in Session, reloading all rows or
 * running a keyword search, and clears it. A click posts the number to the top frame; a double
 * click stores it as OddNumber and closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using brametra;

namespace brametra.inventory.Print
{
	/// <summary>
	/// billofdocument_business_choose_main 的摘要说明。
	/// </summary>
	public class billofdocument_business_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		/// <summary>
		/// One connection per page instance; each query opens it only for as long as it takes to
		/// bind the reader, then closes it.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Init fills this twice: first with plain aliases that name the grid columns, then with
		/// "column as alias" expressions that the two query methods join into their SELECT lists;
		/// the aliases must equal the BoundColumn DataField values for binding to find them.
		/// </summary>
		protected	String[] strs;

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			// DataBind reads the reader to its end here, which is why callers can close the reader
			// and the connection as soon as this returns.
			DataGridPro1.DataBind();
		}
		
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid , bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();

			// -1 means no row is selected; the top frame is then sent the {*null*} marker, which
			// it turns into an empty selection, disabling its confirm button.
			if (iIndex == -1)	
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].billofdocument_business_choose_top.action=\"billofdocument_business_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].billofdocument_business_choose_top.submit()");
				return;
			}

			// Cell 0 holds 交易单号, the alias of 单据编号; it is URL-encoded because it travels in the
			// query string of the top frame's form action.
			String SecondNumber = DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].billofdocument_business_choose_top.action=\"billofdocument_business_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(SecondNumber) + "\";\n parent.frames[\"frame_top\"].billofdocument_business_choose_top.submit()");
		}


		
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{

			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
		    string sNumber =
				DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text;

			// Uses the same Session key, OddNumber, that the top frame's OK button fills, and the
			// SubmitForm return value tells the opening window to proceed.
			Session.Add("OddNumber",sNumber );
			
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);

		}

		private void ShowAll(string strWhere)
		{
            SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// Builds the SELECT list from strs, e.g. strs[0] "单据编号 as 交易单号" gives "select
			// 仓储库存_业务主表.单据编号 as 交易单号", and each later entry is appended after a comma.
			cmd.CommandText = "select 仓储库存_业务主表." + strs[0];
			for (int i = 1; i <= strs.GetUpperBound(0); i++)
			{
				cmd.CommandText +=  ",仓储库存_业务主表." + strs[i];
			}
			cmd.CommandText += " from 仓储库存_业务主表  ";
			cmd.CommandText += " where  ( 仓储库存_业务主表.有无订单 in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) )  ";          
			// An empty strWhere adds no condition; otherwise it is joined with "and" after the
			// fixed 有无订单 and 状态 filters.
			if (strWhere != "")
			{
				cmd.CommandText += "  and  " + strWhere;
			}
			cmd.CommandText += " ORDER BY 仓储库存_业务主表.业务编号 ASC,仓储库存_业务主表.单据编号  ASC  ";
	
			sqlConnection1.Open();
			SqlDataReader dreader =  cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 显示检索后的结果
		/// </summary>
		/// <param name="strWhere">检索条件</param>
		private void ShowSearchResult(string strWhere)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "SELECT distinct 仓储库存_业务主表." + strs[0];
			
			for (int i = 1; i <= strs.GetUpperBound(0); i++)
			{
				cmd.CommandText +=  ",仓储库存_业务主表." + strs[i];
			}
			cmd.CommandText += " from 仓储库存_业务主表  ";

			cmd.CommandText += " where  ( 仓储库存_业务主表.有无订单 in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) )  ";          
			if (strWhere != "")
			{
				cmd.CommandText += "  and  " + strWhere;
			}
			
			cmd.CommandText += "and (仓储库存_业务主表.单据编号 like @EventArg ";
            cmd.CommandText += "or 仓储库存_业务主表.单据日期 like @EventArg ";
            cmd.CommandText += "or 仓储库存_业务主表.业务单位 like @EventArg ";
            cmd.CommandText += "or 仓储库存_业务主表.状态 like @EventArg ";
            
            cmd.CommandText += ")";
			// The keyword from Session EventArg is wrapped in % on both sides, so a keyword A01
			// matches any row where one of the four columns contains A01; EventArg must hold a
			// value before a Search event reaches this page.
			cmd.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
            
			sqlConnection1.Open();
			SqlDataReader dreader =  cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cell 3 is the 更新库存 column, which carries 状态; OP is displayed as N and CL as Y, and
			// any other text is left unchanged.
			TableCell yhtemp= e.Item.Cells[3];
			if (yhtemp.Text.Trim().ToUpper() == "OP")
			{
				yhtemp.Text = "N";
			}
			if (yhtemp.Text.Trim().ToUpper() == "CL")
			{
				yhtemp.Text = "Y";
			}
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
				{
					Response.Redirect ( Request.ApplicationPath+"/PleaseLogin.aspx");
					Response.End();
					return;
				}
			//为DataGridPro1对象的事件绑定相应的响应方法
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
						
			if (!IsPostBack)
			{
				if (Session["strWhere"] != null ) 
				{
					// The filter is copied from Session into ViewState once, so later postbacks
					// reuse the condition the page was opened with.
					ViewState["strWhere"] = Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"] = "";
				}
				ShowAll(ViewState["strWhere"].ToString());
			}

			// Event is placed in Session before this frame is submitted (the top frame sets
			// ShowAll); clearing it after use keeps an ordinary postback from repeating the query.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;
				}
			}

			//修改显示样式
            if (DataGridPro1.theDataGrid.Items.Count < 1) 
			{
				return;
			}
			// Runs on every load after any rebinding, so rows from a fresh query and rows restored
			// on postback both get centered.
			for (int i =0 ;i< DataGridPro1.theDataGrid.Items.Count;i++) 
			{
				DataGridPro1.theDataGrid.Items[i].Cells[3].Style.Add("TEXT-ALIGN","center");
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
			this.Init += new System.EventHandler(this.billofdocument_business_choose_main_Init);
			

		}
		#endregion

		

		/// <summary>
		/// Runs during Init, before Page_Load, so the columns and strs are ready before any query
		/// or binding.
		/// </summary>
		private void billofdocument_business_choose_main_Init(object sender, System.EventArgs e)
		{
			//设置该控件所呈现的表格在grid中是否允许多选
			DataGridPro1.bAllowMultiSelection = false;

			//设置该控件为全覆盖状态
			if (!Page.IsPostBack)
				DataGridPro1.Align = DataGridPro.GridAlign .Full ;

			//设置该控件所呈现的表格列名和要显示的字段名
			strs = new string[4];
            strs[0] = "交易单号";
            strs[1] = "交易日期";
            strs[2] = "厂商编号";
            strs[3] = "更新库存";
	
			//该处动态建立列名
			for (int i = 0; i <= strs.GetUpperBound(0); i++)
			{
				BoundColumn bcolumn = new BoundColumn();
				bcolumn.HeaderText = strs[i];
				bcolumn.DataField = strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bcolumn);

			}

			//该处把要显示的字段加到strs数组中
			strs[0] = "单据编号 as 交易单号";
            strs[1] = "单据日期 as 交易日期";
            strs[2] = "业务单位 as 厂商编号";
			strs[3] = "状态 as 更新库存";
		}
	}
}
