/*
 * Lists shipment headers in a grid frame and keeps the sibling frames in step with the chosen
 * shipment. Init builds three bound columns whose DataField names must equal the column names
 * ShowAll selects. Picking a row stores its shipment number in Session and ViewState, then the
 * page posts the top frame's form and reloads the main and below frames. On each request Page_Load
 * checks Session keys in order (Event_Delete, then strShipmentID, then strRemarkData), acts on the
 * first one present and removes it. sqlConnection1 is opened and closed inside each data method.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;


namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// Summary description for shipment_left.
	/// </summary>
	public class shipment_left : System.Web.UI.Page
	{
		//静态变量定义
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Columns are added in shipment_left_Init and rows come from ShowAll; the selection
		/// handler is attached again on every request in Page_Load.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		//定义绑定方法
		private void ShowAll()
		{
			//需要绑定的字段
			string[] strProjection = {"出货单号","DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期","状态"};
			//定义队列
			DataSet ds = new DataSet();
			//绑定数据
			SqlDataAdapter da = new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();
			da.SelectCommand = cmd;
			cmd.Connection= sqlConnection1;
			sqlConnection1.Open();
			// Joins the projection with commas, giving "select 出货单号,DATENAME(...) AS 单据日期,状态 FROM
			// 销售订单_出货主表" with no WHERE, so every header row is listed.
			cmd.CommandText = "select " + strProjection[0];
			// GetUpperBound(0) is 2 for three items, so i takes 1 and 2 and each later item gets a
			// leading comma.
			for (int i=1;i<=strProjection.GetUpperBound(0);i++)
			{
				cmd.CommandText += "," + strProjection[i];
			}
			cmd.CommandText += " FROM  销售订单_出货主表 " ;
			// The connection was opened first, so Fill leaves it open until the Close below.
			da.Fill(ds);
			DataTable dt = ds.Tables[0];
			sqlConnection1.Close();
			for (int i=0;i<dt.Rows.Count;i++)
			{
				// Trim lets padded codes match; any status other than OP or CL keeps its stored
				// text.
				if (dt.Rows[i]["状态"].ToString().Trim()=="OP")
				{
					dt.Rows[i]["状态"] = "OP.已审核";
				}
				else
				{
					if (dt.Rows[i]["状态"].ToString().Trim()=="CL")
					{
						dt.Rows[i]["状态"] = "CL.已关闭";
					}
				}
			}
			// An empty result clears any earlier dtShow from ViewState, so the code after a
			// delete finds no remaining shipment to select.
			if ((dt!=null)&&(dt.Rows.Count!=0))
			{
				// Kept so the delete path in Page_Load can read the first remaining row after
				// re-listing.
				ViewState.Add("dtShow",dt);
			}
			else
			{
				ViewState.Remove("dtShow");
			}
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Deletes the shipment's lines before its header in one transaction. If either delete
		/// fails, nothing is removed and -1 is returned.
		/// </summary>
		private int DeleteShipment(string strShipmentID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// Closing first keeps Open from throwing if the connection was left open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			cmd.Transaction = tran;
			// The same parameter and transaction serve both deletes, so they commit together at
			// the single Commit.
			cmd.Parameters.Add(new SqlParameter("@ShipmentID", strShipmentID));
			cmd.CommandText = "delete  销售订单_出货子表  where  出货单号=@ShipmentID";
			try
			{
				cmd.ExecuteNonQuery();
                // The log call sits inside the try, so an exception from it also rolls back the
                // line delete.
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 272, null, "出货单记录项删除成功！");
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return -1;
			}
		
			cmd.CommandText = "delete  销售订单_出货主表  where  出货单号=@ShipmentID";
			try
			{
				cmd.ExecuteNonQuery();
				tran.Commit();
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 277, null, "出货单删除成功！");
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + err.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return -1;
			}
			
			sqlConnection1.Close();
			// Callers only test for -1, so 0 means both deletes committed.
			return 0;
		}


		//选择行时执行的方法
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// -1 means the click did not land on a row.
			int iRowIndex = iMouseClickedRowIndex;
			//没有选中任何一行，则直接退出
			if (iRowIndex == -1)
			{
				return;
			}
			//如果有行被选中，则根据行号取数据源的某个字段
			string strInvoiceID = DataGridPro1.theDataGrid.Items[iRowIndex].Cells[0].Text.ToString().Trim();
			//改变viewstated的值
			Session.Add("strSelectMain",strInvoiceID);
			// The main and below frames read the same shipment number.
			Session.Add("strSelectBelow",strInvoiceID);
			Session.Add("EnableButton","yes");
			//保存当前的出货单号，供删除使用
			ViewState.Add("strSelection",strInvoiceID);
			//提交changebutton的页面
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
			//更新与主页面锚定在一起的frame页面
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"shipment_main.aspx\"");
			// Reloads the two sibling frames of the parent document so they show the shipment just
			// picked.
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"shipment_below.aspx\"");
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检测
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Delegate subscriptions are not kept between requests, so the handler is attached on
			// each load.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (!IsPostBack)
			{
				//设置DataGrid的列宽
				DataGridPro1.szColumnsWidth = "70,70,70";
				// Binds only on first load; later requests re-query only in the delete and add
				// branches.
				ShowAll();
			}
			//删行
			if (Session["Event_Delete"]!=null)
			{
				// Removed before acting so the delete runs once for the flag.
				Session.Remove("Event_Delete");
				if (this.ViewState["strSelection"]!=null)
				{
					// strSelection exists only after a row was picked in this page's view state.
					if (DeleteShipment(ViewState["strSelection"].ToString()) != -1)
					{
						this.ViewState.Remove("strSelection");
						ShowAll();
						Session.Add("DelSuccess","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
						if (ViewState["dtShow"]!=null)
						{
							DataTable dt = (DataTable)ViewState["dtShow"];
							if ((dt!=null)&&(dt.Rows.Count!=0))
							{
								//改变viewstated的值
								Session.Add("strSelectMain",dt.Rows[0][0].ToString());
								// Selects the first remaining shipment (column 0 is 出货单号) after a
								// delete.
								Session.Add("strSelectBelow",dt.Rows[0][0].ToString());
								//更新与主页面锚定在一起的frame页面
								JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"shipment_main.aspx\"");
								JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"shipment_below.aspx\"");
							}
						}
					}
				}
			}
				//增行
			else
			{
				// Checked only when no delete was requested on this request.
				if (Session["strShipmentID"]!=null)
				{
				    ShowAll();
					//改变viewstated的值
					Session.Add("strSelectMain",Session["strShipmentID"].ToString());
					Session.Add("strSelectBelow",Session["strShipmentID"].ToString());
					//更新与主页面锚定在一起的frame页面
					JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"shipment_main.aspx\"");
					JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"shipment_below.aspx\"");
				    // Removed after use so the next request does not re-select the same shipment.
				    Session.Remove("strShipmentID");
				}
					//修改备注成功
				else
				{
					if (Session["strRemarkData"]!=null)
					{
						Session.Remove("strRemarkData");
						if (ViewState["strSelection"]!=null)
						{
							// Passes the current selection to the top frame after a remark change;
							// nothing happens without a selection.
							Session.Add("strSelectShipmentID",ViewState["strSelection"].ToString());
							Session.Add("strShipmentIDMain",ViewState["strSelection"].ToString());
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipment_top");
						}
					}
				}
			}

		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent attaches shipment_left_Init before base.OnInit raises Init, so
			// the columns exist before Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.shipment_left_Init);
		}
		#endregion

	

		/// <summary>
		/// Dynamically added columns are not kept between requests, so they are rebuilt on each
		/// Init.
		/// </summary>
		private void shipment_left_Init(object sender, System.EventArgs e)
		{
			//添加数据表的行列
			//定义字符数组
			string[] strInvoice = {"出货单号","单据日期","状态"};
			BoundColumn  BmColumn;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;   //单行选中
			for (int j=0; j <= strInvoice.GetUpperBound(0);j++)
			{
				//实例化绑定型列
				BmColumn = new BoundColumn();
				BmColumn.HeaderText = strInvoice[j];
				// DataField equals the header, so these names must match ShowAll's column names;
				// the first column supplies Cells[0] in the selection handler.
				BmColumn.DataField = strInvoice[j];
				DataGridPro1.theDataGrid.Columns.Add(BmColumn);
			}
		}
	}
}
