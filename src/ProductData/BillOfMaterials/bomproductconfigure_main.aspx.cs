/*
 * Builds a product feature-option tree for a material number handed over in Session and lets the
 * user pick options from it. bomproductconfigure_main reads a multi-level code rule, loads every
 * option whose code starts with the material's product series, and nests each option under the
 * node whose code is its prefix. A toolbar page in frame "frame_top" receives each clicked node's
 * allow value, enables the matching button, and on a click sets a Session flag ("Selected",
 * "Delete", "DeletePart" or "configureok") and submits the main page's form. The main Page_Load
 * checks these flags in a fixed order and restyles the tree. It keeps the chosen option IDs in
 * ViewState "theSelectedOptions" and mirrors them, with their names, in Label1.ToolTip. bomquery
 * and bomquery_below only wire up an empty Load handler.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Main frame page; the tree, the selected-option list and the material number all survive
	/// postbacks through ViewState, not through fields.
	/// </summary>
	public class bomproductconfigure_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Label Reference;

		#region SQLConnection对象定义
		/// <summary>
		/// Each query method opens and closes its own connection; sqlConnection1 serves the code
		/// rule and the full option list, sqlConnection2 the single-value lookups and relation
		/// queries.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region 多级编码规则
		/// <summary>
		/// Row i holds {digit count of level i, total code length up to and including level i}; row
		/// 0 is {0,0} so that row i-1 can always be read.
		/// </summary>
		protected int[][] arrEncodeRule;
		/// <summary>
		/// Reads parameter 234 as a string of digits, one digit per level. For example, "223"
		/// yields {0,0},{2,2},{2,4},{3,7}. If no row is found, the string stays empty and only row
		/// 0 exists.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string szFLBH = "";
			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection1;
			dbComm2.CommandText = "Select 设置值 From 系统数据_参数规则  where  (参数编号=234) ";
			sqlConnection1.Open();
			SqlDataReader reader=dbComm2.ExecuteReader();
			if(reader.Read()) szFLBH=reader[0].ToString();
			arrEncodeRule = new int[szFLBH.Length+1][];
			for(int i=0;i<szFLBH.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(int i=1;i<szFLBH.Length+1; i++)
			{
				// Subtracting 48 turns the character '0'..'9' into its numeric value.
				arrEncodeRule[i][0]=szFLBH[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}	
			reader.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region 对树结构的加工
		/// <summary>
		/// Places a node by the length of its ID. IDs as long as level 1 go under the synthetic
		/// root. Otherwise the parent's ID is the prefix as long as the level above. With rule
		/// "223", ID "0103" (length 4, level 2) looks up parent "01". Nodes whose length matches no
		/// level, or whose parent is not yet in the tree, are not added, so rows must arrive sorted
		/// by code.
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node)
		{
			string nodeTempID = "";
			TreeNode MyParent = null;
			// Needs at least one level in arrEncodeRule, since row 1 is read here.
			if(node.ID.ToString().Length == arrEncodeRule[1][1] ) //一级大类	
			{
				theRoot.Nodes.Add(node);
				node.Expanded = true;
				return;
			}
			int myDEPTH= GetDepthofMine(node)-1;
			if(myDEPTH<1) return;
				//父结点所在的级次，计数从根开始
			nodeTempID = node.ID.Substring(0,arrEncodeRule[myDEPTH][1]);
			FindNodeByID(TreeView1.Nodes[0], nodeTempID,ref MyParent);
			if(MyParent==null) return;
			MyParent.Nodes.Add(node);
			
		}
		/// <summary>
		/// Depth-first search of the whole subtree. Children are searched before a node is
		/// compared, so with duplicate IDs the last one visited is kept. theAnswer is left
		/// untouched when nothing matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID,ref TreeNode theAnswer)
		{
			foreach(TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node, szID, ref theAnswer);
				if ( node.ID == szID ) theAnswer = node;
			}
		}		
		/// <summary>
		/// Returns the level whose cumulative length equals the ID length, or -1 when none does.
		/// The caller subtracts 1, so such nodes give -2 and are skipped.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for(int i=1;i<this.arrEncodeRule.Length ;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1] ) 
					return (int )i;
			}
			return (int )-1;
		}
		#endregion

		//这个函数获得输入的物料的产品系列，必须是输入物料档案设计档案的
		#region 获得开始特征选项
		private string GetSelectedNumber(string Materielstrs)
		{
			// Returns the trimmed product series of the material, taken only from rows with
			// 矩阵父项=1. Gives "" when no row matches, which FillTreeView treats as an error.
			string str = "";
			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection2;
			dbComm2.CommandText = "select  产品系列  from 物料档案_设计档案 where 物料编号=@MaterielNumber and 矩阵父项=1 ";
			dbComm2.Parameters.Add(new SqlParameter("@MaterielNumber",Materielstrs));
			sqlConnection2.Open();
			SqlDataReader reader=dbComm2.ExecuteReader();
			if(reader.Read()) str=reader[0].ToString().Trim();
			reader.Close();
			sqlConnection2.Close();
			return str;
		}
		#endregion

		#region 存储树视图中的数据
		/// <summary>
		/// Collects code, name and relation of every option under the prefix into three parallel
		/// lists. Each ViewState slot is filled only while still empty, so later calls never
		/// replace lists stored earlier.
		/// </summary>
		private void LoadData(string strs)
		{
			System.Collections.ArrayList arrratylist1 =new ArrayList();
			System.Collections.ArrayList arrratylist2 =new ArrayList();
			System.Collections.ArrayList arrratylist3 =new ArrayList();

			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection1;
			dbComm2.CommandText = "select 选项编号,选项名称,选项关系 from 特征选项_选项编号 where 选项编号 like @OptionPrefix ";
			dbComm2.Parameters.Add(new SqlParameter("@OptionPrefix",strs+"%"));
			sqlConnection1.Open();
			SqlDataReader reader=dbComm2.ExecuteReader();
			while(reader.Read())
			{
				arrratylist1.Add(reader[0].ToString().Trim());
				arrratylist2.Add(reader[1].ToString().Trim());
				arrratylist3.Add(reader[2].ToString().Trim());
			}
			if(this.ViewState["Array1"]==null)
			{this.ViewState["Array1"]=arrratylist1;}
			if(this.ViewState["Array2"]==null)
			{this.ViewState["Array2"]=arrratylist2;}
			if(this.ViewState["Array3"]==null)
			{this.ViewState["Array3"]=arrratylist3;}
			reader.Close();
			sqlConnection1.Close();

		}

		#endregion

		#region 开始初始化树  FillTreeView
		/// <summary>
		/// Leaves the tree untouched when no material number is in ViewState. When the material has
		/// no product series, it alerts the user and also leaves the tree untouched, so Page_Load
		/// then sees zero nodes on first load.
		/// </summary>
		private void FillTreeView()
		{
			string FirstSelectedstrs = "";
			if(this.ViewState["bomedit_main1MaterielNumber"]!=null)
			{
				FirstSelectedstrs=GetSelectedNumber(this.ViewState["bomedit_main1MaterielNumber"].ToString()).Trim();
				if (FirstSelectedstrs=="")
				{
					JSUtil.Alert(this,"物料编号为"+this.ViewState["bomedit_main1MaterielNumber"].ToString()+"的物料无产品系列！");	
					return;
				}
			}
			else return;
			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection1;
			dbComm2.CommandText = "select 选项编号,选项名称 from 特征选项_选项编号 where 选项编号 like @OptionPrefix order by 选项编号 ";
			dbComm2.Parameters.Add(new SqlParameter("@OptionPrefix",FirstSelectedstrs+"%"));
			sqlConnection1.Open();
			SqlDataReader reader=dbComm2.ExecuteReader();

			TreeView1.Nodes.Clear();//在使用CLEAR方法之前TREEVIEW一定要实例化，不能用NODE执行其CLEAR方法
			TreeNode node=new TreeNode();//在开始特征选项产品系列的上部一定还有一个根结点
			node.ID=null;
			node.Text="产品特征选项";
			node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
			node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
			node.HoverStyle.Add("BACKGROUND-COLOR","transparent");
			node.SelectedStyle.Add("COLOR","purple");
			node.DefaultStyle.Add("COLOR","purple");
			node.HoverStyle.Add("COLOR","purple");
			node.SelectedStyle.Add("FONT-SIZE","9pt");
			node.DefaultStyle.Add("FONT-SIZE","9pt");
			node.HoverStyle.Add("FONT-SIZE","9pt");
			// The root links to the toolbar with allow=false, so selecting it enables no button.
			node.NavigateUrl="bomproductconfigure_top.aspx?allow=false";
			TreeView1.Nodes.Add(node);
			node.Expanded  = true;

			while(reader.Read()) 
				{
					node=new TreeNode();
					node.ID=reader[0].ToString().Trim();
					node.Text=reader[0].ToString().Trim()+" "+reader[1].ToString();
					// The ORDER BY above ensures that parents are read, and so inserted, before
					// their children.
					InsertIntoTreeView(TreeView1.Nodes[0],node);
				}

			TreeView1.ShowToolTip=false;
			TreeView1.ToolTip="在最末级选择···";
			reader.Close();
			sqlConnection1.Close();
		}
		#endregion 

		#region 树无结点时启动的寻找函数
		/// <summary>
		/// Post-order pass that marks leaves as selectable (allow=true, black text) and inner nodes
		/// as not selectable (allow=false). The node passed in is not restyled itself.
		/// </summary>
		private void Ransack(TreeNode thenode)
		{
			foreach(TreeNode Node in thenode.Nodes)
			{
				Ransack(Node);
				if(Node.Nodes.Count==0)
				{
					Node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
					Node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
					Node.HoverStyle.Add("BACKGROUND-COLOR","transparent");
					Node.SelectedStyle.Add("COLOR","purple");
					Node.DefaultStyle.Add("COLOR","black");
					Node.HoverStyle.Add("COLOR","purple");
					Node.SelectedStyle.Add("FONT-SIZE","9pt");
					Node.DefaultStyle.Add("FONT-SIZE","9pt");
					Node.HoverStyle.Add("FONT-SIZE","9pt");
					Node.NavigateUrl="bomproductconfigure_top.aspx?allow=true";
				}
				else
				{
					Node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
					Node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
					Node.HoverStyle.Add("BACKGROUND-COLOR","transparent");
					Node.SelectedStyle.Add("COLOR","black");
					Node.DefaultStyle.Add("COLOR","black");
					Node.HoverStyle.Add("COLOR","black");
					Node.SelectedStyle.Add("FONT-SIZE","9pt");
					Node.DefaultStyle.Add("FONT-SIZE","9pt");
					Node.HoverStyle.Add("FONT-SIZE","9pt");
					Node.NavigateUrl="bomproductconfigure_top.aspx?allow=false";
				}
			}
		}
		#endregion

		#region 在无结点的情况下选中时随便查找
		/// <summary>
		/// Returns the related options stored with 选项关系=0 for the given option. Page_Load treats
		/// these as mutually exclusive with it. The connection is closed before opening so that a
		/// connection left open does not make Open throw.
		/// </summary>
		private System.Collections.ArrayList theOptions(string selectedstrs)
		{
			System.Collections.ArrayList arrraylist = new ArrayList();
			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection2;
			sqlConnection2.Close();
			sqlConnection2.Open();
			dbComm2.CommandText = "select  相关选项  from  特征选项_选项关系  where 选中选项=@SelectedOption and 选项关系=0";
			dbComm2.Parameters.Add(new SqlParameter("@SelectedOption",selectedstrs));
			SqlDataReader reader = dbComm2.ExecuteReader();
			while(reader.Read())
				{
					arrraylist.Add(reader[0].ToString().Trim());
				}
			reader.Close();
			sqlConnection2.Close();
			return arrraylist;
		}
		#endregion

		#region 在无结点的情况下选中时随便查找
		/// <summary>
		/// Same lookup as theOptions but for 选项关系=1, which Page_Load treats as options the selected
		/// one needs.
		/// </summary>
		private System.Collections.ArrayList needsOptions(string selectedstrs)
		{
			System.Collections.ArrayList arrraylist = new ArrayList();
			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection2;
			sqlConnection2.Close();
			sqlConnection2.Open();
			dbComm2.CommandText = "select  相关选项  from  特征选项_选项关系  where 选中选项=@SelectedOption and 选项关系=1";
			dbComm2.Parameters.Add(new SqlParameter("@SelectedOption",selectedstrs));
			SqlDataReader reader = dbComm2.ExecuteReader();
			while(reader.Read())
				{
					arrraylist.Add(reader[0].ToString().Trim());
				}
			reader.Close();
			sqlConnection2.Close();
			return arrraylist;
		}
		#endregion

		#region 根据传入的特征编号来返回它的名称
		/// <summary>
		/// Returns the name of the option with this code; if several rows match, the last one read
		/// wins, and "" when none does.
		/// </summary>
		private string GetName(string selectedstrs)
		{
			string str = "";
			SqlCommand dbComm2 = new SqlCommand();
			dbComm2.Connection = sqlConnection2;
			sqlConnection2.Open();
			dbComm2.CommandText = "select  选项名称  from  特征选项_选项编号  where 选项编号=@OptionNumber";
			dbComm2.Parameters.Add(new SqlParameter("@OptionNumber",selectedstrs));
			SqlDataReader reader=dbComm2.ExecuteReader();
			while(reader.Read())
				{str = reader[0].ToString().Trim();}
			reader.Close();
			sqlConnection2.Close();
			return str;
		}
		#endregion

		#region 在树中选中一个节点后找关系，改树样式，只能选择一个但多次
		/// <summary>
		/// Greys every leaf whose ID is in the first list and sets it to allow=false so the toolbar
		/// offers no action for it. The second list is passed along but not read. With an empty
		/// first list, each call returns at its first leaf, so nothing changes.
		/// </summary>
		private void AgainRansack(TreeNode thenode,ref System.Collections.ArrayList thearraylist1,ref System.Collections.ArrayList thearraylist2)
		{
			foreach(TreeNode Node in thenode.Nodes)
			{
				AgainRansack(Node,ref thearraylist1,ref thearraylist2);
				if(Node.Nodes.Count==0)
				{
					if(thearraylist1.Count<1) return;
					if(thearraylist1.Contains(Node.ID.ToString().Trim()))
					{
						Node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
						Node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
						Node.HoverStyle.Add("BACKGROUND-COLOR","transparent");
						Node.SelectedStyle.Add("COLOR","gray");
						Node.DefaultStyle.Add("COLOR","gray");
						Node.HoverStyle.Add("COLOR","gray");
						Node.SelectedStyle.Add("FONT-SIZE","9pt");
						Node.DefaultStyle.Add("FONT-SIZE","9pt");
						Node.HoverStyle.Add("FONT-SIZE","9pt");
						Node.NavigateUrl="bomproductconfigure_top.aspx?allow=false";
					}
				}
			}
		}

		#endregion

		#region 开始检查工具条输出的结果是否正确

		/// <summary>
		/// Appends ",ID" for each checked leaf, children first. Starting from "", two checked
		/// leaves "A" and "B" give ",A,B".
		/// </summary>
		private void RansackCheck(TreeNode thenode,ref string strs)
		{
			foreach(TreeNode Node in thenode.Nodes)
			{
				RansackCheck(Node,ref strs);
				if(Node.Nodes.Count==0 && Node.Checked)
				{
					strs=strs+","+Node.ID.ToString().Trim();
				}
			}
		}

		/// <summary>
		/// Shows the text as one HTML table inside a throwaway tree in Panel1, one table row per
		/// line. For "\nA  x\n", each newline becomes a row break, so the text becomes an opening
		/// Table tag, an empty first row, a row "A  x", then a closing Table tag. An empty string
		/// only clears the panel.
		/// </summary>
		private void ProductConfigureTree(string strs)
		{
			Panel1.Controls.Clear();
			if( strs == "") return;
			//加一层表格对象
			strs = strs.Insert(0,
				"<Table id=\"TableofTree\" style=\"FONT-SIZE: 9pt; CURSOR: auto; COLOR: blue; "
				+"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;"
				+"BORDER-BOTTOM-STYLE: none\" cellSpacing=\"0\" cellPadding=\"0\"  border=\"0\">");
			// The wrapping tags contain no newlines, so the Replace below affects only the
			// caller's text.
			strs += "</Table>";
			strs = strs.Replace("\n","</TD></TR><TR><TD>");
			TreeView tempTree = new TreeView();
			tempTree.Nodes.Clear();
			//设定根结点
			TreeNode mynode = new TreeNode();
			mynode.ID=null;
			mynode.Text="※※※";
			tempTree.Nodes.Add(mynode);
			mynode.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
			mynode.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
			mynode.SelectedStyle.Add("COLOR","navy");
			mynode.SelectedStyle.Add("FONT-SIZE","8pt");
			mynode.HoverStyle.Add("FONT-SIZE","8pt");
			mynode.HoverStyle.Add("COLOR","purple");
			mynode.DefaultStyle.Add("FONT-SIZE","8pt");
			mynode.DefaultStyle.Add("COLOR","blue");
			mynode.HoverStyle.Add("BACKGROUND-COLOR","transparent");
			//设定子结点
			mynode = new TreeNode();
			mynode.ID="1";
			mynode.Text=strs;
			tempTree.Nodes[0].Nodes.Add(mynode);
			mynode.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
			mynode.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
			mynode.SelectedStyle.Add("COLOR","navy");
			mynode.SelectedStyle.Add("FONT-SIZE","8pt");
			mynode.HoverStyle.Add("FONT-SIZE","8pt");
			mynode.HoverStyle.Add("COLOR","purple");
			mynode.DefaultStyle.Add("FONT-SIZE","8pt");
			mynode.DefaultStyle.Add("COLOR","black");
			mynode.HoverStyle.Add("BACKGROUND-COLOR","transparent");
			tempTree.ShowToolTip=false;
			tempTree.SelectExpands=true;
			tempTree.ShowPlus=false;
			tempTree.ShowLines=false;
			Panel1.Controls.Add(tempTree);
		}
		#endregion 

		#region 启动加载
		/// <summary>
		/// Flags are handled in this order: save, then select, then delete all, then delete one.
		/// Save and select end the request; the two delete branches can both run in one request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				// Response.End stops the request; the return only guards the case where it does
				// not.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{Reference.ToolTip="\n操作指南◆先点选一个\n树结点，然后再点击工\n具条的<选中>按钮，树\n中灰显的树结点表示与\n所选中选项有互斥的关\n系，树中显示为蓝色的\n表示已选中的选中的选\n项点击已选中选项查看.\n";}//帮助部分
			// Node clicks load the toolbar page into frame_top, carrying the node's allow value.
			TreeView1.Target="frame_top";//树的目标
			// The Session value is copied on every request, so ViewState keeps the latest material
			// number across postbacks.
			if(Session["bomedit_main1MaterielNumber"]!=null)
				this.ViewState["bomedit_main1MaterielNumber"]=Session["bomedit_main1MaterielNumber"].ToString().Trim();
			if(this.ViewState["bomedit_main1MaterielNumber"]==null)
			{
				JSUtil.Alert(this,"无输入数据，请重试！");
				return;
			}
			if(IsPostBack==false)
			{//加载初始数据	1		Start==============================
				Label1.ToolTip="\n";//HiddenLabel
				this.GetEncodeRule_FLBH();
				try{this.FillTreeView();}//Fill tree treeview
				catch(Exception ex){JSUtil.Alert(this,"数据有误！"+ex.ToString());}
				// A failed or empty fill leaves no root, and Ransack would fail on Nodes[0].
				if(TreeView1.Nodes.Count==0) return;
				this.Ransack(TreeView1.Nodes[0]);
				//======如果Viewstate里没有存储已选选项的列表，则添加一个
				System.Collections.ArrayList myarrarylist = new ArrayList();
				// Created only once, so later postbacks keep adding to the same list.
				if(this.ViewState["theSelectedOptions"]==null) 
				{this.ViewState["theSelectedOptions"]=myarrarylist;}
			}//End==============================
			//从属性设置面板返回的确定信号
			if(this.Session["configureok"]!=null && this.Session["configureok"].ToString()=="okok")//来自工具条的从属性设置页面返回
			{
				// Hands the selected list to the caller through Session: under
				// "theProductConfigure" when neither Adding nor Editing is set, otherwise under
				// the add-or-edit key. Then it clears the flag, sets the dialog's return value and
				// closes the parent window.
				if(this.Session["Adding"]==null && this.Session["Editing"]==null)
				{
					this.Session.Add("theProductConfigure",(System.Collections.ArrayList)this.ViewState["theSelectedOptions"]);	
				}
				else
				{
					this.Session.Add("bomedit_main2addoreditproductconfigure",(System.Collections.ArrayList)this.ViewState["theSelectedOptions"]);	
				}
				this.Session["configureok"]=null;
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
				return;
			}
			
			//=============================================================================================
			//处理来自工具条的操作
			if(this.Session["Selected"]!=null && this.Session["Selected"].ToString()=="yes")// 来自工具条的Selected点击
			{
				System.Collections.ArrayList arrratylist1 = new ArrayList();
				System.Collections.ArrayList arrratylist2 = new ArrayList();
				// Relies on a node being selected in TreeView1; a node is found only through its
				// index.
				TreeNode Node=TreeView1.GetNodeFromIndex((string)TreeView1.SelectedNodeIndex.ToString().Trim());//获得所选树结点
				arrratylist1=this.theOptions(Node.ID.ToString().Trim());//获得与所选树结点互斥的选项
				arrratylist2=this.needsOptions(Node.ID.ToString().Trim());//获得所选树结点需要的选项
				
				// Greys the options that exclude the chosen one, then marks the chosen node blue
				// with allow=delete, so the toolbar now offers btnDeletePart for it.
				this.AgainRansack(TreeView1.Nodes[0],ref arrratylist1,ref arrratylist2);//根据互斥关系灰显树结点
				Node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
				Node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
				Node.HoverStyle.Add("BACKGROUND-COLOR","transparent");
				Node.SelectedStyle.Add("COLOR","blue");
				Node.DefaultStyle.Add("COLOR","blue");
				Node.HoverStyle.Add("COLOR","blue");
				Node.SelectedStyle.Add("FONT-SIZE","9pt");
				Node.DefaultStyle.Add("FONT-SIZE","9pt");
				Node.HoverStyle.Add("FONT-SIZE","9pt");
				Node.NavigateUrl="bomproductconfigure_top.aspx?allow=delete";//使选中的树结点可删
		
				System.Collections.ArrayList myarrarylist = new ArrayList();
				myarrarylist = (System.Collections.ArrayList)this.ViewState["theSelectedOptions"];
				// The same option can be added more than once; ArrayList does not reject
				// duplicates.
				myarrarylist.Add(Node.ID.ToString().Trim());//把选择的结点储存在列表里
				this.ViewState["theSelectedOptions"]=myarrarylist;//把该列表对象赋给ViewState
				//===============
				Label1.ToolTip="\n";
				// Rebuilds the tooltip as one "ID  name" line per selected option, with one
				// database lookup per entry.
				foreach(object ob in myarrarylist)
				{
					Label1.ToolTip += ob.ToString().Trim()+"  "+GetName(ob.ToString().Trim())+"\n";
				}
				Session["Selected"]=null;
				return;
			}
			// Full reset: empties the list object in ViewState in place and rebuilds the tree from
			// the database. If the rebuild yields no nodes, the return below skips resetting the
			// flag.
			if(this.Session["Delete"]!=null && this.Session["Delete"].ToString()=="yes")
			{
				TreeView1.Nodes.Clear();
				Label1.ToolTip="\n";
				((System.Collections.ArrayList)this.ViewState["theSelectedOptions"]).Clear();
				this.GetEncodeRule_FLBH();
				try{this.FillTreeView();}//Fill tree treeview
				catch(Exception ex){JSUtil.Alert(this,"数据有误！"+ex.ToString());}
				if(TreeView1.Nodes.Count==0) return;
				this.Ransack(TreeView1.Nodes[0]);
				Session["Delete"]=null;
			}
			// Makes the selected node selectable again and removes the first occurrence of its ID
			// from the list before rebuilding the tooltip.
			if(this.Session["DeletePart"]!=null && this.Session["DeletePart"].ToString()=="yes")
			{
				//将当前节点恢复为可选
				TreeNode Node=TreeView1.GetNodeFromIndex((string)TreeView1.SelectedNodeIndex.ToString().Trim());//获得所选树结点
				Node.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
				Node.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
				Node.HoverStyle.Add("BACKGROUND-COLOR","transparent");
				Node.SelectedStyle.Add("COLOR","purple");
				Node.DefaultStyle.Add("COLOR","black");
				Node.HoverStyle.Add("COLOR","purple");
				Node.SelectedStyle.Add("FONT-SIZE","9pt");
				Node.DefaultStyle.Add("FONT-SIZE","9pt");
				Node.HoverStyle.Add("FONT-SIZE","9pt");
				Node.NavigateUrl="bomproductconfigure_top.aspx?allow=true";
				System.Collections.ArrayList myarrarylist = new ArrayList();
				myarrarylist = (System.Collections.ArrayList)this.ViewState["theSelectedOptions"];
				myarrarylist.Remove(Node.ID.ToString().Trim());//把该结点从列表中移除
				this.ViewState["theSelectedOptions"]=myarrarylist;//把该列表对象赋给ViewState
				
				Label1.ToolTip="\n";
				foreach(object ob in myarrarylist)
				{
					Label1.ToolTip += ob.ToString().Trim()+"  "+GetName(ob.ToString().Trim())+"\n";
				}
				Session["DeletePart"]=null;
			}
			
		}
		#endregion


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Init handler it subscribes is in
		/// place when Init is raised.
		/// </summary>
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
			this.Init +=new System.EventHandler(bomproductconfigure_main_Init);
			this.PreRender += new System.EventHandler(this.bomproductconfigure_main_PreRender);
		}

		/// <summary>
		/// Adds a client-side onclick that calls the page script function Label1Click().
		/// </summary>
		private void bomproductconfigure_main_Init(object sender, System.EventArgs e)
		{
			Label1.Attributes.Add("OnClick","Label1Click()");
		}

		/// <summary>
		/// Runs after Page_Load, so the tooltip already reflects this request's select or delete.
		/// The list is drawn only when the request carries a Label1Click query key.
		/// </summary>
		private void bomproductconfigure_main_PreRender(object sender, System.EventArgs e)
		{
			if(Request.QueryString["Label1Click"]!=null)
			{
				this.ProductConfigureTree(Label1.ToolTip.ToString());
			}
		}
		
	#endregion
	}

	
	/// <summary>
	/// Toolbar page in frame_top. On first load, allow=true enables btnSelected and allow=delete
	/// enables btnDeletePart; any other value leaves the default button states.
	/// </summary>
	public class bomproductconfigure_top : System.Web.UI.Page
	{
		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack && Request.QueryString["allow"]!=null )
			{
				if(Request.QueryString["allow"].ToString()=="true")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSelected",true);
				}
				else if(Request.QueryString["allow"].ToString()=="delete")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDeletePart",true);
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by sender.ToString() ("ToolbarButton - id"). Each action sets a
		/// Session flag and posts the main frame's form, so the main page's Page_Load carries out
		/// the work; btnExit just closes the parent window.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")//退出
			{
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				this.Session.Add("configureok","okok");//退出并保存
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomproductconfigure_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSelected")
			{
				this.Session.Add("Selected","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomproductconfigure_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				this.Session.Add("Delete","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomproductconfigure_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnDeletePart")
			{
				this.Session.Add("DeletePart","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomproductconfigure_main");
				return;
			}
		}

	}
	/// <summary>
	/// Page with only an empty Load handler wired up.
	/// </summary>
	public class bomquery : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			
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

	/// <summary>
	/// Same empty page, with its control ID set during InitializeComponent.
	/// </summary>
	public class bomquery_below : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			ID="bomquery_below";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}


}
