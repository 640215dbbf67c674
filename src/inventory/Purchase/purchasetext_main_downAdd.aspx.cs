/*
 * Runs the detail-entry frame for a new receiving document saved under business code 6301. Each
 * grid row takes a receipt number and line, checks them against purchase records and orders, and
 * copies material, unit, warehouse and in-inspection quantity into the row; AddSave then writes
 * the header and all filled rows in one transaction. The working rows live in a DataTable kept in
 * ViewState["DTable"], which every helper reloads before editing. Dialog results return through
 * ViewState["KindCommon"] (the target cell id) and Session["thingNumber"] (the chosen value),
 * while Session["Event"] lets other frames ask for add-row, delete-row or save. The Init handler
 * must build the grid columns before Page_Load fills them, and PreRender echoes the hidden command
 * fields back into the form.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		购货资料_新增Detail页，可以自己实现应该继承：
	///		（1）增加明细项 (2)显示和隐藏 (3)数据保存
	/// </summary>
	public class purchasetext_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened and closed only inside AddSave; the connection string comes from the
		/// BrametraSqlConnectionString app setting.
		/// </summary>
		protected   System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Working copy of the detail rows. The helpers cast it back out of ViewState["DTable"], so
		/// edits made through this field change the table that ViewState saves.
		/// </summary>
		protected   System.Data.DataTable DTable;		
		/// <summary>
		/// Holds 12 entries, index i matching grid column i. The Init handler fills it with column
		/// names on every request; DataGridPro_Init overwrites them with SQL select expressions on
		/// the first request only.
		/// </summary>
		protected   string [] strShowFileds;

		#region "DataGrid 页面功能区"
		/// <summary>
		/// The order matters: session check, then load or rebuild the table, then apply a pending
		/// dialog result or open a dialog, then run any Session["Event"] command, then clear the
		/// hidden command fields on the client.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//***********************************************************************
			// (1) 进行安全检查
			//***********************************************************************
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				// Response.End stops the request, and the return keeps the rest of the method from
				// running if it does not.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,473);
			//***********************************************************************
			// (3) 初次读取数据表，生成xml格式数据表，存到ViewState中,或这根据ViewState重读数据
			//***********************************************************************
			if (!Page.IsPostBack)
			{
				// First request: build an empty five-row table and render it as input cells.
				// Session["thingNumber"] is cleared so a value left from another page is not
				// applied here.
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else if (Session["thingNumber"]==null || ViewState["KindCommon"]==null)
			{
				// Posted cell values are copied into DTable only when no dialog result is waiting.
				// When both KindCommon and thingNumber are set, DataGridPro_InsertNumber reloads
				// the table from ViewState instead, and this request's posted edits are not
				// copied.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}
			//***********************************************************************
			// (5) 后台接收datatable中来自directEdit页面的传回值
			//***********************************************************************
			#region "后台接收datatable中来自directEdit页面的传回值"
			if (ViewState["KindCommon"]!=null && Session["thingNumber"]!=null ) 
			{
				// KindCommon is a cell id such as "Name2Row1". Its last four characters pick the
				// column: "Row1" for the receipt, "Row5" for the warehouse, and "ow11" for column
				// 11, because "Name2Row11" ends in "ow11". Every branch clears both keys so the
				// result is applied once.
				switch  (ViewState["KindCommon"].ToString().Substring( ViewState["KindCommon"].ToString().Length-4))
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
						// For the warehouse dialog the session value is a string array, and only
						// its first element is used.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
						
				}
			}
			else if (Request["HiddenCommon"]!=null  && Request["HiddenCommon"].Length>4) 
			{
				// The length check above keeps this Substring call from failing on short values.
				// Each case opens a chooser and remembers the cell id, so a later request can
				// route the chosen value to that cell.
				switch  (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4))
				{
					case "Row1":
						// This filter limits the receipt chooser to records with 有无订单='R' whose
						// 检验维修 is not 'Y'. These are the same conditions that
						// DataGridPro_NumberToValue checks when a receipt is typed in.
						Session["strWhere"]="仓储库存_采购记录.有无订单='R' and  coalesce(仓储库存_调整子表.检验维修,'')<>'Y' ";
						JSUtil.OpenDialog(this,"formAccept_choose.aspx",480,500,"purchasetext_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "ow11":
						JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"purchasetext_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"purchasetext_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
						
				}
			}
			#endregion
			//***********************************************************************
			// (6) 接收其它页面传过来的参数后进行处理,参数用过后应置为null。同时应该
			//     在这里进行新增保存数据及删除行，以及全单新增的操作
			//***********************************************************************
			if (Session["Event"]!=null) 
			{
				// Each case resets Session["Event"] so a command runs once. AddSave resets it
				// before saving so that a failure can replace it with "AddSaveMiss".
				switch   (Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation names the column-0 cell of the row to delete, for
						// example "Name2Row0".
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// The new row is blank. ShowDataGrid numbers it, and DataGridPro_Text
						// renders its input cells.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddSave":
						Session["Event"]=null;
						if (AddSave()==-1) 
						{
							Session["Event"]="AddSaveMiss";
							// On failure the top frame's form is submitted with Session["Event"]
							// set to "AddSaveMiss".
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchasetext_top");
						}
							//执行操作成功后的后续处理
						else 
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							// On success the left frame is submitted, and the top and bottom
							// frames reload the show pages for the saved document number. That
							// number is strMatter[1], URL-encoded.
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].purchasetext_left.submit();\n parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}
			//***********************************************************************
			// (7) 刷新直接输入框
			//***********************************************************************
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		/// <summary>
		/// Keeps at least one row: the method does nothing when the table has fewer than two rows.
		/// It removes only the row whose column-0 id matches. For example, "Name2Row0" removes the
		/// third row, and ShowDataGrid renumbers 序号 as 1..n.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=(DataTable)ViewState["DTable"];
			if (DTable.Rows.Count<2)
			{return;}
			for (int i=0;i<=DTable.Rows.Count-1;i++)
			{
				if ("Name"+i.ToString()+"Row0"==strLocation)
				{
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		/// <summary>
		/// Applies a chooser result to the cell named by strLocation, then renders the grid again.
		/// Receipt and warehouse results are validated through DataGridPro_NumberToValue; reason
		/// codes from the chooser are stored as given.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable=(DataTable)ViewState["DTable"];
			for (int i=0;i<=DTable.Rows.Count-1;i++)
			{
				if ("Name"+i.ToString()+"Row1"==strLocation)
				{
					// The receipt result has the form "number.line": "A001.3" gives 收料单号 "A001"
					// and 行号 3.
					DTable.Rows[i]["收料单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						// If the part after the dot does not convert to Int16, the empty catch
						// leaves 行号 as it was.
						DTable.Rows[i]["行号"]= Convert.ToInt16( strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1) );
					}
					catch
					{
					}
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+i.ToString()+"Row5"==strLocation)
				{
					DTable.Rows[i]["仓库编号"]=strNumber; 
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+i.ToString()+"Row11"==strLocation)
				{
					DTable.Rows[i]["原因码"]=strNumber; 
				}
			}
			DataGridPro_Text();
		}
		/// <summary>
		/// Validates the edited cell of one row. For the receipt or line columns it runs a chain of
		/// checks, and the first failed check alerts, clears 行号 (and sometimes 收料单号) and returns. A
		/// row that passes every check is filled from the purchase record, and batch and auxiliary
		/// fields are set from the material's control flags.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia da=new DBZenberia();
			DTable   =(DataTable)ViewState["DTable"];
			string strSql="";
			for (int i=0;i<=DTable.Rows.Count-1;i++)
			{
				if ("Name"+i.ToString()+"Row1"==strLocation ||"Name"+i.ToString()+"Row2"==strLocation )  
				{
						
                    // An emptied receipt number clears every column of the row, 序号 included.
                    // ShowDataGrid writes 序号 again on the next render.
                    if (DTable.Rows[i]["收料单号"].ToString()=="")
					

					{
						for (int k=0;k<=DTable.Columns.Count-1;k++)
						{DTable.Rows[i][k]=System.DBNull.Value;}
						return;
					}
					// Until a line number is entered there is nothing to look up.
					if (DTable.Rows[i]["行号"].ToString()=="")
					{return;}
                    //判断当前行是否与其他行重复
                    for (int k = 0; k <= DTable.Rows.Count - 1; k++)
                    {
                       // i and k are incremented only to print 1-based row numbers in the alert.
                       // The method returns right afterwards, so the changed loop counters are
                       // never used again.
                       if (k != i)
                       {
                           if (DTable.Rows[i]["收料单号"].ToString() == DTable.Rows[k]["收料单号"].ToString() && DTable.Rows[i]["行号"].ToString() == DTable.Rows[k]["行号"].ToString())
                           {
                               DTable.Rows[i]["行号"] = System.DBNull.Value;
                                k++;
                                i++;
                                JSUtil.Alert(this, "第" + i.ToString() + "行输入的收料单号和行号与第" + k.ToString() + "行收料单号和行号重复，请重新输入！");
                                return;
                           }
                       }
                    
                    }
                    // The receipt line must exist among records with 有无订单='R'.
                    strSql = string.Format("select  单据编号  from    仓储库存_采购记录 where 有无订单='R' and  单据编号='{0}' and  单据行号={1}", SqlText(DTable.Rows[i]["收料单号"].ToString()), DTable.Rows[i]["行号"].ToString());
					da.ExecuteSelectCommand(strSql,"仓储库存_采购记录");
					if (da.theDataSet.Tables["仓储库存_采购记录"].Rows.Count<1) 
					{
                        DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"第"+(i+1)+"行输入的收料单号不存在，请重新输入！");
						return;
					}
					//已经转IQC,不必再转
                    strSql = string.Format("select coalesce(检验维修,'')  from 仓储库存_调整子表 where 业务编号='6101' and 单据编号='{0}' and  行号={1}", SqlText(DTable.Rows[i]["收料单号"].ToString()), DTable.Rows[i]["行号"].ToString());
					da.ExecuteSelectCommand(strSql,"仓储库存_调整子表");
					// The Rows.Count check lets a receipt with no 6101 adjustment row pass.
					if (da.theDataSet.Tables["仓储库存_调整子表"].Rows.Count>0 &&da.theDataSet.Tables["仓储库存_调整子表"].Rows[0][0].ToString()=="Y")
					{
                        DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"第"+(i+1)+"行收料单已转IQC作业！");
						return;
					}
					//供应商
					strSql=string.Format("Select 仓储库存_采购记录.采购单号,仓储库存_采购记录.采购单行号, 仓储库存_采购记录.仓库编号,仓储库存_采购记录.物料编号,仓储库存_采购记录.采购单位,仓储库存_采购记录.供应商,仓储库存_采购记录.货币名称,基础信息_供应商档案.供应商名称,coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量,物料档案_数量档案.辅助单位,物料档案_控制档案.批次管理,物料档案_控制档案.辅助量控制  from 仓储库存_采购记录  left outer join 基础信息_供应商档案 on (仓储库存_采购记录.供应商=基础信息_供应商档案.供应商编号)   left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号 and   仓储库存_表变数量.数据表名='仓储库存_采购记录' )  LEFT OUTER JOIN  物料档案_数量档案 ON 仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号   LEFT OUTER JOIN  物料档案_控制档案 ON 仓储库存_采购记录.物料编号 = 物料档案_控制档案.物料编号  where  仓储库存_采购记录.单据编号='{0}' and  仓储库存_采购记录.单据行号={1} ",SqlText(DTable.Rows[i]["收料单号"].ToString()),DTable.Rows[i]["行号"].ToString());
					da.ExecuteSelectCommand(strSql,"储库存_采购记录");
					DataTable DT=da.theDataSet.Tables["储库存_采购记录"];
					if (DT.Rows.Count<1) 
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"第"+(i+1)+"行收料单不存在，请重新输入！");
						return;
					}
					// The purchase order header must exist and must not be of 采购类型 'F'.
					strSql="select  count(*) from 采购进货_订单主表  where 采购类型<>'F' and 采购订单号='"+DT.Rows[0]["采购单号"]+"'";
					da.ExecuteSelectCommand(strSql,"采购进货_订单主表");
					if ((int)da.theDataSet.Tables["采购进货_订单主表"].Rows[0][0]<1)
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"第"+(i+1)+"行收料单不可用，请重新输入！");
						return;
					}
					// The order line must be open: not type F and not in status FC, CA or CL. An
					// empty 采购单行号 is written as null; "=null" matches nothing, so the count is 0
					// and the row is rejected.
					strSql=string.Format("select  count(8)  from  采购进货_订单子表  where (采购类型<>'F') and (状态<>'FC') and   (状态<>'CA') and  (状态<>'CL') and  采购订单号='{0}' and  采购订单行号={1}",DT.Rows[0]["采购单号"].ToString(),(DT.Rows[0]["采购单行号"].ToString()==""?"null":DT.Rows[0]["采购单行号"].ToString()));
					da.ExecuteSelectCommand(strSql,"采购进货_订单子表");
					if ((int)da.theDataSet.Tables["采购进货_订单子表"].Rows[0][0]<1)
					{
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"第"+(i+1)+"行收料单不可用，请重新输入！");
						return;
					}
					// intCount counts filled rows, the current one included. Supplier and currency
					// are compared only when another row is filled and an earlier accepted row has
					// stored its values.
					int intCount=0;
					for (int k=0;k<=DTable.Rows.Count-1;k++)
					{
						if (DTable.Rows[k]["收料单号"].ToString()!="")
						{intCount++;}
					}
					if (ViewState["provider"]!=null && intCount>1 && ViewState["provider"].ToString()!=DT.Rows[0]["供应商"].ToString())
					{
						DTable.Rows[i]["收料单号"]="";
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"    第"+(i+1)+"行输入的收料单号中的供应商与别的收料单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}
					if (ViewState["strMoney"]!=null && intCount>1 && ViewState["strMoney"].ToString()!=DT.Rows[0]["货币名称"].ToString())
					{
						DTable.Rows[i]["收料单号"]="";
						DTable.Rows[i]["行号"] = System.DBNull.Value;
						JSUtil.Alert(this ,"    第"+(i+1)+"行输入的收料单号中的货币名称与别的收料单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						return;
					}
					DTable.Rows[i]["物料编号"]=DT.Rows[0]["物料编号"];
					DTable.Rows[i]["仓库编号"]=DT.Rows[0]["仓库编号"];
					DTable.Rows[i]["单位"]=DT.Rows[0]["采购单位"];
					DTable.Rows[i]["在检量"]=DT.Rows[0]["在检量"];
					DTable.Rows[i]["辅助单位"]=DT.Rows[0]["辅助单位"];
					// Shows the supplier as "code.name" in the top frame's text box. JsText
					// escapes it for the single-quoted script literal.
					JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_top\"].purchasetext_main_topAdd.txtManufacturer.value='"+JsText(DT.Rows[0]["供应商"].ToString()+"."+DT.Rows[0]["供应商名称"].ToString())+"'");
					// The last accepted row sets the supplier and currency that later rows are
					// compared against.
					ViewState["provider"]=DT.Rows[0]["供应商"].ToString();
					ViewState["strMoney"]=DT.Rows[0]["货币名称"].ToString();
					//批次管理
					// 该存货是否作批次管理  0-不作  1-作；
					strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+DTable.Rows[i]["物料编号"].ToString()+"'";
					da.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
					DT=da.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if (DT.Rows.Count>0)
					{
						if (DT.Rows[0]["批次管理"].ToString().ToLower()=="true")  
						{
							// For a batch-managed material, a placeholder or null batch becomes ""
							// so the row must get a real batch before saving.
							if (DTable.Rows[i]["批号"].ToString()=="**********"|| DTable.Rows[i]["批号"]==System.DBNull.Value)
							{DTable.Rows[i]["批号"]="";}
						}
						else
						{
							// For other materials the placeholder is stored. DataGridPro_Text
							// renders it read-only, and IFDataFull skips the batch check for it.
							DTable.Rows[i]["批号"]="**********";
						}
						if (DT.Rows[0]["辅助量控制"].ToString().ToLower()=="true")  
						{
							// A null auxiliary quantity becomes 0. IFDataFull treats 0 as "not
							// entered", and DataGridPro_Text shows 0 as a blank field.
							if (DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
							{DTable.Rows[i]["验收辅助量"]=0;}
						}
						else
						{
							// Without auxiliary-quantity control, the value is nulled, which makes
							// the cell read-only, and the auxiliary unit is cleared.
							DTable.Rows[i]["验收辅助量"]=System.DBNull.Value;
							DTable.Rows[i]["辅助单位"]="";
						}
					}
				}
				
				if ("Name"+i.ToString()+"Row5"==strLocation &&DTable.Rows[i]["仓库编号"].ToString()!="")
				{
					// The warehouse must exist, and the user's 员工编号 must be one whole entry of the
					// comma-separated 负责人 list. Wrapping both sides in commas prevents partial
					// matches: with 负责人 "E01,E02", the value becomes ",E01,E02," and is matched
					// against "%,E02,%".
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
					if (da.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				if ("Name"+i.ToString()+"Row11"==strLocation &&DTable.Rows[i]["原因码"].ToString()!="")
				{
					// An unknown reason code is cleared. There is no return here, so the loop
					// simply continues.
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(DTable.Rows[i]["原因码"].ToString())+"'";
					if (da.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		/// <summary>
		/// Copies each rendered row's posted inputs (named "Name{i}Row{j}") back into the same row
		/// index of DTable. A failed parse alerts but keeps or clears the old value. If the posted
		/// HiddenCommonLocation names that row's receipt, line, warehouse or reason cell, the row
		/// is then validated again.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if (ViewState["DTable"]==null)
			{return;}
			DTable=(DataTable)ViewState["DTable"];
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{

				DTable.Rows[i]["收料单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				if (Request.Form["Name"+i.ToString()+"Row2"]!="") 
				{
					try
					{DTable.Rows[i]["行号"]=Convert.ToInt16( Request.Form["Name"+i.ToString()+"Row2"] );}
					catch
					{JSUtil.Alert(this ,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");}					
				}
				else
				{DTable.Rows[i]["行号"]=System.DBNull.Value;}
				DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];

				// A row holding null or the placeholder takes the posted batch as it is. Otherwise
				// a posted placeholder is turned into "", so a batch-managed row cannot be saved
				// with it.
				if (DTable.Rows[i]["批号"]==System.DBNull.Value ||DTable.Rows[i]["批号"].ToString()=="**********")
				{DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"];}
				else
				{DTable.Rows[i]["批号"]=(Request.Form["Name"+i.ToString()+"Row7"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row7"]);}
				
				if (Request.Form["Name"+i.ToString()+"Row8"]!="") 
				{try
				{ DTable.Rows[i]["验收数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row8"]);
				// The accepted quantity may not exceed 在检量 when that is known. For example, with
				// 在检量 60, typing 75 clears the quantity and raises an alert.
				if (DTable.Rows[i]["在检量"].ToString()!="" && (double)DTable.Rows[i]["验收数量"]>(double)DTable.Rows[i]["在检量"]) 
				{
				DTable.Rows[i]["验收数量"]=System.DBNull.Value; 
				JSUtil.Alert(this ,"第 "+Convert.ToString(i+1)+" 行验收数量不能大于在检量，请重新输入！");}
				}
				catch
				{JSUtil.Alert(this ,"第"+Convert.ToString(i+1)+"行验收数量类型出错，请重新输入！");DTable.Rows[i]["验收数量"]=System.DBNull.Value;}
				}
				else
				{DTable.Rows[i]["验收数量"]=System.DBNull.Value;}
              
				if (Request.Form["Name"+i.ToString()+"Row10"]!="") 
				{try
				{ DTable.Rows[i]["验收辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row10"]);}
				catch
				{JSUtil.Alert(this ,"第"+Convert.ToString(i+1)+"行验收辅助量类型型出错，请重新输入！");}
				}
				else if (DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value)
				{DTable.Rows[i]["验收辅助量"]=0;}
				DTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row11"];
				if (Request["HiddenCommonLocation"]!=null ) 
				{
					if ( Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2"
						|| Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row11")
					{ DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());}     
				}
			}
		}
		/// <summary>
		/// A "top 0" select returns only the schema: 12 columns whose aliases match the grid's
		/// DataField names, with 序号 first because ShowDataGrid numbers column 0. The comma join of
		/// three tables therefore never produces rows.
		/// </summary>
		private void DataGridPro_Init()
		{
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 收料单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="仓储库存_业务子表.采购数量  as  验收数量"; 
			strShowFileds[9]="物料档案_数量档案.辅助单位";
			strShowFileds[10]="仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[11]="仓储库存_业务子表.原因码";

			
			string strSql;
			int i;
			strSql="select top 0  "+strShowFileds[0];
			for (i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{strSql=strSql+","+strShowFileds[i];}
			strSql=strSql+"  from  仓储库存_业务子表,物料档案_数量档案,仓储库存_表变数量";
			DBZenberia da=new DBZenberia();
			da.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			DTable = da.theDataSet.Tables["仓储库存_业务子表"];
			// Loops for i = 0..4, so a new document starts with five blank rows.
			for(i=0;i<=4;i++)			
			{DTable.Rows.Add(DTable.NewRow());}
			ShowDataGrid(DTable);
			ViewState["DTable"]=DTable;
		}
		/// <summary>
		/// Writes 1-based row numbers into column 0 and binds the grid; with three rows, 序号 becomes
		/// 1, 2, 3.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//***********************************************************************
			//（1） 初始化序号  
			//***********************************************************************		
			for (int i=1;i<=DT.Rows.Count;i++)
			{DT.Rows[i-1][0]=i;}  
			//***********************************************************************
			//  （2）绑定数据  
			//***********************************************************************
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Binds the grid again, then replaces cell text with HTML inputs named "Name{i}Row{j}".
		/// These names are the keys DataGridPro_TOtable reads back, and the ids the client script
		/// reports. Columns 1, 2, 5, 7, 8, 10 and 11 become inputs. Columns 3, 4, 6 and 9 stay as
		/// bound text, and 4, 6 and 9 are tinted.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			string strCellLocation="";
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)  
				{ 
					strCellLocation="Name"+i.ToString()+"Row"+j.ToString();
					// Column 0 gets the "Name{i}Row0" id that delete requests refer to, plus click
					// and blur handlers.
					if (j==0)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("id",strCellLocation);
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN","center");
					}
					switch(j) 
					{
						case 0:
							break;
						case 3:
							break;
						case 4:
						case 6:
						case 9:
							((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=Color.LightBlue; 
							break;
					}
					if (j==1)
					{
						// The receipt, warehouse and reason cells are yellow, carry double-click
						// handlers that lead to the choosers, and HTML-encode their values into
						// the value attribute.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
								strCellLocation,
								Server.HtmlEncode(DTable.Rows[i][j].ToString()),
								strCellLocation,strCellLocation,strCellLocation);
					}
					if (j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"     OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",
								strCellLocation,
								DTable.Rows[i][j].ToString(),
								strCellLocation,strCellLocation);
					}
					if (j==5) 
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
								strCellLocation,
								Server.HtmlEncode(DTable.Rows[i][j].ToString()),
								strCellLocation,strCellLocation,strCellLocation);
					}
					if (j==7) 
					{
						// Shows the placeholder read-only when the batch is null or the
						// placeholder; otherwise the batch is editable.
						if (DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********") 
						{DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strCellLocation,"**********");}											
						else
						{DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\">",strCellLocation,Server.HtmlEncode(DTable.Rows[i][j].ToString()));}									
					}
					if (j==8) 
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\">",
								strCellLocation,
								DTable.Rows[i][j].ToString(),
								strCellLocation,strCellLocation);
					}
					if (j==10) 
					{
						// A null auxiliary quantity renders read-only. A stored 0 renders as an
						// empty editable field.
						if (DTable.Rows[i]["验收辅助量"]==System.DBNull.Value) 
						{DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strCellLocation,DTable.Rows[i][j].ToString());}											
						else
						{DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strCellLocation,(DTable.Rows[i][j].ToString()=="0"?"":DTable.Rows[i][j].ToString()));}									
					}
					if (j==11) 
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
								strCellLocation,
								Server.HtmlEncode(DTable.Rows[i][j].ToString()),
								strCellLocation,strCellLocation,strCellLocation);
					}
				}
			}
		}
		/// <summary>
		/// Returns true when saving must stop: at the first filled row missing a warehouse, batch
		/// (placeholder exempt), quantity or auxiliary quantity (0 counts as missing), or when no
		/// row has a receipt number. Rows without a receipt are ignored. i is incremented only to
		/// show a 1-based row number.
		/// </summary>
		private bool IFDataFull()
		{
			bool ifDataEmpty=true;
			for (int i=0;i<DTable.Rows.Count;i++)
			{
				if (DTable.Rows[i]["收料单号"].ToString()!="")
				{
					ifDataEmpty=false;
					if (DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i=i+1;
						JSUtil.Alert(this ,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					if (DTable.Rows[i]["批号"].ToString()!="**********" && DTable.Rows[i]["批号"].ToString()=="")
					{
						i=i+1;
						JSUtil.Alert(this ,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if (DTable.Rows[i]["验收数量"].ToString()=="")
					{
						i=i+1;
						JSUtil.Alert(this ,"第"+i.ToString()+"行的验收数量不能为空，请输入！");
						return true;
					}
					if (DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value &&DTable.Rows[i]["验收辅助量"].ToString()=="0") 
					{
						i=i+1;
						JSUtil.Alert(this ,"第"+i.ToString()+"行的验收辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if (ifDataEmpty)
			{JSUtil.Alert(this ,"明细列表不能为空，请输入！");}
			return ifDataEmpty;
		}
		private static string SqlText(string strValue)
		{
			// Doubles single quotes for use inside a SQL string literal, so "a'b" becomes "a''b".
			// A null value is returned unchanged.
			return strValue==null ? strValue : strValue.Replace("'","''");
		}
		/// <summary>
		/// Saves inside one transaction in this order: bump the number counter, insert the header,
		/// read the batch-update flag and the supplier terms, insert each filled row and add its
		/// quantity to the receipt, and run the confirm procedure if the flag is set. Returns 0
		/// after commit. On a handled failure it alerts, rolls back, closes the connection and
		/// returns -1. strMatter comes from Session: [0] counter prefix, [1] document number, [2]
		/// document date, [3] supplier, [4] 发票号码, [5] 发票日期.
		/// </summary>
		private int AddSave()
		{
			if (IFDataFull())
			{return -1;}			
			//开始与数据库交互
			string [] strTemp={"",""};
			string strIfCheck="";
			SqlCommand sqlCommand1=new SqlCommand();		
			sqlCommand1.Connection=sqlConnection1;
			string[] strMatter=(string [])Session["strMatter"];			
			sqlConnection1.Open();
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			sqlCommand1.Transaction=sqlTransaction;
			//更新系统数据_单据编号表
			if (strMatter[0]!="")
			{
				// The counter is bumped only when a prefix was supplied.
				sqlCommand1.CommandText =string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6301' and  级数='2' and 前缀='{0}'",SqlText(strMatter[0]));				
				try
				{sqlCommand1.ExecuteNonQuery();}
				catch( Exception ex )
				{
					JSUtil.Alert(this ,"修改系统数据_单据编号出错，出错原因为："+ ex.Message.ToString());
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}
			//更新仓储库存_业务主表表
			sqlCommand1.CommandText =string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('6301','{0}','{1}','{2}','OP','R','{3}','{4}','{5}','{6}')",SqlText(strMatter[1]),SqlText(strMatter[2]),SqlText(strMatter[3]),DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),DateTime.Now.ToString(),SqlText(Session["uid"].ToString()));
			try
			{sqlCommand1.ExecuteNonQuery();}
			catch( Exception ex )
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this ,"插入仓储库存_业务主表记录出错，出错原因为："+ ex.Message.ToString());
				return -1;
			}
			//-----------检查是否批次更新
			bool ifAutoOk=false;
			// Sets ifAutoOk only when the 6301 control row holds "Y", ignoring case.
			sqlCommand1.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='6301'";
			SqlDataReader sqlDataReader= sqlCommand1.ExecuteReader();
			if (sqlDataReader.Read())
			{					
				if ( sqlDataReader[0].ToString().ToUpper()=="Y" )
				{ifAutoOk=true;}
			}
			sqlDataReader.Close();
			//-----------
			string [] strCommon={"","","","",""};
			// Joins today's exchange rate and a rate row with a fixed date for the supplier's
			// currency. The rows are sorted by date and only the first is read, so today's rate
			// wins and the fixed-date row is used only when today has none. An unknown supplier
			// leaves all five strings "" and the rate is written as null.
			sqlCommand1.CommandText = string.Format("SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",DateTime.Now.Year.ToString(),DateTime.Now.Month.ToString(),DateTime.Now.Day.ToString(),SqlText(strMatter[3]));
			sqlDataReader=sqlCommand1.ExecuteReader();
			if (sqlDataReader.Read())
			{
				strCommon[0]=sqlDataReader["发票联式"].ToString();
				strCommon[1]=sqlDataReader["税别"].ToString();
				strCommon[2]=sqlDataReader["货币名称"].ToString();
				strCommon[3]=sqlDataReader["付款条件"].ToString();
				strCommon[4]=sqlDataReader["卖出汇率"].ToString();
			}
			sqlDataReader.Close();

			//插入仓储库存_业务子表
			int intLine=1;
			for (int i=0;i<DTable.Rows.Count;i++)
			{
				if (DTable.Rows[i]["物料编号"].ToString()!="")
				{
					// Reads the purchase-to-stock ratio, defaulting to 1. When the row's unit
					// differs from the material's purchase unit, the ratio is forced to 1. For
					// example, a ratio of 12 with 5 accepted gives 数量 60 and 采购数量 5.
					sqlCommand1.CommandText = "Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+DTable.Rows[i]["物料编号"].ToString()+"'";
					sqlDataReader = sqlCommand1.ExecuteReader();
					if (sqlDataReader.Read())    
					{
						strTemp[0]=sqlDataReader[0].ToString();
						strTemp[1]=sqlDataReader[1].ToString();
					}					
					sqlDataReader.Close();
					if (strTemp[0].Trim()!=DTable.Rows[i]["单位"].ToString().Trim())
					{
						strTemp[1]="1";
					}
				
					// strIfCheck is never changed from "", so 是否检验 is written as an empty string.
					// 组号 is "63".
					string strCommand="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6301','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})";
					// An empty 行号, 辅助量 or rate becomes SQL null, and an empty 发票日期 becomes null
					// instead of a quoted string.
					strCommand=string.Format(strCommand,SqlText(strMatter[1]),intLine.ToString(),SqlText(DTable.Rows[i]["收料单号"].ToString()),(DTable.Rows[i]["行号"].ToString()==""?"null":DTable.Rows[i]["行号"].ToString()),DTable.Rows[i]["物料编号"].ToString(),DTable.Rows[i]["单位"].ToString(),SqlText(DTable.Rows[i]["仓库编号"].ToString()),Convert.ToString(Convert.ToSingle(strTemp[1])*(double)DTable.Rows[i]["验收数量"]),DTable.Rows[i]["验收数量"].ToString(),"63",strTemp[1],strIfCheck,SqlText(DTable.Rows[i]["原因码"].ToString()),SqlText(DTable.Rows[i]["批号"].ToString()),(DTable.Rows[i]["验收辅助量"].ToString()==""?"null":DTable.Rows[i]["验收辅助量"].ToString()),SqlText(strMatter[4]),strCommon[1],strCommon[0],strCommon[2],strCommon[3],(strCommon[4]==""?"null":strCommon[4]),(strMatter[5]==""?"null":"'"+SqlText(strMatter[5])+"'"));

					sqlCommand1.CommandText=strCommand;
					try
					{sqlCommand1.ExecuteNonQuery();}
					catch( Exception ex )
					{
						JSUtil.Alert(this ,"插入仓储库存_业务子表记录出错，出错原因为："+ ex.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}				
					//更新表变数量
					sqlCommand1.CommandText=string.Format("update 仓储库存_表变数量 set  验收数量=coalesce(验收数量,0)+{0} where     数据表名='仓储库存_采购记录'and  单据编号='{1}' and 单据行号={2}",DTable.Rows[i]["验收数量"].ToString(),SqlText(DTable.Rows[i]["收料单号"].ToString()),DTable.Rows[i]["行号"].ToString());
					try
					{sqlCommand1.ExecuteNonQuery();}
					catch( Exception ex )
					{
						// A failure here stops the save and rolls back all of its changes.
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						JSUtil.Alert(this ,"更新仓储库存_表变数量表出错，出错原因为："+ ex.Message.ToString());						
						return -1;
					}
					// Only saved rows take a number, so document line numbers run 1..n even when
					// blank grid rows are skipped.
					intLine++;
				}			
			}
           	if(ifAutoOk)
			{
					//更新仓储库存_业务主表状态为CL
					sqlCommand1.CommandText="exec pr_invAffirmSaved '6301', @docNo";
					// The command object is reused, so its parameters are cleared before @docNo is
					// added.
					sqlCommand1.Parameters.Clear();
					sqlCommand1.Parameters.AddWithValue("@docNo",strMatter[1]);
					try
					{sqlCommand1.ExecuteNonQuery();}
					catch( Exception ex )
					{
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						JSUtil.Alert(this ,"修改仓储库存_业务主表记录出错，出错原因为："+ ex.Message.ToString());
						return -1;
					}			
			}
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#endregion

		private static string JsText(string strValue)
		{
			// Escapes text for a single-quoted JavaScript literal. The backslash is replaced first
			// so the escapes added later are not doubled. Angle brackets become \x3c and \x3e so
			// the text cannot form an HTML tag inside the script block. For example, a'b becomes
			// a\'b.
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit, which raises Init; in the other
			// order the column-building Init handler would not be attached in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchasetext_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.purchasetext_main_downAdd_PreRender);
		}

		/// <summary>
		/// Runs on every request, so the 12 bound columns exist before the page loads its state and
		/// before Page_Load renders them. Headers 0, 1, 2, 5 and 8 are marked MustFillItem.
		/// </summary>
		private void purchasetext_main_downAdd_Init(object sender, System.EventArgs e)
		{
			//DataGridPro
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// The large page size keeps all rows on one page, so grid item i is always table row
			// i.
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,68,32,80,40,60,60,60,60,56,68,48";
			//***********************************************************************
			// 初始化   strShowFileds[], 设置DataGrid1的每一列数求
			//***********************************************************************
			strShowFileds = new string[12];
			// These names must match the column aliases built by DataGridPro_Init, because each
			// BoundColumn binds by DataField.
			strShowFileds[0]="序号";
			strShowFileds[1]="收料单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="在检量";
			strShowFileds[7]="批号";
			strShowFileds[8]="验收数量";
			strShowFileds[9]="辅助单位";
			strShowFileds[10]="验收辅助量";
			strShowFileds[11]="原因码";
			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn DataGridPro1_Column = new System.Web.UI.WebControls.BoundColumn();
				DataGridPro1_Column.HeaderText = strShowFileds[i];
				DataGridPro1_Column.DataField=strShowFileds[i];
				if(i==0 || i==1 || i==2 || i==5 || i==8)
				{DataGridPro1_Column.HeaderStyle.CssClass="MustFillItem";}
				DataGridPro1.theDataGrid.Columns.Add(DataGridPro1_Column);

			}
		}
		private void purchasetext_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted values so the hidden fields exist in every form; the script
			// queued by Page_Load then empties them on the client.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
