/*
 * Lists rows from pr_nobill0201 for the item number in TextBox1. When Hidden1 arrives as "click",
 * the ../MrpSource/mater.aspx dialog opens. An item number chosen there comes back through session
 * "ChooseMaterNo" and fills TextBox1 without rebinding. The grid is bound only when the
 * "nobill01disp" flag from the toolbar frame is present. On first load an empty four-column table
 * is bound.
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
	/// nobill02 的摘要说明。
	/// </summary>
	public class nobill02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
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
			this.Init += new System.EventHandler(this.nobill02_Init);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			TextBox1.Attributes.Add("ondblclick","txtdblclick()");
			//Put user code to initialize the page here
			if(Hidden1.Value=="click")
			{
				Hidden1.Value=null;                                  
				// Hidden1 is cleared first so the dialog opens once per click rather than on every
				// later postback.
				JSUtil.OpenDialog(this,@"../MrpSource/mater.aspx",680,480,"nobill02");
			}
			if(Session["ChooseMaterNo"]!=null)
			{
				TextBox1.Text=Session["ChooseMaterNo"].ToString();
				// Picking an item only fills the box and clears the session value; the list
				// refreshes on the next Query from the toolbar frame.
				Session["ChooseMaterNo"]=null;
			}
			if(Session["nobill01disp"]!=null&&Session["nobill01disp"].Equals("disp"))
			{
				Session["nobill01disp"]=null;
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
			SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			objConn.Open();
			SqlCommand objCmd=new SqlCommand("[pr_nobill0201]",objConn);
			objCmd.CommandTimeout =600;
			objCmd.CommandType = CommandType.StoredProcedure;
			// The parameter is declared varchar(20), so a longer entry is cut to 20 characters
			// when sent to the procedure.
			SqlParameter myid=objCmd.Parameters.Add("@id",SqlDbType.VarChar,20);
			myid.Value=TextBox1.Text.Trim();
			try
			{
				// The grid binds directly from the open reader, so the connection must stay open
				// until DataBind returns. On failure, an alert shows the exception text.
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
			dt.Columns.Add("物料编号",typeof(string));
			dt.Columns.Add("物料名称",typeof(string));
			dt.Columns.Add("计划方法",typeof(string));
			dt.Columns.Add("说明",typeof(string));
			//绑定数据
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

		private void nobill02_Init(object sender, System.EventArgs e)
		{
			// 建立表头样式
			BoundColumn bc;
			// Each title is both header and DataField, so these names must match the column names
			// the procedure returns.
			string[] colheadtitle=new String[]{"物料编号","物料名称","计划方法","说明内容"};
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
