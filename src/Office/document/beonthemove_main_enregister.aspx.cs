/*
 * Lists documents the logged-in user registered with 办理类别 '1' and a 办理状态 other than FK, GD, XH or
 * CX, newest 登记日期 first, in a single-select DataGridPro. Page_Load runs one of three loaders.
 * ShowAll loads every row, ShowSearchResult runs a keyword search and ShowFilterResult applies a
 * filter expression; the last two read their input from Session["EventArg"] when Session["Event"]
 * names them. Each loader runs the same three-table join, swaps status codes for names and binds
 * through ShowDataGrid, where ItemDataBound turns codes into display text. Init builds the nine
 * bound columns those cell indices rely on.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_main_enregister 的摘要说明。
	/// </summary>
	public class beonthemove_main_enregister : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;		

		/// <summary>
		/// Header and data-field names of the grid columns, filled and used only in Init.
		/// </summary>
		private string[] strs;
		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Only the first selected item counts, since Init turns off multi-selection.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{					
			int iFirstSelectedItemIndex;
			iFirstSelectedItemIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
			// With nothing selected, the top frame's form is still posted, carrying the {*null*}
			// marker instead of a number.
			if(iFirstSelectedItemIndex==-1)
			{
				string strTemp="parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].beonthemove_top.submit()";
				JSUtil.ExecuteBlock(this,strTemp);
				return;
			}
			// Cell 0 is the hidden 编号 column added first in Init, so the record key is read from
			// the row without being shown.
			string strSelectedNumber=DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text;
			// The key is URL-encoded so characters such as & or spaces cannot break the query
			// string of the posted action.
			string strTemp1="parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx?SelectionNumber="+Server.UrlEncode(strSelectedNumber)+"\";\n parent.frames[\"frame_top\"].beonthemove_top.submit()";
			JSUtil.ExecuteBlock(this,strTemp1);
		}		

		/// <summary>
		/// Doubles single quotes so a value like it's becomes it''s inside a quoted SQL literal;
		/// null is returned unchanged.
		/// </summary>
		private static string SqlText(string strValue)
		{
			if(strValue == null) return strValue;
			return strValue.Replace("'","''");
		}

		private void ShowAll()
		{
			string strSQL;			
			strSQL="select a.公文序号 as 编号,a.公文字号 as 文号,a.公文标题,a.内外公文标志 as 内外,a.紧急程度,a.登记日期,b.类别名称 as 类别,c.密级名称 as 密级,a.办理状态 from 协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c  ";
			strSQL=strSQL + "where a.办理状态<>'FK' and a.办理状态<>'GD' and a.办理状态<>'XH' and a.办理状态<>'CX'";
			strSQL=strSQL + " and a.公文类别=b.类别序号  and a.密级=c.密级序号 and a.登记人='" + Session["uid"].ToString() + "' and a.办理类别='1'";
			strSQL=strSQL + " order by 登记日期 desc,公文序号 desc";
			
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"协同办公_公文时限");
			DataTable dt=db.theDataSet.Tables["协同办公_公文时限"];
			// Each row gets its own lookup query, so the row count sets the number of round trips.
			for(int i=0;i<dt.Rows.Count;i++)
			{
				strSQL="select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='"+dt.Rows[i]["办理状态"].ToString()+"'";
				if(db.ExecuteSelectCommand(strSQL,"协同办公_办理工作")>0)
				{
					// A status code with a matching 办理工作编号 is replaced by its 办理工作名称; a code
					// without a match stays as it is.
					dt.Rows[i]["办理状态"]=db.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
					// The lookup table is cleared so that the next row's Rows[0] comes from that
					// row's own result and not from an earlier one.
					db.theDataSet.Tables["协同办公_办理工作"].Clear();
				}
			}
			
			ShowDataGrid(dt);
		}

		private void ShowSearchResult()
		{			 
			string strSQL;
			strSQL="select a.公文序号 as 编号,a.公文字号 as 文号,a.公文标题,a.内外公文标志 as 内外,a.紧急程度,a.登记日期,b.类别名称 as 类别,c.密级名称 as 密级,a.办理状态 from 协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c  ";
			strSQL=strSQL + "where a.办理状态<>'FK' and a.办理状态<>'GD' and a.办理状态<>'XH' and a.办理状态<>'CX'";
			strSQL=strSQL + " and a.公文类别=b.类别序号  and a.密级=c.密级序号 and a.登记人='" + Session["uid"].ToString() + "' and a.办理类别='1'";
            strSQL=strSQL + " and ( a.公文字号 like '%" + SqlText(Session["EventArg"].ToString()) + "%'";
			strSQL=strSQL + " or a.公文标题 like '%" + SqlText(Session["EventArg"].ToString()) + "%'";
			strSQL=strSQL + " or b.类别名称 like '%" + SqlText(Session["EventArg"].ToString()) + "%'";
			// Before matching 内外公文标志, the words 内部 and 外部 become the stored codes 1 and 0, so a
			// search for 内部 tests like '%1%'.
			strSQL=strSQL + " or a.内外公文标志 like '%" + SqlText(Session["EventArg"].ToString().Replace("内部","1").Replace("外部","0")) + "%'";
			strSQL=strSQL + " or c.密级名称 like '%" + SqlText(Session["EventArg"].ToString()) + "%'";
			// 特急, 急件 and 普通 map to the stored codes 1, 2 and 3, the reverse of what ItemDataBound
			// shows.
			strSQL=strSQL + " or a.紧急程度 like '%" + SqlText(Session["EventArg"].ToString().Trim().Replace("特急","1").Replace("急件","2").Replace("普通","3")) + "%'";
			// Style 20 formats the date as yyyy-mm-dd hh:mi:ss, so partial dates such as a
			// year-month prefix can match.
			strSQL=strSQL + " or convert(char(19),a.登记日期,20) like '%"+SqlText(Session["EventArg"].ToString())+"%'";
			strSQL=strSQL + " or 办理状态 like '%"+SqlText(Session["EventArg"].ToString())+"%') order by 登记日期 desc,公文序号 desc";			
			
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"协同办公_公文时限");
			DataTable dt=db.theDataSet.Tables["协同办公_公文时限"];
			for(int i=0;i<dt.Rows.Count;i++)
			{
				strSQL="select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='"+dt.Rows[i]["办理状态"].ToString()+"'";
				if(db.ExecuteSelectCommand(strSQL,"协同办公_办理工作")>0)
				{
					dt.Rows[i]["办理状态"]=db.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
					db.theDataSet.Tables["协同办公_办理工作"].Clear();
				}
			}
			
			ShowDataGrid(dt);
		}

		private void ShowFilterResult()
		{						
			string strSQL;
			strSQL="select a.公文序号 as 编号,a.公文字号 as 文号,a.公文标题,a.内外公文标志 as 内外,a.紧急程度,a.登记日期,b.类别名称 as 类别,c.密级名称 as 密级,a.办理状态 from 协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c  ";
			strSQL=strSQL + "where a.办理状态<>'FK' and a.办理状态<>'GD' and a.办理状态<>'XH' and a.办理状态<>'CX'";
			strSQL=strSQL + " and a.公文类别=b.类别序号  and a.密级=c.密级序号 and a.登记人='" + Session["uid"].ToString() + "' and a.办理类别='1'";
			// The helper is passed this instance's select command, so db must exist before the
			// filter text is built, and the same instance must run the query.
			DBZenberia db = new DBZenberia();
			strSQL=strSQL + " and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand);
			strSQL=strSQL + ") order by 登记日期 desc,公文序号 desc";
			
			db.ExecuteSelectCommand(strSQL,"协同办公_公文时限");
			DataTable dt=db.theDataSet.Tables["协同办公_公文时限"];
			for(int i=0;i<dt.Rows.Count;i++)
			{
				strSQL="select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='"+dt.Rows[i]["办理状态"].ToString()+"'";
				if(db.ExecuteSelectCommand(strSQL,"协同办公_办理工作")>0)
				{
					dt.Rows[i]["办理状态"]=db.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
					db.theDataSet.Tables["协同办公_办理工作"].Clear();
				}
			}
			
			ShowDataGrid(dt);
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// In the column order from Init, index 4 is 内外, 6 is 紧急程度 and 8 is 办理状态.
			System.Web.UI.WebControls.TableCell AllowCell = e.Item.Cells[4];
			System.Web.UI.WebControls.TableCell MethodCell = e.Item.Cells[6];
			System.Web.UI.WebControls.TableCell StatusCell = e.Item.Cells[8];
			if(AllowCell.Text.Trim()=="0") AllowCell.Text ="外部";
			if(AllowCell.Text.Trim()=="1") AllowCell.Text ="内部";
			if(MethodCell.Text.Trim()=="1") MethodCell.Text ="特急";
			if(MethodCell.Text.Trim()=="2") MethodCell.Text ="急件";
			if(MethodCell.Text.Trim()=="3") MethodCell.Text ="普通";
			// A status that got no name from the lookup and reads SK in any letter case is shown
			// as 收文登记.
			if(StatusCell.Text.Trim().ToUpper()=="SK") StatusCell.Text ="收文登记";
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both handlers are attached on every request, before any binding in this method, so
			// that ItemDataBound runs for each loader.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//循环获取每个的列数值进行处理，并显示信息		
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			// Without a uid every query would fail, so the user is sent to the login page first.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();				
				return;
			}			
			
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			// A pending event overrides the default listing and is then set to null so it runs
			// only once; unknown values stay in the session.
			if(Session["Event"] != null)
			{					
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
			// Alignment is set after binding, on the items that exist at that point, for the 编号
			// and 紧急程度 cells.
			if(DataGridPro1.theDataGrid.Items.Count>0)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{					
					DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[i].Cells[6].Style.Add("TEXT-ALIGN","center");
				}
			}
		}
		private void beonthemove_main_enregister_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			this.DataGridPro1.bAllowMultiSelection=false;
			// Eight widths match the eight visible columns; 编号 is hidden.
			this.DataGridPro1.szColumnsWidth="60,120,120,40,40,80,80,100";
			strs=new string[9];
			strs[0]="编号";
			strs[1]="文号";
			strs[2]="公文标题";
			strs[3]="类别";
			strs[4]="内外";
			strs[5]="密级";
			strs[6]="紧急程度";
			strs[7]="登记日期";	
			strs[8]="办理状态";
			
			// Columns are rebuilt on every request, postbacks included, because the other handlers
			// address cells by fixed index.
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn DataGridBoundColumn=new BoundColumn();
				DataGridBoundColumn.HeaderText=strs[i];
				DataGridBoundColumn.DataField=strs[i];
				if(i==0) DataGridBoundColumn.Visible=false;
				this.DataGridPro1.theDataGrid.Columns.Add(DataGridBoundColumn);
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.beonthemove_main_enregister_Init);
		}
		#endregion
	}
}
