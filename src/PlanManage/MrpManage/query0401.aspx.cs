/*
 * Dialog that collects a start key and an end key of the type picked in RadioButtonList1 and hands
 * them to its opener through session. Hidden1 drives a round trip for each box: the value
 * startClick or endClick opens a picker dialog and records which box is waiting. A later postback
 * with start or end copies the picked value from session into that box. Confirm stores the title
 * and both trimmed keys, sets window.returnValue and closes the window.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MrpManage
{
	public class query0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		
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
		private void Page_Load(object sender, System.EventArgs e)
		{
			//获得标签1的内容
			lblEnd.Text = lblStart.Text = RadioButtonList1.SelectedItem.Text;

			//设置txtbox的颜色为白色
			txtStart.BackColor = txtEnd.BackColor = Color.White;
			//设置双击事件
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			// Each text box calls its own double-click script, which lets a postback tell the
			// start box from the end box.
			txtEnd.Attributes.Add("ondblclick","txtDblClick2();");
			// Each case either advances Hidden1 from click to waiting or clears it. Example:
			// startClick opens the picker and leaves start; the next postback fills txtStart and
			// clears Hidden1.
			switch(Hidden1.Value)
			{
				case "startClick":
					Hidden1.Value = "start";
					if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
						JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"query0401");
					else
						JSUtil.OpenDialog(this,"print02.aspx",500,330,"query0401");
					break;
				case "endClick":
					Hidden1.Value = "end";
					if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
						JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"query0401");
					else
					JSUtil.OpenDialog(this,"print02.aspx",500,330,"query0401");

					break;
				// In 物料编号 mode the material pick takes priority; otherwise the print0201 value is
				// used. Each session value is cleared once it is read so it is not reused, and the
				// box is emptied when neither value is present.
				case "start":
					Hidden1.Value = null;
					if((Session["ChooseMaterNo"] != null) && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						txtStart.Text =  Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;
					}
					else if(Session["ForecastNo_MrpManage_print0201"] != null)
					{
						txtStart.Text =  Session["ForecastNo_MrpManage_print0201"].ToString();
						Session["ForecastNo_MrpManage_print0201"] = null;
					}
					else
						txtStart.Text = null;

					break;
				case "end":
					Hidden1.Value = null;
					if((Session["ChooseMaterNo"] != null) && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
					{
						txtEnd.Text =  Session["ChooseMaterNo"].ToString();
						
						Session["ChooseMaterNo"] = null;
					}
					else if(Session["ForecastNo_MrpManage_print0201"] != null)
					{
						txtEnd.Text =  Session["ForecastNo_MrpManage_print0201"].ToString();
						Session["ForecastNo_MrpManage_print0201"] = null;
					}
					else
						txtEnd.Text = null;
					break;
				default:
					Hidden1.Value = null;
					break;
			}
			
		}

		/// <summary>
		/// Switching the key type clears both boxes, because keys of the old type no longer apply.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			txtEnd.Text = txtStart.Text = null;
			if(RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
				txtEnd.Width = txtStart.Width = 120;
			else txtEnd.Width = txtStart.Width = 100;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Toolbar buttons are told apart by the sender's ToString text, so these strings must
			// match the button IDs exactly.
			if(sender.ToString() == "ToolbarButton - btnConfirm")
			{
				string[] tmp = {txtStart.Text.Trim(),txtEnd.Text.Trim()};
				// Session.Add replaces any earlier values stored under these keys.
				Session.Add("query04_title",RadioButtonList1.SelectedItem.Text);
				Session.Add("query04_data",tmp);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

		}
}
}
