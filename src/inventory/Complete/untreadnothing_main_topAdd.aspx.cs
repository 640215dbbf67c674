/*
 * Edits the header of a new document in the top frame of a multi-frame page and hands it on when
 * the frame asks to save. Double-clicking the prefix, date or department box starts a round trip.
 * A postback carrying a kind in HiddenCommon opens the matching dialog and stores the kind in
 * ViewState, and a later postback that finds the dialog's value in Session copies it into the box.
 * A Session["Event"] of "AddSave" runs AddSave, which validates the fields and stores them in
 * Session["strMatter"] before submitting the lower frame's form. The document number comes from a
 * numbering table per prefix, padded to nine characters and advanced past numbers already used.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadnothing_main_topAdd 的摘要说明。
	/// </summary>
	public class untreadnothing_main_topAdd : System.Web.UI.Page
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
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if( ! Page.IsPostBack)
			{
                // 功能：初始化界面中的文本框的双击事件


                this.txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				this.txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				this.txtManufacturer.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('制造部门');");
				
				// Defaults are filled only on the first request, so later postbacks keep the
				// user's edits.
				ControlInit();
			}

			//对话框返回控制
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// Reached only when a dialog kind is pending and its Session value exists: a kind
				// ending in 日期 reads Session["Date"], the others Session["thingNumber"]. Both the
				// kind and the Session value are cleared so a value is applied once.
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "前缀": 
						this.txtPrefix.Text = Session["thingNumber"].ToString();
						// A chosen prefix is validated at once and, when valid, fills in the next
						// free document number.
						PrefixCheck(this.txtPrefix.Text);
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "初期日期":
						this.txtDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "制造部门":
						this.txtManufacturer.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}
			}
			else if(Request["HiddenCommon"] != null)
			{	
                // 功能：打开双击控件所需要的对话框

                switch(Request["HiddenCommon"])
				{
					case "前缀":
						this.ViewState["KindCommon"]="前缀";
						Session["Group"]="7102";
                        JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx", 250, 500, "untreadnothing_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "untreadnothing_main_topAdd");
						this.ViewState["KindCommon"] = "初期日期";
						break;
					case "制造部门":
                        JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "untreadnothing_main_topAdd");
						this.ViewState["KindCommon"]="制造部门";
						break;
				}
			}
			
            // Clears HiddenCommon in the browser so the next postback does not carry the same kind
            // again.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");

			//框架事件
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave": 
						// AddSave returns 0 only when every check passes and the header is in
						// Session["strMatter"]; only then is the lower frame submitted.
						if(AddSave() == 0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadnothing_main_downAdd");
						}
						else
						{
							Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].untreadnothing_top");
						}
						break;
					default:
						break;
				}
			}			
		}

		private void ControlInit()
		{
			// Preset to today's date in the server's short date format, which AddSave later parses
			// with Convert.ToDateTime.
			this.txtDate.Text = System.DateTime.Now.ToShortDateString();
			this.txtState.Text = "OP.未改库存";

			// An empty prefix adds no prefix filter, so the first numbering row available to the
			// user is taken.
			FirstNumber("");
		}

		/// <summary>
		/// Checks run in order, and the first failure alerts and returns -1. ExistNumber may clear
		/// or replace the number, so the number is checked again after it.
		/// </summary>
		private int AddSave()
		{
			if(this.txtNumber.Text.Trim()=="")
			{
                JSUtil.Alert(this, "退制单号不能为空，请填写！");
				return -1;
			}

			ExistNumber(this.txtPrefix.Text.Trim());

			if(this.txtNumber.Text == "") 
				return -1;

			// Nine matches the width addOneNumber pads to.
			if(this.txtNumber.Text.Length > 9)
			{
                JSUtil.Alert(this, "退制单号长度不能大于9！");
				return -1;
			}

			if(this.txtDate.Text == "")
			{
                JSUtil.Alert(this, "退制日期不能为空，请填写！");
				return -1;
			}
			
			try
			{
				Convert.ToDateTime(this.txtDate.Text);
			}
			catch
			{
                JSUtil.Alert(this, "你输入的退制日期类型出错，请重新输入！");
				return -1;
			}

			// Called directly to validate the department; it clears the box when the code is
			// unknown, which the next check turns into an error.
			this.txtManufacturer_TextChanged(null,null);
			if(this.txtManufacturer.Text == "")
			{
                JSUtil.Alert(this, "制造部门不能为空，请输入！");
				return -1;
			}
			
			//存储新增单据头信息到session中
            string[] strMatter = new string[4];
			strMatter[0] = txtPrefix.Text;
			strMatter[1] = txtNumber.Text;
			strMatter[2] = txtDate.Text;
			// Only the department code before the first "." is stored, so "D01.Assembly" gives
			// "D01".
			strMatter[3] = (this.txtManufacturer.Text.IndexOf(".")==-1) ? this.txtManufacturer.Text : this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."));
			// Slots: 0 prefix, 1 number, 2 date, 3 department code.
			Session["strMatter"] = strMatter;

			return 0;
		}

		private void FirstNumber(string strPrefix)//第一次默认前缀和编号
		{
			// Selects numbering rows for group '7102' and level '2' that are not disabled, are
			// below their end number or have none, and are linked to the current user.
			string strPreSQL="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,"
				+"系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where "
				+"(系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='7102' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N' "
				+" and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'";
			if(strPrefix !="" )
			{
				strPreSQL=strPreSQL+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";
			}

			DBZenberia DataBehind = new DBZenberia();
			DataBehind.ExecuteSelectCommand(strPreSQL,"系统数据_单据编号");
			DataTable DT=DataBehind.theDataSet.Tables["系统数据_单据编号"];

			// With no matching row, the number box stays editable for manual entry.
			if(DT.Rows.Count<=0)return;

			this.txtNumber.ReadOnly = true;
			txtNumber.BackColor = Color.Silver;
			this.txtPrefix.Text=DT.Rows[0][2].ToString();
			// Only the first row is used when several prefixes match.
			this.txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
		}

		private void PrefixCheck(string strPrefix)
		{

			// Unlike FirstNumber, this lookup does not require the prefix to be linked to the
			// current user.
			string strSQL = "select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where " +
				" (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='7102' and "+ 
				" 系统数据_单据编号.级数='2' "	+	"and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";

			DBZenberia DataBehind = new DBZenberia();
			DataBehind.ExecuteSelectCommand(strSQL,"系统数据_单据编号");
			DataTable DT=DataBehind.theDataSet.Tables["系统数据_单据编号"];

			// For an unknown, disabled or exhausted prefix, both boxes are cleared and the number
			// box is unlocked.
			if(DT.Rows.Count<=0)
			{
				this.txtPrefix.Text="";
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly = false;
				txtNumber.BackColor = Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return;
			}
			this.txtNumber.ReadOnly = true;
			txtNumber.BackColor = Color.Silver;
			this.txtNumber.Text = addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());

			// If the number is already taken, the stored current number is incremented and the
			// check repeats. The recursion stops at the first unused number, or when the prefix
			// reaches its end number and the lookup finds no row.
			strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7102' and 单据编号='"+this.txtNumber.Text.Replace("'","''")+"'";
			if(DataBehind.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
			{
				strSQL = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7102' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
				try
				{
					DataBehind.ExecuteModifyCommand(strSQL);
				}
				catch(Exception er)
				{
                    // On a failed update the taken number stays in the box.
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + er.Message.ToString());
					return;
				}
				PrefixCheck(strPrefix);
			}
		}

		/// <summary>
		/// Formats the stored number without adding to it, putting enough zeros after the prefix
		/// for nine characters. Prefix "TZ" with 15 gives 9-2-2=5 zeros, so "TZ0000015". When
		/// prefix and digits already reach nine, no zeros are added; a non-numeric number returns
		/// "".
		/// </summary>
		private string  addOneNumber(string strPrefix,string strNumber)
		{
			Int64 strMid=0;
			try
			{
				strMid=Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}
			
			string strAdd=strPrefix;
			for(int i=0;i<9-strPrefix.Length-strMid.ToString().Length;i++)
			{
				strAdd=strAdd+"0";
			}

			return strAdd+strMid.ToString();
		}

		/// <summary>
		/// A taken number with an empty prefix was typed by hand, so it is cleared; with a prefix,
		/// PrefixCheck chooses another number.
		/// </summary>
		private void ExistNumber(string strPrefix)
		{
			string strSQL = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7102' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";

			DBZenberia DataBehind = new DBZenberia();
			if(DataBehind.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
			{
				if(strPrefix=="")
				{
					this.txtNumber.Text = "";
                    JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");
					return;
				}

                JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
				PrefixCheck(strPrefix);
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
			this.txtManufacturer.TextChanged += new System.EventHandler(this.txtManufacturer_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.untreadnothing_main_topAdd_PreRender);

		}
		#endregion

		#region 文本框事件

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtPrefix.Text.Trim()!="")
			{
				PrefixCheck(this.txtPrefix.Text.Trim());
				return;
			}
			
			// Clearing the prefix unlocks the number box for a manually typed number.
			this.txtNumber.Text="";
			this.txtNumber.ReadOnly = false;
			this.txtNumber.BackColor = Color.White;
		}

		private void txtManufacturer_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtManufacturer.Text != "")
			{
				// The code is the text before the first ".", or the whole text when it has none.
				string	strPreSQL = "select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='"+((this.txtManufacturer.Text.IndexOf(".")==-1)?this.txtManufacturer.Text:this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."))).Replace("'","''")+"'";
				DBZenberia DataBehind = new DBZenberia();
				if(DataBehind.ExecuteSelectCommand(strPreSQL,"基础信息_部门编号") < 1)
				{
                    JSUtil.Alert(this, "你输入的部门编号不存在，请重新输入！");
					this.txtManufacturer.Text="";
					return;
				}

				// A bare code becomes "code.name", so "D01" becomes "D01." followed by the
				// department name; text that already has a "." keeps its own name part.
				if(this.txtManufacturer.Text.IndexOf(".")==-1)
					this.txtManufacturer.Text = this.txtManufacturer.Text + "." + DataBehind.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString();
			}
		}
		#endregion

		private void untreadnothing_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the value posted in this request, so the field exists
			// on each rendered page.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
