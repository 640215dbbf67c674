/*
 * Builds a navigation tree of feature options, loading one level at a time from the option-code
 * table. A digit string read from the parameter table sets how many characters each code level
 * adds, and GetEncodeRule_FLBH turns it into cumulative code lengths that the queries and
 * insertions use to tell levels apart. The first request fills the root and the top level. Later
 * requests carry the index of the node to expand in the Expand field, and Page_Load stores that
 * index and its depth in ViewState for FillTreeView. Each node links to define_main_color.aspx in
 * the frame_main frame, with the option's fields as query parameters.
 */
namespace brametra.ProductData.FeaturesOption
{
	using System;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	public class define_left : Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		/// <summary>
		/// Row 0 is {0,0}, and row i holds the width of code level i and the total code length up
		/// to it. For example, rule "2233" gives {2,2},{2,4},{3,7},{3,10}.
		/// </summary>
		protected int[][] arrEncodeRule;


		// Data Member
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//---- Define function for define_left.aspx  ---------------

		private void GetEncodeRule_FLBH()
		{
			string EncodeRule="";
			int i;

			SqlCommand myCommand02=new SqlCommand();
			myCommand02.Connection=sqlConnection1;
			myCommand02.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myReader02=myCommand02.ExecuteReader();

			// If the parameter row is missing, EncodeRule stays empty and the array gets only row
			// 0.
			if(myReader02.Read())
			{
				EncodeRule=myReader02[0].ToString();
			}


			this.arrEncodeRule=new int[EncodeRule.Length+1][];

			for(i=0;i<EncodeRule.Length+1;i++)
			{
				this.arrEncodeRule[i] = new int[2];
			}

			this.arrEncodeRule[0][0]=0;
			this.arrEncodeRule[0][1]=0;

			for(i=1;i<EncodeRule.Length+1;i++)
			{
				// Each character is read as one decimal digit, the number of characters that level
				// adds to a code.
				this.arrEncodeRule[i][0]=EncodeRule[i-1]-'0';
				// The running total is the full code length of an option at level i.
				this.arrEncodeRule[i][1]=this.arrEncodeRule[i-1][1]+this.arrEncodeRule[i][0];
			}

			myReader02.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

            // ----------------Put user code to initialize the page here--------------------

			
			if(!IsPostBack)
			{
				TreeView1.SelectExpands=true;

				// The rule must be loaded before any fill, since the fills index arrEncodeRule. It
				// is not kept in ViewState, so the expand branch below loads it again on each
				// expand request.
				GetEncodeRule_FLBH();

				this.ViewState.Add("nodelevel",1);
				FilltheTree_FirstLevel();

				// Expanding a node on the client runs ExpandAdd(), and the branch below handles
				// the request that carries the Expand value.
				TreeView1.Attributes.Add("onexpand","ExpandAdd();");

			}

			// when popup will need the following code of detection Expand
			if(Request["Expand"]!=null && Request["Expand"]!="")
			{
				string nodeindex=Request["Expand"];
							
				// The expand index has the form "0", "0.3" or "0.3.1", so its number of parts tells
				// the depth: 1 is the root, 3 a child of the root, 5 a grandchild, and 7 anything
				// deeper.
				int nodelevel=nodeindex.Split('.').Length*2-1;
				if(nodelevel>7)
				{
					nodelevel=7;
				}

				GetEncodeRule_FLBH();
							
				this.ViewState.Remove("nodelevel");
				// FillTreeView reads the node index and depth from ViewState, not from its
				// arguments.
				this.ViewState.Add("nodeindex",nodeindex);
				this.ViewState.Add("nodelevel",nodelevel);

				if((int)this.ViewState["nodelevel"]==1)
				{
					FilltheTree_FirstLevel();
				}
				else
				{
					FillTreeView();
				}

				// Clearing the hidden field keeps the same expansion from running again on the
				// next postback.
				JSUtil.ExecuteBlock(this,"window.document.all.Expand.value=\"\";");
			}

		}


		private void FilltheTree_FirstLevel()
		{
			TreeView1.Nodes.Clear();

			TreeNode theNode;
	
			SqlCommand myCommand00 = new SqlCommand();
			myCommand00.Connection=sqlConnection1;
			// Top-level options are those whose code length equals the third-last cumulative
			// length, which is 4 for rule "2233".
			myCommand00.CommandText=string.Format("Select 选项编号,选项名称,选项集合,默认关系,备注 from 特征选项_选项编号 where len(选项编号)={0}",this.arrEncodeRule[this.arrEncodeRule.Length-3][1]);
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myReader00=myCommand00.ExecuteReader();

			theNode=new TreeNode();

			theNode.ID=null;
			theNode.Text = "产品系列";
			theNode.NavigateUrl = "define_main_color.aspx?PdefineID=&PdefineName=&Collective=&Pdefult=&ReMark=";

			TreeView1.Nodes.Add(theNode);
			TreeView1.ShowPlus = true;

			while(myReader00.Read())
			{
				theNode=new TreeNode();
				// CheckOnce lets the node be offered as expandable before its children are loaded.
				theNode.Expandable=ExpandableValue.CheckOnce;
				theNode.ID=myReader00[0].ToString();
				theNode.Text=myReader00[0].ToString()+"&nbsp &nbsp &nbsp"+myReader00[1].ToString();
				theNode.NavigateUrl=string.Format("define_main_color.aspx?PdefineID={0}&PdefineName={1}&Collective={2}&Pdefult={3}&ReMark={4}",Server.UrlEncode(myReader00[0].ToString()),Server.UrlEncode(myReader00[1].ToString()),Server.UrlEncode(myReader00[2].ToString()),Server.UrlEncode(myReader00[3].ToString()),Server.UrlEncode(myReader00[4].ToString()));
				TreeView1.Target="frame_main";

				// The code has the top-level length, so InsertIntoTreeView adds it straight under
				// the root node.
				InsertIntoTreeView(TreeView1.Nodes[0],theNode);
			}
			myReader00.Close();
			sqlConnection1.Close();
		}

		
		private void FillTreeView()
		{

			bool blnNextLevel=false;

			TreeNode theNode;
			
			SqlCommand myCommand01 = new SqlCommand();
			myCommand01.Connection=sqlConnection1;


			int intCurrentLevel = (int)this.ViewState["nodelevel"];

			// Node text begins with the code, so cutting it to a level's length gives the prefix
			// used in the LIKE match.
			string strCurrentCode = TreeView1.GetNodeFromIndex((string)this.ViewState["nodeindex"]).Text.ToString();

			// Old children are cleared so that expanding a node again does not add them twice.
			TreeView1.GetNodeFromIndex((string)this.ViewState["nodeindex"]).Nodes.Clear();

			System.Data.SqlClient.SqlDataReader myReader01;

			// Depth 3 is a top-level option, and its children are codes of the second-last
			// cumulative length (7 for "2233"). Depth 5 loads the last level (10 characters).
			if((int)this.ViewState["nodelevel"]==3 || (int)this.ViewState["nodelevel"]==4)
			{
				strCurrentCode=strCurrentCode.Substring(0,this.arrEncodeRule[this.arrEncodeRule.Length-3][1]);
				myCommand01.CommandText=string.Format("Select  选项编号,选项名称,选项集合,默认关系,备注  from  特征选项_选项编号 where 选项编号 like @code+'%'  and len(选项编号)={0}",this.arrEncodeRule[this.arrEncodeRule.Length-2][1]);
				myCommand01.Parameters.Add(new SqlParameter("@code",strCurrentCode));
			}

			if((int)this.ViewState["nodelevel"]==5 || (int)this.ViewState["nodelevel"]==6)
			{
				strCurrentCode=strCurrentCode.Substring(0,this.arrEncodeRule[this.arrEncodeRule.Length-2][1]);
				myCommand01.CommandText=string.Format("Select  选项编号,选项名称,选项集合,默认关系,备注  from  特征选项_选项编号 where 选项编号 like @code+'%'  and len(选项编号)={0}",this.arrEncodeRule[this.arrEncodeRule.Length-1][1]);
				myCommand01.Parameters.Add(new SqlParameter("@code",strCurrentCode));
			}

			// Depth 7 has no further level to load.
			if((int)this.ViewState["nodelevel"]==7)
			{
				return;
			}

			sqlConnection1.Open();
			myReader01=myCommand01.ExecuteReader();
			
	
			while(myReader01.Read())
			{
				blnNextLevel=true;
				theNode=new TreeNode();
				theNode.ID=myReader01[0].ToString();
				theNode.Text=myReader01[0].ToString()+"&nbsp &nbsp &nbsp"+myReader01[1].ToString();
				
				// Options of the last level get no expand marker.
				if((int)this.ViewState["nodelevel"]!=5 && (int)this.ViewState["nodelevel"]!=6)
				{
					theNode.Expandable=ExpandableValue.CheckOnce;
				}

				theNode.NavigateUrl=string.Format("define_main_color.aspx?PdefineID={0}&PdefineName={1}&Collective={2}&Pdefult={3}&ReMark={4}",Server.UrlEncode(myReader01[0].ToString()),Server.UrlEncode(myReader01[1].ToString()),Server.UrlEncode(myReader01[2].ToString()),Server.UrlEncode(myReader01[3].ToString()),Server.UrlEncode(myReader01[4].ToString()));
				TreeView1.Target="frame_main";

				InsertIntoTreeView(TreeView1.GetNodeFromIndex((string)this.ViewState["nodeindex"]),theNode);
			}
			
			myReader01.Close();
			sqlConnection1.Close();

			TreeView1.GetNodeFromIndex((string)this.ViewState["nodeindex"]).Expanded=true;

			// When the query returned no rows, the user is told the node is already a leaf.
			if(!blnNextLevel)
			{
				JSUtil.Alert(this, "此节点已经是末级节点！");
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load and the PreRender handler before the base
		/// initialization runs.
		/// </summary>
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
			this.PreRender += new System.EventHandler(this.define_left_PreRender);
		}
        #endregion


		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode newNode)
		{
			string sSearchID="";
			int myDepthofMine;

			TreeNode mySearchNode=null;

			// An empty code only raises an alert, and the insertion still goes on.
			if(newNode.ID.ToString().Length==0)
			{
				JSUtil.Alert(this,"数据源出错~！");
			}

			// Codes as long as the top loaded level go straight under the given root.
			if(newNode.ID.ToString().Length==this.arrEncodeRule[this.arrEncodeRule.Length-3][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}


			// For a code of length 7 under "2233", GetDepthofMine gives 3. Stepping back to 2
			// takes the first 4 characters, the parent's code, which is then searched for across
			// the whole tree.
			myDepthofMine=GetDepthofMine(newNode);
			myDepthofMine--;
			sSearchID=newNode.ID.Substring(0,this.arrEncodeRule[myDepthofMine][1]);

			FindNodeByID(TreeView1.Nodes[0],sSearchID,ref mySearchNode);
			// The parent must already be in the tree. This holds when children are loaded under
			// the node being expanded.
			mySearchNode.Nodes.Add(newNode);

		}


		/// <summary>
		/// Returns the level whose cumulative length equals the code length, or -1 if no level
		/// matches.
		/// </summary>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			for(int i=1;i<this.arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==this.arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Searches depth-first below theRoot, without testing theRoot itself. It never stops
		/// early, so with repeated IDs the last match visited wins. If nothing matches, theAnswer
		/// keeps its incoming value.
		/// </summary>
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			foreach(TreeNode tn in theRoot.Nodes)
			{
				FindNodeByID(tn,szID,ref theAnswer);
				if(tn.ID==szID)
				{
					theAnswer=tn;
				}
			}
		}

		private void define_left_PreRender(object sender, System.EventArgs e)
		{
			// Puts the posted Expand value back as a hidden field, so the field is present on each
			// render for the next request.
			RegisterHiddenField("Expand",Request["Expand"]);
		}
	}
}
