/*
 * Edits the header of an existing OBS document whose number comes in the strNumber query string.
 * ControlInit fills the number and date from the database on the first load. When Session["Event"]
 * is "EditSave", EditSave checks the date and stores the prefix, number and date in
 * Session["strMatter"] before the lower frame's edit form is submitted. The date can also be
 * picked from a calendar dialog through the HiddenCommon field, ViewState["KindCommon"] and
 * Session["Date"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_main_topEdit 的摘要说明。
	/// </summary>
	public class create_main_topEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtScrapOddNumber;
		protected System.Web.UI.WebControls.TextBox txtStatus;
		protected System.Web.UI.WebControls.TextBox txtScrapDate;
        
        //主页面初始化
		private void ControlInit(string strID)
		{
            // DISTINCT collapses the join with the detail table to one header row; because of the
            // join, a header without detail lines is not found.
            string sqlStr = " SELECT DISTINCT   仓储库存_业务主表.单据编号 ,仓储库存_业务主表.单据日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态";
            sqlStr += " FROM 仓储库存_业务主表 ,仓储库存_业务子表";
            sqlStr += " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
            // A document loads only if it passes all of these filters: 有无订单 is R or S in either
            // case, the status is OP or CL, its detail lines have an empty or null 工序名称, and 反冲类型
            // is not B.
            sqlStr += " and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) ";
            sqlStr += " and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B' ) and (仓储库存_业务主表.单据编号='" + strID.Replace("'", "''") + "')  ORDER BY 仓储库存_业务主表.单据编号  ASC  ";

		    DBZenberia theData = new DBZenberia();
			// With no matching row, the boxes keep their initial contents.
			if(theData.ExecuteSelectCommand(sqlStr,"仓储库存_业务主表")<1)
			{return;}
		    DataTable DT = theData.theDataSet.Tables["仓储库存_业务主表"];
			txtScrapOddNumber.Text = DT.Rows[0]["单据编号"].ToString();
			txtScrapDate.Text = DT.Rows[0]["单据日期"].ToString();
 			// The status box is set to OP here rather than taken from the row.
 			txtStatus.Text = "OP";
 		}

        //保存前的检查
		private int EditSave()
		{
            //报废日期为空的处理
			if(txtScrapDate.Text=="")
			{
				// Unlike the add page, only the date is validated here; the number is not checked
				// for length or reuse.
				JSUtil.Alert(this, "报废日期不能为空，请填写！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtScrapDate.focus()\",200)");
				return -1;
			}
        
            //报废日期类型的判断
			try
			{
				// Only whether the text parses is checked; the typed text is what gets stored.
				DateTime.Parse(txtScrapDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的报废日期类型出错，请重新输入！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtScrapDate.focus();  document.all.txtScrapDate.select()\",200);");
				return -1;
			}
            
            //--------------------开始判断出错完毕-------------------//
            
            string[] strSqlArray = new string[3];
			strSqlArray[0] = txtPrefix.Text;
			strSqlArray[1] = txtScrapOddNumber.Text;
			strSqlArray[2] = txtScrapDate.Text;
			// This uses the same three-element layout as the add page: prefix, number, date.
			Session["strMatter"] = strSqlArray;
            return 0;
		}
	

        //主页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
            //处理过期时的情况
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Response.End stops the request when no user id is in session.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			if(!Page.IsPostBack)
			{
				//时间双击出现选择框的处理
				txtScrapDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('报废日期');");
				if(Request.QueryString["strNumber"] !=null && Request.QueryString["strNumber"] !="")
				{ControlInit(Request.QueryString["strNumber"]);}
			}
			
            #region ---1.处理回传于本页的控件-------------
            // Only the date dialog returns a value here; ViewState["KindCommon"] is set when the
            // dialog is opened, so a value left by another page's dialog is not taken.
            if (this.ViewState["KindCommon"] != null && Session["Date"] != null)
            {
                switch (this.ViewState["KindCommon"].ToString())
                {
                    case "报废日期":
                        txtScrapDate.Text = Session["Date"].ToString();
                        this.ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null)
            {
                switch (Request["HiddenCommon"])
                {
                    case "报废日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "create_main_topEdit");
                        this.ViewState["KindCommon"] = "报废日期";
                        break;
                }
            }
            #endregion
            #region ---2.处理其他/工具操作--------------------///////////////////////////////////--

            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "EditSave":
                        // If EditSave returns 0, the lower frame's edit form is submitted; if it
                        // returns -1, the event is rewritten as "EditSaveMiss" and the top frame
                        // is submitted instead.
                        if (EditSave() == 0)
                        {
                            //-当调用EditSave方法中没有出错时,才可进行DataGrid的编辑动作
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main_down\"].create_main_downEdit");
                        }
                        else
                        {
                            //-当调用EditSave方法中出错时,避免DataGrid的编辑动作
                            Session["Event"] = "EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].create_top");
                        }
                        break;
                }
            }
            #endregion
            // Runs after the event handling and clears the client field so the dialog is not
            // reopened on the next post back.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.create_main_topEdit_PreRender);
		}
		#endregion

        #region ---事件---
        private void create_main_topEdit_PreRender(object sender, System.EventArgs e)
        {
            // Re-registers HiddenCommon with the posted value so the field exists on every
            // rendered page for the client script and the reset above.
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
        #endregion
    }
}
