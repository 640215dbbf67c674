/*
 * Shows the lines of one purchase order and closes or reopens the order. The order number arrives
 * once through Session and is moved into ViewState, so later postbacks keep it, and every load
 * re-reads the lines from the database. Close and reopen share SetState. It changes the order
 * header first and touches the order's lines only when the header actually changed. It then
 * re-reads the grid so the new states show.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// onofforder1_main2 的摘要说明：采购订单关闭/还原（按订单）的明细页。onofforder1_left 选中订单后把订单号
	/// 放进 Session["leftkey2"] 并提交本页；本页列出订单的各行，关闭把已审核（OP）的订单连同各行改为 CL，
	/// 还原把已关闭（CL）的改回 OP。
	/// </summary>
	public class onofforder1_main2 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Button btnClose;
		protected System.Web.UI.WebControls.Button btnOpen;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(Session["leftkey2"]!=null)
			{
				// Removing the Session key makes the hand-off one-shot; from here on ViewState
				// alone holds the chosen order.
				this.ViewState["OrderNum"]=Session["leftkey2"].ToString().Trim();
				Session.Remove("leftkey2");
			}
			// On the first request the grid is filled even without an order, using the
			// empty-number query below. Postbacks refill it only once an order is held.
			if(!IsPostBack || this.ViewState["OrderNum"]!=null)
				ShowLines();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.onofforder1_main2_Init);
		}
		#endregion

		private void onofforder1_main2_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.Top=30;
			foreach(string strHeader in new string[]{"行号","物料编号","物料名称","数量","到货数量","预交日期","状态"})
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeader;
				bc.DataField=strHeader;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		private void ShowLines()
		{
			SqlCommand cmd=new SqlCommand("select s.采购订单行号 as 行号,s.物料编号,b.物料名称,s.数量,s.到货数量,s.预交日期,s.状态 from 采购进货_订单子表 s left join 物料档案_基本档案 b on b.物料编号=s.物料编号 where s.采购订单号=@num order by s.采购订单行号",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=this.ViewState["OrderNum"]==null?"":this.ViewState["OrderNum"];
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}

		//把订单及其各行从 strFrom 改为 strTo
		private void SetState(string strFrom,string strTo,string strError)
		{
			if(this.ViewState["OrderNum"]==null)
			{
				JSUtil.Alert(this,"请选择一张采购订单！");
				return;
			}
			// The 状态=@from guard makes the update change nothing unless the order is currently in
			// strFrom. For example, closing an order that is already CL leaves n at 0 and shows
			// strError.
			SqlCommand cmd=new SqlCommand("update 采购进货_订单主表 set 状态=@to where 采购订单号=@num and 状态=@from",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=this.ViewState["OrderNum"];
			cmd.Parameters.Add("@from",SqlDbType.NVarChar).Value=strFrom;
			cmd.Parameters.Add("@to",SqlDbType.NVarChar).Value=strTo;
			sqlConnection1.Open();
			int n=cmd.ExecuteNonQuery();
			// Lines change only when the header changed, and only lines still in strFrom, so lines
			// in any other state keep it.
			if(n>0)
			{
				cmd.CommandText="update 采购进货_订单子表 set 状态=@to where 采购订单号=@num and 状态=@from";
				cmd.ExecuteNonQuery();
			}
			sqlConnection1.Close();
			if(n==0)
				JSUtil.Alert(this,strError);
			else
				JSUtil.Alert(this,"处理成功！");
			ShowLines();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			SetState("OP","CL","只有已审核的采购订单才能关闭！");
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			SetState("CL","OP","只有已关闭的采购订单才能还原！");
		}
	}
}
