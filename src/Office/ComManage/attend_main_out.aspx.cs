/*
 * Code-behind for a page that lists rows of 协同办公_考勤登记 with 考勤登记类型 '1' in a DataGridPro grid,
 * joined to the staff and department tables, and acts on them by the query-string Event value. A
 * grid selection stores the row's five visible cells in Session["Selection"] and submits the top
 * frame's form. A later request with Event=Sanction, NoSanction or delete reads that array to find
 * the record's 顺序编号 before updating or deleting it. Sanction and NoSanction then insert a
 * 协同办公_短信息表 row addressed to the record's owner. Filter, Search and ShowAll rebind the grid and
 * then rewrite the status column into display text.
 */
namespace brametra.Office.ComManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	public class attend_main_out : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the six column names (header and DataField) during Init, and the six select
		/// expressions, each aliased to those same names, in the Show methods.
		/// </summary>
		protected string[] strShowFields;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; it is opened only for the reader
		/// in the Filter and Search paths.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection (System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		protected System.Data.DataTable theDTable = new System.Data.DataTable();
		protected System.Data.DataTable theDTable1 = new System.Data.DataTable();
		/// <summary>
		/// Shared result table: the Show methods fill it with the grid's rows, which
		/// Edit_DataGridPro reads by row index; Sanction/NoSanction fill it with the record's 顺序编号
		/// and 用户帐号, which DealwithMessage reads.
		/// </summary>
		protected System.Data.DataTable DTable = new System.Data.DataTable();
		/// <summary>
		/// Carries the message text: it is cleared on the first load, set by the
		/// Sanction/NoSanction handlers, and read by DealwithMessage.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox WorkSyntax;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//初始化相应的数据

			if (!IsPostBack)
			{
				// On the first request the grid is filled and any earlier selection and message
				// text are cleared before the query string is checked.
				ShowAll();
                Session["Selection"]=null;           
                WorkSyntax.Text="";
            }

            // When an Event value is present it runs after the first-load block, so on a first
            // request with an Event the grid can be bound twice.
            if (Request.QueryString["Event"] != null)
			{
			    switch(Request.QueryString["Event"].ToString())
			    {
					// For the two approval events the message step must follow the handler,
					// because it reads the recipient from the DTable that the handler just filled.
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
                    case "delete":
						DeleteAnnal();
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
				// Resets the form's action to the page URL without the query string, so the next
				// postback from this form does not repeat the Event.
				JSUtil.ExecuteBlock(this,"attend_main_out.action='attend_main_out.aspx'");
			}
			
		}

        /// <summary>
        /// Deletes the selected record, which must have 状态 other than '1'. Session["Selection"]
        /// must hold the five-cell array; if it is null the cast and index throw. The lookup must
        /// also return at least one row, or Rows[0] throws.
        /// </summary>
        private void DeleteAnnal()
        {
            string strSQL="";

            strSQL=" select distinct 顺序编号 ";
            strSQL+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
            strSQL+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
            strSQL+=" and 协同办公_考勤登记.考勤登记类型='1' ";
            // Selection indices follow grid column order: 0 department, 1 name, 2 reason, 3 start
            // time, 4 expected return time.
            strSQL+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",((string[])Session["Selection"])[0].ToString());
            strSQL+=string.Format(" and 基础信息_员工编号.员工姓名='{0}'",((string[])Session["Selection"])[1].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",((string[])Session["Selection"])[2].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲出发时间='{0}'",((string[])Session["Selection"])[3].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲归来时间='{0}'",((string[])Session["Selection"])[4].ToString());
            strSQL+=" and 状态<>'1'";
			DBZenberia DBZenberia1 =new DBZenberia();

            DBZenberia1.ExecuteSelectCommand(strSQL,"销售订单_地区商品");
            DTable=DBZenberia1.theDataSet.Tables["销售订单_地区商品"];

            strSQL =" delete from 协同办公_考勤登记 ";
            // Only the first matching 顺序编号 is deleted, even if several records share all five
            // values.
            strSQL+=string.Format(" where 顺序编号='{0}'",DTable.Rows[0][0].ToString());

            DBZenberia DBZenberia2 =new DBZenberia();

            DBZenberia2.ExecuteSelectCommand (strSQL,"销售订单_地区商品");

        }

        /// <summary>
        /// Inserts one message of type "3" from Session["uid"] to DTable.Rows[0][1], with
        /// WorkSyntax.Text as the content and the server's current time as the send time. It is
        /// valid only right after EventDealWithSanction or EventDealWithNoSanction, whose query
        /// puts 用户帐号 in column 1.
        /// </summary>
        private void DealwithMessage()
        {
            //得到发送者和接收者
            string strFrom=Session["uid"].ToString();
            string strTo=DTable.Rows[0][1].ToString();
            string strMessageType="3";

            DBZenberia DBZenberiaObj1=new DBZenberia();
            string strSQL;
            strSQL="INSERT INTO  协同办公_短信息表 (发送者,接受者,短信类型,短信内容,发送时间) values ('{0}','{1}','{2}','{3}','{4}')";
            strSQL=string.Format(strSQL,strFrom,strTo,strMessageType,WorkSyntax.Text.ToString(),System.DateTime.Now.ToString());
            DBZenberiaObj1.ExecuteInsertCommand(strSQL);
        }


        /// <summary>
        /// Finds the selected record with 状态 '1' and sets its 批示标记 to '2'. The list queries exclude
        /// '2', so the record drops out of the grid on the next ShowAll. The text left in
        /// WorkSyntax becomes the message body.
        /// </summary>
        private void EventDealWithNoSanction()
        {
            DBZenberia DBZenberia1 = new DBZenberia();
            string strSQL=" select distinct 顺序编号,协同办公_考勤登记.用户帐号  from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
            strSQL+=string.Format(" where 基础信息_员工编号.员工姓名='{0}' ",((string[])Session["Selection"])[1].ToString());
            strSQL+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",((string[])Session["Selection"])[0].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",((string[])Session["Selection"])[2].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲出发时间='{0}'",((string[])Session["Selection"])[3].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲归来时间='{0}'",((string[])Session["Selection"])[4].ToString());
            strSQL+=" and 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号";
            strSQL+=" and 协同办公_考勤登记.状态='1'";
            strSQL+=" and 协同办公_考勤登记.考勤登记类型='1'";

            DBZenberia1.ExecuteSelectCommand(strSQL,"协同办公_考勤登记");
            DTable=DBZenberia1.theDataSet.Tables["协同办公_考勤登记"];

            DBZenberia DBZenberia2 = new DBZenberia();
            strSQL=" update 协同办公_考勤登记  set 批示标记='2' ";
            strSQL+=string.Format(" where 顺序编号='{0}'",DTable.Rows[0][0].ToString());
            // The UPDATE runs through ExecuteSelectCommand; only the first matching 顺序编号 is
            // changed.
            DBZenberia2.ExecuteSelectCommand(strSQL,"协同办公_考勤登记");
            WorkSyntax.Text="请假未批准";
        }

        /// <summary>
        /// Same lookup as the NoSanction handler, but it sets 批示标记 to '1', which keeps the record
        /// in the list, and it leaves a different message text.
        /// </summary>
        private void EventDealWithSanction()
        {
            DBZenberia DBZenberia1 = new DBZenberia();
            string strSQL=" select distinct 顺序编号,协同办公_考勤登记.用户帐号 from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记 ";
            strSQL+=string.Format(" where 基础信息_员工编号.员工姓名='{0}' ",((string[])Session["Selection"])[1].ToString());
            strSQL+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",((string[])Session["Selection"])[0].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",((string[])Session["Selection"])[2].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲出发时间='{0}'",((string[])Session["Selection"])[3].ToString());
            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲归来时间='{0}'",((string[])Session["Selection"])[4].ToString());
            strSQL+=" and 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号";
            strSQL+=" and 协同办公_考勤登记.状态='1'";
            strSQL+=" and 协同办公_考勤登记.考勤登记类型='1'";

            DBZenberia1.ExecuteSelectCommand(strSQL,"协同办公_考勤登记");
            DTable=DBZenberia1.theDataSet.Tables["协同办公_考勤登记"];

            DBZenberia DBZenberia2 = new DBZenberia();
            strSQL=" update 协同办公_考勤登记 set 批示标记='1' ";
            strSQL+=string.Format(" where 顺序编号='{0}'",DTable.Rows[0][0].ToString());
            DBZenberia2.ExecuteSelectCommand(strSQL,"协同办公_考勤登记");
            WorkSyntax.Text="请假已批准";
        }


		/// <summary>
		/// Filters the list with the expression in Session["EventArg"] and returns early when there
		/// is none. The expression is passed through DBUtil.ParameterizeFilter and the returned
		/// text is appended inside "and (...)".
		/// </summary>
		private void ShowFilterResult()
		{
			if (Session["EventArg"] == null)
				return;
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection =this.sqlConnection1;
			strShowFields = new string[6];
            strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
            strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
            strShowFields[2]="协同办公_考勤登记.处理事宜 as  外出原因";
            strShowFields[3]="协同办公_考勤登记.外出欲出发时间 as 外出时间";
            strShowFields[4]="协同办公_考勤登记.外出欲归来时间 as 预计归来时间";
            strShowFields[5]="协同办公_考勤登记.状态 as 申请类型";
            cmd.CommandText="select "+strShowFields[0];
			// GetUpperBound(0) is 5, so this loop appends entries 1 to 5 after entry 0, giving
			// "select e0,e1,e2,e3,e4,e5".
			for (int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+strShowFields[i];
			}
            cmd.CommandText+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
            cmd.CommandText+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
            cmd.CommandText+=" and 协同办公_考勤登记.考勤登记类型='1'";
            cmd.CommandText+=" and 协同办公_考勤登记.批示标记<>'2'";
            cmd.CommandText=cmd.CommandText+"and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd)+")";

            string strSQL=cmd.CommandText;
			System.Data.SqlClient.SqlDataReader dreader; 

			sqlConnection1.Open();
			// A malformed filter fails here. The connection is closed and an alert is shown, but
			// the grid is not rebound and Session["EventArg"] stays set.
			try
			{
				dreader = cmd.ExecuteReader();
			}
			catch
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			DBZenberia DBZenberia1 = new DBZenberia();

			// The same filter is passed through ParameterizeFilter with DBZenberia1's select
			// command before strSQL is run again to fill DTable. strSQL already holds the text
			// from the first call.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),DBZenberia1.theSqlSelectCommand);
			DBZenberia1.ExecuteSelectCommand (strSQL,"销售订单_地区商品");
			DTable=DBZenberia1.theDataSet.Tables["销售订单_地区商品"];

            
			// The reader is bound while the connection is still open, and it is closed only after
			// DataBind has read it.
			ShowDataGrid(dreader);
			dreader.Close();
			Session["EventArg"]=null;
			this.sqlConnection1.Close();

            // Runs after DTable is filled from the same SQL as the reader, so DTable's row i
            // matches grid item i.
            Edit_DataGridPro();
		}

		/// <summary>
		/// Free-text search. Session["EventArg"] is matched with LIKE '%text%' against the
		/// department, name, reason, both times and 状态, and any one match selects the row.
		/// </summary>
		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			strShowFields = new string[6];
            strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
            strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
            strShowFields[2]="协同办公_考勤登记.处理事宜 as  外出原因";
            strShowFields[3]="协同办公_考勤登记.外出欲出发时间 as 外出时间";
            strShowFields[4]="协同办公_考勤登记.外出欲归来时间 as 预计归来时间";
            strShowFields[5]="协同办公_考勤登记.状态 as 申请类型";

			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection =this.sqlConnection1;
            cmd.CommandText="select "+strShowFields[0];
			for (int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+strShowFields[i];
			}
            cmd.CommandText+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
            cmd.CommandText+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
            cmd.CommandText+=" and 协同办公_考勤登记.考勤登记类型='1'";
            cmd.CommandText+=" and 协同办公_考勤登记.批示标记<>'2'";
            cmd.CommandText+=" and ( ";
            // Each quote in the search text is doubled before it is wrapped, so the input a'b
            // becomes '%a''b%'.
            cmd.CommandText=cmd.CommandText+" 基础信息_部门编号.部门名称 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
            cmd.CommandText=cmd.CommandText+"基础信息_员工编号.员工姓名 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
            cmd.CommandText=cmd.CommandText+"协同办公_考勤登记.处理事宜 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
            // Times are compared as their style-120 text, "yyyy-mm-dd hh:mi:ss" (19 characters),
            // so part of a date or time can match.
            cmd.CommandText=cmd.CommandText+"convert(nvarchar(19),协同办公_考勤登记.外出欲出发时间,120) like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
            cmd.CommandText=cmd.CommandText+"convert(nvarchar(19),协同办公_考勤登记.外出欲归来时间,120) like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
            cmd.CommandText=cmd.CommandText+"协同办公_考勤登记.状态  like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' )";

            string strSQL=cmd.CommandText;
			System.Data.SqlClient.SqlDataReader dreader;

			sqlConnection1.Open();
			try
			{
				dreader = cmd.ExecuteReader();
			}
			catch
			{
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}

			DBZenberia DBZenberia1 = new DBZenberia();

			DBZenberia1.ExecuteSelectCommand (strSQL,"销售订单_地区商品");
			DTable=DBZenberia1.theDataSet.Tables["销售订单_地区商品"];

			ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
			Session["EventArg"]=null;
			
            Edit_DataGridPro();
		}


		/// <summary>
		/// DataReader overload: the grid reads the rows during DataBind, so the caller keeps the
		/// reader and connection open until this returns.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			this.DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();
		}


		/// <summary>
		/// Lists every matching record with 批示标记 other than '2'. The SELECT uses distinct, so rows
		/// identical in all six columns appear once, and the same table fills both DTable and the
		/// grid.
		/// </summary>
		private void ShowAll()
		{
			strShowFields = new string[6];
            strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
            strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
            strShowFields[2]="协同办公_考勤登记.处理事宜 as  外出原因";
            strShowFields[3]="协同办公_考勤登记.外出欲出发时间 as 外出时间";
            strShowFields[4]="协同办公_考勤登记.外出欲归来时间 as 预计归来时间";
            strShowFields[5]="协同办公_考勤登记.状态 as 申请类型";

            string strSQL="select distinct "+strShowFields[0];
            for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strShowFields[i];
			}

            strSQL+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
            strSQL+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
            strSQL+=" and 协同办公_考勤登记.考勤登记类型='1'";
            strSQL+=" and 协同办公_考勤登记.批示标记<>'2'";

			DBZenberia DBZenberia1 = new DBZenberia();

			DBZenberia1.ExecuteSelectCommand (strSQL,"销售订单_地区商品");
			DTable=DBZenberia1.theDataSet.Tables["销售订单_地区商品"];

			ShowDataGrid(DBZenberia1.theDataSet.Tables["销售订单_地区商品"]);
            Edit_DataGridPro();
		}




        #region # 改进关键函数
        /// <summary>
        /// Turns the 申请类型 column into text for each grid row: "1" becomes 现行在外, "2" becomes 外出归来,
        /// and any other value becomes 出外申请. DTable must have at least as many rows as the grid, in
        /// the same order.
        /// </summary>
        private void Edit_DataGridPro()
        {

            for(int irow=0;irow<this.DataGridPro1.theDataGrid.Items.Count;irow++)
            {
                string strSQL="select distinct 批示标记 ";
                
                strSQL+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
                strSQL+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
                            strSQL+=" and 协同办公_考勤登记.考勤登记类型='1'";
                            strSQL+=" and 协同办公_考勤登记.批示标记<>'2'";
                            strSQL+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",DTable.Rows[irow][0].ToString().Replace("'","''"));
                            strSQL+=string.Format(" and 基础信息_员工编号.员工姓名='{0}'",DTable.Rows[irow][1].ToString().Replace("'","''"));
                            strSQL+=string.Format(" and 协同办公_考勤登记.处理事宜='{0}'",DTable.Rows[irow][2].ToString().Replace("'","''"));
                            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲出发时间='{0}'",DTable.Rows[irow][3].ToString().Replace("'","''"));
                            strSQL+=string.Format(" and 协同办公_考勤登记.外出欲归来时间='{0}'",DTable.Rows[irow][4].ToString().Replace("'","''"));
                

                DBZenberia DBZenberia1 = new DBZenberia();
                DBZenberia1.ExecuteSelectCommand (strSQL,"销售订单_地区商品");
                theDTable=DBZenberia1.theDataSet.Tables["销售订单_地区商品"];

                if(DTable.Rows[irow][5].ToString()=="1")
                    DataGridPro1.theDataGrid.Items[irow].Cells[5].Text="现行在外";
                else
                    if(DTable.Rows[irow][5].ToString()=="2")
                        DataGridPro1.theDataGrid.Items[irow].Cells[5].Text="外出归来";
                    else
                        DataGridPro1.theDataGrid.Items[irow].Cells[5].Text="出外申请";


            }
        }
        #endregion


        #region # 关键函数
		/// <summary>
		/// DataTable overload: binds the table, then sets TEXT-ALIGN center on every cell of every
		/// column.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
            this.DataGridPro1.DataSource= DT;
            this.DataGridPro1.DataBind();

			for(int irow=0;irow<this.DataGridPro1.theDataGrid.Items.Count;irow++)
				for(int icol=0;icol<this.DataGridPro1.theDataGrid.Columns.Count;icol++)
                    DataGridPro1.theDataGrid.Items[irow].Cells[icol].Style.Add("TEXT-ALIGN","center");
		}
        #endregion


        #region # 事件dealwith函数
		/// <summary>
		/// Runs on a grid selection. With no row selected (-1) it clears the selection and submits
		/// the top frame's form without an event. Otherwise it copies cells 0 to 4 into
		/// Session["Selection"] for the handlers and submits the top frame with Event=out.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
        {
            string[] sa = new String[5];
            //取得最近一次被选中的行的序号
            int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
            if(iSelectedIndex==-1)
            {
                Session.Contents["Selection"] =null;
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].attend_top");
                return;
            }
            sa[0] = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0].Text;
            sa[1] = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[1].Text;
            sa[2] = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[2].Text;
            sa[3] = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[3].Text;
            sa[4] = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[4].Text;

            
            // Reverses the display mapping into a code, so 出外申请 becomes "0", 现行在外 "1" and 外出归来
            // "2"; Session.Add replaces any earlier value.
            Session.Add("Toolbarout",DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[5].Text.Replace("出外申请","0").Replace("现行在外","1").Replace("外出归来","2"));

            //取得用户在datagridpro中所选中的行的内容，并且将送至根据更新按钮页面中去。
            Session.Add("Selection",sa);
            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].attend_top","attend_top.aspx?Event=out");
        }
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit, because base.OnInit raises Init,
			// and the handler that adds the grid columns is attached in InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.WorkSyntax.TextChanged += new System.EventHandler(this.TextBox1_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.attend_main_out_Init);

		}
		#endregion
		#region initail函数
		/// <summary>
		/// Adds one bound column per name, with header and DataField equal to it. These names must
		/// match the "as" aliases in the list queries, and their order sets the cell indices that
		/// later code reads.
		/// </summary>
		private void attend_main_out_Init(object sender, System.EventArgs e)
		{
            this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
            // Six widths, one for each of the six columns added below.
            this.DataGridPro1.szColumnsWidth="100,100,100,100,100,100";
			strShowFields = new string[6];
            strShowFields[0]="部门";
            strShowFields[1]="姓名";
            strShowFields[2]="外出原因";
            strShowFields[3]="外出时间";
            strShowFields[4]="预计归来时间";
            strShowFields[5]="申请类型";
            for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bc=new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText=strShowFields[i];
				bc.DataField=strShowFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);	
			}
            
		}

		#endregion

        private void TextBox1_TextChanged(object sender, System.EventArgs e)
        {
        
        }

    }
}
