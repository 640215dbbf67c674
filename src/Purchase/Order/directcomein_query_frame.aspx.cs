/*
 * Lets the user pick a start and end acceptance number, either typed or chosen in a pop-up, and
 * confirms the range returns data before handing it back. Picking takes two requests. First, a
 * posted HiddenCommon value opens SelectAdjustNo_dialog.aspx and records in ViewState which box
 * asked. On a later load, the chosen number is found in Session["mySelectedAdjustNo"] and written
 * into that box. OK runs the CG_directcomein_left_query stored procedure; on a hit it stores both
 * numbers in session, sets the window's return value and closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient ;
namespace brametra.Purchase.Order
{
	public class directcomein_query_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection serves the page instance and is opened only around the single query in
		/// HaveCheck_AcceptOrderNum.
		/// </summary>
		SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#region 控件定义
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum2;
		protected System.Web.UI.WebControls.TextBox txtCheck_AcceptNum1;
		#endregion

		#region 我的方法

		// 检查验收单是否有内容
		private bool HaveCheck_AcceptOrderNum() 
		{ 
			// Returns true when the procedure yields at least one row; only the first Read is
			// checked.
			bool YesFlag =false;
			SqlDataReader myReader ;
			SqlCommand myCommand = new SqlCommand("CG_directcomein_left_query",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;

			myCommand.Parameters.Add("@startnum",SqlDbType.NVarChar,9);
			// An empty box is sent as "0" rather than an empty string, and the end number below is
			// handled the same way.
			if (txtCheck_AcceptNum1.Text.ToString().Equals(""))
				myCommand.Parameters["@startnum"].Value ="0";
			else
				myCommand.Parameters["@startnum"].Value =txtCheck_AcceptNum1.Text.ToString();

			myCommand.Parameters.Add("@endnum",SqlDbType.NVarChar,9);
			if (txtCheck_AcceptNum2.Text.ToString().Equals(""))
				myCommand.Parameters["@endnum"].Value ="0";
			else
				myCommand.Parameters["@endnum"].Value =txtCheck_AcceptNum2.Text.ToString();
		
	
			myCommand.Connection.Open();
			myReader = myCommand.ExecuteReader();
			if (myReader.Read())
				YesFlag = true;

			myReader.Close();
			myCommand.Connection.Close();
			return YesFlag;			
		}	
		#endregion

		#region LJ_Code
		private void Page_Load(object sender, System.EventArgs e)
		{

			if (! IsPostBack)
			{

				// The same label texts are matched as HiddenCommon and KindCommon values below, so
				// they must stay identical.
				txtCheck_AcceptNum2.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtCheck_AcceptNum1.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");

			}
			
						
			// A returned selection is handled first and ends the load, so a HiddenCommon value
			// posted on the same request is not acted on. Both the session value and the ViewState
			// marker are cleared, so the number is applied only once.
			if (Session["mySelectedAdjustNo"] != null && this.ViewState["KindCommon"] != null)
			{
				switch(this.ViewState["KindCommon"].ToString())
					{
					case "起始单号":
						txtCheck_AcceptNum1.Text =Session["mySelectedAdjustNo"].ToString();
						this.ViewState["KindCommon"] =null;
						Session["mySelectedAdjustNo"] =null;
						break;
					case "结束单号":
						txtCheck_AcceptNum2.Text =Session["mySelectedAdjustNo"].ToString();
						this.ViewState["KindCommon"] =null;
						Session["mySelectedAdjustNo"] =null;
						break;
					default:
						break;
				}
				return;
			}
			// Remembering the target box in ViewState while the dialog opens lets the next
			// postback know which text box receives the selected number.
			if (Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "起始单号":
						JSUtil.OpenDialog(this,"SelectAdjustNo_dialog.aspx",380,520,"directcomein_query_frame");
						this.ViewState["KindCommon"] ="起始单号";
						break;
					case "结束单号":
						JSUtil.OpenDialog(this,"SelectAdjustNo_dialog.aspx",380,520,"directcomein_query_frame");
						this.ViewState["KindCommon"] ="结束单号";
						break;
					default:
						break;
				}			
			}			
		}
		#endregion

		#region Web_code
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender +=new EventHandler(directcomein_query_frame_PreRender);
		}
		#endregion


		#region 事件方法
		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// When no rows fall in the range, the user is told and the dialog stays open.
			if (HaveCheck_AcceptOrderNum().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}

			//把查询条件放到Session，
			Session.Add("myQueryCondition1",txtCheck_AcceptNum1.Text.ToString());
			// Both conditions are stored exactly as typed, even when empty, whereas the existence
			// check above replaced empty text with "0".
			Session.Add("myQueryCondition2",txtCheck_AcceptNum2.Text.ToString());

			//将窗口#返回值:
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");

			//关闭该窗口
			JSUtil.CloseParent(this);
		
		}

		private void directcomein_query_frame_PreRender(object sender, System.EventArgs e)
		{
			// The posted HiddenCommon value is written back as a hidden field so it carries into
			// the next render; when the request has none, the field is registered with a null
			// value.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
		#endregion
	}
}
