/*
 * Runs the query dialog. The user picks date-only mode or date-plus-client-range mode and enters
 * the bounds. On submit, the entries are validated, a stored procedure checks that matching rows
 * exist, the bounds go into Session, and the dialog closes with returnValue set to SubmitForm.
 * Mode 0 checks through XS_queryreceipt_main_query1 and stores only the two dates. Mode 1 checks
 * through XS_queryreceipt_main_query2 and also stores both client numbers, which are the keys
 * queryreceipt_main reads. Page_Load also copies a value left in Session["Date"] or
 * Session["ClientID"] into the text box named by the clickedid query-string parameter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// queryreceipt_query_frame 的摘要说明。
	/// </summary>
	public class queryreceipt_query_frame : System.Web.UI.Page
	{
		// ************************ 定义程序中用到的所有控件变量 **********************************//
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		/// <summary>
		/// Bounds of the date range: the To box is required in both modes, while the From box may
		/// be left empty.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCancelDateTo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCancelDateFrom;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtClientTo;
		protected System.Web.UI.WebControls.Label LabClientIDFrom;
		protected System.Web.UI.WebControls.Label LabClientIDTo;
		protected System.Web.UI.WebControls.TextBox txtClientFrom;
		protected System.Web.UI.WebControls.Label Label8;

		/// <summary>
		/// 窗口主程序
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 需要确认已登录
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{	
				// The first request starts in date-only mode, so the client-number controls stay
				// hidden until RadioButtonList1 selects index 1.
				this.txtClientFrom.Visible = false;
				this.txtClientTo.Visible = false;
				this.LabClientIDFrom.Visible = false;
				this.LabClientIDTo.Visible = false;
			}
			
			// Date takes priority over ClientID when both are set. The target box is found by the
			// ID passed in clickedid, and each key is cleared after copying so the value is
			// written only once.
			if (Session["Date"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["Date"].ToString().Trim();
				Session["Date"] = null;
			}
			else if(Session["ClientID"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClientID"].ToString().Trim();
				Session["ClientID"] = null;
			}

		}

		#region Web 窗体设计器生成的代码
		//**********************数据库连接**************************//
		protected SqlConnection sqlConnection1 = new SqlConnection ( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
	
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches queryreceipt_query_frame_Init before base.OnInit raises
			// Init, so the double-click attributes are added in this call.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryreceipt_query_frame_Init);

		}
		#endregion


		/// <summary>
		/// Index 0 hides the client-number boxes and labels and index 1 shows them; any other index
		/// leaves them as they are.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (this.RadioButtonList1.SelectedIndex)
			{
				// 按时间区间提取
				case 0:
					// 客户编号表不可见
					this.txtClientFrom.Visible = false;
					this.txtClientTo.Visible = false;
					this.LabClientIDFrom.Visible = false;
					this.LabClientIDTo.Visible = false;
					break;
				case 1:
					// 客户编号表由不可见变为可见
					this.txtClientFrom.Visible = true;
					this.txtClientTo.Visible = true;
					this.LabClientIDFrom.Visible = true;
					this.LabClientIDTo.Visible = true;
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Only non-empty dates are checked; an invalid entry is alerted, cleared and focused. The
		/// end date is checked first, so at most one error is reported per click. Empty fields are
		/// handled by Button1_Click.
		/// </summary>
		private bool InspectData()
		{
			// 检查查询起止日期格式是否有效
			if(this.txtCancelDateTo.Text!="" && !IVUtil.InspectDate(this.txtCancelDateTo.Text))
			{
				JSUtil.Alert( this,"日期输入有误,请重填！" );
				this.txtCancelDateTo.Text="";
				JSUtil.Focus( this, "window.document.all.txtCancelDateTo" );
				return false;
			}

			if( this.txtCancelDateFrom.Text!="" && !IVUtil.InspectDate(this.txtCancelDateFrom.Text))
			{
				JSUtil.Alert( this,"日期输入有误,请重填！" );
				this.txtCancelDateFrom.Text="";
				JSUtil.Focus( this, "window.document.all.txtCancelDateFrom" );
				return false;
			}

			return true;
		}
	
	
		/// <summary>
		/// Returns true when XS_queryreceipt_main_query2 yields at least one row for the date
		/// range, the client range and the current uid.
		/// </summary>
		private bool HaveClientID()
		{
			bool boo = false;
			SqlDataReader dr;
			SqlCommand aCommand = new SqlCommand ( "XS_queryreceipt_main_query2", sqlConnection1);
			aCommand.CommandType =  System.Data.CommandType.StoredProcedure ;
			aCommand.CommandTimeout = 360;

			aCommand.Parameters.Add ( "@startdate", System.Data.SqlDbType.DateTime );	
			if(this.txtCancelDateFrom.Text.Equals(""))
			{
				// An empty box sends the fixed datetime literal shown. Otherwise the trimmed text
				// is sent, and ADO.NET converts it to DateTime when the command runs.
				aCommand.Parameters["@startdate"].Value = "1900-1-1 0:0:0.000";
			}
			else
			{
				aCommand.Parameters["@startdate"].Value = this.txtCancelDateFrom.Text.Trim();
			}

			aCommand.Parameters.Add ( "@enddate", System.Data.SqlDbType.DateTime );	
			if(this.txtCancelDateTo.Text.Equals(""))
			{
				aCommand.Parameters["@enddate"].Value = "1900-1-1 0:0:0.000";
			}
			else
			{
				aCommand.Parameters["@enddate"].Value =  this.txtCancelDateTo.Text.Trim() ;
			}

			// Sent as NVarChar of size 9, so at most 9 characters reach the procedure; an empty
			// box sends "0".
			aCommand.Parameters.Add ( "@startcientid", System.Data.SqlDbType.NVarChar,9 );	
			if(this.txtClientFrom.Text.Equals(""))
			{
				aCommand.Parameters["@startcientid"].Value = "0";
			}
			else
			{
				aCommand.Parameters["@startcientid"].Value = this.txtClientFrom.Text.Trim() ;
			}

			aCommand.Parameters.Add ( "@endcientid", System.Data.SqlDbType.NVarChar,9 );	
			if(this.txtClientTo.Text.Equals(""))
			{
				aCommand.Parameters["@endcientid"].Value = "0";
			}
			else
			{
				aCommand.Parameters["@endcientid"].Value =  this.txtClientTo.Text.Trim() ;
			}

			//最后修改人
			aCommand.Parameters.Add ( "@createuser", System.Data.SqlDbType.NVarChar, 9 );	
			// The logged-in uid is passed as @createuser; queryreceipt_main filters 创建人 by the
			// same uid.
			aCommand.Parameters["@createuser"].Value = Session["uid"].ToString() ;

			// 打开连接
			aCommand.Connection.Open( );
			
			try
			{
				dr = aCommand.ExecuteReader ();
			}
			catch( Exception err )
			{
				// On an execution error the message is alerted, the connection is closed and false
				// is returned, so Button1_Click then shows its no-data alert as well.
				JSUtil.Alert( this,err.Message.ToString() + "\n请检查[存储过程]存在后，再重试！" );				
				sqlConnection1.Close( );			
				return false;
			}
			// Only whether a first row exists matters; its contents are not read.
			if( dr.Read() )
			{
				// 若找到客户编号,则为true返回
				boo = true;
			}

			dr.Close();
			// 关闭连接
			aCommand.Connection.Close( );

			return boo;
		}

		/// <summary>
		/// Same check as HaveClientID, but through XS_queryreceipt_main_query1 with only the date
		/// range and the uid.
		/// </summary>
		private bool HaveDate()
		{
			bool boo = false;
			SqlDataReader dr;
			SqlCommand aCommand = new SqlCommand ( "XS_queryreceipt_main_query1", sqlConnection1);
			aCommand.CommandType =  System.Data.CommandType.StoredProcedure ;
			aCommand.CommandTimeout = 360;

			aCommand.Parameters.Add ( "@startdate", System.Data.SqlDbType.DateTime );	
			if(this.txtCancelDateFrom.Text.Equals(""))
			{
				aCommand.Parameters["@startdate"].Value = "1900-1-1 0:0:0.000";
			}
			else
			{
				aCommand.Parameters["@startdate"].Value = this.txtCancelDateFrom.Text.Trim();
			}

			aCommand.Parameters.Add ( "@enddate", System.Data.SqlDbType.DateTime );	
			if(this.txtCancelDateTo.Text.Equals(""))
			{
				aCommand.Parameters["@enddate"].Value = "1900-1-1 0:0:0.000";
			}
			else
			{
				aCommand.Parameters["@enddate"].Value =  this.txtCancelDateTo.Text.Trim() ;
			}

			//最后修改人
			aCommand.Parameters.Add ( "@createuser", System.Data.SqlDbType.NVarChar, 9 );	
			aCommand.Parameters["@createuser"].Value = Session["uid"].ToString() ;

			// 打开连接
			aCommand.Connection.Open( );
			
			try
			{
				dr = aCommand.ExecuteReader ();
			}
			catch( Exception err )
			{
				JSUtil.Alert( this,err.Message.ToString() + "\n请检查[存储过程]存在后，再重试！" );				
				sqlConnection1.Close( );			
				return false;
			}
			if( dr.Read() )
			{
				// 若找到日期,则为true返回
				boo = true;
			}

			dr.Close();
			// 关闭连接
			aCommand.Connection.Close( );

			return boo;
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Checks run in this order: date formats, then required fields for the chosen mode,
			// then row existence. Session keys are written and the dialog closed only when all
			// three pass.
			if (InspectData() == false) return;

			
			// 按时间区间提取和按客户编号提取
			int temp = this.RadioButtonList1.SelectedIndex;
			if( temp.Equals(0))
			{
				// In mode 0 only the end date is required; the start date may stay empty.
				if(this.txtCancelDateTo.Text == "")
				{
					// 如果没有输入终止日期则返回添加对话框中
					JSUtil.Alert( this,"出货日期不能为空！" );
					JSUtil.Focus(this,"window.document.all.txtCancelDateTo" );
					return ;
				}
			}
			else
			{
				if(this.txtCancelDateTo.Text == "")
				{
					// 如果没有输入终止日期则返回添加对话框中
					JSUtil.Alert( this,"出货日期不能为空！" );
					JSUtil.Focus(this,"window.document.all.txtCancelDateTo" );
					return ;
				}
				// Mode 1 also requires the end client number; the start client number may stay
				// empty.
				if(this.txtClientTo.Text == "")
				{
					JSUtil.Alert( this,"客户编号不能为空！" );
					JSUtil.Focus(this,"window.document.all.txtClientTo" );
					return ;
				}
		
			}

			//判断输入条件是否查询到了符合条件的数据			
			temp = this.RadioButtonList1.SelectedIndex;
			switch (temp)
			{
				case 0:
					// 按时间区间提取
					//判断日期内是否存在数据
					if(HaveDate().Equals(false))
					{
						JSUtil.Alert( this,"查询条件内无数据！" );
						return;
					}

					// 如果数据库里有,则传询问息框为真值
					//Session["uid"]的值为操作员序号
					Session.Add("strStartDate",this.txtCancelDateFrom.Text.Trim());
					// Session.Add overwrites any existing key; queryreceipt_main reads these and
					// clears them after running its query.
					Session.Add("strEndDate",this.txtCancelDateTo.Text.Trim());
					// returnValue tells the window that opened this dialog that a query was
					// submitted.
					JSUtil.ExecuteBlock( this,"window.returnValue=\"SubmitForm\"" );

					// 关闭父窗体
					JSUtil.CloseParent( this );
					
					break;
				case 1:
					//判断客户编号区间是否存在数据
					if(HaveClientID().Equals(false))
					{
						JSUtil.Alert( this,"查询条件内无数据！" );
						return;
					}

					// 如果数据库里有,则传询问息框为真值
					//Session["uid"] 的值为操作员序号
					Session.Add("strStartDate",this.txtCancelDateFrom.Text.Trim());
					Session.Add("strEndDate",this.txtCancelDateTo.Text.Trim());
					// Storing all four keys makes queryreceipt_main take its two-range branch.
					Session.Add("strStartClientID",this.txtClientFrom.Text.Trim());
					Session.Add("strEndClientID",this.txtClientTo.Text.Trim());
					JSUtil.ExecuteBlock( this,"window.returnValue=\"SubmitForm\"" );

					// 关闭父窗体
					JSUtil.CloseParent( this );
					break;
			}
		}

		private void queryreceipt_query_frame_Init(object sender, System.EventArgs e)
		{
			// 增加双击函数
			this.txtCancelDateFrom.Attributes.Add("ondblclick","return  dblClickDate();");
			// The attributes are added on every request during Init, so the double-click handlers
			// are rendered on postbacks too.
			this.txtCancelDateTo.Attributes.Add("ondblclick","return  dblClickDate();");
			this.txtClientFrom.Attributes.Add("ondblclick","return  dblClickClientID();");
			this.txtClientTo.Attributes.Add("ondblclick","return  dblClickClientID();");
		}
		/// <summary>
		/// Closing without writing any Session keys leaves queryreceipt_main with nothing to query.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			// 关闭父窗体
			JSUtil.CloseParent( this );
		}
	}
}
