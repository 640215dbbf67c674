/*
 * Lets a user pick one of two sales forecast reports, enter product-class, department and
 * year/month ranges, and send a prepared Crystal Reports document to a common print page. A print
 * request comes either from the toolbar OK button or from a load with Event=OnEnterPress. Both go
 * through DealWithPrint, which validates the input, picks the report from ddlPrint's index, checks
 * the database for matching rows, and only then builds the record selection formula and report
 * parameters. The finished ReportDocument travels to the print page through
 * Session["reportSource"] before a redirect. Values chosen in lookup windows come back through the
 * clickedid query string and session keys.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls; 
using System.Data.SqlClient;
using System.Data.Common;

using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.SalesOrder.Print
{
	/// <summary>
	/// printclass_main 的摘要说明。
	/// </summary>
	public class printclass_main : System.Web.UI.Page
	{
        /// <summary>
        /// Each filter is a pair of boxes: the one ending in 1 is the lower bound and the one
        /// ending in 2 is the upper bound; the department pair is used only when ddlPrint is at
        /// index 1.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
        protected System.Web.UI.WebControls.Label LabelDepartmentID2;
        protected System.Web.UI.WebControls.Label LabelDepartmentID1;
        protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.TextBox txtYear1;
        protected System.Web.UI.WebControls.TextBox txtYear2;
        protected System.Web.UI.WebControls.TextBox txtMonth2;
        protected System.Web.UI.WebControls.TextBox txtMonth1;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label Label10;
        /// <summary>
        /// Index 0 selects the product-class forecast and index 1 the department/product forecast;
        /// DealWithPrint, SetParameters, InspectData and ddlPrint_SelectedIndexChanged all switch
        /// on this index.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlPrint;
        protected System.Web.UI.WebControls.TextBox txtProductClass1;
        protected System.Web.UI.WebControls.TextBox txtProductClass2;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every load, postbacks included, so a value returned from a lookup is filled
			// in before any print request in the same load reads the text boxes.
			Text_OnDlbClick();
            if (Request.QueryString["Event"] == "OnEnterPress")  
            {
                // The emitted script points the form back at the bare page URL, so the next post
                // does not carry Event=OnEnterPress and print again.
                JSUtil.ExecuteBlock(this,"printclass_main.action=\"" + "printclass_main.aspx" + "\""); 
                DealWithPrint();
            }
		}        
        #region 文本框双击选择
        /// <summary>
        /// 文本框双击选择
        /// </summary>
        private void Text_OnDlbClick()
        {
            // clickedid names the text box that opened a lookup; the value the lookup left in
            // session is copied into that box by its control ID.
            if ((Request.QueryString["clickedid"] != null))
            {
                if (Session["strDepartmentID"] != null)
                {
                    ((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["strDepartmentID"].ToString().Trim();
                    // The key is cleared so the same value is applied only once; if both keys are
                    // set, ClassID is written last and wins.
                    Session["strDepartmentID"] = null;
                }
                if (Session["ClassID"] != null)
                {
                    ((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
                    Session["ClassID"] = null;
                }


                // Resetting the form action drops clickedid from the next post, so this fill does
                // not repeat.
                JSUtil.ExecuteBlock(this,"printclass_main.action=\"" + "printclass_main.aspx" + "\""); 
            }
        }
        #endregion
        #region 统计并打印
        /// <summary>
        /// 统计并打印
        /// </summary>
        private void DealWithPrint()
        {
            // Validation must pass first, because the int.Parse calls further down rely on the end
            // year and month being present and valid.
            if (!InspectData())
            {
                return;
            }
            // Any index other than 0 or 1 prints nothing.
            switch (ddlPrint.SelectedIndex)
            {
                case 0:
                    DoPrint_ProductClass();
                    break;
                case 1:
                    DoPrint_BranchClass();
                    break;
            }
        }
        /// <summary>
        /// 打印产品类别预测
        /// </summary>
        private void DoPrint_ProductClass()
        {
            // The database is checked first so an empty range produces an alert instead of a blank
            // report.
            if (!HaveProductClassData())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！");
                return;
            }
            ReportDocument source = new ReportDocument();
            source.Load(Server.MapPath(Request.ApplicationPath+ "/SalesOrder/Print/printclass_CR1.rpt"));
            string strWhere = "";
            // The range is written as a Crystal record selection formula: field names go in
            // braces, text values are quoted with single quotes doubled, and numbers are left
            // unquoted.
            strWhere += string.Format(" ( {0} >='{1}') AND ", "{销售订单_商品代码.商品代码}", txtProductClass1.Text.Trim().Replace("'", "''"));
            strWhere += string.Format(" ( {0} <='{1}') AND ", "{销售订单_商品代码.商品代码}", txtProductClass2.Text.Trim().Replace("'", "''"));            
            // Together with the next line this keeps a (year, month) on or after the start. For
            // start 2003/5, rows from 2004 on pass through the first branch and 2003 rows need
            // month >= 5. An empty start year becomes 1900 and an empty start month becomes 1.
            strWhere += string.Format(" (( {0} > {1} ) OR ", "{销售订单_商品代码.年}", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())));
            strWhere += string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_商品代码.年}", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())), "{销售订单_商品代码.月}", (txtMonth1.Text == "" ? 1 : int.Parse(txtMonth1.Text.Trim())));
            // This is the mirror condition for the end. For end 2004/2, rows before 2004 pass, and
            // 2004 rows need month <= 2.
            strWhere += string.Format(" (( {0} < {1} ) OR ", "{销售订单_商品代码.年}", int.Parse(txtYear2.Text.Trim()));
            strWhere += string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_商品代码.年}", int.Parse(txtYear2.Text.Trim()), "{销售订单_商品代码.月}", int.Parse(txtMonth2.Text.Trim()));
            // Rows whose forecast quantity and amount are both zero are excluded.
            strWhere += string.Format(" ( {0} <> 0 OR ", "{销售订单_商品代码.预计销售数量}");
            strWhere += string.Format("  {0} <> 0   ) ", "{销售订单_商品代码.预计销售金额}");
            source.DataDefinition.RecordSelectionFormula = strWhere;
            source = SetParameters(source);
            // The print page under the common page path reads the document from this session key,
            // so it must be stored before the redirect.
            Session["reportSource"] = source;
            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
        }
        /// <summary>
        /// 打印部门商品预测
        /// </summary>
        private void DoPrint_BranchClass()
        {
            if (!HaveBranchClassData())
            {
                JSUtil.Alert(this, "查询条件内无数据可供打印！");
                return;
            }
            ReportDocument source = new ReportDocument();
            source.Load(Server.MapPath(Request.ApplicationPath+ "/SalesOrder/Print/printclass_CR2.rpt"));
            string strWhere = "";
            // This builds the same formula as the product-class report, with the department range
            // added in front and field names taken from the department/product table.
            strWhere += string.Format(" ( {0} >='{1}') AND ", "{销售订单_部门商品.部门编号}", txtDepartmentID1.Text.Trim().Replace("'", "''"));
            strWhere += string.Format(" ( {0} <='{1}' ) AND ", "{销售订单_部门商品.部门编号}", txtDepartmentID2.Text.Trim().Replace("'", "''"));
            strWhere += string.Format(" ( {0} >='{1}') AND ", "{销售订单_部门商品.商品代码}", txtProductClass1.Text.Trim().Replace("'", "''"));
            strWhere += string.Format(" ( {0} <='{1}') AND ", "{销售订单_部门商品.商品代码}", txtProductClass2.Text.Trim().Replace("'", "''"));
            strWhere += string.Format(" (( {0} > {1} ) OR ", "{销售订单_部门商品.年}", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())));
            strWhere += string.Format(" ( {0} ={1} AND {2} >={3})) AND ", "{销售订单_部门商品.年}", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())), "{销售订单_部门商品.月}", (txtMonth1.Text == "" ? 1 : int.Parse(txtMonth1.Text.Trim())));
            strWhere += string.Format(" (( {0} < {1} ) OR ", "{销售订单_部门商品.年}", int.Parse(txtYear2.Text.Trim()));
            strWhere += string.Format(" ( {0} ={1} AND {2} <={3})) AND ", "{销售订单_部门商品.年}", int.Parse(txtYear2.Text.Trim()), "{销售订单_部门商品.月}", int.Parse(txtMonth2.Text.Trim()));
            strWhere += string.Format(" ( {0} <> 0 OR ", "{销售订单_部门商品.预计销售数量}");
            strWhere += string.Format("  {0} <> 0   ) ", "{销售订单_部门商品.预计销售金额}");
            source.DataDefinition.RecordSelectionFormula = strWhere;
            source = SetParameters(source);
            Session["reportSource"] = source;
            Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
        }
        /// <summary>
        /// 传递打印参数
        /// </summary>
        private ReportDocument SetParameters(ReportDocument source)
        {
            // The first parameter takes the name of the current user's post, found by looking up
            // their account in Session["uid"]; if nothing matches, it is an empty string.
            ParameterValues paraValues = new ParameterValues();
            ParameterDiscreteValue paraValue = new ParameterDiscreteValue();

            string strSQL = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
            DBZenberia db = new DBZenberia();
            if (db.ExecuteSelectCommand(strSQL, "基础信息_岗位编号") > 0)
            {
                paraValue.Value = db.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
            }
            else
            {
                paraValue.Value = "";
            }
            paraValues.Add(paraValue);
            // Parameter names must match the ones defined in the .rpt file, otherwise the lookup
            // by name fails.
            source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(paraValues);


            // A fresh value and collection are needed here; adding to the old paraValues would
            // give 打印范围 two values, the first being the user's post name.
            paraValue = new ParameterDiscreteValue();
            switch (ddlPrint.SelectedIndex)
            {
                case 0:
                    // This is the readable range shown on the report, built from the raw,
                    // untrimmed box text, for example "[产品类别： A--Z][年/月： 2003/5--2004/2]".
                    paraValue.Value = "[产品类别： " + txtProductClass1.Text + "--" + txtProductClass2.Text + "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text + "]";
                    break;
                case 1:
                    paraValue.Value = "[部门编号： " + txtDepartmentID1.Text + "--" + txtDepartmentID2.Text + "][产品类别： " + txtProductClass1.Text + "--" + txtProductClass2.Text + "][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "-- " + txtYear2.Text + "/" + txtMonth2.Text + "]";
                    break;
            }
            paraValues = new ParameterValues();
            paraValues.Add(paraValue);
            source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(paraValues);

            return source;
        }
        /// <summary>
        /// 判断是否存在符合条件记录
        /// </summary>
        private bool HaveBranchClassData()
        {
            // This counts distinct matching rows. The joins to the design-category and department
            // tables mean only rows whose codes exist in those tables are counted.
            string strSQL = "select distinct 销售订单_部门商品.部门编号,销售订单_部门商品.商品代码,销售订单_部门商品.年";
            strSQL += "    FROM   销售订单_部门商品,物料档案_设计分类,基础信息_部门编号";
            strSQL += "    WHERE  (销售订单_部门商品.商品代码=物料档案_设计分类.设计分类) AND";
            strSQL += "    (销售订单_部门商品.部门编号=基础信息_部门编号.部门编号) AND";
            strSQL += string.Format(" ( 销售订单_部门商品.部门编号 >='{0} ') AND ", txtDepartmentID1.Text.Trim().Replace("'", "''"));
            strSQL += string.Format(" ( 销售订单_部门商品.部门编号 <='{0} ') AND ", txtDepartmentID2.Text.Trim().Replace("'", "''"));
            strSQL += string.Format(" ( 销售订单_部门商品.商品代码 >='{0} ') AND ", txtProductClass1.Text.Trim().Replace("'", "''"));
            strSQL += string.Format(" ( 销售订单_部门商品.商品代码 <='{0} ') AND ", txtProductClass2.Text.Trim().Replace("'", "''"));            
            strSQL += string.Format(" (( 销售订单_部门商品.年 >={0} ) OR ", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())));
            strSQL += string.Format(" ( 销售订单_部门商品.年 ={0} AND 销售订单_部门商品.月 >={1})) AND ", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())), (txtMonth1.Text == "" ? 1 : int.Parse(txtMonth1.Text.Trim())));
            strSQL += string.Format(" (( 销售订单_部门商品.年 <={0} ) OR ", int.Parse(txtYear2.Text.Trim()));
            strSQL += string.Format(" ( 销售订单_部门商品.年 ={0} AND 销售订单_部门商品.月 <={1})) AND ", int.Parse(txtYear2.Text.Trim()), int.Parse(txtMonth2.Text.Trim()));
            strSQL += " ( 销售订单_部门商品.预计销售数量 <> 0 OR ";
            strSQL += "  销售订单_部门商品.预计销售金额 <> 0 )  ";

            DBZenberia db = new DBZenberia();
            int i = 0;
            try
            {
                // Any exception is swallowed, leaving i at 0, so a failed query is reported to the
                // user as "no data".
                i = db.ExecuteSelectCommand(strSQL, "销售订单_部门商品");
            }
            catch
            {
            }
            // At least one matching row means the report is worth printing.
            if (i < 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 判断是否存在符合条件记录
        /// </summary>
        private bool HaveProductClassData()
        {
            string strSQL = "select distinct 销售订单_商品代码.商品代码,销售订单_商品代码.年";
            strSQL += "    FROM   销售订单_商品代码,物料档案_设计分类";
            strSQL += "    WHERE  (销售订单_商品代码.商品代码=物料档案_设计分类.设计分类) AND";
            // This is the single-table form of HaveBranchClassData, filtering on the product-class
            // range and the year/month bounds only.
            strSQL += string.Format(" ( 销售订单_商品代码.商品代码 >='{0} ') AND ", txtProductClass1.Text.Trim().Replace("'", "''"));
            strSQL += string.Format(" ( 销售订单_商品代码.商品代码 <='{0} ') AND ", txtProductClass2.Text.Trim().Replace("'", "''"));            
            strSQL += string.Format(" (( 销售订单_商品代码.年 >={0} ) OR ", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())));
            strSQL += string.Format(" ( 销售订单_商品代码.年 ={0} AND 销售订单_商品代码.月 >={1})) AND ", (txtYear1.Text == "" ? 1900 : int.Parse(txtYear1.Text.Trim())), (txtMonth1.Text == "" ? 1 : int.Parse(txtMonth1.Text.Trim())));
            strSQL += string.Format(" (( 销售订单_商品代码.年 <={0} ) OR ", int.Parse(txtYear2.Text.Trim()));
            strSQL += string.Format(" ( 销售订单_商品代码.年 ={0} AND 销售订单_商品代码.月 <={1})) AND ", int.Parse(txtYear2.Text.Trim()), int.Parse(txtMonth2.Text.Trim()));
            strSQL += " ( 销售订单_商品代码.预计销售数量 <> 0 OR ";
            strSQL += "  销售订单_商品代码.预计销售金额 <> 0 )  ";

            DBZenberia db = new DBZenberia();
            int i = 0;
            try
            {
                i = db.ExecuteSelectCommand(strSQL, "销售订单_商品代码");
            }
            catch
            {
            }
            // A failed or empty query both end up here as false.
            if (i < 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 检查数据合法性
        /// </summary>
        private bool InspectData()
        {
            // Checks run in order and stop at the first failure, which alerts the user and puts
            // the cursor in the offending box. End values are required; start values are optional
            // but validated when given.
            if (txtProductClass2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束产品类别不能为空！");
                JSUtil.Focus(this, "document.all.txtProductClass2");
                return false;
            }
            // The end department is required only for the department report.
            if (ddlPrint.SelectedIndex == 1 && txtDepartmentID2.Text == "")
            {
                JSUtil.Alert(this, "结束部门编号不能为空！");
                JSUtil.Focus(this, "document.all.txtDepartmentID2");
                return false;
            }
            if (txtYear2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束年份不能为空！");
                JSUtil.Focus(this, "document.all.txtYear2");
                return false;
            }
            // Format errors select the box's text, whereas missing values only focus it.
            if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "年份输入错误！");
                JAUtil.Select(this, "document.all.txtYear2");
                return false;
            }
            if (txtMonth2.Text.ToString().Trim() == "")
            {
                JSUtil.Alert(this, "结束月份不能为空！");
                JSUtil.Focus(this, "document.all.txtMonth2");
                return false;
            }
            if (!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "月份输入错误！");
                JAUtil.Select(this, "document.all.txtMonth2");
                return false;
            }
            // An empty start year is allowed here and later treated as 1900 by the print methods.
            if (txtYear1.Text != "" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
            {
                JSUtil.Alert(this, "年份输入错误！");
                JAUtil.Select(this, "document.all.txtYear1");
                return false;
            }
            // An empty start month is allowed and later treated as 1.
            if (txtMonth1.Text != "" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
            {
                JSUtil.Alert(this, "月份输入错误！");
                JAUtil.Select(this, "document.all.txtMonth1");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 不使用部门编号
        /// </summary>
        private void InEnabledDepartmentID()
        {
            // Disables the department range, together with its labels, because the product-class
            // report does not use it.
            txtDepartmentID1.Enabled = false;
            txtDepartmentID2.Enabled = false;
            LabelDepartmentID1.Enabled = false;
            LabelDepartmentID2.Enabled = false;
        }

        /// <summary>
        /// 使用部门编号
        /// </summary>
        private void EnabledDepartmentID()
        {
            // Re-enables the department range when the department report is chosen.
            txtDepartmentID1.Enabled = true;
            txtDepartmentID2.Enabled = true;
            LabelDepartmentID1.Enabled = true;
            LabelDepartmentID2.Enabled = true;
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent must run before base.OnInit, since base.OnInit raises Init and
            // printclass_main_Init is only subscribed inside InitializeComponent.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.printclass_main_Init);
        }

        /// <summary>
        /// Adds client-side double-click handlers that open the lookups for the four range boxes,
        /// then starts with the department range disabled to match index 0.
        /// </summary>
        private void printclass_main_Init(object sender, EventArgs e)
        {
            //加入行客户端事件响应
            txtDepartmentID1.Attributes.Add("OnDblClick", "DblClickDepartmentID()");
            txtDepartmentID2.Attributes.Add("OnDblClick", "DblClickDepartmentID()");
            txtProductClass1.Attributes.Add("OnDblClick", "DblClickProductClass()");
            txtProductClass2.Attributes.Add("OnDblClick", "DblClickProductClass()");
            InEnabledDepartmentID();
        }

        private void ddlPrint_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the department boxes usable only while the department report is selected.
            switch (ddlPrint.SelectedIndex)
            {
                case 0:
                    InEnabledDepartmentID();
                    break;
                case 1:
                    EnabledDepartmentID();
                    break;
            }
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are identified by the text their ToString returns, so renaming a button's ID
            // changes the string compared here.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // The OK button follows the same print path as the Enter-key load.
                DealWithPrint();
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                //先查看具体页面的帮助 
                if (System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+@"\help\SalesOrder\Print\printclass.htm"))
                {
                    // The page-specific help file is preferred when it exists on disk.
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/SalesOrder/Print/printclass.htm", 250);
                }
                else
                {
                    //查看基本页面设定的帮助
                    if (DBUtil.IsHelpExists("SalesOrder/Print/printclass.aspx"))
                    {
                        // If there is no page-specific file, the common help page is used when the
                        // database records help for this page.
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Print/printclass.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase db = new ZenberiaDataBase();
                        // When no help exists anywhere, message 1400 from the database is shown
                        // instead.
                        JSUtil.Alert(this, db.Info(1400));
                    }
                }
            }
        }
	}
}
