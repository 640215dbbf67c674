/*
 * Shows and edits the detail rows of one stock-in document with business code 7101, as a grid of
 * raw text inputs. On the first request the rows are loaded by strNumber into a DataTable kept in
 * ViewState. On each postback the posted inputs are copied back into that table, changed key cells
 * are checked against the database, and every cell is drawn again. Each cell is named
 * "Name{row}Row{column}", and the hidden fields HiddenCommon and HiddenCommonLocation carry such a
 * name back; its last four characters pick the action. A picker opened on one postback returns its
 * choice through Session["thingNumber"] on a later one, matched to its cell by
 * ViewState["KindCommon"], while Session["Event"] drives delete, add and the transactional save.
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    /// <summary>
	///		completeincome_main_down 的摘要说明。
	/// </summary>
	public class completeincome_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Its 13 columns are built in the Init handler, and DataGridPro_Text turns cell j of item
		/// i into an input named Name{i}Row{j}.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used only by EditSave, which opens it and closes it on every exit path of a save.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1						=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Init fills it with the 13 header names; DataGridPro_Init overwrites the same slots with
		/// select expressions, so array index, grid column index and DataTable ordinal all line up.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Only DataGridPro_Init stores it into ViewState["theDTable"]; most other methods reload
		/// it from there before use.
		/// </summary>
		protected System.Data.DataTable theDTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				// Without a uid in session the request is ended after the redirect, so nothing
				// below runs.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();	
				return;
			}
			//绑定EDITGRID信息。
			if (!Page.IsPostBack)		//第一次访问本页面
			{
				//如果有从其他页菜单进入的此页，则此页能实现查询、浏览
				if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{
					// Only this first-request path loads rows and stores them in ViewState; every
					// later postback reads them from there.
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				// Renumbers the rows, binds them and draws the input boxes.
				DataGridPro_Text();				//DataGridPro所需要的文本在此。
				// Cleared so a picker result left from another page is not applied on the first
				// postback.
				Session["thingNumber"]=null;		//清空当前单元的单据号，防止再次打开直接保存。(从选单得到单据号Session)
			}
			else									//二次以后访问
			{
				// Posted inputs are skipped only when a picker result and its pending cell are
				// both present; in that case DataGridPro_InsertNumber below writes the value and
				// draws the grid itself.
				if (Session["thingNumber"]==null || ViewState["KindCommon"]==null)		//如果没有从所选方式得到单据号（从选单得到单据号保存）
				{
					DataGridPro_TOtable();				//得到表中数据。
					DataGridPro_Text();					//EditGridPro需要的文本。
				}
			}	
		
			//数据库操作处理部分:
			DBZenberia dbh=null;
			//选择生产订单
			if (ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)							//从选单得到单据号，在此保存。
			{
					// The suffix names the column, e.g. "Name3Row4" gives "Row4", and the rest of
					// the name identifies the row.
					switch (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))		//调用列表单元
					{
						case "Row1":		//生产订单号,行号
							// The order picker returns one "order.line" string, which
							// DataGridPro_InsertNumber splits.
							DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());	//保存选单回来单据号
							Session["thingNumber"]=null;
							ViewState["KindCommon"]=null;											//清空控制变量。
							break;
						case "Row4":		//变更后物料编号
							DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());	//保存选单回来单据号
							Session["thingNumber"]=null;
							ViewState["KindCommon"]=null;											//清空控制变量。
							break;
						case "Row6":		//仓库编号
							// The warehouse picker leaves a string array in Session, and only its
							// first element is used.
							DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0]);	/*保存选单回来单据号*/
							Session["thingNumber"]=null;
							ViewState["KindCommon"]=null;											//清空控制变量。
							break;
					}
			}
			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)  //DataGridPro中打开选单
			{
					// The same suffix rule picks the dialog to open, and KindCommon remembers the
					// cell so the returned choice can be applied on a later postback.
					switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
						case "Row1":		//打开生产订单选择框，选择订单、行号
							JSUtil.OpenDialog(this,"../Production/produce_choose.aspx",600,400,"completeincome_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];													//保存控制变量.
							break;
						case "Row4":		//打开物料选择框
							// The substitute picker is limited to items in the same 代用组号 group as
							// this row's 物料编号; if the item has no design record, no dialog opens
							// and KindCommon stays unset.
							theDTable=(DataTable)(ViewState["theDTable"]);		
							dbh=new DBZenberia();
							for (int i=0;i<theDTable.Rows.Count;i++)
							{
								// Scans the rows for the one whose substitute cell sent the
								// request.
								if ("Name"+i.ToString()+"Row4"==Request["HiddenCommon"])
								{
									// Reset first so a filter built for an earlier row is not
									// reused.
									Session["strWhere"]="";
									dbh.ExecuteSelectCommand("select 代用组号 from   物料档案_设计档案  where  物料编号='"+theDTable.Rows[i]["物料编号"].ToString()+"'","物料档案_设计档案");
									if (dbh.theDataSet.Tables["物料档案_设计档案"].Rows.Count>0)
									{
										// The filter keeps items whose 库存 flag is 'S', whose 使用状态
										// is not 4, and whose group matches the group found above.
										Session["strWhere"] ="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料档案_控制档案.物料编号"+
											"  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号"+
											"   and  (使用状态 <> 4)  and  物料档案_设计档案.代用组号='"+dbh.theDataSet.Tables["物料档案_设计档案"].Rows[0]["代用组号"].ToString()+"' ) ";
										JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"completeincome_main_downEdit");
										ViewState["KindCommon"]=Request["HiddenCommon"];//保存控制变量.
									}
								}
							}
							break;
						case "Row6":		//打开仓储库存_仓库编号选择框
							JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"completeincome_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];									//保存控制变量.
							break;
					}
			}
			//单击时选择新增，修改，删除时，通过上面文件返回的单据号刷新当前页和修改TOP页面Session(EventArg)以能从TOP页修改后所需变量同时刷新明细页的数据。
			if (Session["Event"] != null)
			{
				// Session["Event"] is set outside this page; each case clears it so the action
				// runs once.
				switch(Session["Event"].ToString())
				{
					case "DelRow"://删除*********************************************************************
						// The location must be a row-number cell such as "Name2Row0".
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();									//EditGridPro需要的文本。
						Session["Event"]=null;
						break;
					case "AddRow"://添加**********************************************************************
						// Appends an empty row, and ShowDataGrid gives it the next sequence number
						// before binding.
						theDTable.Rows.Add(theDTable.NewRow());				//增加一行。
						ShowDataGrid(theDTable);
						DataGridPro_Text();									//EditGridPro需要的文本。
						Session["Event"]=null;
						break;
					case "EditSave":  //编辑保存********************************************************************
						// Cleared before saving so that a failed save can set it to EditSaveMiss
						// instead.
						Session["Event"]=null;
						//写入数据库
						if (EditSave()==-1)
						{
							// On a failed save the top frame's form is submitted with EditSaveMiss
							// in Session.
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completeincome_top");
						}
						else
						{
							//刷新列表，刷新时通过Session传信息给他制作SQL语句。
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].completeincome_left.submit();\n "+
								"parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx?strNumber="+
								Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx?strNumber="+
								Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						};
						break;
				}
			}//结束检测Session["Event"] != null
			//清空变量，防止误判.
			JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";"); 
		}
		//删除*********************************************************************
		private void DataGridPro_DelRow(string strLocation) 
		{
			// Deletes the row whose sequence cell matches strLocation, then renumbers and binds
			// the table.
			theDTable=(DataTable)(ViewState["theDTable"]);								//得到ViewState中的数据表。（如果前个函数没有得到，此行没用。）
			// A table with zero or one row is left unchanged, so at least one row always remains.
			if (theDTable.Rows.Count<2) {return;}
			for (int iCount=0;iCount< theDTable.Rows.Count ;iCount++)
			{
				// The first match is removed, and ShowDataGrid renumbers the rows after it.
				if ("Name" + iCount.ToString() +"Row0" == strLocation)				//操作单元
				{
					theDTable.Rows.RemoveAt(iCount);									//删除当前行。
					ShowDataGrid(theDTable);										//刷新表单
					return;
				}
			}		
		}
		//接收选单传来的值，并填入表格
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			// Writes a picker result into the matching row's column, checks it through
			// DataGridPro_NumberToValue where needed, and draws the grid again.
			theDTable=(DataTable)(ViewState["theDTable"]);								//得到ViewState中的数据表。（如果前个函数0没有得到，此行没用。）
			for (int iCount=0;iCount< theDTable.Rows.Count;iCount++)
			{
				if ("Name" + iCount.ToString() +"Row1" == strLocation)
				{
					// Splits at the first dot: "A1.3" gives order "A1" (Substring(0,2)) and line
					// Substring(3, 4-1-2=1) = "3".
					theDTable.Rows[iCount]["生产订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						// A line part that is not a number is ignored, and 行号 keeps its earlier
						// value.
						theDTable.Rows[iCount]["行号"]=int.Parse(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-1-strNumber.IndexOf(".")));
					}
					catch{}
					//处理相关数据
					DataGridPro_NumberToValue(strLocation);
				}
				// Unlike Row1 and Row6, a picked substitute item is written without a call to
				// DataGridPro_NumberToValue here.
				if ("Name" + iCount.ToString() +"Row4" == strLocation)
				{
					theDTable.Rows[iCount]["变更后物料编号"]=strNumber;
				}
				if ("Name" + iCount.ToString() +"Row6" == strLocation)
				{
					theDTable.Rows[iCount]["仓库编号"]=strNumber;
					//处理相关数据
					DataGridPro_NumberToValue(strLocation);
				}
			}
			// Draws the inputs again so the new values appear.
			DataGridPro_Text();											//输入的编辑框的属性。
		}
		//判断
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Checks the cell named by strLocation and fills the columns derived from it; on a
			// failed check it blanks the key cell, shows an alert and returns.
			DBZenberia dbh=new DBZenberia();
			theDTable=(DataTable)(ViewState["theDTable"]);					//得到ViewState中的数据表。（如果前个函数没有得到，此行没用。）
			for (int iCount=0;iCount< theDTable.Rows.Count;iCount++)
			{
				// Runs for the order-number or line cell, and only once both are filled.
				if ("Name" + iCount.ToString() +"Row1" == strLocation || "Name" + iCount.ToString() +"Row2" == strLocation)
				{
					if (theDTable.Rows[iCount]["生产订单号"].ToString()!="" && theDTable.Rows[iCount]["行号"].ToString()!="")
					{
						// Reads the order line's department, item, unit, planned warehouse and
						// quantity; 未交数量 = 生产数量 − 到货数量 + 退货数量1, with nulls taken as 0, e.g. 100 −
						// 30 + 5 = 75.
						string strSql =string.Format("Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0) as  未交数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ",SqlText(theDTable.Rows[iCount]["生产订单号"].ToString()),theDTable.Rows[iCount]["行号"].ToString());
						if (dbh.ExecuteSelectCommand(strSql,"生产控制_已审订单")>0)//超过0记录
						{
							//检测生产订单号中批号
							strSql =string.Format("select top 1 生产控制_限额领料.子项编号 from  生产控制_限额领料,物料档案_控制档案  where 生产控制_限额领料.子项编号=物料档案_控制档案.物料编号  and    物料档案_控制档案.批次管理='1' and   生产控制_限额领料.生产订单号='{0}' and 生产控制_限额领料.生产订单行号={1} and  ( ltrim ( rtrim ( 生产控制_限额领料.批次编号 ) )=''  or  生产控制_限额领料.批次编号='**********') ",SqlText(theDTable.Rows[iCount]["生产订单号"].ToString()),theDTable.Rows[iCount]["行号"].ToString());
							// If any batch-managed child item of this order line has a blank or
							// starred 批次编号 in 限额领料, the line number is cleared and the first such
							// item is named.
							if (dbh.ExecuteSelectCommand(strSql,"生产控制_限额领料")>0)
							{
								theDTable.Rows[iCount]["行号"]=System.DBNull.Value;//检测无效。
								JSUtil.Alert(this,"此单号的子项物料  "+dbh.theDataSet.Tables["生产控制_限额领料"].Rows[0][0].ToString()+" 批号未设定！");
								return;
							}


							// Copies the order line's item, unit, warehouse, quantities and
							// auxiliary unit into the row.
							DataTable dt=dbh.theDataSet.Tables["生产控制_已审订单"];
							theDTable.Rows[iCount]["物料编号"]	= dt.Rows[0]["物料编号"];			//订单中物料编号、单位、仓库编号、生产数量//同步表格变化。
							theDTable.Rows[iCount]["单位"]		= dt.Rows[0]["库存单位"];
							theDTable.Rows[iCount]["仓库编号"]	= dt.Rows[0]["预入仓库"];
							theDTable.Rows[iCount]["制造数量"]	= dt.Rows[0]["生产数量"];
							theDTable.Rows[iCount]["未交数量"]	= dt.Rows[0]["未交数量"];
							theDTable.Rows[iCount]["辅助单位"]	= dt.Rows[0]["辅助单位"];
							//生产部门照填到表头中
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].completeincome_main_topEdit.txtManufacturer.value='"+JsText(dbh.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString())+"'");//同步表头变化
							//检测批次管理和辅助量控制.
							strSql ="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+theDTable.Rows[iCount]["物料编号"].ToString()+"'";
							// The item's control flags decide how the batch and auxiliary-quantity
							// cells behave.
							dbh.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
							dt=dbh.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
							if (dt.Rows.Count>0)
							{
								//批次管理控制
								if (dt.Rows[0]["批次管理"].ToString().ToLower()=="true")
								{
									if (theDTable.Rows[iCount]["批号"].ToString()=="**********" || theDTable.Rows[iCount]["批号"]==System.DBNull.Value)
									{
										theDTable.Rows[iCount]["批号"]="";
									}
								}
								else
								{
									theDTable.Rows[iCount]["批号"]="**********";
								}
								//辅助量控制
								if (dt.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
								{
									if (theDTable.Rows[iCount]["辅助量"]==System.DBNull.Value)
									{
										theDTable.Rows[iCount]["辅助量"]=0;	
									}
								}
								else
								{
									theDTable.Rows[iCount]["辅助量"]=System.DBNull.Value;
									theDTable.Rows[iCount]["辅助单位"]="";
								}
							}
						}
						else//无记录
						{
							// No order line matched, so the line number is cleared and the user is
							// asked to enter it again.
							theDTable.Rows[iCount]["行号"]=System.DBNull.Value;//无效
							JSUtil.Alert(this,"第 "+Convert.ToString(iCount+1)+" 行此生产单号不存在，请重新输入！");
						}
					}
				}
				// The substitute must exist, have 使用状态 other than 4, and share a 代用组号 with the
				// row's current 物料编号; otherwise it is blanked.
				if ("Name" + iCount.ToString() +"Row4" == strLocation)//物料编号
				{
					if (theDTable.Rows[iCount]["变更后物料编号"].ToString()!="")
					{
						string strSql="SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号  and  使用状态<>4 and 物料档案_设计档案.物料编号='"+SqlText(theDTable.Rows[iCount]["变更后物料编号"].ToString())+"' and 物料档案_设计档案.代用组号  in  (select 代用组号 from  物料档案_设计档案 where 物料档案_设计档案.物料编号='"+SqlText(theDTable.Rows[iCount]["物料编号"].ToString())+"') ";
						if (dbh.ExecuteSelectCommand(strSql," 物料档案_控制档案")<1)//不在范围或无效
						{
							JSUtil.Alert(this,"第"+Convert.ToString(iCount+1)+"行的物料编号已作废或不存在或不是同一组，请重新输入！");
							theDTable.Rows[iCount]["变更后物料编号"]="";//用无效覆盖之。
							return;
						}
					}
				}
				if ("Name" + iCount.ToString() +"Row6" == strLocation)//仓储库存_仓库编号 的编号
				{
					if (theDTable.Rows[iCount]["仓库编号"].ToString()!="")
					{
						// Both sides are wrapped in commas, so ",E1,E2," is matched by "%,E2,%"
						// while E22 would not match; the user's employee number must be a whole
						// entry of 负责人.
						string strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[iCount]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
						if (dbh.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)//不在范围或无效
						{
							JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
							theDTable.Rows[iCount]["仓库编号"]="";//用无效覆盖之。
							return;
						}
					}
				}
			}
		}
		//1031 得到表格中数据 **********************
		private void DataGridPro_TOtable()
		{
			// No stored table means there is nothing to sync.
			if (ViewState["theDTable"]==null) {return;}//第一次访问。
			theDTable=(DataTable)(ViewState["theDTable"]);								//得到ViewState中的数据表。（如果前个函数没有得到，此行没用。）
			// Grid items were bound from this table, so item i is row i.
			for (int i=0;i< DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				if (Request.Form["Name"+i.ToString()+"Row2"] != "")
				{
					// Parsed as Int16; input that cannot be parsed keeps the old value and shows
					// an alert.
					try{theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row2"]);}
					catch{JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");}
				}
				else
				{
					theDTable.Rows[i]["行号"]=System.DBNull.Value;
				}
				theDTable.Rows[i]["变更后物料编号"]=Request.Form["Name"+i.ToString()+"Row4"];
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row6"];
				//批号
				if (theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"];
				}
				else
				{
					theDTable.Rows[i]["批号"]=(Request.Form["Name"+i.ToString()+"Row7"]=="**********")?"":Request.Form["Name"+i.ToString()+"Row7"];
				}
				if (Request.Form["Name"+i.ToString()+"Row10"] != "")
				{
					try
					{
						// Zero counts as empty, since a Single zero prints as "0".
						theDTable.Rows[i]["入库数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row10"]);
						if (theDTable.Rows[i]["入库数量"].ToString()=="0")
						{
							theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行入库数量类型出错，请重新输入！");
					}
					// Clears the quantity when 未交数量 is empty or when the entry exceeds it, e.g. 80
					// against 75.
					if (theDTable.Rows[i]["未交数量"].ToString()=="" || (theDTable.Rows[i]["入库数量"].ToString()!="" && (double)theDTable.Rows[i]["入库数量"] >(double)theDTable.Rows[i]["未交数量"]) )
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行入库数量不能大于未交数量！");
					}
				}
				else
				{
					theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
				}
				// An empty input resets the auxiliary quantity to 0 only on rows where it is
				// enabled; disabled rows stay null.
				if (Request.Form["Name"+i.ToString()+"Row12"] != "")
				{
					try{theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row12"]);}
					catch{JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");}
				}
				else if (theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"]=0;
				}

				// If the focused cell is this row's order, line, substitute or warehouse cell, it
				// is checked again after its value is synced.
				if (Request["HiddenCommonLocation"]!=null)
				{
					//为填写编辑框后计算变化
					if (Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() +"Row1" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() +"Row2" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() +"Row4" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() +"Row6")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		//用单号得出表格中数据
		private void DataGridPro_Init(string strID)
		{
			// Overwrites the header names with select expressions aliased to the same names, so
			// the DataTable columns match the bound DataFields.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="变更后物料编号=''";
			strShowFileds[5]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[6]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="生产控制_已审订单.生产数量 as  制造数量";
			// This document's own saved 数量 is added back, since 到货数量 already includes it: 20 + 100
			// − 30 + 0 = 90.
			strShowFileds[9]="coalesce(仓储库存_业务子表.数量,0)+ coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
			strShowFileds[10]="仓储库存_业务子表.数量  as  入库数量";
			strShowFileds[11]="物料档案_数量档案.辅助单位";
			strShowFileds[12]="仓储库存_业务子表.辅助量 as  辅助量";
			// Joins all 13 expressions with commas, in array order.
			string strSql="select  "+strShowFileds[0];
			for (int i =1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql+=","+strShowFileds[i];
			}
			// The production order is joined through the 采购订单号 and 采购订单行号 columns of the detail
			// table.
			strSql+="  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join  生产控制_已审订单 on (生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号 and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join  仓储库存_表变数量 on(仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') where  仓储库存_业务子表.业务编号='7101'  and 仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";
			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			theDTable=dbh.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			// Kept in ViewState so postbacks can rebuild the rows.
			ViewState["theDTable"]=theDTable;												//放到视图中。
		}
		//使表格中的第一列与行的序号相对应
		private void ShowDataGrid(DataTable DT)
		{
			// Rewrites column 0 as the 1-based position, e.g. after row 2 of 3 is deleted, the old
			// third row becomes 2.
			for (int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;//得到表格中第一个单元格中的序号重新排序
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		//写EditGridPro控件中的文本框.
		private void DataGridPro_Text()
		{
			// Binds first, so grid items match the current table rows.
			ShowDataGrid(theDTable);										//第个函数出来对表重新排序(这里包含给与新表的操作)
			string strFiled="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)//输入编辑框
				{
					// This name is the input's form name and the value the hidden fields carry
					// back, e.g. "Name2Row6" for row 2's warehouse.
					strFiled="Name" + i.ToString() +"Row" + j.ToString();
					// Only column 0 gets click and blur handlers and an id, which makes it the
					// row-select cell that DelRow expects.
					if ( j== 0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id", strFiled);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
					}
					switch (j)
					{
						case 0:		//序号
						case 3:		//物料编号
						case 5:		//单位
						case 8:		//制造数量
						case 9:		//未交数量
						case 11:	//辅助单位
						// Light blue marks the display-only columns filled from the order line.
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;//禁止改变。
							break;
					}
					// Editable inputs pass their own name to client handlers; columns 1, 4 and 6
					// also handle double-click, matching the picker cases in Page_Load.
					if (j==1)				//生产订单号
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strFiled,strFiled,strFiled);;
					}
					if (j== 2)				//行号
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strFiled,strFiled);;
					}
					if (j== 4)				//变更后物料编号
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strFiled,strFiled,strFiled);
					}
					if (j== 6)				//仓库编号
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strFiled,strFiled,strFiled);
					}
					if (j==7)			//批号
					{
						// A null or starred batch is drawn read-only with the starred value.
						if (theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strFiled,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\"  value=\"{1}\"  type=\"text\" >",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
					}
					if (j==10)				//入库数量
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strFiled,strFiled);
					}
					if (j==12)				//辅助量
					{
						// A null auxiliary quantity is drawn read-only; otherwise the cell is
						// editable and 0 is shown as blank.
						if (theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strFiled,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strFiled,(theDTable.Rows[i][j].ToString()=="0")?"":Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
					}
				}
			}
		}
		//1031 添加******************
		//检测表格是否有空值。
		private bool IFDataFull()
		{
			// Returns true to block the save; Cancel stays true only when no row has an order
			// number.
			bool Cancel=true;
			for (int i=0;i<theDTable.Rows.Count;i++)
			{
				if (theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					Cancel=false;
					if (theDTable.Rows[i]["行号"].ToString()=="")
					{
						// Turns the index into a 1-based row number for the message; the method
						// returns at once, so the loop is not affected.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的行号不能为空，请输入！");
						return true;
					}
					if (theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					// Rows holding the starred value skip the batch check.
					if (theDTable.Rows[i]["批号"].ToString()!="**********" && theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if (theDTable.Rows[i]["入库数量"].ToString()=="") 
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的入库数量不能为空，请输入！");
						return true;
					}
					// A 0 auxiliary quantity counts as missing, but only on rows where it is
					// enabled.
					if (theDTable.Rows[i]["辅助量"]!=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString()=="0") 
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if (Cancel)
			{
                JSUtil.Alert(this,"明细列表不能为空，请输入！");				//全部为空。
			}
			return Cancel;
		}

		//转义放入客户端脚本字符串中的值
		private static string JsText(string strValue)
		{
			// Backslashes are escaped first so that later escapes are not doubled, and angle
			// brackets become \x3c and \x3e in the emitted script text.
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		//转义SQL字符串中的单引号
		private static string SqlText(string strValue)
		{
			// A null value gives an empty string, and quotes are doubled, so a'b becomes a''b.
			return (strValue==null)?"":strValue.Replace("'","''");
		}

		//*************************************************************************************
		//添加1030  写入服务器
		private int EditSave()
		{
			// Returns -1 after any alert or rollback, and 0 after the commit.
			if (IFDataFull()) return -1;			//先检查数据合法性
			string strMemo="";
			System.Data.SqlClient.SqlCommand SCommand=new System.Data.SqlClient.SqlCommand();
			SCommand.Connection=sqlConnection1;
			// Index 1 holds the document number, 2 the date, 3 the reason code and 4 the business
			// unit, as used in the header update.
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			System.Data.SqlClient.SqlTransaction STrans=sqlConnection1.BeginTransaction();
			SCommand.Transaction=STrans;
			// Updates the header inside the same transaction as the detail rows.
			SCommand.CommandText=string.Format("update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',原因码='{2}'  where 业务编号='7101' and  单据编号='{3}'",SqlText(strMatter[2]),SqlText(strMatter[4]),SqlText(strMatter[3]),SqlText(strMatter[1]));
			try{SCommand.ExecuteNonQuery();}
			catch(Exception e)
			{
				STrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());
				return -1;
			}

			//本单原有的入库数量先从订单的到货数量中减去（明细先删后插）
			SCommand.CommandText="update 仓储库存_表变数量 set 到货数量=coalesce(到货数量,0)-(select sum(s.数量) from 仓储库存_业务子表 s where s.业务编号='7101' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='生产控制_已审订单' and exists (select * from 仓储库存_业务子表 s where s.业务编号='7101' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
			// Before the old rows are deleted, their quantities are taken off each order line's
			// arrived total: 30 that includes an old 20 becomes 10, and a new 25 then makes it 35.
			SCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strMatter[1]));
			try{SCommand.ExecuteNonQuery();SCommand.Parameters.Clear();}
			catch(Exception e)
			{
				STrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"对表操作失败！失败原因："+e.Message.ToString());
				return -1;
			}
			//删除原记录
			SCommand.CommandText="delete  from   仓储库存_业务子表 where  业务编号='7101' and  单据编号='"+SqlText(strMatter[1])+"'";
			try{SCommand.ExecuteNonQuery();}
			catch(Exception e)
			{
				STrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表出错，出错原因："+e.Message.ToString());
				return -1;
			}
			// H numbers the inserted rows 1, 2, … without gaps, since rows that are skipped do not
			// advance it.
			int H=1;
			//插入新记录
			for (int i=0;i< theDTable.Rows.Count;i++)
			{
				// Rows without an order number are skipped; a substitute item, if given, replaces
				// 物料编号, and the quantity fills both 数量 and 采购数量.
				if (theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					//1101增加了批号
					SCommand.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7101','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})",SqlText(strMatter[1]),H.ToString(),SqlText(theDTable.Rows[i]["生产订单号"].ToString()),(theDTable.Rows[i]["行号"].ToString()=="")?"null":theDTable.Rows[i]["行号"].ToString(),SqlText(theDTable.Rows[i]["变更后物料编号"].ToString()!=""?theDTable.Rows[i]["变更后物料编号"].ToString():theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["单位"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()),theDTable.Rows[i]["入库数量"].ToString(),theDTable.Rows[i]["入库数量"].ToString(),"71","1",strMemo,SqlText(strMatter[3]),SqlText(theDTable.Rows[i]["批号"].ToString()),(theDTable.Rows[i]["辅助量"].ToString()=="")?"null":theDTable.Rows[i]["辅助量"].ToString());
					try{SCommand.ExecuteNonQuery();}
					catch(Exception e)
					{
						JSUtil.Alert(this,"修改仓储库存_业务子表记录出错，出错原因为："+e.Message.ToString());
						STrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					//对表操作
					SCommand.CommandText=string.Format("select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号='{0}' and  单据行号={1}",SqlText(theDTable.Rows[i]["生产订单号"].ToString()),(theDTable.Rows[i]["行号"].ToString()=="")?"null":theDTable.Rows[i]["行号"].ToString());
					// Adds the quantity to an existing arrived-quantity row for this order line,
					// or inserts one if there is none.
					if ((int)SCommand.ExecuteScalar()>0)
					{
						//更改仓储库存_表变数量
						SCommand.CommandText=string.Format("update 仓储库存_表变数量  set   到货数量=coalesce(到货数量,0)+{0}  where  数据表名='生产控制_已审订单' and  单据编号='{1}' and  单据行号={2}",theDTable.Rows[i]["入库数量"].ToString(),SqlText(theDTable.Rows[i]["生产订单号"].ToString()),(theDTable.Rows[i]["行号"].ToString()=="")?"null":theDTable.Rows[i]["行号"].ToString());
					}
					else
					{
						//新添仓储库存_表变数量
						SCommand.CommandText=string.Format("insert   into 仓储库存_表变数量 ( 到货数量,数据表名,单据编号,单据行号) values({0},'生产控制_已审订单','{1}',{2})",theDTable.Rows[i]["入库数量"].ToString(),SqlText(theDTable.Rows[i]["生产订单号"].ToString()),(theDTable.Rows[i]["行号"].ToString()=="")?"null":theDTable.Rows[i]["行号"].ToString());
					}
					try
					{
						SCommand.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"对表操作失败！失败原因："+e.Message.ToString());
						STrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					//增加行号
					H+=1;
				}
			}//循环体结束
			// Commits only after every row has succeeded; any earlier failure rolls back
			// everything, the header update included.
			STrans.Commit();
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completeincome_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.completeincome_main_downEdit_PreRender);
		}
		#endregion

		private void completeincome_main_downEdit_Init(object sender, System.EventArgs e)
		{
			// Builds the grid columns on every request before Load, so posted items line up; a
			// PageSize of 10000 keeps all rows on one page, so item index equals row index.
			DataGridPro1.bAllowSelection = false ; 
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			//设置每列宽度和滚动。
			DataGridPro1.szColumnsWidth="32,78,32,90,90,40,60,60,60,56,68,58,60,60";
			//加载列名
			//数据表中显示字段以及列名.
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
			
			System.Web.UI.WebControls.BoundColumn bc;
			for (int i = 0 ; i <= strShowFileds.GetUpperBound(0) ; i ++)
			{
				bc = new System.Web.UI.WebControls.BoundColumn() ;
				bc.HeaderText = strShowFileds[i] ;
				switch(i)
				{
					// Columns 0, 3, 5, 8, 9 and 11 get no DataField.
					case 0:
					case 3:
					case 5:
					case 8:
					case 9:
					case 11:					//这列为数据表中没有的，不能绑定.
						break;
					default:
						bc.DataField = strShowFileds[i] ;
						break;
				}
				//必填列的表头样式
				if (i==0 || i==1|| i==2|| i==6|| i==10)
				{
					// Header style for the columns that must be filled in.
					bc.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc) ;
			}
		}
		private void completeincome_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// Registers both hidden fields again with the posted values; the script queued at the
			// end of Page_Load then blanks them in the browser.
			RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}
	}
}
