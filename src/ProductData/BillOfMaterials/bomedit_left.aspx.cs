using System;
using System.Collections;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.UI;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// The left frame of 产品结构维护 (frame_left, form bomedit_left): the structure tree of the
	/// product being maintained. bomedit_main1 opens the frame (leftposition.cols) and sets
	/// ParentIdofMateriel; bomedit_below submits this form after adding a child (InsertChild,
	/// ParentNode), the copy and replace dialogs after they change the structure
	/// (myCopyRefresh names the material copied to). A node shows its material in frame_main1.
	/// </summary>
	public class bomedit_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		private SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private Hashtable children=new Hashtable();

		private void LoadStructure()
		{
			SqlCommand sqlCommand1=new SqlCommand("select 父项编号,子项编号 from 产品结构_结构文件 order by 父项编号,子项编号",sqlConnection1);
			sqlConnection1.Open();
			SqlDataReader reader=sqlCommand1.ExecuteReader();
			while (reader.Read())
			{
				string strParent=reader[0].ToString().Trim();
				if (children[strParent]==null)
					children[strParent]=new ArrayList();
				((ArrayList)children[strParent]).Add(reader[1].ToString().Trim());
			}
			reader.Close();
			sqlConnection1.Close();
		}

		private bool Holds(string strRoot,string strMateriel,ArrayList path)
		{
			if (strRoot==strMateriel)
				return true;
			if (children[strRoot]==null || path.Contains(strRoot))
				return false;
			path.Add(strRoot);
			foreach (string strChild in (ArrayList)children[strRoot])
				if (Holds(strChild,strMateriel,path))
					return true;
			return false;
		}

		private Microsoft.Web.UI.WebControls.TreeNode NewNode(string strMateriel,string strPath,ArrayList path)
		{
			Microsoft.Web.UI.WebControls.TreeNode node=new Microsoft.Web.UI.WebControls.TreeNode();
			node.ID=strPath;
			node.Text=strMateriel;
			node.NavigateUrl="bomedit_main1.aspx?MaterielNumber=" + Server.UrlEncode(strMateriel);
			node.Expanded=true;
			// A material already on the way down is not opened again, so a nested structure
			// cannot loop.
			if (children[strMateriel]!=null && !path.Contains(strMateriel))
			{
				path.Add(strMateriel);
				int i=0;
				foreach (string strChild in (ArrayList)children[strMateriel])
				{
					Microsoft.Web.UI.WebControls.TreeNode child=NewNode(strChild,strPath + "_" + (i++).ToString(),path);
					node.Nodes.Add(child);
				}
				path.RemoveAt(path.Count-1);
			}
			return node;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			LoadStructure();
			if (Session["myCopyRefresh"]!=null)
			{
				ViewState["Root"]=Session["myCopyRefresh"].ToString();
				Session.Remove("myCopyRefresh");
			}
			else if (Session["ParentNode"]!=null)
			{
				// a child added under a material the tree does not hold: the tree shows that material
				if (ViewState["Root"]==null || !Holds(ViewState["Root"].ToString(),Session["ParentNode"].ToString(),new ArrayList()))
					ViewState["Root"]=Session["ParentNode"].ToString();
				Session.Remove("ParentNode");
				Session.Remove("InsertChild");
			}
			else if (Session["ParentIdofMateriel"]!=null && (ViewState["Root"]==null || !Holds(ViewState["Root"].ToString(),Session["ParentIdofMateriel"].ToString(),new ArrayList())))
			{
				ViewState["Root"]=Session["ParentIdofMateriel"].ToString();
			}
			TreeView1.Nodes.Clear();
			if (ViewState["Root"]==null)
				return;
			TreeView1.Nodes.Add(NewNode(ViewState["Root"].ToString(),"n",new ArrayList()));
			TreeView1.Target="frame_main1";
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
