/*
 * Validates the year typed into txtYear, confirms that meal records exist for it, and hands the
 * Print_JDYC.aspx print URL back through MCUtil.SetReturnValue. All of this runs in the toolbar
 * click handler, because Page_Load does nothing.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.Office.ExamineApprove;

namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Print_JDYC_query 的摘要说明。
	/// </summary>
	public class Print_JDYC_query : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected System.Web.UI.WebControls.Label Label2;
		
		protected System.Web.UI.WebControls.TextBox txtYear;
	    protected DBZenberia f_database=new DBZenberia();
	

		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Runs the same year filter and join as the print page, on the trimmed text with single
		/// quotes doubled; a return of 0 from ExecuteSelectCommand is read as nothing to print.
		/// </summary>
		private bool IfHaveData()
		{
			string sSql="SELECT 协同办公_事务登记.登记时间,协同办公_事务登记.部门,协同办公_事务登记.经办人,协同办公_就餐登记.来客单位,协同办公_就餐登记.总人数,协同办公_就餐登记.就餐时间,协同办公_就餐登记.餐费,协同办公_就餐登记.烟酒费,协同办公_就餐登记.其他费用,协同办公_就餐登记.总计,协同办公_就餐登记.备注 ";
			sSql=sSql+"FROM 协同办公_事务登记,协同办公_就餐登记 WHERE " + " LEFT(协同办公_事务登记.登记时间,4)='" + txtYear.Text.Trim().Replace("'","''") +"' " + "AND 协同办公_就餐登记.登记序号=协同办公_事务登记.登记序号";
			int nInt=f_database.ExecuteSelectCommand(sSql,"ilovef");	
			if(nInt==0)
				return false;		
			return true;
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			// The sender is cast to ToolbarButton and then to ToolbarLabel, and its text picks the
			// branch; any other text does nothing.
			switch (((ToolbarLabel)((ToolbarButton)sender)).Text)
			{
				case "确定":
					// The checks run in this order: empty, then format, then data; each failure
					// alerts and stops, and only a bad format also clears the box.
					if(txtYear.Text=="")
					{
						JSUtil.Alert(this,"年度不能为空，请填写！");
						return;
					}
					if(!IVUtil.InspectYear(txtYear.Text))
					{
						JSUtil.Alert(this,"年度格式不正确！");
						txtYear.Text="";
						return;
					}
					if(!IfHaveData())
					{
						JSUtil.Alert(this,"查询条件内无任何数据可供打印！");
						return;
					}
					// The year is trimmed and URL-encoded into the year value that Print_JDYC
					// reads on its Print postback.
					MCUtil.SetReturnValue(this,"Print_JDYC.aspx?action=Print" + "&year=" + Server.UrlEncode(txtYear.Text.Trim()));
					break;	
				case "取消":
					JSUtil.CloseParent(this);
					break;
			}
		}




	}
}
