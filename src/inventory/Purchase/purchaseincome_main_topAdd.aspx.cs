/*
 * Edits the header of a new document in the top frame and hands it on to the lower frame. On the
 * first request ControlInit fills the default dates and state, and FirstNumber draws a document
 * number from the prefixes granted to the signed-in user. Double-clicking a box posts a kind in
 * HiddenCommon; that opens a dialog and records the kind in ViewState, and a later request copies
 * the value the dialog left in Session into the box. When Session["Event"] is "AddSave", AddSave
 * validates the fields and stores them in Session["strMatter"]. The lower frame's form is then
 * submitted, or on failure the top frame's with "AddSaveMiss".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.inventory.Purchase
{
	/// <summary>
    /// 采购入库上边的添加（写法同 directincome_main_topAdd）
	/// </summary>
	public class purchaseincome_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtManufacturer;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Read-only and silver while its number comes from a prefix; editable and white for a
		/// manually typed number.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtBillNumber;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtBillDate;
        protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置初始化页的用户代码
			if ( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				// Without a signed-in user id the request goes to the login page and stops here.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
            if (!Page.IsPostBack)
			{
				//弹出框内容控制
                txtPrefix.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('前缀');");
                txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('初期日期');");
				txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('供应厂商');");
				txtBillDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('发票日期');");

                ControlInit();
			}
			
			//从弹出框接受返回值
			if(this.ViewState["KindCommon"] != null && this.Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// ViewState holds the dialog that was opened, so a value returned through Session
				// is put into the matching text box.
				switch( ViewState["KindCommon"].ToString() )
                {
                    // This switch is reached only when the Session key chosen by the kind holds a
                    // value: "Date" for kinds ending in 日期, "thingNumber" for 前缀 and 供应厂商.
                    case "前缀":
                        txtPrefix.Text = Session["thingNumber"].ToString();
                        // The chosen prefix is checked at once, which also fills txtNumber with
                        // its next free number.
                        PrefixCheck(txtPrefix.Text);
                        ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
					case "初期日期":
                        txtDate.Text = Session["Date"].ToString();
                        ViewState["KindCommon"] = null;
                        Session["Date"] = null;
						break;
					case "发票日期":
                        txtBillDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
                        Session["Date"] = null;
						break;
					case "供应厂商":
                        txtManufacturer.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
						break;
				}
			}
			else if( Request["HiddenCommon"] != null )
			{
				switch( Request["HiddenCommon"] )
                {
                    case "前缀":
                        // Session["Group"] is set before the dialog opens, so the prefix dialog
                        // can read it.
                        ViewState["KindCommon"] = "前缀";
                        //设置单据编号前缀
                        Session["Group"] = "6302";//为入库单据组
                        //弹出单据编号前缀选择框
                        JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500, "purchaseincome_main_topAdd");
                        break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250, "purchaseincome_main_topAdd");
						ViewState["KindCommon"] = "初期日期";
						break;
					case "发票日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250, "purchaseincome_main_topAdd");
						ViewState["KindCommon"] = "发票日期";
						break;
					case "供应厂商":
						JSUtil.OpenDialog(this,"provider_choose.aspx",320,540, "purchaseincome_main_topAdd");
						ViewState["KindCommon"] = "供应厂商";
						break;
				}
			}
			// Empties HiddenCommon in the browser so the next postback does not open the same
			// dialog again.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			
			if( Session["Event"] != null )
			{
				switch( Session["Event"].ToString() )
                {
                    case "AddSave":
                        // AddSave returns 0 when every check passes and -1 otherwise.
                        if (AddSave() == 0)
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchaseincome_main_downAdd");
                        else
                        {
                            Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].purchaseincome_top");
                        }
                        break;
                }
            }
		}

        //初始化
        private void ControlInit()
		{
			// Both dates default to today in the server's short date format, which
			// Convert.ToDateTime in AddSave parses back.
			txtDate.Text = System.DateTime.Now.ToShortDateString();
			txtState.Text = "OP.未改库存";
			txtBillDate.Text = System.DateTime.Now.ToShortDateString();
            // An empty prefix lets FirstNumber take any prefix granted to the user.
            FirstNumber("");
		}

		//添加保存
		private int AddSave()
		{
            if (txtNumber.Text.Trim() == "")
            {
                JSUtil.Alert(this, "收料单号不能为空，请填写！");
                return -1;
            }
            // Runs before the length check, so a number redrawn here is checked too. ExistNumber
            // may clear txtNumber or replace it through PrefixCheck.
            ExistNumber(txtPrefix.Text.Trim());

            // Empty when ExistNumber found the number already in use and no new one was drawn.
            if (txtNumber.Text == "")
            {
                return -1;
            }
            // Numbers from addOneNumber have 9 characters unless prefix and digits are longer.
            // Prefix "RK" with current number 1234567890 gives "RK1234567890", 12 characters, and
            // is rejected here.
            if (txtNumber.Text.Length > 9)
            {
                JSUtil.Alert(this, "收料单号长度不能大于9！");
                return -1;
            }
			if( txtDate.Text == "")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(this.txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return -1;
			}
			
			// An empty invoice date is allowed. An unreadable one is cleared with an alert but
			// does not stop the save.
			if( txtBillDate.Text != "" )
			{
				try
				{
					Convert.ToDateTime(this.txtBillDate.Text);
				}
				catch
				{
					txtBillDate.Text = "";
					JSUtil.Alert(this,"你输入的发票日期类型出错！");
				}
			}

			// Called directly to check the supplier code and append its name. It clears the box
			// when the code is unknown, and the next check then stops the save.
			txtManufacturer_TextChanged(null,null);
			if( txtManufacturer.Text == "" )
			{
				JSUtil.Alert(this,"供应厂商不能为空，请输入！");
				return -1;
			}

            // Entries in order: prefix, number, date, supplier code, invoice number, invoice date.
            String[] strMatter = new String[6];
            strMatter[0] = txtPrefix.Text;
            strMatter[1] = this.txtNumber.Text;
			strMatter[2] = this.txtDate.Text;
			// Keeps only the supplier code before the first '.', so "A01.xyz" gives "A01".
			strMatter[3] = this.txtManufacturer.Text.IndexOf(".")==-1 ? this.txtManufacturer.Text : this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."));
			// Invoice numbers longer than 12 characters are cut to their first 12.
			strMatter[4] = this.txtBillNumber.Text.Length > 12 ? this.txtBillNumber.Text.Substring(0,12) : this.txtBillNumber.Text;
			strMatter[5] = this.txtBillDate.Text;
		    
            //加入到Session变量中
			Session["strMatter"] = strMatter;
			return 0;
		}

        //得到第一个单据编号
        private void FirstNumber(string strPrefix)
        {
            // Only enabled prefixes of group 6302, level 2, that are not yet used up (current below end,
            // or no end) and are granted to the signed-in user.
            string mySelect = @"select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 
                                   from 系统数据_单据编号,系统数据_单据用户 
                                   where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null )
                                   and   系统数据_单据编号.组别='6302' and  系统数据_单据编号.级数='2' 
                                   and   系统数据_单据编号.禁用='N'
                                   and   系统数据_单据编号.前缀=系统数据_单据用户.前缀
                                   and   系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'", "''")+"'";
            // A given prefix narrows the query to it. With an empty one the first returned row of
            // any granted prefix is used, and the query has no ordering.
            if(strPrefix!="")
            {
                mySelect=mySelect+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'", "''")+"'";
            }
            DBZenberia myData = new DBZenberia();
            myData.ExecuteSelectCommand(mySelect, "系统数据_单据编号");
            DataTable dt = myData.theDataSet.Tables["系统数据_单据编号"];
            // With no usable prefix the prefix and number boxes are left as they are.
            if (dt.Rows.Count <= 0)
            {
                return;
            }
            txtNumber.ReadOnly = true;
            txtNumber.BackColor = Color.Silver;//颜色为灰色
            txtPrefix.Text = dt.Rows[0][2].ToString();
            // The stored 当前编号 is formatted as it is, not incremented. ExistNumber and PrefixCheck
            // step it on when that number is already used.
            txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(), dt.Rows[0][3].ToString());
        }

        //单据编号的前缀检查
        private void PrefixCheck(string strPrefix)
        {
            //前缀判断
            string mySelect = @"select     组别,级数,前缀,当前编号 from 系统数据_单据编号 
                                  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null )
                                   and 系统数据_单据编号.组别='6302' and  系统数据_单据编号.级数='2'
                                    and 前缀='"+strPrefix.Replace("'", "''")+"' and  禁用='N'";
            // Unlike FirstNumber, this query does not restrict the prefix to those granted to the
            // signed-in user.
            DBZenberia myData = new DBZenberia();
             myData.ExecuteSelectCommand(mySelect, "系统数据_单据编号");
            DataTable dt = myData.theDataSet.Tables["系统数据_单据编号"];
            // An unknown, disabled or used-up prefix clears both boxes and returns the number box
            // to manual entry.
            if (dt.Rows.Count <= 0)
            {
                txtPrefix.Text = "";
                txtNumber.Text = "";
                txtNumber.ReadOnly = false;
                txtNumber.BackColor = Color.White;//颜色为白色
                JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
                return;

            }
            txtNumber.ReadOnly = true;
            txtNumber.BackColor = Color.Silver;//颜色为灰色
            txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(), dt.Rows[0][3].ToString());
            //查找要添加的编号是否已占用
            mySelect = @"Select  单据编号 from 仓储库存_业务主表 where  业务编号='6302' and 单据编号='" +this.txtNumber.Text.Replace("'", "''") + "'";
            // If the formatted number already exists for '6302', 当前编号 is raised by one and
            // PrefixCheck calls itself. This repeats until a free number is found, or the prefix
            // reaches its end number and the branch above clears it. If 15 is taken, the next pass
            // tries 16.
            if (myData.ExecuteSelectCommand(mySelect, "仓储库存_业务主表") > 0)//存在
            {

                //更新编号
                string strSQL = string.Format(@"update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6302' and  级数='2' and 前缀='{0}'", strPrefix.Replace("'", "''"));
                try
                {
                    myData.ExecuteModifyCommand(strSQL);
                }
                catch (System.Exception e)
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + e.Message.ToString());
                    // After a failed update the taken number stays in txtNumber.
                    return;
                }
                //检查
                PrefixCheck(strPrefix);
            }
        }
        /// <summary>
        /// Returns "" when the number is not numeric.
        /// </summary>
        private string addOneNumber(string strPrefix, string strNumber)
        {
            Int64 sNumber = 0;
            try
            {
                sNumber = Convert.ToInt64(strNumber);
            }
            catch
            {
                return "";
            }
           
            // Puts zeros between prefix and number so the total is 9 characters: "RK" and "15"
            // give 5 zeros and "RK0000015". When prefix and digits already reach 9, no zeros are
            // added.
            string s1 = strPrefix;
            //补足0
            for (int kk = 0; kk < 9 - strPrefix.Length - sNumber.ToString().Length; kk++)
            {
                s1 = s1 + "0";
            }
            s1 = s1 + sNumber.ToString();
            return s1;

        }
        //判断单据主表中单据编号是否存在
        private void ExistNumber(string strPrefix)
        {
            string strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='6302' and 单据编号='" + this.txtNumber.Text.Replace("'", "''") + "'";
            DBZenberia myData = new DBZenberia();
            if (myData.ExecuteSelectCommand(strSQL, "仓储库存_业务主表") > 0)//存在
            {
                // A taken number that was typed by hand is cleared, and AddSave then stops on the
                // empty box.
                if (strPrefix == "")//无前缀时手工编号
                {
                    //当存在时单据编号为空
                    txtNumber.Text = "";
                    JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");
                    return;
                }
                else //前缀维护的编号与主表中的编号冲突
                {
                    JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
                 
                    // A taken number drawn from a prefix is replaced by the next free one for that
                    // prefix.
                    PrefixCheck(strPrefix);
                }
            }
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
            this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			this.txtManufacturer.TextChanged += new System.EventHandler(this.txtManufacturer_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.purchaseincome_main_topAdd_PreRender);
        }
		#endregion

        /// <summary>
        /// Raised after Page_Load when the prefix box changed on a postback. An empty prefix
        /// switches to manual numbering: the number box is cleared and made editable.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (txtPrefix.Text.Trim() != "")
            {
                PrefixCheck(this.txtPrefix.Text.Trim());
            }
            else
            {
                txtNumber.Text = "";
                txtNumber.ReadOnly = false;
                txtNumber.BackColor = Color.White;//颜色白色
            }
        }

		private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
		{
			if( this.txtManufacturer.Text != "" )
			{
				string szSelect;
				// Only the part before the first '.' is looked up, so both "A01" and "A01.xyz"
				// check code A01.
				szSelect = "select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='" + (this.txtManufacturer.Text.IndexOf(".")==-1 ? this.txtManufacturer.Text : this.txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))).Replace("'", "''") + "'"; 
				DBZenberia myData = new DBZenberia();
				if( myData.ExecuteSelectCommand(szSelect,"基础信息_供应商档案") < 1)
				{
					JSUtil.Alert(this,"你输入的供应商编号不存在，请重新输入！");
					this.txtManufacturer.Text = "";
					return;
				}
				// A bare code gets "." and the supplier name appended. Text that already holds a
				// '.' is left as typed, even if its name part differs.
				if( this.txtManufacturer.Text.IndexOf(".")==-1 )
					this.txtManufacturer.Text += "." + myData.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();
			}
		}

        private void purchaseincome_main_topAdd_PreRender(object sender, System.EventArgs e)
        {            //在窗体呈现前，注册隐藏值
            // Renders HiddenCommon on every page, carrying the posted value, so the client script
            // has a field to write into.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

    }
}
