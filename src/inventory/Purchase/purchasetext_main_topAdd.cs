/*
 * Collects the header of a new receiving document (prefix, number, dates, supplier, invoice) and,
 * on save, validates it and hands it on through the session. Numbers come from the number table
 * for group 6301: FirstNumber takes a prefix the user may use, PrefixCheck validates a chosen
 * prefix and skips numbers already taken, and addOneNumber formats the result. Date and prefix
 * pickers take two postbacks: a posted HiddenCommon value names the field and opens a dialog, and
 * a later load copies the session result back. When Session["Event"] is "AddSave", AddSave's
 * result decides which frame's form is submitted next.
 */
using System;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasetext_main_topAdd 的摘要说明。
	/// </summary>
	public class purchasetext_main_topAdd : System.Web.UI.Page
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

		//页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果登录已超时，则转到登录界面 
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(this.Page.IsPostBack==false)
			{
				// 在此处放置用户代码以初始化页面
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtBillDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('发票日期');");
				ControlInit();
			}

			//公共方面的操作返回
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "前缀":
						this.txtPrefix.Text=Session["thingNumber"].ToString();
						//再判断编号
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
				}
			}
				//公共方面操作的触发
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						this.ViewState["KindCommon"]="前缀";
						Session["Group"] = "6301";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"purchasetext_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchasetext_main_topAdd");
						this.ViewState["KindCommon"]="初期日期";
						break;
					case "发票日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchasetext_main_topAdd");
						this.ViewState["KindCommon"]="发票日期";
						break;
				}
			}
			//清空选择记录
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			//事件触发
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						// On success the header values are already in Session["strMatter"]; on
						// failure the event becomes AddSaveMiss and the top frame's form is
						// submitted instead.
						if(AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasetext_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchasetext_top");
						}
						break;
				}
			}
		}

		private void ControlInit()
		{
			this.txtDate.Text=System.DateTime.Now.ToShortDateString();
			this.txtState.Text="OP.未改库存";
			this.txtBillDate.Text=System.DateTime.Now.ToShortDateString();
			// An empty prefix adds no prefix filter, so the first usable range found for the user
			// supplies both prefix and number.
			FirstNumber("");
		}



		/// <summary>
		/// Returns 0 when the header can be saved and -1 after an alert otherwise; ExistNumber may
		/// clear or replace txtNumber, which is why the number is tested for empty a second time.
		/// </summary>
		private int AddSave()
		{
			//再看编号是否已经输入
			if(txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this,"收料单号不能为空，请填写！");
				return(-1);
			}
			ExistNumber(txtPrefix.Text.Trim());
			if(this.txtNumber.Text=="")
			{
				return(-1);
			}
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this,"收料单号长度不能大于9！");
				return(-1);
			}
			//判断
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return(-1);
			}
			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
				return(-1);
			}
			// An unparseable invoice date is blanked and reported but does not stop the save.
			if(txtBillDate.Text!="")
			{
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
			string []strMatter=new string[6];
			strMatter[0]=txtPrefix.Text;//前缀
			strMatter[1]=txtNumber.Text;//编号
			strMatter[2]=txtDate.Text;//收料日期
			// The supplier box holds code and name joined by a dot, and only the text before the
			// first dot is kept, so "V01.abc" gives "V01"; the invoice number is cut to its first
			// 12 characters.
			strMatter[3]=txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."));//供应商
			strMatter[4]=txtBillNumber.Text.Length>12?txtBillNumber.Text.Substring(0,12):txtBillNumber.Text;//发票号码
			strMatter[5]=txtBillDate.Text;//发票日期
		
			//保存各个值
			Session["strMatter"]=strMatter;

			return(0);
		}

		//求出新的单据编号 必须有当前用户
		private void FirstNumber(string strPrefix)
		{
			//同时查询帐号拥有的单号
			string strSql;
			// Returns only enabled ranges for group 6301, level 2, not used up (current below end,
			// or no end), whose prefix is assigned to the logged-in user.
			strSql="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,"+
				"系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  "+ 
				"where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and "+
				"  系统数据_单据编号.组别='6301' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀 " +
				" and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'";
			if(strPrefix!="")
			{
				strSql=strSql+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";
			}
			DBZenberia dbOne=new DBZenberia();
			dbOne.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			System.Data.DataTable DT=dbOne.theDataSet.Tables["系统数据_单据编号"];
			// With no usable range the number box stays editable for manual entry.
			if(DT.Rows.Count<=0)
			{
				return;
			}
			//这时起动选择
			this.txtNumber.ReadOnly=true;
			this.txtNumber.BackColor=System.Drawing.Color.Silver;
			//写单据编号
			this.txtPrefix.Text=DT.Rows[0][2].ToString();				
			this.txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
								
		}
		
		//再检查是否可用标志
		private void PrefixCheck(string strPrefix)
		{
			// Unlike FirstNumber, this query does not require the prefix to be assigned to the
			// current user.
			string strSql;
			strSql="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and "+
				"系统数据_单据编号.组别='6301' and  系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";
			DBZenberia dbOne=new DBZenberia();
			dbOne.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			System.Data.DataTable DT=dbOne.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count<=0)
			{
				this.txtPrefix.Text="";
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly=false;
				this.txtNumber.BackColor=System.Drawing.Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return;
			}
			this.txtNumber.ReadOnly=true;
			this.txtNumber.BackColor=System.Drawing.Color.Silver;
			//写单据编号
			this.txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());

			//再看这单据编号是否被占用，如果被占用，重新生成
			strSql="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6301' and 单据编号='"+this.txtNumber.Text.Replace("'","''")+"'";
			// If the number already exists for business 6301, the stored current number is raised
			// by one and the check repeats; this ends at a free number, or when the range is used
			// up and the query returns no row, which clears the prefix.
			if(dbOne.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
			{
				//如果被占用，先修改系统数据_单据编号数据表
				strSql=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6301' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
				try
				{
					dbOne.ExecuteModifyCommand(strSql);
				}
				catch(Exception er)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+er.Message.ToString());
					return;
				}
				//再判断前缀
				PrefixCheck(strPrefix);
			}

		}

		//单号加1
		private string addOneNumber(string strPrefix,string strNumber)
		{
			// Formats the stored number unchanged, with zeros after the prefix so prefix plus
			// digits total nine characters: prefix "SL" and "0042" give "SL0000042". An empty or
			// non-numeric value yields "", and when prefix and digits already reach nine no zeros
			// are added.
			long iNumber=0;
			try
			{
				iNumber=Convert.ToInt64(strNumber);
			}
			catch
			{
				return("");
			}

			string strAddOneNumber=strPrefix;

			for(int i=0;i<9-strPrefix.Length-System.Convert.ToString(iNumber).Length;i++)
			{
				strAddOneNumber=strAddOneNumber+"0";
			}

			return(strAddOneNumber+iNumber.ToString());
		}
		//再次检查编号是否已经存在
		private void ExistNumber(string strPrefix)
		{
			//看这单据编号是否被占用，如果被占用，重新生成
			string strSql="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6301' and 单据编号='"+this.txtNumber.Text.Replace("'","''")+"'";
			DBZenberia dbOne=new DBZenberia();
			if(dbOne.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
			{
				//如果是单号为空，则报告出错信息
				if(strPrefix=="")
				{
					this.txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return;
				}
				else
				{
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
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
			this.txtPrefix.TextChanged+=new System.EventHandler(this.txtPrefix_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender+=new System.EventHandler(this.purchasetext_main_topAdd_PreRender);
		}
		#endregion

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtPrefix.Text.Trim()!="")
			{
				PrefixCheck(txtPrefix.Text.Trim());
			}
			else
			{
				// An emptied prefix returns the number box to manual entry.
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly=false;
				this.txtNumber.BackColor=System.Drawing.Color.White;
			}
		}

		private void purchasetext_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
