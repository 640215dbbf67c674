/*
 * Drives an editable grid of detail lines for a stock document and saves it as paired 'TFO' and
 * 'TFI' records in one SQL transaction. The grid's rows live in a DataTable kept in ViewState.
 * Each postback copies the posted inputs back into it (DataGridPro_TOtable), checks the edited
 * cell against the database (DataGridPro_NumberToValue) and re-renders every cell as hand-built
 * INPUT markup (DataGridPro_Text). Lookup dialogs are opened through JSUtil; their pick comes back
 * on a later postback in Session["thingNumber"] and is matched to the cell remembered in
 * ViewState["KindCommon"]. Header values arrive in Session["strMatter"], and add-row, delete-row
 * and save commands arrive in Session["Event"].
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	/// Every cell input is named "Name{row}Row{column}", and the last four characters of that name
	/// ("Row0" to "Row9") select the column. This works because the grid has exactly ten columns,
	/// numbered 0 to 9; for example "Name3Row1" is the 物料编号 cell of the fourth row.
	/// </summary>
	public class createreturn_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds header texts after the Init handler and is then overwritten with SQL select
		/// expressions by DataGridPro_Init, so both uses depend on the ten-element array allocated
		/// in createreturn_main_downAdd_Init.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the grid rows, loaded from ViewState["theDTable"] by most methods.
		/// Because it is the same object stored there, edits made during a request are what the
		/// page carries to the next postback.
		/// </summary>
		protected DataTable theDTable;

		/// <summary>
		/// 显示初始化
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Any request without a logged-in user id is sent to the login page, and processing
			// stops here.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath  + "/PleaseLogin.aspx");	
				Response.End();
				return;
			}
			// A first visit builds the five empty rows. A postback that is not returning a dialog
			// pick copies the posted inputs into the table before re-rendering.
			if (Page.IsPostBack==false)
			{
				this.DataGridPro_Init();
				this.DataGridPro_Text();
				// Clearing the pick here keeps a value left over from an earlier dialog from being
				// written into the new grid.
				Session["thingNumber"]=null;
			}
			else if (Session["thingNumber"]==null || ViewState["KindCommon"]==null)
			{
				// DataGridPro_TOtable also validates the cell named in HiddenCommonLocation, so
				// typed changes are checked before the grid is drawn again.
				this.DataGridPro_TOtable();
				this.DataGridPro_Text();
			}

			// Both markers being set means a dialog opened on an earlier postback has returned its
			// choice. The chosen value is written into the remembered cell, and both markers are
			// cleared so it is applied only once.
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The four cases behave the same; the suffix only limits insertion to the lookup
				// columns 1, 3, 4 and 9. KindCommon always comes from a HiddenCommon value longer
				// than four characters, so the Substring stays in range.
				switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
						//物料编号
					case "Row1":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
						//物料批号
					case "Row3":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString (),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
						//归还厂址
					case "Row4":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString (),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
						//原因码
					case "Row9":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString (),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else if (Request["HiddenCommon"]!=null&&Request["HiddenCommon"].Length >4)
			{
				int i;
				// HiddenCommon carries the name of the double-clicked cell, and its suffix picks
				// which chooser to open. The cell name is kept in ViewState["KindCommon"] so the
				// returned pick can be placed on a later postback.
				switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
						// The filter placed in Session["strWhere"] limits the material chooser to
						// stock items (库存='S') whose control record is not in 使用状态 4. These match
						// the checks DataGridPro_NumberToValue applies to typed numbers.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and " +
							"物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog (this,"../Purchase/goodsNumber_choose.aspx",580,500,"createreturn_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row9":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"createreturn_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row3":
						//批号
						theDTable=(DataTable)this.ViewState["theDTable"];
						// Finds the clicked row and builds a batch filter from that row's 物料编号 and
						// the depot in HiddenDepot. If no row matches, Session["strWhere"] keeps
						// whatever it held before.
						for(i=0;i<theDTable.Rows.Count;i++)
						{
							if(("Name"+i.ToString() +"Row3")==Request["HiddenCommon"])
							{
								Session["strWhere"]="( 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString ()) +"' and 仓库编号='"+SqlText(Request["HiddenDepot"].ToString ())+"')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"createreturn_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row4":
						// HiddenKind 'V' lists supplier addresses, and empty or 'C' lists client
						// addresses, both filtered by HiddenKindArg. Any other kind opens no
						// dialog, though KindCommon is still recorded.
						if(Request["HiddenKind"]!=""&&Request["HiddenKind"]=="V")
						{
							//归还厂址
							Session["strWhere"]= "(供应商编号='"+SqlText(Request["HiddenKindArg"])+"')";
							JSUtil.OpenDialog(this,"provideaddress_choose_dialog.aspx",240,500,"createreturn_main_downAdd");
						}
						if(Request["HiddenKind"]==""||Request["HiddenKind"]=="C")
						{
							Session["strWhere"]= "(客户编号='"+SqlText(Request["HiddenKindArg"])+"')";
							JSUtil.OpenDialog(this,"clientaddress_choose_dialog.aspx",240,500,"createreturn_main_downAdd");
						}
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;

				}
			}

			//响应界面控制过程
			if(Session["Event"]!=null)
				switch (Session["Event"].ToString())
				{
						//事件下删除行
					case "DelRow":
						// HiddenCommonLocation names the clicked row-number cell, for example
						// "Name2Row0" for the third row, which DataGridPro_DelRow matches.
						this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
						//事件下增加行
					case "AddRow":
						// this.theDTable was loaded earlier in this request by DataGridPro_TOtable
						// or DataGridPro_InsertNumber. The blank row is added to that same
						// ViewState object, and ShowDataGrid gives it the next row number.
						this.theDTable.Rows.Add(this.theDTable.NewRow());
						this.ShowDataGrid(this.theDTable);
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
						//事件下确认保存
					case "AddSave":
						// The event is cleared before saving, so a failure leaves only the
						// 'AddSaveMiss' marker. The top frame's form is then submitted.
						Session["Event"]=null;
						if (this.AddSave()==-1)
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createreturn_top");
						}
						else
						{
							// After a successful save, the left frame's form is submitted and both
							// main frames switch to the Show pages for document number
							// strMatter[1], URL-encoded for the query string.
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createreturn_left.submit();\n"
								+" parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx?strNumber="+Server.UrlEncode(((string [])this.Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx?strNumber="+Server.UrlEncode(((string [])this.Session["strMatter"])[1])+"\"");
						}
						break;
				}
			// The script blanks these two client-side fields after each request, so a dialog or
			// row command is not repeated by the next postback; PreRender still registers their
			// posted values.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n"+
				" document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlText(string strValue)
		{
			// Doubles each single quote so a value can sit inside the quoted literals of the
			// concatenated SQL; for example ab'c becomes ab''c. A null value passes through as
			// null.
			return strValue==null?null:strValue.Replace("'","''");
		}

		#region DataGridPro_DelRow
		/// <summary>
		/// DataGrid临时表删除行
		/// </summary>
		/// <param name="strLocation">删除行的位置</param>
		private void DataGridPro_DelRow(string strLocation)
		{
			// Works on the ViewState copy, so it does not depend on whether the field was loaded
			// earlier in this request.
			theDTable=(DataTable)this.ViewState["theDTable"];
			// At least one row is always kept: with one row left, the delete is ignored.
			if(theDTable.Rows.Count<2)
				return;
			for (int Row=0;Row<theDTable.Rows.Count;Row++)
			{
				// Only the row whose number-cell id matches is removed, and the loop stops there.
				// ShowDataGrid then renumbers the rest, so deleting row 2 of 5 leaves rows
				// numbered 1 to 4.
				if (("Name"+Row.ToString()+"Row0")==strLocation)
				{
					theDTable.Rows.RemoveAt(Row);
					this.ShowDataGrid(theDTable);
					return;
				}
			}
		}
		#endregion

		#region DataGridPro_InsertNumber
		/// <summary>
		/// 对查找框输入数据
		/// </summary>
		/// <param name="strLocation">查找框位置</param>
		/// <param name="strNumber">输入的数据</param>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			// Places a dialog pick into the matching row and column, then runs the same lookup
			// checks a typed value gets for columns 1, 3 and 4. Reason codes (column 9) are stored
			// without that check.
			theDTable=(DataTable)this.ViewState["theDTable"];
			for (int Row=0;Row<theDTable.Rows.Count;Row++)
			{
				if (("Name"+Row.ToString()+"Row1")==strLocation)
				{
					theDTable.Rows[Row]["物料编号"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}
				if (("Name"+Row.ToString()+"Row9")==strLocation)
				{
					theDTable.Rows[Row]["原因码"]=strNumber;
				}
				if (("Name"+Row.ToString()+"Row3")==strLocation)
				{
					//批号
					theDTable.Rows[Row]["批号"]=(strNumber=="**********"?"":strNumber);
					this.DataGridPro_NumberToValue(strLocation);
				}
				if (("Name"+Row.ToString()+"Row4")==strLocation)
				{
					//归还厂址
					theDTable.Rows[Row]["归还厂址"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}

			}
			// Re-renders the grid so the inserted value and any fields filled in by the lookup
			// appear.
			this.DataGridPro_Text();
		}
		#endregion

		#region DataGridPro_NumberToValue
		/// <summary>
		/// 根据输入框所输入内容，自动输入该编号其他项目
		/// </summary>
		/// <param name="strLocation">输入框位置</param>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			string strSql;
			DataTable dt1;
			DBZenberia DBdata=new DBZenberia();
			// Validates and completes the single cell named by strLocation. Each failing check
			// shows an alert and returns at once, so later checks for that cell are skipped.
			theDTable=(DataTable)this.ViewState["theDTable"];
			for (int i=0;i<theDTable.Rows.Count;i++)
			{
				if (("Name"+i.ToString()+"Row1")==strLocation)
				{
					//物料编号
					//************如果输入为空则清楚该行记录所有数据
					if(theDTable.Rows[i]["物料编号"].ToString ()=="")
					{
						// An emptied 物料编号 wipes the whole row, so its name, units, batch and
						// quantities do not outlive the material they described.
						for(int j=0;j<theDTable.Columns.Count;j++)
							theDTable.Rows[i][j]=System.DBNull.Value;
						return;
					}
					// A row duplicates another when both have the same non-empty 批号 and the same
					// non-empty 物料编号. The row being edited has its material number cleared.
					for(int iLoop=0;iLoop<((DataTable)theDTable).Rows.Count;iLoop++)
						if(theDTable.Rows[i]["批号"].ToString ()!=""&&theDTable.Rows[i]["批号"].ToString ()==theDTable.Rows[iLoop]["批号"].ToString ()&&
							theDTable.Rows[iLoop]["物料编号"].ToString ()!=""&&theDTable.Rows[i]["物料编号"].ToString ()==theDTable.Rows[iLoop]["物料编号"].ToString ()&&i!=iLoop)
					{
						theDTable.Rows[i]["物料编号"]="";
						// The indexes are raised by one only to print 1-based row numbers; for
						// example indexes 1 and 3 give rows 2 and 4. The method returns right
						// after, so the shifted indexes are not used again.
						i++;
						iLoop++;
						JSUtil.Alert (this,"第"+i.ToString()+"行"+"与第"+iLoop.ToString()+"行"+"资料重复，请重新输入！");
						return;
					}
					//************判别输入的物料编号是否作废,如果已作废提示界面数据清空
					strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString ())+"'";
					// A positive result from ExecuteSelectCommand means the number exists with
					// 使用状态 4, and the row is wiped as in the empty case.
					if(DBdata.ExecuteSelectCommand(strSql," 物料档案_控制档案" )>0)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
							theDTable.Rows[i][j]=System.DBNull.Value;
						return;
					}
					// The LEFT OUTER JOIN keeps stock items that have no 物料档案_数量档案 row. A result
					// below one means the number is missing or is not a stock item (库存='S').
					strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 " +
						"LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 " +
						"where  ( 物料档案_基本档案.库存='S' ) and " +
						" 物料档案_基本档案.物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString ())+"'";
					if(DBdata.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					//************填充物料名称、库存单位、辅助单位
					dt1=DBdata.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["物料名称"]=dt1.Rows[0]["物料名称"];
					theDTable.Rows[i]["库存单位"]=dt1.Rows[0]["库存单位"];
					theDTable.Rows[i]["辅助单位"]=dt1.Rows[0]["辅助单位"];
					//************填充批号(判断批次管理（物料档案_控制档案）)
					strSql="Select 批次管理,辅助量控制 "+
						" from  物料档案_控制档案 where   物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'" ;
					DBdata.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
					dt1=DBdata.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					// With no control record, the batch and auxiliary columns keep their current
					// values. With batch control on, 批号 is set empty so the user must choose one.
					// With it off, the placeholder value is written, which DataGridPro_Text
					// renders read-only and IFDataFull accepts.
					if(dt1.Rows.Count>0)
					{
						if(dt1.Rows[0]["批次管理"].ToString().ToLower()=="true")
							theDTable.Rows[i]["批号"]="";
						else
							theDTable.Rows[i]["批号"]="**********";
						//************判断是否有辅助量控制(物料档案_控制档案)
						if(dt1.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							// With auxiliary control on, an empty 辅助量 becomes 0, which makes its
							// input editable when rendered; an existing value is kept.
							if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
								theDTable.Rows[i]["辅助量"]=0;
						}
						else
						{
							// With auxiliary control off, 辅助量 is set to DBNull, which renders its
							// input read-only, and the shown unit is blanked.
							theDTable.Rows[i]["辅助量"]=System.DBNull.Value;
							theDTable.Rows[i]["辅助单位"]="";
						}
					}
				}

				//判断批号
				if (("Name"+i.ToString()+"Row3")==strLocation&&theDTable.Rows[i]["批号"].ToString ()!=""&&theDTable.Rows[i]["批号"].ToString ()!="**********")
				{
					// Runs only for a real batch entered in column 3 (neither empty nor the
					// placeholder). It uses the same duplicate rule as the material check but
					// clears 批号 instead.
					for(int iLoop=0;iLoop<((DataTable)theDTable).Rows.Count;iLoop++)
						if(theDTable.Rows[i]["批号"].ToString ()!=""&&theDTable.Rows[i]["批号"].ToString ()==theDTable.Rows[iLoop]["批号"].ToString ()&&
							theDTable.Rows[iLoop]["物料编号"].ToString ()!=""&&theDTable.Rows[i]["物料编号"].ToString ()==theDTable.Rows[iLoop]["物料编号"].ToString ()&&i!=iLoop)
					{
						theDTable.Rows[i]["批号"]="";
						iLoop++;
						i++;
						JSUtil.Alert (this,"第"+i.ToString()+"行"+"与第"+iLoop.ToString()+"行"+"资料重复，请重新输入！");
						return;
					}
					// The count of stock records for this material, batch and the depot in
					// HiddenDepot must be at least one; otherwise the batch is cleared.
					strSql=string.Format("Select count(*) as 名称 from  仓储库存_物料数量 "+
						" where  物料编号='{0}' " +
						" and  批次编号='{1}' and  仓库编号='{2}'",
						SqlText(theDTable.Rows[i]["物料编号"].ToString())
						,SqlText(theDTable.Rows[i]["批号"].ToString())
						,SqlText(Request["HiddenDepot"]));
					DBdata.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
					if((int)DBdata.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
					{
						theDTable.Rows[i]["批号"]="";
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行"+"物料仓库档无此批号！");
						return;
					}
					// The count result is cleared before the quantity check below reads stock
					// under the same table name.
					DBdata.theDataSet.Tables["仓储库存_物料数量"].Clear();

				}
				// An address is checked only when it is not empty. The table searched depends on
				// HiddenKind as in the address chooser in Page_Load, and a miss clears the
				// address.
				if (("Name"+i.ToString()+"Row4")==strLocation&&theDTable.Rows[i]["归还厂址"].ToString()!="")
				{
					//归还厂址确定校验
					if(Request["HiddenKind"]!=""&&Request["HiddenKind"]=="V")/*供应商*/
					{
						strSql=string.Format("select 地址编号 from 基础信息_供应商地址 where  地址编号='{0}' and "+
							"供应商编号='{1}' ",
							SqlText(theDTable.Rows[i]["归还厂址"].ToString())
							,SqlText(Request["HiddenKindArg"]));
						if(DBdata.ExecuteSelectCommand(strSql,"基础信息_供应商地址")<1)
						{
							theDTable.Rows[i]["归还厂址"]="";i++;
							JSUtil.Alert(this,"第 "+(i).ToString()+" 行地址编号不存在！");
							return;
						}
					}
					if(Request["HiddenKind"]==""||Request["HiddenKind"]=="C")	/*客户*/
					{
						strSql=string.Format("select 地址编号 from 基础信息_客户地址 where  地址编号='{0}' and "+
							"客户编号='{1}' ",
							SqlText(theDTable.Rows[i]["归还厂址"].ToString())
							,SqlText(Request["HiddenKindArg"]));
						if(DBdata.ExecuteSelectCommand(strSql,"基础信息_客户地址")<1)
						{
							theDTable.Rows[i]["归还厂址"]="";i++;
							JSUtil.Alert(this,"第 "+(i).ToString()+" 行地址编号不存在！");
							return;
						}
					}
				}

				//数量
				if (("Name"+i.ToString()+"Row1")==strLocation||("Name"+i.ToString()+"Row3")==strLocation||("Name"+i.ToString()+"Row6")==strLocation)
				{
					// Stock is compared when the material, batch or quantity cell changed and both
					// quantity and batch are present.
					if(theDTable.Rows[i]["数量"].ToString ()!="" && theDTable.Rows[i]["批号"].ToString ()!="")
					{
						// When the 现有量控制 flag for business code 'TFOB' is 'N', the on-hand check
						// is turned off.
						strSql="Select 现有量控制 From  系统数据_业务控制  where 业务编号='TFOB'";
						DBdata.ExecuteSelectCommand(strSql,"系统数据_业务控制");
						if(DBdata.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString ()=="N")
							return;

						strSql=string.Format("select 现有数量  from  仓储库存_物料数量  where "+
							" 物料编号='{0}' and "+
							"  批次编号='{1}' and 仓库编号='{2}'",
							SqlText(theDTable.Rows[i]["物料编号"].ToString()),
							SqlText(theDTable.Rows[i]["批号"].ToString()==""?"**********":theDTable.Rows[i]["批号"].ToString()),
							SqlText(Request["HiddenDepot"]));
						// If no stock record exists, dNumber stays 0 and any positive quantity
						// fails. For example, 3 on hand with 5 requested alerts "库存量只有：3".
						double dNumber=0;
						DBdata.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
						if (DBdata.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
							dNumber=(double)DBdata.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						if(dNumber<(double)theDTable.Rows[i]["数量"])
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+theDTable.Rows[i]["物料编号"].ToString()+"”物料"+"库存量只有："+dNumber.ToString ());
							// The quantity is cleared only when the 'TFOB' 批次更新 flag is 'Y';
							// otherwise the alert is a warning and the quantity stays.
							strSql="Select 批次更新 From  系统数据_业务控制  where 业务编号='TFOB'";
							DBdata.theDataSet.Tables["系统数据_业务控制"].Clear();
							DBdata.ExecuteSelectCommand(strSql,"系统数据_业务控制");
							if(DBdata.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString ()=="Y")
								theDTable.Rows[i]["数量"] =System.DBNull.Value;
						}
					}
				}

				//原因码
				if (("Name"+i.ToString()+"Row9")==strLocation&&theDTable.Rows[i]["原因码"].ToString()!="")
				{
					// A reason code must exist in 基础信息_原因码表; an unknown one is blanked after the
					// alert.
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(DBdata.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行的原因码错误！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		#endregion

		#region DataGridPro_TOtable
		/// <summary>
		/// DataGrid框中填入的数据保存到DataTable框中
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// Before the first render no table exists in ViewState, so there is nothing to copy.
			if (this.ViewState["theDTable"]==null)
				return;
			theDTable=(DataTable)ViewState["theDTable"];
			// Rows are walked by grid item count, so grid rows and table rows must stay in the
			// same order and number. Each value is read from the posted INPUT named for its cell.
			for(int Row=0;Row<DataGridPro1.theDataGrid.Items.Count;Row++)
			{
				theDTable.Rows[Row]["物料编号"]=	Request.Form["Name"+Row.ToString()+"Row1"];
				// A row whose 批号 is DBNull or the placeholder takes the posted text unchanged. Any
				// other row turns a posted placeholder into an empty batch.
				if(theDTable.Rows[Row]["批号"]==System.DBNull.Value||theDTable.Rows[Row]["批号"].ToString ()=="**********")
					theDTable.Rows[Row]["批号"]= Request.Form["Name"+Row.ToString()+"Row3"];
				else
					theDTable.Rows[Row]["批号"]= (Request.Form["Name"+Row.ToString()+"Row3"]=="**********"?"":Request.Form["Name"+Row.ToString()+"Row3"]);
				theDTable.Rows[Row]["归还厂址"]=	Request.Form["Name"+Row.ToString()+"Row4"];
				//数量Row6
				if(Request.Form["Name"+Row.ToString()+"Row6"]!="")
				{
					try
					{
						theDTable.Rows[Row]["数量"]=Convert.ToSingle(Request.Form["Name"+Row.ToString()+"Row6"]);
						// Zero counts as no quantity, so 0 is stored as DBNull. Text that
						// Convert.ToSingle rejects is also stored as DBNull, after an alert.
						if(theDTable.Rows[Row]["数量"].ToString ()=="0")
							theDTable.Rows[Row]["数量"]=System.DBNull.Value;
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(Row+1)+"行数量类型出错，请重新输入！");
						theDTable.Rows[Row]["数量"]=System.DBNull.Value;
					}
				}
				else
					theDTable.Rows[Row]["数量"]=System.DBNull.Value;
				//辅助量
				if(Request.Form["Name"+Row.ToString()+"Row8"]!="")
				{
					// Unlike quantity, a bad 辅助量 only raises an alert and leaves the previous
					// value in place.
					try
					{
						theDTable.Rows[Row]["辅助量"]=Convert.ToSingle(Request.Form["Name"+Row.ToString()+"Row8"]); 
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(Row+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else if(theDTable.Rows[Row]["辅助量"]!=System.DBNull.Value)
				{
					// An emptied auxiliary input on a row under auxiliary control stores 0 rather
					// than DBNull. This keeps the input editable, and IFDataFull rejects the 0 at
					// save.
					theDTable.Rows[Row]["辅助量"]=0;
				}
				theDTable.Rows[Row]["原因码"]= Request.Form["Name"+Row.ToString()+"Row9"];
				// Only the cell named in HiddenCommonLocation is validated, and only if it is an
				// editable column of this row (1, 3, 4, 6 or 9).
				if(Request["HiddenCommonLocation"]!=null)
					if(Request["HiddenCommonLocation"].ToString()=="Name"+Row.ToString()+"Row1"||	Request["HiddenCommonLocation"].ToString()=="Name"+Row.ToString()+"Row3"||Request["HiddenCommonLocation"].ToString()=="Name"+Row.ToString()+"Row4"||Request["HiddenCommonLocation"].ToString()=="Name"+Row.ToString()+"Row6"||Request["HiddenCommonLocation"].ToString()=="Name"+Row.ToString()+"Row9")
				{
					this.DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
				}


			}
		}
		#endregion

		#region DataGridPro_Text
		/// <summary>
		/// 显示DataGridPro1中数据
		/// </summary>
		private void DataGridPro_Text()
		{
			// theDTable must already be loaded in this request. The grid is rebound first so its
			// items exist, then the text of the unbound cells is overwritten with INPUT markup.
			// Every value is HTML-encoded before it goes into a value attribute.
			this.ShowDataGrid(theDTable);
			///查找框的数据格式转换
			string strID="";
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count ;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count ;j++)
				{
					// strID is both the INPUT name that DataGridPro_TOtable reads back and the
					// argument passed to the client-side handlers.
					strID="Name"+i.ToString()+"Row"+j.ToString();
					//为每一行数据增加单击变色事件
					if (j==0)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id",strID);
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					//查找框列表
					switch (j)
					{
						// Columns 0, 2, 5 and 7 are the data-bound display columns; they are
						// shaded light blue and get no INPUT.
						case (0):
						case (2):
						case (5):
						case (7):
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].BackColor=Color.LightBlue;
							break;
					}
					//物料编号
					if(j==1)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\" " +
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\" "+
							" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
							strID,
							Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()),
							strID,
							strID,
							strID);
					}
					//物料批号
					if(j==3)
					{
						// With no batch control (DBNull or the placeholder), the cell gets a
						// read-only input holding the placeholder. Otherwise the batch is editable
						// and can open the chooser.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString ()=="**********")
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\"  " +
								"  style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  " +
								" type=\"text\">",
								strID,
								"**********");
						else
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\"   " +
								" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  " +
								"type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   "+
								"OnFocus=\"return  DataGridPro_OnFocus('{4}')\" >",
								strID,
								Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()),
								strID,
								strID,
								strID);
					}
					//归还厂址
					if(j==4)
					{
						// If the kind or its argument changed since the last render, each row's
						// 归还厂址 is blanked, because addresses depend on the chosen supplier or
						// client. For kind 'D' the cell is read-only and empty.
						if((this.ViewState["HiddenKind"]!=null&&this.ViewState["HiddenKind"].ToString ()!=Request["HiddenKind"])||
							(this.ViewState["HiddenKindArg"]!=null&&this.ViewState["HiddenKindArg"].ToString ()!=Request["HiddenKindArg"]))
						{
							this.theDTable.Rows[i][j]="";
						}
						if (Request["HiddenKind"]!=""&&Request["HiddenKind"]=="D")
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\"  " +
								"  style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"\"  " +
								"type=\"text\">",
								strID);
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\" " +
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  " +
								"type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   "+
								"OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
								strID,
								Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()),
								strID,
								strID,
								strID);
						}
					}
					//数量
						if(j==6)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\" " +
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  " +
								"type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
								strID,
								Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()),
								strID,
								strID);
						}
						//事件辅助量
						if(j==8)
						{
							// A DBNull 辅助量 (no auxiliary control) gives a read-only input.
							// Otherwise the input is editable and shows 0 as blank, so an unset
							// amount appears empty.
							if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\"  " +
									"  style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  " +
									"type=\"text\">",
									strID,
									Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()));
							else
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\"  " +
									"  style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  " +
									"type=\"text\">",
									strID,
									Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()=="0"?"":this.theDTable.Rows[i][j].ToString()));
						}
						//原因码
						if(j==9)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=String.Format("<INPUT name=\"{0}\" " +
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  " +
								"type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
								strID,
								Server.HtmlEncode(this.theDTable.Rows[i][j].ToString()),
								strID,
								strID,
								strID);
						}
				}
			}
			// Remembering the posted kind and argument lets the next render detect a change and
			// clear the addresses.
			this.ViewState["HiddenKind"]=Request["HiddenKind"];
			this.ViewState["HiddenKindArg"]=Request["HiddenKindArg"];
		}
		#endregion

		#region DataGridPro_Init
		/// <summary>
		/// 第一次打开DataGridPro框，数据初始化
		/// </summary>
		private void DataGridPro_Init()
		{
			//显示字段(提供DIY定制，去掉不自动重新输入)
			strShowFileds[0]="仓储库存_业务子表.行号  as  序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="物料档案_基本档案.物料名称";
			strShowFileds[3]="仓储库存_业务子表.批次编号 as  批号";
			strShowFileds[4]="仓储库存_业务子表.地区编号  as  归还厂址";
			strShowFileds[5]="仓储库存_业务子表.库存单位";
			strShowFileds[6]="仓储库存_业务子表.采购数量 as  数量";
			strShowFileds[7]="物料档案_数量档案.辅助单位";
			strShowFileds[8]="仓储库存_业务子表.辅助量";
			strShowFileds[9]="仓储库存_业务子表.原因码";

			//取得业务子表的表结构数据信息
			string strsql;
			// The aliases give the table the same ten column names, in the same order, as the grid
			// headers, so Rows[i][j] and grid column j refer to the same field. SELECT TOP 0 over
			// the three tables returns no rows, only the column layout.
			strsql="select top 0  "+strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound (0);i++)
			{
				strsql+=","+strShowFileds[i];
			}
			strsql+="  from  仓储库存_业务子表 ,物料档案_数量档案,物料档案_基本档案 ";

			//取得空数据的空表(表结构)
			DBZenberia dbTable=new DBZenberia();
			dbTable.ExecuteSelectCommand(strsql,"仓储库存_业务子表");
			// Five blank rows start the grid; further rows come from the AddRow event.
			theDTable=dbTable.theDataSet.Tables["仓储库存_业务子表"];

			//为资料表添加5行空白记录用于填表
			for(int i=0;i<5;i++)
				theDTable.Rows.Add(theDTable.NewRow());

			//显示资料表数据
			this.ShowDataGrid(theDTable);

			//保存本DataTable到ViewState["theDTable"]中
			this.ViewState["theDTable"]=theDTable;
		}
		#endregion

		#region ShowDataGrid
		/// <summary>
		/// 显示DataGid的数据
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			//在第一列上显示行号
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// Writes 1-based numbers into column 0 (序号) on every bind, so numbering stays
				// continuous after rows are deleted or added.
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion

		#region  IFDataFull
		/// <summary>
		/// 判断明细数据是否完整，没有数据提示“明细列表不能为空，请输入！”
		/// </summary>
		/// <returns></returns>
		private bool IFDataFull()
		{
			// blFullData starts true, meaning no material has been entered yet. The method returns
			// true whenever saving must stop.
			bool blFullData=true;//没有填入数据
			//判断数据是否填写
			for(int i=0;i<theDTable.Rows.Count; i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					blFullData=false;
					//批号
					if(theDTable.Rows[i]["批号"].ToString()!="**********"&&theDTable.Rows[i]["批号"].ToString()=="")
					{
						// The first filled row missing a batch, a quantity or a non-zero auxiliary
						// amount stops the check. i is raised only to report a 1-based row, so
						// index 2 is reported as row 3. Rows without 物料编号 are skipped.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					//数量
					if(theDTable.Rows[i]["数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的数量不能为空，请输入！");
						return true;
					}
					//事件辅助量
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value&&theDTable.Rows[i]["辅助量"].ToString()=="0")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			//没有填入数据?
			if(blFullData)
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			// True here means no row had a 物料编号, and the alert above has been shown.
			return blFullData;
		}
		#endregion

		#region AddSave
		/// <summary>
		/// 事件下确认保存
		/// </summary>
		/// <returns>0为正常情况，-1为保存错误</returns>
		private int AddSave()
		{
			int i;
			string state="";//明细项的确认状态:N-未确认.Y-已确认
			//判断表体部分数据是否填入
			if(IFDataFull())
				return -1;
			//sql语句
			SqlCommand Command=new SqlCommand();
			// The connection is opened only for the save. Each return below closes it, after a
			// rollback on failure or a commit on success.
			Command.Connection=this.sqlConnection1;
			SqlDataReader thedata;
			string []strMatter=(string[])Session["strMatter"];
			this.sqlConnection1.Open();
			// All commands share one transaction, so a failure at any insert also undoes the
			// number increment and the earlier inserts.
			SqlTransaction trans=this.sqlConnection1.BeginTransaction();
			Command.Transaction=trans;
			//号码加1
			if(strMatter[0]!="")
			{
				// With a prefix in strMatter[0], the 'TFOB' level-2 counter for that prefix is
				// advanced by one inside the transaction. An empty prefix skips this step.
				Command.CommandText=string.Format("update 系统数据_单据编号 set "+
					" 当前编号=当前编号+1 where  组别='TFOB' and  级数='2' and 前缀='{0}'",
					SqlText(strMatter[0]));
				try{Command.ExecuteNonQuery();}
				catch(Exception Error)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+Error.Message.ToString());
					trans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}

			//插入调出、调入两条主表记录
			Command.CommandText=string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,调出仓库,调入仓库,反冲类型) values "+
				"('TFO','{0}','{1}','{2}','OP','{3}','{4}','{5}','{6}','{7}','{8}','{9}','C')",
				SqlText(strMatter[1]),
				SqlText(strMatter[2]),
				SqlText(strMatter[4]),
				SqlText(strMatter[3]),
				System.DateTime.Now.ToString(),
				SqlText(Session["uid"].ToString()),
				System.DateTime.Now.ToString(),
				SqlText(Session["uid"].ToString()),
				SqlText(strMatter[5]),
				SqlText(strMatter[6])
				)
				+string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,调出仓库,调入仓库,反冲类型) values "+
				"('TFI','{0}','{1}','{2}','OP','{3}','{4}','{5}','{6}','{7}','{8}','{9}','C')",
				SqlText(strMatter[1]),
				SqlText(strMatter[2]),
				SqlText(strMatter[4]),
				SqlText(strMatter[3]),
				System.DateTime.Now.ToString(),
				SqlText(Session["uid"].ToString()),
				System.DateTime.Now.ToString(),
				SqlText(Session["uid"].ToString()),
				SqlText(strMatter[6]),
				SqlText(strMatter[5])
				);
			// The two header inserts run as one batch. 'TFO' uses strMatter[5] as 调出仓库 and
			// strMatter[6] as 调入仓库, and 'TFI' swaps the two. Both share document number
			// strMatter[1] and status 'OP'.
			try{Command.ExecuteNonQuery();}
			catch (Exception Error)
			{
				trans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+Error.Message.ToString());
				return -1;
			}
			//判断批次是否更新
			bool blBatch=false;
			// The 'TFOB' 批次更新 flag decides whether the document is confirmed once the details are
			// written.
			Command.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='TFOB'";	
			thedata=Command.ExecuteReader();
			if(thedata.Read())
			{
				if(thedata[0].ToString().ToUpper ()=="Y")//批次更新
					blBatch=true;
			}
			thedata.Close();
			//插入业务子表数据
			int iRow=1;
			for(i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					// The two detail rows mirror the headers: 调入仓库 and 调出仓库 swap between them, 数量
					// fills both quantity columns, and an empty 辅助量 is written as SQL null.
					Command.CommandText=string.Format("insert into 仓储库存_业务子表"+
						"(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调出仓库,地区编号 ,采购员)"+
						"values "+
						"('TFO','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}')",
						SqlText(strMatter[1]),
						iRow.ToString(),
						"",
						"null",
						SqlText(theDTable.Rows[i]["物料编号"].ToString()),
						SqlText(theDTable.Rows[i]["库存单位"].ToString()),
						SqlText(strMatter[6]),				
						theDTable.Rows[i]["数量"].ToString(),
						theDTable.Rows[i]["数量"].ToString(),
						"",
						"1",
						state,
						SqlText(theDTable.Rows[i]["原因码"].ToString()),
						SqlText(theDTable.Rows[i]["批号"].ToString()),
						(theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString()),
						SqlText(strMatter[5]),
						SqlText(theDTable.Rows[i]["归还厂址"].ToString()),
						SqlText(strMatter[7])
						)
						+ string.Format("insert into 仓储库存_业务子表"+
						"(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调出仓库,地区编号 ,采购员)"+
						"values "+
						"('TFI','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}')",
						SqlText(strMatter[1]),
						iRow.ToString(),
						"",
						"null",
						SqlText(theDTable.Rows[i]["物料编号"].ToString()),
						SqlText(theDTable.Rows[i]["库存单位"].ToString()),
						SqlText(strMatter[5]),				
						theDTable.Rows[i]["数量"].ToString(),
						theDTable.Rows[i]["数量"].ToString(),
						"",
						"1",
						state,
						SqlText(theDTable.Rows[i]["原因码"].ToString()),
						SqlText(theDTable.Rows[i]["批号"].ToString()),
						(theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString()),
						SqlText(strMatter[6]),
						SqlText(theDTable.Rows[i]["归还厂址"].ToString()),
						SqlText(strMatter[7]));
					try{Command.ExecuteNonQuery();}
					catch(Exception Error)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+Error.Message.ToString());
						trans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					iRow+=1;
				}
			}
			//批次更新时将单据状态置为结案
			if(blBatch==true)
			{
				// When batch update is on, the return is posted as its confirm page would: the TFO
				// and TFI headers are closed.
				Command.CommandText="exec pr_invAffirmSaved 'TFO', @docNo";
				// The document number is passed as a parameter, and clearing first leaves only
				// this parameter on the shared command.
				Command.Parameters.Clear();
				Command.Parameters.AddWithValue("@docNo",strMatter[1]);
				try{Command.ExecuteNonQuery();}
				catch(Exception Error)
				{
					trans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+Error.Message.ToString());
					return -1;
				}
			}
			// Reaching the commit means every statement succeeded; Page_Load treats the 0 returned
			// as success and reloads the frames.
			trans.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#endregion
			
	
		#region 代码
		/// <summary>
		/// Created with the page from the application setting; only AddSave opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent wires the handlers before base.OnInit raises Init. So
			// createreturn_main_downAdd_Init runs in this same phase, and the grid columns exist
			// before Page_Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createreturn_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.createreturn_main_downAdd_PreRender);

		}
		#endregion

		private void createreturn_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// The posted hidden values are registered again on every render, so they are posted
			// back with the next request.
			this.RegisterHiddenField ("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			this.RegisterHiddenField ("HiddenCommon",Request["HiddenCommon"]);
			this.RegisterHiddenField("HiddenDepot",Request["HiddenDepot"]);
			this.RegisterHiddenField("HiddenKind",Request["HiddenKind"]);
			this.RegisterHiddenField("HiddenKindArg",Request["HiddenKindArg"]);
		}

		private void createreturn_main_downAdd_Init(object sender, System.EventArgs e)
		{
			//页面属性初始赋值
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			this.DataGridPro1.PageSize=10000;
			this.DataGridPro1.szColumnsWidth="32,100,68,60,70,60,70,60";

			//DataGridPro多选定义
			strShowFileds=new string[10];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="物料名称";
			strShowFileds[3]="批号";
			strShowFileds[4]="归还厂址";
			strShowFileds[5]="库存单位";
			strShowFileds[6]="数量";
			strShowFileds[7]="辅助单位";
			strShowFileds[8]="辅助量";
			strShowFileds[9]="原因码";
			for (int i=0;i<=strShowFileds.GetUpperBound (0);i++)
			{
				BoundColumn bcTheColumn=new BoundColumn();
				bcTheColumn.HeaderText=strShowFileds[i].ToString ();
				switch (i)
				{
					// Only columns 0, 2, 5 and 7 get a DataField and show bound values;
					// DataGridPro_Text fills the rest with INPUT markup.
					case (0):
					case (2):
					case (5):
					case (7):
						//所有需要隐藏掉的字段要定义DataField，反之不需要
						bcTheColumn.DataField=strShowFileds[i].ToString ();
						break;
				}
				//关键字为必输字段
				if(i==0||i==1||i==6)
				{
					// The headers of columns 0, 1 and 6 (序号, 物料编号, 数量) get the MustFillItem style.
					bcTheColumn.HeaderStyle.CssClass="MustFillItem";
				}
				this.DataGridPro1.theDataGrid.Columns.Add(bcTheColumn);
			}
		}

	}
}
