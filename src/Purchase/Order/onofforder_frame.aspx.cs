/*
 * Acts as a chooser: the two order buttons redirect the window to onofforder1.aspx or
 * onofforder2.aspx, and Button3 closes the parent window. The toolbar's Cancel closes this window,
 * OK enables both order buttons, and Help opens a help file or a database-backed help page. Client
 * hover and out handlers are attached on every load.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		onofforder_frame 的摘要说明。
	/// </summary>
	public class onofforder_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Button btnOrdernumStateEdit;
		protected System.Web.UI.WebControls.Button btnOrdernumClose;
		protected System.Web.UI.WebControls.Button Button3;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// hover() and out() are client functions in the markup, shared by all three buttons.
			btnOrdernumClose.Attributes.Add("OnMouseEnter","hover()");
			btnOrdernumStateEdit.Attributes.Add("OnMouseEnter","hover()");
			Button3.Attributes.Add("OnMouseEnter","hover()");

			btnOrdernumClose.Attributes.Add("OnMouseOut","out()");
			btnOrdernumStateEdit.Attributes.Add("OnMouseOut","out()");
			Button3.Attributes.Add("OnMouseOut","out()");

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
			this.btnOrdernumStateEdit.Click += new System.EventHandler(this.btnOrdernumStateEdit_Click);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.btnOrdernumClose.Click += new System.EventHandler(this.btnOrdernumClose_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnOrdernumStateEdit_Click(object sender, System.EventArgs e)
		{
			// Response.Redirect ends this request, so nothing after it runs.
			Response.Redirect(Request.ApplicationPath + "/Purchase/Order/onofforder1.aspx");
		}

		private void btnOrdernumClose_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(Request.ApplicationPath + "/Purchase/Order/onofforder2.aspx");
		
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

		private void Toolbar1_ButtonClick(Object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Nothing else in this class sets these buttons' Enabled to true.
				btnOrdernumStateEdit.Enabled=true;
				btnOrdernumClose.Enabled=true;
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The same lookup as the other pages, disk first and then the database, but under
				// Purchase/Query.
				string sHelpFile = this.Server.MapPath(this.Request.ApplicationPath) + "\\help\\Purchase\\Query\\onofforder.htm";
				if(System.IO.File.Exists(sHelpFile))
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/help/Purchase/Query/onofforder.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Purchase/Query/onofforder.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Query/onofforder.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}
		}

	}
}
