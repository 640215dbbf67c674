/*
 * Runs one frame of a goods-receipt entry screen where rows are keyed against purchase order lines
 * in an editable grid, then looked up in the database, checked and saved in one transaction. The
 * working DataTable lives in ViewState["DTable"] and is rebuilt on each postback from posted INPUT
 * fields named Name{row}Row{column}. Page_Load picks its work from IsPostBack, from
 * Session["thingNumber"] with ViewState["KindCommon"] for values returned by a pick dialog, from
 * the posted HiddenCommon field for opening a dialog, and from Session["Event"] for add, delete
 * and save. The Init handler builds the grid columns before Load, and PreRender echoes the hidden
 * fields back.
 */
using System;
using System.Data; 
using System.Drawing; 
using System.Web; 
using System.Web.SessionState; 
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 
using System.Configuration; 
using System.Data.SqlClient;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// Grid row and column indexes are encoded in every input name, so DTable rows, grid items and
	/// form fields stay aligned by position.
	/// </summary>
	public class purchaseincome_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control whose columns are added dynamically in the Init handler on every request.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Connection built from the BrametraSqlConnectionString app setting; it is opened only
		/// inside AddSave, which closes it after commit or after each caught failure.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds the 13 column names set in the Init handler, which DataGridPro_Init then
		/// overwrites with SQL select expressions whose aliases match those names.
		/// </summary>
		protected string[] strShowFileds;	
		/// <summary>
		/// Working table for the grid; each method that needs it reloads it from
		/// ViewState["DTable"], and because that is the same object the ViewState holds, edits made
		/// through it are saved with the page.
		/// </summary>
		protected System.Data.DataTable DTable;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id nothing else runs and the browser is sent to the login
			// page.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			UIUtil.ResetDataGridColumnWidth( DataGridPro1, 470);
			// First request: build an empty five-row table, render it, and drop any dialog value
			// left in Session.
			if(!this.Page.IsPostBack)   //第一次进入时
			{
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"] = null;
			}
			else if(Session["thingNumber"] == null || ViewState["KindCommon"] == null)		//选择代码返回时
			{
				// Ordinary postback: copy the typed values from the form into DTable before any
				// other step touches it. This is skipped while a dialog value is waiting, because
				// DataGridPro_InsertNumber reloads the table itself.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}
			// A dialog has returned a value, and KindCommon holds the cell name saved when that
			// dialog was opened.
			if(ViewState["KindCommon"] != null && Session["thingNumber"] != null)			//弹出选择功能退回时
			{
				// The last four characters of the cell name pick the column, e.g. "Name3Row1"
				// gives "Row1", "Name3Row12" gives "ow12" and "Name3Row5" gives "Row5"; both
				// stored values are then cleared so the insert happens once.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
					case "ow12":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;		//原因码弹出框
					case "Row5":
						// The warehouse dialog leaves a string array in Session, and only its
						// first element is used.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;		//仓库编码弹出框
				}
			}
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"].Length>4)		//执行功能时
			{
				// The browser posted the name of a cell to open a dialog for, and the length check
				// above keeps this Substring in range. The cell name is kept in ViewState so that
				// the next postback, once Session["thingNumber"] is set, knows where to insert the
				// result.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
						JSUtil.OpenDialog(this,"stockNumber_choose_dialog.aspx",560,500,"purchaseincome_main_downAdd");
				
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "ow12":							//原因码弹出框
						JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"purchaseincome_main_downAdd");
				
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "Row5":							//仓库编码弹出框
						JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"purchaseincome_main_downAdd");

						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;					
				}
			}
			//主要事件集
			if(Session["Event"] != null)                       //用于响应按钮的执行动作
			{
				// Each branch clears Session["Event"] so the action is not repeated on the next
				// postback.
				switch(Session["Event"].ToString())
				{
					case "DelRow":			//删除行
						// HiddenCommonLocation carries the id of the selected row's first cell,
						// e.g. "Name2Row0".
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":			//添加行
						// A blank row is appended, and ShowDataGrid gives it the next sequence
						// number.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					// Because Session["Event"] is cleared first, the save is not retried on the
					// next postback even if AddSave throws.
					case "AddSave":		//保存修改后的GRID并回写数据库
						Session["Event"] = null;
						//存储数据
						if(AddSave() == -1)
						{ 
							// On failure the top frame's form is submitted with Session["Event"]
							// set to "AddSaveMiss"; the alert text was already queued by AddSave
							// or IFDataFull.
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchaseincome_top");											
						}
						else
						{
							// On success the left frame is resubmitted, and both main frames load
							// the Show pages for the saved document number, taken URL-encoded from
							// element 1 of Session["strMatter"].
							Session["Event"] = "ShowAll";
							Session["EventArg"] = "Yes{************}";	//传一个界面初始化的标识	
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].purchaseincome_left.submit();\n" + 
								" parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}	
			// Every response clears the two hidden fields in the browser so a stale command is not
			// sent again, while PreRender still registers them with this request's values.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n" +
				" document.all.HiddenCommonLocation.value=\"\";");
		}
		//删除行
		private void DataGridPro_DelRow(string strLocation)
		{
			// Removes the row whose first-cell id matches strLocation, the id set on cell 0 in
			// DataGridPro_Text. With fewer than two rows nothing is removed, so the grid never
			// becomes empty; after the first match the grid is rebound and renumbered.
			DTable = (System.Data.DataTable)ViewState["DTable"];
			if(DTable.Rows.Count < 2)
			{
				return;
			}
			for(int i = 0;i<DTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row0" == strLocation)
				{
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		/// <summary>
		/// Writes a value returned by a pick dialog into the cell named by strLocation, then
		/// resolves it against the database.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable = (System.Data.DataTable)ViewState["DTable"];
			for(int i = 0;i<DTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row1" == strLocation)
				{
					// An order value looks like "P100.3": the text before the first dot becomes
					// order number P100, and the rest, 3, becomes the line number.
					DTable.Rows[i]["采购订单号"] = strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						// A line part that is not a valid Int16 is ignored and leaves the old line
						// number in place.
						DTable.Rows[i]["行号"] = Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1));
					}
					catch
					{
					}
					// Looks up the order line and fills the row's other columns from it.
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name" + i.ToString() + "Row5" == strLocation)
				{
					DTable.Rows[i]["仓库编号"] = strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				// The cause code is stored here without a lookup.
				if("Name" + i.ToString() + "Row12" == strLocation)
				{
					DTable.Rows[i]["原因码"] = strNumber;
				}						
			}
			// Re-renders so the new values appear in the inputs.
			DataGridPro_Text();
		}
		/// <summary>
		/// Resolves a code in row i's order, line, warehouse or cause column against the database,
		/// filling or clearing cells. At the first problem it queues an alert and returns, leaving
		/// the later rows unvisited.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			brametra.DBZenberia db = new brametra.DBZenberia();
			DTable = (System.Data.DataTable)ViewState["DTable"];
			string strSQL;
			for(int i = 0;i<DTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
				{
					// An empty order number clears the whole row, including the sequence cell that
					// ShowDataGrid refills.
					if(DTable.Rows[i]["采购订单号"].ToString() == "")
					{
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j] = System.DBNull.Value;
						}
						return;
					}
					// Nothing more can be looked up until a line number is entered.
					if(DTable.Rows[i]["行号"].ToString() == "")
					{
						return;
					}
					for(int j = 0;j<DTable.Rows.Count;j++)
					{
						if(j != i && DTable.Rows[i]["采购订单号"].ToString()==DTable.Rows[j]["采购订单号"].ToString() && DTable.Rows[i]["行号"].ToString()==DTable.Rows[j]["行号"].ToString())
						{
							DTable.Rows[i]["行号"] = System.DBNull.Value;
							j++;
							i++;
							JSUtil.Alert(this,"第" + i.ToString() + "行输入的采购订单号和行号与第" + j.ToString() + "行采购订单号和行号重复，请重新输入！");
							return;
						}
					}
					// Checks first that the order number exists at all, so its message differs
					// from the one for a bad line number.
					strSQL = "Select top 1 物料编号 from  采购进货_订单子表  where  采购进货_订单子表.采购订单号='" + SqlText(DTable.Rows[i]["采购订单号"].ToString()) + "'"; 
					if(db.ExecuteSelectCommand(strSQL,"采购进货_订单子表_采购订单号") < 1)
					{
						DTable.Rows[i]["采购订单号"] = "";
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行输入的采购订单号不存在，请重新输入！");
						return;
					}
					// Fetches the order line with its supplier and currency. 待收数量 is the ordered
					// quantity minus 到货数量1 plus the returned and in-inspection quantities, each
					// null taken as 0; e.g. 100 ordered, 60 arrived, 5 returned and 10 in
					// inspection gives 55.
					strSQL = string.Format("Select   采购进货_订单子表.货币名称,采购进货_订单子表.物料编号,采购进货_订单子表.采购单位,采购进货_订单子表.收料仓库,采购进货_订单子表.数量,采购进货_订单子表.库存,采购进货_订单子表.采购库存比,采购进货_订单子表.供应商,基础信息_供应商档案.供应商名称,coalesce(采购进货_订单子表.数量,0)-coalesce(仓储库存_表变数量.到货数量1,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.在检数量,0) as 待收数量 from  采购进货_订单子表 left outer join 仓储库存_表变数量 on (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 and   采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表')  left outer join 基础信息_供应商档案  on  采购进货_订单子表.供应商=基础信息_供应商档案.供应商编号  where 采购进货_订单子表.采购订单号='{0}' and   采购进货_订单子表.采购订单行号={1}",SqlText(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString());		
					if(db.ExecuteSelectCommand(strSQL,"采购进货_订单子表") < 1)
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行输入的行号不存在，请重新输入！");
						return;
					}
					// Later reads use the first row of this result.
					System.Data.DataTable DT1 = db.theDataSet.Tables["采购进货_订单子表"];
					// count includes the current row, so the supplier and currency checks apply
					// only once another row also holds an order number.
					int count = 0;
					for(int k =0;k<DTable.Rows.Count;k++)
					{
						if(DTable.Rows[k]["采购订单号"].ToString()!="")
						{
							count++;
						}
					}
					// Every row must share the supplier and currency that an earlier accepted row
					// recorded in ViewState; a mismatch clears this row's order number and line.
					if(ViewState["provider"] != null && count>1 && ViewState["provider"].ToString() != DT1.Rows[0]["供应商"].ToString())
					{
						DTable.Rows[i]["采购订单号"] = "";
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						i++;
						JSUtil.Alert(this,"    第" + i.ToString() + "行输入的采购订单号中的供应商与别的采购订单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}
					else if(ViewState["strMoney"] != null && count>1 && ViewState["strMoney"].ToString() != DT1.Rows[0]["货币名称"].ToString())
					{
						DTable.Rows[i]["采购订单号"] = "";
								DTable.Rows[i]["行号"] = System.DBNull.Value;
						i++;
						JSUtil.Alert(this,"    第" + i.ToString() + "行输入的采购订单号中的货币名称与别的采购订单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}
					else
					{
						// Accepted: the top frame's supplier box shows "code.name", escaped by
						// JsText for a single-quoted script string, and this supplier and currency
						// become the reference for later rows.
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].purchaseincome_main_topAdd.txtManufacturer.value='" + JsText(DT1.Rows[0]["供应商"].ToString() + "." + DT1.Rows[0]["供应商名称"].ToString()) + "'");
						ViewState["provider"] = DT1.Rows[0]["供应商"].ToString();
						ViewState["strMoney"] = DT1.Rows[0]["货币名称"].ToString();
					}
					// Copies the order line's data into the row; the warehouse defaults to the
					// order's receiving warehouse.
					DTable.Rows[i]["物料编号"] = DT1.Rows[0]["物料编号"];
					DTable.Rows[i]["单位"] = DT1.Rows[0]["采购单位"].ToString();
					DTable.Rows[i]["仓库编号"] = DT1.Rows[0]["收料仓库"];
					DTable.Rows[i]["采购数量"] = DT1.Rows[0]["数量"];
					DTable.Rows[i]["待收数量"] = DT1.Rows[0]["待收数量"];
					// Material control flags decide whether the batch and auxiliary-quantity cells
					// are editable.
					strSQL = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
					db.ExecuteSelectCommand(strSQL,"物料档案_控制档案_批次管理_辅助量控制");
					DT1 = db.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(DT1.Rows.Count>0)
					{
						// With batch management the marker value is replaced by an empty string so
						// a batch number must be typed. Without it the marker is written, which
						// DataGridPro_Text renders read-only and IFDataFull skips.
						if(DT1.Rows[0]["批次管理"].ToString().ToLower() == "true" )
						{
							if(DTable.Rows[i]["批号"].ToString() == "**********" || DTable.Rows[i]["批号"] == System.DBNull.Value)
							{
								DTable.Rows[i]["批号"] = "";
							}
						}
						else
						{
							DTable.Rows[i]["批号"] = "**********";
						}
						// With auxiliary-quantity control a null becomes 0, making the cell
						// editable and required; without it the cell becomes null and the
						// auxiliary unit blank.
						if(DT1.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
						{
							if(DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
							{
								DTable.Rows[i]["验收辅助量"] = 0;
							}
						}
						else
						{
							DTable.Rows[i]["验收辅助量"] = System.DBNull.Value;
							DTable.Rows[i]["辅助单位"] = "";
						} 
					}
				}
				// A warehouse is accepted only if it exists and the current user's employee number
				// is a whole entry of its comma-separated 负责人 list. Both sides are wrapped in
				// commas, so for user E1 the list "E3,E1" matches but "E12,E3" does not.
				if("Name" + i.ToString() + "Row5" == strLocation && DTable.Rows[i]["仓库编号"].ToString() != "")
				{
					strSQL = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(DTable.Rows[i]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
					
					if(db.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号") < 1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"] = "";
						return;
					}
				}
				// A cause code that is not in 基础信息_原因码表 is cleared.
				if("Name" + i.ToString() + "Row12" == strLocation && DTable.Rows[i]["原因码"].ToString() != "")
				{
					strSQL = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(DTable.Rows[i]["原因码"].ToString()) + "'";		
					if(db.ExecuteSelectCommand(strSQL,"基础信息_原因码表") < 1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"] = "";
					}
				}
			}
		}
		/// <summary>
		/// Copies every posted grid input back into DTable by its Name{row}Row{column} name and
		/// checks types and the received quantity. It then resolves the code cell named in
		/// HiddenCommonLocation.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// There is nothing to fill until the first render has stored a table.
			if(ViewState["DTable"] == null)
			{
				return;
			}
			DTable = (System.Data.DataTable)ViewState["DTable"];
			// Grid items and DTable rows are matched by index, so both must have the same count.
			for(int i = 0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DTable.Rows[i]["采购订单号"] = Request.Form["Name" + i.ToString() + "Row1"];
				if(Request.Form["Name" + i.ToString() + "Row2"] != "")
				{
					try
					{
						// A line number that is not an Int16 raises an alert and keeps the
						// previous value.
						DTable.Rows[i]["行号"] = Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row2"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					DTable.Rows[i]["行号"] = System.DBNull.Value;
				}
				DTable.Rows[i]["仓库编号"] = Request.Form["Name" + i.ToString() + "Row5"];
				// When the row had no batch value or held the marker, the posted value is taken as
				// it is; otherwise a posted marker is stored as an empty string.
				if(DTable.Rows[i]["批号"] == System.DBNull.Value || DTable.Rows[i]["批号"].ToString() == "**********")
				{
					DTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row8"]; 
				}
				else
				{
					DTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row8"] == "**********"?"":Request.Form["Name" + i.ToString() + "Row8"]; 
				}							
				if(Request.Form["Name" + i.ToString() + "Row9"] != "")
				{
					try
					{
						DTable.Rows[i]["验收数量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row9"]);
						// The received quantity may not exceed 待收数量: with 55 pending, typing 60
						// clears the cell and raises an alert.
						if(DTable.Rows[i]["待收数量"].ToString() != "" && (double)DTable.Rows[i]["验收数量"] > (double)DTable.Rows[i]["待收数量"])
						{
							DTable.Rows[i]["验收数量"] = System.DBNull.Value;
							JSUtil.Alert(this,"第 " + Convert.ToString(i+1) + " 行验收数量不能大于待收数量，请重新输入！");
						}
					}
					catch
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行验收数量类型出错，请重新输入！");
						DTable.Rows[i]["验收数量"] = System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["验收数量"] = System.DBNull.Value;
				}
				if(Request.Form["Name" + i.ToString() + "Row11"] != "")
				{
					try
					{
						DTable.Rows[i]["验收辅助量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row11"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行验收辅助量类型型出错，请重新输入！");
					}
				}
				else if(DTable.Rows[i]["验收辅助量"] != System.DBNull.Value)
				{
					// An empty auxiliary quantity becomes 0 on rows that use one, and IFDataFull
					// then reports it as missing; rows where it is null stay null.
					DTable.Rows[i]["验收辅助量"] = 0;
				}
				DTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row12"]; 
				// If the browser flagged a code cell of this row as changed, it is resolved now,
				// after the row's posted values are in place.
				if(Request["HiddenCommonLocation"] != null)
				{
					if(Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" ||
						Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2" ||	
						Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row5" ||	
						Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row12"	
						)
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		//初始化列表页面
		private void DataGridPro_Init()
		{
			// The select list replaces the column names with SQL expressions whose aliases equal
			// the grid's DataField names.
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 采购订单号";
			strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3] = "仓储库存_业务子表.物料编号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6] = "采购进货_订单子表.数量  as  采购数量";
			strShowFileds[7] = "coalesce(仓储库存_表变数量.数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.到货数量1,0)   as   待收数量";
			strShowFileds[8] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[9] = "仓储库存_业务子表.采购数量  as  验收数量";
			strShowFileds[10] = "物料档案_数量档案.辅助单位";
			strShowFileds[11] = "仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[12] = "仓储库存_业务子表.原因码";
			//从数据库获得数据集source
			string strList = "select top 0  " + strShowFileds[0];
			// Builds "select top 0 a, b, ...", so the query returns no rows but yields a table
			// with the right columns and types.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
                strList = strList + "," + strShowFileds[i];
			}
			strList += "  from  仓储库存_业务子表,物料档案_数量档案,仓储库存_表变数量,采购进货_订单子表";
			brametra.DBZenberia db = new brametra.DBZenberia();

			db.ExecuteSelectCommand(strList,"仓储库存_业务子表");
			DTable = db.theDataSet.Tables["仓储库存_业务子表"];			
			//插入5行空行
			for(int j = 0;j<5;j++)
			{
				// Five blank rows are the starting entry lines.
				DTable.Rows.Add(DTable.NewRow());
			}	
			ShowDataGrid(DTable);
			// Storing the table in ViewState is what lets later postbacks rebuild it.
			ViewState["DTable"] = DTable;
		}
		//显示数据集
		private void ShowDataGrid(System.Data.DataTable DT)
		{	
			// Column 0 gets 1-based sequence numbers before binding, so after an add or a delete
			// the numbers close up; deleting the second of three rows leaves 1 and 2.
			for(int i = 1;i <= DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0] = i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Binds DTable, then overwrites the cells with hand-written INPUT tags named
		/// Name{row}Row{column}, with the cell values HTML-encoded. Those names are what
		/// DataGridPro_TOtable reads back.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			string strLocation;	//为表格填写数据
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j = 0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strLocation = "Name" + i.ToString() + "Row" + j.ToString();
					// The first cell of each row gets the id Name{i}Row0, the value
					// DataGridPro_DelRow compares against, plus click and blur handlers.
					if(j == 0)
					{
						((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("id",strLocation);
						((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Style.Add("TEXT-ALIGN" ,"center");
					}
					// Columns 0, 3, 4, 6, 7 and 10 are filled by lookups and shown light blue;
					// they get no input, so they are not posted back.
					switch(j)
					{
						case 0:
						case 3:
						case 4:
						case 6:
						case 7:
						case 10:
							((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j]).BackColor = Color.LightBlue;
							break;
					}
					switch(j)
					{
						// The order number, warehouse and cause code columns (1, 5 and 12) are
						// yellow with double-click and change handlers, while line number and
						// received quantity (2 and 9) have only change handlers.
						case 1:
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('" + strLocation + "')\"   OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"   OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\">";
							break;
						case 2:
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\"  onchange=\"return DataGridPro_onchange('" + strLocation + "')\"  >";
							break;														
						case 5:
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('" + strLocation + "')\"   OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"  OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\">";
							break;
						case 8:
							// Rows without batch management show a read-only input holding the
							// marker.
							if(DTable.Rows[i]["批号"] == System.DBNull.Value || DTable.Rows[i]["批号"].ToString() == "**********")
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\"   " + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"**********\" " + "  type=\"text\">";
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\"   " + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"" + "  type=\"text\">";
							}
							break;
						case 9:
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\" onchange=\"return DataGridPro_onchange('" + strLocation + "')\">";
							break;
						case 11:
							// A null auxiliary quantity is shown read-only, and a stored 0 is
							// shown blank so the user sees an empty required cell.
							if(DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\"   " + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"" + "  type=\"text\">";							
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\"   " + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString() == "0"?"":DTable.Rows[i][j].ToString()) + "\"" + "  type=\"text\">";							
							}
							break;
						case 12:
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"" + HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()) + "\"  type=\"text\"   onchange=\"return DataGridPro_onchange('" + strLocation + "')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"  OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\">";
							break;
					}						
				}
			}
		}
		//检验固定列数据是否填写完整
		private bool IFDataFull()
		{
			// Returns true when saving must stop. That happens at the first row that has an order
			// number but no warehouse, no batch number (unless it holds the marker), no received
			// quantity, or an auxiliary quantity of 0, or when no row has an order number at all.
			// Each case queues an alert naming the 1-based row.
			bool IFAllBlank = true;
			for(int i = 0 ;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["采购订单号"].ToString() != "")
				{
					IFAllBlank = false;
					if(DTable.Rows[i]["仓库编号"].ToString() == "")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的仓库编号不能为空，请输入！");
						return true;
					}
			
					if(DTable.Rows[i]["批号"].ToString()!="**********" && DTable.Rows[i]["批号"].ToString() == "")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的批号不能为空，请输入！");
						return true;
					}				
					if(DTable.Rows[i]["验收数量"].ToString() == "")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的验收数量不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value && DTable.Rows[i]["验收辅助量"].ToString() == "0")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的验收辅助量不能为空，请输入！");
						return true;
					}
				}
			}		
			if(IFAllBlank)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return IFAllBlank;
		}	
		//保存修改后的GRID并回写数据库
		private int AddSave()
		{
			//检查不能为空是否空
			if(IFDataFull())
			{
				// AddSave returns -1 when it stops or a step fails, and 0 after commit.
				return -1;
			}
			//物料的采购单位与采购库存比：0:采购单位;1:采购库存比
			string[] Content = new string[2];
			// Content holds the purchase unit and purchase-to-stock ratio of the current material.
			Content[0] = "";
			Content[1] = "";
			//辅助记录
			string strAssist;
			strAssist = "";
			//用于循环查询的临时表变量
			System.Data.SqlClient.SqlDataReader sqlRead;
			System.Data.SqlClient.SqlCommand mycom = new SqlCommand();
			//数据库连接准备，并row串内容解析成组
			mycom.Connection = sqlConnection1;
			// Elements of Session["strMatter"] used here: 0 is the numbering prefix, 1 the
			// document number, 2 the document date, 3 the business unit (also the supplier code
			// looked up below), 4 the invoice number and 5 the invoice date.
			string[] AddRow = (string[])Session["strMatter"];
			//修改单据编号
			//数据库连接打开
			sqlConnection1.Open();
			// All writes share one transaction; each caught failure rolls back, closes the
			// connection and returns -1.
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			mycom.Transaction=sqlTransaction;
			// With an empty prefix no counter row is updated.
			if (AddRow[0] != "")
			{
				// The document-number counter is advanced before the header row is written.
				mycom.CommandText=String.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6302' and  级数='2' and 前缀='{0}'",SqlText(AddRow[0]));
				try
				{
					mycom.ExecuteNonQuery();
				}
				catch(System.Exception ers)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + ers.Message.ToString());
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}
			//插入一行数据到仓储库存_业务主表
			mycom.CommandText=String.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('6302','{0}','{1}','{2}','OP','R','{3}','{4}','{5}','{6}')",SqlText(AddRow[1]),SqlText(AddRow[2]),SqlText(AddRow[3]),DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),DateTime.Now.ToString(),SqlText(Session["uid"].ToString()));
			// The header row is written with status OP, and the current time and user go in as
			// both creator and last modifier.
			try
			{
				mycom.ExecuteNonQuery();
			}
			catch(System.Exception ers)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + ers.Message.ToString());
				return -1;
			}
			//仓储库存_业务控制
			bool changeCondition;
			changeCondition = false;
			// A 批次更新 value of Y, compared case-insensitively, makes the save end by calling
			// pr_invAffirmSaved.
			mycom.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='6302'";
			sqlRead = mycom.ExecuteReader();
			if(sqlRead.Read())
				{if(sqlRead[0].ToString().ToUpper() == "Y")
					 {changeCondition = true;}
				}
			// Each reader is closed before the next command runs, because the connection carries
			// one open reader at a time.
			sqlRead.Close();
			//获取供应商信息
			string[] strProvider;
			// These hold the supplier's invoice type, tax type, currency, payment terms and
			// selling exchange rate, and all stay empty if the supplier has no row.
			strProvider = new string[5];
			strProvider[0] = "";
			strProvider[1] = "";
			strProvider[2] = "";
			strProvider[3] = "";
			strProvider[4] = "";	//供应商简单数据
			// The rate join accepts a rate dated today or one on the fixed fallback rate date;
			// ordering by date ascending puts today's row first when both exist.
			mycom.CommandText=String.Format("SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",DateTime.Now.Year.ToString(),DateTime.Now.Month.ToString(),DateTime.Now.Day.ToString(),SqlText(AddRow[3]));
			sqlRead = mycom.ExecuteReader();
			if(sqlRead.Read())
				{ strProvider[0] = sqlRead["发票联式"].ToString();
					strProvider[1] = sqlRead["税别"].ToString();
					strProvider[2] = sqlRead["货币名称"].ToString();
					strProvider[3] = sqlRead["付款条件"].ToString();
					strProvider[4] = sqlRead["卖出汇率"].ToString();
				}
			sqlRead.Close();		//数据存入数组				
			//插入多行数据到仓储库存_业务子表
			int locationa;
			locationa = 1;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//检查是否有物料编号，若没有则不进行任何操作
				if(DTable.Rows[i]["物料编号"].ToString() != "")
				{
                    //获取采购单位
					mycom.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
					sqlRead = mycom.ExecuteReader();
					if(sqlRead.Read())
					{
						Content[0] = sqlRead[0].ToString();
						Content[1] = sqlRead[1].ToString();
					}
					sqlRead.Close();
					//单位与采购单位不同时，采购库存比取1
					if(Content[0].Trim() != DTable.Rows[i]["单位"].ToString().Trim())
					{
						// When the row's unit is not the purchase unit, the ratio is forced to 1.
						Content[1] = "1";
					}
					// 数量 gets the ratio times the received quantity, so ratio 12 with 5 received
					// stores 60, while 采购数量 keeps 5. An empty line number, auxiliary quantity,
					// rate or invoice date becomes SQL null.
					mycom.CommandText=String.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6302','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})",SqlText(AddRow[1]),locationa,SqlText(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString() == ""?"null":DTable.Rows[i]["行号"].ToString(),SqlText(DTable.Rows[i]["物料编号"].ToString()),SqlText(DTable.Rows[i]["单位"].ToString()),SqlText(DTable.Rows[i]["仓库编号"].ToString()),Convert.ToString(Convert.ToSingle(Content[1]) * (double)DTable.Rows[i]["验收数量"]),DTable.Rows[i]["验收数量"].ToString(),"63",Content[1],strAssist,SqlText(DTable.Rows[i]["原因码"].ToString()),SqlText(DTable.Rows[i]["批号"].ToString()),DTable.Rows[i]["验收辅助量"].ToString()==""?"null":DTable.Rows[i]["验收辅助量"].ToString(),SqlText(AddRow[4]),SqlText(strProvider[1]),SqlText(strProvider[0]),SqlText(strProvider[2]),SqlText(strProvider[3]),strProvider[4]==""?"null":strProvider[4],AddRow[5]==""?"null":"'"+SqlText(AddRow[5])+"'");
					try
					{
						mycom.ExecuteNonQuery();
					}
					catch(System.Exception ere)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + ere.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					//插入待到货修改库存_表变数量的记录到
					mycom.CommandText= string.Format("select  数据表名 from 仓储库存_表变数量 where   数据表名='采购进货_订单子表'and  单据编号='{0}' and 单据行号={1}",SqlText(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString());
					// Adds this receipt's quantity to the order line's 到货数量 tracking row, creating
					// that row with the ordered quantity if it does not exist yet.
					sqlRead = mycom.ExecuteReader();
					if(sqlRead.Read())
					{
						// The reader is closed before the update runs on the same connection.
						sqlRead.Close();
						mycom.CommandText = string.Format("update 仓储库存_表变数量 set  到货数量=coalesce(到货数量,0)+{0} where     数据表名='采购进货_订单子表'and  单据编号='{1}' and 单据行号={2}",DTable.Rows[i]["验收数量"].ToString(),SqlText(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString());
						try
						{
							mycom.ExecuteNonQuery();
						}
						catch(System.Exception ere)
						{
							JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为：" + ere.Message.ToString());
							sqlTransaction.Rollback();
							sqlConnection1.Close();
							return -1;
						}
					}
					else
					{
						sqlRead.Close();
						mycom.CommandText=string.Format("insert into 仓储库存_表变数量(数据表名,单据编号,单据行号,数量,到货数量)values('采购进货_订单子表','{0}',{1},{2},{3})",SqlText(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString(),DTable.Rows[i]["采购数量"].ToString(),DTable.Rows[i]["验收数量"].ToString());
						try
						{
							mycom.ExecuteNonQuery();
						}
						catch(System.Exception ere)
						{
							JSUtil.Alert(this,"插入仓储库存_表变数量记录出错,出错原因为：" + ere.Message.ToString());
							sqlTransaction.Rollback();
							sqlConnection1.Close();
							return -1;
						}
					}
					locationa ++;	
				}
			}
			if(changeCondition)
			{
				// The document number goes in as a parameter, and Clear empties the collection
				// before it is added.
				mycom.CommandText="exec pr_invAffirmSaved '6302', @docNo";
				mycom.Parameters.Clear();
				mycom.Parameters.AddWithValue("@docNo",AddRow[1]);
				try
				{
					mycom.ExecuteNonQuery();
				}
				catch(System.Exception ers)
				{
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" + ers.Message.ToString());
					return -1;
				}
			}
			// The commit happens only after every step succeeded.
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
		//转义SQL字符串中的单引号
		private static string SqlText(string strValue)
		{
			// Doubles single quotes for a value placed inside a quoted SQL literal, so O'Neil
			// becomes O''Neil; null is returned unchanged.
			return strValue == null ? strValue : strValue.Replace("'","''");
		}

		private static string JsText(string strValue)
		{
			// Escapes a value for a single-quoted JavaScript string. Backslashes are escaped first
			// so the escapes added later are not doubled, then quotes, line breaks, and angle
			// brackets as \x3c and \x3e.
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit raises Init, so the Init, Load and
			// PreRender handlers are attached in time.
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseincome_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.purchaseincome_main_downAdd_PreRender);
		}
		#endregion
		private void purchaseincome_main_downAdd_Init(object sender, System.EventArgs e)
		{
			// Runs before Page_Load on every request; dynamic columns are not kept between
			// requests and must be added again before the grid binds.
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			// Thirteen widths, one for each column created below.
			DataGridPro1.szColumnsWidth = "32,68,32,80,40,60,60,60,60,60,56,68,48";
			strShowFileds = new string[13];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "采购订单号";
			strShowFileds[2] = "行号";
			strShowFileds[3] = "物料编号";
			strShowFileds[4] = "单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "采购数量";
			strShowFileds[7] = "待收数量";
			strShowFileds[8] = "批号";
			strShowFileds[9] = "验收数量";
			strShowFileds[10] = "辅助单位";
			strShowFileds[11] = "验收辅助量";
			strShowFileds[12] = "原因码";
			//生成动态列
			
			BoundColumn dynamicCols ;
			for(int i = 0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				dynamicCols= new BoundColumn();
				dynamicCols.HeaderText = strShowFileds[i];
				dynamicCols.DataField = strShowFileds[i];
				// Columns 0, 1, 2, 5 and 9 get the MustFillItem header style.
				if(i==0 || i==1 || i == 2 || i == 5 || i == 9)
				{
					dynamicCols.HeaderStyle.CssClass= "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(dynamicCols);
			}
		}

		private void purchaseincome_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// The hidden fields are emitted again with the values just posted, and the script
			// queued in Page_Load empties them in the browser.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}
	}
}
