/*
 * Builds and updates the left-frame tree of item classifications, where a node's parent is found
 * only from the length of its code. GetEncodeRule_FLBH turns a rule string of per-level digit
 * widths into cumulative code lengths. FillTreeView loads codes shortest first, and
 * InsertIntoTreeView attaches each code under the code formed by its prefix one level up. Add,
 * edit and delete requests arrive through Session["Event"] with the code and name in
 * Session["NodeID"] and Session["NodeText"]. These change the table and the tree in place, and
 * after an add or delete EndSign rewrites every row's leaf flag from the tree. When an add is
 * rejected, Session["Back"] becomes "OK", and the top frame is sent a ResetAdd event.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration ;
	using System.Collections;
	using System.Web.UI.WebControls ;
	using System.Web.UI.HtmlControls ;
	using Microsoft.Web.UI.WebControls ;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	/// <summary>
	///		itemclassify_left 的摘要说明。
	/// </summary>
	public class itemclassify_left : System.Web.UI.Page
	{
		/// <summary>
		/// Entry 0 is {0,0}; entry i is {digits at level i, total code length through level i}. For
		/// the rule "223" this gives {0,0},{2,2},{2,4},{3,7}.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reset on every request, so the ResetAdd branch at the end only fires when this
			// request's add failed.
			Session.Add("Back","Sans");

			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");				
				Response.End();
			}

			if(!IsPostBack)
			{  
				GetEncodeRule_FLBH();
				FillTreeView();
			}

			// 如果点击了区域的上下文菜单
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
						// 增加菜单
					case "AddtionNode":
						// Session["IsEdit"] must be set here; "YES" means an edit of an existing
						// node, and any other value means a new node followed by a leaf-flag
						// refresh.
						if(Session["IsEdit"].ToString()!="YES")
						{
							SaveNode();
							EndSign();
						}
						if(Session["IsEdit"].ToString()=="YES")
						{
							EditNode();
							Session["IsEdit"] = "NO";
						}
						// Removing these keys stops the same action from running again on the next
						// request.
						Session.Remove("NodeID");
						Session.Remove("NodeText");
						Session.Remove("Event");
						break;

						// 删除菜单
					case "Delete":
						// A node can only be deleted when no longer code starts with its code.
						if ( ! HaveChild() )
						{
							DeleteNode();
							EndSign();
						}
						else
						{
							JSUtil.Alert(this,"系统不能直接删除带有子目录的菜单，请先删除子菜单后在进行删除！");
						}
						Session.Remove("Event");
						break;
				}
			}

			if (Session["Back"].ToString()=="OK")
			{
				Session.Remove("Back");
				Session.Add("Event", "ResetAdd");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].itemclassify_top");
			}

		}
		/// <summary>
		/// Reads the rule into arrEncodeRule. If no rule row exists, sRule stays empty and only
		/// entry 0 is created.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string sRule="";

			int i; 

			SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			command.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='116')";

			sqlConnection1.Open();

			SqlDataReader sdr = command.ExecuteReader();
			if (sdr.Read())
			{
				sRule = sdr[0].ToString() ;
			}
			
			// 分配空间
			arrEncodeRule = new int[sRule.Length+1][];
			for (i=0; i<sRule.Length+1; i++) 
			{
				arrEncodeRule[i] = new int[2];
			}

			// 第0组存储 0，0
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;

			// 循环存储规则
			for (i=1; i<sRule.Length+1; i++) 
			{
				// Subtracting 48, the value of '0', turns a digit character into its number, so
				// '3' gives 3.
				arrEncodeRule[i][0]=(sRule[i-1]-48);		// .NET Framework中，所有字符都存储的是是针对Unicode编码的char类型，而char类型可以隐式转换为数值类型，它是字符在Unicode编码中的位置值，比如'A'的编号就是65，需要在'A'与65之间转换，只需要char x=(char)65;简单的两句话即可搞定
				// A running total, so each level's entry holds the full code length up to that
				// level.
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}

			sdr.Close();
			sqlConnection1.Close();

		}
		private void FillTreeView()
		{
			TreeNode newTreeNode;
			// 清空节点
			TreeView1.Nodes.Clear();

			SqlCommand command1 = new System.Data.SqlClient.SqlCommand();
			command1.Connection = sqlConnection1;
			// Sorting by length first puts every parent ahead of its children, which
			// InsertIntoTreeView needs because it looks the parent up in the tree.
			command1.CommandText = "Select 分类编号, 分类名称 From 物料档案_物料分类 Order By LEN(分类编号), 分类编号";

			sqlConnection1.Open();
			SqlDataReader sdr1 = command1.ExecuteReader();

			// The fixed root node has an empty ClassID, so its link opens the main frame with no
			// class selected.
			newTreeNode = new TreeNode();
			newTreeNode.ID=null;
			newTreeNode.NavigateUrl = "itemclassify_main.aspx?ClassID=&ClassName=" ;
			newTreeNode.Text = "物料分类";
			TreeView1.Nodes.Add(newTreeNode);


			while (sdr1.Read()) 
			{
				newTreeNode = new TreeNode();
				newTreeNode.ID = sdr1[0].ToString() ;
				newTreeNode.Text = sdr1[0].ToString()+" "+sdr1[1].ToString();
				newTreeNode.NavigateUrl = String.Format("itemclassify_main.aspx?ClassID={0}&ClassName={1}", 
					Server.UrlEncode(sdr1[0].ToString()), Server.UrlEncode(sdr1[1].ToString()));		
				TreeView1.Target = "frame_main" ; 
				InsertIntoTreeView(TreeView1.Nodes[0],newTreeNode);
			}

			 sdr1.Close();
			 sqlConnection1.Close();
		}


		/// <summary>
		/// A code whose length equals the first level's length goes directly under the root.
		/// Otherwise it goes under the node whose code is its prefix at the level above. With the
		/// rule "223", "0102003" is at level 3, so its parent is the first 4 characters, "0102".
		/// The code's length must match one of the rule's cumulative lengths.
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
		{
			string szID="";
			int nDepth=0;
			TreeNode theResult=null;


			if (newNode.ID.ToString().Length==0)
			{
				JSUtil.Alert(this, "数据源出错!");
			}

			if (newNode.ID.ToString().Length==this.arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
			}
			else
			{
				nDepth = GetDepthofMine(newNode)-1;
				szID = newNode.ID.Substring(0,this.arrEncodeRule[nDepth][1]);
				FindNodeByID(TreeView1.Nodes[0],szID,ref theResult);
				theResult.Nodes.Add(newNode);
			}		
		
			
		}

		/// <summary>
		/// Searches depth-first through every descendant, and the last match found wins. theAnswer
		/// is left unchanged when no node matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			foreach (TreeNode theNode in theRoot.Nodes) 
			{
				FindNodeByID(theNode,szID,ref theAnswer);

				if (theNode.ID==szID)
				{
					theAnswer=theNode;
				}
			}
		}

		/// <summary>
		/// Returns the 1-based level whose cumulative length equals the code's length, or -1 if no
		/// level matches.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			int i;
			for (i=1;i<this.arrEncodeRule.Length;i++)
			{
				if (theNode.ID.Length==this.arrEncodeRule[i][1])
				{
					return i;
				}			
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Deletes the row first and removes the node from the tree only if the delete succeeded.
		/// On a database error the alert is shown and the tree is left as it was.
		/// </summary>
		private void DeleteNode()
		{
			SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			
			sqlConnection1.Open();
			command.CommandText = "delete from 物料档案_物料分类 where 分类编号=@ClassID"; 
			command.Parameters.Add(new SqlParameter("@ClassID", Session["NodeID"].ToString()));
			try
			{
				command.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress, 46,
					null,"物料分类删除成功!");
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				this.sqlConnection1.Close();
				return;
			}
			
			this.sqlConnection1.Close();

			TreeNode myTreeNode = new TreeNode();
			FindNodeByID(TreeView1.Nodes[0], Session["NodeID"].ToString(), ref myTreeNode);
			myTreeNode.Remove();
		}

		private void EditNode()
		{
			SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			
			// When a list is in the session, its items are trimmed and concatenated into the
			// default value, so ["A ","B"] gives "AB" and an empty list gives "". The list is
			// removed after use.
			if(Session["FiveTableRercode"] != null)
			{
				string fivetablercode=null;
				ArrayList alist=new ArrayList();
				alist=(ArrayList)Session["FiveTableRercode"];
				for(int i=0;i<alist.Count;i++)
				{
					fivetablercode+=alist[i].ToString().Trim();
				}

				command.CommandText = "update  物料档案_物料分类 set 分类名称=@ClassName,缺省值=@DefaultValue  where 分类编号=@ClassID";
				command.Parameters.Add(new SqlParameter("@ClassName", Session["NodeText"].ToString()));
				command.Parameters.Add(new SqlParameter("@DefaultValue", fivetablercode == null ? "" : fivetablercode));
				command.Parameters.Add(new SqlParameter("@ClassID", Session["NodeID"].ToString()));
				Session.Remove("FiveTableRercode");
			}
			else
			{
				command.CommandText = "update  物料档案_物料分类 set 分类名称=@ClassName where 分类编号=@ClassID";
				command.Parameters.Add(new SqlParameter("@ClassName", Session["NodeText"].ToString()));
				command.Parameters.Add(new SqlParameter("@ClassID", Session["NodeID"].ToString()));
			}  

			sqlConnection1.Open();
			try
			{
				command.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress, 46,
					null,"物料分类修改成功!");
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				this.sqlConnection1.Close();
				return;
			}
			
			this.sqlConnection1.Close();


			// The tree node's text and link are rebuilt from the new name, so the tree matches the
			// table without reloading.
			TreeNode myTreeNode = new TreeNode();
			FindNodeByID(TreeView1.Nodes[0], Session["NodeID"].ToString(), ref myTreeNode);
			myTreeNode.Text= Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();
			myTreeNode.NavigateUrl = String.Format("itemclassify_main.aspx?ClassID={0}&ClassName={1}", Server.UrlEncode(Session["NodeID"].ToString()), Server.UrlEncode(Session["NodeText"].ToString()));		

		}

		/// <summary>
		/// Rewrites every row's leaf flag from the in-memory tree, so it must run after the tree
		/// has been changed.
		/// </summary>
		private void EndSign()
		{
			string strNodeID="";
			string strNodeID000="";


			SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;

			sqlConnection1.Open();

			// Ransack collects the leaf codes as extra OR and AND conditions appended to the two
			// UPDATE statements below.
			Ransack(TreeView1.Nodes[0], ref strNodeID, ref strNodeID000);

		
			// The empty-code comparison starts the OR chain; with leaves A and B the condition
			// reads 分类编号='' or 分类编号='A' or 分类编号='B'.
			command.CommandText = String.Format("update 物料档案_物料分类 set 末级标志=1 where 分类编号='' {0}", strNodeID);
			command.ExecuteNonQuery();
			command.CommandText = String.Format("update 物料档案_物料分类 set 末级标志=0 where 分类编号<>'' {0} ", strNodeID000);
			command.ExecuteNonQuery();

			sqlConnection1.Close();
		}

		private bool HaveChild()
		{
			SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			// LIKE @ClassID + '_%' matches codes that start with the ID and have at least one more
			// character.
			command.CommandText = "select 自动编号 from 物料档案_物料分类 where 分类编号 like  @ClassID + '_%'";
			command.Parameters.Add(new SqlParameter("@ClassID", Session["NodeID"].ToString()));

			sqlConnection1.Open();
			SqlDataReader sdr = command.ExecuteReader();
			if (sdr.Read())
			{
				this.sqlConnection1.Close();
				return true;
			}
			this.sqlConnection1.Close();
				return false;
		}

		/// <summary>
		/// Visits every node below thenode but not thenode itself, and records only nodes with no
		/// children. Quotes in codes are doubled so each literal stays intact.
		/// </summary>
		private void Ransack(TreeNode thenode, ref string nodesid, ref string nodesid000)
		{			
			foreach(TreeNode mynode in thenode.Nodes)
			{   
				Ransack(mynode, ref nodesid, ref nodesid000);

				if (mynode.Nodes.Count == 0)
				{	
					nodesid += " or 分类编号='" + mynode.ID.ToString().Replace("'", "''") + "'";
 					nodesid000 += " and 分类编号<>'" + mynode.ID.ToString().Replace("'", "''") + "'";				
				}
			}
		}

		/// <summary>
		/// Checks the new code against the rule and confirms every ancestor exists. Only then does
		/// it insert the row and add the node to the tree. Each rejection sets Session["Back"] to
		/// "OK".
		/// </summary>
		private void SaveNode()
		{
			GetEncodeRule_FLBH();

			// 判断用户输入的结点的Encoderule的级数
			int i;
			int iCount = 0;
			for (i=1; i<this.arrEncodeRule.Length; i++) 
			{
				if (Session["NodeID"].ToString().Length == this.arrEncodeRule[i][1])
				{
					iCount = i;
					break;
				}
			}
			// 如果用户录入了一个不符合规则的添加，弹出提示信息，并跳转
			if (iCount == 0)
			{
				// 输出规则错误信息
                string Rule="";
				
				for (i=1; i<this.arrEncodeRule.Length; i++) 
				{
					Rule += arrEncodeRule[i][0].ToString();
				}

				string strMessage = String.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",Rule);

				string StrScript = "<script language=javascript>\n";
				StrScript = StrScript + "\twindow.alert(\"" + strMessage + "\")\n";
				StrScript = StrScript + "</script>";
				string timestr = DateTime.Now.ToString();

				Session.Add("Back","OK");

				int j = 0;
				// Finds a script key made of the current time plus a counter that is not
				// registered yet, so the alert is not dropped as a duplicate.
				for (j = 0; j < 10000; j++)
				{
					if (!IsClientScriptBlockRegistered(timestr + j.ToString()))
					{
						break;
					}
				}

				RegisterClientScriptBlock(timestr + j.ToString(), StrScript);

				
				return;
			}
			
			SqlCommand command = new System.Data.SqlClient.SqlCommand();
			command.Connection = sqlConnection1;
			
			sqlConnection1.Open();

			int j1 = 1;	// 当前跳转的級次
			// Checks each ancestor prefix, from the parent up to level 1. For "0102003" under the
			// rule "223", iCount is 3, so it checks "0102" and then "01", and stops when iCount-j1
			// reaches 0.
			while ((iCount > 1) && ((iCount-j1) > 0))
			{
				bool bFlag = false;
				
				command.CommandText = "select 自动编号 from 物料档案_物料分类 where 分类编号=@ParentID";
				command.Parameters.Clear();
				command.Parameters.Add(new SqlParameter("@ParentID", Session["NodeID"].ToString().Substring(0,this.arrEncodeRule[iCount-j1][1])));
				
				SqlDataReader sdr = command.ExecuteReader();
				if (sdr.Read())
				{
					bFlag = true;
				}
                sdr.Close();
				
				if (!bFlag)
				{
					JSUtil.Alert(this, String.Format("您所填写的分类编号的父结点ID({0})不存在!",Session["NodeID"].ToString().Substring(0,this.arrEncodeRule[iCount-j1][1])));
					
					this.sqlConnection1.Close();
					Session.Add("Back","OK");
					return;
				}

				j1 += 1;
			}
			
			// The row is inserted with its level and a leaf flag of 0; EndSign corrects the flags
			// afterwards.
			command.CommandText = "insert into 物料档案_物料分类(分类编号,分类名称,编号级次,末级标志) values (@ClassID,@ClassName,@Level,0)";
			command.Parameters.Clear();
			command.Parameters.Add(new SqlParameter("@ClassID", Session["NodeID"].ToString()));
			command.Parameters.Add(new SqlParameter("@ClassName", Session["NodeText"].ToString()));
			command.Parameters.Add(new SqlParameter("@Level", iCount));
				
			try
			{
				command.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress, 46,
					null,"物料分类增加成功!");
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"您填写的分类编号已经存在，请重新填写!" + ex.Message );

				Session.Remove("FiveTableRercode");
				this.sqlConnection1.Close();
				Session.Add("Back","OK");
				return;
			}
			
			this.sqlConnection1.Close();

			// 更新Menu	
			TreeNode newTreeNode1 = new TreeNode();
			newTreeNode1.ID= Session["NodeID"].ToString() ;
			newTreeNode1.Text= Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();
			GetEncodeRule_FLBH();

			newTreeNode1.NavigateUrl = String.Format("itemclassify_main.aspx?ClassID={0}&ClassName={1}", Server.UrlEncode(Session["NodeID"].ToString()), Server.UrlEncode(Session["NodeText"].ToString()));		
			TreeView1.Target = "frame_main" ; 
			InsertIntoTreeView(TreeView1.Nodes[0],newTreeNode1);
		}

	}
}
