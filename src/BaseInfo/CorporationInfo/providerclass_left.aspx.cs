/*
 * Builds and maintains the supplier category tree in the left frame. Category codes nest by
 * prefix, with per-level digit widths read from a rule string into arrEncodeRule, so a node's
 * parent is the prefix of its code one level shorter. The first request loads every category
 * sorted by code length and inserts each under its parent. Postbacks, driven by Session "Event"
 * and "EventArg" set by the other frames, add, relabel or remove single nodes in the existing tree
 * and then steer the main and top frames.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeNodeCollection = Microsoft.Web.UI.WebControls.TreeNodeCollection;


namespace brametra.BaseInfo.CorporationInfo
{
	public class providerclass_left : System.Web.UI.Page
	{
        protected ZenberiaDataBase db = new ZenberiaDataBase();
        /// <summary>
        /// The four commands and the adapter are shared by every query on the page.
        /// PrepareSqlOperation binds them to theSqlConnection, and each query overwrites
        /// CommandText in turn. DataAdapter.Fill opens and closes a closed connection itself, so no
        /// explicit Open is needed for these queries.
        /// </summary>
        protected SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
        protected SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
        protected SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
        protected SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
        protected SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        /// <summary>
        /// Holds one table per name. Clear() empties the rows but keeps the tables, so a later Fill
        /// into the same name starts from no rows instead of appending.
        /// </summary>
        protected DataSet theDataSet = new System.Data.DataSet();


		protected System.Data.SqlClient.SqlConnection theSqlConnection;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row i holds the digit width of level i in [0] and the total code length up to level i in
		/// [1]. Row 0 is [0,0], so a level-1 code has an empty parent prefix. For rule "224" the
		/// rows are [0,0],[2,2],[2,4],[4,8].
		/// </summary>
		protected int[][] arrEncodeRule;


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
			this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                this.Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // A freshly built tree has nothing selected, so any earlier selection kept in
                // Session is dropped.
                Session["MenuID"] = null;
                this.PrepareSqlOperation();
                this.GetEncodeRule_FLBH();
                this.FillDataSet_FLBH();
                this.GenerateTree();
            }
            else
            {
                // The delete confirmation in the top frame posts here with ?Event=DeleteMenu. The
                // value is copied into Session, and the form action is reset to the bare URL so
                // later submits of this form no longer carry it.
                if (Request.QueryString["Event"] != null)
                {
                    Session.Add("Event", Request.QueryString["Event"]);
                    JSUtil.ExecuteBlock(this, "providerclass_left.action=\"providerclass_left.aspx\"");

                }
                if (Session["Event"] != null)
                {
                    switch (Session["Event"].ToString())
                    {
                        case "AddMenu":
                            // AddMenu reads the row whose code is EventArg and inserts its node.
                            // That code then becomes the selection in Session, and the main frame
                            // is pointed at it.
                            AddMenu(Session["EventArg"].ToString());
                            Session.Add("MenuID", Session["EventArg"].ToString());
                            Session["Event"] = "ShowMenu";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"providerclass_main.aspx?MenuID=" + Session["EventArg"].ToString() + "\"");
                            break;
                        case "UpdateMenu":
                            UpdateMenu(Session["EventArg"].ToString());
                            Session["Event"] = null;
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"providerclass_main.aspx?MenuID=" + Session["EventArg"].ToString() + "\"");
                            break;
                        case "DeleteMenu":
                            DeleteMenu(Session["EventArg"].ToString());
                            Session["Event"] = null;
                            Session["MenuID"] = null;
                            // Submitting the top frame while MenuID is null makes its Page_Load
                            // disable Edit and Delete.
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].providerclass_top");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"providerclass_main.aspx\"");

                            break;
                    }
                }

            }
		}
        /// <summary>
		/// SQL相关设置 
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}
		/// <summary>
		/// 得到编码规则 
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string strFLBH_BMJC;
			// Only the first column of the first row is used, and a missing row makes Rows[0]
			// throw.
			theSqlSelectCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号='29CBBA72-15C9-436B-B1F0-61A89A6AD865'";
			theSqlDataAdapter.Fill(theDataSet,"供应商分类编码级次");
			strFLBH_BMJC=theDataSet.Tables["供应商分类编码级次"].Rows[0][0].ToString();
			this.arrEncodeRule=new int[strFLBH_BMJC.Length+1][];
			for(int i=0;i<strFLBH_BMJC.Length+1;i++)
			{
				this.arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;

			for(int i=1;i<strFLBH_BMJC.Length+1;i++)
			{
				// Each character is taken as one decimal digit, so "224" gives widths 2, 2, 4 and
				// running totals 2, 4, 8.
				arrEncodeRule[i][0]=(int)strFLBH_BMJC[i-1]-(int)'0';
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			theDataSet.Clear();
		}


		private void FillDataSet_FLBH()
		{
			// Ordering by code length puts every parent before its children. GenerateTree depends
			// on this, because InsertIntoTreeView looks each parent up in the tree built so far.
			theSqlSelectCommand.CommandText="SELECT 分类编号, 分类名称   FROM 基础信息_供应商分类 ORDER BY LEN(分类编号), 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"供应商分类_分类编号_分类名称");
		}

		private void GenerateTree()
		{
			
			TreeNode newNode;
			// Every row in the table is inserted, so AddMenu can reuse this method after filling
			// the table with a single row. The table is cleared at the end for the next fill.
			foreach (DataRow theRow in theDataSet.Tables["供应商分类_分类编号_分类名称"].Rows)
			{
				newNode=new TreeNode();
				// ID, NodeData and the label all carry the code. FindNodeByID matches on ID, and
				// GetMenuNode matches on NodeData.
				newNode.ID=theRow["分类编号"].ToString();

				newNode.Text=theRow["分类编号"].ToString()+" "+theRow["分类名称"].ToString();
				newNode.NodeData=theRow["分类编号"].ToString();

				newNode.NavigateUrl="providerclass_main.aspx?MenuID="+theRow["分类编号"].ToString();
				InsertIntoTreeView(this.TreeView1.Nodes[0],newNode);
			}
			theDataSet.Clear();
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			String ParentID="";
			int FathersDepth;
			TreeNode Father=null;

			// A code exactly one level long hangs directly under the single root node. theRoot is
			// used only here, while the parent search always starts from TreeView1.Nodes[0].
			if(newNode.NodeData.ToString().Length==this.arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}
			// Example with rule "224": code "0102" is level 2, so its parent is level 1 and the
			// parent ID is its first 2 characters, "01". That parent must already be in the tree.
			FathersDepth=GetDepthofMine(newNode)-1;
			ParentID=newNode.NodeData.Substring(0,this.arrEncodeRule[FathersDepth][1]);
			FindNodeByID(TreeView1.Nodes[0],ParentID,ref Father);
			Father.Nodes.Add(newNode);
		}

		/// <summary>
		/// Searches every descendant of theRoot depth-first, but not theRoot itself. The last node
		/// whose ID equals szID wins, and theAnswer is left unchanged when nothing matches, which
		/// is why callers pass it in as null.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,String szID,ref TreeNode theAnswer)
		{
			foreach(TreeNode heebe in theRoot.Nodes)
			{
				FindNodeByID(heebe,szID,ref theAnswer);
				if(heebe.ID==szID)
				{
					theAnswer=heebe;
				}
			}
		}

		/// <summary>
		/// Returns the level whose cumulative length equals the node ID's length. For example, a
		/// 4-character ID is level 2 under rule "224".
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for(int i=1;i<=arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}


		private void AddMenu(string MenuID)
		{
			// The setup is repeated because Page_Load skips it on postback, and this page instance
			// starts with unbound commands and no rule.
			PrepareSqlOperation();
			GetEncodeRule_FLBH();
			theSqlSelectCommand.CommandText="select  分类编号,分类名称 from 基础信息_供应商分类 where  分类编号=@MenuID";
			// The shared select command may still hold parameters from an earlier query, so they
			// are cleared before @MenuID is added.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID.ToString()));
			theSqlDataAdapter.Fill(theDataSet,"供应商分类_分类编号_分类名称");
			GenerateTree();
			selectMenu(MenuID);
		}

		private void UpdateMenu(string MenuID)
		{
			PrepareSqlOperation();
			GetEncodeRule_FLBH();
			TreeNode theMenu=null;
			// The node keeps its ID and NodeData, and only its label is rebuilt from the row
			// fetched by MenuID. Rows[0] requires that row to exist.
			FindNodeByID(this.TreeView1.Nodes[0],MenuID,ref theMenu);
			theSqlSelectCommand.CommandText="select 分类编号,分类名称 from 基础信息_供应商分类  where  分类编号=@MenuID";
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID.ToString()));
			theSqlDataAdapter.Fill(theDataSet,"供应商分类_分类编号_分类名称");
			
			DataRow theRow=theDataSet.Tables["供应商分类_分类编号_分类名称"].Rows[0];
			theMenu.Text=theRow["分类编号"].ToString()+" "+theRow["分类名称"].ToString();

			selectMenu(MenuID);



		}

		/// <summary>
		/// Returns MenuID when the row was deleted and its node removed. After an error alert it
		/// returns an empty string and leaves the tree untouched.
		/// </summary>
		private String DeleteMenu(string MenuID)
		{
			// The connection string is assigned here because this path opens the connection
			// without calling PrepareSqlOperation first.
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			SqlCommand thecommand=new SqlCommand();
			thecommand.Connection=theSqlConnection;
			thecommand.CommandText="delete  from 基础信息_供应商分类 where\t分类编号=@MenuID";
			thecommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));

			theSqlConnection.Open();

			try
			{
				thecommand.ExecuteNonQuery();
                                DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,17,null,"删除基础信息_供应商分类成功！");
			}
			catch(Exception exc)
			{
				JSUtil.Alert(this,"删除菜单出错或不能删除，请重新再试！"+exc.Message);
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
			GetEncodeRule_FLBH();

			TreeNode theMenu=null;

			////删除一行
			int intSelfLen=selfLen(MenuID)-1;
			// intSelfLen is the parent's level. With rule "224", "0102" is level 2, so the prefix
			// length is arrEncodeRule[1][1] = 2 and the parent is "01". A level-1 code uses
			// arrEncodeRule[0][1] = 0 and gets an empty prefix.
			string strFatherID=MenuID.Substring(0,arrEncodeRule[intSelfLen][1]);
			// An empty prefix marks a top-level code, whose node sits directly under the root.
			if(strFatherID=="")
			{
				
				TreeView1.Nodes[0].Nodes.RemoveAt(GetMenuNode(TreeView1.Nodes[0].Nodes,MenuID));
				return;
			}
			else
			{
				
				FindNodeByID(TreeView1.Nodes[0],strFatherID,ref theMenu);
				theMenu.Nodes.RemoveAt(GetMenuNode(theMenu.Nodes,MenuID));
			}
		}
		/// <summary>
		/// Returns the position of the direct child whose NodeData equals strMenuID, or -1. Only
		/// one level is searched.
		/// </summary>
		private int GetMenuNode(TreeNodeCollection Nodes,string strMenuID)
		{
			for(int i=0;i<Nodes.Count;i++)
			{
				if(Nodes[i].NodeData==strMenuID)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Works like GetDepthofMine but on a plain code string, returning the level whose
		/// cumulative length equals MenuID's length.
		/// </summary>
		protected int selfLen(string MenuID)
		{
			for(int i=1;i<=arrEncodeRule.Length;i++)
			{
				if(MenuID.Length==arrEncodeRule[i][1])
				{	
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Builds the TreeView's dotted index path, starting at "0" for the root and adding each
		/// ancestor's position among its siblings, and expands every ancestor on the way. Example
		/// with rule "224" and ID "0102": if "01" is the fourth top-level child and "0102" is its
		/// first child, the path is "0.3.0".
		/// </summary>
		private void selectMenu(string ID)
		{
			if(ID=="")
				return;
			string strSearch="0";
			TreeView1.Nodes[0].Expanded=true;
			TreeNode ExpendNode=null;
			int wzShow=selfLen(ID);
			// The level-1 prefix starts at arrEncodeRule[0][1], which is always 0, and has length
			// arrEncodeRule[1][1].
			strSearch=strSearch+"."+this.GetMenuNode(TreeView1.Nodes[0].Nodes,ID.Substring(arrEncodeRule[0][1],arrEncodeRule[1][1]-arrEncodeRule[0][1]));
			string strExpand;

			for(int i=2;i<=wzShow;i++)
			{
				strExpand=ID.Substring(0,arrEncodeRule[i-1][1]);
				FindNodeByID(TreeView1.Nodes[0],strExpand,ref ExpendNode);
				ExpendNode.Expanded=true;
				strSearch=strSearch+"."+this.GetMenuNode(ExpendNode.Nodes,ID.Substring(0,arrEncodeRule[i][1]));
			}
			TreeView1.SelectedNodeIndex=strSearch;
		}


	}
}
