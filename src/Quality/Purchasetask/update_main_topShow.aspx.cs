/*
 * A read-only view of one inspection row. The strNumber query string is split on '①' into 检验单号, 行号
 * and 厂商类别, and those three parameters select the row from 质量检验_检验主表, which is bound to DataGrid1.
 * The page has no event handling.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// 检验结果录入的表头（显示）：update_left 选中的检验单行（strNumber = 检验单号①行号①厂商类别）的
	/// 物料、数量和判定结果。
	/// </summary>
	public class update_main_topShow : System.Web.UI.Page
	{
		protected DataGrid DataGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// With no key, or with fewer than three parts, the grid stays unbound and the page
			// shows nothing.
			if (Request.QueryString["strNumber"] == null || Request.QueryString["strNumber"] == "")
				return;
			string[] value = Request.QueryString["strNumber"].Split(new Char[] {'①'});
			if (value.Length < 3)
				return;
			SqlDataAdapter da = new SqlDataAdapter("select 检验单号,行号,物料编号,厂商编号,到货日期,到货数量,应检数量,合格数量,不合格数量,判定结果,状态 from 质量检验_检验主表 where 检验单号=@no and 行号=@line and 厂商类别=@kind",
				System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			da.SelectCommand.Parameters.Add("@no", SqlDbType.NVarChar, 20).Value = value[0];
			da.SelectCommand.Parameters.Add("@line", SqlDbType.Int).Value = Convert.ToInt32(value[1]);
			da.SelectCommand.Parameters.Add("@kind", SqlDbType.NVarChar, 10).Value = value[2];
			DataTable dt = new DataTable();
			da.Fill(dt);
			DataGrid1.DataSource = dt;
			DataGrid1.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
