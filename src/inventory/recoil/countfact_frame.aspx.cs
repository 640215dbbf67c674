/*
 * Runs the stored procedure pr_countfact for a chosen year, month and warehouse. On each load the
 * year and month are normalised and the period dates are filled in, either from the INV row in
 * 系统数据_系统期间 or, when no row exists, from the calendar month. The warehouse is picked through a
 * dialog round trip that uses the HiddenCommon field, ViewState["KindCommon"] and
 * Session["thingNumber"]. btnOK first checks that the warehouse exists, that the user is listed as
 * responsible for it, and that its 仓库类别 is not "1"; only then does it call the procedure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Xml.XPath;
using System.IO;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// countfact_frame 的摘要说明。
	/// </summary>
	public class countfact_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Created for each page instance from the BrametraSqlConnectionString setting. It is
		/// opened only inside btnOK and closed on each path out of it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =  new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtEndDate;

		//获得系统期间
		private bool DealWithPeriod()
		{


			// The TextChanged handlers are called directly so that empty, non-numeric or
			// out-of-range input is replaced with the current year or month before int.Parse
			// below. Parsing also drops leading zeros, so 03 is queried as 3.
			txtYear_TextChanged(null,null);
			txtMonth_TextChanged(null,null);

			DBZenberia dbOpe = new DBZenberia();			
        
			string strPeriodSql="select 开始日期 ,结束日期 from 系统数据_系统期间 where ( 系统数据_系统期间.系统编号 ='INV' ) and ( 系统数据_系统期间.年度 = '" + int.Parse(txtYear.Text) + "' ) and ( 系统数据_系统期间.月份 = '" + int.Parse(txtMonth.Text) + "' ) ";
        
        
			// Returns true when no period row exists, which tells Page_Load to fall back to the
			// calendar month; returns false after filling the dates from the first row.
			if(dbOpe.ExecuteSelectCommand(strPeriodSql,"系统数据_系统期间")<1)
			{
				return true;
			
			}
			else
			{
				txtStartDate.Text=System.DateTime.Parse(dbOpe.theDataSet.Tables["系统数据_系统期间"].Rows[0]["开始日期"].ToString()).ToShortDateString();
				txtEndDate.Text=System.DateTime.Parse(dbOpe.theDataSet.Tables["系统数据_系统期间"].Rows[0]["结束日期"].ToString()).ToShortDateString();
				return false;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if(Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			#region 窗体初始化
			// The first request defaults to the current year and month. Double-clicking the
			// warehouse box calls a client function that asks for the picker dialog.
			if(!IsPostBack)
			{
				txtDepot.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('仓库编号')" );

				txtYear.Text = DateTime.Now.Year.ToString();
				txtMonth.Text = DateTime.Now.Month.ToString();

			}

			// Fallback to the calendar month: the end date is the first of the month plus one
			// month minus one day, so month 2 of a leap year ends on the 29th.
			if( this.DealWithPeriod() )
			{
				DateTime  selectedDate =System.DateTime.Now ;
				// If parsing fails, selectedDate stays at the current time, so the range runs from
				// today to one month later minus a day.
				try
				{
					selectedDate=System.DateTime.Parse(txtYear.Text+"-"+txtMonth.Text+"-1");
				}
				catch
				{
				}


				txtStartDate.Text = selectedDate.ToShortDateString();
				txtEndDate.Text = selectedDate.AddMonths(1).AddDays(-1).ToShortDateString();
			}


			#endregion

			#region 字段返还
			// A value picked in the dialog comes back through session; KindCommon records which
			// field asked for it; a value left by another page's dialog is not taken.
			if(this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "仓库编号" :
						// The dialog returns a string array, and its first element is the
						// warehouse number.
						txtDepot.Text = ((String[])Session["thingNumber"])[0];

						ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;


				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "仓库编号" :
						JSUtil.OpenDialog(this,@"../Purchase/depot_choose_dialog.aspx", 380, 500, "countfact_frame");
						ViewState["KindCommon"] = "仓库编号";
						break;					
				}
			}

			#endregion


			#region  设置部分控件的取值方式
			txtYear.Style.Add("TEXT-ALIGN","center");
			txtMonth.Style.Add("TEXT-ALIGN","center");
			txtStartDate.Style.Add("TEXT-ALIGN","center");
			txtEndDate.Style.Add("TEXT-ALIGN","center");
			txtDepot.Style.Add("TEXT-ALIGN","center");
			#endregion
			
			// Clears HiddenCommon in the browser so the dialog does not reopen on the next
			// postback.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].countfact_frame.HiddenCommon.value=\"\"");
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
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtMonth.TextChanged += new System.EventHandler(this.txtMonth_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.countfact_frame_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Checks run in order: warehouse present, warehouse found with the user
				// responsible for it, then its category. Each failure alerts, refocuses the box
				// and stops.
				if(txtDepot.Text.Trim()=="")
				{
					JSUtil.Alert(this,"仓库编号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDepot.focus()\",200)");
					return;
				}
        

				DBZenberia dbOpe = new DBZenberia();
				string strSql="";
				// 负责人 is a comma-separated list, and commas are added on both sides so only whole
				// ids match; for example ",E1,E2," matches "%,E2,%" but would not match E22.
				strSql="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+txtDepot.Text.Trim().Replace("'", "''")+@"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")+@"')+',%')";

				if(dbOpe.ExecuteSelectCommand(strSql,"仓储库存_仓库编号")<1)
				{
					JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDepot.focus(); document.all.txtDepot.select() \",200)");
					return;
				}

				
				
				strSql="select 仓库类别 from 仓储库存_仓库编号 where ( 仓库编号 ='" + txtDepot.Text.Trim().Replace("'", "''") + "' ) ";
				dbOpe.ExecuteSelectCommand(strSql,"仓储库存_仓库编号_仓库类别");



				// Rows[0] exists because the query above has already found this warehouse.
				if(dbOpe.theDataSet.Tables["仓储库存_仓库编号_仓库类别"].Rows[0]["仓库类别"].ToString()=="1")
				{
					JSUtil.Alert(this,"此仓库非委外仓或现场仓");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDepot.focus(); document.all.txtDepot.select() \",200)");
					return;
				}

				#region 处理
				SqlCommand zjunzSql;
				zjunzSql =new SqlCommand();
				zjunzSql.Connection =this.sqlConnection1;

				zjunzSql.CommandText="pr_countfact";
				zjunzSql.CommandType=CommandType.StoredProcedure;

				// The year and month are passed as text and converted to SmallInt and TinyInt when
				// the command runs. The warehouse is Char(8). A nonzero return value means the
				// processing failed.
				zjunzSql.Parameters.Add("@v_year",SqlDbType.SmallInt);
				zjunzSql.Parameters.Add("@v_month",SqlDbType.TinyInt);
				zjunzSql.Parameters.Add("@v_prloc",SqlDbType.Char,8);
				zjunzSql.Parameters.Add("@ReturnValue",SqlDbType.Int);
				zjunzSql.Parameters["@ReturnValue"].Direction=ParameterDirection.ReturnValue;

				zjunzSql.Parameters["@v_year"].Value=txtYear.Text;
				zjunzSql.Parameters["@v_month"].Value=txtMonth.Text;
				zjunzSql.Parameters["@v_prloc"].Value=txtDepot.Text;


				// The connection is opened only for this call, and every branch below closes it.
				sqlConnection1.Open();

				try
				{
					zjunzSql.ExecuteNonQuery();
				}
				catch(System.Exception Error)
				{
					JSUtil.Alert(this,"操作失败！ " + Error.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				
				// The return value can be read only after ExecuteNonQuery has completed.
				if((int)zjunzSql.Parameters["@ReturnValue"].Value!=0)
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"处理失败！");
					return;
				}
				else
				{
					JSUtil.Alert(this,"处理成功！");
					sqlConnection1.Close();
				}
				#endregion
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Here the help path is built from the application path, not the fixed brametra
				// folder used elsewhere.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\inventory\recoil\countfact.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/inventory/recoil/countfact.htm",250);
				}
				else if ( DBUtil.IsHelpExists( "inventory/recoil/countfact.aspx" ) )
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/countfact.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			// Empty input is silently replaced with the current year. Non-numeric input, or a year
			// outside 1900 to 9999, is replaced as well and brings an alert and refocus.
			int n=0;
			if(txtYear.Text.Trim()=="")
			{
				txtYear.Text = DateTime.Now.Year.ToString();
				return;
			}
        
        
			try
			{
				n=int.Parse(txtYear.Text.Trim());
			}
			catch
			{
				txtYear.Text = DateTime.Now.Year.ToString();
				JSUtil.Alert(this,"输入年份类型出错，已被更改！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtYear.focus();  \",200)");
				return;
			}
        
			if(n<1900||n>9999)
			{
				txtYear.Text = DateTime.Now.Year.ToString();
				JSUtil.Alert(this,"输入年份范围出错，已被更改！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtYear.focus();\",200)");
			}
		}

		private void txtMonth_TextChanged(object sender, System.EventArgs e)
		{
			// Same rules as txtYear_TextChanged, with the valid range 1 to 12 and the current
			// month as the replacement.
			short n=0;
			if(txtMonth.Text.Trim()=="")
			{
				txtMonth.Text = DateTime.Now.Month.ToString();
				return;
			}
        
			try
			{
				n=short.Parse(txtMonth.Text);
			}
			catch
			{
				txtMonth.Text = DateTime.Now.Month.ToString();
				JSUtil.Alert(this,"输入月份类型出错，已被更改！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth.focus();\",200)");
				return;
			}
        
			if(n<1||n>12)
			{
				txtMonth.Text = DateTime.Now.Month.ToString();
				JSUtil.Alert(this,"输入月份范围出错，已被更改！");
				JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth.focus();\",200)");
			}
		}

		private void countfact_frame_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon on each render with the posted value, so the field is
			// always in the form for the client script to set.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
