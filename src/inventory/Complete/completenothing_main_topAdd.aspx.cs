/*
 * Collects and validates the header of a new inventory document under 业务编号 '7101': prefix, number,
 * date and manufacturing department. On success it leaves these values in Session["strMatter"]. On
 * first load the date and state are preset, and FirstNumber picks the user's first usable prefix
 * and fills a read-only number from its counter. Picker dialogs work as a two-postback handshake:
 * a posted HiddenCommon kind opens a dialog and is remembered in ViewState["KindCommon"], and a
 * later postback copies the dialog's Session value into the box. When Session["Event"] holds
 * "AddSave", AddSave runs, and its outcome submits a form in either the lower or the top frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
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
    /// completenothing_main_topAdd 的摘要说明。
    /// </summary>
    public class completenothing_main_topAdd : System.Web.UI.Page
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
				// The kind names passed here are the same strings the switches below compare
				// against HiddenCommon and KindCommon.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('制造部门');");
               ControlInit();
			}
			
			
            // The Session slot is chosen by kind: a kind ending in 日期, such as 初期日期, reads
            // Session["Date"], while 前缀 and 制造部门 read Session["thingNumber"]. A value is consumed
            // only when a kind is pending and its slot is filled; otherwise the request may start
            // a new dialog.
            if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
            {
                switch (this.ViewState["KindCommon"].ToString())
                {
                    // A chosen prefix also runs PrefixCheck, so the number box is refilled from
                    // that prefix's counter. Clearing the kind and the slot keeps the value from
                    // being applied again on the next postback.
                    case "前缀":
                        this.txtPrefix.Text = Session["thingNumber"].ToString();
                        this.PrefixCheck(this.txtPrefix.Text);
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "初期日期":
                        this.txtDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                    case "制造部门":
                        this.txtManufacturer.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;

                }
                
            }
            else if (Request["HiddenCommon"] != null)
            {
                switch (Request["HiddenCommon"])
                {
                    case "前缀":
                        this.ViewState["KindCommon"] = "前缀";
                        // Session["Group"] is set to the same group code that FirstNumber and
                        // PrefixCheck filter on, before the prefix dialog opens.
                        Session["Group"] = "7101";
                        JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx", 250, 500, "completenothing_main_topAdd");
                        break;
                    case "初期日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "completenothing_main_topAdd");
                        this.ViewState["KindCommon"] = "初期日期";
                        break;
                    case "制造部门":
                        JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "completenothing_main_topAdd");
                        this.ViewState["KindCommon"] = "制造部门";
                        break;


                }
            }
            // Clears the client-side HiddenCommon value on each response, so a kind posted once is
            // not acted on again.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");
			
			
            // Runs after the dialog handling, so a value a dialog returned in this same request is
            // already in the boxes AddSave checks.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "AddSave":
                        // On success the lower frame's completenothing_main_downAdd form is
                        // submitted; on failure Session["Event"] becomes "AddSaveMiss" and the top
                        // frame's form is submitted instead.
                        if (this.AddSave() == 0)
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].completenothing_main_downAdd");
                        else
                        {
                            Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].completenothing_top");
                        }
                        break;
                }
            }
		}
        ///<sammary>
        ///初始化
        ///</sammary>
        void ControlInit()
        {
            // ToShortDateString uses the server's current culture, and AddSave later parses the
            // box with Convert.ToDateTime under the same culture.
            txtDate.Text = DateTime.Now.ToShortDateString();
            txtState.Text="OP.未改库存";
            // An empty prefix lets FirstNumber take the first numbering row the user may use; if
            // there is none, the number box stays editable.
            FirstNumber("");
        }



        ///<summary>
        ///保存事件
        ///</summary>
        int AddSave()
        {
            if (txtNumber.Text.Trim() == "")
            {
                JSUtil.Alert(this, "入库单号不能为空，请填写！");
                return (-1);
            }

            // ExistNumber either clears a taken number (no prefix) or replaces it through
            // PrefixCheck, which can itself clear it when the prefix is no longer usable; the
            // second empty check catches both clear cases.
            ExistNumber(txtPrefix.Text.Trim());
            if(txtNumber.Text=="")
                return (-1);

            // Nine characters is the same width that addOneNumber pads to.
            if (txtNumber.Text.Length > 9)
            {
                JSUtil.Alert(this, "入库单号长度不能大于9！");
                return  (-1);
            }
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

            // Called directly to validate the department: it clears the box when the code is
            // unknown and appends the name when only a code was typed.
            txtManufacturer_TextChanged(null, null);
            if ( txtManufacturer.Text == "")
            {
                JSUtil.Alert(this, "制造部门不能为空，请输入！");
                return (-1);
            }



            string[] strMatter = new string[4];
            strMatter[0] = txtPrefix.Text;
            strMatter[1] = txtNumber.Text;
            strMatter[2] = txtDate.Text;
            // Only the code before the first dot is stored, so "A01.x" becomes "A01" and a bare
            // "A01" stays as it is.
            strMatter[3] = txtManufacturer.Text.IndexOf(".") == -1 ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."));
            // The four entries are prefix, number, date and department code, in that order; a
            // successful AddSave passes its values on only through this Session entry.
            Session["strMatter"] = strMatter;
            return 0;
          
         }


        ///<summary>
        ///初始化单据编号
        ///<param name="strPrefix">要修改的前缀</param>
        ///</summary>
        void FirstNumber(string strPrefix)
        {	
           
            // Only rows qualify that are in group 7101 at level 2, not disabled, with a counter
            // below 结束编号 (or no end set), and whose prefix is mapped to the logged-in user in
            // 系统数据_单据用户; the user id is quote-doubled before splicing.
            string strSQL = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='7101' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "'";
            if(strPrefix!="")
                strSQL = strSQL + "  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'", "''")+"'";
			
			DBZenberia myDB =new DBZenberia();
            myDB.ExecuteSelectCommand(strSQL,"系统数据_单据编号");
			DataTable DT=myDB.theDataSet .Tables["系统数据_单据编号"];
			// With no qualifying row, the prefix and number boxes are left as they are.
			if(DT.Rows.Count<=0)
				return ;
			else
			{
                txtNumber.ReadOnly=true;
				txtNumber.BackColor=System.Drawing.Color.Silver;
				// When several prefixes qualify, only the first row returned is used.
				txtPrefix.Text=DT.Rows[0][2].ToString();
				txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
			}
		}



        ///<sammary>
        ///<parm strPrefix="strPrefix">被修改的前缀</param>
        ///</sammary>
        void PrefixCheck(string strPrefix)
        {
            // Like FirstNumber, this requires 禁用='N'; unlike it, it does not check whether the user is
            // mapped to the prefix.
            string strSQL = "select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='7101' and  系统数据_单据编号.级数='2' and 前缀='"+ strPrefix.Replace("'", "''") + "' and  禁用='N'";
			DBZenberia myDB =new DBZenberia();
            myDB.ExecuteSelectCommand(strSQL,"系统数据_单据编号");
			DataTable DT=myDB.theDataSet .Tables["系统数据_单据编号"];
			
			if(DT.Rows.Count<=0)
			{
                
				// An unknown or disabled prefix and its number are cleared, and the number box is unlocked for
				// manual entry.
				txtPrefix.Text="";
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=System.Drawing.Color.White;
                JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
				return;
			}
			else
			{
				this.txtNumber.ReadOnly=true;
				this.txtNumber.BackColor=System.Drawing.Color.Silver;
				// The number is formatted from 当前编号 as stored, without incrementing it.
				this.txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
			}

            ///查询单据编号是否已被使用
            strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7101' and 单据编号='" + this.txtNumber.Text.Replace("'", "''") + "'";
            // If the formatted number already exists as a document, the prefix's counter is
            // advanced in the database and PrefixCheck runs again. This walks forward until a
            // number is free or the counter reaches 结束编号, at which point the first query finds no
            // row and the prefix is cleared. The counter change is written at once, before any
            // save.
            if (myDB.ExecuteSelectCommand(strSQL, "仓储库存_业务主表") > 0)
            {
                strSQL = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7101' and  级数='2' and 前缀='{0}'", strPrefix.Replace("'", "''"));
                try
                {
                    myDB.ExecuteModifyCommand(strSQL);
                }
                catch (Exception e)
                {
                    // On a failed update the taken number stays in the box and the walk stops.
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + e.Message.ToString());
                    return;
 
                }
                PrefixCheck(strPrefix);
            }
		}


        ///<summary>
        ///组成单据
        ///<param name="strPrefix">前缀</param>
        ///<param name="strNumber">编号</param>
        ///</summary>
        string addOneNumber(string strPrefix, string strNumber)
        {

            long _Number = 0;
            try
            {
                // A non-numeric or empty counter, including a null one whose ToString is empty,
                // gives an empty number.
                _Number = Convert.ToInt64(strNumber);
            }
            catch
            {
                return "";
            }
           
            string strtmp2 = strPrefix;
            // Zeros fill the gap between prefix and digits up to nine characters: prefix "AB" with
            // counter 37 gives 9 - 2 - 2 = 5 zeros, "AB0000037". If prefix and digits already
            // reach nine or more, no zeros are added and the result can exceed nine, which AddSave
            // then rejects.
            for (int nout = 0; nout < 9 - strPrefix.Length - _Number.ToString().Length; nout++)
            {
                strtmp2 = strtmp2 + "0";
            }

            strtmp2 = strtmp2 + _Number.ToString();
            return strtmp2;
        }


        ///<sammary>
        ///查询单据编号是否已被使用
        ///<param name="strPrefix">前缀</param>
        ///</sammary>
        void ExistNumber(string strPrefix)
        {
            string strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7101' and 单据编号='" + this.txtNumber.Text.Replace("'", "''") + "'";
            DBZenberia myDB=new DBZenberia();
            if (myDB.ExecuteSelectCommand(strSQL, "仓储库存_业务主表") > 0)
            {
                // Without a prefix there is no counter to advance, so the typed number is cleared
                // and AddSave fails on its second empty check.
                if (strPrefix == "")
                {
                    this.txtNumber.Text = "";
                    JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");
                    return;						
                }
                else
                {
                    // With a prefix, PrefixCheck replaces the number and skips forward past
                    // numbers already in use.
                    JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
                    this.PrefixCheck(strPrefix);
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
            this.PreRender += new System.EventHandler(this.completenothing_main_topAdd_PreRender);

        }
		#endregion

        /// <summary>
        /// A non-blank prefix is checked and refills the number; a blank one switches the number
        /// box to manual entry.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (txtPrefix.Text.Trim() != "")
            {
                PrefixCheck(txtPrefix.Text.Trim());
            }
            else
            {
                this.txtNumber.Text = "";
                this.txtNumber.ReadOnly = false;
                this.txtNumber.BackColor = System.Drawing.Color.White;
            }

        }


        private void completenothing_main_topAdd_PreRender(object sender, System.EventArgs e)
        {
            // Re-emits HiddenCommon on each response with the value just posted, so the field
            // exists for the client script that clears it.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

        }


        private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
        {
            if (txtManufacturer.Text != "")
            {
                // Looks up the code before the first dot, or the whole text, with quotes doubled.
                // An unknown code clears the box. A known bare code gets its name appended, so
                // "A01" becomes "A01." plus its 部门名称. Text that already has a dot is left as it
                // is, and its name part is not checked.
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
