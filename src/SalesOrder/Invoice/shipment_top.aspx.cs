/*
 * Controls the shipment editor's toolbar frame, which shows one of five toolbars: Toolbar1 for
 * browsing, Toolbar2 while a new shipment is added, Toolbar3 while one is edited, and Toolbar4 and
 * Toolbar5 while a detail row is edited or added. Button handlers record a command in Session,
 * either Session["Event"] or a yes flag, then submit or reload the forms in frame_main,
 * frame_below or frame_left. When this page loads again, Page_Load reads, removes and acts on the
 * first flag present, such as SaveSucceed, strSelectRow or EnableButton. Some states also resize
 * the frameset columns through startup scripts.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// shipment_top 的摘要说明。
	/// </summary>
	public class shipment_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar5;

		/// <summary>
		/// Every call in this class passes exactly one true, so only one toolbar is visible at a
		/// time.
		/// </summary>
		private void VisibleToolbar(bool bTb1,bool bTb2,bool bTb3,bool bTb4,bool bTb5)
		{
			Toolbar1.Visible=bTb1;
			Toolbar2.Visible=bTb2;
			Toolbar3.Visible=bTb3;
			Toolbar4.Visible=bTb4;
			Toolbar5.Visible=bTb5;
		}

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
				// On first load the toolbar is adjusted for the current uid with the code "277".
				// Only Toolbar1 is left showing, with Edit, Delete and RemarkData disabled until
				// EnableButton arrives.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"277");
				VisibleToolbar(true,false,false,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",false);

			}

			//从索引条过来
			if(Request.QueryString["Event"]!=null)
			{
				// Confirm dialogs reload this page with Event in the query string. Copying it into
				// Session["Event"] lets the block below handle it in this same request, and the
				// form action is reset to the bare URL.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteStartup(this,"shipment_top.action=\"shipment_top.aspx\"");
			}

			//事件响应处理
			if(Session["Event"]!=null)
			{
				//删除
				if(Session["Event"].ToString()=="Delete")
				{
					// Deleting a whole shipment is carried out by the left frame's form.
					Session.Add("Event_Delete","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].shipment_left");
				}

				//删除row
				if(Session["Event"].ToString()=="DeleteEdit")
				{
					Session.Add("DeleteEdit","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
				}

				// Session["Event"] is removed whatever its value, including commands the handlers
				// below leave for other frames. Those frames must therefore read it before this
				// page loads again.
				Session.Remove("Event");

			}
			else
			{
				//出货单返回
				if(Session["strSelectShipmentID"]!=null)
				{
					// strSelectShipmentID is not removed here; shipment_remarkdata_top removes it
					// after reading it. The remark dialog opens at 580 by 450.
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",false);

					JSUtil.OpenDialog(this,"shipment_remarkdata.aspx",580 ,450,"top.frames[\"frame_top\"].shipment_top");
				}
				else
				{
					//保存成功
					if(Session["SaveSucceed"]!=null)
					{
						// After a shipment is saved, the left column is restored to 19% and the
						// list in frame_left is refreshed.
						Session.Remove("SaveSucceed");
						JSUtil.ExecuteStartup(this," parent.orderadd.cols=\"19%,81%\";");
						VisibleToolbar(true,false,false,false,false);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].shipment_left");
						return;
					}

					//修改明细保存
					if(Session["SaveEditRowSuccess"]!=null)
					{
						// Row saves switch from Toolbar4 or Toolbar5 back to Toolbar3; the save
						// buttons keep their own toolbar visible until this flag arrives.
						Session.Remove("SaveEditRowSuccess");
						VisibleToolbar(false,false,true,false,false);
						return;
					}

					//新增明细保存
					if(Session["SaveAddRowSuccess"]!=null)
					{
						Session.Remove("SaveAddRowSuccess");
						VisibleToolbar(false,false,true,false,false);
						return;
					}

					//不允许修改删除
					if(Session["EnableDelEdit"]!=null)
					{
						// EnableDelEdit disables the row buttons; a later strSelectRow enables
						// them again.
						Session.Remove("EnableDelEdit");
						UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",false);
						UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",false);
						return;
					}

					//删除报价单成功
					if(Session["DelSuccess"]!=null)
					{
						Session.Remove("DelSuccess");
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",false);
						return;
					}

					//选中row
					if(Session["strSelectRow"]!=null)
					{
						// Because each flag block returns, only the first flag present in this
						// order is handled per load.
						Session.Remove("strSelectRow");
						UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",true);
						UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",true);
						return;
					}

					//编辑明细保存成功
					if(Session["SaveSuccessByEdit"]!=null)
					{
						Session.Remove("SaveSuccessByEdit");
						VisibleToolbar(true,false,false,false,false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",false);
						return;
					}

					// EnableButton is checked last and has no return; it brings back Toolbar1 with
					// its shipment buttons enabled.
					if(Session["EnableButton"]!=null)
					{
						VisibleToolbar(true,false,false,false,false);
						Session.Remove("EnableButton");
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",true);
					}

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
			this.Toolbar5.ButtonClick += new System.EventHandler(this.Toolbar5_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are identified by sender.ToString(), which must equal "ToolbarButton - " plus
		/// the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if (sender.ToString()=="ToolbarButton - btnExit" )
			{
				JSUtil.CloseParent(this);
			}

			//新增
			if (sender.ToString()=="ToolbarButton - btnAdd" )
			{
				//事件响应处理
				Session.Add("Event","Add");

				// Entering add mode shows Toolbar2 and reloads frame_main with shipment_main.aspx
				// and frame_below with shipment_addbom.aspx. It also collapses the left column to
				// zero width; SaveSucceed or btnExitAdd restore 19%,81%.
				VisibleToolbar(false,true,false,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",false);


				//重新装载主表单输入框
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"shipment_main.aspx\"");
				//重新装载下表单
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"shipment_addbom.aspx\"");
				//重新装载左侧表单
				JSUtil.ExecuteStartup(this," parent.orderadd.cols=\"0,*\";");
			}

			//运输声明
			if (sender.ToString()=="ToolbarButton - btnRemarkData" )
			{	
				// strRemarkData is handled by the left frame's form.
				Session.Add("strRemarkData","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].shipment_left");

			}

			//修改
			if (sender.ToString()=="ToolbarButton - btnEdit" )
			{
				// Toolbar3 opens with row buttons off until a row is selected. Both the main and
				// below forms are submitted while Session["Event"] holds Edit.
				VisibleToolbar(false,false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",false);

				//事件响应处理
				Session.Add("Event","Edit");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");

			}

			//删除
			if (sender.ToString()=="ToolbarButton - btnDelete" )
			{
				// Confirming reloads this page with Event=Delete, which Page_Load forwards to the
				// left frame as Event_Delete.
				JSUtil.Confirm(this,"确定要删除此销售订单吗?","parent.frames[\"frame_top\"].shipment_top","shipment_top.aspx?Event=Delete");
			}

			//help
			if (sender.ToString()=="ToolbarButton - btnHelp" )
			{
				//如果该progID存在帮助文件
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\shipment.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/shipment.htm",250);
				}
				else
				{
					//未存在帮助文件
					if(DBUtil.IsHelpExists("SalesOrder/Invoice/shipment.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/shipment.aspx",250);
					}
					else
					{
						ZenberiaDataBase dbTemp =new ZenberiaDataBase();
						JSUtil.Alert(this,dbTemp.Info(1400));//没有可用的帮助文档!
					}
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			//放弃新增
			if (sender.ToString()=="ToolbarButton - btnExitAdd" )
			{
				// Leaving add mode restores Toolbar1 and swaps shipment_addbom in frame_below back
				// to shipment_below.aspx.
				VisibleToolbar(true,false,false,false,false);
			
				//事件响应处理
				Session.Add("Event","ExitAdd");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"shipment_below.aspx\"");
				JSUtil.ExecuteStartup(this," parent.orderadd.cols=\"19%,81%\";");
			}

			//保存新增
			if (sender.ToString()=="ToolbarButton - btnSaveAdd" )
			{
				Session.Add("SaveAdd","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");

			}

			//新增行
			if (sender.ToString()=="ToolbarButton - btnAddRow" )
			{
				Session.Add("AddRow","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");

			}

			//删除新增明细
			if (sender.ToString()=="ToolbarButton - btnDeleteRowAdd" )
			{
				Session.Add("DeleteRowAdd","yes");
				// Rows added to a new shipment are shown by shipment_addbom, the page btnAdd loads
				// into frame_below, so that form receives this flag.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_addbom");

			}

		}

		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			//退出修改
			if (sender.ToString()=="ToolbarButton - btnExitEdit" )
			{
				VisibleToolbar(true,false,false,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnRemarkData",false);
			
				//事件响应处理
				Session.Add("Event","ExitEdit");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");
			}

			//编辑
			if (sender.ToString()=="ToolbarButton - btnEditRow" )
			{
				// Toolbar4 stays shown until the row edit is saved or cancelled.
				VisibleToolbar(false,false,false,true,false);
			
				Session.Add("EditRow","yes");
				//刷新下表
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
			}

			//新增行（修改）
			if (sender.ToString()=="ToolbarButton - btnAddRowEdit" )
			{
				// Toolbar5 stays shown until the new row is saved or cancelled.
				VisibleToolbar(false,false,false,false,true);

				Session.Add("AddRowByEdit","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");
			}

			//删除修改
			if (sender.ToString()=="ToolbarButton - btnDeleteEdit" )
			{
				// Confirming reloads this page with Event=DeleteEdit, which Page_Load forwards to
				// the below frame as DeleteEdit.
				JSUtil.Confirm(this,"确定要删除此报价单记录项吗?","top.frames[\"frame_top\"].shipment_top","shipment_top.aspx?Event=DeleteEdit");

			}

			//保存修改
			if (sender.ToString()=="ToolbarButton - btnSaveEdit" )
			{
				Session.Add("Event","SaveEdit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");
			}

		}

		private void Toolbar4_ButtonClick(object sender, System.EventArgs e)
		{
			//退出编辑
			if (sender.ToString()=="ToolbarButton - btnExitEditRow" )
			{
				// Cancelling a row edit returns to Toolbar3 with row buttons off until a row is
				// selected again.
				VisibleToolbar(false,false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",false);

				//事件响应处理
				Session.Add("Event","ShowAllByExit");


				//刷新下表
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
			}

			//保存修改（Edit-Row）
			if (sender.ToString()=="ToolbarButton - btnSaveEditRow" )
			{
				// Toolbar4 stays visible here; Page_Load switches back to Toolbar3 when
				// SaveEditRowSuccess arrives.
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",false);

				//事件响应处理
				Session.Add("Event","strSaveEditRow");

				//刷新下表
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
			}
		}

		private void Toolbar5_ButtonClick(object sender, System.EventArgs e)
		{
			//退出新增行
			if (sender.ToString()=="ToolbarButton - btnExitAddRow" )
			{
				// Cancelling a new row returns to Toolbar3 with row buttons off until a row is
				// selected again.
				VisibleToolbar(false,false,true,false,false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",false);

				//事件响应处理
				Session.Add("Event","ShowAllByExitAddRow");


				//刷新下表
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
			}

			//保存新增行
			if (sender.ToString()=="ToolbarButton - btnSaveAddRow" )
			{
				// Toolbar5 stays visible here; Page_Load switches back to Toolbar3 when
				// SaveAddRowSuccess arrives.
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnEditRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar3,"btnDeleteEdit",false);

				//事件响应处理
				Session.Add("Event","strSaveAddRow");

				//刷新下表
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].shipment_below");
			}
		}

	}
}
