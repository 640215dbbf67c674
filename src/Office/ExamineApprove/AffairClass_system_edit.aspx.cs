/*
 * Edits the description and registrant of one affair category chosen by the AffairNO query value,
 * and leaves its name unchanged. On the first request Page_Load keeps AffairNO in view state and
 * fills the boxes from GetAffairInfo. On a Save postback the toolbar handler checks the name, then
 * UpdateData writes the two fields back for the number held in view state, and the page passes the
 * main list URL back through MCUtil. Exit closes the window without writing anything.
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
	/// AffairClass_system_edit 的摘要说明。
	/// </summary>
	public class AffairClass_system_edit : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtClassName;
		protected System.Web.UI.WebControls.Label LbeClassName;
		protected System.Web.UI.WebControls.Label lbeClassDescription;
		protected System.Web.UI.WebControls.TextBox txtClassDescription;
        protected Label Label1;
        protected TextBox txtDengjiren;

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if (!IsPostBack)
            {
                // UpdateData reads the number from view state, so the row loaded here is still the
                // one updated after a postback.
                ViewState["AffairNO"] = Request["AffairNO"];

                // Int32.Parse throws if AffairNO is missing or not a number, and Rows[0] throws if
                // no category has that number.
                DataTable DT = GetAffairInfo(Int32.Parse(Request["AffairNO"]));
                // Double-clicking the registrant box calls the client function
                // txtDengji_ondblclick.
                this.txtDengjiren.Attributes.Add("ondblclick", "txtDengji_ondblclick()");// 登记人
                txtClassName.Text = DT.Rows[0]["类别名称"].ToString();
                txtClassDescription.Text = (DT.Rows[0]["说明"]==System.DBNull.Value) ? "" : DT.Rows[0]["说明"].ToString() ;
                this.txtDengjiren.Text = (DT.Rows[0]["登记人"]==System.DBNull.Value) ? "" : DT.Rows[0]["登记人"].ToString() ;

            }
		}

        //获取[事务类别]分类的数据
        protected DBZenberia f_database = new DBZenberia();

        /// <summary>
        /// Returns the table named result from the data set of the shared f_database helper;
        /// callers use its first row.
        /// </summary>
        private DataTable GetAffairInfo(int iNO)
        {
            string sSql = String.Format("SELECT * FROM 协同办公_事务类别 WHERE 类别编号={0}", iNO);
            f_database.ExecuteSelectCommand(sSql, "result");
            return f_database.theDataSet.Tables["result"];
        }

        //更新数据
        private void UpdateData()
        {
            // The row is matched by the category number kept in view state. A system category keeps
            // its name (the box is read-only; the code looks such categories up by name). Single
            // quotes are doubled so the text stays inside its SQL literal.
            string sSql = String.Format("UPDATE 协同办公_事务类别 SET 说明='{0}',登记人='{1}' WHERE 类别编号={2}", txtClassDescription.Text.Replace("'", "''"), txtDengjiren.Text.Replace("'", "''"), Int32.Parse(ViewState["AffairNO"].ToString()));
            f_database.ExecuteModifyCommand(sSql);

        }
		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and toolbar handlers are
		/// attached before the page raises its events.
		/// </summary>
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            Microsoft.Web.UI.WebControls.ToolbarButton bt2 = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
            // Buttons are told apart by their caption, so a caption changed in the markup must
            // also be changed here; any other caption does nothing.
            switch (bt2.Text)
            {
                case "保存"://保存
                    // A blank name stops the save with an alert, so UpdateData is not reached.
                    if (txtClassName.Text == "")
                    {
                        JSUtil.Alert(this, "[类别名称]不能为空，请填写！");
                        return;
                    }
                    UpdateData();
                    MCUtil.SetReturnValue(this, "AffairClass_main.aspx?action=ShowAll");
                    break;

                case "退出"://退出，关闭目前窗口
                    JSUtil.CloseParent(this);
                    break;
            }
        }
	}
}
