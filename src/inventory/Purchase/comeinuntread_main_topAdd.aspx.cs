/*
 * Header entry page for a new return document in group '6102'. The first load fills the date, the
 * state and a number drawn from a numbering prefix the user may use. Double-clicking the prefix or
 * date box sets HiddenCommon on the client, and the postback opens a dialog and records its kind
 * in ViewState["KindCommon"]. On a later request the dialog's answer is read from Session (Date or
 * thingNumber) and then cleared. When Session["Event"] is "AddSave", AddSave validates the fields
 * and stores them in Session["strMatter"]. On success the lower frame's form is submitted; on
 * failure Session["Event"] becomes "AddSaveMiss" and the top frame's form is submitted.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data ;

	public class comeinuntread_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label    Label6;


		protected System.Web.UI.WebControls.TextBox  txtManufacturer;
		protected System.Web.UI.WebControls.Label    Label4;


		protected System.Web.UI.WebControls.Label    Label3;
		protected System.Web.UI.WebControls.Label    Label2;
		protected System.Web.UI.WebControls.Label    Label1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			//用户登陆验证
			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀')");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期')");
				ControlInit();
				// Clears dialog results left over from an earlier page so they cannot be applied
				// to this one.
				Session["thingNumber"]=null;
				Session["Date"]=null;
			}
			
			//处理提交请求
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						//首先找到输入的用户可以输入的前缀
						//看此前缀在系统数据_单据编号是否存在，
						//如果前缀存在，而编号表示为此前缀的最大编号，那么就改为下一个编号
						PrefixCheck(txtPrefix.Text );
						//删除ViewState中的特殊标记
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;

					case "初期日期":
						this.txtDate.Text=Session["Date"].ToString();
						//删除ViewState中的特殊标记
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null; 

						break;

					default:
						break;

				}
			}	
			else //弹出模式窗体
			{
				// With no pending answer, the value of HiddenCommon picks which dialog to open.
				// KindCommon survives in ViewState so the answer can be matched on the following
				// postback.
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						//用来区别弹出窗体的种类
						this.ViewState["KindCommon"]="前缀";
						Session["Group"]="6102";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"comeinuntread_main_topAdd");	
					

						break;

					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"comeinuntread_main_topAdd");
						//用来区别弹出窗体的种类
						this.ViewState["KindCommon"]="初期日期";
	
						break;

					default:
						break;

				}
			}
			//为了防止页面的刷新操作
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			//页面保存操作
			if(Session["Event"]!=null)
			{	
				switch(Session["Event"].ToString())
				{
					case "AddSave":

						// Session["Event"] is left as "AddSave" on success and is only rewritten
						// on failure.
						if(this.AddSave()==0)
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].comeinuntread_main_downAdd");
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].comeinuntread_top");
							break;
						}
						break;
					default:
						break;
				}

			}
		}

		private void ControlInit()
		{
			//单据日期
			this.txtDate.Text =DateTime.Now.ToShortDateString();
			//退料状态，为中文显示
			this.txtState.Text="OP.未改库存";
			//编号填入
			FirstNumber("");
		}

		/// <summary>
		/// Checks run in order: number present, number not already used (ExistNumber may clear or
		/// replace it), at most 9 characters, date present and parseable. Returns 0 on success, -1
		/// otherwise. strMatter holds prefix, number, date and supplier code.
		/// </summary>
		private int AddSave()
		{
			if(this.txtNumber.Text.Trim()=="")
			{
             
				JSUtil.Alert(this,"退料单号不能为空，请填写！");
				return -1;
			}
			//判断退料单号是否被占用
			this.ExistNumber(this.txtPrefix.Text.Trim());
			// ExistNumber empties txtNumber when the number is taken and there is no prefix, so
			// this catches that case.
			if(this.txtNumber.Text =="")
				return -1;
			if(this.txtNumber.Text.Length >9)
			{
							 
				JSUtil.Alert(this,"退料单号长度不能大于9！");
				return -1;
			}


			//这是时间格式判断
			if(this.txtDate.Text=="")
			{
				JSUtil.Alert(this,"退料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(this.txtDate.Text );
			}
			catch
			{
				JSUtil.Alert(this,"你输入的退料日期类型出错，请重新输入！");
				return -1;
			}
			

			string [] strMatter =new string[4];
			strMatter[0]= this.txtPrefix.Text;
			strMatter[1]=this.txtNumber.Text;
			strMatter[2]=this.txtDate.Text ;
			
			// The supplier box shows "code.name"; only the text before the first '.' is kept, e.g.
			// "S001.Name" gives "S001".
			if(txtManufacturer.Text.IndexOf(".")==-1)
				strMatter[3]=this.txtManufacturer.Text ;
			else
				strMatter[3]=this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."));

			Session["strMatter"]=strMatter;

			return 0;
		}

		/// <summary>
		/// Takes the first prefix row for group '6102', level '2' that is not disabled, is linked
		/// to the logged-in user and has not reached its end number (or has none). With no such row
		/// the number box is left editable. The stored counter is read but not changed here.
		/// </summary>
		private void FirstNumber(string strPrefix)
		{
			//strPrefix如果不等于空字符，那么就找符合这个条件的记录
			string strSQL="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 "
				+ "from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号"
				+ " or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='6102' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N' " 
				+ " and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'";

			if(strPrefix!="") //限制前缀
			{
				strSQL=strSQL+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";
			}

			DBZenberia DBZenberiaUtil = new DBZenberia();
			DBZenberiaUtil.ExecuteSelectCommand(strSQL,"系统数据_单据编号" );
			DataTable DT = DBZenberiaUtil.theDataSet.Tables["系统数据_单据编号"];


			//出错判断
			if(DT.Rows.Count<=0)
			{
				return ;
			}

			//修改交互文本框的内容
			this.txtNumber.ReadOnly =true;
			this.txtNumber.BackColor=System.Drawing.Color.Silver; 
			this.txtPrefix.Text=DT.Rows[0][2].ToString() ;
			this.txtNumber.Text =addOneNumber((DT.Rows[0][2].ToString()).Trim(),DT.Rows[0][3].ToString());

		}

		/// <summary>
		/// Looks up the prefix. If it is missing or disabled, it clears both boxes, unlocks the
		/// number and alerts. Otherwise it locks the number box and proposes the padded current
		/// counter. If that number already exists for '6102', it increments the counter in the
		/// table and calls itself again. It stops at the first unused number, or when the update
		/// fails.
		/// </summary>
		private void  PrefixCheck(string strPrefix)
		{
			
			//检查 前缀
			string strSQL="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号"
				+" or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='6102' and "
				+" 系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";
		
			DBZenberia DBZenberiaUtil = new DBZenberia();
			DBZenberiaUtil.ExecuteSelectCommand(strSQL,"系统数据_单据编号" );
			DataTable DT = DBZenberiaUtil.theDataSet.Tables["系统数据_单据编号"];
			//出错判断
			if(DT.Rows.Count<=0)
			{
				this.txtPrefix.Text="";
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly =false;
				this.txtNumber.BackColor=System.Drawing.Color.White; 
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return ;
			}

			//修改交互文本框的内容
			this.txtNumber.ReadOnly =true;
			this.txtNumber.BackColor=System.Drawing.Color.Silver; 
			this.txtNumber.Text =addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());

			//检查没有重复的记录
			strSQL="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6102' and 单据编号='"+this.txtNumber.Text.Replace("'","''") +"'";
			// A positive result means the proposed number is already on a '6102' header.
			if(DBZenberiaUtil.ExecuteSelectCommand(strSQL,"仓储库存_业务主表") >0)
			{
				strSQL=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6102' and "
					+"  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
				try
				{
					DBZenberiaUtil.ExecuteModifyCommand(strSQL);
				}
				catch(System.Exception exp)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+exp.Message.ToString());
					return ;
				}
				PrefixCheck(strPrefix);

			}
			
		}

		/// <summary>
		/// Pads with zeros between prefix and number up to 9 characters, e.g. prefix "TL" and "45"
		/// give "TL" + 5 zeros + "45" = "TL0000045". The value is returned as is, not incremented.
		/// A non-numeric counter returns "", and no zeros are added once prefix plus digits reach
		/// 9.
		/// </summary>
		private string addOneNumber(string strPrefix,string strNumber)
		{
			//这是编号自动加1的程序
			long lngNumber=0;
			try
			{
				lngNumber=Convert.ToInt64(strNumber);
			}
			catch
			{
				return ""	;
			}

			//先得到0
			string returnstr=strPrefix;
			for(int i=0;i<9-strPrefix.Length -lngNumber.ToString().Length;i++)
			{
				returnstr=returnstr+"0";
			}
			

			return returnstr+lngNumber.ToString();
		}

		/// <summary>
		/// Acts only when the typed number is taken. With no prefix it clears the number and
		/// alerts; with a prefix it alerts and lets PrefixCheck pick a free number.
		/// </summary>
		private void ExistNumber(string strPrefix)
		{
			string strSQL="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6102' and 单据编号='"+this.txtNumber.Text.Replace("'","''") +"'";
			DBZenberia DBZenberiaUtil=new DBZenberia();
			if(DBZenberiaUtil.ExecuteSelectCommand(strSQL,"仓储库存_业务主表") >0)
			{
				if(strPrefix=="")
				{
					this.txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return ;
				}
				else
				{
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					PrefixCheck(strPrefix);

				}

			}

		}

		/// <summary>
		/// A blank prefix makes the number free-form again: it is cleared, editable and white.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			//强制加前缀
			if(this.txtPrefix.Text.Trim()!="")
			{
				this.PrefixCheck(this.txtPrefix.Text.Trim());
			}
			else
			{
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly =false;
				this.txtNumber.BackColor=System.Drawing.Color.White; 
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.comeinuntread_main_topAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Re-registers HiddenCommon with the posted value on each render, so the client script and
		/// the next postback still find the field.
		/// </summary>
		private void comeinuntread_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			//此处展现一个js的功能，用来找到当前由此页面引申出来的窗体的用户数据提交
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
