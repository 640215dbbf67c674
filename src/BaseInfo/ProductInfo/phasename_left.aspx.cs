/*
 * Builds a tree of codes read from the database and shows it in the left frame. Each node links to
 * phasename_main.aspx with its code and name, and the link opens in frame_main. On the first
 * request, GetEncodeRule_FLBH turns a digit string setting into cumulative level lengths in
 * arrEncodeRule. FillTreeView then reads codes in sorted order, and InsertIntoTreeView hangs each
 * one under the node whose code is its prefix one level up, using GetDepthofMine and FindNodeByID.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
    using Microsoft.Web.UI.WebControls;
    using CrystalDecisions.Web;
    using CrystalDecisions.Shared;
    using CrystalDecisions.CrystalReports.Engine;
	public class phasename_left : System.Web.UI.Page
	{
        /// <summary>
        /// Both loaders share this one connection and each opens and closes it, so they must run
        /// one after the other, as Page_Load does.
        /// </summary>
        SqlConnection sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
        protected TreeView TreeView1;
        protected int[][] arrEncodeRule;

        #region Web Form 设计器生成的代码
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
            this.ID = "phasename_left";
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion

        /// <summary>
        /// Each character of the setting is one level's code length. For a setting "224" the result
        /// is {0,0},{2,2},{2,4},{4,8}. Slot 0 is a zero sentinel, so slot i-1 always exists, and
        /// column 1 holds the total code length up to level i. If no row is read, only the sentinel
        /// slot exists.
        /// </summary>
        private void GetEncodeRule_FLBH()
		{
			string dmgz="";
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
            sqlCommand1.CommandText="Select 设置值 From 系统数据_参数规则 Where (参数编号='231')" ;
            this.sqlConnection1.Open();

            SqlDataReader dreader;
            dreader = sqlCommand1.ExecuteReader();
            if(dreader.Read())
            {
                dmgz=dreader[0].ToString();
            }
            arrEncodeRule=new int[dmgz.Length+1][];
            int i;
            for(i=0;i<dmgz.Length+1;i++)
            {
                arrEncodeRule[i]=new int[2];//每个元素有两项，0：那段的长度，1：到这一段截止的长
            }
            //初始值都下0
            arrEncodeRule[0][0]=0;
            arrEncodeRule[0][1]=0;
            //从1开始不是初始的元素，除去0的位置，就是应该有规则的位置
            for(i=1;i<dmgz.Length+1;i++)
            {
                //由于前面已经除去，所以是从1开始
                //需要-48做个转换
                arrEncodeRule[i][0]=dmgz[i-1]-48;
                //需要前一位的信息
                arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
            }
            dreader.Close();
            this.sqlConnection1.Close();
        }
        
        //插入treeview分类
        private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
        {
            // A code whose length equals the first level's total goes straight under the root.
            // Otherwise its parent code is the prefix of the previous level's total length: under
            // rule "224", code "0102" has depth 2, so its parent is "01".
            string sztpid="";
            int index;
            TreeNode nodeAnswer=null;
            //如果恰好是第1级
            if (node.ID.ToString().Length==this.arrEncodeRule[1][1])
            {
                theRoot.Nodes.Add(node);
                return;
            }
            //判断node在第几级
            index=GetDepthofMine(node)-1;
            //通过上一级的信息得到
            sztpid=node.ID.Substring(0,this.arrEncodeRule[index][1]);
            // The search starts at the single root node. Rows arrive ordered by code, so a parent
            // such as "01" is already in the tree before "0102" is inserted.
            this.FindNodeByID(this.TreeView1.Nodes[0],sztpid,ref nodeAnswer);
            nodeAnswer.Nodes.Add(node);
        }

        //在整棵树中寻找某个节点
        private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
        {
            // Searches depth first through all descendants and keeps the last node whose ID
            // matches; theAnswer is left as passed in when nothing matches.
            foreach(TreeNode child in theRoot.Nodes)
            {
                FindNodeByID(child,szID,ref theAnswer);
                if(child.ID==szID)
                {
                    theAnswer=child;
                }
            }
        }

        //获取node的深度,含自己一共几级
        private int GetDepthofMine(TreeNode theNode)
        {
            // Returns the level whose cumulative length equals the code's length (4 gives 2 under
            // rule "224"), and -1 when no level matches.
            for(int i=1;i<this.arrEncodeRule.Length;i++)
            {
                if((theNode.ID.ToString().Length==this.arrEncodeRule[i][1]))
                {
                    return i;
                }
            }
            return -1;
        }

        //填充TreeView
        private void FillTreeView()
        {
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
            sqlCommand1.CommandText="select 分类编号,分类名称 from 工艺路线_工序分类 order by 分类编号 " ;
            this.sqlConnection1.Open();

            SqlDataReader dreader;
            dreader = sqlCommand1.ExecuteReader();

            TreeView1.Nodes.Clear();
            TreeNode parentNode=new TreeNode();
            // The root has a null ID and links with an empty PhaseID, which ShowPart in
            // phasename_main treats as all rows.
            parentNode.ID=null;
            parentNode.NavigateUrl="phasename_main.aspx?PhaseID=&PhaseName=";
            parentNode.Text="工序分类";
            TreeView1.Nodes.Add(parentNode);

            while(dreader.Read())
            {
                parentNode=new TreeNode();
                parentNode.ID=dreader[0].ToString();
                parentNode.Text=dreader[0].ToString()+" "+dreader[1].ToString();
                // Code and name are URL-encoded so characters such as & or spaces survive the
                // query string.
                parentNode.NavigateUrl=String.Format("phasename_main.aspx?PhaseID={0}&PhaseName={1}",Server.UrlEncode(dreader[0].ToString()),Server.UrlEncode(dreader[1].ToString()));

                InsertIntoTreeView(TreeView1.Nodes[0],parentNode);
            }
            TreeView1.Target="frame_main";
            dreader.Close();
            this.sqlConnection1.Close();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			else
			{
				if(!IsPostBack)
				{
					// The rule must be loaded first because InsertIntoTreeView reads
					// arrEncodeRule; both run only on the first request, not on postbacks.
					this.GetEncodeRule_FLBH();
                    this.FillTreeView();
				}
			}
        }
    }
}
