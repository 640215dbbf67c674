/*
 * Lists records from 仓储库存_业务主表 in a custom grid and, when a row is selected, tells the sibling
 * frames which record was picked. Init adds three bound columns and hooks the selection handler.
 * Load then runs ShowEditLock_M, which builds a query from the TJ query-string range, opens the
 * shared connection and binds a data reader through ShowDataGrid. Selecting a row joins its cell
 * texts into strNumber, stores the first-column text of every row in Session, and points frame_top
 * and frame_main_T at their pages with that string.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Data.OleDb;

	/// <summary>
	/// Summary description for rolemateriel_left.
	/// </summary>
	public class rolemateriel_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened and closed inside ShowEditLock_M on each call; the connection string comes from
		/// the BrametraSqlConnectionString app setting.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{

			// When strNumber is "true" the grid is still loaded, but the form action is rewritten
			// to strNumber=null, so the next postback skips this branch and reaches the Session
			// event check.
			if((Request.QueryString["strNumber"]!=null)&&(Request.QueryString["strNumber"]=="true"))
			{
				this.ShowEditLock_M() ;
				JSUtil.ExecuteBlock(this,"window.document.rolemateriel_left.action=\"rolemateriel_left.aspx?strNumber=null\";"); 
				
				return;
			}

			//判断页面是否第一次提交
			if(!IsPostBack)
			{
				// Both branches reload the grid, so it is queried and bound on every request.
				this.ShowEditLock_M() ;
			}
			else
			{
				this.ShowEditLock_M() ;
			}

			if(Session["Event"] != null)
			{ 
				switch(Session["Event"].ToString())
				{
					case "Clos_Window":
						Session.Remove("Event");
						// Removing and re-adding the same value leaves the flag in Session, so
						// each later load of this page submits frame_main_T again.
						Session.Add("Event","Clos_Window") ;
						JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T") ;
						break;

				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// base.OnInit raises Init, so InitializeComponent must attach rolemateriel_left_Init
			// before this call for the columns and handler to exist.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(rolemateriel_left_Init);
		}
		#endregion



	
	
	
		private void ShowEditLock_M()
		{
			System.Data.SqlClient.SqlCommand command1 = new System.Data.SqlClient.SqlCommand();

			if(Request.QueryString["TJ"] != null)
			{
				string strTJ=Request.QueryString["TJ"];
				// TJ is read as "from,to". An empty to-part gives a query that returns the columns
				// but no rows. A TJ without a comma makes index 1 throw IndexOutOfRangeException.
				if((strTJ.Split(',')[1])=="")
				{

		command1.CommandText =" SELECT DISTINCT  仓储库存_业务主表.业务编号 , 仓储库存_业务主表.单据编号 as 领料代号 , ";
		command1.CommandText += " 仓储库存_业务主表.单据日期 as 领料日期 ,  仓储库存_业务主表.状态  ";
		command1.CommandText += "FROM   仓储库存_业务主表 ,    仓储库存_业务子表  ";
		command1.CommandText += "WHERE 1=2";
				}
				else
				{

		command1.CommandText =" SELECT DISTINCT  仓储库存_业务主表.业务编号 , 仓储库存_业务主表.单据编号 as 领料代号 ,       ";
		command1.CommandText += "仓储库存_业务主表.单据日期  as 领料日期 ,  仓储库存_业务主表.状态  ";
		command1.CommandText += "FROM   仓储库存_业务主表 ,    仓储库存_业务子表  ";
		command1.CommandText += "WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and    ";
		command1.CommandText += "( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) and     ";
		// DISTINCT collapses the header-to-detail join, so each matching header appears once
		// however many detail rows it has.
		command1.CommandText += "( ( 仓储库存_业务主表.业务编号 = '8101' ) and ( 仓储库存_业务子表.工序名称 is not null ) and  ";
		command1.CommandText += "( 仓储库存_业务主表.单据编号 >= @FromNumber ) and      ( 仓储库存_业务主表.单据编号 <= @ToNumber ) )   ";
		// For example, TJ=A001,A050 binds @FromNumber=A001 and @ToNumber=A050.
		command1.Parameters.AddWithValue("@FromNumber", Request.QueryString["TJ"].Split(',')[0]);
		command1.Parameters.AddWithValue("@ToNumber", Request.QueryString["TJ"].Split(',')[1]);
		command1.CommandText += "ORDER BY 仓储库存_业务主表.业务编号    ASC,    仓储库存_业务主表.单据编号    ASC  ";
				}
			}
			else
			{  
				// Without TJ the grid is bound to an empty result.
				command1.CommandText =" SELECT DISTINCT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号   FROM 生产控制_任务工序 WHERE 1=2" ; 
				
			}	
			command1.Connection = sqlConnection1;

			sqlConnection1.Open();

			SqlDataReader myReader;
			myReader = command1.ExecuteReader();

			// DataBind reads from the open reader, so the reader and then the connection are
			// closed only after ShowDataGrid returns.
			this.ShowDataGrid(myReader);
			

			myReader.Close();
			
			sqlConnection1.Close();

			return;
		}

		private void ShowDataGrid(SqlDataReader dreader)
		{

			this.DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}


		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//----------------------------------------------------------------------------
			// arr_bSelection 数组是目前表格中数据行的选中情况。
			// 对应各行，如果为真，则该行被选中，否则没被选中。
			// iMouseClickedRowIndex 体现了点击表格产生的选中事件的位置。
			//----------------------------------------------------------------------------


			string strNumber = null;

			// 如果没有数据行被选中
			if(DataGridPro1.SelectedItemCount == 0)
			{
				// With nothing selected, the stored selection key is cleared and the frames are
				// left unchanged.
				Session.Remove("DataGridSelection");
				return;
			}

            int index;  // 被选中的行的下标
			// temp is local and starts at 0 on every call, so the first selected row is the one
			// used.
			int temp = 0;

			//判断是否第一次选中数据行。如果是，则获得第一个选中的数据行号，否则获得下一个选中的数据行
			if (temp == 0)
			{
				index = DataGridPro1.GetFirstSelectedItemIndex();
				temp++;
			}
			else
				index = DataGridPro1.GetNextSelectedItemIndex();

			//确定选中数据行
			if(index >= 0)
			{
				//收集选中数据行各列的值
				for(int i= 0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					// strNumber starts null, which concatenates as empty. Each cell in column
					// order ends with a comma, so cells L01, d, s give "L01,d,s,".
					strNumber = strNumber + DataGridPro1.theDataGrid.Items[index].Cells[i].Text.Trim()+",";
				} 
				string[] strItems = new string[DataGridPro1.theDataGrid.Items.Count];

				for(int i= 0;i< DataGridPro1.theDataGrid.Items.Count ;i++)
				{
					// Cell 0 is the 领料代号 column, the first one added in rolemateriel_left_Init.
					strItems[i] = (DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim()).ToString()+",";
				}
				

				// Holds the first-cell value of every row, selected or not.
				Session.Add("DataGridItems", strItems);

				//刷新顶部和主视图
				JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].location='rolemateriel_top.aspx?strNumber="+Server.UrlEncode(strNumber)+"'");
				// Both frames get the same URL-encoded strNumber, so the commas survive in each
				// query string.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_T\"].location=\"rolemateriel_main_T.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");

			}
		}

		private void rolemateriel_left_Init(object sender, System.EventArgs e)
		{  
			//选择数据项事件
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//把要显示的列加入到数据表格中去
			System.Web.UI.WebControls.BoundColumn Column;

			// These names match the aliases in ShowEditLock_M's SELECT. Their order sets the cell
			// indexes the selection handler reads.
			String[] strColumns = {"领料代号","领料日期","状态"};
			if(!IsPostBack)
			{
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Init runs on every request, so the columns are added again each time, before
			// Page_Load binds.
			for (int i=0;i<strColumns.Length;i++)
			{
				Column = new System.Web.UI.WebControls.BoundColumn();
				Column.HeaderText=strColumns[i];
				Column.DataField=strColumns[i];
				Column.HeaderStyle.CssClass = "MustFillItem";
				DataGridPro1.theDataGrid.Columns.Add(Column);
			}
		}

	}
}
