/*
 * Shows the process classification table as a tree in the left frame and applies the add, edit and
 * delete requests that the other frames leave in session state. The encoding rule read from the
 * parameter table is a string of digits, one segment length per level. GetEncodeRule_FLBH turns it
 * into running totals, so an ID's length gives its level and its leading characters give its
 * parent's ID. Page_Load dispatches on Session["Event"]: adds and edits use NodeID and NodeText
 * from session, and a delete is refused while longer IDs share the prefix. Successful adds and
 * deletes end with EndSign rewriting the leaf flags from the current tree, while a failed add sets
 * Session["Back"] to "OK" so the top frame is posted with ResetAdd.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// phaseclassify_left 的摘要说明。
	/// </summary>
	public class phaseclassify_left : System.Web.UI.Page
	{
		/// <summary>
		/// Row i holds the segment length of level i in [0] and the total ID length up to that
		/// level in [1]. Row 0 is [0,0] so parent lookups can index the level above without a
		/// special case. It is filled by GetEncodeRule_FLBH, which must run before any tree insert.
		/// </summary>
		protected int [][] arrEncodeRule;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reset on every request, so Back can only be "OK" further down if SaveNode set it
			// during this same request.
			Session.Add("Back","Sans");
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Response.End stops the request here, so nothing below runs for a session with no
				// uid.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The tree is built from the database only on first load; later requests change the
			// existing nodes in place, so the tree and the table must be changed together.
			if(!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			 }

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddtionNode":                     
						// The main frame sets IsEdit to "YES" when an edit was started; any other
						// value means a new node is inserted.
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
						// Removing Event keeps the same add or edit from being applied again on
						// the next load of this frame.
						Session.Remove("NodeID");
						Session.Remove("NodeText");
						Session.Remove("Event");
						break;
					case "Delete":
						// Children are found by ID prefix in the database, so a node while any
						// longer ID starting with it exists cannot be removed.
						if(!HaveChild())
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
					default:
						break;
				}
			}
			// SaveNode sets this when the add was rejected; the top frame is then posted back with
			// ResetAdd.
			if(Session["Back"].ToString()=="OK")
			{
				Session.Remove("Back");
				Session.Add("Event","ResetAdd");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
			}
		}
		//获取编码规则
		private void GetEncodeRule_FLBH()
		{
			// Each character minus '0' becomes a segment length, and column 1 accumulates them.
			// Rule "223" gives rows [0,0], [2,2], [2,4] and [3,7], so IDs at levels 1 to 3 have 2,
			// 4 and 7 characters. With no matching row the rule stays empty and only row 0 exists.
			string szEncodeRule="";

			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			sqlCmd1.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='231')";
			this.sqlConnection1.Open();
			SqlDataReader resultReader1;
			resultReader1 = sqlCmd1.ExecuteReader();
			if(resultReader1.Read())
				szEncodeRule = resultReader1[0].ToString();

			arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(int i=0;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for(int i=1;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=szEncodeRule[i-1]-0x30;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			resultReader1.Close();
			this.sqlConnection1.Close();
		}
		//将工序分类记录插入到TreeView1中
		private void FillTreeView()
		{
			TreeNode tempNode;
			TreeView1.Nodes.Clear();
			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			// Ordering by ID puts every prefix before the longer IDs that start with it, so a
			// node's parent is already in the tree when InsertIntoTreeView looks for it.
			sqlCmd1.CommandText = "Select 分类编号, 分类名称 From 工艺路线_工序分类 Order By 分类编号";
			this.sqlConnection1.Open();
			SqlDataReader resultReader1;
			resultReader1 = sqlCmd1.ExecuteReader();

			TreeView1.Nodes.Clear();
			// Fixed root whose link carries an empty class ID, opening the main frame with nothing
			// selected; every classification hangs beneath it.
			tempNode = new TreeNode();       
			tempNode.ID = null;    
			tempNode.NavigateUrl = "phaseclassify_main.aspx?ClassID=&ClassName=";
			tempNode.Text="工序分类";     
			TreeView1.Nodes.Add(tempNode);	   
			while(resultReader1.Read())
			{ 
				tempNode = new TreeNode();
				tempNode.ID = resultReader1[0].ToString();//分类编号
				tempNode.Text = resultReader1[0].ToString()+" "+resultReader1[1].ToString();
				tempNode.NavigateUrl = string.Format("phaseclassify_main.aspx?ClassID={0}&ClassName={1}",Server.UrlEncode(resultReader1[0].ToString())	,Server.UrlEncode(resultReader1[1].ToString()));
				TreeView1.Target = "frame_main";
				InsertIntoTreeView(TreeView1.Nodes[0],tempNode);
			}
			resultReader1.Close();
			this.sqlConnection1.Close();		 		
		}
		//插入节点到TreeView1中某个节点下面
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string szparentID="";
			int theDepth;
			TreeNode parentNode=null;
			if(newNode.ID.ToString().Length==0)
			{
				JSUtil.Alert(this,"数据源出错!");
			}		 
			// A length equal to the first level's total marks a top-level class, which goes
			// straight under the root.
			if(newNode.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}
			// Depth minus one is the parent's level. With rule "223", ID "0102" has depth 2, so
			// its parent is the first arrEncodeRule[1][1] = 2 characters, "01".
			theDepth = GetDepthofMine(newNode)-1;
			szparentID = newNode.ID.Substring(0,arrEncodeRule[theDepth][1]);		
			FindNodeByID(TreeView1.Nodes[0],szparentID,ref parentNode);
			parentNode.Nodes.Add(newNode);
		}
		//按照节点ID查找TreeView1树中的某个节点
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{					
			// Depth-first over every descendant with no early exit, so the last match in visiting
			// order wins. theAnswer keeps whatever was passed in when nothing matches.
			IEnumerator ienumTreeNode = theRoot.Nodes.GetEnumerator();		
			TreeNode aTreeNode;
			while(ienumTreeNode.MoveNext())
			{
				aTreeNode = (TreeNode)ienumTreeNode.Current;
				FindNodeByID(aTreeNode,szID,ref theAnswer);
				if(aTreeNode.ID == szID)
					theAnswer = aTreeNode;	
			}
		}		
		//得到某个节点的深度
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the level whose running total equals the ID length; for example, a
			// 7-character ID under rule "223" gives 3.
			for(int i=1;i<=arrEncodeRule.Length;i++)		
				if(theNode.ID.Length == arrEncodeRule[i][1])
					return i;		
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
		//删除选定节点
		private void DeleteNode()
		{
			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			sqlCmd1.CommandText = "delete from 工艺路线_工序分类 where 分类编号=@NodeID";
			sqlCmd1.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			// On a database error the method returns before touching the tree, so the tree keeps
			// matching the table.
			try
			{  
				sqlCmd1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,365,null,"工序分类删除成功!");
			}
			catch(Exception eDelete1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+eDelete1.Message);
				this.sqlConnection1.Close();
				return;
			}
			this.sqlConnection1.Close();   
			TreeNode deleteNode = new TreeNode();
			// The node leaves the tree only after its row is gone; EndSign then recomputes the
			// leaf flags from this updated tree.
			FindNodeByID(TreeView1.Nodes[0],Session["NodeID"].ToString(),ref deleteNode);
			deleteNode.Remove();
		}
		//编辑选定节点
		private void EditNode()
		{
			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			sqlCmd1.CommandText = "update  工艺路线_工序分类 set 分类名称=@NodeText where 分类编号=@NodeID";
			sqlCmd1.Parameters.Add(new SqlParameter("@NodeText",Session["NodeText"].ToString()));
			sqlCmd1.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			this.sqlConnection1.Open();
			try
			{  
				sqlCmd1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,365,null,"工序分类修改成功!");
			}
			catch(Exception eDelete1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+eDelete1.Message);
				this.sqlConnection1.Close();
				return;
			}
			this.sqlConnection1.Close();   
			TreeNode editNode = new TreeNode();
			FindNodeByID(TreeView1.Nodes[0],Session["NodeID"].ToString(),ref editNode);
			// Text and link are rebuilt from the new name in the same "ID name" form that
			// FillTreeView uses.
			editNode.Text = Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();
			editNode.NavigateUrl = string.Format("phaseclassify_main.aspx?ClassID={0}&ClassName={1}",Server.UrlEncode(Session["NodeID"].ToString())	,Server.UrlEncode(Session["NodeText"].ToString()));
		}
		//编辑选定节点的末级标志
		private void EndSign()
		{		

			// Ransack fills these: szNodesid gets one " or ID='x'" clause per leaf and
			// szNodesid000 one " and ID<>'x'" clause.
			string szNodesid = "";
			string szNodesid000 = "";		
			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			Ransack(TreeView1.Nodes[0],ref szNodesid,ref szNodesid000);

			// The '' comparison gives the OR chain something to attach to, so the first statement
			// sets flag 1 on the leaves and the second sets 0 on every other row. With no leaves,
			// the first matches only an empty ID and the second matches every non-empty one.
			sqlCmd1.CommandText = string.Format("update 工艺路线_工序分类 set 末级标志=1 where 分类编号='' {0}",szNodesid);
			sqlCmd1.ExecuteNonQuery();

			sqlCmd1.CommandText = string.Format("update 工艺路线_工序分类 set 末级标志=0 where 分类编号<>'' {0} ",szNodesid000);
			sqlCmd1.ExecuteNonQuery();	
			this.sqlConnection1.Close();	
		}
		//判断是否有下级节点
		private bool HaveChild()
		{
			
			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			// The pattern is the ID followed by at least one more character, so any longer ID
			// starting with it counts as a child and the node itself does not match.
			sqlCmd1.CommandText = "select 自动编号 from 工艺路线_工序分类 where 分类编号 like  @NodeID+'_%'";
			sqlCmd1.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			this.sqlConnection1.Open();
			SqlDataReader resultReader1;
			resultReader1 = sqlCmd1.ExecuteReader();
			if(resultReader1.Read())
			{
				this.sqlConnection1.Close();	
				return true;
			}
			this.sqlConnection1.Close();
			return false;
		}
		//遍历树中的所有节点
		private void Ransack(TreeNode thenode,ref string nodesid,ref string nodesid000)
		{				
			TreeNode nn;
			// Post-order walk below thenode, where only childless nodes add clauses; the node
			// passed in is never added itself, so the fixed root never appears.
			IEnumerator ienumTreeNode = thenode.Nodes.GetEnumerator();	
			while(ienumTreeNode.MoveNext())
			{			
				nn = ((TreeNode)ienumTreeNode.Current);
				Ransack(nn,ref nodesid, ref nodesid000); 
				if(nn.Nodes.Count==0)
				{
					// Leaf IDs are put directly into the SQL text instead of being passed as
					// parameters; any single quote in an ID is doubled so it stays inside the
					// string literal.
					nodesid += " or 分类编号='"+nn.ID.ToString().Replace("'","''")+"'";
					nodesid000 += " and 分类编号<>'"+nn.ID.ToString().Replace("'","''")+"'";
				}
			}		
		}
		//保存选定节点
		private void SaveNode()
		{
			// Reloads the rule so the level check uses the current setting. n becomes the level
			// whose total length equals the new ID's length, or stays 0 if none does.
			GetEncodeRule_FLBH();
			int n = 0;
			int Flag = 1;		
			for (int q=1;q<arrEncodeRule.Length;q++)
			{
				if(Session["NodeID"].ToString().Length ==arrEncodeRule[q][1])
				{
					n=q;
					break;
				}			
			}		

			if (n==0)
			{ 
				// Rebuilds the rule's digits for the message, e.g. "223".
				string szStr="";
				for(int y=1;y<arrEncodeRule.Length;y++)	
					szStr = szStr + arrEncodeRule[y][0].ToString();	

				// The doubled backslashes leave \r\n\t in the script text, so the browser's alert
				// shows a line break and a tab.
				string szMessage = string.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",szStr);

				string sMessage = "<script language=javascript>\n";
				sMessage = sMessage + "\twindow.alert(\"" + szMessage + "\")\n";
				sMessage += "</script>";

				// The key is the current time plus the first index not yet registered on this
				// page, so the block is not dropped as a duplicate of one already registered under
				// that key.
				string   szRegister = System.DateTime.Now.ToString();

				Session.Add("Back","OK");

				int i;

				for( i=0;i<10000;i++)
				{
					if(!IsClientScriptBlockRegistered(szRegister+i.ToString()))
					{
						break;
					}
				}

				RegisterClientScriptBlock(szRegister+i.ToString(),sMessage);
				return ;
			}		

			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();

			// Checks every ancestor from the nearest upward. With rule "223" and ID "0102003"
			// (n=3), Flag 1 looks up "0102" and Flag 2 looks up "01", and the loop ends when
			// n-Flag reaches 0. A level-1 ID skips the loop.
			while(n>1&&(n-Flag>0))
			{	
				SqlDataReader resultReader1;	
				bool bIsFindParentNode=false;


				sqlCmd1.CommandText = "select 自动编号 from 工艺路线_工序分类 where 分类编号=@ParentID";
				// The same command is reused for each ancestor, so the previous parameter must be
				// dropped first.
				sqlCmd1.Parameters.Clear();
				sqlCmd1.Parameters.Add(new SqlParameter("@ParentID",Session["NodeID"].ToString().Substring(0,arrEncodeRule[n-Flag][1])));
				resultReader1 = sqlCmd1.ExecuteReader();
				if(resultReader1.Read())
				{
					bIsFindParentNode = true;
				}
				resultReader1.Close();


				if (bIsFindParentNode == false)
				{
					
					JSUtil.Alert(this,string.Format("您所填写的分类编号的父结点ID({0})不存在!",Session["NodeID"].ToString().Substring(0,arrEncodeRule[n-Flag][1]))); 
					this.sqlConnection1.Close();	
					Session.Add("Back","OK");
					return;
				}
				Flag=Flag+1;
			}
			// The level is stored as n. The leaf flag starts at 0, and EndSign, which Page_Load
			// runs after this method, sets the real value from the tree.
			sqlCmd1.CommandText = string.Format("insert into 工艺路线_工序分类(分类编号,分类名称,分类级次,末级标志) values (@NodeID,@NodeText,{0},0)",n);
			sqlCmd1.Parameters.Clear();
			sqlCmd1.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			sqlCmd1.Parameters.Add(new SqlParameter("@NodeText",Session["NodeText"].ToString()));
			try
			{
				sqlCmd1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,365,null,"工序分类增加成功!");
			}
			catch(Exception ee1)
			{
			 	
				// Any insert error is reported as a duplicate ID, and the tree is left unchanged.
				JSUtil.Alert(this,"您填写的分类编号已经存在，请重新填写!"+ee1.Message); 
				this.sqlConnection1.Close();	
				Session.Add("Back","OK");
				return;
			} 
			this.sqlConnection1.Close();	
			TreeNode AddtionNode = new TreeNode();
			AddtionNode.ID = Session["NodeID"].ToString();
			AddtionNode.Text = Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();			 
			this.GetEncodeRule_FLBH();
			AddtionNode.NavigateUrl=string.Format("phaseclassify_main.aspx?ClassID={0}&ClassName={1}",Server.UrlEncode(Session["NodeID"].ToString())	,Server.UrlEncode(Session["NodeText"].ToString()));
			TreeView1.Target = "frame_main";
			// Placed by the same prefix rule FillTreeView uses; the parent IDs were confirmed in
			// the table above.
			InsertIntoTreeView(TreeView1.Nodes[0],AddtionNode);
		}  

		/// <summary>
		/// One connection shared by all methods. Each method opens and closes it around its own
		/// commands, so the methods must not nest while it is open.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
