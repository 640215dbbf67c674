/*
 * Shows the rows of one fixed table in a DataGridPro grid whose shown columns, sort field and key
 * field are kept in session, and runs commands that the dialog pages leave in Session["Event"].
 * balance_main_Init runs first: on the first request it seeds the field lists, and on every
 * request it adds one bound column per shown field. Page_Load then loads all rows on the first
 * request, or on a postback runs the pending command once and clears it. Selecting rows copies
 * their key values to Session["DataGridSelection"] and submits the top frame's form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient; 
namespace brametra.BaseInfo.FinanceInfo
{
	public class balance_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll, ShowSearchResult and ShowFilterResult, each of which opens it, reads
		/// and closes it within one call, so it must be closed before the next Open.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);  
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			
			// Handlers are attached on every request, postbacks included, because event
			// subscriptions are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,32);
				ShowAll();
			}
			else
			{
				// Commands arrive from dialog pages through session; each branch clears Event so
				// that a later, unrelated postback does not run the same command again.
				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();
							
							Session["Event"]=null;
							break;
						case "Search":
							ShowSearchResult();
							
							Session["Event"]=null;
							break;
						case "Filter":
							ShowFilterResult();
							Session["Event"]=null;
							break;
						case "Print":
							Session["Event"]=null;
							this.Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							this.Output();
							Session["Event"]=null;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.balance_main_Init);

		}
		#endregion
		/// <summary>
		/// Binds straight to the open reader, so callers keep the reader and connection open until
		/// this returns and close both afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource= dreader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Builds the column list from ShowFields in their saved order, e.g. ShowFields {A, B, C}
		/// with OrderField B gives "select A,B,C from the table order by B". Without ShowFields it
		/// alerts and leaves the grid unbound.
		/// </summary>
		private void ShowAll()
		{
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			string[] arr_strFields=(string[])Session["ShowFields"];
			SqlCommand cmdBalance =new SqlCommand ();
			
			cmdBalance.CommandText="select "+arr_strFields[0];
			for(int i=1;i<=arr_strFields.GetUpperBound(0);i++)
				cmdBalance.CommandText=cmdBalance.CommandText+","+arr_strFields[i];
			cmdBalance.CommandText+=" from 基础信息_结算方式";
			if(Session["OrderField"]!=null)
				cmdBalance.CommandText=cmdBalance.CommandText +" order by "+Session["OrderField"].ToString();
			
			sqlConnection1.Open();
			cmdBalance.Connection=sqlConnection1;
			SqlDataReader rdr=cmdBalance.ExecuteReader();
			this.ShowDataGrid(rdr);
			rdr.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Same select as ShowAll plus a where clause that ORs a LIKE test on every shown field
		/// against one parameter, so a row matches when any shown column contains the text.
		/// </summary>
		private void ShowSearchResult()
		{
			SqlCommand cmdBalance =new SqlCommand ();
			cmdBalance.Connection=sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			string[] arr_strFields=(string[])Session["ShowFields"];
			cmdBalance.CommandText="select "+arr_strFields[0];
			for(int i=1;i<=arr_strFields.GetUpperBound(0);i++)
				cmdBalance.CommandText=cmdBalance.CommandText+","+arr_strFields[i];
			cmdBalance.CommandText+=" from 基础信息_结算方式 ";
			cmdBalance.CommandText +="where "+arr_strFields[0]+" like @SearchText ";
			for(int i=1;i<=arr_strFields.GetUpperBound(0);i++)
				cmdBalance.CommandText +="or "+arr_strFields[i]+" like @SearchText ";
			// EventArg holds the search dialog's text and must be set before this runs; wrapping
			// it in % makes a substring match, e.g. "01" becomes "%01%".
			cmdBalance.Parameters.Add("@SearchText",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";
			
			if(Session["OrderField"]!=null)
				cmdBalance.CommandText=cmdBalance.CommandText +" order by "+Session["OrderField"].ToString();
			
			
			sqlConnection1.Open();
			SqlDataReader rdr=cmdBalance.ExecuteReader();
			this.ShowDataGrid(rdr);
			rdr.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Uses the session EventArg text unchanged as the whole where condition after the
		/// shown-field select.
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand cmdBalance =new SqlCommand ();
			cmdBalance.Connection=sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			string[] arr_strFields=(string[])Session["ShowFields"];
			cmdBalance.CommandText="select "+arr_strFields[0];
			for(int i=1;i<=arr_strFields.GetUpperBound(0);i++)
				cmdBalance.CommandText=cmdBalance.CommandText+","+arr_strFields[i];
			cmdBalance.CommandText+=" from 基础信息_结算方式 ";
			cmdBalance.CommandText+="where "+Session["EventArg"].ToString();
			if(Session["OrderField"]!=null)
				cmdBalance.CommandText=cmdBalance.CommandText +" order by "+Session["OrderField"].ToString();
			
			
			
			sqlConnection1.Open();
			SqlDataReader rdr;
			// Only execution is guarded: if ExecuteReader throws on the condition text, the
			// connection is closed and an alert is shown instead of rebinding.
			try
			{
				rdr=cmdBalance.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1515));
				return;
			}
			
			this.ShowDataGrid(rdr);
			rdr.Close();
			sqlConnection1.Close();
			
		}
		/// <summary>
		/// Snapshots the grid's data with GenSourceTable, names the table, stores it in
		/// Session["dtOutputSrc"], then writes a script that opens Output.aspx inside the common
		/// Frame page as a modal dialog.
		/// </summary>
		private void Output()
		{
			System.Data.DataTable dtOutputSrc=DataGridPro1.GenSourceTable();
			dtOutputSrc.TableName="基础信息_结算方式";
			Session["dtOutputSrc"]= dtOutputSrc;
			string strScript="<script language=javascript>";
			strScript+="window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strScript+="</script>";
			Response.Write(strScript);

		}
		/// <summary>
		/// Builds one col string per visible column with its header text and a fixed width of 100,
		/// joined with + into a client-side string expression for SetColWidth, then calls the
		/// client Print function. iCount counts only visible columns, so with three columns and the
		/// second hidden the join takes the two filled slots and skips the empty one.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strScript="<script language=javascript>";
			
			DataGridColumn dgc;
			string[] arr_strColWidth=new string[theDataGrid.Columns.Count];
			int iCount=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dgc =theDataGrid.Columns[i];
				if(dgc.Visible)
				{
					iCount=iCount+1;
					arr_strColWidth[iCount-1]="\"<col colKey=\'"+dgc.HeaderText+"\' colWidth='100' colSelect='block'/>\""; 		
				}
			}
			
			string strAll=String.Join("+",arr_strColWidth,0,iCount);
			strScript+="SetColWidth="+strAll+";\n";
			strScript+="title1=\"基础信息_结算方式\";\n";
			strScript+="Print(\"基础信息_结算方式\");";
			strScript+="</script>";
			this.RegisterStartupScript("_print",strScript);
		}
		/// <summary>
		/// An empty selection removes DataGridSelection; the top frame's form is submitted in both
		/// outcomes.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].balance_top");
				return;
			}
			string[] arr_strKeyValuesSelected = new string[DataGridPro1.SelectedItemCount];
			int selectedRowIndx;
			int i;
			// Key values are read from the column named by KeyField, so that field must be shown;
			// the setup dialog refuses to save a column list without it.
			int KeyFieldIndex =UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			selectedRowIndx = DataGridPro1.GetFirstSelectedItemIndex();
			arr_strKeyValuesSelected[0]= ((TableRow)DataGridPro1.theDataGrid.Items[selectedRowIndx]).Cells[KeyFieldIndex].Text;
			selectedRowIndx = DataGridPro1.GetNextSelectedItemIndex();
			for(i = 1;i<=arr_strKeyValuesSelected.GetUpperBound(0);i++)
			{
				selectedRowIndx = DataGridPro1.GetNextSelectedItemIndex();
				arr_strKeyValuesSelected[i]= ((TableRow)DataGridPro1.theDataGrid.Items[selectedRowIndx]).Cells[KeyFieldIndex].Text;
			}
			Session.Add("DataGridSelection",arr_strKeyValuesSelected);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].balance_top");
			
			
		}

		/// <summary>
		/// Runs during Init, before Page_Load. On the first request it clears settings left in
		/// session and seeds three fields, all shown, with the first as key, no sort field and an
		/// empty NoOrderFields.
		/// </summary>
		private void balance_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields"); 
				Session.Remove("KeyField"); 
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				string[] arr_strFields=new string[3];
				arr_strFields[0]="结算编号";
				arr_strFields[1]="结算名称";
				arr_strFields[2]="管理标志";
				Session.Add("AllFields",arr_strFields);
				Session.Add("ShowFields",arr_strFields);
				Session.Add("KeyField","结算编号");
				Session.Add("NoOrderFields","");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			}
			// Runs on every request, so a ShowFields list saved by the setup dialog sets the
			// columns before the ShowAll branch in Page_Load rebinds; header and data field are
			// both the field name.
			string[] arr_strFields1=(string[])Session["ShowFields"];
			for(int i=0;arr_strFields1!=null && i<=arr_strFields1.GetUpperBound(0);i++)
			{
				BoundColumn bndc_tmp =new BoundColumn();
				bndc_tmp.HeaderText=arr_strFields1[i];
				bndc_tmp.DataField=arr_strFields1[i];
				DataGridPro1.theDataGrid.Columns.Add(bndc_tmp);
			}
		}

		/// <summary>
		/// Cells whose text is true or false in any letter case become disabled checkboxes, checked
		/// for true.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			foreach(TableCell myCell in e.Item.Cells)
			{
				if(myCell.Text.ToLower() =="true")
				{
					myCell.Text = "<INPUT  type=\"checkbox\" disabled CHECKED>";
				}
				if(myCell.Text.ToLower()=="false")
				{
					myCell.Text = "<INPUT type =\"checkbox\"  disabled>";
				}
			}
		}
	}
}
