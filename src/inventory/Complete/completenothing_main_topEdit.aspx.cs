/*
 * Edits the header of an existing inventory document with 业务编号 '7101', named by the strNumber
 * query string. On first load Control_Init fills number, date, department and state from
 * 仓储库存_业务主表. Date and department are picked through the same two-postback dialog handshake as the
 * add page, keyed by ViewState["KindCommon"] and Session. When Session["Event"] holds "EditSave",
 * EditSave validates the boxes and leaves them in Session["strMatter"], and the outcome submits a
 * form in the lower or the top frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using System.Data.SqlClient;


namespace brametra.inventory.Complete
{
    /// <summary>
    /// completenothing_main_topEdit 的摘要说明。
    /// </summary>
    public class completenothing_main_topEdit : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtManufacturer;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtNumber;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}		
			
			
			if(!this.IsPostBack)
			{
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('制造部门');");
                // Without strNumber nothing is loaded into the boxes.
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                    this.Control_Init(Request.QueryString["strNumber"]);
				
			}
			
			// A kind ending in 日期 reads Session["Date"], and 制造部门 reads Session["thingNumber"];
			// the kind and slot are cleared after copying, so the value is applied only once.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
              switch(this.ViewState["KindCommon"].ToString())
					{
						case "初期日期":
							this.txtDate.Text=Session["Date"].ToString();
							this.ViewState["KindCommon"]=null;
							Session["Date"]=null;						 
							break;
						case "制造部门":
							this.txtManufacturer.Text=Session["thingNumber"].ToString();
							this.ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;						 
							break;
							
					}
		
			}
            else if (Request["HiddenCommon"] != null)
            {
                switch (Request["HiddenCommon"])
                {
                    case "初期日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "completenothing_main_topEdit");
                        this.ViewState["KindCommon"] = "初期日期";
                        break;
                    case "制造部门":
                        JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "completenothing_main_topEdit");
                        this.ViewState["KindCommon"] = "制造部门";
                        break;
                }
            }



            // Clears the client-side HiddenCommon so the same kind is not acted on by a later
            // postback.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");

            // Handled after the dialog branch, so any value just returned is already in the boxes
            // EditSave checks.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    // Success submits the lower frame's completenothing_main_downEdit form;
                    // failure sets Session["Event"] to "EditSaveMiss" and submits the top frame's
                    // form.
                    case "EditSave":
                        if (this.EditSave() == 0)
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completenothing_main_downEdit");
                        else
                        {
                            Session["Event"] = "EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].completenothing_top");
                        }
                        break;
                }
            }
		}

        ///<summary>
        ///初始化
        ///<param name="strID">单据编号</param>
        ///</summary>
        void Control_Init(string strID)
        {
            // The left join keeps the document even without a matching department; then 部门名称 is
            // empty and the box shows the code followed by a bare dot.
            string strSQL = "Select   仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "'";

            DBZenberia myDB = new DBZenberia();
            if (myDB.ExecuteSelectCommand(strSQL, "仓储库存_业务主表") < 1)
                return;
            

            DataTable myDT=myDB.theDataSet.Tables["仓储库存_业务主表"];
            this.txtNumber.Text=myDT.Rows[0]["单据编号"].ToString();
            // Keeps the text before the first space, dropping the time part of the stored date.
            this.txtDate.Text=myDT.Rows[0]["单据日期"].ToString().Split(new char[]{' '})[0];
			this.txtManufacturer.Text=myDT.Rows[0]["业务单位"].ToString()+"."+myDT.Rows[0]["部门名称"].ToString();
            // Only OP and CL are mapped to display text; any other state leaves txtState
            // unchanged.
            if(myDT.Rows[0]["状态"].ToString()=="OP")
                this.txtState.Text="OP.未改库存";
            if(myDT.Rows[0]["状态"].ToString()=="CL")
                this.txtState.Text = "CL.已改库存";

        }


        ///<summary>
        ///修改事件
        ///</summary>
        int EditSave()
        {
            if (txtDate.Text == "")
            {
                JSUtil.Alert(this, "入库日期不能为空，请填写！");
                return (-1);
            }
            else
            {
                try
                {
                    Convert.ToDateTime(txtDate.Text);

                }
                catch
                {
                    JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
                    return (-1);

                }
            }

            // Reuses the department check: an unknown code clears the box, which the next test
            // then reports.
            txtManufacturer_TextChanged(null, null);
            if (txtManufacturer.Text == "")
            {
                JSUtil.Alert(this, "制造部门不能为空，请输入！");
                return (-1);
            }

            string[] strMatter=new string[4];
			// This page never fills txtPrefix itself, so the first entry is whatever that box
			// posts back.
			strMatter [0]=txtPrefix.Text;
			strMatter [1]=txtNumber.Text;
			strMatter [2]=txtDate.Text;
            // Stores only the code before the first dot, as the add page does.
            strMatter[3] = txtManufacturer.Text.IndexOf(".") == -1 ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."));
			Session["strMatter"]=strMatter;
            return 0;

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
            this.txtManufacturer.PreRender += new System.EventHandler(this.txtManufacturer_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.completenothing_main_topEdit_PreRender);
        }
		#endregion


        private void completenothing_main_topEdit_PreRender(object sender, System.EventArgs e)
        {
            // Re-emits HiddenCommon with the posted value so the field exists for the script that
            // clears it.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);


        }


        /// <summary>
        /// Wired to txtManufacturer's PreRender, so it runs on every render, including the first
        /// load after Control_Init. A loaded "code.name" is checked by its code only, and an
        /// unknown code clears the box with an alert.
        /// </summary>
        private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
        {
            if (txtManufacturer.Text != "")
            {
                string strSQL = "select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='" + (txtManufacturer.Text.IndexOf(".") == -1 ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."))).Replace("'", "''") + "'";
                DBZenberia myDB = new DBZenberia();
                if (myDB.ExecuteSelectCommand(strSQL, "基础信息_部门编号") < 1)
                {
                    JSUtil.Alert(this, "你输入的部门编号不存在，请重新输入！");
                    txtManufacturer.Text = "";
                    return;
                }
                else if (txtManufacturer.Text.IndexOf(".") == -1)
                {
                    txtManufacturer.Text += "." + myDB.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString();
                }
            }
        }
    }
}
