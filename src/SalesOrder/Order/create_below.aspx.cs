/*
 * Code-behind for the lower frame of the order entry screen. Other frames and dialogs signal it
 * through one-shot Session keys. Page_Load copies the values it needs into ViewState and removes
 * each key, so every signal is handled only once. After a successful save or delete it submits the
 * top frame's form. Hidden form fields set to "true" ask it to open selection dialogs, and it
 * resets them through startup script. create_below_Init builds the grid columns before Load runs,
 * each bound by name to a column that ShowAll produces.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI;




namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// create_below 的摘要说明。
	/// </summary>
	public partial class create_below : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by every database helper, each of which opens and closes it per call. The
		/// connection string comes from appSettings.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled by InsProductByBomID with the product series of a matrix material.
		/// </summary>
		protected string strProduct=null;
		/// <summary>
		/// Reset to 0 before AddRow in the save-new-row path. Only a -1 left afterwards stops
		/// SaveAddRow from running.
		/// </summary>
		protected int iFlag=0;
		protected string strFields=null;
		protected string strValues=null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Redirect
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// Column widths are set only on the first load.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,272);
			}
			// Event handler subscriptions do not survive a postback, so both handlers are attached
			// again on every request.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);			
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			// A newly selected order is moved from Session into ViewState and displayed. The early
			// return means no other signal is handled in the same request.
			if(Session["strSelectBelow"]!=null)
			{
				this.ViewState.Add("strSelectBelow",Session["strSelectBelow"].ToString());
				Session.Remove("strSelectBelow");
				ShowAll();
				return;
			}
			
			//如果发出代开bom对话框的请求
			if(Request.Form["hiddenBomID"]!=null && Request.Form["hiddenBomID"].ToString().Trim()=="true")
			{
				// Resets the client-side flag so the next postback does not open the dialog again.
				JSUtil.ExecuteStartup(this,"document.all.hiddenBomID.value=\"false\";");

				if(Request.Form["text1"]!=null)
				{
					// The selected stock type is passed to the dialog through
					// Session["strInsDepot"]: "S--库存" gives "S" and "N--非库存" gives "N".
					if(Request.Form["text1"].ToString().Trim()=="S--库存")
					{
						Session.Add("strInsDepot","S");
					}
					else if(Request.Form["text1"].ToString().Trim()=="N--非库存")
					{
						Session.Add("strInsDepot","N");
					}

					JSUtil.OpenDialog(this,"public_dialog.aspx",480,350,"parent.frames[\"frame_below\"].create_below");

				}

			}


			//如果发出代开物料对话框的请求
			if(Request.Form["hiddenProduct"]!=null && Request.Form["hiddenProduct"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenProduct.value=\"false\";");

				if(this.ViewState["BomID"]!=null)
				{
					// The item dialog opens only for a matrix material. This call also sets
					// strProduct, which is read right after it.
					if(InsProductByBomID(this.ViewState["BomID"].ToString()))
					{
						if(strProduct!=null)
						{
							Session.Add("strProduct",strProduct);
						}
						JSUtil.OpenDialog(this,"chooseitem.dialog.aspx",480,350,"parent.frames[\"frame_below\"].create_below");
					}
					else
						JSUtil.Alert(this,"此物料不是矩阵的！");


				}

			}

			//调出选择客户产品的对话框（当物料编号为矩阵的时候）
			if(Request.Form["hiddenClientBomID"]!=null && Request.Form["hiddenClientBomID"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenClientBomID.value=\"false\";");

				if(Request.Form["text2"]==null || Request.Form["text2"].ToString().Trim()=="")
					JSUtil.Alert(this,"请先输入物料编号！");
				else
				{
					if(InspectBomID(Request.Form["text2"].ToString().Trim()) && this.ViewState["strClientID"]!=null)
					{
						// Builds a filter on customer and material ID for clientbom_choose.aspx,
						// doubling any single quotes in both values.
						string strSelectTerm=" 客户编号= '"+this.ViewState["strClientID"].ToString().Replace("'","''")+"' and  物料编号= '"+Request.Form["text2"].ToString().Trim().Replace("'","''")+"'";
						
						Session.Add("strSelectTerm",strSelectTerm);
						JSUtil.OpenDialog(this,"clientbom_choose.aspx",480,350,"parent.frames[\"frame_below\"].create_below");
						
					}
				}

			}



			if(Session["EditRow"]!=null)//弹出修改订单对话框
			{
				Session.Remove("EditRow");

				if(this.ViewState["strSelectBelow"]!=null)
				{
				
					// Loads the customer ID from the order header before EditRow runs. If the
					// order is not found, any earlier strClientID value is kept.
					string strCientID=GetClientIDBySaleOrderID(this.ViewState["strSelectBelow"].ToString().Trim());
					
					if(strCientID!=null)
					{
						this.ViewState.Add("strClientID",strCientID);
					}

					EditRow();
				}

				return;
			}



			if(Session["AddRowByEdit"]!=null)//弹出新增对话框
			{
				Session.Remove("AddRowByEdit");

				this.ViewState.Add("AddRowByEdit","yes");
				
				if(Session["fCess"]!=null)
				{
					// The cast needs Session["fCess"] to hold a boxed float; a value of any other
					// type throws InvalidCastException. The same applies to fAgio.
					this.ViewState.Add("fCess",(float)Session["fCess"]);
					Session.Remove("fCess");
				}
				if(Session["fAgio"]!=null)
				{
					this.ViewState.Add("fAgio",(float)Session["fAgio"]);
					Session.Remove("fAgio");
				}
				if(Session["strStockID"]!=null)
				{
					this.ViewState.Add("strStockID",Session["strStockID"].ToString());
					Session.Remove("strStockID");
				}
				if(Session["strClientID"]!=null)
				{
					this.ViewState.Add("strClientID",Session["strClientID"].ToString());
					Session.Remove("strClientID");
				}
				if(Session["UpperLimit"]!=null)
				{
					this.ViewState.Add("UpperLimit",Session["UpperLimit"].ToString());
					Session.Remove("UpperLimit");
				}
				if(Session["LowerLimit"]!=null)
				{
					this.ViewState.Add("LowerLimit",Session["LowerLimit"].ToString());
					Session.Remove("LowerLimit");
				}
				
				AddRow();
				
				return;
			}


			if(Session["Event"]!=null)//检查事件
			{
				// Session["Event"] names the action requested by the frame or dialog, and each
				// branch handles one of those actions.
				if(Session["Event"].ToString()=="ShowAllByExit")
				{
					this.ViewState.Remove("iSelection");
					this.ViewState.Remove("BomID");
					ShowAll();
				}
				else if (Session["Event"].ToString()=="ShowAllByExitAddRow")
				{
					this.ViewState.Remove("AddRowByEdit");
					ShowAll();
				}
				else if(Session["Event"].ToString()=="strSaveEditRow")
				{
					//保留修改的记录
					if(this.ViewState["strSelectBelow"]!=null)
					{
						if(SaveEditRow()!=-1)
						{
							ShowAll();
							// The header total is recomputed from the saved lines after the edited
							// row is written.
							UpdateTotPrice(this.ViewState["strSelectBelow"].ToString());
							this.ViewState.Remove("iSelection");
							this.ViewState.Remove("BomID");
							Session.Add("SaveEditRowSuccess","yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
				
					}
				}

				else if(Session["Event"].ToString()=="strSaveAddRow")
				{
					//保存添加的新记录
					
					//初始化flag
					iFlag=0;
					// The SaveRecord flag stays set until the save succeeds.
					this.ViewState.Add("SaveRecord","yes");
					
					AddRow();
					if(iFlag!=-1)
					{
						if(SaveAddRow()!=-1)
						{
							AddRowLog();
							ShowAll();
							this.ViewState.Remove("AddRowByEdit");
							this.ViewState.Remove("SaveRecord");
							Session.Add("SaveAddRowSuccess","yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
				
					}
				}
				// The event is cleared on every path, including a failed save, so it is never
				// handled twice.
				Session.Remove("Event");	
				return;
			}


			if(Session["DeleteEdit"]!=null)//删除记录对话框事件
			{
				Session.Remove("DeleteEdit");
				DataTable dtOrder=(DataTable)this.ViewState["dtOrder"];

				// At least one line must remain. Deleting a line renumbers the remaining lines and
				// reloads the grid.
				if(dtOrder.Rows.Count>1)
				{
					if(this.ViewState["strDataGridSelection"]!=null)
					{
						if(DeleteRecord(this.ViewState["strDataGridSelection"].ToString())!=-1)
						{
							UpdateSaleOrderRowID();
							ShowAll();
							this.ViewState.Remove("strDataGridSelection");
							Session.Add("EnableDelEdit","yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
					}
				}
				else//至少保留一条主表记录,否则不允许删除
				{
					JSUtil.Alert(this,"销售订单的记录项不允许清空！");
					if(this.ViewState["strDataGridSelection"]!=null)
					{
						this.ViewState.Remove("strDataGridSelection"); 
					}
					Session.Add("EnableDelEdit","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
				}

				return;
			}




			// A tax rate chosen by another frame is kept in ViewState, together with a marker that
			// it was chosen.
			if(Session["fCess"]!=null)
			{
				float fTaxRatio=(float)Session["fCess"];
				this.ViewState.Add("fCess",fTaxRatio);    //放入其作用域
				this.ViewState.Add("strChooseCess","yes");
				Session.Remove("fCess");
			}

			// Runs on ordinary postbacks that no signal above has already handled. Update is
			// called only while the add-row form is open.
			UpdateByEdit();//更新预览记录栏
			if(this.ViewState["AddRowByEdit"]!=null)
			{
				Update();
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
			this.Init += new System.EventHandler(this.create_below_Init);

		}
		#endregion

		/// <summary>
		/// The 23 header texts double as DataField names, so each must match a column of the table
		/// built in ShowAll, including the added 定价 column.
		/// </summary>
		private void create_below_Init(object sender, System.EventArgs e)
		{
			//创建DataGridPro1
			string[] strHeaders={"行号","库存","物料编号","客户物料编号","物料名称",
									"物料规格","预出仓库","单位","定价","折扣率",
									"数量","不含税单价","不含税金额","税率","产品配制","原因码",
									"含税单价","税额","价税合计", "预完工日","预出货日","状态","备注"};
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection=false;
			
			for(int i=0;i<=strHeaders.GetUpperBound(0);i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeaders[i];
				bc.DataField=strHeaders[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
				
			}
		}
	}



	
}
