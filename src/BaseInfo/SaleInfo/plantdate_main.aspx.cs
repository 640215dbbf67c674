/*
 * Lists the plant calendar table in two tabs, one filtered on 是否休息 = '0' and one on '1', and
 * serves the print, output and checkbox actions for them. Init builds the grids' bound columns
 * from the session field list on every request and inserts a checkbox template column into the
 * first grid. Page_Load then wires the row handlers and either fills the grids on first load or
 * runs the action named by Session["Event"]. ShowAll builds the SQL and passes an open reader to
 * ShowDataGrid, which binds the grid of the selected tab.
 */
namespace brametra.BaseInfo.SaleInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	///		plantdate 的摘要说明。
	/// </summary>
	public class plantdate_main : System.Web.UI.Page
		{
			/// <summary>
			/// ShowAll opens and closes this connection around each query.
			/// </summary>
			protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			protected Microsoft.Web.UI.WebControls.TabStrip TabStrip1;
			protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
			protected Microsoft.Web.UI.WebControls.PageView PageView1;
			protected Microsoft.Web.UI.WebControls.PageView PageView2;
			protected brametra.CustomControl.DataGridPro DataGridPro1;
			protected brametra.CustomControl.DataGridPro DataGridPro2;


			/// <summary>
			/// The reader is still open here; ShowAll closes it and the connection only after this
			/// returns. A tab index other than 0 or 1 binds nothing.
			/// </summary>
			private void ShowDataGrid(SqlDataReader dreader)			//输出当前类型记录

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

				}


			}





			private void ShowAll()
			{
				string[] sShowFields;
		
				int i;
				SqlDataReader dreader;
				SqlCommand sqlcommand1=new SqlCommand();
				
				// The select list below is fixed, so ShowFields is only checked for presence here.
				if (Session["ShowFields"]==null) {
					JSUtil.Alert(this,"显示字段为空！");
					return;
				} 

				sShowFields=new string[4];

				sShowFields[0]="工厂日历";
				// The date comes back as the year, the month name and the day number joined by
				// hyphens, and the weekday name fills 备注.
				sShowFields[1]="DATENAME(yyyy, 公历日期) + '-' + DATENAME(mm, 公历日期) + '-' + DATENAME(day, 公历日期)  AS  公历日期";
				sShowFields[2]=" DATENAME(dw, 公历日期) AS 备注 ";
				sShowFields[3]="是否休息";

				// For tab 0 the SQL selects the four expressions from 基础信息_工厂日历 where 是否休息='0'.
				// Tab 1 uses '1', and any other index adds no filter.
				sqlcommand1.CommandText="select "+sShowFields[0];
				for (i=1;i<=sShowFields.GetUpperBound(0);i++) 
				{
					sqlcommand1.CommandText+=","+sShowFields[i];
				}

				sqlcommand1.CommandText=sqlcommand1.CommandText+"  from  基础信息_工厂日历  ";

				if (TabStrip1.SelectedIndex==0) //工作日
				{
		            sqlcommand1.CommandText=sqlcommand1.CommandText+"where  是否休息='"+0+"'";  
				}
				else if (TabStrip1.SelectedIndex==1) //公休日
				{
		            sqlcommand1.CommandText=sqlcommand1.CommandText+"where  是否休息='"+1+"'"; 
				}
			
				
				// OrderField is appended as it stands. Init removes it on first load, so the first
				// listing has no order by.
				if (Session["OrderField"]!=null) 
				{
					sqlcommand1.CommandText=sqlcommand1.CommandText+
						" order by "+Session["OrderField"].ToString();
				}
				
				sqlConnection1.Open();
				sqlcommand1.Connection=sqlConnection1;
				dreader=sqlcommand1.ExecuteReader();
				ShowDataGrid(dreader);
				dreader.Close();
				sqlConnection1.Close();
			}

	
		private void Output() {
			DataTable dtOutputSrc;

			// Starts from the first grid's table and replaces it with the second grid's table when
			// tab 1 is selected. The result is kept in session under dtOutputSrc before the dialog
			// script is written.
			dtOutputSrc=DataGridPro1.GenSourceTable();

			if (TabStrip1.SelectedIndex==1) {	
				dtOutputSrc=DataGridPro2.GenSourceTable();
			} 
			dtOutputSrc.TableName=" 基础信息_工厂日历";

			Session["dtOutputSrc"]=dtOutputSrc;
			string sScript;
			sScript="<script language=javascript>";
			sScript+="window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+
				Server.UrlEncode("数据输出")+
				"&sSrc=Output.aspx\", \"dialogArguments\", "+
				"\"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript+="</script>";
			Response.Write(sScript);
		}
		/// <summary>
		/// Builds one JavaScript string expression from the visible columns, each a col element of
		/// width 100, joined with +. For visible headers A and B this gives SetColWidth="&lt;col
		/// colKey='A' .../&gt;"+"&lt;col colKey='B' .../&gt;". sCols is sized for every column, but
		/// only the first iCount entries are joined.
		/// </summary>
		private void Print(DataGrid theDataGrid) {
			string sScript="<script language=javascript>";
			string[] sCols;
			sCols=new string[theDataGrid.Columns.Count];
			int iCount=0;
			for (int i=0;i<theDataGrid.Columns.Count;i++) {
				DataGridColumn dc;
				dc=theDataGrid.Columns[i];
				if (dc.Visible==true) {
					sCols[iCount++]="\"<col colKey='"+dc.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			string sCol;
			sCol=String.Join("+",sCols,0,iCount);
			sScript+="SetColWidth="+sCol+";\n";
			sScript+="title1=\"基础信息_工厂日历\";\n";
			if (TabStrip1.SelectedIndex==0) {
				sScript+="Print(\"基础信息_工厂日历\");";
			} else if (TabStrip1.SelectedIndex==1) {
				sScript+="Print1(\"基础信息_工厂日历\");";
			}
			sScript+="</script>";

			RegisterStartupScript("_print",sScript);

		}


		// HTML前台控件事件

		private void DataGridPro1_ItemDataBound(object sender,System.Web.UI.WebControls.        DataGridItemEventArgs e) {
			System.Web.UI.WebControls.TableRow tcRow;
			tcRow=(System.Web.UI.WebControls.TableRow) e.Item;
			foreach (System.Web.UI.WebControls.TableCell tcCol in tcRow.Cells) {
				 if (tcCol.Text.ToLower()=="true") {
					tcCol.Text="<input type=checkbox checked style=\" WIDTH: 50px; \" >";
				}

				if (tcCol.Text.ToLower()=="false") {
					tcCol.Text="<input type=checkbox style=\" WIDTH: 50px; \"  > ";
				}
			}
		}


		private void DataGridPro2_ItemDataBound(object sender,System.Web.UI.WebControls.        DataGridItemEventArgs e) {
			System.Web.UI.WebControls.TableRow tcRow;
			tcRow=(System.Web.UI.WebControls.TableRow) e.Item;
			foreach (System.Web.UI.WebControls.TableCell tcCol in tcRow.Cells) {
				if (tcCol.Text.ToLower()=="true") {
					tcCol.Text="<input type=checkbox checked style=\" WIDTH: 50px; \" >";
				}

				if (tcCol.Text.ToLower()=="false") {
					tcCol.Text="<input type=checkbox style=\" WIDTH: 50px; \"> ";
				}
			}

		}


		/// <summary>
		/// Cells[3] is the template column Init inserts at index 3. On postback the items are
		/// rebuilt from view state before Load, so the handler reaches the restored checkboxes, and
		/// CheckedChanged fires after Load.
		/// </summary>
		private void AttatchCheckBoxEvent() {

			//绑定CheckBox的 Event

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox ck=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[3].Controls[0];
				ck.CheckedChanged+=new EventHandler(Check_Clicked);
			}
			
			
		}

		/// <summary>
		/// The checkbox sits in a TableCell inside the DataGridItem, so two Parent steps reach the
		/// row. Cells 0 and 1 hold 工厂日历 and 公历日期, as Init adds them.
		/// </summary>
		private void Check_Clicked(object sender, EventArgs e) 
		{
			//新建一个CheckBox
			CheckBox ckSet=(CheckBox)sender;
			//取的这个CheckBox的父亲元素:DataGridItem
			DataGridItem Item=(DataGridItem)ckSet.Parent.Parent;

			Session.Add("plantdate",Item.Cells[0].Text);
			Session.Add("datetime",Item.Cells[1].Text);

			//调用子窗体
            JSUtil.OpenDialog(this,"../ManufactureInfo/plantdate_click_dialog.aspx",260,160,"plantdate_main");



		}





		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//绑定CheckBox的事件，必须每次页面重新加载时，都执行
			AttatchCheckBoxEvent();


			//  dataGrid 绑定ItemDataBound事件
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			// The handlers are attached before ShowAll binds, so rows bound later in this request
			// get the checkbox markup.
			DataGridPro2.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro2_ItemDataBound);

			// On postback only an Event from session runs, and each case clears it so it runs
			// once. An unknown value stays in session.
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,388);
				UIUtil.ResetDataGridColumnWidth(DataGridPro2,388);
				this.ShowAll();
			}
			else
			{
				if (Session["Event"]!=null) 
				{
					switch (Session["Event"].ToString()) 
					{
						case "ShowAll":
							this.ShowAll();

							Session["Event"]=null;
							break;
						case "Print":

							switch (TabStrip1.SelectedIndex) 
							{
								case 0:
									this.Print(DataGridPro1.theDataGrid);
									break;
								case 1:
									this.Print(DataGridPro2.theDataGrid);
									break;
							}

							Session["Event"]=null;
							break;
						case "Output":
							this.Output();
							Session["Event"]=null;

							
							break;

					}
				}
			}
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
			this.TabStrip1.SelectedIndexChange += new System.EventHandler(this.TabStrip1_SelectedIndexChange);
			this.ID="plantdate_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.plantdate_main_Init);
		}
		#endregion

		private void plantdate_main_Init(object sender, System.EventArgs e)
		{

			DataGridPro1.bAllowSelection=false;

				 
			// Only the first load resets the session field lists; postbacks reuse them, so
			// sShowFields below is null only when the session has expired.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				string[] sAllFields=new string[4];
				sAllFields[0]="工厂日历";
				sAllFields[1]="公历日期";
				sAllFields[2]="备注";
				sAllFields[3]="是否休息";

				Session.Add("AllFields",sAllFields);
				Session.Add("ShowFields",sAllFields); //columns to show default
				Session.Add("KeyField",sAllFields[1]);
				Session.Add("NoOrderFields",""); //columns not in order-able default
			}

			string [] sShowFields;
			sShowFields=(string[])Session["ShowFields"];
			if (sShowFields==null)
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			BoundColumn  boundColumn;
			int i;

			// The first grid gets every field except 是否休息. With the default list that gives three
			// columns, so the checkbox column at index 3 follows them. The second grid shows all
			// four fields as text.
			for (i=0;i<=sShowFields.GetUpperBound(0);i++) 
			{
				boundColumn=new BoundColumn();
				boundColumn.HeaderText=sShowFields[i];
				boundColumn.DataField=sShowFields[i];

				if (sShowFields[i].ToString()!="是否休息")
				{
					DataGridPro1.theDataGrid.Columns.Add(boundColumn); //add BoundColumn in runtime
				}
	 
			}

			for (i=0;i<=sShowFields.GetUpperBound(0);i++) {
				boundColumn=new BoundColumn();
				boundColumn.HeaderText=sShowFields[i];
				boundColumn.DataField=sShowFields[i];
				DataGridPro2.theDataGrid.Columns.Add(boundColumn); //add BoundColumn in runtime 
			}

			DataGridPro1.Width=(int)MultiPage1.Width.Value;
			DataGridPro1.Height=(int)MultiPage1.Height.Value;
			DataGridPro2.Width=(int)MultiPage1.Width.Value;
			DataGridPro2.Height=(int)MultiPage1.Height.Value;
			DataGridPro1.bAllowSelection=false;
			DataGridPro2.bAllowSelection=false;


			//为DataGridPro1 添加checkbox列

			TemplateColumn checkColumn = new TemplateColumn();
			checkColumn.HeaderText ="是否休息";
			checkColumn.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(3,checkColumn);


		}

		/// <summary>
		/// Fires after Load on postback and rebinds for the newly selected tab.
		/// </summary>
		private void TabStrip1_SelectedIndexChange(object sender, System.EventArgs e)
		{
			ShowAll();
		}

		/// <summary>
		/// Creates one CheckBox with ID ckSet per row. AutoPostBack makes each click post back so
		/// that Check_Clicked runs. The ckSet field holds only the last instance created.
		/// </summary>
		private class TemplateCheckBox:ITemplate
		{
			public CheckBox ckSet;

			public void InstantiateIn(Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				
				ckSet.AutoPostBack=true;

				container.Controls.Add(ckSet);

			}

		}
	}
}
