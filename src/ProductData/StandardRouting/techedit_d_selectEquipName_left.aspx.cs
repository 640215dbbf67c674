/*
 * Builds the category tree for choosing equipment. On the first request GetEncodeRule_FLBH turns a
 * stored rule string into per-level code lengths. FillTreeView then reads 工艺路线_设备分类 and inserts
 * each category under the node whose code is its own code cut back one level. Each node links to
 * techedit_d_selectEquipName_main with its code and name, and opens in frame_main.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_d_selectEquipName_left.
	/// </summary>
	public class techedit_d_selectEquipName_left : System.Web.UI.Page
	{
		/// <summary>
		/// Row k holds level k's code length in [0] and the total code length up to level k in [1].
		/// Row 0 is all zeros so the running sum starts there; with no stored rule, only row 0
		/// exists.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void GetEncodeRule_FLBH()
		{			
			string strEncodeRule="";
			int vr_i;
			
			SqlCommand vr_cmd=new SqlCommand();
			vr_cmd.Connection=sqlConnection1;
			vr_cmd.CommandText="Select 设置值 From 系统数据_参数规则 Where (参数编号=232) ";
			
			sqlConnection1.Open();
			SqlDataReader vr_dr=vr_cmd.ExecuteReader();
			if (vr_dr.Read())
			{
				strEncodeRule=vr_dr[0].ToString();
			}
			
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			
			for (	vr_i=0;vr_i<strEncodeRule.Length+1;vr_i++)
				arrEncodeRule[vr_i]=new int[2];//第一个元素是对应的编码长度,第二个元素是积累的结果
			
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (vr_i=1;vr_i<strEncodeRule.Length+1;vr_i++)
			{
				// Each rule character is a digit read as its numeric value (its character code
				// minus that of '0'). For example, rule 223 gives rows [2,2], [2,4] and [3,7], so
				// codes are 2, 4 or 7 characters long.
				arrEncodeRule[vr_i][0]=(int)(strEncodeRule[vr_i-1])-48; //转换成整型
				arrEncodeRule[vr_i][1]=arrEncodeRule[vr_i-1][1]+arrEncodeRule[vr_i][0];
			}
			vr_dr.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		///把节点node插入到根theRoot下
		/// </summary>
		/// <param name="theRoot"></param>
		/// <param name="node"></param>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{			
			string szID;
			if (node.ID.ToString().Length==arrEncodeRule[1][1])//如果是第一层的话,放在根下
			{
				theRoot.Nodes.Add(node);
				return;
			}

			int vr_Depth;
			vr_Depth=GetDepthofMine(node)-1; //得到最近的上一层的深度,比如他的编码长度为4,则他的最长父节点的编码长度为2,他的第二层父节点编码长度为3,对应的深度为2
			//truncate 截取最底层的那个数字(编码的规则是一个数字编码一个长度)比如底层节点的编码是131 则最近父节点编码是13	
			szID=node.ID.Substring(0,this.arrEncodeRule[vr_Depth][1]);

			
            TreeNode theAnswer=null;
			//在根下面搜索
			FindNodeByID(TreeView1.Nodes[0],szID,ref theAnswer);

			theAnswer.Nodes.Add(node);
		}

		/// <summary>
		///在theRoot下递归搜索,根据给定的节点ID(唯一),找到对应的节点,从而返回为参数.
		/// </summary>
		/// <param name="theRoot"></param>
		/// <param name="szID"></param>
		/// <param name="theAnswer"></param>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches every descendant depth-first and keeps going after a match, so theAnswer
			// ends as the last node found with that ID, or stays as passed in when none matches.
			foreach (TreeNode myNode in theRoot.Nodes)
			{
				FindNodeByID(myNode,szID,ref theAnswer);
				if (myNode.ID==szID)
				{
					theAnswer=myNode;
				}//end if
			}//end for
		}


		/// <summary>
		/// 用来得到给定节点的深度.
		/// </summary>
		/// <param name="theNode"></param>
		/// <returns></returns>
		private int GetDepthofMine(TreeNode theNode)
		{
			//先判断是第几层的节点
			for (int j=1;j<=arrEncodeRule.Length;j++)
			{
				// Returns the first level, counting from 1, whose cumulative length equals the ID
				// length; -1 means the length fits no level.
				if (theNode.ID.Length==arrEncodeRule[j][1])
				{
					//找到深度
					return j;
				}//end if
			}//end for
			return -1;
		}
		private void FillTreeView()
		{
			
			SqlCommand vr_cmd=new SqlCommand();
			vr_cmd.Connection=sqlConnection1;
			vr_cmd.CommandText=("select 分类编号,分类名称 from 工艺路线_设备分类 order by 分类编号 ");
			sqlConnection1.Open();
			SqlDataReader vr_dr=vr_cmd.ExecuteReader();
			//清除树节点
			TreeView1.Nodes.Clear();

			TreeNode node=new TreeNode();
			node.ID=null;
			// The root has a null ID and passes an empty EquipID, which makes the main page list
			// every equipment row.
			node.NavigateUrl="techedit_d_selectEquipName_main.aspx?EquipID=&EquipName=";
			node.Text="生产设备";
			TreeView1.Nodes.Add(node);
			node.Expanded=true;
			// Rows come ordered by 分类编号, so with rule 22 a parent such as 01 is already in the
			// tree when its children 0101 and 0102 arrive.
			while (vr_dr.Read())
			{
				node=new TreeNode();
				node.ID=vr_dr[0].ToString();//分类编号
				node.Text=vr_dr[0].ToString()+" "+vr_dr[1].ToString();//显示 分类编号+分类名称
                node.NavigateUrl=string.Format("techedit_d_selectEquipName_main.aspx?EquipID={0}&EquipName={1}",Server.UrlEncode(vr_dr[0].ToString()),Server.UrlEncode(vr_dr[1].ToString()));//传递的参数是分类编号和分类名称
				InsertIntoTreeView(TreeView1.Nodes[0],node);
			}//end while

			//设置连接到目标框架
			TreeView1.Target="frame_main";		
			vr_dr.Close();
			sqlConnection1.Close();
		}

		#region 事件处理

		private void Page_Load (object sender, EventArgs e)
		{
			// 在此处放置向页面添加的用户代码
			if ((Session["uid"]==null)||(Session["uid"].ToString() == ""))//显然没有登录,
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}



			// arrEncodeRule is filled only here, so on postbacks it stays unset.
			if (!IsPostBack)
			{
				//在下次的话,则需要加载页面,获得页面显示中需要的一些参数.
				//获得树型结构的编码规则
				GetEncodeRule_FLBH();
				//初始化树型结构
				FillTreeView();
			}
		}

		#endregion

		#region Web 窗体设计器生成的代码

		override protected void OnInit (EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent ();
			base.OnInit (e);
		}

		private void InitializeComponent ()
		{
			this.Load += new EventHandler (this.Page_Load);
		}


		#endregion
	}
}
