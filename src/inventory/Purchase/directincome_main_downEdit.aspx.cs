/*
 * Edits the detail lines of one receipt in a grid whose cells are hand-built text inputs, checks
 * them against the material, warehouse and reason-code tables, and writes them back to the
 * database. The lines are held in a DataTable kept in ViewState between postbacks.
 * DataGridPro_Init loads it, DataGridPro_TOtable copies the posted inputs back into it,
 * DataGridPro_NumberToValue checks and fills a changed cell, and DataGridPro_Text re-renders
 * inputs named Name{row}Row{column}. Choice dialogs are coordinated through the HiddenCommon
 * field, ViewState["KindCommon"] and Session["thingNumber"], and the action to run arrives in
 * Session["Event"]. EditSave checks the lines with IFDataFull, then updates the header and
 * replaces every line of the receipt in one transaction.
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
	using System.Configuration;

	/// <summary>
	/// Code-behind for the lower frame of the receipt edit screen; the other frames are driven
	/// through scripts and Session values set here.
	/// </summary>
	public class directincome_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// The grid control; its inner theDataGrid gets eleven columns added in the Init handler,
		/// and its cells are overwritten with input markup by DataGridPro_Text.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		# region "声明变量"
		/// <summary>
		/// Holds eleven entries: header captions set in the Init handler, which DataGridPro_Init
		/// then replaces with the SQL select expressions whose aliases name DTable's columns.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the lines; the same object is stored in ViewState["DTable"], so edits
		/// made in place are saved when the page serializes its ViewState.
		/// </summary>
		protected DataTable DTable;
		/// <summary>
		/// Used only by EditSave, which opens it, runs one transaction and closes it on every
		/// return path after opening.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		# endregion
	
		/// <summary>
		/// Doubles each single quote so a value can be placed inside a quoted SQL literal, e.g. a'b
		/// becomes a''b; null comes back as null.
		/// </summary>
		private static string SqlText(string value)
		{
			if (value == null) return null;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Runs on every request: checks the login, rebuilds or refreshes the grid, finishes or
		/// starts a choice dialog, then runs the pending Session event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 用户合法性检查
			// A missing or empty uid means no logged-in user; the redirect and Response.End stop
			// the rest of the page.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/"+"PleaseLogin.aspx");
				Response.End();
				return;
			}
			#endregion
			UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 469);
			#region 初始显示明细数据
			// On first load the table is read from the database; on postbacks it comes from
			// ViewState plus the posted inputs.
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					// The grid is loaded with the lines of the given receipt. Without a receipt
					// number an empty grid is loaded, so DataGridPro_Text always has a DTable.
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					// Loads the grid with an empty receipt number.
					DataGridPro_Init("");
				}
				
				// Renders the input cells; without this the grid would show plain bound text only.
				DataGridPro_Text();
				// Clears any choice left over from another page, so the dialog-return branch below
				// cannot fire on first load.
				Session["thingNumber"]=null;//清空（重要）
			}
			else if (Session["thingNumber"]==null || this.ViewState["KindCommon"]==null) //变更后显示数据
			{
				// Copies the user's typing into DTable before anything else uses it; this is
				// skipped when a dialog has just returned, because DataGridPro_InsertNumber then
				// reads the table from ViewState itself.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}
			#endregion
			#region 从选择页面取得编号并填入相应控件

            // Both values set means a choice dialog opened on an earlier request has returned a
            // value; KindCommon holds the cell name that opened it.
            if (this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
            {
                // The last four characters pick the column: Name3Row1 gives "Row1", Name3Row5
                // gives "Row5", and Name3Row10 gives "ow10", which is why that case label looks
                // truncated.
                switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
                {
                    // After inserting the chosen number, both markers are cleared so the choice is
                    // applied only once.
                    case "Row1":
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
                        // The warehouse dialog returns a string array, of which only the first
                        // element is used; the other dialogs return a single value.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string [])Session["thingNumber"])[0]);
                        Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
                        break;

                }
            }
            else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)//子网格中参照按钮传回的信息
            {
                //如果是物料参照
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
                {
                    case "Row1":
                        // Filter handed to the material dialog: only materials with 库存='S' whose
                        // control record has 使用状态 other than 4, the same conditions
                        // DataGridPro_NumberToValue enforces.
                        Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
                        JSUtil.OpenDialog(this,"goodsNumber_choose.aspx", 580, 500, "directincome_main_downEdit");
                        // Remembers which cell asked for the dialog, so the next postback can
                        // write the result into that cell.
                        this.ViewState["KindCommon"]=Request["HiddenCommon"];
                        break;

                    case "ow10":
                        JSUtil.OpenDialog(this,"cause_choose.aspx", 240, 500, "directincome_main_downEdit");
                        this.ViewState["KindCommon"]=Request["HiddenCommon"];
                        break;
                    case "Row5":
                        JSUtil.OpenDialog(this,"depot_choose_dialog.aspx", 380, 500, "directincome_main_downEdit");
                        this.ViewState["KindCommon"]=Request["HiddenCommon"];
			break;
                }
            }
			#endregion
			#region 根据事件类型调用相应的方法
			// Session["Event"] is set elsewhere before this frame is submitted; each handled case
			// resets it so the action runs once.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
						//删除行
					case "DelRow":
						// HiddenCommonLocation carries the Name{row}Row0 id of the clicked
						// sequence cell.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
						//添加行
					case "AddRow":
						// Appends a blank row; ShowDataGrid then gives it the next sequence
						// number.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						// Cleared before saving so a failure cannot repeat the save on the next
						// load.
						Session["Event"]=null;
						//修改保存
						if(EditSave()==-1)
						{
                            // On failure the top frame is resubmitted with Event set to
                            // EditSaveMiss.
                            Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directincome_top");
						}
						else
						{
                            // On success the left list and both main frames are reloaded, the main
                            // frames with the Show pages for the saved receipt number held in
                            // strMatter[1].
                            Session["Event"]="ShowAll";
                            Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].directincome_left.submit();\n " +
								"parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string [])Session["strMatter"])[1]) + "\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string [])Session["strMatter"])[1]) + "\"");
						}
						break;
				}
			}
			#endregion
			//清空
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n " + " document.all.HiddenCommonLocation.value=\"\";");
		}
		#region "某行删除"
		//删除行
		private void DataGridPro_DelRow( string strLocation )
		{
			// Rows are matched by the Name{row}Row0 id that DataGridPro_Text puts on each sequence
			// cell.
			DTable= (DataTable)ViewState["DTable"];
			// A table with fewer than two rows is left as is, so the grid always keeps at least
			// one line.
			if (DTable.Rows.Count < 2)
			{
				return;
			}
			for (int i = 0; i < DTable.Rows.Count ; i++)
			{
				if ("Name" + i.ToString() + "Row0" == strLocation)
				{
					DTable.Rows.RemoveAt(i);
					// Rebinding renumbers the sequence column, so later rows move up by one.
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		#endregion
		#region "把相关编号插入DataGrid的方法"
		//把相关编号插入DataGridPro的方法
		private void DataGridPro_InsertNumber(string strLocation, string strNumber)
		{
			// Writes a dialog's chosen value into the matching row and column; material and
			// warehouse values are then validated, reason codes are not.
			DTable= (DataTable)ViewState["DTable"];
			for (int i=0; i < DTable.Rows.Count ; i++)
			{
				if ("Name" + i.ToString() + "Row1"  == strLocation)
				{
					DTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name" + i.ToString() + "Row5"  == strLocation)
				{
					DTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name" + i.ToString() + "Row10"  == strLocation)
				{
					DTable.Rows[i]["原因码"]=strNumber;
				}
			}
			// Re-renders the inputs so the new value and any filled-in fields appear.
			DataGridPro_Text();
		}
		#endregion

		#region "根据物料编号将值赋给DataGrid"
		/// <summary>
		/// Validates the cell named by strLocation and fills dependent fields; an invalid value is
		/// cleared and an alert is shown, and several failures return at once so later checks for
		/// that row do not run.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia aa = new DBZenberia();
			DTable = (DataTable)ViewState["DTable"];
			string strExec;
			for (int i=0; i < DTable.Rows.Count ; i++)
			{
				// Material checks run when the material cell (Row1) or the order number cell
				// (Row2) is named.
				if ("Name" + i.ToString() + "Row1"  == strLocation || "Name" + i.ToString() + "Row2"  == strLocation )
				{
					// An emptied material number clears every field of that row.
					if (DTable.Rows[i]["物料编号"].ToString()=="")
					{
						for (int j=0; j < DTable.Columns.Count; j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}	
						return;
					}
					else 
					{
						// Duplicate check: messages use 1-based numbers, so the same material in
						// rows 0 and 2 reports rows 1 and 3.
						for (int j=0; j < DTable.Rows.Count ; j++)
						{
							if ( DTable.Rows[j]["物料编号"].ToString()!="" && DTable.Rows[i]["物料编号"].ToString()==DTable.Rows[j]["物料编号"].ToString() && i!=j)
							{
								DTable.Rows[i]["物料编号"]="";
								// The increments only turn indices into 1-based row numbers for
								// the message; the method returns right after.
								j++;
								i++;
								JSUtil.Alert(this,"第" + i.ToString() + "行物料编号与第" + j.ToString() + "行物料编号重复，请重新输入！");
								return;
							}
						}
					}
					//物料的使用状态是否为作废
					strExec="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+ SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
					// A match means the material has 使用状态 4, and the whole row is cleared.
					if (aa.ExecuteSelectCommand(strExec,@" 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for (int j=0; j < DTable.Columns.Count; j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}	
						return;
					}

					// Only materials marked 库存='S' count; the join supplies the stock unit,
					// default warehouse and secondary unit used below.
					strExec="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+ SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
					if (aa.ExecuteSelectCommand(strExec,@"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for (int j=0; j < DTable.Columns.Count; j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}	
						return;
					}
					DataTable dataTableA = aa.theDataSet.Tables["物料档案_基本档案_物料编号"];
					// Each lookup overwrites unit, warehouse and secondary unit with the
					// material's defaults, replacing what the user had entered.
					DTable.Rows[i]["单位"]=dataTableA.Rows[0]["库存单位"];
					DTable.Rows[i]["仓库编号"]=dataTableA.Rows[0]["缺省仓库"];
					DTable.Rows[i]["辅助单位"]=dataTableA.Rows[0]["辅助单位"];
					//受批次管理和辅助量管理控制
					strExec="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+ SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
					aa.ExecuteSelectCommand(strExec,@"物料档案_控制档案_批次管理_辅助量控制");
					dataTableA = aa.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if (dataTableA.Rows.Count > 0 )
					{
						// Batch-controlled materials need a real batch number, so the asterisk
						// placeholder is cleared to let one be typed.
						if (dataTableA.Rows[0]["批次管理"].ToString().ToLower()=="true" )
						{
							if	( DTable.Rows[i]["批号"].ToString()== "**********")
							{
								DTable.Rows[i]["批号"]="";
							}
						}
						else
						{
							// The placeholder marks a material without batch control;
							// DataGridPro_Text renders it read-only and IFDataFull skips it.
							DTable.Rows[i]["批号"]="**********";							
						}
						//辅助量管理
						if (dataTableA.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							// With secondary-quantity control on, null becomes 0, which enables
							// the input and makes IFDataFull demand a value.
							if (DTable.Rows[i]["验收辅助量"]==System.DBNull.Value ) 
							{
								DTable.Rows[i]["验收辅助量"]=0;
							}
						}
						else
						{
							// Null here makes DataGridPro_Text render the secondary quantity
							// read-only.
							DTable.Rows[i]["验收辅助量"]=System.DBNull.Value ;
							DTable.Rows[i]["辅助单位"]="";							
						}
					}					
				}
				// A unit is accepted only if it equals the material's 库存单位 or 采购单位.
				if ("Name" + i.ToString() + "Row4"  == strLocation && DTable.Rows[i]["单位"].ToString()!="")
				{
					strExec=string.Format(@"Select  库存单位,采购单位  from  物料档案_数量档案  where  物料编号='{0}' and (库存单位='{1}'  or  采购单位='{2}')",
						SqlText(DTable.Rows[i]["物料编号"].ToString()),SqlText(DTable.Rows[i]["单位"].ToString()),SqlText(DTable.Rows[i]["单位"].ToString()));
					if (aa.ExecuteSelectCommand(strExec,"物料档案_数量档案")<1)
					{
						JSUtil.Alert(this, "你输入的单位没有定义，请重新输入！");
						DTable.Rows[i]["单位"]="";
					}
				}

				if ("Name" + i.ToString() + "Row5"  == strLocation && DTable.Rows[i]["仓库编号"].ToString()!="")
				{
					// The warehouse must exist and the user's employee number must be one whole
					// entry of the comma-separated 负责人 list: with 负责人 "E1,E12" the text ",E1,E12,"
					// matches user E1 but not E2.
					strExec="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+ SqlText(DTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
					if (aa.ExecuteSelectCommand(strExec,@"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				// The reason code only has to exist in the reason code table.
				if ("Name" + i.ToString() + "Row10"  == strLocation && DTable.Rows[i]["原因码"].ToString()!="")
				{
					strExec="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+ SqlText(DTable.Rows[i]["原因码"].ToString())+"'";
					if (aa.ExecuteSelectCommand(strExec,@"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		#endregion
		#region "把相关DataGrid中的数据插入到DataTable中去"
		//把相关DataGrid中的数据插入到DataTable中去
		private void DataGridPro_TOtable()//dataGrid取值
		{
			//判断datagrid是否未生成
			if (ViewState["DTable"]==null) return;
			// Each posted input Name{i}Row{n} is copied into row i, so the grid's item order must
			// match DTable's row order.
			DTable = (DataTable)ViewState["DTable"];
			for (int i=0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				DTable.Rows[i]["物料编号"]=Request.Form["Name" + i.ToString() + "Row1"]; 
				DTable.Rows[i]["采购订单号"]=Request.Form["Name" + i.ToString() + "Row2"];
				// 行号 must fit an Int16; if parsing fails the previous value is kept and an alert
				// is shown.
				if (Request.Form["Name" + i.ToString()+ "Row3"]!="" )
				{
					try
					{
						DTable.Rows[i]["行号"]=System.Convert.ToInt16(Request.Form["Name" + i.ToString()+ "Row3"]);
					}
					catch	
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(i+1) + "行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					DTable.Rows[i]["行号"]=System.DBNull.Value;
				}
				DTable.Rows[i]["单位"]=Request.Form["Name" + i.ToString() + "Row4"];
				DTable.Rows[i]["仓库编号"]=Request.Form["Name" + i.ToString() + "Row5"];	
				// A read-only placeholder cell posts the placeholder back, which is stored
				// unchanged; in an editable cell a typed placeholder is turned into an empty
				// string.
				if(DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()== "**********")
				{
					DTable.Rows[i]["批号"]=Request.Form["Name" + i.ToString() + "Row6"];	
				}
				else
				{
					DTable.Rows[i]["批号"]=Request.Form["Name" + i.ToString() + "Row6"]=="**********" ? "" : Request.Form["Name" + i.ToString() + "Row6"];	
				}
				if (Request.Form["Name" + i.ToString()+ "Row7"]!="" )
				{
					try
					{
						DTable.Rows[i]["验收数量"]=System.Convert.ToSingle(Request.Form["Name" + i.ToString()+ "Row7"]);
					}
					catch	
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(i+1) + "行验收数量类型出错，请重新输入！");
						DTable.Rows[i]["验收数量"]=System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["验收数量"]=System.DBNull.Value;
				}
				// An empty secondary quantity stays null when the field was disabled, but becomes
				// 0 when enabled, which IFDataFull treats as missing.
				if (Request.Form["Name" + i.ToString()+ "Row9"]!="" )
				{
					try
					{
						DTable.Rows[i]["验收辅助量"]=System.Convert.ToSingle(Request.Form["Name" + i.ToString()+ "Row9"]);
					}
					catch	
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(i+1) + "行验收辅助量类型型出错，请重新输入！");
					}
				}
				else if (DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value)
				{
					DTable.Rows[i]["验收辅助量"]=0;
				}
				DTable.Rows[i]["原因码"]=Request.Form["Name" + i.ToString()+ "Row10"];
				// The client sets HiddenCommonLocation to the changed cell; only the material,
				// unit, warehouse and reason code cells trigger validation.
				if (Request["HiddenCommonLocation"]!=null )
				{
					if (Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row4" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row5" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row10")  
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		#endregion
		#region "要使用的属性初值--DataGrid"
		//要使用的属性初值
		private void DataGridPro_Init( string strID )
		{
			// Index order matches the grid columns, and the aliases give DTable the column names
			// the rest of the code uses; column 0 is later overwritten with the sequence number.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.采购订单号 as 采购订单号";			
			strShowFileds[3]="仓储库存_业务子表.采购订单行号 as  行号";	
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7]="仓储库存_业务子表.采购数量  as  验收数量";
			strShowFileds[8]="物料档案_数量档案.辅助单位";
			strShowFileds[9]="仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[10]="仓储库存_业务子表.原因码";

			string strExec = "select   " + strShowFileds[0];
			// Builds the select list, e.g. "select a,b,c" from eleven entries.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strExec=strExec + "," + this.strShowFileds[i];
			}
			// Lines are picked by 业务编号 '6302' and the given 单据编号, joined to the quantity record
			// for 辅助单位.
			strExec=strExec + @"  from   仓储库存_业务子表  left outer  join   物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)   where     仓储库存_业务子表.业务编号='6302' and  仓储库存_业务子表.单据编号='" + SqlText(strID) + "'";

			DBZenberia aa = new DBZenberia();
			aa.ExecuteSelectCommand(strExec,"仓储库存_业务子表");
			DTable = aa.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(DTable);
			// Saved to ViewState so later postbacks rebuild from it instead of the database.
			ViewState["DTable"]=DTable;
		}
		#endregion

		#region "ShowDataGrid(DataTable DT)"
		//ShowDataGrid
		private void ShowDataGrid(DataTable DT)
		{
			//序号
			for (int i=1;i<=DT.Rows.Count;i++)
			{
				// Column 0 always shows 1..n in current row order, whatever the query returned.
				DT.Rows[i-1][0]=i;
			}
			//DataGrid
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		#endregion

		#region "DataGridPro_Text()"
		//为DataGrid初始化TextBox
		private void DataGridPro_Text()
		{
			// Rebinds first, because binding recreates the cells whose Text is set below.
			ShowDataGrid(DTable);	
			string strClientID="";
			for (int i=0; i < DataGridPro1.theDataGrid.Items.Count ; i++)
			{
				for (int j=0;j <DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// These names are what DataGridPro_TOtable reads back from Request.Form.
					strClientID="Name" + i.ToString() + "Row" + j.ToString();
					// The sequence cell gets the id used by row deletion and highlight handlers.
					if (j==0)
					{
						((WebControl)(DataGridPro1.theDataGrid.Items[i].Cells[0])).Attributes.Add("onclick","Color_OnClick(this)");
						((WebControl)(DataGridPro1.theDataGrid.Items[i].Cells[0])).Attributes.Add("onblur","Color_Onblur(this)");
						((WebControl)(DataGridPro1.theDataGrid.Items[i].Cells[0])).Attributes.Add("id",strClientID);
						((WebControl)(DataGridPro1.theDataGrid.Items[i].Cells[0])).Style.Add("TEXT-ALIGN","center");
					}
					// Columns 0 and 8 are the only bound, non-input columns, shaded to show they
					// are not typed into.
					if (j==0 || j==8)
					{
						((WebControl)(DataGridPro1.theDataGrid.Items[i].Cells[j])).BackColor = Color.LightBlue;
					}
					if (j==1)
					{
						// Material cell: yellow, double-click opens the chooser, and a change
						// posts back for validation.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""   OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strClientID,strClientID,strClientID);
					}
					if (j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px""  value=""{1}"" type=""text"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()));
					}
					if (j==3)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center"" value=""{1}""  type=""text""  >",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()));
					}
					if (j==4)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center;"" value=""{1}""  type=""text""   onchange=""return DataGridPro_onchange('{2}')""  OnFocus=""return  DataGridPro_OnFocus('{3}')"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strClientID,strClientID);
					}

					if (j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strClientID,strClientID,strClientID);
					}
					if (j==6)
					{
						// Null or placeholder batch numbers are shown as a read-only placeholder,
						// which posts back unchanged.
						if(DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()== "**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px""  readonly value=""{1}""   type=""text"">",strClientID,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px""  value=""{1}""  type=""text"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()));						
						}
					}
					if (j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right"" value=""{1}""  type=""text"" onchange=""return DataGridPro_onchange('{2}')"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strClientID,strClientID);
					}
					if (j==9)
					{
						// A null secondary quantity gives a read-only empty input.
						if (DTable.Rows[i]["验收辅助量"]==System.DBNull.Value )
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px""  readonly value=""{1}""  type=""text"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()));
						}
						else
						{
							// A value of 0 is shown blank so the user sees the field as still to
							// be filled.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right""  value=""{1}""  type=""text"">",strClientID,DTable.Rows[i][j].ToString()== "0" ? "" : Server.HtmlEncode(DTable.Rows[i][j].ToString()));
						}
					}
					if ((j==10))
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text= string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text""   onchange=""return DataGridPro_onchange('{2}')""  title=""双击选择"" OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strClientID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strClientID,strClientID,strClientID);
					}
				}
			}
		}
		#endregion
		#region "判断必填项是否填写的方法"
		//判断必填项是否填写的方法
		private bool IFDataFull()
		{
			// Starts true and turns false once any row has a material, so a table with no
			// materials returns true.
			bool blretu=true;
			for (int i=0; i < DTable.Rows.Count ; i++)
			{
				// Rows without a material are ignored here and skipped by EditSave.
				if(DTable.Rows[i]["物料编号"].ToString() != "" )
				{
					blretu=false;
					if(DTable.Rows[i]["单位"].ToString()=="")
					{
						// Increments turn the index into a 1-based row number for the message; the
						// method returns right after.
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的单位不能为空，请输入！");
						return true;
					}	
					if(DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的仓库编号不能为空，请输入！");
						return true;
					}
					//判断批次管理输入的合法性
					if	((DTable.Rows[i]["批号"].ToString()!= "**********" && DTable.Rows[i]["批号"].ToString()== "")  )
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的批号不能为空，请输入！");
						return true;
					}	
					if(DTable.Rows[i]["验收数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的验收数量不能为空，请输入！");
						return true;
					}	
					// 0 is the value DataGridPro_NumberToValue gives an enabled secondary
					// quantity, so it means not yet entered.
					if(DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value && DTable.Rows[i]["验收辅助量"].ToString()=="0")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的验收辅助量不能为空，请输入！");
						return true;
					}	
				}
			}
			// Reached when no row has a material.
			if(blretu)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return blretu;
		}	
		#endregion
		#region 修改保存方法
		//修改保存方法
		private int EditSave()
		{
			// Returns -1 for incomplete lines or any caught database error, and 0 after commit.
			if (IFDataFull()) return -1;
			string[] strOrderNo =  new string[2] {"",""};
			string strvirid="";
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			// strMatter is used as: [1] receipt number, [2] document date, [3] business unit also
			// used as supplier number, [4] invoice number, [5] invoice date, empty meaning null.
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			// All statements run in this one transaction, so a failed insert also undoes the
			// header update and the deletion of old lines.
			SqlTransaction myTrans = sqlConnection1.BeginTransaction();
			myCommand.Transaction = myTrans;
			//修改仓储库存_业务主表表中的记录
			myCommand.CommandText = string.Format( @"update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where 业务编号='6302' and 单据编号='{4}'",SqlText(strMatter[2]),SqlText(strMatter[3]),System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),SqlText(strMatter[1]));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch (Exception e1)
			{
				// Rolls back and closes before returning, leaving the connection closed for the
				// next request.
				myTrans.Rollback();
				sqlConnection1.Close(); 
				JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" +  e1.Message.ToString());
				return -1;
			}

			//删除子表中的记录
			myCommand.CommandText=string.Format(@"Delete  from 仓储库存_业务子表 where   业务编号='6302' and  单据编号='{0}'",SqlText(strMatter[1]));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch (Exception e2)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this, "删除仓储库存_业务子表中记录出错，出错原因：" +  e2.Message.ToString());
				return -1;
			}

			//取供应商的相关信息
			string [] strVirCode=new string[5]{"","","","",""};			
			// Reads the supplier's invoice, tax, currency and payment settings and a selling rate
			// joined by currency and rate date; results are ordered by rate date and only the
			// first row is used.
			myCommand.CommandText=string.Format(@"SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",System.DateTime.Now.Year.ToString(),System.DateTime.Now.Month.ToString(),System.DateTime.Now.Day.ToString(),SqlText(strMatter[3]));
			SqlDataReader strVirCodeDataReader = myCommand.ExecuteReader();	
			// With no matching supplier the five values stay empty, and an empty rate is inserted
			// as null.
			if  (strVirCodeDataReader.Read())
			{
				strVirCode[0]=strVirCodeDataReader["发票联式"].ToString();
				strVirCode[1]=strVirCodeDataReader["税别"].ToString();
				strVirCode[2]=strVirCodeDataReader["货币名称"].ToString();
				strVirCode[3]=strVirCodeDataReader["付款条件"].ToString();//付款条件
				strVirCode[4]=strVirCodeDataReader["卖出汇率"].ToString();//汇率
			}					
			// Each reader is closed before the next command, since one connection allows only one
			// open reader here.
			strVirCodeDataReader.Close();				
			// Saved lines are numbered 1, 2, 3… over rows with a material only, so rows 0 and 2
			// filled and row 1 empty give numbers 1 and 2.
			int addition=1;
			//保存到子表
			for (int i=0; i < DTable.Rows.Count ; i++)
			{
				//判断的是物料编号是否为空，为空就不存入
				if (DTable.Rows[i]["物料编号"].ToString() != "" )
				{
					// Gets the purchase unit and 采购库存比, with null ratios read as 1.
					myCommand.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
					SqlDataReader myReader2 = myCommand.ExecuteReader();	
					if (myReader2.Read())
					{
						strOrderNo[0]=myReader2[0].ToString();
						strOrderNo[1]=myReader2[1].ToString();
					}
					myReader2.Close();
					// The ratio applies only when the entered unit is the purchase unit; any other
					// unit uses 1.
					if (strOrderNo[0].Trim()!=DTable.Rows[i]["单位"].ToString().Trim())
					{
						// Example: ratio 12 with the purchase unit and 验收数量 5 gives 数量 60 and 采购数量
						// 5; with the stock unit, 数量 is 5.
						strOrderNo[1]="1";
					}

					//将数据插入的部分明细没插入部分
					myCommand.CommandText = string.Format(@"insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6302','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})",
						SqlText(strMatter[1]),addition,SqlText(DTable.Rows[i]["采购订单号"].ToString()),DTable.Rows[i]["行号"].ToString()==""?"null":DTable.Rows[i]["行号"].ToString(),SqlText(DTable.Rows[i]["物料编号"].ToString()),SqlText(DTable.Rows[i]["单位"].ToString()),SqlText(DTable.Rows[i]["仓库编号"].ToString()),System.Convert.ToString(System.Convert.ToSingle(strOrderNo[1])*(double)DTable.Rows[i]["验收数量"]),DTable.Rows[i]["验收数量"].ToString(),"63",strOrderNo[1],strvirid,SqlText(DTable.Rows[i]["原因码"].ToString()),SqlText(DTable.Rows[i]["批号"].ToString()),DTable.Rows[i]["验收辅助量"].ToString()==""?"null":DTable.Rows[i]["验收辅助量"].ToString(),SqlText(strMatter[4]),SqlText(strVirCode[1]),SqlText(strVirCode[0]),SqlText(strVirCode[2]),SqlText(strVirCode[3]),strVirCode[4]==""?"null":strVirCode[4],strMatter[5]=="" ? "null" : "'" + SqlText(strMatter[5]) + "'");
					
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch (Exception e3)
					{
						JSUtil.Alert(this, "修改仓储库存_业务子表记录出错，出错原因为：" +  e3.Message.ToString());
						myTrans.Rollback();
						sqlConnection1.Close(); 
						return -1;
					}
					// Only incremented after a successful insert, keeping line numbers
					// consecutive.
					addition++;
				}
			}
			// Committed only after every line has been inserted.
			myTrans.Commit();
			sqlConnection1.Close(); 
			return 0;
		}
		#endregion
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
		/// grid columns exist in this same request.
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
			this.Init += new System.EventHandler(this.directincome_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.directincome_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load; the grid columns are added in code, so they must
		/// be rebuilt each time before binding.
		/// </summary>
		private void directincome_main_downEdit_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size of 10000 keeps all lines of a receipt on one page.
			this.DataGridPro1.PageSize = 10000;
			// Eleven widths, one per column added below.
			this.DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
            #region "属性初始化"
            //进行dataGrid的基本样式定义
			this.strShowFileds=new string[11];
			// These captions become the column headers; DataGridPro_Init later reuses the same
			// array for SQL expressions.
			this.strShowFileds[0]="序号";
			this.strShowFileds[1]="物料编号";
			this.strShowFileds[2]="采购订单号";			
			this.strShowFileds[3]="行号";	
			this.strShowFileds[4]="单位";
			this.strShowFileds[5]="仓库编号";
			this.strShowFileds[6]="批号";
			this.strShowFileds[7]="验收数量";
			this.strShowFileds[8]="辅助单位";
			this.strShowFileds[9]="验收辅助量";
			this.strShowFileds[10]="原因码";
			for(int i=0;i<=this.strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn boundc = new BoundColumn();
				boundc.HeaderText=this.strShowFileds[i];
				// Only columns 0 and 8 are bound to data; the rest get input markup from
				// DataGridPro_Text.
				if (i==8 || i==0)
				{
					boundc.DataField=this.strShowFileds[i];
				}
                // Marks the required columns 序号, 物料编号, 单位, 仓库编号 and 验收数量 with the MustFillItem
                // style.
                if (i==0 || i==1 || i==4 || i==5 || i==7)
                {
                    boundc.HeaderStyle.CssClass="MustFillItem";
                }
				DataGridPro1.theDataGrid.Columns.Add(boundc);
			}
            #endregion
		}

		/// <summary>
		/// Re-registers both hidden fields with their posted values so the client script can read
		/// and set them on every response; the script emitted at the end of Page_Load blanks them
		/// in the browser.
		/// </summary>
		private void directincome_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}
	}
}
