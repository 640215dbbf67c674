/*
 * Runs the detail-line entry frame for a direct return document of business type 6303. The frame
 * is an editable grid whose rows live in a DataTable kept in ViewState between postbacks. On each
 * postback the posted inputs are copied back into that table, and either a just-edited cell is
 * checked against the material, unit, depot and reason-code tables, or a picker dialog is opened
 * and its result, returned later through Session["thingNumber"], is written into the cell. Other
 * frames request row deletion, row addition and saving through Session["Event"]. Saving reads the
 * header fields from Session["strMatter"] and writes the counter update, header, lines and
 * optional status change in one SQL transaction.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	/// 采购库存转换单
	/// </summary>
	/// 直接退货（业务编号 6303，无订单）的明细增加：写法同 directcomein_main_down，单据为退货单。
	public class directuntread_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Each cell is rendered as a raw input named "Name{row}Row{column}", and that name is how
		/// posted values, picker targets and deletions are mapped back to DTable rows and columns.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used only by AddSave for its transaction; the validation lookups go through DBZenberia
		/// instead.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//声明下边DataGrid中要显示的字段名
		protected string[] strShowFileds;
		/// <summary>
		/// Working detail table. DataGridPro_Init creates it and stores it in ViewState["DTable"];
		/// most other methods reload it from there before use.
		/// </summary>
		protected DataTable DTable;

		/// <summary>
		/// Order per request: check the login, load or restore the table, apply a pending picker
		/// result or open a picker, handle the Session event, then blank the hidden fields on the
		/// client.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An empty or missing uid sends the user to the login page, and Response.End stops the
			// rest of the request.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			UIUtil.ResetDataGridColumnWidth(DataGridPro1,95);
			// On the first load the page builds five blank rows, and any leftover picker result is
			// dropped so it is not applied to this page.
			if(!Page.IsPostBack)
			{
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"] = null;							
			}
				//下边的判断条件用于判断是否解决了回传数据的问题
			else if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
			{
				// Posted values are read back only when no picker result is pending; on the
				// postback that returns a dialog value, DataGridPro_InsertNumber works from the
				// ViewState table instead.
				DataGridPro_TOtable();
				DataGridPro_Text();
			}
			//处理公共对话框传回来的数据
			if(Session["thingNumber"]!=null && ViewState["KindCommon"]!=null)
			{
				// The last four characters pick the column, e.g. "Name2Row5" gives "Row5"; the
				// full string is passed on so the row can be found.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
						//物料选择
					case "Row1":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
						//仓库选择
					case "Row5":
						// The depot dialog returns a string array and only its first element is
						// used.
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
						//原因码选择
					case "Row7":
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"] = null;
						ViewState["KindCommon"] = null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
				// HiddenCommon carries a cell location such as "Name0Row1"; the length test keeps
				// Substring in range.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
						//产品物料选择
					case "Row1":
						// Restricts the goods picker to stock items whose control record is not in
						// 使用状态 4, the same status DataGridPro_NumberToValue rejects.
						Session["strWhere"] = "  物料档案_基本档案.库存='S'  and 物料档案_基本档案.物料编号 in " + 
							"(SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"goodsNumber_choose.aspx",580,500,"directuntread_main_downAdd");
						// Remembers which cell asked for the dialog, so the postback that carries
						// the result can route it through the switch above.
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
						//原因码选择
					case "Row7":
						JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"directuntread_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
						//仓库选择
					case "Row5":
						JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"directuntread_main_downAdd");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
			}
			//根据事件进行操作
			if(Session["Event"]!=null)
			{
				// Each branch clears Session["Event"] so the same request is not acted on twice.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// The location names a row-header cell, e.g. "Name3Row0".
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						// Appends a blank row; ShowDataGrid renumbers 序号 and rebinds, and
						// DataGridPro_Text then renders the inputs again.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddSave":
						// Cleared before saving so that each outcome below sets its own follow-up
						// event.
						Session["Event"] = null;
						if(AddSave()==-1)  //-1为插入记录有误
						{
							// On failure the top frame's form is resubmitted with the AddSaveMiss
							// event.
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directuntread_top");
						}
						else//成功
						{
							// On success the left frame is resubmitted, and the top and bottom
							// main frames are sent to the Show pages for document number
							// strMatter[1], URL-encoded.
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							JSUtil.ExecuteBlock(this,
								"parent.frames[\"frame_left\"].directuntread_left.submit();\n "+
								"parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx?strNumber="+
								Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");

							JSUtil.ExecuteBlock(this,
								"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx?"+
								"strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}
		
			// Blanks both hidden fields in the browser, so the next postback does not reopen the
			// same picker or recheck the same cell; PreRender has just written the posted values
			// back into them.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		#region 自定义明细列表区函数
		//删除一行明细
		//删除一行从行头传回的Location串
		private void DataGridPro_DelRow(string strLocation)
		{
			// At least one row always stays. Otherwise the row whose header id matches is removed,
			// e.g. "Name3Row0" removes the fourth row and ShowDataGrid renumbers the rest; a
			// location with no match changes nothing.
			DTable = (System.Data.DataTable)ViewState["DTable"];
			if(DTable.Rows.Count<2)
				return;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name"+i+"Row0"==strLocation)
				{
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		//在明细列表中插入一个编号
		private void DataGridPro_InsertNumber(string strLocation,String strNumber)
		{
			// Material and depot values are checked at once by DataGridPro_NumberToValue, which
			// may clear them or fill more cells; a reason code is stored as picked. The inputs are
			// then rendered again without a rebind.
			DTable = (System.Data.DataTable)ViewState["DTable"];
		
			for(int intRow=0;intRow<DTable.Rows.Count;intRow++)
			{
				if("Name"+intRow+"Row1"==strLocation)
				{
					DTable.Rows[intRow]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+intRow+"Row7"==strLocation)
				{
					DTable.Rows[intRow]["原因码"]=strNumber;
				}
				if("Name"+intRow+"Row5"==strLocation)
				{
					DTable.Rows[intRow]["调入仓库"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
			}
			DataGridPro_Text();
		}
		//根据物料编号，返回库存单位和调入仓库，并校验单位、仓库和原因码
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Checks the single cell named by strLocation. Material, depot and reason codes are
			// looked up by SQL literals built with SqlQuote; a failed check alerts and blanks the
			// cell, or the whole row for a material failure.
			DBZenberia HEX_dbcon=new DBZenberia();
			string strSql;
			DataTable DT;
			DTable = (System.Data.DataTable)ViewState["DTable"];
			
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//如果是物料编号
				if("Name"+i+"Row1"==strLocation)
				{
					//如果输入值为空则返回
					if(DTable.Rows[i][1].ToString()=="")
					{
						// A blank material empties every column of the row, 序号 included;
						// ShowDataGrid sets 序号 again on the next bind.
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}

					// Duplicate check across rows. If rows 0 and 2 both hold A100 and row 2 was
					// edited, then i=2 and j=0 match, j becomes 1, and the alert names row 1.
					for(int j=0;j<DTable.Rows.Count;j++)
					{
						if(DTable.Rows[j]["物料编号"].ToString()!="" && DTable.Rows[i]["物料编号"].ToString()==DTable.Rows[j]["物料编号"].ToString()
							&& i!=j)
						{
							DTable.Rows[i]["物料编号"]="";
							j++;
							JSUtil.Alert(this,"最新输入的物料编号与第"+j+"行物料编号重复，请重新输入！");
							return;
						}
					}

					// A material in 使用状态 4 is refused and its row emptied.
					strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";

					if(HEX_dbcon.ExecuteSelectCommand(strSql," 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					//根据物料编号找到库存单位

					strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位 "+
						"FROM 物料档案_基本档案 LEFT OUTER JOIN " +
						" 物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 "+
						"where  ( 物料档案_基本档案.库存='S' ) and  "+
						"物料档案_基本档案.物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'" ;

					// Only stock items (库存='S') pass. Because of the left join, a material with no
					// quantity record still passes but brings an empty unit. On success the unit
					// and the default depot are filled in, replacing any depot already in the row.
					if(HEX_dbcon.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					DT=HEX_dbcon.theDataSet.Tables["物料档案_基本档案_物料编号"];
					DTable.Rows[i]["库存单位"]=DT.Rows[0]["库存单位"];//赋值库存单位
					DTable.Rows[i]["调入仓库"]=DT.Rows[0]["缺省仓库"];
				}
				//如果是库存单位,判断正确性
				if("Name"+i+"Row4"==strLocation && DTable.Rows[i]["库存单位"].ToString()!="")
				{
					// The unit is accepted if it equals either the material's stock unit or its
					// purchase unit, which is why the same value fills both placeholders.
					strSql=string.Format("Select  库存单位,采购单位  from  物料档案_数量档案  where  物料编号='{0}' and (库存单位='{1}'  or  采购单位='{2}')",
						SqlQuote(DTable.Rows[i]["物料编号"].ToString()),SqlQuote(DTable.Rows[i]["库存单位"].ToString()),SqlQuote(DTable.Rows[i]["库存单位"].ToString()));
					if(HEX_dbcon.ExecuteSelectCommand(strSql,"物料档案_数量档案")<1)
					{
						JSUtil.Alert(this,"你输入的单位没有定义，请重新输入！");
						DTable.Rows[i]["库存单位"]="";
					}
				}
				//如果是调入仓库,判断正确性
				if("Name"+i+"Row5"==strLocation && DTable.Rows[i]["调入仓库"].ToString()!="")
				{
					// The depot must exist and the user's employee number must be one entry of its
					// comma-separated 负责人 list. Wrapping both sides in commas matches whole
					// entries: ",E01,E02," is like "%,E02,%", but "E0" finds nothing.
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号 " +
						" where 仓库编号='"+SqlQuote(DTable.Rows[i]["调入仓库"].ToString())+"' and "+
						"(','+负责人+',' like  '%,'+"+
						"(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')+',%')";
					if(HEX_dbcon.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["调入仓库"]="";
						return;
					}
					strSql="Select  top 1 物料编号 from  仓储库存_平均成本 where  仓库编号='"+SqlQuote(DTable.Rows[i]["调入仓库"].ToString())+
						"' and  物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";
					// A depot with no average-cost record for this material only raises a warning;
					// the depot stays in the row.
					if(HEX_dbcon.ExecuteSelectCommand(strSql,"仓储库存_平均成本")<1)
					{
						JSUtil.Alert(this,"物料仓库档无此物料！");
					}

				}

				//如果是输入原因码
				if("Name"+i+"Row7"==strLocation && DTable.Rows[i]["原因码"].ToString()!="")
				{
					// The reason code must exist in 基础信息_原因码表, or the cell is blanked.
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(DTable.Rows[i]["原因码"].ToString())+"'";
					if(HEX_dbcon.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"]="";
					}
				}

			}
		}
		//从服务器转换到DataTable(客户端向服务器传值后执行)
		private void DataGridPro_TOtable()
		{
			// Without a stored table there is nothing to copy the posted values into.
			if(ViewState["DTable"]==null)
			{
				return;
			}
			DTable = (System.Data.DataTable)ViewState["DTable"];
			// Grid items and DTable rows are assumed to have the same count and order.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Items[0].Cells.Count;j++)
				{
					// Columns 1, 2, 4, 5 and 7 are copied as text. Column 0 is the row number and
					// is not posted, and columns 3 and 6 are parsed below.
					if(j>0&&j<3||j>3&&j<6||j==7)
					{
						DTable.Rows[i][j]=Request.Form["Name"+i.ToString()+"Row"+j.ToString()];
					}
				}
				// The edited cell is checked right after its own row has been copied from the
				// form.
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row7"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4")
						 DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
				}
				if(Request.Form["name"+i.ToString()+"row3"]!="")
				{
					try
					{//采购订单行号
						// Int16 holds -32768 to 32767. "abc" or "40000" raises the alert and
						// leaves the earlier value in place.
						DTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["name"+i.ToString()+"row3"].ToString());
					}
					catch
					{
						JSUtil.Alert(this,"你输入的行号类型出错，请重新输入！");
					}
				}
				else
				{
					DTable.Rows[i]["行号"]=System.DBNull.Value;
				}
				if(Request.Form["name"+i.ToString()+"row6"]!="")
				{
					try
					{//数量
						// A quantity that fails to parse is cleared as well as reported.
						DTable.Rows[i]["数量"]=Convert.ToSingle(Request.Form["name"+i.ToString()+"row6"].ToString());
					}
					catch
					{
						JSUtil.Alert(this,"你输入的数量类型出错，请重新输入！");
						DTable.Rows[i]["数量"]=System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["数量"]=System.DBNull.Value;
				}
			}
		}
		//DataGridPro初始化
		private void DataGridPro_Init()
		{
			

			// The Init handler has already rewritten entries 0, 3 and 5, so this query selects 行号
			// as 序号, 采购订单行号 as 行号, and 调入仓库. "top 0" returns the columns with no rows, in the
			// index order 0 to 7 that DataGridPro_TOtable and DataGridPro_Text rely on.
			string strSql="select top 0  "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)  //生成哪些字段
				strSql+=","+strShowFileds[i];
			strSql+="  from  仓储库存_业务子表";
			DBZenberia HEXSqlcon=new DBZenberia();
			HEXSqlcon.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			DTable=HEXSqlcon.theDataSet.Tables["仓储库存_业务子表"];
			// The five blank rows are stored in ViewState for later postbacks.
			for(int i=0;i<5;i++)   //默认是显示5行
			{
				DTable.Rows.Add(DTable.NewRow());
			}
			ShowDataGrid(DTable);
			ViewState["DTable"]=DTable;
		}
		//DataGrid的Show
		private void ShowDataGrid(DataTable DT)
		{
			// Numbers 序号 from 1 to n in the current row order.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		//将DataGridPro的值显示为文本
		private void DataGridPro_Text()
		{
			// Replaces every cell's text with markup and does not rebind, so it must run after any
			// bind and read DTable in the same row order as the grid items.
			string strTeamp="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)   
				{
					//********************以下设置DataGridPro控件Cell中的属性**********************
					strTeamp="Name"+i.ToString()+"Row"+j.ToString();
					//给字段名那添加焦点设置
					if(j==0)
					{
						// The row-header id "Name{i}Row0" is the location that DataGridPro_DelRow
						// matches against.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strTeamp);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					//*************以下设置显示**********************************
					//设置第一列的样式
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;
					}

					//这里是显示出物料编号为双击选位置********************物料编号********************
					if(j==1)
					{
						// A light-yellow background marks the double-click picker cells (columns
						// 1, 5 and 7). Values are HTML-encoded so that quotes cannot break the
						// value attribute.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+
							Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+
							strTeamp+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+
							strTeamp+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+
							strTeamp+"')\">";
					}		
					//采购订单号*********************采购订单号********************
					if(j==2)
					{
						// Order number: a plain input that is only read back by
						// DataGridPro_TOtable.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\""+
							"  value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\">";
					}	
					//采购订单行号********************采购订单行号********************
					if(j==3)
					{
						// Order line number input, parsed as Int16 on the server.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\""+
							Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\"   Onblur=\"return DataGridPro_Onblur('"+
							strTeamp+"')\">";
					}
					//库存单位********************库存单位********************
					if(j==4)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center;\" value=\""+
							Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+
							strTeamp+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+
							strTeamp+"')\">";
					}
					//调入仓库********************调入仓库********************
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH:100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+
							Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+
							strTeamp+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+
							strTeamp+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+
							strTeamp+"')\">";
					}
					//数量********************数量********************
					if(j==6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" value=\""+
							Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\"   Onblur=\"return DataGridPro_Onblur('"+
							strTeamp+"')\">";
					}
					//原因码********************原因码********************
					if(j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+strTeamp+
							"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+
							Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+
							strTeamp+"')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('"+
							strTeamp+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+
							strTeamp+"')\">";
					}
				}
			}
		}

		#endregion

		#region 数据库处理函数
		//转义SQL字符串中的单引号
		private static string SqlQuote(string strValue)
		{
			// Doubles each single quote for use inside a SQL literal, e.g. O'Neil becomes O''Neil;
			// null becomes "".
			return strValue==null?"":strValue.Replace("'","''");
		}
		//保存处理
		private bool IFDataFull()
		{//校验明细数据，不完整时返回true
			
			// Returns true when the detail is incomplete or empty, and false when it can be saved.
			// A cell edited in this postback is checked first.
			if(Request["HiddenCommonLocation"]!=null && Request["HiddenCommonLocation"].ToString()!="")
				DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
			
			bool IFDataFull=true;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					IFDataFull=false;
					if(DTable.Rows[i]["库存单位"].ToString()=="")
					{
						// i is shifted to a 1-based row number for the message; the loop ends at
						// the return right after.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行库存单位不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[i]["调入仓库"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行仓库编号不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[i]["数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行数量不能为空，请输入！");
						return true;
					}

				}
			}
			// If no row has a material, the list counts as empty and saving is refused.
			if(IFDataFull)
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			return IFDataFull;
		}
		/// <summary>
		/// Returns 0 on success and -1 on any failure. Every write happens inside one transaction,
		/// so a failure rolls back the earlier steps.
		/// </summary>
		private int AddSave()
		{
			//数据验证
			if(IFDataFull() == true)
			{
				return -1;
			}
 			//处理成功为0,失败为-1；
			string[] strProduct={"",""};
			string strISJS="";
			SqlCommand mm=new SqlCommand();
			mm.Connection=sqlConnection1;
			// strMatter supplies [0] the number prefix, [1] the document number, [2] the document
			// date and [3] the business unit.
			string[] strMatter=(string[])Session["strMatter"];
			sqlConnection1.Open();
			SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			mm.Transaction=sqlTransaction;
			// The document counter is advanced only when a prefix was given.
			if(strMatter[0]!="")
			{
				mm.CommandText=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6303' and  级数='2' and 前缀='{0}'",SqlQuote(strMatter[0]));
				try
				{
					mm.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+e.Message.ToString());     
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}

			//从供应商中读取数据存入SHPcPrice
			string SHPcPrice="";
			// The business unit's currency name is looked up in the supplier file and copied onto
			// every line; it stays "" when there is no match.
			mm.CommandText="Select  货币名称 from  基础信息_供应商档案  where 供应商编号='"+SqlQuote(strMatter[3])+"'";
			SqlDataReader sqlReturnRead=mm.ExecuteReader();
			if(sqlReturnRead.Read())
				SHPcPrice=sqlReturnRead[0].ToString();
			sqlReturnRead.Close();

			//将主表写入数据库
			mm.CommandText=string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('6303','{0}','{1}','{2}','OP','S','{3}','{4}','{5}','{6}')",
				SqlQuote(strMatter[1]),SqlQuote(strMatter[2]),SqlQuote(strMatter[3]),System.DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()),System.DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()));
			// The header is written with status OP and 有无订单 'S', and creator and modifier both set
			// to the current user and time.
			try
			{
				mm.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());     
				return -1;
			}
			//明细表内容;
			//取得控制表中的批次更新状态
			bool UpdataStatus=false;
			// Only "Y", in any letter case, turns on the status step after the lines are written.
			mm.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='6303'";
			sqlReturnRead=mm.ExecuteReader();
			if(sqlReturnRead.Read() && sqlReturnRead[0].ToString().ToUpper()=="Y")
			{
				UpdataStatus=true;
			}
			sqlReturnRead.Close();
			//存储明细
			int m=1;
			// m counts only rows that have a material, so saved line numbers run 1..k with no gaps
			// even when blank rows sit between them.
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					//查看采购单位
					mm.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";
					sqlReturnRead=mm.ExecuteReader();
					if(sqlReturnRead.Read())
					{
						strProduct[0]=sqlReturnRead[0].ToString();
						strProduct[1]=sqlReturnRead[1].ToString();
					}
					sqlReturnRead.Close();
					// The ratio applies only when the line's unit is the purchase unit; otherwise
					// it is 1. With ratio 12 and quantity 2 in the purchase unit, 数量 becomes 24
					// and 采购数量 2; in any other unit both are 2.
					if(strProduct[0].Trim()!=DTable.Rows[i]["库存单位"].ToString().Trim())
					{
						strProduct[1]="1";
					}
					mm.CommandText="select  是否检验  from  质量检验_物料检验 where 物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";
					sqlReturnRead=mm.ExecuteReader();
					if(sqlReturnRead.Read())
					{
						strISJS=sqlReturnRead[0].ToString();
					}
					sqlReturnRead.Close();
					// 数量 gets the converted quantity and 采购数量 the entered one. 组号 is '63' and 影响成本
					// 'N', and 采购订单行号 becomes SQL null when the line-number cell is empty.
					mm.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,物料编号,采购订单号,库存单位,调入仓库,"+
						"数量,采购数量,组号,影响成本,采购库存比,货币名称,是否检验,原因码,采购订单行号)"+
						"values ('6303','{0}',{1},'{2}','{3}','{4}','{5}',{6},{7},'{8}','N',{9},'{10}','{11}','{12}',{13})",
						SqlQuote(strMatter[1]),
						m.ToString(),
						SqlQuote(DTable.Rows[i]["物料编号"].ToString()),
						SqlQuote(DTable.Rows[i]["采购订单号"].ToString()),
						SqlQuote(DTable.Rows[i]["库存单位"].ToString()),
						SqlQuote(DTable.Rows[i]["调入仓库"].ToString()),
						Convert.ToString(Convert.ToSingle(strProduct[1])*(double)DTable.Rows[i]["数量"]),
						DTable.Rows[i]["数量"].ToString(),
						"63",
						strProduct[1],
						SqlQuote(SHPcPrice),
						SqlQuote(strISJS),
						SqlQuote(DTable.Rows[i]["原因码"].ToString()),
						DTable.Rows[i]["行号"].ToString()==""?"null":DTable.Rows[i]["行号"].ToString()
						);
					// A failure here rolls back the header, the counter change and earlier lines.
					try
					{
						mm.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+e.Message.ToString() );     
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					m++;
				}
			}
			//取得控制表中的批次更新状态，判断是否更新单据状态
			if(UpdataStatus)
			{
				//状态变更处理
				mm.CommandText="exec pr_invAffirmSaved '6303', @docNo";
				// The document number is passed as a parameter; the clear drops any parameters
				// left on the shared command.
				mm.Parameters.Clear();
				mm.Parameters.AddWithValue("@docNo",strMatter[1]);
				try
				{
					mm.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					sqlTransaction.Rollback();
					sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());     
					return -1; 
				}
			}
			// The commit is reached only after the header, every line and the optional status step
			// have all succeeded.
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent subscribes the Init handler before base.OnInit raises Init, so the
		/// grid columns and strShowFileds are ready before Page_Load.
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
			this.Init += new System.EventHandler(this.directuntread_main_down_Init);
			this.PreRender += new System.EventHandler(this.directuntread_main_down_PreRender);
		}
		#endregion

		private void directuntread_main_down_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			//设置每列的宽度，字符间用逗号隔开，应与DataGridPro1中字段数目一致
			DataGridPro1.szColumnsWidth="32,100,80,40,58,60,68,60";
			//DataGridPro1中要显示的字段内容数组
			strShowFileds=new string[8];
			// These names first serve as column headers, in the column order used elsewhere on the
			// page.
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="采购订单号";
			strShowFileds[3]="行号";
			strShowFileds[4]="库存单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="数量";
			strShowFileds[7]="原因码";

			//根据设置的字段名生成列集合，如果不设置将使用默认生成的列（DataGrid的AutoGenerateColumns属性）
			BoundColumn boundColumn;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				boundColumn=new BoundColumn();
				boundColumn.HeaderText=strShowFileds[i];
				if(i==0)
				{
					// Only column 0 is bound to data; the other cells are written as inputs by
					// DataGridPro_Text.
					boundColumn.DataField=strShowFileds[i];
				}
				if(i==0||i==1||i==4||i==5||i==6)  
				{
					// MustFillItem marks columns 0, 1, 4, 5 and 6; material, unit, depot and
					// quantity are the ones IFDataFull enforces.
					boundColumn.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			// Rewritten only after the columns exist, so the headers keep their display names
			// while the DataGridPro_Init query reads the table's own columns under those names.
			strShowFileds[0]="行号 as 序号";
			strShowFileds[3]="采购订单行号 as  行号";
			strShowFileds[5]="调入仓库";
		}
		private void directuntread_main_down_PreRender(object sender, System.EventArgs e)
		{
			// Posts the hidden fields' values back to the browser, where the script queued in
			// Page_Load then blanks them.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
