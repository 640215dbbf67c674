/*
 * Validates a repair-record print request and hands back the print URL. The toolbar's confirm
 * button checks the optional start date, then the required end date and plate number. IfHaveData
 * then confirms the repair register has matching rows. Only after that is the print page URL, with
 * the three values URL-encoded, passed back through MCUtil.SetReturnValue. The cancel button
 * closes the parent instead.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Print_ZLWX_query 的摘要说明。
	/// </summary>
	public class Print_ZLWX_query : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtCarNO;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected DBZenberia f_database = new DBZenberia();

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Builds the date-range and plate query with each value trimmed and single quotes doubled,
		/// so a plate such as A'1 becomes A''1 inside the literal. Returns false only when
		/// ExecuteSelectCommand returns 0.
		/// </summary>
		private bool IfHaveData()
		{
			string sSql  = string.Format("SELECT 维修日期,修理项目,修理费用,备注 "
				+ "FROM 协同办公_车辆维修登记 WHERE 维修日期>='{0}' AND 维修日期<='{1}' AND 车号='{2}'",
				txtStartDate.Text.Trim().Replace("'","''"),txtEndDate.Text.Trim().Replace("'","''"),txtCarNO.Text.Trim().Replace("'","''"));

			int iRow=0;
			iRow = f_database.ExecuteSelectCommand(sSql,"ilovef");

			if(iRow==0)
			{
				return false;
			}

			return true;
		}

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton selectedButton = (Microsoft.Web.UI.WebControls.ToolbarButton) sender;
			// The sender is cast to the toolbar type that exposes Text, and the button caption
			// picks the branch. Captions other than these two do nothing.
			switch(((Microsoft.Web.UI.WebControls.ToolbarLabel)selectedButton).Text)
			{
				case "确定":
					// Begin()：开始单据输入检查
					if(txtStartDate.Text!="")
					{
						if(!IVUtil.InspectDate(txtStartDate.Text))
						{
							JSUtil.Alert(this,"开始日期格式不正确！");
							txtStartDate.Text = "";
							return ;
						}
					}

					if(txtEndDate.Text=="")
					{
						JSUtil.Alert(this,"结束日期不能为空，请填写！");
						return ;
					}
					if(!IVUtil.InspectDate(txtEndDate.Text))
					{
						JSUtil.Alert(this,"结束日期格式不正确！");
						txtEndDate.Text = "";
						return ;
					}
					if(txtCarNO.Text=="")
					{
						JSUtil.Alert(this,"车牌号码不能为空，请填写！");
						return ;
					}

					// Checked last so the database is queried only once every input has passed.
					if(!IfHaveData())
					{
						JSUtil.Alert(this,"查询条件内无任何数据可供打印！") ;
						return ;
					}
					// End()
			
					// Begin()：将参数传到父窗口
					MCUtil.SetReturnValue(this,string.Format(
						"Print_ZLWX.aspx?action=Print&startDate={0}&endDate={1}&carNO={2}",
						Server.UrlEncode(txtStartDate.Text.Trim()),
						Server.UrlEncode(txtEndDate.Text.Trim()),
						Server.UrlEncode(txtCarNO.Text.Trim())));
					// End()
					break;

				case "取消":
					JSUtil.CloseParent(this);
					break;
			}
		}
	}
}
