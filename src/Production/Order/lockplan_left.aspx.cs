/*
 * Lists plan rows whose 类型 is 0 or 2 and whose 修改计划量 is above '0', narrowed by the order range
 * that lockplan_choose stores in Session["arrPara"]. Init builds the four grid columns on every
 * request. Load binds data on the first load or when Session["Renew_DataGridPro"] is "yes".
 * Selecting a row copies its cells into Session and submits the form in the frame_main frame.
 */
using System;
using System.Data.SqlClient; 
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	/// <summary>
	/// lockplan_left 的摘要说明。
	/// </summary>
	public class lockplan_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened only around the reader in ShowAllPlan and closed once the grid is bound.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        
		/// <summary>
		///  显示记录
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// 显示所有lockplan
		/// </summary>
		private void ShowAllPlan()
		{
            SqlCommand cmd=new SqlCommand();
            SqlDataReader dreader;
			if (Session["arrPara"]!=null)
			{
				if (((string[])Session["arrPara"])[0]=="")
				{
					cmd.CommandText="select 预测单号,预测行号,物料编号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (预测单号<@sale2 or (预测单号=@sale2 and 预测行号<=@seq2))";
					cmd.Parameters.AddWithValue("@sale2",((string[])Session["arrPara"])[2]);
					cmd.Parameters.AddWithValue("@seq2",((string[])Session["arrPara"])[3]);
				}
				else
				{
					cmd.CommandText="select 预测单号,预测行号,物料编号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (预测单号>@sale1 or (预测单号=@sale1 and 预测行号>=@seq1)) and (预测单号<@sale2 or (预测单号=@sale2 and 预测行号<=@seq2))";
					cmd.Parameters.AddWithValue("@sale1",((string[])Session["arrPara"])[0]);
					cmd.Parameters.AddWithValue("@seq1",((string[])Session["arrPara"])[1]);
					cmd.Parameters.AddWithValue("@sale2",((string[])Session["arrPara"])[2]);
					cmd.Parameters.AddWithValue("@seq2",((string[])Session["arrPara"])[3]);
				}
			}
			else
			{
				// Without a stored range, every qualifying row is listed.
				cmd.CommandText="select 预测单号,预测行号,物料编号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0'";
			}

			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();	
			dreader=cmd.ExecuteReader();
			// DataBind consumes the reader before it is closed.
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is removed and nothing is submitted.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				return;
			}

			string[] arstrRecord;
			int n=DataGridPro1.GetFirstSelectedItemIndex();
			// One entry per grid column, in column order (order number, line number, material,
			// quantity), taken from the cell text of the first selected row.
			arstrRecord = new string[DataGridPro1.theDataGrid.Columns.Count];
			if(n >= 0)
			{
				for (int x=0;x<DataGridPro1.theDataGrid.Columns.Count;x++)
				{
					arstrRecord[x]=DataGridPro1.theDataGrid.Items[n].Cells[x].Text.Trim();					
				}

				//供跳转查询编辑明细模块用
				Session.Add("DataGridSelection", arstrRecord);
				Session.Add("DataGridSelection_editplan_top", arstrRecord);
				// The row is stored under two keys, then the lockplan_main form in frame_main is
				// submitted.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_main");
			}		
		}

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in uid are sent to the login page.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath.ToString() + "/PleaseLogin.aspx");
				Response.End();			
			}

			// The selection handler is attached on every request, postbacks included, and only one
			// row can be selected at a time.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.bAllowMultiSelection = false;

			if (!IsPostBack)
			{
				//初始化编辑权限
				
				ViewState.Add("Currentiy_UserID",Session["uid"].ToString().Trim());

				ShowAllPlan();
			}
			//处理编辑模式切换控件的问题
			if (Session["Renew_DataGridPro"] != null)
			{
				// A "yes" flag forces a rebind even on a postback; it is removed first so it
				// triggers a single refresh.
				if (Session["Renew_DataGridPro"].ToString() == "yes")
				{
					Session.Remove("Renew_DataGridPro");
					ShowAllPlan();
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
			this.Init += new System.EventHandler(this.lockplan_left_Init);

		}
		#endregion

		private void lockplan_left_Init(object sender, System.EventArgs e)
		{

			// Old grid-related Session keys are cleared only on the first request.
			if (!IsPostBack)
			{
				//清楚历史session
				Session.Remove("location");
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				//初始化Datagrid
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}


			// Columns are added on every request before Load. Their DataField names match the
			// SELECT columns in ShowAllPlan, and the first two get their own headers.
			for (int i = 0; i < 4 ; i++)
			{

				string[] arr_strRuleField =  new string[]{
														 "预测单号",
														 "预测行号",
														 "物料编号",
														 "修改计划量"
													 };
				BoundColumn bcTemp = new BoundColumn();

				if (i == 0)
				{
					bcTemp.HeaderText = "销售订单号码";
				}
				else
				{
					if (i == 1)
					{
						bcTemp.HeaderText = "销售订单行号";
					}
					else
					{
						bcTemp.HeaderText = arr_strRuleField[i];
					}
				}


				

				bcTemp.DataField = arr_strRuleField[i];

				DataGridPro1.theDataGrid.Columns.Add(bcTemp);
				// Rewritten with the same first field name on each pass.
				Session.Add("KeyField",arr_strRuleField[0]);

			}
		}
	}
}
