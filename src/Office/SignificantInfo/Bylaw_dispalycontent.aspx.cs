/*
 * Shows one bylaw read-only, chosen by the numeric BylawNO query value. Page_Load parses that
 * value, fetches the row through GetBylawInfo and copies the fields into labels. Text is
 * HTML-encoded before display because a Label writes its Text out as markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.SignificantInfo
{
	/// <summary>
	/// Bylaw_dispalycontent 的摘要说明。
	/// </summary>
public class Bylaw_dispalycontent : System.Web.UI.Page
{
	protected System.Web.UI.WebControls.Label lbeSubject;
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.Label LbeWriter;
	protected System.Web.UI.WebControls.Label Label3;
	protected System.Web.UI.WebControls.Label LbeTime;
	protected System.Web.UI.WebControls.Label Label5;
	protected System.Web.UI.WebControls.Label LbeContent;
	protected System.Web.UI.WebControls.Label LbeDepartment;

	protected DBZenberia f_database = new DBZenberia();
	private void Page_Load(object sender, System.EventArgs e)
	{
		if (Request["BylawNO"] == null)
			return;
		
		// Int32.Parse throws on a non-numeric BylawNO. A missing BylawNO returns above and leaves
		// every label empty.
		DataTable dt = GetBylawInfo(Int32.Parse(Request["BylawNO"]));

		if (dt != null) 
		{
			lbeSubject.Text = String.Format("<center>{0}<center>",Server.HtmlEncode(dt.Rows[0]["主题"].ToString()));
			// Shown as a short date in the server's current culture.
			LbeTime.Text = Convert.ToDateTime(dt.Rows[0]["执行时间"]).ToShortDateString();
			LbeWriter.Text = Server.HtmlEncode(dt.Rows[0]["编制人"].ToString());
			LbeDepartment.Text = Server.HtmlEncode(dt.Rows[0]["执行部门"].ToString());
			LbeContent.Text = "   " + Server.HtmlEncode(dt.Rows[0]["内容"].ToString());
		}
		
		
	}

	/// <summary>
	/// 根据编号获取规章内容
	/// </summary>
	/// <returns></returns>
	private DataTable GetBylawInfo(int BylawNO)
	{
		string strSql = String.Format("SELECT * FROM 协同办公_规章制度 WHERE 规章编号={0}",
			BylawNO);

		f_database.ExecuteSelectCommand(strSql,"tblBylaw");
		
		//没有记录返回
		if (f_database.theDataSet.Tables["tblBylaw"].Rows.Count == 0)
		{
			return null;
		}

		return f_database.theDataSet.Tables["tblBylaw"];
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
			this.Load += new System.EventHandler(this.Page_Load);
	}
	#endregion

}
}
