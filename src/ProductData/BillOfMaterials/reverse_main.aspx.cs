/*
 * Turns a '#'-separated list of item and parent codes from Session["strShowBomID"] into rows of
 * material details shown in DataGridPro1, then serves later requests from the cached table.
 * Page_Load first builds the rows when that list is present, then dispatches on Session["Event"]
 * to show all, search, filter, print or output, clearing the event in each handled case. The built
 * table is kept in ViewState for this page's postbacks and in Session for the filter dialog's
 * value lists. reduce_main_Init runs before Load, resets the Session field settings on first load
 * and adds one bound column per shown field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;



namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// reverse_main 的摘要说明。
	/// </summary>
	public class reverse_main : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected System.Data.DataSet dataSet = new DataSet();
        protected System.Data.SqlClient.SqlCommand sqlSelectCmd = new System.Data.SqlClient.SqlCommand();
        /// <summary>
        /// Three connections to the same database, so cmd1, cmd2 and cmd3 in ShowAll each use their
        /// own; InitData opens them and ShowAll closes them.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Data.SqlClient.SqlConnection sqlConnection3 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Data.DataTable tblShowBom = new DataTable();
		

        /// <summary>
        /// Builds the level text as one " . " per level followed by the number: 2 gives " .  . 2"
        /// and 0 gives "0", since appending to a null string starts from empty.
        /// </summary>
        string set_Depth(int iLowCode)
        {
            string strDepth = null;
            for (int j = 0; j < iLowCode; j++)
            {
                strDepth += " . ";
            }

            strDepth += iLowCode;
            return strDepth;
        }

		/// <summary>
		/// Adds the eight display columns and reopens the connections; a second call on the same
		/// table would throw, because column names must be unique.
		/// </summary>
		void InitData()
		{
			
			//添加新 列 到tblShowBom 

            tblShowBom.Columns.Add(new DataColumn("层次", typeof(System.String)));
            tblShowBom.Columns.Add(new DataColumn("物料编号", typeof(System.String)));
            tblShowBom.Columns.Add(new DataColumn("物料名称", typeof(System.String)));
            tblShowBom.Columns.Add(new DataColumn("单位名称", typeof(System.String)));
            tblShowBom.Columns.Add(new DataColumn("父项编号", typeof(System.String)));
            tblShowBom.Columns.Add(new DataColumn("父项名称", typeof(System.String)));
            tblShowBom.Columns.Add(new DataColumn("构成数量", typeof(System.Single)));
            tblShowBom.Columns.Add(new DataColumn("产品配制", typeof(System.String)));
            // Closing first means Open does not fail on a connection that is still open.
            sqlConnection1.Close();
            sqlConnection2.Close();
            sqlConnection3.Close();

            sqlConnection1.Open();
            sqlConnection2.Open();
            sqlConnection3.Open() ;
		}

		void ShowAll()
		{
			if (Session["ShowFields"] == null) 
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
		
			string[] strShowBomIDArr=null,arrInBom=null;
			DataView dvOrder ;

			#region 取得　数据
		
			// A new id list in Session takes precedence; otherwise the table cached in ViewState
			// is rebound, sorted by Session["OrderField"] unless that is missing or the text null.
			if ( Session["strShowBomID"] != null)
			{
				string strShowBomId=Session["strShowBomID"].ToString();
				
				//以“#”作为单个产品配制的分割
				strShowBomIDArr= strShowBomId.Split('#');
			}
			else if (ViewState["tblShowBom"] !=null)
			{//第2次调用此函数时, tblShowBom已经有数据
				tblShowBom = (DataTable)ViewState["tblShowBom"] ;
				
				if ( Session["OrderField"] != null && Session["OrderField"].ToString() != "null")
				{
					dvOrder = tblShowBom.DefaultView;
					dvOrder.Sort = Session["OrderField"].ToString() ;
					DataGridPro1.DataSource = dvOrder;
				}
				else
				{
					DataGridPro1.DataSource = tblShowBom ;			
				}
				DataGridPro1.DataBind();
				return;

			}
			
			#endregion

			#region 重构tblShowBom
			
			InitData();
			
	
			#endregion

			#region 填充　显示表
			
			SqlCommand cmd1 = new SqlCommand();
			SqlCommand cmd2 = new SqlCommand();
			SqlCommand cmd3 = new SqlCommand() ;
	

			DataRow dr ;
			int mn;

			cmd1.Connection = sqlConnection1 ;
			cmd2.Connection = sqlConnection2 ;
			cmd3.Connection = sqlConnection3 ;

			// Each lookup may run for up to 900 seconds.
			cmd1.CommandTimeout = 900 ;
			cmd2.CommandTimeout = 900 ;
			cmd3.CommandTimeout = 900 ;
            
			//示例:  1，01001001，*，1，02001001，1，01001001，a106，*#
            for (mn = 0; mn <= strShowBomIDArr.GetUpperBound(0); mn++)
            {

                // Empty segments, such as the one after a trailing '#', are skipped.
                if (strShowBomIDArr[mn].ToString() == "")
                {
                    continue;
                }

                //填充DataGrid

                arrInBom = null;
                // Values come in pairs: an item code at each even index, then its parent code or *
                // for none; e.g. A,P,B,* gives a row for A under parent P and a row for B with no
                // parent.
                arrInBom = strShowBomIDArr[mn].ToString().Split(',');

                int j;

                for (j = 0; j <= arrInBom.GetUpperBound(0); j = j + 2)
                {

                    //添加显示的新行
                    dr = tblShowBom.NewRow();

                    // Name and low-level code, which set_Depth turns into the level text; if no
                    // row is found these cells stay empty.
                    cmd1.CommandText = "select  物料名称,低位代码   FROM  物料档案_基本档案    where  物料编号=@itemNo";
                    cmd1.Parameters.Clear();
                    cmd1.Parameters.AddWithValue("@itemNo", arrInBom[j]);

                    SqlDataReader dr1 = cmd1.ExecuteReader();
                    if (dr1.Read())
                    {

                        dr["物料编号"] = arrInBom[j];
                        dr["物料名称"] = dr1[0].ToString();
                        dr["层次"] = set_Depth(int.Parse(dr1[1].ToString()));
                    }
                    dr1.Close();


                    // Reuses cmd1 with the @itemNo parameter set above, which is why the
                    // parameters are not cleared here.
                    cmd1.CommandText = "select   物料单位  from  物料档案_数量档案 where   物料编号=@itemNo";

                    dr1 = cmd1.ExecuteReader() ;

                    if (dr1.Read() )
                    {
                        dr["单位名称"] = dr1[0].ToString() ;
                    }
                    dr1.Close();

                    // Quantity, configuration and parent columns are filled only when a parent is
                    // given; with * they stay empty.
                    if (arrInBom[j + 1] != "*")
                    {
                        cmd2.CommandText = "select  构成数量,产品配制  from  产品结构_结构文件  where  父项编号=@parentNo and  子项编号=@itemNo";
                        cmd2.Parameters.Clear();
                        cmd2.Parameters.AddWithValue("@parentNo", arrInBom[j + 1]);
                        cmd2.Parameters.AddWithValue("@itemNo", arrInBom[j]);
                        SqlDataReader dr2 = cmd2.ExecuteReader();
                        if (dr2.Read())
                        {
                            dr["构成数量"] = float.Parse(dr2[0].ToString());
                            dr["产品配制"] = dr2[1].ToString();
                        }

                        dr2.Close();

                        cmd3.CommandText = "select  物料名称   from  物料档案_基本档案   where  物料编号=@parentNo";
                        cmd3.Parameters.Clear();
                        cmd3.Parameters.AddWithValue("@parentNo", arrInBom[j + 1]);

                        dr2 = cmd3.ExecuteReader() ;

                        if (dr2.Read())
                        {
                            dr["父项名称"] = dr2[0].ToString();
                            dr["父项编号"] = arrInBom[j + 1];
                        }

                        dr2.Close();
                    }


                    // The row is added even when the lookups found nothing, so every pair yields
                    // one grid row.
                    tblShowBom.Rows.Add(dr);

                }//for j
            }// for mn

			#endregion

			#region 最后设置

			DataGridPro1.DataSource = tblShowBom ;			
			DataGridPro1.DataBind();

			// The ViewState copy serves this page's later postbacks; the Session copy feeds the
			// filter dialog's value list.
			ViewState.Add("tblShowBom", tblShowBom );
			Session.Add("tblShowBom", tblShowBom) ;

			#endregion
			
			// Only the building path reaches here; the cached-table path returns before InitData
			// opens anything.
			sqlConnection1.Close();
			sqlConnection2.Close();
			sqlConnection3.Close();
		}

		/// <summary>
		/// Rebinds the cached table, then hides each grid row where no cell's rendered text
		/// contains the word from Session["EventArg"]; e.g. the word 010 keeps a row whose item
		/// code cell is 01001001.
		/// </summary>
		void ShowSearchResult()
		{
			if(ViewState["tblShowBom"] == null)
			{
				return ;
			}
			
			DataTable dt= (DataTable)ViewState["tblShowBom"];
			DataGridPro1.DataSource =  dt ;
			DataGridPro1.DataBind();

            string strSearchRestrictWord = null;
            bool bFind = false;

			if ( Session["EventArg"] != null)
			{
				strSearchRestrictWord = Session["EventArg"].ToString() ;
			}

			for  ( int i = 0 ; i < DataGridPro1.theDataGrid.Items.Count ; i ++)
			{
				bFind = false;
					
				for ( int j = 0 ; j <  DataGridPro1.theDataGrid.Columns.Count  ; j ++)
				{
					if ( DataGridPro1.theDataGrid.Items[i].Cells[j].Text.IndexOf(strSearchRestrictWord ) != -1)
					{
						bFind = true;
					}
				}

				if ( ! bFind)
				{
					DataGridPro1.theDataGrid.Items[i].Visible = false ;
				}
			}//for  
		}

		void ShowFilterResult()
		{	
			if ( ViewState["tblShowBom"] == null ||  Session["EventArg"] == null)
			{
				return;
			}	

			//构建Table
			DataTable dt= (DataTable)ViewState["tblShowBom"];
			// The clause text built by the filter dialog is used as a DataTable.Select filter
			// expression.
			DataRow[] drs = dt.Select(Session["EventArg"].ToString());

			// Copies the matching rows into a new table with the same column names and types, so
			// the grid shows only them while the cached table stays whole.
			DataTable myDataTable = new DataTable();
			for ( int i = 0 ; i < dt.Columns.Count ; i ++)
			{
				myDataTable.Columns.Add( new DataColumn( dt.Columns[i].ColumnName , dt.Columns[i].DataType));
			}

			for ( int i = 0 ; i <= drs.GetUpperBound(0)  ; i ++)
			{
				DataRow dtrow;
				dtrow = myDataTable.NewRow();

				for ( int j = 0 ; j < myDataTable.Columns.Count ; j ++) 
				{			
					dtrow[j] =  drs[i][j];
				}
				
				myDataTable.Rows.Add( dtrow) ;
			}

			DataGridPro1.DataSource = myDataTable;
			DataGridPro1.DataBind();
		}

	     void Output()
		{
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "产品结构_反查结果"; 	

			// The output page reads the exported table from this Session key.
			Session["dtOutputSrc"] = dt;
			string sScript;
			sScript = "<script language=javascript>";
			sScript +="window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript +="</script>";
			// The script opening the modal output dialog is written straight into the response.
			Response.Write(sScript);
		}

		/// <summary>
		/// Collects the header of each visible column into a JavaScript string of col elements,
		/// then registers a startup script that calls the client Print function.
		/// </summary>
		void Print( DataGrid theDataGrid )
		{
			string sScript;
			sScript = "<script language=javascript>";
			
			int i, j;
			DataGridColumn dc ;
			string[] strTmp = new string[theDataGrid.Columns.Count];

			for ( i = 0, j = 0 ; i < theDataGrid.Columns.Count ; i ++)
			{
				dc = theDataGrid.Columns[i];
				if ( dc.Visible)
				{
					strTmp[j++] = "\"<col colKey='" + dc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}

			}
			// Only the first j entries are joined, because hidden columns leave the rest of strTmp
			// empty; e.g. 8 columns with 2 hidden join 6.
			string htmlExpr= string.Join( "+" , strTmp, 0 ,j);
			sScript +="SetColWidth=" + htmlExpr + ";\n" ;
			sScript +="title1=\"产品结构_反查结果\";\n";
			sScript +="Print(\"产品结构_分查结果\");";
			sScript +="</script>";
			this.RegisterStartupScript("_print",sScript);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		    if (Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

            if (!IsPostBack)
            {
                // Widths for the eight default columns are set only on the first request.
                DataGridPro1.szColumnsWidth = "150,150,150,150,150,150,150,150";
            }

			if (Session["strShowBomID"] != null )
			{
				// Other requests that lock Application wait while this one builds the table.
				Application.Lock() ;
				ShowAll();
				Application.UnLock() ;

				// Removing the list sends later postbacks to ShowAll's cached-table path.
				Session.Remove("strShowBomID");
				Session.Add("Show","yes") ;				
				JSUtil.SubmitForm( this,  "parent.frames[\"frame_top\"].reverse_top");

			}

			if (Session["Event"] != null)
			{
				string CurEvent = Session["Event"].ToString() ;
				// Every case label is a literal and so is interned, which means IsInterned returns
				// an equal string for any matching event name; the switch therefore acts on
				// CurEvent, and a name with no case stays in Session.
				switch (string.IsInterned(CurEvent)) 
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break ;
					case  "Search":
						ShowSearchResult(  );
						Session["Event"] = null;
						break ;
					case "Filter":
						ShowFilterResult(  );
						Session["Event"] = null;
						break ;
					case "Print":
						Session["Event"] = null;
						Print(DataGridPro1.theDataGrid);
						break ;
					case "Output":
						Output();
						Session["Event"] = null;
						break ;
				}	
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
			base.Init += new System.EventHandler(this.reduce_main_Init);
			this.ID  = "reverse_main" ;
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	
		/// <summary>
		/// Runs on Init, before Page_Load, so the bound columns exist before any binding.
		/// </summary>
		private void reduce_main_Init(object sender, System.EventArgs e)
		{
			// Clears the Session field settings on first load, then sets the eight default fields,
			// the key field and 层次 as the field not to order by.
			if (!IsPostBack)
			{
				//首次运行本程序将以下参数设置为 null

				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("tblShowBom");

				ViewState.Remove("tblShowBom");

				//设置默认显示
				string[] arrFields = new String[]{"层次","物料编号","物料名称","单位名称","父项编号","父项名称","构成数量","产品配制"} ;
    

				Session.Add("AllFields", arrFields);
				Session.Add("ShowFields", arrFields);
				Session.Add("KeyField","物料编号") ;
				Session.Add("NoOrderFields","层次");

				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full ;

			}

			// On every request one BoundColumn is added per shown field, with header and data
			// field both set to the field name, so each name must match a tblShowBom column.
			DataGridPro1.bAllowSelection = false ;
			//显示Datagrid 的内容
			if ( Session["ShowFields"] != null ) 
			{
				string[] shFields = (string[])Session["ShowFields"];
                for (int i = 0; i <= shFields.GetUpperBound(0); i++)
                {
                    BoundColumn bc = new BoundColumn();
                    bc.HeaderText = shFields[i];
                    bc.DataField = shFields[i];
                    DataGridPro1.theDataGrid.Columns.Add(bc);
                }
			}
		}
	}
}
