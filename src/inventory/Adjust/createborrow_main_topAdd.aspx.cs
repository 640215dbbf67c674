/*
 * Drives the header form for creating a borrowing document and hands its values to sibling frames.
 * Double-clicking a field runs a client script that posts back a kind name in HiddenCommon.
 * Page_Load stores that kind in ViewState and opens a picker dialog; on a later postback it copies
 * the value the dialog left in Session into the matching text box and revalidates it. The lookup
 * handlers check codes against the database, rewrite them as code.name and push bare codes into
 * the frame_main_down frame. When Session["Event"] is "AddSave", AddSave validates the form and
 * leaves the values in Session["strMatter"].
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	///	createborrow_main_topAdd 的摘要说明。
	///	内容：   入库单－增加界面的控制
	/// </summary>
	public class createborrow_main_topAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Created with the same group string the prefix dialog receives through Session["Group"];
		/// each request builds a new instance, so values set on it last only for that request.
		/// </summary>
		protected autoNumber autoNo = new autoNumber("TFOA");//得到自动编号

		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Label LabelGroup;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtReturnDate;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Requests without a session user are sent to the login page, and Response.End
				// stops the rest of the request.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");			
				Response.End();			
			}

			if(!this.Page.IsPostBack)
			{
				// Each double-click script passes the kind name that the switches below use as
				// case labels, so these strings must match them exactly.
				this.txtPrefix.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('前缀');");
				this.txtDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('初期日期');");	
				this.txtGroup.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('一组数据');");	
				this.txtOutDepot.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('调出仓库');");	
				this.txtInDepot.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('调入仓库');");	
				this.txtReturnDate.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('预归还日');");
				this.txtEmployee.Attributes.Add("ondblclick", "return  TextBoxCommon_onDblClick('借用员');");
				ControlInit();
			}

			// Kinds ending with 日期, and 预归还日, wait on Session["Date"]; the other kinds wait on
			// Session["thingNumber"]. This branch runs on the postback after a dialog has filled
			// that value. Each case clears both the ViewState kind and the session slot, so the
			// value is applied once.
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") || ViewState["KindCommon"].ToString()=="预归还日" ? "Date" : "thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "前缀":
						this.txtPrefix.Text=Session["thingNumber"].ToString();
						txtPrefix_TextChanged(null, null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "预归还日":
						this.txtReturnDate.Text=Session["Date"].ToString();			
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;

					case "初期日期":
						this.txtDate.Text=Session["Date"].ToString();						
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "一组数据":
						this.txtGroup.Text=Session["thingNumber"].ToString();							
						string strGroup=this.txtGroup.Text;
						// Only the part before the first dot goes to the lower frame; for
						// "C01.Name" that is "C01".
						strGroup=strGroup.IndexOf(".")==-1?strGroup:strGroup.Substring(0,strGroup.IndexOf(".",0));						
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+JsStringEncode(strGroup)+"'");
						break;
					case "调出仓库":	
						// The depot dialog leaves a string array, and its first element is taken
						// as the depot text.
						this.txtOutDepot.Text=((string[])Session["thingNumber"])[0];					
						// The change handler is called directly, so a picked depot gets the same
						// permission and same-depot checks as typed input.
						txtOutDepot_TextChanged(null, null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;					
					case "调入仓库":	
						this.txtInDepot.Text=((string[])Session["thingNumber"])[0];					
						txtInDepot_TextChanged(null, null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;	
					case "借用员":					
						this.txtEmployee.Text=Session["thingNumber"].ToString();					
						txtEmployee_TextChanged(null, null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;		
						
				}
			}
			else if (Request["HiddenCommon"]!=null)
			{
				// First half of the round trip: it remembers which field asked and opens that
				// field's dialog; the branch above reads the result back.
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						this.ViewState["KindCommon"]="前缀";
						Session["Group"]="TFOA";
						JSUtil.OpenDialog(this, "../other/begin_prefix_choose_dialog.aspx", 250, 500, "createborrow_main_topAdd");		
						break;
					case "预归还日":
					case "初期日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "createborrow_main_topAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "一组数据":					
						// The picker follows the radio choice: index 0 opens the customer dialog,
						// 1 the provider dialog and 2 the department dialog.
						if(this.RadioButtonList1.Items[0].Selected)
						{					
							JSUtil.OpenDialog(this, "../other/client_choose_dialog.aspx", 350, 500, "createborrow_main_topAdd");						
						}
						if(this.RadioButtonList1.Items[1].Selected)
						{
							JSUtil.OpenDialog(this, "../Purchase/provider_choose.aspx", 320, 540, "createborrow_main_topAdd");
						}
						if(this.RadioButtonList1.Items[2].Selected)
						{
							JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "createborrow_main_topAdd");
						}
						this.ViewState["KindCommon"]="一组数据";
						break;
					case "调出仓库":
					case "调入仓库":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "createborrow_main_topAdd");		
						break;
					case "借用员":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this, "../../ProductData/Item/miscsearch_work_choose_dialog.aspx", 600, 400, "createborrow_main_topAdd");		
						break;
						

				}								
			}
			// Clears the hidden field on the client so a later postback does not reopen the same
			// dialog.
			JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave"://入库单增加中的数据保存
						// AddSave returns 0 on success, and the lower frame's form is then
						// submitted. On failure the event becomes AddSaveMiss and the top frame's
						// form is submitted instead.
						if(this.AddSave()==0)
						{							
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].createborrow_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].createborrow_top");
						}
						break;					
				}
			}	
		}

		#region 函数部分
		/// <summary>
		/// 使控件初始化
		/// </summary>
		private void ControlInit()
		{			
			// Sets the defaults for a new document: today's date and the initial state text. The
			// employee fields stay hidden until the department kind is chosen.
			this.txtDate.Text=System.DateTime.Now.ToShortDateString();//入库日期
			this.txtState.Text="OP.未改库存";//单据状态			
			this.LabelEmployee.Visible=false;
			this.txtEmployee.Visible=false;

			//得到单据编号
			autoNo.UserNumber=Session["uid"].ToString();//必须写在前面
			this.txtNumber.Text=autoNo.FirstNumber();
			this.txtPrefix.Text=autoNo.Prefix;
			// With a prefix, the number comes from autoNo, so the box is locked and greyed;
			// without one, the user types it.
			if(this.txtPrefix.Text.Trim()!="")
			{
				this.txtNumber.ReadOnly=true;
				this.txtNumber.BackColor=System.Drawing.Color.Silver;			
			}
		}

		/// <summary>
		/// 在数据库中增加相应数据
		/// </summary>
		private int AddSave()
		{			
			//进行单据编号和相应数据的保存---------------------------
			//单据编号
			if(this.txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this, "入库单号不能为空，请填写！");
				return -1;
			}
			else
			{				
				// If the typed number is already taken and there is no prefix, the box is cleared
				// and the check below returns -1. With a prefix, a true PrefixCheck stops the
				// save; otherwise autoNo's OddNumber replaces the number and the save goes on.
				autoNo.OddNumber=this.txtNumber.Text;				
				if(autoNo.ExistNumber())//已存在
				{					
					if(this.txtPrefix.Text.Trim()=="")
					{
						this.txtNumber.Text="";
						JSUtil.Alert(this, "单据编号已被使用，请重新输入新编号！");						
					}
					else
					{
						autoNo.Prefix=this.txtPrefix.Text.Trim();
						if(autoNo.PrefixCheck())
						{
							return -1;
						}
						else
						{
							this.txtNumber.Text=autoNo.OddNumber;
							JSUtil.Alert(this, "此单号已被占用，现改为另一单号！");
						}
					}
				}
				if(this.txtNumber.Text=="")
				{
					return -1;
				}				
			}
			//进入方式为编号长度不能大于9
			if(this.txtNumber.Text.Length>9)
			{
				// Numbers longer than 9 characters are refused, so "TFOA12345" (9 characters)
				// passes and a tenth character fails.
				JSUtil.Alert(this, "入库单号长度不能大于9！");
				return -1;
			}
			//入库日期
			if(this.txtDate.Text=="")
			{
				JSUtil.Alert(this, "入库日期不能为空，请填写！");
				return -1;
			}
			try
			{
				// The conversion only tests that the text parses; the value itself is kept as
				// text.
				System.Convert.ToDateTime(this.txtDate.Text);
			}			
			catch
			{
				JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			//验证预借日期

			if(this.txtReturnDate.Text!="")
			{
				// The return date is optional, but when given it must parse like the document
				// date.
				try
				{
					System.Convert.ToDateTime(this.txtReturnDate.Text);
				}
				
				catch
				{
					JSUtil.Alert(this, "预借日期类型出错！");
					return -1;
				}
			}		

		
			// Re-runs the lookup so that a code which no longer resolves is cleared before the
			// emptiness test.
			this.txtGroup_TextChanged(null, null);			
			if(this.txtGroup.Text=="")
			{				
				// The first four characters of the label name the field; for example, "客户编号："
				// becomes "客户编号".
				JSUtil.Alert(this, this.LabelGroup.Text.Substring(0,4)+"不能为空！");
				return -1;
			}					
			
			// Only the lending depot is required; txtInDepot may stay empty.
			if(this.txtOutDepot.Text=="")
			{
				JSUtil.Alert(this, "借用仓库不能空！");
				return -1;
			}		

			//构造传递到sql语句中的参数数组				
			string[] strMatter=new string[9];				
			strMatter[0]=this.txtPrefix.Text;
			strMatter[1]=this.txtNumber.Text;
			strMatter[2]=this.txtDate.Text;
			//进入类别
			if(this.RadioButtonList1.Items[0].Selected)
			{
				// Items 0, 1 and 2 of the radio list map to C, V and D; with none selected,
				// position 3 stays null.
				strMatter[3]="C";
			}
			if(this.RadioButtonList1.Items[1].Selected)
			{
				strMatter[3]="V";
			}
			if(this.RadioButtonList1.Items[2].Selected)
			{
				strMatter[3]="D";
			}
			//起始编号
			string strTemp=this.txtGroup.Text;					
			// Codes are stored without the ".name" suffix that the lookup handlers add, so
			// "W01.Main" becomes "W01".
			strTemp=strTemp.IndexOf(".")==-1?strTemp:strTemp.Substring(0,strTemp.IndexOf(".",0));				
			strMatter[4]=strTemp;			
			//指出仓库编号
			strTemp=this.txtOutDepot.Text;
			strTemp=strTemp.IndexOf(".")==-1?strTemp:strTemp.Substring(0,strTemp.IndexOf(".",0));					
			strMatter[5]=strTemp;	
			//指入仓库编号
			strTemp=this.txtInDepot.Text;
			strTemp=strTemp.IndexOf(".")==-1?strTemp:strTemp.Substring(0,strTemp.IndexOf(".",0));			
			strMatter[6]=strTemp;	
			//借用员
			strTemp=this.txtEmployee.Text;			
			strTemp=strTemp.IndexOf(".")==-1?strTemp:strTemp.Substring(0,strTemp.IndexOf(".",0));
			strMatter[7]=strTemp;	
			//回执日期
			strMatter[8]=this.txtReturnDate.Text;
			
			// The collected values are left in Session["strMatter"]; the method itself returns
			// only the status, 0 or -1.
			Session["strMatter"]=strMatter;
			return 0;
		}
		#endregion

        private void txtPrefix_TextChanged(object sender, System.EventArgs e)
        {
		    // A non-empty prefix goes through PrefixCheck. When it returns true, the prefix is
		    // cleared and the number box is unlocked for typing; otherwise the number comes from
		    // autoNo and is locked. An empty prefix also clears and unlocks the number.
		    if(txtPrefix.Text.Trim()!="")
		    {
				    autoNo.Prefix=this.txtPrefix.Text.Trim();
				    if(autoNo.PrefixCheck())
				    {
					    this.txtPrefix.Text="";		
					    this.txtNumber.ReadOnly=false;
					    this.txtNumber.BackColor=System.Drawing.Color.White;					
					    JSUtil.Alert(this, "此前缀不存在或者被禁用，请重新输入！");					    
				    }		
				    else
				    {
					    this.txtNumber.ReadOnly=true;
					    this.txtNumber.BackColor=System.Drawing.Color.Silver;
					    this.txtNumber.Text=autoNo.OddNumber;
				    }
		    }
		    else
		    {
				    this.txtNumber.Text="";		
				    this.txtNumber.ReadOnly=false;
				    this.txtNumber.BackColor=System.Drawing.Color.White;
		    }
        }

		private void createborrow_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the value posted in this request, so the field exists
			// on every render.
			this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}

		/// <summary>
		/// Switching kind changes the label and, only for departments, shows the employee fields.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			string strKind="";//用于标志类别			
			if(this.RadioButtonList1.Items[0].Selected)
			{
				this.LabelGroup.Text="客户编号：";
				this.LabelEmployee.Visible=false;
				this.txtEmployee.Visible=false;
				strKind="C";
			}
			if(this.RadioButtonList1.Items[1].Selected)
			{
				this.LabelGroup.Text="厂商编号：";
				this.LabelEmployee.Visible=false;
				this.txtEmployee.Visible=false;
				strKind="V";
			}					
			if(this.RadioButtonList1.Items[2].Selected)
			{
				this.LabelGroup.Text="部门编号：";
				this.LabelEmployee.Visible=true;
				this.txtEmployee.Visible=true;
				strKind="D";
			}		
			
			// Clears the old code in the lower frame, then sets its kind and submits its form so
			// the lower frame reloads for the new kind. The group and employee boxes are emptied
			// because their old values belong to the previous kind.
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value=''");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKind.value='"+strKind
				+"';parent.frames[\"frame_main_down\"].createborrow_main_downAdd.submit()");	
				
			this.txtGroup.Text="";
			this.txtEmployee.Text="";			
		}

		private void txtGroup_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtGroup.Text!="")
			{
				string strSql="";
				string txtGroup=this.txtGroup.Text;		
		
				// Entries may already carry a ".name" suffix from an earlier lookup, so the code
				// before the first dot is used for the query.
				txtGroup=txtGroup.IndexOf(".")==-1?txtGroup:txtGroup.Substring(0,txtGroup.IndexOf(".",0));				

				//验证客户编号
				DBZenberia dbhTemp=new DBZenberia();
				if(this.RadioButtonList1.Items[0].Selected)
				{ 
					// Quotes are doubled so the code stays one SQL literal; the same is done in
					// every lookup below.
					strSql="select  top 1  客户名称  from 基础信息_客户档案 where   客户编号='"+txtGroup.Replace("'", "''")+"'";
					if(dbhTemp.ExecuteSelectCommand(strSql,"基础信息_客户档案")<1)
					{
						JSUtil.Alert(this, "你输入的客户编号不存在，请重新输入！");
						this.txtGroup.Text="";
						
					}		
					else				
					{
						// The name is appended only when the text had no dot, so a value already
						// in code.name form is left as entered.
						if(this.txtGroup.Text.IndexOf(".")==-1)
						{
							this.txtGroup.Text=txtGroup+"."+dbhTemp.theDataSet.Tables["基础信息_客户档案"].Rows[0][0].ToString();						
						}
					}
				}
				//验证供应商编号
				if(this.RadioButtonList1.Items[1].Selected)
				{ 
					strSql="select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='"+txtGroup.Replace("'", "''")+"'";
					if(dbhTemp.ExecuteSelectCommand(strSql,"基础信息_供应商档案")<1)
					{
						JSUtil.Alert(this, "你输入的供应商编号不存在，请重新输入！");
						this.txtGroup.Text="";
					}		
					else
					{
						if(this.txtGroup.Text.IndexOf(".")==-1)
						{
							this.txtGroup.Text=txtGroup+"."+dbhTemp.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();						
						}
					}
				}
				//验证部门编号
				if(this.RadioButtonList1.Items[2].Selected)
				{ 
					strSql="select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='"+txtGroup.Replace("'", "''")+"'";
					if(dbhTemp.ExecuteSelectCommand(strSql,"基础信息_部门编号")<1)
					{
						JSUtil.Alert(this, "你输入的部门编号不存在，请重新输入！");
						this.txtGroup.Text="";
					}		
					else
					{
						if(this.txtGroup.Text.IndexOf(".")==-1)
						{
							this.txtGroup.Text=txtGroup+"."+dbhTemp.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString();						
						}
					}
				}					

				// The bare code is written into the lower frame's HiddenKindArg, escaped by
				// JsStringEncode for the single-quoted script string.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+JsStringEncode(txtGroup)+"'");				
			}
		}

		private void txtOutDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=this.txtInDepot.Text;			
			string strOutDepot=this.txtOutDepot.Text;
			if(this.txtOutDepot.Text!="")
			{
				// Both depots are reduced to bare codes, so the equality test compares codes
				// rather than display text.
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf(".",0));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf(".",0));
				
				//关于用户的判断
				string strSql="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strOutDepot.Replace("'", "''")
					+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")
					+"')";				
				// The query returns a row only when the depot's 负责人 is the employee tied to the
				// session's user account, so a depot the user does not manage fails like an
				// unknown one.
				DBZenberia dbhTemp=new DBZenberia();
				if(dbhTemp.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					this.txtOutDepot.Text="";
					// On failure the lower frame's HiddenDepot is cleared too, so it does not keep
					// a depot the top form rejected.
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					JSUtil.Alert(this, "借出仓库编号不存或你无权使用！");
					return;
				}
				else				
				{					
					if(strInDepot==strOutDepot)
					{			
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
						this.txtOutDepot.Text="";
						JSUtil.Alert(this, "借出仓库编号不能与借用仓库相同！");
						return;			
					}
					this.txtOutDepot.Text=strOutDepot+"."+dbhTemp.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();	
					// Only the lending depot is passed to HiddenDepot; the in-depot handler does
					// not touch it.
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value='"+JsStringEncode(strOutDepot)+"'");	
				}		

			}
		}

		/// <summary>
		/// Applies the same lookup and same-depot rule as the out-depot handler, but to txtInDepot.
		/// </summary>
		private void txtInDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=this.txtInDepot.Text;			
			string strOutDepot=this.txtOutDepot.Text;

			if(this.txtInDepot.Text!="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf(".",0));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf(".",0));
				
				//关于用户的判断
				string strSql="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strInDepot.Replace("'", "''") 
					+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")
					+"')";				

				DBZenberia dbhTemp=new DBZenberia();
				if(dbhTemp.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					this.txtInDepot.Text="";
					JSUtil.Alert(this, "借用仓库编号不存或你无权使用！");
					return;
				}
				else				
				{					
					if(strInDepot==strOutDepot)
					{
						this.txtInDepot.Text="";
						JSUtil.Alert(this, "借出仓库编号不能与借用仓库相同！");
						return;			
					}
					this.txtInDepot.Text=strInDepot+"."+dbhTemp.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();	
				}			
				
			}
		}

		private void txtEmployee_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtEmployee.Text!="")
			{
				string strEmployee=this.txtEmployee.Text;					
				strEmployee=strEmployee.IndexOf(".")==-1?strEmployee:strEmployee.Substring(0,strEmployee.IndexOf(".",0));
					
				string strSql="select  员工姓名  from  基础信息_员工编号 where  员工编号='"+strEmployee.Replace("'", "''")+"'";
				DBZenberia dbhTemp=new DBZenberia();
				// An unknown code clears the box; a known one is rewritten as the bare code, a dot
				// and 员工姓名.
				if(dbhTemp.ExecuteSelectCommand(strSql,"基础信息_员工编号")<1)
				{
					this.txtEmployee.Text="";
					JSUtil.Alert(this, "员工编号不存在！");
					return;
				}
				else				
				{					
					this.txtEmployee.Text=strEmployee+"."+dbhTemp.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString();					
				}			
				
			}
		}

		private static string JsStringEncode(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
			foreach (char c in s)
			{
				if (c=='\\' || c=='\'' || c=='"' || c=='<' || c=='>' || c=='&' || c<' ' || c=='\u2028' || c=='\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent wires the handlers before base.OnInit runs, so they are in place for
		/// this request's Load, change and PreRender events.
		/// </summary>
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
			this.txtInDepot.TextChanged += new System.EventHandler(this.txtInDepot_TextChanged);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.txtGroup.TextChanged += new System.EventHandler(this.txtGroup_TextChanged);
			this.txtOutDepot.TextChanged += new System.EventHandler(this.txtOutDepot_TextChanged);
			this.txtEmployee.TextChanged += new System.EventHandler(this.txtEmployee_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.createborrow_main_topAdd_PreRender);

		}
		#endregion
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		protected System.Web.UI.WebControls.TextBox txtInDepot;
		protected System.Web.UI.WebControls.TextBox txtEmployee;
		protected System.Web.UI.WebControls.Label LabelEmployee;
	}
}
