/*
 * Lists the rows of 仓储库存_仓库编号 in a DataGridPro and acts on requests other pages leave in Session.
 * On every request, Init adds one bound column per ShowFields entry. Page_Load binds all rows on
 * first load and later dispatches on Session["Event"] to reload, search, filter, print or export.
 * ShowAll saves its table in ViewState for search and filter, and in Session for the filter
 * dialog. Row selection writes the chosen keys to Session["DataGridSelection"] for the edit frame.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	public class stockid_main : System.Web.UI.Page
	{
		
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		///显示数据
		/// </summary>
private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

        
		/// <summary>
		/// 显示所有数据
		/// </summary>
		private void ShowAll()
		{

			// ShowFields is set in Init on first load, and without it there is no column list to
			// select.
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] s1;
			int i;
			System.Data.DataTable dt = new System.Data.DataTable();
			System.Data.DataSet ds = new DataSet();
			SqlDataReader dreader;

			
		
		
			SqlCommand sqlDataAdapterCommand1 = new SqlCommand();
			System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			sqlDataAdapter1.SelectCommand=sqlDataAdapterCommand1;
			sqlDataAdapterCommand1.Connection=sqlConnection1;
		
            sqlConnection1.Open();

			s1=(string [])Session["ShowFields"];

			// The select list is the ShowFields entries joined by commas, so {"仓库编号","仓库名称"} gives
			// "select 仓库编号,仓库名称  from 仓储库存_仓库编号  ".
			sqlDataAdapterCommand1.CommandText = "select "+ s1[0];
			for(i=1;i<=s1.GetUpperBound(0);i++)
				sqlDataAdapterCommand1.CommandText += ","+ s1[i];

            sqlDataAdapterCommand1.CommandText = sqlDataAdapterCommand1.CommandText + "  from 仓储库存_仓库编号  "; 
			sqlDataAdapter1.Fill(ds,"Table1");

			dt=ds.Tables["Table1"];


			//所属部门处理
			int intRow=dt.Rows.Count;
			int j;
			for(j=0;j<intRow;j++)
			{
				string stDepartmentName = null;
			    // 所属部门 is read by name, so ShowFields must include it. Each non-empty ID is looked
			    // up one row at a time on the still-open connection.
			    string stDepartmentID=dt.Rows[j]["所属部门"].ToString().Trim();
				if(stDepartmentID!="")
				{

					sqlDataAdapterCommand1.CommandText = "select  部门名称  from  基础信息_部门编号  where 部门编号=@DepartmentID";
					// Parameters are cleared so each lookup carries only the current row's
					// @DepartmentID.
					sqlDataAdapterCommand1.Parameters.Clear();
					sqlDataAdapterCommand1.Parameters.Add(new SqlParameter("@DepartmentID",stDepartmentID));
					dreader=sqlDataAdapterCommand1.ExecuteReader();
					if(dreader.Read())
					{
						stDepartmentName=dreader[0].ToString().Trim();
					}
					dreader.Close();
					// The cell becomes "ID,Name", such as "D01,Sales". When no department matches,
					// the name part is empty ("D01,").
					dt.Rows[j]["所属部门"]=stDepartmentID+","+stDepartmentName;

				}

			}


			sqlConnection1.Close();






// OrderField is used as a DataView sort expression, and the string "null" is treated like a
// missing value.
if(Session["OrderField"]!=null && Session["OrderField"].ToString() != "null")
{
	            DataView dv = dt.DefaultView ;
				dv.Sort = Session["OrderField"].ToString();
				DataGridPro1.DataSource = dv;
}
else
{
				DataGridPro1.DataSource=dt;
}

			
			DataGridPro1.DataBind();

			// The ViewState copy feeds search and filter on later postbacks. The Session copy is
			// what the filter dialog reads to list field values.
			this.ViewState.Add("dtShow", dt);
			Session.Add("dtShow", dt);
		}

		
		/// <summary>
		/// 显示查找结果
		/// </summary>
		private void ShowSearchResult()
		{
			bool bFound;

			
			// Uses the table ShowAll saved, rebound unsorted. Non-matching rows are then hidden
			// rather than removed.
			if(this.ViewState["dtShow"]==null)
			{
				return;
			}

			System.Data.DataTable dt = (System.Data.DataTable)this.ViewState["dtShow"];
			

			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();


			//获取检索值
			string	s=null;
		
			if(Session["EventArg"]!=null)
				s = Session["EventArg"].ToString();

			
			// A row stays visible when any cell's text contains the search string as a
			// case-sensitive substring. Otherwise it is hidden.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				
				bFound=false;

				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
				   if(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.IndexOf(s) != -1 )
					   bFound = true;
				}

				if(bFound==false)
				   DataGridPro1.theDataGrid.Items[i].Visible = false; 

			}
		}

		/// <summary>
		/// 显示过滤结果
		/// </summary>
		private void ShowFilterResult()
		{
			if(this.ViewState["dtShow"]==null || Session["EventArg"]==null)
			{
				return;
			}

			System.Data.DataTable dtSrc = (System.Data.DataTable)this.ViewState["dtShow"];

			// EventArg holds the expression built by the filter dialog, evaluated by
			// DataTable.Select against the saved table.
			System.Data.DataRow[] rs = dtSrc.Select((string)Session["EventArg"]);
			
			System.Data.DataTable dtNew = new System.Data.DataTable();

			for(int i=0;i<dtSrc.Columns.Count;i++)
			{
				// Every column is recreated as a string column, so each value is copied as its
				// ToString text.
				dtNew.Columns.Add(new DataColumn(dtSrc.Columns[i].ColumnName,typeof(string)));	
			}

			
			// With no matches GetUpperBound(0) is -1, so the loop is skipped and an empty grid is
			// bound.
			for(int i=0;i<=rs.GetUpperBound(0);i++)
			{
				DataRow dr = dtNew.NewRow() ;

				for(int j=0;j<dtNew.Columns.Count;j++)
				{
					dr[j] = rs[i][j].ToString();
				}

				dtNew.Rows.Add(dr);
			}
			
			DataGridPro1.DataSource=dtNew;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 输出
		/// </summary>
		private void Output()
		{
			// The grid control produces the table, which is named after the source table and
			// handed to the output page through Session["dtOutputSrc"].
			System.Data.DataTable dt = this.DataGridPro1.GenSourceTable();
			dt.TableName = "仓储库存_仓库编号";
			Session.Add("dtOutputSrc", dt);
			
			string sScript = "<script language=javascript>";
			sScript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript += "</script>";
			Response.Write(sScript);
		}

		
		/// <summary>
		/// 打印
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			System.Text.StringBuilder sScript = new System.Text.StringBuilder("<script language=javascript>");
			
			System.Web.UI.WebControls.DataGridColumn Col;
			string[] colSpec = new string[theDataGrid.Columns.Count];
			
			
			int colVisibleCount=0;

			// Only visible columns get a spec, and colVisibleCount packs them at the front so Join
			// skips the unused slots. Visible columns A and B give "<col colKey='A' .../>"+"<col
			// colKey='B' .../>" as a script expression.
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				Col = theDataGrid.Columns[i];
				
				if(Col.Visible)
				{
						colSpec[colVisibleCount++] = "\"<col colKey='"+ Col.HeaderText +"' colWidth='100' colSelect='block'/>\"";
				}
			}

			string sColWidth = String.Join("+",colSpec,0,colVisibleCount);	
			sScript.Append("SetColWidth="+sColWidth+";\n");
			sScript.Append("title1=\"仓储库存_仓库编号\";\n");
			sScript.Append("Print(\"仓储库存_仓库编号\");");
			sScript.Append("</script>");
			
			// Registered as a startup script under "_print", so it runs once the page loads in the
			// browser.
			RegisterStartupScript("_print", sScript.ToString() );	
		}


		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// -1 means nothing is selected. The stored selection is cleared and the top frame's
			// form is submitted so it sees the change.
			int iFirstIndex = DataGridPro1.GetFirstSelectedItemIndex();
			

			if( iFirstIndex == -1 )
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].stockid_top");
				return ;
			}

			// Every selected row is read in the key column.
			int tt=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			// tt is the column whose header equals Session["KeyField"]. Key cells are joined with
			// commas, so keys K1 and K3 give "K1,K3".
			string path = DataGridPro1.theDataGrid.Items[iFirstIndex].Cells[tt].Text;
			int intNext = DataGridPro1.GetNextSelectedItemIndex();
			while(intNext!=-1)
			{
				path += ","+DataGridPro1.theDataGrid.Items[intNext].Cells[tt].Text;
				intNext = DataGridPro1.GetNextSelectedItemIndex();
			}
	

			Session.Add("DataGridSelection",path);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].stockid_top");
		}
		
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Any cell whose text is "true" or "false" in any letter case, such as 库位管理, is shown
			// as a disabled checkbox.
			foreach(System.Web.UI.WebControls.TableCell tc in e.Item.Cells)
			{
				if(tc.Text.ToLower()=="true")
				{
					tc.Text = "<input type=checkbox checked style=\" WIDTH: 50px; \" disabled>";
				}

				if(tc.Text.ToLower()=="false")
				{
					tc.Text = "<input type=checkbox style=\" WIDTH: 50px; \" disabled>";
				}

			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//订阅事件
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// Handlers are attached on every request before any binding, so every bind below gets
			// the checkbox conversion.
			this.DataGridPro1.theDataGrid.ItemDataBound +=new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
				

			//第一次绑定
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,41);
				// ShowAll reads ShowFields, which the Init handler has already stored by this
				// point.
				ShowAll();
			}

			//处理页面事件
			else
			{
				// Other pages request work through Session. The edit frame sets "ShowAll", and the
				// filter dialog sets "Filter" with its expression in EventArg.
				if(Session["Event"]==null)
					return;

				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Each handled event is cleared so it runs on one postback only.
						// Unrecognised values fall to default and stay in Session.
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
						Session["Event"]=null;
						this.Print(DataGridPro1.theDataGrid);
						break;
						
					case "Output":
						this.Output();
						Session["Event"]=null;
						break;

					default:
						break;
				}
			
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run first so stockid_main_Init is already attached when
			// base.OnInit raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "stockid_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.stockid_main_Init);

		}
		#endregion

		private void stockid_main_Init(object sender, System.EventArgs e)
		{

			if(!IsPostBack)
			{
				// On first load all list settings are cleared and rebuilt, so a fresh visit starts
				// from the full column list.
				Session.Remove("DataGridSelection");

				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("dtShow");
				this.ViewState.Remove("dtShow");

      
        string[] s2={
                      "仓库编号",
                      "仓库名称",
                      "所属部门",
                      "仓库地址",
                      "电话", 
                      "负责人",
                      "计价方式",
                      "库位管理",
                      "资金定额",
                      "期末月份",
                      "备注"

                   };



				Session.Add("AllFields",s2);
				// AllFields and ShowFields hold the same array object.
				Session.Add("ShowFields",s2);	
				// KeyField names the column the selection handler reads keys from.
				Session.Add("KeyField","仓库编号");
				Session.Add("NoOrderFields","");
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			
			Session["Copy"]=null;

			string[] s1;
			System.Web.UI.WebControls.BoundColumn TempColumn;
			s1=(string [])Session["ShowFields"];
			// Columns are added on every request, postbacks included, because columns added in
			// code are not kept between requests. Header and data field both take the column name,
			// which KeyField and Print's colKey refer to.
			for(int i=0;i<=s1.GetUpperBound(0);i++){
				TempColumn = new System.Web.UI.WebControls.BoundColumn();
				TempColumn.HeaderText =s1[i];
				TempColumn.DataField =s1[i];
				DataGridPro1.theDataGrid.Columns.Add(TempColumn);
			}



		}
	}
}
