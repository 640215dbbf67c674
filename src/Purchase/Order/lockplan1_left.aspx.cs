/*
 * List page of a frameset for locking plan rows. Query bounds arrive once through
 * Session["myQueryCondition1".."4"], are kept in ViewState and passed to the
 * CG_lockplan1_left_query procedure that fills the grid. Selecting a row builds a 10-item key in
 * Session and submits lockplan1_main; Event Update with mycrdqty and myupdatedata makes this page
 * write the remaining quantity back and set state L on the matching 计划管理_供需主表 row.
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
	/// lockplan1_left 的摘要说明：锁定计划的列表页。lockplan1_query 以 Session["myQueryCondition1".."4"]
	/// （起始单号、起始行号、截止单号、截止行号）给出范围，本页以 CG_lockplan1_left_query 列出其中还没有锁定的计划行。
	/// 选中一行时把它的键放进 Session["lockplan1_leftkey"]（顺序同 editpurchase1_left）并提交 lockplan1_main；
	/// lockplan1_main 保存后以 Event "Update"、Session["mycrdqty"] 和 ["myupdatedata"] 提交本页：
	/// 该行的修改计划量改为余下的数量，状态改为 L（锁定，锁定计划审核审核它，锁定计划修改列出它）。
	/// </summary>
	public class lockplan1_left : System.Web.UI.Page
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
			// All four bounds must be present; they move from Session to ViewState so later
			// postbacks reuse them.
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
			// Events are handled after the list is shown, so Update rebinds once more after its
			// write.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						Session.Remove("Event");
						ShowData();
						break;
					case "Update":
						Session.Remove("Event");
						LockRow(double.Parse(Session["mycrdqty"].ToString()),(string[])Session["myupdatedata"]);
						Session.Remove("mycrdqty");
						Session.Remove("myupdatedata");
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
			this.Init += new System.EventHandler(this.lockplan1_left_Init);
		}
		#endregion

		private void lockplan1_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			foreach(string strHeader in new string[]{"销售订单号","行号","物料编号","未规划数量","预交日期","计划员","仓库编号","供需日期","优先级别","审核单号","审核行号","低位代码"})
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeader;
				bc.DataField=strHeader;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		private string Condition(int i)
		{
			object o=this.ViewState["myQueryCondition"+i];
			// Missing or blank bounds become "0", which is what the procedure and short.Parse
			// receive.
			return o==null || o.ToString()==""?"0":o.ToString();
		}

		private void ShowData()
		{
			SqlCommand cmd=new SqlCommand("CG_lockplan1_left_query",sqlConnection1);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add("@startdocno",SqlDbType.NVarChar,9).Value=Condition(1);
			cmd.Parameters.Add("@enddocno",SqlDbType.NVarChar,9).Value=Condition(3);
			// Row bounds must parse as 16-bit integers; other text throws here.
			cmd.Parameters.Add("@startrow",SqlDbType.SmallInt).Value=short.Parse(Condition(2));
			cmd.Parameters.Add("@endrow",SqlDbType.SmallInt).Value=short.Parse(Condition(4));
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Clears any pending Event before the selection is passed on.
			Session["Event"]=null;
			if(DataGridPro1.SelectedItemCount<=0)
				return;
			DataGridItem item=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()];
			string[] key=new string[10];
			// Maps grid cells to key order: key[0] 物料编号 (cell 2), key[1] 仓库编号, key[2] 供需日期, key[3]
			// 优先级别, key[4] 销售订单号 (cell 0), key[5] 行号, key[6] 审核单号, key[7] 审核行号, key[8] 低位代码,
			// key[9] 未规划数量 (cell 3).
			int[] cells={2,6,7,8,0,1,9,10,11,3};
			for(int k=0;k<10;k++)
				key[k]=DataGridPro1.GetCellValue(item.Cells[cells[k]]);
			Session["lockplan1_leftkey"]=key;
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan1_main","lockplan1_main.aspx");
		}

		//余下的数量写回，并锁定该行
		private void LockRow(double dQty,string[] key)
		{
			SqlCommand cmd=new SqlCommand("update 计划管理_供需主表 set 修改计划量=@qty,状态='L' where 物料编号=@p0 and 仓库编号=@p1 and 供需日期=@p2 and 优先级别=@p3 and 预测单号=@p4 and 预测行号=@p5 and 审核单号=@p6 and 审核行号=@p7",sqlConnection1);
			// Only the first eight key items form the match, with key[4] and key[5] compared to
			// 预测单号 and 预测行号; these parameters are added untyped, so their type is inferred from
			// the string values.
			cmd.Parameters.Add("@qty",SqlDbType.Real).Value=dQty;
			for(int j=0;j<8;j++)
				cmd.Parameters.Add("@p"+j,key[j]);
			sqlConnection1.Open();
			cmd.ExecuteNonQuery();
			sqlConnection1.Close();
		}
	}
}
