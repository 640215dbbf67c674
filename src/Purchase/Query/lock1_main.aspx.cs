/*
 * Shows, in an eleven-column grid 1120 pixels wide, the rows that CG_lock1_main_query returns for
 * one document number. The first request queries with a NULL number. Any request whose query
 * string carries leftkey, as lock1_left writes it, queries again with that trimmed value.
 */
namespace brametra.Purchase.Query
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class lock1_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

    private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
 
		/// <summary>
		/// An empty number is sent as SQL NULL; any other value goes as an NVarChar of up to nine
		/// characters.
		/// </summary>
		private void ShowQueryResult(string strs1)
		{
      System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("CG_lock1_main_query",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
      myCommand.CommandTimeout=360;
      myCommand.Parameters.Add("@docno",System.Data.SqlDbType.NVarChar,9);
      if(strs1.Equals(""))
      {
        myCommand.Parameters["@docno"].Value=System.DBNull.Value;
      }
      else
      {
        myCommand.Parameters["@docno"].Value=strs1;
      }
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
				ShowQueryResult("");
			}
			// A first request that carries leftkey runs both queries, and the grid shows the
			// second result.
			if(Request.QueryString["leftkey"]!=null)
			{			
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim());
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
      this.Init +=new EventHandler(lock1_main_Init);
    }

    private void lock1_main_Init(object sender, EventArgs e)
    {
			BoundColumn Docrowid;
		
			// The headings are also the DataField names, so the procedure must return columns with
			// these exact names.
			string[] headings5 = {"销售订单行号","物料编号","采购订单号","行号","供应商简称","单位","单据日期","预交日期","采购数量","物料名称","物料规格"};

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
      
			for (int i=0;i<=headings5.GetUpperBound(0);i++)
			{
				Docrowid = new BoundColumn();
				Docrowid.HeaderText= headings5[i];              			
				Docrowid.DataField = headings5[i];
				DataGridPro1.theDataGrid.Columns.Add(Docrowid);
			}

			// Fixes the inner grid's width at 1120 pixels.
			DataGridPro1.theDataGrid.Width=Unit.Pixel(1120);
		}
	}
}
