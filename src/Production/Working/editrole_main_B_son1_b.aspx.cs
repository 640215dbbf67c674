/*
 * Edits the resource rows of one route in a grid, keeping the working DataTable in
 * ViewState["DTable"] between posts and swapping data with other pages through Session. The first
 * load takes the button array from Session["numberofButton"] and loads either an edited copy from
 * Session["newDTable{key}5"] or a fresh table through DataGrid_Init. Later requests are steered by
 * query flags (bl for cell validation, db for the lookup dialog), by Session["strRow3"] for the
 * dialog result, and by Session["Event"] for toolbar actions. After every rebind, edit_DataGrid
 * must run again to turn the bound cells back into named inputs.
 */
namespace brametra.Production.Working
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl ;
	using Microsoft.Web.UI.WebControls ;
	using System.Data.SqlClient ;
	using Microsoft.Web.UI.WebControls ;
	using System.Configuration;

	/// <summary>
	///	editrole_main_B_son1_b 的摘要说明。
	/// </summary>
	public class editrole_main_B_son1_b : System.Web.UI.Page
	{
		/// <summary>
		/// Grid wrapper; its inner grid, theDataGrid, exposes the Items and Columns that
		/// edit_DataGrid rewrites after each bind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds a cell name such as "Name3Row0", which IsOnChang and btnCutrow compare against
		/// each row's first-column input name to find the target row.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		//连接字符串
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Working table for the current request; it is reloaded from ViewState["DTable"] before
		/// each edit, so changes survive postbacks.
		/// </summary>
		protected  DataTable DTable;



		/// <summary>
		/// DataTable的装载，绑定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			//在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() =="")
			{
				// A missing or empty uid in Session ends the request here, so none of the grid
				// branches below run.
				Response.Redirect(Request.ApplicationPath + "/" + "PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			//在DataGrid中输以有错误，重新定位转字符串有错误。
			if(Request.QueryString["bl"]=="true" && this.ViewState["Editing"]!=null && this.ViewState["Editing"].ToString()=="ON")//判断是否为编辑状态,choice退出控制不接收。
			{
				// Validation branch: it runs only while Editing is ON, so validation posts that
				// arrive after exit are ignored, and it returns before the dialog, Session and
				// Event branches.
				string cellValue=Request.QueryString["txt"].ToString();
			
				// Rewrites the form action to bl=false so the next post does not re-enter this
				// validation branch.
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B_son1_b.action=\"editrole_main_B_son1_b.aspx?bl=false&txt=null\";");

				//重新定位
				IsOnChang(Hidden1.Value,cellValue);
				Hidden1.Value="";//隐藏域中值清空，这里用的是Value,而不是Value.ToString().
				return;
			}

			//双击编辑Datagrid中的实物料号和版本号。
			if(Request.QueryString["db"]=="true")
			{
				// Moves the form action off db=true so the next post does not reopen the lookup
				// dialog.
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B_son1_b.action='editrole_main_B_son1_b.aspx?bl=false';");
				JSUtil.ExecuteBlock(this,"window.document.editrole_main_B_son1_b.action='editrole_main_B_son1_b.aspx?db=false';");
				OnDbclick(Request.QueryString["txtdb"]);
			}


			//双击编辑Datagrid中的实物料号和版本号返回状态。
			if(Session["strRow3"]!=null)
			{
				// The dialog result is read once and removed; [0] goes to 资源编号 and [1] to 资源名称.
				string[] strRow=(string[]) Session["strRow3"];
				Session.Remove ("strRow3");//用完立刻删除
				DTable = (DataTable) this.ViewState["DTable"];	
				if(this.ViewState["NameRow"]!=null)
				{
					for(int i=0;i<DTable.Rows.Count;i++)
					{
						// NameRow was stored by OnDbclick; for example "Name2Row0" matches i=2, so
						// row 2 receives the chosen values.
						if(this.ViewState["NameRow"].ToString()=="Name"+i.ToString()+"Row0")
						{
							DTable.Rows[i]["资源编号"]=strRow[0];
							DTable.Rows[i]["资源名称"]=strRow[1];
							
							DataGridShow(DTable);
							edit_DataGrid(DTable);

							this.ViewState.Remove("NameRow");//用完立刻删除
							// Returning here skips the numberofButton and Event handling for this
							// request.
							return;
						}
					}
				}
				// If no row matches, NameRow is dropped and the request falls through to the
				// branches below.
				this.ViewState.Remove("NameRow");//不符合情况，立刻删除
			}









			if(Session["numberofButton"]!=null)
			{
				// [0] is part of every Session key used here, [1] must be "5" for Save_Table, and
				// [5]=="ON" turns on editing in DataGrid_Init; the array stays in ViewState for
				// later posts.
				string[] numberofButton=(string[]) Session["numberofButton"];//接收过来的点击值
				this.ViewState.Add ("numberofButton",numberofButton);//数组变量有保存的作用
				Session.Remove ("numberofButton");

				//主表带回的是修改后的值
				if(Session["newDTable"+numberofButton[0].ToString()+"5"]!=null)
				{
					// An edited copy under "newDTable{[0]}5" exists only after an earlier
					// Save_Table, so that copy reopens straight in editing mode; for example,
					// [0]="3" gives the key "newDTable35".
					this.ViewState["Editing"]="ON";


					//工艺路线Datagrid为编辑状态
					DTable=(DataTable) Session["newDTable"+numberofButton[0].ToString()+"5"];//更换为编辑后的值
					this.ViewState["DTable"]=(DataTable) Session["newDTable"+numberofButton[0].ToString()+"5"];//更换为编辑后的值

					DataGridShow(DTable);
					 edit_DataGrid(DTable);
				}
				//主表带回的是数据库储存的值
				else
				{
					// With no edited copy, the table comes from the "DTable_Button" Session key
					// instead.
					DataGrid_Init(numberofButton);
				}
				// Ends the load, so a pending Event is not handled on the same request.
				return;
			}


			//传过的状态
			if(Session["Event"]!=null)
			{
				// Session["Event"] is set by the toolbar page before it submits this form; each
				// case removes it first so it is handled once.
				switch (Session["Event"].ToString())
				{
						//新增
					case "btnAddrow":

						Session.Remove ("Event");
						if (this.ViewState["Editing"]!=null && this.ViewState["Editing"].ToString()=="ON")		//判断是否为编辑状态
						{
							btnAddrow();
						}
						break;
						//删除
					case "btnCutrow":

						Session.Remove ("Event");
						if (this.ViewState["Editing"]!=null && this.ViewState["Editing"].ToString()=="ON")		//判断是否为编辑状态
						{
							// Hidden1 names the row to delete and is cleared afterward so a later
							// post cannot delete again.
							btnCutrow(Hidden1.Value.ToString());
							Hidden1.Value="";//隐藏域中值清空，这里用的是Value,而不是Value.ToString().
						}
						break;

						//暂存
					case "btnYes":

						Session.Remove ("Event");
						if (this.ViewState["Editing"]!=null && this.ViewState["Editing"].ToString()=="ON")		//判断是否为编辑状态
						{
							Save_Table();
						}
						break;

						//退出
					case "btnExit":

						Session.Remove ("Event");
						this.ViewState.Remove ("Editing");//移除
						// Exit drops the Editing flag and any edited copy kept in Session, then
						// closes the window.
						if (Session["newDTable"+((string[])this.ViewState["numberofButton"])[0].ToString()+"5"]!=null)
						{
							Session.Remove ("newDTable"+((string[])this.ViewState["numberofButton"])[0].ToString()+"5");//编辑状态，退出移除
						}
						this.ViewState.Remove ("numberofButton");
					
						JSUtil.CloseWindow(this);
						break;
				}//end switch
			}//end if

		
		}//end page_load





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
			this.Init += new System.EventHandler(this.editrole_main_B_son1_b_Init);

		}
		#endregion




		/// <summary>
		///  输入工艺路线中的资源编号后，其他信息伴随而来（调用的是datagrid中的input的方法）。
		/// </summary>
		/// <param name="cellName"></param>
		private void IsOnChang(string cellName,string cellValue)
		{
		

			// Connects one changed input to its row by name and checks the typed code against
			// 工艺路线_资源编号; an unknown code raises an alert and leaves the table unchanged.
			DTable =(DataTable) this.ViewState["DTable"];
			for (int i=0;i< DTable.Rows.Count;i++ )
			{
				//非空验证，比较验证
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=sqlConnection1;
				// The connection is opened and closed on each loop pass; a matching row returns
				// early after closing it.
				sqlConnection1.Open ();
				

					//资源编号验证结果放入DTable
					if(cellName=="Name"+i.ToString()+"Row0"){
						cmd.CommandText="  select   资源编号, 资源名称 from 工艺路线_资源编号 where ( 资源编号=@ResourceNo )  " ;
						cmd.Parameters.Add(new SqlParameter("@ResourceNo",cellValue));
						SqlDataReader dr=cmd.ExecuteReader();

						if (! dr.Read()){
							JSUtil.Alert(this,"输入有错无此资源编号！");
							dr.Close();
							sqlConnection1.Close();
							return;
						}
						else{
							// The value is taken from the posted form field, not cellValue; both carry
							// the same input.
							DTable.Rows[i]["资源编号"]=Request.Form[cellName];
							// Column 1 of the SELECT is 资源名称.
							DTable.Rows[i]["资源名称"]=dr.GetValue(1).ToString();
							DataGridShow(DTable);
							edit_DataGrid(DTable);
							dr.Close();
							sqlConnection1.Close();
							return;
						}
					}
				
				
				
				
				sqlConnection1.Close();
			}//end for









		}//end function




		/// <summary>
		///在DataGrid中双击，查询弹出实物料号和版本号对话框。
		/// </summary>
		/// <param name="cellName">参数列值</param>
		private void OnDbclick(string cellName)
		{
			// Records which cell was double-clicked and opens the lookup dialog; the pick is
			// applied later through the strRow3 branch of Page_Load.
			DTable = (DataTable) this.ViewState["DTable"];	

			this.ViewState.Add("NameRow",cellName);//编辑生料号的列号
			JSUtil.OpenDialog(this,"editrole_select_producenum_son3_dialog.aspx",500,400,"editrole_main_B_son1_b");//传过去双击行否还要检验，检验会容易些。
		}



		/// <summary>
		/// 保存工艺路线表中的操作
		/// </summary>
		private void Save_Table()
		{
			//在关闭前，将datagrid的中的数据传入相应DataTable，传给主表编辑界面。
			if(((string[])this.ViewState["numberofButton"])[1].ToString()=="5"){
				// Copies posted inputs back into the table by position, so grid item i must line
				// up with DTable row i.
				DTable=(DataTable) this.ViewState["DTable"];
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					
					// A checkbox posts a value only when checked, so null means unchecked and
					// becomes "N".
					string n=Request.Form["Name"+i.ToString()+"Row2"];//主工序否
					
					DTable.Rows[i]["资源编号"]=Request.Form["Name"+i.ToString()+"Row0"].ToString();//资源编号编辑输入框 
					if(n!=null){
						DTable.Rows[i]["主工序否"]="Y";
					}
					else{
						DTable.Rows[i]["主工序否"]="N";
					}
				
				}
				
				// Gives the table back under the same key that Page_Load checks first, so
				// reopening the editor shows these edits.
				Session.Add("newDTable"+((string[])this.ViewState["numberofButton"])[0].ToString()+"5",DTable);//前一页状态要统一
				JSUtil.CloseWindow(this);
			
			}
			
			
		
		}//end function






		/// <summary>
		/// 删除行的操作。
		/// </summary>
		/// <param name="cellName"></param>
		private void btnCutrow(string cellName)
		{
			DTable=(DataTable) this.ViewState["DTable"];		
		
			//至少要剩余一行
			if (DTable.Rows.Count<2)
			{
				// At least one row must remain, so a delete request on a one-row table does
				// nothing.
				return;
			}

			for(int i=0;i < DTable.Rows.Count;i++ )
			{
				if("Name"+i.ToString()+"Row0"==cellName )//主码只有一个工序编号
				{
					// Matches the row by its first-column input name, then rebinds the grid and
					// rebuilds its inputs.
					DTable.Rows.RemoveAt(i);
					DataGridShow(DTable);
					this.edit_DataGrid(DTable);
				} 
			}//end for


		}//end function




		/// <summary>
		///  增加行的操作
		/// </summary>s
		private void btnAddrow()
		{
			DTable=(DataTable) this.ViewState["DTable"];

			if(DTable!=null){
				DTable=(DataTable) this.ViewState["DTable"];
				// Collects the typed but unsaved values first, because the rebind below would
				// otherwise discard them.
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
		
					string n=Request.Form["Name"+i.ToString()+"Row2"];//主工序否
					DTable.Rows[i]["资源编号"]=Request.Form["Name"+i.ToString()+"Row0"].ToString();//资源编号编辑输入框  
					if(n!=null){
						DTable.Rows[i]["主工序否"]="Y";
					}
					else{
						DTable.Rows[i]["主工序否"]="N";
					}
				
				}
			}


			
			//当增加行时，必须考虑要编辑的字符。




			this.ViewState.Add ("old_rows",DTable.Rows.Count);			//保存原来的记录数,便于下面判断.
			// The new row's 主工序否 is empty, so edit_DataGrid renders it as a checked box and stores
			// "Y".
			DataRow NewRow=DTable.NewRow();								//创建新行
			DTable.Rows.Add(NewRow);									//新行加入新表格中
			DataGridShow(DTable);										//重新绑定DataGrid
			//当增加行时重新调整样式，不加入IsEdit的话，看不出效果
			this.edit_DataGrid(DTable);


		}//end function






		/// <summary>
		/// 编辑工艺路线Datagrid操作
		/// </summary>
		/// <param name="DTable"></param>
		private  void edit_DataGrid(DataTable DTable)
		{
			string colName="";		//列名
			// Runs after DataGridShow, because binding recreates the cells whose Text is rewritten
			// here.
			int rows=DataGridPro1.theDataGrid.Items.Count;
			int cols=DataGridPro1.theDataGrid.Columns.Count;
			for(int i=0;i<rows;i++)		//DataGrid行
			{
				for(int j=0;j<cols;j++)	//DataGrid列
				{
					// Every cell gets a name of the form Name{row}Row{col}, for example
					// "Name1Row0" for row 1, column 0; Request.Form reads and Hidden1 comparisons
					// rely on this scheme.
					colName="Name"+i.ToString()+"Row"+j.ToString();
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");//居中
					if(j==0){//第一列
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightYellow;
						if(DTable.Rows[i][j].ToString()!=null){
							// The value is HTML-encoded before it goes into the attribute; the
							// client handlers receive the same cell name.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"  OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\"  ondblclick=\"DBClick('{4}',this)\">",colName,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),colName,colName,colName);
						}//end if
						else{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" value=\"{1}\" type=\"text\"   OnFocus=\"return  DataGridPro_OnFocus('{2}')\" onchange=\"Blur('{3}',this)\" ondblclick=\"DBClick('{4}',this)\">",colName,0,colName,colName,colName);
						}//else
					}//end if

					// Column 2 becomes a checkbox: "Y" checked, "N" unchecked, and empty checked
					// with "Y" written back; any other value keeps the bound text.
					if(j==2)
					{
						if(DTable.Rows[i][j].ToString()!="")
						{

							if(DTable.Rows[i][j].ToString()=="Y"){
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\" checked>",colName);
							}
							
							if(DTable.Rows[i][j].ToString()=="N"){
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT  name=\"{0}\" readonly style=\"Z-INDEX: 102; LEFT: 256px; WIDTH: 64px;\" type=\"checkbox\">",colName);
							}
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT  name=\"{0}\"style=\"Z-INDEX: 102; LEFT: 216px; \" type=\"checkbox\" CHECKED>",colName);
							DTable.Rows[i][j]="Y";
						}

					}//end if






				}//end for

			}//end for
		}//end function




		/// <summary>
		/// 从Session中取出DataTable，初始化DataGrid
		/// </summary>
		/// <param name="numberofButton">点击的状态数组</param>
		private void DataGrid_Init(string[] numberofButton)
		{
			// The key joins [0] and [1]; for example "3" and "5" give "DTable_Button35". The table
			// is moved into ViewState and its Session entry is freed.
			if (Session["DTable_Button" + numberofButton[0] + "" + numberofButton[1] + ""]!=null)
			{
				DTable = (DataTable)Session["DTable_Button" + numberofButton[0] + "" + numberofButton[1] + ""];
				this.ViewState.Add("DTable",DTable);
				//释放立刻
				Session.Remove ("DTable_Button" + numberofButton[0] + "" + numberofButton[1] + "");
			}//end if




			//工艺路线Datagrid界面初始化。
			DataGridShow(DTable);




			// Only a [5] of "ON" turns on editing and the input cells; otherwise the grid stays
			// plain bound text.
			if(numberofButton[5].ToString()=="ON"){
				this.ViewState.Add("Editing","ON");
				edit_DataGrid(DTable);
			}

		}//end function






		/// <summary>
		/// dataTable与工艺路线Datagrid绑定。
		/// </summary>
		/// <param name="DT"></param>
		private void DataGridShow(DataTable DT)
		{
			// Binding alone shows plain text; callers that need inputs follow it with
			// edit_DataGrid.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}



		/// <summary>
		/// 装载dataGrid的表头,样式初始信息,只执行一次
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void editrole_main_B_son1_b_Init(object sender, System.EventArgs e)
		{
			BoundColumn bColumn;
			// Column order 0, 1, 2 here matches the j checks in edit_DataGrid; each header text
			// also serves as the DataField.
			string[] headerText={"资源编号","资源名称","主工序否"};
			//设置表头，
			for (int i=0;i<headerText.Length;i++)//填充headerText表头
			{
				bColumn=new BoundColumn();		
				
				bColumn.HeaderText=headerText[i];
				bColumn.DataField=headerText[i];

				//主码的分别对待
				if(i==0){//表头的列名存在字符串中,下面的dataField="列名"也是在可选类型中被引用
					// Only the first column, 资源编号, gets the MustFillItem header class.
					bColumn.HeaderStyle.CssClass="MustFillItem";//前台的C；来自CSS样式，必须字段表头要变颜色。
				}
				DataGridPro1.theDataGrid.Columns.Add(bColumn);//给表加入列名样式
			}

		}//end function
	}
}
