/*
 * Collects the header of a new 7102 return document and hands it on for saving. On first load it
 * fills in today's date, an open state and the first free number among the user's prefixes. The
 * prefix and date pickers work in a round trip: HiddenCommon names the picker, ViewState remembers
 * it while the dialog is open, and the dialog's result arrives in Session and is copied into the
 * text box on a later postback. When Session["Event"] is "AddSave", the header is validated,
 * stored in Session["strMatter"], and the lower frame's form is submitted.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// 窗口名：untreadhave_main_topAdd
	/// 接收参数：无
	/// 输出参数：无
	/// 功能：输入主表头信息
	/// </summary>
	
	public class untreadhave_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtManufacturer;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label1;
	

		// <summary>
		// 初始化页面时事件
		// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				//需要登录
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(! Page.IsPostBack)
			{
				// The kind names passed here are the same strings that the KindCommon and
				// HiddenCommon switches below test.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");

				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");

				ControlInit();
				
			}

			// 通过Session来获得返回值,
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())  //返回赋值区分类型
				{
					case "前缀":
						txtPrefix.Text = Session["thingNumber"].ToString();
						PrefixCheck(txtPrefix.Text);
						ViewState["KindCommon"] = null; 	//用后清空
						Session["thingNumber"] = null; 	//用后清空
						break;
					case "初期日期":
						txtDate.Text = Session["Date"].ToString();

						ViewState["KindCommon"] = null; 	//用后清空
						Session["Date"] = null; 	//用后清空						

						break;
				}		
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						ViewState["KindCommon"] = "前缀";
						Session["Group"]="7102";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"untreadhave_main_topAdd")	;	
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"untreadhave_main_topAdd")	;	
						ViewState["KindCommon"]="初期日期";
						break;
				}
					
			}		
			// Empties HiddenCommon in the browser so the next postback does not reopen the dialog;
			// PreRender still registers the field with this request's posted value.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			
			// 判断保存提交类型
			if(Session["Event"]!=null) 
			{
				switch(Session["Event"].ToString())
				{
					// On failure, Event becomes AddSaveMiss, so this branch does not repeat, and
					// the top frame's form is submitted instead of the lower one.
					case "AddSave":          
						// 增加记录
						if (AddSave()==0)
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].untreadhave_main_downAdd");
						else 
						{
							// 重设 Event 变量
							Session["Event"] ="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadhave_top") ;
						}
						break;
				}
			}

}

		// <summary>
		// 初始化显示
		// </summary>
		private void ControlInit()
		{
			txtDate.Text = DateTime.Now.ToShortDateString();

			txtState.Text = "OP.未改库存";

			FirstNumber("");
		}

		// <summary>
		//保存记录方法
		// </summary>
		private int AddSave()
		{

			// The checks stop at the first failure with -1. ExistNumber runs before the length
			// check because it may clear or replace the number.
			if (txtNumber.Text.Trim() == "")
			{
				JSUtil.Alert(this,"退制单号不能为空，请填写！");
				return -1 ;
			}
			ExistNumber(this.txtPrefix.Text.Trim());
			if (this.txtNumber.Text == "")
				return -1 ;
			if (this.txtNumber.Text.Length > 9)
			{
				JSUtil.Alert(this,"退制单号长度不能大于9！");
				return -1 ;
			}

			if (txtDate.Text=="")
			{
				JSUtil.Alert(this,"退制日期不能为空，请填写！");
				return -1;
			}
			try
			{
				DateTime dt = Convert.ToDateTime(txtDate.Text) ;
			}
			catch
			{
				JSUtil.Alert(this,"你输入的退制日期类型出错，请重新输入！");
				return -1;
			}

			// The layout is prefix, number, date, then the unit code. The unit code is the text of
			// txtManufacturer before its first dot, so "D01.Sales" gives "D01"; with no dot, the
			// whole text is used.
			string [] strMatter = new string [4] {txtPrefix.Text , txtNumber.Text , txtDate.Text , txtManufacturer.Text.IndexOf(".")==-1?txtManufacturer.Text:txtManufacturer.Text.Substring(0,txtManufacturer.Text.IndexOf("."))};

			Session["strMatter"] = strMatter ;
			return 0;
		}

		// <summary>
		// 产生第一个可用单号
		// </summary>
		private void FirstNumber(string strPrefix)
		{
			
			// A row qualifies only if it is group 7102, level 2, not disabled, below its end
			// number (or has none), and has a prefix linked to the current user; only the first
			// such row is used.
			string strSql = "select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='7102' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='" + Session["uid"].ToString().Replace("'", "''") +"'";


			if (strPrefix!= "")
				strSql =strSql + "  and  系统数据_单据用户.前缀='" + strPrefix.Replace("'", "''") + "'";
			DBZenberia dbhx = new DBZenberia();
			dbhx.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			
			DataTable dt = dbhx.theDataSet.Tables["系统数据_单据编号"];

			// With no qualifying row, the prefix and number are left as they are and stay
			// editable.
			if(dt.Rows.Count <1)
				return;
			else
			{
			    txtNumber.ReadOnly = true;
				txtNumber.BackColor = Color.Silver ;
				txtPrefix.Text = dt.Rows[0][2].ToString();
				txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
			}

	

		}

			// <summary>
			// 检验前缀的有效性
			// </summary>
			private void PrefixCheck(string strPrefix)
			{
				// Uses the same filter as FirstNumber but without the user link, so any enabled
				// prefix of this group passes.
				string strSql="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='7102' and  系统数据_单据编号.级数='2' and 前缀='" + strPrefix.Replace("'", "''") + "' and  禁用='N'"; 
			
				DBZenberia dbhx = new DBZenberia();
				dbhx.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			
				DataTable dt = dbhx.theDataSet.Tables["系统数据_单据编号"];

				if(dt.Rows.Count <1)
				{
					txtPrefix.Text = "";
					txtNumber.Text = "";
                    txtNumber.ReadOnly = false;
					txtNumber.BackColor = Color.White ;
					JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
					return;
				}
				else
				{
				    txtNumber.ReadOnly = true;
					txtNumber.BackColor = Color.Silver ;
					txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());

					// If the formatted number is already taken, the current number is raised by
					// one and the check repeats. It stops on a free number, on a failed update, or
					// when the end number is reached and the row no longer qualifies, which clears
					// both fields.
					strSql = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7102' and 单据编号='" + txtNumber.Text.Replace("'", "''") +"'";
					if (dbhx.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
					{
						strSql = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7102' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'", "''"));
						try
						{
							dbhx.ExecuteModifyCommand(strSql);
						}
						catch(Exception Exp)
						{
							JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + Exp.Message.ToString());
							return;
						}
						PrefixCheck(strPrefix);
					}
				}
		
			}

			// <summary>
			// 升级编号
			// </summary>
			private string addOneNumber(string strPrefix, string strNumber)
			{
				// Pads the stored number, unchanged, with zeros after the prefix to 9 characters;
				// for example, "TZ" and "45" give "TZ0000045". Non-numeric input gives "". If the
				// prefix and digits already exceed 9 characters, no zeros are added, and AddSave
				// rejects the longer result.
				long lTemp = 0;
				try
				{
					lTemp = Convert.ToInt64(strNumber);
				}
				catch
				{
					return "";
				}

				string strReturn = strPrefix;
				for (int i= 0; i<9 - strPrefix.Length - lTemp.ToString().Length; i++)
					strReturn = strReturn + "0";
				strReturn = strReturn + lTemp;

				return strReturn;
			}
			// <summary>
			// 检验要输入编号 在主表里是否已经存在
			// </summary>
			private void ExistNumber(string strPrefix)
			{
				string strSql = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='7102' and 单据编号='" + txtNumber.Text.Replace("'", "''") +"'";
				DBZenberia dbhx = new DBZenberia();
				// With no prefix, a taken number is cleared, which makes AddSave stop; with a
				// prefix, PrefixCheck moves on to the next free number.
				if (dbhx.ExecuteSelectCommand(strSql,"仓储库存_业务主表")>0)
				{
					if ( strPrefix == "")
					{
						txtNumber.Text = "";
						JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
						return ;
					}
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.untreadhave_main_topAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// An emptied prefix unlocks the number field for manual entry.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			// 输入前缀，检验存在性，产生第一个可用编号
			if ( this.txtPrefix.Text.Trim() != "")
				PrefixCheck(txtPrefix.Text.Trim());
			else
			{
				txtNumber.Text = "";
				txtNumber.ReadOnly = false ;
				txtNumber.BackColor = Color.White ;
			}
		}
		 	
		private void untreadhave_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		
		}
	


	}
}
