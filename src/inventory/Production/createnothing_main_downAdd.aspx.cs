/*
 * Code-behind for a frame page where a user types detail lines of a document under business code
 * 8101 and saves them with the header values held in Session["strMatter"]. The grid rows live in a
 * DataTable kept in ViewState["theDTable"]. Each postback copies the posted NameiRowj inputs back
 * into that table (DataGridPro_TOtable), checks changed cells against the database
 * (DataGridPro_NumberToValue) and draws them again as raw inputs (DataGridPro_Text). A lookup cell
 * posts its name in HiddenCommon, which opens a picker dialog and stores the cell name in
 * ViewState["KindCommon"] until a later postback finds the picked value in Session["thingNumber"].
 * Other frames ask for row deletion, row addition or saving through Session["Event"], and AddSave
 * writes the header and the lines in one transaction.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using brametra.CustomControl;
namespace brametra.inventory.Production
{

	/// <summary>
	/// Page for one frame of a multi-frame screen. It talks to the other frames through Session
	/// keys and client script sent with JSUtil.
	/// </summary>
	public class createnothing_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control whose inner DataGrid gets its columns in createnothing_main_downAdd_Init
		/// and its cell HTML in DataGridPro_Text.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Connection built from the BrametraSqlConnectionString app setting. Only AddSave opens
		/// it, and it closes it on every path out of AddSave.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds 11 entries. The Init handler fills them with column header names, and
		/// DataGridPro_Init then overwrites them with the SELECT expressions used to fetch the
		/// empty table schema.
		/// </summary>
		protected string[] strShowFileds ;
	  
		/// <summary>
		/// Working copy of the grid rows for this request. Methods that change it first reload it
		/// from ViewState["theDTable"], and the same object is what gets stored there.
		/// </summary>
		protected DataTable theDTable;
        

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
		/// O'Neil becomes O''Neil. Null becomes an empty string.
		/// </summary>
		private static string SqlQuote(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Order matters here. Form values are pulled in first, then any pending picker result is
		/// applied or a new picker is opened, then the event asked for by another frame runs, and
		/// last the hidden fields are cleared.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id in the session the request goes to the login page and stops.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
 
			// On the first request an empty grid with five rows is built and drawn, and any picker
			// value left over from an earlier use of the page is dropped.
			if (! Page.IsPostBack)
			{
				DataGridPro_Init();	     
				DataGridPro_Text();

				Session["thingNumber"] =null;
			}
			else if (Session["thingNumber"] == null || ViewState["KindCommon"] == null)
			{
				// On a postback with no picker result waiting, the posted cell values are copied
				// into the table and the grid is redrawn.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}
			if (ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				// Picks a case from the last four characters of the stored cell name. For example,
				// "Name3Row1" gives "Row1" and "Name3Row10" gives "ow10", so column 10 is matched
				// through its truncated suffix.
				switch (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber( ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						// Both keys are cleared after use so the same picked value is not applied
						// again on the next postback.
						Session["thingNumber"] =null;
						ViewState["KindCommon"] =null;
						break;
					case "ow10":
						DataGridPro_InsertNumber( ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] =null;
						ViewState["KindCommon"] =null;
						break;
					case "Row5":
						// For the warehouse cell the dialog leaves a string array in
						// Session["thingNumber"], and only its first element is used as the
						// number.
						DataGridPro_InsertNumber( ViewState["KindCommon"].ToString(),((string [])Session["thingNumber"])[0]);
						Session["thingNumber"] =null;
						ViewState["KindCommon"] =null;
						break;
					case "Row6":
						DataGridPro_InsertNumber( ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] =null;
						ViewState["KindCommon"] =null;
						break;
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length >4)
			{
				// HiddenCommon holds the name of a lookup cell the user double-clicked. Its last
				// four characters choose which dialog opens, and the cell name is kept in
				// ViewState so the picked value can go back into that cell later.
				switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{	
					case "Row1":
						// Filter used by the material picker. It limits the list to items marked
						// 'S' whose 使用状态 is not 4, which matches the checks
						// DataGridPro_NumberToValue applies to a typed material number.
						Session["strWhere"]= "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"createnothing_main_downAdd");
						ViewState["KindCommon"] =Request["HiddenCommon"];
						break;
					case "ow10":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"createnothing_main_downAdd");
						ViewState["KindCommon"] =Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createnothing_main_downAdd");
						ViewState["KindCommon"] =Request["HiddenCommon"];
						break;
					case "Row6":
						// The batch picker is filtered by the material and warehouse of the row
						// whose Row6 cell was clicked. If no row name matches, Session["strWhere"]
						// keeps whatever value it had before.
						theDTable =(DataTable) ViewState["theDTable"];
						for (int k=0 ;k < theDTable.Rows.Count  ;k++)
						{
							if ("Name"+k.ToString()+"Row6" == Request["HiddenCommon"])
							{
								Session["strWhere"]="( 物料编号='"+SqlQuote(theDTable.Rows[k]["物料编号"].ToString()) 
									+"' and 仓库编号='"+SqlQuote(theDTable.Rows[k]["仓库编号"].ToString())+"')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"createnothing_main_downAdd");
						ViewState["KindCommon"] =Request["HiddenCommon"];
						break;
				}
			}
			
			// Session["Event"] is set by another frame before it posts this page. Each case resets
			// it so the action runs only once.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation holds the id of the sequence cell (NameiRow0) the
						// user last clicked, and that row is the one deleted.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] =null;
						break;
					case "AddRow":
						// Adds a blank row to the table built on this postback. ShowDataGrid
						// renumbers the sequence column before the inputs are drawn again.
						theDTable.Rows.Add(theDTable.NewRow());
                         ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"] =null;
						break;
					case "AddSave":
						Session["Event"] =null;
						// AddSave returns -1 when checks or any SQL step fail. The top frame is
						// then posted again with the AddSaveMiss event.
						if (AddSave()==-1) 
						{
							Session["Event"] ="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createnothing_top");
						}
						else
						{
							Session["Event"] ="ShowAll";
							// On success the other frames get the ShowAll event and reload to show
							// the saved document by its number, strMatter[1].
							Session["EventArg"] ="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createnothing_left.submit();\n "+
								"parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx?strNumber="+Server.UrlEncode(((string [])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx?strNumber="+Server.UrlEncode(((string [])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}
			
			// The hidden fields are echoed back in PreRender with this request's values, so this
			// script empties them in the browser. Otherwise the next postback would replay the
			// same picker or row action.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n "+
				                     "document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// Removes the row whose sequence cell id is strLocation. At least one row always stays, so
		/// a delete request on a one-row grid does nothing.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			if (theDTable.Rows.Count<2)
			{
				return;
			}
			for (int i=0 ;i < theDTable.Rows.Count  ;i++)
			{
				if ("Name"+i.ToString()+"Row0" == strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					// Redraws with renumbered sequence values. The caller then calls
					// DataGridPro_Text to rebuild the inputs.
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		/// <summary>
		/// Writes a picked value into the column that matches the cell's suffix. Material (Row1),
		/// warehouse (Row5) and batch (Row6) values then go through the database checks. A reason
		/// code (Row10) is stored without a check here.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			for (int i=0 ;i < theDTable.Rows.Count  ;i++)
			{
				if ("Name"+i.ToString()+"Row1" == strLocation)
				{
					theDTable.Rows[i]["物料编号"] = strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+i.ToString()+"Row5" == strLocation)
				{
					theDTable.Rows[i]["仓库编号"]  = strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+i.ToString()+"Row6" == strLocation)
				{
					// The picker's asterisk marker is stored as an empty batch, so the row asks
					// for a real batch again.
					theDTable.Rows[i]["批号"]  = (strNumber=="**********"?"":strNumber);
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name"+i.ToString()+"Row10" == strLocation)
				{
					theDTable.Rows[i]["原因码"]  = strNumber;
				}
			}
			DataGridPro_Text();
		}
		/// <summary>
		/// Checks the cell named by strLocation and fills dependent columns from the database. Any
		/// failed check shows an alert, clears the offending value and returns at once, so the rest
		/// of the table is not looked at on that call.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia myDB=new DBZenberia();

			theDTable=(DataTable)ViewState["theDTable"];
			for (int i=0 ;i < theDTable.Rows.Count  ;i++)
			{
				string stringSqlCmd;

				if ("Name"+i.ToString()+"Row1" == strLocation ||"Name"+i.ToString()+"Row2" == strLocation)  //当物料编号或适用订单号变化
				{
					// An emptied material number wipes the whole row, which also clears the
					// sequence number until the next ShowDataGrid.
					if (theDTable.Rows[i]["物料编号"].ToString() =="")
					{
						for (int j=0 ;j < theDTable.Columns.Count  ;j++)
						{
							theDTable.Rows[i][j] =System.DBNull.Value;
						}
						return;
					}
					//行重复检测
					for (int j=0 ;j < theDTable.Rows.Count  ;j++)
					{
						// Two different rows count as duplicates only when batch, warehouse and
						// material are all non-empty and equal. The same check appears again for
						// the warehouse and batch cells below.
						if (theDTable.Rows[i]["批号"].ToString() != "" &&
							theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() &&
							theDTable.Rows[i]["仓库编号"].ToString() !="" &&	theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() &&
							theDTable.Rows[j]["物料编号"].ToString() !="" && 	theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()  &&
							i!=j)
						{
							theDTable.Rows[i]["物料编号"]="";
							// Moves both indexes from 0-based to 1-based so the alert shows row
							// numbers as the user sees them. It is safe because the method returns
							// right after.
							j++;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}

					//判断物料存在
					stringSqlCmd="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// A control record with 使用状态 = 4 rejects the material. The count returned by
					// ExecuteSelectCommand is used as the number of rows found.
					if (myDB.ExecuteSelectCommand(stringSqlCmd,@" 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for (int j=0 ;j < theDTable.Columns.Count  ;j++)
						{
							theDTable.Rows[i][j] =System.DBNull.Value;
						}
						return;
					}

					stringSqlCmd= @"SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN "+
						@" 物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 "+
						@" where  ( 物料档案_基本档案.库存='S' ) and "+
						@" 物料档案_基本档案.物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";

					// The item must exist in the base table with 库存 = 'S', or the row is cleared.
					if (myDB.ExecuteSelectCommand(stringSqlCmd,@"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for (int j=0 ;j < theDTable.Columns.Count  ;j++)
						{
							theDTable.Rows[i][j] =System.DBNull.Value;
						}
						return;
					}
					DataTable myDataTable=myDB.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["单位"]     = myDataTable.Rows[0]["库存单位"];
					// Picking a material overwrites the warehouse with the item's default
					// warehouse, even if the user already entered one.
					theDTable.Rows[i]["仓库编号"] = myDataTable.Rows[0]["缺省仓库"] ;
					theDTable.Rows[i]["辅助单位"] = myDataTable.Rows[0]["辅助单位"] ;

					//批号检测
					stringSqlCmd="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";
					myDB.ExecuteSelectCommand(stringSqlCmd,@"物料档案_控制档案_批次管理_辅助量控制");
					myDataTable=myDB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if (myDataTable.Rows.Count >0 )
					{
						// For batch-managed items, a marker or null batch becomes empty so the
						// user must enter one. For other items the batch is set to the asterisk
						// marker, which DataGridPro_Text then shows read-only.
						if( myDataTable.Rows[0]["批次管理"].ToString().ToLower() == "true" )
						{
							if (theDTable.Rows[i]["批号"].ToString() =="**********" ||theDTable.Rows[i]["批号"] ==System.DBNull.Value)
							{
								theDTable.Rows[i]["批号"]="";
							}
						}
						else
						{
							theDTable.Rows[i]["批号"]="**********";
						}

						// With auxiliary-quantity control on, a null auxiliary quantity starts at
						// 0, which turns the Row9 input into an editable one. With control off,
						// the quantity is nulled and the aux unit blanked, so the input becomes
						// read-only.
						if( myDataTable.Rows[0]["辅助量控制"].ToString().ToLower() == "true" )
						{
							if (theDTable.Rows[i]["辅助量"] ==System.DBNull.Value )
							{
								theDTable.Rows[i]["辅助量"]=0;
							}
						}
						else
						{
							theDTable.Rows[i]["辅助量"]= System.DBNull.Value ;
							theDTable.Rows[i]["辅助单位"]="";
						}
					}
				}

				// A warehouse is checked only when it is not empty, and always after the same
				// duplicate check used for materials.
				if ("Name"+i.ToString()+"Row5" == strLocation &&theDTable.Rows[i]["仓库编号"].ToString() !="")
				{
					//行重复检测
					for (int j=0 ;j < theDTable.Rows.Count  ;j++)
					{
						if (theDTable.Rows[i]["批号"].ToString() != "" &&
							theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() &&
							theDTable.Rows[i]["仓库编号"].ToString() !="" &&	theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() &&
							theDTable.Rows[j]["物料编号"].ToString() !="" && 	theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()  &&
							i!=j)
						{
							theDTable.Rows[i]["仓库编号"]="";
							j++;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					//判断仓库存在
					stringSqlCmd=@"Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlQuote(theDTable.Rows[i]["仓库编号"].ToString())+@"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')+',%')";
					if (myDB.ExecuteSelectCommand(stringSqlCmd,@"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="" ;
						return;
					}

				}

				if ("Name"+i.ToString()+"Row6" == strLocation ||"Name"+i.ToString()+"Row5" == strLocation)
				{
					// A batch is looked up only when it is a real value (not empty and not the
					// asterisk marker) and a warehouse is set.
					if(theDTable.Rows[i]["批号"].ToString() !=""&&theDTable.Rows[i]["批号"].ToString() !="**********"&&theDTable.Rows[i]["仓库编号"].ToString() !="")
					{
						//行重复检测
						for (int j=0 ;j < theDTable.Rows.Count  ;j++)
						{
							if (theDTable.Rows[i]["批号"].ToString() != "" &&
								theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() &&
								theDTable.Rows[i]["仓库编号"].ToString() !="" &&	theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() &&
								theDTable.Rows[j]["物料编号"].ToString() !="" && 	theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()  &&
								i!=j)
							{
								theDTable.Rows[i]["批号"]="";
								j++;
								i++;
								JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
								return;
							}
						}


						stringSqlCmd=string.Format(@"Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",
							SqlQuote(theDTable.Rows[i]["物料编号"].ToString()),SqlQuote(theDTable.Rows[i]["批号"].ToString()),SqlQuote(theDTable.Rows[i]["仓库编号"].ToString())
							);

						myDB.ExecuteSelectCommand(stringSqlCmd,@"仓储库存_物料数量");

						// COUNT(*) comes back as an int, so a cast to int works here. A zero count
						// clears the batch.
						if ((int)myDB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] <1)
						{
							theDTable.Rows[i]["批号"]="";
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
							return;
						}
						myDB.theDataSet.Tables["仓储库存_物料数量"].Clear();

					}
				}
				// The stock check runs whenever the warehouse, batch or quantity cell changes and
				// all three values are present.
				if ("Name"+i.ToString()+"Row5" == strLocation ||"Name"+i.ToString()+"Row6" == strLocation ||"Name"+i.ToString()+"Row7" == strLocation)
				{
					if (theDTable.Rows[i]["领料数量"].ToString()!=""&& theDTable.Rows[i]["批号"].ToString() !="" && theDTable.Rows[i]["仓库编号"].ToString() !="" )
					{
						stringSqlCmd= "Select 现有量控制 From  系统数据_业务控制  where 业务编号='8101'";
						myDB.ExecuteSelectCommand(stringSqlCmd,@"系统数据_业务控制");
						// A 现有量控制 value of "N" for business 8101 turns the on-hand check off.
						if( myDB.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString() =="N")
						{
							return;
						}
						stringSqlCmd= string.Format(@"select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",
							SqlQuote(theDTable.Rows[i]["物料编号"].ToString()),
							SqlQuote(theDTable.Rows[i]["批号"].ToString()==""?"**********": theDTable.Rows[i]["批号"].ToString()) ,
							SqlQuote(theDTable.Rows[i]["仓库编号"].ToString())
							);
						// With no stock row the available quantity stays 0. For example, a request
						// of 5 against 0 or 3 on hand triggers the alert.
						double iLeft=0;
						myDB.ExecuteSelectCommand(stringSqlCmd,@"仓储库存_物料数量");
						if (myDB.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
						{
							iLeft=(double)(myDB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"]);
						}
						if ( iLeft< (double)(theDTable.Rows[i]["领料数量"]) )
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+theDTable.Rows[i]["物料编号"].ToString()+"”物料库存量只有："+ iLeft.ToString());
							stringSqlCmd="Select 批次更新 From  系统数据_业务控制  where 业务编号='8101'";
							myDB.theDataSet.Tables["系统数据_业务控制"].Clear();
							myDB.ExecuteSelectCommand(stringSqlCmd,@"系统数据_业务控制");
							// The requested quantity is cleared only when 批次更新 is "Y". Otherwise
							// the alert is only a warning.
							if(myDB.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString() =="Y")
							{
								theDTable.Rows[i]["领料数量"]=System.DBNull.Value;
							}
						}
					}
				}
				// A non-empty reason code must exist in the reason code table, or it is cleared.
				if ("Name"+i.ToString()+"Row10" == strLocation  &&theDTable.Rows[i]["原因码"].ToString()!="")
				{
					stringSqlCmd="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(theDTable.Rows[i]["原因码"].ToString())+"'";
					if (myDB.ExecuteSelectCommand(stringSqlCmd,@"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		/// <summary>
		/// Copies every posted input into the ViewState table, one grid row at a time. It relies on
		/// the inputs being named NameiRowj by DataGridPro_Text and on the grid and the table
		/// having the same row count. It does nothing if no table has been stored yet.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if (ViewState["theDTable"] == null)
				return;
			theDTable = (DataTable) ViewState["theDTable"];
			for (int i=0 ;i < DataGridPro1.theDataGrid.Items.Count  ;i++)
			{
				theDTable.Rows[i]["物料编号"] = Request.Form["Name"+i.ToString()+"Row1"];
				theDTable.Rows[i]["生产订单号"] = Request.Form["Name"+i.ToString()+"Row2"];

				if (Request.Form["Name"+i.ToString()+"Row3"]!="")
				{
					try 
					{
						// A line number that fails Convert.ToInt16 (not numeric, or outside
						// -32768..32767) only raises an alert, and the cell keeps its earlier
						// value.
						theDTable.Rows[i]["行号"] = Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row3"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					theDTable.Rows[i]["行号"] =System.DBNull.Value;
				}
				theDTable.Rows[i]["仓库编号"] = Request.Form["Name"+i.ToString()+"Row5"];

				// When the stored batch is empty or the marker, the posted value is taken as is.
				// Otherwise a posted marker is turned into an empty batch.
				if (theDTable.Rows[i]["批号"] ==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()== "**********")
				{
					theDTable.Rows[i]["批号"] = Request.Form["Name"+i.ToString()+"Row6"];
				}
				else
				{
					theDTable.Rows[i]["批号"] = (Request.Form["Name"+i.ToString()+"Row6"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row6"]);
				}

				if (Request.Form["Name"+i.ToString()+"Row7"]!="")
				{
					try 
					{
						theDTable.Rows[i]["领料数量"] = Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row7"]);
						// A quantity that parses to zero is stored as null, so IFDataFull later
						// reports it as missing.
						if (theDTable.Rows[i]["领料数量"].ToString() == "0")
						{
							theDTable.Rows[i]["领料数量"]  = System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行领料数量类型出错，请重新输入！");
						theDTable.Rows[i]["领料数量"] = System.DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["领料数量"] =System.DBNull.Value;
				}

				if (Request.Form["Name"+i.ToString()+"Row9"]!="")
				{
					try 
					{
						theDTable.Rows[i]["辅助量"] = Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else if (theDTable.Rows[i]["辅助量"] !=System.DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"] =0;
				}

				theDTable.Rows[i]["原因码"] = Request.Form["Name"+i.ToString()+"Row10"];
				// HiddenCommonLocation names the cell the user just changed. Only the material,
				// warehouse, batch, quantity and reason-code cells of this row are checked again.
				if (Request["HiddenCommonLocation"] !=null)
				{
					if (Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row1" ||
						Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row5" ||
						Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row6" ||
						Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row7" ||
						Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row10"
						)
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Builds the starting table. A "top 0" query over the listed columns returns no rows but
		/// gives the column schema, and five blank rows are then added before the table is stored
		/// in ViewState.
		/// </summary>
		private void DataGridPro_Init()
		{
			// Column 0 is the sequence number. It is fetched through an alias so the table has a
			// column for ShowDataGrid to number.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[3]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7]="仓储库存_业务子表.采购数量  as  领料数量";

			strShowFileds[8]="物料档案_数量档案.辅助单位";
			strShowFileds[9]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[10]="仓储库存_业务子表.原因码";
						
			string stringSqlCmd="select top 0  "+strShowFileds[0];
			for (int j=1;j<=strShowFileds.GetUpperBound(0) ;j++)
			{
				stringSqlCmd=stringSqlCmd+","+strShowFileds[j] ;
			}
			stringSqlCmd+="  from  仓储库存_业务子表,物料档案_数量档案";
			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(stringSqlCmd,@"仓储库存_业务子表");
			theDTable=myDB.theDataSet.Tables["仓储库存_业务子表"];
			for (int i=0;i<5;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
			ViewState["theDTable"] = theDTable;
        
		}

		/// <summary>
		/// Writes 1-based sequence numbers into column 0, for example rows 0..4 get 1..5, then
		/// binds the table to the grid.
		/// </summary>
		private void ShowDataGrid (DataTable DT)
		{
			for (int i=1 ;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0] =i;
			}
			DataGridPro1.DataSource=DT ;
			DataGridPro1.DataBind() ;
		}

		/// <summary>
		/// Binds the table and replaces each editable cell's text with a raw INPUT named NameiRowj.
		/// These are the names DataGridPro_TOtable reads on the next postback and the cell names
		/// posted in HiddenCommon.
		/// </summary>
		private void  DataGridPro_Text()
		{	
		  
			ShowDataGrid(theDTable);	

			string strRowName  ="";
			for (int i=0 ;i < DataGridPro1.theDataGrid.Items.Count  ;i++)
			{
				for (int j=0 ;j < DataGridPro1.theDataGrid.Columns.Count  ;j++)
				{
					strRowName= "Name"+i.ToString()+"Row"+j.ToString();
					if (j==0)
					{
						// The sequence cell gets an id and click handlers. That id is what
						// HiddenCommonLocation carries for row deletion.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strRowName);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					//只读列
					switch (j)
					{
						// Columns 0, 4 and 8 (sequence, unit, aux unit) are bound from data and
						// only shaded. They get no input, so they are never posted back.
						case(0):
						case(4):
						case(8):
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;
							break;
						default:
							break;
					}
					if (j==1)
					{
						// Material input. Like the warehouse (5) and reason-code (10) inputs, it
						// is shaded light yellow and opens a picker on double-click.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
							@"style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" "+
							@"value=""{1}""  type=""text"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""   OnFocus=""return  DataGridPro_OnFocus('{4}')"">",
							strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strRowName,strRowName,strRowName);
					}
					if (j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
							@"   style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px"" "+
							@" value=""{1}"" type=""text"">",strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
					if (j==3)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
							@"style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center"" "+
							@"value=""{1}""  type=""text""  >",strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
					if (j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
							@"style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" "+
							@"value=""{1}""  type=""text"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",
							strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strRowName,strRowName,strRowName);
					}

					if (j==6)
					{
						// Non-batch items (null or marker batch) get a read-only input showing the
						// marker. Batch-managed items get an editable lookup input.
						if (theDTable.Rows[i]["批号"] ==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********") 
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
								@"   style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px"" "+
								@" readonly value=""{1}""   type=""text"">",strRowName,"**********");   
						}
						else
						{ 
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
								@"   style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" "+
								@" value=""{1}""  type=""text""   onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",
								strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strRowName,strRowName,strRowName);
						}
					}

					if (j==7)
					{ 
						// The quantity input posts a change event but has no picker.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
							@"style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right"" "+
							@"value=""{1}""  type=""text"" onchange=""return DataGridPro_onchange('{2}')""  OnFocus=""return  DataGridPro_OnFocus('{3}')"">"   ,strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),
							strRowName,strRowName);
					}

					if (j==9)
					{ 
						// A null auxiliary quantity means the item has no aux control, so the
						// input is read-only. A stored 0 is shown empty.
						if (theDTable.Rows[i]["辅助量"] ==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
								@"   style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px"" "+
								@" readonly value=""{1}""  type=""text"">",strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
								@"   style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right"" "+
								@" value=""{1}""  type=""text"">",strRowName,theDTable.Rows[i][j].ToString()=="0"?"":Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
					}	 

					if (j==10)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format(@"<INPUT name=""{0}"" "+
							@"style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" "+
							@"value=""{1}""  type=""text""   onchange=""return DataGridPro_onchange('{2}')""  title=""双击选择"" OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",
							strRowName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strRowName,strRowName,strRowName);
					}

				}
			}
		}

		/// <summary>
		/// Returns true when saving must stop. That happens when a row with a material lacks a
		/// warehouse, a batch, a quantity or a non-zero aux quantity, or when no row has a
		/// material. It alerts with the 1-based row number of the first problem.
		/// </summary>
		private bool IFDataFull()
		{
			bool bIfNull=true;
			for (int i=0 ;i < theDTable.Rows.Count  ;i++)
			{
				if (theDTable.Rows[i]["物料编号"].ToString() != "")
				{
					bIfNull=false;
					if (theDTable.Rows[i]["仓库编号"].ToString() =="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					// The asterisk marker counts as a valid batch, so only items set to need a
					// batch are stopped here.
					if (theDTable.Rows[i]["批号"].ToString() !="**********"&&theDTable.Rows[i]["批号"].ToString() =="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if (theDTable.Rows[i]["领料数量"].ToString() =="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的领料数量不能为空，请输入！");
						return true;
					}
					if (theDTable.Rows[i]["辅助量"] !=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString() =="0" )
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}

				}
			}
			if (bIfNull)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return bIfNull;
		}
		/// <summary>
		/// Saves the document. The counter update, the header insert, one insert per filled row and
		/// an optional stored-procedure call all run in one transaction. Returns 0 after a commit,
		/// or -1 after an alert and a rollback.
		/// </summary>
		private int AddSave()
		{
			if (IFDataFull())
			{
				return -1;
			}
			string  MAC= "";
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
			myCommand.Connection = sqlConnection1;
			// Session["strMatter"] is read as a string array: [0] number prefix, [1] document
			// number, [2] and [3] values for the header's 单据日期 and 业务单位 columns.
			string prefix=((string [])Session["strMatter"])[0];

			SqlDataReader myReader ;
			sqlConnection1.Open();
			SqlTransaction myTrans = sqlConnection1.BeginTransaction();
			myCommand.Transaction = myTrans;

			int iID=1;
			string[] strSave=(string[])Session["strMatter"];


			//增加单据编号
			if (prefix !="")
			{
				myCommand.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8101' and  级数='2' and 前缀='{0}'",SqlQuote(prefix));
				try
				{
					//SQL执行
					myCommand.ExecuteNonQuery(); 
				}
				catch(Exception myerr)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + myerr.Message.ToString());
					myTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}


			myCommand.CommandText = string.Format(@"insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('8101','{0}','{1}','{2}','OP','S','{3}','{4}','{5}','{6}')"
				,SqlQuote(strSave[1]),SqlQuote(strSave[2]),SqlQuote(strSave[3]),DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()),DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()));
			// The statements run in one transaction, so an error after this point rolls back the
			// rows already written.
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + err.Message.ToString());

				return -1;
			}
			bool bUpdate= false;   //是否立即更新
			myCommand.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='8101'";
			// The reader must be closed before the next command runs on the same connection,
			// because an open reader blocks other commands on it.
			myReader=myCommand.ExecuteReader();
			if ( myReader.Read())
			{
				if(myReader[0].ToString().ToUpper()=="Y")
				{
					bUpdate= true;
				}
			}
			myReader.Close();

			for(int i=0 ;i<theDTable.Rows.Count;i++)
			{
				if (theDTable.Rows[i]["物料编号"].ToString() != "")
				{
					myCommand.CommandText = string.Format(@"insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('8101','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})"
						,SqlQuote(strSave[1]) 
						,iID.ToString() //行号
						,SqlQuote(theDTable.Rows[i]["生产订单号"].ToString()) //生产订单
						,theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString() //订单 行号
						,SqlQuote(theDTable.Rows[i]["物料编号"].ToString()) //物料编号
						,SqlQuote(theDTable.Rows[i]["单位"].ToString())  //单位
						,SqlQuote(theDTable.Rows[i]["仓库编号"].ToString())  //调入仓库
						,theDTable.Rows[i]["领料数量"].ToString()  //数量
						,theDTable.Rows[i]["领料数量"].ToString()  //采购数量
						,"81" //组号
						,"1" //采购库存比
						,MAC //是否检验
						,SqlQuote(theDTable.Rows[i]["原因码"].ToString()) //原因码
						,SqlQuote(theDTable.Rows[i]["批号"].ToString()) //批次编号
						,theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString() //辅助量
						);
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception err)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + err.Message.ToString());
						myTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					} 
					iID++;
				}
			}
			
			if(bUpdate)
			{
				// When 批次更新 is "Y" the saved document is passed to pr_invAffirmSaved inside the
				// same transaction, with the document number sent as a parameter.
				myCommand.CommandText="exec pr_invAffirmSaved '8101', @docNo";
				myCommand.Parameters.Clear();
				myCommand.Parameters.AddWithValue("@docNo",strSave[1]);
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					myTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" + err.Message.ToString());
					return -1;
				}
			}
			myTrans.Commit();
			sqlConnection1.Close();

			return 0;
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Events are wired before base.OnInit raises Init, so the page's Init handler runs during
		/// this call.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.createnothing_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.createnothing_main_downAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Sets up the grid's 11 columns on every request, before Page_Load binds data. The width
		/// list has one entry for each column.
		/// </summary>
		private void createnothing_main_downAdd_Init(object sender, System.EventArgs e)
		{
			//数据网格
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize =10000;
			DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";//一行序号，物料编号，生产订单号，行号，单位，仓库代码，批号，实发数量，辅助单位，辅助量，原因码

			strShowFileds=new string[11];		
			strShowFileds[0] = @"序号";
			strShowFileds[1] = @"物料编号";
			strShowFileds[2] = @"生产订单号";
			strShowFileds[3] = @"行号";
			strShowFileds[4] = @"单位";
			strShowFileds[5] = @"仓库编号";
			strShowFileds[6] = @"批号";
			strShowFileds[7] = @"领料数量";
			strShowFileds[8] = @"辅助单位";
			strShowFileds[9] = @"辅助量";
			strShowFileds[10] = @"原因码";

			BoundColumn myColumn;
			for(int j=0;j<=strShowFileds.GetUpperBound(0);j++)
			{   
				myColumn=new BoundColumn();
				myColumn.HeaderText = strShowFileds[j];
				// Only the sequence, unit and aux-unit columns are bound to data fields. The other
				// columns stay empty until DataGridPro_Text writes inputs into them.
				if (j==8||j==4||j==0)
				{
					myColumn.DataField = strShowFileds[j];
				}
				// Header style that marks the sequence, material, warehouse and quantity columns.
				if (j==0||j==1||j==5||j==7)
				{
					myColumn.HeaderStyle.CssClass ="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}  
		}

		/// <summary>
		/// Sends the posted HiddenCommon and HiddenCommonLocation values back as hidden fields, so
		/// the page always contains them for client script to set before the next postback.
		/// </summary>
		private void createnothing_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);		}
	}
}
