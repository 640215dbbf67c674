/*
 * Edits the detail lines of one existing receipt in an editable grid, keeping the lines in a
 * DataTable in view state between posts. On first load the lines are read by document number. Each
 * later post first copies the posted input values back into that table and validates the changed
 * cell. Picking a value through a dialog takes two posts: the first stores the cell name in
 * ViewState["KindCommon"] and opens the dialog, and a later one writes Session["thingNumber"] into
 * that cell. Session["Event"] then drives row delete, row add and save, and a save rewrites the
 * receipt's lines in one transaction.
 */
namespace brametra.inventory.Complete
{
	using System;

	public class completenothing_main_downEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control; its columns are built in the Init handler, and their index j matches both
		/// the column ordinal of theDTable and the suffix of the input names "Name{i}Row{j}".
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Holds header captions after Init, and DataGridPro_Init overwrites it with SQL select
		/// expressions whose aliases equal those captions.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// The current detail lines, reloaded from ViewState["theDTable"] by most methods and
		/// changed in place.
		/// </summary>
		protected System.Data.DataTable theDTable;

		/// <summary>
		/// Control order matters: post data is synced first, then a pending dialog result or a new
		/// dialog request is handled, then the Session["Event"] action.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty "uid" session value ends the request before any grid work.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// On first load the grid is filled only when strNumber is given. A stale thingNumber
			// is dropped so an old dialog result is not applied.
			if(! this.Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="" )
				{
					DataGridPro_Init(Request .QueryString ["strNumber"].ToString());
				}
				DataGridPro_Text ();
				Session["thingNumber"]=null;
			}
			else
			{
				// Posted input values are copied into the table only when no dialog result is
				// pending. While one is pending, the table from view state is used as it is.
				if(Session["thingNumber"]==null || this.ViewState["KindCommon"]==null)
				{
					DataGridPro_TOtable();
					DataGridPro_Text();
				}
			}
			// A dialog result applies only when both the remembered cell name and a session value
			// exist. Both are then cleared so the value is written once.
			if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				// The last four characters select the column. For "Name3Row10" that is "ow10" and
				// for "Name3Row1" it is "Row1", so the two do not collide.
				switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length -4,4))
				{
					case "Row1":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "ow10":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row5":
						// For the warehouse column the session value is read as a string array and
						// its first element is used.
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),((string[])Session["thingNumber"])[0]);
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					case "Row6":
						DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(),Session["thingNumber"].ToString());
						Session["thingNumber"]=null;
						this.ViewState["KindCommon"]=null;
						break;
					default :
						break;
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4)
			{
				// HiddenCommon holds the clicked cell name. Values of four characters or fewer are
				// ignored so Substring cannot go out of range.
				switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length -4,4))
				{
					case "Row1":
        						// Session["strWhere"] sets the filter for the item dialog, which
        						// lists only rows with 库存='S' whose 使用状态 is not 4.
        						Session["strWhere"]="  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
						JSUtil.OpenDialog(this,"../Purchase/goodsNumber_choose.aspx",580,500,"completenothing_main_downEdit");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "ow10":
						JSUtil.OpenDialog(this,"../Purchase/cause_choose.aspx",240,500,"completenothing_main_downEdit");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row5":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"completenothing_main_downEdit");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "Row6":
						// The batch dialog is filtered to the clicked row's 物料编号 and 仓库编号, with
						// quotes doubled inside the SQL literals.
						theDTable=(System.Data.DataTable)this.ViewState["theDTable"];
						for (int j = 0; j<theDTable.Rows.Count; j++)
						{
							if ("Name" + j.ToString() + "Row6" == Request["HiddenCommon"])
							{
								Session["strWhere"]="( 物料编号='"+theDTable.Rows[j]["物料编号"].ToString ().Replace("'","''")+"' and 仓库编号='"+theDTable.Rows[j]["仓库编号"].ToString ().Replace("'","''")+"')";
							}
						}
						JSUtil.OpenDialog(this,"../Purchase/groupNumber_choose_dialog.aspx",380,500,"completenothing_main_downEdit");
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					default :
						break;
				}
			}
			// Session["Event"] is cleared after each case so the action is not repeated on the
			// next post.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString ())
				{
					case "DelRow":
						// The row to delete is named by HiddenCommonLocation, which must be a
						// "Name{i}Row0" cell id.
						DataGridPro_DelRow(Request["HiddenCommonLocation"]);
						DataGridPro_Text ();
						Session["Event"]=null; 
						break;
					case "AddRow":
					   // Adds a blank row, renumbers the 序号 column and renders the new row's
					   // inputs.
					   theDTable.Rows.Add(theDTable.NewRow());
					   ShowDataGrid(theDTable);
					   DataGridPro_Text ();
					   Session["Event"]=null; 
					   break;
					case "EditSave":
					   Session["Event"]=null; 
					   // EditSave returns -1 when validation or any SQL step failed. The top frame
					   // form is then resubmitted with Event "EditSaveMiss".
					   if(this.EditSave()==-1)
					   {
						   Session["Event"]="EditSaveMiss";
						   JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].completenothing_top");
					   }
					   else
					   {
						   // On success the left frame is resubmitted, and both main frames move
						   // to the show pages for document strMatter[1].
						   Session["Event"]="ShowAll";
						   Session["EventArg"]="Yes{************}";
						   JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].completenothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
						   JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
					   }
					   break;
					default :
					   break;
				}
			}
			// The emitted script blanks both hidden fields in the browser, so a later post does
			// not carry over the last cell name.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
		}
		private void DataGridPro_DelRow(string strLocation)
		{
			theDTable=(System.Data.DataTable)this.ViewState["theDTable"];
			// With fewer than two rows nothing is removed, so the grid always keeps at least one
			// line.
			if(theDTable.Rows.Count<2)  return;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Rows are matched by the id of the 序号 cell, which DataGridPro_Text sets to
				// "Name{i}Row0".
				if ("Name" + i.ToString() + "Row0" == strLocation)
				{
					theDTable.Rows.RemoveAt(i);
					ShowDataGrid(theDTable);
					break;
				}
			}
		}
		/// <summary>
		/// Writes a dialog's chosen value into the column named by strLocation, validates it via
		/// DataGridPro_NumberToValue (except for the reason code) and re-renders the grid.
		/// </summary>
		private void DataGridPro_InsertNumber(string strLocation,string strNumber)
		{
			theDTable=(System.Data.DataTable)this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if ("Name" + i.ToString() + "Row1" == strLocation)
				{
					theDTable.Rows[i]["物料编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name" + i.ToString() + "Row5" == strLocation)
				{
					theDTable.Rows[i]["仓库编号"]=strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
				if ("Name" + i.ToString() + "Row10" == strLocation)
				{
					theDTable.Rows[i]["原因码"]=strNumber;
				}
				if ("Name" + i.ToString() + "Row6" == strLocation)
				{
					// The marker value shown for items without batch control is stored as an empty
					// batch number.
					theDTable.Rows[i]["批号"]=strNumber=="**********"?"":strNumber;
					DataGridPro_NumberToValue(strLocation);
				}
			}
			// Rendering runs even when no row matched strLocation.
			DataGridPro_Text ();
		}     
		/// <summary>
		/// Validates the cell named by strLocation and fills dependent columns. Each failure alerts
		/// with a 1-based row number, clears the field or the whole row, and returns from the whole
		/// method, not just from the row loop.
		/// </summary>
		private void DataGridPro_NumberToValue(string strLocation)
		{
			DBZenberia DB=new DBZenberia();
			
			theDTable=(System.Data.DataTable )this.ViewState["theDTable"];
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				// Item-number branch. Row2 also lands here, though no caller shown passes a Row2
				// name.
				if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
				{
					// An emptied item number clears the whole row, including 序号, to DBNull.
					if(theDTable.Rows[i]["物料编号"].ToString()=="") 
					{
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return; 
					}
					// A row counts as a duplicate when 物料编号, 仓库编号 and 批号 are all non-empty and
					// equal to another row's. The incremented indexes turn positions into row
					// numbers: indexes 0 and 2 are reported as rows 1 and 3.
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						if(theDTable.Rows[i]["批号"].ToString ()!="" && theDTable.Rows[i]["批号"].ToString ()==theDTable.Rows[j]["批号"].ToString () && theDTable.Rows[i]["仓库编号"].ToString ()!="" && theDTable.Rows[j]["仓库编号"].ToString ()==theDTable.Rows[i]["仓库编号"].ToString () && theDTable.Rows[j]["物料编号"].ToString ()!="" && theDTable.Rows[i]["物料编号"].ToString ()==theDTable.Rows[j]["物料编号"].ToString () && i!=j )
						{
                            theDTable.Rows[i]["物料编号"]="";
							i++;
							j++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					// A 使用状态 of 4 marks the item as void, and the row is cleared. The query result
					// is compared as a row count.
					string SqlStr="SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='"+ theDTable.Rows[i]["物料编号"].ToString().Replace("'","''") +"'";
            		if(DB.ExecuteSelectCommand(SqlStr," 物料档案_控制档案") >0)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的物料编号已作废，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					// The item must exist with 库存='S', or the row is cleared.
					SqlStr="SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='"+ theDTable.Rows[i]["物料编号"].ToString().Replace("'","''") +"'";
					if(DB.ExecuteSelectCommand(SqlStr,"物料档案_基本档案_物料编号") <1)
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的物料编号不存在或不是库存品，请重新输入！");
						for(int j=0;j<theDTable.Columns.Count;j++)
						{
							theDTable.Rows[i][j]=System.DBNull.Value;
						}
						return;
					}
					
					// The item's stock unit, default warehouse and auxiliary unit overwrite the
					// row's values, including any warehouse already entered.
					System.Data.DataTable theTable=DB.theDataSet.Tables["物料档案_基本档案_物料编号"];
					theDTable.Rows[i]["单位"]=theTable.Rows[0]["库存单位"];
					theDTable.Rows[i]["仓库编号"]=theTable.Rows[0]["缺省仓库"];
					theDTable.Rows[i]["辅助单位"]=theTable.Rows[0]["辅助单位"];
					// When no control row is found, 批号 and 辅助量 are left unchanged.
					SqlStr="Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='"+ theDTable.Rows[i]["物料编号"].ToString ().Replace("'","''") +"'";
					DB.ExecuteSelectCommand(SqlStr,"物料档案_控制档案_批次管理_辅助量控制");
					theTable=DB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
					if(theTable.Rows.Count>0)
					{
						// With batch control on, a marker or null batch becomes empty so it must
						// be entered. With it off, the marker is stored and the cell renders
						// read-only.
						if(theTable.Rows[0]["批次管理"].ToString ().ToLower() =="true")
						{
							if(theDTable.Rows[i]["批号"].ToString ()=="**********" || theDTable.Rows[i]["批号"]==System.DBNull.Value)
							{
								theDTable.Rows[i]["批号"]="";
							}
						}
						else
						{
							theDTable.Rows[i]["批号"]="**********";
						}

						// With auxiliary quantity control on, null becomes 0 so the cell is
						// editable. With it off, the quantity is null and the cell renders
						// read-only.
						if(theTable.Rows[0]["辅助量控制"].ToString ().ToLower()=="true")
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
				// Warehouse branch, run only when a warehouse is entered.
				if ("Name" + i.ToString() + "Row5" == strLocation && theDTable.Rows[i]["仓库编号"].ToString()!="")
				{
					for(int j=0;j<theDTable.Rows.Count;j++)
					{
						if(theDTable.Rows[i]["批号"].ToString ()!="" && theDTable.Rows[i]["批号"].ToString ()==theDTable.Rows[j]["批号"].ToString () && theDTable.Rows[i]["仓库编号"].ToString ()!="" && theDTable.Rows[j]["仓库编号"].ToString ()==theDTable.Rows[i]["仓库编号"].ToString () && theDTable.Rows[j]["物料编号"].ToString ()!="" && theDTable.Rows[i]["物料编号"].ToString ()==theDTable.Rows[j]["物料编号"].ToString () && i!=j )
						{
							theDTable.Rows[i]["仓库编号"]="";
							j++;
							i++;
							JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
							return;
						}
					}
					// The user's employee number must appear in the comma-separated 负责人 list.
					// Wrapping both sides in commas makes "12" match ",3,12," but not ",3,112,".
					string SqlStr="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+theDTable.Rows[i]["仓库编号"].ToString ().Replace("'","''")+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session ["uid"].ToString ().Replace("'","''")+"')+',%')";
					if(DB.ExecuteSelectCommand(SqlStr,"仓储库存_仓库编号") <1)
					{
						JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
						theDTable.Rows[i]["仓库编号"]="";
						return; 
					}
				}
				// Batch duplicates are rechecked after a batch or warehouse change, but only for
				// real batch numbers, not empty or marker values.
				if("Name" + i.ToString() + "Row6" == strLocation || "Name" + i.ToString() + "Row5" == strLocation)
				{
					if (theDTable.Rows[i]["批号"].ToString ()!="" && theDTable.Rows[i]["批号"].ToString ()!="**********")
					{
						for(int j=0;j<theDTable.Rows.Count;j++)
						{
							if(theDTable.Rows[i]["批号"].ToString ()!="" && theDTable.Rows[i]["批号"].ToString ()==theDTable.Rows[j]["批号"].ToString () && theDTable.Rows[i]["仓库编号"].ToString ()!="" && theDTable.Rows[j]["仓库编号"].ToString ()==theDTable.Rows[i]["仓库编号"].ToString () && theDTable.Rows[j]["物料编号"].ToString ()!="" && theDTable.Rows[i]["物料编号"].ToString ()==theDTable.Rows[j]["物料编号"].ToString () && i!=j )
							{
								theDTable.Rows[i]["批号"]="";
								j++;
								i++;
								JSUtil.Alert(this,"第"+i.ToString()+"行与第"+j.ToString()+"行资料重复，请重新输入！");
								return;
							}
						}
					}
				}
				// The reason code must exist in 基础信息_原因码表. Unlike the other branches, a failure
				// here does not return.
				if ("Name" + i.ToString() + "Row10" == strLocation && theDTable.Rows[i]["原因码"].ToString()!="")
				{
					string SqlStr="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+theDTable.Rows[i]["原因码"].ToString ().Replace("'","''")+"'";
					if(DB.ExecuteSelectCommand(SqlStr,"基础信息_原因码表") <1)
					{
						JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");
						theDTable.Rows[i]["原因码"]="";						 
					}
				}
			}
		}
		/// <summary>
		/// Copies posted input values into theDTable, one row per grid item. It assumes the table
		/// still has at least as many rows as the grid rendered.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			if(this.ViewState["theDTable"]==null) return;
			theDTable=(System.Data.DataTable)this.ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				theDTable.Rows[i]["物料编号"]=Request.Form ["Name" + i.ToString() + "Row1"];
				theDTable.Rows[i]["生产订单号"]=Request.Form ["Name" + i.ToString() + "Row2"];
				if (Request.Form ["Name" + i.ToString() + "Row3"]!="" )
				{
					try 
					{
						// A non-numeric line number alerts and keeps the previous value.
						theDTable.Rows[i]["行号"]=System.Convert.ToInt16(Request.Form ["Name" + i.ToString() + "Row3"]);}
					catch
					{
						JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行的行号类型出错，请重新输入！"); 
					}
				}
				else
				{theDTable.Rows[i]["行号"]=System.DBNull.Value;}
				theDTable.Rows[i]["仓库编号"]=Request.Form ["Name" + i.ToString() + "Row5"];
				if(theDTable.Rows[i]["批号"]==System.DBNull.Value ||theDTable.Rows[i]["批号"].ToString()=="**********")
				{
					theDTable.Rows[i]["批号"]=Request.Form ["Name" + i.ToString() + "Row6"];
				}
				else
				{
					// A stored real batch number takes the posted value, with the marker turned
					// into empty. A null or marker value takes the posted value as it is.
					theDTable.Rows[i]["批号"]=Request.Form ["Name" + i.ToString() + "Row6"]=="**********"?"":Request.Form ["Name" + i.ToString() + "Row6"];
				}
				if (Request.Form ["Name" + i.ToString() + "Row7"]!="" )
				{
					try 
					{
						theDTable.Rows[i]["入库数量"]=System.Convert.ToSingle(Request.Form ["Name" + i.ToString() + "Row7"]);
						// A quantity that parses to zero, such as "0.0", becomes "0" after
						// conversion and is stored as null, so validation treats it as missing.
						if(theDTable.Rows[i]["入库数量"].ToString ()=="0")
						{
							theDTable.Rows[i]["入库数量"]=System.DBNull.Value;
						}
					}
					catch
					{theDTable.Rows[i]["入库数量"]=System.DBNull.Value; JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行入库数量类型出错，请重新输入！"); }
				}
				else
				{theDTable.Rows[i]["入库数量"]=System.DBNull.Value;}
			    if(Request.Form ["Name" + i.ToString() + "Row9"]!="")
			    {
				    try 
				    {
					    theDTable.Rows[i]["辅助量"]=System.Convert.ToSingle(Request.Form ["Name" + i.ToString() + "Row9"]);}
				    catch
				    {
					    JSUtil.Alert(this,"第"+System.Convert.ToString(i+1)+"行辅助量类型型出错，请重新输入！"); 
				    }
			    }
			    else
			    {
				    // An emptied auxiliary quantity becomes 0 rather than null, so its cell stays
				    // editable, and IFDataFull rejects it.
				    if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value) theDTable.Rows[i]["辅助量"]=0;
			    }
				theDTable.Rows[i]["原因码"]=Request.Form ["Name" + i.ToString() + "Row10"];
				// When HiddenCommonLocation names this row's item, warehouse, batch or reason
				// cell, that cell is validated right after the row's values are copied.
				if (Request["HiddenCommonLocation"]!=null)
				{	
			   		if(Request["HiddenCommonLocation"].ToString()=="Name" +i.ToString()+ "Row1" || Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString()+ "Row5"  || Request["HiddenCommonLocation"].ToString()=="Name" +i.ToString()+ "Row6" || Request["HiddenCommonLocation"].ToString()=="Name" +i.ToString()+ "Row10")
				   {
					   DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString().Trim());
				   }
				}
			}
		}
		/// <summary>
		/// Loads the receipt's lines filtered by business code '7101' and document number strID,
		/// binds them, and stores the table in view state.
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			// The aliases equal the Init captions, so column ordinals line up with the grid
			// columns. 序号 is later overwritten by ShowDataGrid.
			strShowFileds[0]    ="仓储库存_业务子表.采购订单行号 as 序号";
			strShowFileds[1]    ="仓储库存_业务子表.物料编号";
		    	strShowFileds[2]    ="仓储库存_业务子表.采购订单号 as 生产订单号";
			strShowFileds[3]    ="仓储库存_业务子表.采购订单行号 as  行号";
			strShowFileds[4]    ="仓储库存_业务子表.库存单位 as 单位";
		    	strShowFileds[5]    ="仓储库存_业务子表.调入仓库 as  仓库编号";
			strShowFileds[6]    ="仓储库存_业务子表.批次编号  as   批号";
		    	strShowFileds[7]    ="仓储库存_业务子表.采购数量  as  入库数量";
		    	strShowFileds[8]    ="物料档案_数量档案.辅助单位";
		    	strShowFileds[9]    ="仓储库存_业务子表.辅助量 as  辅助量";
			strShowFileds[10]    ="仓储库存_业务子表.原因码";

			// The upper bound is 10, so all 11 expressions are joined with commas.
			string SqlStr="select  "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound (0);i++)
				SqlStr=SqlStr+","+strShowFileds[i];
			SqlStr=SqlStr+"  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)  where  仓储库存_业务子表.业务编号='7101' and  仓储库存_业务子表.单据编号='"+ strID.Replace("'","''") +"'";
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(SqlStr,"仓储库存_业务子表");
			theDTable=DB.theDataSet.Tables["仓储库存_业务子表"];
			ShowDataGrid(theDTable);
			this.ViewState["theDTable"]=theDTable;
		}
		/// <summary>
		/// Renumbers column 0 as 1..n before binding, so 序号 always reflects the current row order.
		/// </summary>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			for (int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Rebinds the grid, then replaces cells 1, 2, 3, 5, 6, 7, 9 and 10 with text inputs named
		/// "Name{i}Row{j}". DataGridPro_TOtable reads these names on the next post. Cell values are
		/// HTML-encoded.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string str="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// Column j of the grid is read as column j of theDTable, relying on the
					// matching ordinals.
					str="Name" + i.ToString() + "Row" + j.ToString();
					if(j==0)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
						DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",str);
						DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					}
					// Columns 0, 4 and 8 stay plain bound text and are shaded as not editable.
					if(j==0||j==4||j==8)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=System.Drawing.Color.LightBlue ;
					}

					if(j==1)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),str,str,str);
					}
					if(j==2)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\" type=\"text\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
					if(j==3)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  >",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
					}
					if(j==5)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),str,str,str);
					}
					if(j==6)
					{
						// A null or marker batch renders as a read-only input that shows the
						// marker.
						if(theDTable.Rows[i]["批号"]==System.DBNull.Value || theDTable.Rows[i]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",str,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),str,str);
						}
					}
					if(j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),str,str);
					}
					if(j==9)
					{
						// A null auxiliary quantity renders read-only. Otherwise a stored 0 shows
						// as an empty input.
						if(theDTable.Rows[i]["辅助量"]==System.DBNull.Value)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString()));
						}
					}
					if(j==10)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",str,Server.HtmlEncode(theDTable.Rows[i][j].ToString()),str,str,str);
					}
				}
			}
		}

		/// <summary>
		/// Returns true when saving must stop. That happens at the first filled row missing a
		/// warehouse, batch, quantity or non-zero auxiliary quantity, or when no row has an item
		/// number. Rows with an empty 物料编号 are skipped.
		/// </summary>
		private bool IFDataFull()
		{
			bool boolresult=true;
			for(int i=0;i<theDTable.Rows.Count;i++)
			{
				if (theDTable.Rows[i]["物料编号"].ToString() != "") 
				{
					boolresult=false;
					if(theDTable.Rows[i]["仓库编号"].ToString ()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的仓库编号不能为空，请输入！"); 
						// The index was incremented first, so the alert shows the 1-based row
						// number.
						return true;
					}
					if(theDTable.Rows[i]["批号"].ToString ()!="**********" && theDTable.Rows[i]["批号"].ToString ()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的批号不能为空，请输入！"); 
						return true;
					}
					if(theDTable.Rows[i]["入库数量"].ToString ()=="")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的入库数量不能为空，请输入！"); 
						return true;
					}
					if(theDTable.Rows[i]["辅助量"]!=System.DBNull.Value &&theDTable.Rows[i]["辅助量"].ToString ()=="0")
					{
						i++;
						JSUtil.Alert(this,"第"+i.ToString()+"行的辅助量不能为空，请输入！"); 
						return true;
					}
				}
			}
			// Still true here means no row had an item number, so the list is empty.
			if(boolresult)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！"); 
			}
			return boolresult;
		}

		/// <summary>
		/// Built from the "BrametraSqlConnectionString" app setting for each page instance, and
		/// opened only inside EditSave.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Rewrites the receipt: it updates the header, deletes all lines of this receipt, then
		/// inserts the current lines. The steps run in one transaction, so a failed step leaves
		/// the receipt as it was.
		/// </summary>
		private int EditSave()
		{
			// Validation runs before the connection opens, so a rejected save touches no data.
			if(this.IFDataFull ()) return -1;
			string SN="";
			System.Data.SqlClient.SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			// strMatter supplies the header values: [1] the document number, [2] the document date
			// and [3] the business unit.
			string[] strValue=(string[])Session["strMatter"] ;
			sqlConnection1.Open();
			// All three steps share this transaction, and every failure path rolls back and closes
			// the connection before returning -1.
			System.Data.SqlClient.SqlTransaction myTrans=sqlConnection1.BeginTransaction();
			myCommand.Transaction=myTrans;
			myCommand.CommandText="update   仓储库存_业务主表  set  单据日期=@p0,业务单位=@p1,修改日期=@p2,修改人=@p3 where 业务编号='7101'  and  单据编号=@p4";
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strValue[2]));
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p1",strValue[3]));
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p2",System.DateTime.Now.ToString()));
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p3",Session["uid"].ToString()));
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p4",strValue[1]));
			try
			{ myCommand.ExecuteNonQuery();}
			catch (System.Exception e)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为：" + e.Message.ToString());
				return -1;
			}
			// The receipt's old lines are deleted and all current lines re-inserted, rather than
			// updated one by one.
			myCommand.CommandText="delete  from   仓储库存_业务子表 where  业务编号='7101' and  单据编号=@p0";
			myCommand.Parameters.Clear();
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strValue[1]));
			try
			{ myCommand.ExecuteNonQuery();}
			catch (System.Exception e)
			{
				myTrans.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除仓储库存_业务子表出错，出错原因：" + e.Message.ToString());
				return -1;
			}
			int i=1;
			for (int ii=0;ii<theDTable.Rows.Count;ii++)
			{
				if (theDTable.Rows[ii]["物料编号"].ToString()!="")
				{
					myCommand.CommandText="insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7101',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,'71','R','N',1,@p9,@p10    ,@p11,@p12)";
					myCommand.Parameters.Clear();
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p0",strValue[1]));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p1",i));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p2",theDTable.Rows[ii]["生产订单号"].ToString()));
					// An empty line number or auxiliary quantity is sent as DBNull instead of an
					// empty string.
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p3",theDTable.Rows[ii]["行号"].ToString()==""?System.DBNull.Value:theDTable.Rows[ii]["行号"]));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p4",theDTable.Rows[ii]["物料编号"].ToString()));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p5",theDTable.Rows[ii]["单位"].ToString()));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p6",theDTable.Rows[ii]["仓库编号"].ToString()));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p7",theDTable.Rows[ii]["入库数量"]));
					// Both the quantity and the purchase quantity columns take 入库数量.
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p8",theDTable.Rows[ii]["入库数量"]));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p9",SN));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p10",theDTable.Rows[ii]["原因码"].ToString()));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p11",theDTable.Rows[ii]["批号"].ToString()));
					myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@p12",theDTable.Rows[ii]["辅助量"].ToString()==""?System.DBNull.Value:theDTable.Rows[ii]["辅助量"]));
					try
					{ myCommand.ExecuteNonQuery();}
					catch (System.Exception e)
					{
						JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为：" + e.Message.ToString());
						myTrans.Rollback();
						sqlConnection1.Close();
						return -1;
					}
					i++;
				}
			}
			// Commit happens only after every filled row was inserted. Zero is returned as
			// success.
			myTrans.Commit();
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
			// InitializeComponent wires the Init handler before base.OnInit raises Init, so the
			// grid columns exist before Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completenothing_main_downEdit_Init);
			this.PreRender += new System.EventHandler(this.completenothing_main_downEdit_PreRender);

		}
		#endregion

		//自定义代码区－－－开始
		private void completenothing_main_downEdit_Init(object sender, System.EventArgs e)
		{
			// PageSize 10000 keeps all lines on one grid page, so item index i equals table row i.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize=10000;
			DataGridPro1.szColumnsWidth="32,100,68,32,40,60,60,60,56,68,48";
			// Sized to 11 here; DataGridPro_Init later fills the same array with select
			// expressions.
			strShowFileds=new string[11];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="生产订单号";
			strShowFileds[3]="行号";
			strShowFileds[4]="单位";
			strShowFileds[5]="仓库编号";
			strShowFileds[6]="批号";
			strShowFileds[7]="入库数量";
		    	strShowFileds[8]="辅助单位";
		    	strShowFileds[9]="辅助量";
			strShowFileds[10]="原因码";
			for(int i=0;i<=strShowFileds.GetUpperBound (0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc=new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText =strShowFileds[i];
		        	// Only 序号, 单位 and 辅助单位 are bound through DataField. The other cells are filled
		        	// by DataGridPro_Text.
		        	if (i==8 || i==4 || i==0)
		        	{bc.DataField=strShowFileds[i];}
				// Captions of 序号, 物料编号, 仓库编号 and 入库数量 get the MustFillItem style.
				if (i==0 ||i==1 ||i==5 ||i==7)
				{
					bc.HeaderStyle .CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}    
		}
		/// <summary>
		/// Re-registers both hidden fields with the posted values, so the form still contains them
		/// on every response.
		/// </summary>
		private void completenothing_main_downEdit_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField ("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			this.RegisterHiddenField ("HiddenCommon",Request["HiddenCommon"]);
		}
		//自定义代码区－－－结束
	}
}
