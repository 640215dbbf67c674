/*
 * Dialog frame that collects a start and end acceptance number for a query. Double-clicking a box
 * posts HiddenCommon naming that box, which opens SelectAdjustNo_dialog.aspx and remembers the box
 * in ViewState. On a later load, the number returned in Session "mySelectedAdjustNo" is copied
 * into that box. OK first checks that the range matches at least one row, then leaves the bounds
 * in Session and sets window.returnValue before closing.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data; 
	using System.Web; 
	using System.Web.SessionState; 
	using System.Web.UI; 
	using System.Web.UI.WebControls; 
	using System.Web.UI.HtmlControls; 
	using System.Data.SqlClient ; 
	public class comeinconfirm_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum2;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum1;
		SqlConnection sqlConnection1 =  new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs CG_comeinconfirm_left_query with the two boxes as bounds, blank ones sent as "0",
		/// and reports whether the first Read yields a row.
		/// </summary>
		private bool HaveCheck_AcceptOrderNum()
		{
			bool found = false;
			SqlDataReader reader;
			SqlCommand queryCmd = new SqlCommand("CG_comeinconfirm_left_query",this.sqlConnection1);
			queryCmd.CommandType = CommandType.StoredProcedure;

			//add procedure params
			queryCmd.Parameters.Add("@startnum",SqlDbType.VarChar,9);
			if(txtCheck_AcceptNum1.Text.ToString().Equals(""))
				queryCmd.Parameters["@startnum"].Value="0";
			else
				queryCmd.Parameters["@startnum"].Value=txtCheck_AcceptNum1.Text.ToString();
			queryCmd.Parameters.Add("@endnum",SqlDbType.VarChar,9); 
			if(txtCheck_AcceptNum2.Text.ToString().Equals(""))
				queryCmd.Parameters["@endnum"].Value="0";
			else
				queryCmd.Parameters["@endnum"].Value=txtCheck_AcceptNum2.Text.ToString();
			queryCmd.Connection.Open();
			reader=queryCmd.ExecuteReader();
			if(reader.Read())
				found=true;
			reader.Close();
			queryCmd.Connection.Close();
			return found;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				txtCheck_AcceptNum2.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");//双击
				txtCheck_AcceptNum1.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");//双击					
			}
			String c;
			// A pick is applied only when both the Session value and the remembered box exist. A
			// KindCommon other than the two labels leaves both untouched. The comeinconfirm
			// Session flag is cleared here and set when the dialog opens.
			if(Session["mySelectedAdjustNo"]!=null && this.ViewState["KindCommon"]!=null)
			{
				Session["comeinconfirm"] = null;
				c=this.ViewState["KindCommon"].ToString();
				switch(c)
				{
					case "起始单号":
						this.txtCheck_AcceptNum1.Text=Session["mySelectedAdjustNo"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["mySelectedAdjustNo"]=null;
						break;
					case "结束单号":
						this.txtCheck_AcceptNum2.Text=Session["mySelectedAdjustNo"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["mySelectedAdjustNo"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				Session.Add("comeinconfirm","comeinconfirm");
				c=Request["HiddenCommon"];
				switch(c)
				{
					case "起始单号":
						JSUtil.OpenDialog(this, "SelectAdjustNo_dialog.aspx", 380, 520, "comeinconfirm_query_frame");
						this.ViewState["KindCommon"]="起始单号";
						break;
					case "结束单号":
						JSUtil.OpenDialog(this, "SelectAdjustNo_dialog.aspx", 380, 520, "comeinconfirm_query_frame");
						this.ViewState["KindCommon"]="结束单号";
						break;
				}//end switch
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.comeinconfirm_query_frame_PreRender);

		}
		#endregion

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// An empty result stops here with an alert, leaving the dialog open and Session
			// unchanged.
			if(HaveCheck_AcceptOrderNum().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
			// comeinuntread_left reads and clears these same Session keys.
			Session.Add("myQueryCondition1",txtCheck_AcceptNum1.Text.ToString());
			Session.Add("myQueryCondition2",txtCheck_AcceptNum2.Text.ToString());
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void comeinconfirm_query_frame_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted HiddenCommon value as a hidden field, so it is sent again with
			// the next post.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);			
		}
	}
}
