/*
 * Dialog that collects a start and end value for either sales order numbers or material IDs, as
 * chosen in RadioButtonList1, plus a type code from DropDownList1. Hidden1 carries a step between
 * postbacks: startClick or endClick opens a picker and turns into start or end. The postback after
 * that copies the picked value from session into the matching box. Confirm stores the radio text,
 * the type value and the trimmed range under queryplan04_* keys for queryplan02 and closes with
 * return value SubmitForm.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DataTransformService;
using System.Web.Services;
using Microsoft.Web.UI.WebControls;
using System.Drawing.Drawing2D;



namespace brametra.PlanManage.MrpManage
{
	public class queryplan0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request; both labels echo the selected radio text, which needs an item
			// to be selected.
			lblEnd.Text=lblStart.Text=this.RadioButtonList1.SelectedItem.Text;
			this.txtEnd.BackColor=this.txtStart.BackColor=System.Drawing.Color.White;
			this.txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			this.txtEnd.Attributes.Add("ondblclick","txtDblClick2();");
			switch(this.Hidden1.Value)
			{
				// Material IDs are picked in ../MrpSource/mater.aspx and anything else in
				// queryplan05.aspx, both opened under the name queryplan0401.
				case "startClick":
					this.Hidden1.Value="start";
					if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"queryplan0401");
					}
					else
					{
						JSUtil.OpenDialog(this,"queryplan05.aspx",500,330,"queryplan0401");
					}
					break;
				case "endClick":
					this.Hidden1.Value="end";
					if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"queryplan0401");
					}
					else
					{
						JSUtil.OpenDialog(this,"queryplan05.aspx",500,330,"queryplan0401");
					}
					break;
				case "start":
					// Clearing Hidden1 makes later postbacks fall to the default case, so a pick
					// is copied once. ChooseMaterNo is used only in material mode when it is set.
					// Otherwise the box gets SalesId_queryplan0501, or is emptied when that key is
					// unset.
					this.Hidden1.Value=null;
					if(Session["ChooseMaterNo"]!=null && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						this.txtStart.Text=Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"]=null;
					}else
					{
						this.txtStart.Text=(Session["SalesId_queryplan0501"]==null?null:Session["SalesId_queryplan0501"].ToString());
						Session["SalesId_queryplan0501"]=null;
					}
					break;
				case "end":
					this.Hidden1.Value=null;
					if(Session["ChooseMaterNo"]!=null && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						this.txtEnd.Text=Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"]=null;
					}else
					{
						this.txtEnd.Text=(Session["SalesId_queryplan0501"]==null?null:Session["SalesId_queryplan0501"].ToString());
						Session["SalesId_queryplan0501"]=null;
					}
					break;
				default:
					this.Hidden1.Value=null;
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
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged+=new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//绑定界面
			this.txtEnd.Width=this.txtStart.Width=100;
			// Switching kind empties both boxes, since a range of one kind means nothing for the
			// other; material IDs get boxes 120 wide instead of 100.
			this.txtEnd.Text=this.txtStart.Text=null;
			if (this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
			{
				this.txtEnd.Width=this.txtStart.Width=120;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of the sender, so changing a button ID
			// breaks this match.
			if (sender.ToString()=="ToolbarButton - btnConfirm")
			{
				//传递单据条件数据
				string[] strArrInputData=new string[2];
				strArrInputData[0]=this.txtStart.Text.Trim();
				strArrInputData[1]=this.txtEnd.Text.Trim();

				// queryplan02 compares this title with the literals 销售订单 and 物料编号, so the radio
				// texts must match them exactly; the type is matched there against M, P and W.
				Session.Add("queryplan04_title",this.RadioButtonList1.SelectedItem.Text);
				Session.Add("queryplan04_type",this.DropDownList1.SelectedItem.Value);
				Session.Add("queryplan04_data",strArrInputData);
				//关闭窗口
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
		}
	}
}
