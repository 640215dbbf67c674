/*
 * Two pages: _offauditingorder wires only an empty load handler, while offauditingorder_frame
 * shows a dialog whose RadioButtonList1 picks a sales order, material or order number range. The
 * first request shows the sales order pair, and the radio handler switches the visible pair on
 * later postbacks. Double-click hooks added at Init call client pickers, whose choices return
 * through session keys that myEvent copies into the box named by the clickedid query value. The
 * toolbar handler closes the parent, requires an upper bound for the selected range, or opens
 * help.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// _offauditingorder 的摘要说明。
	/// </summary>
	public class _offauditingorder : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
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
		}
		#endregion
	}
	public class offauditingorder_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;//物料编号
		protected System.Web.UI.WebControls.Label lblSalesOrderNum2;
		protected System.Web.UI.WebControls.Label lblSalesOrderNum1;
		protected System.Web.UI.WebControls.Label lblOrderNum2;
		protected System.Web.UI.WebControls.Label lblOrderNum1;
		protected System.Web.UI.WebControls.Label lblMaterialNum2;//物料编号
		protected System.Web.UI.WebControls.Label lblMaterialNum1;//物料编号
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;//物料编号
		
		#region 自定义变量
		#region 语句
		/// <summary>
		/// 添加自定义语句
		/// </summary>
		private void myStatement()
		{
			((System.Web.UI.WebControls.TextBox)txtMaterialNum1).Attributes.Add("OnDblClick","SelectMaterial()");
			((System.Web.UI.WebControls.TextBox)txtMaterialNum2).Attributes.Add("OnDblClick","SelectMaterial()");
			((System.Web.UI.WebControls.TextBox)txtSalesOrderNum1).Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			((System.Web.UI.WebControls.TextBox)txtSalesOrderNum2).Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			((System.Web.UI.WebControls.TextBox)txtOrderNum1).Attributes.Add("OnDblClick","SelectOrderNum()");
			((System.Web.UI.WebControls.TextBox)txtOrderNum2).Attributes.Add("OnDblClick","SelectOrderNum()");
		}
		#endregion

		#region 方法
		/// <summary>
		/// 添加自定义方法
		/// </summary>
		private void myEvent()
		{
			// This page reads the key mySelectedSalesOrderNum, so the sales order picker must
			// store its choice under that key. Each pick is applied once and then cleared, and if
			// several keys are set together, the last block to run wins.
			if(Session["mySelectedSalesOrderNum"]!=null)
			{	
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedSalesOrderNum"].ToString().Trim();
				Session["mySelectedSalesOrderNum"]=null;
			}
			// Both the material code key and the name key must be present. Only the code is
			// written into the box, and both keys are cleared so the pick is not applied twice.
			if(Session["mySelectedMaterielInMain2"]!=null && Session["mySelectedMaterielNameInMain2"]!=null)
			{	
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
			if(Session["mySelectedOrderNum"]!=null)
			{	
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedOrderNum"].ToString().Trim();
				Session["mySelectedOrderNum"]=null;
			}			
		}
		#endregion
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set only on the first request, matching case 0 of
			// RadioButtonList1_SelectedIndexChanged; change both together.
			if(IsPostBack == false)
			{
				lblSalesOrderNum1.Visible=true;
				lblSalesOrderNum2.Visible=true;
				lblMaterialNum1.Visible=false;
				lblMaterialNum2.Visible=false;
				lblOrderNum1.Visible=false;
				lblOrderNum2.Visible=false;
				txtSalesOrderNum1.Visible=true;
				txtSalesOrderNum2.Visible=true;
				txtMaterialNum1.Visible=false;
				txtMaterialNum2.Visible=false;
				txtOrderNum1.Visible=false;
				txtOrderNum2.Visible=false;
			}
			// Runs on every request, so a waiting pick is written into the box named by clickedid,
			// which must be a TextBox on this page.
			myEvent();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so InitializeComponent must attach
			// offauditingorder_frame_Init before this call, or the double-click hooks would never
			// be added.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged+=new EventHandler(RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init+=new EventHandler(offauditingorder_frame_Init);
		}
		#endregion

		#region Event Handlers

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 shows the sales order pair, 1 the material pair and 2 the order number pair.
			// Each case hides the other two, and any other index changes nothing.
			switch(this.RadioButtonList1.SelectedIndex)
			{
				case 0:
					this.lblSalesOrderNum1.Visible=true;
					this.lblSalesOrderNum2.Visible=true;
					this.lblMaterialNum1.Visible=false;
					this.lblMaterialNum2.Visible=false;
					this.lblOrderNum1.Visible=false;
					this.lblOrderNum2.Visible=false;
					this.txtSalesOrderNum1.Visible=true;
					this.txtSalesOrderNum2.Visible=true;
					this.txtMaterialNum1.Visible=false;
					this.txtMaterialNum2.Visible=false;
					this.txtOrderNum1.Visible=false;
					this.txtOrderNum2.Visible=false;
					break;
				case 1:
					this.lblSalesOrderNum1.Visible=false;
					this.lblSalesOrderNum2.Visible=false;
					this.lblMaterialNum1.Visible=true;
					this.lblMaterialNum2.Visible=true;
					this.lblOrderNum1.Visible=false;
					this.lblOrderNum2.Visible=false;
					this.txtSalesOrderNum1.Visible=false;
					this.txtSalesOrderNum2.Visible=false;
					this.txtMaterialNum1.Visible=true;
					this.txtMaterialNum2.Visible=true;
					this.txtOrderNum1.Visible=false;
					this.txtOrderNum2.Visible=false;
					break;
				case 2:
					this.lblSalesOrderNum1.Visible=false;
					this.lblSalesOrderNum2.Visible=false;
					this.lblMaterialNum1.Visible=false;
					this.lblMaterialNum2.Visible=false;
					this.lblOrderNum1.Visible=true;
					this.lblOrderNum2.Visible=true;
					this.txtSalesOrderNum1.Visible=false;
					this.txtSalesOrderNum2.Visible=false;
					this.txtMaterialNum1.Visible=false;
					this.txtMaterialNum2.Visible=false;
					this.txtOrderNum1.Visible=true;
					this.txtOrderNum2.Visible=true;
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Called on every request through the Init event and hooks all six boxes, visible or not.
		/// </summary>
		private void offauditingorder_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}


		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{
			// Buttons are matched on the exact text of sender.ToString(), which includes the
			// button ID.
			if(sender.ToString()=="ToolbarButton - btnCancel")	//取消
			{
				JSUtil.CloseParent(this);
			}

			else if(sender.ToString()=="ToolbarButton - btnOK")	//确定
			{
				int i;
				i=this.RadioButtonList1.SelectedIndex;
				string strScript;
				// Only the upper bound of the selected range is required. A blank value registers
				// an alert that focuses the box and returns. An unselected list gives index -1,
				// and then no check runs.
				if(i.Equals(0))
				{
					if(this.txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
					{
						strScript = "<script language=javascript>";
						strScript+= "alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
						strScript+= "</script>";
						RegisterStartupScript("txtSalesOrderNum2"+DateTime.Now.ToString(),strScript);
						return;
					}
				}
				else
				{
					i=this.RadioButtonList1.SelectedIndex;
					if(i.Equals(1))
					{
						if(this.txtMaterialNum2.Text.ToString().Trim().Equals(""))
						{
							strScript = "<script language=javascript>";
							strScript+= "alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
							strScript+= "</script>";
							RegisterStartupScript("txtMaterialNum2"+DateTime.Now.ToString(),strScript);
							return;
						}
					}
					else
					{
						i=this.RadioButtonList1.SelectedIndex;
						if(i.Equals(2))
						{
							if(this.txtOrderNum2.Text.ToString().Trim().Equals(""))
							{
								strScript = "<script language=javascript>";
								strScript+= "alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
								strScript+= "</script>";
								RegisterStartupScript("txtOrderNum2"+DateTime.Now.ToString(),strScript);
								return;
							}
						}
					}
				}
			}

			else if(sender.ToString()=="ToolbarButton - btnHelp")	//帮助
			{
				// Help is looked up first as a static page under the application's help folder,
				// then through DBUtil, and otherwise the alert shows the text Info(1400) returns.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\offauditingorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/offauditingorder.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Order/offauditingorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/offauditingorder.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
		#endregion

	}
}
