/*
 * Header form for creating a stock-in document with business code 7101. It proposes a document
 * number from the user's numbering prefix, lets the user pick a prefix or date in pop-up dialogs,
 * and validates the header when the toolbar asks for a save. A dialog pick takes two postbacks:
 * the first records the kind in ViewState KindCommon and opens the dialog, and the next copies the
 * value the dialog left in Session and clears both. A passed save puts the header into Session
 * strMatter and submits the lower frame's form; a failed one sets Session Event to AddSaveMiss and
 * submits the top frame's form.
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
using System.Text.RegularExpressions;
namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_main_top 的摘要说明。
	/// </summary>
	public class completehave_main_topAdd : System.Web.UI.Page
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
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack) //第一次载入网页的时候
			{
				// The kind strings passed here are the values the HiddenCommon branch below
				// switches on.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				ControlInit();	
			}
		
			//返回的数据
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						// A picked prefix is checked at once so the number box receives a free
						// number under it.
						PrefixCheck(txtPrefix.Text);
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"]=null;
						break;
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"]=null;
						break;
					default:
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null )
			{
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						this.ViewState["KindCommon"] = "前缀";
						Session["Group"]="7101";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"completehave_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"completehave_main_topAdd");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					default:
						break;
				}
			}
			// Empties the hidden field on the client after each load so the same kind is not
			// handled again on the next postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			//工具条事件处理
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						// Zero means the header passed; the lower frame's form is submitted and
						// processing stops here.
						if(AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completehave_main_downAdd");
							return;
						}
						else
						{
							Session["Event"]="AddSaveMiss";
						}
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completehave_top");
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
			FirstNumber("");
		}
		int  AddSave()
		{
			if( txtNumber.Text.Trim() == "" )
			{
				JSUtil.Alert(this,"入库单号不能为空，请填写！");
				return -1;
			}
			// May replace the typed number or clear it when it is already used, so emptiness is
			// tested again afterwards.
			ExistNumber(txtPrefix.Text.Trim());
			if(txtNumber.Text=="")
			{
				return -1;
			}

			// Prefix plus digits may not exceed nine characters, the width addOneNumber pads to.
			if( txtNumber.Text.Length>9 )
			{
				JSUtil.Alert(this,"入库单号长度不能大于9！");
				return -1;
			}

			if( txtDate.Text == "" )
			{
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1;
			}

			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}

			// Slots are prefix, number, date and business unit; the unit keeps only the text
			// before its first dot, so D01.Assembly becomes D01, and text without a dot is kept
			// whole.
			string[] strMatter={txtPrefix.Text,txtNumber.Text,txtDate.Text,(txtManufacturer.Text.IndexOf(".")==-1)?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))};
			Session["strMatter"]=strMatter;
			return 0;
		}

		//生成初始单号
		private void FirstNumber(string strPrefix)
		{
			// Candidates are prefixes assigned to the signed-in user in group 7101, level 2, not
			// disabled and not past their end number; only the first row returned is used.
			string strSQL="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='7101' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='" + Session["uid"].ToString().Replace("'","''") + "'";
			if(strPrefix!="")
			{
				strSQL=strSQL+"  and  系统数据_单据用户.前缀='" + strPrefix.Replace("'","''") + "'";
			}		
			DBZenberia dbConn=new DBZenberia();
			dbConn.ExecuteSelectCommand(strSQL,"系统数据_单据编号");			
			DataTable dtNumber=dbConn.theDataSet.Tables["系统数据_单据编号"];	
			if(dtNumber.Rows.Count>0)
			{
				// A generated number is locked and greyed; when no row is found the number box is
				// left editable for manual entry.
				txtNumber.ReadOnly = true;
				txtNumber.BackColor = Color.Silver;
				txtPrefix.Text=dtNumber.Rows[0][2].ToString();
				txtNumber.Text=addOneNumber(dtNumber.Rows[0][2].ToString().Trim(),dtNumber.Rows[0][3].ToString());
			}
		}
		//前缀检查(指定前缀中取一个可靠的单号)
		private void PrefixCheck(string strPrefix)
		{
			// Same numbering rules as FirstNumber, applied to the given prefix and without the
			// per-user check.
			string strSQL="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='7101' and  系统数据_单据编号.级数='2' and 前缀='" + strPrefix.Replace("'","''") + "' and  禁用='N'";
			DBZenberia dbConn=new DBZenberia();
			dbConn.ExecuteSelectCommand(strSQL,"系统数据_单据编号");			
			DataTable dtNumber=dbConn.theDataSet.Tables["系统数据_单据编号"];	
			if(dtNumber.Rows.Count>0)
			{
				txtNumber.ReadOnly = true;
				txtNumber.BackColor = Color.Silver;
				txtNumber.Text=addOneNumber(dtNumber.Rows[0][2].ToString().Trim(),dtNumber.Rows[0][3].ToString());
				//判断新编制的号是否已经使用
				strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7101' and 单据编号='" + txtNumber.Text.Replace("'","''") + "'";
				// If the proposed number is already on a 7101 document, the counter is raised by
				// one and the check repeats. With current 5 and end 7, taken numbers push the
				// counter to 7, where current<end returns no row and the prefix is cleared with an
				// alert.
				if(dbConn.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")> 0)
				{
					strSQL = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7101' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
					try
					{
						dbConn.ExecuteModifyCommand(strSQL);
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + ex.Message.ToString());
						// After a failed update, the already-used number stays in the box.
						return;
					}
					PrefixCheck(strPrefix);
				}
			}
			else
			{
				txtPrefix.Text="";
				txtNumber.Text="";
				txtNumber.ReadOnly = false;
				txtNumber.BackColor = Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
			}
		}
		//单号生成
		private string addOneNumber(string strPrefix,string strNumber)
		{
			// Writes the prefix, then zeros, then the counter, for nine characters in all, using
			// the counter value unchanged: prefix RK and counter 123 give RK0000123. A non-numeric
			// counter returns an empty string, and when the prefix and digits already reach nine
			// characters no zeros are added.
			long intNumber =0;
			try
			{
				intNumber=Convert.ToInt64(strNumber);
			}
			catch
			{return "";}
			string stringZero=strPrefix;
			for(int i=0;i<9-strPrefix.Length-intNumber.ToString().Length;i++)
			{
				stringZero=stringZero+"0";
			}
			return stringZero+intNumber.ToString();
		}
		//单号检查(手动输入，检测所输入单据号是否已被使用---数据库中是否有此编号)--- 发现重复给个最新号
		private void ExistNumber(string strPrefix)
		{
			string strSQL ="";
			strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7101' and 单据编号='" + txtNumber.Text.Replace("'","''") + "'";
			DBZenberia dbConn=new DBZenberia();
			// A positive result from the select is taken to mean the typed number is already in
			// use.
			if(dbConn.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
			{
				//特殊处理：如果是从前台方式，那么中断前台方式(使用者选择)，说明使用者从新选择新单号
				if(strPrefix == "")
				{
					// With no prefix there is no counter to draw from, so the number is cleared
					// and AddSave then fails on the empty box.
					txtNumber.Text ="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
				}
				else
				{
					//输入单号已被使用，告诉使用者，已经给个新号
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					// A fresh number is generated; PrefixCheck may instead clear both prefix and
					// number if the prefix is no longer valid.
					PrefixCheck(strPrefix);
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.completehave_main_topAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// On postback this change event is raised after Page_Load, so a save in the same request
		/// runs before this check. A blank prefix unlocks the number box for manual entry.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim()!="")
			{
				PrefixCheck(txtPrefix.Text.Trim());
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly = false;
				txtNumber.BackColor = Color.White;
			}
		}

		private void completehave_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the value posted in this request so the field exists
			// on every rendered page; the script emitted in Page_Load empties it on the client.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);			
		}

	}
}
