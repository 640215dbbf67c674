/*
 * Result grid of the history query. Init builds five bound columns. Load then redirects anonymous
 * users, binds an empty result on the first request, and runs any SQL left in
 * Session["QueryCondition"], clearing it after one use. A nodate query-string flag finally rebinds
 * the grid empty.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Purchase.Quaere
{
	/// <summary>
	/// Summary description for queryhistory_main.
	/// </summary>
	public class queryhistory_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Binds a result that has the grid's columns but no rows. The join requires 物料编号 to be
		/// equal across the tables while the filter requires it to be NULL, and a NULL never
		/// compares equal.
		/// </summary>
		private void ShowNone()
		{
			System.Data.SqlClient.SqlDataReader myreader;
			System.Data.SqlClient.SqlCommand mycommand=new System.Data.SqlClient.SqlCommand();
			mycommand.Connection=this.sqlConnection1;
			mycommand.CommandText="SELECT 采购进货_询价主表.物料编号, 采购进货_询价主表.货币名称,物料档案_基本档案.物料名称, 采购进货_询价主表.供应商物料编号,采购进货_询价主表.供应商物料简称 FROM 采购进货_询价主表,物料档案_基本档案  WHERE 采购进货_询价主表.物料编号 = 物料档案_基本档案.物料编号 and (采购进货_询价主表.供应商 IS NULL and 采购进货_询价主表.物料编号 IS NULL and 采购进货_询价主表.货币名称 IS NULL ) ";
			this.sqlConnection1.Open();
			myreader=mycommand.ExecuteReader();
			this.DataGridPro1.DataSource=myreader;
			this.DataGridPro1.DataBind();
			myreader.Close();
			this.sqlConnection1.Close();
		}
		/// <summary>
		/// Runs whatever SQL text it is given. DataBind has to finish before the reader and
		/// connection close, because the reader is consumed during binding.
		/// </summary>
		private void ShowData(string strs)
		{
			System.Data.SqlClient.SqlDataReader myreader;
			System.Data.SqlClient.SqlCommand mycommand=new System.Data.SqlClient.SqlCommand();
			mycommand.Connection=this.sqlConnection1;
			mycommand.CommandText=strs;
			this.sqlConnection1.Open();
			myreader=mycommand.ExecuteReader();
			this.DataGridPro1.DataSource=myreader;
			this.DataGridPro1.DataBind();
			myreader.Close();
			this.sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(!this.IsPostBack)
			{
				this.ShowNone();
			}
			// The stored condition is used once and then removed, so a later postback without a
			// new search does not repeat it.
			if(Session["QueryCondition"]!=null)
			{
				ShowData(Session["QueryCondition"].ToString());
				Session["QueryCondition"]=null;
			}
			// This check runs last, so nodate=true clears any rows bound just above.
			if(Request.QueryString["nodate"]!=null)
			{
				this.ShowNone();
			}
		}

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
			this.Init += new System.EventHandler(this.queryhistory_main_Init);

		}
		#endregion

		/// <summary>
		/// Each column's header and DataField are both set to the column name, so the names must
		/// match the columns selected in ShowNone and in the SQL stored in QueryCondition. The
		/// columns are added in Init so they exist on every request.
		/// </summary>
		private void queryhistory_main_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn myboundcolumn;
			string[] str=new string[5];
			str[0]="物料编号";
			str[1]="货币名称";
			str[2]="物料名称";
			str[3]="供应商物料编号";
			str[4]="供应商物料简称";
			for(int j=0;j<=str.GetUpperBound(0);j++)
			{
				myboundcolumn=new System.Web.UI.WebControls.BoundColumn();
				myboundcolumn.HeaderText=str[j];
				myboundcolumn.DataField=str[j];
				this.DataGridPro1.theDataGrid.Columns.Add(myboundcolumn);
			}
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.theDataGrid.Width=676;
			DataGridPro1.bAllowSelection=false;
		}

		
	}
}
