/*
 * Lets the user pick a report in the f_rBtn radio list. On 确定 it opens a 790 by 600 dialog on
 * DBFrame.aspx through MCUtil.OpenDialog; any other button closes the parent window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.Office.ExamineApprove;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Print_main 的摘要说明。
	/// </summary>
	public class Print_main : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.RadioButtonList f_rBtn;
		protected Toolbar f_toolbar;
	
	


		private void Page_Load(object sender, System.EventArgs e)
		{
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
			this.f_toolbar.ButtonClick+=new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton myButton=(ToolbarButton)sender;
			if(((ToolbarLabel)myButton).Text=="确定")
			{
				// Indexes 0 to 3 pick the vehicle repair, lodging, meal and office-supply reports.
				// Each URL carries a URL-encoded title, the toolbar page and report page in sSrc,
				// and a link code in sQueryPara equal to the report page's suffix. Any other
				// index, such as -1 when nothing is selected, opens nothing.
				switch(f_rBtn.SelectedIndex)
				{
					case 0:
						MCUtil.OpenDialog(this,"DBFrame.aspx?sTitle=" + Server.UrlEncode("打印车辆维修登记") + "&sSrc=" + "Print_toolbar.aspx,Print_ZLWX.aspx" + "&sQueryPara=" + "link=ZLWX",790,600);
						break;
					case 1:
						MCUtil.OpenDialog(this,"DBFrame.aspx?sTitle=" + Server.UrlEncode("打印接待住宿费用登记") + "&sSrc=" + "Print_toolbar.aspx,Print_JDZS.aspx" + "&sQueryPara=" + "link=JDZS",790,600);
						break;
					case 2:
						MCUtil.OpenDialog(this,"DBFrame.aspx?sTitle=" + Server.UrlEncode("打印接待用餐登记") + "&sSrc=" + "Print_toolbar.aspx,Print_JDYC.aspx" + "&sQueryPara=" + "link=JDYC",790,600);
						break;
					case 3:
						MCUtil.OpenDialog(this,"DBFrame.aspx?sTitle=" + Server.UrlEncode("打印办公用品领用登记") + "&sSrc=" + "Print_toolbar.aspx,Print_GWFY.aspx" + "&sQueryPara=" + "link=GWFY",790,600);
						break;
					

				}

			}
			else
			{
				JSUtil.CloseParent(this);
			}
			
		}


	}
}
