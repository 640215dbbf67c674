/*
 * Calendar page whose OK button leaves the chosen date, as short date text, in
 * Session["mySelectedData"], the key editdate_b reads. It then sets window.returnValue and closes
 * the window. Cancel closes without doing either.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace brametra.Production.Working
{
	/// <summary>
	/// Selectdata 的摘要说明。
	/// </summary>
	public class selectdata : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Calendar Calendar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// With nothing picked, SelectedDate is DateTime.MinValue, which equals the parsed
			// "0001-1-1", so today's date is used instead.
			if (Calendar1.SelectedDate.CompareTo(System.DateTime.Parse("0001-1-1"))!=0)
			{
				Session.Add("mySelectedData",Calendar1.SelectedDate.ToShortDateString());
			}
			else
			{
				Session.Add("mySelectedData",System.DateTime.Now.ToShortDateString());
			}
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this); 
		}
	}
}
