/*
 * Builds a checkbox tree of material categories from their codes. When a box is ticked, it hands
 * the ticked code back to the window that opened it. On the first request, Page_Load points the
 * shared commands at one connection, reads the code-level rule into arrEncodeRule, loads all
 * categories ordered by code into theDataSet, and inserts each row under its parent. The parent is
 * found by cutting the code to the cumulative length of the level above. A check event walks the
 * tree, writes the ticked node's code to Session["thingNumber"], sets window.returnValue and
 * closes the window.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Check
{
    /// <summary>
    /// goodclass_main 的摘要说明。
    /// </summary>
    public class goodclass_main : System.Web.UI.Page
    {
        protected ZenberiaDataBase db = new ZenberiaDataBase();
        //基本物料档案对象：
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        /// <summary>
        /// Shared result store: each fill adds a named table and Clear empties the rows after use,
        /// so the order of fills and clears matters.
        /// </summary>
        protected System.Data.DataSet theDataSet = new System.Data.DataSet();
        /// <summary>
        /// All four commands share this one connection, whose string comes from the
        /// BrametraSqlConnectionString app setting.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

        /// <summary>
        /// Holds one pair per code level, with index 0 as an all-zero starting pair. [i][0] is the
        /// digit count of level i and [i][1] is the total code length up to and including level i.
        /// </summary>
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
            this.TreeView1.Check += new ClickEventHandler(this.TreeView1_Check);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面

            //判断是否重复登录或没有从主界面进入。
            if (Session["uid"] == null || Session["uid"].ToString() == "")       //没有登录或从其它页面登录
            {
                // Anyone without a non-empty uid in the session is sent to the login page before
                // any database work runs.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            // The tree is built only on the first request, and arrEncodeRule is filled nowhere
            // else, so the tree methods depend on running here. The order matters: the commands
            // need their connection before any fill, and InsertIntoTreeView needs arrEncodeRule.
            if (!this.IsPostBack)
            {
                //准备sql操作
                PrepareSqlOperation();
                //读取物料分类的编码级次。
                GetEncodeRule_FLBH();
                //向数据表装载数据
                FillDataSet_FLBH();
                //生成物料分类树
                GenerateTree();


            }
        }


        /// <summary>
        /// 用来准备一下的操作
        /// </summary>
        private void PrepareSqlOperation()
        {
            theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            theSqlSelectCommand.Connection = theSqlConnection;
            theSqlInsertCommand.Connection = theSqlConnection;
            theSqlDeleteCommand.Connection = theSqlConnection;
            theSqlUpdateCommand.Connection = theSqlConnection;
            //设定数据适配器的参数
            theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
            theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
            theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
            theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
        }
        /// <summary>
        /// Reads the level rule as a string of digits from the first cell of the result and turns
        /// it into cumulative lengths, each character taken as one decimal digit. For "2233" the
        /// pairs become {0,0}, {2,2}, {2,4}, {3,7}, {3,10}.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {
            String szEncodeRule = "";
            theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where    系统数据_参数规则.参数编号=116";
            theSqlDataAdapter.Fill(theDataSet, "物料档案_物料分类_编码级次");
            szEncodeRule = theDataSet.Tables["物料档案_物料分类_编码级次"].Rows[0][0].ToString();

            arrEncodeRule = new int[szEncodeRule.Length + 1][];

            for (int i = 0; i < szEncodeRule.Length + 1; i++)
            {
                arrEncodeRule[i] = new int[2];
            }

            arrEncodeRule[0][0] = 0;
            arrEncodeRule[0][1] = 0;

            for (int i = 1; i < szEncodeRule.Length + 1; i++)
            {
                arrEncodeRule[i][0] = szEncodeRule[i - 1] - '0';
                arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
            }
            // Clears the rows so the rule table does not sit beside the category rows loaded next.
            theDataSet.Clear();
        }
        private void FillDataSet_FLBH()
        {
            // Ordering by code puts each parent, whose code is a prefix of its children's codes,
            // ahead of them, so the parent node already exists when a child is inserted.
            theSqlSelectCommand.CommandText = "select  分类编号,分类名称 from 物料档案_物料分类 order by 分类编号";

            theSqlDataAdapter.Fill(theDataSet, "分类编号_分类名称_物料分类");
        }
        private void GenerateTree()
        {
            TreeNode tnChild;
            // Each row becomes a checkable node whose ID and NodeData both hold the category code.
            // FindNodeByID and GetDepthofMine compare ID, while InsertIntoTreeView measures and
            // cuts NodeData. Every node ends up somewhere below TreeView1.Nodes[0].
            foreach (DataRow dr in theDataSet.Tables["分类编号_分类名称_物料分类"].Rows)
            {
                tnChild = new TreeNode();
                tnChild.ID = dr["分类编号"].ToString();
                tnChild.Text = dr["分类编号"].ToString() + " " + dr["分类名称"].ToString();
                tnChild.NodeData =     dr["分类编号"].ToString();
                tnChild.NavigateUrl = "";
                tnChild.CheckBox = true;
                InsertIntoTreeView(TreeView1.Nodes[0], tnChild);

            }
            // Rows are dropped once the tree holds them.
            theDataSet.Clear();
        }
        /// <summary>
        /// A code as long as the first level goes straight under theRoot. Otherwise its level comes
        /// from its length, and the parent code is the prefix as long as the level above. With rule
        /// "2233", code "0102003" has 7 characters, so it is level 3 and its parent is "0102".
        /// </summary>
        private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
        {
            string szParentID = "";
            int iDepthOfMine;
            TreeNode tnParent = null;
            //如果是第一级节点的则直接添加 
            if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
            {
                theRoot.Nodes.Add(newNode);
                return;
            }
  
            //如果不是第一级节点，则先找到父节点，再添加。
            iDepthOfMine = GetDepthofMine(newNode) - 1;
            szParentID = newNode.NodeData.Substring(0, arrEncodeRule[iDepthOfMine][1]);

            // The search starts from TreeView1.Nodes[0] rather than theRoot; GenerateTree passes
            // that same node, so the two agree.
            FindNodeByID(TreeView1.Nodes[0], szParentID, ref tnParent);
            tnParent.Nodes.Add(newNode);

        }

        /// <summary>
        /// Depth-first search of every node below theRoot. Each match overwrites theAnswer, so with
        /// duplicate IDs the last one visited wins. With no match, theAnswer keeps the value passed
        /// in.
        /// </summary>
        private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
        {
            //查找所有节点
            foreach (TreeNode tn in theRoot.Nodes)
            {
                FindNodeByID(tn, szID, ref theAnswer);

                if (tn.ID == szID)
                {
                    theAnswer = tn;
                }
            }
        }
        /// <summary>
        /// Returns the 1-based level whose cumulative length equals the ID length; for example, 4
        /// characters under "2233" gives level 2. Level 0 is never checked.
        /// </summary>
        private int GetDepthofMine(TreeNode theNode)
        {
            for (int i = 1; i <= arrEncodeRule.Length; i++)
            {
                if (theNode.ID.Length == arrEncodeRule[i][1])

                {
                    return i;
                }
            }
            return -1;
        }


        /// <summary>
        /// Visits every node under TN and stores each checked node's ID in Session["thingNumber"].
        /// When several are checked, the last one visited overwrites the rest.
        /// </summary>
        private void obj_Selected(TreeNode TN) {
            foreach(TreeNode node in TN.Nodes) {
                if(node.Checked) {
                    Session["thingNumber"] = node.ID;
                }
                if(node.Nodes != null) {
                    obj_Selected(node);
                }
            }
        }
        /// <summary>
        /// Any checkbox click ends the dialog: the choice goes into the session first, then the
        /// opener is told through window.returnValue and the window closes.
        /// </summary>
        private void TreeView1_Check(object sender, Microsoft.Web.UI.WebControls.TreeViewClickEventArgs e) {
            obj_Selected(TreeView1.Nodes[0]);
            JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);
        }
    }
}
