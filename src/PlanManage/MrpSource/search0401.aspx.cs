/*
 * Lets the user pick a start and end value for one of three fields chosen in RadioButtonList1,
 * either by typing or through a picker dialog, and hands the range back to the window that opened
 * this page. Hidden1 carries a small state machine across postbacks. "Start" or "End" opens the
 * dialog for the chosen field and moves the state on to "StartValue" or "EndValue". The postback
 * after that copies whatever the dialog left in session into the matching text box and resets
 * Hidden1. The OK button stores the range in session as a three-element array and closes the
 * window with returnValue "SubmitForm".
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// search0401 的摘要说明。
	/// </summary>
	public class search0401 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label lblE;
		protected System.Web.UI.WebControls.Label lblS;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			txtStart.Attributes.Add("ondblclick","DblClickStart();");
			txtEnd.Attributes.Add("ondblclick","DblClickEnd();");

			// Both labels repeat the chosen field's text; this needs an item selected in
			// RadioButtonList1, since SelectedItem is otherwise null.
			lblE.Text = lblS.Text = RadioButtonList1.SelectedItem.Text;
			lblE.ForeColor = Color.Blue;

			switch(Hidden1.Value)
			{
				case "Start":
					// The state moves on before the dialog opens, so the postback that follows the
					// dialog takes the StartValue branch and collects the result.
					Hidden1.Value = "StartValue";
					switch(RadioButtonList1.SelectedItem.Text)
					{
						case "物料编号":
							JSUtil.OpenDialog(this,"mater.aspx",680,480,"search0401");
							break;
						case "销售订单号":
							// Only the sales-order picker stores this filter string in session,
							// and it does so before that dialog opens.
							Session.Add("RowFilterQueryString" , "状态 IN ('09','N')");
							JSUtil.OpenDialog(this,"IdCommonPage.aspx",500,330,"search0401");
							break;
						case "预完工日":
							JSUtil.OpenDialog(this,"date.aspx",230,215,"search0401");
							break;
						default:
							break;
					}
					break;
				case "StartValue":
					Hidden1.Value = null;
					// Session keys are checked in a fixed order (sales order, date, material
					// number), and only the first non-null one is used; it is then set to null so
					// a later postback cannot pick up the same value again.
					if(Session["SalesNo_IdCommonPage01"] != null)
					{
						txtStart.Text = Session["SalesNo_IdCommonPage01"].ToString();
						Session["SalesNo_IdCommonPage01"] = null;
					}
					else if(Session["ChooseDate"] != null)
					{
						txtStart.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					else if(Session["ChooseMaterNo"] != null)
					{
						txtStart.Text = Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;
					}
					break;
				case "End":
					Hidden1.Value = "EndValue";
					switch(RadioButtonList1.SelectedItem.Text)
					{
						case "物料编号":
							JSUtil.OpenDialog(this,"mater.aspx",680,480,"search0401");
							break;
						case "销售订单号":
							Session.Add("RowFilterQueryString" , "状态 IN ('09','N')");
							JSUtil.OpenDialog(this,"IdCommonPage.aspx",500,330,"search0401");
							break;
						case "预完工日":
							JSUtil.OpenDialog(this,"date.aspx",230,215,"search0401");
							break;
						default:
							break;
					}
					break;
				case "EndValue":
					// Same lookup as the start branch, but the value goes into txtEnd.
					Hidden1.Value = null;
					if(Session["SalesNo_IdCommonPage01"] != null)
					{
						txtEnd.Text = Session["SalesNo_IdCommonPage01"].ToString();
						Session["SalesNo_IdCommonPage01"] = null;
					}
					else if(Session["ChooseDate"] != null)
					{
						txtEnd.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					else if(Session["ChooseMaterNo"] != null)
					{
						txtEnd.Text = Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;
					}
					break;
				// Any other value, including an empty one, just resets the state.
				default:
					Hidden1.Value = null;
					break;	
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Switching the field type clears both boxes, then sizes both to the new type:
			// material numbers get width 150 and up to 20 characters, sales order numbers get 80
			// and 9, and dates get 100 and 10.
			this.txtStart.Text = this.txtEnd.Text = null;

			switch(RadioButtonList1.SelectedItem.Text)
			{
				case "物料编号":
					this.txtStart.Width = this.txtEnd.Width = 150;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 20;
					break;
				case "销售订单号":
					this.txtStart.Width = this.txtEnd.Width = 80;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 9;
					break;
				case "预完工日":
					this.txtStart.Width = this.txtEnd.Width = 100;
					this.txtStart.MaxLength = this.txtEnd.MaxLength = 10;
					break;
				default:
					break;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of the sender.
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnOk")
			{
				// The array holds [0] the start, [1] the end and [2] the selected field's text. A
				// blank end falls back to the start, so start "A1" with no end gives
				// {"A1","A1",field}, a single-value range.
				String[] arrForeNo = {"","",""};

				arrForeNo[0] = this.txtStart.Text.Trim();			

				if (this.txtEnd.Text.Trim() == "")
				{
					arrForeNo[1] = arrForeNo[0];
				}
				else
				{
					arrForeNo[1] = this.txtEnd.Text.Trim();
				}

				arrForeNo[2] = this.RadioButtonList1.SelectedItem.Text;

				// For dates, each non-empty bound must parse with Convert.ToDateTime; any failure
				// shows an alert and returns before anything is stored, leaving the window open.
				if(arrForeNo[0] != "" && arrForeNo[2].Equals("预完工日") )
				{
					try
					{
						DateTime dt = Convert.ToDateTime(arrForeNo[0]);
					}
					catch
					{
						JSUtil.Alert(this,"输入日期格式不正确");
						return;
					}
				}

				if(arrForeNo[1] != "" && arrForeNo[2].Equals("预完工日") )
				{
					try
					{
						DateTime dt = Convert.ToDateTime(arrForeNo[1]);
					}
					catch
					{
						JSUtil.Alert(this,"输入日期格式不正确");
						return;
					}
				}
				
				Session.Add("ForeNo_search0401" , arrForeNo);

				// returnValue is set before the window closes, which tells the opener that a range
				// was submitted.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}	
		}
	}
}
