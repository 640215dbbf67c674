/*
 * Runs the detail grid for a new '8102' return document. The rows live in a DataTable kept in
 * ViewState and are drawn as raw HTML inputs named "Name{row}Row{column}". Each postback copies
 * the posted inputs back into that table. A cell name posted in HiddenCommon opens a lookup dialog
 * and is remembered in ViewState["KindCommon"]; a later postback writes the picked
 * Session["thingNumber"] into that cell and checks it against the database. Session["Event"], set
 * from other frames, adds or deletes a row or saves the header and filled rows in one transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.inventory.Production
{
	/// <summary>
	/// The page keeps no state in its fields between requests. The grid rows go back and forth
	/// through ViewState["theDTable"], and selection and command state goes through Session and the
	/// hidden form fields.
	/// </summary>
	public class untreadnothing_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// This grid gets its 11 columns in the Init handler. Only columns 0, 4 and 8 are
		/// data-bound; the other cells are replaced with HTML inputs by DataGridPro_Text.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// This is the working copy of the grid rows. Most methods reload it from
		/// ViewState["theDTable"] before use, so changes only persist because the DataTable object
		/// stored in ViewState is the one being edited.
		/// </summary>
		protected System.Data.DataTable theDTable;
		/// <summary>
		/// The Init handler fills this array with column header captions. DataGridPro_Init later
		/// overwrites the same array with SQL select expressions, so the two uses depend on Init
		/// having created it first.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// This connection is built per request from the BrametraSqlConnectionString app setting.
		/// Only AddSave opens it, and AddSave closes it on every exit path it handles.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
  

		/// <summary>
		/// Order matters here. Posted inputs are first pulled into the table, then a pending dialog
		/// result is applied or a new dialog is opened, then a frame command is run. The hidden
		/// fields are cleared last.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{			
			// Without a logged-in user id the request is sent to the login page. The uid is later
			// used both as the creator on save and to check warehouse access.
			if (Session["uid"] ==null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx"); 
				Response.End();  
				return;
			}

			// On the first load five empty rows are built and rendered, and any leftover dialog
			// result from an earlier visit is dropped.
			if(!Page.IsPostBack)
			{     
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else 
			{
				// On a plain postback, with no dialog result waiting, the posted cell values are
				// copied into the table and the grid is drawn again. Otherwise the table already
				// holds the cell that is about to be filled.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
				
			}
			// A dialog result is applied only when the page both remembers which cell opened the
			// dialog and Session holds the picked value. Both are then cleared so the value is
			// written once.
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters of the cell name pick the column. For example
				// "Name2Row10" gives "ow10" and "Name2Row1" gives "Row1", so two-digit and
				// one-digit column numbers never collide here.
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case  "Row1":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "ow10":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case  "Row5":
						// For the warehouse column the dialog result is a string array, and only
						// its first element is used as the code.
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case  "Row6":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}

			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4 ) 
			{
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case  "Row1":
						// This filter limits the item dialog to items whose 库存 is 'S' and whose
						// 使用状态 is not 4, the same status that DataGridPro_NumberToValue rejects.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx", 580, 500,"untreadnothing_main_downAdd");
						// The clicked cell name is kept in ViewState so that the next postback,
						// which carries the dialog result, knows which row and column to fill.
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;				
					case  "ow10":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240, 500,"untreadnothing_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case  "Row5":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380, 500,"untreadnothing_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case  "Row6":
						// The batch dialog is filtered by the clicked row's item and warehouse.
						// The row is found by rebuilding each row's cell name and comparing it
						// with HiddenCommon.
						theDTable=(DataTable)this.ViewState["theDTable"];
						for(int i=0;i<theDTable.Rows.Count;i++)
						{  
							if(("Name"+i.ToString()+"Row6")==Request["HiddenCommon"])
							{
								// Single quotes in the values are doubled by SqlEncode before they
								// are placed into this filter string that goes to the dialog
								// through Session.
								Session["strWhere"]="( 物料编号='"+SqlEncode(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlEncode(theDTable.Rows[i]["仓库编号"].ToString())+"')";
							}						
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380, 500,"untreadnothing_main_downAdd");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					
				}
			}
			// Session["Event"] is set outside this page, and each case resets it so the command
			// runs only once.
			if(Session["Event"]!=null)
			{ 
				switch(Session["Event"].ToString())
				{
					case "DelRow":  
						// HiddenCommonLocation holds the name of the row's column-0 cell, which
						// DataGridPro_DelRow matches against "Name{i}Row0".
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;

					case "AddRow":
						// A blank row is appended, and ShowDataGrid renumbers column 0 so the new
						// row gets the next sequence number.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;

					case "AddSave":
						Session["Event"]=null;
						// AddSave returns -1 both when a required field is missing and when a
						// database step fails. In either case the top frame's form is submitted
						// with the "AddSaveMiss" event.
						if(AddSave()==-1)//检查有那些信息输入不完整
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadnothing_top");
						}
						else
						{
							// After a successful save the left frame is refreshed, and both main
							// frames switch to the show pages for the document number held in
							// Session["strMatter"][1].
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";   
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].untreadnothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}
			
			// The client-side hidden fields are emptied so that a refresh or the next postback
			// does not replay the same cell command.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		///<summary>转义SQL字符串中的单引号</summary>
		private static string SqlEncode(string value)
		{
			// Single quotes are doubled so a value can sit inside a quoted SQL literal. For
			// example O'Neil becomes O''Neil. A null input is returned as null.
			return value==null?null:value.Replace("'","''");
		}

		/// <summary>
		/// The last remaining row is never removed, so the grid always keeps at least one row. A
		/// location that matches no row leaves the table unchanged.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)//删除选定行
		{
			theDTable=(DataTable)this.ViewState["theDTable"];
			if(theDTable.Rows.Count<2)
			{
				return;
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(("Name"+i.ToString()+"Row0")==strLocation)
				{    
					theDTable.Rows.RemoveAt(i);													
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		/// <summary>
		/// Every row's cell names are compared with the location, so only the one matching row and
		/// column is written. Item and warehouse values are then validated through
		/// DataGridPro_NumberToValue before the grid is drawn again.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)//填充选定行
		{  
			theDTable=(DataTable)this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				//料品编号
				if(("Name"+i.ToString()+"Row1")==strLocation)
				{
					theDTable.Rows[i]["物料编号"]= strNumber;
					DataGridPro_NumberToValue(strLocation);
				}

				//仓库编号
				if(("Name"+i.ToString()+"Row5")==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]= strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
			
				//原因码
				if(("Name"+i.ToString()+"Row10")==strLocation)
				{
					theDTable.Rows[i]["原因码"]= strNumber;
				}
				//批次
				if(("Name"+i.ToString()+"Row6")==strLocation)
				{
					// A batch pick equal to the marker string is stored as empty instead.
					theDTable.Rows[i]["批号"]= strNumber=="**********"?"":strNumber;
				}
			}
			DataGridPro_Text();
		}

		/// <summary>
		/// Validates the cell named by strLocation and fills dependent columns. Every failure shows
		/// an alert and clears the offending value; a bad item code clears its whole row. Returning
		/// early stops any further checks for that call.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)//数据分析
		{  
			DBZenberia brametra=new DBZenberia();			
			string sqlString;
			theDTable =(DataTable)this.ViewState["theDTable"];
            for(int i=0;i<theDTable.Rows.Count;i++)
            {

				// A change to the item column (Row1) or the Row2 column runs the item checks and
				// lookups below.
				if( ("Name"+i.ToString()+"Row1")==strLocation ||("Name"+i.ToString()+"Row2")==strLocation )
				{
					//料品编号为空
					if(theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					} 
					//同行的物料编号、仓库编号、批号不允许重复
					for(int r=0;r<theDTable.Rows.Count;r++)
					{
						// Two rows count as duplicates only when item, warehouse and batch are all
						// non-empty and all equal. The indexes are raised by one just before the
						// alert so the message shows row numbers counted from 1.
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[r]["批号"].ToString() && theDTable.Rows[i]["仓库编号"].ToString()!="" && theDTable.Rows[r]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() && theDTable.Rows[r]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[r]["物料编号"].ToString() && i!=r)
						{
							theDTable.Rows[i]["物料编号"]="";
							r++;
							i++;
							JSUtil.Alert(this, "第" +i.ToString()+"行与第"+r.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}

					// An item whose control record has 使用状态 = 4 is rejected, and every column of
					// its row is reset to DBNull.
					sqlString="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlEncode(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if(brametra.ExecuteSelectCommand(sqlString," 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this, "第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}


					// The item must exist with 库存 = 'S'. Its stock unit, default warehouse and
					// auxiliary unit then fill the row, replacing any warehouse already entered.
					sqlString="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlEncode(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if(brametra.ExecuteSelectCommand(sqlString,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this, "第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}		
					DataTable dt= (DataTable) (brametra.theDataSet.Tables["物料档案_基本档案_物料编号"]);
					theDTable.Rows[i]["单位"]=dt.Rows[0]["库存单位"];
					theDTable.Rows[i]["仓库编号"]=dt.Rows[0]["缺省仓库"];
					theDTable.Rows[i]["辅助单位"]=dt.Rows[0]["辅助单位"];

					sqlString="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlEncode(theDTable.Rows[i]["物料编号"].ToString())+"'";
					brametra.ExecuteSelectCommand(sqlString,"物料档案_控制档案_批次管理_辅助量控制");
					dt=(DataTable)(brametra.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"]);
					if(dt.Rows.Count>0)
					{
						// For batch-controlled items, the marker or a null batch becomes an empty
						// string so the batch must be entered. Items without batch control get the
						// marker string, which DataGridPro_Text shows as read-only.
						if(dt.Rows[0]["批次管理"].ToString().ToLower()=="true")//物料需要进行批次管理
						{									
							if(theDTable.Rows[i]["批号"].ToString()=="**********"  || theDTable.Rows[i]["批号"]==System.DBNull.Value)//不是非批次控制物料
							{
								theDTable.Rows[i]["批号"]="";
							}
						}
						else   //非批次控制
						{
							theDTable.Rows[i]["批号"]="**********";
						}
						
						// With auxiliary-quantity control a null quantity starts at 0. IFDataFull
						// treats that 0 as missing, so the user has to enter a real value. Without
						// the control the quantity is nulled and the auxiliary unit is blanked.
						if(dt.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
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

			

				if( ("Name"+i.ToString()+"Row5")==strLocation && theDTable.Rows[i]["仓库编号"].ToString()!="")
				{
					//同行的物料编号、仓库编号、批号不允许重复
					for(int r=0;r<theDTable.Rows.Count;r++)
					{
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[r]["批号"].ToString() && theDTable.Rows[i]["仓库编号"].ToString()!="" && theDTable.Rows[r]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() && theDTable.Rows[r]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[r]["物料编号"].ToString() && i!=r)
						{
							theDTable.Rows[i]["仓库编号"]="";
							r++;
							i++;
							JSUtil.Alert(this, "第" +i.ToString()+"行与第"+r.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}

					// The warehouse passes only if the user's employee number is one entry of the
					// comma list in 负责人. Wrapping both sides in commas makes ",A1,B2," match
					// "%,B2,%" but not a partial code.
					sqlString="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlEncode(theDTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlEncode(Session["uid"].ToString())+"')+',%')";
					if(brametra.ExecuteSelectCommand(sqlString,"仓储库存_仓库编号")<1)//仓库不存在或无权使用
					{
						JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				//批号
				if( ("Name"+i.ToString()+"Row6")==strLocation || ("Name"+i.ToString()+"Row5")==strLocation)
				{
					//批号字段不为空并且不是非批次物料
					if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()!="**********")
					{
						//同行的物料编号、仓库编号、批号不允许重复
						for(int r=0;r<theDTable.Rows.Count;r++)
						{
							if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[r]["批号"].ToString() && theDTable.Rows[i]["仓库编号"].ToString()!="" && theDTable.Rows[r]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() && theDTable.Rows[r]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[r]["物料编号"].ToString() && i!=r)
							{
								theDTable.Rows[i]["批号"]="";
								r++;
								i++;
								JSUtil.Alert(this, "第" +i.ToString()+"行与第"+r.ToString()+"行资料重复，请重新输入！");
								return;
							}
						}

						// The batch must already exist in 仓储库存_物料数量 for this item and warehouse.
						// On failure the batch value is kept and only the alert is shown.
						sqlString=String.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlEncode(theDTable.Rows[i]["物料编号"].ToString()),SqlEncode(theDTable.Rows[i]["批号"].ToString()),SqlEncode(theDTable.Rows[i]["仓库编号"].ToString()));
						brametra.ExecuteSelectCommand(sqlString,"仓储库存_物料数量");
						if((int)brametra.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)//仓库不存在此物料
						{
							JSUtil.Alert(this, "第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
							return;
						}
						// The result table is cleared after a successful check.
						brametra.theDataSet.Tables["仓储库存_物料数量"].Clear();
					}
				}
			
				//原因码
				if( ("Name"+i.ToString()+"Row10")==strLocation && theDTable.Rows[i]["原因码"].ToString()!="")
				{
					// An unknown reason code is blanked after the alert, and validation of the
					// other cells still goes on.
					sqlString="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlEncode(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(brametra.ExecuteSelectCommand(sqlString,"基础信息_原因码表")<1)//原因码不存在
					{
						JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}

		/// <summary>
		/// Copies every posted "Name{i}Row{j}" input back into row i. Row i of the table lines up
		/// with grid item i because both come from the same table. When the posted
		/// HiddenCommonLocation names a lookup column of that row, the row is validated.
		/// </summary>
		private void DataGridPro_TOtable()//将tdatagrid行的数据传给datatable
		{
			if(this.ViewState["theDTable"]==null)
				return;
			theDTable =(DataTable)this.ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row2"];
				if(Request.Form["Name"+i.ToString()+"Row3"]!="")
				{
					try
					{						
						// The line number must fit Convert.ToInt16. If it does not, an alert is
						// shown and the earlier value stays in the row.
						theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row3"]);
					}
					catch
					{
						JSUtil.Alert(this, "第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}
				}
				else
				{
					theDTable.Rows[i]["行号"]=System.DBNull.Value;
				}
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];
				// When the row had no batch or had the marker, the posted text is taken as it is.
				// Otherwise a posted marker is turned into an empty batch.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row6"];
				}
				else
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row6"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row6"];
				}
				
				if(Request.Form["Name"+i.ToString()+"Row7"]!="")
				{
					try
					{						
						// A quantity that parses to 0 is stored as DBNull, so IFDataFull reports
						// it as missing instead of saving zero.
						theDTable.Rows[i]["退料数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row7"]);
						if(theDTable.Rows[i]["退料数量"].ToString()=="0")
						{
							theDTable.Rows[i]["退料数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this, "第"+Convert.ToString(i+1)+"行退料数量类型出错，请重新输入！");
						theDTable.Rows[i]["退料数量"]=System.DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["退料数量"]=System.DBNull.Value;
				}

				if(Request.Form["Name"+i.ToString()+"Row9"]!="")
				{
					try
					{						
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
					}
					catch
					{
						JSUtil.Alert(this, "第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
				{
					// An empty posted auxiliary quantity becomes 0 only for rows where the column
					// is already non-null, meaning auxiliary control is on. Rows with the control
					// off stay DBNull.
					theDTable.Rows[i]["辅助量"]=0;
				}

				theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row10"];
				if(Request["HiddenCommonLocation"]!=null)
				{				
					if(Request["HiddenCommonLocation"].ToString()==("Name"+i.ToString()+"Row1") || Request["HiddenCommonLocation"].ToString()==("Name"+i.ToString()+"Row5") ||  Request["HiddenCommonLocation"].ToString()==("Name"+i.ToString()+"Row6") || Request["HiddenCommonLocation"].ToString()==("Name"+i.ToString()+"Row10") )
					{				
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString()  );//数据验证
					}
				}
			}
		}

		/// <summary>
		/// Builds an empty typed table by selecting "top 0" with these aliased columns, so the
		/// DataTable gets the column names and types with no data. Five blank rows are then added,
		/// and the table is stored in ViewState for later postbacks.
		/// </summary>
		private void DataGridPro_Init()//绑定datagrid
		{

			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号" ;
			strShowFileds[2]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[3]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7]="仓储库存_业务子表.采购数量  as  退料数量";
			strShowFileds[8]="物料档案_数量档案.辅助单位";
			strShowFileds[9]="仓储库存_业务子表.辅助量 as  辅助量";
			  
			strShowFileds[10]="仓储库存_业务子表.原因码" ;
			string sqlString="select top 0  "+strShowFileds[0];      
			// The loop runs from 1 to 10, appending expressions 1 through 10 after expression 0.
			for(int i=1;i<=11-1;i++)
			{
				sqlString=sqlString+","+strShowFileds[i];
			}
			sqlString=sqlString+"  from  仓储库存_业务子表,物料档案_数量档案";
			DBZenberia brametra=new DBZenberia();			
			brametra.ExecuteSelectCommand(sqlString,"仓储库存_业务子表");

			theDTable=(DataTable)(brametra.theDataSet.Tables["仓储库存_业务子表"]);

			for(int i=0;i<5;i++)
			{
				theDTable.Rows.Add(theDTable.NewRow());
			}

			ShowDataGrid(theDTable);
			this.ViewState["theDTable"] =(System.Data.DataTable)theDTable;
		}
		///<summary>绑定DataGridPro1值</summary>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// Column 0 is rewritten with 1-based sequence numbers every time the grid is bound, so
			// numbering stays continuous after rows are added or removed.
			for(int i=1;i<=DT.Rows.Count ;i++)
			{
				DT.Rows[i-1][0]= i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		///	<summary>DataGridPro字符化</summary>	
		private void DataGridPro_Text()
		{	
			// The grid is bound first so its items exist, then each cell is replaced with an input
			// named "Name{i}Row{j}". Those names are what DataGridPro_TOtable reads back and what
			// the client handlers send in HiddenCommon.
			string strLocation;
			ShowDataGrid(theDTable);

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)//行数
			{ 
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)//列数
				{
					strLocation="Name"+i.ToString()+"Row"+j.ToString(); 
					// The column-0 cell carries its own "Name{i}Row0" id, which is the value the
					// delete command matches.
					if(j==0)
					{
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");		
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id",strLocation); 
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center"); 
					}

					// Columns 0, 4 and 8 get no input; they show the bound value and are shaded as
					// read-only.
					if(j==0||j==8||j==4)//只读列
					{
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].BackColor=Color.LightBlue;						
					}

					//料品编号
					if(j==1)
					{	
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strLocation+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					}
					
					//生产订单号
					if(j==2)
					{	
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\" type=\"text\">";		
					}

					//行号
					if(j==3)
					{			
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\"  >";
					}
					
					//仓库编号
					if(j==5)
					{	
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strLocation+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					} 

					//批次
					if(j==6)
					{	
						// A null or marker batch is drawn as a read-only input holding the marker,
						// so no batch can be typed for items without batch control.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+"**********"+"\"   type=\"text\">";
						}
						else
						{
							((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+strLocation+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
						}					
					} 
					
					//退料数量
					if(j==7)
					{		
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\" onchange=\"return DataGridPro_onchange('"+strLocation+"')\">";
					}					
					
					//辅助量
					if(j==9)
					{	
						// A null auxiliary quantity means the control is off, so the input is
						// read-only. Otherwise a stored 0 is shown as empty so the user sees it as
						// not yet entered.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\">";
						}
						else
						{
							((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString())+"\"  type=\"text\">";
						}
					}
				
					//原因码
					if(j==10)
					{					
						((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+Server.HtmlEncode(theDTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+strLocation+"')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					} 
				}
			}	
		}
		/// <summary>
		/// Returns true when the detail must not be saved: either a row with an item lacks a
		/// warehouse, batch, quantity or auxiliary quantity, or no row has an item. Only the first
		/// problem found is reported.
		/// </summary>
		private bool IFDataFull()//检查datatable是否为空
		{
			bool isNull=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")//料品编号
				{
					isNull=false;
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")//仓库为空
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}										
					if(theDTable.Rows[i]["批号"].ToString()!="**********" && theDTable.Rows[i]["批号"].ToString()=="")//批次为空
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["退料数量"].ToString()=="")//退料数量为空
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的退料数量不能为空，请输入！");
						return true;
					}
					// An auxiliary quantity of 0 on a row with auxiliary control counts as not
					// entered.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString()=="0")//辅助量为空
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}			
				}
			}
			if(isNull)
			{
				JSUtil.Alert(this, "明细列表不能为空，请输入！");
			}			
			return isNull;
		}
		/// <summary>
		/// Returns -1 when validation fails or any statement throws, rolling back what this
		/// transaction did. Returns 0 after commit. Session["strMatter"] is expected to hold the
		/// number prefix, document number, document date and 业务单位 at indexes 0 to 3.
		/// </summary>
		private int AddSave()//新建的保存操作
		{
            if (IFDataFull())
            {
                return -1;
            }
            string strCheck = "";
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = this.sqlConnection1;
            SqlDataReader reader;
            string[] strhiden;
            strhiden = (string[])Session["strMatter"];
            sqlConnection1.Open();
            SqlTransaction transaction = sqlConnection1.BeginTransaction();
            sqlCommand.Transaction = transaction;
            bool batchUpdate;//批次细化操作 
            int i, lineNumber;
            // The document-number counter for this prefix is raised only when a prefix was given.
            if (strhiden[0] != "")
            {
                sqlCommand.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8102' and  级数='2' and 前缀='{0}'", SqlEncode(strhiden[0]));
                try
                {
                    sqlCommand.ExecuteNonQuery();

                }
                catch (Exception r)
                {
                    JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + r .Message.ToString());
                    transaction.Rollback();
                    sqlConnection1.Close();
                    return -1;
                }
            }
            // The header row is written with status 'OP' and 有无订单 'S', and with the current user
            // and time as both creator and modifier.
            sqlCommand.CommandText = string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('8102','{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}')", SqlEncode(strhiden[1]), SqlEncode(strhiden[2]), SqlEncode(strhiden[3]), "OP", "S", System.DateTime.Now.ToString(), SqlEncode(Session["uid"].ToString()), System.DateTime.Now.ToString(), SqlEncode(Session["uid"].ToString()));
            try
            {
                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception c)
            {
                transaction.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + c.Message.ToString());
                return -1;
            }
            batchUpdate = false;
            // The 批次更新 flag for business '8102' is read inside the same transaction. A value of
            // "Y", in any case, triggers the stored procedure after the detail rows are written.
            sqlCommand.CommandText= "Select 批次更新 From  系统数据_业务控制  where 业务编号='8102'";
            reader= sqlCommand.ExecuteReader();
            if(reader.Read() && reader[0].ToString().ToUpper()=="Y")
            {
                batchUpdate = true;
            }
            reader.Close();
			
            lineNumber = 1; 
            for (i = 0; i < theDTable.Rows.Count; i++)
            {
                if (theDTable.Rows[i]["物料编号"].ToString() != "")//料品编号
                {
                    // The return quantity goes into both 数量 and 采购数量. An empty line number or
                    // auxiliary quantity becomes SQL null, and strCheck is always the empty string
                    // here.
                    sqlCommand.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('8102','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})", SqlEncode(strhiden[1]), lineNumber.ToString(), SqlEncode(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString(), SqlEncode(theDTable.Rows[i]["物料编号"].ToString()), SqlEncode(theDTable.Rows[i]["单位"].ToString()), SqlEncode(theDTable.Rows[i]["仓库编号"].ToString()), theDTable.Rows[i]["退料数量"].ToString(), theDTable.Rows[i]["退料数量"].ToString(), "81", "1", strCheck, SqlEncode(theDTable.Rows[i]["原因码"].ToString()), SqlEncode(theDTable.Rows[i]["批号"].ToString()), theDTable.Rows[i]["辅助量"].ToString() == "" ? "null" : theDTable.Rows[i]["辅助量"].ToString());
                    try
                    {
                        sqlCommand.ExecuteNonQuery();
                    }
                    catch (Exception d)
                    {
                        JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + d.Message.ToString());
                        transaction.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    lineNumber++;
                }
            }
			
            if (batchUpdate)
            {
                // This is the only statement that passes its value as a parameter instead of
                // building it into the SQL text.
                sqlCommand.CommandText = "exec pr_invAffirmSaved '8102', @docNo";
                sqlCommand.Parameters.Clear();
                sqlCommand.Parameters.AddWithValue("@docNo",strhiden[1]);
                try
                {
                    sqlCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" + e.Message.ToString());
                    return -1;
                }
            }
			
            transaction.Commit();
            sqlConnection1.Close();
            return 0;
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The Init handler wired in InitializeComponent runs during this event, so the grid
		/// columns and strShowFileds exist before Page_Load.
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
			this.Init += new System.EventHandler(this.untreadnothing_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.untreadnothing_main_downAdd_PreRender);

		}
		#endregion

		private void untreadnothing_main_downAdd_Init(object sender, System.EventArgs e)
		{
			// The very large page size keeps all rows on one page, so grid item indexes always
			// equal table row indexes.
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			this.DataGridPro1.PageSize=10000;
            // These widths give one width per column, in the same order as the 11 captions below.
            this.DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
			
			strShowFileds=new string[11];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号" ;
			strShowFileds[2]="生产订单号";
			strShowFileds[3]="行号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="批号";
			strShowFileds[7]="退料数量";
			strShowFileds[8]="辅助单位";
			strShowFileds[9]="辅助量";			
			strShowFileds[10]="原因码";

			for(int i=0;i<=strShowFileds.GetUpperBound(0) ;i++)
			{
				BoundColumn bc = new BoundColumn( ); 
				bc.HeaderText=strShowFileds[i];

				// Only the sequence, unit and auxiliary-unit columns are bound to a data field.
				// Their captions match the aliases in DataGridPro_Init, which is what lets the
				// bound values appear.
				if(i ==8 ||i ==4 ||i ==0)
				{
					bc.DataField = strShowFileds[i] ; 
				}
				// Columns 0, 1, 5 and 7 have headers styled as required.
				if(i ==0||i==1||i==5||i==7)
				{
					bc.HeaderStyle.CssClass="MustFillItem";
				}
				this.DataGridPro1.theDataGrid.Columns.Add(bc);	
			}
		}
		/// <summary>
		/// The hidden fields are emitted again with the incoming request values, so the client
		/// script always finds them on the page.
		/// </summary>
		private void untreadnothing_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
           

		}

	}              
}
