/*
 * Top frame of the receipt edit form: on first load it fills the header from the stored master row
 * of the given number. It offers the same date and reason pickers as the add form through the
 * HiddenCommon, ViewState and Session round trip. A save request in Session["Event"] runs
 * EditSave, which checks the fields and leaves the header values in Session["strMatter"]. It then
 * submits the lower frame's edit form, or on failure the top frame's form with the event renamed
 * EditSaveMiss.
 */
namespace brametra.inventory.recoil
{
	using System.Data;
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		completeincome_main_topEdit 的摘要说明。
	/// </summary>
	public class completeincome_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.Label Label5;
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
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			if (!this.IsPostBack) 
			{
				this.txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('单据日期');");
                this.txtReason.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('原因');");
				// Without a strNumber the fields stay empty.
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
			// Date kinds read Session["Date"], others Session["thingNumber"]; after copying, both
			// the ViewState kind and the Session key are cleared so the result is applied once.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)		//返回选择结果的双击回调函数
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "单据日期":
						this.txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;Session["Date"]=null;
						break;

                    case "原因":
                        this.txtReason.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null; Session["thingNumber"] = null;
                        break;
				}	
			}
			else if(Request["HiddenCommon"]!=null)		//弹出选择对话框
			{
				switch(Request["HiddenCommon"])
				{
					case "单据日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"completeincome_main_topEdit");
						this.ViewState["KindCommon"]="单据日期";
						break;

                    case "原因":
                        JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240, 500, "completeincome_main_topEdit");
                        this.ViewState["KindCommon"] = "原因";
						break;
				}	
			}
			// Clears the client-side hidden field so the posted kind does not reopen its dialog;
			// PreRender re-registers the field on each response.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						if(EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completeincome_main_downEdit");
						}
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completeincome_top");
						}
						break;
				}
			}
		}

		private void Control_Init(string strID)
		{
            // Reads the master row of business code 7101 with this number; the left join keeps the
            // row when no department matches, leaving the name empty.
            string strSQL = "Select  仓储库存_业务主表.原因码, 仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位,基础信息_部门编号.部门名称,仓储库存_业务主表.状态 from  仓储库存_业务主表 left OUTER JOIN  基础信息_部门编号  on  仓储库存_业务主表.业务单位=基础信息_部门编号.部门编号 where 业务编号='7101' and  单据编号='" + strID.Replace("'", "''") + "'";
			DBZenberia db=new DBZenberia();
			if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")<1)
			{
				// No matching row leaves every field as it was.
				return;
			}
			DataTable masterDt=db.theDataSet.Tables["仓储库存_业务主表"];
            txtNumber.Text = masterDt.Rows[0]["单据编号"].ToString();
            // Keeps the text before the first space, dropping the time part of the stored date.
            this.txtDate.Text = masterDt.Rows[0]["单据日期"].ToString().Split(' ')[0];
            // Shows the unit as code.name; EditSave cuts at the first dot to store the code again.
            this.txtManufacturer.Text = masterDt.Rows[0]["业务单位"].ToString() + "." + masterDt.Rows[0]["部门名称"].ToString();
            txtReason.Text = masterDt.Rows[0]["原因码"].ToString();
            // Only OP and CL are mapped to a state text; any other value leaves txtState
            // unchanged.
            if (masterDt.Rows[0]["状态"].ToString() == "OP")
            {
                txtState.Text = "OP.未改库存";
            }
            if (masterDt.Rows[0]["状态"].ToString() == "CL")
            {
                txtState.Text = "CL.已改库存";
            }
		}

        /// <summary>
        /// Same checks as the add form's save except that the number is not tested for reuse; an
        /// empty number returns -1 with no alert. Returns 0 on success.
        /// </summary>
        private int EditSave()
        {
            if (txtNumber.Text == "")
            {
                return -1;
            }
            if (txtNumber.Text.Length > 9)
            {
                JSUtil.Alert(this, "入库单号长度不能大于9！");
                return -1;
            }
            if (txtDate.Text == "")
            {
                JSUtil.Alert(this, "入库日期不能为空，请填写！");
                return -1;
            }
            try
            {
                Convert.ToDateTime(txtDate.Text);
            }
            catch
            {
                JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
                return -1;
            }

            string[] strMatter = new string[5];
            // Control_Init never fills txtPrefix, so this takes whatever that box holds.
            strMatter[0] = txtPrefix.Text;
            strMatter[1] = txtNumber.Text;
            strMatter[2] = txtDate.Text;
            strMatter[3] = txtReason.Text;
            // Text before the first dot, so "D01.Assembly" becomes "D01".
            strMatter[4] = txtManufacturer.Text.IndexOf(".") == -1 ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."));
            Session["strMatter"] = strMatter;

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtReason.TextChanged += new System.EventHandler(this.txtReason_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.completeincome_main_topEdit_PreRender);

		}
		#endregion

        private void txtReason_TextChanged(object sender, System.EventArgs e)
        {
            if (txtReason.Text == "")
            {
                return;
            }
            // Looks the typed code up in the reason code table; a count below 1 clears the box and
            // alerts.
            string strSQLcauseID = "select 原因码  from   基础信息_原因码表  where   原因码='" + this.txtReason.Text.Replace("'", "''") + "'";
            DBZenberia dbcauseID = new DBZenberia();
            if (dbcauseID.ExecuteSelectCommand(strSQLcauseID, "基础信息_原因码表") < 1)
            {
                this.txtReason.Text = "";
                JSUtil.Alert(this, "无此原因码！");
                return;
            }
        }

		private void completeincome_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers the posted HiddenCommon value as a hidden field on every response.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
