/*
 * Lists rows joined from three tables whose end time has not passed, limited to the names in the
 * Event query value, in a seven-column grid. Init adds bound columns named after the output
 * columns of ShowAll's SELECT. Load quotes the query value and, only when it is non-empty, runs
 * the query and binds the rows. Without an Event value the grid keeps its columns but shows no
 * data.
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
	/// application_btnboardroom_frame_main 的摘要说明。
	/// </summary>
	public class application_btnboardroom_frame_main : System.Web.UI.Page
	{
		
		protected DataTable DTable=new DataTable();


		protected string[] ShowField;


		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Request.QueryString["Event"]!=null && Request.QueryString["Event"].ToString()!="")
			{
				// This uses the same quoting as the other grid page: Event A,B becomes A','B, and
				// the query reads it as ('A','B').
				ViewState["会议室名称"]=Request.QueryString["Event"].ToString().Replace("'","''").Replace(",","','");
				ShowAll();
			}

		}


		private void ShowAll()
		{
			// These output columns come back under their unqualified names, and those names must
			// equal the DataField values set in Init.
			string strSelect=" select  B.会议室编号 ,A.经办人,A.登记时间,A.部门,A.申请序号,B.起始时间,B.结束时间";
			strSelect+=" from 协同办公_事务登记 as A,协同办公_会议室登记 as B,协同办公_会议室表  where ";
			strSelect+="A.登记序号 = B.序号 ";
			if(ViewState["会议室名称"]!=null)
			{
				strSelect+=string.Format(" and 协同办公_会议室表.名称 in ('{0}')",ViewState["会议室名称"].ToString());
			}
			strSelect+=string.Format("and B.结束时间>='{0}'",DateTime.Now.ToString());
			strSelect+=" and 协同办公_会议室表.会议室编号=B.会议室编号 ";
			DBZenberia mydbZenberia=new DBZenberia();
			mydbZenberia.ExecuteSelectCommand(strSelect,"协同办公_会议室登记");

			this.ShowDataGrid(mydbZenberia.theDataSet.Tables["协同办公_会议室登记"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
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
			// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
			// columns are added on every request before Load binds data.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.application_btnboardroom_frame_main_Init);
		}
		#endregion

		private void application_btnboardroom_frame_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="100,100,100,100,100,100,100";

			
			ShowField=new string[7];
			ShowField[0]="会议室编号";
			ShowField[1]="经办人";
			ShowField[2]="登记时间";
			ShowField[3]="部门";
			ShowField[4]="申请序号";
			ShowField[5]="起始时间";
			ShowField[6]="结束时间";

		BoundColumn mybound;
			for (int i=0;i<=ShowField.GetUpperBound(0);i++)
			{
				mybound=new BoundColumn();
				mybound.HeaderText=ShowField[i];
				mybound.DataField=ShowField[i];
				
				DataGridPro1.theDataGrid.Columns.Add(mybound);
			}


		}

	}
}
