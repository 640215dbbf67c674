/*
 * Runs the top frame of the new-slip entry screen. It proposes a slip number from the numbering
 * table, lets the user pick a prefix, date or application number through dialogs, and checks the
 * header when the toolbar frame asks for a save. A dialog pick takes two postbacks. First, the
 * hidden field HiddenCommon names the box, and Page_Load opens the dialog and records that box in
 * ViewState["KindCommon"]. On the next load, the chosen value is read from Session["Date"] or
 * Session["thingNumber"]. PrefixCheck, ExistNumber and addOneNumber together build a number padded
 * to nine characters, and they advance the stored current number while it collides with an
 * existing slip.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createformal_main_topAdd 的摘要说明。
	/// </summary>
	public class createformal_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Slip number box: read-only with a silver background while a numbering-table prefix
		/// supplies the number, editable and white when the number must be typed by hand.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtapplication;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtMake;
		protected System.Web.UI.WebControls.Label Label1;

		#region 窗体事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查权限
			if (Session["uid"] == null || Session["uid"].ToString() =="")
			{
				// Without a user id nothing else on the page may run, because FirstNumber builds
				// its query from Session["uid"].
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//-------------------------------------------------------------------------------
			// 参数设定
			//-------------------------------------------------------------------------------
			if (!this.Page.IsPostBack)	//首次访问 
			{
				//设定公共窗的双击
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");

				//设定公共窗的双击
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");

				//设定公共窗的双击
				txtapplication.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('申请单号');");

				//控件初始化
				ControlInit();
			}


			//获得从setform传过来回来的值（利用Session）
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				// Reached only after a dialog round trip, so ViewState["KindCommon"] is set and
				// its box's session key holds the value.
				switch (this.ViewState["KindCommon"].ToString())
				{
					// A prefix picked in the dialog arrives in Session["thingNumber"], and
					// PrefixCheck then rebuilds the slip number from it.
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						PrefixCheck(txtPrefix.Text);
						// Clearing both the ViewState marker and the session value ends the round
						// trip, so later postbacks neither reapply the value nor enter this branch
						// again.
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "申请单号":
						txtapplication.Text=Session["thingNumber"].ToString();
						// Called directly with null arguments because setting Text in code does
						// not raise TextChanged; this still fills the department and reloads the
						// lower frame.
						txtapplication_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"] != null)
			{

				//显示打开公共窗的窗体
				switch(Request["HiddenCommon"])
				{
					// Session["Group"] is set to "8101" before the prefix dialog opens, for that
					// dialog to read.
					case "前缀":
						this.ViewState["KindCommon"]="前缀";
						Session["Group"]="8101";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"createformal_main_topAdd");
						break;
					// Here ViewState is set after OpenDialog, but both happen in the same request,
					// so the marker is still saved with this response.
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"createformal_main_topAdd");
						this.ViewState["KindCommon"]="初期日期";
						break;
					case "申请单号":
						JSUtil.OpenDialog(this,"application_choose_dialog.aspx",380,420,"createformal_main_topAdd");
						this.ViewState["KindCommon"]="申请单号";
						break;
				}
			}

			//处理结束后将此值变为""
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");

			//-------------------------------------------------------------------------------
			//Toolbar的处理
			//-------------------------------------------------------------------------------
			//仅当createformal_top.aspx函数（首页Toolbar按钮处理函数）执行AddSave操作时该代码才执行
			if(Session["Event"] !=null)
			{                
				// "AddSave" is placed in Session["Event"] by the Save button of createformal_top,
				// which then submits this form.
				switch(Session["Event"].ToString())
				{ 
					case "AddSave":

						//添加过程
						if(AddSave()==0)
						{
							// Session["Event"] is not cleared on success, so the submitted
							// lower-frame page still finds "AddSave".
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createformal_main_downAdd");
						}
						else
						{
							// On failure the event becomes "AddSaveMiss", which createformal_top
							// handles by showing ToolbarAdd again and clearing the event.
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createformal_top");
						}
						break;
				}
			}
		}
		#endregion



		#region 自定义函数

		/***************************************************************************
		 * Function Name:     ControlInit()
		 * Description   :     页面初始化
		 * Input         :     null
		 * Output        :     无返回值
		 * ***************************************************************************/
		private void ControlInit()
		{
			//显示日期
			txtDate.Text=System.DateTime.Now.ToShortDateString();
			//形态为未改库存
			txtState.Text="OP.未改库存";

			//显示第一个单号
			FirstNumber("");

		}

		/***************************************************************************
		 * Function Name:     AddSave()
		 * Description   :     判断是否符合添加条件
		 * Input         :     null
		 * Output        :     int
		 * ***************************************************************************/
		private int AddSave()
		{
			//检查单据编号是否填写
			if (txtNumber.Text.Trim()=="") 
			{
				JSUtil.Alert(this,"领料单号不能为空，请填写！");
				return -1;
			}


			//检查是否被使用 
			ExistNumber(txtPrefix.Text.Trim());

			// ExistNumber blanks a hand-typed number that is already taken, after its own alert,
			// so this second empty check returns -1 silently. With a prefix, it replaces the
			// number with the next free one instead.
			if (txtNumber.Text=="")
			{
				return -1;
			}

			// addOneNumber pads to nine characters, so a generated number exceeds this limit only
			// when the prefix plus the counter digits are longer than nine.
			if (txtNumber.Text.Length>9) 
			{
				JSUtil.Alert(this,"领料单号长度不能大于9！");
				return -1;
			} 

	
			//检查日期是否是空
			if (txtDate.Text=="") 
			{
				JSUtil.Alert(this,"领料日期不能为空，请填写！");
				return -1;
			}

			//进行日期类型的判定
			try 
			{
				// Only whether the text parses is checked; the converted value is discarded and
				// the text is stored as typed.
				Convert.ToDateTime(txtDate.Text);
			} 
			catch 
			{
				JSUtil.Alert(this,"你输入的领料日期类型出错，请重新输入！");
				return -1;
			}

			//检查是否填写申请单号
			if (txtapplication.Text=="")
			{
				JSUtil.Alert(this,"申请单号不能为空，请输入！");
				return -1;
			}

		
			// The index order is prefix, number, date, application number, and any reader of
			// Session["strMatter"] depends on that order.
			string[] strMatter= new string[4];
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
			strMatter[3]=txtapplication.Text;

			Session["strMatter"]=strMatter;

			// 0 is the only success value; every failure returns -1, after an alert except in the
			// silent case above.
			return 0;
		}

		/***************************************************************************
		 * Function Name:     FirstNumber()
		 * Description   :     如果新建则显示第一个单号
		 * Input         :     strPrefix
		 * Output        :     无返回值
		 * ***************************************************************************/
		private void FirstNumber(string strPrefix)
		{
			//对未选择前缀的情况选择系统输入第一个单号
			string strCmd="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='8101' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='" + Session["uid"].ToString().Replace("'","''") + "'";
			
			//假如已填写前缀条件，则相应的缩小查询范围
			if (strPrefix !="")
			{
				// The only call here is FirstNumber("") from ControlInit, so the query takes group
				// '8101', level '2', enabled, not exhausted rows linked to the user's account.
				strCmd=strCmd+"  and  系统数据_单据用户.前缀='"+ strPrefix.Replace("'","''") + "'";
			}

			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strCmd,"系统数据_单据编号");

			//得到临时表
			DataTable dtSys=(DataTable)dbZenberia.theDataSet.Tables["系统数据_单据编号"];

			//如果不存在，则前缀、单据编号不需要设定默认值
			if (dtSys.Rows.Count<=0)
			{
				// With no usable row, the prefix and number stay empty and txtNumber stays
				// editable for hand entry.
				return ;
			}

			//单据编号不能为空（必须手工输入）
			txtNumber.ReadOnly=true;
			txtNumber.BackColor=System.Drawing.Color.Silver;

			//如果存在，则选择编号为当前编号+1
			txtPrefix.Text=dtSys.Rows[0][2].ToString();
			// Columns are 0 group, 1 level, 2 prefix, 3 current number, and the first returned row
			// wins. For example, prefix "SC" with current 15 gives "SC0000015".
			txtNumber.Text=addOneNumber(dtSys.Rows[0][2].ToString().Trim(),dtSys.Rows[0][3].ToString());

		}


		/***************************************************************************
		 * Function Name:     PrefixCheck()
		 * Description   :     验证前缀，并得出单据号码并判断此单号是否已被占用，如果是就修改 系统数据_单据编号 表，一直 找到不冲突的单号
		 * Input         :     strPrefix
		 * Output        :     无返回值
		 * ***************************************************************************/
		private void PrefixCheck(string strPrefix)
		{
			// Unlike FirstNumber, this lookup does not restrict prefixes to those linked to the
			// current user.
			string strCmd="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='8101' and  系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+ "' and  禁用='N'";
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strCmd,"系统数据_单据编号");
			DataTable dtSys=(DataTable) dbZenberia.theDataSet.Tables["系统数据_单据编号"];

			if (dtSys.Rows.Count<=0)
			{	
				// An unknown, disabled or exhausted prefix clears both boxes and unlocks txtNumber
				// for hand entry.
				txtPrefix.Text="";
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=System.Drawing.Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				return;
			}

			//单据编号不能为空（必须手工输入）
			txtNumber.ReadOnly=true;
			txtNumber.BackColor=System.Drawing.Color.Silver;

			txtNumber.Text=addOneNumber(dtSys.Rows[0][2].ToString().Trim(),dtSys.Rows[0][3].ToString());
			
			strCmd= "Select  单据编号 from 仓储库存_业务主表 where  业务编号='8101' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			// A positive result is treated as the number already being used by a slip of business
			// '8101'.
			if(dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")>0) //已被占用
			{
				//修改当前编号
				strCmd="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8101' and  级数='2' and 前缀='" + strPrefix.Replace("'","''") + "'";
				// The stored current number is incremented and PrefixCheck calls itself to rebuild
				// and recheck. This repeats until the number is free or the prefix reaches its end
				// number, which then takes the not-found branch above.
				try
				{
					dbZenberia.ExecuteModifyCommand(strCmd);
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+err.Message.ToString());
					return;
				}

				//重新查一次
				PrefixCheck(strPrefix);
			}			
		}

		/***************************************************************************
		 * Function Name:     addOneNumber()
		 * Description   :     重新拼一个单据编号
		 * Input         :     strPrefix,strNumber
		 * Output        :     返回新的单据编号
		 * ***************************************************************************/
		private string addOneNumber(string strPrefix,string strNumber)
		{
			long number=0;
			try
			{
				// A non-numeric counter yields "", and AddSave then reports the slip number as
				// empty. Leading zeros in the stored text are dropped by the conversion.
				number=Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}

			string theID=strPrefix;
			// Zeros fill the gap up to nine characters. When the prefix and digits already reach
			// nine or more, none are added and the result is returned as is.
			for (int j=0;j<9 -strPrefix.Length-number.ToString().Length;j++)
			{
				theID+="0"; 
			}
			theID=theID+number.ToString();

			return theID;
		}


		/***************************************************************************
		 * Function Name:     ExistNumber()
		 * Description   :     验证手工输入的编号是否已被使用，如果已经被使用过，如果是手工输入就提示重新输入，前缀选择的话就给出提示并选择此前缀内不冲突的单号
		 * Input         :     strPrefix
		 * Output        :     无返回值
		 * ***************************************************************************/
		private void ExistNumber(string strPrefix)
		{
			// Looks up the number currently in txtNumber among existing slips of business '8101'.
			string strCmd= "Select  单据编号 from 仓储库存_业务主表 where  业务编号='8101' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			DBZenberia dbZenberia=new DBZenberia();

			//已经存在此单号
			if(dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_业务主表")>0) 
			{
				// An empty prefix means the number was typed by hand, so it is cleared and the
				// user must enter another.
				if (strPrefix=="") //手工输入编号
				{
					txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return;
				}
				JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");

				// With a prefix, PrefixCheck advances the numbering table and replaces txtNumber
				// with the next free number.
				PrefixCheck(strPrefix);
			} 

		}
		#endregion



		#region web 窗体设计器生成的代码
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
			this.txtapplication.TextChanged += new System.EventHandler(this.txtapplication_TextChanged);
			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);

			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.createformal_main_topAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// A non-blank prefix goes through PrefixCheck, while a cleared prefix returns txtNumber to
		/// hand entry.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if (txtPrefix.Text.Trim()!="")
			{
				PrefixCheck(txtPrefix.Text.Trim());
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=System.Drawing.Color.White;
			}
		}

		private void txtapplication_TextChanged(object sender, System.EventArgs e)
		{
			if(txtapplication.Text!="")
			{
				// Only applications whose status is not 'CL' are accepted. The left join keeps the
				// row even when the department code has no name.
				string strCmd ="select  仓储库存_申请主表.部门编号,基础信息_部门编号.部门名称  from  仓储库存_申请主表 left outer  join 基础信息_部门编号  on (仓储库存_申请主表.部门编号=基础信息_部门编号.部门编号)  where  状态<>'CL' and  申请单号='" + txtapplication.Text.Trim().Replace("'","''")+"'";
				DBZenberia dbZenberia=new DBZenberia();

				// With no matching row, both the application box and the department box are
				// cleared.
				if (dbZenberia.ExecuteSelectCommand(strCmd,"仓储库存_申请主表")<1)
				{
					JSUtil.Alert(this,"此申请单号不存在或已改库存，请重新输入！");
					txtapplication.Text="";
					txtMake.Text="";
					return;
				}

				DataTable dtDepartment=(DataTable)dbZenberia.theDataSet.Tables["仓储库存_申请主表"];
				// An unmatched department gives DBNull here, which ToString turns into an empty
				// box.
				txtMake.Text=dtDepartment.Rows[0]["部门名称"].ToString();

				//下框架窗体重载
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createformal_main_downAdd.aspx?strNumber=" + Server.UrlEncode(txtapplication.Text) + "\"");

			}
		}

		/// <summary>
		/// HiddenCommon is registered again on every render with the posted value, so the field
		/// exists for the client script and the next postback.
		/// </summary>
		private void createformal_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			//隐藏域页面上需要此条语句来传值
				RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}
	}
}
