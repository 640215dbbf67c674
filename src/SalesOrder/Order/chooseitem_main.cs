/*
 * Keeps the list of options chosen for a product as a three-column DataTable in Session["tblItem"]
 * and shows it in DataGridPro1. A first request carrying ItemID and ItemName sends that option
 * through ShowAll. ShowAll refuses options that are already listed or that clash with a listed
 * one, then appends any options the relation table links to it. The toolbar frame (chooseitem_top)
 * sets Session["Delete"] or Session["SaveItem"] and submits this frame, and Page_Load acts on
 * those flags. Delete removes a row and its linked rows, then renumbers. Save joins the option
 * codes into Session["strProductItem"] and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Configuration;   //调用web.config文件

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// chooseitem_main 的摘要说明。
	/// </summary>
	public class chooseitem_main : Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Both connections come from the same setting. sqlConnection1 serves only get_Name and
		/// sqlConnection2 serves only the relation queries. Each helper closes, reopens and closes
		/// its connection around a single query, so the field can be reused by the next call.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected SqlConnection sqlConnection2=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Column 0 is a running number, column 1 the option name, and column 2 the option text,
		/// whose part before the first comma is the option code. The columns are added only on a
		/// first request; otherwise the field is replaced by the session copy.
		/// </summary>
		protected DataTable tblItem=new DataTable();
		
		/// <summary>
		/// Returns -1 if strItem equals the trimmed text before the first comma of any row's column
		/// 2, and 0 otherwise. Example: the row "A , Red" splits to "A " and trims to "A", so
		/// strItem "A" returns -1.
		/// </summary>
		private int InspectItem(string strItem)
		{
			for(int i=0;i<tblItem.Rows.Count;i++)
			{
				string strRow=tblItem.Rows[i][2].ToString();
				string[] strTerm=strRow.Split(',');
				if(strItem.CompareTo(strTerm[0].ToString().Trim())==0)
				{
					return -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns 0 as soon as InspectRelation reports relation 0 (exclusive) between strItem and
		/// any listed row's code, and -1 when no listed row clashes.
		/// </summary>
		private int Mutex(string strItem)
		{
			for(int i=0;i<tblItem.Rows.Count;i++)
			{
				string strRow=tblItem.Rows[i][2].ToString();
				string[] strTerm=strRow.Split(',');
				if(InspectRelation(strItem,strTerm[0])==0)
				{
					return 0;					
				}
			}
			return -1;
		}

		/// <summary>
		/// Reads only the first row for the ordered pair (selected option, related option). It
		/// returns -2 when no row exists, -1 when the relation is blank, 0 when it is false and 1
		/// when it is true.
		/// </summary>
		private int InspectRelation(string strOption1,string strOption2)
		{
			int re=-2;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection2;
			sqlConnection2.Close();
			sqlConnection2.Open();
			cmd.CommandText="select  选项关系  from  特征选项_选项关系  where 选中选项=@Option1 and 相关选项=@Option2";
			cmd.Parameters.Add(new SqlParameter("@Option1",strOption1));
			cmd.Parameters.Add(new SqlParameter("@Option2",strOption2));
			SqlDataReader sq=cmd.ExecuteReader();
			if(sq.Read())
			{
				if(sq[0].ToString().Trim()=="")//如果未定义关系
				{re=-1;}
				else if(sq.GetBoolean(0)==false)
				{
					re=0;//两个选项互斥
				}
				else
				{
					re=1;//两个选项共选
				}
			}
			sq.Close();				
			sqlConnection2.Close();
			return re;
		}

		/// <summary>
		/// Joins the related options of every row whose relation is '1' with commas, for example
		/// rows B and C give "B,C". Returns null when no row exists, and ShowAll then adds nothing.
		/// </summary>
		private string NeedMust(string strItem)
		{
			string re=null;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection2;
			sqlConnection2.Close();
			sqlConnection2.Open();
			cmd.CommandText="select  相关选项  from  特征选项_选项关系  where 选中选项=@Item and  选项关系='1'";
			cmd.Parameters.Add(new SqlParameter("@Item",strItem));
			SqlDataReader sq=cmd.ExecuteReader();
			if(sq.Read())
			{
				re=sq[0].ToString();
				while(sq.Read())
				{
					re=re+","+sq[0].ToString();
				}
			}
			sq.Close();
			sqlConnection2.Close();
			return re;//两个选项共选返回共选的
		}

		/// <summary>
		/// Returns null for an unknown code, and ShowAll then leaves the table unchanged.
		/// </summary>
		private string get_Name(string strItem)
		{
			string re=null;
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText=" select  选项名称  from  特征选项_选项编号  where  选项编号=@Item";
			cmd.Parameters.Add(new SqlParameter("@Item",strItem));
			SqlDataReader sq=cmd.ExecuteReader();
			if(sq.Read()){re=sq[0].ToString();}
			sq.Close();
			sqlConnection1.Close();
			return re;
		}
		/// <summary>
		/// Consumes ChooseItemID and ChooseItemName from the session. The ID must be at least 8
		/// characters long, because its first 8 characters are the code used for the name lookup; a
		/// shorter ID makes Substring throw.
		/// </summary>
		private void ShowAll()
		{
			if(Session["ChooseItemID"] != null)
		{
			
			string strchoose=Session["ChooseItemID"].ToString().Substring(0,8);
			string strchooseName=get_Name(strchoose);
			if(strchooseName != null)
			{
				
				if(Session["tblItem"]==null)
				{
					DataRow dr=tblItem.NewRow();
					dr[0]=1;
					dr[1]=strchooseName;
					// Chosen rows store "ID , name" in column 2, which later gives "ID " when
					// split on the comma.
					dr[2]=Session["ChooseItemID"].ToString() + " , " + Session["ChooseItemName"].ToString();
					tblItem.Rows.Add(dr);	
					
					Session.Add("tblItem",tblItem);
					// NeedMust is given the full ID, not the 8-character code used for the name.
					string strMust=NeedMust(Session["ChooseItemID"].ToString());
					if(strMust!=null)
					{
						// Linked rows continue the numbering. Example: the chosen row is 1 and two
						// linked options are new, so they become rows 2 and 3.
						int count=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
						int n;
						string[] arrMust=strMust.Split(',');
						for(n=0;n<arrMust.Length;n++)
						{
							// A linked option that is already listed is skipped; linked options
							// are not checked for exclusion.
							if(InspectItem(arrMust[n].ToString())!=-1)
							{
								DataRow dr1=tblItem.NewRow();
								dr1[0]=count+1;
								dr1[1]=get_Name((arrMust[n].ToString()).Substring(0,8));
								// Linked rows store only the raw code in column 2, without " ,
								// name". The delete branch in Page_Load relies on this when it
								// matches linked rows exactly.
								dr1[2]=arrMust[n].ToString();
								tblItem.Rows.Add(dr1);
								count++;
							}
						}
					}
					Session["tblItem"]=tblItem;
				}
				else
				{
					// Every later selection works on the table kept in the session.
					tblItem=(DataTable)Session["tblItem"];
					int flag=InspectItem(Session["ChooseItemID"].ToString());
					if(flag==-1)
					{
						JSUtil.Alert(this,"您已经选择了此选项！");
						this.DataGridPro1.DataSource=tblItem;
						this.DataGridPro1.DataBind();
						// This early return, like the one below, skips removing ChooseItemID and
						// ChooseItemName from the session.
						return;
					}
					else
					{
						if(Mutex(Session["ChooseItemID"].ToString())==0)
						{
							JSUtil.Alert(this,"您选择的选项与已选中的选项互斥！");
							this.DataGridPro1.DataSource=tblItem;
							this.DataGridPro1.DataBind();
							return;
						}
						else
						{
						DataRow dr=tblItem.NewRow();
						int jj;
						// After every row has been deleted the table is empty, so numbering
						// restarts at 1.
						if(tblItem.Rows.Count==0)
						{
							jj=0;
						}
						else
						{
							jj=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
						}
						dr[0]=jj+1;
						dr[1]=strchooseName;
						dr[2]=Session["ChooseItemID"].ToString() + " , " + Session["ChooseItemName"].ToString();
						tblItem.Rows.Add(dr);
						Session["tblItem"]=tblItem;
						string strMust=NeedMust(Session["ChooseItemID"].ToString());
						if(strMust!=null)
						{
							int count=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
							int n;
							string[] arrMust=strMust.Split(',');
							for(n=0;n<arrMust.Length;n++)
							{
								if(InspectItem(arrMust[n].ToString())!=-1)
								{
									DataRow dr1=tblItem.NewRow();
									dr1[0]=count+1;
									dr1[1]=get_Name((arrMust[n].ToString()).Substring(0,8));
									dr1[2]=arrMust[n].ToString();
									tblItem.Rows.Add(dr1);
									count++;
								}
							}
						}
						Session["tblItem"]=tblItem;
						}
					}
				}
			}

			this.DataGridPro1.DataSource=tblItem;
			this.DataGridPro1.DataBind();
			// Clearing the keys stops the same option from being added again on a later pass.
			Session.Remove("ChooseItemID");
			Session.Remove("ChooseItemName");
		}
		}
		
		/// <summary>
		/// Saves the trimmed column-2 text of the clicked row as DataGridSelection, or removes it
		/// when nothing is selected. It then submits the top frame so that its Page_Load can enable
		/// or disable btnDelete.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			//获得保存的表格选中信息
			string strDataGridSelection;
			int r = iMouseClickedRowIndex;
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].chooseitem_top");
			}
			else
			{
				strDataGridSelection=DataGridPro1.theDataGrid.Items[r].Cells[2].Text.Trim();
				Session.Add("DataGridSelection",strDataGridSelection);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].chooseitem_top");
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
						//页面安全验证
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The handler is attached on every request because event wiring does not survive a
			// postback.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(Session["SaveItem"] != null)
			{
				if(Session["tblItem"] != null)
				{
					// Builds item by joining each row's text before its first comma. Example: "A ,
					// Red" and "B" give "A ,B", keeping the space. With no rows, item stays null.
					string item = null;
					DataTable tb1 =(DataTable)Session["tblItem"];
					string[] strterm;
					if(tb1.Rows.Count>0)
					{
						strterm=tb1.Rows[0][2].ToString().Split(',');
						item=strterm[0];
					}
					for(int i=1;i<tb1.Rows.Count;i++)
					{
						strterm=tb1.Rows[i][2].ToString().Split(',');
						item=item+","+strterm[0];
					}
					Session.Add("strProductItem",item);
					Session.Remove("tblItem");
					string strJScriptReturn = "";
					strJScriptReturn += "window.returnValue='SubmitForm';\n";
					// the dialog (chooseitem.dialog.aspx) holds chooseitem.aspx in a frame: close it, with this answer
					strJScriptReturn += "JSU.close(window)";
					JSUtil.ExecuteStartup(this,strJScriptReturn);
				}
				// SaveItem is cleared even when no table exists, and the method returns before any
				// table setup.
				Session.Remove("SaveItem");
				return;
			}
			else
			{
				if(Session["Delete"] != null)
				{
					if(Session["tblItem"] != null)
					{
						tblItem=(DataTable)Session["tblItem"];
						for(int i=0;i<tblItem.Rows.Count;i++)
						{
							// Delete holds the trimmed grid text of column 2, so it is compared
							// with the trimmed column 2 of each row.
							if(Session["Delete"].ToString().CompareTo(tblItem.Rows[i][2].ToString().Trim())==0)
							{
								tblItem.Rows.RemoveAt(i);
							}
						}
						// Takes the linked options of the deleted row's code, meaning the trimmed
						// text before its first comma.
						string r=NeedMust(Session["Delete"].ToString().Split(',')[0].Trim());
						if(r!=null)
						{
							string[] rel=r.Split(',');
							for(int i=0;i<rel.Length;i++)
							{
								for(int j=0;j<tblItem.Rows.Count;j++)
								{
									// Matches on the whole column 2, which for linked rows is the
									// bare code stored by ShowAll.
									if(rel[i].ToString()==tblItem.Rows[j][2].ToString())
									{
										tblItem.Rows.RemoveAt(j);
									}
								}
							}
						}
						if(tblItem.Rows.Count!=0)
						{
							// Renumbers the rows 1..n so that the next append, which takes the
							// last row's number plus 1, continues the sequence.
							for(int i=0;i<tblItem.Rows.Count;i++)
							{
								tblItem.Rows[i][0]=i+1;
							}
						}
						Session["tblItem"]=tblItem;
						this.DataGridPro1.DataSource=tblItem;
						this.DataGridPro1.DataBind();
					}
					Session.Remove("Delete");
				}
			}
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,150,230";
				tblItem.Columns.Add(new DataColumn( "序号",typeof(System.Int32)));
				tblItem.Columns.Add(new DataColumn( "特征",typeof(System.String)));
				tblItem.Columns.Add(new DataColumn( "选项",typeof(System.String)));
			}
			if(!IsPostBack)
			{
				// A first request with ItemID also needs ItemName, because its ToString() is
				// called without a null check.
				if(Request.QueryString["ItemID"]!=null)
				{
					Session.Add("ChooseItemID",Request.QueryString["ItemID"].ToString().Trim());
					Session.Add("ChooseItemName",Request.QueryString["ItemName"].ToString().Trim());
					ShowAll();
				}
				else
				{
					// A first request without ItemID starts with an empty selection.
					Session.Remove("tblItem");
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.chooseitem_main_Init);
		}
		#endregion

		/// <summary>
		/// On a first request this resets the grid selection and stores the three column names as
		/// ShowFields. The columns are then rebuilt on every request from ShowFields, so a postback
		/// needs ShowFields left in the session by an earlier first request. Each DataField matches
		/// a tblItem column name.
		/// </summary>
		private void chooseitem_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("ShowFields");
				string[] strShowFields=new string[3];
				strShowFields[0]="序号";
				strShowFields[1]="特征";
				strShowFields[2]="选项";
				Session.Add("ShowFields",strShowFields);
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			string[] strSession=(string[])Session["ShowFields"];
			for(int i=0;i<=strSession.GetUpperBound(0);i++)
			{
				BoundColumn TemplateCol = new BoundColumn();
				TemplateCol.HeaderText=strSession[i];
				TemplateCol.DataField=strSession[i];
				DataGridPro1.theDataGrid.Columns.Add(TemplateCol);
			}

		}
	}
}
