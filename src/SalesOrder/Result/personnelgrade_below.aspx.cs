using System;
using System.IO;
using System.Web.UI;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 月度指标框架（personnelgrade_main、personnelgrade_left、personnelgrade_top 提交到它）：与 SalesOrder/Object 的 personnel_below 同表、同 Session 键，
	/// 只是它交回的框架页是本目录的 personnelgrade_*，故输出中的页名 personnel_ 换为 personnelgrade_。
	/// </summary>
	public class personnelgrade_below : brametra.SalesOrder.Object.personnel_below
	{
		override protected void Render(HtmlTextWriter writer)
		{
			StringWriter sw = new StringWriter();
			base.Render(new HtmlTextWriter(sw));
			writer.Write(sw.ToString().Replace("personnel_", "personnelgrade_"));
		}
	}
}
