/*
 * Runs an editable grid of receipt detail lines that are tied to approved production orders, and
 * saves them as business type 7101. The rows are held in a DataTable that lives in
 * ViewState["theDTable"] between postbacks. Each request copies the posted inputs back into that
 * table. The page then checks any looked-up cell against the database, opens chooser dialogs, and
 * renders every editable cell again as a raw HTML input named "Name{row}Row{column}". Control
 * passes through Session["Event"], Session["thingNumber"], ViewState["KindCommon"] and the
 * HiddenCommon and HiddenCommonLocation fields. The Init handler must build the grid columns and
 * strShowFileds before Page_Load runs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_main_downAdd 的摘要说明。
	/// </summary>
	public class completehave_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose inner theDataGrid gets its 14 columns in the Init handler; its item count
		/// drives the loops that read the posted inputs.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//datagrid列字段名称
		protected string[] strShowFileds;
		/// <summary>
		/// Working copy of the detail rows. Most methods load it again from ViewState["theDTable"].
		/// The AddRow and AddSave branches of Page_Load use whatever an earlier step in the same
		/// request loaded.
		/// </summary>
		protected System.Data.DataTable theDTable;


		//连接数据库
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//SQL字符串转义
		private static string SqlEscape(string strValue)
		{
			// A null input becomes an empty string, and each single quote is doubled so the value
			// stays inside a quoted SQL literal, e.g. ab'c becomes ab''c.
			return strValue==null?"":strValue.Replace("'","''");
		}

		private static string JsText(string strValue)
		{
			// Backslash is escaped first so the backslashes added by the later replacements are
			// not doubled again. Angle brackets become \x3c and \x3e so no tag text appears inside
			// the emitted script.
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		/// <summary>
		/// Order matters here: sign-in check, then filling or refreshing the table, then any
		/// pending chooser result or new chooser request, then the pending Session["Event"], then
		/// clearing the client's hidden fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")//未登录用户,用户登录失效
			{
				// Users without a session uid go to the login page, and nothing below runs.
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// On first load the page builds five empty rows and renders them. It also drops any
			// chooser result left in the session from before.
			if(!Page.IsPostBack)
			{
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
				
			else if(Session["thingNumber"] == null || ViewState["KindCommon"] == null)
			{
				// Posted inputs are read back only when no chooser result is waiting. When a
				// result is pending, the table comes straight from ViewState and the result is
				// written into it below.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}

							
			// A chooser result is pending when the dialog-opening branch has stored the target
			// cell in ViewState and Session["thingNumber"] now holds a value. Both are cleared
			// after use so the result is applied once.
			if(ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				// Dispatch is on the last four characters of the cell name. For example,
				// "Name2Row1" gives "Row1" and "Name2Row13" gives "ow13", which is why the
				// reason-code case is spelled that way.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":		//生产订单号		
					{ 
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					case "Row4":		//物料编号		
					{ 
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
						
					case "ow13":		//原因码		
					{ 
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;		
						ViewState["KindCommon"]=null;			
						break;
					}
					case "Row6":		//仓库编号
					{ 
						// For the warehouse cell the session value is a string array, and only its
						// first element is written into the cell.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),(string)((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
				}

			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
				// HiddenCommon carries the name of the cell whose chooser is wanted. The length
				// check keeps the four-character Substring in range.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":		//生产订单号	
					{ 
						// Remembering the cell in ViewState lets a later postback that finds
						// Session["thingNumber"] set write the chosen value into this exact cell.
						JSUtil.OpenDialog(this,"../Production/produce_choose.aspx", 600, 400,"completehave_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row4":		//物料编号
					{ 
						// The material chooser is limited to materials in the same 代用组号 as the
						// row's current 物料编号. The filter passes through Session["strWhere"], and
						// the dialog opens only when that group is found.
						theDTable=(System.Data.DataTable)ViewState["theDTable"];
						DBZenberia dbonline = new DBZenberia();
						//得到该物料的代用组号
						for(int i=0;i<theDTable.Rows.Count;i++)
						{
							// Only the row whose cell name matches exactly is used, e.g.
							// "Name3Row4" selects i = 3.
							if ("Name" + i.ToString() + "Row4" == Request["HiddenCommon"])
							{
								Session["strWhere"]="";
								dbonline.ExecuteSelectCommand("select 代用组号 from   物料档案_设计档案  where  物料编号='" +SqlEscape(theDTable.Rows[i]["物料编号"].ToString()) + "'","物料档案_设计档案");
								if (dbonline.theDataSet.Tables["物料档案_设计档案"].Rows.Count >0)
								{
									Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号   and  (使用状态 <> 4)  and  物料档案_设计档案.代用组号='"+SqlEscape(dbonline.theDataSet.Tables["物料档案_设计档案"].Rows[0]["代用组号"].ToString())+"' ) ";
									JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx", 580, 500,"completehave_main_downAdd");
									ViewState["KindCommon"]=Request["HiddenCommon"];		//Request["HiddenCommon"]格式:Name0Row4
								}
							}
						}
						break;
					}
						
					case "ow13":		//原因码
					{ 
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx", 240, 500,"completehave_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row6":		//仓库编号
					{ 
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx", 380, 500,"completehave_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
				}
			}


			// Each handled event is cleared from the session so it does not fire again on the next
			// postback.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
					{
						// HiddenCommonLocation names the selected 序号 cell (column 0), which is the
						// id DataGridPro_Text gives to the first cell of each row.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					}
					case "AddRow":
					{
						//添加新行
						theDTable.Rows.Add( theDTable.NewRow() );
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					}
					case "AddSave":
					{
						Session["Event"]=null;
						// On failure the top frame's form is submitted with AddSaveMiss. On
						// success the left frame is refreshed and the top and bottom frames are
						// pointed at the show pages for document number strMatter[1], which is
						// URL-encoded.
						if(AddSave()==-1)
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completehave_top");
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock( this,"parent.frames[\"frame_left\"].completehave_left.submit();\n "+
								"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx?strNumber=" + Server.UrlEncode( ((string[])Session["strMatter"])[1]) + "\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx?strNumber=" + Server.UrlEncode( ((string[])Session["strMatter"])[1]) + "\"");
						}
					break;
					}
				}
			}
			// The PreRender handler echoes the posted hidden values, and this script blanks them
			// on the client so the same command is not processed again on the next postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}


		/// <summary>
		/// Deletes the row whose 序号 cell matches strLocation, but always keeps at least one row.
		/// Re-binding afterwards renumbers 序号, so with five rows, deleting the second gives 1 to 4.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
			if(theDTable.Rows.Count<2)
				return;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row0" == strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					return;
				}
			}
		}

		/// <summary>
		/// Writes a chooser result into the matching cell of the row that strLocation names. Order
		/// and warehouse values then fill in or check their dependent fields through
		/// DataGridPro_NumberToValue.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row1" == strLocation)		//生产订单号
				{
					// An order result has the form "order.line". For example, "P001.3" gives 生产订单号
					// "P001" and 行号 3. If the line part does not parse, 行号 keeps its old value.
					theDTable.Rows[i]["生产订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						theDTable.Rows[i]["行号"]=int.Parse(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-1-strNumber.IndexOf(".")));					
					}
					catch{}
					
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name" + i.ToString() + "Row4" == strLocation)		//物料编号
				{
					theDTable.Rows[i]["变更后物料编号"]=strNumber;
				}
				if("Name" + i.ToString() + "Row6" == strLocation)		//仓库编号
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				// The full "Row13" suffix is compared here, unlike the four-character dispatch in
				// Page_Load.
				if("Name" + i.ToString() + "Row13" == strLocation)		//原因码
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
			}
			DataGridPro_Text();
		}

		/// <summary>
		/// Checks the cell that strLocation names and fills in the values that depend on it. On a
		/// bad value it alerts the user and blanks the offending field, and the material and
		/// warehouse checks also stop further processing.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia dbonline = new DBZenberia();
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
			string strSql;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)		//生产订单号
				{
					// Runs only when both the order number and the line number are present, so
					// editing either cell can trigger the lookup.
					if(theDTable.Rows[i]["生产订单号"].ToString()!="" && theDTable.Rows[i]["行号"].ToString()!="")
					{
						// 未交数量 is the ordered quantity minus the arrived quantity plus the
						// returned quantity, each treated as 0 when null. For example, 100 − 60 +
						// 5 = 45.
						strSql="Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0) as  未交数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ";
						strSql=String.Format(strSql,SqlEscape(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString());
						if(dbonline.ExecuteSelectCommand(strSql,"生产控制_已审订单")>0)
						{
							System.Data.DataTable dt=dbonline.theDataSet.Tables["生产控制_已审订单"];
							theDTable.Rows[i]["物料编号"]=dt.Rows[0]["物料编号"];
							theDTable.Rows[i]["单位"]=dt.Rows[0]["库存单位"];
							theDTable.Rows[i]["仓库编号"]=dt.Rows[0]["预入仓库"];
							theDTable.Rows[i]["制造数量"]=dt.Rows[0]["生产数量"];
							theDTable.Rows[i]["未交数量"]=dt.Rows[0]["未交数量"];
							theDTable.Rows[i]["辅助单位"]=dt.Rows[0]["辅助单位"];

							// The producing department is pushed into the top frame's textbox. The
							// value is escaped with JsText because it lands inside a single-quoted
							// script string.
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].completehave_main_topAdd.txtManufacturer.value='"+JsText(dbonline.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString())+"'");
							strSql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" +SqlEscape(theDTable.Rows[i]["物料编号"].ToString())+"'";
							dbonline.ExecuteSelectCommand(strSql,"物料档案_控制档案_批次管理_辅助量控制");
							dt=dbonline.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
							if(dt.Rows.Count>0)
							{
								// When batch control is on, the asterisk marker is cleared so the
								// user must type a batch number. When it is off, the marker is
								// stored, which renders the cell read-only and exempts it from the
								// empty check in IFDataFull.
								if(dt.Rows[0]["批次管理"].ToString().ToLower()=="true")
								{
									if(theDTable.Rows[i]["批号"].ToString()=="**********" || theDTable.Rows[i]["批号"]==System.DBNull.Value)
										theDTable.Rows[i]["批号"]="";
								}
								else
								{
									theDTable.Rows[i]["批号"]="**********";
								}
								// When auxiliary-quantity control is on, a missing value defaults
								// to 0. When it is off, the value becomes DBNull and the unit is
								// blanked, and a DBNull cell renders read-only.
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
						else
						{
							// An order line that is not found loses its 行号, and the alert shows a
							// 1-based row number.
							theDTable.Rows[i]["行号"]=System.DBNull.Value;
							JSUtil.Alert(this,"第 " + Convert.ToString(i+1) + " 行此生产单号不存在，请重新输入！");
						}
					}
				}
				if("Name" + i.ToString() + "Row4" == strLocation && theDTable.Rows[i]["变更后物料编号"].ToString()!="")		//物料编号
				{
					// The replacement material must exist, must not have 使用状态 4, and must share a
					// 代用组号 with the row's original 物料编号.
					strSql="SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号  and  使用状态<>4 and 物料档案_设计档案.物料编号='" + SqlEscape(theDTable.Rows[i]["变更后物料编号"].ToString())+ "' and 物料档案_设计档案.代用组号  in  (select 代用组号 from  物料档案_设计档案 where 物料档案_设计档案.物料编号='" + SqlEscape(theDTable.Rows[i]["物料编号"].ToString())+ "') ";
					if(dbonline.ExecuteSelectCommand(strSql," 物料档案_控制档案")<1)
					{
						JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行的物料编号已作废或不存在或不是同一组，请重新输入！");
						theDTable.Rows[i]["变更后物料编号"]="";
						return ;
					}
				}

				if("Name" + i.ToString() + "Row6" == strLocation && theDTable.Rows[i]["仓库编号"].ToString()!="")		//仓库编号
				{
					// Wrapping both the 负责人 list and the employee number in commas makes the LIKE
					// match whole entries only. For example, "12" matches ",3,12," but not
					// ",112,".
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlEscape(theDTable.Rows[i]["仓库编号"].ToString())+ "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlEscape(Session["uid"].ToString())+"')+',%')";
					if(dbonline.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return;
					}
				}
						
				if("Name" + i.ToString() + "Row13" == strLocation && theDTable.Rows[i]["原因码"].ToString()!="")		//原因码
				{
					  
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlEscape(theDTable.Rows[i]["原因码"].ToString())+ "'";
					if(dbonline.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		private  void DataGridPro_TOtable()
		{
			// Nothing is done before the table exists in ViewState.
			if(ViewState["theDTable"]==null)
				return;
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
			// Rows are addressed by grid item index, so the table and the grid must have the same
			// number of rows.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name" + i.ToString() + "Row1"];
				if(Request.Form["Name" + i.ToString() + "Row2"]!="")
				{
					try
					{
						// If the line number fails to convert, the user is alerted and the
						// previous 行号 stays.
						theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row2"]);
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
				theDTable.Rows[i]["变更后物料编号"]=Request.Form["Name" + i.ToString() + "Row4"];
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name" + i.ToString() + "Row6"];
				// While the batch cell is DBNull or holds the marker, the posted text is taken as
				// it is. Otherwise a posted marker becomes an empty string, so the user must enter
				// a real batch number.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
					theDTable.Rows[i]["批号"]=Request.Form["Name" + i.ToString() + "Row7"];
				else
					theDTable.Rows[i]["批号"]=Request.Form["Name" + i.ToString() + "Row7"]=="**********"?"":Request.Form["Name" + i.ToString() + "Row7"];
				if(Request.Form["Name" + i.ToString() + "Row10"]!="")
				{
					try
					{
						// A quantity of 0 is stored as DBNull, so it counts as missing when
						// saving.
						theDTable.Rows[i]["入库数量"]=Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row10"]);
						if(theDTable.Rows[i]["入库数量"].ToString()=="0")
							theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
					}
					catch
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行入库数量类型出错，请重新输入！");
					}
					// The quantity is cleared when no 未交数量 is known or when it is larger than
					// 未交数量. For example, with 45 outstanding, an entry of 50 is dropped and the
					// user is alerted.
					if(theDTable.Rows[i]["未交数量"].ToString()=="" ||
						(theDTable.Rows[i]["入库数量"].ToString()!="" && (double)theDTable.Rows[i]["入库数量"] > (double)theDTable.Rows[i]["未交数量"]))
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第 " + Convert.ToString(i+1) + " 行入库数量不能大于未交数量！");
					}
				}
				else
				{
					theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
				}
				if(Request.Form["Name" + i.ToString() + "Row12"]!="")
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row12"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else
				{
					// An empty auxiliary input becomes 0 only on rows where auxiliary control left
					// the value non-null. IFDataFull then rejects that 0.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
						theDTable.Rows[i]["辅助量"]=0;
				}
				theDTable.Rows[i]["原因码"]=Request.Form["Name" + i.ToString() + "Row13"];

				if(Request["HiddenCommonLocation"]!=null)
				{
					// If the cell last edited on the client belongs to this row and is a lookup
					// cell, it is checked again immediately.
					if(Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row1" ||
						Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row2" ||
						Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row4" ||
						Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row6" ||
						Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row13" )
					DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
				}
			}
		}

		//DataGrid的初始化
		private void DataGridPro_Init()
		{
			// The header names set in the Init handler are replaced with select expressions
			// aliased to the same names. The DataTable therefore gets column names that match the
			// grid, and its column types come from the database.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			// This assigns an empty-string value to a column named 变更后物料编号, which has no source
			// table.
			strShowFileds[4]="变更后物料编号=''";
			strShowFileds[5]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[6]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="生产控制_已审订单.生产数量 as  制造数量";
			strShowFileds[9]="coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
			strShowFileds[10]="仓储库存_业务子表.数量  as  入库数量";
			strShowFileds[11]="物料档案_数量档案.辅助单位";
			strShowFileds[12]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[13]="仓储库存_业务子表.原因码";
				
			// "top 0" returns only the column schema. The four tables are listed without join
			// conditions because no rows are ever read.
			string strSql="select top 0  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+ "," +strShowFileds[i];
			}
			strSql=strSql+"  from  仓储库存_业务子表,物料档案_数量档案,生产控制_已审订单,仓储库存_表变数量";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			theDTable=db.theDataSet.Tables["仓储库存_业务子表"];
			// Five blank rows are added to start with. AddRow appends more later.
			theDTable.Rows.Add( theDTable.NewRow() );
			theDTable.Rows.Add( theDTable.NewRow() );
			theDTable.Rows.Add( theDTable.NewRow() );
			theDTable.Rows.Add( theDTable.NewRow() );
			theDTable.Rows.Add( theDTable.NewRow() );
			ShowDataGrid(theDTable);
			ViewState["theDTable"]=theDTable;

		}

		//数据绑定
		private void ShowDataGrid(DataTable DT)
		{
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				// Writes a 1-based sequence into column 0 (序号) before binding, so the numbers
				// always follow the current row order.
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		//DataGridPro文本控件的显示
		private void DataGridPro_Text()
		{
			// Binds again and then replaces the cells with raw HTML. The input names,
			// "Name{i}Row{j}", are the keys that DataGridPro_TOtable, DataGridPro_InsertNumber and
			// DataGridPro_NumberToValue look for in the posted form.
			ShowDataGrid(theDTable);
			string StrTmp="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					StrTmp="Name" + i.ToString() + "Row" + j.ToString();
					if(j==0)
					{
						// The first cell of each row gets an id and click and blur handlers. This
						// id is what HiddenCommonLocation holds when DelRow runs.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick" ,"Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur" ,"Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id" , StrTmp);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
					}
					//是否可以编辑判断
					switch(j)
					{
						// Columns 0, 3, 5, 8, 9 and 11 are the data-bound display columns and get
						// no input. The blue background marks them as not editable.
						case 0:
						case 3:
						case 5:
						case 8:
						case 9:	
						case 11:	
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
							break;
						}
					}			 
					if(j==1)
					{	
						 
						// Editable cells call the page's client-side onchange, double-click and
						// focus handlers with their own cell name. Double-click is what sets
						// HiddenCommon for a chooser.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
							StrTmp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),StrTmp,StrTmp,StrTmp);
					}
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",
							StrTmp,theDTable.Rows[i][j].ToString(),StrTmp,StrTmp);
					}
					if(j==4)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
							StrTmp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),StrTmp,StrTmp,StrTmp);
					}
					if(j==6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
							StrTmp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),StrTmp,StrTmp,StrTmp);
					}
					if(j==7)
					{
						// A null batch number or the marker renders as a read-only input that
						// shows the marker.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",
								StrTmp,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\"  value=\"{1}\"  type=\"text\" >",
								StrTmp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
					}
					if(j==10)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",
							StrTmp,theDTable.Rows[i][j].ToString(),StrTmp,StrTmp);
					}
					if(j==12)
					{
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",
								StrTmp,theDTable.Rows[i][j].ToString());						
						}
						else
						{
							// An auxiliary quantity of 0 is shown as an empty box, so the user
							// sees the field as unfilled.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
								string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",
								StrTmp,(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString()));						
						}
				
					}
					if(j==13)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
							string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
							StrTmp,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),StrTmp,StrTmp,StrTmp);
					}

				}
			}
		}
		//检查表单数据是否输入完整
		private bool IFDataFull()
		{
			// Returns true when saving must be blocked. This happens either at the first missing
			// field on a row that has an order number, or when no row has an order number. Rows
			// without an order number are ignored.
			bool isEmpty=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					isEmpty=false;
					if(theDTable.Rows[i]["行号"].ToString()=="")
					{
						// The index is incremented just before returning so the message shows a
						// 1-based row number.
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的行号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的仓库编号不能为空，请输入！");
						return true;
					}
					// A row holding the marker has no batch requirement, so only a truly empty
					// batch number is rejected.
					if(theDTable.Rows[i]["批号"].ToString()!="**********" && theDTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["入库数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的入库数量不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString()=="0")
					{
						i++;
						JSUtil.Alert(this,"第" + i.ToString() + "行的辅助量不能为空，请输入！");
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
		private int AddSave()
		{
			// Returns −1 after an alert, and after rolling back when the transaction is open.
			// Returns 0 after a commit.
			if(IFDataFull())
				return -1;
			string strCurrent="";

			System.Data.SqlClient.SqlCommand objCommand=new System.Data.SqlClient.SqlCommand();
			objCommand.Connection=sqlConnection1;
			System.Data.SqlClient.SqlDataReader theReader;
			// The document header comes from the session: element 0 is a numbering prefix, element
			// 1 is the document number, and elements 2 and 3 are the date and business unit
			// written to the master row.
			string[] theMatter=(string[])Session["strMatter"];
					
			sqlConnection1.Open();
			System.Data.SqlClient.SqlTransaction objTrans=sqlConnection1.BeginTransaction();
			objCommand.Transaction=objTrans;
			//修改单据编号
			if(theMatter[0]!="")
			{
				// The document counter for this prefix is incremented inside the same transaction
				// as the inserts, so a rollback also undoes the increment.
				objCommand.CommandText=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7101' and  级数='2' and 前缀='{0}'",SqlEscape(theMatter[0]));
				try
				{
					objCommand.ExecuteNonQuery();
				}
				catch(Exception exp)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为：" + exp.Message.ToString());
					objTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}

			//插入主单
			objCommand.CommandText=string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('7101','{0}','{1}','{2}','OP','R','{3}','{4}','{5}','{6}')",
				SqlEscape(theMatter[1]),SqlEscape(theMatter[2]),SqlEscape(theMatter[3]),System.DateTime.Now.ToString(),SqlEscape(Session["uid"].ToString()),System.DateTime.Now.ToString(),SqlEscape(Session["uid"].ToString()));
			try
			{
				objCommand.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				objTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为：" + exp.Message.ToString());
				return -1;
			}

			//成本核算修改到批次表
			bool bBatch=false;
			// The 批次更新 flag for business type 7101 decides whether the stored procedure runs at
			// the end.
			objCommand.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='7101'";
			theReader=objCommand.ExecuteReader();
			if(theReader.Read() && theReader[0].ToString().ToUpper()=="Y")
			{
				bBatch=true;
			}
			// The reader must be closed before the same connection runs another command.
			theReader.Close(); 

			//循环插入子表
			int i=1;
			for (int j=0;j < theDTable.Rows.Count;j++)
			{
				if(theDTable.Rows[j]["生产订单号"].ToString()!="")
				{
					// The replacement material is saved when one was chosen; otherwise the
					// original 物料编号 is saved. The entered quantity fills both 数量 and 采购数量, and an
					// empty 行号 or 辅助量 becomes SQL null.
					objCommand.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7101','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})",
						SqlEscape(theMatter[1]),i,SqlEscape(theDTable.Rows[j]["生产订单号"].ToString()),theDTable.Rows[j]["行号"].ToString()==""?"null":theDTable.Rows[j]["行号"].ToString(),SqlEscape(theDTable.Rows[j]["变更后物料编号"].ToString()!=""?theDTable.Rows[j]["变更后物料编号"].ToString():theDTable.Rows[j]["物料编号"].ToString()),SqlEscape(theDTable.Rows[j]["单位"].ToString()),SqlEscape(theDTable.Rows[j]["仓库编号"].ToString()),theDTable.Rows[j]["入库数量"].ToString(),theDTable.Rows[j]["入库数量"].ToString(),"71","1",SqlEscape(strCurrent),SqlEscape(theDTable.Rows[j]["原因码"].ToString()),SqlEscape(theDTable.Rows[j]["批号"].ToString()),theDTable.Rows[j]["辅助量"].ToString()==""?"null":theDTable.Rows[j]["辅助量"].ToString());
					try
					{
						objCommand.ExecuteNonQuery();
					}
					catch(Exception exp)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + exp.Message.ToString());
						objTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					//仓储库存_表变数量处理
					objCommand.CommandText=string.Format("select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号='{0}' and  单据行号={1}",SqlEscape(theDTable.Rows[j]["生产订单号"].ToString()),theDTable.Rows[j]["行号"].ToString()==""?"null":theDTable.Rows[j]["行号"].ToString());
					// Keeps one 表变数量 row per order line and adds to its arrived quantity. For
					// example, 60 arrived plus 10 entered gives 70, which lowers 未交数量 in later
					// lookups.
					if((int)objCommand.ExecuteScalar()>0)
					{
						objCommand.CommandText=string.Format("update 仓储库存_表变数量  set   到货数量=coalesce(到货数量,0)+{0}  where  数据表名='生产控制_已审订单' and  单据编号='{1}' and  单据行号={2}",theDTable.Rows[j]["入库数量"].ToString(),SqlEscape(theDTable.Rows[j]["生产订单号"].ToString()),theDTable.Rows[j]["行号"].ToString()==""?"null":theDTable.Rows[j]["行号"].ToString());
					}
					else
					{
						objCommand.CommandText=string.Format("insert   into 仓储库存_表变数量 ( 到货数量,数据表名,单据编号,单据行号) values({0},'生产控制_已审订单','{1}',{2})",theDTable.Rows[j]["入库数量"].ToString(),SqlEscape(theDTable.Rows[j]["生产订单号"].ToString()),theDTable.Rows[j]["行号"].ToString()==""?"null":theDTable.Rows[j]["行号"].ToString());
					}
					try
					{
						objCommand.ExecuteNonQuery();
					}
					catch(Exception exp)
					{
						JSUtil.Alert(this,"对表操作失败！失败原因：" + exp.Message.ToString());
						objTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					i++;
				}
			}

			//如果表更新,更新数据库单据状态
			if(bBatch)
			{
				// The document number is passed as a parameter to pr_invAffirmSaved, still within
				// the transaction.
				objCommand.CommandText="exec pr_invAffirmSaved '7101', @docNo";
				objCommand.Parameters.Clear();
				objCommand.Parameters.AddWithValue("@docNo",theMatter[1]);
				try
				{
					objCommand.ExecuteNonQuery();
				}
				catch(Exception exp)
				{
					objTrans.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" + exp.Message.ToString());
					return -1;
				}
			}
					
			objTrans.Commit();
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
			this.Init += new System.EventHandler(this.completehave_main_downAdd_Init);
			this.PreRender+= new System.EventHandler(completehave_main_downAdd_PreRender);
		}
		#endregion

		private void completehave_main_downAdd_Init(object sender, System.EventArgs e)
		{
		
			// The page size is large enough that every entered row appears on one page.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			// One width for each of the 14 columns, in the same order as strShowFileds.
			DataGridPro1.szColumnsWidth="32,78,32,90,90,40,60,60,60,56,68,58,60,60";
		
			// Columns added in code are not kept between requests, so they are rebuilt here on
			// every request before Page_Load binds the grid.
			strShowFileds=new string[14];
			strShowFileds[0]="序号";
			strShowFileds[1]="生产订单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="变更后物料编号";
			strShowFileds[5]="单位";
			strShowFileds[6]="仓库编号";
			strShowFileds[7]="批号";
			strShowFileds[8]="制造数量";
			strShowFileds[9]="未交数量";
			strShowFileds[10]="入库数量";
			strShowFileds[11]="辅助单位";
			strShowFileds[12]="辅助量";
			strShowFileds[13]="原因码";
				
					
					

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn boundColumn1 = new System.Web.UI.WebControls.BoundColumn();
				boundColumn1.HeaderText=strShowFileds[i];
				switch(i)
				{
					case 0:
					case 3:
					case 5:
					case 8:
					case 9:		
					case 11:		
						// Only the display columns get a DataField. The editable columns are
						// filled with HTML by DataGridPro_Text.
						boundColumn1.DataField=strShowFileds[i];
						break;
				}
				if(i==0 || i==1 || i==2 || i==6 || i==10)
				{
					// The headers of the required columns (sequence, order, line, warehouse,
					// quantity) get the MustFillItem style.
					boundColumn1.HeaderStyle.CssClass="MustFillItem";				
				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn1);					
			}

		}

		private void completehave_main_downAdd_PreRender(object sender, System.EventArgs e)
		{

			// Echoes the posted cell names back as hidden fields, which the client-side code and
			// the clearing script in Page_Load work with.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}


	}
}
