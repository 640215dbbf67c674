/*
 * Uploads a file from the browser, echoes its bytes back in the response, and stores them in the
 * 文件内容 column of one row of the user-log table. All ADO.NET objects are page fields created on
 * each request. The button handler wires them together, fills a DataSet with the whole table, lets
 * a SqlCommandBuilder generate the insert and update statements, and writes the changed row back
 * with Update.
 */
using System;
using System.Data; 
using System.Data.SqlClient;
using System.Configuration;


namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// Summary description for test_table.
	/// </summary>
	public class test_table : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter(); 
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet(); 

        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.HtmlControls.HtmlInputFile File1;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
            this.Button1.Click += new EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void Button1_Click(object sender, System.EventArgs e)
        {
            theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]; 
            theSqlSelectCommand.Connection = theSqlConnection;
            theSqlDataAdapter.SelectCommand = theSqlSelectCommand;

            theSqlSelectCommand.CommandText = "SELECT 基础信息_用户日志.* FROM 基础信息_用户日志";
            theSqlDataAdapter.Fill(theDataSet, "log");

            // The builder derives its commands from the select statement, which requires the
            // result to include a primary key or unique column.
            SqlCommandBuilder cb = new SqlCommandBuilder(theSqlDataAdapter);
            theSqlDataAdapter.InsertCommand = cb.GetInsertCommand();
            theSqlDataAdapter.UpdateCommand = cb.GetUpdateCommand();                

            DataTable dt = theDataSet.Tables["log"];
            byte [] fileBytes = new byte[File1.PostedFile.ContentLength];
            // Read may return fewer bytes than requested, so the loop repeats until the buffer of
            // ContentLength bytes is full or the stream ends.
            int offset = 0, read;
            while (offset < fileBytes.Length && (read = File1.PostedFile.InputStream.Read(fileBytes, offset, fileBytes.Length - offset)) > 0) offset += read;
            
            Response.BinaryWrite(fileBytes);
            // Rows[1] is the second row of the filled table, so the table must hold at least two
            // rows.
            dt.Rows[1]["文件内容"] = fileBytes;

            theSqlDataAdapter.Update(dt);

        }
	}
}
