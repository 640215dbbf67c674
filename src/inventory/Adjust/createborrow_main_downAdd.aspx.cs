/*
 * Runs the detail grid of a stock loan form: each row holds a material, batch, address, quantity,
 * auxiliary quantity, expected return date and reason code. On a save it writes the grid as a
 * mirrored pair of TFO and TFI documents in one SQL transaction. The rows live in a DataTable kept
 * in ViewState["theDTable"]. On each postback the posted text boxes are copied back into it, the
 * edited cell is checked against the database, and the grid is rebuilt as raw HTML inputs. Chooser
 * dialogs are a two-request exchange: one request stores the target cell in
 * ViewState["KindCommon"] and opens the dialog. A later request reads the result from
 * Session["thingNumber"] or Session["Date"] and writes it into that cell. Other frames steer the
 * page through Session["Event"], Session["strMatter"] and hidden form fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust 
{
	public class createborrow_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Created in the Init handler with 11 entries holding the column header names.
		/// DataGridPro_Init later overwrites the entries with the SQL select expressions whose
		/// aliases match those headers.
		/// </summary>
		protected string[]	strShowFileds;
		/// <summary>
		/// Working copy of the grid rows. Nearly every method reloads it from
		/// ViewState["theDTable"] before use, and ShowDataGrid binds it to DataGridPro1.
		/// </summary>
		protected System.Data.DataTable	theDTable;					

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果没有登陆则重定向
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				// A missing or empty uid sends the user to the login page, and Response.End stops
				// the rest of the request.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End ();
				return ;
			}

			if(!Page.IsPostBack)
			{
				// The first request builds an empty five-row table. It renders the table and drops
				// any chooser result left in the session by an earlier page.
				DataGridPro_Init();											//初始化表格
				//第一加载时要把页面中的一些控件转换为服务器端控件				
				DataGridPro_Text();
				Session["thingNumber"] = null;
			}
			else
			{			
				// The posted text boxes are merged and validated unless a chooser result and its
				// target cell are both pending. In that case the result is applied below. A date
				// result sits in Session["Date"], so the merge still runs for it when thingNumber
				// is null.
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();									//把页面文本框的值放到theDTable(ViewState)中
					DataGridPro_Text();										//从theDTable(数据源)中取值，再放到页面表格中
				}
			}

			// A target cell ending in "Row9" reads its result from Session["Date"], and any other
			// target reads from Session["thingNumber"]. The branch runs only after the dialog
			// opened in an earlier request has stored a value there.
			if(ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("Row9") ? "Date" : "thingNumber"] != null)
			{		
				// The last four characters pick the column. "Name2Row1" gives "Row1", but
				// "Name0Row10" gives "ow10", because "Row10" is five characters long.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						// Both the session result and KindCommon are cleared after use, so a
						// result is written into the grid only once.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;	
						ViewState["KindCommon"] = null;
						break;					
					case "ow10":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;	
						ViewState["KindCommon"] = null;
						break;					
					case "Row9":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["Date"].ToString());
						Session["Date"] = null;	
						ViewState["KindCommon"] = null;
						break;					
					case "Row4":
					case "Row3":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;	
						ViewState["KindCommon"] = null;
						break;
				}				
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{		
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
						// Passes the chooser a filter limiting it to stock items (库存='S') whose
						// control record is not in 使用状态 4.
						Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"createborrow_main_downAdd");
						// Remembers which cell asked, so that a later request can route the
						// chooser's result back to it.
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "ow10":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"createborrow_main_downAdd");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;		
					case "Row3":
						// Filters batches by the material of the row that was clicked and by the
						// posted warehouse. If no row name matches, Session["strWhere"] keeps
						// whatever it held before.
						theDTable = (DataTable)ViewState["theDTable"];
						for(int i=0;i<theDTable.Rows.Count;i++)
						{
							if("Name"+i.ToString()+"Row3" ==Request["HiddenCommon"])
								Session["strWhere"] = "( 物料编号='" + SqlText(theDTable.Rows[i]["物料编号"]) + "' and 仓库编号='" + SqlText(Request["HiddenDepot"]) + "')";
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"createborrow_main_downAdd");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "Row4":
						// HiddenKind "V" opens the supplier address list, and "" or "C" opens the
						// customer list. Any other value opens no dialog, yet KindCommon is still
						// set below.
						if(Request["HiddenKind"] !="" && Request["HiddenKind"]=="V")                       //如果为供应商
						{
							Session["strWhere"] = "(供应商编号='" + SqlText(Request["HiddenKindArg"])+ "')";		//返回供应商相应的厂址列表			
							JSUtil.OpenDialog(this,"provideaddress_choose_dialog.aspx",240,500,"createborrow_main_downAdd");
						}
						if (Request["HiddenKind"] =="" || Request["HiddenKind"]=="C")						//如果为客户                  
						{
							Session["strWhere"] = "(客户编号='" + SqlText(Request["HiddenKindArg"])+ "')";		//返回客户相应的厂址列表			
							JSUtil.OpenDialog(this,"clientaddress_choose_dialog.aspx",240,500,"createborrow_main_downAdd");
						}
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
					case "Row9":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"createborrow_main_downAdd");
						ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
				}				
			}
			// Commands left in the session by other frames are read once and then cleared.
			if(Session["Event"] != null)
			{	
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation carries the column-0 cell name of the row to
						// delete.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":						
						// Appends a blank row. ShowDataGrid gives it the next sequence number, and
						// DataGridPro_Text renders its inputs.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddSave":	
						Session["Event"] = null;
						// AddSave returns -1 on any validation or database failure and 0 after a
						// commit.
						if(AddSave() == -1)
						{
							// On failure the event becomes "AddSaveMiss" and the form of the top
							// frame is submitted.
							Session["Event"] = "AddSaveMiss";						
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createborrow_top");
						}
						else
						{
							// On success the left frame is resubmitted. Both main frames are then
							// sent to the Show pages for the document number in strMatter[1],
							// which is URL-encoded for the query string.
							Session["Event"] = "ShowAll";
							Session["EventArg"] = "Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createborrow_left.submit();\n parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");									
						}
						break;
				}
			}
			// Passes script to JSUtil.ExecuteBlock that empties both hidden command fields on the
			// client. This keeps a later post from repeating the same dialog or delete.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="objValue">要放入SQL语句的值</param>
		private static string SqlText(object objValue)
		{
			// Null becomes "", and each single quote is doubled for use inside a quoted SQL
			// literal; O'Neil becomes O''Neil.
			if(objValue == null)
				return "";
			return objValue.ToString().Replace("'","''");
		}
		
		/// <summary>
		/// 删除该行资料，只在删除行按钮中会调用该函数
		/// </summary>
		/// <param name="strLocation">当前记录的行、列值</param>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable = (DataTable)ViewState["theDTable"];
			// At least one row always stays, so a delete on a one-row table does nothing.
			if(theDTable.Rows.Count <2)												//如只有一行则退出
			{
				return ;													
			}
			//先检索出行,然后处理数据,然后跳出函数
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Rows are matched by their column-0 cell name. ShowDataGrid then renumbers the
				// rows left, so rows 1,2,3 minus row 2 become 1,2.
				if("Name"+i.ToString()+"Row0" ==strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}			
		}

		/// <summary>
		/// 插入资料到表格中
		/// </summary>
		/// <param name="strLocation">当前记录的行、列值</param>
		/// <param name="strNumber">编号值</param>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			//搜索页面中该编号在数据网格中出现的地方，将其他信息一并返回
			theDTable = (DataTable)ViewState["theDTable"];
			// Every row is tested, but a cell name matches at most one row and one column. Each
			// match stores the value and then validates it through DataGridPro_NumberToValue.
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1" ==strLocation)
				{
					theDTable.Rows[i]["物料编号"] = strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row10" ==strLocation)
				{
					theDTable.Rows[i]["原因码"] = strNumber;
				}
				if("Name"+i.ToString()+"Row3" ==strLocation)
				{
					// The batch marker returned by the chooser is stored as "" in the row.
					theDTable.Rows[i]["批号"] = strNumber=="**********"?"":strNumber;
					DataGridPro_NumberToValue(strLocation);
					
				}
				if("Name"+i.ToString()+"Row4" ==strLocation)
				{					
					theDTable.Rows[i]["借用厂址"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}			
				if("Name"+i.ToString()+"Row9" ==strLocation)
				{					
					// A date that does not parse is ignored, so the row keeps its previous date,
					// but validation still runs.
					try{theDTable.Rows[i]["预归还日"] = Convert.ToDateTime(strNumber);}
					catch{}
					DataGridPro_NumberToValue(strLocation);
				}			
			}
			// Re-renders the grid so the inserted value and any fields filled by validation
			// appear.
			DataGridPro_Text();
		}

		/// <summary>
		/// 根据编号从数据库中得到其他资料，只在插入编号和编号文本框发生改变时调用
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Each call builds its own DBZenberia instance. Its ExecuteSelectCommand return value
			// is used as a row count, and results are read from theDataSet.Tables under the name
			// passed in.
			DBZenberia		MyData = new DBZenberia();							
			string		strExec = "" ;
			
			theDTable = (DataTable)ViewState["theDTable"];
			//检索该行的物料编号，然后进入数据库检测该物料是否存在，不存在则将该行该清空，要注意结构改变后行情况发生改变			
			for(int i=0;i<theDTable.Rows.Count;i++)			
			{
				if("Name"+i.ToString()+"Row1" ==strLocation)
				{
					// Emptying the material code clears every column of the row. The sequence
					// number is restored the next time ShowDataGrid runs.
					if(theDTable.Rows[i]["物料编号"].ToString() =="")
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j] = System.DBNull.Value;			//为0时为清空
						}
						return ;
					}
					// A row duplicates another when both have the same non-empty batch and the
					// same material. The edited row loses its code, and checking stops.
					for(int j=0;j<theDTable.Rows.Count;j++) 
					{
						if(theDTable.Rows[i]["批号"].ToString() !="" && 
							theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString() && 
							theDTable.Rows[j]["物料编号"].ToString() != "" &&
							theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString() &&
							i != j)
						{
							theDTable.Rows[i]["物料编号"] = "";//当前批号相同时
							// The increments only turn 0-based indexes into 1-based row numbers
							// for the message: rows 0 and 2 report "第1行与第3行".
							j++;
							i++;
							JSUtil.Alert(this,"第" + i + "行与第" + j + "行资料重复，请重新输入！");//相同与下面相同
							return ;
						}
					}
					// A code whose control record has 使用状态 4 wipes the whole row.
					strExec = "SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"]) +"'";
					if(MyData.ExecuteSelectCommand(strExec," 物料档案_控制档案") > 0)
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j] = System.DBNull.Value;			//为0时为清空
						}
						return ;
					}
					
					// The code must exist as a stock item (库存='S'), or the row is wiped.
					strExec = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"]) +"'";
					if(MyData.ExecuteSelectCommand(strExec,"物料档案_基本档案_物料编号") < 1) 
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j] = System.DBNull.Value;			//为0时为清空
						}
						return ;
					}
					
					DataTable		dt  = MyData.theDataSet.Tables["物料档案_基本档案_物料编号"];					
					// Copies the material name and both units from the first matching row into the
					// grid row.
					theDTable.Rows[i]["物料名称"]= dt.Rows[0]["物料名称"];			//把数据库中该编号对应的内容放到theDTable这个数据网格源中
					theDTable.Rows[i]["库存单位"]= dt.Rows[0]["库存单位"];	
					theDTable.Rows[i]["辅助单位"]= dt.Rows[0]["辅助单位"];
					strExec = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"]) +"'";
					MyData.ExecuteSelectCommand(strExec,"物料档案_控制档案_批次管理_辅助量控制");
					dt  = MyData.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];					
					// With no control record, the batch and auxiliary fields are left as they
					// were.
					if(dt.Rows.Count >0)
					{
						// A true batch flag leaves the batch blank for the user to fill. Otherwise
						// the batch gets the marker, which DataGridPro_Text renders read-only and
						// IFDataFull accepts as filled.
						if(dt.Rows[0]["批次管理"].ToString().ToLower() == "true")
						{
							theDTable.Rows[i]["批号"]= "";
						}
						else
						{
							theDTable.Rows[i]["批号"]= "**********";
						}					
						// With auxiliary control, a null auxiliary quantity becomes 0, which makes
						// its cell editable. Without it, the quantity is nulled, its cell turns
						// read-only, and the auxiliary unit is blanked.
						if(dt.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
						{
							if(theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
							{
								theDTable.Rows[i]["辅助量"]= 0;
							}
						}
						else
						{
							theDTable.Rows[i]["辅助量"]= System.DBNull.Value;
							theDTable.Rows[i]["辅助单位"]="";
						}					
					}
				}
				//如果为批号变化时
				if("Name"+i.ToString()+"Row3" ==strLocation)
				{					
					// Only a real batch is checked, never a blank batch or the marker. The checks
					// are a duplicate test against the other rows and a look-up in the stock
					// table.
					if(theDTable.Rows[i]["批号"].ToString() !="" && theDTable.Rows[i]["批号"].ToString() != "**********")
					{
						for(int j=0;j<theDTable.Rows.Count;j++) 
						{
							if(theDTable.Rows[i]["批号"].ToString() !="" && 
								theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString() && 
								theDTable.Rows[j]["物料编号"].ToString() != "" &&
								theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString() &&
								i != j)
							{
								theDTable.Rows[i]["批号"] = "";//当前物料编号相同且批号相同时
								j++;
								i++;
								JSUtil.Alert(this,"第" + i + "行与第" + j + "行资料重复，请重新输入！");//相同与下面相同
								return ;
							}
						}
						//批号所存在的物料与该数量行的物料要一样，批次号管理要有效，仓库号要一样
						strExec = string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"]),SqlText(theDTable.Rows[i]["批号"]),SqlText(Request["HiddenDepot"]));
						// The batch must exist in 仓储库存_物料数量 for this material and the posted
						// warehouse (HiddenDepot), or the batch is blanked.
						MyData.ExecuteSelectCommand(strExec,"仓储库存_物料数量");
						if((int)MyData.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] <1)
						{
							theDTable.Rows[i]["批号"] = "";
							JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行物料仓库档无此批号！");
							return ;
						}
						else
						{
							// Emptied after a pass, because the quantity check below reuses the
							// same table name.
							MyData.theDataSet.Tables["仓储库存_物料数量"].Clear();
						}
					}					
				}

				//新加为厂址验证
				if("Name"+i.ToString()+"Row4" ==strLocation)
				{					
					if(theDTable.Rows[i]["借用厂址"].ToString() !="")
					{
						//如果是供应商
						if(Request["HiddenKind"] !="" && Request["HiddenKind"]=="V")
						{
							strExec = string.Format("select 地址编号 from 基础信息_供应商地址 where  地址编号='{0}' and 供应商编号='{1}' ",SqlText(theDTable.Rows[i]["借用厂址"]),SqlText(Request["HiddenKindArg"]));
							// The address must belong to the supplier in HiddenKindArg. The
							// customer branch below checks the customer address table in the same
							// way.
							if(MyData.ExecuteSelectCommand(strExec,"基础信息_供应商地址") < 1)
							{
								theDTable.Rows[i]["借用厂址"] = "";
								// Turns the index into the 1-based row number shown in the
								// message.
								i=i+1;
								JSUtil.Alert(this,"第 " + Convert.ToString(i) + " 行地址编号不存在！");						
								return ;	
							}
						}
						//如果是客户
						if(Request["HiddenKind"] =="" || Request["HiddenKind"]=="C")
						{
							strExec = string.Format("select 地址编号 from 基础信息_客户地址 where  地址编号='{0}' and 客户编号='{1}' ",SqlText(theDTable.Rows[i]["借用厂址"]),SqlText(Request["HiddenKindArg"]));
							if(MyData.ExecuteSelectCommand(strExec,"基础信息_客户地址") < 1)
							{
								theDTable.Rows[i]["借用厂址"] = "";
								i=i+1;
								JSUtil.Alert(this,"第 " + Convert.ToString(i) + " 行地址编号不存在！");						
								return ;	
							}
						}
					}
				}		
				
				//物料编号,批号,数量发生改变时，判断是否批次更新等等
				if("Name"+i.ToString()+"Row1" ==strLocation||
					"Name"+i.ToString()+"Row3" ==strLocation||
					"Name"+i.ToString()+"Row6" ==strLocation)
				{
					//数量不为空并且批号不为空时
					if(theDTable.Rows[i]["数量"].ToString() !="" && theDTable.Rows[i]["批号"].ToString() !="")
					{
						//判断是否批次更新
						strExec = "Select 现有量控制 From  系统数据_业务控制  where 业务编号='TFOA'";
						// The stock check runs only when both quantity and batch are filled. If
						// 现有量控制 for TFOA is "N", the method returns at once.
						MyData.ExecuteSelectCommand(strExec,"系统数据_业务控制");
						if(MyData.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString()=="N")
							return;

						strExec = string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"]),theDTable.Rows[i]["批号"].ToString()=="" ? "**********" : SqlText(theDTable.Rows[i]["批号"]),SqlText(Request["HiddenDepot"]));
						double		doubleExist = 0;
						MyData.ExecuteSelectCommand(strExec,"仓储库存_物料数量");
						// No stock row for the material, batch and warehouse counts as 0 on hand.
						if(MyData.theDataSet.Tables["仓储库存_物料数量"].Rows.Count >0)
						{
							doubleExist = (double)MyData.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						}
						// Example: 5 on hand and 8 requested leads to a message quoting 5. The
						// quantity is removed only when 批次更新 is "Y".
						if(doubleExist < (double)theDTable.Rows[i]["数量"])
						{
							JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的“" + theDTable.Rows[i]["物料编号"].ToString()  + "”物料库存量只有："+ doubleExist);
							//判断是否批次为更新                                            
							strExec = "Select 批次更新 From  系统数据_业务控制  where 业务编号='TFOA'";
							// Emptied before the second query reuses the same table name, so
							// Rows[0] is read after the new query.
							MyData.theDataSet.Tables["系统数据_业务控制"].Clear();
							MyData.ExecuteSelectCommand(strExec,"系统数据_业务控制");
							if(MyData.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								theDTable.Rows[i]["数量"] = DBNull.Value;
							}
						}
					}
				}

				//如果是原因码改变
				if ("Name"+i.ToString()+"Row10" ==strLocation)
				{	
					// A reason code not found in 基础信息_原因码表 is blanked, and a message is raised.
					if(theDTable.Rows[i]["原因码"].ToString() !="")
					{
						strExec = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[i]["原因码"]) + "'";
						if(MyData.ExecuteSelectCommand(strExec,"基础信息_原因码表") <1)
						{
							JSUtil.Alert(this,"第 "+  Convert.ToString(i+1) + " 行的原因码错误！");	
							theDTable.Rows[i]["原因码"] = "";    
						}
					}
				  
				} 
			}		
		}		
		
		//把页面表格中的文本到theDTable中
		private void DataGridPro_TOtable()
		{
			// Does nothing before a table exists in ViewState. One row is handled per rendered
			// grid item.
			if(ViewState["theDTable"] == null)
				return ;
			theDTable = (DataTable)ViewState["theDTable"];
			//先判断行数是否相同，然后进入处理程序
			for( int i=0;i< DataGridPro1.theDataGrid.Items.Count;i++)
			{				
				// The code is copied as posted. The batch then depends on what the row already
				// held: a null or marker batch takes the posted value as is, and otherwise a
				// posted marker becomes "".
				theDTable.Rows[i]["物料编号"] = Request.Form["Name"+i.ToString()+"Row1"];
				//注意批号为******时访问的问题
				if(theDTable.Rows[i]["批号"] == System.DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
					theDTable.Rows[i]["批号"] = Request.Form["Name"+i.ToString()+"Row3"];
				else
					theDTable.Rows[i]["批号"] = Request.Form["Name"+i.ToString()+"Row3"] == "**********" ? "" : Request.Form["Name"+i.ToString()+"Row3"];
				theDTable.Rows[i]["借用厂址"] = Request.Form["Name"+i.ToString()+"Row4"];
				// An empty quantity becomes null. A numeric entry is parsed, and a parsed 0 is
				// also stored as null, so IFDataFull reports it as missing.
				if(Request.Form["Name"+i.ToString()+"Row6"] !="" )
				{
					try
					{
						theDTable.Rows[i]["数量"] = System.Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row6"]);
						if(theDTable.Rows[i]["数量"].ToString()=="0")
						{
							theDTable.Rows[i]["数量"]=System.DBNull.Value;  
						}
					}
					catch
					{
						// A quantity that will not parse is reported, and the quantity is set to
						// null.
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行数量类型出错，请重新输入！");
						theDTable.Rows[i]["数量"]=System.DBNull.Value;
					}
				}
				else{theDTable.Rows[i]["数量"]=System.DBNull.Value;}
				//辅助单位不用输入                             
				//辅助量
				if( Request.Form["Name"+i.ToString()+"Row8"] != "")
				{
					// A non-empty auxiliary entry is parsed. A parse failure leaves the old value
					// in place.
					try
					{
						theDTable.Rows[i]["辅助量"]= System.Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row8"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+ Convert.ToString(i+1) + "行辅助量类型型出错，请重新输入！");
					}
				}
				else if(theDTable.Rows[i]["辅助量"] !=System.DBNull.Value)
				{
					// An empty entry on an auxiliary-controlled row becomes 0. That keeps the cell
					// editable, shows it blank, and makes IFDataFull ask for it.
					theDTable.Rows[i]["辅助量"] = 0;	
				}
				// Only a non-empty date is parsed, so an empty post leaves the stored date
				// unchanged.
				if(Request.Form["Name"+i.ToString()+"Row9"] !="")
				{
					try{ theDTable.Rows[i]["预归还日"] = Convert.ToDateTime(Request.Form["Name"+i.ToString()+"Row9"]);}
					catch
					{JSUtil.Alert(this,"第"+ Convert.ToString(i+1) + "行辅助量类型型出错，请重新输入！");}
				}
				theDTable.Rows[i]["原因码"] = Request.Form["Name"+i.ToString()+"Row10"];
				//如果发生焦点改变时
				if(Request["HiddenCommonLocation"] != null)
				{
					// Validation of the focused cell runs when the loop reaches its row. Rows
					// below it still hold the values from the previous request during the
					// duplicate checks.
					if(Request["HiddenCommonLocation"].ToString() ==  "Name"+i.ToString()+"Row1"
						|| Request["HiddenCommonLocation"].ToString() ==  "Name"+i.ToString()+"Row3"
						|| Request["HiddenCommonLocation"].ToString() ==  "Name"+i.ToString()+"Row4"
						|| Request["HiddenCommonLocation"].ToString() ==  "Name"+i.ToString()+"Row6"
						|| Request["HiddenCommonLocation"].ToString() ==  "Name"+i.ToString()+"Row10")
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());

				}
			}			
		}
	
		//显示theDTable中内容成文本到表格中，第二次加载以后每次都会使用
		private void DataGridPro_Text()
		{			
			// Binds first so that the grid items exist. Every cell is then written as HTML, and
			// each cell's data is taken from theDTable by the same row and column index.
			ShowDataGrid(theDTable);
			string		TName="";
			//轮训行
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//轮训列
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// Cell names combine the row index and column index, so "Name2Row6" is the
					// quantity box of the third row. These names link the form fields,
					// HiddenCommon and every location check in this class.
					TName = "Name"+i.ToString()+"Row"+j.ToString();
					if(j == 0) 
					{
						//增加js处理事件
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");	
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");	
						// The column-0 cell gets the id that row deletion later receives through
						// HiddenCommonLocation.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",TName);	
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}

					//序号,物料名称,库存单位              辅助单位不可用弃
                    switch (j)
					{
						case 0:
						case 2:
	   					case 5:
						case 7:
							// These are bound, display-only columns: sequence number, material
							// name, stock unit and auxiliary unit.
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor =Color.LightBlue;
							break;
						case 1:
							//物料编号
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"{0}\" "+
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
								"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
								"value=\"{1}\"  type=\"text\" title=\"双击选择\"  "+
								"onchange=\"return DataGridPro_onchange('{2}')\"   "+
								"OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   "+
								"OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
							// The value is HTML-encoded before it goes into the input's value
							// attribute.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
								TName,
								Server.HtmlEncode(theDTable.Rows[i][j].ToString()),
								TName,
								TName,
								TName);
							break;
						case 3:
							//批号				
							if( theDTable.Rows[i]["批号"] == System.DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********" )
							{														
								// A null or marker batch is shown read-only as the marker.
								// DataGridPro_TOtable turns that marker back into a value on the
								// next post.
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"{0}\"    "+
									"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
									"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  "+											
									"readonly value=\"{1}\"   type=\"text\">";
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
									string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
									TName,
									"**********");
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text =
									"<INPUT name=\"{0}\"    "+
									"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
									"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  "+											
									"value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\" >";										
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text  = 
									string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
									TName,
									Server.HtmlEncode(theDTable.Rows[i][j].ToString()),
									TName,
									TName,
									TName);
							}
							break;
						case 4:						
							// && binds tighter than ||. The address is blanked when either the
							// kind or the kind argument differs from the ones recorded at the last
							// render.
							if(ViewState["HiddenKind"] != null && (string)ViewState["HiddenKind"]!= Request["HiddenKind"] ||
								ViewState["HiddenKindArg"] != null && (string)ViewState["HiddenKindArg"]!= Request["HiddenKindArg"])
							{
								//清空
								theDTable.Rows[i][j] = "";
							}
							// Kind "D" shows an empty, read-only address box.
							if(Request["HiddenKind"] !="" && Request["HiddenKind"]=="D")
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text =
									"<INPUT name=\"{0}\"    "+
									"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
									"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  "+											
									"readonly value=\"\"  type=\"text\">";										
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text  = 
									string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,TName);
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
									"<INPUT name=\"{0}\" "+
									"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
									"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
									"value=\"{1}\"  type=\"text\" title=\"双击选择\"  "+
									"onchange=\"return DataGridPro_onchange('{2}')\"   "+
									"OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   "+
									"OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
									string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
									TName,
									Server.HtmlEncode(theDTable.Rows[i][j].ToString()),
									TName,
									TName,
									TName);
							} 
							break;
						case 6:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								"<INPUT name=\"{0}\" "+
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
								"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" "+	
								"value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  "+
								"OnFocus=\"return  DataGridPro_OnFocus('{3}')\">";
							// The quantity is written into the value attribute without HTML
							// encoding.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
								TName,
								theDTable.Rows[i][j].ToString(),
								TName,
								TName);
							break;
						case 8://辅助量				
							if(theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
							{
								// A null auxiliary quantity renders read-only, and any value, 0
								// included, renders editable.
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text= "<INPUT name=\"{0}\"    "+
									"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
									"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  "+	
									"readonly value=\"{1}\"  type=\"text\">";
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=
									string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,TName,
									theDTable.Rows[i][j].ToString());
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text  = "<INPUT name=\"{0}\"    "+
									"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
									"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  "+
									"value=\"{1}\"  type=\"text\">";
								// An auxiliary quantity of 0 is shown blank, so the user sees an
								// empty required field.
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
									string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,TName,
									theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString());
							}
							break;	
						case 9:	//预归还日
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"{0}\" "+
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
								"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
								"value=\"{1}\"  type=\"text\" title=\"双击选择\"  OnDblClick=\"return DataGridPro_OnDblClick('{2}')\" >"; 
							// A null date is shown as today's date. That text posts back and is
							// stored by DataGridPro_TOtable, so an untouched row saves today as
							// its return date.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =
								string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
								TName,
								(theDTable.Rows[i][j] == System.DBNull.Value) ? DateTime.Now.ToShortDateString() : Convert.ToDateTime(theDTable.Rows[i][j].ToString()).ToShortDateString(),							
								TName);						
							break;
						case 10:	//原因码
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "<INPUT name=\"{0}\" "+
								"style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "+	
								"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
								"value=\"{1}\"  type=\"text\"   "+
								"onchange=\"return DataGridPro_onchange('{2}')\"  "+
								"title=\"双击选择\" "+
								"OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  "+
								"OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text =
								string.Format(DataGridPro1.theDataGrid.Items[i].Cells[j].Text,
								TName,
								Server.HtmlEncode(theDTable.Rows[i][j].ToString()),
								TName,
								TName,
								TName);							
							break;
					}
				}
			}
			// Stores the kind and argument used for this render, for the change test on column 4
			// in the next request.
			ViewState["HiddenKind"] = Request["HiddenKind"];
			ViewState["HiddenKindArg"] = Request["HiddenKindArg"];
		}

		/// <summary>
		/// 初始化表格
		/// </summary>
		private void DataGridPro_Init()
		{	
			//用数据库中数据并放到表theDTable与theDTable(ViewState)中
			strShowFileds[0] = "仓储库存_业务子表.行号  as  序号";
			strShowFileds[1] = "仓储库存_业务子表.物料编号";
			strShowFileds[2] = "物料档案_基本档案.物料名称";
			strShowFileds[3] = "仓储库存_业务子表.批次编号 as  批号";
			strShowFileds[4] = "仓储库存_业务子表.地区编号  as  借用厂址";
			strShowFileds[5] = "仓储库存_业务子表.库存单位";
			strShowFileds[6] = "仓储库存_业务子表.采购数量 as  数量";
			strShowFileds[7] = "物料档案_数量档案.辅助单位";
			strShowFileds[8] = "仓储库存_业务子表.辅助量";
			strShowFileds[9] = "仓储库存_业务子表.回执日期 as   预归还日";
			strShowFileds[10] = "仓储库存_业务子表.原因码";

			// TOP 0 returns no rows, only the column schema with the aliases matching the grid
			// headers. The three tables in FROM are never joined into data.
			string strExec = "select top 0  " + strShowFileds[0];							//该步用来访问数据库的中文域名							
			// The loop runs from 1 to GetUpperBound(0) = 10, appending the 10 remaining
			// expressions after the first.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strExec = strExec + "," + strShowFileds[i];
			}
			strExec = strExec + "  from  仓储库存_业务子表 ,物料档案_数量档案,物料档案_基本档案 ";
			DBZenberia		myData = new DBZenberia();
			myData.ExecuteSelectCommand(strExec,"仓储库存_业务子表");
			theDTable = (DataTable)myData.theDataSet.Tables["仓储库存_业务子表"];
			// Starts the form with five blank rows, numbered 1 to 5 by ShowDataGrid.
			for(int i=0;i<5;i++)													//增加几条记录
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}		
			ShowDataGrid(theDTable);			
			// Stored as the single source of grid rows for all later requests.
			ViewState["theDTable"] = theDTable;										//把该表放到ViewState中
		}

		/// <summary>
		/// 显示应该显示的列，注意要按HeaderText来判断，因为Header永远是一定的，列可以不同不同Header就一样
		/// </summary>
		/// <param name="DT">数据表</param>
		private void ShowDataGrid(DataTable DT)
		{
			//按序号和DT相应排列
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// Writes 1..n into column 0 before every bind, so sequence numbers stay
				// consecutive after adds and deletes.
				DT.Rows[i-1][0] = i;
			}
			DataGridPro1.DataSource = DT;						
			DataGridPro1.DataBind();
		}
		
		private bool IFDataFull()								//判断是否数据足够
		{
			// True means the data is not ready to save. It starts true and turns false as soon as
			// any row has a material code.
			bool		bResult = true;
			for( int i=0;i<theDTable.Rows.Count;i++)
			{				
				if(theDTable.Rows[i]["物料编号"].ToString() != "")
				{
					bResult = false;
					if(theDTable.Rows[i]["批号"].ToString() != "**********" && theDTable.Rows[i]["批号"].ToString() =="")
					{
						// The increment only produces the 1-based row number for the message. The
						// method returns right after.
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["数量"].ToString() == "" )
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的数量不能为空，请输入！");
						return true;
					}
					// An auxiliary quantity that is present but equal to 0 counts as missing. A
					// null value means the material is not auxiliary-controlled.
					if(theDTable.Rows[i]["辅助量"] !=System.DBNull.Value )
					{
						if(theDTable.Rows[i]["辅助量"].ToString() == "0")
						{
							i++;
							JSUtil.Alert(this,"第" + i.ToString() + "行的辅助量不能为空，请输入！");
							return true;
						}
					}
				}
			}
			// When no row had a code, the alert reports that the detail list is empty.
			if(bResult == true)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return bResult ;
		}
	
		/// <summary>
		/// 保存数据库成功返回0，不成功返回-1
		/// </summary>
		/// <returns></returns>
		private int AddSave()//保存数据，成功返回0，不成功返回-1，加控制项
		{	
			//判断数据的完整性并检查数据是否重复	
			if(IFDataFull())
			{
				// Validation failed and IFDataFull has already shown its message, so nothing is
				// opened or written.
				return -1;
			}
			// Stays empty and is written as 是否检验 on every detail row.
			string				strOptionValue = "";												//比较数量单位物料编号，以冒号分隔
			SqlCommand			afmCommand = new SqlCommand();
			afmCommand.Connection = sqlConnection1;
			SqlDataReader		MyReader ;
			// Session["strMatter"] must hold at least 8 strings. Index 0 is the number prefix, 1
			// the document number, 2 the date, 3 and 4 header fields, 5 and 6 the two warehouses
			// and 7 the buyer field.
			string[]			strMatter = (string[])Session["strMatter"];	
			sqlConnection1.Open();												//打开数据据连接
			// Every command below, reads included, runs on this one connection and transaction.
			SqlTransaction		trans = sqlConnection1.BeginTransaction();
			afmCommand.Transaction = trans;
			
			//此时该系统只用到了前缀，在设计阶段应该用前缀作为主编号（编码）
			if(strMatter[0] != "")
			{
				// The number counter is bumped before any document rows are written. A later
				// failure rolls this back together with the rest of the transaction.
				afmCommand.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='TFOA' and  级数='2' and 前缀='{0}'",SqlText(strMatter[0]));
				try
				{
					afmCommand.ExecuteNonQuery();
				}
				catch(System.Exception e)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + e.Message.ToString());
					trans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}

			//插入仓储库存_业务主表，业务编号TFO与TFI，单据编号strMatter[1]
			afmCommand.CommandText = 
				string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,调入仓库,调出仓库,反冲类型) values ('TFO','{0}','{1}','{2}','OP','{3}','{4}','{5}','{6}','{7}','{8}','{9}','A')",
				SqlText(strMatter[1]),SqlText(strMatter[2]),SqlText(strMatter[4]),SqlText(strMatter[3]),System.DateTime.Now.ToString(),SqlText(Session["uid"]),System.DateTime.Now.ToString(),SqlText(Session["uid"]),SqlText(strMatter[5]),SqlText(strMatter[6])) ;
			
			// The TFI header mirrors TFO: strMatter[6] and strMatter[5] trade places between 调入仓库
			// and 调出仓库.
			afmCommand.CommandText = afmCommand.CommandText + string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,调入仓库,调出仓库,反冲类型) values ('TFI','{0}','{1}','{2}','OP','{3}','{4}','{5}','{6}','{7}','{8}','{9}','A')",
				SqlText(strMatter[1]),SqlText(strMatter[2]),SqlText(strMatter[4]),SqlText(strMatter[3]),System.DateTime.Now.ToString(),SqlText(Session["uid"]),System.DateTime.Now.ToString(),SqlText(Session["uid"]),SqlText(strMatter[6]),SqlText(strMatter[5])) ;
						
			try
			{
				// Both header inserts run as one batch, so a failure in either rolls back the
				// whole transaction.
				afmCommand.ExecuteNonQuery();
			}
			catch(System.Exception e)
			{
				trans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + e.Message.ToString());
				return -1;
			}

			//定义批次更新判断
			bool bIfReplace = false;
			afmCommand.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='TFOA'";
			// Reads the posting flag inside the transaction.
			MyReader = afmCommand.ExecuteReader();
			if(MyReader.Read())
			{
				if(MyReader[0].ToString().ToUpper() =="Y")
				{
					bIfReplace = true;
				}
			}
			// The reader is closed before the next command, because SqlClient allows only one open
			// reader per connection unless MARS is enabled.
			MyReader.Close();

			//插入数据仓储库存_业务子表
			int		intBack = 1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString() != "")
				{		
					// Quantity and auxiliary quantity go in unquoted as numbers, and a blank
					// auxiliary quantity becomes SQL null. IFDataFull has already rejected coded
					// rows with an empty quantity.
					afmCommand.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调出仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调入仓库,地区编号 ,采购员,回执日期)"+
						"values ('TFO','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}')" 
						,SqlText(strMatter[1]),intBack.ToString(),"",
						"null",SqlText(theDTable.Rows[i]["物料编号"]),
						SqlText(theDTable.Rows[i]["库存单位"]),	
						SqlText(strMatter[6]),theDTable.Rows[i]["数量"].ToString(),
						theDTable.Rows[i]["数量"].ToString(),	"","1",strOptionValue,						
						SqlText(theDTable.Rows[i]["原因码"]),
						SqlText(theDTable.Rows[i]["批号"]),
						theDTable.Rows[i]["辅助量"].ToString() =="" ? "null" : theDTable.Rows[i]["辅助量"].ToString(),
						SqlText(strMatter[5]),SqlText(theDTable.Rows[i]["借用厂址"]),SqlText(strMatter[7]),SqlText(theDTable.Rows[i]["预归还日"]) );				
					
					// The TFI line is a copy of the TFO line with the warehouses swapped. Both are
					// sent in one command, so the pair is saved or rolled back together.
					afmCommand.CommandText = afmCommand.CommandText + 
						string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调出仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验 ,原因码, 批次编号,辅助量,调入仓库,地区编号 ,采购员,回执日期)"+
						"values ('TFI','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}')" 
						,SqlText(strMatter[1]),intBack.ToString(),"",
						"null",SqlText(theDTable.Rows[i]["物料编号"]),
						SqlText(theDTable.Rows[i]["库存单位"]),	
						SqlText(strMatter[5]),theDTable.Rows[i]["数量"].ToString(),
						theDTable.Rows[i]["数量"].ToString(),	"","1",strOptionValue,						
						SqlText(theDTable.Rows[i]["原因码"]),
						SqlText(theDTable.Rows[i]["批号"]),
						theDTable.Rows[i]["辅助量"].ToString() =="" ? "null" : theDTable.Rows[i]["辅助量"].ToString(),
						SqlText(strMatter[6]),SqlText(theDTable.Rows[i]["借用厂址"]),SqlText(strMatter[7]),SqlText(theDTable.Rows[i]["预归还日"]) );	

					try
					{
						afmCommand.ExecuteNonQuery();
					}
					catch(System.Exception e)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + e.Message.ToString());
						trans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					intBack = intBack + 1 ;										//按照数据循环计算行号
				}
			}
			// When 批次更新 is "Y", the loan is posted straight after saving, as 借出确认 would: both
			// headers (TFO and TFI) are closed.
			if(bIfReplace == true)
			{
				afmCommand.CommandText = "exec pr_invAffirmSaved 'TFO', @docNo";
				afmCommand.Parameters.Clear();
				// The document number is sent as a SQL parameter instead of being spliced into the
				// text.
				afmCommand.Parameters.AddWithValue("@docNo",strMatter[1]);
				try
				{
					afmCommand.ExecuteNonQuery();
				}
				catch(System.Exception e)
				{
					trans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" + e.Message.ToString());
					return -1;
				}
			}
			// Commits only after the headers, every detail pair and the optional posting have all
			// succeeded.
			trans.Commit();
			sqlConnection1.Close();										//关闭数据库连接
			return 0;
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches the Init handler before base.OnInit raises Init. The
			// column setup and strShowFileds therefore exist before Page_Load runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createborrow_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.createborrow_main_downAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Each page instance gets its own connection from the BrametraSqlConnectionString app
		/// setting. AddSave opens it and closes it on every path that returns.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		private void createborrow_main_downAdd_Init(object sender, System.EventArgs e)
		{
			//基本属性不能在设计器模式中进行设定			
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			DataGridPro1.szColumnsWidth="32,100,68,60,70,60,70,60";

			//定义要显示的列

			strShowFileds = new string[11]; 
			strShowFileds[0] = "序号";
			strShowFileds[1] = "物料编号";
			strShowFileds[2] = "物料名称";
			strShowFileds[3] = "批号";
			strShowFileds[4] = "借用厂址";
			strShowFileds[5] = "库存单位";
			strShowFileds[6] = "数量";
			strShowFileds[7] = "辅助单位";
			strShowFileds[8] = "辅助量";
			strShowFileds[9] = "预归还日";							
			strShowFileds[10] = "原因码";

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn		bColumn = new BoundColumn();
				bColumn.HeaderText = strShowFileds[i];
				// Only columns 0, 2, 5 and 7 are bound to data. The other columns get their
				// content written as HTML by DataGridPro_Text.
				switch(i)
				{					
					case 0:
					case 2:
					case 5:
					case 7:
						bColumn.DataField = strShowFileds[i];
						break;
				}
				if(i==0 || i==1 ||i==6)
				{
					// The sequence number, material code and quantity headers get the
					// required-field style.
					bColumn.HeaderStyle.CssClass = "MustFillItem";//必填列的样式
				}	
				if(i == 9)
				{
					bColumn.DataFormatString = "{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(bColumn);
				
			}
		}

		private void createborrow_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// Registers each hidden field with the value that was just posted, so the depot, kind
			// and kind argument carry over between requests.
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			this.RegisterHiddenField("HiddenDepot",Request["HiddenDepot"]);//仓库编号
			this.RegisterHiddenField("HiddenKind",Request["HiddenKind"]);//V为供应商,C为客户
			this.RegisterHiddenField("HiddenKindArg",Request["HiddenKindArg"]);//供应商与客户的相应编号
		}
      
	}
}
