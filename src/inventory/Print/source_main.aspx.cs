/*
 * Prints the sourceA.rpt report for one material and lot number entered in two boxes. A box is
 * filled by double-clicking it: a posted HiddenCommon value makes EventDealWith open track_choose
 * and record in ViewState which box asked, and a later request copies Session["thingNumber"] into
 * that box. Printing runs from the OK button or from an OnEnterPress query string. It checks both
 * boxes, queries for matching rows, then sets the report's formula and parameters and hands the
 * report to a shared print page through Session["reportSource"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;


namespace brametra.inventory.Print
{
	/// <summary>
	/// source 的摘要说明。
	/// </summary>
	public class source_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtMaterielID;
		protected System.Web.UI.WebControls.TextBox txtLotNo;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#region Web 窗体设计器生成的代码
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Attributes of web controls persist in view state, so the double-click handlers are
			// added only on the first request.
			if (!IsPostBack)
			{
				//选择弹出式选择框
				txtMaterielID.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtMaterielID.Attributes.Add("title","双击选择");
				txtLotNo.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtLotNo.Attributes.Add("title","双击选择");
			}

			// For an Event=OnEnterPress request, the form action is first reset to the bare page
			// URL, so later postbacks do not carry the query string and print again.
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"source_main.action=\"source_main.aspx\"");
				DealWithPrint();
			}
			
			// EventDealWith runs on every load; afterwards the client copy of HiddenCommon is
			// emptied so the next postback does not repeat the same request.
			EventDealWith();
			JSUtil.ExecuteBlock(this,"source_main.HiddenCommon.value=\"\"");
		}


		//事件的处理部分
		private void EventDealWith()
		{
			//事件分发----处理返回
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!= null)         //检查是否返回值
			{
				// A number left by another page's picker, with no KindCommon here, is not taken
				// for a return.
				switch(ViewState["KindCommon"].ToString())
				{
					case "起始单号":
						txtMaterielID.Text = Session["thingNumber"].ToString();
						// Clearing both KindCommon and the session number ends the pick, so the
						// value is not copied again on the next postback.
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break; 
					case "结束单号":
						txtLotNo.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						// The txtLotNo flag set when the lot picker opened is removed on its
						// return.
						Session["txtLotNo"] = null;
						break; 
				}
			}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				// When KindCommon is set but no number has come back yet, the return branch is
				// skipped and this branch handles any new HiddenCommon request.
				switch(Request["HiddenCommon"])
				{
					case "起始单号":
						JSUtil.OpenDialog(this,"track_choose.aspx",380,520,"source_main");
						// KindCommon lives in view state, so it belongs to this page instance and
						// survives only while the page posts back to itself.
						ViewState["KindCommon"] = "起始单号";
						break;
					case "结束单号":
						// Only the lot-number pick sets Session["txtLotNo"] before track_choose
						// opens; the start pick leaves it unset.
						Session.Add("txtLotNo","txtLotNo");
						JSUtil.OpenDialog(this,"track_choose.aspx",380,520,"source_main");
						ViewState["KindCommon"] = "结束单号";
						break;
				}

			}
		}


		//处理打印
		private void DealWithPrint()
		{
			//数据检查
			if (InspectData()==false)
			{
				return;
			}
					
			// Validation comes first, so the database check in DoPrint_Product runs only when both
			// boxes have text.
			DoPrint_Product();
		}


		//现实表格的内容
		private bool HaveProductData()
		{
			string sqlProduct  = "SELECT 仓储库存_批号备注主表.编号类型, ";
			sqlProduct += "仓储库存_批号备注主表.验收单号, ";
			sqlProduct += "仓储库存_批号备注主表.验收单行号, ";
			sqlProduct += "仓储库存_批号备注主表.物料编号,  ";
			sqlProduct += "仓储库存_批号备注主表.批次编号,  ";
			sqlProduct += "仓储库存_批号备注主表.采购订单号,   ";
			sqlProduct += "仓储库存_批号备注主表.采购订单行号,";
			sqlProduct += "仓储库存_批号备注主表.验收日期,   ";
			sqlProduct += "仓储库存_批号备注主表.有效日期,   ";
			sqlProduct += "仓储库存_批号备注主表.供应商编号,   ";
			sqlProduct += "生产控制_限额领料.子项编号,   ";
			sqlProduct += "生产控制_限额领料.批次编号,   ";
			sqlProduct += "物料档案_基本档案.物料名称,   ";
			sqlProduct += "基础信息_部门编号.部门名称,  ";
			sqlProduct += "基础信息_外协厂档案.简称,   ";
			sqlProduct += "基础信息_供应商档案.供应商简称,  ";
			sqlProduct += "物料档案_基本档案.物料规格";
			sqlProduct += " FROM 仓储库存_批号备注主表,  ";
			sqlProduct += "  生产控制_限额领料,   ";
			sqlProduct += "物料档案_基本档案,   ";
			sqlProduct += "基础信息_外协厂档案,   ";
			sqlProduct += "基础信息_部门编号,   ";
			sqlProduct += "基础信息_供应商档案  ";
			sqlProduct += "WHERE ( 仓储库存_批号备注主表.供应商编号 *= 基础信息_外协厂档案.外协厂编号) and  ";
			sqlProduct += "( 仓储库存_批号备注主表.供应商编号 *= 基础信息_部门编号.部门编号) and  ";
			sqlProduct += "( 仓储库存_批号备注主表.供应商编号 *= 基础信息_供应商档案.供应商编号) and  ";
			sqlProduct += "( 仓储库存_批号备注主表.采购订单号 *= 生产控制_限额领料.生产订单号) and  ";
			sqlProduct += "( 仓储库存_批号备注主表.采购订单行号 *= 生产控制_限额领料.生产订单行号) and  ";
			sqlProduct += "( 仓储库存_批号备注主表.物料编号 = 物料档案_基本档案.物料编号 ) and  ";
			// Both values are trimmed and have single quotes doubled. The *= conditions are outer
			// joins, so rows with no matching supplier, department, outside plant or production
			// order still count, while the material must exist in 物料档案_基本档案.
			sqlProduct += "( ( 仓储库存_批号备注主表.物料编号 = '" + txtMaterielID.Text.Trim().Replace("'", "''") + "' ) AND  ";
			sqlProduct += "( 仓储库存_批号备注主表.批次编号 = '" + txtLotNo.Text.Trim().Replace("'", "''") + "' ) )   ";
			sqlProduct += "ORDER BY 仓储库存_批号备注主表.验收单号 ASC,   ";
			sqlProduct += "仓储库存_批号备注主表.验收单行号 ASC  ";
			
			DBZenberia db = new DBZenberia();
			int count=0;
			try
			{ 
				// Any exception from the query is swallowed and count stays 0, so a failing query
				// ends in the no-data alert.
				count = db.ExecuteSelectCommand(sqlProduct,"销售订单_产品分析");
			}
			catch
			{}
			
			// Only the row count matters; the filled 销售订单_产品分析 table is not read in this method.
			if (count<1)
			{
				return false;
			}
			return true;
		}


		private void DoPrint_Product()
		{
			if (HaveProductData()== false)
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			//报表的处理
			ReportDocument source = new ReportDocument();
			source.Load( Server.MapPath(Request.ApplicationPath + "/inventory/Print/sourceA.rpt") );

			//公式的处理
			string formulaSlect = "";
			// The formula uses the same trimmed, quote-doubled material and lot values as the
			// check query.
			formulaSlect += "( ( " + "{仓储库存_批号备注主表.物料编号}" + " = '" + txtMaterielID.Text.Trim().Replace("'", "''") + "' ) AND  ";
			formulaSlect += "( " + "{仓储库存_批号备注主表.批次编号}" + " = '" + txtLotNo.Text.Trim().Replace("'", "''") + "' ) )   ";

			source.DataDefinition.RecordSelectionFormula = formulaSlect;

			//设置参数
			source = SetParameters(source);
			Session["reportSource"] = source;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
		
		//设置打印参数
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			//添加参数 
			ParameterValues parameters = new ParameterValues();
			ParameterDiscreteValue parameterDiscreteValue = new ParameterDiscreteValue();

			//登陆岗位，打印者的处理 
			string selectstr="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in " +
				"(select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")+"')";
			DBZenberia db =new DBZenberia();
			if(db.ExecuteSelectCommand(selectstr,"基础信息_岗位编号")>0)
			{
				parameterDiscreteValue.Value = db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				parameterDiscreteValue.Value = "";
			}
			parameters.Add(parameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(parameters);

			//打印范围的处理
			ParameterDiscreteValue parameterDiscreteValueX = new ParameterDiscreteValue();
			// The untrimmed box text goes into the range line; for material M001 and lot L9 it
			// reads [物料编号： M001][批号：L9].
			parameterDiscreteValueX.Value ="[物料编号： "+ txtMaterielID.Text+"]"+"[批号："+txtLotNo.Text+"]" ;
			// A new collection, so 打印范围 is applied with the range text only.
			parameters = new ParameterValues();
			parameters.Add(parameterDiscreteValueX);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(parameters);



			return source;
		}




		//数据检查
		private bool InspectData()
		{
			// The boxes are compared with the empty string exactly. A box holding only spaces
			// passes here, is trimmed to '' in the query, and then matches only rows whose value
			// is empty.
			if (txtMaterielID.Text == "")
			{
				JSUtil.Alert(this,"物料编号不能为空！");
				// Focus moves to the empty box. The material box is checked first, so when both
				// boxes are empty only its alert shows.
				JSUtil.Focus(this,"document.all.txtMaterielID");
				return false;
			}
			if (txtLotNo.Text == "")
			{
				JSUtil.Alert(this,"批号不能为空！");
				JSUtil.Focus(this,"document.all.txtLotNo");
				return false;
			}
			
			return true;
		}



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
		private void InitializeComponent(){    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.source_main_PreRender);

		}
		#endregion

		//ToolBar事件的处理
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text; btnExit uses CloseParent rather than
			// CloseWindow.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if (sender.ToString() == "ToolbarButton - btnOk")
			{		
				DealWithPrint();
				return;
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in the same order as the reorder page: the static page, then
				// help stored for source.aspx through Help.aspx, else the Info(1400) alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Print\\source.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath  + "/help/inventory/Print/source.htm", 250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/Print/source.aspx") == true)
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath  + "/CommonPage/Help.aspx?FileName=inventory/Print/source.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this, new brametra.ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}
		}

		private void source_main_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is registered again with the value posted in this request so the field
			// exists on the rendered page for the next double-click; the script from Page_Load
			// then empties it on the client.
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}

	}
}
