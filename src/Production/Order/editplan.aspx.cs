/*
 * Page code-behind with no behavior: OnInit only attaches an empty Page_Load handler.
 */
using System;

namespace brametra.Production.Order
{
	public class editplan : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e){}
		protected override void OnInit(EventArgs e){InitializeComponent();base.OnInit(e);}
		private void InitializeComponent()
		{    
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
