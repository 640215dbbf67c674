/*
 * Lists abnormal stock rows from pr_abnormity0201 for the item number in TextBox1, filtered by
 * chkPrlo sent as 0 or 1. The "abnormity01disp" session flag triggers a bind, with an alert when
 * no rows come back. On first load without that flag, an empty five-column table is bound. Hidden1
 * arriving as "click" opens the ../MrpSource/mater.aspx dialog, and the picked number returns
 * through session "ChooseMaterNo" into TextBox1. Changing chkPrlo rebinds with the current box
 * value.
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
	/// abnormity02 的摘要说明。
	/// </summary>
	public class abnormity02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.CheckBox chkPrlo;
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
			this.chkPrlo.CheckedChanged += new System.EventHandler(this.chkPrlo_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.abnormity02_Init);

		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			TextBox1.Attributes.Add("ondblclick","txtdblclick()");
			//Put user code to initialize the page here
			if(Hidden1.Value=="click")
			{
				// Hidden1 is cleared first so the dialog opens once per click.
				Hidden1.Value=null;                                  
				JSUtil.OpenDialog(this,@"../MrpSource/mater.aspx",680,480,"abnormity02");
			}
			if(Session["ChooseMaterNo"]!=null)
			{
				TextBox1.Text=Session["ChooseMaterNo"].ToString();
				Session["ChooseMaterNo"]=null;
			}
			// Because this is an else-if, a first load that already carries the flag binds real
			// data and skips the empty table.
			if(Session["abnormity01disp"]!=null&&Session["abnormity01disp"].Equals("disp"))
			{
				Session["abnormity01disp"]=null;
				Bind();
				// After Bind, a result with zero rows leaves the grid with no items, which
				// triggers the no-data alert.
				if(DataGridPro1.theDataGrid.Items.Count==0)
				{
					JSUtil.Alert(this,"指定范围内无异常库存");
				}
			}
			else if(!IsPostBack)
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
			SqlCommand objCmd=new SqlCommand("[pr_abnormity0201]",objConn);
			objCmd.CommandTimeout =600;
			objCmd.CommandType = CommandType.StoredProcedure;
			// The item number is declared varchar(20), so longer text is cut to 20 characters when
			// sent.
			SqlParameter myid=objCmd.Parameters.Add("@id",SqlDbType.VarChar,20);
			//物料编号
			SqlParameter mrpflag=objCmd.Parameters.Add("@mrpflag",SqlDbType.Int,1);
			//主排标志
			myid.Value=TextBox1.Text.Trim();
			// Boolean.GetHashCode returns 1 for true and 0 for false, so a checked box sends
			// @mrpflag=1 and an unchecked one sends 0.
			mrpflag.Value=chkPrlo.Checked.GetHashCode();
			try
			{
				// The grid reads straight from the open reader, so the connection is closed only
				// after DataBind returns or the catch branch has alerted.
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
			dt.Columns.Add("仓库编号",typeof(string));
			dt.Columns.Add("库存单位",typeof(string)); 		
			dt.Columns.Add("现有量",typeof(string));
			//绑定数据
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

		private void abnormity02_Init(object sender, System.EventArgs e)
		{
			// 建立表头样式
			BoundColumn bc;
			// Each title is both header and DataField, so these names must match the columns the
			// procedure returns.
			string[] colheadtitle=new String[]{"物料编号","物料名称","仓库编号","库存单位","现有量"};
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

		private void chkPrlo_CheckedChanged(object sender, System.EventArgs e)
		{
			// This rebinds with the current TextBox1 value and the new flag, but without the
			// empty-result alert that the toolbar-triggered bind shows.
			Bind();
		}
	}
}
