/*
 * Dialog frame for picking a start and an end production order with row numbers, checking them
 * against the task-process table and handing them back to the opener. A double-click (db=true)
 * opens a row picker and stores in ViewState "no" which end was clicked. The picker writes Session
 * "ProductionID" and "RowID", and the next load copies them into the start or end pair. Blur
 * (bl=true) checks a typed order number. The Yes button packs the four values into Session
 * "strData" and closes with returnValue "SubmitForm".
 */
namespace brametra.Production.Working
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		editrole_choose_frame 的摘要说明。
	/// </summary>
	public class editrole_choose_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox bgProduceID;
		protected System.Web.UI.WebControls.TextBox endProduceID;
        /// <summary>
        /// A single connection per page instance, opened and closed around each lookup in
        /// Judge_Productionid.
        /// </summary>
        System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if (Request.QueryString["db"] == "true")
			{
             	JSUtil.ExecuteBlock (this,"window.document.editrole_choose_frame.action='editrole_choose_frame.aspx?bl=false';");
				JSUtil.ExecuteBlock (this,"window.document.editrole_choose_frame.action='editrole_choose_frame.aspx?db=false';");
                // txtdb names the double-clicked input. Returning here skips the picker-result
                // branch below for this request.
                OnDBClick(Request.QueryString["txtdb"]);
                return;
            }
            if (Request.QueryString["bl"] == "true")
            {
                JSUtil.ExecuteBlock(this, "window.document.editrole_choose_frame.action='editrole_choose_frame.aspx?bl=false';");
                // txtbl names the input that lost focus.
                OnBlur(Request.QueryString["txtbl"]);
                return;
            }
            // Both values must be present. The Session values come from the picker, and ViewState
            // "no" comes from the double-click on this page. Session "RowID" is read without a
            // check because the picker sets it together with ProductionID.
            if (Session["ProductionID"] != null && ViewState["no"] != null)
            {
                // The ViewState "no" value is boxed as int by OnDBClick; it is only read when
                // present.
                if ((int)ViewState["no"] == 1 || (int)ViewState["no"] == 2)
                {
                  // no = 1 fills the start order and row, and no = 2 fills the end pair. The
                  // marker and both Session keys are removed, so a later postback does not apply
                  // old picker values again.
                  if ((int)ViewState["no"] == 1)
                   {
                    bgProduceID.Text = Session["ProductionID"].ToString();
                    TextBox3.Text = Session["RowID"].ToString();
                    ViewState.Remove("no");  
                   }   
                  else if ((int)ViewState["no"] == 2)
                   {
                    endProduceID.Text = Session["ProductionID"].ToString();
                    TextBox4.Text = Session["RowID"].ToString();
                    ViewState.Remove("no");
                   }
                    Session.Remove("ProductionID");
                    Session.Remove("RowID");
               }
          }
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
        /// <summary>
        /// 输入控件Blur事件处理
        /// </summary>
        /// <param name="Blur">传入触发事件的输入控件ID</param>
        private void OnBlur(string Blur)
        {
            // The lookup runs only for the named field and only when that field has text.
            if ((bgProduceID.Text != "" && Blur == "bgProduceID") || (endProduceID.Text != "" && Blur == "endProduceID")) 
            {
                if (Blur == "bgProduceID")
                {
                    Judge_Productionid(bgProduceID.Text.Trim());
                }
                if (Blur == "endProduceID")
                {
                    Judge_Productionid(endProduceID.Text.Trim());
                }
            }  
        }
 /// <summary>
 /// 匹配验证返回的生产订单号是否有效
 /// </summary>
 /// <param name="ProductionID"></param>
        private void Judge_Productionid(string ProductionID)
        {
            // No row for the order in 生产控制_任务工序 means it is invalid. On a miss the method alerts
            // and clears the box whose trimmed text equals the id. The start box is tested first,
            // so when both boxes hold the same text only the start box is cleared.
            System.Data.SqlClient.SqlCommand mycmd=new System.Data.SqlClient.SqlCommand();
            mycmd.CommandText = " SELECT  DISTINCT 生产订单号   " +
                                " FROM   生产控制_任务工序 " +
                                " WHERE   生产控制_任务工序.生产订单号 =@ProductionID"+
                                "  ORDER BY 生产订单号 ASC";
            mycmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ProductionID", ProductionID));
            mycmd.Connection = sqlConnection1;
            sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader mydatareader = mycmd.ExecuteReader();
            if (!mydatareader.Read())
            {
                JSUtil.Alert(this, "您输入的产品号无效！");
                if (bgProduceID.Text.Trim() == ProductionID)
                {
                    bgProduceID.Text = "";
                }
                else 
                {
                    endProduceID.Text = "";
                }
            }
            mydatareader.Close();
            sqlConnection1.Close();

            // When both boxes are filled after the lookup, a start that sorts after the end only
            // raises an alert and nothing is cleared. For example, start "P200" and end "P100"
            // compare greater than zero and trigger the alert.
            if (bgProduceID.Text != "" && endProduceID.Text != "")
            {
                if (string.Compare(bgProduceID.Text.Trim(), endProduceID.Text.Trim()) > 0)
                {
                    JSUtil.Alert(this, "生产定单号输入有误！");
                }
            }
        }
        /// <summary>
        ///输入控件Dbclick事件处理
        /// </summary>
        /// <param name="DBClick">传入触发事件的输入控件ID</param>
        private void OnDBClick(string DBClick)
        {
            // The dialog script and the ViewState marker go out in the same response, so ViewState
            // holds 1 or 2 when the picker's result posts back.
            if (DBClick == "bgProduceID" || DBClick == "endProduceID")
            {
                JSUtil.OpenDialog(this, "editrole_chooseproduce_dialog.aspx", 550, 450, "editrole_choose_frame");
                if (DBClick == "bgProduceID")
                {
                    ViewState.Add("no", 1);
                }
                if (DBClick == "endProduceID")
                {
                    ViewState.Add("no", 2);
                }
            }          
        }
        /// <summary>
        /// 工具条Toolbar1按钮事件处理
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Exit clears the pending Session event and closes the parent window without handing
            // back any values.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {//退出
                Session.Remove("Event");
                JSUtil.CloseParent(this);
            }
            if (sender.ToString() == "ToolbarButton - btnYes")
            {//确定
                // Only the end order and the end row are required, and the start pair may be
                // empty.
                if(endProduceID.Text.Trim()==""||TextBox4.Text.Trim()=="")
                {
                        JSUtil.Alert(this,"结束生产订单单号或行号不能为空！");
                        return;
                }
                // A start row without a start order is dropped, so the result never carries a
                // start row on its own.
                if (TextBox3.Text.Trim() != "" && bgProduceID.Text.Trim() == "")
                {
                    TextBox3.Text = "";
                }
                // Layout of strData: [0] start order, [1] start row, [2] end order, [3] end row,
                // all trimmed.
                string[] str = new string[4];
                str[0] = bgProduceID.Text.Trim();
                str[1] = TextBox3.Text.Trim();
                str[2] = endProduceID.Text.Trim();
                str[3] = TextBox4.Text.Trim();
                Session.Add("strData", str);
                // The opener receives "SubmitForm" as this modal dialog's return value once the
                // window closes.
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
        }
}
}
