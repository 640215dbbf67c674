/*
 * Dialog for choosing the period of the supply usage report. 确定 requires a date and checks with
 * IfHaveData that the query Print_GWFY runs returns rows. It then returns the Print_GWFY.aspx
 * address with action=Print and the trimmed, URL-encoded date through MCUtil.SetReturnValue. 取消
 * closes the dialog.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class Print_GWFY_query : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtDate;

		//******************************************
		//*************Adapter Builder**************
		//******************************************
		protected DBZenberia f_database = new DBZenberia();

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		private bool IfHaveData()
		{
			string sqlStatus = "SELECT 协同办公_事务登记.登记时间, 协同办公_事务登记.事由, 协同办公_用品库存.用品名称, 协同办公_用品登记.领用数量, 协同办公_用品库存.平均进价, 小计='', 协同办公_事务登记.部门,  协同办公_事务登记.经办人 FROM 协同办公_事务登记 INNER JOIN"
				+"	协同办公_用品登记 ON "
				+"	协同办公_事务登记.登记序号 = 协同办公_用品登记.登记序号 INNER JOIN"
				+"	协同办公_用品库存 ON 协同办公_用品登记.用品编号 = 协同办公_用品库存.用品编号  ";

			//上边是固定的sql语句，下边按不同的按条件进行变化
			if (txtDate.Text.Trim().Length == 7)
			{
				// Same seven-or-six character prefix rule as Print_GWFY, applied to the trimmed
				// text.
				sqlStatus = sqlStatus+"WHERE LEFT(协同办公_事务登记.登记时间,7)='"+ txtDate.Text.Trim().Replace("'", "''") +"'";
			}
			else
			{
				sqlStatus = sqlStatus+"WHERE LEFT(协同办公_事务登记.登记时间,6)='"+ txtDate.Text.Trim().Replace("'", "''") +"'";
			}
			int iResult= 0;
			try
			{
				// The return value of ExecuteSelectCommand is treated as the row count; any
				// exception is swallowed and leaves 0, so a failed query reads as no data.
				iResult = f_database.ExecuteSelectCommand( sqlStatus, "ilovef" );
			}
			catch
			{}
			if (iResult==0)
				return false;
			return true;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton button = (ToolbarButton)sender;
			// Dispatch is by button caption, so changing a toolbar button's text stops its case
			// from matching.
			switch (button.Text)
			{
				case "确定":
					// The empty test uses the untrimmed text, so whitespace-only input passes it
					// and reaches IfHaveData as an empty string.
					if (txtDate.Text == "")
					{
						JSUtil.Alert(this,"日期不能为空，请填写！");
					}
					else if (!IfHaveData())
					{
						JSUtil.Alert(this,"查询条件内无任何数据可供打印！");
					}
					else
					{
						MCUtil.SetReturnValue(this,String.Format("Print_GWFY.aspx?action={0}&date={1}","Print",Server.UrlEncode(txtDate.Text.Trim())));
					}
					break;

				case "取消":
					JSUtil.CloseParent(this);
					break;
			}
		}
	}
}
