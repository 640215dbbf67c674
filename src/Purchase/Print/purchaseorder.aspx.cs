/*
 * Two pages: purchaseorder only wires an empty load handler, while purchaseorder_frame prints a
 * Crystal report for a range of purchase order numbers. Double-clicking either number box calls
 * the client SelectOrderNum function. A picked number comes back on a later request through the
 * session key mySelectedOrderNum and is written into the box named by the clickedid query value.
 * On OK, the report filtered by the range is stored in the session, and the browser is redirected
 * to the common print page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Print
{
	/// <summary>
	/// purchaseorder 的摘要说明。
	/// </summary>
	public class purchaseorder : System.Web.UI.Page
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
	public class purchaseorder_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;

		#region 自定义变量

		#region 语句

		/// <summary>
		/// 添加自定义语句
		/// </summary>
		private void myStatement()
		{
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
			// A pending pick is applied once. The value goes into the TextBox whose ID is in the
			// clickedid query value, which must name a TextBox on this page. The key is then
			// cleared, so later requests leave the box alone.
			if(Session["mySelectedOrderNum"]!=null)			//单据编号帮助
			{	
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedOrderNum"].ToString().Trim();
				Session["mySelectedOrderNum"]=null;
			}
 		}

		#endregion

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			myStatement();
			myEvent();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 触发事件

		private void Toolbar1_ButtonClick(object sender,System.EventArgs e)
		{
			// Buttons are told apart by the exact text of sender.ToString(), which carries the
			// button ID. A button whose text matches none of the three branches does nothing.
			if(sender.ToString()=="ToolbarButton - btnExit")	//退出
			{
				JSUtil.CloseParent(this);
			}

			else if(sender.ToString()=="ToolbarButton - btnOK")	//确定
			{ 
				// Only the upper bound is required. The lower bound may stay blank and goes into
				// the formula as typed.
				if(this.txtOrderNum2.Text.ToString().Trim().Equals(""))
				{
					string strScript;
					strScript = "<script language=javascript>";
					strScript+= "alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
					strScript+= "</script>";
					RegisterStartupScript("txtOrderNum2"+DateTime.Now.ToString(),strScript);
				}
				else
				{
					CrystalDecisions.CrystalReports.Engine.ReportDocument myReport=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
					myReport.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Print/printpurchaseorder.rpt"));
					// Each single quote is doubled so a typed value stays inside its quoted
					// literal. For example, A and B'1 give >='A' AND <='B''1'.
					string strSql="{采购进货_订单子表.采购订单号}>='"+txtOrderNum1.Text.ToString().Trim().Replace("'","''")+"' AND {采购进货_订单子表.采购订单号}<='"+txtOrderNum2.Text.ToString().Trim().Replace("'","''")+"'";
					myReport.DataDefinition.RecordSelectionFormula=strSql;
					
					// The report is handed on through the session key reportSource, so it must be
					// set before Response.Redirect ends this response.
					Session["reportSource"]=myReport;
					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				}
			}

			else if(sender.ToString()=="ToolbarButton - btnHelp")	//帮助
			{
				// Help comes from the first source found: a static page under help in the
				// application folder, then help known to DBUtil, else an alert with the text
				// Info(1400) returns.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Print\\purchaseorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Print/purchaseorder.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Print/purchaseorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Print/purchaseorder.aspx",250);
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
