/*
 * Relays a toolbar event from the top frame to the main frame. On a postback carrying Check,
 * Output or Print in Session["Event"], it stores the trimmed drop-down text as GXtypes_check,
 * unless that text is "全部", and then submits the main frame's form. The first load only clears the
 * event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techcheck_middle 的摘要说明。
	/// </summary>
	public class techcheck_middle : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				Session["Event"] = null;
				return;
			}
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Check":
					case "Output":
					case "Print":
						// Leaving GXtypes_check unset makes the main page check for all three
						// process types.
						if (DropDownList1.SelectedItem.Text.ToString().Trim() != "全部")
						{
							Session.Add("GXtypes_check", DropDownList1.SelectedItem.Text.ToString().Trim());
						}
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techcheck_main");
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
	}
}
