/*
 * Builds a printed report of stored inventory documents for one document kind, a document-number
 * range and a date range. The kind is chosen by the position of the selected radio button. Three
 * if-chains follow the same index order: the picker filter in Page_Load, the SQL in
 * IsHaveDataToPrint and the report file and formula in ExecutePrint. Picker dialogs round-trip
 * through the posted HiddenCommon field, the KindCommon view-state key and Session. The OK button
 * validates the ranges and then counts matching rows; when there are any, ExecutePrint loads the
 * Crystal report, SetParameters fills its parameters, and the report is handed over in
 * Session["reportSource"] before a redirect to the shared print page.
 */
using System;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DataTransformService;

namespace brametra.inventory.Print
{
	/// <summary>
	/// State is split three ways: view state remembers which box awaits a picker value, and Session
	/// carries picker results, the picker's where-filter and the finished report.
	/// </summary>
	public class billofdocument_frame : Page
	{
		/// <summary>
		/// Only the index of the selected item matters. Items 0 to 10 each have a branch in all
		/// three if-chains, and anything else, including no selection, falls to the last branch.
		/// Reordering the items changes every chain at once.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartOddnumber;
		protected System.Web.UI.WebControls.TextBox txtEndOddnumber;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.HtmlControls.HtmlGenericControl FONT1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.DataTable DTable;

		/// <summary>
		/// Runs on every request. It redirects anonymous users, wires double-click on first load,
		/// then either consumes a returned picker value or opens a picker named by HiddenCommon. It
		/// never does both in one request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid both count as not signed in. SetParameters later relies on
			// uid being present.
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))         
				
			{
				
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
				
			}

			// The onDblClick attributes are kept in view state, so adding them once on the first
			// load is enough. Each passes the same key string that the HiddenCommon switch below
			// matches.
			if (!IsPostBack)
			{
				
				txtStartOddnumber.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('"+"起始单据编号"+"')");
				txtEndOddnumber.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('"+"结束单据编号"+"')");
				txtStartDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('"+"起始单据日期"+"')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('"+"结束单据日期"+"')");
			}
			// A value in Session means a picker dialog has just returned. KindCommon, saved when
			// the dialog was opened, says which box the value belongs to. Each case clears both
			// the key and the Session value so the next postback does not copy it again. A value
			// left by another page's picker, with no KindCommon here, is not taken for a return.
			if (this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "Oddnumber"]!=null)
			{
				switch((String)this.ViewState["KindCommon"])
				{
					case "起始单据编号":
						this.txtStartOddnumber.Text=Session["Oddnumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Oddnumber"]=null;
						break;
					case "结束单据编号":
						this.txtEndOddnumber.Text=Session["Oddnumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Oddnumber"]=null;
						break;
					case "起始单据日期":
						this.txtStartDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "结束单据日期":
						this.txtEndDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
				}
			}
			else if ((Request["HiddenCommon"]!=null)&&(Request["HiddenCommon"]!=""))
			{	
				switch(Request["HiddenCommon"])
				{
					case "起始单据日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"billofdocument_frame");
						this.ViewState["KindCommon"]="起始单据日期";
						break;
					case "结束单据日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"billofdocument_frame");
						this.ViewState["KindCommon"]="结束单据日期";
						break;
					case "起始单据编号":
					case "结束单据编号":
						// Both number boxes share one filter, chosen by the selected kind, which
						// the number picker reads from Session. Indexing Items[10] needs at least
						// eleven items unless an earlier item is already selected.
						if( RadioButtonList1.Items[0].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '6101','7301' ) ) ";
						}
						else if(RadioButtonList1.Items[1].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '6102','7302' ) ) ";
						}
						else if(RadioButtonList1.Items[2].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '6301','7501' ) ) ";
						}
						else if(RadioButtonList1.Items[3].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '6302','7502' ) ) ";
						}
						else if(RadioButtonList1.Items[4].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '6303','7503' ) ) ";
						}
						else if(RadioButtonList1.Items[5].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '8101','9101' ) ) ";
						}
						else if(RadioButtonList1.Items[6].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '8102','9102' ) ) ";
						}
						else if(RadioButtonList1.Items[7].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '7101' ) ) ";
						}
						else  if(RadioButtonList1.Items[8].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( '7102' ) ) ";
						}
						else if(RadioButtonList1.Items[9].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( 'TFO' ) ) ";
						}
						else if(RadioButtonList1.Items[10].Selected == true )
						{
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( 'ADJI' ) ) ";
						}
						else
						{
								// Reached for any selection past index 10 and also when nothing is
								// selected.
								Session["strWhere"] = "( 仓储库存_业务主表.业务编号 in ( 'OBS' ) ) ";
						}

						// Opens the number picker only after strWhere is stored, so the dialog
						// sees the filter for the current kind.
						JSUtil.OpenDialog(this,"billofdocument_business_choose.aspx",380,520,"billofdocument_frame");
						// Stores the raw HiddenCommon value, so whichever number box was
						// double-clicked is the one filled when the value returns.
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
			}
			// Clears HiddenCommon on the client after every load. Without this, the next ordinary
			// postback would post the same key again and reopen the picker.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].billofdocument_frame.HiddenCommon.value=\"\"");

		}

		/// <summary>
		/// Assembles a kind-specific SELECT, adds the shared join and range conditions, and runs it
		/// only to learn whether any row matches. It prints only when the count is at least one.
		/// Toolbar1_ButtonClick has already checked that the end number and end date are filled and
		/// that both dates parse.
		/// </summary>
		private void IsHaveDataToPrint()
		{
			string strAccessCmd="";

			// Each branch ends inside a WHERE clause, so the text appended after the chain can
			// start with "and". The chosen columns and joins differ per kind, but the filtered
			// code pair mirrors the strWhere and formula chains.
			if( RadioButtonList1.Items[0].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号  when '6101'  then (select 基础信息_供应商档案.供应商简称   from 基础信息_供应商档案   where 仓储库存_业务主表.业务单位 = 基础信息_供应商档案.供应商编号)" ;
				strAccessCmd=strAccessCmd+"   when '7301'   then (select 基础信息_外协厂档案.简称   from 基础信息_外协厂档案   where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号)"		;							
				strAccessCmd=strAccessCmd+"   else ''   end )";
				strAccessCmd=strAccessCmd+"FROM 仓储库存_业务子表,仓储库存_业务主表 ";
				// This branch and the next join the two business tables only through the
				// conditions added after the chain, with no third table.
				strAccessCmd=strAccessCmd+" where (仓储库存_业务子表.业务编号 = '6101' OR   仓储库存_业务子表.业务编号 = '7301') ";		
				
			}
			else  if( RadioButtonList1.Items[1].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+" 到货日期 = ( case 仓储库存_业务子表.业务编号 ";
				strAccessCmd=strAccessCmd+" when '6102'  ";
				strAccessCmd=strAccessCmd+"  then (select 仓储库存_采购记录.到货日期 " ;
				strAccessCmd=strAccessCmd+"     from 仓储库存_采购记录 " ;
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务子表.采购订单号 = 仓储库存_采购记录.单据编号 and " ;
				strAccessCmd=strAccessCmd+"    仓储库存_业务子表.采购订单行号 = 仓储库存_采购记录.单据行号 )  ";
				strAccessCmd=strAccessCmd+" when '7302'" ;
				strAccessCmd=strAccessCmd+"  then (select 外协加工_外协记录.到货日期 ";
				strAccessCmd=strAccessCmd+"    from 外协加工_外协记录 " ;
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务子表.采购订单号 = 外协加工_外协记录.单据编号 and " ;
				strAccessCmd=strAccessCmd+"    仓储库存_业务子表.采购订单行号 = 外协加工_外协记录.单据行号 )  " ;
				strAccessCmd=strAccessCmd+"  else '' " ;
				strAccessCmd=strAccessCmd+"   end )," ;
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号 ";      
				strAccessCmd=strAccessCmd+"  when '6102'   " ;
				strAccessCmd=strAccessCmd+"  then (select 基础信息_供应商档案.供应商简称 " ;
				strAccessCmd=strAccessCmd+"      from 基础信息_供应商档案 " ;
				strAccessCmd=strAccessCmd+"      where 仓储库存_业务主表.业务单位 = 基础信息_供应商档案.供应商编号)  " ;
				strAccessCmd=strAccessCmd+"  when '7302'  " ;
				strAccessCmd=strAccessCmd+"  then (select 基础信息_外协厂档案.简称 " ;
				strAccessCmd=strAccessCmd+"        from 基础信息_外协厂档案 " ;
				strAccessCmd=strAccessCmd+"      where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号) " ;
				strAccessCmd=strAccessCmd+"  else '' " ;
				strAccessCmd=strAccessCmd+"  end )                   " ;
				strAccessCmd=strAccessCmd+"   FROM 仓储库存_业务子表, 仓储库存_业务主表  ";
				strAccessCmd=strAccessCmd+" where (仓储库存_业务子表.业务编号 = '6102' OR   仓储库存_业务子表.业务编号 = '7302') ";
	
			}
			else  if( RadioButtonList1.Items[2].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.发票日期, 仓储库存_业务子表.批次编号, 仓储库存_业务子表.发票号码,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,";
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号 ";
				strAccessCmd=strAccessCmd+"   when '6301'   then (select 基础信息_供应商档案.供应商简称 ";
				strAccessCmd=strAccessCmd+"   from 基础信息_供应商档案 ";
				strAccessCmd=strAccessCmd+"   where 仓储库存_业务主表.业务单位 = 基础信息_供应商档案.供应商编号)  ";
				strAccessCmd=strAccessCmd+"   when '7501'  then (select 基础信息_外协厂档案.简称 ";
				strAccessCmd=strAccessCmd+"    from 基础信息_外协厂档案 ";
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号) ";
				strAccessCmd=strAccessCmd+"    else '' ";
				strAccessCmd=strAccessCmd+"   end ) ";
				// The LEFT OUTER JOIN keeps sub-table rows that have no match in 物料档案_数量档案, with
				// their 辅助单位 left null.
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表  LEFT OUTER JOIN     物料档案_数量档案 ON (仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" where (仓储库存_业务子表.业务编号 = '6301' OR   仓储库存_业务子表.业务编号 = '7501')  ";
			}
			else  if( RadioButtonList1.Items[3].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.发票日期, 仓储库存_业务子表.批次编号, 仓储库存_业务子表.发票号码,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,";
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号 ";
				strAccessCmd=strAccessCmd+"   when '6302'   then (select 基础信息_供应商档案.供应商简称 ";
				strAccessCmd=strAccessCmd+"   from 基础信息_供应商档案 ";
				strAccessCmd=strAccessCmd+"   where 仓储库存_业务主表.业务单位 = 基础信息_供应商档案.供应商编号)  ";
				strAccessCmd=strAccessCmd+"   when '7502'  then (select 基础信息_外协厂档案.简称 ";
				strAccessCmd=strAccessCmd+"    from 基础信息_外协厂档案 ";
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号) ";
				strAccessCmd=strAccessCmd+"    else '' ";
				strAccessCmd=strAccessCmd+"   end ) ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表  LEFT OUTER JOIN     物料档案_数量档案 ON (仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" where (仓储库存_业务子表.业务编号 = '6302' OR  仓储库存_业务子表.业务编号 = '7502')  ";
			}
			else  if( RadioButtonList1.Items[4].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.发票日期, 仓储库存_业务子表.批次编号, 仓储库存_业务子表.发票号码,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,";
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号 ";
				strAccessCmd=strAccessCmd+"   when '6303'   then (select 基础信息_供应商档案.供应商简称 ";
				strAccessCmd=strAccessCmd+"   from 基础信息_供应商档案 ";
				strAccessCmd=strAccessCmd+"   where 仓储库存_业务主表.业务单位 = 基础信息_供应商档案.供应商编号)  ";
				strAccessCmd=strAccessCmd+"   when '7503'  then (select 基础信息_外协厂档案.简称 ";
				strAccessCmd=strAccessCmd+"    from 基础信息_外协厂档案 ";
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号) ";
				strAccessCmd=strAccessCmd+"    else '' ";
				strAccessCmd=strAccessCmd+"   end ) ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表  LEFT OUTER JOIN     物料档案_数量档案 ON (仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" where (仓储库存_业务子表.业务编号 = '6303' OR  仓储库存_业务子表.业务编号 = '7503')  ";
			}
			else  if( RadioButtonList1.Items[5].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.批次编号,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,";
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号 ";
				strAccessCmd=strAccessCmd+"   when '8101'   then (select 基础信息_部门编号.部门名称 ";
				strAccessCmd=strAccessCmd+"   from 基础信息_部门编号 ";
				strAccessCmd=strAccessCmd+"   where 仓储库存_业务主表.业务单位 = 基础信息_部门编号.部门编号)  ";
				strAccessCmd=strAccessCmd+"   when '9101'  then (select 基础信息_外协厂档案.简称 ";
				strAccessCmd=strAccessCmd+"    from 基础信息_外协厂档案 ";
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号) ";
				strAccessCmd=strAccessCmd+"    else '' ";
				strAccessCmd=strAccessCmd+"   end ) ";
				// Here, unlike the branches for indexes 2 to 4, the join to 物料档案_数量档案 is an inner
				// join in the WHERE clause, so rows without a match drop out of the count.
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表 , 物料档案_数量档案 ";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" and (仓储库存_业务子表.业务编号 = '8101' OR  仓储库存_业务子表.业务编号 = '9101')";
			}
			else  if( RadioButtonList1.Items[6].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.批次编号,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,";
				strAccessCmd=strAccessCmd+"  简称 = ( case 仓储库存_业务子表.业务编号 ";
				strAccessCmd=strAccessCmd+"   when '8102'   then (select 基础信息_部门编号.部门名称 ";
				strAccessCmd=strAccessCmd+"   from 基础信息_部门编号 ";
				strAccessCmd=strAccessCmd+"   where 仓储库存_业务主表.业务单位 = 基础信息_部门编号.部门编号)  ";
				strAccessCmd=strAccessCmd+"   when '9102'  then (select 基础信息_外协厂档案.简称 ";
				strAccessCmd=strAccessCmd+"    from 基础信息_外协厂档案 ";
				strAccessCmd=strAccessCmd+"    where 仓储库存_业务主表.业务单位 = 基础信息_外协厂档案.外协厂编号) ";
				strAccessCmd=strAccessCmd+"    else '' ";
				strAccessCmd=strAccessCmd+"   end ) ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表 , 物料档案_数量档案 ";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" and (仓储库存_业务子表.业务编号 = '8102' OR  仓储库存_业务子表.业务编号 = '9102')";
			}
			else  if( RadioButtonList1.Items[7].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.批次编号,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,基础信息_部门编号.部门名称 ";
				// The department lookup is a LEFT OUTER JOIN, so a main-table row whose 业务单位
				// matches no department is still counted, with a null 部门名称.
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务子表 , 物料档案_数量档案,仓储库存_业务主表  LEFT OUTER JOIN  基础信息_部门编号 ON ( 仓储库存_业务主表.业务单位 = 基础信息_部门编号.部门编号)";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) and  ( 仓储库存_业务子表.业务编号 = '7101' )";	
			}
			else  if( RadioButtonList1.Items[8].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号,仓储库存_业务子表.行号,仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_业务子表.物料编号,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,仓储库存_业务子表.原因码,仓储库存_业务子表.采购数量,仓储库存_业务主表.单据日期,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务主表.业务单位,仓储库存_业务子表.业务编号,仓储库存_业务主表.有无订单, ";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.批次编号,仓储库存_业务子表.辅助量, 物料档案_数量档案.辅助单位,基础信息_部门编号.部门名称 ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务子表 , 物料档案_数量档案,仓储库存_业务主表  LEFT OUTER JOIN  基础信息_部门编号 ON ( 仓储库存_业务主表.业务单位 = 基础信息_部门编号.部门编号)";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) and  ( 仓储库存_业务子表.业务编号 = '7102' )";	
			}
			else  if( RadioButtonList1.Items[9].Selected == true )
			{
				strAccessCmd="select 仓储库存_业务子表.单据编号 ,仓储库存_业务子表.行号 ,仓储库存_业务子表.物料编号 ,仓储库存_业务子表.库存单位 ,仓储库存_业务主表.调入仓库 ,";
				strAccessCmd=strAccessCmd+" 仓储库存_业务子表.原因码 ,仓储库存_业务子表.采购数量 ,仓储库存_业务主表.单据日期 ,仓储库存_业务子表.业务编号 ,仓储库存_业务子表.批次编号 ,";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.辅助量 ,物料档案_数量档案.辅助单位 ,仓储库存_业务主表.调出仓库 ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表 , 物料档案_数量档案 ";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				// Among all branches, only this one also requires 有无订单 = 'R'.
				strAccessCmd=strAccessCmd+" and (仓储库存_业务子表.业务编号 = 'TFO') and  ( 仓储库存_业务主表.有无订单 = 'R')";
			}
			else if( RadioButtonList1.Items[10].Selected == true )
			{
				strAccessCmd=" select 仓储库存_业务子表.单据编号 ,仓储库存_业务子表.行号 ,仓储库存_业务子表.物料编号 ,仓储库存_业务子表.库存单位 ,仓储库存_业务子表.调入仓库 ,";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.原因码 ,仓储库存_业务子表.采购数量 ,仓储库存_业务主表.单据日期 ,仓储库存_业务子表.业务编号 ,仓储库存_业务子表.批次编号 ,";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.辅助量 ,物料档案_数量档案.辅助单位 ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表 , 物料档案_数量档案 ";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" and (仓储库存_业务子表.业务编号 = 'ADJI')";
			}
			else
			{
				strAccessCmd=" select 仓储库存_业务子表.单据编号 ,仓储库存_业务子表.行号 ,仓储库存_业务子表.物料编号 ,仓储库存_业务子表.库存单位 ,仓储库存_业务子表.调入仓库 ,";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.原因码 ,仓储库存_业务子表.采购数量 ,仓储库存_业务主表.单据日期 ,仓储库存_业务子表.业务编号 ,仓储库存_业务子表.批次编号 ,";
				strAccessCmd=strAccessCmd+"  仓储库存_业务子表.辅助量 ,物料档案_数量档案.辅助单位 ";
				strAccessCmd=strAccessCmd+" FROM 仓储库存_业务主表,仓储库存_业务子表 , 物料档案_数量档案 ";
				strAccessCmd=strAccessCmd+" where ( 仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号 ) ";
				strAccessCmd=strAccessCmd+" and (仓储库存_业务子表.业务编号 = 'OBS')";
			}
			
			// Joins sub-table rows to their main-table row on the two columns named alike in both
			// tables. It also opens a parenthesis that closes at the end of the date condition.
			strAccessCmd=strAccessCmd+" and ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and  ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) and ( ";
			// Both bounds are string comparisons on the trimmed text, with each single quote
			// doubled. An empty start number gives >= '', which places no lower limit. For
			// example, O'B becomes O''B inside the literal.
			strAccessCmd=strAccessCmd+String.Format(" ( 仓储库存_业务子表.单据编号 >= '{0}') and ( 仓储库存_业务子表.单据编号 <= '{1}') and ",this.txtStartOddnumber.Text.Trim().Replace("'","''"),this.txtEndOddnumber.Text.Trim().Replace("'","''"));
			
			// A blank start date becomes 1900-1-1 0:0:0.000, so only the end date limits the
			// range. The end date is not defaulted because the caller has already required it.
			strAccessCmd=strAccessCmd+String.Format(" ( 仓储库存_业务主表.单据日期 >= '{0}' ) and  ( 仓储库存_业务主表.单据日期 <= '{1}' ))",this.txtStartDate.Text.Trim()==""?"1900-1-1 0:0:0.000":this.txtStartDate.Text.Trim().Replace("'","''"),txtEndDate.Text.Trim().Replace("'","''"));
			strAccessCmd=strAccessCmd+" ORDER BY 仓储库存_业务子表.业务编号 ASC ,仓储库存_业务子表.单据编号 ASC,仓储库存_业务子表.行号 ASC  ";
			
			DBZenberia TheDbAccess=new DBZenberia();
			int count=0; 
			
			// Any exception from the query leaves count at 0, so a failed query shows the same
			// no-data alert as an empty result. The return value is treated as a row count.
			try{count=TheDbAccess.ExecuteSelectCommand(strAccessCmd,"仓储库存_业务子表");}
			catch{}
			if (count<1)
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
			else
				ExecutePrint();
		}

		/// <summary>
		/// Loads the .rpt file matching the selected kind, builds a Crystal record-selection
		/// formula that repeats the number, date and code filters, sets the report parameters and
		/// passes the report to the print page through Session. It is reached only from
		/// IsHaveDataToPrint after at least one row was found.
		/// </summary>
		private void ExecutePrint()
		{
			ReportDocument report=new ReportDocument();
			// The file chosen for each index must stay paired with the codes the formula chain
			// below filters, because the file path is the only kind-specific part of the report.
			if( RadioButtonList1.Items[0].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_receivematerial.rpt"));
			}
			else if( RadioButtonList1.Items[1].Selected == true)
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_receivematerialandwithdraw.rpt"));
			}
			else if( RadioButtonList1.Items[2].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_testreceivematerial_in.rpt"));
			}
			else if( RadioButtonList1.Items[3].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_testdirect_in.rpt"));
			}
			else if( RadioButtonList1.Items[4].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_testandwithdraw.rpt"));
			}
			else if( RadioButtonList1.Items[5].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_takematerial.rpt"));
			}
			else if( RadioButtonList1.Items[6].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_withdrawmaterial.rpt"));
			}
			else if( RadioButtonList1.Items[7].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_inputdepot.rpt"));
			}
			else if( RadioButtonList1.Items[8].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_withdraw_restrict.rpt"));
			}
			else if( RadioButtonList1.Items[9].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_moveappropriation.rpt"));
			}
			else if( RadioButtonList1.Items[10].Selected == true )
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_adjust.rpt"));
			}
			else
			{
				report.Load(Server.MapPath(Request.ApplicationPath+"/inventory/Print/billofdocument_reject.rpt"));
			}

			string strAccessCmd="";
			
			// The field reference is passed as a format argument instead of being written into the
			// format string. Its literal braces would otherwise be read as a format item and throw
			// a FormatException.
			strAccessCmd+=String.Format(" ( {0} >='{1}') AND ","{仓储库存_业务子表.单据编号}",txtStartOddnumber.Text.Trim().Replace("'","''"));
			strAccessCmd+=String.Format(" ( {0} <='{1}') AND ","{仓储库存_业务子表.单据编号}",txtEndOddnumber.Text.Trim().Replace("'","''"));
			// Date bounds use Crystal's #...# date literals and are not quote-escaped. Both
			// strings have already passed Convert.ToDateTime. A blank start becomes 1900-1-1, here
			// without a time part.
			strAccessCmd+=String.Format(" ( {0} >=#{1}# ) AND ","{仓储库存_业务主表.单据日期}",this.txtStartDate.Text.Trim()==""?"1900-1-1":this.txtStartDate.Text.Trim());
			strAccessCmd+=String.Format(" ( {0} <=#{1}# ) AND ","{仓储库存_业务主表.单据日期}",txtEndDate.Text.Trim());

			// Each line above ends in AND, so this chain must always append one final condition
			// for the formula to stay well-formed. The else branch guarantees that.
			if( RadioButtonList1.Items[0].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '6101' OR   {仓储库存_业务子表.业务编号} = '7301' )";
			}
			else  if( RadioButtonList1.Items[1].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '6102' OR   {仓储库存_业务子表.业务编号} = '7302' )";
			}
			else  if( RadioButtonList1.Items[2].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '6301' OR   {仓储库存_业务子表.业务编号} = '7501' )";
			}
			else  if( RadioButtonList1.Items[3].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '6302' OR   {仓储库存_业务子表.业务编号} = '7502' )";
			}
			else  if( RadioButtonList1.Items[4].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '6303' OR   {仓储库存_业务子表.业务编号} = '7503' )";
			}
			else  if( RadioButtonList1.Items[5].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '8101' OR   {仓储库存_业务子表.业务编号} = '9101' )";
			}
			else  if( RadioButtonList1.Items[6].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '8102' OR   {仓储库存_业务子表.业务编号} = '9102' )";
			}
			else  if( RadioButtonList1.Items[7].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '7101')";
			}	
			else  if( RadioButtonList1.Items[8].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = '7102' )";
			}	
			else  if( RadioButtonList1.Items[9].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = 'TFO' )";
			}	
			else  if( RadioButtonList1.Items[10].Selected == true )
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = 'ADJI' )";
			}	
			else
			{
				strAccessCmd+="({仓储库存_业务子表.业务编号} = 'OBS' )";
			}		
	

			// The formula filters the report's own data at print time. The SQL count earlier only
			// decides whether to get this far.
			report.DataDefinition.RecordSelectionFormula=strAccessCmd;

			// Parameters must be applied after Load, because the parameter fields come from the
			// loaded file.
			report=SetParameters(report);
			
			// The redirect target has no other way to receive the report object, so it is stored
			// in Session first.
			Session["reportSource"]=report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Fills the two report parameters: the signed-in user's position name and a text summary
		/// of the requested ranges. It returns the same ReportDocument it was given.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues parametervalues=new ParameterValues();
			ParameterDiscreteValue firstparameterdiscretevalue =new ParameterDiscreteValue();
			// Looks up the position through the user account stored in uid, with quotes doubled.
			// The subquery form still works if the account row is missing, and then returns no
			// rows.
			string sqlstrcmd="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia dbhexie=new DBZenberia();
			// With no matching row the printer parameter becomes an empty string, so Rows[0] is
			// read only when at least one row exists.
			if(dbhexie.ExecuteSelectCommand(sqlstrcmd,"基础信息_岗位编号")>0)
				firstparameterdiscretevalue.Value=dbhexie.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			else
				firstparameterdiscretevalue.Value="";
			parametervalues.Add(firstparameterdiscretevalue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(parametervalues);

			ParameterDiscreteValue seconddiscretevalue=new ParameterDiscreteValue();
			// Uses the box texts as typed, untrimmed and without the 1900 default. A blank start
			// therefore shows as empty in the printed range while the queries used the default.
			seconddiscretevalue.Value="[单据编号： "+this.txtStartOddnumber.Text+"   --   "+this.txtEndOddnumber.Text+"][单据日期： "+this.txtStartDate.Text+"   --   "+this.txtEndDate.Text+"]";
			// A fresh ParameterValues is needed here. Reusing the first collection would apply the
			// position value to the range parameter as well.
			parametervalues=new ParameterValues();
			parametervalues.Add(seconddiscretevalue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(parametervalues);

			return source;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load and PreRender handlers are
			// attached before the page raises those events.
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
			this.PreRender += new System.EventHandler(this.billofdocument_frame_PreRender);

		}
		#endregion

		/// <summary>
		/// Dispatches on the clicked button's ToString text. Exit closes the parent window, OK
		/// validates and then prints, and Help opens whichever help source exists.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				// Validation stops at the first failure, shows an alert and focuses the offending
				// box after a 200 ms delay. Nothing is queried unless every check passes.
				if (this.txtEndOddnumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddnumber.focus()\",200)");
					return;
				}
				
				if (this.txtStartOddnumber.Text.Trim().ToString()!= "")
				{
					// This is a culture-sensitive string comparison, not a numeric one. For
					// example, "10".CompareTo("9") is below zero, so 10 to 9 passes, while "B2" to
					// "A9" is rejected.
					if (this.txtStartOddnumber.Text.Trim().ToString().CompareTo(this.txtEndOddnumber.Text.Trim().ToString())>0)
					{
						JSUtil.Alert(this,"范围出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddnumber.focus(); document.all.txtEndOddnumber.select() \",200)");
						return;
					}
				}
				
				// The start date is optional and parsed only when present. The end date below is
				// both required and parsed.
				if (this.txtStartDate.Text.Trim()!="")  
				{
					try
					{
						Convert.ToDateTime(this.txtStartDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus(); document.all.txtStartDate.select() \",200)");
						return;
					}
				}

				if (this.txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据日期不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
					return;
				}
				try
				{
					Convert.ToDateTime(this.txtEndDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					return;
				}

				// Both dates are known to parse by this point, so the conversions here cannot
				// throw. A start equal to the end is accepted.
				if (this.txtStartDate.Text.Trim()!=""  && Convert.ToDateTime(this.txtStartDate.Text) > Convert.ToDateTime(this.txtEndDate.Text))
				{
					JSUtil.Alert(this,"单据日期范围出错，请确认后重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					Session["Event"]=null;
					return;
				}
				IsHaveDataToPrint();
			}

			// This check also runs after the OK branch, but a sender cannot match both strings, so
			// nothing happens twice.
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help file under the application's help folder takes priority. Only when
				// it is absent is the database consulted through DBUtil.IsHelpExists.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Print\\billofdocument.htm")) 
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/inventory/Print/billofdocument.htm",250);
					return;
				}
				if (DBUtil.IsHelpExists("inventory/Print/billofdocument.aspx")) 
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Print/billofdocument.aspx",250);
					return;
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		/// <summary>
		/// Writes HiddenCommon back out with the value that was just posted, so the field exists in
		/// every rendered page for the client script and the clear in Page_Load to act on.
		/// </summary>
		private void billofdocument_frame_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
