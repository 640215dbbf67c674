/*
 * An ASP.NET page that edits the detail lines of one stored slip (业务编号 '8102' in 仓储库存_业务子表) inside
 * a frameset. The lines live in a DataTable kept in ViewState. Each postback copies the posted
 * input boxes back into that table, checks looked-up codes against the database, and re-renders
 * every cell as a hand-built INPUT. Picking a code through a dialog takes two requests. The first
 * stores which cell asked in ViewState["KindCommon"]. A later request finds the chosen value in
 * Session["thingNumber"] and writes it into that cell. Commands posted through Session["Event"]
 * delete or add lines, or save the header and all lines in one transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
namespace brametra.inventory.Production
{
	/// <summary>
	/// Cell inputs are named "Name{row}Row{col}", and the hidden fields HiddenCommon and
	/// HiddenCommonLocation carry such a name from the browser. That one naming scheme ties the
	/// rendering, the form read-back, the dialog routing and the per-cell validation together.
	/// </summary>
	public class untreadnothing_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// The connection is built from the BrametraSqlConnectionString app setting when the page
		/// object is created. Only EditSave opens it, and every exit path of EditSave closes it
		/// again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the eleven grid header names set in the Init handler. DataGridPro_Init overwrites
		/// the same slots with SQL column expressions whose aliases reuse those names, so the
		/// loaded table's columns line up with the grid columns by position.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// The working table of slip lines. Each method that changes it reloads it from
		/// ViewState["theDTable"], and within one request that returns the same object, so edits
		/// made through this field and through ViewState stay in step.
		/// </summary>
		protected DataTable theDTable;

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, and maps null to
		/// an empty string; for example a'b becomes a''b.
		/// </summary>
		private static string SqlText(string value)
		{
			if(value==null) return "";
			return value.Replace("'","''");
		}

		/// <summary>
		/// The order matters. The table is first loaded or refreshed from the form, then a pending
		/// dialog choice is applied or a new dialog is opened, then a Session["Event"] command runs
		/// against the refreshed table. Last, the hidden routing fields are cleared on the client.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//用户权限检查===========================================================================
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				// Response.End stops the request here; the return only matters if End ever comes
				// back.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//======================================================================================
			
			
			//===================================
			//第一次加载主文件时，添加一行空行供输入，如果从查询返回也加载数据
			if(!this.Page.IsPostBack)
			{
		
				// On a first visit the slip number comes from the query string; without it,
				// theDTable is never loaded before DataGridPro_Text renders.
				if((Request.QueryString["strNumber"]!=null) && (Request.QueryString["strNumber"]!=""))
				{
					this.DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				// Session["thingNumber"] is cleared so that a value picked on an earlier page is
				// not applied to this one.
				this.DataGridPro_Text();
				Session["thingNumber"]=null;
				
			}
				//如果不是第一次加载
			else//回调函数，如果SESSION中有选择的数据
			{
				// With a dialog result waiting, the form is not read back, because
				// DataGridPro_InsertNumber works on the ViewState table directly and re-renders
				// it.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					this.DataGridPro_TOtable();
					this.DataGridPro_Text();
				}
			}
			
			
			//===================================
			//处理客户端传来的单据号或员工编号
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{//按选项卡处理内容
				// The routing key is the last four characters of the cell name. "Name3Row1" gives
				// "Row1", while "Name3Row10" gives "ow10", which is why the reason-code case is
				// spelled that way. The same holds for multi-digit rows, such as "Name12Row5"
				// giving "Row5".
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "ow10":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
						// The warehouse dialog leaves a string array in the session, and only its
						// first element is the code; the other dialogs leave a plain value.
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row6":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else
			{//即不是回调函数，就是客户端来的选择调用
				//首先判断数据来源
				if((Request["HiddenCommon"]!=null) &&(Request["HiddenCommon"].Length>4))
				{
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
                        case "Row1":////选择是物料编号
                            // Session["strWhere"] passes this filter to the material dialog. It
                            // uses the same conditions (库存='S' and 使用状态 not 4) that
                            // DataGridPro_NumberToValue enforces when a code is typed directly.
                            Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
							JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"untreadnothing_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "ow10"://选择原因码
							JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"untreadnothing_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row5":////选择是仓库编号
							JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"untreadnothing_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row6":////选择批号
							// The batch dialog is limited to the material and warehouse of the row
							// that asked. The loop finds that row by matching "Name{i}Row6"
							// against HiddenCommon. If no row matches, the previous
							// Session["strWhere"] is left as it was.
							theDTable=(DataTable)this.ViewState["theDTable"];
							for(int i=0;i<theDTable.Rows.Count;i++)
							{
								if("Name"+i.ToString()+"Row6"==Request["HiddenCommon"])
								{
									Session["strWhere"]="( 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"')";
								}
							}
							JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"untreadnothing_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					}
				}
			}
			
			
			//===================================
			//处理客户端传来的命令代码和数据
			if(Session["Event"]!=null)
			{
				// Session["Event"] is set outside this page. Each handled case resets it, so a
				// command runs only once.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// The new blank row is added to the theDTable loaded earlier in this
						// request, by DataGridPro_TOtable on a normal postback. ShowDataGrid then
						// gives it the next 序号.
						theDTable.Rows.Add(theDTable.NewRow());
						this.ShowDataGrid(theDTable);
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						Session["Event"]=null;
						// On failure the event becomes "EditSaveMiss" and the top frame's form is
						// submitted, which lets that frame react to the failed save.
						if(this.EditSave()==-1) //修改失败返回后台
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadnothing_top");
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";   
							string[] strMatterSave=(string[])Session["strMatter"];
							// After a successful save, the left frame is resubmitted and both main
							// frames switch to the show pages for the same slip number, taken from
							// strMatter[1] and URL-encoded for the query string.
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].untreadnothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber=" +Server.UrlEncode(strMatterSave[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber="+Server.UrlEncode(strMatterSave[1])+"\"");
						}
						break;
				}
			}

			// The hidden fields are echoed back in PreRender, and this script blanks them in the
			// browser. A stale cell name would otherwise open a dialog or trigger validation again
			// on the next post.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		/// <summary>
		/// Removes the row whose 序号 cell id matches, an id given only to column 0 in
		/// DataGridPro_Text. A table with fewer than two rows is left untouched, so at least one
		/// line always remains to edit.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)this.ViewState["theDTable"];
			//====================
			if(theDTable.Rows.Count<2) return;
				//============
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// The row is found by its position in the table, so a name like "Name2Row0"
				// removes the third row. ShowDataGrid then renumbers 序号, so the remaining rows
				// read 1, 2 and so on.
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					this.ShowDataGrid(theDTable);
					return;
				}
			}
		}
		/// <summary>
		/// Writes a dialog-chosen value into the field named by the cell location. Only material
		/// and warehouse choices go through DataGridPro_NumberToValue for lookups and checks.
		/// Reason codes and batch numbers are stored as chosen.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(DataTable)this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}
				// The match is exact here, so "Name0Row10" sets 原因码 and does not also match the
				// "Row1" test above.
				if("Name"+i.ToString()+"Row10"==strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
				if("Name"+i.ToString()+"Row6"==strLocation)
				{
					// A batch value of all asterisks from the dialog is stored as empty.
					theDTable.Rows[i]["批号"]=strNumber =="**********" ?"":strNumber;
				}
			}

				// The grid is re-rendered whether or not a row matched.
				this.DataGridPro_Text();
			
		}
		/// <summary>
		/// Checks one cell edit and fills dependent fields. The cell is given by name, the rows are
		/// scanned, and only the block whose pattern matches that row and column runs. Any failed
		/// check alerts and returns from the whole method, leaving the row partly or fully cleared.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia dbZenberia=new DBZenberia();
			theDTable=(DataTable)this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{	
				string strExec="";
				//物料编号
				if(("Name"+i.ToString()+"Row1"==strLocation) || ("Name"+i.ToString()+"Row2"==strLocation))
				{
                    #region 判断物料编号为空时-将整行置空
                    // An emptied material code wipes every column of the row to DBNull, including
                    // 序号, which ShowDataGrid refills on the next render.
                    if (theDTable.Rows[i]["物料编号"].ToString() == "")
                    {
                        for (int j = 0; j < theDTable.Columns.Count; j++)
                        {
                            theDTable.Rows[i][j] = System.DBNull.Value;
                        }
                        return;
                    }
                    #endregion

                    #region 判断有没有重复的退料行
                    // A row counts as a duplicate only when batch, warehouse and material are all
                    // non-empty and all equal to another row's.
                    for (int j = 0; j < theDTable.Rows.Count; j++)
					{
						if((theDTable.Rows[i]["批号"].ToString()!="") && (theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()) && (theDTable.Rows[i]["仓库编号"].ToString()!="") && (theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString()) && (theDTable.Rows[j]["物料编号"].ToString()!="") && (theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()) && (i!=j))
						{
							theDTable.Rows[i]["物料编号"]="";
							
							j++;i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
                    #endregion 

					// A material whose control record has 使用状态 4 is rejected and the row is
					// cleared.
					strExec="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"'";
					if(dbZenberia.ExecuteSelectCommand(strExec," 物料档案_控制档案")>0)
					{	
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
                    // The material must exist with 库存='S'. On success, 单位, 辅助单位 and 仓库编号 are
                    // filled from it, and 仓库编号 takes the default warehouse, overwriting any typed
                    // value.
                    strExec = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if(dbZenberia.ExecuteSelectCommand(strExec,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					DataTable dt=dbZenberia.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["单位"]=dt.Rows[0]["库存单位"];
					// The default warehouse fills 仓库编号 without the permission check that the Row5
					// block applies.
					theDTable.Rows[i]["仓库编号"]=dt.Rows[0]["缺省仓库"];
					theDTable.Rows[i]["辅助单位"]=dt.Rows[0]["辅助单位"];

					strExec="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" +SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"'";
					dbZenberia.ExecuteSelectCommand(strExec,"物料档案_控制档案_批次管理_辅助量控制");
					dt=dbZenberia.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(dt.Rows.Count>0)
					{

						// The bit column prints as "True"/"False", hence the lower-case compare. A
						// batch-managed material gets an editable empty batch. Any other material
						// gets the asterisk value, which DataGridPro_Text renders read-only and
						// IFDataFull accepts as filled.
						if(dt.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							if((theDTable.Rows[i]["批号"].ToString()=="**********")  ||(theDTable.Rows[i]["批号"]==System.DBNull.Value)  )
							{
								theDTable.Rows[i]["批号"]="";
							}
						}else
						{
							theDTable.Rows[i]["批号"]="**********";
						}
						// For materials with auxiliary-quantity control, a missing 辅助量 is seeded
						// with 0. Otherwise 辅助量 is set to DBNull and 辅助单位 emptied, which makes the
						// column-9 box read-only.
						if(dt.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
							{
								theDTable.Rows[i]["辅助量"]=0;
							}
						}else
						{
							theDTable.Rows[i]["辅助量"]=System.DBNull.Value;
							theDTable.Rows[i]["辅助单位"]="";
						}
					}
				}
				//仓库编号
				if(("Name"+i.ToString()+"Row5"==strLocation) && (theDTable.Rows[i]["仓库编号"].ToString()!="") )
				{
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						if((theDTable.Rows[i]["批号"].ToString()!="") && (theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()) && (theDTable.Rows[i]["仓库编号"].ToString()!="") && (theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString()) && (theDTable.Rows[j]["物料编号"].ToString()!="") && (theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString())&& (i!=j))
						{
							theDTable.Rows[i]["仓库编号"]="";
							j++;i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					// The warehouse must exist, and the current user's employee number must be one
					// of the comma-separated 负责人 entries. Wrapping both sides in commas matches
					// whole entries only, so in ",A1,B2," the number B2 matches but B is not
					// found.
					strExec="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" +SqlText(Session["uid"].ToString())+"')+',%')";
					if(dbZenberia.ExecuteSelectCommand(strExec,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				//批号
				if((("Name"+i.ToString()+"Row6"==strLocation) || ("Name"+i.ToString()+"Row5"==strLocation))  && (theDTable.Rows[i]["批号"].ToString()!="") &&(theDTable.Rows[i]["批号"].ToString()!="**********"))
				{
					// Runs when the batch cell changes, and also after a warehouse edit while a
					// real batch is already set, because the stock record depends on the pair.
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						if((theDTable.Rows[i]["批号"].ToString()!="") && (theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()) && (theDTable.Rows[i]["仓库编号"].ToString()!="") && (theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString()) && (theDTable.Rows[j]["物料编号"].ToString()!="") && (theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()) && (i!=j))
						{
							theDTable.Rows[i]["批号"]="";
							j++;i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					// The count must be at least one stock record for this material, batch and
					// warehouse. A missing record only alerts, and the batch value stays in the
					// row.
					strExec=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
					dbZenberia.ExecuteSelectCommand(strExec,"仓储库存_物料数量");
					if((int)dbZenberia.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
						return;
					}
					// The cached result is cleared so the next check reads fresh counts.
					dbZenberia.theDataSet.Tables["仓储库存_物料数量"].Clear();
				}
				//原因码
				if(("Name"+i.ToString()+"Row10"==strLocation)  && (theDTable.Rows[i]["原因码"].ToString()!=""))
				{
					// An unknown reason code alerts and is emptied. No return follows, so the loop
					// goes on to the remaining rows.
					strExec="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(dbZenberia.ExecuteSelectCommand(strExec,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}

				}
			}
		
		}

		/// <summary>
		/// Copies every posted input "Name{i}Row{c}" back into row i of the ViewState table, which
		/// assumes grid item i is table row i. Columns 0, 4 and 8 have no inputs and keep their
		/// stored values. Parse errors alert per row without stopping the loop.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["theDTable"]==null)
				return;
			theDTable=(DataTable)this.ViewState["theDTable"];
			// Does nothing if no table was ever stored, such as after a first visit without a slip
			// number.
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row2"];
				
				//====================================
				// 行号
				if(Request.Form["Name"+i.ToString()+"Row3"]!="")
				{
					try
					{
						// A 行号 that fails to parse as Int16, such as "abc" or "40000", only
						// alerts, and the row keeps its previous 行号.
						theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row3"]);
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
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];
				// When the stored batch is empty or the asterisk value, the posted text is taken
				// as is. Otherwise a posted asterisk value is turned into empty.
				if((theDTable.Rows[i]["批号"]==System.DBNull.Value ) ||( theDTable.Rows[i]["批号"].ToString()=="**********")  )
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row6"];
				}else
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row6"] =="**********" ?"":Request.Form["Name"+i.ToString()+"Row6"];
				}
				//退料数量
				if(Request.Form["Name"+i.ToString()+"Row7"]!="")
				{
					try
					{
						// A quantity that parses to zero, such as "0" or "0.00", is stored as
						// DBNull, so IFDataFull treats it as missing.
						theDTable.Rows[i]["退料数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row7"]);
						if(theDTable.Rows[i]["退料数量"].ToString()=="0")
						{
							theDTable.Rows[i]["退料数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行退料数量类型出错，请重新输入！");
						theDTable.Rows[i]["退料数量"]=System.DBNull.Value;
					}
				}
				else
				{
					theDTable.Rows[i]["退料数量"]=System.DBNull.Value;
				}
				//辅助量
				if(Request.Form["Name"+i.ToString()+"Row9"]!="")
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}else if(theDTable.Rows[i]["辅助量"] !=System.DBNull.Value)
				{
					// An empty 辅助量 box becomes 0 only when the row already holds a value; a DBNull
					// value, meaning no auxiliary control, stays DBNull.
					theDTable.Rows[i]["辅助量"]=0;
				}
				theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row10"];
				//判断是否因为选择框值改变
				if(Request["HiddenCommonLocation"]!=null)
				{
					// Only the lookup cells (material, warehouse, batch, reason) trigger
					// validation, and only for the row the browser reported as changed.
					if((Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1")  || 
						(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5")  ||
						(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6")  ||
						(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row10") 

						)
					{
						// This runs inside the row loop, after row i's posted values have been
						// copied, so the check sees the new input.
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}

		}
		//===================================================================
		private void DataGridPro_Init(string strID)
		{
			
			//从主档中读取开始相应的数据
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			// The SQL aliases reuse the grid header names, so DataGridPro_Text and
			// DataGridPro_TOtable can address columns by the same names. Both 序号 and 行号 come from
			// 采购订单行号, and ShowDataGrid later overwrites 序号 with 1..n.
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[3]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[7]="仓储库存_业务子表.采购数量  as  退料数量";
			strShowFileds[8]="物料档案_数量档案.辅助单位";
			strShowFileds[9]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[10]="仓储库存_业务子表.原因码";
			// The select list is joined from every slot up to the array's upper bound, giving
			// eleven columns in grid order.
			string str="select   "+strShowFileds[0]; 
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				str=str+","+strShowFileds[i];
			}
			// The left join supplies 辅助单位 from 物料档案_数量档案 and leaves it null where a material has
			// no such record.
			str=str+"  from  仓储库存_业务子表   left outer join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) where 仓储库存_业务子表.业务编号='8102' and  仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";
			
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(str,"仓储库存_业务子表");
			theDTable=dbZenberia.theDataSet.Tables["仓储库存_业务子表"];
			this.ShowDataGrid(theDTable);
			// The table is stored in ViewState so that later postbacks can rebuild and edit it.
			this.ViewState["theDTable"]=theDTable;	
		}
		
		/// <summary>
		/// Sets column 0 of each row to its 1-based position before binding, so 序号 always reads 1,
		/// 2, 3 in display order whatever was loaded or deleted.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
			
		}
		/// <summary>
		/// Binds theDTable and then replaces the text of every cell with markup. Cells become INPUT
		/// boxes named "Name{row}Row{col}", which is the form key DataGridPro_TOtable reads back.
		/// Columns 0, 4 and 8 are only shaded and keep their bound text.
		/// </summary>
		private void DataGridPro_Text()
		{
			this.ShowDataGrid(theDTable);
			string strBoxName="";
			// Table rows are read by grid item index, so this relies on the grid showing every
			// row.
			for(int row=0;row<this.DataGridPro1.theDataGrid.Items.Count;row++)
			{
				for(int col=0;col<this.DataGridPro1.theDataGrid.Columns.Count;col++)
				{
					// The same name serves as the column-0 cell id, used by DataGridPro_DelRow,
					// and as the argument the client handlers report back.
					strBoxName = "Name" + row.ToString() + "Row" + col.ToString();
					//=====================================================
					//如果字段是序号
					if(col==0)
					{
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Attributes.Add("onclick", "Color_OnClick(this)");
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Attributes.Add("onblur", "Color_Onblur(this)");
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Attributes.Add("id", strBoxName);
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Style.Add("TEXT-ALIGN", "center");
					}
					//=====================================================
					//设置该BOUND域为只读模式
					if((col==0) || (col==4) || (col==8))
					{
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].BackColor=Color.LightBlue;
					}
									
					//=====================================================
					//如果字段是 物料编号
					string strOuterText="";
					// The material, warehouse, batch and reason boxes share the change,
					// double-click and focus handlers that fill HiddenCommon or
					// HiddenCommonLocation with this box's name.
					if(col==1)
					{
						strOuterText = "<INPUT name=\"{0}\" " 
							+  "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "
							+ "value=\"{1}\"  type=\"text\" title=\"双击选择\"  "
							+ "onchange=\"return DataGridPro_onchange('{2}')\"  "
							+ " OnDblClick=\"return DataGridPro_OnDblClick('{3}')\" "
							+ "  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
						((TableCell)(this.DataGridPro1.theDataGrid.Items[row].Cells[col])).Text=String.Format(strOuterText,strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()),strBoxName,strBoxName,strBoxName);
					}
					if(col==2)
					{
						strOuterText="<INPUT name=\"{0}\"   " 
							+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" "
							+ " value=\"{1}\" type=\"text\">";
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format(strOuterText,strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()));
					}
					if(col==3)
					{
						strOuterText="<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" "
									+ "value=\"{1}\"  type=\"text\"  >"; 
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format(strOuterText,strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()));
					}
					if(col==5)
					{
						strOuterText = "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "
							+ "value=\"{1}\"  type=\"text\" title=\"双击选择\"  "
							+ "onchange=\"return DataGridPro_onchange('{2}')\"  "
							+ " OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  "
							+ "OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
						((TableCell)(this.DataGridPro1.theDataGrid.Items[row].Cells[col])).Text=String.Format(strOuterText,strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()),strBoxName,strBoxName,strBoxName);
					}
					// A batch that is DBNull or the asterisk value is shown read-only as
					// asterisks. Such a row cannot take a batch until the material lookup sets it
					// to empty.
					if(col==6)
					{
						if((theDTable.Rows[row]["批号"]==System.DBNull.Value) || ( theDTable.Rows[row]["批号"].ToString()=="**********")  )
						{
							((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format("<INPUT name=\"{0}\"   " 
								+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" "
								+ " readonly value=\"{1}\"   type=\"text\">",strBoxName,"**********");
						}
						else
						{
							strOuterText="<INPUT name=\"{0}\"   " 
								+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "
								+ " value=\"{1}\"  type=\"text\"  "
								+ " onchange=\"return DataGridPro_onchange('{2}')\"  "
								+ " OnDblClick=\"return DataGridPro_OnDblClick('{3}')\" "
								+ " OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
							((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format(strOuterText,strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()),strBoxName,strBoxName,strBoxName);
						}
						
					}
					if(col==7)
					{
						((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format("<INPUT name=\"{0}\" "
									+ "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" "
									+ "value=\"{1}\"  type=\"text\" "
									+ "onchange=\"return DataGridPro_onchange('{2}')\">",strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()),strBoxName);
					}

					
					// A DBNull 辅助量 renders read-only. A stored 0 renders as an empty box, and
					// DataGridPro_TOtable turns an empty box back into 0.
					if(col==9)
					{
						if(theDTable.Rows[row]["辅助量"]==System.DBNull.Value )
						{
							((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format("<INPUT name=\"{0}\"   " 
								+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" "
								+ " readonly value=\"{1}\"  type=\"text\">",strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()));
						}
						else
						{
							((TableRow)(this.DataGridPro1.theDataGrid.Items[row])).Cells[col].Text=String.Format("<INPUT name=\"{0}\"   " 
								+ " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" " 
								+ " value=\"{1}\"  type=\"text\">",strBoxName,(theDTable.Rows[row][col].ToString()=="0" ? "":HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString())));
						}
						
					}
					if(col==10)
					{
						strOuterText = "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "
							+ "value=\"{1}\"  type=\"text\"  "
							+ " onchange=\"return DataGridPro_onchange('{2}')\" "
							+ " title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\" "
							+ " OnFocus=\"return  DataGridPro_OnFocus('{4}')\">";
						((TableCell)(this.DataGridPro1.theDataGrid.Items[row].Cells[col])).Text=String.Format(strOuterText,strBoxName,HttpUtility.HtmlEncode(theDTable.Rows[row][col].ToString()),strBoxName,strBoxName,strBoxName);
					}
				}
			}
		}
		/// <summary>
		/// Returns true when saving must stop and false when it may go ahead. Rows without 物料编号 are
		/// ignored. The first missing field alerts and returns true at once. If no row has a
		/// material, the method also alerts and returns true.
		/// </summary>
		private bool IFDataFull()
		{
			bool result = true;
			for (int row = 0; row < theDTable.Rows.Count; row++)
			{
				if(theDTable.Rows[row]["物料编号"].ToString()!="") 
				{
					result=false;
					if(theDTable.Rows[row]["仓库编号"].ToString()=="")
					{
						// The index is bumped only to give a 1-based line number in the message.
						row++;
						JSUtil.Alert(this,"第"+row.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}			
					if((theDTable.Rows[row]["批号"].ToString()!="**********")&&(theDTable.Rows[row]["批号"].ToString()==""))
					{
						row++;
						JSUtil.Alert(this,"第"+row.ToString()+"行的批号不能为空，请输入！");
						return true;
					}	
					if(theDTable.Rows[row]["退料数量"].ToString()=="")
					{
						row++;
						JSUtil.Alert(this,"第"+row.ToString()+"行的退料数量不能为空，请输入！");
						return true;
					}
                    // A 辅助量 of exactly 0 counts as not entered, while DBNull, meaning no auxiliary
                    // control, passes.
                    if(theDTable.Rows[row]["辅助量"]!=System.DBNull.Value)
					if(theDTable.Rows[row]["辅助量"].ToString()=="0")
					{
						row++;
						JSUtil.Alert(this,"第"+row.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}	
				}			
			}
			// The flag stays true only when no row had a material code.
			if(result==true)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return result;
		}
		/// <summary>
		/// Returns -1 on validation or database failure and 0 on success. The header is updated,
		/// all existing lines of the slip are deleted and the lines are reinserted. One transaction
		/// spans these steps, so a failure partway rolls back the earlier steps.
		/// </summary>
		private int EditSave()
		{
			// Validation runs before the connection is opened, so a rejected save touches no data.
			if(this.IFDataFull()==true)
			{
				return -1;
			}		
			string strOutid="";
			System.Data.SqlClient.SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			//==================================================
			//修改主文件
			string[] strMatter=(string[])Session["strMatter"];
			// strMatter comes from the session. Index 1 is the slip number, index 2 the slip date
			// and index 3 the business unit written to the header.
			this.sqlConnection1.Open();
			SqlTransaction myTrans=this.sqlConnection1.BeginTransaction();
			myCommand.Transaction=myTrans;
            // The header update sets 修改日期 to the server's current time and 修改人 to the session
            // user.
            myCommand.CommandText = string.Format("update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where  业务编号='8102' and  单据编号='{4}'", SqlText(strMatter[2]), SqlText(strMatter[3]), System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), SqlText(strMatter[1]));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				myTrans.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + ex.Message.ToString()); 
				return -1;
			}
			// All stored lines of the slip are deleted and rebuilt from the grid, so lines removed
			// in the grid vanish from the database on commit.
			myCommand.CommandText=string.Format("Delete  from 仓储库存_业务子表 where   业务编号='8102' and  单据编号='{0}'",SqlText(strMatter[1]));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				myTrans.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表中记录出错，出错原因：" + ex.Message.ToString()); 
				return -1;
			}
			//======================================================
			//修改子档
			int j=1;
			// Rows without 物料编号 are skipped. j numbers the saved lines consecutively, so if grid
			// rows 1 and 3 hold materials, they are saved with 行号 1 and 2.
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="") 
				{

					// The returned quantity fills both 数量 and 采购数量. Empty 行号 and 辅助量 become SQL
					// null. 组号 is '81', 采购库存比 is 1, and 是否检验 is an empty string from strOutid.
					myCommand.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('8102','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})"
						,SqlText(strMatter[1])
						,j.ToString()
						,SqlText(theDTable.Rows[i]["生产订单号"].ToString())
						,theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString()
						,SqlText(theDTable.Rows[i]["物料编号"].ToString())
						,SqlText(theDTable.Rows[i]["单位"].ToString())
						,SqlText(theDTable.Rows[i]["仓库编号"].ToString())
						,theDTable.Rows[i]["退料数量"].ToString()
						,theDTable.Rows[i]["退料数量"].ToString()
						,"81"
						,"1"
						,strOutid
						,SqlText(theDTable.Rows[i]["原因码"].ToString())
						,SqlText(theDTable.Rows[i]["批号"].ToString())
						,theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString()
						);
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + ex.Message.ToString()); 
						myTrans.Rollback();
						this.sqlConnection1.Close();
						return -1;
					}
					j++;
				}
			}
			// The commit runs only after the header update, the delete and every insert have
			// succeeded.
			myTrans.Commit();
			this.sqlConnection1.Close();
			return 0;
			
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The designer method wires Load, Init and PreRender before base.OnInit raises Init. That
		/// ordering is what makes the Init handler run in this same request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP+ Web 窗体设计器所必需的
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
			this.Init += new System.EventHandler(this.untreadnothing_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.untreadnothing_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the grid's eleven columns at Init, before Load, so they exist on every request.
		/// DataGridPro_Text and DataGridPro_TOtable depend on them by index.
		/// </summary>
		private void untreadnothing_main_downEdit_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size this large keeps all lines in one grid, which the row-index pairing in
			// DataGridPro_Text and DataGridPro_TOtable relies on.
			this.DataGridPro1.PageSize=10000;
			// Gives one width per column, eleven values in the same order as the headers below.
			this.DataGridPro1.szColumnsWidth="32,100,68,32,40,60,60,60,56,68,48";
			strShowFileds=new string[11];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="生产订单号";
			strShowFileds[3]="行号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="批号";
			strShowFileds[7]="退料数量";
			strShowFileds[8]="辅助单位";
			strShowFileds[9]="辅助量";
			strShowFileds[10]="原因码";
		
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn column=new BoundColumn();
				column.HeaderText=strShowFileds[i];
				// Only 序号, 单位 and 辅助单位 are bound to data; every other column gets its content as
				// INPUT markup from DataGridPro_Text.
				if((i==8) || (i==4) || (i==0))
				{
					column.DataField=strShowFileds[i];
				}
				
				// The MustFillItem class marks the headers of 序号, 物料编号, 仓库编号 and 退料数量.
				if((i==0) || (i==1) || (i==5)  || (i==7))
				{
					column.HeaderStyle.CssClass="MustFillItem";
				}
					
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}

		/// <summary>
		/// Echoes the posted routing fields back as hidden fields, so the client script that
		/// Page_Load emits has fields to read and clear.
		/// </summary>
		private void untreadnothing_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

	}
}
