/*
 * Serves the lower grid frame of a process-routing editor. It lists the process rows of one
 * material from 工艺路线_工艺文件 in DataGridPro1, turns one row into HTML inputs for adding or editing,
 * and writes the posted inputs back with INSERT and UPDATE commands. Session keys such as Event,
 * SaveExit, SaveContinue, EditRow, ShowFields and MaterielNumber steer each request, and the page
 * answers by calling JSUtil.SubmitForm with forms in frames a, c, d and e. Init rebuilds the grid
 * columns from Session["ShowFields"] and binds a placeholder view; Page_Load then either saves a
 * row or reloads the rows and renders the add row, edit row, search, filter, print or output view.
 * Inputs are named yyy plus the column index on the add row and xxx plus the column index on the
 * edit row, so ShowFields' order must match the grid's cell order both on the rendering request
 * and on the saving one.
 */
namespace brametra.ProductData.StandardRouting
{
    using brametra.CustomControl;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Page code-behind whose working state lives almost entirely in Session; an instance holds
    /// only its two grids and one SQL connection.
    /// </summary>
    public class techedit_d : Page
    {
        /// <summary>
        /// Editing grid. Its bound columns come from Session["ShowFields"] in techedit_d_Init, and
        /// on the paths that reach Event_Add and Refresh its DataSource is a DataView, which those
        /// methods cast back.
        /// </summary>
        protected DataGridPro DataGridPro1;
        /// <summary>
        /// Second grid, filled only by Prepare with the joined tool, gauge and mould rows, and then
        /// printed or turned into a DataTable for Output.
        /// </summary>
        protected DataGridPro DataGridPro2;
        /// <summary>
        /// Add-row flag stored in Session under techedit_d_eee, so although the property is static
        /// each user session has its own value; it reads 0 when the key is absent. Page_Load sets
        /// it to 1 when it first renders the blank add row and treats any value above 0 as "already
        /// shown", so Refresh redisplays posted inputs instead of a fresh row. Saves, first
        /// requests and Session["ClearEEE"] set it back to 0.
        /// </summary>
        private static int addRowShown
        {
            get
            {
                object v = System.Web.HttpContext.Current.Session["techedit_d_eee"];
                return (v == null) ? 0 : (int) v;
            }
            set
            {
                System.Web.HttpContext.Current.Session["techedit_d_eee"] = value;
            }
        }
        /// <summary>
        /// One connection per page instance, shared by all helpers; each helper opens it around its
        /// own command and closes it afterwards.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Puts the row's full database record into the tooltip of cell 1. Header, footer and pager
        /// items have ItemIndex -1 and are skipped. Rows whose first cell renders empty
        /// (&amp;nbsp;), rows with two or fewer cells and requests without Session["CtxtEntered"]
        /// are also skipped. Cell 0 supplies the process number, which holds while 工序号 is the first
        /// entry of ShowFields, as techedit_d_Init sets it. Only ShowFilterResult,
        /// ShowSearchResult, ShowthePart and ShowtheAll attach this handler.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if ((e.Item.ItemIndex != -1) && (e.Item.Cells[0].Text != "&nbsp;") && (e.Item.Cells.Count > 2) && (Session["CtxtEntered"] != null))
            {
                e.Item.Cells[1].ToolTip = this.GetGXnum_name(Session["CtxtEntered"].ToString().Trim(), e.Item.Cells[0].Text.ToString().Trim());
            }
        }

        /// <summary>
        /// Selection handler wired in techedit_d_Init. It stores the key-field values of the
        /// selected rows in Session["DataGridSelection"] and calls JSUtil.SubmitForm for frame a.
        /// Unless an Add or Edit is in progress, it also calls it for frame c. Finally it derives
        /// Session["EditRow"] from the first selected key, for a later Event_Edit.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            // With nothing selected, the previous selection is dropped and only frame c may be
            // submitted; frame a is left alone on this path.
            if (DataGridPro1.SelectedItemCount == 0)
            {
                Session.Remove("DataGridSelection");
                Session.Add("selected", "ok");
                // With Event Add or Edit active, frame c is not submitted; with any other event,
                // or none, it is.
                if (Session["Event"] != null)
                {
                    if ((Session["Event"].ToString().CompareTo("Add") != 0) && (Session["Event"].ToString().CompareTo("Edit") != 0))
                    {
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_c\"].techedit_c");
                    }
                    return;
                }
                JSUtil.SubmitForm(this, "parent.frames[\"frame_c\"].techedit_c");
                return;
            }
            // The array is sized to the selection count. The grid hands out selected rows one at a
            // time, so GetFirstSelectedItemIndex must be called before the
            // GetNextSelectedItemIndex calls that fill slots 1 onward.
            string[] items = new string[DataGridPro1.SelectedItemCount];
            int firstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
            // Column position of the field named in Session["KeyField"] (工序号 by default); the same
            // cell is read from every selected row.
            int index = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());
            items[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[firstSelectedItemIndex].Cells[index]);
            for (int i = 1; i <= items.GetUpperBound(0); i++)
            {
                int nextSelectedItemIndex = DataGridPro1.GetNextSelectedItemIndex();
                items[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[nextSelectedItemIndex].Cells[index]);
            }
            // Session.Add overwrites any array already stored under this key.
            Session.Add("DataGridSelection", items);
            JSUtil.SubmitForm(this, "parent.frames[\"frame_a\"].techedit_a");
            Session.Add("selected", "ok");
            if (Session["SaveExit"] != null)
            {
                // Clearing SaveExit keeps a later Page_Load from taking a save-and-exit branch for
                // this selection.
                Session["SaveExit"] = null;
            }
            if (Session["Event"] != null)
            {
                if ((Session["Event"].ToString().CompareTo("Add") != 0) && (Session["Event"].ToString().CompareTo("Edit") != 0))
                {
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_c\"].techedit_c");
                }
            }
            else
            {
                JSUtil.SubmitForm(this, "parent.frames[\"frame_c\"].techedit_c");
            }
            // EditRow keeps the first selected key only when it is at most four digits, the same
            // shape SaveAdd accepts for 工序号. For example 0010 is kept, 12345 is cleared by the
            // length test, and 1a is cleared by the digit test; an empty key stays as an empty
            // string.
            Session["EditRow"] = null;
            Session.Add("EditRow", items[0].ToString());
            if (Session["EditRow"].ToString().Length > 4)
            {
                Session["EditRow"] = null;
            }
            else
            {
                for (int j = 0; j < Session["EditRow"].ToString().Length; j++)
                {
                    if ((Session["EditRow"].ToString()[j] < '0') || (Session["EditRow"].ToString()[j] > '9'))
                    {
                        Session["EditRow"] = null;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Appends a blank row to the bound DataView, rebinds, and overwrites every cell of that
        /// new row with an HTML control named yyy plus the column index; SaveAdd and Refresh later
        /// read these controls from Request.Form. The control depends on the column name: selects
        /// for 工序类型, 记数点 and 工序名称, checkboxes for 选择选项 and 质量控制点, double-click picker boxes for
        /// 工作中心编号 and 生产设备编号, and a plain text box otherwise.
        /// </summary>
        private void Event_Add()
        {
            // The cast relies on DataGridPro1.DataSource being a DataView set earlier in this
            // request, by ShowNone, ShowtheAll, ShowthePart or the material query in Page_Load.
            DataView source = (DataView) DataGridPro1.DataSource;
            source.AddNew();
            // AddNew places the new row last in the view. With 3 existing rows, Count becomes 4
            // and grid item 3 is the one rewritten.
            int count = source.Count;
            DataGridPro1.DataSource = source;
            DataGridPro1.DataBind();
            string[] strArray = (string[]) Session["ShowFields"];
            // Cell index i is also the index into ShowFields, so the grid's cell count and
            // ShowFields' length must agree.
            for (int i = 0; i < DataGridPro1.theDataGrid.Items[0].Cells.Count; i++)
            {
                // A new row defaults to type M, the first option.
                if (strArray[i] == "工序类型")
                {
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" ><OPTION selected>M</OPTION> <OPTION >S</OPTION><OPTION >P</OPTION></SELECT>", i.ToString());
                    continue;
                }
                if (strArray[i] == "选择选项")
                {
                    // 选择选项 starts checked, and clicking the cell runs the client function
                    // matrix().
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"yyy{0}\" {1}>", i.ToString(), "checked");
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Attributes.Add("OnClick", "matrix()");
                    continue;
                }
                if (strArray[i] == "质量控制点")
                {
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"yyy{0}\">", i.ToString());
                    continue;
                }
                if (strArray[i] == "记数点")
                {
                    // SaveAdd stores only the leading letter N, M or P of the chosen option.
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 110px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" ><OPTION selected>N-非记数点</OPTION> <OPTION >M-物料记数点</OPTION><OPTION >P-完工计数点</OPTION></SELECT>", i.ToString());
                    continue;
                }
                if (strArray[i] == "工序名称")
                {
                    // The options come from 工艺路线_工序名称, and GetWPName preselects the first name.
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" >{1}</SELECT>", i.ToString(), this.GetWPName());
                    continue;
                }
                if (strArray[i] == "工作中心编号")
                {
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\" title=\"双击选择工作中心编号\">", i.ToString());
                    // Double-clicking runs the client function SelectWPNum(). While
                    // Session["SelectDep"] holds a value, Refresh writes that value into this box
                    // on the next postback.
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Attributes.Add("OnDblClick", "SelectWPNum()");
                    continue;
                }
                if (strArray[i] == "生产设备编号")
                {
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\" title=\"双击选择生产设备编号\">", i.ToString());
                    // Double-clicking runs SelectEquipNum(); Refresh fills this box from
                    // Session["SelectEquip"] when that key is set.
                    DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Attributes.Add("OnDblClick", "SelectEquipNum()");
                    continue;
                }
                DataGridPro1.theDataGrid.Items[count - 1].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\">", i.ToString());
            }
        }

        /// <summary>
        /// Turns the grid row whose 工序号 cell equals Session["EditRow"] into inputs named xxx plus
        /// the column index, pre-filled from the row's current text, for SaveEdit to read. The 工序号
        /// cell stays plain text and is only highlighted, because it is the key in SaveEdit's WHERE
        /// clause. At the end the key moves to Session["EditArg"] and EditRow is cleared, so a
        /// second call without a new selection takes the first branch.
        /// </summary>
        private void Event_Edit()
        {
            int index;
            // With no row chosen, JSUtil.SubmitForm is called for this frame's own form, and an
            // empty EditRow is stored so the next call goes on to the row search instead of
            // returning here.
            if (Session["EditRow"] == null)
            {
                JSUtil.SubmitForm(this, "parent.frames[\"frame_d\"].techedit_d");
                Session.Add("EditRow", "");
                return;
            }
            string[] strArray = (string[]) Session["ShowFields"];
            // Finds the position of 工序号 in ShowFields. The loop stops before the upper bound, so
            // with 16 fields and 工序号 at position 0 the index is 0, and if no earlier entry matches
            // it ends at 15, the last position.
            for (index = 0; index < strArray.GetUpperBound(0); index++)
            {
                if (strArray[index] == "工序号")
                {
                    break;
                }
            }
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                // Every row whose key cell text matches is rewritten, in display order.
                if (DataGridPro1.theDataGrid.Items[i].Cells[index].Text == Session["EditRow"].ToString())
                {
                    // Walks the cells by the cell count of item 0 and indexes ShowFields with the
                    // same j.
                    for (int j = 0; j < DataGridPro1.theDataGrid.Items[0].Cells.Count; j++)
                    {
                        if (strArray[j] == "工序号")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
                            continue;
                        }
                        if (strArray[j] == "工序类型")
                        {
                            // The bound text of the type cell picks the option to mark; a value
                            // other than M, S or P leaves none marked selected.
                            string processType = DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString();
                            string typeM = "";
                            string typeS = "";
                            string typeP = "";
                            if (processType == "M")
                            {
                                typeM = "selected";
                            }
                            else if (processType == "S")
                            {
                                typeS = "selected";
                            }
                            else if (processType == "P")
                            {
                                typeP = "selected";
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"xxx{0}\" ><OPTION {1}>M</OPTION> <OPTION {2}>S</OPTION><OPTION {3}>P</OPTION></SELECT>", j.ToString(), typeM, typeS, typeP);
                            continue;
                        }
                        if (strArray[j] == "记数点")
                        {
                            string countPoint = DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString();
                            string countPointN = "";
                            string countPointM = "";
                            string countPointP = "";
                            // Only the first character of the stored value is tested, which relies
                            // on the cell text being non-empty.
                            if (countPoint[0] == 'N')
                            {
                                countPointN = "selected";
                            }
                            else if (countPoint[0] == 'M')
                            {
                                countPointM = "selected";
                            }
                            else if (countPoint[0] == 'P')
                            {
                                countPointP = "selected";
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT style=\"WIDTH: 110px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"xxx{0}\" ><OPTION {1}>N-非记数点</OPTION> <OPTION {2}>M-物料记数点</OPTION><OPTION {3}>P-完工计数点</OPTION></SELECT>", j.ToString(), countPointN, countPointM, countPointP);
                            continue;
                        }
                        if (strArray[j] == "工序名称")
                        {
                            // GetWPName_edit marks the option equal to the trimmed current name as
                            // selected.
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"xxx{0}\" >{1}</SELECT>", j.ToString(), this.GetWPName_edit(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString().Trim()));
                            continue;
                        }
                        if (strArray[j] == "选择选项")
                        {
                            string optionChecked = "";
                            // A bound bit column renders as True or False, so only True checks the
                            // box.
                            if (DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString().Trim() == "True")
                            {
                                optionChecked = "checked";
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"xxx{0}\" {1}>", j.ToString(), optionChecked);
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("OnClick", "matrix()");
                            continue;
                        }
                        if (strArray[j] == "质量控制点")
                        {
                            string qualityChecked = "";
                            if (DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString().Trim() == "True")
                            {
                                qualityChecked = "checked";
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"xxx{0}\" {1}>", j.ToString(), qualityChecked);
                            continue;
                        }
                        if (strArray[j] == "工作中心编号")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("OnDblClick", "SelectWPNum()");
                            // The current cell text goes into the value attribute through
                            // EncodeCellText, and the double-click handler is the same one the add
                            // row uses.
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\" title=\"双击选择工作中心编号\">", EncodeCellText(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()), j.ToString());
                            continue;
                        }
                        if (strArray[j] == "生产设备编号")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("OnDblClick", "SelectEquipNum()");
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\" title=\"双击选择生产设备编号\">", EncodeCellText(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()), j.ToString());
                            continue;
                        }
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\">", EncodeCellText(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString()), j.ToString());
                    }
                }
            }
            // EditArg carries the key to SaveEdit and Refresh_edit on later requests; EditRow is
            // cleared so it no longer drives Event_Edit.
            Session.Add("EditArg", Session["EditRow"].ToString());
            Session["EditRow"] = null;
        }

        // 单元格文字放入输入框的value前编码；空单元格的&nbsp;原样保留
        private string EncodeCellText(string strText)
        {
            if (strText == "&nbsp;")
            {
                return strText;
            }
            // Server.HtmlEncode turns characters such as < and " into entities, so a"b is written
            // as a&quot;b and cannot end the value attribute early.
            return base.Server.HtmlEncode(strText);
        }

        /// <summary>
        /// Builds tooltip text for one process row from the record with material thestrsM and
        /// process number thestrsGX. Each line is a ColName_Tech label, a colon and the value. The
        /// 18 selected columns are in the same order as the enum's 18 members, so casting the loop
        /// index gives column i its label. The result starts with a newline. With no matching row
        /// only that newline is returned, and if several rows match their lines follow one another.
        /// </summary>
        private string GetGXnum_name(string thestrsM, string thestrsGX)
        {
            string tooltip = "\n";
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            // A blank process number becomes the literal NULL; since a comparison with NULL is
            // never true in SQL, the query then returns no rows.
            command.CommandText = string.Format("select 分类编号,物料编号,工序类型,工序号,工序名称,工序内容,相关信息,工作中心编号,生产设备编号,配备人数,准备工时,单件工时,单件机时,记数点,质量控制点 ,选择选项,产品配制,备注 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber and 工序号={0} ", (thestrsGX.Trim() == "") ? "NULL" : thestrsGX);
            command.Parameters.Add(new SqlParameter("@MaterielNumber", thestrsM));
            // SqlConnection.Open throws on an already open connection, so one left open is closed
            // first.
            if (this.sqlConnection1.State == ConnectionState.Open)
            {
                this.sqlConnection1.Close();
            }
            this.sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                for (int i = 0; i < 18; i++)
                {
                    // For i = 3 the label is 工序号 and the value is reader[3], giving a line such as
                    // 工序号:10.
                    tooltip = tooltip + ((ColName_Tech) i).ToString() + ":" + string.Format("{0}", reader[i].ToString()) + "\n";
                }
            }
            reader.Close();
            this.sqlConnection1.Close();
            return tooltip;
        }

        /// <summary>
        /// Builds OPTION tags for every name in 工艺路线_工序名称, in reader order, and marks the first one
        /// selected. An empty table yields an empty string, so the select gets no options.
        /// </summary>
        private string GetWPName()
        {
            string options = "";
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText = "select  工序名称  from 工艺路线_工序名称 ";
            this.sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                options = options + " <OPTION selected>" + reader[0].ToString() + "</OPTION> ";
                while (reader.Read())
                {
                    options = options + " <OPTION>" + reader[0].ToString() + "</OPTION> ";
                }
            }
            reader.Close();
            this.sqlConnection1.Close();
            return options;
        }

        /// <summary>
        /// Same option list as GetWPName, but the option whose trimmed text equals the trimmed strs
        /// is marked selected. If none matches no option carries selected, and if several match
        /// each one gets the attribute.
        /// </summary>
        private string GetWPName_edit(string strs)
        {
            string options = "";
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText = "select  工序名称  from 工艺路线_工序名称 ";
            this.sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                if (reader[0].ToString().Trim() == strs.Trim())
                {
                    options = options + " <OPTION selected>" + reader[0].ToString() + "</OPTION> ";
                }
                else
                {
                    options = options + " <OPTION>" + reader[0].ToString() + "</OPTION> ";
                }
            }
            reader.Close();
            this.sqlConnection1.Close();
            return options;
        }

        /// <summary>
        /// Hooks Page_Load to Load and techedit_d_Init to Init. OnInit calls it before base.OnInit,
        /// so the Init handler is attached before the Init event is raised.
        /// </summary>
        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
            base.Init += new EventHandler(this.techedit_d_Init);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Hands DataGridPro2's rows to an output page. GenSourceTable builds a DataTable from the
        /// grid, the table is stored in Session["dtOutputSrc"], and a written script opens
        /// Frame.aspx in a modal dialog with sSrc=Output.aspx. Prepare must run first in the same
        /// request, so that DataGridPro2 has columns and data.
        /// </summary>
        private void Output()
        {
            DataTable table = this.DataGridPro2.GenSourceTable();
            table.TableName = "工艺路线维护";
            Session["dtOutputSrc"] = table;
            string script = "<script language=javascript>";
            // The dialog title travels in the query string, so it is URL-encoded.
            script = script + "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + base.Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            script = script + "</script>";
            // Writing during Load puts the script ahead of the page's rendered markup.
            base.Response.Write(script);
        }

        /// <summary>
        /// Dispatches each request on Session state in this priority: save an added row and exit,
        /// save an added row and continue, save an edited row and exit. Otherwise, after an
        /// optional save-edit-and-continue, it reloads the rows and acts on Session["Event"].
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // On a first request without PhaseID, the material context is cleared and the method
            // stops, leaving only the placeholder view bound in techedit_d_Init. A first request
            // with PhaseID resets the add-row flag and goes on.
            if (!base.IsPostBack)
            {
                if (base.Request.QueryString["PhaseID"] == null)
                {
                    Session["CtxtEntered"] = null;
                    Session["MaterielNumber"] = null;
                    Session["CopyArgGX"] = null;
                    return;
                }
                else
                {
                    addRowShown = 0;
                }
            }
            // Copied into Session on every request that carries it; the load paths below set
            // Session["PhaseID"] back to null after use.
            if (base.Request.QueryString["PhaseID"] != null)
            {
                Session.Add("PhaseID", base.Request.QueryString["PhaseID"].ToString());
            }
            // Save and exit on the add row. On success the event ends and frame e is submitted
            // with hasadd false and savesave set. On failure only SaveExit is cleared, Event stays
            // Add, and this frame's form is submitted. Both cases reset addRowShown.
            if ((((Session["Event"] != null) && (Session["Event"].ToString() == "Add")) && (Session["SaveExit"] != null)) && (Session["SaveExit"].ToString() == "true"))
            {
                if (this.SaveAdd())
                {
                    Session["Event"] = null;
                    if (Session["hasadd"] != null)
                    {
                        Session["hasadd"] = null;
                    }
                    Session.Add("hasadd", "false");
                    Session.Add("savesave", "okok");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_e\"].techedit_e");
                }
                else
                {
                    Session["SaveExit"] = null;
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_d\"].techedit_d");
                }
                addRowShown = 0;
            }
            else if (((Session["Event"] != null) && (Session["Event"].ToString() == "Add")) && ((Session["SaveContinue"] != null) && (Session["SaveContinue"].ToString() == "true")))
            {
                // Save and continue on the add row. Event stays Add and addRowShown returns to 0,
                // so the next request with no picker value renders a fresh blank row through
                // Event_Add.
                if (this.SaveAdd())
                {
                    Session["SaveContinue"] = null;
                    Session.Add("savecontinue", "hello");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_e\"].techedit_e");
                }
                else
                {
                    Session["SaveContinue"] = null;
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_d\"].techedit_d");
                }
                addRowShown = 0;
            }
            else if (((Session["Event"] != null) && (Session["Event"].ToString() == "Edit")) && ((Session["SaveExit"] != null) && (Session["SaveExit"].ToString() == "true")))
            {
                // Save and exit on the edit row. Success ends the event and clears EditArg.
                // Failure clears only SaveExit and leaves Event and EditArg in place, so the edit
                // can be saved again.
                if (this.SaveEdit())
                {
                    Session["Event"] = null;
                    Session["EditArg"] = null;
                    if (Session["hasadd"] != null)
                    {
                        Session["hasadd"] = null;
                    }
                    Session.Add("hasadd", "false");
                    Session.Add("EditinE", "ok");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_e\"].techedit_e");
                }
                else
                {
                    Session["SaveExit"] = null;
                }
                addRowShown = 0;
            }
            else
            {
                // hasadd becomes "false" in the save-and-exit branches; while it keeps that value,
                // every request reaching this branch also submits frame a.
                if ((Session["hasadd"] != null) && (Session["hasadd"].ToString() == "false"))
                {
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_a\"].techedit_a");
                }
                // Save and continue on the edit row; SaveContinue is cleared and frame e submitted
                // whatever SaveEdit returns.
                if (((Session["Event"] != null) && (Session["Event"].ToString() == "Edit")) && ((Session["SaveContinue"] != null) && (Session["SaveContinue"].ToString() == "true")))
                {
                    this.SaveEdit();
                    Session["SaveContinue"] = null;
                    Session.Add("editcontinue", "hello");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_e\"].techedit_e");
                    addRowShown = 0;
                }
                else
                {
                    // Session["CtxtEntered"] names the material to list. Without PhaseID, or with
                    // an empty one, all its rows are shown; a non-empty PhaseID limits them to
                    // that 工序类型 and is also stored as CopyArgGX.
                    if (Session["CtxtEntered"] != null)
                    {
                        if (base.Request.QueryString["PhaseID"] == null)
                        {
                            this.ShowtheAll();
                            Session["PhaseID"] = null;
                        }
                        else if (base.Request.QueryString["PhaseID"].ToString() != "")
                        {
                            Session.Add("CopyArgGX", base.Request.QueryString["PhaseID"].ToString());
                            this.ShowthePart();
                            Session["PhaseID"] = null;
                        }
                        else
                        {
                            Session.Add("CopyArgGX", "");
                            this.ShowtheAll();
                            Session["PhaseID"] = null;
                        }
                    }
                    // With no CtxtEntered but a MaterielNumber, all rows of that material are
                    // loaded into a DataView; this path attaches no tooltip handler.
                    if ((Session["CtxtEntered"] == null) && (Session["MaterielNumber"] != null))
                    {
                        if (Session["ShowFields"] == null)
                        {
                            JSUtil.Alert(this, "显示字段为空！");
                            return;
                        }
                        else
                        {
                            string[] strArray = (string[]) Session["ShowFields"];
                            string selectCommandText = strArray[0];
                            // Joins ShowFields into a comma-separated column list, e.g.
                            // 工序号,工序类型,工序名称.
                            for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                            {
                                selectCommandText = selectCommandText + "," + strArray[i];
                            }
                            SqlDataAdapter adapter = new SqlDataAdapter(string.Format("select {0}  from 工艺路线_工艺文件 where 物料编号=@MaterielNumber ", selectCommandText), this.sqlConnection1);
                            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
                            DataSet dataSet = new DataSet();
                            adapter.Fill(dataSet);
                            DataView view = new DataView(dataSet.Tables[0]);
                            this.DataGridPro1.DataSource = view;
                            this.DataGridPro1.DataBind();
                        }
                    }
                    // Runs after the rows are bound, so Event_Add, Refresh, Event_Edit and
                    // Refresh_edit work on this request's fresh grid items.
                    if (Session["Event"] != null)
                    {
                        switch (Session["Event"].ToString())
                        {
                            case "Add":
                                // The add row is rebuilt from posted values when a picker value
                                // waits in Session or the blank row was already shown. The picker
                                // keys are cleared afterwards, so each value is applied once.
                                // Otherwise this is the add's first rendering, so the flag is set
                                // and a blank row is drawn.
                                if (((Session["SelectDep"] != null) || (Session["SelectEquip"] != null)) || ((Session["ProductConfigure"] != null) || (addRowShown > 0)))
                                {
                                    this.Refresh();
                                    Session["SelectDep"] = null;
                                    Session["SelectEquip"] = null;
                                    Session["ProductConfigure"] = null;
                                }
                                else
                                {
                                    addRowShown = 1;
                                    this.Event_Add();
                                }
                                return;

                            case "Edit":
                                // Edit redisplays the posted edit inputs only when a picker value
                                // waits; otherwise Event_Edit renders the row named by EditRow.
                                if ((Session["SelectDep"] != null) || (Session["SelectEquip"] != null))
                                {
                                    this.Refresh_edit();
                                    Session["SelectDep"] = null;
                                    Session["SelectEquip"] = null;
                                }
                                else
                                {
                                    this.Event_Edit();
                                }
                                return;

                            // Search and Filter are one-shot: Event is cleared once the results
                            // are bound.
                            case "Search":
                                this.ShowSearchResult();
                                Session["Event"] = null;
                                return;

                            case "Filter":
                                this.ShowFilterResult();
                                Session["Event"] = null;
                                return;

                            // Prepare fills DataGridPro2 first, because Print reads that grid's
                            // visible columns.
                            case "Print":
                                this.Prepare();
                                Session["Event"] = null;
                                this.Print(this.DataGridPro2.theDataGrid);
                                return;

                            case "Output":
                                this.Prepare();
                                this.Output();
                                Session["Event"] = null;
                                return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills DataGridPro2 with one row per combination of a process of the current material and
        /// its tool, gauge and mould entries. The 28 bound columns match the SELECT names by
        /// DataField, so the SELECT's column order does not matter. Every join is INNER, so a
        /// process appears only if it has at least one row in each of the three link tables; a
        /// process with two tools, one gauge and one mould yields two rows.
        /// </summary>
        private void Prepare()
        {
            string[] strArray = new string[] { 
                "工序号", "工序类型", "工序名称", "工序内容", "相关信息", "工作中心编号", "生产设备编号", "配备人数", "准备工时", "单件工时", "单件机时", "记数点", "质量控制点", "选择选项", "产品配制", "备注", 
                "工具_顺序编号", "工具编号", "工具名称", "工具规格", "量具_顺序编号", "量具编号", "量具名称", "量具规格", "模具_顺序编号", "模具编号", "模具名称", "模具规格"
             };
            for (int i = 0; i <= strArray.GetUpperBound(0); i++)
            {
                // DataGridPro2 gets its columns only here, so Print and Output see nothing unless
                // this ran first.
                BoundColumn boundColumn = new BoundColumn();
                boundColumn.HeaderText = strArray[i];
                boundColumn.DataField = strArray[i];
                this.DataGridPro2.theDataGrid.Columns.Add(boundColumn);
            }
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText = "SELECT";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.工序类型,工艺路线_工艺文件.工序号, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.工序名称,工艺路线_工艺文件.工序内容, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.相关信息,工艺路线_工艺文件.工作中心编号, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.生产设备编号,工艺路线_工艺文件.配备人数, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.准备工时,工艺路线_工艺文件.单件工时, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.单件机时,工艺路线_工艺文件.记数点, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.质量控制点,工艺路线_工艺文件.选择选项, ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.产品配制,工艺路线_工艺文件.备注, ";
            command.CommandText = command.CommandText + " [工艺路线_工序工具].顺序编号 as 工具_顺序编号,[工艺路线_工具编号].工具编号,  ";
            command.CommandText = command.CommandText + " [工艺路线_工具编号].工具名称,[工艺路线_工具编号].工具规格,  ";
            command.CommandText = command.CommandText + " [工艺路线_工序量具].顺序编号 as 量具_顺序编号,[工艺路线_量具编号].量具编号,  ";
            command.CommandText = command.CommandText + " [工艺路线_量具编号].量具名称,[工艺路线_量具编号].量具规格,  ";
            command.CommandText = command.CommandText + " [工艺路线_工序模具].顺序编号 as 模具_顺序编号,[工艺路线_模具编号].模具编号, ";
            command.CommandText = command.CommandText + " [工艺路线_模具编号].模具名称,[工艺路线_模具编号].模具规格 ";
            command.CommandText = command.CommandText + " FROM  工艺路线_工艺文件 INNER JOIN ";
            command.CommandText = command.CommandText + " [工艺路线_工序工具] ON ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.自动编号 = [工艺路线_工序工具].相关工序 INNER JOIN ";
            command.CommandText = command.CommandText + " [工艺路线_工具编号] ON ";
            command.CommandText = command.CommandText + " [工艺路线_工序工具].工具编号 = [工艺路线_工具编号].工具编号 INNER JOIN ";
            command.CommandText = command.CommandText + " [工艺路线_工序量具] ON ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.自动编号 = [工艺路线_工序量具].相关工序 INNER JOIN ";
            command.CommandText = command.CommandText + " [工艺路线_量具编号] ON ";
            command.CommandText = command.CommandText + " [工艺路线_工序量具].量具编号 = [工艺路线_量具编号].量具编号 INNER JOIN ";
            command.CommandText = command.CommandText + " [工艺路线_工序模具] ON ";
            command.CommandText = command.CommandText + " 工艺路线_工艺文件.自动编号 = [工艺路线_工序模具].相关工序 INNER JOIN ";
            command.CommandText = command.CommandText + " [工艺路线_模具编号] ON [工艺路线_工序模具].模具编号 = [工艺路线_模具编号].模具编号 ";
            // The material test is appended to the last ON clause; with inner joins this limits
            // the result just as a WHERE would.
            command.CommandText = command.CommandText + " and 工艺路线_工艺文件.物料编号=@MaterielNumber ";
            command.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
            // A non-empty PhaseID restricts the rows to that 工序类型, matching the filter ShowthePart
            // applies on screen.
            if ((base.Request.QueryString["PhaseID"] != null) && (base.Request.QueryString["PhaseID"].ToString() != ""))
            {
                command.CommandText = command.CommandText + " and 工艺路线_工艺文件.工序类型=@PhaseID ";
                command.Parameters.Add(new SqlParameter("@PhaseID", base.Request.QueryString["PhaseID"].ToString()));
            }
            command.CommandText = command.CommandText + " order by 工艺路线_工艺文件.工序类型,工艺路线_工艺文件.工序号  ";
            this.sqlConnection1.Open();
            SqlDataReader dreader;
            // If the query fails to run, an alert is shown and the connection is closed before
            // returning.
            try
            {
                dreader = command.ExecuteReader();
            }
            catch
            {
                JSUtil.Alert(this, "筛选字符串格式错误！");
                this.sqlConnection1.Close();
                return;
            }
            this.ShowDataGrid2(dreader);
            dreader.Close();
            this.sqlConnection1.Close();
        }

        /// <summary>
        /// Registers a startup script that assigns SetColWidth and title1 and calls a client
        /// function named Print. SetColWidth is a JavaScript string expression in which each
        /// visible column becomes a quoted &lt;col .../&gt; fragment, joined with +. For visible
        /// columns 工序号 and 工序类型 it reads "&lt;col colKey='工序号' colWidth='100'
        /// colSelect='block'/&gt;"+"&lt;col colKey='工序类型' colWidth='100' colSelect='block'/&gt;".
        /// </summary>
        private void Print(DataGrid theDataGrid)
        {
            string script = "<script language=javascript>";
            string[] strArray = new string[theDataGrid.Columns.Count];
            int index = 0;
            for (int i = 0; i < theDataGrid.Columns.Count; i++)
            {
                DataGridColumn column = theDataGrid.Columns[i];
                if (column.Visible)
                {
                    strArray[index++] = "\"<col colKey='" + column.HeaderText + "' colWidth='100' colSelect='block'/>\"";
                }
            }
            // strArray is sized for all columns, but only the first index slots are filled, so
            // Join takes exactly the visible ones.
            string colWidths = string.Join("+", strArray, 0, index);
            script = script + "SetColWidth=" + colWidths + ";\n";
            script = script + "title1=\"工艺路线维护\";\n";
            script = script + "Print(\"工艺路线维护\");";
            script = script + "</script>";
            base.RegisterStartupScript("_print", script);
        }

        /// <summary>
        /// Rebuilds the add row on a postback so the user's entries survive. Since the view was
        /// reloaded this request, a blank row is appended again and each cell is refilled from
        /// Request.Form[yyy + index]. Picker values in Session["SelectDep"], Session["SelectEquip"]
        /// and Session["ProductConfigure"] take precedence over the posted text for their columns.
        /// Browsers post a checkbox only when it is checked, so an absent checkbox field means
        /// unchecked.
        /// </summary>
        private void Refresh()
        {
            DataView source = (DataView) DataGridPro1.DataSource;
            source.AddNew();
            int curIndex = source.Count - 1;
            DataGridPro1.DataSource = source;
            DataGridPro1.DataBind();
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
            }
            else
            {
                string[] strArray = (string[]) Session["ShowFields"];
                for (int i = 0; i <= strArray.GetUpperBound(0); i++)
                {
                    // Three cases per field: posted and blank, posted with text, or not posted at
                    // all.
                    if (base.Request.Form["yyy" + i.ToString()] != null)
                    {
                        // Posted but blank: the picker columns may still be filled from Session,
                        // and other columns get an empty text box.
                        if (base.Request.Form["yyy" + i.ToString()].ToString().Trim() == "")
                        {
                            if (strArray[i] == "生产设备编号")
                            {
                                if (Session["SelectEquip"] != null)
                                {
                                    DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择生产设备编号\">", base.Server.HtmlEncode(Session["SelectEquip"].ToString()), i.ToString());
                                }
                                else
                                {
                                    DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择生产设备编号\">", base.Server.HtmlEncode(base.Request.Form["yyy" + i.ToString()].ToString().Trim()), i.ToString());
                                }
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Attributes.Add("OnDblClick", "SelectEquipNum()");
                            }
                            else if (strArray[i] == "工作中心编号")
                            {
                                if (Session["SelectDep"] != null)
                                {
                                    DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择工作中心编号\">", base.Server.HtmlEncode(Session["SelectDep"].ToString()), i.ToString());
                                }
                                else
                                {
                                    DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择工作中心编号\">", base.Server.HtmlEncode(base.Request.Form["yyy" + i.ToString()].ToString().Trim()), i.ToString());
                                }
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Attributes.Add("OnDblClick", "SelectWPNum()");
                            }
                            else if (strArray[i] == "产品配制")
                            {
                                if (Session["ProductConfigure"] != null)
                                {
                                    DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" >", base.Server.HtmlEncode(Session["ProductConfigure"].ToString()), i.ToString());
                                }
                                else
                                {
                                    DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\">", i.ToString());
                                }
                            }
                            else
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\">", i.ToString());
                            }
                        }
                        else if (strArray[i] == "工序类型")
                        {
                            string typeM = "";
                            string typeS = "";
                            string typeP = "";
                            // The posted type reselects the same option; a posted S marks only the
                            // second option.
                            if (base.Request.Form["yyy" + i.ToString()].ToString().Trim() == "M")
                            {
                                typeM = "selected";
                            }
                            else if (base.Request.Form["yyy" + i.ToString()].ToString().Trim() == "S")
                            {
                                typeS = "selected";
                            }
                            if (base.Request.Form["yyy" + i.ToString()].ToString().Trim() == "P")
                            {
                                typeP = "selected";
                            }
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" ><OPTION {1}>M</OPTION> <OPTION {2}>S</OPTION><OPTION {3}>P</OPTION></SELECT>", i.ToString(), typeM, typeS, typeP);
                        }
                        else if (strArray[i] == "选择选项")
                        {
                            // A checkbox is posted only when checked, so reaching this line means
                            // 选择选项 was checked.
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"yyy{0}\" {1}>", i.ToString(), "checked");
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Attributes.Add("OnClick", "matrix()");
                        }
                        else if (strArray[i] == "质量控制点")
                        {
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"yyy{0}\" checked>", i.ToString());
                        }
                        else if (strArray[i] == "记数点")
                        {
                            string countPointN = "";
                            string countPointM = "";
                            string countPointP = "";
                            // Selection follows the first letter of the posted option text, so
                            // text starting with M marks the second option.
                            if (base.Request.Form["yyy" + i.ToString()].ToString().Trim()[0] == 'M')
                            {
                                countPointM = "selected";
                            }
                            else if (base.Request.Form["yyy" + i.ToString()].ToString().Trim()[0] == 'N')
                            {
                                countPointN = "selected";
                            }
                            if (base.Request.Form["yyy" + i.ToString()].ToString().Trim()[0] == 'P')
                            {
                                countPointP = "selected";
                            }
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 110px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" ><OPTION {1}>N-非记数点</OPTION> <OPTION {2}>M-物料记数点</OPTION><OPTION {3}>P-完工计数点</OPTION></SELECT>", i.ToString(), countPointN, countPointM, countPointP);
                        }
                        else if (strArray[i] == "工序名称")
                        {
                            // The posted name is reselected in a freshly read option list.
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" >{1}</SELECT>", i.ToString(), this.GetWPName_edit(base.Request.Form["yyy" + i.ToString()].ToString().Trim()));
                        }
                        else if (strArray[i] == "工作中心编号")
                        {
                            if (Session["SelectDep"] != null)
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择工作中心编号\">", base.Server.HtmlEncode(Session["SelectDep"].ToString()), i.ToString());
                            }
                            else
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择工作中心编号\">", base.Server.HtmlEncode(base.Request.Form["yyy" + i.ToString()].ToString().Trim()), i.ToString());
                            }
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Attributes.Add("OnDblClick", "SelectWPNum()");
                        }
                        else if (strArray[i] == "生产设备编号")
                        {
                            if (Session["SelectEquip"] != null)
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择生产设备编号\">", base.Server.HtmlEncode(Session["SelectEquip"].ToString()), i.ToString());
                            }
                            else
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" title=\"双击选择生产设备编号\">", base.Server.HtmlEncode(base.Request.Form["yyy" + i.ToString()].ToString().Trim()), i.ToString());
                            }
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Attributes.Add("OnDblClick", "SelectEquipNum()");
                        }
                        else if (strArray[i] == "产品配制")
                        {
                            if (Session["ProductConfigure"] != null)
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" >", base.Server.HtmlEncode(Session["ProductConfigure"].ToString()), i.ToString());
                            }
                            else
                            {
                                DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\">", i.ToString());
                            }
                        }
                        else
                        {
                            // Any other posted text is HTML-encoded and written back into the
                            // value attribute.
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\">", base.Server.HtmlEncode(base.Request.Form["yyy" + i.ToString()].ToString().Trim()), i.ToString());
                        }
                    }
                    else if (strArray[i] == "选择选项")
                    {
                        // Not posted at all: checkboxes render unchecked, 产品配制 still takes a
                        // waiting picker value, and the other columns get their default controls.
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"yyy{0}\">", i.ToString());
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Attributes.Add("OnClick", "matrix()");
                    }
                    else if (strArray[i] == "质量控制点")
                    {
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"yyy{0}\">", i.ToString());
                    }
                    else if (strArray[i] == "产品配制")
                    {
                        if (Session["ProductConfigure"] != null)
                        {
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"yyy{1}\" >", base.Server.HtmlEncode(Session["ProductConfigure"].ToString()), i.ToString());
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\">", i.ToString());
                        }
                    }
                    else if (strArray[i] == "记数点")
                    {
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 110px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" ><OPTION>N-非记数点</OPTION> <OPTION>M-物料记数点</OPTION><OPTION>P-完工计数点</OPTION></SELECT>", i.ToString());
                    }
                    else if (strArray[i] == "工序名称")
                    {
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" >{1}</SELECT>", i.ToString(), this.GetWPName());
                    }
                    else if (strArray[i] == "工序类型")
                    {
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"yyy{0}\" ><OPTION selected>M</OPTION> <OPTION >S</OPTION><OPTION >P</OPTION></SELECT>", i.ToString());
                    }
                    else
                    {
                        DataGridPro1.theDataGrid.Items[curIndex].Cells[i].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"yyy{0}\">", i.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Edit-row counterpart of Refresh. It finds the row whose 工序号 cell equals
        /// Session["EditArg"] and rebuilds its xxx inputs from Request.Form. Session["SelectDep"]
        /// and Session["SelectEquip"] override the posted 工作中心编号 and 生产设备编号. It reads EditArg, so
        /// it only works after Event_Edit has moved the key there.
        /// </summary>
        private void Refresh_edit()
        {
            int index;
            string[] strArray = (string[]) Session["ShowFields"];
            // Same position search as in Event_Edit; without a match the index ends at the last
            // position.
            for (index = 0; index < strArray.GetUpperBound(0); index++)
            {
                if (strArray[index] == "工序号")
                {
                    break;
                }
            }
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                if (DataGridPro1.theDataGrid.Items[i].Cells[index].Text == Session["EditArg"].ToString())
                {
                    for (int j = 0; j < DataGridPro1.theDataGrid.Items[0].Cells.Count; j++)
                    {
                        if (strArray[j] == "工序号")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.LightBlue;
                        }
                        else if (((strArray[j] == "选择选项") || (strArray[j] == "质量控制点")) && (base.Request.Form["xxx" + j.ToString()] == null))
                        {
                            // An unposted checkbox was unchecked and is redrawn unchecked; any
                            // other unposted field becomes an empty text box.
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"xxx{0}\" >", j.ToString());
                        }
                        else if (base.Request.Form["xxx" + j.ToString()] == null)
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"xxx{0}\">", j.ToString());
                        }
                        else if (strArray[j] == "工序类型")
                        {
                            string processType = base.Request.Form["xxx" + j.ToString()].ToString().Trim();
                            string typeM = "";
                            string typeS = "";
                            string typeP = "";
                            if (processType == "M")
                            {
                                typeM = "selected";
                            }
                            else if (processType == "S")
                            {
                                typeS = "selected";
                            }
                            else if (processType == "P")
                            {
                                typeP = "selected";
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"xxx{0}\" ><OPTION {1}>M</OPTION> <OPTION {2}>S</OPTION><OPTION {3}>P</OPTION></SELECT>", j.ToString(), typeM, typeS, typeP);
                        }
                        else if (strArray[j] == "记数点")
                        {
                            string countPoint = base.Request.Form["xxx" + j.ToString()].ToString().Trim();
                            string countPointN = "";
                            string countPointM = "";
                            string countPointP = "";
                            if (countPoint[0] == 'N')
                            {
                                countPointN = "selected";
                            }
                            else if (countPoint[0] == 'M')
                            {
                                countPointM = "selected";
                            }
                            else if (countPoint[0] == 'P')
                            {
                                countPointP = "selected";
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT style=\"WIDTH: 110px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"xxx{0}\" ><OPTION {1}>N-非记数点</OPTION> <OPTION {2}>M-物料记数点</OPTION><OPTION {3}>P-完工计数点</OPTION></SELECT>", j.ToString(), countPointN, countPointM, countPointP);
                        }
                        else if (strArray[j] == "工序名称")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<SELECT style=\"WIDTH: 70px;FONT-SIZE: 8pt;COLOR: blue;\" name=\"xxx{0}\" >{1}</SELECT>", j.ToString(), this.GetWPName_edit(base.Request.Form["xxx" + j.ToString()].ToString().Trim()));
                        }
                        else if (strArray[j] == "选择选项")
                        {
                            // 选择选项 was posted, so it was checked; the matrix() click handler is
                            // attached again.
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 8pt; COLOR: blue; \" type=\"checkbox\" name=\"xxx{0}\" checked>", j.ToString());
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("OnClick", "matrix()");
                        }
                        else if (strArray[j] == "工作中心编号")
                        {
                            if (Session["SelectDep"] != null)
                            {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\" title=\"双击选择工作中心编号\">", base.Server.HtmlEncode(Session["SelectDep"].ToString()), j.ToString());
                            }
                            else
                            {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\" title=\"双击选择工作中心编号\">", base.Server.HtmlEncode(base.Request.Form["xxx" + j.ToString()].ToString().Trim()), j.ToString());
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("OnDblClick", "SelectWPNum()");
                        }
                        else if (strArray[j] == "生产设备编号")
                        {
                            if (Session["SelectEquip"] != null)
                            {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\" title=\"双击选择生产设备编号\">", base.Server.HtmlEncode(Session["SelectEquip"].ToString()), j.ToString());
                            }
                            else
                            {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\" title=\"双击选择生产设备编号\">", base.Server.HtmlEncode(base.Request.Form["xxx" + j.ToString()].ToString().Trim()), j.ToString());
                            }
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Attributes.Add("OnDblClick", "SelectEquipNum()");
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT  style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"{0}\" name=\"xxx{1}\">", base.Server.HtmlEncode(base.Request.Form["xxx" + j.ToString()].ToString().Trim()), j.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the add row into 工艺路线_工艺文件. The column list is ShowFields plus 物料编号, and the
        /// values come from Request.Form[yyy + index] in the same order. It returns false when
        /// there is no material or no ShowFields, when validation fails, when 工序号 or 工序名称 is empty,
        /// or on a database error. On success it logs, stores the process number in
        /// Session["gxNumber"] and resets addRowShown.
        /// </summary>
        private bool SaveAdd()
        {
            if (Session["MaterielNumber"] == null)
            {
                return false;
            }
            string processNumber = "";
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
                return false;
            }
            string[] strArray = (string[]) Session["ShowFields"];
            string fieldList = strArray[0];
            for (int i = 1; i <= strArray.GetUpperBound(0); i++)
            {
                fieldList = fieldList + "," + strArray[i];
            }
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            // The connection opens before validation, so every early return below closes it.
            this.sqlConnection1.Open();
            // With ShowFields 工序号,工序类型 the text starts as insert into 工艺路线_工艺文件(工序号,工序类型,物料编号)
            // values ( and the value list built below completes it.
            command.CommandText = string.Format("insert into 工艺路线_工艺文件({0},物料编号)  values (", fieldList);
            string valueList = "";
            for (int j = 0; j <= strArray.GetUpperBound(0); j++)
            {
                // A field counts as given only when it is posted and non-blank after trimming.
                if ((base.Request.Form["yyy" + j.ToString()] != null) && (base.Request.Form["yyy" + j.ToString()].ToString().Trim() != ""))
                {
                    // 工序号 and 配备人数 go into the SQL text as literal numbers once their digits-only
                    // checks pass.
                    if ((strArray[j] == "工序号") || (strArray[j] == "配备人数"))
                    {
                        if (strArray[j] == "工序号")
                        {
                            // 工序号 must be digits only and at most four characters: 0010 passes,
                            // while 12a and 12345 are rejected with an alert.
                            for (int n = 0; n < base.Request.Form["yyy" + j.ToString()].ToString().Trim().Length; n++)
                            {
                                if ((base.Request.Form["yyy" + j.ToString()].ToString().Trim()[n] > '9') || (base.Request.Form["yyy" + j.ToString()].ToString().Trim()[n] < '0'))
                                {
                                    JSUtil.Alert(this, "输入的工序号类型(不在0-9范围)有误，请重新输入！");
                                    this.sqlConnection1.Close();
                                    return false;
                                }
                            }
                            if (base.Request.Form["yyy" + j.ToString()].ToString().Trim().Length > 4)
                            {
                                JSUtil.Alert(this, "输入的工序号长度(<=4)有误，请重新输入！");
                                this.sqlConnection1.Close();
                                return false;
                            }
                            processNumber = base.Request.Form["yyy" + j.ToString()].ToString().Trim();
                        }
                        else
                        {
                            if (strArray[j] == "配备人数")
                            {
                                // 配备人数 must be digits only, not the single digit 0, and shorter
                                // than five characters, so 1 through 9999 pass and 10000 fails the
                                // length test.
                                for (int m = 0; m < base.Request.Form["yyy" + j.ToString()].ToString().Trim().Length; m++)
                                {
                                    if ((base.Request.Form["yyy" + j.ToString()].ToString().Trim()[m] > '9') || (base.Request.Form["yyy" + j.ToString()].ToString().Trim()[m] < '0'))
                                    {
                                        JSUtil.Alert(this, "输入的配备人数(1-9999)有误，请重新输入！");
                                        this.sqlConnection1.Close();
                                        return false;
                                    }
                                }
                            }
                            if ((base.Request.Form["yyy" + j.ToString()].ToString().Trim().Length == 1) && (base.Request.Form["yyy" + j.ToString()].ToString().Trim() == "0"))
                            {
                                JSUtil.Alert(this, "输入的配备人数不能为0，请重新输入！");
                                this.sqlConnection1.Close();
                                return false;
                            }
                            if (base.Request.Form["yyy" + j.ToString()].ToString().Trim().Length >= 5)
                            {
                                JSUtil.Alert(this, "输入的配备人数(1-9999)有误，请重新输入！");
                                this.sqlConnection1.Close();
                                return false;
                            }
                        }
                        valueList = valueList + string.Format(",{0}", base.Request.Form["yyy" + j.ToString()].ToString().Trim());
                    }
                    else if ((strArray[j] == "选择选项") || (strArray[j] == "质量控制点"))
                    {
                        // Reaching here means the checkbox was posted, so the ternary yields 1.
                        int checkedValue = (base.Request.Form["yyy" + j.ToString()] == null) ? 0 : 1;
                        valueList = valueList + string.Format(",{0}", checkedValue.ToString());
                    }
                    else if (strArray[j] == "记数点")
                    {
                        // Only the leading letter of the count-point option is stored, so text
                        // starting with N is saved as N.
                        valueList = valueList + string.Format(",@p{0}", j.ToString());
                        command.Parameters.Add(new SqlParameter("@p" + j.ToString(), base.Request.Form["yyy" + j.ToString()].ToString().Trim()[0].ToString()));
                    }
                    else
                    {
                        // Other fields become parameters named @p plus the column index, e.g. @p3
                        // for column 3.
                        valueList = valueList + string.Format(",@p{0}", j.ToString());
                        command.Parameters.Add(new SqlParameter("@p" + j.ToString(), base.Request.Form["yyy" + j.ToString()].ToString().Trim()));
                    }
                }
                else
                {
                    // Unchecked checkboxes are not posted and are stored as 0.
                    if (((strArray[j] == "选择选项") || (strArray[j] == "质量控制点")) && (base.Request.Form["yyy" + j.ToString()] == null))
                    {
                        int checkedValue = (base.Request.Form["yyy" + j.ToString()] == null) ? 0 : 1;
                        valueList = valueList + string.Format(",{0}", checkedValue.ToString());
                        continue;
                    }
                    // 工序号 and 工序名称 are required; any other missing field is inserted as NULL.
                    if ((strArray[j] == "工序号") || (strArray[j] == "工序名称"))
                    {
                        JSUtil.Alert(this, string.Format("{0}不允许为空！", strArray[j]));
                        this.sqlConnection1.Close();
                        return false;
                    }
                    valueList = valueList + string.Format(",NULL ", strArray[j].ToString());
                }
            }
            valueList = valueList + ",@MaterielNumber";
            command.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
            // Every value was added with a leading comma, so Substring(1) drops the first one:
            // ,@p0,NULL ,@MaterielNumber becomes @p0,NULL ,@MaterielNumber before the closing
            // parenthesis.
            command.CommandText = command.CommandText + valueList.Substring(1, valueList.ToString().Length - 1) + ")";
            try
            {
                command.ExecuteNonQuery();
                // The log entry records the user, the client address, the fixed code 0x4c, and the
                // material and process number.
                DBUtil.WriteLog(Session["uid"].ToString(), base.Request.UserHostAddress, 0x4c, null, string.Format("工序增加成功！（{0}，{1}）", Session["MaterielNumber"].ToString(), processNumber));
                Session.Add("gxNumber", processNumber);
            }
            catch (Exception exception)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exception.Message);
                this.sqlConnection1.Close();
                return false;
            }
            this.sqlConnection1.Close();
            addRowShown = 0;
            return true;
        }

        /// <summary>
        /// Updates the edited row, identified by Session["MaterielNumber"] and the process number
        /// in Session["EditArg"], from Request.Form[xxx + index]. 工序号 itself never enters the SET
        /// list. A text field posted blank or not posted is left out and keeps its stored value,
        /// while an unposted checkbox is written as 0. Returns false when there is no material, no
        /// EditArg, no ShowFields or nothing to set, and on a database error.
        /// </summary>
        private bool SaveEdit()
        {
            if ((Session["MaterielNumber"] == null) || (Session["EditArg"] == null))
            {
                return false;
            }
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
                return false;
            }
            string[] strArray = (string[]) Session["ShowFields"];
            string fieldList = strArray[0];
            for (int i = 1; i <= strArray.GetUpperBound(0); i++)
            {
                fieldList = fieldList + "," + strArray[i];
            }
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            this.sqlConnection1.Open();
            command.CommandText = "update 工艺路线_工艺文件 set ";
            string setList = "";
            for (int j = 0; j <= strArray.GetUpperBound(0); j++)
            {
                if (strArray[j] != "工序号")
                {
                    if ((base.Request.Form["xxx" + j.ToString()] != null) && (base.Request.Form["xxx" + j.ToString()].ToString().Trim() != ""))
                    {
                        // A posted checkbox was checked, so it is set to 1.
                        if ((strArray[j] == "选择选项") || (strArray[j] == "质量控制点"))
                        {
                            int checkedValue = (base.Request.Form["xxx" + j.ToString()] == null) ? 0 : 1;
                            setList = setList + string.Format(",{0}={1}", strArray[j], checkedValue.ToString());
                        }
                        else if (strArray[j] == "记数点")
                        {
                            setList = setList + string.Format(",{0}=@p{1}", strArray[j], j.ToString());
                            command.Parameters.Add(new SqlParameter("@p" + j.ToString(), base.Request.Form["xxx" + j.ToString()].ToString().Trim()[0].ToString()));
                        }
                        else
                        {
                            setList = setList + string.Format(",{0}=@p{1}", strArray[j], j.ToString());
                            command.Parameters.Add(new SqlParameter("@p" + j.ToString(), base.Request.Form["xxx" + j.ToString()].ToString().Trim()));
                        }
                        continue;
                    }
                    // Of the unposted fields, only the two checkboxes are written, as 0; unposted
                    // text fields are omitted.
                    if (base.Request.Form["xxx" + j.ToString()] == null)
                    {
                        if ((strArray[j] == "选择选项") || (strArray[j] == "质量控制点"))
                        {
                            int checkedValue = (base.Request.Form["xxx" + j.ToString()] == null) ? 0 : 1;
                            setList = setList + string.Format(",{0}={1}", strArray[j], checkedValue.ToString());
                        }
                    }
                }
            }
            // An empty setList means no column qualified, so no UPDATE is sent.
            if (setList.ToString().Length <= 1)
            {
                this.sqlConnection1.Close();
                return false;
            }
            command.CommandText = command.CommandText + setList.Substring(1, setList.ToString().Length - 1);
            // EditArg supplies the process number in the SQL text; it comes from EditRow, which
            // OnSelectionChanged keeps only as a string of at most four digits.
            command.CommandText = command.CommandText + string.Format(" where 物料编号=@MaterielNumber and 工序号={0}", Session["EditArg"].ToString());
            command.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
            try
            {
                command.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(), base.Request.UserHostAddress, 0x4c, null, string.Format("工序修改成功！（{0}，{1}）", Session["MaterielNumber"].ToString(), Session["EditArg"].ToString()));
                Session.Add("gxNumber", Session["EditArg"].ToString());
            }
            catch (Exception exception)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exception.Message);
                this.sqlConnection1.Close();
                return false;
            }
            this.sqlConnection1.Close();
            return true;
        }

        /// <summary>
        /// Binds a live reader; the caller closes the reader and the connection once DataBind has
        /// consumed it.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();
        }

        /// <summary>
        /// Same as ShowDataGrid but for DataGridPro2, used by Prepare.
        /// </summary>
        private void ShowDataGrid2(SqlDataReader dreader)
        {
            this.DataGridPro2.DataSource = dreader;
            this.DataGridPro2.DataBind();
        }

        /// <summary>
        /// Lists the rows of Session["MaterielNumber"] that satisfy the filter text in
        /// Session["EventArg"]. DBUtil.ParameterizeFilter is given that text and the command and
        /// returns the condition placed inside the parentheses, and Session["OrderField"] adds an
        /// ORDER BY when set. The tooltip handler is attached before binding, so each bound row
        /// gets its tooltip. A query that fails to run shows an alert, and the placeholder view
        /// bound in Init stays.
        /// </summary>
        private void ShowFilterResult()
        {
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            if (Session["MaterielNumber"] != null)
            {
                SqlCommand command = new SqlCommand();
                command.Connection = this.sqlConnection1;
                if (Session["ShowFields"] == null)
                {
                    JSUtil.Alert(this, "显示字段为空！");
                }
                else
                {
                    string[] strArray = (string[]) Session["ShowFields"];
                    command.CommandText = "select " + strArray[0];
                    for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                    {
                        command.CommandText = command.CommandText + "," + strArray[i];
                    }
                    command.CommandText = command.CommandText + " from 工艺路线_工艺文件 ";
                    // The material stays a parameter alongside whatever the filter condition adds
                    // to the command.
                    command.CommandText = command.CommandText + "where 物料编号=@MaterielNumber and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), command) + ")";
                    command.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
                    if (Session["OrderField"] != null)
                    {
                        command.CommandText = command.CommandText + " order by " + Session["OrderField"].ToString();
                    }
                    this.sqlConnection1.Open();
                    SqlDataReader dreader;
                    try
                    {
                        dreader = command.ExecuteReader();
                    }
                    catch
                    {
                        JSUtil.Alert(this, "筛选字符串格式错误！");
                        this.sqlConnection1.Close();
                        return;
                    }
                    this.ShowDataGrid(dreader);
                    dreader.Close();
                    this.sqlConnection1.Close();
                }
            }
        }

        /// <summary>
        /// Binds DataGridPro1 to a DataView over every column of 工艺路线_工艺文件, limited to rows whose
        /// 自动编号 is NULL. techedit_d_Init calls it on every request, so the grid has a DataView
        /// source before Page_Load runs.
        /// </summary>
        private void ShowNone()
        {
            SqlDataAdapter adapter = new SqlDataAdapter("select * from 工艺路线_工艺文件 where 自动编号 IS NULL ", this.sqlConnection1);
            DataSet dataSet = new DataSet();
            adapter.Fill(dataSet);
            DataView view = new DataView(dataSet.Tables[0]);
            this.DataGridPro1.DataSource = view;
            this.DataGridPro1.DataBind();
        }

        private void ShowSearchResult()
        {
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            if (Session["MaterielNumber"] != null)
            {
                SqlCommand command = new SqlCommand();
                command.Connection = this.sqlConnection1;
                if (Session["ShowFields"] == null)
                {
                    JSUtil.Alert(this, "显示字段为空！");
                }
                else
                {
                    string[] strArray = (string[]) Session["ShowFields"];
                    command.CommandText = "select " + strArray[0];
                    for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                    {
                        command.CommandText = command.CommandText + "," + strArray[i];
                    }
                    command.CommandText = command.CommandText + " from 工艺路线_工艺文件 ";
                    // The first column opens the parenthesised condition, and each later column is
                    // appended with or.
                    command.CommandText = command.CommandText + "where 物料编号=@MaterielNumber and (" + strArray[0] + " like '%' + @EventArg + '%' ";
                    for (int j = 1; j <= strArray.GetUpperBound(0); j++)
                    {
                        command.CommandText = command.CommandText + "or " + strArray[j] + " like '%' + @EventArg + '%' ";
                    }
                    command.CommandText = command.CommandText + ")";
                    command.Parameters.Add(new SqlParameter("@MaterielNumber", Session["MaterielNumber"].ToString()));
                    command.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));
                    if (Session["OrderField"] != null)
                    {
                        command.CommandText = command.CommandText + " order by " + Session["OrderField"].ToString();
                    }
                    this.sqlConnection1.Open();
                    SqlDataReader dreader = command.ExecuteReader();
                    this.ShowDataGrid(dreader);
                    dreader.Close();
                    this.sqlConnection1.Close();
                }
            }
        }

        /// <summary>
        /// Loads the rows of material Session["CtxtEntered"] whose 工序类型 equals the PhaseID query
        /// value into a DataView, with the tooltip handler attached before binding.
        /// </summary>
        private void ShowthePart()
        {
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
            }
            else
            {
                string[] strArray = (string[]) Session["ShowFields"];
                string selectCommandText = strArray[0];
                for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                {
                    selectCommandText = selectCommandText + "," + strArray[i];
                }
                SqlDataAdapter adapter = new SqlDataAdapter(string.Format("Select {0} From 工艺路线_工艺文件 where 物料编号=@MaterielNumber and 工序类型=@PhaseID ", selectCommandText), this.sqlConnection1);
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber", Session["CtxtEntered"].ToString()));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@PhaseID", base.Request.QueryString["PhaseID"].ToString()));
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                DataView view = new DataView(dataSet.Tables[0]);
                this.DataGridPro1.DataSource = view;
                this.DataGridPro1.DataBind();
            }
        }

        /// <summary>
        /// Loads every row of material Session["CtxtEntered"] into a DataView, with the tooltip
        /// handler attached before binding.
        /// </summary>
        private void ShowtheAll()
        {
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
            }
            else
            {
                string[] strArray = (string[]) Session["ShowFields"];
                string selectCommandText = strArray[0];
                for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                {
                    selectCommandText = selectCommandText + "," + strArray[i];
                }
                SqlDataAdapter adapter = new SqlDataAdapter(string.Format("select {0}  from 工艺路线_工艺文件 where 物料编号=@MaterielNumber ", selectCommandText), this.sqlConnection1);
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber", Session["CtxtEntered"].ToString()));
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                DataView view = new DataView(dataSet.Tables[0]);
                this.DataGridPro1.DataSource = view;
                this.DataGridPro1.DataBind();
            }
        }

        /// <summary>
        /// Runs on every request before Page_Load. It wires the selection handler and applies a
        /// waiting ClearEEE reset. On the first request it clears the editing keys and sets
        /// ShowFields, AllFields, KeyField and NoOrderFields to the 16-column default. The grid's
        /// bound columns are then rebuilt from ShowFields each time, because the yyy and xxx input
        /// names and every column lookup use these positions, and ShowNone gives the grid a
        /// DataView source.
        /// </summary>
        private void techedit_d_Init(object sender, EventArgs e)
        {
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            // ClearEEE is consumed once: it resets the add-row flag only when it is "true", but it
            // is removed whatever its value.
            if (Session["ClearEEE"] != null)
            {
                if (Session["ClearEEE"].ToString() == "true")
                {
                    addRowShown = 0;
                }
                Session["ClearEEE"] = null;
            }
            if (!base.IsPostBack)
            {
                Session["Event"] = null;
                Session["SaveContinue"] = null;
                Session["SaveExit"] = null;
                Session["hasadd"] = null;
                Session["EditRow"] = null;
                Session["EditArg"] = null;
                addRowShown = 0;
                Session["SelectDep"] = null;
                Session["SelectEquip"] = null;
                Session["ProductConfigure"] = null;
            }
            if (!base.IsPostBack)
            {
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                // Default field order. KeyField is its first entry, 工序号, which the tooltip handler
                // also reads from cell 0.
                string[] strArray = new string[] { 
                    "工序号", "工序类型", "工序名称", "工序内容", "相关信息", "工作中心编号", "生产设备编号", "配备人数", "准备工时", "单件工时", "单件机时", "记数点", "质量控制点", "选择选项", "产品配制", "备注"
                 };
                Session.Add("AllFields", strArray);
                Session.Add("ShowFields", strArray);
                Session.Add("KeyField", strArray[0]);
                Session.Add("NoOrderFields", "");
            }
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            string[] strArray2 = (string[]) Session["ShowFields"];
            for (int i = 0; i <= strArray2.GetUpperBound(0); i++)
            {
                BoundColumn boundColumn = new BoundColumn();
                boundColumn.HeaderText = strArray2[i];
                boundColumn.DataField = strArray2[i];
                this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
            }
            this.ShowNone();
        }

        /// <summary>
        /// Tooltip labels for GetGXnum_name: member i names column i of that method's 18-column
        /// SELECT, so both lists must keep the same order and length.
        /// </summary>
        private enum ColName_Tech
        {
            分类编号, 物料编号, 工序类型, 工序号, 工序名称, 工序内容, 相关信息, 工作中心编号, 生产设备编号, 配备人数, 准备工时, 单件工时, 单件机时, 记数点, 质量控制点, 选择选项, 
            产品配制, 备注
        }
    }
}
