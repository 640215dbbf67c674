/*
 * Runs the criteria form of a shipment query page that sits in a frame beside a toolbar frame and
 * a results frame. When the toolbar's OK button sets Session["Event"] to "Query" and posts this
 * form, Page_Load validates the fields of the query mode picked in ddlQuery (indexes 0 to 3). It
 * then stores a five-string criteria array in Session["strMain"] and emits script that submits the
 * results frame's form with a matching Event value. Page_Load also copies values that picker
 * dialogs left in session keys into the matching text boxes. Init shows only the first field
 * group, and a ddlQuery change shows the group for the new index.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		queryshipment_main 的摘要说明。
	/// </summary>
	public class queryshipment_main : System.Web.UI.Page
	{
		/// <summary>
		/// Controls bound from the page markup; the IDs of the twelve text boxes and twelve labels
		/// must equal the member names of Box and Lab, because InvisibleAll finds them by those
		/// names.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label LabProductID;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.Label LabProductName;
		protected System.Web.UI.WebControls.TextBox txtProductName;
		protected System.Web.UI.WebControls.Label LabBodClass;
		protected System.Web.UI.WebControls.CheckBox CBoxOP;
		protected System.Web.UI.WebControls.CheckBox CBoxCL;
		protected System.Web.UI.WebControls.TextBox txtBodID;
		protected System.Web.UI.WebControls.Label txtStatus;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.Label LabDate3;
		protected System.Web.UI.WebControls.TextBox txtDate3;
		protected System.Web.UI.WebControls.Label LabClientID3;
		protected System.Web.UI.WebControls.TextBox txtClientID3;
		protected System.Web.UI.WebControls.Label LabClientName3;
		protected System.Web.UI.WebControls.TextBox txtClientName3;
		protected System.Web.UI.WebControls.Label LabDate4;
		protected System.Web.UI.WebControls.TextBox txtDate4;
		protected System.Web.UI.WebControls.Label LabClientID4;
		protected System.Web.UI.WebControls.TextBox txtClientID4;
		protected System.Web.UI.WebControls.Label LabClientName4;
		protected System.Web.UI.WebControls.TextBox txtClientName4;
		protected System.Web.UI.WebControls.Label LabDate2;
		protected System.Web.UI.WebControls.Label LabSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesName2;
		protected System.Web.UI.WebControls.Label LabSalesName2;
		protected System.Web.UI.WebControls.DropDownList ddlQuery;
		protected System.Web.UI.WebControls.RadioButtonList Rbtn1;
		protected System.Web.UI.WebControls.Label LabBodID;

		#region label and textbox Enum define
		/// <summary>
		/// Each member name is used as a control ID; InvisibleAll walks the values 0 to 11, so this
		/// enum must keep exactly twelve members, all matching real TextBox IDs.
		/// </summary>
		private enum Box
		{
			txtSalesName2,
			txtSalesID2,
			txtDate2,
			txtClientID3,
			txtClientName3,
			txtDate3,
			txtClientName4,
			txtDate4,
			txtClientID4,
			txtBodID,
			txtProductID,
			txtProductName,
		}

		/// <summary>
		/// Label counterpart of Box, with the same rules: twelve members, each the ID of a Label on
		/// the page.
		/// </summary>
		private enum Lab
		{
			LabSalesID2,
			LabDate2,
			LabSalesName2,
			LabClientName3,
			LabClientID3,
			LabDate3,
			LabClientName4,
			LabDate4,
			LabClientID4,
			LabBodID,
			LabProductName,
			LabProductID
		}
		#endregion

		/// <summary>
		/// Runs the pending query first, while the boxes still hold the posted values, and only
		/// then copies in any values returned from picker dialogs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Put user code to initialize the page here
			EventDealWith();
			
			//处理文本框双击事件
			Text_OnDlbClick();
		}

		/// <summary>
		/// Session["Event"] is cleared before InspectData runs, so a later load of this page
		/// without a new toolbar click does not query again.
		/// </summary>
		private void EventDealWith()
		{
			if(Session["Event"] != null)
			{
				//跳转事件处理
				switch(Session["Event"].ToString())
				{
					case "Query":
						//删除session变量
						Session["Event"] = null;
		
						// InspectData reports its own failures to the user through alerts and
						// focus script, so nothing more is done with the result here.
						bool blCreated = InspectData();
						break;
			    }
			}
		}

		/// <summary>
		/// Finishes the round trip a double-clicked box starts: the clickedid query value names the
		/// box, and a Date or ClientID session value is written into it. Other session keys fill
		/// fixed boxes whatever clickedid says. If clickedid is txtBodID and none of those keys is
		/// set, a chooser dialog opens instead. Each consumed key is cleared so it is applied once.
		/// </summary>
		private void Text_OnDlbClick()
		{
			// Date wins over ClientID when both are set; FindControl must return a TextBox with
			// that ID, or the cast or the Text assignment throws.
			if(Session["Date"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["Date"].ToString().Trim();
				Session["Date"] = null;
			}
			else if(Session["ClientID"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClientID"].ToString().Trim();
				// Either client box may have been the target, so both names are refreshed; each
				// call reads only its own ID box, leaving the other name in step with its current
				// ID.
				this.txtClientID3_TextChanged(null,null);
				this.txtClientID4_TextChanged(null,null);
				Session["ClientID"] = null;
			}
			else
			{
				if(Session["BomID"] != null)
				{
					// The product name is looked up as soon as the ID is filled, the same way a
					// typed change would.
					this.txtProductID.Text = Session["BomID"].ToString().Trim();
					this.txtProductID_TextChanged(null,null);
					Session.Remove("BomID");
				}
				if(Session["PersonnalID"] != null)
				{
					this.txtSalesID2.Text = Session["PersonnalID"].ToString().Trim();
					this.txtSalesID2_TextChanged(null,null);
					Session.Remove("PersonnalID");
				}
				// CancelID and BodID both target txtBodID; only one is applied per load, and if
				// both are set, BodID stays in session until a later load.
				if(Session["CancelID"] != null)
				{
					this.txtBodID.Text = Session["CancelID"].ToString().Trim();	
					Session["CancelID"] = null;
				}
				else if(Session["BodID"] != null)
				{
					this.txtBodID.Text = Session["BodID"].ToString().Trim();	
					Session["BodID"] = null;
				}
				else if(Request.QueryString["clickedid"] != null && Request.QueryString["clickedid"].ToString() == "txtBodID")
				{
					// Radio index 0 opens the number chooser and index 1 the cancel-ID chooser; no
					// selection (-1) or any other index opens nothing.
					switch(Rbtn1.SelectedIndex)
					{
						case 0:
							JSUtil.OpenDialog(this,
								"bodNumber_choose.aspx",
								250,500,"queryshipment_main");
							break;
						case 1:
							JSUtil.OpenDialog(this,
								"cancelid_choose.aspx",
								250,500,"queryshipment_main");
							break;
						default:
							break;
					}
					// Points the form's action at the bare page URL, without the clickedid query
					// value that led into this branch.
					JSUtil.ExecuteBlock(this,"queryshipment_main.action=\"queryshipment_main.aspx\"");
				}
			}
		}


		#region 数据检查和Session值保存
		/// <summary>
		/// One case per ddlQuery index: check the required field, save the criteria, then set the
		/// results frame form's action with a case-specific Event and submit it. Returns false only
		/// when a check fails; an index outside 0 to 3 does nothing and returns true.
		/// </summary>
		private bool InspectData()
		{
			switch(ddlQuery.SelectedIndex)
			{
				case 0:
					//检查文本框中的内容，保存数据
					//检查物料编号和仓库编号
					if(this.txtProductID.Text == "")
					{
						JSUtil.Alert(this,"物料编号不能为空！");
						JSUtil.Focus(this,"window.document.all.txtProductID");
						return false;
					}

					// Failing the check alerts the user, then focuses and selects the box so it
					// can be retyped.
					if(!IVUtil.InspectProductID(txtProductID.Text))
					{
						JSUtil.Alert(this,"您输入的物料编号有误！");
						JSUtil.Focus(this,"window.document.all.txtProductID");
						JAUtil.Select(this,"window.document.all.txtProductID");
						return false;
					}
					
					// Session["strMain"] must be written before the results frame is submitted,
					// since that request reads the criteria from session.
					SaveFirstData();
					//传递session变量
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].queryshipment_below.action=\"queryshipment_below.aspx?Event=FirstQuery\";");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].queryshipment_below");

					break;

				case 1:
					//检查文本框中的内容，保存数据
					//检查日期和领料单位编号
					if(this.txtDate2.Text == "")
					{
						JSUtil.Alert(this,"单据日期不能为空！");
						JSUtil.Focus(this,"window.document.all.txtDate2");
						return false;
					}
					else if(!IVUtil.InspectDate(this.txtDate2.Text))
					{
						JSUtil.Alert(this,"您输入的单据日期有误！");
						JSUtil.Focus(this,"window.document.all.txtDate2");
						JAUtil.Select(this,"window.document.all.txtDate2");
						return false;
					}

					// Only the date is required here; the sales ID is saved as typed, and may be
					// empty.
					SaveSecondData();
					//传递session变量
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].queryshipment_below.action=\"queryshipment_below.aspx?Event=SecondQuery\";");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].queryshipment_below");
					break;
				case 2:
					//检查文本框中的内容，保存数据
					//检查日期和领料单位编号
					if(this.txtDate3.Text == "")
					{
						JSUtil.Alert(this,"单据日期不能为空！");
						JSUtil.Focus(this,"window.document.all.txtDate3");
						return false;
					}
					else if(!IVUtil.InspectDate(this.txtDate3.Text))
					{
						JSUtil.Alert(this,"您输入的单据日期有误！");
						JSUtil.Focus(this,"window.document.all.txtDate3");
						JAUtil.Select(this,"window.document.all.txtDate3");
						return false;
					}

					// The client ID in this mode is optional and saved as typed.
					SaveThirdData();
					//传递session变量
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].queryshipment_below.action=\"queryshipment_below.aspx?Event=ThirdQuery\";");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].queryshipment_below");

					break;

				case 3:
					//检查文本框中的内容，保存数据
					//检查客户编号和单据日期
					if(this.txtClientID4.Text == "")
					{
						JSUtil.Alert(this,"客户编号不能为空！");
						JSUtil.Focus(this,"window.document.all.txtClientID4");
						return false;
					}
					else if(!IVUtil.InspectClientID(this.txtClientID4.Text))
					{
						JSUtil.Alert(this,"您输入的客户编号有误！");
						JSUtil.Focus(this,"window.document.all.txtClientID4");
						JAUtil.Select(this,"window.document.all.txtClientID4");
						return false;
					}
					// In the fourth mode the date is optional, but when given it must pass the
					// date check.
					if(this.txtDate4.Text != "")
					{
						if(!IVUtil.InspectDate(this.txtDate4.Text.ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的单据日期有误！");
							JSUtil.ExecuteStartup(this,"window.document.all.txtDate4.focus();\n window.document.all.txtDate4.select(); ");
							return false;
						}
					}

					SaveFourthData();
					//传递session变量
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].queryshipment_below.action=\"queryshipment_below.aspx?Event=FourthQuery\";");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].queryshipment_below");

					break;

				default:
					break;
			}

			return true;
		}

		/// <summary>
		/// Builds the criteria array the results page reads: [0] product ID, [1] number box, [2]
		/// "1" for radio index 0 and "2" otherwise (including no selection), [3] "CL" or "", [4]
		/// "OP" or "". Example: "A01", empty number, second radio, both boxes ticked gives
		/// {"A01","","2","CL","OP"}.
		/// </summary>
		private void SaveFirstData()
		{
			string [] strData = new string[5];

			strData[0] = this.txtProductID.Text.Trim();

			strData[1] = this.txtBodID.Text.Trim();

			if(Rbtn1.SelectedIndex == 0)
				strData[2] = "1";
			else
				strData[2] = "2";

			if(this.CBoxCL.Checked == true)
				strData[3] = "CL";
			else
				strData[3] = "";

			if(this.CBoxOP.Checked == true)
				strData[4] = "OP";
			else
				strData[4] = "";

			// Session.Add overwrites an existing item of the same name, so each query replaces the
			// previous criteria.
			Session.Add("strMain",strData);
		}

		/// <summary>
		/// Same five-slot layout as SaveFirstData, with the date in [0] and the sales ID in [1].
		/// </summary>
		private void SaveSecondData()
		{
			string [] strData = new string[5];

			strData[0] = this.txtDate2.Text.Trim();

			strData[1] = this.txtSalesID2.Text.Trim();

			if(Rbtn1.SelectedIndex == 0)
				strData[2] = "1";
			else
				strData[2] = "2";

			if(this.CBoxCL.Checked == true)
				strData[3] = "CL";
			else
				strData[3] = "";

			if(this.CBoxOP.Checked == true)
				strData[4] = "OP";
			else
				strData[4] = "";

			Session.Add("strMain",strData);
		}

		/// <summary>
		/// Same layout, with the third group's date and client ID.
		/// </summary>
		private void SaveThirdData()
		{
			string [] strData = new string[5];

			strData[0] = this.txtDate3.Text.Trim();

			strData[1] = this.txtClientID3.Text.Trim();

			if(Rbtn1.SelectedIndex == 0)
				strData[2] = "1";
			else
				strData[2] = "2";

			if(this.CBoxCL.Checked == true)
				strData[3] = "CL";
			else
				strData[3] = "";

			if(this.CBoxOP.Checked == true)
				strData[4] = "OP";
			else
				strData[4] = "";

			Session.Add("strMain",strData);
		}

		/// <summary>
		/// Same layout; [0] may be an empty string because the date is optional in this mode.
		/// </summary>
		private void SaveFourthData()
		{
			string [] strData = new string[5];

			strData[0] = this.txtDate4.Text.Trim();

			strData[1] = this.txtClientID4.Text.Trim();

			if(Rbtn1.SelectedIndex == 0)
				strData[2] = "1";
			else
				strData[2] = "2";

			if(this.CBoxCL.Checked == true)
				strData[3] = "CL";
			else
				strData[3] = "";

			if(this.CBoxOP.Checked == true)
				strData[4] = "OP";
			else
				strData[4] = "";

			Session.Add("strMain",strData);
		}
		#endregion

		#region 界面相关
		/// <summary>
		/// Hides every label and box of every group by casting 0 to 11 to Box and Lab and looking
		/// up each name; a missing ID makes FindControl return null and the assignment throw.
		/// </summary>
		private void InvisibleAll()
		{
			for(int i = 0; i < 12; i++)
			{
				((TextBox)this.Page.FindControl(((Box)i).ToString())).Visible = false;
				((Label)this.Page.FindControl(((Lab )i).ToString())).Visible = false;
			}
		}

		/// <summary>
		/// The Visible methods only switch controls on, so callers hide every group first.
		/// </summary>
		private void VisibleFirst()
		{
			LabBodID.Visible = true;
			LabProductID.Visible = true;
			LabProductName.Visible = true;

			txtBodID.Visible = true;
			txtProductID.Visible = true;
			txtProductName.Visible = true;
		}

		private void VisibleSecond()
		{
			LabSalesName2.Visible = true;
			LabDate2.Visible = true;
			LabSalesID2.Visible = true;

			txtDate2.Visible = true;
			txtSalesID2.Visible = true;
			txtSalesName2.Visible = true;
		}

		private void VisibleThird()
		{
			LabClientID3.Visible = true ;
			LabClientName3.Visible = true;
			LabDate3.Visible = true;

			txtClientID3.Visible = true;
			txtClientName3.Visible = true;
			txtDate3.Visible = true;
		}

		private void VisibleFourth()
		{
			LabClientID4.Visible = true ;
			LabClientName4.Visible = true;
			LabDate4.Visible = true;

			txtClientID4.Visible = true;
			txtClientName4.Visible = true;
			txtDate4.Visible = true;
		}
		#endregion

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises Init, and
		/// queryshipment_main_Init is subscribed inside InitializeComponent.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			//注册事件
			this.ddlQuery.SelectedIndexChanged += new System.EventHandler(this.ddlQuery_SelectedIndexChanged);
			this.txtProductID.TextChanged += new System.EventHandler(this.txtProductID_TextChanged);
			this.txtDate3.TextChanged += new System.EventHandler(this.txtDate3_TextChanged);
			this.txtClientID3.TextChanged += new System.EventHandler(this.txtClientID3_TextChanged);
			this.txtDate4.TextChanged += new System.EventHandler(this.txtDate4_TextChanged);
			this.txtClientID4.TextChanged += new System.EventHandler(this.txtClientID4_TextChanged);
			this.txtDate2.TextChanged += new System.EventHandler(this.txtDate2_TextChanged);
			this.txtSalesID2.TextChanged += new System.EventHandler(this.txtSalesID2_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryshipment_main_Init);
		}

		#endregion

		/// <summary>
		/// Runs on every request, postbacks included: it hides all groups, shows the product group,
		/// and adds the client double-click handlers.
		/// </summary>
		private void queryshipment_main_Init(object sender, System.EventArgs e)
		{
			InvisibleAll();
			
			VisibleFirst();
			//添加属性
			this.txtProductID.Attributes.Add("Ondblclick","dblClickProductID()");
			this.txtBodID.Attributes.Add("Ondblclick","dblClickBodID()");
			this.txtDate2.Attributes.Add("Ondblclick","dblClickDate()");
			this.txtDate3.Attributes.Add("Ondblclick","dblClickDate()");
			this.txtClientID3.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtClientID4.Attributes.Add("Ondblclick","dblClickClientID()");
			this.txtSalesID2.Attributes.Add("Ondblclick","dblClickSalesID()");
		}

		/// <summary>
		/// Indexes 0 to 3 show the same field groups that InspectData validates for those indexes.
		/// </summary>
		private void ddlQuery_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlQuery.SelectedIndex)
			{
				case 0:
					InvisibleAll();
					VisibleFirst();
					break;
				case 1:
					InvisibleAll();
					VisibleSecond();
					break;
				case 2:
					InvisibleAll();
					VisibleThird();
					break;
				case 3:
					InvisibleAll();
					VisibleFourth();
					break;
				default:
					break;
			}
		}

		#region 控件的textchange过程实现
		/// <summary>
		/// An empty ID clears the name without a lookup; otherwise the trimmed ID is resolved
		/// through GNUtil.
		/// </summary>
		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtProductID.Text != "")
				this.txtProductName.Text = GNUtil.GetProductNameByProductID(this.txtProductID.Text.ToString().Trim());
			else
				this.txtProductName.Text = "";

		}

		/// <summary>
		/// Registered in InitializeComponent, but these handlers have empty bodies.
		/// </summary>
		private void txtDate2_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txtDate3_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txtDate4_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Same pattern as the product lookup, for the fourth group's client name.
		/// </summary>
		private void txtClientID4_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtClientID4.Text != "")
				this.txtClientName4.Text = GNUtil.GetClientName(this.txtClientID4.Text.ToString().Trim());
			else
				this.txtClientName4.Text = "";
	
		}

		private void txtClientID3_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtClientID3.Text != "")
				this.txtClientName3.Text = GNUtil.GetClientName(this.txtClientID3.Text.ToString().Trim());
			else
				this.txtClientName3.Text = "";
		}

		/// <summary>
		/// Also called directly from Text_OnDlbClick after a picked person ID is copied in.
		/// </summary>
		private void txtSalesID2_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtSalesID2.Text != "")
				this.txtSalesName2.Text = GNUtil.GetSalesNameBySalesID(this.txtSalesID2.Text.ToString().Trim());
			else
				this.txtSalesName2.Text = "";
		}
		#endregion
	}
}
