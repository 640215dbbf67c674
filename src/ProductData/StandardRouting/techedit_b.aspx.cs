/*
 * Builds a navigation tree with a root and three child nodes on every request, after the login
 * check. Each node links to techedit_d.aspx with PhaseID and PhaseName in the query string, and
 * the links open in frame_d.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_b.
	/// </summary>
	public class techedit_b : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
	
		private void FillTreeView()
		{
			// The tree is rebuilt on every load, postbacks included, so clearing it first makes
			// each request start from an empty tree.
			TreeView1.Nodes.Clear();

			Microsoft.Web.UI.WebControls.TreeNode t = new Microsoft.Web.UI.WebControls.TreeNode();	

			t.ID = null;
			// The root links with an empty PhaseID and PhaseName.
			t.NavigateUrl = "techedit_d.aspx?PhaseID=&PhaseName=";
			t.Text = "工序类型";
			t.Expanded = true;

			TreeView1.Nodes.Add(t);
			//设置Root树节点属性
			t.SelectedStyle.Add("BACKGROUND-COLOR", "transparent");
			t.DefaultStyle.Add("BACKGROUND-COLOR", "transparent");
			t.SelectedStyle.Add("COLOR", "navy");
			t.SelectedStyle.Add("FONT-SIZE", "8pt"); 
			t.HoverStyle.Add("FONT-SIZE", "8pt");
			t.HoverStyle.Add("COLOR", "purple");
			t.DefaultStyle.Add("FONT-SIZE", "8pt");
			t.DefaultStyle.Add("COLOR", "black");
			t.HoverStyle.Add("BACKGROUND-COLOR", "transparent");
			t.Expanded = true;

			string[] strModel = {"M-----[制造]","S------[准备]","P-----[计划]"};

			//创建树节点
			for( int i=0;i<3;i++)
			{
				t = new Microsoft.Web.UI.WebControls.TreeNode();

				// The node ID is the first character of each entry; for example, "M-----[制造]"
				// gives "M". The ID and the full text are URL-encoded into the link.
				t.ID = strModel[i].Substring(0, 1);
				t.Text = strModel[i];
				t.NavigateUrl = string.Format("techedit_d.aspx?PhaseID={0}&PhaseName={1}", Server.UrlEncode(t.ID.ToString()), Server.UrlEncode(t.Text.ToString()));

				// Children go under Nodes[0], which is the root added just above.
				TreeView1.Nodes[0].Nodes.Add(t);
				t.SelectedStyle.Add("BACKGROUND-COLOR", "transparent");
				t.DefaultStyle.Add("BACKGROUND-COLOR", "transparent");
				t.SelectedStyle.Add("COLOR", "navy");
				t.SelectedStyle.Add("FONT-SIZE", "10pt"); 
				t.HoverStyle.Add("FONT-SIZE", "8pt");
				t.HoverStyle.Add("COLOR", "purple");
				t.DefaultStyle.Add("FONT-SIZE", "8pt");
				t.DefaultStyle.Add("COLOR", "black");
				t.HoverStyle.Add("BACKGROUND-COLOR", "transparent");
			}

			TreeView1.ShowPlus		= false;
			TreeView1.ShowLines		= false;
			TreeView1.ShowToolTip	= false;			
			// Every link in the tree opens in the frame named frame_d.
			TreeView1.Target		= "frame_d";
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// FillTreeView runs only after the session check has passed.
			FillTreeView();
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
