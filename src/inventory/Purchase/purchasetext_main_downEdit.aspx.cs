/*
 * Runs the editable detail grid of an incoming-inspection acceptance document (业务编号 '6301'), whose
 * rows are receipt lines picked from 仓储库存_采购记录. The working DataTable is kept in
 * ViewState["DTable"] between requests. On each postback the posted inputs are copied into it,
 * receipt, warehouse and reason values are validated against the database, and the HTML inputs are
 * rebuilt. Picker dialogs are chained across two requests: the field name is stored in
 * ViewState["KindCommon"] and the chosen value comes back through Session["thingNumber"]. Row add,
 * row delete and save are driven by Session["Event"], which the other frames set. Saving rewrites
 * the header and details in one SqlTransaction and then sends the sibling frames to the show
 * pages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// The frames of the page share state through Session keys: uid, thingNumber, strWhere, Event,
	/// EventArg and strMatter, where strMatter carries the header values and EditSave and the save
	/// branch read it.
	/// </summary>
	public class purchasetext_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in the Init handler with the 12 grid column names, which are also the DataFields
		/// of the bound columns; DataGridPro_Init then overwrites the entries with SQL select
		/// expressions.
		/// </summary>
		protected string[] strShowFileds;//db显示字段数组定义
		/// <summary>
		/// The working detail table for this request; DataGridPro_Init, DataGridPro_TOtable and the
		/// edit helpers take it from ViewState["DTable"].
		/// </summary>
		protected DataTable DTable;//db数据表定义
		/// <summary>
		/// Used only by EditSave for its transactional writes; the lookups go through DBZenberia
		/// instead.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// The login check comes first. The rest of the method syncs the grid, then handles a
		/// pending dialog result or opens a new dialog, then runs the frame event, and finally
		/// clears the client's hidden fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
		
			//设置DataGridPro控件列宽。
			UIUtil.ResetDataGridColumnWidth(DataGridPro1, 473);

			// The first load has no posted inputs, so the table comes from the database for an
			// existing document number.
			if( !this.Page.IsPostBack )
			{
				//***详细页面，需要初始化数据表*********
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				// Re-renders whatever DTable holds after initialisation.
				DataGridPro_Text();//显示dg

				// Drops any dialog result left in the session by another page, so the dialog
				// branch below cannot fire on a fresh load.
				Session["thingNumber"] = null;
				
			}
			else//从对话框返回后
			{
				// When a dialog result is waiting, the posted inputs are not copied;
				// DataGridPro_InsertNumber then works on the table stored in ViewState instead.
				if (Session["thingNumber"] == null || ViewState["KindCommon"] == null)
				{//从dtable赋值到dg
                    DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}

			//从对话框返回后
			if(ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{//赋值到数据表
				// The switch key is the last four characters of the field name, e.g. "Name3Row1"
				// gives "Row1" (receipt column), "Name3Row11" gives "ow11" (reason column) and
				// "Name3Row5" gives "Row5" (warehouse column).
				switch (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length - 4, 4))//Name##Row##
				{
					case "Row1"://单据编号
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					// A reason-column name ends in "ow11", so it never matches "Row1" even though
					// both field names contain "Row1".
					case "ow11"://原因码
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					case "Row5"://仓库
						// The warehouse dialog leaves a string array in the session; its first
						// element is the warehouse code. The other dialogs leave a single value.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0]);
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					default:
						break;
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4) //弹出单据对话框
			{
				// HiddenCommon holds the name of the double-clicked field; the Length > 4 check
				// keeps the Substring start index at 1 or more.
				switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))//Name##Row##
				{
					case "Row1"://单据编号
						// Restricts the receipt chooser to records flagged 'R' that are not
						// already marked 'Y' in the adjustment table, the same rules
						// DataGridPro_NumberToValue enforces for typed input.
						Session["strWhere"] = "仓储库存_采购记录.有无订单='R' and  coalesce(仓储库存_调整子表.检验维修,'')<>'Y' ";
						JSUtil.OpenDialog(this,"formAccept_choose.aspx", 480, 500, "purchasetext_main_downEdit");
						// Remembering which field opened the dialog is what lets the next postback
						// route the returned value into the right row and column.
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "ow11"://原因码
						JSUtil.OpenDialog(this,"cause_choose.aspx", 240, 500, "purchasetext_main_downEdit");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "Row5"://仓库
						JSUtil.OpenDialog(this,"depot_choose_dialog.aspx", 380, 500, "purchasetext_main_downEdit");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					default:
						break;
				}
			}
			
			//***输入完成前，都使用Request类***
			//***FrameEvent能触发本事件，单项菜单或表头主体共享FrameEvent***
			if (Session["Event"] != null)
			{
				// Each case resets Session["Event"], so the same event is not replayed on the next
				// request.
				switch (Session[ "Event" ].ToString())
				{
					case "DelRow":
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						// Appends an empty row to the table that DataGridPro_TOtable just loaded;
						// ShowDataGrid numbers it and rebinds the grid.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case"EditSave":
						Session["Event"] = null;

						// EditSave returns -1 both when required input is missing and when a
						// database step fails; in either case the alert has already been raised.
						if ( EditSave() == -1 )
						{
                            // EditSaveMiss tells the header frame, once it is resubmitted, that
                            // the save did not complete.
                            Session["Event"] = "EditSaveMiss";            
							
							//复位或遗漏必填项后，需刷新一次表头键。
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchasetext_top");
						}
						else
						{
							// On success the left list is resubmitted and both content frames load
							// the read-only show pages for document number strMatter[1],
							// URL-encoded.
							Session["Event"] = "ShowAll";
							Session["EventArg"] = "Yes{************}";//表头标志位		
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].purchasetext_left.submit();\n parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
						}
						break;
					default:
						break;
				}
			}
			// Empties both hidden fields in the browser after the page loads, so a later ordinary
			// postback does not re-trigger a dialog or a row action.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		
		/// <summary>
		/// Escapes text for a single- or double-quoted JavaScript literal. Backslashes are doubled
		/// first so that the escapes added afterwards are not doubled again, e.g. O'Neil becomes
		/// O\'Neil. Angle brackets become \x3c and \x3e.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		/// <summary>
		/// strLocation is the first-column cell id of a row, "Name{i}Row0", as assigned in
		/// DataGridPro_Text.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)//DG删行
		{
			DTable = (DataTable)ViewState["DTable"];
			// A table with fewer than two rows is left unchanged, so the grid always keeps at
			// least one row.
			if (DTable.Rows.Count < 2) 
			{
				return;
			}
			for (int i=0; i < DTable.Rows.Count; i++)
			{
				// Rows are matched by their zero-based position; after RemoveAt, ShowDataGrid
				// renumbers the sequence column of the remaining rows.
				if ("Name" + i.ToString() + "Row" + "0" == strLocation )//找到了Location对应的行，删除该行
				{
					//2007.09.18更改，当时删除后没有重新赋值数据（db表dt遗留）
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}

		/// <summary>
		/// Writes a dialog result into the row whose field name matches strLocation, then
		/// re-renders every input with DataGridPro_Text.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation, string strNumber)//DG赋值单号，行号，仓库编号，原因码
		{
			DTable = (DataTable)ViewState["DTable"];
			for (int i=0; i < DTable.Rows.Count; i++)
			{
				if ("Name" + i.ToString() + "Row" + "1" == strLocation )//单据编号赋值
				{
					// A receipt value has the form "number.line", e.g. "R001.3": the part before
					// the first dot goes to 收料单号 and the rest goes to 行号.
					DTable.Rows[i]["收料单号"] = strNumber.Substring(0, strNumber.IndexOf("."));
					try
					{
						// If the line part is not a valid Int16, the exception is swallowed and 行号
						// keeps its earlier value.
						DTable.Rows[i]["行号"] = System.Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - strNumber.IndexOf(".") - 1));
					}
					catch{}
					// The validation reads the table from ViewState["DTable"], which is the same
					// table these values were just written to.
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name" + i.ToString() + "Row" + "5" == strLocation )//调入库赋值
				{
					DTable.Rows[i]["仓库编号"] = strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				// Only the reason code is set here; its existence check runs when the value is
				// entered by hand, through DataGridPro_TOtable.
				if ("Name" + i.ToString() + "Row" + "11" == strLocation )//改单原因赋值
				{
					DTable.Rows[i]["原因码"] = strNumber;
				}
			}
			DataGridPro_Text();
		}

		/// <summary>
		/// 输入单据编号、行号、仓库编号、原因码后的处理过程
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Every failed check sets an alert, clears the offending value (at least 行号) and
			// returns, so the rest of the table is left as it was.
			DBZenberia En = new DBZenberia();
			string StrSql;

			DTable = (DataTable)ViewState["DTable"];
			for (int i = 0; i < DTable.Rows.Count; i++)
			{
				// Receipt number (column 1) and line (column 2) are checked together, because a
				// receipt line is identified by both.
				if ("Name" + i.ToString() + "Row" + "1" == strLocation || "Name" + i.ToString() + "Row" + "2" == strLocation )////输入单据编号、行号后
				{
					// Clearing the receipt number empties the whole row, which is then skipped by
					// IFDataFull and EditSave.
					if (DTable.Rows[i]["收料单号"].ToString() == "" )
					{
						for( int K = 0 ; K < DTable.Columns.Count ; K ++ ) 
						{
							DTable.Rows[i][K] = System.DBNull.Value ;
						}
						return;
					}
					// Waits silently until the line number is also present.
					if (DTable.Rows[i]["行号"].ToString() == "" )
						return;

					// A receipt line may appear only once in the document; on a clash the line
					// number of the current row is cleared.
					for (int j = 0; j < DTable.Rows.Count; j++)//判断数据的重复性
					{
						if ( j != i  && DTable.Rows[i]["收料单号"].ToString() == DTable.Rows[j]["收料单号"].ToString() && DTable.Rows[i]["行号"].ToString() == DTable.Rows[j]["行号"].ToString() )
						{
							DTable.Rows[i]["行号"] = System.DBNull.Value ;
							
							// Converts both zero-based indexes to one-based row numbers for the
							// message; the method returns right after, so the changed loop
							// variables are never used again.
							j++;i++;
							JSUtil.Alert(this, "第" + i + "行输入的收料单号和行号与第" + j + "行收料单号和行号重复，请重新输入！");
							return;
						}
					}
					//判断输入的单号+行号是否存在  //判断输入的单号+行号是否已转过IQC作业
					StrSql = string.Format("select  单据编号  from    仓储库存_采购记录 where 有无订单='R' and  单据编号='{0}' and  单据行号={1}",SqlText(DTable.Rows[i]["收料单号"]), DTable.Rows[i]["行号"].ToString());
					// First check: the receipt line must exist among the records flagged 'R'.
					En.ExecuteSelectCommand(StrSql, "仓储库存_采购记录");
					if (En.theDataSet.Tables["仓储库存_采购记录"].Rows.Count < 1)
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						
						i++;
						JSUtil.Alert(this, "第" + i + "行输入的收料单号不存在，请重新输入！");
						return;
					}
					// Second check: an adjustment row with 业务编号 '6101' whose 检验维修 is 'Y' blocks
					// the line, as the alert states.
					StrSql = string.Format("select coalesce(检验维修,'')  from 仓储库存_调整子表 where 业务编号='6101' and 单据编号='{0}' and  行号={1}", SqlText(DTable.Rows[i]["收料单号"]), DTable.Rows[i]["行号"].ToString());
					En.ExecuteSelectCommand(StrSql, "仓储库存_调整子表");
					if (En.theDataSet.Tables["仓储库存_调整子表"].Rows.Count > 0 && En.theDataSet.Tables["仓储库存_调整子表"].Rows[0][0].ToString()=="Y")
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						
						i++;
						JSUtil.Alert(this, "第" + i + "行收料单已转IQC作业！");
						return;
					}
					
					//收料单及订单判断
					StrSql = string.Format("Select 仓储库存_采购记录.采购单号,仓储库存_采购记录.采购单行号, 仓储库存_采购记录.仓库编号,仓储库存_采购记录.物料编号,仓储库存_采购记录.采购单位,仓储库存_采购记录.供应商,仓储库存_采购记录.货币名称,基础信息_供应商档案.供应商名称,coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量,物料档案_数量档案.辅助单位,物料档案_控制档案.批次管理,物料档案_控制档案.辅助量控制  from 仓储库存_采购记录  left outer join 基础信息_供应商档案 on (仓储库存_采购记录.供应商=基础信息_供应商档案.供应商编号)   left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号 and   仓储库存_表变数量.数据表名='仓储库存_采购记录' )  LEFT OUTER JOIN  物料档案_数量档案 ON 仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号   LEFT OUTER JOIN  物料档案_控制档案 ON 仓储库存_采购记录.物料编号 = 物料档案_控制档案.物料编号  where  仓储库存_采购记录.单据编号='{0}' and  仓储库存_采购记录.单据行号={1} ",SqlText(DTable.Rows[i]["收料单号"]), DTable.Rows[i]["行号"].ToString());

					// Fetches the order link, warehouse, item, unit, supplier and currency of the
					// receipt line. 在检量 is computed as arrived minus returned minus accepted, each
					// null counted as 0.
					En.ExecuteSelectCommand(StrSql, "储库存_采购记录");
					DataTable DTablePro = En.theDataSet.Tables["储库存_采购记录"] ;
					if ( DTablePro.Rows.Count < 1 )
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value ;
						
						i++;JSUtil.Alert(this, "第" + i + "行收料单不存在，请重新输入！");
						return;
					}
					// The purchase order header must exist with a 采购类型 other than 'F'.
					StrSql = "select  count(*) from 采购进货_订单主表  where 采购类型<>'F' and 采购订单号='"+SqlText(DTablePro.Rows[0]["采购单号"])+"'" ;
					En.ExecuteSelectCommand(StrSql , "采购进货_订单主表" );
					if ( (int)En.theDataSet.Tables["采购进货_订单主表"].Rows[0][0] < 1 )
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value ;
						
						i++;JSUtil.Alert(this, "第" + i + "行收料单不可用，请重新输入！");
						return;
					}
					// When the receipt has no order line, the literal null is compared, which
					// matches no row; the count is then 0 and the receipt is rejected.
					StrSql=string.Format("select  count(8)  from  采购进货_订单子表  where (采购类型<>'F') and (状态<>'FC') and   (状态<>'CA') and  (状态<>'CL') and  采购订单号='{0}' and  采购订单行号={1}",SqlText(DTablePro.Rows[0]["采购单号"]), (DTablePro.Rows[0]["采购单行号"].ToString()=="" ? "null" : DTablePro.Rows[0]["采购单行号"].ToString()));
					En.ExecuteSelectCommand(StrSql ,"采购进货_订单子表");
					if ( (int)En.theDataSet.Tables["采购进货_订单子表"].Rows[0][0] < 1 )
					{	
						DTable.Rows[i]["行号"] = System.DBNull.Value ;
						
						i++;JSUtil.Alert(this, "第" + i + "行收料单不可用，请重新输入！");
						return;
					}

					//判断供应商,币别及发票是否一致
					int n = 0 ;
					// n counts rows that currently hold a receipt number, including this one; the
					// supplier and currency checks below apply only when n > 1.
					for( int l = 0 ; l < DTable.Rows.Count ; l ++ ) 
					{
						if( DTable.Rows[l]["收料单号"].ToString() != "" )
							n ++ ;
					}
					// All lines of one document must share a supplier and a currency. On a
					// mismatch both the receipt number and the line of this row are cleared.
					if ( ViewState["provider"] != null && n > 1 && ViewState["provider"].ToString() != DTablePro.Rows[0]["供应商"].ToString() )
					{
						DTable.Rows[i]["收料单号"] = "" ;
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						
						i ++;
						JSUtil.Alert(this, "    第" + i + "行输入的收料单号中的供应商与别的收料单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}
					if ( ViewState["strMoney"] != null && n > 1 && ViewState["strMoney"].ToString() != DTablePro.Rows[0]["货币名称"].ToString() )
					{
						DTable.Rows[i]["收料单号"] = "" ;
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						
						i ++;
						JSUtil.Alert(this, "    第" + i + "行输入的收料单号中的货币名称与别的收料单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}

					//把值传到应处的地方
					DTable.Rows[i]["物料编号"]=DTablePro.Rows[0]["物料编号"];
					// The item, warehouse, unit, open quantity and auxiliary unit come from the
					// receipt and overwrite whatever was in the row.
					DTable.Rows[i]["仓库编号"]=DTablePro.Rows[0]["仓库编号"];
					DTable.Rows[i]["单位"]=DTablePro.Rows[0]["采购单位"];
					DTable.Rows[i]["在检量"]=DTablePro.Rows[0]["在检量"];//2007.09.22添加
					DTable.Rows[i]["辅助单位"]=DTablePro.Rows[0]["辅助单位"];
                    // Writes "supplier code.name" into the header frame's supplier textbox; JsText
                    // escapes the value because it sits inside a quoted script literal.
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].purchasetext_main_topEdit.txtManufacturer.value='" + JsText(DTablePro.Rows[0]["供应商"].ToString() + "." + DTablePro.Rows[0]["供应商名称"].ToString()) + "'");
					// These become the reference values for the next row's supplier and currency
					// comparison.
					ViewState["provider"] = DTablePro.Rows[0]["供应商"].ToString() ;
					ViewState["strMoney"] = DTablePro.Rows[0]["货币名称"].ToString() ;

					//根据物料档案的物料编号检查物料是否批次管理及辅助量控制
					StrSql = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(DTable.Rows[i]["物料编号"]) + "'";
					En.ExecuteSelectCommand(StrSql,"物料档案_控制档案_批次管理_辅助量控制");
					DTablePro = En.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"] ;
					if (DTablePro.Rows.Count>0)
					{
						// With lot control, the "**********" placeholder or a null lot becomes
						// empty, so IFDataFull demands a real lot number.
						if (DTablePro.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							if (DTable.Rows[i]["批号"].ToString()=="**********" || DTable.Rows[i]["批号"]==System.DBNull.Value)
								DTable.Rows[i]["批号"]="";
						}
						else
						{
							// Without lot control the lot is fixed to the placeholder, which
							// DataGridPro_Text renders read-only.
							DTable.Rows[i]["批号"]="**********";
						}
						// With auxiliary control the quantity starts at 0, which IFDataFull treats
						// as "not yet entered". Without it the value is set to null and the
						// auxiliary unit is cleared, which makes the input read-only.
						if (DTablePro.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							if (DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
							{
								DTable.Rows[i]["验收辅助量"]=0;
							}
						}
						else
						{
							DTable.Rows[i]["验收辅助量"]=System.DBNull.Value;
							DTable.Rows[i]["辅助单位"]="";
						}
					}
				}

				//输入仓库编号后，判断是否存在。
				if ("Name" + i.ToString() + "Row" + "5" == strLocation && DTable.Rows[i]["仓库编号"].ToString() != "")
				{
					// The warehouse must exist and the current user's employee number must appear
					// in its comma-separated 负责人 list. Wrapping both in commas gives an exact
					// match: ",E01,E02," is like "%,E02,%", but "E011" does not match ",E01,".
					StrSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"])+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"])+"')+',%')";
					// A result below 1 is treated as "not found or not allowed", and the warehouse
					// code is cleared.
					if ( En.ExecuteSelectCommand(StrSql,"仓储库存_仓库编号") < 1 )
					{
						JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"] = "";
						return;
					}
				}
				//输入原因码后，判断是否存在
				if ("Name" + i.ToString() + "Row" + "11" == strLocation && DTable.Rows[i]["原因码"].ToString() != "")
				{
					// The reason code only has to exist in 基础信息_原因码表; a failed check clears it but
					// does not stop the loop.
					StrSql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(DTable.Rows[i]["原因码"]) + "'";
					if ( En.ExecuteSelectCommand(StrSql, "基础信息_原因码表") < 1 )
					{
						JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"] = "";
					}
				}
			}
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlText(object value)
		{
			// Null becomes "" and single quotes are doubled, so the value can sit between quotes
			// in the SQL text, e.g. O'Neil becomes O''Neil. DBNull.ToString() also yields "".
			return value == null ? "" : value.ToString().Replace("'", "''");
		}


		/// <summary>
		/// Copies each posted input "Name{i}Row{j}" into row i of the stored table. Grid item i and
		/// table row i are the same row because the grid shows every row on one page.
		/// </summary>
		private void DataGridPro_TOtable()//把dg回传值全部赋值给db数据表
		{
			if (ViewState["DTable"] == null) return;
			DTable = (DataTable)ViewState["DTable"];
		
			// Without a stored table the method returns early, leaving DTable unset for the rest
			// of the request.
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				DTable.Rows[i]["收料单号"] = Request.Form["Name" + i.ToString() + "Row" + "1"];

				// An invalid line number raises an alert and keeps the previous value; an empty
				// input stores null.
				if (Request.Form["Name" + i.ToString() + "Row" + "2"] != "")
				{
					try
					{
						DTable.Rows[i]["行号"] = System.Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row" + "2"]);
					}
					catch
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					DTable.Rows[i]["行号"] = System.DBNull.Value;
				}
				DTable.Rows[i]["仓库编号"] = Request.Form["Name" + i.ToString() + "Row" + "5"];
				// When the row has no real lot yet, the posted value (possibly the read-only
				// placeholder) is taken as is. Otherwise a posted placeholder is turned into an
				// empty string.
				if (DTable.Rows[i]["批号"] == System.DBNull.Value || DTable.Rows[i]["批号"].ToString() == "**********")
				{
					DTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row" + "7"];
				}
				else
				{
					DTable.Rows[i]["批号"] = (Request.Form["Name" + i.ToString() + "Row" + "7"]=="**********" ? "" : Request.Form["Name" + i.ToString() + "Row" + "7"]);
				}
				if (Request.Form["Name" + i.ToString() + "Row" + "8"] != "")
				{
					try
					{
						DTable.Rows[i]["验收数量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row" + "8"]);
						// The accepted quantity may not exceed the open quantity 在检量 set by
						// DataGridPro_NumberToValue or DataGridPro_Init; a larger value is cleared
						// with an alert.
						if (DTable.Rows[i]["在检量"].ToString() != "" && (double)DTable.Rows[i]["验收数量"] > (double)DTable.Rows[i]["在检量"] )
						{
							DTable.Rows[i]["验收数量"] = System.DBNull.Value ;
							JSUtil.Alert(this, "第 " + System.Convert.ToString(i + 1) + " 行验收数量不能大于在检量，请重新输入！");
						}
					}
					catch
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行验收数量类型出错，请重新输入！");
						DTable.Rows[i]["验收数量"] = System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["验收数量"] = System.DBNull.Value;
				}
				if (Request.Form["Name" + i.ToString() + "Row" + "10"] != "")
				{
					try
					{
						DTable.Rows[i]["验收辅助量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row" + "10"]);
					}
					catch
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行验收辅助量类型型出错，请重新输入！");
					}
				}
				else if (DTable.Rows[i]["验收辅助量"] != System.DBNull.Value)
				{
					// An empty auxiliary input on a controlled row (non-null value) stores 0,
					// keeping the row marked as missing; uncontrolled rows stay null.
					DTable.Rows[i]["验收辅助量"] = 0;
				}
				// The code is stored as typed; DataGridPro_NumberToValue checks it only when
				// HiddenCommonLocation names this field.
				DTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row" + "11"];

				//============处理当对话框返回前的赋值，通过DataGridPro_NumberToValue()方法
				//不能写if (Session["thingNumber"] == null)，不能改写或删除，该方法实现了数据库和文本框的赋值
				if (Request["HiddenCommonLocation"] != null)
				{
					// HiddenCommonLocation names the field whose onchange fired. Only receipt,
					// line, warehouse and reason fields trigger the database lookups, and only for
					// the row they belong to.
					if ( Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row" + "1"
						|| Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row" + "2"
						|| Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row" + "5"
						|| Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row" + "11" )
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		
	

		/// <summary>
		/// Loads the details of document strID; this relies on strShowFileds having been created by
		/// the Init handler, which runs before Page_Load.
		/// </summary>
		private void DataGridPro_Init(string strID)//DG初始页
		{
			//-----------------------定义需要显示的字段--------------------
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 收料单号";
			strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3] = "仓储库存_业务子表.物料编号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";//2007.09.22改dataToText
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			// The open quantity adds this document's own 采购数量 back, because it is already counted
			// in 验收数量. E.g. arrived 100, returned 0, accepted 30 including this document's 20
			// gives 100+20-0-30 = 90.
			strShowFileds[6] = "coalesce(仓储库存_表变数量.到货数量,0)+仓储库存_业务子表.采购数量 -coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量";
			strShowFileds[7] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8] = "仓储库存_业务子表.采购数量  as  验收数量";
			strShowFileds[9] = "物料档案_数量档案.辅助单位";
			strShowFileds[10] = "仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[11] = "仓储库存_业务子表.原因码";
			//-----------------------定义SQL语句，查询数据库------------------
			string strDBTable = "select   " + strShowFileds[0];
			// Joins the 12 expressions into the select list; their aliases equal the grid
			// DataField names.
			for (int i = 1; i <= strShowFileds.GetUpperBound(0); i ++)
			{
				strDBTable += "," + strShowFileds[i];
			}

			// 货币名称 is selected as an extra, ungridded column so the document currency can be read.
			// The filter keeps rows of document strID with 业务编号 '6301' that are linked to a
			// receipt line.
			strDBTable += ",仓储库存_业务子表.货币名称  from  仓储库存_采购记录  left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号   and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号  and 仓储库存_表变数量.数据表名='仓储库存_采购记录')    LEFT OUTER JOIN  物料档案_数量档案 ON (仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号)  ,仓储库存_业务子表  where 仓储库存_业务子表.业务编号='6301' and  仓储库存_业务子表.采购订单号=仓储库存_采购记录.单据编号  and  仓储库存_业务子表.采购订单行号=仓储库存_采购记录.单据行号 and 仓储库存_业务子表.单据编号='" + SqlText(strID) + "'";

			DBZenberia hh = new DBZenberia();
			hh.ExecuteSelectCommand(strDBTable,"仓储库存_业务子表");
			DTable = hh.theDataSet.Tables["仓储库存_业务子表"];

			ShowDataGrid(DTable);
			// Storing the table lets later postbacks rebuild and edit it without querying again.
			ViewState["DTable"] = DTable;
			if ( DTable.Rows.Count > 0 ) 
			{
				// Seeds the currency comparison used by DataGridPro_NumberToValue when lines are
				// added while editing.
				ViewState["strMoney"] = DTable.Rows[0]["货币名称"].ToString();
			}
			//在修改时获得供应商信息
			strDBTable = "Select  仓储库存_业务主表.业务单位 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6301' and  单据编号='" + SqlText(strID) + "'";
			// Seeds the supplier comparison from the header's 业务单位.
			hh.ExecuteSelectCommand(strDBTable,"仓储库存_业务主表");
			if ( hh.theDataSet.Tables["仓储库存_业务主表"].Rows.Count > 0 ) 
			{
				ViewState["provider"] = hh.theDataSet.Tables["仓储库存_业务主表"].Rows[0]["业务单位"].ToString();
			}


		}

		/// <summary>
		/// Overwrites column 0 with 1..n on every bind, so the sequence column always follows the
		/// current row order, e.g. after a delete the rows read 1, 2, 3 again.
		/// </summary>
		private void ShowDataGrid(DataTable DT)//DG统一赋值
		{
			for (int i = 1; i <= DT.Rows.Count; i ++)
			{
				// The loop runs from 1 so i is the displayed number, while the row index is i - 1.
				DT.Rows[i - 1][0] = i;//首列给值
			}
			//-----------------------
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Binds DTable and replaces the cells of editable columns with raw INPUT elements named
		/// "Name{i}Row{j}". These are the names that DataGridPro_TOtable reads back and that
		/// HiddenCommon and HiddenCommonLocation refer to.
		/// </summary>
		private void DataGridPro_Text()//DG生成输入框
		{

			ShowDataGrid(DTable);

			string strControlID = "";
			// Columns 0, 3, 4, 6 and 9 are only shaded as read-only; they get no input and so are
			// never posted back.
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i ++)
			{
				for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j ++)
				{
					// Column 0's cell gets this id, which DataGridPro_DelRow matches as
					// "Name{i}Row0".
					strControlID = "Name" + i.ToString() + "Row" + j.ToString();
					if (j == 0)
					{
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onclick", "Color_OnClick(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onblur", "Color_Onblur(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("id", strControlID);
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN", "center");
					}
					//控制自动生成字段的只读属性
					if( j == 0 || j == 3 || j == 4 || j == 6 || j == 9  )
					{
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor = Color.LightBlue;
					}
					
					//收料单号字段
					if (j == 1)
					{
						// The yellow fields (receipt, warehouse, reason) open a picker on
						// double-click; their values are HTML-encoded because they sit inside a
						// value attribute.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strControlID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), strControlID, strControlID, strControlID);
					}
					//行号字段2007.09.24添加
					if ( j == 2  )
					{
						// The line number has no picker; its onchange posts the field name so
						// receipt and line are validated together.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"     OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >", strControlID, DTable.Rows[i][j].ToString(), strControlID, strControlID );
					}
					//仓库编号字段2007.09.24添加
					if( j == 5  )
					{			
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strControlID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), strControlID, strControlID, strControlID);
					}
					//批号字段2007.09.24添加
					if( j == 7 ) 
					{				
						// Lot input is read-only and shows the placeholder when the item has no
						// lot control.
						if (DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********") 
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">", strControlID, "**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\">", strControlID, Server.HtmlEncode(DTable.Rows[i][j].ToString()));
						}
					}
					
					//本次数量2007.09.23添加
					if ( j == 8  )
					{
						// The accepted-quantity onchange lets DataGridPro_TOtable compare it with
						// the open quantity on the next postback.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\">", strControlID, DTable.Rows[i][j].ToString(), strControlID, strControlID);
					}
					//辅助量字段2007.09.23添加
					if( j == 10 ) 
					{				
						// A null auxiliary quantity means no auxiliary control, so the input is
						// read-only.
						if (DTable.Rows[i]["验收辅助量"]==System.DBNull.Value) 
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", strControlID, DTable.Rows[i][j].ToString());
						}
						else
						{
							// A 0 auxiliary quantity is shown empty, so the user sees the field as
							// still required.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", strControlID, (DTable.Rows[i][j].ToString()=="0" ? "" : DTable.Rows[i][j].ToString()) );
						}
					}
					//原因码2007.09.24添加
					if ( j == 11 )
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strControlID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), strControlID, strControlID, strControlID);
					}
				}
			}
		}
		/// <summary>
		/// 检查输入数据是否齐全，1仓库编号，验收数量不能为空，
		/// 2需批次管理时批号不能为空，需辅助量控制时验收辅助量不能为空。
		/// </summary>
		/// <returns></returns>
		private bool IFDataFull()
		{
			// Returns true when the details are incomplete, which is the reverse of what the name
			// suggests. Rows without a receipt number are ignored, and a table with no filled row
			// also returns true.
			bool NullFlag=true;
			for (int i = 0; i < DTable.Rows.Count; i ++)
			{
				if (DTable.Rows[i]["收料单号"].ToString() != "" )
				{
					NullFlag=false;
					if (DTable.Rows[i]["仓库编号"].ToString() == "")
					{
						i++;
						JSUtil.Alert(this, "第" + i + "行的仓库编号不能为空，请输入！");	
						return true;
					}
					// The "**********" placeholder counts as a valid lot; only an empty lot on a
					// lot-controlled row fails.
					if (DTable.Rows[i]["批号"].ToString() != "**********" && DTable.Rows[i]["批号"].ToString() == "")
					{
						i++;
						JSUtil.Alert(this, "第" + i + "行的批号不能为空，请输入！");	
						return true;
					}
					if (DTable.Rows[i]["验收数量"].ToString() == "")
					{
						i++;
						JSUtil.Alert(this, "第" + i + "行的验收数量不能为空，请输入！");	
						return true;
					}
					// 0 is the "required but not entered" marker set by DataGridPro_NumberToValue
					// and DataGridPro_TOtable.
					if (DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value && DTable.Rows[i]["验收辅助量"].ToString() == "0")
					{
						i++;
						JSUtil.Alert(this, "第" + i + "行的验收辅助量不能为空，请输入！");	
						return true;
					}
				}
			}
			if (NullFlag)
			{
				JSUtil.Alert(this, "明细列表不能为空，请输入！");	
			}
			return NullFlag;
		}

		/// <summary>
		/// Returns -1 after an alert if input is incomplete or a write fails, and 0 after commit.
		/// Old details are deleted and reinserted, and the accepted totals in 仓储库存_表变数量 are first
		/// reduced and then increased again inside one transaction.
		/// </summary>
		private int EditSave()
		{
			//检查输入是否完整
			if(IFDataFull())
				return -1;
			
			// strPro holds the item's purchase unit and its purchase-to-stock ratio, defaulting to
			// 1 when null.
			string[] strPro=new string[2]{"",""};//strPro变量存物料的单位和转换比
			// Stays empty, so every inserted row gets an empty 是否检验.
			string strState="";//验收状态
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			string[]  strMatter=(string[])Session["strMatter"];

			//strMatter[1] 单据编号，strMatter[2] 单据日期，strMatter[3] 供应商，strMatter[4] 发票号码，strMatter[5] 发票日期

			//编辑时 
			sqlConnection1.Open();
			// All later commands share this transaction; each failure path rolls back and closes
			// the connection before returning.
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			sqlCommand1.Transaction=sqlTransaction;
			//检查是否成功 
			sqlCommand1.CommandText = string.Format("update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where 业务编号='6301' and  单据编号='{4}'",SqlText(strMatter[2]),SqlText(strMatter[3]),System.DateTime.Now.ToString(),SqlText(Session["uid"]),SqlText(strMatter[1]));
			try 
			{
				// Removes this document's previous quantities from the receipt totals before its
				// detail rows are deleted. Without this step, saving twice would count the same
				// quantity twice.
				sqlCommand1.ExecuteNonQuery();
				//本单原有的验收数量先从收料单的验收数量中减去（明细先删后插）
				sqlCommand1.CommandText = "update 仓储库存_表变数量 set 验收数量=coalesce(验收数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='仓储库存_采购记录' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6301' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
				// The parameter is cleared right after, because the later commands use plain text
				// with no parameters.
				sqlCommand1.Parameters.Add(new SqlParameter("@p0", strMatter[1]));
				sqlCommand1.ExecuteNonQuery();
				sqlCommand1.Parameters.Clear();
			}
			catch(Exception ep)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this, "更新仓储库存_业务主表记录出错，出错原因为：" + ep.Message.ToString());
				return -1;
			}

			//仓储库存_业务子表中的数据在修改时先删后插
			sqlCommand1.CommandText = String.Format("Delete  from 仓储库存_业务子表 where   业务编号='6301' and  单据编号='{0}'",SqlText(strMatter[1]));
			try 
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(Exception ep)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this, "删除仓储库存_业务子表中记录出错，出错原因：" + ep.Message.ToString());
				return -1;
			}
			
			//得到供应商的发票格式，发票税别，币别名称，付款条件，卖出汇率,发票日期(当前日期)通过供应商编号查询
			string[] strSuppier=new string[5]{"","","","",""};
			// Matches the supplier's currency rate for today or for the 20991231 row. Ordering by
			// date puts today's rate first when it exists, so Read() takes it before the far-dated
			// row.
			sqlCommand1.CommandText=string.Format("SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",System.DateTime.Now.Year.ToString(),System.DateTime.Now.Month.ToString(),System.DateTime.Now.Day.ToString(),SqlText(strMatter[3]));
			SqlDataReader SDtr;
			SDtr=sqlCommand1.ExecuteReader();
			if(SDtr.Read())
			{
				strSuppier[0]=SDtr["发票联式"].ToString();
				strSuppier[1]=SDtr["税别"].ToString();
				strSuppier[2]=SDtr["货币名称"].ToString();
				strSuppier[3]=SDtr["付款条件"].ToString();
				strSuppier[4]=SDtr["卖出汇率"].ToString();
			}
			SDtr.Close();

			// Detail line numbers are reassigned 1, 2, 3… over saved rows only, so rows without an
			// item leave no gaps.
			int recordNumber=1;
			for (int i = 0; i < DTable.Rows.Count; i ++)
			{
				// Only rows that went through the receipt lookup (and so have an item) are saved.
				if (DTable.Rows[i]["物料编号"].ToString() != "")
				{
					//得出物料的单位和物料的转换比
					sqlCommand1.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+SqlText(DTable.Rows[i]["物料编号"])+"'"; 
					SDtr=sqlCommand1.ExecuteReader();
					if(SDtr.Read())
					{
						strPro[0]=SDtr[0].ToString();
						strPro[1]=SDtr[1].ToString() ;
					}
					SDtr.Close();
					//*********2007.05.20加
					if(strPro[0].Trim()!=DTable.Rows[i]["单位"].ToString().Trim())
					{
						// The ratio applies only when the row's unit equals the item's purchase
						// unit; otherwise the quantity is stored 1:1. E.g. ratio 12 and accepted 5
						// give 数量 60 in the first case and 5 in the second.
						strPro[1]="1";
					}
					//-----------------

					//插入到仓储库存_业务子表表中
					sqlCommand1.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,"
						+ "组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )"
						+ "values ('6301','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},"
						+"'{9}','R','N',{10},'{11}','{12}'"
						+"    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})",SqlText(strMatter[1]),recordNumber,SqlText(DTable.Rows[i]["收料单号"]),(DTable.Rows[i]["行号"].ToString()=="" ? "null" : DTable.Rows[i]["行号"].ToString()),SqlText(DTable.Rows[i]["物料编号"]),SqlText(DTable.Rows[i]["单位"]),SqlText(DTable.Rows[i]["仓库编号"]),System.Convert.ToString(System.Convert.ToSingle(strPro[1])*(double)DTable.Rows[i]["验收数量"]),DTable.Rows[i]["验收数量"].ToString(),"63",strPro[1],strState,SqlText(DTable.Rows[i]["原因码"]),SqlText(DTable.Rows[i]["批号"])
						,(DTable.Rows[i]["验收辅助量"].ToString()=="" ? "null" : DTable.Rows[i]["验收辅助量"].ToString()),SqlText(strMatter[4]),SqlText(strSuppier[1]),SqlText(strSuppier[0]),SqlText(strSuppier[2]),SqlText(strSuppier[3]),(strSuppier[4]=="" ? "null" :strSuppier[4]),(strMatter[5]=="" ? "null" : "\'"+SqlText(strMatter[5])+"\'"));
					// 数量 is the stock quantity (ratio × accepted) and 采购数量 the accepted quantity.
					// Empty auxiliary quantity, rate and invoice date are written as SQL null.
					try 
					{
						sqlCommand1.ExecuteNonQuery();
					}
					catch(Exception ep)
					{
						JSUtil.Alert(this, "更新仓储库存_业务子表记录出错，出错原因为：" + ep.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();//如果不关闭返回-1进不了#else，保持连接状态下编辑不成功，一直有单号被占用的状态
						return -1;
					}
					// Adds the new accepted quantity back onto the receipt line, mirroring the
					// earlier subtraction.
					sqlCommand1.CommandText=string.Format("update 仓储库存_表变数量 set  验收数量=coalesce(验收数量,0)+{0} where     数据表名='仓储库存_采购记录'and  单据编号='{1}' and 单据行号={2}",DTable.Rows[i]["验收数量"].ToString(),SqlText(DTable.Rows[i]["收料单号"]),DTable.Rows[i]["行号"].ToString());
					try 
					{
						sqlCommand1.ExecuteNonQuery();
					}
					catch(Exception ep)
					{
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						JSUtil.Alert(this, "更新仓储库存_表变数量表出错，出错原因为：" + ep.Message.ToString());
						return -1;
					}
					recordNumber++ ;
				}//最后一个条件结束
			}
			// The commit is reached only if every row was inserted and every total was updated.
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
        /// <summary>
        /// InitializeComponent subscribes the Init handler before base.OnInit raises Init, which is
        /// why purchasetext_main_downEdit_Init runs during this same call.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // base.OnInit raises the Init event, so the grid columns exist before view state is
            // loaded and before Page_Load.
            base.OnInit(e);
        }//请勿修改此方法的内容。

        /// <summary>
        /// 本页面底端的初始设置
        /// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchasetext_main_downEdit_Init);//初始控件信息
			this.PreRender += new System.EventHandler(this.purchasetext_main_downEdit_PreRender);

		}

		/// <summary>
		/// The bound columns are rebuilt on every request so the grid structure is the same before
		/// DataGridPro_Text rewrites its cells.
		/// </summary>
		private void purchasetext_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size this large keeps all rows on one page, which keeps grid item indexes
			// equal to table row indexes.
			DataGridPro1.PageSize = 10000;
			// Twelve widths, one per column below, in the same order.
			DataGridPro1.szColumnsWidth = "32,68,32,80,40,60,60,60,60,56,68,48";

			//-----------------------定义需要显示的字段--------------------
			strShowFileds = new String[12];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "收料单号";
			strShowFileds[2] = "行号";
			strShowFileds[3] = "物料编号";
			strShowFileds[4] = "单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "在检量";
			strShowFileds[7] = "批号";
			strShowFileds[8] = "验收数量";
			strShowFileds[9] = "辅助单位";
			strShowFileds[10] = "验收辅助量";
			strShowFileds[11] = "原因码";

			// Each DataField equals the header text, so the DataTable columns must carry exactly
			// these names.
			for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strShowFileds[i];
				bc.DataField = strShowFileds[i];
				// Flags the sequence, receipt number, line, warehouse and accepted quantity
				// headers as required.
				if (i == 0 || i == 1 || i == 2 || i == 5 || i == 8)
				{
					bc.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		/// <summary>
		/// Re-emits the posted hidden values so the client-side field names exist on every render;
		/// the script added in Page_Load then empties them in the browser.
		/// </summary>
		private void purchasetext_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);//-------解决非回传型对话框回传值问题。
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}

	}
}
