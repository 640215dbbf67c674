/*
 * Shows the descriptive fields of one material in one warehouse (name, spec, units and warehouse
 * name) but no quantities, for the strNumber and strDepot that circs_leftC sends. On a first GET
 * with a non-empty strNumber, Page_Load calls ShowContent, which fills the text boxes from the
 * first matching row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.inventory.Query
{
	public class circs_mainC : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDName;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.TextBox txtABit;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtDBit;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtRule;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
				return; 
			}
			// Postbacks skip the query, so the text boxes keep whatever they held.
			if (!Page.IsPostBack &&(Request.QueryString["strNumber"]!=null)&& Request.QueryString["strNumber"]!="")
			{
				ShowContent(Request.QueryString["strNumber"],Request.QueryString["strDepot"]); 
			}

		}
		private void ShowContent(string strNumber,string strDepot)
		{
			string strSql="";
			// Filters on both material and warehouse in 仓储库存_平均成本, with left joins to the
			// descriptive tables. A null strDepot becomes "" through (strDepot+""), and quotes are
			// doubled, so W'1 is sent as W''1.
			strSql="Select 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,物料档案_数量档案.库存单位, 物料档案_数量档案.辅助单位,物料档案_控制档案.辅助量控制 ,仓储库存_仓库编号.仓库名称   from 仓储库存_平均成本 left  outer  join  物料档案_基本档案 on (物料档案_基本档案.物料编号=仓储库存_平均成本.物料编号)  left outer join 仓储库存_仓库编号  on (仓储库存_仓库编号.仓库编号 = 仓储库存_平均成本.仓库编号)    left  outer  join  物料档案_控制档案 on (物料档案_控制档案.物料编号=仓储库存_平均成本.物料编号)   left  outer  join  物料档案_数量档案 on (物料档案_数量档案.物料编号=仓储库存_平均成本.物料编号)     where   仓储库存_平均成本.物料编号= '"+ strNumber.Replace("'","''") +"'  and   仓储库存_平均成本.仓库编号 = '"+ (strDepot+"").Replace("'","''") +"'" ;

			DBZenberia dBZenberia1=new DBZenberia(); 
			// Controls are filled only when rows come back, and only from the first row.
			if	(dBZenberia1.ExecuteSelectCommand(strSql,"物料档案") >0)
			{
				System.Data.DataTable DT=dBZenberia1.theDataSet.Tables["物料档案"] ;			
				txtNumber.Text=strNumber; 
				txtName.Text=DT.Rows[0]["物料名称"].ToString(); 
				txtRule.Text=DT.Rows[0]["物料规格"].ToString(); 
				txtDBit.Text=DT.Rows[0]["库存单位"].ToString(); 
				// The cast requires a non-null 辅助量控制. A false value blanks txtABit, and a true one
				// shows the auxiliary unit.
				if ((bool) DT.Rows[0]["辅助量控制"])
				{
					txtABit.Text=DT.Rows[0]["辅助单位"].ToString();		
				}
				else
				{
					txtABit.Text="";
				}
				txtDName.Text=DT.Rows[0]["仓库名称"].ToString(); 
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
