/*
 * Header form for entering a new stock adjustment document in the frame_main_top frame. Prefix and
 * date are picked through dialogs: a posted HiddenCommon value opens the dialog and records its
 * kind in ViewState["KindCommon"], and the next post copies the dialog's Session result into the
 * box. A Session["Event"] of "AddSave", set by the toolbar page, runs AddSave. Success posts the
 * lower add frame; failure sets "AddSaveMiss" and posts the toolbar page back. autoNo generates
 * and checks numbers for the ADJI group.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///	adjustmoney_main_topAdd 的摘要说明。
	/// </summary>
	public class adjustmoney_main_topAdd : System.Web.UI.Page
	{
	
		protected autoNumber autoNo=new autoNumber("ADJI");

		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				//前缀文本输入框检查
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('单据日期');");

				ControlInit();
			}

			autoNo.whether=true;

			// The Session key depends on the dialog kind: a kind ending in 日期, such as 单据日期, reads
			// Session["Date"], any other kind reads Session["thingNumber"].
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						//触发前缀选项改变的事件
						txtPrefix_TextChanged(null, null);
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "单据日期":
						txtDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
					case "前缀":
					{
						ViewState["KindCommon"]="前缀";
						Session["Group"]="ADJI";
						JSUtil.OpenDialog(this,@"../other/begin_prefix_choose_dialog.aspx",250,500,"adjustmoney_main_topAdd");
					}
						break;
					case "单据日期":
					{
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"adjustmoney_main_topAdd");
						ViewState["KindCommon"]="单据日期";
					}
						break;
					default:
						break;

				}
			}

			//清空HiddenCommon控件的值
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			if(Session["Event"] !=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						if(AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustmoney_main_downAdd");
						}
						else
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].adjustmoney_top");
						}
						break;
					default:
						break;
				}		
			}
		}

		
		/// <summary>
		/// 数据初始化函数
		/// </summary>
		private void ControlInit()
		{
			txtDate.Text=System.DateTime.Now.ToShortDateString();

			autoNo.UserNumber= Session["uid"].ToString();
			txtNumber.Text= autoNo.FirstNumber();

			//输入框读取前缀
			txtPrefix.Text=autoNo.Prefix;

			//检查是否有默认的单号前缀,如有则设定单号为只读
			if(txtPrefix.Text.Trim()!="")
			{
				// With a default prefix the number comes from autoNo, so the box is made read-only
				// and greyed.
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=Color.Silver;
			}
		}

		/// <summary>
		/// 添加新记录函数
		/// </summary>
		/// <returns></returns>
		private int AddSave()
		{
			if (txtNumber.Text.Trim() == "")
			{
				JSUtil.Alert(this, "入库单号不能为空，请填写！");
				return -1;
			}	
			
			//系统新单号检查
			autoNo.OddNumber = txtNumber.Text;
			if (autoNo.ExistNumber()) 
			{
				// A taken number is cleared when there is no prefix; with a prefix, autoNo
				// supplies a replacement unless PrefixCheck reports the prefix unusable.
				if (txtPrefix.Text.Trim() == "")
				{
					txtNumber.Text = "";
					JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");
				}
				else 
				{
					autoNo.Prefix = txtPrefix.Text.Trim();
					if (autoNo.PrefixCheck() == true) //如果检查到次前缀不能使用,则返回
					{
						return -1;
					}
					txtNumber.Text = autoNo.OddNumber;
					JSUtil.Alert (this, "此单号已被占用，现改为另一单号！");				
				}
			}
			// Catches the number cleared just above, so a taken number without a prefix fails
			// here.
			if (txtNumber.Text == "") 
			{
				return -1;
			}
			if (txtNumber.Text.Length > 9) 
			{
				JSUtil.Alert (this, "入库单号长度不能大于9！");
				return -1;
			}	
			//入库单日期
			if (txtDate.Text == "") 
			{
				JSUtil.Alert (this, "入库日期不能为空，请填写！");
				return -1;
			}
			try 
			{
				// Only checks that the text parses as a date; the text itself, not the parsed
				// value, is passed on.
				System.Convert.ToDateTime(txtDate.Text);
			} 
			catch 
			{
				JSUtil.Alert (this, "你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			//将我们需要用到的值存入Session,传递给子Frame使用。
			string[] strMatterTop=new string[3];
			strMatterTop[0]=txtPrefix.Text;
			strMatterTop[1]=txtNumber.Text;  //去除前缀的纯单号
			strMatterTop[2]=txtDate.Text;
			Session["strMatter"] = strMatterTop;

			return 0;
		}
		

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 编译器必需的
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
			this.PreRender += new System.EventHandler(this.adjustmoney_main_topAdd_PreRender);
		}
		#endregion

		#region  前缀和单号的触发事件

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim()!="")
			{
				autoNo.Prefix=txtPrefix.Text.Trim();
				// PrefixCheck returning true means the prefix is rejected: the prefix is cleared
				// and the number box made editable; otherwise the number is locked and replaced by
				// autoNo.OddNumber.
				if(autoNo.PrefixCheck()==true)
				{
					txtPrefix.Text = "";   //单号前缀检查
					txtNumber.ReadOnly=false;
					txtNumber.BackColor=Color.White;
					JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");			
				}
				else
				{
					txtNumber.ReadOnly=true;
					txtNumber.BackColor=Color.Silver;
					txtNumber.Text=autoNo.OddNumber;
				}
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=Color.White;
			}

		}
		#endregion

		private void adjustmoney_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers the posted HiddenCommon value on every render so the field exists for
			// the clearing script to find.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);		
		}
	}
}
