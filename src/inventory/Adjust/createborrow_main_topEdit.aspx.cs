/*
 * Edits the header of a borrow document (business code 'TFO') shown in the top frame of a
 * frameset. The document is loaded by the strNumber query value, and each lookup field is checked
 * against the database. Double-clicking a lookup box posts back with HiddenCommon naming the
 * field. Page_Load then opens a chooser dialog and records the field kind in
 * ViewState["KindCommon"]; on a later postback it copies the chooser's result from Session["Date"]
 * or Session["thingNumber"] into that box. Lookup boxes hold "code.name" text, which every reader
 * cuts at the first dot. When Session["Event"] is "EditSave", EditSave validates the form and puts
 * the header in Session["strMatter"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DataTransformService;
 
namespace brametra.inventory.Adjust
{
	public class createborrow_main_topEdit : System.Web.UI.Page
	{
		
		protected System.Web.UI.WebControls.TextBox txtEmployee;
		
		protected System.Web.UI.WebControls.Label LabelEmployee;
		
		protected System.Web.UI.WebControls.TextBox txtReturnDate;
		
		protected System.Web.UI.WebControls.Label Label9;
		
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		
		protected System.Web.UI.WebControls.Label Label8;
		
		protected System.Web.UI.WebControls.Label Label7;
		
		protected System.Web.UI.WebControls.TextBox txtGroup;
		
		protected System.Web.UI.WebControls.Label LabelGroup;
		
		/// <summary>
		/// Items 0, 1 and 2 stand for the group kinds C, V and D in every method here; the unit
		/// label, the chooser dialog, the lookup table and the stored kind all follow the selected
		/// item.
		/// </summary>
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
			// A request without a non-empty uid in Session is sent to the login page; Response.End
			// stops the rest of Page_Load from running for it.
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!this.Page.IsPostBack)
			{
				// Each lookup box calls the client-side TextBoxCommon_onDblClick with its field
				// kind string; the same strings are the cases matched below against HiddenCommon
				// and ViewState["KindCommon"].
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtGroup.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('一组数据');");
				txtOutDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调出仓库');");
				txtInDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调入仓库');");
				txtReturnDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('预归还日');");
				txtEmployee.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('借用员');");
	
				// A non-empty strNumber loads that document into the form; without one the boxes
				// keep their markup defaults.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					Control_Init(Request.QueryString["strNumber"]);
				}
			}

			// A chooser opened on an earlier request has returned when ViewState names its field
			// and the matching session slot is filled. Kinds ending in 日期, plus 预归还日, read
			// Session["Date"]; all others read Session["thingNumber"]. Each case clears both the
			// ViewState entry and the session slot, so the value is applied once.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") || ViewState["KindCommon"].ToString()=="预归还日" ? "Date" : "thingNumber"]!=null)
			{
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "预归还日"	:
						txtReturnDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"] =null;
						break;
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"] =null;
						break;

					case "一组数据":
						// The lower frame receives only the code before any dot in HiddenKindArg,
						// e.g. "C01.North" sends "C01".
						txtGroup.Text=Session["thingNumber"].ToString();	
						string strTemp=txtGroup.Text;
						strTemp=(strTemp.IndexOf(".")==-1)?strTemp:strTemp.Substring(0, strTemp.IndexOf(".")) ;
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+JsStringEncode(strTemp)+"'");
						break;
			
					case "调出仓库":
						// The depot chooser leaves a string array, of which only element 0 is
						// used. The TextChanged handler is called directly, so the owner and
						// same-depot checks run and the depot name is appended.
						txtOutDepot.Text=((string[])Session["thingNumber"])[0];
						txtOutDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;

					case "调入仓库":
						txtInDepot.Text=((string[])Session["thingNumber"])[0];
						txtInDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;

					case "借用员":
						// The employee lookup leaves the box as code.name, or empty when the code
						// is unknown.
						txtEmployee.Text =Session["thingNumber"].ToString();
						txtEmployee_TextChanged(null, null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch (Request["HiddenCommon"])
				{
					case "预归还日":
					case "初期日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "createborrow_main_topEdit");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;

					case "一组数据":
						// The dialog depends on the selected group kind, but the result always
						// comes back under the single kind 一组数据, whichever dialog was opened.
						if(RadioButtonList1.Items[0].Selected)
						{
							JSUtil.OpenDialog(this, "../other/client_choose_dialog.aspx", 350, 500, "createborrow_main_topEdit");
						}
						if(RadioButtonList1.Items[1].Selected)
						{
							JSUtil.OpenDialog(this, "../Purchase/provider_choose.aspx", 320, 540, "createborrow_main_topEdit");
						}
						if(RadioButtonList1.Items[2].Selected)
						{
							JSUtil.OpenDialog(this, "../other/department_choose_dialog.aspx", 280, 420, "createborrow_main_topEdit");
						}
						this.ViewState["KindCommon"]="一组数据";
						break;
			
					case "调出仓库":
					case "调入仓库":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "createborrow_main_topEdit");
						break;

					case "借用员":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this, "../../ProductData/Item/miscsearch_work_choose_dialog.aspx", 600, 400, "createborrow_main_topEdit");
						break;
				}
			}

			// HiddenCommon is emptied on the client on every request, so a later postback does not
			// reopen the same dialog.
			JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");

			// Session["Event"] is read but not cleared here. A save result of 0 submits the lower
			// frame's form; any other result sets EditSaveMiss and submits the top frame's form
			// instead.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "EditSave":
						if(EditSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createborrow_main_downEdit");
						}
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createborrow_top");
						}
						break;
				}
			}
		}

		//合并导航区页面初始化调用此子程序
		private void Control_Init(string strID)
		{
			string strSelect;
			// One row is read by joining the header and detail rows of document strID under
			// business code 'TFO', with single quotes in strID doubled. Depot, unit and employee
			// names come from subqueries. The unit name is taken from the customer, provider or
			// department table according to the flag C, V or any other value.
			strSelect="Select top  1  仓储库存_业务主表.有无订单,仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态,";
			strSelect=strSelect+"仓储库存_业务主表.调出仓库,调出仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调出仓库 ),''),";
			strSelect=strSelect+"仓储库存_业务主表.调入仓库,调入仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调入仓库 ),''),";
			strSelect=strSelect+"仓储库存_业务主表.业务单位"+",业务单位名=(case   仓储库存_业务主表.有无订单 when  'C' ";
			strSelect=strSelect+"then(select   基础信息_客户档案.客户名称 from  基础信息_客户档案  where  基础信息_客户档案.客户编号=仓储库存_业务主表.业务单位)  " ;
			strSelect=strSelect+"when 'V' then  (select  基础信息_供应商档案.供应商名称  from  基础信息_供应商档案  where 基础信息_供应商档案.供应商编号= 仓储库存_业务主表.业务单位)  " ;
			strSelect=strSelect+"else  (select  top 1  基础信息_部门编号.部门名称 from  基础信息_部门编号 where 基础信息_部门编号.部门编号=仓储库存_业务主表.业务单位)  end  ),";
			strSelect=strSelect+"仓储库存_业务子表.采购员,采购员名=(select  基础信息_员工编号.员工姓名  from  基础信息_员工编号 where  基础信息_员工编号.员工编号=仓储库存_业务子表.采购员) ,";
			strSelect=strSelect+"仓储库存_业务子表.回执日期 from  仓储库存_业务主表, 仓储库存_业务子表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and   仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='"+strID.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			// When no row comes back, the form is left untouched.
			if(db.ExecuteSelectCommand( strSelect ,"仓储库存_业务主表")<1)
			{
				return;
			}
			DataTable dt =db.theDataSet.Tables["仓储库存_业务主表"];
			txtNumber.Text=dt.Rows[0]["单据编号"].ToString();
			// The customer layout is set first and is then overridden for V or D; any other flag
			// keeps the customer label and the markup's item selection.
			LabelEmployee.Visible=false;
			txtEmployee.Visible=false;
			LabelGroup.Text="客户编号：";
			if(dt.Rows[0]["有无订单"].ToString()=="V")
			{
				RadioButtonList1.Items[1].Selected=true;
				LabelGroup.Text="厂商编号：";
			}
			if(dt.Rows[0]["有无订单"].ToString()=="D")
			{
				RadioButtonList1.Items[2].Selected=true;
				LabelEmployee.Visible=true;
				LabelGroup.Text="部门编号：";
				txtEmployee.Visible=true;
			}
			// Lookup boxes get "code.name" text, e.g. unit "C01" named "North" becomes
			// "C01.North", which later readers cut back to "C01".
			txtGroup.Text=dt.Rows[0]["业务单位"].ToString()+"."+dt.Rows[0]["业务单位名"].ToString();
			txtInDepot.Text=dt.Rows[0]["调出仓库"].ToString()+"."+dt.Rows[0]["调出仓库名"].ToString();
			txtOutDepot.Text=dt.Rows[0]["调入仓库"].ToString()+"."+dt.Rows[0]["调入仓库名"].ToString();
			// Only the OP and CL status codes are shown; any other code leaves txtState as it was.
			if(dt.Rows[0]["状态"].ToString() =="OP")
			{	
				txtState.Text="OP.未改库存";
			}
			if(dt.Rows[0]["状态"].ToString() =="CL")
			{	
				txtState.Text="CL.已改库存";
			}
			txtEmployee.Text=dt.Rows[0]["采购员"].ToString()+"."+dt.Rows[0]["采购员名"].ToString();
			// The return date box uses the stored return date when there is one, otherwise the
			// document date.
			DateTime Temp=(DateTime)dt.Rows[0]["单据日期"];
			txtReturnDate.Text=(dt.Rows[0]["回执日期"]==DBNull.Value)?Temp.ToShortDateString():System.Convert.ToDateTime(dt.Rows[0]["回执日期"]).ToShortDateString();
			txtDate.Text=Temp.ToShortDateString();
		}		
		
		//保存编辑的子程序
		private int EditSave()
		{
			// Returns 0 when the form passes and -1 after alerting the first problem found. Checks
			// run in this order: date, return date, group, out depot.
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1;
			}
			else
			{
				try
				{
					// Only whether Convert.ToDateTime throws matters here; the parsed value is
					// discarded, and the text is stored as typed.
					System.Convert.ToDateTime(txtDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"你输入的入库日期类型出错，请重新输入！");
					return -1;
				}
			}
			// An empty return date is accepted and stored as empty.
			if(txtReturnDate.Text!="")
			{
				try
				{
					System.Convert.ToDateTime(txtReturnDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"预借日期类型出错！");
					return -1;
				}
			}
			// Running the group lookup again turns the box into code.name, or empties it when the
			// code is unknown, so the empty check that follows also catches unknown codes.
			txtGroup_TextChanged(null,null);
			if(txtGroup.Text=="")
			{
				// The field name comes from the label's first four characters, e.g. "客户编号：" gives
				// "客户编号".
				JSUtil.Alert(this, LabelGroup.Text.Substring(0,4)+"不能为空！");
				return -1;
			}
			if(txtOutDepot.Text=="")
			{
				JSUtil.Alert(this,"借用仓库不能空！");
				return -1;
			}
			// Session["strMatter"] slots: 0 prefix, 1 number, 2 date, 3 kind C/V/D, 4 unit code, 5
			// out depot code, 6 in depot code, 7 employee code, 8 return date. Codes are cut at
			// the first dot, so "D01.Sales" is stored as "D01".
			string[] Temp=new string[9];
			Temp[0]=txtPrefix.Text;
			Temp[1]=txtNumber.Text;
			Temp[2]=txtDate.Text;
			if(RadioButtonList1.Items[0].Selected)
			{
				Temp[3]="C";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				Temp[3]="V";
			}
			if(RadioButtonList1.Items[2].Selected)
			{
				Temp[3]="D";
			}
			string strTemp=txtGroup.Text;
			strTemp=(strTemp.IndexOf(".")==-1)?strTemp:strTemp.Substring(0, strTemp.IndexOf(".")) ;
			Temp[4]=strTemp;
			strTemp=txtOutDepot.Text;
			strTemp=(strTemp.IndexOf(".")==-1)?strTemp:strTemp.Substring(0, strTemp.IndexOf(".")) ;
			Temp[5]=strTemp;
			strTemp=txtInDepot.Text;
			strTemp=(strTemp.IndexOf(".")==-1)?strTemp:strTemp.Substring(0, strTemp.IndexOf(".")) ;
			Temp[6]=strTemp;
			strTemp=txtEmployee.Text;
			strTemp=(strTemp.IndexOf(".")==-1)?strTemp:strTemp.Substring(0, strTemp.IndexOf(".")) ;
			Temp[7]=strTemp;
			Temp[8]=txtReturnDate.Text;
			Session["strMatter"]=Temp;
		
			return 0;
		}
			


		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Page_Load also calls the TextChanged handlers directly after a chooser returns, so their
		/// checks run for chooser results as well as for typed text.
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtInDepot.TextChanged += new System.EventHandler(this.txtInDepot_TextChanged);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.txtGroup.TextChanged += new System.EventHandler(this.txtGroup_TextChanged);
			this.txtOutDepot.TextChanged += new System.EventHandler(this.txtOutDepot_TextChanged);
			this.txtEmployee.TextChanged += new System.EventHandler(this.txtEmployee_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.createborrow_main_topEdit_PreRender);

		}

		/// <summary>
		/// Switching the group kind relabels the unit box and shows the employee box only for D. It
		/// resubmits the lower frame with the new kind in HiddenKind and an empty HiddenKindArg,
		/// and clears the unit and employee boxes, since their codes belonged to the previous kind.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string strTemp="";
			if(RadioButtonList1.Items[0].Selected)
			{
				LabelGroup.Text="客户编号：";
				LabelEmployee.Visible=false;
				txtEmployee.Visible=false;
				strTemp="C";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				LabelGroup.Text="厂商编号：";
				LabelEmployee.Visible=false;
				txtEmployee.Visible=false;
				strTemp="V";
			}
			if(RadioButtonList1.Items[2].Selected)
			{
				LabelGroup.Text="部门编号：";
				LabelEmployee.Visible=true;
				txtEmployee.Visible=true;
				strTemp="D";
			}
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value=''");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKind.value='"+strTemp+"';parent.frames[\"frame_main_down\"].createborrow_main_downEdit.submit()");
			txtGroup.Text="";
			txtEmployee.Text="";
		}

		/// <summary>
		/// Checks the unit code against the table for the selected kind. An unknown code alerts and
		/// empties the box, and a bare code gains its name, e.g. "V07" becomes "V07.name"; text
		/// that already holds a dot is left as typed. The cut code is sent to HiddenKindArg in
		/// every case past the empty check.
		/// </summary>
		private void txtGroup_TextChanged(object sender, System.EventArgs e)
		{
			if(txtGroup.Text=="")
			{
				return;
			}
			string strTemp=txtGroup.Text;
			strTemp=(strTemp.IndexOf(".")==-1)?strTemp:strTemp.Substring(0, strTemp.IndexOf(".")) ;
			string strSelect;
			DBZenberia db=new DBZenberia();
			if(RadioButtonList1.Items[0].Selected)
			{
				strSelect="select  top 1  客户名称  from 基础信息_客户档案 where   客户编号='"+strTemp.Replace("'","''")+"'";
				if(db.ExecuteSelectCommand( strSelect ,"基础信息_客户档案")<1)
				{
					JSUtil.Alert(this, "你输入的客户编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				else if(txtGroup.Text.IndexOf(".")==-1)
				{
					txtGroup.Text=strTemp+"."+db.theDataSet.Tables["基础信息_客户档案"].Rows[0][0];
				}
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				strSelect="select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='"+strTemp.Replace("'","''")+"'";
				if(db.ExecuteSelectCommand( strSelect ,"基础信息_供应商档案")<1)
				{
					JSUtil.Alert(this, "你输入的供应商编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				else if(txtGroup.Text.IndexOf(".")==-1)
				{
					txtGroup.Text=strTemp+"."+db.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0];
				}
			}
			if(RadioButtonList1.Items[2].Selected)
			{
				strSelect="select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='"+strTemp.Replace("'","''")+"'";
				if(db.ExecuteSelectCommand( strSelect ,"基础信息_部门编号")<1)
				{
					JSUtil.Alert(this, "你输入的部门编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				else if(txtGroup.Text.IndexOf(".")==-1)
				{
					txtGroup.Text=strTemp+"."+db.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"];
				}
			}
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+JsStringEncode(strTemp)+"'");
		}

		private static string JsStringEncode(string value)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder(value.Length);
			foreach(char c in value)
			{
				if((c>='0' && c<='9') || (c>='a' && c<='z') || (c>='A' && c<='Z'))
				{
					sb.Append(c);
				}
				else
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// The out depot is accepted only if it exists, its responsible person is the employee
		/// whose user account is Session["uid"], and its code differs from the in depot's. On
		/// success the box becomes code.name and the code goes to the lower frame's HiddenDepot; on
		/// failure the box and HiddenDepot are emptied.
		/// </summary>
		private void txtOutDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInTemp=txtInDepot.Text;
			string strOutTemp=txtOutDepot.Text;
			if(txtOutDepot.Text!="")
			{
				strInTemp=(strInTemp.IndexOf(".")==-1)?strInTemp:strInTemp.Substring(0, strInTemp.IndexOf(".")) ;
				strOutTemp=(strOutTemp.IndexOf(".")==-1)?strOutTemp:strOutTemp.Substring(0, strOutTemp.IndexOf(".")) ;
				string strSelect;
				strSelect="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strOutTemp.Replace("'","''")+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia db=new DBZenberia();
				if(db.ExecuteSelectCommand( strSelect ,"仓储库存_仓库编号")<1)
				{
					txtOutDepot.Text="";
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					JSUtil.Alert(this,"借出仓库编号不存或你无权使用！");
					return;
				}
				// Only the codes are compared, so "01.A" and "01" count as the same depot.
				if(strInTemp==strOutTemp)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					txtOutDepot.Text="";
					JSUtil.Alert(this,"借出仓库编号不能与借用仓库相同！");
					return;
				}
				txtOutDepot.Text=strOutTemp+"."+db.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value='"+JsStringEncode(strOutTemp)+"'");
			}
		}

		/// <summary>
		/// Runs the same existence, owner and same-depot checks for the in box, but never writes
		/// HiddenDepot.
		/// </summary>
		private void txtInDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInTemp=txtInDepot.Text;
			string strOutTemp=txtOutDepot.Text;
			if(txtInDepot.Text!="")
			{
				strInTemp=(strInTemp.IndexOf(".")==-1)?strInTemp:strInTemp.Substring(0, strInTemp.IndexOf(".")) ;
				strOutTemp=(strOutTemp.IndexOf(".")==-1)?strOutTemp:strOutTemp.Substring(0, strOutTemp.IndexOf(".")) ;
				string strSelect;
				strSelect="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strInTemp.Replace("'","''")+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia db=new DBZenberia();
				if(db.ExecuteSelectCommand( strSelect ,"仓储库存_仓库编号")<1)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"借用仓库编号不存或你无权使用！");	
					return;
				}
				if(strInTemp==strOutTemp)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"借出仓库编号不能与借用仓库相同！");
					return;
				}
				txtInDepot.Text=strInTemp+"."+db.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"];
			}
		}

		/// <summary>
		/// Turns an employee code into code.name; an unknown code empties the box and alerts.
		/// </summary>
		private void txtEmployee_TextChanged(object sender, System.EventArgs e)
		{
			if(txtEmployee.Text=="")
			{
				return;
			}
			string strtemp=txtEmployee.Text;
			strtemp=(strtemp.IndexOf(".")==-1)?strtemp:strtemp.Substring(0, strtemp.IndexOf(".")) ;
			string strSelect="select  员工姓名  from  基础信息_员工编号 where  员工编号='"+strtemp.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			if(db.ExecuteSelectCommand( strSelect ,"基础信息_员工编号")<1)
			{
				txtEmployee.Text="";
				JSUtil.Alert(this,"员工编号不存在！");
				return;
			}
			txtEmployee.Text=strtemp+"."+db.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"];	
		}

		private void createborrow_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			// Writes the HiddenCommon value posted on this request back as a hidden field; the
			// script registered in Page_Load sets it to empty on the client.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
