/*
 * Form for confirming a range of transfer documents: it collects start and end document numbers
 * and dates and runs stored procedure pr_invaffirmhave over that range. Double-clicking a text box
 * calls TextBoxCommon_OnDblClick with the box's label. When HiddenCommon is posted with one of
 * those labels, Page_Load opens the matching picker dialog and records the label in
 * ViewState["KindCommon"]. On a later load it copies the value the dialog left in Session["Date"]
 * or Session["thingNumber"] into that box. The OK button validates the inputs, calls the procedure
 * and shows an alert chosen by its return code.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;


namespace brametra.inventory.Adjust
{
	/// <summary>
	///removeaffirm_main 的摘要说明。
	/// </summary>
	public class removeaffirm_main : System.Web.UI.Page
    {
        #region 服务器控件声明
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.TextBox txtEndNumber;
        protected System.Web.UI.WebControls.TextBox txtStartNumber;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label2;
        #endregion

		#region 页面事件方法

		private void Page_Load(object sender, System.EventArgs e)
		{
            // A request without a logged-in user id is sent to the login page, and End stops the
            // rest of the page.
            if ((Session["uid"] == null)||(Session["uid"].ToString()==""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            
            if(!Page.IsPostBack)
            {                
                // Attributes are added only on the first request; WebControl attributes are kept
                // in view state across postbacks.
                txtStartNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始单号')");
                txtEndNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束单号')");
                txtStartDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始日期')");
                txtEndDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束日期')");		
            }
            //dlg返回后状态值恢复
            if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
            {
                // Reached only when a dialog was opened earlier and has left its value. Labels
                // ending in 日期 read Session["Date"] and the others read Session["thingNumber"].
                // Both the ViewState entry and the session key are cleared so the value is applied
                // only once.
                switch (this.ViewState["KindCommon"].ToString())
                {
                    case "起始单号":
                        txtStartNumber.Text=Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["thingNumber"]=null;
                        break;
                    case "结束单号":
                        txtEndNumber.Text=Session["thingNumber"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["thingNumber"]=null;
                        break;
                    case "起始日期":;
                        txtStartDate.Text=Session["Date"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    case "结束日期":;
                        txtEndDate.Text=Session["Date"].ToString();
                        this.ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                }
            }
            else
            {
                // Otherwise, a non-empty HiddenCommon means a box was double-clicked. The dialog
                // is opened and its label is recorded for the load that follows its return.
                if (Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
                {
                    switch(Request["HiddenCommon"])
                    {
                        case "起始日期":
                            JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"removeaffirm_main");
                            this.ViewState["KindCommon"]="起始日期";
                            break;
                        case "结束日期":;
                            JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"removeaffirm_main");
                            this.ViewState["KindCommon"]="结束日期";
                            break;
                        case "起始单号":
                            // Limits the document picker to rows of 仓储库存_业务主表 where 状态 is 'OP',
                            // 业务编号 is 'TFO' and 反冲类型 is not 'B', passed through
                            // Session["strWhere"].
                            Session["strWhere"]="( 仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='TFO'  and 仓储库存_业务主表.反冲类型<>'B' )" ;
                            JSUtil.OpenDialog(this,"../Purchase/formNumber_choose.aspx",380,520,"removeaffirm_main");
                            this.ViewState["KindCommon"]="起始单号";
                            break;
                        case "结束单号":
                            Session["strWhere"]="( 仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='TFO'  and 仓储库存_业务主表.反冲类型<>'B')" ; 
                            JSUtil.OpenDialog(this,"../Purchase/formNumber_choose.aspx",380,520,"removeaffirm_main");
                            this.ViewState["KindCommon"]="结束单号";
                            break;           
                    }
                }
            }

            // Runs on every load: the client script blanks HiddenCommon after PreRender has
            // written it back, so a later ordinary postback does not reopen a dialog.
            JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].removeaffirm_main.HiddenCommon.value=\"\"");
		}
        #endregion
        /// <summary>
        /// A connection is created for each page instance from the BrametraSqlConnectionString app
        /// setting; it is opened only when OK runs.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            if (sender.ToString()=="ToolbarButton - btnOK")
            {
                // End number and end date are required; the start values may be left empty.
                if (txtEndNumber.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
                    return;
                }

                    if (txtEndDate.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");
                    return;
                }

                try
                {
                    // This only checks that the text parses; the parsed value is discarded and the
                    // text itself is sent to the procedure.
                    Convert.ToDateTime(txtEndDate.Text);
                }
                catch
                {
                    JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
                    return;
                }
                if(txtStartDate.Text.Trim()!="")
                {
                    try
                    {
                        Convert.ToDateTime(txtStartDate.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
                        return;
                    }                
                }

                SqlCommand comm=new SqlCommand();
                comm.Connection=sqlConnection1;
                // The procedure gets fixed codes 'TFO' for @v_txcode, 'R' for @v_txformat and 'T'
                // for @v_type, along with the date range and document-number range from the form.
                comm.CommandText = "pr_invaffirmhave";
                comm.CommandType=System.Data.CommandType.StoredProcedure;
                comm.Parameters.Add("@v_txcode",System.Data.SqlDbType.NChar,4);
                comm.Parameters.Add("@v_txformat",System.Data.SqlDbType.NChar,1);
                comm.Parameters.Add("@v_startdate",System.Data.SqlDbType.SmallDateTime);
                comm.Parameters.Add("@v_enddate",System.Data.SqlDbType.SmallDateTime);
                comm.Parameters.Add("@v_startdocno",System.Data.SqlDbType.NChar,9);
                comm.Parameters.Add("@v_enddocno",System.Data.SqlDbType.NChar,9);
                comm.Parameters.Add("@v_type",System.Data.SqlDbType.NChar,1);
                comm.Parameters.Add("@ReturnValue",System.Data.SqlDbType.Int);   
                // The procedure's integer return value is read from this parameter after
                // execution.
                comm.Parameters["@ReturnValue"].Direction=ParameterDirection.ReturnValue; 
                comm.Parameters["@v_txcode"].Value="TFO";
                comm.Parameters["@v_txformat"].Value="R";
                // An empty start date is replaced with 1990-1-1, so the range has no practical
                // lower bound.
                comm.Parameters["@v_startdate"].Value=txtStartDate.Text==""?"1990-1-1 0:0:0.000":txtStartDate.Text;
                comm.Parameters["@v_enddate"].Value=txtEndDate.Text;
                // Numbers longer than 9 characters are cut to their first 9 to fit the NChar(9)
                // parameters; for example, "ABCDEFGHIJK" becomes "ABCDEFGHI".
                comm.Parameters["@v_startdocno"].Value=txtStartNumber.Text.Length>9?txtStartNumber.Text.Substring(0,9):txtStartNumber.Text;
                comm.Parameters["@v_enddocno"].Value=txtEndNumber.Text.Length>9?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text;
                comm.Parameters["@v_type"].Value="T";
                // The connection is opened outside the try, and every branch below closes it.
                sqlConnection1.Open();
                try 
                {
                    comm.ExecuteNonQuery();
                }
                catch(Exception err)
                {
                    JSUtil.Alert(this,"操作失败！ "+err.Message.ToString());
                    sqlConnection1.Close();	
                    return;
                }

                // 0 reports success; 99998 and 99997 each show their own message, and any other
                // code shows the generic failure alert.
                if ((int)comm.Parameters["@ReturnValue"].Value==0)
                {
                    JSUtil.Alert(this,"操作成功！");
                    sqlConnection1.Close();
                }
                else if ((int)comm.Parameters["@ReturnValue"].Value==99998)
                {
                    JSUtil.Alert(this,"没有数据处理！");
                    sqlConnection1.Close();
                    return;
                }
                else if ((int)comm.Parameters["@ReturnValue"].Value==99997)
                {
                    JSUtil.Alert(this,"存在物料的现存量不足问题！");
                    sqlConnection1.Close();
                    return;
                }
                else
                {
                    JSUtil.Alert(this,"操作失败！");
                    sqlConnection1.Close();
                    return;
                }
            }
            //帮助
            if (sender.ToString()=="ToolbarButton - btnHelp")
            {
                // Help is looked up first as a static page under the application's help folder,
                // then as an entry in the database; if neither exists, an alert is shown.
                if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Adjust\\removeaffirm.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/removeaffirm.htm",250);
                }
                else if (DBUtil.IsHelpExists("inventory/Adjust/removeaffirm.aspx"))  //从数据库中查找
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Adjust/removeaffirm.aspx",250);
                }
                else
                {
                    JSUtil.Alert(this,"帮助不存在！");
                }
            }
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// Web 窗体设计器所必需的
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
            this.PreRender +=new EventHandler(removeaffirm_main_PreRender);
		}
        #endregion
        /// <summary>
        /// HiddenCommon is rendered as a hidden field holding the posted value so the client script
        /// can find it on the page.
        /// </summary>
        private void removeaffirm_main_PreRender(object sender, System.EventArgs e)
        {
            //Hidden控件值的存储
            RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
        }
	}
}
