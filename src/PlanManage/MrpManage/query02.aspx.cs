/*
 * Lists forecast numbers or materials within a range, and on a row click passes the chosen value
 * through the session to query03 in frame03. Page_Load picks the grid from
 * Session["query04_title"]: "销售订单" shows DataGridPro1, filled by BindPro1, and "物料编号" shows
 * DataGridPro2, filled by BindPro2. Both read the range from the string array in
 * Session["query04_data"]. Columns are built in query02_Init, and an empty table is bound on first
 * load. The selection handlers write a title and a value into the session and then submit the
 * query03 form.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CustomControl;



	public class query02 : System.Web.UI.Page
	{
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected brametra.CustomControl.DataGridPro DataGridPro2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request, postbacks included, because event
			// subscriptions do not carry over between requests.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro2.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro2_OnSelectionChanged);

			if (!Page.IsPostBack)
			{
				this.FirstBind();//首次绑定
			}
			if (Session["query04_title"]!=null && Session["query04_title"].Equals("销售订单"))
			{
				DataGridPro1.Visible=true;
				DataGridPro2.Visible=false;
				// The title is removed once used, so a later postback does not query again unless
				// a new title is stored.
				Session.Remove("query04_title");
				this.BindPro1();//绑定数据
			}
				if (Session["query04_title"]!=null && Session["query04_title"].Equals("物料编号"))
				{
					DataGridPro1.Visible=false;
					DataGridPro2.Visible=true;
					Session.Remove("query04_title");
					this.BindPro2();//绑定数据
				}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.query02_Init);

		}
		
		#endregion

		private void FirstBind()
		{
			DataTable  drTable=new DataTable();
			drTable.Columns.Add("预测单号",typeof(string));			
			// Binds a table with only the 预测单号 column, so the first grid is bound to an empty
			// result before any search.
			this.DataGridPro1.DataSource=drTable;
			this.DataGridPro1.DataBind();
		}
		
		private void BindPro1()
		{
			if (Session["query04_data"]==null)
			{
				return;
			}

			string[] tempPara=new string[2];
			// Index 0 is the start of the range and index 1 the end. The array is removed right
			// away, so it is used only once.
			tempPara[0]=((string[])Session["query04_data"])[0].Trim();
			tempPara[1]=((string[])Session["query04_data"])[1].Trim();
			Session.Remove("query04_data");

			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			conn.Open();
			// Returns distinct forecast numbers between the bounds, inclusive, for materials whose
			// 计划方法 is not MPS, sorted ascending.
			string sTextSQL = @"    
								SELECT  distinct  
											a.预测单号
											
											FROM 物料档案_控制档案 b, 
											 计划管理_供需展开 a
											 
											 WHERE (a.物料编号 = b.物料编号 ) 
											 and ((b.计划方法 <> 'MPS') 
											 AND (a.预测单号 >= @startNo ) 
											 AND (a.预测单号 <= @endNo ) 
											 AND (a.令单形态 <> '6' 
											 OR a.备注 is null 
											 OR a.备注 <> 'MRP' 
											 OR a.净需求量 <> 0  ) 
											 AND ( a.令单形态 <> '6' 
											 OR a.令单形态 = '6')) 
											 ORDER BY a.预测单号 ASC ";

			SqlCommand cmd =new SqlCommand(sTextSQL,conn);
			cmd.Parameters.Add(new SqlParameter("@startNo",tempPara[0]));
			cmd.Parameters.Add(new SqlParameter("@endNo",tempPara[1]));
			try
			{
				// If execution or binding throws, the error is swallowed, the connection is closed
				// and the grid stays as it was.
				DataGridPro1.DataSource=cmd.ExecuteReader(CommandBehavior.CloseConnection);
				this.DataGridPro1.DataBind();

			}
			catch
			{
				conn.Close();
			}

			conn.Close();
		}


		private void BindPro2()
		{
			if (Session["query04_data"]==null)
			{
				return;
			}

			string[] tempPara=new string[2];
			tempPara[0]=((string[])Session["query04_data"])[0].Trim();
			tempPara[1]=((string[])Session["query04_data"])[1].Trim();
			Session.Remove("query04_data");
			//查 计划管理_排程参数
			string yptype;
			SqlDataReader myReaders;
			//获取参数
			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

			conn.Open();
			SqlCommand cmds=new SqlCommand();
			cmds.Connection=conn;

			// The single 需求来源 value decides below whether 令单形态 '6' and '7' rows are listed. With
			// no row the user gets an alert and nothing is bound.
			cmds.CommandText ="SELECT 需求来源 FROM 计划管理_排程参数 WHERE (关键字 = '2')";
			myReaders =cmds.ExecuteReader();
			if(myReaders.Read()) {
				yptype=myReaders[0].ToString();   
			}
			else
			{
				myReaders.Close();
				conn.Close();
				JSUtil.Alert(this,"[计划管理_排程参数]取数据不成功");
				return;
			}
			myReaders.Close();
						
			// With @yptype '2', a row with 令单形态 '6' fails both halves of its OR and is dropped.
			// With '1' the same happens to '7' rows, and any other value keeps both. Each row must
			// still pass the 备注/净需求量 group.
			cmds.CommandText =
			@" 
				SELECT distinct  a.物料编号, 
					   c.物料名称 
					   
					   
									FROM 计划管理_供需展开 a,物料档案_控制档案 b, 
										 物料档案_基本档案 c
										
										 WHERE 
											 ( a.物料编号 = b.物料编号 ) 
											 and 
										     (a.物料编号 = c.物料编号)
											 and
											 ( b.计划方法 <> 'MPS') 
											 AND (
												  ( a.物料编号 >= @startNo ) 
												  AND ( a.物料编号 <= @endNo ) 
												  AND (
															a.令单形态 <> '6' 
															OR 
															a.备注 is null 
															OR 
															a.备注 <> 'MRP' 
															OR 
															a.净需求量 <> 0 
												 		)
												 AND
												 ( 
														( a.令单形态 <> '6' 
															OR 
														 (a.令单形态 = '6' AND  @yptype <> '2')
														 )
													 AND
														(a.令单形态 <> '7' 
															OR 
														 (a.令单形态 = '7' AND @yptype <> '1')
														 )
														 
												  )
												 )
			ORDER BY a.物料编号 ASC 
			
			" + "";

			cmds.Parameters.Add(new SqlParameter("@startNo",tempPara[0]));
			cmds.Parameters.Add(new SqlParameter("@endNo",tempPara[1]));
			cmds.Parameters.Add(new SqlParameter("@yptype",yptype));
			try
			{
				this.DataGridPro2.DataSource=cmds.ExecuteReader(CommandBehavior.CloseConnection);
				this.DataGridPro2.DataBind();

			}
			catch
			{
				conn.Close();
			}

			conn.Close();

		}


		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex) 
		{ 
			// Ignores clicks that leave nothing selected, then reads the first cell of the clicked
			// row.
			if(DataGridPro1.SelectedItemCount == 0)  return;
			string  strForecastNo=DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			// The value is stored under the title "订单号码", and then the form in frame03 is
			// submitted.
			Session.Add("query03_title","订单号码");
			Session.Add("query03_ForecastNo",strForecastNo);
			JSUtil.SubmitForm(this,"top.frames['frame03'].query03"); 
		
		}

		private void DataGridPro2_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex) 
		{ 
				if(DataGridPro2.SelectedItemCount == 0)  return;
				string strMaterId =DataGridPro1.GetCellValue(
					DataGridPro2.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
				// The hand-over is the same, using the title "物料编号" and the material number from
				// the clicked row of the second grid.
				Session.Add("query03_title","物料编号");
				Session.Add("query03_MaterId",strMaterId);
				JSUtil.SubmitForm(this,"top.frames['frame03'].query03"); 
		}


		/// <summary>
		/// Runs at Init on every request, so the grids have their bound columns before Load binds
		/// data. Each DataField must match a column name returned by the queries or FirstBind.
		/// </summary>
		private void query02_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.DisplayArrowMark=true;
			this.DataGridPro1.Top=50;
			this.DataGridPro1.Height=0;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Bottom;
			BoundColumn  bc1= new BoundColumn();
			bc1.HeaderText="预测单号";
			bc1.DataField="预测单号";
			DataGridPro1.theDataGrid.Columns.Add(bc1);//建立动态列


			this.DataGridPro2.DisplayArrowMark=true;
			this.DataGridPro2.Top=50;
			this.DataGridPro2.Height=0;
			this.DataGridPro2.Align=DataGridPro.GridAlign.Bottom;
			BoundColumn  bc2= new BoundColumn();
			bc2.HeaderText="物料编号";
			bc2.DataField="物料编号";
			BoundColumn  bc3= new BoundColumn();
			bc3.HeaderText="物料名称";
			bc3.DataField="物料名称";
			DataGridPro2.theDataGrid.Columns.Add(bc2);
			DataGridPro2.theDataGrid.Columns.Add(bc3);


		}


	}
}
