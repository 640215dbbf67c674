namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls ;
	/// <summary>
	///主计划计算后，显示信息 
	/// </summary>
	public class mpscount_display : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblDisp;
		protected System.Web.UI.WebControls.Button Button1;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first postback after "ShowAll", the label is shown, the event moves to the
			// next step, and a hidden frame's form is submitted to run the calculation.
			if (IsPostBack && Session ["Event"] !=null && Session ["Event"].Equals("ShowAll")) 
			{
				// 显示标签
				lblDisp.Visible = true;
				Session.Add("Event","Culculate");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_hidden\"].mpscount_hidden");

				return;
			}

			// The result flag is removed after it is read, so the message appears only once; any
			// value other than "Yes" or "No" clears the label.
			if (Session["Finished"] != null)
			{						
				switch(Session ["Finished"].ToString().Trim ()) 
				{
					case "Yes":
						Session.Remove("Finished");
						lblDisp.Text = "重计算成功！";
						break;
					case "No":
						Session.Remove("Finished");
						lblDisp.Text = "重计算不成功";
						break;
					default:
						Session.Remove("Finished");
						lblDisp.Text = null;
						break;
				}
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion
	}
}
