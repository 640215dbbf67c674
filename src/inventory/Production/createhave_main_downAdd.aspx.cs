/*
 * Runs the lower frame of a framed page for entering a new 8101 issue slip as an editable grid.
 * The lines live in a DataTable kept in ViewState["theDTable"]. Each postback copies the posted
 * inputs back into it, validates the edited cell against the database, and re-renders every cell
 * as an HTML input named "Name{row}Row{column}". Double-clicking a cell opens a chooser dialog;
 * the pick comes back through Session["thingNumber"] and is written into the cell named in
 * ViewState["KindCommon"]. Other frames drive add-row, delete-row and save through
 * Session["Event"]. The save writes the header, lines and lot quantities in one transaction.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
namespace brametra.inventory.Production
{
	/// <summary>
	/// createhave_main_downAdd: 领料/退料单 page the first commit opens but lacks, written after createhave_main_downEdit (保存 as a new slip).
	/// </summary>
	public class createhave_main_downAdd : System.Web.UI.Page
	{
		

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Used only by AddSave, which opens it, runs a transaction on it and closes it on every
		/// exit.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Created in the Init handler as the 13 column headers. On first load DataGridPro_Init
		/// overwrites the entries with SQL select expressions in the same order, so index j always
		/// means grid column j.
		/// </summary>
		protected string[]  strShowFileds;	
		/// <summary>
		/// The same object is stored in ViewState. Changes made to it later in a request are what
		/// the next postback reads back.
		/// </summary>
		protected DataTable theDTable;

		private static string SqlText(string strValue)  //  SQL 字符串常量转义
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal. A null
			// value gives an empty string.
			return strValue==null?"":strValue.Replace("'","''");
		}

		private static string JsText(string strValue)
		{
			// Backslashes are escaped first, so the backslashes added by the later replacements
			// are not doubled again. Angle brackets become hex escapes, so the text adds no markup
			// to the emitted script block. It expects a non-null value.
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}
	
		/// <summary>
		/// Order per request: the login check, then loading or refreshing the table, then either
		/// applying a pending dialog pick or opening a dialog, then any command posted by another
		/// frame, and finally clearing the hidden fields in the browser.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if( Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;

			}
			if(!Page.IsPostBack)
			{
				// A new slip starts from the columns of the edit query with one empty line.
				DataGridPro_Init("");
				theDTable.Rows.Add(theDTable.NewRow());
			



				DataGridPro_Text();//加载DataGridPro后重新计算  时 必须调用

				// Drops any pick left in the session by an earlier page, so it is not applied to
				// this new grid.
				Session["thingNumber"]=null;
			}
			else
			{
                // While a dialog pick is pending, the posted form is not copied into the table.
                // DataGridPro_InsertNumber reloads the table from ViewState itself.
                if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
                   DataGridPro_TOtable();

					DataGridPro_Text();
				} 
			}
			  

			//////////////////////////////////////////////////////////

			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters select the column. For example, "Name2Row3" gives
				// "Row3", and "Name0Row10" gives "ow10", which is why the reason-code case is
				// spelled that way.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{

				case "Row1":  //  生产单号
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					// Both keys are cleared once the pick is applied, so a later postback does not
					// write the same value again.
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				case "Row3": //  物料
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				case "ow10": //  原因码
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				case "Row5": //  仓库
					// The warehouse dialog returns a string array, and its first element is the
					// code.
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				case "Row6": //  批号
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				}
			}
			else if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"].Length>4)
			{
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
				case "Row1": //  生产单号
					JSUtil.OpenDialog(this,"produce_choose.aspx",600,400,"createhave_main_downAdd");
					// Remembering the cell name lets the postback that follows the dialog route
					// the Session["thingNumber"] pick to this cell.
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				case "Row3": //  物料
					theDTable=(DataTable)ViewState["theDTable"];

					for(int i=0;i<theDTable.Rows.Count;i++)
					{
                        if("Name"+i.ToString()+"Row3"==Request["HiddenCommon"])
						{
							// Limits the material dialog, through Session["strWhere"], to this
							// row's production order and line. An empty line number becomes 0, so
							// the SQL stays well formed.
							Session["strWhere"]="   生产控制_限额领料.生产订单号='"+SqlText(theDTable.Rows[i]["生产订单号"].ToString())+"' and  生产控制_限额领料.生产订单行号="+(theDTable.Rows[i]["行号"].ToString()==""?"0":theDTable.Rows[i]["行号"].ToString());

						}			    

					}

					JSUtil.OpenDialog(this,"thing_choose.aspx",380,400,"createhave_main_downAdd");
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				case "ow10": //  原因码
					JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"createhave_main_downAdd");
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				case "Row5": //  仓库	
					JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createhave_main_downAdd");
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				case "Row6": //  批号
					theDTable=(DataTable)ViewState["theDTable"];

					for(int i=0;i<theDTable.Rows.Count;i++)
					{
                       if("Name"+i.ToString()+"Row6"==Request["HiddenCommon"])
						{
							// Limits the lot dialog to lots of this row's material in this row's
							// warehouse.
							Session["strWhere"]="( 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"')";

						}			    

					}
					JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"createhave_main_downAdd");
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;

				}
			}
			if(Session["Event"]!=null)
			{

				// Each command is cleared before or while it runs, so a refresh of this frame does
				// not repeat it.
				switch(Session["Event"].ToString())
				{
				case "DelRow":

					// HiddenCommonLocation carries the id of the row's first cell, "Name{i}Row0",
					// which DataGridPro_Text assigned.
					DataGridPro_DelRow(Request["HiddenCommonLocation"]);
					DataGridPro_Text();

					Session["Event"]=null;
					break;
				case "AddRow":
					theDTable.Rows.Add(theDTable.NewRow());

					// ShowDataGrid renumbers column 0, and DataGridPro_Text then rebuilds the
					// inputs, including the new blank row.
					ShowDataGrid(theDTable);
                    DataGridPro_Text();

				
					Session["Event"]=null;
					break;
				case "AddSave":

					// Cleared before saving, so a failed save is not retried automatically on the
					// next load.
					Session["Event"]=null;
					if(AddSave()==-1)
					{

                        Session["Event"]="AddSaveMiss";
						// On failure the top frame is resubmitted with "AddSaveMiss", and this
						// grid keeps its data for correction.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createhave_top");
					}
					else
					{
                        Session["Event"]="ShowAll";
						Session["EventArg"]="Yes{************}";
						// On success the left frame is resubmitted, and both main frames reload
						// the saved slip by its number, strMatter[1].
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createhave_left.submit();\n parent.frames[\"frame_main_top\"].location=\"createhave_main_topShow.aspx?strNumber="+Server.UrlEncode(((String[])Session["strMatter"])[1])+"\"");
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createhave_main_downShow.aspx?strNumber="+Server.UrlEncode(((String[])Session["strMatter"])[1])+"\"");


					}
					break;
				}

			}

			// Emptying the hidden fields in the browser stops the next postback from replaying the
			// same dialog request or deletion.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		private void DataGridPro_DelRow(string strLocation)   //  删除一行
		{
			theDTable=(DataTable)ViewState["theDTable"];

			// The grid always keeps at least one row, so deleting from a one-row grid does
			// nothing.
			if(theDTable.Rows.Count<2)  //  如果只剩一行，则不执行删除
			{
				return;
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
                // Rows are matched by their first-column id. Renumbering afterwards gives the
                // remaining rows consecutive ids again, for example rows 1, 2, 3 with row 2
                // deleted become 1, 2.
                if("Name"+i.ToString()+"Row0"==strLocation)   //  判断删除的行号  
				{
					theDTable.Rows.RemoveAt(i);   //  删除行
					ShowDataGrid(theDTable);
                   
					break;
				}

			}


		}

		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(DataTable)ViewState["theDTable"];

			for(int i=0;i<theDTable.Rows.Count;i++)
			{
                if("Name"+i.ToString()+"Row1"==strLocation)  // 生产部门(控制编号)
				{
                    theDTable.Rows[i]["生产订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));	
					try
					{
						// A line part that is not an integer is ignored, and the previous 行号
						// stays.
						theDTable.Rows[i]["行号"]=int.Parse(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-1-strNumber.IndexOf(".")));
					}
					catch
					{}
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
				if("Name"+i.ToString()+"Row10"==strLocation)   //  如果等于   原因码英文缩写(控制编号)
				{
					theDTable.Rows[i]["原因码"]=strNumber;

				}
				if("Name"+i.ToString()+"Row6"==strLocation)  // 批号  
				{
					// The asterisk marker from the lot dialog is stored as an empty lot.
					theDTable.Rows[i]["批号"]=strNumber=="**********"?"":strNumber;
					DataGridPro_NumberToValue(strLocation);
				}

			}
			// Re-renders the grid, so the inputs show the picked value and any columns filled from
			// it.
			DataGridPro_Text();
		}


		/// <summary>
		/// Validates the one cell named by strLocation and fills the columns that depend on it,
		/// using queries run through DBZenberia. An ExecuteSelectCommand result above zero is taken
		/// as found. Each failure alerts with the 1-based row number, blanks the offending value
		/// and usually returns at once, skipping the checks that follow for that call.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia myhx=new DBZenberia();
			theDTable=(DataTable)ViewState["theDTable"];
			string strSql;
			DataTable dTable;

			double dCount=0; //现有量

			
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
                // Both order and line are needed. A known pair clears the row's material so it
                // must be chosen again for that order, and it copies 生产部门 into the top frame's
                // field. An unknown pair clears the line.
                if("Name"+i.ToString()+"Row1"==strLocation||"Name"+i.ToString()+"Row2"==strLocation) //  生产部门(控制编号)
				{
					if(theDTable.Rows[i]["生产订单号"].ToString()!=""&&theDTable.Rows[i]["行号"].ToString()!="")
					{
						strSql="Select   生产部门 from   生产控制_已审订单 where  生产订单号='{0}' and 行号={1} ";
						strSql=string.Format(strSql,SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString());
						if(myhx.ExecuteSelectCommand(strSql,"生产控制_已审订单")>0)
						{
                            theDTable.Rows[i]["物料编号"]="";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].createhave_main_topAdd.txtManufacturer.value='"+JsText(myhx.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString())+"'");

						}
						else
						{
                           theDTable.Rows[i]["行号"]=System.DBNull.Value;
					       JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行此生产单号不存在，请重新输入！"); 
						}



					}


				}
                if("Name"+i.ToString()+"Row3"==strLocation&&theDTable.Rows[i]["物料编号"].ToString()!="")  //  物料编号名称等
				{
					// Material with 使用状态 4 is rejected before the other lookups.
					strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if(myhx.ExecuteSelectCommand(strSql,@" 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！"); 
						theDTable.Rows[i]["物料编号"]="";
						return;
					}	
                    
				
					strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, "+
						"缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 "+
						"LEFT OUTER JOIN  物料档案_数量档案 ON "+
						"物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 "+
						" where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// The material must be in the basic file with 库存='S'. Its stock and auxiliary
					// units are then copied into the row.
					if(myhx.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！"); 
						theDTable.Rows[i]["物料编号"]="";
						return;
					}

					dTable=myhx.theDataSet.Tables["物料档案_基本档案_物料编号"];

                  
					theDTable.Rows[i]["单位"]=dTable.Rows[0]["库存单位"];
					theDTable.Rows[i]["辅助单位"]=dTable.Rows[0]["辅助单位"];



					strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					myhx.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
					dTable=myhx.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];

					if(dTable.Rows.Count>0)
					{
						if(dTable.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							// For a lot-managed material, a marker or null lot becomes empty, so
							// the user must enter one. Otherwise the lot is set to the marker,
							// which DataGridPro_Text renders read-only and IFDataFull accepts.
							if(theDTable.Rows[i]["批号"].ToString()=="**********"||theDTable.Rows[i]["批号"]==System.DBNull.Value)
							{
                                theDTable.Rows[i]["批号"]="";
							}
						}
						else
						{
                            theDTable.Rows[i]["批号"]="**********";
						}
						if(dTable.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
                            // With auxiliary control on, a null quantity becomes 0, which makes
                            // its input editable. With it off, the quantity becomes null and the
                            // unit is cleared.
                            if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
							{
								theDTable.Rows[i]["辅助量"]=0;
							}
						}
						else
						{
							theDTable.Rows[i]["辅助量"]=System.DBNull.Value;
                            theDTable.Rows[i]["辅助单位"]="";  
						}
					}

				}
				if("Name"+i.ToString()+"Row5"==strLocation&&theDTable.Rows[i]["仓库编号"].ToString()!="")  
				{
					// Wrapping both sides in commas matches whole list entries only. For example,
					// ",E1,E22," contains ",E22," but not ",E2,".
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+ "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";

					if(myhx.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				if("Name"+i.ToString()+"Row6"==strLocation||"Name"+i.ToString()+"Row3"==strLocation||"Name"+i.ToString()+"Row5"==strLocation)
				{
					if(theDTable.Rows[i]["批号"].ToString()!=""&&theDTable.Rows[i]["仓库编号"].ToString()!="")
					{
                      // The lot must exist for this material in this warehouse before the
                      // allowance is computed.
                      strSql=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
					  myhx.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
					  if((int)myhx.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
					  {
                         theDTable.Rows[i]["批号"]="";
						 JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
						 return;
					  }
					  // Emptied because the stock lookup below reuses the same table name.
					  myhx.theDataSet.Tables["仓储库存_物料数量"].Clear();

					  // 待领量 is the allowed quantity minus the quantity already issued for matching
					  // lot rows, where an empty allowance lot is compared as the marker. For
					  // example, 100 allowed and 30 issued gives 70. Without a matching allowance
					  // row, both values are set to 0.
					  strSql="select   coalesce(生产控制_限额领料.应领数量,0)  as  提配量,"+
						  	"coalesce(生产控制_限额领料.应领数量,0)-coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  "+
							"from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and "+
							"生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  "+
							"生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and "+
							"生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)  待领量";
                           string strTable1="   from  生产控制_已审订单,生产控制_限额领料  where  生产控制_已审订单.生产订单号='{0}' and  生产控制_已审订单.行号={1} and    "+
							 	 "生产控制_限额领料.子项编号='{2}' and   生产控制_限额领料.领料仓库='{3}'  and     isnull(nullif(生产控制_限额领料.批次编号,''),'**********')='{4}'  and     "+
								  "生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号   and    生产控制_限额领料.生产订单行号=生产控制_已审订单.行号   and   "+
								  "生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号 and  生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号";
						   strSql=strSql+string.Format(strTable1,SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"0":theDTable.Rows[i]["行号"].ToString(),SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()));
					   if(myhx.ExecuteSelectCommand(strSql,"生产控制_限额领料_生产控制_已审订单")>0)
					   {
                         theDTable.Rows[i]["提配量"]=myhx.theDataSet.Tables["生产控制_限额领料_生产控制_已审订单"].Rows[0]["提配量"];
                         theDTable.Rows[i]["待领量"]=myhx.theDataSet.Tables["生产控制_限额领料_生产控制_已审订单"].Rows[0]["待领量"];
					   }
					   else
					   {
                         theDTable.Rows[i]["提配量"]=0;
						 theDTable.Rows[i]["待领量"]=0;
					   }
					}
				}

				if("Name"+i.ToString()+"Row5"==strLocation||"Name"+i.ToString()+"Row6"==strLocation||"Name"+i.ToString()+"Row9"==strLocation) //  判断数量，批号和仓库是否有
				{
					if(theDTable.Rows[i]["领料数量"].ToString()!="")
					{
						// When the 8101 control row says "N", stock is not checked for this cell.
						strSql="Select 现有量控制 From  系统数据_业务控制  where 业务编号='8101'";
						myhx.ExecuteSelectCommand(strSql,"系统数据_业务控制");
						if(myhx.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString()=="N")
						{
							return;
						}

						// An empty lot is looked up as the marker lot.
						strSql=string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),theDTable.Rows[i]["批号"].ToString()==""?"**********":SqlText(theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));  

						dCount=0.0;
						myhx.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
						if(myhx.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
						{
                            dCount=(double)myhx.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];

						}
						// For example, a stock of 5 against a quantity of 8 alerts "只有：5". The
						// quantity is cleared only when 批次更新 is "Y".
						if(dCount<(double)theDTable.Rows[i]["领料数量"])
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+theDTable.Rows[i]["物料编号"].ToString()+"”物料库存量只有："+dCount.ToString());

						
							strSql="Select 批次更新 From  系统数据_业务控制  where 业务编号='8101'";
							myhx.theDataSet.Tables["系统数据_业务控制"].Clear();
							myhx.ExecuteSelectCommand(strSql,"系统数据_业务控制");
							if(myhx.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								theDTable.Rows[i]["领料数量"]=System.DBNull.Value;
							
							}						
							return;
						}
						// A quantity above 提配量 only warns, and the value is kept.
						if((double)theDTable.Rows[i]["领料数量"]>(double)theDTable.Rows[i]["提配量"])
						{
                            JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的领料数量大于提配量！");

						}

					}

				}
				if("Name"+i.ToString()+"Row10"==strLocation&&theDTable.Rows[i]["原因码"].ToString()!="")  //  原因码
				{
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(myhx.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}

				}
			}
		}

		
		/// <summary>
		/// Copies the posted inputs back into the ViewState table row by row. Grid item i maps to
		/// table row i, which holds because all rows are on one page. Type errors alert and keep
		/// the earlier value, and the cell named in HiddenCommonLocation is then revalidated.
		/// </summary>
		private void DataGridPro_TOtable()  //   将DataGrid变成DataSet,为了以后确定和保存用
		{
            if(ViewState["theDTable"]==null)
			{
				return;
			}
			theDTable=(DataTable)ViewState["theDTable"];

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				if(Request.Form["Name"+i.ToString()+"Row2"]!="")
				{
					try
					{
						// Text or a value outside the Int16 range alerts, and the previous line
						// number stays.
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
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row3"];
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];

				// A read-only lot input posts back the marker and is stored as it came. For an
				// editable lot, a typed marker is stored as empty.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString()=="**********")  //  独立组号管理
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
						theDTable.Rows[i]["领料数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
						// A quantity of 0 is stored as null, so IFDataFull asks for it again. For
						// example, "0.0" converts to 0, whose text is "0".
						if(theDTable.Rows[i]["领料数量"].ToString()=="0")
						{
                            theDTable.Rows[i]["领料数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行领料数量类型出错，请重新输入！");
						theDTable.Rows[i]["领料数量"]=System.DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["领料数量"]=System.DBNull.Value;
				}

				// An empty auxiliary input resets a non-null value to 0, while a null value stays
				// null, matching the read-only field.
				if(Request.Form["Name"+i.ToString()+"Row11"]!="")  //辅助量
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
				else if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"]=0;
				}


				theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row12"];
				if(Request["HiddenCommonLocation"]!=null)
				{
					// Only these editable cells trigger revalidation when they are the changed
					// cell.
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row9"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row12")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}



	
		/// <summary>
		/// Loads the lines of slip strID into the table. The first part of the union returns lines
		/// with a matching allowance row and computes 提配量 and 待领量. The second returns lines with
		/// none and sets both to 0. It replaces strShowFileds' header names with the select
		/// expressions.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7]= "coalesce(生产控制_限额领料.应领数量,0)  as  提配量";
			strShowFileds[8]= "coalesce(生产控制_限额领料.应领数量,0)-coalesce((select  coalesce(sum(coalesce(生产控制_批次编号.已领数量,0)),0)  "+
							"from  生产控制_批次编号  where   (生产控制_批次编号.物料编号=生产控制_限额领料.子项编号 and  生产控制_批次编号.批次编号1=isnull(nullif(生产控制_限额领料.批次编号,''),'**********') and "+
							"生产控制_批次编号.预入仓库1=生产控制_限额领料.领料仓库  and  生产控制_批次编号.销售订单号=生产控制_限额领料.销售订单号 and  "+
							"生产控制_批次编号.销售订单行号=生产控制_限额领料.销售订单行号  and 生产控制_批次编号.生产订单号=生产控制_限额领料.生产订单号 and "+
							"生产控制_批次编号.生产订单行号=生产控制_限额领料.生产订单行号)),0)  待领量";

			strShowFileds[9]="仓储库存_业务子表.采购数量  as  领料数量";
			strShowFileds[10]="物料档案_数量档案.辅助单位";
			strShowFileds[11]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[12]="仓储库存_业务子表.原因码";



			// The select list follows strShowFileds, so DataTable column j lines up with grid
			// column j. DataGridPro_Text reads Rows[i][j] on that basis.
			string strSql="select   "+this.strShowFileds[0];  //  数据库中的字段
			for(int i=1;i<=this.strShowFileds.GetUpperBound(0);i++)
			{
			    strSql=strSql+","+this.strShowFileds[i];
			}
			strSql+="  from  仓储库存_业务子表,物料档案_数量档案,生产控制_限额领料,生产控制_已审订单";

			strSql=strSql+"   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and "+
			          	" 仓储库存_业务子表.业务编号='8101'  and  仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号  and "+
					  "(生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号)   and (生产控制_限额领料.生产订单行号=生产控制_已审订单.行号)  and  "+
					  "(生产控制_限额领料.子项编号=仓储库存_业务子表.物料编号) and (isnull(nullif(生产控制_限额领料.批次编号,''),'**********')=仓储库存_业务子表.批次编号) and  "+
					  "(生产控制_限额领料.领料仓库=仓储库存_业务子表.调入仓库) and   (生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号)and "+
					  "(生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号) and 仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";



			strSql=strSql+"union  select 仓储库存_业务子表.采购订单行号 as 序号,仓储库存_业务子表.采购订单号 as 生产订单号,"+
					  "仓储库存_业务子表.采购订单行号 as  行号,仓储库存_业务子表.物料编号,仓储库存_业务子表.库存单位 as 单位,"+
					  "仓储库存_业务子表.调入仓库 as  仓库编号,仓储库存_业务子表.批次"+
				      "编号  as   批号 ,提配量=0,待领量=0,仓储库存_业务子表.采购数量  as  领料数量,物料档案_数量档案.辅助单位,仓储库存_业务子表.辅助量 as  辅助量,"+
				      "仓储库存_业务子表.原因码 from  仓储库存_业务子表,物料档案_数量档案,生产控制_限额领料,生产控制_已审订单"+
				      "   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and "+
			  		  " 仓储库存_业务子表.业务编号='8101'  and  仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号  and  "+
					  "not  exists(select  生产控制_限额领料.子项编号  from  生产控制_限额领料  where  (生产控制_限额领料.生产订单号=生产控制_已审订单.生产订单号)   and  "+
					  "              (生产控制_限额领料.生产订单行号=生产控制_已审订单.行号)  and   (生产控制_限额领料.销售订单号=生产控制_已审订单.销售订单号)and "+
					  "(生产控制_限额领料.销售订单行号=生产控制_已审订单.销售订单行号) and (生产控制_限额领料.子项编号=仓储库存_业务子表.物料编号) and "+
					  "(isnull(nullif(生产控制_限额领料.批次编号,''),'**********')=仓储库存_业务子表.批次编号) and  (生产控制_限额领料.领料仓库=仓储库存_业务子表.调入仓库))  and "+
					  "仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";
	

					  


			DBZenberia myhx=new DBZenberia();
			myhx.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			theDTable=myhx.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			// Storing the table in ViewState is what every later postback reloads.
			ViewState["theDTable"]=theDTable;
		}


		private void ShowDataGrid(DataTable DT)
		{
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// Column 0 is rewritten as 1..n on each render, so sequence numbers stay
				// consecutive after adds and deletions.
				DT.Rows[i-1][0]=i;  //  第1列序列行号
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();

		}
	  

		/// <summary>
		/// Rebuilds every editable cell as a raw input named "Name{i}Row{j}", the same names
		/// DataGridPro_TOtable reads back. Values are HTML-encoded. Columns 0, 4, 7, 8 and 10 are
		/// data-bound instead and tinted as read-only.
		/// </summary>
		private void DataGridPro_Text()  //  有数据的在数据格输入框中显示
		{

			ShowDataGrid(theDTable);
			string strLocation="";

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strLocation="Name"+i.ToString()+"Row"+j.ToString();  //  定义严位

					if(j==0)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id",strLocation);
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center");
					}


					switch(j)  //  只读的字段变成青兰色0,4,7,8,10
					{
					case 0:
					case 4:
					case 7:
					case 8:
					case 10:
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].BackColor=System.Drawing.Color.LightBlue;
						break;
					}
					

				
					if(j==1)  //  生产单号
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
							"  type=\"text\" "+
							"onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\""+
							"   OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";

					}
					if(j==2)  // 行号
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
							" type=\"text\" "+
							" onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							"   OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\" >";

					}
					if(j==3)  //  物料编码
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
							" type=\"text\" "+
							" title=\"双击选择\" "+
							" onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\""+
							"   OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";

					}
					if(j==5) //  仓库编号
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
							" type=\"text\" "+
							" title=\"双击选择\" "+
							" onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\""+
							"  OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";

					}
					if(j==6) //  批次编号
					{

						// A null or marker lot is shown as a read-only input that holds the
						// marker. Its posted value keeps the lot unmanaged in DataGridPro_TOtable.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" "+
								" readonly"+
								" value=\""+"**********"+"\""+
								" type=\"text\">";
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+
							"\""+
							" type=\"text\" "+
							" onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\""+
							"  OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
						}

					}
					
					if(j==9) // 领料数量
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
							" type=\"text\" "+
							" onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							"  OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";

					}

					
					if(j==11) //  辅助量
					{
						// A null auxiliary quantity gets a read-only input. Otherwise 0 is shown
						// blank, so the user sees an empty field to fill.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
								"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" "+
								" readonly"+
								" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
								" type=\"text\">";
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
								"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" "+
								" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString())+"\""+
								" type=\"text\">";
						}
					}

					if(j==12)  //  原因码
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\""+
							" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\""+
							" type=\"text\" "+
							" onchange=\"return DataGridPro_onchange('"+strLocation+"')\""+
							" title=\"双击选择\" "+
							"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\""+
							" OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					}

				}
			}
		}



	


		/// <summary>
		/// Returns true when saving must stop: at the first incomplete row, or when no row has an
		/// order number. Rows without an order number are skipped. i++ turns the index into the
		/// 1-based row number in the message; for example, index 1 reports "第2行".
		/// </summary>
		private bool IFDataFull()  //  数据输入情况
		{
            bool bCount=true;

			for(int i=0;i<theDTable.Rows.Count;i++)
			{
                if(theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					bCount=false;
					if(theDTable.Rows[i]["行号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的行号不能为空，请输入！");
						return true;

					}
					if(theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的物料编号不能为空，请输入！");
						return true;

					}
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;

					}
					if(theDTable.Rows[i]["批号"].ToString()!="**********"&&theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;

					}
					if(theDTable.Rows[i]["领料数量"].ToString()=="")  //  领料数量先校验
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的领料数量不能为空，请输入！");
						return true;



					}
					// An auxiliary quantity of 0 counts as missing, because an empty input is
					// stored as 0.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value&&theDTable.Rows[i]["辅助量"].ToString()=="0")  //  检验辅助量
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;


					}
					

				}

			}
			if(bCount)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			
			}
			return bCount;
		}

		//设置命令参数 @p0,@p1...
		private void SetParameters(SqlCommand theCommand,params object[] theValues)
		{
			// Clearing first lets one command be reused across statements. Values map by position,
			// so SetParameters(cmd, a, b) binds @p0=a and @p1=b.
			theCommand.Parameters.Clear();
			for(int i=0;i<theValues.Length;i++)
			{
				theCommand.Parameters.Add(new SqlParameter("@p"+i.ToString(),theValues[i]));
			}
		}

		/// <summary>
		/// Saves a new issue slip (8101, with order 'R'): takes the next number of the prefix,
		/// inserts the header and each line, and adds each line's quantity to the lot's issued
		/// quantity (a new lot row when there is none), as the edit save does for its lines.
		/// </summary>
		private int AddSave()
		{
			// Every step runs in one transaction. Any failure rolls back, closes the connection,
			// alerts and returns -1. Success commits and returns 0.
			if(IFDataFull())
			{
				return -1;
			}
			SqlCommand cmdUpdate=new SqlCommand();
			cmdUpdate.Connection=sqlConnection1;
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			SqlTransaction myTrans=sqlConnection1.BeginTransaction();
			cmdUpdate.Transaction=myTrans;
			// With a prefix, the 8101 numbering counter for that prefix is advanced inside the
			// same transaction, so a failed save rolls the number back too.
			if(strMatter[0]!="")
			{
				cmdUpdate.CommandText="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8101' and  级数='2' and 前缀=@p0";
				SetParameters(cmdUpdate,strMatter[0]);
				try
				{
					cmdUpdate.ExecuteNonQuery();
				}
				catch(Exception theError)
				{
					myTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+theError.Message.ToString());
					return -1;
				}
			}
			cmdUpdate.CommandText="insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('8101',@p0,@p1,@p2,'OP','R',@p3,@p4,@p3,@p4)";
			// strMatter[1], [2] and [3] fill 单据编号, 单据日期 and 业务单位. @p3 and @p4 serve both the
			// creation and the change columns.
			SetParameters(cmdUpdate,strMatter[1],strMatter[2],strMatter[3],DateTime.Now.ToString(),Session["uid"].ToString());
			try
			{
				cmdUpdate.ExecuteNonQuery();
			}
			catch(Exception theError)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+theError.Message.ToString());
				return -1;
			}
			int iLength=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["生产订单号"].ToString()=="")
				{
					continue;
				}
				// @p7, the issued quantity, fills both 数量 and 采购数量.
				cmdUpdate.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验,原因码,批次编号,辅助量) values ('8101',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p7,'81','R','N',1,'',@p8,@p9,@p10)";
				SetParameters(cmdUpdate,strMatter[1],iLength,theDTable.Rows[i]["生产订单号"].ToString(),theDTable.Rows[i]["行号"],
					theDTable.Rows[i]["物料编号"].ToString(),theDTable.Rows[i]["单位"].ToString(),theDTable.Rows[i]["仓库编号"].ToString(),
					Convert.ToDecimal(theDTable.Rows[i]["领料数量"]),theDTable.Rows[i]["原因码"].ToString(),theDTable.Rows[i]["批号"].ToString(),theDTable.Rows[i]["辅助量"]);
				try
				{
					cmdUpdate.ExecuteNonQuery();
				}
				catch(Exception theError)
				{
					JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+theError.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
				// One parameter set serves the count query and whichever statement follows. @p0,
				// the quantity, is simply unused by the count.
				SetParameters(cmdUpdate,Convert.ToDecimal(theDTable.Rows[i]["领料数量"]),strMatter[1],iLength);
				// The count runs in the same transaction, so it can see the line just inserted. It
				// finds whether a 生产控制_批次编号 row already exists for that line's lot, warehouse and
				// orders.
				cmdUpdate.CommandText="select   count(*)  from  生产控制_批次编号,仓储库存_业务子表,生产控制_已审订单   where   生产控制_批次编号.物料编号=仓储库存_业务子表.物料编号  and  生产控制_批次编号.批次编号=仓储库存_业务子表.批次编号 and 生产控制_批次编号.预入仓库=仓储库存_业务子表.调入仓库  and  生产控制_批次编号.销售订单号=生产控制_已审订单.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_已审订单.销售订单行号 and 生产控制_批次编号.生产订单号=生产控制_已审订单.生产订单号  and 生产控制_批次编号.生产订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号  and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.业务编号='8101' and 仓储库存_业务子表.单据编号=@p1 and 仓储库存_业务子表.行号=@p2";
				if(Convert.ToInt32(cmdUpdate.ExecuteScalar())>0)
				{
					// An existing row has this line's quantity added to its 已领数量.
					cmdUpdate.CommandText="update 生产控制_批次编号  set  已领数量=coalesce(已领数量,0)+@p0  from  生产控制_批次编号,仓储库存_业务子表,生产控制_已审订单   where   生产控制_批次编号.物料编号=仓储库存_业务子表.物料编号  and  生产控制_批次编号.批次编号=仓储库存_业务子表.批次编号 and 生产控制_批次编号.预入仓库=仓储库存_业务子表.调入仓库  and  生产控制_批次编号.销售订单号=生产控制_已审订单.销售订单号 and  生产控制_批次编号.销售订单行号=生产控制_已审订单.销售订单行号 and 生产控制_批次编号.生产订单号=生产控制_已审订单.生产订单号  and 生产控制_批次编号.生产订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号  and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.业务编号='8101' and 仓储库存_业务子表.单据编号=@p1 and 仓储库存_业务子表.行号=@p2";
				}
				else
				{
					// Otherwise a new row is created from the saved line, and the quantity becomes
					// its 已领数量.
					cmdUpdate.CommandText="insert  into  生产控制_批次编号(物料编号,批次编号,预入仓库,销售订单号,销售订单行号,生产订单号,生产订单行号,批次编号1,预入仓库1,已领数量) select  仓储库存_业务子表.物料编号,仓储库存_业务子表.批次编号,仓储库存_业务子表.调入仓库,生产控制_已审订单.销售订单号,生产控制_已审订单.销售订单行号,生产控制_已审订单.生产订单号,生产控制_已审订单.行号,仓储库存_业务子表.批次编号,仓储库存_业务子表.调入仓库,@p0 from  仓储库存_业务子表,生产控制_已审订单   where   仓储库存_业务子表.采购订单号=生产控制_已审订单.生产订单号 and 仓储库存_业务子表.采购订单行号=生产控制_已审订单.行号 and 仓储库存_业务子表.业务编号='8101'  and    仓储库存_业务子表.单据编号=@p1 and   仓储库存_业务子表.行号=@p2";
				}
				try
				{
					cmdUpdate.ExecuteNonQuery();
				}
				catch(Exception theError)
				{
					JSUtil.Alert(this,"对生产控制_批次编号表操作失败！失败原因："+theError.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
				iLength++;
			}
			myTrans.Commit();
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
			this.Init+= new System.EventHandler(createhave_main_downAdd_Init);
			this.PreRender+= new EventHandler(createhave_main_downAdd_PreRender);
		}
		#endregion

		private void createhave_main_downAdd_PreRender(object sender, EventArgs e)  //  保持隐藏字段信息 不然 SubmitForm时丢掉隐藏字段数据
		{
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}

		private void createhave_main_downAdd_Init(object sender, EventArgs e)  //  主要设定数据格表头抬头 
		{
            this.DataGridPro1.bAllowSelection=false;   //  是否开放选择   则选中相对应的行时颜色变蓝   可以按“Ctrl”复选
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;  //  定位方式，有Lefe,center,Full 三种
			// A page size this large keeps every row on one page, which DataGridPro_TOtable's
			// item-to-row mapping needs.
			this.DataGridPro1.PageSize=10000;//  该控件分页显示，定义一页显示的行数
            // There are 13 widths, one for each column created below.
            this.DataGridPro1.szColumnsWidth="32,78,32,100,40,60,60,60,56,68,58,60,60";   //  定义各列的宽度


			
			 // Init runs before Load, so this array exists when DataGridPro_Init writes the SQL
			 // expressions into it on first load.
			 strShowFileds=new string[13];  //  显示的字符数组
			strShowFileds[0]="序号";
			strShowFileds[1]="生产订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="批号";
			strShowFileds[7]= "提配量";
			strShowFileds[8]="待领量";

			strShowFileds[9]="领料数量";

			strShowFileds[10]="辅助单位";	
			strShowFileds[11]="辅助量";
			strShowFileds[12]="原因码";

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn myColumn=new BoundColumn();
				myColumn.HeaderText=strShowFileds[i];
				// Only these columns are bound to a field. The rest stay empty until
				// DataGridPro_Text writes inputs into them.
				if(i==8||i==4||i==0||i==7||i==10)  
				{
					myColumn.DataField=strShowFileds[i];

				}
                // The MustFillItem header class marks the columns the user must fill.
                if(i==0||i==1||i==2||i==3||i==5||i==9)
				{
					myColumn.HeaderStyle.CssClass="MustFillItem";

				}
				this.DataGridPro1.theDataGrid.Columns.Add(myColumn);

			}
		}
	}
}
