/*
 * Collects consignment query criteria on a tabbed form and passes them on. Each of the five tabs
 * has a range of two textboxes and a radio list. At Init, double-click and blur scripts are added
 * to the textboxes and the OK and Exit buttons are wired. On every load, values that picker pages
 * left in session are copied into the textbox named by the clickedid query string, and a date that
 * failed validation on blur is refocused. OK, whether a button or the toolbar, stores the active
 * tab's range and type under session keys and redirects to that tab's consignmentN page.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment_frame 的摘要说明。
	/// </summary>
	public class consignment_frame : System.Web.UI.Page
	{
		/// <summary>
		/// All tab controls live inside MultiPage1 and are reached by id through FindControl and a
		/// cast, so a renamed id or a changed control type throws at runtime.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
		protected Microsoft.Web.UI.WebControls.TabStrip TabStrip;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		/// <summary>
		/// Adds client-side ondblclick and onblur attributes that call script functions in the page
		/// markup. It also subscribes server Click handlers, which must be attached on every
		/// request during Init so that postback clicks are dispatched.
		/// </summary>
		private void myStatement()
		{
			
			((TextBox)MultiPage1.FindControl("txtMaterial11")).Attributes.Add("OnDblClick","SelectMaterial()");
			((TextBox)MultiPage1.FindControl("txtMaterial22")).Attributes.Add("OnDblClick","SelectMaterial()");

			((TextBox)MultiPage1.FindControl("txtOrderNum1")).Attributes.Add("OnDblClick","SelectStockOrderNum()");
			((TextBox)MultiPage1.FindControl("txtOrderNum2")).Attributes.Add("OnDblClick","SelectStockOrderNum()");

			((TextBox)MultiPage1.FindControl("txtSalesOrderNum1")).Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			((TextBox)MultiPage1.FindControl("txtSalesOrderNum2")).Attributes.Add("OnDblClick","SelectSalesOrderNum()");

			((TextBox)MultiPage1.FindControl("txtProvider1")).Attributes.Add("OnDblClick","SelectProvider()");
			((TextBox)MultiPage1.FindControl("txtProvider2")).Attributes.Add("OnDblClick","SelectProvider()");

			((TextBox)MultiPage1.FindControl("txtDate1")).Attributes.Add("OnDblClick","SelectDate()");
			((TextBox)MultiPage1.FindControl("txtDate2")).Attributes.Add("OnDblClick","SelectDate()");
			((TextBox)MultiPage1.FindControl("txtDate1")).Attributes.Add("OnBlur","HaveDate()");
			((TextBox)MultiPage1.FindControl("txtDate2")).Attributes.Add("OnBlur","HaveDate()");


			((Button)MultiPage1.FindControl("Button11")).Click+=new System.EventHandler(this.OK);
			((Button)MultiPage1.FindControl("Button12")).Click+=new System.EventHandler(this.Exit);
			((Button)MultiPage1.FindControl("Button1")).Click+=new System.EventHandler(this.OK);
			((Button)MultiPage1.FindControl("Button3")).Click+=new System.EventHandler(this.OK);
			((Button)MultiPage1.FindControl("Button5")).Click+=new System.EventHandler(this.OK);
			((Button)MultiPage1.FindControl("Button7")).Click+=new System.EventHandler(this.OK);
			((Button)MultiPage1.FindControl("Button2")).Click+=new System.EventHandler(this.Exit);
			((Button)MultiPage1.FindControl("Button4")).Click+=new System.EventHandler(this.Exit);
			((Button)MultiPage1.FindControl("Button6")).Click+=new System.EventHandler(this.Exit);
			((Button)MultiPage1.FindControl("Button8")).Click+=new System.EventHandler(this.Exit);
		}

		/// <summary>
		/// Every tab's OK button routes here, so Query decides from the selected tab, not from
		/// which button was clicked.
		/// </summary>
		private void OK(Object sender, EventArgs e)
		{
			Query();
		}	

		private void Exit(Object sender, EventArgs e)
		{
			JSUtil.CloseWindow(this);
		}	

		/// <summary>
		/// Each picker result is applied once: it is written into the textbox whose id is in
		/// clickedid, and then its session keys are nulled. Page_Load calls this inside a catch
		/// that ignores exceptions, so if clickedid is missing, the first matching step throws and
		/// the remaining steps are silently skipped.
		/// </summary>
		private void myEvent()
		{
			//====================================================

			if (Session["mySelectedMaterielInMain2"] != null &&
				Session["mySelectedMaterielNameInMain2"] !=null)
			{
				((TextBox)MultiPage1.FindControl(Request.QueryString["clickedid"].ToString())).Text =
					Session["mySelectedMaterielInMain2"].ToString().Trim();
				// The name key is cleared along with the number, although only the number is
				// written to the textbox.
				Session["mySelectedMaterielInMain2"] = null;
				Session["mySelectedMaterielNameInMain2"] = null;
			}

			// Both provider keys must be set; only the full provider value is written, not the
			// short name.
			if (Session["mySelectedProvider"] != null &&
				Session["mySelectedProviderShort"] != null)
			{
				((TextBox)MultiPage1.FindControl(Request.QueryString["clickedid"].ToString())).Text =
					Session["mySelectedProvider"].ToString().Trim();
				Session["mySelectedProvider"] = null;
				Session["mySelectedProviderShort"] =  null;
			}


			// The row key must also be present for a sales-order pick to be applied, but only the
			// order number is used.
			if (Session["mySelectedSellOrder"] != null &&
				Session["mySelectedSellOrder_row"] !=null)
			{
				((TextBox)MultiPage1.FindControl(Request.QueryString["clickedid"].ToString())).Text =
					Session["mySelectedSellOrder"].ToString().Trim();
				Session["mySelectedSellOrder"] = null;
				Session["mySelectedSellOrder_row"] = null;
			}


			// A stock-order pick needs only this one key.
			if (Session["mySelectedStockOrderNum"] != null)
			{
				((TextBox)MultiPage1.FindControl(Request.QueryString["clickedid"].ToString())).Text =
					Session["mySelectedStockOrderNum"].ToString().Trim();
				Session["mySelectedStockOrderNum"] = null;
			}


			// A picked date is written only when clickedid is txtDate1 or txtDate2. Any other id
			// gets nothing, but the key is still cleared.
			if (Session["mySelectedData"] != null)
			{
				if (Request.QueryString["clickedid"]!=null)
				{
					switch (Request.QueryString["clickedid"].ToString())
					{
						case "txtDate1":
							((TextBox)MultiPage1.FindControl("txtDate1")).Text = Session["mySelectedData"].ToString();
							break;
						case "txtDate2":
							((TextBox)MultiPage1.FindControl("txtDate2")).Text = Session["mySelectedData"].ToString();
							break;
					}
				}

				Session["mySelectedData"] = null;
			}

			// The blurred field's id must be word characters only, for example "txtDate1", before
			// it is placed into script text. An id such as "a.b" fails the check, and no script is
			// emitted.
			if (Request.QueryString["dateonblur"] != null &&
				Request.QueryString["dateonblurid"] !=null &&
				System.Text.RegularExpressions.Regex.IsMatch(Request.QueryString["dateonblurid"].ToString(), "^\\w+$"))
			{
				string strs = "";
				// HaveDate shows its own alert; this branch adds script that puts focus back on
				// the field and selects its text.
				if (HaveDate(Request.QueryString["dateonblur"].ToString().Trim()) == false)
				{
					strs = "<script language=javascript>";
					strs += string.Format("document.all.{0}.focus();document.all.{1}.select();",
						Request.QueryString["dateonblurid"].ToString(), Request.QueryString["dateonblurid"].ToString());
					strs += "</script>";
					// The current time is appended to the key, so this registration doesn't share
					// a key with earlier ones.
					RegisterStartupScript("onblurdate"+System.DateTime.Now.ToString(),strs);
				}
			}
			//========================================================
		}

		/// <summary>
		/// Returns true when DateTime.Parse, under the server's culture, accepts the text. Any
		/// parse failure returns false and raises the alert.
		/// </summary>
		private bool HaveDate(string strs1)
		{
			bool flag = true;
			DateTime EarlyRecordDatetime = System.DateTime.Parse("1900-01-01");
			try
			{
				DateTime d = System.DateTime.Parse(strs1);

			}
			catch
			{
				flag = false;
				JSUtil.Alert(this,"输入的日期有误！");
			}	
			return flag;
		}

		/// <summary>
		/// Only tab indexes 0–4 do anything; any other selection returns without storing or
		/// redirecting. All tabs share the "mytype" key. Session.Add replaces an existing value, so
		/// the last query wins.
		/// </summary>
		private void Query()
		{
			//=============================================
			switch (TabStrip.SelectedIndex)
			{
				case 0:
					Session.Add("mystartMaterialNum",((TextBox)MultiPage1.FindControl("txtMaterial11")).Text.ToString().Trim());
					Session.Add("myendMaterialNum",((TextBox)MultiPage1.FindControl("txtMaterial22")).Text.ToString().Trim());
					// mytype is SelectedIndex+1, stored as an int: the first option gives 1 and
					// the second gives 2. Page_Load selects index 0 on the first request, so at
					// least 1 is sent.
					Session.Add("mytype",((RadioButtonList)MultiPage1.FindControl("RadioButtonList1")).SelectedIndex+1);
					// The target page's frames read these keys; for this tab, consignment1_left
					// uses all three and then nulls them.
					Response.Redirect(Request.ApplicationPath +"/Purchase/Query/consignment1.aspx");
					break;
				case 1:
					Session.Add("mystartOrderNum",((TextBox)MultiPage1.FindControl("txtOrderNum1")).Text.ToString().Trim());
					Session.Add("myendOrderNum",((TextBox)MultiPage1.FindControl("txtOrderNum2")).Text.ToString().Trim());
					Session.Add("mytype",((RadioButtonList)MultiPage1.FindControl("RadioButtonList2")).SelectedIndex+1);
					Response.Redirect(Request.ApplicationPath +"/Purchase/Query/consignment2.aspx");
					break;
				case 2:
					Session.Add("mystartsalesOrderNum",((TextBox)MultiPage1.FindControl("txtSalesOrderNum1")).Text.ToString().Trim());
					Session.Add("myendsalesOrderNum",((TextBox)MultiPage1.FindControl("txtSalesOrderNum2")).Text.ToString().Trim());
					Session.Add("mytype",((RadioButtonList)MultiPage1.FindControl("RadioButtonList3")).SelectedIndex+1);
					Response.Redirect(Request.ApplicationPath +"/Purchase/Query/consignment3.aspx");
					break;
				case 3:
					Session.Add("mystartProvider",((TextBox)MultiPage1.FindControl("txtProvider1")).Text.ToString().Trim());
					Session.Add("myendProvider",((TextBox)MultiPage1.FindControl("txtProvider2")).Text.ToString().Trim());
					Session.Add("mytype",((RadioButtonList)MultiPage1.FindControl("RadioButtonList4")).SelectedIndex+1);
					Response.Redirect(Request.ApplicationPath +"/Purchase/Query/consignment4.aspx");
					break;
				case 4:
					Session.Add("mystartdate",((TextBox)MultiPage1.FindControl("txtDate1")).Text.ToString().Trim());
					Session.Add("myenddate",((TextBox)MultiPage1.FindControl("txtDate2")).Text.ToString().Trim());
					Session.Add("mytype",((RadioButtonList)MultiPage1.FindControl("RadioButtonList5")).SelectedIndex+1);
					Response.Redirect(Request.ApplicationPath +"/Purchase/Query/consignment5.aspx");
					break;
			}
		}
		/// <summary>
		/// On the first request, each radio list starts on its first option and leftover picker
		/// keys are cleared. On every request, myEvent then runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if (!IsPostBack)
			{
				((RadioButtonList)MultiPage1.FindControl("RadioButtonList1")).SelectedIndex = 0;
				((RadioButtonList)MultiPage1.FindControl("RadioButtonList2")).SelectedIndex = 0;
				((RadioButtonList)MultiPage1.FindControl("RadioButtonList3")).SelectedIndex = 0;
				((RadioButtonList)MultiPage1.FindControl("RadioButtonList4")).SelectedIndex = 0;
				((RadioButtonList)MultiPage1.FindControl("RadioButtonList5")).SelectedIndex = 0;

				// Clears picks left by an earlier visit, so they aren't copied into this form's
				// textboxes.
				Session["mySelectedMaterielInMain2"] = null;
				Session["mySelectedProvider"] = null;
				Session["mySelectedSellOrder"] = null;
				Session["mySelectedStockOrderNum"] =null;
				Session["mySelectedData"] = null;
			}

			// Exceptions from myEvent are ignored, so a bad or missing query-string value does not
			// stop the page from rendering.
			try
			{
				myEvent();
			}
			catch
			{
				
			}
			
		}


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent subscribes consignment_frame_Init before base.OnInit raises Init;
		/// reversing the order would leave the buttons unwired.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.consignment_frame_Init);
		}
		#endregion

		/// <summary>
		/// Runs during Init, so the Click subscriptions made in myStatement exist before postback
		/// events are raised.
		/// </summary>
		private void consignment_frame_Init(object sender, EventArgs e)
		{
			this.myStatement();
		}

		/// <summary>
		/// btnOK does the same work as the tab buttons. Help points at the consignment1 help files,
		/// whichever tab is active.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() =="ToolbarButton - btnOK")
			{
				this.Query();
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Query\\consignment1.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Query/consignment1.htm", 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Query/consignment1.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Query/consignment1.aspx", 250);
					}
					else
					{
						ZenberiaDataBase myHexiedatabase = new ZenberiaDataBase();
						JSUtil.Alert(this, myHexiedatabase.Info(1400));
					}
				}
			}
		}
	}
}
