/*
 * Shows the addresses of one customer in a single-select grid inside the address chooser and
 * returns a picked address to the opener. ShowAll reads them from the database on first load or on
 * a ShowAll event. ShowSearchResult filters the copy kept in view state on a Search event, without
 * running another query. A double-click writes the row's ID and address to
 * Session["strClientAddressID"], sets window.returnValue to "SubmitForm" and closes the parent
 * window.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// clientaddress_choose_main 的摘要说明。
	/// </summary>
	public class clientaddress_choose_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Loads the addresses of the customer in Session["ClientID"] and then removes that key; the
		/// ID is kept in view state, so a later ShowAll without a new ID reloads the same customer.
		/// The table is kept in view state for later local searches.
		/// </summary>
		private void ShowAll()        
		{
            //处理变量声明
			string[] arrStrTemp;
			string s_ClientID = null;
			//处理过程语句
			System.Data.SqlClient.SqlDataAdapter sda1 = new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand scmd1 = new System.Data.SqlClient.SqlCommand();
			scmd1.Connection = this.sqlConnection1;
			sda1.SelectCommand = scmd1;
			System.Data.DataSet myds = new System.Data.DataSet();
			if(Session["ClientID"] == null)
			{
				if(this.ViewState["ClientID"] == null)
				{
					return;
				}
				s_ClientID = this.ViewState["ClientID"].ToString();
			}
			else
			{
				s_ClientID = Session["ClientID"].ToString();
				Session.Remove("ClientID");
			}
			this.ViewState["ClientID"] = s_ClientID;
			//查询数据库表字段准备
			arrStrTemp = new string[2];
			arrStrTemp[0]="地址编号";
			arrStrTemp[1]="地址";
			// The field list is joined from arrStrTemp, giving select 地址编号,地址 from 基础信息_客户地址 where
			// 客户编号=@ClientID, with the customer ID passed as a parameter.
			scmd1.CommandText = "select "+arrStrTemp[0];
			for(int i=1;i<=arrStrTemp.GetUpperBound(0);i++)
			{
				scmd1.CommandText = scmd1.CommandText + "," + arrStrTemp[i];
			}
			scmd1.CommandText = scmd1.CommandText + " from   基础信息_客户地址  where  客户编号=@ClientID";
			scmd1.Parameters.Add("@ClientID", System.Data.SqlDbType.NVarChar).Value = s_ClientID;
			// Closing first keeps Open from failing on a connection that is already open.
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			sda1.Fill(myds);
			System.Data.DataTable myDataTable1 = myds.Tables[0];
			this.sqlConnection1.Close();
			DataGridPro1.DataSource = myDataTable1;
			DataGridPro1.DataBind();
			this.ViewState.Add("tblShowBom",myDataTable1);
		}

		/// <summary>
		/// 选择客户资料双击事件
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="iMouseDblClickedRowIndex"></param>
		/// <param name="iMouseDblClickedColumnIndex"></param>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int i = iMouseDblClickedRowIndex;
			// Joins the trimmed cells with " .", so cells A and B give "A .B".
			string tmpStr = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim().ToString() + " ." + ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.Trim().ToString();;
			Session.Add("strClientAddressID",tmpStr);
			string sbBuffer="";
			sbBuffer+="window.returnValue='SubmitForm';\n";
			sbBuffer+="window.parent.close()";
			JSUtil.ExecuteStartup(this,sbBuffer);
		}

		private void ShowSearchResult()
		{
			if (this.ViewState["tblShowBom"] == null)
			{
				return;
			}
			else
			{
				// Filtering works on a copy, so the table in view state keeps all rows for the
				// next search.
				System.Data.DataTable tblBom = ((System.Data.DataTable)this.ViewState["tblShowBom"]).Copy();				
				string strSearch = null;
				bool blnKeepRow = false;
				if (Session["EventArg"] != null)
				{
					strSearch = Session["EventArg"].ToString();
				}
				for(int i = 0;i < tblBom.Rows.Count;i ++)
				{
					blnKeepRow = false;
					for(int j =0;j < tblBom.Columns.Count;j ++)
					{
						// A row stays if the text of any of its columns contains the search
						// string.
						if(tblBom.Rows[i][j].ToString().IndexOf(strSearch) != -1)
						{
							blnKeepRow = true;
							break;
						}
					}
					if(!blnKeepRow)
					{
						tblBom.Rows.RemoveAt(i);
						// Stepping back after RemoveAt keeps the next row from being skipped. With
						// rows r0, r1 and r2, removing r0 sets i back to -1, and the loop then
						// checks r1, which is now at index 0.
						i --;
					}
				}
				DataGridPro1.DataSource = tblBom;
				DataGridPro1.DataBind();
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() =="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The double-click handler is attached on every request, since event wiring is not
			// kept across postbacks.
			this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!this.IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,300";
				ShowAll();
			}
			// Session["Event"] is cleared only after ShowAll or Search; any other value returns
			// early and stays set.
			if (Session["Event"] != null) 
			{
				switch (Session["Event"].ToString()) 
				{
					case "ShowAll":
						ShowAll();
						break;
					case "Search":
						ShowSearchResult();
						break;
					default:
						return ;
				}
				Session["Event"] = null;	
				return ; 
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的.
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
			this.ID = "clientaddress_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// The DataField names of the bound columns must match the field names selected in ShowAll.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] names = new string[2];
			names[0] = "地址编号";
			names[1] = "地址";			
			this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			for(int i = 0;i <= names.GetUpperBound(0);i ++)
			{
				System.Web.UI.WebControls.BoundColumn TmpBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				TmpBoundColumn.HeaderText = names[i];
				TmpBoundColumn.DataField = names[i];
				this.DataGridPro1.theDataGrid.Columns.Add(TmpBoundColumn);				
			}
		}
	}
}
