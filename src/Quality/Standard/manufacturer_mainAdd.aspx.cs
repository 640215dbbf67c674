/*
 * Runs a web page for entering new 质量检验_厂商检验 rows in an editable grid and saving them to SQL
 * Server. The page keeps its working DataTable in ViewState and rebuilds it on each postback.
 * DataGridPro_TOtable copies the posted input values back into that table, DataGridPro_Text
 * redraws rows as inputs named "Name{row}Row{column}", and DataGridPro_NumberToValue checks a
 * changed number against the master tables and for duplicates. Actions arrive through
 * Session["Event"], and chooser dialogs are opened from the HiddenCommon field. Rows below
 * ViewState["INTROW"] come from a query and render as plain text; only rows from that index on are
 * editable, validated and saved.
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		manufacturer_mainAdd 的摘要说明。
	/// </summary>
	public class manufacturer_mainAdd : System.Web.UI.Page
	{
		/// <summary>
		/// The grid's theDataGrid cell indexes 0 to 5 follow the column order built in
		/// manufacturer_mainAdd_Init, and every method on this page addresses cells by those
		/// indexes.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in manufacturer_mainAdd_Init; each entry is used as both the header text and the
		/// DataField of one bound column.
		/// </summary>
		protected string[] strShowFields;		//数据网格中要显示的数据列名。
		/// <summary>
		/// Working copy of the grid data; most methods reload it from ViewState["DTable"] before
		/// use, because the field itself is empty at the start of every request.
		/// </summary>
		protected DataTable DTable;

		/// <summary>
		/// Renumbers rows, binds the grid, then centres the 序号, 厂商类别 and 检验状态 cells; binding also
		/// raises DataGridPro1_ItemDataBound for every row.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			// 序号 is rewritten as 1..N on every bind, so after a deletion the numbers close up
			// (rows 1,2,3 minus the second become 1,2).
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1]["序号"] =  i;
			}
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();   
			//修改数据网格
			for( int i =0 ;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center");
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Style.Add("TEXT-ALIGN","center");
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Style.Add("TEXT-ALIGN","center");
			}
		}

		private void DataGridPro_Init()
		{
			string strSelect ;
			// "top 0" returns no rows, only the column schema, so DTable starts empty but has the
			// same columns the query and save code expect.
			strSelect =   "select top 0 序号 = 0, 质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,物料档案_基本档案.物料名称,质量检验_厂商检验.检验状态 ";
			strSelect = strSelect + " from 质量检验_厂商检验,物料档案_基本档案";
			DBZenberia DS = new DBZenberia();      
			DS.ExecuteSelectCommand(strSelect,"质量检验_厂商检验");
			this.DTable=DS.theDataSet.Tables["质量检验_厂商检验"];
			// Adds one blank row so the first page shows a line ready for input.
			DTable.Rows.Add(DTable.NewRow());    
			ShowDataGrid(DTable);
			// Saving the table in ViewState is what lets later postbacks rebuild DTable.
			this.ViewState["DTable"]= this.DTable;
		}
		
		/// <summary>
		/// Loads rows matching the condition held in Session["EventArg"], ordered by 厂商编号 then
		/// 物料编号.
		/// </summary>
		private void ShowQueryResult()
		{
			int RecordCount;
			string strSelect ;
			strSelect =   "select  序号 = 0 , 质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,物料档案_基本档案.物料名称,质量检验_厂商检验.检验状态 ";
			strSelect = strSelect + " from 质量检验_厂商检验,物料档案_基本档案";
			// The where clause is taken whole from Session["EventArg"], so that session value must
			// hold a complete SQL condition.
			strSelect = strSelect + @" where " + Session["EventArg"].ToString();
			strSelect = strSelect + " ORDER BY 质量检验_厂商检验.厂商编号  ASC,质量检验_厂商检验.物料编号  ASC ";
			DBZenberia DS=new DBZenberia();
			try
			{
				RecordCount = DS.ExecuteSelectCommand(strSelect,"质量检验_厂商检验");
			}
			catch
			{
				// Any query error is treated as zero rows, which leaves the current grid and
				// ViewState unchanged.
				RecordCount = 0;
			}
			if(RecordCount < 1)
			{
				return;
			}
			this.DTable = DS.theDataSet.Tables["质量检验_厂商检验"];
			ShowDataGrid(DTable);
			this.ViewState["DTable"]= this.DTable;  			
			// INTROW marks how many rows came from the query; the loops elsewhere start at this
			// index, so these loaded rows are shown but never edited or saved again.
			this.ViewState["INTROW"] = this.DTable.Rows.Count;
		}	

		/// <summary>
		/// Replaces the stored codes with display text on each bound row: V or S in the 厂商类别 cell,
		/// Y or N in the 检验状态 cell; other values are left as they are.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			TableCell cKind;
			TableCell cState;
			cKind= ((TableRow)e.Item).Cells[1];
			cState = ((TableRow)e.Item).Cells[5];
			if(cKind.Text.Trim().ToUpper()=="V")
				cKind.Text="供应商";
			if(cKind.Text.Trim().ToUpper()=="S")
				cKind.Text="委外商";
			if(cState.Text.Trim().ToUpper()=="Y")
				cState.Text="应检";
			if(cState.Text.Trim().ToUpper()=="N")
				cState.Text="免检";
		}

		/// <summary>
		/// Rebinds the grid, then replaces the cells of editable rows with HTML inputs whose names
		/// DataGridPro_TOtable later reads from Request.Form.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(DTable);
			// INTROW is absent until a query has run, so the editable range then starts at row 0.
			int introw=0;  
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			string strLocation="";
			for(int i= introw;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j =0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// The name is "Name" + row index + "Row" + column index; for example, row 2,
					// column 3 gives Name2Row3. This same pattern is matched in DelRow,
					// InsertNumber, NumberToValue and the HiddenCommon handling.
					strLocation = "Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						//设定行首单元格
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Attributes.Add("id",strLocation);
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Style.Add("TEXT-ALIGN","center");
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].BackColor = Color.LightSkyBlue;
					}
					// The input shows 厂商类别 with V and S replaced by their display text, and its
					// OnFocus calls DataGridPro_OnFocus; the posted value is therefore display
					// text, which AddSave converts back to codes.
					if(j==1)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:light; FONT_SIZE:9pt; \" value=\""
							+ HttpUtility.HtmlEncode(DTable.Rows[i]["厂商类别"].ToString().ToString().ToUpper().Replace("V","供应商").Replace("S","委外商"))
							+ "\"  type=\"text\" OnFocus=\"return  DataGridPro_OnFocus('"+strLocation+"')\">";
					}
					// The 厂商编号 input allows at most 12 characters; a double-click calls
					// DataGridPro_OnDblClick, which is expected to post this input's name back for
					// the chooser.
					if(j==2)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text =
							"<INPUT name=\""+strLocation+"\""
							+"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "
							+"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%;"
							+" HEIGHT: 15px; BACKGROUND-COLOR:lightyellow; \" " 
							+" value=\""+HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString())+"\""
							+"  title=\"双击选择\"  type=\"text\" maxLength=\"12\" " 
							+" Onblur=\"return DataGridPro_Onblur('"+strLocation+"')\" "  
							+"  OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\">"; 
					}
					// The 物料编号 input works the same way, but allows up to 20 characters.
					if(j==3)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text =
							"<INPUT name=\""+strLocation+"\""
							+"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; "
							+"BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%;"
							+" HEIGHT: 15px; BACKGROUND-COLOR:lightyellow; \" " 
							+" value=\""+HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString())+"\""
							+"  title=\"双击选择\"  type=\"text\" maxLength=\"20\" "
							+" Onblur=\"return DataGridPro_Onblur('"+strLocation+"')\" "  
							+"  OnDblClick=\"return DataGridPro_OnDblClick('"+strLocation+"')\">"; 
					}				   
					// 物料名称 stays plain text, because it is filled from the material lookup rather
					// than typed.
					if(j==4)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].BackColor=Color.LightBlue;
					}
					// An empty 检验状态 is shown as 免检; otherwise Y and N are replaced by their
					// display text.
					if(j==5)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text="<INPUT name=\""+strLocation+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:light; FONT_SIZE:9pt; \" value=\""
							+ HttpUtility.HtmlEncode(DTable.Rows[i]["检验状态"].ToString()==""? "免检": DTable.Rows[i]["检验状态"].ToString().ToUpper().Replace("Y","应检") .Replace("N","免检") )
							+ "\"  type=\"text\" OnFocus=\"return  DataGridPro_OnFocus_1('"+strLocation+"')\">";   
					}
				}
			}
          
		}
        
		//删除指定行
		private void DataGridPro_DelRow(string strLocation)
		{
			// Removes the first editable row whose leading cell id matches strLocation. Because
			// DTable is the same object held in ViewState, the removal is carried to the next
			// round trip.
			DTable = (DataTable)this.ViewState["DTable"];   
			int introw=0;
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			for(int i= introw ;i<DTable.Rows.Count;i++)
			{
				if(("Name"+i.ToString()+"Row0")==strLocation)
				{
					DTable.Rows.RemoveAt(i);//删除指定的行
					ShowDataGrid(DTable);
					return;
				}
			}
		}

		//插入选择的编号
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			// Writes the value returned by the chooser into 厂商编号 or 物料编号, depending on whether
			// strLocation ends in Row2 or Row3, then validates it and redraws.
			DTable = (DataTable)this.ViewState["DTable"];   
			int introw=0;
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			for(int i= introw ;i<DTable.Rows.Count;i++)
			{
				//重新给焦点所在的行的编号赋值
				if(("Name"+i.ToString()+"Row2")==strLocation)
				{
					DTable.Rows[i]["厂商编号"] = strNumber;  
				}				
				//重新给焦点所在的行的编号赋值
				if(("Name"+i.ToString()+"Row3")==strLocation)
				{
					DTable.Rows[i]["物料编号"] = strNumber;  
				}
				// NumberToValue reloads the ViewState table and acts only on the row whose input
				// name equals strLocation, so the value set above is what it checks.
				DataGridPro_NumberToValue(strLocation);				
			}
			DataGridPro_Text();
		}

		//焦点离开，AND改变后，设定相应的汉字
		private void DataGridPro_NumberToValue(string strLocation)
		{
			// Validates the number in the row named by strLocation. On any failure it clears the
			// offending field, shows an alert and focuses the input after one second, then
			// returns.
			DBZenberia DS = new DBZenberia();
			this.DTable = (DataTable)this.ViewState["DTable"];
			string strSelect ;
			int introw=0;  
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			for(int i= introw ;i<DTable.Rows.Count;i++)
			{
				if(("Name"+i.ToString()+"Row2")==strLocation)
				{
					//如果为空
					if(DTable.Rows[i]["厂商类别"].ToString()=="")
					{						
						// i is raised to give the 1-based row number in the message, then (i-1)
						// restores the 0-based index for the input name. For example, index 2
						// reports 第3行 and focuses Name2Row2.
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行厂商类别必须输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row2'].focus()\",1000)");	
						return;
					}
					if(DTable.Rows[i]["厂商编号"].ToString()=="")
					{						
						DTable.Rows[i]["厂商编号"]=System.DBNull.Value;       
						return;
					}
					// 厂商类别 holds display text at this point, so 供应商 selects the 供应商 master table
					// and any other value selects the 外协厂 master table.
					if(DTable.Rows[i]["厂商类别"].ToString().ToUpper()=="供应商")
					{
						strSelect = "Select top 1 供应商编号 from "
							+" 基础信息_供应商档案"
							+" where "
							+" 基础信息_供应商档案.供应商编号='"+DTable.Rows[i]["厂商编号"].ToString().Replace("'","''")+"'";
						if( DS.ExecuteSelectCommand(strSelect,"基础信息_供应商档案") < 1 )
						{
							DTable.Rows[i]["厂商编号"]=System.DBNull.Value;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行输入的供应商编号不存在，请重新输入！");
							JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row2'].focus()\",1000)");	
							return;
						}
					}
					else
					{
						strSelect = "Select top 1 外协厂编号 from "
							+" 基础信息_外协厂档案"
							+" where "
							+" 基础信息_外协厂档案.外协厂编号='"+DTable.Rows[i]["厂商编号"].ToString().Replace("'","''")+"'";
						if( DS.ExecuteSelectCommand(strSelect,"基础信息_外协厂档案") < 1 )
						{
							DTable.Rows[i]["厂商编号"]=System.DBNull.Value;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行输入的外协厂编号不存在，请重新输入！");
							JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row2'].focus()\",1000)");	
							return;
						}
					}
					//如果记录已存在
					if(DTable.Rows[i]["厂商类别"].ToString() != "" && DTable.Rows[i]["厂商编号"].ToString()!="" &&DTable.Rows[i]["物料编号"].ToString()!="" )
					{
						//检查数据库中是否已存在
						strSelect =string.Format("select 厂商类别,厂商编号,物料编号 "
							+" from 质量检验_厂商检验 where 厂商类别 ='{0}' and 厂商编号 ='{1}' and 物料编号 ='{2}'",DTable.Rows[i]["厂商类别"].ToString().Replace("供应商","V").Replace("委外商","S").Replace("'","''"),DTable.Rows[i]["厂商编号"].ToString().Replace("'","''"),DTable.Rows[i]["物料编号"].ToString().Replace("'","''") );

						if(DS.ExecuteSelectCommand(strSelect,"质量检验_厂商检验")>0)
						{
							DTable.Rows[i]["物料编号"] = System.DBNull.Value;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行输入的资料重复，请重新输入！");
							JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row3'].focus()\",1000)");	
							return;
						}
						//判断是否有重复的行
						for(int j= introw ;j<DTable.Rows.Count;j++)
						{
							if (j!=i)
							{
								if( DTable.Rows[i]["厂商类别"].ToString()==DTable.Rows[j]["厂商类别"].ToString()
									&&DTable.Rows[i]["厂商编号"].ToString()==DTable.Rows[j]["厂商编号"].ToString()
									&&DTable.Rows[i]["物料编号"].ToString()==DTable.Rows[j]["物料编号"].ToString())
								{
									DTable.Rows[i]["物料编号"] = System.DBNull.Value;
									j++;
									i++;
									JSUtil.Alert(this,"第"+i.ToString()+"行输入的资料与第"+j.ToString()+"行输入的资料重复，请重新输入！");
									JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row3'].focus()\",1000)");	
									return;
								}
							}						
						}
					}
				}
				// Handles a 物料编号 change: the number must exist in 物料档案_基本档案 and must not duplicate
				// a stored or on-screen key. Then 物料名称 is copied into the row.
				if(("Name"+i.ToString()+"Row3")==strLocation)
				{
					//如果为空
					if(DTable.Rows[i]["物料编号"].ToString()=="")
					{						
						DTable.Rows[i]["物料编号"]=System.DBNull.Value; 			
						return ;    
					}
					strSelect = "Select top 1 物料编号 from "
						+" 物料档案_基本档案"
						+" where "
						+" 物料档案_基本档案.物料编号='"+DTable.Rows[i]["物料编号"].ToString().Replace("'","''")+"'";
					if( DS.ExecuteSelectCommand(strSelect,"物料档案_基本档案") < 1 )
					{
						DTable.Rows[i]["物料编号"]=System.DBNull.Value;
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行输入的物料编号不存在，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row3'].focus()\",1000)");	
						return;
					}
					//如果记录已存在
					if(DTable.Rows[i]["厂商类别"].ToString() != "" && DTable.Rows[i]["厂商编号"].ToString()!="" &&DTable.Rows[i]["物料编号"].ToString()!="" )
					{
						//检查数据库中是否已存在
						strSelect =string.Format("select 厂商类别,厂商编号,物料编号 "
							+" from 质量检验_厂商检验 where 厂商类别 ='{0}' and 厂商编号 ='{1}' and 物料编号 ='{2}'",DTable.Rows[i]["厂商类别"].ToString().Replace("供应商","V").Replace("委外商","S").Replace("'","''"),DTable.Rows[i]["厂商编号"].ToString().Replace("'","''"),DTable.Rows[i]["物料编号"].ToString().Replace("'","''") );

						if(DS.ExecuteSelectCommand(strSelect,"质量检验_厂商检验")>0)
						{
							DTable.Rows[i]["物料编号"] = System.DBNull.Value;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行输入的资料重复，请重新输入！");
							JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row3'].focus()\",1000)");	
							return;
						}
						//判断是否有重复的行
						for(int j= introw ;j<DTable.Rows.Count;j++)
						{
							if (j!=i)
							{
								if( DTable.Rows[i]["厂商类别"].ToString()==DTable.Rows[j]["厂商类别"].ToString()
									&&DTable.Rows[i]["厂商编号"].ToString()==DTable.Rows[j]["厂商编号"].ToString()
									&&DTable.Rows[i]["物料编号"].ToString()==DTable.Rows[j]["物料编号"].ToString())
								{
									DTable.Rows[i]["物料编号"] = System.DBNull.Value;
									j++;
									i++;
									JSUtil.Alert(this,"第"+i.ToString()+"行输入的资料与第"+j.ToString()+"行输入的资料重复，请重新输入！");
									JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+(i-1).ToString()+"Row3'].focus()\",1000)");	
									return;
								}
							}						
						}
					}
					strSelect = "Select  top 1  物料编号 , 物料名称  from "
						+" 物料档案_基本档案"
						+" where "
						+" 物料档案_基本档案.物料编号='"+DTable.Rows[i]["物料编号"].ToString().Replace("'","''")+"'";
					// A separate table name keeps this result apart from the existence check above
					// in the same DataSet.
					if( DS.ExecuteSelectCommand(strSelect,"物料档案_基本档案_物料名称") < 1 )
					{
						return ;    
					}
					DataTable DTs=DS.theDataSet.Tables["物料档案_基本档案_物料名称"];
					DTable.Rows[i]["物料名称"] = DTs.Rows[0]["物料名称"];  
				}
			}
			
		}
		
		/// <summary>
		/// Copies each editable row's posted inputs into DTable. Column 4 is not posted, so 物料名称
		/// keeps the value already in the table.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["DTable"] == null)
			{
				// Without a saved table there is nothing to update; this can only happen when
				// ViewState was not carried over.
				return;
			}
			this.DTable = (DataTable)this.ViewState["DTable"];   
			int introw=0;
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			for(int i= introw;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DTable.Rows[i]["厂商类别"]=Request.Form["Name"+i.ToString()+"Row1"];
				DTable.Rows[i]["厂商编号"]=Request.Form["Name"+i.ToString()+"Row2"];      
				DTable.Rows[i]["物料编号"]=Request.Form["Name"+i.ToString()+"Row3"];     
				DTable.Rows[i]["检验状态"]=Request.Form["Name"+i.ToString()+"Row5"];   				
				//如果是厂商编号或物料编号有改变
				if(Request["HiddenCommonLocation"] != null)
				{
					if((Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row2")
						||(Request["HiddenCommonLocation"].ToString()=="Name"+i.ToString()+"Row3"))
					{
						DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString()); 
					}
				}
			}
		}

		/// <summary>
		/// Returns true when at least one editable row has 厂商类别, 厂商编号 and 物料编号 all filled;
		/// otherwise it alerts the user and returns false.
		/// </summary>
		private bool IsHaveRecord()
		{
			bool Flag;
			Flag = false;
			int introw=0;
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			for(int i= introw;i< DTable.Rows.Count;i++)
			{
				//只要有一行完整的行
				if(DTable.Rows[i]["厂商类别"].ToString() != "" && DTable.Rows[i]["厂商编号"].ToString()!="" &&DTable.Rows[i]["物料编号"].ToString()!="" )
				{
					Flag = true;
				}
			}
			if(Flag == false)
				JSUtil.Alert(this,"至少应输入一行完整的记录后才可保存！");
			return Flag;
		}
		
		//保存质量检验_厂商检验
		private int AddSave()
		{
			// Returns -1 on any failure and 0 once every filled editable row has been inserted.
			if(IsHaveRecord() == false)
				return -1;
			int introw = 0;
			if ((this.ViewState["INTROW"]!=null)&&(this.ViewState["INTROW"].ToString()!=""))
				introw = (int)this.ViewState["INTROW"];
			SqlCommand mySqlCommand=new SqlCommand();
			mySqlCommand.Connection=sqlConnection1; 			
			sqlConnection1.Open();
			for(int i= introw ;i<DTable.Rows.Count;i++)
			{
				// Rows with all three key fields blank are skipped; a row with any of them filled
				// must be complete.
				if((DTable.Rows[i]["厂商类别"].ToString() != "" )
					|| (DTable.Rows[i]["厂商编号"].ToString()!="")
					|| (DTable.Rows[i]["物料编号"].ToString()!="") )
				{					
					// With six columns the bound is 4, so j runs 1 to 3 and checks 厂商类别, 厂商编号 and
					// 物料编号; 物料名称 and 检验状态 are not required. The focus target Name{i}Row{j} is the
					// empty input.
					for(int j = 1 ; j< DTable.Columns.Count-2;j++)
					{
						if( DTable.Rows[i][j].ToString() == "")
						{
							sqlConnection1.Close();
							JSUtil.Alert(this,"此栏必须输入！");
							JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all['Name"+i.ToString()+"Row"+j.ToString()+"'].focus()\",1000)");
							return -1;
						}
					}
				}
				else
				{
					continue;
				}
				mySqlCommand.CommandText = "insert into 质量检验_厂商检验(厂商类别, 厂商编号, 物料编号, 检验状态) "
					+ " values( @kind, @number, @material, @state)";
				// The command object is reused for every row, so the old parameters must be
				// cleared before the new ones are added.
				mySqlCommand.Parameters.Clear();
				// Display text goes back to stored codes: 供应商 to V and 委外商 to S here, and below 应检
				// to Y and 免检 to N.
				mySqlCommand.Parameters.Add(new SqlParameter("@kind", DTable.Rows[i]["厂商类别"].ToString().Replace("供应商","V").Replace("委外商","S")));
				mySqlCommand.Parameters.Add(new SqlParameter("@number", DTable.Rows[i]["厂商编号"].ToString()));
				mySqlCommand.Parameters.Add(new SqlParameter("@material", DTable.Rows[i]["物料编号"].ToString()));
				mySqlCommand.Parameters.Add(new SqlParameter("@state", DTable.Rows[i]["检验状态"].ToString().Replace("应检","Y").Replace("免检","N")));
				try
				{
					mySqlCommand.ExecuteNonQuery();
				}
				catch( System.Exception ex )
				{
					// Each row is inserted on its own, so rows inserted before a failing row
					// remain in the database.
					sqlConnection1.Close();
					JSUtil.Alert(this,"保存质量检验_厂商检验记录出错，出错原因为："+ ex.Message.ToString());   
					return -1;
				}			
			}//end for
			sqlConnection1.Close();
			return 0;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a user id in Session["uid"] are sent to the login page before any
			// grid work is done.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The handler is attached on every request, because a handler added in code does not
			// persist across postbacks.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(this.Page.IsPostBack==false)
			{
				DataGridPro_Init();
				DataGridPro_Text();
				Session["manufacturer"] =null;
			}
			else
			{
				// When a chooser value and its target location are both waiting, the posted values
				// are not copied back; InsertNumber reloads the table from ViewState instead.
				if(Session["manufacturer"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			// This is the second postback after a chooser: ViewState["KindCommon"] names the
			// input, and Session["manufacturer"] holds the number picked. Both are cleared once
			// the number is inserted.
			if(this.ViewState["KindCommon"]!=null && Session["manufacturer"]!=null)
			{
				//物料档案
				switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length-4,4))
				{					
					case "Row2":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["manufacturer"].ToString());
						Session["manufacturer"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row3":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["manufacturer"].ToString());
						Session["manufacturer"]=null;
						this.ViewState["KindCommon"]=null;
						break;
				}
			}				
			else if((Request["HiddenCommon"] != null)
				&&(Request["HiddenCommon"].Length>4))
			{				
				// This is the first postback after a double-click: HiddenCommon names the input, a
				// chooser dialog is opened, and the name is kept in KindCommon for the next
				// postback.
				switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length-4,4))
				{
					case "Row2":
						for(int i=0;i<DTable.Rows.Count;i++)
						{
							if( ("Name"+i.ToString()+"Row2") == Request["HiddenCommon"])
							{
								// The row's 厂商类别 display text decides whether the 供应商 chooser or
								// the 外协厂 chooser opens.
								if( DTable.Rows[i]["厂商类别"].ToString().Trim().ToUpper() == "供应商")
								{
									JSUtil.OpenDialog(this,"manufacturer_QueryWindow_ven_choose.aspx",420,520,"manufacturer_mainAdd"); 
								}
								else
								{
									JSUtil.OpenDialog(this,"manufacturer_QueryWindow_sub_choose.aspx",420,520,"manufacturer_mainAdd"); 
								}
							}
						}
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row3":
						// Sets the filter the material chooser is expected to read from
						// Session["strWhere"].
						Session["strWhere"] = @"( 物料档案_基本档案.购制 in ( 'P','M','W','C' ) ) and ( 物料档案_基本档案.库存 = 'S' ) and ( 物料档案_控制档案.使用状态 <> '4')"; 						 
						JSUtil.OpenDialog(this,"manufacturer_QueryWindow_basic_choose.aspx",620,460,"manufacturer_mainAdd"); 						
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
			}			
			if(Session["Event"]!=null)
			{
				
				switch( Session["Event"].ToString() )
				{
					case "Query":
						ShowQueryResult();
						Session["Event"] = null;
						break;
					case "DelRow":						
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddRow":
						// The new row's index is at or above INTROW, so it renders as editable
						// inputs.
						DTable.Rows.Add(DTable.NewRow());
						ShowDataGrid(DTable);
						DataGridPro_Text();
						Session["Event"] = null;
						break;
					case "AddSave":
						Session["Event"] = null;
						// On failure the event becomes AddSaveMiss and the top frame's form is
						// submitted. On success the table is handed over in
						// Session["①SaveDataTable①"] and the main frame moves to
						// manufacturer_mainShow.aspx.
						if(AddSave() == -1)
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].manufacturer_top");
						}
						else
						{
							Session["①SaveDataTable①"]=this.ViewState["DTable"];
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"manufacturer_mainShow.aspx\"");
						}
						break;
				}
			}
			// Clears both hidden fields in the browser, so the same action is not repeated on the
			// next postback.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}


		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; it is opened and closed only
		/// inside AddSave.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.manufacturer_mainAdd_Init);
			this.PreRender += new System.EventHandler(this.manufacturer_mainAdd_PreRender);
		}

		/// <summary>
		/// OnInit
		/// 引发 Init 事件。   
		/// </summary>
		/// <param name="e">一个包含事件数据的 EventArgs。 Comments: Required for designer support.</param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Builds the six bound columns before ViewState and binding take place. Column widths are
		/// given in the same order, and the three key columns get the MustFillItem header class.
		/// </summary>
		private void manufacturer_mainAdd_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "30,60,100,100,200,60";
			strShowFields = new string[6];
			strShowFields[0] = "序号";
			strShowFields[1] = "厂商类别";
			strShowFields[2] = "厂商编号";
			strShowFields[3] = "物料编号";
			strShowFields[4] = "物料名称";
			strShowFields[5] = "检验状态";
			for( int i = 0 ; i <= strShowFields.GetUpperBound (0) ; i ++ )
			{
				BoundColumn TextColumn = new BoundColumn();
				TextColumn.HeaderText = strShowFields[i];
				TextColumn.DataField = strShowFields[i];
				if( i==1 || i == 2 || i == 3)
				{
					TextColumn.HeaderStyle.CssClass = "MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add (TextColumn);
			}	
		}
		private void manufacturer_mainAdd_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted hidden values, so the HiddenCommon and HiddenCommonLocation
			// fields exist on the rendered page for client script to set.
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
