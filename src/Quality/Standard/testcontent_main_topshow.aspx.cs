/*
 * Displays one inspection-content record without saving anything: after the login check, the first
 * load fills the number and description boxes from the row whose number equals the strNumber query
 * value, and postbacks change nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class testcontent_main_topshow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtContentNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtCopiedContentNumber;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to PleaseLogin.aspx, and Response.End stops
			// the rest of the request.
			if( Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+ "/PleaseLogin.aspx") ; 
				Response.End();
			}
			if(!Page.IsPostBack)
			{	
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString() !="")
				{
					TextBoxes_Init(Request.QueryString["strNumber"]);
				}
			}			
		}
		#region TextBoxes_Init(string strID) 数据初始化
		private void TextBoxes_Init(string strID)
		{
			string strCommand;
			// Single quotes in the number are doubled so it stays inside the SQL literal, e.g. a'b
			// becomes a''b.
			strCommand="SELECT 质量检验_检验内容.检验内容编号,质量检验_检验内容.说明 FROM 质量检验_检验内容  WHERE 质量检验_检验内容.检验内容编号='"+strID.Replace("'","''")+"'";
			DBZenberia DB=new DBZenberia();
			// A result below 1 from the select leaves both boxes unchanged; otherwise only the
			// first row is used.
			if (DB.ExecuteSelectCommand(strCommand,"质量检验_检验内容")<1){return;}
			DataTable DTable2=DB.theDataSet.Tables["质量检验_检验内容"];
			txtContentNumber.Text=DTable2.Rows[0]["检验内容编号"].ToString();
			txtDescription.Text=DTable2.Rows[0]["说明"].ToString();
		}
		#endregion
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
