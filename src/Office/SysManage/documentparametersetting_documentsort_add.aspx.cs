/*
 * Edits, views or creates one row of the document category table 协同办公_公文类别, whose three permission
 * fields each hold a comma-separated list of user accounts. Page_Load chooses the mode: a number
 * in Session["strMatter"] loads the row read-only and disables the 确定 button, while a number in
 * Session["Event"] loads it for editing. A picker round trip runs through the posted HiddenCommon
 * value, which opens an employee dialog and records the target box in ViewState["KindCommon"]. A
 * later request copies the picked accounts from Session["thingNumber"] into that box. The OK
 * button checks each list for blanks, duplicates and unknown accounts before updating or inserting
 * the row.
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Configuration;
    using System.Data.SqlClient;
    using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		documentparametersetting_documentsort_add 的摘要说明。
	/// </summary>
	public class documentparametersetting_documentsort_add : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtSortName;
        protected System.Web.UI.WebControls.TextBox txtSortDescription;
        protected System.Web.UI.WebControls.TextBox txtDestroyPurview;
        protected System.Web.UI.WebControls.TextBox txtMakePurview;
        protected System.Web.UI.WebControls.TextBox txtPigeonholePurview;
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Connection from the BrametraSqlConnectionString app setting, opened only during the
        /// save.
        /// </summary>
        protected SqlConnection sqlConnection1=new SqlConnection (ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        #region"TextBoxes_Query" TextBoxes查询状态
        /// <summary>
        /// Read-only variant of TextBoxes_Init: it locks the five boxes and greys them with Silver,
        /// then loads the same columns. It reads Rows[0], so the category number must exist.
        /// </summary>
        private void TextBoxes_Query(string strID)
        {
            txtSortName.ReadOnly= true;
            txtSortName.BackColor= System.Drawing.Color.Silver;
            txtSortDescription.ReadOnly= true;
            txtSortDescription.BackColor= System.Drawing.Color.Silver;
            txtPigeonholePurview.ReadOnly= true;
            txtPigeonholePurview.BackColor= System.Drawing.Color.Silver;
            txtDestroyPurview.ReadOnly= true;
            txtDestroyPurview.BackColor= System.Drawing.Color.Silver;
            txtMakePurview.ReadOnly= true;
            txtMakePurview.BackColor= System.Drawing.Color.Silver;
            string strSQL;
            strSQL="select 类别序号,类别名称,类别说明,归档权限,销毁权限,拟制权限";
            strSQL+=" from 协同办公_公文类别 ";
            // Doubled single quotes keep strID inside the SQL literal.
            strSQL+=" where 类别序号='" + strID.Replace("'","''") + "'";
            DBZenberia dbTextBoxes_Query=new DBZenberia();
            dbTextBoxes_Query.ExecuteSelectCommand(strSQL,"协同办公_公文类别");
            DataTable dtTextBoxes_QueryByMemory=dbTextBoxes_Query.theDataSet.Tables["协同办公_公文类别"];
            txtSortName.Text = dtTextBoxes_QueryByMemory.Rows[0]["类别名称"].ToString ();
            txtSortDescription.Text = dtTextBoxes_QueryByMemory.Rows[0]["类别说明"].ToString ();
            txtPigeonholePurview.Text = dtTextBoxes_QueryByMemory.Rows[0]["归档权限"].ToString (); 
            txtDestroyPurview.Text = dtTextBoxes_QueryByMemory.Rows[0]["销毁权限"].ToString (); 
            txtMakePurview.Text = dtTextBoxes_QueryByMemory.Rows[0]["拟制权限"].ToString ();
        }
        #endregion
        #region"TextBoxes_Init" TextBoxes初始化状态
        /// <summary>
        /// Loads the same row for editing; unlike TextBoxes_Query, it leaves the boxes writable.
        /// </summary>
        private void TextBoxes_Init(string strID)
        {
            string strSQL;
            strSQL="select 类别序号,类别名称,类别说明,归档权限,销毁权限,拟制权限";
            strSQL+=" from 协同办公_公文类别 ";
            strSQL+=" where 类别序号='" + strID.Replace("'","''") + "'";
            DBZenberia dbTextBoxes_Init=new DBZenberia();
            dbTextBoxes_Init.ExecuteSelectCommand(strSQL,"协同办公_公文类别");
            DataTable dtTextBoxes_InitByMemory = dbTextBoxes_Init.theDataSet.Tables["协同办公_公文类别"];
            txtSortName .Text = dtTextBoxes_InitByMemory.Rows[0]["类别名称"].ToString ();
            txtSortDescription .Text = dtTextBoxes_InitByMemory.Rows[0]["类别说明"].ToString ();
            txtPigeonholePurview.Text = dtTextBoxes_InitByMemory.Rows[0]["归档权限"].ToString (); 
            txtDestroyPurview.Text = dtTextBoxes_InitByMemory.Rows[0]["销毁权限"].ToString (); 
            txtMakePurview.Text = dtTextBoxes_InitByMemory.Rows[0]["拟制权限"].ToString ();
        }
        #endregion
        #region "Page_Load" 窗体加载
        
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Redirect ends the response itself, so nothing below runs without a non-empty uid.
            if (Session["uid"] == null || Session["uid"].ToString()=="")
            {	
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");  
                Response.End();
            }
            // Control attributes are kept in view state, so adding them on the first request is
            // enough. Each box passes its own label to the client function, and the same three
            // labels are the cases of the HiddenCommon switch below.
            if (!IsPostBack)
            {
                txtPigeonholePurview .Attributes .Add ("OnDblClick","return TextBoxes_OnDblClick('归档权限')"); 
                txtDestroyPurview .Attributes .Add ("OnDblClick","return TextBoxes_OnDblClick('销毁权限')"); 
                txtMakePurview .Attributes .Add ("OnDblClick","return TextBoxes_OnDblClick('拟制权限')"); 
            }
            // Query mode moves the number into ViewState, so on later postbacks the else branch
            // keeps 确定 disabled. The button is enabled only when ViewState["strMatter"] is null,
            // that is, when the page was not opened for viewing.
            if(Session["strMatter"] !=null)
            {
                this.ViewState ["strMatter"] = Session["strMatter"].ToString();
                Session["strMatter"]=null;
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
                TextBoxes_Query (this.ViewState ["strMatter"].ToString());
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",this.ViewState ["strMatter"] == null);
            }


            // Edit mode takes the number from Session once; ViewState["SelectionNumber"] then
            // decides update versus insert in the save handler.
            if (Session["Event"] != null)
            {
                this.ViewState ["SelectionNumber"] = Session["Event"].ToString();
                Session["Event"] = null;
                TextBoxes_Init (this.ViewState ["SelectionNumber"].ToString());
            }
            // Second half of the picker round trip. It runs only when an earlier request recorded
            // the target box and Session["thingNumber"] holds the picked accounts. Both are
            // cleared after use, so the same selection is not applied twice.
            if (this.ViewState ["KindCommon"] !=null && Session["thingNumber"] !=null)
            {
                // The cast needs a string[], and strRValue[0] is read unconditionally, so the
                // array must have at least one element.
                string [] strRValue = (string[]) Session["thingNumber"];
                    switch (this.ViewState ["KindCommon"].ToString ())
                    {
                        case "归档权限":
                            txtPigeonholePurview.Text =strRValue[0];
                            // Joins the picked accounts with commas and replaces the box's text;
                            // for example {"a","b","c"} becomes "a,b,c". GetUpperBound(0) is the
                            // last index, so a one-element array gives just "a". The other two
                            // cases do the same for their boxes.
                            for (int i=1;i<=strRValue.GetUpperBound(0);i++)
                            {
                                txtPigeonholePurview.Text =txtPigeonholePurview.Text +","+strRValue[i];
                            }
                            this.ViewState ["KindCommon"]=null;
                            Session["thingNumber"]=null;
                            break;
                        case "销毁权限":
                            txtDestroyPurview.Text =strRValue[0];
                            for (int i=1;i<=strRValue.GetUpperBound(0);i++)
                            {
                                txtDestroyPurview.Text =txtDestroyPurview.Text +","+strRValue[i];
                            }
                            this.ViewState ["KindCommon"]=null;
                            Session["thingNumber"]=null;
                            break;
                        case "拟制权限":
                            txtMakePurview.Text = strRValue[0];
                            for (int i=1;i<=strRValue.GetUpperBound(0);i++)
                            {
                                txtMakePurview.Text = txtMakePurview.Text + "," + strRValue[i];
                            }
                            this.ViewState ["KindCommon"]=null;
                            Session["thingNumber"]=null;
                            break;
                    }
            }
            else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"] != "")
            { 
                switch (Request["HiddenCommon"])
                {
                    case "归档权限":
                        JSUtil.OpenDialog (this,"../../CommonUtility/ygUtility/employeenumber.htm",420,520,"documentparametersetting_documentsort_add");
                        this.ViewState ["KindCommon"]="归档权限";
                        break;
                    case "销毁权限":
                        JSUtil.OpenDialog (this,"../../CommonUtility/ygUtility/employeenumber.htm",420,520,"documentparametersetting_documentsort_add");
                        this.ViewState ["KindCommon"]="销毁权限";
                        break;
                    case "拟制权限":
                        JSUtil.OpenDialog (this,"../../CommonUtility/ygUtility/employeenumber.htm",420,520,"documentparametersetting_documentsort_add");
                        this.ViewState ["KindCommon"]="拟制权限";
                        break;
                }
            }
            // Runs on every request, emptying HiddenCommon in the form inside the parent's "main"
            // frame, so a leftover label does not reopen the picker on the next postback.
            JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].documentparametersetting_documentsort_add.HiddenCommon.value=\"\"");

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
            this.PreRender += new System.EventHandler(this.documentparametersetting_documentsort_add_PreRender);

        }
		#endregion
        #region "ToolBar" 工具条
        /// <summary>
        /// The button is identified by the string form of sender, so these literals must match the
        /// toolbar button IDs.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            #region"btnCancel" 窗体关闭 
            if (sender.ToString() == "ToolbarButton - btnCancel") 
            {
                JSUtil.CloseWindow(this);
            }
            #endregion
            #region "btnOK"保存公文类别
            if (sender.ToString() == "ToolbarButton - btnOK") 
            {

				/*判断类别名称*/
                if (this.txtSortName .Text.Trim()== "")
                {
                    JSUtil.Alert(this,"类别名称不能为空，请输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtSortName.focus()\",200)");
                    return;
                }
                /*判断归档权限*/
                if (this.txtPigeonholePurview .Text.Trim()== "")
                {
                    JSUtil.Alert(this,"归档权限不能为空，请输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtPigeonholePurview.focus()\",200)");
                    return;
                }
                // The list is split on commas without trimming the pieces. For each position i,
                // the inner loop compares the piece with every later one, and only then is the
                // piece looked up. For "u1,u2,u1" the duplicate is reported at i=0 before any
                // lookup runs. Pieces compare exactly as split, so "u1" and " u1" are not
                // duplicates, though both are looked up as "u1" after Trim.
                string [] strPigeonholePurview=this.txtPigeonholePurview.Text .Trim ().Split(',');
                for (int i=0;i<=strPigeonholePurview.GetUpperBound (0);i++)
                {
                    for (int j=(i+1);j<=strPigeonholePurview.GetUpperBound (0);j++)
                    {
                        if (strPigeonholePurview[i]==strPigeonholePurview[j])
                        {
                            JSUtil.Alert(this,"用户帐号"+strPigeonholePurview [i]+"重复！");
                            JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtPigeonholePurview.focus()\",200)");
                            return;
                        }
                    }
                    string strSQL;
                    strSQL = " select * from 基础信息_员工编号 where 用户帐号='" + strPigeonholePurview[i].Trim().Replace("'","''") + "'";
                    DBZenberia dbtxtPigeonholePurview = new DBZenberia();
                    // The value returned by ExecuteSelectCommand is compared with 1, and a result
                    // below 1 is reported as a missing account; one query runs per listed account.
                    if (dbtxtPigeonholePurview.ExecuteSelectCommand(strSQL, "基础信息_员工编号") < 1)
                    {
                        JSUtil.Alert(this, "用户帐号 " + strPigeonholePurview[i]+" 不存在，请确认！");
                        JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtPigeonholePurview.focus()\",200)");
                        return;
                    }
                }

                /*判断销毁权限*/
                if (this.txtDestroyPurview .Text.Trim()== "")
                {
                    JSUtil.Alert(this,"销毁权限不能为空，请输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDestroyPurview.focus()\",200)");
                    return;
                }
                // Same split, duplicate and lookup checks as for txtPigeonholePurview.
                string [] strDestroyPurview=this.txtDestroyPurview.Text .Trim ().Split(',');
                for (int i=0;i<=strDestroyPurview.GetUpperBound (0);i++)
                {
                    for (int j=(i+1);j<=strDestroyPurview.GetUpperBound (0);j++)
                    {
                        if (strDestroyPurview[i]==strDestroyPurview[j])
                        {
                            JSUtil.Alert(this,"用户帐号"+strDestroyPurview [i]+"重复！");
                            JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDestroyPurview.focus()\",200)");
                            return;
                        }
                    }
                    string strSQL;
                    strSQL = " select * from 基础信息_员工编号 where 用户帐号='" + strDestroyPurview [i].Trim().Replace("'","''") + "'";
                    DBZenberia dbtxtDestroyPurview = new DBZenberia();
                    if (dbtxtDestroyPurview.ExecuteSelectCommand(strSQL, "基础信息_员工编号") < 1)
                    {
                        JSUtil.Alert(this, "用户帐号 " + strDestroyPurview[i] + " 不存在，请确认！");
                        JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtDestroyPurview.focus()\",200)");
                        return;
                    }
                }

                /*判断拟制权限*/
                if (this.txtMakePurview .Text.Trim()== "")
                {
                    JSUtil.Alert(this,"拟制权限不能为空，请输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMakePurview.focus()\",200)");
                    return;
                }
                // Same split, duplicate and lookup checks as for txtPigeonholePurview.
                string [] strMakePurview=this.txtMakePurview.Text .Trim ().Split(',');
                for (int i=0;i<=strMakePurview.GetUpperBound (0);i++)
                {
                    for (int j=(i+1);j<=strMakePurview.GetUpperBound (0);j++)
                    {
                        if (strMakePurview[i]==strMakePurview[j])
                        {
                            JSUtil.Alert(this,"用户帐号"+strMakePurview [i]+"重复！");
                            JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMakePurview.focus()\",200)");
                            return;
                        }
                    }
                    string strSQL;
                    strSQL = " select * from 基础信息_员工编号 where 用户帐号='" + strMakePurview [i].Trim().Replace("'","''") + "'";
                    DBZenberia dbtxtMakePurview = new DBZenberia();
                    if (dbtxtMakePurview.ExecuteSelectCommand(strSQL, "基础信息_员工编号") < 1)
                    {
                        JSUtil.Alert(this, "用户帐号 " + strMakePurview[i] + " 不存在，请确认！");
                        JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtMakePurview.focus()\",200)");
                        return;
                    }
                }
                SqlCommand dbCommand = new SqlCommand();
                dbCommand.Connection =this.sqlConnection1; 
                this.sqlConnection1.Open();
                // The permission columns receive the trimmed text as typed or as joined by the
                // picker, not the split pieces.
                if (this.ViewState["SelectionNumber"]!=null && this.ViewState["SelectionNumber"].ToString()!="")
                {
                    dbCommand.CommandText="update  协同办公_公文类别 set 类别名称=@SortName , 类别说明=@SortDescription , 归档权限=@PigeonholePurview , 销毁权限=@DestroyPurview , 拟制权限=@MakePurview  where 类别序号=@SortNumber";
                    dbCommand.Parameters.Add(new SqlParameter("@SortName",this.txtSortName.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@SortDescription",this.txtSortDescription.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@PigeonholePurview",this.txtPigeonholePurview.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@DestroyPurview",this.txtDestroyPurview.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@MakePurview",this.txtMakePurview.Text.Trim ()));
                    // SelectionNumber must parse as an int; Int32.Parse runs before the try block.
                    dbCommand.Parameters.Add(new SqlParameter("@SortNumber",Int32.Parse (this.ViewState["SelectionNumber"].ToString())));
                    try
                    {
                        dbCommand.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"更改协同办公_公文类别记录出错，出错原因为："+ex.Message .ToString());
                        return ;
                    }
                }
                else
                {
                    // New category number is the highest existing number plus one, for example a
                    // highest number of 5 gives "6".
                    dbCommand.CommandText ="select isnull(max(cast(类别序号 as int)),0) from 协同办公_公文类别";
                    // An empty table gives 0 through isnull, so the first category is numbered
                    // "1"; the number is sent as a string.
                    int tempCount =(int) dbCommand.ExecuteScalar();
                    dbCommand.CommandText="insert into 协同办公_公文类别(类别序号,类别名称,类别说明,归档权限,销毁权限,拟制权限)values(@SortNumber,@SortName,@SortDescription,@PigeonholePurview,@DestroyPurview,@MakePurview)";
                    dbCommand.Parameters.Add(new SqlParameter("@SortNumber",(tempCount+1).ToString()));
                    dbCommand.Parameters.Add(new SqlParameter("@SortName",this.txtSortName.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@SortDescription",this.txtSortDescription.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@PigeonholePurview",this.txtPigeonholePurview.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@DestroyPurview",this.txtDestroyPurview.Text.Trim ()));
                    dbCommand.Parameters.Add(new SqlParameter("@MakePurview",this.txtMakePurview.Text.Trim ()));
                    try
                    {
                        dbCommand.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"保存协同办公_公文类别记录出错，出错原因为："+ex.Message .ToString());
                        return ;
                    }
                }
                this.sqlConnection1.Close();
                // After success the page sets Session["Event"] to "ShowAll" and sets
                // window.returnValue, which a modal dialog hands back to its opener, to
                // "SubmitForm". It then closes the window and forgets SelectionNumber, so a later
                // save from the same state inserts.
                Session["Event"] = "ShowAll";
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                this.ViewState ["SelectionNumber"]=null;
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Registers HiddenCommon on every render with the value just posted, so the field stays in
        /// the form for the next postback and for the script that empties it.
        /// </summary>
        private void documentparametersetting_documentsort_add_PreRender(object sender, System.EventArgs e)
        {
        
            RegisterHiddenField ("HiddenCommon",Request["HiddenCommon"]);
        }
}
}
