/*
 * Prints a material-requisition report with Crystal Reports, either for one production order
 * (ddlPrint index 0) or for a range of order and line pairs (index 1). A print runs on the
 * toolbar's OK button or when the query string has Event=OnEnterPress. DealWithPrint validates the
 * boxes and runs a SQL query to check that matching rows exist. It then loads the .rpt, sets its
 * record selection formula and parameters, stores the ReportDocument in Session["reportSource"]
 * and redirects to the shared print page. The order boxes are filled over two requests: a
 * HiddenCommon value naming the kind opens a chooser dialog, ViewState["KindCommon"] remembers the
 * kind, and a later request reads the pick from Session["thingNumber"]. For range prints, ShowAll
 * and DataGridPro_TOtable build theDTable, whose cost columns are summed into report parameters.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
using System.IO;



namespace brametra.Production.MaterielPrint
{
	/// <summary>
	/// printorder_frame 的摘要说明。
	/// </summary>
	public class printorder_frame : System.Web.UI.Page
	{
		#region 变量！
		/// <summary>
		/// Per-material cost rows built by ShowAll and priced by DataGridPro_TOtable, addressed by
		/// position: 0 material number, 2 unit price, 3 standard quantity, 4 standard cost, 5
		/// actual quantity, 6 actual cost, 7 difference; ShowAll replaces this instance with the
		/// query's table.
		/// </summary>
		protected System.Data.DataTable theDTable=new DataTable();
		/// <summary>
		/// Scratch result of the cost lookup for one material, replaced on every loop pass in
		/// DataGridPro_TOtable.
		/// </summary>
		protected System.Data.DataTable theDTable1=new DataTable();
		#endregion

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStartSeqID;
		protected System.Web.UI.WebControls.TextBox txtEndSeqID;
		protected System.Web.UI.WebControls.TextBox txtStartProductID;
		protected System.Web.UI.WebControls.TextBox txtEndProductID;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on the first request only: it wires the double-click choosers and starts in
			// single-order mode, clearing the range marker that ddlPrint_SelectedIndexChanged sets
			// for index 1.
			if(!this.IsPostBack)
			{	
				txtStartProductID.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtStartProductID.Attributes.Add("title","双击选择");
				txtEndProductID.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtEndProductID.Attributes.Add("title","双击选择");
				InEnabledDepartmentID();
				Session["txtproductionSeq"]=null;
			}

			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				// Points the form's action at the page without the query string, so later posts do
				// not carry Event=OnEnterPress and print again.
				JSUtil.ExecuteBlock(this,"printorder_frame.action=\"printorder_frame.aspx\"");
				DealWithPrint();
			}	

			// Runs on every request, after any print. The script then blanks the client's
			// HiddenCommon, which PreRender writes back with this request's value, so the next
			// post does not ask for the dialog again.
			EventDealWith();
			JSUtil.ExecuteBlock(this,"printorder_frame.HiddenCommon.value=\"\"");			
		}		

		private void EventDealWith()
		{
			// Second phase of the chooser: ViewState["KindCommon"] was set when the dialog opened,
			// and Session["thingNumber"] is a string[] with the order number at [0] and the line
			// number at [1]. Both are cleared so each pick is used once, and while a pick is
			// pending any HiddenCommon request is ignored.
			if(Session["thingNumber"]!=null && this.ViewState["KindCommon"]!=null)//如果从弹出的窗口选择后返回，取出选择的具体内容赋值给文本框
			{															
				switch(this.ViewState["KindCommon"].ToString())
				{
					case("起始单号"):
						txtStartProductID.Text=((string[])Session["thingNumber"])[0].ToString();
						// The start line number is copied only in range mode, where its box is
						// shown; the end case copies both values because its boxes exist only in
						// that mode.
						if(this.ddlPrint.SelectedIndex == 1)
						{
							txtStartSeqID.Text=((string[])Session["thingNumber"])[1].ToString();
						}
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case("结束单号"):
						txtEndProductID.Text=((string[])Session["thingNumber"])[0].ToString();
						txtEndSeqID.Text=((string[])Session["thingNumber"])[1].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}			
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				// First phase: a HiddenCommon value naming a box opens the chooser; any other
				// value does nothing.
				switch(Request["HiddenCommon"])
				{
					case("起始单号"):					
						JSUtil.OpenDialog(this,"queryorder_choose.aspx",380,520,"printorder_frame");
						this.ViewState["KindCommon"]="起始单号";
						break;
					case("结束单号"):					
						JSUtil.OpenDialog(this,"queryorder_choose.aspx",380,520,"printorder_frame");
						this.ViewState["KindCommon"]="结束单号";
						break;
				}
			}
		}

		private void DealWithPrint()
		{
			// InspectData shows its own alert and focus, so a failed check just stops here.
			if(!InspectData())
				return;

			// Index 0 prints one order and index 1 prints a range; any other index prints nothing.
			switch(this.ddlPrint.SelectedIndex)
			{
				case(0):
					DoPrint_Product();
					break;
				case(1):
					DoPrint_ProductSeq();
					break;
			}
		
		}

		private void DoPrint_ProductSeq()
		{
			// The SQL check must match the formula below, or the alert and the printed rows
			// disagree.
			if(!HaveProductSeqData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			ReportDocument theRD = new ReportDocument();

			theRD.Load(Server.MapPath(Request.ApplicationPath + "/Production/MaterielPrint/printorderB.rpt"));

			string strFormula = "";

			// FormulaNumber yields null for text that is not an integer, and the branches below
			// write False in its place.
			string startSeq = FormulaNumber(this.txtStartSeqID.Text.Trim());
			string endSeq = FormulaNumber(this.txtEndSeqID.Text.Trim());

			strFormula += string.Format("({0}> '{1}' or ",
				"{生产控制_已审订单.生产订单号}" ,FormulaText(this.txtStartProductID.Text.Trim()));
			strFormula += string.Format("({0} = '{1}' and ",
				"{生产控制_已审订单.生产订单号}",FormulaText(this.txtStartProductID.Text.Trim()));
			// With no valid start line, the equal-order branch becomes False, so only orders
			// strictly after the start order are kept; the end bound works the same way.
			if(startSeq != null)
				strFormula += string.Format("{0} >= {1} ))and  ",
					"{生产控制_已审订单.行号}",startSeq);
			else
				strFormula += "False ))and  ";
			strFormula += string.Format("({0}< '{1}' or ",
				"{生产控制_已审订单.生产订单号}",FormulaText(this.txtEndProductID.Text.Trim()));
			strFormula += string.Format("({0} = '{1}' and ",
				"{生产控制_已审订单.生产订单号}",FormulaText(this.txtEndProductID.Text.Trim()));
			if(endSeq != null)
				strFormula += string.Format("{0} <= {1} ))and  ",
					"{生产控制_已审订单.行号}",endSeq);
			else
				strFormula += "False ))and  ";
			strFormula += string.Format("({0} = '{1}' or  ",
				"{生产控制_已审订单.类型}","C");
			strFormula += string.Format(" {0} = '{1}')",
				"{生产控制_已审订单.类型}","M");
			theRD.DataDefinition.RecordSelectionFormula = strFormula;
			// Parameters are applied after the formula; SetParameters returns the same document it
			// is given.
			theRD = SetParameters(theRD);

			Session["reportSource"] = theRD;
			// The print page reads the report from Session["reportSource"]; Response.Redirect ends
			// this response, so nothing after it runs.
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Mirrors the range formula in SQL. Here SqlNumber writes NULL for an invalid line number,
		/// and a comparison with NULL is never true, which matches the False used in the formula.
		/// </summary>
		private bool HaveProductSeqData()
		{
			string findSQL =" SELECT  生产控制_已审订单.生产订单号 ,";
			findSQL += "inv10100_a.物料名称 ,           生产控制_已审订单.生产数量 ,";
			findSQL += "           生产控制_限额领料.子项编号 ";
			findSQL += "FROM 物料档案_基本档案 inv10100_a ,";
			findSQL += "         生产控制_已审订单 ,           生产控制_限额领料 ,";
			findSQL += "         物料档案_基本档案 inv10100_b,物料档案_成本档案  ";
			findSQL += " WHERE ( 生产控制_已审订单.物料编号 = inv10100_a.物料编号 ) and ";
			findSQL += "( 生产控制_限额领料.子项编号=物料档案_成本档案.物料编号) and ";
			findSQL += "( 生产控制_限额领料.子项编号 = inv10100_b.物料编号 ) and ";
			findSQL += "         ( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and ";
			findSQL += "( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
			// The join also needs a 物料档案_成本档案 row for each child material, so orders whose
			// materials lack one count as no data.
			findSQL += "         (生产控制_已审订单.生产订单号 > '"+SqlText(this.txtStartProductID.Text.Trim())+"' or";
			findSQL += "(生产控制_已审订单.生产订单号 = '"+SqlText(this.txtStartProductID.Text.Trim())+"' and ";
			findSQL += "( 生产控制_已审订单.行号 >= "+SqlNumber(this.txtStartSeqID.Text.Trim())+")) ) and  ";
			findSQL += "(生产控制_已审订单.生产订单号 < '"+SqlText(this.txtEndProductID.Text.Trim()) +"'  or     ";
			findSQL += "(生产控制_已审订单.生产订单号 = '"+SqlText(this.txtEndProductID.Text.Trim()) +"' and ";
			findSQL += "( 生产控制_已审订单.行号 <= "+SqlNumber(this.txtEndSeqID.Text.Trim()) +")) ) and ";
			findSQL += "         (生产控制_已审订单.类型 = 'C' or  ";
			findSQL += "( 生产控制_已审订单.类型 = 'M') ) ";
			findSQL += "ORDER BY 生产控制_已审订单.生产订单号          ASC,           生产控制_已审订单.行号          ASC, ";
			findSQL += "生产控制_限额领料.子项编号          ASC ";

			DBZenberia db=new DBZenberia();
			int count=0;
			try
			{
				count=db.ExecuteSelectCommand(findSQL, "销售订单_产品分析");
			}
			catch 
			{}

			if(count <1)
				return false;

			return true;
		}

		private void DoPrint_Product()
		{
			if(!HaveProductData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			ReportDocument theRD = new ReportDocument();
			theRD.Load(Server.MapPath(Request.ApplicationPath + "/Production/MaterielPrint/printorder.rpt"));

			string strFormula = "";			
			// Example: order A100 gives ( {order} = 'A100' ) and ({type} = 'C' or {type} = 'M').
			strFormula += string.Format(" (  {0} = '{1}' ) and ",
				"{生产控制_已审订单.生产订单号}",FormulaText(this.txtStartProductID.Text.Trim()));
			strFormula += string.Format("({0} = '{1}'  or  ",
				"{生产控制_已审订单.类型}","C");
			strFormula += string.Format(" {0} = '{1}'  )",
				"{生产控制_已审订单.类型}","M");

			theRD.DataDefinition.RecordSelectionFormula = strFormula;
			theRD = SetParameters(theRD);		

			Session["reportSource"] = theRD;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Fills the report's named parameters, which must exist in the loaded .rpt. The three cost
		/// totals are set only for index 1, so only printorderB.rpt is expected to declare them.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues PrintInfo = new ParameterValues();
			ParameterDiscreteValue parameterDiscreteValue0 = new ParameterDiscreteValue();
			
			// Looks up the job title of the signed-in user; Session["uid"] must be set, because
			// ToString on a null entry throws.
			string sqlStr = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlText(this.Session["uid"].ToString())+"')";
			DBZenberia myData=new DBZenberia();
			if(myData.ExecuteSelectCommand(sqlStr,"基础信息_岗位编号") >0)
			{
				parameterDiscreteValue0.Value=myData.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
				parameterDiscreteValue0.Value="";


			PrintInfo.Add(parameterDiscreteValue0);
			// PrintInfo is replaced before each later parameter, so each is applied with its own
			// value only.
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(PrintInfo);

			ParameterDiscreteValue parameterDiscreteValue = new ParameterDiscreteValue();
			// The range text uses the boxes as typed, without trimming.
			switch(this.ddlPrint.SelectedIndex)
			{
				case(0):
					parameterDiscreteValue.Value = "[生产订单号： "+ this.txtStartProductID.Text +"]";
					break;
				case(1):					
					parameterDiscreteValue.Value = "[起始 生产订单号： "+ this.txtStartProductID.Text + "行号：" +
						this.txtStartSeqID.Text + "][结束 生产订单号： "+
						this.txtEndProductID.Text +"行号：" + this.txtEndSeqID.Text + "]";
					break;
			}


			PrintInfo = new ParameterValues();
			PrintInfo.Add(parameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(PrintInfo);

			if(this.ddlPrint.SelectedIndex == 1)
			{
				// 填充datatable
				ShowAll();
				DataGridPro_TOtable();

				ParameterDiscreteValue parameterDiscreteValue2 = new ParameterDiscreteValue();
				// Columns 4, 6 and 7 hold standard cost, actual cost and difference.
				parameterDiscreteValue2.Value = sum(4);
				PrintInfo = new ParameterValues();
				PrintInfo.Add(parameterDiscreteValue2);
				source.DataDefinition.ParameterFields["标准成本总计"].ApplyCurrentValues(PrintInfo);

				ParameterDiscreteValue parameterDiscreteValue3 = new ParameterDiscreteValue();
				parameterDiscreteValue3.Value = sum(6);
				PrintInfo = new ParameterValues();
				PrintInfo.Add(parameterDiscreteValue3);
				source.DataDefinition.ParameterFields["实际成本总计"].ApplyCurrentValues(PrintInfo);

				ParameterDiscreteValue parameterDiscreteValue4 = new ParameterDiscreteValue();
				parameterDiscreteValue4.Value = sum(7);
				PrintInfo = new ParameterValues();
				PrintInfo.Add(parameterDiscreteValue4);
				source.DataDefinition.ParameterFields["差异成本总计"].ApplyCurrentValues(PrintInfo);
			}
			
			return source;
		}

		/// <summary>
		/// Adds column k of theDTable; an empty table gives 0.
		/// </summary>
		private decimal sum(int k)
		{
			decimal sum=0;			
			for(int i=0;i<this.theDTable.Rows.Count;i++)
			{
				// DataGridPro_TOtable stores the products as text, and CellDecimal turns them back
				// into numbers; rows it never priced keep 0.
				sum = sum + CellDecimal(this.theDTable.Rows[i][k]);
			}

			return sum;
		}

		/// <summary>
		/// Reads a cell as a decimal; null, DBNull and empty text give 0.
		/// </summary>
		private static decimal CellDecimal(object value)
		{
			if(value == null || value == DBNull.Value || value.ToString().Trim() == "")
				return 0;
			return Convert.ToDecimal(value);
		}

		private void ShowAll()
		{
			string findSQL = "";

			// Zero columns are created so DataGridPro_TOtable can fill them by index. DISTINCT
			// includes the order and line, so one material can appear once per order line. This
			// query accepts types P, W, M and C, wider than the C and M check before printing.
			findSQL  = "Select Distinct 生产控制_限额领料.子项编号 as 领用物料编号 ,";
			findSQL += " 物料名称=(select  物料档案_基本档案.物料名称 from 物料档案_基本档案  where  生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号),";
			findSQL += "单价=0.0,";
			findSQL += "生产控制_限额领料.应领数量 as 标准用量 ,";
			findSQL += "标准成本=0.0,";
			findSQL += "生产控制_限额领料.已领数量 as 实际用量 , ";
			findSQL += "实际成本=0.0,";
			findSQL += "差异成本=0.0,";
			findSQL += "生产控制_限额领料.生产订单号 as 领料订单号 ,生产控制_限额领料.生产订单行号 as 领料行号";
			findSQL += "  FROM 物料档案_基本档案 inv10100_a , ";
			findSQL += "生产控制_已审订单 ,           生产控制_限额领料 ,";
			findSQL += "物料档案_基本档案 inv10100_b,物料档案_成本档案 ";
			findSQL += " WHERE ( 生产控制_已审订单.物料编号 = inv10100_a.物料编号 ) and ";
			findSQL += "( 生产控制_限额领料.子项编号 = inv10100_b.物料编号 ) and  ";
			findSQL += "( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and ";
			findSQL += "( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
			findSQL += "(生产控制_已审订单.生产订单号 > '"+SqlText(this.txtStartProductID.Text.Trim())+"' or ";
			findSQL += "(生产控制_已审订单.生产订单号 = '"+SqlText(this.txtStartProductID.Text.Trim())+"' ";
			findSQL += " and ( 生产控制_已审订单.行号 >= "+SqlNumber(this.txtStartSeqID.Text.Trim())+")) ) and  ";
			findSQL += "(生产控制_已审订单.生产订单号 < '"+SqlText(this.txtEndProductID.Text.Trim()) +"' or     ";
			findSQL += "(生产控制_已审订单.生产订单号 = '"+SqlText(this.txtEndProductID.Text.Trim()) +"' and ";
			findSQL += "( 生产控制_已审订单.行号 <= "+SqlNumber(this.txtEndSeqID.Text.Trim()) +")) ) ";
			findSQL += " and (生产控制_已审订单.类型 = 'P' or ( 生产控制_已审订单.类型 = 'W') or ( 生产控制_已审订单.类型 = 'M') or ( 生产控制_已审订单.类型 = 'C' ) ) ";
			findSQL += "   ORDER BY 生产控制_限额领料.子项编号 ";
				
			DBZenberia myData=new DBZenberia();
			myData.ExecuteSelectCommand(findSQL,"仓储库存_平均成本");
			theDTable.Clear();
			// The reference now points at the query's table; the earlier table is not reused.
			theDTable=myData.theDataSet.Tables["仓储库存_平均成本"];
		}

		private void DataGridPro_TOtable()	
		{				
			string findSQL="";	

			// With no rows, all totals stay 0.
			if(this.theDTable.Rows.Count == 0)
			{
				return;
			}
			for(int i=0;i < this.theDTable.Rows.Count;i++)
			{
				string number=this.theDTable.Rows[i][0].ToString();
				

				// The lookup filters only by material, not by this row's order. The first returned
				// row decides the price: 平均成本 (column 2) for type P, otherwise 计划成本 (column 0).
				findSQL =" SELECT 物料档案_成本档案.计划成本 ,";
				findSQL += "生产控制_已审订单.类型 ,物料档案_成本档案.平均成本  ";
				findSQL += " FROM 物料档案_基本档案 inv10100_a , ";
				findSQL += "生产控制_已审订单 ,生产控制_限额领料 ,";
				findSQL += "物料档案_基本档案 inv10100_b,物料档案_成本档案 ";
				findSQL += "WHERE ( 生产控制_已审订单.物料编号 = inv10100_a.物料编号 ) and  (物料档案_成本档案.物料编号=inv10100_b.物料编号) and";
				findSQL += "( 生产控制_限额领料.子项编号 = inv10100_b.物料编号 ) and";
				findSQL +="( 生产控制_限额领料.子项编号 = '"+SqlText(number)+"' ) and";
				findSQL += "( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and ";
				findSQL +="( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
				findSQL +="(生产控制_已审订单.类型 = 'P'or ( 生产控制_已审订单.类型 = 'W') or ( 生产控制_已审订单.类型 = 'M') or ( 生产控制_已审订单.类型 = 'C')  ) ";
           			
				DBZenberia myData=new DBZenberia();
				myData.ExecuteSelectCommand(findSQL,"仓储库存_平均成本");
				theDTable1.Clear();
				theDTable1=myData.theDataSet.Tables["仓储库存_平均成本"];

				if( this.theDTable1.Rows.Count != 0)
				{
					if(this.theDTable1.Rows[0][1].ToString() == "P")
					{
						this.theDTable.Rows[i][2] = CellDecimal(this.theDTable1.Rows[0][2]);
					}
					else
					{
						this.theDTable.Rows[i][2] = CellDecimal(this.theDTable1.Rows[0][0]);
					}
				
					// Example: price 2.5, standard quantity 10 and actual quantity 12 give a
					// standard cost of 25, an actual cost of 30 and a difference of -5.
					this.theDTable.Rows[i][4] = (CellDecimal(this.theDTable.Rows[i][3]) * CellDecimal(this.theDTable.Rows[i][2])).ToString();
					this.theDTable.Rows[i][6] = (CellDecimal(this.theDTable.Rows[i][5]) * CellDecimal(this.theDTable.Rows[i][2])).ToString();
					this.theDTable.Rows[i][7] = (CellDecimal(this.theDTable.Rows[i][4]) - CellDecimal(this.theDTable.Rows[i][6])).ToString();
				}	
						
			}

		}

		/// <summary>
		/// Counts the child materials of the exact start order with type C or M; a query error
		/// counts as no data, as in HaveProductSeqData.
		/// </summary>
		private bool HaveProductData()
		{
			string findSQL = "SELECT  distinct  生产控制_已审订单.生产订单号 ,";
			findSQL += "生产控制_限额领料.子项编号";
			findSQL += " FROM 物料档案_基本档案 ,";
			findSQL += " 生产控制_已审订单 ,   生产控制_限额领料, 物料档案_成本档案 ";
			findSQL += " WHERE (物料档案_成本档案.物料编号=物料档案_基本档案.物料编号) and ";
			findSQL += " (  生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号 ) and  ";
			findSQL += " ( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and";
			findSQL += "( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and";
			findSQL += " ( ( 生产控制_已审订单.生产订单号 = '"+SqlText(this.txtStartProductID.Text.Trim())+"' ) and ";
			findSQL += "(生产控制_已审订单.类型 = 'C' or ";
			findSQL += "( 生产控制_已审订单.类型 = 'M') ) )";
			findSQL += "ORDER BY 生产控制_限额领料.子项编号          ASC ";

			DBZenberia db=new DBZenberia();
			int count=0;
			try
			{
				count=db.ExecuteSelectCommand(findSQL, "销售订单_产品分析");
			}
			catch 
			{}

			if(count <1)
				return false;

			return true;
		}

		private bool InspectData()
		{
			// Range mode checks only that the end order is non-empty, and does not trim it; single
			// mode checks the trimmed start order.
			if(this.ddlPrint.SelectedIndex == 1)
			{
				if(this.txtEndProductID.Text =="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtEndProductID");
					return false;
				}
			}
			else
			{
				if(this.txtStartProductID.Text.ToString().Trim() =="")
				{
					JSUtil.Alert(this,"产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtStartProductID");
					return false;
				}
			}	

			return true;
		}

		/// <summary>
		/// Doubles single quotes so the value stays inside a SQL '...' literal: O'B becomes O''B.
		/// Null gives "".
		/// </summary>
		private static string SqlText(string value)
		{
			if(value == null)
				return "";
			return value.Replace("'","''");
		}

		/// <summary>
		/// Returns the parsed integer in canonical form, so "007" becomes "7". Text that is not an
		/// integer gives NULL, so the comparison matches no rows.
		/// </summary>
		private static string SqlNumber(string value)
		{
			int number;
			if(value != null && int.TryParse(value, out number))
				return number.ToString();
			return "NULL";
		}

		/// <summary>
		/// Same quote doubling for a string literal inside a Crystal formula.
		/// </summary>
		private static string FormulaText(string value)
		{
			if(value == null)
				return "";
			return value.Replace("'","''");
		}

		/// <summary>
		/// Returns null instead of NULL, because the formula callers write False for a missing
		/// number.
		/// </summary>
		private static string FormulaNumber(string value)
		{
			int number;
			if(value != null && int.TryParse(value, out number))
				return number.ToString();
			return null;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The handlers must be wired before base.OnInit runs, so that Load and PreRender reach
			// them.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.printorder_frame_PreRender);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(); OK takes the same print
			// path as the Enter key.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnOk")
			{
				DealWithPrint();
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The static help file is tried first, then help registered in the database;
				// otherwise message 1400 from Info is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\MaterielPrint\\printorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Production/MaterielPrint/printorder.htm",250);
				}
				else if(DBUtil.IsHelpExists("Production/MaterielPrint/printorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/MaterielPrint/printorder.aspx",250);
				}
				else
				{
					ZenberiaDataBase db = new ZenberiaDataBase();
					JSUtil.Alert(this,db.Info(1400));
				}
			}
		}

		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Switching modes toggles the visible boxes; Session["txtproductionSeq"] is present
			// only while range mode is selected.
			switch(this.ddlPrint.SelectedIndex)
			{
				case(0):
					InEnabledDepartmentID();
					Session["txtproductionSeq"]=null;
					break;
				case(1):
					EnabledDepartmentID();
					Session.Add("txtproductionSeq","txtproductionSeq");
					break;
			}		
		}

		/// <summary>
		/// Single-order mode shows only the start order box and hides every label that belongs to
		/// the range.
		/// </summary>
		private void InEnabledDepartmentID()
		{
			this.Label4.Visible = false;
			this.Label5.Visible = false;
			this.Label6.Visible = false;
			this.Label7.Visible = false;
			this.Label8.Visible = false;
			this.txtStartProductID.Visible = true;
			this.txtEndProductID.Visible = false;
			this.txtStartSeqID.Visible = false;
			this.txtEndSeqID.Visible = false;		
		}

		/// <summary>
		/// Range mode shows both order boxes and both line boxes and sets Label3 back to black.
		/// </summary>
		private void EnabledDepartmentID()
		{
			this.Label4.Visible = true;
			this.Label5.Visible = true;
			this.Label6.Visible = true;
			this.Label7.Visible = true;
			this.Label8.Visible = true;
			this.txtStartProductID.Visible = true;
			Label3.ForeColor = Color.Black;
			this.txtEndProductID.Visible = true;
			this.txtStartSeqID.Visible = true;
			this.txtEndSeqID.Visible = true;	
		}

		private void printorder_frame_PreRender(object sender, System.EventArgs e)
		{
			// Writes HiddenCommon back on every render with the posted value, so the field exists
			// for the script that blanks it.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}


	}
}
