/*
 * Unit picker grid: it lists every row of 物料档案_物料单位 (unit and remark), filters them on a search
 * event and hands the double-clicked unit back through Session["strUnit"]. The top toolbar frame
 * drives searching through Session["Event"] and EventArg, and this page clears Event after
 * handling it. ShowAll stores the loaded table in ViewState under tblShowBom for ShowSearchResult
 * to filter, and the columns are built in Init with the same names the select returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;


namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// unit_choose_main 的摘要说明。
	/// </summary>
	public class unit_choose_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(((string)(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"])));
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowAll()
		{
			string[] szReceiveve={"物料单位","备注"};
			SqlCommand sqlCommand1 =new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1; 
			DataSet ds = new DataSet();
			DataTable dtTem;
			SqlDataAdapter sqlDataAdapter1 =new SqlDataAdapter();
			sqlDataAdapter1.SelectCommand =sqlCommand1;

			// Builds "select 物料单位,备注 from 物料档案_物料单位"; the names in szReceiveve must match those in
			// unit_choose_main_Init.
			sqlCommand1.CommandText="select " + szReceiveve[0];
			for (int i=1;i<=szReceiveve.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText + "," + szReceiveve[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText + " from  物料档案_物料单位 ";
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDataAdapter1.Fill(ds);
			dtTem=ds.Tables[0];
			sqlConnection1.Close(); 

			DataGridPro1.DataSource=dtTem;
			this.DataGridPro1.DataBind();
			// Saved for ShowSearchResult, which filters this copy instead of querying again.
			this.ViewState.Add("tblShowBom",dtTem);

		}

		//双击
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid ,  int iMouseDblClickedRowIndex ,int iMouseDblClickedColumnIndex)
		{
			int iMouseDblClickedRow=iMouseDblClickedRowIndex;
			// Cell 0 is 物料单位, the first bound column.
			string szSelectBank=DataGridPro1.theDataGrid.Items[iMouseDblClickedRow].Cells[0].Text.Trim().ToString();
			Session.Add("strUnit",szSelectBank);
			string szScriptBlock=""; 
			// Sets the dialog's return value to SubmitForm and closes the parent window; the
			// chosen unit travels in Session["strUnit"].
			szScriptBlock = szScriptBlock + "window.returnValue='SubmitForm';\n"; 
			szScriptBlock = szScriptBlock + "window.parent.close()"; 
			JSUtil.ExecuteStartup(this,szScriptBlock);

		}
		//显示搜索结果
		private void ShowSearchResult()
		{    
			if(this.ViewState["tblShowBom"]==null)
			{
				return;
			}
			DataTable dtTem=(DataTable)this.ViewState["tblShowBom"];
			string szSearchArg=null;
			bool iFound=false;
			// EventArg is read but left in the session here.
			if(Session["EventArg"]!=null)
			{szSearchArg=Session["EventArg"].ToString();}

			//使tblTem的每一项都进行查找
			for ( int i=0; i<dtTem.Rows.Count; i++)//行
			{    

				iFound = false;
				for(int j=0;j<dtTem.Columns.Count;j++)
				{
					// A row survives if any of its columns contains the search text.
					if( dtTem.Rows[i][j].ToString().IndexOf(szSearchArg)!=-1)
					{
						iFound = true;	
						break;
					}
				}
				if (iFound==false)
				{
					// Decrementing i compensates for the rows shifting up after RemoveAt.
					dtTem.Rows.RemoveAt(i);
					i--;
				} 

			}
			DataGridPro1.DataSource=dtTem;
			this.DataGridPro1.DataBind();
	}

	private void Page_Load(object sender, System.EventArgs e)
	{
		if(Session["uid"]==null ||Session["uid"].ToString()=="" )
		{
			Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
			Response.End();
		}

		
			// Re-attached on every request because event handlers are not persisted.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
		if(!Page.IsPostBack)
		{
			// Two widths, one for each bound column.
			DataGridPro1.szColumnsWidth="150,150";
			this.ShowAll();
		}
		
		// Event is cleared after ShowAll or Search runs; other values are left in place.
		if(Session["Event"]!=null)
		{
			switch(Session["Event"].ToString())
			{
				
				case "ShowAll":
					this.ShowAll();
					Session["Event"]=null;
					break;
				case "Search":
					this.ShowSearchResult();
					Session["Event"]=null;
					break;
				default:
					break;
			}
		}

	}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// unit_choose_main_Init runs only because InitializeComponent attaches it before
			// base.OnInit raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.unit_choose_main_Init);

		}
		#endregion

	/// <summary>
	/// Adds the bound columns in Init on every request so the grid has its structure before
	/// binding.
	/// </summary>
	private void unit_choose_main_Init(object sender, System.EventArgs e)
	{
		string[] szReceiveve={"物料单位","备注"};
		BoundColumn bc;
		DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
		DataGridPro1.bAllowMultiSelection=false;

		for (int i=0;i<=szReceiveve.GetUpperBound(0);i++)
		{
			bc=new BoundColumn(); 
			bc.HeaderText = szReceiveve[i];
			bc.DataField = szReceiveve[i];
			this.DataGridPro1.theDataGrid.Columns.Add(bc);
		}
	}
	}
}
