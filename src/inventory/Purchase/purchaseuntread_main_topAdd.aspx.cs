/*
 * Header frame for entering a new document. It proposes a prefix and a running number, and it lets
 * the user pick a prefix or a date in dialogs. On save it passes the checked header to the detail
 * frame through Session["strMatter"]. FirstNumber fills in the first prefix the logged-in user may
 * use. PrefixCheck validates a typed or chosen prefix and formats its current number with
 * addOneNumber; while that number already belongs to a 6303 document, it raises the stored counter
 * and tries again. Dialog round trips use the HiddenCommon form field, ViewState["KindCommon"] and
 * Session values, and a save starts when Session["Event"] holds "AddSave".
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	using System.Security.Principal;
	using System.Security;

	public class purchaseuntread_main_topAdd : System.Web.UI.Page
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
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!this.IsPostBack)
			{
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');"); 
				ControlInit();
			
			}


			// A value in the Session key read by the field that ViewState names means its
			// dialog has returned.
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)            //对话框自动回车时，弹出对应小窗口的回车
			{
				// Each case clears both the ViewState kind and the Session value it read, so the
				// same result is not applied again on a later postback. A chosen prefix goes
				// through PrefixCheck, the same as a typed one.
				switch (ViewState["KindCommon"].ToString())
				{
					case "前缀":
						txtPrefix.Text = Session["thingNumber"].ToString();
						PrefixCheck(txtPrefix.Text) ;
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				
						case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"] = null;				
						Session["Date"]=null;
						break;
				}
			}
			else if ( Request["HiddenCommon"]!=null)              //对话框双击时，
			{

				// The prefix case stores its kind in ViewState and puts a group value in Session
				// before the dialog opens. The date case stores only its kind.
				switch (Request["HiddenCommon"])
				{
					case "前缀":
						ViewState["KindCommon"]="前缀";
						Session["Group"]="6303";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250, 500,"purchaseuntread_main_topAdd") ; 
						break;
					
						
						case "初期日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchaseuntread_main_topAdd");
						ViewState["KindCommon"] = "初期日期";
						break;
				}

				
			}
			// Clears the hidden field on the client after each request, so a later postback does
			// not carry the same kind and reopen the dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			


			// On success (0), the form in frame_main_down is submitted. On any failure, the event
			// becomes AddSaveMiss and the form in frame_top is submitted instead.
			if (Session["Event"]!=null )
			{
				switch (Session["Event"].ToString())
				{
					case "AddSave" :
						if( AddSave()==0)
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].purchaseuntread_main_downAdd") ;
						else
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].purchaseuntread_top") ;
						}
						break;

				}
			
			}
		}

		private void ControlInit()
		{
			// Uses the server culture's short date format; AddSave later parses the same text with
			// Convert.ToDateTime.
			txtDate.Text=System.DateTime.Now.ToShortDateString() ;                                  // 单据日期
			txtState.Text="OP.未改库存";                                                            // 单据状态
			FirstNumber("") ;
		}

		/// <summary>
		/// The checks run in order. The first failure returns -1, and every failure path except one
		/// alerts; the exception is the one where ExistNumber has already alerted. Only when all
		/// checks pass is the header stored in Session and 0 returned.
		/// </summary>
		private int AddSave()                                                    // 保存Session中的单据信息,显示时使用该信息做为新增的初始值
		{
			if(txtNumber.Text.Trim()=="")
			{	
				JSUtil.Alert(this, "收料单号不能为空，请填写！");
				return -1 ;
			}
			// If the number is already used, ExistNumber does one of two things. With no prefix it
			// clears the number, which the emptiness test below catches. With a prefix it swaps in
			// a free number through PrefixCheck, and this save then continues with that number.
			ExistNumber(txtPrefix.Text.Trim()) ;
			if(txtNumber.Text=="")
			{
				return -1 ;
			}
			// Nine is the same width that addOneNumber pads to.
			if(txtNumber.Text.Length >9)
			{
				JSUtil.Alert(this, "收料单号长度不能大于9！");
				return -1 ;
			}

			if(txtDate.Text=="")
			{
				JSUtil.Alert(this, "收料日期不能为空，请填写！");
				return -1 ;
			}
			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的收料日期类型出错，请重新输入！");
				return -1 ;
			}

			string[] strMatter = new string[4];
			strMatter[0]=txtPrefix.Text ;                                                                                           // 前缀
			strMatter[1]=txtNumber.Text ;                                                                                           // 流水号
			strMatter[2]=txtDate.Text ;                                                                                             // 业务日期
			// Keeps the code before the first dot of the supplier text, so "S001.name" gives
			// "S001". Text without a dot is kept whole.
			strMatter[3]=(txtManufacturer.Text.IndexOf(".")==-1 ? txtManufacturer.Text:txtManufacturer.Text.Substring(0 , txtManufacturer.Text.IndexOf(".") )) ;       // 业务单位的编号
			Session["strMatter"] = strMatter ;                                                                                      // 共享，传入子表 明细表。
			return 0;
		}

		/// <summary>
		/// Runs on first load with an empty prefix. It takes the first row among the prefixes the
		/// current uid may use: group 6303, level 2, not disabled, and below the end number or with
		/// no end number. When a row is found, the number box is locked and greyed. The number is
		/// not checked against existing documents here; ExistNumber does that at save time. When no
		/// row is found, the boxes are left unchanged.
		/// </summary>
		private void FirstNumber(string strPrefix)
		{
			string strSqlCommand="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='6303' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'";

			if(strPrefix!="")
			{
				strSqlCommand=strSqlCommand+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";
			}
			DBZenberia objDBZenberia =new DBZenberia() ;
			objDBZenberia.ExecuteSelectCommand(strSqlCommand, "系统数据_单据编号");
			DataTable DT=objDBZenberia.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count >0 )
			{
				txtNumber.ReadOnly=true ;
				txtNumber.BackColor=Color.Silver;
				txtPrefix.Text=DT.Rows[0][2].ToString() ;
				txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(), DT.Rows[0][3].ToString()) ;
		
			}
		
		}

		/// <summary>
		/// Queries the numbering table for the prefix without the per-user join. An unknown,
		/// disabled or exhausted prefix clears both boxes, unlocks the number box and shows an
		/// alert.
		/// </summary>
		private void PrefixCheck(string strPrefix)
		{

			string strSqlCommand="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='6303' and  系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";
			DBZenberia objDBZenberia =new DBZenberia() ;
			objDBZenberia.ExecuteSelectCommand(strSqlCommand, "系统数据_单据编号");
			DataTable DT=objDBZenberia.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count <=0 )
			{
				txtPrefix.Text="" ;
				txtNumber.Text="" ;
				txtNumber.ReadOnly=false ;
				txtNumber.BackColor=Color.White;
				JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");
				return ;

			}
			else
			{
				txtNumber.ReadOnly=true ;
				txtNumber.BackColor=Color.Silver;
			}


			txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(), DT.Rows[0][3].ToString()) ;
			strSqlCommand="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6303' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			// The return value of the select is used as a row count. Above 0 means the formatted
			// number is already used by a 6303 document.
			int j=objDBZenberia.ExecuteSelectCommand(strSqlCommand, "仓储库存_业务主表"); 
			if(j>0)
			{
				// Raises the stored counter by one and checks again by recursion; for example, if
				// counter 37 is taken, 38 is tried next. This repeats until a free number is
				// found, the update fails (alert shown, last number kept), or the counter reaches
				// the end number and the prefix counts as exhausted.
				strSqlCommand="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6303' and  级数='2' and 前缀='"+strPrefix.Replace("'","''")+"'" ;
				try
				{
					objDBZenberia.ExecuteModifyCommand(strSqlCommand);
				}
				catch (Exception exp_info)
				{
					JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为："+exp_info.Message.ToString());
					return ;
				}
				PrefixCheck(strPrefix);
			}
		}

		/// <summary>
		/// Pads the number with zeros after the prefix to nine characters. Prefix "AB" with number
		/// "37" loops 9-2-2 = 5 times and gives "AB0000037". If the prefix and digits already
		/// exceed nine, nothing is added. An empty or non-Int64 number returns "". The value is
		/// formatted as stored, not incremented.
		/// </summary>
		private string addOneNumber(String strPrefix, string strNumber)
		{
			long lgNumber=0;
			try
			{
				lgNumber=Convert.ToInt64(strNumber);
			}
			catch
			{
				return "" ;
			}


			string strMatter=strPrefix ;			
			long i;
			for(i=0; i< (9 - strPrefix.Length  - lgNumber.ToString().Length) ; i++)
			{
				strMatter=strMatter+"0" ;
			}
			return strMatter+lgNumber.ToString() ;
		}

		/// <summary>
		/// With no prefix, a used number is cleared so the user can type another. With a prefix,
		/// PrefixCheck picks the next free number.
		/// </summary>
		private void ExistNumber(string strPrefix)
		{
			string strSqlCommand="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6303' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			DBZenberia objDBZenberia =new DBZenberia() ;
			int i=objDBZenberia.ExecuteSelectCommand(strSqlCommand, "仓储库存_业务主表"); 
			if(i>0)
			{
				if(strPrefix=="")
				{
					txtNumber.Text="";
					JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");
					return ;
				}
				else
				{
					JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
					PrefixCheck(strPrefix) ;
				}				
			}
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.purchaseuntread_main_topAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Fires on a postback when the prefix text has changed. An emptied prefix unlocks the
		/// number box for manual entry.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
	
			if(txtPrefix.Text.Trim()!="")
			{
				PrefixCheck(txtPrefix.Text.Trim()) ;
				 
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				 txtNumber.BackColor=Color.White;
			}

		}

		private void purchaseuntread_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Registers HiddenCommon on every render with its posted value, so the field that the
			// client block and Page_Load use exists on each page.
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]) ;
		}
		


	

	}
}
