/*
 * Edits the detail rows of a new OBS stock document in a grid and saves the whole document to the
 * database in one transaction. The rows live in a DataTable kept in ViewState: DataGridPro_Init
 * builds an empty one on the first request, and DataGridPro_Text renders its cells as inputs named
 * "Name{row}Row{col}". On each postback DataGridPro_TOtable copies those inputs back into the
 * table and runs DataGridPro_NumberToValue for the cell named in HiddenCommonLocation.
 * HiddenCommon opens a picker dialog and records the cell in ViewState["KindCommon"], and the
 * picked value comes back through Session on a later load. Session["Event"] then drives row
 * deletion, row addition or AddSave.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Productiontask	
{
	/// <summary>
	/// create_main_downAdd 的摘要说明。
	/// </summary>
	public class create_main_downAdd : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Created with nine entries by the Init handler as plain column names; DataGridPro_Init
		/// later overwrites them with SQL select expressions whose aliases give the same names.
		/// </summary>
		protected string [] strShowFields;
		/// <summary>
		/// Working copy of the grid rows, whose columns and their order match the grid columns.
		/// Most methods reassign it from ViewState["DTable"] before use, so it is only valid after
		/// one of them has run in the current request.
		/// </summary>
		protected System.Data.DataTable DTable;

		//将字符串中的单引号转义，用于拼接SQL语句。
		private static string SqlText(string strValue)
		{
			// Null becomes an empty string and each single quote is doubled, so O'Neil becomes
			// O''Neil inside a quoted SQL literal.
			return strValue==null?"":strValue.Replace("'","''");
		}

		//专门用来组织DataGridPro的数据。
		private void ShowDataGrid(DataTable DT)
		{
			// Renumbers 行号 from 1 in table order, so after row 2 of 3 is removed the remaining
			// rows read 1 and 2 again.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1]["行号"]=i;
			}
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
		}


		private void DataGridPro_Init()
		{
			// Each alias must equal a grid column's DataField, since the grid binds by those
			// names; for example 批次编号 is aliased to 批号.
			this.strShowFields[0]=@"仓储库存_业务子表.行号";
			this.strShowFields[1]=@"仓储库存_业务子表.物料编号";
			this.strShowFields[2]=@"仓储库存_业务子表.库存单位 as  单位";
			this.strShowFields[3]=@"仓储库存_业务子表.调入仓库 as  仓库编号";
			this.strShowFields[4]=@"仓储库存_业务子表.批次编号 as  批号";
			this.strShowFields[5]=@"仓储库存_业务子表.原因码 as  原因";
			this.strShowFields[6]=@"仓储库存_业务子表.数量 as  报废数量";
			this.strShowFields[7]=@"物料档案_数量档案.辅助单位";
			this.strShowFields[8]=@"仓储库存_业务子表.辅助量";
						
			// "top 0" returns no rows, only the schema, so the comma join without a condition
			// costs nothing and DTable gets the right columns and types.
			string strSql="select top 0  "+this.strShowFields[0];
			for (int i=1;i<=this.strShowFields.GetUpperBound(0);i++)
			{
				strSql=strSql+","+this.strShowFields[i];
			}
			strSql+=" FROM 仓储库存_业务子表 ,物料档案_数量档案 ";

			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
			DTable=DB.theDataSet.Tables["仓储库存_业务子表"];
			// Starts the list with one blank row so the grid shows an editable line.
			DTable.Rows.Add(DTable.NewRow());
			
			this.ShowDataGrid(DTable);

			// Kept in ViewState so the table survives postbacks; every later method reads it back
			// from there.
			this.ViewState["DTable"]=DTable; 
		}
		//将数表和DataGridPro_Text表的结合。
		private void DataGridPro_Text()
		{
			// Rebinds first so grid item i corresponds to DTable row i, and the loop then replaces
			// cell text with HTML inputs.
			this.ShowDataGrid(DTable);
			double dd=0f;
			string strID="";
				
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// Example: row 2, column 4 gives "Name2Row4"; this name is what
					// DataGridPro_TOtable reads from Request.Form and what HiddenCommon and
					// HiddenCommonLocation are compared with.
					strID="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						// The 行号 cell carries the "Name{i}Row0" id that DataGridPro_DelRow matches
						// to find the row to remove.
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strID);
						this.DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					// Columns 0, 2 and 7 (行号, 单位, 辅助单位) stay plain text, since they are numbered
					// or filled from the material lookup.
					if(j==0 || j==2  || j==7)
					{
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;
					}
					
					if(j==1)
					{
						// Material number input, limited to 20 characters; the stored value is
						// HTML-encoded into the value attribute.
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" ; maxLength=""20"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""   OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strID,Server.HtmlEncode(this.DTable.Rows[i][j].ToString()),strID,strID,strID);
					}
					if(j==3)
					{
						// Warehouse input, limited to 10 characters.
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" ; maxLength=""10"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""   OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strID,Server.HtmlEncode(this.DTable.Rows[i][j].ToString()),strID,strID,strID);
					}
					if(j==5)
					{
						// Reason code input, limited to 2 characters.
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;"" value=""{1}""  type=""text"" ; maxLength=""2"" title=""双击选择""  onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""   OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strID,Server.HtmlEncode(this.DTable.Rows[i][j].ToString()),strID,strID,strID);
					}
					if(j==4)
					{
						// A null batch or the asterisk marker renders a read-only input holding
						// the marker; DataGridPro_NumberToValue writes that marker for materials
						// without batch management, and a blank new row also starts this way.
						if(DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px""  readonly value=""{1}""   type=""text"">",strID,"**********");
						}
						else
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;""  value=""{1}""  type=""text"" ; maxLength=""10""; onchange=""return DataGridPro_onchange('{2}')""   OnDblClick=""return DataGridPro_OnDblClick('{3}')""  OnFocus=""return  DataGridPro_OnFocus('{4}')"">",strID,Server.HtmlEncode(this.DTable.Rows[i][j].ToString()),strID,strID,strID);
						}
					}
					if(j==6)
					{
						try
						{
							// The cast fails for DBNull and leaves dd unchanged, but then the text
							// is empty and has no dot, so dd is not shown; a value such as 3.14159
							// shows as 3.14, while 5 shows as "5".
							dd=(double)this.DTable.Rows[i][j];
						}
						catch{}
						this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right"" value=""{1}""  type=""text"" maxLength=""8""  onchange=""return DataGridPro_onchange('{2}')""   OnFocus=""return  DataGridPro_OnFocus('{3}')"">",strID,this.DTable.Rows[i][j].ToString().IndexOf(".")==-1?this.DTable.Rows[i][j].ToString():Math.Round(dd,2).ToString(),strID,strID,strID);
					}
					if(j==8)
					{
						// With neither an auxiliary quantity nor an auxiliary unit the field is
						// read-only, which is the state DataGridPro_NumberToValue sets for
						// materials without auxiliary control.
						if(DTable.Rows[i]["辅助量"]==System.DBNull.Value && DTable.Rows[i]["辅助单位"].ToString()=="")
						{
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px""  readonly value=""{1}""  type=""text"">",strID,Server.HtmlEncode(this.DTable.Rows[i][j].ToString()));
						}
						else
						{
							try
							{
								dd=(double)this.DTable.Rows[i][j];
							}
							catch{}
							// A stored 0 shows as an empty box; DataGridPro_NumberToValue puts 0
							// in for auxiliary-controlled materials, and IFDataFull still treats 0
							// as missing.
							this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT name=""{0}""    style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right""  value=""{1}""  type=""text"" maxLength=""8"">",strID,this.DTable.Rows[i][j].ToString()=="0"?"":this.DTable.Rows[i][j].ToString().IndexOf(".")==-1?this.DTable.Rows[i][j].ToString():Math.Round(dd,2).ToString());
						}	
					}
				}
			}
		}

		//将DataGridPro_Text表格和数表结合。
		private void DataGridPro_TOtable()
		{
			// With no stored table there are no rows to sync.
			if(this.ViewState["DTable"]==null)
			{
				return;
			}
			// Later reads of ViewState["DTable"] in this request return this same instance, so
			// DataGridPro_NumberToValue sees the values copied here.
			DTable=(DataTable)this.ViewState["DTable"];

			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//将DataGridPro的值存储到数表DTable 
				//将物料编号赋值给DTable
				DTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row1"];
				// Columns are matched by the input names rendered in DataGridPro_Text: Row1 is the
				// material, Row3 the warehouse, Row5 the reason.
				DTable.Rows[i]["仓库编号"]=Request.Form["Name"+i.ToString()+"Row3"];
				DTable.Rows[i]["原因"]=Request.Form["Name"+i.ToString()+"Row5"];
				// A read-only batch input posts the marker back, so it stays the marker; for an
				// editable batch a posted marker is stored as an empty string.
				if(DTable.Rows[i]["批号"]==System.DBNull.Value || DTable.Rows[i]["批号"].ToString()=="**********")
				{
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row4"];
				}
				else
				{
					DTable.Rows[i]["批号"]=Request.Form["Name"+i.ToString()+"Row4"]=="**********"?"":Request.Form["Name"+i.ToString()+"Row4"];
				}
				// An empty box stores DBNull; text that does not convert raises an alert, clears
				// the value and focuses that input after 1000 ms.
				if(Request.Form["name"+i.ToString()+"row6"]!="")
				{
					try
					{
						DTable.Rows[i]["报废数量"]=System.Convert.ToDouble(Request.Form["name"+i.ToString()+"row6"].ToString());
					}
					catch
					{
						JSUtil.Alert(this,@"第"+System.Convert.ToString(i+1)+@"行输入的数量类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,@"window.setTimeout(""document.all['Name"+i.ToString()+@"Row6'].focus();document.all['Name"+i.ToString()+@"Row6'].select()"",1000)");
						DTable.Rows[i]["报废数量"]=System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["报废数量"]=System.DBNull.Value;
				}
				if(Request.Form["name"+i.ToString()+"row8"]!="")
				{
					try
					{
						DTable.Rows[i]["辅助量"]=System.Convert.ToDouble(Request.Form["name"+i.ToString()+"row8"].ToString());
					}
					catch
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行输入的数量类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,@"window.setTimeout(""document.all['Name"+i.ToString()+@"Row8'].focus() ;document.all['Name"+i.ToString()+@"Row8'].select()"",1000)");
						DTable.Rows[i]["辅助量"]=System.DBNull.Value;
					}
				}
				else
				{
					DTable.Rows[i]["辅助量"]=System.DBNull.Value;
				}
				// Only edits to columns 1, 3, 4, 5 and 6 trigger a lookup. This runs inside the
				// row loop, so the duplicate check in DataGridPro_NumberToValue sees earlier rows
				// already copied from the form.
				if(Request["HiddenCommonLocation"]!=null)
				{
					if(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row1"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row4"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row5"
						||Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row6")
					{
						this.DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Scans every row but acts only on the row whose cell name equals strLocation; each
		/// failing check raises an alert, clears the offending value and usually returns early.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia DB=new DBZenberia();
			DTable=(DataTable)this.ViewState["DTable"];
			string strSql;
			for(int i=0;i<this.DTable.Rows.Count;i++)
			{
				if(@"Name"+i.ToString()+"Row1"==strLocation)
				{
					if(DTable.Rows[i]["物料编号"].ToString()=="")
					{
						// Clearing the material also clears unit, warehouse and auxiliary unit
						// (indexes 2, 3 and 7).
						DTable.Rows[i][2]=System.DBNull.Value;
						DTable.Rows[i][3]=System.DBNull.Value;
						DTable.Rows[i][7]=System.DBNull.Value;
					}
					else
					{
						// Compares only with earlier rows. Example: rows 1 and 3 share a number,
						// so i=2 and j=0; both are incremented to give the 1-based message "row 3
						// repeats row 1", and row 3's material is cleared.
						for(int j=0;j<i;j++)
						{
							if(DTable.Rows[j]["物料编号"].ToString()!="" && DTable.Rows[j]["物料编号"].ToString()==DTable.Rows[i]["物料编号"].ToString())
							{
								DTable.Rows[i]["物料编号"]="";
								j=j+1;
								i=i+1;
								JSUtil.Alert(this,@"第"+i.ToString()+"行物料编号与第"+j.ToString()+@"行物料编号重复，请重新输入！");
								return ;
							}
						}
						// Materials with 使用状态=4 are rejected, and the row's material, unit,
						// warehouse and auxiliary unit are cleared.
						strSql=@"SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+@"'";
						if(DB.ExecuteSelectCommand(strSql," 物料档案_控制档案")>0)
						{
							JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+@"行的物料编号已作废，请重新输入！");
							DTable.Rows[i][1]=System.DBNull.Value;
							DTable.Rows[i][2]=System.DBNull.Value;
							DTable.Rows[i][3]=System.DBNull.Value;
							DTable.Rows[i][7]=System.DBNull.Value;
							return ;
						}
						// The left join still returns a material that has no 数量档案 row, with a null
						// 辅助单位.
						strSql=@"SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where   物料档案_基本档案.物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
						if(DB.ExecuteSelectCommand(strSql,"物料档案_基本档案_物料编号")<1)
						{
							JSUtil.Alert(this,@"第"+System.Convert.ToString(i+1)+@"行的物料编号不存在，请重新输入！");
							DTable.Rows[i][1]=System.DBNull.Value;
							DTable.Rows[i][2]=System.DBNull.Value;
							DTable.Rows[i][3]=System.DBNull.Value;
							DTable.Rows[i][7]=System.DBNull.Value;
							return ;
						}
						else
						{
							DataTable DT=DB.theDataSet.Tables["物料档案_基本档案_物料编号"];
							// Fills the unit, default warehouse and auxiliary unit from the
							// material record.
							DTable.Rows[i]["单位"]=DT.Rows[0]["库存单位"];
							DTable.Rows[i]["仓库编号"]=DT.Rows[0]["缺省仓库"];
							DTable.Rows[i]["辅助单位"]=DT.Rows[0]["辅助单位"];
							strSql=@"Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"'";
							DB.ExecuteSelectCommand(strSql,@"物料档案_控制档案_批次管理_辅助量控制");
							DT=DB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
							if(DT.Rows.Count>0)
							{
								// A bit column prints as "True", hence the lower-casing.
								// Batch-managed materials have the marker replaced by "" so a
								// batch must be entered; other materials get the marker, which
								// makes the batch input read-only.
								if(DT.Rows[0]["批次管理"].ToString().ToLower()=="true")
								{
									if(DTable.Rows[i]["批号"].ToString()=="**********")
									{
										DTable.Rows[i]["批号"]="";
									}
								}
								else
								{
									DTable.Rows[i]["批号"]="**********";
								}
								// Auxiliary-controlled materials start at quantity 0 if none was
								// given; otherwise quantity and unit are emptied, which makes the
								// auxiliary input read-only.
								if(DT.Rows[0]["辅助量控制"].ToString().ToLower()=="true")
								{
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
				}
				// The warehouse must exist and list the current user's 员工编号 in its comma-separated
				// 负责人. Both sides are wrapped in commas, so ",5,12," matches "%,12,%" but "123"
				// would not match "12".
				if(@"Name"+i.ToString()+"Row3"==strLocation && DTable.Rows[i]["仓库编号"].ToString()!="")
				{
					strSql=@"Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+@"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+SqlText(Session["uid"].ToString())+@"')+',%')";
					if(DB.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
					{
						JSUtil.Alert(this,@"你输入的仓库不存在或你无权使用，请重新输入！");
						DTable.Rows[i]["仓库编号"]="";
						return ;
					}
					// A warehouse that lacks this material only raises an alert; the warehouse is
					// kept.
					strSql=@"Select  top 1 物料编号 from  仓储库存_平均成本 where  仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+@"' and  物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+@"'";
					if(DB.ExecuteSelectCommand(strSql,"仓储库存_平均成本")<1)
					{
						JSUtil.Alert(this,@"第"+System.Convert.ToString(i+1)+@"行物料仓库档无此物料！");
					}
				}
				// Runs when either the batch or the warehouse changes, because a batch is only
				// valid for one material in one warehouse; the marker and an empty batch are not
				// checked.
				if(@"Name"+i.ToString()+"Row4"==strLocation || @"Name"+i.ToString()+"Row3"==strLocation)
				{
					if(DTable.Rows[i]["批号"].ToString()!="" && DTable.Rows[i]["批号"].ToString()!="**********")
					{
						strSql=string.Format(@"Select count(*) from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'",SqlText(DTable.Rows[i]["物料编号"].ToString()),SqlText(DTable.Rows[i]["批号"].ToString()),SqlText(DTable.Rows[i]["仓库编号"].ToString()));
						DB.ExecuteSelectCommand(strSql,@"仓储库存_物料数量");
						if((int)DB.theDataSet.Tables["仓储库存_物料数量"].Rows[0][0]<1)
						{
							DTable.Rows[i]["批号"]="";
							JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+@"行物料仓库档无此批号！");
							return ;
						}
					}
					
				}
				// The stock check is skipped when 现有量控制 for OBS is "N".
				if(@"Name"+i.ToString()+"Row6"==strLocation && DTable.Rows[i]["报废数量"].ToString()!="")
				{
					strSql=@"Select 现有量控制 From  系统数据_业务控制  where 业务编号='OBS'";
					DB.ExecuteSelectCommand(strSql,@"系统数据_业务控制");
					if(DB.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString()=="N")
					{
						return ;
					}
					// An empty batch is looked up under the marker value.
					strSql=string.Format(@"select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'",SqlText(DTable.Rows[i]["物料编号"].ToString()),DTable.Rows[i]["批号"].ToString()==""?"**********":SqlText(DTable.Rows[i]["批号"].ToString()),SqlText(DTable.Rows[i]["仓库编号"].ToString()));
					// Stays 0 when no stock row exists, so any positive quantity then fails the
					// check.
					double Qty=0d;
					DB.ExecuteSelectCommand(strSql,"仓储库存_物料数量");
					if(DB.theDataSet.Tables["仓储库存_物料数量"].Rows.Count>0)
					{
						Qty=(double)DB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
					}
					// Example: stock 5 and an entry of 8 raise the message "只有：5"; the quantity is
					// cleared only when 批次更新 for OBS is "Y".
					if(Qty<(double)DTable.Rows[i]["报废数量"])
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+@"行的现存量不足，只有："+Qty.ToString());

						strSql=@"Select 批次更新 From  系统数据_业务控制  where 业务编号='OBS'";
						// The table filled by the previous query under this name is emptied before
						// the same name is queried again.
						DB.theDataSet.Tables["系统数据_业务控制"].Clear();
						DB.ExecuteSelectCommand(strSql,@"系统数据_业务控制");
						if(DB.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString()=="Y")
						{
							DTable.Rows[i]["报废数量"]=System.DBNull.Value;
						}
					}
				}
				// The reason code must exist in 基础信息_原因码表, otherwise it is cleared.
				if(@"Name"+i.ToString()+"Row5"==strLocation && DTable.Rows[i]["原因"].ToString()!="")
				{
					strSql=@"select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+SqlText(DTable.Rows[i]["原因"].ToString())+@"'";
					if(DB.ExecuteSelectCommand(strSql,@"基础信息_原因码表")<1)
					{
						JSUtil.Alert(this,@"第"+System.Convert.ToString(i+1)+@"行输入的原因码错误，请重新输入！");
						DTable.Rows[i]["原因"]="";
					}
				}
			}
		}

		/// <summary>
		/// Writes a value returned by a picker dialog into the named cell. Material and warehouse
		/// values are then validated, batch and reason are stored as they are (a marker batch
		/// becomes ""), and the grid is re-rendered.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			DTable=(DataTable)this.ViewState["DTable"];
			for(int i=0;i<this.DTable.Rows.Count;i++)
			{
				if(@"Name"+i.ToString()+"Row1"==strLocation)
				{
					DTable.Rows[i]["物料编号"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}
				if(@"Name"+i.ToString()+"Row3"==strLocation)
				{
					DTable.Rows[i]["仓库编号"]=strNumber;
					this.DataGridPro_NumberToValue(strLocation);
				}
				if(@"Name"+i.ToString()+"Row4"==strLocation)
				{
					DTable.Rows[i]["批号"]=strNumber=="**********"?"":strNumber;
				}
				if(@"Name"+i.ToString()+"Row5"==strLocation)
				{
					DTable.Rows[i]["原因"]=strNumber;
				}
			}
			this.DataGridPro_Text();
		}

		/// <summary>
		/// Removes the row whose 行号 cell id matches and renumbers the rest; the caller re-renders
		/// the inputs afterwards.
		/// </summary>
		private void DataGridPro_DelRow(string strLocation)
		{
			DTable=(DataTable)this.ViewState["DTable"];
			if(DTable.Rows.Count<1)
			{
				return ;
			}
			for(int i=0;i<this.DTable.Rows.Count;i++)
			{
				if(@"Name"+i.ToString()+"Row0"==strLocation)
				{
					DTable.Rows.RemoveAt(i);
					this.ShowDataGrid(DTable);
					return ;
				}
			}
		}

		//检查各栏位是否都已输入。
		private bool IFDataFull()
		{
			// Stays true only if no row has a material, which means the list is empty.
			bool tag =true;
			for(int i=0;i<this.DTable.Rows.Count;i++)
			{
				// Rows without a material are ignored. Checks run in the order warehouse, batch,
				// quantity, auxiliary quantity, and the first gap is reported with a 1-based row
				// number.
				if(DTable.Rows[i]["物料编号"].ToString()!="")
				{
					tag=false;
					if(DTable.Rows[i]["仓库编号"].ToString()=="")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！");
						// True means "do not save"; AddSave stops on it.
						return true;
					}
					// The marker passes because the material has no batch management; only an
					// empty batch fails.
					if(DTable.Rows[i]["批号"].ToString()!="**********" && DTable.Rows[i]["批号"].ToString()=="")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
					if(DTable.Rows[i]["报废数量"].ToString()=="")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的报废数量不能为空，请输入！");
						return true;
					}
					// An auxiliary quantity that is null or 0 fails only when the row has an
					// auxiliary unit.
					if((DTable.Rows[i]["辅助量"]==System.DBNull.Value || DTable.Rows[i]["辅助量"].ToString()=="0") && DTable.Rows[i]["辅助单位"].ToString()!="")
					{
						i+=1;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！");
						return true;
					}
				}
			}
			if(tag)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return tag;
		}
		/// <summary>
		/// Returns -1 after any validation or database failure, with the transaction rolled back
		/// and the connection closed, and 0 after commit.
		/// </summary>
		private int AddSave()
		{
			//检查是否由数据漏输
			if(IFDataFull())
			{
				return -1;
			}
			// GC holds the purchase unit and purchase-to-stock ratio of the current row's
			// material, and keeps the previous row's values when no record is found.
			string[] GC=new string[2];
			GC[0]="";
			GC[1]="";
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			
			//取出新单据编号的前缀，取出模块：业务编号；级数：2
			string[] strMatter;
			// From how it is used, index 0 is the number prefix, index 1 the document number and
			// index 2 the document date.
			strMatter=(string[])(Session["strMatter"]);
			
			// Every command below shares this connection and transaction, so a failure at any step
			// undoes all earlier writes.
			sqlConnection1.Open();
			myCommand.Transaction=this.sqlConnection1.BeginTransaction();
			//修改当前编号。
			if(strMatter[0]!="")
			{
				myCommand.CommandText =string.Format ("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='OBS' and  级数='2' and 前缀='{0}'",SqlText(strMatter[0]));
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(System.Exception err)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+err.Message.ToString());
					myCommand.Transaction.Rollback();
					this.sqlConnection1.Close();
					return -1;				
				}
			}
			//插入一笔业务主表记录
			myCommand.CommandText =string.Format (@"insert into 仓储库存_业务主表( 业务编号, 单据编号, 单据日期, 状态, 创建日期, 创建人, 修改日期, 修改人 ) values ('OBS','{0}','{1}','OP','{2}','{3}','{4}','{5}')",SqlText(strMatter[1]),SqlText(strMatter[2]),System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(System.Exception err)
			{
				myCommand.Transaction.Rollback();
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"插入仓储库存_业务主表记录出错，出错原因为："+err.Message.ToString());
				return -1;
			}
			
			
			//需要先确定是否批次更新,然后插入仓储库存_调整主表记录。
			bool IfCL=false;
			//批次更新。
			myCommand.CommandText=@"Select 批次更新 From  系统数据_业务控制  where 业务编号='OBS'";
			// The reader must be closed before the next command can run on the same connection.
			SqlDataReader sdr=myCommand.ExecuteReader();
			if(sdr.Read() && sdr[0].ToString().ToUpper()=="Y")
			{
				IfCL=true;
			}
			sdr.Close();
			
			// When 批次更新 is "Y", the save also writes adjustment records, deducts stock and finally
			// marks the document "CL"; otherwise it stays "OP" and stock is not touched.
			if(IfCL)
			{
				myCommand.CommandText=string.Format(@"insert into 仓储库存_调整主表(业务编号,单据编号,状态,创建日期,创建人,修改日期,修改人) values('OBS','{0}','{1}','{2}','{3}','{4}','{5}')
",SqlText(strMatter[1]),"CL",System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()),System.DateTime.Now.ToString(),SqlText(Session["uid"].ToString()));
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch (System.Exception err)
				{
					myCommand.Transaction.Rollback();
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"插入仓储库存_调整主表记录出错，出错原因为"+err.Message.ToString());
					return -1;
				}
			}
			//对明细进行处理
			for (int i = 0; i < this.DTable.Rows.Count; i++)
			{
				if (this.DTable.Rows[i]["物料编号"].ToString() != "")
				{
					//先得到该物料的数量信息表。
					myCommand.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='"+SqlText(this.DTable.Rows[i]["物料编号"].ToString())+"'";
					// The coalesce makes a missing ratio count as 1.
					sdr=myCommand.ExecuteReader();
					if(sdr.Read())
					{
						GC[0]=sdr[0].ToString();
						GC[1]=sdr[1].ToString();
					}
					sdr.Close();
					// The ratio applies only when the row's unit equals the purchase unit.
					// Example: 报废数量 12 with ratio 4 gives a 采购数量 of 3, and with a different unit
					// it stays 12.
					if(GC[0].Trim()!=this.DTable.Rows[i]["单位"].ToString().Trim())
					{
						GC[1]="1";
					}
					//插入一笔业务子表记录
					myCommand.CommandText =string.Format (@"insert into 仓储库存_业务子表( 业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 批次编号, 原因码, 数量, 辅助量, 影响成本, 采购数量 )  values ('OBS','{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'N',{9})",SqlText(strMatter[1]),this.DTable.Rows[i]["行号"].ToString(),SqlText(this.DTable.Rows[i]["物料编号"].ToString()),SqlText(this.DTable.Rows[i]["单位"].ToString()),SqlText(this.DTable.Rows[i]["仓库编号"].ToString()),SqlText(this.DTable.Rows[i]["批号"].ToString()),SqlText(this.DTable.Rows[i]["原因"].ToString()),this.DTable.Rows[i]["报废数量"].ToString(),this.DTable.Rows[i]["辅助量"].ToString()==""?"null":this.DTable.Rows[i]["辅助量"].ToString(),System.Convert.ToString((double)this.DTable.Rows[i]["报废数量"]/System.Convert.ToSingle(GC[1])));
					try
					{
						myCommand.ExecuteNonQuery();
					}
					catch(System.Exception err)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+err.Message.ToString());
						myCommand.Transaction.Rollback();
						this.sqlConnection1.Close();
						return -1;
					}
					if(IfCL)
					{
						myCommand.CommandText=string.Format (@"insert into 仓储库存_调整子表(业务编号,单据编号,行号,物料编号,调入仓库,原因码,库存单位,数量)values('OBS','{0}',{1},'{2}','{3}','{4}','{5}','{6}')",SqlText(strMatter[1]),this.DTable.Rows[i]["行号"].ToString()==""?"null":this.DTable.Rows[i]["行号"].ToString(),SqlText(this.DTable.Rows[i]["物料编号"].ToString()),SqlText(this.DTable.Rows[i]["仓库编号"].ToString()),SqlText(this.DTable.Rows[i]["原因"].ToString()),SqlText(this.DTable.Rows[i]["单位"].ToString()),this.DTable.Rows[i]["报废数量"].ToString());
						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(System.Exception err)
						{
							myCommand.Transaction.Rollback();
							this.sqlConnection1.Close();
							JSUtil.Alert(this,"插入仓储库存_调整子表记录出错,出错原因为："+err.Message.ToString());
							return -1;
						}

						// Deducts the scrap and auxiliary quantities from the stock row for this
						// material, batch and warehouse.
						myCommand.CommandText=string.Format (@"update   仓储库存_物料数量 set 现有数量=coalesce(现有数量,0)-{0},辅助数量=coalesce(辅助数量,0)-{1} where 物料编号='{2}' and 批次编号='{3}' and 仓库编号='{4}'",this.DTable.Rows[i]["报废数量"].ToString()==""?"null":this.DTable.Rows[i]["报废数量"].ToString(),this.DTable.Rows[i]["辅助量"].ToString()==""?"null":this.DTable.Rows[i]["辅助量"].ToString(),SqlText(this.DTable.Rows[i]["物料编号"].ToString()),SqlText(this.DTable.Rows[i]["批号"].ToString()),SqlText(this.DTable.Rows[i]["仓库编号"].ToString()));
						try
						{
							myCommand.ExecuteNonQuery();
							// Runs pr_invStockTotals with parameters for this material and
							// warehouse; the parameters are cleared so the next row's text
							// commands carry none.
							myCommand.CommandText="exec pr_invStockTotals @MatterNumber,@Depot";
							myCommand.Parameters.Add(new SqlParameter("@MatterNumber",this.DTable.Rows[i]["物料编号"].ToString()));
							myCommand.Parameters.Add(new SqlParameter("@Depot",this.DTable.Rows[i]["仓库编号"].ToString()));
							myCommand.ExecuteNonQuery();
							myCommand.Parameters.Clear();
						}
						catch(System.Exception err)
						{
							JSUtil.Alert(this,"对仓储库存_物料数量表操作出错，出错原因为："+err.Message.ToString());
							myCommand.Transaction.Rollback();
							this.sqlConnection1.Close();
							return -1;
						}
					}
				}
			}
			//判断若记帐，改变状态。
			if(IfCL)
			{
				myCommand.CommandText =string.Format (@"update  仓储库存_业务主表 set 状态='CL'  where  业务编号='OBS' and  单据编号='{0}'",SqlText(strMatter[1]));
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(System.Exception err)
				{
					myCommand.Transaction.Rollback();
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+err.Message.ToString());
					return -1;
				}
			}
			// Commits only after every row succeeded.
			myCommand.Transaction.Commit();
			this.sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Requests without a logged-in user are sent to the login page.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// The first request builds the one-row table, renders it and drops any pending picker
			// result.
			if(!this.Page.IsPostBack)
			{
				DataGridPro_Init();
				DataGridPro_Text();
				Session["thingNumber"]=null;
			}
			else
			{
				// The form is not synced when a picker result is waiting in thingNumber for the
				// cell in KindCommon.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			
			// KindCommon holds the cell whose picker was opened. A Row1 cell reads its result from
			// Session "manufacturer", the others from "thingNumber", and both keys are cleared
			// after use so the value is applied once.
			if(this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("Row1") ? "manufacturer" : "thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{
					case "Row1":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["manufacturer"].ToString());
						Session["manufacturer"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row3":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row4":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
						this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}
			else
			{
				// HiddenCommon names the cell asking for a picker, and its last four characters
				// pick the column; it must be longer than 4 for the Substring.
				if (Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
				{
					int i=0;
					switch(Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
					{
						case "Row1":
							// Limits the material picker to stock items of the listed 购制 types
							// that are not voided.
							Session["strWhere"]= @"( 物料档案_基本档案.购制 in ( 'P','M','W','C' ) ) and ( 物料档案_基本档案.库存 = 'S' ) and ( 物料档案_控制档案.使用状态 <> '4')";
							JSUtil.OpenDialog(this, @"../Standard/manufacturer_QueryWindow_basic_choose.aspx",620,460,"create_main_downAdd");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row3":
							JSUtil.OpenDialog(this, @"create_depot_choose.aspx",380,500,"create_main_downAdd");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row4":
							// The batch picker is filtered by the material and warehouse of the
							// requesting row.
							DTable=(DataTable)this.ViewState["DTable"];
							for(i=0;i<this.DTable.Rows.Count;i++)
							{
								if(@"Name"+i.ToString()+"Row4"==Request["HiddenCommon"])
								{
									Session["strWhere"]= @"( 物料编号='"+SqlText(DTable.Rows[i]["物料编号"].ToString())+"' and 仓库编号='"+SqlText(DTable.Rows[i]["仓库编号"].ToString())+"')";
								}
							}
							JSUtil.OpenDialog(this, @"create_groupnumber_choose.aspx",380,500,"create_main_downAdd");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "Row5":
							JSUtil.OpenDialog(this, @"create_reason_choose.aspx",300,500,"create_main_downAdd");
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
					}
				}
			}
			// Session["Event"] is reset once handled, so each action runs once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "DelRow":
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddRow":
						// Relies on DTable having been loaded earlier in this request, which
						// happens when the form was synced.
						DTable.Rows.Add(DTable.NewRow());
						this.ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"]=null;
						break;
					case "AddSave":
						Session["Event"]=null;
						// On failure the event becomes "AddSaveMiss" and a form in the top frame
						// is submitted; on success the other frames are reloaded to show the saved
						// document number.
						if(AddSave()==-1)
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
						else
						{
							Session["Event"]="ShowAll";
							Session["EventArg"]="@@@###***@@@";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].create_left.submit();\n"
								+" parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						}
						break;
				}
			}

			
			// Blanks the hidden fields in the browser so the next postback does not repeat this
			// request.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n"
				+" document.all.HiddenCommonLocation.value=\"\";");
		}

		/// <summary>
		/// The handlers are attached before base.OnInit raises Init, so create_main_downAdd_Init
		/// runs during that call.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.create_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.create_main_downAdd_PreRender);

		}

		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString application
		/// setting and used only by AddSave.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs on every request because the columns are added in code. Their order must match
		/// DTable and the column indexes used in DataGridPro_Text, and PageSize 10000 keeps every
		/// row on one page, so grid item i stays DTable row i.
		/// </summary>
		private void create_main_downAdd_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.PageSize=10000;
			this.strShowFields = new string[9];
			this.strShowFields[0]=@"行号";
			this.strShowFields[1]=@"物料编号";
			this.strShowFields[2]=@"单位";
			this.strShowFields[3]=@"仓库编号";
			this.strShowFields[4]=@"批号";
			this.strShowFields[5]=@"原因";
			this.strShowFields[6]=@"报废数量";
			this.strShowFields[7]=@"辅助单位";
			this.strShowFields[8]=@"辅助量";

			System.Web.UI.WebControls.BoundColumn TbC;
			for(int i=0;i<=this.strShowFields.GetUpperBound(0);i++)
			{
				TbC=new BoundColumn();
				TbC.HeaderText=this.strShowFields[i];
				TbC.DataField=this.strShowFields[i];
				if(i==0 || i==1 || i==3)
				{
					// Headers of 行号, 物料编号 and 仓库编号 get the MustFillItem style.
					TbC.HeaderStyle.CssClass="MustFillItem";
				}
                this.DataGridPro1.theDataGrid.Columns.Add(TbC);
			}
		}

		/// <summary>
		/// Writes the posted HiddenCommon and HiddenCommonLocation values back into the page so the
		/// fields exist on each response.
		/// </summary>
		private void create_main_downAdd_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
			this.RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
		}
	}
}
