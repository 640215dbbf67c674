/*
 * Search form where RadioButtonList1 picks one of three key kinds, at index 0, 1 or 2. The form
 * shows only the matching pair of from/to boxes and labels. On OK it stores the trimmed range in
 * session as mystartdocno and myenddocno and redirects to lock1, lock2 or lock3. Double-clicking a
 * box calls a client-side picker. The picked value comes back in session, with the box's id in the
 * clickedid query string, and myEvent copies it into that box on load. Index 0's pair is what the
 * first request shows.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class lock_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label lblSalesOrderNum2;
		protected System.Web.UI.WebControls.Label lblSalesOrderNum1;
		protected System.Web.UI.WebControls.Label lblOrderNum2;
		protected System.Web.UI.WebControls.Label lblOrderNum1;
		protected System.Web.UI.WebControls.Label lblMaterialNum2;
		protected System.Web.UI.WebControls.Label lblMaterialNum1;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;

		/// <summary>
		/// Attaches a client double-click call to each box, with both boxes of a pair sharing one
		/// picker function. It runs from Init, so the attributes are set on every request,
		/// postbacks included.
		/// </summary>
		private void myStatement()
		{
			txtMaterialNum1.Attributes.Add("OnDblClick","SelectMaterial()");
			txtMaterialNum2.Attributes.Add("OnDblClick","SelectMaterial()");
			
			txtSalesOrderNum1.Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			txtSalesOrderNum2.Attributes.Add("OnDblClick","SelectSalesOrderNum()");
	
			txtOrderNum1.Attributes.Add("OnDblClick","SelectOrderNum()");
			txtOrderNum2.Attributes.Add("OnDblClick","SelectOrderNum()");
	
		}
		/// <summary>
		/// Copies a picked value into the box named by clickedid, then removes the session key so
		/// the value is applied only once. Sales order, material and order number picks use
		/// separate keys. A material pick needs both the number key and the name key present; both
		/// are cleared, but only the number is used. Whenever one of these keys is set, clickedid
		/// must name a TextBox on this page.
		/// </summary>
		private void myEvent()
		{
			if(Session["mySelectedSellOrder"]!=null)
			{
				TextBox mytxt=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString());
				mytxt.Text=Session["mySelectedSellOrder"].ToString().Trim();	
				Session["mySelectedSellOrder"]=null;
			}
			if(Session["mySelectedMaterielInMain2"]!=null&&Session["mySelectedMaterielNameInMain2"]!=null)
			{
				TextBox mytxt=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString());
				mytxt.Text=Session["mySelectedMaterielInMain2"].ToString().Trim();	
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
			if(Session["mySelectedOrderNum"]!=null)
			{
				TextBox mytxt=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString());
				mytxt.Text=Session["mySelectedOrderNum"].ToString().Trim();	
				Session["mySelectedOrderNum"]=null;
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// On the first request only the sales order pair is visible, matching radio index
				// 0.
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
			// Runs on every load, postbacks included, so a pending pick is applied on the next
			// request of any kind.
			myEvent();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			RadioButtonList1.SelectedIndexChanged +=new EventHandler(RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(lock_frame_Init);
		}

		
		/// <summary>
		/// Shows the label and box pair for the chosen index and hides the other two pairs. With no
		/// matching case, for example -1 when nothing is selected, visibility stays as it was.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch(RadioButtonList1.SelectedIndex)
			{
				case 0:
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
					break;
				case 1:
					lblSalesOrderNum1.Visible=false;
					lblSalesOrderNum2.Visible=false;
					
					lblMaterialNum1.Visible=true;
					lblMaterialNum2.Visible=true;
					lblOrderNum1.Visible=false;
					lblOrderNum2.Visible=false;
					txtSalesOrderNum1.Visible=false;
					txtSalesOrderNum2.Visible=false;
					txtMaterialNum1.Visible=true;
					txtMaterialNum2.Visible=true;
					txtOrderNum1.Visible=false;
					txtOrderNum2.Visible=false;
					break;
				case 2:
					lblSalesOrderNum1.Visible=false;
					lblSalesOrderNum2.Visible=false;
					
					lblMaterialNum1.Visible=false;
					lblMaterialNum2.Visible=false;
					lblOrderNum1.Visible=true;
					lblOrderNum2.Visible=true;
					txtSalesOrderNum1.Visible=false;
					txtSalesOrderNum2.Visible=false;
					txtMaterialNum1.Visible=false;
					txtMaterialNum2.Visible=false;
					txtOrderNum1.Visible=true;
					txtOrderNum2.Visible=true;
					break;
			}
		}
		private void lock_frame_Init(object sender, EventArgs e)
		{
			myStatement();
		}

		/// <summary>
		/// Cancel closes the parent window. OK checks that the "to" box of the selected kind is
		/// filled in; the "from" box may stay empty.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{				
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{		
				string info1;
				string info2;
				string info3;
				// A blank "to" box makes the handler register a script that alerts and focuses
				// that box, then return without redirecting. The current time is appended to the
				// script key.
				if(RadioButtonList1.SelectedIndex.Equals(0))
				{
					if(txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
					{
						info1="<script language=javascript>";
						info1+="alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
						info1+="</script>";
						this.RegisterStartupScript("txtSalesOrderNum2"+DateTime.Now.ToString(),info1);
						return;
					}
				}
				else if(RadioButtonList1.SelectedIndex.Equals(1))
				{
					if(txtMaterialNum2.Text.ToString().Trim().Equals(""))
					{
						info2="<script language=javascript>";
						info2+="alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
						info2+="</script>";
						this.RegisterStartupScript("txtMaterialNum2"+DateTime.Now.ToString(),info2);
						return;
					}
				}
				else if(RadioButtonList1.SelectedIndex.Equals(2))
				{
					if(txtOrderNum2.Text.ToString().Trim().Equals(""))
					{
						info3="<script language=javascript>";
						info3+="alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
						info3+="</script>";
						this.RegisterStartupScript("txtOrderNum2"+DateTime.Now.ToString(),info3);
						return;
					}
				}
				// All three kinds store their range under the same two session keys, and only the
				// redirect target tells them apart. For example, index 1 with materials A1 to A9
				// stores A1 and A9 and goes to lock2.aspx. Session.Add replaces any earlier value
				// under the same key.
				switch(RadioButtonList1.SelectedIndex)
				{
					case 0:	//销售订单号
						Session.Add("mystartdocno",txtSalesOrderNum1.Text.ToString().Trim());
						Session.Add("myenddocno",txtSalesOrderNum2.Text.ToString().Trim());
						// The single-argument Response.Redirect ends the request, so the rest of
						// the handler does not run.
						Response.Redirect(Request.ApplicationPath + "/Purchase/Query/lock1.aspx");
						break;
					case 1:	//物料编号
						Session.Add("mystartdocno",txtMaterialNum1.Text.ToString().Trim());
						Session.Add("myenddocno",txtMaterialNum2.Text.ToString().Trim());
						Response.Redirect(Request.ApplicationPath + "/Purchase/Query/lock2.aspx");
						break;
					case 2:	//采购订单号
						Session.Add("mystartdocno",txtOrderNum1.Text.ToString().Trim());
						Session.Add("myenddocno",txtOrderNum2.Text.ToString().Trim());
						Response.Redirect(Request.ApplicationPath + "/Purchase/Query/lock3.aspx");
						break;
				}
			}
			// Help prefers a static lock.htm under help/Purchase/Order, then an entry reported by
			// DBUtil, and otherwise alerts message 1400.
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\lock.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Order/lock.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Order/lock.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/lock.aspx",250);
				}
				else
				{
					ZenberiaDataBase hdb=new ZenberiaDataBase();
					JSUtil.Alert(this,hdb.Info(1400));
				}
			}
		}
	} 
}
