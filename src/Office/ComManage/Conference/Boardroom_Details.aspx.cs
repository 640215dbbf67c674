/*
 * Shows one meeting room read-only. The room number comes from the BoardroomNO query value,
 * GetOriginalInfo loads that row, and Page_Load copies its fields into labels and divs. Without
 * the query value the page keeps its markup defaults.
 */
namespace brametra.Office.ComManage.Conference
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Summary description for Boardroom_Details.
	/// </summary>
	public class Boardroom_Details : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divEquipment;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divSay;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divRemark;
		protected System.Web.UI.WebControls.Label lbeRoomNO;
		protected System.Web.UI.WebControls.Label lbeRoomName;
		protected System.Web.UI.WebControls.Label lbeRoomAddress;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label lbePersonNum;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.HtmlControls.HtmlGenericControl backDiv;
		protected System.Web.UI.HtmlControls.HtmlGenericControl theDiv;
		protected DBZenberia f_database = new DBZenberia();

		#region FormBegin
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Request["BoardroomNO"]==null)
			{
				return;
			}
			// The number is shown even when no row matches, so an unknown number is displayed with
			// empty details.
			this.lbeRoomNO.Text = HttpUtility.HtmlEncode(Request["BoardroomNO"]);
		    DataTable dt = GetOriginalInfo(Request["BoardroomNO"]);
			if(dt !=null && dt.Rows.Count > 0)
			{
				// Label text is HTML-encoded explicitly here; the divs below use InnerText, which
				// encodes on its own.
				this.lbeRoomName.Text = HttpUtility.HtmlEncode(dt.Rows[0]["名称"].ToString());
				this.lbeRoomAddress.Text = HttpUtility.HtmlEncode(dt.Rows[0]["地点"].ToString());
				this.divEquipment.InnerText = dt.Rows[0]["设备情况"].ToString();
				this.lbePersonNum.Text = HttpUtility.HtmlEncode(dt.Rows[0]["可容纳人数"].ToString());
				this.divRemark.InnerText = dt.Rows[0]["备注"].ToString();
				this.divSay.InnerText = dt.Rows[0]["使用说明"].ToString();
			}
		}
		private System.Data.DataTable GetOriginalInfo(string sNO)
		{
			string strSQL = "SELECT * FROM\t协同办公_会议室表 WHERE 会议室编号='{0}'";
			// Single quotes are doubled so the number stays inside its SQL literal.
			strSQL = String.Format(strSQL,
				sNO == null ? sNO : sNO.Replace("'", "''") );

			this.f_database.ExecuteSelectCommand(strSQL,"result");
			// Returns the table the select stored under "result". It has no rows when the number
			// is unknown, which Page_Load checks before reading Rows[0].
			return this.f_database.theDataSet.Tables["result"];
		}
		#region Win Form Designer generated code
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
