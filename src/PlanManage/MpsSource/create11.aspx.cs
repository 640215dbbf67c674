/*
 * Test page for a DataGridPro grid with one text-box column of item numbers. Each box is given a
 * numeric-input behaviour, and the grid is filled from 物料档案_数量档案 when any toolbar button is
 * clicked. The column and the row-bound hook are set up in Init on every request. Page_Load then
 * shows any sljRowIndex request value as an alert.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CommonUtility.BelvodexClass;
	
	public class create11 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A non-numeric or out-of-range value, such as "abc" or "99999999999", ends Page_Load
			// quietly with no alert, while "3" is shown as "3".
			if (Request["sljRowIndex"] != null)
			{
				int rowIndex;
				try
				{
					rowIndex=Int32.Parse(Request["sljRowIndex"].ToString());
				}
				catch (FormatException)
				{
					return;
				}
				catch (OverflowException)
				{
					return;
				}
				JSUtil.Alert(this,rowIndex.ToString());
			}
		}

		#region Web ???????????????????????????.
		
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: ???????? ASP.NET Web ???????????????????????.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		???????? - ???????? IDE ???? - ??????????????? ??????????
		///		???????
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create11_Init);

		}
		#endregion


		private void Bind2DataGridPro1()
		{
			string strSQL;
			
			strSQL="SELECT  物料编号 FROM 物料档案_数量档案 WHERE 物料编号 < '1' ";
			
			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand MyCommand;
	
			MyCommand = new SqlCommand(strSQL,conn);
			conn.Open();
			// DataBind must run before conn.Close, because the grid reads straight from the open
			// SqlDataReader.
			DataGridPro1.DataSource=MyCommand.ExecuteReader();
			DataGridPro1.DataBind();
			conn.Close();
		}

		/// <summary>
		/// base.OnInit raises Init after InitializeComponent has attached this handler, so the
		/// column and the hook are rebuilt on every request, postbacks included.
		/// </summary>
		private void create11_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Top=80;
			DataGridPro1.Height=0;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Bottom;

			TemplateColumn tmpcol1=new TemplateColumn();
			tmpcol1.HeaderText="物料编号";
			tmpcol1.ItemTemplate=new BoxColumn("物料编号");
			DataGridPro1.theDataGrid.Columns.Add(tmpcol1);
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		foreach (TableCell cell in e.Item.Cells) 	
			{ 
				// Only cells that hold a control get the behaviour, and that first control must be
				// a TextBox or the cast throws. The .htc path starts at the application root.
				if (cell.Controls.Count>0) 
				{ 
					((TextBox)cell.Controls[0]).Style.Add("behavior", "url("+Request.ApplicationPath+"/CommonUtility/BelvodexClass/NumericBox.htc)"); 
				} 
			} 
			return;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
				// Every toolbar button reloads the grid, whichever one was clicked.
				Bind2DataGridPro1();
		}
	}
}
