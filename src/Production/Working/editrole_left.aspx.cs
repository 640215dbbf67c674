using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;
namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_left 的摘要说明。
	/// </summary>
	public class editrole_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Fills the grid with distinct order/line pairs inside the range from query value TJ, read
		/// as "StartOrder,StartLine,EndOrder,EndLine". The start bound is inclusive from StartLine
		/// within StartOrder, and the end bound is inclusive up to EndLine within EndOrder. For
		/// example, TJ="A1,3,A2,5" returns A1 lines from 3, every order strictly between A1 and A2,
		/// and A2 lines up to 5.
		/// </summary>
		private void ShowEditLock_M()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader dreader;
			if(Request.QueryString["TJ"]!=null)
			{
				// An empty StartOrder drops the lower bound, so only EndOrder and EndLine are used
				// and the first two fields are ignored.
				if(Request.QueryString["TJ"].Split(',')[0]=="")
				{
					cmd.CommandText = "SELECT DISTINCT 生产控制_任务工序.生产订单号, 生产控制_任务工序.生产订单行号  FROM 生产控制_任务工序 ";
					// The line bound applies to EndOrder only; earlier orders keep all their lines.
					cmd.CommandText += "WHERE (生产控制_任务工序.生产订单号 <@EndOrder) or (生产控制_任务工序.生产订单号 =@EndOrder and";
					cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndOrder", Request.QueryString["TJ"].Split(',')[2]));
					cmd.CommandText += "( 生产控制_任务工序.生产订单行号 <= @EndLine))";
					cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndLine", Request.QueryString["TJ"].Split(',')[3]));
					cmd.CommandText+="ORDER BY 生产控制_任务工序.生产订单号          ASC,           生产控制_任务工序.生产订单行号          ASC";
				}
				else
				{
					cmd.CommandText = " SELECT DISTINCT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号  " + 
						" FROM 生产控制_任务工序";
					cmd.CommandText += " WHERE (生产控制_任务工序.生产订单号 > @StartOrder or (生产控制_任务工序.生产订单号 = @StartOrder and";
					cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartOrder", Request.QueryString["TJ"].Split(',')[0]));
					cmd.CommandText += "( 生产控制_任务工序.生产订单行号 >= @StartLine)) )" + 
						"       and   " + 
						"(生产控制_任务工序.生产订单号 < @EndOrder or" ; 
					cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartLine", Request.QueryString["TJ"].Split(',')[1]));
					cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndOrder", Request.QueryString["TJ"].Split(',')[2]));
					cmd.CommandText +="(生产控制_任务工序.生产订单号 = @EndOrder" +
						               " and          ( 生产控制_任务工序.生产订单行号 <= @EndLine)) ) ";
					cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndLine", Request.QueryString["TJ"].Split(',')[3]));
					cmd.CommandText+=" ORDER BY 生产控制_任务工序.生产订单号          ASC,           生产控制_任务工序.生产订单行号          ASC ";
				}
			}
			else
			{
				// Without TJ, the condition 1=2 returns no rows but still yields both columns, so
				// the grid binds empty instead of failing.
				cmd.CommandText = " SELECT DISTINCT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号   FROM 生产控制_任务工序 WHERE 1=2";
			}			
			// The one shared connection is opened here and closed after binding, and the reader is
			// closed before it.
			cmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// Requests without a non-empty uid in session go to the login page before anything is
		/// queried.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]=="true")
			{
				ShowEditLock_M();
				// Rewrites the form action so the next postback carries strNumber=null, which no
				// longer matches "true".
				JSUtil.ExecuteBlock(this,"window.document.editrole_left.action=\"editrole_left.aspx?strNumber=null\";");
			}
			// Both branches reload the grid, so it is rebound on every request, first load or
			// postback.
			if(!IsPostBack)
			{
				ShowEditLock_M();
			}
			else
			{
				ShowEditLock_M();
			}
		}

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent must run before base.OnInit, so that editrole_left_Init is attached
		/// before the Init event fires.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editrole_left_Init);
		}
		#endregion

		#region DataGridSimple事件方法
		/// <summary>
		/// Runs when the grid selection changes. Only the first selected row is used. Its cell
		/// texts are joined with commas: cells "A1" and "3" give "A1,3,". That string is
		/// URL-encoded and passed as strNumber to the top and the two main frames.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strClauseLine = null;
			if(DataGridPro1.SelectedItemCount==0)
			{
				// Clearing the selection removes the "DataGridSelection" session key and sends
				// nothing to the other frames.
				Session.Remove("DataGridSelection");
				return;
			}
			int m_iLoopIndex;
			
			m_iLoopIndex =DataGridPro1.GetFirstSelectedItemIndex();
			if(m_iLoopIndex >= 0)
			{					
				for(int iColumnLoopIndex = 0;iColumnLoopIndex<DataGridPro1.theDataGrid.Columns.Count;iColumnLoopIndex++)
				{
					strClauseLine = strClauseLine + DataGridPro1.theDataGrid.Items[m_iLoopIndex].Cells[iColumnLoopIndex].Text.Trim()+",";
				}
				string[] DataGridItems=new string[DataGridPro1.theDataGrid.Items.Count];
				// Stores the first-column text of every grid row, each ending in a comma, under
				// the "DataGridItems" session key. Other pages can then read the full list of
				// orders shown.
				for(int k=0;k<DataGridPro1.theDataGrid.Items.Count;k++)
				{
					DataGridItems[k] = DataGridPro1.theDataGrid.Items[k].Cells[0].Text.Trim()+",";
				}
				Session.Add("DataGridItems", DataGridItems);				
				JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].location='editrole_top.aspx?strNumber="+Server.UrlEncode(strClauseLine)+"'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_T\"].location=\"editrole_main_T.aspx?strNumber="+Server.UrlEncode(strClauseLine)+"\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_B\"].location=\"editrole_main_B.aspx?strNumber="+Server.UrlEncode(strClauseLine)+"\"");
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches the selection handler and adds the two bound columns on every request, ahead of
		/// Page_Load binding data to them. Alignment is set only on the first request.
		/// </summary>
		private void editrole_left_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += 
				new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			System.Web.UI.WebControls.BoundColumn TempBoundColumn;		
			string[] strDataGridField = new string[]{"生产订单号","生产订单行号"};
			if(!IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			for(int j=0;j<strDataGridField.Length;j++)
			{
				TempBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				TempBoundColumn.HeaderText = strDataGridField[j];
				TempBoundColumn.DataField = strDataGridField[j];
				// Each header uses the "MustFillItem" CSS class.
				TempBoundColumn.HeaderStyle.CssClass = "MustFillItem";
				this.DataGridPro1.theDataGrid.Columns.Add(TempBoundColumn);
			}
		}
		#endregion
	}
}
