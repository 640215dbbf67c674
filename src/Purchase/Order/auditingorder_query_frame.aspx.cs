/*
 * Query dialog for a range of order numbers; each number is typed in or picked from a chooser
 * dialog opened by double-clicking its box. A double-click posts back with HiddenCommon naming the
 * box. Page_Load then opens auditingorder_query_frame_choose.aspx and stores the target box in
 * ViewState. A later post finds the chosen number in Session["strDepartmentID"] and writes it into
 * that box. OK passes the bounds, plus an optional "tick all" flag, to auditingorder_main through
 * Session, but only if CG_auditingorder_query returns at least one row.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	///		auditingorder_query_frame 的摘要说明。
	/// </summary>
	public class auditingorder_query_frame : System.Web.UI.Page
	{
		SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.TextBox txtOrdernumTo;
		protected System.Web.UI.WebControls.TextBox txtOrdernumFrom;


		#region 是否存在此条件查询的数据库结果
		/// <summary>
		/// Sends the same parameters as the main page, with an empty box sent as "0". It reads only
		/// the first row, so the result is true as soon as any row exists.
		/// </summary>
		private bool HaveOrderNum()
		{
			bool bFlag=false;

			SqlDataReader myReader;

			SqlCommand myCommand =
				new SqlCommand("CG_auditingorder_query",sqlConnection1); 
			myCommand.CommandType = System.Data.CommandType.StoredProcedure;
			myCommand.Parameters.Add("@ordernum1",System.Data.SqlDbType.Char,9);
			if(txtOrdernumFrom.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@ordernum1"].Value="0";
			}
			else
			{
				myCommand.Parameters["@ordernum1"].Value=txtOrdernumFrom.Text.ToString();
			}

			myCommand.Parameters.Add("@ordernum2",System.Data.SqlDbType.Char,9);		
			if(txtOrdernumTo.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@ordernum2"].Value="0";
			}
			else
			{
				myCommand.Parameters["@ordernum2"].Value=txtOrdernumTo.Text.ToString();
			}
		
			myCommand.Connection.Open(); 
			myReader = myCommand.ExecuteReader();
			if (myReader.Read())
				bFlag = true;
			myReader.Close();
			myCommand.Connection.Close();

			return bFlag;
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// The client function gets the box's label so that it can post back which box was
				// double-clicked. The attributes are added only on the first load.
				this.txtOrdernumTo.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				this.txtOrdernumFrom.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
			}
			// A chooser result is pending. Both keys are cleared after use, so a later postback
			// does not overwrite the box again.
			if(Session["strDepartmentID"]!=null && ViewState["KindCommon"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "起始单号":
						txtOrdernumFrom.Text=Session["strDepartmentID"].ToString();
						ViewState["KindCommon"]=null;
						Session["strDepartmentID"]=null;
						break;
					case "结束单号":
						txtOrdernumTo.Text=Session["strDepartmentID"].ToString();
						ViewState["KindCommon"]=null;
						Session["strDepartmentID"]=null;
						break;								
				} 
			}
			else if (Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "起始单号":
						JSUtil.OpenDialog(this,"auditingorder_query_frame_choose.aspx",380,520,"auditingorder_query_frame");
						ViewState["KindCommon"]="起始单号";
						break;
					case "结束单号":
						JSUtil.OpenDialog(this,"auditingorder_query_frame_choose.aspx",380,520,"auditingorder_query_frame");
						ViewState["KindCommon"]="结束单号";
						break;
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
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.txtOrdernumTo.TextChanged += new System.EventHandler(this.txtOrdernumTo_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.auditingorder_query_frame_PreRender);

		}
		#endregion

		#region 取消
		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}
		#endregion

		#region  确定
		private void Button1_Click(object sender, System.EventArgs e)
		{
			if (HaveOrderNum().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
			Session.Add("myQueryCondition1",txtOrdernumFrom.Text.ToString());
			Session.Add("myQueryCondition2",txtOrdernumTo.Text.ToString());
			// Session["InitValue"] is only added when the box is ticked, because the main page
			// treats any non-null value as ticked.
			if(CheckBox1.Checked.Equals(true))
			{
				Session.Add("InitValue","true");
			}
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}
		#endregion

		private void txtOrdernumTo_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void auditingorder_query_frame_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted HiddenCommon back as a hidden field so the form carries it on the
			// next postback.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
			
	}
}
