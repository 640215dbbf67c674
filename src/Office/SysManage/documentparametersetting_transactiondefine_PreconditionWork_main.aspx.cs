/*
 * Shows a list of work items (number and name) in a grid, narrows it by a search or filter that
 * the top frame requests through the session, and records the user's selection for that frame.
 * Page_Load sends users without Session["uid"] to the login page, wires the grid events, lists all
 * rows on the first request, then runs the action named by Session["Event"] and clears it.
 * Selecting rows stores their numbers in Session["thingNumber"] and resubmits the top frame so its
 * confirm button follows the selection. A double-click stores one number and closes the window
 * with a result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Security.Cryptography;
using brametra.CustomControl;
using System.Configuration; 

namespace brametra.Office.SysManage
{
	/// <summary>
	/// Summary description for documentparametersetting_transactiondefine_PreconditionWork_main.
	/// </summary>
	public class documentparametersetting_transactiondefine_PreconditionWork_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection is shared by the three Show methods; each opens it, binds one reader and
		/// closes it again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// The header names double as DataField names, so they must equal the SQL column aliases.
		/// </summary>
		protected string[] strs;
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// Binding reads the forward-only reader to its end, so callers may close it only after
			// this returns.
			this.DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored numbers are dropped and the top frame resubmits,
			// so its confirm button goes disabled.
			if(this.DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("thingNumber");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].documentparametersetting_transactiondefine_PreconditionWork_top");
				return;

			}
			// Example: with 3 rows selected the array has length 3, GetUpperBound gives 2, and the
			// loop calls GetNextSelectedItemIndex twice after the first call.
			string[] str=new string[this.DataGridPro1.SelectedItemCount];
			int i,j,k;
			// The number column is found by its header text, so the values come from it wherever
			// it sits in the grid.
			k=UIUtil.GetIndex(this.DataGridPro1.theDataGrid.Columns,"编号");

			// GetFirstSelectedItemIndex must come before the GetNextSelectedItemIndex calls, which
			// step on from it.
			i=this.DataGridPro1.GetFirstSelectedItemIndex();
			str[0]=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[i].Cells[k]);
			
			for(j=1;j<=str.GetUpperBound(0);j++)
			{
				i=this.DataGridPro1.GetNextSelectedItemIndex();
				str[j]=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[i].Cells[k]);
				
			}
			
			// The top page only checks that this entry is present, not how many numbers it holds.
			Session.Add("thingNumber",str);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].documentparametersetting_transactiondefine_PreconditionWork_top");
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Only element 0 is filled, and it comes from the first cell's Text rather than
			// through GetCellValue.
			string[] str=new string[this.DataGridPro1.SelectedItemCount];
			int i;
			i=this.DataGridPro1.GetFirstSelectedItemIndex();
			str[0]=this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
			
			Session.Add("thingNumber",str);

			// Sets the same return value as the top frame's confirm button before closing.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");

			JSUtil.CloseWindow(this);
		}
	

		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand objComm = new System.Data.SqlClient.SqlCommand();
			
			objComm.Connection = this.sqlConnection1;
            // The aliases 编号 and 工作名称 match the bound columns added in Init.
            objComm.CommandText = "select 办理工作编号 as 编号,办理工作名称 as 工作名称 from 协同办公_办理工作";
			
			this.sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dreader =objComm.ExecuteReader();
			
			ShowDataGrid(dreader);
			
			dreader.Close();               
			
			this.sqlConnection1.Close();
		}
		
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand objComm = new System.Data.SqlClient.SqlCommand();
			
			objComm.Connection = this.sqlConnection1;
            // A row matches when the text appears anywhere in either the number or the name; the
            // text is wrapped in % on the server side.
            objComm.CommandText = "select 办理工作编号 as 编号,办理工作名称 as 工作名称 from 协同办公_办理工作 Where (办理工作编号 like '%' + @EventArg + '%'";
            objComm.CommandText += " or  办理工作名称 like '%' + @EventArg + '%')";
            // Session["EventArg"] must be set here, or ToString on null throws.
            objComm.Parameters.Add("@EventArg", System.Data.SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
	
			this.sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dreader =objComm.ExecuteReader();
			
			ShowDataGrid(dreader);
			
			dreader.Close();               
			
			this.sqlConnection1.Close();
		}

		
		private void ShowFilterResult()
		{
			System.Data.SqlClient.SqlCommand objComm = new System.Data.SqlClient.SqlCommand();
			
			objComm.Connection = this.sqlConnection1;
            objComm.CommandText = "select  办理工作编号 as 编号,办理工作名称 as 工作名称 from 协同办公_办理工作 ";   
            // The filter text from Session["EventArg"] goes through DBUtil.ParameterizeFilter with
            // this command and is put in parentheses after where.
            objComm.CommandText = objComm.CommandText + " where  " + "(" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),objComm)+")";

	
			this.sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dreader =objComm.ExecuteReader();
			
			ShowDataGrid(dreader);
			
			dreader.Close();               
			
			this.sqlConnection1.Close();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
                // Response.End stops the request, so nothing below runs for users who are not
                // logged in.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
				return;
			}
			
			// Handlers are attached on every request, since they are not kept between postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);


			if (!this.IsPostBack) 
			{
				ShowAll();
			}

			// Put user code to initialize the page here
			if (Session["Event"] != null)
			{
				
				// Each event is cleared after it runs, so a later reload does not repeat it;
				// unknown values stay in the session.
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.documentparametersetting_transactiondefine_PreconditionWork_main_Init);


		}
		#endregion

		private void documentparametersetting_transactiondefine_PreconditionWork_main_Init(object sender, System.EventArgs e)
		{
			// Init runs before Load and the grid events, so only a selection change handled in
			// this request stores numbers again.
			Session.Remove("thingNumber");

			this.DataGridPro1.szColumnsWidth="40,200";

			if (!this.Page.IsPostBack)
			{
				this.DataGridPro1.Align =DataGridPro.GridAlign.Full;
			}

			strs=new string[2];

			strs[0]="编号";

			strs[1]="工作名称";



			// The columns are added in Init, before the grid takes part in loading the page.
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc=new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText=strs[i];
				bc.DataField=strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);

			}
		}
	}
}
