/*
 * Editable line grid for a new return slip. Rows are saved as 8102 lines against production
 * orders, and each saved quantity is subtracted from the issued quantity of the matching lot
 * record. The DataTable is kept in ViewState["theDTable"] between postbacks. Each postback copies
 * the posted inputs back into it (DataGridPro_TOtable) and checks the cell named by
 * HiddenCommonLocation. It then renders every editable cell as a hand-built INPUT named NameiRowj
 * (DataGridPro_Text). HiddenCommon opens picker dialogs whose answers come back in
 * Session["thingNumber"], and Session["Event"] drives adding rows, deleting rows and saving.
 */
namespace brametra.inventory.Production
{
	using System;
	/// <summary>
	/// createhaveuntread_main_downAdd: 领料/退料单 page the first commit opens but lacks, written after createhaveuntread_main_downEdit (保存 as a new slip).
	/// </summary>
	public class createhaveuntread_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened only inside AddSave; every return after the open closes it again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the grid rows. Handlers reassign it from ViewState["theDTable"]; since
		/// that is the object the StateBag holds, edits made through it are saved with the page's
		/// ViewState.
		/// </summary>
		protected System.Data.DataTable theDTable;
		
		/// <summary>
		/// Doubles single quotes for use inside a SQL string literal; null becomes an empty string.
		/// </summary>
		private static string SqlText(string strValue)
		{
			return strValue==null?"":strValue.Replace("'","''");
		}

		/// <summary>
		/// Escapes a value for a quoted JavaScript string. The backslash goes first so later
		/// escapes are not doubled; then quotes and line breaks; then &lt; and &gt; become \x3c and
		/// \x3e so a "&lt;/script&gt;" inside the value cannot end the script block.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{	
			//如果此frame刷新，跳向登录界面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/" + "PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if (! Page.IsPostBack)
			{
				// A new slip starts from the columns of the edit query with one empty line.
				DataGridPro_Init("");
				theDTable.Rows.Add(theDTable.NewRow());
				DataGridPro_Text();
				// Clears any leftover dialog answer so the first postback does not take it for a
				// reply.
				Session["thingNumber"]=null;
			}
			else
			{
				// When a dialog answer is pending (both values set), the posted form is not copied
				// into the table on this request. The answer is applied below through
				// DataGridPro_InsertNumber, which renders the grid again.
				if (Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			if (this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters of the cell name choose the column: "Name0Row1" ends in
				// Row1, while "Name0Row10" ends in ow10.
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
					    DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					    Session["thingNumber"]=null;
					    this.ViewState["KindCommon"]=null;
						break;
					case "Row3":
					    DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					    Session["thingNumber"]=null;
					    this.ViewState["KindCommon"]=null;
						break;
					case "ow10":
					    DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					    Session["thingNumber"]=null;
					    this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
					    // The warehouse dialog returns a string array, and its first element is
					    // taken as the warehouse.
					    DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
					    Session["thingNumber"]=null;
					    this.ViewState["KindCommon"]=null;
						break;
					case "Row6":
					    DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					    Session["thingNumber"]=null;
					    this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
						JSUtil.OpenDialog(this,"produce_choose.aspx",600,400,"createhaveuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row3":
						theDTable =(System.Data.DataTable)this.ViewState["theDTable"];
						for (int i=0;i<theDTable.Rows.Count;i++)
						{
							if("Name"+i.ToString()+"Row3"==Request["HiddenCommon"])
							{
								// The filter is built from the row whose cell was double-clicked;
								// "Name2Row3" uses row 2's order and line. An empty line number is
								// sent as 0.
								Session["strWhere"]="   生产控制_限额领料.生产订单号='"+SqlText(theDTable.Rows[i]["生产订单号"].ToString())+"' and  生产控制_限额领料.生产订单行号="+(theDTable.Rows[i]["行号"].ToString()==""?"0":theDTable.Rows[i]["行号"].ToString());
							}
						}
						JSUtil.OpenDialog(this,"thing_choose.aspx",380,400,"createhaveuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "ow10":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"createhaveuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createhaveuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row6":
						theDTable =(System.Data.DataTable)this.ViewState["theDTable"];
						for (int i=0;i<theDTable.Rows.Count;i++)
						{
							if("Name"+i.ToString()+"Row6"==Request["HiddenCommon"])
							{
								// The lot dialog is limited to the item and warehouse of the
								// clicked row.
								Session["strWhere"]="( 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"createhaveuntread_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;		

				}
			}
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation names a Row0 (序号) cell; its row is removed unless
						// it is the only row.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// theDTable already holds the posted values copied in above, so they are
						// kept when the grid is rendered with the new row.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddSave":
						Session["Event"]=null;
						// AddSave returns -1 on a failed check or a failed statement;
						// Session["Event"] is then set so the top frame can show the failure.
						if(AddSave()== -1)
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createhaveuntread_top");
						}
						else
						{
							// On success, the left frame is submitted again and both main frames
							// navigate to the show pages for the saved number in strMatter[1].
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createhaveuntread_left.submit();\n parent.frames[\"frame_main_top\"].location=\"createhaveuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createhaveuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;


				}
			}
			// Both hidden values are emptied on the client after every request; PreRender writes
			// them back with the posted values.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
	
		}
		/// <summary>
		/// Only a Row0 cell name matches, and the table always keeps at least one row. ShowDataGrid
		/// then renumbers 序号.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable =(System.Data.DataTable)this.ViewState["theDTable"];
			//如果只剩下一行，则不能删除
			if (theDTable.Rows.Count<2) {return;}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}
		/// <summary>
		/// Applies a dialog answer to the row whose cell name matches, checks it through
		/// DataGridPro_NumberToValue, and renders the grid again. Names are compared whole, so
		/// "Name1Row10" does not also match the Row1 test.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable =(System.Data.DataTable)this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{	
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// The order answer has the form order.line: "P001.3" gives 生产订单号 "P001" and 行号
					// 3. A non-numeric line part leaves 行号 unchanged.
					theDTable.Rows[i]["生产订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						theDTable.Rows[i]["行号"]=int.Parse(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-1-strNumber.IndexOf(".")));
					}
					catch
					{
					}
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
                if ("Name" + i.ToString() + "Row10" == strLocation)
                {
                    theDTable.Rows[i]["原因码"] = strNumber;
                }
                if ("Name" + i.ToString() + "Row6" == strLocation)
                {
                    // The asterisk literal returned by the lot dialog is stored as an empty 批号.
                    theDTable.Rows[i]["批号"] = strNumber == "**********" ? "" : strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
			}
			DataGridPro_Text();
		}
		/// <summary>
		/// Checks one edited cell (strLocation such as "Name0Row3") and fills the columns of that
		/// row that depend on it. The order and line must exist in 生产控制_已审订单. The item must not be
		/// voided and must be a stock item. The warehouse must list the user among its 负责人. After
		/// an item, warehouse or lot change, the lot is checked against stock and 应领量/已领量 are
		/// refreshed. Several failures return early and skip the later checks for that row.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia TheDB=new DBZenberia();
			theDTable=(System.Data.DataTable)this.ViewState["theDTable"];
			string strSql;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation||"Name"+i.ToString()+"Row2"==strLocation)
				{
					// The lookup runs only when both order and line are filled.
					if(theDTable.Rows[i]["生产订单号"].ToString()!="" && theDTable.Rows[i]["行号"].ToString()!="")
					{
						strSql=string.Format("Select   生产部门 from   生产控制_已审订单 where  生产订单号='{0}' and 行号={1} ",SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString());
						if(TheDB.ExecuteSelectCommand(strSql,"生产控制_已审订单")>0)
						{
							// A valid order clears 物料编号, so the item has to be entered again for
							// this order. The order's department is written into the top frame's
							// business unit box through JsText.
							theDTable.Rows[i]["物料编号"]="";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].createhaveuntread_main_topAdd.txtManufacturer.value='"+JsText(TheDB.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString())+"'");
						}
						else 
						{
							// An unknown order keeps its number but loses its line number.
							theDTable.Rows[i]["行号"]=System.DBNull.Value;
							JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行此生产单号不存在，请重新输入！");
						}
					}
					
				}
				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					if(theDTable.Rows[i]["物料编号"].ToString()!="")
					{
						strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
						if(TheDB.ExecuteSelectCommand(strSql," 物料档案_控制档案")>0)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
							for(int j=0;j<theDTable.Columns.Count;j++)
							{
								// Empties every column of the row, 序号 and the order fields
								// included.
								theDTable.Rows[i][j]=Convert.DBNull;
							}
							return;
						}
						strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
						if(TheDB.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
							for(int j=0;j<theDTable.Columns.Count;j++)
							{
								theDTable.Rows[i][j]=Convert.DBNull;
							}
							return;
						}
						System.Data.DataTable theDTable1=TheDB.theDataSet.Tables["物料档案_基本档案_物料编号"];
						// Unit, default warehouse and auxiliary unit come from the item record;
						// the default warehouse overwrites any warehouse typed before.
						theDTable.Rows[i]["单位"] = theDTable1.Rows[0]["库存单位"];
                        theDTable.Rows[i]["仓库编号"] = theDTable1.Rows[0]["缺省仓库"];
                        theDTable.Rows[i]["辅助单位"] = theDTable1.Rows[0]["辅助单位"]; 
						strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
						TheDB.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
						theDTable1=TheDB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
						// With no control row, 批号 and 辅助量 stay as they were.
						if(theDTable1.Rows.Count >0)
						{
							//如果批次管理
							if(theDTable1.Rows[0]["批次管理"].ToString().ToLower()=="true")
							{
								// For a batch-managed item, the asterisk literal or null becomes
								// empty, which IFDataFull rejects until a lot is chosen. An item
								// without batch control gets the literal, and DataGridPro_Text
								// then shows the lot read-only.
								if(theDTable.Rows[i]["批号"].ToString()=="**********" || theDTable.Rows[i]["批号"]==Convert.DBNull)
								{
									theDTable.Rows[i]["批号"]="";
								}
							}
							else
							{
								theDTable.Rows[i]["批号"]="**********";
							}
							//如果辅助量控制
							if(theDTable1.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
							{
								// A controlled auxiliary quantity starts at 0, which IFDataFull
								// treats as missing. Without control it is null, and the cell is
								// rendered read-only.
								if(theDTable.Rows[i]["辅助量"]==Convert.DBNull)
								{
									theDTable.Rows[i]["辅助量"]=0;
								}
							}
							else
							{
								theDTable.Rows[i]["辅助量"]=Convert.DBNull;
								theDTable.Rows[i]["辅助单位"]="";
							}
						}	

					}

				}
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					if(theDTable.Rows[i]["仓库编号"].ToString()!="")
					{
						// The user's employee number is matched inside the comma list 负责人 by
						// wrapping both in commas. For 负责人 "E1,E22" the test is ",E1,E22," like
						// "%,E2,%", so E2 does not match E22.
						strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
						if(TheDB.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
						{
							JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
							theDTable.Rows[i]["仓库编号"]="";
							return;
						}
			
					}
				}
				// Needs both a lot and a warehouse. The asterisk literal counts as a lot, so rows
				// without batch control are also checked against 仓储库存_物料数量 with that literal.
				if("Name"+i.ToString()+"Row6"==strLocation || "Name"+i.ToString()+"Row3"==strLocation || "Name"+i.ToString()+"Row5"==strLocation)
				{
					if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["仓库编号"].ToString()!="")
					{
						strSql=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
						TheDB.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
						if((int)TheDB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
						{
							theDTable.Rows[i]["批号"]="";
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
							return;
						}
						TheDB.theDataSet.Tables["仓储库存_物料数量"].Clear();
						strSql="select   coalesce(生产控制_限额领料.应领数量,0)  as  应领量,coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and 生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and 生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)  已领量";
						strSql+="   from  生产控制_已审订单,生产控制_限额领料  where  生产控制_已审订单.生产订单号='{0}' and  生产控制_已审订单.行号={1} and    生产控制_限额领料.子项编号='{2}' and   生产控制_限额领料.领料仓库='{3}'  and     isnull(nullif(生产控制_限额领料.批次编号,''),'**********')='{4}'  and     生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号   and    生产控制_限额领料.生产订单行号=生产控制_已审订单.行号   and   生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号 and  生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号";
						// {1} goes in unquoted as a number, and an empty line number becomes 0.
						strSql=string.Format(strSql,SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"0":theDTable.Rows[i]["行号"].ToString(),SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()));
						if(TheDB.ExecuteSelectCommand(strSql,"生产控制_限额领料_生产控制_已审订单")>0)
						{
							theDTable.Rows[i]["应领量"]=TheDB.theDataSet.Tables["生产控制_限额领料_生产控制_已审订单"].Rows[0]["应领量"];
							theDTable.Rows[i]["已领量"]=TheDB.theDataSet.Tables["生产控制_限额领料_生产控制_已审订单"].Rows[0]["已领量"];
						}
						else
						{
							// With no quota line for this order, item, warehouse and lot, both
							// quantities become 0.
							theDTable.Rows[i]["应领量"]=0;
							theDTable.Rows[i]["已领量"]=0;
						}
					}
				}
                // An empty reason code is not looked up; an unknown one is cleared with an alert.
                if ("Name" + i.ToString() + "Row10" == strLocation && theDTable.Rows[i]["原因码"].ToString() !="")
                {
                    strSql ="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(theDTable.Rows[i]["原因码"].ToString())+"'";
                    if(TheDB.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
                    {
                        JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
                        theDTable.Rows[i]["原因码"] ="";
                    }
                }
			}
		}
		/// <summary>
		/// Copies the posted NameiRowj inputs into the ViewState table, converting and checking the
		/// numbers, then checks the cell named by HiddenCommonLocation. Rows are matched by index,
		/// so the table needs at least as many rows as the grid has items. Without a stored table
		/// it returns at once, leaving theDTable as it was.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["theDTable"]==null)
			{
				return;
			}
			theDTable=(System.Data.DataTable)this.ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				if(Request.Form["Name"+i.ToString()+"Row2"]!="")
				{
					try
					{
						// Convert.ToInt16 takes -32768 to 32767. A value such as 70000 only raises
						// an alert and leaves the previous 行号.
						theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row2"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					theDTable.Rows[i]["行号"]=Convert.DBNull;
				}
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row3"];
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];
				// If the row had no lot or held the asterisk literal, the posted value is taken as
				// it is, literal included; otherwise a posted literal becomes empty.
				if(theDTable.Rows[i]["批号"]==Convert.DBNull || theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row6"];
				}
				else
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row6"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row6"];
					
				}
				if(Request.Form["Name"+i.ToString()+"Row9"]!="")
				{
					try
					{
						// Parsed as a float. A zero quantity is stored as null, so IFDataFull then
						// reports it as missing.
						theDTable.Rows[i]["退料数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
						if(theDTable.Rows[i]["退料数量"].ToString()=="0")
						{
							theDTable.Rows[i]["退料数量"]=Convert.DBNull;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行退料数量类型出错，请重新输入！");
						theDTable.Rows[i]["退料数量"]=Convert.DBNull;
					}
					// A quantity above 已领量, or a row with no 已领量, is cleared with an alert; with
					// 已领量 5, typing 6 empties the cell.
					if(theDTable.Rows[i]["退料数量"].ToString()!="" && (theDTable.Rows[i]["已领量"].ToString()=="" || (double)theDTable.Rows[i]["退料数量"]>(double)theDTable.Rows[i]["已领量"]))
					{
						theDTable.Rows[i]["退料数量"]=Convert.DBNull;
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行退料数量不能大于已领量数量，请重新输入！");
					}
				}
				else
				{
					theDTable.Rows[i]["退料数量"]=Convert.DBNull;
				}
				if(Request.Form["Name"+i.ToString()+"Row11"]!="")
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row11"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					
					}
				}
				else if(theDTable.Rows[i]["辅助量"]!=Convert.DBNull)
				{
					theDTable.Rows[i]["辅助量"]=0;
				}

				theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row12"];
			
				if(Request["HiddenCommonLocation"]!=null)
				{
					// Only the cell that raised the postback is passed on for checking.
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"|| Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row9"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row12")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}	
			}
		}
	
		
		#region  **  1、初始化DataGridPro --DataGridPro_Init
		/// <summary>
		/// Loads the saved lines of a return slip (业务编号 8102) with the same joins as the issue
		/// view. Because DataGridPro_Init is called with an empty number, the result supplies the
		/// table's columns.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3] = "仓储库存_业务子表.物料编号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7] = "coalesce(生产控制_限额领料.应领数量,0) as  应领量";
            // 已领量 adds the line's own 采购数量 back onto the summed 已领数量, because saving a return
            // subtracts that quantity from 已领数量.
            strShowFileds[8] = "仓储库存_业务子表.采购数量+coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and 生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and 生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)   as   已领量";
			strShowFileds[9] = "仓储库存_业务子表.采购数量  as  退料数量";
			strShowFileds[10]="物料档案_数量档案.辅助单位";
			strShowFileds[11]="仓储库存_业务子表.辅助量 as  辅助量";
            strShowFileds[12] = "仓储库存_业务子表.原因码";
			string strSql="select  "+strShowFileds[0];
			int i;
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strShowFileds[i];
			}
			strSql=strSql+"  from  仓储库存_业务子表,物料档案_数量档案,生产控制_限额领料,生产控制_已审订单";
			strSql=strSql+"   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and  仓储库存_业务子表.业务编号='8102'  and  仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号  and (生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号)   and (生产控制_限额领料.生产订单行号=生产控制_已审订单.行号)  and  (生产控制_限额领料.子项编号=仓储库存_业务子表.物料编号) and (isnull(nullif(生产控制_限额领料.批次编号,''),'**********')=仓储库存_业务子表.批次编号) and  (生产控制_限额领料.领料仓库=仓储库存_业务子表.调入仓库) and   (生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号)and (生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号) and 仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";

			DBZenberia TheDB=new DBZenberia();
			TheDB.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			theDTable=TheDB.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			//保存在State中
			this.ViewState["theDTable"]=theDTable;
			return;
		}
		#endregion	

		#region  **  3、显示DataGridPro --ShowDataGrid
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// Positional numbering, so that deleted or added rows still show 1 to n.
				DT.Rows[i-1][0]=i;//第一列为序号
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion
		#region  ** 4、DataGridPro单元行处理 --DataGridPro_Text
		/// <summary>
		/// Binds theDTable, then replaces the text of each editable cell with an INPUT named
		/// NameiRowj (row i, column j); DataGridPro_TOtable reads these names back from
		/// Request.Form. Values go through Server.HtmlEncode. Columns 0, 4, 7, 8 and 10 are shaded
		/// display columns. Columns 1, 3, 5 and 12, and column 6 when the lot is editable, open
		/// pickers on double-click. Columns 2 and 9 only report changes.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
            
			string strName="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strName="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						// The 序号 cell gets the id NameiRow0, the name DataGridPro_DelRow compares
						// against.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strName);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					//不能修改的列
					switch(j)
					{
						case 0:
						case 4:
						case 7:
						case 8:
						case 10:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightBlue;
							break;
					}
					if(j==1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\" onchange=\"return DataGridPro_onchange('"+strName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strName+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strName+"')\" type=\"text\">";
					}
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+strName+"')\"    OnFocus=\"return  DataGridPro_OnFocus('"+strName+"')\" type=\"text\">";
					}
					if(j==3)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strName+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strName+"')\">";
					}
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strName+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strName+"')\">";
					}
					if(j==6)
					{
						// A null lot or the asterisk literal shows the literal read-only, so the
						// item is treated as having no batch control.
						if(theDTable.Rows[i]["批号"]==Convert.DBNull || theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+"**********"+"\"   type=\"text\">";
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+strName+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strName+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strName+"')\">";
						}
					}
					if(j==9)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" onchange=\"return DataGridPro_onchange('"+strName+"')\">";
					}
					if(j==11)
					{
						if(theDTable.Rows[i]["辅助量"]==Convert.DBNull)
						{
							// A null auxiliary quantity marks an item without auxiliary control,
							// and the cell is read-only.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\">";
						}
						else
						{
							// A zero auxiliary quantity is shown empty.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString())+"\"  type=\"text\">";
						}	
					}
					if(j==12)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strName+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+strName+"')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('"+strName+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strName+"')\">";
					}
				}
			}
		}
		#endregion
		
		/// <summary>
		/// 如果datagrid为空，返回true;
		/// </summary>
		/// <returns></returns>
		private bool IFDataFull()
		{
			// Returns true, with an alert, when no row has an order number, or at the first row
			// with an order that lacks a required value. Rows with an empty 生产订单号 are skipped. j
			// is raised only to show a 1-based row number just before returning.
			bool i=true;
			for(int j=0;j<theDTable.Rows.Count;j++)
			{
				if(theDTable.Rows[j]["生产订单号"].ToString()!="")
				{
					i=false;
					if(theDTable.Rows[j]["行号"].ToString()=="")
					{
						j++;
						JSUtil.Alert(this,"第"+j.ToString()+"行的行号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[j]["物料编号"].ToString()=="")
					{
						j++;
						JSUtil.Alert(this,"第"+j.ToString()+"行的物料编号不能为空，请输入！");
						return true;
					}
                    if (theDTable.Rows[j]["仓库编号"].ToString() == "")
                    {
                        j++;
                        JSUtil.Alert(this, "第" + j.ToString() + "行的仓库编号不能为空，请输入！");
                        return true;
                    }
                    // The asterisk literal passes; only an empty lot on a batch-managed row fails.
                    if (theDTable.Rows[j]["批号"].ToString() != "**********" && theDTable.Rows[j]["批号"].ToString() == "")
                    {
                        j++;
                        JSUtil.Alert(this, "第" + j.ToString() + "行的批号不能为空，请输入！");
                        return true;
                    }
					if(theDTable.Rows[j]["退料数量"].ToString()=="")
					{
						j++;
						JSUtil.Alert(this,"第"+j.ToString()+"行的退料数量不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[j]["辅助量"]!=Convert.DBNull && theDTable.Rows[j]["辅助量"].ToString()=="0")
					{
						j++;
						JSUtil.Alert(this,"第"+j.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
				
			}
			if(i)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return i;

		}
		#region **  1、保存数据至数据库 --AddSave
		/// <summary>
		/// Saves a new return slip (8102, with order 'R'): takes the next number of the prefix,
		/// inserts the header and each line, and subtracts each line's quantity from the lot's
		/// issued quantity, as the edit save does for its new lines.
		/// </summary>
		private int AddSave()
		{
			if(IFDataFull())
			{
				return -1;
			}
			System.Data.SqlClient.SqlCommand TheCommand=new System.Data.SqlClient.SqlCommand();
			TheCommand.Connection=sqlConnection1;
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			System.Data.SqlClient.SqlTransaction myTrans=sqlConnection1.BeginTransaction();
			TheCommand.Transaction=myTrans;
			// strMatter holds prefix [0], number [1], date [2] and business unit [3]. With a
			// prefix, the 8102 series counter is raised inside the same transaction, so a later
			// failure rolls the increment back too.
			if(strMatter[0]!="")
			{
				TheCommand.CommandText="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8102' and  级数='2' and 前缀=@p0";
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strMatter[0]));
				try
				{
					TheCommand.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					myTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+ex.Message.ToString());
					return -1;
				}
				TheCommand.Parameters.Clear();
			}
			TheCommand.CommandText="insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('8102',@p0,@p1,@p2,'OP','R',@p3,@p4,@p3,@p4)";
			TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strMatter[1]));
			TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p1",strMatter[2]));
			TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p2",strMatter[3]));
			// Creation and change time and user are equal on insert, because @p3 and @p4 are
			// reused.
			TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p3",DateTime.Now.ToString()));
			TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p4",Session["uid"].ToString()));
			try
			{
				TheCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+ex.Message.ToString());
				return -1;
			}
			// Saved line numbers run 1, 2, 3 over the rows that have an item, so a blank row that
			// is skipped leaves no gap.
			int Number=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()=="")
				{
					continue;
				}
				TheCommand.Parameters.Clear();
				// 数量 and 采购数量 both receive @p7.
				TheCommand.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验,原因码,批次编号,辅助量) values ('8102',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p7,'81','R','N',1,'',@p8,@p9,@p10)";
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strMatter[1]));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p1",Number));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p2",theDTable.Rows[i]["生产订单号"].ToString()));
				// The raw cell object is passed, so a null 行号 or 辅助量 is sent as DBNull.
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p3",theDTable.Rows[i]["行号"]));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p4",theDTable.Rows[i]["物料编号"].ToString()));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p5",theDTable.Rows[i]["单位"].ToString()));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p6",theDTable.Rows[i]["仓库编号"].ToString()));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p7",Convert.ToDecimal(theDTable.Rows[i]["退料数量"])));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p8",theDTable.Rows[i]["原因码"].ToString()));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p9",theDTable.Rows[i]["批号"].ToString()));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p10",theDTable.Rows[i]["辅助量"]));
				try
				{
					TheCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+ex.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
				TheCommand.Parameters.Clear();
				// Subtracts the just inserted line's 采购数量 from 已领数量 of the lot record that matches
				// item, lot, warehouse and the order's sales and production lines. It finds the
				// line again by slip number and @p1, so it has to follow that line's insert inside
				// the transaction.
				TheCommand.CommandText="update 生产控制_批次编号  set  已领数量=coalesce(已领数量,0)- 仓储库存_业务子表.采购数量  from  生产控制_批次编号,仓储库存_业务子表,生产控制_已审订单   where   生产控制_批次编号.物料编号=仓储库存_业务子表.物料编号  and  生产控制_批次编号.批次编号=仓储库存_业务子表.批次编号 and 生产控制_批次编号.预入仓库=仓储库存_业务子表.调入仓库  and  生产控制_批次编号.销售订单号=生产控制_已审订单.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_已审订单.销售订单行号 and 生产控制_批次编号.生产订单号=生产控制_已审订单.生产订单号  and 生产控制_批次编号.生产订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号  and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.业务编号='8102' and 仓储库存_业务子表.单据编号=@p0 and 仓储库存_业务子表.行号=@p1";
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strMatter[1]));
				TheCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p1",Number));
				try
				{
					TheCommand.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this,"修改生产控制_批次编号表出错，出错原因为："+ex.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
				Number=Number+1;
			}
			// Commit is reached only after every line and its lot update have succeeded.
			myTrans.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#endregion
		
		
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
			this.Init += new System.EventHandler(this.createhaveuntread_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.createhaveuntread_main_downAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Runs during base.OnInit, because InitializeComponent attaches it before that call, so
		/// the columns exist before Page_Load.
		/// </summary>
		private void createhaveuntread_main_downAdd_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,100,32,68,40,60,60,60,56,68,40,60,60";
			//增加其它的列
			strShowFileds=new string[13];
			strShowFileds[0] = "序号";
			strShowFileds[1] = "生产订单号";
			strShowFileds[2] = "行号";
			strShowFileds[3] = "物料编号";
			strShowFileds[4] = "单位";
			strShowFileds[5] = "仓库编号";
			strShowFileds[6] = "批号";
			strShowFileds[7] = "应领量";
			strShowFileds[8] = "已领量";
			strShowFileds[9] = "退料数量";
			strShowFileds[10] = "辅助单位";
			strShowFileds[11] = "辅助量";
			strShowFileds[12] = "原因码";

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn TheBCol=new System.Web.UI.WebControls.BoundColumn();
				TheBCol.HeaderText=strShowFileds[i];
				// Only display columns get a DataField; the other cells are filled with INPUT
				// markup by DataGridPro_Text.
				if(i==8 ||i==7 || i==4||i==0||i==10)
				{
					TheBCol.DataField=strShowFileds[i];
				}
				//必录入项的列头样式名为"MustFillItem"
				if(i==0||i==1||i==2||i==3||i==5||i==9)
				{
					TheBCol.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(TheBCol);
			}
		}

		/// <summary>
		/// Writes both hidden fields with the posted values; the scripts registered in Page_Load
		/// then empty them on the client.
		/// </summary>
		private void createhaveuntread_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

	}
}
