/*
 * Builds the option tree in the left frame of the option chooser. On the first request it reads a
 * digit string that gives the length of each code level. It then loads every option whose code
 * starts with the prefix in Session["strProduct"], in code order. Each option is hung under the
 * node whose code equals its own code cut to the previous level's length, so a parent has to be in
 * the tree before its children. Options with 12-character codes become links that open
 * chooseitem_main in frame_main with their code and name.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Price
{
    /// <summary>
    /// chooseitem_left 的摘要说明。
    /// </summary>
    /// 
    public class chooseitem_left : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Row i (counting from 1) holds the length of level i in [i][0] and the total code length
        /// up to that level in [i][1]. Row 0 is all zeros so the running sum has a base.
        /// </summary>
        protected int[][] arrEncodeRule;

        /// <summary>
        /// Turns the stored rule into arrEncodeRule. For a rule such as "3324" the rows become
        /// (0,0), (3,3), (3,6), (2,8) and (4,12), so an 8-character code sits at level 3. An empty
        /// or missing setting leaves only row 0. This must run before FillTreeView, which places
        /// nodes with this table.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {

            System.String strEncodeRule = "";
            int i;

            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            myCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= '234' ";

            sqlConnection1.Open();
            SqlDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                strEncodeRule = myReader[0].ToString();
            }

            arrEncodeRule = new int[strEncodeRule.Length + 1][];
            for (i = 0; i < strEncodeRule.Length + 1; i++)
            {
                arrEncodeRule[i] = new int[2];
            }

            arrEncodeRule[0][0] = 0;
            arrEncodeRule[0][1] = 0;

            //编码规则存储到arrEncodeRule数组中，其中0存储Step，1位存储fromZero
            for (i = 1; i < strEncodeRule.Length + 1; i++)
            {
                // Subtracting '0' turns each digit character into its number, so the rule gives
                // one digit per level.
                arrEncodeRule[i][0] = strEncodeRule[i - 1] - '0';
                arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
            }

            myReader.Close();
            sqlConnection1.Close();

            return;
        }

        private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode node)
        {
            string strParentID = "";
            int iDepthofMine;
            Microsoft.Web.UI.WebControls.TreeNode myTreeP = null;

            // A code as long as the first level has no parent option, so it goes straight under
            // the title node.
            if (node.ID.ToString().Length == arrEncodeRule[1][1])
            {
                theRoot.Nodes.Add(node);
                return;
            }

            // The parent sits one level above the node's own level. With "3324", an 8-character
            // code is level 3, so the parent prefix is 6 characters long.
            iDepthofMine = GetDepthofMine(node) - 1;

            strParentID = node.ID.Substring(0, arrEncodeRule[iDepthofMine][1]);

            // The search starts at the title node. The ORDER BY on the code puts each parent
            // before the longer codes that start with it.
            this.FindNodeByID(TreeView1.Nodes[0], strParentID, ref myTreeP);
            myTreeP.Nodes.Add(node);

            return;
        }

        /// <summary>
        /// Searches every descendant of theRoot depth-first. theAnswer ends as the last node whose
        /// ID equals szID, and is left unchanged when none matches.
        /// </summary>
        private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
        {
            System.Collections.IEnumerator myEnumerator = theRoot.Nodes.GetEnumerator();

            while (myEnumerator.MoveNext() == true)
            {
                Microsoft.Web.UI.WebControls.TreeNode myChild = (Microsoft.Web.UI.WebControls.TreeNode)myEnumerator.Current;
                this.FindNodeByID(myChild, szID, ref theAnswer);

                if (myChild.ID == szID)
                {
                    theAnswer = myChild;
                }
            }
            return;
        }

        /// <summary>
        /// Returns the level whose total length equals the node's code length, or -1 when no level
        /// matches.
        /// </summary>
        private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
        {
            //遍历整个编码规则，或者输出当前结点的Depth，0代表根结点的第一层，以此类推
            int i;
            for (i = 1; i <= this.arrEncodeRule.Length; i++)
            {
                if (theNode.ID.Length == arrEncodeRule[i][1])
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The LIKE pattern keeps only codes that start with strItemID. The tree is cleared first,
        /// so each call rebuilds it from scratch.
        /// </summary>
        private void FillTreeView(string strItemID)
        {
            //填充菜单TreeView
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;

            myCommand.CommandText = "select 选项编号,选项名称 from  特征选项_选项编号  where  选项编号 like @ItemID + '%' order by 选项编号";
            myCommand.Parameters.Add(new SqlParameter("@ItemID", strItemID));

            sqlConnection1.Open();
            SqlDataReader myReader = myCommand.ExecuteReader();

            TreeView1.Nodes.Clear();

            Microsoft.Web.UI.WebControls.TreeNode theRoot = new Microsoft.Web.UI.WebControls.TreeNode();

            // The title node has no ID, so it never matches a code in FindNodeByID.
            theRoot.ID = null;
            theRoot.Text = "产品特征选项";
            TreeView1.Nodes.Add(theRoot);

            while (myReader.Read())
            {
                Microsoft.Web.UI.WebControls.TreeNode node = new Microsoft.Web.UI.WebControls.TreeNode();
                node.ID = myReader[0].ToString();
                node.Text = myReader[0].ToString() + " " + myReader[1].ToString();
                // Only 12-character codes get a link, and shorter ones stay as headings. Code and
                // name are URL-encoded for the query string that chooseitem_main reads.
                if (myReader[0].ToString().Length == 12)
                {
                    node.NavigateUrl = String.Format("chooseitem_main.aspx?ItemID={0}&&ItemName={1}",
                        Server.UrlEncode(myReader[0].ToString()),
                        Server.UrlEncode(myReader[1].ToString()));
                }
                this.InsertIntoTreeView(TreeView1.Nodes[0], node);

            }

            //剩下没有链接的就让它作为title，不链接页面
            //Target属性规定在何处打开目标URL。
            TreeView1.Target = "frame_main";

            myReader.Close();
            sqlConnection1.Close();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a user id in Session the request is redirected to the login page and ended.
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }


            if (!IsPostBack)
            {
                this.GetEncodeRule_FLBH();

                // The product prefix is used once and then removed, so a later first load without
                // a new value fills no options.
                if (Session["strProduct"] != null)
                {
                    string strItemID=Session["strProduct"].ToString();
                    if (strItemID!= null)
                    {
                        this.FillTreeView(strItemID);
                    }
                    Session.Remove("strProduct");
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
            this.Load += new EventHandler(Page_Load);
        }
        #endregion
    }
}
