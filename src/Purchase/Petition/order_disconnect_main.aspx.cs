/*
 * Runs a web page that splits one purchase requisition line across several suppliers. Each grid
 * row holds a supplier id, the supplier's short name, a rate and a quantity. The grid is rebuilt
 * on every request: on first load it comes from the database, and on later requests it comes from
 * posted text inputs named "yyy" plus the row index plus the column index, which the page writes
 * into the cells as raw HTML. A request is either a plain postback, whose query string can name an
 * input whose double-click or blur should be handled, or a request carrying a Session "Event"
 * value that adds a row, deletes the selected row, or validates and saves. Entry values
 * (requisition id, line number, total quantity) arrive in Session and are moved into ViewState,
 * and every database call opens and closes the one shared connection.
 */
namespace brametra.Purchase.Petition
{
    /// <summary>
    /// Column indexes 0 to 3 (supplier id, short name, rate, quantity) come from the order in which
    /// the Init handler adds the bound columns, and every index-based loop and every
    /// "yyy{row}{col}" input name below depends on that order.
    /// </summary>
    public class order_disconnect_main : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Shows the running total of the quantity column, or the expected total passed in through
        /// Session on first load.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
        /// <summary>
        /// Rows are read and rewritten through theDataGrid.Items, and each cell's Text is replaced
        /// with an INPUT element so that the values come back in Request.Form on the next postback.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection per page instance, shared by every query method. Each method opens it,
        /// reads or writes, and closes it again, so no query method may be called while another
        /// still has it open, and a reader must be closed before the connection.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Binds an already executed reader. The caller must keep the connection open during
        /// DataBind and close the reader and connection afterwards.
        /// </summary>
        private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
        {
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();
        }
        /// <summary>
        /// Binds the split rows that have no requisition id. On first load this is the baseline
        /// before a specific line is shown, and after a failed DblClickorBlur it resets the grid,
        /// leaving plain text cells instead of inputs.
        /// </summary>
        private void ShowNone()
        {
            System.Data.SqlClient.SqlDataReader dreader = null;
            System.Data.SqlClient.SqlCommand dcmd = new System.Data.SqlClient.SqlCommand();
            dcmd.Connection = this.sqlConnection1;
            // The inner join on supplier id drops any split row whose supplier has no matching
            // record, so such rows never reach the grid.
            dcmd.CommandText = "select 采购进货_拆单维护.供应商编号,基础信息_供应商档案.供应商简称,采购进货_拆单维护.采购比率,采购进货_拆单维护.采购数量 from 采购进货_拆单维护,基础信息_供应商档案 where 采购进货_拆单维护.供应商编号=基础信息_供应商档案.供应商编号 and 采购进货_拆单维护.请购单号 IS NULL";
            this.sqlConnection1.Open();
            dreader = dcmd.ExecuteReader();
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();
            dreader.Close();
            this.sqlConnection1.Close();
        }
        /// <summary>
        /// strs0 is the requisition id and strs1 the line number, taken from Session or ViewState.
        /// Both are sent as SQL parameters, so their text is never spliced into the query.
        /// </summary>
        private void ShowData(string strs0, string strs1)
        {
            System.Data.SqlClient.SqlDataReader dreader = null;
            System.Data.SqlClient.SqlCommand dcmd = new System.Data.SqlClient.SqlCommand();
            dcmd.Connection = this.sqlConnection1;
            dcmd.CommandText = "select 采购进货_拆单维护.供应商编号,基础信息_供应商档案.供应商简称,采购进货_拆单维护.采购比率,采购进货_拆单维护.采购数量 from 采购进货_拆单维护,基础信息_供应商档案 where 采购进货_拆单维护.供应商编号=基础信息_供应商档案.供应商编号 and 采购进货_拆单维护.请购单号=@petitionid and 采购进货_拆单维护.行号=@rownum ";
            dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@petitionid", strs0));
            dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@rownum", strs1));
            this.sqlConnection1.Open();
            dreader = dcmd.ExecuteReader();
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();
            dreader.Close();
            this.sqlConnection1.Close();
        }
        /// <summary>
        /// Fills the short-name column from the posted supplier ids, one lookup query per row that
        /// has an id. For example, if "yyy20" holds "S01", cell 1 of row 2 becomes the stored short
        /// name, or an empty string when no supplier matches.
        /// </summary>
        private void WriteShort()
        {
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                // The posted id must exist and be non-blank after trimming; otherwise the short
                // name is cleared so it cannot keep a value from a previous row layout.
                if ((Request.Form[string.Format("yyy{0}0", i.ToString())] != null) && ((Request.Form[string.Format("yyy{0}0", i.ToString())].ToString().Trim()) != ""))
                {
                    this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text = this.GetManufacturerShort(Request.Form[string.Format("yyy{0}0", i.ToString())].ToString());
                }
                else
                {
                    this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text = "";
                }
            }
        }
        /// <summary>
        /// Used on the first load of an editable page whose line has no stored split. It binds 13
        /// empty rows, and because nothing is posted on a first load, add-state rendering gives
        /// every row an empty id input and zero rate and quantity.
        /// </summary>
        private void FirstLoadInEditState()
        {
            System.Data.DataTable dirs = this.DataGridPro1.GenSourceTable();
            System.Data.DataRow drir;
            for (int i = 0; i < 13; i++)
            {
                drir = dirs.NewRow();
                dirs.Rows.Add(drir);
            }
            this.DataGridPro1.DataSource = dirs;
            this.DataGridPro1.DataBind();
            this.ShowAllManufacturerInAddState();
        }
        /// <summary>
        /// Turns values bound from the database into editable inputs, so it reads each cell's
        /// current Text instead of Request.Form. Column 1 keeps its bound text and only gets a
        /// background colour, so the short name stays read-only.
        /// </summary>
        private void ShowAllManufacturerInEditState()
        {
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (j == 1)
                    {
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                    }
                    else if (j == 0)
                    {
                        // The cell text is HTML-decoded, trimmed and then attribute-encoded, so an
                        // entity placeholder such as &nbsp; in an empty cell becomes an empty
                        // value rather than literal entity text, and quotes in stored data cannot
                        // end the value attribute early.
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.HtmlDecode(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()), i.ToString(), j.ToString());
                    }
                    else if (j == 2)
                    {
                        // Column 2 is rendered disabled. Browsers leave disabled controls out of a
                        // posted form, so "yyy{i}2" never appears in Request.Form on the next
                        // request.
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\"  disabled  type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.HtmlDecode(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()), i.ToString(), j.ToString());
                    }
                    else if (j == 3)
                    {
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.HtmlDecode(this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()).Trim()), i.ToString(), j.ToString());
                    }
                }
                // Sets the fixed row height so that the 100%-height inputs fill each row evenly.
                this.DataGridPro1.theDataGrid.Items[i].Height = System.Web.UI.WebControls.Unit.Parse("19");
            }
        }
        /// <summary>
        /// Appends one blank row after the rows already in the grid source. The new row's inputs
        /// have names that were not posted, so add-state rendering shows it empty with zeros.
        /// </summary>
        private void EventAddManufacturer()
        {
            System.Data.DataTable dirs = this.DataGridPro1.GenSourceTable();
            System.Data.DataRow drir;
            drir = dirs.NewRow();
            dirs.Rows.Add(drir);
            this.DataGridPro1.DataSource = dirs;
            this.DataGridPro1.DataBind();
            this.ShowAllManufacturerInAddState();
            // Runs after DataBind and rendering because binding replaces the cell text. It
            // overwrites column 1 with a fresh database lookup for every posted supplier id.
            this.WriteShort();
        }
        /// <summary>
        /// Rebuilds every row's inputs from the values just posted under the same row and column
        /// indexes, so typed values survive a postback. It then applies any double-click or blur
        /// request and refreshes the total.
        /// </summary>
        private void ShowAllManufacturerInAddState()
        {
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (j == 1)
                    {
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                    }
                    else if (this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())] != null)
                    {
                        // The generic input is always overwritten below, because j can only be 0,
                        // 2 or 3 in this branch.
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\"  style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" >", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        if (j == 0)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        }
                        else if (j == 2)
                        {
                            // Because column 2 is disabled, it is never posted, so in practice
                            // this branch is not taken for it and the else branch renders it with
                            // "0".
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" disabled style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        }
                        else if (j == 3)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        }
                    }
                    else
                    {
                        // No posted value, as for a freshly added row. The id starts empty, and
                        // the rate and quantity start at "0".
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\"  style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\">", i.ToString(), j.ToString());
                        if (j == 0)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", i.ToString(), j.ToString());
                        }
                        else if (j == 2)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" disabled style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"0\" name=\"yyy{0}{1}\" onblur=\"numonblur();\">", i.ToString(), j.ToString());
                        }
                        else if (j == 3)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"0\" name=\"yyy{0}{1}\" onblur=\"numonblur();\">", i.ToString(), j.ToString());
                        }
                    }
                }
                this.DataGridPro1.theDataGrid.Items[i].Height = System.Web.UI.WebControls.Unit.Parse("19");
            }
            // Any exception from DblClickorBlur is caught here. For example, a posted field it
            // expects may be missing, which makes its ToString call on null throw. The user then
            // sees an alert, and ShowNone rebinds the grid without inputs.
            try
            {
                this.DblClickorBlur();
            }
            catch
            {
                brametra.JSUtil.Alert(this, "please log-on;");
                this.ShowNone();
            }
            // The total is recalculated from the posted values on every add-state render, so the
            // text box follows the quantities the user has typed.
            this.TextBox1.Text = this.AllCount().ToString();
        }
        /// <summary>
        /// Handles one client-side action named in the query string. The three triggers are checked
        /// in order (a supplier chosen by double-click, blur on an id input, blur on a quantity
        /// input), and the method returns after the first row that matches. A row matches when its
        /// built input name, such as "yyy30" for row 3 column 0, equals the query string value
        /// exactly.
        /// </summary>
        private void DblClickorBlur()
        {
            int i = 0;
            string inputName = "";
            // All three values are needed. The supplier id and short name are taken from Session,
            // and the query string names the input that started the selection.
            if ((this.Session["mySelectedProvider"] != null) && (this.Session["mySelectedProviderShort"] != null) && (Request.QueryString["clickedid_selectedManufacturer"] != null))
            {
                i = 0;
                for (; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    inputName = "yyy" + i.ToString() + "0";
                    if (inputName == Request.QueryString["clickedid_selectedManufacturer"].ToString())
                    {
                        this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}0\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Session["mySelectedProvider"].ToString()), i.ToString());
                        this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text = this.Session["mySelectedProviderShort"].ToString().Trim();
                        // Both Session entries are cleared once they are applied, so the same
                        // selection is not written again on a later postback.
                        this.Session["mySelectedProvider"] = null;
                        this.Session["mySelectedProviderShort"] = null;
                        return;
                    }
                }
            }
            // Blur on a supplier id input: the typed id is checked against the supplier table
            // before it is kept.
            if (Request.QueryString["OnBlur"] != null)
            {
                i = 0;
                for (; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    inputName = "yyy" + i.ToString() + "0";
                    if (inputName == Request.QueryString["OnBlur"].ToString())
                    {
                        // If the named input was not posted, Request.Form returns null and
                        // ToString throws. That exception reaches the catch block in
                        // ShowAllManufacturerInAddState.
                        if (this.HaveManufacturer(Request.Form[string.Format("yyy{0}0", i.ToString())].ToString()).Equals(false))
                        {
                            // An unknown id clears both the id input and the short name, then
                            // alerts the user.
                            this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}0\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", "", i.ToString());
                            this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text = "";
                            brametra.JSUtil.Alert(this, "您所输入的供应商不存在或输入有误！");
                            return;
                        }
                        this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}0\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", System.Web.HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}0", i.ToString())].ToString()), i.ToString());
                        this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text = this.GetManufacturerShort(Request.Form[string.Format("yyy{0}0", i.ToString())].ToString());
                        return;
                    }
                }
            }
            // Blur on a quantity input: HaveNum checks the characters, and an invalid entry is
            // reset to "0". HaveNum itself shows the alert.
            if (Request.QueryString["numonblur"] != null)
            {
                i = 0;
                for (; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
                {
                    inputName = "yyy" + i.ToString() + "3";
                    if (inputName == Request.QueryString["numonblur"].ToString())
                    {
                        if (this.HaveNum(Request.Form[string.Format("yyy{0}3", i.ToString())].ToString()).Equals(false))
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[3].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}3\" onblur=\"numonblur();\">", "0", i.ToString());
                            return;
                        }
                        this.DataGridPro1.theDataGrid.Items[i].Cells[3].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}3\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("yyy{0}3", i.ToString())].ToString()), i.ToString());
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Sums the quantity column over rows that have both a non-blank supplier id and a
        /// non-blank quantity. Values that float.Parse rejects are skipped, not treated as errors.
        /// For example, quantities "40", "60" and "abc" give 100. Parsing uses the server's current
        /// culture.
        /// </summary>
        private float AllCount()
        {
            float temp = 0;
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                if ((Request.Form[string.Format("yyy{0}0", i.ToString())] != null && Request.Form[string.Format("yyy{0}0", i.ToString())].ToString().Trim() != "") && (Request.Form[string.Format("yyy{0}3", i.ToString())] != null && Request.Form[string.Format("yyy{0}3", i.ToString())].ToString().Trim() != ""))
                {
                    try
                    {
                        temp = temp + float.Parse(Request.Form[string.Format("yyy{0}3", i.ToString())].ToString().Trim());
                    }
                    catch (System.FormatException)
                    {
                    }
                    catch (System.OverflowException)
                    {
                    }
                }
            }
            return temp;
        }
        /// <summary>
        /// Removes the row whose index the selection handler stored in ViewState, then re-renders
        /// the remaining rows from the posted values. Each input is renamed to its new row index.
        /// </summary>
        private void EventDeleteManufacturer()
        {
            int SelectedRowIndex = -1;
            // Null means no selection event has happened yet on this page, so the user is asked to
            // pick a record.
            if (this.ViewState["myselectedrowindex"] == null)
            {
                brametra.JSUtil.Alert(this, "请选择一条记录！");
                return;
            }
            // -1 means the selection was cleared. The grid is still re-rendered from the posted
            // values before the alert, so nothing the user typed is lost.
            if ((int)this.ViewState["myselectedrowindex"] != -1)
            {
                System.Data.DataTable dirs = this.DataGridPro1.GenSourceTable();
                // A deleted DataRow drops out of the table's default view, so it is not bound. The
                // grid then has one row fewer than the form that was posted.
                dirs.Rows[(int)this.ViewState["myselectedrowindex"]].Delete();
                SelectedRowIndex = (int)this.ViewState["myselectedrowindex"];
                this.DataGridPro1.DataSource = dirs;
                this.DataGridPro1.DataBind();
            }
            else
            {
                this.ShowAllManufacturerInAddState();
                brametra.JSUtil.Alert(this, "请选中一行记录，再进行删除！");
                return;
            }
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                // Maps each new row to the posted row it came from. Rows before the deleted index
                // keep their index, and later rows shift up by one. For example, deleting row 1 of
                // 4 makes new rows 0, 1 and 2 read old rows 0, 2 and 3.
                int m = i;
                if (i >= SelectedRowIndex)
                {
                    m = m + 1;
                }
                for (int j = 0; j < 4; j++)
                {
                    if (j == 1)
                    {
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                    }
                    else if (this.Request.Form[string.Format("yyy{0}{1}", m.ToString(), j.ToString())] != null)
                    {
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\"   style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", m.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        if (j == 0)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", m.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        }
                        else if (j == 2)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" disabled style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", m.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        }
                        else if (j == 3)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"{0}\" name=\"yyy{1}{2}\" onblur=\"numonblur();\">", System.Web.HttpUtility.HtmlAttributeEncode(this.Request.Form[string.Format("yyy{0}{1}", m.ToString(), j.ToString())].ToString()), i.ToString(), j.ToString());
                        }
                    }
                    else
                    {
                        // Rows without posted values get empty inputs here, including empty rate
                        // and quantity, unlike add-state rendering, which writes "0".
                        this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\">", i.ToString(), j.ToString());
                        if (j == 0)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" ondblclick=\"selectManufacturer();\"  onblur=\"OnBlur();\" title=\"双击选择\">", i.ToString(), j.ToString());
                        }
                        else if (j == 2)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" disabled style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" onblur=\"numonblur();\">", i.ToString(), j.ToString());
                        }
                        else if (j == 3)
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT onfocus=\"event.srcElement.select();\" style=\"FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; HEIGHT: 100%;COLOR: blue; BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;\" type=\"text\" value=\"\" name=\"yyy{0}{1}\" onblur=\"numonblur();\">", i.ToString(), j.ToString());
                        }
                    }
                }
                this.DataGridPro1.theDataGrid.Items[i].Height = System.Web.UI.WebControls.Unit.Parse("19");
            }
        }
        /// <summary>
        /// Accepts a string only if every character is a digit, '.', 'E', '+' or '-'. The order of
        /// those characters is not checked. For example, "12.5" and "1-2" pass, "12a" fails at 'a',
        /// and an empty string passes because the loop never runs. On the first rejected character
        /// the method alerts the user and returns false.
        /// </summary>
        private bool HaveNum(string strs1)
        {
            System.CharEnumerator charstr = strs1.GetEnumerator();
            bool isNumber = true;
            while (charstr.MoveNext())
            {
                if ((charstr.Current.CompareTo('9') <= 0) && (charstr.Current.CompareTo('0') >= 0))
                {
                }
                else if (charstr.Current.CompareTo('.') == 0)
                {
                }
                else if (charstr.Current.CompareTo('E') == 0)
                {
                }
                else if (charstr.Current.CompareTo('+') == 0)
                {
                }
                else if (charstr.Current.CompareTo('-') == 0)
                {
                }
                else
                {
                    brametra.JSUtil.Alert(this, "您所输入的请购数量有误！");
                    isNumber = false;
                    break;
                }
            }
            return isNumber;
        }
        /// <summary>
        /// Returns true when at least one supplier record has exactly this id. The id is sent as a
        /// parameter and compared by the database.
        /// </summary>
        private bool HaveManufacturer(string strs1)
        {
            bool isFound = false;
            System.Data.SqlClient.SqlDataReader dreader = null;
            System.Data.SqlClient.SqlCommand dcmd = new System.Data.SqlClient.SqlCommand();
            dcmd.Connection = this.sqlConnection1;
            dcmd.CommandText = "select * from 基础信息_供应商档案 where 供应商编号=@supplierid";
            dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@supplierid", strs1));
            this.sqlConnection1.Open();
            dreader = dcmd.ExecuteReader();
            if (dreader.Read())
            {
                isFound = true;
            }
            dreader.Close();
            this.sqlConnection1.Close();
            return isFound;
        }
        /// <summary>
        /// Returns the trimmed first column of the first matching supplier record, or an empty
        /// string when there is no match. WriteShort and the blur handler use an empty result to
        /// leave the short name blank.
        /// </summary>
        private string GetManufacturerShort(string strs1)
        {
            string strtemp = "";
            System.Data.SqlClient.SqlDataReader dreader = null;
            System.Data.SqlClient.SqlCommand dcmd = new System.Data.SqlClient.SqlCommand();
            dcmd.Connection = this.sqlConnection1;
            dcmd.CommandText = "select 供应商简称 from 基础信息_供应商档案 where 供应商编号=@supplierid";
            dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@supplierid", strs1));
            this.sqlConnection1.Open();
            dreader = dcmd.ExecuteReader();
            if (dreader.Read())
            {
                strtemp = dreader[0].ToString().Trim();
            }
            dreader.Close();
            this.sqlConnection1.Close();
            return strtemp;
        }
        /// <summary>
        /// Keeps only the clicked row index in ViewState, where EventDeleteManufacturer later reads
        /// it. When the grid reports no selected items, -1 is stored instead, so a deselect is
        /// distinct from never having selected.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            if (this.DataGridPro1.SelectedItemCount == 0)
            {
                this.ViewState["myselectedrowindex"] = -1;
                return;
            }
            this.ViewState["myselectedrowindex"] = iMouseClickedRowIndex;
        }
        /// <summary>
        /// Save check. Every row with a supplier id must have a parseable quantity, at least one
        /// such row must exist, and the quantities must add up exactly to the total stored in
        /// ViewState on first load.
        /// </summary>
        private bool SaveManufacturer_check()
        {
            bool hasSupplier = false;
            float tempfloat = 0;
            for (int j = 0; j < this.DataGridPro1.theDataGrid.Items.Count; j++)
            {
                if ((Request.Form[string.Format("yyy{0}0", j.ToString())] != null) && ((Request.Form[string.Format("yyy{0}0", j.ToString())].ToString().Trim()) != ""))
                {
                    try
                    {
                        // A row with an id but a quantity that cannot be parsed, or that
                        // overflows, makes the whole check fail.
                        tempfloat = tempfloat + float.Parse(Request.Form[string.Format("yyy{0}3", j.ToString())].ToString().Trim());
                    }
                    catch (System.FormatException)
                    {
                        return false;
                    }
                    catch (System.OverflowException)
                    {
                        return false;
                    }
                    hasSupplier = true;
                }
            }
            if (hasSupplier.Equals(false))
            {
                return false;
            }
            // Exact float equality. For a total of "100", rows of 30 and 70 pass, and 30 and 60
            // fail. ViewState "TotalCount" must have been set on first load for this line to run.
            if (tempfloat != float.Parse(this.ViewState["TotalCount"].ToString().Trim()))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Replaces the stored split for one requisition line. It deletes every stored row for the
        /// requisition id and line number, then inserts one row per grid row that has a supplier
        /// id. It returns false after alerting the user if any statement fails.
        /// </summary>
        private bool SaveManufacturer(string strs0, string strs1)
        {
            int i = 0, j = 0;
            for (i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    if (j != 1)
                    {
                        if (this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())] != null)
                        {
                            // Copies the raw posted text into cells 0, 2 and 3, so the insert loop
                            // below reads what the user typed. Cells whose input was not posted,
                            // such as the disabled column 2, become empty.
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = this.Request.Form[string.Format("yyy{0}{1}", i.ToString(), j.ToString())].ToString();
                        }
                        else
                        {
                            this.DataGridPro1.theDataGrid.Items[i].Cells[j].Text = "";
                        }
                    }
                }
            }
            System.Data.SqlClient.SqlCommand dcmd = new System.Data.SqlClient.SqlCommand();
            dcmd.Connection = this.sqlConnection1;
            // The delete runs first and on its own. Each insert below opens and closes the
            // connection separately, so when an insert fails, the delete and any earlier inserts
            // have already been applied.
            dcmd.CommandText = "delete from 采购进货_拆单维护 where 请购单号=@petitionid and 行号=@rownum ";
            dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@petitionid", strs0));
            dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@rownum", strs1));
            this.sqlConnection1.Open();
            try
            {
                dcmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {

                brametra.JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e.Message);
                this.sqlConnection1.Close();
                return false;
            }
            this.sqlConnection1.Close();
            for (i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                // Rows with a blank supplier id are skipped, so the blank padding rows from the
                // first load are never stored.
                if (this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim() != "")
                {
                    string strs_supplierid = this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim();
                    string strs_addrate = this.DataGridPro1.theDataGrid.Items[i].Cells[2].Text.ToString().Trim();
                    string strs_amount = this.DataGridPro1.theDataGrid.Items[i].Cells[3].Text.ToString().Trim();
                    dcmd.CommandText = "insert into 采购进货_拆单维护(请购单号,行号,供应商编号,采购比率,采购数量) values(@petitionid,@rownum,@supplierid,@addrate,@amount)";
                    // The same command object is reused, so the previous statement's parameters
                    // must be cleared before this statement's five are added.
                    dcmd.Parameters.Clear();
                    dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@petitionid", strs0));
                    dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@rownum", strs1));
                    dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@supplierid", strs_supplierid));
                    dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@addrate", strs_addrate));
                    dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@amount", strs_amount));
                    this.sqlConnection1.Open();
                    try
                    {
                        dcmd.ExecuteNonQuery();
                    }
                    catch (System.Exception e)
                    {

                        brametra.JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e.Message);
                        this.sqlConnection1.Close();
                        return false;
                    }
                    this.sqlConnection1.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Every request passes through here. A first load sets up state from Session, and a
        /// postback either runs the Session "Event" action or re-renders the grid in add state.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // View-only entry: the requested line is shown as plain bound text with its total,
                // without inputs, and the method returns before edit state is set. The marker in
                // ViewState is kept.
                if (this.Session["NotInEditing1"] != null)
                {
                    this.ViewState["NotInEditing"] = "true";
                    this.Session["NotInEditing1"] = null;
                    if ((this.Session["DataGridSelectionleft"] != null) && (this.Session["rownum"] != null) && (this.Session["TotalCount"] != null))
                    {
                        this.ShowData(this.Session["DataGridSelectionleft"].ToString().Trim(), this.Session["rownum"].ToString().Trim());
                        this.TextBox1.Text = this.Session["TotalCount"].ToString();
                        this.Session["rownum"] = null;
                        this.Session["DataGridSelectionleft"] = null;
                        this.Session["TotalCount"] = null;
                    }
                    return;
                }
                // Binds the baseline rows first, so the grid has content even when no line id was
                // passed in.
                this.ShowNone();
                if (this.Session["TotalCount"] != null)
                {
                    this.ViewState["TotalCount"] = this.Session["TotalCount"].ToString().Trim();
                    this.Session["TotalCount"] = null;
                }
                else
                {
                    // Without an expected total, the page cannot validate a save, so the parent
                    // window is closed.
                    brametra.JSUtil.CloseParent(this);
                }
                if ((this.Session["DataGridSelectionleft"] != null) && (this.Session["rownum"] != null))
                {
                    // The requisition id and line number move from Session into ViewState, so
                    // later postbacks, including the save, still know which line they edit.
                    this.ViewState["DataGridSelectionleft"] = this.Session["DataGridSelectionleft"].ToString().Trim();
                    this.ViewState["rownum"] = this.Session["rownum"].ToString().Trim();
                    this.Session["rownum"] = null;
                    this.Session["DataGridSelectionleft"] = null;
                    this.ShowData(this.ViewState["DataGridSelectionleft"].ToString().Trim(), this.ViewState["rownum"].ToString().Trim());
                }
                this.ViewState["editstate"] = null;
                // NotInEditing is never set on this path during a first load, so editstate always
                // becomes "true" here. Later postbacks read editstate from ViewState to decide
                // whether to re-render in add state.
                if (this.ViewState["NotInEditing"] == null)
                {
                    this.ViewState["editstate"] = "true";
                }
                // With no stored split for the line, the editor starts with 13 blank rows.
                // Otherwise the stored rows are converted to inputs, and the expected total is
                // shown instead of a computed sum.
                if ((this.ViewState["editstate"] != null) && ((this.ViewState["editstate"].ToString().Trim() == "true") && (this.DataGridPro1.theDataGrid.Items.Count < 1)))
                {
                    this.FirstLoadInEditState();
                }
                else
                {
                    this.ShowAllManufacturerInEditState();
                    this.TextBox1.Text = (this.ViewState["TotalCount"] == null ? "0" : this.ViewState["TotalCount"].ToString());
                    return;
                }
            }
            // The Session "Event" value is cleared before its action runs, so the action runs only
            // once even if it ends early.
            if (this.Session["Event"] != null)
            {
                switch (this.Session["Event"].ToString())
                {

                    case "AddManufacturer":
                        this.Session["Event"] = null;
                        this.EventAddManufacturer();
                        break;
                    case "DeleteManufacturer":
                        this.Session["Event"] = null;
                        // The grid is rendered from the posted values before the delete, so an
                        // early return from EventDeleteManufacturer (no selection) still leaves
                        // the inputs in place. The total is then recalculated over the rebound
                        // rows.
                        this.ShowAllManufacturerInAddState();
                        this.EventDeleteManufacturer();
                        this.TextBox1.Text = this.AllCount().ToString();
                        break;
                    case "OK":
                        this.Session["Event"] = null;
                        if (this.SaveManufacturer_check().Equals(false))
                        {
                            brametra.JSUtil.Alert(this, "请购数量不符！");
                            return;
                        }
                        // Saving needs both ViewState keys. The && chain stops before
                        // SaveManufacturer when either key is missing, and the parent window
                        // closes only after a successful save.
                        if ((this.ViewState["DataGridSelectionleft"] != null) && ((this.ViewState["rownum"] != null) && (this.SaveManufacturer(this.ViewState["DataGridSelectionleft"].ToString().Trim(), this.ViewState["rownum"].ToString().Trim()).Equals(true))))
                        {
                            brametra.JSUtil.CloseParent(this);
                        }
                        break;
                    case "SaveManufacturer":
                        this.Session["Event"] = null;

                        break;
                }
            }
            else if (this.ViewState["editstate"] != null)
            {
                // A plain postback on an editable page re-renders the inputs from the posted
                // values, which also handles any double-click or blur action named in the query
                // string.
                this.ShowAllManufacturerInAddState();
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // base.OnInit raises the Init event. The handler that InitializeComponent attached
            // just before then builds the grid columns, before view state and postback data are
            // processed.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.order_disconnect_main_Init);

        }
        #endregion
        /// <summary>
        /// Registers the row-selection callback and builds the four bound columns. Both must exist
        /// before the grid restores its state on a postback.
        /// </summary>
        private void order_disconnect_main_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            System.Web.UI.WebControls.BoundColumn column;
            // Each header is also the DataField, so these strings must match the column names
            // returned by the SELECT statements in ShowNone and ShowData, or DataBind will not
            // find the fields.
            string[] columnheaders = { "供应商编号", "供应商简称", "采购比率", "采购数量" };
            this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            for (int i = 0; i <= columnheaders.GetUpperBound(0); i++)
            {
                column = new System.Web.UI.WebControls.BoundColumn();
                column.HeaderText = columnheaders[i];
                column.DataField = columnheaders[i];
                this.DataGridPro1.theDataGrid.Columns.Add(column);
            }
            // A fixed pixel width. The 100%-width inputs divide it among the four columns.
            this.DataGridPro1.Width = 385;
        }
    }
}
