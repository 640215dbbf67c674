/*
 * Shows a single-select grid of document-handling rows that the signed-in user (Session["uid"])
 * must act on, either as the handler or as a proxy recorded in 协同办公_办理代理. Page_Load checks the
 * session and binds the initial list on the first request. It then runs one pending request from
 * Session["Event"] (ShowAll, Search or Filter) and clears it. Each listing method runs one main
 * query, fills the blank columns 类别, 公文密级 and 办理状态 with per-row lookups, and binds; ItemDataBound
 * then turns stored codes into labels. Picking a row makes the top frame's form resubmit with the
 * row's keys.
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
	/// Summary description for beonthemove_main_transaction.
	/// </summary>
	  
	public class beonthemove_main_transaction : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control; its columns are built in the Init handler and its rows by ShowDataGrid.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Binding raises ItemDataBound for every row, and that is where the 内外 and 紧急程度 codes
		/// become labels, so the table passed in still holds the raw codes.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

        /// <summary>
        /// Runs when the grid selection changes and loads nothing itself: it emits script that
        /// points the form beonthemove_top in the frame_top frame at beonthemove_top.aspx and
        /// submits it, passing the selection as the SelectionNumber query value.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string[] strlvalue = new string[2];
            int iselectionIndex = DataGridPro1.GetFirstSelectedItemIndex();
            // -1 means nothing is selected; the top frame is then told so with the literal
            // {*null*} in place of a key.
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
                // Cells 0 and 1 are the hidden 办理序号 and 公文序号 columns, because the Init handler
                // adds the columns in the order of strs.
                strlvalue[0] = ((TableRow)(DataGridPro1.theDataGrid.Items[iselectionIndex])).Cells[0].Text;
                strlvalue[1] = ((TableRow)(DataGridPro1.theDataGrid.Items[iselectionIndex])).Cells[1].Text;
                // Both keys travel as one value joined by the ① character and URL-encoded, e.g.
                // cells 12 and 345 become the encoded form of 12①345, so the receiving page has to
                // split on that character.
                JSUtil.ExecuteBlock(this, 
                    "parent.frames[\"frame_top\"].beonthemove_top.action=\""+@"beonthemove_top.aspx?SelectionNumber="+Server.UrlEncode(strlvalue[0]+"①"+strlvalue[1])+"\";\n" +
                    " parent.frames[\"frame_top\"].beonthemove_top.submit()" );
                return;
            }
        }

		/// <summary>
		/// Builds the list shown on the first request. Its query matches ShowAll's except for the
		/// trailing b.办理标志&lt;&gt;'Y'. Rows already marked Y, which ShowAll keeps when 修改标志 is not
		/// '0', are therefore left out here.
		/// </summary>
		private void InitDataGridPro()
		{
			DBZenberia DB=new DBZenberia();
			string l_SQLString;
			DataTable DT;


			// 类别, 公文密级 and 办理状态 are selected as empty strings so the table has columns for the
			// lookup loop below to fill.
			l_SQLString="select b.办理序号, a.公文序号, a.公文类别 , 类别='',a.内外公文标志 as 内外,公文密级='',a.密级,a.紧急程度, a.公文字号 as 文号, a.公文标题,b.办理人,b.工作点序号 , 办理状态='' from 协同办公_公文时限 a ";
			l_SQLString+="inner join 协同办公_公文办理 b on a.公文序号 = b.公文序号 where ((b.办理标志 = 'N') or ((b.办理标志 = 'Y') ";
			// A row belongs to the user when a proxy record maps its category and handler to the
			// user as 代理人编号, or when the user is the handler and has not delegated that category.
			// Rows in state CX count only for the handling step recorded in cxblxh.
			l_SQLString+="and (b.修改标志 <> '0'))) and (exists (select 员工编号 from 协同办公_办理代理 where 公文类别 = a.公文类别 ";
			l_SQLString+="and 员工编号 = b.办理人 and 代理人编号 ='"+Session["uid"].ToString()+"') or (办理人 ='"+Session["uid"].ToString()+"' and a.公文类别 not in (select 公文类别 from 协同办公_办理代理 ";
			l_SQLString+="where 员工编号 ='"+Session["uid"].ToString()+"'))) and ((a.办理状态<>'CX') or (a.办理状态='CX' and a.cxblxh=b.办理序号))";
			l_SQLString+="and (a.完成标志<>'1') and b.办理标志<>'Y' order by a.公文序号";
			DB.ExecuteSelectCommand(l_SQLString,"协同办公_公文办理");
			DT = DB.theDataSet.Tables["协同办公_公文办理"];
            // Three lookups per row turn codes into names; when a lookup finds nothing, the column
            // keeps its empty string.
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                l_SQLString="select 类别名称 from 协同办公_公文类别 where 类别序号='"+DT.Rows[i]["公文类别"].ToString()+"'";
                if(DB.ExecuteSelectCommand(l_SQLString,"协同办公_公文类别")>0)
                {
                    DT.Rows[i]["类别"]=DB.theDataSet.Tables["协同办公_公文类别"].Rows[0]["类别名称"].ToString();
                    // Clearing after reading empties the lookup table before the next row's query
                    // fills the same table name, so Rows[0] is read from that query alone.
                    DB.theDataSet.Tables["协同办公_公文类别"].Clear();
                }
                l_SQLString="select 密级名称 from 协同办公_密级权限 where 密级序号='"+DT.Rows[i]["密级"].ToString()+"'";
                if(DB.ExecuteSelectCommand(l_SQLString,"协同办公_密级权限")>0)
                {
                    DT.Rows[i]["公文密级"]=DB.theDataSet.Tables["协同办公_密级权限"].Rows[0]["密级名称"].ToString();
                    DB.theDataSet.Tables["协同办公_密级权限"].Clear();
                }
                // Step names are keyed by both document and step number, so the same step number
                // can carry different names in different documents.
                l_SQLString="select 工作点名称 from 协同办公_工作点定义 where 公文序号='"+DT.Rows[i]["公文序号"].ToString()+"' and 工作点序号='"+DT.Rows[i]["工作点序号"].ToString()+"'";
                if(DB.ExecuteSelectCommand(l_SQLString,"协同办公_工作点定义")>0)
                {
                    DT.Rows[i]["办理状态"]=DB.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["工作点名称"].ToString();
                    DB.theDataSet.Tables["协同办公_工作点定义"].Clear();
                }
            }
			ShowDataGrid(DT);
		}

		/// <summary>
		/// Rebinds the list when Session["Event"] is ShowAll, using the same filter and lookups as
		/// InitDataGridPro but without the b.办理标志&lt;&gt;'Y' condition.
		/// </summary>
		private void ShowAll()
		{
            DBZenberia DB = new DBZenberia();
            string l_SQLString;
            DataTable DT;


            l_SQLString = "select b.办理序号, a.公文序号, a.公文类别 , 类别='',a.内外公文标志 as 内外,公文密级='',a.密级,a.紧急程度, a.公文字号 as 文号, a.公文标题,b.办理人,b.工作点序号 , 办理状态='' from 协同办公_公文时限 a ";
            l_SQLString += "inner join 协同办公_公文办理 b on a.公文序号 = b.公文序号 where ((b.办理标志 = 'N') or ((b.办理标志 = 'Y') ";
            l_SQLString += "and (b.修改标志 <> '0'))) and (exists (select 员工编号 from 协同办公_办理代理 where 公文类别 = a.公文类别 ";
            l_SQLString += "and 员工编号 = b.办理人 and 代理人编号 ='" + Session["uid"].ToString() + "') or (办理人 ='" + Session["uid"].ToString() + "' and a.公文类别 not in (select 公文类别 from 协同办公_办理代理 ";
            l_SQLString += "where 员工编号 ='" + Session["uid"].ToString() + "'))) and ((a.办理状态<>'CX') or (a.办理状态='CX' and a.cxblxh=b.办理序号))";
            l_SQLString += "and (a.完成标志<>'1') order by a.公文序号";
            DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文办理");
            DT = DB.theDataSet.Tables["协同办公_公文办理"];
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                l_SQLString = "select 类别名称 from 协同办公_公文类别 where 类别序号='" + DT.Rows[i]["公文类别"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文类别") > 0)
                {
                    DT.Rows[i]["类别"] = DB.theDataSet.Tables["协同办公_公文类别"].Rows[0]["类别名称"].ToString();
                    DB.theDataSet.Tables["协同办公_公文类别"].Clear();
                }
                l_SQLString = "select 密级名称 from 协同办公_密级权限 where 密级序号='" + DT.Rows[i]["密级"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_密级权限") > 0)
                {
                    DT.Rows[i]["公文密级"] = DB.theDataSet.Tables["协同办公_密级权限"].Rows[0]["密级名称"].ToString();
                    DB.theDataSet.Tables["协同办公_密级权限"].Clear();
                }
                l_SQLString = "select 工作点名称 from 协同办公_工作点定义 where 公文序号='" + DT.Rows[i]["公文序号"].ToString() + "' and 工作点序号='" + DT.Rows[i]["工作点序号"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_工作点定义") > 0)
                {
                    DT.Rows[i]["办理状态"] = DB.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["工作点名称"].ToString();
                    DB.theDataSet.Tables["协同办公_工作点定义"].Clear();
                }
            }
            ShowDataGrid(DT);
		}

        /// <summary>
        /// Handles the Search event: the text in Session["EventArg"] is matched with LIKE '%text%'
        /// against several columns on top of the usual conditions. Single quotes are doubled so the
        /// text stays inside its string literals.
        /// </summary>
        private void ShowSearchResult()
        {
            DBZenberia DB = new DBZenberia();
            string l_SQLString;
            DataTable DT;
            string l_Arg = Session["EventArg"].ToString().Replace("'", "''");


            l_SQLString = "select b.办理序号, a.公文序号, a.公文类别 , 类别='',a.内外公文标志 as 内外,公文密级='',a.密级,a.紧急程度, a.公文字号 as 文号, a.公文标题,b.办理人,b.工作点序号 , 办理状态='' from 协同办公_公文时限 a ";
            l_SQLString += "inner join 协同办公_公文办理 b on a.公文序号 = b.公文序号 where ((b.办理标志 = 'N') or ((b.办理标志 = 'Y') ";
            l_SQLString += "and (b.修改标志 <> '0'))) and (exists (select 员工编号 from 协同办公_办理代理 where 公文类别 = a.公文类别 ";
            l_SQLString += "and 员工编号 = b.办理人 and 代理人编号 ='" + Session["uid"].ToString() + "') or (办理人 ='" + Session["uid"].ToString() + "' and a.公文类别 not in (select 公文类别 from 协同办公_办理代理 ";
            l_SQLString += "where 员工编号 ='" + Session["uid"].ToString() + "'))) and ((a.办理状态<>'CX') or (a.办理状态='CX' and a.cxblxh=b.办理序号))";
            l_SQLString += "and (a.完成标志<>'1') ";
            l_SQLString = l_SQLString + " and ( a.公文字号 like '%" + l_Arg + "%'";
            l_SQLString = l_SQLString + " or a.公文标题 like '%" + l_Arg + "%'";
            l_SQLString = l_SQLString + " or a.公文类别 like '%" + l_Arg + "%'";
            // 内外 is stored as a code, so the labels that ItemDataBound shows are turned back into
            // codes: typing 内部公文 searches for '%1%'.
            l_SQLString = l_SQLString + " or a.内外公文标志 like '%" + l_Arg.Replace("内部公文", "1").Replace("外部公文", "0") + "%'";
            // 公文类别 and 密级 are compared as stored codes, not as the names that the lookups show.
            l_SQLString = l_SQLString + " or a.密级 like '%" + l_Arg + "%'";
            // The same reverse mapping is applied for urgency after trimming, e.g. 特急 becomes
            // '%1%' and 普通 becomes '%3%'.
            l_SQLString = l_SQLString + " or a.紧急程度 like '%" + l_Arg.Trim().Replace("特急", "1").Replace("急件", "2").Replace("普通", "3") + "%'";
            l_SQLString = l_SQLString + " or b.工作点序号 like '%" + l_Arg + "%') order by a.公文序号";
            DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文办理");
            DT = DB.theDataSet.Tables["协同办公_公文办理"];
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                l_SQLString = "select 类别名称 from 协同办公_公文类别 where 类别序号='" + DT.Rows[i]["公文类别"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文类别") > 0)
                {
                    DT.Rows[i]["类别"] = DB.theDataSet.Tables["协同办公_公文类别"].Rows[0]["类别名称"].ToString();
                    DB.theDataSet.Tables["协同办公_公文类别"].Clear();
                }
                l_SQLString = "select 密级名称 from 协同办公_密级权限 where 密级序号='" + DT.Rows[i]["密级"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_密级权限") > 0)
                {
                    DT.Rows[i]["公文密级"] = DB.theDataSet.Tables["协同办公_密级权限"].Rows[0]["密级名称"].ToString();
                    DB.theDataSet.Tables["协同办公_密级权限"].Clear();
                }
                l_SQLString = "select 工作点名称 from 协同办公_工作点定义 where 公文序号='" + DT.Rows[i]["公文序号"].ToString() + "' and 工作点序号='" + DT.Rows[i]["工作点序号"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_工作点定义") > 0)
                {
                    DT.Rows[i]["办理状态"] = DB.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["工作点名称"].ToString();
                    DB.theDataSet.Tables["协同办公_工作点定义"].Clear();
                }
            }
            ShowDataGrid(DT);
        }

        /// <summary>
        /// Handles the Filter event: the condition comes from DBUtil.ParameterizeFilter applied to
        /// Session["EventArg"] and is appended inside and ( ... ) after the fixed conditions.
        /// </summary>
        private void ShowFilterResult()
        {
            DBZenberia DB = new DBZenberia();
            string l_SQLString;
            DataTable DT;


            l_SQLString = "select b.办理序号, a.公文序号, a.公文类别 , 类别='',a.内外公文标志 as 内外,公文密级='',a.密级,a.紧急程度, a.公文字号 as 文号, a.公文标题,b.办理人,b.工作点序号 , 办理状态='' from 协同办公_公文时限 a ";
            l_SQLString += "inner join 协同办公_公文办理 b on a.公文序号 = b.公文序号 where ((b.办理标志 = 'N') or ((b.办理标志 = 'Y') ";
            l_SQLString += "and (b.修改标志 <> '0'))) and (exists (select 员工编号 from 协同办公_办理代理 where 公文类别 = a.公文类别 ";
            l_SQLString += "and 员工编号 = b.办理人 and 代理人编号 ='" + Session["uid"].ToString() + "') or (办理人 ='" + Session["uid"].ToString() + "' and a.公文类别 not in (select 公文类别 from 协同办公_办理代理 ";
            l_SQLString += "where 员工编号 ='" + Session["uid"].ToString() + "'))) and ((a.办理状态<>'CX') or (a.办理状态='CX' and a.cxblxh=b.办理序号))";
            l_SQLString += "and (a.完成标志<>'1') ";
            // ParameterizeFilter is handed this DB object's select command, so the query has to
            // run on the same DB instance that built it.
            l_SQLString = l_SQLString + " and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), DB.theSqlSelectCommand);
            l_SQLString += ") order by a.公文序号";
            DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文办理");
            DT = DB.theDataSet.Tables["协同办公_公文办理"];
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                l_SQLString = "select 类别名称 from 协同办公_公文类别 where 类别序号='" + DT.Rows[i]["公文类别"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_公文类别") > 0)
                {
                    DT.Rows[i]["类别"] = DB.theDataSet.Tables["协同办公_公文类别"].Rows[0]["类别名称"].ToString();
                    DB.theDataSet.Tables["协同办公_公文类别"].Clear();
                }
                l_SQLString = "select 密级名称 from 协同办公_密级权限 where 密级序号='" + DT.Rows[i]["密级"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_密级权限") > 0)
                {
                    DT.Rows[i]["公文密级"] = DB.theDataSet.Tables["协同办公_密级权限"].Rows[0]["密级名称"].ToString();
                    DB.theDataSet.Tables["协同办公_密级权限"].Clear();
                }
                l_SQLString = "select 工作点名称 from 协同办公_工作点定义 where 公文序号='" + DT.Rows[i]["公文序号"].ToString() + "' and 工作点序号='" + DT.Rows[i]["工作点序号"].ToString() + "'";
                if (DB.ExecuteSelectCommand(l_SQLString, "协同办公_工作点定义") > 0)
                {
                    DT.Rows[i]["办理状态"] = DB.theDataSet.Tables["协同办公_工作点定义"].Rows[0]["工作点名称"].ToString();
                    DB.theDataSet.Tables["协同办公_工作点定义"].Clear();
                }
            }
            ShowDataGrid(DT);
        }

        /// <summary>
        /// Rewrites codes on each row as it is bound. Cell 5 is 内外 (0 and 1 become 外部公文 and 内部公文)
        /// and cell 7 is 紧急程度 (1, 2, 3 become 特急, 急件, 普通); these indexes follow the column order in
        /// strs. Other values stay as they are.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {

            TableCell oCell6 = ((TableRow)(e.Item)).Cells[5];
            TableCell oCell8 = ((TableRow)(e.Item)).Cells[7];
            if (oCell6.Text.Trim() == "0")
            {
                oCell6.Text = "外部公文";
            }
            if (oCell6.Text.Trim() == "1")
            {
                oCell6.Text = "内部公文";
            }
            if (oCell8.Text.Trim() == "1")
            {
                oCell8.Text = "特急";
            }
            if (oCell8.Text.Trim() == "2")
            {
                oCell8.Text = "急件";
            }
            if (oCell8.Text.Trim() == "3")
            {
                oCell8.Text = "普通";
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
			this.Init += new System.EventHandler(this.beonthemove_main_transaction_Init);

		}
		#endregion

		/// <summary>
		/// Handlers are attached on every request, before the login check, because event wiring is
		/// not kept between requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+=
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            DataGridPro1.theDataGrid.ItemDataBound +=
                new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			// With no uid in the session, the user is sent to PleaseLogin.aspx and nothing is
			// bound.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
				return;
			}
			// On the first request, both this initial list and a pending Session["Event"] may
			// bind; the later binding is the one shown.
			if(!IsPostBack)
			{
				InitDataGridPro();
			}
			// Each handled event is cleared so it runs only once; other values are left in the
			// session untouched.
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
		}

		/// <summary>
		/// Builds the grid columns during Init on every request, postbacks included, with one
		/// BoundColumn per name in strs.
		/// </summary>
		private void beonthemove_main_transaction_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Single selection means GetFirstSelectedItemIndex names the only selected row.
			DataGridPro1.bAllowMultiSelection=false;
			// Seven widths for the seven visible columns; the two hidden key columns come first in
			// strs.
			DataGridPro1.szColumnsWidth="60,120,120,70,70,80,140";
            this.strs = new string[]{"办理序号","公文序号","文号","公文标题","类别","内外","公文密级","紧急程度","办理状态"};
			for(int i=0;i<this.strs.Length;i++) 
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText=this.strs[i];
				bc.DataField =this.strs[i] ;
				//序号列保留但不显示
				if(i==0 || i==1)
					bc.Visible=false;
				DataGridPro1.theDataGrid.Columns.Add((System.Web.UI.WebControls.DataGridColumn)bc);
			}
		}
        /// <summary>
        /// Column names used both as header text and as DataField, so each must match a column name
        /// in the listing queries.
        /// </summary>
        private string[] strs;//数据表的列

	}
}
