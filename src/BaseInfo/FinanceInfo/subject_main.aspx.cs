/*
 * Shows the rows of the 基础信息_会计科目 table in five tabbed grids, filtering each tab by comparing its
 * text with the 科目类型 column. During init on every request the page reads the table's column names
 * and rebuilds the grid columns from Session["ShowFields"]. On the first request it also resets
 * and seeds the session defaults. Page_Load then binds the current tab, or on a postback runs the
 * one-shot action named in Session["Event"] (show all, search, filter, print or export). All state
 * between requests lives in Session: ShowFields, KeyField, OrderField, EventArg, TabStripText,
 * plus the row selection stored in DataGridSelection before the top frame's form is submitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Code-behind page. No request state is kept in fields; every value needed across requests is
	/// read from and written to Session.
	/// </summary>
	public class subject_main : System.Web.UI.Page
	{
		/// <summary>
		/// MultiPage1's width and height decide the size of all five grids in subject_main_Init.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
		protected Microsoft.Web.UI.WebControls.PageView PageView1;
		protected Microsoft.Web.UI.WebControls.PageView PageView2;
		protected Microsoft.Web.UI.WebControls.PageView PageView3;
		protected Microsoft.Web.UI.WebControls.PageView PageView4;
		protected Microsoft.Web.UI.WebControls.PageView PageView5;
		/// <summary>
		/// Grid for tab index 0; DataGridPro2 to DataGridPro5 serve tab indexes 1 to 4, and every
		/// switch on TabStrip1.SelectedIndex in this class relies on that mapping.
		/// </summary>
		protected DataGridPro DataGridPro1;
		protected DataGridPro DataGridPro2;
		protected DataGridPro DataGridPro3;
		protected DataGridPro DataGridPro4;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected DataGridPro DataGridPro5;
		protected Microsoft.Web.UI.WebControls.TabStrip TabStrip1;
		/// <summary>
		/// One connection is shared by every query in the page. Each method opens it just before
		/// executing and closes it after the reader is closed, so a method must not be entered
		/// while another still holds it open.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs after subject_main_Init, so the grid columns and the session defaults already exist
		/// when this starts.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a logged-in user id stops here; Response.End ends the request so
			// nothing below runs.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Every grid's selection event goes to the same handler, which decides by the selected
			// tab rather than by the sender. Handlers are attached on each request because event
			// wiring is not kept across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro2.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro3.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro4.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro5.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// All five grids share one row formatter, which finds columns by their position in
			// Session["ShowFields"].
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro2.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro3.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro4.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro5.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if(!IsPostBack)
			{
				// Only DataGridPro1 gets this column width reset, and only on the first request.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,26);
				
				// The first request binds whichever tab is selected initially, using the defaults
				// just seeded by subject_main_Init.
				ShowAll();
			
			}

				

			else
			{
				// Session["Event"] requests a one-shot action. Each branch clears it so that a
				// later postback does not repeat the action. An unrecognised value is left in
				// place and ignored.
				if(Session["Event"]!=null)
				{
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
							// Rebinds the current tab from Session["ShowFields"] and
							// Session["OrderField"].
							ShowAll();
							Session["Event"]=null;
							break;

						case "Search":
							ShowSearchResult();
							Session["Event"]=null;
							break;

						case "Filter":
							ShowFilterResult();
							Session["Event"]=null;
							break;

						case "Print":
							// This branch clears the key before printing rather than after, so the
							// key is already gone while the print script is being built.
							Session["Event"]=null;
							// The grid handed to Print is the one for the current tab; an index
							// outside 0 to 4 prints nothing.
							switch (TabStrip1.SelectedIndex)
							{
								case 0:
									Print(DataGridPro1.theDataGrid);
									break;

								case 1:
									Print(DataGridPro2.theDataGrid);
									break;

								case 2:
									Print(DataGridPro3.theDataGrid);
									break;

								case 3:
									Print(DataGridPro4.theDataGrid);
									break;

								case 4:
									Print(DataGridPro5.theDataGrid);
									break;
							}
							break;

						// Export stores the current grid's data in the session and opens a dialog;
						// the event key is cleared afterwards.
						case "Output":
							Output();
							Session["Event"]=null;
							break;
					}
				}

			    
			}

		}

		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises the Init
		/// event and subject_main_Init is attached inside InitializeComponent.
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
			this.TabStrip1.SelectedIndexChange += new System.EventHandler(this.TabStrip1_SelectedIndexChange_1);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.subject_main_Init);

		}

		/// <summary>
		/// Binds an open reader to the grid of the current tab. DataBind reads the rows from the
		/// reader, so callers close the reader and then the connection only after this returns. An
		/// index outside 0 to 4 binds nothing.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					DataGridPro1.DataSource=dreader;
					DataGridPro1.DataBind();
					break;

				case 1:
					DataGridPro2.DataSource=dreader;
					DataGridPro2.DataBind();
					break;

				case 2:
					DataGridPro3.DataSource=dreader;
					DataGridPro3.DataBind();
					break;

				case 3:
					DataGridPro4.DataSource=dreader;
					DataGridPro4.DataBind();
					break;

				case 4:
					DataGridPro5.DataSource=dreader;
					DataGridPro5.DataBind();
					break;
			}

		}

		/// <summary>
		/// Lists the rows whose 科目类型 equals the selected tab's text, with only the columns in
		/// Session["ShowFields"]. If ShowFields is missing it shows database message 1514 and
		/// leaves the grid unchanged.
		/// </summary>
		private void ShowAll()
		{
			string[] sShowFields;
            int i;
			SqlCommand command=new SqlCommand();

			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			sShowFields=(string[])Session["ShowFields"];
			// Builds the column list from session names. For example {"级次","科目编码"} gives "select
			// 级次,科目编码". The array needs at least one entry because element 0 is read
			// unconditionally.
			command.CommandText="select "+sShowFields[0];
			for(i=1;i<=sShowFields.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+","+sShowFields[i];
			}
			command.CommandText+=" from 基础信息_会计科目";
			command.CommandText=command.CommandText+" where 科目类型 = @TabText ";
			string sTabText=GetTabTextByIndex(TabStrip1.SelectedIndex);
			// A tab index with no matching Tab item gives null. That is sent as an empty string,
			// so the query then returns only rows whose 科目类型 is ''.
			command.Parameters.Add(new SqlParameter("@TabText",sTabText==null?"":sTabText));

			//查询结果排序
			if(Session["OrderField"]!=null)
			{
				// The OrderField text is appended as-is after the where clause.
				command.CommandText=command.CommandText+" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			command.Connection=this.sqlConnection1;

			// ShowDataGrid consumes the reader before it is closed, and the shared connection is
			// closed last.
			SqlDataReader rdr=command.ExecuteReader();
			ShowDataGrid(rdr);
			rdr.Close();

			sqlConnection1.Close();               
		}

		/// <summary>
		/// Searches every shown column for the text in Session["EventArg"] without restricting
		/// 科目类型, then binds the matches into the current tab's grid.
		/// </summary>
		private void ShowSearchResult()
		{
			string[] sShowFields;
			SqlCommand command=new SqlCommand();
			command.Connection=this.sqlConnection1;

			//获取当前数据库字段名称
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			sShowFields=(string[])Session["ShowFields"];
			command.CommandText="select "+sShowFields[0];
			for(int i=1;i<=sShowFields.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+","+sShowFields[i];
			}
			command.CommandText+=" from 基础信息_会计科目 ";
			// Each shown column is tested as a substring match against one shared parameter. With
			// fields {"级次","科目编码"} the where clause becomes 级次 like '%'+@EventArg+'%' or 科目编码 like
			// '%'+@EventArg+'%'.
			command.CommandText=command.CommandText+"where "+sShowFields[0]+" like '%'+@EventArg+'%' ";
			// Session["EventArg"] must be set before a search event, since ToString is called on
			// it directly.
			command.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			for(int i=1;i<=sShowFields.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+"or "+sShowFields[i]+" like '%'+@EventArg+'%' ";
			}

			//查询结果排序
			if(Session["OrderField"]!=null)
			{
				command.CommandText=command.CommandText+" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader rdr=command.ExecuteReader();
			ShowDataGrid(rdr);
			rdr.Close();

			sqlConnection1.Close();

		}

		/// <summary>
		/// Applies the user filter held in Session["EventArg"] inside the selected tab's 科目类型 and
		/// binds the result to that tab's grid.
		/// </summary>
		private void ShowFilterResult()
		{

			string[] sShowFields;
			SqlCommand command=new SqlCommand();
			command.Connection=this.sqlConnection1;

			//获取当前数据库字段名称
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			sShowFields=(string[])Session["ShowFields"];
			command.CommandText="select "+sShowFields[0];
			for(int i=1;i<=sShowFields.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+","+sShowFields[i];
			}
			command.CommandText+=" from 基础信息_会计科目 ";
			// Unlike ShowAll, there is no null fallback here. The selected index must map to a Tab
			// item before Trim is called.
			command.Parameters.Add(new SqlParameter("@TabText",GetTabTextByIndex(TabStrip1.SelectedIndex).Trim()));
			// ParameterizeFilter receives the trimmed filter text and this command. Its returned
			// condition is wrapped in parentheses so that the and with the 科目类型 test covers the
			// whole filter, including any or terms inside it.
			command.CommandText=command.CommandText+"where 科目类型 = @TabText and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString().Trim(),command)+")";


			//查询结果排序
			if(Session["OrderField"]!=null)
			{
				command.CommandText=command.CommandText+" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader rdr;
			// A filter that the database rejects fails here. The connection is closed, message
			// 1515 is shown, and the grid keeps its previous content.
			try 
			{
				rdr = command.ExecuteReader();
			}
			catch 
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1515));
				return;
			}
			ShowDataGrid(rdr);
			rdr.Close();

			sqlConnection1.Close();

		}

		/// <summary>
		/// Exports the current tab. The grid's data becomes a DataTable named after the table and
		/// is stored in Session["dtOutputSrc"]. A client script then opens a modal dialog on
		/// Frame.aspx, passing Output.aspx as sSrc.
		/// </summary>
		private void Output()
		{
			DataTable dtSrc;
            switch(TabStrip1.SelectedIndex)
			{
				case 0:
					dtSrc=DataGridPro1.GenSourceTable();
					dtSrc.TableName="基础信息_会计科目";
					Session["dtOutputSrc"]=dtSrc;
					break;

				case 1:
					dtSrc=DataGridPro2.GenSourceTable();
					dtSrc.TableName="基础信息_会计科目";
					Session["dtOutputSrc"]=dtSrc;
					break;

				case 2:
					dtSrc=DataGridPro3.GenSourceTable();
					dtSrc.TableName="基础信息_会计科目";
					Session["dtOutputSrc"]=dtSrc;
					break;

				case 3:
					dtSrc=DataGridPro4.GenSourceTable();
					dtSrc.TableName="基础信息_会计科目";
					Session["dtOutputSrc"]=dtSrc;
					break;
                
				case 4:
					dtSrc=DataGridPro5.GenSourceTable();
					dtSrc.TableName="基础信息_会计科目";
					Session["dtOutputSrc"]=dtSrc;
					break;
			}

			// The script is written straight into the response, so it comes before the page's
			// normal markup. The dialog title is URL-encoded because it travels in the query
			// string.
			string s;
			s="<script language=javascript>";
			s=s+"window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			s=s+"</script>";
			Response.Write(s);
		}


		/// <summary>
		/// Registers a startup script that describes the visible columns of the given grid and
		/// calls the client print function chosen by the current tab.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{

			string s;
			s="<script language=javascript>";
			// The array is sized for all columns, but only the first n slots are filled. With
			// three columns where the second is hidden, n ends at 2 and the join yields "<col
			// .../>"+"<col .../>", a JavaScript string concatenation.
			string[] aCols=new string[theDataGrid.Columns.Count];
			int n=0;
			for (int i=0;i<theDataGrid.Columns.Count;i++)
			{
				DataGridColumn column=theDataGrid.Columns[i];
				if (column.Visible)
				{
					// Each visible column gets the same fixed width of 100 and uses its header
					// text as the key.
					aCols[n++]="\"<col colKey='"+column.HeaderText+"' colWidth='100' colSelect='block'/>\""; 
				}
			}
			string sCols=String.Join("+",aCols,0,n);
			s+="SetColWidth="+sCols+";\n";
			s+="title1=\"基础信息_会计科目\";\n";
			// Tab index 0 calls Print and indexes 1 to 4 call Print2 to Print5. Any other index
			// emits only the column setup and the title.
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					s+="Print(\"基础信息_会计科目\");";
					break;

				case 1:
					s+="Print2(\"基础信息_会计科目\");";
					break;

				case 2:
					s+="Print3(\"基础信息_会计科目\");";
					break;

				case 3:
					s+="Print4(\"基础信息_会计科目\");";
					break;

				case 4:
					s+="Print5(\"基础信息_会计科目\");";
					break;
			}
			
			s+="</script>";
			// The script is registered under the key "_print", so a second registration in the
			// same response is ignored.
			RegisterStartupScript("_print",s);
		}

		/// <summary>
		/// Handles selection changes for all five grids. It reads the grid for the current tab, not
		/// the theDataGrid argument. The key column values of the selected rows are stored as a
		/// string array in Session["DataGridSelection"], and then the top frame's form is submitted
		/// so that it picks up the new selection.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] sSelectedDrugCode;
			int i,iCurrentSelection,index;
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					// With nothing selected, the stored selection is removed rather than left
					// stale. The top frame is still refreshed before returning.
					if (DataGridPro1.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro1.SelectedItemCount];
					// Position of the column named in Session["KeyField"], which defaults to 科目编码.
					// The cells read below come from this column.
					index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
					// The grid walks its selection with an internal cursor: one
					// GetFirstSelectedItemIndex call, then SelectedItemCount-1
					// GetNextSelectedItemIndex calls. With three rows selected, the first call
					// fills slot 0 and the loop fills slots 1 and 2.
					i=DataGridPro1.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro1.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro1.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro1.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					// Session.Add replaces any earlier selection stored under the same key.
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 1:
					// Same steps as tab index 0, applied to DataGridPro2.
					if (DataGridPro2.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro2.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro2.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro2.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro2.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro2.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro2.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 2:
					// Same steps as tab index 0, applied to DataGridPro3.
					if (DataGridPro3.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro3.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro3.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro3.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro3.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro3.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro3.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 3:
					// Same steps as tab index 0, applied to DataGridPro4.
					if (DataGridPro4.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro4.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro4.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro4.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro4.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro4.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro4.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 4:
					// Same steps as tab index 0, applied to DataGridPro5.
					if (DataGridPro5.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro5.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro5.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro5.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro5.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro5.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro5.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

			}
			// Reached only when rows were selected; the empty case already submitted and returned
			// above.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
		}

		/// <summary>
		/// Same logic as DataGridPro1_OnSelectionChanged. It also chooses the grid from the
		/// selected tab, not from the grid that raised the event.
		/// </summary>
		private void DataGridPro2_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] sSelectedDrugCode;
			int i,iCurrentSelection,index;
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					if (DataGridPro1.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro1.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro1.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro1.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro1.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro1.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 1:
					if (DataGridPro2.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro2.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro2.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro2.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro2.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro2.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro2.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 2:
					if (DataGridPro3.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro3.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro3.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro3.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro3.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro3.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro3.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 3:
					if (DataGridPro4.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro4.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro4.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro4.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro4.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro4.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro4.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 4:
					if (DataGridPro5.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro5.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro5.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro5.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro5.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro5.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro5.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
		}

		/// <summary>
		/// Same logic as DataGridPro1_OnSelectionChanged, with the grid chosen by the selected tab.
		/// </summary>
		private void DataGridPro3_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] sSelectedDrugCode;
			int i,iCurrentSelection,index;
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					if (DataGridPro1.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro1.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro1.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro1.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro1.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro1.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 1:
					if (DataGridPro2.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro2.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro2.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro2.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro2.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro2.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro2.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 2:
					if (DataGridPro3.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro3.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro3.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro3.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro3.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro3.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro3.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 3:
					if (DataGridPro4.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro4.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro4.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro4.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro4.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro4.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro4.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 4:
					if (DataGridPro5.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro5.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro5.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro5.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro5.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro5.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro5.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
		}

		/// <summary>
		/// Same logic as DataGridPro1_OnSelectionChanged, with the grid chosen by the selected tab.
		/// </summary>
		private void DataGridPro4_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] sSelectedDrugCode;
			int i,iCurrentSelection,index;
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					if (DataGridPro1.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro1.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro1.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro1.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro1.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro1.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 1:
					if (DataGridPro2.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro2.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro2.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro2.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro2.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro2.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro2.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 2:
					if (DataGridPro3.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro3.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro3.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro3.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro3.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro3.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro3.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 3:
					if (DataGridPro4.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro4.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro4.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro4.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro4.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro4.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro4.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 4:
					if (DataGridPro5.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro5.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro5.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro5.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro5.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro5.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro5.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
		}

		/// <summary>
		/// Same logic as DataGridPro1_OnSelectionChanged, with the grid chosen by the selected tab.
		/// </summary>
		private void DataGridPro5_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] sSelectedDrugCode;
			int i,iCurrentSelection,index;
			switch (TabStrip1.SelectedIndex)
			{
				case 0:
					if (DataGridPro1.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro1.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro1.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro1.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro1.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro1.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 1:
					if (DataGridPro2.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro2.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro2.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro2.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro2.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro2.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro2.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 2:
					if (DataGridPro3.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro3.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro3.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro3.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro3.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro3.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro3.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 3:
					if (DataGridPro4.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro4.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro4.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro4.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro4.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro4.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro4.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

				case 4:
					if (DataGridPro5.SelectedItemCount==0)
					{
						Session.Remove("DataGridSelection");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
						return;
					}
					sSelectedDrugCode=new string[DataGridPro5.SelectedItemCount];
					index=UIUtil.GetIndex(DataGridPro5.theDataGrid.Columns,Session["KeyField"].ToString());
					i=DataGridPro5.GetFirstSelectedItemIndex ();
					sSelectedDrugCode[0]=DataGridPro5.theDataGrid.Items[i].Cells[index].Text;
					i=1;
					while (i<=sSelectedDrugCode.GetUpperBound(0))
					{
						iCurrentSelection=DataGridPro5.GetNextSelectedItemIndex ();
						sSelectedDrugCode[i]=DataGridPro5.theDataGrid.Items[iCurrentSelection].Cells[index].Text;
						i=i+1;
					}
					Session.Add("DataGridSelection",sSelectedDrugCode);
					break;

			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].subject_top");
		}

		/// <summary>
		/// Rewrites raw cell values for display. Cells are matched to columns by their position in
		/// Session["ShowFields"]. This works because subject_main_Init adds the bound columns in
		/// that same order.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			{
				// Header and footer rows also pass through here. Their cells hold column names
				// rather than true or false, so no rule changes them.
				for(int i=0;i<e.Item.Cells.Count;i++)
				{
					TableCell cell=e.Item.Cells[i];
					// Bit columns come through the reader as True or False, which is why the
					// comparison is lower-cased. A field missing from ShowFields gives -1, which
					// never equals a cell index.
					if (i==InArrayIndex("科目性质",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="占用";
						}
						// The true and false tests are not joined by else. Once the first test has
						// replaced the text, the second cannot match.
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="来源";
						}
					}
					if (i==InArrayIndex("个人往来核算",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							// Flag columns like this one are shown as read-only checkboxes,
							// checked for true and unchecked for false.
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
				    if (i==InArrayIndex("客户往来核算",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("供应商往来核算",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("部门核算",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("项目核算",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("日记帐",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("银行帐",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("是否末级科目",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("是否损益计算",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("是否出纳现金科目",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("是否出纳银行科目",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					if (i==InArrayIndex("银行帐科目是否启用",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					// Like 科目性质, this flag becomes one of two words rather than a checkbox.
					if (i==InArrayIndex("银行帐科目对帐方向",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="借方";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="贷方";
						}
					}
					if (i==InArrayIndex("科目是否封存",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="true")
						{
							cell.Text="<INPUT  type=\"checkbox\" disabled CHECKED>";
						}
						if(cell.Text.ToLower()=="false")
						{
							cell.Text="<INPUT type =\"checkbox\"  disabled>";
						}
					}
					// This column holds a number rather than a bit, so it is compared with 0 and
					// 1. Any other value is shown unchanged.
					if (i==InArrayIndex("其它系统是否使用",(string[])Session["ShowFields"]))
					{
						if (cell.Text.ToLower()=="0")
						{
							cell.Text="不启用";
						}
						if(cell.Text.ToLower()=="1")
						{
							cell.Text="启用";
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear search for the first element equal to s, using ordinal string equality. Returns
		/// -1 when a is null or s is absent. It runs once per rule for every cell, so each row
		/// costs the number of cells times the number of rules.
		/// </summary>
		protected int InArrayIndex(string s,string[] a)
		{
			if (a==null)
				return -1;

			for(int i=0;i<a.Length;i++)
			{
				if(a[i]==s)
				{
					return i; 
				}
			}
			return -1;
		}

		/// <summary>
		/// Runs during page init on every request. It reads the table's column names, seeds the
		/// session on the first request, and rebuilds the grid columns and sizes. This must be
		/// repeated each time because dynamically added columns are not restored from view state.
		/// </summary>
		private void subject_main_Init(object sender, System.EventArgs e)
		{
			SqlCommand command=new SqlCommand();
			// top 0 returns no rows but still exposes the table's full column schema.
			command.CommandText=" select top 0 * from 基础信息_会计科目";
			sqlConnection1.Open();
			command.Connection=this.sqlConnection1;
			SqlDataReader rdr=command.ExecuteReader();
			// Skips the column at ordinal 0. With 10 columns, the array holds 9 names taken from
			// ordinals 1 to 9.
			string[] AllFieldsColumnName=new string[rdr.FieldCount-1];
			for(int j=0;j<rdr.FieldCount-1;j++)
			{
				AllFieldsColumnName[j]=rdr.GetName(j+1);
			}
			rdr.Close();
			sqlConnection1.Close();

			// Default visible columns, used only when the session is seeded below.
			string[] ShowFieldsColumnName=new string[]{"级次","科目编码","科目名称","银行帐科目对帐方向","外币名称"};

			// On a fresh visit, values left by earlier use of this page are cleared. Defaults are
			// then stored, including the key column 科目编码 and the first tab's text.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("TabStripText");
				Session.Add("AllFields",AllFieldsColumnName);
				Session.Add("ShowFields",ShowFieldsColumnName);
				Session.Add("KeyField","科目编码");
				Session.Add("NoOrderFields","");
				Session.Add("TabStripText","资产");
			}
			
			//生成数据列头


			string[] showColumns = (string[])Session["ShowFields"];
			// The null check covers a postback after the session lost ShowFields; in that case the
			// grids get no columns.
			for (int i=0; showColumns!=null && i<=showColumns.GetUpperBound(0); i++)
			{
				// One BoundColumn object is added to all five grids, so every grid shows the same
				// columns in ShowFields order.
				BoundColumn dgc = new BoundColumn();
				dgc.HeaderText = showColumns[i];
				dgc.DataField = showColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(dgc);
				DataGridPro2.theDataGrid.Columns.Add(dgc);
				DataGridPro3.theDataGrid.Columns.Add(dgc);
				DataGridPro4.theDataGrid.Columns.Add(dgc);
				DataGridPro5.theDataGrid.Columns.Add(dgc);
			}			
			// Each grid is 10 units smaller than MultiPage1 in both directions, so a width of 800
			// gives 790. The cast truncates any fractional part.
			DataGridPro1.Width=(int)MultiPage1.Width.Value-10;
			DataGridPro1.Height=(int)MultiPage1.Height.Value-10;
			DataGridPro2.Width=(int)MultiPage1.Width.Value-10;
			DataGridPro2.Height=(int)MultiPage1.Height.Value-10;
			DataGridPro3.Width=(int)MultiPage1.Width.Value-10;
			DataGridPro3.Height=(int)MultiPage1.Height.Value-10;
			DataGridPro4.Width=(int)MultiPage1.Width.Value-10;
			DataGridPro4.Height=(int)MultiPage1.Height.Value-10;
			DataGridPro5.Width=(int)MultiPage1.Width.Value-10;
			DataGridPro5.Height=(int)MultiPage1.Height.Value-10;		
		}

		/// <summary>
		/// Runs after Page_Load on a postback that switched tabs. It records the new tab's text and
		/// rebinds the grid that is now shown.
		/// </summary>
		private void TabStrip1_SelectedIndexChange_1(object sender, System.EventArgs e)
		{
			Session.Add("TabStripText",GetTabTextByIndex(TabStrip1.SelectedIndex));
			ShowAll();
		}

		/// <summary>
		/// Maps a selected index to tab text by counting only items whose runtime type is named
		/// Tab, so other strip items such as separators do not shift the count. With items Tab,
		/// separator, Tab, index 1 returns the third item's text. An index past the last tab
		/// returns null.
		/// </summary>
		private string GetTabTextByIndex(int iIndex)
		{
			int i;
			int j=0;
			for(i=0;i<TabStrip1.Items.Count;i++)
			{
				if (TabStrip1.Items[i].GetType().Name=="Tab")
				{
					if (j==iIndex)
					{
						return TabStrip1.Items[i].Text;
					}
					j++;
				}
			}
			return null;
		}
	}
}
