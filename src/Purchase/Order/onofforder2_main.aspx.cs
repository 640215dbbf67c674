/*
 * Lists the lines of open and closed purchase orders within an order-number range and lets the
 * user flip each line between open and closed. The range arrives once through Session and is kept
 * in ViewState. Toolbar commands arrive through Session["Event"], which is removed as soon as it
 * is read. The hidden EidtState field carries edit mode across postbacks. ShowLines writes it
 * before binding, and ItemDataBound reads it to decide whether to render checkboxes. Save reads
 * the posted checkboxes back by name, then recomputes each order's header state.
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
	/// onofforder2_main 的摘要说明：采购订单关闭/还原（按行）的明细页。列出已审核（OP）和已关闭（CL）订单的各行，
	/// onofforder2_query 以 Session["myQueryCondition1"] / ["myQueryCondition2"] 给出订单号范围；
	/// onofforder2_top 以 Session["Event"] 传来 Edit（每行出现“关闭”勾选框，EidtState 为 1）/ Save / GiveUp。
	/// 保存时勾选的 OP 行改为 CL，不勾选的 CL 行改回 OP；订单的各行全部关闭时订单为 CL，否则为 OP。
	/// </summary>
	public class onofforder2_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden EidtState;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// A new range resets the page to view mode and ignores any pending event in this
			// request.
			if(Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null)
			{
				this.ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				Session.Remove("myQueryCondition1");
				Session.Remove("myQueryCondition2");
				ShowLines(false);
				return;
			}
			if(!IsPostBack)
			{
				ShowLines(false);
				return;
			}
			string strEvent=Session["Event"]==null?"":Session["Event"].ToString();
			Session.Remove("Event");
			switch(strEvent)
			{
				case "Edit":
					ShowLines(true);
					break;
				case "Save":
					// EidtState still holds the posted value here, so Save runs only when the
					// checkboxes were actually rendered.
					if(EidtState.Value=="1")
						Save();
					ShowLines(false);
					break;
				case "GiveUp":
					ShowLines(false);
					break;
				default:
					// Any other postback keeps the current mode by re-rendering with the posted
					// EidtState.
					ShowLines(EidtState.Value=="1");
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
			this.Init += new System.EventHandler(this.onofforder2_main_Init);
		}
		#endregion

		private void onofforder2_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			foreach(string strHeader in new string[]{"采购订单号","行号","物料编号","数量","到货数量","预交日期","状态","关闭"})
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeader;
				bc.DataField=strHeader;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		private void ShowLines(bool bEdit)
		{
			EidtState.Value=bEdit?"1":"0";
			// An empty bound disables that side of the range. For example, @num1='P001' and
			// @num2='' list every OP or CL line of orders from P001 upward. The blank 关闭 column is
			// a placeholder for the checkbox.
			SqlCommand cmd=new SqlCommand("select s.采购订单号,s.采购订单行号 as 行号,s.物料编号,s.数量,s.到货数量,s.预交日期,s.状态,'' as 关闭 from 采购进货_订单子表 s where s.状态 in ('OP','CL') and (@num1='' or s.采购订单号>=@num1) and (@num2='' or s.采购订单号<=@num2) order by s.采购订单号,s.采购订单行号",sqlConnection1);
			cmd.Parameters.Add("@num1",SqlDbType.NVarChar).Value=this.ViewState["myQueryCondition1"]==null?"":this.ViewState["myQueryCondition1"];
			cmd.Parameters.Add("@num2",SqlDbType.NVarChar).Value=this.ViewState["myQueryCondition2"]==null?"":this.ViewState["myQueryCondition2"];
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}

		//修改时“关闭”一列为勾选框（name 为 close 加上 订单号|行号），已关闭的行勾上
		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			if(EidtState.Value!="1" || (e.Item.ItemType!=ListItemType.Item && e.Item.ItemType!=ListItemType.AlternatingItem))
				return;
			DataRowView rv=(DataRowView)e.Item.DataItem;
			// Cells[7] is the eighth bound column, 关闭. The name joins order and line, e.g.
			// closeP001|3. A browser posts a checkbox only when it is checked, which is how Save
			// tells checked and unchecked lines apart.
			e.Item.Cells[7].Text=string.Format("<input type=\"checkbox\" name=\"close{0}|{1}\" value=\"1\"{2}>",
				HttpUtility.HtmlAttributeEncode(rv["采购订单号"].ToString().Trim()),rv["行号"],rv["状态"].ToString().Trim()=="CL"?" checked":"");
		}

		private void Save()
		{
			DataTable dt=DataGridPro1.GenSourceTable();
			SqlCommand cmd=new SqlCommand("update 采购进货_订单子表 set 状态=@to where 采购订单号=@num and 采购订单行号=@row and 状态=@from",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar);
			cmd.Parameters.Add("@row",SqlDbType.Int);
			cmd.Parameters.Add("@from",SqlDbType.NVarChar);
			cmd.Parameters.Add("@to",SqlDbType.NVarChar);
			sqlConnection1.Open();
			int n=0;
			foreach(DataRow row in dt.Rows)
			{
				string strNum=row["采购订单号"].ToString().Trim();
				bool bClose=Request.Form["close"+strNum+"|"+row["行号"].ToString().Trim()]!=null;
				cmd.Parameters["@num"].Value=strNum;
				cmd.Parameters["@row"].Value=int.Parse(row["行号"].ToString());
				// A checked line moves from OP to CL and an unchecked one from CL to OP. The
				// status guard makes lines already in the target state match nothing, so n counts
				// only real changes.
				cmd.Parameters["@from"].Value=bClose?"OP":"CL";
				cmd.Parameters["@to"].Value=bClose?"CL":"OP";
				n+=cmd.ExecuteNonQuery();
			}
			//订单的状态随各行：全部关闭为 CL，否则为 OP
			cmd.CommandText="update 采购进货_订单主表 set 状态=case when exists(select * from 采购进货_订单子表 s where s.采购订单号=采购进货_订单主表.采购订单号 and s.状态<>'CL') then 'OP' else 'CL' end where 状态 in ('OP','CL')";
			cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			JSUtil.Alert(this,n>0?"处理成功！":"无处理数据！");
		}
	}
}
