/*
 * Page reached from the category tree's links with a materID query value, holding start, end and
 * count text boxes, a label and a DataGridPro grid. It declares its own SQL command, connection,
 * adapter and data set objects, plus a template that adds a check box to grid cells.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.ProductionPlan
{
	/// <summary>
	/// carryPlan_mater_right 的摘要说明。
	/// </summary>
	public class carryPlan_mater_right : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();

		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
	
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox txtCount;
		protected System.Web.UI.WebControls.Label Label1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Puts one check box with ID "ckSet" into each container it is instantiated in. ckSet
		/// keeps only the most recently created box, so a check box for a given row has to be found
		/// through its container, for example with FindControl("ckSet").
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				// AutoPostBack makes each tick submit the page at once.
				ckSet.AutoPostBack = true;
				container.Controls.Add(ckSet);
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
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
