/*
 * Shows warehouses whose 仓库编号 sorts at or after the text in TextBox1, with the 需求计算 flag rendered
 * as Y or N. Page_Load reacts to three signals. Hidden1 arriving as "click" opens the prloc
 * dialog. A "prloc02prlocid" session value fills TextBox1 and rebinds. The "depot01disp" flag from
 * the toolbar frame rebinds. On first load an empty three-column table is bound instead.
 * depot02_Init builds the grid's bound columns, so their DataField names must match the query's
 * column names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
namespace brametra.PlanManage.MrpPreparative
{
	/// <summary>
	/// depot02 的摘要说明。
	/// </summary>
	public class depot02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1; 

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
			this.Init += new System.EventHandler(this.depot02_Init);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			TextBox1.Attributes.Add("ondblclick","txtdblclick()");
			//Put user code to initialize the page here
			if(Hidden1.Value=="click")
			{
				// Hidden1 is cleared before the dialog opens so that later postbacks do not open
				// it again.
				Hidden1.Value=null;                                  
				JSUtil.OpenDialog(this,@"prloc.aspx",500,330,"depot02");
			}
			if(Session["prloc02prlocid"]!=null)
			{
				TextBox1.Text=Session["prloc02prlocid"].ToString();
				// The session value is consumed once and cleared, so later postbacks keep the
				// typed text without rebinding from it.
				Session["prloc02prlocid"]=null;
				Bind();
			}
			if(Session["depot01disp"]!=null&&Session["depot01disp"].Equals("disp"))
			{
				Session["depot01disp"]=null;
				Bind();
			}
			if(!IsPostBack)
			{
				FirstBind();
			}
		}

		/// <summary>
		/// 初始化时绑定数据
		/// </summary>
		private void Bind()
		{
			// Because 仓库编号>=@id compares strings, an empty box returns every warehouse, and "W2"
			// returns "W2", "W3" and "X1" but not "W10", since "W10" sorts before "W2".
			SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			objConn.Open();
			string strSql="SELECT 仓库编号, 仓库名称, CASE 需求计算 WHEN 1 THEN 'Y' ELSE   'N' END AS 需求计算 FROM 仓储库存_仓库编号 WHERE 仓库编号>=@id";
			SqlCommand objCmd=new SqlCommand(strSql,objConn);
			objCmd.CommandTimeout =600;
			objCmd.CommandType = CommandType.Text;
			objCmd.Parameters.Add("@id",SqlDbType.VarChar).Value=TextBox1.Text.Trim();
			try
			{
				// The grid reads straight from the open reader, so the connection stays open until
				// DataBind returns. On failure, the exception text goes into an alert and the
				// method returns after closing the connection.
				DataGridPro1.DataSource=objCmd.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception e)
			{
				objConn.Close();
				JSUtil.Alert(this,"取数据不成功\n"+e.ToString());
				return;
			}
			objConn.Close();
		}

		private void FirstBind()
		{
			//建立一个DataTable
			DataTable dt=new DataTable();
			// The empty table's column names match the bound columns' DataField names, so headers
			// render with no rows on the first visit.
			dt.Columns.Add("仓库编号",typeof(string));
			dt.Columns.Add("仓库名称",typeof(string));
			dt.Columns.Add("需求计算",typeof(string)); 		
			//绑定数据
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

		private void depot02_Init(object sender, System.EventArgs e)
		{
			// 建立表头样式
			BoundColumn bc;
			// Each title serves as both the header text and the DataField name.
			string[] colheadtitle=new String[]{"仓库编号","仓库名称","需求计算"};
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=DataGridPro.GridAlign.Bottom;
			for(int i=0;i<=colheadtitle.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText=colheadtitle[i];
				bc.DataField=colheadtitle[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
