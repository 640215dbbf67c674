/*
 * Runs the editable detail grid of a purchase return document inside a frameset. It loads the
 * document's lines into a DataTable kept in ViewState, renders most columns as hand-built input
 * boxes named Name{row}Row{column}, and on each postback reads those inputs back into the table. A
 * picker field named in the HiddenCommon form field opens a dialog, and the field is remembered in
 * ViewState["KindCommon"]. On a later postback the value found in Session["thingNumber"] is
 * written into that cell and checked against the database. Commands in Session["Event"] add a row,
 * delete a row or save. Saving rewrites the header, the detail rows and the 在检数量 counters in one
 * transaction, then reloads the sibling frames.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.inventory.Purchase
{
	/// <summary>
	///		purchaseuntread_main_downEdit 的摘要说明。
	/// </summary>
	public class purchaseuntread_main_downEdit : Page
	{
		/// <summary>
		/// Grid whose twelve columns are created in the Init handler; its item and column indexes
		/// match the Name{i}Row{j} input names.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the twelve column header names from the Init handler; DataGridPro_Init later
		/// overwrites the same slots with SQL select expressions, so the array length fixes the
		/// column count of both the grid and the query.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the detail rows; on postback it is the instance read back from
		/// ViewState["DTable"], so edits made to it during the request are what ViewState carries
		/// to the next one.
		/// </summary>
		protected DataTable DTable;
		/// <summary>
		/// Used only by EditSave, which opens it, runs every statement in one transaction and
		/// closes it on every exit path.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Order per request: login check, rebuild of DTable from the posted inputs, then either
		/// applying a pending dialog choice or opening a new dialog, then running a
		/// Session["Event"] command, then clearing the hidden fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id in the session nothing else runs; Response.End stops the request
			// right after the redirect.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
				{
					Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
					Response.End();
					return;
				}
            //不保存，只是用于重新设置列宽
            UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 476);

			if(!this.Page.IsPostBack)
			{
				// A non-empty strNumber query value is the document number whose detail rows are
				// loaded.
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}		
				DataGridPro_Text();
				// Clears any choice left in the session by an earlier page, so it is not applied
				// to this grid on the next postback.
				Session["thingNumber"] = null;
			}
			else
			{					
				// The posted inputs are copied back into DTable unless a dialog choice is waiting
				// (both KindCommon and thingNumber set); in that case DataGridPro_InsertNumber
				// reloads DTable from ViewState itself.
				if(Session["thingNumber"] == null || ViewState["KindCommon"] == null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
				
			}
			if(ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				// Dispatches on the last four characters of the remembered field name, e.g.
				// "Name2Row5" gives "Row5" and "Name2Row11" gives "ow11"; both state values are
				// then cleared so the choice is applied once.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					case "ow11":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;				
					case "Row5":
						// For a warehouse choice the session holds a string array and only its
						// first element is used.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					case "Row7":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
				}

			}
			else
			{
				// HiddenCommon names the input the user asked to pick a value for; the length
				// check keeps the four-character Substring in range.
				if(Request["HiddenCommon"] != null&&Request["HiddenCommon"].Length>4)
				{
				// Each picker case opens its dialog and stores the field name in
				// ViewState["KindCommon"], which the block above uses on a later postback to write
				// back the choice.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{

						case "Row1":
							JSUtil.OpenDialog(this, "stockNumber_choose_dialog.aspx",560,500,"purchaseuntread_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "ow11":
							JSUtil.OpenDialog(this, "cause_choose.aspx",240,500,"purchaseuntread_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
							
						case "Row5":
							JSUtil.OpenDialog(this, "depot_choose_dialog.aspx",380,500,"purchaseuntread_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row7":
							// For the batch picker, the row whose name matches is found and
							// Session["strWhere"] gets a filter on that row's 物料编号 and 仓库编号,
							// quoted with SqlQuote, for the dialog to use.
							DTable = (DataTable)ViewState["DTable"];
							//for循环增加行的查询问句

							for(int i=0;i<DTable.Rows.Count;i++)
							{
								if("Name"+i.ToString()+"Row7"==Request["HiddenCommon"])
								{
									Session["strWhere"]="( 物料编号='"+ SqlQuote(DTable.Rows[i]["物料编号"].ToString())+ "' and 仓库编号='"+SqlQuote(DTable.Rows[i]["仓库编号"].ToString())+"')";
								}
							}
							JSUtil.OpenDialog(this, "groupNumber_choose_dialog.aspx",380,500,"purchaseuntread_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					
				}
				}
			}
			//触发的相关事件
			if(Session["Event"] != null)
			{
				// A pending command is run once and then cleared from the session.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation carries the row to delete in the Name{i}Row0 form
						// that DataGridPro_Text gives to first cells.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						// Appends an empty row to the table read back from the form earlier in
						// this request, then renumbers 序号 and rebinds.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						
						DataGridPro_Text();		
						Session["Event"] = null;
						break;
					case "EditSave":
						Session["Event"] = null;
						// Session["Event"] is cleared before saving; a failed save sets it to
						// EditSaveMiss and submits the top frame's form.
						if(EditSave() == -1)
						{							
							Session["Event"] = "EditSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].purchaseuntread_top");
						}
						else
						{
							// On success the left frame is resubmitted and both main frames
							// navigate to the Show pages for the saved document number, which is
							// element 1 of Session["strMatter"], URL-encoded.
							Session["Event"] = "ShowAll";
							Session["EventArg"] = "Yes{************}";
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].purchaseuntread_left.submit();\n parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"" );
						}
						break;
				}
				
			}
            
			//以下代码使用再选择不能产生重复冲发 重置HiddenCommon
			JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// 功能 把值放入SQL字符串常量时转义单引号
		/// </summary>
		private static string SqlQuote(string value)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
			// becomes a''b; null becomes an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Escapes text for a single-quoted JavaScript string. Backslashes are doubled first, so
		/// the backslashes added by later replacements are not doubled again. Quotes and line
		/// breaks get backslash escapes, and &lt; and &gt; become \x3c and \x3e so the text cannot
		/// end the script block. Example: it's becomes it\'s.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		/// <summary>
		/// 功能 删除DataGridPro1的指定行
		/// 参数 strLocation：要删除的行的位置
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			// At least one row always remains: with fewer than two rows the delete request is
			// ignored.
			DTable = (DataTable)ViewState["DTable"];
			
			if(DTable.Rows.Count < 2)
			{
				return;
			}
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				// The location is matched to a row by rebuilding each row's first-cell id; only
				// the first match is removed, then the grid is renumbered and rebound.
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					DTable.Rows.RemoveAt(i);
					
					ShowDataGrid(DTable);
				    return;
				}
				
			}
		}
		/// <summary>
		/// 功能 插入Number值
		/// 参数 strLocation：要插入值的位置，strNumber：要插入的值
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable = (DataTable)ViewState["DTable"];
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				// For an order pick the value has the form order.line: the text before the first
				// dot becomes 采购订单号 and the rest is converted to 行号, e.g. P100.3 gives P100 and 3;
				// a line part that does not convert leaves 行号 unchanged.
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					DTable.Rows[i]["采购订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						DTable.Rows[i]["行号"]=Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1));
					}
					catch
					{
					}
					// Runs the order checks and fill-in for this row, which may clear the row or
					// the picked values again.
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					DTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				// Matches the full Row11 name here, while Page_Load dispatched on its last four
				// characters.
				if("Name"+i.ToString()+"Row11"==strLocation)
				{
					DTable.Rows[i]["原因码"]=strNumber;
				}
				
				if("Name"+i.ToString()+"Row7"==strLocation)
				{
					// A picked batch equal to the asterisk marker is stored as an empty string.
					DTable.Rows[i]["批号"]=(strNumber=="**********"?"":strNumber);
				}
			}
			
			// Renumbers, rebinds and rebuilds all input cells so the new values appear.
			DataGridPro_Text();
		}
		
		/// <summary>
		/// 功能 选择栏目值相关的栏目值
		/// 参数 strLocation：要插入编号的位置
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Checks the field named by strLocation against the database and fills dependent
			// columns. Each failure shows an alert, clears the offending value and usually
			// returns, so later rows are left untouched. Row numbers in alerts are 1-based.
			DBZenberia aldb = new DBZenberia();
			DTable = (DataTable)ViewState["DTable"];
			string DataGridPro_strmessage;
			
			for(int i =0;i<DTable.Rows.Count;i++)
			{
				// Order number and line are handled together, whether the change came from the
				// Row1 or the Row2 input.
				if("Name"+i.ToString()+"Row1"==strLocation||"Name"+i.ToString()+"Row2"==strLocation)
				{
					//删除本行数据
					if(DTable.Rows[i]["采购订单号"].ToString()=="")
					{
						// An emptied order number clears every column of the row.
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=DBNull.Value;
						}
						return;
					}
					// Nothing more is checked until a line number is also present.
					if(DTable.Rows[i]["行号"].ToString()=="")
					{
						return;
					}

					for(int j =0;j<DTable.Rows.Count;j++)
					{
						// Rejects an order and line pair already used by another row; i and j are
						// raised by one only to show 1-based row numbers, e.g. rows 0 and 2 are
						// reported as rows 1 and 3.
						if(j!=i&&DTable.Rows[i]["采购订单号"].ToString()==DTable.Rows[j]["采购订单号"].ToString() 
							&& DTable.Rows[i]["行号"].ToString()==DTable.Rows[j]["行号"].ToString())
						{
							DTable.Rows[i]["行号"]=DBNull.Value;
							j=j+1;
							i=i+1;
							JSUtil.Alert(this,"第"+i.ToString()+"行输入的采购订单号和行号与第"+j.ToString()+"行采购订单号和行号重复，请重新输入！");
							return;
						}

					}
					// First confirms the order exists at all, so the alert can tell a wrong order
					// from a wrong line.
					DataGridPro_strmessage="Select top 1 物料编号 from  采购进货_订单子表  where  采购进货_订单子表.采购订单号='"+SqlQuote(DTable.Rows[i]["采购订单号"].ToString())+"'";
					if(aldb.ExecuteSelectCommand(DataGridPro_strmessage,"采购进货_订单子表_采购订单号")<1)
					{
						DTable.Rows[i]["采购订单号"]="";
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行输入的采购订单号不存在，请重新输入！");
						return;
					}
					// Fetches supplier, currency, material, unit, receiving warehouse and the
					// returnable quantity, which is 验收数量1 minus 在检数量1 with missing values taken as
					// 0, e.g. 10 and 3 give 7.
					DataGridPro_strmessage="select   采购进货_订单子表.供应商, 采购进货_订单子表.货币名称,采购进货_订单子表.物料编号,采购进货_订单子表.采购单位,采购进货_订单子表.收料仓库,基础信息_供应商档案.供应商名称,coalesce(仓储库存_表变数量.验收数量1,0)-coalesce(仓储库存_表变数量.在检数量1,0) as 验收数量 from  采购进货_订单子表  ";
					DataGridPro_strmessage+=" left outer join 仓储库存_表变数量 on (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 and   采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表')  left outer join 基础信息_供应商档案  on  采购进货_订单子表.供应商=基础信息_供应商档案.供应商编号 ";
					DataGridPro_strmessage+=string.Format("where 采购进货_订单子表.采购订单号='{0}' and   采购进货_订单子表.采购订单行号={1}",SqlQuote(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString());
					if(aldb.ExecuteSelectCommand(DataGridPro_strmessage,"采购进货_订单子表")<1)
					{
						DTable.Rows[i]["行号"]=DBNull.Value;
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行输入的行号不存在，请重新输入！");
						return;
					}
					DataTable dtab=aldb.theDataSet.Tables["采购进货_订单子表"];
					// k counts rows that have an order number, this one included, so the supplier
					// and currency checks only apply once two or more rows are filled.
					int k=0;
					for(int j =0;j<DTable.Rows.Count;j++)
					{
						if(DTable.Rows[j]["采购订单号"].ToString()!="")
						{
							k++;
						}
					}
					// The remembered supplier must match this line's supplier; a mismatch clears
					// the order number and line.
					if(ViewState["provider"]!=null&&k>1&&ViewState["provider"].ToString()!=dtab.Rows[0]["供应商"].ToString())
					{
						DTable.Rows[i]["采购订单号"]="";
						DTable.Rows[i]["行号"]=DBNull.Value;
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行输入的采购订单号中的供应商与别的采购订单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}
					// Same rule for the currency remembered in ViewState["strMoney"].
					if(ViewState["strMoney"]!=null&&k>1&&ViewState["strMoney"].ToString()!=dtab.Rows[0]["货币名称"].ToString())
					{
						DTable.Rows[i]["采购订单号"]="";
						DTable.Rows[i]["行号"]=DBNull.Value;
						i++;
						JSUtil.Alert(this,"  第"+i.ToString()+"行输入的采购订单号中的货币名称与别的采购订单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}				
						
					// The supplier code and name are written into the top frame's text box,
					// escaped with JsText because they sit inside a quoted script string.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].purchaseuntread_main_topEdit.txtManufacturer.value='"+JsText(dtab.Rows[0]["供应商"].ToString()+"."+dtab.Rows[0]["供应商名称"].ToString())+"'");
					// These remembered values are what later rows are compared against.
					ViewState["provider"]=dtab.Rows[0]["供应商"].ToString();
					ViewState["strMoney"]=dtab.Rows[0]["货币名称"].ToString();
					DTable.Rows[i]["物料编号"]=dtab.Rows[0]["物料编号"];				
					DTable.Rows[i]["单位"]=dtab.Rows[0]["采购单位"].ToString();
					DTable.Rows[i]["仓库编号"]=dtab.Rows[0]["收料仓库"];
					DTable.Rows[i]["验收数量"]=dtab.Rows[0]["验收数量"];
					// The material's control flags decide which of the batch and
					// auxiliary-quantity inputs stay editable.
					DataGridPro_strmessage="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";
					aldb.ExecuteSelectCommand(DataGridPro_strmessage,"物料档案_控制档案_批次管理_辅助量控制");
					dtab=aldb.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(dtab.Rows.Count>0)
					{
						if(dtab.Rows[0]["批次管理"].ToString().ToLower()=="true")//批次管理
						{
							// Batch-managed material needs a real batch, so the marker or a null
							// is replaced by an empty string, which IFDataFull rejects until it is
							// filled.
							if(DTable.Rows[i]["批号"].ToString()=="**********"||DTable.Rows[i]["批号"]==DBNull.Value)
							{
								DTable.Rows[i]["批号"]="";
							}
						}
						else
						{
							
							// Without batch control the asterisk marker is stored, and
							// DataGridPro_Text then renders the batch input read-only.
							DTable.Rows[i]["批号"]="**********";
						}
						if(dtab.Rows[0]["辅助量控制"].ToString().ToLower()=="true")//辅助量控制
						{
							// With auxiliary control a null becomes 0 so the input renders
							// editable; without it the value is nulled and the unit blanked, which
							// renders it read-only.
							if(DTable.Rows[i]["验退辅助量"]==DBNull.Value)
							{
								DTable.Rows[i]["验退辅助量"]=0;
							}
						}
						else
						{
							DTable.Rows[i]["验退辅助量"]=DBNull.Value;
							DTable.Rows[i]["辅助单位"]="";
						}
					}
				}
				//检验该仓库编号是否可用
				if("Name"+i.ToString()+"Row5"==strLocation && DTable.Rows[i]["仓库编号"].ToString()!="")
				{
					// The warehouse must exist and the current user's employee number must appear
					// in its comma-separated 负责人 list. Commas are added around both sides so that,
					// for a list E12,E3, the number E1 does not match part of E12.
					DataGridPro_strmessage="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlQuote(DTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')+',%')";  
					if(aldb.ExecuteSelectCommand(DataGridPro_strmessage,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"]="";
						return;
					}
					DataGridPro_strmessage="Select  top 1 物料编号 from  仓储库存_平均成本 where  仓库编号='"+SqlQuote(DTable.Rows[i]["仓库编号"].ToString())+"' and  物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";
					// A missing average-cost row only produces a warning; the warehouse stays set.
					if(aldb.ExecuteSelectCommand(DataGridPro_strmessage,"仓储库存_平均成本")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此物料！");
					}
				}
				//验证该批号是否存在
				if(("Name"+i.ToString()+"Row7"==strLocation||"Name"+i.ToString()+"Row5"==strLocation) && DTable.Rows[i]["批号"].ToString()!=""  && DTable.Rows[i]["批号"].ToString()!="**********")
				{
					// Runs after a batch or warehouse change when a real batch is set; at least
					// one stock row must exist for that material, batch and warehouse.
					DataGridPro_strmessage=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlQuote(DTable.Rows[i]["物料编号"].ToString()),SqlQuote(DTable.Rows[i]["批号"].ToString()),SqlQuote(DTable.Rows[i]["仓库编号"].ToString()));
					aldb.ExecuteSelectCommand(DataGridPro_strmessage,"仓储库存_物料数量");
					if((int)(aldb.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"])<1)
					{
						DTable.Rows[i]["批号"]="";
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
						return;
					}
					// The same named table is filled again by the stock lookup below, so its rows
					// are emptied first.
					aldb.theDataSet.Tables["仓储库存_物料数量"].Clear();
				}
				//验证验退数量是否超出现有量
				if("Name"+i.ToString()+"Row7"==strLocation && DTable.Rows[i]["验退数量"].ToString()!="")
				{
					// The 现有量控制 flag set to N turns off the stock check.
					DataGridPro_strmessage="Select 现有量控制 From  系统数据_业务控制  where 业务编号='6303'";
					aldb.ExecuteSelectCommand(DataGridPro_strmessage,"系统数据_业务控制");
					if(aldb.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString()=="N")
					{
						return;
					}
					aldb.theDataSet.Tables["系统数据_业务控制"].Clear();
					// When the batch is empty, stock is looked up under the asterisk marker; with
					// no stock row the available amount counts as 0.
					DataGridPro_strmessage=string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'"
						,SqlQuote(DTable.Rows[i]["物料编号"].ToString()),SqlQuote(DTable.Rows[i]["批号"].ToString()==""?"**********":DTable.Rows[i]["批号"].ToString()),SqlQuote(DTable.Rows[i]["仓库编号"].ToString()));
					double dnumber=0;
					aldb.ExecuteSelectCommand(DataGridPro_strmessage,"仓储库存_物料数量");
					if(aldb.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
					{
						dnumber=(double)aldb.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
					}
					// Example: 5 in stock and 8 to return gives an alert showing 5; the quantity
					// itself is cleared only when 批次更新 is Y.
					if(dnumber<(double)DTable.Rows[i]["验退数量"])
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+DTable.Rows[i]["物料编号"].ToString()+"”物料库存量只有："+dnumber.ToString());
						//根据批次判断是否更新数据
						DataGridPro_strmessage="Select 批次更新 From  系统数据_业务控制  where 业务编号='6303'";
						aldb.ExecuteSelectCommand(DataGridPro_strmessage,"系统数据_业务控制");
						if(aldb.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
						{
							DTable.Rows[i]["验退数量"]=DBNull.Value;
						}
					}
				}
				//验证原因码是否存在
				if("Name"+i.ToString()+"Row11"==strLocation && DTable.Rows[i]["原因码"].ToString()!="")
				{
					// A reason code not found in 基础信息_原因码表 is cleared after the alert.
					DataGridPro_strmessage="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(DTable.Rows[i]["原因码"].ToString())+"'";
					if(aldb.ExecuteSelectCommand(DataGridPro_strmessage,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"]="";
					}
				}
			}
			
		}
		
		/// <summary>
		/// 功能 从DataGridPro1.DataGrid获得数据并赋给DataSetPro
		/// </summary>
		private void DataGridPro_TOtable()
		{

			// Nothing is rebuilt before a table has been stored. Rows are matched by index to grid
			// items, so DTable must hold at least as many rows as were rendered.
			if(ViewState["DTable"]==null)
			{
				return;
			}
			DTable=(DataTable)ViewState["DTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{

				// Copies each posted input back by its Name{i}Row{j} name; conversion errors show
				// an alert and are otherwise skipped.
				DTable.Rows[i]["采购订单号"]=Request.Form["Name" + i.ToString() + "Row1"];
		
				if(Request.Form["Name" + i.ToString() + "Row2"]!="")
				{
					try
					{
						DTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row2"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					DTable.Rows[i]["行号"]=DBNull.Value;
				}
		
				DTable.Rows[i]["仓库编号"]=Request.Form["Name" + i.ToString() + "Row5"];

				// When the stored batch is null or the marker, the posted value, possibly the
				// read-only marker, is kept as is; otherwise a posted marker is stored as empty.
				if(DTable.Rows[i]["批号"]==DBNull.Value||DTable.Rows[i]["批号"].ToString()=="**********")
				{
					DTable.Rows[i]["批号"]=Request.Form["Name" + i.ToString() + "Row7"];
				}
				else
				{
					DTable.Rows[i]["批号"]=(Request.Form["Name" + i.ToString() + "Row7"]=="**********"?"":Request.Form["Name" + i.ToString() + "Row7"]);
				}

		
				if(Request.Form["Name" + i.ToString() + "Row8"]!="")
				{
					try
					{
						// A 验退数量 above 验收数量 is nulled with an alert, e.g. 8 against 7.
						DTable.Rows[i]["验退数量"]=Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row8"]);
						if((double)DTable.Rows[i]["验退数量"] >(double)DTable.Rows[i]["验收数量"])
						{
							DTable.Rows[i]["验退数量"]=DBNull.Value;
							JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行验退数量大于验收数量，请重新输入！");
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行验退数量类型出错，请重新输入！");
						DTable.Rows[i]["验退数量"]=System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["验退数量"]=DBNull.Value;
				}
		
				if(Request.Form["Name" + i.ToString() + "Row10"]!="")
				{
					try
					{
						DTable.Rows[i]["验退辅助量"]=Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row10"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行验退辅助量类型型出错，请重新输入！");
					}
				}
				else
				{
					// An empty auxiliary input becomes 0 only while the column is in use (not
					// null); 0 then fails IFDataFull, so an editable auxiliary quantity cannot be
					// left blank.
					if(DTable.Rows[i]["验退辅助量"]!=DBNull.Value) 
					{
						DTable.Rows[i]["验退辅助量"] = 0;
					}
				}
				
				DTable.Rows[i]["原因码"]=Request.Form["Name" + i.ToString() + "Row11"];
		
				// When the changed field is one of the checked inputs of this row, NumberToValue
				// checks it right after the row is read.
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"|| Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row7"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row8"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row11")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}	
		}
		
		/// <summary>
		/// 基于DataGridPro1的初始化
		/// 功能 要求DataGridPro1有需要的栏目，设置默认值
		///		以及得到控件DataGridPro1的DataGrid
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			// Replaces the header names with select expressions in grid column order, because
			// DataGridPro_Text reads each cell by its column index j from the same position; 序号 is
			// selected only to hold a value that ShowDataGrid overwrites.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 采购订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="coalesce(仓储库存_表变数量.验收数量1,0)-coalesce(仓储库存_表变数量.在检数量1,0)   as   验收数量";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="仓储库存_业务子表.采购数量  as  验退数量";
			strShowFileds[9]="物料档案_数量档案.辅助单位";
			strShowFileds[10]="仓储库存_业务子表.辅助量 as  验退辅助量";
			strShowFileds[11]="仓储库存_业务子表.原因码";
			
			string strSql;
			strSql="select   "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strShowFileds[i];
			}
			// 货币名称 is appended as a thirteenth column that the grid does not show. Rows come from
			// this document's stock detail rows, joined to their order lines, with the returnable
			// quantity taken from 仓储库存_表变数量.
			strSql=strSql+",仓储库存_业务子表.货币名称   from 采购进货_订单子表  left outer join 仓储库存_表变数量 on (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 "
				+"  and  采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号  and 仓储库存_表变数量.数据表名='采购进货_订单子表')"
				+"  left outer join 物料档案_数量档案 on (物料档案_数量档案.物料编号=采购进货_订单子表.物料编号) "
				+",仓储库存_业务子表 where 仓储库存_业务子表.业务编号='6303' and  "
				+"仓储库存_业务子表.采购订单号=采购进货_订单子表.采购订单号 "
				+" and  仓储库存_业务子表.采购订单行号=采购进货_订单子表.采购订单行号 and 仓储库存_业务子表.单据编号='"+SqlQuote(strID)+"'";
			DBZenberia aldb=new DBZenberia();
			aldb.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			DTable=aldb.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(DTable);
			
			// Stored so every later postback works on this table.
			ViewState["DTable"]=DTable;
            if (DTable.Rows.Count > 0)
            {
                // The first row's currency and the header's business unit seed strMoney and
                // provider, which NumberToValue compares newly picked order lines against.
                ViewState["strMoney"] = DTable.Rows[0]["货币名称"].ToString();
            }
            //获取供应商
            strSql = "Select  仓储库存_业务主表.业务单位 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  "
			+" on  业务单位=供应商编号 where 业务编号='6303' and  单据编号='"+SqlQuote(strID)+"'";
            aldb.ExecuteSelectCommand(strSql, "仓储库存_业务主表");
            if (aldb.theDataSet.Tables["仓储库存_业务主表"].Rows.Count > 0)
            {
                ViewState["provider"] = aldb.theDataSet.Tables["仓储库存_业务主表"].Rows[0]["业务单位"].ToString();
            }
        }
		
		/// <summary>
		/// 基于DataGridPro1的初始化
		/// 功能 要求DataGridPro1有需要的栏目，设置默认值
		///		以及得到控件DataGridPro1的DataGrid
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//序列
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// 序号 is renumbered 1..n on every bind, so it follows row order after inserts and
				// deletions.
				DT.Rows[i-1]["序号"]=i;
			}
			
			
			
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			
		}
		
		private void DataGridPro_Text()
		{

			// Rebinds, then replaces the text of the input columns with raw HTML-encoded input
			// elements named Name{i}Row{j}; those names are what DataGridPro_TOtable reads back.
			ShowDataGrid(DTable);
			string tempstr="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					tempstr="Name"+ i.ToString()+"Row" +j.ToString();
					if(j==0)
					{
						// The first cell gets the Name{i}Row0 id that DataGridPro_DelRow matches.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",tempstr);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					
					//背景色
					switch(j)
					{
						case 0:
						case 3:
						case  4:
						case 6:
						// Bound, read-only columns are shaded.
						case 9:DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor= Color.LightBlue;
							break;
					}
					
					if(j==1)//行编号
					{
						// Picker inputs (order, warehouse, batch, reason) are yellow and react to
						// double-click; plain entry inputs only have change and focus handlers.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" title=\"双击选择\" onchange=\"return DataGridPro_onchange('"+tempstr+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+tempstr+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+tempstr+"')\" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString()) + "\" type=\"text\">" ;
					}
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\"  onchange=\"return DataGridPro_onchange('"+tempstr+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+tempstr+"')\" >" ;
					}
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+tempstr+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+tempstr+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+tempstr+"')\">" ;
					}
					if(j==7)
					{
						// A null or marker batch is shown as the marker in a read-only input with
						// no handlers.
						if(DTable.Rows[i]["批号"]==DBNull.Value||DTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+"**********" + "\"   type=\"text\">" ;
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\"  onchange=\"return DataGridPro_onchange('"+tempstr+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+tempstr+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+tempstr+"')\">" ;
						}
					}
					if(j==8)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\" onchange=\"return DataGridPro_onchange('"+tempstr+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+tempstr+"')\">" ;
					}

					if(j==10)//验退辅助量
					{
						// A null auxiliary quantity renders read-only; an editable one shows 0 as
						// empty.
						if(DTable.Rows[i]["验退辅助量"]==DBNull.Value) 
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\">" ;
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\""+(DTable.Rows[i][j].ToString()=="0"?"":Server.HtmlEncode(DTable.Rows[i][j].ToString()))+"\"  type=\"text\">" ;
						}
					}

					if(j==11)//原因码
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\"" + tempstr+ "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+tempstr+"')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('"+tempstr+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+tempstr+"')\">" ;
					}
				}
			}
		}
		/// <summary>
		/// 功能 判断给入信息的数据是否完全
		/// 参数 在传入时检查，不需要再包括序列一栏 注意传入的数据表的列的名称要与匹配
		/// </summary>
		private bool IFDataFull()
		{
			// Returns true after an alert at the first filled row missing a warehouse, a batch, a
			// return quantity or a non-zero auxiliary quantity. It also returns true when no row
			// has an order number. Rows without an order number are skipped, and true means the
			// save must not go ahead.
			bool blankData=true;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["采购订单号"].ToString()!="")
				{
					blankData=false;
					if(DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					// The marker counts as filled; only an empty batch fails.
					if(DTable.Rows[i]["批号"].ToString()!="**********"&&DTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[i]["验退数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的验退数量不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[i]["验退辅助量"]!=DBNull.Value&&DTable.Rows[i]["验退辅助量"].ToString()=="0" )
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的验退辅助量不能为空，请输入！");
						return true;
					}
				}
			}

			if(blankData)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return blankData;
		}
		/// <summary>
		/// 功能 指定生成的主关连关键字段，编辑保存DataGridPro的数据到表中
		/// 参数 无
		/// </summary>
		private int EditSave()
		{
			if(IFDataFull())
				return -1;
			// Unit name and conversion factor of the current material, default 1; the values carry
			// over to the next row when the lookup finds nothing.
			string[] tempaddrecord=new string[2]{"1","1"};

			string strUpdate="";
			string[] tempevent=(string[])Session["strMatter"];
			string strWriteRecordDate="";
			SqlCommand tempsqlcommand=new SqlCommand();
			tempsqlcommand.Connection=sqlConnection1;
			SqlDataReader aldr;
			// All statements below share one transaction; every failure rolls back, closes the
			// connection and returns -1, so no partial save remains.
			sqlConnection1.Open();
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			tempsqlcommand.Transaction=sqlTransaction;
			// Header update: element 2 of Session["strMatter"] is the document date, element 3 the
			// business unit and element 1 the document number.
			strUpdate="update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where 业务编号='6303' and  单据编号='{4}'";
			tempsqlcommand.CommandText=string.Format(strUpdate,SqlQuote(tempevent[2]),SqlQuote(tempevent[3]),System.DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()),SqlQuote(tempevent[1]));
			try
			{
				tempsqlcommand.ExecuteNonQuery();
			}
			catch(System.Exception Msg)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+Msg.Message.ToString());
				return -1;
			}
			//本单原有的验退数量（存为采购数量）先从订单的在检数量中减去（明细先删后插）
			tempsqlcommand.CommandText="update 仓储库存_表变数量 set 在检数量=coalesce(在检数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6303' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='采购进货_订单子表' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6303' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
			// This subtraction must run before the delete below, because its subqueries read the
			// existing detail rows. It reverses what the last save added, so the re-insert does
			// not count quantities twice. Parameters are cleared so later commands carry none.
			tempsqlcommand.Parameters.Add(new SqlParameter("@p0",tempevent[1]));
			try
			{
				tempsqlcommand.ExecuteNonQuery();
				tempsqlcommand.Parameters.Clear();
			}
			catch(System.Exception Msg)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+Msg.Message.ToString());
				return -1;
			}
			//删除原始数据;
			tempsqlcommand.CommandText=string.Format("Delete  from 仓储库存_业务子表 where   业务编号='6303' and  单据编号='{0}'",SqlQuote(tempevent[1]));
			try
			{
				tempsqlcommand.ExecuteNonQuery();
			}
			catch(System.Exception Msg)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表中记录出错，出错原因："+Msg.Message.ToString());
				return -1;
			}
			
			string[] supplierrecord=new string[5]{"","","","",""};
			// Saved rows are renumbered from 1, skipping rows without an order number.
			int irownumber=1;
			//循环new表的数据，并插入到库存业务子表中
			for(int j=0;j<DTable.Rows.Count;j++)
			{
				if(DTable.Rows[j]["采购订单号"].ToString()!="")
				{
					// The factor 采购库存比 (1 when null) applies only when the row's unit equals the
					// purchase unit; otherwise 1 is used.
					tempsqlcommand.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+SqlQuote(DTable.Rows[j]["物料编号"].ToString())+"'";
					aldr=tempsqlcommand.ExecuteReader();
					if(aldr.Read())
					{
						tempaddrecord[0]=aldr[0].ToString();
						tempaddrecord[1]=aldr[1].ToString();
					}
					aldr.Close();
					if(tempaddrecord[0].Trim()!=DTable.Rows[j]["单位"].ToString().Trim())
					{
						tempaddrecord[1]="1";
					}
					//从其他系统得到的信息
					tempsqlcommand.CommandText="SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期";
					// Matches the rate date on today's year, month and day, or on one fixed rate
					// date; ordering by date makes the first row read the earliest match. The same
					// supplier is looked up for every row.
					tempsqlcommand.CommandText=string.Format(tempsqlcommand.CommandText,System.DateTime.Now.Year.ToString(),System.DateTime.Now.Month.ToString(),System.DateTime.Now.Day.ToString(),SqlQuote(tempevent[3]));
					aldr=tempsqlcommand.ExecuteReader();
					if(aldr.Read())
					{
						supplierrecord[0]=aldr["发票联式"].ToString();
						supplierrecord[1]=aldr["税别"].ToString();
						supplierrecord[2]=aldr["货币名称"].ToString();
						supplierrecord[3]=aldr["付款条件"].ToString();
						supplierrecord[4]=aldr["卖出汇率"].ToString();
					}
					aldr.Close();
					// 数量 is factor times 验退数量 and 采购数量 is the entered amount, e.g. factor 12 and 2
					// returned give 24 and 2; an empty line number, auxiliary quantity or rate
					// becomes SQL null.
					tempsqlcommand.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6303','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})";
					tempsqlcommand.CommandText=string.Format(tempsqlcommand.CommandText
						,SqlQuote(tempevent[1]),irownumber.ToString()
						,SqlQuote(DTable.Rows[j]["采购订单号"].ToString())
						,DTable.Rows[j]["行号"].ToString()==""?"null":DTable.Rows[j]["行号"].ToString()
						,SqlQuote(DTable.Rows[j]["物料编号"].ToString())
						,SqlQuote(DTable.Rows[j]["单位"].ToString())
						,SqlQuote(DTable.Rows[j]["仓库编号"].ToString())
						,Convert.ToString(Convert.ToSingle(tempaddrecord[1])*(double)DTable.Rows[j]["验退数量"])
						,DTable.Rows[j]["验退数量"].ToString()
						,"63"
						,tempaddrecord[1]
						,strWriteRecordDate
						,SqlQuote(DTable.Rows[j]["原因码"].ToString())
						,SqlQuote(DTable.Rows[j]["批号"].ToString())
						,DTable.Rows[j]["验退辅助量"].ToString()==""?"null":DTable.Rows[j]["验退辅助量"].ToString()
						,""//发票号码
						,SqlQuote(supplierrecord[1])
						,SqlQuote(supplierrecord[0])
						,SqlQuote(supplierrecord[2])
						,SqlQuote(supplierrecord[3])
						,supplierrecord[4]==""?"null":supplierrecord[4]
						,"null");
					try
					{
						tempsqlcommand.ExecuteNonQuery();
					}
					catch(System.Exception Msg)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+Msg.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					//更新表变数
					tempsqlcommand.CommandText=string.Format("update 仓储库存_表变数量 set  在检数量=coalesce(在检数量,0)+{0} where     数据表名='采购进货_订单子表'and  单据编号='{1}' and 单据行号={2}"
						,DTable.Rows[j]["验退数量"].ToString(),SqlQuote(DTable.Rows[j]["采购订单号"].ToString()),DTable.Rows[j]["行号"].ToString());

					// Adds this row's 验退数量 to 在检数量 of its order line, matching the subtraction
					// made before the delete.
					try
					{
						tempsqlcommand.ExecuteNonQuery();
					}
					catch(System.Exception Msg)
					{
						JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+Msg.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					irownumber+=1;
				}
			}
		
			// Commits only after every row has been inserted and counted.
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
	
		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the handler that builds the grid columns
		/// is attached before Init fires.
		/// </summary>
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(purchaseuntread_main_downEdit_Init);
			this.PreRender+=new EventHandler(purchaseuntread_main_downEdit_PreRender);
		}

		private void purchaseuntread_main_downEdit_Init(object sender, EventArgs e)
		{
			// Columns must exist before Load, since Page_Load and the postback code index them.
			// Only columns 0, 3, 4, 6 and 9 are data-bound; the rest get their content from
			// DataGridPro_Text. The width list has one entry per column.
			DataGridPro1.bAllowSelection=false;

			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,80,32,80,40,60,60,60,60,56,68,48";
			strShowFileds=new string[12]{"序号","采购订单号","行号","物料编号","单位","仓库编号","验收数量","批号","验退数量","辅助单位","验退辅助量","原因码"};
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn b;
				b=new BoundColumn();
				b.HeaderText=strShowFileds[i];
				switch(i)
				{
					case 0:
					case 3:
					case 4:
					case 6:
					case 9:b.DataField=strShowFileds[i];
						break;
					default:
						break;
				}
				// Header style marks the must-fill columns.
				if(i==0||i==1||i==2||i==5||i==8)
				{
					b.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(b);
			}

		}

		private void purchaseuntread_main_downEdit_PreRender(object sender,EventArgs e)
		{
			// Re-registers both hidden fields with the values just posted so they exist in the
			// form; the script queued in Page_Load empties them on the client, so a later postback
			// does not repeat the same pick or delete.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
		#endregion
	}
}
