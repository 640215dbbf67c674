/*
 * Lists approved production orders in a DataGridPro grid so one can be picked, and hands the pick
 * back through Session. The Init handler fills strs and builds the grid columns: all seven when
 * Session["txtproductionSeq"] equals "txtproductionSeq", otherwise only strs[0]. ShowAll and
 * ShowSearchResult build a SELECT over those same columns and bind its reader to the grid.
 * Page_Load loads the full list on the first request, then runs whatever Session["Event"] asks
 * for; a single click stores the row key in Session["Selection"] and resubmits the top frame, and
 * a double click stores the key in Session["thingNumber"] and closes the window.
 */
namespace brametra.Production.MaterielPrint {
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	public class queryorder_choose_main : System.Web.UI.Page
	{
	
		#region protected and public obj
	
			/// <summary>
			/// Its columns are added in the Init handler and its events are wired in Page_Load.
			/// </summary>
			protected DataGridPro DataGridPro1;
			/// <summary>
			/// Holds column names that are filled during Init. Index 0 is the order-number column:
			/// it is the only column shown when the flag is unset, and its cell is the key read
			/// back on selection.
			/// </summary>
			protected string[] strs = new string[7];
			/// <summary>
			/// ShowAll and ShowSearchResult share this connection, and each opens and closes it
			/// around a single reader.
			/// </summary>
			protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		#endregion


		#region Page_Load
	
			private void Page_Load(object sender, System.EventArgs e)
			{
				// A new page object is built for every request, so the handlers are attached on
				// postbacks as well as on the first load.
				DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged) ;
				DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

				if(!this.Page.IsPostBack)
				{
					ShowAll();					
				}
				// Session["Event"] is a one-shot signal set by the top frame. It is cleared once
				// handled so a later postback does not run it again; unknown values are left in
				// place.
				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())	
					{
						case "ShowAll":
							ShowAll();
							Session["Event"]=null;
							break;
						case "Search":
							ShowSearchResult();
							Session["Event"]=null;
							break;
						default:
							break;
					}
				}
			}
		
		#endregion

		#region ShowSearchResult
	
			private void ShowSearchResult()
			{
				//定义sqlcommand
				System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection = sqlConnection1;

				sqlCommand1.CommandText="SELECT DISTINCT " + strs[0];
				if (Session["txtproductionSeq"]!= null && Session["txtproductionSeq"].ToString() == "txtproductionSeq")
				{
					// For the seven-element array GetUpperBound(0) is 6, so i runs from 1 to 6 and
					// adds the six remaining columns.
					for (int i=1;i<=strs.GetUpperBound(0);i++)
					{
						sqlCommand1.CommandText+= ","+strs[i];
					}
				}
				// The match on strs[0] and the per-column ORs appended below are grouped in
				// parentheses, so the type and status filters apply to all of them.
				sqlCommand1.CommandText +="  from 生产控制_已审订单 where ( " +strs[0]+" like '%' + @EventArg + '%'";
				// The text is passed as a parameter and the % wrapping is done in SQL; only the
				// column names come from strs.
				sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", Session["EventArg"].ToString()));
				
				if (Session["txtproductionSeq"]!= null && Session["txtproductionSeq"].ToString() == "txtproductionSeq")
				{
					for (int i=1;i<=strs.GetUpperBound(0);i++)
					{
						sqlCommand1.CommandText+= "  or "+strs[i]+" like '%' + @EventArg + '%'";
					}
				}
				// Uses the same trailing filter as ShowAll (type P, M, W or C, and status not
				// '0'), but adds no ORDER BY.
				sqlCommand1.CommandText +=" ) and ( 生产控制_已审订单.生产订单号 >= rtrim(ltrim('')) + '%' or          ( 生产控制_已审订单.生产订单号 like rtrim(ltrim('')) + '%') ) and          (生产控制_已审订单.类型 = 'P'or ( 生产控制_已审订单.类型 = 'M') or ( 生产控制_已审订单.类型 = 'W') or          ( 生产控制_已审订单.类型 = 'C') ) and          ( 生产控制_已审订单.状态 <> '0' )  ";
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader dataReader=sqlCommand1.ExecuteReader();
				ShowDataGrid(dataReader);
				dataReader.Close();
				sqlConnection1.Close();
			}	
		
		#endregion

		#region ShowDataGrid
		
			/// <summary>
			/// DataBind reads the whole reader, so it must run while the reader and its connection
			/// are still open.
			/// </summary>
			private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
			{
                
				DataGridPro1.DataSource=dataReader;
				
				DataGridPro1.DataBind();
			}
		
		#endregion
		
		#region ShowAll
	
			/// <summary>
			/// Uses the same column list as the search, with no text filter, sorted by order number
			/// ascending.
			/// </summary>
			private void ShowAll()
			{
				//定义sqlcommand
				System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText="SELECT DISTINCT " + strs[0];
				if (Session["txtproductionSeq"]!= null && Session["txtproductionSeq"].ToString() == "txtproductionSeq")
				{
                    
					for (int i=1;i<=strs.GetUpperBound(0);i++)
					{
						sqlCommand1.CommandText+= ","+strs[i];

					}
				}
				sqlCommand1.CommandText +="     FROM 生产控制_已审订单     WHERE ( 生产控制_已审订单.生产订单号 >= rtrim(ltrim('')) + '%' or          ( 生产控制_已审订单.生产订单号 like rtrim(ltrim('')) + '%') ) and          (生产控制_已审订单.类型 = 'P'or ( 生产控制_已审订单.类型 = 'M') or ( 生产控制_已审订单.类型 = 'W') or          ( 生产控制_已审订单.类型 = 'C') ) and          ( 生产控制_已审订单.状态 <> '0' )   ORDER BY 生产控制_已审订单.生产订单号         ASC  ";
				
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader dataReader=sqlCommand1.ExecuteReader();
				ShowDataGrid(dataReader);
				dataReader.Close();
				sqlConnection1.Close();
		
			}
		
		#endregion
        
		#region DataGridPro1_OnSelectionChanged
	
			/// <summary>
			/// Mouse Clicked On One Row 事件处理函数
			/// </summary>
			private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
			{
				
				string tem;
				// -1 means no row is selected. Clearing Selection makes the top frame disable its
				// 确定 button when it reloads.
				int selectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
				if (selectedIndex == -1)
				{
					Session["Selection"]=null;
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].queryorder_choose_top");					
					return;
				}
				tem = DataGridPro1.theDataGrid.Items[selectedIndex].Cells[0].Text;
				// Empty cells render as &nbsp;, which is removed so an empty key is stored as an
				// empty string.
				tem = tem.Replace("&nbsp;","");
				Session.Add("Selection",tem);		
				// Resubmitting the top frame makes its Page_Load read the new Session["Selection"]
				// and enable 确定.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].queryorder_choose_top");
			}
		
		#endregion
        		
		#region DataGridPro1_OnDblClick	
	
			private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
			{
				// The array always has two slots, and slot 1 stays null when only the order-number
				// column is shown.
				string[] thingNumber=new string[2];
				int selectedIndex = DataGridPro1.GetFirstSelectedItemIndex();	
				
				// With the flag set, cells 0 and 1 hold 生产订单号 and 行号, in the order of strs.
				if ((Session["txtproductionSeq"] == null ? "" : Session["txtproductionSeq"].ToString()) == "txtproductionSeq")
				{
                    
					thingNumber[0] =DataGridPro1.theDataGrid.Items[selectedIndex].Cells[0].Text;
					thingNumber[1] =DataGridPro1.theDataGrid.Items[selectedIndex].Cells[1].Text;
				}
				else
				{
					thingNumber[0] =DataGridPro1.theDataGrid.Items[selectedIndex].Cells[0].Text;		
				}
				
				Session.Add("thingNumber",thingNumber );		

				// The window is closed with returnValue "SubmitForm" for whichever page opened
				// this modal window.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryorder_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load, so the columns exist before any data is bound.
		/// Single selection keeps GetFirstSelectedItemIndex down to one row.
		/// </summary>
		private void queryorder_choose_main_Init(object sender, System.EventArgs e)
		{
			// In page init 
			strs[0]="生产订单号";
			strs[1]="行号";
			strs[2]="物料编号";
			strs[3]="库存单位";
			strs[4]="生产数量";
			strs[5]="预完工日";
			strs[6]="生产部门";
			DataGridPro1.bAllowMultiSelection = false;
			if (Session["txtproductionSeq"]!= null && Session["txtproductionSeq"].ToString() == "txtproductionSeq")
			{
				// Gives one width per column, seven in all, matching strs.
				DataGridPro1.szColumnsWidth = "100,100,100,100,100,100,100";
				for(int i=0; i <= strs.GetUpperBound(0); i++)
				{
					BoundColumn pColumn = new BoundColumn();
					pColumn.HeaderText = strs[i];
					pColumn.DataField = strs[i];
					DataGridPro1.theDataGrid.Columns.Add(pColumn);
				}
			}
			else
			{
				BoundColumn pColumn = new BoundColumn();
				pColumn.HeaderText = strs[0];
				pColumn.DataField = strs[0];
				DataGridPro1.theDataGrid.Columns.Add(pColumn);

			}
					
		}
        

	}
}
