/*
 * Collects a start and end count-sheet number, builds a filtered report from printbillReport.rpt
 * and hands it to the shared print page. Picking a number takes two requests. First, a request
 * carrying HiddenCommon records in ViewState["KindCommon"] which box asked, and opens the chooser
 * dialog. On a later load with Session["thingNumber"] set, the value goes into that box and both
 * markers are cleared. The toolbar handler validates the range, sets the group selection formula
 * and the bDisplay, 打印者 and 选择范围 parameters, and stores the report in Session["reportSource"].
 */
using System;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Check
{
    /// <summary>
    /// printbill_main 的摘要说明。
    /// </summary>
    public class printbill_main : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        protected System.Web.UI.WebControls.TextBox txtEndNumber;
        protected System.Web.UI.WebControls.TextBox txtStartNumber;
        protected System.Web.UI.WebControls.Label labelEndGroup;
        protected System.Web.UI.WebControls.Label LabelStartGroup;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        #region Web Form 设计器生成的代码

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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.printbill_main_PreRender);

        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!this.Page.IsPostBack)
            {
                //目的方值
                txtStartNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('开始编号')");
                txtEndNumber.Attributes.Add("OnDblClick", "TextBoxCommon_OnDblClick('结束编号')");
              
            }

            /*因为选择页面和职员选择页面公用，但是不同的按钮产生的事件不同，并且
             * 在选择页面中已经不知道这个事件是怎么产生的，因此传入一个参数，告知
             * 这个事物的类型。
             */            
            String szCurrentKind;
            // A returned choice is handled before HiddenCommon. Once KindCommon is set, the method
            // returns after the switch, so no new dialog opens in that request, even for an
            // unknown kind.
            if (Session["thingNumber"] != null)            //选择页面返回
            {
                if (ViewState["KindCommon"] != null)
                {
                    szCurrentKind = ViewState["KindCommon"].ToString();
                    switch (szCurrentKind)
                    {
                        case "开始编号":
                            txtStartNumber.Text = Session["thingNumber"].ToString();
                            ViewState["KindCommon"] = null;
                            Session["thingNumber"] = null;
                            break;
                        case "结束编号":
                            txtEndNumber.Text = Session["thingNumber"].ToString();
                            ViewState["KindCommon"] = null;
                            Session["thingNumber"] = null;
                            break;

                        default:
                            break;
                    }
                    return;
                }
            }

            // Only the two number kinds open the chooser. The kind is saved in ViewState so the
            // later request knows which box to fill.
            if (Request["HiddenCommon"] != null && Request["HiddenCommon"]!="")
            {
                switch (Request["HiddenCommon"])
                {
                    case "结束编号":
                    case "开始编号":
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        JSUtil.OpenDialog(this, "checknumber_choose.aspx", 380, 500, "printbill_main");
                        break;
                    default:
                        break;
                }
            }
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
			
   
            // Buttons are told apart by comparing sender.ToString() with fixed strings; all three
            // checks run in turn.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {


                JSUtil.CloseWindow(this);

            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // Only the end number must be non-empty. With an empty start, any end passes the
                // order check, since the empty string sorts first.
                if(txtEndNumber.Text.Trim() == "" )
                {
                    JSUtil.Alert(this, "结束物料编号不能为空！");
                    return;
                }
                // CompareTo compares as text under the current culture, not as numbers. For
                // example, end "PD10" against start "PD9" compares '1' with '9' and is rejected.
                if(txtEndNumber.Text.CompareTo(txtStartNumber.Text)<0)
                {
                        JSUtil.Alert(this,"范围出错，结束物料编号必须大于起始物料编号！");
                        return;
                }
				


                CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                rd.Load(Server.MapPath(Request.ApplicationPath + "/inventory/Check/printbillReport.rpt"));

                CrystalDecisions.CrystalReports.Engine.DataDefinition dd = rd.DataDefinition;
                // Both bounds are inclusive and quote-escaped before being placed inside
                // single-quoted literals. The formula filters groups on the count-sheet number
                // field.
                dd.GroupSelectionFormula = "{仓储库存_盘点数量.盘点单号}>='" + EscapeFormulaText(txtStartNumber.Text) + "' and   {仓储库存_盘点数量.盘点单号}<='" + EscapeFormulaText(txtEndNumber.Text) + "'";

                ParameterValues pardiscVals = new ParameterValues();
                ParameterDiscreteValue pardiscVal = new ParameterDiscreteValue();
                // bDisplay is the inverse of the checkbox: checked sends false, unchecked sends
                // true.
                if(CheckBox1.Checked) 
                {
                    pardiscVal.Value=false;
                }
                else
                {
                    pardiscVal.Value=true;
                }
                pardiscVals.Add(pardiscVal);						
                rd.DataDefinition.ParameterFields["bDisplay"].ApplyCurrentValues(pardiscVals);

                pardiscVal = new ParameterDiscreteValue();
                pardiscVals = new ParameterValues();			
                // The printer name defaults to this text. It is replaced by the role name looked
                // up for the session user when the query reports at least one row; the uid is
                // quote-doubled for the SQL literal.
                pardiscVal.Value = "系统管理员";
                String szSQL = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")+"')";
                DBZenberia db = new DBZenberia();
                if(db.ExecuteSelectCommand(szSQL,"基础信息_岗位编号")>0)
                {
                    pardiscVal.Value = db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
                }
                pardiscVals.Add(pardiscVal);			
                rd.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(pardiscVals);


                pardiscVal = new ParameterDiscreteValue();			
                pardiscVals = new ParameterValues();			
                // Display-only caption built from the raw box texts, so no escaping is applied.
                pardiscVal.Value = "[盘点单号： "+txtStartNumber.Text+" --  "+txtEndNumber.Text+"]";			
                pardiscVals.Add(pardiscVal);			
                rd.DataDefinition.ParameterFields["选择范围"].ApplyCurrentValues(pardiscVals);


                // The loaded ReportDocument reaches the print page through the session under
                // reportSource.
                Session["reportSource"] = rd;
                Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			               
            }

            // Help is looked up in this order: a local help file, then the server help library,
            // then an alert.
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                //如果有本地帮助，则显示本地帮助
                if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Check\\printbill.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/inventory/Check/printbill.htm", 250);
                    return;
                }
                //如果服务器上有帮助库中的帮助，则显示服务器的帮助
                if(DBUtil.IsHelpExists("inventory/Check/printbill.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/printbill.aspx",250);
                    return;
                }
                JSUtil.Alert(this, "帮助不存在！");

            }

        }

        /// <summary>
        /// Registers HiddenCommon with an empty value on every render, so the field starts blank
        /// until client script sets it.
        /// </summary>
        private void printbill_main_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("HiddenCommon", "");
        }

        /// <summary>
        /// Doubles each single quote, so A'1 becomes A''1 and stays inside the single-quoted
        /// literal it is placed in.
        /// </summary>
        private static string EscapeFormulaText(string value)
        {
            return value.Replace("'", "''");
        }

    }
}
