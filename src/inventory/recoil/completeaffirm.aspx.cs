/*
 * Holds two page classes. completeaffirm does nothing on load. completeaffirm_main collects a
 * range of document numbers and dates and runs the stored procedure pr_XNotRushAffirm over it.
 * Fields are filled through a two-post round trip: HiddenCommon names the field, Page_Load opens a
 * calendar or document chooser and stores the name in ViewState, and a later load copies the
 * result from Session["Date"] or Session["thingNumber"]. The radio list chooses the business code,
 * 7101 or 7102, used by both the chooser filter and the procedure. The procedure's return status
 * decides which alert is shown.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// completeaffirm 的摘要说明。
	/// </summary>
	public class completeaffirm : System.Web.UI.Page
	{

		/// <summary>
		/// Runs on every request and does nothing; the page has no behaviour of its own.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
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

		}
		#endregion
	}
}

namespace brametra.inventory.recoil
{
	public class completeaffirm_main : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		/// <summary>
		/// Built for each page instance from the BrametraSqlConnectionString app setting. Only the
		/// OK branch opens it, and that branch closes it before each of its returns.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
				return;
			}	

			if( !Page.IsPostBack )
			{		
				// The four kind strings passed here come back in HiddenCommon and must match the
				// case labels below.
				txtStartNumber.Attributes.Add( "OnDblClick", "return DataGridPro_OnDblClick('起始单号')" );
				txtEndNumber.Attributes.Add( "OnDblClick", "return DataGridPro_OnDblClick('结束单号')" );
				txtStartDate.Attributes.Add( "OnDblClick", "return DataGridPro_OnDblClick('起始日期')" );
				txtEndDate.Attributes.Add( "OnDblClick", "return DataGridPro_OnDblClick('结束日期')" );
			}
			// The session key depends on the kind: names ending in 日期 wait for Session["Date"],
			// and the others wait for Session["thingNumber"]. Example: a stored kind of 起始日期
			// proceeds only once Session["Date"] is set. It then fills txtStartDate and clears
			// both markers.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)  //物料编号
			{
				switch ( ((string)ViewState["KindCommon"]) )
				{
					case "起始单号":	
						txtStartNumber.Text =Session["thingNumber"].ToString();
						ViewState["KindCommon"] =null;
						Session["thingNumber"] = null;
						break;
					case "结束单号":
						txtEndNumber.Text = Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "起始日期":
						txtStartDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "结束日期":
						txtEndDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
				}
			}
			else if( Request["HiddenCommon"] != null && Request["HiddenCommon"] != "" )
			{
				switch ( Request["HiddenCommon"] )
				{
					case "起始日期":
						// Both date kinds open the same calendar dialog; only the stored kind
						// decides which box gets the result.
						JSUtil.OpenDialog( this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "completeaffirm_main" );
						ViewState["KindCommon"] = "起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog( this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "completeaffirm_main" );
						ViewState["KindCommon"] = "结束日期";
						break;
					case "起始单号":	
						// The chooser filter follows the radio list. The first item selects 业务编号
						// '7101' and any other choice selects '7102'; both filters also require 状态
						// 'OP' and 反冲类型 'B'. Reordering the list flips both this filter and the
						// procedure's code.
						if (RadioButtonList1.Items[0].Selected)
							Session["strWhere"]="( 仓储库存_业务主表.反冲类型='B' and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='7101' )";
						else
							Session["strWhere"]="( 仓储库存_业务主表.状态='OP' and   仓储库存_业务主表.反冲类型='B'  and 仓储库存_业务主表.业务编号='7102' )";
						JSUtil.OpenDialog( this, "../Purchase/formNumber_choose.aspx", 380, 520, "completeaffirm_main" );
						ViewState["KindCommon"]="起始单号";
						break;
					case "结束单号":
						if (RadioButtonList1.Items[0].Selected)
							Session["strWhere"]="( 仓储库存_业务主表.状态='OP'  and   仓储库存_业务主表.反冲类型='B' and 仓储库存_业务主表.业务编号='7101' ) ";
						else
							Session["strWhere"]="( 仓储库存_业务主表.状态='OP'  and   仓储库存_业务主表.反冲类型='B' and 仓储库存_业务主表.业务编号='7102' )";
						JSUtil.OpenDialog( this, "../Purchase/formNumber_choose.aspx", 380, 520, "completeaffirm_main" );
						ViewState["KindCommon"]="结束单号";
						break;
					
				}
			}

			// Uses the frame named "main" and blanks HiddenCommon, so the next postback does not
			// reopen the dialog.
			JSUtil.ExecuteBlock( this, "parent.frames[\"main\"].completeaffirm_main.HiddenCommon.value=\"\"" );
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow( this );
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnOK" )
			{
				// End number and end date are required, and the end date must convert to DateTime.
				// The start date may be blank but must convert if it is given.
				if (txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert( this, "结束单据编号不允许为空，请填写！" );
					return;
				}
				if (txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert( this, "结束单据时期不允许为空，请填写！" );
					return;
				}
				try
				{
					System.Convert.ToDateTime(txtEndDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
					return;
				}
				//判断起始日期格式是否正确
				if (txtStartDate.Text.Trim()!="")
				{
					try
					{
						System.Convert.ToDateTime(txtStartDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
						return;
					}
				}
				//申明命令执行对象
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=sqlConnection1; 
				cmd.CommandText = "pr_XNotRushAffirm";
				cmd.CommandType = CommandType.StoredProcedure; 
				// Parameter sizes bound the values: txcode fits 4 characters, document numbers 9
				// and the user id 10.
				cmd.Parameters.Add("@v_txcode",System.Data.SqlDbType.NVarChar,4);
				cmd.Parameters.Add("@v_startdate",System.Data.SqlDbType.DateTime);
				cmd.Parameters.Add("@v_enddate",System.Data.SqlDbType.DateTime);
				cmd.Parameters.Add("@v_startdocno",System.Data.SqlDbType.NVarChar,9);
				cmd.Parameters.Add("@v_enddocno",System.Data.SqlDbType.NVarChar,9);
				cmd.Parameters.Add("@v_modifyuser",System.Data.SqlDbType.NVarChar,10);
				// A ReturnValue parameter receives the procedure's RETURN status once
				// ExecuteNonQuery finishes.
				cmd.Parameters.Add( "@ReturnValue", System.Data.SqlDbType.Int );
				cmd.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.ReturnValue; 
				if(RadioButtonList1.Items[0].Selected)
					cmd.Parameters["@v_txcode"].Value ="7101";
				else
					cmd.Parameters["@v_txcode"].Value ="7102";
				// A blank start date is replaced with a fixed early datetime string, so the range
				// always has a lower bound.
				cmd.Parameters["@v_startdate"].Value =txtStartDate.Text==""?"1990-1-1 0:0:0.000":txtStartDate.Text;
				cmd.Parameters["@v_enddate"].Value =txtEndDate.Text;
				// Example: a 12-character number is cut to its first 9 characters, while shorter
				// values, including an empty start number, pass unchanged.
				cmd.Parameters["@v_startdocno"].Value =(txtStartNumber.Text.Length>9?txtStartNumber.Text.Substring(0,9) :txtStartNumber.Text);
				cmd.Parameters["@v_enddocno"].Value =(txtEndNumber.Text.Length>9?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text);
				// uid is known to be non-empty here, because Page_Load redirects otherwise.
				cmd.Parameters["@v_modifyuser"].Value =Session["uid"].ToString();
				sqlConnection1.Open();
				try
				{
					// If the call throws, the exception message is alerted and the connection
					// closed before returning.
					cmd.ExecuteNonQuery();
				}
				catch (Exception ee)
				{
					JSUtil.Alert(this,"操作失败！ "+ee.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				//返回值为0的表示操作成功
				if ((int)cmd.Parameters["@ReturnValue"].Value ==99998)
				{
					// Return status 99998 shows the no-data alert, 99997 the stock alert and any
					// other non-zero value the generic failure. Only 0 reaches the success alert.
					JSUtil.Alert(this,"没有数据处理！");
					sqlConnection1.Close();
					return;
				}
				else if((int)cmd.Parameters["@ReturnValue"].Value ==99997)
				{
					JSUtil.Alert(this,"存在物料的现存量不足问题！");
					sqlConnection1.Close();
					return;
				}
				else if((int)cmd.Parameters["@ReturnValue"].Value !=0)
				{
					JSUtil.Alert(this,"操作失败！");
					sqlConnection1.Close();
					return;
				}
				else
				{
					JSUtil.Alert(this,"操作成功！");
					sqlConnection1.Close();
				}//返回值为0的表示操作成功

			}
			// Help is looked up as a static page first, then as a DBUtil help entry, otherwise an
			// alert is shown.
			if( sender.ToString() == "ToolbarButton - btnHelp" )
			{
				//打开在线帮助
				if( File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\recoil\\completeaffirm.htm") )
				{
					JSUtil.OpenIEWindowRight( this, "../../help/inventory/recoil/completeaffirm.htm" , 250);
				}
				else if( DBUtil.IsHelpExists("inventory/recoil/completeaffirm.aspx") )
				{
					JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/completeaffirm.aspx" , 250);
				}
				else
				{
					JSUtil.Alert( this, "帮助不存在！" );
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.completeaffirm_main_PreRender);

		}
		#endregion

		private void completeaffirm_main_PreRender(object sender, System.EventArgs e)
		{
			// Writes HiddenCommon back on every render, so client script can clear it and the next
			// post can set it.
			RegisterHiddenField( "HiddenCommon", Request["HiddenCommon"] );
		}
	}
}
