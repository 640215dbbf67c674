/*
 * Collects a document-number range and a date range, fills those boxes through pop-up dialogs, and
 * runs the stored procedure pr_invAffirmHave on them. Double-clicking a box calls a client
 * function with that box's key. When a request arrives with the key in HiddenCommon, the load
 * opens the matching dialog and records the key in ViewState KindCommon. A later load finds
 * KindCommon together with the dialog's Session value, copies the value into the box and clears
 * both. Every load ends by clearing HiddenCommon in the browser.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	
	public class incomeconfirm_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request .ApplicationPath +"/PleaseLogin.aspx");
				Response.End();			
				return ;
			}
			
			if(!Page.IsPostBack)
			{
				// Added only on first render. Each key passed here is the same string that the
				// HiddenCommon and KindCommon switches below test for.
				txtStartNumber .Attributes .Add ("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtEndNumber .Attributes .Add ("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtStartDate .Attributes .Add ("OnDblClick","return DataGridPro_OnDblClick('起始日期')");
				txtEndDate .Attributes .Add ("OnDblClick","return DataGridPro_OnDblClick('结束日期')");
			

			}
			
			// The Session key depends on the pending field. KindCommon 结束日期 ends with 日期, so
			// Session Date is checked, while 起始单号 checks Session thingNumber. If nothing is there
			// yet, the HiddenCommon branch is tried instead.
			if (ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)              //这是用户从Dialog传回数据
			{
				switch (ViewState["KindCommon"].ToString())                      //用保存的数据区分是哪个事件传回的数据
				{
					case  "起始单号" :
						txtStartNumber .Text =Session["thingNumber"] .ToString();
						ViewState["KindCommon"]=null;                           //使用完后应该把ViewState中的数据清空
						Session["thingNumber"]=null;							//使用完后应该把Session中的数据清空
						break;

					case "结束单号":
						txtEndNumber .Text  =Session["thingNumber"] .ToString();
						ViewState["KindCommon"]=null;                          
						Session["thingNumber"]=null;							
						break;

					case "起始日期" :
						txtStartDate .Text =Session["Date"] .ToString();                        
						ViewState["KindCommon"]=null;                          
						Session["Date"]=null;							
						break;

					case "结束日期" :
						txtEndDate .Text  =Session["Date"] .ToString();                        
						ViewState["KindCommon"]=null;                           
						Session["Date"]=null;							
						break;
				}
								
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")                  //定义List 双击事件
			{
				// Reached only when no dialog result is pending. The key stored in KindCommon
				// tells the next load which box receives the result.
				switch (Request["HiddenCommon"])
				{
					case "起始日期":
						JSUtil .OpenDialog (this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"incomeconfirm_main");
						ViewState["KindCommon"]="起始日期";
						break;
				
					case "结束日期":
						JSUtil .OpenDialog (this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"incomeconfirm_main");
						ViewState["KindCommon"]="结束日期";
						break;

					case "起始单号":
					
						// The first radio item selects the R condition and any other choice the S
						// condition. The same letter is passed as @v_txformat when OK runs.
						if(RadioButtonList1.Items [0].Selected ==true)
							Session["strWhere"]="(upper(有无订单)='R' and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6302'  and 仓储库存_业务主表.反冲类型<>'B')";
						else
							Session["strWhere"]="(upper(有无订单)='S'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6302' and 仓储库存_业务主表.反冲类型<>'B' )";
						JSUtil .OpenDialog (this,"formNumber_choose.aspx",380,520,"incomeconfirm_main");

						ViewState["KindCommon"]="起始单号";
						break;

					case "结束单号":

						if(RadioButtonList1.Items [0].Selected ==true)
							Session["strWhere"]="(upper(有无订单)='R'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6302' and 仓储库存_业务主表.反冲类型<>'B' ) ";
						else
							Session["strWhere"]="(upper(有无订单)='S'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='6302' and 仓储库存_业务主表.反冲类型<>'B' )";


						JSUtil .OpenDialog (this,"formNumber_choose.aspx",380,520,"incomeconfirm_main");

						ViewState["KindCommon"]="结束单号";
						break;
				}
  			}

			// Runs on every load after either branch, so a key sent once is not acted on again by
			// a later postback.
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].incomeconfirm_main.HiddenCommon.value=\"\"");
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new EventHandler(incomeconfirm_main_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit closes the window and skips every other branch.
			if(sender.ToString() =="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}	

			//测试数据是否正确
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// End number and end date are required. An empty start date is defaulted when the
				// parameters are filled, and an empty start number is sent as it is.
				if (txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert (this,"结束单据编号不允许为空，请填写！");
					return ;
				}


				if(txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert (this,"结束单据时期不允许为空，请填写！") ;
					return ;
				}
				try
				{
					Convert.ToDateTime(txtEndDate .Text);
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
						Convert.ToDateTime(txtStartDate .Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
						return;
					}
				}

				// The numbers are compared as strings. An empty start number sorts below any
				// non-empty end number and passes.
				if (txtEndNumber.Text.CompareTo(txtStartNumber .Text)<0)
				{
					JSUtil.Alert (this,"范围出错，结束单据编号不能小于起始单据编号！");
					return ;
				}
				// Both dates were already parsed above, so these conversions cannot throw here.
				if (txtStartDate.Text.Trim()!="" && Convert.ToDateTime(txtEndDate.Text) < Convert.ToDateTime(txtStartDate.Text))
				{
					JSUtil.Alert (this,"范围出错，结束单据日期不能小于起始单据日期！");
					return ;
				}

				SqlCommand sqlCmd1=new SqlCommand();
				sqlCmd1.Connection =sqlConnection1;
				sqlCmd1.CommandText ="pr_invAffirmHave";
				sqlCmd1.CommandType =CommandType.StoredProcedure ;
				sqlCmd1.Parameters.Add("@v_txcode",SqlDbType.Char,4);
				sqlCmd1.Parameters.Add("@v_txformat",SqlDbType.Char,1);
				sqlCmd1.Parameters.Add("@v_startdate",SqlDbType.DateTime);
				sqlCmd1.Parameters.Add("@v_enddate",SqlDbType.DateTime);
				sqlCmd1.Parameters.Add("@v_startdocno",SqlDbType.Char,9);
				sqlCmd1.Parameters.Add("@v_enddocno",SqlDbType.Char,9);
				sqlCmd1.Parameters.Add("@v_type",SqlDbType.Char,1);
				// The procedure's status is read through a ReturnValue parameter rather than a
				// result set.
				sqlCmd1.Parameters.Add("@ReturnValue",SqlDbType.Int);
				sqlCmd1.Parameters["@ReturnValue"].Direction =ParameterDirection.ReturnValue;

				sqlCmd1.Parameters["@v_txcode"].Value ="6302";
				if(RadioButtonList1 .Items [0].Selected ==true)
				{
					sqlCmd1.Parameters["@v_txformat"].Value ="R";
				}
				else
				{
					sqlCmd1.Parameters["@v_txformat"].Value ="S";
				}
				// An empty start date becomes 1990-1-1 as the lower bound.
				sqlCmd1.Parameters["@v_startdate"].Value =txtStartDate.Text=="" ? "1990-1-1 0:0:0.000":txtStartDate.Text;
				sqlCmd1.Parameters["@v_enddate"].Value =txtEndDate.Text;
				// Numbers longer than nine characters are cut to their first nine to fit the
				// Char(9) parameter, so ABCDEFGHIJ is sent as ABCDEFGHI.
				sqlCmd1.Parameters["@v_startdocno"].Value =txtStartNumber.Text.Length>9?txtStartNumber.Text.Substring(0,9):txtStartNumber.Text;
				sqlCmd1.Parameters["@v_enddocno"].Value =txtEndNumber.Text.Length>9?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text;
				sqlCmd1.Parameters["@v_type"].Value ="T";
				
				// The connection opens outside the try, so only execution errors get the failure
				// alert. Each exit path below closes it.
				sqlConnection1.Open();
				try
				{
					sqlCmd1.ExecuteNonQuery();
				}
				catch(Exception exp)
				{
					JSUtil.Alert(this,"操作失败！ " + exp.Message .ToString());
					sqlConnection1.Close();
					return;
				}
			
				// Zero means success. 99998 and 99997 each have their own alert, and any other
				// non-zero code gets the generic failure message.
				if((int)sqlCmd1.Parameters["@ReturnValue"].Value!=0)
				{
					sqlConnection1.Close();
					if((int)sqlCmd1.Parameters["@ReturnValue"].Value==99998)
					{
						JSUtil.Alert(this,"没有数据处理！");
						return ;
					}
					if((int)sqlCmd1.Parameters["@ReturnValue"].Value==99997)
					{
						JSUtil.Alert(this,"存在物料的现存量不足问题！");
						return ;
					}

					JSUtil.Alert(this,"操作失败！");
					return;
				}

				JSUtil.Alert(this,"操作成功！");
				sqlConnection1.Close();
			}



			if(sender.ToString() =="ToolbarButton - btnHelp")
			{		
				
				// A static help page under the application's help folder takes priority. Otherwise
				// Help.aspx is opened when DBUtil reports an entry, and failing both, an alert is
				// shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Purchase\\incomeconfirm.htm")==true)
				{
					JSUtil .OpenIEWindowRight(this,@"../../help/inventory/Purchase/incomeconfirm.htm",250);
				}	
				else if(DBUtil.IsHelpExists("inventory/Purchase/incomeconfirm.aspx"))
				{
					JSUtil.OpenIEWindowRight (this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/Purchase/incomeconfirm.aspx",250);
				}
				else
					JSUtil.Alert ( this,"帮助不存在！");
			}
			
			
		}

		private void incomeconfirm_main_PreRender(object sender, EventArgs e)
		{
			// Re-registers HiddenCommon on each render with the value just received. This way the
			// field exists for the client function to set and for the clearing script at the end
			// of Page_Load.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
