/*
 * Lists the 工艺路线_量具编号 rows linked through 工艺路线_工序量具 to the process whose key is in Session
 * "Selection". The column names are set in Init on every request and serve both as grid columns
 * and as the select list, so Init must run before Load. item_art_frame stores the selection and
 * then submits this frame, which sends the request down the postback branch.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// item_art_measure_middle 的摘要说明。
	/// </summary>
	public class item_art_measure_middle : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Static, so one array is shared by every request; each request reassigns it in Init
		/// before Load reads it.
		/// </summary>
		protected static string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if( ! this.Page.IsPostBack)
			{
				// An empty ID is sent as DBNull, and comparing 相关工序 with NULL matches no row, so
				// the first load shows an empty grid.
				ShowAll("");
			}
			else
			{
				// On postback Session "Selection" must already be set; item_art_frame sets it
				// before submitting this frame.
				ShowAll(Session["Selection"].ToString());
			}
			
		}
		
		private void ShowAll(string ID)
		{
			
			SqlCommand c;
			c=new SqlCommand();
			c.Connection=sqlConnection1;
			sqlConnection1.Open();
			c.CommandText="select "+strs[0];
		
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				c.CommandText =c.CommandText + ","+strs[i];
			}
			c.CommandText=c.CommandText+"   from 工艺路线_量具编号 where 量具编号 in "+
				" (select 量具编号 from 工艺路线_工序量具 "+" where 相关工序=@id)";
			c.Parameters.Add(new SqlParameter("@id",ID==null || ID=="" ? (object)DBNull.Value : ID));
			SqlDataReader dr;
			dr=c.ExecuteReader(); 
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close(); 

		}
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind() ; 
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
this.Init += new System.EventHandler(this.item_art_measure_middle_Init);
		}
		#endregion


		private void item_art_measure_middle_Init(object sender, System.EventArgs e)
		{
			//量具编号
			//量具名称
			//量具规格
			//量具分类
			//备注

			DataGridPro1.bAllowSelection=false;
			// The grid fills the frame width and, with selection turned off, only displays rows.
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			strs=new string[5];
			strs[0]="量具编号";
			strs[1]="量具名称";
			strs[2]="量具规格";
			strs[3]="量具分类";
			strs[4]="备注";
			BoundColumn bc;
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText=strs[i];
				bc.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			
		}
	}
}
