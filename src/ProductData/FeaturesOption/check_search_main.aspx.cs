/*
 * Lists option codes of one fixed length in a grid with a checkbox column and returns the ticked
 * code to the opener through Session["CheckID"]. Grid columns come from Session["ShowFields"],
 * which is set up on the first request. The columns themselves are rebuilt on every Init.
 * GetEncodeRule_FLBH supplies the width rule that fixes which code length is listed or searched.
 * Page_Load first looks for a ticked box, then shows the list or a search result according to
 * Session["Event"].
 */
namespace brametra.ProductData.FeaturesOption
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using brametra.CustomControl;

    public class check_search_main : Page
    {
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected DataGridPro DataGridPro1;
        /// <summary>
        /// Same layout as in check_middle: [j][0] is the width of level j, [j][1] the running total
        /// length.
        /// </summary>
        private int[][] arrEncodeRule;

        /// <summary>
        /// Runs on every load before any rebind, so it reads the checkbox state that was posted
        /// back. For a ticked row it stores that row's code (cell 1, since cell 0 holds the
        /// checkbox) in Session["CheckID"], sets the dialog return value and closes the window.
        /// Session.Add overwrites the key, so with several ticks the last ticked row's code
        /// remains.
        /// </summary>
        private void AttatchCheckBoxEvent()
        {
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                string str = null;
                CheckBox box = (CheckBox) this.DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
                if (box.Checked)
                {
                    str = str + this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();
                    base.Session.Add("CheckID", str);
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
                }
            }
        }

        /// <summary>
        /// Columns are added on every request because DataGrid columns added in code are not
        /// persisted and must exist before view state is restored. The session field settings are
        /// reset only on the first request.
        /// </summary>
        private void check_search_main_Init(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                base.Session.Remove("DataGridSelection");
                base.Session.Remove("AllFields");
                base.Session.Remove("ShowFields");
                base.Session.Remove("KeyField");
                base.Session.Remove("OrderField");
                base.Session.Remove("NoOrderFields");
                string[] textArray = new string[] { "选项编号", "选项名称", "选项集合", "备注" };
                base.Session.Add("AllFields", textArray);
                base.Session.Add("ShowFields", textArray);
                base.Session.Add("KeyField", textArray[0]);
                base.Session.Add("NoOrderFields", "");
                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }
            this.DataGridPro1.bAllowSelection = false;
            // The cast relies on ShowFields being present, which the first request guarantees.
            string[] strArray2 = (string[]) base.Session["ShowFields"];
            for (int i = 0; i <= strArray2.GetUpperBound(0); i++)
            {
                BoundColumn column = new BoundColumn();
                column.HeaderText = strArray2[i];
                column.DataField = strArray2[i];
                this.DataGridPro1.theDataGrid.Columns.Add(column);
            }
            TemplateColumn column2 = new TemplateColumn();
            column2.HeaderText = "选择";
            column2.ItemTemplate = new TemplateCheckBox();
            // The checkbox column goes in at index 0, shifting the bound fields to cells 1 onward.
            this.DataGridPro1.theDataGrid.Columns.AddAt(0, column2);
        }

        /// <summary>
        /// Same parsing as in check_middle: "3232" yields widths 3,2,3,2 with running totals
        /// 3,5,8,10.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {
            string str = "";
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
            this.sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                str = reader[0].ToString();
            }
            this.arrEncodeRule = new int[str.Length + 1][];
            for (int i = 0; i < (str.Length + 1); i++)
            {
                this.arrEncodeRule[i] = new int[2];
            }
            this.arrEncodeRule[0][0] = 0;
            this.arrEncodeRule[0][1] = 0;
            for (int j = 1; j < (str.Length + 1); j++)
            {
                this.arrEncodeRule[j][0] = str[j - 1] - '0';
                this.arrEncodeRule[j][1] = this.arrEncodeRule[j - 1][1] + this.arrEncodeRule[j][0];
            }
            reader.Close();
            this.sqlConnection1.Close();
        }

        private void InitializeComponent()
        {
            this.ID = "check_search_main";
            this.Load += new EventHandler(this.Page_Load);
            this.Init += new EventHandler(this.check_search_main_Init);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// A Search event runs ShowSearchResult and ShowAll reloads the list. Both clear the event,
        /// while any other value returns and leaves it in place.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            this.AttatchCheckBoxEvent();
            if (!base.IsPostBack)
            {
                this.ShowSlected();
            }
            if (base.Session["Event"] != null)
            {
                string str;
                if ((str = base.Session["Event"].ToString()) != null)
                {
                    if (str != "Search")
                    {
                        if (str != "ShowAll")
                        {
                            return;
                        }
                    }
                    else
                    {
                        this.ShowSearchResult();
                        base.Session["Event"] = null;
                        return;
                    }
                    this.ShowSlected();
                    base.Session["Event"] = null;
                }
            }
        }

        /// <summary>
        /// Binds straight to an open reader, so callers keep the connection open until DataBind
        /// returns and close both afterwards.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            this.DataGridPro1.DataSource = dreader;
            this.DataGridPro1.DataBind();
        }

        private void ShowSearchResult()
        {
            this.GetEncodeRule_FLBH();
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            if (base.Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
            }
            else
            {
                string[] strArray = (string[]) base.Session["ShowFields"];
                command.CommandText = "select " + strArray[0];
                for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                {
                    command.CommandText = command.CommandText + "," + strArray[i];
                }
                command.CommandText = command.CommandText + " from 特征选项_选项编号 ";
                command.CommandText = command.CommandText + "where (" + strArray[0] + " like @EventArg ";
                for (int j = 1; j <= strArray.GetUpperBound(0); j++)
                {
                    command.CommandText = command.CommandText + " or " + strArray[j] + " like @EventArg ";
                }
                command.CommandText = command.CommandText + ") and  len(选项编号)=" + this.arrEncodeRule[this.arrEncodeRule.Length - 3][0] + " ";
                command.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = "%" + base.Session["EventArg"].ToString() + "%";
                if (base.Session["OrderField"] != null)
                {
                    command.CommandText = command.CommandText + " order by " + base.Session["OrderField"].ToString();
                }
                this.sqlConnection1.Open();
                SqlDataReader dreader = command.ExecuteReader();
                this.ShowDataGrid(dreader);
                dreader.Close();
                this.sqlConnection1.Close();
            }
        }

        /// <summary>
        /// Builds one underscore per unit of the width at entry Length-3, so LIKE returns codes of
        /// exactly that length; with "3232" the pattern is "__".
        /// </summary>
        private void ShowSlected()
        {
            this.GetEncodeRule_FLBH();
            string str = null;
            for (int i = 0; i < this.arrEncodeRule[this.arrEncodeRule.Length - 3][0]; i++)
            {
                if (i == 0)
                {
                    str = "_";
                }
                else
                {
                    str = str + "_";
                }
            }
            SqlCommand command = new SqlCommand();
            if (base.Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
            }
            else
            {
                string[] strArray = (string[]) base.Session["ShowFields"];
                command.CommandText = "select " + strArray[0];
                for (int i = 1; i <= strArray.GetUpperBound(0); i++)
                {
                    command.CommandText = command.CommandText + "," + strArray[i];
                }
                command.CommandText = command.CommandText + " from 特征选项_选项编号 ";
                command.CommandText = command.CommandText + " where " + strArray[0] + " like '" + str + "' ";
                if (base.Session["OrderField"] != null)
                {
                    command.CommandText = command.CommandText + " order by " + base.Session["OrderField"].ToString();
                }
                this.sqlConnection1.Open();
                command.Connection = this.sqlConnection1;
                SqlDataReader dreader = command.ExecuteReader();
                this.ShowDataGrid(dreader);
                dreader.Close();
                this.sqlConnection1.Close();
            }
        }

        /// <summary>
        /// Creates the checkbox for each row. AutoPostBack makes a tick submit the page at once, so
        /// AttatchCheckBoxEvent in the next Page_Load sees it.
        /// </summary>
        private class TemplateCheckBox : ITemplate
        {
            public CheckBox ckSet;

            public void InstantiateIn(Control container)
            {
                this.ckSet = new CheckBox();
                this.ckSet.ID = "ckSet";
                this.ckSet.AutoPostBack = true;
                container.Controls.Add(this.ckSet);
            }
        }
    }
}
