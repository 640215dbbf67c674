/*
 * Shows one row of 质量检验_抽样主表 with its description from 质量检验_检验水平, read only, for the key passed in
 * the strNumber query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace brametra.Quality.Standard
{
	/// <summary>
	/// teststandard_main_topShow 的摘要说明。
	/// </summary>
	public class teststandard_main_topShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTestLevelNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtACQualityLevel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!this.Page.IsPostBack)
			{

				// Postbacks skip the lookup, and the boxes keep their view-state values.
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					TextBoxes_Init(Request.QueryString["strNumber"]);
				}
				//------------------
				
				this.txtACQualityLevel.Style.Add("TEXT-ALIGN","right");


			}
		}
		#region 变量初始化

		/// <summary>
		/// strID must hold the number and 行号 separated by ①, for example "L2①7"; single quotes are
		/// doubled before the values are put into the SQL text. When no row matches, the boxes stay
		/// empty.
		/// </summary>
		private void TextBoxes_Init(string strID)
		{
			string strSql,chrkey="①";
			string[] strKeys;
			strKeys = strID.Split(chrkey.ToCharArray());
			strSql="SELECT  质量检验_抽样主表.检验水平编号,质量检验_检验水平.说明,质量检验_抽样主表.合格质量水平,质量检验_抽样主表.行号 FROM 质量检验_抽样主表,质量检验_检验水平  WHERE (质量检验_抽样主表.检验水平编号 = 质量检验_检验水平.检验水平编号) and ((质量检验_抽样主表.检验水平编号 ='"+strKeys[0].Replace("'","''")+"') and (质量检验_抽样主表.行号 ='"+strKeys[1].Replace("'","''")+"'))";

			DBZenberia dbhexie = new DBZenberia();
			if(dbhexie.ExecuteSelectCommand(strSql,"质量检验_抽样主表")<1)
			{
				return;
			}
			else
			{
				System.Data.DataTable DTable;
				DTable = dbhexie.theDataSet.Tables["质量检验_抽样主表"];
				txtTestLevelNumber.Text = DTable.Rows[0]["检验水平编号"].ToString();
				txtDescription.Text = DTable.Rows[0]["说明"].ToString();
				txtACQualityLevel.Text = DTable.Rows[0]["合格质量水平"].ToString();
			}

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
