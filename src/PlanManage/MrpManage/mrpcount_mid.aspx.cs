/*
 * Relays between the toolbar frame and the calculation frame through session flags. A calculate
 * request from mrpcount_top shows a waiting message and hands the run to mrpcount_down. The reply
 * flag from mrpcount_down then clears the message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MrpManage
{
	public class mrpcount_mid : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["mrpcount_top_Calculate"] != null && Session["mrpcount_top_Calculate"].Equals("StartCalculate"))
			{
				// Each flag is removed as soon as it is seen, so a reload does not repeat that
				// step.
				Session.Remove("mrpcount_top_Calculate");
				Label1.Text = "正在计算,可能需要一段时间,请等候······";
				Session.Add("mrpcount_mid_Calculate","StartDownCalculate");
				JSUtil.SubmitForm(this, "top.frames['frame_down'].mrpcount_down");
			}
			else if(Session["mrpcount_down_Calculate"] != null && Session["mrpcount_down_Calculate"].Equals("StartMidCalculate"))
			{
				Session.Remove("mrpcount_down_Calculate");
				Label1.Text = null;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
