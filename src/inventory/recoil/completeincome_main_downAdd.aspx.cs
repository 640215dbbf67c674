/*
 * Edits the detail rows of a new 7101 warehouse document in a grid backed by a DataTable that is
 * kept in ViewState between postbacks and starts with five blank rows. On each postback the posted
 * inputs are copied back into the table, and a changed order, line, material or warehouse cell
 * triggers database lookups that fill or clear dependent columns. A double-clicked cell name
 * arrives in HiddenCommon and opens a chooser dialog. The cell is remembered in
 * ViewState["KindCommon"] until the chosen value comes back in Session["thingNumber"].
 * Session["Event"] drives row deletion, row addition and saving, which validates the rows and
 * writes header, detail and delivered-quantity records in one transaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeincome_main_downAdd 的摘要说明。
	/// </summary>
	public class completeincome_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose column i matches entry i of strShowFileds and whose cells are named
		/// "Name{row}Row{col}" by DataGridPro_Text.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
   		
		/// <summary>
		/// Created with 13 plain column names in the Init handler; on the first request
		/// DataGridPro_Init overwrites the same entries with SQL select expressions, so its content
		/// depends on which of the two ran last.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Used only by AddSave, which opens it and closes it on every exit path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		
		/// <summary>
		/// Working copy of the detail rows; methods take the instance from ViewState["theDTable"]
		/// and modify it in place, so their edits are kept in view state without storing it again.
		/// </summary>
		protected System.Data.DataTable theDTable;

		/// <summary>
		/// Runs in a fixed order: login check, first-load setup or form read-back, dialog result or
		/// dialog opening, then the Session event, and finally clearing the hidden fields in the
		/// browser.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//请求事件不为空空,提示请登录
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Without a logged-in uid the user is sent to the login page and Response.End
				// stops the request, so none of the grid code runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				//初始化窗体
				DataGridPro_Init();
				// Renders editable cells as inputs named "Name{row}Row{col}", the naming that form
				// read-back, HiddenCommon and HiddenCommonLocation all depend on.
				DataGridPro_Text();

				// Drops any selection left in the Session, so it is not later taken as a dialog
				// answer for this grid.
				Session["thingNumber"]=null;
			}
			else
			{
				// While a dialog answer is pending (both markers set), the form is not read back
				// and the ViewState table is used as is; otherwise the posted inputs are copied
				// into the table first.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}

			//选择返回值填写
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{				
			
				// The last four characters of the stored cell name select the column, e.g.
				// "Name3Row6" gives "Row6"; only columns 1, 4 and 6 use dialogs.
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					// The order dialog returns "order.line", which DataGridPro_InsertNumber splits
					// at the dot.
					case "Row1":
						//如果为生产订单号
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						
						// Both markers are cleared so the next postback reads the form again
						// instead of reapplying this answer.
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row4":
						//如果为变更后物料编号
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					// The warehouse dialog returns a string array, and only its first element, the
					// warehouse code, is used.
					case "Row6":
						//如果为调入仓库
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else
			{
				// The length check guarantees that Substring below has four characters to take.
				if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"].Length> 4)
				{
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
						case "Row1":
							//如果为生产订单号
							JSUtil.OpenDialog(this,"../Production/produce_choose.aspx",600,400,"completeincome_main_downAdd");
							// Remembers the target cell so the postback that brings
							// Session["thingNumber"] writes the answer into this cell.
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row4":
							//如果为变更后物料编号
							theDTable=(DataTable)this.ViewState["theDTable"];
							DBZenberia theQueryDB=new DBZenberia();							
							for(int i=0;i<theDTable.Rows.Count;i++)
							{
								// Finds the row by name, e.g. "Name2Row4" matches i=2.
								if("Name"+i.ToString()+"Row4"==Request["HiddenCommon"])
								{
									Session["strWhere"]="";
									//获得代用组号
									theQueryDB.ExecuteSelectCommand("select 代用组号 from   物料档案_设计档案  where  物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'","物料档案_设计档案");
									// If the row's material has no design record, no dialog opens
									// and KindCommon stays unset.
									if(theQueryDB.theDataSet.Tables["物料档案_设计档案"].Rows.Count>0)
									{
										Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号   and  (使用状态 <> 4)  and  物料档案_设计档案.代用组号='"+SqlText(theQueryDB.theDataSet.Tables["物料档案_设计档案"].Rows[0]["代用组号"].ToString())+"' ) ";
										
										JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"completeincome_main_downAdd");
										this.ViewState["KindCommon"]=Request["HiddenCommon"];
									}
								}
							}
							break;
						case "Row6":
							//如果为调入仓库
							JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"completeincome_main_downAdd");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					}
				}
			}

			//事件处理
			if(Session["Event"]!=null)
			{
				// Each event is consumed once: every case sets Session["Event"] back to null or to
				// a new value.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation names the column 0 cell of the row to delete.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();

						Session["Event"]=null;
						break;
					case "AddRow":
						//增加一行
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddSave":
						Session["Event"]=null;

						// AddSave returns -1 when validation or any database step fails.
						if(AddSave()==-1)
						{					
							// "AddSaveMiss" is left in the Session and the top frame's form is
							// submitted, so that frame can react to the failed save.
							Session["Event"]="AddSaveMiss"; 							//用来标识修改页面点提交时需要刷新菜单			
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completeincome_top");							
						}
						else
						{
							// After a save, the left frame is resubmitted and both main frames
							// open the Show pages for the new document number, strMatter[1].
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].completeincome_left.submit();\n parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx?strNumber="+this.Server.UrlEncode(((string[])Session["strMatter"])[1])+"\""); 			
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx?strNumber="+this.Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}
			// Clears both hidden fields in the browser after every request, so a later postback
			// does not repeat the same dialog or deletion.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		//删除行操作
		private void DataGridPro_DelRow(string strLocation)
		{
			// At least one row is always kept; a delete request on a single-row table is ignored.
			theDTable=(DataTable)this.ViewState["theDTable"];
			
			//如果行数为一行，则返回
			if(theDTable.Rows.Count<2)
			{
				return;
			}

			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					// RemoveAt shifts every later row up by one, so ShowDataGrid renumbers 序号 and
					// later cell names change with their rows.
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		//往表格中插入编号
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			// One pass tests all three column patterns on each row; at most one row matches the
			// given cell name.
			theDTable=(DataTable)this.ViewState["theDTable"];
			
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				//如果为生产订单号
				if("Name"+i.ToString()+"Row1"==strLocation)
				{					
					// Splits at the first dot, e.g. "P100.3" gives 生产订单号 "P100" and 行号 3.
					theDTable.Rows[i]["生产订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					// If the line part does not parse, the error is swallowed and 行号 keeps its
					// previous value.
					try
					{
						theDTable.Rows[i]["行号"]=Int32.Parse(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-1-strNumber.IndexOf(".")));
					}
					catch{}

					// Loads the order's material, unit, warehouse and quantities and checks its
					// batch setup.
					DataGridPro_NumberToValue(strLocation);			
				}

				//如果为变更后物料编号
				if("Name"+i.ToString()+"Row4"==strLocation)
				{
					theDTable.Rows[i]["变更后物料编号"]=strNumber;					
				}

				//如果为调入仓库
				if("Name"+i.ToString()+"Row6"==strLocation)
				{
					// A warehouse from the dialog is still checked against the user's rights in
					// DataGridPro_NumberToValue.
					theDTable.Rows[i]["仓库编号"]=strNumber;
					
					DataGridPro_NumberToValue(strLocation);			
				}
			}

			// Re-renders the grid so the inputs show the new values.
			DataGridPro_Text();
		}

		//填写其他数据值的操作
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Every failed check shows an alert, clears the field at fault and returns at once, so
			// rows after the failing one are not processed in that call.
			DBZenberia theQueryDB=new DBZenberia();
			theDTable=(DataTable)this.ViewState["theDTable"];
			string strQuery;

			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Order data is looked up only when both 生产订单号 and 行号 are filled. 未交数量 is 生产数量
				// minus 到货数量 plus 退货数量1, with nulls as 0, e.g. 100 - 30 + 5 = 75.
				if(("Name"+i.ToString()+"Row1"==strLocation)||("Name"+i.ToString()+"Row2"==strLocation))
				{
					//生产订单号
					if((theDTable.Rows[i]["生产订单号"].ToString()!="")&&(theDTable.Rows[i]["行号"].ToString()!=""))
					{
						//如果为生产订单号,则填写相对应的数据
						strQuery=string.Format(
						@"Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0) as  未交数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ",
						SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString());
						
						//查找生产订单
						if(theQueryDB.ExecuteSelectCommand(strQuery,"生产控制_已审订单")>0)
						{
							//如果限额领料表中此订单号的子项此批号为空或**********，则提示批号未设定
							strQuery=string.Format(
							@"select top 1 生产控制_限额领料.子项编号 from  生产控制_限额领料,物料档案_控制档案  where 生产控制_限额领料.子项编号=物料档案_控制档案.物料编号  and    物料档案_控制档案.批次管理='1' and   生产控制_限额领料.生产订单号='{0}' and 生产控制_限额领料.生产订单行号={1} and  ( ltrim ( rtrim ( 生产控制_限额领料.批次编号 ) )=''  or  生产控制_限额领料.批次编号='**********') ",
							SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString());

							// A batch-controlled child item of the order line with a blank or
							// asterisk batch blocks the row: 行号 is cleared, and IFDataFull then
							// refuses to save.
							if(theQueryDB.ExecuteSelectCommand(strQuery,"生产控制_限额领料")>0)
							{								
								theDTable.Rows[i]["行号"]=System.DBNull.Value;
								JSUtil.Alert(this,"此单号的子项物料  "+theQueryDB.theDataSet.Tables["生产控制_限额领料"].Rows[0][0].ToString()+" 批号未设定！");
								
								return;
								
							}

							// Copies six columns from the first row of the order query.
							DataTable theQueryTable=theQueryDB.theDataSet.Tables["生产控制_已审订单"];
							theDTable.Rows[i]["物料编号"]=theQueryTable.Rows[0]["物料编号"];
							theDTable.Rows[i]["单位"]=theQueryTable.Rows[0]["库存单位"];
							theDTable.Rows[i]["仓库编号"]=theQueryTable.Rows[0]["预入仓库"];
							theDTable.Rows[i]["制造数量"]=theQueryTable.Rows[0]["生产数量"];
							theDTable.Rows[i]["未交数量"]=theQueryTable.Rows[0]["未交数量"];
							theDTable.Rows[i]["辅助单位"]=theQueryTable.Rows[0]["辅助单位"];
                            // Sends 生产部门 to the top frame's text box; JsText escapes it for the
                            // single-quoted script string.
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].completeincome_main_topAdd.txtManufacturer.value='" + JsText(theQueryDB.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString()) + "'");
							
							//如果批次和辅助控制
							strQuery="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
							// Reads the batch and auxiliary-quantity flags of the row's material.
							theQueryDB.ExecuteSelectCommand(strQuery,"物料档案_控制档案_批次管理_辅助量控制");
							theQueryTable=theQueryDB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
							
							if(theQueryTable.Rows.Count>0)
							{
								//如果批次控制
								if(theQueryTable.Rows[0]["批次管理"].ToString().ToLower()=="true")
								{
									// Batch-controlled rows keep a typed batch; a null or the
									// asterisk placeholder becomes empty, so the user must enter
									// one.
									if((theDTable.Rows[i]["批号"].ToString()=="**********")||(theDTable.Rows[i]["批号"]==DBNull.Value))
									{
										theDTable.Rows[i]["批号"]="";
									}

								}
								else
								{
									// The asterisk placeholder marks a row without batch control;
									// the grid shows it read-only and IFDataFull accepts it.
									theDTable.Rows[i]["批号"]="**********";
								}


								//如果辅助量控制
								if(theQueryTable.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
								{
									// Aux-controlled rows get 0 when null; this makes the aux
									// input editable, and IFDataFull rejects 0 until a real amount
									// is entered.
									if(theDTable.Rows[i]["辅助量"]==DBNull.Value)
									{
										theDTable.Rows[i]["辅助量"]=0;
									}
								}
								else
								{
									// Without aux control, 辅助量 is null and the aux unit is
									// emptied, which makes the aux input read-only.
									theDTable.Rows[i]["辅助量"]=System.DBNull.Value;
									theDTable.Rows[i]["辅助单位"]="";
								}
							}
						}
						else
						{
							// Unknown order line: 行号 is cleared and the alert gives the 1-based
							// row number.
							theDTable.Rows[i]["行号"]=System.DBNull.Value;						
							JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行此生产单号不存在，请重新输入！");							
							
						}
					}
				}
				

				string[] theStrings;
				
				// The changed material must exist with 使用状态 other than 4 and belong to a 代用组号 of
				// the row's 物料编号.
				if(("Name"+i.ToString()+"Row4"==strLocation)&&(theDTable.Rows[i]["变更后物料编号"].ToString()!=""))
				{
					//变更后物料编号，判断是否代用组的同一物料
					theStrings=new string[5];
					theStrings[0]="SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号  and  使用状态<>4 and 物料档案_设计档案.物料编号='";
					theStrings[1]=SqlText(theDTable.Rows[i]["变更后物料编号"].ToString());
					theStrings[2]="' and 物料档案_设计档案.代用组号  in  (select 代用组号 from  物料档案_设计档案 where 物料档案_设计档案.物料编号='";
					theStrings[3]=SqlText(theDTable.Rows[i]["物料编号"].ToString());
					theStrings[4]="') ";
					strQuery=theStrings[0]+theStrings[1]+theStrings[2]+theStrings[3]+theStrings[4]+"";
					
					if(theQueryDB.ExecuteSelectCommand(strQuery," 物料档案_控制档案")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废或不存在或不是同一组，请重新输入！");
						//返回
						theDTable.Rows[i]["变更后物料编号"]="";
						return; 
					}
				}
				
					
				// The warehouse must exist and be assigned to the employee whose 用户帐号 is the
				// session uid.
				if(("Name"+i.ToString()+"Row6"==strLocation)&&(theDTable.Rows[i]["仓库编号"].ToString()!=""))
				{
					//调入仓库，判断是否存在此仓库编号
					theStrings=new string[5];
					theStrings[0]="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='";
					theStrings[1]=SqlText(theDTable.Rows[i]["仓库编号"].ToString());
					// 负责人 is a comma-separated list; wrapping both sides in commas matches whole
					// entries only, e.g. ",E01,E02," matches "%,E02,%" but not "%,E0,%".
					theStrings[2]="' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='";
					theStrings[3]=SqlText(Session["uid"].ToString());
					theStrings[4]="')+',%')";
					strQuery=theStrings[0]+theStrings[1]+theStrings[2]+theStrings[3]+theStrings[4]+"";

					if(theQueryDB.ExecuteSelectCommand(strQuery,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// 把网格中的值转入虚拟表中(性能不高，但是很是实用)
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// Nothing can be copied before DataGridPro_Init has stored the table; grid item i and
			// table row i are the same row.
			if(this.ViewState["theDTable"]==null)
				return;
			
			theDTable=(DataTable)this.ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{				
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				
				// An empty line number becomes null; a value that does not convert raises an alert
				// and leaves the old value.
				if(Request.Form["Name"+i.ToString()+"Row2"]!="")
				{
					try
					{
						theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row2"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					theDTable.Rows[i]["行号"]=System.DBNull.Value;
				}

				//物料编号在另一边填写了
				theDTable.Rows[i]["变更后物料编号"]=Request.Form["Name"+i.ToString()+"Row4"];
				
				// 物料编号 is not read from the form; it comes only from the order lookup.
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row6"];
				
				//若果为**********则不取填写的数据，
				if((theDTable.Rows[i]["批号"]==System.DBNull.Value)||(theDTable.Rows[i]["批号"].ToString()=="**********"))
				{
					// For a null or placeholder batch, the posted value is taken as is, which is
					// normally the placeholder from the read-only input.
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"];
				}
				else
				{
					// For a batch-controlled row, a posted placeholder becomes empty, so it cannot
					// pass IFDataFull as a batch.
					theDTable.Rows[i]["批号"]=(Request.Form["Name"+i.ToString()+"Row7"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row7"]);
				}

				if(Request.Form["Name"+i.ToString()+"Row10"]!="")
				{
					try
					{
						// A quantity of 0 is stored as null and so counts as missing.
						theDTable.Rows[i]["入库数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row10"]);
						if(theDTable.Rows[i]["入库数量"].ToString()=="0")
							theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
					}
					catch
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行入库数量类型出错，请重新输入！");
					}
					
					//未交数量
					if((theDTable.Rows[i]["未交数量"].ToString()=="")||((theDTable.Rows[i]["入库数量"].ToString()!="")&&((double)theDTable.Rows[i]["入库数量"]>(double)theDTable.Rows[i]["未交数量"])))
					{
						// The quantity is cleared when no 未交数量 is known or when it exceeds it,
						// e.g. 80 entered against 75 outstanding.
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行入库数量不能大于未交数量！");
					}				
				}
				else
				{
					theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
				}			
	
				
				if(Request.Form["Name"+i.ToString()+"Row12"]!="")
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row12"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else
				{
					// An empty aux input gives 0 on aux-controlled rows, which IFDataFull rejects;
					// rows without aux control stay null.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
						theDTable.Rows[i]["辅助量"]=0;
				}
				
				if(Request["HiddenCommonLocation"]!=null)
				{
					// If the cell changed client-side is this row's order, line, material or
					// warehouse cell, the dependent values are looked up at once.
					if((Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1")||(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2")||(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4")||(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"))
					{					
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());						
					}
				}
				
			}		
		}

		//DataGridPro初始化
		private void DataGridPro_Init()
		{
			// The select aliases equal the plain column names, so the resulting columns match the
			// grid's DataField names and are addressable by those names.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="变更后物料编号=''";
			strShowFileds[5]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[6]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="生产控制_已审订单.生产数量 as  制造数量";
			strShowFileds[9]="coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
			strShowFileds[10]="仓储库存_业务子表.数量  as  入库数量";
			strShowFileds[11]="物料档案_数量档案.辅助单位";
			strShowFileds[12]="仓储库存_业务子表.辅助量 as  辅助量";
			
			DBZenberia theQueryDB=new DBZenberia();

			// "top 0" returns only the schema of the joined tables, giving an empty typed table.
			string strQuery="select top 0  "+strShowFileds[0];
			// GetUpperBound(0) is 12 for the 13 entries, so every expression is included.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strQuery+=","+strShowFileds[i];
			}
			strQuery+="  from  仓储库存_业务子表,物料档案_数量档案,生产控制_已审订单,仓储库存_表变数量";
			theQueryDB.ExecuteSelectCommand(strQuery,"仓储库存_业务子表");
			
			theDTable=theQueryDB.theDataSet.Tables["仓储库存_业务子表"];
			// The grid starts with five blank rows.
			for(int i=0;i<5;i++)
			{
				//添加一行
				theDTable.Rows.Add(theDTable.NewRow());
			}

			ShowDataGrid(theDTable);
			// Later postbacks restore the table from this entry.
			this.ViewState["theDTable"]=theDTable;
		}

		//在Datagrid中显示表中所查询出来的数据
		private void ShowDataGrid(DataTable DT)
		{
			// Renumbers column 0 from 1 upward before binding, e.g. after deleting row 2 of 5 the
			// rest show 1 to 4.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		
		//自定义设置DataGridPro控件属性重载函数
		private void DataGridPro_Text()
		{		
			// Rebinds first, because binding recreates the cells that are then rewritten below.
			ShowDataGrid(theDTable);

			string  ControlName;
			for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
			{
				for( int i = 0 ; i < DataGridPro1.theDataGrid.Columns.Count ; i++)
				{										
					// e.g. row 0, column 6 gives "Name0Row6".
					ControlName="Name"+j.ToString()+"Row"+i.ToString();
					
					//添加选择属性
					if(i==0)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Attributes.Add ("onclick","Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Attributes.Add ("onblur","Color_Onblur(this)");					
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Attributes.Add ("id",ControlName);						
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Style.Add ("TEXT-ALIGN","center");
					}

					//前几行与列添加背景色
					switch(i)
					{
						// Columns 3, 5, 8, 9 and 11 are bound to data fields and shown as
						// read-only text; the other columns except 0 are written as inputs below.
						case 0:
						case 3:
						case 5:
						case 8:
						case 9:
						case 11:
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].BackColor=Color.LightBlue;
							break;
					}

					//在第一行添加新属性
					if(i==1)	
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\" type=\"text\" onchange=\"return DataGridPro_onchange('"+ControlName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+ControlName+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+ControlName+"')\">";
					}

					//在第二行添加新属性
					if(i==2)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\"  type=\"text\"  onchange=\"return DataGridPro_onchange('"+ControlName+"')\"    OnFocus=\"return  DataGridPro_OnFocus('"+ControlName+"')\" >";
					}

					//在第四行添加新属性
					if(i==4)	
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+ControlName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+ControlName+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+ControlName+"')\">";
					}

					//在第六行添加新属性
					if(i==6)	
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+ControlName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+ControlName+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+ControlName+"')\">";
					}

					//在第七行添加新属性
					if(i==7)	
					{
						// Rows with no batch or the placeholder get a read-only input showing the
						// placeholder.
						if(((theDTable.Rows[j]["批号"]==System.DBNull.Value)||(theDTable.Rows[j]["批号"].ToString()=="**********")))
						{
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+"**********"+"\"   type=\"text\">";
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\"  value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\"  type=\"text\" >";
						}
					}

					//在第十行添加新属性
					if(i==10)	
					{
						((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\"  type=\"text\" onchange=\"return DataGridPro_onchange('"+ControlName+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+ControlName+"')\">";
					}

					//在第十二行添加新属性
					if(i==12)	
					{
						// Rows without aux control get a read-only input; a stored 0 is shown as
						// empty.
						if(theDTable.Rows[j]["辅助量"]==System.DBNull.Value)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+Server.HtmlEncode(theDTable.Rows[j][i].ToString())+"\"  type=\"text\">";
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[j]).Cells[i].Text="<INPUT name=\""+ControlName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\""+Server.HtmlEncode((theDTable.Rows[j][i].ToString()=="0")?"":theDTable.Rows[j][i].ToString())+"\"  type=\"text\">";
						}
					}
				}
			}
		}

		/// <summary>
		/// 验证数据
		/// </summary>
		/// <returns>false验证成功</returns>
		private bool IFDataFull()
		{
			// Returns true to stop the save, on an error or when no row has an order number;
			// returns false when all filled rows pass.
			bool flag=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Only rows with an order number are checked and later saved; blank rows are
				// skipped.
				if(theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					flag=false;

					if(theDTable.Rows[i]["行号"].ToString()=="")
					{
						// Increments i to make the message row number 1-based; the return right
						// after means the loop never uses the changed i.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的行号不能为空，请输入！");
						return true;
					}

					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}

					if((theDTable.Rows[i]["批号"].ToString()!="**********")&&(theDTable.Rows[i]["批号"].ToString()==""))
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}

					if(theDTable.Rows[i]["入库数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的入库数量不能为空，请输入！");
						return true;
					}

					// The 0 that marks an aux-controlled row without an entered amount counts as
					// missing.
					if((theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)&&(theDTable.Rows[i]["辅助量"].ToString()=="0"))
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}			
				}
			}

			if(flag)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}

			return flag;
		}

		//放入客户端脚本字符串中的值的转义
		private static string JsText(string strValue)
		{
			// Escapes for quoted script strings; angle brackets become \x3c and \x3e, so the value
			// cannot close a script block.
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		//SQL语句中字符串值的单引号转义
		private string SqlText(string strValue)
		{
			// Doubles single quotes for use inside '...' SQL literals; null becomes an empty
			// string.
			return strValue==null?"":strValue.Replace("'","''");
		}

		//设置命令参数 @p0,@p1...
		private void SetParameters(SqlCommand theCommand,params object[] theValues)
		{
			// Clearing is needed because one command object is reused for every statement in
			// AddSave.
			theCommand.Parameters.Clear();
			for(int i=0;i<theValues.Length;i++)
			{
				// Values map to @p0, @p1 and so on in argument order; null is sent as an empty
				// string.
				theCommand.Parameters.Add(new SqlParameter("@p"+i.ToString(),(theValues[i]==null)?(object)"":theValues[i]));
			}
		}

		//----添加保存
		private int AddSave()
		{
			//验证是否数据全
			if(IFDataFull())
				return -1;
			
			// Stays empty and is written as @p11 of every detail row.
			string strBatch="";					//条码

			SqlCommand theCommand =new SqlCommand();
			theCommand .Connection =sqlConnection1 ; 
			
			//修改系统单号表
			string[] AddNumber=(string[])Session["strMatter"]; 
			// The steps below run one after another on one connection in one transaction; each
			// failure rolls it back, closes the connection and returns -1.
			sqlConnection1.Open();
			System.Data.SqlClient.SqlTransaction theTrans=sqlConnection1.BeginTransaction();
			theCommand.Transaction=theTrans;
			// From Session["strMatter"]: [0] numbering prefix, [1] document number, [2] date, [3]
			// reason code, [4] business unit. With an empty prefix the counter update is skipped.
			if(AddNumber[0]!="")
			{
				theCommand .CommandText ="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7101' and  级数='2' and 前缀=@p0";
				SetParameters(theCommand ,AddNumber[0]);
				
				try
				{
					theCommand .ExecuteNonQuery(); 			
				}
				catch(Exception Exc)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+Exc.Message.ToString());
					theTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}

			//保存
			//添加一个 "仓储库存_业务主表" 记录
			theCommand .CommandText ="insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,反冲类型,原因码) values "+
				"('7101',@p0,@p1,@p2,'OP','R',@p3,@p4,@p5,@p6,'B',@p7)";
			// The header starts with status 'OP'; it becomes 'CL' at the end when 批次更新 is 'Y'.
			SetParameters(theCommand ,AddNumber[1],AddNumber[2],AddNumber[4],
				DateTime.Now.ToString(),Session["uid"].ToString(),DateTime.Now.ToString(),Session["uid"].ToString(),AddNumber[3]);
			try
			{
				theCommand .ExecuteNonQuery(); 			
			}
			catch(Exception Exc)
			{
				theTrans.Rollback();
				sqlConnection1.Close();
				
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+Exc.Message.ToString());
				return -1;
			}
			
			//如果业务控制修改库存，则修改状态为已审核
			bool flag=false;
			theCommand.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='7101'";
			SetParameters(theCommand);
			// The reader must be closed before the next command runs on this connection.
			SqlDataReader theReader=theCommand.ExecuteReader();
			if(theReader.Read())
			{
				if(theReader[0].ToString().ToUpper()=="Y")
				{
					flag=true;
				}
			}
			theReader.Close();
			
			int theRowNumber=1;
			
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					//添加一个 "仓储库存_业务子表" 记录
					theCommand .CommandText ="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )"+
						"values ('7101',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,'R','N',@p10,@p11,@p12    ,@p13,@p14)";
					// A filled 变更后物料编号 replaces 物料编号; 入库数量 is sent as both 数量 and 采购数量.
					SetParameters(theCommand ,AddNumber[1],theRowNumber,
						theDTable.Rows[i]["生产订单号"].ToString(),(theDTable.Rows[i]["行号"].ToString()==""?(object)DBNull.Value:theDTable.Rows[i]["行号"]),
						((theDTable.Rows[i]["变更后物料编号"].ToString()!="")?theDTable.Rows[i]["变更后物料编号"].ToString():theDTable.Rows[i]["物料编号"].ToString()),
						theDTable.Rows[i]["单位"].ToString(),theDTable.Rows[i]["仓库编号"].ToString(),
						theDTable.Rows[i]["入库数量"],theDTable.Rows[i]["入库数量"],"71",
						1,strBatch,AddNumber[3],theDTable.Rows[i]["批号"].ToString(),(theDTable.Rows[i]["辅助量"].ToString()==""?(object)DBNull.Value:theDTable.Rows[i]["辅助量"]));
					try
					{
						theCommand .ExecuteNonQuery(); 			
					}
					catch(Exception Exc)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+Exc.Message.ToString());
						theTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					
					//修改生产领用表的已入库数量
					theCommand.CommandText="select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号=@p0 and  单据行号=@p1";
					SetParameters(theCommand,
						theDTable.Rows[i]["生产订单号"].ToString(),
						theDTable.Rows[i]["行号"].ToString()==""?(object)DBNull.Value:theDTable.Rows[i]["行号"]);
					
					// Updates the existing record or inserts a new one: 入库数量 is added to 到货数量,
					// which the 未交数量 formula subtracts, so the next lookup shows a smaller
					// remainder.
					if((int)theCommand.ExecuteScalar()>0)
					{
						theCommand.CommandText="update 仓储库存_表变数量  set   到货数量=coalesce(到货数量,0)+@p0  where  数据表名='生产控制_已审订单' and  单据编号=@p1 and  单据行号=@p2";
					}
					else
					{
						theCommand.CommandText="insert   into 仓储库存_表变数量 ( 到货数量,数据表名,单据编号,单据行号) values(@p0,'生产控制_已审订单',@p1,@p2)";
					}					
					SetParameters(theCommand,
						theDTable.Rows[i]["入库数量"],
						theDTable.Rows[i]["生产订单号"].ToString(),
						theDTable.Rows[i]["行号"].ToString()==""?(object)DBNull.Value:theDTable.Rows[i]["行号"]);
					
					try
					{
						theCommand.ExecuteNonQuery();					
					}
					catch(Exception Exc)
					{
						JSUtil.Alert(this,"对表操作失败！失败原因："+Exc.Message.ToString());
						theTrans.Rollback();
						sqlConnection1.Close();
						
						return -1;
					}

					theRowNumber++;
				}
			}

			//如果业务控制修改库存，则修改状态为已审核
			if(flag)
			{
				// Runs only after all detail rows succeeded, still inside the same transaction.
				theCommand.CommandText="update  仓储库存_业务主表 set 状态='CL'  where  业务编号='7101' and  单据编号=@p0";
				SetParameters(theCommand,AddNumber[1]);
				
				try
				{
					theCommand .ExecuteNonQuery(); 								
				}
				catch(Exception Exc)
				{
					theTrans.Rollback();
					sqlConnection1.Close();
					
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+Exc.Message.ToString());
					return -1;
				}
			}

			// Commits only after every step succeeded.
			theTrans.Commit();
			sqlConnection1.Close(); 
			return 0;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{

			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches the Init handler first, so base.OnInit runs it before
			// Page_Load and the grid columns are rebuilt on every request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completeincome_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.completeincome_main_downAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// PageSize 10000 keeps all rows on one page, which the index-based form read-back depends
		/// on.
		/// </summary>
		private void completeincome_main_downAdd_Init(object sender, System.EventArgs e)
		{
			//不允许选择
			DataGridPro1.bAllowSelection=false;
			//对齐方式
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			//一页显示行数
			DataGridPro1.PageSize=10000;
			//每列的宽度
			DataGridPro1.szColumnsWidth="32,78,32,90,90,40,60,60,60,56,68,58,60,60";

			
			//初始化 strShowFileds
			strShowFileds=new string[13];
			strShowFileds[0]="序号";
			strShowFileds[1]="生产订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="变更后物料编号";
			strShowFileds[5]="单位";
			strShowFileds[6]="仓库编号";
			strShowFileds[7]="批号";
			strShowFileds[8]="制造数量";
			strShowFileds[9]="未交数量";
			strShowFileds[10]="入库数量";
			strShowFileds[11]="辅助单位";
			strShowFileds[12]="辅助量";

			//初始化DataGrid的BoundColumn
			BoundColumn myBoundColumn;
			// Builds one bound column for each of the 13 names.
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();    
				myBoundColumn.HeaderText= strShowFileds[i];				
				
				//添加 myBoundColumn 列, 有表头名称strShowFileds[i], 表列名称strShowFileds[i]
				switch(i)
				{
					case 0:
					case 3:
					case 5:
					case 8:
					case 9:
					case 11:
						// Only these columns get a DataField; the rest get their content as inputs
						// from DataGridPro_Text.
						myBoundColumn.DataField=strShowFileds[i];
						break;
				}
					
				//给必填写上色
				if((i==0)||(i==1)||(i==2)||(i==6)||(i==10))
				{                     
					// Columns 0, 1, 2, 6 and 10 get the must-fill header style.
					myBoundColumn.HeaderStyle.CssClass = "MustFillItem";
				}                                  
				
				//添加到表格中
				this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}

		/// <summary>
		/// Re-registers both hidden fields with their posted values so client script can read and
		/// set them; Page_Load's script then clears them.
		/// </summary>
		private void completeincome_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			//注册隐含控件内容
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
