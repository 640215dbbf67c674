/*
 * Drives the toolbar frame of a shipment remark editor. It looks up the selected shipment's
 * client, checks whether remark rows already exist, and switches among four toolbars, one visible
 * at a time, through VisibleToolbar. It works with sibling frames only through Session keys, plus
 * a form submit or location change aimed at shipment_remarkdata_main or shipment_remarkdata_below.
 * Page_Load reacts when flags such as SaveSuccess, EnableToolbar or strGroupItem are present, and
 * removes most of them once read. Toolbar1 serves a shipment with no remarks yet, Toolbar2
 * existing remark rows, and Toolbar3 and Toolbar4 adding or editing a single row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// shipment_remarkdata_top 的摘要说明。
	/// </summary>
	public class shipment_remarkdata_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtGroupCode;
		protected System.Web.UI.WebControls.TextBox txtClientName;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;
		protected System.Web.UI.WebControls.TextBox txtShipmentID;

		//变量定义
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Joins the shipment header to the client master on client number and copies the first
		/// row's client number and short name into the text boxes. When no row matches, both boxes
		/// keep whatever they held before.
		/// </summary>
		private void GetDataByShipmentID(string strShipmentID)
		{
			SqlDataReader myReader;
			SqlCommand mySqlCommand = new SqlCommand(); 
			mySqlCommand.Connection = sqlConnection1;

            // sqlConnection1 is one field shared by every query on the page. Closing an already
            // closed connection is harmless, and closing first keeps Open from throwing if an
            // earlier call left it open.
            sqlConnection1.Close();
            sqlConnection1.Open();
			mySqlCommand.CommandText ="  SELECT  A.客户编号, B.客户简称    FROM   销售订单_出货主表 A  INNER JOIN   基础信息_客户档案  B  ON  A.客户编号 = B.客户编号  where  出货单号=@ShipmentID";
			mySqlCommand.Parameters.Add(new SqlParameter("@ShipmentID",strShipmentID));
			myReader= mySqlCommand.ExecuteReader();
			if(myReader.Read())
			{
				this.txtClientID.Text = myReader[0].ToString().Trim();
				this.txtClientName.Text = myReader[1].ToString().Trim();
			}
			myReader.Close();
            sqlConnection1.Close();

		}

		/// <summary>
		/// Builds the key used in the remark table by right-padding the shipment ID with spaces to
		/// 9 characters and appending 000. For example "S123" becomes "S123", five spaces and
		/// "000", 12 characters in all, while "ABCDEFGHIJ" is not padded and becomes
		/// "ABCDEFGHIJ000".
		/// </summary>
		private string GetBillID(string strShipmentID)
		{
			string strBillID=strShipmentID;
			for(int i=strBillID.Length;i<9;i++)
			{
				strBillID +=" ";
			}
			strBillID +="000";
			return strBillID;
		}

		/// <summary>
		/// Returns true only when the remark table has a row of kind SHP for the padded key and
		/// that first row's line number is not empty. A null line number turns into an empty string
		/// through ToString, so it counts as no remark.
		/// </summary>
		private bool InspectRemarkByShipmentID(string strShipmentID)
		{
			bool bExit = false;

			string strRemarkShipmentID = GetBillID(strShipmentID);

			SqlDataReader myReader;
			SqlCommand mySqlCommand = new SqlCommand(); 
			mySqlCommand.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
			mySqlCommand.CommandText ="select   行号  from   基础信息_单据备注   where  单据种类='SHP'  and   单据号=@BillID ";
			mySqlCommand.Parameters.Add(new SqlParameter("@BillID",strRemarkShipmentID));
			myReader= mySqlCommand.ExecuteReader();
			if(myReader.Read() && myReader[0].ToString()!="")
			{
				bExit= true;
			}
			myReader.Close();
            sqlConnection1.Close();

			return bExit;
		}

		/// <summary>
		/// Sets all four toolbars in one call; every call in this class passes exactly one true, so
		/// one toolbar is shown at a time.
		/// </summary>
		private void VisibleToolbar(bool bTb1,bool bTb2,bool bTb3,bool bTb4)
		{
			Toolbar1.Visible=bTb1;
			Toolbar2.Visible=bTb2;
			Toolbar3.Visible=bTb3;
			Toolbar4.Visible=bTb4;
		}

		/// <summary>
		/// Runs on every request, including the resubmits triggered from other frames, and acts on
		/// whichever Session or query-string signals are present.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//是否已登录
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +  "/PleaseLogin.aspx"); 
				Response.End();	
			}

			if (!IsPostBack)
			{
				txtGroupCode.Attributes.Add("Ondblclick","dblClick()");
			}

			//删除某行
			if(Request.QueryString["Event"]!=null)
			{
				// The delete confirmation reloads this page with Event in the query string. The
				// flag is stored, and the form action is reset to the bare page URL so later
				// postbacks do not carry the query string again.
				Session.Add("Event_Delete",Request.QueryString["Event"]);
				JSUtil.ExecuteStartup(this,"shipment_remarkdata_top.action=\"shipment_remarkdata_top.aspx\"");
			}

			//delete
			if(Session["Event_Delete"]!=null)
			{
				// Because the block above has just added Event_Delete, a confirmed delete becomes
				// strDeleteRow and is handed to the below frame in the same request.
				Session.Remove("Event_Delete");
				Session.Add("strDeleteRow","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}

			//5按出货单查询
			if(Session["strSelectShipmentID"]!=null)
			{
				string strShipmentID=Session["strSelectShipmentID"].ToString();
				// The shipment ID moves from Session into ViewState, so it survives later
				// postbacks of this page while the Session copy is consumed only once.
				ViewState.Add("strSelectShipmentID",Session["strSelectShipmentID"].ToString());
				Session.Remove("strSelectShipmentID");
				//根据选择的出货单号取出出货单信息
				this.txtShipmentID.Text = ViewState["strSelectShipmentID"].ToString();
				GetDataByShipmentID(ViewState["strSelectShipmentID"].ToString());

				// Existing remarks show the row toolbar with row edit and delete off, lock the
				// group code, and publish the unpadded shipment ID as strRemarkShipmentID.
				if(InspectRemarkByShipmentID(ViewState["strSelectShipmentID"].ToString()))
				{
					VisibleToolbar(false,true,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",false);
					//归类码只读
					txtGroupCode.Enabled=false;
					txtGroupCode.BackColor =System.Drawing.Color.Silver;
				
					Session.Add("strRemarkShipmentID",ViewState["strSelectShipmentID"].ToString());

				}
				else
				{
					// No remarks yet: add mode is marked in ViewState, Toolbar1 is shown without
					// Delete, and frame_main is reloaded with shipment_remarkdata_main.aspx.
					ViewState.Add("strAdd","yes");
					VisibleToolbar(true,false,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
					
					JSUtil.ExecuteStartup(this,"window.parent.document.frames[\"frame_main\"].location=\"shipment_remarkdata_main.aspx\"");
				}
				 
			}
			else
			{
				//保存成功
				if(Session["SaveSuccess"]!=null)
				{
					// A save flag returns the page to Toolbar2 with row buttons disabled; the
					// return skips every later check.
					Session.Remove("SaveSuccess");
					VisibleToolbar(false,true,false,false);
					UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",false);
					UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false);
					return;
				}

				if(Session["EnableToolbar"]!=null)
				{
					if(Session["EnableToolbar"].ToString()=="true")
					{
						// EnableExitEditRow, set when row editing is cancelled, makes this page
						// ignore one enabling signal and then clears itself, so the buttons stay
						// disabled after the cancel.
						if(ViewState["EnableExitEditRow"]!=null)
							ViewState.Remove("EnableExitEditRow");
						else
						{
							UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",true);
							UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",true);
							UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
						}
					}
					else if(Session["EnableToolbar"].ToString()=="false")
					{
						UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",false);
						UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
					}
					Session.Remove("EnableToolbar");
					return;
				}

				//查询单货号方式
				if(Session["strGroupItem"]!=null)
				{
					// The chosen group code is shown here and the main frame's form is submitted
					// so it can use it.
					this.txtGroupCode.Text =Session["strGroupItem"].ToString();
					JSUtil.SubmitForm(this,"top.frames[\"frame_main\"].shipment_remarkdata_main");
				}
			}
		}

		#region Web Form Designer generated code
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar4.ButtonClick += new System.EventHandler(this.Toolbar4_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which must equal "ToolbarButton - "
			// followed by the button ID; each handler tests every ID in turn.
			if (sender.ToString()=="ToolbarButton - btnExit" )
			{
				JSUtil.CloseParent(this);
			}

			//6增加
			if (sender.ToString()=="ToolbarButton - btnAdd" )
			{
				 txtGroupCode.Enabled=false;
				 //Event为strAdd,点击增加
				 Session.Add("Event","strAdd");
				 // The command travels in Session["Event"], and submitting the form in frame_main
				 // lets that page act on it.
				 JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_main");
			}

			//8删除
			if (sender.ToString()=="ToolbarButton - btnDelete" )
			{
				Session.Add("Event","strDelete");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_main");
			}

			//9保存
			if (sender.ToString()=="ToolbarButton - btnSave" )
			{
				Session.Add("Event","strSave");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_main");

			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			//退出编辑（下表）
			if (sender.ToString()=="ToolbarButton - btnExitEdit" )
			{
				JSUtil.CloseParent(this);
			}

			//新增行（下表）
			if (sender.ToString()=="ToolbarButton - btnAddRowEdit" )
			{

				// Toolbar3 stays shown while the new row is entered; its cancel and save buttons
				// lead back.
				VisibleToolbar(false,false,true,false);
				Session.Add("Event","strAddRowEdit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}

			//编辑
			if (sender.ToString()=="ToolbarButton - btnEditRow" )
			{
				VisibleToolbar(false,false,false,true);
				Session.Add("Event","strEditRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}

			//删除
			if (sender.ToString()=="ToolbarButton - btnDeleteEdit" )
			{
				// The confirmation target reloads this page with Event=DeleteRow, which Page_Load
				// turns into strDeleteRow for the below frame.
				JSUtil.Confirm(this,"您确定要删除此记录项吗?","parent.frames[\"frame_top\"].shipment_remarkdata_top","shipment_remarkdata_top.aspx?Event=DeleteRow");
			}
		}

		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			//放弃（x下表）
			if (sender.ToString()=="ToolbarButton - btnExitAddRow" )
			{
				// Cancelling a new row returns to Toolbar2 with row buttons off until a row is
				// chosen again.
				VisibleToolbar(false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false);

				Session.Add("Event","ShowByExitAddRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}
			
			//保存（x下表）
			if (sender.ToString()=="ToolbarButton - btnSaveAddRow" )
			{
				// Toolbar3 stays visible here; Page_Load switches back to Toolbar2 only when
				// SaveSuccess arrives.
				Session.Add("strSaveAddRow","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}
		}

		private void Toolbar4_ButtonClick(object sender, System.EventArgs e)
		{
			//放弃(编辑 x下表)
			if (sender.ToString()=="ToolbarButton - btnExitEditRow" )
			{
				VisibleToolbar(false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false);

				// Set before the below frame is resubmitted, so the next EnableToolbar "true"
				// signal is skipped once.
				ViewState.Add("EnableExitEditRow","yes");

				Session.Add("Event","ShowByExitEditRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}
			
			//保存（编辑 x下表）
			if (sender.ToString()=="ToolbarButton - btnSaveEditRow" )
			{
				Session.Add("strSaveEditRow","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_remarkdata_below");
			}

		}
	}
}
