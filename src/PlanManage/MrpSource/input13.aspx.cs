/*
 * Fills txtNo from a forecastno.aspx picker. When Hidden1 holds clicked, the page opens the dialog
 * and changes Hidden1 to get. Each later load in the get state copies input13forecastno from the
 * session into txtNo and clears it.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input13 的摘要说明。
	/// </summary>
	public class input13 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.txtNo.Attributes.Add("ondblclick", "txtDblclick(this)");
			FillText();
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

		private void FillText()
		{
			switch(Hidden1.Value)
			{
				case "clicked":
					Hidden1.Value="get";
					JSUtil.OpenDialog(this,"forecastno.aspx",230,215,"input13");
					break;
				case "get":
					// Hidden1 stays get after filling, so any later postback copies a new value if
					// the session holds one.
					if (Session["input13forecastno"]!=null)
					{
						this.txtNo.Text = Session["input13forecastno"].ToString();
						Session["input13forecastno"] = null;
					}
					break;
			}
		}
			
	}
}
