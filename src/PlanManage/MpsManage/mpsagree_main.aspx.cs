/*
 * Shows MPS plan rows joined with material names in a grid with a leading checkbox column, and
 * writes each row's checkbox state back to the plan's status column. On every request, Init
 * rebuilds the grid columns from session field lists. Page_Load then points the adapter's commands
 * at the shared connection and runs a save if the toolbar frame left its session flag. Only on
 * first load does it query the data set and bind it to the grid.
 */
namespace brametra.PlanManage.MpsManage {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra;
	using brametra.CustomControl;
	public class mpsagree_main : System.Web.UI.Page {
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand=new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// Shared by all four commands through PrepareSqlOperation; Fill opens and closes it on its
		/// own, while SaveContent opens and closes it explicitly.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection=new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.SqlClient.SqlCommandBuilder theSqlCommandBuilder=null;
		protected System.Data.DataSet theDataSet =new System.Data.DataSet();  
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation(); 
			
			// The flag is set by the Save button in mpsagree_top, which then submits this frame,
			// so on that postback the row checkboxes hold the user's choices when SaveContent
			// reads them.
			if(Session["/brametra/PlanManage/MpsManage/mpsagree_top_Save"]!=null &&Session["/brametra/PlanManage/MpsManage/mpsagree_top_Save"].Equals("Save")) 
			{
				// Removed before saving so a later postback of this frame does not repeat the
				// update.
				Session.Remove("/brametra/PlanManage/MpsManage/mpsagree_top_Save");
				SaveContent();
			}

			// On postback the grid keeps its rows from view state, so the database is only queried
			// and bound on first load.
			if (!this.IsPostBack) 
			{
				MainTable();
				ShowAll();
			}
		}


		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so the
		/// grid columns are built within this same call.
		/// </summary>
		protected override void OnInit(EventArgs e) {
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e); 
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.mpsagree_main_Init);
		}

		/// <summary>
		/// Must run before SaveContent or MainTable, since both use the connection and need its
		/// connection string from the app settings key.
		/// </summary>
		private void PrepareSqlOperation(){
			this.theSqlConnection.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];	
			this.theSqlSelectCommand.Connection=this.theSqlConnection;
			this.theSqlInsertCommand.Connection=this.theSqlConnection;
			this.theSqlDeleteCommand.Connection=this.theSqlConnection;
			this.theSqlUpdateCommand.Connection=this.theSqlConnection;
			this.theSqlDataAdapter.SelectCommand=this.theSqlSelectCommand;
			this.theSqlDataAdapter.InsertCommand=this.theSqlInsertCommand;
			this.theSqlDataAdapter.DeleteCommand=this.theSqlDeleteCommand;
			this.theSqlDataAdapter.UpdateCommand=this.theSqlUpdateCommand;
		}
		/// <summary>
		/// Fills the data set table that ShowAll later reads by the same name; on any fill error it
		/// alerts and returns -1, otherwise it returns 0.
		/// </summary>
		private int MainTable() {
			theSqlSelectCommand.CommandText=" SELECT 计划管理_主生产计划.物料编号, 物料档案_基本档案.物料名称,计划管理_主生产计划.需求日期, 计划管理_主生产计划.生产预测, 计划管理_主生产计划.客户订单, 计划管理_主生产计划.毛需求量,计划管理_主生产计划.预计可用量, 计划管理_主生产计划.净需求量,计划管理_主生产计划.MPS计划, 计划管理_主生产计划.可承诺量, 计划管理_主生产计划.状态   FROM 计划管理_主生产计划 INNER JOIN  物料档案_基本档案 ON  计划管理_主生产计划.物料编号 = 物料档案_基本档案.物料编号 ORDER BY 计划管理_主生产计划.物料编号 ";   
			try {
				theSqlDataAdapter.Fill(this.theDataSet,"计划管理_主生产计划");
			}
			catch {
				JSUtil.Alert(this,"[计划管理_主生产计划]取数据不成功,请和系统管理员联系");
				return -1;
			} 
			return 0;
		}
		/// <summary>
		/// Sends one UPDATE per grid row, keyed by material number and demand date, with no
		/// transaction. At the first failing row it alerts, closes the connection and returns -1,
		/// and rows already sent stay updated. If every row succeeds it alerts success and returns
		/// 0.
		/// </summary>
		private int SaveContent() {
			CheckBox ckSet ;
			SqlCommand theSqlComand =new SqlCommand();
			theSqlConnection.Open();
			theSqlComand.Connection=theSqlConnection;
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
			{
				
				// Cell 0 is the template column inserted at index 0 by InitDataGrid and holds only
				// the TemplateCheckBox control; cells 1 and 2 hold the first two ShowFields
				// entries.
				ckSet=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				theSqlComand.CommandText= "update 计划管理_主生产计划 set 状态=@state where 物料编号=@materialId and 需求日期=@demandDate"; 
				theSqlComand.Parameters.Clear();
				// Convert.ToInt32 turns false into 0 and true into 1, so an unchecked row stores 1
				// and a checked row stores 2.
				theSqlComand.Parameters.AddWithValue("@state",Convert.ToInt32(ckSet.Checked)+1);
				theSqlComand.Parameters.AddWithValue("@materialId",DataGridPro1.theDataGrid.Items[i].Cells[1].Text.Trim());
				// Only the date part of the cell text is matched; text that DateTime.Parse cannot
				// read throws here, before the try block.
				theSqlComand.Parameters.AddWithValue("@demandDate",DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[2].Text).Date);
				
				try
				{
					theSqlComand.ExecuteNonQuery ();
				}
				catch (Exception ee) 
				{		
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.ToString());
					theSqlConnection.Close();
					return -1;
				}
			}

			theSqlConnection.Close();
			JSUtil.Alert(this,"修改数据库成功！");
			return 0; 

		}
		/// <summary>
		/// Binds the table filled by MainTable; if that fill failed, the table lookup gives null as
		/// the data source.
		/// </summary>
		private void ShowAll() {
			DataGridPro1.DataSource=theDataSet.Tables["计划管理_主生产计划"]; 
			DataGridPro1.DataBind();

		}

		/// <summary>
		/// Stores the material number of each checked row under the materID session key;
		/// Session.Add replaces the earlier value, so with several rows checked the last one wins.
		/// </summary>
		private void DataCheckBox() {
			CheckBox ckSet ;
			string rate;
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
			{
				
				ckSet=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
				if (ckSet.Checked)
				{
					rate = DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
					Session.Add("materID",rate);
				}
			}


		}
		/// <summary>
		/// Gives each data row one checkbox with ID ckSet as the only control in its cell, which is
		/// why callers read it as Controls[0].
		/// </summary>
		private class TemplateCheckBox : ITemplate {
			
			public CheckBox ckSet ;
            
			public void InstantiateIn(Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID= "ckSet";
				container.Controls.Add(ckSet );
			}

		}
		
		

		/// <summary>
		/// Replaces the text of any cell reading true or false, in any case, with HTML for a
		/// disabled checkbox, checked for true.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			foreach (TableCell tc in e.Item.Cells)  
			{
				if (tc.GetType().ToString() =="System.Web.UI.WebControls.CheckBox" )  
				{
					tc.Text="ok";
					break;
				}
				if(tc.Text.ToLower() == "true")
				{
					tc.Text = "<INPUT  type=\"checkbox\" disabled CHECKED>";
				}
				if(tc.Text.ToLower() == "false")
				{
					tc.Text = "<INPUT type =\"checkbox\"  disabled>";
				}
			}
		}

		private void DataGridPro1_ItemCommand(object source, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		/// <summary>
		/// Runs from Init on every request, so the column set exists before the grid restores its
		/// rows on postback.
		/// </summary>
		private void InitDataGrid()
		{
			System.Web.UI.WebControls.TemplateColumn checkCol = new System.Web.UI.WebControls.TemplateColumn();
			checkCol.HeaderText = "确定";
			checkCol.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(0, checkCol);

			// The session field lists are reset on first load or whenever ShowFields is missing,
			// which drops any lists left from earlier requests.
			if(!IsPostBack || Session["ShowFields"]==null){
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				// This order sets the cell order, and SaveContent relies on material number being
				// first and demand date second.
				string[] as_Field={"物料编号","需求日期","物料名称","生产预测","客户订单","毛需求量","预计可用量","净需求量","MPS计划","可承诺量","状态"};
				//生成DataGrid所有的字段名。
				Session.Add("AllFields",as_Field);
				Session.Add("ShowFields",as_Field);
				//生成表中的关键字及NULL字段。
				Session.Add("KeyField",as_Field[0]);
				Session.Add("NoOrderFields","");

				DataGridPro1.Align= brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.bAllowSelection=false;
				DataGridPro1.bAllowMultiSelection=false;
			}

			//动态生成DataGrid控件。
			string[] tempVar=(string[])Session["ShowFields"];
			// Adds one bound column per field after the checkbox column, so each cell index is the
			// field index plus one.
			for (int w = 0; w <= tempVar.GetUpperBound(0); w++)
			{
				System.Web.UI.WebControls.BoundColumn defineCol = new System.Web.UI.WebControls.BoundColumn();
				
				defineCol.HeaderText = tempVar[w];
				defineCol.DataField = tempVar[w];          
				
				DataGridPro1.theDataGrid.Columns.Add(defineCol);
			}
						
		}
		private void mpsagree_main_Init(object sender, System.EventArgs e)
		{
			InitDataGrid();
		}

	}
}
