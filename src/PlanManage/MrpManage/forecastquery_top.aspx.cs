/*
 * Criteria page for querying MRP forecasts. It collects ranges of material code, forecast number,
 * demand date and order value, plus maker, status and product configuration. The Display button
 * validates these, stores them in session key "forecastquery_top_Set01" and submits the main
 * frame's form. The code and date boxes call client functions on double-click, and a request
 * carrying the "doubeclick" or "datevalue" value opens a material or date dialog; the chosen
 * values come back through session keys read in Page_Load on a later request. ShowAll runs the
 * same query here, filters configuration in memory through BlurCompare and binds the grid, whose
 * status codes are turned into labels as rows bind.
 */
namespace brametra.PlanManage.MrpManage
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;
    using System.Data.SqlClient;
    using System.Configuration;
    using brametra;
    using brametra.CustomControl;

    /// <summary>
    /// forecastquery_top 的摘要说明。
    /// </summary>
    public class forecastquery_top : System.Web.UI.Page
    {
        /// <summary>
        /// ShowAll shares these through PrepareSqlOperation; only the select command and the
        /// adapter are used for queries here.
        /// </summary>
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        protected System.Data.DataSet theDataSet = new DataSet();
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Label Label12;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.Label Label14;
        protected System.Web.UI.WebControls.Label Label15;
        protected System.Web.UI.WebControls.RadioButtonList rdlState;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.TextBox txtMaker;
        protected System.Web.UI.WebControls.TextBox txtConfect;
        protected System.Web.UI.WebControls.TextBox txtEndPrice;
        protected System.Web.UI.WebControls.TextBox txtEndForecast;
        protected System.Web.UI.WebControls.TextBox txtEndID;
        protected System.Web.UI.WebControls.TextBox txtStartPrice;
        protected System.Web.UI.WebControls.TextBox txtStartForecast;
        protected System.Web.UI.WebControls.TextBox txtStartID;
        /// <summary>
        /// Remembers across postbacks which date box the date dialog is for: "true" means the start
        /// date and "false" the end date.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenDate;
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The handler is attached on every load because event wiring is not kept between
            // requests.
            DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            txtStartID.Attributes.Add("ondblclick", "txtdblclick();");
            txtEndID.Attributes.Add("ondblclick", "txtdblclick();");
            txtStartDate.Attributes.Add("ondblclick", "txtdblclick1();");
            txtEndDate.Attributes.Add("ondblclick", "txtdblclick2();");
            txtStartDate.Attributes.Add("ondblclick", "txtdblclick3();");
            txtEndDate.Attributes.Add("ondblclick", "txtdblclick4();");
            PrepareSqlOperation();
            // Both dates default to today only on the first request, so user edits survive
            // postbacks.
            if (!Page.IsPostBack)
            {	
                txtStartDate.Text=DateTime.Today.ToShortDateString();
                txtEndDate.Text=DateTime.Today.ToShortDateString();
            }

            // PreRender echoes "doubeclick" back as a hidden field. When it is "true", the startup
            // script resets it to "null" so the dialog opens only once, and the rest of Page_Load
            // is skipped.
            if(Request["doubeclick"]=="true")
            {
                JSUtil.ExecuteStartup(this,"document.all.doubeclick.value = \"null\"");
                JSUtil.OpenDialog(this, "forecastquery_mater_dialog.aspx", 680, 480, "forecastquery_top");
                return;
            }
            else
            {
                if(Session["forecastquery_ChooseID"]!=null)
                {
                    try
                    {
                        // The pair stored by the material list page fills the code range, and the
                        // key is cleared so it is applied only once; a value of any other shape is
                        // ignored by the empty catch.
                        txtStartID.Text=((string[])Session["forecastquery_ChooseID"])[0];
                        txtEndID.Text=((string[])Session["forecastquery_ChooseID"])[1];

                        Session["forecastquery_ChooseID"]=null;
                    }
                    catch
                    {
                    }
                }
            }

            // The value says which box the date dialog serves, and HiddenDate keeps that for the
            // request that reads the chosen date.
            if(Request["datevalue"]=="true")
            {
                this.HiddenDate.Value="true";
                JSUtil.ExecuteStartup(this,"document.all.datevalue.value = \"null\"");
                JSUtil.OpenDialog(this, "forecastquery_date_dialog.aspx", 230, 215, "forecastquery_top");
            }
            else if(Request["datevalue"]=="false")
            {
                this.HiddenDate.Value="false";
                JSUtil.ExecuteStartup(this,"document.all.datevalue.value = \"null\"");
                JSUtil.OpenDialog(this, "forecastquery_date_dialog.aspx", 230, 215, "forecastquery_top");
            }
            else
            {	
                // On a later request with no dialog flag, the chosen date goes into the box named
                // by HiddenDate and the key is removed. If HiddenDate is neither "true" nor
                // "false", the date stays in session.
                if(Session["forecastquery_top_ChooseDate"]!=null)
                {
                    if(this.HiddenDate.Value.Equals("true"))
                    {
                        txtStartDate.Text=Session["forecastquery_top_ChooseDate"].ToString();
                        Session.Remove("forecastquery_top_ChooseDate");
                    }

                    if(this.HiddenDate.Value.Equals("false"))
                    {
                        txtEndDate.Text=Session["forecastquery_top_ChooseDate"].ToString();
                        Session.Remove("forecastquery_top_ChooseDate");
                    }
                }
            }
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init+=new System.EventHandler(this.forecastquery_top_Init);
            this.PreRender+=new System.EventHandler(this.forecastquery_top_PreRender);
        }
        #endregion

        private void PrepareSqlOperation()
        {
            theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            // Makes string comparisons in the data set's tables case-sensitive.
            theDataSet.CaseSensitive=true;
            theSqlSelectCommand.Connection=theSqlConnection;
            theSqlInsertCommand.Connection=theSqlConnection;
            theSqlDeleteCommand.Connection=theSqlConnection;
            theSqlUpdateCommand.Connection=theSqlConnection;

            theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
            theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
            theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
            theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
        }

        /// <summary>
        /// Builds the query from the filled boxes, loads it, drops rows that fail the configuration
        /// filter and binds the grid.
        /// </summary>
        private void ShowAll()
        {
            theSqlSelectCommand.Parameters.Clear();
            // The always-true base condition lets every optional filter be appended with " AND",
            // and each filter value is passed as a parameter, so empty boxes add nothing.
            string theSql="SELECT 预测编号, 物料编号, 产品配制, 需求数量, 需求日期, 制单人, 制单日期, 状态, 订单价值, 备注 FROM 计划管理_MRP预测 Where 预测编号 IS NOT NULL";
            if(txtStartID.Text.Trim()!="")
            {
                // Bounds are inclusive: start "A100" and end "A200" keep codes from "A100" through
                // "A200", as the database compares them.
                theSql+=" AND 物料编号 >= @StartID ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartID", txtStartID.Text.Trim()));
            }
            if(txtEndID.Text.Trim()!="")
            {
                theSql+=" AND 物料编号 <= @EndID ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndID", txtEndID.Text.Trim()));
            }
            if(txtStartForecast.Text.Trim()!="")
            {
                theSql+=" AND 预测编号 >= @StartForecast ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartForecast", txtStartForecast.Text.Trim()));
            }
            if(txtEndForecast.Text.Trim()!="")
            {
                theSql+=" AND 预测编号 <= @EndForecast ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndForecast", txtEndForecast.Text.Trim()));
            }
            if(txtStartDate.Text.Trim()!="")
            {
                theSql+=" AND 需求日期 >= @StartDate ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartDate", txtStartDate.Text.Trim()));
            }
            if(txtEndDate.Text.Trim()!="")
            {
                theSql+=" AND 需求日期 <= @EndDate ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndDate", txtEndDate.Text.Trim()));
            }
            if(txtStartPrice.Text.Trim()!="")
            {
                theSql+=" AND 订单价值 >= @StartPrice ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartPrice", txtStartPrice.Text.Trim()));
            }
            if(txtEndPrice.Text.Trim()!="")
            {
                theSql+=" AND 订单价值 <= @EndPrice ";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndPrice", txtEndPrice.Text.Trim()));
            }
            if(txtMaker.Text.Trim()!="")
            {
                theSql+=" AND 制单人 = @Maker";
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@Maker", txtMaker.Text.Trim()));
            }
            for( int i=0;i<rdlState.Items.Count;i++)
            {
                if(rdlState.Items[i].Selected)
                {
                    // Adds an equality filter on the selected status value.
                    theSql+=" AND 状态 = @State";
                    theSqlSelectCommand.Parameters.Add(new SqlParameter("@State", rdlState.SelectedItem.Value));
                }
            }

            theSqlSelectCommand.CommandText=theSql;
            try
            {
                // On failure the user gets an alert and the grid is left unbound.
                theSqlDataAdapter.Fill(theDataSet, "计划管理_MRP预测");		
            }
            catch(Exception)
            {
                JSUtil.Alert(this, "[计划管理_MRP预测]取数据不成功，重新再来。");
                return;
            }

            // Delete only marks each row as Deleted, so enumerating Rows is not disturbed, and the
            // table's default view used for binding leaves those rows out.
            foreach(DataRow theRow in theDataSet.Tables["计划管理_MRP预测"].Rows)
            {
                // Trailing commas are trimmed before matching, so "A,B," filters like "A,B"; an
                // empty box keeps every row.
                if( txtConfect.Text.TrimEnd(',').Trim()!="" && !this.BlurCompare(txtConfect.Text.TrimEnd(','), theRow["产品配制"].ToString()) )
                {
                    theRow.Delete();
                }
            }
            DataGridPro1.DataSource=theDataSet.Tables["计划管理_MRP预测"];
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Status codes 1 to 3 are shown as labels in Cells[7], and any other value is left as it
        /// is.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender,System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // The header row passes through here too, but its text is the column name, so it falls
            // to the default case.
            switch(e.Item.Cells[7].Text.Trim())
            {
                case "1":
                    e.Item.Cells[7].Text="未确定";
                    break;
                case "2":
                    e.Item.Cells[7].Text="确定";
                    break;
                case "3":
                    e.Item.Cells[7].Text="下达";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns true when every comma-separated item of strSource, trimmed, appears among the
        /// trimmed items of strObject; for example, "A,B" against "B, A, C" is true, and "A,D"
        /// against "A,B" is false.
        /// </summary>
        private bool BlurCompare(string strSource, string strObject)
        {
            // A row with no configuration matches any filter.
            if( strObject.Trim()=="" )
            {
                return true;
            }

            // An empty filter matches nothing; ShowAll calls this only with a non-empty filter.
            if( strSource.Trim()=="" )
            {
                return false;
            }

            String[] strSourceItems=strSource.Split(',');
            String[] strObjectItems=strObject.Split(',');
            String[] oo=strObjectItems;
            // Trimmed copies are used so spaces around commas in stored values do not break the
            // match.
            System.Collections.ArrayList OO=new ArrayList();
            foreach( string s in oo )
            {
                OO.Add(s.Trim());
            }

            for( int i=0; i<strSourceItems.Length; i++)
            {
                string sOO= strSourceItems[i].Trim();
                if( !OO.Contains(sOO) )
                {					
                    return false;
                }				
            }
            return true;
        }

        /// <summary>
        /// Columns are recreated on every request before Load, in the order that the ItemDataBound
        /// handler relies on for its cell index.
        /// </summary>
        private void forecastquery_top_Init(object sender,System.EventArgs e)
        {
            string[] strField={"预测编号","物料编号","产品配制","需求数量","需求日期","制单人","制单日期","状态","订单价值","备注"};
            DataGridPro1.Left=8;
            DataGridPro1.Top=200;
            DataGridPro1.Align=DataGridPro.GridAlign.Full;
            for(int i=0;i<=strField.GetUpperBound(0);i++)
            {
                BoundColumn mybound=new BoundColumn();
                mybound.HeaderText=strField[i];
                mybound.DataField=strField[i];
                this.DataGridPro1.theDataGrid.Columns.Add(mybound);
            }
        }

        /// <summary>
        /// Escapes text for a DataColumn LIKE expression by bracketing special characters, so "50%"
        /// becomes "50[%]"; unlike the list page, a single quote is bracketed rather than doubled.
        /// </summary>
        protected string FormatSpecialString(String SpecialString)
        {
            System.Text.StringBuilder s=new System.Text.StringBuilder();
            s.Append(SpecialString);
            // This is done first so the brackets added by later replacements are not turned into
            // '?'.
            s.Replace("]","?");
            s.Replace("[","[[]");
            s.Replace("~","[~]");
            s.Replace("(","[(]");
            s.Replace(")","[)]");
            s.Replace("#","[#]");
            s.Replace("\\","[\\]");
            s.Replace("/","[/]");
            s.Replace("=","[=]");
            s.Replace(">","[>]");
            s.Replace("<","[<]");
            s.Replace("+","[+]");
            s.Replace("-","[-]");
            s.Replace("*","[*]");
            s.Replace("%","[%]");
            s.Replace("&","[&]");
            s.Replace("|","[|]");
            s.Replace("^","[^]");
            s.Replace("'","[']");
            s.Replace("\"","[\"]");
            s.Replace("\\n","[\\n]");
            s.Replace("\\t","[\\t]");
            s.Replace("\\r","[\\r]");
            return s.ToString();
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are identified by the sender's string form, which carries the button ID.
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            if(sender.ToString()=="ToolbarButton - btnHelp")
            {
                // A static help page under the application is preferred, then help kept in the
                // database, and otherwise an alert with message 1400.
                if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\forecastquery.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/PlanManage/MrpManage/forecastquery.htm",250);
                }
                else
                {
                    if(DBUtil.IsHelpExists("PlanManage/MrpManage/forecastquery.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/forecastquery.aspx",250);
                    }
                    else
                    {
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                    }
                }
                return;
            }

            // Each filled date and price box must parse with DateTime.Parse or decimal.Parse, or
            // the user is alerted and nothing is submitted; empty boxes are skipped.
            if(sender.ToString()=="ToolbarButton - btnDisp")
            {
                if(this.txtStartDate.Text.Trim()!="")
                {
                    try
                    {
                        DateTime.Parse(txtStartDate.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "输入的不是日期格式,请重新输入");
                        return;
                    }
                }
                if(this.txtEndDate.Text.Trim()!="")
                {
                    try
                    {
                        DateTime.Parse(this.txtEndDate.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "输入的不是日期格式,请重新输入");
                        return;
                    }
                }
                if(this.txtStartPrice.Text.Trim()!="")
                {
                    try
                    {
                        decimal.Parse(this.txtStartPrice.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "输入的不是数值格式,请重新输入");
                        return;
                    }
                }
                if(this.txtEndPrice.Text.Trim()!="")
                {
                    try
                    {
                        decimal.Parse(this.txtEndPrice.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "输入的不是数值格式,请重新输入");
                        return;
                    }
                }
				
                // The capacity of 11 matches the eleven criteria stored below.
                Hashtable _hashTable=new Hashtable(11);
                _hashTable["StartID"]=this.txtStartID.Text.Trim();
                _hashTable["EndID"]=this.txtEndID.Text.Trim();
                _hashTable["StartForecast"]=this.txtStartForecast.Text.Trim();
                _hashTable["EndForecast"]=this.txtEndForecast.Text.Trim();
                _hashTable["StartDate"]=this.txtStartDate.Text.Trim();
                _hashTable["EndDate"]=this.txtEndDate.Text.Trim();
                _hashTable["StartPrice"]=this.txtStartPrice.Text.Trim();
                _hashTable["EndPrice"]=this.txtEndPrice.Text.Trim();
                _hashTable["Maker"]=this.txtMaker.Text.Trim();
                // When no radio item is selected, State is sent as "0".
                string strState="0";
                for( int i=0;i<rdlState.Items.Count;i++)
                {
                    if(this.rdlState.Items[i].Selected)
                    {
                        strState=this.rdlState.SelectedItem.Value;
                    }
                }
                _hashTable["State"]=strState;
                // The configuration is passed without trimming trailing commas, unlike in ShowAll.
                _hashTable["Confect"]=this.txtConfect.Text.Trim();
                // The criteria are stored before the submit so the main frame's request can find
                // them in session.
                Session.Add("forecastquery_top_Set01",_hashTable);
                JSUtil.SubmitForm(this,"top.frames['frame_main'].forecastquery_main");
            }
        }

        /// <summary>
        /// Echoes this request's flag values as hidden fields, so client script can set them and
        /// they post back under the same names that Page_Load reads.
        /// </summary>
        private void forecastquery_top_PreRender(object sender,EventArgs e)
        {
            this.RegisterHiddenField("doubeclick",Request["doubeclick"]);
            this.RegisterHiddenField("dateclick1",Request["dateclick1"]);
            this.RegisterHiddenField("dateclick2",Request["dateclick2"]);
            this.RegisterHiddenField("datevalue",Request["datevalue"]);
        }
    }
}
