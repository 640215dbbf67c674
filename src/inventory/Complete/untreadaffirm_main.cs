/*
 * Collects a document-number range and a date range for business code '7102' documents, runs the
 * stored procedure pr_invAffirmHave over them and reports its return code in an alert.
 * Double-clicking a textbox puts that field's name in the hidden field HiddenCommon. The next
 * Page_Load opens a calendar or document-number dialog and notes in ViewState["KindCommon"] which
 * box is waiting. Once the dialog has put its choice in Session["Date"] or Session["thingNumber"],
 * a later load copies it into that box and clears both markers. The radio list picks 'R' or 'S'
 * for both the chooser's filter and the procedure.
 */
namespace brametra.inventory.Complete
{
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;


/// <summary>
///untreadaffirm_main 的摘要说明。
/// </summary>
public class untreadaffirm_main : System.Web.UI.Page
{

		#region Web 窗体设计器生成的代码
		
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting; only btnOK opens it, and every path after the procedure call closes it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


    private void Page_Load(object sender, System.EventArgs e)
    {
        if (Session["uid"] == null || Session["uid"].ToString() == "")
        {
            Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
            Response.End();
            return;
        }
        // Each date and number box calls the client function DataGridPro_OnDblClick with its own
        // field name; these names are the values later seen in HiddenCommon and KindCommon.
        if (!this.Page.IsPostBack)
        {
            //加入双击事件
            txtStartNumber.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始单号')");
            txtEndNumber.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束单号')");
            txtStartDate.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始日期')");
            txtEndDate.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束日期')");
        }

        // A pending dialog is finished once its session value exists: names ending in "日期" read
        // Session["Date"] and the number fields read Session["thingNumber"]. For example,
        // KindCommon "结束日期" with Session["Date"] set copies that date into txtEndDate. Clearing
        // both markers stops the same value from being copied again.
        if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
        {
            switch (ViewState["KindCommon"].ToString())
            {
                case "起始单号":
                    txtStartNumber.Text = Session["thingNumber"].ToString();
                    ViewState["KindCommon"] = null;
                    Session["thingNumber"] = null;
                    break;
                case "结束单号":
                    txtEndNumber.Text = Session["thingNumber"].ToString();
                    ViewState["KindCommon"] = null;
                    Session["thingNumber"] = null;
                    break;

                case "起始日期":
                    txtStartDate.Text = Session["Date"].ToString();
                    ViewState["KindCommon"] = null;
                    Session["Date"] = null;
                    break;
                case "结束日期":
                    txtEndDate.Text = Session["Date"].ToString();
                    ViewState["KindCommon"] = null;
                    Session["Date"] = null;
                    break;
            }
        }
        else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
        {
            // Reached only when no dialog answer is pending; a non-empty HiddenCommon opens the
            // matching dialog and sets KindCommon so a later load knows which box receives the
            // answer.
            switch (Request["HiddenCommon"])
            {
                case "起始日期":
                    JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "untreadaffirm_main");
                    ViewState["KindCommon"] = "起始日期";
                    break;
                case "结束日期":
                    JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "untreadaffirm_main");
                    ViewState["KindCommon"] = "结束日期";
                    break;
                case "起始单号":
                    // Session["strWhere"] gives the chooser its filter on 仓储库存_业务主表: status 'OP',
                    // business code '7102', 反冲类型 not 'B', and 有无订单 'R' when the first radio item
                    // is selected, otherwise 'S'.
                    if (RadioButtonList1.Items[0].Selected)
                    {
                        Session["strWhere"] = "(upper(有无订单)='R' and  " + "仓储库存_业务主表" + ".状态='OP' " +
                                            " and 仓储库存_业务主表.业务编号='7102' " +
                                            " and 仓储库存_业务主表.反冲类型<>'B')";
                    }
                    else
                    {
                        Session["strWhere"] = "(upper(有无订单)='S' " +
                                            " and  " + "仓储库存_业务主表" + ".状态='OP' " +
                                            " and 仓储库存_业务主表.业务编号='7102'" +
                                            " and 仓储库存_业务主表.反冲类型<>'B' )";
                    }
                    JSUtil.OpenDialog(this, "../Purchase/formNumber_choose.aspx", 380, 520, "untreadaffirm_main");
                    ViewState["KindCommon"] = "起始单号";
                    break;
                case "结束单号":
                    // Same filter as for the start number.
                    if (RadioButtonList1.Items[0].Selected)
                    {
                        Session["strWhere"] = "(upper(有无订单)='R' " +
                                            " and  " + "仓储库存_业务主表" + ".状态='OP' " +
                                            " and 仓储库存_业务主表.业务编号='7102'" +
                                            " and 仓储库存_业务主表.反冲类型<>'B' ) ";
                    }
                    else
                    {
                        Session["strWhere"] = "(upper(有无订单)='S' " +
                                            " and  " + "仓储库存_业务主表" + ".状态='OP' " +
                                            " and 仓储库存_业务主表.业务编号='7102'" + " and 仓储库存_业务主表.反冲类型<>'B' )";
                    }
                    JSUtil.OpenDialog(this, "../Purchase/formNumber_choose.aspx", 380, 520, "untreadaffirm_main");
                    ViewState["KindCommon"] = "结束单号";
                    break;
            }
        }
        // Clears HiddenCommon in the browser after every load so the same dialog is not opened
        // again on the next postback.
        JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].untreadaffirm_main.HiddenCommon.value=\"\"");
    }


    /// <summary>
    /// btnOK checks the inputs and then calls the procedure; btnExit closes the window and btnHelp
    /// shows help.
    /// </summary>
    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
        if (sender.ToString() == "ToolbarButton - btnExit")
        {
            JSUtil.CloseWindow(this);
        }
        else if (sender.ToString() == "ToolbarButton - btnOK")
        {
            //检查输入的数据
            if (txtEndNumber.Text.Trim() == "")
            {
                JSUtil.Alert(this, "结束单据编号不允许为空，请填写！");
                return;
            }

            // The end number and end date are required; the start number may stay empty, and the
            // start date is checked only when it is given.
            if (txtEndDate.Text.Trim() == "")
            {
                JSUtil.Alert(this, "结束单据时期不允许为空，请填写！");
                return;
            }

            try
            {
                // Convert.ToDateTime only checks that the text parses; the result is dropped and
                // the raw text is what reaches the procedure.
                Convert.ToDateTime(txtEndDate.Text);
            }
            catch
            {
                JSUtil.Alert(this, "结束单据日期类型出错，请重新输入！");
                return;
            }

            if (txtStartDate.Text.Trim() != "")
            {
                try
                {
                    Convert.ToDateTime(txtStartDate.Text);
                }
                catch
                {
                    JSUtil.Alert(this, "起始单据日期类型出错，请重新输入！");
                    return;
                }
            }

            //建立存储过程对象
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            myCommand.CommandText = "pr_invAffirmHave";
            myCommand.CommandType = CommandType.StoredProcedure;
            // Document numbers are Char(9) parameters, which is why the numbers are cut to nine
            // characters below; the codes are fixed-width Char fields.
            myCommand.Parameters.Add("@v_txcode", SqlDbType.Char, 4);
            myCommand.Parameters.Add("@v_txformat", SqlDbType.Char, 1);
            myCommand.Parameters.Add("@v_startdate", SqlDbType.DateTime);
            myCommand.Parameters.Add("@v_enddate", SqlDbType.DateTime);
            myCommand.Parameters.Add("@v_startdocno", SqlDbType.Char, 9);
            myCommand.Parameters.Add("@v_enddocno", SqlDbType.Char, 9);
            myCommand.Parameters.Add("@v_type", SqlDbType.Char, 1);
            myCommand.Parameters.Add("@ReturnValue", SqlDbType.Int);
            // The procedure's return value comes back through this parameter after
            // ExecuteNonQuery.
            myCommand.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;

            //设置存储过程参数
            myCommand.Parameters["@v_txcode"].Value = "7102";
            // The first radio item sends 'R' and any other selection sends 'S', matching the
            // filter given to the number chooser.
            if (RadioButtonList1.Items[0].Selected)
            {
                myCommand.Parameters["@v_txformat"].Value = "R";
            }
            else
            {
                myCommand.Parameters["@v_txformat"].Value = "S";
            }

            // An empty start date is replaced by 1990-01-01 midnight, so in that case only the end
            // date bounds the range.
            myCommand.Parameters["@v_startdate"].Value = txtStartDate.Text == "" ? "1990-1-1 0:0:0.000" : txtStartDate.Text;
            myCommand.Parameters["@v_enddate"].Value = txtEndDate.Text;

            // Longer entries keep only their first nine characters, so a 12-character number loses
            // its last 3; an empty start number is sent as an empty string.
            myCommand.Parameters["@v_startdocno"].Value = txtStartNumber.Text.Length > 9 ? txtStartNumber.Text.Substring(0, 9) : txtStartNumber.Text;
            myCommand.Parameters["@v_enddocno"].Value = txtEndNumber.Text.Length > 9 ? txtEndNumber.Text.Substring(0, 9) : txtEndNumber.Text;

            myCommand.Parameters["@v_type"].Value = "T";
            //存储过程执行
            sqlConnection1.Open();

            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // A procedure error is shown with its message and ends the click.
                JSUtil.Alert(this, "操作失败！ " + ex.Message.ToString());
                sqlConnection1.Close();
                return;
            }

            // Return codes: 0 reports success, 99998 reports that there was no data to process,
            // 99997 reports that some material's stock on hand is insufficient, and any other
            // value reports a general failure.
            if ((int)myCommand.Parameters["@ReturnValue"].Value == 0)
            {
                JSUtil.Alert(this, "操作成功！");
                sqlConnection1.Close();
                return;
            }
            else if ((int)myCommand.Parameters["@ReturnValue"].Value == 99998)
            {
                JSUtil.Alert(this, "没有数据处理！");
                sqlConnection1.Close();
                return;
            }
            else if ((int)myCommand.Parameters["@ReturnValue"].Value == 99997)
            {
                JSUtil.Alert(this, "存在物料的现存量不足问题！");
                sqlConnection1.Close();
                return;
            }
            else
            {
                JSUtil.Alert(this, "操作失败！");
                sqlConnection1.Close();
                return;
            }


        }
        else if (sender.ToString() == "ToolbarButton - btnHelp")
        {
            //其他系统公用的帮助文件名不能一样
            if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Complete\\untreadaffirm.htm"))
            {
                // The static help page comes first, then the help stored for this page key, and if
                // neither exists an alert is shown.
                JSUtil.OpenIEWindowRight(this, "../../help/inventory/Complete/untreadaffirm.htm", 250);
            }
            else if (DBUtil.IsHelpExists("inventory/Complete/untreadaffirm.aspx"))
            {
                JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Complete/untreadaffirm.aspx", 250);
            }
            else
            {
                JSUtil.Alert(this, "帮助不存在！");
            }
        }
    }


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
        this.PreRender += new System.EventHandler(this.untreadaffirm_main_PreRender);
	}
	#endregion

    /// <summary>
    /// Registers HiddenCommon again with the posted value on every render, so the field exists in
    /// the form for the client script and the next postback.
    /// </summary>
    private void untreadaffirm_main_PreRender(object sender, System.EventArgs e)
    {
        RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
    }
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected System.Web.UI.WebControls.TextBox txtEndNumber;
    protected System.Web.UI.WebControls.TextBox txtStartNumber;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

}
}
