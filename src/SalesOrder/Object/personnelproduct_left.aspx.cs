/*
 * Lists every distinct year, salesperson and product triple from 销售订单_人员产品 in a single-select
 * grid, and drives the sibling frames frame_top, frame_main and frame_below from that list.
 * Picking a row copies its three key values into hidden text boxes. It then emits client script
 * that reloads the top toolbar with strLeft=Yes and posts the main and below forms with the triple
 * in strLeft. A request with Event=Delete removes the rows matching the posted triple, rebinds the
 * grid and resets the other frames with an empty strLeft. The grid columns are built at Init and
 * must match the aliases used by the select.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	public class personnelproduct_left : System.Web.UI.Page
	{
		/// <summary>
		/// These three boxes carry the year, salesperson and product of the selected row to the
		/// next request, where Delete reads them as its key.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each request builds its own connection from the "BrametraSqlConnectionString" app
		/// setting.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// A missing or empty uid sends the browser to the login page, and the return keeps
				// the rest of the handler from running.
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			if(!IsPostBack)
			{
				// The grid is filled only on the first load; on postbacks it is rebound only when
				// an event below asks for it.
				ShowAll();
			}
			// The selection handler is attached on every request, because event subscriptions do
			// not carry over between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			EventDealWith();
			// The key boxes are cleared only after EventDealWith, so Delete still reads the values
			// posted with this request.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
		}

		private void EventDealWith()
		{
			if (Request.QueryString["Event"]!=null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "Delete":
						{
							// Resetting the form's action to the bare page keeps the Event query
							// string from being posted again on the next submit.
							JSUtil.ExecuteBlock(this,"personnelproduct_left.action=\"personnelproduct_left.aspx\"");
							if( Delete()==true )
							{
								ShowAll();
								// After a delete the toolbar reloads without strLeft=Yes. The main
								// and below frames are posted with an empty strLeft, which makes
								// the main frame clear its fields.
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnelproduct_top.aspx\";");
								JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].personnelproduct_main.action=\"personnelproduct_main.aspx?strLeft={0}\";",""));
								JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnelproduct_main");
								JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].personnelproduct_below.action=\"personnelproduct_below.aspx?strLeft={0}\";",""));
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnelproduct_below");
							}
						}
						break;
			
					case "ShowAll":
						{ 
							JSUtil.ExecuteBlock(this,"personnelproduct_left.action=\"personnelproduct_left.aspx\"");
							ShowAll();
						}
						break;
				}
			}
		}

		private bool Delete()
		{
			SqlCommand DeleteCommand= new SqlCommand();
			DeleteCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			DeleteCommand.CommandText = "delete from 销售订单_人员产品 where  年=@Year and 销售员=@SalesID and 物料编号=@ProductID";
			DeleteCommand.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			DeleteCommand.Parameters.Add(new SqlParameter("@SalesID",SelectSecondData.Text));
			DeleteCommand.Parameters.Add(new SqlParameter("@ProductID",SelectThirdData.Text));
			try
			{
				DeleteCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 310, null,"删除表“销售订单_人员产品”中记录成功！");
			}
			catch(System.Exception e)
			{
				// On failure the exception message is shown in a browser alert, and false tells
				// EventDealWith to leave the grid and the other frames as they are.
				JSUtil.Alert(this,"删除记录出错！"+e.Message);
				// The connection is closed before returning on failure.
				sqlConnection1.Close();
				return false ;
			}
			sqlConnection1.Close();
			return true ;
		}

		private void ShowAll()
		{
			string[] strFieldName =new string [3];
			strFieldName[0]="销售订单_人员产品.年  as   年度";
			strFieldName[1]="销售订单_人员产品.销售员  as 业务员编号";  
			strFieldName[2]="销售订单_人员产品.物料编号  as  产品编号";  
			
			// GetUpperBound(0) is 2, so the loop appends fields 1 and 2 after field 0, giving one
			// select distinct over the three aliased columns. Distinct collapses rows sharing a
			// triple, and the rows are ordered by year, salesperson, then product.
			string strChXH= "select distinct "+strFieldName[0];
			for(int i=1;i<=strFieldName.GetUpperBound(0);i++)
			{
				strChXH=strChXH+","+strFieldName[i];
			}
			strChXH=strChXH+ "  from  销售订单_人员产品 order by 销售订单_人员产品.年,销售订单_人员产品.销售员,销售订单_人员产品.物料编号";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strChXH,"销售订单_人员产品");
			ShowDataGrid(DB.theDataSet.Tables["销售订单_人员产品"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			
			DataGridPro1.DataSource =DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Only the first selected row is read, since multi-selection is turned off at Init. Cells
		/// 0 to 2 follow the column order built there.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] strValue =new string [3];
			// When the selection is cleared, the key boxes are emptied so that a later Delete has
			// no selected key.
			if( DataGridPro1.SelectedItemCount==0 )
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				SelectThirdData.Text="";
				return;
			}
			int iSelected=DataGridPro1.GetFirstSelectedItemIndex();
			
			strValue[0]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[0]);
			strValue[1]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[1]);
			strValue[2]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[2]);
			SelectFirstData.Text=strValue[0].Trim();
			SelectSecondData.Text=strValue[1].Trim();
			SelectThirdData.Text=strValue[2].Trim();
			// strLeft=Yes is the flag the toolbar page checks to enable its edit and delete
			// buttons.
			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location=\"personnelproduct_top.aspx?strLeft=Yes\";");
			
			// The main and below frames get the three cell values joined by ';' and URL-encoded,
			// for example A;B;C, which the main page splits back into three parts. The query
			// string carries the untrimmed cell text.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].personnelproduct_main.action=\"personnelproduct_main.aspx?strLeft="+Server.UrlEncode(strValue[0]+";"+strValue[1]+";"+strValue[2])+"\";" );
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnelproduct_main");			
			
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].personnelproduct_below.action=\"personnelproduct_below.aspx?strLeft="+Server.UrlEncode(strValue[0]+";"+strValue[1]+";"+strValue[2])+"\";") ;
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnelproduct_below");
            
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
			this.Init += new System.EventHandler(this.personnelproduct_left_Init);

		}
		#endregion

		/// <summary>
		/// The three bound columns are built on every request. Each DataField must match an alias
		/// in ShowAll's select, and their order fixes the Cells indexes used by the selection
		/// handler.
		/// </summary>
		private void personnelproduct_left_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			string[] strFieldName =new string [3];
			strFieldName[0]="年度";
			strFieldName[1]="业务员编号";  
			strFieldName[2]="产品编号";  
			

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			for(int i=0;i<=strFieldName.GetUpperBound(0);i++)
			{
				
				BoundColumn boundColumn1=new BoundColumn();  
				boundColumn1.HeaderText=strFieldName[i];
				boundColumn1.DataField=strFieldName[i];
				
				DataGridPro1.theDataGrid.Columns.Add(boundColumn1);
			}
		}
    }
}
