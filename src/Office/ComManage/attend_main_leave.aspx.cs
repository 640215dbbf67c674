/*
 * Lists attendance records whose 考勤登记类型 is '2' in a DataGridPro grid, and acts on the record the
 * user has selected. Page_Load dispatches on the Event query value. The four action cases find the
 * selected record's 顺序编号 from the five cell texts kept in Session["Selection"], then update or
 * delete that record and re-run ShowAll. Filter and Search read their criterion from
 * Session["EventArg"]. Every listing path fills DTable with the same rows it binds, because
 * Edit_DataGridPro then rewrites grid row i from DTable row i.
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

namespace brametra.Office.ComManage
{
	public class attend_main_leave : System.Web.UI.Page
	{
		/// <summary>
		/// Column expressions for the SELECT lists; the Init handler first reuses it for header
		/// names, and each listing method then overwrites it.
		/// </summary>
		protected string[]strShowFields;
		/// <summary>
		/// Rows of the most recent query: action methods leave the matched record here for
		/// DealwithMessage, and listing methods leave the displayed rows here for Edit_DataGridPro.
		/// </summary>
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		protected System.Data.DataTable Table=new System.Data.DataTable();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the message text that an action method sets and DealwithMessage sends.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox WorkSyntax;
		/// <summary>
		/// Used only by ShowFilterResult and ShowSearchResult to feed a SqlDataReader; other
		/// queries go through DBZenberia.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The page object is rebuilt on every request, so the selection handler has to be
			// attached on postbacks too, not just the first load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(!IsPostBack) 
			{
                ShowAll();
                // Drops any selection left in session from an earlier visit, so action events
                // cannot act on a stale row.
                Session["Selection"]=null;
			}
			// The action cases index Session["Selection"], which only
			// DataGridPro1_OnSelectionChanged fills.
			if(Request.QueryString["Event"]!=null) 
			{
				switch(Request.QueryString["Event"].ToString())
				{
                    // Order matters: the action fills DTable with the matched record and sets
                    // WorkSyntax.Text, DealwithMessage reads both, and only then may ShowAll
                    // replace DTable.
                    case "NoSanction":
                        EventDealWithNoSanction();
                        DealwithMessage();
                        ShowAll();
                        break;
                    case "Sanction":
                        EventDealWithSanction();
                        DealwithMessage();
                        ShowAll();
                        break;
                    // Deleting sends no message, so DealwithMessage is not called here.
                    case "delete":
                        DeleteAnnal();
                        ShowAll();
                        break;
                    case "Noleave":
                        EventDealWithNoleave();
                        DealwithMessage();
                        ShowAll();
                        break;
                    case "Filter":
                        ShowFilterResult();
                        break;
                    case "Search":
                        ShowSearchResult();
                        break;
                    case "ShowAll":
                        ShowAll();
                        break;

				}
				// Points the form's action back to the bare page URL, so the next postback does
				// not carry this Event value again.
				JSUtil.ExecuteBlock(this,"attend_main_leave.action='attend_main_leave.aspx'");
			}
		}
		/// <summary>
		/// Doubles single quotes so a value can sit inside a '...' SQL literal; for example a'b
		/// becomes a''b, and null is returned unchanged.
		/// </summary>
		private static string SqlText(string value)
		{
			return value==null ? value : value.Replace("'","''");
		}
        /// <summary>
        /// Inserts a message of type "3" from Session["uid"] to the account in DTable.Rows[0][1],
        /// which is the 用户帐号 column of the action query that ran just before. The content comes
        /// from WorkSyntax.Text.
        /// </summary>
        private void DealwithMessage()
        {
            string strsender=Session["uid"].ToString();
            string strpection=DTable.Rows[0][1].ToString();
            string strtype="3";
            DBZenberia db=new DBZenberia();
            string Sql;
            Sql=@"INSERT INTO  协同办公_短信息表 (发送者,接受者,短信类型,短信内容,发送时间) values ('{0}','{1}','{2}','{3}','{4}')";
            Sql=string.Format(Sql,SqlText(strsender),SqlText(strpection),strtype,SqlText(WorkSyntax.Text.ToString()),DateTime.Now.ToString());
            db.ExecuteInsertCommand(Sql);
        }
        /// <summary>
        /// Matches the selected row against records with 状态 '2' and sets 批示标记 to '3'. Selection
        /// indices are [0] department name, [1] employee name, [2] 处理事宜, [3] start date and [4] end
        /// date, the same order as grid cells 0-4.
        /// </summary>
        private void EventDealWithNoleave()
        {
            DBZenberia bbhexie=new DBZenberia();
            string selectcommand="select 顺序编号,协同办公_考勤登记.用户帐号 from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记 ";
            selectcommand+=string.Format(" where 基础信息_员工编号.员工姓名='{0}' ",SqlText(((string[])Session["Selection"])[1].ToString()));
            selectcommand+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",SqlText(((string[])Session["Selection"])[0].ToString()));
            selectcommand+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",SqlText(((string[])Session["Selection"])[2].ToString()));
            selectcommand+=string.Format(" and 协同办公_考勤登记.开始日期='{0}'",SqlText(((string[])Session["Selection"])[3].ToString()));
            selectcommand+=string.Format(" and 协同办公_考勤登记.结束日期='{0}'",SqlText(((string[])Session["Selection"])[4].ToString()));
            // The tables are comma-joined, and this condition is what ties each employee to their
            // own attendance rows.
            selectcommand+=" and 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号";
            selectcommand+=" and 协同办公_考勤登记.状态='2'";
            selectcommand+=" and 协同办公_考勤登记.考勤登记类型='2'";
            bbhexie.ExecuteSelectCommand(selectcommand,"协同办公_考勤登记");
            DTable=bbhexie.theDataSet.Tables["协同办公_考勤登记"];
            DBZenberia db=new DBZenberia();
            selectcommand=" update 协同办公_考勤登记 set 批示标记='3'";
            // Only the first matching 顺序编号 is updated; an empty result makes Rows[0] throw before
            // any update runs.
            selectcommand+=string.Format(" where 顺序编号='{0}'",DTable.Rows[0][0].ToString());
            db.ExecuteSelectCommand(selectcommand,"协同办公_考勤登记");
            WorkSyntax.Text="销假已批准";
        }
		/// <summary>
		/// Finds the selected record, skipping those with 状态 '1' or 批示标记 '2', and deletes the first
		/// match by its 顺序编号. If the selected row falls under those exclusions, nothing matches and
		/// Rows[0] throws.
		/// </summary>
		private void DeleteAnnal()
		{
			string selectcommand=" select distinct 顺序编号,协同办公_考勤登记.用户帐号,基础信息_部门编号.部门名称 ";
			selectcommand+="  from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
			selectcommand+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
			selectcommand+=" and 协同办公_考勤登记.考勤登记类型='2' ";
			selectcommand+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",SqlText(((string[])Session["Selection"])[0].ToString()));
			selectcommand+=string.Format(" and 基础信息_员工编号.员工姓名='{0}'",SqlText(((string[])Session["Selection"])[1].ToString()));
			selectcommand+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",SqlText(((string[])Session["Selection"])[2].ToString()));
			selectcommand+=string.Format(" and 协同办公_考勤登记.开始日期='{0}'",SqlText(((string[])Session["Selection"])[3].ToString()));
			selectcommand+=string.Format(" and 协同办公_考勤登记.结束日期='{0}'",SqlText(((string[])Session["Selection"])[4].ToString()));
			selectcommand+=" and 状态<>'1'";
			selectcommand+=" and 协同办公_考勤登记.批示标记<>'2' order by 部门名称";
			DBZenberia db=new DBZenberia();
			// The second argument is only the DataSet key the result is stored under, and it is
			// read back with the same key on the next line.
			db.ExecuteSelectCommand(selectcommand,"销售订单_地区商品");
			DTable=db.theDataSet.Tables["销售订单_地区商品"];
			selectcommand=" delete from 协同办公_考勤登记 ";
			selectcommand+=string.Format(" where 顺序编号='{0}'",DTable.Rows[0][0].ToString());
			DBZenberia db2=new DBZenberia();
			db2.ExecuteSelectCommand(selectcommand,"销售订单_地区商品");
		}
		/// <summary>
		/// Matches the selected record among those with 状态 '1' and sets its 批示标记 to '2'. Every
		/// listing query excludes 批示标记 '2', so the record disappears from the grid after the
		/// ShowAll that follows.
		/// </summary>
		private void EventDealWithNoSanction()
		{
			DBZenberia bbhexie=new DBZenberia();
			string selectcommand=" select distinct 顺序编号,协同办公_考勤登记.用户帐号  from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
			selectcommand+=string.Format(" where 基础信息_员工编号.员工姓名='{0}' ",SqlText(((string[])Session["Selection"])[1].ToString()));
			selectcommand+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",SqlText(((string[])Session["Selection"])[0].ToString()));
			selectcommand+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",SqlText(((string[])Session["Selection"])[2].ToString()));
			selectcommand+=string.Format(" and 协同办公_考勤登记.开始日期='{0}'",SqlText(((string[])Session["Selection"])[3].ToString()));
			selectcommand+=string.Format(" and 协同办公_考勤登记.结束日期='{0}'",SqlText(((string[])Session["Selection"])[4].ToString()));
			selectcommand+=" and 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号";
			selectcommand+=" and 协同办公_考勤登记.状态='1'";
			selectcommand+=" and 协同办公_考勤登记.考勤登记类型='2'";
			bbhexie.ExecuteSelectCommand(selectcommand,"协同办公_考勤登记");
			DTable=bbhexie.theDataSet.Tables["协同办公_考勤登记"];
			DBZenberia db=new DBZenberia();
			selectcommand=" update 协同办公_考勤登记  set 批示标记='2' ";
			selectcommand+=string.Format(" where 顺序编号='{0}'",DTable.Rows[0][0].ToString());
			db.ExecuteSelectCommand(selectcommand,"协同办公_考勤登记");
            WorkSyntax.Text = "请假未批准";
        }
        /// <summary>
        /// Same lookup as EventDealWithNoSanction, but sets 批示标记 to '1'. The record stays listed,
        /// and Edit_DataGridPro relabels it from that flag.
        /// </summary>
        private void EventDealWithSanction()
        {
            DBZenberia bbhexie = new DBZenberia();
            string selectcommand = " select distinct 顺序编号,协同办公_考勤登记.用户帐号 from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记 ";
            selectcommand += string.Format(" where 基础信息_员工编号.员工姓名='{0}' ", SqlText(((string[])Session["Selection"])[1].ToString()));
            selectcommand += string.Format(" and 基础信息_部门编号.部门名称='{0}'", SqlText(((string[])Session["Selection"])[0].ToString()));
            selectcommand += string.Format(" and 协同办公_考勤登记.处理事宜='{0}'", SqlText(((string[])Session["Selection"])[2].ToString()));
            selectcommand += string.Format(" and 协同办公_考勤登记.开始日期='{0}'", SqlText(((string[])Session["Selection"])[3].ToString()));
            selectcommand += string.Format(" and 协同办公_考勤登记.结束日期='{0}'", SqlText(((string[])Session["Selection"])[4].ToString()));
            selectcommand += " and 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号";
            selectcommand += " and 协同办公_考勤登记.状态='1'";
            selectcommand += " and 协同办公_考勤登记.考勤登记类型='2'";
            bbhexie.ExecuteSelectCommand(selectcommand, "协同办公_考勤登记");
            DTable = bbhexie.theDataSet.Tables["协同办公_考勤登记"];
            DBZenberia db = new DBZenberia();
            selectcommand = " update 协同办公_考勤登记 set 批示标记='1' ";
            selectcommand += string.Format(" where 顺序编号='{0}'", DTable.Rows[0][0].ToString());
            db.ExecuteSelectCommand(selectcommand, "协同办公_考勤登记");
            WorkSyntax.Text = "请假已批准";
        }
        /// <summary>
        /// Builds the listing query plus the condition that DBUtil.ParameterizeFilter returns for
        /// the session filter and m_Command. The same SQL text runs twice: once through a reader
        /// that is bound to the grid, and once through DBZenberia to fill DTable for
        /// Edit_DataGridPro.
        /// </summary>
        private void ShowFilterResult()
		{
			// With no stored criterion the method returns without rebinding.
			if (Session["EventArg"] == null)
				return;
			strShowFields = new string [6];
			strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
			strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
			strShowFields[2]="协同办公_考勤登记.处理事宜 as  销假原因";
			strShowFields[3]="协同办公_考勤登记.开始日期 ";
			strShowFields[4]="协同办公_考勤登记.结束日期";
			strShowFields[5]="协同办公_考勤登记.状态 as 申请类型";
			SqlCommand m_Command = new SqlCommand();
			m_Command.Connection=this.sqlConnection1;
			m_Command.CommandText = "select " + strShowFields[0];
			// GetUpperBound(0) is 5 here, so fields 1 through 5 are appended after field 0, each
			// with a leading comma.
			for(int i=1; i<=strShowFields.GetUpperBound(0);i++)
			{
				m_Command.CommandText = m_Command.CommandText +  "," + strShowFields[i];
			}
			m_Command.CommandText += " from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
			m_Command.CommandText+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
			m_Command.CommandText+=" and 协同办公_考勤登记.考勤登记类型='2' ";
			m_Command.CommandText+=" and 协同办公_考勤登记.批示标记<>'2'";
			m_Command.CommandText = m_Command.CommandText + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),m_Command)+ ") order by 部门名称";
			// Keeps the final text so DBZenberia can run exactly the query the reader runs.
			string exesql=m_Command.CommandText;
            sqlConnection1.Open();
			SqlDataReader dreader = null;
			try
			{
				dreader = m_Command.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			DBZenberia db=new DBZenberia();
			// exesql was produced for m_Command, so the same filter is applied to DBZenberia's
			// select command before exesql runs there.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand);
			db.ExecuteSelectCommand(exesql,"销售订单_地区商品");
			DTable=db.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(dreader);
			dreader.Close();
            // Cleared so that a later request does not reapply the same filter.
            Session["EventArg"] = null;
            sqlConnection1.Close();
            Edit_DataGridPro();   
		}
		/// <summary>
		/// Binding reads the reader during DataBind, so callers must keep it and its connection
		/// open until this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
            DataGridPro1.DataSource = dreader;
            DataGridPro1.DataBind();
		}
		/// <summary>
		/// Matches one term with LIKE '%term%' against department, name, 处理事宜, 状态 and both dates.
		/// Date style 120 gives yyyy-mm-dd hh:mi:ss text, so a partial date string can match.
		/// SqlText escapes quotes, but % and _ in the term still act as LIKE wildcards.
		/// </summary>
		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			strShowFields = new string [6];
			strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
			strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
			strShowFields[2]="协同办公_考勤登记.处理事宜 as  销假原因";
			strShowFields[3]="协同办公_考勤登记.开始日期 ";
			strShowFields[4]="协同办公_考勤登记.结束日期";
			strShowFields[5]="协同办公_考勤登记.状态 as 申请类型";
			SqlCommand m_Command = new SqlCommand();
			m_Command.Connection=this.sqlConnection1;
			m_Command.CommandText = "select " + strShowFields[0];
			for(int i=1; i<=strShowFields.GetUpperBound(0);i++)
			{
				m_Command.CommandText = m_Command.CommandText +  "," + strShowFields[i];
			}
			m_Command.CommandText += " from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
			m_Command.CommandText+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
			m_Command.CommandText+=" and 协同办公_考勤登记.考勤登记类型='2' ";
			m_Command.CommandText+=" and 协同办公_考勤登记.批示标记<>'2' ";
			m_Command.CommandText+=" and ( ";
			m_Command.CommandText = m_Command.CommandText + "基础信息_部门编号.部门名称 like '%" + SqlText(Session["EventArg"].ToString())+ "%' or ";
			m_Command.CommandText = m_Command.CommandText + "基础信息_员工编号.员工姓名 like '%" + SqlText(Session["EventArg"].ToString())+ "%' or ";
			m_Command.CommandText = m_Command.CommandText + "协同办公_考勤登记.处理事宜 like '%" + SqlText(Session["EventArg"].ToString())+ "%' or ";
			m_Command.CommandText = m_Command.CommandText + "convert(nvarchar(19),协同办公_考勤登记.开始日期,120) like '%" + SqlText(Session["EventArg"].ToString())+ "%' or ";
			m_Command.CommandText = m_Command.CommandText + "convert(nvarchar(19),协同办公_考勤登记.结束日期,120) like '%" + SqlText(Session["EventArg"].ToString())+ "%' or ";
			m_Command.CommandText = m_Command.CommandText + "协同办公_考勤登记.状态 like '%" + SqlText(Session["EventArg"].ToString())+ "%' ) order by 部门名称";
			// Captured so the DataTable copy below runs the identical query, keeping DTable rows
			// aligned with the reader's rows.
			string exesql=m_Command.CommandText;
            sqlConnection1.Open();
			SqlDataReader dreader = null;
			try
			{
				dreader = m_Command.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(exesql,"销售订单_地区商品");
			DTable=db.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(dreader);
			dreader.Close();
            sqlConnection1.Close();
			// Cleared so a later request does not repeat the search.
			Session["EventArg"] = null;
            Edit_DataGridPro();
		}
        /// <summary>
        /// Lists every type-'2' record whose 批示标记 is not '2', ordered by department name. The rows
        /// go both into DTable and into the grid through the DataTable overload of ShowDataGrid,
        /// which also centers the cells.
        /// </summary>
        private void ShowAll()
        {
            strShowFields = new string[6];
            strShowFields[0] = "基础信息_部门编号.部门名称 as 部门";
            strShowFields[1] = "基础信息_员工编号.员工姓名 as 姓名";
            strShowFields[2] = "协同办公_考勤登记.处理事宜 as  销假原因";
            strShowFields[3] = "协同办公_考勤登记.开始日期 ";
            strShowFields[4] = "协同办公_考勤登记.结束日期";
            strShowFields[5] = "协同办公_考勤登记.状态 as 申请类型";

            string exesql="select distinct " + strShowFields[0];
            for(int i=1; i <= strShowFields.GetUpperBound(0);i++)
            {
                exesql = exesql + "," + strShowFields[i];
            }
            exesql+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
			exesql+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
			exesql+=" and 协同办公_考勤登记.考勤登记类型='2' ";
			exesql+=" and 协同办公_考勤登记.批示标记<>'2' order by 部门名称" ;

            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(exesql, "销售订单_地区商品");

            DTable = db.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(db.theDataSet.Tables["销售订单_地区商品"]);
            Edit_DataGridPro();
        }
        /// <summary>
        /// For each grid row i, looks up 批示标记 for the record described by DTable row i, then
        /// replaces the text of cell 5 according to 状态 and that flag.
        /// </summary>
        private void Edit_DataGridPro()
        {
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                string Sqlexcute = "select distinct 基础信息_部门编号.部门名称 , 批示标记 ";
				Sqlexcute+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记 ";
				Sqlexcute+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
				Sqlexcute+=" and 协同办公_考勤登记.批示标记<>'2'";
				// Text columns go through SqlText, while dates are inserted as DateTime.ToString
				// text for the server to compare.
				Sqlexcute+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",SqlText(DTable.Rows[i][0].ToString()));
				Sqlexcute+=string.Format(" and 基础信息_员工编号.员工姓名='{0}'",SqlText(DTable.Rows[i][1].ToString()));
				Sqlexcute+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",SqlText(DTable.Rows[i][2].ToString()));
				Sqlexcute+=string.Format(" and 协同办公_考勤登记.开始日期='{0}'",DTable.Rows[i][3].ToString());
				Sqlexcute+=string.Format(" and 协同办公_考勤登记.结束日期='{0}'",DTable.Rows[i][4].ToString());
				Sqlexcute+=" and 协同办公_考勤登记.考勤登记类型='2' order by 部门名称";

                DBZenberia db = new DBZenberia();
                db.ExecuteSelectCommand(Sqlexcute, "销售订单_地区商品");

				Table = db.theDataSet.Tables["销售订单_地区商品"];

                // Trace: 状态 "1" with flag "0" gives "请假申请" and with flag "1" gives "现行", while any
                // other flag leaves the bound text. 状态 "2" with flag "3" gives "已销假" and otherwise
                // "销假申请". Any other 状态 gives "无".
                if (DTable.Rows[i][5].ToString() == "1")
                {
					// An empty flag ends the whole method, so later rows keep their bound 状态 text.
					// A lookup that returns no rows throws at Rows[0].
					if(Table.Rows[0][1].ToString()==""||Table.Rows[0][1].ToString()==null)
					{
						return ;
					}
					else
					switch(Table.Rows[0][1].ToString())
					{
						case "0":
							((TableCell)DataGridPro1.theDataGrid.Items[i].Cells[5]).Text="请假申请" ;
							break;
						case "1":
							((TableCell)DataGridPro1.theDataGrid.Items[i].Cells[5]).Text="现行" ;
							break;
					}

                }
                else
                    if (DTable.Rows[i][5].ToString() == "2")
                    {
						
						if(Table.Rows[0][1].ToString()=="3")
						{
							((TableCell)DataGridPro1.theDataGrid.Items[i].Cells[5]).Text="已销假";
						}
						else
							((TableCell)DataGridPro1.theDataGrid.Items[i].Cells[5]).Text="销假申请";
                    }
                    else
						((TableCell)DataGridPro1.theDataGrid.Items[i].Cells[5]).Text="无";
            }
        }
		/// <summary>
		/// After binding, aligns every cell of every item to center.
		/// </summary>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count;i++)
            {
                for(int j = 0;j < DataGridPro1.theDataGrid.Columns.Count;j++)
                {
                    DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
                }
            }
		}
		#region DataGridPro1_OnSelectionChanged
		/// <summary>
		/// Copies the first selected row into session for the action events and submits the top
		/// frame.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid , bool[] arr_bSelection ,int iMouseClickedRowIndex)   
		{
			string [] message=new string[5];
			int selects=DataGridPro1.GetFirstSelectedItemIndex();
            // Index -1 means nothing is selected; the selection is cleared and the top frame is
            // submitted with no Event.
            if (selects == -1)
            {
                Session["Selection"] = null;
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].attend_top");
                return;
            }
			message[0]=((TableRow)DataGridPro1.theDataGrid.Items[selects]).Cells[0].Text;
			message[1]=((TableRow)DataGridPro1.theDataGrid.Items[selects]).Cells[1].Text;
			message[2]=((TableRow)DataGridPro1.theDataGrid.Items[selects]).Cells[2].Text;
			// Cells 3 and 4 hold {0:d} short-date text, which the action queries later compare
			// against 开始日期 and 结束日期.
			message[3]=((TableRow)DataGridPro1.theDataGrid.Items[selects]).Cells[3].Text;
			message[4]=((TableRow)DataGridPro1.theDataGrid.Items[selects]).Cells[4].Text;
			Session.Add("Selection",message);
			// Turns the cell 5 label into a code: "请假申请" becomes 10, "现行" 11, "已销假" 23 and "销假申请"
			// 21, while "无" passes through unchanged.
			Session.Add("Toolbarleave",((TableRow)DataGridPro1.theDataGrid.Items[selects]).Cells[5].Text.Replace("请假申请","10").Replace("现行","11").Replace("已销假","23").Replace("销假申请","21"));   // 随着请假申请栏目的确定而做修改
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].attend_top",@"attend_top.aspx?Event=leave");
		}
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// base.OnInit raises Init, which runs attend_main_leave_Init, subscribed just above,
			// so the grid columns exist before Page_Load binds data.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.WorkSyntax.TextChanged += new System.EventHandler(this.WorkSyntax_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.attend_main_leave_Init);
		}
		#endregion

		/// <summary>
		/// Adds six BoundColumns whose header and DataField are the result column names produced by
		/// the listing queries' aliases. Columns 3 and 4 use {0:d} so the two dates show as short
		/// dates.
		/// </summary>
		private void attend_main_leave_Init(object sender, System.EventArgs e)
		{
			// 实例化DataGridPro1, 并加列头数组
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// One width per bound column, six in all.
			this.DataGridPro1.szColumnsWidth="100,100,100,100,100,100";
			strShowFields = new string [6];
			strShowFields[0]="部门";
			strShowFields[1]="姓名";
			strShowFields[2]="销假原因";
			strShowFields[3]="开始日期";
			strShowFields[4]="结束日期";
			strShowFields[5]="申请类型";
			if(strShowFields!=null)
			{
				for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
				{
					BoundColumn bc=new BoundColumn();
					bc.HeaderText=strShowFields[i];
					if(i==4||i==3)
					{
						bc.DataFormatString="{0:d}";
					}
					bc.DataField=strShowFields[i];
					DataGridPro1.theDataGrid.Columns.Add(bc);
				}
			}
		}

		private void WorkSyntax_TextChanged(object sender, System.EventArgs e)
		{
			
		}
	}
}
