using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（clientgrade_main、clientgrade_left、clientgrade_top 提交到它）：与 SalesOrder/Object 的 client_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 clientgrade_*，故输出中的页名 client_ 换为 clientgrade_。
	/// </summary>
	public class clientgrade_below : brametra.SalesOrder.Object.client_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("client_", "clientgrade_"));
		}
	}
}
