/*
 * Shows the header of one production order line and a seven-column grid. On a request where
 * Session["DataGridSelection"] holds a string[] of order number and line number, Page_Load moves
 * it into ViewState and calls ShowAll. ShowAll reads the material id and quantity for that line,
 * then the material name and parent coefficient for that material, and writes them into the text
 * boxes. The grid's columns are rebuilt in the Init handler on every request. The selection
 * handler keeps the chosen row index in ViewState["SelectedRowIndex"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Production.Materiel
{
	/// <summary>
	/// edit_main 的摘要说明。
	/// </summary>
	public class edit_main : System.Web.UI.Page
	{
		/// <summary>
		/// Each request builds a new connection from the BrametraSqlConnectionString app setting.
		/// ShowAll opens it and closes it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.TextBox txtcus;
		protected System.Web.UI.WebControls.TextBox txtMname;
		protected System.Web.UI.WebControls.TextBox txtseq;
		protected System.Web.UI.WebControls.TextBox txtcount;
		protected System.Web.UI.WebControls.TextBox txtMid;
		protected System.Web.UI.WebControls.TextBox txtno;
		/// <summary>
		/// The reader stays open while DataBind runs, and the grid's generated source table is then
		/// kept in ViewState["DataTable"].
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			ViewState.Add("DataTable",DataGridPro1.GenSourceTable());	//加入也是为了在返回菜单中作删除
		}
		/// <summary>
		/// Arrstr[0] is the order number and Arrstr[1] is the line number, so the array needs at
		/// least two elements.
		/// </summary>
		private void ShowAll(string[] Arrstr)
		{
			SqlCommand scmd = new SqlCommand();
			scmd.Connection=sqlConnection1;
			sqlConnection1.Open(); 

			txtno.Text=Arrstr[0];
			txtseq.Text=Arrstr[1];

            scmd.CommandText	="select 物料编号,生产数量 from 生产控制_已审订单 where 生产订单号=@orderNo and 行号=@lineNo";
			scmd.Parameters.Add(new SqlParameter("@orderNo",txtno.Text));
			scmd.Parameters.Add(new SqlParameter("@lineNo",txtseq.Text));
			SqlDataReader dreader =scmd.ExecuteReader();
			// Only the first matching row is read. If there is none, txtMid and txtcount keep
			// their earlier text, and the second query then uses that old id.
			if (dreader.Read())
			{
				txtMid.Text=dreader[0].ToString().Trim();
				txtcount.Text=dreader[1].ToString().Trim();
			}
			// The reader must be closed before the command runs another ExecuteReader on the same
			// connection.
			dreader.Close();	

            // Both tables are filtered by the same material id, and only the first row of the
            // result fills the name and coefficient boxes.
            scmd.CommandText	="select JB.物料名称,JG.父项系数 from 物料档案_基本档案 JB,产品结构_结构文件 JG where JB.物料编号=@materielId and JG.父项编号=@materielId";
			// The command is reused, so the order and line parameters of the first query are
			// removed first.
			scmd.Parameters.Clear();
			scmd.Parameters.Add(new SqlParameter("@materielId",txtMid.Text.Trim()));
			dreader =scmd.ExecuteReader();
			if (dreader.Read())
			{
				txtMname.Text=dreader[0].ToString().Trim();				
				txtcus.Text=dreader[1].ToString().Trim();
			}
			dreader.Close();	

			sqlConnection1.Close(); 	
		}	

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid , bool[] arr_bSelection ,int iMouseClickedRowIndex)
		{
			// Multi-selection is turned off in Page_Load, so the first selected index is the only
			// one.
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex();
			ViewState.Remove("SelectedRowIndex");   
			ViewState.Add("SelectedRowIndex",iIndex);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			} 
			//根据页面排版方式，生成数据表格，dataGridpro1为数据表格的ID
			
			DataGridPro1.bAllowMultiSelection=false;
			// Event subscriptions do not survive a postback, so the handler is attached again on
			// every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			
			// The Session handoff is used once: it is copied into ViewState["SelectedRow"] and
			// removed, so later postbacks do not reload the fields.
			if (Session["DataGridSelection"] != null)
			{
				ViewState.Add("SelectedRow",Session["DataGridSelection"]);
				Session.Remove("DataGridSelection");
				ShowAll((string[])ViewState["SelectedRow"]);     
			}
		}

	protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.edit_main_Init);

		}

		/// <summary>
		/// Columns added in code are not restored by ASP.NET, so they are added on every request,
		/// and layout and Session cleanup run only on the first load.
		/// </summary>
		private void edit_main_Init(object sender, System.EventArgs e)
		{
			string[] strHeader={"行号","物料编号","物料名称","库存单位","申请数量","原因码","领料数量"};
			BoundColumn boundcolumn;
			if (!this.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				DataGridPro1.Height=0;
				DataGridPro1.Top=85;
				// The seven widths line up with the seven headers below.
				DataGridPro1.szColumnsWidth="40,80,200,60,70,50,70";
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Each header name is also the DataField, so any data source needs columns with
			// exactly these names. Columns 1 and 4 are styled as required fields.
			for (int i=0;i<7;i++)
			{
				boundcolumn=new BoundColumn();
				boundcolumn.HeaderText=strHeader[i];
				boundcolumn.DataField=strHeader[i];
				if (i==1||i==4)
				{
					boundcolumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}
			DataGridPro1.DisplayArrowMark=true;
		}
	}
}
