/*
 * Shows the title, author and brief description of one book, chosen by the Book_ID request value,
 * from the first matching row of the book table.
 */
namespace brametra.Office.InnerResource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

	public class booksliterature_Briefcontent : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label LbeAuthor;
		protected System.Web.UI.WebControls.Label LbeContent;
		protected System.Web.UI.WebControls.TextBox TxtContent;
		protected System.Web.UI.WebControls.Label LbeBookName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Request["Book_ID"] == null)
			{
				return;
			}
			else
			{
				int BookID;
				try
				{
					// int.Parse rejects anything that is not a whole number. A missing Book_ID, a
					// bad number or no matching row all return early and leave the controls as the
					// markup sets them.
					BookID = int.Parse(Request["Book_ID"]);
				}
				catch
				{
					return;
				}
				DBZenberia ff_database = new DBZenberia();
				string _sqlSelectStr = string.Format("select top 1 * from 协同办公_图书明细 where 图书编号={0}",BookID);
				ff_database.ExecuteSelectCommand(_sqlSelectStr,"result");
				DataTable DT = ff_database.theDataSet.Tables["result"];
				if (DT.Rows.Count == 0)
				{
					return;
				}
				// Name and author are HTML-encoded because a Label writes its text raw. An empty
				// brief shows a fixed notice instead.
				LbeBookName.Text = HttpUtility.HtmlEncode(DT.Rows[0]["书名"].ToString());
				TxtContent.Text = (DT.Rows[0]["内容简介"].ToString() == "" ? "此图书没有内容简介" : DT.Rows[0]["内容简介"].ToString() );
				LbeAuthor.Text = "作者： " + HttpUtility.HtmlEncode(DT.Rows[0]["作者"].ToString());
			}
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
