using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（areapersonnelgrade_main、areapersonnelgrade_left、areapersonnelgrade_top 提交到它）：与 SalesOrder/Object 的 areapersonnel_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 areapersonnelgrade_*，故输出中的页名 areapersonnel_ 换为 areapersonnelgrade_。
	/// </summary>
	public class areapersonnelgrade_below : brametra.SalesOrder.Object.areapersonnel_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("areapersonnel_", "areapersonnelgrade_"));
		}
	}
}
