/*
 * Lists design records that are matrix parents and also appear as parents in the product
 * structure. The user picks one record, and the series codes clicked in the tree frame are
 * collected into a comma-separated 产品配制 value. A fresh visit without seriesID clears the cached
 * table and Series in the Init handler; Page_Load then runs the query, adds the 产品配制 column and
 * caches the table in session as tblSeriesTable. A tree click reloads the page with seriesID, and
 * AddSeries edits the cached row named by DataGridSelection and rebinds. OK hands the grid's table
 * back as SeriesTable.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using brametra.CustomControl;

namespace brametra.ProductData.StandardCost
{
	public class reducecost_series_right : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/************************************************************************/
		/* 不再使用视图（view），改用数据集和数据表实施相关功能
		/* *********************************************************************/
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();

		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();

		protected int[][] arrEncodeRule;

		//[i][0]=本级编码长度，[i][1]=累计编码长度
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            // These run on every request, postbacks included, because the commands and the rule
            // array are not kept between requests.
            PrepareSqlOperation();
            GetEncodeRule_FLBH();

            // The selection handler is attached on every request, because event subscriptions are
            // not kept across postbacks.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            // Only a fresh visit without seriesID queries the database; requests that carry
            // seriesID work from the table cached in session.
            if (!IsPostBack && Request["seriesID"] == null)
            {
                Design(null);
                Bind();
            }
            
                // Runs on every request, so the grid is always rebound from tblSeriesTable.
                AddSeries();
		}
		
		protected override void OnInit(EventArgs e)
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.reducecost_series_right_Init);

		}

		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}  // End of private void PrepareSqlOperation()

		//获取分类编码的规则
		private void GetEncodeRule_FLBH()
		{	
			string szEncodeRule = "";

		    theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 "
											+ "Where (参数编号='234')" ;
			theSqlDataAdapter.Fill(theDataSet, "产品系列编码级次");
			szEncodeRule = theDataSet.Tables["产品系列编码级次"].Rows[0][0].ToString();

			// Same rule as the tree page: row i holds level i's code length and the cumulative
			// length up to that level, and row 0 is the root.
			arrEncodeRule = new int[szEncodeRule.Length+1][];
			int i;
			for(i = 0; i < szEncodeRule.Length+1; ++i)
			{				
				arrEncodeRule[i] = new int[2];
			}
			
			// 0行代表root结点
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;  
			
			for(i=1; i<szEncodeRule.Length+1; ++i)
			{
				arrEncodeRule[i][0] = szEncodeRule[i-1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			theDataSet.Clear();		

		}

		protected void Design(string Condition)
		{
			
			theSqlSelectCommand.CommandText = "select 物料编号,产品系列 from 物料档案_设计档案   where 矩阵父项 = 1  AND  物料编号 IN (SELECT  父项编号 FROM 产品结构_结构文件)";
			
			// Optional start and end codes from the session become inclusive bounds passed as
			// parameters.
			if (Session["StartMaterID"] != null)
			{
				theSqlSelectCommand.CommandText += " and 物料编号 >= @StartMaterID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartMaterID", Session["StartMaterID"].ToString()));
			}
			if (Session["EndMaterID"] != null)
			{
				theSqlSelectCommand.CommandText += " and 物料编号 <= @EndMaterID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndMaterID", Session["EndMaterID"].ToString()));
			}
			
			// Page_Load always passes null, so only the fixed filter and the session bounds apply
			// there.
			if(Condition != null && Condition.Trim() != "")
			{
				theSqlSelectCommand.CommandText += "  and " + Condition;
			}

			theSqlSelectCommand.CommandText += " order by  物料编号";

	        try
			{
				theSqlDataAdapter.Fill(theDataSet, "设计档案");
			}
			catch(Exception e)
			{
				JSUtil.Alert(this, "兄弟！对不起，[物料档案_设计档案]数据源有问题，请和系统管理员联系：" + e.Message.ToString());
				JSUtil.CloseWindow(this);
				return;
			}

            // 产品配制 takes the same type as 物料编号 and starts empty; AddSeries fills it in later.
            theDataSet.Tables["设计档案"].Columns.Add("产品配制",theDataSet.Tables["设计档案"].Columns["物料编号"].DataType);
			// 第一次加载时，将表格存入Session
			if(!IsPostBack){
				// Session.Add replaces any earlier table stored under the same key.
				Session.Add("tblSeriesTable", theDataSet.Tables["设计档案"]);
			}


		}  // End of protected void Design()

		protected void Bind()
		{

			DataGridPro1.DataSource = (DataTable)theDataSet.Tables["设计档案"];
			DataGridPro1.DataBind();
		} // End of protected void Bind()

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
                      
			string theKey;
				
			// With nothing selected the stored key is dropped, so AddSeries ignores tree clicks
			// until a row is picked again.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				this.Session.Remove("DataGridSelection");
				return;
			}

			int row_index = DataGridPro1.GetFirstSelectedItemIndex();

			// Only the first selected row counts, and its cell 0 value becomes the key that
			// AddSeries compares against 物料编号.
			theKey = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[row_index].Cells[0]);

            // Picking a row restarts the series list, so codes gathered for another row are not
            // carried over.
            Session.Remove("Series");
			this.Session.Remove("DataGridSelection");
			this.Session.Add("DataGridSelection", theKey);
		}

        protected void AddSeries()
        {
         
            if (!IsPostBack && Request["seriesID"] != null && Session["DataGridSelection"] != null)
            {
                foreach(DataRow aRow in ((DataTable)Session["tblSeriesTable"]).Rows)
                {
                    if(aRow["物料编号"].Equals(Session["DataGridSelection"]))
                    {
                        // A click counts only when the row's 产品系列 equals the first-level prefix of
                        // seriesID. With a level-1 length of 2, clicking 0103 and then 0107 for a
                        // row whose series is 01 makes Series "0103,0107,". A null Series joins as
                        // empty text.
                        if(aRow["产品系列"].Equals(Request["seriesID"].ToString().Substring(0, arrEncodeRule[1][0])))
                        {
                            Session["Series"] = Session["Series"] + Request["seriesID"].ToString() + ",";
                            aRow["产品配制"] = Session["Series"].ToString();
                        }
                        else
                        {
                            // A code from another series resets the gathered list but leaves the
                            // row's 产品配制 as it was.
                            Session.Remove("Series");
                        }
                    }
                }
            }          
         
              if(( (DataTable)Session["tblSeriesTable"] ).Rows.Count>=0)
              {
                  DataGridPro1.DataSource = (DataTable)Session["tblSeriesTable"];
                  this.DataBind();
              }
        }

		private void reducecost_series_right_Init(object sender, EventArgs e)
		{
			// A fresh entry without seriesID drops the previous cached table, so Design stores a
			// new one.
			if (!IsPostBack && base.Request["seriesID"] == null)
			{
				Session.Remove("tblSeriesTable");
			}
			string[] szColumnHeaderName = new string[]{"物料编号","产品系列","产品配制"};

			// The three bound columns are added during Init on every request, so they exist before
			// Load binds the grid.
			for(int i=0; i<=szColumnHeaderName.GetUpperBound(0); ++i)
			{
				BoundColumn theBoundColumn = new BoundColumn();
				theBoundColumn.HeaderText = szColumnHeaderName[i].ToString();
				theBoundColumn.DataField = szColumnHeaderName[i].ToString();
				DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);

                DataGridPro1.TruncateLength = -1;

                DataGridPro1.Top = 50;
			}


			// Series starts empty on a fresh visit; reloads triggered by tree clicks keep adding
			// to it.
			if(!IsPostBack && Request["seriesID"] == null )
			{
				Session.Add("Series",null);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Any toolbar button clears the current selection.
			this.Session.Remove("DataGridSelection");
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				this.Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);			
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{			
				// The grid's table goes back as SeriesTable together with Event=ShowAll.
				// returnValue is set before the window closes so the opener sees SubmitForm.
				DataTable dt  = DataGridPro1.GenSourceTable();
					
				this.Session.Add("Event","ShowAll");
			
				this.Session.Add("SeriesTable", dt);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");

				JSUtil.CloseWindow(this);
			}						
		}
	}
}
