/*
 * Edits the detail lines of a direct-return document (业务编号 6303) in a grid whose cells are raw
 * INPUT elements named "Name{i}Row{j}". On first load DataGridPro_Init reads the lines for
 * strNumber. On each postback DataGridPro_TOtable copies the posted inputs back into the table,
 * and DataGridPro_NumberToValue checks the edited cell against lookup tables. The hidden fields
 * HiddenCommon and HiddenCommonLocation, with the Session keys Event, thingNumber and strMatter,
 * choose the action a postback takes: opening a picker, applying its result, adding or deleting a
 * row, or saving. EditSave rewrites the header and all lines in one transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.inventory.Purchase
{
	/// <summary>
	/// Edit page for the detail lines of one receipt. The line table lives in ViewState["DTable"]
	/// between postbacks. Grid item i always matches table row i, and grid column j matches table
	/// column j.
	/// </summary>
	/// 直接退货（业务编号 6303，无订单）的明细修改：写法同 directcomein_main_downEdit，单据为退货单。
	public class directuntread_main_downEdit :System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Init first fills this with header names to build the grid columns, then overwrites
		/// entries 0, 3 and 5 with select expressions, so DataGridPro_Init reads columns in grid
		/// order.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// Holds the same object stored in ViewState["DTable"], so row changes made through it are
		/// saved with the page without reassigning ViewState.
		/// </summary>
		protected System.Data.DataTable DTable;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Every later step, such as the warehouse check, reads Session["uid"], so the
				// request stops here when it is missing.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
            UIUtil.ResetDataGridColumnWidth(DataGridPro1, 95);
			if(!this.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					// Without a strNumber the table is never loaded, and DataGridPro_Text then
					// renders from an unset DTable.
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				DataGridPro_Text();
				// A leftover picker result from an earlier page is dropped so it is not applied to
				// this document.
				Session["thingNumber"]=null;
			}
			else
			{
				// When both a picked value in Session["thingNumber"] and the requesting cell in
				// ViewState["KindCommon"] exist, this is the postback after a picker closed, so
				// merging is skipped and the pick is written below instead.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// The last four characters of the cell name pick the column, e.g. "Name2Row5"
				// gives "Row5". Both keys are cleared afterwards so the next postback returns to
				// the normal merge path.
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
						//物料编号
					case "Row1":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
						// For the warehouse column the dialog result is a string array whose first
						// item is the code; the other two columns receive a plain string.
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row7":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else
			{
				// HiddenCommon names the double-clicked cell. The matching picker opens, and the
				// cell is remembered in ViewState["KindCommon"] so the following postback can fill
				// it.
				if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
				{
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
							//物料编号
						case "Row1":
							// This filter mirrors the checks in DataGridPro_NumberToValue: stock
							// item (库存='S') and a control record whose 使用状态 is not 4.
							Session.Add("strWhere","  物料档案_基本档案.库存='S'  and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ");
							JSUtil.OpenDialog(this,"goodsNumber_choose.aspx",580,500,"directuntread_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
							//原因码
						case "Row7":
							JSUtil.OpenDialog(this,"cause_choose.aspx",240,500,"directuntread_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
							//调入仓库
						case "Row5":
							JSUtil.OpenDialog(this,"depot_choose_dialog.aspx",380,500,"directuntread_main_downEdit");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					}
				}
			}
			if(Session["Event"]!=null)
			{
				// Each case clears Session["Event"], so the command runs only once.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						// HiddenCommonLocation holds the id of the clicked column-0 cell, e.g.
						// "Name3Row0".
						this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// The new empty row is added to the table, then ShowDataGrid renumbers 序号
						// and rebinds, and DataGridPro_Text renders the inputs again.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "EditSave":
						Session["Event"]=null;
						if(EditSave()==-1)
						{
							// On failure the top frame's form is submitted with Session["Event"]
							// set to "EditSaveMiss".
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].directuntread_top");
						}
							//修改成功
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="Yes{************}";
							// On success the left frame is resubmitted, and both main frames load
							// the show pages for document number str[1] of Session["strMatter"].
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].directuntread_left.submit();\n parent.frames[\"frame_main_top\"].location=\"directuntread_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directuntread_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}
			// Clears both hidden fields in the browser so a later postback does not replay the
			// same dialog or cell action. PreRender re-emits them with the posted values first.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// Doubles single quotes so a value fits inside the '...' literals of the SQL built below,
		/// e.g. a'b becomes a''b. Null becomes "".
		/// </summary>
		private static string SqlEscape(string strValue)
		{
			return strValue==null ? "" : strValue.Replace("'","''");
		}

		/// <summary>
		/// Removes the row whose column-0 id equals strLocation, then rebinds. It does nothing when
		/// fewer than two rows exist, so the grid keeps at least one line. It also does nothing
		/// when no id matches.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=(System.Data.DataTable)this.ViewState["DTable"];
			if(DTable.Rows.Count<2)
			{
				return;
			}
			for(int i=0; i<DTable.Rows.Count ;i++)
			{
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					DTable.Rows.RemoveAt(i);
					ShowDataGrid(DTable);
					return;
				}
			}
		}
		/// <summary>
		/// Writes a picker result into the row named by strLocation. Material and warehouse values
		/// then go through DataGridPro_NumberToValue, while a reason code is stored without a
		/// lookup. At most one index matches, because the name contains the row number.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable=(System.Data.DataTable)this.ViewState["DTable"];
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					DTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if("Name"+i.ToString()+"Row7"==strLocation)
				{
					DTable.Rows[i]["原因码"]=strNumber;
				}
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					DTable.Rows[i]["调入仓库"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
			}
			DataGridPro_Text();
		}
		/// <summary>
		/// Checks the cell named by strLocation against the database and fills dependent columns.
		/// For material, an empty value, a voided code or a non-stock code clears the whole row,
		/// and a duplicate is blanked. A bad unit, warehouse or reason code is blanked with an
		/// alert. A missing average-cost record only alerts.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia dha=new DBZenberia();
			string strSql;
			DTable=(System.Data.DataTable)this.ViewState["DTable"];
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					// Column 1 is 物料编号, following the grid-to-table column mapping.
					if(DTable.Rows[i][1].ToString()=="")
					{
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					for(int t=0;t<DTable.Rows.Count;t++)
					{
						// Example: rows 0 and 2 both hold M1 and row 2 was edited. When t=0 it
						// matches, row 2's code is blanked, and the alert names row 1.
						if(DTable.Rows[t]["物料编号"].ToString()!="" && DTable.Rows[i]["物料编号"].ToString()==DTable.Rows[t]["物料编号"].ToString() && i!=t)
						{
							DTable.Rows[i]["物料编号"]="";
							JSUtil.Alert(this,"最新输入的物料编号与第"+(t+1).ToString()+"行物料编号重复，请重新输入！");
							return;
						}
					}
					strSql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlEscape(DTable.Rows[i]["物料编号"].ToString())+"'";
					if(dha.ExecuteSelectCommand(strSql,"物料档案_控制档案")>0)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					strSql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位 FROM 物料档案_基本档案 LEFT OUTER JOIN "+
						" 物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where "+
						" ( 物料档案_基本档案.库存='S' ) and "+
						" 物料档案_基本档案.物料编号='"+SqlEscape(DTable.Rows[i]["物料编号"].ToString())+"'";
					if(dha.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<DTable.Columns.Count;j++)
						{
							DTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					System.Data.DataTable DT1=dha.theDataSet.Tables["物料档案_基本档案_物料编号"];
					DTable.Rows[i]["库存单位"]=DT1.Rows[0]["库存单位"];
					// A valid material replaces the row's unit and warehouse with its defaults
					// each time the code is checked.
					DTable.Rows[i]["调入仓库"]=DT1.Rows[0]["缺省仓库"];
				}
				if("Name"+i.ToString()+"Row4"==strLocation && DTable.Rows[i]["库存单位"].ToString()!="")
				{
					// The entered unit passes if it equals either the stock unit or the purchase
					// unit of the material.
					strSql=string.Format("Select  库存单位,采购单位  from  物料档案_数量档案  where  物料编号='{0}' and (库存单位='{1}'  or  采购单位='{2}')",SqlEscape(DTable.Rows[i]["物料编号"].ToString()),SqlEscape(DTable.Rows[i]["库存单位"].ToString()),SqlEscape(DTable.Rows[i]["库存单位"].ToString()));
					if(dha.ExecuteSelectCommand(strSql,"物料档案_数量档案")<1)
					{
						JSUtil.Alert(this,"你输入的单位没有定义，请重新输入！");
						DTable.Rows[i]["库存单位"]="";
					}
				}
				if("Name"+i.ToString()+"Row5"==strLocation && DTable.Rows[i]["调入仓库"].ToString()!="")
				{
					// 负责人 is wrapped in commas so that LIKE matches whole list entries. For 负责人
					// 'E01,E02' the tested text is ',E01,E02,', which matches '%,E01,%' but not a
					// partial code.
					strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlEscape(DTable.Rows[i]["调入仓库"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlEscape(Session["uid"].ToString())+"')+',%')";
					if(dha.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["调入仓库"]="";
						return;
					}
					strSql="Select  top 1 物料编号 from  仓储库存_平均成本 where  仓库编号='"+SqlEscape(DTable.Rows[i]["调入仓库"].ToString())+"' and  物料编号='"+SqlEscape(DTable.Rows[i]["物料编号"].ToString())+"'";
					if(dha.ExecuteSelectCommand(strSql,"仓储库存_平均成本")<1)
					{
						// Only a warning is shown; the warehouse stays in the row.
						JSUtil.Alert(this,"物料仓库档无此物料！");
					}
				}
				if("Name"+i.ToString()+"Row7"==strLocation && DTable.Rows[i]["原因码"].ToString()!="")
				{
					strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlEscape(DTable.Rows[i]["原因码"].ToString())+"'";
					if(dha.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因码"]="";
					}
				}
			}
		}
		/// <summary>
		/// Copies posted values into the table row by row. Text columns 1, 2, 4, 5 and 7 are copied
		/// as they are, while columns 3 and 6 are parsed as numbers. The lookup for
		/// HiddenCommonLocation runs within the loop after that row's text columns are copied.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["DTable"]==null)
			{
				return;
			}
			DTable=(System.Data.DataTable)this.ViewState["DTable"];			
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0; j<DataGridPro1.theDataGrid.Items[0].Cells.Count;j++)
				{
					// Column 0 is the display sequence and has no input; 3 and 6 are handled
					// below.
					if((j>0 && j<3) || (j>3 && j<6) || j==7)
					{
						DTable.Rows[i][j]=Request.Form["Name"+i.ToString()+"Row"+j.ToString()];
					}
				}
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"  || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row7" || Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4")
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
				//行号
				if(Request.Form["name"+i.ToString()+"row3"]!="")
				{
					try
					{
						// Parsed as Int16, e.g. "12" gives 12. Bad text alerts and keeps the
						// previous value, while an empty box stores DBNull.
						DTable.Rows[i]["行号"]=System.Convert.ToInt16(Request.Form["name"+i.ToString()+"row3"].ToString());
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
				//数量
				if(Request.Form["name"+i.ToString()+"row6"]!="")
				{
					try
					{
						// Parsed as single, e.g. "2.5". Unlike 行号, bad text here also clears the
						// value to DBNull.
						DTable.Rows[i]["数量"]=System.Convert.ToSingle(Request.Form["name"+i.ToString()+"row6"].ToString());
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
		/// <summary>
		/// After Init's rewrite the query reads "select 行号 as 序号,物料编号,采购订单号,采购订单行号 as
		/// 行号,库存单位,调入仓库,数量,原因码 from ...". Its column order therefore equals the grid's. The result
		/// becomes DTable and is kept in ViewState.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			string strSql="select   "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strShowFileds[i];
			}
			strSql=strSql+"  from  仓储库存_业务子表 where  业务编号='6303' and  单据编号='"+SqlEscape(strID)+"'";
			DBZenberia dha=new DBZenberia();
			dha.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			DTable=dha.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(DTable);
			this.ViewState["DTable"]=DTable;
		}

		//在DataGrid中显示
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// Overwrites 序号 with 1..n, so after deleting the second of three rows the rest show 1
			// and 2.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1]["序号"]=i;
			}
			DataGridPro1.DataSource =DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Cells 1–7 are bound columns without a DataField, so they stay empty until this fills
		/// them with INPUTs named by location. It must follow every DataBind. Values are
		/// HTML-encoded so quotes in data keep the markup intact. Columns 1, 5 and 7 are yellow and
		/// open a picker on double-click, while columns 3 and 6 react on blur.
		/// </summary>
		private void DataGridPro_Text()
		{
			string strLocation="";
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0; j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strLocation="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						// This id is the name that DataGridPro_DelRow compares against.
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strLocation);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightBlue;
					}
					if(j==1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strLocation,strLocation,strLocation);
					}
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
					}
					if(j==3)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"   Onblur=\"return DataGridPro_Onblur('{2}')\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strLocation);
					}
					if(j==4)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strLocation,strLocation);
					}
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strLocation,strLocation,strLocation);
					}
					if(j==6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" value=\"{1}\"  type=\"text\"   Onblur=\"return DataGridPro_Onblur('{2}')\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strLocation);
					}
					if(j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text =string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),strLocation,strLocation,strLocation);
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the lines are not ready to save, after showing an alert. That happens
		/// when a line with a material lacks a unit, warehouse or quantity, or when no line has a
		/// material at all. Lines without a material are ignored.
		/// </summary>
		private bool IFDataFull()
		{
			bool bNull=true;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					bNull=false;
					if(DTable.Rows[i]["库存单位"].ToString()=="")
					{
						// Turns the index into the 1-based row number for the message; the method
						// returns right after, so the loop is not disturbed.
						i=i+1;
						JSUtil.Alert(this,"第"+i.ToString()+"行库存单位不能为空，请输入！") ;
						return true;
					}
					if(DTable.Rows[i]["调入仓库"].ToString()=="")
					{
						i=i+1;
						JSUtil.Alert(this,"第"+i.ToString()+"行仓库编号不能为空，请输入！") ;
						return true;
					}
					if(DTable.Rows[i]["数量"].ToString()=="")
					{
						i=i+1;
						JSUtil.Alert(this,"第"+i.ToString()+"行数量不能为空，请输入！") ;
						return true;
					}
				}
			}
			if(bNull)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！") ;
			}
			return bNull;
		}
		/// <summary>
		/// First checks the last-edited cell again and then completeness. Inside one transaction it
		/// reads the supplier's currency, updates the header, deletes every line of the document
		/// and inserts the non-empty rows again. Any failing statement rolls everything back.
		/// Returns -1 on failure and 0 on success.
		/// </summary>
		private int EditSave()
		{
			if(Request["HiddenCommonLocation"]!=null && Request["HiddenCommonLocation"].ToString()!="")
			{
				DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
			}
			if(IFDataFull())
			{
				return -1;
			}
			string[] p=new string[2];
			string IFJC="";
			System.Data.SqlClient.SqlCommand sqlComm = new System.Data.SqlClient.SqlCommand();
			sqlComm.Connection=sqlConnection1;
			// Used here as [1] document number, [2] document date and [3] supplier/business unit.
			string[] str=(string[])Session["strMatter"];
			sqlConnection1.Open();
			System.Data.SqlClient.SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
			sqlComm.Transaction=sqlTransaction;
			string HBMC="";
			sqlComm.CommandText="Select  货币名称 from  基础信息_供应商档案  where 供应商编号='"+SqlEscape(str[3])+"'";
			System.Data.SqlClient.SqlDataReader DBReader=sqlComm.ExecuteReader();
			if(DBReader.Read())
			{
				// An unknown supplier leaves the currency as "".
				HBMC=DBReader[0].ToString();
			}
			DBReader.Close();
			sqlComm.CommandText=string.Format("update  仓储库存_业务主表 set  单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}' where  业务编号='6303' and  单据编号='{4}'",SqlEscape(str[2]),SqlEscape(str[3]),System.DateTime.Now.ToString(),SqlEscape(Session["uid"].ToString()),SqlEscape(str[1]));
			try
			{
				sqlComm.ExecuteNonQuery();
			}
			catch(Exception Err)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+Err.Message.ToString());
				return -1;
			}
            sqlComm.CommandText = string.Format("Delete  from 仓储库存_业务子表 where   业务编号='6303' and  单据编号='{0}'",SqlEscape(str[1]));
			try
			{
				sqlComm.ExecuteNonQuery();
			}
			catch(Exception Err)
			{
				sqlTransaction.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表中记录出错，出错原因："+Err.Message.ToString());
				return -1;
			}
			int iRow=1;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					// coalesce gives a ratio of 1 when it is null.
					sqlComm.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+SqlEscape(DTable.Rows[i]["物料编号"].ToString())+"'";
					DBReader=sqlComm.ExecuteReader();
					DBReader.Read();
					p[0]=DBReader[0].ToString();
					p[1]=DBReader[1].ToString();
					DBReader.Close();
					// The ratio applies only when the line's unit is the purchase unit. Example:
					// ratio 12, equal units, 数量 2 gives 采购数量 24. Other units use 1.
					if(p[0].Trim()!=DTable.Rows[i]["库存单位"].ToString().Trim())
					{
						p[1]="1";
					}
					sqlComm.CommandText="select  是否检验  from  质量检验_物料检验 where 物料编号='"+SqlEscape(DTable.Rows[i]["物料编号"].ToString())+"'";
					DBReader=sqlComm.ExecuteReader();
					if(DBReader.Read())
					{
						IFJC=DBReader[0].ToString();
					}
					DBReader.Close();
					// Lines are renumbered 1..n by iRow, skipping empty rows. 组号 '61' and 影响成本 'N'
					// are fixed, and an empty 行号 inserts null into 采购订单行号.
					sqlComm.CommandText=string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,物料编号,采购订单号,库存单位,调入仓库,采购数量,数量,组号,影响成本,采购库存比,货币名称,是否检验,原因码,采购订单行号)values ('6303','{0}',{1},'{2}','{3}','{4}','{5}',{6},{7},'{8}','N',{9},'{10}','{11}','{12}',{13})",SqlEscape(str[1]),iRow,SqlEscape(DTable.Rows[i]["物料编号"].ToString()),SqlEscape(DTable.Rows[i]["采购订单号"].ToString()),SqlEscape(DTable.Rows[i]["库存单位"].ToString()),SqlEscape(DTable.Rows[i]["调入仓库"].ToString()),System.Convert.ToString(System.Convert.ToSingle(p[1])*(double)DTable.Rows[i]["数量"]),DTable.Rows[i]["数量"].ToString(),"61",p[1],SqlEscape(HBMC),SqlEscape(IFJC),SqlEscape(DTable.Rows[i]["原因码"].ToString()),DTable.Rows[i]["行号"].ToString()==""?"null":DTable.Rows[i]["行号"].ToString());
					try
					{
						sqlComm.ExecuteNonQuery();
					}
					catch(Exception Err)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+Err.Message.ToString());
						sqlTransaction.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					iRow++;
				}
			}
			sqlTransaction.Commit();
			sqlConnection1.Close();
			return 0;
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Opened and closed only inside EditSave.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent wires Init before base.OnInit raises it, so
			// directuntread_main_downEdit_Init runs on every request.
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.directuntread_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.directuntread_main_downEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Adds the eight grid columns on every request, before Load, so grid items exist for
		/// DataGridPro_TOtable to read. Only column 0 is bound, to 序号. Headers of columns 0, 1, 4,
		/// 5 and 6 get the MustFillItem class.
		/// </summary>
		private void directuntread_main_downEdit_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth= "32,100,80,40,58,60,68,60";
			strShowFileds=new string[8];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="采购订单号";
			strShowFileds[3]="行号";
			strShowFileds[4]="库存单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="数量";
			strShowFileds[7]="原因码";
			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn dg=new BoundColumn();
				dg.HeaderText = strShowFileds[i];
				if (i==0)
				{
					dg.DataField =strShowFileds[i];
				}
				if (i==0 || i==1 || i==4 || i==5 || i==6)
				{
					dg.HeaderStyle.CssClass  = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(dg);
			}		
			// These entries are now select expressions for DataGridPro_Init; the headers above
			// already used the display names.
			strShowFileds[0]="行号 as 序号";
			strShowFileds[3]="采购订单行号 as  行号";
			strShowFileds[5]="调入仓库";
		}

		private void directuntread_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits both hidden fields with the posted values, so the page's client script can
			// read them before Page_Load's script clears them.
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
