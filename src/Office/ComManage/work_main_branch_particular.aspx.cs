/*
 * Shows one supply-request record for the department and month picked in work_main_branch, read
 * from Session["Selection"] as department name, then year-month. Init_ShowAll finds the department
 * code from the budget table, and ShowAll uses that code to fetch request details and copy the
 * first row into five read-only text boxes.
 */
using System;
using System.Data;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_branch_particular 的摘要说明。
	/// </summary>
	public class work_main_branch_particular : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Data.DataTable DTable = new DataTable();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(! IsPostBack)
			{
				this.TextBox1.Text = "";
				this.TextBox2.Text = "";
				this.TextBox3.Text = "";
				this.TextBox4.Text = "";
				this.TextBox5.Text = "";
			}
			// The boxes become read-only only when a selection exists; without one they stay empty
			// and editable.
			if(Session["Selection"] != null && Session["Selection"].ToString() != "")
			{
				ShowAll();
				this.TextBox1.ReadOnly = true;
				this.TextBox2.ReadOnly = true;
				this.TextBox3.ReadOnly = true;
				this.TextBox4.ReadOnly = true;
				this.TextBox5.ReadOnly = true;
			}
		}
		
		/// <summary>
		/// Finds the department code for the selected name and month, using both the unpadded and
		/// the zero-padded month patterns; for example, "Y-3" matches like 'Y-3%' and like 'Y-03%'.
		/// The result replaces DTable and must have a row, because ShowAll reads Rows[0][0]
		/// unchecked.
		/// </summary>
		private void Init_ShowAll()
		{
			string sqlSelect = " select 协同办公_用品预算.部门编号 ";
			sqlSelect = sqlSelect + " from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
				
			string sDt = ((string[])Session["Selection"])[1].ToString().Replace("'","''");
			string sqlWhere1 = " where (年月 like '{0}%'";
			string sWhere = string.Format(sqlWhere1,sDt.Split('-')[0] + "-" + sDt.Split('-')[1].Split('-')[0]);
			if(sDt.Split('-')[1].Split('-')[0].Length < 2)
			{
				string ymd = sDt.Split('-')[0] + "-0" + sDt.Split('-')[1].Split('-')[0];
				sWhere = sWhere + string.Format(" or 年月 like '{0}%'",ymd);
			}
			sqlSelect = sqlSelect + sWhere + string.Format(") and 部门名称='{0}'",((string[])Session["Selection"])[0].ToString().Replace("'","''"));
			//\执行操作
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(sqlSelect,"基础信息_部门编号");
			DTable.Clear();
			DTable = db.theDataSet.Tables["基础信息_部门编号"];
		}

		private void ShowAll()
		{
			//\初始化DTable
			Init_ShowAll();
			//\查找信息
			string sqlSelect = " select 登记序号,申请数量,申请人,登记时间,用品编号 from 协同办公_用品事务,协同办公_用品申请,协同办公_事务申请 ";
			sqlSelect = sqlSelect + " where 协同办公_用品事务.申请序号=协同办公_用品申请.申请序号";
			sqlSelect = sqlSelect + " and 协同办公_用品事务.申请序号=协同办公_事务申请.申请序号";
			sqlSelect = sqlSelect + string.Format(" and 部门编号='{0}'",DTable.Rows[0][0].ToString());

			//\执行操作
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(sqlSelect,"协同办公_事务申请");

			//\装入DataTable
			DTable.Clear();
			DTable = db.theDataSet.Tables["协同办公_事务申请"];
			// With no matching request the boxes keep their earlier values. Otherwise only the
			// first row is shown, in the order of the select list.
			if(DTable.Rows.Count < 1)
			{
				return ;
			}
			//\装入TextBox
			TextBox1.Text = DTable.Rows[0][0].ToString();
			TextBox2.Text = DTable.Rows[0][1].ToString();
			TextBox3.Text = DTable.Rows[0][2].ToString();
			TextBox4.Text = DTable.Rows[0][3].ToString();
			TextBox5.Text = DTable.Rows[0][4].ToString();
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
