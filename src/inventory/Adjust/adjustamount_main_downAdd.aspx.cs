/*
 * Runs the detail grid of an inventory adjustment entry page: an editable table of adjustment
 * lines kept in ViewState between postbacks, filled through chooser dialogs, checked against the
 * database, and saved as one header plus lines. Each input is named Name{row}Row{column}, and the
 * last four characters of that name pick the column a dialog or check acts on. Session keys carry
 * commands between frames: Event asks for add, delete or save, thingNumber carries a dialog's
 * chosen value, and strMatter carries the header's prefix, bill number and date. A dialog round
 * trip takes two postbacks: the first opens the chooser and records the target cell in ViewState
 * KindCommon, and the next writes the returned value in and checks it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using brametra.CustomControl;
namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_main_downAdd 的摘要说明。
	/// </summary>
	public class adjustamount_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Used only by AddSave, which opens it, runs all save statements on it under one
		/// transaction and closes it before each return.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); 
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the nine column header names set in the Init handler; DataGridPro_Init later
		/// overwrites the same slots with SQL select expressions whose aliases match those names.
		/// </summary>
		protected string[] strShowFileds;							//表格显示栏位	
		/// <summary>
		/// Working copy of the grid rows; most methods reload it from ViewState["theDTable"] first,
		/// while DataGridPro_Text and the AddRow case use whatever it holds at that moment.
		/// </summary>
		protected DataTable theDTable;								//暂存的表
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Without a uid in Session the request goes to the login page and ends, so nothing
				// below runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!this.Page.IsPostBack)
			{	
				// On the first visit the empty five-row table is built and rendered; clearing
				// thingNumber drops any dialog result left over from an earlier page.
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else 
			{
				// Posted inputs are copied into the table only when no dialog result is waiting;
				// when one is waiting, the table stays as stored in ViewState and the result is
				// applied below instead.
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
	
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)//返回值不为空
			{
				
				// The last four characters name the target column, e.g. "Name3Row2" gives "Row2",
				// the warehouse cell of the fourth row; this relies on column indexes staying
				// single digits.
				switch   (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					
					case "Row1":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						// Clearing both keys stops the same result from being applied again on the
						// next postback.
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					
					case "Row8":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					
					case "Row2":
						// The warehouse chooser leaves a string array in Session, and only its
						// first element is written into 仓库编号.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((String[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					
					case "Row3":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
				}
			}
			else if((Request["HiddenCommon"]!=null) && (Request["HiddenCommon"].Length>4))//返回值为空
			{
				
				// A double-click posts the cell name in HiddenCommon; each case opens the matching
				// chooser and stores the cell name in KindCommon so the next postback knows where
				// the returned value belongs.
				switch   (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					
					case "Row1":	
						// The item chooser reads its filter from Session strWhere: only items with
						// 库存='S' whose control record has 使用状态 other than 4, the same rules
						// DataGridPro_NumberToValue applies to typed items.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"adjustamount_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					
					case "Row8":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"adjustamount_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					
					case "Row2":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"adjustamount_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					
					case "Row3":
						// The batch chooser is limited to the item and warehouse of the clicked
						// row, found by rebuilding each row's cell name and comparing it with
						// HiddenCommon; if no row matches, strWhere keeps its previous value.
						theDTable=(DataTable)(ViewState["theDTable"]);
						for(int i=0;i<theDTable.Rows.Count;i++)
						{
							if(("Name"+i.ToString()+"Row3"==Request["HiddenCommon"]))
							{
								Session["strWhere"]="("+" 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"adjustamount_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;

				}
			}
			
			if(Session["Event"]!=null)							//添加表格的一行
			{
				switch (Session["Event"].ToString())
				{
					case "DelRow"://删除一行
						// HiddenCommonLocation holds the id of the sequence cell the user last
						// clicked; see DataGridPro_DelRow.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;

					case "AddRow":
						// Relies on theDTable having been loaded earlier in this request by
						// DataGridPro_TOtable; the new row gets its sequence number from
						// ShowDataGrid.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;

					case "AddSave":

						Session["Event"]=null;
						// AddSave returns -1 after any check or database failure, with the alert
						// already queued.
						if(AddSave()==-1)
						{
							// On failure the top frame's form is resubmitted with Event set to
							// AddSaveMiss.
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].adjustamount_top");
						}
						else
						{
							// On success the left frame is refreshed and both main frames switch
							// to the show pages for the bill number in strMatter[1].
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].adjustamount_left.submit();\n parent.frames[\"frame_main_top\"].location=\"adjustamount_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustamount_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");

						}

						break;
						
				}
			}
			// Blanks both hidden fields in the browser after each response, so a later postback
			// does not repeat a dialog or delete request that was already handled.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");  
		}

		private static string SqlText(string strValue)//转义SQL字符串中的单引号
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
			// O'Neil becomes O''Neil; null gives an empty string.
			return strValue==null ? "" : strValue.Replace("'","''");
		}

		private void DataGridPro_DelRow(string strLocation)//删除一行
		{
			theDTable=(DataTable)(ViewState["theDTable"]);
			// At least one row always stays; with only one row left the request is ignored.
			if(theDTable.Rows.Count<2) return;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Matches the id given to each row's sequence cell in DataGridPro_Text;
				// ShowDataGrid renumbers the remaining rows after removal.
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		private void DataGridPro_InsertNumber(string strLocation,string strNumber)//插入返回值
		{
			theDTable=(DataTable)(ViewState["theDTable"]);
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Only columns 1 and 2 are cross-checked against the database after being filled;
				// batch and reason code are written as returned.
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row2"==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					// An asterisk batch string from the chooser is stored as empty text.
					theDTable.Rows[i]["批号"]=(strNumber=="**********")?"":strNumber;
					
				}
				if("Name"+i.ToString()+"Row8"==strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
			}
			// Re-renders so the new value and any fields filled by the checks show at once.
			DataGridPro_Text();
		}
		
		/// <summary>
		/// Checks the value just entered in column 1, 2 or 8 of one row and fills the fields
		/// derived from it; each failure queues an alert, clears the bad value and returns, so
		/// later checks are skipped.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)//通过编号返回另项数据，如编号返回名称
		{
			DBZenberia theConnection2=new DBZenberia();
			string strSql;
			
			theDTable=(DataTable)(ViewState["theDTable"]);
			for(int i=0;i<theDTable.Rows.Count;i++)
			{	
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// Clearing the item empties the whole row, including 序号, which ShowDataGrid
					// refills on the next render.
					if (theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						for (int k=0;k<theDTable.Columns.Count;k++)
						{
							 theDTable.Rows[i][k]=System.DBNull.Value;
						}
						return;
					}
				
					for (int j=0;j<theDTable.Rows.Count;j++)
					{
						// Two rows clash when item, warehouse and non-empty batch are all equal,
						// and the new item is then cleared. i and j are raised by one to give
						// 1-based row numbers for the alert, e.g. rows 0 and 3 show as rows 1 and
						// 4; the method returns right after, so the changed counters are not
						// reused.
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() && theDTable.Rows[i]["仓库编号"].ToString()!="" &&
							theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() && theDTable.Rows[j]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString() && i!=j)
						{
							theDTable.Rows[i]["物料编号"]="";
							j++;
							i++;
							JSUtil.Alert (this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					// Items whose control record has 使用状态=4 are rejected and the whole row is
					// cleared.
					strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if (theConnection2.ExecuteSelectCommand (strSql," 物料档案_控制档案")>0)
					{                                                                                                                  
						JSUtil.Alert (this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for (int k=0;k<theDTable.Columns.Count;k++)
						{
							theDTable.Rows[i][k]=System.DBNull.Value;
						}
						
						return;
					}
					
					
					// The item must exist with 库存='S'; the LEFT OUTER JOIN keeps items that have
					// no 物料档案_数量档案 record. The first returned row supplies the unit, default
					// warehouse and auxiliary unit.
					strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if (theConnection2.ExecuteSelectCommand (strSql,"物料档案_基本档案_物料编号")<1)
					{                                                                                                                  
						JSUtil.Alert (this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for (int k=0;k<theDTable.Columns.Count;k++)
						{
							
							theDTable.Rows[i][k]=System.DBNull.Value;
						}
						return;
					}

					DataTable theDTable1;
					theDTable1=theConnection2.theDataSet.Tables["物料档案_基本档案_物料编号"];
					
					theDTable.Rows[i]["库存单位"]=theDTable1.Rows[0]["库存单位"];
					// Picking an item replaces the warehouse with the item's default warehouse, left
					// empty if the user is not responsible for it. Any warehouse already typed on the row is lost.
					theDTable.Rows[i]["仓库编号"]=theDTable1.Rows[0]["缺省仓库"];
					// 负责人 is treated as a comma list of employees; wrapping both sides in commas
					// makes LIKE match whole entries only, e.g. ',E1,E2,' matches ',E2,' but not
					// ',E,'. The employee number is looked up from the logged-in uid.
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
					// An empty default warehouse skips the check and stays empty.
					if(theDTable.Rows[i]["仓库编号"].ToString()!="" && theConnection2.ExecuteSelectCommand(strSql,"仓储库存_仓库编号_缺省仓库")<1)
					{theDTable.Rows[i]["仓库编号"]="";}
					theDTable.Rows[i]["辅助单位"]=theDTable1.Rows[0]["辅助单位"];
					strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					theConnection2.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
					theDTable1=theConnection2.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					// With no control record the batch and auxiliary fields keep their current
					// values.
					if(theDTable1.Rows.Count>0)
					{
						
						// Batch-controlled items need a real batch, so an asterisk value or null
						// is cleared for the user to fill; other items get the asterisk value,
						// which DataGridPro_Text renders read-only and IFDataFull accepts.
						if(theDTable1.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							if(theDTable.Rows[i]["批号"].ToString()=="**********" || theDTable.Rows[i]["批号"]==System.DBNull.Value)
							{
								theDTable.Rows[i]["批号"]="";
							}
						}
						else
						{
							theDTable.Rows[i]["批号"]="**********";
						}
						// Auxiliary-controlled items start at 0, which IFDataFull rejects until a
						// real amount is entered; otherwise the amount becomes null and its input
						// is rendered read-only.
						if(theDTable1.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{   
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
				

				if("Name"+i.ToString()+"Row2"==strLocation)
				{
					// An empty warehouse passes here; IFDataFull rejects it at save time.
					if (theDTable.Rows[i]["仓库编号"].ToString()!="")
					{
						for(int j=0;j<theDTable.Rows.Count;j++)
						{
							// Same duplicate rule as for column 1, but the warehouse is cleared
							// instead of the item.
							if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() && theDTable.Rows[i]["仓库编号"].ToString()!="" &&
								theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() && theDTable.Rows[j]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()  && i!=j)
							{
								theDTable.Rows[i]["仓库编号"]="";
								j++;
								i++;
								JSUtil.Alert (this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
								return;
							}
						}

						// The user must be one of the warehouse's 负责人, matched the same way as for
						// the default warehouse.
						strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"'"+" and (','+负责人+',' like" +"  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";

						if (theConnection2.ExecuteSelectCommand (strSql,"仓储库存_仓库编号")<1)
						{                                                                                                                  
							JSUtil.Alert (this,"你输入的仓库不存在或你无权使用，请重新输入！");
							theDTable.Rows[i]["仓库编号"]="";
							return;
						}
						// Counts stock records for this item, batch and warehouse, looking up an
						// empty batch as the asterisk value. When none exist the alert is shown
						// but the warehouse is kept, unlike the checks above.
						strSql =string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()=="" ?"**********":theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
						theConnection2.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
						if((int)theConnection2.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此仓库编号！");
							return;
						}
						theConnection2.theDataSet.Tables["仓储库存_物料数量"].Clear();
						
					}
				}

				if("Name"+i.ToString()+"Row8"==strLocation)
				{
					if (theDTable.Rows[i]["原因码"].ToString()!="")
					{
						// An unknown reason code is cleared with an alert; an empty one is left
						// alone, as the save does not require it.
						strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(theDTable.Rows[i]["原因码"].ToString())+"'";
						if (theConnection2.ExecuteSelectCommand (strSql,"基础信息_原因码表")<1)
						{                                                                                                                  
							JSUtil.Alert (this,"你输入的原因码错误，请重新输入！");
							theDTable.Rows[i]["原因码"]="";
						}
					}
				}
			
			}
		
		}


		/// <summary>
		/// Copies the posted inputs of every rendered row back into the ViewState table, converting
		/// text to the types the save needs, then checks the cell named in HiddenCommonLocation.
		/// Does nothing before the table exists.
		/// </summary>
		private void DataGridPro_TOtable()//返回传值
		{
			if (ViewState["theDTable"]==null) return;
			theDTable=(DataTable)(ViewState["theDTable"]);
            for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row2"];
				// A row whose batch was not controlled takes whatever was posted, normally the
				// asterisk value from the read-only input; for a controlled batch a posted
				// asterisk value becomes empty text so it is not taken as a real batch.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row3"];
				}
				else
				{
					theDTable.Rows[i]["批号"]=(Request.Form["Name"+i.ToString()+"Row3"]=="**********")?"":Request.Form["Name"+i.ToString()+"Row3"];
				}

				if(Request.Form["Name"+i.ToString()+"Row5"]!="")
				{
					try
					{
						// Parsed as float; a zero quantity is stored as null so IFDataFull asks
						// for it, e.g. "0" or "0.0" becomes null while "2.5" is kept. Text that
						// cannot be parsed is alerted and nulled.
						theDTable.Rows[i]["调整数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row5"]);
						if(theDTable.Rows[i]["调整数量"].ToString()=="0")
						{
							theDTable.Rows[i]["调整数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert (this, "第"+Convert.ToString(i+1)+"行调整数量类型出错，请重新输入！");
						theDTable.Rows[i]["调整数量"]=System.DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["调整数量"]=System.DBNull.Value;
				}

				if(Request.Form["Name"+i.ToString()+"Row7"]!="")
				{
					try
					{
                        // A parse failure leaves the previous auxiliary amount in place.
                        theDTable.Rows[i]["辅助量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row7"]);
					}
					catch
					{
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行辅助量类型型出错，请重新输入！");
					}
				}
				else
				{
					// An emptied amount on an auxiliary-controlled row becomes 0, which IFDataFull
					// treats as missing; rows without auxiliary control stay null.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
					{
						theDTable.Rows[i]["辅助量"]=0;
					}
				}
               
                theDTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row8"];

				if (Request["HiddenCommonLocation"]!=null)
				{
					// When HiddenCommonLocation names the item, warehouse or reason cell of this
					// row, that cell is checked now.
					if (Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row8")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		/// <summary>
		/// Builds the empty table from the database schema: a top 0 query over the two tables
		/// returns no rows but gives columns with the aliases the rest of the page uses, such as
		/// 仓库编号 and 调整数量. Five blank rows are added and the table is stored in ViewState for later
		/// postbacks.
		/// </summary>
		private void DataGridPro_Init()//dataGrid的初始化
		{
            // The order here must match the grid columns, because cells and fields are addressed
            // by index.
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[3]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[4]="仓储库存_业务子表.库存单位";
			strShowFileds[5]="仓储库存_业务子表.采购数量  as  调整数量";
			strShowFileds[6]="物料档案_数量档案.辅助单位";
			strShowFileds[7]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[8]="仓储库存_业务子表.原因码";

			string strSql;
			strSql="select top 0  "+strShowFileds[0];	
				
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql+=","+strShowFileds[i];
			}
			strSql+="  from  仓储库存_业务子表,物料档案_数量档案";
			DBZenberia theConnection2=new DBZenberia();
			theConnection2.ExecuteSelectCommand (strSql,"仓储库存_业务子表");
			theDTable=theConnection2.theDataSet.Tables["仓储库存_业务子表"];
			for(int i=0;i<5;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}
			ShowDataGrid(theDTable);
			ViewState["theDTable"]=theDTable;
		}

		/// <summary>
		/// Writes 1-based sequence numbers into column 0, so after deleting the second of five rows
		/// the rest read 1 to 4, then binds the table to the grid.
		/// </summary>
		private void ShowDataGrid(DataTable DT)//为行号的赋值
		{
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Renders each cell as a plain HTML input named Name{row}Row{column}, which the browser
		/// posts back and DataGridPro_TOtable reads by the same name. Bound columns 0, 4 and 6 show
		/// table values as text; the others become inputs whose state follows the row's batch and
		/// auxiliary values.
		/// </summary>
		private void DataGridPro_Text()//表格数据显示
		{

			ShowDataGrid(theDTable);
			string strName="";	
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
               
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strName="Name"+i.ToString()+"Row"+j.ToString();	
					// The sequence cell gets the cell name as its id plus click handlers for row
					// selection; DataGridPro_DelRow finds rows by this id.
					if(j==0)
					{
						
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id",strName);
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					
					switch (j)
					{
						
						// Sequence, unit and auxiliary unit are display-only bound text.
						case 0:					
						case 4:				
						case 6:

							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].BackColor=Color.LightBlue;
							
							break;

						// Item, warehouse and reason cells are editable, open a chooser on
						// double-click and pass change and focus events to client script.
						case 1:

							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					 
							break;

						case 2:

							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);

							break;
						
						case 3:
							// An uncontrolled batch is shown read-only with the asterisk value;
							// otherwise the batch is editable with a chooser.
							if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strName,"**********");
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\"     OnDblClick=\"return DataGridPro_OnDblClick('{2}')\"  >",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName);
							}
							break;

						case 5:
							
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName);

							break;

						case 7:

							// A null auxiliary amount means no auxiliary control, so the input is
							// read-only; a stored 0 is shown blank so the user sees it must be
							// filled.
							if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strName,(theDTable.Rows[i][j].ToString()=="0")?"":Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
							}
							break;
						
						case 8:
							
							((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);

							break;

					}

				}
			}
		}
		/// <summary>
		/// Returns true when the save must stop, not when data is complete. Each row with an item
		/// needs a warehouse, a batch, a non-null quantity and no auxiliary amount of 0; the first
		/// failure alerts with its 1-based row number. Rows without an item are skipped, and a
		/// table with no item at all also returns true.
		/// </summary>
		private bool IFDataFull()//检查输入的纪录是否完整
		{
			bool b=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{

					b=false;
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					// The asterisk value counts as a valid batch; only empty text fails.
					if(theDTable.Rows[i]["批号"].ToString()!="**********" && theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["调整数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的调整数量不能为空，请输入！");
						return true;
					}
                    if (theDTable.Rows[i]["辅助量"] != System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString() == "0")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的辅助量不能为空，请输入！");
                        return true;
                    }
				}				

			}
			if(b)
			{
				JSUtil.Alert (this,"明细列表不能为空，请输入！");
			}
			return b;
		}
		/// <summary>
		/// Writes the adjustment as one header row and one line per row with an item, and returns 0
		/// after commit or -1 after an alert. strMatter in Session gives the numbering prefix, the
		/// bill number and the bill date, in that order.
		/// </summary>
		private int AddSave()//保存
		{
			// The statements below run in one transaction. A failure part way through rolls back
			// the earlier statements.
			if(IFDataFull())
				return -1;
			SqlCommand theCommand=new SqlCommand();
			theCommand.Connection=sqlConnection1;			
			string[] strMatter;
			SqlDataReader myReader;
			bool ifCanCommit;		
			strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();			

			SqlTransaction theTrans=sqlConnection1.BeginTransaction();
			// SqlClient requires every command on a connection with a pending local transaction to
			// carry that transaction, including the reader below.
			theCommand.Transaction=theTrans;
			// An empty prefix skips advancing the 系统数据_单据编号 counter.
			if(strMatter[0]!="")
			{
					
				theCommand.CommandText="update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='ADJI' and  级数='2' and 前缀=@Prefix";	
				theCommand.Parameters.Clear();
				theCommand.Parameters.Add(new SqlParameter("@Prefix",strMatter[0]));
				try
				{
					theCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+ex.Message.ToString());
					theTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}
			
			theCommand.CommandText="insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('ADJI',@BillNo,@BillDate,@Unit,'OP','R',@CreateDate,@Creator,@ModifyDate,@Modifier)";
			theCommand.Parameters.Clear();
			theCommand.Parameters.Add(new SqlParameter("@BillNo",strMatter[1]));
			theCommand.Parameters.Add(new SqlParameter("@BillDate",strMatter[2]));
			theCommand.Parameters.Add(new SqlParameter("@Unit",""));
			// Dates are passed as text from the server clock in its current culture format.
			theCommand.Parameters.Add(new SqlParameter("@CreateDate",System.DateTime.Now.ToString()));
			theCommand.Parameters.Add(new SqlParameter("@Creator",Session["uid"].ToString()));
			theCommand.Parameters.Add(new SqlParameter("@ModifyDate",System.DateTime.Now.ToString()));
			theCommand.Parameters.Add(new SqlParameter("@Modifier",Session["uid"].ToString()));
			try
			{
				theCommand.ExecuteNonQuery();		
			}
			catch (Exception ex)
			{
				theTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+ex.Message.ToString());
				return -1;
			}

			// 批次更新='Y' for ADJI makes the save also run pr_invAffirmSaved before commit; a missing
			// record or any other value skips it.
			ifCanCommit=false;
			theCommand.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='ADJI'";
			theCommand.Parameters.Clear();
			myReader=theCommand.ExecuteReader();
			if(myReader.Read())
				if(myReader[0].ToString().ToUpper()=="Y")
					ifCanCommit=true;
			myReader.Close();
			
			int intii=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{	
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{   

					theCommand.CommandText = "insert into 仓储库存_业务子表(业务编号,单据编号,行号,物料编号,库存单位,调入仓库,数量,采购数量,影响成本, 原因码, 批次编号,辅助量 )values ('ADJI',@BillNo,@LineNo,@Item,@Unit,@Depot,@Qty,@PurchaseQty,'Y',@Cause,@Batch,@AuxQty)";
					theCommand.Parameters.Clear();
					theCommand.Parameters.Add(new SqlParameter("@BillNo",strMatter[1]));
					theCommand.Parameters.Add(new SqlParameter("@LineNo",intii.ToString()));
					theCommand.Parameters.Add(new SqlParameter("@Item",theDTable.Rows[i]["物料编号"].ToString()));
					theCommand.Parameters.Add(new SqlParameter("@Unit",theDTable.Rows[i]["库存单位"].ToString()));
					theCommand.Parameters.Add(new SqlParameter("@Depot",theDTable.Rows[i]["仓库编号"].ToString()));
					// The adjustment amount fills both 数量 and 采购数量.
					theCommand.Parameters.Add(new SqlParameter("@Qty",theDTable.Rows[i]["调整数量"]));
					theCommand.Parameters.Add(new SqlParameter("@PurchaseQty",theDTable.Rows[i]["调整数量"]));
					theCommand.Parameters.Add(new SqlParameter("@Cause",theDTable.Rows[i]["原因码"].ToString()));
					theCommand.Parameters.Add(new SqlParameter("@Batch",theDTable.Rows[i]["批号"].ToString()));
					// An auxiliary amount whose text is empty, as a null value gives, is sent as
					// database null.
					theCommand.Parameters.Add(new SqlParameter("@AuxQty",theDTable.Rows[i]["辅助量"].ToString() == "" ? (object)System.DBNull.Value : theDTable.Rows[i]["辅助量"]));
					try
					{
						theCommand.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+ex.Message.ToString());
						theTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					intii+=1;
				}
				
			}
			if(ifCanCommit)
			{
				theCommand.CommandText="exec pr_invAffirmSaved 'ADJI', @BillNo";
				theCommand.Parameters.Clear();
				theCommand.Parameters.Add(new SqlParameter("@BillNo",strMatter[1]));
				try
				{
					theCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					theTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+ex.Message.ToString());
					return -1;
				}
			}
			// Reached only when every statement succeeded.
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
			// InitializeComponent runs before base.OnInit so the Init handler is attached before
			// the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.adjustamount_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.adjustamount_main_downAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the grid's nine columns on every request, before Page_Load runs.
		/// </summary>
		private void adjustamount_main_downAdd_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection =false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
        
			DataGridPro1.PageSize = 10000;
			// Nine widths, one per column in order.
			DataGridPro1.szColumnsWidth ="32,100,80,70,60,70,56,68,48";
			strShowFileds=new string[9] ;
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="仓库编号";
			strShowFileds[3]="批号";
			strShowFileds[4]="库存单位";
			strShowFileds[5]="调整数量";
			strShowFileds[6]="辅助单位";
			strShowFileds[7]="辅助量";
			strShowFileds[8]="原因码";
            
            
        
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				
				BoundColumn bc=new BoundColumn();
				bc.HeaderText= strShowFileds[i].ToString();
				// Only columns 0, 4 and 6 are bound to table fields; the rest get their HTML from
				// DataGridPro_Text.
				if(i==6 ||  i==4 || i==0)
				{
					bc.DataField =strShowFileds[i].ToString();
				}			
			
				// Columns 0, 1, 2 and 5 get the MustFillItem header style.
				if( i==0 || i==1||i==2||i==5)						//为下面一栏增加所要性的列
				
				{
					
					bc.HeaderStyle.CssClass ="MustFillItem";
					
				}
              
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		/// <summary>
		/// Registers the two hidden fields with the values posted in this request; the script added
		/// in Page_Load blanks them in the browser after the page loads.
		/// </summary>
		private void adjustamount_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

		}

	}
}
