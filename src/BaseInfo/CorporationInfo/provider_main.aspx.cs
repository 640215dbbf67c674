/*
 * Shows supplier rows in a DataGridPro grid and reacts to commands that other frames leave in the
 * session. On the first request, Init builds the full field list, stores AllFields, ShowFields,
 * KeyField and NoOrderFields in the session, and then adds one bound column per shown field on
 * every request. Page_Load then loads rows for the MenuID from the query string, storing it in
 * Session["MenuID"], with "''" meaning no category. On postbacks it reads Session["Event"] and
 * runs show-all, search, filter, print or output. The selection handler writes key-field values to
 * Session["DataGridSelection"] and submits the top frame's form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;
	
namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// Summary description for provider_main.
	/// </summary>
	public class provider_main : System.Web.UI.Page
	{
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		protected SqlConnection sqlConnection1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataSet dsPositionMenu;
		protected int nCurMenuNO;
		protected string sUserID;
		protected System.Data.DataView theDataView;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The handler is attached on every load, postbacks included, because event
			// subscriptions are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Put user code to initialize the page here
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,18);
				if(Request.QueryString["MenuID"]==null||Request.QueryString["MenuID"]=="")
				{
					// "''" is stored as a marker for no category; ShowMenu, ShowSearchResult and
					// ShowFilterResult treat both "" and "''" as no category filter.
					Session["MenuID"]="''";
					ShowMenu("");
				}
				else
				{
					string szMenuID=Request["MenuID"];
					Session.Add("MenuID",szMenuID);
					// If from other menu functions, the "event" is "select menu"
					Session.Add("Event","SelectMenu");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].provider_top");
					ShowMenu(szMenuID);
				}
				
			}
			else
			{
				if(Session["Event"]!=null && Session["MenuID"]!=null)
				{
					// Each handled case sets Event to null so a later postback does not repeat the
					// action; unknown values are left in place.
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
							ShowMenu(Session["MenuID"].ToString());
							Session["Event"]=null;
							break;
						case "Search":
							ShowSearchResult(Session["MenuID"].ToString());
							Session["Event"]=null;
							break;
						case "Filter":
							ShowFilterResult(Session["MenuID"].ToString());
							Session["Event"]=null;
							break;
						case "Print":
							// Event is cleared first here; Print only registers a startup script
							// and does not query the database.
							Session["Event"]=null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"]=null;
							break;
						default:
							break;
					}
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.provider_main_Init);

		}
		#endregion

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		// 显示选定菜单下的纪录集
		private void ShowMenu(string MenuID)
		{
			// Builds the select list by joining ShowFields with commas. For example,
			// {"供应商编号","地址"} with menu 01 gives "select 供应商编号,地址 from 基础信息_供应商档案 where
			// 分类编号=@MenuID". A missing ShowFields shows an alert and leaves the grid unbound.
			SqlDataAdapter sqlDataAdapter1=new SqlDataAdapter();
			DataSet ds=new DataSet();
			SqlCommand sqlQueryCommand=new SqlCommand();
			sqlQueryCommand.Connection=sqlConnection1;
			sqlDataAdapter1.SelectCommand=sqlQueryCommand;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strs=(string[])Session["ShowFields"];
			sqlQueryCommand.CommandText="select "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+","+strs[i];
			}
			if(MenuID=="" || MenuID=="''")
			{
				sqlQueryCommand.CommandText+="  from 基础信息_供应商档案 ";
			}
			else
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+"  from 基础信息_供应商档案"+
													" where 分类编号=@MenuID";
				sqlQueryCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			}

			// OrderField is appended as given; Init removes it on the first request, so sorting
			// only applies once something else sets it.
			if(Session["OrderField"] != null)
			{
				sqlQueryCommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			// Fill opens and closes the closed connection by itself, so no explicit Open is needed
			// here.
			sqlDataAdapter1.Fill(ds,"基础信息_供应商档案");
			ShowDataGrid(ds.Tables["基础信息_供应商档案"]);
		}
		// 查找字段在数组中的位置
		private int SearchIndex(string[] srArray,string sr)
		{
			for(int i=0;i<=srArray.GetUpperBound(0);i++)
			{
				if(srArray[i]==sr)
					return i;
			}
			return -1;
		}
		// 对特殊数据类型进行特殊处理
		private void changArrayValue(ref string[] stArray,string szTableName)
		{
			SqlCommand theSqlCommand=new SqlCommand();
			theSqlCommand.Connection=sqlConnection1;
			theSqlCommand.CommandText=string.Format("Select Top 0 * From {0}",szTableName);
			theSqlCommand.Connection.Open();
			
			SqlDataReader reader=theSqlCommand.ExecuteReader();
			for(int i=0;i<reader.FieldCount;i++)
			{
				int j=SearchIndex(stArray,reader.GetName(i));
				if(j!=-1)
				{
					if(reader.GetDataTypeName(i)=="money"||reader.GetDataTypeName(i)=="smalldatetime")
					{
						stArray[j]="convert(varchar(255),["+szTableName+"]."+reader.GetName(i)+")";
					}
				}
			}
			reader.Close();
			sqlConnection1.Close();

		}
		// 显示查询后的结果
		private void ShowSearchResult(string MenuID)
		{
			SqlCommand sqlQueryCommand=new SqlCommand();
			SqlDataAdapter sqlDataAdapter1=new SqlDataAdapter();
			DataSet ds=new DataSet();
			sqlDataAdapter1.SelectCommand=sqlQueryCommand;
			sqlQueryCommand.Connection=sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strs=(string[])Session["ShowFields"];
			
			int j;
			//修改显示字段中的特殊字段
			string[] tempStrArray=new string[strs.GetUpperBound(0)+1];
			for(j=0;j<=strs.GetUpperBound(0);j++)
			{
				tempStrArray[j]=strs[j];
			}
			
			sqlQueryCommand.CommandText="select "+strs[0];
			
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+","+strs[i];
			}

			sqlQueryCommand.CommandText+=" from  基础信息_供应商档案";
			// The select list above is built from the original names; only the LIKE terms below
			// use the converted entries.
			changArrayValue(ref tempStrArray,"基础信息_供应商档案");

			// The search text is wrapped in wildcards, so abc becomes %abc%, and this single
			// parameter is reused in every OR term.
			sqlQueryCommand.Parameters.Add(new SqlParameter("@SearchText","%"+Session["EventArg"].ToString()+"%"));

			if(MenuID=="" || MenuID=="''")
			{
				// All LIKE terms are joined with "or" inside parentheses, so a row matches if any
				// shown field contains the text; the other branch ANDs that group with the
				// category test.
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+
												"  where   ( "+
												tempStrArray[0]+" like @SearchText ";
												for(int i=1;i<=strs.GetUpperBound(0);i++)
												{
													sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+
														"or "+tempStrArray[i]+" like @SearchText ";
												}
												sqlQueryCommand.CommandText+=")";
			}
			else
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+
											"  where  "+
											"分类编号=@MenuID and ( "+
											tempStrArray[0]+" like @SearchText ";
				sqlQueryCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
				for(int i=1;i<=strs.GetUpperBound(0);i++)
				{
					sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+
						"or "+tempStrArray[i]+" like @SearchText ";
				}
				sqlQueryCommand.CommandText+=")";
			}

			if(Session["OrderField"] != null)
			{
				sqlQueryCommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}
			sqlDataAdapter1.Fill(ds,"基础信息_供应商档案");
			ShowDataGrid(ds.Tables["基础信息_供应商档案"]);
		}
		// 显示筛选后的结果
		private void ShowFilterResult(string MenuID)
		{
			SqlCommand sqlQueryCommand=new SqlCommand();
			SqlDataAdapter sqlDataAdapter1=new SqlDataAdapter();
			DataSet ds=new DataSet();
			sqlDataAdapter1.SelectCommand=sqlQueryCommand;
			sqlQueryCommand.Connection=sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strs=(string[])Session["ShowFields"];

			sqlQueryCommand.CommandText="select "+strs[0];
			
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+","+strs[i];
			}

			sqlQueryCommand.CommandText+=" from   基础信息_供应商档案";

			if(MenuID=="" || MenuID=="''")
			{
				// The clause text from the filter window is wrapped in parentheses so its own "or"
				// terms stay inside the category condition.
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+
											"   where ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlQueryCommand)+")";
			}
			else
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+"   where 分类编号=@MenuID"+
											" and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlQueryCommand)+")";
				sqlQueryCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			}
			if(Session["OrderField"] != null)
			{
				sqlQueryCommand.CommandText=sqlQueryCommand.CommandText+" order by "+
											Session["OrderField"].ToString();
			}

			// A clause that fails at query time shows an alert, and the grid is not rebound.
			try
			{
				sqlDataAdapter1.Fill(ds,"基础信息_供应商档案");
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(ds.Tables["基础信息_供应商档案"]);
		}

		// 当选择栏的选择状态发生变化时的响应函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,
			int iMouseClickedRowIndex)
		{

			// With nothing selected, the stored selection is removed, but the top frame is still
			// notified.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].provider_top");
				return;
			}

			string[] strTemp=new string[DataGridPro1.SelectedItemCount];

			int iIndex;

			// Key values are read from the grid column whose header matches KeyField. The first
			// selected row is found with GetFirstSelectedItemIndex and each following one with
			// GetNextSelectedItemIndex, so three selected rows give an array of three cell texts.
			int iFieldIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());

			iIndex=DataGridPro1.GetFirstSelectedItemIndex();
			strTemp[0]=((TableRow)DataGridPro1.theDataGrid.Items[iIndex]).Cells[iFieldIndex].Text;

			for(int iSelectedIndex=1;iSelectedIndex<=strTemp.GetUpperBound(0);iSelectedIndex++)
			{
				iIndex=DataGridPro1.GetNextSelectedItemIndex();
				strTemp[iSelectedIndex]=((TableRow)DataGridPro1.theDataGrid.Items[iIndex]).Cells[iFieldIndex].Text;
			}

			Session.Add("DataGridSelection",strTemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].provider_top");
		}
		
		// 系统初始化的函数
		private void provider_main_Init(object sender, System.EventArgs e)
		{
			// The connection string is set in Init so it is ready for Page_Load and the event
			// handlers.
			sqlConnection1.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			if(!this.Page.IsPostBack)
			{
				// On the first request, the session keys this page owns are cleared before being
				// set again below.
				Session.Remove("DataGridSelection");

				//清空排序字段
				Session.Remove("AllFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
						
				//设置全部字段
				string[] AllFields=new string[39];

				AllFields[0]="供应商编号";
				AllFields[1]="供应商名称";
				AllFields[2]="供应商简称";
				AllFields[3]="分类编号";
				AllFields[4]="地区编号";
				AllFields[5]="行业编号";
				AllFields[6]="地址";
				AllFields[7]="邮政编码";
				AllFields[8]="税号";
				AllFields[9]="税率";
				AllFields[10]="开户银行";
				AllFields[11]="银行帐号";
				AllFields[12]="法人";
				AllFields[13]="电话";
				AllFields[14]="传真";
				AllFields[15]="电子信箱";
				AllFields[16]="联系人";
				AllFields[17]="呼机";
				AllFields[18]="手机";
				AllFields[19]="业务员";
				AllFields[20]="折扣率";
				AllFields[21]="信用等级";
				AllFields[22]="信用额度";
				AllFields[23]="信用期限";
				AllFields[24]="付款条件";
				AllFields[25]="到货地址";
				AllFields[26]="到货方式";
				AllFields[27]="总公司编码";
				AllFields[28]="到货仓库";
				AllFields[29]="分管部门";
				AllFields[30]="应付余额";
				AllFields[31]="最后交易日期";
				AllFields[32]="最后交易金额";
				AllFields[33]="最后付款日期";
				AllFields[34]="最后付款金额";
				AllFields[35]="发展日期";
				AllFields[36]="停用日期";
				AllFields[37]="使用频度";
				AllFields[38]="单价含税";



				Session.Add("AllFields",AllFields);
				//若当前未设置显示字段或者设置的显示字段未包含本表必须显示的字段
				//或者未设置全部显示Field，那么，重置显示字段
				if(Session["ShowFields"]==null)
				{
					Session.Add("ShowFields",AllFields);
				}
				else
				{
					string[] strTemp=(string[])Session["ShowFields"];
					int iTag=0;
					for(int i=0;i<=strTemp.GetLowerBound(0);i++)
					{
						if(strTemp[i]=="供应商编号")
							iTag=1;
					}

					if(iTag!=1)
						Session.Add("ShowFields",AllFields);
				}
				// The selection handler uses KeyField to find which grid column holds the row key.
				Session.Add("KeyField",AllFields[0]);
				Session.Add("NoOrderFields","");
				
				
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			// 增加新列
			string[] temp=(string[])Session["ShowFields"];
			for(int i=0;i<=temp.GetUpperBound(0);i++)
			{
				BoundColumn theColumn=new BoundColumn();
				theColumn.HeaderText=temp[i];
				theColumn.DataField=temp[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}

		}
		// 输出数据
		private void Output()
		{
			// The grid's source table is placed in the session as dtOutputSrc, and a script that
			// opens Output.aspx through Frame.aspx in a modal dialog is written into the response.
			DataTable newDataTable=DataGridPro1.GenSourceTable();

			newDataTable.TableName="基础信息_供应商档案";

			Session["dtOutputSrc"]=newDataTable;
			#region 输出alert
			string sAlert = "<script language=javascript>";
			sAlert=sAlert+"window.showModalDialog(\""+"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sAlert+="</script>";
			Response.Write(sAlert);
			#endregion
		}
		//打印数据
		private void Print(DataGrid theDataGrid)
		{
			// Builds a script in which each visible column becomes a quoted "<col colKey='header'
			// colWidth='100' colSelect='block'/>" string. The strings are joined with +, so two
			// visible columns give SetColWidth="<col…>"+"<col…>". The script then sets title1 and
			// calls Print with the table name.
			string sPrinterCtrl = "<script language=javascript>";
			// 得到colWidth
			DataGridColumn theDataGridColumn;
			string[] strColWidth=new string[theDataGrid.Columns.Count];
			int iNumVisible=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				theDataGridColumn=theDataGrid.Columns[i];
				if(theDataGridColumn.Visible)
				{
					strColWidth[iNumVisible++]="\"<col colKey='"+theDataGridColumn.HeaderText+"'"+
					" colWidth='100'" +
					" colSelect='block'/>\"";

				}
			}
			// Only the first iNumVisible slots are joined, because hidden columns leave unfilled
			// slots at the end of the array.
			string sQueryWidth=string.Join("+",strColWidth,0,iNumVisible);
			sPrinterCtrl=sPrinterCtrl+"SetColWidth="+sQueryWidth+";\n";
			sPrinterCtrl+="title1=\"基础信息_供应商档案\";\n";
			sPrinterCtrl+="Print(\"基础信息_供应商档案\");";

			sPrinterCtrl+="</script>";
		

			// The "_print" key registers the script once per response.
			RegisterStartupScript("_print",sPrinterCtrl);

		}

	}
}
