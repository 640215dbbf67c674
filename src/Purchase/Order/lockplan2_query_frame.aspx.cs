/*
 * Runs a dialog that collects a start and end material number, checks through a stored procedure
 * that the range yields at least one row, and hands the range back through session state. At Init,
 * myStatement attaches client double-click and focus handlers to both text boxes. On postbacks,
 * myEvent copies a material chosen in another window from session into whichever box the query
 * string names. Button1 validates, calls HaveData, stores the trimmed bounds and closes the dialog
 * with a return value, while Button2 closes it without storing anything.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		lockplan2_query_frame 的摘要说明。
	/// </summary>
	public class lockplan2_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Shared by each HaveData call, which opens and closes it around one reader; built from
		/// the BrametraSqlConnectionString app setting.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;



		private void myStatement()
		{
			// Both boxes share the same client functions, so the script in the markup must work
			// out which box fired.
			this.txtMaterialNum1.Attributes.Add("OnDblClick","SelectMaterial()");
			this.txtMaterialNum2.Attributes.Add("OnDblClick","SelectMaterial()");

			this.txtMaterialNum1.Attributes.Add("onfocus","myfocus()");
			this.txtMaterialNum2.Attributes.Add("onfocus","myfocus()");
		}

		private void myEvent()
		{
			// Both session keys must be set before anything is copied; the clickedid query value
			// must name a text box on this page. Only the number is shown, but both keys are
			// cleared so the same pick is not copied again on the next postback.
			if(Session["mySelectedMaterielInMain2"]!=null && Session["mySelectedMaterielNameInMain2"]!=null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["mySelectedMaterielInMain2"].ToString().Trim();
				Session["mySelectedMaterielInMain2"] = null;
				Session["mySelectedMaterielNameInMain2"] = null;
			}
		}
		#region **  HaveData ---> 查询指定条件是否有数据 **
		private bool HaveData()
		{
			
			bool returnvalue = false;
			SqlDataReader myReader;

			SqlCommand HaveData = new SqlCommand("CG_lockplan2_left_query",this.sqlConnection1);
			HaveData.CommandType = CommandType.StoredProcedure;
			// Allows six minutes, which leaves room for a wide range.
			HaveData.CommandTimeout = 360;                                              //默认是30秒。
			
			HaveData.Parameters.Add("@startnum",SqlDbType.NVarChar,20);
			// An empty box is sent as the string "0" rather than null, so the procedure always
			// gets both bounds; the text is not trimmed here.
			if(this.txtMaterialNum1.Text.ToString().Equals(""))
			{

				HaveData.Parameters["@startnum"].Value = "0";
			}
			else
			{
				HaveData.Parameters["@startnum"].Value = this.txtMaterialNum1.Text.ToString();
			}

			HaveData.Parameters.Add("@endnum",SqlDbType.NVarChar,20);
			if(this.txtMaterialNum2.Text.ToString().Equals(""))
			{
				HaveData.Parameters["@endnum"].Value = "0";
			}
			else
			{
				HaveData.Parameters["@endnum"].Value = this.txtMaterialNum2.Text.ToString();
			}

			HaveData.Connection.Open();
			myReader = HaveData.ExecuteReader();

			// Only whether a first row exists matters; its contents are ignored.
			if(myReader.Read())
			{
				returnvalue = true;
			}

			myReader.Close();

			HaveData.Connection.Close();
			return returnvalue;
		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			// The first request does nothing; a picked material can only be waiting in session on
			// a postback.
			if(!IsPostBack)
			{
				return;
			}

			myEvent();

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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.lockplan2_query_frame_Init);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			
			// Only the end number is required; an empty start reaches HaveData as "0". A box
			// holding only spaces counts as empty.
			if(txtMaterialNum2.Text.ToString().Trim().Equals(""))
			{
				string sStrscript = "<script language=javascript>";
				sStrscript+="alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
				sStrscript+="</script>";
				// The time in the key gives each registration a fresh key, so it is not ignored as
				// a duplicate.
				RegisterStartupScript("txtMaterialNum2"+System.DateTime.Now.ToString(),sStrscript);
				return;
			}


			if(HaveData().Equals(false))
			{

				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}

			// onofforder1_left reads and clears session keys with these names, and it needs both
			// of them to be present.
			Session.Add("myQueryCondition1",this.txtMaterialNum1.Text.ToString().Trim());
			Session.Add("myQueryCondition2",this.txtMaterialNum2.Text.ToString().Trim());

			// A modal dialog's opener receives window.returnValue, so "SubmitForm" signals that a
			// query was accepted.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// Closing here leaves session untouched and sets no return value.
			JSUtil.CloseParent(this);
		}

		private void lockplan2_query_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
