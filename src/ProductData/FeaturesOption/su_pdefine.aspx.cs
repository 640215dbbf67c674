using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.Security;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// productdefine_left 的摘要说明。
	/// </summary>
	public class productdefine_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected string strParameter=null;
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection3=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected int[][] arrEncodeRule;

		#region 增加菜单节点AddNode（）
    
		private void AddNode()
		{
			string[][] strValue=new string[5][];
			int strParameterHelp=0;
			string strValueHelp=null;
			// Split the session string on '?': field 0 is the option ID, 1 the name, 2 the option
			// set, 3 the default-relation code, 4 the remark. Text after the last '?' is dropped,
			// so every field must end with '?'.
			for(int i=0;i<strParameter.Length;i++)
			{
				if(strParameter[i]!='?')
				{
					strValueHelp+=strParameter[i];
				}
				else
				{
					strValue[strParameterHelp]=new String[1];
					strValue[strParameterHelp][0]=strValueHelp;
					strParameterHelp++;
					strValueHelp=null;
				}
			}

			// Each row i of arrEncodeRule holds the width of segment i in [0] and the total code
			// length up to that segment in [1]. Row 0 is {0,0}.
			GetEncodeRule_FLBH();
			int iEncode=0;
			// The level is the row whose total length equals the ID length. With a rule of "234",
			// IDs of length 2, 5 and 9 are levels 1, 2 and 3. Any other length leaves iEncode at
			// 0.
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(strValue[0][0].ToString().Length==arrEncodeRule[i][1])
				{
					iEncode=i;
					break;
				}
			}

			if(iEncode==0)
			{
				string FLBH="";
				// This builds the rule text back from the segment widths so the alert can show it,
				// for example "234".
				for(int i=1;i<arrEncodeRule.Length;i++)
				{
					FLBH +=arrEncodeRule[i][0].ToString();
				}
				string str=string.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",FLBH);
				int v=0;
				
				String scripttext;

				scripttext = "<script language=javascript>\n";
				scripttext += "\twindow.alert(\""+ str +"\")\n";
				scripttext += "</script>";

				DateTime d = System.DateTime.Now;
				string dt = d.ToString();

				// The key is the current time plus a counter, so each alert block gets its own key
				// and two alerts in one request do not overwrite each other.
				for (; v<10000; v++)
				{
					if (!IsClientScriptBlockRegistered(dt + v))break;	
				}

				RegisterClientScriptBlock (dt + v, scripttext);
				
				return;
			}
			

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();
			// This checks every ancestor prefix from the direct parent up to level 1. For a
			// level-3 ID "AABBBCCCC" with rule "234", it checks "AABBB", then "AA". A child can
			// only be added under parents that already exist.
			for(int k=1;iEncode>1 && iEncode-k>0;k++)
			{
				bool bExist=false;
				sqlCommand1.CommandText="select 自动编号 from 特征选项_选项编号 where 选项编号=@ParentID";
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.Add(new SqlParameter("@ParentID",strValue[0][0].ToString().Substring(0,arrEncodeRule[iEncode-k][1])));
				SqlDataReader sqlDataReader2=sqlCommand1.ExecuteReader();
				if(sqlDataReader2.Read())
				{
					bExist=true;
				}
				sqlDataReader2.Close();
				if(!bExist)
				{
					JSUtil.Alert(this,string.Format("您所填写的选项编号的父结点ID({0})不存在!",strValue[0][0].ToString().Substring(0,arrEncodeRule[iEncode-k][1])));
					sqlConnection1.Close();
					return;
				}
			}
		
			// Code "1" is stored as default relation 0 and "2" as 1. Any other code leaves the
			// default-relation column out of the insert.
			int tag=-1;  
			if(strValue[3][0].ToString()=="1")
			{
				tag=0;
			}
			else if(strValue[3][0].ToString()=="2")
			{
				tag=1;
			}
			// "$" marks an empty option set (field 2) or an empty remark (field 4). Those columns
			// are left out, so four insert shapes exist for each tag case.
			if(strValue[2][0].ToString()=="$" && strValue[4][0].ToString()!="$")
			{
				if(tag==1 || tag==0)
				{
					// The new row always starts with leaf flag 0. EndSign, which runs after
					// AddNode, sets the real leaf flags from the table.
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,默认关系,备注,编号级次,末级标志) values (@OptionID,@OptionName,{0},@ReMark,{1},0)",tag,iEncode);					
				}
				else
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,备注,编号级次,末级标志) values (@OptionID,@OptionName,@ReMark,{0},0)",iEncode);
				}
			}
			else if(strValue[4][0].ToString()=="$" && strValue[2][0].ToString()!="$")
			{
				if(tag==1 || tag==0)
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,选项集合,默认关系,编号级次,末级标志) values (@OptionID,@OptionName,@Collective,{0},{1},0)",tag,iEncode);
				}
				else
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,选项集合,编号级次,末级标志) values (@OptionID,@OptionName,@Collective,{0},0)",iEncode);
				}

			}
			else if(strValue[4][0].ToString()=="$" && strValue[2][0].ToString()=="$")
			{
				if(tag==1 || tag==0)
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,默认关系,编号级次,末级标志) values (@OptionID,@OptionName,{0},{1},0)",tag,iEncode);
				}
				else
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,编号级次,末级标志) values (@OptionID,@OptionName,{0},0)",iEncode);
				}
			}
			else
			{
				if(tag==1 || tag==0)
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,选项集合,默认关系,备注,编号级次,末级标志) values (@OptionID,@OptionName,@Collective,{0},@ReMark,{1},0)",tag,iEncode);
				}
				else
				{
					sqlCommand1.CommandText=string.Format("insert into 特征选项_选项编号(选项编号,选项名称,选项集合,备注,编号级次,末级标志) values (@OptionID,@OptionName,@Collective,@ReMark,{0},0)",iEncode);
				}
			}
			sqlCommand1.Parameters.Clear();
			sqlCommand1.Parameters.Add(new SqlParameter("@OptionID",strValue[0][0].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@OptionName",strValue[1][0].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@Collective",strValue[2][0].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@ReMark",strValue[4][0].ToString()));
			
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,62,null,"特征选项_选项编号增加成功!");
			}
			catch(Exception E)
			{
				// Any insert failure is reported as a duplicate ID, together with the database
				// message.
				JSUtil.Alert(this,"您填写的选项编号已经存在，请重新填写!"+E.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			Microsoft.Web.UI.WebControls.TreeNode newNode=new Microsoft.Web.UI.WebControls.TreeNode();

			newNode.ID=strValue[0][0].ToString().Trim();
			newNode.Text=Server.HtmlEncode(strValue[0][0].ToString().Trim())+"&nbsp &nbsp &nbsp"+Server.HtmlEncode(strValue[1][0].ToString().Trim());	
			
			GetEncodeRule_FLBH();
			
			//为新增节点添加超链接
			if(strValue[2][0].ToString()=="$")
				strValue[2][0]="";
			if(strValue[4][0].ToString()=="$")
				strValue[4][0]="";
			newNode.NavigateUrl=string.Format("productdefine_main.aspx?PdefineID={0}&PdefineName={1}&Collective={2}&Pdefult={3}&ReMark={4}",Server.UrlEncode(strValue[0][0].ToString().Trim()),Server.UrlEncode(strValue[1][0].ToString().Trim()),Server.UrlEncode(strValue[2][0].ToString().Trim()),Server.UrlEncode(strValue[3][0].ToString().Trim()),Server.UrlEncode(strValue[4][0].ToString().Trim()));
			
			//设置目标网页
			TreeView1.Target="frame_main";
			
			//再加入TreeView控件
			this.InsertIntoTreeView(TreeView1.Nodes[0],newNode);
		}

		#endregion

		#region 末级标志

		/// <summary>
		/// This sets the leaf flag (末级标志) to 1 for every option without child codes in the table
		/// and to 0 for all other rows.
		/// </summary>
		private void EndSign()

		{
			string strnodesid="";
			string strnodesid000="";
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.CommandTimeout=1000;
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Open();	
			Ransack(TreeView1.Nodes[0],ref strnodesid,ref strnodesid000);	
			// A row is a leaf when no other row has its code as a longer prefix.
			sqlCommand1.CommandText="update a set 末级标志=1 from 特征选项_选项编号 a where not exists(select b.自动编号 from 特征选项_选项编号 b where b.选项编号 like a.选项编号+'_%')";
			sqlCommand1.ExecuteNonQuery();
			sqlCommand1.CommandText="update a set 末级标志=0 from 特征选项_选项编号 a where exists(select b.自动编号 from 特征选项_选项编号 b where b.选项编号 like a.选项编号+'_%')";
			sqlCommand1.ExecuteNonQuery();
			sqlConnection1.Close();	
		}
		/// <summary>
		/// This walks the tree depth first and adds one OR term and one AND term for each node that
		/// has no children. Single quotes in IDs are doubled because the IDs are concatenated into
		/// SQL.
		/// </summary>
		private void Ransack (Microsoft.Web.UI.WebControls.TreeNode thenode,ref string nodesid,ref string nodesid000) 
 
		{ 
			// Navigate through each child node in the collection 
			foreach (Microsoft.Web.UI.WebControls.TreeNode child in thenode.Nodes) 
			{ 
 				// Recursively call this routine to navigate into the child node 
				Ransack(child,ref nodesid,ref nodesid000); 
				if(child.Nodes.Count==0)
				{ 
					nodesid=nodesid+" or 选项编号='"+child.ID.ToString().Replace("'","''")+"'";
					nodesid000=nodesid000+" and 选项编号<>'"+child.ID.ToString().Replace("'","''")+"'";
				}
			} 
		}
		#endregion

		#region 修改节点   EditNode
		private void EditNode()
		{
			string[][] strValue=new string[5][];
			int strParameterHelp=0;
			string strValueHelp=null;
			for(int i=0;i<strParameter.Length;i++)
			{
				if(strParameter[i]!='?')
				{
					strValueHelp+=strParameter[i];
				}
				else
				{
					strValue[strParameterHelp]=new String[1];
					strValue[strParameterHelp][0]=strValueHelp;
					strParameterHelp++;
					strValueHelp=null;
				}
			}

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			int tag=-1;
			if(strValue[3][0].ToString()=="1")
			{
				tag=0;
			}
			else if(strValue[3][0].ToString()=="2")
			{
				tag=1;
			}
			// This uses the same "$" and tag rules as the insert in AddNode, but as updates keyed
			// by the option ID. The ID itself is never changed.
			if(strValue[2][0].ToString()=="$" && strValue[4][0].ToString()!="$")
			{
				if(tag==0 || tag==1)
				{
					sqlCommand1.CommandText=string.Format("update  特征选项_选项编号 set 选项名称=@OptionName,默认关系={0},备注=@ReMark  where 选项编号=@OptionID",tag);
				}
				else
				{
					sqlCommand1.CommandText="update  特征选项_选项编号 set 选项名称=@OptionName,备注=@ReMark  where 选项编号=@OptionID";
				}
			}
			else if(strValue[4][0].ToString()=="$" && strValue[2][0].ToString()!="$")
			{
				if(tag==0 || tag==1)
				{
					sqlCommand1.CommandText=string.Format("update  特征选项_选项编号 set 选项名称=@OptionName,选项集合=@Collective,默认关系={0}  where 选项编号=@OptionID",tag);
				}
				else
				{
					sqlCommand1.CommandText="update  特征选项_选项编号 set 选项名称=@OptionName,选项集合=@Collective  where 选项编号=@OptionID";
				}
			}
			else if(strValue[4][0].ToString()=="$" && strValue[2][0].ToString()=="$")
			{
				if(tag==0 || tag==1)
				{
					sqlCommand1.CommandText=string.Format("update  特征选项_选项编号 set 选项名称=@OptionName,默认关系={0}  where 选项编号=@OptionID",tag);
				}
				else
				{
					sqlCommand1.CommandText="update  特征选项_选项编号 set 选项名称=@OptionName  where 选项编号=@OptionID";              
				}
			}
			else
			{
				if(tag==0 || tag==1)
				{
					sqlCommand1.CommandText=string.Format("update  特征选项_选项编号 set 选项名称=@OptionName,选项集合=@Collective,默认关系={0},备注=@ReMark  where 选项编号=@OptionID",tag);
				}
				else
				{
					sqlCommand1.CommandText="update  特征选项_选项编号 set 选项名称=@OptionName,选项集合=@Collective,备注=@ReMark  where 选项编号=@OptionID";
				}
			}
			sqlCommand1.Parameters.Add(new SqlParameter("@OptionID",strValue[0][0].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@OptionName",strValue[1][0].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@Collective",strValue[2][0].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@ReMark",strValue[4][0].ToString()));

			
			sqlConnection1.Open();
			
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,62,null,"选项编号修改成功!");
			}
			catch(Exception E)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+E.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			Microsoft.Web.UI.WebControls.TreeNode Editnode=new Microsoft.Web.UI.WebControls.TreeNode();

			// If no node has the ID, Editnode stays the new detached node, and the text and link
			// changes below go nowhere.
			FindNodeByID(TreeView1.Nodes[0],strValue[0][0].ToString().Trim(),ref Editnode);
			Editnode.Text=Server.HtmlEncode(strValue[0][0].ToString().Trim())+"&nbsp &nbsp &nbsp"+Server.HtmlEncode(strValue[1][0].ToString().Trim());

			if(strValue[2][0].ToString()=="$")
				strValue[2][0]="";
			if(strValue[4][0].ToString()=="$")
				strValue[4][0]="";
			Editnode.NavigateUrl=string.Format("productdefine_main.aspx?PdefineID={0}&PdefineName={1}&Collective={2}&Pdefult={3}&ReMark={4}",Server.UrlEncode(strValue[0][0].ToString().Trim()),Server.UrlEncode(strValue[1][0].ToString().Trim()),Server.UrlEncode(strValue[2][0].ToString().Trim()),Server.UrlEncode(strValue[3][0].ToString().Trim()),Server.UrlEncode(strValue[4][0].ToString().Trim()));
			//设置目标网页
			TreeView1.Target="frame_main";
		}

		#endregion

		#region 页载入事件

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				TreeView1.SelectExpands=true;
				GetEncodeRule_FLBH();

				ViewState.Add("nodelevel",1);	
				FilltheTree_FirstLevel();
				TreeView1.Attributes.Add("onexpand","ExpandAdd();");
			}

			// The client script (ExpandAdd) fills "Expand" with the expanded node's index. The
			// number of index parts gives the depth, mapped as 1, 3, 5, 7, for example "0.0" gives 3
			// and "0.0.0" gives 5. The field is cleared afterwards so a later postback does not expand the node
			// again.
			if(Request["Expand"]!=null && Request["Expand"]!="")
			{
				String nodeindex=Request["Expand"];
				int nodelevel=nodeindex.Split('.').Length*2-1;
				
				GetEncodeRule_FLBH();
				ViewState.Remove("nodelevel");
				ViewState.Add("nodeindex",nodeindex);
				ViewState.Add("nodelevel",nodelevel);
								
				if((int)ViewState["nodelevel"]==1)
				{
					FilltheTree_FirstLevel();
				}

				else
				{		
					FillTreeView();
				}
			
				JSUtil.ExecuteBlock(this,"window.document.all.Expand.value=\"\";");
			}
			// Another page passes its action through the session: "Event" selects add/edit or
			// delete, and "IsAdd" carries the '?'-separated fields. Both keys are removed so the
			// action runs once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Addtion":
						// strParameter belongs to this request. It is set just
						// before use and reset to null afterwards.
						strParameter=Session["IsAdd"].ToString().Trim();
						Session.Remove("IsAdd");

						if((Session["IsEdit"].ToString())!="YES")
						{
							AddNode();
							EndSign();
						}						
						if((Session["IsEdit"].ToString())=="YES")
						{
							EditNode();
							this.Session["IsEdit"]="no";
						}
						
						strParameter=null;
						Session.Remove("Event");
						break;
					case "Delete":
						strParameter=Session["IsAdd"].ToString().Trim();
						Session.Remove("IsAdd");
						// The delete runs only when there are no child codes. Relations are
						// removed before the option row. EndSign runs last so that the former
						// parent can become a leaf.
						if(!HaveChild())
						{
							Character_Relation_Delete();
							DeleteNode();
							EndSign();
							Session.Remove("Event");
						}
						else
						{
							JSUtil.Alert(this,"系统不能直接删除带有子目录的菜单，请先删除子菜单后在进行删除！");
						}
						strParameter=null;
						Session.Remove("Event");
						break;
					default:
						break;
				}
			}
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion
		
		#region 设计器生成的初始化

		private void InitializeComponent()
		{    
			this.TreeView1.PreRender += new System.EventHandler(this.TreeView1_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 特征选项编号的编码规则-----GetEncodeRule_FLBH
		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule="";
			//此程序在提取数据库中的编码规则
			SqlCommand SqlCommand2=new SqlCommand();
			SqlCommand2.Connection=this.sqlConnection1;
			// Parameter '234' holds the coding rule as a string of single-digit segment widths. If
			// there is no row, the rule is empty and arrEncodeRule has only row 0.
			SqlCommand2.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			SqlDataReader SqlDataReader1=SqlCommand2.ExecuteReader();
			if(SqlDataReader1.Read())
			{
				strEncodeRule=SqlDataReader1[0].ToString();
			}
		
			//编码规则初始化，根据不同的编码规则有不同的定义
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for(int i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(int i=1;i<strEncodeRule.Length+1;i++)
			{
				// Each character is read as a digit. For the rule "234" this gives widths 2, 3, 4
				// and totals 2, 5, 9.
				arrEncodeRule[i][0]=strEncodeRule[i-1]-'0';
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			SqlDataReader1.Close();
			sqlConnection1.Close();
		}
		#endregion
		
		#region  第一层结点添加方法FilltheTree_FirstLevel
		private void FilltheTree_FirstLevel()
		{
			TreeView1.Nodes.Clear();
			//查询数据库
			Microsoft.Web.UI.WebControls.TreeNode tnode;

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			// Length-3 is the first level only when the rule has exactly three segments. The same
			// three-segment layout is assumed by FillTreeView.
			sqlCommand1.CommandText=string.Format("Select 选项编号,选项名称,选项集合,默认关系,备注 from 特征选项_选项编号 where len(选项编号)={0}",arrEncodeRule[arrEncodeRule.Length-3][1]);
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();

			// The root node has no ID and links to the main page with empty fields. All top-level
			// codes hang under it.
			tnode=new Microsoft.Web.UI.WebControls.TreeNode();
			tnode.ID=null;
			tnode.Text="产品系列";
			tnode.NavigateUrl="productdefine_main.aspx?PdefineID=&PdefineName=&Collective=&Pdefult=&ReMark=";
			TreeView1.Target="frame_main";
			this.TreeView1.Nodes.Add(tnode);
			TreeView1.ShowPlus=true;
			
			while(sqlDataReader1.Read())
			{
				tnode=new Microsoft.Web.UI.WebControls.TreeNode();
				tnode.Expandable=Microsoft.Web.UI.WebControls.ExpandableValue.CheckOnce;
				tnode.ID=sqlDataReader1[0].ToString();
				tnode.Text=Server.HtmlEncode(sqlDataReader1[0].ToString()) +"&nbsp &nbsp &nbsp"+Server.HtmlEncode(sqlDataReader1[1].ToString());
				tnode.NavigateUrl=string.Format("productdefine_main.aspx?PdefineID={0}&PdefineName={1}&Collective={2}&Pdefult={3}&ReMark={4}",Server.UrlEncode(sqlDataReader1[0].ToString()),Server.UrlEncode(sqlDataReader1[1].ToString()),Server.UrlEncode(sqlDataReader1[2].ToString()),Server.UrlEncode(sqlDataReader1[3].ToString()),Server.UrlEncode(sqlDataReader1[4].ToString()));
				//设置目标网页
				TreeView1.Target="frame_main";
				this.InsertIntoTreeView(this.TreeView1.Nodes[0],tnode);
				
			}
			sqlDataReader1.Close();	
			sqlConnection1.Close();
		}
		#endregion
		
		#region 展开树结点FillTreeView
		private void FillTreeView()
		{
			Microsoft.Web.UI.WebControls.TreeNode tnode;
			bool jinci=false;
			//查询数据库
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			int nodelevel=(int)ViewState["nodelevel"];
			this.TreeView1.GetNodeFromIndex((string)ViewState["nodeindex"]).Nodes.Clear();
			SqlDataReader sqlDataReader1;
			
			// Node text starts with the HTML-encoded ID, so the first N characters of the text are
			// the parent code used as the LIKE prefix.
			string panduan=this.TreeView1.GetNodeFromIndex((string)ViewState["nodeindex"]).Text.ToString();

			// Index lengths 3/4 are top-level nodes and load second-level children. Lengths 5/6
			// are second-level nodes and load third-level children. Length 7 is already the last
			// level.
			if((int)this.ViewState["nodelevel"]==3||(int)this.ViewState["nodelevel"]==4)
			{
				panduan=panduan.Substring(0,arrEncodeRule[arrEncodeRule.Length-3][1]);
				sqlCommand1.CommandText=string.Format("Select  选项编号,选项名称,选项集合,默认关系,备注  from  特征选项_选项编号 where 选项编号 like @panduan+'%'  and len(选项编号)={0}",arrEncodeRule[arrEncodeRule.Length-2][1]);
			}
			if((int)this.ViewState["nodelevel"]==5||(int)this.ViewState["nodelevel"]==6)
			{
				panduan=panduan.Substring(0,arrEncodeRule[arrEncodeRule.Length-2][1]);
				sqlCommand1.CommandText=string.Format("Select  选项编号,选项名称,选项集合,默认关系,备注  from  特征选项_选项编号 where 选项编号 like @panduan+'%'  and len(选项编号)={0}",arrEncodeRule[arrEncodeRule.Length-1][1]);
			}
			if((int)this.ViewState["nodelevel"]==7)
			{
				return;
			}
			sqlCommand1.Parameters.Add(new SqlParameter("@panduan",panduan));
			
			sqlConnection1.Open();
			sqlDataReader1=sqlCommand1.ExecuteReader();
			while(sqlDataReader1.Read())
			{
				jinci=true;
				tnode=new Microsoft.Web.UI.WebControls.TreeNode();
				tnode.ID=sqlDataReader1[0].ToString();
				tnode.Text=Server.HtmlEncode(sqlDataReader1[0].ToString()) +"&nbsp &nbsp &nbsp"+Server.HtmlEncode(sqlDataReader1[1].ToString());
				// Children loaded under second-level nodes are the last level, so they get no
				// expand mark.
				if((int)this.ViewState["nodelevel"]!=5&&(int)this.ViewState["nodelevel"]!=6)
				{
					tnode.Expandable=Microsoft.Web.UI.WebControls.ExpandableValue.CheckOnce;
				}
				tnode.NavigateUrl=string.Format("productdefine_main.aspx?PdefineID={0}&PdefineName={1}&Collective={2}&Pdefult={3}&ReMark={4}",Server.UrlEncode(sqlDataReader1[0].ToString()),Server.UrlEncode(sqlDataReader1[1].ToString()),Server.UrlEncode(sqlDataReader1[2].ToString()),Server.UrlEncode(sqlDataReader1[3].ToString()),Server.UrlEncode(sqlDataReader1[4].ToString()));
				//设置目标网页
				TreeView1.Target="frame_main";
				this.InsertIntoTreeView(this.TreeView1.GetNodeFromIndex((string)ViewState["nodeindex"]),tnode);	
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			TreeView1.GetNodeFromIndex((string)ViewState["nodeindex"]).Expanded=true;
			// If the query returns no rows, the node is expanded empty and the user is told that
			// it is a leaf.
			if(!jinci)
			{
				JSUtil.Alert(this,"此节点已经是末级节点！");
			}
		}
		#endregion

		#region  插入菜单节点InsertIntoTreeView
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot,Microsoft.Web.UI.WebControls.TreeNode newNode)
		{
			string FatherID="";
			if(newNode.ID.ToString().Length==0)
			{
				JSUtil.Alert(this,"数据源出错~！");
			}
			//第一层结点的插入
			if(newNode.ID.ToString().Length==arrEncodeRule[arrEncodeRule.Length-3][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			// The parent code is the ID cut to the total length of the level above. For the ID
			// "AABBB" under rule "23", that is "AA".
			int k=GetDepthofMine(newNode)-1;
			FatherID=newNode.ID.Substring(0,arrEncodeRule[k][1]);
			Microsoft.Web.UI.WebControls.TreeNode FNode=null;
			// FNode stays null if the parent is not in the loaded tree; the new node then shows
			// when that branch is expanded.
			FindNodeByID(TreeView1.Nodes[0],FatherID,ref FNode);
			if(FNode!=null)
				FNode.Nodes.Add(newNode);
			
		}
		#endregion
		
		#region 得到结点的级次GetDepthofMine
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			int ItemLength=theNode.ID.Length;//得到节点里面ID序列的长度
			// This returns the level whose total length equals the ID length, or -1 when no level
			// matches.
			for(int i=1;i<=arrEncodeRule.Length;i++)
			{
				if(ItemLength==arrEncodeRule[i][1])
				{
                    return i;
				}
			}
			return -1;
		}
		#endregion
		
		#region 在菜单树中查找结点的FindNodeByID方法
		/// <summary>
		/// This searches depth first and checks children before their parent. When several nodes
		/// match, the last match wins. If nothing matches, theAnswer keeps the value passed in.
		/// </summary>
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			foreach (Microsoft.Web.UI.WebControls.TreeNode child in theRoot.Nodes)
			{
				FindNodeByID(child,szID,ref theAnswer);
				if(child.ID==szID)
				{
					theAnswer=child;
				}
			}
		}

		#endregion

		#region 判断是否有子目录

		private bool HaveChild()
		{
			string[][] strValue=new string[4][];
			int strParameterHelp=0;
			string strValueHelp=null;
			for(int i=0;i<strParameter.Length;i++)
			{
				if(strParameter[i]!='?')
				{
					strValueHelp+=strParameter[i];
				}
				else
				{
					strValue[strParameterHelp]=new String[1];
					strValue[strParameterHelp][0]=strValueHelp;
					strParameterHelp++;
					strValueHelp=null;
				}
			}
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			// '_%' requires at least one more character, so the option itself does not count as
			// its own child.
			sqlCommand1.CommandText="select 自动编号 from 特征选项_选项编号 where 选项编号 like  @OptionID+'_%'";
			sqlCommand1.Parameters.Add(new SqlParameter("@OptionID",strValue[0][0].ToString()));
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				sqlConnection1.Close();
				return true;
			}
			else
			{
				sqlConnection1.Close();
				return false;
			}
		}

		#endregion

		#region 删除结点
		private void DeleteNode()
		{
			GetEncodeRule_FLBH();

			string[][] strValue=new string[4][];
			int strParameterHelp=0;
			string strValueHelp=null;
			for(int i=0;i<strParameter.Length;i++)
			{
				if(strParameter[i]!='?')
				{
					strValueHelp+=strParameter[i];
				}
				else
				{
					strValue[strParameterHelp]=new String[1];
					strValue[strParameterHelp][0]=strValueHelp;
					strParameterHelp++;
					strValueHelp=null;
				}
			}

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			sqlConnection1.Open();
			sqlCommand1.CommandText="delete from 特征选项_选项编号 where 选项编号=@OptionID";
			sqlCommand1.Parameters.Add(new SqlParameter("@OptionID",strValue[0][0].ToString()));
			
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,62,null,"选项编号删除成功!");
			}
			catch(Exception E)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+E.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			Microsoft.Web.UI.WebControls.TreeNode deletenode=new Microsoft.Web.UI.WebControls.TreeNode();
			FindNodeByID(TreeView1.Nodes[0],strValue[0][0].ToString(),ref deletenode);
			deletenode.Remove();
		}
		#endregion

		#region 删除特征关系
		private void Character_Relation_Delete()
		{
			GetEncodeRule_FLBH();

			string[][] strValue=new string[4][];
			int strParameterHelp=0;
			string strValueHelp=null;
			for(int i=0;i<strParameter.Length;i++)
			{
				if(strParameter[i]!='?')
				{
					strValueHelp+=strParameter[i];
				}
				else
				{
					strValue[strParameterHelp]=new String[1];
					strValue[strParameterHelp][0]=strValueHelp;
					strParameterHelp++;
					strValueHelp=null;
				}
			}
			
			//为适应删除三级选项
			if(strValue[0][0].ToString().Length==arrEncodeRule[arrEncodeRule.Length-1][1])
			{
				string FLBH=strValue[0][0].ToString().Trim();
				
				SqlCommand SqlCommand3=new SqlCommand();
				// The reader keeps sqlConnection2 busy, so the deletes run on sqlConnection3,
				// which is opened and closed for each row read.
				SqlCommand3.Connection=this.sqlConnection2;
				sqlConnection2.Open();
				SqlCommand3.CommandText="SELECT  选中选项,相关选项  FROM  特征选项_选项关系  WHERE  选中选项=@FLBH OR  相关选项=@FLBH";
				SqlCommand3.Parameters.Add(new SqlParameter("@FLBH",FLBH));
				SqlDataReader SqlDataReader1=SqlCommand3.ExecuteReader();
				while(SqlDataReader1.Read())
				{
					SqlCommand sqlCommand1=new SqlCommand();
					sqlCommand1.Connection=this.sqlConnection3;
					sqlConnection3.Open();
					// One DELETE removes every relation row on that side. Rows read later may then
					// delete nothing, and that is harmless.
					if(SqlDataReader1[0].ToString()==FLBH)
					{
						sqlCommand1.CommandText="DELETE  FROM  特征选项_选项关系  WHERE  选中选项=@FLBH";
					}
					
					 if(SqlDataReader1[1].ToString()==FLBH)
					 {
						 sqlCommand1.CommandText="DELETE  FROM  特征选项_选项关系  WHERE  相关选项=@FLBH";
					 }
					 sqlCommand1.Parameters.Add(new SqlParameter("@FLBH",FLBH));
											
					 try
					 {
						sqlCommand1.ExecuteNonQuery();
					 }
					 catch(Exception E)
					 {
						 JSUtil.Alert(this,"更新数据库出错，请重新再试！"+E.Message);
						 sqlConnection3.Close();
						 return;
					 }
					 sqlConnection3.Close();
				}
				SqlDataReader1.Close();
				sqlConnection2.Close();
			}
		}
		#endregion

		#region TreeView控件PreRender事件的响应函数
		private void TreeView1_PreRender(object sender, System.EventArgs e)
		{
			// This keeps the "Expand" hidden field on the page after each postback so the client
			// script can write the next expanded index into it.
			this.RegisterHiddenField("Expand",Request["Expand"]);	
		}
		#endregion


		#region 重写构造函数
		public productdefine_left()
		{
		}
		#endregion
	}
}
