/*
 * Lists, in a one-column grid, the numbers that CG_lock1_left_query returns for a start and end
 * number that lock_frame stores in session. Selecting a row submits the main frame's form to
 * lock1_main.aspx with the chosen number as leftkey. The range is read once on load and removed
 * from session, so only the first load after a search runs the query.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class lock1_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

    private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Both bounds are NVarChar parameters of up to nine characters. An empty bound is sent as
		/// the string "0" instead.
		/// </summary>
		private void ShowQueryResult(string startdocno,string enddocno)
		{
      System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("CG_lock1_left_query",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
      myCommand.CommandTimeout=360;
      myCommand.Parameters.Add("@startdocno",System.Data.SqlDbType.NVarChar,9);
      if(startdocno.Equals(""))
      {
        myCommand.Parameters["@startdocno"].Value="0";
      }
      else
      {
        myCommand.Parameters["@startdocno"].Value=startdocno;
      }
			myCommand.Parameters.Add("@enddocno",System.Data.SqlDbType.NVarChar,9);
			if(enddocno.Equals(""))
			{
				myCommand.Parameters["@enddocno"].Value="0";
			}
			else
			{
				myCommand.Parameters["@enddocno"].Value=enddocno;
			}
			myCommand.Connection.Open();
      System.Data.SqlClient.SqlDataReader dr=myCommand.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// Takes the first cell of the first selected row, URL-encodes it into the action of the
		/// main frame's lock1_main form, and submits that form. Session Event is cleared first, and
		/// nothing else happens when no row is selected.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{	
      Session["Event"]=null;
			if(DataGridPro1.SelectedItemCount == 0) 		
				return;  
			string info1;
			int iFirstSelectedRow = DataGridPro1.GetFirstSelectedItemIndex();
			info1=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iFirstSelectedRow].Cells[0]);
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].lock1_main.action=\"lock1_main.aspx?leftkey={0}\";",Server.UrlEncode(info1)));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lock1_main");
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Queries only when both bounds are present. It then removes them, so a reload without
			// a new search does not rerun the query.
			if(Session["mystartdocno"]!=null&&Session["myenddocno"]!=null)
			{
				ShowQueryResult(Session["mystartdocno"].ToString(),Session["myenddocno"].ToString());
        Session["mystartdocno"]=null;
        Session["myenddocno"]=null;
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
			this.Init +=new EventHandler(lock1_left_Init);
		}

		/// <summary>
		/// The heading doubles as the DataField, so the procedure must return a column with that
		/// exact name. That column's value is what the selection handler passes on as leftkey.
		/// </summary>
		private void lock1_left_Init(object sender, EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			BoundColumn Docno;
			string[] headings5 = {"销售订单号"};

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
      
			for (int i=0;i<=headings5.GetUpperBound(0);i++)
			{
				Docno = new BoundColumn();
				Docno.HeaderText= headings5[i];              			
				Docno.DataField = headings5[i];
				DataGridPro1.theDataGrid.Columns.Add(Docno);
			}		
		}
	}
}
