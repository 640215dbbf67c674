/*
 * Same list-and-select page as lockplan_left, but filtered by a material number range from
 * Session["arrPara"], with the material number as the first column. Without a stored range nothing
 * is bound. Selecting a row copies it into Session and submits lockplan_mainstuffclassify in the
 * frame_main frame.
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
	/// lockplan_leftstuffclassify 的摘要说明。
	/// </summary>
	public class lockplan_leftstuffclassify : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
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
				// Index 0 is the start material and index 1 the end; an empty start leaves only
				// the upper bound. Both bounds are inclusive: with start M100 and end M200, M100
				// and M200 themselves are listed.
				if (((string[])Session["arrPara"])[0]=="")
				{
					cmd.CommandText="select 物料编号,预测单号,预测行号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (物料编号<=@stuff2)";
					cmd.Parameters.AddWithValue("@stuff2",((string[])Session["arrPara"])[1]);
				}
				else
				{
					cmd.CommandText="select 物料编号,预测单号,预测行号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (物料编号>=@stuff1 and 物料编号<=@stuff2)" ;
					cmd.Parameters.AddWithValue("@stuff1",((string[])Session["arrPara"])[0]);
					cmd.Parameters.AddWithValue("@stuff2",((string[])Session["arrPara"])[1]);
				}
			}
			else
			{
				// With no range stored, the method returns before the connection is opened,
				// leaving the grid unbound.
				return;
			}

			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();	
			dreader=cmd.ExecuteReader();
			// DataBind reads the rows before the reader and connection are closed.
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is removed and no form is submitted.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				return;
			}

			string[] arstrRecord;
			int n=DataGridPro1.GetFirstSelectedItemIndex();
			// Cells are copied in column order: material, order number, line number, quantity.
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
				// The row is stored under two keys, then the lockplan_mainstuffclassify form in
				// frame_main is submitted.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_mainstuffclassify");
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

			// The handler is reattached on every request, and multi-selection is switched off.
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
				// A "yes" flag forces one rebind, even on a postback, and is removed at once.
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
			this.Init += new System.EventHandler(this.lockplan_leftstuffclassify_Init);

		}
		#endregion

		private void lockplan_leftstuffclassify_Init(object sender, System.EventArgs e)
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


			// Columns are rebuilt on every request. Indexes 1 and 2 get the order number and line
			// number headers, while 0 and 3 use their field names.
			for (int i = 0; i < 4 ; i++)
			{

				string[] arr_strRuleField =  new string[]{
														 "物料编号",
														 "预测单号",
														 "预测行号",
														 "修改计划量"
													 };
				BoundColumn bcTemp = new BoundColumn();

				
				if (i == 1)
				{
					bcTemp.HeaderText = "销售订单号码";
				}
				else
				{
					if (i == 2)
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
				// Ends up as the material number field after each pass.
				Session.Add("KeyField",arr_strRuleField[0]);

			}
		}
	}
}
