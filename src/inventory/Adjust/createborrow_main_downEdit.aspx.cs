/*
 * Edits the detail lines of a borrow document, which is stored as header rows and line rows under
 * the business codes TFO and TFI, through a grid of hand-built HTML inputs. On first load
 * DataGridPro_Init reads the lines into a DataTable kept in ViewState. Each later postback copies
 * the posted inputs back into that table (DataGridPro_TOtable), checks the touched cell against
 * the database (DataGridPro_NumberToValue) and renders the grid again (DataGridPro_Text). Picking
 * a value from a dialog takes two requests: the cell id waits in ViewState["KindCommon"] and the
 * chosen value is read from Session["thingNumber"] or Session["Date"]. Commands from other frames
 * arrive in Session["Event"], and EditSave rewrites both headers and all lines in one transaction.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Configuration;

	/// <summary>
	/// createborrow_main_downEdit 的摘要说明。
	/// </summary>
	public class createborrow_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Custom grid whose cells DataGridPro_Text overwrites with inputs named
		/// Name{row}Row{column}; those names are the keys every other method matches against.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used only by EditSave, which opens and closes it around one transaction; all reads go
		/// through DBZenberia instead.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Eleven column names, set as headers in the Init handler and then overwritten in
		/// DataGridPro_Init with SQL select expressions; the index of each entry is the grid column
		/// number used everywhere in the page.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the lines. It is the same object stored in ViewState["theDTable"], so
		/// changes made to it after loading persist into the next postback without being stored
		/// again.
		/// </summary>
		protected DataTable theDTable;
	
		/// <summary>
		/// Runs in a fixed order: the login check, then first-load loading or postback syncing of
		/// the table, then a waiting dialog result or a new dialog request, then a Session command,
		/// and finally a script that clears the hidden command fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				// Without a user id in Session the page stops here, before any table, ViewState or
				// Session value is touched.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!Page.IsPostBack)
			{
				//刚调到此页
				if(Request.QueryString["strNumber"]!=null&&Request.QueryString["strNumber"]!="")
				{
					// Loads the lines of the document whose number is in the query string and
					// fills the hidden depot and kind fields from its header.
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				
				DataGridPro_Text();
				// Clears any picked value left in Session so that it is not applied to this page's
				// first dialog.
				Session["thingNumber"]=null;
			}
			else
			{
				// When no picked value is waiting, the posted inputs hold the newest data, so they
				// are copied into the table and checked before anything else reads it. While a
				// Row1, Row3, Row4 or Row10 pick is waiting, this step is skipped and the picked
				// value is applied below instead.
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}

			}
			// A dialog result is applied only when a cell id is waiting and Session holds a value
			// under the key that cell uses: Date for the return-date column 9 and thingNumber for
			// all other columns.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("Row9") ? "Date" : "thingNumber"]!=null)
			{
				// Dispatches on the last four characters of the cell id. For example, "Name0Row1"
				// gives "Row1", while "Name0Row10" gives "ow10", which keeps column 10 apart from
				// column 1. The id always has more than four characters, because it is stored only
				// after the length check below.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						// Each case clears both the Session value and the waiting id, so a result
						// is applied only once.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
                    case "ow10":
                        //相当于SAP：添加原因码
                        DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        ViewState["KindCommon"] = null;
                        break;
					case "Row9":
						//预归还日
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["Date"].ToString());
						Session["Date"]=null;
						ViewState["KindCommon"]=null;
						break;
					// Batch-number and borrow-address picks share one path;
					// DataGridPro_InsertNumber tells them apart by the full cell id.
					case "Row3":
					case "Row4":
						//插入数
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
				}
 
			}
			else if(Request["HiddenCommon"]!=null )
			{
				if(Request["HiddenCommon"].Length>4 )
				{
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
						// For the column 1 dialog, Session["strWhere"] limits the list to items
						// whose 库存 flag is S and whose control record's 使用状态 is not 4.
						case "Row1":
							//物料编号
							Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
							//勿让单据无物料编号
							JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"createborrow_main_downEdit");
							// Remembering the cell id lets a later request route the picked value
							// through the block above.
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
                        case "ow10":
                            // Column 10 opens the reason-code dialog; no filter is set here.
                            JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240, 500, "createborrow_main_downEdit");
                            ViewState["KindCommon"] = Request["HiddenCommon"];
                            break;
						case "Row3":
							// The batch filter needs the item code of the row whose Row3 id
							// matches, found by rebuilding each row's id, plus the warehouse from
							// HiddenDepot. If no row matches, the previous filter stays in
							// Session.
							theDTable=(DataTable)ViewState["theDTable"];
							int i;
							for(i=0;i<theDTable.Rows.Count;i++)
							{
								if("Name"+i.ToString()+"Row3"==Request["HiddenCommon"])
								{
									Session["strWhere"]="( 物料编号='"+SqlEscape(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlEscape(Request["HiddenDepot"].ToString())+"')";
								}
							}	
							JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"createborrow_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row4":
							//调入厂址
							if(Request["HiddenKind"]!=""&& Request["HiddenKind"]=="V")
							{
								//供应商
								Session["strWhere"]="(供应商编号='"+SqlEscape(Request["HiddenKindArg"]) +"')";   
								JSUtil.OpenDialog(this,"provideaddress_choose_dialog.aspx",240,500,"createborrow_main_downEdit");
							}
							if(Request["HiddenKind"]==""|| Request["HiddenKind"]=="C")
							{
								//客户
								Session["strWhere"]="(客户编号='"+SqlEscape(Request["HiddenKindArg"]) +"')";   
								JSUtil.OpenDialog(this,"clientaddress_choose_dialog.aspx",240,500,"createborrow_main_downEdit");
							}	
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;	
						case "Row9":
							//预归还日
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"createborrow_main_downEdit");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;						
					}
				}
			}
			// Session["Event"] carries a one-shot command, and every branch resets it so that the
			// command runs only once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation holds the id of the selected sequence cell, in the
						// form Name{row}Row0.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// Appends a blank row; ShowDataGrid then renumbers column 0, so the new
						// row gets the next sequence number.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						Session["Event"]=null;
						// EditSave returns -1 after showing its own alert; the failure event is
						// then handed to the top frame by submitting its form.
						if(EditSave()==-1)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createborrow_top");
						}
						else
						{
							// On success the left frame's form is submitted, and both main frames
							// switch to the Show pages for the saved document number, taken from
							// strMatter[1] and URL-encoded.
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createborrow_left.submit();\n parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}

			// Empties the command fields on the client so that the next postback does not replay
			// this request's dialog or delete.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// Doubles each single quote so that a value fits inside a quoted SQL literal; for example,
		/// a'b becomes a''b. A null value is returned as null.
		/// </summary>
		private static string SqlEscape(string strValue)
		{
			return strValue==null?null:strValue.Replace("'","''");
		}
		
		/// <summary>
		/// Removes the row whose sequence cell id matches strLocation and binds the grid again. A
		/// table with fewer than two rows is left alone, so the grid always keeps at least one
		/// line, and an id that matches no row changes nothing.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			if(theDTable.Rows.Count<2)return;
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
		/// Writes a dialog result into the column named by the cell id and then checks it, except
		/// for column 10, which is stored here without a check. The loop compares full ids, so
		/// Name0Row1 and Name0Row10 never match each other.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// 物料编号档案
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}			
                if ("Name" + i.ToString() + "Row10" == strLocation)
                {
                    theDTable.Rows[i]["原因码"] = strNumber;
                }			

				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					// 批次编号档案
					theDTable.Rows[i]["批号"]=strNumber=="**********"?"":strNumber;
					DataGridPro_NumberToValue(strLocation);
				}

				if("Name"+i.ToString()+"Row4"==strLocation)
				{
					// 地址编号档案
					theDTable.Rows[i]["借用厂址"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row9"==strLocation)
				{
					// 预归还日档案
					try
					{
						// A value that does not parse as a date is ignored, and the previous date
						// stays in place.
						theDTable.Rows[i]["预归还日"]=Convert.ToDateTime(strNumber);
					}
					catch
					{
					}
					DataGridPro_NumberToValue(strLocation);
				}			
		
			}					
			// Renders again so that the grid shows the stored value and any fields that a check
			// cleared.
			DataGridPro_Text();
		}

		/// <summary>
		/// Checks the cell named by strLocation against the database and fills or clears the
		/// columns that depend on it. Each failing check shows an alert, clears the value at fault
		/// and returns, so only the first problem is reported in a request.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia db=new DBZenberia();			
			theDTable=(DataTable)ViewState["theDTable"];
			string strSql;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// An emptied item code clears the whole row, setting every column to DBNull.
					if(theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=DBNull.Value;
						}
						return;
					}
					//检查物料编号有无重复
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						//批号
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()  && theDTable.Rows[j]["物料编号"].ToString()!=""  &&  theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString() && i!=j)
						{
							// Reached when another row has the same non-empty batch number and
							// item code. The code is cleared, and both indices are made one-based
							// for the message, so rows 0 and 2 are reported as rows 1 and 3.
							theDTable.Rows[i]["物料编号"] = "";
							j++;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");							
							return;
						}
					}
					//---------------------------检查物料是否已作废
					strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlEscape(theDTable.Rows[i]["物料编号"].ToString()) +"'";
					// Items whose control record has 使用状态 4 are refused and the row is cleared;
					// the Row1 dialog filter excludes the same state.
					if(db.ExecuteSelectCommand(strSql," 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=DBNull.Value;
						}
						return;					
					}
					//---------------------------获取物料名称、库存单位
					strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 "+
						"LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where "+
						" ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlEscape(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// The item must exist with 库存 flag S. Its name, stock unit and auxiliary unit
					// are then copied from the first result row.
					if(db.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=DBNull.Value;
						}
						return;
					}
					DataTable theNewDTable=db.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["物料名称"]=theNewDTable.Rows[0]["物料名称"];
					theDTable.Rows[i]["库存单位"]=theNewDTable.Rows[0]["库存单位"];
					theDTable.Rows[i]["辅助单位"]=theNewDTable.Rows[0]["辅助单位"];
					//---------------------------检查批号可输入情况、辅助控制可输情况
					strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlEscape(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// The control flags decide how the row renders. If batch control is true, the
					// batch number is set to empty and the cell is editable; otherwise the marker
					// string makes it read-only. If auxiliary control is true, the auxiliary
					// amount is kept or starts at 0; otherwise it becomes DBNull and the unit
					// empty, which makes that cell read-only.
					db.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
					theNewDTable=db.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(theNewDTable.Rows.Count>0)
					{
						if(theNewDTable.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							theDTable.Rows[i]["批号"]="";
						}
						else
						{
							theDTable.Rows[i]["批号"]="**********";
						}
						if(theNewDTable.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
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
				//-------------------------------检查仓库没此批号--------------
				if("Name"+i.ToString()+"Row3"==strLocation&& theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()!="**********")
				{
					//批号重复资料检查
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						//批号
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()  && theDTable.Rows[j]["物料编号"].ToString()!=""  &&  theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString() && i!=j)
						{
							// The same duplicate rule as for item codes applies when a batch
							// number is entered, but here the batch number is cleared.
							theDTable.Rows[i]["批号"] = "";
							j++;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");							
							return;
						}
					}
					// The batch must have at least one stock record for this item in the warehouse
					// held in HiddenDepot; a count of zero clears it.
					strSql=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlEscape(theDTable.Rows[i]["物料编号"].ToString()),SqlEscape(theDTable.Rows[i]["批号"].ToString()),SqlEscape(Request["HiddenDepot"]));
					db.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
					if((int)db.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
					{
						theDTable.Rows[i]["批号"]="";
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
						return;
					}
					// Emptied before the table name 仓储库存_物料数量 is used again by the stock-quantity
					// query further down.
					db.theDataSet.Tables["仓储库存_物料数量"].Clear();
				}
				//调出厂址代码正确
				if("Name"+i.ToString()+"Row4"==strLocation&&theDTable.Rows[i]["借用厂址"].ToString()!="")
				{
					// The address is checked against the same partner kind and code that the Row4
					// dialog uses; any kind other than V, C or empty skips the check.
					if(Request["HiddenKind"]!=""&& Request["HiddenKind"]=="V")
					{
						//供应商
                        strSql = string.Format("select 地址编号 from 基础信息_供应商地址 where  地址编号='{0}' and 供应商编号='{1}' ", SqlEscape(theDTable.Rows[i]["借用厂址"].ToString()), SqlEscape(Request["HiddenKindArg"]));
						if(db.ExecuteSelectCommand(strSql,"基础信息_供应商地址")<1)
						{
							theDTable.Rows[i]["借用厂址"]="";
							// i is made one-based only for the alert text, just before the method
							// returns.
							i=i+1;
							JSUtil.Alert(this,"第 "+i.ToString()+" 行地址编号不存在！");
							return;
						}
					}
					if(Request["HiddenKind"]==""|| Request["HiddenKind"]=="C")
					{
						//客户
                        strSql = string.Format("select 地址编号 from 基础信息_客户地址 where  地址编号='{0}' and 客户编号='{1}' ", SqlEscape(theDTable.Rows[i]["借用厂址"].ToString()), SqlEscape(Request["HiddenKindArg"]));
						if(db.ExecuteSelectCommand(strSql,"基础信息_客户地址")<1)
						{
							theDTable.Rows[i]["借用厂址"]="";
							i=i+1;
							JSUtil.Alert(this,"第 "+i.ToString()+" 行地址编号不存在！");							
							return;
						}
					}	
				}

				//====================检验库存量
				if("Name"+i.ToString()+"Row1"==strLocation||"Name"+i.ToString()+"Row3"==strLocation||"Name"+i.ToString()+"Row6"==strLocation)
				{
					// Stock is checked after an item, batch or quantity change, and only when both
					// the quantity and the batch number are set.
					if(theDTable.Rows[i]["数量"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()!="")
					{
						// The check is turned off when the 现有量控制 flag of business code TFOA is N.
						strSql="Select 现有量控制 From  系统数据_业务控制  where 业务编号='TFOA'";
						db.ExecuteSelectCommand(strSql,"系统数据_业务控制");
						if(db.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString()=="N")
							return;
						// A missing stock record leaves the available quantity at 0, so any
						// positive quantity triggers the alert. For example, 5 requested against 3
						// on hand shows an alert that reports 3.
						strSql=string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlEscape(theDTable.Rows[i]["物料编号"].ToString()),SqlEscape(theDTable.Rows[i]["批号"].ToString()==""?"**********":theDTable.Rows[i]["批号"].ToString()),SqlEscape(Request["HiddenDepot"]));
						double Iquantity=0;
						db.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
						if(db.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
							Iquantity=(double)db.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						if(Iquantity<(double)theDTable.Rows[i]["数量"])
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+theDTable.Rows[i]["物料编号"].ToString()+"”物料库存量只有："+Iquantity.ToString());
							//检查控制参数
							strSql="Select 批次更新 From  系统数据_业务控制  where 业务编号='TFOA'";
							// The control table is emptied before the same name is queried again
							// for 批次更新. When that flag is Y the quantity is cleared; otherwise it
							// stays and only the alert is shown.
							db.theDataSet.Tables["系统数据_业务控制"].Clear();
							db.ExecuteSelectCommand(strSql,"系统数据_业务控制");
							if(db.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								theDTable.Rows[i]["数量"]=DBNull.Value;
							}
						}

					}							
				}

                //====================检验原因码
                if ("Name" + i.ToString() + "Row10" == strLocation && theDTable.Rows[i]["原因码"].ToString() != "")
                {
                    //检查原因码档案
                    strSql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlEscape(theDTable.Rows[i]["原因码"].ToString()) + "'";
                    // An unknown reason code is reported and cleared. Unlike the other checks this
                    // one does not return, but it is the last check in the loop body.
                    if (db.ExecuteSelectCommand(strSql, "基础信息_原因码表") < 1)
                    {
                        JSUtil.Alert(this, "第 " + Convert.ToString(i + 1) + " 行的原因码错误！");
                        theDTable.Rows[i]["原因码"] = "";
                    }
                }

			}
		}

		/// <summary>
		/// On an ordinary postback, copies every posted input back into the table, row by row in
		/// grid order, and then checks only the cell whose id is in HiddenCommonLocation. Nothing
		/// happens before a table has been stored in ViewState.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(ViewState["theDTable"]==null)return;
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];
				//批号可输入情况
				if( theDTable.Rows[i]["批号"]==DBNull.Value|| theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					// A read-only batch cell posts the marker, which is kept as it is; an editable
					// cell that posts the marker stores an empty value instead.
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row3"];
				}
				else
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row3"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row3"];
				}
				theDTable.Rows[i]["借用厂址"]=Request.Form["Name"+i.ToString()+"Row4"];
				if(Request.Form["Name"+i.ToString()+"Row6"]!="")
				{
					try
					{
						// Quantities are parsed as float. A zero becomes DBNull, so IFDataFull
						// treats it as missing, and text that does not parse is reported and
						// cleared.
						theDTable.Rows[i]["数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row6"]);
						if(theDTable.Rows[i]["数量"].ToString()=="0")
						{
							theDTable.Rows[i]["数量"]=DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行数量类型出错，请重新输入！");
						theDTable.Rows[i]["数量"]=DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["数量"]=DBNull.Value;
				}
				if(Request.Form["Name"+i.ToString()+"Row8"]!="")
				{
					try
					{
						// An auxiliary amount that does not parse is reported but leaves the
						// previous value. An empty input on a row that uses auxiliary amounts
						// stores 0, which IFDataFull rejects.
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row8"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else if(theDTable.Rows[i]["辅助量"]!=DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"]=0;
				}
				//预归还日
				if(Request.Form["Name"+i.ToString()+"Row9"]!="")
				{
					try
					{
						// An empty date input leaves the stored date unchanged, and one that does
						// not parse is reported and also left unchanged.
						theDTable.Rows[i]["预归还日"]=Convert.ToDateTime(Request.Form["Name"+i.ToString()+"Row9"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
                theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row10"];

				//====================文本输入框外处理
				if(Request["HiddenCommonLocation"]!=null)
				{
					//检验物料编号存在否
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row10")
					{
						// Only item, batch, address, quantity and reason-code cells are checked
						// here; the date and the auxiliary amount are not.
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Binds the table and then replaces each data cell with raw HTML input markup named
		/// Name{row}Row{column}; DataGridPro_TOtable reads the values back by those names. Columns
		/// 0, 2, 5 and 7 keep their bound text and are tinted light blue.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strLocation="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strLocation="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						// The sequence cell gets the id that DataGridPro_DelRow matches, along
						// with the click handlers used to select a row.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strLocation);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
                    if (j == 0 || j == 2 || j == 5 || j == 7)
                        DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
					//物料编号
					if(j==1)
					{
						// Stored text is HTML-encoded so that quotes in the data cannot break the
						// value attribute; each editable cell passes its own id to the client
						// handlers.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\" "+ 
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+ 
							"value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  "+ 
							"onchange=\"return DataGridPro_onchange('"+strLocation+"')\"   "+
							"OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"   "+ 
							"OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					}
					//批号
					if(j==3)
					{
						// A DBNull or marker batch renders as read-only and shows the marker,
						// which DataGridPro_TOtable then receives back unchanged.
						if( theDTable.Rows[i]["批号"]==DBNull.Value|| theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							//不需输入
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\"    "+ 
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" "+
								" readonly value=\""+"**********"+"\"   type=\"text\">";
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\"    "+ 
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+ 
								" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" "+ 
								"onchange=\"return DataGridPro_onchange('"+strLocation+"')\"   "+
								"OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"   "+ 
								"OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\" >";
						}
					}
					//地址编号
					if(j==4)
					{
						//关闭和客户的关联
						if(ViewState["HiddenKind"]!=null&&ViewState["HiddenKind"].ToString()!=Request["HiddenKind"] || ViewState["HiddenKindArg"]!=null &&ViewState["HiddenKindArg"].ToString()!=Request["HiddenKindArg"])
						{
							// If the partner kind or code posted now differs from the one stored
							// on first load, every row's address is blanked.
							theDTable.Rows[i][j]="";
						}
						//客户-----打开和客户的关联
						if(ViewState["HiddenKind"]!=null || Request["HiddenKind"]!=""&& Request["HiddenKind"]=="D")
						{
							// Because && binds before ||, the address box is read-only with an
							// empty value whenever ViewState holds a kind, or when the posted kind
							// is D.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\"    "+ 
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  "+
								"readonly value=\""+""+"\"  type=\"text\">";       
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\" "+ 
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
								"value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  "+
								"onchange=\"return DataGridPro_onchange('"+strLocation+"')\"   "+
								"OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"   "+ 
								"OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";       
						}
					}
					//库存数量
					if(j==6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\" "+ 
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" "+
							"value=\""+theDTable.Rows[i][j].ToString()+"\"  type=\"text\" "+ 
							"onchange=\"return DataGridPro_onchange('"+strLocation+"')\"  "+
							"OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					}
					//辅助量
					if(j==8)
					{
						// A DBNull auxiliary amount marks an item without auxiliary control and
						// renders as read-only; a stored 0 shows as an empty box.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\"    "+ 
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  "+
								"readonly value=\""+theDTable.Rows[i][j].ToString()+"\"  type=\"text\">";
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\"    "+ 
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  "+
								"value=\""+(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString())+"\"  type=\"text\">";
						}
					}
					//预归还日
					if(j==9)
					{
						// An empty return date is shown as today's date; only the double-click
						// handler is attached to this cell.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strLocation+"\" "+ 
							"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							"value=\""+(theDTable.Rows[i][j]==DBNull.Value?DateTime.Now.ToShortDateString():Convert.ToDateTime(theDTable.Rows[i][j].ToString()).ToShortDateString())+"\"  type=\"text\" title=\"双击选择\"  "+
							"OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\" >" ;     
								
					}
                    //原因码
                    if (j == 10)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"" + strLocation + "\" " +
                            "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" " +
                            "value=\"" + Server.HtmlEncode(theDTable.Rows[i][j].ToString()) + "\"  type=\"text\"   " +
                            "onchange=\"return DataGridPro_onchange('" + strLocation + "')\"  title=\"双击选择\" " +
                            "OnDblClick=\"return DataGridPro_OnDblClick('" + strLocation + "')\"  "+
							"OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
                    }
				}
			}
			// The kind and partner code are stored on first load so that later requests can detect
			// a change in the address column above.
			if(!Page.IsPostBack)
			{
				ViewState["HiddenKind"]=Request["HiddenKind"];
				ViewState["HiddenKindArg"]=Request["HiddenKindArg"];
			}
		}

		/// <summary>
		/// Loads the lines of the TFO document strID, joined with the item and quantity records and
		/// with its header. The aliases give the result columns the grid header names, and three
		/// header columns are appended after the eleven grid columns. Those eleven must stay in
		/// grid order, because DataGridPro_Text addresses cells by position.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0]="仓储库存_业务子表.行号  as  序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="物料档案_基本档案.物料名称";
			strShowFileds[3]="仓储库存_业务子表.批次编号 as  批号";
			strShowFileds[4]="仓储库存_业务子表.地区编号  as  借用厂址";
			strShowFileds[5]="仓储库存_业务子表.库存单位";
			strShowFileds[6]="仓储库存_业务子表.采购数量 as  数量";
			strShowFileds[7]="物料档案_数量档案.辅助单位";
			strShowFileds[8]="仓储库存_业务子表.辅助量";
			strShowFileds[9]="仓储库存_业务子表.回执日期 as   预归还日";
			strShowFileds[10]="仓储库存_业务子表.原因码";
			string strSql="select  "+strShowFileds[0];
			// GetUpperBound(0) is 10, so the loop appends entries 1 through 10 after entry 0.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strShowFileds[i];
			}
			strSql=strSql+",仓储库存_业务主表.调出仓库,仓储库存_业务主表.业务单位,仓储库存_业务主表.有无订单  from  仓储库存_业务子表 left outer join  物料档案_数量档案   on  (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join   物料档案_基本档案 on (仓储库存_业务子表.物料编号=物料档案_基本档案.物料编号)  , 仓储库存_业务主表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and   仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='"+SqlEscape(strID)+"'";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			theDTable=db.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			// Stored after ShowDataGrid has numbered column 0, so the ViewState copy starts with
			// sequence numbers.
			ViewState["theDTable"]=theDTable;
			if(theDTable.Rows.Count>0)
			{
				// The first row's warehouse, kind and partner code fill the hidden fields that
				// later dialogs and checks read. The values go through JsQuote because they are
				// placed inside a single-quoted script string.
				JSUtil.ExecuteStartup(this,"document.createborrow_main_downEdit.HiddenDepot.value='"+JsQuote(theDTable.Rows[0]["调出仓库"].ToString())+"';document.createborrow_main_downEdit.HiddenKind.value='"+JsQuote(theDTable.Rows[0]["有无订单"].ToString().Trim())+"'  ;document.createborrow_main_downEdit.HiddenKindArg.value='"+JsQuote(theDTable.Rows[0]["业务单位"].ToString().Trim())+"'");
				if(theDTable.Rows[0]["有无订单"].ToString()=="D")
				{
					// A kind of D is remembered in ViewState, and the address column then renders
					// as read-only.
					ViewState["HiddenKind"]=theDTable.Rows[0]["有无订单"].ToString();
				}
			}
		}
		private static string JsQuote(string value)
		{
			// Escapes a value for a quoted JavaScript literal. Backslashes are doubled first so
			// that the escapes added later are not doubled again, and angle brackets become \x3c
			// and \x3e so the value cannot end the script block. For example, a'b becomes a\'b,
			// and null gives an empty string.
			return value==null?"":value.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		/// <summary>
		/// Writes 1 to n into column 0 before binding, so the numbering stays contiguous after a
		/// delete; deleting the second of three rows leaves 1 and 2.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Returns true when the lines cannot be saved. The first row that has an item code but
		/// lacks a batch number, quantity or auxiliary amount is reported with a one-based row
		/// number, and a grid with no item code at all is reported as empty. Rows without an item
		/// code are ignored.
		/// </summary>
		private bool IFDataFull()
		{
			bool isEmpty=true;
			for(int i =0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					isEmpty=false;
					//==========是否输入批号
					if(theDTable.Rows[i]["批号"].ToString()!="**********"&&theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					//==========是否输入数量
					if(theDTable.Rows[i]["数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的数量不能为空，请输入！");
						return true;
					}
					//是否输入辅助控制
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString()=="0")
					{
						// An auxiliary amount of 0 on a row that uses auxiliary amounts counts as
						// not entered; that is the 0 placed by DataGridPro_NumberToValue and
						// DataGridPro_TOtable.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if(isEmpty)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return isEmpty;
		}

		/// <summary>
		/// Saves the header fields from Session["strMatter"] and all lines in one transaction,
		/// returning 0 on success and -1 after an alert. Any failing statement rolls the
		/// transaction back and closes the connection before the method returns.
		/// </summary>
		private int EditSave()
		{
			if(IFDataFull())
			{
				return -1;
			}
			string Fcurrencycode="";
			SqlCommand Mycommand=new SqlCommand();
			Mycommand.Connection=sqlConnection1;
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			SqlTransaction trans=sqlConnection1.BeginTransaction();
			Mycommand.Transaction=trans;
			// Both header rows of the document are updated in one batch; strMatter[2], [4] and [3]
			// fill 单据日期, 业务单位 and 有无订单. TFO takes [5] as 调入仓库 and [6] as 调出仓库, and TFI takes the
			// two swapped.
			Mycommand.CommandText=string.Format("update   仓储库存_业务主表  set  单据日期='{0}',业务单位='{1}',有无订单='{2}',修改日期='{3}',修改人='{4}',调入仓库='{5}',调出仓库='{6}'  where   业务编号='TFO'  and  单据编号='{7}'", 
				SqlEscape(strMatter[2]),SqlEscape(strMatter[4]),SqlEscape(strMatter[3]),DateTime.Now.ToString(),SqlEscape(Session["uid"].ToString()),SqlEscape(strMatter[5]),SqlEscape(strMatter[6]),SqlEscape(strMatter[1]));
			Mycommand.CommandText=Mycommand.CommandText+string.Format("update   仓储库存_业务主表  set  单据日期='{0}',业务单位='{1}',有无订单='{2}',修改日期='{3}',修改人='{4}',调入仓库='{5}',调出仓库='{6}'  where   业务编号='TFI'  and  单据编号='{7}'", 
				SqlEscape(strMatter[2]),SqlEscape(strMatter[4]),SqlEscape(strMatter[3]),DateTime.Now.ToString(),SqlEscape(Session["uid"].ToString()),SqlEscape(strMatter[6]),SqlEscape(strMatter[5]),SqlEscape(strMatter[1]));
			try
			{
				Mycommand.ExecuteNonQuery();
			}
			catch(Exception e1)
			{
				try{trans.Rollback();}catch{}
				sqlConnection1.Close();
				JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+e1.Message.ToString());
				return -1;
			}
			// All existing TFO and TFI lines are deleted and rewritten from the table, so lines
			// removed in the grid also disappear from the database.
			Mycommand.CommandText="delete  from   仓储库存_业务子表 where  (业务编号='TFO' or 业务编号='TFI') and  单据编号='"+SqlEscape(strMatter[1])+"'";			
			try
			{
				Mycommand.ExecuteNonQuery();
			}
			catch(Exception e2)
			{
				try{trans.Rollback();}catch{}
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表出错，出错原因："+e2.Message.ToString());
				return -1;
			}
			int lineNumber=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					// Each line is written twice with the same number, once as TFO and once as
					// TFI, with the warehouses swapped again. 数量 goes unquoted into both 数量 and
					// 采购数量, an empty auxiliary amount becomes SQL null, strMatter[7] goes into
					// 采购员, and the batch number is written as stored, marker included.
					Mycommand.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调出仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调入仓库,地区编号 ,采购员,回执日期)"+
						"values ('TFO','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}')",
						SqlEscape(strMatter[1]),lineNumber.ToString(),"",
						"null",SqlEscape(theDTable.Rows[i]["物料编号"].ToString()),
						SqlEscape(theDTable.Rows[i]["库存单位"].ToString()),
						SqlEscape(strMatter[6]),
						theDTable.Rows[i]["数量"].ToString(),
						theDTable.Rows[i]["数量"].ToString(),
						"","1",
						Fcurrencycode,
						SqlEscape(theDTable.Rows[i]["原因码"].ToString()),
						SqlEscape(theDTable.Rows[i]["批号"].ToString()),
						theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString(),
						SqlEscape(strMatter[5]),SqlEscape(theDTable.Rows[i]["借用厂址"].ToString()),SqlEscape(strMatter[7]),theDTable.Rows[i]["预归还日"].ToString());
					Mycommand.CommandText=Mycommand.CommandText+string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调出仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调入仓库,地区编号 ,采购员,回执日期)"+
						"values ('TFI','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}')",
						SqlEscape(strMatter[1]),lineNumber.ToString(),"",
						"null",SqlEscape(theDTable.Rows[i]["物料编号"].ToString()),
						SqlEscape(theDTable.Rows[i]["库存单位"].ToString()),
						SqlEscape(strMatter[5]),
						theDTable.Rows[i]["数量"].ToString(),
						theDTable.Rows[i]["数量"].ToString(),
						"","1",
						Fcurrencycode,
						SqlEscape(theDTable.Rows[i]["原因码"].ToString()),
						SqlEscape(theDTable.Rows[i]["批号"].ToString()),
						theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString(),
						SqlEscape(strMatter[6]),SqlEscape(theDTable.Rows[i]["借用厂址"].ToString()),SqlEscape(strMatter[7]),theDTable.Rows[i]["预归还日"].ToString());
					try
					{
						Mycommand.ExecuteNonQuery();
					}
					catch(Exception e1)
					{
						JSUtil.Alert(this,"修改仓储库存_业务子表记录出错，出错原因为："+e1.Message.ToString());
						try{trans.Rollback();}catch{}
						sqlConnection1.Close();
						return -1;
					}
					lineNumber++;
				}
			}
			// The transaction is committed only after every line pair has been inserted.
			trans.Commit();
			sqlConnection1.Close();
			return 0;

		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Init handler it attaches is already
		/// in place when base.OnInit raises that event.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createborrow_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.createborrow_main_downEdit_PreRender);

		}

		/// <summary>
		/// Configures the grid and adds eleven bound columns, with strShowFileds as their headers,
		/// before ViewState is restored and Load runs. Only columns 0, 2, 5 and 7 bind a data
		/// field; DataGridPro_Text fills the rest with input markup. A PageSize of 10000 keeps
		/// every line on one page, so grid item i matches table row i.
		/// </summary>
		private void createborrow_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,100,68,60,70,60,70,60";
			strShowFileds=new string[11];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="物料名称";
			strShowFileds[3]="批号";
			strShowFileds[4]="借用厂址";
			strShowFileds[5]="库存单位";
			strShowFileds[6]="数量";
			strShowFileds[7]="辅助单位";
			strShowFileds[8]="辅助量";
			strShowFileds[9]="预归还日";
            strShowFileds[10] = "原因码"; 

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{  
				BoundColumn bc = new BoundColumn();
				bc.HeaderText=strShowFileds[i];
                if (i == 0 || i == 2 || i == 5 || i == 7)
                    bc.DataField = strShowFileds[i];
				if(i==0||i==1||i==6)
				{
					// The headers of the sequence, item-code and quantity columns get the
					// MustFillItem style.
					bc.HeaderStyle.CssClass="MustFillItem";
				}
				if(i==9)
				{
					// Column 9 is formatted as a short date.
					bc.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		/// <summary>
		/// Writes the five hidden fields back with their posted values so that they reach the next
		/// request; the script from Page_Load then empties HiddenCommon and HiddenCommonLocation on
		/// the client.
		/// </summary>
		private void createborrow_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			RegisterHiddenField("HiddenDepot",Request["HiddenDepot"]);
			RegisterHiddenField("HiddenKind",Request["HiddenKind"]);
			RegisterHiddenField("HiddenKindArg",Request["HiddenKindArg"]);
		}

		#endregion
	}
}
