/*
 * Builds a listing of the feature option table for printing or export when another frame leaves
 * "Print" or "Output" in the session "Event" key. Page_Load reads that key and runs
 * Prepare_Print_Output first, which fills theDataTable from the database and binds it to the grid.
 * Print then emits a startup script with the column layout. Output instead puts the grid's table
 * in session and opens a modal output dialog. Both branches depend on the table built first, and
 * the key is cleared afterwards.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI; 
using System.Data.SqlClient;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Configuration ;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// productdefine_Print 的摘要说明。
	/// </summary>
	public class productdefine_Print : System.Web.UI.Page
	{
		/// <summary>
		/// Columns are added to this table on every call of Prepare_Print_Output, so it can run
		/// only once per request; a second call throws on the duplicate column names.
		/// </summary>
		private DataTable theDataTable = new DataTable();
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Scratch row reused for each record the reader returns.
		/// </summary>
		private DataRow theDataRow = null;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Prepare_Print_Output()
		{	
			theDataTable.Columns.Add(new DataColumn("选项编号", typeof(string)));
			theDataTable.Columns.Add(new DataColumn("选项名称", typeof(string)));
			theDataTable.Columns.Add(new DataColumn("选项集合", typeof(string)));
			theDataTable.Columns.Add(new DataColumn("默认关系", typeof(string)));
			theDataTable.Columns.Add(new DataColumn("备注", typeof(string)));

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "select 选项编号,选项名称,选项集合,默认关系,备注  from 特征选项_选项编号";
			sqlConnection1.Open();
			SqlDataReader rdr = cmd.ExecuteReader();
			while(rdr.Read())
			{
				theDataRow = theDataTable.NewRow();
				theDataRow[0] = rdr[0].ToString();
				theDataRow[1] = rdr[1].ToString();
				theDataRow[2] = rdr[2].ToString();

				// The relation column is matched on the reader's text. A bit value gives "True"
				// (the "与" AND label) or "False" (the "非" NOT label), and a database NULL gives ""
				// (the "或" OR label). Any other text leaves the cell null.
				if(rdr[3].ToString() == "True")
				{
					theDataRow[3] = "“与”关系";
				}
				if(rdr[3].ToString() == "False")
				{
					theDataRow[3] = "“非”关系";
				}
				if(rdr[3].ToString() == "")
				{
					theDataRow[3] = "“或”关系";
				}
				theDataRow[4] = rdr[4].ToString();
				theDataTable.Rows.Add(theDataRow);
			}
			rdr.Close();
			sqlConnection1.Close();

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.DataSource = theDataTable;
			DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Event"] != null)
			{
				// Trim tolerates padding. Any other value does nothing and stays in session.
				switch(Session["Event"].ToString().Trim())
				{
					case "Print":
						this.Prepare_Print_Output();
						this.Print(theDataTable);
						// Clearing the key stops a reload of this frame from printing again.
						Session["Event"] = null;
						break;

					case "Output":
						this.Prepare_Print_Output();
						this.Output();
						Session["Event"] = null;
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 直接打印。
		/// </summary>
		/// <param name="theDataGrid"></param>
		private void Print(DataTable theDataGrid)
		{
			int Count = theDataGrid.Columns.Count;

			string script = "<script language=javascript>";

			//构造 col
			DataColumn dc;
			string[] arrColWidth = new string[theDataGrid.Columns.Count];
			int columnCount = 0;
			for(int i=0; i<theDataGrid.Columns.Count; i++)
			{
				dc = (DataColumn)theDataGrid.Columns[i];
				// Each column becomes a quoted JavaScript string holding a col element, keyed by
				// its caption (the column name, since no caption is set) and given a width of 100.
				// Joining with "+" makes the client concatenate them, so five columns give five
				// literals chained by "+".
				arrColWidth[columnCount++] = "\"<col colKey='" + dc.Caption + "' colWidth='100' colSelect='block'/>\"";
			}

			string strResult = string.Join("+", arrColWidth, 0, columnCount);
			script += "SetColWidth=" + strResult + ";\n";
			script += "title1=\"特征选项_选项编号\";\n";	
			script += "Print(\"特征选项_选项编号\");";
			script += "</script>";
			// A startup script is rendered at the end of the form, so it runs after the grid
			// markup exists.
			RegisterStartupScript("_print", script);
		}

		private void Output()
		{
			// The table goes into session because the dialog URL carries only a title and a page
			// name.
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "特征选项_选项编号";
			Session["dtOutputSrc"] = dt;

			string strScript = "<script language=javascript>";
			strScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strScript += "</script>";
			// Written straight into the response rather than registered, so it lands ahead of the
			// page markup.
			Response.Write(strScript);
		}
	}
}
