/*
 * Fills the text boxes of a multi-page form with the stored record of one material. The material
 * code comes from the previous page through session key "archivesArgs". On the first request,
 * Page_Load passes that code to five loaders in turn. Each loader queries a different table on the
 * same code column and copies the first matching row into boxes named by its own prefix plus a
 * running number. The loaders share one connection, and each opens and closes it itself, so they
 * must run one after another.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// MaterielArchives 的摘要说明。
	/// </summary>
	public class MaterielArchives : System.Web.UI.Page
	{
		/// <summary>
		/// Created per request from the application setting. Every loader opens it and closes it in
		/// finally, because opening an SqlConnection that is already open throws
		/// InvalidOperationException.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1  = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.TabStrip TabStrip;
		protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
		/// <summary>
		/// Copies columns 1 to 17 into TextBox001 to TextBox0017. The counter t moves in step with
		/// i, so i=1 gives "TextBox001" and i=17 gives "TextBox0017", and column 0 is skipped. The
		/// row must have at least 18 columns, and every named box must exist inside MultiPage1.
		/// Otherwise the indexer throws, or the cast of a null FindControl result fails when it is
		/// used. A DBNull column becomes an empty string, and the text and the tooltip get the same
		/// trimmed value.
		/// </summary>
		private void LoadData1(string thestrs)
		{
			System.Data.SqlClient.SqlCommand theCmd=new System.Data.SqlClient.SqlCommand();
			theCmd.Connection=sqlConnection1;
			theCmd.CommandText="select * from 物料档案_基本档案 where 物料编号=@code";
			theCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@code",thestrs));
			sqlConnection1.Open();
			try
			{
			System.Data.SqlClient.SqlDataReader theDr=theCmd.ExecuteReader();
			int t=1;
			string n="";
			// Only the first matching row is used. With no match, the boxes keep the text the
			// markup gives them.
			if (theDr.Read())
			{
				for (int i=1;i<18;i++)
				{
					n="TextBox00"+t.ToString();
					t++;
					((TextBox)MultiPage1.FindControl(n)).Text=theDr[i].ToString().Trim();
					((TextBox)MultiPage1.FindControl(n)).ToolTip=theDr[i].ToString().Trim();
				}
			}
			theDr.Close();
			}
			finally
			{
			sqlConnection1.Close();
			}
			
		}
		/// <summary>
		/// Same pattern for columns 1 to 10, filling TextBox221 to TextBox2210.
		/// </summary>
		private void LoadData2(string thestrs)
		{
			System.Data.SqlClient.SqlCommand theCmd=new System.Data.SqlClient.SqlCommand();
			theCmd.Connection=sqlConnection1;
			theCmd.CommandText="select * from 物料档案_成本档案  where 物料编号=@code";
			theCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@code",thestrs));
			sqlConnection1.Open();
			try
			{
			System.Data.SqlClient.SqlDataReader theDr=theCmd.ExecuteReader();
			int t=1;
			string n="";
			if (theDr.Read())
			{
				for (int i=1;i<11;i++)
				{
					n="TextBox22"+t.ToString();
					t++;
					((TextBox)MultiPage1.FindControl(n)).Text=theDr[i].ToString().Trim();
					((TextBox)MultiPage1.FindControl(n)).ToolTip=theDr[i].ToString().Trim();
				}
			}
			theDr.Close();
			}
			finally
			{
			sqlConnection1.Close();
			}
			
		}
		/// <summary>
		/// Same pattern for columns 1 to 28, filling TextBox331 to TextBox3328.
		/// </summary>
		private void LoadData3(string thestrs)
		{

			System.Data.SqlClient.SqlCommand theCmd=new System.Data.SqlClient.SqlCommand();
			theCmd.Connection=sqlConnection1;
			theCmd.CommandText="select * from 物料档案_控制档案 where  物料编号=@code";
			theCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@code",thestrs));
			sqlConnection1.Open();
			try
			{
			System.Data.SqlClient.SqlDataReader theDr=theCmd.ExecuteReader();
			int t=1;
			string n="";
			if (theDr.Read())
			{
				for (int i=1;i<29;i++)
				{
					n="TextBox33"+t.ToString();
					t++;
					((TextBox)MultiPage1.FindControl(n)).Text=theDr[i].ToString().Trim();
					((TextBox)MultiPage1.FindControl(n)).ToolTip=theDr[i].ToString().Trim();
				}
			}
			theDr.Close();
			}
			finally
			{
			sqlConnection1.Close();
			}
		}
		/// <summary>
		/// Same pattern for columns 1 to 15, filling TextBox441 to TextBox4415.
		/// </summary>
		private void LoadData4(string thestrs)
		{
			System.Data.SqlClient.SqlCommand theCmd=new System.Data.SqlClient.SqlCommand();
			theCmd.Connection=sqlConnection1;
			theCmd.CommandText="select * from 物料档案_设计档案 where  物料编号=@code";
			theCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@code",thestrs));
			sqlConnection1.Open();
			try
			{
			System.Data.SqlClient.SqlDataReader theDr=theCmd.ExecuteReader();
			int t=1;
			string n="";
			if (theDr.Read())
			{
				for (int i=1;i<16;i++)
				{
					n="TextBox44"+t.ToString();
					t++;
					((TextBox)MultiPage1.FindControl(n)).Text=theDr[i].ToString().Trim();
					((TextBox)MultiPage1.FindControl(n)).ToolTip=theDr[i].ToString().Trim();
				}
			}
			theDr.Close();
			}
			finally
			{
			sqlConnection1.Close();
			}
			
		}
		/// <summary>
		/// Same pattern for columns 1 to 17, filling TextBox551 to TextBox5517.
		/// </summary>
		private void LoadData5(string thestrs)
		{
			System.Data.SqlClient.SqlCommand theCmd=new System.Data.SqlClient.SqlCommand();
			theCmd.Connection=sqlConnection1;
			theCmd.CommandText="select * from 物料档案_数量档案 where 物料编号=@code";
			theCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@code",thestrs));
			sqlConnection1.Open();
			try
			{
			System.Data.SqlClient.SqlDataReader theDr=theCmd.ExecuteReader();
			int t=1;
			string n="";
			if (theDr.Read())
			{
				for (int i=1;i<18;i++)
				{
					n="TextBox55"+t.ToString();
					t++;
					((TextBox)MultiPage1.FindControl(n)).Text=theDr[i].ToString().Trim();
					((TextBox)MultiPage1.FindControl(n)).ToolTip=theDr[i].ToString().Trim();
				}
			}
			theDr.Close();
			}
			finally
			{
			sqlConnection1.Close();
			}
			
		}



		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loads only on the first request, and only when a code was handed over. Postbacks
			// keep the boxes' contents through view state instead of reloading them from the
			// database.
			if (!IsPostBack && Session["archivesArgs"]!=null)
			{
				string thestrs=Session["archivesArgs"].ToString();
				this.LoadData1(thestrs);
				this.LoadData2(thestrs);
				this.LoadData3(thestrs);
				this.LoadData4(thestrs);
				this.LoadData5(thestrs);
				// Cleared only after all five loaders succeed, so a later direct visit shows no
				// record. If any loader throws, the code stays in session.
				Session["archivesArgs"]=null;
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


	}
}
