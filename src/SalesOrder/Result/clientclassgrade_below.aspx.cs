using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（clientclassgrade_main、clientclassgrade_left、clientclassgrade_top 提交到它）：与 SalesOrder/Object 的 clientclass_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 clientclassgrade_*，故输出中的页名 clientclass_ 换为 clientclassgrade_。
	/// </summary>
	public class clientclassgrade_below : brametra.SalesOrder.Object.clientclass_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("clientclass_", "clientclassgrade_"));
		}
	}
}
