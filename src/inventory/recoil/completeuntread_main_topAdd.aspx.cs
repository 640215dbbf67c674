/*
 * Header form for creating a document of business code 7102: it proposes a document number,
 * validates the header fields and passes them on in session. Prefix, date and reason can be picked
 * from dialogs in a round trip. A postback carrying HiddenCommon opens the dialog and records the
 * kind in ViewState, and a later postback copies the value left in session into the textbox. When
 * Session["Event"] is "AddSave", AddSave checks the fields. On success it stores them in
 * Session["strMatter"] and submits the detail frame's form; on failure the event becomes
 * "AddSaveMiss" and the top frame's form is submitted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using brametra.inventory.Adjust;


namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeuntread_main_topAdd 的摘要说明。
	/// </summary>
	public partial class completeuntread_main_topAdd : System.Web.UI.Page
	{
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
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtReason;
		#region 自定义  
		/// <summary>
		/// Built anew with every page instance, so its Prefix and OddNumber hold only what this
		/// request set.
		/// </summary>
		protected autoNumber autoNo=new autoNumber("7102");
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))	{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)  {
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");//双击弹出公共框调用
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('单据日期');");
				txtReason.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('原因');");
				ControlInit();   
			}
			// A pending pick is finished only once its session value exists: kinds ending in 日期
			// read Session["Date"], all others read Session["thingNumber"].
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null) {
				switch(this.ViewState["KindCommon"].ToString()) {
					case "前缀":  //取得附加条件后的前缀
						txtPrefix.Text=Session["thingNumber"].ToString();
						// Called directly so that a picked prefix is checked and yields a number
						// just like a typed one.
						txtPrefix_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						// Both the ViewState kind and the session value are cleared, so a pick is
						// applied once.
						Session["thingNumber"]=null;
						break;	
					case "单据日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "原因":
						txtReason.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					default:
						break;
				}
			}
			else if (Request["HiddenCommon"]!=null) {
				switch(Request["HiddenCommon"])	 {
					case "前缀":		//前缀查询进行跳转
						this.ViewState["KindCommon"]="前缀";
						// The business code is left in Session["Group"] before the prefix dialog
						// opens.
						Session["Group"]="7102";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"completeuntread_main_topAdd");
						break;	
					case "单据日期":		//单据日期查询进行跳转
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"completeuntread_main_topAdd");
						this.ViewState["KindCommon"]="单据日期";
						break;
					case "原因":			//原因查询进行跳转
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"completeuntread_main_topAdd");
						this.ViewState["KindCommon"]="原因";
						break;
					default:
						break;
				}
			}
			// Clearing the client field keeps the next postback from reopening the same dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			if (Session["Event"]!=null) {
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						if (AddSave()==0) {
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completeuntread_main_downAdd");
						}
						else {
							// The failure is recorded in Session["Event"] before the top frame's
							// form is submitted.
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completeuntread_top");
						}
						break;
					default:
						break;
				}
			}
		}

		private void ControlInit()   
		{
			txtDate.Text=System.DateTime.Now.ToShortDateString();
			txtState.Text="OP.未改库存";

			autoNo.UserNumber=Session["uid"].ToString();
			txtNumber.Text=autoNo.FirstNumber();
			txtPrefix.Text=autoNo.Prefix;
			// A non-empty default prefix locks the number box, because the number then comes from
			// autoNumber.
			if (txtPrefix.Text.Trim()!="")  {
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=System.Drawing.Color.Silver;
			}
		}
		private int AddSave()   
		{
			// 判断入库单号是否为空
			if (txtNumber.Text.Trim()=="")  {
				JSUtil.Alert (this,"入库单号不能为空，请填写！");
				return -1;			
			}
			//验证单据编号是否可用
			autoNo.OddNumber=txtNumber.Text;
			// An already used number is handled in one of two ways. With no prefix, the box is
			// emptied and the empty check below returns -1. With a prefix, the prefix is checked
			// again and its OddNumber replaces the typed number.
			if (autoNo.ExistNumber())    
			{  
				if (txtPrefix.Text.Trim()=="")
				{ 
					txtNumber.Text="";
					JSUtil.Alert (this,"单据编号已被使用，请重新输入新编号！");					
				}  
				else 
				{
					autoNo.Prefix=txtPrefix.Text.Trim();
					// A true PrefixCheck means the prefix is rejected, as the alert in
					// txtPrefix_TextChanged shows.
					if (autoNo.PrefixCheck()) return -1;  
					txtNumber.Text=autoNo.OddNumber ;
                    JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
				}
			} 
			//检验单号是否为空
			if (txtNumber.Text=="") return -1;
			//检验单号是否输入过长
			if (txtNumber.Text.Length>9)  {
				JSUtil.Alert (this,"入库单号长度不能大于9！");
				return -1;			
			}	
			// 入库日期不能为空，如果输入无效日期则给出错误提示
			if (txtDate.Text=="")  {
				JSUtil.Alert (this,"入库日期不能为空，请填写！");
				return -1;
			}
			try {
				// Convert.ToDateTime parses with the current culture; text it cannot parse throws
				// and ends in the alert below.
				Convert.ToDateTime( txtDate.Text );
			} 
			catch {
				JSUtil.Alert (this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			string[] arrInfo=new string[5];
			arrInfo[0]=txtPrefix.Text;							//前缀
			arrInfo[1]=txtNumber.Text;							//单据编号
			arrInfo[2]=txtDate.Text;							//单据日期
			arrInfo[3]=txtReason.Text;		  					//原因
			// Only the department code before the first "." is kept; e.g. "D01.Sales" becomes
			// "D01", and text without a "." is kept whole.
			arrInfo[4]=txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."));	//业务单位(部门编码)
			// The five header values are handed on through Session["strMatter"]; this method
			// writes nothing to the database.
			Session["strMatter"]=arrInfo;
			return 0;		
		}
		#endregion
		
		#region Web Form 设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.txtReason.TextChanged += new System.EventHandler(this.txtReason_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.completeuntread_main_topAdd_PreRender);

		}
		#endregion		
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{   
			// An empty prefix clears and unlocks the number box for manual entry. A rejected
			// prefix is cleared with an alert. An accepted one locks the box and fills it with
			// OddNumber.
			if (txtPrefix.Text.Trim()!="")	{
				//前缀必须存在且可用  方可启用
				autoNo.Prefix=txtPrefix.Text.Trim();
				if (autoNo.PrefixCheck()) {
					txtPrefix.Text=""; 
					txtNumber.ReadOnly=false;
					txtNumber.BackColor=System.Drawing.Color.White;
					JSUtil.Alert (this,"此前缀不存在或者被禁用，请重新输入！");					
				}	else  {
					txtNumber.ReadOnly=true;
					txtNumber.BackColor=System.Drawing.Color.Silver;
					txtNumber.Text=autoNo.OddNumber;
				}
				return;
			}
			txtNumber.Text="";
			txtNumber.ReadOnly=false;
			txtNumber.BackColor=System.Drawing.Color.White;
		}
		/// <summary>
		/// 改变原因码，验证原因码是否正确
		/// </summary>
		private void txtReason_TextChanged(object sender, System.EventArgs e)
		{
			if (txtReason.Text=="") return;
			string strSql="select 原因码  from   基础信息_原因码表  where   原因码='"+txtReason.Text.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// The reason code is kept only if the select finds that exact code in 基础信息_原因码表;
			// otherwise it is cleared with an alert.
			if (DB.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1) {
				txtReason.Text="";
				JSUtil.Alert (this,"无此原因码！");
			}
		}
		#region  表前缀与销售订单公共赋值用户控件的应用
		/// <summary>
		 /// 页面回送时,初次加载:("HiddenCommon",Request["HiddenCommon"])
		 /// </summary>
		private void completeuntread_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// The hidden field is registered again with the posted value, so the client field
			// exists on every render for the double-click script and for the script that clears
			// it.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);  
		}
		#endregion
	}
}
