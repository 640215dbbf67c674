/*
 * Fills a start and end box from the forecastno.aspx picker. Action runs on every load. A box name
 * in Hidden1 opens the picker and switches Hidden1 to IDStart or IDEnd. The next load copies
 * input13forecastno from the session into that box and clears the session value. The session key
 * is the same one input13 reads.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input1401 预测单号范围
	/// </summary>
	public class input1401 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtIDStart;
		protected System.Web.UI.WebControls.TextBox txtIDEnd;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.Action();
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
		private void Action()
		{
			this.txtIDStart.BackColor = txtIDEnd.BackColor = Color.White;
			this.txtIDStart.Attributes.Add("ondblclick", "txtdblclick(this)");	
			this.txtIDEnd.Attributes.Add("ondblclick", "txtdblclick(this)");
			// The first two cases match the boxes' IDs and open the picker; the last two fill the
			// box that was chosen on the earlier request.
			switch(Hidden1.Value)
			{	case "txtIDStart":
					Hidden1.Value = "IDStart";
					JSUtil.OpenDialog(this,"forecastno.aspx",500,330,"input1401");
					break;

				case "txtIDEnd":
					Hidden1.Value = "IDEnd";
					JSUtil.OpenDialog(this,"forecastno.aspx",500,330,"input1401");
					break;

				case "IDStart":
					// Hidden1 keeps its value after filling, so a later postback that finds a new
					// session value refills the same box.
					if (Session["input13forecastno"] != null)
					{
						this.txtIDStart.Text = Session["input13forecastno"].ToString();
						Session["input13forecastno"] = null;
					}
					break;

				case "IDEnd":
					if (Session["input13forecastno"] != null)
					{
						this.txtIDEnd.Text = Session["input13forecastno"].ToString();
						Session["input13forecastno"] = null;
					}
					break;
			}
		}
		
	}
}
