/*
 * Lets a signed-in user edit the detail lines of one production receipt, a 仓储库存_业务子表 document with
 * 业务编号 '7101', in an editable grid. The first request loads the lines into a DataTable that is
 * kept in ViewState. Every postback copies the posted input values back into that table and checks
 * whichever cell changed against order, material, warehouse and reason-code tables. Commands reach
 * the page through the HiddenCommon and HiddenCommonLocation form fields and through the Session
 * keys Event, thingNumber and strMatter. A save rewrites the header row, replaces every detail
 * line and corrects the 到货数量 totals inside one transaction.
 */
namespace brametra.inventory.Complete
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;

	/// <summary>
	/// 生产入库编辑
	/// </summary>
	public class completehave_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Used only by EditSave, which opens it, runs every statement on one transaction and
		/// closes it on every return path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection( ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the fourteen column headers first; DataGridPro_Init then overwrites the same slots
		/// with SQL select expressions, so the two lists must keep the same order.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Points at the same DataTable object stored in ViewState["theDTable"], so row edits made
		/// through this field are what ViewState saves at the end of the request.
		/// </summary>
		protected DataTable theDTable;

		/// <summary>
		/// Escapes a value for a single- or double-quoted JavaScript string. Backslashes are
		/// doubled first so that later escapes are not doubled again; for example O'Brien becomes
		/// O\'Brien. Angle brackets become \x3c and \x3e so a value cannot end the surrounding
		/// script block.
		/// </summary>
		private static string JsText(string strValue)
		{
			return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page before any grid work is
			// done.
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}						
			if(!this.Page.IsPostBack)
			{			
				// The document number comes only from the query string; without it no table is
				// loaded and the grid stays empty.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				DataGridPro_Text();
				// Clears any leftover dialog selection so an earlier page's choice is not written
				// into this grid.
				Session["thingNumber"]=null;			
			}
			else
			{
				// Posted values are read back only when no dialog selection is pending; a pending
				// selection is applied to the ViewState table below, and the posted form was
				// already captured on the postback that opened the dialog.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
					
			}
			#region 添加编号

			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// Dispatches on the last four characters of the stored cell name. Two-digit
				// columns are cut short, so "Name2Row13" yields "ow13".
				switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row4":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "ow13":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row6":
						// For the warehouse dialog the session value is a string array, and its
						// first element is the chosen warehouse number.
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else
			{
				// Only a cell name longer than four characters is dispatched; the chosen cell is
				// remembered in ViewState["KindCommon"] so the next postback knows where the
				// selection belongs.
				if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
				{
					switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
						case "Row1":
							JSUtil.OpenDialog(this,"../Production/produce_choose.aspx",600,400,"completehave_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row4":
							theDTable=(DataTable)this.ViewState["theDTable"];						
							DBZenberia dbhexie=new DBZenberia();
							// Finds the row whose 变更后物料编号 cell raised the command, then looks up
							// that row's 代用组号.
							for(int i=0;i<theDTable.Rows.Count;i++)
							{
								if("Name"+i.ToString()+"Row4"==Request["HiddenCommon"])
								{
									Session["strWhere"]="";
									dbhexie.ExecuteSelectCommand("select 代用组号 from   物料档案_设计档案  where  物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'","物料档案_设计档案");
									// The chooser opens only when the current material has a 代用组号.
									// The filter left in Session["strWhere"] allows only materials
									// with 库存 'S', 使用状态 other than 4 and the same group. With no
									// group, no dialog opens and KindCommon stays unset.
									if(dbhexie.theDataSet.Tables["物料档案_设计档案"].Rows.Count>0)
									{
										Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号   and  (使用状态 <> 4)  and  物料档案_设计档案.代用组号='"+SqlQuote(dbhexie.theDataSet.Tables["物料档案_设计档案"].Rows[0]["代用组号"].ToString())+"' ) ";
										JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"completehave_main_downEdit");
										this.ViewState["KindCommon"]=Request["HiddenCommon"];
									}
								}
							}
							break;
						case "ow13":
							JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"completehave_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row6":
							JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"completehave_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					}
				}
			}
				
			#endregion
			#region 添加行
			// Row commands arrive through Session["Event"], and each branch clears it so the same
			// command does not run again on the next postback.
			if(Session["Event"]!=null)
			{			
				switch(Session["Event"].ToString())
				{			
					case "DelRow": //删除行
						// Removes the row named by HiddenCommonLocation and then re-renders the
						// inputs, which renumbers the remaining rows.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":// 添加行
						theDTable.Rows.Add(theDTable.NewRow());
						ShowDataGrid(theDTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						Session["Event"]=null;
						// On failure the top frame's form is resubmitted with EditSaveMiss. On
						// success the left frame is refreshed and both main frames load the Show
						// pages for document number strMatter[1], URL-encoded.
						if(EditSave()==-1)// 保存数据
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completehave_top");
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";	
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].completehave_left.submit();\n "+
								"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							// 跳转主显示页面
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
				
			}
			#endregion
			
			// Empties both hidden fields in the browser after each round trip, so a stale command
			// is not posted again.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
			
		}


		#region  删除一行数据
		/// <summary>
		/// Removes the row whose 序号 cell id, "Name{i}Row0", equals strLocation. It does nothing
		/// when fewer than two rows remain, so the grid always keeps at least one line.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)this.ViewState["theDTable"];
			if(theDTable.Rows.Count<2){return;}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					// ShowDataGrid renumbers 序号; deleting row 2 of 3 leaves the rows numbered 1
					// and 2.
					ShowDataGrid(theDTable);
					return;
				}
			}
			
		}
		#endregion

		#region  添加编号

		/// <summary>
		/// Writes a dialog selection into the column named by strLocation. Order and warehouse
		/// choices then go through DataGridPro_NumberToValue, so their dependent fields are filled
		/// and checked.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)//  操作按钮操作
		{
			theDTable=(DataTable)this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// An order selection has the form "order.line"; "A100.3" sets 生产订单号 to "A100"
					// and 行号 to 3. If the line part does not parse, 行号 keeps its old value.
					theDTable.Rows[i]["生产订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
					try
					{
						theDTable.Rows[i]["行号"]=int.Parse(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-1-strNumber.IndexOf(".")));
					}
					catch{}
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row4"==strLocation)
				{
					theDTable.Rows[i]["变更后物料编号"]=strNumber;
				}
				if("Name"+i.ToString()+"Row6"==strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row13"==strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
					
			}
			DataGridPro_Text();

		}

		#endregion
		#region  把编号转化为相关的值

		/// <summary>
		/// Fills or checks the fields tied to the changed cell, using its "Name{i}Row{j}" name. It
		/// reads the ViewState table itself, so it can be called from both the selection path and
		/// the form-reading path.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia dbhexie=new DBZenberia();
			theDTable=(DataTable)this.ViewState["theDTable"];
			DataTable dtemp;
			string strCommon;
			for(int i=0; i<theDTable.Rows.Count; i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation||"Name"+i.ToString()+"Row2"==strLocation)
				{
					// The lookup runs only when both the order number and the line are filled.
					if(theDTable.Rows[i]["生产订单号"].ToString()!="" && theDTable.Rows[i]["行号"].ToString()!="")
					{
						// 未交数量 is 生产数量 less 到货数量 plus 退货数量1; for example 100 - 60 + 5 gives 45.
						// This value later caps 入库数量 in DataGridPro_TOtable.
						strCommon=string.Format("Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0) as  未交数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ",SqlQuote(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString());
						if(dbhexie.ExecuteSelectCommand(strCommon,"生产控制_已审订单")>0)
						{
							dtemp=dbhexie.theDataSet.Tables["生产控制_已审订单"];
							theDTable.Rows[i]["物料编号"]=dtemp.Rows[0]["物料编号"];
							theDTable.Rows[i]["单位"]=dtemp.Rows[0]["库存单位"];
							theDTable.Rows[i]["仓库编号"]=dtemp.Rows[0]["预入仓库"];
							theDTable.Rows[i]["制造数量"]=dtemp.Rows[0]["生产数量"];
							theDTable.Rows[i]["未交数量"]=dtemp.Rows[0]["未交数量"];
							theDTable.Rows[i]["辅助单位"]=dtemp.Rows[0]["辅助单位"];
							// The order's 生产部门 is pushed into the header frame's txtManufacturer
							// box.
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].completehave_main_topEdit.txtManufacturer.value='"+JsText(dbhexie.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString())+"'");
							strCommon="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";
							dbhexie.ExecuteSelectCommand(strCommon,"物料档案_控制档案_批次管理_辅助量控制");
							dtemp=dbhexie.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
							if(dtemp.Rows.Count>0)
							{
								// For a batch-managed material a placeholder or null 批号 becomes
								// empty so it must be typed in. Otherwise the starred placeholder
								// is stored, which DataGridPro_Text renders read-only and
								// IFDataFull accepts.
								if(dtemp.Rows[0]["批次管理"].ToString().ToLower()=="true")
								{
									if(theDTable.Rows[i]["批号"].ToString()=="**********"||theDTable.Rows[i]["批号"]==System.DBNull.Value)
									{theDTable.Rows[i]["批号"]="";}
								}
								else
								{
									theDTable.Rows[i]["批号"]="**********";							
								}	
								// When 辅助量 is tracked, a null becomes 0 so the grid shows an
								// editable box. When it is not tracked, the value is nulled and
								// 辅助单位 cleared, which makes the box read-only.
								if(dtemp.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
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
						else
						{
							// An unknown order or line clears 行号, so IFDataFull blocks saving
							// until a valid line is entered.
							theDTable.Rows[i]["行号"]=System.DBNull.Value;
							JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行此生产单号不存在，请重新输入！");
						}
					}
				}
				if("Name"+i.ToString()+"Row4"==strLocation&&theDTable.Rows[i]["变更后物料编号"].ToString()!="")//  判断物料编号是否存在
				{
					// The replacement material must be in use (使用状态 not 4) and share a 代用组号 with
					// the row's current 物料编号. If it fails, the value is cleared and the method
					// returns at once, so later rows are not checked.
					strCommon="SELECT 物料档案_控制档案.物料编号  FROM 物料档案_控制档案,物料档案_设计档案  WHERE 物料档案_控制档案.物料编号=物料档案_设计档案.物料编号  and  使用状态<>4 and 物料档案_设计档案.物料编号='"+SqlQuote(theDTable.Rows[i]["变更后物料编号"].ToString())+"' and 物料档案_设计档案.代用组号  in  (select 代用组号 from  物料档案_设计档案 where 物料档案_设计档案.物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"') ";
					if(dbhexie.ExecuteSelectCommand(strCommon," 物料档案_控制档案")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废或不存在或不是同一组，请重新输入！");
						theDTable.Rows[i]["变更后物料编号"]="";
						return;
					}
				}

				if("Name"+i.ToString()+"Row6"==strLocation&&theDTable.Rows[i]["仓库编号"].ToString()!="") //  判断仓库编号是否正确
				{
					// Both the 负责人 list and the user's 员工编号 are wrapped in commas. "E01,E07"
					// becomes ",E01,E07," and matches '%,E07,%' only as a whole entry, so only
					// warehouses that list the current user pass.
					strCommon="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlQuote(theDTable.Rows[i]["仓库编号"].ToString())+"'"+" and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlQuote(Session["uid"].ToString())+"')+',%')";
					if(dbhexie.ExecuteSelectCommand(strCommon,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";				
						return;							
					}
				}
				if("Name"+i.ToString()+"Row13"==strLocation&&theDTable.Rows[i]["原因码"].ToString()!="") //  判断原因码是否正确
				{
					strCommon="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(dbhexie.ExecuteSelectCommand(strCommon,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";
					}
				}


			}

		}

		#endregion

		#region  数据转换drid datatable
		/// <summary>
		/// Copies the posted input values of each grid row back into the ViewState table, checking
		/// each number. It then reruns DataGridPro_NumberToValue for the cell named in
		/// HiddenCommonLocation.
		/// </summary>
		private void DataGridPro_TOtable()
		{
            // No stored table means nothing was loaded, for example on a first request without
            // strNumber.
            if (this.ViewState["theDTable"] == null)
                return;
			theDTable=(DataTable)this.ViewState["theDTable"];		
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count; i++)
			{
				theDTable.Rows[i]["生产订单号"]=Request.Form["Name"+i.ToString()+"Row1"];//  Request动态传值
				if(Request.Form["Name"+i.ToString()+"Row2"]!="")
				{
					try
					{
						// A 行号 that does not parse raises an alert and keeps the previous value;
						// an empty input stores null.
						theDTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["Name"+i.ToString()+"Row2"]);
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
				theDTable.Rows[i]["变更后物料编号"]=Request.Form["Name"+i.ToString()+"Row4"];	
				theDTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row6"];	
				// When the row currently holds the placeholder or null, the read-only input posts
				// the placeholder back unchanged. For an editable batch, a posted placeholder is
				// turned into an empty string.
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value||theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"];
				}
				else
				{
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row7"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row7"];
				}
				if(Request.Form["Name"+i.ToString()+"Row10"]!="")
				{
					try
					{
						theDTable.Rows[i]["入库数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row10"]);
						// Zero is treated as no quantity and stored as null, which IFDataFull then
						// reports as missing.
						if(theDTable.Rows[i]["入库数量"].ToString()=="0")
						{
							theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						}
					}
					catch
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行入库数量类型出错，请重新输入！");
					}
					// A quantity above 未交数量, or any quantity while 未交数量 is unknown, is cleared;
					// with 未交数量 45, entering 50 is rejected.
					if(theDTable.Rows[i]["未交数量"].ToString()==""||theDTable.Rows[i]["入库数量"].ToString()!=""&&(double)theDTable.Rows[i]["入库数量"]>(double)theDTable.Rows[i]["未交数量"])
					{
						theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行入库数量不能大于未交数量！");
					}
				}
				else
				{
					theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
				}
				if(Request.Form["Name"+i.ToString()+"Row12"]!="")
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row12"]);
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");
					}
				}
				else if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"]=0;				
				}
				theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row13"];

				// Only order, line, material, warehouse and reason cells trigger the follow-up
				// lookup.
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row13")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}

		}
		#endregion
		#region  初始

		/// <summary>
		/// Loads the detail lines of document strID into the grid and ViewState. The select list is
		/// built from strShowFileds, so result column j lines up with grid column j, and
		/// DataGridPro_Text relies on this when it reads Rows[i][j].
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			strShowFileds[0]="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[2]="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[3]="仓储库存_业务子表.物料编号";
			// Produces an always-empty 变更后物料编号 column that is filled only by a dialog selection or
			// typing.
			strShowFileds[4]="变更后物料编号=''";
			strShowFileds[5]="仓储库存_业务子表.库存单位 as 单位";	
			strShowFileds[6]="仓储库存_业务子表.调入仓库 as  仓库编号";	
			strShowFileds[7]="仓储库存_业务子表.批次编号  as   批号";	
			strShowFileds[8]="生产控制_已审订单.生产数量 as  制造数量";
			// This document's own 数量 is added back, so the line is not counted against itself.
			// With 生产数量 100, 到货数量 60 including this document's 20, and no returns, 未交数量 is 60.
			strShowFileds[9]="coalesce(仓储库存_业务子表.数量,0)+ coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";	
			strShowFileds[10]="仓储库存_业务子表.数量  as  入库数量";
			strShowFileds[11]="物料档案_数量档案.辅助单位";
			strShowFileds[12]="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[13]="仓储库存_业务子表.原因码";	
			string strCommon="select   "+strShowFileds[0];

			for(int i=1; i<=strShowFileds.GetUpperBound(0);i++)
			{
				strCommon+=","+strShowFileds[i];
			}
			strCommon+="  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join  生产控制_已审订单 on (生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号 and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join  仓储库存_表变数量 on(仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') where  仓储库存_业务子表.业务编号='7101'  and 仓储库存_业务子表.单据编号='"+SqlQuote(strID)+"'";
			DBZenberia dbhexie=new DBZenberia();
			dbhexie.ExecuteSelectCommand(strCommon,"仓储库存_业务子表");
			theDTable=dbhexie.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			this.ViewState["theDTable"]=theDTable;
		}

		#endregion
		#region 绑定数据表到表中
		// 绑定数据表到表中
		private void ShowDataGrid(DataTable DT)
		{			
			// Column 0 is 序号; it is rewritten 1..n before every bind, so gaps left by deletions
			// disappear.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion


		#region 自定义列表
		/// <summary>
		/// Rebinds the table and replaces the editable cells with raw INPUT elements named
		/// "Name{i}Row{j}". Those names are what DataGridPro_TOtable reads from Request.Form and
		/// what the HiddenCommon suffix checks match, so the naming must stay in step with both.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strName;// 控件名
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strName="Name"+i.ToString()+"Row"+j.ToString();
					#region 第0列  自动增加
					if(j==0)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("id",strName);
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN","center");// 序号
					}
					#endregion
					// Columns 0, 3, 5, 8, 9 and 11 are the data-bound, read-only ones and are
					// shaded light blue.
					switch(j)
					{				
						case 0:
						case 3:
						case 5:
						case 8:
						case 9:
						case 11:					
							DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor= System.Drawing.Color.LightBlue;
							break;

						default:
							break;
					}					

					#region 添加文本框
					// 添加文本框

					if(j==1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
					if(j==2)
					{// 数字
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName);
					}
					if(j==4)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}				
					if(j==6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
				
				
					if(j==7)
					{
						// When the batch is not managed, a read-only box showing the placeholder
						// is rendered, and its posted value keeps the row in that state.
						if((theDTable.Rows[i]["批号"]==System.DBNull.Value)||theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strName,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\"  value=\"{1}\"  type=\"text\" >",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
					}
					if(j==10)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName);
					}
					if(j==12)
					{
						// A null 辅助量 gives a read-only box. Otherwise the box is editable, and a
						// stored 0 is shown as blank.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));		
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strName,theDTable.Rows[i][j].ToString()=="0"?"":Server.HtmlEncode(theDTable.Rows[i][j].ToString()));		
						}
					}
				
					if(j==13)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
					#endregion
				}
			}
		}
		#endregion


		#region 判断输入框数据是否为空
		// 判断输入框数据是否为空
		private bool IFDataFull()
		{		
			// Returns true when saving must stop: either the first filled row with a missing
			// field, after an alert, or no row with a 生产订单号 at all. Rows without an order number
			// are ignored here and are never saved by EditSave.
			bool flag=true;
			int k=0;
			for(int i=0; i<theDTable.Rows.Count; i++)
			{

				if(theDTable.Rows[i]["生产订单号"].ToString()!="")
				{

					flag=false;
					#region 判断行号
					if(theDTable.Rows[i]["行号"].ToString()=="")
					{							
						k=i+1;
						JSUtil.Alert(this,"第"+k.ToString()+"行的行号不能为空，请输入！");
						return true;
					}
					#endregion
					#region 判断仓库编号
					if(theDTable.Rows[i]["仓库编号"].ToString()=="")
					{							
						k=i+1;
						JSUtil.Alert(this,"第"+k.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
					#endregion
					#region 判断批号
					// Only an empty 批号 fails; the placeholder of a non-batch material passes.
					if(theDTable.Rows[i]["批号"].ToString()!="**********"&&theDTable.Rows[i]["批号"].ToString()=="")
					{							
						k=i+1;
						JSUtil.Alert(this,"第"+k.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					#endregion
					#region 判断入库数量
					if(theDTable.Rows[i]["入库数量"].ToString()=="")
					{							
						k=i+1;
						JSUtil.Alert(this,"第"+k.ToString()+"行的入库数量不能为空，请输入！");
						return true;
					}
					#endregion				
					#region 判断辅助量
					// A tracked 辅助量 left at 0 counts as missing.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString()=="0")
					{							
						k=i+1;
						JSUtil.Alert(this,"第"+k.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
					#endregion
					

				}

			}
			if(flag)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");			
			}
			return flag;
		}

		#endregion
		#region  保存数据
		// 保存数据
		private int EditSave()
		{
			// Rewrites the document in one transaction: update the header, take the old line
			// quantities off 到货数量, delete the old lines, then insert the current rows and add
			// their quantities back. Any failure rolls back, closes the connection and returns -1.
			// Header values come from Session["strMatter"]: [1] is the number, [2] the date and
			// [3] the unit.
			if(IFDataFull()) 	{return -1;}
			string strSerialID="";
			SqlCommand tmpCmd=new SqlCommand();
			tmpCmd.Connection=this.sqlConnection1;
			string[] strEmbody=(string[])Session["strMatter"];
			this.sqlConnection1.Open();
			SqlTransaction tmpTrans=this.sqlConnection1.BeginTransaction();
			tmpCmd.Transaction=tmpTrans;
			#region 修改 仓储库存_业务主表
			tmpCmd.CommandText=string.Format("update   仓储库存_业务主表  set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where 业务编号='7101'  and  单据编号='{4}'",SqlQuote(strEmbody[2]),SqlQuote(strEmbody[3]),DateTime.Now.ToString(),SqlQuote(Session["uid"].ToString()),SqlQuote(strEmbody[1]));
			try
			{
				tmpCmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				tmpTrans.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());
				return -1;			
			}
			#endregion
			#region 删除原来仓储库存_业务子表的数据
			//本单原有的入库数量先从订单的到货数量中减去（明细先删后插）
			tmpCmd.CommandText="update 仓储库存_表变数量 set 到货数量=coalesce(到货数量,0)-(select sum(s.数量) from 仓储库存_业务子表 s where s.业务编号='7101' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='生产控制_已审订单' and exists (select * from 仓储库存_业务子表 s where s.业务编号='7101' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
			tmpCmd.Parameters.Add(new SqlParameter("@p0",strEmbody[1]));
			try
			{
				tmpCmd.ExecuteNonQuery();
				// The parameter is removed so it is not carried into the later string-built
				// commands on the same SqlCommand.
				tmpCmd.Parameters.Clear();
			}
			catch(Exception e)
			{
				tmpTrans.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"对表操作失败！失败原因："+e.Message.ToString());
				return -1;
			}
			tmpCmd.CommandText="delete  from   仓储库存_业务子表 where  业务编号='7101' and  单据编号='"+SqlQuote(strEmbody[1])+"'";
			try
			{
				tmpCmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				tmpTrans.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表出错，出错原因："+e.Message.ToString());
				return -1;
			}
			#endregion

			// New lines are numbered from 1 in the order they are saved, so rows skipped for
			// having no order number leave no gaps.
			int i_row=1;
			// 添加仓储库存_业务子表的数据
			for(int i=0; i<theDTable.Rows.Count; i++)
			{
				if(theDTable.Rows[i]["生产订单号"].ToString()!="")
				{
					// The stored material is 变更后物料编号 when one was chosen, otherwise 物料编号. 数量 and
					// 采购数量 both take 入库数量, and 采购库存比 is fixed at 1.
					tmpCmd.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7101','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})",SqlQuote(strEmbody[1]),i_row.ToString(),SqlQuote(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString(),SqlQuote(theDTable.Rows[i]["变更后物料编号"].ToString()!=""?theDTable.Rows[i]["变更后物料编号"].ToString():theDTable.Rows[i]["物料编号"].ToString()),SqlQuote(theDTable.Rows[i]["单位"].ToString()),SqlQuote(theDTable.Rows[i]["仓库编号"].ToString()),theDTable.Rows[i]["入库数量"].ToString(),theDTable.Rows[i]["入库数量"].ToString(),"71","1",strSerialID,SqlQuote(theDTable.Rows[i]["原因码"].ToString()),SqlQuote(theDTable.Rows[i]["批号"].ToString()),theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString());
			
					try
					{
						tmpCmd.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"修改仓储库存_业务子表记录出错，出错原因为："+e.Message.ToString());
						tmpTrans.Rollback();
						this.sqlConnection1.Close();
						return -1;			
					}

					// 修改表变数量表
					tmpCmd.CommandText=string.Format("select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号='{0}' and  单据行号={1}",SqlQuote(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString());
					// Adds to the existing 到货数量 row for this order line, or creates the row when
					// the order line has none yet.
					if((int)tmpCmd.ExecuteScalar()>0)
					{
						tmpCmd.CommandText=string.Format("update 仓储库存_表变数量  set   到货数量=coalesce(到货数量,0)+{0}  where  数据表名='生产控制_已审订单' and  单据编号='{1}' and  单据行号={2}",theDTable.Rows[i]["入库数量"].ToString(),SqlQuote(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString());

					}
					else
					{
						tmpCmd.CommandText=string.Format("insert   into 仓储库存_表变数量 ( 到货数量,数据表名,单据编号,单据行号) values({0},'生产控制_已审订单','{1}',{2})",theDTable.Rows[i]["入库数量"].ToString(),SqlQuote(theDTable.Rows[i]["生产订单号"].ToString()),theDTable.Rows[i]["行号"].ToString()==""?"null":theDTable.Rows[i]["行号"].ToString());

					}
					try
					{
						tmpCmd.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"对表操作失败！失败原因："+e.Message.ToString());					
						tmpTrans.Rollback();
						this.sqlConnection1.Close();
						return -1;			
					}

					i_row=i_row+1;
				}
			}
			// The commit is reached only after every line and quantity change has succeeded.
			tmpTrans.Commit();
			this.sqlConnection1.Close();
			return 0;
		}
		#endregion

		// 转义 SQL 字符串中的单引号
		private static string SqlQuote(string strValue)
		{
			// Doubles single quotes so a value can sit inside a quoted SQL literal; ab'c becomes
			// ab''c, and null stays null.
			return strValue==null?null:strValue.Replace("'","''");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The handlers are attached before base.OnInit raises Init, so
			// completehave_main_downEdit_Init runs on every request, ahead of Page_Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completehave_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.completehave_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Builds the fourteen grid columns on every request, before Page_Load binds data to them.
		/// Only the read-only columns get a DataField; the others stay empty until DataGridPro_Text
		/// writes input boxes into them. The width list has one entry per column.
		/// </summary>
		private void completehave_main_downEdit_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			// A page size of 10000 keeps all lines on one grid page, so item index i always
			// matches table row i.
			this.DataGridPro1.PageSize=10000;
			this.DataGridPro1.szColumnsWidth="32,78,32,90,90,40,60,60,60,56,68,58,60,60";
			strShowFileds=new string[]{"序号","生产订单号","行号","物料编号","变更后物料编号","单位","仓库编号","批号","制造数量","未交数量","入库数量","辅助单位","辅助量","原因码"};	
			for(int i=0; i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn tmpColumn=new BoundColumn();        // 实例化 BoundColumn
				tmpColumn.HeaderText=strShowFileds[i];
				switch(i)
				{
					case 0:
					case 3:
					case 5:
					case 8 :
					case 9:
					case 11:
						tmpColumn.DataField=strShowFileds[i];
						break;					
				}
				if(i==0||i==1||i==2||i==6||i==10)
				{
					// Order number, line, warehouse and quantity headers, plus 序号, are marked as
					// required.
					tmpColumn.HeaderStyle.CssClass="MustFillItem";
				}
				this.DataGridPro1.theDataGrid.Columns.Add(tmpColumn);
			}

		}

		private void completehave_main_downEdit_PreRender(object sender, System.EventArgs e)
		{	
			// Echoes the posted hidden values back into the page, so the fields exist for the
			// client script.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);		
		}

	}
}
