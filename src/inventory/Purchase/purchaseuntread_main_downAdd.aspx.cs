/*
 * Edits the detail grid of a new return document for business code '6303'. The rows live in a
 * 12-column DataTable kept in ViewState["DTable"], and each cell is drawn as hand-built INPUT html
 * named "Name{row}Row{col}". On each postback Page_Load runs in a fixed order: it checks the
 * login, then either builds the empty table or copies the posted inputs back into it (validating
 * against the database). It then applies a pending picker result or opens a picker dialog, runs
 * the command in Session["Event"], and finally clears the hidden fields in the browser. The hidden
 * fields HiddenCommon and HiddenCommonLocation, plus the Session keys thingNumber, strWhere,
 * strMatter and Event, carry state between this frame, the picker dialogs and the sibling frames.
 * AddSave writes the header, the detail rows and the quantity updates in one transaction.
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


namespace brametra.inventory.Purchase
{
	public class purchaseuntread_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Its theDataGrid receives the 12 bound columns built in the Init handler, and the column
		/// index there equals the DataTable column index.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened only inside AddSave, which closes it on every return path.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Holds header names after the Init handler, then DataGridPro_Init overwrites it with SQL
		/// select expressions on the first load; both keep index order 0..11.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Per-request reference; the methods reload it from ViewState["DTable"] before editing,
		/// and AddRow relies on an earlier step in the same request having set it.
		/// </summary>
		protected DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//安全检查
			if (Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				// Without a uid in Session the user is sent to the login page and nothing else in
				// the request runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
		
	
			// Runs on every request, before any binding.
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,476);
			if (!this.IsPostBack) 
			{
				// First visit: build the empty five-row table, render it, and drop any leftover
				// picker value so it is not applied to this page.
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else if (Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
			{
				// Posted inputs are copied back unless a picker result is pending, in which case
				// the branch below reloads the table from ViewState, so form edits sent with a
				// picker result are not read.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}

			//DataGridPro选择返回值
			if (this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters of the cell name choose the kind, for example
				// "Name3Row1" gives "Row1" and "Name3Row11" gives "ow11"; the value always comes
				// from HiddenCommon, which was checked to be longer than four characters.
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						// Both markers are cleared after each case so the picked value is applied
						// once.
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "ow11":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
						// The depot picker leaves a string array in Session, and its first element
						// is the depot code.
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string [])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row7":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
				// A cell name here asks for a picker; the name is kept in ViewState so that the
				// next postback, once Session["thingNumber"] is filled, takes the branch above.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
						JSUtil.OpenDialog(this,"stockNumber_choose_dialog.aspx",560,500,"purchaseuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "ow11":
						JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"purchaseuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"purchaseuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row7":
						// The batch picker is filtered to the clicked row's material and depot
						// through Session["strWhere"], with both values quote-escaped by SqlText.
						DTable=(DataTable)this.ViewState["DTable"];
						for (int rowNumber=0;rowNumber<DTable.Rows.Count;rowNumber++)
						{
							if ("Name"+rowNumber.ToString()+"Row7"==Request["HiddenCommon"])
								Session["strWhere"]="( 物料编号='"+SqlText(DTable.Rows[rowNumber]["物料编号"].ToString())+ "' and 仓库编号='"+SqlText(DTable.Rows[rowNumber]["仓库编号"].ToString())+"')";
						}
						JSUtil.OpenDialog(this,"groupNumber_choose_dialog.aspx",380,500,"purchaseuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
			}

			if (Session["Event"]!=null)
			{
				// Each case clears Session["Event"] so the command runs once.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation must hold the row's column-0 cell name, which is
						// the id DataGridPro_Text gives that cell.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddSave":
						Session["Event"]=null;
						// AddSave returns -1 on any failure; on success the left frame is
						// resubmitted and both main frames navigate to the show pages for bill
						// number strMatter[1].
						if (AddSave()==-1)
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchaseuntread_top");
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							string[] strMatter=(string[])Session["strMatter"];
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].purchaseuntread_left.submit();\n parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(strMatter[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(strMatter[1])+"\"");
						}
						break;
				}
			}
			// PreRender re-registers both hidden fields with this request's values, so this client
			// script is what empties them and stops a stale cell name from reopening a picker or
			// deleting a row on the next post.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		#region DataGridPro

		/// <summary>
		/// Escapes a value for a JavaScript string literal; backslashes go first so the backslashes
		/// added later are not doubled, for example a'b becomes a\'b, and angle brackets become
		/// \x3c and \x3e, which JavaScript reads back as the same characters.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=(DataTable)this.ViewState["DTable"];
			// The grid always keeps at least one row; a request to delete the last remaining row
			// is ignored.
			if (DTable.Rows.Count<2)
				return;
			for (int rowNumber=0;rowNumber<DTable.Rows.Count;rowNumber++)
			{
				if ("Name"+rowNumber.ToString()+"Row0"==strLocation)
				{
					DTable.Rows.RemoveAt(rowNumber);
					// Renumbers 序号 and rebinds; a location that matches no row changes nothing.
					ShowDataGrid(DTable);
					return;
				}
			}
		}


		/// <summary>
		/// Writes a picker value into the row whose cell name matches strLocation, then runs
		/// DataGridPro_NumberToValue for the order and depot cells.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable=(DataTable)this.ViewState["DTable"];
			for (int rowNumber=0;rowNumber<DTable.Rows.Count;rowNumber++)
			{
				if ("Name"+rowNumber.ToString()+"Row1"==strLocation)
				{
					// The order picker returns "orderNumber.line", for example "PO1.3" gives 采购订单号
					// "PO1" and 行号 3.
					DTable.Rows[rowNumber]["采购订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						DTable.Rows[rowNumber]["行号"]=Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1));
					}
					catch{}
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+rowNumber.ToString()+"Row5"==strLocation)
				{
					DTable.Rows[rowNumber]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+rowNumber.ToString()+"Row11"==strLocation)
				{
					DTable.Rows[rowNumber]["原因码"]=strNumber;
				}
				if ("Name"+rowNumber.ToString()+"Row7"==strLocation)
				{
					// The picker's placeholder batch value is stored as an empty string.
					DTable.Rows[rowNumber]["批号"]=strNumber=="**********"?"":strNumber;
				}
			}
			DataGridPro_Text();
		}

		/// <summary>
		/// Validates the row whose cell name matches strLocation and fills its derived columns;
		/// every failing check alerts and returns, so the checks after it are skipped for that
		/// request.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia DB=new DBZenberia();
			DTable=(DataTable)this.ViewState["DTable"];
			string strsql;
			for (int rowNumber=0;rowNumber<DTable.Rows.Count;rowNumber++)
			{
				//采购订单号和行号
				if ("Name"+rowNumber.ToString()+"Row1"==strLocation || "Name"+rowNumber.ToString()+"Row2"==strLocation)
				{
					// An empty order number clears the whole row, including 序号, which ShowDataGrid
					// renumbers on the next bind.
					if (DTable.Rows[rowNumber]["采购订单号"].ToString()=="")
					{
						//为空时，全部清空
						for (int i=0;i<DTable.Columns.Count;i++)
						{
							DTable.Rows[rowNumber][i]=System.DBNull.Value;
						}
						return;
					}
					else
					{
						// Without a line number nothing more is checked until one is entered.
						if (DTable.Rows[rowNumber]["行号"].ToString()=="")
							return;
						//检查采购订单号与序号是否重复
						for (int i=0;i<DTable.Rows.Count;i++)
						{
							//不和自己比较
							if (i!=rowNumber &&
								DTable.Rows[rowNumber]["采购订单号"].ToString()==DTable.Rows[i]["采购订单号"].ToString() &&
								DTable.Rows[rowNumber]["行号"].ToString()==DTable.Rows[i]["行号"].ToString() )
							{
								//设置行号默认值
								DTable.Rows[rowNumber]["行号"]=System.DBNull.Value;
								// Both indexes are raised only to show 1-based row numbers, for
								// example edited index 2 duplicating index 0 reports rows 3 and 1;
								// the method returns at once, so the shifted index is not used
								// again.
								i++;rowNumber++;
								JSUtil.Alert(this,"第"+rowNumber.ToString()+"行输入的采购订单号和行号与第"+i.ToString()+"行采购订单号和行号重复，请重新输入！");
								return;
							}
						}

						//检查是否存在此订单号
					
						strsql="Select top 1 物料编号 from  采购进货_订单子表  where  采购进货_订单子表.采购订单号='"+SqlText(DTable.Rows[rowNumber]["采购订单号"].ToString())+"'";
						// A result below 1 is treated as the order number not existing, and the
						// order cell is emptied.
						if (DB.ExecuteSelectCommand(strsql,"采购进货_订单子表_采购订单号")<1)
						{
							DTable.Rows[rowNumber]["采购订单号"]="";
							rowNumber++;
							JSUtil.Alert(this,"第"+rowNumber.ToString()+"行输入的采购订单号不存在，请重新输入！");
							return;
						}

						// Reads the supplier, currency, material, unit, receiving depot and the
						// accepted quantity minus the quantity under inspection for the exact
						// order line; for example 10 accepted with 4 under inspection gives 6, and
						// a missing quantity record counts as 0.
						strsql="select   采购进货_订单子表.供应商, 采购进货_订单子表.货币名称,采购进货_订单子表.物料编号,采购进货_订单子表.采购单位,采购进货_订单子表.收料仓库,基础信息_供应商档案.供应商名称,coalesce(仓储库存_表变数量.验收数量1,0)-coalesce(仓储库存_表变数量.在检数量1,0) as 验收数量 from  采购进货_订单子表  ";
						strsql+=" left outer join 仓储库存_表变数量 on (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 and   采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表')  left outer join 基础信息_供应商档案  on  采购进货_订单子表.供应商=基础信息_供应商档案.供应商编号 ";
						// 行号 goes into the SQL as a number; it was filled by Convert.ToInt16.
						strsql+=string.Format("where 采购进货_订单子表.采购订单号='{0}' and   采购进货_订单子表.采购订单行号={1}",SqlText(DTable.Rows[rowNumber]["采购订单号"].ToString()),DTable.Rows[rowNumber]["行号"].ToString());
						if (DB.ExecuteSelectCommand(strsql,"采购进货_订单子表")<1)
						{
							DTable.Rows[rowNumber]["行号"]=System.DBNull.Value;
							rowNumber++;
							JSUtil.Alert(this,"第"+rowNumber.ToString()+"行输入的行号不存在，请重新输入！");
							return;
						}
						DataTable dataBuf=DB.theDataSet.Tables["采购进货_订单子表"];
						//根据供应商，币别是否相同来判断
						int sumRow=0;
						for (int i=0;i<DTable.Rows.Count;i++)
						{
							if (DTable.Rows[i]["采购订单号"].ToString()!="")
								sumRow++;
						}
						//除自己外第一个供应商
						if (this.ViewState["provider"]!=null && sumRow>1 && this.ViewState["provider"].ToString()!=dataBuf.Rows[0]["供应商"].ToString() )
						{
							DTable.Rows[rowNumber]["采购订单号"]="";
							DTable.Rows[rowNumber]["行号"]=System.DBNull.Value;
							rowNumber++;
							JSUtil.Alert(this,"第"+rowNumber.ToString()+"行输入的采购订单号中的供应商与别的采购订单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
							return;
						}
						if (this.ViewState["strMoney"]!=null && sumRow>1 && this.ViewState["strMoney"].ToString()!=dataBuf.Rows[0]["货币名称"].ToString())
						{
							DTable.Rows[rowNumber]["采购订单号"]="";
							DTable.Rows[rowNumber]["行号"]=System.DBNull.Value;
							rowNumber++;
							JSUtil.Alert(this,"  第"+rowNumber.ToString()+"行输入的采购订单号中的货币名称与别的采购订单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
							return;
						}

			
						//绑定provider、money
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].purchaseuntread_main_topAdd.txtManufacturer.value='"+JsText(dataBuf.Rows[0]["供应商"].ToString()+"."+dataBuf.Rows[0]["供应商名称"].ToString())+"'");
						this.ViewState["provider"]=dataBuf.Rows[0]["供应商"].ToString();
						this.ViewState["strMoney"]=dataBuf.Rows[0]["货币名称"].ToString();
						//绑定物料编号,数量,单位，仓库编号
						DTable.Rows[rowNumber]["物料编号"]=dataBuf.Rows[0]["物料编号"];
						DTable.Rows[rowNumber]["单位"]=dataBuf.Rows[0]["采购单位"].ToString();
						DTable.Rows[rowNumber]["仓库编号"]=dataBuf.Rows[0]["收料仓库"];
						DTable.Rows[rowNumber]["验收数量"]=dataBuf.Rows[0]["验收数量"];

						//判断批次管理，辅助量控制
						strsql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(DTable.Rows[rowNumber]["物料编号"].ToString())+"'";
						DB.ExecuteSelectCommand(strsql,"物料档案_控制档案_批次管理_辅助量控制");
						dataBuf=DB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
						// Without a control record, the batch and auxiliary columns are left as
						// they are.
						if (dataBuf.Rows.Count>0)
						{
							//批次管理
							if (dataBuf.Rows[0]["批次管理"].ToString().ToLower()=="true")
							{
								// A batch-managed material needs a real batch, so a null or
								// placeholder value becomes empty, which IFDataFull then rejects
								// until the user fills it.
								if (DTable.Rows[rowNumber]["批号"].ToString()=="**********" ||
									DTable.Rows[rowNumber]["批号"]==System.DBNull.Value)
									DTable.Rows[rowNumber]["批号"]="";
							}
							else//不是批次管理
							{
								// The placeholder marks the batch as not managed, and
								// DataGridPro_Text then renders that input read-only.
								DTable.Rows[rowNumber]["批号"]="**********";
							}

							//辅助量控制
							if (dataBuf.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
							{
								// Zero marks the auxiliary quantity as required but not yet
								// entered, and it makes DataGridPro_Text render the input
								// editable.
								if (DTable.Rows[rowNumber]["验退辅助量"]==System.DBNull.Value)
									DTable.Rows[rowNumber]["验退辅助量"]=0;
							}
							else//不是辅助量控制
							{
								// DBNull makes the auxiliary input read-only and makes AddSave
								// store null.
								DTable.Rows[rowNumber]["验退辅助量"]=System.DBNull.Value;
								DTable.Rows[rowNumber]["辅助单位"]="";
							}

						}

				
						
					}
				}

				//判断仓库编号是否存在
				if ("Name"+rowNumber.ToString()+"Row5"==strLocation && DTable.Rows[rowNumber]["仓库编号"].ToString()!="")
				{//判断此物料是否存在于此仓库中
						
					// The depot must exist and list the user's employee number in its
					// comma-separated 负责人 field; wrapping both sides in commas matches whole
					// entries only, for example ",E1,E12," matches E1, but ",E12," does not.
					strsql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(DTable.Rows[rowNumber]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
					if (DB.ExecuteSelectCommand(strsql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[rowNumber]["仓库编号"]="";
						return;
					}
					strsql="Select  top 1 物料编号 from  仓储库存_平均成本 where  仓库编号='"+SqlText(DTable.Rows[rowNumber]["仓库编号"].ToString())+"' and  物料编号='"+SqlText(DTable.Rows[rowNumber]["物料编号"].ToString())+"'";
					// A material missing from this depot's cost record only gives a warning, and
					// the depot is kept.
					if (DB.ExecuteSelectCommand(strsql,"仓储库存_平均成本")<1)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行物料仓库档无此物料！");
					}
				}

				//判断批号是否存在于物料数量档中
				if ("Name"+rowNumber.ToString()+"Row7"==strLocation || "Name"+rowNumber.ToString()+"Row5"==strLocation)
				{
					if (DTable.Rows[rowNumber]["批号"].ToString()!="" && DTable.Rows[rowNumber]["批号"].ToString()!="**********")
					{
						strsql="Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'";
						strsql=string.Format(strsql,SqlText(DTable.Rows[rowNumber]["物料编号"].ToString()),SqlText(DTable.Rows[rowNumber]["批号"].ToString()),SqlText(DTable.Rows[rowNumber]["仓库编号"].ToString()));
						DB.ExecuteSelectCommand(strsql,"仓储库存_物料数量");
						// count(*) always returns one row, so Rows[0] is present here.
						if ((int)(DB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"])<1)
						{
							DTable.Rows[rowNumber]["批号"]="";
							JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行物料仓库档无此批号！");
							return;
						}
						DB.theDataSet.Tables["仓储库存_物料数量"].Clear();
					}
				}
				
				//判断验退数量是否超出现有数量
				if ("Name"+rowNumber.ToString()+"Row7"==strLocation || "Name"+rowNumber.ToString()+"Row8"==strLocation)
				{
					if (DTable.Rows[rowNumber]["验退数量"].ToString()!="")
					{
						strsql="Select 现有量控制 From  系统数据_业务控制  where 业务编号='6303'";
						DB.ExecuteSelectCommand(strsql,"系统数据_业务控制");
						// When the 现有量控制 setting for '6303' is "N", the on-hand quantity is not
						// checked.
						if (DB.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString()=="N")
							return;
						DB.theDataSet.Tables["系统数据_业务控制"].Clear();

						strsql="select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'";
						// An empty batch is looked up under the placeholder value, which is how
						// rows without batch management are stored.
						strsql=string.Format(strsql,SqlText(DTable.Rows[rowNumber]["物料编号"].ToString()),SqlText(DTable.Rows[rowNumber]["批号"].ToString()==""?"**********":DTable.Rows[rowNumber]["批号"].ToString()),SqlText(DTable.Rows[rowNumber]["仓库编号"].ToString()));

						double dataBufDouble=0;
					
						DB.ExecuteSelectCommand(strsql,"仓储库存_物料数量");
						if (DB.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
						{
							// Without a stock record the on-hand quantity stays 0, so any positive
							// return quantity exceeds it.
							dataBufDouble=(double)DB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						}
						if (dataBufDouble<(double)DTable.Rows[rowNumber]["验退数量"])
						{
							JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行的“"+DTable.Rows[rowNumber]["物料编号"].ToString()+"”物料库存量只有："+dataBufDouble.ToString());
							
							//验退数量不得超过现有量的处理
							strsql="Select 批次更新 From  系统数据_业务控制  where 业务编号='6303'";
							DB.ExecuteSelectCommand(strsql,"系统数据_业务控制");
							// The return quantity is cleared only when 批次更新 is "Y"; otherwise the
							// alert is shown and the value is kept.
							if (DB.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								DTable.Rows[rowNumber]["验退数量"]=System.DBNull.Value;
							}
							
						}
					}
				}

				//判断原因码是否存在于原因码档中
				if ("Name"+rowNumber.ToString()+"Row11"==strLocation && DTable.Rows[rowNumber]["原因码"].ToString()!="")
				{
					strsql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(DTable.Rows[rowNumber]["原因码"].ToString())+"'";
					if (DB.ExecuteSelectCommand(strsql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行输入的原因码错误，请重新输入！");
						// An unknown cause code is emptied after the alert.
						DTable.Rows[rowNumber]["原因码"]="";
					}
				}
			}
		}


		/// <summary>
		/// Copies every rendered row's inputs into the table by cell name and validates the cell
		/// named in HiddenCommonLocation; it walks the grid items, so the table must hold at least
		/// as many rows as the grid rendered.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if (this.ViewState["DTable"]==null)
				return;
			DTable=(DataTable)this.ViewState["DTable"];

			for (int rowNumber=0;rowNumber<DataGridPro1.theDataGrid.Items.Count;rowNumber++)
			{         
				DTable.Rows[rowNumber]["采购订单号"]=Request.Form["Name"+rowNumber.ToString()+"Row1"];

				if (Request.Form["Name"+rowNumber.ToString()+"Row2"]!="")
				{
					try
					{
						DTable.Rows[rowNumber]["行号"]=Convert.ToInt16(Request.Form["Name"+rowNumber.ToString()+"Row2"]);
					}
					catch
					{
						// A non-numeric line number alerts and keeps the previous value.
						JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					DTable.Rows[rowNumber]["行号"]=System.DBNull.Value;
				}


				DTable.Rows[rowNumber]["仓库编号"]=Request.Form["Name"+rowNumber.ToString()+"Row5"];


				// A row without a real batch posts its read-only placeholder, which is copied as
				// it is; a batch-managed row that posts the placeholder gets an empty batch
				// instead.
				if (DTable.Rows[rowNumber]["批号"]==System.DBNull.Value || DTable.Rows[rowNumber]["批号"].ToString()=="**********")
				{
					DTable.Rows[rowNumber]["批号"]=Request.Form["Name"+rowNumber.ToString()+"Row7"];
				}
				else
				{
					DTable.Rows[rowNumber]["批号"]=(Request.Form["Name"+rowNumber.ToString()+"Row7"]=="**********"?"":Request.Form["Name"+rowNumber.ToString()+"Row7"]);
				}

				if (Request.Form["Name"+rowNumber.ToString()+"Row8"]!="")
				{
					try
					{
						DTable.Rows[rowNumber]["验退数量"]=Convert.ToSingle(Request.Form["Name"+rowNumber.ToString()+"Row8"]);
						#region 验退数量不能大于验收数量
						// A return quantity larger than the accepted quantity is cleared with an
						// alert; a parse failure below also clears it.
						if ((double)DTable.Rows[rowNumber]["验退数量"]> (double)DTable.Rows[rowNumber]["验收数量"])
						{
							DTable.Rows[rowNumber]["验退数量"]=System.DBNull.Value;
							JSUtil.Alert(this,"第 "+System.Convert.ToString(rowNumber+1)+" 行验退数量大于验收数量，请重新输入！");
							
						}
						#endregion
					}
					catch
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行验退数量类型出错，请重新输入！");
						DTable.Rows[rowNumber]["验退数量"]=System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[rowNumber]["验退数量"]=System.DBNull.Value;
				}


				if (Request.Form["Name"+rowNumber.ToString()+"Row10"]!="")
				{
					try
					{
						DTable.Rows[rowNumber]["验退辅助量"]=Convert.ToSingle(Request.Form["Name"+rowNumber.ToString()+"Row10"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(rowNumber+1)+"行验退辅助量类型型出错，请重新输入！");
					}
				}
				else
				{
					// An empty auxiliary input becomes 0 only when the row is under auxiliary
					// control (non-null), so rows without that control stay null.
					if (DTable.Rows[rowNumber]["验退辅助量"]!=System.DBNull.Value)
					{
                        DTable.Rows[rowNumber]["验退辅助量"]=0;
					}
				}

				DTable.Rows[rowNumber]["原因码"]=Request.Form["Name"+rowNumber.ToString()+"Row11"];

              
					// Validation runs inside the loop right after this row is copied, so rows
					// after it are copied only once the check has finished.
					if (Request["HiddenCommonLocation"]!=null)
					{
						//绑定字段
						if (Request["HiddenCommonLocation"].ToString()=="Name"+rowNumber.ToString()+"Row1" ||
							Request["HiddenCommonLocation"].ToString()=="Name"+rowNumber.ToString()+"Row2" ||
							Request["HiddenCommonLocation"].ToString()=="Name"+rowNumber.ToString()+"Row5" ||
							Request["HiddenCommonLocation"].ToString()=="Name"+rowNumber.ToString()+"Row7" ||
							Request["HiddenCommonLocation"].ToString()=="Name"+rowNumber.ToString()+"Row8" ||
							Request["HiddenCommonLocation"].ToString()=="Name"+rowNumber.ToString()+"Row11")
						{
							DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
						}
					}
			}
		}


		/// <summary>
		/// Replaces the header names with SQL expressions and runs "select top 0" over three
		/// tables; this yields an empty table whose column order 0..11 equals the grid order, which
		/// DataGridPro_Text relies on through Rows[r][celNumber].
		/// </summary>
		private void DataGridPro_Init()
		{
		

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
			string strsql="select top 0  "+strShowFileds[0];
			for (int FiledNum=1;FiledNum<=strShowFileds.GetUpperBound(0);FiledNum++)
			{
				strsql=strsql+","+strShowFileds[FiledNum];
			}
			strsql+="  from  仓储库存_业务子表,物料档案_数量档案,仓储库存_表变数量";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strsql,"仓储库存_业务子表");
			// Five empty rows are added, then the table is stored in ViewState for the later
			// postbacks.
			DTable=DB.theDataSet.Tables["仓储库存_业务子表"];
			//让表有5行
			for (int rowNumber=0;rowNumber<5;rowNumber++)
			{
				DTable.Rows.Add(DTable.NewRow());
			}
		
			ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;

		}

		/// <summary>
		/// Renumbers 序号 from 1 before binding, for example after deleting the second of five rows
		/// the rest become 1 to 4.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			for (int rowNumber=1;rowNumber<=DT.Rows.Count;rowNumber++)
			{
				DT.Rows[rowNumber-1]["序号"]=rowNumber;
			}

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}


		/// <summary>
		/// Rebinds and then overwrites the editable cells with INPUT html named Name{row}Row{col};
		/// those names are what DataGridPro_TOtable reads and what the client handlers receive.
		/// </summary>
		private void DataGridPro_Text()
		{
		
			//界面设置
			ShowDataGrid(DTable);

			string strLocationBuf="";
			for (int rowNumber=0;rowNumber<DataGridPro1.theDataGrid.Items.Count;rowNumber++)
			{
				for (int celNumber=0;celNumber<DataGridPro1.theDataGrid.Columns.Count;celNumber++)
				{
					//赋值DataGridPro控件的id位置
					strLocationBuf="Name"+rowNumber.ToString()+"Row"+celNumber.ToString();
					//对第一列进行样式设置
					if (celNumber==0)
					{
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[0].Attributes.Add("id",strLocationBuf);
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[0].Style.Add("TEXT-ALIGN","center");
					}

					// Columns 0, 3, 4, 6 and 9 are display-only; they are bound through DataField
					// and have no input.
					if (celNumber==0 || celNumber==3 || celNumber==4 || celNumber==6|| celNumber==9)
					{
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].BackColor = System.Drawing.Color.LightBlue;
					}

					//对输入框进行样式设置
					if (celNumber==1)
					{
						//令输入框为选择框
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" title=\"双击选择\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\" value=\"{1}\" type=\"text\">",strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()),strLocationBuf,strLocationBuf,strLocationBuf);
					}

					if (celNumber==2)
					{
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()),strLocationBuf,strLocationBuf);
					}

					if (celNumber==5)
					{
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()),strLocationBuf,strLocationBuf,strLocationBuf);
					}

					if (celNumber==7)
					{
						// A null or placeholder batch is drawn read-only and always posts the
						// placeholder.
						if (DTable.Rows[rowNumber]["批号"]==System.DBNull.Value||DTable.Rows[rowNumber]["批号"].ToString()=="**********")
						{
							//如果为不是批号管理，则不能输入
							DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">"
								,strLocationBuf,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=	string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()),strLocationBuf,strLocationBuf,strLocationBuf);
						}
					}

					if (celNumber==8)
					{
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()),strLocationBuf,strLocationBuf,strLocationBuf);
					}

					if (celNumber==10)
					{
						if (DTable.Rows[rowNumber]["验退辅助量"]==System.DBNull.Value)
						{
							//如果不是辅助量控制，则不能输入
							DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">"
								,strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()));
						}
						else
						{
							// An auxiliary value of 0 is shown empty; an empty post turns it back
							// into 0, so 0 means the value was not yet entered.
							DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=	string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",
								strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()=="0"?"":DTable.Rows[rowNumber][celNumber].ToString())
								);
						}
					}

					if (celNumber==11)
					{
						//令输入框为选择框
						DataGridPro1.theDataGrid.Items[rowNumber].Cells[celNumber].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocationBuf,Server.HtmlEncode(DTable.Rows[rowNumber][celNumber].ToString()),strLocationBuf,strLocationBuf,strLocationBuf);
					}     
						


				}
			}
		}


		/// <summary>
		/// Returns true when saving must stop: either the first filled row that lacks a depot, a
		/// batch, a return quantity or an auxiliary quantity, or a table with no order number at
		/// all; rows without an order number are skipped.
		/// </summary>
		private bool IFDataFull()
		{
			bool IFNULL=true;
			for (int rowNumber=0;rowNumber<DTable.Rows.Count;rowNumber++)
			{
				if (DTable.Rows[rowNumber]["采购订单号"].ToString()!="")
				{
					IFNULL=false;
				
					if (DTable.Rows[rowNumber]["仓库编号"].ToString()=="")
					{
						rowNumber++;
						JSUtil.Alert(this,"第"+rowNumber.ToString()+"行的仓库编号不能为空，请输入！");  
						return true;
					}
					if (DTable.Rows[rowNumber]["批号"].ToString()!="**********" && DTable.Rows[rowNumber]["批号"].ToString()=="")
					{
						rowNumber++;
						JSUtil.Alert(this,"第"+rowNumber.ToString()+"行的批号不能为空，请输入！");  
						return true;
					}
					if (DTable.Rows[rowNumber]["验退数量"].ToString()=="")
					{
						rowNumber++;
						JSUtil.Alert(this,"第"+rowNumber.ToString()+"行的验退数量不能为空，请输入！");  
						return true;
					}
					// An auxiliary quantity of 0 counts as missing.
					if (DTable.Rows[rowNumber]["验退辅助量"]!=System.DBNull.Value && DTable.Rows[rowNumber]["验退辅助量"].ToString()=="0")
					{
						rowNumber++;
						JSUtil.Alert(this,"第"+rowNumber.ToString()+"行的验退辅助量不能为空，请输入！");  
						return true;
					}
				}
			}
			if (IFNULL) 
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			return IFNULL;
		}



		/// <summary>
		/// Returns -1 after an alert and a rollback on any failure, and 0 after the commit. It
		/// takes strMatter from Session, where [0] is the numbering prefix, [1] the bill number,
		/// [2] the date and [3] the business unit, which is also used as the supplier code. The
		/// steps run in this order: counter, header, control flag, each detail row with its
		/// quantity update, optional procedure, then the commit.
		/// </summary>
		private int AddSave()
		{
			//检查数据是否全
			if (IFDataFull())
				return -1;

			
			//把必输数据保存到固定变量中
			string[] MattersData;


			//保存有关变量
			string[] MattersData1={"1","1"};

			// The array is reused for every row, so a material without a quantity record keeps the
			// unit and ratio from the previous row.
			MattersData=MattersData1;//单位,采购库存比

			string KindBuf="";//存储类型临时变量
			SqlCommand Command=new SqlCommand();
			Command.Connection=sqlConnection1;

			//获取部分信息：strMatter
			string[] strMatter=(string[])Session["strMatter"];
	

			//更新单据编号
			sqlConnection1.Open();
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			Command.Transaction=sqlTransaction;
			// The document counter is raised only when a prefix was given.
			if (strMatter[0]!="")
			{
				Command.CommandText="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6303' and  级数='2' and 前缀=@prefix";
				Command.Parameters.Clear();
				Command.Parameters.Add(TextParameter("@prefix",strMatter[0]));
				
				try
				{
					Command.ExecuteNonQuery();
				}
				catch(Exception Err) 
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+Err.Message.ToString());
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}

			//插入新的业务主表数据
			Command.CommandText="insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('6303',@billNumber,@billDate,@businessUnit,'OP','R',@createDate,@createUser,@modifyDate,@modifyUser)";
			Command.Parameters.Clear();
			Command.Parameters.Add(TextParameter("@billNumber",strMatter[1]));
			Command.Parameters.Add(TextParameter("@billDate",strMatter[2]));
			Command.Parameters.Add(TextParameter("@businessUnit",strMatter[3]));
			Command.Parameters.Add(TextParameter("@createDate",DateTime.Now.ToString()));
			Command.Parameters.Add(TextParameter("@createUser",Session["uid"].ToString()));
			Command.Parameters.Add(TextParameter("@modifyDate",DateTime.Now.ToString()));
			Command.Parameters.Add(TextParameter("@modifyUser",Session["uid"].ToString()));
			try
			{
				Command.ExecuteNonQuery();
			}
			catch(Exception Err) 
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+Err.Message.ToString());
				return -1;
			}

			//依赖于批次更新
			bool IFCL=false;
			Command.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='6303'";
			Command.Parameters.Clear();
			SqlDataReader myReader=Command.ExecuteReader();
			if (myReader.Read())
			{
				if(myReader[0].ToString().ToUpper()=="Y")
					IFCL=true;
			}
			myReader.Close();
					
			//保存插入数据库部分临时变量：发票联式,税别,货币名称,付款条件,汇率
			string[] MattersData2={"","","","",""};

			// Counts saved rows only, so detail line numbers run 1..n even when blank grid rows
			// sit between them.
			int rowNumber=1;//行号

			//明细信息进行遍历
			for (int i=0;i<DTable.Rows.Count;i++)
			{
				if (DTable.Rows[i]["采购订单号"].ToString()!="")
				{
					//得到物料单位和采购库存比
					Command.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号=@materialNumber";
					Command.Parameters.Clear();
					Command.Parameters.Add(TextParameter("@materialNumber",DTable.Rows[i]["物料编号"].ToString()));
					myReader=Command.ExecuteReader();
					if (myReader.Read())
					{
						MattersData[0]=myReader[0].ToString();//临时单位
						MattersData[1]=myReader[1].ToString();//采购库存比
					}
					myReader.Close();
					// A ratio is applied only when the row's unit is the purchase unit; for
					// example ratio 12 and return quantity 2 give 数量 24, while any other unit
					// gives 2.
					if (MattersData[0].Trim()!=DTable.Rows[i]["单位"].ToString().Trim())
					{
						MattersData[1]="1";
					}
					//得到税率
					Command.CommandText=string.Format("SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号=@provider order by 基础信息_日期汇率.汇率日期"
						,System.DateTime.Now.Year.ToString(),System.DateTime.Now.Month.ToString(),System.DateTime.Now.Day.ToString());
					Command.Parameters.Clear();
					Command.Parameters.Add(TextParameter("@provider",strMatter[3]));
					myReader=Command.ExecuteReader();
					if (myReader.Read())
					{
						MattersData2[0]=myReader["发票联式"].ToString();//发票联式
						MattersData2[1]=myReader["税别"].ToString();//税率编号
						MattersData2[2]=myReader["货币名称"].ToString();//货币名称
						MattersData2[3]=myReader["付款条件"].ToString();//付款条件
						MattersData2[4]=myReader["卖出汇率"].ToString();//本位币汇率
					}
					myReader.Close();

					//保存数据
					Command.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6303',@billNumber,{0},@orderNumber,{1},@materialNumber,@unit,@depot,{2},{3},'63','R','N',{4},@checkKind,@cause    ,@batch,{5},'',@taxNumber,@invoiceKind,@currency,@payment,{6},{7})",
						rowNumber.ToString(),
						DTable.Rows[i]["行号"].ToString()==""?"null":DTable.Rows[i]["行号"].ToString(),
						System.Convert.ToString(System.Convert.ToSingle(MattersData[1])*(double)DTable.Rows[i]["验退数量"]),
						DTable.Rows[i]["验退数量"].ToString(),
						MattersData[1],
						DTable.Rows[i]["验退辅助量"].ToString()==""?"null":DTable.Rows[i]["验退辅助量"].ToString(),
						MattersData2[4]==""?"null":MattersData2[4],
						"null");
					Command.Parameters.Clear();
					Command.Parameters.Add(TextParameter("@billNumber",strMatter[1]));
					Command.Parameters.Add(TextParameter("@orderNumber",DTable.Rows[i]["采购订单号"].ToString()));
					Command.Parameters.Add(TextParameter("@materialNumber",DTable.Rows[i]["物料编号"].ToString()));
					Command.Parameters.Add(TextParameter("@unit",DTable.Rows[i]["单位"].ToString()));
					Command.Parameters.Add(TextParameter("@depot",DTable.Rows[i]["仓库编号"].ToString()));
					Command.Parameters.Add(TextParameter("@checkKind",KindBuf));
					Command.Parameters.Add(TextParameter("@cause",DTable.Rows[i]["原因码"].ToString()));
					Command.Parameters.Add(TextParameter("@batch",DTable.Rows[i]["批号"].ToString()));
					Command.Parameters.Add(TextParameter("@taxNumber",MattersData2[1]));
					Command.Parameters.Add(TextParameter("@invoiceKind",MattersData2[0]));
					Command.Parameters.Add(TextParameter("@currency",MattersData2[2]));
					Command.Parameters.Add(TextParameter("@payment",MattersData2[3]));
					try
					{
						Command.ExecuteNonQuery();

					}
					catch(Exception Err) 
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+Err.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}


					//更新在检数量
					Command.CommandText=string.Format("update 仓储库存_表变数量 set  在检数量=coalesce(在检数量,0)+{0} where     数据表名='采购进货_订单子表'and  单据编号=@orderNumber and 单据行号={1}",DTable.Rows[i]["验退数量"].ToString(),
						DTable.Rows[i]["行号"].ToString());
					Command.Parameters.Clear();
					Command.Parameters.Add(TextParameter("@orderNumber",DTable.Rows[i]["采购订单号"].ToString()));
					try
					{
						Command.ExecuteNonQuery();
					}
					catch(Exception Err) 
					{
						JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+Err.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					rowNumber++;
				}
			}

			// Runs the procedure only when 批次更新 for '6303' is "Y", still inside the transaction,
			// so its failure rolls back the whole document.
			if (IFCL)
			{
				Command.CommandText="exec pr_invAffirmSaved '6303', @billNumber";
				Command.Parameters.Clear();
				Command.Parameters.Add(TextParameter("@billNumber",strMatter[1]));
				try
				{
					Command.ExecuteNonQuery();
				}
				catch(Exception Err) 
				{
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+Err.Message.ToString());
					return -1;
				}
			}
			
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}

		private static string SqlText(string strValue)
		{
			// Doubles single quotes for SQL literals, for example a'b becomes a''b, and null
			// becomes an empty string.
			return strValue==null?"":strValue.Replace("'","''");
		}

		private static SqlParameter TextParameter(string strName,string strValue)
		{
			// A null value is sent as an empty string.
			return new SqlParameter(strName,strValue==null?"":strValue);
		}

		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit raises Init, or the Init handler
			// would not be attached in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseuntread_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.purchaseuntread_main_downAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the 12 bound columns on every request, postbacks included, so that
		/// DataGridPro_Text and DataGridPro_TOtable find the same column indexes; it also allocates
		/// strShowFileds before Page_Load uses it.
		/// </summary>
		private void purchaseuntread_main_downAdd_Init(object sender, System.EventArgs e)
		{
			//数据组织结构初始化
		

			DataGridPro1.bAllowSelection=false;//禁止显示添加，删除栏
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			//对每列的宽度进行设置
			DataGridPro1.szColumnsWidth = "32,80,32,80,40,60,60,60,60,56,68,48";

			//对选中的数据列进行绑定
			strShowFileds = new string[12];
			strShowFileds[0]="序号";
			strShowFileds[1]="采购订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="验收数量";
			strShowFileds[7]="批号";
			strShowFileds[8]="验退数量";
			strShowFileds[9]="辅助单位";
			strShowFileds[10]="验退辅助量";
			strShowFileds[11]="原因码";
			for (int ColumnNumber=0;ColumnNumber<=strShowFileds.GetUpperBound(0);ColumnNumber++)
			{
				System.Web.UI.WebControls.BoundColumn Col1 = new System.Web.UI.WebControls.BoundColumn();
				Col1.HeaderText = strShowFileds[ColumnNumber];
				// Input columns get no DataField because DataGridPro_Text writes their html
				// itself.
				if (ColumnNumber==0 || ColumnNumber==3 || ColumnNumber==4 || ColumnNumber==6|| ColumnNumber==9)
				{
					//非数据输入列绑定DataField列，因为它们和DataTable绑定不一样
					Col1.DataField = strShowFileds[ColumnNumber];
				}
				if (ColumnNumber==0 || ColumnNumber==1 || ColumnNumber==2 || ColumnNumber==5 || ColumnNumber==8 )
				{
					//必输项表头设置
					//准备格式化表头
					Col1.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(Col1);
			}

			
		}

		/// <summary>
		/// Re-emits this request's hidden values; the client script registered in Page_Load then
		/// empties them.
		/// </summary>
		private void purchaseuntread_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			//隐藏域保存变量
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
