/*
 * Shows the inspection settings of one material, named by the strNumber query string, in read-only
 * text boxes. On the first load it reads the material's base record together with its inspection
 * record and two looked-up descriptions. It then copies the first row into the boxes and the check
 * box. Postbacks leave the boxes as they were rendered.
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
	/// <summary>
	/// materielcontent_mainShow 的摘要说明。
	/// </summary>
	public class materielcontent_mainShow : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.CheckBox IsTest;
		protected System.Web.UI.WebControls.TextBox txtContentNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription1;
		protected System.Web.UI.WebControls.TextBox txtDescription2;
		protected System.Web.UI.WebControls.TextBox txtACQualityLevel;
		protected System.Web.UI.WebControls.TextBox txtStandardNumber;
		protected System.Web.UI.WebControls.TextBox txtmaterielNumber;
		protected System.Web.UI.WebControls.TextBox txtmaterielName;
		protected System.Web.UI.WebControls.TextBox txtmaterielSpec;
		protected System.Web.UI.WebControls.Label Label8;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
	
			// A missing or blank uid sends the user to the login page.
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!Page.IsPostBack)
			{
				

				txtACQualityLevel.Style.Add("TEXT-ALIGN","right");

				// Without a non-empty strNumber the boxes stay empty.
				if(Request.QueryString["strNumber"]!=null&&Request.QueryString["strNumber"].ToString()!="")
				{
					TextBoxes_Init(Request.QueryString["strNumber"]);
				}
			}
		}
		private void TextBoxes_Init(string strID)
		{	
	
			string strSql;

			// The *= join is the older SQL Server left outer join, so a material with no
			// inspection record still returns a row with empty inspection fields. Each description
			// subquery looks up the text for this material's level or content number and must
			// yield at most one row, or SQL Server raises an error.
			strSql =  "SELECT  物料档案_基本档案.物料编号 ,  物料档案_基本档案.物料名称 ,  物料档案_基本档案.物料规格 , ";
			strSql = strSql +   " 质量检验_物料检验.物料编号 ,质量检验_物料检验.检验水平编号 ,质量检验_物料检验.检验内容编号 ,质量检验_物料检验.合格质量水平 ,";
			strSql = strSql +   " 质量检验_物料检验.是否检验 ,说明一 =(select 质量检验_检验水平.说明 ";
			strSql = strSql +	" from 质量检验_检验水平, 质量检验_物料检验 a  where 物料档案_基本档案.物料编号 = a.物料编号 ";
			strSql = strSql +	" and a.检验水平编号 = 质量检验_检验水平.检验水平编号),";
			strSql = strSql +   " 说明二 = (select 质量检验_检验内容.说明 ";
			strSql = strSql +	" from 质量检验_检验内容, 质量检验_物料检验 b  where 物料档案_基本档案.物料编号 = b.物料编号 ";
			strSql = strSql +	" and b.检验内容编号 = 质量检验_检验内容.检验内容编号), ";
			strSql = strSql +   " 质量检验_物料检验.物料编号     FROM 物料档案_基本档案 ,质量检验_物料检验 ";
			strSql = strSql +   " WHERE ( 物料档案_基本档案.物料编号 *= 质量检验_物料检验.物料编号) and " + " ( ( 物料档案_基本档案.物料编号 = '" + strID.Replace("'","''") + "' ) ) ";
			strSql = strSql +   " ORDER BY 物料档案_基本档案.物料编号  ASC ";

			DBZenberia db=new DBZenberia();
			int count_iRows = db.ExecuteSelectCommand(strSql,"质量检验_物料检验");
					
			// Zero rows leaves every box untouched; otherwise only the first row is used.
			if(count_iRows < 1)
			{
				return;
			}		
			DataTable dt=db.theDataSet.Tables["质量检验_物料检验"];

			// Null columns convert to empty text, so a material without an inspection record shows
			// blanks here.
			txtmaterielNumber.Text=dt.Rows[0]["物料编号"].ToString();
			txtmaterielName.Text=dt.Rows[0]["物料名称"].ToString();
			txtmaterielSpec.Text=dt.Rows[0]["物料规格"].ToString();
			txtStandardNumber.Text=dt.Rows[0]["检验水平编号"].ToString();
			txtDescription1.Text=dt.Rows[0]["说明一"].ToString();
			txtContentNumber.Text=dt.Rows[0]["检验内容编号"].ToString();
			txtDescription2.Text=dt.Rows[0]["说明二"].ToString();
			txtACQualityLevel.Text=dt.Rows[0]["合格质量水平"].ToString();
			
			// Only the exact value "Y" checks the box; "N", null or any other text leaves it
			// unchecked.
			if(dt.Rows[0]["是否检验"].ToString() == "Y")
			{
				IsTest.Checked= true;
			}
			else
			{
				IsTest.Checked=false;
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
