/*
 * Shows, in a fifteen-column grid, the rows that CG_consignment5_main_query returns for one date
 * and one type. The first request queries with a NULL date and an empty type. Any request whose
 * query string carries leftkey, as the left frame writes it, queries again with that date and the
 * type value and rebinds the grid.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class consignment5_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

    private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
 
		/// <summary>
		/// strs1 is the date text and is sent as SQL NULL when empty. strs2 is the type, sent as an
		/// NChar of length 1. The open, bind and close steps match the left frame.
		/// </summary>
		private void ShowQueryResult(string strs1,string strs2)
		{
      System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("CG_consignment5_main_query",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
      myCommand.CommandTimeout=360;
      myCommand.Parameters.Add("@date",System.Data.SqlDbType.DateTime);
      if(strs1.Equals(""))
      {
        myCommand.Parameters["@date"].Value=System.DBNull.Value;
      }
      else
      {
        myCommand.Parameters["@date"].Value=strs1;
      }
			myCommand.Parameters.Add("@type",System.Data.SqlDbType.NChar,1);
      myCommand.Parameters["@type"].Value=strs2;
			myCommand.Connection.Open();
      System.Data.SqlClient.SqlDataReader dr=myCommand.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			myCommand.Connection.Close();
		}		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{				
				// A first request that also carries leftkey runs both queries, and the second
				// binding is the one shown.
				ShowQueryResult("","");
			}
			if(Request.QueryString["leftkey"]!=null)
			{			
				// type is read without a null check, so leftkey must arrive with type, as the left
				// frame sends them.
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim(),Request.QueryString["type"].ToString().Trim());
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
      this.Init +=new EventHandler(consignment5_main_Init);
    }

    private void consignment5_main_Init(object sender, EventArgs e)
    {
			BoundColumn MaterialNumber1;
		
			// Each heading doubles as the DataField name, so the procedure's result columns must
			// carry these exact names.
			string[] headings5 = {"采购订单号","采购订单行号","物料编号","物料名称","物料规格","供应商","供应商简称","采购单位","预交日期","采购量","未入厂量","已入厂量","在检量","已验收量","状态"};

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
      
			for (int i=0;i<=headings5.GetUpperBound(0);i++)
			{
				MaterialNumber1 = new BoundColumn();
				MaterialNumber1.HeaderText= headings5[i];              			
				MaterialNumber1.DataField = headings5[i];
				DataGridPro1.theDataGrid.Columns.Add(MaterialNumber1);
			}
			// The comma-separated widths cover only the first five columns.
			DataGridPro1.szColumnsWidth="80,80,100,170,170";
		}
	}
}
