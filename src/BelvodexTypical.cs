/*
 * Page helpers for input checks: a named TextBox passes only if it exists and holds non-blank
 * text. A blank box also gets client script that selects it and an alert. A string counts as a
 * date when DateTime.Parse accepts it under the current culture.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra
{
	public class BelvodexTypical
	{
		/// <summary>
		/// 文本框、按钮对照表（Quality/Report/printbill01 首次使用时建立）
		/// </summary>
		public static System.Collections.Hashtable PrintBill01Cases;
		
		public BelvodexTypical()
		{

		}
		//这个函数实际上是请求的JavaScript参与的
		public static bool IsEmptyAlert(Page page,string id)
		{
			if(page.FindControl(id)==null)
			{
				return false;
			}
			if(((TextBox)page.FindControl(id)).Text.Trim()=="")
			{
				JSUtil.ExecuteClientScriptOnWindowLoad(page,"document.all."+id+".select();");
				JSUtil.Alert(page,"此栏位必须输入!");
				return false;
			}
			return true;
		}
		public static bool IsDate(string strDate)
		{
			try
			{
				DateTime.Parse(strDate);
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
