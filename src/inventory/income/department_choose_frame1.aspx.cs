/*
 * Builds a department tree for a pop-up chooser and returns the user's checked choice through the
 * session. On the first request Page_Load attaches every command to one connection, reads a digit
 * string that gives the code length of each level, loads all departments ordered by code, and
 * places each one under the node whose code is its prefix. Checking a node posts back: TreeCheck
 * copies a checked node's text into Session["thingNumber"], then the page sets window.returnValue
 * and closes. arrEncodeRule must be filled before any node is inserted.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.income
{
    /// <summary>
    /// Summary description for department_choose_frame.
    /// </summary>
    public class department_choose_frame1 : System.Web.UI.Page
    {
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();

        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        protected System.Data.DataSet theDataSet = new System.Data.DataSet();
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
        protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
        /// <summary>
        /// Row i holds the code length of level i in [i][0] and the total code length up to that
        /// level in [i][1]. Row 0 is zero padding, so level 1 has a previous row to add to.
        /// </summary>
        protected int[][] arrEncodeRule;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A request without a user id goes to the login page and ends before any data is read.
            if (Session["uid"] == null ||Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
			
            // The tree is built only on the first request; postbacks such as the Check event work
            // on the tree that was already sent.
            if(!IsPostBack)
            {
                // The order matters: the commands need the connection before the rule is read, and
                // the rule must exist before GenerateTree places nodes.
                PrepareSqlOperation();
                GetEncodeRule_FLBH();
                FillDataSet_FLBH();
                GenerateTree();
            }			
        }

        private void PrepareSqlOperation()
        {
            theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

            theSqlSelectCommand.Connection = theSqlConnection;
            theSqlInsertCommand.Connection = theSqlConnection;
            theSqlDeleteCommand.Connection = theSqlConnection;
            theSqlUpdateCommand.Connection = theSqlConnection;

            theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
            theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
            theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
            theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
        }

        private void GetEncodeRule_FLBH()
        {
            string szRule = "";
			
            theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 自动编号= "
                + "'FD34C699-C2ED-42FB-978C-319DAA99B087'";
            // The rule is taken from the first column of the first returned row.
            theSqlDataAdapter.Fill(theDataSet,"部门编号编码级次");
            szRule = theDataSet.Tables["部门编号编码级次"].Rows[0][0].ToString();

            arrEncodeRule = new int[szRule.Length+1][];
            for(int i = 0; i<szRule.Length+1; i++)
            {
                arrEncodeRule[i] = new int[2];
            }

            arrEncodeRule[0][0]=0;
            arrEncodeRule[0][1]=0;
            for(int i=1; i<szRule.Length +1; i++)
            {
                // Each rule character is one digit, and subtracting 48 (the code of '0') gives its
                // value. For the rule "223", rows 1 to 3 become (2,2), (2,4) and (3,7), so codes
                // of length 2, 4 and 7 are levels 1, 2 and 3.
                arrEncodeRule[i][0] = szRule[i-1] - 48;
                arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
            }

            // Clearing the DataSet keeps the rule row out of the department fill that follows.
            theDataSet.Clear();
        }

        private void FillDataSet_FLBH()
        {
            // Ordering by code puts each parent code before its longer children, because a prefix
            // sorts first. InsertIntoTreeView needs the parent to be in the tree already.
            theSqlSelectCommand.CommandText = "select 部门编号,部门名称 from 基础信息_部门编号 order by 部门编号";
            theSqlDataAdapter.Fill(theDataSet,"部门编号_部门编号_部门名称");
        }

        private void GenerateTree()
        {
            Microsoft.Web.UI.WebControls.TreeNode newNode;

            foreach(DataRow dr in theDataSet.Tables["部门编号_部门编号_部门名称"].Rows)
            {
                newNode = new Microsoft.Web.UI.WebControls.TreeNode();
                // The code is stored in ID for FindNodeByID and GetDepthofMine, and in NodeData
                // for InsertIntoTreeView. The visible text is the code, a dot and the name.
                newNode.ID = dr["部门编号"].ToString();
                newNode.Text = dr["部门编号"].ToString() + "." + dr["部门名称"].ToString();
                newNode.NodeData = dr["部门编号"].ToString();
                newNode.NavigateUrl = "";
                newNode.CheckBox = true;
                InsertIntoTreeView(TreeView1.Nodes[0],newNode);
            }

            theDataSet.Clear();
        }

        private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, 
            Microsoft.Web.UI.WebControls.TreeNode newNode)
        {
            string szID = "";
            int index;
            Microsoft.Web.UI.WebControls.TreeNode theAnswer = null;
			
            // A code as long as the first level has no parent department, so it goes straight
            // under the root.
            if(newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
            {
                theRoot.Nodes.Add(newNode);
                return;
            }

            // With the rule "223", code "0103" has length 4, which is level 2. Index is then 1,
            // and the parent prefix is the first 2 characters, "01".
            index = GetDepthofMine(newNode) - 1;
            szID = newNode.NodeData.Substring(0,arrEncodeRule[index][1]);
            FindNodeByID(TreeView1.Nodes[0],szID,ref theAnswer);

            theAnswer.Nodes.Add(newNode);
        }

        /// <summary>
        /// Searches the whole subtree depth first. It leaves theAnswer at the last node whose ID
        /// matches, or unchanged if none matches.
        /// </summary>
        private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, 
            string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
        {
            foreach(Microsoft.Web.UI.WebControls.TreeNode node in theRoot.Nodes)
            {
                FindNodeByID(node,szID,ref theAnswer);
                if(node.ID == szID)
                {
                    theAnswer = node;
                }
            }
        }

        /// <summary>
        /// Returns the first level, counting from 1, whose total code length equals the node's ID
        /// length, or -1 if no level matches.
        /// </summary>
        private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
        {
            for(int i=1; i<=arrEncodeRule.Length; i++)
            {
                if(theNode.ID.Length == arrEncodeRule[i][1])
                {
                    return i;
                }
            }
            return -1;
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
            this.TreeView1.Check += new Microsoft.Web.UI.WebControls.ClickEventHandler(this.TreeView1_Check);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Walks the tree depth first and stores a checked node's text (code and name) in
        /// Session["thingNumber"]. The return ends only the current level's loop, so a checked node
        /// found later at an outer level overwrites the value.
        /// </summary>
        private void TreeCheck(Microsoft.Web.UI.WebControls.TreeNode TreeNode1)
        {
            foreach(Microsoft.Web.UI.WebControls.TreeNode tn in TreeNode1.Nodes)
            {
                if( tn.Checked)
                {
                    Session["thingNumber"] = tn.Text;
                    return;
                }
                else
                {
                    TreeCheck(tn);
                }
            }
        }

        /// <summary>
        /// The returnValue "SubmitForm" is set before the window closes, so the opener of the
        /// dialog can read it.
        /// </summary>
        private void TreeView1_Check(object sender, Microsoft.Web.UI.WebControls.TreeViewClickEventArgs e)
        {
            TreeCheck(TreeView1.Nodes[0]);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this);
        }
    }
}
