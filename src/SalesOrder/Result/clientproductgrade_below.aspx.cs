using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（clientproductgrade_main、clientproductgrade_left、clientproductgrade_top 提交到它）：与 SalesOrder/Object 的 clientproduct_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 clientproductgrade_*，故输出中的页名 clientproduct_ 换为 clientproductgrade_。
	/// </summary>
	public class clientproductgrade_below : brametra.SalesOrder.Object.clientproduct_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("clientproduct_", "clientproductgrade_"));
		}
	}
}
