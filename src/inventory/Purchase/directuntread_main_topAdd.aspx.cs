/*
 * Builds the header of a new receiving document for a direct-shipment purchase: the first load
 * fills today's date, an open state and a document number taken from the user's number ranges.
 * Later posts handle picker dialogs and a save request. Double-clicking a field posts its kind in
 * HiddenCommon, and the page remembers that kind in ViewState["KindCommon"] and opens a dialog. On
 * the following post it reads the chosen value back from Session["thingNumber"] or
 * Session["Date"]. When Session["Event"] is "AddSave", AddSave validates the fields and stores
 * them in Session["strMatter"], then submits one of two frames depending on the outcome.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
namespace brametra.inventory.Purchase
{
    /// <summary>
    ///直运非库存采购收料单表头--添加类
    /// </summary>
    public class directuntread_main_topAdd : System.Web.UI.Page
    {

        #region Page控件申明
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtNumber;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtManufacturer;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtState;
        #endregion
        #region 页面初始化
        /// <summary>
        /// Runs on every request in a fixed order: login check, first-load setup, the dialog round
        /// trip, then any pending save.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {      
            //进入时检查用户状态
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
	
			
			if(!this.Page.IsPostBack)
			{
				// Each double-click calls a client script with the field's kind; that kind returns
				// as Request["HiddenCommon"] on the next post and chooses which dialog opens
				// below.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('供应厂商');");
					
					
				ControlInit();//页面控件初始化
			}

			#region "公共部分"
			
			//已经执行打开请求
			//判断请求是否被执行过
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				//返回以后执行某代码块
				switch(ViewState["KindCommon"].ToString())
				{
					// Second half of the round trip: a kind in ViewState plus a value in Session
					// means a dialog has returned; kinds ending in 日期 read Session["Date"], others
					// Session["thingNumber"]. Both keys are cleared after use so a value is
					// applied only once.
					case "前缀" :
						txtPrefix.Text=Session["thingNumber"].ToString();
						// A picked prefix is checked at once, which also proposes the next number
						// for it.
						PrefixCheck(txtPrefix.Text);
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case"初期日期":
						txtDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;			
						break;
					case"供应厂商":
						txtManufacturer.Text=Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					default:
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				//执行打开事件的请求
				switch(Request["HiddenCommon"])
				{

					// First half of the round trip: remember the kind and open the matching
					// dialog; Session["Group"] is set for the prefix dialog only.
					case "前缀" :
						ViewState["KindCommon"]="前缀";
						Session["Group"]="6303";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"directuntread_main_topAdd");
						break;
					case "初期日期" :
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"directuntread_main_topAdd");
						ViewState["KindCommon"]="初期日期";
						break;
					case "供应厂商" :
						JSUtil.OpenDialog(this,"provider_choose.aspx",320,540,"directuntread_main_topAdd");
						ViewState["KindCommon"]="供应厂商";
						break;
					default :
						break;
				}
			}
			// Clears the hidden field in the browser so the same kind does not reopen its dialog
			// on the next post.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			#endregion
			
			
			#region 点击功能按钮执行动作
			// Session["Event"] carries the requested action; a failed save changes it to
			// "AddSaveMiss" before the top frame is submitted.
			if ( Session["Event"] != null ) 
			{    
				switch ( Session["Event"].ToString() )
				{      
					case "AddSave" :
						//添加
						if(AddSave()==0)
						{
							// A result of 0 submits the form in the frame_main_down frame; any
							// other result goes to the frame_top form instead.
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].directuntread_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directuntread_top");
						}
						break;
				}
			}
			#endregion
			
		
		}
		#endregion
		#region 页面控件初始化
		/// <summary>
		/// A new header starts with today's date and the OP state; FirstNumber with an empty prefix
		/// takes the first usable range of the user.
		/// </summary>
		private void ControlInit()
		{
			
			//设置收料日期
			txtDate.Text=DateTime.Now.ToShortDateString();
			//设置状态
			txtState.Text="OP.未改库存";

			//生成单据编号
			FirstNumber("");
		}
		#endregion

		#region 添加的保存

		/// <summary>
		/// Returns 0 only when every check passes, otherwise -1 after an alert. The checks run in
		/// order (number, uniqueness, length, date, supplier), so only the first failure is
		/// reported.
		/// </summary>
		private int AddSave()
		{
			int iRetRes=-1;//操作成功的返回值
			//判断单据编号是否为空
			if(txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this,"收料单号不能为空，请填写！");
				return iRetRes;
			}
			//是否被其它人占用
			ExistNumber(txtPrefix.Text.Trim());
			if(txtNumber.Text=="")
			{
				//此编号已被使用变为空了
				return iRetRes;
			}

			// Nine is the same width addOneNumber pads numbers to.
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this,"收料单号长度不能大于9！");
				return iRetRes;
			}

			//判断收料日期是否为空

			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return iRetRes;
			}
			//判断收料日期合法性
			try
			{
				DateTime tmp=Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return iRetRes;
			}

			//判断供应商是否为空
			txtManufacturer_TextChanged(null,null);
			if( txtManufacturer.Text=="")
			{
				JSUtil.Alert(this,"供应厂商不能为空，请输入！");
				return iRetRes;
			}


			// Stored order is prefix, number, date, supplier code; the code is the text before the
			// first dot, so "A01.Name" gives "A01".
			String[] saMatterField={txtPrefix.Text,txtNumber.Text,txtDate.Text,
									txtManufacturer.Text.IndexOf(".")==-1
									?txtManufacturer.Text
									:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))};
			
			Session["strMatter"]= saMatterField;
			return 0;
		}

		#endregion

		#region 单据编号的管理
		//转义SQL字符串中的单引号
		private static string SqlText(object value)
		{
			// Doubles single quotes so a value can sit inside a quoted SQL literal; null becomes
			// an empty string.
			return value==null?"":value.ToString().Replace("'","''");
		}

		//根据前缀默认给出单据编号
		private void FirstNumber(string strPrefix)
		{
			// Finds enabled ranges of group '6303' level '2' that are not used up (current below
			// end, or no end) and are assigned to the logged-in user; an empty prefix adds no
			// prefix filter.
			string strSql="select"
				+"     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 "
				+"from 系统数据_单据编号,系统数据_单据用户  "
				+"where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and "
				+"  系统数据_单据编号.组别='6303' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N' " 
				+" and 系统数据_单据编号.前缀=系统数据_单据用户.前缀 "
				+" and 系统数据_单据用户.用户帐号='"+SqlText(Session["uid"])+"'";
			if(strPrefix!="")
			{
				strSql=strSql+"  and  系统数据_单据用户.前缀='"+SqlText(strPrefix)+"'";
			
			}
			DBZenberia dbHelper=new DBZenberia();
			
			dbHelper.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			DataTable dt=dbHelper.theDataSet.Tables["系统数据_单据编号"];
			// With no matching range the number and prefix boxes keep their current values.
			if(dt.Rows.Count<=0) 
			{
				return ;
			}				
			else
			{
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=Color.Silver;
				// Only the first row is used; columns 2 and 3 are the prefix and the current
				// number.
				txtPrefix.Text=dt.Rows[0][2].ToString();
				txtNumber.Text=addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
			}
		}
		
		/// <summary>
		/// If the proposed number already exists in 仓储库存_业务主表, the stored current number is
		/// incremented and the method calls itself again, repeating until a free number is found or
		/// the update throws.
		/// </summary>
		private void PrefixCheck(string strPrefix)
		{
			string strSql="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  "
				+"where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and "
				+"系统数据_单据编号.组别='6303' and  系统数据_单据编号.级数='2' "
				+"and 前缀='"+SqlText(strPrefix)+"'"
				+" and  禁用='N'";
			DBZenberia dbHelper=new DBZenberia();
			
			dbHelper.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			DataTable dt=dbHelper.theDataSet.Tables["系统数据_单据编号"];
			if(dt.Rows.Count<=0)
			{
				// An unknown or disabled prefix clears both fields and unlocks the number for
				// manual entry.
				txtPrefix.Text="";
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return;
			}
			else
			{
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=Color.Silver;
				txtNumber.Text=addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
				//判断此编号是否已被使用
				strSql="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6303' and 单据编号='"+SqlText(txtNumber.Text)+"'";
				if(dbHelper.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
				{
					//该单号已经被使用,当前编号要加1给系统数据_单据编号表
					strSql=String.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6303' and  级数='2' and 前缀='{0}'",SqlText(strPrefix));
					try
					{
						dbHelper.ExecuteModifyCommand(strSql);
					}
					catch (System.Exception ec)
					{
						JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+ec.Message.ToString());
						return;
					}
					PrefixCheck(strPrefix);
				}
			}

		}
		//为当前编号加1
		private string addOneNumber(string strPrefix,string strNumber)
		{
			// Left-pads the stored number with zeros so prefix plus digits reach nine characters:
			// prefix "RK" and "15" give "RK" + "00000" + "15". Longer inputs get no padding, and a
			// non-numeric number yields "".
			long Num=0;
			try
			{
				Num=Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}
			
			string strResult=strPrefix;//最后生成的字符串
			for(int i=0;i<9-strPrefix.Length-Num.ToString().Length;i++)
			{
				strResult=strResult+"0";
			}
			strResult=strResult+Num.ToString();
			return strResult;

		}
		
		/// <summary>
		/// A taken number without a prefix is cleared with an alert, while a prefixed one is
		/// regenerated through PrefixCheck; a free number is left as it is.
		/// </summary>
		private void ExistNumber(string strPrefix)
		{
			string strSql="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6303' and 单据编号='"+SqlText(txtNumber.Text)+"'";
			DBZenberia dbHelper=new DBZenberia();
				
			if(dbHelper.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
			{
				if (strPrefix=="")
				{
					//由界面直接输入的编号
					txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return;
				}
				else
				{
					//编号有前缀管理，则重编号
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					PrefixCheck(strPrefix);
				}
			}
			//可以使用该编号
		}
		#endregion		

		#region Page 控件事件
		
		# region Web 窗体设计器生成的代码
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
			this.PreRender += new System.EventHandler(this.directuntread_main_topAdd_PreRender);

		}
		#endregion

		#region 客户端事件
		/// <summary>
		/// Clearing the prefix switches the page to manual numbering.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim() !="" )
			{
				PrefixCheck(txtPrefix.Text.Trim());
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=Color.White;
			}
		}


		/// <summary>
		/// Accepts a bare supplier code or "code.name" and looks up only the code. A bare code gets
		/// ".name" from the first matching row appended, so repeated calls leave the text
		/// unchanged.
		/// </summary>
		private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
		{
			if (txtManufacturer.Text!="")
			{
				string strSql="select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='"
					+SqlText(txtManufacturer.Text.IndexOf(".")==-1
					?txtManufacturer.Text
					:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf(".")))+"'";
				DBZenberia dbHelper=new DBZenberia();
				if(dbHelper.ExecuteSelectCommand(strSql,"基础信息_供应商档案")<1)
				{
					JSUtil.Alert(this,"你输入的供应商编号不存在，请重新输入！");
					txtManufacturer.Text="";
					return;
				}
				if (txtManufacturer.Text.IndexOf(".")==-1 )
				{
					txtManufacturer.Text=txtManufacturer.Text+"."
						+dbHelper.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();
				}
			}

		}

		private void directuntread_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted HiddenCommon value back as a hidden field on each render, so the
			// client script always has the field to read and clear.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

        #endregion
        #endregion 
        
    }
}
