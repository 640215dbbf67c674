/*
 * Fills a one-column grid with the dates returned by the CG_consignment5_left_query procedure for
 * a date range and a type that an earlier request left in session. When the user selects a row, it
 * repoints the main frame's form at consignment5_main.aspx with that date and the type, then
 * submits the form. The session values are read once on load and then removed. The type is copied
 * into view state first, because the selection handler runs on a later postback when the session
 * values are already gone.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class consignment5_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

    /// <summary>
    /// The page's only connection. It is opened and closed inside ShowQueryResult around each
    /// query.
    /// </summary>
    private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs the procedure with a 360-second timeout and binds the open reader straight to the
		/// grid. The reader and connection are closed only after DataBind has read every row.
		/// </summary>
		private void ShowQueryResult(string startdate,string enddate,string type)
		{
      System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("CG_consignment5_left_query",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
      myCommand.CommandTimeout=360;
      myCommand.Parameters.Add("@startdate",System.Data.SqlDbType.DateTime);
      // An empty date is replaced by the fixed value 1900-1-1 so that the DateTime parameter
      // always receives a convertible value. The end date below gets the same treatment.
      if(startdate.Equals(""))
      {
        myCommand.Parameters["@startdate"].Value="1900-1-1 0:0:0.000";
      }
      else
      {
        myCommand.Parameters["@startdate"].Value=startdate;
      }
      myCommand.Parameters.Add("@enddate",System.Data.SqlDbType.DateTime);
      if(enddate.Equals(""))
      {
        myCommand.Parameters["@enddate"].Value="1900-1-1 0:0:0.000";
      }
      else
      {
        myCommand.Parameters["@enddate"].Value=enddate;
      }
      myCommand.Parameters.Add("@type",System.Data.SqlDbType.NChar,1);
      myCommand.Parameters["@type"].Value=type;
			myCommand.Connection.Open();
      System.Data.SqlClient.SqlDataReader dr=myCommand.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// Reads the first cell of the first selected row, which is the date column built in Init.
		/// It URL-encodes that value and registers a script that sets the main frame form's action
		/// to carry it as leftkey together with the stored type, then submits that form. Session
		/// Event is cleared first; when no row is selected, nothing else happens.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{	
      Session["Event"]=null;
			if(DataGridPro1.SelectedItemCount == 0) 		
				return;  
			string info1;
			int iFirstSelectedRow = DataGridPro1.GetFirstSelectedItemIndex();
			info1=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iFirstSelectedRow].Cells[0]);
			// ViewState mytype must already hold the type from the Page_Load that ran the query;
			// it is read here without a check.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].consignment5_main.action=\"consignment5_main.aspx?leftkey={0}&type={1}\";",Server.UrlEncode(info1),ViewState["mytype"].ToString()));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].consignment5_main");
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Queries only when all three values are present. They are removed afterwards, so a
			// later load without a new search does not run the query again.
			if(Session["mystartdate"]!=null&&Session["myenddate"]!=null&&Session["mytype"]!=null)
			{
        ViewState["mytype"]=Session["mytype"].ToString();
				ShowQueryResult(Session["mystartdate"].ToString(),Session["myenddate"].ToString(),Session["mytype"].ToString());
        Session["mystartdate"]=null;
        Session["myenddate"]=null;
        Session["mytype"]=null;
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(consignment5_left_Init);
		}

		/// <summary>
		/// Registers the selection handler and builds the column during Init, so both exist on
		/// every request. The heading text also serves as the DataField, so the procedure must
		/// return a column with exactly that name.
		/// </summary>
		private void consignment5_left_Init(object sender, EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			BoundColumn Date;
			string[] headings5 = {"预交日期"};

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
      
			for (int i=0;i<=headings5.GetUpperBound(0);i++)
			{
				Date = new BoundColumn();
				Date.HeaderText= headings5[i];              			
				Date.DataField = headings5[i];
				DataGridPro1.theDataGrid.Columns.Add(Date);
			}		
		}
	}
}
