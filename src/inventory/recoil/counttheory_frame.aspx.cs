/*
 * Runs the stored procedure pr_counttheory for one depot and one accounting month, using the same
 * login check, year and month validation, period date lookup and depot picker as its countrecoil
 * counterpart. Page_Load normalizes year and month through DealWithPeriod and fills the date boxes
 * from the INV period or the calendar month. It hands the depot choice across postbacks with
 * HiddenCommon, the KindCommon view-state key and Session["thingNumber"]. On OK, the depot must
 * exist, list the user as responsible and not have category "1" before the procedure runs. Unlike
 * its counterpart, only a return value of 99999 is reported as failure.
 */
using System;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// counttheory_frame 的摘要说明。
	/// </summary>
	public class counttheory_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Created from the BrametraSqlConnectionString app setting; only the OK path opens it,
		/// around the procedure call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]) ;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		/// <summary>
		/// Returns true when the period table has no row for the normalized year and month, so the
		/// caller computes calendar-month dates; returns false after the stored start and end dates
		/// are written as short date strings.
		/// </summary>
		private bool DealWithPeriod()
		{
			// Normalizing first lets the Int32.Parse calls below succeed; an empty or invalid year
			// or month has already become the current one.
			txtYear_TextChanged(null,null);
			txtMonth_TextChanged(null,null);

			DBZenberia dbobj = new DBZenberia() ;
			string SQLstmt = "select 开始日期 ,结束日期 from 系统数据_系统期间 "+
				"where ( 系统数据_系统期间.系统编号 ='"+"INV"+"' ) "+
				"and ( 系统数据_系统期间.年度 = '"+System.Int32.Parse(this.txtYear.Text)+"' ) "+
				"and ( 系统数据_系统期间.月份 = '"+System.Int32.Parse(this.txtMonth.Text)+"' ) ";

			// The code reads a count below 1 as no period; otherwise row 0 supplies both dates.
			if (dbobj.ExecuteSelectCommand(SQLstmt,"系统数据_系统期间")<1) 
				return true;

			txtStartDate.Text = System.DateTime.Parse(dbobj.theDataSet.Tables["系统数据_系统期间"].Rows[0]["开始日期"].ToString()).ToShortDateString();
			txtEndDate.Text =System.DateTime.Parse(dbobj.theDataSet.Tables["系统数据_系统期间"].Rows[0]["结束日期"].ToString()).ToShortDateString();
			return false;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				// Ends the request so nothing below runs without a session uid.
				this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx") ;
				this.Response.End() ;
				return ;
			}
			if (!IsPostBack)
			{
				// The key passed here, 仓库编号, is the one the HiddenCommon switch below expects.
				this.txtDepot.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('仓库编号')") ;
				// Seeded only when the page is first requested; postbacks keep what the user
				// typed.
				this.txtYear.Text = System.DateTime.Now.Year.ToString();
				this.txtMonth.Text = System.DateTime.Now.Month.ToString();
			}
			//处理会计期间
			if(this.DealWithPeriod())
			{
				// Falls back to today if parsing fails; for month 2 of a leap year, day 1 plus one
				// month minus one day gives day 29 as the end date.
				System.DateTime dt=System.DateTime.Now;
				try
				{
					dt= System.DateTime.Parse(this.txtYear.Text+"-"+this.txtMonth.Text+"-1");
				}
				catch{}

				this.txtStartDate.Text = dt.ToShortDateString();
				this.txtEndDate.Text = dt.AddMonths(1).AddDays(-1).ToShortDateString();
			}
			//接收thingnumber
			if (this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				// Completes the picker round trip: the dialog's first returned value becomes the
				// depot code, and clearing both the key and the session value keeps it from being
				// applied again.
				switch (ViewState["KindCommon"].ToString())
				{
					case "仓库编号":
						this.txtDepot.Text = ((string[])Session["thingNumber"])[0];
						this.ViewState["KindCommon"] = null ;
						Session["thingNumber"] = null ;
						break;
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				switch (Request["HiddenCommon"])
				{
					case "仓库编号":
						// Opens the chooser and marks in view state that the depot field awaits
						// its result.
						JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500,"counttheory_frame") ;
						this.ViewState["KindCommon"] = "仓库编号" ;
						break;
				}
			}
			//格式化
			this.txtYear.Style.Add("TEXT-ALIGN","center");
			this.txtMonth.Style.Add("TEXT-ALIGN","center");
			this.txtStartDate.Style.Add("TEXT-ALIGN","center");
			this.txtEndDate.Style.Add("TEXT-ALIGN","center");
			this.txtDepot.Style.Add("TEXT-ALIGN","center");
			// Resets HiddenCommon in the main frame's form so the next postback does not reopen
			// the chooser.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].counttheory_frame.HiddenCommon.value=\"\"");
		}

		protected override void OnInit(System.EventArgs e)
		{
			// CODEGEN: 该呼叫是 ASP.NET Web 窗体设计器所必需的。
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
			this.PreRender += new System.EventHandler(this.counttheory_frame_PreRender);

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The sender's string form carries the button id, which is how each branch is chosen.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() =="ToolbarButton - btnOK")
			{
				if (this.txtDepot.Text.Trim() == "")
				{
					JSUtil.Alert(this, "仓库编号不允许为空，请填写！");
					JSUtil.ExecuteStartup (this, "window.setTimeout(\"document.all.txtDepot.focus()\",200)");	
					return ;
				}
			
				DBZenberia dbobj = new DBZenberia() ;
				// Requires an existing depot whose comma-separated 负责人 list contains the user's
				// employee number as a whole entry; for example ",E1,E12," matches "%,E12,%" but
				// not "%,E2,%". Single quotes are doubled so they stay inside the literal.
				string SQLstmt = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+this.txtDepot.Text.Trim().Replace("'","''")+
					"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+this.Session["uid"].ToString().Replace("'","''")+
					"')+',%')";
				if (dbobj.ExecuteSelectCommand(SQLstmt,"仓储库存_仓库编号")<1)
				{
					JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
					JSUtil.ExecuteStartup (this,"window.setTimeout(\"document.all.txtDepot.focus(); document.all.txtDepot.select() \",200)");	
					return ;
				}
				// The depot was found above, so row 0 is present; category "1" stops the run with
				// an alert.
				SQLstmt = "select 仓库类别 from 仓储库存_仓库编号 where ( 仓库编号 ='"+this.txtDepot.Text.Trim().Replace("'","''")+"' ) ";
				dbobj.ExecuteSelectCommand(SQLstmt,"仓储库存_仓库编号_仓库类别");
				if (dbobj.theDataSet.Tables["仓储库存_仓库编号_仓库类别"].Rows[0]["仓库类别"].ToString()=="1")
				{
					JSUtil.Alert(this, "此仓库非委外仓或现场仓");
					JSUtil.ExecuteStartup (this,"window.setTimeout(\"document.all.txtDepot.focus(); document.all.txtDepot.select() \",200)");	
					return ;
				}
				System.Data.SqlClient.SqlCommand sc ;
				sc = new System.Data.SqlClient.SqlCommand();
				sc.Connection = sqlConnection1;
				sc.CommandText = "pr_counttheory" ;
				sc.CommandType = System.Data.CommandType.StoredProcedure;
				// Year, month and depot go in as text box strings, and the provider converts them
				// to the declared SmallInt, TinyInt and Char(8) types.
				sc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_year", System.Data.SqlDbType.SmallInt));
				sc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_month", System.Data.SqlDbType.TinyInt));
				sc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@v_prloc", System.Data.SqlDbType.Char,8));
				sc.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ReturnValue", System.Data.SqlDbType.Int)); 
				sc.Parameters[ "@ReturnValue" ].Direction = System.Data.ParameterDirection.ReturnValue;
				sc.Parameters["@v_year"].Value = this.txtYear.Text;
				sc.Parameters["@v_month"].Value = this.txtMonth.Text;
				sc.Parameters["@v_prloc"].Value = this.txtDepot.Text ;

				// Closed again on each later path: exception, failure return and success.
				this.sqlConnection1.Open();
				try
				{
					sc.ExecuteNonQuery();
				}
				catch(System.Exception ex)
				{
					JSUtil.Alert(this,"操作失败！ "+ex.Message.ToString());
					this.sqlConnection1.Close();
					return;
				}
				// Only 99999 passes this test; for example, a return of 5 is not 99999, so it
				// reaches the success message.
				if((int)sc.Parameters["@ReturnValue"].Value != 0 && (int)sc.Parameters["@ReturnValue"].Value == 99999)
				{
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"处理失败！");
					return ;
				}
				JSUtil.Alert(this,"处理成功！");
				this.sqlConnection1.Close();

			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Looks for a static help file first, then the database help page, and shows an
				// alert when neither exists.
				if(System.IO.File.Exists(Server.MapPath(this.Request.ApplicationPath) + "\\help\\inventory\\recoil\\counttheory.htm"))
				{
					JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath + "/help/inventory/recoil/counttheory.htm",250) ;
					return ;
				}
				if (DBUtil.IsHelpExists("inventory/recoil/counttheory.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/counttheory.aspx",250) ;
					return ;
				}
				JSUtil.Alert(this, "帮助不存在！");
				return ;
			}
		}

		private void counttheory_frame_PreRender(object sender, System.EventArgs e)
		{
			// Puts HiddenCommon back on the page on each render with the value just posted, for
			// the client script to read.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]) ;		
		}

		/// <summary>
		/// An empty year becomes the current year without an alert; a non-numeric year, or one
		/// outside 1900 to 9999, is replaced with an alert and refocus.
		/// </summary>
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			int nYear = 0;

			if (this.txtYear.Text.Trim() == "")
			{
				this.txtYear.Text = System.DateTime.Now.Year.ToString();
				return;
			}
			try
			{
				nYear = int.Parse(this.txtYear.Text.Trim());
			}
			catch
			{
				this.txtYear.Text = System.DateTime.Now.Year.ToString();
				JSUtil.Alert(this, "输入年份类型出错，已被更改！");
				JSUtil.ExecuteStartup (this, "window.setTimeout(\"document.all.txtYear.focus();  \",200)");
				return;
			}
			if (nYear < 1900 || nYear > 9999)
			{
				this.txtYear.Text = System.DateTime.Now.Year.ToString();
				JSUtil.Alert(this, "输入年份范围出错，已被更改！");
				JSUtil.ExecuteStartup (this, "window.setTimeout(\"document.all.txtYear.focus();\",200)");
				return;
			}
		}
		/// <summary>
		/// Same handling for months 1 to 12; a value too large for Int16, like 70000, fails to
		/// parse and gets the type-error alert.
		/// </summary>
		private void txtMonth_TextChanged(object sender, System.EventArgs e)
		{
			Int16 nMonth =0;

			if (this.txtMonth.Text.Trim() == "")
			{
				this.txtMonth.Text = System.DateTime.Now.Month.ToString();
				return;
			}
			try
			{
				nMonth = Int16.Parse(this.txtMonth.Text);
			}
			catch
			{
				this.txtMonth.Text = System.DateTime.Now.Month.ToString();
				JSUtil.Alert(this, "输入月份类型出错，已被更改！");
				JSUtil.ExecuteStartup (this, "window.setTimeout(\"document.all.txtMonth.focus();\",200)");
				return;
			}
			if (nMonth>12 || nMonth <1)
			{
				this.txtMonth.Text = System.DateTime.Now.Month.ToString();
				JSUtil.Alert(this, "输入月份范围出错，已被更改！");
				JSUtil.ExecuteStartup (this, "window.setTimeout(\"document.all.txtMonth.focus();\",200)");
				return;
			}
		}
	}
}
