/*
 * Runs the detail grid of a 6301 acceptance document. The rows live in a DataTable kept in
 * ViewState["DTable"]; each postback copies the posted INPUT values back into it and then renders
 * it again as hand-built INPUT elements named "Name{row}Row{col}". The hidden fields HiddenCommon
 * and HiddenCommonLocation carry the id of the cell that caused the postback.
 * Session["thingNumber"] brings a value chosen in a dialog back to the page, and Session["Event"]
 * selects adding a row, deleting a row or saving. AddSave writes the header and the lines in one
 * transaction, using the header values in Session["strMatter"]. The Init handler must run before
 * Page_Load, because it allocates strShowFileds and adds the grid columns.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class directtext_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the twelve column names when the Init handler runs. DataGridPro_Init then
		/// overwrites the same slots with SQL select expressions whose aliases equal those names.
		/// </summary>
		protected	String[] strShowFileds;
        /// <summary>
        /// Used only by AddSave, which opens this connection for the transaction and closes it on
        /// every return path after opening.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// The working grid table. Several methods reload it from ViewState["DTable"], which
		/// returns the same object during a request, so edits made here are the ones saved into
		/// ViewState.
		/// </summary>
		protected System.Data.DataTable DTable;
	
		//在此处放置用户代码以初始化页面
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			UIUtil.ResetDataGridColumnWidth(DataGridPro1, 472);

			// A first request builds the empty five-row table. It also clears any dialog result
			// left in Session so that a stale value is not applied.
			if(!Page.IsPostBack)
			{
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
			{
				DataGridPro_TOtable();
				DataGridPro_Text();
			}


			#region 对返回的Number值进行处理
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// Selects the case from the last four characters of the cell id. For example,
				// "Name3Row1" gives "Row1", "Name3Row11" gives "ow11" and "Name3Row5" gives
				// "Row5", so the Row1 and Row11 cells never share a case.
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
				case "Row1":
					//首先把返回的收货计划单号赋值给DTable
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					//把Session["thingNumber"]置空,避免重复调用
					Session["thingNumber"]=null;
					// Clearing both keys consumes the result, so a later postback does not write
					// the same number into the row again.
					ViewState["KindCommon"]=null;
					break;
				case "ow11":
					//首先把返回的原因码赋值给DTable
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
					//把Session["thingNumber"]置空,避免重复调用
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				// The warehouse dialog returns a string array; only its first element is written
				// into the cell.
				case "Row5":
					//首先把返回的仓库编号赋值给DTable
					//Session["thingNumber"]是数组
					DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),((String[])Session["thingNumber"])[0]);
					//把Session["thingNumber"]置空,避免重复调用
					Session["thingNumber"]=null;
					ViewState["KindCommon"]=null;
					break;
				}
			
			}
			else
				if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
				// Request["HiddenCommon"] holds the id of the cell that was double-clicked, and
				// the length check above keeps Substring in range. The chosen dialog is opened and
				// the cell id is kept in ViewState until the value comes back through
				// Session["thingNumber"] on a later postback.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
				case "Row1":
					//弹出"选择到货计划单"对话框
					Session["strWhere"]="仓储库存_采购记录.有无订单='S' and  coalesce(仓储库存_调整子表.检验维修,'')<>'Y' ";
					JSUtil.OpenDialog(this,"formAccept_choose.aspx",480,500,"directtext_main_downAdd");
					//在ViewState中记录所传回的行号位置以作它用
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				case "ow11":
					//弹出"选择原因码"对话框
					JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"directtext_main_downAdd");
					//在ViewState中记录所传回的行号位置以作它用
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				case "Row5":
					//弹出"选择到仓库档案"对话框
					JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"directtext_main_downAdd");
					//在ViewState中记录所传回的行号位置以作它用
					ViewState["KindCommon"]=Request["HiddenCommon"];
					break;
				}
			}

			#endregion


			#region 根据Session["Event"]来判断是"插入条目"还是"删除条目"或是"保存"
			//判断是插入还是删除
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					//删除一行
				case "DelRow":
					//先删除DTable中一列
					DataGridPro_DelRow(Request["HiddenCommonLocation"]);
					//再显示
					DataGridPro_Text();
					//把Session["Event"]置空,避免重复调用
					Session["Event"]=null;
					break;
				case "AddRow":
					// Adds a blank row to the ViewState table. ShowDataGrid renumbers the sequence
					// column, and DataGridPro_Text renders the inputs for the new row.
					DTable.Rows.Add(DTable.NewRow());
					//再显示
					ShowDataGrid(DTable);
					DataGridPro_Text();
					//把Session["Event"]置空,避免重复调用
					Session["Event"]=null;
					break;
				case "AddSave":
					//把Session["Event"]置空,避免重复调用
					Session["Event"]=null;
					//调用AddSave函数进行数据库操作
					//成功返回序列值
					if(AddSave()==-1)
					{
						Session["Event"]="AddSaveMiss";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directtext_top");
					}
					else
					{
						//把Session["Event"]置为"ShowAll"
						Session["Event"]="ShowAll";
						Session["EventArg"]="Yes{************}";
						//用JS来提交1号风景子页面所在的Form来刷新左侧导航框架的子页面
						JSUtil.ExecuteBlock( this, "parent.frames[\"frame_left\"].directtext_left.submit();\n"+
							" parent.frames[\"frame_main_top\"].location=\"directtext_main_topShow.aspx?strNumber="+
							Server.UrlEncode(((String[])Session["strMatter"])[1])+"\"");
						//用JS来提刷新底下的datagrid,即所在的子页面
						JSUtil.ExecuteBlock( this, "parent.frames[\"frame_main_down\"].location=\"directtext_main_downShow.aspx?strNumber="+
							Server.UrlEncode(((String[])Session["strMatter"])[1])+"\"");
					}
					break;
				}
			}
			#endregion

			//清空与行号相关的隐藏域的值,避免再次提交造成的重复调用
			JSUtil.ExecuteBlock( this, "document.all.HiddenCommon.value=\"\";\n"+
				" document.all.HiddenCommonLocation.value=\"\";");

		
		}


		#region 对Datagrid的操作

		/// <summary>
		/// Removes the row whose sequence cell id matches strLocation and then renumbers. At least
		/// one row is always kept. For example, "Name2Row0" removes index 2, and rows 1, 2, 4 and 5
		/// then show 1, 2, 3 and 4. If no id matches, nothing changes.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=(DataTable)ViewState["DTable"];

			//如果行数小于2则不能删除
			if(DTable.Rows.Count<2)
				return;

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//strLocation是出发删除的哪一行的隐藏域传回的Value
				if(("Name"+i.ToString()+"Row0")== strLocation)
				{
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable=(DataTable)ViewState["DTable"];

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//strLocation是出发返回查询的那一行单元格的位置
				if("Name"+i.ToString()+"Row1" == strLocation)
				{
					// The receipt dialog returns "number.line". For example, "R10.3" gives 收料单号
					// "R10" and 行号 3.
					DTable.Rows[i]["收料单号"]=strNumber.Substring(0,strNumber.IndexOf("."));

					// If the text after the dot is not a valid Int16, the row keeps its previous
					// line number.
					try
					{
						DTable.Rows[i]["行号"]=System.Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1));
					}
					catch
					{}
					//将Number转化为别的值
					DataGridPro_NumberToValue(strLocation);
				}
				// A warehouse number is checked by DataGridPro_NumberToValue. A reason code set
				// below is stored without that check on this path.
				if("Name"+i.ToString()+"Row5" == strLocation)
				{
					DTable.Rows[i]["仓库编号"]=strNumber;
					//将Number转化为别的值
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row11" == strLocation)
				{
					DTable.Rows[i]["原因码"]=strNumber;
				}
			}

			//最后显示
			DataGridPro_Text();
		}

		/// <summary>
		/// Checks the cell named by strLocation and fills the row from the database. It returns
		/// after the first failed check, having cleared the offending value and sent an alert. The
		/// Row1 and Row2 cells go through the receipt checks and the row fill, Row5 goes through
		/// the warehouse check, and Row11 goes through the reason code check.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia MyD=new DBZenberia();
			string strSqlCommand;

			//datagrid就是该页面上的Datagrid,DataGridName是其ID名称
			DTable=(DataTable)ViewState["DTable"];

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//strLocation是出发返回查询的那一行单元格的位置,Row0是序号列
				if("Name"+i.ToString()+"Row1" == strLocation || "Name"+i.ToString()+"Row2" == strLocation)
				{
					if(DTable.Rows[i]["收料单号"].ToString()=="")
					{
						// An empty receipt number clears every column of the row to DBNull,
						// including the sequence number, which ShowDataGrid restores on the next
						// render.
						for(int j=0;j<DTable.Columns.Count;j++)
							DTable.Rows[i][j]=System.DBNull.Value;
						return;
					}
					
					//行号为空直接返回
					if(DTable.Rows[i]["行号"].ToString()=="")
						return;

					//判断单号和行号是否重复了
					for(int j=0;j<DTable.Rows.Count;j++)
					{
						//不能和自己比
						if(j==i)
							continue;

						// Another row with the same receipt number and line number clears this
						// row's line number. The alert shows 1-based rows: a clash between indexes
						// 0 and 2 reads as rows 1 and 3.
						if(DTable.Rows[i]["收料单号"].ToString()==DTable.Rows[j]["收料单号"].ToString()
							&& DTable.Rows[i]["行号"].ToString()==DTable.Rows[j]["行号"].ToString())
						{
							//收料单号还是单号,但行号要修改,已判断了自己不等于自己的优先级最高,
							//所以出现的应该是自己和自己相同
							DTable.Rows[i]["行号"]=System.DBNull.Value;
							i=i+1;
							j=j+1;							
							JSUtil.Alert(this, "第"+i.ToString()+"行输入的收料单号和行号与第"+j.ToString()+ "行收料单号和行号重复，请重新输入！");
							return;
						}
					}

					//查找通知单是否存在
					strSqlCommand="select  单据编号  from    仓储库存_采购记录 where 有无订单='S' and  单据编号='{0}' and  单据行号={1}";
					strSqlCommand=string.Format(strSqlCommand,SqlQuote(DTable.Rows[i]["收料单号"].ToString()),DTable.Rows[i]["行号"].ToString());
							
					MyD.ExecuteSelectCommand(strSqlCommand,"仓储库存_采购记录");

					// No order-type 'S' purchase record for this number and line: both fields are
					// cleared so that the row is not saved.
					if(MyD.theDataSet.Tables["仓储库存_采购记录"].Rows.Count<1)
					{
						DTable.Rows[i]["收料单号"]="";
						DTable.Rows[i]["行号"]=System.DBNull.Value;
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行输入的收料单号不存在，请重新输入！");
						
						return;
					}

					//查找是否已转检验维修作业
					strSqlCommand="select coalesce(检验维修,'')  from 仓储库存_调整子表 where "
						+" 业务编号='6101' and  单据编号='{0}' and  行号={1} ";
					strSqlCommand=string.Format(strSqlCommand,SqlQuote(DTable.Rows[i]["收料单号"].ToString()),DTable.Rows[i]["行号"].ToString());
							
					MyD.ExecuteSelectCommand(strSqlCommand,"仓储库存_调整子表");

					//转检验原因为Y
					if(MyD.theDataSet.Tables["仓储库存_调整子表"].Rows.Count>0 && MyD.theDataSet.Tables["仓储库存_调整子表"].Rows[0][0].ToString()=="Y")
					{
						DTable.Rows[i]["行号"]=System.DBNull.Value;
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行收料单已转IQC作业！");
						
						return;
					}

					//根据收料单号和行号把采购记录中的有关数据传回
					strSqlCommand="Select  仓储库存_采购记录.仓库编号,仓储库存_采购记录.物料编号,仓储库存_采购记录.采购单位,"
						+"仓储库存_采购记录.供应商," 
						+"仓储库存_采购记录.货币名称,基础信息_供应商档案.供应商名称,"
						+"coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量,"
						+"物料档案_数量档案.辅助单位,物料档案_控制档案.批次管理,物料档案_控制档案.辅助量控制 "
						+"from 仓储库存_采购记录 "
						+"left outer join 基础信息_供应商档案 on (仓储库存_采购记录.供应商=基础信息_供应商档案.供应商编号) "
						+"left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 and "
						+"              仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号 and "
						+"  仓储库存_表变数量.数据表名='仓储库存_采购记录' ) " 
						+"LEFT OUTER JOIN "
						+"物料档案_数量档案 ON 仓储库存_采购记录.物料编号 = 物料档案_数量档案.物料编号 "
						+"LEFT OUTER JOIN "
						+"物料档案_控制档案 ON 仓储库存_采购记录.物料编号 = 物料档案_控制档案.物料编号 "
						+"where 	 "
						+"仓储库存_采购记录.单据编号='{0}' and  仓储库存_采购记录.单据行号={1} ";
					strSqlCommand=string.Format(strSqlCommand,SqlQuote(DTable.Rows[i]["收料单号"].ToString()),DTable.Rows[i]["行号"]);

					// Rows[0] is read below without a count check. The existence query above has
					// already found a record with the same number and line, and this query only
					// left-joins onto that table.
					MyD.ExecuteSelectCommand(strSqlCommand,"储库存_采购记录");

					System.Data.DataTable dt=MyD.theDataSet.Tables["储库存_采购记录"];

					int ncount=0;

					// ncount includes the current row, so the supplier and currency checks below
					// apply only once a second row holds a receipt number.
					for(int j=0;j<DTable.Rows.Count;j++)
					{
						if(DTable.Rows[j]["收料单号"].ToString()!="")
							++ncount;
					}

					// The stored supplier is compared with this record's supplier. For example, if
					// row 1 set supplier S1 and row 2 brings S2, row 2 is cleared. The check is
					// skipped when no earlier row has stored a supplier.
					if(ViewState["provider"]!=null &&  ncount>1 && ViewState["provider"].ToString()!=dt.Rows[0]["供应商"].ToString())
					{
						DTable.Rows[i]["收料单号"]="";
						DTable.Rows[i]["行号"]=System.DBNull.Value;
						i++;
						JSUtil.Alert(this, "    第"+i.ToString()+"行输入的收料单号中的供应商与别的收料单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						
						return;
					}
					if(ViewState["strMoney"]!=null && ncount>1 && ViewState["strMoney"].ToString()!=dt.Rows[0]["货币名称"].ToString())
					{
						DTable.Rows[i]["收料单号"]="";
						DTable.Rows[i]["行号"]=System.DBNull.Value;
						i++;
						JSUtil.Alert(this, "    第"+i.ToString()+"行输入的收料单号中的货币名称与别的收料单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
						
						return;
					}

					//物料编号
					DTable.Rows[i]["物料编号"]=dt.Rows[0]["物料编号"];
					//仓库编号
					DTable.Rows[i]["仓库编号"]=dt.Rows[0]["仓库编号"];
					//单位
					DTable.Rows[i]["单位"]=dt.Rows[0]["采购单位"];
					//在检量
					DTable.Rows[i]["在检量"]=dt.Rows[0]["在检量"];
					//辅助单位
					DTable.Rows[i]["辅助单位"]=dt.Rows[0]["辅助单位"];

					// Writes "supplier.name" into the top frame's supplier box. JsQuote escapes
					// the text because it sits inside a single-quoted JavaScript string.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].directtext_main_topAdd.txtManufacturer.value='"+JsQuote(dt.Rows[0]["供应商"].ToString()
						+"."+dt.Rows[0]["供应商名称"].ToString())+"'");

					// These are overwritten on every successful fill, so later rows are compared
					// with the most recent accepted row.
					ViewState["provider"]=dt.Rows[0]["供应商"].ToString();
					ViewState["strMoney"]=dt.Rows[0]["货币名称"].ToString();

					//调用查询判断是否批次管理及辅助量控制
					strSqlCommand="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlQuote(DTable.Rows[i]["物料编号"].ToString())+"'";

					MyD.ExecuteSelectCommand(strSqlCommand,"物料档案_控制档案_批次管理_辅助量控制");
					dt=MyD.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(dt.Rows.Count>0)
					{
						//如果是批次管理让用户输入
						if(dt.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							// A batch-managed item gets an empty, editable batch cell. Otherwise
							// the cell is set to the asterisk placeholder, which DataGridPro_Text
							// renders read-only and IFDataFull accepts as filled.
							if(DTable.Rows[i]["批号"].ToString()=="**********" || DTable.Rows[i]["批号"]==System.DBNull.Value)
								DTable.Rows[i]["批号"]="";
						}
						else
						{
							DTable.Rows[i]["批号"]="**********";
						}

						//如果是辅助量控制让用户输入
						if(dt.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
						{
							// The aux quantity becomes 0 instead of DBNull, because
							// DataGridPro_Text renders the cell editable only when it is not
							// DBNull.
							if(DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
								DTable.Rows[i]["验收辅助量"]=0;
						}
						else
						{
							// Without aux control the quantity is DBNull and the unit is blank,
							// which keeps the cell read-only and lets IFDataFull skip it.
							DTable.Rows[i]["验收辅助量"]=System.DBNull.Value;
							DTable.Rows[i]["辅助单位"]="";
						}
					}
				}
				
				//判断仓库是否存在
				if("Name"+i.ToString()+"Row5" == strLocation)
				{
					if( DTable.Rows[i]["仓库编号"].ToString()!="")
					{
						//判断是否在仓储库存_仓库编号表中存在并是否权限操作
						strSqlCommand="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlQuote(DTable.Rows[i]["仓库编号"].ToString())
							+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"
							+SqlQuote(Session["uid"].ToString())+"')+',%')";

						// The warehouse is cleared when ExecuteSelectCommand returns less than 1
						// for this query.
						if(MyD.ExecuteSelectCommand(strSqlCommand,"仓储库存_仓库编号")<1)
						{
							JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
							DTable.Rows[i]["仓库编号"]="";
							return;						
						}
					}
				}
				
				if("Name"+i.ToString()+"Row11" == strLocation)
				{
					if( DTable.Rows[i]["原因码"].ToString()!="")
					{
						//判断是否在基础信息_原因码表中存在
						strSqlCommand="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(DTable.Rows[i]["原因码"].ToString()) +"'";
						// An unknown reason code is cleared after the alert.
						if(MyD.ExecuteSelectCommand(strSqlCommand,"基础信息_原因码表")<1)
						{
							JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
							DTable.Rows[i]["原因码"]="";
						}
					}
				}
			
			}
		}
		
		/// <summary>
		/// 由Datagrid输入的文本内容把文本框里的值存储到DataTable中
		/// </summary>
		private void DataGridPro_TOtable()
		{
			//datagrid就是该页面上的Datagrid,DataGridName是其ID名称
			if(ViewState["DTable"]==null)
				return;
			// Copies the posted inputs of row i into DTable row i. The item, unit, in-inspection
			// quantity and aux unit columns are not read from the form; they come only from the
			// lookups in DataGridPro_NumberToValue.
			DTable=(DataTable)ViewState["DTable"];
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				//第一列是序号,不用写入
				//收料计划单号
				DTable.Rows[i]["收料单号"]=Request.Form["Name"+i.ToString()+"Row1"];
				//行号
				if(Request.Form["Name"+i.ToString()+"Row2"]!="")
				{
					try
					{
						// A line number that does not parse keeps the row's previous value, and
						// only an alert is sent.
						DTable.Rows[i]["行号"]=System.Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row2"]);
					}
					catch
					{
						JSUtil.Alert(this, "第"+System.Convert.ToString(i+1)+"行的行号类型出错，请重新输入！");
					}			
				}
				else
					DTable.Rows[i]["行号"]=System.DBNull.Value;
	
				//仓库编号
				DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row5"];
                //批号
				if(DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********")
				{
					// A read-only batch cell posts the placeholder back, so a row that holds the
					// placeholder or DBNull takes the posted value as is. An editable row turns a
					// typed placeholder into "".
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"];
				}
				else
				{
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row7"];
				}
				//验收数量
				if(Request.Form["Name"+i.ToString()+"Row8"]!="")
				{
					try
					{
						DTable.Rows[i]["验收数量"]=System.Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row8"]);

						//如果验收数量大于在检量不允许
						if(DTable.Rows[i]["在检量"].ToString()!="" && (double)DTable.Rows[i]["验收数量"]>(double)DTable.Rows[i]["在检量"])
						{
							DTable.Rows[i]["验收数量"]=System.DBNull.Value;
							JSUtil.Alert(this, "第 "+System.Convert.ToString(i+1)+" 行验收数量不能大于在检量，请重新输入！");
						}
					}
					catch
					{
						DTable.Rows[i]["验收数量"]=System.DBNull.Value;
						JSUtil.Alert(this, "第"+System.Convert.ToString(i+1)+"行验收数量类型出错，请重新输入！");
					}			
				}
				else
					DTable.Rows[i]["验收数量"]=System.DBNull.Value;	 

				//辅助量
				if(Request.Form["Name"+i.ToString()+"Row10"]!="")
				{
					try
					{
						DTable.Rows[i]["验收辅助量"]=System.Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row10"]);
					}
					catch
					{
						JSUtil.Alert(this, "第"+System.Convert.ToString(i+1)+"行验收辅助量类型型出错，请重新输入！");
					}			
				}
				else if(DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value)
					DTable.Rows[i]["验收辅助量"]=0;

				//原因码
				DTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row11"];

				//判断哪些单元格发生过改变
				//根据 Request["HiddenCommonLocation"]来判断,当select标记被改变时这个隐藏域才会有值，
				//否则被清空, 在Page_Load的最后被清空，注意注意
				if(Request["HiddenCommonLocation"]!=null)
				{
					//如果哪一个格中的内容被修改，直接调用DataGridPro_NumberToValue()函数
					if(Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row1"
						|| Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row2"
						|| Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row5"
						|| Request["HiddenCommonLocation"].ToString() == "Name"+i.ToString()+"Row11")
					{
						// Runs the lookup for the changed cell of this row. Rows after i still
						// hold their previous values at this point, so the duplicate check
						// compares against those values and not against what was just posted.
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}					
				
			}

		}


		/// <summary>
		/// 初始化datagrid，如果已经有有业务单位值通过后台调用选择框传回就用查询语句，否则用空表调用
		/// </summary>
		private void DataGridPro_Init()
		{
			// Each expression is aliased to the DataField set in the Init handler, so the bound
			// columns find their data by name.
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 收料单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			strShowFileds[4]="仓储库存_业务子表.库存单位 as 单位";
			strShowFileds[5]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]="coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)   as   在检量";
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";
			strShowFileds[8]="仓储库存_业务子表.采购数量  as  验收数量";
			strShowFileds[9]="物料档案_数量档案.辅助单位";
			strShowFileds[10]="仓储库存_业务子表.辅助量 as  验收辅助量";
			strShowFileds[11]="仓储库存_业务子表.原因码";


			// "top 0" over the comma-joined tables returns only the column schema. The loop runs
			// to GetUpperBound(0), which is 11, and appends every expression with a comma.
			string strSqlCommand="select top 0  " + strShowFileds[0];
			for (int i=1; i<=strShowFileds.GetUpperBound(0);i=i+1)
			{
				strSqlCommand = strSqlCommand + "," + strShowFileds[i];
			}
			strSqlCommand = strSqlCommand + "  from  仓储库存_业务子表,物料档案_数量档案,仓储库存_表变数量";
		
			DBZenberia MyD=new DBZenberia();
			MyD.ExecuteSelectCommand(strSqlCommand,"仓储库存_业务子表");
			DTable=MyD.theDataSet.Tables["仓储库存_业务子表"];
			//给DTable加上行数
			for(int i=0; i<5; i++)
			{
				DTable.Rows.Add(DTable.NewRow());
			}
			//再显示
			ShowDataGrid(DTable);
			ViewState["DTable"]=DTable;
		}
		/// <summary>
		/// 把DataTable绑定到Datagrid中显示
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			// Column 0 is renumbered 1..n on every bind. Three rows show 1, 2, 3 after any insert
			// or delete.
			for(int i=1; i<=DT.Rows.Count; i++)
			{ 
				DT.Rows[i-1][0] = i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// 把DataGrid中单元格的文本框用文本替换.
		/// </summary>
		private void DataGridPro_Text()
		{
			//根据DataTable绑定Datagrid,显示时时的Text值来自DataTable中
			ShowDataGrid(DTable);
		
		    //设置各单元格的输入框和颜色
			string strID;
			// Each cell is replaced with an INPUT whose name is "Name{i}Row{j}".
			// DataGridPro_TOtable reads these exact names on the next postback, so the two must
			// stay in step.
			for (int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{    
				for (int j=0; j<DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					strID = "Name"+i.ToString()+"Row"+j.ToString();
					//加上序号列的JS的onclick事件、颜色属性
					if (j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strID);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
					}
					switch(j)
					{
						//因为Datagrid在第一列上加了一行来显示序号，让第一列作为索引时要剔除，从第二列开始
						case 0:
						// Columns 0, 3, 4, 6 and 9 keep their bound text and get no input, so they
						// are display-only and are filled by lookups.
						case 3:
						case 4:
						case 6:
						case 9:
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;
							break;
					}
					if(j==1)
					{
						// The receipt, warehouse and reason cells have a change handler, a
						// double-click handler that posts for a dialog, and a focus handler, all
						// called with their cell id. Values are HTML-encoded before going into the
						// value attribute.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
							"<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							"value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"  " +
							" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  "+
							" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strID,strID,strID);
					}
					if(j==2)
					{
						
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
							"<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" "+
							"value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\" "+ "    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strID,strID);
					
					}
					if(j==5)
					{
						
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
							"<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							"value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"  " +
							" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  "+
							" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strID,strID,strID);
					
					}
					if(j==7)
					{
						// A placeholder or DBNull batch renders as a read-only input holding the
						// placeholder, and that placeholder is posted back.
						if(DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
								"<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" " +
								" readonly value=\"{1}\"   type=\"text\">",strID,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
								"<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" " +
								"value=\"{1}\"  type=\"text\">",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()));
						}
					}
					if(j==8)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
							"<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" "+
							"value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\">",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strID,strID);
					
					}
					if(j==10)
					{
						if(DTable.Rows[i]["验收辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
								"<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" " +
								"readonly value=\"{1}\"  type=\"text\">",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()));
						}						
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
								"<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" " +
								"value=\"{1}\"  type=\"text\">",strID,(DTable.Rows[i][j].ToString()=="0")?"":Server.HtmlEncode(DTable.Rows[i][j].ToString()));
						}
					}
					if(j==11)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(
							"<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" "+
							"value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"" +
							" title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  "+
							" OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strID,Server.HtmlEncode(DTable.Rows[i][j].ToString()),strID,strID,strID);
					
					}
				}
			}
		}


		/// <summary>
		/// 判断DataTable中是否填加满了
		/// </summary>
		/// <returns>如果是检验是否满了return true,返回去后不进行后台的添加操作，而用JS进行提示位置</returns>
		private bool IFDataFull()
		{
			// Returns true, which stops the save, at the first incomplete row that has a receipt
			// number, or when no row has one. Rows without a receipt number are ignored. Alerts
			// use 1-based row numbers.
			bool ifFull=true;

			for(int i=0; i<DTable.Rows.Count; i++)
			{	
				if(DTable.Rows[i]["收料单号"].ToString()!="")
				{
					ifFull=false;
					if(DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						
						return true;
					}
					
					//加了判断批号长度为10的情况
					if(DTable.Rows[i]["批号"].ToString()!="**********" && 	DTable.Rows[i]["批号"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的批号不能为空，请输入！");
						
						return true;
					}
					if(DTable.Rows[i]["验收数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的验收数量不能为空，请输入！");
						
						return true;
					}
						//验收辅助量，如果物料编号控制档案中没有"辅助量控制",我们不让用户输入验收辅助量和辅助单位,所以数值为System.DBNull.Value
					 if(DTable.Rows[i]["验收辅助量"]!=System.DBNull.Value && DTable.Rows[i]["验收辅助量"].ToString()=="0")
					{
						i++;
						JSUtil.Alert(this, "第"+i.ToString()+"行的验收辅助量不能为空，请输入！");
						
						return true;
					}
				}
			}			
			if(ifFull)
			{
				JSUtil.Alert(this, "明细列表不能为空，请输入！");
			}
			return ifFull;
		}


		#endregion

		/// <summary>
		/// 把字符串中的单引号转义后用于SQL语句
		/// </summary>
		private static string SqlQuote(string strValue)
		{
			// Doubles single quotes so a value fits inside a quoted SQL literal: O'Neil becomes
			// O''Neil. A null value becomes "".
			return strValue==null ? "" : strValue.Replace("'","''");
		}

		/// <summary>
		/// 把字符串转义后用于JS单引号字符串
		/// </summary>
		private static string JsQuote(string strValue)
		{
			// Backslashes are escaped first, so the backslashes added by the later replacements
			// are not doubled. For example, a'b becomes a\'b, and angle brackets become \x3c and
			// \x3e.
			return strValue==null ? "" : strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"")
				.Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		/// <summary>
		/// Returns 0 after the commit and -1 after a failed check or a rolled-back write.
		/// Session["strMatter"] supplies the values by position: [0] numbering prefix, [1] document
		/// number, [2] document date, [3] supplier, [4] invoice number, [5] invoice date or "".
		/// </summary>
		private int AddSave()
		{
			//先判断DataTable是不是空，是则写脚本弹出信息，不空则进行数据库操作
			if(IFDataFull())
				return -1;

			string[] strSearch_value = new string[2] {"",""};

			string strWPBZ="";

			System.Data.SqlClient.SqlCommand	myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=sqlConnection1;

			String[] thingNumber=(String[])Session["strMatter"];


			sqlConnection1.Open();
			// Every command below, including the readers, runs on this connection and in this
			// transaction.
			myCommand.Transaction=sqlConnection1.BeginTransaction();

            // Advances the document counter for the numbering prefix; an empty prefix skips it.
            // These statements share one transaction, so a failure before the commit leaves no
            // earlier writes in place.
            if (thingNumber[0] != "")
            {
                myCommand.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6301' and  级数='2' and 前缀='{0}'", SqlQuote(thingNumber[0]));

                try
                {
                    myCommand.ExecuteNonQuery();
                }
                catch (System.Exception e)
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + e.Message.ToString());
                    //关闭SQL Server的连接
                    myCommand.Transaction.Rollback();
                    this.sqlConnection1.Close();

                    return -1;
                }
            }

			// The header is stored with status 'OP' and order type 'S'. The creator and modifier
			// are both the current uid, with the current time.
			myCommand.CommandText = string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('6301','{0}','{1}','{2}','OP','S','{3}','{4}','{5}','{6}')", 
				SqlQuote(thingNumber[1]),SqlQuote(thingNumber[2]),SqlQuote(thingNumber[3]),DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()),DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()));

			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(System.Exception e)
			{
				//关闭SQL Server的连接
				myCommand.Transaction.Rollback();
				this.sqlConnection1.Close();

				JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());
				return -1;
			}


			//-----------如果系统数据_业务控制的批次更新字段是Y这表示验收时更新批次编号表,状态自动确认-------------
			bool isUpdateBatch=false;

			myCommand.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='6301'";
			System.Data.SqlClient.SqlDataReader	thisdatareader=myCommand.ExecuteReader();
			// The batch-update flag is compared without regard to case. Only its first row is
			// read.
			if(thisdatareader.Read() && thisdatareader[0].ToString().ToUpper()=="Y")
			{
				isUpdateBatch=true;
			}
			// Each reader is closed before the next command runs, because the connection cannot
			// take another command while a reader is open.
			thisdatareader.Close();

			//把税别传回
			string[] valueSearch=new string[5] {"","","","",""};
			//财务系统用得到
			myCommand.CommandText = string.Format("SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",DateTime.Now.Year.ToString(),DateTime.Now.Month.ToString(),DateTime.Now.Day.ToString(),SqlQuote(thingNumber[3]));
				
			thisdatareader=myCommand.ExecuteReader();
			if(thisdatareader.Read())
			{
				valueSearch[0]=thisdatareader["发票联式"].ToString();
				valueSearch[1]=thisdatareader["税别"].ToString();
				valueSearch[2]=thisdatareader["货币名称"].ToString();
				valueSearch[3]=thisdatareader["付款条件"].ToString();
				valueSearch[4]=thisdatareader["卖出汇率"].ToString();
			}
			thisdatareader.Close();


			// Line numbers of the saved document run 1, 2, 3 only over rows that have an item and a
			// receipt number, so blank grid rows leave no gaps.
			int i=1;
			for(int j=0; j<DTable.Rows.Count; j++)
			{ 
				if(DTable.Rows[j]["物料编号"].ToString()!="" && DTable.Rows[j]["收料单号"].ToString()!="")
				{
					//查询是否采购单位和库存单位是否为同一步单位
					myCommand.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+SqlQuote(DTable.Rows[j]["物料编号"].ToString())  +"'";			
					thisdatareader=myCommand.ExecuteReader();
					if(thisdatareader.Read())
					{
						strSearch_value[0]=thisdatareader[0].ToString();
						strSearch_value[1]=thisdatareader[1].ToString();
					}
					thisdatareader.Close();

					// The stock ratio (default 1 through coalesce) is kept only when the item's
					// purchase unit equals the row's unit; otherwise it is forced to 1.
					if(strSearch_value[0].Trim()!=DTable.Rows[j]["单位"].ToString().Trim())
						//库存采购系数
						strSearch_value[1]="1";

					myCommand.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,"+
						"物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, "+
						"原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )"+
						"values ('6301','"+
						SqlQuote(thingNumber[1])+"',"+i.ToString()+
						",'"+SqlQuote(DTable.Rows[j]["收料单号"].ToString())+
						"',"+(DTable.Rows[j]["行号"].ToString()==""?"null":DTable.Rows[j]["行号"].ToString())+
						",'"+SqlQuote(DTable.Rows[j]["物料编号"].ToString())+
						"','"+SqlQuote(DTable.Rows[j]["单位"].ToString())+
						"','"+SqlQuote(DTable.Rows[j]["仓库编号"].ToString())+
						"',"+System.Convert.ToString(System.Convert.ToSingle(strSearch_value[1])*(double)DTable.Rows[j]["验收数量"])+
						","+DTable.Rows[j]["验收数量"].ToString()+
						",'63','S','N',"+strSearch_value[1]+
						",'"+strWPBZ+
						"','"+SqlQuote(DTable.Rows[j]["原因码"].ToString())+
						"','"+SqlQuote(DTable.Rows[j]["批号"].ToString())+
						"',"+(DTable.Rows[j]["验收辅助量"].ToString()==""?"null":DTable.Rows[j]["验收辅助量"].ToString())+
						",'"+SqlQuote(thingNumber[4])+
						"','"+SqlQuote(valueSearch[1])+
						"','"+SqlQuote(valueSearch[0])+
						"','"+SqlQuote(valueSearch[2])+
						"','"+SqlQuote(valueSearch[3])+
						"',"+(valueSearch[4]==""? "null" : valueSearch[4])+
						"," + (thingNumber[5]==""?"null":"'"+SqlQuote(thingNumber[5])+"'")+
						")";
                
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(System.Exception e)
					{
						JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为："+e.Message.ToString());

						//关闭SQL Server的连接
						myCommand.Transaction.Rollback();
						this.sqlConnection1.Close();
						return -1;
					}

					//更新仓储库存_表变数量表的验收数量
					myCommand.CommandText=string.Format("update 仓储库存_表变数量 set  验收数量=coalesce(验收数量,0)+{0} where  "+
						"数据表名='仓储库存_采购记录'and  单据编号='{1}' and 单据行号={2}",DTable.Rows[j]["验收数量"].ToString(),SqlQuote(DTable.Rows[j]["收料单号"].ToString()),DTable.Rows[j]["行号"].ToString());

					// A failure here stops the save, so no line is stored without its accepted
					// quantity being added to the totals.
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(System.Exception e)
					{
						JSUtil.Alert(this, "更新仓储库存_表变数量表出错，出错原因为："+e.Message.ToString());

						//关闭SQL Server的连接
						myCommand.Transaction.Rollback();
						this.sqlConnection1.Close();
						return -1;
					}


					i++;
				}
			}


			//更新仓储库存_业务主表,状态为已确认
			if(isUpdateBatch)
			{
				// The document number is passed as a parameter here. The parameter list is cleared
				// first, because the same command object is reused for every statement.
				myCommand.CommandText="exec pr_invAffirmSaved '6301', @docNo";
				myCommand.Parameters.Clear();
				myCommand.Parameters.AddWithValue("@docNo",thingNumber[1]);

				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(System.Exception e)
				{
					//关闭SQL Server的连接
					myCommand.Transaction.Rollback();
					this.sqlConnection1.Close();

					JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());
					return -1;
				}
			}



			// The header, lines, quantity updates and optional confirmation all become visible
			// together at this commit.
			myCommand.Transaction.Commit();

			//关闭SQL Server的连接
			this.sqlConnection1.Close();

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
			this.Init += new System.EventHandler(this.directtext_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.directtext_main_downAdd_PreRender);

		}
		#endregion

		private void directtext_main_downAdd_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			// Gives one width for each of the twelve columns, in column order.
			DataGridPro1.szColumnsWidth = "32,68,32,80,40,60,60,60,60,56,68,48";
			strShowFileds=new string[12];
			strShowFileds[0]="序号";
			strShowFileds[1]="收料单号";
			strShowFileds[2]="行号";
			strShowFileds[3]="物料编号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="在检量";
			strShowFileds[7]="批号";
			strShowFileds[8]="验收数量";
			strShowFileds[9]="辅助单位";
			strShowFileds[10]="验收辅助量";
			strShowFileds[11]="原因码";
			// Header text and DataField are both the column name. Columns 0, 1, 2, 5 and 8 get the
			// MustFillItem header style.
			for (int i=0; i<=strShowFileds.GetUpperBound(0);i=i+1)
			{
				System.Web.UI.WebControls.BoundColumn col = new System.Web.UI.WebControls.BoundColumn();
				col.HeaderText = strShowFileds[i];
				col.DataField = strShowFileds[i];
				if(i==0 ||i==1 ||i==2 ||i==5 ||i==8 )
					col.HeaderStyle.CssClass = "MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(col); 
			}
		}

		private void directtext_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			// Writes back the posted hidden values, so the fields exist for the client script.
			// That script, sent from Page_Load, then blanks them.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
	
		}
	}
}
