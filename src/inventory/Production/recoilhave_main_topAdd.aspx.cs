/*
 * Edits the header of a new stock document with business code '8101': prefix, number, date,
 * production order and row, department and reason code. Lookups run in two postbacks: a posted
 * HiddenCommon value opens a dialog and records its kind in ViewState["KindCommon"]; on the next
 * postback the value the dialog left in Session is copied into the matching text box and both are
 * cleared. Document numbers come from the numbering table for group '8101', level '2', and are
 * skipped forward while already used. When Session["Event"] is "AddSave", the header is validated
 * and stored as an array in Session["strMatter"] for the lower frame.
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

namespace brametra.inventory.Production
{
	/// <summary>
	/// recoilhave_main_topAdd 的摘要说明。
	/// </summary>
	public class recoilhave_main_topAdd : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtProduce;
		protected System.Web.UI.WebControls.TextBox txtProduceRow;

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
			this.txtReason.TextChanged += new System.EventHandler(this.txtReason_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.recoilhave_main_topAdd_PreRender);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// Double-click and change handlers call client script with the lookup kind as its
				// argument; the server reads that kind back from HiddenCommon.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtReason.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('原因码');");
				txtProduce.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('生产订单');");
				txtProduceRow.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('生产订单');");
				txtProduce.Attributes.Add("onchange","TextBoxCommon_onchange('生产订单号改变')");
				txtProduceRow.Attributes.Add("onchange","TextBoxCommon_onchange('生产订单号改变')");


				ControlInit();
			}

			// Date kinds read Session["Date"], all others Session["thingNumber"]; "初期日期" ends with
			// "日期", so it uses "Date".
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)//选择项事件发生
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "前缀":
						txtPrefix.Text = Session["thingNumber"].ToString();
						PrefixCheck(txtPrefix.Text);
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "初期日期":
						txtDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "原因码":
						txtReason.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "生产订单":
						string strCustomer = Session["thingNumber"].ToString();
						// The returned value is split at its first dot: "P100.3" gives order
						// "P100" and row "3".
						txtProduce.Text = strCustomer.Substring(0,strCustomer.IndexOf("."));
						txtProduceRow.Text = strCustomer.Substring(strCustomer.IndexOf(".")+1,strCustomer.Length-1-strCustomer.IndexOf("."));
						If_Produce();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)//非选择项事件发生
            {
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						ViewState["KindCommon"] = "前缀";
						// Session["Group"] is set to '8101' before the prefix dialog opens.
						Session["Group"] = "8101";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"recoilhave_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"recoilhave_main_topAdd");
						ViewState["KindCommon"] = "初期日期";
						break;
					case "原因码":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"recoilhave_main_topAdd");
						ViewState["KindCommon"] = "原因码";
						break;
					case "生产订单":
						JSUtil.OpenDialog(this,"produce_choose.aspx",600,400,"recoilhave_main_topAdd");
						ViewState["KindCommon"] = "生产订单";
						break;
					case "生产订单号改变":
						If_Produce();
						break;
				}
			}
			// Blanks HiddenCommon on the client so a later postback does not repeat the same
			// command.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			// Session["Event"] is not cleared here, so the branch runs again on every load while
			// it stays "AddSave".
			if(Session["Event"]!=null)//选择项事件发生
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						if(AddSave()== 0)
						{
							// On success the lower frame's form is submitted; on failure the event
							// becomes "AddSaveMiss" and the top frame is submitted.
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].recoilhave_main_downAdd");
							
						}
						else
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].recoilhave_top");
						}
						
						break;
				}
			}
		}

		/// <summary>
		/// 生产订单号改变
		/// </summary>
		private void If_Produce()
		{
			// Does nothing until both order number and row are filled; the row must parse as an
			// int or it is cleared with an alert.
			if(txtProduce.Text=="") return;
			if(txtProduceRow.Text=="") return;
			try
			{
				int.Parse(txtProduceRow.Text);
			}
			catch
			{
				txtProduceRow.Text = "";
				JSUtil.Alert(this,"输入的生产订单行号类型出错！");
				return;
			}

			// Records the order and row that passed the lookup; AddSave compares this with the
			// current boxes to detect later edits.
			ViewState["strProduce"] = txtProduce.Text + "." + txtProduceRow.Text;

			// Only orders of type '0' or '2' whose status is neither '0' nor '9' are accepted.
			string SqlSelect = string.Format("select  生产部门  from  生产控制_已审订单 where (类型='0'  or  类型='2') and   (状态<>'0') and   (状态<>'9')  and  生产订单号='{0}' and  行号={1}", txtProduce.Text.Replace("'", "''"), txtProduceRow.Text);
			DBZenberia da = new DBZenberia();

            if (da.ExecuteSelectCommand(SqlSelect, "生产控制_已审订单") < 1)
            {
                txtProduceRow.Text = "";
                ViewState["strProduce"] = null;
                JSUtil.Alert(this, "无此生产订单号，请重新输入！");
                return;
            }
            else
            {
                txtManufacturer.Text = da.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString();
            }
			// After a match, the department is filled from the order and the lower frame reloads
			// its add page for this order and row.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"recoilhave_main_downAdd.aspx?strNumber="+txtProduce.Text+"&strRow="+txtProduceRow.Text +"\"");
		}


		/// <summary>
		/// 控制输入的属性，在此处添加用户代码以初始化页面
		/// </summary>
		private void ControlInit()
		{
			txtDate.Text = System.DateTime.Now.ToShortDateString();
			txtState.Text = "OP.未改库存";
			FirstNumber("");
		}

		/// <summary>
		/// 保存
		/// </summary>
		/// <returns></returns>
		private int AddSave()
		{
			// An unknown reason code is blanked and reported here, but that alone does not stop
			// the save.
			txtReason_TextChanged(null,null);
			
			//验证领料单号
			if(txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this,"领料单号不能为空，请填写！");
				return -1;
			}
			// A number already in use is blanked when there is no prefix, or replaced by a newly
			// generated one when there is a prefix.
			ExistNumber(txtPrefix.Text.Trim());
			if(txtNumber.Text == "")
				return -1;
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this,"领料单号长度不能大于9！");
				return -1;
			}
			
			//验证领料日期
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"领料日期不能为空，请填写！");
				return -1;
			}
			try
			{
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的领料日期类型出错，请重新输入！");
				return -1;
			}

			//验证采购订单号
			if(txtProduce.Text=="")
			{
				JSUtil.Alert(this,"采购订单号不能为空，请输入！");
				return -1;
			}
			if(txtProduceRow.Text=="")
			{
				JSUtil.Alert(this,"采购订单号行号不能为空，请输入！");
				return -1;
			}
			// If the order boxes changed since the last successful lookup, the lookup runs again
			// and this save returns -1, so the user must save again.
			if(ViewState["strProduce"] ==null || ViewState["strProduce"].ToString() != (txtProduce.Text + "." + txtProduceRow.Text))
			{
				If_Produce();
				return -1;
			}

			// The array order (prefix, number, date, department, order, row, reason) is what
			// readers of Session["strMatter"] index by; 0 means saved, -1 means failed.
			string[] strMatter = new string[7];
			strMatter[0] = txtPrefix.Text;
			strMatter[1] = txtNumber.Text;
			strMatter[2] = txtDate.Text;
			strMatter[3] = txtManufacturer.Text;
			strMatter[4] = txtProduce.Text;
			strMatter[5] = txtProduceRow.Text;
			strMatter[6] = txtReason.Text;

			Session["strMatter"] = strMatter;
		

			return 0;

		}

		//产生第一个编号
		private void FirstNumber(string strPrefix)
		{
			// Selects numbering rows for group '8101', level '2', not disabled, not past their end
			// number, with a prefix assigned to the logged-in user.
			string SqlSelect = "select " +
				"系统数据_单据编号.组别," +
				"系统数据_单据编号.级数," +
				"系统数据_单据编号.前缀," +
				"系统数据_单据编号.当前编号 " +
				"from 系统数据_单据编号,系统数据_单据用户  " +
				"where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 " +
				"or 系统数据_单据编号.结束编号 is null ) " +
				"and   系统数据_单据编号.组别='8101' " +
				"and  系统数据_单据编号.级数='2' " +
				"and 系统数据_单据编号.禁用='N' " +
				"and 系统数据_单据编号.前缀=系统数据_单据用户.前缀 " +
				"and 系统数据_单据用户.用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "'";
			if(strPrefix!="")
				SqlSelect = SqlSelect + "  and  系统数据_单据用户.前缀='" + strPrefix.Replace("'", "''") + "'";

			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(SqlSelect,"系统数据_单据编号");
			DataTable dt = dbhexie.theDataSet.Tables["系统数据_单据编号"];
            // With no matching row the prefix and number boxes are left unchanged and editable;
            // otherwise the first row's prefix and number are used and the number box is locked.
            if (dt.Rows.Count > 0)
            {
                txtNumber.ReadOnly = true;
                txtNumber.BackColor = Color.Silver;
                txtPrefix.Text = dt.Rows[0][2].ToString();
                txtNumber.Text = addOneNumber(dt.Rows[0][2].ToString().Trim(), dt.Rows[0][3].ToString());
            }
		}

		//检验前缀
		private void PrefixCheck(string strPrefix)
		{
            // Same numbering constraints as FirstNumber, but the prefix is checked without the
            // user assignment.
            string SqlSelect = @"select 组别,级数,前缀,当前编号 from 系统数据_单据编号 
  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 
or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='8101' and 系统数据_单据编号.级数='2' and 前缀='" + strPrefix.Replace("'", "''") + "' and 禁用='N'";
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(SqlSelect,"系统数据_单据编号");
			DataTable dt = dbhexie.theDataSet.Tables["系统数据_单据编号"];
			if(dt.Rows.Count<=0)
			{
				txtPrefix.Text = "";
				txtNumber.Text = "";
				txtNumber.ReadOnly = false;
				txtNumber.BackColor = Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return;
			}
			else
			{
                txtNumber.ReadOnly = true;
                txtNumber.BackColor = Color.Silver;
				txtNumber.Text= addOneNumber(dt.Rows[0][2].ToString().Trim(),dt.Rows[0][3].ToString());
				// When the generated number is already used, the table's current number is
				// incremented and the check repeats until a free number is found or the update
				// fails.
				SqlSelect = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='8101' and 单据编号='" + txtNumber.Text.Replace("'", "''") + "'";
				if(dbhexie.ExecuteSelectCommand(SqlSelect,"仓储库存_业务主表")>0)
				{
                    SqlSelect = string.Format("update 系统数据_单据编号 set 当前编号=当前编号+1 where 组别='8101' and 级数='2' and 前缀='{0}'", strPrefix.Replace("'", "''"));
					try
					{
						dbhexie.ExecuteModifyCommand(SqlSelect);
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + e.Message.ToString());
						return;
					}
					PrefixCheck(strPrefix);
				}
				
			}
		}

		/// <summary>
		/// 产生自动编号
		/// </summary>
		/// <param name="strPrefix">前缀</param>
		/// <param name="strNumber">当前编号</param>
		/// <returns></returns>
		private string addOneNumber(string strPrefix,string strNumber)
		{
			// Left-pads the current number with zeros so prefix plus digits make nine characters,
			// without adding one: prefix "LL" and "25" give "LL0000025". A non-numeric number
			// gives "", and nothing is padded when prefix and digits already reach nine.
			Int64 intNumber = 0;
			try
			{
				intNumber = Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}
			string str = strPrefix;
			for(int i=0;i<9-strPrefix.Length-intNumber.ToString().Length;i++)
				str = str + "0";
			return str + intNumber.ToString();
		}

		private void ExistNumber(string strPrefix)
		{
			string SqlSelect = "Select  单据编号 from 仓储库存_业务主表 where  业务编号='8101' and 单据编号='" + txtNumber.Text.Replace("'", "''") + "'";
			DBZenberia dbhexie = new DBZenberia();
			if(dbhexie.ExecuteSelectCommand(SqlSelect,"仓储库存_业务主表")>0)
			{
				// Only a number already present among '8101' documents triggers either branch.
				if(strPrefix == "")
				{
					txtNumber.Text = "";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return;
				}
				else
				{
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					PrefixCheck(strPrefix);
				}
			}
		}

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			// Clearing the prefix unlocks the number box for manual entry.
			if(txtPrefix.Text.Trim()!="")
				PrefixCheck(txtPrefix.Text.Trim());
			else
			{
				txtNumber.Text = "";
				txtNumber.ReadOnly = false;
				txtNumber.BackColor = Color.White;
			}
		}

		private void recoilhave_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits HiddenCommon with the posted value so the client-side field exists on every
			// render.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		private void txtReason_TextChanged(object sender, System.EventArgs e)
		{
			// An empty reason code is allowed; otherwise it must exist in the reason code table.
			if(txtReason.Text=="")
				return;
			string SqlSelect = "select 原因码 " +
				" from   基础信息_原因码表 " +
				" where   原因码='" + txtReason.Text.Replace("'", "''") + "'";
			DBZenberia dbhexie = new DBZenberia();
			if(dbhexie.ExecuteSelectCommand(SqlSelect,"基础信息_原因码表")<1)
			{
				txtReason.Text = "";
				JSUtil.Alert(this,"无此原因码！");
				return;
			}
		}
	}
}
