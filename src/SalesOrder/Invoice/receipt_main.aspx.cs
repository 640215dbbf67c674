/*
 * Lets the signed-in user mark their own unreceipted shipments as signed back. On the first load
 * the grid is bound empty with its column layout; a date range handed over in Session then fills
 * it with matching shipments, and the range is kept in ViewState. The Edit event enables the
 * checkbox column, and each click posts back and records its row in ViewState as CheckedRow{i}.
 * The Save event writes 回执记录 = 'Y' for every recorded row, clears the marks and runs the same
 * query again.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	using brametra.CustomControl;

	/// <summary>
	///		receipt_main 的摘要说明。
	/// </summary>
	public class receipt_main : System.Web.UI.Page
	{
		/// <summary>
		/// Opened and closed only inside SaveData.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.DataTable theDTable=new DataTable();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here


			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}


			// The grid's checkboxes are built by a template, so CheckedChanged must be hooked
			// again on each postback, during Load, before postback events are raised.
			if(!IsPostBack)
			{
				DataGridPro_Init();
			}
			else
			{
				AttatchCheckBoxEvent();
			}


			// The range is used once from Session, then kept in ViewState so Save can repeat the
			// same query.
			if(Session["CancelDateQuery1"]!=null && Session["CancelDateQuery2"]!=null)
			{
				ShowQueryResult(Session["CancelDateQuery1"].ToString(),Session["CancelDateQuery2"].ToString());
				ViewState["CancelDateQuery1"]=Session["CancelDateQuery1"];
				ViewState["CancelDateQuery2"]=Session["CancelDateQuery2"];
				Session["CancelDateQuery1"]=null;
				Session["CancelDateQuery2"]=null;
			}


			EventDealWith();
		}

		#region event 处理
		private void EventDealWith()
		{
			if(Request.QueryString["Event"] != null)
			{
				//跳转事件处理
				switch(Request.QueryString["Event"].ToString())
				{
					case "Edit":
						JSUtil.ExecuteBlock(this,"receipt_main.action=\"receipt_main.aspx\"");
						CheckBoxEnabled();
						
						break;
					case "Save":
						JSUtil.ExecuteBlock(this,"receipt_main.action=\"receipt_main.aspx\"");	
						if(!InspectStatus())	// 检查是否修改　or 需要保存数据
							return ;
						if(SaveData())
						{
							Viewstate_Clear();
							DataGridPro_Init();
							// Grid rows exist only after ShowQueryResult has run, and that path
							// also stored the range in ViewState.
							ShowQueryResult(ViewState["CancelDateQuery1"].ToString(),ViewState["CancelDateQuery2"].ToString());
						}
						break;
					default:
						break;
				}
			}
		}

		private void CheckBoxEnabled()
		{
			CheckBox ckSet;
			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				// Cell 4 is the template column added at index 4 in receipt_main_Init; Controls[0]
				// is the checkbox TemplateCheckBox creates.
				ckSet = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[4].Controls[0];
				ckSet.Enabled = true;
			}
		}

		private bool InspectStatus()
		{
			// Row 0's checkbox stands for the grid's edit state; with no rows there is nothing to save.
			if(DataGridPro1.theDataGrid.Items.Count == 0)
				return false;
			CheckBox ckSet = (CheckBox)DataGridPro1.theDataGrid.Items[0].Cells[4].Controls[0];
			if(!ckSet.Enabled)
			{
				JSUtil.Alert(this,"请在修改的时候进行保存！");
				return false;
			}

			return true ;
		}
		#endregion

		#region 数据库操作
		/// <summary>
		/// Selects this user's shipments dated between the two bounds inclusive, with sales type
		/// beginning with 'O', 交易格式 '1' and 回执记录 not 'Y'. The date is shown as year-month-day
		/// without zero padding. Single quotes in the inputs are doubled before being put into the
		/// SQL text.
		/// </summary>
		private void ShowQueryResult(string strDate1,string strDate2)
		{
			string strSql= "select";
			strSql += "    销售订单_出货主表.出货单号 ,";
			strSql += "    出货日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
			strSql += "+'-'+";
			strSql += "    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) "; 
			strSql += "+'-'+";	
			strSql += "    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
			strSql += "    销售订单_出货主表.客户编号 ,";
			strSql += "    基础信息_客户档案.客户名称 ,";
			strSql += "    销售订单_出货主表.回执记录 AS 签回否 ";
			strSql += "    FROM   销售订单_出货主表, 基础信息_客户档案";
			strSql += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  ";
			strSql += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSql += "    ( 销售订单_出货主表.交易格式 = '1' ) AND ";
			strSql += "    ( 销售订单_出货主表.回执记录 <> 'Y' ) AND ";
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 >='{0} ') AND ",strDate1.Replace("'","''"));
			strSql += string.Format(" ( 销售订单_出货主表.单据日期 <='{0} ') AND ",strDate2.Replace("'","''"));
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  ",Session["uid"].ToString().Replace("'","''"));

			DBZenberia hx=new DBZenberia();
			int rowsAffected = 0;
			try
			{
				rowsAffected = hx.ExecuteSelectCommand(strSql,"销售订单_出货主表");
			}
			catch(Exception)
			{
			}

			// A failing or empty query leaves rowsAffected at 0, and the grid keeps whatever it
			// already shows.
			if(rowsAffected < 1)
			{
				return;
			}

			DataTable theQueryDTable=hx.theDataSet.Tables["销售订单_出货主表"];
			ShowDataGrid(theQueryDTable);

		}

		/// <summary>
		/// Clears the marks for the current row indexes before the grid is rebound, so the marks do
		/// not attach to the new rows.
		/// </summary>
		private void Viewstate_Clear()
		{
			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				ViewState[string.Format("CheckedRow{0}",i.ToString())] = null;
			}
		}

		/// <summary>
		/// Updates each marked row by its shipment number from cell 0 and logs each update. On the
		/// first failure it alerts, closes the connection and returns false; updates already run
		/// are not undone.
		/// </summary>
		private bool SaveData()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();

			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				// A mark of "Yes" means checked, and an empty string means unchecked.
				if(ViewState[string.Format("CheckedRow{0}",i.ToString())] != null && ViewState[string.Format("CheckedRow{0}",i.ToString())].ToString() != "")
				{
					cmd.CommandText = "update  销售订单_出货主表  set 回执记录='Y' where 出货单号=@出货单号 ";
					cmd.Parameters.Clear();
					cmd.Parameters.Add("@出货单号",DataGridPro1.theDataGrid.Items[i].Cells[0].Text);
					try
					{
						cmd.ExecuteNonQuery();
						DBUtil.WriteLog(Session["uid"].ToString(),
							Request.UserHostAddress,
							280,
							null,						
							"修改表“销售订单_出货主表”中记录成功！");
					}
					catch(Exception exc)
					{
						JSUtil.Alert(this,"更新数据库出错！原因为：" + exc.Message.ToString());		
						sqlConnection1.Close();
						return false;
					}

				}
			}

			sqlConnection1.Close();
			return true;
		}

		#endregion

		#region DataGridPro1 相关
		private void DataGridPro_Init()
		{
			// "top 0" returns the columns with no rows, so the grid can render its headers before
			// any query runs.
			string strSql = "select top 0";
			strSql += "    销售订单_出货主表.出货单号 ,";
			strSql += " \t销售订单_出货主表.单据日期 AS 出货日期 ,";
			strSql += " \t销售订单_出货主表.客户编号 ,";
			strSql += " \t基础信息_客户档案.客户名称 ,";
			strSql += " \t销售订单_出货主表.回执记录 AS 签回否  ";
			strSql += "    FROM  销售订单_出货主表,基础信息_客户档案 ";
			strSql += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 )  ";

			DBZenberia hx=new DBZenberia();
			try
			{
				hx.ExecuteSelectCommand(strSql,"销售订单_出货主表");
			}
			catch(Exception)
			{
			}
			
			
			theDTable = hx.theDataSet.Tables["销售订单_出货主表"];
			ShowDataGrid(theDTable);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource= DT;
			DataGridPro1.DataBind();

			// Sets a fixed height of 22 on each bound row.
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height= Unit.Parse("22");
			}
		}

		private void AttatchCheckBoxEvent()
		{
			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				CheckBox ckSet = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[4].Controls[0];
				ckSet.CheckedChanged += new EventHandler(this.Check_Clicked);
			}
		}

		/// <summary>
		/// Finds the row through the checkbox's parent's parent (cell, then grid item), then
		/// records "Yes" or an empty string under that row's CheckedRow key.
		/// </summary>
		private void Check_Clicked(object sender, EventArgs e)
		{
			CheckBox ckSet = (CheckBox)sender;

			DataGridItem di = (DataGridItem) ckSet.Parent.Parent; 
			int row = di.ItemIndex;

			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{	
				if(i == row)
				{										
					if(ckSet.Checked)
					{
						//保存
						ViewState.Add(string.Format("{0}","CheckedRow"+i.ToString()),"Yes");
					}
					else
					{
						//去除
						ViewState.Add(string.Format("{0}","CheckedRow"+i.ToString()),"");
					}

				}
			}
		}

		/// <summary>
		/// Checkboxes start disabled until the Edit event enables them; AutoPostBack makes each
		/// click post back so Check_Clicked can record it.
		/// </summary>
		public class TemplateCheckBox: ITemplate
		{
			public CheckBox ckSet;
			
			public void InstantiateIn(Control container) 
			{
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				ckSet.Enabled = false;
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);
			}
		}
		
		#endregion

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
			this.Init += new System.EventHandler(this.receipt_main_Init);

		}
		#endregion

		/// <summary>
		/// Rebuilt on every request: four bound columns whose DataField must equal the column names
		/// the SQL returns, plus the checkbox column at index 4, matching the five widths set here.
		/// </summary>
		private void receipt_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="100,100,100,300,50";
			DataGridPro1.Align=DataGridPro.GridAlign.Full;

			string[] Column	= {"出货单号","出货日期","客户编号","客户名称"};				   
			for(int i=0;i<=Column.GetUpperBound(0);i++)
			{
				BoundColumn boundcolumn = new BoundColumn();
				boundcolumn.HeaderText = Column[i];
				boundcolumn.DataField = Column[i];
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}

			TemplateColumn tmColumn = new TemplateColumn();
			tmColumn.HeaderText = "签回否";
			tmColumn.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(4,tmColumn);
		}
	}
}
