/*
 * Collects a range of business units, material numbers and dates on a web form, then builds a
 * Crystal Reports print job for adjustment rows whose "A" quantities minus "C" quantities are not
 * zero. Picker dialogs work over several round trips. A client double-click fills HiddenCommon,
 * Page_Load opens the matching dialog and stores the requesting box in ViewState["KindCommon"],
 * and on a later load it copies the picked value out of Session into that box. On OK, a SQL query
 * finds the nonzero unit/material/batch groups. These groups become a selection formula on the
 * report, and the finished ReportDocument goes into Session["reportSource"] for a shared print
 * page.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CrystalDecisions.Shared;
	using CrystalDecisions.Web;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// printnoreturn_main 的摘要说明。
	/// </summary>
	public class printnoreturn_main : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		/// <summary>
		/// The group range boxes hold a customer, supplier or department number, depending on which
		/// RadioButtonList1 item is selected.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartGroup;
		protected System.Web.UI.WebControls.TextBox txtEndGroup;
		protected System.Web.UI.WebControls.Label Label2_Group;
		protected System.Web.UI.WebControls.Label Label1_Group;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label7;

		/// <summary>
		/// The login check runs first, so no picker or Session work happens for a user without
		/// "uid".
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			
			//判断是否登录
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request, and the return makes sure nothing below runs if
				// execution continues anyway.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!Page.IsPostBack)
			{				
				//改变当前操作过程中用到的各个文本框的Attributes属性
				txtStartNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始物料')");
				txtEndNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束物料')");
				txtStartDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始日期')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束日期')");
				txtStartGroup.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始一组数据')");
				txtEndGroup.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束一组数据')");
			}

			//2）物料选择回发
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				// A value in session means a picker dialog has just returned.
				// ViewState["KindCommon"] records which box asked for it; the test above makes
				// sure it is set.
				switch(ViewState["KindCommon"].ToString())
				{
					// Each case clears both ViewState["KindCommon"] and its Session value, so a
					// picked value is applied only once and does not overwrite later edits.
					case "起始物料":
						txtStartNumber.Text=Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "结束物料":
						txtEndNumber.Text=Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "起始日期":
						txtStartDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "结束日期":
						txtEndDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "起始一组数据":
						string groupStartValue=Session["thingNumber"].ToString();
						// Keeps only the part before the first dot. For example "C001.North"
						// becomes "C001", and a value with no dot is used unchanged.
						txtStartGroup.Text=(groupStartValue.IndexOf(".")==-1 ? groupStartValue : groupStartValue.Substring(0,groupStartValue.IndexOf(".")));
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "结束一组数据":
						string groupEndValue=Session["thingNumber"].ToString();
						txtEndGroup.Text=(groupEndValue.IndexOf(".")==-1 ? groupEndValue : groupEndValue.Substring(0,groupEndValue.IndexOf(".")));
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{ 	
				// This branch only runs when no picked value is waiting in Session, because the
				// picker result branch above is checked first.
				switch(Request["HiddenCommon"])
				{
					//1）日期选择回发
					case "起始日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"printnoreturn_main");						
						ViewState["KindCommon"]="起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"printnoreturn_main");
						ViewState["KindCommon"]="结束日期";
						break;
					//3）物料选择		
					case "起始物料":
						// The goods chooser page reads its filter from Session["strWhere"], so the
						// filter must be set before the dialog opens.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in "
							+"(SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";					
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"printnoreturn_main");
						ViewState["KindCommon"]="起始物料";
						break;
					//3）物料选择		
					case "结束物料":
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in "
							+"(SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";	
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"printnoreturn_main");
						ViewState["KindCommon"]="结束物料";
						break;
					//6）部门、厂商各自选择客户选择
					case "起始一组数据" : 
					case "结束一组数据": 
						// The dialog follows the selected radio item: 0 opens the client chooser,
						// 1 the provider chooser, 2 the department chooser. If no item is
						// selected, no dialog opens, but KindCommon is still set.
						if(RadioButtonList1.Items[0].Selected)
						{
							JSUtil.OpenDialog(this,"../other/client_choose_dialog.aspx",350,500,"printnoreturn_main");							
						}
						if(RadioButtonList1.Items[1].Selected)
						{							
							JSUtil.OpenDialog(this,"../Purchase/provider_choose.aspx",320,540,"printnoreturn_main");							
						}
						if(RadioButtonList1.Items[2].Selected)
						{							
							JSUtil.OpenDialog(this,"../other/department_choose_dialog.aspx",280,420,"printnoreturn_main");							
						}
						ViewState["KindCommon"]=Request["HiddenCommon"];										
						break;					
				}
			}

			// Clears the hidden field in the parent frame's form on every load, so the next
			// postback does not open the same dialog again.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].printnoreturn_main.HiddenCommon.value=\"\"");	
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new EventHandler(printnoreturn_main_PreRender);

		}
		#endregion

		/// <summary>
		/// Changing the group kind relabels both boxes and empties them, because a number of one
		/// kind does not belong in the range of another.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(RadioButtonList1.Items[0].Selected)
			{
				Label1_Group.Text="起始 客户编号：";
				Label2_Group.Text= "结束 客户编号：";
				txtStartGroup.Text="";
				txtEndGroup.Text="";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				Label1_Group.Text="起始 厂商编号：";
				Label2_Group.Text= "结束 厂商编号：";
				txtStartGroup.Text="";
				txtEndGroup.Text="";
			}
			if(RadioButtonList1.Items[2].Selected)
			{
				Label1_Group.Text="起始 部门编号：";
				Label2_Group.Text= "结束 部门编号：";
				txtStartGroup.Text="";
				txtEndGroup.Text="";
			}
		}			

		/// <summary>
		/// Doubles single quotes so text can sit inside a quoted SQL literal, for example O'Neil
		/// becomes O''Neil. Null becomes an empty string.
		/// </summary>
		private static string SafeSql(string text)
		{
			return text==null ? "" : text.Replace("'","''");
		}

		/// <summary>
		/// Does the same quote doubling for string literals inside Crystal formulas.
		/// </summary>
		private static string FormulaString(string text)
		{
			return text==null ? "" : text.Replace("'","''");
		}

		/// <summary>
		/// Buttons are recognised by their ToString text, so renaming a toolbar button ID breaks
		/// the match.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//确定
			if(sender.ToString()=="ToolbarButton - btnOK")		
			{
				//判断是否有空值
				if(txtEndGroup.Text.Trim()=="")
				{
					// Substring(3,4) takes the kind word from a label such as "起始 客户编号：", giving
					// "客户编号". This needs labels of the length set in the radio handler.
					JSUtil.Alert(this,"结束"+Label1_Group.Text.Substring(3,4)+"不允许为空，请填写！");				
					return;
				}
				if(txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");				
					return;
				}
				if(txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");				
					return;
				}

				DateTime startDate;
				DateTime endDate;
				try 
				{
					// The end date is rewritten in short date form, and the formula at the end
					// embeds txtEndDate.Text between # marks.
					endDate=Convert.ToDateTime(txtEndDate.Text);
					txtEndDate.Text=endDate.ToShortDateString();
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");				
					return;
				}

				// An empty start date falls back to 1900-1-1, so only an end date is needed to
				// bound the range.
				string starttime="1900-1-1";
				if(txtStartDate.Text.Trim()!="")
				{
					try 
					{
						startDate=Convert.ToDateTime(txtStartDate.Text);
						starttime=startDate.ToShortDateString();
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");				
						return;
					}
				}


				// Ranges are checked as strings, not numbers, so "9" counts as greater than "10".
				// An empty start is below every end.
				if(txtEndGroup.Text.CompareTo(txtStartGroup.Text)<0)
				{
					JSUtil.Alert(this,"范围出错，"+Label2_Group.Text.Replace(" ","").Replace("：","")+
						"必须大于"+Label1_Group.Text.Replace(" ","").Replace("：","")+"！");				
					return;
				}
				if(txtEndNumber.Text.CompareTo(txtStartNumber.Text)<0)
				{
					JSUtil.Alert(this,"范围出错，结束物料编号必须大于起始物料编号！");	
					return;			
				}

				// Both dates have already parsed by this point, so Parse here cannot fail on these
				// values.
				if(System.DateTime.Parse(txtEndDate.Text) < System.DateTime.Parse(starttime))
				{
					JSUtil.Alert( this, "范围出错，结束单据日期必须大于起始单据日期！");				
					return;
				}
			
				// orderStr is compared to 有无订单: "C" for item 0, "V" for item 1, and otherwise the
				// default "D".
				string orderStr="D";
				string returnCom;
				if(RadioButtonList1.Items[0].Selected)
				{
					orderStr="C";
				}
				if(RadioButtonList1.Items[1].Selected)
				{
					orderStr="V";
				}

				// This outer FROM/WHERE/GROUP BY clause yields one row per 业务单位, 物料编号 and 批次编号
				// inside the ranges, with 反冲类型 'A' or 'C'.
				returnCom=" from 仓储库存_调整主表 ,仓储库存_调整子表 "
					+" where  仓储库存_调整主表.单据编号 = 仓储库存_调整子表.单据编号 "
					+" and  仓储库存_调整主表.业务编号 = 仓储库存_调整子表.业务编号 "
					+" and 仓储库存_调整子表.业务编号 = 'TFO'  "
					+" and  仓储库存_调整主表.验收日期 >= '{0}' "
					+" and   仓储库存_调整主表.验收日期 <= '{1}' "
					+" and  仓储库存_调整主表.业务单位 >= '{2}'  "
					+" and  仓储库存_调整主表.业务单位 <= '{3}' "
					+" and   (仓储库存_调整主表.反冲类型 = 'A'  or 仓储库存_调整主表.反冲类型 = 'C' ) "
					+" and 仓储库存_调整子表.物料编号 >= '{4}' "
					+" and 仓储库存_调整子表.物料编号 <= '{5}' "
					+" and 仓储库存_调整主表.有无订单 = '{6}' "
					+" group by  仓储库存_调整主表.业务单位,仓储库存_调整子表.物料编号,仓储库存_调整子表.批次编号";
								
				// The start date is inserted as typed, not the 1900-1-1 fallback used in the
				// report formula.
				returnCom=string.Format(returnCom,
					SafeSql(txtStartDate.Text),
					SafeSql(txtEndDate.Text),
					SafeSql(txtStartGroup.Text),
					SafeSql(txtEndGroup.Text),
					SafeSql(txtStartNumber.Text),
					SafeSql(txtEndNumber.Text),
					orderStr);

				string returnCom2;
				// The correlated subquery reuses the same filters, aliased a and b, and ties them
				// to the outer row's unit, material and batch.
				returnCom2=" from 仓储库存_调整主表 as a,仓储库存_调整子表 as b "
					+" where  b.批次编号=仓储库存_调整子表.批次编号 and "
					+" b.物料编号= 仓储库存_调整子表.物料编号 and "
					+" a.业务单位 = 仓储库存_调整主表.业务单位 and "
					+" a.单据编号 = b.单据编号 "
					+" and a.业务编号 = b.业务编号 "
					+"  and b.业务编号 = 'TFO' "
					+" and  a.验收日期 >= '{0}' "
					+" and   a.验收日期 <= '{1}' "
					+" and  a.业务单位 >= '{2}'  "
					+" and  a.业务单位 <= '{3}' "
					+" and b.物料编号 >= '{4}' "
					+" and b.物料编号 <= '{5}' "
					+" and a.有无订单 = '{6}' ";					
				returnCom2=string.Format(returnCom2,
					SafeSql(txtStartDate.Text),
					SafeSql(txtEndDate.Text),
					SafeSql(txtStartGroup.Text),
					SafeSql(txtEndGroup.Text),
					SafeSql(txtStartNumber.Text),
					SafeSql(txtEndNumber.Text),
					orderStr);
			
				// NotReturn is the 'A' sum minus the 'C' sum, with each coalesced to 0. For
				// example, A rows of 10 and 5 with one C row of 12 give 3.
				returnCom="select DISTINCT 仓储库存_调整主表.业务单位,"
					+"仓储库存_调整子表.物料编号,"
					+"仓储库存_调整子表.批次编号,"
					+"NotReturn =( coalesce ((select sum(b.数量)  "
					+returnCom2+" and a.反冲类型 = 'A') ,0) - "
					+" coalesce ((select sum(b.数量 ) "
					+returnCom2+" and a.反冲类型 = 'C') ,0)) "
					+returnCom;
				
				DBZenberia dbObj=new DBZenberia();

				// ExecuteSelectCommand fills dbObj.theDataSet under the given table name, and a
				// result below 1 is treated as no rows.
				if(dbObj.ExecuteSelectCommand(returnCom,"仓储库存_调整主表") < 1)
				{
					JSUtil.Alert(this,"没有记录！");		
					return;
				}
				returnCom="";

				DataTable dataFetchTable = dbObj.theDataSet.Tables["仓储库存_调整主表"];
				int i;
				for (i=0;i<dataFetchTable.Rows.Count;i++)
				{
					// The ±0.0001 band treats tiny floating-point leftovers as zero, so fully
					// matched groups are left out.
					if(((double)dataFetchTable.Rows[i]["NotReturn"] > 0.0001|| 
						(double)dataFetchTable.Rows[i]["NotReturn"]< -0.0001))
					{
						// The first matching group starts the clause and each later one is joined
						// with "or". The result is "(unit, material, batch) or (…)".
						if (returnCom=="")
							returnCom= returnCom
								+"( {仓储库存_调整主表.业务单位} = '" +FormulaString(dataFetchTable.Rows[i]["业务单位"].ToString())+"' "
								+" and {仓储库存_调整子表.物料编号} = '"+FormulaString(dataFetchTable.Rows[i]["物料编号"].ToString())
								+"'  and {仓储库存_调整子表.批次编号} = '"+FormulaString(dataFetchTable.Rows[i]["批次编号"].ToString())
								+"' )";
						else
							returnCom= returnCom
								+"or ( {仓储库存_调整主表.业务单位} = '" +FormulaString(dataFetchTable.Rows[i]["业务单位"].ToString())+"' "
								+" and {仓储库存_调整子表.物料编号} = '"+FormulaString(dataFetchTable.Rows[i]["物料编号"].ToString())
								+"'  and {仓储库存_调整子表.批次编号} = '"+FormulaString(dataFetchTable.Rows[i]["批次编号"].ToString())
								+"' )";
					}
				}
				// If every group nets to zero, nothing is left to print, so the page stops with
				// the same no-records message.
				if(returnCom=="")
				{
					JSUtil.Alert(this,"没有记录！");		
					return;
				}

				CrystalDecisions.CrystalReports.Engine.ReportDocument printReportSource=
					new CrystalDecisions.CrystalReports.Engine.ReportDocument();

				// The report is loaded from the .rpt file under the application path, not from the
				// embedded resource.
				printReportSource.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Adjust/printNoReturnReport.rpt"));

				// The group selection repeats the SQL range filters in Crystal syntax, with dates
				// inside # marks, and ANDs them with the OR list of nonzero groups.
				printReportSource.DataDefinition.GroupSelectionFormula=
					" (({仓储库存_调整主表.反冲类型} = 'A' or {仓储库存_调整主表.反冲类型} = 'C') "
					+"and {仓储库存_调整主表.验收日期} >= #"+starttime+"# "
					+"and  {仓储库存_调整主表.验收日期} <= #"
					+txtEndDate.Text+"# "
					+"and {仓储库存_调整主表.业务单位} >= '"+FormulaString(txtStartGroup.Text)+"'  "
					+"and  {仓储库存_调整主表.业务单位} <= '" 
					+ FormulaString(txtEndGroup.Text) + "'"
					+" and {仓储库存_调整子表.物料编号} >= '"+FormulaString(txtStartNumber.Text)+"' and {仓储库存_调整子表.物料编号} <= '"
					+FormulaString(txtEndNumber.Text)+"' and {仓储库存_调整主表.有无订单} = '"
					+orderStr+"'"
					+") and ("+ returnCom+ ")";
				
				//单位、员工对应姓名
				ParameterValues myParams = new ParameterValues();
				ParameterDiscreteValue myParamDiscreteValue=new ParameterDiscreteValue();
				myParamDiscreteValue.Value="系统管理员";
				// 打印者 defaults to "系统管理员" and is replaced by the first 岗位名称 found for the
				// logged-in uid.
				returnCom="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in "
					+"(select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SafeSql(Session["uid"].ToString())+"')";
				if(dbObj.ExecuteSelectCommand(returnCom,"基础信息_岗位编号")>0)
				{
					myParamDiscreteValue.Value=dbObj.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
				}	
				myParams.Add(myParamDiscreteValue);							
				printReportSource.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myParams);
			

				myParamDiscreteValue = new ParameterDiscreteValue();
				myParams = new ParameterValues();
				string returnString="";
				// This builds a readable range summary such as "[客户编号： C001 -- C999]  [物料编号： … ]
				// [单据日期： … ]", using the date text as typed.
				returnString="["+Label2_Group.Text.Substring(3,4)+"： "
					+txtStartGroup.Text+" -- "+txtEndGroup.Text+"] ";
				returnCom=returnString;
				returnString=returnCom+" [物料编号： "+txtStartNumber.Text
					+" -- "+txtEndNumber.Text+"] ";
				returnCom=returnString;
				returnString=returnCom+ " [单据日期： "+txtStartDate.Text+" -- "
					+ txtEndDate.Text+"]";
				myParamDiscreteValue.Value = returnString;
				myParams.Add(myParamDiscreteValue);
				printReportSource.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(myParams);

				// The shared print page takes the report from Session["reportSource"], so it must
				// be stored before the redirect.
				Session["reportSource"] = printReportSource; 
				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");		
			}

			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help file takes priority. If there is none, the database help page is
				// tried, and if that is missing too, an alert is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Adjust\\printnoreturn.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/printnoreturn.htm",250);
					return;
				}

				if(DBUtil.IsHelpExists("inventory/Adjust/printnoreturn.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Adjust/printnoreturn.aspx",250);
					return;
				}

				//对不起，帮助不存在
				JSUtil.Alert(this,"帮助不存在！");				
			}			
		}

		/// <summary>
		/// Re-registering HiddenCommon with the posted value keeps the hidden field in every
		/// rendered page for the client script to fill.
		/// </summary>
		private void printnoreturn_main_PreRender(object sender, EventArgs e)
		{
			//隐藏域对象保持不消失
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
