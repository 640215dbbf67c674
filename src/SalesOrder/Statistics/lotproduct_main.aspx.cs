/*
 * A report-request page that takes a customer-number range, a year range and an optional currency,
 * and then opens a Crystal report. A print starts from the toolbar's OK button or from a request
 * whose query string carries Event=OnEnterPress. The print path runs DealWithPrint, InspectData,
 * HaveClientData and DoPrint_Product in that order. DoPrint_Product loads the report, fills it
 * through SetParameters, places it in Session["reportSource"] and redirects to the shared print
 * page. On every load, Text_OnDlbClick copies a customer or currency value that was picked
 * elsewhere and left in Session into the text box named by the clickedid query value.
 */
namespace brametra.SalesOrder.Statistics
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.ReportSource;
	using CrystalDecisions.Shared;

	/// <summary>
	/// lotproduct_main 的摘要说明。
	/// </summary>
	public class lotproduct_main : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.TextBox txtCustom1;
		protected System.Web.UI.WebControls.TextBox txtCustom2;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// The Enter-press check runs before Text_OnDlbClick. A successful print ends in
		/// Response.Redirect, which by default ends the response, so the text-box fill-in does not
		/// run on that request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Request.QueryString["Event"] == "OnEnterPress")
			{
				// The injected script points the client form's action back at this page, so the
				// next post returns here.
				JSUtil.ExecuteBlock(this,"lotproduct_main.action=\"lotproduct_main.aspx\"");	
				DealWithPrint();
			}
			Text_OnDlbClick();
		}
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a SQL string literal, for example
		/// O'Neil becomes O''Neil. A null input is returned unchanged.
		/// </summary>
		private static string SqlQuote(string value)
		{
			if (value == null) return value;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Fills the report's parameters on the same ReportDocument it receives and returns that
		/// instance. 打印者 and 打印范围 are display values; the five @-prefixed parameters carry the
		/// query inputs.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
		
			ParameterValues myValues = new ParameterValues();
			ParameterDiscreteValue myDiscreteValue = new ParameterDiscreteValue();
			// 赋值“打印者”

			string mysqlcmd="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+SqlQuote((Session["uid"]).ToString())+"')";
			string Depart_name;
			DBZenberia mydb =new DBZenberia();

			// The return value is used as a row count. When the user's post lookup finds no row,
			// 打印者 gets an empty string.
			if(mydb.ExecuteSelectCommand(mysqlcmd,"基础信息_岗位编号") > 0)
			{
				Depart_name=mydb.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
				myDiscreteValue.Value=Depart_name;				
			}
			else
			{
				myDiscreteValue.Value="";				
			}


			myValues.Add(myDiscreteValue);
			
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myValues);
			
			//赋值查询条件

			ParameterDiscreteValue mydiscrete = new ParameterDiscreteValue();            

            string ls_type;
			string ls_data; 
          
			//查询条件赋值
			if ((txtType.Text.ToString())=="") 
			{
				ls_type="ALL";
			}
			else
			{
				ls_type=txtType.Text.ToString();
			}
			// Example: customers C001 and C099, years 2003 and 2004, and an empty currency give
			// "[客户编号： C001--C099][年度： 2003--2004][币别: ALL]".
			mydiscrete.Value="[客户编号： "+txtCustom1.Text+"--"+txtCustom2.Text+"][年度： "+txtYear1.Text+"--"+txtYear2.Text+"][币别: "+ls_type+"]";
		
			myValues.Clear();
			myValues.Add(mydiscrete);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(myValues);

			//传入参数
			ParameterDiscreteValue v_year1 = new ParameterDiscreteValue();   
			ParameterDiscreteValue v_year2 = new ParameterDiscreteValue(); 
			ParameterDiscreteValue v_customNum1 = new ParameterDiscreteValue(); 
			ParameterDiscreteValue v_customNum2 = new ParameterDiscreteValue(); 
			ParameterDiscreteValue v_type = new ParameterDiscreteValue(); 

			// This is reached only after HaveClientData has already parsed the same two year boxes
			// without error. int.Parse also accepts surrounding whitespace by default.
			v_year1.Value=int.Parse(txtYear1.Text);
			v_year2.Value=int.Parse(txtYear2.Text);
			v_customNum1.Value=txtCustom1.Text;
			v_customNum2.Value=txtCustom2.Text;
			v_type.Value=ls_type;

			myValues.Clear();
			myValues.Add(v_type);
			// myValues is cleared first, so @v_type receives only the currency code.
			source.DataDefinition.ParameterFields["@v_type"].ApplyCurrentValues(myValues);

			// source1 is cleared before each later Add, so each parameter gets only its own value.
			ParameterValues source1 = new ParameterValues();
			source1.Add(v_year1);
			source.DataDefinition.ParameterFields["@v_beginYear"].ApplyCurrentValues(source1);
			source1.Clear();
			source1.Add(v_year2);
			source.DataDefinition.ParameterFields["@v_endYear"].ApplyCurrentValues(source1);
			source1.Clear();
			source1.Add(v_customNum1);
			source.DataDefinition.ParameterFields["@v_customNum1"].ApplyCurrentValues(source1);
			source1.Clear();
			source1.Add(v_customNum2);
			source.DataDefinition.ParameterFields["@v_customNum2"].ApplyCurrentValues(source1);
			return source;
	
		}

		/// <summary>
		/// Writes Session["ClientID"] and then Session["Currency"] into the target box and nulls
		/// each key, so each picked value is used only once. If both keys are set, the currency
		/// value is written last and wins.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if (Request.QueryString["clickedid"]!=null)
			{
				if (Session["ClientID"] != null)
				{
					((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text = Session["ClientID"].ToString().Trim();
					Session["ClientID"] = null;
				}

				if (Session["Currency"] != null)
				{
					((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text = Session["Currency"].ToString().Trim();
					Session["Currency"] = null;
				}
				JSUtil.ExecuteBlock(this,"lotproduct_main.action=\"lotproduct_main.aspx\"");	
			}	
		}

		private void DoPrint_Client()
		{
			JSUtil.Alert(this,"");			
		}
		
		/// <summary>
		/// Returns true only when the report query finds at least one row. A year that fails to
		/// parse returns false. A failing query is swallowed, which leaves the count at 0 and also
		/// returns false.
		/// </summary>
		private bool HaveClientData()
		{
			string ls_type;
			//查询条件赋值
			if ((txtType.Text.ToString())=="") 
			{
				ls_type="ALL";
			}
			else
			{
				ls_type=txtType.Text.ToString();
			}
			int year1;
			int year2;
			try
			{
				year1=int.Parse(txtYear1.Text.ToString().Trim());
				year2=int.Parse(txtYear2.Text.ToString().Trim());
			}
			catch
			{
				return false;
			}
			// Each row carries tot1 and tot2: the sums of 预计销售金额 and 销售金额 over the whole customer
			// range and currency for that row's year and month. The years are inserted from the
			// parsed ints, so they need no quoting.
			string mysqlcmd="select 销售订单_客户货币.客户编号,   ";
			mysqlcmd=mysqlcmd + " 销售订单_客户货币.货币名称,     销售订单_客户货币.年,      销售订单_客户货币.月,   ";
			mysqlcmd=mysqlcmd + "  销售订单_客户货币.预计销售金额,销售订单_客户货币.销售金额, 基础信息_客户档案.客户名称 , ";
			mysqlcmd=mysqlcmd + " tot1 = ( select sum( a.预计销售金额)       ";
			mysqlcmd=mysqlcmd + "         from 销售订单_客户货币 a           ";
			mysqlcmd=mysqlcmd + "       where ( a.客户编号 >= '"+ SqlQuote(txtCustom1.Text.ToString())+"' ) and       ";
			mysqlcmd=mysqlcmd + "              ( a.客户编号 <= '"+ SqlQuote(txtCustom2.Text.ToString())+"' ) and     ";
			mysqlcmd=mysqlcmd + "             ( 'ALL' = '"+ SqlQuote(ls_type) +"' or        ";
			mysqlcmd=mysqlcmd + "                a.货币名称 = '"+ SqlQuote(ls_type) +"' ) and    ";
			mysqlcmd=mysqlcmd + "              ( a.年 = 销售订单_客户货币.年 ) and    ";
			mysqlcmd=mysqlcmd + "              ( a.月 = 销售订单_客户货币.月 ) ),  ";
			mysqlcmd=mysqlcmd + " tot2 = ( select sum( b.销售金额 )      ";
			mysqlcmd=mysqlcmd + "         from 销售订单_客户货币 b      ";
			mysqlcmd=mysqlcmd + "        where ( b.客户编号 >= '"+ SqlQuote(txtCustom1.Text.ToString())+"' ) and     ";
			mysqlcmd=mysqlcmd + "              ( b.客户编号 <= '"+ SqlQuote(txtCustom2.Text.ToString())+"' ) and   ";
			mysqlcmd=mysqlcmd + "              ( 'ALL' = '"+ SqlQuote(ls_type) +"' or  ";
			mysqlcmd=mysqlcmd + "                b.货币名称 = '"+ SqlQuote(ls_type) +"' ) and          ";
			mysqlcmd=mysqlcmd + "             ( b.年 = 销售订单_客户货币.年 ) and";
			mysqlcmd=mysqlcmd + "              ( b.月 = 销售订单_客户货币.月 ) )  ";
			mysqlcmd=mysqlcmd + "   from 销售订单_客户货币,         基础信息_客户档案  ";
			// *= is SQL Server's old left-outer-join syntax. Order rows without a matching 客户档案
			// record are kept, and their customer name is null. Rows where both amounts are 0 are
			// dropped.
			mysqlcmd=mysqlcmd + "  where ( 销售订单_客户货币.客户编号 *= 基础信息_客户档案.客户编号 ) and  ";
			mysqlcmd=mysqlcmd + "  ( ( 销售订单_客户货币.客户编号 >= '"+ SqlQuote(txtCustom1.Text.ToString())+"'  ) and  ";
			mysqlcmd=mysqlcmd + "  ( 销售订单_客户货币.客户编号 <= '"+ SqlQuote(txtCustom2.Text.ToString())+"' ) and  ";
			mysqlcmd=mysqlcmd + "  ( 'ALL' = '"+ SqlQuote(ls_type) +"' or  ";
			mysqlcmd=mysqlcmd + "  销售订单_客户货币.货币名称 = '"+ SqlQuote(ls_type) +"' ) and     销售订单_客户货币.年 >= "+year1.ToString()+" and  ";
			mysqlcmd=mysqlcmd + "  销售订单_客户货币.年 <= "+year2.ToString()+" and      (销售订单_客户货币.销售金额 <> 0 or  ";
			mysqlcmd=mysqlcmd + "  销售订单_客户货币.预计销售金额 <> 0) )   ";
			mysqlcmd=mysqlcmd + "  order by 销售订单_客户货币.客户编号 asc,    销售订单_客户货币.货币名称 asc,   ";
			mysqlcmd=mysqlcmd + "  销售订单_客户货币.年 asc,     销售订单_客户货币.月 asc   ";		
			
			DBZenberia mydb =new DBZenberia();
			int recordcount=0;
			try
			{
			 // Any exception from the query is ignored here, and recordcount stays 0.
			 recordcount=mydb.ExecuteSelectCommand(mysqlcmd,"客户货币_客户档案");
			}
			catch
			{}

			
			if (recordcount<1) 
				return false;
			return true;
		}

		private void DoPrint_Product()
		{
			// An empty result stops the print with an alert before the report file is loaded.
			bool flag=HaveClientData();
			if (!flag) 
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}


			ReportDocument mydoc=new ReportDocument();
			// The .rpt path is resolved from the application root, so it does not depend on where
			// this page is mounted.
			mydoc.Load(Server.MapPath(Request.ApplicationPath+ "/SalesOrder/Statistics/lotproduct_CR1.rpt"));
			mydoc=SetParameters(mydoc);
			// The loaded and filled ReportDocument is kept in Session for the print page that the
			// redirect opens.
			Session["reportSource"] = mydoc;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
			


		}		

		/// <summary>
		/// Only the end customer number is required. An empty start number makes the &gt;= ''
		/// comparison match every customer up to the end number. The year check rejects only the
		/// case where both boxes are empty, and then each box is validated on its own.
		/// </summary>
		private bool InspectData()
		{
			if (txtCustom2.Text.ToString().Trim()=="") 
			{
				JSUtil.Alert(this,"结束客户编号不能为空！");
				JSUtil.Focus(this,"document.all.txtCustom2");
				return false;
			}
			
			if ((txtYear2.Text.ToString().Trim()=="")&&(txtYear1.Text.ToString().Trim()=="")) 
			{
				JSUtil.Alert(this,"年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}

			if (!IVUtil.InspectYear(txtYear1.Text.ToString().Trim()) || !IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}

			return true;
		}

		/// <summary>
		/// The shared entry point for both the Enter-press path and the OK button. Validation must
		/// pass before any database or report work starts.
		/// </summary>
		private void DealWithPrint()
		{
			if (!InspectData()) return;
			DoPrint_Product();
		}

		/// <summary>
		/// Buttons are told apart by the string form of sender. Any button other than btnOK and
		/// btnExit does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				this.DealWithPrint();
			}
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
		}
	}
}
