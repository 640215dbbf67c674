/*
 * Fills in the header of a new receiving document and hands it on to the next frame. On first load
 * it sets both dates to today, sets the state, and proposes a document number from the numbering
 * rows assigned to the current user. Double-clicking the prefix box or a date box posts a kind in
 * HiddenCommon; the page keeps that kind in ViewState and opens a chooser dialog. On a later post
 * it copies the matching Session value into the box and clears both entries. When Session["Event"]
 * is "AddSave", AddSave validates the fields and stores them in Session["strMatter"], or the
 * failure is reported to the top frame.
 */
using System;
using System.ComponentModel;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// directtext_main_topAdd 的摘要说明。
	/// </summary>
	public class directtext_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtBillDate;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtBillNumber;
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
 
		#region 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检验登陆////////////////////////////////////////
			if(Session["uid"]==null||Session["uid"].ToString()=="")			
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
		 		
			}
			// 如在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
 
                //为ajax控件赋初始值
                txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
                txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
                txtBillDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('发票日期');");
                ControlInit();
			}
            //处理ScriptManager返回---------------
            if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
            {
                switch (this.ViewState["KindCommon"].ToString())
                {
                    case "前缀":
                        // A chosen prefix also regenerates the document number through
                        // PrefixCheck. The ViewState kind and the Session value are then cleared
                        // so the choice is applied only once.
                        txtPrefix.Text=Session["thingNumber"].ToString();            
                        PrefixCheck(txtPrefix.Text);
                        this.ViewState["KindCommon"]=null;
                        Session["thingNumber"]=null;
                        break;
                    case "初期日期":
                        txtDate.Text=Session["Date"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    case "发票日期":
                        txtBillDate.Text=Session["Date"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    default:
                        break;
                }
            }
            else if(Request["HiddenCommon"]!=null)
            {
                switch (Request["HiddenCommon"])
                {
                    case "前缀":
                        this.ViewState["KindCommon"]="前缀";//先保存再用，否则不能存入ViewState，不能保存状态
                        Session["Group"]="6301";
                        JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx",250,500,"directtext_main_topAdd");
                        break;
                    case "初期日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"directtext_main_topAdd");
                        this.ViewState["KindCommon"]="初期日期";
                        break;
                    case "发票日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"directtext_main_topAdd");
                        this.ViewState["KindCommon"]="发票日期";
                        break;
                    default:
                        break;
                }
            }
            // Blanks HiddenCommon in the browser so the same kind is not handled again on the next
            // post. PreRender registers the field so this script has it to clear.
            JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

            //////////////////////////////////////////
            ///////////DataGrid///////////////////////			
             if(Session["Event"]!=null)
			{
			    switch(Session["Event"].ToString())
				{
					case "AddSave":
                        // On success the lower frame's form is submitted to continue the save. On
                        // failure Event becomes AddSaveMiss and the top frame's form is submitted
                        // instead.
                        if(AddSave()==0)
    						JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directtext_main_downAdd");
                        else
                        {
                            Session["Event"]="AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].directtext_top");

                        }
                        break;
					default:
						break;
				}
			}
		}
		#endregion
		#region 私有方法
		private void ControlInit()
		{//含有datagrid的页面必须调用此函数	
			// Both dates start as today's short date, which the Convert.ToDateTime checks in
			// AddSave then parse.
			txtDate.Text=System.DateTime.Now.ToShortDateString();
			txtState.Text="OP.未改库存";
			txtBillDate.Text=System.DateTime.Now.ToShortDateString();
			FirstNumber("");    //表头编号初始化
		}
		private int AddSave()
		{
			//检查主数据表的合法性
			if(txtNumber.Text=="")
			{
				JSUtil.Alert(this,"收料单号不能为空，请填写！");
				return -1;
			}
            // Nine characters is also the length that addOneNumber pads generated numbers to.
            if(txtNumber.Text.Length>9)
            {
                JSUtil.Alert(this,"收料单号长度不能大于9！");
                return -1;
            }
			if(txtDate.Text=="")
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
			//检查发票日期合法性
			if(txtBillDate.Text!="")
			{
				// An unparseable invoice date is blanked and reported, but it does not stop the
				// save; the empty value is passed on.
				try
				{
					Convert.ToDateTime(txtBillDate.Text);
				}
				catch
				{
					txtBillDate.Text="";
					JSUtil.Alert(this,"你输入的发票日期类型出错！");
				}
			}

			//检查编号合理性，是否己被占用
			ExistNumber(txtPrefix.Text);  
			if(txtNumber.Text=="")
				return -1;
			string [] strMatter=new string[6];
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
			// Keeps only the code before the first dot, since the box may hold code.name. For
			// example, "V01.abc" gives "V01", and text without a dot passes through unchanged.
			strMatter[3]=txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."));
			// Invoice numbers longer than 12 characters are cut to their first 12.
			strMatter[4]=txtBillNumber.Text.Length>12?txtBillNumber.Text.Substring(0,12):txtBillNumber.Text;
			strMatter[5]=txtBillDate.Text;
			// The six values are left in Session, in this order, for the next page to read.
			Session["strMatter"]=strMatter;
			return 0;
		}
   
		private void FirstNumber(string strPrefix)
		{
			// Selects numbering rows for group '6301' and level '2' that are not disabled, have
			// not reached their end number (or have none), and are assigned to the current user. A
			// non-empty strPrefix narrows this further.
			string strSql = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 "
				+ "from 系统数据_单据编号,系统数据_单据用户  "
				+ "where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and "
				+ "  系统数据_单据编号.组别='6301' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'" ;
			if(strPrefix!="")
			{
				strSql=strSql+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";
			}
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			System.Data.DataTable DT=DB.theDataSet.Tables["系统数据_单据编号"];
			// With no row, the number box stays editable and empty for manual entry.
			if(DT.Rows.Count<=0)
				return;
			txtNumber.ReadOnly=true;
			txtNumber.BackColor =System.Drawing.Color.Silver;
			// In the select order, columns 2 and 3 are 前缀 and 当前编号. When several rows match, the
			// first one is used.
			txtPrefix.Text=DT.Rows[0][2].ToString();
			txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
		}

        /// <summary>
        /// 起始编号转成文字，前缀是否合法，将自动生成的案号写入前缀中
        /// </summary>
        /// <param name="strPrefix">带检查的前缀"</param>
		private void PrefixCheck(string strPrefix)
		{
			string strSql;
            // Uses the same numbering filter as FirstNumber, but without the user check.
            strSql = "select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='6301' and  系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			System.Data.DataTable DT=DB.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count<=0)//查询此前缀的可用性
			{
				txtPrefix.Text="";
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor =System.Drawing.Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
			}
			else  //生成编号
			{
				txtNumber.ReadOnly=true;
				txtNumber.BackColor =System.Drawing.Color.Silver;
				txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
				//检查此编号是否己被使用
				strSql="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6301' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
				// If the generated number is already taken, 当前编号 is raised by 1 in the database
				// and the whole check repeats. This ends once a free number is found, or once 当前编号
				// reaches 结束编号, at which point no row returns and the boxes are cleared.
				if (DB.ExecuteSelectCommand(strSql,"仓储库存_业务主表") >0)
				{
					strSql=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6301' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
					try
					{
						DB.ExecuteModifyCommand(strSql);
					}
					catch(Exception err)
					{
						JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+err.Message.ToString());
						return;
					}
                    PrefixCheck(strPrefix);
				}
			}				
		}
		
		/// <summary>
		/// Formats the current number as it is, without incrementing it. Zeros fill the gap so that
		/// prefix plus digits make nine characters: prefix "T2" and "15" give "T2"+"00000"+"15" =
		/// "T20000015". Longer inputs get no padding, the conversion drops leading zeros from
		/// strNumber, and a non-numeric value returns "".
		/// </summary>
		private string addOneNumber(string strPrefix,string strNumber)
		{//将strNumber转成指定长度的的文字，例如：T200000001，说白了就是生成编号

			long Number=0;
			try	
			{
				Number=Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}
			string strTemp=strPrefix;
			for(int i=0;i<9-strPrefix.Length-Number.ToString().Length;i++)
				strTemp=strTemp+"0";
			return strTemp+Number.ToString();		
		}
		
		/// <summary>
		/// Checks the number currently in the box. If it is taken and there is no prefix, the box
		/// is cleared for the user to retype; with a prefix, PrefixCheck picks the next free
		/// number.
		/// </summary>
		private void ExistNumber(string strPrefix)
		{//检查输入单号是否可用，在用户没有输入前缀的情况下，可能被人使用过（集团使用前缀），所需检查单号的可用性
			string strSql="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6301' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			if (DB.ExecuteSelectCommand(strSql,"仓储库存_业务主表") >0)
			{
				if(strPrefix=="")
				{
					txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender+=new EventHandler(directtext_main_topAdd_PreRender);
        }
        #endregion

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			// A blank prefix unlocks the number box for manual entry; otherwise the trimmed prefix
			// is validated and a number is generated.
			if(txtPrefix.Text.Trim()!="")
			{
				//检查前缀是否可用
				PrefixCheck(txtPrefix.Text.Trim());
			}
			else
			{
                txtNumber.Text="";
                txtNumber.ReadOnly=false;
                txtNumber.BackColor =System.Drawing.Color.White;
			}
		}
        private void directtext_main_topAdd_PreRender(object sender, EventArgs e)
        {
            // Writes the posted HiddenCommon value back as a hidden field, so the field exists for
            // the script emitted in Page_Load.
            this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
    }
}
