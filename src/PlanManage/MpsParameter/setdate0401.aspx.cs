/*
 * Asks for a start and an end value through two text boxes, each filled from the timebucket.aspx
 * dialog. Hidden1 acts as a state machine across postbacks: a "...Click" value opens the dialog
 * and advances to "start" or "end", and the next postback copies Session["timebucket"] into the
 * matching box. Confirm stores both values under Session["timebucketarray_setdate0401"] and closes
 * the window with the return value "SubmitForm".
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CommonUtility.BelvodexClass;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsParameter
{
	/// <summary>
	/// setdate0401 的摘要说明。
	/// </summary>
	public class setdate0401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are added on every request, since attributes are not kept between
			// postbacks.
			txtStart.BackColor = txtEnd.BackColor = Color.White;
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			txtEnd.Attributes.Add("ondblclick","txtDblClick2();");

			switch( Hidden1.Value)
			{
				case "startClick":
					Hidden1.Value = "start";
					JSUtil.OpenDialog(this,"timebucket.aspx",680,480,"setdate0401");
					break;
				case "endClick":
					Hidden1.Value = "end";
					JSUtil.OpenDialog(this,"timebucket.aspx",680,480,"setdate0401");
					break;
				case "start":
					Hidden1.Value = null;
					// The Session value is cleared after use so a later dialog result cannot be
					// applied twice.
					if(Session["timebucket"]!=null)
						txtStart.Text = Session["timebucket"].ToString();
					Session["timebucket"] = null;
					break;
				case "end":
					Hidden1.Value = null;
					if(Session["timebucket"]!=null)
						txtEnd.Text = Session["timebucket"].ToString();
					Session["timebucket"] = null;
					break;
				default:
					Hidden1.Value = null;
					break;
			}
		}


		#region Web Form 设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of the sender.
			if(sender.ToString()== "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()== "ToolbarButton - btnConfirm")
			{	
				Session["timebucketarray_setdate0401"] = new string[2]{txtStart.Text,txtEnd.Text};
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
