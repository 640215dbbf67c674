/*
 * Lists the warehouses for which the logged-in user's employee number is the responsible person,
 * with a check box in front of each row, so the user can pick one and hand its values back to the
 * window that opened this page. depot_choose_main_Init builds the grid columns and the strs column
 * list on every request. Page_Load fills the grid on first load and reads the check boxes on
 * postback. A session "Event" value then selects ShowAll, ShowSearchResult or ShowFilterResult,
 * which all build their SELECT from strs, share sqlConnection1 and bind through ShowDataGrid.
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
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.income
{
    /// <summary>
    /// Summary description for depot_choose_main.
    /// </summary>
    public class depot_choose_main1 : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection per page instance, built from the BrametraSqlConnectionString app
        /// setting; each query method opens it before reading and closes it after binding, so the
        /// methods must not run inside one another.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = 
            new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Filled in depot_choose_main_Init; the same strings serve as SQL column names,
        /// bound-column data fields and header text, and their order fixes the cell of each value:
        /// strs[j] lands in cell j+1 because cell 0 holds the check box.
        /// </summary>
        protected string[] strs;
	
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing or empty uid sends the browser to the login page; Response.End stops the
            // request, and the return keeps the rest of Page_Load from running if it does not.
            if (Session["uid"] == null ||Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            // The first load lists all of the user's warehouses; any postback, such as the
            // AutoPostBack of a row's check box, is read for a checked row instead, against the
            // rows the grid rebuilt from view state.
            if(!IsPostBack)
            {
                ShowAll();
            }
            else
            {
                CheckBoxEventClick();
            }
			
            // Checked after the branch above, so on a postback a pending Event rebinds the grid
            // after the check boxes have been read; each handled case clears the value so it runs
            // only once.
            if (Session["Event"] != null)
            {
                switch(Session["Event"].ToString())
                {
                    case "ShowAll":
                        ShowAll();
                        Session["Event"] = null;
                        break;
                    case "Search":
                        ShowSearchResult();
                        Session["Event"] = null;
                        break;
                    case "Filter":
                        ShowFilterResult();
                        Session["Event"] = null;
                        break;
					
                }
            }
		
        }

        /// <summary>
        /// Walks every grid row, takes the CheckBox that TemplateCheckBox put as the only control
        /// of cell 0 and, for a checked row, copies the text of cells 1..6 into structClient,
        /// stores it in session as "thingNumber" and scripts a return and close.
        /// </summary>
        private void CheckBoxEventClick()
        {
            CheckBox theCheckBox;
			
            // Sized from strs: GetUpperBound(0) is 5 for the six names, so the array has 6 slots.
            string[] structClient = new string[strs.GetUpperBound(0)+1];

            for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                theCheckBox = (CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
                if(theCheckBox.Checked)
                {
                    for(int j=0; j<=strs.GetUpperBound(0); j++)
                    {
                        // Cell j+1 skips the check box column; for example j = 0 reads cell 1, the
                        // 仓库编号 column.
                        structClient[j] = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j+1].Text.ToString();
                    }

                    // Every checked row reuses the one structClient array and overwrites the same
                    // session key, so with several rows checked the session holds the values of
                    // the last checked row in grid order.
                    Session.Add("thingNumber",structClient);
                    // The opener is signalled through window.returnValue with "SubmitForm" before
                    // the window is closed.
                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
                }
            }
        }

        /// <summary>
        /// Same column list and owner restriction as ShowAll, with the filter text from
        /// Session["EventArg"] added after AND; DBUtil.ParameterizeFilter is given the command so
        /// it can attach the parameters its text refers to.
        /// </summary>
        private void ShowFilterResult()
        {
            SqlCommand sqlSearch = new SqlCommand();
            sqlSearch.Connection = sqlConnection1;
            sqlSearch.CommandText += "select " + strs[0];
            for (int i = 1;i <= strs.GetUpperBound(0);i++)
            {
                sqlSearch.CommandText = sqlSearch.CommandText + "," + strs[i];
            }
            // The filter sits in parentheses so an OR inside it cannot widen the owner condition;
            // the subquery takes a single employee number (top 1) for the user account in @uid.
            sqlSearch.CommandText += " FROM 仓储库存_仓库编号  where 负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid) and (" 
                + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlSearch) + ")";
            sqlSearch.Parameters.Add("@uid", SqlDbType.NVarChar).Value = Session["uid"].ToString();
            sqlConnection1.Open();
            // The reader is bound directly, so it must stay open until ShowDataGrid has finished
            // DataBind; the reader and then the connection are closed afterwards.
            SqlDataReader dataReader = sqlSearch.ExecuteReader();
            ShowDataGrid(dataReader);
            dataReader.Close();
            sqlConnection1.Close();
        }

        private void ShowSearchResult()
        {
            SqlCommand sqlSearch = new SqlCommand();
            sqlSearch.Connection = sqlConnection1;
            sqlSearch.CommandText += "select " + strs[0];
            for (int i = 1;i <= strs.GetUpperBound(0);i++)
            {
                sqlSearch.CommandText = sqlSearch.CommandText + "," + strs[i];
            }
            sqlSearch.CommandText += " FROM   仓储库存_仓库编号  ";
            // One @arg parameter serves every LIKE; the OR chain is closed by the ")" at the start
            // of the next appended string, before the AND.
            sqlSearch.CommandText += "  where (" + strs[0] + " like @arg";
            for (int j = 1; j <= strs.GetUpperBound(0); j++)
            {
                sqlSearch.CommandText += "  or " + strs[j] + " like @arg";
            }
            sqlSearch.CommandText += ") and   负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid)";
            sqlSearch.Parameters.Add("@arg", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
            sqlSearch.Parameters.Add("@uid", SqlDbType.NVarChar).Value = Session["uid"].ToString();

            sqlConnection1.Open();
            SqlDataReader dataReader = sqlSearch.ExecuteReader();
            ShowDataGrid(dataReader);
            dataReader.Close();
            sqlConnection1.Close();
        }

        /// <summary>
        /// Binds the open reader to the custom grid; the caller owns the reader and closes it after
        /// this returns.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dataReader)
        {
            DataGridPro1.DataSource = dataReader;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// The unfiltered list: the six columns of every warehouse whose 负责人 is the employee number
        /// of the logged-in account.
        /// </summary>
        private void ShowAll()
        {
            SqlCommand sqlSearch = new SqlCommand();
            sqlSearch.Connection = sqlConnection1;
            sqlSearch.CommandText += "select " + strs[0];
            for (int i = 1;i <= strs.GetUpperBound(0);i++)
            {
                sqlSearch.CommandText = sqlSearch.CommandText + "," + strs[i];
            }
            sqlSearch.CommandText += " FROM 仓储库存_仓库编号  where 负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid)" ;
            sqlSearch.Parameters.Add("@uid", SqlDbType.NVarChar).Value = Session["uid"].ToString();
            sqlConnection1.Open();
            SqlDataReader dataReader = sqlSearch.ExecuteReader();
            ShowDataGrid(dataReader);
            dataReader.Close();
            sqlConnection1.Close();
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent must run before base.OnInit, because base.OnInit raises Init,
            // and depot_choose_main_Init is only called if it is already attached.
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.depot_choose_main_Init);

        }
        #endregion

        /// <summary>
        /// Runs on every request, first load and postback alike, so the dynamic check box and bound
        /// columns exist again before the grid restores its rows and Page_Load reads them.
        /// </summary>
        private void depot_choose_main_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection=false;

            TemplateColumn checkedCol = new TemplateColumn();
            checkedCol.HeaderText = "选择";
            checkedCol.ItemTemplate = new TemplateCheckBox();
            // AddAt(0) puts the check box column first, which is the cell 0 that
            // CheckBoxEventClick reads.
            DataGridPro1.theDataGrid.Columns.AddAt(0,checkedCol);

            if(!Page.IsPostBack)
            {
                // Full alignment is set only on the first load.
                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            // Six columns of 仓储库存_仓库编号; changing, adding or reordering names here changes the SQL,
            // the grid and the layout of the array stored in session together.
            strs = new String[6];
            strs[0] = "仓库编号";
            strs[1] = "仓库名称";
            strs[2] = "所属部门";
            strs[3] = "仓库地址";
            strs[4] = "负责人";
            strs[5] = "库位管理";

            for(int j = 0; j <= strs.GetUpperBound(0); j++)
            {
                BoundColumn boundCol1 = new BoundColumn();
                boundCol1.HeaderText = strs[j];
                boundCol1.DataField = strs[j];
                DataGridPro1.theDataGrid.Columns.Add(boundCol1);
            }
        }
		
        /// <summary>
        /// Item template of the selection column: one CheckBox with ID "ckSet" per row, with
        /// AutoPostBack so that checking it posts the page back at once; ckSet keeps only the check
        /// box created last.
        /// </summary>
        private class TemplateCheckBox : ITemplate
        {
            public CheckBox ckSet;


            public void InstantiateIn(Control container)
            {
                ckSet = new CheckBox();
                ckSet.ID = "ckSet";
                ckSet.AutoPostBack = true;
                container.Controls.Add(ckSet);
            }
        }
    }
}
