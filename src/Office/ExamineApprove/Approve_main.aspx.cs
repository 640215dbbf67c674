/*
 * Lists the approval rows that belong to the session user in a grid, and opens an approval dialog
 * for the chosen row. A first request shows rows still flagged '0'. A posted action then rebinds
 * the grid with all rows, a text search or a filter, or opens the dialog. Every query admits a row
 * only when Session["uid"] matches its delegate or approver, and passes its table to ShowDataGrid.
 * The grid columns are built in the Init handler in the same order as the SELECT list, so the cell
 * indexes 0, 1 and 7 used elsewhere depend on that order.
 */
namespace brametra.Office.ExamineApprove
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class Approve_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;	

		//****************Adapter Builder****************
		protected DBZenberia ff_database = new DBZenberia();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request loads the unapproved list; a postback rebinds the grid here
			// only through an action.
			if(!Page.IsPostBack)
			{
				ShowNoSP();
			}
			
			if(Request["action"] != null)
			{
				switch(Request["action"])
				{					
					case "ShowAll":
						ShowAll();
						break;
					case "Search":
						ShowSearchResult();
						break;
					case "Filter":
						ShowFilterResult();
						break;
					case "Approve":
						DoApprove();
						break;
				}
				// After any handled action, the form is pointed back at the bare page URL.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Approve_main.aspx'");
			}
		}

		private void ShowSearchResult()
		{
			// Session["EventArg"] must be set, or ToString throws. Single quotes are doubled so
			// the text stays inside the quoted LIKE patterns.
			string searchText = Session["EventArg"].ToString().Replace("'", "''");
			string sqlStatus = "";
			sqlStatus += " SELECT  协同办公_审批建立.审批序号 ,协同办公_审批建立.申请序号,";
			sqlStatus += "         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.申请人,";
			sqlStatus += "         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sqlStatus += "         协同办公_事务申请.申请事由,协同办公_审批建立.审批标志 AS 审批,";
			sqlStatus += "         协同办公_审批建立.审批代理人,协同办公_审批建立.审批人";
			sqlStatus += " FROM    协同办公_审批建立,协同办公_事务申请,协同办公_事务类别";
			sqlStatus += " WHERE   协同办公_审批建立.申请序号=协同办公_事务申请.申请序号  AND";
			sqlStatus += "         协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			// A row belongs to the user when 审批代理人 equals uid, or when 审批代理人 is null and 审批人
			// equals uid. For example, a row with a null delegate and approver "u1" shows for u1,
			// while a row with delegate "u2" shows only for u2.
			sqlStatus += "  ( 协同办公_审批建立.审批代理人='" + Session["uid"].ToString() +
				"' OR (协同办公_审批建立.审批代理人 is null AND 协同办公_审批建立.审批人='"+Session["uid"].ToString()+"'))  AND ( ";
			// The text matches as a substring of any of the eight ORed columns, so "12" finds 审批序号
			// 123 as well as 申请序号 512.
			sqlStatus += "协同办公_审批建立.审批序号 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_审批建立.申请序号 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_事务类别.类别名称 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_事务申请.申请人 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_事务申请.申请时间 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_事务申请.申请部门 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_事务申请.申请事由 like '%" + searchText + "%' OR ";
			sqlStatus += "协同办公_审批建立.审批标志 like '%" + searchText +"%'  " ;
			sqlStatus += ")";
			sqlStatus += " ORDER BY   协同办公_事务申请.申请时间, 协同办公_审批建立.审批序号";
			ff_database.ExecuteSelectCommand( sqlStatus, "searchresult" );
			ShowDataGrid(ff_database.theDataSet.Tables["searchresult"]);
		}

		private void ShowFilterResult()
		{
			string sqlStatus = "";
			sqlStatus += " SELECT  协同办公_审批建立.审批序号 ,协同办公_审批建立.申请序号,";
			sqlStatus += "         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.申请人,";
			sqlStatus += "         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sqlStatus += "         协同办公_事务申请.申请事由,协同办公_审批建立.审批标志 AS 审批,";
			sqlStatus += "         协同办公_审批建立.审批代理人,协同办公_审批建立.审批人";
			sqlStatus += " FROM    协同办公_审批建立,协同办公_事务申请,协同办公_事务类别";
			sqlStatus += " WHERE   协同办公_审批建立.申请序号=协同办公_事务申请.申请序号  AND";
			sqlStatus += "         协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			sqlStatus += "  ( 协同办公_审批建立.审批代理人='" + Session["uid"].ToString() +
				"' OR (协同办公_审批建立.审批代理人 is null AND 协同办公_审批建立.审批人='"+Session["uid"].ToString()+"')) AND";
			// The clause comes from DBUtil.ParameterizeFilter, given the session text and the
			// select command that ExecuteSelectCommand runs. The parentheses keep any OR inside it
			// from escaping the preceding AND.
			sqlStatus += "( "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand)+")";
			sqlStatus += " ORDER BY   协同办公_事务申请.申请时间, 协同办公_审批建立.审批序号";
			ff_database.ExecuteSelectCommand( sqlStatus, "filterresult" );
			ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);
		}

		/// <summary>
		/// Rows are styled after DataBind. The loop indexes grid items by table row, so it relies
		/// on the grid holding one item per row.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			//设置行的宽度及水平对齐
			for(int i=0;i<DT.Rows.Count;i++)
			{
				// Unit.Parse reads "22" as 22 pixels.
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN","center");
			}
		}

		private void ShowNoSP()
		{
			string sqlStatus = "";
			sqlStatus += " SELECT  协同办公_审批建立.审批序号 ,协同办公_审批建立.申请序号,";
			sqlStatus += "         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.申请人,";
			sqlStatus += "         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sqlStatus += "         协同办公_事务申请.申请事由,协同办公_审批建立.审批标志 AS 审批,";
			sqlStatus += "         协同办公_审批建立.审批代理人,协同办公_审批建立.审批人";
			sqlStatus += " FROM    协同办公_审批建立,协同办公_事务申请,协同办公_事务类别";
			sqlStatus += " WHERE   协同办公_审批建立.申请序号=协同办公_事务申请.申请序号  AND";
			sqlStatus += "         协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			// Only rows flagged '0' are kept; the ItemDataBound handler shows that flag as 未审批.
			sqlStatus += "         协同办公_审批建立.审批标志='0' AND ";
			sqlStatus += "  ( 协同办公_审批建立.审批代理人='" + Session["uid"].ToString() +"' "
				+ "OR (协同办公_审批建立.审批代理人 is null AND 协同办公_审批建立.审批人='"+Session["uid"].ToString()+"'))  ";
			sqlStatus += " ORDER BY   协同办公_事务申请.申请时间, 协同办公_审批建立.审批序号";
			// This query and ShowAll share the table name "result" and differ only in the '0'
			// condition.
			ff_database.ExecuteSelectCommand( sqlStatus, "result" );
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void ShowAll()
		{
			string sqlStatus = "";
			sqlStatus += " SELECT  协同办公_审批建立.审批序号 ,协同办公_审批建立.申请序号,";
			sqlStatus += "         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.申请人,";
			sqlStatus += "         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sqlStatus += "         协同办公_事务申请.申请事由,协同办公_审批建立.审批标志 AS 审批,";
			sqlStatus += "         协同办公_审批建立.审批代理人,协同办公_审批建立.审批人";
			sqlStatus += " FROM    协同办公_审批建立,协同办公_事务申请,协同办公_事务类别";
			sqlStatus += " WHERE   协同办公_审批建立.申请序号=协同办公_事务申请.申请序号  AND";
			sqlStatus += "         协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			sqlStatus += "  ( 协同办公_审批建立.审批代理人='" + Session["uid"].ToString() +"' "
				+ "OR (协同办公_审批建立.审批代理人 is null AND 协同办公_审批建立.审批人='"+Session["uid"].ToString()+"'))  ";
			sqlStatus += " ORDER BY   协同办公_事务申请.申请时间, 协同办公_审批建立.审批序号";
			ff_database.ExecuteSelectCommand( sqlStatus, "result" );
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void DoApprove()
		{
			// Single selection is set in the Init handler, so the first selected index is the only
			// one. Cells 0 and 1 are read even though column 0 is hidden.
			int itemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			string spxh = DataGridPro1.theDataGrid.Items[itemIndex].Cells[0].Text;
			string sqxh = DataGridPro1.theDataGrid.Items[itemIndex].Cells[1].Text;
			// sqxh must parse as an integer, or a FormatException is thrown before the dialog
			// opens.
			MCUtil.OpenDialog(this,"Approve_handle_frame.aspx?spxh="+spxh+"&sqxh="+sqxh,700,500,int.Parse(sqxh));
		}

		/// <summary>
		/// Posts the top frame's form to Approve_top.aspx with DisableApprove when nothing is
		/// selected and EnableApprove otherwise.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strEventType;

			//没有选中记录排除在外。
			if(DataGridPro1.SelectedItemCount==0)
			{
				strEventType = "DisableApprove";
			}
			else
			{
				strEventType = "EnableApprove";
			}
			JSUtil.SubmitForm( this, "parent.frames['frame_top'].document.forms[0]", 
				String.Format("Approve_top.aspx?action={0}",
				strEventType ));

		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer cells hold column captions rather than flags, so they are skipped.
			if(	e.Item.ItemType==ListItemType.Header ||
				e.Item.ItemType==ListItemType.Footer)
			{
				return;
			}
			switch(e.Item.Cells[7].Text)	//类别是0没有审批,'Y'是同意并且'N'是不同意
			{
				// Any value other than 0, Y or N is left as it is.
				case "0":
					e.Item.Cells[7].Text = "未审批";
					break;
				case "Y":
					e.Item.Cells[7].Text = "同意";
					break;
				case "N":
					e.Item.Cells[7].Text = "不同意";
					break;
			}
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int.Parse(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text);
			int.Parse(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, which raises Init, so Approve_main_Init is
		/// attached in time to run.
		/// </summary>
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
			this.Init += new System.EventHandler(this.Approve_main_Init);
		}
		#endregion

		/// <summary>
		/// Configures the grid during Init, before any Load code binds data, so the columns and
		/// handlers exist for every bind.
		/// </summary>
		private void Approve_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.szColumnsWidth="50,50,100,100,150,100,150,100";
			this.DataGridPro1.bAllowMultiSelection = false;	//不能选择多个记录
			this.DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			this.DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			// Each name is used as both header and DataField, so it must equal a column name or
			// alias (类别, 审批) in the SELECT lists.
			string[] colsName = new string[] {"审批序号","申请序号","类别","申请人","申请时间","申请部门","申请事由","审批","审批代理人","审批人"};
			for(int i=0;i<=colsName.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText=colsName[i];
				bc.DataField=colsName[i];
				bc.HeaderStyle.CssClass="CommonCenter";
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			// Columns 0, 8 and 9 are hidden but stay in each item, which keeps the cell indexes
			// stable for DoApprove.
			this.DataGridPro1.theDataGrid.Columns[0].Visible=false;
			this.DataGridPro1.theDataGrid.Columns[8].Visible=false;
			this.DataGridPro1.theDataGrid.Columns[9].Visible=false;
		}
	}
}
