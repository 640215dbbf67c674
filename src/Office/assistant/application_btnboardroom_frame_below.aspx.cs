/*
 * Shows, in a grid, the distinct rows from three joined tables whose end time has not passed,
 * limited to the names passed in the Event query value. During Init the grid gets seven bound
 * columns. During Load the query value is quoted into a list, ShowAll builds and runs the SELECT,
 * and ShowDataGrid binds and styles the result. The column list is written out twice, and each
 * result column name must match a bound column's DataField or binding cannot find that field.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	

	/// <summary>
	/// application_btnboardroom_frame_below 的摘要说明。
	/// </summary>
	public class application_btnboardroom_frame_below : System.Web.UI.Page
	{
		

		protected DataTable DTable=new DataTable();


		protected string[] strShowFields;


		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString()!="")
			{

				// Quotes are doubled before each comma becomes quote-comma-quote, so the added
				// quotes stay single. For example, Event A,B'C becomes A','B''C, which reads as
				// ('A','B''C') once the query wraps it.
				ViewState["会议室名称"]=Request.QueryString["Event"].ToString().Replace("'","''").Replace(",","','");
				ShowAll();
			}

		}



		private void ShowAll()
		{
			
			strShowFields=new string[7];
			// The joined tables share this column, so it is qualified here and aliased back to the
			// plain name that the bound column expects.
			strShowFields[0]="协同办公_会议室预定.会议室编号 as 会议室编号";
			strShowFields[1]="申请人";
      			strShowFields[2]="申请时间";
			strShowFields[3]="申请部门";
			strShowFields[4]="起始时间";
			strShowFields[5]="结束时间";
			strShowFields[6]="审批否";
			


			string strSelect="select distinct "+strShowFields[0];
			for (int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				strSelect=strSelect+","+strShowFields[i];
			}

			strSelect+= "  from  协同办公_事务申请,协同办公_会议室预定 ,协同办公_会议室表 where  ";
			strSelect+=" 协同办公_事务申请.申请序号=协同办公_会议室预定.申请序号 ";
			// Rows that ended before now are left out, and the time is written in the server's
			// current culture format.
			strSelect+=string.Format("  and 协同办公_会议室预定.结束时间>='{0}'",DateTime.Now.ToString());
			strSelect+=" and 协同办公_事务申请.审批否<>'1' and 协同办公_事务申请.登记否<>'1' ";
			strSelect+=" and 协同办公_会议室表.会议室编号=协同办公_会议室预定.会议室编号 ";


			if(ViewState["会议室名称"]!=null)
			{
				strSelect+=string.Format(" and 协同办公_会议室表.名称 in ('{0}')",ViewState["会议室名称"].ToString());
			}

			DBZenberia mydbZenberia=new DBZenberia();
			
			// The result is stored under this table name and is read back by the same name below.
			mydbZenberia.ExecuteSelectCommand(strSelect,"协同办公_用品类别");


			this.ShowDataGrid(mydbZenberia.theDataSet.Tables["协同办公_用品类别"]);
		}


		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;

			DataGridPro1.DataBind();
			// Cells exist only after DataBind, so styling must follow it and is applied again on
			// every bind.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");

					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("CURSOR","hand");
				}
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
			this.Init += new System.EventHandler(this.application_btnboardroom_frame_below_Init);
		}
		#endregion


		private void application_btnboardroom_frame_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="100,100,100,100,100,100,100,100";

			
			strShowFields=new string[7];
			strShowFields[0]="会议室编号";
			strShowFields[1]="申请人";
      strShowFields[2]="申请时间";
			strShowFields[3]="申请部门";
			strShowFields[4]="起始时间";
			strShowFields[5]="结束时间";
			strShowFields[6]="审批否";


      		BoundColumn mybound;
			for (int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				mybound=new BoundColumn();
				mybound.HeaderText=strShowFields[i];
				mybound.DataField=strShowFields[i];

				DataGridPro1.theDataGrid.Columns.Add(mybound);
			}


		}

	}
}
