/*
 * Shows a single-select grid of the signed-in user's own drafted documents (拟制人 equals
 * Session["uid"], 办理类别 '2') that are not in states SK, GD, XH or CX. Page_Load checks the session
 * and lists everything on the first request. It then runs a pending ShowAll, Search or Filter
 * request from Session["Event"], clears it, and finally centers two columns. Each listing query
 * joins the category and 密级 tables and then replaces each 办理状态 code with its name; ItemDataBound
 * converts the remaining codes to labels. Selecting a row makes the top frame's form resubmit with
 * the document number.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Office.document
{
	/// <summary>
	/// Summary description for beonthemove_main_workout.
	/// </summary>
	public class beonthemove_main_workout : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control; its columns come from the Init handler and its rows from ShowDataGrid.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		// Methods
		private void ShowDataGrid(DataTable DT)
		{
			// Binding raises ItemDataBound on each row, and that is where the 内外, 紧急程度 and FK
			// codes become labels.
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

        /// <summary>
        /// Only the document number in cell 0 (编号) is sent, URL-encoded, as SelectionNumber to the
        /// top frame's form; with no selection, the literal {*null*} is sent instead.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string strlvalue;
            int iselectionIndex = DataGridPro1.GetFirstSelectedItemIndex();
            if (iselectionIndex == -1)
            {	
                // Put user code to handle cancel operations here
                JSUtil.ExecuteBlock(this, 
                    "parent.frames[\"frame_top\"].beonthemove_top.action=\"beonthemove_top.aspx?SelectionNumber={*null*}\";\n" +
                    " parent.frames[\"frame_top\"].beonthemove_top.submit()" );
                return;
            }
            else
            {
                strlvalue = ((TableRow)(DataGridPro1.theDataGrid.Items[iselectionIndex])).Cells[0].Text;
                JSUtil.ExecuteBlock(this, 
                    "parent.frames[\"frame_top\"].beonthemove_top.action=\""+@"beonthemove_top.aspx?SelectionNumber="+Server.UrlEncode(strlvalue)+"\";\n" +
                    " parent.frames[\"frame_top\"].beonthemove_top.submit()" );
                return;
            }
        }

		/// <summary>
		/// The comma joins act as inner joins, so a document whose 公文类别 or 密级 has no row in
		/// 协同办公_公文类别 or 协同办公_密级权限 is not listed.
		/// </summary>
		private void ShowAll()
		{
			DBZenberia DB=new DBZenberia();
			string l_SQLString;
			DataTable DT;

			l_SQLString="select a.公文序号 as 编号,a.公文标题,a.内外公文标志 as 内外,a.紧急程度,a.拟制日期,b.类别名称 as 类别,c.密级名称 as 密级,a.办理状态 from 协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c  ";
			l_SQLString+="where a.办理状态<>'SK' and a.办理状态<>'GD' and a.办理状态<>'XH' and a.办理状态<>'CX'";
			l_SQLString=l_SQLString+" and a.公文类别=b.类别序号  and a.密级=c.密级序号 and a.拟制人='"+Session["uid"].ToString()+"' and a.办理类别='2'";
			l_SQLString+=" order by 拟制日期 desc,公文序号 desc";
			DB.ExecuteSelectCommand(l_SQLString,"协同办公_公文时限");
			DT=DB.theDataSet.Tables["协同办公_公文时限"];
			// When a status code has no entry in 协同办公_办理工作, the raw code stays and may then be
			// relabelled by ItemDataBound (FK).
			for(int i=0;i<DT.Rows.Count;i++)
			{
				l_SQLString="select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='"+DT.Rows[i]["办理状态"].ToString()+"'";
				if(DB.ExecuteSelectCommand(l_SQLString,"协同办公_办理工作")>0)
				{
					DT.Rows[i]["办理状态"]=DB.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
					// Clearing empties the lookup table before the next row's query fills it, so
					// Rows[0] comes from that query alone.
					DB.theDataSet.Tables["协同办公_办理工作"].Clear();
				}
			}
			ShowDataGrid(DT);
		}

        /// <summary>
        /// Search text from Session["EventArg"], with quotes doubled, is matched with LIKE
        /// '%text%'. Category and 密级 are compared by name here, using the joined name columns.
        /// </summary>
        private void ShowSearchResult()
        {
            DBZenberia DB = new DBZenberia();
            string l_SQLString;
            DataTable DT;
            string l_Arg = Session["EventArg"].ToString().Replace("'", "''");

            l_SQLString = "select a.公文序号 as 编号,a.公文标题,a.内外公文标志 as 内外,a.紧急程度,a.拟制日期,b.类别名称 as 类别,c.密级名称 as 密级,a.办理状态 from 协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c  ";
            l_SQLString += "where a.办理状态<>'SK' and a.办理状态<>'GD' and a.办理状态<>'XH' and a.办理状态<>'CX'";
            l_SQLString = l_SQLString + " and a.公文类别=b.类别序号  and a.密级=c.密级序号 and a.拟制人='" + Session["uid"].ToString() + "' and a.办理类别='2'";
            l_SQLString = l_SQLString + " and ( a.公文序号 like '%" + l_Arg + "%'";
            l_SQLString = l_SQLString + " or a.公文标题 like '%" + l_Arg + "%'";
            l_SQLString = l_SQLString + " or b.类别名称 like '%" + l_Arg + "%'";
            // The labels here are the shorter 内部 and 外部 used by this page's ItemDataBound; typing
            // 内部 searches for '%1%'.
            l_SQLString = l_SQLString + " or a.内外公文标志 like '%" + l_Arg.Replace("内部", "1").Replace("外部", "0") + "%'";
            l_SQLString = l_SQLString + " or c.密级名称 like '%" + l_Arg + "%'";
            l_SQLString = l_SQLString + " or a.紧急程度 like '%" + l_Arg.Trim().Replace("特急", "1").Replace("急件", "2").Replace("普通", "3") + "%'";
            // Style 20 renders the date as yyyy-mm-dd hh:mi:ss in 19 characters, so any part of
            // that text, such as a year and month, can match.
            l_SQLString = l_SQLString + " or convert(char(19),a.拟制日期,20) like '%" + l_Arg + "%'";
            // The status condition compares the stored value, not the name that the lookup loop
            // fills in afterwards.
            l_SQLString = l_SQLString + " or 办理状态 like '%" + l_Arg + "%') order by 拟制日期 desc,公文序号 desc";
            DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文时限");
            DT = DB.theDataSet.Tables["协同办公_公文时限"];
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                l_SQLString = "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + DT.Rows[i]["办理状态"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_办理工作") > 0)
                {
                    DT.Rows[i]["办理状态"] = DB.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
                    DB.theDataSet.Tables["协同办公_办理工作"].Clear();
                }
            }
            ShowDataGrid(DT);
        }

        /// <summary>
        /// Filter event: the fragment from DBUtil.ParameterizeFilter, given this DB object's select
        /// command, goes inside and ( ... ) before the ordering, so the query must run on the same
        /// DB instance.
        /// </summary>
        private void ShowFilterResult()
        {
            DBZenberia DB = new DBZenberia();
            string l_SQLString;
            DataTable DT;

            l_SQLString = "select a.公文序号 as 编号,a.公文标题,a.内外公文标志 as 内外,a.紧急程度,a.拟制日期,b.类别名称 as 类别,c.密级名称 as 密级,a.办理状态 from 协同办公_公文时限 a,协同办公_公文类别 b,协同办公_密级权限 c  ";
            l_SQLString += "where a.办理状态<>'SK' and a.办理状态<>'GD' and a.办理状态<>'XH' and a.办理状态<>'CX'";
            l_SQLString = l_SQLString + " and a.公文类别=b.类别序号  and a.密级=c.密级序号 and a.拟制人='" + Session["uid"].ToString() + "' and a.办理类别='2'";
            l_SQLString = l_SQLString + " and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), DB.theSqlSelectCommand);
            l_SQLString += ") order by 拟制日期 desc,公文序号 desc";
            DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文时限");
            DT = DB.theDataSet.Tables["协同办公_公文时限"];
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                l_SQLString = "select 办理工作名称 from 协同办公_办理工作 where 办理工作编号='" + DT.Rows[i]["办理状态"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_办理工作") > 0)
                {
                    DT.Rows[i]["办理状态"] = DB.theDataSet.Tables["协同办公_办理工作"].Rows[0]["办理工作名称"].ToString();
                    DB.theDataSet.Tables["协同办公_办理工作"].Clear();
                }
            }
            ShowDataGrid(DT);
        }

        /// <summary>
        /// Cell 3 is 内外, cell 5 is 紧急程度 and cell 7 is 办理状态, following the order of strs. 0 and 1
        /// become 外部 and 内部, 1, 2 and 3 become the urgency labels, and FK in any letter case
        /// becomes 发文拟制.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {

            TableCell oCell4 = ((TableRow)(e.Item)).Cells[3];
            TableCell oCell6 = ((TableRow)(e.Item)).Cells[5];
            TableCell oCell8 = ((TableRow)(e.Item)).Cells[7];
            if (oCell4.Text.Trim() == "0")
            {
                oCell4.Text = "外部";
            }
            if (oCell4.Text.Trim() == "1")
            {
                oCell4.Text = "内部";
            }
            if (oCell6.Text.Trim() == "1")
            {
                oCell6.Text = "特急";
            }
            if (oCell6.Text.Trim() == "2")
            {
                oCell6.Text = "急件";
            }
            if (oCell6.Text.Trim() == "3")
            {
                oCell6.Text = "普通";
            }
            if (oCell8.Text.Trim().ToUpper() == "FK")
            {
                oCell8.Text = "发文拟制";
            }
        }

		
		// Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request because event wiring is not kept between
			// requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            DataGridPro1.theDataGrid.ItemDataBound +=
                new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
				return;
			}
			// The first request shows everything; a pending Session["Event"] may bind again
			// afterwards and replace that list.
			if(!IsPostBack)
			{
				ShowAll();
			}
			// Handled events are cleared so each one runs once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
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
					default:
						break;
				}
			}
			// Centering runs after all binding, because rows created by a later DataBind would not
			// carry styles set earlier. Cells 0 and 5 are 编号 and 紧急程度.
			if(DataGridPro1.theDataGrid.Items.Count>0)
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[0].Style.Add("TEXT-ALIGN","center");
					((TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[5].Style.Add("TEXT-ALIGN","center");
				}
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
			this.Init += new System.EventHandler(this.beonthemove_main_workout_Init);
		}
		#endregion


		/// <summary>
		/// Rebuilds the eight columns on every request; none are hidden here, and the eight widths
		/// in szColumnsWidth line up with them.
		/// </summary>
		private void beonthemove_main_workout_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Single selection, so GetFirstSelectedItemIndex gives the chosen row.
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="60,120,120,40,40,80,80,100";
            this.strs = new string[]{"编号","公文标题","类别","内外","密级","紧急程度","拟制日期","办理状态"};
			for(int i=0;i<this.strs.Length;i++) 
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText=this.strs[i];
				bc.DataField =this.strs[i] ;
				DataGridPro1.theDataGrid.Columns.Add((System.Web.UI.WebControls.DataGridColumn)bc);
			}
		}
        /// <summary>
        /// Column names used as header text and as DataField, so each must match a column alias in
        /// the listing queries.
        /// </summary>
        private string[] strs;//数据表的列
	}
}
