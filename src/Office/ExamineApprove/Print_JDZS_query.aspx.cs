/*
 * Collects a start and end date, validates both, confirms that lodging records exist in that
 * range, and returns the Print_JDZS.aspx print URL through MCUtil.SetReturnValue. The toolbar
 * click handler drives every step, because Page_Load is empty.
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
	/// Print_JDZS_query 的摘要说明。
	/// </summary>
	public class Print_JDZS_query : System.Web.UI.Page
	{

		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		
		protected System.Web.UI.WebControls.Label Label1;
		
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		
		protected System.Web.UI.WebControls.Label Label2;
		
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		
	    protected DBZenberia f_database=new DBZenberia();
	

		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Repeats the print page's twelve-column join and range filter, using the trimmed dates
		/// with single quotes doubled; a return of 0 from ExecuteSelectCommand is read as nothing
		/// to print.
		/// </summary>
		private bool IfHaveData()
		{
			string sSql="SELECT 协同办公_事务登记.登记时间,协同办公_事务登记.部门,协同办公_事务登记.经办人,协同办公_事务登记.事由 ";
			sSql=sSql + ",协同办公_住宿登记.房号,协同办公_住宿登记.住宿费,协同办公_住宿登记.电话费,协同办公_住宿登记.香烟费,协同办公_住宿登记.水果费用,协同办公_住宿登记.其他费用,协同办公_住宿登记.总计,协同办公_住宿登记.备注 ";
			sSql=sSql + "FROM 协同办公_事务登记,协同办公_住宿登记 WHERE " + "开始时间>='" + txtStartDate.Text.Trim().Replace("'","''") +"' " ;		
			sSql=sSql + "AND 结束时间<='" + txtEndDate.Text.Trim().Replace("'","''") +"' " ;		
			sSql=sSql + "AND 协同办公_住宿登记.登记序号=协同办公_事务登记.登记序号";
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
			// The clicked button's text picks the branch; texts other than 确定 and 取消 do nothing.
			switch (((ToolbarLabel)((ToolbarButton)sender)).Text)
			{
				case "确定":
					// The start date is optional: it is format-checked only when filled in, and a
					// blank one is passed on as an empty value.
					if(txtStartDate.Text!="")
					{
						if(!IVUtil.InspectDate(txtStartDate.Text))
						{
							JSUtil.Alert(this,"开始时间格式不正确！");
							txtStartDate.Text="";
							return;
						}
					}
					// The end date is required and must pass InspectDate; a badly formatted value
					// is cleared so the user types it again.
					if(txtEndDate.Text=="")
					{
						JSUtil.Alert(this,"结束时间不能为空，请填写！");
						return;
					}
					if(!IVUtil.InspectDate(txtEndDate.Text))
					{
						JSUtil.Alert(this,"结束时间格式不正确！");
						txtEndDate.Text="";
						return;
					}
					if(!IfHaveData())
					{
						JSUtil.Alert(this,"查询条件内无任何数据可供打印！");
						return;
					}
					// Both dates are trimmed and URL-encoded into the startTime and endTime values
					// that Print_JDZS reads.
					MCUtil.SetReturnValue(this,"Print_JDZS.aspx?action=Print" + "&startTime=" + Server.UrlEncode(txtStartDate.Text.Trim()) + "&endTime=" + Server.UrlEncode(txtEndDate.Text.Trim()));
					break;	
				case "取消":
					JSUtil.CloseParent(this);
					break;
			}
		}
	}
}
