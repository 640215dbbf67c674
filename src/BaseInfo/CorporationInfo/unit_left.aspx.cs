/*
 * Builds and maintains the department tree in the left frame. A digit rule from the parameter
 * table splits each code into levels, and a node hangs under the node whose code is its prefix one
 * level up. The first load reads the rule, loads every code in code order and builds the whole
 * tree. Later postbacks, triggered by the other frames, read Session["Event"] to add one node,
 * relabel or rebuild after an edit, or remove a node, then move the main frame. Each handler
 * reloads the SQL wiring and the rule first, because page fields are recreated on every request.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;
	using System.Data.SqlClient ;
	using System.Configuration ;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
	using TreeNodeCollection = Microsoft.Web.UI.WebControls.TreeNodeCollection;

	/// <summary>
	///		unit_left 的摘要说明。
	/// </summary>
	public class unit_left : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection theSqlConnection;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		//修改时需要使用编码规则
		protected int[][] arrEncodeRule;
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{        
			if (Session["uid"] == null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				if (!this.IsPostBack)
				{  
					PrepareSqlOperation();
					GetEncodeRule_FLBH();
					FillDataSet_FLBH();
					
					GenerateTree();

				}
				else
				{
					// An Event in the query string is copied into the session, and the form action
					// is reset to the bare page so the next postback does not carry it again.
					if( Request.QueryString["Event"] != null) {
						Session.Add("Event",Request.QueryString["Event"]);
						JSUtil.ExecuteBlock(this,"unit_left.action=\"unit_left.aspx\"");
					}
					if(Session["Event"] != null)
					{
						switch(Session["Event"].ToString())
						{
							case "AddMenu":
								AddMenu(Session["EventArg"].ToString());
								Session.Add("MenuID",Session["EventArg"].ToString()) ;
								// Switching to "ShowMenu", which this switch ignores, keeps a
								// later postback from adding the same node twice.
								Session["Event"]="ShowMenu";
								JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"unit_main.aspx?MenuID=" + Server.UrlEncode(Session["EventArg"].ToString()) + "\"");
								break;
						
							case "UpdateMenu":
								UpdateMenu(Session["EventArg"].ToString());
								Session["Event"] = null;
								JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"unit_main.aspx?MenuID=" + Server.UrlEncode(Session["EventArg"].ToString()) + "\"");
								break;
							case "DeleteMenu":
								DeleteMenu(Session["EventArg"].ToString());
								Session["Event"] = null;
								Session["MenuID"] = null ;
								//部门编号修改以后，无法通过原来的路径回到主界面，所以将frame_main清空，并且将frame_top 
								//回到初始状态。
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
								JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"unit_main.aspx\"");
								break;

						}
					}
				}
			}
		}
		/// <summary>
		/// Points all four commands and the adapter at one connection; the adapter opens and closes
		/// it itself during each Fill.
		/// </summary>
		private void PrepareSqlOperation()
		{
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
		//FLBH => fen lei bian hao
		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule="";
			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 自动编号= 'FD34C699-C2ED-42FB-978C-319DAA99B087'";
			theSqlDataAdapter.Fill(theDataSet,"部门编号编码级次") ;
			// Assumes the rule row exists. The dataset is cleared afterwards so the next Fill
			// starts empty.
			szEncodeRule = theDataSet.Tables["部门编号编码级次"].Rows[0][0].ToString();
			arrEncodeRule = new int[szEncodeRule.Length + 1][];
			for(int i=0;i<szEncodeRule.Length + 1 ; i++)
			{
				arrEncodeRule[i] = new int[2] ;
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for(int i= 1 ;i<szEncodeRule.Length + 1;i++ )
			{
				arrEncodeRule[i][0] = (int) (szEncodeRule[i-1] - '0');
				// Running total: for "322", level 2 is 3 + 2 = 5.
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0] ;			
			}
			theDataSet.Clear();

		}

		private void FillDataSet_FLBH()
		{
			// Ordering by code puts every parent before its children, since a prefix sorts before
			// the longer codes that share it. InsertIntoTreeView depends on this.
			theSqlSelectCommand.CommandText = "select 部门编号,部门名称 from 基础信息_部门编号 order by 部门编号";
			theSqlDataAdapter.Fill(theDataSet,"部门编号_部门编号_部门名称");
		}

		//此方法用以将当前分类编号的信息加入到树中
		private void GenerateTree()
		{
			// Each row becomes a node whose ID and NodeData are the code, whose text is "code
			// name", and which links to unit_main for that code. Every node is routed from
			// TreeView1.Nodes[0].
			TreeNode tn;		
			foreach(DataRow dr in theDataSet.Tables["部门编号_部门编号_部门名称"].Rows)
			{
				tn = new TreeNode();
				tn.ID = dr["部门编号"].ToString();
				tn.Text= dr["部门编号"].ToString() + " " + dr["部门名称"].ToString();
				tn.NodeData=dr["部门编号"].ToString();
				tn.NavigateUrl = "unit_main.aspx?MenuID=" + dr["部门编号"].ToString();
				InsertIntoTreeView(TreeView1.Nodes[0] , tn) ;
			}
			// Clearing stops these rows from mixing with a later Fill into the same table.
			theDataSet.Clear();
		}




		//theRoot 为树的根结点
		//newNode 为需要插入入树中的结点
		//此方法即为将newNode插入到树中表示数的结点中，为插入结点的父结点
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
		{

			string szPrefix = "";
			int depth;
			
			TreeNode tempN = null;
			//如果是第一级分类的时候，直接追加到根后面
			if(newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode) ;
				return ;
			}
			//得到新插入结点的编码级次。如果当前分类编号的前一级不为空，则在树中找到
			//前一级分类，并且进行插入
			depth = GetDepthofMine(newNode) - 1;
			szPrefix = newNode.NodeData.Substring(0,arrEncodeRule[depth][1]);
			
			FindNodeByID(TreeView1.Nodes[0], szPrefix , ref tempN) ;
			tempN.Nodes.Add(newNode) ;
			
		}
		//根据ID找结点。使用递归算法遍历所有结点，找所需结点
		private void FindNodeByID(TreeNode theRoot,string szID, ref TreeNode theAnswer)
		{
			// Depth-first over every node with no early exit: if several nodes match, the last one
			// visited wins, and theAnswer is left unchanged when none matches.
			foreach(TreeNode tn in theRoot.Nodes)
			{
				FindNodeByID(tn,szID,ref theAnswer) ;
				if(tn.ID == szID)
				{
					theAnswer=tn;
				}				
			}
		}
		//由ID找编码级次
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the level whose total length equals the ID length; 5 characters gives level
			// 2 under "322".
			for(int i=1 ; i<= arrEncodeRule.Length; i++)
			{
				if(theNode.ID.Length == arrEncodeRule[i][1])
					return i ;
			}
			return -1;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 必需的设计器支持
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
			this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
			this.Unload += new System.EventHandler(this.unit_left_Unload);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 菜单维护
		private void AddMenu(string MenuID)
		{
			//对添加的菜单分级，对应不同的层次
			//由于采用新的编码规则， 所以需要重新计算编码规则
			PrepareSqlOperation();
			// On a postback the wiring and the rule are not yet set for this request, so both are
			// set again here.
			GetEncodeRule_FLBH() ;
			//这里采用新添加的菜单结点，更省事
			theSqlSelectCommand.CommandText = "select 部门编号,部门名称 from 基础信息_部门编号  where  部门编号=@MenuID" ;
			// Only the new row is loaded, so GenerateTree adds just that node to the existing
			// tree.
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID.ToString()));
			theSqlDataAdapter.Fill(theDataSet,"部门编号_部门编号_部门名称");

			GenerateTree();
			//选择菜单结点的同时转向菜单信息类型
			selectMenu(MenuID);
		}
		private void UpdateMenu(string MenuID)
		{ 
			PrepareSqlOperation();
			GetEncodeRule_FLBH() ;
			TreeNode returnNode = null;
			// The node is found by the old code before the database is read.
			FindNodeByID(TreeView1.Nodes[0],MenuID,ref returnNode);
			//这里采用新添加的菜单结点，更省事
			theSqlSelectCommand.CommandText = "select 部门编号,部门名称 from 基础信息_部门编号  where  部门编号=@MenuID" ;
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID.ToString()));
			theSqlDataAdapter.Fill(theDataSet,"部门编号_部门编号_部门名称");
			if(theDataSet.Tables["部门编号_部门编号_部门名称"].Rows.Count == 0)
			{
				//部门编号已被修改，重新生成整棵树
				TreeView1.Nodes[0].Nodes.Clear();
				// Empties the table the previous Fill created, so the full reload starts empty.
				theDataSet.Clear();
				FillDataSet_FLBH();
				GenerateTree();
				return;
			}
			DataRow theRow = theDataSet.Tables["部门编号_部门编号_部门名称"].Rows[0];
			returnNode.Text = theRow["部门编号"].ToString() + " " + theRow["部门名称"].ToString() ;
			//选择菜单结点的同时转向菜单信息类型
			selectMenu(MenuID);
		}
		private string DeleteMenu(string MenuID)
		{
			// Set here because on a postback PrepareSqlOperation has not run before this call.
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=theSqlConnection;
			cmd.CommandText="delete  from 基础信息_部门编号 where	部门编号=@MenuID";
			cmd.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			theSqlConnection.Open();

			try
			{
				cmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,13,null,"删除础信息_部门编号成功！");

			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"删除菜单出错或不能删除，请重新再试！" + e.Message);
				theSqlConnection.Close();
				return "";
			}
			theSqlConnection.Close();
			//从树中删除相应的结点
			DeleteMenuNode(MenuID);
			return MenuID;
		}

		private void DeleteMenuNode(string MenuID) 
		{
			PrepareSqlOperation();
			GetEncodeRule_FLBH() ;
			TreeNode parentNode = null;
			// For "10102", selfLen gives 2, so classLevel is 1 and the parent is "101". A level-1
			// code takes length 0 from row 0, giving an empty parent, and is removed from the
			// root's children.
			int classLevel = selfLen(MenuID) -1;
			string szParentID = MenuID.Substring(0,arrEncodeRule[classLevel][1]);
			if(szParentID == "") //是第一级
			{
				TreeView1.Nodes[0].Nodes.RemoveAt( GetMenuNode(TreeView1.Nodes[0].Nodes,MenuID)) ;
				return ;
			}
			FindNodeByID(TreeView1.Nodes[0],szParentID,ref parentNode) ;
			parentNode.Nodes.RemoveAt(GetMenuNode(parentNode.Nodes,MenuID));
		}

		/// <summary>
		/// Returns the position of the child whose NodeData is the code, or -1.
		/// </summary>
		private int GetMenuNode(TreeNodeCollection Nodes,string strMenuID)
		{
			for(int i=0; i<Nodes.Count; i++)
			{
				if(Nodes[i].NodeData == strMenuID)
					return i ;
			}
			return -1;
		}
		/// <summary>
		/// Same lookup as GetDepthofMine, but on a code string instead of a node.
		/// </summary>
		protected int selfLen(string MenuID)
		{
			for(int i=1; i<= arrEncodeRule.Length ; i++)
			{
				if(MenuID.Length == arrEncodeRule[i][1])
					return i;
			}
			return -1;
		}

		#endregion




		private void unit_left_Unload(object sender, System.EventArgs e)
		{
			// Runs at the end of every request of this page.
			Session["MenuID"] = null ;
		}
		//MenuID的编号一定对应树中的某个结点，所以一定能够在树中得到结点，所以不用判断了
		private void selectMenu(string ID)
		{
			if(ID == "")
				return;
			string result="0";
			TreeView1.Nodes[0].Expanded = true;
			TreeNode temp=null;
			int depth = selfLen(ID) ;
			// The level-1 segment is characters 0 to 3 under "322".
			result += "." + GetMenuNode(TreeView1.Nodes[0].Nodes,ID.Substring(arrEncodeRule[0][1],arrEncodeRule[1][1] - arrEncodeRule[0][1])) ;
			for(int i = 2 ; i<=depth ; i++) 
			{
				string szParentID = ID.Substring(0,arrEncodeRule[i-1][1]) ;
				FindNodeByID(TreeView1.Nodes[0],szParentID,ref temp) ;
				temp.Expanded = true ;
				result += "." + GetMenuNode(temp.Nodes,ID.Substring(0,arrEncodeRule[i][1]));
			}
			TreeView1.SelectedNodeIndex=result ;
		}

	
	}
}
