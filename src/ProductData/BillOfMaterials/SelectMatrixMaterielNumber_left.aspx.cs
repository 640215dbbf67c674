/*
 * Builds the material-category tree in a side frame of the matrix-material picker. On first load,
 * Page_Load reads the code-length rule into arrEncodeRule, then FillTreeView reads all categories
 * in code order. InsertIntoTreeView hangs each category under the node whose code is its prefix,
 * finding that prefix through the rule's running lengths. Each node links to
 * SelectMatrixMaterielNumber_main.aspx with its code and name, and the link opens in frame_main.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// SelectMatrixMaterielNumber_left 的摘要说明。
	/// </summary>
	public class SelectMatrixMaterielNumber_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row 0 is a placeholder {0,0}, and row i holds the code length added at level i and the
		/// total code length up to level i.
		/// </summary>
		protected int[][] arrEncodeRule;

		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		

		/// <summary>
		/// 取得'物料分类表'编码规则
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule = "";

			//初始化命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			
			cmd.CommandText = 	"Select 设置值 From 系统数据_参数规则 " + 
				" Where  (参数编号=116) " ; 
			
			sqlConnection1.Open();
			SqlDataReader theReader = cmd.ExecuteReader();		
		
			//取出编码规则
			if (theReader.Read())
			{
				szEncodeRule = theReader[0].ToString();
			}

		
			//先要获得二维数组的行数，该行数就是编码规则的长度
			//在说明一点，数组arrEncodeRule的行数应该为N+1,因为首行是
			//虚拟的（不算作编码规则里的一层）；编号为0；感觉这样会
			//比较方便;这个数组是按照编号排序的。
			arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(int i=0;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			//给首行（虚拟行）赋值
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			for(int i=1;i<szEncodeRule.Length+1;i++)
			{
				// Each rule character is a digit, and subtracting the character code of '0' gives
				// that level's length, while column 1 keeps the running total. For rule "223" the
				// rows become {0,0},{2,2},{2,4},{3,7}, so codes at the three levels are 2, 4 and 7
				// characters long. With no rule row found, only the placeholder row exists.
				arrEncodeRule[i][0] = szEncodeRule[i-1] - 48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] +  arrEncodeRule[i][0]; 
			}

			theReader.Close();
			sqlConnection1.Close();
		}

		//插入函数:将数据装入节点树
		//theRoot是已经构造好的根节点，此函数对树进行扩充
		//node是新插入的节点
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode  theRoot,Microsoft.Web.UI.WebControls.TreeNode node)
		{
			string szFatherID = "";
			
			Microsoft.Web.UI.WebControls.TreeNode  theAnswer = null;
			//第一层节点直接加入根节点
			if (node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}

			// For deeper nodes the parent code is the prefix as long as the previous level's
			// total. With rule "223", an ID "0102" is level 2, depth becomes 1 and the parent code
			// is "01". The query's code order puts every prefix before its longer codes, so the
			// parent is already in the tree.
			int depth = GetDepthofMine(node) - 1;

			//取得当前编码的上级编码
			szFatherID = node.ID.Substring(0,arrEncodeRule[depth][1]);
			//取得编号为szFatherID的节点
			FindNodeByID(TreeView1.Nodes[0], szFatherID, ref theAnswer);
			theAnswer.Nodes.Add(node);
		}



		//找到具有指定ID得节点,改成，先序的递归
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode  theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			foreach(Microsoft.Web.UI.WebControls.TreeNode node in theRoot.Nodes)
			{
				// Children are searched before the node itself and the search never stops early,
				// so theAnswer ends as the last match found. It is left unchanged when no node
				// carries szID.
				FindNodeByID(node,szID,ref theAnswer);
				if (node.ID == szID)
				{
					theAnswer = node;
				}
			}
		}



		//取得给定节点的编码长度在编码规则中是第几层
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			for (int i=1; i < (arrEncodeRule.Length); i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}
			// Returns the level whose total length equals the ID's length, or -1 when the length
			// matches no level.
			return -1;				
		}


		private void FillTreeView()
		{		
			//初始化命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			
			cmd.CommandText = 	"select 分类编号,分类名称 from 物料档案_物料分类 order by 分类编号 ";
			
			sqlConnection1.Open();
			SqlDataReader theReader = cmd.ExecuteReader();
			TreeView1.Nodes.Clear();

			//先加入根节点
			Microsoft.Web.UI.WebControls.TreeNode nodeRoot = new Microsoft.Web.UI.WebControls.TreeNode();
			// The root carries no code and links with an empty xID, which the main page treats as
			// no category condition.
			nodeRoot.ID = null;
			nodeRoot.NavigateUrl = "SelectMatrixMaterielNumber_main.aspx?xID=&xName=";
			nodeRoot.Text = "物料分类树";
			nodeRoot.Expanded = true;
			TreeView1.Nodes.Add(nodeRoot);


			while(theReader.Read())
			{
				Microsoft.Web.UI.WebControls.TreeNode nodeTemp = new Microsoft.Web.UI.WebControls.TreeNode();
				nodeTemp.ID = theReader[0].ToString();
				nodeTemp.Text = theReader[0].ToString() + " " + theReader[1].ToString();
				
				//设置内容面板显示的页面
				nodeTemp.NavigateUrl = string.Format("SelectMatrixMaterielNumber_main.aspx?xID={0}&xName={1}",
					Server.UrlEncode(theReader[0].ToString()), 
					Server.UrlEncode(theReader[1].ToString()));

				InsertIntoTreeView(TreeView1.Nodes[0],nodeTemp);
			}
			
			//设置这棵树面板到指定的屏幕区域
			TreeView1.Target = "frame_main";
				
			theReader.Close();
			sqlConnection1.Close();
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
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
