/*
 * Collects a range filter for the consignment report and hands a configured Crystal ReportDocument
 * to a shared print page. On Init, myStatement attaches client script calls so that
 * double-clicking a range box opens a picker. A picker leaves its choice in session and reloads
 * this page with the clicked box id in the query string, and myEvent copies the choice into that
 * box on every load. DropDownList1 picks one of five range kinds and shows only that kind's pair
 * of boxes. The OK button checks the upper bound, builds a record selection formula for the chosen
 * kind, stores the report in Session["reportSource"] and redirects.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.Purchase.Print
{
	/// <summary>
	/// 报表打印参数输入页面
	/// </summary>
	public class consignment_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Shows the caption of the selected range kind, which DropDownList1_SelectedIndexChanged
		/// copies from the list on each change.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtQuerySelect;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// When checked, rows with status CL are kept in the report; when unchecked, they are
		/// filtered out.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		/// <summary>
		/// Each range kind has a pair of boxes: the suffix 1 box is the lower bound (&gt;=) and the
		/// suffix 2 box is the upper bound (&lt;=). Only the upper bound is required on OK.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
		protected System.Web.UI.WebControls.Label lblMaterialNum2;
		protected System.Web.UI.WebControls.Label lblMaterialNum1;
		protected System.Web.UI.WebControls.Label lblSalesOrderNum1;
		protected System.Web.UI.WebControls.Label lblSalesOrderNum2;
		protected System.Web.UI.WebControls.Label lblOrderNum1;
		protected System.Web.UI.WebControls.Label lblOrderNum2;
		protected System.Web.UI.WebControls.Label lblProvider1;
		protected System.Web.UI.WebControls.Label lblProvider2;
		protected System.Web.UI.WebControls.TextBox txtProvider2;
		protected System.Web.UI.WebControls.TextBox txtProvider1;
		protected System.Web.UI.WebControls.TextBox txtOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtOrderNum1;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.Label lblDate1;
		protected System.Web.UI.WebControls.Label lblDate2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Adds client-side script calls as raw HTML attributes; it runs from the Init handler, so
		/// the attributes are set on every request before rendering.
		/// </summary>
		private void myStatement()
		{
			txtQuerySelect.Attributes.Add("onfocus","queryselct()");
			// Both bounds of a pair call the same picker function; the clickedid query value read
			// in myEvent later decides which box receives the result.
			txtMaterialNum1.Attributes.Add("OnDblClick","SelectMaterial()");
			txtMaterialNum2.Attributes.Add("OnDblClick","SelectMaterial()");
			txtSalesOrderNum1.Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			txtSalesOrderNum2.Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			txtOrderNum1.Attributes.Add("OnDblClick","SelectOrderNum()");
			txtOrderNum2.Attributes.Add("OnDblClick","SelectOrderNum()");
			txtProvider1.Attributes.Add("OnDblClick","SelectProvider()");
			txtProvider2.Attributes.Add("OnDblClick","SelectProvider()");
			txtDate1.Attributes.Add("OnDblClick","SelectDate()");
			txtDate2.Attributes.Add("OnDblClick","SelectDate()");
			// The HaveDate() named here is a client script function, not the server method of the
			// same name; server-side date checking happens in myEvent from the dateonblur query
			// values.
			txtDate1.Attributes.Add("OnBlur","HaveDate()");
			txtDate2.Attributes.Add("OnBlur","HaveDate()");
		}


		//声明客户端事件
		private void myEvent()
		{
			//销售订单号的鼠标左键双击进来的。
			if (Session["mySelectedSellOrder"] != null)
			{
				((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedSellOrder"].ToString().Trim();
				// Clearing the key makes a picked value apply once; if it stayed set, every later
				// load would overwrite the clicked box again. The target box is found by the
				// clickedid query value, so the request that brings the pick must carry it.
				Session["mySelectedSellOrder"]=null;
			}

			//物料料号的鼠标左键双击进来的。
			if ((Session["mySelectedMaterielInMain2"] !=null) && (Session["mySelectedMaterielNameInMain2"]!=null))
			{
				((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
				// Both material keys must be present for this branch, and both are cleared,
				// although only the number is written into the box.
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}

			//订单编号的鼠标左键双击进来的。
			if ((Session["mySelectedOrderNum" ] !=null))
			{
				((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedOrderNum"].ToString().Trim();
				// Follows the same one-shot pattern for purchase order numbers: read once, then
				// cleared.
				Session["mySelectedOrderNum"]=null;
			}

			//供应商的鼠标左键双击进来的。
			if ((Session["mySelectedProvider"] !=null) && (Session["mySelectedProviderShort"]!=null))
			{
				((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedProvider"].ToString().Trim();
				// As with materials, the short name only gates the branch and is discarded; the
				// full provider value goes into the box.
				Session["mySelectedProvider"]=null;
				Session["mySelectedProviderShort"]=null;
			}

			//预交日期的鼠标左键双击进来的。
			if(Session["mySelectedData"] != null)
			{
				// Date picks use their own query key, dateclickedid, and only txtDate1 or txtDate2
				// are accepted; any other id leaves both boxes unchanged while the session value
				// is still cleared below.
				if (Request.QueryString["dateclickedid"] !=null)
				{
					switch (Request.QueryString["dateclickedid"].ToString())
					{
						case "txtDate1":
							txtDate1.Text=Session["mySelectedData"].ToString();
							break;
						case "txtDate2":
							txtDate2.Text=Session["mySelectedData"].ToString();
							break;
					}
				}
				//清除选定内容
				Session["mySelectedData"]=null;
			}

			//客户端失去焦点时条件检测（判断是否为日期型）
			if ((Request.QueryString["dateonblur"] !=null) && (Request.QueryString["dateonblurid"] !=null))
			{
                // This check runs on every load that carries both dateonblur values, postback or
                // not; an unparsable date makes HaveDate queue an alert as well as return false.
                if (HaveDate(Request.QueryString["dateonblur"].ToString().Trim()).Equals(false))
				{
					// Using as with the null check skips the refocus when the id names no TextBox
					// on this page.
					TextBox dateBox = Page.FindControl(Request.QueryString["dateonblurid"].ToString()) as TextBox;
					if (dateBox != null)
					{
						string strscript = "<script language=javascript>";
						// ClientID is the id the browser sees, so the script focuses and selects
						// the bad date for retyping.
						strscript +=string.Format("document.all.{0}.focus();document.all.{1}.select();",dateBox.ClientID, dateBox.ClientID);
						strscript +="</script>";
						// Appending DateTime.Now varies the key between registrations made at
						// different times; within one request, a repeated key keeps only the first
						// script.
						RegisterStartupScript("onblurdate"+ DateTime.Now.ToString(), strscript);	
					}
				}
			}
		}


		/// <summary>
		/// 日期合法性检测
		/// </summary>
		/// <param name="strs1">所要检测的日期，格式"1900-11-01"</param>
		/// <returns>合法(True)或者不合法(False)</returns>
		private bool HaveDate(string strs1)
		{
			// Returns true when DateTime.Parse accepts the text under the server's current
			// culture. Any exception, including one for null input, sets false and queues a client
			// alert on this page.
			bool flag=true;
	
			DateTime date=DateTime.Parse("1900-01-01");
			try
			{
				date=DateTime.Parse(strs1);
			}
			catch
			{
				flag=false;
				JSUtil.Alert(this,"输入的日期有误！");
			}	
						
			return flag;
		}

		private static string FormulaText(string value)
		{
			// Doubles each single quote so the value stays inside a single-quoted formula literal;
			// for example, A'B becomes A''B. Callers add the surrounding quotes.
			return value.Replace("'", "''");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// myEvent runs before the IsPostBack check, so picker results and date checks are
			// applied on first loads and on postbacks alike.
			myEvent();
			if (!this.IsPostBack )
			{
				// The first view matches the index 0 layout in DropDownList1_SelectedIndexChanged,
				// with only the material pair shown; keep the two in step if the layout changes.
				txtQuerySelect.Text ="物料";
				lblMaterialNum1.Visible=true;
				lblMaterialNum2.Visible=true;
				lblSalesOrderNum1.Visible=false;
				lblSalesOrderNum2.Visible=false;
				lblOrderNum1.Visible=false;
				lblOrderNum2.Visible=false;
				lblProvider1.Visible=false;
				lblProvider2.Visible=false;
				txtMaterialNum1.Visible =true;
				txtMaterialNum2.Visible=true;
				txtSalesOrderNum1.Visible=false;
				txtSalesOrderNum2.Visible=false;
				txtOrderNum1.Visible=false;
				txtOrderNum2.Visible =false;
				txtProvider1.Visible =false;
				txtProvider2.Visible =false;
				lblDate1.Visible =false;
				lblDate2.Visible=false;
				txtDate1.Visible=false;
				txtDate2.Visible=false;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must come first, because base.OnInit raises Init, and
			// consignment_frame_Init is attached only inside InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.consignment_frame_Init);

		}
		#endregion

		private void consignment_frame_Init(object sender, System.EventArgs e)
		{
			// Running in Init puts the client attributes on the boxes for every request, before
			// Load and rendering.
			myStatement();
		}

		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each branch below sets the visibility of all ten labels and ten boxes explicitly, so
			// the result doesn't depend on which kind was shown before; an index above 4 only
			// updates the caption.
			txtQuerySelect.Text=DropDownList1.SelectedItem.Text.ToString();
			// Index order is 0 material, 1 sales order, 2 purchase order, 3 provider, 4 date;
			// Toolbar1_ButtonClick relies on the same numbering.
			if (DropDownList1.SelectedIndex.Equals(0))
			{
				lblMaterialNum1.Visible=true;
				lblMaterialNum2.Visible=true;
				lblSalesOrderNum1.Visible=false;
				lblSalesOrderNum2.Visible=false;
				lblOrderNum1.Visible=false;
				lblOrderNum2.Visible=false;
				lblProvider1.Visible=false;
				lblProvider2.Visible=false;
				txtMaterialNum1.Visible =true;
				txtMaterialNum2.Visible=true;
				txtSalesOrderNum1.Visible=false;
				txtSalesOrderNum2.Visible=false;
				txtOrderNum1.Visible=false;
				txtOrderNum2.Visible =false;
				txtProvider1.Visible =false;
				txtProvider2.Visible =false;
				lblDate1.Visible =false;
				lblDate2.Visible=false;
				txtDate1.Visible=false;
				txtDate2.Visible=false;
				return;
			}
			if (DropDownList1.SelectedIndex.Equals(1))
			{
				lblMaterialNum1.Visible=false;
				lblMaterialNum2.Visible=false;
				lblSalesOrderNum1.Visible=true;
				lblSalesOrderNum2.Visible=true;
				lblOrderNum1.Visible=false;
				lblOrderNum2.Visible=false;
				lblProvider1.Visible=false;
				lblProvider2.Visible=false;
				txtMaterialNum1.Visible =false;
				txtMaterialNum2.Visible=false;
				txtSalesOrderNum1.Visible=true;
				txtSalesOrderNum2.Visible=true;
				txtOrderNum1.Visible=false;
				txtOrderNum2.Visible =false;
				txtProvider1.Visible =false;
				txtProvider2.Visible =false;
				lblDate1.Visible =false;
				lblDate2.Visible=false;
				txtDate1.Visible=false;
				txtDate2.Visible=false;
				return;
			}
			if (DropDownList1.SelectedIndex.Equals(2))
			{
				lblMaterialNum1.Visible=false;
				lblMaterialNum2.Visible=false;
				lblSalesOrderNum1.Visible=false;
				lblSalesOrderNum2.Visible=false;
				lblOrderNum1.Visible=true;
				lblOrderNum2.Visible=true;
				lblProvider1.Visible=false;
				lblProvider2.Visible=false;
				txtMaterialNum1.Visible =false;
				txtMaterialNum2.Visible=false;
				txtSalesOrderNum1.Visible=false;
				txtSalesOrderNum2.Visible=false;
				txtOrderNum1.Visible=true;
				txtOrderNum2.Visible =true;
				txtProvider1.Visible =false;
				txtProvider2.Visible =false;
				lblDate1.Visible =false;
				lblDate2.Visible=false;
				txtDate1.Visible=false;
				txtDate2.Visible=false;
				return;
			}
			if (DropDownList1.SelectedIndex.Equals(3))
			{
				lblMaterialNum1.Visible=false;
				lblMaterialNum2.Visible=false;
				lblSalesOrderNum1.Visible=false;
				lblSalesOrderNum2.Visible=false;
				lblOrderNum1.Visible=false;
				lblOrderNum2.Visible=false;
				lblProvider1.Visible=true;
				lblProvider2.Visible=true;
				txtMaterialNum1.Visible =false;
				txtMaterialNum2.Visible=false;
				txtSalesOrderNum1.Visible=false;
				txtSalesOrderNum2.Visible=false;
				txtOrderNum1.Visible=false;
				txtOrderNum2.Visible =false;
				txtProvider1.Visible =true;
				txtProvider2.Visible =true;
				lblDate1.Visible =false;
				lblDate2.Visible=false;
				txtDate1.Visible=false;
				txtDate2.Visible=false;
				return;
			}
			if (DropDownList1.SelectedIndex.Equals(4))
			{
				lblMaterialNum1.Visible=false;
				lblMaterialNum2.Visible=false;
				lblSalesOrderNum1.Visible=false;
				lblSalesOrderNum2.Visible=false;
				lblOrderNum1.Visible=false;
				lblOrderNum2.Visible=false;
				lblProvider1.Visible=false;
				lblProvider2.Visible=false;
				txtMaterialNum1.Visible =false;
				txtMaterialNum2.Visible=false;
				txtSalesOrderNum1.Visible=false;
				txtSalesOrderNum2.Visible=false;
				txtOrderNum1.Visible=false;
				txtOrderNum2.Visible =false;
				txtProvider1.Visible =false;
				txtProvider2.Visible =false;
				lblDate1.Visible =true;
				lblDate2.Visible=true;
				txtDate1.Visible=true;
				// The date branch is last, so it needs no return.
				txtDate2.Visible=true;
			}
		}

		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with fixed strings that include
		/// the button id, so a renamed button no longer matches any branch.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//按取消按钮
			if (sender.ToString() =="ToolbarButton - btnCancel")
			{
				// Cancel closes the parent window and builds no report.
				JSUtil.CloseParent(this);
			}
				//按OK按钮
			else if (sender.ToString() =="ToolbarButton - btnOK")
			{
				// Only the upper bound of the chosen pair is required. An empty lower bound in a
				// text range becomes '', and every value is >= '', so the range then starts from
				// the bottom.
				if (DropDownList1.SelectedIndex.Equals(0))
				{
					if (txtMaterialNum2.Text.ToString().Trim().Equals(""))
					{
						string strscript = "<script language=javascript>";
						strscript +="alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
						strscript +="</script>";
						// A failed check registers an alert-and-focus script and returns, so no
						// report is built on this postback.
						RegisterStartupScript("txtMaterialNum2"+ DateTime.Now.ToString(), strscript);	
						return;
					}
				}
				else if (DropDownList1.SelectedIndex.Equals(1))
				{
					if (txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
					{
						string strscript = "<script language=javascript>";
						strscript +="alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
						strscript +="</script>";
						RegisterStartupScript("txtSalesOrderNum2"+ DateTime.Now.ToString(), strscript);	
						return;
					}
				}
				else if (DropDownList1.SelectedIndex.Equals(2))
				{
					if (txtOrderNum2.Text.ToString().Trim().Equals(""))
					{
						string strscript = "<script language=javascript>";
						strscript +="alert('此栏位必须填入！');document.all.txtOrderNum2.focus();";
						strscript +="</script>";
						RegisterStartupScript("txtOrderNum2"+ DateTime.Now.ToString(), strscript);	
						return;
					}
				}
				else if (DropDownList1.SelectedIndex.Equals(3))
				{
					if (txtProvider2.Text.ToString().Trim().Equals(""))
					{
						string strscript = "<script language=javascript>";
						strscript +="alert('此栏位必须填入！');document.all.txtProvider2.focus();";
						strscript +="</script>";
						RegisterStartupScript("txtProvider2"+ DateTime.Now.ToString(), strscript);	
						return;
					}
				}
				else if (DropDownList1.SelectedIndex.Equals(4))
				{
					if (txtDate2.Text.ToString().Trim().Equals(""))
					{
						string strscript = "<script language=javascript>";
						strscript +="alert('此栏位必须填入！');document.all.txtDate2.focus();";
						strscript +="</script>";
						RegisterStartupScript("txtDate2"+ DateTime.Now.ToString(), strscript);	
						return;
					}
				}

				// The report branches use the same index numbering as the checks above, in a
				// different order; each loads the same .rpt file and differs only in the field it
				// tests.
				if (DropDownList1.SelectedIndex.Equals(0))
				{
					ReportDocument repDoc=new ReportDocument();
					// Server.MapPath resolves the report file under the application root.
					repDoc.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printconsignment.rpt"));
					// For example, with lower A, upper B and CheckBox1 unchecked, a row is printed
					// only if its material number lies between A and B inclusive, its status is
					// not CL, NA or BL, and its purchase type is not F.
					string rptSelectFormula= "{采购进货_订单子表.物料编号}>='"+FormulaText(txtMaterialNum1.Text.ToString().Trim()) +"' AND {采购进货_订单子表.物料编号}<='"+FormulaText(txtMaterialNum2.Text.ToString().Trim())+"'";
					if (CheckBox1.Checked.Equals(false))
					{
						// CL is excluded only while CheckBox1 is unchecked; NA, BL and purchase
						// type F are excluded in every case.
						rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'CL' ";
					}
					rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'NA' AND {采购进货_订单子表.状态}<> 'BL' AND {采购进货_订单子表.采购类型}<> 'F' ";
					repDoc.DataDefinition.RecordSelectionFormula =rptSelectFormula;
					// The loaded ReportDocument is kept in session under reportSource, where the
					// shared print page can pick it up after the redirect.
					Session["reportSource"]=repDoc;
					// Response.Redirect with a single argument ends the current response, so
					// nothing after it runs.
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
				}
				else if (DropDownList1.SelectedIndex.Equals(2))
				{
					ReportDocument repDoc=new ReportDocument();
					repDoc.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printconsignment.rpt"));
					// This branch uses the same pattern, testing the purchase order number field.
					string rptSelectFormula= "{采购进货_订单子表.采购订单号}>='"+FormulaText(txtOrderNum1.Text.ToString().Trim()) +"' AND {采购进货_订单子表.采购订单号}<='"+FormulaText(txtOrderNum2.Text.ToString().Trim())+"'";
					if (CheckBox1.Checked.Equals(false))
					{
						rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'CL' ";
					}
					rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'NA' AND {采购进货_订单子表.状态}<> 'BL' AND {采购进货_订单子表.采购类型}<> 'F' ";
					repDoc.DataDefinition.RecordSelectionFormula =rptSelectFormula;
					Session["reportSource"]=repDoc;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
				}
				else if (DropDownList1.SelectedIndex.Equals(1))
				{
					ReportDocument repDoc=new ReportDocument();
					repDoc.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printconsignment.rpt"));
					// This branch uses the same pattern, testing the sales order number field.
					string rptSelectFormula= "{采购进货_订单子表.销售订单号}>='"+FormulaText(txtSalesOrderNum1.Text.ToString().Trim()) +"' AND {采购进货_订单子表.销售订单号}<='"+FormulaText(txtSalesOrderNum2.Text.ToString().Trim())+"'";
					if (CheckBox1.Checked.Equals(false))
					{
						rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'CL' ";
					}
					rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'NA' AND {采购进货_订单子表.状态}<> 'BL' AND {采购进货_订单子表.采购类型}<> 'F' ";
					repDoc.DataDefinition.RecordSelectionFormula =rptSelectFormula;
					Session["reportSource"]=repDoc;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
				}
				else if (DropDownList1.SelectedIndex.Equals(3))
				{
					ReportDocument repDoc=new ReportDocument();
					repDoc.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printconsignment.rpt"));
					// This branch uses the same pattern, testing the provider field.
					string rptSelectFormula= "{采购进货_订单子表.供应商}>='"+FormulaText(txtProvider1.Text.ToString().Trim()) +"' AND {采购进货_订单子表.供应商}<='"+FormulaText(txtProvider2.Text.ToString().Trim())+"'";
					if (CheckBox1.Checked.Equals(false))
					{
						rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'CL' ";
					}
					rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'NA' AND {采购进货_订单子表.状态}<> 'BL' AND {采购进货_订单子表.采购类型}<> 'F' ";
					repDoc.DataDefinition.RecordSelectionFormula =rptSelectFormula;
					Session["reportSource"]=repDoc;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
				}
				else if (DropDownList1.SelectedIndex.Equals(4))
				{
					// An empty start date is replaced with a fixed early date, so the lower
					// comparison always has a literal.
					string tempDate =(txtDate1.Text.ToString().Trim() == ""? "1800-1-1" : txtDate1.Text.ToString().Trim());
					ReportDocument repDoc=new ReportDocument();
					repDoc.Load(Server.MapPath(Request.ApplicationPath + "/Purchase/Print/printconsignment.rpt"));
					// Dates are written between # delimiters, the date-literal form in Crystal
					// formulas; removing any typed # keeps the input from ending the literal
					// early.
					string rptSelectFormula= "{采购进货_订单子表.预交日期}>=#"+ tempDate.Replace("#","")+"# AND {采购进货_订单子表.预交日期}<=#"+txtDate2.Text.ToString().Trim().Replace("#","")+"#";
					if (CheckBox1.Checked.Equals(false))
					{
						rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'CL' ";
					}
					rptSelectFormula+="AND {采购进货_订单子表.状态}<> 'NA' AND {采购进货_订单子表.状态}<> 'BL' AND {采购进货_订单子表.采购类型}<> 'F' ";
					repDoc.DataDefinition.RecordSelectionFormula =rptSelectFormula;
					Session["reportSource"]=repDoc;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
				}
			}
			//帮助
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is used first; otherwise
				// the database is asked whether help exists for this page, and the shared
				// Help.aspx shows it.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Purchase\\Order\\consignment.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Order/consignment.htm",250);
				}
				else if (DBUtil.IsHelpExists("Purchase/Order/consignment.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/consignment.aspx",250);
				}
				else
				{
					//帮助文档还没有准备好！
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
