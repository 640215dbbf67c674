/*
 * Lets the user pick a day on Calendar1 and stores it in Session under mySelectedData as a short
 * date string. It then hands control back to the opening window through a returnValue and closes
 * the parent window.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	

	/// <summary>
	///		SelectStockData_frame 的摘要说明。
	/// </summary>
	public class SelectStockData_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar Calendar1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Calendar1.SelectionChanged+=new System.EventHandler(this.Calendar1_SelectionChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion

		/// <summary>
		/// Calendar1_SelectionChanged
		/// </summary>		
		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			// SelectedDate stays at DateTime.MinValue (0001-01-01) while no day is chosen, and in
			// that case today's date is stored instead.
			if (Calendar1.SelectedDate.CompareTo(DateTime.Parse("0001-1-1")) != 0)
			{
				Session["mySelectedData"]=Calendar1.SelectedDate.ToShortDateString();
			}
			else
			{
				Session["mySelectedData"]=DateTime.Now.ToShortDateString();
			}
			// The chosen date reaches other pages only through Session; the script only sets
			// returnValue to SubmitForm before the parent closes.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
			


		}
	}
}
