/*
 * Builds a printable shipment report for the current user from date and shipment-number ranges.
 * Page_Load handles three kinds of request: an OnEnterPress event, a return from a double-click
 * picker carrying clickedid, and a toolbar submit carrying action. The OnEnterPress and action
 * requests run DealWithPrint. DealWithPrint validates the inputs, runs the same filter as SQL to
 * confirm at least one row exists, and then loads printshipment_CR.rpt. The matching record
 * selection formula and three parameters are applied to the report, which is stored in
 * Session["reportSource"] before the browser is redirected to the common print page.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// printshipment_main 的摘要说明。
	/// </summary>
	public class printshipment_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		/// <summary>
		/// txtDate1 and txtShipmentID1 are optional lower bounds. txtDate2 and txtShipmentID2 are
		/// upper bounds that InspectData requires.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtShipmentID2;
		protected System.Web.UI.WebControls.TextBox txtShipmentID1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Inverted into the bDisplayBod report parameter: checked sends false and unchecked sends
		/// true.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox Cbox1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Each range box gets a client-side double-click handler. The chosen value is read
			// back from Session["BodID"] or Session["Date"] on a later request that carries
			// clickedid.
			txtShipmentID1.Attributes.Add("ondblclick", "return  dblClickShipmentID();"); 
			txtShipmentID2.Attributes.Add("ondblclick", "return  dblClickShipmentID();"); 
			txtDate1.Attributes.Add("ondblclick", "return  dblClickDate();"); 
			txtDate2.Attributes.Add("ondblclick", "return  dblClickDate();"); 

			// The form action is reset to the bare page URL before printing, so later posts do not
			// repeat the query-string event.
			if(Request.QueryString["Event"] == "OnEnterPress")
			{
				JSUtil.ExecuteBlock(this, "printshipment_main.action=\"printshipment_main.aspx\"");  
				DealWithPrint();			
			}

			// Session["BodID"] is tested before Session["Date"]. Any clickedid other than
			// "txtShipmentID1" fills txtShipmentID2, and any other than "txtDate1" fills txtDate2.
			// Each value is cleared after use so a later request cannot apply it again.
			if( Request["clickedid"] != null)
			{
				if(Session["BodID"] != null)
				{
					if( Request["clickedid"] == "txtShipmentID1")
					{
						txtShipmentID1.Text = Session["BodID"].ToString();
						Session["BodID"] = null;
					}
					else
					{
						txtShipmentID2.Text = Session["BodID"].ToString();
						Session["BodID"] = null;
					}
					// Returning here means a request that consumed a picker value never reaches
					// the print step below, even if it also carries action.
					return;
				}	
				else if(Session["Date"] != null)
				{
					if( Request["clickedid"] == "txtDate1")
					{
						txtDate1.Text = Session["Date"].ToString();
						Session["Date"] = null;
					}
					else
					{
						txtDate2.Text = Session["Date"].ToString();
						Session["Date"] = null;
					}
					return;
				}
				else
					JSUtil.ExecuteBlock(this, "printshipment_main.action=\"printshipment_main.aspx\"");  
			}
			
			// The toolbar print button posts with action=print. Any non-null value triggers
			// printing.
			if(Request.QueryString["action"]!=null)
			{
				JSUtil.ExecuteBlock(this, "printshipment_main.action=\"printshipment_main.aspx\"");  
				DealWithPrint();			
			}			
		}

		#region Custom Methods
		/// <summary>
		/// The order matters: invalid input stops with its own alert, an empty result stops with
		/// the no-data alert, and only then does DoPrint redirect away.
		/// </summary>
		private void DealWithPrint()
		{
			if(InspectData()== false) 
				return;  
			if(this.HaveData() == false)
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			DoPrint();
		}

		/// <summary>
		/// Stops at the first failing rule, alerting and moving focus to that box. The start date
		/// is checked only when it is non-empty, while the end date and end shipment number must be
		/// present. The start shipment number is not checked.
		/// </summary>
		private bool InspectData()
		{
			if(this.txtDate1.Text != "" && IVUtil.InspectDate(this.txtDate1.Text.Trim()) == false)
			{
				JSUtil.Alert(this,"起始出货日期输入有误！");
				JSUtil.Focus(this,"window.document.all.txtDate1");
				JAUtil.Select(this,"window.document.all.txtDate1");
				return false;
			}
			
			// The empty case is tested first, so InspectDate only sees a non-empty end date.
			if(this.txtDate2.Text == "")
			{
				JSUtil.Alert(this,"结束出货日期不能为空！");
				JSUtil.Focus(this,"window.document.all.txtDate2");
				return false;
			}
			else if(IVUtil.InspectDate(this.txtDate2.Text.Trim()) == false)
			{
				JSUtil.Alert(this,"结束出货日期输入有误！");
				JSUtil.Focus(this,"window.document.all.txtDate2");
				JAUtil.Select(this,"window.document.all.txtDate2");
				return false;
			}
			if(this.txtShipmentID2.Text == "")
			{
				JSUtil.Alert(this,"结束出货单号不能为空！");
				JSUtil.Focus(this,"window.document.all.txtShipmentID2");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Counts matching rows with the same conditions DoPrint applies, doubling single quotes in
		/// every value. If the query throws, RecordCount stays 0, so the caller reports it as no
		/// data.
		/// </summary>
		private bool HaveData()
		{
			string strSql = "select *";
			strSql += "   FROM   销售订单_出货主表";
			strSql += "   WHERE ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSql += "    ( 销售订单_出货主表.交易格式 = '1' ) AND ";
			// Each bound is wrapped as '{value} ', so an empty start value becomes a comparison
			// with a single space.
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND " ,txtDate1.Text.Trim().Replace("'", "''")); 
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND " ,txtDate2.Text.Trim().Replace("'", "''")); 	
			strSql += string.Format(" ( 销售订单_出货主表.出货单号 >='{0} ') AND " ,this.txtShipmentID1.Text.Trim().Replace("'", "''")); 	
			strSql += string.Format(" ( 销售订单_出货主表.出货单号 <='{0} ') AND " ,this.txtShipmentID2.Text.Trim().Replace("'", "''")); 	
			// Rows are limited to those whose 创建人 equals Session["uid"]. This page does not test
			// that key, and calling ToString on a null value throws.
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,this.Session["uid"].ToString().Replace("'", "''")); 			

			DBZenberia theData = new DBZenberia();
			int RecordCount=0;
			try
			{
				RecordCount = theData.ExecuteSelectCommand(strSql, "销售订单_出货主表");
			}
			catch
			{
				
			}
			if(RecordCount<1)
				return false;
			return true;
		}

		/// <summary>
		/// Repeats HaveData's filter in Crystal formula syntax: Mid instead of substring,
		/// {table.field} references and #...# date literals. An empty start date becomes 1900-1-1
		/// because the date literal cannot be empty. Response.Redirect ends the response, so this
		/// is the last step of the request.
		/// </summary>
		private void DoPrint()
		{	
			ReportDocument rptDoc = new ReportDocument();

			rptDoc.Load(Server.MapPath(this.Request.ApplicationPath + "/SalesOrder/Invoice/printshipment_CR.rpt"));

			string recordSelectionFormula = "";
			recordSelectionFormula += "    ( Mid({销售订单_出货主表.销售类型},1,1) = 'O' ) AND ";
			recordSelectionFormula += "    ( {销售订单_出货主表.交易格式} = '1' ) AND ";
			recordSelectionFormula += string.Format(" ( {0} >= #{1} #) AND ","{销售订单_出货主表.单据日期}",this.txtDate1.Text==""?"1900-1-1":this.txtDate1.Text.Trim() ); 	
			recordSelectionFormula += string.Format(" ( {0} <= #{1} #) AND ","{销售订单_出货主表.单据日期}", this.txtDate2.Text.Trim() ); 	
			recordSelectionFormula += string.Format(" ( {0} >='{1}') AND ","{销售订单_出货主表.出货单号}",this.txtShipmentID1.Text.Trim().Replace("'", "''")); 	
			recordSelectionFormula += string.Format(" ( {0} <='{1}') AND ","{销售订单_出货主表.出货单号}", this.txtShipmentID2.Text.Trim().Replace("'", "''") ); 	
			recordSelectionFormula += string.Format(" ( {0} ='{1}')  " ,"{销售订单_出货主表.创建人}", this.Session["uid"].ToString().Replace("'", "''")); 

			rptDoc.DataDefinition.RecordSelectionFormula = recordSelectionFormula;
			rptDoc = SetParameters(rptDoc);
			// The print page gets the configured document only through this Session key, so it
			// must be set before the redirect.
			Session["reportSource"] = rptDoc;
			Response.Redirect(UIUtil.GetCommonPagePath( Request) + "/Print/Default.htm");
		}
		/// <summary>
		/// Fills three report parameters by name on the same document and returns that instance.
		/// Each name must exist in printshipment_CR.rpt, or the lookup fails.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			//打印者
			ParameterValues parameterValues = new ParameterValues();			

			ParameterDiscreteValue parameterDiscreteValue = new ParameterDiscreteValue();
			// The printer value is 岗位名称 from the first returned row for the user's 岗位编号, or an
			// empty string when there is no match.
			string strSql = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" +Session["uid"].ToString().Replace("'", "''")+ "')";
	
			DBZenberia theData = new DBZenberia();
			if ( theData.ExecuteSelectCommand(strSql, "基础信息_岗位编号") > 0)
			{
				parameterDiscreteValue.Value = theData.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			  parameterDiscreteValue.Value = "";

			parameterValues.Add(parameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(parameterValues);

			//打印范围
			parameterValues = new ParameterValues();
			parameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Uses the raw, untrimmed box texts, so an empty start bound prints as a blank before
			// the "--".
			parameterDiscreteValue.Value = "[出货日期： " + this.txtDate1.Text + " --  " + this.txtDate2.Text + "]    [出货单号： " + this.txtShipmentID1.Text + " --  " + this.txtShipmentID2.Text + "]";

			parameterValues.Add(parameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(parameterValues); 

			parameterValues = new ParameterValues();
			parameterDiscreteValue = new ParameterDiscreteValue();
			
			if( Cbox1.Checked)			
			{
				parameterDiscreteValue.Value = false;
			}
			else
			{
				parameterDiscreteValue.Value = true;
			}
			parameterValues.Add(parameterDiscreteValue);
			source.DataDefinition.ParameterFields["bDisplayBod"].ApplyCurrentValues(parameterValues);

			return source;
		}
		#endregion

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by sender.ToString(), which has the form "ToolbarButton -
		/// &lt;id&gt;". Print posts this page's form back with action=print. Help first tries the
		/// static page, then a help entry known to DBUtil, and otherwise alerts
		/// ZenberiaDataBase.Info(1400).
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]", "printshipment_main.aspx?action=print");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\printshipment.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/printshipment.htm", 250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Invoice/printshipment.aspx") == true)
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/printshipment.aspx", 250);
				}
				else
				{
					ZenberiaDataBase MvarZenberiaDataBase = new ZenberiaDataBase ()	;
					JSUtil.Alert(this, MvarZenberiaDataBase.Info(1400) );
				}
			}
		}
	}
}
