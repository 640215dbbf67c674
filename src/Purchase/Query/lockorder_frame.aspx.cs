/*
 * Prints lock records filtered by one of three ranges, chosen by RadioButtonList1: sales order
 * number, material number or order number. The first request shows the sales order pair, and the
 * radio handler swaps which label and box pair is visible on later postbacks. Double-click hooks
 * added at Init call client pickers, whose choices return through session keys that myEvent copies
 * into the box named by the clickedid query value. On OK, the upper bound of the chosen range is
 * required. Then that option's Crystal report is filtered, stored under Session["reportSource"],
 * and the browser is redirected to the common print page.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	/// <summary>
	///	lockorder_frame 的摘要说明。
	/// </summary>
	public class lockorder_frame : System.Web.UI.Page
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
			// Each pick is applied once and then cleared. The three blocks are independent, so if
			// several keys are set together, the last one written wins in the box named by
			// clickedid, which must be a TextBox on this page.
			if(Session["mySelectedSellOrder"]!=null)
			{	
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedSellOrder"].ToString().Trim();
				Session["mySelectedSellOrder"]=null;
			}
			// A material pick counts only when both the code key and the name key are set. Only
			// the code is written into the box, and both keys are cleared.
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
			// Only the first request sets this. It mirrors case 0 of
			// RadioButtonList1_SelectedIndexChanged, so keep the two in step if the default option
			// changes.
			if(!IsPostBack)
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
			// Runs on every request, postback or not, so a pending pick is applied whenever the
			// page is loaded with it waiting.
			myEvent();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run first, because base.OnInit raises the Init event, and
			// the Init handler that adds the double-click hooks is attached inside
			// InitializeComponent.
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
			this.Init+=new EventHandler(lockorder_frame_Init);
		}
		#endregion

		#region Event Handlers

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Exactly one label and box pair is shown for each option: 0 for sales order numbers,
			// 1 for material numbers and 2 for order numbers. Any other index leaves visibility as
			// it was.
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
		/// Fires on each request when Init is raised and adds the hooks to all six boxes, whether
		/// they are visible or not.
		/// </summary>
		private void lockorder_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}


		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{
			// Matched on the exact text of sender.ToString(); a button with any other text falls
			// through with no action.
			if(sender.ToString()=="ToolbarButton - btnCancel")	//取消
			{
				JSUtil.CloseParent(this);
			}

			else if(sender.ToString()=="ToolbarButton - btnOK")	//确定
			{
				int i;
				i=this.RadioButtonList1.SelectedIndex;
				string strScript;
				// Only the upper bound of the selected range is checked. If it is blank, an alert
				// focuses that box and the method returns before any report is built. With no
				// option selected, SelectedIndex is -1, so no check applies and the switch below
				// does nothing.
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
				i=this.RadioButtonList1.SelectedIndex;
				switch(i)
				{
					case 0:
						// Each case loads its own report file and keeps records whose type field
						// is '4' and whose chosen key lies in the typed range. Quotes are doubled,
						// so S1 to S'9 gives >='S1' AND <='S''9'.
						CrystalDecisions.CrystalReports.Engine.ReportDocument myReport1=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
						myReport1.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Print/printlockorder1.rpt"));
						string strSql1="{生产控制_锁定母件.类型}='4' AND {生产控制_锁定母件.销售订单号}>='"+txtSalesOrderNum1.Text.ToString().Trim().Replace("'","''")+"' AND {生产控制_锁定母件.销售订单号}<='"+txtSalesOrderNum2.Text.ToString().Trim().Replace("'","''")+"'";
						myReport1.DataDefinition.RecordSelectionFormula=strSql1;
						
						// Set before Response.Redirect, which ends this response, so that the
						// report is handed on through the session key.
						Session["reportSource"]=myReport1;
						Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
						break;
					case 1:
						CrystalDecisions.CrystalReports.Engine.ReportDocument myReport2=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
						myReport2.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Print/printlockorder2.rpt"));
						string strSql2="{生产控制_锁定母件.类型}='4' AND {生产控制_锁定母件.物料编号}>='"+txtMaterialNum1.Text.ToString().Trim().Replace("'","''")+"' AND {生产控制_锁定母件.物料编号}<='"+txtMaterialNum2.Text.ToString().Trim().Replace("'","''")+"'";
						myReport2.DataDefinition.RecordSelectionFormula=strSql2;
						
						Session["reportSource"]=myReport2;
						Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
						break;
					case 2:
						CrystalDecisions.CrystalReports.Engine.ReportDocument myReport3=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
						myReport3.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Print/printlockorder3.rpt"));
						string strSql3="{生产控制_锁定母件.类型}='4' AND {生产控制_锁定母件.生产订单号}>='"+this.txtOrderNum1.Text.ToString().Trim().Replace("'","''")+"' AND {生产控制_锁定母件.生产订单号}<='"+txtOrderNum2.Text.ToString().Trim().Replace("'","''")+"'";
						myReport3.DataDefinition.RecordSelectionFormula=strSql3;
						
						Session["reportSource"]=myReport3;
						Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
						break;
					default:
						break;
				}
			}

			else if(sender.ToString()=="ToolbarButton - btnHelp")	//帮助
			{
				// Help is keyed to Purchase/Order/lockorder. It tries the static help page first,
				// then help known to DBUtil, and otherwise shows the alert text from Info(1400).
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\lockorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/lockorder.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Order/lockorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/lockorder.aspx",250);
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
