/*
 * Lets the current session user name a delegate for one affair category. The first request fills
 * the drop-down from GetAffairClass. On Confirm, GetClassNO turns the chosen name back into its
 * category number, and a row with that number, the session user and the delegate text is inserted.
 * The page then passes the agent list URL back through MCUtil; any other button closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Approve_agent_add 的摘要说明。
	/// </summary>
	public class Approve_agent_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected System.Web.UI.WebControls.TextBox txtAgenter;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
                // Double-clicking the delegate box calls the client function txtDaili_ondblclick.
                this.txtAgenter.Attributes.Add("ondblclick", "txtDaili_ondblclick()");

                //添加事务类别的下拉列表
                DataTable DT = GetAffairClass();
                // Lists only categories that have no delegate row yet for the current user, so each
                // user can delegate a category at most once. The text and the value are both the
                // category name.
                for (int i = 0; i < DT.Rows.Count; i++)
				{
                    ListItem liTemp = new ListItem(DT.Rows[i][0].ToString(), DT.Rows[i][0].ToString());
                    this.DropDownList1.Items.Add(liTemp);
				}
			}            
		}

        //获取申请类别
        protected DBZenberia f_database = new DBZenberia();

        private DataTable GetAffairClass()
        {
            // Convert.ToString turns a missing uid into an empty string, so the filter then runs
            // against an empty employee id.
            string sSql = "SELECT 类别名称 FROM 协同办公_事务类别"
                +"  WHERE "
                + " 协同办公_事务类别.类别编号 not in(SELECT 申请类别 FROM 协同办公_审批代理人 WHERE 员工编号='"
                + Convert.ToString(Session["uid"]).Replace("'", "''") + "')";
            // Both queries on this page write to the table named someone in the shared data set,
            // and each read comes right after its own query.
            f_database.ExecuteSelectCommand(sSql, "someone");
            return f_database.theDataSet.Tables["someone"];
        }

        //获取类别的标示

        private int GetClassNO(string sClassName)
        {
            // Lookup is by name: if no category has it, Rows[0] throws; if several share it, the
            // first row returned is used.
            string sSql = string.Format("SELECT 类别编号 FROM 协同办公_事务类别 WHERE 协同办公_事务类别.类别名称='{0}'", sClassName.Replace("'", "''"));
            f_database.ExecuteSelectCommand(sSql, "someone");
            return (int)(f_database.theDataSet.Tables["someone"].Rows[0][0]);
        }
		#region Web Form 设计器生成的代码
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
			Microsoft.Web.UI.WebControls.ToolbarButton bt2 = (Microsoft.Web.UI.WebControls.ToolbarButton) sender;
			// Only the 确定 caption saves; every other button closes the window.
			if (bt2.Text == "确定")
			{
                // A blank delegate stops the insert with an alert.
                if (this.txtAgenter.Text == "")
                {
                    JSUtil.Alert(this, "代理人不能为空，请填写！");
                    return;
                }
                // SelectedItem is null when no category was offered, so this line needs a
                // non-empty list. Session["uid"] must also be set for ToString to succeed.
                string sSql = string.Format("INSERT INTO 协同办公_审批代理人 (申请类别,员工编号,代理人编号) VALUES({0},'{1}','{2}')", GetClassNO(this.DropDownList1.SelectedItem.Text), Session["uid"].ToString().Replace("'", "''"), this.txtAgenter.Text.Replace("'", "''"));
                f_database.ExecuteInsertCommand(sSql);
				MCUtil.SetReturnValue(this, "Approve_agent_main.aspx?action=ShowAll");
			}
			else
			{
				JSUtil.CloseParent(this);
			}        
		}

	}
}
