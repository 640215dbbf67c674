/*
 * A read-only detail view for one production-order line, looked up first among unreviewed orders
 * and then among reviewed ones. ShowData takes the table name and its start and end date column
 * names, because the two tables name those columns differently. It fills the fourteen labels in
 * query column order and reports whether a row was found. Page_Load reads the session key once, on
 * first load, and queries the second table only when the first has no row.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace brametra.Production.Order
{
	/// <summary>
	/// detailed_production_order_dialog: 生产订单明细（生产订单审核、关闭/还原生产订单的列表双击打开）。
	/// Session["DataGridSelectionRow"] 为 {生产订单号, 行号}：未审订单中有则显示它，否则显示已审订单。
	/// </summary>
	public class detailed_production_order_dialog : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblno;
		protected System.Web.UI.WebControls.Label lblseq;
		protected System.Web.UI.WebControls.Label lblpart;
		protected System.Web.UI.WebControls.Label lblpartName;
		protected System.Web.UI.WebControls.Label lblqty;
		protected System.Web.UI.WebControls.Label lblunit;
		protected System.Web.UI.WebControls.Label lblstart;
		protected System.Web.UI.WebControls.Label lblend;
		protected System.Web.UI.WebControls.Label lbldept;
		protected System.Web.UI.WebControls.Label lblinhouse;
		protected System.Web.UI.WebControls.Label lblouthouse;
		protected System.Web.UI.WebControls.Label lblsaleno;
		protected System.Web.UI.WebControls.Label lblsaleseq;
		protected System.Web.UI.WebControls.Label lblstate;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private bool ShowData(string strTable,string strStart,string strEnd,string[] strKey)
		{
			SqlCommand cmd=new SqlCommand();
			// Table and date column names come only from the fixed arguments in Page_Load. The
			// left join keeps a line whose material has no master row and leaves its name blank.
			cmd.CommandText="select sc.生产订单号,sc.行号,sc.物料编号,jb.物料名称,sc.生产数量,sc.库存单位,sc."+strStart+",sc."+strEnd+",sc.生产部门,sc.预入仓库,sc.领料仓库,sc.销售订单号,sc.销售订单行号,sc.状态 from "+strTable+" sc left join 物料档案_基本档案 jb on jb.物料编号=sc.物料编号 where sc.生产订单号=@no and sc.行号=@seq";
			cmd.Parameters.AddWithValue("@no",strKey[0]);
			cmd.Parameters.AddWithValue("@seq",strKey[1]);
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			bool bFound=dr.Read();
			if(bFound)
			{
				// Label i receives column i, so this array must match the select list one for one.
				Label[] arrLabel=new Label[]{lblno,lblseq,lblpart,lblpartName,lblqty,lblunit,lblstart,lblend,lbldept,lblinhouse,lblouthouse,lblsaleno,lblsaleseq,lblstate};
				for(int i=0;i<arrLabel.Length;i++)
				{
					// Dates are shown as yyyy-MM-dd, and everything else is HTML-encoded text, so
					// a null value gives an empty label.
					if(dr[i] is DateTime)
						arrLabel[i].Text=((DateTime)dr[i]).ToString("yyyy-MM-dd");
					else
						arrLabel[i].Text=HttpUtility.HtmlEncode(dr[i].ToString().Trim());
				}
			}
			dr.Close();
			sqlConnection1.Close();
			return bFound;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack && Session["DataGridSelectionRow"]!=null)
			{
				string[] strKey=(string[])Session["DataGridSelectionRow"];
				// The key is removed at once, so a refresh shows empty labels instead of reusing
				// it.
				Session.Remove("DataGridSelectionRow");
				if(!ShowData("生产控制_未审订单","开工日期","完工日期",strKey))
					ShowData("生产控制_已审订单","预开工日","预完工日",strKey);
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
