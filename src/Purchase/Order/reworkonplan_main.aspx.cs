/*
 * Edits one purchase order line that was scheduled from a plan line and keeps the plan's remaining
 * quantity in step. The key from the list frame is kept in ViewState, and ShowData and Save both
 * build their commands from it through KeyCommand. Save validates the input, reads the current
 * order and plan quantities, and checks the provider and currency. It then updates the order line,
 * writes the adjusted remainder back to the plan line and asks the list frame to re-list.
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
	/// reworkonplan_main 的摘要说明：重工计划的详细页。reworkonplan_left 选中一行后以 Session["reworkonplan_leftkey"]
	/// （"采购订单号,行号,计划单号,计划行号"）提交本页；reworkonplan_top 以 Session["Event"] 传来 Edit / Save / GiveUp，
	/// 修改状态由 txtAuditingDate 可输入表示。保存时改写这一采购订单行的预交日期、供应商、货币和数量（订单行须还没有审核），
	/// 数量的增减从计划行的未规划数量（修改计划量）中扣回或加回，再让 reworkonplan_left 重新列出。
	/// </summary>
	public class reworkonplan_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtOrderNum;
		protected System.Web.UI.WebControls.TextBox txtOrderRow;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum;
		protected System.Web.UI.WebControls.TextBox txtPlanQuantity;
		protected System.Web.UI.WebControls.TextBox txtAuditingDate;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtCurrency;
		protected System.Web.UI.WebControls.TextBox txtStockQuantity;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
				SetState(false);
			// A newly selected line takes precedence over any event in this request and leaves the
			// page in view mode.
			if(Session["reworkonplan_leftkey"]!=null)
			{
				this.ViewState["Key"]=Session["reworkonplan_leftkey"].ToString();
				Session.Remove("reworkonplan_leftkey");
				ShowData();
				return;
			}
			// Events are ignored until a line has been selected.
			if(Session["Event"]==null || this.ViewState["Key"]==null)
				return;
			string strEvent=Session["Event"].ToString();
			Session.Remove("Event");
			switch(strEvent)
			{
				case "Edit":
					SetState(true);
					break;
				case "GiveUp":
					ShowData();
					break;
				case "Save":
					Save();
					break;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void SetState(bool bEdit)
		{
			foreach(TextBox t in new TextBox[]{txtOrderNum,txtOrderRow,txtMaterialNum,txtPlanQuantity})
				t.Enabled=false;
			foreach(TextBox t in new TextBox[]{txtAuditingDate,txtProvider,txtCurrency,txtStockQuantity})
				t.Enabled=bEdit;
		}

		private SqlCommand KeyCommand(string strSql)
		{
			string[] key=this.ViewState["Key"].ToString().Split(',');
			SqlCommand cmd=new SqlCommand(strSql,sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=key[0];
			cmd.Parameters.Add("@row",SqlDbType.Int).Value=int.Parse(key[1]);
			cmd.Parameters.Add("@plan",SqlDbType.NVarChar).Value=key[2];
			cmd.Parameters.Add("@planrow",SqlDbType.Int).Value=int.Parse(key[3]);
			return cmd;
		}

		//订单行及其计划行的未规划数量
		private void ShowData()
		{
			// The plan line is matched on the same 物料编号 as the order line. isnull shows 修改计划量 when
			// it is set, otherwise 建议计划量.
			SqlCommand cmd=KeyCommand("select s.采购订单号,s.采购订单行号,s.物料编号,isnull(p.修改计划量,p.建议计划量),s.预交日期,s.供应商,s.货币名称,s.数量 from 采购进货_订单子表 s,计划管理_供需主表 p where s.采购订单号=@num and s.采购订单行号=@row and p.预测单号=@plan and p.预测行号=@planrow and p.物料编号=s.物料编号");
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				TextBox[] boxes={txtOrderNum,txtOrderRow,txtMaterialNum,txtPlanQuantity,txtAuditingDate,txtProvider,txtCurrency,txtStockQuantity};
				for(int i=0;i<boxes.Length;i++)
					boxes[i].Text=i==4 && !dr.IsDBNull(4)?((DateTime)dr[4]).ToShortDateString():dr[i].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			SetState(false);
		}

		private void Save()
		{
			double dQty;
			DateTime dtDue;
			try
			{
				dQty=double.Parse(txtStockQuantity.Text.Trim());
				dtDue=DateTime.Parse(txtAuditingDate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"数量和预交日期必须正确输入！");
				return;
			}
			// Only lines in NA or LK qualify, so any other status leaves bFound false and produces
			// the already-audited message.
			SqlCommand cmd=KeyCommand("select s.数量,isnull(p.修改计划量,p.建议计划量) from 采购进货_订单子表 s,计划管理_供需主表 p where s.采购订单号=@num and s.采购订单行号=@row and s.状态 in ('NA','LK') and p.预测单号=@plan and p.预测行号=@planrow and p.物料编号=s.物料编号");
			// The provider text is cut at its first dot, so "S001.name" is checked and stored as
			// "S001".
			cmd.Parameters.Add("@provider",SqlDbType.NVarChar).Value=txtProvider.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@money",SqlDbType.NVarChar).Value=txtCurrency.Text.Trim();
			cmd.Parameters.Add("@qty",SqlDbType.Float).Value=dQty;
			cmd.Parameters.Add("@due",SqlDbType.DateTime).Value=dtDue;
			string strError=null;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			double dOld=0,dPlan=0;
			bool bFound=dr.Read();
			if(bFound)
			{
				dOld=Convert.ToDouble(dr[0]);
				dPlan=Convert.ToDouble(dr[1]);
			}
			// The reader is closed before ExecuteScalar because the connection carries one open
			// reader at a time.
			dr.Close();
			cmd.CommandText="select count(*) from 基础信息_供应商档案 where 供应商编号=@provider";
			// Checks run in order, and each query runs only if the earlier checks passed. For
			// example, an old quantity of 100 with a remainder of 30 accepts 120, an increase of
			// 20, but rejects 140, an increase of 40.
			if(!bFound)
				strError="该采购订单行已审核，不能再修改！";
			else if(dQty<=0 || dQty-dOld>dPlan)
				strError="采购数量应大于零，增加的数量不能大于未规划数量！";
			else if(Convert.ToInt32(cmd.ExecuteScalar())==0)
				strError="您输入的供应商不存在！";
			else
			{
				cmd.CommandText="select count(*) from 基础信息_货币种类 where 货币名称=@money";
				if(Convert.ToInt32(cmd.ExecuteScalar())==0)
					strError="您输入的货币不存在！";
			}
			if(strError==null)
			{
				cmd.CommandText="update 采购进货_订单子表 set 预交日期=@due,供应商=@provider,货币名称=@money,数量=@qty where 采购订单号=@num and 采购订单行号=@row";
				cmd.ExecuteNonQuery();
				// The remainder absorbs the change: with 100 old, 30 remaining and 80 new, @rest
				// is 30-(80-100)=50.
				cmd.Parameters.Add("@rest",SqlDbType.Real).Value=dPlan-(dQty-dOld);
				cmd.CommandText="update 计划管理_供需主表 set 修改计划量=@rest where 预测单号=@plan and 预测行号=@planrow and 物料编号=(select 物料编号 from 采购进货_订单子表 where 采购订单号=@num and 采购订单行号=@row)";
				cmd.ExecuteNonQuery();
			}
			sqlConnection1.Close();
			if(strError!=null)
			{
				JSUtil.Alert(this,strError);
				return;
			}
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,186,null,string.Format("采购订单修改成功！（{0}）",txtOrderNum.Text.Trim()));
			ShowData();
			// ShowAll is set before the list frame is submitted, so that page re-lists and removes
			// the event.
			Session["Event"]="ShowAll";
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].reworkonplan_left","reworkonplan_left.aspx");
		}
	}
}
