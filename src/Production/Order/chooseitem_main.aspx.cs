/*
 * Runs the main frame of an option-picking dialog. It keeps the chosen options in a three-column
 * DataTable held in Session["tblItem"] and shows them in DataGridPro1. On first load with an
 * ItemID query value, ShowAll adds that option, then appends the options that the relation table
 * marks with 1 for it. On later additions it first rejects duplicates, and options with a relation
 * row holding false toward any chosen option. The top frame drives later work through session
 * flags: Delete removes a row and its required options, and SaveItem joins the chosen codes into
 * Session["strProductItem"] and closes the window. Selecting a grid row writes
 * Session["DataGridSelection"] and resubmits the top frame.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	/// <summary>
	///		ChooseItemDialog 的摘要说明。
	/// </summary>
	public class chooseitem_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Both connections read the same app setting. get_Name uses sqlConnection1 and the
		/// relation queries use sqlConnection2, and each query helper closes its connection again
		/// before returning.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	

		/*检查选项在订单编辑器中是否选中
		strItem为传入的选项编号，如果选项已经被选中，则函数返回-1
		*/
		private int InspectItem(string strItem)
		{
			// Compares against the code part of column 2. A row stored as "A1234567 , Red" splits
			// to "A1234567 ", which is trimmed and so matches "A1234567". Returns -1 on the first
			// match, and 0 when nothing matches or the table is empty.
			for(int i=0;i<tblItem.Rows.Count;i++)
			{
				string str=tblItem.Rows[i][2].ToString();
				string[] ss=str.Split(',');		//为实现二机选项与特征中间加一个空格
				if(strItem.CompareTo(ss[0].ToString().Trim())==0)		//如果选项被选中
				{
					return(-1);			//选项已经选中
				}
			}
			return(0);
		}

		//检查选项是否与选中选项存在Mutex关系
		private int Mutex(string strItem)
		{
			// Returns 0 as soon as InspectRelation reports 0 (a relation row holding false) with
			// the new option as first argument and any chosen code as second. No row, a blank
			// value or true all leave the result at -1, as does an empty table.
			for(int i=0;i<tblItem.Rows.Count;i++)
			{
				string str=tblItem.Rows[i][2].ToString();
				string[] ss=str.Split(',');		//为实现二机选项与特征中间加一个空格
				if(InspectRelation(strItem,ss[0])==0)		//如果选项互斥，
				{
					return(0);
				}
			}
			return(-1);
		}

		/*检查选相关关系                          
		strOption1为订单编辑器已经选中的选项编号
		strOption2为订单编辑器填加的选项编号
		函数返回strOption2为strOtption1的相关选项并且该选项有选中关系, 返回－1
		函数返回strOption2为strOtption1的无关选项并且该选项有选中关系, 返回0
		函数返回strOption2为strOtption1的相关选项并且该选项有互斥关系, 返回1
		*/
		private int InspectRelation(string strOption1,string strOption2)
		{
			// Stays -2 when no relation row exists. Only the first row is read: a blank value
			// gives -1, false gives 0 and true gives 1.
			int ret=-2;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection2;
		
			// Closing first lets Open succeed even if the connection was left open.
			sqlConnection2.Close();
			sqlConnection2.Open();

			//从数据表中查询
			cmd.CommandText = "select  选项关系  from  特征选项_选项关系" +
				"  where 选中选项=@option1 and 相关选项=@option2";
			cmd.Parameters.Add(new SqlParameter("@option1", strOption1));
			cmd.Parameters.Add(new SqlParameter("@option2", strOption2));
			SqlDataReader reader = cmd.ExecuteReader();
			if(reader.Read())
			{
				if(reader[0].ToString().Trim()=="")
				{
					ret=-1;
				}
				else if(reader.GetBoolean(0)==false)
				{
					ret=0;
				}
				else
				{
					ret=1;
				}
			}
	
			//关闭数据库连接
			reader.Close();
			sqlConnection2.Close();

			return(ret);
		}	

		
		//检查与输入的特征选项有必要关系的选项
		private string NeedMust(string strItem)
		{
			// Joins the codes of every relation row holding 1 for strItem with commas, so rows X
			// and Y give "X,Y". Stays null when there are none, which callers test before
			// splitting.
			string must=null;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection2;
		
			sqlConnection2.Close();
			sqlConnection2.Open();

			//从数据表中查询
			
			cmd.CommandText = "select  相关选项  from  特征选项_选项关系" +
				"  where 选中选项=@item and  选项关系='1'";
			cmd.Parameters.Add(new SqlParameter("@item", strItem));
			SqlDataReader reader = cmd.ExecuteReader();
			while(reader.Read())
			{
				if(must==null)
				{
					must=reader[0].ToString();
				}
				else
				{
					must=must+","+reader[0].ToString();
				}
			}

			reader.Close();
			sqlConnection2.Close();

			return(must);
		}

		//由选项编号检索选项名称
		private string get_Name(string strItem)
		{		
			// Null when no row matches; for the chosen item, ShowAll then adds no row.
			string strName=null;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
		
			sqlConnection1.Close();
			sqlConnection1.Open();

			//从数据表中查询所有选项
			cmd.CommandText = " select  选项名称  from  特征选项_选项编号" +
				"  where  选项编号=@item";
			cmd.Parameters.Add(new SqlParameter("@item", strItem));
			SqlDataReader reader = cmd.ExecuteReader();
			if(reader.Read())		//如果读到
			{
				strName=reader[0].ToString();		//编号是第一列（字段）
			}

			reader.Close();
			sqlConnection1.Close();

			return(strName);
		}		

		//查询显示选项
		private void ShowAll()
		{
			//如果传入了选项编号数组，则处理数据
			if(Session["ChooseItemID"]!=null)
			{
				//选项编号
				string strItem=Session["ChooseItemID"].ToString().Substring(0,8);
				// Only the first eight characters serve as the code for the name lookup, so the
				// value must be at least that long. The full value goes into column 2 and into the
				// duplicate and relation checks.
				string strItemName=get_Name(strItem);
				if(strItemName!=null)
				{			
					// No table in session means this is the first addition, so the row is numbered
					// 1 without duplicate or relation checks.
					if(Session["tblItem"]==null)		//用户第一次添加商品特性
					{
						DataRow ii=tblItem.NewRow();
						ii[0]=1;
						ii[1]=strItemName;
						// Column 2 holds "code , name"; the spaces around the comma are why
						// readers trim after splitting.
						ii[2]=Session["ChooseItemID"].ToString()+" , "+Session["ChooseItemName"].ToString();
						tblItem.Rows.Add(ii);
						Session.Add("tblItem",tblItem);				//会话变量保存数据表
						//检查必要关系
						string must=NeedMust(Session["ChooseItemID"].ToString());
						if(must!=null)
						{
							// Numbering continues from the last row. With the main row at 1 and
							// two required codes not yet present, those codes become rows 2 and 3;
							// codes already present are skipped and take no number.
							int rownumber=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
							string[] ss=must.Split(',');		//为实现二机选项与特征中间加一个空格
							for(int i=0;i<ss.Length;i++)
							{
								if(InspectItem(ss[i].ToString())!=-1)
								{
									DataRow mm=tblItem.NewRow();
									mm[0]=rownumber+1;
									mm[1]=get_Name(ss[i].ToString().Substring(0,8));
									// Required options are stored as their raw code only, with no
									// name suffix, which is the exact text the delete path
									// matches.
									mm[2]=ss[i].ToString();
									tblItem.Rows.Add(mm);
									rownumber++;
								}	
							}
						}
						Session["tblItem"]=tblItem;			//会话变量保存必要关系选项数据表

					}	
					else		//不是用户第一次添加商品特性
					{
						tblItem=(DataTable)Session["tblItem"];
						//检查填加选项是否与已选特征选项重复
						if(InspectItem(Session["ChooseItemID"].ToString())==-1)  
						{	
							JSUtil.Alert(this,"您已经选择了此选项！");
							DataGridPro1.DataSource=tblItem;
							DataGridPro1.DataBind();
							return;
						}

						//检查界面上选项列表中互斥关系
						if(Mutex(Session["ChooseItemID"].ToString())==0)
						{
							JSUtil.Alert(this,"您选择的选项与已选中的选项互斥！");
							DataGridPro1.DataSource=tblItem;
							DataGridPro1.DataBind();
							return;
						}

						//将用户选择的选项编号和选项名称保存在数据表中
						DataRow mmmm=tblItem.NewRow();
						int tablerow;
						// An empty table, as can remain after deletes, starts numbering at 1.
						if(tblItem.Rows.Count==0)
						{
							tablerow=0;
						}
						else
						{
							tablerow=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
						}
						mmmm[0]=tablerow+1;				
						mmmm[1]=strItemName;
						mmmm[2]=Session["ChooseItemID"].ToString()+" , "+Session["ChooseItemName"].ToString();
						tblItem.Rows.Add(mmmm);			
						Session["tblItem"]=tblItem;
						//检查必要关系
						string must=NeedMust(Session["ChooseItemID"].ToString());
						if(must!=null)
						{
							int rownumber=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
							string[] ss=must.Split(',');		//为实现二机选项与特征中间加一个空格

							for(int i=0;i<ss.Length;i++)
							{
								if(InspectItem(ss[i].ToString())!=-1)
								{
									DataRow mm=tblItem.NewRow();
									mm[0]=rownumber+1;
									mm[1]=get_Name(ss[i].ToString().Substring(0,8));
									mm[2]=ss[i].ToString();
									tblItem.Rows.Add(mm);
									rownumber++;
								}	
							}
						}
						Session["tblItem"]=tblItem;			//会话变量保存必要关系选项数据表
					}
				}
				
				//设置数据表格数据源	
				DataGridPro1.DataSource=tblItem;
				DataGridPro1.DataBind();
				// With the inputs removed, a later ShowAll call finds no ChooseItemID and does
				// nothing.
				Session.Remove("ChooseItemID");
				Session.Remove("ChooseItemName");
			}
		}

		//一个选项被选则触发
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string str;

			int index=iMouseClickedRowIndex;

			// With no row selected the stored selection is cleared. Either way the top frame is
			// resubmitted, so its Page_Load can enable or disable the Delete button.
			if (DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].chooseitem_top");
				return;
			}
			// here is only 1 row selected, and its index= iSelectedItemIndex
			str =HttpUtility.HtmlDecode(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[2].Text).Trim();
			Session.Add("DataGridSelection",str);			//记录选中数据，
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].chooseitem_top");
		}
		/// <summary>
		/// Recreated on every request. Columns are added only on first load, and the delete
		/// postback replaces it with the session copy before use.
		/// </summary>
		protected System.Data.DataTable tblItem=new DataTable();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in user id are sent to the login page and the response
			// ends.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Attached on every request, since delegate wiring is not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			//当关闭此窗口时，
			if(Session["SaveItem"]!=null)		//保存特征选项
			{
				if(Session["tblItem"]!=null)		//如果有保存的选项
				{
					string str=null;				//保存选项的编号
					System.Data.DataTable tbl=(DataTable)Session["tblItem"];	//已保存的选项
					// Builds the saved list from the code part of column 2, keeping any remaining
					// spaces. Rows "A1234567 , Red" and "B7654321" give "A1234567 ,B7654321", and
					// an empty table gives "".
					string[] ss=tbl.Rows.Count==0 ? new string[]{""} : tbl.Rows[0][2].ToString().Split(',');	
					str=ss[0];
					for(int i=1;i<tbl.Rows.Count;i++)
					{
						string[] item=tbl.Rows[i][2].ToString().Split(',');
						str=str+","+item[0];
					}					
					Session.Add("strProductItem",str);				//如果选项全部合法，可以将选项存入session变量中
					Session.Remove("tblItem");
					string strScript="";
					// Sets window.returnValue to 'SubmitForm' for the code that opened the dialog,
					// then closes the parent window.
					strScript+="window.returnValue='SubmitForm';\n";
					strScript+="window.parent.close()";
					JSUtil.ExecuteStartup(this,strScript);
				}
				// The flag is cleared even when no table existed, and the rest of Page_Load is
				// skipped.
				Session.Remove("SaveItem");
				return;
			}
			else if(Session["Delete"]!=null)		//点击删除按钮
			{
				if(Session["tblItem"]!=null)
				{
					tblItem=(DataTable)Session["tblItem"];
					//从数据表中删除选中的选项，
					for(int j=0;j<tblItem.Rows.Count;j++)
					{
						// Session["Delete"] holds the selected row's decoded column-2 text,
						// compared here with the trimmed stored value.
						if(Session["Delete"].ToString().CompareTo(tblItem.Rows[j][2].ToString().Trim())==0)
						{
							tblItem.Rows.RemoveAt(j);
						}
					}
					//从数据表中删除所有必要关系中的选项，
					string must=NeedMust(Session["Delete"].ToString().Split(',')[0].Trim());
					if(must!=null)
					{
						string[] ss=must.Split(',');		//为实现二机选项与特征中间加一个空格
						for(int i=0;i<ss.Length;i++)
						{
							for(int j=0;j<tblItem.Rows.Count;j++)
							{
								if(ss[i].ToString()==tblItem.Rows[j][2].ToString())
								{
									tblItem.Rows.RemoveAt(j);
								}	
							}
						}
					}
					//重新写数据表中序号
					if(tblItem.Rows.Count!=0)
					{
						// Renumbering restores sequence numbers 1..n, so the next addition
						// continues from the last number.
						for(int j=0;j<tblItem.Rows.Count;j++)
						{
							tblItem.Rows[j][0]=j+1;
						}
					}
					Session["tblItem"]=tblItem;
					//设置数据表格数据源	
					DataGridPro1.DataSource=tblItem;
					DataGridPro1.DataBind();
				}				
				Session.Remove("Delete");
			}
			//页面初始加载时()
			if(!IsPostBack)
			{
				// Columns are defined only on first load; ShowAll below runs in the same request
				// and fills this table.
				DataGridPro1.szColumnsWidth="80,150,230";
				tblItem.Columns.Add(new DataColumn("序号",typeof(Int32)));
				tblItem.Columns.Add(new DataColumn("特征",typeof(string)));
				tblItem.Columns.Add(new DataColumn("选项",typeof(string)));
			}
			//显示函数
			if(!IsPostBack)
			{
				if(Request.QueryString["ItemID"]!=null)		//初始化时不保存任何选项
				{			
					//选中选项编号
					Session.Add("ChooseItemID",Request.QueryString["ItemID"].ToString().Trim());
					Session.Add("ChooseItemName",Request.QueryString["ItemName"].ToString().Trim());
					this.ShowAll();
				}
				else
				{
					// Opening without ItemID drops any earlier table, so the dialog starts empty.
					Session.Remove("tblItem");
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		private void chooseitem_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)		//第一次装载
			{
				Session.Remove("DataGridSelection");
				Session.Remove("ShowFields");
				string[] arr ={"序号","特征","选项"};
				Session.Add("ShowFields",arr);
				DataGridPro1.Align=DataGridPro.GridAlign.Full;    //全屏
			}
			// Bound columns are added on every request from the field list saved in session at
			// first load, so postbacks rebuild the same columns before view state is restored.
			// Each name is both the header and the DataTable column it binds to.
			string[] strFields =(string[])Session["ShowFields"];
			for (int i=0;i<=strFields.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText =strFields[i];
				bc.DataField =strFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}	
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(this.theDataGrid_ItemDataBound);
		}

		//数据列按纯文本显示
		private void theDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			System.Web.UI.WebControls.ListItemType type=e.Item.ItemType;
			// Header, footer and pager rows are left as they are; only data rows are encoded.
			if(type==System.Web.UI.WebControls.ListItemType.Header || type==System.Web.UI.WebControls.ListItemType.Footer || type==System.Web.UI.WebControls.ListItemType.Pager)
			{
				return;
			}
			for(int i=0;i<e.Item.Cells.Count && i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// "&nbsp;" is the grid's empty-cell placeholder. Encoding it would show the
				// literal text.
				if(DataGridPro1.theDataGrid.Columns[i] is BoundColumn && e.Item.Cells[i].Text!="&nbsp;")
				{
					// Encoding makes option text show literally instead of being read as markup.
					e.Item.Cells[i].Text=HttpUtility.HtmlEncode(e.Item.Cells[i].Text);
				}
			}
		}
	}
}
