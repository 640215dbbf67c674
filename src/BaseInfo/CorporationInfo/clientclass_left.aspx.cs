/*
 * Draws the customer-category tree in the left frame and keeps it in step with the database. On
 * first load it reads the code-length rule, loads every category in code order and hangs each node
 * under the parent whose code is its prefix. On postbacks it acts on the event name in session
 * (AddMenu, UpdateMenu or DeleteMenu), using the code held in session EventArg. It changes the
 * database or the tree, reselects the node and points the main frame at it. GetEncodeRule_FLBH
 * must run before any tree walk, because insert, delete and select all read the level table it
 * builds.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;

	public class clientclass_left : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected SqlConnection theSqlConnection;
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		/// <summary>
		/// Every query shares this DataSet: each fill writes a named table, and Clear empties the
		/// rows of all its tables so the next fill of that name starts empty.
		/// </summary>
		protected DataSet theDataSet = new DataSet();
		protected TreeView TreeView1;
		/// <summary>
		/// Row k holds level k's own code length in [k][0] and the total code length up to level k
		/// in [k][1]. Row 0 is all zeros, so a level-1 code has an empty parent prefix.
		/// </summary>
		protected int[][] arrEncodeRule=null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
				return;
			}

			if( !IsPostBack)
			{
				//显示树状菜单
				PrepareSqlOperation();
				GetEncodeRule_FLBH(); //获取与编码规则相应的字符串 
				FillDataSet_FLBH();
				GenerateTree();

				return;
			}

			// An Event in the query string is moved into session. The script then resets the form
			// action, so the next post no longer carries the query string.
			if (Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"clientclass_left.action=\"clientclass_left.aspx\"");
			}

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "AddMenu":
						AddMenu(Session["EventArg"].ToString());
						Session.Add("MenuID",Session["EventArg"].ToString());
						// No case below matches ShowMenu, so later postbacks skip this dispatch
						// until a new event is stored.
						Session["Event"]="ShowMenu";
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"clientclass_main.aspx?MenuID="+MenuIdParam(Session["EventArg"])+"\"");
						break;
					case "UpdateMenu":
						UpdateMenu(Session["EventArg"].ToString());
						Session["Event"]=null;
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"clientclass_main.aspx?MenuID="+MenuIdParam(Session["EventArg"])+"\"");
						break;
					case "DeleteMenu":
						DeleteMenu(Session["EventArg"].ToString());
						Session["Event"]=null;
						Session["MenuID"]=null;
						// Submitting the top frame lets its toolbar refresh now that no category
						// is selected.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientclass_top");
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"clientclass_main.aspx\"");
						break;
				}
			}
		}

		private void PrepareSqlOperation()//作用：连接数据库文件
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		private void GetEncodeRule_FLBH()//根据数据库中的编码规则，得到每个分类的级次，及其所有分类所占的总字符数
		{
			// 取编码规则当前值
			string szEncodeRule="";
			theSqlSelectCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号= '5A9EEEE8-BDF8-4408-A974-FF2DED503B9E'";
			theSqlDataAdapter.Fill(theDataSet,"客户编号编码级次");
			szEncodeRule=theDataSet.Tables["客户编号编码级次"].Rows[0][0].ToString();

			// 设置相应的编码规则维数组
			// 左边一维是 级次
			// 右边一维是 当前级次的编码的长度
			arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(int j=0;j< szEncodeRule.Length+1;j++)
			{
				arrEncodeRule[j] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for(int j=1;j< szEncodeRule.Length+1;j++)
			{
				// Each digit character minus '0' (48) is that level's length, and the second
				// column adds up the totals. For example, rule "223" gives rows [0,0], [2,2],
				// [2,4] and [3,7].
				arrEncodeRule[j][0] = szEncodeRule[j-1]-48;
				arrEncodeRule[j][1] = arrEncodeRule[j-1][1]+ arrEncodeRule[j][0];
			}

			// Emptying the rule table here means later fills into the same DataSet begin with no
			// leftover rows.
			theDataSet.Clear();
		} //end of GetEncodeRule_FLBH()

		private void FillDataSet_FLBH()//自定义函数不返回任何值，作用：填充dataset对象
		{
			// Ordering by code puts every parent before its children, so InsertIntoTreeView finds
			// the parent already in the tree.
			theSqlSelectCommand.CommandText= "select  分类编号,分类名称 from 基础信息_客户分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"分类编号_分类编号_客户分类");
		}

		private void GenerateTree()//自定义函数不返回任何值，功能：根据分类表的‘分类编号’字段填充树形结构内容
		{
			foreach(DataRow dr in theDataSet.Tables["分类编号_分类编号_客户分类"].Rows)
			{
				TreeNode tn = new TreeNode();
				tn.ID = dr["分类编号"].ToString();
				tn.Text = dr["分类编号"].ToString()+" "+dr["分类名称"].ToString();
				tn.NodeData = dr["分类编号"].ToString();
				tn.NavigateUrl = "clientclass_main.aspx?MenuID="+dr["分类编号"].ToString();
				InsertIntoTreeView(TreeView1.Nodes[0],tn);
			}

			// Emptying the table lets AddMenu reuse the same table name for its single row.
			theDataSet.Clear();
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string szTemp = "";

			// 当前级次为一级，将其加入树的根
			if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			// 确定给出节点的下一级节点
			int nDepth = GetDepthofMine(newNode)-1;
			szTemp = newNode.NodeData.Substring(0,arrEncodeRule[nDepth][1]);
			TreeNode trTemp = null;
			FindNodeByID(TreeView1.Nodes[0],szTemp,ref trTemp);
			trTemp.Nodes.Add(newNode);

		}

		/// <summary>
		/// Searches depth-first through all descendants of theRoot, but not theRoot itself,
		/// comparing node IDs. theAnswer is left unchanged when nothing matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			foreach( TreeNode temp in theRoot.Nodes)
			{
				FindNodeByID( temp,szID, ref theAnswer );
				if (temp.ID == szID)
				{
					theAnswer = temp;
				}
			}
		}

		/// <summary>
		/// Returns the level whose total length equals the ID's length. With rule "223", a
		/// 7-character ID gives level 3.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for (int nLoop = 1;nLoop <= arrEncodeRule.Length ;nLoop++)
			{
				if (theNode.ID.Length == arrEncodeRule[nLoop][1])
					return nLoop;
			}
			return -1;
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
			theSqlConnection = new SqlConnection();
			this.Unload += new System.EventHandler(this.clientclass_left_Unload);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// The rule is reloaded because each request builds a new page object with arrEncodeRule
		/// unset. Only the row with the given code is fetched, and GenerateTree attaches it under
		/// its parent in the existing tree.
		/// </summary>
		private void AddMenu(string MenuID)
		{
			PrepareSqlOperation();
			GetEncodeRule_FLBH(); //获取编码规则
			theSqlSelectCommand.CommandText= "select  分类编号,分类名称 from 基础信息_客户分类 where  分类编号=@MenuID";
			// Clearing first makes the shared select command carry exactly one @MenuID.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID.ToString()));
			theSqlDataAdapter.Fill(theDataSet,"分类编号_分类编号_客户分类");
			GenerateTree();

			selectMenu(MenuID);			
		}

		private void UpdateMenu(string MenuID)
		{
			PrepareSqlOperation();
			GetEncodeRule_FLBH(); //获取编码规则


			//先找到修改的节点
			TreeNode findNode = null;
			FindNodeByID(TreeView1.Nodes[0],MenuID,ref findNode);
			
			//重新取得数据，更新该节点的显示文字
			theSqlSelectCommand.CommandText= "select 分类编号,分类名称 from 基础信息_客户分类  where  分类编号=@MenuID";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID.ToString()));
			theSqlDataAdapter.Fill(theDataSet,"分类编号_分类编号_客户分类");
			DataRow dr = theDataSet.Tables["分类编号_分类编号_客户分类"].Rows[0];
			findNode.Text = dr["分类编号"].ToString()+" "+dr["分类名称"].ToString();

			selectMenu(MenuID);
		}


		/// <summary>
		/// Deletes the row first and updates the tree only when the delete succeeds. On an
		/// exception it shows the message and returns an empty string; otherwise it returns the
		/// code.
		/// </summary>
		private string DeleteMenu(string MenuID)
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			SqlCommand Cmd = new SqlCommand();
			Cmd.Connection=theSqlConnection;
			Cmd.CommandText="delete  from 基础信息_客户分类 where\t分类编号=@MenuID";
			Cmd.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			theSqlConnection.Open();

			try
			{
				Cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"删除菜单出错或不能删除，请重新再试！"+ex.Message);
				theSqlConnection.Close();
				return "";
			}
			theSqlConnection.Close();

			DeleteMenuNode(MenuID);
			
			return MenuID;
		}

		private void DeleteMenuNode(string MenuID)
		{
			PrepareSqlOperation();
			GetEncodeRule_FLBH(); //获取编码规则

			TreeNode trTemp = null;

			//找到父节点
			int nDepth = selfLen(MenuID)-1;
			string szTemp = MenuID.Substring(0,arrEncodeRule[nDepth][1]);
			// A level-1 code gets an empty prefix because row 0's total is 0, so its node is
			// removed straight from the root's children.
			if (szTemp=="")//最高级节点
			{
				TreeView1.Nodes[0].Nodes.RemoveAt(GetMenuNode(TreeView1.Nodes[0].Nodes,MenuID));
				return;
			}
			FindNodeByID(TreeView1.Nodes[0],szTemp,ref trTemp);
			trTemp.Nodes.RemoveAt(GetMenuNode(trTemp.Nodes,MenuID));
		}

		/// <summary>
		/// Compares NodeData, which holds the full category code, and returns the index among these
		/// direct children only, or -1 when none matches.
		/// </summary>
		private int GetMenuNode(TreeNodeCollection Nodes,string strMenuID)
		{
			for(int i=0;i<Nodes.Count;i++)
			{
				if (Nodes[i].NodeData==strMenuID)
					return i;
			}
			return -1;
		}

		protected int selfLen(string MenuID)
		{
			for (int nLoop = 1;nLoop <= arrEncodeRule.Length ;nLoop++)
			{
				if (MenuID.Length == arrEncodeRule[nLoop][1])
					return nLoop;
			}
			return -1;
		}

		/// <summary>
		/// Clears the selected code from session at the end of every request to this page,
		/// including the value AddMenu stores.
		/// </summary>
		private void clientclass_left_Unload(object sender, System.EventArgs e)
		{
			Session["MenuID"]=null;
		}

		/// <summary>
		/// URL-encodes the code for a query string; a null value gives an empty string.
		/// </summary>
		private string MenuIdParam(object id)
		{
			return id==null ? "" : Server.UrlEncode(id.ToString());
		}


		#region selectMenu
		/// <summary>
		/// Builds the dotted index path the tree uses for selection and expands each ancestor along
		/// the way. With rule "223", if "01" is the fourth root child and "0102" is its second
		/// child, code "0102" gives "0.3.1".
		/// </summary>
		private void selectMenu(string ID)
		{
			if(ID == "") return ;

			string selectNodeIndex="0";
			TreeView1.Nodes[0].Expanded = true;
			TreeNode trTemp = null;
			int depth = selfLen(ID);
			selectNodeIndex += "." + GetMenuNode(TreeView1.Nodes[0].Nodes,ID.Substring(arrEncodeRule[0][1],arrEncodeRule[1][1]-arrEncodeRule[0][1]));
			for(int j=2;j<=depth;j++)
			{
				string szTemp = ID.Substring(0,arrEncodeRule[j-1][1]);
				FindNodeByID(TreeView1.Nodes[0],szTemp,ref trTemp);
				trTemp.Expanded = true;
				selectNodeIndex += "." + GetMenuNode(trTemp.Nodes,ID.Substring(0,arrEncodeRule[j][1]));
			}
			
			TreeView1.SelectedNodeIndex = selectNodeIndex;

		}
		#endregion

	}
}
