/*
 * Runs the input frame of the bill-of-materials query, with a material ID box and a date box. A
 * material ID left in Session["MaterielID"] is filled in once and then removed. Every postback
 * copies both boxes into Session["QueryBomID"] and Session["QueryBomDate"] and submits the
 * query_below frame, which reads them.
 */
using System;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// query_main 的摘要说明。
	/// </summary>
	public class query_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Double-clicking a box calls the named client-side script function, so those
			// functions must exist on the page.
			TextBox1.Attributes.Add("OnDblClick","dblClick1();");
			TextBox2.Attributes.Add("OnDblClick","dblClick2();");

			if (Session["MaterielID"]!=null)
			{
				TextBox1.Text=Session["MaterielID"].ToString();
				Session.Remove("MaterielID");
			}
			// 回车和 query_top 的按钮提交本页：物料编号和日期交给 query_below 列出结构
			if (IsPostBack)
			{
				// Every postback stores the current text, and an empty box stores an empty string.
				Session["QueryBomID"]=TextBox1.Text;
				Session["QueryBomDate"]=TextBox2.Text;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].query_below");
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
