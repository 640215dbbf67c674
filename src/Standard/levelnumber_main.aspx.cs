/*
 * Edits the 检验水平编号 and 说明 rows of 质量检验_检验水平 in a DataGridPro whose cells are rendered as text
 * inputs, keeping the working table in ViewState["DTable"] between requests. Commands arrive
 * through Session["Event"] (Add, Delete, Query, Save, Edit), which Page_Load runs once and clears.
 * Before running a command, each postback copies posted inputs back into the table and re-renders
 * the inputs. ViewState["INTROW"] holds the row count of the last database query, so rows below it
 * are stored records and rows from it onward are new. Save either updates 说明 of stored rows or
 * inserts new rows after length and duplicate checks. Row selection and validation failures are
 * reported by submitting the levelnumber_top form in the frame_top frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;

namespace brametra.Standard
{
	/// <summary>
	/// levelnumber_main1 的摘要说明。
	/// </summary>
	public class levelnumber_main : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Opened and closed only inside SaveRecord; the other queries go through DBZenberia.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);  
		/// <summary>
		/// Working copy of the grid rows, reassigned from ViewState["DTable"] at the start of most
		/// methods.
		/// </summary>
		protected System.Data.DataTable DTable;
		/// <summary>
		/// Set to two names in Init; DataGridPro_Init and ShowQueryResult overwrite both entries,
		/// so the array must have length two before they run.
		/// </summary>
		protected string[]      strShowFields; 
		protected System.Web.UI.WebControls.TextBox txtEnabled;
		//显示查询结果执行函数
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;DataGridPro1.DataBind();
		}

		// DataGrid选行变化控件里的函数，目的是鼠标点一下选中相应的变量，并向左边主窗口传送
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,
			bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			// Without a selected row the literal {*null*} is sent as SelectionRow; otherwise the
			// row's first cell, URL-encoded, is sent, so code A 1 gives SelectionRow=A+1.
			int iRowIndex = DataGridPro1.GetFirstSelectedItemIndex();

			if (iRowIndex == -1) 
			{
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?SelectionRow={*null*}\";\n parent.frames[\"frame_top\"].levelnumber_top.submit()");
				return;
			}
			string str;
			str = DataGridPro1.theDataGrid.Items[iRowIndex].Cells[0].Text;
			
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?SelectionRow="+Server.UrlEncode(str)+"\";\n parent.frames[\"frame_top\"].levelnumber_top.submit()");
		}

		//增加行
		private void AddRow()
		{
			// The appended row's index is at or above INTROW, so DataGridPro_Text and SaveRecord
			// treat it as new.
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
		    DTable.Rows.Add(DTable.NewRow());	
			ShowDataGrid(DTable);
			
		}
		//双击单元格与单击编辑图标枋事件
		private void DataGrid_EditText()
		{
		
			// Edit mode: rebinds the table, then turns only column 1 (说明) of every row into a
			// light blue input named Name{row}Row{column}, so row 2 gives Name2Row1; column 0
			// stays plain text, which keeps stored codes from being changed.
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			ShowDataGrid(DTable);

			string name="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{

					name="Name"+i.ToString()+"Row"+j.ToString();
					if(j==1)
					{
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[1]).Attributes.Add("onclick","Color_OnClick(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[1]).Attributes.Add("id",name);
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[1]).Style.Add("TEXT-ALIGN","center");
					
						// HtmlEncode keeps quotes and angle brackets in the stored text inside the
						// value attribute.
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+name+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue; FONT_SIZE:9pt; \" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" OnFocus=\"return  DataGridPro_OnFocus('"+name+"')\">";
					}
				}
			}
			
			this.ViewState["DTable"]=DTable;
		}

		//双击编辑图标事件
		private void DataGridPro_Text()
		{
			// New-row mode: does not rebind but rewrites the cells the grid already holds, so
			// callers bind first after changing the table. Only rows from INTROW onward get inputs
			// in both columns; with INTROW 5, an added row 5 gets Name5Row0 and Name5Row1. Before
			// any query INTROW counts as 0, so every row is editable.
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			
			string name="";
			int INTROW=0;
			if(this.ViewState["INTROW"]!=null)
				INTROW=(int)this.ViewState["INTROW"];
			
			for(int i=INTROW;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count ;j++)
				{

					name="Name"+i.ToString()+"Row"+j.ToString();
					if(j==0)
					{
						
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onclick","Color_OnClick(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Attributes.Add("id",name);
						((System.Web.UI.WebControls.WebControl)DataGridPro1.theDataGrid.Items[i].Cells[0]).Style.Add("TEXT-ALIGN","center");
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+name+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white; FONT_SIZE:9pt; \" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\"   onchange=\"return DataGridPro_onchange('"+name+"')\"  OnFocus=\"return  DataGridPro_OnFocus('"+name+"')\">";
					}
					else
					{
					
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text="<INPUT name=\""+name+"\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white; FONT_SIZE:9pt; \" value=\""+Server.HtmlEncode(DTable.Rows[i][j].ToString())+"\"  type=\"text\" onchange=\"return DataGridPro_onchange('"+name+"')\">";
					}
				}
			}

		}


		//保存记录
		private bool SaveRecord()
		{
			// Returns true when it stopped on an error after alerting the user and re-rendering
			// the inputs, so Page_Load skips reloading and the edits stay on screen; false means
			// every write succeeded.
			System.Data.DataTable DT=new DataTable();
			DT=(System.Data.DataTable)this.ViewState["DTable"];
			
			SqlCommand cmd=new SqlCommand();

			cmd.Connection=this.sqlConnection1;
			this.sqlConnection1.Open();
			//以下更改原先的记录在数据库中
			int INTROW=0;
			if(this.ViewState["INTROW"]!=null)
				INTROW=(int)this.ViewState["INTROW"];
			// Stored rows are updated only when the table holds no new rows: with INTROW 5, five
			// rows run the update loop, while a sixth row skips it and goes to the insert passes.
			if(INTROW>=DT.Rows.Count)						//以下更改原先的记录在数据库中
			{
				for(int i=0;i<DT.Rows.Count;i++)
				{
					// 说明 is limited to 20 characters; the check runs before each row's update, so
					// rows before the failing one are already written.
					if(DT.Rows[i]["说明"].ToString().Length>20)
					{
						JSUtil.Alert(this,"说明字段长度不能>20！");	
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
						DataGrid_EditText();
						this.sqlConnection1.Close();
						return true;
					}
					cmd.CommandText="update 质量检验_检验水平 set  说明=@desc where 检验水平编号=@code";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@desc",DT.Rows[i]["说明"].ToString()));
					cmd.Parameters.Add(new SqlParameter("@code",DT.Rows[i]["检验水平编号"].ToString()));
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(System.Exception er)
					{
						JSUtil.Alert(this,"更改质量检验_检验水平出错，出错原因为："+er.Message.ToString());	

						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
						this.sqlConnection1.Close();
						DataGrid_EditText();
						return true;
					}
				}
			}
			
			//以下将新的记录插入到数据库中
			for(int i=INTROW;i<DT.Rows.Count;i++)
			{
				// A row with a 说明 but no code is rejected, while a row with both empty is skipped
				// and never inserted.
				if(DT.Rows[i]["检验水平编号"].ToString().Trim()=="" && DT.Rows[i]["说明"].ToString().Trim()!="") 
				{
					
					JSUtil.Alert(this,string.Format("第{0}行检验水平编号不能为空！",i+1));	
				
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
					DataGridPro_Text();
					this.sqlConnection1.Close();

					return true;
				}

				if(DT.Rows[i]["检验水平编号"].ToString().Trim()!="")
				{
					// Codes are limited to 6 characters and 说明 to 20; the first failing row stops
					// the whole save.
					if(DT.Rows[i]["检验水平编号"].ToString().Length>6)
					{
						JSUtil.Alert(this,"检验水平编号字段不能大于6");
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
						DataGridPro_Text();
						this.sqlConnection1.Close();
						return true;
					}
					if(DT.Rows[i]["说明"].ToString().Length>20)
					{
						JSUtil.Alert(this,"说明字段不能大于20");
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
						DataGridPro_Text();
						this.sqlConnection1.Close();
						return true;
					}
					// Rejects a code that already exists in the database; a failed count query
					// closes the connection and rethrows to the caller.
					cmd.CommandText="select count(*) from  质量检验_检验水平  where   检验水平编号=@code";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@code",DT.Rows[i]["检验水平编号"].ToString()));
					int nCount=0;
					try
					{
						nCount=(int)cmd.ExecuteScalar();
					}
					catch
					{
						this.sqlConnection1.Close();
						throw;
					}
					if(nCount>0)
					{
						this.sqlConnection1.Close();
						JSUtil.Alert(this,string.Format("第{0}行检验水平编号重复！",i+1));	
					
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
						DataGridPro_Text();

						return true;
					}

					// Compares with every later row using trimmed values, so "A1" and "A1 " count
					// as duplicates; indexes 5 and 7 report row number 8, the later row.
					for(int j=i+1;j<DT.Rows.Count;j++)
					{

						if((DT.Rows[i]["检验水平编号"].ToString().Trim()!="")&&(DT.Rows[j]["检验水平编号"].ToString().Trim()!=""))
						{
						
							if((DT.Rows[i]["检验水平编号"].ToString().Trim()==DT.Rows[j]["检验水平编号"].ToString().Trim()))
							{
								JSUtil.Alert(this,string.Format("第{0}行检验水平编号重复！",j+1));	
							
								JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
								JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
								DataGridPro_Text();
								this.sqlConnection1.Close();

								return true;
							}
						}

					}
					
				}

			}

			// Inserts start only after every new row has passed the checks above, and they run one
			// at a time without a transaction, so rows inserted before a failing insert stay in
			// the table.
			for(int i=INTROW;i<DT.Rows.Count;i++)
			{
				if(DT.Rows[i]["检验水平编号"].ToString().Trim()!="")
				{
					int TATemp=0;
					TATemp=DT.Rows[i]["检验水平编号"].ToString().Length;
					if(TATemp>6)
					{
						JSUtil.Alert(this,"检验水平编号字段不能大于6");
						this.sqlConnection1.Close();
						return true;
					}

					TATemp=DT.Rows[i]["说明"].ToString().Length;
					if(TATemp>20)
					{
						JSUtil.Alert(this,"说明字段不能大于20");
						this.sqlConnection1.Close();
						return true;
					}
					cmd.CommandText="insert into 质量检验_检验水平(检验水平编号,说明) values (@code,@desc) ";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@code",DT.Rows[i]["检验水平编号"].ToString()));
					cmd.Parameters.Add(new SqlParameter("@desc",DT.Rows[i]["说明"].ToString()));
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(System.Exception er)
					{
						JSUtil.Alert(this,"插入数据库出错，请重新再试！"+er.Message);	

						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx?strTemp=SaveIntoDataBase\"");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].levelnumber_top");
						DataGridPro_Text();

						
						this.sqlConnection1.Close();
						return true;
					}
				}
			}

			// All writes succeeded, so false makes Page_Load reload the table from the database.
			this.sqlConnection1.Close();
			return false;
		}

		//控件初始化
		private void DataGridPro_Init()
		{
		
			// The top 0 query returns no rows but gives an empty table with the two columns, named
			// 检验水平编号 and 说明 as the bound columns expect; INTROW is not set here.
			strShowFields[0]="质量检验_检验水平.检验水平编号";
			strShowFields[1]="质量检验_检验水平.说明";
			
			string strSql;
			strSql="select top 0  "+strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strShowFields[i];
			}
			strSql=strSql+"  from  质量检验_检验水平";
			DBZenberia DataQuery=new DBZenberia();
			DataQuery.ExecuteSelectCommand(strSql,"质量检验_检验水平");
	
			DTable=DataQuery.theDataSet.Tables["质量检验_检验水平"];
			ShowDataGrid(DTable);
			ViewState["DTable"]=DTable;
		}
		
		//控件里的内容读入表格中
		private void DataGridPro_TOtable()
		{
			DBZenberia DataQuery=new DBZenberia();
			string strSql="";
			
			// Nothing to copy before the first request has stored a table.
			if(this.ViewState["DTable"]==null)
				return ;
			

			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			
			for(int j=0;j<DTable.Rows.Count;j++)
			{
				// Only inputs present in the post are copied, so a cell rendered as text keeps its
				// table value.
				if(Request.Form["Name"+j.ToString()+"Row0"]!=null)
				{
				
					DTable.Rows[j]["检验水平编号"]=Request.Form["Name"+j.ToString()+"Row0"];

					// Only the field named in HiddenCommonLocation is validated at once: a code
					// over 6 characters or one already in the database is cleared to DBNull, and
					// the method returns, so later rows are not copied in this request.
					if(("Name"+j.ToString()+"Row0"==Request["HiddenCommonLocation"].ToString()))
					{
						if(DTable.Rows[j]["检验水平编号"].ToString().Length>6)
						{
							DTable.Rows[j]["检验水平编号"]=System.DBNull.Value;
							JSUtil.Alert(this,"检验水平编号字段不能大于6");
							return;
						}
						strSql="select  检验水平编号 from  质量检验_检验水平  where   检验水平编号='"+DTable.Rows[j]["检验水平编号"].ToString().Replace("'","''")+"'";
						// A positive result count means the code already exists.
						if(DataQuery.ExecuteSelectCommand(strSql,"采购进货_订单子表_采购订单号")>0)
						{
							DTable.Rows[j]["检验水平编号"]=System.DBNull.Value;
							JSUtil.Alert(this,"新增检验水平编号在数据库中已存在！");
							return;
						}
					}

				}

				if(Request.Form["Name"+j.ToString()+"Row1"]!=null)
				{
					DTable.Rows[j]["说明"]=Request.Form["Name"+j.ToString()+"Row1"];
					// A 说明 over 20 characters in the reported field is cleared and copying stops.
					if(("Name"+j.ToString()+"Row1"==Request["HiddenCommonLocation"].ToString()))
					{
						if(DTable.Rows[j]["说明"].ToString().Length>20)
						{
							DTable.Rows[j]["说明"]=System.DBNull.Value;
							JSUtil.Alert(this,"说明字段长度超出范围");
							return;
						}
					}

				}

			}
		}

		//行删除
		private void DataGridPro_Delete(string strLocation)
		{
			// Removes a row from the working table only; the database changes only on a later
			// Save. strLocation is the input name the client reports, such as Name6Row0.
			DTable = (System.Data.DataTable)this.ViewState["DTable"];
			int INTROW=0;
			if(this.ViewState["INTROW"]!=null)
				INTROW=(int)this.ViewState["INTROW"];
			// An empty table is first reloaded from the database.
			if(DTable.Rows.Count==0)
				ShowQueryResult();

			// With no new rows the page is in edit mode, so the match is on the 说明 input
			// Name{i}Row1, and edit mode is rendered again.
			if(INTROW>=DTable.Rows.Count)
			{
				for(int i=0;i<=DTable.Rows.Count-1;i++)
				{
					if("Name"+i.ToString()+"Row1"==strLocation) 
					{
						DTable.Rows.RemoveAt(i);
						DataGrid_EditText();
                      	this.ViewState["DTable"]=DTable;
						return;
					}
				}

			}
			// Otherwise the match is on a new row's code input; with INTROW 5, Name6Row0 removes
			// table row 6. A location that matches nothing leaves the table unchanged.
			for(int i=INTROW;i<=DTable.Rows.Count-1;i++)
			{
				
				if("Name"+i.ToString()+"Row0"==strLocation) 
				{
					DTable.Rows.RemoveAt(i);
				    ShowDataGrid(DTable);
					DataGridPro_Text();
					this.ViewState["DTable"]=DTable;

					return;
				}
			
			}


		}

		//查询结果表现为表格形式的执行程序
		private void ShowQueryResult()
		{
			// Reloads every row and sets INTROW to the row count, so all loaded rows count as
			// stored; five rows give INTROW 5.
			strShowFields[0]="检验水平编号";
			strShowFields[1]="说明";
			
			string strSql;

			strSql="SELECT distinct  质量检验_检验水平."+strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSql=strSql+",质量检验_检验水平."+strShowFields[i];
			}
			strSql=strSql+" from  质量检验_检验水平";
			
			DBZenberia DataQuery=new DBZenberia();
			DataQuery.ExecuteSelectCommand(strSql,"质量检验_检验水平");
		
			DTable=DataQuery.theDataSet.Tables["质量检验_检验水平"];

			ShowDataGrid(DTable);
                        this.ViewState["DTable"]=DTable;
			this.ViewState["INTROW"]=DTable.Rows.Count;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The selection handler is attached here on every request, since the Init handler does
			// not attach it.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

												
			// Without a logged-in uid the request is redirected and ends before any grid work.
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				
				return;
			}
			

			// The first request starts from an empty table; postbacks first copy the posted inputs
			// into the table and re-render the new-row inputs so a command works on current
			// values.
			if(!this.Page.IsPostBack)
				DataGridPro_Init();
			else
			{
				DataGridPro_TOtable();
				DataGridPro_Text();
			}



			string strEvent;
			// Each case clears Session["Event"], so a command runs once and later postbacks only
			// sync inputs.
			if(Session["Event"]!=null)
			{
				strEvent=Session["Event"].ToString();
				switch(strEvent)
				{
					case("Add"):
						AddRow();
						DataGridPro_Text();
                        // Stores the table with the added row so the next postback sees it.
                        this.ViewState["DTable"]=DTable;

						Session["Event"]=null;
						break;
					case("Delete"):
						this.DataGridPro_Delete(Request["HiddenCommonLocation"]);
						Session["Event"]=null;
						break; 	
					case("Query"):
						this.ShowQueryResult();
						Session["Event"]=null;
						break; 	
					case("Save"):
						// The table is reloaded only after a successful save; after an error the
						// user's edits stay on screen.
						if(!this.SaveRecord())
						 this.ShowQueryResult();
						Session["Event"]=null;
						break; 	
						
					case("Edit"):
						// Edit reloads the stored rows first, so INTROW equals the row count and
						// DataGrid_EditText shows all rows in edit mode.
						this.ShowQueryResult();
					    this.DataGrid_EditText();
       					Session["Event"]=null;
						break; 	

				}

			}
		
				// Every response empties HiddenCommon and HiddenCommonLocation on the client, so a
				// later post carries only values the client sets again.
				JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
						
		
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
			this.Init += new System.EventHandler(this.levelnumber_main_Init);
			this.PreRender += new System.EventHandler(this.levelnumber_main_PreRender);

		}
		#endregion

		/// <summary>
		/// Allows a single selection and sets the widths of the two columns; the field names are
		/// also published in Session["ShowFields"], replacing any earlier value.
		/// </summary>
		private void levelnumber_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;
			Session.Remove("ShowFields");

			strShowFields = new string[]      {"检验水平编号","说明"};

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "120,200";
			Session.Add("ShowFields", strShowFields);
			{
				System.Web.UI.WebControls.BoundColumn bColumn;
				for(int i = 0;i <= strShowFields.GetUpperBound(0);i++)
				{
					bColumn = new System.Web.UI.WebControls.BoundColumn();
					bColumn.HeaderText = strShowFields[i].ToString();
					bColumn.DataField =  strShowFields[i].ToString();
					DataGridPro1.theDataGrid.Columns.Add(bColumn);
				}
			}
		}

		/// <summary>
		/// Re-registers both hidden fields with the values just posted, so each response still
		/// contains these inputs for the client script to read and clear.
		/// </summary>
		private void levelnumber_main_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommonLocation",Request["HiddenCommonLocation"]);
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);

		}

	}
}
