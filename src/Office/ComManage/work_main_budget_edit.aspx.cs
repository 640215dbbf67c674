/*
 * Edits one department's supply budget row chosen on the budget list. On first load it reads
 * Session["Selection"] (department name at index 0, year-month at index 1) and fills four text
 * boxes from the matching joined row. A request with Event=Save writes the boxes back. The save
 * button only registers a startup call to a client-side btnSave function, which starts that
 * request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage
{
	public class work_main_budget_edit : System.Web.UI.Page
	{
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面			
			
			if (!IsPostBack&&Session["Selection"]!=null&&Session["Selection"].ToString()!="")
			{
				ShowAll();
			}		
			if (Request.QueryString["Event"] !=null)
			{
				if(Request.QueryString["Event"].ToString()=="Save")
				{		
					AddAll();
				}	
			}
			

		}
		/// <summary>
		/// Looks up the department number from the name in TextBox1, then updates the row with that
		/// number and the originally selected year-month. A name with no department row leaves Rows
		/// empty, so Rows[0] throws. Non-numeric budget or amount text makes int.Parse throw before
		/// anything is written.
		/// </summary>
		private void AddAll()
		{
			string bid=TextBox1.Text.Replace("'","''");			
			string strmonth=TextBox2.Text.Replace("'","''");
			int budget=int.Parse(TextBox3.Text);
			int receive=int.Parse(TextBox4.Text);
			string strwhere=" select 部门编号 from 基础信息_部门编号 where  ";
			strwhere+=string.Format(" 部门名称='{0}' ",bid);
			DBZenberia a=new DBZenberia();
			a.ExecuteSelectCommand(strwhere,"基础信息_部门编号");
			DTable=a.theDataSet.Tables["基础信息_部门编号"];

			// The amounts are parsed as int before formatting, so only whole numbers reach the
			// statement.
			string strSQL=string.Format(" update  协同办公_用品预算 set 年月='{0}',预算金额='{1}', 实际领用金额='{2}'",strmonth,budget,receive);
			strSQL+=string.Format(" where 部门编号='{0}'",DTable.Rows[0][0].ToString());
			// Matches on the year-month from the selection rather than TextBox2, so the row is
			// still found when the month itself is being changed.
			strSQL+=string.Format(" and 年月='{0}'",((string[]) Session["Selection"])[1].ToString().Replace("'","''"));
			DBZenberia d= new DBZenberia();
			d.ExecuteSelectCommand(strSQL,"销售订单_地区商品");
		}
		/// <summary>
		/// Expects at least one row; Rows[0] throws when the selected name and year-month no longer
		/// match a row. Values are read by position in select-list order.
		/// </summary>
		private void ShowAll()
		{
			string strSelect=" select 部门名称,年月,预算金额,实际领用金额 ";
			strSelect+=" from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
			strSelect+=string.Format(" where 年月='{0}'",((string[]) Session["Selection"])[1].ToString().Replace("'","''"));
			strSelect+=string.Format(" and 部门名称='{0}'",((string[]) Session["Selection"])[0].ToString().Replace("'","''"));

			DBZenberia d=new DBZenberia();
			d.ExecuteSelectCommand(strSelect,"销售订单_地区商品");
			DTable.Clear();
			DTable=d.theDataSet.Tables["销售订单_地区商品"];
			TextBox1.Text=DTable.Rows[0][0].ToString();
			TextBox2.Text=DTable.Rows[0][1].ToString();
			TextBox3.Text=DTable.Rows[0][2].ToString();
			TextBox4.Text=DTable.Rows[0][3].ToString();
	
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case "ToolbarButton - btnSave":
				{
					string strScript="<script language=JavaScript>";
					strScript+="btnSave()";

					strScript+="</script>";
					// The key includes the current time so each click registers its own script
					// block.
					this.RegisterStartupScript("areadelete1" + System.DateTime.Now.ToString(),strScript);
					break;
				}
				case "ToolbarButton - btnCancel":
					JSUtil.CloseParent(this);
					break;
				default:
					break;
			}
		}
	}
}
