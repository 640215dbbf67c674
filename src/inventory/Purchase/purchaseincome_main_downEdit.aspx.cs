/*
 * Edits the detail lines of an existing stock document whose 业务编号 is '6302'; each line is tied to
 * a purchase order number and an order line. On first load DataGridPro_Init reads the lines into
 * DTable, which is kept in ViewState["DTable"] across postbacks, and DataGridPro_Text binds it and
 * turns the cells into inputs named "Name{row}Row{column}". On each postback Page_Load copies the
 * posted inputs back through DataGridPro_TOtable. It then runs lookup choosers through
 * ViewState["KindCommon"] and Session["thingNumber"] and handles the button command in
 * Session["Event"]. DataGridPro_NumberToValue fills and checks a line from the order, warehouse
 * and reason tables, and EditSave rewrites the header, the lines and the received quantities in
 * one transaction.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		purchaseincome_main_downEdit 的摘要说明。
	/// </summary>
	public class purchaseincome_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose 13 bound columns are built in purchaseincome_main_downEdit_Init.
		/// DataGridPro_Text replaces its cells with HTML inputs, and those inputs are what
		/// DataGridPro_TOtable reads back from the form.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened only inside EditSave, which runs the whole save as one transaction on this
		/// connection and closes it before each return after opening it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds the 13 column names used as grid headers and data fields. DataGridPro_Init
		/// overwrites the same slots with SQL select expressions whose aliases match those names,
		/// so the two lists must stay in the same order.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the detail lines. DataGridPro_Init stores it in ViewState["DTable"], and
		/// the other methods read it back from there on later postbacks.
		/// </summary>
		protected System.Data.DataTable DTable;

		/// <summary>
		/// Runs in a fixed order: login check, reading or loading the grid, applying or opening a
		/// chooser, handling the command in Session["Event"], then clearing the hidden fields in
		/// the browser. The posted form is read before the command runs, so the command works on
		/// current values, unless a chooser result is waiting.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Session["uid"] is needed later for the warehouse permission query and as 修改人 in
				// EditSave; the return keeps the rest of the handler from running.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;//重要，不可省略
			}
			//重设表格列宽
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,470);
			
			if(!this.Page.IsPostBack)
			{
				// Lines load only when a document number comes in the query string;
				// DataGridPro_Text below then renders whatever DTable holds.
				if(!this.Page.IsPostBack && Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")//如果第一次打开页面
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);

				}				
				DataGridPro_Text();
				// Clears any chooser result left in the session so it can't be applied to this
				// freshly loaded grid.
				Session["thingNumber"]=null;
			}
			else
			{	
				// When a chooser result is waiting, the posted form is not copied in;
				// DataGridPro_InsertNumber below reads the table from ViewState and re-renders it
				// itself.
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}

			
//操作相应表格的选择对话框
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The key is the last four characters of the name of the cell that asked for the
				// chooser: "Name3Row1" gives "Row1", "Name3Row12" gives "ow12" and "Name3Row5"
				// gives "Row5". Only these three columns use choosers.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{	
					case "Row1"://采购订单
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					case "ow12":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;

					case "Row5":
						// For the warehouse chooser Session["thingNumber"] holds a string array
						// and only its first element is used; the other two choosers are read with
						// ToString().
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;

				}
			}
			else
			{	if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
				{
					// HiddenCommon names the cell that was double-clicked, and the length check
					// makes sure four characters can be taken from its end. Opening a chooser only
					// records the cell in ViewState["KindCommon"]; the chosen value is applied on
					// a later request, once Session["thingNumber"] holds the choice.
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{	
						case "Row1":
							JSUtil.OpenDialog(this,"stockNumber_choose_dialog.aspx",560,500,"purchaseincome_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "ow12":
							JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"purchaseincome_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
		
						case "Row5":
							JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"purchaseincome_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					}	
				}
			}
							
					
			// Session["Event"] carries a button command; each case resets it to null so that a
			// later postback doesn't repeat it.
			if(Session["Event"]!=null)//操作增删等按钮
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow"://删除一行
						// HiddenCommonLocation holds the id of the clicked column 0 cell,
						// "Name{row}Row0", which picks the row to drop.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow"://增加一行
						// The new row is empty; ShowDataGrid gives it the next 序号 before it is
						// rendered.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave"://编辑保存

						// Cleared before saving, so a failed or successful save leaves exactly one
						// follow-up command behind.
						Session["Event"]=null;
						// -1 covers both failed checks in IFDataFull and rolled-back database
						// errors; the top frame's form is then submitted with "EditSaveMiss" in
						// Session["Event"].
						if(EditSave()==-1)//保存失败，没有选择明细
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchaseincome_top");
						}
						else//成功保存数据
						{	
							// strMatter[1] is the document number, the same value EditSave used
							// for 单据编号, so the show pages reopen the saved document.
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].purchaseincome_left.submit();\n parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\""); //刷新左边框架的查上一张单据
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"") ; 
						}	
						break;
				
				}
			}
			// The hidden fields re-registered in PreRender still carry this request's values;
			// blanking them in the browser stops the next postback from replaying the same chooser
			// or delete.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		#region 删除一行
		/// <summary>
		/// Removes the row whose column 0 cell id equals strLocation, then rebinds so 序号 is
		/// renumbered. If nothing matches, the table is left unchanged. Page_Load calls
		/// DataGridPro_Text afterwards to restore the inputs.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=((DataTable)this.ViewState["DTable"]);
			// A table with a single row is never emptied, so the grid always keeps one line to
			// type into.
			if(DTable.Rows.Count<2) return;//必须含二行
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				// Example: strLocation "Name2Row0" removes the third row, and the rows after it
				// shift up.
				if("Name"+i.ToString()+"Row0"==strLocation)				{DTable.Rows.RemoveAt(i);ShowDataGrid(DTable);return;}
			}
		}
		#endregion

		#region 把选择的序号值赋给表格
		/// <summary>
		/// Writes a chooser result into the row whose cell name matches strLocation and re-renders
		/// the grid. For the order chooser strNumber is "order.line" split at the first dot:
		/// "PO7.3" sets 采购订单号 to "PO7" and 行号 to 3.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable=((DataTable)this.ViewState["DTable"]);

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)//采购订单号
				{
					DTable.Rows[i]["采购订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));	
					try
					{

						// A line part that doesn't convert to Int16 is ignored, and 行号 keeps its
						// old value for the lookup that follows.
						DTable.Rows[i]["行号"]=Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1));	
					}
					catch
					{}
					// Checks the order and line pair and fills 物料编号, 单位, quantities and warehouse
					// from the order line.
					DataGridPro_NumberToValue(strLocation);
				}
				// The warehouse is stored first and then checked for existence and for the user's
				// access; a failing check blanks it again.
				if("Name"+i.ToString()+"Row5"==strLocation)//仓库号
				{
					DTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				// The reason code is stored without a lookup here; it is checked when its cell is
				// named in HiddenCommonLocation during DataGridPro_TOtable.
				if("Name"+i.ToString()+"Row12"==strLocation)//原因
				{DTable.Rows[i]["原因码"]=strNumber;}
			}
			// Rebinding turns the updated values back into inputs.
			DataGridPro_Text();
		}
		#endregion

		#region 把四个表格行值变成其他列
		/// <summary>
		/// Acts only on the row named by strLocation. Each failed check blanks the offending field,
		/// shows an alert with the 1-based row number and returns, so later rows are not touched.
		/// The order and line cells (columns 1 and 2) drive the full fill from the purchase order,
		/// and columns 5 and 12 are checked against the warehouse and reason tables.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia objDB=new DBZenberia();
			DataTable DT;
			string strSql;
			DTable=((DataTable)this.ViewState["DTable"]);
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				
				if("Name"+i.ToString()+"Row1"==strLocation || "Name"+i.ToString()+"Row2"==strLocation)
				{
					// Clearing the order number empties every column of the row, including 序号,
					// which ShowDataGrid restores on the next bind.
					if(DTable.Rows[i]["采购订单号"].ToString()=="")
					{
						for(int j=0;j<DTable.Columns.Count;j++)
							DTable.Rows[i][j]=System.DBNull.Value;
						return ;
					}
					// Without a line number nothing can be looked up yet, so the row keeps what it
					// has.
					if(DTable.Rows[i]["行号"].ToString()=="")
						return;
					// The same order and line may appear in only one row; a clash blanks this
					// row's 行号. k and i are bumped only to print 1-based row numbers: rows 0 and 2
					// are reported as rows 1 and 3.
					for(int k=0;k<DTable.Rows.Count;k++)
					{
						if(k!=i && DTable.Rows[i]["采购订单号"].ToString()==DTable.Rows[k]["采购订单号"].ToString() && DTable.Rows[i]["行号"].ToString()==DTable.Rows[k]["行号"].ToString())
						{
							DTable.Rows[i]["行号"]=System.DBNull.Value;	
							k++;i++;
							JSUtil.Alert(this,"第"+i+"行输入的采购订单号和行号与第"+k+"行采购订单号和行号重复，请重新输入！");
							return ;
						}
					}

					// SqlText doubles single quotes so that the order number fits inside the
					// quoted literal.
					strSql="Select top 1 物料编号 from  采购进货_订单子表  where  采购进货_订单子表.采购订单号='"+SqlText(DTable.Rows[i]["采购订单号"])+"'";
					if(objDB.ExecuteSelectCommand(strSql,"采购进货_订单子表_采购订单号")<1)
					{
						DTable.Rows[i]["采购订单号"]="";
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行输入的采购订单号不存在，请重新输入！");
						return ;
					}
					// 待收数量 is the open quantity: the ordered 数量 minus 到货数量, plus 退货数量 and 在检数量,
					// with each missing value counted as 0. Example: 100 ordered, 60 arrived, 5
					// returned and none in inspection gives 45. The left joins keep the order line
					// even when it has no quantity or supplier row.
					strSql=string.Format("Select   采购进货_订单子表.货币名称,采购进货_订单子表.物料编号,采购进货_订单子表.采购单位,采购进货_订单子表.收料仓库,采购进货_订单子表.数量,采购进货_订单子表.库存,采购进货_订单子表.采购库存比,采购进货_订单子表.供应商,基础信息_供应商档案.供应商名称,coalesce(采购进货_订单子表.数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.在检数量,0) as 待收数量 from  采购进货_订单子表 left outer join 仓储库存_表变数量 on (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 and   采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表')  left outer join 基础信息_供应商档案  on  采购进货_订单子表.供应商=基础信息_供应商档案.供应商编号  where 采购进货_订单子表.采购订单号='{0}' and   采购进货_订单子表.采购订单行号={1}",SqlText(DTable.Rows[i]["采购订单号"]),DTable.Rows[i]["行号"].ToString());
					if(objDB.ExecuteSelectCommand(strSql,"采购进货_订单子表")<1)
					{
						DTable.Rows[i]["行号"]=System.DBNull.Value;
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行输入的行号不存在，请重新输入！");
						return;
					}	

					DT=objDB.theDataSet.Tables["采购进货_订单子表"];
					// n counts the rows that carry an order number, this one included, so n>1
					// means another row is already on the document.
					int n=0;					
					for(int k=0;k<DTable.Rows.Count;k++)
					{
						if(DTable.Rows[k]["采购订单号"].ToString()!="")
							n++;
					}
					// All lines must share the supplier and currency kept in ViewState, which come
					// from DataGridPro_Init or from the last accepted row. A mismatch removes this
					// row's order number and line.
					if(ViewState["provider"]!=null)
					{
						if(n>1)//如果两行以上都调入------------------------------------
						{
							if(ViewState["provider"].ToString()!=DT.Rows[0]["供应商"].ToString())
							{
								DTable.Rows[i]["采购订单号"]="";
								DTable.Rows[i]["行号"]=System.DBNull.Value;
								i++;
								JSUtil.Alert(this,"    第"+i.ToString()+"行输入的采购订单号中的供应商与别的采购订单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
								return;
							}
						}
					}
					if(ViewState["strMoney"]!=null)
					{				
						if(n>1)//如果两行以上都调入------------------------------------
						{
							if(ViewState["strMoney"].ToString()!=DT.Rows[0]["货币名称"].ToString())
							{
								DTable.Rows[i]["采购订单号"]="";
								DTable.Rows[i]["行号"]=System.DBNull.Value;
								i++;
								JSUtil.Alert(this,"    第"+i.ToString()+"行输入的采购订单号中的货币名称与别的采购订单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
								return;
							}
						}
					}
					
					// Copies "supplier.name" into the header frame's supplier box; JsText escapes
					// it for the single-quoted script string.
					JSUtil.ExecuteBlock (this,"parent.frames[\"frame_main_top\"].purchaseincome_main_topEdit.txtManufacturer.value='"+JsText(DT.Rows[0]["供应商"].ToString()+"."+DT.Rows[0]["供应商名称"].ToString())+"'");
					// Remembers the supplier and currency for the consistency checks on the next
					// row.
					ViewState["provider"]=DT.Rows[0]["供应商"].ToString();
					ViewState["strMoney"]=DT.Rows[0]["货币名称"].ToString();
					DTable.Rows[i]["物料编号"]=DT.Rows[0]["物料编号"];
					DTable.Rows[i]["单位"]=DT.Rows[0]["采购单位"].ToString();
					DTable.Rows[i]["仓库编号"]=DT.Rows[0]["收料仓库"];
					DTable.Rows[i]["采购数量"]=DT.Rows[0]["数量"];
					DTable.Rows[i]["待收数量"]=DT.Rows[0]["待收数量"];
					//查看物料控制档案中的批次管理，辅助量控制，
					strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(DTable.Rows[i]["物料编号"])+"'";
					objDB.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
					DT=objDB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					// When the material has no control record, 批号, 验收辅助量 and 辅助单位 are left as they
					// are.
					if(DT.Rows.Count>0)
					{
						// A batch-managed material needs a real 批号, so the "**********" marker or
						// a null becomes an empty input. Otherwise the marker is stored, and
						// DataGridPro_Text shows it read-only.
						if(DT.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							if(DTable.Rows[i]["批号"].ToString()=="**********" || DTable.Rows[i]["批号"]==System.DBNull.Value)
								DTable.Rows[i]["批号"]="";
						}
						else
							DTable.Rows[i]["批号"]="**********";
						//-----当辅助量控制
						if(DT.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							// With auxiliary control 验收辅助量 is non-null, at least 0, and that is
							// how DataGridPro_Text, DataGridPro_TOtable and IFDataFull tell that
							// the row needs it. Without control it becomes null and its input is
							// read-only.
							if(DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
								DTable.Rows[i]["验收辅助量"]=0;
						}
						else
						{
							DTable.Rows[i]["验收辅助量"]=System.DBNull.Value;
							DTable.Rows[i]["辅助单位"]="";
						}
					}				
					
				}

				//-------------------判断输入的仓库
				if("Name"+i.ToString()+"Row5"==strLocation && DTable.Rows[i]["仓库编号"].ToString()!="")
				{
					// The warehouse must exist, and the current user's 员工编号 must be in its
					// comma-separated 负责人 list. Wrapping both sides in commas makes "7" match
					// ",3,7," but not ",17,".
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"])+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"])+"')+',%')";
					if(objDB.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				//------------判断原因码

				if("Name"+i.ToString()+"Row12"==strLocation && DTable.Rows[i]["原因码"].ToString()!="")
				{
					// A code not found in 基础信息_原因码表 is blanked after the alert.
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(DTable.Rows[i]["原因码"])+"'";
					if(objDB.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		#endregion

		#region 在每次重新显示时把表格内容变实体内容
		/// <summary>
		/// Copies every posted input of the grid back into DTable, row by row, and re-checks the
		/// row whose lookup cell is named in HiddenCommonLocation. It returns at once when no table
		/// was ever stored.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(ViewState["DTable"]==null)
				return;
			DTable=((DataTable)this.ViewState["DTable"]);
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DTable.Rows[i]["采购订单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				// An empty line number becomes null; a non-numeric one raises an alert and keeps
				// the old value.
				if(Request.Form["Name"+i.ToString()+"Row2"]!="")
				{
					try
					{
						DTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row2"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else DTable.Rows[i]["行号"]=System.DBNull.Value;

				DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];
				// A row without batch control holds the "**********" marker in a read-only input,
				// so the posted value is taken as is. For a batch row a posted marker becomes "",
				// so the marker can't pass as a batch number.
				if(DTable.Rows[i]["批号"]==DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********")
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row8"];
				else
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row8"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row8"];
				if(Request.Form["Name"+i.ToString()+"Row9"]!="")
				{
					try
					{
						DTable.Rows[i]["验收数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
						// Example: with 待收数量 45, receiving 12 passes and 50 is rejected and
						// cleared; a row with no 待收数量 has no ceiling.
						if(DTable.Rows[i]["待收数量"].ToString()!="" && (Double)DTable.Rows[i]["验收数量"]>(Double)DTable.Rows[i]["待收数量"])
						{
							DTable.Rows[i]["验收数量"]=System.DBNull.Value;
							JSUtil.Alert(this,"第 " +Convert.ToString(i+1)+" 行验收数量不能大于待收数量，请重新输入！");
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行验收数量类型出错，请重新输入！");
						DTable.Rows[i]["验收数量"]=System.DBNull.Value;
					}
				}
				else DTable.Rows[i]["验收数量"]=System.DBNull.Value;
				if(Request.Form["Name"+i.ToString()+"Row11"]!="")
				{
					try
					{
						DTable.Rows[i]["验收辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row11"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行验收辅助量类型型出错，请重新输入！");
					}
				}
				else//假如为""
				{
					// A blank entry means 0 only when the row already has a value, that is, when
					// it is under auxiliary control; otherwise it stays null.
					if(DTable.Rows[i]["验收辅助量"] != DBNull.Value)//假如有辅助量控制
						DTable.Rows[i]["验收辅助量"]=0;
				}
				DTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row12"];
				
				if(Request["HiddenCommonLocation"]!=null)
				{
					// Only the order, line, warehouse and reason cells trigger a lookup when
					// HiddenCommonLocation names them.
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2" ||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5" ||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row12")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		#endregion

		#region 初始化表格，从库存表中读出
		/// <summary>
		/// Loads the saved lines of document strID through the 13 SQL expressions whose aliases
		/// equal the grid's data fields. It then stores the table, the currency and the supplier in
		/// ViewState for later requests.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			// 序号 is filled from the order line number here and then overwritten with 1..n by
			// ShowDataGrid.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 采购订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";			
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="采购进货_订单子表.数量  as  采购数量";
			// The open quantity for editing adds this document's own 采购数量 back, because that
			// amount is already inside 到货数量. Example: 数量 100 and 到货数量 60, of which this document
			// holds 20, with no returns or 到货数量1, gives 100+20-60 = 60.
			strShowFileds[7]="coalesce(仓储库存_表变数量.数量,0)+coalesce(仓储库存_业务子表.采购数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.到货数量1,0)   as   待收数量";
					                
			strShowFileds[8]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[9]="仓储库存_业务子表.采购数量  as  验收数量";
			strShowFileds[10]="物料档案_数量档案.辅助单位";
			strShowFileds[11]="仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[12]="仓储库存_业务子表.原因码";
			string strSqlCommand="select   "+strShowFileds[0];
			// Starts at 1 because element 0 has no leading comma.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
				strSqlCommand+=","+strShowFileds[i];
			// 货币名称 is selected beyond the grid columns only to seed ViewState["strMoney"].
			strSqlCommand+=",仓储库存_业务子表.货币名称  from  仓储库存_业务子表 left outer join 仓储库存_表变数量 on (仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表') left outer join 采购进货_订单子表  on (仓储库存_业务子表.采购订单号=采购进货_订单子表.采购订单号 and 仓储库存_业务子表.采购订单行号= 采购进货_订单子表.采购订单行号 ) left outer join  物料档案_数量档案  on  (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号 )";
			strSqlCommand+="  where   仓储库存_业务子表.业务编号='6302'  and   仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";
			DBZenberia objDB=new DBZenberia();
			objDB.ExecuteSelectCommand(strSqlCommand,"仓储库存_业务子表");
			DTable=((DataTable)objDB.theDataSet.Tables["仓储库存_业务子表"]);
			ShowDataGrid(DTable);
			// An empty result leaves the currency unset, so the first accepted row defines it.
			if(DTable.Rows.Count>0)
				ViewState["strMoney"]=DTable.Rows[0]["货币名称"].ToString();
			
			
			strSqlCommand="Select  仓储库存_业务主表.业务单位 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6302' and  单据编号='"+SqlText(strID)+"'";
			objDB.ExecuteSelectCommand(strSqlCommand,"仓储库存_业务主表");
			// The supplier is taken from the header row, so rows added later are checked against
			// it.
			if(objDB.theDataSet.Tables["仓储库存_业务主表"].Rows.Count>0)
				ViewState["provider"]=objDB.theDataSet.Tables["仓储库存_业务主表"].Rows[0]["业务单位"].ToString();
			ViewState["DTable"]=DTable;
		}
		#endregion

		#region 将表格绑定
		/// <summary>
		/// Numbers 序号 1, 2, 3… in table order before binding, so deleted and added rows never leave
		/// gaps.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//先把序号顺序排下去
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1]["序号"]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion

		#region 把表格的每个元素都弄成文本框
		/// <summary>
		/// Rebinds DTable and rewrites each cell as an input named Name{row}Row{column};
		/// DataGridPro_TOtable reads that name and choosers report it back. Cells that are not
		/// turned into inputs are shaded light blue, are display-only and are never read back.
		/// Page_Load calls this after every change to the table.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			string strCheckBoxAdd;
			for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)//行数循环变量
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					strCheckBoxAdd="Name"+j.ToString()+"Row"+i.ToString();
					// Column 0 gets the id "Name{row}Row0" and click handlers, and
					// DataGridPro_DelRow matches on that id.
					if(i==0)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Attributes.Add("id",strCheckBoxAdd);
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					switch (i)
					{
						case 0://行号
						case 3://物料
						case 4://单位
						case 6://采购数量
						case 7://待收数量
						case 10://辅助单位
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].BackColor=Color.LightBlue;
							break;
					}
					if(i==1)
					{
						// The order, warehouse and reason inputs share the chooser markup:
						// double-click, change and focus call the client handlers with the cell
						// name. Values are HTML-encoded into the value attribute.
						TableCell tb=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i];
						tb.Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()),strCheckBoxAdd,strCheckBoxAdd,strCheckBoxAdd);
					}
					if(i==2)
					{
						TableCell tb=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i];
						tb.Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  >",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()));

					}
					if(i==5)//仓库编号-------------------------
					{
						TableCell tb=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i];
						tb.Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()),strCheckBoxAdd,strCheckBoxAdd,strCheckBoxAdd);

					}
					if(i==8)//批号
					{
						// A null or marker 批号 shows a read-only marker, so the marker is what
						// comes back in the form.
						if(DTable.Rows[j]["批号"]==DBNull.Value || DTable.Rows[j]["批号"].ToString()=="**********")
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strCheckBoxAdd,"**********");
						else
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\">",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()));

					}
					if(i==9)//验收数量
					{
						TableCell tb=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i];
						tb.Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\">",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()),strCheckBoxAdd,strCheckBoxAdd);
					}
					if(i==11)//辅助量
					{
						// A null 验收辅助量 means no auxiliary control, so the input is read-only. A
						// stored 0 is shown blank, and a blank posted back becomes 0 again.
						if(DTable.Rows[j]["验收辅助量"]==DBNull.Value)
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()));
						else
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH:\t100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strCheckBoxAdd,DTable.Rows[j][i].ToString()=="0"?"":Server.HtmlEncode(DTable.Rows[j][i].ToString()));
					}
					if(i==12)//原因
					{
						TableCell tb=((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i];
						tb.Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strCheckBoxAdd,Server.HtmlEncode(DTable.Rows[j][i].ToString()),strCheckBoxAdd,strCheckBoxAdd,strCheckBoxAdd);
					}
				}
			}
		}
		#endregion

		#region 判断是否所有行都不为空，用在保存中，---table必须先要转换下
		/// <summary>
		/// Returns true when the grid must not be saved. That is the case when a row with an order
		/// number lacks a warehouse, a 批号, a 验收数量 or a non-zero 验收辅助量, or when no row has an order
		/// number at all. Each case shows one alert, and rows without an order number are ignored.
		/// DTable must already hold the posted values.
		/// </summary>
		private bool IFDataFull()
		{
			bool IFAllNull=true;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["采购订单号"].ToString()!="")
				{
					IFAllNull=false;
					if(DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					// Only an empty 批号 fails; rows holding the marker pass.
					if(DTable.Rows[i]["批号"].ToString()!="**********" && DTable.Rows[i]["批号"].ToString()=="")
					{
						i++;JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");return true;
					}

					if(DTable.Rows[i]["验收数量"].ToString()=="")
					{
						i++;JSUtil.Alert(this,"第"+i.ToString()+"行的验收数量不能为空，请输入！");return true;
					}
				
					// For an auxiliary row a 0 stands for a blank input, since DataGridPro_TOtable
					// stores blanks as 0.
					if(DTable.Rows[i]["验收辅助量"]!=DBNull.Value && DTable.Rows[i]["验收辅助量"].ToString()=="0")
					{
						i++;JSUtil.Alert(this,"第"+i.ToString()+"行的验收辅助量不能为空，请输入！");return true;
					}	
				}
			}
			if(IFAllNull) JSUtil.Alert(this,"明细列表不能为空，请输入！");
			return IFAllNull;
		}
		#endregion

		#region "修改保存"
		/// <summary>
		/// Returns 0 after committing, and -1 after a failed check or a rolled-back error. In one
		/// transaction it updates the header, reads the supplier's invoice and rate data, takes the
		/// old received quantities off the order lines and deletes the old lines. It then inserts
		/// each row that has a 物料编号 and adds its 验收数量 back to 到货数量. Session["strMatter"] gives the
		/// header: [1] the document number, [2] 单据日期, [3] the supplier, [4] 发票号码 and [5] 发票日期.
		/// </summary>
		private int EditSave()
		{
			if(IFDataFull()==true)
				return -1;
			string[] elements=new string[2]{"",""};
			string[] strHeader=(string[])Session["strMatter"];
			string strCDBehind="";
			
			SqlCommand theSqlCommand1=new SqlCommand();//不能使用using,因为此then使用在EditSave函数中所有的过程中
			theSqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			theSqlCommand1.Transaction=sqlTransaction;
			theSqlCommand1.CommandText="update  仓储库存_业务主表 set  单据日期=@p0,业务单位=@p1,修改日期=@p2,修改人=@p3 where 业务编号='6302' and 单据编号=@p4";
			theSqlCommand1.Parameters.Clear();
			AddParameter(theSqlCommand1,"@p0",strHeader[2]);
			AddParameter(theSqlCommand1,"@p1",strHeader[3]);
			AddParameter(theSqlCommand1,"@p2",System.DateTime.Now.ToString());
			AddParameter(theSqlCommand1,"@p3",Session["uid"].ToString());
			AddParameter(theSqlCommand1,"@p4",strHeader[1]);
			try{theSqlCommand1.ExecuteNonQuery();}
			catch(Exception error){sqlTransaction.Rollback();sqlConnection1.Close(); JSUtil.Alert(this,"更新仓储库存_业务主表记录出错，出错原因为："+error.Message.ToString());return -1;}
			// 将供应商档案中的发票联式，税别，货币名称填充
			SqlDataReader aSqlDataReader;
			string[] str=new string[5]{"","","","",""};
			// Only today's rate or the row at the fixed date in the query is joined. Ordering by
			// rate date puts today's row first, so Read takes it when it exists. With no supplier
			// row, all five values stay empty.
			theSqlCommand1.CommandText="SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='"+System.DateTime.Now.Year.ToString()+"' and datepart(month,基础信息_日期汇率.汇率日期)='"+System.DateTime.Now.Month.ToString()+"' and datepart(day,基础信息_日期汇率.汇率日期)='"+System.DateTime.Now.Day.ToString()+"' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号=@p0 order by 基础信息_日期汇率.汇率日期";
			theSqlCommand1.Parameters.Clear();
			AddParameter(theSqlCommand1,"@p0",strHeader[3]);
			aSqlDataReader=theSqlCommand1.ExecuteReader();
			if(aSqlDataReader.Read())
			{
				str[0]=aSqlDataReader["发票联式"].ToString();
				str[1]=aSqlDataReader["税别"].ToString();
				str[2]=aSqlDataReader["货币名称"].ToString();
				str[3]=aSqlDataReader["付款条件"].ToString();
				str[4]=aSqlDataReader["卖出汇率"].ToString();
			}
			// The reader must be closed before the next command runs on this connection.
			aSqlDataReader.Close();
				
			//本单原有的验收数量（存为采购数量）先从订单的到货数量中减去（明细先删后插）
			theSqlCommand1.CommandText="update 仓储库存_表变数量 set 到货数量=coalesce(到货数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6302' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='采购进货_订单子表' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6302' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
			theSqlCommand1.Parameters.Clear();
			AddParameter(theSqlCommand1,"@p0",strHeader[1]);
			// This must run before the delete below, because it sums 采购数量 from the very lines the
			// delete removes. The exists clause skips order lines this document never touched, so
			// their 到货数量 isn't set to null.
			try{theSqlCommand1.ExecuteNonQuery();}
			catch(Exception error){sqlTransaction.Rollback();sqlConnection1.Close();JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+error.Message.ToString());return -1;}
			//------------先删除仓储库存_业务子表中的相关条目
			theSqlCommand1.CommandText="Delete  from 仓储库存_业务子表 where   业务编号='6302' and  单据编号=@p0";//删除仓储库存_业务子表的内容
			theSqlCommand1.Parameters.Clear();
			AddParameter(theSqlCommand1,"@p0",strHeader[1]);
		
			try{theSqlCommand1.ExecuteNonQuery();}
			catch(Exception error){sqlTransaction.Rollback();sqlConnection1.Close();JSUtil.Alert(this,"删除仓储库存_业务子表中记录出错，出错原因："+error.Message.ToString());return -1;}
			// Line numbers stay consecutive over the saved rows only; rows without a 物料编号 are
			// skipped and don't use up a number.
			int iIdentity=1;//iIdentity作为顺序号使用
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					theSqlCommand1.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号=@p0";//得到库存单位
					theSqlCommand1.Parameters.Clear();
					AddParameter(theSqlCommand1,"@p0",DTable.Rows[i]["物料编号"].ToString());
					aSqlDataReader=theSqlCommand1.ExecuteReader();
					if(aSqlDataReader.Read())//不需要转换，单位换算的dll进行库存单位转换
					{
						elements[0]=aSqlDataReader[0].ToString();
						elements[1]=aSqlDataReader[1].ToString();
					}
					aSqlDataReader.Close();
					// elements holds the material's purchase unit and stock ratio, and the ratio
					// is forced to 1 when the row's unit differs. Example: ratio 12 and 验收数量 5
					// give 数量 60; with a different unit 数量 is 5.
					if(elements[0].Trim()!=DTable.Rows[i]["单位"].ToString().Trim())//物料的采购单位不唯一，输入要以输入的采购单位为准
					{
						elements[1]="1";
					}
					theSqlCommand1.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6302',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,'63','R','N',@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20)";
					theSqlCommand1.Parameters.Clear();
					AddParameter(theSqlCommand1,"@p0",strHeader[1]);
					AddParameter(theSqlCommand1,"@p1",Convert.ToString(iIdentity));
					AddParameter(theSqlCommand1,"@p2",DTable.Rows[i]["采购订单号"].ToString());
					AddParameter(theSqlCommand1,"@p3",DTable.Rows[i]["行号"].ToString()==""?(object)DBNull.Value:DTable.Rows[i]["行号"]);
					AddParameter(theSqlCommand1,"@p4",DTable.Rows[i]["物料编号"].ToString());
					AddParameter(theSqlCommand1,"@p5",DTable.Rows[i]["单位"].ToString());
					AddParameter(theSqlCommand1,"@p6",DTable.Rows[i]["仓库编号"].ToString());
					AddParameter(theSqlCommand1,"@p7",Convert.ToSingle(elements[1])*(Double)DTable.Rows[i]["验收数量"]);
					AddParameter(theSqlCommand1,"@p8",DTable.Rows[i]["验收数量"]);
					AddParameter(theSqlCommand1,"@p9",elements[1]);
					AddParameter(theSqlCommand1,"@p10",strCDBehind);
					AddParameter(theSqlCommand1,"@p11",DTable.Rows[i]["原因码"].ToString());
					AddParameter(theSqlCommand1,"@p12",DTable.Rows[i]["批号"].ToString());
					AddParameter(theSqlCommand1,"@p13",DTable.Rows[i]["验收辅助量"].ToString()==""?(object)DBNull.Value:DTable.Rows[i]["验收辅助量"]);
					AddParameter(theSqlCommand1,"@p14",strHeader[4]);
					AddParameter(theSqlCommand1,"@p15",str[1]);
					AddParameter(theSqlCommand1,"@p16",str[0]);
					AddParameter(theSqlCommand1,"@p17",str[2]);
					AddParameter(theSqlCommand1,"@p18",str[3]);
					AddParameter(theSqlCommand1,"@p19",str[4]==""?(object)DBNull.Value:str[4]);
					AddParameter(theSqlCommand1,"@p20",strHeader[5]==""?(object)DBNull.Value:strHeader[5]);
					try
					{
						theSqlCommand1.ExecuteNonQuery();
					}
					catch(Exception error)
					{
						JSUtil.Alert(this,"更新仓储库存_业务子表记录出错，出错原因为："+error.Message.ToString());sqlTransaction.Rollback();sqlConnection1.Close();return -1;
					}
					//------------------------update  表变数量表
					theSqlCommand1.CommandText="select  数据表名 from 仓储库存_表变数量 where   数据表名='采购进货_订单子表'and  单据编号=@p0 and 单据行号=@p1";
					// @p0 and @p1 are kept for the update or insert below, which adds only @p2.
					theSqlCommand1.Parameters.Clear();
					AddParameter(theSqlCommand1,"@p0",DTable.Rows[i]["采购订单号"].ToString());
					AddParameter(theSqlCommand1,"@p1",DTable.Rows[i]["行号"]);
					aSqlDataReader=theSqlCommand1.ExecuteReader();
					if(aSqlDataReader.Read())
					{
						aSqlDataReader.Close();
						theSqlCommand1.CommandText="update 仓储库存_表变数量 set  到货数量=coalesce(到货数量,0)+@p2 where     数据表名='采购进货_订单子表'and  单据编号=@p0 and 单据行号=@p1";
						AddParameter(theSqlCommand1,"@p2",DTable.Rows[i]["验收数量"]);
						try
						{
							theSqlCommand1.ExecuteNonQuery();
						}
						catch(Exception error)
						{JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+error.Message.ToString());sqlTransaction.Rollback();sqlConnection1.Close();return -1;}
					}
					else
					{
						aSqlDataReader.Close();
						// A new quantity row starts with 数量 and 到货数量 both equal to 验收数量.
						theSqlCommand1.CommandText="insert into 仓储库存_表变数量(数据表名,单据编号,单据行号,数量,到货数量)values('采购进货_订单子表',@p0,@p1,@p2,@p2)";
						AddParameter(theSqlCommand1,"@p2",DTable.Rows[i]["验收数量"]);
						try
						{
							theSqlCommand1.ExecuteNonQuery();
						}
						catch(Exception error)
						{
							JSUtil.Alert(this,"更新仓储库存_表变数量记录出错,出错原因为："+error.Message.ToString());sqlTransaction.Rollback();sqlConnection1.Close();return -1;
						}
					}
					
					iIdentity++;
				}
			}
			// Reached only when every statement has succeeded; all changes become visible
			// together.
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#endregion

		#region 参数和文本处理
		/// <summary>
		/// A null value becomes "" rather than SQL NULL, so callers pass DBNull.Value themselves
		/// where NULL is wanted.
		/// </summary>
		private void AddParameter(SqlCommand theSqlCommand,string strName,object objValue)
		{
			SqlParameter theParameter=new SqlParameter();
			theParameter.ParameterName=strName;
			theParameter.Value=objValue==null?(object)"":objValue;
			theSqlCommand.Parameters.Add(theParameter);
		}

		/// <summary>
		/// Doubles single quotes for a quoted SQL literal: a'b becomes a''b, and null gives "".
		/// </summary>
		private static string SqlText(object objValue)
		{
			return objValue==null?"":objValue.ToString().Replace("'","''");
		}
		#endregion

		/// <summary>
		/// Escapes text for a single-quoted script string. Backslashes, quotes and line breaks get
		/// a backslash, and &lt; and &gt; become \x3c and \x3e, so the output contains no angle
		/// brackets. Example: a'b becomes a\'b.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent attaches the handlers before base.OnInit raises Init, so the column
		/// setup runs before Page_Load.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseincome_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.purchaseincome_main_downEdit_PreRender);

		}

		#endregion

		/// <summary>
		/// Builds the 13 bound columns on each request before Load, in the order of strShowFileds,
		/// and szColumnsWidth lists one width per column. PageSize 10000 keeps all lines on a
		/// single page, and columns 0, 1, 2, 5 and 9 get the MustFillItem header class.
		/// </summary>
		private void purchaseincome_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,68,32,80,40,60,60,60,60,60,56,68,48";
			strShowFileds=new string[13];
			strShowFileds[0]="序号";
			strShowFileds[1]="采购订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";			
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="采购数量";
			strShowFileds[7]="待收数量";
			strShowFileds[8]="批号";
			strShowFileds[9]="验收数量";
			strShowFileds[10]="辅助单位";
			strShowFileds[11]="验收辅助量";
			strShowFileds[12]="原因码";
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strShowFileds[i];
				bc.DataField=strShowFileds[i];
				if(i==0 || i==1 || i==2 || i==5 || i==9)
					bc.HeaderStyle.CssClass="MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}	
		/// <summary>
		/// Echoes the posted HiddenCommon and HiddenCommonLocation values into hidden fields, so
		/// the page always has these two fields for the client script to fill.
		/// </summary>
		private void purchaseincome_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}		
	}
}
