/*
 * Shows one material's details and stock figures for a single warehouse, chosen by the strNumber
 * and strDepot query parameters that circs_leftB puts in the URL. Page_Load checks the login and,
 * on a first GET with a non-empty strNumber, calls ShowContent. ShowContent runs one query and
 * copies its first row into text boxes and labels.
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
	public class circs_mainB : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtRule;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDBit;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtABit;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label_Save;
		protected System.Web.UI.WebControls.Label Label_About;
		protected System.Web.UI.WebControls.Label Label_Can;
		protected System.Web.UI.WebControls.Label Label_odd;
		protected System.Web.UI.WebControls.Label Label_use;
		protected System.Web.UI.WebControls.Label Label_Checked;
		protected System.Web.UI.WebControls.Label Label_Help;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.TextBox txtDName;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
				return; 
			}
			// strDepot is not checked here, so a missing one reaches ShowContent as null.
			if (!Page.IsPostBack &&(Request.QueryString["strNumber"]!=null)&& Request.QueryString["strNumber"]!="")
			{
				ShowContent(Request.QueryString["strNumber"],Request.QueryString["strDepot"]); 
			}

		}
		private void ShowContent(string strNumber,string strDepot)
		{
			string strSql="";
			// Quantities come from the per-warehouse row in 仓储库存_平均成本. 可用量 = 现有量 − 分配量 + 在单量 and
			// 现存可用量 = 现有量 − 分配量, with nulls as 0, so 50, 10 and 5 give 45 and 40. Left outer joins
			// keep the stock row when a material or warehouse record is missing, with nulls in its
			// columns. (strDepot+"") turns a null depot into "", which then matches only an empty
			// 仓库编号.
			strSql="Select 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,物料档案_数量档案.库存单位,可用量=(coalesce(仓储库存_平均成本.现有量,0)-coalesce(仓储库存_平均成本.分配量,0) + coalesce(仓储库存_平均成本.在单量,0)  ),现存可用量=(coalesce(仓储库存_平均成本.现有量,0)-coalesce(仓储库存_平均成本.分配量,0)), 物料档案_数量档案.辅助单位,仓储库存_平均成本.现有量,仓储库存_平均成本.分配量,仓储库存_平均成本.在单量,仓储库存_平均成本.在检量,仓储库存_平均成本.辅助量,物料档案_控制档案.辅助量控制 ,仓储库存_仓库编号.仓库名称   from 仓储库存_平均成本 left  outer  join  物料档案_基本档案 on (物料档案_基本档案.物料编号=仓储库存_平均成本.物料编号)  left outer join 仓储库存_仓库编号  on (仓储库存_仓库编号.仓库编号 = 仓储库存_平均成本.仓库编号)  left  outer  join  物料档案_数量档案 on (物料档案_数量档案.物料编号=仓储库存_平均成本.物料编号)  left  outer  join  物料档案_控制档案 on (物料档案_控制档案.物料编号=仓储库存_平均成本.物料编号)     where   仓储库存_平均成本.物料编号= '"+ strNumber.Replace("'","''") +"'  and   仓储库存_平均成本.仓库编号 = '"+ (strDepot+"").Replace("'","''") +"'" ;

			DBZenberia dBZenberia1=new DBZenberia(); 
			// Nothing is shown unless the query returns rows, and only the first row is used.
			if	(dBZenberia1.ExecuteSelectCommand(strSql,"物料档案") >0)
			{
				System.Data.DataTable DT=dBZenberia1.theDataSet.Tables["物料档案"] ;			
				txtNumber.Text=strNumber; 
				txtName.Text=DT.Rows[0]["物料名称"].ToString(); 
				txtRule.Text=DT.Rows[0]["物料规格"].ToString(); 
				txtDBit.Text=DT.Rows[0]["库存单位"].ToString(); 
				// The bool cast needs 辅助量控制 to be non-null, and the left join leaves that to the
				// data. When the value is false, the auxiliary fields are cleared.
				if ((bool) DT.Rows[0]["辅助量控制"])
				{
					txtABit.Text=DT.Rows[0]["辅助单位"].ToString();		
					Label_Help.Text=DT.Rows[0]["辅助量"].ToString();
				}
				else
				{
					txtABit.Text="";
					Label_Help.Text="";
				}
				// The warehouse name and the per-warehouse figures go to txtDName and the labels,
				// and null values show as empty text.
				txtDName.Text=DT.Rows[0]["仓库名称"].ToString(); 
				Label_Save.Text=DT.Rows[0]["现有量"].ToString(); 
				Label_About.Text=DT.Rows[0]["分配量"].ToString(); 
				Label_Can.Text=DT.Rows[0]["现存可用量"].ToString(); 
				Label_odd.Text=DT.Rows[0]["在单量"].ToString(); 
				Label_use.Text=DT.Rows[0]["可用量"].ToString(); 
				Label_Checked.Text=DT.Rows[0]["在检量"].ToString(); 
	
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
