/*
 * Shows the parent-item row of the bill of materials chosen in the tree and keeps the other frames
 * in step through Session. The Init handler resets the shared Session display settings on the
 * first request and builds grid columns from ShowFields on every request. Page_Load takes the item
 * number from the bomID query string, or from BelowID when the lower frame promotes a child,
 * stores it as BomID and calls ShowAll. Selection changes in the grid copy the key values of the
 * selected rows into Session and make the top frame submit so it sees them.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class bomedit_main : System.Web.UI.Page 
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		#region 私有方法
		/// <summary>
		/// Reads the row for Session["BomID"], joining basic and design records on 物料编号; ShowFields
		/// must be set and BomID must be present in Session.
		/// </summary>
		private void ShowAll()
		{	
			SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlDataAdapter1.SelectCommand = sqlCommand1;
			DataSet dataSet11 = new DataSet();
			DataView dataView1;

			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			// The aliases 父项物料编号 and 购制代码 make the result column names match the field names the
			// Init handler gives the bound columns; renaming one side without the other makes
			// binding fail.
			string [] arrField=	new string [6];
			arrField[0]="物料档案_基本档案.物料编号  As 父项物料编号";
			arrField[1]="物料名称";
			arrField[2]="物料规格";
			arrField[3]="物料序号";
			arrField[4]="物料档案_基本档案.购制  as  购制代码 ";
			arrField[5]="矩阵父项";
	    
			sqlCommand1.CommandText = "select " + arrField[0]; 
			// Appends every entry after the first with a comma, so three entries a, b, c give
			// "select a,b,c".
			for (int i=1 ;i<=arrField.GetUpperBound(0);i++)
				sqlCommand1.CommandText +="," + arrField[i];
			
			sqlCommand1.CommandText += " FROM [物料档案_基本档案] INNER JOIN" +
				"  [物料档案_设计档案] ON [物料档案_基本档案].物料编号 = [物料档案_设计档案].物料编号  " +
				"where   物料档案_基本档案.物料编号 = @BomID ";
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID", Session["BomID"].ToString()));

			sqlConnection1.Open();
			// The finally block closes the connection even when Fill or DataBind throws.
			try
			{
				sqlDataAdapter1.Fill(dataSet11);
				dataView1 = dataSet11.Tables[0].DefaultView;
				DataGridPro1.DataSource  = dataView1;
				DataGridPro1.DataBind () ;
			}
			finally
			{
				sqlConnection1.Close();
			}
			
		}
		#endregion
	
		#region 以下为控件事件的处理函数
		private void DataGridPro1_OnSelectionChanged (ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
			//当选择项改变时发生
		{
			// With nothing selected the stored selection is dropped, so the top frame no longer
			// acts on earlier keys.
			if (DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove ("DataGridSelection"); 
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].bomedit_top"); 
			}
			else 
			{
				string[] arr_sSelectionKeyValue = new string [DataGridPro1.SelectedItemCount];
				int iRowIndex, i;
				// Key values are read from the grid's cells, so the key column has to be among the
				// displayed columns.
				int iKeyIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());

				// GetFirstSelectedItemIndex must be called first; each GetNextSelectedItemIndex
				// call then moves on, giving exactly SelectedItemCount keys.
				iRowIndex = DataGridPro1.GetFirstSelectedItemIndex(); //初始化selection数组
				arr_sSelectionKeyValue [0] = ((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iKeyIndex].Text;
				for (i = 1; i <= arr_sSelectionKeyValue.GetUpperBound(0); i ++)
				{
					iRowIndex = DataGridPro1.GetNextSelectedItemIndex();
					arr_sSelectionKeyValue [i] = ((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iKeyIndex].Text;
				}
				Session.Add("DataGridSelection", arr_sSelectionKeyValue);
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].bomedit_top");
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
			//页面被装载时发生
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
 			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End () ;
			}
			// The selection handler is attached on every request because event hookups made in
			// code are not kept across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if (! IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 69);

				// Sets TreeClick, then stores the trimmed id under both BomID and bomid before the
				// lower frame is refreshed and the row is shown.
				if (Request.QueryString["bomID"] != null)  
				{
					Session.Add("TreeClick", "yes");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].bomedit_top");
					Session.Add("BomID", Request.QueryString["bomID"].ToString().Trim()); 
					Session.Add("bomid", Request.QueryString["bomID"].ToString().Trim() );
					
					JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].bomedit_below");
					ShowAll();	
				}
			}
			else if (Session["BelowID"] != null) //下级变为上级
			{
				// A child chosen in the lower frame becomes the new parent; BelowID is moved into
				// BomID and removed so later postbacks do not repeat the switch.
				Session["BomID"] = Session["BelowID"];
				Session.Remove ("BelowID");
				Session["bomid"] = Session["BomID"];
				JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].bomedit_below");
				ShowAll();			
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e) 
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
			this.ID = "bomedit_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bomedit_main_Init);

		}
		#endregion

		/// <summary>
		/// On the first request the Session keys shared with the setup and selection pages are
		/// cleared and refilled with defaults, so settings from an earlier visit do not carry over.
		/// </summary>
		private void bomedit_main_Init(object sender, System.EventArgs e)
		{
			string[] arrField;
			if (! IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("OrderField");
				Session.Remove ("NoOrderFields");
				Session.Remove("ShowFields");
				Session.Remove("BomID");
				Session.Remove("KeyField");
	    
				//如果Session中没有保存配置数据，则使用这些默认配置值

				arrField= new string [6];
				arrField[0]="父项物料编号";
				arrField[1]="物料名称";
				arrField[2]="物料规格";
				arrField[3]="物料序号";
				arrField[4]="购制代码";
				arrField[5]="矩阵父项";

				Session.Add("ShowFields", arrField);

				// The first field, 父项物料编号, is the key that the setup dialog insists stays shown
				// and whose cell values fill DataGridSelection.
				Session.Add("KeyField", arrField[0]);
				Session.Add("AllFields", arrField);
				//显示的字段
				Session.Add("ShowFields", arrField);
				//不排序的字段
				Session.Add ("NoOrderFields", "");
				
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			// Runs on every request, because columns added in code are not rebuilt by themselves;
			// rebuilding them from the current ShowFields also picks up a list changed in the
			// setup dialog.
			arrField = (string []) Session["ShowFields"];
			if (arrField == null)
				return;
			for (int i = 0; i <= arrField.GetUpperBound(0); i ++)
			{
				System.Web.UI.WebControls.BoundColumn column = new BoundColumn ();
				column.HeaderText = arrField [i];
				column.DataField = arrField [i];
				DataGridPro1.theDataGrid.Columns.Add(column);

			}
		}
		
	}
}
