/*
 * Edits or creates one row of the workflow template table 协同办公_流程模板 from a dialog page. Page_Load
 * admits only sessions with a non-empty uid. It then takes a template number passed in
 * Session["Event"], moves it into ViewState["SelectionNumber"] and fills the two text boxes from
 * that row. On the OK toolbar button, a non-empty number in ViewState picks an UPDATE of that row,
 * while an absent one picks an INSERT under a newly computed number. A successful save ends by
 * closing the dialog.
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Configuration;
    using System.Data ;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Data.SqlClient ; 
    using Microsoft.Web.UI.WebControls;




	/// <summary>
	///		documentparametersetting_FlowModel_add 的摘要说明。
	/// </summary>
	public class documentparametersetting_FlowModel_add : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.TextBox txtFlowName;
        protected System.Web.UI.WebControls.TextBox txtFlowDescription;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;

        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Each request builds its own connection from the BrametraSqlConnectionString app setting;
        /// it stays closed until the save handler opens it.
        /// </summary>
        protected SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        #region"TextBoxes_Init" TextBoxes初始化状态
        /// <summary>
        /// Loads name and remark of the template whose 流程编号 equals strID; doubling single quotes
        /// keeps the value inside its SQL literal. It reads Rows[0] directly, so it expects the
        /// query to return at least one row.
        /// </summary>
        private void TextBoxes_Init(string strID)
        {
            string strSQL;
            strSQL="select 流程名称,备注 from 协同办公_流程模板";
            strSQL+=" where 流程编号='" + strID.Replace("'","''") + "'";
            DBZenberia dbTextBoxes_Init=new DBZenberia();
            dbTextBoxes_Init.ExecuteSelectCommand(strSQL,"协同办公_流程模板");
            DataTable dtTextBoxes_InitByMemory = dbTextBoxes_Init.theDataSet.Tables["协同办公_流程模板"];
            this.txtFlowName .Text = dtTextBoxes_InitByMemory.Rows[0]["流程名称"].ToString (); 
            this.txtFlowDescription .Text= dtTextBoxes_InitByMemory.Rows[0]["备注"].ToString ();
            

        }
        #endregion
        #region  "Page_Load" 窗体加载
        
		private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect(string) ends the response itself, so for a missing or empty uid
            // nothing below runs.
            if (Session["uid"] == null || Session["uid"].ToString()=="")
            {	
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");  
                Response.End();
            }

            // Session["Event"] is cleared right after it is read, so the number is consumed once;
            // ViewState keeps it across this dialog's postbacks, and the save handler relies on it
            // to choose update over insert.
            if (Session["Event"] != null)
            {
                this.ViewState ["SelectionNumber"] = Session["Event"].ToString();
                Session["Event"] = null;
                TextBoxes_Init (this.ViewState ["SelectionNumber"].ToString());
            }
        }
        #endregion
        #region     Web 窗体设计器生成的代码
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
        #region      "Toolbar1_ButtonClick"工具条
        /// <summary>
        /// Buttons are told apart by the string form of sender, so these literals must match the
        /// toolbar button IDs; a button matching neither does nothing.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            #region "btnCancel" 窗体关闭 
            if (sender.ToString() == "ToolbarButton - btnCancel") 
            {
                JSUtil.CloseWindow(this);
            }
            #endregion
            #region "btnOK"保存流程模板
            if (sender.ToString() == "ToolbarButton - btnOK") 
            {

				/*判断工作流程名称*/
                if (this.txtFlowName .Text.Trim()== "")
                {
                    JSUtil.Alert(this,"工作流程名称不能为空，请输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtFlowName.focus()\",200)");
                    return;
                }
                // One command object serves both branches; the connection opened here is closed on
                // each error path and after a successful save.
                SqlCommand dbCommand = new SqlCommand();
                dbCommand.Connection =this.sqlConnection1; 
                this.sqlConnection1.Open();
                if (this.ViewState["SelectionNumber"]!=null && this.ViewState["SelectionNumber"].ToString()!="")
                {
                     dbCommand.CommandText="update  协同办公_流程模板 set 流程名称=@FlowName , 备注=@FlowDescription  where 流程编号=@FlowNumber";
                     dbCommand.Parameters.Add(new SqlParameter("@FlowName",this.txtFlowName.Text.Trim ()));
                     dbCommand.Parameters.Add(new SqlParameter("@FlowDescription",this.txtFlowDescription.Text.Trim ()));
                     // The stored number must parse as an int; Int32.Parse runs before the try
                     // block.
                     dbCommand.Parameters.Add(new SqlParameter("@FlowNumber",Int32.Parse (this.ViewState ["SelectionNumber"].ToString ())));
                    try
                    {
                        dbCommand.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"更改协同办公_流程模板记录出错，出错原因为："+ex.Message.ToString());
                        return ;
                    }
                }
                else
                {
                    // New workflow number is the highest existing number plus one, for example a
                    // highest number of 3 gives "4".
                    dbCommand.CommandText ="select isnull(max(cast(流程编号 as int)),0) from 协同办公_流程模板";
                    // isnull(...,0) makes an empty table give 0, so the first template gets number
                    // "1"; the new number is then sent as a string parameter.
                    int tempCount =(int) dbCommand.ExecuteScalar();
                    dbCommand.CommandText="insert into 协同办公_流程模板(流程编号,流程名称,备注) values(@FlowNumber,@FlowName,@FlowDescription)";
                    dbCommand.Parameters.Add(new SqlParameter("@FlowNumber",(tempCount+1).ToString()));
                    dbCommand.Parameters.Add(new SqlParameter("@FlowName",this.txtFlowName .Text.Trim()));
                    dbCommand.Parameters.Add(new SqlParameter("@FlowDescription",this.txtFlowDescription.Text.Trim ()));
                    try
                    {
                        dbCommand.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"保存协同办公_流程模板记录出错，出错原因为："+ex.Message.ToString());
                        return ;
                    }
                }
                this.sqlConnection1.Close();
                // Session["Event"] is left as "ShowAll", and window.returnValue, which a modal
                // dialog passes back to its opener, is set to "SubmitForm" before the window
                // closes. Clearing SelectionNumber afterwards means a later save from the same
                // page state would insert.
                Session["Event"] = "ShowAll";
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                this.ViewState ["SelectionNumber"]=null;
            }
            #endregion
        }
        #endregion
 }
}
