/*
 * Runs the stored procedure pr_adjustdifference for one depot on a chosen date, after checking
 * both. Each load derives the accounting year and month from the date, falling back to the
 * calendar. Value pickers take two round trips. First, client script posts a field key in
 * HiddenCommon, and the server opens a dialog and notes the key in ViewState["KindCommon"]. Then
 * the next load copies the dialog's result from Session into the textbox. PreRender writes
 * HiddenCommon back into each page, and a client script blanks it so the same request is not
 * repeated.
 */
namespace brametra.inventory.recoil 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		adjustdifference_frame 的摘要说明。
	/// </summary>
	public class adjustdifference_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtPeriod;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected System.Web.UI.WebControls.Label Label4;
		/// <summary>
		/// Built from the app setting for each page object. Only the btnOK path opens it, and every
		/// exit from that path closes it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);		

		/// <summary>
		/// 由计算日期求出会计年份和月份。
		/// </summary>
		/// <returns>错误解发标志，TRUE=致命错，FALSE=无错；</returns>
		private bool DealWithPeriod()
		{
			// The result is inverted: true means failure. An unparsable date, or no period row
			// containing the date, returns true and leaves txtYear and txtMonth unchanged.
			try
			{
				Convert.ToDateTime(this.txtPeriod.Text);
			}
			catch
			{
				return true;
			}
			DBZenberia dbhx=new DBZenberia();
			// Looks for the 'INV' period whose 开始日期 to 结束日期 range contains the date. The DateTime
			// goes into the SQL in its default string form.
			string strSQL="select " +
				"年度 ," +
				"月份 from 系统数据_系统期间 where ( 系统数据_系统期间.系统编号 ='INV' ) and ( 系统数据_系统期间.开始日期 <= '"+Convert.ToDateTime(this.txtPeriod.Text)+"' ) and ( 系统数据_系统期间.结束日期 >= '"+Convert.ToDateTime(this.txtPeriod.Text)+"' ) ";
			// The return value is compared as a row count; below 1 means no period matched.
			if(dbhx.ExecuteSelectCommand(strSQL,"系统数据_系统期间")<1)
			{
				//无帐套
				return true;
			}
			// If several periods match, only the first row returned is used.
			DataRow drero=dbhx.theDataSet.Tables["系统数据_系统期间"].Rows[0];
			txtYear.Text=drero["年度"].ToString();
			txtMonth.Text=drero["月份"].ToString();
			return false;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			// Only on the first request: double-clicking a box calls the client function with its
			// field key, and the date defaults to today.
			if(!IsPostBack)
			{
				//在文本框双击进行数据选择
				this.txtPeriod.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('期间范围')");
				//在文本框双击进行数据选择
				this.txtDepot.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('仓库编号')");
				//运算日期
				this.txtPeriod.Text=DateTime.Now.ToShortDateString();
			}
			// Runs on postbacks too, so year and month always follow the current date text.
			if(DealWithPeriod())
			{
				this.txtYear.Text=DateTime.Now.Year.ToString();
				this.txtMonth.Text=DateTime.Now.Month.ToString();
			}


			// Picks the Session key from the pending field: "Date" for 期间范围, "thingNumber"
			// otherwise. A result is applied only once both the pending field and that key are
			// set.
			if(this.ViewState["KindCommon"] !=null && this.Session[this.ViewState["KindCommon"].ToString()=="期间范围" ? "Date" : "thingNumber"] !=null)
			{	//赋值
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "仓库编号":
						// The depot dialog leaves a string array; its first element is the depot
						// code.
						this.txtDepot.Text=((string[])this.Session["thingNumber"])[0] ;
						// Clearing both the pending field and the Session value ends the exchange,
						// so the result is not applied again.
						this.ViewState["KindCommon"]=null;
						this.Session["thingNumber"]=null;
						break;
					case "期间范围":
						this.txtPeriod.Text=this.Session["Date"].ToString() ;
						this.ViewState["KindCommon"]=null;
						this.Session["Date"]=null;
						break;

				}
			}
			else if(Request["HiddenCommon"] !=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "期间范围":
						// Opens the dialog (width and height as given) for this form, then records
						// which field is waiting. The next load uses that to know where to put the
						// result.
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"adjustdifference_frame");
						this.ViewState["KindCommon"]="期间范围";
						break;
					case "仓库编号":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"adjustdifference_frame");
						this.ViewState["KindCommon"]="仓库编号";
						break;
				}
				
				
			}
			//文本框居中
			this.txtPeriod.Style.Add("TEXT-ALIGN","center");
			this.txtYear.Style.Add("TEXT-ALIGN","center");
			this.txtMonth.Style.Add("TEXT-ALIGN","center");
			this.txtDepot.Style.Add("TEXT-ALIGN","center");
			// Blanks HiddenCommon in the frame named "main", so later postbacks do not reopen the
			// dialog.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].adjustdifference_frame.HiddenCommon.value=\"\"");;
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so the handlers wired by InitializeComponent must already
			// be attached.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtPeriod.TextChanged += new System.EventHandler(this.txtPeriod_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.adjustdifference_frame_PreRender);

		}
		

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{ 
				//检查「期间范围」
				if(this.txtPeriod.Text.Trim() == "")
				{
					JSUtil.Alert(this,"期间范围不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtPeriod.focus()\",200)");
					return ;
				}

				try
				{
					Convert.ToDateTime(this.txtPeriod.Text);
				}
				catch
				{
					JSUtil.Alert(this,"输入日期类型出错，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtPeriod.focus(); document.all.txtPeriod.select() \",200)");
					return;
				}

				//检查「仓库编号」
				if(this.txtDepot.Text.Trim() == "")
				{
					JSUtil.Alert(this,"仓库编号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDepot.focus()\",200)");
					return ;
				}
				DBZenberia dbhx=new DBZenberia();
				// The depot must exist and the user's 员工编号 (looked up by uid) must be a whole
				// entry in the comma list 负责人. Wrapping in commas turns "A01,A02" into
				// ",A01,A02,", which matches '%,A02,%' but not '%,A0,%'.
				string strSQL="Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='"+this.txtDepot.Text.Trim().Replace("'","''")+"' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')+',%')";
				if(dbhx.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号")<1)
				{
					JSUtil.Alert(this,"你输入的仓库不存在或你无权使用，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDepot.focus(); document.all.txtDepot.select() \",200)");
					return ;
				}
				//检查是否正确的仓库类别
				strSQL="select 仓库类别 from 仓储库存_仓库编号 where " +
					"( 仓库编号 ='"+txtDepot.Text.Trim().Replace("'","''")+"' ) ";
				// The previous check proved the depot exists, so Rows[0] is present here.
				dbhx.ExecuteSelectCommand(strSQL,"仓储库存_仓库编号_仓库类别");
				// Class "1" is refused; any other class goes on to the procedure.
				if(dbhx.theDataSet.Tables["仓储库存_仓库编号_仓库类别"].Rows[0]["仓库类别"].ToString()=="1")
				{
					JSUtil.Alert(this,"此仓库非委外仓或现场仓");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtDepot.focus(); document.all.txtDepot.select() \",200)");
					return ;
				}

				//全是数据库操作
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=this.sqlConnection1;
				cmd.CommandText="pr_adjustdifference";
				cmd.CommandType=CommandType.StoredProcedure;
				cmd.Parameters.Add("@v_docdate",System.Data.SqlDbType.DateTime);
				cmd.Parameters.Add("@v_prloc",System.Data.SqlDbType.Char,8);
				cmd.Parameters.Add("@v_createuser", System.Data.SqlDbType.Char, 10);
				cmd.Parameters.Add("@ReturnValue", System.Data.SqlDbType.Int);
				cmd.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;
				// The date goes in as text and is converted to the DateTime parameter type when
				// the command runs.
				cmd.Parameters["@v_docdate"].Value=this.txtPeriod.Text;
				cmd.Parameters["@v_prloc"].Value=this.txtDepot.Text;
				cmd.Parameters["@v_createuser"].Value = Session["uid"].ToString();

				this.sqlConnection1.Open();
				try
				{
					// Any exception is shown with its message, and the connection is closed before
					// returning.
					cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"操作失败！ " +ex.Message.ToString());
					this.sqlConnection1.Close();
					return ;
				}

				// Zero means success. Two specific return codes each get their own alert, and any
				// other nonzero code gets a general failure alert. The connection is closed first
				// in all of these cases.
				if( (int)cmd.Parameters["@ReturnValue"].Value != 0)
				{
					this.sqlConnection1.Close();
					if( (int)cmd.Parameters["@ReturnValue"].Value == 99998 )
					{
						JSUtil.Alert(this,"无处理资料！");
						return;
					}
					if((int)cmd.Parameters["@ReturnValue"].Value == 99997)
					{
						JSUtil.Alert(this,"存在物料的现存量不足问题！");
						return ;
					}
					JSUtil.Alert(this,"处理失败！");
					return;
				}
				else
				{
					JSUtil.Alert(this,"处理成功！");
					this.sqlConnection1.Close();
				}

			} //Ok
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{ 
				// Help comes first from a static page under the help folder. If that page is
				// absent, help registered for this page is shown through Help.aspx; otherwise an
				// alert is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\recoil\\adjustdifference.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/inventory/recoil/adjustdifference.htm",250);
					//打开显示 
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/recoil/adjustdifference.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/recoil/adjustdifference.aspx" ,250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
		}

		private void adjustdifference_frame_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is not a server control, so the posted value is written back on every
			// render; on the first request it is empty.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		/// <summary>
		/// Only warns about an unparsable date. The text stays, and btnOK checks it again.
		/// </summary>
		private void txtPeriod_TextChanged(object sender, System.EventArgs e)
		{
			if(this.txtPeriod.Text.Trim() != "")
			{
				try
				{
					Convert.ToDateTime(this.txtPeriod.Text);
				}
				catch
				{
					JSUtil.Alert(this,"输入日期类型出错，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtPeriod.focus(); document.all.txtPeriod.select() \",200)");
				
				}
			}//End if;
		}//End Event;
	}//End Class;
}
