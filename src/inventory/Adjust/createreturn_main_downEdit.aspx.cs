/*
 * Lets a user edit the detail rows of one 'TFO' document and its mirrored 'TFI' document, then
 * save them back in a single transaction. On first load the rows are read into a DataTable that is
 * kept in ViewState. Every cell is rendered as a hand-built INPUT named "Name{row}Row{column}". On
 * each postback the posted inputs are copied back into the table and the changed cell is checked
 * against the database. A double-clicked cell's name arrives in HiddenCommon, opens a chooser
 * dialog with a filter in Session["strWhere"], and is remembered in ViewState["KindCommon"] until
 * Session["thingNumber"] brings a value back. Commands from other frames arrive in
 * Session["Event"].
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
namespace brametra.inventory.Adjust
{
	/// <summary>
	/// createreturn_main_downEdit 的摘要说明。
	/// </summary>
	public class createreturn_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// The page treats the items of its theDataGrid as one per table row, so the item index is
		/// used as the DataTable row index.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#region  Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, which runs the handler attached just above, so the grid
			// columns and strShowFileds exist before Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createreturn_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.createreturn_main_downEdit_PreRender);
		}
		#endregion
		/// <summary>
		/// Used only by EditSave, which opens it, runs the transaction and closes it on every exit
		/// path.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds ten entries whose index matches the grid column index. The Init handler fills it
		/// with header names, and DataGridPro_Init replaces them with SELECT expressions whose
		/// aliases give the same column names.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// The working copy of the detail rows. Methods reload it from ViewState["theDTable"].
		/// Within a request that is the same object, so edits made through this field are what
		/// ViewState saves.
		/// </summary>
		protected DataTable theDTable;
		private void Page_Load(object sender, System.EventArgs e)
		{
		  // 在此处放置用户代码以初始化页面			
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{ 
				// Without a non-empty uid in the session, the request goes to the login page and
				// nothing below runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// First request: load the document named by strNumber and render it. Clearing
			// thingNumber means a selection left in the session cannot be applied as a pending
			// dialog result.
			if(Page.IsPostBack==false)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else
			{
				// On a postback the typed values are read back and re-rendered, unless a dialog
				// result is pending. In that case the insert path below reloads the table itself,
				// and the grid inputs are not read on this request.
				if(Session["thingNumber"]==null || ViewState["KindCommon"]==null)
				{
					this.DataGridPro_TOtable();
					this.DataGridPro_Text();
				}
			}
			// A pending dialog result: KindCommon holds the cell name saved when the dialog
			// opened, and thingNumber holds the chosen value. All four cases write the value and
			// then clear both, so each result is applied once.
			if(ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The column is picked from the last four characters. KindCommon is only ever set
				// from a HiddenCommon longer than four characters, so the Substring has room. For
				// example, "Name12Row9" gives "Row9".
				switch(ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					case "Row9":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					case "Row4":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
					case "Row3":
					{
						DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						ViewState["KindCommon"]=null;
						break;
					}
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
			{
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row1":
					{
						// The chooser is limited to items with 库存='S' whose control record does
						// not have 使用状态 4, which matches what DataGridPro_NumberToValue later
						// accepts.
						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this, "../Purchase/goodsNumber_choose.aspx",580,500,"createreturn_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row9":
					{
						JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx",240,500,"createreturn_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row3":
					{
						// Finds the row whose batch cell was clicked and filters batches by that
						// row's item and the posted HiddenDepot warehouse. If no row matches,
						// strWhere keeps whatever value it already had.
						theDTable=(DataTable)ViewState["theDTable"];
						for(int i=0;i<theDTable.Rows.Count;i++)
						{
							if("Name"+i.ToString()+"Row3"==Request["HiddenCommon"])
							{
								Session["strWhere"]="( 物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlQuote(Request["HiddenDepot"].ToString())+"')";
							}
						}
						JSUtil.OpenDialog(this, "../Purchase/groupNumber_choose_dialog.aspx",380,500,"createreturn_main_downEdit");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
					case "Row4":
					{
						// HiddenKind "V" filters supplier addresses by HiddenKindArg, and empty or
						// "C" filters customer addresses. Any other value, such as "D", opens no
						// dialog, yet KindCommon is still set.
						if(Request["HiddenKind"]!="" && Request["HiddenKind"]=="V")
						{
							Session["strWhere"]="(供应商编号='"+SqlQuote(Request["HiddenKindArg"])+"')";
							JSUtil.OpenDialog(this, "provideaddress_choose_dialog.aspx",240,500,"createreturn_main_downEdit");
						}
						if(Request["HiddenKind"]==""||Request["HiddenKind"]=="C")
						{
							Session["strWhere"]="(客户编号='"+SqlQuote(Request["HiddenKindArg"])+"')";
							JSUtil.OpenDialog(this, "clientaddress_choose_dialog.aspx",240,500,"createreturn_main_downEdit");
						}
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					}
				}
			}
			// Commands posted by other frames through the session. Each is cleared once it is
			// handled, so a refresh does not repeat it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString() )
				{
					case "DelRow":
					{
						this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
					}
					case "AddRow":
					{
						// Relies on theDTable having been loaded earlier in this request. The new
						// blank row gets its 序号 from ShowDataGrid.
						theDTable.Rows.Add(theDTable.NewRow());
						this.ShowDataGrid(theDTable);
						this.DataGridPro_Text();
						Session["Event"]=null;
						break;
					}
					case "EditSave":
					{
						// Cleared before saving. On failure it becomes EditSaveMiss and the top
						// frame's form is submitted. On success it becomes ShowAll and the three
						// frames are sent to the show pages for document strMatter[1].
						Session["Event"]=null;
						if(EditSave()==-1)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createreturn_top");
						}
						else	// 保存成功
						{          
							// 制造指令：保存成功后刷新列表
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							// The document number is URL-encoded because it is placed in a query
							// string inside a script string.
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].createreturn_left.submit();\n parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx?strNumber="+Server.UrlEncode(((String[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx?strNumber="+Server.UrlEncode(((String[])Session["strMatter"])[1])+"\"");
						}
						break;
					}
				}
			}
			// Blanks the client copies of the command fields after PreRender re-emits them, so the
			// next postback does not carry the same cell command back into the dialog switch.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");	
		}
		/// <summary>
		/// Deletes the row whose first cell has the id "Name{i}Row0", which DataGridPro_Text
		/// assigns. A table with fewer than two rows is left alone, so the grid always keeps one
		/// row. Rebinding renumbers 序号: deleting "Name1Row0" from three rows makes the old third
		/// row number 2.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			if(theDTable.Rows.Count<2)
			{
				return;
			}
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					theDTable.Rows.RemoveAt(i);				
					this.ShowDataGrid(theDTable);
					return;
				}
			}
		}

		/// <summary>
		/// Writes the chosen value into the column named by the suffix of the matching row and
		/// validates it. Row9 is not validated here. Only one i can match, and the grid is
		/// re-rendered once at the end.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row9"==strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;          
				}       
				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					// The asterisk marker coming back from the batch chooser is stored as an empty
					// batch.
					theDTable.Rows[i]["批号"]=(strNumber=="**********"?"":strNumber);
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row4"==strLocation)
				{
					theDTable.Rows[i]["借用厂址"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}
			}
			this.DataGridPro_Text();
		}
		/// <summary>
		/// Validates the cell named by strLocation and fills the values that depend on it. Each
		/// failure shows an alert with a 1-based row number and returns at once, so at most one
		/// problem is reported per call.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia myDBZenberiaSc=new DBZenberia();
			string mySQLstr;
			theDTable=(DataTable)ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// An emptied item code clears the whole row to DBNull, 序号 included.
					// ShowDataGrid refills the number on the next bind.
					if(theDTable.Rows[i]["物料编号"].ToString()=="")
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					//检测物料重复
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						// Two rows count as duplicates only when both the item code and a
						// non-empty 批号 match. i and j are shifted to 1-based just for the message:
						// i=0 and j=2 read "第1行与第3行".
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() && theDTable.Rows[j]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()&& i!=j)
						{
							theDTable.Rows[i]["物料编号"]="";
							j+=1;
							i+=1;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					//检测是否作废
					mySQLstr="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// The return value of ExecuteSelectCommand is used as the number of rows
					// found. Any match here means the item is voided, and the row is cleared.
					if(myDBZenberiaSc.ExecuteSelectCommand(mySQLstr," 物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					//取物料名称，库存单位
					mySQLstr="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// Only items with 库存='S' are accepted. Name and units come from the first
					// result row.
					if(myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					DataTable theDTableQ=myDBZenberiaSc.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["物料名称"]=theDTableQ.Rows[0]["物料名称"];
					theDTable.Rows[i]["库存单位"]=theDTableQ.Rows[0]["库存单位"];
					theDTable.Rows[i]["辅助单位"]=theDTableQ.Rows[0]["辅助单位"];
					//是否批次管理，辅助量控制
					mySQLstr="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlQuote(theDTable.Rows[i]["物料编号"].ToString())+"'";
					// If no control row exists, 批号 and 辅助量 keep their current values.
					myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"物料档案_控制档案_批次管理_辅助量控制");
					theDTableQ=myDBZenberiaSc.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(theDTableQ.Rows.Count>0)
					{
						// Batch-managed items get an empty batch that the user must fill. Other
						// items get the asterisk marker, which renders read-only and which
						// IFDataFull accepts.
						if(theDTableQ.Rows[0]["批次管理"].ToString().ToLower()=="true")
						{
							theDTable.Rows[i]["批号"]="";
						}
						else
						{
							theDTable.Rows[i]["批号"]="**********";
						}
						// When the auxiliary quantity is controlled, a null value becomes 0 so the
						// cell renders editable. Otherwise it is set to null with a blank unit, so
						// the cell renders read-only.
						if(theDTableQ.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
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
				// Runs only for a real batch, not for an empty one or the marker. The count query
				// returns one row, and a count below 1 means the warehouse has no such batch.
				if("Name"+i.ToString()+"Row3"==strLocation && theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()!="**********")
				{
					//检测批号重复
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						if(theDTable.Rows[i]["批号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()==theDTable.Rows[j]["批号"].ToString() && theDTable.Rows[j]["物料编号"].ToString()!="" && theDTable.Rows[i]["物料编号"].ToString()==theDTable.Rows[j]["物料编号"].ToString()&& i!=j)
						{
							theDTable.Rows[i]["批号"]="";
							j+=1;
							i+=1;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					//检测批号是否存在
					mySQLstr=string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlQuote(theDTable.Rows[i]["物料编号"].ToString()),SqlQuote(theDTable.Rows[i]["批号"].ToString()),SqlQuote(Request["HiddenDepot"]));
					myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"仓储库存_物料数量");
					if((int)myDBZenberiaSc.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"]<1)
					{
						theDTable.Rows[i]["批号"]="";
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
						return;
					}
					else
					{
						// Emptied before the stock check below reuses the same result table name.
						myDBZenberiaSc.theDataSet.Tables["仓储库存_物料数量"].Clear();
					}
				}
				// The address must belong to the supplier or customer in HiddenKindArg. i is
				// incremented only to make the message 1-based before returning.
				if("Name"+i.ToString()+"Row4"==strLocation && theDTable.Rows[i]["借用厂址"].ToString()!="")
				{
					if(Request["HiddenKind"]!="" && Request["HiddenKind"]=="V")
					{
						mySQLstr=string.Format("select 地址编号 from 基础信息_供应商地址 where  地址编号='{0}' and 供应商编号='{1}' ",SqlQuote(theDTable.Rows[i]["借用厂址"].ToString()),SqlQuote(Request["HiddenKindArg"]));
						if(myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"基础信息_供应商地址")<1)
						{
							theDTable.Rows[i]["借用厂址"]="";
							i++;
							JSUtil.Alert(this,"第 "+i.ToString()+" 行地址编号不存在！");
							return;
						}
					}
					if(Request["HiddenKind"]==""||Request["HiddenKind"]=="C")
					{
						mySQLstr=string.Format("select 地址编号 from 基础信息_客户地址 where  地址编号='{0}' and 客户编号='{1}' ",SqlQuote(theDTable.Rows[i]["借用厂址"].ToString()),SqlQuote(Request["HiddenKindArg"]));
						if(myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"基础信息_客户地址")<1)
						{
							theDTable.Rows[i]["借用厂址"]="";
							i++;
							JSUtil.Alert(this,"第 "+i.ToString()+" 行地址编号不存在！");
							return;
						}
					}
				}
				// After an item, batch or quantity change, the entered quantity is compared with
				// stock, but only when both quantity and batch are filled.
				if("Name"+i.ToString()+"Row1"==strLocation || "Name"+i.ToString()+"Row3"==strLocation || "Name"+i.ToString()+"Row6"==strLocation)
				{
					if(theDTable.Rows[i]["数量"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()!="")
					{
						#region 检查数量如果大于库存数量的，给出提示
						mySQLstr="Select 现有量控制 From  系统数据_业务控制  where 业务编号='TFOB'";
						myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"系统数据_业务控制");
						//不控制现有量
						if(myDBZenberiaSc.theDataSet.Tables["系统数据_业务控制"].Rows[0]["现有量控制"].ToString()=="N")
						{
							// With 现有量控制 "N" the method ends here, which also skips the
							// reason-code check, since the matched row was the only one this call
							// handles.
							return;
						}
						mySQLstr=string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlQuote(theDTable.Rows[i]["物料编号"].ToString()),SqlQuote(theDTable.Rows[i]["批号"].ToString()==""?"**********":theDTable.Rows[i]["批号"].ToString()),SqlQuote(Request["HiddenDepot"]));
						double allNumber=0;
						myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"仓储库存_物料数量");
						if(myDBZenberiaSc.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
						{
							// If no stock row exists, allNumber stays 0, so any positive quantity
							// triggers the alert. For example, stock 5 against 8 entered shows
							// "只有：5".
							allNumber=(double)myDBZenberiaSc.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
						}
						if(allNumber<(double)theDTable.Rows[i]["数量"])
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的“"+theDTable.Rows[i]["物料编号"].ToString()+"”物料库存量只有："+allNumber);
							mySQLstr="Select 批次更新 From  系统数据_业务控制  where 业务编号='TFOB'";
							myDBZenberiaSc.theDataSet.Tables["系统数据_业务控制"].Clear();
							myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"系统数据_业务控制");
							//自动更新批次且批次已更新
							if(myDBZenberiaSc.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								// The quantity is removed only when 批次更新 is "Y". Otherwise the
								// alert is just a warning and the quantity stays.
								theDTable.Rows[i]["数量"]=System.DBNull.Value;
							}
							//不自动更新批次表示库存量还没调整好，继续下一单的调整
						}
						#endregion
					}
				}
				if("Name"+i.ToString()+"Row9"==strLocation && theDTable.Rows[i]["原因码"].ToString()!="")
				{
					mySQLstr="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlQuote(theDTable.Rows[i]["原因码"].ToString())+"'";
					if(myDBZenberiaSc.ExecuteSelectCommand(mySQLstr,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"第 "+Convert.ToString(i+1)+" 行的原因码错误！");
						theDTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		/// <summary>
		/// Copies every posted input back into the ViewState table by index, then validates the
		/// cell named in HiddenCommonLocation. It relies on the grid having been bound from this
		/// same table, so the item count equals the row count.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(ViewState["theDTable"]==null) return;
			theDTable=(DataTable)(ViewState["theDTable"]);
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];
				//批次和辅助量控制的问题
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row3"];
				else
					theDTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row3"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row3"];
				theDTable.Rows[i]["借用厂址"]=Request.Form["Name"+i.ToString()+"Row4"];
				//数量判断,判断是否为0，是的话是空
				if(Request.Form["Name"+i.ToString()+"Row6"]!="")
				{
					try
					{
						// A value that parses to 0 is stored as null, so IFDataFull reports it as
						// missing. Text that cannot be parsed also becomes null, with an alert.
						theDTable.Rows[i]["数量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row6"]);
						if(theDTable.Rows[i]["数量"].ToString()=="0") theDTable.Rows[i]["数量"]=System.DBNull.Value;
					}
					catch{theDTable.Rows[i]["数量"]=System.DBNull.Value;JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行数量类型出错，请重新输入！");}
				}
				else
				{
					theDTable.Rows[i]["数量"]=System.DBNull.Value;
				}
				// Text that cannot be parsed leaves the previous 辅助量 in place. An empty input on a
				// controlled row becomes 0, which keeps the cell editable and is treated as
				// missing by IFDataFull.
				if(Request.Form["Name"+i.ToString()+"Row8"]!="")
				{
					try
					{
						theDTable.Rows[i]["辅助量"]=Convert.ToSingle(Request.Form["Name"+i.ToString()+"Row8"]);
					}
					catch{JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！");}
				}
				//不为空且辅助量无没填
				else if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value)
				{
					theDTable.Rows[i]["辅助量"]=0;
				}
				theDTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row9"];
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row9")
					{
						// Only item, batch, address, quantity and reason cells trigger validation.
						// A quantity cell reaches only the stock check.
						this.DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}
		/// <summary>
		/// Rebinds the grid, then replaces each cell's text with raw INPUT HTML named
		/// "Name{i}Row{j}". For example, row 2 column 3 becomes "Name2Row3". These are the form
		/// fields DataGridPro_TOtable reads back. Column 0 also gets that name as its id, which
		/// DataGridPro_DelRow matches.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strName="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strName="Name"+i.ToString()+"Row"+j.ToString();	
					if(j==0)
					{
						((System.Web.UI.WebControls.WebControl)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((System.Web.UI.WebControls.WebControl)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((System.Web.UI.WebControls.WebControl)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("id",strName);
						((System.Web.UI.WebControls.WebControl)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Style.Add("TEXT-ALIGN","center");
					}
					switch(j)
					{
						// Columns 0, 2, 5 and 7 are the bound, display-only columns and are shaded
						// to set them apart.
						case 0:
						case 2:
						case 5:
						case 7:
						{
							((System.Web.UI.WebControls.WebControl)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j]).BackColor=Color.LightBlue;
							break;
						}
					}
					if (j==1) 
					{
						((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
					if(j==3)
					{
						// A row with no batch management shows the marker read-only. Otherwise the
						// batch is editable and double-clicking opens the chooser.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
							((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strName,"**********");
						else
							((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\" >",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
					if(j==4)
					{
						// If the order kind or business unit posted now differs from the one
						// remembered on first load, the address is blanked, because it was chosen
						// for the other party.
						if(ViewState["HiddenKind"]!=null && ViewState["HiddenKind"].ToString()!=Request["HiddenKind"] || ViewState["HiddenKindArg"]!=null && ViewState["HiddenKindArg"].ToString()!=Request["HiddenKindArg"])
						{
							theDTable.Rows[i][j]="";
						}
						// The address becomes a read-only empty input when a first-load kind was
						// remembered or the posted kind is "D". Otherwise it is editable with a
						// chooser.
						if(ViewState["HiddenKind"]!=null || Request["HiddenKind"]!="" && Request["HiddenKind"]=="D")  
							((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"\"  type=\"text\">",strName);
						else
							((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
					if(j==6)
					{
						
						((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strName,theDTable.Rows[i][j].ToString(),strName,strName);
					}
					if(j==8)
					{
						
						// A null 辅助量 renders read-only. A 0 renders as blank text, so the
						// placeholder set during validation looks empty to the user.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
							((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",strName,theDTable.Rows[i][j].ToString());
						else
							((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",strName,theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString());
					}
					if(j==9) 
					{
						((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strName,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),strName,strName,strName);
					}
				}
			}
			// Saves the first-load kind and unit as the baseline for the address comparison above.
			if (!Page.IsPostBack)
			{
				ViewState["HiddenKind"]=Request["HiddenKind"];
				ViewState["HiddenKindArg"]=Request["HiddenKindArg"];
			}
		}
		//datagrid初始化
		private void DataGridPro_Init(string strID)
		{
			//前8个固定，后两个可选性
			strShowFileds[0]="仓储库存_业务子表.行号  as  序号";
			strShowFileds[1]="仓储库存_业务子表.物料编号";
			strShowFileds[2]="物料档案_基本档案.物料名称";
			strShowFileds[3]="仓储库存_业务子表.批次编号 as  批号";
			strShowFileds[4]="仓储库存_业务子表.地区编号  as  借用厂址";
			strShowFileds[5]="仓储库存_业务子表.库存单位";
			strShowFileds[6]="仓储库存_业务子表.采购数量 as  数量";
			strShowFileds[7]="物料档案_数量档案.辅助单位";
			strShowFileds[8]="仓储库存_业务子表.辅助量";
			strShowFileds[9]="仓储库存_业务子表.原因码";
			string strsql="select  "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strsql+=","+strShowFileds[i];
			}
			// Detail rows are matched to the master on both 业务编号 and 单据编号, and only the 'TFO'
			// document is read. The number is quoted because it comes from the query string.
			strsql+=",仓储库存_业务主表.调出仓库,仓储库存_业务主表.业务单位,仓储库存_业务主表.有无订单  from  仓储库存_业务子表 left outer join  物料档案_数量档案   on  (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join   物料档案_基本档案 on (仓储库存_业务子表.物料编号=物料档案_基本档案.物料编号)  , 仓储库存_业务主表 where  仓储库存_业务主表.业务编号=仓储库存_业务子表.业务编号 and   仓储库存_业务主表.单据编号=仓储库存_业务子表.单据编号   and   仓储库存_业务主表.业务编号='TFO' and  仓储库存_业务主表.单据编号='"+SqlQuote(strID)+"'";		
			DBZenberia myDBZenberiaMain=new DBZenberia();
			myDBZenberiaMain.ExecuteSelectCommand(strsql,"仓储库存_业务子表");
			theDTable=myDBZenberiaMain.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			// From here on, every postback works on this stored table rather than on the database.
			ViewState["theDTable"]=theDTable;
			//一旦初始化后，检查调是否有表头地区，订单类型
			if(theDTable.Rows.Count>0)
			{
				// Fills the client's hidden fields from the master values. The later dialogs and
				// checks read warehouse, kind and unit from these posted fields. JsQuote keeps the
				// values inside their single-quoted literals.
				JSUtil.ExecuteStartup(this,"document.createreturn_main_downEdit.HiddenDepot.value='"+JsQuote(theDTable.Rows[0]["调出仓库"].ToString())+"';document.createreturn_main_downEdit.HiddenKind.value='"+JsQuote(theDTable.Rows[0]["有无订单"].ToString().Trim())+"'  ;document.createreturn_main_downEdit.HiddenKindArg.value='"+JsQuote(theDTable.Rows[0]["业务单位"].ToString().Trim())+"'");
				if(theDTable.Rows[0]["有无订单"].ToString()=="D")
				{
					ViewState["HiddenKind"]=theDTable.Rows[0]["有无订单"].ToString();
				}
			}
		}
		//加载数据
		private void ShowDataGrid(DataTable DT)
		{
			// Rewrites column 0 as 1 to n in table order. For example, three rows become 1, 2, 3,
			// so 序号 stays contiguous after rows are added or removed.
			for (int i=1;i<=DT.Rows.Count;i++)
			{ 
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		private static string JsQuote(string value)
		{
			// Escapes a value for a single-quoted JavaScript literal inside a script block. Angle
			// brackets become \x3c and \x3e so a value cannot close the script element. Null
			// becomes empty.
			return value==null?"":value.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
		}
		private static string SqlQuote(string value)
		{
			// Doubles single quotes for use inside a SQL string literal, so "a'b" becomes "a''b".
			// Null stays null.
			return value==null?null:value.Replace("'","''");
		}
		private static void AddParameter(SqlCommand command,string name,object value)
		{
			// Null becomes an empty string. DBNull.Value is not null and passes through, so an
			// empty quantity or 辅助量 is stored as SQL NULL.
			command.Parameters.AddWithValue(name,value==null?(object)"":value);
		}
		/// <summary>
		/// Returns true when the save must stop: either a row with an item code is incomplete, or
		/// no row has an item code at all. Rows with an empty item code are ignored here and are
		/// not saved.
		/// </summary>
		private bool IFDataFull()
		{
			bool blCheck=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					blCheck=false;
					if(theDTable.Rows[i]["批号"].ToString()!="**********" &&  theDTable.Rows[i]["批号"].ToString()=="")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if(theDTable.Rows[i]["数量"].ToString()=="")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的数量不能为空，请输入！");
						return true;
					}
					// A controlled 辅助量 still at its placeholder 0 counts as not entered.
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString()=="0")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if(blCheck)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return blCheck;
		}
		//新增保值
		private int EditSave()
		{
			if(IFDataFull()==true) return -1;
			string Kind="";
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1; 
			string[] strReturn=(string[])Session["strMatter"];			
			//主表开始
			sqlConnection1.Open();
			SqlTransaction myTrans=sqlConnection1.BeginTransaction();
			myCommand.Transaction=myTrans;
			myCommand.CommandText="update   仓储库存_业务主表  set  单据日期=@BillDate,业务单位=@Unit,有无订单=@OrderKind,修改日期=@ModifyDate,修改人=@Modifier,调出仓库=@DepotOut,调入仓库=@DepotIn  where   业务编号='TFO'  and  单据编号=@Number";
			// The 'TFI' master row gets the same values with the two warehouses swapped, so the
			// pair mirror each other.
			myCommand.CommandText+=" update   仓储库存_业务主表  set  单据日期=@BillDate,业务单位=@Unit,有无订单=@OrderKind,修改日期=@ModifyDate,修改人=@Modifier,调出仓库=@DepotIn,调入仓库=@DepotOut  where   业务编号='TFI'  and  单据编号=@Number";
			AddParameter(myCommand,"@BillDate",strReturn[2]);
			AddParameter(myCommand,"@Unit",strReturn[4]);
			AddParameter(myCommand,"@OrderKind",strReturn[3]);
			AddParameter(myCommand,"@ModifyDate",System.DateTime.Now.ToString());
			AddParameter(myCommand,"@Modifier",Session["uid"].ToString());
			AddParameter(myCommand,"@DepotOut",strReturn[5]);
			AddParameter(myCommand,"@DepotIn",strReturn[6]);
			AddParameter(myCommand,"@Number",strReturn[1]);
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+e.Message.ToString());
				return -1;
			}
			// delete业务子表的数据
			myCommand.CommandText="delete  from   仓储库存_业务子表 where  (业务编号='TFO' or 业务编号='TFI') and  单据编号=@Number";
			try
			{ 
				myCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表出错，出错原因："+e.Message.ToString());
				return -1;
			} 
			//将current页的每行数据在仓储库存_业务子表insert一条记录 。
			for(int i=0,j=1;i<theDTable.Rows.Count;i++)
			{
				if(theDTable.Rows[i]["物料编号"].ToString()!="")
				{
					// 把当前行的数据insert一条记录到仓储库存_业务子表
					myCommand.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调出仓库,地区编号 ,采购员)values ('TFO',@Number,@Line,'',null,@Material,@StockUnit,@DepotIn,@Quantity,@Quantity,'','R','N',1,@Check,@Cause,@Batch,@AuxQuantity,@DepotOut,@Area,@Buyer)";
					myCommand.CommandText+="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,调出仓库,地区编号 ,采购员)values ('TFI',@Number,@Line,'',null,@Material,@StockUnit,@DepotOut,@Quantity,@Quantity,'','R','N',1,@Check,@Cause,@Batch,@AuxQuantity,@DepotIn,@Area,@Buyer)";
					// The same command object is reused for every row, so the old parameters are
					// removed before the same names are added again.
					myCommand.Parameters.Clear();
					AddParameter(myCommand,"@Number",strReturn[1]);
					AddParameter(myCommand,"@Line",j);
					AddParameter(myCommand,"@Material",theDTable.Rows[i]["物料编号"].ToString());
					AddParameter(myCommand,"@StockUnit",theDTable.Rows[i]["库存单位"].ToString());
					AddParameter(myCommand,"@DepotIn",strReturn[6]);
					AddParameter(myCommand,"@DepotOut",strReturn[5]);
					AddParameter(myCommand,"@Quantity",theDTable.Rows[i]["数量"]);
					// Kind is never assigned after its declaration, so @Check is always an empty
					// string.
					AddParameter(myCommand,"@Check",Kind);
					AddParameter(myCommand,"@Cause",theDTable.Rows[i]["原因码"].ToString());
					AddParameter(myCommand,"@Batch",theDTable.Rows[i]["批号"].ToString());
					AddParameter(myCommand,"@AuxQuantity",theDTable.Rows[i]["辅助量"]);
					AddParameter(myCommand,"@Area",theDTable.Rows[i]["借用厂址"].ToString());
					AddParameter(myCommand,"@Buyer",strReturn[7]);
					try
					{ 
						myCommand.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						JSUtil.Alert(this,"修改仓储库存_业务子表记录出错，出错原因为："+e.Message.ToString());
						myTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					j++;
				}
			}
			// The commit runs only after every insert succeeds. Any earlier failure rolls back the
			// master updates and the deletes too.
			myTrans.Commit();
			// 关闭数据库连接
			sqlConnection1.Close();
			return 0;
		}

		private void createreturn_main_downEdit_Init(object sender, System.EventArgs e)
		{
			// Runs during base.OnInit. It creates the ten columns and strShowFileds before Load
			// uses either.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size this large keeps all rows on one page, so the grid item index equals the
			// table row index.
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,100,68,60,70,60,70,60";
			strShowFileds=new string[10];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="物料名称";
			strShowFileds[3]="批号";
			strShowFileds[4]="借用厂址";
			strShowFileds[5]="库存单位";
			strShowFileds[6]="数量";
			strShowFileds[7]="辅助单位";
			strShowFileds[8]="辅助量";
			strShowFileds[9]="原因码";
			for (int i=0; i<=strShowFileds.GetUpperBound(0); i++)
			{System.Web.UI.WebControls.BoundColumn myDataColumn=new BoundColumn();
				myDataColumn.HeaderText=strShowFileds[i];
				switch(i)
				{
					case 0:
					case 2:
					case 5:
					case 7:
					{
						// Only 序号, 物料名称, 库存单位 and 辅助单位 are bound to data. The other columns stay
						// empty until DataGridPro_Text writes their INPUT HTML.
						myDataColumn.DataField=strShowFileds[i];
						break;
					}
					default:
					{
						break;
					}
				}
				// Marks 序号, 物料编号 and 数量 as required in the header style.
				if(i==0 || i==1 ||i==6 ) myDataColumn.HeaderStyle.CssClass="MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(myDataColumn);
			}
		}
		#region 记录页面参数
		private void createreturn_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// Posts the hidden fields back with their current values, so warehouse, kind and unit
			// survive every postback. The script at the end of Load blanks the two command fields
			// on the client.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			RegisterHiddenField("HiddenDepot",Request["HiddenDepot"]);
			RegisterHiddenField("HiddenKind",Request["HiddenKind"]);
			RegisterHiddenField("HiddenKindArg",Request["HiddenKindArg"]);
		}
		#endregion
	}
}
