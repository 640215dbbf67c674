/*
 * Builds a tree of material categories for the left side of a material picker. On the first load
 * it reads the category code-length rule and loads all categories ordered by code. It then nests
 * each category under the node whose code is its prefix one level up, so the tree shape comes from
 * code lengths alone. Each node links to forecastquery_mater_right.aspx with its code as materID.
 * AddChk walks the tree and puts a checked node's text in session.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;
#endregion

namespace brametra.PlanManage.MrpManage {
	/// <summary>
	/// 预测查询：物料选择：左侧树
	/// </summary>
	public class forecastquery_mater_left : System.Web.UI.Page {
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;

		#region SelfDefinedVariable
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection= new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter= new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		/// <summary>
		/// Row i holds the code length added at level i in [0] and the total code length up to
		/// level i in [1]; row 0 is 0,0.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected string[] treeData;
		protected ArrayList treeChk = new ArrayList();
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region HexiEvent
		private void Page_Load(object sender, System.EventArgs e) {
			// 设定连接字符串
			PrepareSqlOperation();
			//转入本页面时显示的树，如果返回（Load）则不显示
			if (!(IsPostBack)) {
				// The tree is built only on the first request. The rule must be read before
				// GenerateTree uses it, and GetEncodeRule_FLBH clears the DataSet so the
				// categories fill an empty set. Any exception, including a missing parameter row,
				// becomes an alert.
				Session.Remove("TreeDataType"); // 清除物料类的树状名称
				try {
					GetEncodeRule_FLBH(); //获取编码级次
					FillDataSet_FLBH(); // 填充dataset中数据
					GenerateTree(); // 产生树型
				} catch(Exception ex) {
					JSUtil.Alert(this, ex.Message);
					return;
				}

			}
			TreeView.Nodes[0].NavigateUrl = "forecastquery_mater_right.aspx?materID=" + TreeView.Nodes[0].ID.ToString();

		}

		private void PrepareSqlOperation() {
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		#endregion

		#region SelfDefinedFunction
		private void GetEncodeRule_FLBH() {
			int intI = 0;
			string strTemp = "";
			theSqlSelectCommand.CommandText = "Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";
			theSqlDataAdapter.Fill(theDataSet, "科目编码级次");
			// The set value wins, and the default column is used only when the set value is blank.
			if (theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim() != "") {
				strTemp = theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			} else {
				strTemp = theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}
			if (strTemp.Trim() == "") {
				throw new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系.");
			}
			arrEncodeRule = new int[strTemp.Length + 1][];
			for (intI = 0; intI < strTemp.Length + 1;intI++) {
				arrEncodeRule[intI] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			// Each character is a digit, and subtracting 48, the code of '0', gives its value; the
			// running sum gives cumulative lengths. Example: "223" yields [0,0],[2,2],[2,4],[3,7],
			// so codes of length 2, 4 and 7 are levels 1, 2 and 3.
			for (intI = 1; intI < strTemp.Length + 1;intI++) {
				arrEncodeRule[intI][0] = strTemp[intI - 1] - 48;
				arrEncodeRule[intI][1] = arrEncodeRule[intI - 1][1] + arrEncodeRule[intI][0];
			}
			theDataSet.Clear();
		}

		private void FillDataSet_FLBH() {
			// Ordering by code puts each parent before its children, since a parent's code is a
			// prefix of theirs. InsertIntoTreeView needs the parent to be in the tree already.
			theSqlSelectCommand.CommandText = "Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet, "物料档案_物料分类");
		}

		private void GenerateTree() {
			TreeView.Nodes[0].ID = null;
			TreeNode newNode;
			foreach (DataRow dr in theDataSet.Tables["物料档案_物料分类"].Rows) {
				newNode = new TreeNode();
				newNode.ID = dr["分类编号"].ToString();
				newNode.Text = dr["分类编号"].ToString() + " " + dr["分类名称"].ToString();
				newNode.NodeData = dr["分类编号"].ToString();
				newNode.NavigateUrl = "forecastquery_mater_right.aspx?materID=" + dr["分类编号"].ToString();
				InsertIntoTreeView(TreeView.Nodes[0], newNode);
			}
			theDataSet.Clear();
		}

		/// <summary>
		/// Level-1 codes go straight under the root. Otherwise the parent code is the first
		/// arrEncodeRule[level-1][1] characters: with rule "223", code "0102001" is level 3 and its
		/// parent is "0102". A code whose length matches no level, or whose parent is not found, is
		/// left out of the tree.
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode) {
			string szID = "";
			int intI;
			TreeNode aNode = null;
			//新节点是根节点下第一级
			if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1]) {
				theRoot.Nodes.Add(newNode);
				return;
			}
			//确定其深度
			intI = GetDepthofMine(newNode) - 1;
			if (intI < 0) return;
			//获取上级节点编号
			szID = newNode.NodeData.Substring(0, arrEncodeRule[intI][1]);
			//有上级节点
			FindNodeByID(TreeView.Nodes[0], szID, ref aNode);
			if (aNode != null) {
				aNode.Nodes.Add(newNode);
			}
		}

		/// <summary>
		/// Searches the whole subtree depth-first. If several nodes share the ID, the last one
		/// visited is kept, and theAnswer is unchanged when nothing matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer) {
			foreach (TreeNode dr in theRoot.Nodes) {
				FindNodeByID(dr, szID, ref theAnswer);
				if (dr.ID == szID)
					theAnswer = dr;
			}
		}

		/// <summary>
		/// The level is found by matching the node ID's length against the cumulative lengths, and
		/// the method returns -1 when none matches.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode) {
			for (int intI = 1; intI < arrEncodeRule.Length;intI++) {
				if (theNode.ID.Length == arrEncodeRule[intI][1]) {
					return intI;
				}
			}
			return -1;
		}

		/// <summary>
		/// Children are visited before their parent, and Session.Add replaces an existing key. So
		/// when several nodes are checked, the one visited last is the one TreeDataType keeps.
		/// </summary>
		protected void AddChk(TreeNode theRoot) {
			foreach (TreeNode dr in theRoot.Nodes) {
				AddChk(dr);
				if (dr.Checked)
					Session.Add("TreeDataType", dr.Text.Trim());
			}
		}
		#endregion
	}
}
