/*
 * Builds and maintains the left-frame tree of types from 仓储库存_收发类型 and carries out the add, edit
 * and delete actions requested through session values. A code rule read from parameter 122 gives
 * each level's segment length, and a node's parent is found by cutting its code to the cumulative
 * length of the level above. On the first request the whole table is loaded into the tree. On
 * later postbacks Page_Load reads Session["Event"], changes the database row and the matching tree
 * node, then EndSign rewrites 末级标志 from which tree nodes have no children. Actions receive their
 * data in Session keys NodeID, NodeText, srflag and IsEdit.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	/// <summary>
	///		srtype_left 的摘要说明。
	/// </summary>
	public class srtype_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Shared by all methods below; each opens and closes it around its own queries, so a
		/// method must not call another that opens it while it is open.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//定义一个二维数组
		protected int[][] arrEncodeRule;
		//得到编码规则
		private void GetEncodeRule_FLBH()
		{
			// Builds arrEncodeRule from the rule string: row i holds level i's segment length in
			// [0] and the total code length up to level i in [1], and row 0 is all zeros. For rule
			// "223" the rows are {0,0},{2,2},{2,4},{3,7}, so a level-2 code has 4 characters. Each
			// character is read as one decimal digit (char minus 48). If no setting row is found,
			// the array has only row 0.
			string strEncodeRule="";
			int i;
			System.Data.SqlClient.SqlCommand strSqlHand=new System.Data.SqlClient.SqlCommand();
			strSqlHand.Connection=sqlConnection1;
			strSqlHand.CommandText="Select 设置值 From 系统数据_参数规则 Where 参数编号= 122 ";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader readerHand=strSqlHand.ExecuteReader();
			if(readerHand.Read())
			{
				strEncodeRule=readerHand[0].ToString();
			}
			//根据文件中编码规则来初始化数组
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for (i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (i=1;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=strEncodeRule[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}		
			readerHand.Close();
			sqlConnection1.Close();
	
			 
		}
		//将节点插入到正确的位置
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot,Microsoft.Web.UI.WebControls.TreeNode node)
		{
			//定义变量
			string szSearchID = "";
			// Places a node under its parent: a first-level code goes straight under theRoot, and
			// any other code's parent code is its code cut to the cumulative length of the level
			// above. With rule "223", code "0102" is level 2, so iTreeDepth is 1 and the parent
			// code is "01". The parent must already be in the tree, so callers add nodes in code
			// order.
			int iTreeDepth;
			Microsoft.Web.UI.WebControls.TreeNode theAnswer = null;

			//判断输入结点的深度
			if(node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				//如果属于首级结点　则添加到根目录下
				theRoot.Nodes.Add(node);
				return;
			}

			//获得输入结点深度
			iTreeDepth = this.GetDepthofMine(node) - 1;

			//获得其父结点的ID
			szSearchID = node.ID.Substring(0,arrEncodeRule[iTreeDepth][1]);
			//查找其父结点
			this.FindNodeByID(TreeView1.Nodes[0],szSearchID,ref theAnswer);
			//将输入结点添加到给定父结点下			
			theAnswer.Nodes.Add(node);
		}
		//通过ID查找结点
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// Searches depth-first through every descendant of theRoot, but not theRoot itself.
			// theAnswer is written only on a match, so it keeps the caller's value when nothing
			// matches. A child's subtree is searched before the child is compared, so with
			// duplicate IDs the last one checked wins.
			foreach(Microsoft.Web.UI.WebControls.TreeNode node in theRoot.Nodes)
			{	
				this.FindNodeByID(node,szID,ref theAnswer);

				if(node.ID == szID)
					theAnswer = node;
			}
		}
		//判断结点的深度
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			// Returns the level whose cumulative length equals the ID's length; under rule "223" a
			// 4-character ID gives 2.
			for (int i=1;i<=arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{	
					return i;
				}
			}
			return -1;
		}
	
		//树形菜单的初始化
		private void FillTreeView()
		{
			// Rebuilds the tree from the table. Rows come back ordered by code, and a parent's
			// code is a prefix of its children's codes, so each parent is inserted before its
			// children, as InsertIntoTreeView requires. The root has a null ID and only a caption;
			// it is TreeView1.Nodes[0] for every later lookup.
			System.Data.SqlClient.SqlCommand sqlCom=new System.Data.SqlClient.SqlCommand();
			sqlCom.Connection=sqlConnection1;
			sqlCom.CommandText="select 类型编号,类型名称  from 仓储库存_收发类型 order by 类型编号";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlRead=sqlCom.ExecuteReader();			
			TreeView1.Nodes.Clear();
			Microsoft.Web.UI.WebControls.TreeNode newnode = new Microsoft.Web.UI.WebControls.TreeNode();
			newnode.ID = null;
			newnode.Text = "仓储库存_收发类型";
			TreeView1.Nodes.Add(newnode);
			while(sqlRead.Read())
			{
				
				newnode =new Microsoft.Web.UI.WebControls.TreeNode();
				// The node ID is the bare code; lookups, parent prefixes and Ransack all work on
				// it, while the displayed text also carries the name.
				newnode.ID = sqlRead[0].ToString();
				newnode.Text = sqlRead[0].ToString()+" "+sqlRead[1].ToString();		
				//用户单击时出现的子页面
				newnode.NavigateUrl = string.Format("srtype_main.aspx?srtypeID={0}&srtypeName={1}",Server.UrlEncode(sqlRead[0].ToString()),Server.UrlEncode(sqlRead[1].ToString()));
				this.InsertIntoTreeView(TreeView1.Nodes[0],newnode);
			}
			// Clicking a node opens srtype_main in the frame named frame_main, passing the code
			// and name URL-encoded.
			TreeView1.Target="frame_main";
			
			sqlRead.Close();
			sqlConnection1.Close();
			
		}
		//新增智能设别结点
		private void SaveNode()
		{
			//得到编码规则
			GetEncodeRule_FLBH();
			// Inserts the type described by Session NodeID, NodeText and srflag. The code's length
			// must first equal the cumulative length of some level; lenLevel becomes that level
			// and stays 0 when none fits.
			int lenLevel=0;//输入编号对标编码级次
			int i=1;
			for (i=1;i<arrEncodeRule.Length;i++)
			{//验证输入类型编号是否符合编码规则
				if(Session["NodeID"].ToString().Length==arrEncodeRule[i][1])
				{	
					lenLevel=i;
					break;
				}
			}
			// A length that fits no level shows the rule digits, for example "223", in an alert
			// and stops before any database work.
			if (lenLevel==0)
			{
				string strBianMaGuiZe="";//结点编码规则
				for(i=1;i<arrEncodeRule.Length;i++)
				{
					strBianMaGuiZe=strBianMaGuiZe+arrEncodeRule[i][0].ToString();
				}

				string strJS="";

				string strMessage=string.Format("您必须按照编码规则填写类型编号!\\r\\n\\t---您现在的编码规则是{0}",strBianMaGuiZe);
				int j=0;

				strJS="<script language=javascript>\n";
				strJS=strJS+@"	window.alert(""" +strMessage+@""")"+"\n";
				strJS+=@"</script>";

				// The script key is the current time plus the first counter value not yet
				// registered on this page, so the block is not dropped as a duplicate key.
				string t=System.DateTime.Now.ToString();
				j=0;
				while(j<10000)
				{
					if(!IsClientScriptBlockRegistered(t+j.ToString()))
						break;
					j++;
				}
				RegisterClientScriptBlock(t+j.ToString(),strJS);

				// node33 is one of the flags that make srtype_main refill the add form from Name1,
				// ID1 and flag1 on its next Addsrtype event.
				Session.Add("SaveError","yes");
				Session.Add("node33","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
				return;
			}
			System.Data.SqlClient.SqlCommand sqlCom=new System.Data.SqlClient.SqlCommand();
			sqlCom.Connection=sqlConnection1;
			sqlConnection1.Open();
			int j1;
			// Checks every ancestor, nearest first: for a level-3 code under rule "223", the
			// prefixes of length 4 and then 2 must exist as rows. A level-1 code skips the loop.
			for (j1=1;lenLevel>1 && lenLevel-j1>0;j1++)
			{//验证输入分类编号的类型编号是否存在
				bool bExist=false;
				sqlCom.CommandText="select 自动编号 from 仓储库存_收发类型 where 类型编号=@ParentID";
				sqlCom.Parameters.Clear();
				sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentID",Session["NodeID"].ToString().Substring(0,arrEncodeRule[lenLevel-j1][1])));
				System.Data.SqlClient.SqlDataReader sqlRead=sqlCom.ExecuteReader();
				if(sqlRead.Read())
				{
					bExist=true;
				}
				sqlRead.Close();
				if(!bExist)
				{
					
					JSUtil.Alert(this,string.Format("您所填写的类型编号的父结点ID({0})不存在!",Session["NodeID"].ToString().Substring(0,arrEncodeRule[lenLevel-j1][1])));
					sqlConnection1.Close();

					Session.Add("node11","yes");
					Session.Add("SaveError","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
				
					return;
				}
			}		

			//插入到数据库中
			bool bChecked=bool.Parse(Session["srflag"].ToString());
			int ibChecked;
			if(bChecked)
				ibChecked=1;
			else
				ibChecked=0;
			sqlCom.CommandText="insert into 仓储库存_收发类型(类型编号,类型名称,收发标志,编码级次,末级标志) values (@TypeID,@TypeName,@SrFlag,@Level,1)";
			sqlCom.Parameters.Clear();
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeID",Session["NodeID"].ToString()));
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeName",Session["NodeText"].ToString()));
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SrFlag",ibChecked));
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Level",lenLevel));
			try
			{
				sqlCom.ExecuteNonQuery();	
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,42,null,"收发类型增加成功!");
			}
			catch
			{
				// Any insert failure is reported as a duplicate code.
				JSUtil.Alert(this,"您填写的类型编号已经存在，请重新填写!");
				Session.Add("node22","yes");
				Session.Add("SaveError","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			//增加树视图结点
			 Microsoft.Web.UI.WebControls.TreeNode newnode = new Microsoft.Web.UI.WebControls.TreeNode();
			 // The tree kept from the previous request gets the new node directly instead of being
			 // reloaded.
			 newnode.ID=Session["NodeID"].ToString();
			 newnode.Text = Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();
			 
			 GetEncodeRule_FLBH();
			 newnode.NavigateUrl = string.Format("srtype_main.aspx?srtypeID={0}&srtypeName={1}",Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));
			 TreeView1.Target="frame_main";
			 //调用插入方法
			 this.InsertIntoTreeView(TreeView1.Nodes[0],newnode);
			// Clears the refill values and failure flags so the next Addsrtype starts with an
			// empty form.
			Session.Remove("Name1");
			Session.Remove("ID1");
			Session.Remove("flag1");
			Session.Remove("node11");
			Session.Remove("node22");
			Session.Remove("node33");
		}

		//编辑已经存在的指数设别结点
		private void EditNode()
		{
			//新建SqlCommand对象
			System.Data.SqlClient.SqlCommand sqlCom = new System.Data.SqlClient.SqlCommand();
			//初始化连接
			sqlCom.Connection=sqlConnection1;

			// Updates the name and flag of the row whose code is NodeID. The code itself never
			// changes, so the tree node stays where it is and only its text and link are
			// rewritten.
			bool bChecked=bool.Parse(Session["srflag"].ToString());
			int ibChecked;
			if(bChecked)
				ibChecked=1;
			else
				ibChecked=0;

			//修改结点名称
			sqlCom.CommandText = "update  仓储库存_收发类型 set 类型名称=@TypeName,收发标志= @SrFlag where 类型编号=@TypeID";
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeName",Session["NodeText"].ToString()));
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SrFlag",ibChecked));
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeID",Session["NodeID"].ToString()));
			sqlConnection1.Open();

			try
			{
				sqlCom.ExecuteNonQuery();		
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,42,null,"收发类型修改成功!");
			}
			catch(System.Exception error)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+error.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			//寻找要修改的结点
			Microsoft.Web.UI.WebControls.TreeNode newnode = new Microsoft.Web.UI.WebControls.TreeNode();
			//调用函数
			this.FindNodeByID(TreeView1.Nodes[0],Session["NodeID"].ToString(),ref newnode);
			//对树视图控件进行置换
			newnode.Text = Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();
			newnode.NavigateUrl=newnode.NavigateUrl = string.Format("srtype_main.aspx?srtypeID={0}&srtypeName={1}",Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));
		}	

		//删除其指数设别结点
		private void DeleteMeasure()
		{
			// Deletes the row first and removes the tree node only after the delete succeeded;
			// Page_Load calls this only after HaveChild found no descendants.
			System.Data.SqlClient.SqlCommand sqlCom=new System.Data.SqlClient.SqlCommand();
			sqlCom.Connection=sqlConnection1;
			sqlConnection1.Open();
			//删除已经存在的结点
			sqlCom.CommandText ="delete from 仓储库存_收发类型 where 类型编号=@TypeID";
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeID",Session["NodeID"].ToString()));

			try
			{
				sqlCom.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,42,null,"收发类型删除成功!");
			}
			catch (System.Exception error)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+error.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close(); 
			
			//删除树视图相应得结点
			Microsoft.Web.UI.WebControls.TreeNode newNode1 = new Microsoft.Web.UI.WebControls.TreeNode();
			this.FindNodeByID(TreeView1.Nodes[0],Session["NodeID"].ToString(),ref newNode1);

			newNode1.Remove();
			
		}

		//判断所删除结点是否有子结点		
		private bool HaveChild()
		{			
			// The pattern is the code followed by "_%", which matches any code that starts with it
			// and has at least one more character, so it finds descendants at any depth. Returns
			// on the first row found.
			System.Data.SqlClient.SqlCommand sqlCom=new System.Data.SqlClient.SqlCommand();
			sqlCom.Connection=sqlConnection1;
			sqlCom.CommandText="select 自动编号 from 仓储库存_收发类型 where 类型编号 like  @Pattern";
			sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Pattern",Session["NodeID"].ToString()+"_%"));
		
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlRead=sqlCom.ExecuteReader();
			if(sqlRead.Read())
			{
				sqlConnection1.Close();
				return true;
			}
			sqlConnection1.Close(); 
			return false;
		}	

		//设置末级标志
		private void EndSign()
		{
			// Recomputes 末级标志 for the whole table from the current tree. Ransack builds an OR list
			// of leaf codes and an AND list excluding them. With leaves "01" and "0201", the first
			// update runs where 类型编号='' or 类型编号='01' or 类型编号='0201' and sets those rows to 1. The
			// second update sets every other nonempty code to 0.
			string nodesid="";
			string nodesid000="";
			System.Data.SqlClient.SqlCommand sqlCom=new System.Data.SqlClient.SqlCommand();
			sqlCom.Connection=sqlConnection1;
			sqlConnection1.Open();
		
			this.Ransack(TreeView1.Nodes[0],ref nodesid,ref nodesid000);

			sqlCom.CommandText=string.Format("update 仓储库存_收发类型 set 末级标志=1 where 类型编号='' {0}",nodesid);
			sqlCom.ExecuteNonQuery();

			sqlCom.CommandText=string.Format("update 仓储库存_收发类型 set 末级标志=0 where 类型编号<>'' {0} ",nodesid000);
			sqlCom.ExecuteNonQuery();

			sqlConnection1.Close();
		
		}

		//遍历树视图  计数所有结点
		private void Ransack(Microsoft.Web.UI.WebControls.TreeNode thenode,ref string nodesid,ref string nodesid000)
		{
			// Visits all descendants of the given node but not the node itself, and adds only
			// nodes with no children. Quotes in codes are doubled because the codes go straight
			// into the SQL text.
			foreach(Microsoft.Web.UI.WebControls.TreeNode node in thenode.Nodes)
			{
				this.Ransack(node,ref nodesid,ref nodesid000);
				if(node.Nodes.Count==0)
				{				
					nodesid=nodesid+" or 类型编号='"+node.ID.ToString().Replace("'","''")+"'";
					nodesid000=nodesid000+" and 类型编号<>'"+node.ID.ToString().Replace("'","''")+"'";
				
				}			
			}
		}

		//页面加载事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a logged-in uid is sent to PleaseLogin.aspx.
			if(Session["uid"] == null || Session["uid"].ToString() == "") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The tree is built from the database only on the first request; postbacks keep the
			// existing tree, and the actions below edit it in place. A new page object is made for
			// each request, so arrEncodeRule is null on postbacks until SaveNode reloads it.
			if(!IsPostBack)
			{
				//得到编码规则
				GetEncodeRule_FLBH();
				//初始化树形菜单
				FillTreeView();
				
			}
			
			// srtype_main leaves Session["Event"] set for SaveNode and Delete and then submits
			// this frame, so those actions run here.
			if(Session["Event"]!=null)
			{
				#region iif children
				if(Session["Event"].ToString()=="SaveNode")
				{
					// No IsEdit means a new type: it is inserted and then leaf flags are
					// recomputed for the whole table. EndSign also runs when SaveNode stopped
					// early, and it only makes the flags match the tree.
					if(Session["IsEdit"]==null)
					{
						//调用保存新增结点方法
						this.SaveNode();
						
						//重新设置末级标志
                        EndSign();
					}
					else
						if(Session["IsEdit"].ToString()=="yes")
					{
						this.EditNode();
						Session.Remove("IsEdit");	//执行完后删除变量		
					}
					// The node values and the event are cleared on every save path, so the next
					// request does not run the action again.
					Session.Remove("NodeID");
					Session.Remove("NodeText");
					Session.Remove("Event");
					return;
				}
				if(Session["Event"].ToString()=="Delete")
				{
					// A type with descendants is refused. Otherwise the row and the node are
					// removed and leaf flags are recomputed, which can turn the parent into a
					// leaf.
					if(!this.HaveChild())
					{
						//由函数判断是否具有子结点
						this.DeleteMeasure();//删除编码
						
						//重新设置末级标志
						EndSign();
					}
					else
					{
						JSUtil.Alert(this,"您所删除的结点有子结点，不能删除！");
					}
					Session.Remove("Event");//删除事件变量
				}				
				#endregion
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
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
	}
}
