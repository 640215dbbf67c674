/*
 * Runs the editable line grid of an inventory document with business number 8101, where the user
 * changes lines, picks values through dialogs and saves. The lines live in a DataTable kept in
 * ViewState between postbacks. DataGridPro_Init loads it once from 仓储库存_业务子表, and
 * DataGridPro_TOtable copies the posted inputs back into it on later postbacks.
 * DataGridPro_NumberToValue checks cells against the database and fills dependent fields, while
 * DataGridPro_Text renders every editable cell as a raw input named "Name{row}Row{column}". The
 * hidden fields HiddenCommon and HiddenCommonLocation carry the clicked or changed cell,
 * Session["Event"] carries an add, delete or save request, and EditSave rewrites the document's
 * header and lines in one transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

using brametra.CustomControl;
using DataTransformService;

namespace brametra.inventory.Production
{
	public class createnothing_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control whose inner theDataGrid gets its columns in the Init handler and its cell
		/// HTML in DataGridPro_Text.
		/// </summary>
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the eleven header captions after the Init handler; DataGridPro_Init overwrites it
		/// with SQL select expressions whose aliases match those captions.
		/// </summary>
		protected string[]  strShowFileds;
		/// <summary>
		/// Working copy of the lines for this request. Each method that edits it first takes it
		/// from ViewState["theDTable"], so the edits land in the copy that is saved for the next
		/// postback.
		/// </summary>
		protected DataTable theDTable;
		/// <summary>
		/// Used only by EditSave, which opens and closes it around its transaction.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id the page redirects to the login page. Session["uid"] is also used
			// later as the account in the warehouse permission check and as 修改人 on save.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();return;
			}
			// On the first request the page loads the document named by strNumber and renders it.
			// Session["thingNumber"] is cleared so that a value left by an earlier dialog is not
			// taken as a choice for this page.
			if(!Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null&&Request.QueryString["strNumber"]!="")
					DataGridPro_Init(Request.QueryString["strNumber"]);
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else
			{
				// A postback that returns from a selection dialog has both markers set and skips
				// re-reading the form. Any other postback copies the posted inputs into the table
				// and re-renders before it handles the click or event.
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			//从物料选择返回
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters of the cell name select the column. "Name2Row1" gives
				// "Row1" and "Name2Row10" gives "ow10", which is why the reason-code case is
				// spelled that way.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					//原因码
					case "ow10":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					case "Row5":
					{
						// The warehouse dialog leaves a string array in the session, and its first
						// item is the chosen code. The other dialogs leave a single value.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string [])Session["thingNumber"])[0]);//仓库
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					case "Row6":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());	
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
				}
			}
			
				
				//点击物料编号等控件
			else if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"].Length>4)
			{
				// The length check keeps Substring from failing on short values. Each case opens a
				// chooser and records the clicked cell in ViewState, so the return postback knows
				// where to put the choice.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
					{
						// Limits the material chooser to stock items (库存='S') whose control record
						// is not in 使用状态 4.
						Session["strWhere"]=" "+" 物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"createnothing_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "ow10":
					{
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"createnothing_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row5":
					{
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"createnothing_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row6":
					{
						// Builds the batch chooser's filter from the material and warehouse of the
						// clicked row, which is found by matching its cell name. If no row
						// matches, the previous Session["strWhere"] stays in place.
						theDTable  = (DataTable)ViewState["theDTable"];
						for(int i=0;i<theDTable.Rows.Count;i++)
						{
							if("Name"+i.ToString()+"Row6"==Request["HiddenCommon"])
							{
								Session["strWhere"]="( 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"directuntread_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
				}
			}
			// Each event is cleared once it is handled, so a later postback does not repeat it.
			// EditSave replaces it with EditSaveMiss or ShowAll for the other frames.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
					{
						DataGridPro_DelRow(Request["HiddenCommonLocation"]); 
						DataGridPro_Text();
						
						Session["Event"]=null;
						break;
					}
					case "AddRow":
					{
						// Adds an empty line to the table loaded earlier in this request.
						// ShowDataGrid numbers the new line and DataGridPro_Text gives it input
						// cells.
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						
						Session["Event"]=null;
						break;
					}
					case "EditSave":
					{
						Session["Event"]=null;
						// On failure the top frame's form is submitted with EditSaveMiss. On
						// success the left frame is resubmitted and both main frames are sent to
						// the Show pages for the saved document number, which is index 1 of
						// Session["strMatter"].
						if(EditSave()==-1)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createnothing_top");//保存(回传)不成功返回错误信息
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createnothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1]) +"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1]) +"\"");
						}
						break;
					}
				}
			}
			//把隐含变量置为默认值
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		//转义SQL字符串中的单引号
		private string SqlText(string strValue)
		{
			// Doubles single quotes so that a value can sit inside a quoted SQL literal; for
			// example, ab'c becomes ab''c. A null input becomes an empty string.
			return strValue==null?"":strValue.Replace("'","''");
		}

		/// <summary>
		/// Removes the line whose number cell has the id "Name{i}Row0", the id DataGridPro_Text
		/// gives column 0, and then renumbers the remaining lines.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			// A table with one line or none is left as it is, so deleting never empties the grid.
			if(theDTable.Rows.Count<2)
				return;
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
		/// Writes a dialog's choice into the column named by the cell. Material and warehouse
		/// choices then go through DataGridPro_NumberToValue for checks and filled fields. Reason
		/// code and batch are stored as chosen, and afterwards the grid is re-rendered.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				//物料编号
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				//仓库编号
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				//原因码
				if("Name"+i.ToString()+"Row10"==strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
				if("Name"+i.ToString()+"Row6"==strLocation)
				{
					// The asterisk marker returned by the batch dialog is stored as an empty
					// batch.
					theDTable.Rows[i]["批号"]=strNumber=="**********"?"":strNumber;
				}
			}
			DataGridPro_Text();
		}

		/// <summary>
		/// Validates the single cell named by strLocation and fills its dependent fields, acting
		/// only on the matching row. A failed check alerts, clears the offending value or the whole
		/// row, and returns, which skips the later checks. The sections run in order (material,
		/// warehouse, batch, stock on hand, reason code), and one cell can enter several of them.
		/// For example, a warehouse change runs the warehouse, batch and stock checks.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation) // 处理
		{
			DBZenberia dbh=new DBZenberia();
			theDTable=(DataTable)ViewState["theDTable"];
			string strSQL="";
			
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				
				//物料编号-是否存在
				//目前当前相同批次的多条记录，有重复多选时，只能更改最后一条，以便更改时同时选择同一个物料
				if("Name"+i.ToString()+"Row1"==strLocation||"Name"+i.ToString()+"Row2"==strLocation)
				{
					// An emptied material clears every column of the row. ShowDataGrid later puts
					// the line number back.
					if(theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					//判断是否重复输入，可能性 另一行的仓库为“”
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						// Two lines clash when their material, warehouse and batch are all
						// non-empty and equal. The same test guards the warehouse and batch cells
						// below.
						if(theDTable.Rows[i]["批号"].ToString()!=""&&theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()
							&&theDTable.Rows[i]["仓库编号"].ToString()!=""&&theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString()
							&&theDTable.Rows[j]["物料编号"].ToString()!=""&&theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()
							&&i!=j)
						{
							theDTable.Rows[i]["物料编号"]="";
							i++;j++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					
					// A material whose control record has 使用状态 4 is refused, and its whole row is
					// cleared.
					strSQL="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'";
					if(dbh.ExecuteSelectCommand(strSQL," 物料档案_控制档案")>0)	//判断是否作废
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)// 不显示
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					
					// Only stock items (库存='S') are accepted. The found record supplies the row's
					// unit, default warehouse and auxiliary unit.
					strSQL="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'" ;
					if(dbh.ExecuteSelectCommand(strSQL,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					DataTable dt=dbh.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["单位"]=dt.Rows[0]["库存单位"];
					theDTable.Rows[i]["仓库编号"]=dt.Rows[0]["缺省仓库"];

					theDTable.Rows[i]["辅助单位"]=dt.Rows[0]["辅助单位"];

					strSQL="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(theDTable.Rows[i]["物料编号"].ToString())+"'" ;
					dbh.ExecuteSelectCommand(strSQL,"物料档案_控制档案_批次管理_辅助量控制");
					dt=dbh.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(dt.Rows.Count>0)
					{
						// A batch-managed material needs a real batch, so the asterisk marker is
						// removed. Other materials get the marker, which DataGridPro_Text shows as
						// a read-only cell and IFDataFull accepts.
						if(dt.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							if(theDTable.Rows[i]["批号"].ToString()=="**********")
								theDTable.Rows[i]["批号"]="";
						}
						else
							theDTable.Rows[i]["批号"]="**********";

						

						// With auxiliary control on, an empty 辅助量 becomes 0, which
						// DataGridPro_Text renders as an editable blank cell. With it off, 辅助量
						// becomes null and 辅助单位 is emptied, which gives a read-only cell.
						if(dt.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
								theDTable.Rows[i]["辅助量"]=0;
						}
						else
						{
							theDTable.Rows[i]["辅助量"]=System.DBNull.Value;
							theDTable.Rows[i]["辅助单位"]="";
						}


					}




				}

				//仓库编号-是否存在
				if("Name"+i.ToString()+"Row5"==strLocation)
					if(theDTable.Rows[i]["仓库编号"].ToString()!="")
				{
					//判断是否重复输入，可能性 另一行的仓库为“”
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						if(theDTable.Rows[i]["批号"].ToString()!=""&&theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()
							&&theDTable.Rows[i]["仓库编号"].ToString()!=""&&theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString()
							&&theDTable.Rows[j]["物料编号"].ToString()!=""&&theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()
							&&i!=j)
						{
							theDTable.Rows[i]["仓库编号"]="";
							j++;i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}

					// The user's employee number must appear in the warehouse's comma-separated
					// 负责人 list. Padding both sides with commas makes it a whole-item match, so E1
					// is not found in "E12,E3".
					strSQL="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(theDTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";
					if(dbh.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
				//批号
				if("Name"+i.ToString()+"Row6"==strLocation||"Name"+i.ToString()+"Row5"==strLocation)
				{
					// A batch is checked only when it is real, meaning neither empty nor the
					// asterisk marker.
					if(theDTable.Rows[i]["批号"].ToString()!=""&&theDTable.Rows[i]["批号"].ToString()!="**********")
					{
						//判断是否重复输入，可能性 另一行的仓库为“”
						for(int j=0;j<theDTable.Rows.Count;j++)
						{
							if(theDTable.Rows[i]["批号"].ToString()!=""&&theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString()
								&&theDTable.Rows[i]["仓库编号"].ToString()!=""&&theDTable.Rows[j]["仓库编号"].ToString()==theDTable.Rows[i]["仓库编号"].ToString()
								&&theDTable.Rows[j]["物料编号"].ToString()!=""&&theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()
								&&i!=j)
							{
								theDTable.Rows[i]["批号"]="";
								j++;i++;
								JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
								return;
							}
						}
					// Counts the stock records for this material, batch and warehouse. A count of
					// zero means the batch does not exist there, and the batch is cleared.
					strSQL=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
					dbh.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
					if((int)dbh.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
					{
						theDTable.Rows[i]["批号"]="";
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
						return ;
					}
						
					// Empties the result table that the stock query below fills again under the
					// same name.
					dbh.theDataSet.Tables["仓储库存_物料数量"].Clear();
					}
				}
				//已选物料编号、仓库编号和批号，判断库存余量
				if("Name"+i.ToString()+"Row5"==strLocation||"Name"+i.ToString()+"Row6"==strLocation||"Name"+i.ToString()+"Row7"==strLocation)
				{
					if(theDTable.Rows[i]["领料数量"].ToString()!="")
					{
						// A 现有量控制 value of 'N' for business 8101 turns the stock check off.
						strSQL="Select 现有量控制 From  系统数据_业务控制  where 业务编号='8101'";
						dbh.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
						if(dbh.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString()=="N")
							return;
						// An empty batch is looked up as the asterisk marker. When no stock row
						// exists, the available quantity stays 0.
						strSQL=string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()==""?"**********":theDTable.Rows[i]["批号"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
						double  douXYL=0;
						dbh.ExecuteSelectCommand(strSQL,"仓储库存_物料数量");
						if(dbh.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
							douXYL=(double)dbh.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						// 领料数量 holds the float stored by DataGridPro_TOtable. For example, with 5
						// on hand and 8 requested, the alert shows 5. The quantity is cleared only
						// when 批次更新 is 'Y'; otherwise it is kept after the alert.
						if(douXYL<(float)theDTable.Rows[i]["领料数量"])
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+theDTable.Rows[i]["物料编号"].ToString()+"”物料库存量只有："+douXYL.ToString());
							strSQL="Select 批次更新 From  系统数据_业务控制  where 业务编号='8101'";
							dbh.theDataSet.Tables["系统数据_业务控制"].Clear();
							dbh.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
							if(dbh.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								theDTable.Rows[i]["领料数量"]=System.DBNull.Value;
							}
						}
					}
				}
				if("Name"+i.ToString()+"Row10"==strLocation)
					if(theDTable.Rows[i]["原因码"].ToString()!="")
				{
					// An unknown reason code is cleared after the alert.
					strSQL="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(dbh.ExecuteSelectCommand(strSQL,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}





		//取出所有输入数据
		private void DataGridPro_TOtable()
		{
			// Copies every posted input back into the ViewState table, one grid item per table
			// row, and then validates the row whose cell is named in HiddenCommonLocation. Type
			// errors raise an alert but do not stop the loop.
			if(ViewState["theDTable"]==null)
				return;
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Form names follow the "Name{row}Row{column}" scheme used by DataGridPro_Text.
				theDTable.Rows[i]["物料编号"] =Request.Form["Name"+i.ToString()+"Row1"];
				theDTable.Rows[i]["生产订单号"] =Request.Form["Name"+i.ToString()+"Row2"];
				if(Request.Form["Name"+i.ToString()+"Row3"]!="")
					try
					{
						// A value that is not a number, or that lies outside the Int16 range,
						// raises an alert and leaves the previous 行号 in place.
						theDTable.Rows[i]["行号"] =Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row3"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");			
					}
				else
					theDTable.Rows[i]["行号"] =System.DBNull.Value;
				theDTable.Rows[i]["仓库编号"] =Request.Form["Name"+i.ToString()+"Row5"];

				// A row with no batch or with the marker takes the posted value as it is, and for
				// the read-only cell that value is the marker. A real batch that is posted back as
				// the marker is stored empty.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString()=="**********")
					theDTable.Rows[i]["批号"] =Request.Form["Name"+i.ToString()+"Row6"];
				else
					theDTable.Rows[i]["批号"] =Request.Form["Name"+i.ToString()+"Row6"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row6"];

				if(Request.Form["Name"+i.ToString()+"Row7"]!="")
					try
					{
						// A quantity of 0 is stored as null, so IFDataFull then reports it as
						// missing.
						theDTable.Rows[i]["领料数量"] =Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row7"]);
						if(theDTable.Rows[i]["领料数量"].ToString()=="0")
							theDTable.Rows[i]["领料数量"] =System.DBNull.Value;
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行领料数量类型出错，请重新输入！");			
						theDTable.Rows[i]["领料数量"] = System.DBNull.Value;
					}
				else
					theDTable.Rows[i]["领料数量"] =System.DBNull.Value;

				// An empty auxiliary input leaves a null 辅助量 as null and turns any other value
				// into 0. A controlled row therefore stays editable, and IFDataFull flags it.
				if(Request.Form["Name"+i.ToString()+"Row9"]!="")
					try
					{
						// A failed conversion raises an alert and keeps the previous 辅助量.
						theDTable.Rows[i]["辅助量"] =Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row9"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");					
					}
				else
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
					theDTable.Rows[i]["辅助量"] =0;
					
				theDTable.Rows[i]["原因码"] =Request.Form["Name"+i.ToString()+"Row10"];
				

				

				// Only the changed cell's row and column trigger validation. For example,
				// HiddenCommonLocation "Name1Row7" checks stock on the second line after its
				// quantity has been read.
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row7"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row10")
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
				}
			}
		}

		//和数据库数据绑定
		private void DataGridPro_Init(string strID)
		{
			// Replaces the captions with select expressions in grid column order, because
			// DataGridPro_Text reads theDTable by column index. The 序号 value read here is
			// overwritten by ShowDataGrid.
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
		

			
			// Joins the eleven expressions with commas after "select".
			string strShow="select   "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			strShow=strShow+","+strShowFileds[i];
			
			// Reads the lines of document strID under business 8101, taking 辅助单位 from 物料档案_数量档案.
			strShow=strShow+"  from  仓储库存_业务子表  left outer join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) where 仓储库存_业务子表.业务编号='8101' and  仓储库存_业务子表.单据编号='"+SqlText(strID)+"'";
			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strShow,"仓储库存_业务子表");
			theDTable=dbh.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			// Stored in ViewState so that each postback works on the same lines without querying
			// again.
			ViewState["theDTable"]=theDTable;
		}

		/// <summary>
		/// Writes 1..n into column 0 before binding. For example, after one of three lines is
		/// deleted, the two remaining lines show 1 and 2.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			for(int i=1;i<=DT.Rows.Count;i++)
				DT.Rows[i-1][0]=i;
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Rebinds the grid and then writes HTML into the cells. Column 0 gets the id
		/// "Name{i}Row{j}" and click handlers, and columns 0, 4 and 8 are shaded and keep their
		/// bound text. The other columns become text inputs named "Name{i}Row{j}" with HTML-encoded
		/// values, which DataGridPro_TOtable reads back by the same names.
		/// </summary>
		private void DataGridPro_Text()
		{
			//首先重新加载
			ShowDataGrid(theDTable);

			string strTemp="";
			//注明插入的位置到标签的ID属性
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strTemp="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strTemp);	
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					//用浅蓝背景色显示不能编辑的单元格:序号、单位和辅助单位
					switch(j)
					{
						case 0:
						case 4:
						case 8:
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightBlue;
							break;
						}
					}
					//物料编号
					if(j==1)
					{
						// The lookup columns (material, warehouse, real batch and reason code) get
						// change, double-click and focus handlers that receive their own cell
						// name.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strTemp,strTemp,strTemp);
					}
						//生产订单号
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\" type=\"text\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));						
					}
					//行号
					if(j==3)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  >",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));						
					}
					//仓库编号
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strTemp,strTemp,strTemp);
					}
					//批号
					if(j==6)
					{
						// A null batch or the marker renders a read-only input holding the marker,
						// so the marker is posted back. A real batch renders an editable lookup
						// input.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString()=="**********")
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strTemp,"**********");
						else
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strTemp,strTemp,strTemp);//Name+行号+Row+列号
					
					}
					//领料数量
					if(j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strTemp,strTemp);
					
					}
					//辅助量
					if(j==9)//辅助量
					{
						// A null 辅助量 means the material has no auxiliary control, and it gives a
						// read-only input. A stored 0 is shown blank in an editable input.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						else
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strTemp,theDTable.Rows[i][j].ToString()=="0"?"":Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
					//原因码
					if(j==10)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strTemp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strTemp,strTemp,strTemp);

					}
				}
		}

		//检查是否数据有空缺
		private bool IFDataFull()
		{
			// Returns true when the lines are incomplete and alerts the first problem found. A
			// line with a material must have a warehouse, a batch (the marker counts), a quantity
			// and, when 辅助量 is not null, a non-zero 辅助量. Lines without a material are ignored, and
			// if no line has one, the method also returns true.
			bool blNull=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					blNull=false;
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}					
					// An empty batch fails, while the marker passes.
					if(theDTable.Rows[i]["批号"].ToString()!="**********"&&theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["领料数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的领料数量不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value&&theDTable.Rows[i]["辅助量"].ToString()=="0")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
										
				}
			}
			if(blNull)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");//输入错误
			}
			return blNull;

		}

		
		//回传事件-保存
		private int  EditSave()
		{
			//添加明细数据前，判断输入数据是否完整
			if(IFDataFull())
				return -1;

			string strCostPrice="";//加权单位单价
			// Updates the header, deletes the old lines and inserts the current ones inside one
			// transaction on sqlConnection1. Any failure rolls back, closes the connection, alerts
			// and returns -1; after the commit the method returns 0.
			SqlCommand	myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;	

			// Index 1 is used as the 单据编号, index 2 as 单据日期 and index 3 as 业务单位.
			string[] strTemp=(string[])Session["strMatter"]; 

			sqlConnection1.Open();
			SqlTransaction myTrans=sqlConnection1.BeginTransaction();
			myCommand.Transaction=myTrans;
			// The header is updated first, then the old lines are deleted and rewritten, all in
			// one transaction.
			myCommand.CommandText=string.Format("update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where  业务编号='8101' and  单据编号='{4}'",SqlText(strTemp[2]),SqlText(strTemp[3]),System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),SqlText(strTemp[1]));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());
				return -1;
			}			
			//删除业务子表中原有数据
			myCommand.CommandText=string.Format("Delete  from 仓储库存_业务子表 where   业务编号='8101' and  单据编号='{0}'",SqlText(strTemp[1]));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this, "删除仓储库存_业务子表中记录出错，出错原因："+e.Message.ToString());
				return -1;
				
			}	
			// j numbers only the lines that are saved. For example, lines with materials A, none
			// and B are inserted as 行号 1 and 2.
			int j=1;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					// 领料数量 is written to both 数量 and 采购数量, and the table's 行号 goes to 采购订单行号. An
					// empty 行号 or 辅助量 becomes SQL null.
					myCommand.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('8101','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})",SqlText(strTemp[1]),j,SqlText(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString(),SqlText(theDTable.Rows[i]["物料编号"].ToString()),SqlText(theDTable.Rows[i]["单位"].ToString()),SqlText(theDTable.Rows[i]["仓库编号"].ToString()),theDTable.Rows[i]["领料数量"].ToString(),theDTable.Rows[i]["领料数量"].ToString(),"81","1",strCostPrice,SqlText(theDTable.Rows[i]["原因码"].ToString()),SqlText(theDTable.Rows[i]["批号"].ToString()),theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString());
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为："+e.Message.ToString());
						myTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					j++;
				}
			}
			myTrans.Commit();
			sqlConnection1.Close();
			return 0;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
		/// grid columns exist before Load runs.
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
			this.Init += new System.EventHandler(this.createnothing_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.createnothing_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Sets the grid options and adds eleven columns in the order that DataGridPro_Init and
		/// DataGridPro_Text rely on. Only 序号, 单位 and 辅助单位 are bound to data fields, and the rest
		/// are filled as HTML. The width list has one entry per column.
		/// </summary>
		private void createnothing_main_downEdit_Init(object sender, System.EventArgs e)
		{
			//设置控件属性

			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=DataGridPro.GridAlign.Full;

			DataGridPro1.PageSize=10000;//让页面显示所有内容
			DataGridPro1.szColumnsWidth="32,100,68,32,40,60,60,60,56,68,48";//设置列的宽度
		
			strShowFileds=new string[11];
			strShowFileds[0]="序号"	;
			strShowFileds[1]="物料编号";
			strShowFileds[2]="生产订单号";	
			strShowFileds[3]="行号";	
			strShowFileds[4]="单位";		
			strShowFileds[5]="仓库编号";	
			strShowFileds[6]="批号";	
			strShowFileds[7]="领料数量";	
			strShowFileds[8]="辅助单位";
			strShowFileds[9]="辅助量";	
			strShowFileds[10]="原因码";	
			


		
			//插入标题行

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bcolAdd=new BoundColumn();
				bcolAdd.HeaderText=strShowFileds[i];
				//序号、单位和辅助单位直接绑定数据字段
				if(i==8||i==4||i==0)
					bcolAdd.DataField=strShowFileds[i];

				//对必填项设置样式
				if(i==0||i==1||i==5||i==7)
					bcolAdd.HeaderStyle.CssClass="MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(bcolAdd);
			}
		}

		/// <summary>
		/// Writes the posted hidden-field values back into the page so they exist as form fields
		/// again. The script registered in Page_Load clears them on the client.
		/// </summary>
		private void createnothing_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]); 
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]); 

		}
	}
}
