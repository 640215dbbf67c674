/*
 * Edits the header of a new OBS document: prefix, document number, date and status. The number is
 * built from a prefix row in 系统数据_单据编号 as the prefix plus the zero-padded current number. When
 * that number already exists in 仓储库存_业务主表, the stored counter is raised and the lookup repeats.
 * Prefix and date can come from pop-up dialogs through a round trip of the HiddenCommon field,
 * ViewState["KindCommon"] and session keys. When Session["Event"] is "AddSave", the header is
 * validated and stored in Session["strMatter"], and the lower frame's add form is submitted.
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
using System.Data.SqlClient;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_main_topAdd 的摘要说明。
	/// </summary>
	public class create_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtScrapOddNumber;
		protected System.Web.UI.WebControls.TextBox txtScrapDate;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtStatus;
        
        //主页面初始化
		private void ControlInit()
		{
            // Runs only on the first load; the date is the server's current time in its default
            // string format, which AddSave later parses back.
            txtScrapDate.Text = System.DateTime.Now.ToString();
			txtStatus.Text = "OP";
			IsDefaultPrefix();
		}
        //默认前缀的判断
        private void IsDefaultPrefix()
        {
            // Finds an enabled OBS level-2 prefix assigned to the current user whose current number
            // is still below its end number, or which has no end number.
            string sqlStr = "select  系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户 ";
            sqlStr += " where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and ";
            sqlStr += "  系统数据_单据编号.组别='OBS' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N' ";
            sqlStr += " and 系统数据_单据编号.前缀=系统数据_单据用户.前缀 ";
            // Only prefixes linked to the logged-in user in 系统数据_单据用户 qualify; the user id is
            // embedded with its single quotes doubled.
            sqlStr += " and 系统数据_单据用户.用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "'";
            DBZenberia theData = new DBZenberia();
            theData.ExecuteSelectCommand(sqlStr, "系统数据_单据编号");
            DataTable DT = theData.theDataSet.Tables["系统数据_单据编号"];
            // With no qualifying prefix the number box stays editable for manual entry; otherwise
            // the first returned row is used and the box is locked.
            if (DT.Rows.Count <= 0)
            { return; }
            txtScrapOddNumber.ReadOnly = true;
            txtScrapOddNumber.BackColor = Color.Silver;
            // Column 2 is the prefix and column 3 the current number, by their order in the select
            // list.
            txtPrefix.Text = DT.Rows[0][2].ToString();            
            txtScrapOddNumber.Text = CreateOneNewOddNumber(DT.Rows[0][2].ToString().Trim(), DT.Rows[0][3].ToString());
        }
        //生成一个新的报废单号
        private string CreateOneNewOddNumber(string strPrefix, string strOddNumber)
        {
            // A current number that Convert.ToInt64 rejects, such as an empty value, yields an
            // empty document number.
            long iOddNumber = 0;
            try
            {
                iOddNumber = Convert.ToInt64(strOddNumber);
            }
            catch
            {
                return "";
            }
            string tmpStr = strPrefix ;
            int i;
            // Zeros fill the gap to nine characters: prefix "AB" with number 57 gives 9-2-2 = 5
            // zeros, so the result is "AB0000057". When the prefix and digits already reach nine
            // or more, nothing is added and the result can be longer than nine, which AddSave then
            // rejects.
            for (i=0;i<9-strPrefix.Length-iOddNumber.ToString().Length;i++)
            {
                tmpStr += "0";
            }
            return tmpStr + iOddNumber.ToString();
        }
        //前缀修改时的单号自动判断
        private void PrefixChecked(string strPrefix)
        {
            // Unlike IsDefaultPrefix, this lookup does not require the prefix to be linked to the
            // current user.
            string sqlStr = "select  组别,级数,前缀,当前编号 from 系统数据_单据编号 ";
            sqlStr += " where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='OBS' and  系统数据_单据编号.级数='2' and 前缀='" + strPrefix.Replace("'", "''") + "' and  禁用='N'";
            DBZenberia theData = new DBZenberia();
            theData.ExecuteSelectCommand(sqlStr, "系统数据_单据编号");
            DataTable DT = theData.theDataSet.Tables["系统数据_单据编号"];
            // An unknown or disabled prefix clears the prefix box and the number, and unlocks the number
            // box for manual entry.
            if (DT.Rows.Count <= 0)
            {
                txtPrefix.Text = "";
                txtScrapOddNumber.Text = "";
                this.txtScrapOddNumber.ReadOnly = false;
                txtScrapOddNumber.BackColor = Color.White;
                JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
                return;
            }
            this.txtScrapOddNumber.ReadOnly = true;
            txtScrapOddNumber.BackColor = Color.Silver;
            txtScrapOddNumber.Text = CreateOneNewOddNumber(DT.Rows[0][2].ToString().Trim(), DT.Rows[0][3].ToString());

            // If the generated number already belongs to an OBS document, the stored counter is
            // raised by one and the method calls itself again. This repeats until a free number is
            // found, or until the counter reaches the end number, where the lookup finds no row
            // and the prefix is cleared.
            sqlStr = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='OBS' and 单据编号='" + txtScrapOddNumber.Text.Replace("'", "''") + "'";
            if (theData.ExecuteSelectCommand(sqlStr, "仓储库存_业务主表")>0)
            {
                sqlStr = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='OBS' and  级数='2' and 前缀='{0}'", strPrefix.Replace("'", "''"));
                try
                {
                    theData.ExecuteModifyCommand(sqlStr);
                }
                catch (System.Exception e1)
                {
                    // After a failed update, the generated number, which is already in use, stays
                    // in the locked box.
                    JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + e1.Message.ToString());
                    return;
                }

                PrefixChecked(strPrefix);
            }
        }
        //保存前的检查
		private int AddSave()
		{
            //报废单号为空的处理
			if(txtScrapOddNumber.Text=="")
			{
				// Each failed check alerts, moves focus to the box concerned after a 200 ms delay
				// and returns -1; the checks run in this order, so only the first failure is
				// reported.
				JSUtil.Alert(this, "报废单号不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtScrapOddNumber.focus()\",200)");
				return -1;
			}
            //判断报废单号的长度
			if(txtScrapOddNumber.Text.Length>9)
			{
				JSUtil.Alert(this, "报废单号长度不能大于9！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtScrapOddNumber.focus();  document.all.txtScrapOddNumber.select()\",200);");
				return -1;
			}
            //报废日期为空的处理
			if(txtScrapDate.Text=="")
			{
				JSUtil.Alert(this, "报废日期不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtScrapDate.focus()\",200)");
				return -1;
			}
            //报废日期类型的判断
			try
			{
				// Only whether the text parses is checked; the text is stored as typed.
				DateTime.Parse(txtScrapDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的报废日期类型出错，请重新输入！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtScrapDate.focus();  document.all.txtScrapDate.select()\",200);");
				return -1;
			}
            //--------------------开始判断出错完毕-------------------//
            //判断所输入的报废单号是否已被占用
            ExistOddNumber(txtPrefix.Text);
            // ExistOddNumber may have replaced a taken number with the next free one for the
            // prefix, so the number is checked again; a hand-typed number that is still taken
            // stops the save.
            DBZenberia checkData = new DBZenberia();
            if (checkData.ExecuteSelectCommand("Select  单据编号 from 仓储库存_业务主表 where  业务编号='OBS' and 单据编号='" + txtScrapOddNumber.Text.Replace("'", "''") + "'", "仓储库存_业务主表") > 0)
            {
                return -1;
            }
            // On success, the prefix, number and date are put in Session["strMatter"] as a
            // three-element string array in that fixed order.
            string[] strSqlArray = new string[3];
			strSqlArray[0] = txtPrefix.Text;
			strSqlArray[1] = txtScrapOddNumber.Text;
			strSqlArray[2] = txtScrapDate.Text;
			Session["strMatter"] = strSqlArray;
            return 0;
		}

        //判断所输入的报废单号是否已被占用
        private void ExistOddNumber(string strPrefix)
        {
            string sqlStr = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='OBS' and 单据编号='" + txtScrapOddNumber.Text.Replace("'", "''") + "'";
            DBZenberia theData = new DBZenberia();
            if (theData.ExecuteSelectCommand(sqlStr, "仓储库存_业务主表") > 0)
            {
                // An empty prefix means the number was typed by hand, so the user must choose
                // another; with a prefix, PrefixChecked moves on to a free generated number.
                if (strPrefix == "")
                {
                    JSUtil.Alert(this, "您所输入的报废单号已被使用，请重新输入新单号！");
                    JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtScrapOddNumber.focus();  document.all.txtScrapOddNumber.select()\",200);");
                    return;
                }
                JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
                PrefixChecked(strPrefix);
            }
        }

        //主页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {

            //处理过期时的情况
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Response.End stops the request here, so the rest of Page_Load does not run
                // without a user id.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                //系统编号双击出现选择框的处理
                txtPrefix.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('预设前缀');");
                //时间双击出现选择框的处理
                txtScrapDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('报废日期');");
                ControlInit();
            }
            
            #region ---1.处理回传于本页的控件--预设前缀/报废日期-
            // This is the second half of the dialog round trip. The kind stored in ViewState picks
            // the session key: Session["Date"] for kinds ending in 日期 and Session["thingNumber"]
            // otherwise. Once a value is there, it is copied into its box, and both the kind and
            // the session value are cleared so the value is used only once.
            if (this.ViewState["KindCommon"] != null && Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
            {
                switch (this.ViewState["KindCommon"].ToString())
                {
                    case "预设前缀":
                        txtPrefix.Text = Session["thingNumber"].ToString();
                        PrefixChecked(txtPrefix.Text);
                        this.ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "报废日期":
                        txtScrapDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null)
            {
                switch (Request["HiddenCommon"])
                {

                    case "预设前缀":
                        this.ViewState["KindCommon"] = "预设前缀";
                        Session["Group"] = "OBS";
                        JSUtil.OpenDialog(this, "../Purchasetask/inventory_prefix.aspx", 350, 500, "create_main_topAdd");
                        break;
                    case "报废日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "create_main_topAdd");
                        this.ViewState["KindCommon"] = "报废日期";
                        break;
                }
            }
            // Clearing the client field keeps a later post back from reopening the same dialog.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");
             #endregion
            
             #region ---2.处理其他/工具操作--------------------///////////////////////////////////--
           
             if (Session["Event"] != null)
             {
                 switch (Session["Event"].ToString())
                 {
                     case "AddSave":   
                         // If AddSave returns 0, the lower frame's add form is submitted; if it
                         // returns -1, the event is rewritten as "AddSaveMiss" and the top frame
                         // is submitted instead, so no detail lines are added.
                         if (AddSave() == 0)
                         {
                             //-当调用AddSave方法中没有出错时,才可进行DataGrid的添加动作
                             JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].create_main_downAdd");
                         }
                         else
                         {
                             //-当调用AddSave方法中出错时,避免DataGrid的添加动作
                             Session["Event"] = "AddSaveMiss";
                             JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_top");
                         }
                        break;
                 }
             }
             #endregion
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.create_main_topAdd_PreRender);

		}
		#endregion

        #region ---事件---
        /// <summary>
        /// ASP.NET raises this change event after Page_Load on the same post back, so a save
        /// handled in Page_Load sees the number as it was before the prefix change. An empty prefix
        /// clears the number and unlocks its box.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (txtPrefix.Text.Trim() != "")
            {
                PrefixChecked(txtPrefix.Text.Trim());
            }
            else
            {
                txtScrapOddNumber.Text = "";
                this.txtScrapOddNumber.ReadOnly = false;
                txtScrapOddNumber.BackColor = Color.White;
            }
        }

        private void create_main_topAdd_PreRender(object sender, System.EventArgs e)
        {
            // Re-registers HiddenCommon with the posted value so the field exists on every
            // rendered page for the client script and the ExecuteBlock reset.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
        #endregion
    }
}
