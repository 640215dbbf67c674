/*
 * Dialog that collects a start and end 预测单号 and hands them to its opener through the
 * PreId_input0301 session value. Hidden1 carries the current step across postbacks. The value
 * clickedStart or clickedEnd opens the ForecastSalesNo.aspx picker and turns into clicked1 or
 * clicked2. A later load then copies ForecastNo_input into the start or end box. A RowFilterQuery
 * filter that arrives in the session is kept in ViewState and passed on to each picker opening.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input0301 预测单号范围
	/// </summary>
	public class input0301 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtIDStart;
		protected System.Web.UI.WebControls.TextBox txtIDEnd;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The session filter is moved into ViewState and cleared from the session, so it
			// survives this page's own postbacks without staying in the session for other pages.
			if (Session["RowFilterQuery"]!=null)
			{
				this.ViewState.Add("RowFilterQuery",Session["RowFilterQuery"]);
				Session["RowFilterQuery"]=null;
			}
			txtIDStart.BackColor = txtIDEnd.BackColor = Color.White;
			txtIDStart.Attributes.Add("ondblclick", "txtClick();");	
			txtIDEnd.Attributes.Add("ondblclick", "txtClick1();");
			this.Label2.ForeColor = Color.Blue;
			// Each opening branch returns right after opening the picker, so the fill step below
			// cannot run in the same request.
			if (Hidden1.Value == "clickedStart")
			{
				Hidden1.Value = "clicked1";
				
				if (this.ViewState["RowFilterQuery"]!=null)
				{
							Session.Add("RowFilterQueryString",this.ViewState["RowFilterQuery"]);
				}
				JSUtil.OpenDialog(this,"ForecastSalesNo.aspx",500,330,"input0301");
				return;
			}
			if (Hidden1.Value == "clickedEnd")
			{
				Hidden1.Value = "clicked2";

				if (this.ViewState["RowFilterQuery"]!=null)
				{
					Session.Add("RowFilterQueryString",this.ViewState["RowFilterQuery"]);
				}
				JSUtil.OpenDialog(this,"ForecastSalesNo.aspx",500,330,"input0301");
				return;
			}
			// clicked1 fills the start box and clicked2 the end box; the session value is cleared
			// afterwards so it is copied only once.
			if (Session["ForecastNo_input"] != null)
			{
				if (Hidden1.Value == "clicked1")
				{
					this.txtIDStart.Text = Session["ForecastNo_input"].ToString().Trim();
					Session["ForecastNo_input"] = null;
					return;
				}
				else
					if (Hidden1.Value == "clicked2")
				{
					this.txtIDEnd.Text = Session["ForecastNo_input"].ToString().Trim();
					Session["ForecastNo_input"] = null;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.input0301_PreRender);

		}
		#endregion

		private void input0301_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted dblclickvalue as a hidden field, so the value survives each
			// round trip.
			this.RegisterHiddenField("dblclickvalue",Request["dblclickvalue"]);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
		
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				string[] TempStr = new string[2];
				TempStr[0] = this.txtIDStart.Text.Trim();
				TempStr[1] = this.txtIDEnd.Text.Trim();
				// A blank end copies the start: "A" and "" give the range "A" to "A".
				if (TempStr[1] == "")
				{
					TempStr[1] = TempStr[0];
				}
				Session.Add("PreId_input0301",TempStr);

				// returnValue is set before the window closes so the opener receives SubmitForm.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	
	}
}
