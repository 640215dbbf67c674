/*
 * Lists distinct 品种编号 values from 计划管理_品种结构 in a one-column grid headed 母件编号, and reports the
 * clicked value to the item03 page in frame03. Each load checks session slots in a fixed order and
 * acts only on the first one present. A start/end range in materid_item0401 filters the list. A
 * Delete command in EventArgs_item01 is consumed and nothing else happens. SelectFrame02 set to
 * CONFIRM lists every value. A selection writes the id to idselected_item03 and then submits
 * item03, which reads it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using brametra.CommonUtility;

namespace brametra.PlanManage.MpsParameter
{
	//品种表(计划管理_品种结构)
	public class item02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 列表菜单 4-1
			// The handler is attached on every load, postbacks included, because event
			// subscriptions are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			#endregion

			if(!IsPostBack)
			{
				VirtualBind();
			}
			if(Session["materid_item0401"] != null)
			{
				// Expects a two-element array: index 0 is the start id and index 1 the end id. The
				// slot is cleared before binding, so the filter runs only once.
				string[] strId = (string[]) Session["materid_item0401"];
				Session["materid_item0401"] = null;
				BindData(strId[0], strId[1]);
			}
			else if(Session["EventArgs_item01"] != null && Session["EventArgs_item01"].Equals("Delete"))
			{
				Session["EventArgs_item01"] = null;
				return;
			}
			else if(Session["SelectFrame02"] != null && Session["SelectFrame02"].Equals("CONFIRM"))
			{
				Session["SelectFrame02"] = null;
				Select();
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
		#endregion

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.item02_Init);
		}

		//virtualBind
		private void VirtualBind()
		{
			DataTable theDataSet = new DataTable();

			theDataSet.Columns.Add("品种编号",typeof(string));

			DataGridPro1.DataSource = theDataSet;
			DataGridPro1.DataBind();
		}

		//按起始和结束母件编号查找相应品种记录
		private void BindData(string StartId, string EndId)
		{
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand("SELECT DISTINCT 品种编号 FROM 计划管理_品种结构 " + 
				"WHERE 品种编号 BETWEEN @StartId AND @EndId", myConnection);
			// BETWEEN includes both ends, so A01 to A05 also lists A01 and A05. A null bound
			// becomes DBNull, and the comparison then matches no rows.
			myCommand.Parameters.Add(new SqlParameter("@StartId", StartId == null ? (object)DBNull.Value : StartId));
			myCommand.Parameters.Add(new SqlParameter("@EndId", EndId == null ? (object)DBNull.Value : EndId));

			myConnection.Open();
			try
			{
				// CloseConnection makes the reader close the connection when the reader closes.
				// Rows come back in no guaranteed order, unlike in Select.
				DataGridPro1.DataSource =myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "取数据不成功\n" + ex.ToString());
			}
			myConnection.Close();
		}

		//查询全部品种记录
		private void Select()
		{
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand("SELECT DISTINCT 品种编号 FROM 计划管理_品种结构 ORDER BY  品种编号" , myConnection);

			myConnection.Open();
			try
			{
				DataGridPro1.DataSource =myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "取数据不成功\n" + ex.ToString());
			}
			myConnection.Close();
		}

		//选择品种记录
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// A click that leaves nothing selected sends nothing to frame03.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				return;
			}

			// The clicked index counts across pages, so it is reduced to a row on the current
			// page: with PageSize 10, index 23 reads item 3.
			string Id = DataGridPro1.GetCellValue( ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro1.theDataGrid.PageSize]).Cells[0] );
			this.ViewState.Add("ChooseId", Id);					//将所选品种保存

			Session.Add("idselected_item03", Id);
			JSUtil.SubmitForm(this, "top.frames['frame03'].item03");
		}

		private void item02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			BoundColumn columnField;
			columnField = new BoundColumn();
			columnField.HeaderText = "母件编号";
			columnField.DataField = "品种编号";
			DataGridPro1.theDataGrid.Columns.Add(columnField);
		}
	}
}
