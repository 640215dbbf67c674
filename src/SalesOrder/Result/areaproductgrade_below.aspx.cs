using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（areaproductgrade_main、areaproductgrade_left、areaproductgrade_top 提交到它）：与 SalesOrder/Object 的 areaproduct_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 areaproductgrade_*，故输出中的页名 areaproduct_ 换为 areaproductgrade_。
	/// </summary>
	public class areaproductgrade_below : brametra.SalesOrder.Object.areaproduct_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("areaproduct_", "areaproductgrade_"));
		}
	}
}
