/*
 * Shows rows of 工艺路线_工序名称 in DataGridPro1 and carries out commands that the toolbar frame
 * phasename_top leaves in the session. phasename_main_Init rebuilds the grid columns from
 * Session["ShowFields"] during Init. Page_Load then either lists rows for Session["PhaseID"] on a
 * first request or, on a postback, dispatches on Session["Event"] to list, delete, search, filter,
 * export or print. Row selections go back to the toolbar as a comma-joined string in
 * Session["DataGridSelection"].
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	/// <summary>
	/// phasename_main 的摘要说明。
	/// </summary>
	public class phasename_main : System.Web.UI.Page
	{
		/// <summary>
		/// Every query method opens and closes this one connection itself.
		/// </summary>
		SqlConnection sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

        #region Web Form 设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent attaches phasename_main_Init before base.OnInit raises Init, so
            // the columns exist before Page_Load binds data.
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ID="phasename_main";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init+=new System.EventHandler(this.phasename_main_Init);
        }
        #endregion

        /// <summary>
        /// Binds straight from the open reader, so callers must call it before closing the reader
        /// and the connection.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            DataGridPro1.DataSource=dreader;
            DataGridPro1.DataBind();
        }
        //不是新查询打开时，加载
        private void ShowPart()
        {
            SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
            sqlCommand1.CommandText="select 工序名称,备注 from 工艺路线_工序名称 " ;
            // Session["PhaseID"] must already be set; Page_Load does this on the first request.
            // "firstload" matches only rows whose category is an empty string. An empty PhaseID
            // matches every row, and the IS NULL part adds the rows that LIKE '%' leaves out. Any
            // other value is a prefix: "01" becomes "01%", which also matches "0102".
            if(Session["PhaseID"].ToString()=="firstload")
            {
                sqlCommand1.CommandText+="  where 工序分类 LIKE  '' ";
            }
            else if(Session["PhaseID"].ToString().Length==0)
            {
                sqlCommand1.CommandText+="  where 工序分类 LIKE  '%' or 工序分类 IS NULL ";
            }
            else
            {
                sqlCommand1.CommandText+="  where 工序分类 LIKE @PhaseID ";
                sqlCommand1.Parameters.Add(new SqlParameter("@PhaseID",Session["PhaseID"].ToString()+"%"));
            }

			this.sqlConnection1.Open();
			SqlDataReader dreader;
            //可能输入的筛选条件不正确会导致执行不正确，所以要try
            try
            {
                dreader = sqlCommand1.ExecuteReader();
            }
            catch
            {
                // On a failed query the user gets an alert and nothing is bound.
                JSUtil.Alert(this,"筛选字符串格式错误！");
                return;
            }
				
			ShowDataGrid(dreader);

			dreader.Close();
			this.sqlConnection1.Close();
        }
        
        private void ShowSearchResult()
        {
            SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
            if(Session["ShowFields"]==null)
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }
            // ShowFields comes from phasename_main_Init, and EventArg holds the text typed on the
            // search page.
            string[] sa=(string[])Session["ShowFields"];

            sqlCommand1.CommandText="select "+sa[0] ;
            for(int i=1;i<=sa.GetUpperBound(0);i++)
            {
                sqlCommand1.CommandText=sqlCommand1.CommandText+","+sa[i];
            }
            sqlCommand1.CommandText+=" from 工艺路线_工序名称 " ;
            // With fields 工序名称 and 备注 and the term ab, the text becomes "select 工序名称,备注 from
            // 工艺路线_工序名称 where 工序名称 like @EventArg or 备注 like @EventArg", with @EventArg set to
            // "%ab%". A row therefore matches when any shown field contains the term.
            sqlCommand1.CommandText+="where "+sa[0]+" like @EventArg " ;
            for(int i=1;i<=sa.GetUpperBound(0);i++)
            {
                sqlCommand1.CommandText+="or "+sa[i]+" like @EventArg ";
            }
            sqlCommand1.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));
            if(Session["OrderField"]!=null)
            {
                // OrderField is appended as raw text when present.
                sqlCommand1.CommandText+=" order by "+Session["OrderField"].ToString();
            }

			this.sqlConnection1.Open();
			SqlDataReader dreader;
            dreader = sqlCommand1.ExecuteReader(); 
				
			ShowDataGrid(dreader);

			dreader.Close();
			this.sqlConnection1.Close();
        }

        private void ShowFilterResult()
        {
            SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
            if(Session["ShowFields"]==null)
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }
            string[] sa=(string[])Session["ShowFields"];

            sqlCommand1.CommandText="select "+sa[0] ;
            for(int i=1;i<=sa.GetUpperBound(0);i++)
            {
                sqlCommand1.CommandText=sqlCommand1.CommandText+","+sa[i];
            }
            sqlCommand1.CommandText+=" from 工艺路线_工序名称 " ;
            // Here EventArg is inserted as the whole WHERE condition, so it must already be a
            // complete SQL condition. A malformed one fails at ExecuteReader and is reported by
            // the catch below.
            sqlCommand1.CommandText+="where "+Session["EventArg"].ToString();
            if(Session["OrderField"]!=null)
            {
                sqlCommand1.CommandText+=" order by "+Session["OrderField"].ToString();
            }

			this.sqlConnection1.Open();
			SqlDataReader dreader;
            //可能输入的筛选条件不正确会导致执行不正确，所以要try
            try
            {
                dreader = sqlCommand1.ExecuteReader();
            }
            catch
            {
                JSUtil.Alert(this,"筛选字符串格式错误！");
                return;
            }
				
			ShowDataGrid(dreader);

			dreader.Close();
			this.sqlConnection1.Close();
        }

        private void DeletePhaseName(string[] KeyWords)
        {
            SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
            
            this.sqlConnection1.Open();
            
            // One delete runs per key on the same command, and clearing the parameters each pass
            // keeps a single @PhaseName. A failing key only raises an alert and the loop goes on.
            // A log entry is written for every statement that runs without error, even one that
            // matched no row.
            for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
            {
                sqlCommand1.CommandText="delete from 工艺路线_工序名称 where 工序名称=@PhaseName";
                sqlCommand1.Parameters.Clear();
                sqlCommand1.Parameters.Add(new SqlParameter("@PhaseName",KeyWords[i]));
                try
                {
                    sqlCommand1.ExecuteNonQuery();
                    DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,50,null,"工序名称删除成功！");
                }
                catch(Exception exp)
                {
                    JSUtil.Alert(this,"删除工序名称"+KeyWords[i]+"出错！"+exp.Message);
                }
            }			
            this.sqlConnection1.Close();
        }
        
        private void Output()
        {
            // The grid's data reaches Output.aspx through Session["dtOutputSrc"], which the script
            // opens in a modal dialog via Frame.aspx. Response.Write puts the script directly into
            // the response.
            DataTable dt = DataGridPro1.GenSourceTable();
            dt.TableName="工艺路线_工序名称";
            Session["dtOutputSrc"]=dt;

            string sScript="<script language=javascript>";
            sScript+="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            sScript+="</script>";
            Response.Write(sScript);
        }


        //打印
        private void Print(DataGrid theDataGrid)
        {
            string sScript="<script language=javascript>";

            DataGridColumn dgc;
            string[] arrColInfoProperty=new string[theDataGrid.Columns.Count];
            int iLength=0;    //列的总长度

            // Only visible columns produce an entry, and iLength counts them, so Join uses just
            // the filled slots. With three columns and the middle one hidden, two entries are
            // joined with "+".
            for(int i=0;i<theDataGrid.Columns.Count;i++)
            {
                dgc=theDataGrid.Columns[i];
                if(dgc.Visible)
                {
                    arrColInfoProperty[iLength++]="\"<col colKey='"+dgc.HeaderText+"' colWidth='100' colSelect='block'/>\"";
                }
            }

            string joinString=String.Join("+",arrColInfoProperty,0,iLength);//连接数组中的列信息
            sScript+="SetColWidth="+joinString+";\n";		//列信息

            sScript+="title1=\"工艺路线_工序名称\";\n";
            // The script sets SetColWidth and title1 and then calls a client-side Print function.
            // RegisterStartupScript makes it run when the page loads.
            sScript+="Print(\"工艺路线_工序名称\");";
            sScript+="</script>";
            this.RegisterStartupScript("_print",sScript);
        }

        private void phasename_main_Init(object sender, System.EventArgs e)
        {
            // The session keys are reset on a first request or whenever Session["Show"] is set.
            // AllFields and ShowFields receive the same array, and KeyField names the column whose
            // cell text becomes the selection key.
            if (!IsPostBack || Session["Show"]!=null)
            {
                Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("Show");
                string[] sa=new string[2];
				sa[0]="工序名称";
				sa[1]="备注";
				Session.Add("AllFields",sa);
                Session.Add("ShowFields",sa);
                Session.Add("KeyField",sa[0]);

                DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            }

            // Columns are added on every request, postbacks included, and they come only from
            // ShowFields.
            string[] sa1=(string[])Session["ShowFields"];
            for(int i=0;i<=sa1.GetUpperBound(0);i++)
            {
                BoundColumn boundColumn=new BoundColumn();
                boundColumn.HeaderText=sa1[i];
                boundColumn.DataField=sa1[i];

                DataGridPro1.theDataGrid.Columns.Add(boundColumn);

            }
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
                UIUtil.ResetDataGridColumnWidth(DataGridPro1,50);
                // A non-null PhaseID means the page was opened before in this session. In that
                // case the query values replace the stored ones, ClickTree tells phasename_top to
                // enable its add button, and the top form is submitted so it refreshes. On the
                // first open the query string is not read, and "firstload" is stored instead.
                if(Session["PhaseID"] != null)
                {
                    if(Request.QueryString["PhaseID"]!=null)
                    {
                        Session.Add("PhaseID",Request.QueryString["PhaseID"].ToString());
                    }

                    if(Request.QueryString["PhaseName"]!=null)
                    {
                        Session.Add("PhaseName",Request.QueryString["PhaseName"].ToString());
                    }
                    Session.Add("ClickTree","true");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phasename_top");
                }
                else
                {
                    Session.Add("PhaseID","firstload");
                }
                this.ShowPart();
				return;
			}

            // The selection handler is attached only on postbacks, before the event switch runs.
            DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            if(Session["Event"]!=null)
            {
                // Each case clears or replaces Session["Event"], so a later postback does not
                // repeat it.
                switch(Session["Event"].ToString())
                {
                    case "ShowPhase":
                        this.ShowPart();
                        Session.Remove("Event");
                        return;
                    case "Delete":
                        this.DeletePhaseName((string[])Session["EventArg"]);
                        // After deleting, the event becomes ShowPhase and this frame submits
                        // itself, so the next postback lists the remaining rows.
                        Session["Event"]="ShowPhase";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
                        return;
                    case "Search"://转到本频窗体的搜索响应刷新操作
                        this.ShowSearchResult();
                        Session["Event"]=null;
                        return;
                    case "Output":
                        this.Output();
                        Session["Event"]=null;
                        return;
                    case "Print":
                        // Print clears the event before it writes its script.
                        Session["Event"]=null;
                        this.Print(DataGridPro1.theDataGrid);
                        return;
                    case "Filter":
                        this.ShowFilterResult();
                        Session["Event"]=null;
                        return;
                }
            }
        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
        {
            //不管DataGrid中有几条选中，选择顶端选中的行
            int iFirstSelectedItemIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
            string szMenuNO;
            //如果没有选中的,选中的并不只是checkbox，而是整个行选中
            if(iFirstSelectedItemIndex==-1)
            {
                // With no row selected, the stored selection is dropped and the toolbar frame is
                // resubmitted so it disables edit and delete.
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phasename_top");
                return;
            }
            // Values are read from the KeyField column of each selected row, top one first, and
            // joined with commas. Rows with keys A and B give "A,B", which phasename_top splits to
            // count the selection.
            int iCell=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
            szMenuNO=((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[iCell].Text;

            //选中后，继续选中的部分标志也要显示
            //继续查找datagrid中的所有选中的行
            int iNextSelectedIndex=DataGridPro1.GetNextSelectedItemIndex();
            while (iNextSelectedIndex != -1) 
            {
                szMenuNO=szMenuNO+","+((TableRow)DataGridPro1.theDataGrid.Items[iNextSelectedIndex]).Cells[iCell].Text;
                iNextSelectedIndex=DataGridPro1.GetNextSelectedItemIndex();
            }

            //返回选中的所有比如"00,01,02"这种形式，即“，”隔开
            Session.Add("DataGridSelection",szMenuNO);

            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phasename_top");
        }
    }
}
