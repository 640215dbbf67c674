/*
 * Edits 检验状态 for rows of 质量检验_厂商检验 joined to 物料档案_基本档案. The working list DTable lives in ViewState
 * between postbacks. On the first request it comes from Session["①SaveDataTable①"]. If that is
 * missing, or holds no rows, the query dialog manufacturer_QueryWindow.aspx opens over an empty
 * grid. Every postback first copies the posted status inputs into DTable and redraws the grid.
 * Only then does it act on Session["Event"]: Query, DelRow or EditSave. A successful save puts the
 * table back in the session and sends frame_main to manufacturer_mainShow.aspx.
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class manufacturer_mainEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFields;
		/// <summary>
		/// Reloaded from ViewState on postbacks. The ViewState copy is the list that deletions
		/// change and that EditSave writes.
		/// </summary>
		protected System.Data.DataTable DTable;	

			private void ShowDataGrid(System.Data.DataTable DT)
			{
				//将内容显示成DataGrid；
				for(int i = 1; i <= DT.Rows.Count; i++)
				  {
				    // 序号 is renumbered 1..n in row order before every bind, so numbers close up
				    // after a deletion: removing row 2 of 3 makes the old row 3 show 2.
				    DT.Rows[i-1]["序号"] = i;
				      
				  }				

				  DataGridPro1.DataSource = DT;
				  DataGridPro1.DataBind();
				

				  // Cells 0, 1 and 5 (序号, 厂商类别, 检验状态) are centred after binding, because the items
				  // exist only once DataBind has run.
				  for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				  {
					DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[i].Cells[1].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[i].Cells[5].Style.Add("TEXT-ALIGN","center");
				  }

			}

			/// <summary>
			/// The query uses top 0, so it returns no rows, only the column structure. The computed
			/// 序号 = 0 column gives ShowDataGrid a writable slot, and the empty table is stored in
			/// ViewState so later postbacks have something to sync into.
			/// </summary>
			private void DataGridPro_Init()
			{
				//链接数据库，只取记录结构，所以这个表DTable会是一个空表；
				string strSqlString = "select top 0 序号 = 0, 质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,物料档案_基本档案.物料名称,质量检验_厂商检验.检验状态 ";
				strSqlString = strSqlString + " from 质量检验_厂商检验,物料档案_基本档案";

				DBZenberia theDBZenberia = new DBZenberia();
				theDBZenberia.ExecuteSelectCommand(strSqlString,"质量检验_厂商检验");
				DTable =	theDBZenberia.theDataSet.Tables["质量检验_厂商检验"];
				ShowDataGrid(DTable);
				this.ViewState["DTable"] = DTable;  //ViewState保存的是本地变量的值，只限于本网页范围内，当这个网页与其他网页发生传值的时候，就会时ViewState里的值失效，这样可以避免传递数据时传回来的数据影响本地数据
			}

			private void ShowQueryResult()
			{
				string strSqlstring = "select  序号 = 0 , 质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,物料档案_基本档案.物料名称,质量检验_厂商检验.检验状态 ";
				strSqlstring = strSqlstring + " from 质量检验_厂商检验,物料档案_基本档案";
				// The from clause has no join condition, so any join between the two tables must
				// come inside Session["EventArg"].
				strSqlstring = strSqlstring + " where " + Session["EventArg"].ToString();
				strSqlstring = strSqlstring + " ORDER BY 质量检验_厂商检验.厂商编号  ASC,质量检验_厂商检验.物料编号  ASC ";

				DBZenberia theDBZenberia = new DBZenberia();
				int n;
				try	
				{
					n = theDBZenberia.ExecuteSelectCommand(strSqlstring,"质量检验_厂商检验");
				}
				catch(Exception e)
				{
					n = 0;
				}				

				// When the query fails or returns nothing, DTable and ViewState stay as they were,
				// and the grid keeps its previous rows.
				if(n < 1 )
				{
					return;
				}
				
				DTable =	theDBZenberia.theDataSet.Tables["质量检验_厂商检验"];

				// Nothing is bound here; the caller then runs DataGridPro_Text, which shows the
				// new table.
				this.ViewState["DTable"] = DTable; 
			}

			private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
			{
				//对DataGrid字段的内容进行转换成汉字
				TableCell theCell1 = ((TableRow)e.Item).Cells[1];
				TableCell theCell5 = ((TableRow)e.Item).Cells[5];

				// Cell 1 holds the 厂商类别 code (V or S) and cell 5 holds the 检验状态 code (Y or N).
				// Each is replaced by its label only when the trimmed, upper-cased text matches
				// exactly.
				if(theCell1.Text.Trim().ToUpper() == "V")
				{
					theCell1.Text = "供应商";
				}
				if(theCell1.Text.Trim().ToUpper() == "S")	theCell1.Text = "委外商";

				if(theCell5.Text.Trim().ToUpper() == "Y")	theCell5.Text = "应检";
				if(theCell5.Text.Trim().ToUpper() == "N")	theCell5.Text = "免检";
			}

			/// <summary>
			/// Rebinds DTable and then makes the cells addressable by the page's script. Cell 0 of
			/// row i gets id "Name{i}Row0" and click and blur handlers. Cell 5 becomes a text input
			/// named "Name{i}Row5", so its value posts back under that name. For row 2 these are
			/// Name2Row0 and Name2Row5.
			/// </summary>
			private void DataGridPro_Text()
			{
				//主要就是为了在DataGrid里面添加几个html代码，主要的功能就是求机器识别出每个DataGrid里面的物料单元格是第几个单元格，这样就可以从DataGrid里面获取物料编号，不需要采用ID来获取控件里的值了；
				ShowDataGrid(DTable);


				string strname = "";
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					for(int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
					{
						// The index after "Name" is the row and the index after "Row" is the
						// column; DataGridPro_DelRow and DataGridPro_TOtable rebuild names in the
						// same pattern.
						strname = "Name" + i.ToString() + "Row"+ j.ToString();

						if(j==0)
						{
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick","Color_OnClick(this)");
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur","Color_Onblur(this)");
							DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id",strname);
							DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
							DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=System.Drawing.Color.LightSkyBlue;
						}
						if(j==5)
						{
							// The value comes from DTable, not from the cell, so it replaces the
							// ItemDataBound label. An empty status shows as 免检, otherwise Y
							// becomes 应检 and N becomes 免检, and the result is HTML-encoded into the
							// attribute.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:light; FONT_SIZE:9pt; \" value=\"{1}\"  type=\"text\" OnFocus=\"return  DataGridPro_OnFocus_1('{2}')\">",strname,HttpUtility.HtmlEncode(DTable.Rows[i]["检验状态"].ToString()=="" ? "免检" : DTable.Rows[i]["检验状态"].ToString().ToUpper().Replace("Y","应检").Replace("N","免检")),strname);
														
						}



					}
				}

			}

			//该函数主要是为了响应HTML中的删除函数完成删除功能
			private	void DataGridPro_DelRow (string strLocation)
			{
				// strLocation is the id of a clicked number cell, for example "Name3Row0", which
				// removes DTable row 3. Only column-0 ids can match. The row leaves only the list
				// that EditSave will update; no DELETE is issued.
				DTable = (DataTable)this.ViewState["DTable"];

				if(DTable.Rows.Count < 1)
				{
					return;
				}

				for(int i = 0;i<DTable.Rows.Count ; i++)
				{
					if("Name" + i.ToString() + "Row0" == strLocation)
					{
						// DTable is the object held in ViewState, so the removal carries over to
						// the next postback.
						DTable.Rows.RemoveAt(i);
						ShowDataGrid(DTable);
						break;
					}
				}

			}
			//该函数主要是为了将页面上输入的内容同步到DTable，以便修改入库
			private	void DataGridPro_TOtable()
			{
				// Without a table from an earlier request there is nothing to sync into.
				if(this.ViewState["DTable"] == null)
				{
					return;
				}

				DTable = (DataTable)this.ViewState["DTable"];

				for(int i = 0; i<DataGridPro1.theDataGrid.Items.Count; i++)
				{
					// Grid item i and DTable row i come from the same bind, so they line up. The
					// posted value is the Chinese label, which EditSave turns back into a code.
					DTable.Rows[i]["检验状态"] = Request.Form["Name" + i.ToString() + "Row5"];

				}
			}


			/// <summary>
			/// Returns 0 on success, or -1 after showing an alert. Rows are updated one at a time,
			/// keyed on 厂商类别, 厂商编号 and 物料编号, and the loop stops at the first error, so rows before
			/// it stay updated.
			/// </summary>
			private int EditSave()
			      {
												DTable = (DataTable)this.ViewState["DTable"];
												DBZenberia theDBZenberia = new DBZenberia();
												if(DTable.Rows.Count < 1)
												{
													JSUtil.Alert(this,"无任何可供保存的记录！");
													return -1;
												}
												string msg;
												string strSqlStr;

												for(int i=0; i<DTable.Rows.Count; i++)
												{
													strSqlStr = " update 质量检验_厂商检验 set 检验状态 = '{0}' WHERE 厂商类别 = '{1}' and  厂商编号 = '{2}' and  物料编号 = '{3}'";
													// Labels go back to codes (应检 to Y, 免检 to N) and
													// every value has its single quotes doubled before
													// it is formatted into the statement.
													strSqlStr = string.Format(strSqlStr,DTable.Rows[i]["检验状态"].ToString().Replace("应检","Y").Replace("免检","N").Replace("'","''"),DTable.Rows[i]["厂商类别"].ToString().Replace("'","''"),DTable.Rows[i]["厂商编号"].ToString().Replace("'","''"),DTable.Rows[i]["物料编号"].ToString().Replace("'","''"));

													msg = theDBZenberia.ExecuteModifyCommand(strSqlStr);
													// An empty message means the update succeeded.
													if(!msg.Equals(""))
													{
														JSUtil.Alert(this,"更改数据库出错，出错原应为" + msg.ToString());
														return -1;
													}
												}

											return 0;
			      }
			private void Page_Load(object sender, System.EventArgs e)
			{
				//权限检测
				if( Session["uid"]==null || Session["uid"].ToString()=="")
				{
					Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
					Response.End();
					return;
				}
								
				//在这个网页中绑定一个函数，用这个函数来对数据进行处理
				DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

				if(!Page.IsPostBack)
				{
					if(Session["①SaveDataTable①"] != null)
					{
						DTable = (DataTable)Session["①SaveDataTable①"];

						this.ViewState["DTable"] = DTable; 

						// With an empty saved table the query dialog opens, and the return skips
						// rendering and all event handling for this request.
						if(DTable.Rows.Count < 1)
						{
							JSUtil.OpenDialog(this,"manufacturer_QueryWindow.aspx" ,270,210,"parent.frames[\"frame_main\"].manufacturer_mainEdit");
							return;
						}

						DataGridPro_Text();

						
					}
					else
					{
						DataGridPro_Init();
						JSUtil.OpenDialog(this,"manufacturer_QueryWindow.aspx" ,270,210,"parent.frames[\"frame_main\"].manufacturer_mainEdit");
						return;
					}

				}
				else
				{

				// Posted inputs must reach DTable before the redraw; otherwise DataGridPro_Text
				// would show the old statuses and the user's edits would be lost.
				DataGridPro_TOtable();
				DataGridPro_Text();

				}


				if( Session["Event"] != null)
				{
					switch(Session["Event"].ToString())
					{
						case "Query":
							ShowQueryResult();
							DataGridPro_Text();
							Session["Event"] = null;
							break;

						case "DelRow":
							// HiddenCommonLocation carries the id of the cell the user chose to
							// delete.
							DataGridPro_DelRow(Request["HiddenCommonLocation"]);
							DataGridPro_Text();
							Session["Event"] = null;
							break;

						case "EditSave":

									// The event is cleared before saving so a refresh cannot
									// repeat the save. On failure it becomes "EditSaveMiss" and
									// the top frame's form is submitted so that frame can react.
									Session["Event"] = null;

									if(EditSave() == -1)
									{
										Session["Event"] = "EditSaveMiss";
										JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].manufacturer_top");
										break;
									}

									// The saved table is handed over through the session;
									// manufacturer_mainShow shows it on its first load.
									Session["①SaveDataTable①"] = this.ViewState["DTable"];

									JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"manufacturer_mainShow.aspx\"");

									break;

					}
				}

				// The hidden location is cleared in the browser after every request so a stale
				// cell id is never reused by a later DelRow.
				JSUtil.ExecuteBlock(this,"document.all.HiddenCommonLocation.value=\"\";");
			}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.manufacturer_mainEdit_Init);
			this.PreRender += new System.EventHandler(this.manufacturer_mainEdit_PreRender);

		}
		#endregion

			private void manufacturer_mainEdit_Init(object sender, System.EventArgs e)
			{
				// Selection is off; rows are identified by their cell ids instead.
				DataGridPro1.bAllowSelection = false;
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.szColumnsWidth = "30,60,100,100,200,60";

				strShowFields = new string[6];

				strShowFields[0]= "序号";
				strShowFields[1]= "厂商类别";
				strShowFields[2]= "厂商编号";
				strShowFields[3]= "物料编号";
				strShowFields[4]= "物料名称";
				strShowFields[5]= "检验状态";


				System.Web.UI.WebControls.BoundColumn boundColumn;
				for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
				{
					boundColumn = new BoundColumn();

					boundColumn.HeaderText = strShowFields[i];
					boundColumn.DataField = strShowFields[i];
					// Columns 1 to 3 get the MustFillItem header style. They are the three key
					// fields EditSave uses in its WHERE clause.
					if(i==1 || i==2 || i==3)
					{
						boundColumn.HeaderStyle.CssClass = "MustFillItem";
					}
					DataGridPro1.theDataGrid.Columns.Add(boundColumn);
				}
			}

			private void manufacturer_mainEdit_PreRender(object sender, System.EventArgs e)
			{
				// The hidden field is registered again on every render, with the value just
				// posted, so it exists on each page the script works with.
				RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
	
			}
	}
}
