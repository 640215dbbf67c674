/*
 * Edits the header of an existing warehouse document with business code 'TFO', in a top frame that
 * works alongside a lower frame holding the items. On first load it fills the boxes from the
 * document number passed in the query string. When a postback carries a field kind in
 * HiddenCommon, the page opens a chooser dialog and records that kind in ViewState. A later
 * postback then copies the chosen value out of Session into the matching box. Text-changed
 * handlers check each code against the database, rewrite the box as "code.name" and push codes
 * into the lower frame's hidden fields through script; when Session["Event"] is "EditSave", the
 * fields are checked and packed into Session["strMatter"].
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		createreturn_main_topEdit 的摘要说明。
	/// </summary>
	public class createreturn_main_topEdit:System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtEmployee;
		protected System.Web.UI.WebControls.Label LabelEmployee;
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.Label LabelGroup;
		/// <summary>
		/// The code treats item 0 as client, item 1 as supplier and item 2 as department, both for
		/// the group lookup and for the C/V/D flag.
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
	
		#region 页 Load（载入）事件处理程序

		/// <summary>
		/// Runs on every request: login check, first-load setup, applying a pending dialog result
		/// or opening a dialog, then the save event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			//检查用户是否具备进入本页的权限(有没有通过登录)
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Later code reads Session["uid"], for example in the depot access queries, so a
				// request without a logged-in user id must not get past this point.
				Response.Redirect(Request.ApplicationPath+ "/PleaseLogin.aspx");
				Response.End();
			}
			// Attributes added here live in view state, so the double-click hooks survive
			// postbacks without being added again.
			if(!this.Page.IsPostBack)
			{
				//为文体框请求时间事件处理程序
				this.txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				this.txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				this.txtGroup.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('一组数据');");
				this.txtOutDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调出仓库');");
				this.txtInDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调入仓库');");
				this.txtEmployee.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('借用员');");
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="" )
				{
					// With no strNumber, or an empty one, the boxes stay blank.
					Control_Init(Request.QueryString["strNumber"]);
				}
			}
			//如果放回来的是新值
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				//得到需要的数据填入
				switch(this.ViewState["KindCommon"].ToString()) 
				{
					// The pending kind in ViewState decides which Session key holds the dialog
					// result: kinds ending in the date word use Session["Date"], all others use
					// Session["thingNumber"]. Each case clears both the kind and the Session
					// value, so one result is applied only once.
					case "初期日期":

						this.txtDate.Text=Session["Date"].ToString(); 
						this.ViewState["KindCommon"]=null ;
						Session["Date"]=null;
						break ;
					case "一组数据":

						// Only the text before the first dot goes to the lower frame; for example
						// "C01.name" sends "C01". The group is not checked against the database
						// here.
						this.txtGroup.Text=Session["thingNumber"].ToString();
						string strTempKind=this.txtGroup.Text;
						strTempKind=strTempKind.IndexOf(".")==-1?strTempKind:strTempKind.Substring(0,strTempKind.IndexOf(".")) ; 
						this.ViewState["KindCommon"]=null ;
						Session["thingNumber"]=null;
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+JsString(strTempKind)+"'");
						break ;
					case "调出仓库":

						// Depot choosers leave a string array in Session and only element 0 is
						// used. The handler is then called directly to check access and append the
						// depot name.
						this.txtOutDepot.Text=((string[])Session["thingNumber"])[0];
						this.txtOutDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null ;
						Session["thingNumber"]=null;
						break ;
					case "调入仓库":

						this.txtInDepot.Text=((string[])Session["thingNumber"])[0];
						this.txtInDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null ;
						Session["thingNumber"]=null;
						break ;
					case "借用员":

						this.txtEmployee.Text=Session["thingNumber"].ToString();
						this.txtEmployee_TextChanged(null,null);
						this.ViewState["KindCommon"]=null ;
						Session["thingNumber"]=null;
						break ;
				}
			}
				//如果从common.aspx页面传来了HiddenCommon的值
			else if(Request["HiddenCommon"]!=null)
			{
				//根据不同的操作信号，选择加载的文件
				switch(Request["HiddenCommon"])
				{
					// This branch runs only when no pending result was applied. It opens the
					// chooser and stores the kind, so that a later postback can fill the box.
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"createreturn_main_topEdit");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break; 
					case "一组数据":
						// The dialog follows the selected radio item. If no item is selected, no
						// dialog opens, but the kind is still recorded.
						if(this.RadioButtonList1.Items[0].Selected)
						{
							JSUtil.OpenDialog(this,"../other/client_choose_dialog.aspx",350,500,"createreturn_main_topEdit");
						}
						if(this.RadioButtonList1.Items[1].Selected)
						{
							JSUtil.OpenDialog(this,"../Purchase/provider_choose.aspx",320,540,"createreturn_main_topEdit");
						}
						if(this.RadioButtonList1.Items[2].Selected)
						{
							JSUtil.OpenDialog(this,"../other/department_choose_dialog.aspx",280,420,"createreturn_main_topEdit");
						}
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break; 
					// Both depot kinds share one chooser; the kind stored in ViewState decides
					// which box gets the result.
					case "调出仓库":
					case "调入仓库": 
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createreturn_main_topEdit");
						break; 
					case "借用员":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../../ProductData/Item/miscsearch_work_choose_dialog.aspx",600,400,"createreturn_main_topEdit");
						break; 
				}
			}	
			// PreRender registers HiddenCommon again with this request's value, so the script
			// empties it on the client.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			if (Session["Event"]!=null )
			{	
				// EditSave is the only event handled here; any other value is left as it is.
				switch(Session["Event"].ToString()) 
				{
					case "EditSave":
						// On success the lower frame's form is submitted. On failure the event
						// becomes EditSaveMiss and the top frame's form is submitted instead.
						if( EditSave()==0 )
						{
							//修改数据库成功。显示下面的gridtable中的内容
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createreturn_main_downEdit");
						}//修改数据库失败，更新session
						else
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createreturn_top");
						}
						break ;
				}
			}

		}
		#endregion 
		#region Control_Init(为控件设初值)
		/// <summary>
		/// Loads one document row by joining the main and sub tables on business code and document
		/// number. Quotes in strID are doubled before going into the SQL text. Missing depot names
		/// come back as empty strings through coalesce. The business-unit name comes from clients
		/// for flag C, suppliers for V and departments for anything else.
		/// </summary>
		private void Control_Init(string strID)
		{ 
			//定义SQl语句
			string s="Select top  1  仓储库存_业务主表.有无订单,仓储库存_业务主表.单据编号,仓储库存_业务主表.单据日期,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态,";
			s+="仓储库存_业务主表.调出仓库,调出仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调出仓库 ),''),仓储库存_业务主表.调入仓库,";
			s+="调入仓库名=coalesce((select a.仓库名称  from  仓储库存_仓库编号 a  where  a.仓库编号=仓储库存_业务主表.调入仓库 ),''),仓储库存_业务主表.业务单位,";
			s+="业务单位名=(case   仓储库存_业务主表.有无订单 when  'C' then(select   基础信息_客户档案.客户名称 from  基础信息_客户档案 "; 
			s+=" where  基础信息_客户档案.客户编号=仓储库存_业务主表.业务单位)  when 'V' then  (select  基础信息_供应商档案.供应商名称  ";
			s+="from  基础信息_供应商档案  where 基础信息_供应商档案.供应商编号= 仓储库存_业务主表.业务单位)  else  (select  top 1  基础信息_部门编号.部门名称 "; 
			s+="from  基础信息_部门编号 where 基础信息_部门编号.部门编号=仓储库存_业务主表.业务单位)  end  ),仓储库存_业务子表.采购员,"; 
			s+="采购员名=(select  基础信息_员工编号.员工姓名  from  基础信息_员工编号 where  基础信息_员工编号.员工编号=仓储库存_业务子表.采购员) ";
			s+=" from  仓储库存_业务主表, 仓储库存_业务子表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and "; 
			s+="  仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='"+strID.Replace("'","''")+"'"; 

			DBZenberia  DB=new DBZenberia();
			//执行
			if(DB.ExecuteSelectCommand(s,"仓储库存_业务主表")<1)
			{
				// When no row matches, every box keeps its current text.
				return;
			}

			DataTable dt=DB.theDataSet.Tables["仓储库存_业务主表"]; 
			//给控件赋值
			this.txtNumber.Text		= dt.Rows[0]["单据编号"].ToString();
			// Keeps only the part before the first space, which drops the time part of the
			// converted value.
			this.txtDate.Text		= dt.Rows[0]["单据日期"].ToString().Split(' ')[0];

			// The layout starts in client mode. Flag V selects item 1, and flag D selects item 2
			// and shows the employee box.
			this.LabelEmployee.Visible=false;
			this.txtEmployee.Visible=false;
			this.LabelGroup.Text="客户编号：";
			if(dt.Rows[0]["有无订单"].ToString()=="V" )
			{
				this.RadioButtonList1.Items[1].Selected=true;
				this.LabelGroup.Text="厂商编号：";
			}
			if(dt.Rows[0]["有无订单"].ToString()=="D" )
			{
				this.LabelGroup.Text="部门编号：";
				this.RadioButtonList1.Items[2].Selected=true;
				this.LabelEmployee.Visible=true;
				this.txtEmployee.Visible=true;
			}

			// Every handler splits these "code.name" values on the first dot; for example
			// "01.Main" gives back "01".
			this.txtGroup.Text		= dt.Rows[0]["业务单位"].ToString()+"."+dt.Rows[0]["业务单位名"].ToString(); 
			this.txtOutDepot.Text		= dt.Rows[0]["调出仓库"].ToString()+"."+dt.Rows[0]["调出仓库名"].ToString();
			this.txtInDepot.Text		= dt.Rows[0]["调入仓库"].ToString()+"."+dt.Rows[0]["调入仓库名"].ToString();

			// A status other than OP or CL leaves txtState unchanged.
			if (dt.Rows[0]["状态"].ToString()=="OP" ) 
			{
				txtState.Text="OP.未改库存";
			}
			if (dt.Rows[0]["状态"].ToString()=="CL" ) 
			{
				txtState.Text="CL.已改库存";
			}

			// The purchaser from the sub table fills the employee box even while that box is
			// hidden.
			this.txtEmployee.Text		= dt.Rows[0]["采购员"].ToString()+"."+dt.Rows[0]["采购员名"].ToString(); 

		}
		#endregion
		#region EditSave(修改数据库)
		/// <summary>
		/// Returns 0 after storing Session["strMatter"], or -1 after an alert at the first failed
		/// check. The checks run in this order: date present, date parses, group present, out depot
		/// present.
		/// </summary>
		private int EditSave()
		{
			//业务日期
			if (txtDate.Text=="" )
			{
				
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1 ;
			}
			//检查日期类型
			try
			{
				// ToDateTime throws on text it cannot parse, using the current culture; the catch
				// turns that into an alert.
				System.Convert.ToDateTime(this.txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			//组装客户
			txtGroup_TextChanged(null,null);
			string strCode;
			if(this.txtGroup.Text=="" )
			{
				// The first four characters of the label drop its trailing colon; for example
				// "客户编号：" becomes "客户编号".
				JSUtil.Alert(this,LabelGroup.Text.Substring(0,4)+"不能为空！");
				return -1 ;
			}
			//归还仓库
			if(this.txtOutDepot.Text=="" )
			{
				JSUtil.Alert(this,"归还仓库不能空！");
				return -1 ;
			}
			//向session中添加修改的数据，修改栏目状态
			string[] strMatter=new string[8];
			strMatter[0]=this.txtPrefix.Text;
			strMatter[1]=this.txtNumber.Text;
			strMatter[2]=this.txtDate.Text;
			if(this.RadioButtonList1.Items[0].Selected)
			{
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
			strCode=this.txtGroup.Text;
			// Text without a dot is used whole as the code.
			strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf("."));
			strMatter[4]=strCode;	
			strCode=this.txtOutDepot.Text;
			strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf("."));
			strMatter[5]=strCode;	
			strCode=this.txtInDepot.Text;
			strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf("."));
			strMatter[6]=strCode;	
			strCode=this.txtEmployee.Text;
			strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf("."));
			strMatter[7]=strCode;	

			Session["strMatter"]=strMatter;
			return 0; 
		}
		#endregion


		#region Code generated by the Web Form Designer
		/// <summary>
		/// The event wiring in InitializeComponent has to be in place before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.txtInDepot.TextChanged += new System.EventHandler(this.txtInDepot_TextChanged);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.txtGroup.TextChanged += new System.EventHandler(this.txtGroup_TextChanged);
			this.txtOutDepot.TextChanged += new System.EventHandler(this.txtOutDepot_TextChanged);
			this.txtEmployee.TextChanged += new System.EventHandler(this.txtEmployee_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.createreturn_main_topEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Registers HiddenCommon on every render with the posted value, so client script can
		/// always find the field.
		/// </summary>
		private void createreturn_main_topEdit_PreRender(object sender, System.EventArgs e)
		{
			//注册Hidden值,为了应用Javascript
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]) ;
		}

		/// <summary>
		/// Switching the kind changes the label, the employee box's visibility and the C/V/D flag.
		/// Group and employee are cleared because codes of the old kind no longer apply.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string strKind="";
			//根据选择，调整样式
			if(this.RadioButtonList1.Items[0].Selected)
			{
				LabelGroup.Text="客户编号：";
				LabelEmployee.Visible=false;
				txtEmployee.Visible=false;
				strKind="C";
			}
			if(this.RadioButtonList1.Items[1].Selected)
			{
				LabelGroup.Text="厂商编号：";
				LabelEmployee.Visible=false;
				txtEmployee.Visible=false;
				strKind="V";
			}
			if(this.RadioButtonList1.Items[2].Selected)
			{
				LabelGroup.Text="部门编号：";
				LabelEmployee.Visible=true;
				txtEmployee.Visible=true;
				strKind="D";
			}
			// The lower frame's argument is cleared first, then the new kind is set and its form
			// submitted.
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value=''");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKind.value='"+strKind+"';parent.frames[\"frame_main_down\"].createreturn_main_downEdit.submit()");
			this.txtGroup.Text="";
			this.txtEmployee.Text="";
		}

		/// <summary>
		/// Empty text returns at once and leaves the lower frame untouched.
		/// </summary>
		private void txtGroup_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtGroup.Text=="" )
			{
				return ; 
			}
			//检查客户编号是否存在
			string strCode=this.txtGroup.Text;
			strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf("."));
			string strSql;
			DBZenberia  DB=new DBZenberia();

			//如果是客户
			if(RadioButtonList1.Items[0].Selected)
			{														
				strSql="select  top 1  客户名称  from 基础信息_客户档案 where   客户编号='"+strCode.Replace("'","''")+"'"; 
				//如果所输入的客户编号不存在，就提示
				if(DB.ExecuteSelectCommand(strSql,"基础信息_客户档案")<1)
				{
					JSUtil.Alert(this, "你输入的客户编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				//如果只输入了编号
				else if(txtGroup.Text.IndexOf(".")==-1)
				{
					// A bare code such as "C01" becomes "C01.name". Text that already has a dot is
					// kept as typed.
					txtGroup.Text= strCode+"."+DB.theDataSet.Tables["基础信息_客户档案"].Rows[0][0].ToString(); 
				}
			} 
			//如果是供应商
			if(RadioButtonList1.Items[1].Selected)
			{														
				strSql="select  top 1  供应商名称 from  基础信息_供应商档案 where 供应商编号='"+strCode.Replace("'","''")+"'"; 
				//如果所输入的供应商编号不存在，就提示
				if(DB.ExecuteSelectCommand(strSql,"基础信息_供应商档案")<1)
				{
					JSUtil.Alert(this, "你输入的供应商编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				//如果只输入了编号
				else if(txtGroup.Text.IndexOf(".")==-1)
				{
					txtGroup.Text= strCode+"."+DB.theDataSet.Tables["基础信息_供应商档案"].Rows[0][0].ToString(); 
				}
			} 
			//如果是部门
			if(RadioButtonList1.Items[2].Selected)
			{														
				strSql="select  top 1  部门名称 from  基础信息_部门编号 where 部门编号='"+strCode.Replace("'","''")+"'"; 
				//如果所输入的部门编号不存在，就提示
				if(DB.ExecuteSelectCommand(strSql,"基础信息_部门编号")<1)
				{
					JSUtil.Alert(this, "你输入的部门编号不存在，请重新输入！");
					txtGroup.Text="";
				}
				//如果只输入了编号
				else if(txtGroup.Text.IndexOf(".")==-1)
				{
					txtGroup.Text= strCode+"."+DB.theDataSet.Tables["基础信息_部门编号"].Rows[0]["部门名称"].ToString(); 
				}
			} 
			//向物品分类隐藏域提交当前份类编号的信息，以便用作快速查找
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].document.all.HiddenKindArg.value='"+JsString(strCode)+"'");
		}

		/// <summary>
		/// A depot is accepted only if its manager is the employee linked to the logged-in account.
		/// A rejected code, or one equal to the in-depot code, empties the box and HiddenDepot;
		/// empty text changes nothing.
		/// </summary>
		private void txtOutDepot_TextChanged(object sender, System.EventArgs e)
		{
			string sharInDepot=this.txtInDepot.Text;
			sharInDepot=sharInDepot.IndexOf(".")==-1?sharInDepot:sharInDepot.Substring(0,sharInDepot.IndexOf(".")) ; 
			
			string strSql;
			string strSharOut=this.txtOutDepot.Text;
			strSharOut=strSharOut.IndexOf(".")==-1?strSharOut:strSharOut.Substring(0,strSharOut.IndexOf(".")) ; 

			//如果有内容
			if(this.txtOutDepot.Text!="" )
			{
				strSql="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strSharOut.Replace("'","''")+"' and  负责人 in ";
				strSql+="(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia  DB=new DBZenberia();
				//看有无符合条件的数据
				if(DB.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					this.txtOutDepot.Text="";

					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					JSUtil.Alert(this,"借出仓库编号不存或你无权使用！");
					return ;
				}
				// Inside this branch strSharOut is never empty, so an empty in-depot box never
				// matches.
				if(sharInDepot==strSharOut  )
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					this.txtOutDepot.Text="";
					JSUtil.Alert(this,"借出仓库编号不能与借用仓库相同！");
					return  ; 
				}
					

				this.txtOutDepot.Text=strSharOut+"."+DB.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value='"+JsString(strSharOut)+"'"); 
			}

		}

		/// <summary>
		/// Does the same access and sameness checks as the out-depot handler, but never touches
		/// HiddenDepot.
		/// </summary>
		private void txtInDepot_TextChanged(object sender, System.EventArgs e)
		{

			string txtOutDepot=this.txtOutDepot.Text;
			string strCode=this.txtInDepot.Text;
			string strSql;
			txtOutDepot=txtOutDepot.IndexOf(".")==-1?txtOutDepot:txtOutDepot.Substring(0,txtOutDepot.IndexOf(".")) ; 
			//如果有内容
			if(this.txtInDepot.Text!="" )
			{
				//转为编号
				strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf(".")) ; 
				strSql="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strCode.Replace("'","''")+"' and  负责人 in ";
				strSql+="(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia  DB=new DBZenberia();
				//看有无符合条件的数据
				if(DB.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					this.txtInDepot.Text="";
					JSUtil.Alert(this,"借用仓库编号不存或你无权使用！");
					return ;
				}
				if(txtOutDepot==strCode )
				{
					
					this.txtInDepot.Text="";
					JSUtil.Alert(this,"借出仓库编号不能与借用仓库相同！");
					return  ; 
				}
					

				this.txtInDepot.Text=strCode+"."+DB.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"]; 
			}
		}

		/// <summary>
		/// Any existing employee code is accepted; a bare code gets the employee name appended.
		/// </summary>
		private void txtEmployee_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtEmployee.Text=="")
			{
				return ; 
			}
			//将编号转出来
			string strCode=this.txtEmployee.Text;
			strCode=strCode.IndexOf(".")==-1?strCode:strCode.Substring(0,strCode.IndexOf(".")); 
			string strSql="select  员工姓名  from  基础信息_员工编号 where  员工编号='"+strCode.Replace("'","''")+"'";
			DBZenberia  DB=new DBZenberia();
			if(DB.ExecuteSelectCommand(strSql,"基础信息_员工编号")<1)
			{
				this.txtEmployee.Text="";
				JSUtil.Alert(this, "员工编号不存在！");
				return ; 
			}
			txtEmployee.Text=strCode+"."+DB.theDataSet.Tables["基础信息_员工编号"].Rows[0]["员工姓名"]; 

		}

		/// <summary>
		/// Escapes text for a single-quoted JavaScript literal, and turns null into "". Backslashes
		/// are replaced first so the later escapes are not doubled. Writing &lt; and &gt; as \x3c
		/// and \x3e keeps text such as "&lt;/script&gt;" from ending the script block. For example,
		/// a'b becomes a\'b.
		/// </summary>
		private static string JsString(string s)
		{
			if(s==null)
			{
				return "";
			}
			return s.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}
	}
}
