/*
 * Collects plan query criteria and sends the user to one of eight result pages. A radio list
 * switches between a sales-order range and a material range. A drop-down copies a part type into
 * txtQuerySelect. On OK the end of the active range is required. The range is then stored in
 * session, under mystartdocno/myenddocno for sales orders or mystartnum/myendnum for materials,
 * and the page redirects to the page matching the part type. Values picked in separate selection
 * windows come back through session and are copied into the text box named by the clickedid query
 * parameter on the next load.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Query
{
	public class plan_frame : System.Web.UI.Page
	{
		#region init
		/// <summary>
		/// Initialize controls
		/// </summary>
		private void myStatement()
		{
			//文本框中双击时，调出查询框
			this.txtQuerySelect.Attributes.Add("onfocus","queryselct()");
			// Double-clicking either material box calls the same client function; which box asked
			// is passed back later through the clickedid query parameter that myEvent reads.
			this.txtMaterialNum1.Attributes.Add("OnDblClick","SelectMaterial()"); 
			this.txtMaterialNum2.Attributes.Add("OnDblClick","SelectMaterial()"); 
			this.txtSalesOrderNum1.Attributes.Add("OnDblClick","SelectSalesOrderNum()"); 
			this.txtSalesOrderNum2.Attributes.Add("OnDblClick","SelectSalesOrderNum()"); 
		}

		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent must run before base.OnInit so that plan_frame_Init is attached
			// when base.OnInit raises Init.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged+=new EventHandler(RadioButtonList1_SelectedIndexChanged);
			this.DropDownList1.SelectedIndexChanged+=new EventHandler(DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.plan_frame_Init);
		}
		

		private void plan_frame_Init(object sender, System.EventArgs e)
		{
			// The client attributes are added on every request, postbacks included.
			myStatement();
		}
		#endregion

		#region EventHandler

		/// <summary>
		/// Copies a value chosen in a selection window into the text box whose ID is in the
		/// clickedid query parameter, then clears the session keys so the value is applied once.
		/// Whenever one of these session values is set, the query string must carry clickedid
		/// naming a TextBox on this page.
		/// </summary>
		private void myEvent()
		{
			//选择销售订单号返回参数
			if (Session["mySelectedSellOrder"] != null)
			{
				//如果输入的是文本框，给它赋值
				((System.Web.UI.WebControls.TextBox)((this.Page).FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["mySelectedSellOrder"].ToString().Trim();

				// Cleared right after use so a later load does not overwrite what the user typed.
				Session["mySelectedSellOrder"]=null;
			}

			//选择物料编码，返回给主窗体
			if (Session["mySelectedMaterielInMain2"] != null && Session["mySelectedMaterielNameInMain2"] != null)
			{
				//如果输入的是文本框，给它赋值
				((System.Web.UI.WebControls.TextBox)((this.Page).FindControl(Request.QueryString["clickedid"].ToString()))).Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
				
				// The material branch needs both the code and the name keys, but only the code is
				// written; both are cleared together.
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
			
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			//处理回传同一窗体函数方法
			myEvent();
			if(!IsPostBack)
			{
				// The first load defaults the part type to "全部" (all) and shows the sales-order
				// range, the same layout as radio index 0.
				txtQuerySelect.Text="全部";
				this.Label6.Visible = false;
				this.Label7.Visible = false;
				this.txtMaterialNum1.Visible = false;
				this.txtMaterialNum2.Visible = false;
				this.Label4.Visible = true;
				this.Label5.Visible = true;
				this.txtSalesOrderNum1.Visible = true;
				this.txtSalesOrderNum2.Visible = true; 
			}
		}
		/// <summary>
		/// 选择radiorButtonList中单选按钮分别显示normalrow和materialrow
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 shows the sales-order range, and index 1 shows the material range. Any other
			// index, such as -1 with nothing selected, leaves visibility as it was.
			if (this.RadioButtonList1.SelectedIndex.Equals(0))
			{
				this.Label6.Visible = false;
				this.Label7.Visible = false;
				this.txtMaterialNum1.Visible = false;
				this.txtMaterialNum2.Visible = false;
				this.Label4.Visible = true;
				this.Label5.Visible = true;
				this.txtSalesOrderNum1.Visible = true;
				this.txtSalesOrderNum2.Visible = true; 
			}
			else if (this.RadioButtonList1.SelectedIndex.Equals(1))
			{
				this.Label4.Visible = false;
				this.Label5.Visible = false;
				this.txtSalesOrderNum1.Visible = false;
				this.txtSalesOrderNum2.Visible = false; 
				this.Label6.Visible = true;
				this.Label7.Visible = true;
				this.txtMaterialNum1.Visible = true;
				this.txtMaterialNum2.Visible = true;
			}
		}
		/// <summary>
		/// 下拉列表中自制件，委外件，采购件传到右边文本框
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// txtQuerySelect's text is what the OK handler's switch matches, so the list item
			// texts must equal the case labels there.
			this.txtQuerySelect.Text=this.DropDownList1.SelectedItem.Text.ToString();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				// Cancel closes the parent window instead of this frame.
				JSUtil.CloseParent(this);

			}		
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				string telephone,email;
				// Only the end of the active range is required; an empty start is passed on as an
				// empty string.
				if(this.RadioButtonList1.SelectedIndex.Equals(0))
				{
					if(this.txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
					{					
						telephone = "<script language=javascript>";
						telephone+= "alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
						telephone+= "</script>";
						
						// The script key joins the field name with the current time, and the alert
						// moves focus back to the empty field before returning.
						RegisterStartupScript("txtSalesOrderNum2" + System.DateTime.Now.ToString(),telephone);	
						return;	
					}
				}
				else
				{
					// Any index other than 0, including -1, validates the material end field.
					if(this.txtMaterialNum2.Text.ToString().Trim().Equals(""))
					{					
						email = "<script language=javascript>";
						email+= "alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
						email+= "</script>";
						
						RegisterStartupScript("txtMaterialNum2" + System.DateTime.Now.ToString(),email);	
						return;	
					}
				}
				// Routing is chosen again from the radio index; with index -1 validation can pass
				// and no branch runs, so the page just posts back.
				if (this.RadioButtonList1.SelectedIndex.Equals(0))
				{
					// The trimmed part type must match a label exactly. "全部" goes to plan1, "自制件"
					// to plan2, "委外件" to plan3 and "采购件" to plan4. Any other text stores nothing
					// and does not redirect.
					switch(this.txtQuerySelect.Text.ToString().Trim())
					{
						case "全部":
							Session.Add("mystartdocno",this.txtSalesOrderNum1.Text.ToString().Trim());
							Session.Add("myenddocno",this.txtSalesOrderNum2.Text.ToString().Trim());
							// The one-argument Response.Redirect ends the request, so the break
							// after it is not reached.
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan1.aspx");
							break;
						case "自制件":
							Session.Add("mystartdocno",this.txtSalesOrderNum1.Text.ToString().Trim());
							Session.Add("myenddocno",this.txtSalesOrderNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan2.aspx");
							break;
						case "委外件":
							Session.Add("mystartdocno",this.txtSalesOrderNum1.Text.ToString().Trim());
							Session.Add("myenddocno",this.txtSalesOrderNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan3.aspx");
							break;
						case "采购件":
							Session.Add("mystartdocno",this.txtSalesOrderNum1.Text.ToString().Trim());
							Session.Add("myenddocno",this.txtSalesOrderNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan4.aspx");
							break;
					}
				}
				else if (this.RadioButtonList1.SelectedIndex.Equals(1))
				{
					// The material range uses its own session keys, mystartnum and myendnum, and
					// the plan11 to plan14 pages, in the same order as the sales-order cases.
					switch(this.txtQuerySelect.Text.ToString().Trim())
					{
						case "全部":
							Session.Add("mystartnum",this.txtMaterialNum1.Text.ToString().Trim());
							Session.Add("myendnum",this.txtMaterialNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan11.aspx");
							break;
						case "自制件":
							Session.Add("mystartnum",this.txtMaterialNum1.Text.ToString().Trim());
							Session.Add("myendnum",this.txtMaterialNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan12.aspx");
							break;
						case "委外件":
							Session.Add("mystartnum",this.txtMaterialNum1.Text.ToString().Trim());
							Session.Add("myendnum",this.txtMaterialNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan13.aspx");
							break;
						case "采购件":
							Session.Add("mystartnum",this.txtMaterialNum1.Text.ToString().Trim());
							Session.Add("myendnum",this.txtMaterialNum2.Text.ToString().Trim());
							Response.Redirect(Request.ApplicationPath + "/Purchase/Query/plan14.aspx");
							break;
					}
				}


			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help looks first for a static file in the Order help folder, then for help
				// registered in the database, and otherwise alerts the text Info(1400) returns.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Purchase\Order\plan_frame.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Order/plan_frame.htm", 250);
					return;
				}
				else if (DBUtil.IsHelpExists("Purchase/Order/plan_frame.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/plan_frame.aspx",250);
					return;
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}			
			}
		}

		#endregion
	
			/// <summary>
			/// Label4, Label5, txtSalesOrderNum1 and txtSalesOrderNum2 make up the sales-order
			/// range row, and Label6, Label7, txtMaterialNum1 and txtMaterialNum2 the material
			/// range row; the handlers above always toggle each row as a whole.
			/// </summary>
			protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
			protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
			protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
			protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
			protected System.Web.UI.WebControls.Label Label7;
			protected System.Web.UI.WebControls.Label Label6;
			protected System.Web.UI.WebControls.Label Label5;
			protected System.Web.UI.WebControls.Label Label4;
			protected System.Web.UI.WebControls.Label Label3;
			protected System.Web.UI.WebControls.Label Label2;
			protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
			protected System.Web.UI.WebControls.TextBox txtQuerySelect;
			protected System.Web.UI.WebControls.DropDownList DropDownList1;
			protected System.Web.UI.WebControls.Label Label1;
			protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
			
	}
}
