/*
 * Keeps the user's chosen feature options in a three-column DataTable that is held in session
 * between requests and shown in a grid. A first request with ItemID adds that option and any
 * options it requires, after duplicate and mutual-exclusion checks against the relation table. The
 * top frame then drives later requests through session flags: Delete removes a row with its
 * required options and renumbers, and SaveItem joins the chosen codes into strProductItem and
 * closes the dialog. Row selections go back to the top frame through DataGridSelection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;


/// <summary>
/// chooseitem_main 的摘要说明。
/// </summary>
namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description.
	/// </summary>
	public class chooseitem_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]) ;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column 2 holds either "code , name" for a chosen option or a bare code for an option
		/// added as required; the helpers compare only the text before the first comma.
		/// </summary>
		protected System.Data.DataTable tblItem=new System.Data.DataTable();


		#region 检查是否有重复项
        // <summary>
		//Check for the Repeat Object
        // </summary>
		private int InspectItem(string strItem)
		{
			// Returns -1 as soon as any row's trimmed code equals strItem, and 0 when none does or
			// the table is empty.
			for (int i=0;i<tblItem.Rows.Count;i++)
			{
				string strItemTable=tblItem.Rows[i][2].ToString();
				string[] arrayItemTable=strItemTable.Split(',');
				if(strItem.CompareTo(arrayItemTable[0].ToString().Trim())==0)
				{
					return -1;
				}
			}
			return 0;
		}
		#endregion

		#region 互斥判断函数
		// <summary>
		//互斥判断函数，主要做选项间的判断
		//参数的选项ID号及名称是从编号中取出来的
		// </summary>
		private int Mutex(string strItem)
		{
			// Returns 0 if InspectRelation reports exclusion between strItem and any row's code,
			// and -1 otherwise; required, unrelated and missing relations all let the item
			// through.
			for (int i=0;i<tblItem.Rows.Count;i++)
			{
				string strItemTable=tblItem.Rows[i][2].ToString();
				string[] arrayItemTable=strItemTable.Split(',');
				if(InspectRelation(strItem,arrayItemTable[0])==0)
				{
					return 0;
				}
			}
			return -1;
		}
		#endregion

		#region 检查指定两选项间的关系
		/// <summary>
		/// Check relation between two choices
		/// </summary>
		/// <param name="strOption1"></param>
		/// <param name="strOption2"></param>
		/// <returns>>0 关系为必须；=0 关系为互斥；-1 无关；-2 出错</returns>
		private int InspectRelation(string strOption1,string strOption2)
		{
			int nRelation=-2;
			SqlCommand sqlCommand2=new SqlCommand();
			sqlCommand2.Connection=this.sqlConnection2;
			// Closing first means Open does not throw if the shared connection was left open.
			sqlConnection2.Close();
			sqlConnection2.Open();
			sqlCommand2.CommandText="select  选项关系  from  特征选项_选项关系  where 选中选项=@Option1 and 相关选项=@Option2";
			sqlCommand2.Parameters.Add(new SqlParameter("@Option1",strOption1));
			sqlCommand2.Parameters.Add(new SqlParameter("@Option2",strOption2));
			SqlDataReader dbRead2=sqlCommand2.ExecuteReader();
			// No row leaves -2; an empty value gives -1, false gives 0 and true gives 1, read with
			// GetBoolean, so the column must be a bit.
			if(dbRead2.Read())
			{
				if(dbRead2[0].ToString().Trim()=="")
				{
					nRelation=-1;
				}
				else if(dbRead2.GetBoolean(0)==false)
				{
					nRelation=0;
				}
				else
				{
					nRelation=1;
				}
			}
			
			dbRead2.Close();
			sqlConnection2.Close();
			return nRelation;
		}
		#endregion

		#region 检查作必须项
		// <summary>
		// Check for Must-Item 
		// </summary>
		private string NeedMust(string strItem)
		{
			string strSet=null;
			int i=0;
			SqlCommand sqlCommand2=new SqlCommand();
			sqlCommand2.Connection=this.sqlConnection2;
			sqlConnection2.Close();
			sqlConnection2.Open();
			sqlCommand2.CommandText="select  相关选项  from  特征选项_选项关系  where 选中选项=@Item and  选项关系='1'";
			sqlCommand2.Parameters.Add(new SqlParameter("@Item",strItem));
			SqlDataReader dbRead2=sqlCommand2.ExecuteReader();
			// Joins the related codes with commas, so two rows A and B give "A,B"; with no rows
			// the result is null, which callers test before splitting.
			while(dbRead2.Read())
			{
				if(i==0)
				{
					strSet=dbRead2[0].ToString();
					i=1;
				}
				else
				{
					strSet=strSet+","+dbRead2[0].ToString();				
				}
			}
			dbRead2.Close();
			sqlConnection2.Close();
			return strSet;
		}
		#endregion

		#region 由选项编号得到选项名称
		// <summary>
		// Get the option name by get_Name(string strItem)
		// </summary>
		private string get_Name(string strItem)
		{
			string strOptionName=null;
			SqlCommand sqlCommand3=new SqlCommand();
			sqlCommand3.Connection=this.sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand3.CommandText=" select  选项名称  from  特征选项_选项编号  where  选项编号=@Item";
			sqlCommand3.Parameters.Add(new SqlParameter("@Item",strItem));
			SqlDataReader dbRead3=sqlCommand3.ExecuteReader();
			// Returns null when the code has no row, which ShowAll treats as an unknown feature.
			if(dbRead3.Read())
			{
				strOptionName=dbRead3[0].ToString();

			}
			dbRead3.Close();
			sqlConnection1.Close();
			return strOptionName;
		}
		#endregion

		#region 显示附加项
		// <summary>
		// Show All Query Object
		// </summary>
		private void ShowAll()
		{	
			string strItem;
			string strOptionName;

			if(Session["ChooseItemID"]!=null)
			{
				// The first 8 characters of the option code name its feature, which supplies the
				// row's 特征 column.
				strItem=Session["ChooseItemID"].ToString().Substring(0,8);
			
				if((strOptionName=get_Name(strItem))!=null)
				{
					if(Session["tblItem"]==null)
					{
						//初次选择
						DataRow rowItem=tblItem.NewRow();
						rowItem[0]=1;
						rowItem[1]=strOptionName;
						// The option text is stored as "code , name"; the name was HTML-encoded in
						// Page_Load.
						rowItem[2]=Session["ChooseItemID"].ToString()+" , "+Session["ChooseItemName"].ToString();
						tblItem.Rows.Add(rowItem);
						Session.Add("tblItem",tblItem);

						string strMust=NeedMust(Session["ChooseItemID"].ToString());
						if(strMust!=null)
						{
							// Required options continue the numbering from the last row and skip
							// any already listed; each takes its feature name from its own first 8
							// characters.
							int n=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
							string[] strMustSet=strMust.Split(',');
							for(int i=0;i<strMustSet.Length;i++)
							{
								if(InspectItem(strMustSet[i].ToString())!=-1)
								{
									DataRow row1=tblItem.NewRow();
									row1[0]=n+1;
									row1[1]=get_Name(strMustSet[i].ToString().Substring(0,8));
									row1[2]=strMustSet[i].ToString();
									tblItem.Rows.Add(row1);
									n++;
								}
							}
						}
						Session["tblItem"]=tblItem;
					}
					else
					{
						//以前已经选择过
                        tblItem=(DataTable)Session["tblItem"];
						// Only the chosen option is checked for duplicates and exclusion; the
						// required options added below are checked for duplicates only.
						if(InspectItem(Session["ChooseItemID"].ToString())==-1)
						{
							JSUtil.Alert(this,"您已经选择了此选项！");
							DataGridPro1.DataSource=tblItem;
							DataGridPro1.DataBind();
							// These early returns skip the session cleanup at the end, so
							// ChooseItemID and ChooseItemName stay set until they are overwritten.
							return;
						}
						if(Mutex(Session["ChooseItemID"].ToString())==0)
						{
							JSUtil.Alert(this,"您选择的选项与已选中的选项互斥！");
							DataGridPro1.DataSource=tblItem;
							DataGridPro1.DataBind();
							return;
						}
						
						DataRow rowItem=tblItem.NewRow();
						int j;
						if(tblItem.Rows.Count==0)
						{
							j=0;
						}
						else
						{
							// The new number is the last row's number plus one, so rows 1, 2, 3
							// give 4; an emptied table restarts at 1.
							j=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
						}
						
						rowItem[0]= j+1;
						rowItem[1]=strOptionName;
						rowItem[2]=Session["ChooseItemID"].ToString()+" , "+Session["ChooseItemName"].ToString();
						tblItem.Rows.Add(rowItem);
						Session["tblItem"]=tblItem;

						string strMust=NeedMust(Session["ChooseItemID"].ToString());
						if(strMust!=null)
						{
							int n=int.Parse(tblItem.Rows[tblItem.Rows.Count-1][0].ToString());
							string[] strMustSet=strMust.Split(',');
							for(int i=0;i<strMustSet.Length;i++)
							{
								if(InspectItem(strMustSet[i].ToString())!=-1)
								{
									DataRow row1=tblItem.NewRow();
									row1[0]=n+1;
									row1[1]=get_Name(strMustSet[i].ToString().Substring(0,8));
									row1[2]=strMustSet[i].ToString();
									tblItem.Rows.Add(row1);
									n++;
								}
							}
						}
						Session["tblItem"]=tblItem;

					}
				}
			
				
				// When the feature lookup returns null nothing is added, and the grid is bound to
				// this page's own table rather than the one in session.
				DataGridPro1.DataSource=tblItem;
				DataGridPro1.DataBind();
				Session.Remove("ChooseItemID");
				Session.Remove("ChooseItemName");
			}
		}
		#endregion

		#region 鼠标事件驱动
		//<summary>
		//Mouse event function
		//</summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strDel;
			int i;
			
			i=iMouseClickedRowIndex;
		
			// With nothing selected the session selection is cleared; either way the top frame's
			// form is submitted so its Page_Load can enable or disable the Delete button.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].chooseitem_top");
				return;
			}
			// Cell 2 is the option text, which the top frame's Delete button hands back through
			// Session["Delete"].
			strDel=DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim();
			Session.Add("DataGridSelection",strDel);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].chooseitem_top");
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//check if login
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			

			// Subscribed on every request, because each request gets a new page and control
			// instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			
			// SaveItem is set by the top frame's Save button; this branch returns before the
			// normal first-request setup.
			if(Session["SaveItem"]!=null)
			{
				if(Session["tblItem"] !=null)
				{
					string strItems=null;
					tblItem=(System.Data.DataTable)Session["tblItem"];
					// An existing but empty table saves no items.
					if(tblItem.Rows.Count>0)
					{
						string[] strTest=tblItem.Rows[0][2].ToString().Split(',');
						strItems=strTest[0];
					}
					// Joins the text before the first comma of every row with commas, so a two-row
					// table gives its two codes separated by a comma.
					for(int i=1;i<tblItem.Rows.Count;i++)
					{
						string[] strTest2=tblItem.Rows[i][2].ToString().Split(',');
						strItems=strItems+","+strTest2[0];
					}
					Session.Add("strProductItem",strItems);
					Session.Remove("tblItem");

					string strScript;
					strScript="";
					// The return value tells the code that opened the dialog that the selection
					// was submitted, before the parent window closes.
					strScript+="window.returnValue='SubmitForm';\n";
					strScript+="window.parent.close()";
					JSUtil.ExecuteStartup(this,strScript);
				}
				Session.Remove("SaveItem");
				return;
			}
			else
			{
				if(Session["Delete"]!=null)
				{
					if(Session["tblItem"]!=null)
					{
						tblItem=(System.Data.DataTable)Session["tblItem"];
						for(int i=0;i<tblItem.Rows.Count;i++)
						{
						
							// Session["Delete"] carries the selected row's cell text, so it is
							// matched against the whole trimmed column 2 value.
							if(Session["Delete"].ToString().CompareTo(tblItem.Rows[i][2].ToString().Trim())==0)
							{						
								tblItem.Rows.RemoveAt(i);
							}					
						}

						// Required options of the deleted code are also removed, but only rows
						// whose column 2 equals the bare code, which is how ShowAll stores them.
						string strTempMust=NeedMust(Session["Delete"].ToString().Split(',')[0].Trim());
						if(strTempMust!=null)
						{
							string []TempMust=strTempMust.Split(',');
							for(int i=0;i<TempMust.Length;i++)
							{
								for(int j=0;j<tblItem.Rows.Count;j++)
								{
									if(TempMust[i].ToString()==tblItem.Rows[j][2].ToString())
									{
										tblItem.Rows.RemoveAt(j);
									}
								}
							}
						}

						if(tblItem.Rows.Count!=0)
						{
							for (int k=0;k<tblItem.Rows.Count;k++)
							{
								// Renumbering keeps 序号 consecutive, so deleting row 2 of 3 leaves
								// 1 and 2, which the next add in ShowAll relies on.
								tblItem.Rows[k][0]=k+1;
							}

						}
			
						Session["tblItem"]=tblItem;
						DataGridPro1.DataSource=tblItem;
						DataGridPro1.DataBind();
					}
					Session.Remove("Delete");
				}
			
			}
			
						
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,150,230";

				// The column names match the ShowFields list so the bound grid columns find their
				// data; postback branches use the table from session instead.
				tblItem.Columns.Add(new DataColumn("序号",typeof(int)));
				tblItem.Columns.Add(new DataColumn("特征",typeof(string)));
				tblItem.Columns.Add(new DataColumn("选项",typeof(string)));	
			}
			

			//由主菜单提供的操作功能
            if(!IsPostBack)
			{
				if(Request.QueryString["ItemID"]!=null)
				{
					Session.Add("ChooseItemID",Request.QueryString["ItemID"].ToString().Trim());
					Session.Add("ChooseItemName",Server.HtmlEncode(Request.QueryString["ItemName"].ToString().Trim()));
					ShowAll();
				}
				else
				{
					// Opening the page without an option discards any earlier selection, so the
					// dialog starts empty.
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
			// InitializeComponent attaches the Init handler before base.OnInit raises Init, so
			// chooseitem_main_Init runs.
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
			// On the first request the grid selection is cleared and the column list saved; every
			// request then rebuilds the grid's bound columns from that saved list.
			if (! IsPostBack)
			{
				//choose row index, whose other cells will postback to the parent window.
				Session.Remove("DataGridSelection");
			
				//init any bound fields here
				//以下输出作为影射的字段,显示最后的结果,有下面这些字段
				Session.Remove("ShowFields");
				string[] strArray = new string[3];
				strArray[0] = "序号";
				strArray[1] = "特征";
				strArray[2] = "选项";
				Session.Add("ShowFields", strArray);

				
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
                           
			}

			string[]  szShowColumns =(string[]) Session["ShowFields"];
			for(int i=0;szShowColumns!=null && i<=szShowColumns.GetUpperBound(0);i++)
			{					
				BoundColumn bc_temp= new BoundColumn();
				bc_temp.HeaderText = szShowColumns[i];				
				bc_temp.DataField = szShowColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(bc_temp);					
			}

		}
				
	}
}
