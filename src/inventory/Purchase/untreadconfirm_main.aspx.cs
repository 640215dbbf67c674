/*
 * Calls the pr_invAffirmHave stored procedure for a range of documents selected by number and
 * date, always with code 6102 and format R, and shows the return code as an alert. The range boxes
 * are filled through pickers over two requests. A posted HiddenCommon key opens a calendar or
 * document-number dialog and is saved in ViewState KindCommon, and a later load moves the value
 * found in Session into the matching box. PreRender writes HiddenCommon back as a hidden field,
 * and each load's script empties it on the client.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Web.UI.WebControls;
namespace brametra.inventory.Purchase
{
	public class untreadconfirm_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected System.Web.UI.WebControls.TextBox txtEndNumber;
    protected System.Web.UI.WebControls.TextBox txtStartNumber;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label2;
    /// <summary>
    /// Created for each page instance from the BrametraSqlConnectionString app setting. It is
    /// opened only when OK passes validation and is closed on every return after that.
    /// </summary>
    protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection (System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a non-empty uid in Session are redirected to the login page before
			// anything else runs.
			if( Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack) 
			{
		
				// Each box passes its own key, and the switches below test for these same keys to
				// choose the picker and the target box.
				txtStartNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtEndNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始日期')");
				txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束日期')");
			}

		
	
			// The Session slot depends on the pending key: a key ending in 日期 reads
			// Session["Date"], any other key reads Session["thingNumber"]. For example, "起始单号"
			// fills txtStartNumber from Session["thingNumber"]. While that slot is still empty,
			// the else branch runs instead.
			if(ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				switch(ViewState["KindCommon"].ToString()) 
				{
					case "起始单号":
						txtStartNumber.Text = Session["thingNumber"].ToString();
						// Clearing both the key and the Session value makes each picked value land
						// in a box only once.
						ViewState["KindCommon"] =null;
						Session["thingNumber"] =null;
						break;
					case "结束单号":
						txtEndNumber.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"] =null;
						Session["thingNumber"] =null;
						break;
					case "起始日期":
						txtStartDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "结束日期":
						txtEndDate.Text =Session["Date"].ToString() ;
						ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
				}
			}
			else if(Request["HiddenCommon"] !=null && Request["HiddenCommon"]!="")
			{
				
				// The key is kept in KindCommon so the load that follows the dialog knows which
				// box to fill.
				switch(Request["HiddenCommon"]) 
				{
					case "起始日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"untreadconfirm_main");
						ViewState["KindCommon"] = "起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"untreadconfirm_main");
						ViewState["KindCommon"] = "结束日期";
						break;
					case "起始单号":
						// This filter does not depend on any user choice. Start and end get the
						// same condition, and its 6102 code matches the @v_txcode sent on OK.
						Session["strWhere"] = "(  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6102' and 仓储库存_业务主表.反冲类型<>'B' )";
						JSUtil.OpenDialog(this,"formNumber_choose.aspx",380,520,"untreadconfirm_main");
						ViewState["KindCommon"] = "起始单号";
						break;
					case "结束单号":
						Session["strWhere"] =  "(  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6102' and 仓储库存_业务主表.反冲类型<>'B' ) ";
						JSUtil.OpenDialog(this,"formNumber_choose.aspx",380,520,"untreadconfirm_main");
						ViewState["KindCommon"] ="结束单号";
						break;
				}
				
			}
			// Runs on every load so the client HiddenCommon field is emptied and a key is not
			// acted on twice.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].untreadconfirm_main.HiddenCommon.value=\"\"");

			
		}

		/// <summary>
		/// The button is identified by its ToString() text. Text that matches no branch is ignored.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 处理工具栏按钮事件
			if(sender.ToString() =="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() =="ToolbarButton - btnOK")
			{
				// Validation stops at the first failed check with an alert. Only the end number
				// and end date are required, and a start date is parsed only when one was entered.
				if(txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					return;
				}
				if(txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");
					return;
				}
				try
				{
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
				// This is a string comparison, so a blank start number always passes against any
				// non-empty end number.
				if(txtEndNumber.Text.CompareTo(txtStartNumber.Text) <0)
				{
					JSUtil.Alert(this,"范围出错，结束单据编号不能小于起始单据编号！");
					return;
				}
				// Runs only when a start date is present. Both dates have already parsed, so
				// Convert cannot throw here.
				if(txtStartDate.Text.Trim()!="" && Convert.ToDateTime(txtEndDate.Text) < Convert.ToDateTime(txtStartDate.Text))
				{
					JSUtil.Alert(this,"范围出错，结束单据日期不能小于起始单据日期！");
					return;
				}
				SqlCommand cmdTemp =new SqlCommand();
				cmdTemp.Connection = this.sqlConnection1;
				cmdTemp.CommandText = "pr_invAffirmHave";
				cmdTemp.CommandType = System.Data.CommandType.StoredProcedure;

				cmdTemp.Parameters .Add ("@v_txcode",System.Data.SqlDbType.Char ,4);
				cmdTemp.Parameters .Add ("@v_txformat",System.Data.SqlDbType.Char ,1);
				cmdTemp.Parameters .Add ("@v_startdate",System.Data.SqlDbType.DateTime );
				cmdTemp.Parameters .Add ("@v_enddate",System.Data.SqlDbType.DateTime);
				cmdTemp.Parameters .Add ("@v_startdocno",System.Data.SqlDbType.Char ,9);
				cmdTemp.Parameters .Add ("@v_enddocno",System.Data.SqlDbType.Char ,9);
				cmdTemp.Parameters .Add ("@v_type",System.Data.SqlDbType.Char ,1);
				cmdTemp.Parameters .Add ("@ReturnValue",System.Data.SqlDbType.Int);


				// The procedure's return code is read from this parameter after ExecuteNonQuery.
				cmdTemp.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.ReturnValue;

				cmdTemp.Parameters["@v_txcode"].Value  =  "6102";
				cmdTemp.Parameters["@v_txformat"].Value  =  "R";				
				// A blank start date becomes a fixed early default, so only the end date limits
				// the range.
				cmdTemp.Parameters["@v_startdate"].Value  = txtStartDate.Text=="" ? "1990-1-1 0:0:0.000" : txtStartDate.Text;
				cmdTemp.Parameters["@v_enddate"].Value  = txtEndDate.Text;
				// Numbers longer than 9 characters are cut to their first 9 to fit the Char(9)
				// parameters.
				cmdTemp.Parameters["@v_startdocno"].Value  = txtStartNumber.Text.Length >9 ? txtStartNumber.Text.Substring (0,9) : txtStartNumber.Text;
				cmdTemp.Parameters["@v_enddocno"].Value  = txtEndNumber.Text.Length >9 ? txtEndNumber.Text.Substring (0,9) : txtEndNumber.Text;
				cmdTemp.Parameters["@v_type"].Value  = "T";

				 // Only the call itself is inside the try. On a caught error the message is shown
				 // and the connection is closed.
				 this.sqlConnection1.Open ();  
				try
				{
					cmdTemp.ExecuteNonQuery ();
				}
				catch (Exception error1)
				{
					JSUtil.Alert(this,"操作失败！ "+error1.Message.ToString ());
					this.sqlConnection1.Close ();   
					return;
				}
	
				// A return code of 0 is success. The codes 99998 and 99997 get their own alerts,
				// and any other value gets the generic failure alert. Each branch closes the
				// connection.
				if((int)cmdTemp.Parameters["@ReturnValue"].Value !=0)
				{
					if ((int)cmdTemp.Parameters["@ReturnValue"].Value == 99998)
					{
						JSUtil.Alert(this,"没有数据处理！");
						sqlConnection1.Close ();
						return;
					}
					if ((int)cmdTemp.Parameters["@ReturnValue"].Value == 99997)
					{
						JSUtil.Alert(this,"存在物料的现存量不足问题！");
						sqlConnection1.Close ();
						return;
					}
					JSUtil.Alert(this,"操作失败！");
					sqlConnection1.Close ();
					return;
				}
				else
				{
					JSUtil.Alert(this,"操作成功！");
				}
				sqlConnection1.Close ();   
			}

			else if(sender.ToString() =="ToolbarButton - btnHelp")
			{
				// Tries the static help page on disk first, then the shared help page when
				// DBUtil.IsHelpExists finds an entry, and otherwise shows an alert.
				if (System.IO.File.Exists (Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\untreadconfirm.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Purchase/untreadconfirm.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("inventory/Purchase/untreadconfirm.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Purchase/untreadconfirm.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}

			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Handlers are attached in InitializeComponent before base.OnInit, so they are in place
		/// when the page raises Load and PreRender.
		/// </summary>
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender+=new EventHandler(untreadconfirm_main_PreRender);
		}
		/// <summary>
		/// Writes the posted HiddenCommon value back as a hidden field, so the field exists for the
		/// client script and the next postback.
		/// </summary>
		private void untreadconfirm_main_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",this.Request["HiddenCommon"]);
		}
		#endregion
	}
}
