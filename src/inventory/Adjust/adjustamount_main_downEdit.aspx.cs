/*
 * Edits the detail lines of one stock adjustment document (业务编号 'ADJI') in a grid of text inputs.
 * The first request loads the lines from 仓储库存_业务子表 into a DataTable kept in ViewState, and
 * DataGridPro_Text renders each editable cell as an input named "Name{row}Row{col}". On later
 * postbacks the posted inputs are copied back into that table and the changed lookup cell is
 * checked. The HiddenCommon field opens a chooser dialog and the chosen cell is remembered in
 * ViewState["KindCommon"], so the value returned in Session["thingNumber"] can be written into
 * that cell. Session["Event"] drives deleting a row, adding a row, and saving everything in one
 * transaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_main_downEdit 的摘要说明。
	/// </summary>
	public class adjustamount_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Its columns are built in the Init handler. DataGridPro_Text then replaces most cell
		/// texts with raw input HTML, so bound values show only in columns 0, 4 and 6.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds nine entries. The Init handler fills them with header names, and DataGridPro_Init
		/// overwrites them with SQL select expressions whose aliases match those headers. Because
		/// both use the same order, DataTable column j lines up with grid column j.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Most methods reload this field from ViewState["theDTable"] and change that same object
		/// in place, so their edits are kept when view state is saved at the end of the request.
		/// </summary>
		protected System.Data.DataTable theDTable;//核心数据表
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Every later step reads Session["uid"], including the warehouse permission query and
			// the saved 修改人 value, so an empty session is sent to the login page.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//判断是显示数据UI或为编辑状态下的UI
			if(!this.IsPostBack)
			{
				//如果是编辑状态，必须先显示数据，然后再执行返回的动作
				if(Request.QueryString["strNumber"] !=null &&Request.QueryString["strNumber"] !="")
				{
					// Only the first request with a strNumber query value loads rows from the
					// database. Postbacks then work on the copy kept in ViewState.
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				DataGridPro_Text();//此句必须放在此处，因为当传回数据时，数据已经改变，因此需要该句来更新
				// Clears any chooser result left over in the session, so it is not applied to a
				// cell on the next postback.
				Session["thingNumber"]=null;
			}
			else
			{
					// When a chooser result is waiting, the posted form values are not copied. The
					// switch below writes the chosen value instead, and DataGridPro_InsertNumber
					// reloads the table from ViewState itself.
					if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)//如果不是编辑状态下的回传状态，则需把界面数据传到内存表中
					{
						DataGridPro_TOtable();
						DataGridPro_Text();//这里是如果界面数据被恢复现场后,把其初始化，也可以理解为「刷新」
					}
			}
			//从其它页面返回时,得到Session["thingNumber"]的值，每次使用后请清空其值
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters of the remembered cell name pick the column, for
				// example "Name3Row2" gives "Row2".
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					// Each case applies the result only once, clearing both the session value and
					// the remembered cell afterwards.
					case "Row1":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					case "Row8":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					case "Row2":
						// The warehouse chooser stores a string array in the session, and only its
						// first element is the warehouse number.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])(Session["thingNumber"]))[0]);
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;	
					case "Row3":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					default:
						break;
				}
		
			}//打开相应的选择对话框
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
						// Filters the material chooser to stock items (库存='S') whose control
						// record is not 使用状态 4. The same status is rejected when a material number
						// is typed in.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"adjustamount_main_downEdit");
						// Remembers which cell opened the dialog, so the postback that brings back
						// Session["thingNumber"] knows where to put the value.
						ViewState["KindCommon"]=Request["HiddenCommon"];					
						break;
						
					case "Row8":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"adjustamount_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
						
					case "Row2":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"adjustamount_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];					
						break;
					case "Row3":
						// The batch chooser needs the row's material and warehouse, so the row is
						// found by matching its cell name. If no row matches, Session["strWhere"]
						// keeps whatever value it had before.
						theDTable=(DataTable)ViewState["theDTable"];
						for(int i=0 ; i<theDTable.Rows.Count; i++)
						{
							if("Name" + i.ToString() + "Row3"==Request["HiddenCommon"]){
							Session["strWhere"]="( 物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString())+ "' and 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString()) + "')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"adjustamount_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					default:
						break;
				}
			}
			//依据发生的不同事件来判断具体的动作
			if(Session["Event"]!=null)
			{
				// Each handled case clears Session["Event"], so the same action does not run again
				// on the next postback.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation carries the id of the selected row's first cell
						// ("Name{i}Row0"), which DataGridPro_Text sets on column 0.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// Appends a blank row to the table loaded by the postback branch above.
						// ShowDataGrid then gives it the next sequence number.
						theDTable.Rows.Add(theDTable.NewRow());//定义一个row对象，其结构同table一致
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						Session["Event"]=null;
						// EditSave returns -1 when a required value is missing or a statement
						// fails. In that case the top frame's form is resubmitted with the event
						// "EditSaveMiss" instead of switching the frames to the show pages.
						if(EditSave()==-1){
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].adjustamount_top");
						}
						else{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes" + "{************}";
							// The document number in strMatter[1] is URL-encoded into the query
							// strings that reload the display pages after a successful save.
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].adjustamount_left.submit();\n parent.frames[\"frame_main_top\"].location=\"adjustamount_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])(Session["strMatter"]))[1]) +  "\"" );
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustamount_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])(Session["strMatter"]))[1]) +  "\"" );
						}
						break;
					default:
						break;
				}
			}
			// PreRender writes the hidden fields back with this request's values. This script then
			// empties them in the browser, so the same command is not acted on twice.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");//一定重置
		}
		//转义SQL字符串中的单引号
		private static string SqlText(string strValue)
		{
			// Doubles each single quote so the value stays inside a quoted SQL literal, for
			// example A'B becomes A''B. A null value comes back unchanged.
			return strValue==null ? strValue : strValue.Replace("'","''");
		}
		//删除指定的行
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			// The grid always keeps at least one row: a delete request on a one-row table is
			// ignored.
			if(theDTable.Rows.Count<2)
			{
				return;
			}
			for(int i=0 ; i<theDTable.Rows.Count; i++)
			{
				// Rows are matched by the id of their sequence cell. Only the first match is
				// removed before returning.
				if("Name" + i.ToString() + "Row0"==strLocation)
					{
						theDTable.Rows.RemoveAt(i);//移除数据行
						ShowDataGrid(theDTable);//绑定数据
						return;
					}
			}
		}
		//将选择的业务编码返回主表,并引发插入序列相关业务编码的事件
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			// Writes the chosen value into the column named by the cell suffix. For material
			// (Row1) and warehouse (Row2) it then runs DataGridPro_NumberToValue to check the
			// value and fill dependent columns, and it re-renders the inputs at the end.
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0 ; i<theDTable.Rows.Count; i++)
			{
				if("Name" + i.ToString() + "Row1"==strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name" + i.ToString() + "Row2"==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}	
				if("Name" + i.ToString() + "Row3"==strLocation)
				{
					// The batch chooser can return the asterisk marker, which is stored as an
					// empty batch here.
					theDTable.Rows[i]["批号"]=(strNumber=="**********"?"":strNumber);
				}	
				if("Name" + i.ToString() + "Row8"==strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
			}
			
			DataGridPro_Text();
		}
		//由业务编号查对应的Text值，并返回
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Checks the one cell named by strLocation and fills the columns that depend on it.
			// The first problem found shows an alert, clears the offending value or the whole row,
			// and returns.
			DBZenberia dbhxs=new DBZenberia();
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0 ; i<theDTable.Rows.Count; i++)
			{
				string strSQL;
				if("Name" + i.ToString() + "Row1"==strLocation)
				{
				
					//将会引起相关的其它字段改变
					if(theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;//消除所有的字段
						}
						return;
					}
					//判断是否有重复的行
					for(int k=0;k<theDTable.Rows.Count;k++)
					{
						// A duplicate is another row with the same non-empty batch, warehouse and
						// material. i and k are raised by one only to print 1-based numbers: rows
						// at indexes 0 and 2 are reported as 第1行 and 第3行.
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[k]["批号"].ToString() &&
							theDTable.Rows[i]["仓库编号"].ToString()!="" && theDTable.Rows[k]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() &&
							theDTable.Rows[k]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[k]["物料编号"].ToString() && 
                        i!=k)
						{
							theDTable.Rows[i]["物料编号"]="";
							k++;
							i++;
							JSUtil.Alert(this,"第" + i.ToString() + "行与第" + k.ToString() + "行资料重复，请重新输入！");
							return;
						}
					}
					//先验证是否作废
						strSQL="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
						if(dbhxs.ExecuteSelectCommand(strSQL," 物料档案_控制档案")>0)
						{
							JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的物料编号已作废，请重新输入！");
							for(int j=0;j<theDTable.Columns.Count;j++)
							{
								theDTable.Rows[i][j]=System.DBNull.Value;//消除所有的字段
							}
							return;
						}
						// The material must exist with 库存='S'. Its result table supplies the unit,
						// default warehouse and auxiliary unit below.
						strSQL="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
						if(dbhxs.ExecuteSelectCommand(strSQL,"物料档案_基本档案_物料编号")<1)
						{
							JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的物料编号不存在或不是库存品，请重新输入！");
							for(int j=0;j<theDTable.Columns.Count;j++)
							{
								theDTable.Rows[i][j]=System.DBNull.Value;//消除所有的字段
							}
							return;
						}
						else
						{
							DataTable HBBH=dbhxs.theDataSet.Tables["物料档案_基本档案_物料编号"];
							theDTable.Rows[i]["库存单位"]=HBBH.Rows[0]["库存单位"];
							// Picking a material overwrites the row's warehouse with the
							// material's default warehouse, left empty if the user is not responsible for it.
							theDTable.Rows[i]["仓库编号"]=HBBH.Rows[0]["缺省仓库"];
							// The user's employee number must appear in the comma-separated 负责人
							// list. Wrapping both sides in commas stops partial matches:
							// ',E12,E3,' like '%,E1,%' is false.
							strSQL="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString())+ "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
							// The permission query only runs when the material has a default
							// warehouse; an empty default stays empty.
							if(theDTable.Rows[i]["仓库编号"].ToString()!="" && dbhxs.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号_缺省仓库")<1)
							{theDTable.Rows[i]["仓库编号"]="";}
							theDTable.Rows[i]["辅助单位"]=HBBH.Rows[0]["辅助单位"];
						}
						//判断批次和数量档案
						strSQL="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
						// If the material has no control record, the batch and auxiliary quantity
						// values are left as they are.
						dbhxs.ExecuteSelectCommand(strSQL,"物料档案_控制档案_批次管理_辅助量控制");
						DataTable PCAUX=dbhxs.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
						if(PCAUX.Rows.Count>0)
						{
							// With batch control on, the marker or a null becomes an empty batch,
							// which IFDataFull rejects until a batch is chosen. With it off, the
							// marker is stored, and DataGridPro_Text renders that cell read-only.
							if(PCAUX.Rows[0]["批次管理"].ToString().ToLower()=="true")
							{
								if(theDTable.Rows[i]["批号"].ToString()=="**********" || theDTable.Rows[i]["批号"]==System.DBNull.Value)
								 {theDTable.Rows[i]["批号"]="";}
							}
							else
							{
								theDTable.Rows[i]["批号"]="**********";
							}
							// With auxiliary control on, a null amount becomes 0, which makes the
							// auxiliary input editable. With it off, both the amount and the unit
							// are cleared and the input becomes read-only.
							if(PCAUX.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
							{
								if(theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
								{theDTable.Rows[i]["辅助量"]=0;}
							}
							else
							{
								theDTable.Rows[i]["辅助量"]=System.DBNull.Value;
								theDTable.Rows[i]["辅助单位"]="";
							}
						}
				}
				//仓库编号有验证，验证是否重复，及是否具有仓库编号
				if("Name" + i.ToString() + "Row2"==strLocation)
				{
					// An empty warehouse is not checked here; IFDataFull reports it at save time.
					if(theDTable.Rows[i]["仓库编号"].ToString()!=""){
					for(int k=0;k<theDTable.Rows.Count;k++)
					{
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[k]["批号"].ToString() &&
							theDTable.Rows[i]["仓库编号"].ToString()!="" && theDTable.Rows[k]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString() &&
							theDTable.Rows[k]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[k]["物料编号"].ToString() && 
                        i!=k)
						{
							theDTable.Rows[i]["仓库编号"]="";
							k++;
							i++;
							JSUtil.Alert(this,"第" + i.ToString() + "行与第" + k.ToString() + "行资料重复，请重新输入！");
							return;
						}
					}
				
						// Uses the same comma-wrapped 负责人 check as the default-warehouse lookup. A
						// warehouse that fails it is cleared.
						strSQL="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString())+ "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
						if(dbhxs.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号")<1){
							JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
							theDTable.Rows[i]["仓库编号"]="";
							return;}
						// Counts the stock records for this material, batch and warehouse. An
						// empty batch is looked up as the asterisk marker, which is how unbatched
						// stock is keyed.
						strSQL=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()==""?"**********":theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
						dbhxs.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
						// When no stock record exists, only an alert is shown; the warehouse value
						// is kept.
						if((int)dbhxs.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1){JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行物料仓库档无此仓库编号！");return;}
						dbhxs.theDataSet.Tables["仓储库存_物料数量"].Clear();
					}
				}
				//原因码有验证
				if("Name" + i.ToString() + "Row8"==strLocation  && theDTable.Rows[i]["原因码"].ToString()!="")
				{
					strSQL="select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[i]["原因码"].ToString()) + "'";
					if(dbhxs.ExecuteSelectCommand(strSQL,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}				
				}
			}
		}
		//将页面控件表格中的初始值改成目标值，即得到数据绑定，以便刷新界面或传值
		private void DataGridPro_TOtable()
		{
			// Before the first load there is no table to copy into.
			if(ViewState["theDTable"]==null)
			{
				return;
			}
			theDTable=(DataTable)ViewState["theDTable"];
			// The grid was bound to this same table, so grid item i is table row i.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{		
				theDTable.Rows[i]["物料编号"]=Request.Form["Name" + i.ToString() + "Row1"];
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name" + i.ToString() + "Row2"];
				// If the stored batch is null or the marker, the posted value is taken as is.
				// Otherwise a posted marker is stored as an empty batch.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString()=="**********")
				    {theDTable.Rows[i]["批号"]=Request.Form["Name" + i.ToString() + "Row3"];}//这里弹出是批次对话框的原因
				else
					{theDTable.Rows[i]["批号"]=(Request.Form["Name" + i.ToString() + "Row3"]=="**********"? "" :Request.Form["Name" + i.ToString() + "Row3"]);}
					
				if(Request.Form["Name" + i.ToString() + "Row5"]!="") 
				{
					try
					{
						// A quantity that parses to zero, such as "0" or "0.0", is stored as null,
						// so IFDataFull reports it as missing.
						theDTable.Rows[i]["调整数量"]=Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row5"]);
						if(theDTable.Rows[i]["调整数量"].ToString()=="0")
						{theDTable.Rows[i]["调整数量"]=System.DBNull.Value;}
					}
					catch
					{
						// When the value cannot be parsed, the value is cleared and an alert is shown.
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行调整数量类型出错，请重新输入！");
						theDTable.Rows[i]["调整数量"]=System.DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["调整数量"]=System.DBNull.Value;
				}	
				// If the auxiliary amount cannot be parsed, the old value is kept. An empty input
				// keeps null when auxiliary control is off, and becomes 0 otherwise, which
				// IFDataFull then rejects.
				if(Request.Form["Name" + i.ToString() + "Row7"]!="") 
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row7"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行辅助量类型型出错，请重新输入！");
					}
				}				
				else if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"]=0;
				}	
				theDTable.Rows[i]["原因码"]=Request.Form["Name" + i.ToString() + "Row8"];
				// Only the cell reported as changed is checked, and only when it is a material,
				// warehouse or reason cell of this row.
				if(Request["HiddenCommonLocation"]!=null && (Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row1" ||Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row2" ||Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row8"))
				{
					DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
				}
			}
		}
		//初始化
		private void DataGridPro_Init(string strID)
		{
			// The aliases give the DataTable the same column names and order as the grid. 序号 is
			// read from the stored line number but renumbered by ShowDataGrid.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[3]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[4]="仓储库存_业务子表.库存单位";
			strShowFileds[5]="仓储库存_业务子表.采购数量  as  调整数量";
			strShowFileds[6]="物料档案_数量档案.辅助单位";
			strShowFileds[7]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[8]="仓储库存_业务子表.原因码";		
			string strSQL="select  " + strShowFileds[0];
			// Joins the remaining expressions with commas. GetUpperBound(0) is 8 for the nine
			// entries.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL= strSQL + "," + strShowFileds[i];}
			strSQL=strSQL + "  from  仓储库存_业务子表 left outer  join  物料档案_数量档案  on (仓储库存_业务子表.物料编号= 物料档案_数量档案.物料编号) where  仓储库存_业务子表.业务编号='ADJI' and  仓储库存_业务子表.单据编号='" + SqlText(strID) + "'";
			DBZenberia dbhxs=new DBZenberia();
			dbhxs.ExecuteSelectCommand(strSQL,"仓储库存_业务子表");
			theDTable=dbhxs.theDataSet.Tables["仓储库存_业务子表"];
		
			ShowDataGrid(theDTable);
			// Keeping the loaded table in ViewState is what lets every later postback rebuild and
			// edit the rows.
			ViewState["theDTable"]=theDTable;
		
		}
		//显示表格控件
		private void ShowDataGrid(DataTable DT)
		{
			// Overwrites column 0 with 1-based sequence numbers. After deleting the second of
			// three rows, the remaining two read 1 and 2.
			for(int i=1;i<=DT.Rows.Count;i++)//绑定序号列
			{DT.Rows[i-1][0]= i;}//行索引从0开始,顺序号从1开始

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();			
		}
		//初始化控件表格输入框和选择框,并定义它们相应的事件的时间
		private void DataGridPro_Text()
		{
			// Rebinding recreates the cells, so the input HTML below must be written after it, on
			// every render.
			ShowDataGrid(theDTable);//为了更新Text值,一定要有绑定数据步骤
			string strLocation="";//命名控件的位置
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{

					// For example, row 2, column 5 becomes "Name2Row5". That name is the form
					// field DataGridPro_Text writes and DataGridPro_TOtable reads back.
					strLocation="Name" + i.ToString() + "Row" + j.ToString();
					//如果是行号列
					if(j==0)
					{
						// Only the sequence cell gets an id, which client script reports back for
						// row deletion.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");//行选择变色
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");//行失去焦点变淡蓝色
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strLocation);//传回行的命名
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");//设置行中字符为中间
					}
					//设置只读列的背景色
					switch(j)
					{
						// Columns 0, 4 and 6 are plain bound text with no input, so they are never
						// posted back; their values come from the database lookups.
						case 0:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							break;
						case 4:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							break;	
						case 6:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							break;	

						default:
							break;
					}
					//命名输入框
					if(j==1)
					{
						// The cell name is passed to each client handler, so the postback can
						// report which cell changed or was double-clicked.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation ,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strLocation,strLocation,strLocation);
					}
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation ,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strLocation,strLocation,strLocation);
					}
					if(j==3)
					{
						// A null or marker batch is shown read-only as the marker. A real or empty
						// batch gets an input that only opens the chooser, with no onchange check.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
						{	DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strLocation ,"**********");}
						else
						{	DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\"     OnDblClick=\"return DataGridPro_OnDblClick('{2}')\"  >",strLocation ,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strLocation);
						}
					}
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strLocation ,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strLocation,strLocation);
					}
					if(j==7)
					{
						// A null auxiliary amount is shown read-only. Otherwise 0 is shown blank,
						// and posting it blank sets it back to 0.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strLocation ,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));}
						else
						{DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strLocation ,(theDTable.Rows[i][j].ToString()=="0"? "":Server.HtmlEncode(theDTable.Rows[i][j].ToString())));}
					}
					if(j==8)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation ,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strLocation,strLocation,strLocation);
					}
				}
			}			
		}
		//判断数据是否为空
		private bool IFDataFull()
		{
			// Returns true when saving must stop: a row with a material lacks a required value, or
			// no row has a material at all. Rows without a material are skipped, and the first
			// problem is alerted with its 1-based row number.
			bool isAllEmpty=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					isAllEmpty=false;
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的仓库编号不能为空，请输入！");
						return true;
					}
					// The asterisk marker passes. An empty batch, including one stored as null,
					// fails.
					if(theDTable.Rows[i]["批号"].ToString()!="**********" && theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["调整数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的调整数量不能为空，请输入！");
						return true;
					}
					// 0 means the auxiliary input is enabled but still blank.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value &&  theDTable.Rows[i]["辅助量"].ToString()=="0")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}		
			if(isAllEmpty){JSUtil.Alert(this,"明细列表不能为空，请输入！");}
			return isAllEmpty;
		}
		//插入数据库使用,数据为主控件,子控件要循环插入
		private int EditSave()
		{	
			// The header update, the line delete and the inserts run in one transaction. If an
			// insert fails, the delete and the inserts already done are rolled back.
			if(IFDataFull()){return -1;}
			// Uses the page's single connection, which is opened here and closed on every exit
			// path below.
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = this.sqlConnection1;
			// strMatter[1] is the document number and strMatter[2] the document date.
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			sqlCommand.Transaction=sqlConnection1.BeginTransaction();
			sqlCommand.CommandText="update   仓储库存_业务主表   set  单据日期=@billDate,修改日期=@modifyDate,修改人=@modifier  where   业务编号='ADJI' and  单据编号=@billNumber";
			sqlCommand.Parameters.Add(new SqlParameter("@billDate",strMatter[2]==null?"":strMatter[2]));
			// The modification date is sent as a string formatted in the server's current culture.
			sqlCommand.Parameters.Add(new SqlParameter("@modifyDate",DateTime.Now.ToString()));
			sqlCommand.Parameters.Add(new SqlParameter("@modifier",Session["uid"].ToString()));
			sqlCommand.Parameters.Add(new SqlParameter("@billNumber",strMatter[1]==null?"":strMatter[1]));
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch (Exception ee)
			{
				sqlCommand.Transaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + ee.Message.ToString());
				return -1;
			}
			// Clears the parameters, so each statement carries only its own.
			sqlCommand.Parameters.Clear();
			// All existing lines of the document are deleted and the grid rows are inserted again,
			// so the saved lines always match the grid.
			sqlCommand.CommandText="delete  from   仓储库存_业务子表 where  业务编号='ADJI'and  单据编号=@billNumber";
			sqlCommand.Parameters.Add(new SqlParameter("@billNumber",strMatter[1]==null?"":strMatter[1]));
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				sqlCommand.Transaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表出错，出错原因：" + ee.Message.ToString());
				return -1;
			}
			int j=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")//非空时执行插入操作
				{
					sqlCommand.Parameters.Clear();
					// The same @amount value fills both 数量 and 采购数量, and every line is written
					// with 影响成本 'Y'.
					sqlCommand.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,物料编号,库存单位,调入仓库,数量,采购数量,影响成本, 原因码, 批次编号,辅助量 )values ('ADJI',@billNumber,@rowNumber,@goodsNumber,@unit,@depot,@amount,@amount,'Y',@cause,@batch,@auxAmount)";
					sqlCommand.Parameters.Add(new SqlParameter("@billNumber",strMatter[1]==null?"":strMatter[1]));
					sqlCommand.Parameters.Add(new SqlParameter("@rowNumber",(object)j));
					sqlCommand.Parameters.Add(new SqlParameter("@goodsNumber",theDTable.Rows[i]["物料编号"].ToString()));
					sqlCommand.Parameters.Add(new SqlParameter("@unit",theDTable.Rows[i]["库存单位"].ToString()));
					sqlCommand.Parameters.Add(new SqlParameter("@depot",theDTable.Rows[i]["仓库编号"].ToString()));
					sqlCommand.Parameters.Add(new SqlParameter("@amount",theDTable.Rows[i]["调整数量"]));
					sqlCommand.Parameters.Add(new SqlParameter("@cause",theDTable.Rows[i]["原因码"].ToString()));
					sqlCommand.Parameters.Add(new SqlParameter("@batch",theDTable.Rows[i]["批号"].ToString()));
					// An empty auxiliary amount is saved as NULL rather than an empty string.
					sqlCommand.Parameters.Add(new SqlParameter("@auxAmount",(theDTable.Rows[i]["辅助量"].ToString()==""?(object)System.DBNull.Value:theDTable.Rows[i]["辅助量"])));
					try
					{
						sqlCommand.ExecuteNonQuery();
					}
					catch(Exception ee)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + ee.Message.ToString());
						sqlCommand.Transaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					j++;
				}
			}
			// The commit only happens after the header update, the delete and every insert have
			// succeeded.
			sqlCommand.Transaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#region 自动生成代码
		override protected void OnInit(EventArgs e)
		{
			// The handlers are attached before base.OnInit raises Init, so
			// adjustamount_main_downEdit_Init runs in this same request.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.adjustamount_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.adjustamount_main_downEdit_PreRender);
		}
		#endregion

		/// <summary>
		/// 设置DataGridPro
		/// </summary>
		private void adjustamount_main_downEdit_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// The page size is large enough to show every row on one page, keeping grid item
			// indexes equal to table row indexes.
			this.DataGridPro1.PageSize=10000;
			// Nine widths, one for each of the nine columns added below.
			this.DataGridPro1.szColumnsWidth="32,100,80,70,60,70,56,68,48";
			strShowFileds=new string[9];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="仓库编号";
			strShowFileds[3]="批号";
			strShowFileds[4]="库存单位";
			strShowFileds[5]="调整数量";
			strShowFileds[6]="辅助单位";
			strShowFileds[7]="辅助量";
			strShowFileds[8]="原因码";
		
			// Only columns 0, 4 and 6 get a DataField. The others are filled with inputs by
			// DataGridPro_Text. Columns 0, 1, 2 and 5 get the MustFillItem header style.
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn dgColumn=new BoundColumn();
				dgColumn.HeaderText=strShowFileds[i];
				if(i==6||i==4||i==0) 
				{
					dgColumn.DataField=strShowFileds[i];
				}
				if(i==0||i==1||i==2||i==5)
				{
					dgColumn.HeaderStyle.CssClass="MustFillItem";
				}
				this.DataGridPro1.theDataGrid.Columns.Add(dgColumn);
			}
		}
		/// <summary>
		/// 注册隐含域
		/// </summary>
		private void adjustamount_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			//注册隐含域
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);//传入事件发生的位置
			// Writes both hidden fields back with the values just posted, so client script can
			// read them; the script queued in Page_Load then empties them.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);//传入事件名称
		}
        /// <summary>
        /// The connection string is read from the BrametraSqlConnectionString app setting. The
        /// connection is only opened inside EditSave.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
}
}
