/*
 * Shows an attendance summary grid built from clock records whose 上下班登记次序 is '1', joined to
 * employees and departments. At Init the first row of the 协同办公_排班设置 schedule table decides the
 * grid columns: department, name, the count columns and a date. On load the grid is bound by
 * ShowAll, ShowFilterResult or ShowSearchResult. ShowAllAccount then re-queries the same rows, and
 * Count fills in each row's counts and date. The query string Event picks the action: showing all,
 * filtering or searching with Session["EventArg"], or deleting the day of records named by
 * Session["Selection"], which the grid click handlers write.
 */
namespace brametra.Office.ComManage 
{
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System;
	using System.Configuration;

	/// <summary>
	///		attend_main_attend 的摘要说明。
	/// </summary>
	public class attend_main_attend : System.Web.UI.Page
	{
		/// <summary>
		/// Result of DeleteAll's lookup; only the account in its first row is used.
		/// </summary>
		protected DataTable  DTable = new DataTable();
		/// <summary>
		/// Schedule row that Count reads for each slot's type flag and baseline time.
		/// </summary>
		protected DataTable  Table1 = new DataTable();
		/// <summary>
		/// Shared by ListHead, which fills it with the schedule for Init, and Count, which clears
		/// it and replaces it with one account's records for one day.
		/// </summary>
		protected DataTable  Table = new DataTable();
		/// <summary>
		/// Account and time list from ShowAllAccount; its row index is also the grid row index that
		/// Count writes to.
		/// </summary>
		protected DataTable  Tablew = new DataTable();
		/// <summary>
		/// Schedule that each show method reloads to rebuild the select list.
		/// </summary>
		protected DataTable  TableL = new DataTable();
		protected DataTable  TableShow = new DataTable();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request, not only the first, so grid events raised by
			// a postback reach them.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
		    // A first request that also carries Event binds all rows here and then rebinds through
		    // the Event handler below.
		    if(!Page.IsPostBack)
		    {
                ShowAll();
		    }
		    if(Request.QueryString["Event"] != null)
		    {
		        switch(Request.QueryString["Event"].ToString())
		        {
                    case "delete":
                        // Removes the selected employee's records for the selected day, then
                        // rebinds the full list.
                        DeleteAll();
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
                    default:
                        break;
		        }
		        // Points the form back at the page without a query string, so a later postback
		        // does not repeat the Event action.
		        JSUtil.ExecuteBlock(this, "attend_main_attend.action='attend_main_attend.aspx'");
		    }            
		}

        private void DeleteAll()
        {
            // Session["Selection"] is the three-item array from the grid handlers: department,
            // name and date-cell text. Only the text before the first space is used as the day.
            string str = ((string[])(Session["Selection"]))[2].ToString();            
            string sdate = str.Split(' ')[0];
            // Day window; the comparisons below use strict > and <.
            DateTime starttime = DateTime.Parse(sdate + " 00:00:00");
            DateTime endtime = DateTime.Parse(sdate + " 23:59:59");                                

            // Finds the account whose department name and employee name match the selection and
            // that has order-1 records that day. Single quotes in the names are doubled.
            string strWhere00 ="select  协同办公_上下班登记.用户帐号 ";
            strWhere00 +="  from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_上下班登记 ";
            strWhere00 +=" where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            strWhere00 +=string.Format(" and 基础信息_部门编号.部门名称='{0}'",((string[])(Session["Selection"]))[0].ToString().Replace("'","''"));
            strWhere00 +=string.Format(" and 基础信息_员工编号.员工姓名='{0}'",((string[])(Session["Selection"]))[1].ToString().Replace("'","''"));
            strWhere00 +=string.Format(" and 上下班登记时间>'{0}'",starttime.ToString());
            strWhere00 +=string.Format(" and 上下班登记时间<'{0}'",endtime.ToString());
            strWhere00 +=" and 上下班登记次序='1' order by 上下班登记时间 ";
            DBZenberia dbSearch0 =new DBZenberia();
            dbSearch0.ExecuteSelectCommand (strWhere00,"销售订单_地区商品");
            DTable=dbSearch0.theDataSet.Tables["销售订单_地区商品"];
            // No matching account means nothing is deleted.
            if(DTable.Rows.Count<1)
                return;

            // Deletes every record of the first account found within the day, whatever its order.
            // The statement is run through ExecuteSelectCommand.
            string strWhere01 ="delete from 协同办公_上下班登记 ";
            strWhere01 +=string.Format(" where 用户帐号='{0}'" ,DTable.Rows[0][0].ToString().Replace("'","''"));
            strWhere01 +=string.Format(" and 上下班登记时间>'{0}'",starttime.ToString());
            strWhere01 +=string.Format(" and 上下班登记时间<'{0}'",endtime.ToString());
            DBZenberia dbSearch01 =new DBZenberia();
            dbSearch01.ExecuteSelectCommand (strWhere01,"销售订单_地区商品");
        }

        private void ShowFilterResult()
        {
            // Filter and search need the argument in Session["EventArg"]; without it the method
            // returns without rebinding.
            if (Session["EventArg"] == null)
                return;
            SqlCommand myCommand = new SqlCommand();//声明一个SqlCommand类的MyCommand实例
            System.Data.SqlClient.SqlDataReader dr;
            string strWhere = "";
            
            //操作命令使用的连接
            myCommand.Connection = sqlConnection1;
            //操作的语句
            myCommand.CommandText = "select "+strShowFields[0];
            for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
                myCommand.CommandText = myCommand.CommandText +","+strShowFields[i];

            // The first schedule row must exist, because its columns from index 7 on drive the
            // select list.
            strWhere=" select * from 协同办公_排班设置 ";
            DBZenberia dbSearch3 =new DBZenberia();
            dbSearch3.ExecuteSelectCommand (strWhere,"协同办公_排班设置");
            TableL=dbSearch3.theDataSet.Tables["协同办公_排班设置"];
            int strlength=5;
            // Looks at columns 7, 9 and 11 (i = 0, 2, 4). When the test holds, seven fields are
            // built, otherwise five.
            for(int i=0;i<6;i++)
            {
                if(i==1||i==3||i==5)
                    continue;
                if(TableL.Rows[0][i+7]!=null||TableL.Rows[0][i+7].ToString()!="")
                {
                    strlength=7;
                    break;
                }
            }
            strShowFields = new string[strlength];
            strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
            strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
            int R=2;
            int j=2;
            // With seven fields, R takes 2 and 3, reads schedule columns 9 and 10, and fills slots
            // 2–5 in pairs. Each slot is "[alias]='未登记'", which returns that literal as a
            // placeholder for Count to overwrite. The alias is built the same way as the Init
            // header, so the bound DataField matches. For example, the value "1" gives [上班迟到(次数)]
            // and [上班未登记(次数)].
            while (R<strlength-3)
            {
                strShowFields[j]="["+TableL.Rows[0][R+7].ToString().Replace("1","上班迟到").Replace("2","下班早退")+"(次数)]='未登记'";
                j++;
                strShowFields[j]="["+TableL.Rows[0][R+7].ToString().Replace("1","上班未登记").Replace("2","下班未登记")+"(次数)]='未登记'";
                R++;			
                j++;
            }
            // The date goes last, matching the last cell that Count writes.
            strShowFields[strlength-1]="协同办公_上下班登记.上下班登记时间 as 日期 ";
            myCommand.CommandText="select distinct "+strShowFields[0];
            for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
                myCommand.CommandText = myCommand.CommandText +","+strShowFields[i];
            myCommand.CommandText +="  from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_上下班登记 ";
            myCommand.CommandText +=" where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            myCommand.CommandText +=" and 上下班登记次序='1'  ";
            // DBUtil.ParameterizeFilter turns the stored filter text into a condition on this
            // command. The ordering by time matches ShowAllAccount, so the rows line up.
            myCommand.CommandText = myCommand.CommandText +"and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myCommand)+") order by 上下班登记时间";
            
            sqlConnection1.Open();
            
            // If execution fails, for example on a malformed filter, the user gets an alert and
            // the grid is not rebound.
            try 
            {
                dr = myCommand.ExecuteReader(); 
            }
            catch
            {
                JSUtil.Alert(this,"筛选字符串格式错误！");
                return;
            }
            // Binds the reader, then ShowAllAccount fills counts into the rows just bound.
            ShowDataGrid(dr);
            dr.Close();
            sqlConnection1.Close();
            ShowAllAccount();
        }
        
        private void ShowSearchResult()
        {
            if (Session["EventArg"] == null)
                return;
            SqlCommand myCommand = new SqlCommand();//声明一个SqlCommand类的MyCommand实例
            System.Data.SqlClient.SqlDataReader dr;
            
            
            //操作命令使用的连接
            myCommand.Connection = sqlConnection1;
            string strWhere="";
            strWhere=" select * from 协同办公_排班设置 ";
            DBZenberia dbSearch3 =new DBZenberia();
            dbSearch3.ExecuteSelectCommand (strWhere,"协同办公_排班设置");
            TableL=dbSearch3.theDataSet.Tables["协同办公_排班设置"];
            int strlength=5;
            for(int i=0;i<6;i++)
            {
                if(i==1||i==3||i==5)
                    continue;
                if(TableL.Rows[0][i+7]!=null||TableL.Rows[0][i+7].ToString()!="")
                {
                    strlength=7;
                    break;
                }
            }
            strShowFields = new string[strlength];
            strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
            strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
            int R=2;
            int j=2;
            while (R<strlength-3)
            {
                strShowFields[j]="["+TableL.Rows[0][R+7].ToString().Replace("1","上班迟到").Replace("2","下班早退")+"(次数)]='未登记'";
                j++;
                strShowFields[j]="["+TableL.Rows[0][R+7].ToString().Replace("1","上班未登记").Replace("2","下班未登记")+"(次数)]='未登记'";
                R++;			
                j++;
            }
            strShowFields[strlength-1]="协同办公_上下班登记.上下班登记时间 as 日期 ";
            //操作的语句
            myCommand.CommandText ="select distinct "+strShowFields[0];
            for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
                myCommand.CommandText = myCommand.CommandText +","+strShowFields[i];
            myCommand.CommandText +="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_上下班登记 ";
            myCommand.CommandText +=" where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            myCommand.CommandText +=" and 上下班登记次序='1'  ";
            myCommand.CommandText +=" and ( ";
            // Search matches the argument as a substring of the department or employee name,
            // passed as the @EventArg parameter.
            myCommand.CommandText = myCommand.CommandText + "基础信息_部门编号.部门名称  like '%'+@EventArg+'%' or ";
            myCommand.CommandText = myCommand.CommandText + "基础信息_员工编号.员工姓名  like '%'+@EventArg+'%' ) order by 上下班登记时间";
            myCommand.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
            
            sqlConnection1.Open();
            
            try 
            {
                dr = myCommand.ExecuteReader(); 
            }
            catch
            {
                JSUtil.Alert(this,"搜索字符串格式错误！");
                return;
            }
            ShowDataGrid(dr);
            dr.Close();
            sqlConnection1.Close();
            ShowAllAccount();
        }
        
        
        /// <summary>
        /// Binds a reader directly; unlike the DataTable overload, it does not center the cells.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
		{
            //绑定数据
            DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		
        /// <summary>
        /// Same select list as filter and search, with no extra condition. It runs through
        /// DBZenberia and is bound with centered cells.
        /// </summary>
        private void ShowAll()
        {
            string strWhere="";
            strWhere=" select * from 协同办公_排班设置 ";
            DBZenberia dbSearch3 =new DBZenberia();
            dbSearch3.ExecuteSelectCommand (strWhere,"协同办公_排班设置");
            TableL=dbSearch3.theDataSet.Tables["协同办公_排班设置"];
            int strlength=5;
            for(int i=0;i<6;i++)
            {
                if(i==1||i==3||i==5)
                    continue;
                if(TableL.Rows[0][i+7]!=null||TableL.Rows[0][i+7].ToString()!="")
                {
                    strlength=7;
                    break;
                }
            }
            strShowFields = new string[strlength];
            strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
            strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
            int R=2;
            int j=2;
            while (R<strlength-3)
            {
                strShowFields[j]="["+TableL.Rows[0][R+7].ToString().Replace("1","上班迟到").Replace("2","下班早退")+"(次数)]='未登记'";
                j++;
                strShowFields[j]="["+TableL.Rows[0][R+7].ToString().Replace("1","上班未登记").Replace("2","下班未登记")+"(次数)]='未登记'";
                R++;			
                j++;
            }
            strShowFields[strlength-1]="协同办公_上下班登记.上下班登记时间 as 日期 ";
            strWhere="select distinct "+strShowFields[0];
            for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
                strWhere = strWhere +","+strShowFields[i];
            strWhere +="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_上下班登记  ";
            strWhere +=" where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            strWhere +=" and 上下班登记次序='1' order by 上下班登记时间 ";
            DBZenberia dbSearch =new DBZenberia();
            dbSearch.ExecuteSelectCommand (strWhere,"销售订单_地区商品");
            ShowDataGrid(dbSearch.theDataSet.Tables["销售订单_地区商品"]);
            ShowAllAccount();
        }

        /// <summary>
        /// Lists account and clock time for each order-1 record under the same joins, ordering and
        /// Search or Filter condition as the grid query, so row yy here matches grid row yy.
        /// </summary>
        private void ShowAllAccount()
        {
            string strWhere="select distinct 基础信息_员工编号.用户帐号,上下班登记时间,基础信息_部门编号.部门名称,基础信息_员工编号.员工姓名";
            strWhere +="  from 基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_上下班登记 ";
            strWhere +=" where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";

            if(Request.QueryString["Event"] != null&&Request.QueryString["Event"].ToString()=="Search"&&Session["EventArg"]!=null)
            {
                strWhere = strWhere + " and (基础信息_部门编号.部门名称  like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
                strWhere = strWhere + " 基础信息_员工编号.员工姓名  like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' ) ";
                // Clearing EventArg makes the argument one-shot. A later Event request without a
                // new argument returns early from the search or filter method.
                Session["EventArg"]=null; 
            }
            DBZenberia dbSearch =new DBZenberia();
            // dbSearch is created first because the Filter case adds its parameters to
            // dbSearch.theSqlSelectCommand, which then runs the query.
            if(Request.QueryString["Event"] != null&&Request.QueryString["Event"].ToString()=="Filter"&&Session["EventArg"]!=null)
            {
                strWhere = strWhere + " and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dbSearch.theSqlSelectCommand)+")";
                Session["EventArg"]=null; 
            }
            
            strWhere +=" and 上下班登记次序='1' order by 上下班登记时间 ";
            dbSearch.ExecuteSelectCommand (strWhere,"销售订单_地区商品");
            Tablew=dbSearch.theDataSet.Tables["销售订单_地区商品"];
            // One Count call per row, using that row's clock time to pick the day.
            for(int yy=0;yy<Tablew.Rows.Count;yy++)
            {
                Count(yy,DateTime.Parse(Tablew.Rows[yy][1].ToString()));
            }
        }

        /// <summary>
        /// Counts late arrivals, missed clock-ins, early leaves and missed clock-outs for account
        /// row t on one day, and writes them into grid row t.
        /// </summary>
        private void Count(int t,DateTime date)
        {
            string sdate=date.ToShortDateString();            
            DateTime starttime=DateTime.Parse(sdate.ToString() + " 00:00:00");
            DateTime endtime=DateTime.Parse(sdate.ToString() + " 23:59:59");
            int numi=0;
            int numt=0;
            int numns=0;
            int numnx=0;
            
            string strWhere="";
            // All of the account's records that day, of any order.
            strWhere=" select * from 协同办公_上下班登记 ";
            strWhere +=string.Format(" where 用户帐号='{0}' " ,Tablew.Rows[t][0].ToString().Replace("'","''"));
            strWhere +=string.Format(" and 上下班登记时间<'{0}'",endtime.ToString());
            strWhere +=string.Format(" and 上下班登记时间>'{0}'",starttime.ToString());
            DBZenberia dbSearch1 =new DBZenberia();
            dbSearch1.ExecuteSelectCommand (strWhere,"销售订单_地区商品");
            Table.Clear();
            Table=dbSearch1.theDataSet.Tables["销售订单_地区商品"];

            // With no records, the row keeps its placeholder values.
            if(Table.Rows.Count<1)
                return;
            TableCell listItem;
            // The last cell gets the date part of the first record's column 3, replacing the full
            // timestamp.
            listItem=(TableCell)DataGridPro1.theDataGrid.Items[t].Cells[DataGridPro1.theDataGrid.Columns.Count-1];
            listItem.Text=Table.Rows[0][3].ToString().Split(' ')[0];


            strWhere=" select * from 协同办公_排班设置 ";
            DBZenberia dbSearch2 =new DBZenberia();
            dbSearch2.ExecuteSelectCommand (strWhere,"销售订单_地区商品");
            Table1=dbSearch2.theDataSet.Tables["销售订单_地区商品"];
            
            if(Table1.Rows.Count<1)
                return;
            

            // Record i is paired by position with schedule slot i: column i+9 holds its flag ("1"
            // for clock-in, "2" for clock-out) and column i+3 its baseline "HH:mm".
            for(int i=0;i<Table.Rows.Count;i++)
            {
                if(Table1.Rows[0][i+9].ToString()=="1")
                {
                    if(Table.Rows[i][3].ToString()==null)
                    {
                        numns++;
                    }
                    else
                    {
                        string time=Table.Rows[i][3].ToString().Split(' ')[1];
                        string basevalue=Table1.Rows[0][i+3].ToString();
                        // Clock-in is late when the hour is past the baseline, or the hour is
                        // equal and the minute string is greater. With baseline "09:00", 09:05
                        // counts as late and 09:00 does not.
                        if(int.Parse(time.ToString().Split(':')[0].ToString())>int.Parse(basevalue.ToString().Split(':')[0].ToString()))
                        {
                            numt++;
                        }
                        else
                        {
                            if(int.Parse(time.ToString().Split(':')[0].ToString())==int.Parse(basevalue.ToString().Split(':')[0].ToString()))
                            {
                                if(time.ToString().Split(':')[1].ToString().CompareTo(basevalue.ToString().Split(':')[1].ToString())>0)
                                {
                                    numt++;
                                }
                            }
                                
                        }
                    }
                }	
                if(Table1.Rows[0][i+9].ToString()=="2")
                {
                    if(Table.Rows[i][3].ToString()==null)
                    {
                        numnx++;
                    }
                    else
                    {
                        string time=Table.Rows[i][3].ToString().Split(' ')[1];
                        string basevalue=Table1.Rows[0][i+3].ToString();
                        // Clock-out is early when the hour is before the baseline, or the hour is
                        // equal and the minute is not later. With baseline "18:00", 18:00 counts
                        // as early and 18:01 does not.
                        if(int.Parse(time.ToString().Split(':')[0].ToString())<int.Parse(basevalue.ToString().Split(':')[0].ToString()))
                        {
                            numi++;
                        }
                        else
                        {
                            if(int.Parse(time.ToString().Split(':')[0].ToString())==int.Parse(basevalue.ToString().Split(':')[0].ToString()))
                            {
                                if(time.ToString().Split(':')[1].ToString().CompareTo(basevalue.ToString().Split(':')[1].ToString())<=0)
                                {
                                    numi++;
                                }
                            }
                        }
                    }

                }
                
            }
            // The body runs once, for abc = t, and only when t is inside the grid's item count.
            for(int abc=t;abc<=t&&abc<DataGridPro1.theDataGrid.Items.Count;abc++)
            {
				// Cells 2–5 follow Init's column order: late, clock-in missing, early leave,
				// clock-out missing. This holds when schedule columns 9 and 10 hold "1" and "2".
				for(int abd=2;abd<DataGridPro1.theDataGrid.Columns.Count;abd++)
                {
                    if(abd==2)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[abc]).Cells[abd].Text=numt.ToString();
                    }
                    if(abd==3)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[abc]).Cells[abd].Text=numns.ToString();
                    }
                    if(abd==4)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[abc]).Cells[abd].Text=numi.ToString();
                    }
                    if(abd==5)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[abc]).Cells[abd].Text=numnx.ToString();
                    }
                }
            }
        }

        // 获取数据表头
		private void ListHead()
        {
            // Loads the schedule into the shared Table that Init reads.
            string strWhere="";
            strWhere=" select * from 协同办公_排班设置 ";
            DBZenberia dbSearch2 =new DBZenberia();
            dbSearch2.ExecuteSelectCommand (strWhere,"协同办公_排班设置");
            Table=dbSearch2.theDataSet.Tables["协同办公_排班设置"];
        }

        // 处理数据
		private void ShowDataGrid(DataTable DT)
		{
            //绑定数据
			DataGridPro1.DataSource=DT;
            DataGridPro1.DataBind();
			// Centers every cell after binding.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
				  ((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j]).Style.Add("TEXT-ALIGN", "center");
				}
			}
			
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
            // The last column is the date cell.
            int count=DataGridPro1.theDataGrid.Columns.Count;
            string[] str=new string[3];            
            str[0]=((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text;
            str[1]=((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[1].Text;
            str[2]=((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[count-1].Text;

            // DeleteAll reads this array: department, name, date text.
            Session.Add("Selection",str);
            JSUtil.OpenDialog(this, "attend_main_wang.aspx", 430, 260);

		}
	
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			
            int count=DataGridPro1.theDataGrid.Columns.Count;
            string[] str=new string[3];
			// Uses the first selected row, not the clicked index.
			int num=DataGridPro1.GetFirstSelectedItemIndex();
			if(num==-1)
			{
				// With nothing selected, the stored selection is dropped and the top frame's form
				// is submitted without a new target URL.
				Session["Selection"]=null;
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].attend_top");
				return;
			}
            str[0]=((TableRow)DataGridPro1.theDataGrid.Items[num]).Cells[0].Text;
            str[1]=((TableRow)DataGridPro1.theDataGrid.Items[num]).Cells[1].Text;
            str[2]=((TableRow)DataGridPro1.theDataGrid.Items[num]).Cells[count-1].Text;
            Session.Add("Selection",str);
			
			//parent.frames[\"frame_top\"].attend_top 使用父窗口的一个叫attend_top的frame 操作，
			//attend_top是一个子窗口！                                                       
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].attend_top", "attend_top.aspx?Event=attend");
			
		}

		#region Web 窗体设计器生成的代码
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		public attend_main_attend()
		{
		}
		/// <summary>
		/// Used only by the filter and search readers, which open and close it per call.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Init fills this with header names; the show methods overwrite it with select
		/// expressions.
		/// </summary>
		protected String[] strShowFields;
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
		/// columns exist before Page_Load binds.
		/// </summary>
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
			Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.attend_main_attend_Init);
		}
		#endregion

		/// <summary>
		/// Builds the grid columns on every request from the schedule's first row.
		/// </summary>
		private void attend_main_attend_Init(object sender, System.EventArgs e)
		{
			ListHead();
			int strlength=5;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="80,50,100,100,100";

			for(int i=0;i<6;i++)
			{
				if(i==1||i==3||i==5)
					continue;
				if(Table.Rows[0][i+7]!=null||Table.Rows[0][i+7].ToString()!="")
				{
					strlength=7;
					// Seven widths for the seven-field layout, replacing the five set above.
					DataGridPro1.szColumnsWidth="80,50,100,100,100,100,100";
					break;
				}
			}
			strShowFields = new string[strlength];
			strShowFields[0]="部门";
			strShowFields[1]="姓名";
			int R=2;
			int j=2;
			while (R<strlength-3)
			{
				strShowFields[j]=Table.Rows[0][R+7].ToString().Replace("1","上班迟到").Replace("2","下班早退")+"(次数)";
				j++;
				strShowFields[j]=Table.Rows[0][R+7].ToString().Replace("1","上班未登记").Replace("2","下班未登记")+"(次数)";
				R++;			
				j++;
			}
			strShowFields[strlength-1]="日期";
			BoundColumn NewColumn;	
			// HeaderText and DataField are the same string, so each query's column aliases must
			// match these names exactly.
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				NewColumn=new BoundColumn();
				NewColumn.HeaderText=strShowFields[i];
				NewColumn.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(NewColumn);
			}           

		}

		/// <summary>
		/// Opens attend_main_wang.aspx through JSUtil.OpenIEWindow, with size arguments that differ
		/// from the double-click dialog.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			JSUtil.OpenIEWindow(this, "attend_main_wang.aspx", 380, 225, 100, 100);
		
		}

        
	}
}
