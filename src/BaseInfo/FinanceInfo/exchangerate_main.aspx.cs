/*
 * Lists rows of 基础信息_货币汇率 in a DataGridPro and carries out commands that the dialog pages leave in
 * session. On the first request the Init handler resets the session keys and stores the five field
 * names as both AllFields and ShowFields, plus three key fields. On every request it builds one
 * bound column per shown field. On postbacks Page_Load runs the method matching Session["Event"]
 * once, then clears it. Selecting rows copies their key values into Session["DataGridSelection"]
 * and submits the top frame's form.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using brametra.CustomControl;

	public class exchangerate_main : System.Web.UI.Page
	{
		/// <summary>
		/// ShowAll, ShowSearchResult and ShowFilterResult share this connection; each opens it and
		/// closes it itself.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || (Session["uid"].ToString() == ""))
			{   
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");																	 					
				Response.End();
			}
            	
			// Attached on every request, because event subscriptions do not persist between
			// requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if (!IsPostBack)
			{
				// On the first request the columns are sized and the full table is shown.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,30);
				ShowAll();
			}
			else
			{
				// A dialog sets Session["Event"] and closes, and the postback that follows lands
				// here. Each case nulls the key so a later postback does not repeat the action;
				// any other value is left in session unhandled.
				if (Session["Event"] != null)
				{
					switch (Session["Event"].ToString())
					{
						case "ShowAll" :ShowAll();
							Session["Event"] = null;
							break;
						case "Search" : ShowSearchResult();
							Session["Event"] = null;
							break;
						case "Filter": ShowFilterResult();
							Session["Event"] = null;
							break;
						case "Print":
							Session["Event"] = null;
							this.Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							
							Output();
							Session["Event"] = null;
							break;
					}

				}
							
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.exchangerate_main_Init);
		}
		#endregion
		/// <summary>
		/// Binds the open reader directly, so the caller may close the reader and connection only
		/// after DataBind returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{					
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}


		#region 各项工作...
        // 显示全部
        private void ShowAll()
        {
            // Needs Session["ShowFields"]; without it, message 1514 is shown and the grid is not
            // rebound. Fields are listed in order: {"货币名称","日期"} gives "select 货币名称,日期 from
            // 基础信息_货币汇率", with " order by " and Session["OrderField"] added when that is set.
            string[] showFields;
            SqlCommand myCommand = new SqlCommand();
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
                return;
            }
            showFields = (string[])Session["ShowFields"];

            //query data
            myCommand.CommandText = "select " + showFields[0];
            for (int i = 1; i <= showFields.GetUpperBound(0); i++)
            {
                myCommand.CommandText = myCommand.CommandText + "," + showFields[i];
            }
            myCommand.CommandText = myCommand.CommandText + " from 基础信息_货币汇率";

            //order by
            if (Session["OrderField"] != null)
            {
                myCommand.CommandText = myCommand.CommandText + " order by " + Session["OrderField"].ToString();
            }
            //show datagrid
            sqlConnection1.Open();
            myCommand.Connection =sqlConnection1;
            SqlDataReader myReader = myCommand.ExecuteReader();
            ShowDataGrid(myReader);
            myReader.Close();
            sqlConnection1.Close();
        }

        #region 搜索方法
        private void ShowSearchResult()
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
                return;
            }
            string[] showFields = (string[])Session["ShowFields"];

            myCommand.CommandText = "select " + showFields[0];
            for (int i = 1; i <= showFields.GetUpperBound(0); i++)
            {
                myCommand.CommandText = myCommand.CommandText + "," + showFields[i];
            }
            myCommand.CommandText = myCommand.CommandText + " from 基础信息_货币汇率 ";
            myCommand.CommandText = myCommand.CommandText + "where " + showFields[0] + " like @search ";
            // Session["EventArg"] must hold the search text, which exchangerate_search_frame
            // stores together with the "Search" event.
            myCommand.Parameters.Add(new SqlParameter("@search", "%" + Session["EventArg"].ToString() + "%"));

            for (int i = 1; i <= showFields.GetUpperBound(0); i++)
            {
                myCommand.CommandText = myCommand.CommandText + "or " + showFields[i] + " like @search ";
            }

            if (Session["OrderField"] != null)
            {
                myCommand.CommandText = myCommand.CommandText + " order by " + Session["OrderField"].ToString();
            }
            sqlConnection1.Open();
            SqlDataReader myReader = myCommand.ExecuteReader();
            ShowDataGrid(myReader);
            myReader.Close();
            sqlConnection1.Close();
        }
        #endregion

        #region 过滤方法
        /// <summary>
        /// Appends Session["EventArg"] verbatim after "where"; it holds the clause
        /// exchangerate_filter_frame already test-ran. If execution still fails, message 1515 is
        /// shown and the grid keeps its previous rows.
        /// </summary>
        private void ShowFilterResult()
        {

            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
                return;
            }
            string[] showFields = (string[])Session["ShowFields"];

            myCommand.CommandText = "select " + showFields[0];
            for (int i = 1; i <= showFields.GetUpperBound(0); i++)
            {
                myCommand.CommandText = myCommand.CommandText + "," + showFields[i];
            }
            myCommand.CommandText = myCommand.CommandText + " from 基础信息_货币汇率 ";
            myCommand.CommandText = myCommand.CommandText + "where " + Session["EventArg"].ToString();

            if (Session["OrderField"] != null)
            {
                myCommand.CommandText = myCommand.CommandText + " order by " + Session["OrderField"].ToString();
            }


            sqlConnection1.Open();
            SqlDataReader myReader;
            	
            try
            {
                myReader = myCommand.ExecuteReader();
            }
            catch
            {

                JSUtil.Alert(this,new ZenberiaDataBase().Info(1515));
                sqlConnection1.Close();
                return;
            }
                
            ShowDataGrid(myReader);
            myReader.Close();
            sqlConnection1.Close();
        }
        #endregion

        #region 数据输出
        /// <summary>
        /// Copies the grid's rows into a DataTable named after the table and leaves it in
        /// Session["dtOutputSrc"]. It then writes script that opens Frame.aspx as a modal dialog
        /// with sSrc=Output.aspx; the title is URL-encoded for the query string.
        /// </summary>
        private void Output()
        {
            DataTable table = (DataTable)DataGridPro1.GenSourceTable();
            table.TableName = "基础信息_货币汇率";
            Session["dtOutputSrc"] = table;
            string sScript= "<script language=javascript>";
            sScript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\"";
            sScript += ", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            sScript += "</script>";
            Response.Write(sScript);
        }
        #endregion

        #region 打印过程
        /// <summary>
        /// Builds a client script of one col tag per visible column, each 100 wide, joined with
        /// "+". Two visible columns A and B give SetColWidth="&lt;col colKey='A' …/&gt;"+"&lt;col
        /// colKey='B' …/&gt;". The script then calls the client Print function with the table name.
        /// The array is sized for all columns, but Join takes only the first iVisibleCount entries.
        /// </summary>
        private void Print(DataGrid theDataGrid)
        {
            string sScript= "<script language=javascript>";

            DataGridColumn dgc;
            string[] arr = new string[theDataGrid.Columns.Count];
            int iVisibleCount = 0;
            for (int i = 0; i < theDataGrid.Columns.Count; i ++)
            {
                dgc = (DataGridColumn)theDataGrid.Columns[i];
                if (dgc.Visible)
                {
                    arr[iVisibleCount++] = "\"<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
                }
            }
            string s = String.Join("+",arr,0,iVisibleCount);
            sScript += "SetColWidth=" + s + ";\n";
            sScript += "title1=\"基础信息_货币汇率\";\n";
            sScript += "Print(\"基础信息_货币汇率\");";
            sScript += "</script>";

            RegisterStartupScript("_print", sScript);
        }
        #endregion

        #region 列表选择处理事件
        /// <summary>
        /// With nothing selected, the stored selection is removed and the top frame is still
        /// submitted. Otherwise each selected row becomes an array of key cell texts in KeyField
        /// order.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            if (DataGridPro1.SelectedItemCount == 0)
            {
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].exchangerate_top");
                return;
            }

            string[] keyFields = (string[])Session["KeyField"];
            int iKeyCount = ((string[])Session["KeyField"]).GetUpperBound(0) + 1;
            string[][] arrSelection = new string[DataGridPro1.SelectedItemCount][];
            for (int i = 0; i < DataGridPro1.SelectedItemCount; i++)
            {
                arrSelection[i] = new string[iKeyCount];
            }

            // keyOrder maps each key field name to its grid column index. With the default columns
            // the keys 货币名称, 会计期间 and 汇率类型 give {0,1,2}.
            int[] keyOrder = new int[iKeyCount];
            for (int i = 0; i < iKeyCount; i++)
            {
                keyOrder[i] = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, keyFields[i]);
            }
            Session.Add("KeyOrder", keyOrder);

            // GetFirstSelectedItemIndex must come before the GetNextSelectedItemIndex calls, which
            // step through the remaining selected rows in turn.
            int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
            for (int i = 0; i < iKeyCount; i++)
            {
                arrSelection[0][i] = DataGridPro1.theDataGrid.Items[iIndex].Cells[keyOrder[i]].Text;
            }

            for (int i = 1; i < arrSelection.Length; i++)
            {
                iIndex = DataGridPro1.GetNextSelectedItemIndex();
                for (int j = 0; j < iKeyCount; j++)
                {
                    arrSelection[i][j] = DataGridPro1.theDataGrid.Items[iIndex].Cells[keyOrder[j]].Text;
                }
            }

            Session.Add("DataGridSelection", arrSelection);
            // Session["Copy"] holds the keys of the first selected row only.
            Session.Add("Copy", arrSelection[0]);
            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].exchangerate_top");
        }
        #endregion

		#endregion

		/// <summary>
		/// Runs before Load and before view state is restored. The bound columns must exist by
		/// then, so they are added here on every request. On the first request the listed session
		/// keys are cleared of earlier values and the defaults are stored.
		/// </summary>
		private void exchangerate_main_Init(object sender, EventArgs e)
		{
            if (!IsPostBack)
            {
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                Session.Remove("KeyOrder");

                string[] allFields = new string[5] { "货币名称", "会计期间", "汇率类型", "日期", "汇率值" };
                string[] keyFields = new string[3] { "货币名称", "会计期间", "汇率类型" };

                Session.Add("AllFields", allFields);
                Session.Add("ShowFields", allFields);
                Session.Add("KeyField", keyFields);
                Session.Add("NoOrderFields", "");

                this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            }

            string[] arrField = (string[])Session["ShowFields"];
            // When ShowFields is null the loop adds no columns.
            for (int i = 0; arrField != null && i <= arrField.GetUpperBound(0); i++)
            {
                BoundColumn boundCol = new BoundColumn();
                boundCol.HeaderText = arrField[i];
                boundCol.DataField = arrField[i];
                DataGridPro1.theDataGrid.Columns.Add(boundCol);
            }
		}

	}
}
