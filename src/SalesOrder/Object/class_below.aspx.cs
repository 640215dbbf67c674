/*
 * Lets a signed-in user view, enter and change monthly forecast quantities and amounts for one
 * year and product code in table 销售订单_商品代码, shown in a grid whose last row holds the sums.
 * Page_Load checks the session and reads a semicolon-separated year;code pair from the strLeft
 * query string, then passes the Event query string to EventDealWith. Add and Edit render the grid
 * as named HTML text inputs. AddSave and EditSave read those posted inputs back into theDTable and
 * write each month with parameterized insert or update commands. The shared theDTable is replaced
 * or refilled by the init, load and read-back steps, so the order of calls decides what the grid
 * shows and what gets saved.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Mail;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Caching;

namespace brametra.SalesOrder.Object
{
    /// <summary>
    /// class_below_Init sets up the grid's columns before Load runs. Page_Load and EventDealWith
    /// then choose, on each request, which grid-building path runs.
    /// </summary>
    public class class_below : System.Web.UI.Page
    {
        /// <summary>
        /// Working table behind the grid. When AutoGenMonth or DataGridPro_AddRows fill it, it
        /// holds twelve month rows and a thirteenth total row. DataGridPro_ShowALL holds only the
        /// stored months, followed by the total. DataGridPro_Init, DataGridPro_ShowALL and
        /// DataGridPro_TOtable replace it, so whichever ran last decides what ShowDataGrid,
        /// DataGridPro_Text and the save methods see.
        /// </summary>
        protected System.Data.DataTable theDTable = new System.Data.DataTable();
        protected CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Set to "Yes" by the Edit case and cleared by every other path. The txtAddState box below
        /// works the same way for Add. The code here only writes them.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtEditState;
        protected System.Web.UI.WebControls.TextBox txtAddState;
        /// <summary>
        /// Allocated with three plain column names in class_below_Init, then overwritten with
        /// qualified SQL select expressions by DataGridPro_Init. It must exist before
        /// DataGridPro_Init runs.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// One connection per page instance, opened and closed inside CalculateSum, SaveAddRecord
        /// and SaveEditRecord. The DBZenberia objects are not given this connection.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a non-empty uid in the session, the request is sent to the login page and
            // nothing below runs.
            if( Session["uid"] == null || Session["uid"].ToString() == "" )
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!IsPostBack)
            {
                Session["Event"] = null;
            }


            if (!IsPostBack)
            {
                // A first load shows only the column headers, because the top 0 query in
                // DataGridPro_Init returns the schema without rows.
                DataGridPro_Init();
                txtAddState.Text = "";
                txtEditState.Text = "";
            }

            // Runs on every request that carries strLeft, postbacks included, so the grid is
            // rebuilt from it before any Event is handled. A blank value resets the grid to empty.
            // Otherwise the value is split on ';', e.g. "2003;A01" gives {"2003","A01"}: year
            // first, product code second.
            if (Request.QueryString["strLeft"] != null)
            {
                if (Request.QueryString["strLeft"].ToString().Trim() == "")
                {
                    DataGridPro_Init();
                    txtEditState.Text = "";
                    txtAddState.Text = "";
                }
                else
                {
                    string kk   = Request.QueryString["strLeft"];
                    char[] cc = {';'};
                    string[] strTemp = kk.Split(cc);
                    // Kept in ViewState so the later Edit and EditSave postbacks know which year
                    // and product they work on.
                    ViewState.Add("strSelection", strTemp);
                    DataGridPro_ShowALL(strTemp);
                    txtEditState.Text = "";
                    txtAddState.Text = "";
                }
                
            }
            
            // Event handling runs last and can replace the grid built above.
            EventDealWith();
        }


        #region  自定义成员函数

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null comes back unchanged, and string.Format then writes nothing
        /// between the quotes.
        /// </summary>
        private static string SqlText(string strValue)
        {
            if (strValue == null)
            {
                return strValue;
            }
            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// Dispatches on the Event query string. Any other value, or none, leaves the page as
        /// Page_Load built it.
        /// </summary>
        private void EventDealWith()
        {
            if (Request.QueryString["Event"] != null)
            {
                switch (Request.QueryString["Event"].ToString())
                {
                    // AddSave reads the posted inputs back into theDTable, then SaveAddRecord
                    // inserts them. If saving fails, the case stops and no frames are refreshed.
                    case "AddSave": 
                        // The script points the form's action at the bare page address, so the
                        // next submit carries no Event query string.
                        JSUtil.ExecuteBlock(this, "class_below.action=\"class_below.aspx\"");
                        txtEditState.Text = "";
                        txtAddState.Text = "";
                        DataGridPro_TOtable();
                        if (!SaveAddRecord()) break;
                        string[] strTemp = new string[2];
                        // The redisplay uses the year and product held in Session txtValue, the
                        // same pair SaveAddRecord inserted under.
                        strTemp = (string[]) Session["txtValue"];
                        DataGridPro_ShowALL(strTemp);
                        // After a successful insert, the script strings reload frame_top and
                        // resubmit the frame_main and frame_left forms with Event=ShowAll.
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='class_top.aspx'");
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].class_main.action=\"class_main.aspx?Event=ShowAll\";");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].class_main");
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].class_left.action=\"class_left.aspx?Event=ShowAll\";");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].class_left");
                        break;

                    // EditSave takes its year and product from ViewState strSelection instead of
                    // the session. It refreshes only the top and left frames. Without
                    // strSelection, SaveEditRecord returns false and nothing is redisplayed.
                    case "EditSave": 
                        JSUtil.ExecuteBlock(this, "class_below.action=\"class_below.aspx\"");
                        txtEditState.Text = "";
                        txtAddState.Text = "";
                        DataGridPro_TOtable();
                        if (!SaveEditRecord()) break;
                        DataGridPro_ShowALL((string[]) ViewState["strSelection"]);
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location='class_top.aspx'");
                        JSUtil.ExecuteStartup(this, "parent.frames[\"frame_left\"].class_left.action=\"class_left.aspx?Event=ShowAll\";");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].class_left");
                        break;

                    // Add builds an empty typed table and gives it 13 blank rows, twelve months
                    // plus the total. DataGridPro_Text then renders the rows as inputs, numbering
                    // the months 1 to 12 from the row index.
                    case "Add": 
                        JSUtil.ExecuteBlock(this, "class_below.action=\"class_below.aspx\"");
                        txtAddState.Text = "Yes";
                        txtEditState.Text = "";
                        DataGridPro_Init();
                        DataGridPro_AddRows();
                        DataGridPro_Text();
                        break;

                    case "Edit": 
                        JSUtil.ExecuteBlock(this, "class_below.action=\"class_below.aspx\"");
                        // Edit needs a year and product already chosen through strLeft; without
                        // one, nothing changes. AutoGenMonth fills all twelve months, so months
                        // with no stored row still get inputs.
                        if (ViewState["strSelection"] != null)
                        {
                            string[] strSelection = new string[2];
                            strSelection = (string[]) ViewState["strSelection"];
                            AutoGenMonth(strSelection);
                            DataGridPro_Text();
                            txtEditState.Text = "Yes";
                            txtAddState.Text = "";
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the stored rows for year strTemp[0] and product strTemp[1], both quote-escaped
        /// into the SQL. It then appends the sum row through CalculateSum and binds the table. Only
        /// months present in the table appear, and with no ORDER BY their order is whatever the
        /// server returns.
        /// </summary>
        private void DataGridPro_ShowALL(string[] strTemp)
        {
            string szSQL = string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_商品代码  where 年='{0}' and  商品代码='{1}'" , SqlText(strTemp[0]), SqlText(strTemp[1]));

            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(szSQL, "销售订单_商品代码");
            theDTable = theDB.theDataSet.Tables["销售订单_商品代码"];
            CalculateSum(strTemp);
            ShowDataGrid(theDTable);
        }

        /// <summary>
        /// Builds exactly twelve month rows, numbered 1 to 12 in column 0, and copies quantity and
        /// amount from the stored row whose month matches as text. For example, a stored row for
        /// month 3 fills row index 2. Months with no stored row keep empty cells. CalculateSum then
        /// adds the thirteenth row, the total.
        /// </summary>
        private void AutoGenMonth(string[] strTemp)
        {
            DataGridPro_Init();
            theDTable.Rows.Clear();

            for (int i = 0; i < 12; i++)
            {
                theDTable.Rows.Add(theDTable.NewRow());
            }
            string szSQL = string.Format("select 月  as   月份,预计销售数量  as  数量 ,预计销售金额  as  金额 from  销售订单_商品代码  where 年='{0}' and  商品代码='{1}'" , SqlText(strTemp[0]), SqlText(strTemp[1]));

            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(szSQL, "销售订单_产品分析");
            DataTable tempDT1 = theDB.theDataSet.Tables["销售订单_产品分析"];

            for (int i = 0; i < 12; i++)
            {
                theDTable.Rows[i][0] = i + 1;
            }
            
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < tempDT1.Rows.Count; j++)
                {
                    // If several stored rows share a month, the last one read wins.
                    if (theDTable.Rows[i][0].ToString() == tempDT1.Rows[j][0].ToString())
                    {
                        theDTable.Rows[i][1] = tempDT1.Rows[j][1];
                        theDTable.Rows[i][2] = tempDT1.Rows[j][2];
                    }
                }

            }
            CalculateSum(strTemp);
            ShowDataGrid(theDTable);

        }

        /// <summary>
        /// Appends one row holding the stored sums for the year and product. Its column 0 stays
        /// empty, and ShowDataGrid labels it as the subtotal. This query uses parameters rather
        /// than SqlText.
        /// </summary>
        private void CalculateSum(string[] strTemp)
        {
            SqlDataReader dataReader;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;

            // Closing first lets the method run even if the shared connection is still open.
            // Closing an already closed SqlConnection is allowed.
            sqlConnection1.Close();
            sqlConnection1.Open();

            cmd.CommandText = "select sum(预计销售数量),sum(预计销售金额)  from 销售订单_商品代码  where   年=@Year  and 商品代码=@ProductClass ";
            cmd.Parameters.Add(new SqlParameter("@Year", strTemp[0]));
            cmd.Parameters.Add(new SqlParameter("@ProductClass", strTemp[1]));
            dataReader = cmd.ExecuteReader();
            // A SUM query without GROUP BY returns one row even when nothing matches, so the total
            // row is added whenever the query succeeds.
            if (dataReader.Read())
            {
                theDTable.Rows.Add(theDTable.NewRow());
                // Both sums are NULL when no rows match. A sum that GNUtil.GetValidFigure plus
                // decimal.Parse cannot turn into a number leaves the cell empty instead of failing
                // the page.
                try
                {
                    theDTable.Rows[theDTable.Rows.Count - 1][1] = decimal.Parse(GNUtil.GetValidFigure(dataReader[0].ToString()));
                }
                catch
                {
                }
                try
                {
                    theDTable.Rows[theDTable.Rows.Count - 1][2] = decimal.Parse(GNUtil.GetValidFigure(dataReader[1].ToString()));
                }
                catch
                {
                }

            }
            sqlConnection1.Close();
        }
        /// <summary>
        /// Resets theDTable to an empty table carrying the server's schema for month, quantity and
        /// amount, then binds it. The aliases 月份, 数量 and 金额 match the grid's bound fields. The
        /// built SQL reads "select top 0 销售订单_商品代码.月  as   月份,…  from  销售订单_商品代码".
        /// </summary>
        private void DataGridPro_Init()
        {
            strShowFileds[0] = "销售订单_商品代码.月  as   月份";
            strShowFileds[1] = "销售订单_商品代码.预计销售数量  as  数量";
            strShowFileds[2] = "销售订单_商品代码.预计销售金额  as  金额";
             
            string szSQL = "select top 0 " + strShowFileds[0];
            // GetUpperBound(0) is the last index, so with three entries this loop appends entries
            // 1 and 2 after entry 0.
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                szSQL = szSQL + "," + strShowFileds[i];
            }

            szSQL = szSQL + "  from  销售订单_商品代码";
            
        
            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(szSQL, "销售订单_商品代码");
            theDTable.Clear();
            theDTable = theDB.theDataSet.Tables["销售订单_商品代码"];
            ShowDataGrid(theDTable);
        }

        /// <summary>
        /// Adds 13 blank rows: twelve months and the final row that ShowDataGrid and
        /// DataGridPro_Text treat as the total.
        /// </summary>
        private void DataGridPro_AddRows()
        {
            for (int i = 0; i < 13; i++)
            {
                theDTable.Rows.Add(theDTable.NewRow());
            }
            ShowDataGrid(theDTable);
        }

        /// <summary>
        /// Binds the table and styles one grid item per table row, so it relies on the grid
        /// producing an item for each row. The last item is coloured and labelled 小计 whatever its
        /// content. An empty table skips the loop.
        /// </summary>
        private void ShowDataGrid(DataTable DT)
        {

            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
            
            for (int i = 0;i < DT.Rows.Count;i++ )
            {
                DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
                DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
                DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].BackColor=Color.Violet;
                DataGridPro1.theDataGrid.Items[DT.Rows.Count-1].Cells[0].Text="小计";
            }
        }

        /// <summary>
        /// Rebinds the table, then turns grid cells into HTML text inputs named Row{j}Column{k},
        /// the names DataGridPro_TOtable later reads from Request.Form; row index 4's amount cell,
        /// for example, is Row4Column2. Data rows get editable inputs with client-side handlers.
        /// The last item gets read-only inputs and ends the method. An empty grid renders nothing.
        /// </summary>
        private void DataGridPro_Text()
        {
            ShowDataGrid(theDTable);

            string s = "";


            // i stays fixed at the last item index while j walks from 0 up to it.
            for (int i = DataGridPro1.theDataGrid.Items.Count - 1, j = 0; j <= i; j++)
            {
                for (int k = 0; k < DataGridPro1.theDataGrid.Columns.Count; k++)
                {
                    s = "Row" + j.ToString() + "Column" + k.ToString();
                
                    // The last row is the sum row. It is handled once, at k == 0, and the return
                    // stops both loops, so its cells are never formatted as data inputs.
                    if (j == i)
                    {

                        DataGridPro1.theDataGrid.Items[i].Cells[0].Text = "小计";
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].BackColor=Color.Violet;
                        DataGridPro1.theDataGrid.Items[i].Cells[1].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">", "Row" + i.ToString() + "Column1", theDTable.Rows[i][1].ToString());
                        DataGridPro1.theDataGrid.Items[i].Cells[2].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White; \" readOnly=\"true\"  value=\"{1}\"  type=\"text\">", "Row" + i.ToString() + "Column2", theDTable.Rows[i][2].ToString());

                        return;

                    }
                    else if (k == 0)
                    {
                        DataGridPro1.theDataGrid.Items[j].Cells[0].BackColor=Color.LightBlue;
                        DataGridPro1.theDataGrid.Items[j].Cells[0].Style.Add("TEXT-ALIGN", "center");
                        // An empty month cell, as in Add mode, shows j + 1; row index 0, for
                        // example, shows 1.
                        if (theDTable.Rows[j][k].ToString()!="" && theDTable.Rows[j][k].ToString()!=null)
                        {
                            DataGridPro1.theDataGrid.Items[j].Cells[0].Text = theDTable.Rows[j][k].ToString();
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[j].Cells[0].Text = Convert.ToString(j + 1, 10);
                        }
                    }
                    else if (k == 1)
                    {
                        // The quantity input is limited to 8 characters. The numOnchange,
                        // MyOnKeyDown and MyOnKeyUp handlers must be defined in the page's client
                        // script, as must moneyOnchange for the amount input below.
                        DataGridPro1.theDataGrid.Items[j].Cells[k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"输入数量\" maxLength=\"8\"  onchange=\"return numOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">", s, theDTable.Rows[j][k].ToString());
                    }
                    else 
                    {
                        DataGridPro1.theDataGrid.Items[j].Cells[k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:White;\" value=\"{1}\"  type=\"text\" title=\"输入金额\" maxLength=\"8\"  onchange=\"return moneyOnchange()\"   onkeydown=\"return MyOnKeyDown()\"   onkeyup=\"return MyOnKeyUp()\">", s, theDTable.Rows[j][k].ToString());
                    }
                
                }
            }
        }

        /// <summary>
        /// Rebuilds theDTable from the posted inputs. It uses int, decimal and decimal columns and
        /// one row per grid item except the last, the sum row, so a 13-item grid yields 12 rows.
        /// </summary>
        private void DataGridPro_TOtable()
        {
            theDTable.Clear();
            theDTable.Columns.Clear();

            theDTable.Columns.Add(new DataColumn("月份", typeof(int)));
            theDTable.Columns.Add(new DataColumn("数量", typeof(decimal)));
            theDTable.Columns.Add(new DataColumn("金额", typeof(decimal)));
           
            for (int i = DataGridPro1.theDataGrid.Items.Count - 1, j = 0; j < i; j++)
            {
                theDTable.Rows.Add(theDTable.NewRow());
            }
        
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                // A non-empty field sets the month to i + 1, then converts the value; for example,
                // Row3Column1 = "120" gives row 3 month 4 and quantity 120. If Convert.ToDecimal
                // rejects the text, that cell stays DBNull but the month stays set.
                if (Request.Form["Row" + i.ToString() + "Column1"] != "" && Request.Form["Row" + i.ToString() + "Column1"] != null)
                {
                    try
                    {
                        theDTable.Rows[i][0] = i + 1;
                        theDTable.Rows[i][1] = Convert.ToDecimal(Request.Form["Row" + i.ToString() + "Column1"].ToString());
                    }
                    catch
                    {
                    }
                }

                if (Request.Form["Row" + i.ToString() + "Column2"] != "" && Request.Form["Row" + i.ToString() + "Column2"] != null)
                {
                    try
                    {
                        theDTable.Rows[i][0] = i + 1;
                        theDTable.Rows[i][2] = Convert.ToDecimal(Request.Form["Row" + i.ToString() + "Column2"].ToString());
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Inserts one row per month for the year and product in Session txtValue, skipping months
        /// where both quantity and amount are empty. A single empty value is written as 0, so
        /// quantity 5 with no amount inserts 5 and 0. It indexes twelve rows of theDTable, as
        /// DataGridPro_TOtable builds them from the 13-item Add grid. It returns false when
        /// txtValue is missing or an insert fails, and months inserted before the failure stay in
        /// the table.
        /// </summary>
        private bool SaveAddRecord()
        {
             decimal nNum = 0;
             decimal nMoney=0;
            int iYear = 2002;
            string strProductClass = "";
            string CreateName = "admin";
            int iEditCount =0;
        
            if(Session["txtValue"]!=null)
            {
                // int.Parse throws if the stored year is not an integer.
                iYear=int.Parse(((string[]) Session["txtValue"])[0]);
                strProductClass = ((string[]) Session["txtValue"])[1];
            }
            else
            {
                return false;
            }
            if(Session["uid"]!=null)
            {
                CreateName =Session["uid"].ToString();
            }
        
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            sqlConnection1.Open();
        
            for (int i = 0; i < 12; i++)
            {
                iEditCount=0;
                nNum =0;
                nMoney=0;
                for (int j = 1; j < 3; j++)
                {
                    // Here iEditCount counts empty cells; a count of 2 means the month was left
                    // blank and is skipped.
                    if (theDTable.Rows[i][j] != System.DBNull.Value)
                    {
                        if (j == 1)
                        {
                            nNum = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        }
                        else
                        {
                            nMoney = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        }
                    }
                    else
                    {
                        iEditCount++;
                    }
                }
                if (iEditCount != 2)
                {
                    cmd.CommandText = "insert into 销售订单_商品代码(商品代码,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductClass,@Year,@Month,@Num,@Money,@CreateDate,@CreateName,@EditDate,@EditName)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@ProductClass", strProductClass));
                    cmd.Parameters.Add(new SqlParameter("@Year", iYear));
                    cmd.Parameters.Add(new SqlParameter("@Month", i + 1));
                    cmd.Parameters.Add(new SqlParameter("@Num", nNum));
                    cmd.Parameters.Add(new SqlParameter("@Money", nMoney));
                    // Dates are sent as short date strings, so their format follows the server's
                    // current culture.
                    cmd.Parameters.Add(new SqlParameter("@CreateDate", DateTime.Today.ToShortDateString()));
                    cmd.Parameters.Add(new SqlParameter("@CreateName", CreateName));
                    cmd.Parameters.Add(new SqlParameter("@EditDate", DateTime.Today.ToShortDateString()));
                    cmd.Parameters.Add(new SqlParameter("@EditName", CreateName));
                    try
                    {
                        cmd.ExecuteNonQuery();
                        DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, TableName.销售订单_商品代码, null, "增加表“销售订单_商品代码”中记录成功！");
                    }
                    catch (Exception e)
                    {
                        // On error, the database message is shown as an alert and the remaining
                        // months are not written.
                        JSUtil.Alert(this, "更新数据库出错！原因为：" + e.Message.ToString());
                        sqlConnection1.Close();
                        return false;
                    }
                }

            }
            sqlConnection1.Close();
            return true;
        }

        /// <summary>
        /// Saves the edit grid month by month for the year and product in ViewState strSelection. A
        /// month with no stored row is inserted unless both cells are empty. A month with a stored
        /// row is updated only when IsEditedRecord finds its values changed, and GetEditCount
        /// raises 修改次数 by one. A stored month cleared in the grid compares as 0 and 0, so a stored
        /// 10/500 becomes 0/0. It returns false when strSelection is missing or a command fails,
        /// and earlier months stay written.
        /// </summary>
        private bool SaveEditRecord()
        {

            decimal nNum = 0;
            decimal nMoney = 0;
            int iYear = 2002;
            string strProductClass = "";
            string CreateName = "admin";
            int iEditCount = 0;
            if (ViewState["strSelection"] != null)
            {
                iYear = int.Parse(((string[]) ViewState["strSelection"])[0]);
                strProductClass = ((string[]) ViewState["strSelection"])[1];
            }
            else
            {
                return false;
            }
            if (Session["uid"] != null)
            {
                CreateName = Session["uid"].ToString();
            }

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            sqlConnection1.Open();

            for (int i = 0; i < 12; i++)
            {
                iEditCount = 0;
                nNum = 0;
                nMoney = 0;
                for (int j = 1; j < 3; j++)
                {
                    if (theDTable.Rows[i][j] != System.DBNull.Value)
                    {
                        if (j == 1)
                        {
                            nNum = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        }
                        else
                        {
                            nMoney = Convert.ToDecimal(theDTable.Rows[i][j].ToString());
                        }
                    }
                    else
                    {
                        iEditCount++;
                    }
                }

                if (!InspectRepeatRecord(iYear, i + 1, strProductClass))
                {
                    if (iEditCount != 2)
                    {
                        cmd.CommandText = "insert into 销售订单_商品代码(商品代码,年,月,预计销售数量,预计销售金额,创建日期,创建人,修改日期,修改人) values (@ProductClass,@Year,@Month,@Num,@Money,@CreateDate,@CreateName,@EditDate,@EditName)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@ProductClass", strProductClass));
                        cmd.Parameters.Add(new SqlParameter("@Year", iYear));
                        cmd.Parameters.Add(new SqlParameter("@Month", i + 1));
                        cmd.Parameters.Add(new SqlParameter("@Num", nNum));
                        cmd.Parameters.Add(new SqlParameter("@Money", nMoney));
                        cmd.Parameters.Add(new SqlParameter("@CreateDate", DateTime.Today.ToShortDateString()));
                        cmd.Parameters.Add(new SqlParameter("@CreateName", CreateName));
                        cmd.Parameters.Add(new SqlParameter("@EditDate", DateTime.Today.ToShortDateString()));
                        cmd.Parameters.Add(new SqlParameter("@EditName", CreateName));
                        try
                        {
                            cmd.ExecuteNonQuery();
                            DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 268, null,"增加表“销售订单_商品代码”中记录成功！");
                        }
                        catch (Exception e)
                        {
                            JSUtil.Alert(this, "更新数据库出错！原因为：" + e.Message.ToString());
                            sqlConnection1.Close();
                            return false;
                        }
                    }
                }
                else
                {
                    // iEditCount is reused here: from this point it holds the new 修改次数 value, not
                    // the empty-cell count.
                    if (IsEditedRecord(iYear, i + 1, strProductClass, nNum, nMoney))
                    {
                        iEditCount = GetEditCount(iYear, i + 1, strProductClass);
                        cmd.CommandText = "update  销售订单_商品代码  set 预计销售数量=@Num,预计销售金额=@Money,修改日期=@EditDate,修改人=@EditName,修改次数=@EditCount where 商品代码=@ProductClass and 年=@Year and 月=@Month ";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@Num", nNum));
                        cmd.Parameters.Add(new SqlParameter("@Money", nMoney));
                        cmd.Parameters.Add(new SqlParameter("@EditDate", DateTime.Today.ToShortDateString()));
                        cmd.Parameters.Add(new SqlParameter("@EditName", CreateName));
                        cmd.Parameters.Add(new SqlParameter("@EditCount", iEditCount));
                        cmd.Parameters.Add(new SqlParameter("@ProductClass", strProductClass));
                        cmd.Parameters.Add(new SqlParameter("@Year", iYear));
                        cmd.Parameters.Add(new SqlParameter("@Month", i + 1));
                        try
                        {
                            cmd.ExecuteNonQuery();
                            DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, TableName.销售订单_商品代码, null, "修改表“销售订单_商品代码”中记录成功！");
                        }
                        catch (Exception e)
                        {
                            JSUtil.Alert(this, "更新数据库出错！原因为：" + e.Message.ToString());
                            sqlConnection1.Close();
                            return false;
                        }


                    }
                }


            }
            sqlConnection1.Close();
            return true;

        }
        
        /// <summary>
        /// Returns true when no stored row has exactly these quantity and amount values, which
        /// means the month was changed. The values are written into the SQL as text, as typed.
        /// </summary>
        private bool IsEditedRecord(int iYear, int iMonth, string strProductClass, decimal nNum, decimal nMoney)
        {
            bool bRet = true;
            string strCommand = string.Format("select *  from   销售订单_商品代码   where 年={0} and 月={1} and   商品代码='{2}' and 预计销售数量={3} and 预计销售金额={4} ", iYear, iMonth, SqlText(strProductClass), nNum, nMoney);
            DBZenberia theDB = new DBZenberia();
            if (theDB.ExecuteSelectCommand(strCommand, " 销售订单_商品代码") < 1)
            {
                return bRet;
            }
            else
            {
                return (!bRet);
            }

        }
        /// <summary>
        /// Returns true when at least one stored row exists for the year, month and product, that
        /// is, when ExecuteSelectCommand returns 1 or more.
        /// </summary>
        private bool InspectRepeatRecord(int iYear, int iMonth, string strProductClass)
        {
            bool bRet = false;
            string strCommand = string.Format("select *  from   销售订单_商品代码   where 年={0} and 月={1}  and   商品代码='{2}' ", iYear, iMonth, SqlText(strProductClass));
            DBZenberia theDB = new DBZenberia();
            if (theDB.ExecuteSelectCommand(strCommand, " 销售订单_商品代码") < 1)
            {
                return bRet;
            }
            else
            {
                return (!bRet);
            }

        }
        /// <summary>
        /// Returns the stored 修改次数 of the first matching row plus one, so a stored 2 gives 3. A
        /// NULL or unparsable count, or one beyond the Int16 range, counts as 0 and yields 1. No
        /// matching row returns 0.
        /// </summary>
        private int GetEditCount(int iYear, int iMonth, string strProductClass)
        {
            int iRet;

            string strCommand = string.Format("select 修改次数  from   销售订单_商品代码   where 年={0}  and 月={1}  and   商品代码='{2}' ", iYear, iMonth, SqlText(strProductClass));
            DBZenberia theDB = new DBZenberia();
            if (theDB.ExecuteSelectCommand(strCommand, "销售订单_商品代码") >= 1)
            {
                DataTable tempDT1 = theDB.theDataSet.Tables["销售订单_商品代码"];
                try
                {
                    iRet = Convert.ToInt16((tempDT1.Rows[0]["修改次数"]).ToString(), 10);
                }
                catch
                {
                    iRet = 0;
                }
                iRet++;
                return iRet;
            }
            else
            {
                return 0;
            }

        }
        #endregion 

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent has already attached the Init handler, so class_below_Init runs
            // when base.OnInit raises Init.
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.class_below_Init);

        }
        #endregion

        /// <summary>
        /// Sets up the grid before Load runs. It adds three bound columns whose data fields 月份, 数量
        /// and 金额 must match the aliases in the selects here and the columns DataGridPro_TOtable
        /// builds. The widths apply to the columns in order. It also allocates strShowFileds, which
        /// DataGridPro_Init fills.
        /// </summary>
        private void class_below_Init(object sender, EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth = "32,150,150";
            strShowFileds = new string[3];
            strShowFileds[0] = "月份";
            strShowFileds[1] = "数量";
            strShowFileds[2] = "金额";
          
            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                BoundColumn Bc = new BoundColumn();
                Bc.HeaderText = strShowFileds[i];
                Bc.DataField = strShowFileds[i];
                DataGridPro1.theDataGrid.Columns.Add(Bc);
            }        
        }
    }
}
