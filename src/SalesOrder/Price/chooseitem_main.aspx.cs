/*
 * Keeps the list of chosen options in the main frame of the chooser, holding it as a DataTable in
 * Session["tblItem"] between requests. An option arrives through the ItemID and ItemName query
 * string. It is rejected if already listed or mutually exclusive with a listed option; otherwise
 * it is added along with every option the relation table marks as required for it. The top frame
 * drives deleting and saving through Session["Delete"] and Session["SaveItem"]. A row click stores
 * the row in Session["DataGridSelection"] and resubmits the top frame. Saving writes the
 * comma-joined option codes to Session["strProductItem"] and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
    /// <summary>
    /// chooseitem_main 的摘要说明。
    /// </summary>
    /// 
    public class chooseitem_main : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Column 0 is a sequence number from 1, and column 1 is the name looked up for the first 8
        /// characters of the option code. Column 2 is the option text: rows added directly hold
        /// "code , name", while rows added as required options hold the bare code.
        /// </summary>
        protected DataTable tblItem = new DataTable();

        //检验是否存在相同选项
        private int InspectItem(string strItem)
        {
            // Compares strItem with the trimmed text before the first comma of column 2 in each
            // row, so both row forms match by code. -1 means already listed and 0 means not found.
            for (int i = 0; i < tblItem.Rows.Count; i++)
            {
                string[] strAryTemp;
                strAryTemp = tblItem.Rows[i][2].ToString().Split(',');
                if (strItem.CompareTo(strAryTemp[0].ToString().Trim()) == 0)
                {
                    return -1;
                }
            }
            return 0;
        }
        //检验是否互斥
        private int Mutex(string strItem)
        {
            // Returns 0 as soon as any listed option has relation 0 (exclusive) with strItem as
            // the selected option. Otherwise it returns -1, including when the list is empty.
            for (int i = 0; i < tblItem.Rows.Count; i++)
            {
                string[] strAryTemp;
                strAryTemp = tblItem.Rows[i][2].ToString().Split(',');
                if (InspectRelation(strItem, strAryTemp[0]) == 0)
                {
                    return 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Reads the relation for the ordered pair (strOption1 selected, strOption2 related). Only
        /// the first row is used, and -2 is returned when no row exists.
        /// </summary>
        private int InspectRelation(string strOption1, string strOption2)
        {
            //判断共存关系，存在共存关系返回1，存在互斥关系返回0，否则返回-1
            int i = -2;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection2;
            // Closing before opening lets the shared connection be reused even if an earlier call
            // left it open.
            sqlConnection2.Close();
            sqlConnection2.Open();


            myCommand.CommandText = "select  选项关系  from  特征选项_选项关系  where 选中选项=@Option1 and 相关选项=@Option2";
            myCommand.Parameters.Add(new SqlParameter("@Option1", strOption1));
            myCommand.Parameters.Add(new SqlParameter("@Option2", strOption2));

            SqlDataReader myReader = myCommand.ExecuteReader();

            if (myReader.Read())
            {
                //没有关系的"NULL”
                if (myReader[0].ToString().Trim() == "")
                {
                    i = -1;
                }
                else if (!myReader.GetBoolean(0))
                {
                    i = 0;
                }
                else
                {
                    i = 1;
                }
            }
            myReader.Close();
            sqlConnection2.Close();

            return i;
        }

        /// <summary>
        /// Collects every related option with relation '1' for strItem and joins them with commas,
        /// so rows A and B give "A,B". Returns null when there are none, and callers test for that
        /// before splitting.
        /// </summary>
        private string NeedMust(string strItem)
        {
            //判断必选关系
            string OneItem = null;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection2;
            sqlConnection2.Close();
            sqlConnection2.Open();

            myCommand.CommandText = "select  相关选项  from  特征选项_选项关系  where 选中选项=@Item and  选项关系='1'";
            myCommand.Parameters.Add(new SqlParameter("@Item", strItem));

            SqlDataReader myReader = myCommand.ExecuteReader();

            while (myReader.Read())
            {
                if (OneItem == null)
                {
                    OneItem = myReader[0].ToString();
                }
                else
                {
                    OneItem = OneItem + ',' + myReader[0].ToString();
                }
            }
            myReader.Close();
            sqlConnection2.Close();
            return OneItem;
        }

        //得到选项的名称
        private string get_Name(string strItem)
        {
            // Stays null when the code has no row, and ShowAll then adds nothing.
            string strName = null;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();

            myCommand.CommandText = " select  选项名称  from  特征选项_选项编号  where  选项编号=@Item";
            myCommand.Parameters.Add(new SqlParameter("@Item", strItem));

            SqlDataReader myReader = myCommand.ExecuteReader();

            if (myReader.Read())
            {
                strName = myReader[0].ToString();
            }
            myReader.Close();
            sqlConnection1.Close();
            return strName;
        }

        /// <summary>
        /// Adds the option in Session["ChooseItemID"] and Session["ChooseItemName"] to the list and
        /// rebinds the grid. The code needs at least 8 characters, since its first 8 select the
        /// name shown in column 1.
        /// </summary>
        private void ShowAll()
        {
            string strChooseID, strName, strNeed;
            string[] strAryTemp;

            if (Session["ChooseItemID"] != null)
            {
                strChooseID = Session["ChooseItemID"].ToString().Substring(0, 8);

                strName = this.get_Name(strChooseID);
                //得到选中项的名称
                if (strName != null)
                {
                    //当tblItem为空时，第一次载入，初始化tblItem。
                    if (Session["tblItem"] == null)
                    {
                        // On the first addition tblItem is the fresh table prepared in Page_Load,
                        // so the option becomes row 1 and the table is stored in Session.
                        DataRow dataRow;
                        dataRow = tblItem.NewRow();
                        dataRow[0] = 1;
                        dataRow[1] = strName;
                        dataRow[2] = Session["ChooseItemID"].ToString() + " , " + Session["ChooseItemName"].ToString();
                        tblItem.Rows.Add(dataRow);
                        Session.Add("tblItem", tblItem);
                        //查询选择项的必选关系
                        //查询存入必选关系`~
                        strNeed = this.NeedMust(Session["ChooseItemID"].ToString());
                        if (strNeed != null)
                        {
                            int iword;
                            // Numbering continues from the last row's number. Each required option
                            // not already listed gets the next number, so after row 1 two new
                            // required options become 2 and 3. Required options are checked only
                            // for duplicates here, not for exclusion.
                            iword = int.Parse(tblItem.Rows[tblItem.Rows.Count - 1][0].ToString());
                            strAryTemp = strNeed.Split(',');
                            for (int i = 0; i < strAryTemp.Length; i++)
                            {
                                if (this.InspectItem(strAryTemp[i].ToString()) != -1)
                                {
                                    DataRow dataRow1;
                                    dataRow1 = tblItem.NewRow();
                                    dataRow1[0] = iword + 1;
                                    dataRow1[1] = this.get_Name(strAryTemp[i].ToString().Substring(0, 8));
                                    dataRow1[2] = strAryTemp[i].ToString();
                                    tblItem.Rows.Add(dataRow1);
                                    iword++;
                                }
                            }
                        }

                        Session["tblItem"] = tblItem;
                    }
                    else
                    {
                        int iword;
                        tblItem = (DataTable)Session["tblItem"];
                        // Later additions work on the Session copy. A duplicate or exclusive
                        // option is reported with an alert, and the unchanged list is rebound
                        // before returning.
                        if (InspectItem(Session["ChooseItemID"].ToString()) == -1)
                        {
                            JSUtil.Alert(this, "您已经选择了此选项！");
                            DataGridPro1.DataSource = tblItem;
                            DataGridPro1.DataBind();
                            return;
                        }
                        else if (Mutex(Session["ChooseItemID"].ToString()) == 0)
                        {
                            JSUtil.Alert(this, "您选择的选项与已选中的选项互斥！");
                            DataGridPro1.DataSource = tblItem;
                            DataGridPro1.DataBind();
                            return;
                        }
                        else
                        {
                            //若选项符合要求插入选中的选项和其必选关系的选项。

                            DataRow dataRow;
                            dataRow = tblItem.NewRow();
                            // An empty list, for example after every row was deleted, restarts
                            // numbering at 1.
                            if (tblItem.Rows.Count == 0)
                            {
                                iword = 0;
                            }
                            else
                            {
                                iword = int.Parse(tblItem.Rows[tblItem.Rows.Count - 1][0].ToString());
                            }
                            dataRow[0] = iword + 1;
                            dataRow[1] = strName;
                            dataRow[2] = Session["ChooseItemID"].ToString() + " , " + Session["ChooseItemName"].ToString();
                            tblItem.Rows.Add(dataRow);
                            Session["tblItem"] = tblItem;
                            //查询选择项的必选关系
                            //查询存入必选关系`~
                            strNeed = this.NeedMust(Session["ChooseItemID"].ToString());
                            if (strNeed != null)
                            {
                                int i;
                                i = int.Parse(tblItem.Rows[tblItem.Rows.Count - 1][0].ToString());
                                strAryTemp = strNeed.Split(',');
                                for (int j = 0; j < strAryTemp.Length; j++)
                                {
                                    if (this.InspectItem(strAryTemp[j].ToString()) != -1)
                                    {
                                        DataRow dataRow1;
                                        dataRow1 = tblItem.NewRow();
                                        dataRow1[0] = i + 1;
                                        dataRow1[1] = this.get_Name(strAryTemp[j].ToString().Substring(0, 8));
                                        dataRow1[2] = strAryTemp[j].ToString();
                                        tblItem.Rows.Add(dataRow1);
                                        i++;
                                    }
                                }
                            }

                            Session["tblItem"] = tblItem;
                        }

                    }
                }


                // The chosen option is removed from Session after binding, so a later load does
                // not add it again.
                DataGridPro1.DataSource = tblItem;
                DataGridPro1.DataBind();
                Session.Remove("ChooseItemID");
                Session.Remove("ChooseItemName");
            }
        }

        /// <summary>
        /// Stores the column 2 text of the clicked row as the selection that Delete later matches
        /// against column 2. With nothing selected, the stored selection is dropped. Either way the
        /// top frame's form is submitted so it re-evaluates its Delete button.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {

            string szMenuNO;
            int i;

            i = iMouseClickedRowIndex;

            if (DataGridPro1.SelectedItemCount == 0)
            {
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].chooseitem_top");
                return;
            }

            szMenuNO = DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim();

            Session.Add("DataGridSelection", szMenuNO);

            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].chooseitem_top");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            // The handler is attached on every request, postbacks included, so the grid can raise
            // the selection event.
            DataGridPro1.functionSelectedIndexChangedEventHandler +=
                new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);


            //Active State不存Session["SaveItem"]
            if (Session["SaveItem"] != null)
            {
                //保存操作
                if (Session["tblItem"] != null)
                {
                    // Runs only when the top frame has set Session["SaveItem"] and a list exists.
                    string strItemStored = "";//保存项
                    DataTable myTable = (DataTable)Session["tblItem"];

                    string[] strAryTemp;
                    // The saved value is the option codes joined by commas in list order; an empty
                    // list saves an empty value.
                    if (myTable.Rows.Count > 0)
                    {
                        strAryTemp = myTable.Rows[0][2].ToString().Split(',');
                        strItemStored = strAryTemp[0];
                    }
                    for (int i = 1; i < myTable.Rows.Count; i++)
                    {
                        strAryTemp = myTable.Rows[i][2].ToString().Split(',');
                        strItemStored = strItemStored + "," + strAryTemp[0];
                    }

                    // The joined codes are handed on in Session["strProductItem"] and the list is
                    // dropped. The script sets the dialog's return value to 'SubmitForm' and
                    // closes the parent window.
                    Session.Add("strProductItem", strItemStored);
                    Session.Remove("tblItem");
                    string strSubmitJava;

                    //返回值标记为submitform,便于区分
                    strSubmitJava = "";
                    strSubmitJava = strSubmitJava + "window.returnValue='SubmitForm';\n";
                    strSubmitJava = strSubmitJava + "window.parent.close()";

                    JSUtil.ExecuteStartup(this, strSubmitJava);
                }
                // The flag is removed whether or not a list existed, and the method returns before
                // the delete and first-load steps.
                Session.Remove("SaveItem");
                return;
            }
            else if (Session["Delete"] != null)
            {
                //删除操作
                int k;
                if (Session["tblItem"] != null)
                {
                    // Session["Delete"] holds the grid text of the row picked for deletion, and
                    // rows whose trimmed column 2 equals it are removed.
                    tblItem = (DataTable)Session["tblItem"];
                    for (k = 0; k < tblItem.Rows.Count; k++)
                    {
                        if (Session["Delete"].ToString().CompareTo(tblItem.Rows[k][2].ToString().Trim()) == 0)
                        {
                            tblItem.Rows.RemoveAt(k);
                        }
                    }
                    //将其必选关系删除
                    string strNeed;
                    // The code before the first comma of the deleted text is used to look up its
                    // required options. Rows whose column 2 equals one of those codes exactly,
                    // which are the bare-code rows added with it, are removed too.
                    strNeed = this.NeedMust(Session["Delete"].ToString().Split(',')[0].Trim());
                    if (strNeed != null)
                    {
                        int i, j;
                        string[] strAryTemp;
                        strAryTemp = strNeed.Split(',');
                        for (i = 0; i < strAryTemp.Length; i++)
                        {
                            for (j = 0; j < tblItem.Rows.Count; j++)
                            {
                                if (strAryTemp[i].ToString() == tblItem.Rows[j][2].ToString())
                                {
                                    tblItem.Rows.RemoveAt(j);
                                }
                            }
                        }
                    }

                    if (tblItem.Rows.Count != 0)
                    {
                        // Sequence numbers are rewritten as 1..n, so deleting row 2 of 3 renumbers
                        // the old row 3 as 2. This keeps the last-row-plus-one rule in ShowAll in
                        // step.
                        for (k = 0; k < tblItem.Rows.Count; k++)
                        {
                            tblItem.Rows[k][0] = k + 1;
                        }
                    }

                    Session["tblItem"] = tblItem;
                    DataGridPro1.DataSource = tblItem;
                    DataGridPro1.DataBind();
                }
                Session.Remove("Delete");
            }



            if (!IsPostBack)
            {

                // Columns are added on the first request before ShowAll, because NewRow needs
                // them. On postbacks tblItem is replaced by the Session copy.
                DataGridPro1.szColumnsWidth = "80,150,230";

                this.tblItem.Columns.Add(new DataColumn("序号", typeof(int)));
                this.tblItem.Columns.Add(new DataColumn("特征", typeof(string)));
                this.tblItem.Columns.Add(new DataColumn("选项", typeof(string)));
            }


            if (!IsPostBack)
            {
                if (Request.QueryString["ItemID"] != null)
                {
                    // ItemID comes from a tree link in chooseitem_left. The name is HTML-encoded
                    // before it is stored and shown.
                    Session.Add("ChooseItemID", Request.QueryString["ItemID"].ToString().Trim());
                    Session.Add("ChooseItemName", Server.HtmlEncode(Request.QueryString["ItemName"].ToString().Trim()));
                    this.ShowAll();
                }
                else
                {
                    // Opening the page without an option discards any earlier list, so the chooser
                    // starts empty.
                    Session.Remove("tblItem");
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new EventHandler(chooseitem_main_Init);
        }
        #endregion

        /// <summary>
        /// Runs in Init, before Page_Load. On the first request it clears the previous selection
        /// and stores the column list in Session["ShowFields"]. On every request it adds one bound
        /// column per entry, whose DataField matches a tblItem column name.
        /// </summary>
        private void chooseitem_main_Init(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Session.Remove("DataGridSelection");
                Session.Remove("ShowFields");

                string[] strzShowFields = { "序号", "特征", "选项" };
                Session.Add("ShowFields", strzShowFields);

                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            string[] strzShowFields1 = (string[])Session["ShowFields"];
            for (int i = 0; i <= strzShowFields1.GetUpperBound(0); i++)
            {
                BoundColumn myBoundColumn = new BoundColumn();
                myBoundColumn.HeaderText = strzShowFields1[i];
                myBoundColumn.DataField = strzShowFields1[i];
                DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }

        }

    }
}
