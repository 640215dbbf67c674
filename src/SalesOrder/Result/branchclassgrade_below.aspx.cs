using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（branchclassgrade_main、branchclassgrade_left、branchclassgrade_top 提交到它）：与 SalesOrder/Object 的 branchclass_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 branchclassgrade_*，故输出中的页名 branchclass_ 换为 branchclassgrade_。
	/// </summary>
	public class branchclassgrade_below : brametra.SalesOrder.Object.branchclass_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("branchclass_", "branchclassgrade_"));
		}
	}
}
