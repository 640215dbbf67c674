using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（productGrade_main、productGrade_left、productGrade_top 提交到它）：与 SalesOrder/Object 的 product_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 productGrade_*，故输出中的页名 product_ 换为 productGrade_。
	/// </summary>
	public class productGrade_below : brametra.SalesOrder.Object.product_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("product_", "productGrade_"));
		}
	}
}
