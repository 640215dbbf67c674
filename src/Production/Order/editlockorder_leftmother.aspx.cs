/*
 * Lists locked parent-part order lines in a single-select grid and passes the selected line to the
 * main frame. Init adds the four columns on every request and, on first load, drops any earlier
 * selection. Page_Load attaches the selection handler and fills the grid from the TJ range on
 * first load only. The handler copies every cell of the selected row into
 * Session["DataGridSelection"] in column order and submits the form named by strMainForm.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	/// <summary>
	/// editlockorder_leftmother: 锁定订单维护的锁定订单列表（母件修改）。editlockorder_top 以
	/// ?TJ=起始单号,结束单号, 打开它；选中一行时把该行（生产订单号,行号,物料编号,生产数量）放入
	/// Session["DataGridSelection"]，提交主框的 editlockorder_mother。
	/// </summary>
	public class editlockorder_leftmother : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>选中行交给的主框表单</summary>
		protected string strMainForm="editlockorder_mother";

		private void ShowAllOrder()
		{
			// TJ is split on commas: "A,B," gives {"A","B",""}, so index 0 is the start and index
			// 1 the end. Without TJ, the array holds a single empty string.
			string[] arrTJ=(Request.QueryString["TJ"]==null ? "" : Request.QueryString["TJ"]).Split(',');
			SqlCommand cmd=new SqlCommand();
			// Only 类型 'C' or 'M' rows are listed. The upper bound always applies, and the lower
			// bound only when a start was given.
			cmd.CommandText="select 生产订单号,行号,物料编号,生产数量 from 生产控制_锁定母件 where (类型='C' or 类型='M') and 生产订单号<=@no2";
			if(arrTJ[0]!="")
			{
				cmd.CommandText+=" and 生产订单号>=@no1";
				cmd.Parameters.AddWithValue("@no1",arrTJ[0]);
			}
			cmd.CommandText+=" order by 生产订单号 ASC,行号 ASC";
			// With no second TJ item, @no2 is an empty string, which no non-empty order number
			// satisfies.
			cmd.Parameters.AddWithValue("@no2",arrTJ.Length>1 ? arrTJ[1] : "");
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
			dreader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Clearing the selection removes the stored row instead of keeping the old one, and
			// the main frame is not submitted.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				return;
			}
			int n=DataGridPro1.GetFirstSelectedItemIndex();
			if(n >= 0)
			{
				// The array has one entry per column, in Init's order: order number, line number,
				// material number, quantity.
				string[] arstrRecord=new string[DataGridPro1.theDataGrid.Columns.Count];
				for (int x=0;x<DataGridPro1.theDataGrid.Columns.Count;x++)
				{
					arstrRecord[x]=DataGridPro1.theDataGrid.Items[n].Cells[x].Text.Trim();
				}
				Session["DataGridSelection"]=arstrRecord;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"]."+strMainForm);
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath.ToString() + "/PleaseLogin.aspx");
				Response.End();
			}
			// The handler is attached on every request, because handlers added in code are not
			// kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.bAllowMultiSelection = false;
			if (!IsPostBack)
			{
				ShowAllOrder();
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
			this.Init += new System.EventHandler(this.editlockorder_leftmother_Init);
		}
		#endregion

		/// <summary>每次请求都加上列（列序与查询相同）</summary>
		private void editlockorder_leftmother_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// On first load, an earlier selection is dropped so only a row chosen in this grid
				// is stored.
				Session.Remove("DataGridSelection");
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			string[] arrField=new string[]{"生产订单号","行号","物料编号","生产数量"};
			for (int i = 0; i < arrField.Length; i++)
			{
				BoundColumn bcTemp = new BoundColumn();
				bcTemp.HeaderText=arrField[i];
				bcTemp.DataField=arrField[i];
				DataGridPro1.theDataGrid.Columns.Add(bcTemp);
			}
		}
	}
}
