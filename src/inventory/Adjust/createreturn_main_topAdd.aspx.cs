/*
 * Drives the top frame of a return-entry form, where the user fills in prefix, number, date, a
 * customer, supplier or department code, two depots and an employee. Double-clicking a box posts
 * its kind label in HiddenCommon; Page_Load then opens a picker dialog and records the kind in
 * ViewState["KindCommon"]. On the next postback the value the dialog left in
 * Session["thingNumber"] or Session["Date"] is copied into the box, and the matching TextChanged
 * handler checks it against the database. Accepted codes are rewritten as "code.name", and only
 * the part before the first '.' is passed on, either into hidden fields of the frame_main_down
 * frame or into Session["strMatter"]. That session array is filled by AddSave when
 * Session["Event"] is "AddSave".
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
	public class createreturn_main_topAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Number generator shared by ControlInit, AddSave and txtPrefix_TextChanged, which set its
		/// UserNumber, Prefix and OddNumber and read back the numbers it forms.
		/// </summary>
		protected autoNumber autoNo=new autoNumber("TFOB");
		protected System.Web.UI.WebControls.TextBox txtEmployee;
		protected System.Web.UI.WebControls.Label LabelEmployee;
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label LabelGroup;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtInDepot;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (!this.IsPostBack)
			{			
				// The labels passed here are the same strings the HiddenCommon switch below
				// handles, so a new picker needs a matching case there.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtGroup.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('一组数据');");
				txtOutDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调出仓库');");
				txtInDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调入仓库');");
				txtEmployee.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('借用员');");
				ControlInit();	
			}	
			
			//判断ViewState["KindCommon"]所指的框读取的Session["thingNumber"]或Session["Date"]是否有值。如果有，则说明是从对话框中带回的值，不执行else代码。
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				// Reached when a dialog has returned a value. Each case copies the value in, calls
				// the box's TextChanged handler directly to validate and format it, then clears
				// both the ViewState kind and the session value so the value is applied only once.
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						txtPrefix_TextChanged(null,null);
						//这里要置成null,否则ViewState["KindCommon"]的值会变为空
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;		
						break;
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;		
						break;
					case "一组数据":
						txtGroup.Text=Session["thingNumber"].ToString();
						string strKind=txtGroup.Text;
						// Keeps only the text before the first '.', so "A01.xyz" becomes "A01"
						// before it is written to HiddenKindArg.
						strKind=strKind.IndexOf(".")==-1?strKind:strKind.Substring(0,strKind.IndexOf("."));
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;							
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+EscapeJs(strKind)+"'");						
						break;
					case "调出仓库":
						// The depot picker returns a string array; element 0 is taken as the depot
						// text.
						txtOutDepot.Text=((string[])Session["thingNumber"])[0];	
						txtOutDepot_TextChanged(null,null);
						//这里要置成null,否则ViewState["KindCommon"]的值会变为空
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;														
						break;	
					case "调入仓库":
						txtInDepot.Text=((string[])Session["thingNumber"])[0];	
						txtInDepot_TextChanged(null,null);
						//这里要置成null,否则ViewState["KindCommon"]的值会变为空
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;														
						break;	
					case "借用员":
						txtEmployee.Text=Session["thingNumber"].ToString();
						txtEmployee_TextChanged(null,null);
						//这里要置成null,否则ViewState["KindCommon"]的值会变为空
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;														
						break;						
				
				}			
			}
			else if((Request["HiddenCommon"]!=null))
			{
				//打开对话框
				switch(Request["HiddenCommon"])
				{
					// Each case records which box is waiting in ViewState["KindCommon"] and opens
					// the matching dialog, passing this page's name.
					case "前缀":
						this.ViewState["KindCommon"]="前缀";
						//显示前缀			
						Session["Group"]="TFOB";				
						// The prefix dialog is given the same "TFOB" group that autoNo was built
						// with.
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"createreturn_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"createreturn_main_topAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];	
						break;
					case "一组数据":
						//根据不同的情况来显示一组数据（客户编号，供应商编号，部门编号）
						if(RadioButtonList1.Items[0].Selected)
						{
							// The picker follows the selected kind: customer, supplier or
							// department.
							JSUtil.OpenDialog(this,"../other/client_choose_dialog.aspx",350,500,"createreturn_main_topAdd"); 
						}
						if(RadioButtonList1.Items[1].Selected)
						{
							JSUtil.OpenDialog(this,"../Purchase/provider_choose.aspx",320,540,"createreturn_main_topAdd");
						}		
						if(RadioButtonList1.Items[2].Selected)
						{
							JSUtil.OpenDialog(this,"../other/department_choose_dialog.aspx",280,420,"createreturn_main_topAdd");
						}							
						this.ViewState["KindCommon"]="一组数据";	
						break;
					case "调出仓库":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];	
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createreturn_main_topAdd");
						break;
					case "调入仓库":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];	
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createreturn_main_topAdd");
						break;	
					case "借用员":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];	
						JSUtil.OpenDialog(this,"../../ProductData/Item/miscsearch_work_choose_dialog.aspx",600,400,"createreturn_main_topAdd");
						break;							
				}

			}
			
			//清空HiddenCommon的值
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");		
			
			//保存单据
			if(Session["Event"] !=null)
			{
				// A successful AddSave submits the lower frame's form. A failed one changes the
				// event to "AddSaveMiss" and submits the top frame's form instead.
				switch(Session["Event"].ToString())
				{
					case "AddSave":			
						//保存单据
						if(this.AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createreturn_main_downAdd");						
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createreturn_top");
							break;
						}
						break;
				}

			}

		}

		#region 自定义函数
		/// <summary>
		/// Sets first-load defaults. The employee box starts hidden and is shown only when the
		/// department kind is chosen. When autoNo yields a prefix, the number is formed from it and
		/// is locked read-only in silver.
		/// </summary>
		private void ControlInit()
		{
			//设置日期
			txtDate.Text=System.DateTime.Now.ToShortDateString();				
			//设置状态
			txtState.Text="OP.未改库存";
			LabelEmployee.Visible=false;
			txtEmployee.Visible=false;
			// Session["uid"] is known to be set here, because Page_Load redirects before this
			// point when it is missing.
			autoNo.UserNumber=Session["uid"].ToString();	
			txtNumber.Text=autoNo.FirstNumber();
			txtPrefix.Text=autoNo.Prefix;
			if(txtPrefix.Text.Trim()!="")
			{
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=System.Drawing.Color.Silver;								
			}
		}

		/// <summary>
		/// Returns 0 and stores the header values when every check passes, and -1 on the first
		/// failed check. Most failures show an alert. When the number is taken but a usable prefix
		/// is given, the number is replaced by autoNo.OddNumber instead of failing.
		/// </summary>
		private int AddSave()
		{
			if(txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this,"入库单号不能为空，请填写！");
				return -1;
			}
			autoNo.OddNumber=txtNumber.Text;				
			if(autoNo.ExistNumber())
			{
				if(txtPrefix.Text.Trim()=="")
				{
					txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");					
					return -1;
				}
				else
				{
					autoNo.Prefix=txtPrefix.Text.Trim();
					// A true result means the prefix is rejected, matching the handling in
					// txtPrefix_TextChanged.
					if(autoNo.PrefixCheck())
					{
						//如果单据编号与前缀都被使用的话，这里就要求输入新的前缀。
						return -1;
					}
					else
					{
						//如果单据编号已被使用，前缀可以使用，就合成为一个新的单据编号，并提示
						txtNumber.Text=autoNo.OddNumber;
						JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");					
					}
				}
			}			

			if(txtNumber.Text=="")
			{				
				return -1;			
			}

			// A ten-character number is rejected; nine characters is the upper limit.
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this,"入库单号长度不能大于9！");					
				return -1;
			}
			
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1;
			}
			try
			{
				// Used only as a parse check; a value Convert.ToDateTime cannot read throws and
				// fails the save.
				System.Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}

			// Revalidates the group code first. An unknown code is cleared there, so the empty
			// check below also catches codes that are not in the database.
			txtGroup_TextChanged(null,null);				
			if(txtGroup.Text=="")
			{
				// Takes the first four characters of the kind label, e.g. "客户编号：" gives "客户编号".
				JSUtil.Alert(this,LabelGroup.Text.Substring(0,4)+"不能为空！");
				return -1;
			}
			
			if(txtOutDepot.Text=="")
			{
				JSUtil.Alert(this,"归还仓库不能空！");
				return -1;
			}
			
			
			
			// Layout: 0 prefix, 1 number, 2 date, 3 kind letter C/V/D, 4 group code, 5 out depot,
			// 6 in depot, 7 employee. Codes 4 to 7 are cut at their first '.'.
			string[] strAdd=new string[8];
			strAdd[0]=txtPrefix.Text;
			strAdd[1]=txtNumber.Text;
			strAdd[2]=txtDate.Text;
			if(RadioButtonList1.Items[0].Selected)
			{
				strAdd[3]="C";			
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				strAdd[3]="V";							
			}
			if(RadioButtonList1.Items[2].Selected)
			{
				strAdd[3]="D";							
			}
			string strBack=txtGroup.Text;
			strBack=strBack.IndexOf(".")==-1?strBack:strBack.Substring(0,strBack.IndexOf("."));
			strAdd[4]=strBack;
			strBack =txtOutDepot.Text;
			strBack=strBack.IndexOf(".")==-1?strBack:strBack.Substring(0,strBack.IndexOf("."));
			strAdd[5]=strBack;
			strBack =txtInDepot.Text;
			strBack=strBack.IndexOf(".")==-1?strBack:strBack.Substring(0,strBack.IndexOf("."));
			strAdd[6]=strBack;
			strBack =txtEmployee.Text;
			strBack=strBack.IndexOf(".")==-1?strBack:strBack.Substring(0,strBack.IndexOf("."));
			strAdd[7]=strBack;
		
			Session["strMatter"]=strAdd;

			return 0;
		}

		/// <summary>
		/// Makes text fit inside a single-quoted JavaScript string literal; null becomes "".
		/// Backslashes are doubled first so the escapes added afterwards are not doubled again.
		/// '&lt;' and '&gt;' become \x3C and \x3E so the text cannot close the script block.
		/// </summary>
		private static string EscapeJs(string s)
		{
			if(s==null)
			{
				return "";
			}
			return s.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3C").Replace(">","\\x3E");
		}

		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.PreRender += new System.EventHandler(this.createreturn_main_topAdd_PreRender);

		}
		#endregion

	
		/// <summary>
		/// A rejected prefix is cleared and the number is unlocked. An accepted prefix locks the
		/// number and fills it from autoNo.OddNumber. An empty prefix clears the number and leaves
		/// it editable.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim()!="")
			{
				autoNo.Prefix=txtPrefix.Text.Trim();
				if(autoNo.PrefixCheck())
				{
					//如果前缀不存在，就清空前缀文本框，提示。
					txtPrefix.Text="";	
					txtNumber.ReadOnly=false;	
					txtNumber.BackColor=System.Drawing.Color.White;
					JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				}
				else
				{
					//如果前缀存在，单据编号自动合成
					txtNumber.ReadOnly=true;	
					txtNumber.BackColor=System.Drawing.Color.Silver;
					txtNumber.Text=autoNo.OddNumber;
				}
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly=false;			
				txtNumber.BackColor=System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// Switches the group label between customer, supplier and department, and shows the
		/// employee box only for department. It sends the kind letter to the lower frame's
		/// HiddenKind and resubmits that frame. It also clears the group and employee boxes,
		/// because their codes belonged to the previous kind.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string strKind="";
			if(RadioButtonList1.Items[0].Selected)
			{
				//客户端
				LabelGroup.Text="客户编号：";				
				LabelEmployee.Visible=false;
				txtEmployee.Visible=false;
				strKind="C";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				//供应商
				LabelGroup.Text="厂商编号：";				
				LabelEmployee.Visible=false;
				txtEmployee.Visible=false;
				strKind="V";
			}
			if(RadioButtonList1.Items[2].Selected)
			{
				//部门
				LabelGroup.Text="部门编号：";						
				LabelEmployee.Visible=true;
				txtEmployee.Visible=true;
				strKind="D";
			}
			//清空HiddenKindArg中隐藏控件的值，防止日期种类保留上次的值。
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value=''");							
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenKind.value='"+strKind+"';parent.frames[\"frame_main_down\"].createreturn_main_downAdd.submit()");
			txtGroup.Text="";
			txtEmployee.Text="";

		}

		/// <summary>
		/// Looks up the code part in the customer, supplier or department table, depending on the
		/// selected kind. An unknown code is cleared with an alert. A known code without a '.'
		/// becomes "code.name", e.g. "A01" becomes "A01.&lt;name&gt;". The code part is written to
		/// HiddenKindArg even when the lookup fails.
		/// </summary>
		private void txtGroup_TextChanged(object sender, System.EventArgs e)
		{
			if(txtGroup.Text=="")
			{
				return;
			}	
			string strSql;
			string strGroup=txtGroup.Text;
			strGroup=strGroup.IndexOf(".")==-1?strGroup:strGroup.Substring(0,strGroup.IndexOf("."));
			DBZenberia helper=new DBZenberia();		

			if(RadioButtonList1.Items[0].Selected)
			{
				//客户端
				strSql="select  top 1  客户名称  from 基础信息_客户档案 where   客户编号='"+strGroup.Replace("'","''")+"'";
				if(helper.ExecuteSelectCommand(strSql,"基础信息_客户档案")<1)
				{
					JSUtil.Alert(this,"你输入的客户编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				else
				{
					if(txtGroup.Text.IndexOf(".")==-1)
					{			
						txtGroup.Text=strGroup+"."+helper.theDataSet.Tables["基础信息_客户档案"].Rows[0][0].ToString();
					}
				}
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				//供应商
				strSql="select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='"+strGroup.Replace("'","''")+"'";
				if(helper.ExecuteSelectCommand(strSql,"基础信息_供应商档案")<1)
				{
					JSUtil.Alert(this,"你输入的供应商编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				else
				{
					if(txtGroup.Text.IndexOf(".")==-1)
					{			
						txtGroup.Text=strGroup+"."+helper.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString();
					}
				}
			}	
			if(RadioButtonList1.Items[2].Selected)
			{
				//部门
				strSql="select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='"+strGroup.Replace("'","''")+"'";
				if(helper.ExecuteSelectCommand(strSql,"基础信息_部门编号")<1)
				{
					JSUtil.Alert(this,"你输入的部门编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				else
				{
					if(txtGroup.Text.IndexOf(".")==-1)
					{			
						txtGroup.Text=strGroup+"."+helper.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString();
					}
				}
			}	
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+EscapeJs(strGroup)+"'");			

		}

		/// <summary>
		/// Accepts the out depot only if its code exists and its 负责人 is the employee linked to the
		/// current user account, and only if it differs from the in depot's code part. On rejection
		/// the box and the lower frame's HiddenDepot are cleared. On success the box shows
		/// "code.name" and HiddenDepot gets the code.
		/// </summary>
		private void txtOutDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=txtInDepot.Text;
			string strSql;
			string strOutDepot=txtOutDepot.Text;
			if(txtOutDepot.Text !="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf("."));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf("."));
				strSql="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strOutDepot.Replace("'","''")+ "' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";

				DBZenberia helper=new DBZenberia();
				if(helper.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					txtOutDepot.Text="";
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					JSUtil.Alert(this,"借出仓库编号不存或你无权使用！");
					return;
				}
				if(strInDepot==strOutDepot)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					txtOutDepot.Text="";
					JSUtil.Alert(this,"借出仓库编号不能与借用仓库相同！");
					return;					
				}
				txtOutDepot.Text=strOutDepot+"."+helper.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value='"+EscapeJs(strOutDepot)+"'");	
			}

		}

		/// <summary>
		/// Applies the same ownership and not-equal checks as the out depot, but leaves HiddenDepot
		/// untouched.
		/// </summary>
		private void txtInDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=txtInDepot.Text;
			string strSql;
			string strOutDepot=txtOutDepot.Text;
			if(txtInDepot.Text !="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf("."));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf("."));

				strSql="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strInDepot.Replace("'","''")+ "' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";

				DBZenberia helper=new DBZenberia();
				if(helper.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"借用仓库编号不存或你无权使用！");
					return;
				}
				if(strInDepot==strOutDepot)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"借出仓库编号不能与借用仓库相同！");
					return;					
				}
				txtInDepot.Text=strInDepot+"."+helper.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
			}
		}

		/// <summary>
		/// Replaces a known employee code with "code.name"; an unknown code is cleared with an
		/// alert.
		/// </summary>
		private void txtEmployee_TextChanged(object sender, System.EventArgs e)
		{
			if(txtEmployee.Text=="")
			{
				return;
			}			
			string strEmployeeID=txtEmployee.Text;
			strEmployeeID=strEmployeeID.IndexOf(".")==-1?strEmployeeID:strEmployeeID.Substring(0,strEmployeeID.IndexOf("."));
			string strSql="select  员工姓名  from  基础信息_员工编号 where  员工编号='"+strEmployeeID.Replace("'","''")+"'";
			DBZenberia helper=new DBZenberia();
			if(helper.ExecuteSelectCommand(strSql,"基础信息_员工编号")<1)
			{
				txtEmployee.Text="";
				JSUtil.Alert(this,"员工编号不存在！");
				return;
			}
		
			txtEmployee.Text=strEmployeeID+"."+helper.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"].ToString();
		}

		private void createreturn_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Renders HiddenCommon with the value just posted. The script added in Page_Load then
			// empties it on the client, so a later post does not carry the old kind label.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);  
		}

	}
}
