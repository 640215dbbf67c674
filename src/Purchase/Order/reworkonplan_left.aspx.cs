/*
 * Lists purchase order lines for rework within a range and passes the chosen line to the detail
 * frame. The range arrives through four Session entries that are accepted only together, moved
 * into ViewState and removed. Each listing reads them back through Condition and calls the stored
 * procedure. Selecting a row builds a comma-joined key for reworkonplan_main and submits that
 * frame. A ShowAll event from that frame makes this page list again.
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
	/// reworkonplan_left 的摘要说明：重工计划的列表页。reworkonplan_query 以 Session["myQueryCondition1".."4"]
	/// （起始单号、起始行号、截止单号、截止行号）给出范围，本页以 CG_reworkonplan_left_query 列出其中的计划行排进的、
	/// 还没有审核的采购订单行。选中一行时把 "采购订单号,行号,计划单号,计划行号" 放进 Session["reworkonplan_leftkey"]
	/// 并提交 reworkonplan_main；它保存后以 Session["Event"] = "ShowAll" 提交本页重新列出。
	/// </summary>
	public class reworkonplan_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// All four entries must be present; a partial set is ignored and stays in Session.
			if(Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null && Session["myQueryCondition3"]!=null && Session["myQueryCondition4"]!=null)
			{
				for(int i=1;i<=4;i++)
				{
					this.ViewState["myQueryCondition"+i]=Session["myQueryCondition"+i].ToString();
					Session.Remove("myQueryCondition"+i);
				}
				ShowData();
			}
			else if(!IsPostBack)
				ShowData();
			// Only ShowAll is consumed here; any other Event value is left in Session for the page
			// it is meant for.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						Session.Remove("Event");
						ShowData();
						break;
				}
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
			this.Init += new System.EventHandler(this.reworkonplan_left_Init);
		}
		#endregion

		private void reworkonplan_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			foreach(string strHeader in new string[]{"采购订单号","行号","物料编号","数量","预交日期","供应商","货币名称","状态","计划单号","计划行号","未规划数量"})
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeader;
				bc.DataField=strHeader;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		/// <summary>
		/// Returns "0" for a missing or empty condition, so a blank start row becomes 0. Conditions
		/// 2 and 4 then go through int.Parse, which throws on non-numeric text.
		/// </summary>
		private string Condition(int i)
		{
			object o=this.ViewState["myQueryCondition"+i];
			return o==null || o.ToString()==""?"0":o.ToString();
		}

		private void ShowData()
		{
			SqlCommand cmd=new SqlCommand("CG_reworkonplan_left_query",sqlConnection1);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add("@startproductionordernum",SqlDbType.NVarChar,9).Value=Condition(1);
			cmd.Parameters.Add("@endproductionordernum",SqlDbType.NVarChar,9).Value=Condition(3);
			cmd.Parameters.Add("@startrow",SqlDbType.Int).Value=int.Parse(Condition(2));
			cmd.Parameters.Add("@endrow",SqlDbType.Int).Value=int.Parse(Condition(4));
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Clearing Event keeps a stale command from being applied to the newly chosen line in
			// the detail frame.
			Session["Event"]=null;
			if(DataGridPro1.SelectedItemCount<=0)
				return;
			DataGridItem item=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()];
			// Cells 0, 1, 8 and 9 are 采购订单号, 行号, 计划单号 and 计划行号 in header order, giving e.g.
			// "P001,2,F01,5". reworkonplan_main splits this on commas, so none of the values may
			// contain a comma.
			Session["reworkonplan_leftkey"]=DataGridPro1.GetCellValue(item.Cells[0])+","+DataGridPro1.GetCellValue(item.Cells[1])+","+DataGridPro1.GetCellValue(item.Cells[8])+","+DataGridPro1.GetCellValue(item.Cells[9]);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkonplan_main","reworkonplan_main.aspx");
		}
	}
}
