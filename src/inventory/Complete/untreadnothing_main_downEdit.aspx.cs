/*
 * Lets a logged-in user edit the detail rows of one stock document with business code 7102. The
 * rows are kept as a DataTable in ViewState and shown in a DataGridPro as hand-built INPUT
 * elements named NameNRowM, where N is the row and M the column. On each postback the posted
 * inputs are copied back into the table (DataGridPro_TOtable), the changed cell is checked against
 * the database (DataGridPro_NumberToValue), and the grid is drawn again (DataGridPro_Text).
 * Picking a value from a lookup dialog takes two requests: the first stores the cell name in
 * ViewState KindCommon, and a later one reads the pick from Session thingNumber. Save rewrites the
 * header and all detail rows in one transaction.
 */
namespace brametra.inventory.Complete
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		untreadnothing_main_downEdit 的摘要说明。
	/// </summary>
	public class untreadnothing_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose inner theDataGrid gets its eleven bound columns in the Init handler.
		/// DataGridPro_Text then overwrites most cell texts with INPUT markup.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds eleven entries, and the index of each is the column number M used in NameNRowM
		/// cell names. The Init handler fills them with header names; DataGridPro_Init replaces
		/// them with SQL select expressions aliased to the same names.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the detail rows. The methods reload it from ViewState["theDTable"],
		/// which holds this same instance during the request, so edits made through this field are
		/// saved with the page without storing it again.
		/// </summary>
		protected DataTable theDTable;
		/// <summary>
		/// Used only by EidtSave, which opens it for one transaction and closes it again.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{

			// A request without a non-empty session uid goes to the login page before any grid
			// work is done.
			if((Session["uid"] == null) || (Session["uid"].ToString() == "")) 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// On first load the table is filled from the strNumber query value and drawn, and any
			// old dialog result is cleared so it cannot be applied to this page.
			if(!this.Page.IsPostBack)
			{
				if((Request.QueryString["strNumber"] != null)&&(Request.QueryString["strNumber"] != ""))
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				DataGridPro_Text();
                Session["thingNumber"] = null;
			}
			else
			{
				// On postback the posted inputs are copied into the table unless both a dialog
				// result and its target cell are waiting. In that case DataGridPro_InsertNumber
				// below loads and draws the table instead.
				if(Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			
			//已打开窗口的处理
			if(this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{ 
				// The last four characters of the stored cell name choose the column. For
				// Name3Row1 that is "Row1", and for the two-digit column in Name3Row10 it is
				// "ow10".
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{ 
					case  "Row1":
						//物料编号
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						// Both markers are cleared after use, so one dialog result is written only
						// once.
						Session["thingNumber"] = null;
						this.ViewState["KindCommon"] = null;
						break;
					case  "ow10":
						//原因码
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						this.ViewState["KindCommon"] = null;
						break;
					case  "Row5":
						//仓库
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"] = null;
						this.ViewState["KindCommon"] = null;
						break;
					case  "Row6":
						//批号
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						this.ViewState["KindCommon"] = null;
						break;
				}
			}

			//同一页面内的处理，打开什么窗口
			else if((Request[("HiddenCommon")] != null)&&(Request["HiddenCommon"].Length>4))
			{
				// HiddenCommon carries a cell name such as Name2Row5 from the posted form. It must
				// be longer than four characters so the four-character suffix can be taken.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case  "Row1":
						//物料编号
						Session["strWhere"]= "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"untreadnothing_main_downEdit");
						// Storing the cell name in ViewState is what lets the later postback that
						// carries the dialog result know which cell to fill.
						this.ViewState["KindCommon"] = Request["HiddenCommon"];

						break;
					case  "ow10":
						//原因码
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"untreadnothing_main_downEdit");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];

						break;
					case  "Row5":
						//仓库
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"untreadnothing_main_downEdit");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];

						break;
					case  "Row6":
						//批号
						theDTable = (DataTable)this.ViewState["theDTable"];
						for(int intsCount = 0;intsCount<theDTable.Rows.Count ;intsCount++)
						{
							if("Name" + intsCount.ToString() + "Row6" == Request[("HiddenCommon")])
							{
									Session["strWhere"]= "( 物料编号='"+SqlText(theDTable.Rows[intsCount]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(theDTable.Rows[intsCount]["仓库编号"].ToString())+"')";
							}
						}
							
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"untreadnothing_main_downEdit");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];

						break;
				}
			}	
			
			//对增加工具条按钮处理的处理
			if(Session["Event"] != null)
			{
				// Each handled case clears Session Event, so the toolbar action runs once.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation names a cell, and DataGridPro_DelRow compares it
						// with each row's Row0 cell name.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						// Adds a blank row. ShowDataGrid gives it the next number, and
						// DataGridPro_Text gives it input cells.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "EditSave":
						Session["Event"] = null;
						// EidtSave returns -1 when a check or a statement fails. The event is then
						// set to EidtSaveMiss and the top frame's form is submitted.
						if(EidtSave() == -1)
						{
							Session["Event"] = "EidtSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadnothing_top");
						}
						else
						{
							// On success the left frame is submitted again, and both main frames
							// load the show pages for the saved document number, strMatter[1].
							Session["Event"] = "ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].untreadnothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
						}
						break;
				}
			}
			//退出全部已选窗口后的清除
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		#region 操作DataGridPro表的全部自定义函数
		
		/// <summary>
		/// Doubles single quotes for use inside a quoted SQL literal. For example, a'b becomes
		/// a''b, and null becomes an empty string.
		/// </summary>
		private string SqlText(string strValue)
		{
			//单引号加倍，防止拼入SQL的值改变语句
			if(strValue == null)
				return "";
			return strValue.Replace("'","''");
		}

		/// <summary>
		/// Removes the row whose Row0 cell name equals strLocation and binds the grid again. With
		/// fewer than two rows nothing is removed, so this method never empties the table.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			
			theDTable = (DataTable)this.ViewState["theDTable"];

			//从最后的一个空行中删除并不真正删除。
			if(theDTable.Rows.Count<2)
				return;

			for(int intsCount = 0;intsCount<theDTable.Rows.Count ;intsCount++)
			{
				if("Name" + intsCount.ToString() + "Row0" == strLocation)
				{
					theDTable.Rows.RemoveAt(intsCount);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		/// <summary>
		/// Writes a value picked in a dialog into the column named by the suffix of strLocation.
		/// Item, warehouse and batch values then go through the same lookups as typed values; the
		/// reason code is stored without them. The grid is drawn again at the end.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation, string strNumber)
		{
			theDTable = (DataTable)this.ViewState["theDTable"];

			for(int intsCount = 0; intsCount < theDTable.Rows.Count ;intsCount++)
			{
				if("Name" + intsCount.ToString() + "Row1" == strLocation)
				{
					theDTable.Rows[intsCount]["物料编号"] = strNumber ;
					DataGridPro_NumberToValue(strLocation);								
				}
				if("Name" + intsCount.ToString() + "Row5" == strLocation)
				{
					theDTable.Rows[intsCount]["仓库编号"] = strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name" + intsCount.ToString() + "Row10" == strLocation)
				{
					theDTable.Rows[intsCount]["原因码"] = strNumber;
				}
				if("Name" + intsCount.ToString() + "Row6" == strLocation)
				{
					// The marker value coming back from the batch dialog is stored as an empty
					// batch.
					theDTable.Rows[intsCount]["批号"] = (strNumber=="**********"?"":strNumber);
					DataGridPro_NumberToValue(strLocation);
				}
			}
			DataGridPro_Text();
				
		}
		/// <summary>
		/// Checks and fills in the row whose cell strLocation names, in this order: item (Row1 or
		/// Row2), warehouse (Row5), batch (Row5 or Row6), stock quantity (Row5, Row6 or Row7) and
		/// reason code (Row10). Every failed check shows an alert, clears the bad field or the
		/// whole row, and returns, so the later checks are skipped. DBZenberia results are read by
		/// their table names in theDataSet.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia objClass = new DBZenberia();
			theDTable = (DataTable)this.ViewState["theDTable"];

			for(int intsCount=0;intsCount < theDTable.Rows.Count;intsCount ++)
			{
				string strSql;
				if(("Name" + intsCount.ToString()+"Row1" == strLocation)||("Name" + intsCount.ToString()+"Row2" == strLocation))
				{
					// An emptied item code wipes every column of the row, including 序号, which
					// ShowDataGrid numbers again on the next draw.
					if(theDTable.Rows[intsCount]["物料编号"].ToString() == "")
					{
						for(int intClearNumber = 0;intClearNumber < theDTable.Columns.Count;intClearNumber++)
						{
							theDTable.Rows[intsCount][intClearNumber] = System.DBNull.Value;
						}
						return;
					}
					// Two rows are duplicates only when item, warehouse and batch are all
					// non-empty and equal. The item code of the row being checked is then blanked.
					// Example: rows 0 and 2 match, so the message names rows 1 and 3.
					for(int intRepeat = 0; intRepeat < theDTable.Rows.Count; intRepeat++)
					{
						if(theDTable.Rows[intsCount]["批号"].ToString() != "" && theDTable.Rows[intsCount]["批号"].ToString()==theDTable.Rows[intRepeat]["批号"].ToString()
							&&  theDTable.Rows[intsCount]["仓库编号"].ToString() != "" && theDTable.Rows[intRepeat]["仓库编号"].ToString()==theDTable.Rows[intsCount]["仓库编号"].ToString()
							&& theDTable.Rows[intRepeat]["物料编号"].ToString() != "" && theDTable.Rows[intsCount]["物料编号"].ToString()==theDTable.Rows[intRepeat]["物料编号"].ToString()
							&& intsCount != intRepeat)
						{	
							theDTable.Rows[intsCount]["物料编号"] = "";
							//把计算机与实际一致
							intRepeat ++; 
							intsCount ++;
							JSUtil.Alert(this, "第" + intsCount.ToString() + "行与第" + intRepeat.ToString() + "行资料重复，请重新输入！");
							return;
						}
					}
					// An item whose control record has 使用状态 4 is rejected and the whole row is
					// cleared.
					strSql = "SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='" + SqlText(theDTable.Rows[intsCount]["物料编号"].ToString()) + "'";
					if(objClass.ExecuteSelectCommand(strSql,@" 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(intsCount + 1) + "行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[intsCount][j] = System.DBNull.Value;
						}
						return;
					}

					// The item must exist with 库存 'S'. Its stock unit, default warehouse and
					// auxiliary unit are copied into the row, replacing any warehouse already
					// entered.
					strSql = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='" + SqlText(theDTable.Rows[intsCount]["物料编号"].ToString()) + "'";
					if(objClass.ExecuteSelectCommand(strSql,@"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(intsCount + 1) + "行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[intsCount][j] = System.DBNull.Value;
						}
						return;
					}
					DataTable myTable = objClass.theDataSet.Tables[@"物料档案_基本档案_物料编号"];
					theDTable.Rows[intsCount]["单位"] = myTable.Rows[0]["库存单位"];
					theDTable.Rows[intsCount]["仓库编号"] = myTable.Rows[0]["缺省仓库"];
					
					//增加辅助单位量控制
					theDTable.Rows[intsCount]["辅助单位"] = myTable.Rows[0]["辅助单位"];

					// When 批次管理 is true, a null or marker batch becomes empty so the user must
					// enter one, and IFDataFull rejects an empty batch. Otherwise the batch is set
					// to the marker, which DataGridPro_Text shows read-only.
					strSql = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(theDTable.Rows[intsCount]["物料编号"].ToString()) + "'";
					objClass.ExecuteSelectCommand(strSql,@"物料档案_控制档案_批次管理_辅助量控制");
					myTable = objClass.theDataSet.Tables[@"物料档案_控制档案_批次管理_辅助量控制"];
					if(myTable.Rows.Count>0)
					{
						if(myTable.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							if((theDTable.Rows[intsCount]["批号"].ToString() == "**********")||(theDTable.Rows[intsCount]["批号"]==System.DBNull.Value))
							{
								theDTable.Rows[intsCount]["批号"] = "";
							}
						}
						else
						{
							theDTable.Rows[intsCount]["批号"] = "**********";
						}
						// When 辅助量控制 is true, a null auxiliary quantity starts at 0, which shows
						// as an editable blank and which IFDataFull rejects until it is changed.
						// Otherwise the quantity is null and shows read-only.
						if(myTable.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							if(theDTable.Rows[intsCount]["辅助量"]==System.DBNull.Value)
							{
								theDTable.Rows[intsCount]["辅助量"]=0;
							}
						}
						else
						{
							theDTable.Rows[intsCount]["辅助量"] = System.DBNull.Value;
							//把辅助单位设为空
							theDTable.Rows[intsCount]["辅助单位"] = "";
						}
					}
				}
				//查仓库是否存在及你是否有权限
				if("Name" + intsCount.ToString()+"Row5" == strLocation && theDTable.Rows[intsCount]["仓库编号"].ToString() != "")
				{
					for(int intRepeat = 0; intRepeat < theDTable.Rows.Count; intRepeat++)
					{
						if(theDTable.Rows[intsCount]["批号"].ToString() != "" && theDTable.Rows[intsCount]["批号"].ToString()==theDTable.Rows[intRepeat]["批号"].ToString()
							&&  theDTable.Rows[intsCount]["仓库编号"].ToString() != "" && theDTable.Rows[intRepeat]["仓库编号"].ToString()==theDTable.Rows[intsCount]["仓库编号"].ToString()
							&& theDTable.Rows[intRepeat]["物料编号"].ToString() != "" && theDTable.Rows[intsCount]["物料编号"].ToString()==theDTable.Rows[intRepeat]["物料编号"].ToString()
							&& intsCount != intRepeat)
						{	
							theDTable.Rows[intsCount]["仓库编号"] = "";
							//把计算机与实际一致
							intRepeat ++; 
							intsCount ++;
							JSUtil.Alert(this, "第" + intsCount.ToString() + "行与第" + intRepeat.ToString() + "行资料重复，请重新输入！");
							return;
						}
					}
					strSql = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[intsCount]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
					if(objClass.ExecuteSelectCommand(strSql,@"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[intsCount]["仓库编号"] = "";
						return;
					}
				}

				//对批次进行查找

				if(("Name" + intsCount.ToString()+"Row6" == strLocation  ||  "Name" + intsCount.ToString()+"Row5" == strLocation)
					&& (theDTable.Rows[intsCount]["仓库编号"].ToString() != ""   && theDTable.Rows[intsCount]["批号"].ToString() != "")&& theDTable.Rows[intsCount]["批号"].ToString() != "**********")
				{
					for(int intRepeat = 0; intRepeat < theDTable.Rows.Count; intRepeat++)
					{
						if(theDTable.Rows[intsCount]["批号"].ToString() != "" && theDTable.Rows[intsCount]["批号"].ToString()==theDTable.Rows[intRepeat]["批号"].ToString()
							&&  theDTable.Rows[intsCount]["仓库编号"].ToString() != "" && theDTable.Rows[intRepeat]["仓库编号"].ToString()==theDTable.Rows[intsCount]["仓库编号"].ToString()
							&& theDTable.Rows[intRepeat]["物料编号"].ToString() != "" && theDTable.Rows[intsCount]["物料编号"].ToString()==theDTable.Rows[intRepeat]["物料编号"].ToString()
							&& intsCount != intRepeat)
						{	
							theDTable.Rows[intsCount]["批号"] = "";
							//把计算机与实际一致
							intRepeat ++; 
							intsCount ++;
							JSUtil.Alert(this, "第" + intsCount.ToString() + "行与第" + intRepeat.ToString() + "行资料重复，请重新输入！");
							return;
						}
					}
					strSql=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[intsCount]["物料编号"].ToString()),SqlText(theDTable.Rows[intsCount]["批号"].ToString()),SqlText(theDTable.Rows[intsCount]["仓库编号"].ToString()));
					objClass.ExecuteSelectCommand(strSql,@"仓储库存_物料数量");
					// count(*) comes back as a SQL int, so the unboxing cast to int matches.
					if(((int)(objClass.theDataSet.Tables[@"仓储库存_物料数量"].Rows[0]["名称"]))<1)
					{
						theDTable.Rows[intsCount]["批号"]="";
						JSUtil.Alert(this,"第" + System.Convert.ToString(intsCount + 1)  + "行物料仓库档无此批号！");
						return;
					}
					
					// Cleared before the quantity check below uses the table name 仓储库存_物料数量 again.
					objClass.theDataSet.Tables[@"仓储库存_物料数量"].Clear();
				}

				//判断数量是否足够
				if((("Name" + intsCount.ToString()+"Row5" == strLocation||"Name" + intsCount.ToString()+"Row6" == strLocation||"Name" + intsCount.ToString()+"Row7" == strLocation)) && ( theDTable.Rows[intsCount]["退制数量"].ToString()!="" && theDTable.Rows[intsCount]["仓库编号"].ToString()!="" && theDTable.Rows[intsCount]["批号"].ToString()!="" ))
				{
					strSql="Select 现有量控制 From  系统数据_业务控制  where 业务编号='7102'";
					objClass.ExecuteSelectCommand(strSql,@"系统数据_业务控制");
					//如果不检查现存量
					if(objClass.theDataSet.Tables[@"系统数据_业务控制"].Rows[0][0].ToString()=="N")
					{
						return;
					}
					
					strSql=string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlText(theDTable.Rows[intsCount]["物料编号"].ToString()),SqlText(theDTable.Rows[intsCount]["批号"].ToString()==""?"**********":theDTable.Rows[intsCount]["批号"].ToString()),SqlText(theDTable.Rows[intsCount]["仓库编号"].ToString()));
					// If no stock row is found, dMo stays 0, so any positive quantity fails.
					// Example: stock 5 and quantity 8 give the alert showing 5.
					double dMo = 0;
					
					objClass.ExecuteSelectCommand(strSql,@"仓储库存_物料数量");
					if(objClass.theDataSet.Tables[@"仓储库存_物料数量"].Rows.Count>0)
					{
						// The unboxing casts here and below need 现有数量 and 退制数量 to hold doubles.
						dMo = (double)(objClass.theDataSet.Tables[@"仓储库存_物料数量"].Rows[0]["现有数量"]);
					}
					
					//同时判断一下批次管理
					if(dMo < (double)(theDTable.Rows[intsCount]["退制数量"]))
					{
						JSUtil.Alert(this, "第" + System.Convert.ToString(intsCount + 1) + "行的“" + theDTable.Rows[intsCount]["物料编号"].ToString() + "”物料库存量只有：" + dMo.ToString() + "");
						// After the alert the quantity is cleared only when 批次更新 for 7102 is 'Y'.
						// Otherwise the larger quantity stays and only the alert is shown.
						strSql = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";
						objClass.theDataSet.Tables["系统数据_业务控制"].Clear();
						objClass.ExecuteSelectCommand(strSql,@"系统数据_业务控制");
						if(objClass.theDataSet.Tables[@"系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
						{
							theDTable.Rows[intsCount]["退制数量"] = System.DBNull.Value;
						}
					}
				}

				//判断原因码是否存在
				if("Name" + intsCount.ToString() + "Row10" == strLocation && theDTable.Rows[intsCount]["原因码"].ToString() != "")
				{
					strSql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[intsCount]["原因码"].ToString()) + "'";
					if(objClass.ExecuteSelectCommand(strSql,@"基础信息_原因码表") < 1)
					{
						JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
						theDTable.Rows[intsCount]["原因码"] = "";
					}
				}

			}
		}

		/// <summary>
		/// Copies each posted NameNRowM input into row N of theDTable. 行号 is converted to Int16 and
		/// the quantities to Single; a bad number shows an alert, and for 退制数量 the value is also
		/// cleared. A cell named by HiddenCommonLocation in this row is checked as soon as the row
		/// is copied. Nothing happens if ViewState holds no table.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["theDTable"] == null)
				return;
			theDTable = (DataTable)this.ViewState["theDTable"];

			for(int intsCount = 0;intsCount < DataGridPro1.theDataGrid.Items.Count;intsCount++)
			{
				theDTable.Rows[intsCount]["物料编号"]= Request.Form["Name" + intsCount.ToString()+"Row1"];
				theDTable.Rows[intsCount]["生产订单号"] = Request.Form["Name" + intsCount.ToString()+"Row2"];
				if(Request.Form["Name" + intsCount.ToString()+"Row3"] != "")
				{
					try
					{
						theDTable.Rows[intsCount]["行号"] = System.Convert.ToInt16(Request.Form["Name" + intsCount.ToString()+"Row3"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + System.Convert.ToString(intsCount + 1) + "行的行号类型出错，请重新输入！");
					}

				}
				else
				{
					theDTable.Rows[intsCount]["行号"] = System.DBNull.Value;
				}
				theDTable.Rows[intsCount]["仓库编号"] = Request.Form["Name" + intsCount.ToString()+"Row5"];
				// If the stored batch is null or the marker, the posted value is taken as it is.
				// Otherwise a posted marker is turned into an empty batch.
				if((theDTable.Rows[intsCount]["批号"] == System.DBNull.Value)||(theDTable.Rows[intsCount]["批号"].ToString() == "**********"))
				{
					theDTable.Rows[intsCount]["批号"]= Request.Form["Name" + intsCount.ToString()+"Row6"];
				}
				else
				{
					theDTable.Rows[intsCount]["批号"]= (Request.Form["Name" + intsCount.ToString()+"Row6"]=="**********"?"":Request.Form["Name" + intsCount.ToString()+"Row6"]);
				}
				if(Request.Form["Name" + intsCount.ToString()+"Row7"] != "")
				{

					try
					{
						theDTable.Rows[intsCount]["退制数量"] = System.Convert.ToSingle(Request.Form["Name" + intsCount.ToString()+"Row7"]);
						// A quantity that converts to 0 is stored as null, so IFDataFull treats it
						// as missing.
						if(theDTable.Rows[intsCount]["退制数量"].ToString() == "0")
						{
							theDTable.Rows[intsCount]["退制数量"] = System.DBNull.Value;
						}
					}
					catch
					{
						theDTable.Rows[intsCount]["退制数量"] = System.DBNull.Value;
						JSUtil.Alert(this,"第" + System.Convert.ToString(intsCount + 1) + "行退制数量类型出错，请重新输入！");
					}
				}
				else
				{
					theDTable.Rows[intsCount]["退制数量"] = System.DBNull.Value;
				}
				if(Request.Form["Name" + intsCount.ToString()+"Row9"] != "")
				{
					try
					{
						theDTable.Rows[intsCount]["辅助量"] = System.Convert.ToSingle(Request.Form["Name" + intsCount.ToString()+"Row9"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + System.Convert.ToString(intsCount + 1) + "行辅助量类型型出错，请重新输入！");
					}

				}
				else if(theDTable.Rows[intsCount]["辅助量"] != System.DBNull.Value)
				{
					theDTable.Rows[intsCount]["辅助量"] = 0;
				}
				theDTable.Rows[intsCount]["原因码"] = Request.Form["Name" + intsCount.ToString()+"Row10"];
				if(Request["HiddenCommonLocation"] != null)
				{
					if(Request["HiddenCommonLocation"].ToString() == "Name" + intsCount.ToString()+"Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + intsCount.ToString()+"Row5"  || Request["HiddenCommonLocation"].ToString() == "Name" + intsCount.ToString()+"Row6"|| Request["HiddenCommonLocation"].ToString() == "Name" + intsCount.ToString()+"Row7"|| Request["HiddenCommonLocation"].ToString() == "Name" + intsCount.ToString()+"Row10")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());	
					}
				}
			}
		}
		
		/// <summary>
		/// Replaces the header names in strShowFileds with select expressions aliased to the same
		/// names and in the same order. This keeps the query columns lined up with grid columns 0
		/// to 10 and with the cell names. 序号 is loaded from 采购订单行号, but ShowDataGrid overwrites it.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			//设定要显示的列的列表
			strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1] = "仓储库存_业务子表.物料编号";
			strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7] = "仓储库存_业务子表.采购数量  as  退制数量";
			strShowFileds[8] = "物料档案_数量档案.辅助单位";
			strShowFileds[9] = "仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[10] = "仓储库存_业务子表.原因码";

			string strSql;
			strSql = @"select   ";
			strSql += strShowFileds[0];
			for(int intCommand=1;intCommand<=strShowFileds.GetUpperBound(0);intCommand++)
			{
				strSql += "," + strShowFileds[intCommand];
			}
			//把字段列表转成字段型，并CodeBehind：把DataGrid1的绑定
			strSql += @"  from  仓储库存_业务子表 left  outer  join   物料档案_数量档案  on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)  where 仓储库存_业务子表.业务编号='7102'  and  仓储库存_业务子表.单据编号='"+ SqlText(strID) +"'";
			DBZenberia objClass = new DBZenberia();
			objClass.ExecuteSelectCommand(strSql,@"仓储库存_业务子表");
			theDTable = objClass.theDataSet.Tables[@"仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			// The table is stored in ViewState so that later postbacks work on it.
			this.ViewState["theDTable"] = theDTable;
		}
		/// <summary>
		/// Numbers column 0 from 1 in row order before binding. For example, after the second of
		/// three rows is deleted, the remaining rows read 1 and 2.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			for(int intsCount=1;intsCount<=DT.Rows.Count;intsCount++)
			{
				DT.Rows[intsCount-1][0]=intsCount;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Binds the grid again, then rewrites each cell as raw INPUT markup named NameNRowM so the
		/// values post back under the names DataGridPro_TOtable reads. Cells 0, 4 and 8 keep their
		/// bound text. Values are HTML-encoded before they go into value attributes.
		/// </summary>
		private void DataGridPro_Text()
		{
			//将记录中的内容显示在对应的工作列表中
			ShowDataGrid(theDTable);
			string strLocation="";
			//改变数据表面的显示效果
			//在此处理每一个栏目中的样子
			//使每一个行都按指定风格显示
			int intRow;
			int intCell;
			for(intRow=0;intRow<DataGridPro1.theDataGrid.Items.Count;intRow++)
			{
				for(intCell=0;intCell<DataGridPro1.theDataGrid.Columns.Count;intCell++)
				{
					strLocation = "Name" + intRow.ToString() + "Row" + intCell.ToString();
					// Cell 0 gets the id NameNRow0, the name DataGridPro_DelRow compares with.
					if(intCell == 0)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[intRow].Cells[0]).Attributes.Add( "onclick", "Color_OnClick(this)");
						((WebControl)DataGridPro1.theDataGrid.Items[intRow].Cells[0]).Attributes.Add( "onblur", "Color_Onblur(this)");
						((WebControl)DataGridPro1.theDataGrid.Items[intRow].Cells[0]).Attributes.Add( "id", strLocation);
						((WebControl)DataGridPro1.theDataGrid.Items[intRow].Cells[0]).Style.Add("TEXT-ALIGN","center");
					}
					if(intCell == 0 || intCell == 4 || intCell == 8)//要color的内容
					{
						((WebControl)DataGridPro1.theDataGrid.Items[intRow].Cells[intCell]).BackColor  = Color.LightBlue;
					}

					// Yellow cells with a double-click handler are the ones that have a lookup
					// dialog: item (1), warehouse (5), batch (6) and reason code (10).
					if(intCell == 1)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + "\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('" + strLocation + "')\"   OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"   OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\">";
					}
					if(intCell == 2)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + "\" type=\"text\">";
					}
					if(intCell == 3)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = @"<INPUT name=""" + strLocation + @""" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center"" value=""" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + @"""  type=""text""  >";
					}
					else if(intCell == 5)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + "\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('" + strLocation + "')\"   OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"  OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\">";
					}
					if(intCell == 6)
					{
						// A null or marker batch shows as a read-only marker with no change
						// handlers. The marker is posted back, and DataGridPro_TOtable keeps it.
						if((theDTable.Rows[intRow]["批号"] == System.DBNull.Value)||(theDTable.Rows[intRow]["批号"].ToString() == "**********"))
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"" + "**********" + "\"   type=\"text\">";
						}
						else
						{

							DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + "\"  type=\"text\" onchange=\"return DataGridPro_onchange('" + strLocation + "')\"   OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"   OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\" >";
						}
					}
					if(intCell == 7)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = @"<INPUT name=""" + strLocation + @""" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right"" value=""" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + @"""  type=""text"" onchange=""return DataGridPro_onchange('" + strLocation + @"')""  OnFocus=""return  DataGridPro_OnFocus('" + strLocation + @"')"">";
					}
					if(intCell == 9)
					{
						// A null auxiliary quantity shows read-only, and a 0 shows as an empty
						// editable box.
						if(theDTable.Rows[intRow]["辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + "\"  type=\"text\">";
						}
						else
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text =@"<INPUT name=""" + strLocation + @"""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right""  value=""" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()=="0"?"":theDTable.Rows[intRow][intCell].ToString()) + @"""  type=""text"">";
						}
					}
					if(intCell == 10)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[intCell].Text = "<INPUT name=\"" + strLocation + "\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"" + Server.HtmlEncode(theDTable.Rows[intRow][intCell].ToString()) + "\"  type=\"text\"   onchange=\"return DataGridPro_onchange('" + strLocation + "')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"  OnFocus=\"return  DataGridPro_OnFocus('" + strLocation + "')\">";
					}
				}
			}
		}

		/// <summary>
		/// Returns true when saving must stop. That happens at the first row with an item that
		/// lacks a warehouse, a batch (unless it has the marker) or a quantity, or that has an
		/// auxiliary quantity of 0. It also happens when no row has an item. Rows with an empty
		/// item are ignored. Alerts use 1-based numbers: row index 2 is reported as row 3.
		/// </summary>
		private bool IFDataFull()
		{
			bool bNull = true;
			for(int intsCount = 0; intsCount < theDTable.Rows.Count; intsCount++)
			{
				if (theDTable.Rows[intsCount]["物料编号"].ToString()!="")
				{
					bNull = false;
					if(theDTable.Rows[intsCount]["仓库编号"].ToString() == "")
					{
						intsCount ++;
						JSUtil.Alert(this, "第" + intsCount.ToString() + "行的仓库编号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[intsCount]["批号"].ToString() != "**********" &&
						theDTable.Rows[intsCount]["批号"].ToString() == "")
					{
						intsCount ++;
						JSUtil.Alert(this, "第" + intsCount.ToString() + "行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[intsCount]["退制数量"].ToString() == "")
					{
						intsCount ++;
						JSUtil.Alert(this, "第" + intsCount.ToString() + "行的退制数量不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[intsCount]["辅助量"] != System.DBNull.Value && theDTable.Rows[intsCount]["辅助量"].ToString() == "0")
					{
						intsCount ++;
						JSUtil.Alert(this, "第" + intsCount.ToString() + "行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if(bNull)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return bNull;
		}

		/// <summary>
		/// Returns -1 if the checks or any statement fail, and 0 otherwise. In one transaction it
		/// updates the header with the date and business unit from strMatter[2] and [3] plus the
		/// change time and user, then deletes every detail row of document strMatter[1]. It then
		/// inserts one row for each row that has an item, so blank rows are dropped. On an
		/// exception the transaction is rolled back and the connection closed.
		/// </summary>
		private int EidtSave()
		{

			if(IFDataFull())
			{
				return -1;
			}
			
			//将数据从表中调出，也可以逐条存储。
			string remark ="";

			SqlCommand objCmd = new SqlCommand();
			objCmd.Connection = this.sqlConnection1;

			String[] strMatter = (string[])Session["strMatter"];

			sqlConnection1.Open();
			objCmd.Transaction = sqlConnection1.BeginTransaction();
			objCmd.CommandText=string.Format("update   仓储库存_业务主表  set  单据日期='{0}', 业务单位='{1}',修改日期='{2}',修改人='{3}'  where 业务编号='7102'  and   单据编号='{4}' ",SqlText(strMatter[2]),SqlText(strMatter[3]),System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),SqlText(strMatter[1]));
			try
			{
				objCmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				objCmd.Transaction.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + e.Message.ToString());
				return -1;
			}
			objCmd.CommandText = "delete  from   仓储库存_业务子表    where  业务编号='7102'  and  单据编号='" + SqlText(strMatter[1]) + "'";
			try
			{
				objCmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				objCmd.Transaction.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"对仓储库存_业务子表操作失败，失败原因：" + e.Message.ToString());
				return -1;
			}

			// m numbers the inserted rows one after another and skips blank rows. For example,
			// rows A, blank, B are saved with 行号 1 and 2.
			int m=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					// 退制数量 is written unquoted into both 数量 and 采购数量, and an empty 行号 or 辅助量
					// becomes SQL null. Fixed values fill 组号 '71', 数据类型 'R', 影响成本 'N' and 采购库存比 1,
					// and 是否检验 gets remark.
					objCmd.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7102','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})",SqlText(strMatter[1]),m.ToString(),SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString(),SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["单位"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()),theDTable.Rows[i]["退制数量"].ToString(),theDTable.Rows[i]["退制数量"].ToString(),"71","1",remark,SqlText(theDTable.Rows[i]["原因码"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString());
					try
					{
						objCmd.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + e.Message.ToString());
						objCmd.Transaction.Rollback();
						this.sqlConnection1.Close();
						return -1;
					}
					m++;
				}

			}
			// The commit comes only after every insert has succeeded, so a failure leaves the old
			// detail rows in place.
			objCmd.Transaction.Commit();
			sqlConnection1.Close();

			return 0;
		}

		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Load, Init and PreRender handlers before base.OnInit
		/// raises Init, so the Init handler runs for this request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN：该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.untreadnothing_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.untreadnothing_main_downEdit_PreRender);
		}
		#endregion

		/// <summary>
		/// Builds the eleven grid columns on every request, before Page_Load, and creates
		/// strShowFileds, which DataGridPro_Init later overwrites. Only 序号, 单位 and 辅助单位 get a
		/// DataField; DataGridPro_Text fills the other cells. The width list has one entry per
		/// column, and the headers of columns 0, 1, 5 and 7 get the MustFillItem class.
		/// </summary>
		private void untreadnothing_main_downEdit_Init(object sender, System.EventArgs e)
		{
				DataGridPro1.bAllowSelection = false;
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.PageSize = 10000;
				DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
				strShowFileds = new String[11];
				//设定要显示的列的列表
				strShowFileds[0] = "序号";
				strShowFileds[1] = "物料编号";
				strShowFileds[2] = "生产订单号";
				strShowFileds[3] = "行号";
				strShowFileds[4] = "单位";
				strShowFileds[5] = "仓库编号";
				strShowFileds[6] = "批号";
				strShowFileds[7] = "退制数量";
				strShowFileds[8] = "辅助单位";
				strShowFileds[9] = "辅助量";
				strShowFileds[10] = "原因码";

				BoundColumn myBoundColumn = null;
				for(int intCommand=0;intCommand<=strShowFileds.GetUpperBound(0);intCommand++)
				{
					myBoundColumn = new BoundColumn();
					myBoundColumn.HeaderText = strShowFileds[intCommand];
					if(intCommand == 8 || intCommand == 4 || intCommand == 0)
					{
						myBoundColumn.DataField = strShowFileds[intCommand];
					}
					if(intCommand == 0 || intCommand == 1 || intCommand == 5 || intCommand == 7)
					{
						myBoundColumn.HeaderStyle.CssClass = "MustFillItem";
					}
					DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
				}

		}

		/// <summary>
		/// Registers the two hidden fields again with the posted values, so every drawn form has
		/// them for the next postback.
		/// </summary>
		private void untreadnothing_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}
	}
}
