/*
 * Builds the category tree in the picker's left frame. The category rule string becomes
 * arrEncodeRule, a table of level widths and cumulative code lengths. InsertIntoTreeView and
 * GetDepthofMine use that table to find each code's level and the prefix that names its parent.
 * All queries share one connection, adapter and DataSet, so the rule must be loaded before the
 * categories are filled and the tree is built. Clicking a node resubmits the main frame's form
 * with the category code as MenuID.
 */
namespace brametra.inventory.common
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <underThread>
	///	代码隐藏类:goodsNumber_choose_left
	///	功能单元:物料管理 >> 物料编码管理 >> 项目中其它地方选择物料编码时的左侧树型菜单
	///	最近更新时间：2005年2月16日
	/// </underThread>  
	public class goodsNumber_choose_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row k holds level k's digit width in [k][0] and the total code length through level k in
		/// [k][1]; row 0 is all zeros. For a rule "223" the rows are [0,0],[2,2],[2,4],[3,7].
		/// </summary>
		protected int[][] arrEncodeRule;

		#region Web 窗体设计器生成的代码
		
		/// <summary>
		/// Every query in the page reuses this one connection, adapter and DataSet;
		/// PrepareSqlOperation links them before any fill.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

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
		}
		#endregion

		//权限：判断是否登录了

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否登录。
			//如果没有登录，则转到登录页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Order matters here: the rule must be read first, because each insertion made by
			// GenerateTree reads arrEncodeRule.
			if(!IsPostBack)
			{
				//准备Sql查询语句
				this.PrepareSqlOperation();
				//获取编码规则
				this.GetEncodeRule_FLBH();
				//填充数据集
				this.FillDataSet_FLBH();
				//生成树型菜单
				this.GenerateTree();
			}
		}

		/// <summary>
		///	函数功能:	准备Sql查询语句
		/// 函数名称:	PrepareSqlOperation
		/// 创建时间:	2005年2月16日
		/// </summary>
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

		/// <summary>
		///	函数功能:	获取编码规则
		/// 函数名称:	GetEncodeRule_FLBH
		/// 创建时间:	2005年2月16日
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule="";
			//分类编号的编码规则。
			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where    系统数据_参数规则.参数编号=116";
			// Fill adds the table to the shared DataSet; reading Rows[0] below assumes the
			// parameter row exists.
			theSqlDataAdapter.Fill(theDataSet, "物料档案_物料分类_编码级次");
			szEncodeRule = theDataSet.Tables["物料档案_物料分类_编码级次"].Rows[0][0].ToString(); 

			//开辟二维数组来存储编码级次对应的位数。
			arrEncodeRule = new int[szEncodeRule.Length + 1][];
			for(int i = 0; i < szEncodeRule.Length + 1; i ++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			for(int j = 1; j < szEncodeRule.Length + 1; j ++)
			{
				// Each rule character is a single digit giving that level's width, converted by
				// subtracting '0'.
				arrEncodeRule[j][0] = (int)(szEncodeRule[j - 1] - '0');
				// Running sum of the widths: with "223", row 3 gets 4 + 3 = 7.
				arrEncodeRule[j][1] = arrEncodeRule[j - 1][1] + arrEncodeRule[j][0];
			}

			// Removes the rows from every table in the shared DataSet before the category fill
			// reuses it.
			theDataSet.Clear();
		}

		/// <summary>
		///	函数功能:	填充数据集
		/// 函数名称:	FillDataSet_FLBH
		/// 创建时间:	2005年2月16日
		/// </summary>
		private void FillDataSet_FLBH()
		{
			// Ordering by code puts every parent before its children, since a prefix sorts ahead
			// of its extensions. InsertIntoTreeView depends on this, because it looks parents up
			// in the partly built tree.
			theSqlSelectCommand.CommandText="select  分类编号,分类名称 from 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"分类编号_分类名称_物料分类");	
		}


		/// <summary>
		///	函数功能:	生成树型菜单
		/// 函数名称:	GenerateTree
		/// 创建时间:	2005年2月16日
		/// </summary>
		private void GenerateTree()
		{
			Microsoft.Web.UI.WebControls.TreeNode var;

			//首先来逐条的处理节点。
			foreach(DataRow dr in theDataSet.Tables["分类编号_分类名称_物料分类"].Rows)
			{
				//首先构造好节点。
				var = new Microsoft.Web.UI.WebControls.TreeNode();
				var.ID = dr["分类编号"].ToString();
				var.Text = dr["分类编号"].ToString() + " " + dr["分类名称"].ToString(); 
				// NodeData carries the code that InsertIntoTreeView measures and slices to find
				// the parent.
				var.NodeData = dr["分类编号"].ToString();							//这个NodeData的赋值，对每个节点来说，是非常必要的。
				
				//有了这个连接，就不需要链接菜单。
				var.NavigateUrl = "JavaScript: parent.frames['frame_main'].goodsNumber_choose_main.action='goodsNumber_choose_main.aspx?MenuID=" + dr["分类编号"].ToString() + "';\n parent.frames['frame_main'].goodsNumber_choose_main.submit();";

				//获得菜单后，开始生成树形菜单。
				this.InsertIntoTreeView(this.TreeView1.Nodes[0], var);
			}

			theDataSet.Clear();
		}

		/// <summary>
		///	函数功能:	插入到TreeView树中
		/// 函数名称:	InsertIntoTreeView
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="theRoot">树的根节点</param>
		/// <param name="newNode">要插入的节点</param>
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode newNode)
		{
			string szID = "";
			int iDepthofMine = 0;
			Microsoft.Web.UI.WebControls.TreeNode theAnswer = null;

			//如果当前要插入的节点是第一级，则直接插入就是。
			if(newNode.NodeData.ToString().Length == this.arrEncodeRule[1][1])
			{
				// A code whose length equals the first level's cumulative length is top-level and
				// hangs directly under the root.
				theRoot.Nodes.Add(newNode);
			}
			else
			{
				//先求得当前要插入的节点的父节点编号。
				iDepthofMine = this.GetDepthofMine(newNode) - 1;
				// Depth minus one is the parent's level, and that level's cumulative length is the
				// prefix to keep. With rule "223", code "0102" has depth 2, so its parent is "01".
				szID = newNode.NodeData.Substring(0, this.arrEncodeRule[iDepthofMine][1]);

				// The parent must already be in the tree; the ordered query provides that for
				// codes that fit the rule.
				this.FindNodeByID(this.TreeView1.Nodes[0], szID, ref theAnswer);	
				theAnswer.Nodes.Add(newNode);
			}
		}

		/// <summary>
		///	函数功能:	按照ID来查询节点
		/// 函数名称:	FindNodeByID
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="theRoot">当前的根节点</param>
		/// <param name="szID">要查找的节点的ID</param>
		/// <param name="theAnswer">需要返回的对象</param>
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			foreach(Microsoft.Web.UI.WebControls.TreeNode var in theRoot.Nodes)
			{
				// Walks depth-first over every descendant with no early exit; if several nodes
				// share the ID, the last one visited wins.
				this.FindNodeByID(var, szID, ref theAnswer);

				if(var.ID == szID)
				{
					theAnswer = var;																																				
				}
			}
		}

		/// <summary>
		///	函数功能:	计算深度
		/// 函数名称:	GetDepthofMine
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="theNode">传入的节点</param>
		/// <returns>节点深度</returns>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			// Compares the node's ID length with each level's cumulative length; an ID of length 4
			// under rule "223" returns 2.
			for(int i = 1; i < this.arrEncodeRule.Length; i ++)
			{
				if(theNode.ID.Length == arrEncodeRule[i][1])
					return i;
			}

			// Returned when the length fits no level of the rule.
			return -1;
		}
	}
}
