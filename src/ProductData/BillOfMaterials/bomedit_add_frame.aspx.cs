using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Configuration;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_add_frame.
	/// </summary>
	public class bomedit_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;

		/// <summary>
		/// The connection string is read from the BrametraSqlConnectionString app setting each time
		/// the page is created.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private int AddRecord()
		{
			SqlCommand mySqlCmd=new SqlCommand();
			mySqlCmd.Connection=sqlConnection1;

			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(null==Session["uid"] || ""==Session["uid"].ToString())
			{
				Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				// Ends the response so that no field handling runs for a user who is not signed
				// in.
				Response.End();
			}
			if(!IsPostBack)
			{
				// Added only on the first request, since view state keeps the attributes across
				// postbacks. The page script must define dblClick and blur.
				TextBox1.Attributes.Add("OnDblClick", "dblClick();");
				TextBox1.Attributes.Add("OnBlur", "blur();");
			}
			// Any nonempty code gets the simple alert. The Save check below runs whenever a pending
			// add is present.
			if(TextBox1.Text.Trim()!="")
			{
				JSUtil.Alert(this,"ok");
			}
			if(Session["Save"]!=null && Session["Save"].ToString()=="Add")
			{
				//检查不同的文本框输入合法性
				if(TextBox1.Text.Trim()=="")
				{
					JSUtil.Alert(this,"子项编号不能为空！");
					// Clears the pending add and flags SaveError so the top frame, once reloaded,
					// can see that the save failed.
					Session.Remove("Save");
					Session.Add("SaveError","yes");
					JSUtil.ExecuteStartup(this,@"parent.frames[""frame_top""].location=""bomedit_top.aspx""");
				}
				else
				{
					string query=TextBox1.Text.ToString().Trim();
					for(int i=0;i<query.Length;i++)
					{
						// Only ASCII letters and digits are accepted. Full-width or other Unicode
						// characters fail this check.
						if(query[i]<='z' && query[i]>='a')
							continue;
						else if (query[i]<='9' && query[i]>='0')
							continue;
						else if (query[i]<='Z' && query[i]>='A')
							continue;
						else
						{
							JSUtil.Alert(this,"输入的子项编号有误，请重新输入！");
							// Stops at the first invalid character so the user sees only one
							// alert.
							break;
						}
					}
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
