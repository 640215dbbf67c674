/*
 * Lets a user edit the detail lines of one 'OBS' stock document in a grid, then saves the lines
 * back. On the first load the lines are read into a DataTable, which is kept in ViewState and
 * shown as a grid of hand-built input boxes. On each postback the posted values are copied back
 * into that table. A change reported in HiddenCommonLocation runs lookups that fill or clear other
 * columns, and HiddenCommon opens a chooser dialog whose pick comes back through Session on a
 * later load. Session["Event"] adds, deletes or saves rows. Input names follow
 * "Name{row}Row{column}", which links the rendering, the form reading and the lookups.
 */
namespace brametra.Quality.Productiontask
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;

	public class create_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used only by EditSave, which opens and closes it on every save, including each failure
		/// path.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Holds nine entries. The Init handler fills them with plain column names to build the
		/// grid columns. DataGridPro_Init then overwrites them with select expressions whose
		/// aliases match those names, so the first nine query columns line up with the grid columns
		/// by position.
		/// </summary>
		protected string[] strShowFields; //列表定义

		/// <summary>
		/// The working copy of the document lines. Its column positions 0 to 8 match the grid
		/// columns, and the code relies on this when it indexes cells by j and clears columns [1],
		/// [2], [3] and [7].
		/// </summary>
		protected DataTable DTable;

		//SQL字符串转义
		private static string SqlText(string strValue)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal: O'Neil
			// becomes O''Neil. A null value becomes an empty literal.
			if(strValue==null)
				return "";
			return strValue.Replace("'","''");
		}

		//数据表格展示
		private void ShowDataGrid(DataTable DT)
		{
			// Renumbers 行号 as 1..Count on every bind, so after a deletion the numbers close up.
			// Deleting the second of three rows leaves 1 and 2. EditSave inserts this 行号 as the
			// line number.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1]["行号"]=i;
			}
			this.DataGridPro1.DataSource =DT;
			this.DataGridPro1.DataBind();
		}
		//数据表格初始化
		private void DataGridPro_Init(string strID)
		{
			// Each alias equals a DataField set in the Init handler, for example 调入仓库 becomes
			// 仓库编号, so the bound columns find their data. The columns appended after entry 8 stay
			// in the table but are not shown.
			strShowFields[0]="仓储库存_业务子表.行号";
			strShowFields[1]="仓储库存_业务子表.物料编号";
			strShowFields[2]="仓储库存_业务子表.库存单位 as  单位";
			strShowFields[3]="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFields[4]="仓储库存_业务子表.批次编号 as  批号";
			strShowFields[5]="仓储库存_业务子表.原因码 as  原因";
			strShowFields[6]="仓储库存_业务子表.数量 as  报废数量";
			strShowFields[7]="物料档案_数量档案.辅助单位";
			strShowFields[8]="仓储库存_业务子表.辅助量";
			
			string strsql ="select  "+strShowFields[0];
			// GetUpperBound(0) is 8 for a nine-element array, so entries 1 to 8 are appended after
			// entry 0.
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strsql+=","+strShowFields[i];
			}
			strsql+=",仓储库存_业务子表.业务编号 ,仓储库存_业务子表.单据编号,仓储库存_业务子表.组号 ,仓储库存_业务子表.影响成本 ,";
			strsql = strsql + " 物料档案_控制档案.辅助量控制 ,物料档案_控制档案.批次管理";
			strsql=strsql+" FROM 仓储库存_业务子表 , 物料档案_基本档案 ,物料档案_数量档案 ,物料档案_控制档案";
			strsql = strsql + " WHERE ( 物料档案_基本档案.物料编号 = 仓储库存_业务子表.物料编号 ) ";
			strsql = strsql + " and (物料档案_数量档案.物料编号 = 仓储库存_业务子表.物料编号 ) and ( 物料档案_控制档案.物料编号 = 仓储库存_业务子表.物料编号)";
			// Only lines of business 'OBS' with this document number are loaded. The joins are
			// inner joins, so a line whose material has no row in any one of the three 物料档案 tables
			// is not loaded.
			strsql = strsql + " and ( ( 仓储库存_业务子表.业务编号 = 'OBS' ) and ( 仓储库存_业务子表.单据编号 = '"+SqlText(strID)+"' ) ) ";
			strsql=strsql+" ORDER BY  仓储库存_业务子表.业务编号 ASC,仓储库存_业务子表.单据编号 ASC, 仓储库存_业务子表.行号 ASC  ";

			DBZenberia DB =new DBZenberia();
			DB.ExecuteSelectCommand(strsql,"仓储库存_业务子表");

			DTable =DB.theDataSet.Tables["仓储库存_业务子表"];

			ShowDataGrid(DTable);

			// Kept in ViewState so that later postbacks can restore the lines without querying
			// again. DataGridPro_TOtable, DataGridPro_NumberToValue and the other helpers all read
			// it from there.
			this.ViewState["DTable"]=DTable;

		}
		//数据表格值改变
		private void DataGridPro_Text()
		{
			// Binding creates the grid items first. The loop then replaces each cell's text by
			// column index j, which assumes grid column j and DTable column j hold the same field.
			ShowDataGrid(DTable);
			double douNum =0;
			string strname="";
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// For row 2, column 4 this gives "Name2Row4". DataGridPro_TOtable reads the
					// value back from Request.Form under this name, and HiddenCommon and
					// HiddenCommonLocation carry the same form.
					strname="Name"+i.ToString()+"Row"+j.ToString();

					if(j==0)
					{
						//添加“选择行”
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						// Column 0 gets the id Name{i}Row0, the same form that DataGridPro_DelRow
						// matches against the delete location.
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strname);
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");

					}
					//设置背景颜色
					if(j==0||j==2||j==3||j==7)
					{
						// Shades the row number, unit, warehouse and auxiliary unit columns. None
						// of these four gets an editable input in the code below, apart from the
						// warehouse at j==3.
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor= System.Drawing.Color.LightBlue;
					}

					//“带选择框”
					if(j==1)
					{
						// Material code box, limited to 20 characters. The value is HTML-encoded
						// so that quotes in the data cannot end the value attribute early.
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" ; maxLength=\"20\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strname+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strname+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strname+"')\">";
						
					}
					//“带选择框”
					if(j==3)
					{
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" ; maxLength=\"10\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strname+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strname+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strname+"')\">";
						
					}
					//“带选择框”
					if(j==5)
					{
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\""+HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" ; maxLength=\"2\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('"+strname+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strname+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strname+"')\">";
						
					}
					//“批号”
					if(j==4)
					{
						// A batch that is null or the asterisk marker is rendered read-only with
						// the marker. DataGridPro_NumberToValue sets that marker for materials
						// without batch management.
						if(DTable.Rows[i]["批号"]==System.DBNull.Value||DTable.Rows[i]["批号"].ToString()=="**********")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+"**********"+"\"   type=\"text\">";
						}
						else
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\""+HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" ; maxLength=\"10\"; onchange=\"return DataGridPro_onchange('"+strname+"')\"   OnDblClick=\"return DataGridPro_OnDblClick('"+strname+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+strname+"')\">";
						}
					}
					//“报废数量”
					if(j==6)
					{
						try
						{
							// The cast fails for DBNull, and the catch then leaves douNum
							// unchanged. douNum is used only when the text contains ".", which the
							// empty text of DBNull never does.
							douNum =(double)DTable.Rows[i][j];
						}
						catch{}

						// Whole numbers are shown as stored, for example "5". A value with a
						// decimal point is rounded to two places, so 3.14159 shows as 3.14.
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\""+((DTable.Rows[i][j].ToString().IndexOf(".")==-1)?DTable.Rows[i][j].ToString(): Math.Round(douNum,2).ToString())+"\"  type=\"text\" maxLength=\"8\"  onchange=\"return DataGridPro_onchange('"+strname+"')\"   OnFocus=\"return  DataGridPro_OnFocus('"+strname+"')\">";
					}

					//“辅助量”
					if(j==8)
					{
						// The auxiliary quantity is read-only only when it is null and the row has
						// no auxiliary unit. This input has no onchange handler, so edits to it
						// never reach DataGridPro_NumberToValue.
						if(DTable.Rows[i]["辅助量"]==System.DBNull.Value && DTable.Rows[i]["辅助单位"].ToString()=="")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\""+DTable.Rows[i][j].ToString()+"\"  type=\"text\">";
						}
						else
						{
							try
							{
								douNum =(double)DTable.Rows[i][j];
							}
							catch{}

							// "0" is shown as empty, "7" as 7, and 2.456 as 2.46.
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text ="<INPUT name=\""+strname+"\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\""+((DTable.Rows[i][j].ToString()=="0")?"":(DTable.Rows[i][j].ToString().IndexOf(".")==-1)?DTable.Rows[i][j].ToString():Math.Round(douNum,2).ToString())+"\"  type=\"text\" maxLength=\"8\">";
						}
					}


				}
			}

		}
		//数据表格转化到DataTable表格
		private void DataGridPro_TOtable()
		{
			// There is no table when the page was first opened without strNumber. In that case
			// there is nothing to copy.
			if(this.ViewState["DTable"]==null)
				return;
			// Because this is the same object that ViewState holds, the in-place edits below are
			// also what DataGridPro_NumberToValue and later saves see.
			DTable=(DataTable)this.ViewState["DTable"];

			// Grid item i is taken to be table row i. This holds because the grid was bound from
			// this same table on the previous response, with every line on one page.
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//获取物料编号
				DTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];

				//获取仓库编号
				DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row3"];
				//获取原因
				DTable.Rows[i]["原因"]=Request.Form["Name"+i.ToString()+"Row5"];


				//获取批号
				if(DTable.Rows[i]["批号"]==System.DBNull.Value||DTable.Rows[i]["批号"].ToString()=="**********")
				{
					// A read-only batch box posts the marker back, so the marker is kept for rows
					// without batch management.
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row4"];
				}
				else
				{
					// For a row that had a real batch, a posted marker is stored as empty.
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row4"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row4"];
				}


				//获取报废数量
				if(Request.Form["name"+i.ToString()+"row6"]!="")
				{
					// The "name…row…" lookup matches the "Name…Row…" inputs, because form keys are
					// compared without regard to case. A blank box stores DBNull.
					try
					{
						DTable.Rows[i]["报废数量"]=Convert.ToDouble(Request.Form["name"+i.ToString()+"row6"].ToString());
					}
					catch
					{
						// If parsing fails, the quantity is cleared so the save stops on it, and
						// the field is refocused after one second.
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行输入的数量类型出错，请重新输入！") ;
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+i.ToString()+"Row6'].focus();document.all['Name"+i.ToString()+"Row6'].select()\",1000)");
						DTable.Rows[i]["报废数量"]=System.DBNull.Value;
					}
				}
				else
				{
					// An empty quantity is stored as DBNull. IFDataFull later rejects such a row
					// if it has a material code.
					DTable.Rows[i]["报废数量"]=System.DBNull.Value;
				}

				//获取辅助量
				if(Request.Form["name"+i.ToString()+"row8"]!="")
				{
					try
					{
						DTable.Rows[i]["辅助量"]=Convert.ToDouble(Request.Form["name"+i.ToString()+"row8"].ToString());
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行输入的数量类型出错，请重新输入！") ;
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+i.ToString()+"Row8'].focus() ;document.all['Name"+i.ToString()+"Row8'].select()\",1000)");
						DTable.Rows[i]["辅助量"]=System.DBNull.Value;
					}
				}
				else
				{
					// A blank auxiliary quantity is stored as DBNull.
					DTable.Rows[i]["辅助量"]=System.DBNull.Value;
				}


				//当前输入位置的值改变时，自动填充其他值
				if(Request["HiddenCommonLocation"]!=null)
				{
					// The lookups run only when the changed field belongs to this row and is
					// column 1, 3, 4, 5 or 6. For example, "Name2Row3" runs them while i is 2.
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4"||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"||
						Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6")
					{
						// This runs before later rows are copied. The duplicate check inside looks
						// only at earlier rows, which have already been updated from the form.
						this.DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}

				}
			}
			
		}
		
		//根据一个控件的值自动填充其他控件的值(当值改变时)
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// One helper serves every lookup below, and each query's result is read back from the
			// table name passed with it. The code treats the return value as the number of rows
			// found.
			DBZenberia DB =new DBZenberia();
			string strsql;
			DataTable dtTemp;

			// Only the row whose name matches strLocation is checked. Several early returns stop
			// all further checks once an alert is raised.
			DTable=(DataTable)this.ViewState["DTable"];

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//当值物料编号改变时，自动填充单位，仓库编号
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					if(DTable.Rows[i]["物料编号"].ToString()=="")
					{
						// Clearing the material code also clears the unit, the warehouse and the
						// auxiliary unit by position.
						DTable.Rows[i][2]=System.DBNull.Value;
						DTable.Rows[i][3]=System.DBNull.Value;
						DTable.Rows[i][7]=System.DBNull.Value;
					}
					else
					{
						//判断输入的物料编号是否已经存在于表格中
						for(int l=0;l<i;l++)
						{
							// Only earlier rows are compared. If row 3 repeats row 1, l=0 and i=2:
							// row 3's code is cleared, both indexes become 1-based for the message
							// "第3行…第1行", and the method returns.
							if(DTable.Rows[l]["物料编号"].ToString()!="")
							{
								if(DTable.Rows[l]["物料编号"].ToString()==DTable.Rows[i]["物料编号"].ToString())
								{
									DTable.Rows[i]["物料编号"]="";
									l++;i++;
									JSUtil.Alert(this,"第"+i.ToString()+"行物料编号与第"+l.ToString()+"行物料编号重复，请重新输入！");
									return;
								}
							}
						}

						//如果输入的物料编号已作废
						strsql="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";

						// 使用状态=4 marks a voided material. Its code, unit, warehouse and auxiliary
						// unit are cleared.
						if(DB.ExecuteSelectCommand(strsql," 物料档案_控制档案")>0)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");

							DTable.Rows[i][1]=System.DBNull.Value;
							DTable.Rows[i][2]=System.DBNull.Value;
							DTable.Rows[i][3]=System.DBNull.Value;
							DTable.Rows[i][7]=System.DBNull.Value;
							return;
						}

						//如果输入物料编号不存在
						strsql="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where   物料档案_基本档案.物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";

						// A LEFT OUTER JOIN is used, so a material without a 数量档案 row is still
						// found, with a null auxiliary unit.
						if(DB.ExecuteSelectCommand(strsql,"物料档案_基本档案_物料编号")<1)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的物料编号不存在，请重新输入！");

							DTable.Rows[i][1]=System.DBNull.Value;
							DTable.Rows[i][2]=System.DBNull.Value;
							DTable.Rows[i][3]=System.DBNull.Value;

							DTable.Rows[i][7]=System.DBNull.Value;
							return;
						}

						// Copies the stock unit, the default warehouse and the auxiliary unit from
						// the first matching row.
						dtTemp=DB.theDataSet.Tables["物料档案_基本档案_物料编号"] ;

						//填充值
						DTable.Rows[i]["单位"]=dtTemp.Rows[0]["库存单位"];
						DTable.Rows[i]["仓库编号"]=dtTemp.Rows[0]["缺省仓库"];
						DTable.Rows[i]["辅助单位"]=dtTemp.Rows[0]["辅助单位"];

						strsql="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
						DB.ExecuteSelectCommand(strsql,"物料档案_控制档案_批次管理_辅助量控制");
						
						dtTemp=DB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"] ;

						// When the material has no control row, the batch and auxiliary fields are
						// left as they are.
						if(dtTemp.Rows.Count>0)
						{
							//批次管理
							if(dtTemp.Rows[0]["批次管理"].ToString().ToLower()=="true")
							{
								// For a batch-managed material the marker becomes empty, which
								// forces the user to enter a batch. For any other material the
								// marker is set, which makes the batch read-only and skips the
								// batch check in IFDataFull.
								if(DTable.Rows[i]["批号"].ToString()=="**********")
								{
									DTable.Rows[i]["批号"]="";
								}
							}
							else
							{
								DTable.Rows[i]["批号"]="**********";
							}

							//辅助量控制
							if(dtTemp.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
							{
								// A controlled auxiliary quantity starts at 0 so that its box is
								// editable. IFDataFull still rejects 0 when there is an auxiliary
								// unit. An uncontrolled one is nulled with an empty unit, which
								// makes its box read-only.
								if(DTable.Rows[i]["辅助量"]==System.DBNull.Value)
								{
									DTable.Rows[i]["辅助量"]=0;
								}
							}
							else
							{
								DTable.Rows[i]["辅助量"]=System.DBNull.Value;
								DTable.Rows[i]["辅助单位"]="";
							}
						}
					}
				}

				//当值仓库编号改变时
				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					if(DTable.Rows[i]["仓库编号"].ToString()!="")
					{
						// The warehouse must exist, and the current user's employee number must be
						// in its comma-separated 负责人 list. Wrapping both sides in commas makes E01
						// match ",E01,E02," but not ",E011,".
						strsql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+"')+',%')";

						//判断输入的仓库是否存在
						if(DB.ExecuteSelectCommand(strsql,"仓储库存_仓库编号")<1)
						{
							JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
							DTable.Rows[i]["仓库编号"]="";
							// Clearing the warehouse and returning also skips the batch check for
							// this change.
							return;
						}

						//判断物料是否存在于仓库中
						strsql="Select  top 1 物料编号 from  仓储库存_平均成本 where  仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+"' and  物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
						// A material with no cost record in the warehouse only triggers a warning.
						// The warehouse is kept.
						if(DB.ExecuteSelectCommand(strsql,"仓储库存_平均成本")<1)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此物料！");
						}


					}

				}


				//当值批号或者仓库编号改变时
				if("Name"+i.ToString()+"Row4"==strLocation||"Name"+i.ToString()+"Row3"==strLocation)
				{
					// The batch is checked again when either the batch or the warehouse changes.
					// An empty batch and the marker are skipped.
					if(DTable.Rows[i]["批号"].ToString()!=""&&DTable.Rows[i]["批号"].ToString()!="**********")
					{
						//判断输入的批号是否存在
						strsql=String.Format("Select count(*) from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",
							SqlText(DTable.Rows[i]["物料编号"].ToString()),SqlText(DTable.Rows[i]["批号"].ToString()),SqlText(DTable.Rows[i]["仓库编号"].ToString()));

						DB.ExecuteSelectCommand(strsql,"仓储库存_物料数量");

						// count(*) returns an int, so the cast holds. When no stock row exists for
						// the material, batch and warehouse, the batch is cleared.
						if((int)DB.theDataSet.Tables["仓储库存_物料数量"].Rows[0][0]<1)
						{
							DTable.Rows[i]["批号"]="";

							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行物料仓库档无此批号！");
							return;
						}
					}
				}



				//当值报废数量时改变
				if("Name"+i.ToString()+"Row6"==strLocation)
				{
					if(DTable.Rows[i]["报废数量"].ToString()!="")
					{
						//检查输入数组是否有效
						strsql="Select 现有量控制 From  系统数据_业务控制  where 业务编号='OBS'";
						DB.ExecuteSelectCommand(strsql,"系统数据_业务控制");

						if(DB.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString()=="N")
						{
							return ;
						}



						// An empty batch is looked up under the marker value.
						strsql=String.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",
							SqlText(DTable.Rows[i]["物料编号"].ToString()),SqlText(DTable.Rows[i]["批号"].ToString()==""?"**********":DTable.Rows[i]["批号"].ToString()),
							SqlText(DTable.Rows[i]["仓库编号"].ToString()));
						
						double douSum=0;
						
						DB.ExecuteSelectCommand(strsql,"仓储库存_物料数量");

						if(DB.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
						{
							// With no stock row douSum stays 0, so any positive quantity is
							// reported as a shortage of "只有：0".
							douSum =(double)DB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"]  ; 
						}


						// With stock 5 and an entered quantity of 8, the alert shows 5. The
						// quantity is cleared only when 批次更新 is "Y", otherwise it is kept.
						if(douSum<(double)DTable.Rows[i]["报废数量"])
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行的现存量不足，只有："+douSum.ToString());

							strsql="Select 批次更新 From  系统数据_业务控制  where 业务编号='OBS'";
							// Empties the table filled by the 现有量控制 query before the same name is
							// used again for 批次更新.
							DB.theDataSet.Tables["系统数据_业务控制"].Clear() ; 
							DB.ExecuteSelectCommand(strsql,"系统数据_业务控制");

							if(DB.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
							{
								DTable.Rows[i]["报废数量"]=System.DBNull.Value  ; 
							}
						}
					}
				}


				//当值原因编号改变时，检查原因码是否存在
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					if(DTable.Rows[i]["原因"].ToString()!="")
					{
						//如果输入原因不存在
						strsql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(DTable.Rows[i]["原因"].ToString())+"'";
						

						// An unknown reason code is cleared with an alert.
						if(DB.ExecuteSelectCommand(strsql,"基础信息_原因码表")<1)
						{
							JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行输入的原因码错误，请重新输入！");
							DTable.Rows[i]["原因"]="";
						}

					}

				}

			}

		
		
		}
	
		//给指定的文本框赋值
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
						
			// Writes a value picked in a dialog into the named cell, then renders the grid again,
			// because the table changed after this request's earlier render.
			DTable=(DataTable)this.ViewState["DTable"];
			
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//物料编号
				if("Name"+i.ToString()+"Row1"==strLocation)
				{
					DTable.Rows[i]["物料编号"]=strNumber;

					// A picked material or warehouse runs the same lookups as a typed change. A
					// picked batch or reason is stored without checks.
					this.DataGridPro_NumberToValue(strLocation);
				}

				//仓库编号
				if("Name"+i.ToString()+"Row3"==strLocation)
				{
					DTable.Rows[i]["仓库编号"]=strNumber;

					this.DataGridPro_NumberToValue(strLocation);
				}	
				//批号
				if("Name"+i.ToString()+"Row4"==strLocation)
				{
					// A picked marker is stored as an empty batch.
					DTable.Rows[i]["批号"]=strNumber=="**********"?"":strNumber;
				}
				//原因
				if("Name"+i.ToString()+"Row5"==strLocation)
				{
					DTable.Rows[i]["原因"]=strNumber;
				}
			}
			
			this.DataGridPro_Text();
		}

		//删除表格中的一行记录
		private void DataGridPro_DelRow(string strLocation)
		{

			DTable=(DataTable)this.ViewState["DTable"];

			if(DTable.Rows.Count<1)
				return;

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				//给行定位
				if("Name"+i.ToString()+"Row0"==strLocation)
				{
					// The location has the form Name{i}Row0. ShowDataGrid renumbers 行号, and
					// Page_Load then calls DataGridPro_Text to rebuild the inputs.
					DTable.Rows.RemoveAt(i);

					this.ShowDataGrid(DTable);
					return ;
				}
			}
		}
		
		//检查数据表是否填充
		private bool IFDataFull()
		{
			// Returns true when saving must stop: a filled row is missing a required value, or no
			// row has a material code at all. Rows without a material are ignored. Checks run in
			// order, and only the first failure is reported, as a 1-based row.
			bool Flag=true;
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					Flag=false;
					//仓库编号
					if(DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						// i becomes 1-based only for the message. The method returns straight
						// away, so the loop never sees the changed index.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}

					//批号
					if(DTable.Rows[i]["批号"].ToString()!="**********")
					{
						// A batch is required only when the row is not marked with the asterisk
						// marker.
						if(DTable.Rows[i]["批号"].ToString()=="")
						{
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
							return true;
						}
					}

					//报废数量
					if(DTable.Rows[i]["报废数量"].ToString()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的报废数量不能为空，请输入！");
						return true;
					}

					//辅助量
					if((DTable.Rows[i]["辅助量"]==System.DBNull.Value || DTable.Rows[i]["辅助量"].ToString()=="0")&&DTable.Rows[i]["辅助单位"].ToString()!="")
					{
						// With an auxiliary unit, a null or 0 auxiliary quantity is rejected. For
						// example, a row with a unit in 辅助单位 and 辅助量 0 stops the save.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}

			// Still true only if no row had a material code.
			if(Flag)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return Flag;


		}

		//把DataGrid中的数据更新到数据库
		private int EditSave()
		{
			// Returns -1 when the save stopped and 0 on success. Page_Load tells the other frames
			// which of the two happened.
			if (this.IFDataFull())
			{
				return -1;
			}
			
			// CompEnv[0] holds the purchase unit, and CompEnv[1] holds the purchase-to-stock ratio
			// as text. coalesce turns a null ratio into 1.
			string[] CompEnv=new string[2];
			CompEnv[0]="";
			CompEnv[1]="";

			SqlCommand ConnComm=new SqlCommand() ;
			ConnComm.Connection =sqlConnection1;

			// Index 1 is used as the document number and index 2 as the document date.
			string [] strSessionValue = (string [])Session["strMatter"] ;

			sqlConnection1.Open()  ;
			// The header update, the deletion of old lines and the inserts share one transaction.
			// Any failure rolls back, closes the connection and returns -1, so the stored document
			// stays unchanged.
			SqlTransaction trans = sqlConnection1.BeginTransaction();
			ConnComm.Transaction = trans;

			ConnComm.CommandText="update  仓储库存_业务主表 set  单据日期=@DocDate,修改日期=@EditDate,修改人=@Editor where 业务编号='OBS' and 单据编号=@DocNumber";
			ConnComm.Parameters.Clear();
			ConnComm.Parameters.Add(new SqlParameter("@DocDate",(object)(""+strSessionValue[2])));
			ConnComm.Parameters.Add(new SqlParameter("@EditDate",(object)System.DateTime.Now.ToString()));
			ConnComm.Parameters.Add(new SqlParameter("@Editor",(object)Session["uid"].ToString()));
			ConnComm.Parameters.Add(new SqlParameter("@DocNumber",(object)(""+strSessionValue[1])));
			try
			{
				ConnComm.ExecuteNonQuery() ;
			}
			catch(System.Exception ee)
			{
				trans.Rollback();
				sqlConnection1.Close() ;
				JSUtil.Alert(this,"更新仓储库存_业务主表记录出错，出错原因为："+ee.Message.ToString());
				return -1;
			}

			//数据子表先把数据删除
			ConnComm.CommandText="Delete  from 仓储库存_业务子表 where   业务编号='OBS' and  单据编号=@DocNumber";
			ConnComm.Parameters.Clear();
			ConnComm.Parameters.Add(new SqlParameter("@DocNumber",(object)(""+strSessionValue[1])));
			try
			{
				ConnComm.ExecuteNonQuery() ;
			}
			catch (System.Exception ee)
			{
				trans.Rollback();
				sqlConnection1.Close() ;
				JSUtil.Alert(this,"删除仓储库存_业务子表中记录出错，出错原因："+ee.Message.ToString());
				return -1;
			}


			
			//再插入
			for(int i=0;i<DTable.Rows.Count;i++)
			{

				// Rows without a material, which IFDataFull allows, are not saved.
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					//先检查采购单位
					ConnComm.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号=@MatterNumber" ;
					ConnComm.Parameters.Clear();
					ConnComm.Parameters.Add(new SqlParameter("@MatterNumber",(object)DTable.Rows[i]["物料编号"].ToString()));
					SqlDataReader ConDataReader;
					ConDataReader =ConnComm.ExecuteReader();
					if(ConDataReader.Read())
					{
						CompEnv[0]=ConDataReader[0].ToString();
						CompEnv[1]=ConDataReader[1].ToString();
					}
					// The reader must be closed before the next command runs on the same
					// connection.
					ConDataReader.Close();

					// If the purchase unit differs from the line's unit, the ratio becomes 1. With
					// equal units and a ratio of 12, a quantity of 24 saves 采购数量 2. With different
					// units it saves 24.
					if(CompEnv[0].Trim()!=DTable.Rows[i]["单位"].ToString().Trim())
					{
						CompEnv[1]="1";
					}

					ConnComm.CommandText="insert into 仓储库存_业务子表( 业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 批次编号, 原因码, 数量, 辅助量, 影响成本, 采购数量 ) "+
						" values ('OBS',@DocNumber,@RowNumber,@MatterNumber,@Unit,@Depot,@Batch,@Reason,@Quantity,@AuxQuantity,'N',@PurchaseQuantity)";
					ConnComm.Parameters.Clear();
					ConnComm.Parameters.Add(new SqlParameter("@DocNumber",(object)(""+strSessionValue[1])));
					ConnComm.Parameters.Add(new SqlParameter("@RowNumber",DTable.Rows[i]["行号"]));
					ConnComm.Parameters.Add(new SqlParameter("@MatterNumber",(object)DTable.Rows[i]["物料编号"].ToString()));
					ConnComm.Parameters.Add(new SqlParameter("@Unit",(object)DTable.Rows[i]["单位"].ToString()));
					ConnComm.Parameters.Add(new SqlParameter("@Depot",(object)DTable.Rows[i]["仓库编号"].ToString()));
					ConnComm.Parameters.Add(new SqlParameter("@Batch",(object)DTable.Rows[i]["批号"].ToString()));
					ConnComm.Parameters.Add(new SqlParameter("@Reason",(object)DTable.Rows[i]["原因"].ToString()));
					ConnComm.Parameters.Add(new SqlParameter("@Quantity",DTable.Rows[i]["报废数量"]));
					// An empty auxiliary quantity is sent as DBNull.
					ConnComm.Parameters.Add(new SqlParameter("@AuxQuantity",DTable.Rows[i]["辅助量"].ToString()==""?(object)System.DBNull.Value:DTable.Rows[i]["辅助量"]));
					// IFDataFull has already rejected an empty quantity, so the double cast here
					// reads a stored number.
					ConnComm.Parameters.Add(new SqlParameter("@PurchaseQuantity",(object)((double)DTable.Rows[i]["报废数量"]/Convert.ToSingle(CompEnv[1]))));

					try
					{
						ConnComm.ExecuteNonQuery() ;
					}
					catch(System.Exception ee)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+ee.Message.ToString());
						trans.Rollback();
						sqlConnection1.Close() ;
						return -1;
					}
				}
			}

			trans.Commit();
			sqlConnection1.Close() ;

			return 0;
				
		
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

			//检验用户是否已登录
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Users who are not logged in are redirected. Response.End stops the rest of the
				// page.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx") ;
				Response.End()  ;
				return;
			}


			//首次加载时
			if(!Page.IsPostBack)
			{
				// The lines are loaded only when a document number is given. Clearing thingNumber
				// keeps an old dialog pick from being applied to this page.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="")
				{
					//数据表格初始化
					this.DataGridPro_Init(Request.QueryString["strNumber"]);
					//数据表格数据更新
					this.DataGridPro_Text();
				}

				Session["thingNumber"]=null;
			}
			else 
			{
				// Posted values are copied back unless a dialog pick is waiting in both Session
				// and KindCommon. In that case DataGridPro_InsertNumber reads the table itself.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					//数据表格更新至table
					this.DataGridPro_TOtable();

					//数据表格数据更新
					this.DataGridPro_Text();
				}
			}

			
			//添加新记录
			if(this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("Row1") ? "manufacturer" : "thingNumber"]!=null)
			{
				// KindCommon holds the location saved when the dialog was opened, so its last four
				// characters select the column: "Name2Row3" gives "Row3". Row1 reads
				// Session["manufacturer"] and the others read thingNumber. Each case clears both
				// values so that the pick is applied once.
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["manufacturer"].ToString());

						Session["manufacturer"]=null;

						this.ViewState["KindCommon"]=null;
						break;
					case "Row3":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						
						Session["thingNumber"]=null;

						this.ViewState["KindCommon"]=null;
						break;
					case "Row4":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						
						Session["thingNumber"]=null;

						this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						
						Session["thingNumber"]=null;

						this.ViewState["KindCommon"]=null;
						break;

				}
			}
			else if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"].Length>4)
			{

				// The length check keeps Substring from failing on short values. Each case opens a
				// chooser and saves the location in KindCommon for the load that follows the pick.
				switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{

					case "Row1":
						// Session["strWhere"] carries a filter condition for the material chooser
						// to use.
						Session["strWhere"]="( 物料档案_基本档案.购制 in ( 'P','M','W','C' ) ) and ( 物料档案_基本档案.库存 = 'S' ) and ( 物料档案_控制档案.使用状态 <> '4')";
						JSUtil.OpenDialog(this,"../Standard/manufacturer_QueryWindow_basic_choose.aspx",620,460,"create_main_downEdit");
					
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row3":
						JSUtil.OpenDialog(this,"create_depot_choose.aspx",380,500,"create_main_downEdit");
					
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row4":
						//加条件约束，只让查询本物料、本仓库的内容
						DTable=(DataTable)this.ViewState["DTable"];
						for(int i=0;i<DTable.Rows.Count;i++)
						{
							if("Name"+i.ToString()+"Row4"==Request["HiddenCommon"])
							{
								// Limits the batch chooser to the material and warehouse of the
								// row being edited.
								Session["strWhere"]="( 物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+"')";
							}
						}
						JSUtil.OpenDialog(this,"create_groupnumber_choose.aspx",380,500,"create_main_downEdit");
					
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog(this,"create_reason_choose.aspx",300,500,"create_main_downEdit");
					
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
				
			}

			//进行工具栏事件判断
			if(Session["Event"]!=null)
			{
				// Each handled event is reset in Session so that it runs only once.
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						//执行删除“一行”记录，并传值到工具条处理
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						
						Session["Event"]=null;
						break;
					case "AddRow":
						//执行添加“一行”记录
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();

						Session["Event"]=null;
						break;
					case "EditSave":

						Session["Event"]=null;
						// On failure, the event becomes EditSaveMiss and the top frame's form is
						// submitted. On success, the event becomes ShowAll and the left and main
						// frames switch to the show pages for the saved document number.
						if(this.EditSave()==-1)
						{
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="@@@###***@@@";

							//显示数据
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].create_left.submit();\n parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx?strNumber="+Server.UrlEncode(((string [])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx?strNumber="+Server.UrlEncode(((string [])Session["strMatter"])[1])+"\"");
						}

						break;				
				}

			}

			// Clears the hidden fields on the client after every response, so that one request's
			// trigger is not sent again with the next post.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";"); 
					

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
			this.Init += new System.EventHandler(this.create_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.create_main_downEdit_PreRender);

		}
		#endregion

		private void create_main_downEdit_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size of 10000 keeps every line on one page, so grid item i is table row i, as
			// DataGridPro_TOtable expects.
			this.DataGridPro1.PageSize =10000;
			//初始化
			this.strShowFields=new string[9];
			this.strShowFields[0]="行号";
			this.strShowFields[1]="物料编号";
			this.strShowFields[2]="单位";
			this.strShowFields[3]="仓库编号";
			this.strShowFields[4]="批号";
			this.strShowFields[5]="原因";
			this.strShowFields[6]="报废数量";
			this.strShowFields[7]="辅助单位";
			this.strShowFields[8]="辅助量";


			
			for (int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn boundColumn = new System.Web.UI.WebControls.BoundColumn();
				boundColumn.HeaderText=strShowFields[i];
				boundColumn.DataField=strShowFields[i];
				// The row number, material and warehouse headers get the MustFillItem class.
				if(i==0||i==1||i==3)
				{
					boundColumn.HeaderStyle.CssClass="MustFillItem";
				}
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}	
		}

		private void create_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			// Registers the hidden fields with this request's values so that they exist in the
			// form. The script from Page_Load then empties them.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);	
		}

	}
}
