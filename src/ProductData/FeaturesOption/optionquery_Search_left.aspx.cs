/*
 * Builds a tree of option codes from 特征选项_选项编号 whose links open optionquery_Search_Right.aspx in
 * frame_right, with the chosen code, name, set and remark in the query string. On the first
 * request Page_Load loads the code-length rule, then FillTreeView reads codes up to the
 * second-last level in code order. Each code is placed under its parent, found by cutting the code
 * to the total length of the level above and searching the tree for that ID. The root node links
 * with an empty PdefineID, which the right page treats as no filter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// Search_left 
	/// </summary>
	public class optionquery_Search_left : System.Web.UI.Page
	{
		protected int[][] arrEncodeRule; // 编码规则
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		SqlConnection sqlConnection1 = new	SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				//读取编码规则
				GetEncodeRule_FLBH();
				//初始化TreeView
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
		/// 读取编码规则
		private void GetEncodeRule_FLBH()
		{	
			// 获得编码规则
			string FLBH_Encode_Rule = "" ;
			
			SqlCommand  sqlCommand1 =new SqlCommand();
			sqlCommand1.Connection =sqlConnection1;
			sqlCommand1.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			SqlDataReader dReader = sqlCommand1.ExecuteReader();
			if(dReader.Read())
			{
				FLBH_Encode_Rule = dReader[0].ToString(); 
			}

			/////////////////////////////////////////////////////////
			// 各级向上累加的编码规则
			arrEncodeRule = new int[FLBH_Encode_Rule.Length + 1][] ;
			for(int nLoop = 0; nLoop < FLBH_Encode_Rule.Length + 1; nLoop ++ )
				arrEncodeRule[nLoop] = new int[2] ;

			arrEncodeRule[0][0] = 0 ;
			arrEncodeRule[0][1] = 0 ;

			// Digits become per-level lengths and running totals; rule "233" gives [0,0], [2,2],
			// [3,5], [3,8].
			for(int nLoop = 1; nLoop < FLBH_Encode_Rule.Length + 1; nLoop ++ )
			{
				arrEncodeRule[nLoop][0] = FLBH_Encode_Rule[nLoop-1]-'0' ;
				arrEncodeRule[nLoop][1] = arrEncodeRule[nLoop-1][1] 
					+ arrEncodeRule[nLoop][0] ;
			}

			dReader.Close();
			sqlConnection1.Close();		
		}

        /// <summary>
        /// Reads the rule again itself, so it does not depend on Page_Load having done so; that
        /// call also leaves the shared connection closed before the Open below.
        /// </summary>
        private void FillTreeView()
        {
            // 填充子类	
            GetEncodeRule_FLBH();
            TreeView1.Nodes.Clear();

            Microsoft.Web.UI.WebControls.TreeNode newNode;

            SqlCommand  sqlCommand1 =new SqlCommand();
            sqlCommand1.Connection =sqlConnection1;
            sqlCommand1.CommandText = "Select  选项编号,选项名称,选项集合,备注  from  特征选项_选项编号 where len(选项编号)<="+arrEncodeRule[arrEncodeRule.Length-2][1]+" order by 选项编号";
            sqlConnection1.Open();
            SqlDataReader dReader = sqlCommand1.ExecuteReader();

            //建立根节点
            newNode=new Microsoft.Web.UI.WebControls.TreeNode();
            // The root has no ID. The parent search starts at its children, so the root is never
            // matched.
            newNode.ID= null;
            newNode.Text="产品系列";
            newNode.NavigateUrl = "optionquery_Search_Right.aspx?PdefineID=&PdefineName=&Collective=&ReMark=";
            TreeView1.Nodes.Add(newNode);
            while (dReader.Read()) 
            {
                newNode=new Microsoft.Web.UI.WebControls.TreeNode();
                newNode.ID=dReader.GetValue(0).ToString();
                newNode.Text=dReader.GetValue(0).ToString() + "&nbsp &nbsp &nbsp" + dReader.GetValue(1).ToString();
                newNode.NavigateUrl="optionquery_Search_Right.aspx?PdefineID="+Server.UrlEncode(dReader.GetValue(0).ToString())+"&PdefineName=" + Server.UrlEncode(dReader.GetValue(1).ToString())+"&Collective="+Server.UrlEncode(dReader.GetValue(2).ToString())+"&ReMark="+Server.UrlEncode(dReader.GetValue(3).ToString()); 
                TreeView1.Target = "frame_right";
                // Rows come ordered by code, so a parent is read before its children and the parent
                // lookup finds it.
                InsertIntoTreeView(TreeView1.Nodes[0], newNode);
            }
            dReader.Close();
            sqlConnection1.Close();
        }
		 
		// 定义一个递归函数
		// 完成的功能:插入节点
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode newNode)
		{
			string parentID = "" ;
			int  nDepth ;
			Microsoft.Web.UI.WebControls.TreeNode theAnswer = null;

			if (newNode.ID.ToString().Length == 0)
			{
				JSUtil.Alert(this,"数据源出错~！");
			}
			if (newNode.ID.ToString().Length == arrEncodeRule[1][1]) //自己已经为第一级
			{
				theRoot.Nodes.Add(newNode);
			}
			else //自己的父亲节点需要寻找 
			{
				// Example with rule "233": code 12345 has length 5, which is level 2, so nDepth is
				// 1 and the parent ID is its first 2 characters, 12. If no node has that ID,
				// theAnswer stays null and the Add below fails.
				nDepth = GetDepthofMine(newNode) - 1 ;
				parentID = newNode.ID.Substring(0, arrEncodeRule[nDepth][1]);
				FindNodeByID(TreeView1.Nodes[0], parentID, ref theAnswer);
				theAnswer.Nodes.Add(newNode);
			}
		}

		private  int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			// Returns the level whose running total equals the code length, e.g. 2 for a
			// 5-character code under rule "233".
			for(int nLoop = 1; nLoop <= arrEncodeRule.Length; nLoop ++ )
				if(theNode.ID.Length == arrEncodeRule[nLoop][1])
					return nLoop ; // 返回自己的级数 
			return -1 ; // 理论上该方法不会返回-1 
		}
 
		/// <summary>
		/// Visits every descendant depth first and keeps searching after a hit, so the last
		/// matching node visited is returned; theAnswer is left untouched when none matches.
		/// </summary>
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// 这里使用遍力法查找节点
			foreach (Microsoft.Web.UI.WebControls.TreeNode theNode in theRoot.Nodes)
			{
				FindNodeByID(theNode, szID, ref theAnswer);
				if (theNode.ID == szID)
					theAnswer = theNode; 
			}
		}
	}
}
