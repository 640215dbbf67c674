/*
 * Shows one level of a product structure in a grid, either the children of an item or the parents
 * that use it, and lets the user step up, down and back. Init runs first on each request: it
 * builds the column list sz and turns a Back request into a popped history entry plus L=1. Load
 * then picks the query from session flags, and the selection handler stores the clicked row's key
 * in Selection and resubmits the toolbar frame.
 */
namespace brametra.ProductData.Item
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	/// <summary>
	///		item_Structure_frame 的摘要说明。
	/// </summary>
	public class item_Structure_frame : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//记录向上和向下浏览的科目代码
		protected System.Collections.ArrayList strHistory;
		/// <summary>
		/// Column names in display order, built in Init and used by both queries as the select
		/// list; sz[0] is the key column that the selection handler reads from cell 0.
		/// </summary>
		protected string[] sz;

		/// <summary>
		/// Shared by every query method; each one opens and closes it itself, so one method must
		/// not call another while the connection is open.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//是否直接跳回
		protected int L=0;
		
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//将工做表控件挂入相应的过程中	
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack )
			{
                // History entries are item numbers prefixed with C for a children view or P for a
                // parents view; Init has just cleared the session copy on this first request.
                strHistory = new System.Collections.ArrayList();
				if(Session["EditID"]!=null)//是否由外面调用
				{
					SeekChild((string)Session["EditID"].ToString());
					//将该科目代码放入“返回”功能的队列中
					strHistory.Add("C"+Session["EditID"].ToString());
				}
				else//自身页面的selectedindexchanged事件引发
				{
					// With neither EditID nor DataGridSelection set, nothing is queried and the
					// history starts empty.
					if (Session["DataGridSelection"]!=null)
					{
						String ID=((string[])Session["DataGridSelection"])[0];
						SeekChild(ID);
						//将该科目代码放入“返回”功能的队列中
						strHistory.Add("C"+ID);
					}
				}
				//记录上线的个数
				Session["strHistoryCount"]=strHistory.Count;
				Session.Add("strHistory",strHistory);
			}
			//后退
			if(Session["Event"]!=null && Session["Event"].ToString()=="ShowAll")
			{
				// ShowAll re-runs the newest history entry's query without adding a step.
				strHistory=(System.Collections.ArrayList)Session["strHistory"];
				// The first character picks the query and the rest is the item number, so P12
				// lists the parents of 12 and C12 its children.
				if(strHistory[strHistory.Count-1].ToString().Substring(0,1)=="P")
				{
					Seekparent(strHistory[strHistory.Count-1].ToString().Substring(1,strHistory[strHistory.Count-1].ToString().Length-1));
				}
				if(strHistory[strHistory.Count-1].ToString().Substring(0,1)=="C")
				{
                    SeekChild(strHistory[strHistory.Count - 1].ToString().Substring(1, strHistory[strHistory.Count - 1].ToString().Length - 1));
				}
			}
			//当前页面的DataGrid的selectedindexchanged事件引发，或按工具栏上的"向上查看"和"向下查看"
			if(Session["Selection"]!=null && Session["ID"]!=null)
			{
				strHistory=(System.Collections.ArrayList)Session["strHistory"];
				// A direction in ID plus an item number in Selection adds one history step and
				// shows that view, keeping strHistoryCount equal to the list length.
				if(Session["ID"].ToString()=="Parent")//按工具栏上的"向上查看"	
				{
					strHistory.Add("P"+Session["Selection"].ToString());
					Seekparent(Session["Selection"].ToString());
					Session["strHistoryCount"]=strHistory.Count;
				}

				if(Session["ID"].ToString()=="Child")		//按工具栏上的"向下查看"	
				{
					strHistory.Add("C"+Session["Selection"].ToString());
					SeekChild(Session["Selection"].ToString());
					Session["strHistoryCount"]=strHistory.Count;
				}
			}
			// L is 1 only after Init has handled Back, so the entry now on top of the history is
			// shown again.
			if(L==1)
			{
				strHistory=(System.Collections.ArrayList)Session["strHistory"];
				if(strHistory[strHistory.Count-1].ToString().Substring(0,1)=="P")
				{
					Seekparent(strHistory[strHistory.Count-1].ToString().Substring(1,strHistory[strHistory.Count-1].ToString().Length-1));
				}
				if(strHistory[strHistory.Count-1].ToString().Substring(0,1)=="C")
				{
					SeekChild(strHistory[strHistory.Count-1].ToString().Substring(1,strHistory[strHistory.Count-1].ToString().Length-1));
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
			this.ID = "item_Structure_frame";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.item_Structure_frame_Init);

		}
		#endregion

		

		#region 用于产品结构的功能/
		/// <summary>
		/// Lists the structure rows where ID is the child, joined to each parent's material record.
		/// A sort is added only when the order field is one of the sz columns, and every name is
		/// bracket-quoted. With no parent the alert is raised and the empty result is still bound,
		/// which clears the grid.
		/// </summary>
		private void Seekparent(string ID)
		{
			string[] sz;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sz=this.sz; 
			cmd.CommandText="select "+QuoteName(sz[0]);
			for(int i=1;i<=sz.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+QuoteName(sz[i]);
			}
			cmd.CommandText=cmd.CommandText+"  from   产品结构_结构文件 LEFT OUTER JOIN   物料档案_基本档案 ON 产品结构_结构文件.父项编号 = 物料档案_基本档案.物料编号 where 子项编号=@ID";
			cmd.Parameters.AddWithValue("@ID",ID);
			//排序
			if(Session["OrderFieldAGGGGGGGG"]!=null && Array.IndexOf(sz,Session["OrderFieldAGGGGGGGG"].ToString())!=-1)
			{
				cmd.CommandText=cmd.CommandText+" order by "+QuoteName(Session["OrderFieldAGGGGGGGG"].ToString());
			}

			sqlConnection1.Open(); 
			SqlDataReader dr=cmd.ExecuteReader();
			// The first Read only tests for rows and consumes one, so the command is executed
			// again to bind the grid from the first row.
			if(!dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1605));//已经产品结构的最顶层了
			}
			dr.Close();
			dr=cmd.ExecuteReader();
			dataShow(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		private void SeekChild(string ID)
		{
			string[] sz;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sz=this.sz; 
			cmd.CommandText="select "+QuoteName(sz[0]);
			for(int i=1;i<=sz.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+QuoteName(sz[i]);
			}
			cmd.CommandText=cmd.CommandText+"  from   产品结构_结构文件 LEFT OUTER JOIN   物料档案_基本档案 ON 产品结构_结构文件.子项编号 = 物料档案_基本档案.物料编号 where   父项编号=@ID";
			cmd.Parameters.AddWithValue("@ID",ID);
			//排序
			if(Session["OrderFieldAGGGGGGGG"]!=null && Array.IndexOf(sz,Session["OrderFieldAGGGGGGGG"].ToString())!=-1)
			{
				cmd.CommandText=cmd.CommandText+" order by "+QuoteName(Session["OrderFieldAGGGGGGGG"].ToString());
			}
			sqlConnection1.Open(); 
			SqlDataReader dr=cmd.ExecuteReader();
			// On a first request an item with no children falls back to showing its parents; the
			// connection is closed first because Seekparent opens it again, and opening an already
			// open SqlConnection throws.
			if(!dr.Read())
			{
				if(this.Page.IsPostBack )
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1606));//已经产品结构的最底层了
				}
				else
				{
					dr.Close();
					sqlConnection1.Close();
					Seekparent(ID);
					return;
				}
			}
			dr.Close();
			dr=cmd.ExecuteReader();
			dataShow(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Doubles any closing bracket inside the identifier, so a]b becomes [a]]b].
		/// </summary>
		private static string QuoteName(string name)
		{
			return "["+name.Replace("]","]]")+"]";
		}

		private void dataShow(SqlDataReader dr)
		{
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Columns are added to the grid on every request, before Load binds data; first requests
		/// also clear the navigation and sort state left in session.
		/// </summary>
		private void item_Structure_frame_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			if(!this.Page.IsPostBack )//在init事件中做，第一次
			{				
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
				Session["ID"]=null;
				Session["strHistory"]=null;
				Session["OrderFieldAGGGGGGGG"]=null;
				Session["Event"]=null;
			}

			string[] sz1,sz2;
			if(Session["ShowFieldsAGGGGGGGG"]!=null)
			{
				sz2=(string[])Session["ShowFieldsAGGGGGGGG"];
			}
			else
			{
				sz2=new string[3];
				sz2[0]="物料名称";
				sz2[1]="物料规格";
				sz2[2]="物料序号";
			}
			GetFields(out sz1,"产品结构_结构文件");
			// Back pops the newest entry and rewrites ID to the direction of the entry now on top,
			// which picks the key column below; L makes Load re-run that entry.
			if(Session["ID"]!=null && Session["ID"].ToString()=="Back")
			{
				L=1;
				strHistory=(System.Collections.ArrayList)Session["strHistory"];
				strHistory.RemoveAt(strHistory.Count-1);
				if(strHistory[strHistory.Count-1].ToString().Substring(0,1)=="P")
				{
					Session["ID"]="Parent";
				}
				if(strHistory[strHistory.Count-1].ToString().Substring(0,1)=="C")
				{
					Session["ID"]="Child";
				}
				Session["strHistoryCount"]=strHistory.Count;
			}

			Session.Remove("ShowFieldsChild");

			// Length is len(sz1)+len(sz2)-1: one key column, the display fields, then sz1 from
			// index 2 on. With sz1 = [P, C, X] and the three defaults, sz is [C, 物料名称, 物料规格, 物料序号,
			// X]; a parents view uses P instead of C.
			sz=new string[sz1.GetUpperBound(0)+sz2.GetUpperBound(0)+1];
			if(Session["ID"]!=null && Session["ID"].ToString()=="Parent")
			{
				sz[0]=sz1[0];
			}
			else
			{
				sz[0]=sz1[1];//1是因为第一列即父项编号不予显示
			}
			for(int i=0;i<=sz2.GetUpperBound(0);i++)
			{
				sz[i+1]=sz2[i];
			}
			for(int i=2;i<=sz1.GetUpperBound(0);i++)
			{
				sz[i+sz2.GetUpperBound(0)]=sz1[i];
			}
			

			BoundColumn bc;
			for(int i=0;i<=sz.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText=sz[i];
				bc.DataField=sz[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			
		}

		/// <summary>
		/// top 0 returns the schema without rows; column 0 is skipped, so a table with N columns
		/// gives N-1 names.
		/// </summary>
		void GetFields(out string[] sz,string tableName)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select  top 0 * from  "+tableName;
			sqlConnection1.Open(); 
			SqlDataReader dr=cmd.ExecuteReader();

			sz=new string[dr.FieldCount-1];
			for(int i=1;i<dr.FieldCount;i++)
			{
				sz[i-1]=dr.GetName(i);
			}
			dr.Close();
			sqlConnection1.Close();
		}


		//***********************************************************
		//为了更好的配合Tab页，提示设置提示
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// -1 means no row is selected; clearing Selection leaves the up and down steps in Load
			// without a target.
			int iLast=DataGridPro1.GetFirstSelectedItemIndex();
			if(iLast==-1)				//说明没有选择
			{
				//设置Session变量
				Session["Selection"]=null;
				//刷新工具栏
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].item_structure_top");
				return;
			}

            // Cell 0 holds sz[0], which is the child number in a children view or the parent
            // number in a parents view.
            TableRow row_selected = DataGridPro1.theDataGrid.Items[iLast];
			//得到父项编号
			string ID;
            ID = row_selected.Cells[0].Text;

			//设置Session变量
			Session.Add("Selection",ID);
			//刷新工具栏
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].item_structure_top");
		}
		#endregion
	}
}
