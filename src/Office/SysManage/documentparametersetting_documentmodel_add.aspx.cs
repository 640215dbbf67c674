/*
 * Edits or creates one row of the document template table 协同办公_公文模板, including its category, name,
 * content and description. On the first request Page_Load fills the category drop-down from
 * 协同办公_公文类别. Then, if Session["Event"] carries a template number, it moves that number into
 * ViewState["SelectionNumber"] and loads the row into the controls. The save toolbar button
 * updates the row when that number is present and otherwise inserts a row numbered one above the
 * current maximum. A successful save closes the dialog after setting Session["Event"] to "ShowAll"
 * and window.returnValue to "SubmitForm".
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Configuration;
    using System.Data.SqlClient;
    using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		documentparametersetting_documentmodel_add 的摘要说明。
	/// </summary>
	public class documentparametersetting_documentmodel_add : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtDocumentModel;
        protected System.Web.UI.WebControls.DropDownList ddlSort;

        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Connection built from the BrametraSqlConnectionString app setting; only the save handler
        /// opens and closes it.
        /// </summary>
        protected SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        #region "Page_Load" 窗体加载
        
		private void Page_Load(object sender, System.EventArgs e)
        {
            // Redirect ends the response on its own, so a missing or empty uid stops the request
            // here.
            if (Session["uid"] == null || Session["uid"].ToString()=="")
            {	
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");  
                Response.End();
            }
            // Items are added only on the first request; on postbacks the drop-down keeps them
            // through view state, so refilling here would add each category twice.
            if (!this.IsPostBack)
            {
                InitddlSort();
            }

            // This must run after InitddlSort, because TextBoxes_Init selects the category by
            // searching the items already in the list. Session["Event"] is consumed once, and
            // ViewState keeps the number for the save.
            if (Session["Event"] != null)
            {
                this.ViewState ["SelectionNumber"] = Session["Event"].ToString();
                Session["Event"] = null;
                TextBoxes_Init (this.ViewState ["SelectionNumber"].ToString());
            }
        }
        #endregion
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion
		#region Private methods
        #region "InitddlSort" 初始化"公文类别"下拉框

        private void InitddlSort ()
        {
            string strSQL;
            strSQL="select * from 协同办公_公文类别  order by 类别名称";
            DBZenberia dbInitddlSort=new DBZenberia();
            dbInitddlSort.ExecuteSelectCommand (strSQL,"协同办公_公文类别");
            System.Web.UI.WebControls.ListItem objTempListItem;
            DataTable dtInitddlSortByMemory = dbInitddlSort.theDataSet.Tables["协同办公_公文类别"];
            for (int i=0; i<dtInitddlSortByMemory.Rows.Count; i++)
            {
                objTempListItem=new System.Web.UI.WebControls.ListItem (dtInitddlSortByMemory.Rows [i]["类别名称"].ToString(),dtInitddlSortByMemory.Rows [i]["类别序号"].ToString ());    
                ddlSort.Items.Add (objTempListItem);
            }
        }
        #endregion
        #region "此对象数据绑定" TextBoxes数据绑定
        /// <summary>
        /// Fills the three text boxes from the template row whose 模板序号 equals strID; it reads
        /// Rows[0], so it expects at least one row.
        /// </summary>
        private void TextBoxes_Init(string strID)
        {
            string strSQL;
            strSQL="select * from 协同办公_公文模板 where 模板序号='" + strID.Replace("'","''") + "'";
            DBZenberia dbTextBoxes_Init=new DBZenberia();
            dbTextBoxes_Init.ExecuteSelectCommand(strSQL,"协同办公_公文模板");
            DataTable dtTextBoxes_InitByMemory=dbTextBoxes_Init.theDataSet.Tables["协同办公_公文模板"];
            txtName.Text = dtTextBoxes_InitByMemory.Rows[0]["模板名称"].ToString ();
            txtDescription.Text = dtTextBoxes_InitByMemory.Rows[0]["模板说明"].ToString ();
            txtDocumentModel.Text =dtTextBoxes_InitByMemory.Rows[0]["模板内容"].ToString ();
            // Item values are compared with the stored 类别序号 after trimming, so a stored "3 "
            // selects the item with value "3". If no item matches, the list keeps its default
            // selection.
            for(int i=0;i<ddlSort.Items.Count;i++)
            {
                if (ddlSort.Items[i].Value == dtTextBoxes_InitByMemory.Rows[0]["类别序号"].ToString ().Trim ())
                { 
                    ddlSort.Items[i].Selected = true;
                }
            }


        }
        #endregion
        #endregion

        #region "Toolbar1_ButtonClick"工具条
        /// <summary>
        /// The sender's string form identifies the button, so these literals must track the toolbar
        /// button IDs.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            #region "WorkFlowMainBtnExit" 关闭窗体
            if (sender.ToString() == "ToolbarButton - btnExit") 
            {
                JSUtil.CloseWindow(this);
            }
            #endregion   
            #region "btnSave"保存公文模板
            if (sender.ToString() == "ToolbarButton - btnSave") 
            {
                if (this.txtName.Text.Trim() == "")
                {
                    JSUtil.Alert(this,"模板名称不能为空，请输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtName.focus()\",200)");
                    return;
                }
                SqlCommand dbCommand = new SqlCommand();
                dbCommand.Connection =this.sqlConnection1; 
                SqlDataReader dr;
                // Stays "0" when the table is empty or max returns NULL, which gives the first
                // template number 1.
                string tempMaxNumber="0";
                
                this.sqlConnection1.Open();
                if (this.ViewState["SelectionNumber"]!=null && this.ViewState["SelectionNumber"].ToString()!="")
                {
                    dbCommand.CommandText="update  协同办公_公文模板 set 类别序号=@SortNumber , 模板名称=@Name , 模板内容=@Content , 模板说明=@Description  where 模板序号=@ModelNumber";
                    // SelectedItem is read without a check, so a save needs at least one item in
                    // the category list.
                    dbCommand.Parameters.Add(new SqlParameter("@SortNumber",this.ddlSort.SelectedItem.Value.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@Name",this.txtName.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@Content",this.txtDocumentModel.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@Description",this.txtDescription.Text.Trim ()));
                    // The stored number must parse as an int; Int32.Parse runs outside the try
                    // block.
                    dbCommand.Parameters.Add(new SqlParameter("@ModelNumber",Int32.Parse(this.ViewState ["SelectionNumber"].ToString())));
                    try
                    {
                        dbCommand.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"更改协同办公_公文模板记录出错，出错原因为："+ex.Message.ToString());
                        return ;
                    }
                }
                else
                {
					// The SELECT runs before any parameter is added, so it executes with an empty
					// parameter collection. The reader is closed before the same command and
					// connection run the INSERT.
					dbCommand.CommandText = "select 模板序号=max(模板序号) from 协同办公_公文模板";
					dr = dbCommand.ExecuteReader();
					if ( dr.Read() && !dr.IsDBNull(0) )	{tempMaxNumber = dr[0].ToString(); }
					dr.Close();

                    dbCommand.CommandText="insert into 协同办公_公文模板(模板序号,类别序号,模板名称,模板内容,模板说明)values(@ModelNumber,@SortNumber,@Name,@Content,@Description)";
                    // For example a current maximum of 12 gives template number 13, passed as an
                    // int parameter.
                    dbCommand.Parameters.Add(new SqlParameter("@ModelNumber",Int32.Parse(tempMaxNumber)+1));
                    dbCommand.Parameters.Add(new SqlParameter("@SortNumber",this.ddlSort.SelectedItem.Value.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@Name",this.txtName.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@Content",this.txtDocumentModel.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@Description",this.txtDescription.Text.Trim ()));
                    try
                    {
                        dbCommand.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"保存协同办公_公文模板记录出错，出错原因为："+ex.Message.ToString());
                        return ;
                    }
                }
                this.sqlConnection1.Close();
                Session["Event"] = "ShowAll";
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                // Clearing the number means a later save from the same page state inserts instead
                // of updating.
                this.ViewState ["SelectionNumber"]=null;
            }
            #endregion
        }
        #endregion
    }
}
