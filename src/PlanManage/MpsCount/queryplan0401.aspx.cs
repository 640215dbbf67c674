/*
 * Dialog that collects query conditions. A radio list picks "销售订单" or "料品", a drop-down picks a
 * type, and two text boxes take start and end values. Hidden1 drives a two-step exchange with a
 * picker window: "startclicked" or "endclicked" opens the picker, and "start" or "end" on a later
 * postback copies the picker's Session result into the matching box. Confirm stores the choices in
 * Session and closes the window with a return value for the opener.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;//文件状态相关
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
namespace brametra.PlanManage.MpsCount
{
	public class queryplan0401 : System.Web.UI.Page
	{
		/// <summary>
		/// Hidden1 keeps the picker exchange state across postbacks, and an empty value means no
		/// exchange is pending.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The client double-click handlers are attached on every load, and the pending picker
			// step is then handled.
			TextBox1.Attributes.Add("ondblclick","startclick()");
			TextBox2.Attributes.Add("ondblclick","endclick()");
			this.ActionByDblclick();
		}
		
		//添加TextBox1或者TextBox2双击事件
		private void ActionByDblclick()
		{
			// For example, "startclicked" opens the picker and sets "start". The next postback
			// then sees "start", fills TextBox1 from Session and clears Hidden1.
			switch(this.Hidden1.Value)
			{
				case "startclicked":
					this.Hidden1.Value="start";
					// This assumes RadioButtonList1 has a selected item, since SelectedItem is
					// read without a check.
					switch (this.RadioButtonList1.SelectedItem.Text.ToString())
					{
						case "销售订单":
							brametra.JSUtil.OpenDialog(this,"publicframe.aspx",500,330,"queryplan0401");
							break;
						case "料品":
							// The material picker reads its query from Session
							// "materpublicselect". The query lists distinct materials that appear
							// in 计划管理_供需主表 and maps the 购制 code to a label.
							Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_供需主表 ON 物料档案_基本档案.物料编号 = 计划管理_供需主表.物料编号 "); 
							brametra.JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"queryplan0401");
							break;
					}
					break;
				case "start":
					// Clearing Hidden1 ends the exchange, so later postbacks do not read Session
					// again.
					this.Hidden1.Value=null;
					switch (this.RadioButtonList1.SelectedItem.Text.ToString())
					{
						case "销售订单":
							// Each picker returns its value under its own key:
							// "MpsCountpublicframe-return" for orders and "publicMaterID" for
							// materials. The key is nulled after reading so a stale value is never
							// reused.
							if(Session["MpsCountpublicframe-return"] != null)
							{
								this.TextBox1.Text = Session["MpsCountpublicframe-return"].ToString();
								Session["MpsCountpublicframe-return"] =null;
							}
							break;
						case "料品":
							if(Session["publicMaterID"] != null)
							{
								this.TextBox1.Text = Session["publicMaterID"].ToString();
								Session["publicMaterID"] =null;
							}
							break;
					}
					break;
				// The end branch mirrors the start branch but fills TextBox2.
				case "endclicked":
					this.Hidden1.Value="end";
					switch (this.RadioButtonList1.SelectedItem.Text.ToString())
					{
						case "销售订单":
							brametra.JSUtil.OpenDialog(this,"publicframe.aspx",500,330,"queryplan0401");
							break;
						case "料品":
							Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 计划管理_供需主表 ON 物料档案_基本档案.物料编号 = 计划管理_供需主表.物料编号 "); 
							brametra.JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"queryplan0401");
							break;
					}
					break;
				case "end":
					this.Hidden1.Value=null;
					switch (this.RadioButtonList1.SelectedItem.Text.ToString())
					{
						case "销售订单":
							if(Session["MpsCountpublicframe-return"] != null)
							{
								this.TextBox2.Text = Session["MpsCountpublicframe-return"].ToString();
								Session["MpsCountpublicframe-return"] =null;
							}
							break;
						case "料品":
							if(Session["publicMaterID"] != null)
							{
								this.TextBox2.Text = Session["publicMaterID"].ToString();
								Session["publicMaterID"] =null;
							}
							break;
					}
					break;
				default:
					break;
			}			
		}

		//根据选项改变标签的值
		private void LabelByChoose()
		{
			// Both boxes are cleared when the mode changes, so a value picked for one mode is not
			// carried into the other.
			TextBox1.Text=TextBox2.Text=null;
			switch (this.RadioButtonList1.SelectedItem.Text.ToString())
			{
				case "销售订单":
					// Order numbers get narrower boxes (100) and labels further left (24px) than
					// material numbers (150 and 46px).
					TextBox1.Width= TextBox2.Width = 100;
					this.Label1.Attributes.Add("style","Z-INDEX: 104; LEFT: 24px; POSITION: absolute; TOP: 121px");
					this.Label2.Attributes.Add("style","Z-INDEX: 105; LEFT: 24px; POSITION: absolute; TOP: 155px");
					Label1.Text = "起始  销售订单号码:";
					Label2.Text = "结束  销售订单号码:";
					break;
				case "料品":
					TextBox1.Width= TextBox2.Width = 150;
					this.Label1.Attributes.Add("style","Z-INDEX: 104; LEFT: 46px; POSITION: absolute; TOP: 121px");
					this.Label2.Attributes.Add("style","Z-INDEX: 105; LEFT: 46px; POSITION: absolute; TOP: 155px");
					Label1.Text = "起始  物料编号:";
					Label2.Text = "结束  物料编号:";
					break;
				default:
					break;
			}
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.LabelByChoose();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is identified by the text its ToString returns, so these strings must
			// match the toolbar button IDs.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
				{
					// The positions are fixed: 0 is the mode, 1 is the type text, 2 is the start
					// value and 3 is the end value. The reader of "choosevalue-queryplan0401"
					// depends on this order.
					string[] str = new string[4];
					str[0]=this.RadioButtonList1.SelectedItem.Text.ToString();
					str[1]=this.DropDownList1.SelectedItem.Text.ToString();
					str[2]=TextBox1.Text.Trim();
					str[3]=TextBox2.Text.Trim();
					Session.Add("choosevalue-queryplan0401",str);
					// "SubmitForm" is set as window.returnValue before the window closes, so the
					// opener receives it as the dialog's result.
					brametra.JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					brametra.JSUtil.CloseWindow(this);
					break;
				}
				case "ToolbarButton - btnCancel":
				{
					brametra.JSUtil.CloseWindow(this);
					break;
				}
				default:
					break;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
