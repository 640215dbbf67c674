/*
 * Shows a read-only grid of the dies linked to one process step of one material. The step number
 * comes from the session's grid selection, and the material number from a query value that is kept
 * in view state. On every request the Init handler rebuilds the grid's four bound columns from a
 * session list, then Page_Load runs the parameterized join and binds the rows. Those column names
 * must equal the select's column names for binding to find the data.
 */
using System;
using System.Web;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.ProductData.BillOfMaterials
{
	public class bomtech_g : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		

		/// <summary>
		/// Joins the process file, step-die and die tables on the step's auto number and the die
		/// number, filters by step and material, orders by die sequence and binds the single
		/// resulting table.
		/// </summary>
		private void ShowDie(string myMaterielNumberstrs,string myPhasestrs)
		{
			SqlDataAdapter  sqlDataAdapter1 = new SqlDataAdapter("select 工艺路线_工序模具.顺序编号,工艺路线_模具编号.模具编号,工艺路线_模具编号.模具名称,工艺路线_模具编号.模具规格 from 工艺路线_工艺文件,工艺路线_工序模具,工艺路线_模具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序模具.相关工序 and 工艺路线_工序模具.模具编号=工艺路线_模具编号.模具编号 and 工艺路线_工艺文件.工序号=@Phase and 工艺路线_工艺文件.物料编号=@MaterielNumber order by 工艺路线_工序模具.顺序编号",this.sqlConnection1);
			sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Phase",myPhasestrs));
			sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@MaterielNumber",myMaterielNumberstrs));
			DataSet	myDataSet =new DataSet();
			sqlDataAdapter1.Fill(myDataSet);
			DataView myDataView=new DataView(myDataSet.Tables[0]);
			DataGridPro1.DataSource =myDataView;
			DataGridPro1.DataBind();
		
		}
	
		private void Page_Load(object sender, System.EventArgs e)
		{

			if (!IsPostBack)
			{
				if (Session["MyTechQueryArgs"]!=null)
				{
					// Copied into view state on the first request so that later postbacks keep the
					// material number from that request.
					this.ViewState["MyTechQueryArgs"]=Session["MyTechQueryArgs"].ToString();
				}
			}
			if (Session["DataGridSelection"]!=null)
			{
				ShowDie(this.ViewState["MyTechQueryArgs"].ToString(),Session["DataGridSelection"].ToString());
			}
			else
			{
				// With no selected step the grid is still bound, using fixed literal arguments.
				ShowDie("@#$#%*&(^&#E%@Y$%*@#&%^@!@^#%$","4789");
			}
			
		
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must come before base.OnInit, which raises Init; otherwise
			// bomtech_g_Init would not be attached in time to run.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bomtech_g_Init);

		}
		#endregion

		private void bomtech_g_Init(object sender, System.EventArgs e)
		{

			if (! IsPostBack)
			{
				//init any bound fields here

				//Display Data
				Session.Remove("ShowFields_g");

				string[] strArray = new string[4];
				strArray[0] = "顺序编号";
				strArray[1] = "模具编号";
				strArray[2] = "模具名称";
				strArray[3] = "模具规格";
				Session.Add("ShowFields_g", strArray);
			}

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			// Columns are added on every request, postbacks included, from the list saved on the
			// first request.
			string[]  szShowColumns =(string[]) Session["ShowFields_g"];
			for(int i=0;szShowColumns!=null && i<=szShowColumns.GetUpperBound(0);i++)
			{					
				BoundColumn bc_temp= new BoundColumn();
				bc_temp.HeaderText = szShowColumns[i];				
				bc_temp.DataField = szShowColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(bc_temp);					
			}
			DataGridPro1.bAllowSelection=false;

		}

	
	
	}
}
