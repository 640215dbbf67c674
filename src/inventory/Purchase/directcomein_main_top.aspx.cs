/*
 * Entry page for the header of a new document with business code 6101. On first load it wires the
 * double-click handlers, fills in today's date and a fixed state, and builds a number from the
 * first prefix assigned to the user. A double-click posts a field kind in HiddenCommon, and the
 * page stores that kind in ViewState and opens a picker dialog. The next postback copies the
 * picked value from Session "Date" or "thingNumber" into the box. When Session["Event"] is
 * "AddSave", AddSave validates the header and stores it in Session["strMatter"], and the page then
 * submits the lower frame's form, or the top frame's form with "AddSaveMiss" on failure.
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

//供应商直入，上半部分
namespace brametra.inventory.Purchase
{
    /// <summary>
    /// directcomein_main_top 的摘要说明。
    /// </summary>
    public class directcomein_main_top : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.TextBox txtNumber;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtManufacturer;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.Label Label4;


        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                //初期编辑事件
                txtPrefix.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('前缀');");
                txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('初期日期');");
				txtManufacturer.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('供应厂商');");
				// Runs only on the first request, so later postbacks keep what the user typed.
				ControlInit();
			}

			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// The test above makes sure ViewState["KindCommon"] is set and its box's key
				// holds the value.
				switch(this.ViewState["KindCommon"].ToString())//首先激发dblcheck函数进入if，然后点word自定义按钮进入这里，显示信息
				{
					case "前缀":
						txtPrefix.Text = Session["thingNumber"].ToString();
						// Choosing a prefix also regenerates the number through PrefixCheck.
						PrefixCheck(txtPrefix.Text);
                        // Clearing both the kind and the session value stops the same pick from
                        // being applied again on a later postback.
                        this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
                    case "初期日期":
						txtDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
                    case "供应厂商":
						txtManufacturer.Text = Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}
			}
			else if (Request["HiddenCommon"] != null)
			{
				switch (Request["HiddenCommon"])//当输入框双击，为回传做准备
				{
					case "前缀":
                        this.ViewState["KindCommon"] = "前缀";
						Session["Group"] = "6101";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"directcomein_main_top");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"directcomein_main_top");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					case "供应厂商":
						JSUtil.OpenDialog(this,"provider_choose.aspx",320,540,"directcomein_main_top");
						this.ViewState["KindCommon"] = "供应厂商";
						break;
				}
			}

			// PreRender re-registers HiddenCommon with the posted value, and this script blanks it
			// in the browser so the next ordinary postback does not reopen the same dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			// Session["Event"] is read but not cleared here, and events other than AddSave do
			// nothing.
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						if(AddSave() == 0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directcomein_main_down");
						}
						else
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directcomein_top");
						}
						break;
					default :
						break;
				}
			}
		}
		#region//初始化
		//初始化控件
		private void ControlInit()
		{
			txtDate.Text = DateTime.Now.ToShortDateString();
            txtState.Text = "OP.未改库存";
			// An empty prefix drops the prefix filter, so the first prefix the query returns for
			// the user is used.
			FirstNumber("");
		}

		#endregion
		#region 增加
		/// <summary>
		/// Returns 0 when the header is valid and -1 after the first failed check. The checks run
		/// in this order: number present, number not already taken, at most 9 characters, date
		/// present and parseable, supplier known.
		/// </summary>
		private int AddSave()
		{
			if(txtNumber.Text.Trim() == "")
			{
				JSUtil.Alert(this,"收料单号不能为空，请填写！");
				return -1;
			}
			// ExistNumber may replace a number already taken with the next free one, or clear it
			// when there is no usable prefix; the empty check after it catches the cleared case.
			ExistNumber(txtPrefix.Text.Trim());
			if(txtNumber.Text == "")
			{
				return -1;
			}
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this,"收料单号长度不能大于9！");
				return -1;
			}
			if(txtDate.Text == "")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return -1;
			}
            // Called directly to look up the supplier; it clears the box when the code is unknown,
            // and the next check catches that.
            txtManufacturer_TextChanged(null, null);
			if(txtManufacturer.Text == "")
			{
				JSUtil.Alert(this,"供应厂商不能为空，请输入！");
				return -1;
			}
			string[] strMatter = new string[4];
			strMatter[0] = txtPrefix.Text;
			strMatter[1] = txtNumber.Text;
			strMatter[2] = txtDate.Text;
			// Keeps only the code before the first dot, so "S001.name" gives "S001".
			strMatter[3] = (txtManufacturer.Text.IndexOf(".") == -1) ? txtManufacturer.Text : txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."));
			Session["strMatter"] = strMatter;
			return 0;
		}
		#endregion 增加

		#region 前缀编号的函数
		/// <summary>
		/// Looks for numbering rows of group 6101 and level 2 that are not disabled, are below
		/// their end number or have none, and whose prefix is assigned to the current user. On a
		/// match it takes the first row, fills in the prefix and builds the number from 当前编号
		/// without changing the stored counter.
		/// </summary>
		private void FirstNumber(string strPrefix)
		{
			//系统数据_单据编号组别为6101(供应商直入),级数为2,父前缀为空
			string strSelect = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='"+"6101"+"' and  系统数据_单据编号.级数='"+"2"+"' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'", "''")+"'";
			if (strPrefix != "")//如果此时传入的前缀不为空则增加此条件
			{
				strSelect = strSelect +"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'", "''")+"'";
			}
			DBZenberia theBD = new DBZenberia();
			theBD.ExecuteSelectCommand(strSelect,"系统数据_单据编号");
			DataTable dt = theBD.theDataSet.Tables["系统数据_单据编号"];
			if(dt.Rows.Count<=0)
			{
				// With no usable prefix, the number box keeps its editable state for manual entry.
				return ;
			}
			// A generated number is locked and greyed out so it cannot be typed over.
			txtNumber.ReadOnly = true;
			txtNumber.BackColor = Color.Silver;
			txtPrefix.Text = dt.Rows[0][2].ToString(); 
			txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
		}

		//前缀检测
		private void PrefixCheck(string strPrefix)
		{
			//系统数据_单据编号组别为6101(供应商直入),级数为2
			string strSelect = "select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='"+"6101"+"' and  系统数据_单据编号.级数='"+"2"+"' and 前缀='"+strPrefix.Replace("'", "''")+"' and  禁用='N'";
			DBZenberia theBD = new DBZenberia();
			theBD.ExecuteSelectCommand(strSelect,"系统数据_单据编号");
			DataTable dt = theBD.theDataSet.Tables["系统数据_单据编号"];
			if(dt.Rows.Count<=0)
			{
				txtPrefix.Text = "";
				txtNumber.Text = "";
				txtNumber.ReadOnly = false;
				txtNumber.BackColor = Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return;
			}
			txtNumber.ReadOnly = true;
			txtNumber.BackColor = Color.Silver;
			txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
			strSelect = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='"+"6101"+"' and 单据编号='"+txtNumber.Text.Replace("'", "''")+"'";
			int m = theBD.ExecuteSelectCommand(strSelect,"仓储库存_业务主表");
			// If that number already exists as a 6101 document, the counter is raised by one and
			// the check repeats, so a taken 42 leads to 43 being tried. The loop stops at a free
			// number, or when the counter reaches 结束编号 and the first query finds nothing.
			if(m > 0)//如果单子表已经有这号可以使用
			{
                strSelect = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6101' and  级数='2' and 前缀='{0}'", strPrefix.Replace("'", "''"));
				try
				{
					theBD.ExecuteModifyCommand(strSelect);
				}
				catch(Exception e2)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+e2.Message.ToString());
					return;
				}
				PrefixCheck(strPrefix);
			}
			else
			{
				return;
			}
		}

		//将前缀和后缀拼接成完整的字符串
		//strNumber此时为当前编号
		private string addOneNumber(string strPrefix,string strNumber)
		{
			// addOneNumber parses the counter as a long and returns "" if it is not numeric;
			// leading zeros are dropped, so "007" counts as 7.
			long lNumber=0;
			try
			{
				lNumber = Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}
			string strReturn = strPrefix;
			// Pads with zeros between prefix and digits to reach 9 characters: prefix ZR with 42
			// loops 9-2-2=5 times and gives ZR0000042. When prefix and digits already reach 9,
			// nothing is added and the result can be longer.
			for(int i=0;i<9-strPrefix.Length-lNumber.ToString().Length;i++)
			{
				strReturn = strReturn + "0";
			}
			return strReturn + lNumber.ToString();
		}

		//判断编号是否已被使用，若已被使用则根据传入的前缀改变单号
		private void ExistNumber(string strPrefix)
		{
			// ExistNumber checks whether the typed or generated number already exists as a 6101
			// document. If it does, the number is cleared when no prefix is given, or replaced
			// through PrefixCheck when one is.
			string strSelect = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='"+"6101"+"' and 单据编号='"+txtNumber.Text.Replace("'", "''")+"'";
			DBZenberia theBD = new DBZenberia();
			int m = theBD.ExecuteSelectCommand(strSelect,"仓储库存_业务主表");
			if(m > 0)//如果单子表已经有这号可以使用
			{
				if(strPrefix == "")
				{
					txtNumber.Text = "";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return;
				}
				else
				{
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					PrefixCheck(strPrefix);
				}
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
            txtPrefix.TextChanged += new EventHandler(txtPrefix_TextChanged);
            txtManufacturer.TextChanged += new EventHandler(txtManufacturer_TextChanged);
            Load += new System.EventHandler(Page_Load);
            this.PreRender += new System.EventHandler(directcomein_main_top_PreRender);
        }
		#endregion

        /// <summary>
        /// Runs on postback when the prefix box has changed: a non-empty prefix regenerates the
        /// number, and an empty one unlocks the number box for manual entry.
        /// </summary>
        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (txtPrefix.Text.Trim() != "")
            {
                PrefixCheck(txtPrefix.Text.Trim());
            }
            else
            {
                txtNumber.Text = "";
                txtNumber.ReadOnly = false;
                txtNumber.BackColor = Color.White;
            }
        }

        private void directcomein_main_top_PreRender(object sender, EventArgs e)
        {
            // Carries the posted HiddenCommon value into the rendered page as a hidden field.
            this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

        }

        /// <summary>
        /// Checks the text before the first dot against the supplier table as a supplier code. An
        /// unknown code clears the box, and a bare code such as "S001" is completed to "S001.name";
        /// text that already holds a dot is left unchanged.
        /// </summary>
        private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
        {
            if (txtManufacturer.Text != "")
            {
                string strSelect = "select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='" + ((txtManufacturer.Text.IndexOf(".") == -1) ? txtManufacturer.Text : txtManufacturer.Text.Substring(0, txtManufacturer.Text.IndexOf("."))).Replace("'", "''") + "'";
                DBZenberia theBD = new DBZenberia();
                if (theBD.ExecuteSelectCommand(strSelect, "基础信息_供应商档案") < 1)
                {
                    JSUtil.Alert(this, "你输入的供应商编号不存在，请重新输入！");
                    txtManufacturer.Text = "";
                    return;
                }
                else
                {
                    if (txtManufacturer.Text.IndexOf(".") == -1)
                    {
                        txtManufacturer.Text = txtManufacturer.Text + "." + theBD.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();
                    }
                }
            }
        }
    }
}
