/*
 * Lets a signed-in user edit the single corporation record in 基础信息_企业信息 inside a dialog. On the
 * first load, Page_Load fills the text boxes from the first row returned by the designer-set
 * SELECT; later requests keep the posted text. A toolbar click runs the checks in
 * Toolbar1_ButtonClick, and a save calls Update. Update reuses sqlCommand1 and sqlConnection1 for
 * the parameterised UPDATE, then for a lookup that feeds the log entry. After a successful save
 * the handler sets Session["Event"] to "Show" and closes the dialog, so info_main reloads the
 * record on its next load.
 */
using System;
using Microsoft.Web.UI.WebControls;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// Summary description for info_edit_frame.
	/// </summary>
	public class info_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.RegularExpressionValidator revenglish;
		protected System.Web.UI.WebControls.RegularExpressionValidator revcoding;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected System.Web.UI.WebControls.RegularExpressionValidator revfax;
		protected System.Web.UI.WebControls.RegularExpressionValidator revmail;
		protected System.Web.UI.WebControls.RegularExpressionValidator revweb;
		protected System.Web.UI.WebControls.TextBox txtCorporationShort;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtCorporationNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.TextBox txtCorporationName;
		protected System.Web.UI.WebControls.TextBox txtEnglishName;
		protected System.Web.UI.WebControls.TextBox txtLoation;
		protected System.Web.UI.WebControls.TextBox txtCoding;
		protected System.Web.UI.WebControls.TextBox TxtPhone;
		protected System.Web.UI.WebControls.TextBox txtFax;
		protected System.Web.UI.WebControls.TextBox txtmail;
		protected System.Web.UI.WebControls.TextBox txtWebLocation;
		protected System.Web.UI.WebControls.TextBox txtTax;
		protected System.Web.UI.WebControls.TextBox txtCorporation;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonthly;
		protected System.Web.UI.WebControls.TextBox txtMoney;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		/// <summary>
		/// Shared by Page_Load and Update. Each request builds a new page object, so
		/// InitializeComponent resets its CommandText to the table SELECT every time. Update then
		/// overwrites it for the rest of that request.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand sqlCommand1;

		/// <summary>
		/// Returns 0 on success and -1 when the UPDATE throws; the caller keeps the dialog open on
		/// -1.
		/// </summary>
		private int Update()
		{
			// Order matters here because index i becomes parameter @p{i}. For example, values[5]
			// (txtCoding) binds to @p5, which the statement writes to 邮政编码. Adding or moving a
			// field means changing this array and the SQL together.
			string[] values = new string[] {
				txtCorporationNumber.Text,txtCorporationName.Text,txtCorporationShort.Text,txtEnglishName.Text,txtLoation.Text,txtCoding.Text,TxtPhone.Text,txtFax.Text,txtmail.Text,txtWebLocation.Text,txtTax.Text,txtCorporation.Text,txtYear.Text,txtMonthly.Text,txtMoney.Text,txtRemark.Text };
			sqlCommand1.CommandText = "UPDATE 基础信息_企业信息  SET 企业编号 =@p0, 企业名称 = @p1, 企业简称 = @p2, 英文名称 = @p3, 企业地址 = @p4,邮政编码=@p5, 电话 = @p6, 传真 = @p7, 电子邮件 = @p8, 网址 = @p9, 税号 = @p10, 法人 =@p11 , 启用年度 = @p12,启用月度=@p13, 本位币名称 = @p14, 备注 =@p15";
			sqlCommand1.Parameters.Clear();
			// Builds @p0 through @p15, one for each of the 16 values.
			for (int i = 0; i < values.Length; i++)
				sqlCommand1.Parameters.Add(new SqlParameter("@p" + i.ToString(), values[i]));
			sqlConnection1.Open();

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}	
			catch(Exception err)
			{
				// On failure the error text is appended to the alert. The connection is closed
				// here because the normal close further down is skipped, and -1 tells the caller
				// not to close the dialog.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			// Looks up 自动编号 by the corporation number just saved, so the log entry can carry that
			// id. If no row matches, no log entry is written, but the save still returns 0.
			sqlCommand1.CommandText = "select 自动编号 from 基础信息_企业信息 where 企业编号=@Number";
			sqlCommand1.Parameters.Clear();
			sqlCommand1.Parameters.Add(new SqlParameter("@Number", txtCorporationNumber.Text));
			SqlDataReader theDataReader = sqlCommand1.ExecuteReader();
			// Session["uid"] is present here because Page_Load sends users without it to the login
			// page.
			if( theDataReader.Read() )
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,12,theDataReader[0].ToString(),"更改企业信息成功！");
		
			theDataReader.Close();

			sqlConnection1.Close();

			return 0;
		}

		/// <summary>
		/// The connection string is read from app settings on every request, before any database
		/// call.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString                 = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			// Users with no uid or an empty uid are sent to the login page and the response ends,
			// so nothing below runs for them.
			if ( Session["uid"]==null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if( !Page.IsPostBack )
			{
				// Only the first row is read. Column 0 is not shown in any box, and columns 1 to
				// 16 fill the boxes in the same order Update writes them. If the table is empty,
				// the boxes stay blank.
				sqlConnection1.Open();

				SqlDataReader theDataReader = sqlCommand1.ExecuteReader();
				if( theDataReader.Read() )
				{
					txtCorporationNumber.Text = theDataReader[1].ToString();
					txtCorporationName.Text   = theDataReader[2].ToString();
					txtCorporationShort.Text  = theDataReader[3].ToString();
					txtEnglishName.Text       = theDataReader[4].ToString();
					txtLoation.Text           = theDataReader[5].ToString();
					txtCoding.Text            = theDataReader[6].ToString();
					TxtPhone.Text             = theDataReader[7].ToString();
					txtFax.Text               = theDataReader[8].ToString();
					txtmail.Text              = theDataReader[9].ToString();
					txtWebLocation.Text       = theDataReader[10].ToString();
					txtTax.Text               = theDataReader[11].ToString();
					txtCorporation.Text       = theDataReader[12].ToString();
					txtYear.Text              = theDataReader[13].ToString();
					txtMonthly.Text           = theDataReader[14].ToString();
					txtMoney.Text             = theDataReader[15].ToString();
					txtRemark.Text            = theDataReader[16].ToString();
				}
			
				theDataReader.Close();

				sqlConnection1.Close();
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			// 
			// sqlCommand1
			// 
			this.sqlCommand1.CommandText = "SELECT 基础信息_企业信息.* FROM 基础信息_企业信息";
			this.sqlCommand1.Connection = this.sqlConnection1;
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// The button is identified by the text of sender.ToString(), which carries the button id
		/// after "ToolbarButton - ".
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit is handled before any validation, so closing the dialog does not depend on the
			// input being valid.
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{			
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return ;
			}
		
			// Name and number are required. After that, each regular-expression validator runs in
			// turn; the first one that fails shows its own message from ZenberiaDataBase().Info
			// and stops the handler. Only one problem is reported per click.
			if( txtCorporationName.Text == "" ||  txtCorporationNumber.Text == "" )
			{			
				JSUtil.Alert(this,"企业名称与企业编号不能为空！");
				return ;
			}

			revenglish.Validate();
			if(!revenglish.IsValid)	
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1030));
				return ;
			}

			revcoding.Validate();
			if(!revcoding.IsValid)	
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1031));
				return ;
			}

			revphone.Validate();
			if(!revphone.IsValid)	
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1032));
				return ;
			}

			revfax.Validate();
			if(!revfax.IsValid)	
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1033));
				return ;
			}

			revmail.Validate();
			if(!revmail.IsValid)	
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1034));
				return ;
			}

			revweb.Validate();
			if(!revweb.IsValid)	
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1035));
				return ;
			}

			
			// Only the save button writes to the database. Any other button that passes validation
			// ends here without effect.
			if( sender.ToString() == "ToolbarButton - btnSave" )
			{
				if (Update() == -1)
					return;

				// Set only after Update succeeds, so info_main refreshes only when data was
				// written.
				Session.Add("Event","Show");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);	
				return ;
			}		
		}
	}
}
