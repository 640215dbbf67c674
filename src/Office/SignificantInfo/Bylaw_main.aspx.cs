/*
 * Lists the table's rows in a DataGridPro grid and lets the user search, filter, edit or delete
 * them. Commands arrive two ways: a one-shot Session["Event"] value, and an "action" query value
 * posted back by the confirmation and dialog scripts. Each listing path builds a SELECT, runs it
 * through f_database under a named table and hands that table to ShowDataGrid. The hidden first
 * column carries the row number that delete, edit and double-click read back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data ;
using brametra.CustomControl;

namespace brametra.Office.SignificantInfo
{
	public class Bylaw_main: System.Web.UI.Page 	
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1 ;
		protected DBZenberia f_database = new DBZenberia();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
				ShowAll() ;
			
			// Session["Event"] is cleared after handling, so each event runs on one request only.
			if (Session["Event"] != null)
			{		
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll() ;
						break ;					
					case "Search":
						ShowSearchResult() ;
						break ;
					case "Filter":
						ShowFilterResult() ;
						break ;
					case "Delete":
						// Delete only asks for confirmation here; the confirmed form comes back
						// with action=Delete, and Request_ActionHandler does the actual removal.
						if (DataGridPro1.SelectedItemCount > 1)
							JSUtil.Confirm(this,"您确定要批量删除数据么？","document.forms[0]","Bylaw_main.aspx?action=Delete") ;
						else
							JSUtil.Confirm(this,"您确定要删除这条数据么？","document.forms[0]","Bylaw_main.aspx?action=Delete") ;
						break ;
				}
				
				Session["Event"] = null ;
			}

			if (Request["action"] != null)
			{
				Request_ActionHandler() ;
			}

			// Points the Bylaw_main element's action back at the bare page, so a later post does
			// not carry and repeat the current action query value.
			JSUtil.ExecuteBlock(this,"Bylaw_main.action='Bylaw_main.aspx'") ;
		}

		private void Request_ActionHandler()
		{		
			switch (Request["action"])
			{
				case "Delete":
					DeleteData() ;
					// 刷新顶层框架
					JSUtil.ExecuteStartup(this,"parent.frames['frame_main'].location='Bylaw_main.aspx'; \n" +
						" parent.frames['frame_top'].location='Bylaw_top.aspx'; \n ") ;
					break ;
				case "Edit":	
					string BylawNO ;
					// Edit reads only the first selected row, which is why the top frame enables
					// Edit only when exactly one row is selected.
					BylawNO = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text ;
                    MCUtil.OpenModalDialog(this,"../assistant/File/Edit.aspx?sTitle=" + Server.UrlEncode("修改规章") + "&sSrc=../../SignificantInfo/Bylaw_edit.aspx&QueryPara=BylawNO=" + BylawNO.ToString() ,510,440,"parent.frames[\"frame_main\"].Bylaw_main") ;
					break ;
				case "ShowAll":
					ShowAll() ;
					break ;				
			}
		}

		private void DeleteData()
		{				
			string BylawNO ;
			int i ;

			int iSelectedCount = DataGridPro1.SelectedItemCount;
			// The count is captured once before the loop. Each pass deletes the first selected row
			// and then deselects it, so the next pass's first selected row is the next one. For
			// example, with rows 1, 4 and 6 selected, the passes handle 1, then 4, then 6.
			for (i=0; i < iSelectedCount; i++)             
			{
				BylawNO = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text ;
				DeleteDataSingle(BylawNO) ;
				DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false) ;

			}
		}

        private void DeleteDataSingle(string iBylawNO)
		{
			int iNO ;
			// A cell that does not parse as an integer is skipped. Otherwise the parsed value,
			// e.g. "12", yields "... WHERE 规章编号=12".
			if (!int.TryParse(iBylawNO, out iNO))
				return ;

			string strSql = string.Format(
                "DELETE  FROM 协同办公_规章制度 WHERE 规章编号={0}" ,iNO); 
            f_database.ExecuteDeleteCommand(strSql);
		}	


		private void ShowSearchResult()
		{					
			// Doubling single quotes keeps the keyword inside the '%...%' literals; O'Neil becomes
			// O''Neil. Only {0} appears in the format, in all four LIKE clauses.
			string sKeyword = Session["EventArg"].ToString().Replace("'", "''") ;
			string strSql = string.Format
                ( "SELECT 规章编号,主题,执行时间,执行部门,编制人 "
                + "FROM 协同办公_规章制度  where "
                + "( 主题 like '%{0}%' OR 执行时间 like '%{0}%' OR 执行部门 like '%{0}%' OR 编制人 like '%{0}%' ) "
                + "ORDER BY 规章编号"
                , sKeyword , sKeyword
                , sKeyword , sKeyword
                );
			f_database.ExecuteSelectCommand(strSql,"searchresult");
            ShowDataGrid(f_database.theDataSet.Tables["searchresult"]);

		}


		private void ShowFilterResult()
		{
			// The filter text from the session goes through DBUtil.ParameterizeFilter with the
			// select command, and its result becomes the whole WHERE body.
			string strSql = string.Format
                ( "SELECT 规章编号,主题,执行时间,执行部门,编制人 "
                + "FROM 协同办公_规章制度  where "
                + "( {0} )  ORDER BY 规章编号"
                , DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), f_database.theSqlSelectCommand) 
                );
            f_database.ExecuteSelectCommand(strSql,"filterresult");
			ShowDataGrid(f_database.theDataSet.Tables["filterresult"]);
		}


		private void InitTableHeader()
		{
            // TOP 0 returns the columns with no rows, so the grid shows headers only.
            string strSql = "SELECT TOP 0 规章编号,主题,执行时间,执行部门,编制人 "
                + "FROM 协同办公_规章制度" ; 
            f_database.ExecuteSelectCommand(strSql,"result");
            ShowDataGrid(f_database.theDataSet.Tables["result"]);

		}


		private void ShowAll()
		{
            string strSql = "SELECT 规章编号,主题,执行时间,执行部门,编制人 "
                + "FROM 协同办公_规章制度 ORDER BY 规章编号" ; 
            f_database.ExecuteSelectCommand(strSql,"result");
            ShowDataGrid(f_database.theDataSet.Tables["result"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			// 第一步：绑定datagrid
			DataGridPro1.DataSource = DT ;
			DataGridPro1.DataBind();

			// 第二步：调整某些值
			for (int i = 0 ; i < DT.Rows.Count ; i++)
			{	
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("25");		
				DataGridPro1.theDataGrid.Items[i].CssClass = "CommonCenter";						
			}		
		}


		private void OnSelectedIndexChanged(
            ref DataGrid theDataGrid
            , bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string sQueryString ;
						
			// With 0 selected rows both buttons are disabled, with 1 both are enabled, and with
			// more only Delete is enabled.
			if (DataGridPro1.SelectedItemCount == 0)
				sQueryString = "DisableDelete,DisableEdit" ;			
			else if(DataGridPro1.SelectedItemCount ==1)
				sQueryString = "EnableEdit,EnableDelete" ;
			else
				sQueryString = "EnableDelete,DisableEdit" ;

			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]","Bylaw_top.aspx?action="+sQueryString) ;
		}
        

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// int.Parse reads the hidden number cell of the double-clicked row.
			int iBylawNO=int.Parse(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text);
            MCUtil.OpenDialog(this, "../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("规章制度") + "&sSrc=../Office/SignificantInfo/Bylaw_dispalycontent.aspx?BylawNO=" + iBylawNO, 600, 500, iBylawNO);
		}

		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Bylaw_main_Init handler is
			// attached before Init is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(Bylaw_main_Init) ;
		}
		#endregion

		private void Bylaw_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align = DataGridPro.GridAlign.Full ;
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(OnSelectedIndexChanged) ;
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			// Four widths are given for the four columns left visible once column 0 is hidden.
			DataGridPro1.szColumnsWidth = "200,150,100,100";
			string[] arrFields={"规章编号","主题","执行时间","执行部门","编制人"} ;

			for(int i=0;i<=arrFields.GetUpperBound(0) ;i++)
			{
				BoundColumn boundColumn = new BoundColumn(); 
				boundColumn.HeaderText = arrFields[i]; 
				boundColumn.DataField = arrFields[i] ;
				boundColumn.HeaderStyle.CssClass = "CommonCenter" ;
				// Index 2 is the 执行时间 field, so it is shown in short date form.
				if (i ==2)
				{
					boundColumn.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn) ;
			}

			// Column 0 is hidden but still bound, so Cells[0].Text keeps the number used by
			// delete, edit and double-click.
			DataGridPro1.theDataGrid.Columns[0].Visible = false ;

		}
	}
}
